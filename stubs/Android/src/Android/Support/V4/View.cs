// Stand-in for the Android host: the v4 support library's view pager. It keeps its adapter and
// current page; a device program moves the page by setting CurrentItem.
using System;
using Android.Content;

namespace Android.Support.V4.View
{
    using View = Android.Views.View;
    using ViewGroup = Android.Views.ViewGroup;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            return null;
        }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
    }

    public class ViewPager : ViewGroup
    {
        private int currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter { get; set; }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// The page shown. Moving to another page reports it through PageSelected.
        /// </summary>
        public int CurrentItem
        {
            get { return currentItem; }
            set { SetCurrentItem(value, true); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (Adapter == null || Adapter.Count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, Adapter.Count - 1));
            if (item != currentItem)
            {
                currentItem = item;
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}
