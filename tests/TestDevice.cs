using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Gives the host stand-in a data root of its own for the test run.
    /// </summary>
    internal static class TestDevice
    {
        internal static void Prepare()
        {
            if (Environment.GetEnvironmentVariable("ANDROID_DATA_ROOT") == null)
            {
                Environment.SetEnvironmentVariable("ANDROID_DATA_ROOT", Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N")));
            }
        }
    }
}
