/*
 * Replaces the Forms element's view with a native ViewPager and gives it a PdfControlAdapter for
 * a non-empty FileName, when the element is attached and whenever FileName changes. An
 * orientation listener is enabled in the constructor. On a portrait/landscape switch it rebuilds
 * the adapter so pages are drawn again for the new screen size, keeping the current page index. Touch and generic motion events go to a
 * GestureDetector, and taps reach the element through the adapter's click listener. Disposal stops
 * the listener, unhooks the event handlers and disposes the adapter.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using BaseServer.Core.Helper;
using Java.Security;
using Mobile.Android.Extensions;
using Mobile.Android.Helper;
using Mobile.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses;
using Xamarin.Forms.Platform.Android;
using AsyncTask = System.Threading.Tasks.Task;
using ViewGroup = Android.Views.ViewGroup;

namespace Mobile.Android.Renderer.PdfViewPager
{
    internal class PdfControlRenderer : ViewRenderer<PdfControl, global::Android.Support.V4.View.ViewPager>, GestureDetector.IOnGestureListener
    {
        private const double MinimumSwipeLength = 25;
        private readonly GestureDetector _detector;

        private CustomOrientationEventListener orientationListener;

        public PdfControlRenderer()
        {
            _detector = new GestureDetector(this);

            // The listener starts receiving sensor updates as soon as it is built, so Dispose has
            // to disable it to stop the callbacks.
            orientationListener = new CustomOrientationEventListener(Context)
            {
                OnOrientationChangedCallback = OnOrientationChanged
            };
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (Element != null)
                {
                    GenericMotion -= HandleGenericMotion;
                    Touch -= HandleTouch;
                }

                // The listener is disabled before it is disposed so no callback arrives during
                // teardown, and nulling it makes a second Dispose skip this block. Errors are
                // logged so that base.Dispose still runs.
                if (orientationListener != null)
                {
                    orientationListener.Disable();
                    orientationListener.Dispose();
                    orientationListener = null;
                }

                // The pager is detached from its adapter before the adapter closes its renderer
                // and file, as SetAdapter does.
                var adapter = Control?.Adapter;
                if (adapter != null)
                {
                    Control.Adapter = null;
                    adapter.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("SwipeImageRenderer Dispose: " + ex);
            }

            base.Dispose(disposing);
        }

        public bool OnDown(MotionEvent e)
        {
            // Returning true keeps the detector tracking the gesture after the down event.
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        private int ConvertPixelsToDp(float pixelValue)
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

        private void OnOrientationChanged()
        {
            if (Control != null && Element != null && !string.IsNullOrEmpty(Element.FileName))
            {
                // Page bitmaps are sized when pages are instantiated, so a fresh adapter is what
                // makes them fit the new screen. The index is saved first and restored on the new
                // adapter; the old one is disposed once the pager no longer holds it.
                var currentPage = Control.CurrentItem;
                var oldAdapter = Control.Adapter;
                Control.Adapter = new PdfControlAdapter(Element, Context);
                oldAdapter?.Dispose();
                Control.CurrentItem = currentPage;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PdfControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
            }

            if (Element != null)
            {
                Element.GestureRecognizers.Clear();
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
                
                // A file name set before the renderer existed gets its adapter here; later ones
                // through OnElementPropertyChanged.
                SetNativeControl(new global::Android.Support.V4.View.ViewPager(Context));
                SetAdapter();
            }
        }

        private void SetAdapter()
        {
            if (Control != null && Element != null && !string.IsNullOrEmpty(Element.FileName))
            {
                var imageViewAdapter = Control.Adapter;
                if (imageViewAdapter != null)
                {
                    try
                    {
                        // The pager is detached before the old adapter is disposed, because after
                        // Dispose the adapter's PdfRenderer is gone and Count can no longer be
                        // read. Disposal errors are ignored so the new adapter is still set.
                        Control.Adapter = null;
                        imageViewAdapter.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }

                Control.Adapter = new PdfControlAdapter(Element, Context);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // Only FileName changes rebuild the pages; the base renderer handles other
                // properties.
                case "FileName":

                    SetAdapter();
                    break;
            }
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
