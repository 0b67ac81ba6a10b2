using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app starts on a device of its own (a fresh data root, its own process, so the app's
    /// ServiceRegistration does the registering) against the root server stand-in.
    /// </summary>
    [Collection("Device")]
    public class AppStartTests
    {
        private readonly DeviceFixture fixture;

        public AppStartTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FirstStartShowsTheSignUpTab()
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AppHost.dll"))
            {
                RedirectStandardOutput = true
            };
            start.Environment["ANDROID_DATA_ROOT"] = Path.Combine(Path.GetTempPath(), "test-app-" + Guid.NewGuid().ToString("N"));
            start.Environment["ROOT_SERVER_URL"] = fixture.Root.Prefix.TrimEnd('/');
            start.Environment["TL_PORT"] = TestDevice.FreePort().ToString();
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                Assert.Equal(new[] { "page InitializeSettingsPage", "page TabbedSignInAndUpPage RegisterUserPage", "destroyed" },
                    output.Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("page ") || line == "destroyed"));
            }
        }
    }
}
