// Stand-in for the Android host: menus. A menu keeps its items so that a device program can list
// them and click them.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public interface IMenu : Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();
    }

    public interface IMenuItem : Runtime.IJavaObject
    {
        int ItemId { get; }

        int Order { get; }

        string Title { get; }

        bool IsVisible { get; }

        IMenuItem SetIcon(int iconRes);

        void SetShowAsAction(ShowAsAction actionEnum);

        IMenuItem SetVisible(bool visible);
    }

    public enum ShowAsAction
    {
        IfRoom = 1
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }
    }

    /// <summary>
    /// A menu as the host builds it, e.g. for an action menu view.
    /// </summary>
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<Item> items = new List<Item>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // The group id is dropped here, while Android keeps it on the item.
            var item = new Item(itemId, order, title);
            int index = items.FindIndex(existing => existing.Order > order);
            items.Insert(index < 0 ? items.Count : index, item);
            return item;
        }

        public IMenuItem FindItem(int id)
        {
            return items.Find(item => item.ItemId == id);
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public int Size()
        {
            return items.Count;
        }

        private sealed class Item : Java.Lang.Object, IMenuItem
        {
            internal Item(int itemId, int order, string title)
            {
                ItemId = itemId;
                Order = order;
                Title = title;
                IsVisible = true;
            }

            public int ItemId { get; }

            public int Order { get; }

            public string Title { get; }

            public bool IsVisible { get; private set; }

            /// <summary>
            /// The icon is not kept here, unlike Android, which sets it on the item.
            /// </summary>
            public IMenuItem SetIcon(int iconRes)
            {
                return this;
            }

            public void SetShowAsAction(ShowAsAction actionEnum)
            {
            }

            public IMenuItem SetVisible(bool visible)
            {
                IsVisible = visible;
                return this;
            }
        }
    }
}
