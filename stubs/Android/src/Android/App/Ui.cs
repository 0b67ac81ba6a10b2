// Stand-in for the Android host: activities, dialogs and the action bar. A dialog keeps what the
// app set on it, and a shown one is recorded so that a device program can list it and click its
// buttons.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Java.Lang;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        private Window window;

        /// <summary>
        /// The intent that started the activity; the device sets it before OnCreate.
        /// </summary>
        public virtual Intent Intent { get; set; }

        public virtual Window Window
        {
            get { return window ?? (window = new Window(this)); }
        }

        public virtual ActionBar ActionBar
        {
            // Always null in this stub; on Android it is the window's action bar when the theme
            // provides one.
            get { return null; }
        }

        public virtual MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        /// <summary>
        /// The view or layout the activity shows, as last set.
        /// </summary>
        public View ContentView { get; private set; }

        /// <summary>
        /// Starts an activity as the system does: creates it, gives it the intent and runs
        /// OnCreate, OnPostCreate and OnPostResume.
        /// </summary>
        public static Activity Launch(Type activityType, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(activityType, true);
            activity.Intent = intent;
            // Unlike Android, no OnStart or OnResume runs between these calls, because this stub's
            // Activity has neither.
            activity.OnCreate(null);
            activity.OnPostCreate(null);
            activity.OnPostResume();
            return activity;
        }

        /// <summary>
        /// Ends an activity as the system does: runs OnDestroy.
        /// </summary>
        public static void Destroy(Activity activity)
        {
            // Android first runs OnPause and OnStop before OnDestroy; this stub runs only
            // OnDestroy.
            activity.OnDestroy();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnTitleChanged(ICharSequence title, Color color)
        {
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void SetContentView(int layoutResID)
        {
            // Android inflates the layout resource and shows it; this stub inflates nothing and
            // leaves no content view.
            ContentView = null;
        }

        public virtual void SetContentView(View view)
        {
            ContentView = view;
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            ContentView = view;
        }

        /// <summary>
        /// Android adds the view beside the current content in the window's content frame; this
        /// stub puts it inside the content view when that is a ViewGroup and otherwise replaces it.
        /// </summary>
        public virtual void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            var group = ContentView as ViewGroup;
            if (group != null)
            {
                group.AddView(view);
            }
            else
            {
                ContentView = view;
            }
        }

        /// <summary>
        /// Does nothing in this stub; on Android it makes the options menu be prepared again.
        /// </summary>
        public virtual void InvalidateOptionsMenu()
        {
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private Window window;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual Window Window
        {
            get { return window ?? (window = new Window(Context)); }
        }

        public bool Cancelable { get; private set; } = true;

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public event EventHandler CancelEvent;

        /// <summary>
        /// What the back key does to a cancelable dialog: the cancel listeners run, then it closes.
        /// </summary>
        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>
        /// Shows nothing for a plain Dialog; only AlertDialog records itself in Shown when shown.
        /// </summary>
        public virtual void Show()
        {
        }

        public virtual void Dismiss()
        {
        }
    }

    public class AlertDialog : Dialog
    {
        /// <summary>
        /// The alert dialogs showing now, oldest first. Lock the list while using it.
        /// </summary>
        public static readonly List<AlertDialog> Shown = new List<AlertDialog>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public View View { get; private set; }

        public string PositiveButtonText { get; private set; }

        public EventHandler<DialogClickEventArgs> PositiveButtonHandler { get; private set; }

        public string NegativeButtonText { get; private set; }

        public EventHandler<DialogClickEventArgs> NegativeButtonHandler { get; private set; }

        /// <summary>
        /// The list of choices, if the dialog shows one; a tap on choice N runs ItemsHandler with
        /// Which = N.
        /// </summary>
        public string[] Items { get; private set; }

        public EventHandler<DialogClickEventArgs> ItemsHandler { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetMessage(string message)
        {
            Message = message;
        }

        public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener)
        {
            SetButton((DialogButtonType)whichButton, text, (sender, e) => listener.OnClick(this, e.Which));
        }

        private void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            // This stub keeps only the positive and negative buttons; any other value, such as
            // Android's neutral button, is dropped.
            if (which == DialogButtonType.Positive)
            {
                PositiveButtonText = text;
                PositiveButtonHandler = handler;
            }
            else if (which == DialogButtonType.Negative)
            {
                NegativeButtonText = text;
                NegativeButtonHandler = handler;
            }
        }

        /// <summary>
        /// What a tap on a button does: its handler runs, then the dialog closes.
        /// </summary>
        public void PerformClick(DialogButtonType which)
        {
            EventHandler<DialogClickEventArgs> handler = which == DialogButtonType.Positive ? PositiveButtonHandler
                : which == DialogButtonType.Negative ? NegativeButtonHandler : null;
            if (handler != null)
            {
                handler(this, new DialogClickEventArgs((int)which));
            }
            Dismiss();
        }

        /// <summary>
        /// What a tap on a list choice does: its handler runs, then the dialog closes.
        /// </summary>
        public void PerformItemClick(int which)
        {
            if (ItemsHandler != null)
            {
                ItemsHandler(this, new DialogClickEventArgs(which));
            }
            Dismiss();
        }

        public override void Show()
        {
            base.Show();
            lock (Shown)
            {
                if (!Shown.Contains(this))
                {
                    Shown.Add(this);
                }
            }
        }

        public override void Dismiss()
        {
            base.Dismiss();
            lock (Shown)
            {
                Shown.Remove(this);
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private string title;
            private string message;
            private View view;
            private bool cancelable = true;
            private string positiveText;
            private EventHandler<DialogClickEventArgs> positiveHandler;
            private string negativeText;
            private EventHandler<DialogClickEventArgs> negativeHandler;
            private string[] items;
            private EventHandler<DialogClickEventArgs> itemsHandler;

            public Builder(Context context) : this(context, 0)
            {
            }

            /// <summary>
            /// This stub ignores the theme; Android styles the dialog with it.
            /// </summary>
            public Builder(Context context, int theme)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            /// <summary>
            /// This stub does not keep the icon; Android shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId)
            {
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                positiveText = text;
                positiveHandler = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                negativeText = text;
                negativeHandler = handler;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemsHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context)
                {
                    Title = title,
                    Message = message,
                    View = view,
                    PositiveButtonText = positiveText,
                    PositiveButtonHandler = positiveHandler,
                    NegativeButtonText = negativeText,
                    NegativeButtonHandler = negativeHandler,
                    Items = items,
                    ItemsHandler = itemsHandler
                };
                dialog.SetCancelable(cancelable);
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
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

    public class FragmentTransaction : Java.Lang.Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// This stub does not keep the actions; Xamarin's attribute holds them for the manifest.
        /// </summary>
        public IntentFilterAttribute(string[] actions)
        {
        }

        public string[] Categories { get; set; }

        public string DataHost { get; set; }

        public string DataMimeType { get; set; }

        public string DataPathPattern { get; set; }

        public string DataScheme { get; set; }
    }
}
