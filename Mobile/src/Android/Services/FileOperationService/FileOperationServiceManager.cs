/*
 * Hands out the handler that runs copy and move operations under the file operation service.
 */
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;

namespace Mobile.Android.Services.FileOperationService
{
    class FileOperationServiceManager : IFileOperationServiceManager
    {
        public IFileOperationHandler GetFileOperationHandler()
        {
            return new FileOperationHandler();
        }
    }
}
