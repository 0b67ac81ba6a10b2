/*
 * Shows Android toasts centred on the screen, short or long. Both public methods go through one
 * private helper, which resolves the IUIThread service and builds and shows the native toast on
 * that thread.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mobile.MobileDependencyServices;
using Xamarin.Forms;
using Mobile.Android.Renderer;
using Android.Graphics.Drawables;
using Mobile.Android.Controls;
using SharedClasses;
using SharedClasses.DependencyResolver;

namespace Mobile.Android.Controls
{
    class Toast : IToast
    {
		public Toast ()
		{
		}

		#region IToast Members

		private static void ShowToast(String text, ToastLength length)
		{
            Resolver.Resolve<IUIThread>().Invoke(() =>
	            {
		            // When Forms.Context is null, the application context is used instead, so a
		            // toast can still be created.
		            Context context = Forms.Context ?? global::Android.App.Application.Context;
	                global::Android.Widget.Toast toast = global::Android.Widget.Toast.MakeText(context, text, length);
	                // Center gravity with zero x and y offsets puts the toast in the middle of the
	                // screen rather than at its usual bottom position.
	                toast.SetGravity(GravityFlags.Center, 0, 0);
	                toast.Show();
	            }
            );
		}

		public void ShowCenteredToastLong(String text)
		{
			ShowToast (text, ToastLength.Long);
		}

		public void ShowCenteredToast(String text)
		{
			ShowToast (text, ToastLength.Short);
		}
		#endregion
    }
}
