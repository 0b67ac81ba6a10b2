/*
 * Keeps a user's favorites. It resolves favorites node paths to storage nodes, lists them as a
 * FolderFileNode response, and adds or removes one node path on a target instance.
 * CreateInitialFavorites creates a starting set for a verified user.
 */
using System;
using SharedClasses.Components;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.Core.SAL;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Operations;

namespace BaseServer.Core.Components
{
    public interface IFavorites : IComponent
    {
        StorageNode GetFavoritesNode(string nodePath, VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider);
        TLAPIResponseFolderFileNode GetFavorites(VerifiedAuthenticationToken verifiedUserToken, StorageAccessProvider storageAccessProvider);
        TLAPIResponse RemoveFavorite(string nodePath, VerifiedAuthenticationToken authToken, Guid targetInstanceID);
        TLAPIResponse AddFavorite(string nodePath, VerifiedAuthenticationToken authToken, Guid targetInstanceID);
        void CreateInitialFavorites(VerifiedAuthenticationToken verifiedUserToken);
    }
}
