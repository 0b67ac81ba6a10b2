// Stand-in for the Android host: android.os. Storage folders lie under the device's data root.
namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IParcelable : Runtime.IJavaObject
    {
    }

    public interface IBinder : Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                // Always Lollipop here; Android reports the device's own API level.
                get { return BuildVersionCodes.Lollipop; }
            }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";

        public static string DirectoryDownloads
        {
            get { return "Download"; }
        }

        public static Java.IO.File ExternalStorageDirectory
        {
            get { return Content.Context.Folder("external"); }
        }

        public static string ExternalStorageState
        {
            get { return MediaMounted; }
        }

        public static bool IsExternalStorageRemovable
        {
            get { return false; }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return Content.Context.Folder("external", type);
        }
    }

    public class StatFs : Java.Lang.Object
    {
        private readonly System.IO.DriveInfo drive;

        public StatFs(string path)
        {
            drive = new System.IO.DriveInfo(System.IO.Path.GetFullPath(path));
        }

        public long BlockSizeLong
        {
            // Fixed at 4096 here, whereas Android reports the file system's block size; the block
            // counts below are the drive's bytes divided by 4096.
            get { return 4096; }
        }

        public long BlockCountLong
        {
            get { return drive.TotalSize / BlockSizeLong; }
        }

        public long AvailableBlocksLong
        {
            get { return drive.AvailableFreeSpace / BlockSizeLong; }
        }
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        private ParcelFileDescriptor(Java.IO.File file)
        {
            File = file;
        }

        public Java.IO.File File { get; }

        /// <summary>
        /// The mode is ignored here; Android opens the file with it.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!System.IO.File.Exists(file.Path))
            {
                throw new Java.IO.FileNotFoundException(file.Path);
            }
            return new ParcelFileDescriptor(file);
        }

        public void Close()
        {
        }
    }

    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000
    }
}
