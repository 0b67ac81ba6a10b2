// Stand-in for the Android host: the device services Xamarin.Forms asks the platform for. There is
// no UI thread: work meant for it runs at once on the calling thread, one piece at a time, and
// timers tick on the thread pool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    using DisplayMetrics = global::Android.Util.DisplayMetrics;
    using Intent = global::Android.Content.Intent;
    using Resources = global::Android.Content.Res.Resources;
    using Uri = System.Uri;

    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private static readonly HashSet<Timer> Timers = new HashSet<Timer>();
        private static readonly object MainThread = new object();

        public bool IsInvokeRequired
        {
            get { return false; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        /// <summary>
        /// This stub always gives Light, while Xamarin.Forms on Android reads the night mode of the
        /// device's configuration and can give Dark.
        /// </summary>
        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }

        /// <summary>
        /// Xamarin.Forms on Android posts the action to the main looper and returns at once. Here
        /// the caller waits until the action has run, under one lock shared by every instance.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            lock (MainThread)
            {
                action();
            }
        }

        public Ticker CreateTicker()
        {
            return new TimerTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// Android's text sizes in dp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Header and Subtitle fall to the default 14 here, while Xamarin.Forms on Android
            // gives them 96 and 16.
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Caption:
                    return 12;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return Http.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderStorage(Path.Combine(global::Android.Content.Context.DataRoot, "files", ".forms"));
        }

        /// <summary>
        /// Asks the system to view the address, as an intent the device can carry out.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            var context = Forms.Context ?? global::Android.App.Application.Context;
            context.StartActivity(new Intent(Intent.ActionView) { Data = global::Android.Net.Uri.Parse(uri.ToString()) });
        }

        /// <summary>
        /// Runs the callback after each interval for as long as it returns true. The next interval
        /// starts when the callback has returned.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (Timers)
                    {
                        Timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            });
            lock (Timers)
            {
                // Kept here, or the collector could take the timer while it waits.
                Timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Nothing is measured natively here, so native views ask for no room.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }

        private sealed class TimerTicker : Ticker
        {
            private readonly Timer timer;

            internal TimerTicker()
            {
                timer = new Timer(state => SendSignals(-1));
            }

            protected override void EnableTimer()
            {
                timer.Change(16, 16);
            }

            protected override void DisableTimer()
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private sealed class FolderStorage : IIsolatedStorageFile
        {
            private readonly string root;

            internal FolderStorage(string root)
            {
                this.root = root;
                Directory.CreateDirectory(root);
            }

            private string Full(string path)
            {
                return Path.Combine(root, path);
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Full(path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Full(path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    /// <summary>
    /// The screen as the system resources describe it.
    /// </summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        private static DisplayMetrics Metrics
        {
            get { return Resources.System.DisplayMetrics; }
        }

        public override Size PixelScreenSize
        {
            get { return new Size(Metrics.WidthPixels, Metrics.HeightPixels); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density); }
        }

        public override double ScalingFactor
        {
            get { return Metrics.Density; }
        }
    }

    /// <summary>
    /// The resources every application starts with: none.
    /// </summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Xamarin.Forms on Android fills this dictionary with the Device.Styles text styles. This
        /// stub's dictionary is empty, so those keys resolve to nothing.
        /// </summary>
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
