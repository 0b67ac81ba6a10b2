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

        private Toast(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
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
