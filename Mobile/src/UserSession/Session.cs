/*
 * Hosts the app's local server instance and exposes its features to the UI as awaitable calls.
 * Almost every public method runs the matching instance method on a thread-pool task with the
 * signed-in user's token, and most turn an exception into a logged null or error response. Sign-in
 * state is one token string: assigning it drops the cached parsed token and clears per-user
 * instance info. After a password, Google code or registration sign-in, the token is persisted as
 * a global setting and the instance is taken over by that user. Init loads the instance once and
 * restores the saved token only when keep-me-logged-in allows it and the instance still verifies
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.UserRelated;
using SharedClasses.Defines;
using SharedClasses.Authentication;
using BaseServer.TransportObjects;
using System.Threading.Tasks;
using BaseServer.Core;
using BaseServer.Core.Settings;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.Device;
using SharedClasses;
using BaseServer.Core.DAL;
using SharedClasses.Database;
using SharedClasses.ServerCommunication;
using BaseServer.Core.Communication;
using SharedClasses.DependencyResolver;
using Mobile.ImageLoader;
using BaseServer.Core.SAL;
using BaseServer.Core.Helper;
using BaseServer.Core.TL.Helper;
using Mobile.Cache;
using Mobile.ViewModels;
using Mobile.Interfaces;

namespace Mobile.UserSession
{
    /// <summary>
    /// Owns the lazily created local instance, the token state and the registry of file operations.
    /// Only LastRemoteInstanceAccess, LoginAsync and LoggedIn call Init themselves; every other
    /// member uses localInstance as it stands, so one of those must have run first.
    /// </summary>
    internal class Session : ISession
    {
        /// <summary>
        /// Set once by Dispose(bool), so the cleanup runs at most once.
        /// </summary>
        bool disposed = false;
        GuiSession _guiSession;
        private string _sessionBrowserInstanceToken;
        private BrowserInstanceToken browserInstanceToken;
        Instance localInstance;
        const int maxReqs = 5;
        /// <summary>
        /// Maps each index handed out by StartFileOperation to its wrapper so a later request can
        /// find the same operation again. Entries are added here and never removed by this class.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<int, FileOperationWrapper> fileOperationWrappers = new System.Collections.Concurrent.ConcurrentDictionary<int, FileOperationWrapper>();
        /// <summary>
        /// Starts at -1 so that the first Interlocked.Increment returns 0 and indices run 0, 1, 2
        /// and so on.
        /// </summary>
        private int lastFileOperationIndex = -1;
        /// <summary>
        /// Guards the double-checked creation of localInstance in Init, so concurrent first callers
        /// load the instance only once.
        /// </summary>
        object initLock = new object();
        private IResourceLoader _resourceLoader;
        FolderFileNodeIconLoader _folderFileNodeIconLoader;

        /// <summary>
        /// One combined memory and disk cache is shared by the resource loader and the icon loader.
        /// The local instance is not created here; that waits for Init.
        /// </summary>
        public Session(IMobilePlatformDependent platformDependent)
        {
            CombinedMemAndDiskCache cache = new CombinedMemAndDiskCache(platformDependent);
            _resourceLoader = platformDependent.CreateResourceLoader(cache);

            _folderFileNodeIconLoader = new FolderFileNodeIconLoader(cache, this);
        }

        /// <summary>
        /// Cleans up managed resources through Dispose(true), then suppresses finalization because
        /// nothing is left for a finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set before any cleanup, so a second call does nothing, even if the first one
        /// threw partway through.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
                
                if (disposing)
                {
                    // Nulling the instance makes IsInstanceRunning false and LocalInstanceId
                    // return Guid.Empty afterwards.
                    if (localInstance != null) 
                    {  
                        localInstance.Dispose();
                        localInstance = null; 
                    }
                    
                    // Stop all BaseCore threads.
                    ServerSingleton.Instance.StopComponents();
                    
                    // The resource loader is released only after the server components have been
                    // stopped.
                    if (_resourceLoader != null) 
                    { 
                        _resourceLoader.Dispose(); 
                        _resourceLoader = null; 
                    }
                }
            }
        }

        /// <summary>
        /// Created on first read and reused after that; the GUI session is given this session.
        /// </summary>
        public IGuiSession GuiSession
        {
            get
            {
                if (_guiSession == null) { _guiSession = new GuiSession(this); }
                return _guiSession;
            }
        }

        /// <summary>
        /// Does nothing when no instance is loaded. The blocking stop call runs on a pool thread,
        /// so the awaiting caller, such as the UI thread, is not held up.
        /// </summary>
        public async Task StopTLServerAsync()
        {
            if (localInstance != null)
            {
                await Task.Run(localInstance.StopTLServer);
            }
        }

        /// <summary>
        /// Mirrors StopTLServerAsync: a no-op without an instance, and otherwise the start runs off
        /// the calling thread.
        /// </summary>
        public async Task StartTLServerAsync()
        {
            if (localInstance != null)
            {
                await Task.Run(localInstance.StartTLServer);
            }
        }

        /// <summary>
        /// Both the getter and the setter call Init first, so touching this property can load the
        /// instance and verify the saved token.
        /// </summary>
        public DateTime LastRemoteInstanceAccess
        {
            get 
            {
                if (localInstance == null) { Init(); }
                return localInstance.LastRemoteInstanceAccess;
            }
            set
            {
                if (localInstance == null) { Init(); }
                localInstance.LastRemoteInstanceAccess = value;
            }
        }

        public FolderFileNodeIconLoader FolderFileNodeIconLoader
        {
            get { return _folderFileNodeIconLoader; }
        }

        public IResourceLoader ResourceLoader
        {
            get { return _resourceLoader; }
        }

        /// <summary>
        /// Returns the wrapper registered under the index from StartFileOperation. An unknown index
        /// is logged as a warning and gives null, so callers must check for null.
        /// </summary>
        public FileOperationWrapper GetFileOperationWrapper(int fileOperationIndex)
        {
            FileOperationWrapper wrapper;
            if (fileOperationWrappers.TryGetValue(fileOperationIndex, out wrapper))
            {
                return wrapper;
            }
            Logging.LogWarning("Received intent to show file operation {0}, which was not found.", fileOperationIndex);
            return null;
        }

        /// <summary>
        /// The token is verified first and the verified result is passed to the provider lookup.
        /// Any exception from either step is logged and gives null.
        /// </summary>
        public async Task<IStorageNode> GetStorageAccessAsync(string nodePath)
        {
            return await Task.Run(() =>
            {
                try
                {
                    VerifiedAuthenticationToken auth = localInstance.VerifyAuthenticationToken(BrowserInstanceToken);
                    return localInstance.GetStorageAccessProvider(nodePath, auth);
                }
                catch (Exception ex)
                {
                    Logging.LogError("GetStorageAccessProvider error: " + ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Interlocked.Increment gives every call its own index even when calls overlap. Both
        /// branches of AddOrUpdate store the same wrapper, so an existing entry under that index
        /// would simply be replaced.
        /// </summary>
        public FileOperationWrapper StartFileOperation(FolderFileNodeViewModel[] srcNodes, FolderFileNodeViewModel destNode, bool move)
        {
            int fileOpWrapperIndex = Interlocked.Increment(ref lastFileOperationIndex);
            FileOperationWrapper fileOpWrapper = new FileOperationWrapper(this, fileOpWrapperIndex, srcNodes, destNode, move);
            fileOperationWrappers.AddOrUpdate(fileOpWrapperIndex, i => fileOpWrapper, (i, w) => fileOpWrapper);
            return fileOpWrapper;
        }

        /// <summary>
        /// The roots are those the instance offers at the top of its tree, titled in the device's
        /// language; a root's node path is this instance's id followed by the root's key.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetRegisteredRootSegments()
        {
            string instanceSegment = LocalInstanceId.ToString("N");
            return InstanceRootFolders.GetInstanceRootFolders(Resolver.Resolve<IDeviceProperties>().Language)
                .Select(root => new KeyValuePair<string, string>(root.Key, instanceSegment + "/" + root.Key))
                .ToArray();
        }

        public bool TryGetRootFolder(string rootSegment, out RootFolder rootFolder)
        {
            rootFolder = null;
            return rootSegment != null &&
                InstanceRootFolders.GetInstanceRootFolders(Resolver.Resolve<IDeviceProperties>().Language).TryGetValue(rootSegment, out rootFolder);
        }

        public Instance LocalInstance
        {
            get { return localInstance; }
        }

        public async Task<bool> IsRemoteVersionAvailableAsync(Guid instanceId, string requiredVersion)
        {
            GeneralInstanceSharesResponseInstance instanceInfos = await GetInstanceInfoAsync(instanceId);

            if (instanceInfos != null &&
                !String.IsNullOrEmpty(instanceInfos.BaseServerVersion))
            {
                System.Version actualVersion;
                // When parsing fails, TryParse leaves null; the check below handles that.
                System.Version.TryParse(instanceInfos.BaseServerVersion, out actualVersion);

                System.Version requiredVersionParsed;
                System.Version.TryParse(requiredVersion, out requiredVersionParsed);

                if (actualVersion != null && requiredVersionParsed != null)
                {
                    // Check if required version is higher or equal to actual version.
                    // If so, remote platform is OK.
                    if (actualVersion >= requiredVersionParsed) { return true; }

                    // 0.0.0 is a special version for local instances. This version
                    // is allowed to handle all kind of transport objects.
                    if((actualVersion.Major == 0) &&
                        (actualVersion.Minor == 0) &&
                        (actualVersion.Build == 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs its body only while no instance exists and rechecks under initLock. The order of
        /// steps matters: read the saved token if allowed, load the instance, start server
        /// components with its id, then verify the token against that instance.
        /// </summary>
        internal void Init()
        {
            if (localInstance == null)
            {
                lock (initLock)
                {
                    // Check again, if initialize was called from different threads.
                    if (localInstance == null)
                    {
                        // Load some values we need to init the instance.
                        object sessionBrowserInstanceTokenGlobalSetting;
                        // With keep-me-logged-in off, the stored token is ignored, so the session
                        // starts signed out even though the setting is still stored.
                        if (KeepMeLoggedIn())
                        {
                            sessionBrowserInstanceTokenGlobalSetting = DataAccessSystem.GetGlobalSetting(GlobalSetting.SessionBrowserInstanceToken);
                        }
                        else
                        {
                            sessionBrowserInstanceTokenGlobalSetting = null;
                        }
                        if (localInstance == null) { localInstance = Instance.LoadInstance(); }
                        // Components are initialised with the instance id before any token is
                        // verified.
                        ServerSingleton.Instance.InitComponents(localInstance.InstanceID);

                        if (localInstance != null && sessionBrowserInstanceTokenGlobalSetting != null)
                        {
                            // Assigning through the property also clears the parsed-token cache
                            // and the per-user instance info.
                            SessionBrowserInstanceToken = sessionBrowserInstanceTokenGlobalSetting.ToString();
                            bool areTokensStillValid;
                            if (String.IsNullOrEmpty(SessionBrowserInstanceToken))
                            {
                                areTokensStillValid = false;
                            }
                            else
                            {
                                try
                                {
                                    var deviceProps = SharedClasses.DependencyResolver.Resolver.Resolve<IDeviceProperties>();
                                    // A fresh token object is built for the check instead of going
                                    // through the cached property. A null verification result
                                    // counts as invalid, and so does any exception.
                                    areTokensStillValid =
                                        localInstance.VerifyAuthenticationToken(new BrowserInstanceToken(SessionBrowserInstanceToken, true, 
                                            deviceProps.Language)) != null;
                                }
                                catch(Exception ex)
                                {
                                    areTokensStillValid = false;
                                }
                            }

                            // An empty or rejected token is cleared both in memory and in the
                            // stored setting, so the next start does not try it again.
                            if (!areTokensStillValid)
                            {
                                SessionBrowserInstanceToken = string.Empty;
                                DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionBrowserInstanceToken, SessionBrowserInstanceToken);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The setter is private, so only Init, the sign-in methods, registration and sign-off
        /// change the token. Each assignment drops the parsed token so that BrowserInstanceToken is
        /// rebuilt from the new string. The info cache is therefore cleared for the user in the new
        /// token, and nothing is cleared when the new value is empty.
        /// </summary>
        public string SessionBrowserInstanceToken
        {
            get { return _sessionBrowserInstanceToken; }
            private set
            {
                _sessionBrowserInstanceToken = value;
                browserInstanceToken = null;
                ClearInstancesInfoCacheForUser();
            }
        }

        /// <summary>
        /// Does nothing without a token or without an instance. Any exception is caught here, so
        /// assigning the token never fails because of the cache.
        /// </summary>
        public void ClearInstancesInfoCacheForUser()
        {
            try
            {
                if (!String.IsNullOrEmpty(_sessionBrowserInstanceToken) && localInstance != null)
                {
                    localInstance.ClearInstancesInfoCacheForUser(BrowserInstanceToken.UserID);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Makes sure the instance exists, since its id is sent with the credentials.
        /// Authentication runs on a pool thread. The raw response is returned whether or not
        /// sign-in succeeded, and an exception gives null.
        /// </summary>
        public async Task<AuthenticateUserResponse> LoginAsync(string user, string password)
        {
            Logging.LogInfo("Session: Logging in as {0}", user);
            // Init local instance (IId, db connection).
            if (localInstance == null) { Init(); }

            AuthenticateUserResponse authUserResponse = await Task.Run(() => 
            {
                try
                {
                    AuthenticateUserResponse response = RootServerCommunicator.AuthenticateUser(localInstance.InstanceID, user, password);
                    if (response == null)
                    {
                        Logging.LogError("Session: Login failed, AuthenticateUserResponse is null");
                    }
                    else
                    {
                        Logging.LogInfo("Session: Login returned an AuthenticateUserResponse");
                    }
                    return response;
                }
                catch (Exception ex)
                {
                    Logging.LogError("Login failed: " + ex);
                    return null;
                }
            });

            if (authUserResponse != null)
            {
                if(authUserResponse.Result == TLAPIResult.Success)
                {
                    // A Success result without a token is only logged; the session stays signed
                    // out, yet the caller still receives the Success response.
                    if (!String.IsNullOrEmpty(authUserResponse.TokenPair.BrowserInstanceToken))
                    {
                        SessionBrowserInstanceToken = authUserResponse.TokenPair.BrowserInstanceToken;
                        OnLoggedIn();
                    }else
                    {
                        Logging.LogError("Session: Login failed, AuthenticateUserResponse result is SUCCESS, but token is null");
                    }
                }else
                {
                    Logging.LogError("Session: Login failed, AuthenticateUserResponse result is {0}", authUserResponse.Result);
                }
            }

            return authUserResponse;
        }

        /// <summary>
        /// True once Init has created the instance; reading it never calls Init.
        /// </summary>
        public bool IsInstanceRunning
        {
            get { return localInstance != null; }
        }

        /// <summary>
        /// Guid.Empty while no instance is loaded; the Google sign-in sends this value as the
        /// instance id.
        /// </summary>
        public Guid LocalInstanceId
        {
            get { return localInstance == null ? Guid.Empty : localInstance.InstanceID; }
        }

        /// <summary>
        /// Looks up the node on this device's own instance id. On an exception only the message is
        /// logged and null is returned.
        /// </summary>
        public async Task<TLAPIResponseFolderFileNode> FolderFileDetailsAsync(string nodeId)
        {
            return await Task.Run(() =>
            {
                TLAPIResponseFolderFileNode result;
                try
                {
                    result = localInstance.GetNode(BrowserInstanceToken, nodeId, localInstance.InstanceID);
                    return result;
                }
                catch (Exception ex)
                {
                    Logging.LogError("Could not read file details: " + ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Does not call Init; it sends whatever LocalInstanceId currently is. On failure the token
        /// is left unchanged, so the returned string is the previous token, or empty or null when
        /// there was none. Comparing it before and after the call tells whether sign-in worked.
        /// </summary>
        public async Task<string> LoginWithGoogleOAuthCodeAsync(string code)
        {
            AuthenticateUserResponse authUserResponse = await Task.Run(() =>
            {
                try
                {
                    return RootServerCommunicator.LoginWithGoogleOAuth2Code(code, Resolver.Resolve<IDeviceProperties>().Language, LocalInstanceId);
                }
                catch (Exception ex)
                {
                    Logging.LogError("LoginWithGoogleOAuth2Code failed: " + ex);
                    return null;
                }
            });

            if (authUserResponse != null && 
                authUserResponse.Result == TLAPIResult.Success && 
                !String.IsNullOrEmpty(authUserResponse.TokenPair.BrowserInstanceToken))
            {
                SessionBrowserInstanceToken = authUserResponse.TokenPair.BrowserInstanceToken;
                SharedClasses.Logging.LogInfo("Tokens received.");
                OnLoggedIn();
            }

            return SessionBrowserInstanceToken;
        }

        /// <summary>
        /// Queued on the thread pool, so sign-in returns without waiting for the settings write or
        /// the takeover. The token is read again when the work runs, so a sign-off in between
        /// leaves nothing to persist.
        /// </summary>
        private void OnLoggedIn()
        {
            // Update tokens running threads.
            System.Threading.ThreadPool.QueueUserWorkItem(_ =>
            {
                if (!String.IsNullOrEmpty(SessionBrowserInstanceToken))
                {
                    DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionBrowserInstanceToken, SessionBrowserInstanceToken);
                    // A takeover happens only when the instance owner differs from the user in the
                    // new token. Signing in again as the owner skips it.
                    BrowserInstanceToken token = BrowserInstanceToken;
                    if (token != null && localInstance.OwnerID != token.UserID)
                    {
                        // Take over this instance, stop threads using old browser instance token.
                        localInstance.TakeOverInstance(token);
                    }
                }
            });
        }

        /// <summary>
        /// The first read can call Init, which loads the instance and validates any saved token.
        /// The result depends only on whether a token string is present; no remote check is made
        /// here.
        /// </summary>
        public bool LoggedIn
        {
            get 
            {
                if (localInstance == null) { Init(); }

                if (String.IsNullOrEmpty(SessionBrowserInstanceToken))
                {
                    Logging.LogDebug("SessionBrowserInstanceToken is not set, user seems not to be logged in.");
                }
                return !String.IsNullOrEmpty(SessionBrowserInstanceToken); 
            }
        }

        /// <summary>
        /// Verifies the token, then asks the instance for the given instance's info. Any exception
        /// is logged and gives null; IsRemoteVersionAvailableAsync treats that null as unavailable.
        /// </summary>
        public async Task<GeneralInstanceSharesResponseInstance> GetInstanceInfoAsync(Guid instanceid)
        {
            return await Task.Run(() => 
            {
                try
                {
                    VerifiedAuthenticationToken auth = localInstance.VerifyAuthenticationToken(BrowserInstanceToken);
                    return localInstance.GetInstanceInfo(auth, instanceid);
                }
                catch (Exception ex)
                {
                    Logging.LogError("GetInstanceInfo error: " + ex);
                }
                return null;
            });
        }


        /// <summary>
        /// Only acts when LoggedIn is true, and that read may itself call Init. The token is
        /// cleared in memory and in the stored setting, so the next start also begins signed out.
        /// The instance takeover done at sign-in is not undone.
        /// </summary>
        public async Task SignOffAsync()
        {
            await Task.Run(() =>
            {
                try
                {
                    if (LoggedIn)
                    {
                        SessionBrowserInstanceToken = String.Empty;
                        browserInstanceToken = null;
                        DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionBrowserInstanceToken, SessionBrowserInstanceToken);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogError("SignOff failed: " + ex);
                }
            });
        }

        /// <summary>
        /// Parsed lazily from the token string with the device language and cached until the string
        /// changes. It is null while no token is set, and members that dereference it then throw
        /// inside their try blocks.
        /// </summary>
        public BrowserInstanceToken BrowserInstanceToken
        {
            get
            {
                if (browserInstanceToken == null && !String.IsNullOrEmpty(SessionBrowserInstanceToken))
                {
                    var deviceProps = SharedClasses.DependencyResolver.Resolver.Resolve<IDeviceProperties>();
                    browserInstanceToken = new BrowserInstanceToken(SessionBrowserInstanceToken, true, deviceProps.Language);
                }
                return browserInstanceToken;
            }
        }

        /// <summary>
        /// Trailing slashes are stripped before the lookup: "/photos//" becomes "/photos", and "/"
        /// becomes the empty string. An exception is logged and gives null.
        /// </summary>
        private TLAPIResponseFolderFileNode GetFolderChildren(string path)
        {
            try
            {
                while (path.EndsWith("/", StringComparison.Ordinal)) { path = path.Substring(0, path.Length - 1); }
                return localInstance.GetFolderChildren(BrowserInstanceToken, path);
            }
            catch (Exception ex)
            {
                Logging.LogError("GetFolderChildren failed: " + ex);
                return null;
            }
        }

        public async Task<TLAPIResponseFolderFileNode> GetFolderChildrenAsync(string path)
        {
            return await Task.Run(() => 
            {
                return GetFolderChildren(path);
            });
        }

        /// <summary>
        /// Unlike most calls here, a failure gives an Error response carrying the exception message
        /// instead of null.
        /// </summary>
        public async Task<TLAPIResponse> DeleteFilesFoldersAsync(string[] nodePaths)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.DeleteFilesFolders(BrowserInstanceToken, nodePaths, true);
                }
                catch (Exception ex)
                {
                    Logging.LogError("DeleteFilesFolders failed: " + ex);
                    return new TLAPIResponse(TLAPIResult.Error, ex.Message);
                }
            });
        }

        /// <summary>
        /// A failure is logged and gives null, not an error response.
        /// </summary>
        public async Task<TLAPIResponse> RemoveFavoriteAsync(string favoriteId)
        {
            return await Task.Run(() =>
            {
                try
                {
                    TLAPIResponse response = localInstance.RemoveFavorite(favoriteId, BrowserInstanceToken);
                    return response;
                }
                catch (Exception ex)
                {
                    Logging.LogError("RemoveFavorite failed: {0}.", ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Has no catch, so an exception from the instance surfaces to whoever awaits the task.
        /// </summary>
        public async Task<TLAPIResponseBool> CreateFolderAsync(string path)
        {
            return await Task.Run(() =>
            {
                return localInstance.CreateFolder(BrowserInstanceToken, path);
            });
        }

        /// <summary>
        /// A failure gives an Error response carrying the exception message, so the caller always
        /// gets a response object.
        /// </summary>
        public async Task<TLAPIResponseCreateShares> CreateShareAsync(string nodePath, string[] shareReceiverEmails, StorageAccessPermissions access)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.CreateShare(nodePath, shareReceiverEmails, BrowserInstanceToken, access);
                }
                catch (Exception ex)
                {
                    Logging.LogError("CreateShare failed: " + ex);
                    return new TLAPIResponseCreateShares(TLAPIResult.Error, ex.Message);
                }
            });
        }

        /// <summary>
        /// Registers the user with the device language. Only a Success result that carries a token
        /// pair signs the user in and starts OnLoggedIn. Exceptions are not caught here and reach
        /// the awaiting caller.
        /// </summary>
        public async Task<TLAPIRegisterUserResponse> RegisterUserAsync(string name, string email, string password)
        {
            return await Task.Run(() =>
            {
                var deviceProps = Resolver.Resolve<IDeviceProperties>();
                var response =  localInstance.RegisterUser(deviceProps.Language, name, email, password);
                if (response.Result == TLAPIResult.Success && response.GlobalAuthTokenPair != null)
                {
                    SessionBrowserInstanceToken = response.GlobalAuthTokenPair.BrowserInstanceToken;
                    OnLoggedIn();
                }
                return response;
            });
        }

        /// <summary>
        /// Calls a static method on Instance, so it needs neither a loaded instance nor a signed-in
        /// user. A failure gives an Error response with the message.
        /// </summary>
        public async Task<TLAPIResponse> ResetUserPasswordAsync(string emailAddress)
        {
            return await Task.Run(() =>
            {
                try
                {
                    TLAPIResponse response = Instance.ResetUserPassword(emailAddress);
                    return response;
                }
                catch (Exception ex)
                {
                    Logging.LogError("ResetUserPassword failed: " + ex);
                    return new TLAPIResponse(TLAPIResult.Error, ex.Message);
                }
            });
        }

        /// <summary>
        /// Runs on a pool thread; a failure logs only the exception message and returns null.
        /// </summary>
        public async Task<TLAPIResponseDoubleIndexDictionary> GetMonthsWithPhotosSortedAsync(Guid instanceId)
        {
            return await Task.Run(() =>
            {
                try
                {
                    TLAPIResponseDoubleIndexDictionary result = localInstance.GetMonthsWithPhotosSorted(BrowserInstanceToken, instanceId);
                    return result;
                }
                catch (Exception ex)
                {
                    Logging.LogError("GetMonthsWithPhotosSorted failed: " + ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Every call passes the same fixed values after the month: 0, Int32.MaxValue and
        /// Guid.Empty. A failure logs the message and returns null.
        /// </summary>
        public async Task<TLAPIResponseFolderFileNode> GetPhotosByMonthAsync(Guid instanceId, int year, int month)
        {
            return await Task.Run(() =>
            {
                try
                {
                    TLAPIResponseFolderFileNode response = localInstance.GetPhotosByMonth(BrowserInstanceToken, instanceId, year, month, 0, Int32.MaxValue, Guid.Empty);
                    return response;
                }
                catch (Exception ex)
                {
                    Logging.LogError("GetPhotosByMonth failed: " + ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// The user id comes from the current token. Without a token the null dereference is
        /// caught, so the result is null.
        /// </summary>
        public async Task<UserTransportObj> GetCurrentUserDetailsAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.GetUserDetails(BrowserInstanceToken.UserID);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Unable to read current user details: " + ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// The language is passed along with the new name. Any failure is logged and gives null.
        /// </summary>
        public async Task<TLAPIResponse> SetUserNameAsync(string name, string language)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.SetUserName(BrowserInstanceToken, language, name);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Unable to set user name: " + ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// The old password goes to the instance together with the new one. Any failure is logged
        /// and gives null.
        /// </summary>
        public async Task<TLAPIResponse> SetPasswordAsync(string oldPassword, string newPassword)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.SetPassword(BrowserInstanceToken, oldPassword, newPassword);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Unable to set password: " + ex);
                    return null;
                }
            });
        }           
        
        /// <summary>
        /// Moves the synchronous settings update onto a pool thread.
        /// </summary>
        public async Task<TLAPIResponse> SetDeviceSettingsAsync(Guid instanceID, string deviceName, bool hideWhenOffline, 
            SharedClasses.Defines.DeviceSetting photoIndexerSetting, bool deleteDatabase)
        {
            return await Task.Run(() =>
            {
                return SetDeviceSettings(instanceID, deviceName, hideWhenOffline, photoIndexerSetting, deleteDatabase);
            });
        }

        /// <summary>
        /// Passes every setting, including the delete-database flag, to the instance with the
        /// current token. A failure becomes an Error response with the exception message.
        /// </summary>
        private TLAPIResponse SetDeviceSettings(Guid instanceID, string deviceName, bool hideWhenOffline, 
            SharedClasses.Defines.DeviceSetting photoIndexerSetting, bool deleteDatabase)
        {
            try
            {
                TLAPIResponse result = localInstance.SetDeviceSettings(instanceID, deviceName, hideWhenOffline, 
                    photoIndexerSetting, deleteDatabase, BrowserInstanceToken);
                return result;
            }
            catch (Exception ex)
            {
                Logging.LogError("SetCustomInstanceName failed: " + ex);
                return new TLAPIResponse(TLAPIResult.Error, ex.Message);
            }
        }

        /// <summary>
        /// Moves the synchronous settings read onto a pool thread.
        /// </summary>
        public async Task<TLAPIResponseDeviceSettings> GetInstanceSettingsAsync(Guid instanceID)
        {
            return await Task.Run(() =>
            {
                return GetInstanceSettings(instanceID);
            });
        }

        /// <summary>
        /// A failure is logged and gives null, so callers must check before reading settings.
        /// </summary>
        private TLAPIResponseDeviceSettings GetInstanceSettings(Guid instanceID)
        {
            try
            {
                return localInstance.GetDeviceSettings(instanceID, BrowserInstanceToken);
            }
            catch (Exception ex)
            {
                Logging.LogError("Unable to read instance settings: " + ex);
                return null;
            }
        }
              
        /// <summary>
        /// Moves the synchronous download setup onto a pool thread.
        /// </summary>
        public async Task<ITLDownloadStreamWriter> DownloadToAsync(string nodeId)
        {
            return await Task.Run(() =>
            {
                return DownloadTo(nodeId);
            });
        }

        /// <summary>
        /// Wraps the single node id in a one-element array. A failure returns an error writer
        /// instead of null, so callers always get an ITLDownloadStreamWriter to inspect.
        /// </summary>
        private ITLDownloadStreamWriter DownloadTo(string nodeId)
        {
            try
            {
                return localInstance.DownloadTo(BrowserInstanceToken, new string[] { nodeId }, false);
            }
            catch (Exception ex)
            {
                Logging.LogError("DownloadTo failed: " + ex);
                return new TLDownloadToErrorResponse(TLAPIResult.Error);
            }
        }

        /// <summary>
        /// A failure logs only the message and returns null.
        /// </summary>
        public async Task<TLAPIResponse> AddFavoriteAsync(string nodePath)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.AddFavorite(nodePath, BrowserInstanceToken);
                }
                catch (Exception ex)
                {
                    Logging.LogError("AddFavorite failed: " + ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Verifies the token first and lists shares with the verified result. A failure gives
        /// null.
        /// </summary>
        public async Task<TLAPIResponseShares> GetSharesAsync(Guid instanceId)
        {
            return await Task.Run(() =>
            {
                try
                {
                    VerifiedAuthenticationToken auth = localInstance.VerifyAuthenticationToken(BrowserInstanceToken);
                    return localInstance.GetAllShares(instanceId, auth);
                }
                catch (Exception ex)
                {
                    Logging.LogError("GetAllShares failed: " + ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Has no catch, so exceptions reach the awaiting caller.
        /// </summary>
        public async Task<TLAPIResponse> RemoveShareAsync(Guid instanceId, Guid shareId)
        {
            return await Task.Run(() =>
            {
                return localInstance.RemoveShare(instanceId, shareId, BrowserInstanceToken);
            });
        }

        /// <summary>
        /// The result code is logged at debug level. An exception becomes an Error response with
        /// its message.
        /// </summary>
        public async Task<TLAPIResponse> WakeInstanceAsync(Guid instanceId)
        {
            return await Task.Run(() =>
            {
                try
                {
                    TLAPIResponse response = localInstance.WakeInstance(instanceId, BrowserInstanceToken);
                    Logging.LogDebug("WakeInstance returned " + response.Result.ToString());
                    return response;
                }
            catch (Exception ex)
            {
                Logging.LogError("WakeInstance failed: " + ex);
                return new TLAPIResponse(TLAPIResult.Error, ex.Message);
            }
            });
        }
            
        /// <summary>
        /// The new permissions replace the share's current ones through the instance. A failure
        /// becomes an Error response with the exception message.
        /// </summary>
        public async Task<TLAPIResponse> ChangeShareAsync(Guid instanceId, Guid shareId, StorageAccessPermissions permissions)
        {
            return await Task.Run(() =>
            {
                try
                {
                    return localInstance.ChangeShare(instanceId, shareId, permissions, BrowserInstanceToken);
                }
                catch (Exception ex)
                {
                    Logging.LogError("ChangeShare failed: " + ex);
                    return new TLAPIResponse(TLAPIResult.Error, ex.Message);
                }
            });
        }

        /// <summary>
        /// Has no catch, so exceptions reach the awaiting caller.
        /// </summary>
        public async Task<TLAPIResponseBool> RenameNodeAsync(string srcPath, string newName)
        {
            return await Task.Run(() =>
            {
                return localInstance.RenameNode(BrowserInstanceToken, srcPath, newName);
            });
        }

        /// <summary>
        /// Reads the stored user name setting as text. Returns null when nothing has been stored;
        /// this class never writes that setting.
        /// </summary>
        public string LastLoggedInEmail()
        {
            string result = null;
            var emailSetting = DataAccessSystem.GetGlobalSetting(GlobalSetting.SessionUserName);
            if (emailSetting != null)
            {
                result = emailSetting.ToString();
            }
            return result;
        }

        /// <summary>
        /// The stored setting means log off after restart, so its value is inverted: stored "True"
        /// gives false, and stored "False" gives true. A missing setting defaults to true. Text
        /// that is not a boolean makes bool.Parse throw.
        /// </summary>
        public bool KeepMeLoggedIn()
        {
            bool result = true;
            var keepMeLoggedInSetting = DataAccessSystem.GetGlobalSetting(GlobalSetting.SessionLogOffAfterRestart);
            if (keepMeLoggedInSetting != null)
            {
                result = !bool.Parse(keepMeLoggedInSetting.ToString());
            }
            return result;
        }
    }
}
