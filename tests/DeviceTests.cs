using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device program (stubs/Device) on a fresh data root against the root server stand-in,
    /// driven by a piped script of commands.
    /// </summary>
    [Collection("Device")]
    public class DeviceTests
    {
        private readonly DeviceFixture fixture;

        public DeviceTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ScriptSignsUpAndReachesTheDeviceList()
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            // The sign-up screen: 8 name, 9 e-mail, 10 password, 11 the button; then the dialog
            // that asks for the password again: 13 its field, 14 OK.
            string output = DeviceScript.Output(fixture, DeviceScript.NewData(), TimeSpan.FromMinutes(3), new[] { "type 8 Ann Lee", "type 9 " + email,
                "type 10 secret", "tap 11", "type 13 secret", "tap 14" });

            string[] screens = output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
            Assert.Contains(screens, screen => screen.Contains("Generating encryption keypair..."));
            int signUp = Array.FindIndex(screens, screen => screen.Contains("  2 page Sign up") && screen.Contains(" 8 entry (Full name)")
                && screen.Contains(" 11 button Sign up"));
            Assert.True(signUp >= 0, output);
            Assert.Contains(screens.Skip(signUp), screen => screen.Contains(" 12 dialog Repeat password") && screen.Contains(" 13 entry (empty)"));
            string last = screens.Last();
            Assert.Contains("page Raldelix", last);
            Assert.Contains("This device", last.Split('\n').Single(line => line.Contains(" row ")));
            Assert.EndsWith("destroyed", output.TrimEnd());
        }
    }
}
