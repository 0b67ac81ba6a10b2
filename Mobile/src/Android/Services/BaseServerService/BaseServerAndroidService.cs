using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Mobile.Interfaces;
using Mobile.UserSession;
using SharedClasses;

namespace Mobile.Android.Services.BaseServerService
{
    /// <summary>
    /// Owns the app's one session and keeps the local server running in the foreground while the
    /// app is bound to it. The instance is loaded when the service is created, so the session is
    /// ready when a client is connected; the TL server then starts in the background.
    /// </summary>
    [Service]
    internal class BaseServerAndroidService : Service
    {
        private Session session;
        private ServiceBinder<BaseServerAndroidService> binder;

        public override void OnCreate()
        {
            base.OnCreate();

            session = new Session(new MobilePlatformDependent());
            binder = new ServiceBinder<BaseServerAndroidService>(this);

            try
            {
                session.Init();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex, "Loading the instance failed");
            }

            StartForeground((int)NotificationIds.RemoteAccessForegroundService, CreateNotification());
            Task.Run(session.StartTLServerAsync);
        }

        public override IBinder OnBind(Intent intent)
        {
            return binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            StopForeground(true);

            if (session != null)
            {
                session.StopTLServerAsync().Wait();
                session.Dispose();
                session = null;
            }

            base.OnDestroy();
        }

        public ISession GetSession()
        {
            return session;
        }

        private Notification CreateNotification()
        {
            var pendingIntent = PendingIntent.GetActivity(this, 0, new Intent(this, typeof(MainActivity)), PendingIntentFlags.UpdateCurrent);

            return new NotificationCompat.Builder(this)
                .SetContentTitle("Raldelix")
                .SetSmallIcon(global::Android.Resource.Drawable.StatSysUpload)
                .SetContentIntent(pendingIntent)
                .SetOngoing(true)
                .Build();
        }
    }
}
