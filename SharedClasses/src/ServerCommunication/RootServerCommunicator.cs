/*
 * Wraps calls to the root coordination server as static methods, each building a request object
 * and sending it through one shared IServerCommunicator whose base URL the static constructor
 * fixes. Several lookups (instance details, LAN instances by IP, user details by email,
 * third-party token checks and RSA public keys) sit behind the shared ICoreCache. Most of them
 * first read the cache without a lock, then read it again and fetch from the network under a
 * per-family lock, and they store only successful results. Writes that change cached data drop or
 * refill the matching entries, and two updates run fire-and-forget on the thread pool. Failures
 * surface as null, false, Guid.Empty, a failed response object or a result code rather than as
 * exceptions raised by this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SharedClasses.Defines;

using SharedClasses.Authentication;
using SharedClasses.Models;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.Router;
using SharedClasses.RestTransportObjects.APIv1.Instance;
using SharedClasses.RestTransportObjects.APIv1.Auth;
using SharedClasses.RestTransportObjects.APIv1.Share;

using SharedClasses.RestTransportObjects;
using SharedClasses.Helper;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;

namespace SharedClasses.ServerCommunication
{
    public static class RootServerCommunicator
    {
        /// <summary>
        /// Shared cache for all lookups below; entries are grouped by a CacheObjects family plus a
        /// string key, and each Set passes a lifetime number as its last argument, whose unit
        /// ICoreCache defines.
        /// </summary>
        private static ICoreCache cache;
        /// <summary>
        /// There is one lock object per cached lookup family. Each is held across the network call
        /// of a cache miss, so concurrent misses in the same family wait in turn, even for
        /// different keys. The waiting threads then find the newly stored entry.
        /// </summary>
        private static object requestUserIndependentInstanceDetailsLock = new object();
        private static object requestUserDependentInstanceDetailsLock = new object();
        private static object lockGetInstancesByIP = new object();
        private static object userDetailsByMailLock = new object();
        private static object verifyThirdPartyAccessTokenLock = new object();
        private static object lockGetInstanceRSAPublicKey = new object();
        private static IServerCommunicator serverCommunicator;

        /// <summary>
        /// Runs once, before any member of the class is first used, so the Resolver must already
        /// have ICoreCache and IServerCommunicator registered by then. If this throws, the type
        /// initializer fails and every later use of the class fails as well.
        /// </summary>
        static RootServerCommunicator()
        {
            cache = Resolver.Resolve<ICoreCache>();
            serverCommunicator = Resolver.Resolve<IServerCommunicator>();
            serverCommunicator.BaseUrl = RootAPIHost + "/root/";
            Logging.LogDebug("RootServerCommunicator Url base: " + serverCommunicator.BaseUrl);
        }

        /// <summary>
        /// The environment is read on each access, but only the constructor reads this property, so
        /// changing the variable after startup does not change the base URL.
        /// </summary>
        private static string RootAPIHost
        {
            get
            {
                // The setting ROOT_SERVER_URL points the app at another root server.
                return Environment.GetEnvironmentVariable("ROOT_SERVER_URL") ?? "https://root.coordination-service.example";
            }
        }

        /// <summary>
        /// Sends the new instance's ID, secret, owner and RSA public key and returns the raw
        /// response, which may be null; nothing is cached.
        /// </summary>
        public static BaseRestResponse RequestInstanceCreation(Guid instanceID, string instanceSecret, Guid ownerUserID, string instanceName, OSType osType, byte[] rsaPublicKey)
        {
            CreateInstanceRequest createInstanceReq = new CreateInstanceRequest(instanceID, instanceSecret, ownerUserID, instanceName, osType, rsaPublicKey);
            return serverCommunicator.ExecutePost<BaseRestResponse>(createInstanceReq);
        }

        public static bool CreateShareForUnregisteredUser(VerifiedAuthenticationToken authToken, string Email, string ShareName, Guid ShareId, Guid InstanceId, Guid CreatedByUserId)
        {
            // The third argument is passed as an empty string. The result is true only when a
            // response arrives and reports Success.
            var req = new CreateShareForUnregisteredUserRequest(authToken, InstanceId, string.Empty, Email, ShareName, ShareId, CreatedByUserId);

            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);
            return (response != null && response.Success);
        }

        public static string RequestRouterIp(Guid instanceID)
        {
            // Guid.Empty as the user ID asks for the user-independent view, the same request
            // RequestUserIndependentInstanceDetails makes. This method, however, always goes to
            // the server and returns null for any failure.
            var req = new InstanceDetailsRequest(instanceID, Guid.Empty);

            var response = serverCommunicator.ExecutePost<GetInstanceResponse>(req);
            if (response != null && response.Success && response.Instance != null)
            {
                return response.Instance.RouterAddress;
            }

            return null;
        }

        public static GetInstanceResponse RequestUserIndependentInstanceDetails(Guid instanceID)
        {
            // The first read happens without the lock, so cache hits do not wait on it; the key is
            // the instance ID in the default hyphenated Guid format.
            var cachedResponse = (GetInstanceResponse)cache.Get(CacheObjects.SC_USERINDEPENDENT_INSTANCEINFO, instanceID.ToString());
            if (cachedResponse == null)
            {
                lock (requestUserIndependentInstanceDetailsLock)
                {
                    // Re-reading under the lock means a thread that waited while another fetched
                    // this instance finds the entry here and skips a second request.
                    cachedResponse = (GetInstanceResponse)cache.Get(CacheObjects.SC_USERINDEPENDENT_INSTANCEINFO, instanceID.ToString());
                    if (cachedResponse == null)
                    {
                        InstanceDetailsRequest req = new InstanceDetailsRequest(instanceID, Guid.Empty);

                        // A failed response is returned to the caller but not stored, so the next
                        // call retries the server; a null response comes back as null.
                        cachedResponse = serverCommunicator.ExecutePost<GetInstanceResponse>(req);
                        if (cachedResponse != null && cachedResponse.Success)
                        {
                            cache.Set(CacheObjects.SC_USERINDEPENDENT_INSTANCEINFO, instanceID.ToString(), cachedResponse, 360);
                        }
                    }
                }
            }

            return cachedResponse;
        }

        public static GetInstanceResponse RequestInstanceDetails(Guid instanceID, Guid userID)
        {
            // An empty user ID means no user context, so the shared per-instance cache entry
            // serves it.
            if (userID.Equals(Guid.Empty))
            {
                return RequestUserIndependentInstanceDetails(instanceID);
            }

            // The key joins the two Guids without a separator. Both print as fixed 36-character
            // strings, so distinct pairs give distinct keys: user A with instance B differs from
            // user B with instance A.
            var cachedResponse = (GetInstanceResponse)cache.Get(CacheObjects.SC_USERDEPENDENT_INSTANCEINFO, userID.ToString() + instanceID.ToString());
            if (cachedResponse == null)
            {
                lock (requestUserDependentInstanceDetailsLock)
                {
                    cachedResponse = (GetInstanceResponse)cache.Get(CacheObjects.SC_USERDEPENDENT_INSTANCEINFO, userID.ToString() + instanceID.ToString());
                    if (cachedResponse == null)
                    {
                        InstanceDetailsRequest req = new InstanceDetailsRequest(instanceID, userID);

                        cachedResponse = serverCommunicator.ExecutePost<GetInstanceResponse>(req);
                        // Same store-only-on-success rule as the user-independent lookup; an entry
                        // cached for one user is never returned for another.
                        if (cachedResponse != null && cachedResponse.Success)
                        {
                            cache.Set(CacheObjects.SC_USERDEPENDENT_INSTANCEINFO, userID.ToString() + instanceID.ToString(), cachedResponse, 360);
                        }
                    }
                }
            }

            return cachedResponse;
        }

        public static Dictionary<Guid, string> InstancesByIP()
        {
            // A single fixed key holds the whole instance-to-IP map, so one server call refreshes
            // it for all instances at once.
            var cachedResponse = (Dictionary<Guid, string>)cache.Get(CacheObjects.LAN_INSTANCES, "LOCALIPS");
            if (cachedResponse == null)
            {
                lock (lockGetInstancesByIP)
                {
                    cachedResponse = (Dictionary<Guid, string>)cache.Get(CacheObjects.LAN_INSTANCES, "LOCALIPS");
                    if (cachedResponse == null)
                    {
                        GetInstancesByIPRequest req = new GetInstancesByIPRequest();

                        // This is a GET, unlike the instance lookups. On failure the method
                        // returns null rather than the failed response.
                        InstancesByIPResponse res = serverCommunicator.ExecuteGet<InstancesByIPResponse>(req);
                        if (res != null && res.Success)
                        {
                            cachedResponse = res.LocalIPByInstanceID;
                            // A successful response with no map is not cached and yields null, so
                            // callers get null both for failure and for a missing map.
                            if (cachedResponse != null)
                            {
                                // Its lifetime of 30 is much shorter than the 360 used for
                                // instance details, so this map is fetched again more often.
                                cache.Set(CacheObjects.LAN_INSTANCES, "LOCALIPS", cachedResponse, 30);
                            }
                        }
                    }
                }
            }

            return cachedResponse;
        }

        public static ShareForUnregisteredUserResponse GetShareForUnregisteredUser(Guid ShareId)
        {
            // No auth token is sent; the share ID alone identifies the request.
            var req = new GetShareForUnregisteredUserRequest(ShareId);
            return serverCommunicator.ExecutePost<ShareForUnregisteredUserResponse>(req);
        }

        public static DeviceSettingsResponse GetDeviceSettings(VerifiedAuthenticationToken authToken, Guid instanceID)
        {
            var req = new GetDeviceSettingsRequest(authToken, instanceID);

            // Returned as received, possibly null or unsuccessful.
            var response = serverCommunicator.ExecuteGet<DeviceSettingsResponse>(req);

            return response;
        }

        public static bool SetDeviceSettings(VerifiedAuthenticationToken authToken, Guid instanceID, string newInstanceName, bool hideInstanceWhenOffline)
        {
            // The user ID is read from authToken, so a null token throws here before any request
            // is sent.
            var req = new SetDeviceSettingsRequest(authToken, instanceID, authToken.UserID, newInstanceName, hideInstanceWhenOffline);

            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);

            // Success is judged by Result equal to SUCCESS rather than by the Success flag the
            // other boolean methods here use.
            return response != null && response.Result == TLAPIResult.SUCCESS;
        }

        public static TLAPIResult WakeInstance(VerifiedAuthenticationToken authToken, Guid instanceID, Guid userID)
        {
            var request = new WakeInstanceRequest(authToken, instanceID, userID);
            var response = serverCommunicator.ExecutePost<BaseRestResponse>(request);

            if (response != null)
            {
                return response.Result;
            }

            // A missing response is reported as NETWORK_ERROR, so callers always get a result
            // code; otherwise the server's code passes through unchanged.
            return TLAPIResult.NETWORK_ERROR;
        }

        public static VerifiedAuthenticationToken RequestLocalInstanceAccessToken(BrowserInstanceToken userBrowserInstanceToken, Guid ownInstanceID, string ownInstanceSecret)
        {
            Logging.LogDebug("RequestLocalInstanceAccessToken: InstanceId " + ownInstanceID);
            // The instance identifies itself with its own ID and secret while forwarding the
            // browser-instance token it received from the user.
            LocalInstanceAccessTokenRequest req = new LocalInstanceAccessTokenRequest(ownInstanceID, ownInstanceSecret, userBrowserInstanceToken);

            var response = serverCommunicator.ExecutePost<LocalInstanceAccessTokenResponse>(req);
            if (response != null && response.Result == TLAPIResult.SUCCESS)
            {
                Logging.LogDebug("RequestLocalInstanceAccessToken success");
                return response.LocalAuthenticationToken;
            }

            // Logging separates a server-reported failure (warnings with the result and optional
            // message) from no response at all (an error); both return null.
            if (response != null)
            {
                Logging.LogWarning("RequestLocalInstanceAccessToken failed with result " + response.Result);
                if (!String.IsNullOrEmpty(response.ErrorMessage))
                {
                    Logging.LogWarning("RequestLocalInstanceAccessToken failed with message " + response.ErrorMessage);
                }
            }
            else
            {
                Logging.LogError("RequestLocalInstanceAccessToken failed: response is null");
            }

            return null;
        }

        public static RemoteInstanceTokenResponse RequestRemoteInstanceAccessToken(VerifiedAuthenticationToken userInstanceAccessToken, Guid destinationInstanceID, Guid ownInstanceID, string ownInstanceSecret, Guid thirdPartyInstanceID, string targetPath, List<string> destinationPaths)
        {
            // A null user token skips the request entirely and returns null without logging.
            if (userInstanceAccessToken != null)
            {
                RemoteInstanceTokenRequest req = new RemoteInstanceTokenRequest(ownInstanceID, ownInstanceSecret, destinationInstanceID, thirdPartyInstanceID, userInstanceAccessToken.StringRepresentation, userInstanceAccessToken.UserID, targetPath, destinationPaths);

                var response = serverCommunicator.ExecutePost<RemoteInstanceTokenResponse>(req);
                if (response != null && response.Result == TLAPIResult.SUCCESS)
                {
                    // On success the language of the user's token is written onto the returned
                    // InstanceAccessToken, modifying the response object before the whole response
                    // is handed back.
                    response.InstanceAccessToken.UserLanguage = userInstanceAccessToken.UserLanguage;
                    return response;
                }
                else
                {
                    if (response == null)
                    {
                        Logging.LogError("RequestRemoteInstanceAccessToken failed: response was null");
                    }
                    else
                    {
                        Logging.LogError("RequestRemoteInstanceAccessToken failed: Result was " + response.Result);

                        if (!String.IsNullOrEmpty(response.ErrorMessage))
                        {
                            Logging.LogError("RequestRemoteInstanceAccessToken failed: " + response.ErrorMessage);
                        }
                    }
                }
            }

            return null;
        }

        public static BaseRestResponse SetUserName(VerifiedAuthenticationToken userToken, string language, string userName, string email)
        {
            // The email is not sent to the server. It serves only as the cache key for dropping
            // that user's cached details after a successful update, so the next
            // RequestUserDetails(email) fetches the new name.
            var req = new UpdateUserDetailsRequest(userToken, language, userName);

            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);
            if (response != null && response.Success)
            {
                cache.Remove(CacheObjects.USERDETAILS_BYEMAIL, email);
            }

            return response;
        }

        public static BaseRestResponse SetPassword(VerifiedAuthenticationToken authToken, Guid userId, string oldPassword, string newPassword)
        {
            var req = new UpdateUserPasswordRequest(authToken, userId, oldPassword, newPassword);

            // Returned as received; no cached entry is touched.
            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);

            return response;
        }

        public static BaseRestResponse ResetPassword(string emailAddress)
        {
            var req = new ResetPasswordRequest(emailAddress);

            // Only the address is sent and the raw response returned, which may be null.
            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);

            return response;
        }

        public static RegisterNewUserResponse RequestNewUserCreation(User user, string password)
        {
            // Only e-mail, language and user name are taken from the User object, together with
            // the separate password.
            var req = new RegisterNewUserRequest(user.EMail, password, user.Language, user.UserName);

            var response = serverCommunicator.ExecutePost<RegisterNewUserResponse>(req);

            return response;
        }

        public static BaseRestResponse TakeOverInstance(VerifiedAuthenticationToken authToken, Guid instanceID, string instanceSecret, Guid ownerUserID)
        {
            var req = new TakeOverInstanceRequest(authToken, instanceID, instanceSecret, ownerUserID);

            var response = serverCommunicator.ExecutePost<BaseRestResponse>(req);

            return response;
        }

        public static AuthenticateUserResponse AuthenticateUser(Guid instanceID, string email, string password)
        {
            var request = new AuthenticateUserRequest(instanceID, email, password);
            // The raw response is returned; AuthenticateUserOnInstance reduces it to the token
            // pair.
            var response = serverCommunicator.ExecutePost<AuthenticateUserResponse>(request);

            return response;
        }

        public static GlobalAuthenticationTokenPair AuthenticateUserOnInstance(Guid instanceID, string email, string password)
        {
            // Null stands for any failure, whether no response or an unsuccessful one.
            var response = AuthenticateUser(instanceID, email, password);
            if (response != null && response.Success)
            {
                return response.TokenPair;
            }

            return null;
        }

        public static AuthenticateUserResponse LoginWithGoogleOAuth2Code(string code, string userLanguage, Guid instanceID)
        {
            var request = new SignInWithGoogleOAuth2CodeRequest(code, userLanguage, instanceID);
            var response = serverCommunicator.ExecutePost<AuthenticateUserResponse>(request);

            // Unlike AuthenticateUser, an unsuccessful sign-in returns null, so the server's error
            // detail is not passed on.
            if (response != null && response.Success)
            {
                return response;
            }

            return null;
        }

        public static UserTransportObj RequestUserDetails(Guid userID)
        {
            // Lookups by user ID bypass the cache; only the email overload caches.
            var request = new GetUserDetailsByUserIDRequest(userID);
            var response = serverCommunicator.ExecutePost<RequestUserDetailsResponse>(request);

            if (response != null && response.Success)
            {
                return response.UserDetails;
            }

            return null;
        }

        public static UserTransportObj RequestUserDetails(string email)
        {
            // The email string is the cache key exactly as passed. RequestGeneralSharesForUser
            // also fills this family from share owners, and SetUserName clears entries in it.
            var userDependentCachedData = (UserTransportObj)cache.Get(CacheObjects.USERDETAILS_BYEMAIL, email);
            if (userDependentCachedData == null)
            {
                lock (userDetailsByMailLock)
                {
                    userDependentCachedData = (UserTransportObj)cache.Get(CacheObjects.USERDETAILS_BYEMAIL, email);
                    if (userDependentCachedData == null)
                    {
                        GetUserDetailsByEmailRequest req = new GetUserDetailsByEmailRequest(email);

                        RequestUserDetailsResponse res = serverCommunicator.ExecutePost<RequestUserDetailsResponse>(req);
                        if (res != null && res.Success)
                        {
                            userDependentCachedData = res.UserDetails;

                            // The lifetime here is 30, while entries written from share owners get
                            // 600.
                            cache.Set(CacheObjects.USERDETAILS_BYEMAIL, email, userDependentCachedData, 30);
                        }
                    }
                }
            }

            return userDependentCachedData;
        }

        public static GeneralInstanceSharesResponse RequestGeneralSharesForUser(VerifiedAuthenticationToken authToken, Guid InstanceID)
        {
            // authToken supplies the user ID, so it must not be null.
            var request = new GetGeneralInstanceSharesRequest(authToken, authToken.UserID, InstanceID);
            var response = serverCommunicator.ExecutePost<GeneralInstanceSharesResponse>(request);

            if (response != null && response.Success)
            {
                if (response.Instances != null)
                {
                    foreach (var instance in response.Instances)
                    {
                        // Each owner's details are cached under the owner's email, so later
                        // RequestUserDetails(email) calls for that owner skip the server. Null
                        // instances and instances without an owner are skipped.
                        if (instance != null && instance.Owner != null)
                        {
                            cache.Set(CacheObjects.USERDETAILS_BYEMAIL, instance.Owner.Email, instance.Owner, 600);
                        }
                    }
                }

                return response;
            }

            // Failed and null responses are both returned after logging, so callers must check for
            // null and for Success themselves.
            if (response != null)
            {
                Logging.LogError("RequestGeneralSharesForUser: Received error from remote: {0} {1}.", response.Result, response.ErrorMessage);
                Logging.LogError("RequestGeneralSharesForUser Request Data: userId : {0} InstanceId : {1}.", authToken.UserID.ToString("N"), InstanceID.ToString("N"));
                return response;
            }
            else
            {
                Logging.LogError("RequestGeneralSharesForUser: Received error.");
                return response;
            }
        }

        public static Guid AddGeneralAccessToInstance(VerifiedAuthenticationToken authToken, Guid instanceID, string userEmail, Guid shareID, string shareName)
        {
            var request = new AddGeneralAccessToInstanceForUserRequest(authToken, instanceID, userEmail, shareID, shareName);
            var response = serverCommunicator.ExecutePost<AddGeneralAccessResponse>(request);

            // Returns the user ID the server reports on success, and Guid.Empty for any failure.
            if (response != null && response.Success)
            {
                return response.UserID;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns at once. The request runs on a thread pool thread and its response is discarded,
        /// so the caller does not learn whether access was removed.
        /// </summary>
        public static void RequestRemoveGeneralAccessToInstance(Guid instanceID, string instanceSecret, Guid userIDShareHolder)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    var request = new RemoveGeneralAccessToInstanceForUserRequest(instanceID, instanceSecret, userIDShareHolder);
                    var response = serverCommunicator.ExecutePost<BaseRestResponse>(request);
                }
                catch (Exception ex)
                {
                    // Catching here keeps an exception from escaping the pool thread, where an
                    // unhandled exception would end the process; only the stack trace is logged.
                    Logging.LogError(ex.StackTrace);
                }
            });
        }

        public static string GetPrimaryRouterHost(Guid instanceId, bool requestDebugRouter)
        {
            // requestDebugRouter is forwarded to the server inside the request.
            var request = new PrimaryRouterHostRequest(instanceId, requestDebugRouter);
            var response = serverCommunicator.ExecutePost<PrimaryRouterHostRestResponse>(request);

            if (response != null && response.Success)
            {
                return response.RouterHost;
            }
            else
            {
                // The log names the endpoint by a fixed string, not by the communicator's
                // configured URL.
                Logging.LogError("{0} root server request failed.", "/root/routerv1/primaryrouterhost");
                return null;
            }
        }

        /// <summary>
        /// Reports a router address the local instance could not reach, along with the exception
        /// text. The call is synchronous and its response is ignored.
        /// </summary>
        public static void RouterSeemsToBeOffline(Guid localInstanceID, string routerAddress, string exceptionMessage)
        {
            var request = new RouterSeemsToBeOfflineRequest(localInstanceID, routerAddress, exceptionMessage);
            serverCommunicator.ExecutePost<BaseRestResponse>(request);
        }

        public static VerifiedAuthenticationToken VerifyRemoteInstanceAccessToken(Guid localInstanceID, string localInstanceSecret, RemoteInstanceAccessToken accessTokenToVerify)
        {
            Logging.LogDebug("VerifyRemoteInstanceAccessToken: InstanceId " + localInstanceID);

            // The local instance authenticates with its own ID and secret and asks the root server
            // to verify a token another instance presented; unlike third-party checks, nothing is
            // cached.
            var req = new RemoteInstanceTokenVerificationRequest(localInstanceID, localInstanceSecret, accessTokenToVerify);

            var response = serverCommunicator.ExecutePost<RemoteInstanceTokenVerificationResponse>(req);
            if (response != null && response.Result == TLAPIResult.SUCCESS)
            {
                return response.VerifiedAuthenticationToken;
            }

            return null;
        }

        public static VerifiedAuthenticationToken VerifyThirdPartyAccessToken(Guid InstanceID, string InstanceSecret, RemoteInstanceAccessToken remoteThirdPartyAccessToken, string targetPath, Guid sendingInstanceID)
        {
            Logging.LogDebug("VerifyThirdPartyAccessToken: InstanceId " + InstanceID);

            // The key binds the token to the sender and to the exact target path, so the same
            // token used by another sender or for another path is verified again. Example: token
            // "T", a sender Guid in 32-digit N format and path "/a/b.txt" give
            // "T|<guid>|/a/b.txt".
            var cacheKey = remoteThirdPartyAccessToken.StringRepresentation + "|" + sendingInstanceID.ToString("N") + "|" + targetPath;

            var cachedToken = (VerifiedAuthenticationToken)cache.Get(CacheObjects.TOKEN_THIRD_PARTY_ACCESS, cacheKey);
            if (cachedToken != null)
            {
                return cachedToken;
            }

            // Unlike the other cached lookups, the server call runs under this lock within the
            // same method that returns, so all concurrent third-party verifications are
            // serialized, whatever the token.
            lock (verifyThirdPartyAccessTokenLock)
            {
                cachedToken = (VerifiedAuthenticationToken)cache.Get(CacheObjects.TOKEN_THIRD_PARTY_ACCESS, cacheKey);
                if (cachedToken != null)
                {
                    return cachedToken;
                }

                // The server is asked about the parent of targetPath, not the path itself; the
                // returned DestinationPaths are then matched against the full target path.
                var pathHelp = new PathHelper(targetPath);

                RemoteThirdPartyTokenVerificationRequest req = new RemoteThirdPartyTokenVerificationRequest(remoteThirdPartyAccessToken, pathHelp.ParentPath(), sendingInstanceID, InstanceID, InstanceSecret);

                var response = serverCommunicator.ExecutePost<RemoteThirdPartyTokenVerificationResponse>(req);
                if (response != null && response.Result == TLAPIResult.SUCCESS)
                {
                    if (response.DestinationPaths != null)
                    {
                        // Access is granted only if some non-null destination contains targetPath
                        // at or below it per IsSameOrBelow; a token verified this way is cached
                        // for 60 * 60 = 3600. A mismatch returns null without caching, so a retry
                        // asks the server again.
                        if (response.DestinationPaths.Any(path => path != null && IsSameOrBelow(targetPath, path)))
                        {
                            cache.Set(CacheObjects.TOKEN_THIRD_PARTY_ACCESS, cacheKey, response.VerifiedAuthenticationToken, 60 * 60);
                            return response.VerifiedAuthenticationToken;
                        }
                        else
                        {
                            Logging.LogError("VerifyThirdPartyAccessToken: DestinationPaths mismatch!");
                            return null;
                        }
                    }

                    // With no DestinationPaths in the response, the token is accepted and cached
                    // without any path check.
                    cache.Set(CacheObjects.TOKEN_THIRD_PARTY_ACCESS, cacheKey, response.VerifiedAuthenticationToken, 60 * 60);
                    return response.VerifiedAuthenticationToken;
                }
            }

            // Reached when the response is null or its Result is not SUCCESS; nothing is cached,
            // so each retry asks the server again.
            return null;
        }

        /// <summary>
        /// Tells whether path equals basePath or lies inside it. It uses an ordinal prefix match
        /// that must end on a separator boundary and treats both '/' and '\' as separators.
        /// </summary>
        private static bool IsSameOrBelow(string path, string basePath)
        {
            if (!path.StartsWith(basePath, StringComparison.Ordinal))
            {
                return false;
            }

            // An empty base matches any path, and an identical string counts as the same path.
            if (path.Length == basePath.Length || basePath.Length == 0)
            {
                return true;
            }

            // The match holds when either basePath ends with a separator or the next character of
            // path is one. Base "/a/b" with "/a/b/c" gives next '/', true; with "/a/bc" gives 'b'
            // and 'c', false; base "/a/" with "/a/x" gives last '/', true.
            char last = basePath[basePath.Length - 1];
            char next = path[basePath.Length];
            return last == '/' || last == '\\' || next == '/' || next == '\\';
        }

        public static VerifiedGuestAuthenticationToken VerifyGuestAccessToken(GuestAccessToken guestAccessToken)
        {
            // Guest tokens are verified on each call with no caching; null means not verified.
            var req = new GuestTokenVerificationRequest(guestAccessToken);

            var response = serverCommunicator.ExecutePost<GuestTokenVerificationResponse>(req);
            if (response != null && response.Result == TLAPIResult.SUCCESS)
            {
                return response.GuestAccessToken;
            }

            return null;
        }

        public static void UpdateInstanceVersion(Guid instanceID, string instanceSecret, string version)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    // The response is discarded, and afterward the user-independent instance entry
                    // is dropped so the next lookup fetches fresh details. The removal runs even
                    // when the server reports failure, but is skipped if ExecutePost throws.
                    var request = new UpdateInstanceVersionRequest(instanceID, instanceSecret, version);
                    var response = serverCommunicator.ExecutePost<BaseRestResponse>(request);

                    cache.Remove(CacheObjects.SC_USERINDEPENDENT_INSTANCEINFO, instanceID.ToString());
                }
                catch (Exception ex)
                {
                    Logging.LogError(ex.StackTrace);
                }
            });
        }

        public static GetInstanceRSAPublicKeyResponse SetInstanceRSAPublicKey(Guid instanceID, byte[] rsaPublicKey)
        {
            var request = new SetInstanceRSAPublicKeyRequest(instanceID, rsaPublicKey);
            // Sent as PUT, and its reply type matches the GET lookup's; the cached key entry read
            // by GetInstanceRSAPublicKey is left as it is.
            var response = serverCommunicator.ExecutePut<GetInstanceRSAPublicKeyResponse>(request);
            return response;
        }

        public static byte[] GetInstanceRSAPublicKey(Guid instanceID)
        {
            // The key is the instance ID in 32-digit N format, unlike the hyphenated keys of the
            // instance detail caches.
            var cachedResult = (byte[])cache.Get(CacheObjects.TL_RSA_PUBLIC_KEY, instanceID.ToString("N"));
            if (cachedResult == null)
            {
                lock (lockGetInstanceRSAPublicKey)
                {
                    cachedResult = (byte[])cache.Get(CacheObjects.TL_RSA_PUBLIC_KEY, instanceID.ToString("N"));
                    if (cachedResult == null)
                    {
                        var request = new GetInstanceRSAPublicKeyRequest(instanceID);
                        var response = serverCommunicator.ExecuteGet<GetInstanceRSAPublicKeyResponse>(request);
                        if (response != null)
                        {
                            // Only a SUCCESS result with a non-null key is cached and returned;
                            // any other outcome yields null and is not stored.
                            if (response.Result.Equals(TLAPIResult.SUCCESS) && response.RSAPublicKey != null)
                            {
                                cachedResult = response.RSAPublicKey;

                                // The lifetime is 7 * 24 * 60 * 60 = 604800, the longest any entry
                                // in this class gets.
                                cache.Set(CacheObjects.TL_RSA_PUBLIC_KEY, instanceID.ToString("N"), cachedResult, 7 * 24 * 60 * 60);
                            }
                        }
                    }
                }
            }

            return cachedResult;
        }
    }
}
