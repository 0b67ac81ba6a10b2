/*
 * Hosts the Xamarin.Forms app inside an Android activity and forwards its app-compat lifecycle,
 * content-view, title, menu and action-bar calls to one AppCompatDelegate. OnCreate sets up that
 * delegate, initializes Forms and service registration, pushes the launching intent onto a stack
 * if it carries an action, and binds to BaseServerAndroidService. When OnBound is called, the
 * pending intent is popped and turned into a start page (audio player, opened file or
 * file-operation status); otherwise the session's main page is built. That page then either loads
 * a new App or replaces the current main page, after which GCM registration and a receiver service
 * start on a pool thread. OnDestroy unbinds the service and Dispose releases the stored connection
 * once.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using BaseServer;
using BaseServer.Core;
using Java.Lang;
using Mobile.Android.GCM;
using Mobile.Android.OpenInIntent;
using Mobile.Android.Services;
using Mobile.Android.Services.BaseServerService;
using Mobile.Android.Services.GCMBroadcastReceiverService;
using Mobile.Android.Helper;
using Mobile.Controls.Pages;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Pages;
using Mobile.UserSession;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes;
using SharedClasses;
using SharedClasses.Helper;
using AndroidApp = Android.App.Application;
using Context = Android.Content.Context;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ICharSequence = Java.Lang.ICharSequence;
using ThreadPool = System.Threading.ThreadPool;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace Mobile.Android
{
    /// <summary>
    /// The Raldelix application / main activity.
    /// Also registers as RECEIVERS (use of '*' as data): 
    /// "android.intent.action.VIEW",
    /// "android.intent.action.OPEN_DOCUMENT",
    /// http://developer.android.com/guide/topics/providers/document-provider.html#client
    /// http://stackoverflow.com/questions/17002777/custom-app-as-a-target-when-selecting-a-file-in-android?rq=1
    /// </summary>
    /// <remarks>
    /// * Order is important (Init before LoadApplication)
    /// </remarks>
    [Activity(Label = "Raldelix", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Theme = "@style/RaldelixTheme")]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "*/*", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "image/*", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "video/*", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "*/avi", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "*/mkv", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataScheme = "file", DataMimeType = "application/*", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionOpenDocument }, DataHost = "*", DataPathPattern = ".*\\.pdf", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { MainActivity.IntentActionShowAudioPlayer, MainActivity.IntentActionShowFileOperation })]
    internal class MainActivity : FormsApplicationActivity, IServiceBindable<BaseServerAndroidService>
    {
        // Created on the first GetDelegate call; every forwarding member below goes through
        // GetDelegate, so they all share this one instance.
        private AppCompatDelegate appCompatDelegate;

        // Custom actions that are also listed in the last IntentFilter so other components can
        // start this activity with them; CheckPendingIntentActionsAsync switches on these exact
        // strings.
        internal const string IntentActionShowAudioPlayer = "MainActivity.ShowAudioPlayer";
        internal const string IntentActionShowFileOperation = "MainActivity.ShowFileOperation";
        // Int extra holding the file operation index; when the extra is absent it is read as -1.
        internal const string IntentExtraShowFileOperationIndex = "MainActivity.ShowFileOperation.ExtraIndex";

        // Builds the delegate with no callback on first use and returns the same one afterwards;
        // OnCreate calls this before base.OnCreate so the view factory is installed before any
        // layout is inflated.
        internal AppCompatDelegate GetDelegate()
        {
            return appCompatDelegate
                   ?? (appCompatDelegate = AppCompatDelegate.Create(this, null));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unbinds only while IsBound is set and then clears it, so a second pass through here
            // does not call UnbindService again.
            if (IsBound)
            {
                Logging.LogInfo("Unbinding from BaseServerAndroidService");
                UnbindService(baseServerServiceConnection);
                IsBound = false;
            }
        }

        // An exception from the base menu preparation is logged and reported as false, which tells
        // Android not to show the menu this time.
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            try
            {
                return base.OnPrepareOptionsMenu(menu);
            }
            catch (System.Exception ex)
            {
                Logging.LogError("FormsApplicationActivity.OnPrepareOptionsMenu exception: ", ex);
                return false;
            }
        }

        // A page from a pending intent is wrapped in a BaseNavigationPage; with null, PageFactory
        // builds the main page for the bound service's session.
        private async Task ShowIntentOrMainPageAsync(Page baseContentPage)
        {
            ISession session = Binder.GetService().GetSession();

            Page mainPage;

            if (baseContentPage != null)
                mainPage = new BaseNavigationPage(baseContentPage);
            else
                mainPage = await PageFactory.GetMainPageAsync(session);

            // LoadApplication runs only while no Forms application exists; any later call just
            // swaps MainPage on the running app.
            if (Xamarin.Forms.Application.Current == null)
                LoadApplication(new App(session, mainPage));
            else
                Xamarin.Forms.Application.Current.MainPage = mainPage;
        }

        // Wrapper around base.Window, created on first access of Window and reused.
        private WindowDelegate _window;

        public override Window Window
        {
            get { return _window ?? (_window = new WindowDelegate (base.Window, this)); }
        }

        // Read by CheckPendingIntentActionsAsync and OnDestroy; OnDestroy resets it to false after
        // unbinding.
        public bool IsBound { get; set; }

        public ServiceBinder<BaseServerAndroidService> Binder { get; set; }

        // Runs the startup path in order: resolve a page from a pending intent, show it or the
        // main page, and only then queue GCM registration and the receiver service start on a pool
        // thread, off the page-building path.
        async public void OnBound()
        {
            Page baseContentPage = await CheckPendingIntentActionsAsync();
            await ShowIntentOrMainPageAsync(baseContentPage);

            ThreadPool.QueueUserWorkItem(state =>
            {
                RegisterGCMClient.Register(this);

                ServiceHelper.StartService(
                    typeof(RegisterBroadcastReceiverStickyService),
                    AndroidApp.Context);
            });
        }

        // Pops at most one intent and returns null when not bound, when the stack is empty, when
        // the action is empty or unknown, when the operation index has no wrapper, or when an
        // exception is thrown (it is logged).
        private async Task<BaseContentPage> CheckPendingIntentActionsAsync()
        {
            try
            {
                if (!IsBound)
                    return null;

                Intent intent;

                if (pendingIntents.TryPop(out intent) &&
                    !string.IsNullOrEmpty(intent.Action))
                {
                    switch (intent.Action)
                    {
                        case IntentActionShowAudioPlayer:
                            // The audio player page is built fresh around the session's audio view
                            // using the resolved primary color, and the view is initialized before
                            // the page is returned.
                            var colorResolver = DependencyResolver.Resolver.Resolve<IColors>();

                            var audioView = new AudioFileView(
                                Binder.GetService().GetSession(),
                                colorResolver.PrimaryColor,
                                null);

                            await audioView.InitAsync();

                            return new DetailPanePage(
                                Binder.GetService().GetSession(),
                                audioView);
                        // Both external file actions go to OpenFileIntentHandler, which copies the
                        // received file and returns a page that opens it.
                        case Intent.ActionView:
                        case Intent.ActionOpenDocument:
                            return await OpenFileIntentHandler.HandleAsync(Binder.GetService().GetSession(), intent);

                        case IntentActionShowFileOperation:
                            // A missing extra gives -1; if the session has no wrapper for that
                            // index, the case breaks and the method returns null.
                            var fileOperationIndex = intent.GetIntExtra(IntentExtraShowFileOperationIndex, -1);
                            var session = Binder.GetService().GetSession();
                            var operation = session.GetFileOperationWrapper(fileOperationIndex);

                            if (operation != null)
                                return new FileOperationStatePage(session, operation);

                            break;

                        default:
                            Logging.LogDebug("Unknown intent action " + intent.Action);
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.LogError(ex);
            }

            return null;
        }

        // Action bar wrapper, created on first access and reused.
        private ActionBarDelegate _actionBar;

        public override global::Android.App.ActionBar ActionBar
        {
            get { return _actionBar ?? (_actionBar = new ActionBarDelegate(this)); }
        }



        // OnCreate pushes and CheckPendingIntentActionsAsync takes with TryPop, so the most
        // recently pushed intent is the one handled.
        readonly ConcurrentStack<Intent> pendingIntents = new ConcurrentStack<Intent>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The delegate's view factory and OnCreate run before base.OnCreate, which is the
            // order AppCompatDelegate requires.
            GetDelegate().InstallViewFactory();
            GetDelegate().OnCreate(savedInstanceState);

            try
            {
                // A failure in base.OnCreate is logged and startup continues, so binding and
                // intent capture still happen.
                base.OnCreate(savedInstanceState);
            }
            catch (System.Exception ex)
            {
                Logging.LogError(ex);
            }

            var fileOperationIntent = Intent;
            var action = fileOperationIntent.Action;

            // Forms.Init and service registration run here, before binding can lead to OnBound and
            // LoadApplication.
            Forms.Init(this, savedInstanceState);
            ServiceRegistration.RegisterServices();

            // Only intents with a non-empty action are queued for CheckPendingIntentActionsAsync.
            if (fileOperationIntent != null &&
                !string.IsNullOrEmpty(action))
            {
                pendingIntents.Push(fileOperationIntent);
                Logging.LogInfo("Received intent " + action);
            }

            Logging.LogInfo("Binding to BaseServerAndroidService");
            // The connection is kept so OnDestroy can unbind it and Dispose can dispose it.
            baseServerServiceConnection = ServiceHelper.BindToService<BaseServerAndroidService>(this, this);

            Logging.LogInfo("Starting Main activity {1} on {0}", OSHelper.GetMachineName(), BaseServer.Core.Instance.GetApplicationVersion().Version);
            
        }

        ServiceConnection<BaseServerAndroidService> baseServerServiceConnection;

        bool disposed;

        // Base disposal runs first; the disposed flag makes sure the service connection is
        // disposed and cleared only once, even if Dispose is called again.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposed)
            {
                disposed = true;

                if (baseServerServiceConnection != null)
                {
                    baseServerServiceConnection.Dispose();
                    baseServerServiceConnection = null;
                }
            }
        }

        // The delegate gets OnPostCreate after the base activity has finished its own.
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            GetDelegate().OnPostCreate(savedInstanceState);
        }

        // The support action bar comes from the delegate, which SetSupportActionBar sets from a
        // toolbar.
        public global::Android.Support.V7.App.ActionBar GetSupportActionBar()
        {
            return GetDelegate().SupportActionBar;
        }

        public void SetSupportActionBar(global::Android.Support.V7.Widget.Toolbar toolbar)
        {
            GetDelegate().SetSupportActionBar(toolbar);
        }

        // Menus are inflated through the delegate's inflater, so they match the app-compat action
        // bar.
        public override MenuInflater MenuInflater
        {
            get
            {
                return GetDelegate().MenuInflater;
            }
        }

        // All content views go through the delegate, which places them inside its app-compat decor
        // instead of the base activity's content area.
        public override void SetContentView(int layoutResID)
        {
            GetDelegate().SetContentView(layoutResID);
        }

        public override void SetContentView(View view)
        {
            GetDelegate().SetContentView(view);
        }

        public override void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            GetDelegate().SetContentView(view, @params);
        }

        public override void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            GetDelegate().AddContentView(view, @params);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            GetDelegate().OnPostResume();
        }

        // The title is also passed to the delegate so the app-compat action bar shows it.
        protected override void OnTitleChanged(ICharSequence title, Color color)
        {
            base.OnTitleChanged(title, color);
            GetDelegate().SetTitle(title);
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            GetDelegate().OnConfigurationChanged(newConfig);
        }

        // Only the delegate is asked to invalidate the menu; the base implementation is not
        // called.
        public override void InvalidateOptionsMenu()
        {
            GetDelegate().InvalidateOptionsMenu();
        }
    }
}
