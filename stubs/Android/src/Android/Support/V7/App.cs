// Stand-in for the Android host: the v7 support library's app-compat delegate and action bar. The
// delegate keeps the content an activity hands it.
using Android.Content.Res;
using Android.OS;

namespace Android.Support.V7.App
{
    using Activity = Android.App.Activity;
    using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
    using ICharSequence = Java.Lang.ICharSequence;
    using MenuInflater = Android.Views.MenuInflater;
    using Toolbar = Android.Support.V7.Widget.Toolbar;
    using View = Android.Views.View;
    using ViewGroup = Android.Views.ViewGroup;

    public interface IAppCompatCallback : Runtime.IJavaObject
    {
    }

    public class AppCompatDelegate : Java.Lang.Object
    {
        private readonly Activity activity;

        protected AppCompatDelegate(Activity activity)
        {
            this.activity = activity;
        }

        public View ContentView { get; private set; }

        public ActionBar SupportActionBar { get; private set; }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(activity); }
        }

        public static AppCompatDelegate Create(Activity activity, IAppCompatCallback callback)
        {
            return new AppCompatDelegate(activity);
        }

        public void InstallViewFactory()
        {
        }

        public void OnCreate(Bundle savedInstanceState)
        {
        }

        public void OnPostCreate(Bundle savedInstanceState)
        {
        }

        public void OnPostResume()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public void InvalidateOptionsMenu()
        {
        }

        public void SetContentView(int resId)
        {
            // The layout is not inflated here and the content view becomes null, unlike Android,
            // which inflates that layout into the activity's content.
            ContentView = null;
        }

        public void SetContentView(View v)
        {
            ContentView = v;
        }

        public void SetContentView(View v, ViewGroup.LayoutParams lp)
        {
            v.LayoutParameters = lp;
            ContentView = v;
        }

        public void AddContentView(View v, ViewGroup.LayoutParams lp)
        {
            v.LayoutParameters = lp;
            var group = ContentView as ViewGroup;
            if (group != null)
            {
                group.AddView(v);
            }
            else
            {
                ContentView = v;
            }
        }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar();
        }

        public void SetTitle(ICharSequence title)
        {
        }

        private Android.Support.V7.View.ActionMode actionMode;

        public Android.Support.V7.View.ActionMode StartSupportActionMode(Android.Support.V7.View.ActionMode.ICallback callback)
        {
            if (actionMode != null)
            {
                actionMode.Finish();
            }
            var mode = new Android.Support.V7.View.ActionMode(callback);
            if (!callback.OnCreateActionMode(mode, mode.Menu))
            {
                return null;
            }
            actionMode = mode;
            callback.OnPrepareActionMode(mode, mode.Menu);
            return mode;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public class Tab : Java.Lang.Object
        {
        }

        public interface ITabListener : Runtime.IJavaObject
        {
            void OnTabReselected(Tab tab, FragmentTransaction ft);

            void OnTabSelected(Tab tab, FragmentTransaction ft);

            void OnTabUnselected(Tab tab, FragmentTransaction ft);
        }
    }
}
