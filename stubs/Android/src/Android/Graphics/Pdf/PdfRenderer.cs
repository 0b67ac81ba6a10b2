// Stand-in for the Android host: android.graphics.pdf. It counts a file's pages and reads the first
// page size it finds; it draws nothing.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Android.OS;

namespace Android.Graphics.Pdf
{
    public class PdfRenderer : Java.Lang.Object
    {
        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![A-Za-z])");
        private static readonly Regex MediaBox = new Regex(@"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]");

        private readonly int width = 612;
        private readonly int height = 792;

        public PdfRenderer(ParcelFileDescriptor input)
        {
            // Latin-1 keeps every byte as one character, so the PDF syntax reads as text.
            string content = Encoding.Latin1.GetString(System.IO.File.ReadAllBytes(input.File.Path));
            PageCount = PageObject.Matches(content).Count;
            Match box = MediaBox.Match(content);
            if (box.Success)
            {
                width = (int)Math.Round(Number(box, 3) - Number(box, 1));
                height = (int)Math.Round(Number(box, 4) - Number(box, 2));
            }
        }

        public int PageCount { get; }

        private static double Number(Match match, int group)
        {
            return double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
        }

        public Page OpenPage(int index)
        {
            if (index < 0 || index >= PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return new Page(width, height);
        }

        public void Close()
        {
        }

        public class Page : Java.Lang.Object
        {
            internal Page(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }

            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
            }

            public void Close()
            {
            }
        }
    }

    public enum PdfRenderMode
    {
        ForDisplay = 1
    }
}
