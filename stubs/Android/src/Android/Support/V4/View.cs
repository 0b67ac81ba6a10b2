// Stand-in for the Android host: the v4 support library's view pager. It keeps its adapter and
// current page; a device program moves the page by setting CurrentItem. At its layout pass, here
// when the device program asks for the page shown, it has the adapter instantiate the current page
// and one either side, and destroy the pages further away, as Android's pager does.
using System;
using System.Collections.Generic;
using System.Linq;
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
        private readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        private int currentItem;
        private PagerAdapter adapter;

        public ViewPager(Context context) : base(context)
        {
        }

        /// <summary>
        /// The pages of an adapter that is replaced are destroyed.
        /// </summary>
        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                foreach (var page in pages.ToArray())
                {
                    adapter.DestroyItem(this, page.Key, page.Value);
                }
                pages.Clear();
                adapter = value;
                currentItem = 0;
            }
        }

        /// <summary>
        /// The view of the current page, after the layout pass; null when there is none.
        /// </summary>
        public View ShownPage
        {
            get
            {
                Populate();
                Java.Lang.Object shown;
                if (!pages.TryGetValue(currentItem, out shown))
                {
                    return null;
                }
                for (int i = 0; i < ChildCount; i++)
                {
                    if (adapter.IsViewFromObject(GetChildAt(i), shown))
                    {
                        return GetChildAt(i);
                    }
                }
                return null;
            }
        }

        private void Populate()
        {
            if (adapter == null)
            {
                return;
            }
            foreach (var page in pages.Where(page => Math.Abs(page.Key - currentItem) > 1).ToArray())
            {
                pages.Remove(page.Key);
                adapter.DestroyItem(this, page.Key, page.Value);
            }
            for (int position = Math.Max(0, currentItem - 1); position <= currentItem + 1 && position < adapter.Count; position++)
            {
                if (!pages.ContainsKey(position))
                {
                    pages[position] = adapter.InstantiateItem(this, position);
                }
            }
        }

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
                PageSelected?.Invoke(this, new PageSelectedEventArgs());
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
        }
    }
}
