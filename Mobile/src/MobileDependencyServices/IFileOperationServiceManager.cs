/*
 * Dependency service whose only member hands out the file operation handler.
 */
using Mobile.Interfaces;
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IFileOperationServiceManager : IDependencyService
    {
        IFileOperationHandler GetFileOperationHandler();
    }
}
