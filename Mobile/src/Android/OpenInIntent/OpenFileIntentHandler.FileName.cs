/*
 * The name of the file an intent hands over: the path of a file URI, or the display name that the
 * content provider reports; null when neither is known.
 */
using Android.Content;
using Android.Provider;

namespace Mobile.Android.OpenInIntent
{
    public static partial class OpenFileIntentHandler
    {
        static string GetFileName(ContentResolver cr, global::Android.Net.Uri uri)
        {
            if (uri == null)
                return null;

            if (uri.Scheme == "file")
                return uri.Path;

            var cursor = cr.Query(uri, new[] { OpenableColumns.DisplayName }, null, null, null);
            if (cursor == null)
                return null;

            try
            {
                return cursor.MoveToFirst() ? cursor.GetString(cursor.GetColumnIndexOrThrow(OpenableColumns.DisplayName)) : null;
            }
            finally
            {
                cursor.Close();
            }
        }
    }
}
