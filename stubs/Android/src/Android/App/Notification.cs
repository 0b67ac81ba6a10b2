// Stand-in for the Android host: notifications. A notification keeps what the app set on it, and
// the posted ones are recorded by id, so that a device program can list them and open their
// content intent.
using System.Collections.Generic;

namespace Android.App
{
    public class Notification : Java.Lang.Object, OS.IParcelable
    {
        public string ContentTitle { get; internal set; }

        public string ContentText { get; internal set; }

        public int SmallIcon { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public bool Ongoing { get; internal set; }

        public int ProgressMax { get; internal set; }

        public int Progress { get; internal set; }

        public bool ProgressIndeterminate { get; internal set; }
    }
}

namespace Android.Support.V4.App
{
    using Context = Android.Content.Context;
    using Notification = Android.App.Notification;
    using PendingIntent = Android.App.PendingIntent;

    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.ContentText = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetOngoing(bool ongoing)
            {
                notification.Ongoing = ongoing;
                return this;
            }

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                notification.ProgressMax = max;
                notification.Progress = progress;
                notification.ProgressIndeterminate = indeterminate;
                return this;
            }

            public Notification Build()
            {
                return new Notification
                {
                    ContentTitle = notification.ContentTitle,
                    ContentText = notification.ContentText,
                    SmallIcon = notification.SmallIcon,
                    ContentIntent = notification.ContentIntent,
                    Ongoing = notification.Ongoing,
                    ProgressMax = notification.ProgressMax,
                    Progress = notification.Progress,
                    ProgressIndeterminate = notification.ProgressIndeterminate
                };
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        /// <summary>
        /// The notifications posted now, by id. Lock the dictionary while using it.
        /// </summary>
        public static readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();

        private NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat();
        }

        /// <summary>
        /// This stub only records the notification in Posted under its id, replacing any earlier
        /// one; Android also shows it to the user through the system notification service.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (Posted)
            {
                Posted[id] = notification;
            }
        }

        public void Cancel(int id)
        {
            lock (Posted)
            {
                Posted.Remove(id);
            }
        }
    }
}
