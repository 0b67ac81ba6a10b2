/*
 * Replaces the Forms element's view with a native ViewPager whose Adapter reports a large multiple
 * of the node count, and starts it near the middle so the user can swipe a long way in either
 * direction. Page changes map back to the element's Index by modulo, and each one may trigger a
 * collection through GcHelper. While an element is attached, touch and generic motion events go to
 * a GestureDetector.
 */
using System;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Mobile.Android.Controls;
using Mobile.Android.Extensions;
using Mobile.Android.Helper;
using Mobile.Controls;
using SharedClasses;
using Xamarin.Forms.Platform.Android;

namespace Mobile.Android.Renderer.ImageViewPager
{
    internal class Renderer : ViewRenderer<ImageViewPagerControl, global::Android.Support.V4.View.ViewPager>, GestureDetector.IOnGestureListener
    {
        private const double MinimumSwipeLength = 25;
        private readonly GestureDetector _detector;

        public Renderer()
        {
            // The renderer is its own gesture listener, so the callbacks below receive every event
            // that HandleTouch and HandleGenericMotion feed in.
            _detector = new GestureDetector(this);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Handlers are removed only while an element is set, and any exception is logged
                // so that base.Dispose still runs.
                if (Element != null)
                {
                    GenericMotion -= HandleGenericMotion;
                    Touch -= HandleTouch;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("Dispose: " + ex);
            }

            base.Dispose(disposing);
        }

        public bool OnDown(MotionEvent e)
        {
            // Returning true on the down event makes the detector keep tracking the rest of the
            // gesture, while the other callbacks leave events unconsumed.
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int) (pixelValue/Resources.DisplayMetrics.Density);
            return dp;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ImageViewPagerControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
            }

            if (Element != null)
            {
                // Forms recognizers are cleared because taps reach the element through the
                // adapter's click listener instead.
                Element.GestureRecognizers.Clear();
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
        
                SetNativeControl(new global::Android.Support.V4.View.ViewPager(Context));
      
                // Nodes must not be empty, since its length is a divisor here. With 3 nodes:
                // 536870911 / 3 = 178956970, and / 2 * 2 keeps it at 178956970.
                var pageCount = 536870911 / Element.Nodes.Length / 2 * 2;
                Control.Adapter = new Adapter(Element, Context, pageCount);
                // The start item is a multiple of the node count plus Index, so the modulo in
                // OnPageSelected gives Index back. With 3 nodes and Index 1: 3 * 89478485 + 1 =
                // 268435456.
                Control.SetCurrentItem(Element.Nodes.Length*(pageCount/2) + Element.Index, false);
                Control.PageSelected += OnPageSelected;
            }
        }
        
        private void OnPageSelected(object sender, global::Android.Support.V4.View.ViewPager.PageSelectedEventArgs ev)
        {
            if (Element != null && Control != null)
            {
                // Position 268435457 with 3 nodes gives Index 2.
                Element.Index = Control.CurrentItem % Element.Nodes.Length;
            }
            
            GcHelper.RunGcIfMemLow();
        }

        private void HandleTouch(object sender, TouchEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }

        private void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }
    }
}
