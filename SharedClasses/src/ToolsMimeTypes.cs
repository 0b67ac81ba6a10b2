/*
 * Maps a file extension to a MIME type through a fixed table, and gives a generic binary type for
 * anything the table does not list.
 */
using System.Collections.Generic;

namespace SharedClasses
{
    public static class ToolsMimeTypes
    {
        /// <summary>
        /// Keys are lowercase and carry no dot, because GetMimeType brings its input into that form
        /// before the lookup.
        /// </summary>
        private static readonly Dictionary<string, string> mimeTypes = new Dictionary<string, string>
        {
            { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" }, { "gif", "image/gif" },
            { "bmp", "image/bmp" }, { "webp", "image/webp" },
            { "mp4", "video/mp4" }, { "m4v", "video/mp4" }, { "3gp", "video/3gpp" }, { "mkv", "video/x-matroska" },
            { "webm", "video/webm" }, { "avi", "video/x-msvideo" }, { "mov", "video/quicktime" },
            { "mp3", "audio/mpeg" }, { "m4a", "audio/mp4" }, { "aac", "audio/aac" }, { "ogg", "audio/ogg" },
            { "wav", "audio/x-wav" }, { "flac", "audio/flac" },
            { "pdf", "application/pdf" }, { "txt", "text/plain" }, { "htm", "text/html" }, { "html", "text/html" },
            { "zip", "application/zip" }
        };

        /// <summary>
        /// The MIME type of a file extension, given with or without its dot.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            string mimeType;
            // For example ".JPG" becomes "jpg" and gives image/jpeg; TrimStart removes every
            // leading dot, so "..png" also matches.
            if (extension != null && mimeTypes.TryGetValue(extension.TrimStart('.').ToLowerInvariant(), out mimeType))
            {
                return mimeType;
            }
            // Null, empty and unlisted extensions end here, and so does a whole file name such as
            // "a.png", because the dot inside it stays.
            return "application/octet-stream";
        }
    }
}
