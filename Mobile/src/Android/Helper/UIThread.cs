/*
 * Runs actions on the UI thread through Xamarin.Forms, which posts them to the Android main
 * thread.
 */
using System;
using Mobile.MobileDependencyServices;
using Xamarin.Forms;

namespace Mobile.Android.Helper
{
    class UIThread : IUIThread
    {
        public void Invoke(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        public void Invoke<T>(Action<T> action, T parameter)
        {
            Device.BeginInvokeOnMainThread(() => action(parameter));
        }
    }
}
