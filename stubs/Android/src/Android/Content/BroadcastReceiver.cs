// Stand-in for the Android host: android.content.BroadcastReceiver and the delivery of broadcasts
// to the receivers the app registered. A broadcast is delivered at once, on the sending thread, to
// every receiver registered for its action.
using System.Collections.Generic;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        private sealed class Registration
        {
            internal Context Context;
            internal BroadcastReceiver Receiver;
            internal IntentFilter Filter;
        }

        private static readonly List<Registration> registrations = new List<Registration>();
        private static readonly List<Intent> waiting = new List<Intent>();

        public abstract void OnReceive(Context context, Intent intent);

        internal static void Register(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            var ready = new List<Intent>();
            lock (registrations)
            {
                registrations.Add(new Registration { Context = context, Receiver = receiver, Filter = filter });
                foreach (var intent in waiting)
                {
                    if (filter.Actions.Contains(intent.Action))
                    {
                        ready.Add(intent);
                    }
                }
                waiting.RemoveAll(ready.Contains);
            }
            foreach (var intent in ready)
            {
                receiver.OnReceive(context, intent);
            }
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => r.Receiver == receiver);
            }
        }

        /// <summary>
        /// Delivers the intent to the receivers registered for its action. With waitForReceiver, a
        /// broadcast that finds none is kept for the first receiver that registers for it.
        /// </summary>
        internal static void Send(Intent intent, bool waitForReceiver)
        {
            var matching = new List<Registration>();
            lock (registrations)
            {
                foreach (var registration in registrations)
                {
                    if (registration.Filter.Actions.Contains(intent.Action))
                    {
                        matching.Add(registration);
                    }
                }
                if (matching.Count == 0 && waitForReceiver)
                {
                    waiting.Add(intent);
                }
            }
            foreach (var registration in matching)
            {
                registration.Receiver.OnReceive(registration.Context, intent);
            }
        }
    }
}
