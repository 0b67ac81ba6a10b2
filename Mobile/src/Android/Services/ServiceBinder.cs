using Android.OS;

namespace Mobile.Android.Services
{
    /// <summary>
    /// Handed to a bound client, which gets the running service object from it.
    /// </summary>
    internal class ServiceBinder<T> : Binder
    {
        private readonly T service;

        public ServiceBinder(T service)
        {
            this.service = service;
        }

        public T GetService()
        {
            return service;
        }
    }
}
