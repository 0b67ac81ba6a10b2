// Stand-in for the Android host: the v7 support library's action mode, and the namespace of its
// menu classes, which the project only imports.
namespace Android.Support.V7.View
{
    using IMenu = Android.Views.IMenu;
    using IMenuItem = Android.Views.IMenuItem;

    public class ActionMode : Java.Lang.Object
    {
        private readonly ICallback callback;

        /// <summary>
        /// A mode started by AppCompatDelegate.StartSupportActionMode: Finish reports its end to
        /// the callback once, as Android does.
        /// </summary>
        internal ActionMode(ICallback callback)
        {
            this.callback = callback;
        }

        public string Title { get; set; }

        public bool Finished { get; private set; }

        public IMenu Menu { get; } = new Android.Views.Menu();

        public virtual void Finish()
        {
            if (Finished)
            {
                return;
            }
            Finished = true;
            if (callback != null)
            {
                callback.OnDestroyActionMode(this);
            }
        }

        public interface ICallback : Runtime.IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }
}

namespace Android.Support.V7.View.Menu
{
    /// <summary>
    /// A namespace of a referenced assembly exists only while it holds a type; the project imports
    /// this one without using anything from it.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
