/*
 * Builds the application version from the Android package info of the running app on first access,
 * then caches it in a static field for later reads.
 */
using System;
using BaseServer.TransportObjects.System;
using Android.Content.PM;
using Android.App;
using Android.Widget;

namespace BaseServer.Core
{
    /// <summary>
    /// Get current application version
    /// </summary>
    public static class RaldelixVersion
    {
        private static ApplicationVersion _applicationVersion;
        public static ApplicationVersion ApplicationVersion
        {
            get
            {
                if (_applicationVersion != null)
                {
                    return _applicationVersion;
                }
                /// Get package manager
                var pm = Application.Context.PackageManager;
                PackageInfo pInfo = pm.GetPackageInfo(Application.Context.PackageName, 0);
                // The timestamp comes from DateTime.Now at the first access, so it records when
                // the version was first requested.
                _applicationVersion = new ApplicationVersion(pInfo.VersionName, pInfo.VersionCode, 
                    DateTime.Now, null);
                return _applicationVersion;
            }
        }
    }
}
