/*
 * Runs actions on the UI thread, and the generic overload passes one typed parameter to the
 * action.
 */
using SharedClasses.DependencyResolver;
using System;
using Xamarin.Forms.Internals;
namespace Mobile.MobileDependencyServices
{
    interface IUIThread: IDependencyService
    {
        [Xamarin.Forms.Internals.Preserve]
        void Invoke(Action action);
        [Xamarin.Forms.Internals.Preserve]
        void Invoke<T>(Action<T> action, T parameter);
    }
}
