/*
 * Reports internet reachability on demand and raises an event whenever the status changes.
 */
using Mobile.Helper;
using SharedClasses.DependencyResolver;
using System;
namespace Mobile.MobileDependencyServices
{
    internal interface INetworkReachabilityState: IDependencyService
    {
        NetworkStatus InternetConnectionStatus();
        event EventHandler InternetConnectionStatusChanged;
    }
}
