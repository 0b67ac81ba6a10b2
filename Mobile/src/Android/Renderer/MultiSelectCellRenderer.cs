/*
 * Renders list cells with the default view cell renderer and attaches native click and long click
 * handlers to newly created Android views. Both handlers find the row's BaseViewModel from the
 * view's position in the enclosing ListView and forward it to the model's Collection: a tap calls
 * OnItemTappedAsync and a long click calls OnItemSelected. A static flag drops taps that arrive
 * while an earlier tap is still being awaited.
 */
using System;

using Android.Views;
using Android.Widget;

using Mobile.Android.Extensions;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SharedClasses;

namespace Mobile.Android.Renderer
{
	/// <summary>
	/// Cell renderer that forwards native click and long click events to the collection of the item's view model.
	/// </summary>
	class MultiSelectCellRenderer : ViewCellRenderer
	{
        /// <summary>
        /// The flag is shared by every cell, so a tap on any row is ignored until the earlier tap's
        /// handler finishes. Volatile makes the latest value of the flag visible across threads.
        /// </summary>
        static volatile bool clickHandlerRunning;

	    protected override global::Android.Views.View GetCellCore(Xamarin.Forms.Cell item, global::Android.Views.View convertView, ViewGroup parent, global::Android.Content.Context context)
		{
			// Create the cell using original method.
			global::Android.Views.View rawView = base.GetCellCore(item, convertView, parent, context);

            // Handlers are attached only when no convert view was passed in, that is, for freshly
            // created views.
            if (convertView == null && rawView != null) {
                rawView.Clickable = true;
                rawView.LongClickable = true;
                rawView.LongClick += OnLongClick;
                rawView.Click += OnClick;
            }

            return rawView;
		}

        static async void OnClick(object sender, EventArgs e)
        {
            if (clickHandlerRunning) {
                return;
            }

            clickHandlerRunning = true;
            var model = ItemFromSender(sender);
            if (model == null) {
                Logging.LogError("MultiSelectCellRenderer.OnClick: Could not read model.");
            } else if (model.Collection != null) {
                await model.Collection.OnItemTappedAsync(model);
            }
            clickHandlerRunning = false;
        }

        static void OnLongClick(object sender, global::Android.Views.View.LongClickEventArgs e)
        {
            var model = ItemFromSender(sender);
            if (model == null)
            {
                Logging.LogError("MultiSelectCellRenderer.OnLongClick: Could not read model.");
            }
            else if (model.Collection != null)
            {
                model.Collection.OnItemSelected(model);
            }
        }

        static BaseViewModel ItemFromSender(object sender)
        {
            BaseViewModel model = null;

            try
            {
                var view = (global::Android.Views.View)sender;
                // The cell view must sit exactly two levels below the ListView. Otherwise the cast
                // gives null and the model stays null.
                var listView = view.Parent.Parent as global::Android.Widget.ListView;
                if (listView != null)
                {
                    // The list position maps the view back to its adapter item, and Cast reads the
                    // .NET object that the item wraps.
                    int position = listView.GetPositionForView(view);

                    Java.Lang.Object adapterItem = listView.GetItemAtPosition (position);
                    if (adapterItem != null)
                        model = adapterItem.Cast<BaseViewModel> ();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("MultiSelectCellRenderer.ItemFromSender Exception: " + ex);
            }

            return model;
        }
	}
}
