/*
 * Drives a separate device process through DeviceDriver, reading its screen as text lines.
 * DeviceWithPhotos gives each test a fresh data folder whose camera roll holds three JPEGs in two
 * months, and signs up a new account on it. OpenPhotos taps from the device list into Photos, on
 * the device itself or on the account's other device. The tests check month headers and
 * thumbnails, the picture viewer's scaling, paging and fullscreen, selection and copy from the
 * toolbar, and viewing over TL. Albums checks FolderNameIndexer directly, with no device.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The camera roll at the device: the months of its photos, their pictures in the grid and the
    /// picture viewer, on the device itself and from the user's other device over TL.
    /// </summary>
    [Collection("Device")]
    public class PhotoTests
    {
        private readonly DeviceFixture fixture;

        public PhotoTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A device whose camera roll holds two photos of January 2025 and one of March 2026, the
        /// later of them large, signed up by a new user.
        /// </summary>
        private DeviceDriver DeviceWithPhotos(out string email)
        {
            // A new temp folder per call keeps each test's device and camera roll apart from the
            // others.
            string data = Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            string dcim = Path.Combine(data, "external", "DCIM");
            Directory.CreateDirectory(dcim);
            // Each photo's month comes from its last write time. Two photos share the earlier
            // month, and the large one among them is the newest of the three.
            WritePhoto(Path.Combine(dcim, "spring.jpg"), new DateTime(2026, 3, 15), 40, 30);
            WritePhoto(Path.Combine(dcim, "early.jpg"), new DateTime(2025, 1, 5), 40, 30);
            WritePhoto(Path.Combine(dcim, "late.jpg"), new DateTime(2025, 1, 20), 3000, 2000);
            var device = new DeviceDriver(fixture, data);
            // A new random address each call makes each device sign up a new account. SignIn gets
            // true here, and false when a second device signs in to this same account.
            email = Guid.NewGuid().ToString("N") + "@example.com";
            device.SignIn(email, "secret", true);
            return device;
        }

        /// <summary>
        /// Encodes a blank bitmap of the given size as JPEG at quality 80.
        /// </summary>
        private static void WritePhoto(string path, DateTime taken, int width, int height)
        {
            using (var picture = new SkiaSharp.SKBitmap(width, height))
            using (var data = picture.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80))
            using (var file = File.Create(path))
            {
                data.SaveTo(file);
            }
            // The time is set only after the stream is closed, so the write itself cannot
            // overwrite it.
            File.SetLastWriteTime(path, taken);
        }

        /// <summary>
        /// From the device list to the grid of the camera roll's first month.
        /// </summary>
        private static string[] OpenPhotos(DeviceDriver device, bool otherDevice = false)
        {
            // Waits for the device list's rows, two when the other device must be listed as well.
            string[] list = device.WaitFor(" row ", otherDevice ? 2 : 1);
            // The own device's row ends with "This device", and the other device's row does not.
            // The first word of the chosen line is the element handed to the tap command.
            device.Run("tap " + list.First(line => line.Contains(" row ") && line.EndsWith("This device") != otherDevice).Trim().Split(' ')[0]);
            device.Tap("| Photos | Photos");
            // Returns the screen once two thumbnails are shown, which is the count for the earlier
            // month.
            return device.WaitFor("image (StreamImageSource)", 2);
        }

        [Fact]
        public void CameraRollShowsItsMonthsInTheServersOrderAndTheFirstMonthsThumbnails()
        {
            using (var device = DeviceWithPhotos(out _))
            {
                string[] screen = OpenPhotos(device);

                // The page line may be the first or second screen line, so both are searched
                // together.
                Assert.Contains("page Photos", screen[0] + screen[1]);
                int march = Array.FindIndex(screen, line => line.EndsWith(" March 2026 | 1 Image"));
                int january = Array.FindIndex(screen, line => line.EndsWith(" January 2025 | 2 Images"));
                // The earlier month must be listed before the later one; on failure, the whole
                // screen is printed.
                Assert.True(january >= 0 && january < march, string.Join("\n", screen));
                // Only the first month's thumbnails are loaded at first: two, not three.
                Assert.Equal(2, screen.Count(line => line.EndsWith(" image (StreamImageSource)")));

                device.Tap("March 2026");
                // Tapping the later month's header leaves exactly that month's one thumbnail.
                device.WaitFor(lines => lines.Count(line => line.EndsWith(" image (StreamImageSource)")) == 1, "one thumbnail");
            }
        }

        [Fact]
        public void PictureViewerShowsThePictureScaledPagesAndTogglesFullscreen()
        {
            using (var device = DeviceWithPhotos(out _))
            {
                OpenPhotos(device);
                device.Tap("image (StreamImageSource)");

                // The newest picture first, scaled down to the screen (720 x 1280 pixels).
                device.WaitFor("page late.jpg");
                // The test expects the 3000 x 2000 photo to be shown at 1500 x 1000, while the 40
                // x 30 one below keeps its size.
                device.WaitFor("image 1500x1000");
                device.Tap("pager: swipe to next");
                device.WaitFor("page early.jpg");
                device.WaitFor("image 40x30");
                device.Tap("pager: swipe to previous");
                device.WaitFor("page late.jpg");

                // A tap on the picture toggles fullscreen: the toolbar goes, and comes back.
                device.Tap("image 1500x1000");
                // Waits until no screen line ends with the fullscreen toolbar item.
                device.WaitFor(lines => !lines.Any(line => line.EndsWith("toolbar Fullscreen")), "no toolbar");
                device.Tap("image 1500x1000");
                device.WaitFor("toolbar Fullscreen");
            }
        }

        [Fact]
        public void OtherDevicesCameraRollOpensOverTL()
        {
            string email;
            using (var there = DeviceWithPhotos(out email))
            using (var here = new DeviceDriver(fixture))
            {
                here.SignIn(email, "secret", false);
                // true picks the row that does not end with "This device", so the roll is read
                // from the first device over TL.
                string[] screen = OpenPhotos(here, true);

                Assert.Contains(screen, line => line.EndsWith(" January 2025 | 2 Images"));
            }
        }

        [Fact]
        public void HeldPictureIsSelectedAndCopiedFromThePanesToolbar()
        {
            using (var device = DeviceWithPhotos(out _))
            {
                OpenPhotos(device);
                // Before anything is selected, the pane's toolbar shows its own New favorite
                // button.
                device.WaitFor("toolbar New favorite");

                // A long press selects: the toolbar offers Copy instead of the folder's buttons.
                device.Tap("image (StreamImageSource)", "hold");
                device.WaitFor(lines => lines.Any(line => line.EndsWith("toolbar Copy")) && !lines.Any(line => line.EndsWith("toolbar New favorite")), "Copy only");
                device.Tap("toolbar Copy");
                // After Copy, the pane's buttons return, and New favorite now applies to the
                // selection, as the toast confirms.
                device.Tap("toolbar New favorite");
                device.WaitFor("toast Photos marked as favorite");

                // What was copied can be pasted into a folder.
                device.Run("back");
                // Another pane offering Paste shows that the copied picture is still on the
                // clipboard.
                device.Tap("Documents & Data");
                device.WaitFor("toolbar Paste");
            }
        }

        /// <summary>
        /// Feeds the indexer two path and id pairs whose folders join to the same text:
        /// "Pictures"+"2024" and "Pictures2"+"024" both give "Pictures2024".
        /// </summary>
        private class Albums : BaseServer.Core.SAL.Helper.FolderNameIndexer
        {
            protected override System.Collections.Generic.List<Tuple<string, long>> GetData()
            {
                return new System.Collections.Generic.List<Tuple<string, long>>
                {
                    Tuple.Create("/Pictures/2024/trip.jpg", 1L),
                    Tuple.Create("/Pictures2/024/scan.jpg", 2L)
                };
            }
        }

        [Fact]
        public void AlbumsOfFoldersWhoseNamesJoinToTheSameTextKeepTheirOwnPhotos()
        {
            var albums = new Albums();

            // The two folders count separately, and each folder name returns only its own id.
            Assert.Equal(2, albums.GetNumberOfFolders());
            Assert.Equal(new[] { 1L }, albums.GetFilesInFolder("2024"));
            Assert.Equal(new[] { 2L }, albums.GetFilesInFolder("024"));
        }
    }
}
