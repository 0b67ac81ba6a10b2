/*
 * Wraps a support-library action mode behind IActionMode so shared code can end it or retitle it.
 */
using Android.Support.V7.View;
using Mobile.Interfaces;
using Mobile.ViewModels;
using Android.Support.V7.App;
using Android.Widget;
using Android.Graphics;
using Android.Support.V7.View.Menu;
using Android.Views;
using Android.Util;
using Android.Views.Animations;
using SharedClasses;
using MobileInterfaces.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using ActionMode = Android.Support.V7.View.ActionMode;


namespace Mobile.Android
{
	class ActionModeInterface : IActionMode
	{
		public ActionModeInterface (ActionMode mode)
		{
			ActionMode = mode;
		}

		internal ActionMode ActionMode {
			get;
			private set;
		}

		/// <summary>
		/// Resolved once on first use of the type, so IUIThread must be registered before then;
		/// SetTitle posts through it to change the title on the UI thread.
		/// </summary>
		static readonly IUIThread uiThread = Resolver.Resolve<IUIThread> ();

		#region IActionMode implementation
		public void Stop ()
		{
			ActionMode.Finish ();
		}

		public void SetTitle (string title)
		{
			uiThread.Invoke (() => {
				ActionMode.Title = title;
			});
		}
		#endregion
	}
}
