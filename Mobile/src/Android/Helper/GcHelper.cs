/*
 * Forces a full garbage collection when the managed heap exceeds 45 percent of the device's
 * available memory.
 */
using System;
using Android.Content.Res;
using BaseServer.Core.Helper;
using SharedClasses;

namespace Mobile.Android.Helper
{
    internal static class GcHelper
    {
        static readonly IMobileDeviceProperties deviceProperties = SharedClasses.DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>();

        public static void RunGcIfMemLow()
        {
            // With 400 MB available the limit is 180, so a 190 MiB heap triggers a collection.
            var memoryLowLimit = deviceProperties.AvailableMemoryInMegabyte*45/100;

            var memInUseMiB = GC.GetTotalMemory(false)/(1024*1024);
            if (memInUseMiB > memoryLowLimit)
            {
                GC.Collect(2, GCCollectionMode.Default, false);
            }
        }
    }
}
