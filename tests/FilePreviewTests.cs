/*
 * Checks how the device app previews a folder's files: a video, three WAV files, a PDF, a text
 * file and an HTML page. Most tests build a fresh data root holding these files, sign a new user
 * up through DeviceDriver, open the Media folder and wait for screen lines the app prints. One
 * test signs the same user in on a second driver and checks that the other device's video is
 * served from a loopback HTTP server that answers byte ranges. The notification test instead
 * starts the app in this process, plays two WAV files through the resolved audio player and opens
 * the page from the player's notification.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V4.App;
using Mobile.Android;
using Mobile.Android.Services;
using Mobile.Android.Services.BaseServerService;
using Mobile.MobileDependencyServices;
using Mobile.Pages;
using Mobile.UserSession;
using Mobile.ViewModels;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The previews of a folder's files at the device: video, audio, PDF, text and HTML, on the
    /// device itself and from the user's other device.
    /// </summary>
    [Collection("Device")]
    public class FilePreviewTests
    {
        /// <summary>
        /// 100000 bytes in a fixed pattern, so any byte range read back can be compared with the
        /// same range of this array.
        /// </summary>
        private static readonly byte[] Clip = Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray();
        private readonly DeviceFixture fixture;

        public FilePreviewTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A WAV file of the given length: one channel of 8-bit samples, 1000 a second.
        /// </summary>
        private static byte[] Wav(int seconds)
        {
            // One byte per sample at 1000 samples a second: Wav(62) has 62000 samples and plays
            // for 1:02, the length the audio test waits for.
            int samples = seconds * 1000;
            var wav = new MemoryStream();
            using (var writer = new BinaryWriter(wav, Encoding.ASCII, true))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after its first 8 bytes: the 36 remaining header
                // bytes plus the sample data.
                writer.Write(36 + samples);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // The fmt chunk is 16 bytes: PCM format 1, one channel, 1000 samples a second,
                // 1000 bytes a second, 1-byte blocks and 8 bits a sample.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(1000);
                writer.Write(1000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples);
                // 8-bit WAV samples are unsigned and centred on 128, so 128 to 147 repeating every
                // 20 samples makes a small sawtooth.
                writer.Write(Enumerable.Range(0, samples).Select(i => (byte)(128 + (i % 20))).ToArray());
            }
            return wav.ToArray();
        }

        /// <summary>
        /// A device whose external storage has the folder Media with the files, signed up by a
        /// new user, showing its device list.
        /// </summary>
        private DeviceDriver DeviceWithMedia(out string email, string viewerTypes = null)
        {
            string data = Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            string media = Path.Combine(data, "external", "Media");
            Directory.CreateDirectory(media);
            File.WriteAllBytes(Path.Combine(media, "clip.mp4"), Clip);
            File.WriteAllBytes(Path.Combine(media, "first.wav"), Wav(61));
            File.WriteAllBytes(Path.Combine(media, "second.wav"), Wav(62));
            File.WriteAllBytes(Path.Combine(media, "third.wav"), Wav(63));
            File.WriteAllText(Path.Combine(media, "notes.txt"), "Shopping list\nmilk\n");
            File.WriteAllText(Path.Combine(media, "page.html"), "<html><body><h1>Hello page</h1></body></html>");
            // The PDF declares two pages, each with a 595 by 842 MediaBox, which the PDF test
            // scales to the screen's width.
            File.WriteAllText(Path.Combine(media, "doc.pdf"), "%PDF-1.4\n1 0 obj << /Type /Pages /Kids [2 0 R 3 0 R] /Count 2 >> endobj\n"
                + "2 0 obj << /Type /Page /MediaBox [0 0 595 842] >> endobj\n3 0 obj << /Type /Page /MediaBox [0 0 595 842] >> endobj\n%%EOF\n");
            // viewerTypes goes to the driver, so the video test can ask for a viewer of video
            // files.
            var device = new DeviceDriver(fixture, data, viewerTypes);
            email = Guid.NewGuid().ToString("N") + "@example.com";
            device.SignIn(email, "secret", true);
            return device;
        }

        /// <summary>
        /// From the device list to the folder Media of this or the other device.
        /// </summary>
        private static void OpenMedia(DeviceDriver device, bool otherDevice = false)
        {
            // With otherDevice, two rows are awaited so the other device's row is listed as well.
            string[] list = device.WaitFor(" row ", otherDevice ? 2 : 1);
            // Picks the row ending with "This device", or any other row when otherDevice is set;
            // the first token of the trimmed line is the element number tapped, e.g. "  3 row ...
            // | This device" gives "tap 3".
            device.Run("tap " + list.First(line => line.Contains(" row ") && line.EndsWith("This device") != otherDevice).Trim().Split(' ')[0]);
            device.Tap("| Documents & Data |");
            device.Tap("| Media |");
            device.WaitFor("| second.wav |");
        }

        [Fact]
        public void VideoPlaysFromItsFileAndOpenHandsTheUrlOn()
        {
            using (var device = DeviceWithMedia(out _, "video/*"))
            {
                OpenMedia(device);
                device.Tap("| clip.mp4 |");

                string url = "file://" + Path.Combine(device.Data, "external", "Media", "clip.mp4");
                device.WaitFor("video " + url + " (playing ");
                device.Tap("toolbar Open");
                device.WaitFor("activity android.intent.action.VIEW | " + url + " | video/mp4");
            }
        }

        [Fact]
        public void OtherDevicesVideoIsStreamedFromALoopbackServerThatAnswersRanges()
        {
            string email;
            using (var there = DeviceWithMedia(out email))
            using (var here = new DeviceDriver(fixture))
            {
                here.SignIn(email, "secret", false);
                OpenMedia(here, true);
                here.Tap("| clip.mp4 |");

                // Takes the line holding the video element and cuts the URL from "http" up to the
                // next space.
                string video = here.WaitFor("video http://127.0.0.1:").First(line => line.Contains(" video "));
                string url = video.Substring(video.IndexOf("http", StringComparison.Ordinal)).Split(' ')[0];
                Assert.EndsWith("/clip.mp4", url);
                using (var http = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    // Bytes 1000 to 1099 inclusive are 100 bytes, matching Skip(1000).Take(100) of
                    // the clip.
                    request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(1000, 1099);
                    using (var response = http.Send(request))
                    {
                        // 206 Partial Content shows that the server honoured the Range header
                        // instead of sending the whole file.
                        Assert.Equal(System.Net.HttpStatusCode.PartialContent, response.StatusCode);
                        Assert.Equal(Clip.Skip(1000).Take(100), response.Content.ReadAsByteArrayAsync().Result);
                    }
                }
            }
        }

        [Fact]
        public void AudioViewPlaysPausesSkipsAndStopsThroughTheFoldersAudioFiles()
        {
            using (var device = DeviceWithMedia(out _))
            {
                // The second of the folder's three audio files, among files of other kinds.
                OpenMedia(device);
                device.Tap("| second.wav |");
                // Only the three WAV files count as tracks, so second.wav is track 2 of 3 whatever
                // else the folder holds.
                device.WaitFor("Track 2 of 3");

                device.Tap("button Play");
                device.WaitFor(" / 1:02");
                device.WaitFor("notification second.wav: Track 2 of 3");
                device.Tap("button Pause");
                // After Pause the button reads Play again while the time still shows the track's
                // length of 1:02.
                device.WaitFor(lines => lines.Any(line => line.EndsWith("button Play")) && lines.Any(line => line.EndsWith(" / 1:02")), "paused");
                device.Tap("button Skip");
                device.WaitFor("Track 3 of 3");
                device.Tap("button Play");
                // Skip moved on to third.wav, 63 seconds long.
                device.WaitFor(" / 1:03");
                device.Tap("button Previous");
                device.WaitFor(lines => lines.Any(line => line.EndsWith(" second.wav")) && lines.Any(line => line.EndsWith(" / 1:02")), "second.wav playing");
                device.Tap("button Stop");
                // Stopping removes both the time display and the player's notification.
                device.WaitFor(lines => !lines.Any(line => line.Contains(" / 1:0") || line.Contains("notification second.wav")), "stopped");
            }
        }

        [Fact]
        public async Task PlayersNotificationReopensTheAudioView()
        {
            // The app as MobileTests starts it in this process, and a folder of two audio files.
            new MobileTests(fixture);
            // The session the app's running service holds, the same one the player and the
            // notification use.
            var session = (Session)((BaseServerAndroidService)RunningServices.Get(typeof(BaseServerAndroidService))).GetSession();
            string name = "j6-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(fixture.Storage, name));
            var files = new FolderFileNodeViewModel[2];
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllBytes(Path.Combine(fixture.Storage, name, "song" + i + ".wav"), Wav(60));
                var node = await session.GetStorageAccessAsync(session.LocalInstanceId.ToString("N") + "/storage/" + name + "/song" + i + ".wav");
                files[i] = new FolderFileNodeViewModel(session, node.ToFolderFileNode());
            }
            var player = Resolver.Resolve<IAudioPlayerServiceManager>().GetAudioPlayer();
            // Index 1 of the two files, matching the file played next.
            await player.InitAsync(session, files, 1);
            await player.PlayAsync(await session.GetStorageAccessAsync(files[1].Id));
            try
            {
                Notification notification;
                lock (NotificationManagerCompat.Posted)
                {
                    // The player's notification is looked up by its id in the posted list, read
                    // under that list's lock.
                    notification = NotificationManagerCompat.Posted[(int)NotificationIds.AudioStreaming];
                }

                // Android starts the app's activity with the notification's intent.
                Activity.Launch(typeof(MainActivity), notification.ContentIntent.Intent);
                Page shown = null;
                // Polls for up to ten seconds until the navigation page shows a DetailPanePage.
                for (int i = 0; i < 100 && !(shown is DetailPanePage); i++)
                {
                    Thread.Sleep(100);
                    var navigation = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                    shown = navigation == null ? null : navigation.CurrentPage;
                }
                var pane = Assert.IsType<AudioFileView>(Assert.IsType<DetailPanePage>(shown).DetailView);
                Assert.Equal("song1.wav", pane.Title);

                // The page's title follows the player to another track.
                await player.PreviousAsync();
                // Previous from song1.wav goes to song0.wav, and the page's title follows without
                // being reopened.
                Assert.Equal("song0.wav", shown.Title);
            }
            finally
            {
                // Stops the player even when an assertion fails, so it does not keep playing
                // during later tests.
                player.Stop();
            }
        }

        [Fact]
        public void PdfOpensInThePdfViewAndTextAndHtmlInTheWebView()
        {
            using (var device = DeviceWithMedia(out _))
            {
                OpenMedia(device);
                device.Tap("| doc.pdf |");
                // The image size is the MediaBox scaled to 720 pixels wide: 842 × 720 / 595 is
                // 1018.9, shown as 1018.
                device.WaitFor("page doc.pdf");
                // The page fitted to the screen's width of 720 pixels.
                device.WaitFor("image 720x1018");

                device.Run("back");
                device.Tap("| notes.txt |");
                string[] screen = device.WaitFor("  Shopping list");
                Assert.Contains(screen, line => line.EndsWith(" web file://" + Path.Combine(device.Data, "external", "Download", "notes.txt")));
                Assert.Contains(screen, line => line.EndsWith("   milk"));

                device.Run("back");
                device.Tap("| page.html |");
                device.WaitFor("  Hello page");
            }
        }
    }
}
