/*
 * A file of this device as an open request names it: its node path, the key of the root it lies
 * under, and its file name.
 */
namespace Mobile.Helper.RequestProcessing
{
    class FileItem
    {
        public FileItem(string relativePath, string root, string filename)
        {
            RelativePath = relativePath;
            Root = root;
            FileName = filename;
        }

        internal string RelativePath { get; private set; }

        internal string Root { get; private set; }

        internal string FileName { get; private set; }
    }
}
