// Stand-in for the Android host: android.net.Uri over System.Uri, with Android's query encoding.
using System.Text;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, OS.IParcelable
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public string Scheme
        {
            // Each read parses the text again, and a string with no scheme throws
            // UriFormatException here, whereas Android's getScheme gives null.
            get { return new System.Uri(text).Scheme; }
        }

        public string Path
        {
            get { return System.Uri.UnescapeDataString(new System.Uri(text).AbsolutePath); }
        }

        public Builder BuildUpon()
        {
            return new Builder(text);
        }

        public override string ToString()
        {
            return text;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly StringBuilder uri;
            private bool hasQuery;

            internal Builder(string text)
            {
                uri = new StringBuilder(text);
                hasQuery = text.Contains("?");
            }

            public Builder AppendQueryParameter(string key, string value)
            {
                uri.Append(hasQuery ? '&' : '?').Append(System.Uri.EscapeDataString(key)).Append('=').Append(System.Uri.EscapeDataString(value ?? string.Empty));
                hasQuery = true;
                return this;
            }

            public Uri Build()
            {
                return new Uri(uri.ToString());
            }
        }
    }
}
