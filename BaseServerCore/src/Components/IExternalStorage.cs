/*
 * Resolves node paths to storage nodes for AWS-backed storage, either the root node or a file
 * system node, using the caller's token and the access provider.
 */
using SharedClasses.Components;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.Core.SAL;

namespace BaseServer.Core.Components
{
    public interface IExternalStorage : IComponent
    {
        StorageNode GetAWSRootNode(string nodePath, VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider);
        StorageNode GetAWSFileSystemNode(string nodePath, VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider);
    }
}
