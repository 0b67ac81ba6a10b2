/*
 * Contract for copying or moving file nodes into a destination folder. The move flag chooses
 * between the two, and a callback receives the operation wrapper.
 */
using System.Threading.Tasks;

using SharedClasses.Defines;

using Mobile.ViewModels;
using Mobile.UserSession;
using BaseServer.Core.SAL;

namespace Mobile.Interfaces
{
    interface IFileOperationHandler
    {
        Task CopyMoveObjectAsync(ISession session, FolderFileNodeViewModel[] srcNodes, FolderFileNodeViewModel destNode, bool move, System.Action<FileOperationWrapper> callback);
    }
}
