using System;
using SharedClasses.Defines;

namespace SharedClasses.Helper
{
    public static class OSHelper
    {
        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// This build runs as the Android app.
        /// </summary>
        public static OSType GetCurrentOS()
        {
            return OSType.Android;
        }
    }
}
