/*
 * Keeps the app running in the foreground while copy or move operations run. Its notification
 * shows the latest running operation and reopens its state page; an operation that ends leaves a
 * notification of its own that reopens its page. With no operation left, the service stops.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Mobile.UserSession;

namespace Mobile.Android.Services.FileOperationService
{
    /// <summary>
    /// A static list of running operations, guarded by sync, is shared between the handler's calls
    /// to Add and Remove and the live service instance, which current points to from OnCreate until
    /// OnDestroy. Add runs before the handler starts the service, so OnStartCommand shows the
    /// notification for operations added earlier. Every property change of an operation rebuilds
    /// the foreground notification. Notification ids and request codes are offset by each
    /// operation's FileOperationIndex, so finished operations do not overwrite each other.
    /// </summary>
    [Service]
    class FileOperationService : Service
    {
        static readonly object sync = new object();
        /// <summary>
        /// Kept in order of Add, so the last entry is the newest operation.
        /// </summary>
        static readonly List<FileOperationWrapper> running = new List<FileOperationWrapper>();
        /// <summary>
        /// Null before OnCreate and after OnDestroy; the ?. calls then skip the update, and
        /// OnStartCommand catches up.
        /// </summary>
        static FileOperationService current;

        internal static void Add(FileOperationWrapper fileOperation)
        {
            lock (sync)
            {
                running.Add(fileOperation);
            }
            fileOperation.PropertyChanged += OnFileOperationChanged;
            current?.UpdateForegroundNotification();
        }

        internal static void Remove(FileOperationWrapper fileOperation)
        {
            // Unsubscribing first keeps a late change from putting a removed operation back into
            // the foreground notification.
            fileOperation.PropertyChanged -= OnFileOperationChanged;

            bool noneLeft;
            lock (sync)
            {
                running.Remove(fileOperation);
                noneLeft = running.Count == 0;
            }

            var context = global::Android.App.Application.Context;
            // Non-ongoing, so the user can dismiss it; index 2, for example, posts under
            // FirstFileOperation + 2.
            NotificationManagerCompat.From(context).Notify(
                (int)NotificationIds.FirstFileOperation + fileOperation.FileOperationIndex,
                BuildNotification(context, fileOperation, false));

            var service = current;
            if (service == null)
                return;
            if (noneLeft)
            {
                // Passing true also removes the progress notification.
                service.StopForeground(true);
                service.StopSelf();
            }
            else
                service.UpdateForegroundNotification();
        }

        static void OnFileOperationChanged(object sender, PropertyChangedEventArgs e)
        {
            current?.UpdateForegroundNotification();
        }

        static Notification BuildNotification(Context context, FileOperationWrapper fileOperation, bool ongoing)
        {
            var intent = new Intent(MainActivity.IntentActionShowFileOperation);
            // The index also serves as the request code, so each operation gets its own
            // PendingIntent and UpdateCurrent does not replace another operation's extras.
            intent.PutExtra(MainActivity.IntentExtraShowFileOperationIndex, fileOperation.FileOperationIndex);

            var builder = new NotificationCompat.Builder(context)
                .SetContentTitle(fileOperation.Title)
                .SetContentText(ongoing ? fileOperation.PercentComplete : fileOperation.Detail)
                .SetOngoing(ongoing)
                .SetContentIntent(PendingIntent.GetActivity(context, fileOperation.FileOperationIndex, intent, PendingIntentFlags.UpdateCurrent));
            if (ongoing)
                builder.SetProgress(100, double.IsNaN(fileOperation.Progress) ? 0 : (int)(fileOperation.Progress * 100), double.IsNaN(fileOperation.Progress));
            return builder.Build();
        }

        void UpdateForegroundNotification()
        {
            FileOperationWrapper latest;
            lock (sync)
            {
                latest = running.LastOrDefault();
            }
            // StartForeground with the same id replaces the content of the shown notification.
            if (latest != null)
                StartForeground((int)NotificationIds.RunningFileOperationForeground, BuildNotification(this, latest, true));
        }

        public override void OnCreate()
        {
            base.OnCreate();
            current = this;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            bool noneLeft;
            lock (sync)
            {
                noneLeft = running.Count == 0;
            }
            // When every operation was removed before the service started, the service stops at
            // once.
            if (noneLeft)
                StopSelf();
            else
                UpdateForegroundNotification();
            // NotSticky: the system does not restart the service after it is killed.
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            // Cleared only when this instance is still the current one.
            if (current == this)
                current = null;
            base.OnDestroy();
        }
    }
}
