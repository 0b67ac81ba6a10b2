using Android.Content;
using Android.OS;

namespace Mobile.Android.Services
{
    /// <summary>
    /// Passes the binder of a connected service to the bindable and tells it it is bound.
    /// </summary>
    internal class ServiceConnection<T> : Java.Lang.Object, IServiceConnection
    {
        private readonly IServiceBindable<T> bindable;

        public ServiceConnection(IServiceBindable<T> bindable)
        {
            this.bindable = bindable;
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            var serviceBinder = service as ServiceBinder<T>;
            if (serviceBinder != null)
            {
                bindable.Binder = serviceBinder;
                bindable.IsBound = true;
                bindable.OnBound();
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            bindable.IsBound = false;
        }
    }
}
