/*
 * Maps a file node to a coarse media or document category, so callers can treat images, videos,
 * audio and Office or PDF documents differently. The extension method reads the node's title and
 * uses the text after its last dot to look up a shared, read-only table. If that finds nothing,
 * the node's path-like id is checked, and anything under the cameraroll segment counts as an
 * image. Folders and unmatched files fall through to the unknown category.
 */
using BaseServer.TransportObjects.FilesFolders;
using System;
using System.Collections.Generic;

namespace Mobile.Extensions.FolderFileNodeExtensions
{
    internal static class ExtendedFileTypeHelper
    {
        /// <summary>
        /// Lookups here ignore case, so the upper-case keys such as "AAC" and "ADT" also match
        /// "aac" or "adt". The collection initializer adds each key in turn, so two keys that
        /// differ only by case would throw while the static table is built, and the class would be
        /// unusable. Each extension must therefore appear once, under one category.
        /// </summary>
        static readonly Dictionary<string, ExtendedFileType> ExtendedFileTypes = new Dictionary<string, ExtendedFileType>(StringComparer.InvariantCultureIgnoreCase){
            {"art", ExtendedFileType.ImageFile},
            {"bmp", ExtendedFileType.ImageFile},
            {"cmx", ExtendedFileType.ImageFile},
            {"cod", ExtendedFileType.ImageFile},
            {"dib", ExtendedFileType.ImageFile},
            {"gif", ExtendedFileType.ImageFile},
            {"ico", ExtendedFileType.ImageFile},
            {"jfif", ExtendedFileType.ImageFile},
            {"jpe", ExtendedFileType.ImageFile},
            {"jpeg", ExtendedFileType.ImageFile},
            {"jpg", ExtendedFileType.ImageFile},
            {"mac", ExtendedFileType.ImageFile},
            {"pbm", ExtendedFileType.ImageFile},
            {"pct", ExtendedFileType.ImageFile},
            {"pgm", ExtendedFileType.ImageFile},
            {"pic", ExtendedFileType.ImageFile},
            {"pict", ExtendedFileType.ImageFile},
            {"png", ExtendedFileType.ImageFile},
            {"pnm", ExtendedFileType.ImageFile},
            {"pnt", ExtendedFileType.ImageFile},
            {"pntg", ExtendedFileType.ImageFile},
            {"pnz", ExtendedFileType.ImageFile},
            {"pppm", ExtendedFileType.ImageFile},
            {"qti", ExtendedFileType.ImageFile},
            {"ras", ExtendedFileType.ImageFile},
            {"raw", ExtendedFileType.ImageFile},
            {"rf", ExtendedFileType.ImageFile},
            {"rgb", ExtendedFileType.ImageFile},
            {"tif", ExtendedFileType.ImageFile},
            {"tiff", ExtendedFileType.ImageFile},
            {"wbmp", ExtendedFileType.ImageFile},
            {"wdp", ExtendedFileType.ImageFile},
            {"xbm", ExtendedFileType.ImageFile},
            {"xpm", ExtendedFileType.ImageFile},
            {"xwd", ExtendedFileType.ImageFile},
            {"doc", ExtendedFileType.MSWordFile},
            {"docx", ExtendedFileType.MSWordFile},
            {"3g2", ExtendedFileType.VideoFile},
            {"3gp", ExtendedFileType.VideoFile},
            {"3gp2", ExtendedFileType.VideoFile},
            {"3gpp", ExtendedFileType.VideoFile},
            {"asf", ExtendedFileType.VideoFile},
            {"asr", ExtendedFileType.VideoFile},
            {"asx", ExtendedFileType.VideoFile},
            {"avi", ExtendedFileType.VideoFile},
            {"dif", ExtendedFileType.VideoFile},
            {"dv", ExtendedFileType.VideoFile},
            {"m1v", ExtendedFileType.VideoFile},
            {"m2t", ExtendedFileType.VideoFile},
            {"m2ts", ExtendedFileType.VideoFile},
            {"m2v", ExtendedFileType.VideoFile},
            {"m4v", ExtendedFileType.VideoFile},
            {"mkv", ExtendedFileType.VideoFile},
            {"mod", ExtendedFileType.VideoFile},
            {"mov", ExtendedFileType.VideoFile},
            {"movie", ExtendedFileType.VideoFile},
            {"mp2", ExtendedFileType.VideoFile},
            {"mp2v", ExtendedFileType.VideoFile},
            {"mp4", ExtendedFileType.VideoFile},
            {"mp4v", ExtendedFileType.VideoFile},
            {"mpa", ExtendedFileType.VideoFile},
            {"mpe", ExtendedFileType.VideoFile},
            {"mpeg", ExtendedFileType.VideoFile},
            {"mpg", ExtendedFileType.VideoFile},
            {"mpv2", ExtendedFileType.VideoFile},
            {"mqv", ExtendedFileType.VideoFile},
            {"mts", ExtendedFileType.VideoFile},
            {"nsc", ExtendedFileType.VideoFile},
            {"ogv", ExtendedFileType.VideoFile},
            {"qt", ExtendedFileType.VideoFile},
            {"ts", ExtendedFileType.VideoFile},
            {"tts", ExtendedFileType.VideoFile},
            {"vbk", ExtendedFileType.VideoFile},
            {"webm", ExtendedFileType.VideoFile},
            {"wm", ExtendedFileType.VideoFile},
            {"wmp", ExtendedFileType.VideoFile},
            {"wmv", ExtendedFileType.VideoFile},
            {"wmx", ExtendedFileType.VideoFile},
            {"wvx", ExtendedFileType.VideoFile},
            {"ppt", ExtendedFileType.MSPowerPoint},
            {"pptx", ExtendedFileType.MSPowerPoint},
            {"pdf", ExtendedFileType.PDF},
            {"aa", ExtendedFileType.AudioFile},
            {"AAC", ExtendedFileType.AudioFile},
            {"aax", ExtendedFileType.AudioFile},
            {"ac3", ExtendedFileType.AudioFile},
            {"ADT", ExtendedFileType.AudioFile},
            {"ADTS", ExtendedFileType.AudioFile},
            {"aif", ExtendedFileType.AudioFile},
            {"aifc", ExtendedFileType.AudioFile},
            {"aiff", ExtendedFileType.AudioFile},
            {"au", ExtendedFileType.AudioFile},
            {"caf", ExtendedFileType.AudioFile},
            {"cdda", ExtendedFileType.AudioFile},
            {"gsm", ExtendedFileType.AudioFile},
            {"m3u", ExtendedFileType.AudioFile},
            {"m3u8", ExtendedFileType.AudioFile},
            {"m4a", ExtendedFileType.AudioFile},
            {"m4b", ExtendedFileType.AudioFile},
            {"m4p", ExtendedFileType.AudioFile},
            {"m4r", ExtendedFileType.AudioFile},
            {"mid", ExtendedFileType.AudioFile},
            {"midi", ExtendedFileType.AudioFile},
            {"mp3", ExtendedFileType.AudioFile},
            {"ogg", ExtendedFileType.AudioFile},
            {"pls", ExtendedFileType.AudioFile},
            {"ra", ExtendedFileType.AudioFile},
            {"ram", ExtendedFileType.AudioFile},
            {"rmi", ExtendedFileType.AudioFile},
            {"rpm", ExtendedFileType.AudioFile},
            {"sd2", ExtendedFileType.AudioFile},
            {"smd", ExtendedFileType.AudioFile},
            {"smx", ExtendedFileType.AudioFile},
            {"smz", ExtendedFileType.AudioFile},
            {"snd", ExtendedFileType.AudioFile},
            {"wav", ExtendedFileType.AudioFile},
            {"wave", ExtendedFileType.AudioFile},
            {"wax", ExtendedFileType.AudioFile},
            {"wma", ExtendedFileType.AudioFile},
            {"xls", ExtendedFileType.MSExcel},
            {"xlsx", ExtendedFileType.MSExcel}
        };

