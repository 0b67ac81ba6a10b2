// Stand-in for the Android host: android.app.Service and the host's side of starting and binding
// services. As on Android, one object of a service class runs at a time: it is created (OnCreate)
// when it is first started or bound, and destroyed (OnDestroy) when it is stopped, or when its last
// binding goes and it was never started. Bindings are delivered at once, on the calling thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// The notification the service runs in the foreground with; null when it does not.
        /// </summary>
        public Notification ForegroundNotification { get; private set; }

        public void StartForeground(int id, Notification notification)
        {
            ForegroundNotification = notification;
            Support.V4.App.NotificationManagerCompat.From(this).Notify(id, notification);
            foregroundId = id;
        }

        public void StopForeground(bool removeNotification)
        {
            if (ForegroundNotification != null && removeNotification)
            {
                Support.V4.App.NotificationManagerCompat.From(this).Cancel(foregroundId);
            }
            ForegroundNotification = null;
        }

        public void StopSelf()
        {
            RunningServices.Stop(GetType());
        }

        private int foregroundId;
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    /// <summary>
    /// The services of the app that run now, with their bindings.
    /// </summary>
    public static class RunningServices
    {
        private sealed class Entry
        {
            internal Service Service;
            internal bool Started;
            internal int StartId;
            internal readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        private static readonly Dictionary<Type, Entry> running = new Dictionary<Type, Entry>();

        /// <summary>
        /// The running service of that class, or null.
        /// </summary>
        public static Service Get(Type serviceType)
        {
            lock (running)
            {
                Entry entry;
                return running.TryGetValue(serviceType, out entry) ? entry.Service : null;
            }
        }

        private static Entry GetOrCreate(Type serviceType)
        {
            Entry entry;
            lock (running)
            {
                if (running.TryGetValue(serviceType, out entry))
                {
                    return entry;
                }
                entry = new Entry { Service = (Service)Activator.CreateInstance(serviceType, true) };
                running[serviceType] = entry;
            }
            entry.Service.OnCreate();
            return entry;
        }

        internal static ComponentName Start(Intent intent)
        {
            Entry entry = GetOrCreate(intent.ComponentType);
            int startId;
            lock (running)
            {
                entry.Started = true;
                startId = ++entry.StartId;
            }
            entry.Service.OnStartCommand(intent, 0, startId);
            return intent.Component;
        }

        internal static bool Bind(Intent intent, IServiceConnection connection)
        {
            Entry entry = GetOrCreate(intent.ComponentType);
            IBinder binder = entry.Service.OnBind(intent);
            lock (running)
            {
                entry.Connections.Add(connection);
            }
            connection.OnServiceConnected(intent.Component, binder);
            return true;
        }

        internal static void Unbind(IServiceConnection connection)
        {
            Entry unbound = null;
            lock (running)
            {
                foreach (var entry in running.Values)
                {
                    if (entry.Connections.Remove(connection))
                    {
                        unbound = entry;
                        break;
                    }
                }
                if (unbound == null || unbound.Started || unbound.Connections.Count > 0)
                {
                    return;
                }
                running.Remove(unbound.Service.GetType());
            }
            unbound.Service.OnDestroy();
        }

        internal static void Stop(Type serviceType)
        {
            Entry entry;
            lock (running)
            {
                if (!running.TryGetValue(serviceType, out entry))
                {
                    return;
                }
                entry.Started = false;
                if (entry.Connections.Count > 0)
                {
                    return;
                }
                running.Remove(serviceType);
            }
            entry.Service.OnDestroy();
        }
    }
}
