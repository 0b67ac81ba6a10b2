// Stand-in for the Android host: touch input, gestures and orientation sensing. No sensor or
// touch screen exists, so nothing is detected by itself.
using Android.Content;

namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
    }

    public class GestureDetector : Java.Lang.Object
    {
        public GestureDetector(IOnGestureListener listener)
        {
        }

        /// <summary>
        /// Recognises no gesture: the events carry no coordinates here.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public interface IOnGestureListener : Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);

            void OnLongPress(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }
    }

    public abstract class OrientationEventListener : Java.Lang.Object
    {
        protected OrientationEventListener(Context context)
        {
        }

        public void Enable()
        {
        }

        public void Disable()
        {
        }

        public abstract void OnOrientationChanged(int orientation);
    }
}
