/*
 * The translated name of a file's type, from its extension.
 */
using System.Collections.Generic;
using SharedClasses.Properties;

namespace BaseServer.Core.SAL
{
    public static class FileType
    {
        /// <summary>
        /// Keys are lowercase extensions without the dot, and several keys share one English name;
        /// the names themselves are not translated here.
        /// </summary>
        private static readonly Dictionary<string, string> typeNames = new Dictionary<string, string>
        {
            { "jpg", "JPEG image" }, { "jpeg", "JPEG image" }, { "png", "Image" }, { "gif", "Image" }, { "bmp", "Image" },
            { "txt", "Text file" }, { "mp3", "MP3 audio" }, { "ogg", "Ogg audio" }, { "pdf", "PDF document" },
            { "7z", "7-Zip archive" }, { "zip", "Zip archive" }, { "xar", "XAR archive" }, { "mov", "QuickTime video" },
            { "mp4", "MPEG-4 video" }, { "m4v", "MPEG-4 video" }, { "mkv", "Matroska video" }, { "xml", "XML document" },
            { "htm", "HTML document" }, { "html", "HTML document" }, { "chm", "Compiled HTML file" }, { "iso", "Disk image" },
            { "img", "Disk image" }, { "doc", "MS Word document" }, { "docx", "MS Word document" }, { "xls", "MS Excel document" },
            { "xlsx", "MS Excel document" }
        };

        public static string GetFileType(string path, string language)
        {
            string typeName;
            // A null path counts as empty, and only the last extension is kept without its dot and
            // in lower case. For example, "Photos/IMG.JPG" gives "jpg", "a.tar.gz" gives "gz", and
            // a name with no extension gives "".
            string extension = System.IO.Path.GetExtension(path ?? string.Empty).TrimStart('.').ToLowerInvariant();
            // Any extension not in the table, including "", falls back to "File". The English name
            // is then passed to TranslationGetter.Get together with the language.
            return TranslationGetter.Get(typeNames.TryGetValue(extension, out typeName) ? typeName : "File", language);
        }
    }
}
