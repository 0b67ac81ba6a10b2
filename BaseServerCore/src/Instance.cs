/*
 * Runs one server instance: LoadInstance reads the local instance table and either registers a
 * fresh instance with the root server or reloads the stored one, then starts the transport-layer
 * server. Each incoming transport-layer call turns its token into a VerifiedAuthenticationToken
 * through VerifyAuthenticationToken, which caches verified tokens. The call then reads the
 * instance ID at the front of the node path. Local nodes are served through StorageAccessProvider
 * and components; other paths are forwarded by CallOnRemoteInstanceIfConnected with a remote
 * access token issued by the root server. Per-token DataAccess objects, cached tokens, root-node
 * lists and user details are shared by all calls until Dispose releases them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BaseServer.Core.Common;
using BaseServer.Core.Components;
using BaseServer.Core.DAL;
using BaseServer.Core.Helper;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Helper;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL;
using BaseServer.Core.TL.Helper;
using BaseServer.Core.TL.RemoteInstance;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Operations.UserRelated;
using BaseServer.TransportObjects.SystemNotifications;
using BaseServer.TransportObjects.System;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using Newtonsoft.Json;
using SharedClasses;
using SharedClasses.Authentication;
using SharedClasses.Cache;
using SharedClasses.Helper;
using SharedClasses.Models;
using SharedClasses.Properties;
using SharedClasses.RestTransportObjects;
using SharedClasses.RestTransportObjects.APIv1.Instance;
using SharedClasses.RestTransportObjects.APIv1.Share;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.ServerCommunication;
using TLAPIResult = SharedClasses.Defines.TLAPIResult;
using StorageAccessPermissions = SharedClasses.Defines.StorageAccessPermissions;
using DeviceSetting = SharedClasses.Defines.DeviceSetting;
using LicenseType = SharedClasses.Defines.LicenseType;
using FileOpUserCommand = SharedClasses.Defines.FileOpUserCommand;

namespace BaseServer.Core
{
    /// <summary>
    /// Loads and starts an instance.
    /// </summary>
    public class Instance : IDisposable
    {
        /// <summary>
        /// Set at the end of Dispose(bool), so a second Dispose call skips every teardown step
        /// instead of disposing the same objects again.
        /// </summary>
        bool disposed;

        /// <summary>
        /// Per-instance database access, created in InitializeInstance. It supplies the instance
        /// secret, the RSA private key and the unassigned-share records. Members that read it, such
        /// as PrivateKeypairCryptor and StartTLServer, therefore need a successful
        /// InitializeInstance first.
        /// </summary>
        DataAccessSystemInstance instanceDataAccessSystem;

        /// <summary>
        /// Transport-layer listener. StartTLServer creates it only when this field is null, and
        /// StopTLServer and Dispose set it back to null, so null means "not running".
        /// </summary>
        TLServer transportLayerServer;

        /// <summary>
        /// Shared cache resolved in InitializeInstance. It holds several groups: VerifiedTokens,
        /// TokenObjects, UserAccesses, Users, ShareForUser and ShareExistsForUser. Each group is
        /// keyed by strings built from GUIDs in "N" form, that is 32 hex digits without hyphens.
        /// </summary>
        ICoreCache cache;

        /// <summary>
        /// Tracks asynchronous file operations by string ID. It is created in InitializeInstance
        /// with this instance, and the thin file-operation wrappers further down delegate to it.
        /// </summary>
        FileOperationsHelper fileOperationsHelper;

        /// <summary>
        /// Holds the cryptor handed out by the last read of PrivateKeypairCryptor. Each read
        /// replaces it, and Dispose clears it.
        /// </summary>
        IRSACryptor _rsaCryptor;

        /// <summary>
        /// One DataAccess per verified token, filled lazily by GetDataAccess and disposed in
        /// Dispose. Lookups depend on the equality and hash code of VerifiedAuthenticationToken, so
        /// two token objects that compare equal share one DataAccess.
        /// </summary>
        ConcurrentDictionary<VerifiedAuthenticationToken, DataAccess> dataAccessObjects = new ConcurrentDictionary<VerifiedAuthenticationToken, DataAccess>();

        /// <summary>
        /// Serializes GetRootNodes, so concurrent cache misses for root nodes do not each query the
        /// root server at the same time.
        /// </summary>
        object lockGetRootNodes = new object();

        /// <summary>
        /// Serializes the slow path of VerifyAuthenticationToken. Each token that misses the cache
        /// waits here, even when it differs from the token being verified.
        /// </summary>
        object lockVerifyToken = new object();

        /// <summary>
        /// Guards the creation step in GetDataAccess. Reads of the concurrent dictionary stay
        /// lock-free.
        /// </summary>
        object dataAccessObjectsLock = new object();

        /// <summary>
        /// Private, so instances come only from LoadExistingInstance. The router connection manager
        /// is created here rather than in InitializeInstance so that Dispose can stop and dispose
        /// it even when initialization fails part way.
        /// </summary>
        Instance()
        {
            NetworkConnectionsManager = new RemoteTLAPIManager();
        }

        /// <summary>
        /// Manages connections to remote instances. InitializeInstance starts its router
        /// connections, push messages and GetRootNodes update its online states, and Dispose stops
        /// it and sets it to null.
        /// </summary>
        internal RemoteTLAPIManager NetworkConnectionsManager { get; private set; }

        /// <summary>
        /// Cryptor initialized with the instance's private RSA key for decryption.
        /// </summary>
        internal IRSACryptor PrivateKeypairCryptor
        {
            // Each read loads the private key from the instance database again, asks the resolver
            // for an IRSACryptor, initializes it for decryption and keeps it in _rsaCryptor.
            // Callers needing several decryptions can keep the returned object instead of reading
            // the property again.
            get
            {
                byte[] privateKey = instanceDataAccessSystem.GetInstanceRSAPrivateKey();
                _rsaCryptor = SharedClasses.DependencyResolver.Resolver.Resolve<IRSACryptor>();
                _rsaCryptor.InitForDecryption(privateKey);
                return _rsaCryptor;
            }
        }

        /// <summary>
        /// Static helper to build an instance. First checks whether an instance has already been created.
        /// When not, it creates a new one and returns it.
        /// </summary>
        /// <returns>The ready for use instance.</returns>
        public static Instance LoadInstance()
        {
            // The system database must be initialized before DataAccessSystem.Instances is read on
            // the next lines.
            DataAccessSystem.Initialize();

            Instance instance;
            DataTable instances = DataAccessSystem.Instances;

            // Only the row count and the first row matter. An empty table leads to registering a
            // brand-new instance under a freshly generated GUID, and any rows after the first are
            // ignored.
            if (instances.Rows.Count == 0)
            {
                Logging.LogDebug("ServerSingleton found no existing instance, creating a new one.");
                instance = CreateAndInitNewInstance(Guid.NewGuid());
                if (instance == null)
                {
                    return null;
                }
            }
            else
            {
                Logging.LogDebug("ServerSingleton found an existing instance.");

                // The InstanceID column is parsed with Guid.Parse, which throws FormatException
                // for a value that is not a GUID; nothing in this method catches it.
                Guid instanceID = Guid.Parse(instances.Rows[0]["InstanceID"].ToString());
                instance = LoadExistingInstance(instanceID);
            }

            // Both branches can yield null: creation fails when the root server or the database
            // write fails, and loading fails when InitializeInstance returns false or throws.
            if (instance == null)
            {
                Logging.LogError("ServerSingleton failed to init an instance.");
                return null;
            }

            // The listener starts only after a successful load. StartTLServer also retries every
            // unassigned share, so that work happens at each startup.
            instance.StartTLServer();

            return instance;
        }

        /// <summary>
        /// Loads existing instance.
        /// </summary>
        internal static Instance LoadExistingInstance(Guid instanceName)
        {
            // Builds an Instance for a stored ID and runs InitializeInstance. On a false result or
            // any exception, the partly built object is disposed and null is returned. Callers
            // never receive an instance whose router connections were left open.
            Instance instance = null;

            try
            {
                // InstanceID is set here and again inside InitializeInstance, so the ID is
                // available even if initialization throws before its own assignment.
                instance = new Instance { InstanceID = instanceName };

                if (!instance.InitializeInstance(instanceName))
                {
                    instance.Dispose();
                    instance = null;
                    return null;
                }

                return instance;
            }
            catch (Exception ex)
            {
                // Disposal works after a partial initialization because Dispose(bool) null-checks
                // the cache and listener, and the connection manager always exists from the
                // constructor.
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }

                Logging.LogError("Failed to load instance {0}: {1}.", instanceName, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Registers a new instance in four steps. It generates a shared secret and an RSA key
        /// pair, asks the root server to create the instance with the public key, stores the ID,
        /// secret and private key in the local database, and finally loads the instance normally.
        /// Null is returned when the root server does not answer Success or when the local write
        /// fails.
        /// </summary>
        static Instance CreateAndInitNewInstance(Guid newInstanceId)
        {
            //here will be the instance secret
            string instanceAndRemoteRequestSecret;
            using (var rng = RandomNumberGenerator.Create())
            {
                // Eight random bytes become a 16-character lowercase hex string. For example,
                // bytes 0x1F, 0xA0 and so on give BitConverter text "1F-A0-...", which becomes
                // "1fa0..." once the hyphens are stripped and the case is lowered.
                var secretBytes = new byte[8];
                rng.GetBytes(secretBytes);
                instanceAndRemoteRequestSecret = BitConverter.ToString(secretBytes).Replace("-", string.Empty).ToLowerInvariant();
            }

            // The same cryptor produces both halves of the key pair: the public key goes to the
            // root server and the private key is written locally, where PrivateKeypairCryptor
            // later reads it.
            var cryptor = SharedClasses.DependencyResolver.Resolver.Resolve<IRSACryptor>();
            var instanceName = SharedClasses.Helper.OSHelper.GetMachineName();
            // A new instance is registered with Guid.Empty as its owner. An owner is attached
            // later through TakeOverInstance.
            var owner = Guid.Empty;
            bool success = false;
            var hostOS = SharedClasses.Helper.OSHelper.GetCurrentOS();

            var privateKey = cryptor.GetRSAPrivateKey();
            var publicKey = cryptor.GetRSAPublicKey();

            try
            {
                BaseRestResponse response = RootServerCommunicator.RequestInstanceCreation(newInstanceId,
                                                                                           instanceAndRemoteRequestSecret,
                                                                                           owner, instanceName, hostOS, publicKey);
                // Success requires a non-null response whose Result is TLAPIResult.Success. A null
                // response, another result or an exception from the call all leave success false.
                if (response != null)
                {
                    if (response.Result.Equals(TLAPIResult.Success))
                    {
                        success = true;
                    }
                }

                if (success)
                {
                    Logging.LogInfo("Created instance {0} on the root server.", newInstanceId);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("Unable to create instance: {0}", ex);
            }

            if (!success)
            {
                return null;
            }

            // Runs only after the root server accepted the instance, so the local row is written
            // only for an instance the root server knows about.
            if (!DataAccessSystem.CreateInstance(newInstanceId, instanceAndRemoteRequestSecret, privateKey))
            {
                Logging.LogError("Could not write the new instance to the database.");
                return null;
            }
            Logging.LogInfo("Added new instance {0} into the local database.", newInstanceId);

            // Going through LoadExistingInstance makes a new instance follow exactly the same
            // initialization path as one read from the database at a later start.
            return LoadExistingInstance(newInstanceId);
        }
        /// <summary>
        /// Read from the system database in InitializeInstance and replaced by TakeOverInstance.
        /// Several methods compare it with the caller's user ID to grant owner-only behaviour.
        /// </summary>
        public Guid OwnerID { get; private set; }

        public Guid InstanceID { get; private set; }

        /// <summary>
        /// Sent with most root-server requests next to InstanceID. InitializeInstance treats an
        /// empty value as a failed load.
        /// </summary>
        public string InstanceSecret { get; private set; }

        /// <summary>
        /// Loads the owner and secret from the databases, then reports the running application
        /// version to the root server. It returns false if the secret is empty. Otherwise it
        /// resolves the cache, creates the file-operation helper and starts router connections that
        /// deliver push messages to OnPushNotificationReceived. The version report runs before the
        /// secret check, so it is sent with whatever secret was read, even an empty one.
        /// </summary>
        bool InitializeInstance(Guid instanceID)
        {
            Logging.LogInfo("Initializing instance <{0}>.", instanceID);

            InstanceID = instanceID;

            instanceDataAccessSystem = new DataAccessSystemInstance(instanceID);

            OwnerID = DataAccessSystem.GetInstanceOwner(InstanceID);

            InstanceSecret = instanceDataAccessSystem.GetInstanceSecret();

            RootServerCommunicator.UpdateInstanceVersion(InstanceID, InstanceSecret, GetApplicationVersion().Version);

            // Returning here leaves cache and fileOperationsHelper null and no router connections
            // started; LoadExistingInstance then disposes the object.
            if (string.IsNullOrEmpty(InstanceSecret))
            {
                return false;
            }

            cache = SharedClasses.DependencyResolver.Resolver.Resolve<ICoreCache>();
            fileOperationsHelper = new FileOperationsHelper(this);

            // Router connections start last, so a push message arriving at once already finds the
            // cache and helper in place.
            NetworkConnectionsManager.StartRouterConnections(OnPushNotificationReceived, this);

            return true;
        }

        /// <summary>
        /// This function tries to Start the Transportlayer Server of this Instance.
        /// </summary>
        public void StartTLServer()
        {
            // Creating the listener only when the field is null makes a repeated call leave the
            // running server alone.
            if (transportLayerServer == null)
            {
                transportLayerServer = new TLServer(this);
                transportLayerServer.Start();
            }

            // Runs on every call, including when the listener was already running. Each share
            // still missing a receiver is checked again against the root server through
            // UpdateUnassignedShare.
            var unassignedShares = instanceDataAccessSystem.GetUnassignedShareIds();
            foreach (Guid unassignedShare in unassignedShares)
            {
                UpdateUnassignedShare(unassignedShare);
            }
        }

        /// <summary>
        /// Disposes the listener and clears the field. It expects StartTLServer to have run first,
        /// because the field is used without a null check.
        /// </summary>
        public void StopTLServer()
        {
            transportLayerServer.Dispose();
            transportLayerServer = null;
        }

        /// <summary>
        /// Gets the DataAccess object for a certain user if it exists, else creates and returns it.
        /// </summary>
        /// <param name="requestingUserAuthToken">The requesting user's id.</param>
        /// <returns>True, when access is possible, else false (user has no local privilege).</returns>
        public DataAccess GetDataAccess(VerifiedAuthenticationToken requestingUserAuthToken)
        {
            // A null token yields null rather than an exception, so callers must handle a missing
            // DataAccess.
            if (requestingUserAuthToken == null)
                return null;

            DataAccess dataAccess;

            // Fast path: an existing entry is returned without taking the lock.
            if (dataAccessObjects.TryGetValue(requestingUserAuthToken, out dataAccess))
            {
                return dataAccess;
            }

            // Inside the lock the dictionary is checked again, because another thread may have
            // created the entry between the lock-free read and acquiring the lock.
            lock (dataAccessObjectsLock)
            {
                //we want to check again if the value is now available, because another thread was faster
                if (dataAccessObjects.TryGetValue(requestingUserAuthToken, out dataAccess))
                {
                    return dataAccess;
                }

                // Exceptions from creating DataAccess are logged and turn into a null result,
                // after disposing any object that had already been built.
                try
                {
                    dataAccess = new DataAccess(InstanceID, requestingUserAuthToken);

                    // TryAdd can still lose if an entry was added outside this lock; the new
                    // object is then disposed and the stored one returned, so exactly one
                    // DataAccess stays registered per token.
                    if (!dataAccessObjects.TryAdd(requestingUserAuthToken, dataAccess))
                    {
                        //another thread was faster again, so we get the object which was added by the other thread.
                        dataAccess.Dispose();
                        dataAccessObjects.TryGetValue(requestingUserAuthToken, out dataAccess);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogError("Unable du create data access object: {0}.", ex.Message);
                    if (dataAccess != null)
                    {
                        dataAccess.Dispose();
                        dataAccess = null;
                    }
                }
            }
            return dataAccess;
        }


        /// <summary>
        /// Gets the StorageAccess provider to the requested node.
        /// </summary>
        /// <param name="fullNodePath">The path of the requested node.</param>
        /// <param name="remoteInstanceToken">The user.</param>
        /// <returns>The StorageAccess object itself.</returns>
        public StorageNode GetStorageAccessProvider(string fullNodePath, BaseAuthenticationToken remoteInstanceToken)
        {
            // Third-party tokens are first wrapped with the requested path by
            // FillUpThirdPartyToken, because their verification needs the target path. The result
            // is then verified and handed to the overload taking a verified token. A failed
            // verification gives a null token there.
            var fwdRemoteInstanceToken = FillUpThirdPartyToken(remoteInstanceToken, fullNodePath);

            VerifiedAuthenticationToken verifiedRemoteInstanceToken = VerifyAuthenticationToken(fwdRemoteInstanceToken);

            return GetStorageAccessProvider(fullNodePath, verifiedRemoteInstanceToken);
        }

        /// <summary>
        /// Gets the StorageAccess provider to the requested node.
        /// </summary>
        /// <param name="fullNodePath">The path of the requested node.</param>
        /// <param name="requestingUserAuthToken">The user.</param>
        /// <returns>The StorageAccess object itself.</returns>
        public StorageNode GetStorageAccessProvider(string fullNodePath, VerifiedAuthenticationToken requestingUserAuthToken)
        {

            // A null token is accepted only for paths whose instance part equals
            // Defines.AWS_STORAGE_InstanceID. Every other path throws UnauthorizedAccessException
            // before the try block, so the exception reaches the caller instead of becoming null.
            if (requestingUserAuthToken == null)
            {
                if (!FolderFileNode.InstanceIDFromNodePath(fullNodePath).Equals(Defines.AWS_STORAGE_InstanceID))
                {
                    Logging.LogDebug("No valid user auth token provided in GetStorageAccessProvider.");
                    throw new UnauthorizedAccessException("No valid user auth token provided! Aborting!");
                }
            }

            // A new StorageAccessProvider is built per call. Any exception it throws is logged and
            // reported as null, which callers treat as "node not found" or "access denied".
            try
            {
                var storageAccessProvider = new StorageAccessProvider(this);
                return storageAccessProvider.GetStorageAccess(fullNodePath, requestingUserAuthToken);
            }
            catch (Exception ex)
            {
                Logging.LogError("Could not get StorageAccess to {0}, reason {1}.", fullNodePath, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the connection from NetworkConnectionsManager for the given instance.
        /// CallOnRemoteInstanceIfConnected treats a null result as "not connected".
        /// </summary>
        internal ITLAPI GetTLClientToInstance(Guid instanceID)
        {
            ITLAPI connection = NetworkConnectionsManager.GetConnectionToRemoteInstance(instanceID, this);
            return connection;
        }

        /// <summary>
        /// Public form without third-party details. Tokens requested this way are cacheable in the
        /// private overload below.
        /// </summary>
        public RemoteInstanceAccessToken GetRemoteInstanceAccessTokenForUser(VerifiedAuthenticationToken verifiedUserInstanceAccessToken,
                                                                             Guid destinationInstanceID)
        {
            return GetRemoteInstanceAccessTokenForUser(verifiedUserInstanceAccessToken, destinationInstanceID, Guid.Empty, string.Empty, null);
        }

        /// <summary>
        /// Gets a token that lets the verified user act on another instance. Plain requests are
        /// cached under a key made of the user's token string and the destination ID, with expiry
        /// argument 3600. Requests naming a third-party instance are sent to the root server every
        /// time. A null verified token, or a null answer from the root server, yields null.
        /// </summary>
        RemoteInstanceAccessToken GetRemoteInstanceAccessTokenForUser(VerifiedAuthenticationToken verifiedUserInstanceAccessToken,
                                                                      Guid destinationInstanceID, Guid thirdPartyInstanceID,
                                                                      string targetPath, List<string> destinationPaths)
        {
            if (verifiedUserInstanceAccessToken != null)
            {
                RemoteInstanceAccessToken tokenCached = null;
                string cacheKey = string.Empty;

                //Dont cache Thirdparty Tokens because they are directory scoped
                if (thirdPartyInstanceID.Equals(Guid.Empty))
                {
                    // Example key: a token whose StringRepresentation is "abc" and a destination
                    // whose "N" form is "0f...e1" give "abc_0f...e1".
                    cacheKey = string.Join("_",
                        verifiedUserInstanceAccessToken.StringRepresentation,
                        destinationInstanceID.ToString("N"));

                    tokenCached = (RemoteInstanceAccessToken)cache.Get(CacheObjects.TokenObjects,
                        cacheKey);
                }

                if (tokenCached == null)
                {
                    // Sends this instance's ID and secret with the user token, so the root server
                    // can check who is asking; the path arguments are only meaningful for
                    // third-party requests.
                    var tokenResponse = RootServerCommunicator.RequestRemoteInstanceAccessToken(verifiedUserInstanceAccessToken,
                                                     destinationInstanceID,
                                                     InstanceID, InstanceSecret,
                                                     thirdPartyInstanceID, targetPath, destinationPaths);
                    if (tokenResponse != null)
                    {
                        tokenCached = tokenResponse.InstanceAccessToken;

                        // cacheKey stays empty exactly when a third-party instance was given, so
                        // third-party tokens are never written to the cache.
                        if (!cacheKey.Equals(string.Empty))
                            cache.Set(CacheObjects.TokenObjects, cacheKey,
                                       tokenCached, 3600);
                    }
                    else
                    {
                        return null;
                    }
                }

                return tokenCached;
            }
            return null;
        }

        /// <summary>
        /// Builds a third-party token locally, without asking the root server. It copies the user
        /// ID, language and random value from the given token and sets the destination, source and
        /// request signature from the arguments. A null token yields null.
        /// </summary>
        public static RemoteInstanceAccessToken GetRemoteThirdPartyAccessTokenForUser(VerifiedAuthenticationToken remoteInstanceAccessToken,
                                                                                Guid destinationInstanceID,
                                                                                Guid sourceInstanceID, string reqSign)
        {
            if (remoteInstanceAccessToken != null)
            {
                var newToken =
                   new RemoteInstanceAccessToken(remoteInstanceAccessToken.UserID, destinationInstanceID,
                                                 remoteInstanceAccessToken.UserLanguage,
                                                 reqSign,
                                                 sourceInstanceID)
                   {
                       RandomValue = remoteInstanceAccessToken.RandomValue
                   };

                return newToken;
            }

            return null;
        }

        /// <summary>
        /// Updated by VerifyAuthenticationToken whenever a token that is not marked as local access
        /// is verified, so it reflects the last verification attempt by a remote caller, successful
        /// or not.
        /// </summary>
        public DateTime LastRemoteInstanceAccess { get; set; }

        /// <summary>
        /// Verify a users session.
        /// </summary>
        /// <param name="userAuthenticationToken"></param>
        /// <returns></returns>
        public VerifiedAuthenticationToken VerifyAuthenticationToken(BaseAuthenticationToken userAuthenticationToken)
        {
            if (userAuthenticationToken == null)
                return null;

            // The timestamp is set before verification, so a token that later fails verification
            // still updates it.
            if (!userAuthenticationToken.IsLocalAccess)
                LastRemoteInstanceAccess = DateTime.Now;

            string tokenCacheKey = userAuthenticationToken.StringRepresentation;
            var authenticationToken = (VerifiedAuthenticationToken)cache.Get(CacheObjects.VerifiedTokens, tokenCacheKey);

            if (authenticationToken == null)
            {
                // The check inside the lock lets threads queued behind a successful verification
                // of the same token pick up the cached result instead of asking the root server
                // again.
                lock (lockVerifyToken)
                {
                    authenticationToken = (VerifiedAuthenticationToken)cache.Get(CacheObjects.VerifiedTokens, tokenCacheKey);
                    if (authenticationToken != null)
                        return authenticationToken;

                    try
                    {
                        switch (userAuthenticationToken.Type)
                        {
                            // Remote-instance tokens are checked together with this instance's ID
                            // and secret. A valid result is cached with expiry argument 3600.
                            case TokenType.RemoteInstance:
                                Logging.LogDebug("Verifying RemoteInstanceToken on root server");
                                authenticationToken =
                                    RootServerCommunicator.
                                        VerifyRemoteInstanceAccessToken(InstanceID, InstanceSecret,
                                       (RemoteInstanceAccessToken)userAuthenticationToken);

                                if (authenticationToken != null)
                                {
                                    cache.Set(CacheObjects.VerifiedTokens, tokenCacheKey,
                                              authenticationToken, 3600);
                                }
                                break;

                            // Browser tokens are exchanged for a local instance access token. They
                            // are cached with int.MaxValue, the largest expiry this call can take,
                            // so they outlive the other token kinds.
                            case TokenType.BrowserInstance:
                                Logging.LogDebug("Verifying BrowserInstanceToken on root server");

                                authenticationToken =
                                    RootServerCommunicator.
                                        RequestLocalInstanceAccessToken((BrowserInstanceToken)userAuthenticationToken,
                                                                        InstanceID, InstanceSecret);

                                if (authenticationToken != null)
                                {
                                    cache.Set(CacheObjects.VerifiedTokens, tokenCacheKey,
                                              authenticationToken, int.MaxValue);
                                }
                                break;

                            // The root server needs the target path and sending instance that
                            // FillUpThirdPartyToken put into a ThirdPartyInstanceAccessToken.
                            // Another object type here makes the property reads throw, and the
                            // catch below turns that into a null result.
                            case TokenType.ThirdParty:
                                Logging.LogDebug("Verifying ThirdPartyAccessToken on root server");
                                var remoteInstanceAccessToken = userAuthenticationToken as ThirdPartyInstanceAccessToken;
                                authenticationToken = RootServerCommunicator.VerifyThirdPartyAccessToken(InstanceID, InstanceSecret,
                                                                                      (RemoteInstanceAccessToken)remoteInstanceAccessToken,
                                                                                      remoteInstanceAccessToken.TargetPath,
                                                                                      remoteInstanceAccessToken.SendingInstanceID);
                                break;

                            // Guest tokens need no instance credentials; a valid one is cached
                            // with expiry argument 3600.
                            case TokenType.Guest:
                                Logging.LogDebug("Verifying GuestAccessToken on root server");
                                authenticationToken =
                                    RootServerCommunicator.
                                        VerifyGuestAccessToken((GuestAccessToken)userAuthenticationToken);

                                if (authenticationToken != null)
                                {
                                    cache.Set(CacheObjects.VerifiedTokens, tokenCacheKey,
                                              authenticationToken, 3600);
                                }
                                break;

                            // Any other token type stays unverified and the method returns null.
                            default:
                                Logging.LogWarning("A user who could not be verified tried to access this instance. Access has been denied!");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures during verification are only logged; the null result tells the
                        // caller the token was rejected.
                        Logging.LogError(ex);
                    }
                }
            }
            return authenticationToken;
        }

        /// <summary>
        /// This will be called when the instance is being notified about a change of access rights.
        /// </summary>
        /// <param name="userID"></param>
        public void ClearInstancesInfoCacheForUser(Guid userID)
        {
            Logging.LogDebug("Received RootPushMsg to clear Cache for User: {0}", userID.ToString("N"));

            cache.Remove(CacheObjects.UserAccesses, userID.ToString("N"));
        }

        /// <summary>
        /// Take owner of the instance on which this method is called.
        /// </summary>
        /// <returns>True on success, otherwise false.</returns>
        public bool TakeOverInstance(BaseAuthenticationToken browserInstanceToken)
        {
            var verifiedUserToken = VerifyAuthenticationToken(browserInstanceToken);
            return TakeOverInstance(verifiedUserToken);
        }

        /// <summary>
        /// Changes the owner only after the root server answers Success. Only then are the system
        /// database and OwnerID updated, and the initial favorites created if the Favorites
        /// component is loaded. The new owner is always the user of the verified token, and a null
        /// token or any other root result gives false.
        /// </summary>
        bool TakeOverInstance(VerifiedAuthenticationToken verifiedUserToken)
        {
            if (verifiedUserToken != null)
            {
                Guid newOwner = verifiedUserToken.UserID;

                BaseRestResponse response = RootServerCommunicator.
                   TakeOverInstance(verifiedUserToken, InstanceID, InstanceSecret, newOwner);

                if (response != null && response.Result == TLAPIResult.Success)
                {
                    DataAccessSystem.SetInstanceOwner(InstanceID, newOwner);
                    OwnerID = verifiedUserToken.UserID;

                    if (ServerSingleton.Instance.Components.Favorites != null)
                        ServerSingleton.Instance.Components.Favorites.CreateInitialFavorites(verifiedUserToken);

                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// File-operation IDs come from FileOperationsHelper, which also keeps their state for the
        /// two methods below.
        /// </summary>
        internal string CreateNewFileOperation()
        {
            return fileOperationsHelper.GenerateNewFileOperationID();
        }

        internal void UpdateFileOperationState(string fileOperationID, SALFileOperationStateInternal state)
        {
            fileOperationsHelper.UpdateFileOperationState(fileOperationID, state);
        }

        internal SALFileOperationStateInternal GetInternalFileOperationState(string fileOperationID)
        {
            return fileOperationsHelper.GetInternalFileOperationState(fileOperationID);
        }

        /// <summary>
        /// Rewrites a path addressed through a share into the share's real path. Segment 1 must be
        /// a share GUID that the user's DataAccess knows; otherwise the path is returned unchanged.
        /// Going by the PathHelper calls, "I/S/sub/a.txt", where share S has root "Pictures/Trip",
        /// becomes "I/Pictures/Trip/sub/a.txt".
        /// </summary>
        string TryResolveSharePath(string path, VerifiedAuthenticationToken verifiedUserToken)
        {
            var helper = new PathHelper(path);

            // Paths with fewer than two segments, such as a bare instance ID, cannot contain a
            // share ID and pass through untouched.
            if (helper.SegmentCount() < 2)
                return path;

            if (!helper.IsGuidSegment(1))
                return path;

            var shareId = helper.GuidFromSegment(1);
            // Share lookup uses the caller's own DataAccess, so an unknown share ID leaves the
            // path untouched.
            var da = GetDataAccess(verifiedUserToken);
            var share = da.GetShare(shareId);
            if (share == null)
                return path;
            // The instance segment is put in front of the share root, and both the instance and
            // share segments are dropped from the original. The remainder is then appended below
            // the share root.
            var helperShare = new PathHelper(share.RootPath);
            helperShare.AddSegmentFront(helper.FirstSegment());
            helper.RemoveFirstSegmentOfPath();
            helper.RemoveFirstSegmentOfPath();
            helperShare.AddSegment(helper.Path);

            return helperShare.Path;
        }

        //#################################################################
        //############                                       ##############
        //############       Transport Layer Methods         ##############
        //############                                       ##############
        //#################################################################

        /// <summary>
        /// TL implementation of the GetChildren() Method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="nodePath">The path of the object to get children from.</param>
        /// <returns>TLAPIResponseFolderFileNode containing 0-n folders, 0-n files and a file size. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponseFolderFileNode GetFolderChildren(BaseAuthenticationToken authToken,
           string nodePath)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                try
                {
                    Guid instanceID = FolderFileNode.InstanceIDFromNodePath(nodePath);
                    // The empty-path case is served locally as well, so the storage provider
                    // decides what an empty path lists.
                    if (InstanceID.Equals(instanceID) || instanceID.Equals(Defines.AWS_STORAGE_InstanceID) || string.IsNullOrEmpty(nodePath))
                    {
                        StorageNode node = GetStorageAccessProvider(nodePath, verifiedUserToken);
                        if (node != null)
                            return node.GetChildren();
                        return new TLAPIResponseFolderFileNode(TLAPIResult.NodeNotFound,
                                                               message: "Unable to get Storage access.");
                    }

                    // Forwarding uses a cacheable remote token, and an unconnected target yields a
                    // response with ConnectionUnavailable.
                    return CallOnRemoteInstanceIfConnected(instanceID,
                                                                                verifiedUserToken,
                                                                                (tlApi, remoteInstanceAccessToken) =>
                                                                                tlApi.GetFolderChildren(remoteInstanceAccessToken, nodePath));
                }
                catch (UnauthorizedAccessException ex)
                {
                    return new TLAPIResponseFolderFileNode(TLAPIResult.AccessDeniedAction, ex.Message, null);
                }
            }
            return new TLAPIResponseFolderFileNode(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// TL implementation of the DeleteFilesFolders() Method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="nodePaths">The paths of the objects to delete.</param>
        /// <param name="moveToRecyclingBin">A bool indicating whether to move the object to a recycleing bin (if it exists) or not.</param>
        /// <returns>TLAPIResponse. If Result != TLAPIResult.SUCCESS, an error has occured.</returns>
        public TLAPIResponse DeleteFilesFolders(BaseAuthenticationToken authToken, String[] nodePaths, Boolean moveToRecyclingBin)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                if (nodePaths == null)
                {
                    return new TLAPIResponse(TLAPIResult.InvalidData, "Missing paths.");
                }

                TLAPIResponse response = new TLAPIResponse(TLAPIResult.Success);
                Guid instanceID = FolderFileNode.InstanceIDFromNodePath(nodePaths[0]);

                // A remote first path sends the whole array to that instance in one forwarded
                // call.
                if (instanceID.Equals(InstanceID))
                {
                    foreach (string path in nodePaths)
                    {
                        StorageNode node = GetStorageAccessProvider(path, verifiedUserToken);

                        if (node != null)
                        {
                            if (node.Permissions.HasFlag(StorageAccessPermissions.Write))
                            {
                                var deleteResponse = node.Delete(moveToRecyclingBin);

                                // A failed delete does not stop the loop; the response of the last
                                // failing node is returned once all paths are processed.
                                if (deleteResponse.Result != TLAPIResult.Success)
                                    response = deleteResponse;
                            }
                            else
                            {
                                // Returns immediately, so paths after this node are not processed.
                                Logging.LogInfo("WARNING: Somebody tryed to delete StorageNode without Permissions! UserID: " + verifiedUserToken.UserID.ToString("N"));
                                return new TLAPIResponse(TLAPIResult.AccessDeniedAction, "You dont have enough rights to delete this StorageNode.");
                            }
                        }
                        else
                        {
                            return new TLAPIResponse(TLAPIResult.FolderNotFound,
                                message: "Could not access the folder.");
                        }
                    }
                }
                else
                {
                    return CallOnRemoteInstanceIfConnected(instanceID,
                                                             verifiedUserToken,
                                                             (tlApi, remoteInstanceAccessToken) =>
                                                             tlApi.DeleteFilesFolders(remoteInstanceAccessToken, nodePaths, moveToRecyclingBin));
                }

                return response;
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// TL implementation for the RenameNode() method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="srcPath">The path of the object.</param>
        /// <param name="newName">The path the object has to be moved to.</param>
        /// <returns>TLAPIResponse. If Result != TLAPIResult.SUCCESS, an error has occured.</returns>
        public TLAPIResponseBool RenameNode(BaseAuthenticationToken authToken, String srcPath, String newName)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                try
                {
                    StorageNode node;

                    try
                    {
                        node = GetStorageAccessProvider(srcPath, verifiedUserToken); // try get the starting folder info
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return new TLAPIResponseBool(TLAPIResult.InvalidToken, false);
                    }

                    if (node != null)
                    {
                        if (node.Permissions.HasFlag(StorageAccessPermissions.Write))
                        {
                            return node.Rename(newName);
                        }
                        return new TLAPIResponseBool(TLAPIResult.AccessDeniedAction, false);
                    }

                    return new TLAPIResponseBool(TLAPIResult.InternalError, false);
                }
                catch
                {
                    return new TLAPIResponseBool(TLAPIResult.InternalError, false);
                }
            }
            return new TLAPIResponseBool(TLAPIResult.InvalidToken, false);
        }


        /// <summary>
        ///  TL implementation for the MoveFileFolderExAsync() method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="srcNodePaths">The path of the object.</param>
        /// <param name="destinationPath">The path of the object.</param>
        /// <param name="isMoveOperation">True if the file is moved on the server</param>
        /// <returns>TLAPIResponseAsyncFileOp. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponseAsyncFileOp MoveCopyFileFolderAsync(BaseAuthenticationToken authToken,
            string[] srcNodePaths, string destinationPath, bool isMoveOperation)
        {
            // The array is serialized to JSON so both overloads run one code path, and the
            // forwarded remote call receives the same JSON text.
            string json = JsonConvert.SerializeObject(srcNodePaths);

            return MoveCopyFileFolderAsync(authToken, json, destinationPath, isMoveOperation);
        }

        /// <summary>
        /// Parses a JSON array of strings into a list; for example ["I/a.txt","I/b.txt"] yields two
        /// entries.
        /// </summary>
        List<string> DeserializeNodePaths(string jsonNodePaths)
        {
            var nodes = JsonConvert.DeserializeObject<string[]>(jsonNodePaths);

            var instanceList = new List<string>(nodes);

            return instanceList;
        }

        /// <summary>
        /// Builds the target path each source would get under the destination by appending its last
        /// segment. For example, source "I/docs/a.txt" and destination "J/backup" give
        /// "J/backup/a.txt". An empty source list returns null, so callers must handle null.
        /// </summary>
        List<string> GetNewDestinationPaths(List<string> sourcePaths, string destinationPath)
        {
            var destinationPaths = new List<string>();

            foreach (string t in sourcePaths)
            {
                PathHelper helper = new PathHelper(t);
                var newDestPath = destinationPath + "/" + helper.LastSegment();

                destinationPaths.Add(newDestPath);
            }

            return destinationPaths.Count > 0 ? destinationPaths : null;
        }
        /// <summary>
        ///  TL implementation for the MoveFileFolderExAsync() method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="jsonNodePaths">The serialized path(s) of the object(s).</param>
        /// <param name="destinationPath">The path of the object.</param>
        /// <param name="isMoveOperation">True if the file is moved on the server</param>
        /// <returns>TLAPIResponseAsyncFileOp. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponseAsyncFileOp MoveCopyFileFolderAsync(BaseAuthenticationToken authToken,
            string jsonNodePaths, string destinationPath, bool isMoveOperation)
        {
            // Verification runs first, but the JSON is parsed before the token is checked, so
            // malformed JSON throws even for an invalid token.
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            var srcNodePaths = DeserializeNodePaths(jsonNodePaths);


            if (verifiedUserToken != null)
            {
                if (srcNodePaths.Count == 0)
                {
                    return new TLAPIResponseAsyncFileOp(TLAPIResult.InvalidData);
                }

                // The source instance is taken from the first segment of the first path only, and
                // new Guid throws FormatException if that segment is not a GUID.
                var nodeInstance = new Guid(srcNodePaths[0].Split(new[] { '/' })[0]);

                if (nodeInstance == InstanceID)
                {
                    var nodes = new Collection<StorageNode>();

                    // Carries the request signature of a remote token onto the verified token used
                    // for the storage lookups and the move or copy below.
                    if (authToken is RemoteInstanceAccessToken)
                    {
                        var thirdPartyToken = authToken as RemoteInstanceAccessToken;
                        verifiedUserToken.ThirdPartySignature = thirdPartyToken.RequestSign;
                    }


                    // Every source must resolve before anything starts. One missing node returns
                    // AccessDenied, and an unauthorized lookup returns InvalidToken, so no partial
                    // operation is launched.
                    foreach (string srcNodePath in srcNodePaths)
                    {
                        try
                        {
                            StorageNode srcNode = GetStorageAccessProvider(srcNodePath, verifiedUserToken);
                            if (srcNode != null)
                            {
                                nodes.Add(srcNode);
                            }
                            else
                            {
                                return new TLAPIResponseAsyncFileOp(TLAPIResult.AccessDenied);
                            }
                        }
                        catch (UnauthorizedAccessException)
                        {
                            return new TLAPIResponseAsyncFileOp(TLAPIResult.InvalidToken);
                        }
                    }


                    // StorageNode.MoveCopyAsync starts the operation and returns a file-operation
                    // ID whose state is later read through GetFileOperationState.
                    return StorageNode.MoveCopyAsync(nodes, destinationPath, isMoveOperation,
                                                     verifiedUserToken, this);
                }

                Guid destinationInstance;

                // Forwarding requires the destination path to begin with a GUID. Otherwise
                // execution falls through to the InvalidToken response at the end.
                if (Guid.TryParse(destinationPath.Split('/')[0], out destinationInstance))
                {

                    // The destination instance, path and per-item destination paths go into the
                    // remote-token request. That makes it a third-party request, so its token is
                    // fetched fresh and not cached.
                    return CallOnRemoteInstanceIfConnected(nodeInstance,
                                                                               verifiedUserToken,
                                                                               (tlApi, token) =>
                                                                               tlApi.MoveCopyFileFolderAsync(token, jsonNodePaths, destinationPath, isMoveOperation),
                                                                                 destinationInstance,
                                                                                 destinationPath,
                                                                                 GetNewDestinationPaths(srcNodePaths, destinationPath));
                }
            }
            return new TLAPIResponseAsyncFileOp(TLAPIResult.InvalidToken);
        }


        /// <summary>
        /// TL implementation for the GetFileOperationState method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="fileOperationId">The ID of the file operation.</param>
        /// <returns>TLAPIResponseFileOpState containing both the SerializedStateString and the FileOperationState.
        /// If Result != TLAPIResult.SUCCESS, an error has occured.</returns>
        public TLAPIResponseFileOpState GetFileOperationState(BaseAuthenticationToken authToken, string fileOperationId)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                return fileOperationsHelper.GetFileOperationState(verifiedUserToken, fileOperationId);
            }
            return new TLAPIResponseFileOpState(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// TL implementation for the FileOperationUserCommand method.
        /// </summary>
        /// <param name="authToken">The current user's authentication token</param>
        /// <param name="fileOperationId">The ID of the file operation.</param>
        /// <param name="command">The command to be executed.</param>
        /// <returns>TLAPIResponse. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponse FileOperationUserCommand(BaseAuthenticationToken authToken, string fileOperationId, FileOpUserCommand command)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                return fileOperationsHelper.FileOperationUserCommand(verifiedUserToken, fileOperationId, command);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Gets the version of this instance.
        /// </summary>
        /// <returns>The version of this instance.</returns>
        public static ApplicationVersion GetApplicationVersion()
        {
            return RaldelixVersion.ApplicationVersion;
        }

        /// <summary>
        /// TL method to get the favorites list of the current account.
        /// </summary>
        /// <param name="requestToken">The current user's authentication token</param>
        /// <param name="targetInstanceId">The instance to get the favorites from.
        ///  If targetInstanceId != localInstanceId, the request is being forwarded.</param>
        /// <returns>TLAPIResponseFolderFileNode containing 0-n FolderFileNodes. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponseFolderFileNode GetFavorites(BaseAuthenticationToken requestToken, Guid targetInstanceId)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                if (ServerSingleton.Instance.Components.Favorites != null)
                {
                    return ServerSingleton.Instance.Components.Favorites.GetFavorites(verifiedUserToken,
                        new StorageAccessProvider(this));
                }
                return new TLAPIResponseFolderFileNode(TLAPIResult.ComponentNotLoaded);
            }
            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.GetFavorites(
                                                                                    remoteInstanceAccessToken, targetInstanceId));
        }

        /// <summary>
        /// TL method to remove a favorite from the database
        /// </summary>
        /// <param name="nodePath">The path of the object to be removed.</param>
        /// <param name="requestToken">The current user's authentication token</param>
        /// <returns>TLAPIResponseFolderFileNode. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponse RemoveFavorite(string nodePath, BaseAuthenticationToken requestToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (verifiedUserToken != null)
            {
                Guid targetInstanceId = FolderFileNode.InstanceIDFromNodePath(nodePath);

                if (InstanceID.Equals(targetInstanceId))
                {
                    nodePath = TryResolveSharePath(nodePath, verifiedUserToken);
                    if (ServerSingleton.Instance.Components.Favorites != null)
                    {
                        return ServerSingleton.Instance.Components.Favorites.RemoveFavorite(
                            nodePath, verifiedUserToken, targetInstanceId);
                    }
                    return new TLAPIResponseFolderFileNode(TLAPIResult.ComponentNotLoaded);
                }
                return
                    CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                                verifiedUserToken,
                                                                                (tlApi, remoteInstanceAccessToken) =>
                                                                                        tlApi.RemoveFavorite(
                                                                                        nodePath,
                                                                                        remoteInstanceAccessToken, targetInstanceId));
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// TL method to add a file/folder to the favorites. Only the file/folder is added, not too its availability offline.
        /// </summary>
        /// <param name="nodePath">The path of the object to be added.</param>
        /// <param name="requestToken">The current user's authentication token</param>
        /// <returns>TLAPIResponseFolderFileNode. If an error occurs Result != TLAPIResult.SUCCESS</returns>
        public TLAPIResponse AddFavorite(string nodePath, BaseAuthenticationToken requestToken)
        {
            Guid targetInstanceId = FolderFileNode.InstanceIDFromNodePath(nodePath);

            var verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                if (verifiedUserToken == null)
                    return new TLAPIResponse(TLAPIResult.InvalidToken);
                nodePath = TryResolveSharePath(nodePath, verifiedUserToken);

                if (ServerSingleton.Instance.Components.Favorites != null)
                {
                    return ServerSingleton.Instance.Components.Favorites.AddFavorite(nodePath,
                                                                                                  verifiedUserToken,
                                                                                                  targetInstanceId);
                }
                return new TLAPIResponseFolderFileNode(TLAPIResult.ComponentNotLoaded);
            }

            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.AddFavorite(nodePath,
                                                                                    remoteInstanceAccessToken,
                                                                                    targetInstanceId));
        }

        /// <summary>
        /// Tells Indexer to set state to idle.
        /// </summary>
        /// <returns></returns>
        public TLAPIResponseBool IndexingDone(BaseAuthenticationToken requestToken, Guid targetInstanceId)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (verifiedUserToken != null)
            {
                if (InstanceID.Equals(targetInstanceId))
                {
                    if (ServerSingleton.Instance.Components.Cameraroll != null)
                    {
                        bool success = ServerSingleton.Instance.Components.Cameraroll.IndexCreated();
                        return new TLAPIResponseBool(TLAPIResult.Success, success);
                    }
                    return new TLAPIResponseBool(TLAPIResult.ComponentNotLoaded);
                }
                if (RemoteInstanceVersion.CheckInstanceSupportsFeature(targetInstanceId, "1.0.2119"))
                    return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                           verifiedUserToken,
                                                           (tlApi, remoteInstanceAccessToken) =>
                                                                   tlApi.IndexingDone(remoteInstanceAccessToken));
                return new TLAPIResponseBool(TLAPIResult.UnSupportedVersion);
            }
            return new TLAPIResponseBool(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// TL method to add a path to the photo indexer.
        /// </summary>
        /// <param name="requestToken">Requesters auth token</param>
        /// <param name="targetInstanceId">Target instance</param>
        /// <param name="pathToIndex">Given Path as a parameter</param>
        /// <returns></returns>
        public TLAPIResponse AddPhotoIndexerPath(BaseAuthenticationToken requestToken, Guid targetInstanceId, string pathToIndex)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                if (ServerSingleton.Instance.Components.Cameraroll != null)
                    return ServerSingleton.Instance.Components.Cameraroll.AddPhotoIndexerPath(verifiedUserToken,
                                                                                              pathToIndex);
                return new TLAPIResponse(TLAPIResult.ComponentNotLoaded);
            }

            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.AddPhotoIndexerPath(
                                                                                            remoteInstanceAccessToken,
                                                                                            pathToIndex));
        }

        /// <summary>
        /// TL method to remove a path to the photo indexer.
        /// </summary>
        public TLAPIResponse RemovePhotoIndexerPath(BaseAuthenticationToken requestToken, Guid targetInstanceId, string pathToRemove)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                if (ServerSingleton.Instance.Components.Cameraroll != null)
                    return ServerSingleton.Instance.Components.Cameraroll.RemovePhotoIndexerPath(verifiedUserToken,
                                                                                                 pathToRemove);
                return new TLAPIResponse(TLAPIResult.ComponentNotLoaded);
            }

            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.RemovePhotoIndexerPath(
                                                                                            remoteInstanceAccessToken,
                                                                                            pathToRemove));
        }

        /// <summary>
        /// TL method to get the current photo indexers paths.
        /// </summary>
        public TLAPIResponseStringList GetPhotoIndexerPaths(BaseAuthenticationToken requestToken, Guid targetInstanceId)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                if (verifiedUserToken == null)
                    return new TLAPIResponseStringList(TLAPIResult.InvalidToken);
                if (ServerSingleton.Instance.Components.Cameraroll != null)
                    return ServerSingleton.Instance.Components.Cameraroll.GetPhotoIndexerPaths();
                return new TLAPIResponseStringList(TLAPIResult.ComponentNotLoaded);
            }

            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.GetPhotoIndexerPaths(
                                                                                        remoteInstanceAccessToken, targetInstanceId));
        }

        /// <summary>
        /// The methods from here to GetMonthsWithPhotosSorted share one pattern: a local target
        /// goes straight to the Cameraroll component, with a fresh StorageAccessProvider where the
        /// component needs file access. Any other target is forwarded through
        /// CallOnRemoteInstanceIfConnected to the matching remote call. This one returns the photos
        /// around nodePath, numBefore before it and numAfter after it.
        /// </summary>
        public TLAPIResponseFolderFileNode GetPhotosPrecedingFollowing(BaseAuthenticationToken requestToken, string nodePath, int numBefore, int numAfter, bool isAlbumView, Guid targetInstanceId)
        {
            var verifiedUserToken = this.VerifyAuthenticationToken(requestToken);

            if (this.InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetPhotosPrecedingFollowing(verifiedUserToken, nodePath, numBefore, numAfter, isAlbumView, new StorageAccessProvider(this));
            }

            return CallOnRemoteInstanceIfConnected(
                targetInstanceId,
                verifiedUserToken,
                (tlApi, remoteInstanceAccessToken) =>
                tlApi.PhotosPrecedingFollowing(remoteInstanceAccessToken, nodePath, numBefore, numAfter, isAlbumView));
        }

        /// <summary>
        /// Returns count album folders starting at index, optionally narrowed by shareID, following
        /// the local-or-forward pattern above.
        /// </summary>
        public TLAPIResponseFolderFileNode GetAlbumFolders(BaseAuthenticationToken requestToken, Guid targetInstanceId, int index, int count, Guid shareID)
        {
            var verifiedUserToken = this.VerifyAuthenticationToken(requestToken);

            if (this.InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetAlbumFolders(verifiedUserToken, targetInstanceId, index, count, shareID);
            }

            return CallOnRemoteInstanceIfConnected(
                targetInstanceId,
                verifiedUserToken,
                (tlApi, remoteInstanceAccessToken) =>
                tlApi.GetAlbums(remoteInstanceAccessToken, targetInstanceId, index, count, shareID));
        }

        /// <summary>
        /// Counts the albums visible to the caller for the given share, locally or on the target
        /// instance.
        /// </summary>
        public TLAPIResponseLong GetNumAlbums(BaseAuthenticationToken requestToken, Guid targetInstanceId, Guid shareID)
        {
            var verifiedToken = this.VerifyAuthenticationToken(requestToken);

            if (this.InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetNumAlbums(verifiedToken, targetInstanceId, shareID);
            }
            else
            {
                return CallOnRemoteInstanceIfConnected(
                    targetInstanceId,
                    verifiedToken,
                    (tlApi, token) =>
                        tlApi.GetNumAlbums(token, targetInstanceId, shareID));
            }
        }

        /// <summary>
        /// Counts the photos in the album titled albumTitle, locally or on the target instance.
        /// </summary>
        public TLAPIResponseLong GetNumInAlbum(BaseAuthenticationToken requestToken, Guid targetInstanceId, Guid shareID, string albumTitle)
        {
            var verifiedToken = this.VerifyAuthenticationToken(requestToken);

            if (this.InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetNumInAlbum(verifiedToken, targetInstanceId, shareID, albumTitle);
            }
            else
            {
                return CallOnRemoteInstanceIfConnected(
                    targetInstanceId,
                    verifiedToken,
                    (tlApi, token) =>
                        tlApi.GetNumInAlbum(token, targetInstanceId, shareID, albumTitle));
            }
        }

        /// <summary>
        /// Pages through the photos of one album with index and count, locally or on the target
        /// instance.
        /// </summary>
        public TLAPIResponseFolderFileNode GetPhotosInAlbum(BaseAuthenticationToken requestToken, Guid targetInstanceId, int index, int count, Guid shareID, string albumTitle)
        {
            var verifiedToken = this.VerifyAuthenticationToken(requestToken);

            if (this.InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetPhotosInAlbum(verifiedToken, targetInstanceId, index, count, shareID, albumTitle);
            }
            else
            {
                return CallOnRemoteInstanceIfConnected(
                    targetInstanceId,
                    verifiedToken,
                    (tlApi, token) =>
                        tlApi.GetPhotosInAlbum(token, targetInstanceId, index, count, shareID, albumTitle));
            }
        }

        /// <summary>
        /// Returns months that contain photos, as the component's double-index dictionary response,
        /// locally or from the target instance.
        /// </summary>
        public TLAPIResponseDoubleIndexDictionary GetMonthsWithPhotosSorted(BaseAuthenticationToken requestToken, Guid targetInstanceId)
        {
            var verifiedToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {
                return ServerSingleton.Instance.Components.Cameraroll.GetMonthsWithPhotosSorted(verifiedToken, targetInstanceId, new StorageAccessProvider(this));
            }

            return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                           verifiedToken,
                                                                           (tlApi, token) =>
                                                                                   tlApi.MonthsWithPhotos(token, targetInstanceId));
        }

        /// <summary>
        /// Shared forwarding helper. When the third-party ID is Guid.Empty, the path is empty and
        /// the path list is null, it asks for a cacheable remote token; any other combination
        /// requests an uncached third-party token. It then gets a connection. Without one it
        /// returns a new T with Result ConnectionUnavailable, which is why T needs a parameterless
        /// constructor. The token is requested before the connection is checked and may be null
        /// when passed to action.
        /// </summary>
        T CallOnRemoteInstanceIfConnected<T>(Guid targetInstanceId,
                                             VerifiedAuthenticationToken verifiedToken,
                                             Func<ITLAPI, RemoteInstanceAccessToken, T> action,
                                             Guid thirdPartyInstanceID,
                                             string destinationPath,
                                              List<string> destinationPaths) where T : TLAPIResponse, new()
        {
            RemoteInstanceAccessToken remoteToken = null;
            if (thirdPartyInstanceID == Guid.Empty && destinationPath == string.Empty && destinationPaths == null)
            {
                remoteToken = GetRemoteInstanceAccessTokenForUser(verifiedToken, targetInstanceId);
            }
            else
            {
                remoteToken = GetRemoteInstanceAccessTokenForUser(verifiedToken, targetInstanceId,
                                                                  thirdPartyInstanceID, destinationPath,
                                                                  destinationPaths);
            }

            ITLAPI instanceAccesses = GetTLClientToInstance(targetInstanceId);

            if (instanceAccesses != null)
                return action.Invoke(instanceAccesses, remoteToken);
            else
            {
                var response = new T();
                response.Result = TLAPIResult.ConnectionUnavailable;
                return response;
            }
        }

        /// <summary>
        /// Convenience form for plain forwarding; its arguments always select the cacheable token
        /// path above.
        /// </summary>
        internal T CallOnRemoteInstanceIfConnected<T>(Guid targetInstanceId,
                                             VerifiedAuthenticationToken verifiedToken,
                                             Func<ITLAPI, RemoteInstanceAccessToken, T> action) where T : TLAPIResponse, new()
        {
            return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                   verifiedToken,
                                                   action, Guid.Empty,
                                                   string.Empty,
                                                   null);
        }

        /// <summary>
        /// Returns count photos of the given year and month starting at startIndex, optionally
        /// limited to one share. It follows the same local-or-forward pattern.
        /// </summary>
        public TLAPIResponseFolderFileNode GetPhotosByMonth(BaseAuthenticationToken requestToken, Guid targetInstanceId, int year, int month, int startIndex, int count, Guid shareId)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (InstanceID.Equals(targetInstanceId))
            {

                TLAPIResponseFolderFileNode nodes = ServerSingleton.Instance.Components.Cameraroll.GetPhotosByMonth(
                    verifiedUserToken, targetInstanceId, year, month, startIndex, count, shareId, new StorageAccessProvider(this));

                return nodes;
            }

            return
                CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                            verifiedUserToken,
                                                                            (tlApi, remoteInstanceAccessToken) =>
                                                                                    tlApi.PhotosByMonth(
                                                                                            remoteInstanceAccessToken,
                                                                                            year, month, startIndex, count, shareId));
        }

        /// <summary>
        /// TL method to get the real path of a photo (node path including instance ID).
        /// </summary>
        public TLAPIResponseFolderFileNode GetPhotoRealPath(BaseAuthenticationToken requestToken, string photoID)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);

            if (verifiedUserToken != null)
            {
                ICameraroll camerarollComponent = ServerSingleton.Instance.Components.Cameraroll;
                if (camerarollComponent != null)
                {
                    // The photo ID starts with an instance ID like a node path, which decides
                    // between local handling and forwarding.
                    var instanceID = FolderFileNode.InstanceIDFromNodePath(photoID);
                    if (InstanceID.Equals(instanceID))
                    {
                        var nodes = new List<FolderFileNode>();

                        string realPath = ServerSingleton.Instance.Components.Cameraroll.GetPhotoRealpath(
                                                        verifiedUserToken, photoID);
                        // A null real path means the component could not locate the photo; the
                        // response carries an empty list.
                        if (realPath == null)
                        {
                            return new TLAPIResponseFolderFileNode(TLAPIResult.InternalError, nodes);
                        }

                        // Example: realPath "Pictures/a.jpg" on this instance becomes "<InstanceID
                        // in N form>/Pictures/a.jpg".
                        string nodePath = InstanceID.ToString("N") + "/" + realPath;

                        var da = GetDataAccess(verifiedUserToken);
                        var sharePathHelper = new SharePathHelper(da, nodePath, false);

                        if (nodePath == null)
                        {
                            return new TLAPIResponseFolderFileNode(TLAPIResult.InternalError, nodes);
                        }

                        string nodePathToCheck;
                        if (da.InstanceShareExists() || OwnerID == verifiedUserToken.UserID ||
                            verifiedUserToken.IsLocalAccess)
                        {
                            nodePathToCheck = sharePathHelper.RealPathID;
                        }
                        else
                        {
                            nodePathToCheck = sharePathHelper.SharePathID;
                        }
                        // Only FileSystemNode results are accepted; a null or any other node type
                        // produces AccessDeniedAction with an empty list.
                        var storageNodeToCheck = GetStorageAccessProvider(nodePathToCheck, verifiedUserToken) as FileSystemNode;
                        if (storageNodeToCheck != null)
                        {
                            nodes.Add(storageNodeToCheck.ToFolderFileNode());
                            return new TLAPIResponseFolderFileNode(TLAPIResult.Success, nodes);
                        }
                        return new TLAPIResponseFolderFileNode(TLAPIResult.AccessDeniedAction, nodes);
                    }
                    return
                        CallOnRemoteInstanceIfConnected(instanceID,
                                                                                   verifiedUserToken,
                                                                                   (tlApi, remoteInstanceAccessToken) =>
                                                                                           tlApi.GetPhotoPath(
                                                                                                   remoteInstanceAccessToken,
                                                                                                   photoID));
                }
                return new TLAPIResponseFolderFileNode(TLAPIResult.ComponentNotLoaded);
            }
            return new TLAPIResponseFolderFileNode(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Internal variant that returns the component's nested integer dictionary directly instead
        /// of a response object. It yields null when the Cameraroll component is not loaded or when
        /// anything throws, so callers cannot tell the two cases apart.
        /// </summary>
        internal Dictionary<int, Dictionary<int, int>> GetMonthsWithPhotos(BaseAuthenticationToken requestToken)
        {
            try
            {
                ICameraroll cameraroll = ServerSingleton.Instance.Components.Cameraroll;
                if (cameraroll != null)
                {
                    VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(requestToken);
                    return
                        cameraroll.GetMonthsWithPhotos(verifiedUserToken,
                            new StorageAccessProvider(this));
                }

                return null;
            }
            catch (Exception ex)
            {
                Logging.LogError("Error at GetMonthsWithPhotos: {0}.", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Handles push notifications received over the router connections.
        /// </summary>
        /// <param name="pushMsg">The received notification.</param>
        internal void OnPushNotificationReceived(BaseSystemNotification pushMsg)
        {
            var connectionStateMsg = pushMsg as InstanceConnectionStateChangedPushMsg;
            if (connectionStateMsg != null)
            {
                NetworkConnectionsManager.UpdateRemoteInstanceConnectionState(connectionStateMsg.InstanceID, connectionStateMsg.IsOnline);
            }
            else
            {
                var reloadMsg = pushMsg as InstanceShouldReloadPushMsg;
                if (reloadMsg != null)
                {
                    ClearInstancesInfoCacheForUser(reloadMsg.UserID);
                }
            }
        }

        /// <summary>
        ///     Call this method to read a file from the server
        /// </summary>
        /// <param name="authToken">contains credentials and the token is verified in this method</param>
        /// <param name="nodePath">path of the requested file</param>
        /// <param name="position"></param>
        /// <param name="length"></param>
        /// <param name="contentHash"></param>
        /// <returns>a DownloadStreamWriter containing full Filesize, name and the requested Data (if permitted)</returns>
        public ITLDownloadStreamWriter ReadFile(BaseAuthenticationToken authToken, String nodePath, Int64 position, Int64 length, Boolean contentHash)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                if (String.IsNullOrEmpty(nodePath))
                {
                    return new TLDownloadToErrorResponse(TLAPIResult.InvalidData);
                }

                try
                {
                    Guid instanceID = FolderFileNode.InstanceIDFromNodePath(nodePath);
                    if (instanceID.Equals(InstanceID))
                    {
                        StorageNode node = GetStorageAccessProvider(nodePath, verifiedUserToken); // try get the starting folder info

                        if (node != null)
                        {
                            var stream = node.ReadFile();

                            if (stream != null)
                            {
                                // Seeking relies on the stream supplied by the node supporting
                                // Seek.
                                stream.Seek(position, SeekOrigin.Begin);

                                if (length < 0)
                                {
                                    length = node.FileSize - position;
                                }

                                return new TLDownloadStreamProxy(stream, node.Title, length);
                            }
                        }
                        // Reached both when the node cannot be resolved and when it returns no
                        // stream.
                        return new TLDownloadToErrorResponse(TLAPIResult.NodeNotFound);
                    }
                    else
                    {
                        return CallOnRemoteInstanceIfConnected(instanceID,
                                                                                       verifiedUserToken,
                                                                                       (tlApi, remoteInstanceAccessToken) =>
                                                                                       tlApi.ReadFile(
                                                                                           remoteInstanceAccessToken,
                                                                                            nodePath, position, length, contentHash));
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return new TLDownloadToErrorResponse(TLAPIResult.AccessDeniedAction);
                }
            }
            return new TLDownloadToErrorResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Method to receive an Image Thumb
        /// </summary>
        /// <returns></returns>
        public ITLDownloadStreamWriter GetSquareIconStreamWriter(BaseAuthenticationToken authToken,
                                                                     String path, int width,
                                                                     bool useDiskCache)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                Guid instanceID = FolderFileNode.InstanceIDFromNodePath(path);
                if (InstanceID.Equals(instanceID))
                {
                    StorageNode node = GetStorageAccessProvider(path, verifiedUserToken);
                    if (node != null)
                    {
                        var stream = node.SquareIcon(width, useDiskCache);
                        if (stream != null)
                        {
                            return new TLDownloadStreamProxy(stream, node.Title, -1);
                        }
                        Logging.LogError("SquareIcon for " + path + " is null.");
                        return new TLDownloadToErrorResponse(TLAPIResult.ImageConversionError);
                    }
                    return new TLDownloadToErrorResponse(TLAPIResult.NodeNotFound);
                }
                return CallOnRemoteInstanceIfConnected(instanceID,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                                       tlApi.GetSquareIconStreamWriter(
                                                                                               remoteInstanceAccessToken,
                                                                                               path, width));
            }
            return new TLDownloadToErrorResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Method to receive a scaled image.
        /// </summary>
        /// <returns></returns>
        public ITLDownloadStreamWriter ScaledImageStreamWriter(BaseAuthenticationToken authToken,
                                                               String nodePath, int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                Guid instanceID = FolderFileNode.InstanceIDFromNodePath(nodePath);
                if (InstanceID.Equals(instanceID))
                {
                    StorageNode node = GetStorageAccessProvider(nodePath, verifiedUserToken);
                    if (node != null)
                    {
                        var stream = node.ScaledImage(width, height, keepAspectRatio, useDiskCache);
                        if (stream != null)
                        {
                            return new TLDownloadStreamProxy(stream, node.Title, -1);
                        }
                        Logging.LogError("Failed to get scaled image for {0}: Stream was null", nodePath);
                        return new TLDownloadToErrorResponse(TLAPIResult.ImageConversionError);
                    }
                    Logging.LogError("Failed to get storage access for {0}", nodePath);
                    return new TLDownloadToErrorResponse(TLAPIResult.NodeNotFound);
                }
                return CallOnRemoteInstanceIfConnected(instanceID,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                               tlApi.ScaledImageStreamWriter(
                                                                                       remoteInstanceAccessToken,
                                                                                       nodePath, width, height, keepAspectRatio));
            }
            return new TLDownloadToErrorResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Retrieves a FolderFileNode object tree with child objects for a given path (nodePath) and
        /// returns it to the REST call that fired this operation.
        /// </summary>
        /// <param name="authToken">The session authentication token of the user creating this request</param>
        /// <param name="path"></param>
        /// <returns></returns>
        public TLAPIResponseBool FolderFileExists(BaseAuthenticationToken authToken, String path)
        {
            var fwdRemoteInstanceToken = FillUpThirdPartyToken(authToken, path);

            var verifiedUserToken = VerifyAuthenticationToken(fwdRemoteInstanceToken);

            if (verifiedUserToken != null)
            {
                TLAPIResponseBool response;

                StorageNode storageNode = GetStorageAccessProvider(path, verifiedUserToken);

                if (storageNode != null)
                {
                    response = new TLAPIResponseBool(TLAPIResult.Success, storageNode.Exists, string.Empty);
                }
                else
                {
                    response = new TLAPIResponseBool(TLAPIResult.AccessDenied, false, string.Empty);
                }

                return response;
            }
            return new TLAPIResponseBool(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// This is helper method which checks the instance id part of the path passed.
        /// If it is a local one then it returns a FolderFileNode object passed in (MAIN_PATH)
        /// containing child objects within it as well (if any).
        /// </summary>
        /// <param name="authToken">The session authentication token of the user creating this request</param>
        /// <param name="path">This represents the path of the node</param>
        /// <param name="sendingInstanceId"></param>
        /// <returns>A TLAPIResponseFolderFileNode object with a FolderFileNode instance
        /// named MAIN_PATH (child objects may or may not be present within MAIN_PATH)</returns>
        public TLAPIResponseFolderFileNode GetNode(BaseAuthenticationToken authToken, String path, Guid sendingInstanceId)
        {
            var fwdRemoteInstanceToken = FillUpThirdPartyToken(authToken, path, sendingInstanceId);

            var verifiedUserToken = VerifyAuthenticationToken(fwdRemoteInstanceToken);

            if (verifiedUserToken != null)
            {
                return GetNode(verifiedUserToken, path);
            }
            else
            {
                Logging.LogDebug("GetNode: Failed to verify authentication token.");
            }
            return new TLAPIResponseFolderFileNode(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// This is helper method which checks the instance id part of the path passed.
        /// If it is a local one then it returns a FolderFileNode object passed in (MAIN_PATH)
        /// containing child objects within it as well (if any).
        /// </summary>
        /// <param name="verifiedUserToken">The session verified authentication token of the user creating this request</param>
        /// <param name="path">This represents the path of the node</param>
        /// <returns>A TLAPIResponseFolderFileNode object with a FolderFileNode instance
        /// named MAIN_PATH (child objects may or may not be present within MAIN_PATH)</returns>
        public TLAPIResponseFolderFileNode GetNode(VerifiedAuthenticationToken verifiedUserToken, String path)
        {
            FolderFileNode mainPath;
            try
            {
                mainPath = (FolderFileNode)GetStorageAccessProvider(path, verifiedUserToken); // try get the starting folder info
            }
            catch (UnauthorizedAccessException ex)
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.InvalidToken, ex.Message);
            }

            if (mainPath == null)
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.NotFound,
                                                       message: "Unable to get storage access to" + path);
            }

            var nodeList = new List<FolderFileNode>();
            nodeList.Add(mainPath);


            return new TLAPIResponseFolderFileNode(TLAPIResult.Success, String.Empty, nodeList);
        }

        /// <summary>
        /// Creates a directory specified in the nodePath given.
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="path"></param>
        /// <returns>A boolean specifying true or false on whether the directory
        /// specified in the alpha argument passed to this method was created or not</returns>
        public TLAPIResponseBool CreateFolder(BaseAuthenticationToken authToken, String path)
        {
            var fwdRemoteInstanceToken = FillUpThirdPartyToken(authToken, path);

            var verifiedUserToken = VerifyAuthenticationToken(fwdRemoteInstanceToken);

            Guid instanceID;

            if (ServerSingleton.Instance.Components.DemoClient != null && Guid.TryParse(path.Split(new[] { '/' })[0], out instanceID))
            {
                if (ServerSingleton.Instance.Components.DemoClient.IsDemoDevice(instanceID))
                {
                    return new TLAPIResponseBool(TLAPIResult.AccessDeniedAction, false);
                }
            }

            if (verifiedUserToken != null)
            {
                try
                {
                    StorageNode node = GetStorageAccessProvider(path, verifiedUserToken);

                    if (node != null)
                    {
                        TLAPIResponseBool response = node.CreateDirectory();

                        if (response != null)
                        {
                            return response;
                        }

                        return new TLAPIResponseBool(TLAPIResult.ConnectionUnavailable, false,
                                                                     message: "Unable to create directory on remote instance.");
                    }

                    return new TLAPIResponseBool(TLAPIResult.ConnectionUnavailable, false,
                                                                 message: "Unable to create StorageNode for the given device.");
                }
                catch (UnauthorizedAccessException ex)
                {
                    return new TLAPIResponseBool(TLAPIResult.AccessDeniedAction, false, message: ex.Message);
                }
                catch (Exception ex)
                {
                    return new TLAPIResponseBool(TLAPIResult.InternalError, false, message: ex.Message);
                }
            }
            return new TLAPIResponseBool(TLAPIResult.InvalidToken, false);
        }


        //####################################################################
        //############                                          ##############
        //############       Implementation of Transport Layer  ##############
        //############                Download                  ##############
        //####################################################################
        /// <summary>
        /// Method to determine the file/folder patches and permissions for the download.
        /// </summary>
        /// <param name="authToken">SharedClasses.Authentication.BaseAuthenticationToken</param>
        /// <param name="paths">Array of path as string.</param>
        /// <param name="flatZip">Boolean to decide whether to zip Flat or not.</param>
        /// <returns>ITLDownloadStreamWriter</returns>
        public ITLDownloadStreamWriter DownloadTo(BaseAuthenticationToken authToken,
                                                              string[] paths, bool flatZip)
        {
            if (paths == null)
            {
                return null;
            }

            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if ((verifiedUserToken != null) || paths[0].StartsWith(Defines.AWS_STORAGE_InstanceID.ToString("N"), StringComparison.Ordinal))
            {
                string[] splittedPath;

                //Collect all information which is needed for the instantiation of the StorageNodes
                splittedPath = paths[0].Split('/');
                // The parent path drops the last segment; for example "I/docs/a.txt" gives
                // "I/docs", and its first segment picks the instance.
                string parentNodePath = string.Join("/", splittedPath, 0, splittedPath.Length - 1);

                try
                {
                    Guid instanceID = FolderFileNode.InstanceIDFromNodePath(parentNodePath);
                    if (instanceID.Equals(InstanceID))
                    {
                        var response = Download(authToken, paths, flatZip);
                        return new TLDownloadStreamProxy(response.GetContent(), response.Filename, response.Filesize);
                    }
                    return CallOnRemoteInstanceIfConnected(instanceID,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                               tlApi.DownloadTo(remoteInstanceAccessToken,
                                                                                                paths, flatZip, parentNodePath));
                }
                catch (UnauthorizedAccessException)
                {
                    return new TLDownloadToErrorResponse(TLAPIResult.AccessDeniedAction);
                }
            }
            return new TLDownloadToErrorResponse(TLAPIResult.InvalidToken);
        }


        /// <summary>
        /// Will take/start the download
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="paths"></param>
        /// <param name="flatZip"></param>
        /// <returns></returns>
        public TLDownloadResponse Download(BaseAuthenticationToken authToken, String[] paths, bool flatZip = false)
        {
            if (paths == null)
            {
                return new LocalTLDownloadResponse(TLAPIResult.InvalidData);
            }

            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if ((verifiedUserToken != null) || paths[0].StartsWith(Defines.AWS_STORAGE_InstanceID.ToString("N"), StringComparison.Ordinal))
            {
                //find the topmost parent path
                string nodePath = PathHelper.GetTopmostParentPath(paths);

                TLDownloadResponse downloadResponse = null;

                try
                {
                    StorageNode firstFiledir = GetStorageAccessProvider(nodePath, verifiedUserToken);

                    if (firstFiledir == null)
                    {
                        return new LocalTLDownloadResponse(TLAPIResult.NodeNotFound);
                    }

                    // The node receives all the original paths, so it can collect several entries
                    // below the common parent.
                    downloadResponse = firstFiledir.Download(flatZip, paths);
                }
                catch (UnauthorizedAccessException)
                {
                    return new LocalTLDownloadResponse(TLAPIResult.AccessDeniedAction);
                }

                if (downloadResponse != null && verifiedUserToken != null && verifiedUserToken.License == LicenseType.NoLicense)
                {
                    // The MIME type comes from the extension of the download's file name; any type
                    // starting with "video" is refused for unlicensed users.
                    string mime = ToolsMimeTypes.GetMimeType(new FileInfo(downloadResponse.Filename).Extension);
                    if (mime.StartsWith("video", StringComparison.Ordinal))
                    {
                        // Filesize -1 and VideoStreamingDeniedAction mark the refusal. The
                        // response is returned here, so the Success stamp below is skipped.
                        downloadResponse.Filesize = -1;
                        downloadResponse.Result = TLAPIResult.VideoStreamingDeniedAction;
                        return downloadResponse;
                    }
                }

                if (downloadResponse != null)
                {
                    // Overwrites whatever Result the node set, so any non-null download is
                    // reported as Success.
                    downloadResponse.Result = TLAPIResult.Success;
                }
                else
                {
                    downloadResponse = new LocalTLDownloadResponse(TLAPIResult.AccessDenied);
                }

                return downloadResponse;
            }
            return new LocalTLDownloadResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Mobile/Web lient will call to register a User to locally running Instance. Method will forward this request to the root server, if user has been authenticated it will log the user into this instance
        /// </summary>
        /// <param name="language"></param>
        /// <param name="userName">Displayed Name at Settings</param>
        /// <param name="email">Email address to register on root server</param>
        /// <param name="password">Password to register on root server</param>
        /// <returns></returns>
        public TLAPIRegisterUserResponse RegisterUser(String language, String userName, String email, String password)
        {
            TLAPIRegisterUserResponse registerResponse = new TLAPIRegisterUserResponse();

            //Create user on root server
            User user = new User(email, language, userName);
            RegisterNewUserResponse response = RootServerCommunicator.RequestNewUserCreation(user, password);

            if (response != null)
            {
                if (response.UserID != Guid.Empty)
                {
                    GlobalAuthenticationTokenPair authTokenPair =
                        RootServerCommunicator.AuthenticateUserOnInstance(InstanceID, email, password);

                    registerResponse.GlobalAuthTokenPair = authTokenPair;
                    registerResponse.Result = TLAPIResult.Success;
                }
                else
                {
                    registerResponse.Message = response.ErrorMessage;
                    registerResponse.Result = TLAPIResult.AccessDenied;
                }
            }
            else
            {
                registerResponse.Result = TLAPIResult.ConnectionUnavailable;
            }

            return registerResponse;
        }

        /// <summary>
        /// Gets the display details of the specified instance.
        /// </summary>
        public GeneralInstanceSharesResponseInstance GetInstanceInfo(VerifiedAuthenticationToken verifiedUserToken,
                                                                     Guid instanceIDToGetInfoAbout)
        {
            if (verifiedUserToken == null)
                return null;

            if (!verifiedUserToken.IsRemoteAccessToken && !verifiedUserToken.IsThirdPartyToken)
            {
                TLAPIResponseRootNodes rootNodesResponse = GetRootNodes(verifiedUserToken);

                if (rootNodesResponse.Result.Equals(TLAPIResult.Success) &&
                   rootNodesResponse.RootNodeList.ContainsKey(instanceIDToGetInfoAbout))
                {
                    return rootNodesResponse.RootNodeList[instanceIDToGetInfoAbout];
                }
            }
            else if (verifiedUserToken.UserID == Defines.User_Guest_ID ||
                      verifiedUserToken.IsLocalAccess ||
                      verifiedUserToken.IsRemoteAccessToken ||
                      verifiedUserToken.IsThirdPartyToken)
            {
                GetInstanceResponse instanceResponse =
                    RootServerCommunicator.RequestInstanceDetails(instanceIDToGetInfoAbout,
                                                                  verifiedUserToken.UserID);

                if (instanceResponse != null)
                {
                    return instanceResponse.Instance;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the user-chosen instance name and falls back to the original name; an unknown
        /// instance yields an empty string.
        /// </summary>
        internal string GetInstanceDisplayName(VerifiedAuthenticationToken verifiedUserToken, Guid instanceId)
        {
            var instanceInfo = GetInstanceInfo(verifiedUserToken, instanceId);
            if (instanceInfo != null)
            {
                return string.IsNullOrEmpty(instanceInfo.CustomInstanceName)
                    ? instanceInfo.OriginalInstanceName :
                    instanceInfo.CustomInstanceName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a list of all the instances which belonging to a single client account.
        /// </summary>
        /// <returns>A GetRootNodesResponse object corresponding to GetRootNodesResponse
        /// interface in the REST API Response dictionary file ApiResponses.xml</returns>
        internal TLAPIResponseRootNodes GetRootNodes(VerifiedAuthenticationToken verifiedUserToken)
        {
            if (verifiedUserToken == null)
            {
                return new TLAPIResponseRootNodes(TLAPIResult.InvalidToken);
            }

            try
            {
                lock (lockGetRootNodes)
                {
                    // The cache key is the user ID in "N" form, the same key that
                    // ClearInstancesInfoCacheForUser and SetDeviceSettings use.
                    var resultFromCache = (TLAPIResponseRootNodes)cache.Get(CacheObjects.UserAccesses, verifiedUserToken.UserID.ToString("N"));

                    if (resultFromCache != null)
                    {
                        return resultFromCache;
                    }

                    Dictionary<Guid, GeneralInstanceSharesResponseInstance> instanceNodeList =
                        new Dictionary<Guid, GeneralInstanceSharesResponseInstance>();

                    GeneralInstanceSharesResponse generalInstanceShareResponses =
                                         RootServerCommunicator.RequestGeneralSharesForUser(verifiedUserToken, InstanceID);

                    if (generalInstanceShareResponses != null)
                    {
                        if (generalInstanceShareResponses.Result.Equals(TLAPIResult.Success))
                        {
                            // For local access, this instance is added when the root server's list
                            // lacks it. The entry carries the machine name, current OS, online
                            // flag, owner details and running version.
                            if (verifiedUserToken.IsLocalAccess)
                            {
                                //LocalAccess?
                                var localRootNodeincluded =
                                    generalInstanceShareResponses.Instances.
                                    Any(i => i.InstanceID.Equals(InstanceID));

                                //Is this instance already included by the database?
                                if (!localRootNodeincluded)
                                {
                                    //No so we will add this information manually, cause we are the owner!

                                    generalInstanceShareResponses.Instances.Add(
                                        new GeneralInstanceSharesResponseInstance()
                                        {
                                            InstanceID = this.InstanceID,
                                            CustomInstanceName = SharedClasses.Helper.OSHelper.GetMachineName(),
                                            InstanceHostOS = SharedClasses.Helper.OSHelper.GetCurrentOS(),
                                            IsOnline = true,
                                            LastSeen = DateTime.Now,
                                            Owner = GetUserDetails(OwnerID),
                                            BaseServerVersion = GetApplicationVersion().Version,
                                        });
                                }
                            }

                            // Tracks owners already cached in this pass, so an owner of several
                            // instances is written to the Users cache once.
                            var loadedUsers = new List<Guid>();
                            foreach (var responseInstance in generalInstanceShareResponses.Instances)
                            {
                                // Dictionary.Add throws ArgumentException if the root server lists
                                // the same instance twice, and that exception is not caught by the
                                // catch below.
                                instanceNodeList.Add(responseInstance.InstanceID, responseInstance);

                                if (!responseInstance.InstanceID.Equals(InstanceID))
                                {
                                    // This instance's own entry is skipped, since the connection
                                    // manager only tracks remote instances.
                                    NetworkConnectionsManager.UpdateRemoteInstanceConnectionState(responseInstance.InstanceID,
                                            responseInstance.IsOnline);
                                }

                                if(responseInstance.Owner != null && !loadedUsers.Contains(responseInstance.Owner.UserID))
                                {
                                    loadedUsers.Add(responseInstance.Owner.UserID);
                                    String userIdAsString = responseInstance.Owner.UserID.ToString("N");
                                    UserTransportObj user = responseInstance.Owner;
                                    // Owner details cached here, with expiry argument 600, let
                                    // GetUserDetails skip a root-server call for these users.
                                    cache.Set(CacheObjects.Users, userIdAsString, user, 600);
                                }
                            }

                            var tlApiResponseRootNodes = new TLAPIResponseRootNodes(result: TLAPIResult.Success,
                                                                                    rootNodeList: instanceNodeList);
                            if (instanceNodeList != null)
                            {
                                // The result is cached with expiry argument 604800, far longer
                                // than the other entries set in this method. It is cleared early
                                // by ClearInstancesInfoCacheForUser when a reload push message
                                // arrives.
                                cache.Set(CacheObjects.UserAccesses, verifiedUserToken.UserID.ToString("N"),
                                          tlApiResponseRootNodes, 604800);
                            }

                            return tlApiResponseRootNodes;
                        }
                    }
                    if (generalInstanceShareResponses != null)
                    {
                        // A root answer other than Success is passed through with its message; no
                        // answer at all gives ConnectionUnavailable.
                        return new TLAPIResponseRootNodes(generalInstanceShareResponses.Result,
                            generalInstanceShareResponses.ErrorMessage);
                    }
                    return new TLAPIResponseRootNodes(TLAPIResult.ConnectionUnavailable, "Unable to get info from Server");
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException anywhere inside the block, for example from a response
                // without an instance list, is reported as RootServerUnavailable.
                return new TLAPIResponseRootNodes(TLAPIResult.RootServerUnavailable);
            }
        }

        /// <summary>
        /// Gets all shares for the specified instance.
        /// </summary>
        /// <param name="targetInstanceID">The target instance.</param>
        /// <param name="requestingUserAuthToken">The requesting user.</param>
        public TLAPIResponseShares GetAllShares(Guid targetInstanceID, BaseAuthenticationToken requestingUserAuthToken)
        {
            VerifiedAuthenticationToken verifiedToken = VerifyAuthenticationToken(requestingUserAuthToken);
            if (verifiedToken != null)
            {
                return GetAllShares(targetInstanceID, verifiedToken);
            }
            return new TLAPIResponseShares(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Gets all shares for the specified instance.
        /// </summary>
        /// <param name="targetInstanceId">The target instance.</param>
        /// <param name="verifiedToken">The currently logged in user.</param>
        public TLAPIResponseShares GetAllShares(Guid targetInstanceId, VerifiedAuthenticationToken verifiedToken)
        {
            if (verifiedToken != null)
            {
                if (targetInstanceId == InstanceID)
                {
                    if (SharesNode.AllowAccessToShares(verifiedToken, new StorageAccessProvider(this)))
                    {
                        Collection<Share> shareList = GetDataAccess(verifiedToken).SharesForAllUsers;

                        foreach (Share s in shareList)
                        {
                            // Each receiver not in the Users cache costs one root-server request,
                            // and each unknown receiver costs a second request for the
                            // unregistered-user lookup.
                            UserTransportObj userDetailsFromCurShare = GetUserDetails(s.UserID);

                            if (userDetailsFromCurShare != null)
                            {
                                s.UserName = userDetailsFromCurShare.UserName;
                                s.UserEmail = userDetailsFromCurShare.Email;
                            }
                            else
                            {
                                var response = GetUnassignedShareInfo(s.ID);
                                if (response != null)
                                {
                                    s.UserEmail = response.Email;
                                }
                            }
                        }

                        return new TLAPIResponseShares(TLAPIResult.Success, shareList);
                    }
                    return new TLAPIResponseShares(TLAPIResult.AccessDeniedAction);
                }

                return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                               verifiedToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                               tlApi.GetAllShares(remoteInstanceAccessToken));
            }
            return new TLAPIResponseShares(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Gets all shares for the specified instance.
        /// </summary>
        /// <param name="targetInstanceID">The target instance.</param>
        /// <param name="verifiedUserToken">The currently logged in user.</param>
        public TLAPIResponseFolderFileNode GetSharesAsFolderFileNodes(Guid targetInstanceID,
                                                                      VerifiedAuthenticationToken verifiedUserToken)
        {
            if (verifiedUserToken == null)
                return new TLAPIResponseFolderFileNode(TLAPIResult.InvalidToken);

            TLAPIResponseShares shares = GetAllShares(targetInstanceID, verifiedUserToken);

            if (shares.Result != TLAPIResult.Success)
            {
                return new TLAPIResponseFolderFileNode(shares.Result);
            }

            IEnumerable<Share> shareList = shares.ResultList;

            var nodesPath = new List<FolderFileNode>();
            foreach (Share share in shareList)
            {
                string nodePath = share.InstanceID + "/" + share.ID.ToString("N");
                var folderFileNode = new FolderFileNode(nodePath);

                // The document type label is translated into the user's language with the key
                // "Share".
                folderFileNode.DocTypeName = TranslationGetter.Get("Share", verifiedUserToken.UserLanguage);
                folderFileNode.IsDirectory = false;
                folderFileNode.FileSize = 0;
                folderFileNode.Permissions = share.Permissions;
                folderFileNode.Title = share.Name;
                folderFileNode.Type = FolderFileNode.FolderFileNodeType.Share;
                folderFileNode.ImagePreview = false;
                folderFileNode.UpdatedAt = new DateTime();

                nodesPath.Add(folderFileNode);
            }

            return new TLAPIResponseFolderFileNode(TLAPIResult.Success, string.Empty, nodesPath);
        }

        /// <summary>
        /// Returns a user's details. It reads the Users cache first, then asks the root server and
        /// caches the answer with expiry argument 30. If the root server returns nothing, an
        /// expired cache entry is returned when one exists. The result can still be null when the
        /// user has never been cached.
        /// </summary>
        public UserTransportObj GetUserDetails(Guid userId)
        {
            var userFromCache = (UserTransportObj)cache.Get(CacheObjects.Users, userId.ToString("N"));

            if (userFromCache == null)
            {
                userFromCache = RootServerCommunicator.RequestUserDetails(userId);
                if (userFromCache != null)
                {
                    cache.Set(CacheObjects.Users, userId.ToString("N"), userFromCache, 30);
                }
                else
                {
                    // Falling back to an expired entry keeps names and emails available while the
                    // root server cannot be reached.
                    userFromCache = (UserTransportObj)cache.GetExpired(CacheObjects.Users, userId.ToString("N"));
                }
            }


            return userFromCache;
        }

        /// <summary>
        /// Changes the user's display name on the root server. The email sent along comes from the
        /// cached or fetched user details and is empty when these are unknown. On success the Users
        /// cache entry is removed so the next GetUserDetails call fetches the new name.
        /// </summary>
        public TLAPIResponse SetUserName(BaseAuthenticationToken browserInstanceToken, string language, string userName)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                var userDetail = GetUserDetails(verifiedUserToken.UserID);

                string email = string.Empty;

                if (userDetail != null)
                {
                    email = userDetail.Email;
                }

                BaseRestResponse response = RootServerCommunicator.SetUserName(verifiedUserToken, language, userName, email);

                if (response == null)
                {
                    return new TLAPIResponse(TLAPIResult.ConnectionUnavailable);
                }

                if (response.Result == TLAPIResult.Success && userDetail != null)
                {
                    cache.Remove(CacheObjects.Users, userDetail.UserID.ToString("N"));
                }

                return new TLAPIResponse(response.Result);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Changes the password on the root server. Both the verified token and the user ID carried
        /// by the original token are sent along with the old and new passwords.
        /// </summary>
        public TLAPIResponse SetPassword(BaseAuthenticationToken browserInstanceToken, string oldPassword, string newPassword)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                BaseRestResponse response = RootServerCommunicator.SetPassword(verifiedUserToken, browserInstanceToken.UserID,
                                                     oldPassword, newPassword);

                if (response == null)
                {
                    return new TLAPIResponse(TLAPIResult.ConnectionUnavailable);
                }

                return new TLAPIResponse(response.Result);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Static and unauthenticated: asks the root server to reset the password of the given
        /// email, and maps no answer to ConnectionUnavailable.
        /// </summary>
        public static TLAPIResponse ResetUserPassword(string emailAddress)
        {
            BaseRestResponse response = RootServerCommunicator.ResetPassword(emailAddress);

            if (response == null)
            {
                return new TLAPIResponse(TLAPIResult.ConnectionUnavailable);
            }

            return new TLAPIResponse(response.Result);
        }

        #region IDisposable Interface Implementation

        /// <summary>
        /// Releases everything only once. When disposing is true it stops router connections, then
        /// disposes the connection manager, the cache, the listener and every DataAccess object,
        /// and clears the dictionary. The disposed flag and the cryptor reference are reset in both
        /// cases.
        /// </summary>
        protected virtual void Dispose(
             bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Router connections are stopped before the manager is disposed, so no push
                    // message arrives after teardown has begun. The manager is assumed to exist
                    // here, which the constructor ensures.
                    NetworkConnectionsManager.StopRouterConnections();

                    if (this.NetworkConnectionsManager != null)
                    {
                        this.NetworkConnectionsManager.Dispose();
                    }
                    NetworkConnectionsManager = null;


                    if (cache != null)
                    {
                        cache.Dispose();
                    }
                    cache = null;

                    if (transportLayerServer != null)
                    {
                        Logging.LogInfo("Stopping TLServer TCP listener.");
                        transportLayerServer.Dispose();
                    }
                    transportLayerServer = null;

                    // Each cached DataAccess is disposed before the dictionary is cleared, since
                    // the dictionary is their only owner.
                    foreach (DataAccess obj in dataAccessObjects.Values)
                    {
                        obj.Dispose();
                    }
                    dataAccessObjects.Clear();
                }
                disposed = true;
                _rsaCryptor = null;
            }
        }

        /// <summary>
        /// Implementation of IDisposable.
        /// <remarks>Calls <see cref="Dispose(bool)"/> </remarks>
        /// </summary>
        public void Dispose()
        {
            // Public entry for callers; it runs the full managed teardown.
            Dispose(true);

            // Tell the system that the finalize method doesn't need
            // to be called since Dispose has already done the
            // necessary cleanup.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Interface Implementation

        /// <summary>
        /// If a shared has been set for an unregistered user, we need to call this method
        /// after login or user discovery. This method corrects the currentUser id for shared=target
        /// if the share belongs to this user. It will not update the permissions as long as the
        /// software is not ready for this. Lets assume we share with the permissions set to read
        /// only...
        /// </summary>
        /// <param name="shareIdToUpdate"></param>
        /// <returns></returns>
        internal bool UpdateUnassignedShare(Guid shareIdToUpdate)
        {
            if (instanceDataAccessSystem.WasShareAssigned(shareIdToUpdate))
            {
                return true;
            }

            var response = RootServerCommunicator.GetShareForUnregisteredUser(shareIdToUpdate);

            if (response != null)
            {
                if (!response.AssignedTo.Equals(Guid.Empty) && response.InstanceId.Equals(InstanceID)
                    && instanceDataAccessSystem.SetReceiverForUnassignedShare(shareIdToUpdate, response.AssignedTo))
                {
                    // The receiver's shares may be cached from before, without this one.
                    cache.Remove(CacheObjects.ShareForUser, InstanceID.ToString("N") + "_" + response.AssignedTo.ToString("N"));
                    cache.Remove(CacheObjects.ShareExistsForUser, InstanceID.ToString("N") + "_" + response.AssignedTo.ToString("N"));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the email address of an unregistered user.
        /// </summary>
        /// <param name="shareId">The share id of the unregistered user's share.</param>
        public static ShareForUnregisteredUserResponse GetUnassignedShareInfo(Guid shareId)
        {
            var response = RootServerCommunicator.GetShareForUnregisteredUser(shareId);
            return response;
        }

        /// <summary>
        /// Creates a new share for either existing users or users who can then register with the specified email.
        /// </summary>
        /// <param name="nodePath">The path of a photo/folder/file we want to share.</param>
        /// <param name="shareReceiverEmails">The email addresses of the users to share the file with</param>
        /// <param name="authToken">The share sender.</param>
        /// <param name="access">Access to grant.</param>
        public TLAPIResponseCreateShares CreateShare(string nodePath, string[] shareReceiverEmails,
                                                    BaseAuthenticationToken authToken, StorageAccessPermissions access)
        {
            VerifiedAuthenticationToken shareSender = VerifyAuthenticationToken(authToken);

            if (shareSender == null)
            {
                return new TLAPIResponseCreateShares(TLAPIResult.InvalidToken);
            }

            StorageNode sourceNode = GetStorageAccessProvider(nodePath, shareSender);
            if (sourceNode == null)
            {
                return new TLAPIResponseCreateShares(TLAPIResult.AccessDenied, string.Empty);
            }

            return sourceNode.CreateShare(shareReceiverEmails, access);
        }

        /// <summary>
        /// Change the StorageAccessPermissions of a share.
        /// </summary>
        /// <param name="targetInstanceId">Id of the instance where the share is on. Forward this request if targetInstanceId != local InstanceId</param>
        /// <param name="targetShareId">Id of the share, which StorageAccessPermissions should be changed.</param>
        /// <param name="access">StorageAccessPermissions of the new Share</param>
        /// <param name="authToken">Token of the user who want to update this share</param>
        public TLAPIResponse ChangeShare(Guid targetInstanceId,
                                         Guid targetShareId, StorageAccessPermissions access,
                                         BaseAuthenticationToken authToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(authToken);

            if (verifiedUserToken != null)
            {
                if (targetInstanceId == InstanceID)
                {
                    DataAccess da = GetDataAccess(verifiedUserToken);
                    Share share = da.GetShare(targetShareId);

                    if (share != null)
                    {
                        bool success = da.ChangeShare(targetShareId, share.UserID, access);
                        if (success)
                        {
                            return new TLAPIResponse(TLAPIResult.Success);
                        }
                    }
                    return new TLAPIResponse(TLAPIResult.ShareNotFound);
                }
                return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                         verifiedUserToken,
                                                                         (tlApi, remoteInstanceAccessToken) =>
                                                                         tlApi.ChangeShare(
                                                                                 remoteInstanceAccessToken,
                                                                                 targetInstanceId,
                                                                                 targetShareId, access));
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Save the visibility of this instance locally and on root server.
        /// </summary>
        /// <param name="instanceId">Targeted instance.</param>
        /// <param name="deviceName"></param>
        /// <param name="hideWhenOffline"></param>
        /// <param name="photoIndexer"></param>
        /// <param name="deleteDatabase"></param>
        /// <returns></returns>
        public TLAPIResponse SetDeviceSettings(Guid instanceId,
                                               string deviceName, bool hideWhenOffline,
                                               DeviceSetting photoIndexer, bool deleteDatabase,
                                               BaseAuthenticationToken browserInstanceToken)
        {
            var verifiedUserToken = VerifyAuthenticationToken(browserInstanceToken);

            if (verifiedUserToken != null)
            {
                TLAPIResult resultRootSettings = TLAPIResult.AccessDenied;
                TLAPIResult resultPhotoIndexerSetting = TLAPIResult.NotChanged;
                TLAPIResult resultDeletePhotoIndexerData = TLAPIResult.NotChanged;

                if (RootServerCommunicator.SetDeviceSettings(verifiedUserToken, instanceId, deviceName, hideWhenOffline))
                {
                    // Patching the cached list avoids waiting for the next root-server refresh
                    // before the new name shows up.
                    var response = (TLAPIResponseRootNodes)cache.Get(CacheObjects.UserAccesses, verifiedUserToken.UserID.ToString("N"));

                    if (response != null)
                    {
                        GeneralInstanceSharesResponseInstance targetInstance;
                        if (response.RootNodeList.TryGetValue(instanceId, out targetInstance))
                        {
                            targetInstance.CustomInstanceName = deviceName;

                            if (hideWhenOffline)
                            {
                                if (!targetInstance.IsOnline)
                                {
                                    response.RootNodeList.Remove(targetInstance.InstanceID);
                                }
                            }
                        }

                        cache.Set(CacheObjects.UserAccesses, verifiedUserToken.UserID.ToString("N"), response, 604800);
                    }

                    resultRootSettings = TLAPIResult.Success;
                }
                else
                {
                    Logging.LogError("RootServerCommunicator.SetDeviceSettings failed.");
                }


                // The indexer setting is applied only when the value is none of Enable, Disable
                // and NotSet; for those three, both indexer results stay NotChanged and
                // deleteDatabase is not acted on.
                if ((photoIndexer != DeviceSetting.Enable) && (photoIndexer != DeviceSetting.Disable) && (photoIndexer != DeviceSetting.NotSet))
                {
                    TLAPIResponse response2 = this.SetInstancePhotoIndexerSetting(instanceId, browserInstanceToken, photoIndexer);
                    if (response2 != null)
                    {
                        resultPhotoIndexerSetting = response2.Result;

                        if (deleteDatabase)
                        {
                            // The data is erased only after a non-null answer to the setting
                            // change, regardless of that answer's Result.
                            resultDeletePhotoIndexerData = this.ErasePhotoIndexerData(instanceId, browserInstanceToken).Result;
                        }
                    }
                }

                TLAPIResult resultFinal = TLAPIResult.AccessDenied;

                if (resultRootSettings == TLAPIResult.Success)
                {
                    if (resultPhotoIndexerSetting == TLAPIResult.Success ||
                        resultPhotoIndexerSetting == TLAPIResult.NotChanged)
                    {
                        if (resultDeletePhotoIndexerData == TLAPIResult.Success ||
                            resultDeletePhotoIndexerData == TLAPIResult.NotChanged)
                        {
                            resultFinal = TLAPIResult.Success;
                        }
                    }
                }

                return new TLAPIResponse(resultFinal);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Get general visibility settings on the instance database.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="browserInstanceToken"></param>
        /// <returns></returns>
        public TLAPIResponseDeviceSettings GetDeviceSettings(Guid instanceId, BaseAuthenticationToken browserInstanceToken)
        {
            var verifiedUserToken = VerifyAuthenticationToken(browserInstanceToken);

            if (verifiedUserToken != null)
            {
                var settings = RootServerCommunicator.GetDeviceSettings(verifiedUserToken, instanceId);

                if (settings != null)
                {
                    if (settings.Result == TLAPIResult.Success ||
                        settings.Result == TLAPIResult.NotChanged)
                    {
                        DeviceSetting photoIndexer = DeviceSetting.Enable;
                        TLAPIResponseDeviceSetting response = GetInstancePhotoIndexerSetting(instanceId, browserInstanceToken);
                        if (response != null)
                        {
                            photoIndexer = response.Setting;
                        }

                        return new TLAPIResponseDeviceSettings(
                            TLAPIResult.Success,
                            settings.InstanceName,
                            photoIndexer,
                            settings.InstanceHiddenWhenOffline);
                    }



                    Logging.LogError("GetDeviceSettings result was: " + settings.Result);
                    return new TLAPIResponseDeviceSettings(settings.Result);
                }
                return new TLAPIResponseDeviceSettings(TLAPIResult.ConnectionUnavailable);
            }
            return new TLAPIResponseDeviceSettings(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Obtains enable or not enable
        /// </summary>
        /// <param name="targetInstanceId"></param>
        /// <param name="browserInstanceToken"></param>
        /// <returns></returns>
        public TLAPIResponseDeviceSetting GetInstancePhotoIndexerSetting(Guid targetInstanceId, BaseAuthenticationToken browserInstanceToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                if (InstanceID == targetInstanceId)
                {
                    if (ServerSingleton.Instance.Components.Cameraroll != null)
                    {
                        var enablePhotoIndexing = DeviceSetting.Enable;

                        if (verifiedUserToken.UserID == this.OwnerID || this.GetDataAccess(verifiedUserToken).InstanceShareExists())
                        {
                            enablePhotoIndexing = ServerSingleton.Instance.Components.Cameraroll.GetIndexerSetting();
                        }

                        return new TLAPIResponseDeviceSetting(TLAPIResult.Success, enablePhotoIndexing);
                    }
                    return new TLAPIResponseDeviceSetting(TLAPIResult.ComponentNotLoaded, DeviceSetting.Enable);
                }
                return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                                       tlApi.GetPhotoIndexerSetting(
                                                                                               remoteInstanceAccessToken,
                                                                                               targetInstanceId));
            }
            return new TLAPIResponseDeviceSetting(TLAPIResult.InvalidToken, DeviceSetting.Enable);
        }

        /// <summary>
        /// Triggers photo indexer object of the server component class to change its setting
        /// </summary>
        /// <param name="targetInstanceId"></param>
        /// <param name="browserInstanceToken"></param>
        /// <param name="photoIndexer"></param>
        /// <returns></returns>
        public TLAPIResponse SetInstancePhotoIndexerSetting(Guid targetInstanceId,
                                                            BaseAuthenticationToken browserInstanceToken,
                                                            DeviceSetting photoIndexer)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                if (InstanceID == targetInstanceId)
                {
                    if (ServerSingleton.Instance.Components.Cameraroll != null)
                    {
                        if (verifiedUserToken.UserID == this.OwnerID || this.GetDataAccess(verifiedUserToken).InstanceShareExists())
                        {
                            if (ServerSingleton.Instance.Components.Cameraroll.SetIndexerSetting(photoIndexer, InstanceID))
                            {
                                return new TLAPIResponse(TLAPIResult.Success);
                            }
                        }
                        return new TLAPIResponse(TLAPIResult.NotChanged);
                    }
                }
                else
                {
                    return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                               tlApi.SetPhotoIndexerSetting(
                                                                                       remoteInstanceAccessToken,
                                                                                       targetInstanceId,
                                                                                       photoIndexer));
                }
                return new TLAPIResponse(TLAPIResult.AccessDenied);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Erase all data of the photo indexer component
        /// </summary>
        public TLAPIResponse ErasePhotoIndexerData(Guid targetInstanceId, BaseAuthenticationToken browserInstanceToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                if (InstanceID == targetInstanceId)
                {
                    if (ServerSingleton.Instance.Components.Cameraroll != null)
                    {
                        //Also clear image cache
                        ImageCache.ClearImageCache();

                        return ServerSingleton.Instance.Components.Cameraroll.ErasePhotoIndexerData();
                    }
                }
                else
                {
                    return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                               verifiedUserToken,
                                                                               (tlApi, remoteInstanceAccessToken) =>
                                                                               tlApi.ErasePhotoIndexerData(
                                                                                       remoteInstanceAccessToken,
                                                                                       targetInstanceId));
                }
                return new TLAPIResponse(TLAPIResult.AccessDenied);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Asks the root server to wake the given instance for the verified user and wraps the
        /// returned result.
        /// </summary>
        public TLAPIResponse WakeInstance(Guid instanceID, BaseAuthenticationToken browserInstanceToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = this.VerifyAuthenticationToken(browserInstanceToken);
            if (verifiedUserToken != null)
            {
                return new TLAPIResponse(RootServerCommunicator.WakeInstance(verifiedUserToken, instanceID, verifiedUserToken.UserID));
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Removes a given share from all users.
        /// </summary>
        /// <param name="targetInstanceId">The target instance.</param>
        /// <param name="shareId"></param>
        /// <param name="userAuthToken">The user sending the share removal request.</param>
        public TLAPIResponse RemoveShare(Guid targetInstanceId, Guid shareId,
                                         BaseAuthenticationToken userAuthToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(userAuthToken);

            if (verifiedUserToken != null)
            {
                if (targetInstanceId == InstanceID)
                {
                    return RemoveLocalShare(shareId, userAuthToken);
                }
                return CallOnRemoteInstanceIfConnected(targetInstanceId,
                                                                         verifiedUserToken,
                                                                         (tlApi, remoteInstanceAccessToken) =>
                                                                         tlApi.RemoveShare(remoteInstanceAccessToken,
                                                                                           shareId));
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Removes a given share from all users.
        /// </summary>
        public TLAPIResponse RemoveLocalShare(Guid shareId,
                                              BaseAuthenticationToken userAuthToken)
        {
            VerifiedAuthenticationToken verifiedUserToken = VerifyAuthenticationToken(userAuthToken);

            if (verifiedUserToken != null)
            {
                return RemoveLocalShare(shareId, verifiedUserToken);
            }
            return new TLAPIResponse(TLAPIResult.InvalidToken);
        }

        /// <summary>
        /// Removes a given share from all users.
        /// </summary>
        public TLAPIResponse RemoveLocalShare(Guid shareId,
                                              VerifiedAuthenticationToken verifiedUserToken)
        {
            DataAccess da = GetDataAccess(verifiedUserToken);
            Share share = da.GetShare(shareId);
            if (share == null)
            {
                return new TLAPIResponse(TLAPIResult.InvalidData, "No such share exists on the device.");
            }

            if (share.UserID != OwnerID)
            {
                Collection<Share> shares = da.GetSharesForUser(share.UserID);

                if ((shares != null) && shares.Count <= 1)
                {
                    RootServerCommunicator.RequestRemoveGeneralAccessToInstance(this.InstanceID, this.InstanceSecret, share.UserID);
                }
            }

            if (!da.RemoveShare(shareId, share.UserID))
            {
                return new TLAPIResponse(TLAPIResult.ShareNotFound, "Unable to remove the share from the database.");
            }

            return new TLAPIResponse(TLAPIResult.Success);
        }

        /// <summary>
        /// Shortcut for callers without a sending instance; Guid.Empty is recorded instead.
        /// </summary>
        BaseAuthenticationToken FillUpThirdPartyToken(BaseAuthenticationToken authToken, String path)
        {
            return FillUpThirdPartyToken(authToken, path, Guid.Empty);
        }

        /// <summary>
        /// Only a RemoteInstanceAccessToken whose Type is ThirdParty is wrapped into a
        /// ThirdPartyInstanceAccessToken carrying the path and sending instance. The ThirdParty
        /// branch of VerifyAuthenticationToken reads both of these. Every other token is returned
        /// unchanged.
        /// </summary>
        BaseAuthenticationToken FillUpThirdPartyToken(BaseAuthenticationToken authToken, String path, Guid sendingInstanceId)
        {
            if (authToken is RemoteInstanceAccessToken && authToken.Type == TokenType.ThirdParty)
            {
                var token = authToken as RemoteInstanceAccessToken;
                var ipToken = new ThirdPartyInstanceAccessToken(token, path, sendingInstanceId);
                return ipToken;
            }
            return authToken;
        }
    }
}
