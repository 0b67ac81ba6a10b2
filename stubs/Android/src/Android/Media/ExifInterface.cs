// Stand-in for the Android host: the orientation tag of an image file, read with SkiaSharp.
namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly string filename;

        public ExifInterface(string filename)
        {
            this.filename = filename;
        }

        /// <summary>
        /// The EXIF orientation number; Skia's encoded origin uses the same numbering.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue)
        {
            using (var codec = SkiaSharp.SKCodec.Create(filename))
            {
                return codec == null ? defaultValue : (int)codec.EncodedOrigin;
            }
        }
    }

    public enum Orientation
    {
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }
}
