/*
 * Turns raw sensor angle updates into a callback that fires only when the application's
 * configuration orientation changes, such as from portrait to landscape. The constructor records
 * the starting orientation and enables listening, so the owner has to call Disable to stop it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using BaseServer.Core.Helper;
using Mobile.Android.Extensions;
using SharedClasses;
using FileNotFoundException = System.IO.FileNotFoundException;

namespace Mobile.Android.Helper
{
    internal sealed class CustomOrientationEventListener : OrientationEventListener
    {
        private Orientation currentOrientation;

        public Action OnOrientationChangedCallback { get; set; }

        public CustomOrientationEventListener(Context context) : base(context)
        {
            currentOrientation = Application.Context.Resources.Configuration.Orientation;
            Enable();
        }

        public override void OnOrientationChanged(int orientation)
        {
            // Angle updates arrive continually, and comparing against the stored orientation drops
            // those that don't change it.
            if (Application.Context.Resources.Configuration.Orientation != currentOrientation)
            {
                currentOrientation = Application.Context.Resources.Configuration.Orientation;
                Logging.LogDebug("Orientation is " + currentOrientation.ToString());

                if (OnOrientationChangedCallback != null)
                {
                    OnOrientationChangedCallback();
                }
            }
        }
    }
}
