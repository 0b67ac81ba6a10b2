/*
 * Supplies the gallery pages. Each virtual position maps by modulo to a node and gets a new
 * ImageView, which is added to the container at once. The view then asks the node's session loader
 * for image bytes scaled to the screen in pixels. The loader's callback decodes the bytes and
 * posts the bitmap to the UI thread, so a view stays blank until then, or for good if nothing
 * decodes. A click on any page is sent to the element as a single tap.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using BaseServer.Core.Helper;
using Java.Security;
using Mobile.Android.Controls;
using Mobile.Android.Extensions;
using Mobile.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses;
using ViewGroup = Android.Views.ViewGroup;

namespace Mobile.Android.Renderer.ImageViewPager
{
    internal class Adapter : PagerAdapter, View.IOnClickListener
    {
        private readonly Context context;

        private readonly int fakeCircularFact;

        private readonly ImageViewPagerControl element;

        public Adapter(ImageViewPagerControl element, Context context, int fakeCircularFact)
        {
            this.context = context;
            this.element = element;
            this.fakeCircularFact = fakeCircularFact;
        }

        public void OnClick(View v)
        {
            element.ProcessGesture(GestureType.SingleTap, SwipeDirection.None);
        }

        public override int Count
        {
            // Node count times the factor chosen by Renderer; with 3 nodes and 178956970 this is
            // 536870910.
            get { return element.Nodes.Length*fakeCircularFact; }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var imageView = (ImageView)@object;
            container.RemoveView(imageView);
            imageView.DisposeBitmapDrawable();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // InstantiateItem hands out the ImageView itself as the page object, so identity is
            // the test.
            return view == @object;
        }

        private static void OnImageDataLoaded(byte[] data, object state)
        {
            if (data != null)
            {
                // Decoding happens on the callback's thread, and only setting the bitmap is
                // marshalled to the UI thread; null or undecodable data leaves the view empty.
                var imageView = (ImageView) state;
                var bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                if (bitmap != null)
                {
                    DependencyResolver.Resolver.Resolve<IUIThread>()
                        .Invoke((Bitmap b) =>
                        {
                            if (imageView.Parent == null)
                            {
                                b.Recycle();
                                b.Dispose();
                            }
                            else
                            {
                                imageView.SetImageBitmap(b);
                            }
                        }, bitmap);
                }
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var imageView = new ImageView(context);
            imageView.SetOnClickListener(this);
            container.AddView(imageView);

            var currentNode = element.Nodes[position%element.Nodes.Length];

            // Screen size in dp times Density gives pixels, so 360 dp at 3.0 asks for an
            // image 1080 pixels wide.
            var width = (int)(DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().ScreenWidthInDensityIndependentPixels *
                                  Application.Context.Resources.DisplayMetrics.Density);
            var height = (int)(DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().ScreenHeightInDensityIndependentPixels *
                                   Application.Context.Resources.DisplayMetrics.Density);

            currentNode.Session.FolderFileNodeIconLoader.GetScaledImageFileRawData(currentNode.Id, 
                width, 
                height,
                currentNode.UpdatedAt,
                (data, token) => OnImageDataLoaded(data, imageView));

            return imageView;
        }
    }
}