        /// <summary>
        /// Title and Id must be non-null for files, because Split is called on them directly. A
        /// title match always wins over the camera-roll rule. For example, "clip.mp4" stored under
        /// cameraroll still returns VideoFile.
        /// </summary>
        internal static ExtendedFileType GetExtendedFileType(this FolderFileNode node)
        {
            // Folders skip both checks and always return UnknownFileNodeType, even if their title
            // ends in a known extension.
            if(node.IsFile)
            {
                // Only the last dot-separated piece is used. "backup.tar.gz" yields "gz", and a
                // title with no dot yields the whole title. A title of just "mp3" would therefore
                // classify as AudioFile.
                string[] splits = node.Title.Split('.');
                // A trailing dot, as in "report.", leaves an empty last piece, which matches no
                // key.
                string extension = splits[splits.Length - 1];
                // The table's case-insensitive comparer applies here, so "Photo.JPG" finds the
                // "jpg" entry and returns ImageFile.
                if (ExtendedFileTypes.ContainsKey(extension))
                    return ExtendedFileTypes[extension];

                // The id is treated as a slash-separated path. For "/cameraroll/img1", Split gives
                // "", "cameraroll" and "img1", so the leading slash puts the first folder name at
                // index 1.
                splits = node.Id.Split('/');
                // At least three pieces means there is a segment after cameraroll. "/cameraroll"
                // alone gives only two pieces and is not matched. Unlike the extension lookup, the
                // segment comparison is case-sensitive, and an id without a leading slash, such as
                // "cameraroll/img1", puts the name at index 0 and is not matched.
                if (splits.Length >= 3)
                    if (splits[1] == "cameraroll")
                        return ExtendedFileType.ImageFile;
            }

            // This is reached by folders, by files whose last title piece is not in the table, and
            // by files outside the camera roll.
            return ExtendedFileType.UnknownFileNodeType;
        }
    }
}
