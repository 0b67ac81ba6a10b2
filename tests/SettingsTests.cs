using System;
using System.IO;
using System.Linq;
using SharedClasses.Models;
using SharedClasses.ServerCommunication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The menu, Settings, Profile, Debug log and About at the device program (stubs/Device),
    /// signed in on a fresh data root.
    /// </summary>
    [Collection("Device")]
    public class SettingsTests
    {
        private readonly DeviceFixture fixture;

        public SettingsTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The sign-in tab (3): 8 e-mail, 9 password, 10 the button; then the commands.
        /// </summary>
        private string[] SignedIn(string data, string email, string password, params string[] commands)
        {
            return DeviceScript.Run(fixture, data, new[] { "tap 3", "type 8 " + email, "type 9 " + password, "tap 10" }.Concat(commands).ToArray());
        }

        [Fact]
        public void SettingsFromTheMenuShowTheNameClearTheCacheAndShowAndSendTheLog()
        {
            string data = DeviceScript.NewData();
            // A picture on the device's storage gets a thumbnail in the image cache when its folder is shown.
            Directory.CreateDirectory(Path.Combine(data, "external"));
            DeviceFixture.WritePhoto(Path.Combine(data, "external", "cached.jpg"), new DateTime(2026, 1, 2));

            // This device (4), Documents & Data (3); the menu's Settings (4): Clear cache (4),
            // Debug log (6), and back to Send log file (7).
            string[] screens = SignedIn(data, fixture.Email, DeviceFixture.Password, "tap 4", "tap 3", "menu", "tap 4", "tap 4", "tap 6", "back", "tap 7");
            // The user's name comes from the root server after the page shows.
            DeviceScript.InOrder(screens, "cached.jpg", "menu item Settings", "page Settings", "Ann | Your profile");
            Assert.DoesNotContain("Clear cache | 0 B", screens.First(screen => screen.Contains("page Settings")));
            DeviceScript.InOrder(screens, "Clear cache | 0 B", "page Debug log", "INFO Signed in as " + fixture.Email,
                "activity android.intent.action.SEND | message/rfc822 | support@appvendor.example");
            Assert.EndsWith("/log.txt", screens.Last().Split('\n').First(line => line.Contains(" activity ")).Trim());
        }

        [Fact]
        public void ProfileChangesTheNameAndThePasswordButNotWithAWrongOldOne()
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            RootServerCommunicator.RequestNewUserCreation(new User(email, "en", "Bob"), "pw");

            // Settings (menu, 4), Profile (3): 5 the name, 9 Save, 10 Change password, whose
            // dialogs (old, new, repeat) have 13 the field and 14 OK; the alert's OK is 14.
            string[] screens = SignedIn(DeviceScript.NewData(), email, "pw", "menu", "tap 4", "tap 3", "type 5 Bob Stone", "tap 9", "back", "tap 3",
                "tap 10", "type 13 wrong", "tap 14", "type 13 new", "tap 14", "type 13 new", "tap 14", "tap 14",
                "tap 10", "type 13 pw", "tap 14", "type 13 new", "tap 14", "type 13 other", "tap 14", "type 13 new", "tap 14");
            DeviceScript.InOrder(screens, "toast Profile was updated", "Bob Stone | Your profile", "entry Bob Stone",
                "alert Error", "Cannot set new password", "toast Your password was changed succesfully.");
            // A repeat that differs is asked for again.
            string differed = screens.Last(screen => screen.Contains("> type 13 new"));
            Assert.Contains("dialog Retype new password", differed);
            Assert.Contains("13 entry (empty)", differed);
            Assert.NotNull(RootServerCommunicator.AuthenticateUserOnInstance(fixture.Instance.InstanceID, email, "new"));
        }

        [Fact]
        public void AboutShowsTheVersionMailsTheContactAndOpensTheLicences()
        {
            // Settings (menu, 4), About (8): 8 the contact address, 10 Show licenses.
            string[] screens = SignedIn(DeviceScript.NewData(), fixture.Email, DeviceFixture.Password, "menu", "tap 4", "tap 8", "tap 8", "tap 10");
            DeviceScript.InOrder(screens, "page About Raldelix", "Version " + BaseServer.Core.Instance.GetApplicationVersion().Version,
                "activity android.intent.action.SEND | message/rfc822 | support@helpdesk.example", "page Licenses");
        }
    }
}
