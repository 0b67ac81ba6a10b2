/*
 * Registers the Android implementations of the services and controls that the shared code
 * resolves, behind a flag so that later calls register nothing more. Stateful services are built
 * once, and each factory returns that same instance: toast, device properties, metrics, UI thread,
 * colours and the cache. Everything else gets a fresh object on each resolve. This must run before
 * anything resolves these interfaces, including static fields such as the icon button renderer's
 * colours.
 */
using SharedClasses;
using static SharedClasses.DependencyResolver.Resolver;
using Mobile.MobileDependencyServices;
using Mobile.Android.Controls;
using SharedClasses.DependencyResolver;
using Mobile.Android.Styles;
using BaseServer.Core.Android.Helper;
using BaseServer.Core.Helper;
using BaseServer.Core.Components;
using Mobile.Android.Components;
using BaseServer.Core.SAL.Helper;
using Mobile.Android.Services.AudioStreamingService;
using BaseServer.Core.Android;
using SharedClasses.Cache;
using Mobile.Android.Services.FileOperationService;
using BaseServer.Core.TL.Helper;
using SharedClasses.ServerCommunication;
using BaseServer.Core.SAL;

namespace Mobile.Android.Helper
{
    internal static class ServiceRegistration
    {
        /// <summary>
        /// Created with the class, before RegisterServices runs, and handed out as the one cache
        /// for every resolve of ICoreCache.
        /// </summary>
        private static readonly ICoreCache staticCache = new CoreCache();

        /// <summary>
        /// Set at the start of the block, so every call after the first returns without registering
        /// anything.
        /// </summary>
        private static bool registered = false;
        /// <summary>
        /// These fields hold the single instances that the registered factories capture and return.
        /// </summary>
        private static UIThread uiThread;
        private static Metrics metrics;
        private static MobileDeviceProperties mobileDeviceProperties;
        private static Colors colors;
        private static Toast toast;

        internal static void RegisterServices()
        {
            if (!registered)
            {
                registered = true;

                // Dialogs and controls are built per resolve, so two callers never share one
                // instance.
                Register<IProgressDialog>(() => new ProgressDialog());

                toast = new Toast();
                Register<IToast>(() => toast);

                mobileDeviceProperties = new MobileDeviceProperties();
                // The same object backs IDeviceProperties and IMobileDeviceProperties, so both
                // interfaces see the same state.
                Register<IDeviceProperties>(() => mobileDeviceProperties);

                Register<IToolbarButtonControl>(() => new ToolbarButtonControl());
                Register<IIconOnlyButtonControl>(() => new IconOnlyButtonControl());
                Register<IMobileDeviceProperties>(() => mobileDeviceProperties);
                Register<ISelectableLayout>(() => new SelectableLayout());
                Register<IInputDialog>(() => new InputDialog());
                Register<IEmailService>(() => new EmailService());

                metrics = new Metrics();
                Register<IMetrics>(() => metrics);

                uiThread = new UIThread();
                Register<IUIThread>(() => uiThread);

                Register<IComponentContainer>(() => new ComponentContainer());
                Register<IImageFileReader>(() => new ImageFileReader());
                Register<INavigationBarController>(() => new NavigationBarController());
                Register<IAudioPlayerServiceManager>(() => new AudioPlayerServiceManager());
                // Unlike the other shared instances, the cache exists before registration, so its
                // factory never sees a null field.
                Register<ICoreCache>(() => staticCache);
                Register<IFileOperationServiceManager>(() => new FileOperationServiceManager());
                Register<IActionSheetDialog>(() => new ActionSheetDialog());
                Register<IMessageDialog>(() => new MessageDialog());
                Register<IYesNoDialog>(() => new YesNoDialog());

                colors = new Colors();
                Register<IColors>(() => colors);

                Register<IRSACryptor>(() => new RSACryptor());
                Register<IServerCommunicator>(() => new ServerCommunicator());
                Register<IZip>(() => new Zip());
                Register<IToolbarControl>(() => new Controls.ToolbarControl());
                Register<IImageViewPagerControl>(() => new ImageViewPagerControl());
                Register<ILongTextViewControl>(() => new LongTextViewControl());
                Register<IExternalFileHandler>(() => new ExternalFileHandler());
            }
        }
    }
}
