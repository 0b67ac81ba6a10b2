/*
 * The main activity's window as Xamarin.Forms sees it: every call goes on to the window the
 * activity was given, so the app-compat delegate and Forms act on one window.
 */
using Android.Views;

namespace Mobile.Android
{
	class WindowDelegate : Window
	{
		readonly Window baseWindow;

		public WindowDelegate (Window baseWindow, MainActivity activity) : base (activity)
		{
			this.baseWindow = baseWindow;
		}

		public override void SetBackgroundDrawableResource (int resId)
		{
			baseWindow.SetBackgroundDrawableResource (resId);
		}

		public override void SetType (WindowManagerTypes type)
		{
			baseWindow.SetType (type);
		}
	}
}
