// Stand-in for the Android host: toasts. A shown toast is recorded so that a device program can
// read it.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        /// <summary>
        /// Every toast shown, in order. Lock the list while using it.
        /// </summary>
        public static readonly List<Toast> Shown = new List<Toast>();

        private Toast(Context context, string text, ToastLength duration)
        {
            Context = context;
            Text = text;
            Duration = duration;
        }

        public Context Context { get; }

        public string Text { get; }

        public ToastLength Duration { get; }

        public GravityFlags Gravity { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text, duration);
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
        }

        public void Show()
        {
            lock (Shown)
            {
                Shown.Add(this);
            }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
