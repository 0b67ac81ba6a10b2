/*
 * A storage node has a title and can convert itself into a FolderFileNode transport object.
 */
using BaseServer.TransportObjects.FilesFolders;

namespace BaseServer.Core.SAL
{
    public interface IStorageNode
    {
        FolderFileNode ToFolderFileNode();

        string Title { get; }
    }
}
