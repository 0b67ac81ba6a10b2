/*
 * Stores a GCM registration id delivered by a registration broadcast in the core cache, together
 * with the running application version; every other broadcast is only logged. A missing or empty
 * id is treated as a failed registration, and the error extra is logged instead.
 */
using Android.Content;
using SharedClasses;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;

namespace Mobile.Android.Services.GCMBroadcastReceiverService
{
    /// <summary>
    /// Keeps the registration id GCM hands out, with the app version it was given for, where
    /// RegisterGCMClient looks for them.
    /// </summary>
    internal class GCMBroadcastReceiver : BroadcastReceiver
    {
        internal const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
        internal const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";

        public override void OnReceive(Context context, Intent intent)
        {
            // RECEIVE broadcasts end here too, so message contents are never read.
            if (intent.Action != ActionRegistration)
            {
                Logging.LogDebug("GCM message received.");
                return;
            }

            var registrationId = intent.GetStringExtra("registration_id");
            // On failure nothing is written, so any id cached earlier stays.
            if (string.IsNullOrEmpty(registrationId))
            {
                Logging.LogError("GCM registration failed: {0}", intent.GetStringExtra("error"));
                return;
            }

            var coreCache = Resolver.Resolve<ICoreCache>();
            coreCache.Set(CacheObjects.Server, "GcmId", registrationId, int.MaxValue);
            coreCache.Set(CacheObjects.Server, "GcmAppVersion", BaseServer.Core.RaldelixVersion.ApplicationVersion.Version, int.MaxValue);
            Logging.LogInfo("GCM registered.");
        }
    }
}
