/*
 * Contract for an Android service owner that holds a binder, a bound flag and a callback run once
 * binding completes.
 */
using Android.OS;

namespace Mobile.Android.Services
{
    internal interface IServiceBindable<T>
    {
        ServiceBinder<T> Binder { get; set; }
        bool IsBound { get; set; }
        void OnBound();
    }
}
