/*
 * Runs one copy or move: the session starts the operation, the callback shows its state page, and
 * the file operation service keeps the app alive with a notification until the operation ends.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Mobile.Interfaces;
using Mobile.UserSession;
using Mobile.ViewModels;
using Application = Android.App.Application;

namespace Mobile.Android.Services.FileOperationService
{
    class FileOperationHandler : IFileOperationHandler
    {
        public async Task CopyMoveObjectAsync(ISession session, FolderFileNodeViewModel[] srcNodes, FolderFileNodeViewModel destNode, bool move, Action<FileOperationWrapper> callback)
        {
            var fileOperation = session.StartFileOperation(srcNodes, destNode, move);

            FileOperationService.Add(fileOperation);
            Application.Context.StartService(new Intent(Application.Context, typeof(FileOperationService)));

            if (callback != null)
                callback(fileOperation);

            try
            {
                await fileOperation.Wait();
            }
            finally
            {
                FileOperationService.Remove(fileOperation);
            }
        }
    }
}
