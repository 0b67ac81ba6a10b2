/*
 * Serves one PDF file's pages to a ViewPager. The constructor opens the file read-only and keeps a
 * PdfRenderer on it for the adapter's lifetime, and Count is that renderer's page count. Each page
 * is rendered synchronously when it is instantiated, into a white bitmap fitted to the screen, and
 * shown in an ImageView that forwards clicks as a single tap. Dispose closes the renderer and then
 * the descriptor, after which the adapter can't serve pages.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Java.Security;
using Java.Util;
using Mobile.Android.Extensions;
using Mobile.Android.Helper;
using Mobile.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses;
using ViewGroup = Android.Views.ViewGroup;

namespace Mobile.Android.Renderer.PdfViewPager
{
    internal class PdfControlAdapter : PagerAdapter, View.IOnClickListener
    {
        private Context context;
        private PdfControl element;
        private Java.IO.File file;
        private ParcelFileDescriptor fileDescriptor;
        private PdfRenderer pdfRenderer;
        private bool disposed;

        public PdfControlAdapter(PdfControl element, Context context)
        {
            this.context = context;
            this.element = element;
            file = new Java.IO.File(element.FileName);
            // Opening throws when the file can't be read, so the constructor doesn't complete.
            fileDescriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly);
            try
            {
                pdfRenderer = new PdfRenderer(fileDescriptor);
            }
            catch
            {
                fileDescriptor.Close();
                throw;
            }

            Logging.LogDebug("Creating PdfControlRenderer adapter for " + element.FileName, new object[0]);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!disposed)
            {
                disposed = true;

                if (disposing)
                {
                    if (pdfRenderer != null)
                    {
                        // The renderer is closed before the descriptor it reads from.
                        pdfRenderer.Close();
                        pdfRenderer.Dispose();
                        pdfRenderer = null;
                    }

                    if (file != null)
                    {
                        file.Dispose();
                        file = null;
                    }

                    if (fileDescriptor != null)
                    {
                        fileDescriptor.Close();
                        fileDescriptor.Dispose();
                        fileDescriptor = null;
                    }

                }
                // References are dropped on both the explicit and the finalizer path.
                context = null;
                element = null;

                base.Dispose(disposing);
            }
        }

        public void OnClick(View v)
        {
            element.ProcessGesture(GestureType.SingleTap, SwipeDirection.None);
        }

        public override int Count
        {
            // This reads the open renderer, so it can't be used after Dispose has cleared it.
            get { return pdfRenderer.PageCount; }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var imageView = (ImageView) @object;
            container.RemoveView(imageView);
            imageView.DisposeBitmapDrawable();
            imageView.Dispose();
            // Each destroyed page may trigger a collection when memory use is high.
            GcHelper.RunGcIfMemLow();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }

        private static void RawImageDataRead(byte[] data, object asyncState)
        {
            // Decodes the bytes on the calling thread and posts only the bitmap assignment to the
            // UI thread; null or undecodable data leaves the view unchanged.
            if (data != null)
            {
                var imageView = (ImageView) asyncState;
                var bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                if (bitmap != null)
                {
                    DependencyResolver.Resolver.Resolve<IUIThread>().Invoke(imageView.SetImageBitmap, bitmap);
                }
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var imageView = new ImageView(context);

            // PdfRenderer allows one open page at a time, so the page is closed before this method
            // returns and the next OpenPage can succeed.
            using (var currentPage = pdfRenderer.OpenPage(position))
            {
                double width = SharedClasses.DependencyResolver.Resolver.Resolve<BaseServer.Core.Helper.IMobileDeviceProperties>().ScreenWidthInDensityIndependentPixels * global::Android.App.Application.Context.Resources.DisplayMetrics.Density;
                double height = SharedClasses.DependencyResolver.Resolver.Resolve<BaseServer.Core.Helper.IMobileDeviceProperties>().ScreenHeightInDensityIndependentPixels * global::Android.App.Application.Context.Resources.DisplayMetrics.Density;

                // The page is fitted by width first and, if it is too tall, by height. On a 1080 x
                // 1920 px screen, a 612 x 792 page gets height 1080 * 1.294 = 1397, which fits,
                // giving 1080 x 1397. In landscape, 1920 x 1080, the height 2485 exceeds 1080, so
                // the height becomes 1080 and the width 1080 * 0.773 = 834.
                var aspectRatioHeight = (double) currentPage.Height/currentPage.Width;
                var aspectRatioWidth = (double) currentPage.Width/currentPage.Height;
                var bitmapWidthInPixels = width;
                var bitmapHeightInPixels = bitmapWidthInPixels*aspectRatioHeight;

                if (bitmapHeightInPixels > height)
                {
                    bitmapHeightInPixels = height;
                    bitmapWidthInPixels = bitmapHeightInPixels*aspectRatioWidth;
                }

                var bitmap = Bitmap.CreateBitmap(
                    (int) bitmapWidthInPixels,
                    (int) bitmapHeightInPixels,
                    Bitmap.Config.Argb8888);

                using (var canvas = new global::Android.Graphics.Canvas(bitmap))
                {
                    // Render draws only page content, so the bitmap is filled white first to keep
                    // a transparent background from showing through.
                    canvas.DrawColor(global::Android.Graphics.Color.White);
                }

                currentPage.Render(bitmap, null, null, PdfRenderMode.ForDisplay);

                imageView.SetImageBitmap(bitmap);
                currentPage.Close();
            }

            imageView.SetOnClickListener(this);
            // CenterInside shrinks the bitmap to fit the view when needed but never enlarges it.
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            container.AddView(imageView);

            return imageView;
        }
    }
}
