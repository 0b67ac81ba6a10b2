using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The account jobs at the device program (stubs/Device), driven by piped scripts against the
    /// fixture's root server stand-in, whose user the fixture signed up.
    /// </summary>
    [Collection("Device")]
    public class AccountTests
    {
        private readonly DeviceFixture fixture;

        public AccountTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SignInStaysAtTheNextStartWithRememberMeOnAndNotWithItOff()
        {
            string data = DeviceScript.NewData();
            // First start, the sign-in tab: 8 e-mail, 9 password, 10 the button; an error dialog's OK is 14.
            string[] first = DeviceScript.Run(fixture, data, "tap 3", "type 8 " + fixture.Email, "type 9 wrong", "tap 10", "tap 14",
                "type 9 " + DeviceFixture.Password, "tap 10");
            DeviceScript.InOrder(first, "Generating encryption keypair...", "Unknown email and/or password", "This device");

            // Still signed in, and the key pair is not made again; Settings (menu, 4), Remember me (5).
            string[] second = DeviceScript.Run(fixture, data, "menu", "tap 4", "tap 5");
            Assert.DoesNotContain(second, screen => screen.Contains("Generating encryption keypair...") || screen.Contains("page Sign in"));
            DeviceScript.InOrder(second, "This device", "Remember me | The app will ask for your password at startup.");

            string[] third = DeviceScript.Run(fixture, data);
            Assert.Contains("page Sign in", third.Last());
            Assert.Contains(" 8 entry " + fixture.Email, third.Last());
        }

        [Fact]
        public void SignUpRefusesAMissingOrInvalidEmailADifferentRepeatAndAUsedEmail()
        {
            // The sign-up tab: 8 name, 9 e-mail, 10 password, 11 the button; the repeat dialog 13, 14.
            string[] screens = DeviceScript.Run(fixture, DeviceScript.NewData(), "type 8 Bob", "type 10 pw", "tap 11", "tap 14",
                "type 9 bob", "tap 11", "tap 14",
                "type 9 " + fixture.Email, "tap 11", "type 13 other", "tap 14", "tap 14",
                "tap 11", "type 13 pw", "tap 14");
            DeviceScript.InOrder(screens, "Please enter your email address.", "Please enter a valid email address.",
                "The passwords do not match.", "A user with this e-mail address exists.");
            Assert.DoesNotContain(screens, screen => screen.Contains("This device"));
        }

        [Fact]
        public void ForgotPasswordAnswersAKnownEmailAnUnknownOneAndAnInvalidOne()
        {
            // The sign-in tab's "Forgot password?" (11): 8 e-mail, 9 OK; an error dialog's OK is 14.
            string[] screens = DeviceScript.Run(fixture, DeviceScript.NewData(), "tap 3", "tap 11", "type 8 bob", "tap 9", "tap 14",
                "type 8 nobody-" + Guid.NewGuid().ToString("N") + "@example.com", "tap 9", "tap 14",
                "type 8 " + fixture.Email, "tap 9");
            DeviceScript.InOrder(screens, "page Forgot your password?", "Please enter a valid email address.",
                "There was an error while processing your request", "Check your emails for further instructions");
        }

        [Fact]
        public void GoogleSignInFollowsTheAuthorizeRedirectAndSignOutLastsToTheNextStart()
        {
            string data = DeviceScript.NewData();
            // The Google tab (5) signs in; Settings (menu, 4), Profile (3), Sign out (11); then again.
            string[] first = DeviceScript.Run(fixture, data, "tap 5", "menu", "tap 4", "tap 3", "tap 11", "tap 5", "menu", "tap 4", "tap 3", "tap 11");
            DeviceScript.InOrder(first, "web " + fixture.Root.Prefix + "o/oauth2/authorize?", "This device", "google.user | Your profile",
                "page Sign in", "This device", "page Sign in");

            Assert.Contains("page Sign in", DeviceScript.Run(fixture, data).Last());
        }
    }

    /// <summary>
    /// The device program (stubs/Device) on a data root of its own, driven by a piped script.
    /// </summary>
    internal static partial class DeviceScript
    {
        internal static string NewData()
        {
            return Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Starts the device on the data root, runs the commands and quits; returns the screens.
        /// </summary>
        internal static string[] Run(DeviceFixture fixture, string data, params string[] commands)
        {
            return Output(fixture, data, TimeSpan.FromMinutes(3), commands).Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        }

        /// <summary>
        /// Starts the device on the data root, runs the commands and quits within the longest
        /// time; returns what it printed.
        /// </summary>
        internal static string Output(DeviceFixture fixture, string data, TimeSpan longest, IEnumerable<string> commands)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string argument in new[] { Path.Combine(AppContext.BaseDirectory, "Device.dll"), "--data", data,
                "--port", TestDevice.FreePort().ToString(), "--root", fixture.Root.Prefix.TrimEnd('/') })
            {
                start.ArgumentList.Add(argument);
            }
            start.Environment["GOOGLE_AUTHORIZE_URL"] = fixture.Root.Prefix + "o/oauth2/authorize";
            start.Environment["GOOGLE_REDIRECT_PORT"] = TestDevice.FreePort().ToString();
            using (var process = Process.Start(start))
            {
                // What the app writes goes to standard error; read it so that it never blocks.
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                process.StandardInput.Write(string.Join("\n", commands.Concat(new[] { "quit" })) + "\n");
                process.StandardInput.Close();
                var reading = process.StandardOutput.ReadToEndAsync();
                if (!reading.Wait(longest))
                {
                    process.Kill(true);
                    Assert.Fail("the device program did not end");
                }
                Assert.True(process.WaitForExit(10000));
                return reading.Result;
            }
        }

        /// <summary>
        /// The screens show the texts in this order, each after the one before.
        /// </summary>
        internal static void InOrder(string[] screens, params string[] texts)
        {
            int at = 0;
            foreach (string text in texts)
            {
                int found = Array.FindIndex(screens, at, screen => screen.Contains(text));
                Assert.True(found >= 0, "no screen shows \"" + text + "\" after screen " + at + ":\n" + string.Join("--- screen", screens));
                at = found;
            }
        }
    }
}
