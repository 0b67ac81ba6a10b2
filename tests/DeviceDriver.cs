using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device program (stubs/Device) on a data root of its own against the fixture's root
    /// server, driven a command at a time: each command names a line of the screen by its text.
    /// </summary>
    internal sealed class DeviceDriver : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(1);
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        /// <summary>
        /// Other apps of the device view the MIME types that viewerTypes lists (ANDROID_VIEWER_TYPES).
        /// </summary>
        internal DeviceDriver(DeviceFixture fixture, string data = null, string viewerTypes = null)
        {
            Data = data ?? Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            if (viewerTypes != null)
            {
                start.Environment["ANDROID_VIEWER_TYPES"] = viewerTypes;
            }
            foreach (string argument in new[]
            {
                Path.Combine(AppContext.BaseDirectory, "Device.dll"), "--data", Data,
                "--port", TestDevice.FreePort().ToString(), "--root", fixture.Root.Prefix.TrimEnd('/')
            })
            {
                start.ArgumentList.Add(argument);
            }
            process = Process.Start(start);
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.OutputDataReceived += (sender, e) =>
            {
                lock (output)
                {
                    output.AppendLine(e.Data);
                }
            };
            process.BeginOutputReadLine();
        }

        /// <summary>
        /// The device's data root; its external storage is the folder "external" in it.
        /// </summary>
        internal string Data { get; }

        /// <summary>
        /// Signs up a new user, or signs in as an existing one, and waits for the device list.
        /// </summary>
        internal void SignIn(string email, string password, bool signUp)
        {
            WaitFor("button Sign up");
            if (signUp)
            {
                Run("type 8 Ann Lee", "type 9 " + email, "type 10 " + password, "tap 11");
                Run("type 13 " + password, "tap 14");
            }
            else
            {
                Run("tap 3");
                WaitFor("button Sign in");
                Run("type 8 " + email, "type 9 " + password, "tap 10");
            }
            WaitFor("This device");
        }

        /// <summary>
        /// The screen once the app is idle and the text is on it (as often as asked), as its lines.
        /// </summary>
        internal string[] WaitFor(string text, int times = 1)
        {
            return WaitFor(screen => screen.Count(line => line.Contains(text)) >= times, "'" + text + "' " + times + " times");
        }

        /// <summary>
        /// The screen once the app is idle and the screen meets the condition, as its lines.
        /// </summary>
        internal string[] WaitFor(Func<string[], bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                string[] screen = IdleScreen();
                if (condition(screen))
                {
                    return screen;
                }
                if (clock.Elapsed > Timeout)
                {
                    lock (output)
                    {
                        Assert.Fail("no screen with " + what + ":\n" + output);
                    }
                }
            }
        }

        /// <summary>
        /// Taps (or holds) the first line that shows the text, once the idle screen has one.
        /// </summary>
        internal void Tap(string text, string verb = "tap")
        {
            string line = WaitFor(text).First(shown => shown.Contains(text));
            Run(verb + " " + line.Trim().Split(' ')[0]);
        }

        internal void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Flush();
        }

        /// <summary>
        /// The screen that the device prints for "wait", once the commands before it are done and
        /// the app is idle.
        /// </summary>
        private string[] IdleScreen()
        {
            int start;
            lock (output)
            {
                start = output.Length;
            }
            Run("wait");
            var clock = Stopwatch.StartNew();
            while (true)
            {
                string text;
                lock (output)
                {
                    text = output.ToString(start, output.Length - start);
                }
                int waited = text.IndexOf("> wait\n", StringComparison.Ordinal);
                int screen = waited < 0 ? -1 : text.IndexOf("--- screen\n", waited, StringComparison.Ordinal);
                int end = screen < 0 ? -1 : text.IndexOf("\n\n", screen, StringComparison.Ordinal);
                if (end >= 0)
                {
                    return text.Substring(screen, end - screen).Split('\n').Skip(1).ToArray();
                }
                if (clock.Elapsed > Timeout || process.HasExited)
                {
                    Assert.Fail("the device printed no screen:\n" + text);
                }
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill(true);
            }
            process.Dispose();
        }
    }
}
