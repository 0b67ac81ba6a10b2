/*
 * Renders a Forms toolbar control as an inflated Android layout whose ActionMenuView holds one
 * menu item per toolbar button. When an element is attached, its buttons are read once, and each
 * gets a menu item whose id is its array index and whose order is its priority. Clicks are mapped
 * back to buttons by priority, and visibility changes by id. Toggling the element's action mode
 * swaps the layout's background and fades it in.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mobile.Android.Controls;
using Mobile.Android.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SharedClasses;
using Android.Support.V7.Widget;
using System.ComponentModel;
using Android.Views.Animations;
using MobileInterfaces.Controls;

namespace Mobile.Android.Renderer
{
	class ToolbarControlRenderer : ViewRenderer<Controls.ToolbarControl, global::Android.Views.View>, ActionMenuView.IOnMenuItemClickListener
	{
		ActionMenuView actionMenu;
		IToolbarButton[] buttons;

		public ToolbarControlRenderer ()
		{
		}

		public bool OnMenuItemClick (IMenuItem item)
		{
			// Finds the button whose priority equals the item's order, e.g. Priority 5 matches the
			// item added with order 5; with duplicate priorities the first button returned wins.
			var button = (from tb in Element.GetButtons () where (int)tb.Priority == item.Order select tb).FirstOrDefault ();
			if (button != null) {
				button.Command.Execute (null);
				return true;
			} else {
				Logging.LogError ("ActionMenuView.IOnMenuItemClickListener failed to find clicked element");
				return false;
			}
		}

		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged (sender, e);
			if (e.PropertyName == "ActionMode") {
				var layout = Control.FindViewById<global::Android.Widget.RelativeLayout> (Resource.Id.ToolbarLayout);
				if (Element.ActionMode) {
					layout.SetBackgroundResource (Resource.Drawable.ab_selector);
				} else {
					layout.SetBackgroundResource (Resource.Drawable.content_titlebar_selector);
				}
				// Fades the recoloured layout from fully transparent to opaque over 300
				// milliseconds.
				AlphaAnimation alphaAnim = new AlphaAnimation (0f, 1f);
				alphaAnim.Duration = 300;
				layout.StartAnimation (alphaAnim);
			}
		}

		protected override void OnElementChanged (ElementChangedEventArgs<Controls.ToolbarControl> e)
		{
			// Setup runs only when an element is attached; the buttons are snapshotted here, so
			// buttons added later get no menu item.
			RemoveButtonHandlers ();
			if (Element != null) {
				base.OnElementChanged (e);

				var menuInflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
				var view = menuInflater.Inflate (Resource.Layout.toolbar, null);

				actionMenu = view.FindViewById<ActionMenuView> (Resource.Id.actionMenu);

				actionMenu.SetHorizontalGravity ((int)GravityFlags.Right);
				actionMenu.SetGravity ((int)GravityFlags.Right);
				actionMenu.SetOnMenuItemClickListener (this);

				SetNativeControl (view);

				buttons = Element.GetButtons ();
				AddButtons ();
			}
		}

		void AddButtons ()
		{
			for (int i = 0; i < buttons.Length; i++) {
				var button = buttons [i];
				var item = actionMenu.Menu.Add (0, i, (int)button.Priority, button.Text);
				// The icon name is the text before the first dot, e.g. "share.png" becomes
				// "share", looked up as a drawable.
				var name = button.IconFile.Split ('.') [0];
				int resID = global::Android.App.Application.Context.Resources.GetIdentifier (name, "drawable", "com.raldelix.android");
				item.SetIcon (resID);

				item.SetShowAsAction (ShowAsAction.IfRoom);
				button.PropertyChanged += OnButtonPropertyChanged;
				item.SetVisible (button.IsVisible);
			}
		}

		void RemoveButtonHandlers ()
		{
			if (buttons == null)
				return;
			foreach (var b in buttons)
				b.PropertyChanged -= OnButtonPropertyChanged;
			buttons = null;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
				RemoveButtonHandlers ();
			base.Dispose (disposing);
		}

		void OnButtonPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// only vidible changed will work here
			if (e.PropertyName == "IsVisible") {
				if (Element != null) {
					IToolbarButton button = (IToolbarButton)sender;
					var index = Array.IndexOf (buttons, button);
					var item = actionMenu.Menu.FindItem (index);
					item.SetVisible (button.IsVisible);
				}
			}
		}
	}
}
