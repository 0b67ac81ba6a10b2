/*
 * Network reachability states: none, carrier data, Wi-Fi, or an unknown network.
 */
namespace Mobile.Helper
{
    public enum NetworkStatus
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaWiFiNetwork = 2,
        ReachableViaUnknownNetwork = 3
    }
}
