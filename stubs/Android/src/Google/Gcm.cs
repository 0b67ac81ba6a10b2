// Stand-in for an outside service: Google Cloud Messaging's registration in the Google services
// framework of an Android device. A registration request for a sender is answered with a
// registration id of this stand-in's making; nothing is ever pushed through it. On a device the
// answer comes over the network a while later, so here it waits for the app's receiver.
using System;
using Android.Content;

namespace Google
{
    internal static class Gcm
    {
        internal const string ServicesPackage = "com.google.android.gsf";
        private const string ActionRegister = "com.google.android.c2dm.intent.REGISTER";
        private const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";

        internal static ComponentName Handle(Context context, Intent intent)
        {
            if (intent.Action != ActionRegister)
            {
                return null;
            }
            var answer = new Intent(ActionRegistration);
            if (string.IsNullOrEmpty(intent.GetStringExtra("sender")) || !intent.Extras.ContainsKey("app"))
            {
                answer.PutExtra("error", "INVALID_PARAMETERS");
            }
            else
            {
                answer.PutExtra("registration_id", "gcm-" + Guid.NewGuid().ToString("N"));
            }
            BroadcastReceiver.Send(answer, true);
            return new ComponentName(ServicesPackage, typeof(Gcm).FullName);
        }
    }
}
