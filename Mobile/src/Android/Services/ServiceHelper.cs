using System;
using Android.App;
using Android.Content;

namespace Mobile.Android.Services
{
    internal static class ServiceHelper
    {
        /// <summary>
        /// Binds to the service, creating it if it does not run yet. The bindable's OnBound is
        /// called once the service is connected.
        /// </summary>
        internal static ServiceConnection<T> BindToService<T>(Context context, IServiceBindable<T> bindable) where T : Service
        {
            var connection = new ServiceConnection<T>(bindable);
            context.BindService(new Intent(context, typeof(T)), connection, Bind.AutoCreate);
            return connection;
        }

        internal static void StartService(Type serviceType, Context context)
        {
            context.StartService(new Intent(context, serviceType));
        }
    }
}
