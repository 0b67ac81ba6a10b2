/*
 * A folder of the device that the instance offers at the top of its tree, under the key that
 * forms the second segment of its node paths.
 */
using BaseServer.TransportObjects.FilesFolders;

namespace BaseServer.Core.SAL
{
    public class RootFolder
    {
        public string Label { get; set; }

        public string Path { get; set; }

        public string RealPath { get; set; }

        public string Title { get; set; }

        public string DocTypeName { get; set; }

        public FolderFileNode.FolderFileNodeType Type { get; set; }
    }
}
