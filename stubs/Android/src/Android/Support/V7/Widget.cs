// Stand-in for the Android host: the v7 support library's toolbar and action menu view. The menu
// view keeps its items and its click listener so that a device program can click an item.
using Android.Content;

namespace Android.Support.V7.Widget
{
    using IMenu = Android.Views.IMenu;
    using IMenuItem = Android.Views.IMenuItem;
    using ViewGroup = Android.Views.ViewGroup;

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }

    public class ActionMenuView : ViewGroup
    {
        private readonly IMenu menu = new Android.Views.Menu();

        public ActionMenuView(Context context) : base(context)
        {
        }

        public IMenu Menu
        {
            get { return menu; }
        }

        public IOnMenuItemClickListener OnMenuItemClickListener { get; private set; }

        public void SetGravity(int gravity)
        {
        }

        public void SetHorizontalGravity(int horizontalGravity)
        {
        }

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener)
        {
            OnMenuItemClickListener = listener;
        }

        public interface IOnMenuItemClickListener : Runtime.IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }
    }
}
