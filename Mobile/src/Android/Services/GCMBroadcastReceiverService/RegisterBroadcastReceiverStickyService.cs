using Android.App;
using Android.Content;
using Android.OS;

namespace Mobile.Android.Services.GCMBroadcastReceiverService
{
    /// <summary>
    /// Keeps the GCM receiver registered for as long as it runs; sticky, so the system starts it
    /// again after it was killed.
    /// </summary>
    [Service]
    internal class RegisterBroadcastReceiverStickyService : Service
    {
        private GCMBroadcastReceiver receiver;

        public override void OnCreate()
        {
            base.OnCreate();

            receiver = new GCMBroadcastReceiver();
            var filter = new IntentFilter(GCMBroadcastReceiver.ActionRegistration);
            filter.AddAction(GCMBroadcastReceiver.ActionReceive);
            RegisterReceiver(receiver, filter);
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            UnregisterReceiver(receiver);
            base.OnDestroy();
        }
    }
}
