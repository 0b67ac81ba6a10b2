// Stand-in for the Android host: adapter views and list adapters. A list view asks its adapter
// only when a device program reads items from it.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Runtime.IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        /// <summary>
        /// The item at that position, wrapped; the wrapper's Instance property holds it.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return new Wrapper(this[position]);
        }

        private sealed class Wrapper : Java.Lang.Object
        {
            internal Wrapper(T instance)
            {
                Instance = instance;
            }

            public T Instance { get; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected abstract IAdapter RawAdapter { get; }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            IAdapter adapter = RawAdapter;
            return adapter == null || position < 0 || position >= adapter.Count ? null : adapter.GetItem(position);
        }

        /// <summary>
        /// The position of the child that is or holds the view: its index among the children.
        /// </summary>
        public int GetPositionForView(View view)
        {
            for (View current = view; current != null; current = current.Parent as View)
            {
                if (current.Parent == this)
                {
                    for (int i = 0; i < ChildCount; i++)
                    {
                        if (GetChildAt(i) == current)
                        {
                            return i;
                        }
                    }
                }
            }
            return InvalidPosition;
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        public bool StackFromBottom { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        protected override IAdapter RawAdapter
        {
            get { return Adapter; }
        }
    }
}
