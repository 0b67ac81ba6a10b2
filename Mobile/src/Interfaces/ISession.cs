/*
 * Declares everything the app's pages call for the signed-in user, almost all of it as tasks that
 * return server response objects. It covers login and registration, account changes, device
 * settings, file and folder operations, favourites, shares, downloads and photo listings. Login
 * state, the local instance and the icon and resource loaders are exposed as properties, so
 * callers read them from the session rather than pass them around.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseServer.Core;
using Mobile.ImageLoader;
using Mobile.UserSession;
using Mobile.ViewModels;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.UserRelated;
using BaseServer.Core.TL.Helper;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.Core.SAL;
using SharedClasses.Authentication;
using SharedClasses;
using SharedClasses.RestTransportObjects.APIv1.User;
namespace Mobile.Interfaces
{
    internal interface ISession
    {
        FolderFileNodeIconLoader FolderFileNodeIconLoader { get; }
        IResourceLoader ResourceLoader { get; }
        IGuiSession GuiSession { get; }
        DateTime LastRemoteInstanceAccess { get; set; }
        Task StartTLServerAsync();
        Task StopTLServerAsync();
        Guid LocalInstanceId { get; }
        Instance LocalInstance { get; }
        Task<bool> IsRemoteVersionAvailableAsync(Guid instanceId, string requiredVersion);
        bool LoggedIn { get; }
        bool IsInstanceRunning { get; }
        BrowserInstanceToken BrowserInstanceToken { get; }
        Task<TLAPIResponse> ResetUserPasswordAsync(string emailAddress);
        Task SignOffAsync();
        Task<TLAPIResponse> SetUserNameAsync(string name, string language);
        Task<TLAPIResponse> SetPasswordAsync(string oldPassword, string newPassword);
        Task<UserTransportObj> GetCurrentUserDetailsAsync();
        /// <summary>
        /// Unlike LoginAsync, which takes a user name and password and returns an authentication
        /// response, this takes a single code and returns a plain string.
        /// </summary>
        Task<string> LoginWithGoogleOAuthCodeAsync(string code);
        /// <summary>
        /// This member and KeepMeLoggedIn are plain synchronous calls, unlike the other account
        /// members, so they can be read without awaiting.
        /// </summary>
        string LastLoggedInEmail();
        Task<AuthenticateUserResponse> LoginAsync(string user, string password);
        bool KeepMeLoggedIn();
        Task<TLAPIRegisterUserResponse> RegisterUserAsync(string name, string email, string password);
        /// <summary>
        /// Device name, offline visibility, photo indexer setting and a database deletion flag all
        /// go in one call, and GetInstanceSettingsAsync reads settings back for the same instance
        /// id.
        /// </summary>
        Task<TLAPIResponse> SetDeviceSettingsAsync(Guid instanceID, string deviceName, bool hideWhenOffline, SharedClasses.Defines.DeviceSetting photoIndexerSetting, bool deleteDatabase);
        Task<TLAPIResponseDeviceSettings> GetInstanceSettingsAsync(Guid instanceID);
        void ClearInstancesInfoCacheForUser();
        Task<TLAPIResponse> RemoveFavoriteAsync(string favoriteId);
        Task<TLAPIResponse> AddFavoriteAsync(string nodePath);
        Task<IStorageNode> GetStorageAccessAsync(string nodePath);
        Task<TLAPIResponseFolderFileNode> GetFolderChildrenAsync(string path);
        /// <summary>
        /// Takes several paths at once and returns a single response for the whole batch.
        /// </summary>
        Task<TLAPIResponse> DeleteFilesFoldersAsync(string[] nodePaths);
        Task<TLAPIResponseFolderFileNode> FolderFileDetailsAsync(string nodeId);
        /// <summary>
        /// Returns a wrapper rather than a task, and GetFileOperationWrapper looks a wrapper up
        /// again by an integer index. The move flag chooses between moving and copying the source
        /// nodes into destNode.
        /// </summary>
        FileOperationWrapper StartFileOperation(FolderFileNodeViewModel[] srcNodes, FolderFileNodeViewModel destNode, bool move);
        FileOperationWrapper GetFileOperationWrapper(int fileOperationIndex);
        /// <summary>
        /// The root folders of this device: each root's key paired with the node path of that
        /// root. TryGetRootFolder looks a root up by its key and gives false for an unknown or null
        /// key.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> GetRegisteredRootSegments();
        bool TryGetRootFolder(string rootSegment, out RootFolder rootFolder);
        Task<TLAPIResponseBool> RenameNodeAsync(string srcPath, string newName);
        Task<TLAPIResponseBool> CreateFolderAsync(string path);
        Task<TLAPIResponse> WakeInstanceAsync(Guid instanceId);
        Task<GeneralInstanceSharesResponseInstance> GetInstanceInfoAsync(Guid instanceid);
        Task<TLAPIResponseCreateShares> CreateShareAsync(string nodePath, string[] shareReceiverEmails, SharedClasses.Defines.StorageAccessPermissions access);
        Task<TLAPIResponseShares> GetSharesAsync(Guid instanceId);
        Task<TLAPIResponse> RemoveShareAsync(Guid instanceId, Guid shareId);
        Task<TLAPIResponse> ChangeShareAsync(Guid instanceId, Guid shareId, SharedClasses.Defines.StorageAccessPermissions permissions);
        Task<ITLDownloadStreamWriter> DownloadToAsync(string nodeId);
        Task<TLAPIResponseDoubleIndexDictionary> GetMonthsWithPhotosSortedAsync(Guid instanceId);
        Task<TLAPIResponseFolderFileNode> GetPhotosByMonthAsync(Guid instanceId, int year, int month);
    }
}
