/*
 * Asks the platform for a GCM registration unless one is already recorded for the running app
 * version. It reads the cached app version and GCM id from the server cache. When both are present
 * and the version matches, registration is skipped. Otherwise it sends a REGISTER intent to the
 * Google services package, started as a service.
 */
using System;
using Android.App;
using Android.Content;
using Mobile.Android.Controls;
using SharedClasses;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;

namespace Mobile.Android.GCM
{
    public static class RegisterGCMClient
    {
        public static void Register(object state)
        {
            // state must be a Context, or the cast throws InvalidCastException.
            var context = (Context) state;
            var needToRegister = false;
            var coreCache = Resolver.Resolve<ICoreCache>();
            var appVersion = coreCache.Get(CacheObjects.Server, "GcmAppVersion");
            // A missing cached version, or one that differs as a string from the current
            // application version, forces registration.
            if (appVersion != null && appVersion.ToString() == BaseServer.Core.RaldelixVersion.ApplicationVersion.Version)
            {
                var gcmId = coreCache.Get(CacheObjects.Server, "GcmId");
                if (gcmId != null)
                {
                    Logging.LogInfo("GCM is already registered.");
                    // The flag ends up true only when a GCM id is cached for the current version;
                    // registration below runs only while it is false.
                    needToRegister = true;
                }
            }

            if (!needToRegister)
            {
                Logging.LogInfo("Registering GCM.");

                var regFilter = new IntentFilter("com.google.android.c2dm.permission.SEND");
                regFilter.AddAction("com.google.android.c2dm.intent.REGISTRATION");
                regFilter.AddAction("com.google.android.gcm.intent.RETRY");
                regFilter.AddAction("com.google.android.gcm.intent.RECEIVE");

                var registrationIntent = new Intent("com.google.android.c2dm.intent.REGISTER");
                registrationIntent.SetPackage("com.google.android.gsf");
                // The app extra carries a broadcast PendingIntent, which the registration service
                // uses to identify the calling package.
                registrationIntent.PutExtra("app", PendingIntent.GetBroadcast(context, 0, new Intent(), 0));
                registrationIntent.PutExtra("sender", "YOUR_GCM_SENDER_ID");
                // The registration result is not returned here; it arrives later, outside this
                // method.
                context.StartService(registrationIntent);
            }
        }
    }
}
