/*
 * Whether another instance runs a version that has a feature, from the version it last reported
 * to the root server. An unknown version counts as too old.
 */
using System;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.Helper
{
    public static class RemoteInstanceVersion
    {
        public static bool CheckInstanceSupportsFeature(Guid instanceId, string minimumVersion)
        {
            var details = RootServerCommunicator.RequestUserIndependentInstanceDetails(instanceId);
            Version version;
            if (details == null || details.Instance == null || !Version.TryParse(details.Instance.BaseServerVersion, out version))
            {
                return false;
            }
            return version >= Version.Parse(minimumVersion);
        }
    }
}
