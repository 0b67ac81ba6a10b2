// Stand-in for the Android host: android.graphics bitmaps over SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap pixels)
        {
            Pixels = pixels;
        }

        internal SKBitmap Pixels { get; private set; }

        public int Width
        {
            get { return Pixels.Width; }
        }

        public int Height
        {
            get { return Pixels.Height; }
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(new SKBitmap(width, height));
        }

        /// <summary>
        /// The part (x, y, width, height) of the source, transformed by the matrix and moved so
        /// that its bounds start at 0, 0.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            SKMatrix transform = m == null ? SKMatrix.Identity : m.Value;
            SKRect bounds = transform.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap(Math.Max(1, (int)Math.Round(bounds.Width)), Math.Max(1, (int)Math.Round(bounds.Height)));
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint())
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(transform);
                var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
                using (var image = SKImage.FromBitmap(source.Pixels))
                {
                    canvas.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), sampling, paint);
                }
            }
            return new Bitmap(result);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var data = Pixels.Encode(format.Format, quality))
            {
                if (data == null)
                {
                    return false;
                }
                data.SaveTo(stream);
                return true;
            }
        }

        public void Recycle()
        {
            Pixels?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            Recycle();
        }

        public class CompressFormat : Java.Lang.Object
        {
            private CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);

            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);
        }

        public class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            using (var stream = new MemoryStream(data, offset, length))
            {
                return Decode(stream, opts);
            }
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            using (var stream = File.OpenRead(pathName))
            {
                return Decode(stream, opts);
            }
        }

        /// <summary>
        /// Reads the size into the options; unless only the bounds are asked for, decodes the
        /// image shrunk by the sample size. Null when the data is no image.
        /// </summary>
        private static Bitmap Decode(Stream stream, Options opts)
        {
            using (var codec = SKCodec.Create(stream))
            {
                if (codec == null)
                {
                    return null;
                }
                int sample = opts == null ? 1 : Math.Max(1, opts.InSampleSize);
                if (opts != null)
                {
                    opts.OutWidth = codec.Info.Width / sample;
                    opts.OutHeight = codec.Info.Height / sample;
                    if (opts.InJustDecodeBounds)
                    {
                        opts.OutWidth = codec.Info.Width;
                        opts.OutHeight = codec.Info.Height;
                        return null;
                    }
                }
                var full = SKBitmap.Decode(codec);
                if (full == null || sample == 1)
                {
                    return full == null ? null : new Bitmap(full);
                }
                var small = full.Resize(new SKImageInfo(Math.Max(1, full.Width / sample), Math.Max(1, full.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                full.Dispose();
                return new Bitmap(small);
            }
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Value { get; private set; } = SKMatrix.Identity;

        public bool PreRotate(float degrees)
        {
            Value = Value.PreConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }

        /// <summary>
        /// Scales src to fit into dst keeping its aspect ratio; Center also centres it there.
        /// </summary>
        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            float scale = Math.Min(dst.Width / src.Width, dst.Height / src.Height);
            float dx = dst.Left - src.Left * scale + (dst.Width - src.Width * scale) / 2;
            float dy = dst.Top - src.Top * scale + (dst.Height - src.Height * scale) / 2;
            Value = new SKMatrix(scale, 0, dx, 0, scale, dy, 0, 0, 1);
            return true;
        }

        public class ScaleToFit : Java.Lang.Object
        {
            public static ScaleToFit Center { get; } = new ScaleToFit();
        }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }

        public float Width
        {
            get { return Right - Left; }
        }

        public float Height
        {
            get { return Bottom - Top; }
        }
    }

    public class Rect : Java.Lang.Object
    {
    }

    public class Canvas : Java.Lang.Object
    {
        private readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void DrawColor(Color color)
        {
            bitmap.Pixels.Erase(new SKColor(color.R, color.G, color.B, color.A));
        }
    }

    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }
    }
}
