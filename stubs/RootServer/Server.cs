// Stand-in for the root coordination server: answers the routes that the app's
// RootServerCommunicator calls, and the Google sign-in authorize page, from what it was sent and
// what it stored. Licence and trial routes always refuse. When a user's view of the devices
// changes, it asks the router stand-in to push InstanceShouldReloadPushMsg to the user's instances
// (owned or signed in on).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using BaseServer.TransportObjects.SystemNotifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects;
using SharedClasses.RestTransportObjects.APIv1.Instance;
using SharedClasses.RestTransportObjects.APIv1.Router;
using SharedClasses.RestTransportObjects.APIv1.Share;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace RootServer
{
    public sealed class Server : IDisposable
    {
        /// <summary>
        /// Without a router that reports connections, an instance counts as online while its last
        /// request is at most this old.
        /// </summary>
        private const int OnlineSeconds = 120;

        private readonly HttpListener listener = new HttpListener();
        private readonly Store store;
        private Thread thread;

        public Server(int port, string statePath)
        {
            Prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Prefix);
            store = new Store(statePath);
        }

        public string Prefix { get; }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
            store.Dispose();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string[] segments = context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant().Split('/');
                if (segments.Last() == "authorize")
                {
                    Authorize(context);
                    return;
                }
                JObject request = context.Request.HttpMethod == "GET"
                    ? Query(context.Request.Url.Query)
                    : JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                string route = string.Join("/", segments.Skip(Math.Max(0, segments.Length - 2)));
                object response = Handle(route, request, context.Request.RemoteEndPoint.Address.ToString());
                if (response == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
            catch (Exception e)
            {
                if (!listener.IsListening)
                {
                    // stopped while answering
                    return;
                }
                Console.Error.WriteLine(e);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // the answer can't be written (the client is gone): this request ends here
                    context.Response.Abort();
                }
            }
        }

        /// <summary>
        /// A GET request's properties come as query parameters; a token comes as its JSON text
        /// without quotes.
        /// </summary>
        private static JObject Query(string query)
        {
            var result = new JObject();
            var values = HttpUtility.ParseQueryString(query);
            foreach (string key in values.AllKeys)
            {
                string value = values[key];
                if (value.StartsWith("{", StringComparison.Ordinal))
                {
                    var token = new JObject();
                    foreach (string pair in value.Trim('{', '}').Split(','))
                    {
                        int colon = pair.IndexOf(':');
                        token[pair.Substring(0, colon)] = pair.Substring(colon + 1);
                    }
                    result[key] = token;
                }
                else
                {
                    result[key] = value;
                }
            }
            return result;
        }

        private static T Result<T>(T response, TLAPIResult result, string message = null) where T : BaseRestResponse
        {
            response.Result = result;
            response.ErrorMessage = message;
            return response;
        }

        private static BaseRestResponse Refuse(TLAPIResult result, string message)
        {
            return Result(new BaseRestResponse(), result, message);
        }

        private static Guid Id(JToken value)
        {
            return value == null || value.Type == JTokenType.Null ? Guid.Empty : Guid.Parse((string)value);
        }

        private object Handle(string route, JObject r, string address)
        {
            if (route.StartsWith("licensingv1/", StringComparison.Ordinal) || route.StartsWith("unittestv1/", StringComparison.Ordinal))
            {
                return Refuse(TLAPIResult.LICENSE_INVALID, "Licences are not sold here.");
            }
            if (r["OwnInstanceID"] != null && r["OwnInstanceSecret"] != null && !Signed(r, address))
            {
                return route == "instancev1/createinstance" ? CreateInstance(r, address) : Refuse(TLAPIResult.ACCESS_DENIED, "Unknown instance or wrong secret.");
            }
            switch (route)
            {
                case "userv1/registernewuser": return RegisterUser(r);
                case "userv1/authenticateuser": return AuthenticateUser(r);
                case "authv1/googlesignin": return GoogleSignIn(r);
                case "userv1/requestuseraccesstoken": return LocalAccessToken(r);
                case "userv1/requestremoteinstanceaccesstoken": return RemoteAccessToken(r);
                case "userv1/verifyremoteinstanceaccesstoken": return VerifyRemoteToken(r);
                case "userv1/verifythirdpartyaccesstoken": return VerifyThirdPartyToken(r);
                case "userv1/verifyguestaccesstoken": return Result(new GuestTokenVerificationResponse(), TLAPIResult.InvalidToken, "No guest tokens are issued.");
                case "instancev1/createinstance": return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
                case "instancev1/takeoverinstance": return TakeOverInstance(r);
                case "instancev1/updateinstanceversion":
                    store.Execute("UPDATE Instances SET Version = @p0 WHERE InstanceID = @p1", (string)r["Version"], Id(r["OwnInstanceID"]));
                    return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
                case "instancev1/instancedetails": return InstanceDetails(r);
                case "instancev1/instancesbyip": return InstancesByIP(address);
                case "instancev1/getdevicesettings": return GetDeviceSettings(r);
                case "instancev1/setdevicesettings": return SetDeviceSettings(r);
                case "instancev1/wakeinstance": return WakeInstance(r);
                case "instancev1/requestinstancepublickey": return PublicKey(Id(r["InstanceIDToRequestKeyFor"]));
                case "instancev1/updateinstancepublickey":
                    store.Execute("UPDATE Instances SET PublicKey = @p0 WHERE InstanceID = @p1", r["RSAPublicKey"].ToObject<byte[]>(), Id(r["InstanceIDToSetKeyFor"]));
                    return PublicKey(Id(r["InstanceIDToSetKeyFor"]));
                case "userv1/getgeneralinstanceshares": return GeneralShares(r);
                case "userv1/addgeneralaccess": return AddGeneralAccess(r);
                case "userv1/removegeneralaccess":
                    store.Execute("DELETE FROM Access WHERE InstanceID = @p0 AND UserID = @p1", Id(r["OwnInstanceID"]), Id(r["UserIDShareHolder"]));
                    PushReload(Id(r["UserIDShareHolder"]));
                    return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
                case "userv1/getuserdetailsbyid": return UserDetails(store.Row("SELECT * FROM Users WHERE UserID = @p0", Id(r["UserID"])));
                case "userv1/getuserdetailsbyemail": return UserDetails(store.Row("SELECT * FROM Users WHERE Email = @p0", (string)r["Email"]));
                case "userv1/updateuserdetails": return UpdateUserDetails(r);
                case "userv1/updatepassword": return UpdatePassword(r);
                case "userv1/resetpassword": return ResetPassword(r);
                case "sharev1/createshareforunregistereduser": return CreateUnregisteredShare(r);
                case "sharev1/getshareforunregistereduser": return GetUnregisteredShare(r);
                case "routerv1/primaryrouterhost": return PrimaryRouterHost();
                case "routerv1/instanceconnectionstate": return ConnectionState(r);
                default: return null;
            }
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// True when the request's instance exists and the secret is its own; it then counts as
        /// seen now, from the caller's address.
        /// </summary>
        private bool Signed(JObject r, string address)
        {
            Guid instance = Id(r["OwnInstanceID"]);
            var row = store.Row("SELECT Secret FROM Instances WHERE InstanceID = @p0", instance);
            if (row == null || (string)row["Secret"] != (string)r["OwnInstanceSecret"])
            {
                return false;
            }
            store.Execute("UPDATE Instances SET LastSeen = @p0, SeenFrom = @p1 WHERE InstanceID = @p2", Now(), address, instance);
            return true;
        }

        private BaseRestResponse CreateInstance(JObject r, string address)
        {
            Guid instance = Id(r["OwnInstanceID"]);
            if (store.Row("SELECT 1 FROM Instances WHERE InstanceID = @p0", instance) != null)
            {
                return Refuse(TLAPIResult.INSTANCE_EXISTS, "The instance exists.");
            }
            Guid owner = Id(r["OwnerUserID"]);
            store.Execute("INSERT INTO Instances (InstanceID, Secret, Name, OS, OwnerID, PublicKey, SeenFrom, LastSeen) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                instance, (string)r["OwnInstanceSecret"], (string)r["InstanceName"], (int)r["OsType"], owner == Guid.Empty ? null : (object)owner,
                r["RSAPublicKey"]?.Type == JTokenType.Null ? null : r["RSAPublicKey"]?.ToObject<byte[]>(), address, Now());
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        private object RegisterUser(JObject r)
        {
            string email = (string)r["Email"];
            if (!SharedClasses.Tools.IsValidEmail(email) || string.IsNullOrEmpty((string)r["Password"]))
            {
                return Result(new RegisterNewUserResponse(), TLAPIResult.INVALID_REQUEST, "An e-mail address and a password are needed.");
            }
            if (store.Row("SELECT 1 FROM Users WHERE Email = @p0", email) != null)
            {
                return Result(new RegisterNewUserResponse(), TLAPIResult.ALREADY_EXISTING, "A user with this e-mail address exists.");
            }
            Guid user = Guid.NewGuid();
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            store.Execute("INSERT INTO Users VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", user, email, salt, Store.Hash((string)r["Password"], salt), (string)r["UserName"], (string)r["Language"]);
            AssignUnregisteredShares(user, email);
            return Result(new RegisterNewUserResponse { UserID = user }, TLAPIResult.SUCCESS);
        }

        private Dictionary<string, object> CheckPassword(string email, string password)
        {
            var user = store.Row("SELECT * FROM Users WHERE Email = @p0", email);
            return user != null && CryptographicOperations.FixedTimeEquals((byte[])user["Hash"], Store.Hash(password, (byte[])user["Salt"])) ? user : null;
        }

        private AuthenticateUserResponse AuthenticateUser(JObject r)
        {
            var user = CheckPassword((string)r["Email"], (string)r["Password"]);
            if (user == null)
            {
                return Result(new AuthenticateUserResponse(), TLAPIResult.INVALID_USER, "Wrong e-mail address or password.");
            }
            return SignIn(user, Id(r["InstanceID"]));
        }

        /// <summary>
        /// A token pair for the user on that instance; the instance token has the form that
        /// BrowserInstanceToken reads, IT_user_instance_random.
        /// </summary>
        private AuthenticateUserResponse SignIn(Dictionary<string, object> user, Guid instance)
        {
            string random = Store.Random(4);
            store.Execute("INSERT INTO Tokens (Kind, UserID, InstanceID, RandomValue, Language) VALUES ('browser', @p0, @p1, @p2, @p3)", (string)user["UserID"], instance, random, (string)user["Language"]);
            var pair = new GlobalAuthenticationTokenPair
            {
                BrowserAccessToken = Store.Random(16),
                BrowserInstanceToken = string.Join("_", "IT", (string)user["UserID"], instance.ToString("N"), random)
            };
            return Result(new AuthenticateUserResponse { TokenPair = pair }, TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// Sends the browser back to redirect_uri with a code for the account named by login_hint.
        /// </summary>
        private void Authorize(HttpListenerContext context)
        {
            // Unlike Google's authorization page, which has the user sign in and give consent and
            // accepts only a registered client_id and redirect_uri, this stub asks nothing and
            // checks nothing: it stores a new code at once for login_hint, or a fixed address when
            // none is given, and redirects straight back.
            var query = context.Request.QueryString;
            string code = Store.Random(16);
            store.Execute("INSERT INTO GoogleCodes (Code, Email) VALUES (@p0, @p1)", code, query["login_hint"] ?? "google.user@example.com");
            string redirect = query["redirect_uri"] + (query["redirect_uri"].Contains("?") ? "&" : "?")
                + "code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(query["state"] ?? string.Empty);
            context.Response.Redirect(redirect);
            context.Response.Close();
        }

        private AuthenticateUserResponse GoogleSignIn(JObject r)
        {
            var code = store.Row("SELECT Email FROM GoogleCodes WHERE Code = @p0 AND Used = 0", (string)r["Code"]);
            if (code == null)
            {
                return Result(new AuthenticateUserResponse(), TLAPIResult.InvalidToken, "Unknown sign-in code.");
            }
            store.Execute("UPDATE GoogleCodes SET Used = 1 WHERE Code = @p0", (string)r["Code"]);
            string email = (string)code["Email"];
            if (store.Row("SELECT 1 FROM Users WHERE Email = @p0", email) == null)
            {
                store.Execute("INSERT INTO Users (UserID, Email, UserName, Language) VALUES (@p0, @p1, @p2, @p3)", Guid.NewGuid(), email, email.Split('@')[0], (string)r["Language"]);
            }
            return SignIn(store.Row("SELECT * FROM Users WHERE Email = @p0", email), Id(r["InstanceID"]));
        }

        /// <summary>
        /// The user of a token that this server issued for a sign-in on that instance, or null.
        /// </summary>
        private Dictionary<string, object> SignedInUser(JToken token)
        {
            if (token == null || token.Type != JTokenType.Object)
            {
                return null;
            }
            var issued = store.Row("SELECT UserID FROM Tokens WHERE Kind IN ('browser', 'remote') AND UserID = @p0 AND InstanceID = @p1 AND RandomValue = @p2",
                Id(token["UserID"]), Id(token["InstanceID"]), (string)token["RandomValue"]);
            return issued == null ? null : store.Row("SELECT * FROM Users WHERE UserID = @p0", (string)issued["UserID"]);
        }

        /// <summary>
        /// Accounts that bought nothing have the free licence.
        /// </summary>
        private static VerifiedAuthenticationToken Verified(Guid user, Guid instance, string random, string language)
        {
            return new VerifiedAuthenticationToken { UserID = user, InstanceID = instance, RandomValue = random, UserLanguage = language, License = LicenseType.FreeLicense };
        }

        private LocalInstanceAccessTokenResponse LocalAccessToken(JObject r)
        {
            var token = r["BrowserInstanceToken"];
            Guid instance = Id(r["OwnInstanceID"]);
            if (token == null || Id(token["InstanceID"]) != instance || SignedInUser(token) == null)
            {
                return Result(new LocalInstanceAccessTokenResponse(), TLAPIResult.InvalidToken, "The token was not issued for this instance.");
            }
            var verified = Verified(Id(token["UserID"]), instance, (string)token["RandomValue"], (string)token["UserLanguage"]);
            verified.IsLocalAccess = (bool)token["IsLocalAccess"];
            return Result(new LocalInstanceAccessTokenResponse { LocalAuthenticationToken = verified }, TLAPIResult.SUCCESS);
        }

        private bool MayAccess(Guid user, Guid instance)
        {
            return store.Row("SELECT 1 FROM Instances WHERE InstanceID = @p0 AND OwnerID = @p1", instance, user) != null
                || store.Row("SELECT 1 FROM Access WHERE InstanceID = @p0 AND UserID = @p1", instance, user) != null;
        }

        /// <summary>
        /// A token with which the asking instance reaches another instance for the user, when
        /// the user may use that instance.
        /// </summary>
        private RemoteInstanceTokenResponse RemoteAccessToken(JObject r)
        {
            string[] local = ((string)r["LocalInstanceAccessToken"] ?? string.Empty).Split('_');
            Guid user = Id(r["UserID"]);
            Guid remote = Id(r["RemoteInstanceID"]);
            Guid thirdParty = Id(r["ThirdPartyInstanceID"]);
            if (local.Length != 4 || Guid.Parse(local[1]) != user
                || store.Row("SELECT 1 FROM Tokens WHERE Kind = 'browser' AND UserID = @p0 AND RandomValue = @p1", user, local[3]) == null)
            {
                return Result(new RemoteInstanceTokenResponse(), TLAPIResult.InvalidToken, "The user's token is not valid.");
            }
            if (!MayAccess(user, remote))
            {
                return Result(new RemoteInstanceTokenResponse(), TLAPIResult.AccessDenied, "The user may not use that instance.");
            }
            string random = Store.Random(4);
            Guid sending = Id(r["OwnInstanceID"]);
            // The token covers the destination paths and the target folder they go to, where a copy
            // renamed on a name conflict lies too.
            var destinations = r["DestinationPaths"] as JArray;
            if (destinations != null && !string.IsNullOrEmpty((string)r["TargetPath"]))
            {
                destinations.Add(r["TargetPath"]);
            }
            var paths = destinations?.ToString(Formatting.None);
            store.Execute("INSERT INTO Tokens VALUES ('remote', @p0, @p1, @p2, @p3, @p4, NULL, @p5)", user, remote, random, sending, thirdParty, paths);
            var token = new RemoteInstanceAccessToken
            {
                // The token is for the target, which verifies it; for a third party the target
                // makes the third-party form of it itself (GetRemoteThirdPartyAccessTokenForUser).
                Type = TokenType.RemoteInstance,
                UserID = user,
                InstanceID = remote,
                RandomValue = random,
                SendingInstanceID = sending,
                RequestSign = Store.Random(8)
            };
            var key = store.Row("SELECT PublicKey FROM Instances WHERE InstanceID = @p0", remote);
            return Result(new RemoteInstanceTokenResponse { InstanceAccessToken = token, RemoteRSAPublicKey = key?["PublicKey"] as byte[] }, TLAPIResult.SUCCESS);
        }

        private Dictionary<string, object> IssuedRemoteToken(JToken token, string instanceColumn, Guid instance)
        {
            if (token == null || token.Type != JTokenType.Object)
            {
                return null;
            }
            return store.Row("SELECT * FROM Tokens WHERE Kind = 'remote' AND UserID = @p0 AND RandomValue = @p1 AND " + instanceColumn + " = @p2",
                Id(token["UserID"]), (string)token["RandomValue"], instance);
        }

        private RemoteInstanceTokenVerificationResponse VerifyRemoteToken(JObject r)
        {
            var token = r["RemoteInstanceTokenToVerify"];
            Guid instance = Id(r["OwnInstanceID"]);
            if (IssuedRemoteToken(token, "InstanceID", instance) == null)
            {
                return Result(new RemoteInstanceTokenVerificationResponse(), TLAPIResult.InvalidToken, "The token was not issued for this instance.");
            }
            var verified = Verified(Id(token["UserID"]), instance, (string)token["RandomValue"], (string)token["UserLanguage"]);
            verified.IsRemoteAccessToken = true;
            return Result(new RemoteInstanceTokenVerificationResponse { VerifiedAuthenticationToken = verified }, TLAPIResult.SUCCESS);
        }

        private RemoteThirdPartyTokenVerificationResponse VerifyThirdPartyToken(JObject r)
        {
            var token = r["ThirdPartyAccessTokenToVerify"];
            Guid instance = Id(r["OwnInstanceID"]);
            var issued = IssuedRemoteToken(token, "ThirdPartyInstanceID", instance);
            // The instance that sends the token on to the third party is the one it was issued for;
            // most calls name no sender.
            Guid sender = Id(r["SendingInstanceID"]);
            if (issued == null || (sender != Guid.Empty && sender != Guid.Parse((string)issued["InstanceID"])))
            {
                return Result(new RemoteThirdPartyTokenVerificationResponse(), TLAPIResult.InvalidToken, "The token was not issued for this instance.");
            }
            var verified = Verified(Id(token["UserID"]), instance, (string)token["RandomValue"], (string)token["UserLanguage"]);
            verified.IsThirdPartyToken = true;
            var paths = issued["DestinationPaths"] == null ? null : JsonConvert.DeserializeObject<List<string>>((string)issued["DestinationPaths"]);
            return Result(new RemoteThirdPartyTokenVerificationResponse { VerifiedAuthenticationToken = verified, DestinationPaths = paths }, TLAPIResult.SUCCESS);
        }

        private BaseRestResponse TakeOverInstance(JObject r)
        {
            var user = SignedInUser(r["AuthToken"]);
            if (user == null || Id(r["OwnerUserID"]) != Guid.Parse((string)user["UserID"]))
            {
                return Refuse(TLAPIResult.InvalidToken, "Only the signed-in user can own the instance.");
            }
            store.Execute("UPDATE Instances SET OwnerID = @p0 WHERE InstanceID = @p1", Id(r["OwnerUserID"]), Id(r["OwnInstanceID"]));
            PushReload(Id(r["OwnerUserID"]));
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        private static UserTransportObj UserObject(Dictionary<string, object> user)
        {
            return user == null ? null : new UserTransportObj
            {
                UserID = Guid.Parse((string)user["UserID"]),
                Email = (string)user["Email"],
                UserName = (string)user["UserName"],
                Language = (string)user["Language"]
            };
        }

        private GeneralInstanceSharesResponseInstance InstanceObject(Dictionary<string, object> instance)
        {
            long lastSeen = instance["LastSeen"] == null ? 0 : (long)instance["LastSeen"];
            return new GeneralInstanceSharesResponseInstance
            {
                InstanceID = Guid.Parse((string)instance["InstanceID"]),
                OriginalInstanceName = (string)instance["Name"],
                CustomInstanceName = (string)instance["CustomName"] ?? (string)instance["Name"],
                InstanceHostOS = (OSType)(long)instance["OS"],
                IsOnline = instance["Connected"] == null ? Now() - lastSeen <= OnlineSeconds : (long)instance["Connected"] != 0,
                IsWakeable = false,
                LastSeen = DateTimeOffset.FromUnixTimeSeconds(lastSeen).UtcDateTime,
                BaseServerVersion = (string)instance["Version"],
                Owner = instance["OwnerID"] == null ? null : UserObject(store.Row("SELECT * FROM Users WHERE UserID = @p0", (string)instance["OwnerID"])),
                RouterAddress = Environment.GetEnvironmentVariable("ROUTER_HOST")
            };
        }

        private GetInstanceResponse InstanceDetails(JObject r)
        {
            var instance = store.Row("SELECT * FROM Instances WHERE InstanceID = @p0", Id(r["InstanceID"]));
            Guid user = Id(r["UserID"]);
            if (instance == null || (user != Guid.Empty && !MayAccess(user, Id(r["InstanceID"]))))
            {
                return Result(new GetInstanceResponse(), TLAPIResult.NOT_FOUND, "No such instance.");
            }
            return Result(new GetInstanceResponse { Instance = InstanceObject(instance) }, TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// The instances in the caller's network, with the address each last came from. The
        /// addresses of this machine (127.x.x.x) make up one network, as the devices of a home
        /// network share one address to the outside.
        /// </summary>
        private InstancesByIPResponse InstancesByIP(string address)
        {
            var instances = store.Query("SELECT InstanceID, SeenFrom FROM Instances WHERE SeenFrom = @p0 OR (@p0 LIKE '127.%' AND SeenFrom LIKE '127.%')", address)
                .ToDictionary(row => Guid.Parse((string)row["InstanceID"]), row => (string)row["SeenFrom"]);
            return Result(new InstancesByIPResponse { LocalIPByInstanceID = instances }, TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// The instance when the token's user owns it, else null.
        /// </summary>
        private Dictionary<string, object> OwnedInstance(JObject r, string instanceProperty)
        {
            var user = SignedInUser(r["AuthToken"]);
            return user == null ? null : store.Row("SELECT * FROM Instances WHERE InstanceID = @p0 AND OwnerID = @p1", Id(r[instanceProperty]), (string)user["UserID"]);
        }

        private DeviceSettingsResponse GetDeviceSettings(JObject r)
        {
            var instance = OwnedInstance(r, "InstanceID");
            if (instance == null)
            {
                return Result(new DeviceSettingsResponse(), TLAPIResult.AccessDenied, "Only the owner sees the device's settings.");
            }
            return Result(new DeviceSettingsResponse
            {
                InstanceName = (string)instance["CustomName"] ?? (string)instance["Name"],
                InstanceHiddenWhenOffline = (long)instance["HiddenWhenOffline"] != 0
            }, TLAPIResult.SUCCESS);
        }

        private BaseRestResponse SetDeviceSettings(JObject r)
        {
            var instance = OwnedInstance(r, "InstanceID");
            if (instance == null)
            {
                return Refuse(TLAPIResult.AccessDenied, "Only the owner changes the device's settings.");
            }
            store.Execute("UPDATE Instances SET CustomName = @p0, HiddenWhenOffline = @p1 WHERE InstanceID = @p2",
                (string)r["InstanceName"], (bool)r["InstanceHiddenWhenOffline"] ? 1 : 0, Id(r["InstanceID"]));
            PushReload(Guid.Parse((string)instance["OwnerID"]));
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// The router stand-in tells when an instance's connection to it begins or ends: the
        /// instance is online while it is connected, and the users who reach it reload their devices.
        /// </summary>
        private BaseRestResponse ConnectionState(JObject r)
        {
            var instance = store.Row("SELECT OwnerID FROM Instances WHERE InstanceID = @p0", Id(r["InstanceID"]));
            if (instance == null)
            {
                return Refuse(TLAPIResult.NOT_FOUND, "No such instance.");
            }
            store.Execute("UPDATE Instances SET Connected = @p0 WHERE InstanceID = @p1", (bool)r["IsOnline"] ? 1 : 0, Id(r["InstanceID"]));
            foreach (var row in store.Query("SELECT OwnerID AS UserID FROM Instances WHERE InstanceID = @p0 AND OwnerID IS NOT NULL UNION SELECT UserID FROM Access WHERE InstanceID = @p0", Id(r["InstanceID"])))
            {
                PushReload(Guid.Parse((string)row["UserID"]));
            }
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// Records the wish to wake the instance; there is no device to send it to.
        /// </summary>
        private BaseRestResponse WakeInstance(JObject r)
        {
            var user = SignedInUser(r["AuthToken"]);
            if (user == null || !MayAccess(Guid.Parse((string)user["UserID"]), Id(r["InstanceToWakeUp"])))
            {
                return Refuse(TLAPIResult.AccessDenied, "The user may not wake that instance.");
            }
            store.Execute("INSERT INTO Events VALUES ('wake', @p0, @p1, @p2)", Id(r["InstanceToWakeUp"]), (string)user["UserID"], Now());
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        private GetInstanceRSAPublicKeyResponse PublicKey(Guid instance)
        {
            var row = store.Row("SELECT PublicKey FROM Instances WHERE InstanceID = @p0", instance);
            if (row == null || row["PublicKey"] == null)
            {
                return Result(new GetInstanceRSAPublicKeyResponse(), TLAPIResult.NOT_FOUND, "No key for that instance.");
            }
            return Result(new GetInstanceRSAPublicKeyResponse { RSAPublicKey = (byte[])row["PublicKey"] }, TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// The user's own instances and those shared with the user; an instance hidden while
        /// offline is left out while it is offline.
        /// </summary>
        private GeneralInstanceSharesResponse GeneralShares(JObject r)
        {
            var user = SignedInUser(r["AuthToken"]);
            if (user == null)
            {
                return Result(new GeneralInstanceSharesResponse(), TLAPIResult.InvalidToken, "The token is not valid.");
            }
            var instances = store.Query("SELECT * FROM Instances WHERE OwnerID = @p0 OR InstanceID IN (SELECT InstanceID FROM Access WHERE UserID = @p0) ORDER BY Name", (string)user["UserID"])
                .Select(row => new { Hidden = (long)row["HiddenWhenOffline"] != 0, Instance = InstanceObject(row) })
                .Where(i => i.Instance.IsOnline || !i.Hidden)
                .Select(i => i.Instance)
                .ToList();
            return Result(new GeneralInstanceSharesResponse { Instances = instances }, TLAPIResult.SUCCESS);
        }

        private AddGeneralAccessResponse AddGeneralAccess(JObject r)
        {
            if (OwnedInstance(r, "InstanceID") == null)
            {
                return Result(new AddGeneralAccessResponse(), TLAPIResult.AccessDenied, "Only the owner shares the device.");
            }
            var holder = store.Row("SELECT UserID FROM Users WHERE Email = @p0", (string)r["UserEmail"]);
            if (holder == null)
            {
                return Result(new AddGeneralAccessResponse(), TLAPIResult.INVALID_USER, "No user has that e-mail address.");
            }
            store.Execute("INSERT INTO Access VALUES (@p0, @p1, @p2, @p3)", Id(r["InstanceID"]), (string)holder["UserID"], Id(r["ShareID"]), (string)r["ShareName"]);
            PushReload(Guid.Parse((string)holder["UserID"]));
            return Result(new AddGeneralAccessResponse { UserID = Guid.Parse((string)holder["UserID"]) }, TLAPIResult.SUCCESS);
        }

        private RequestUserDetailsResponse UserDetails(Dictionary<string, object> user)
        {
            return user == null
                ? Result(new RequestUserDetailsResponse(), TLAPIResult.NOT_FOUND, "No such user.")
                : Result(new RequestUserDetailsResponse { UserDetails = UserObject(user) }, TLAPIResult.SUCCESS);
        }

        private BaseRestResponse UpdateUserDetails(JObject r)
        {
            var user = SignedInUser(r["AuthToken"]);
            if (user == null)
            {
                return Refuse(TLAPIResult.InvalidToken, "The token is not valid.");
            }
            store.Execute("UPDATE Users SET UserName = @p0, Language = @p1 WHERE UserID = @p2", (string)r["UserName"], (string)r["Language"], (string)user["UserID"]);
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        private BaseRestResponse UpdatePassword(JObject r)
        {
            var user = SignedInUser(r["AuthToken"]);
            if (user == null || Id(r["UserID"]) != Guid.Parse((string)user["UserID"]) || CheckPassword((string)user["Email"], (string)r["OldPassword"]) == null)
            {
                return Refuse(TLAPIResult.INVALID_USER, "The old password is wrong.");
            }
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            store.Execute("UPDATE Users SET Salt = @p0, Hash = @p1 WHERE UserID = @p2", salt, Store.Hash((string)r["NewPassword"], salt), (string)user["UserID"]);
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// Records the reset for a known address; the mail that would carry it is not sent.
        /// </summary>
        private BaseRestResponse ResetPassword(JObject r)
        {
            if (store.Row("SELECT 1 FROM Users WHERE Email = @p0", (string)r["Email"]) == null)
            {
                return Refuse(TLAPIResult.INVALID_USER, "No user has that e-mail address.");
            }
            store.Execute("INSERT INTO Events VALUES ('passwordreset', @p0, NULL, @p1)", (string)r["Email"], Now());
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        private BaseRestResponse CreateUnregisteredShare(JObject r)
        {
            if (OwnedInstance(r, "InstanceId") == null)
            {
                return Refuse(TLAPIResult.AccessDenied, "Only the owner shares the device.");
            }
            store.Execute("INSERT OR REPLACE INTO UnregisteredShares VALUES (@p0, @p1, @p2, @p3, @p4, NULL)",
                Id(r["ShareId"]), Id(r["InstanceId"]), (string)r["Email"], (string)r["ShareName"], Id(r["CreatedByUserId"]));
            return Result(new BaseRestResponse(), TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// The shares made for an e-mail address without an account go to the account signed up with it:
        /// the user gets access to the sharing instances, and the instances learn the share's
        /// receiver from AssignedTo when they ask for the share.
        /// </summary>
        private void AssignUnregisteredShares(Guid user, string email)
        {
            foreach (var share in store.Query("SELECT * FROM UnregisteredShares WHERE Email = @p0 AND AssignedTo IS NULL", email))
            {
                store.Execute("UPDATE UnregisteredShares SET AssignedTo = @p0 WHERE ShareID = @p1", user, (string)share["ShareID"]);
                store.Execute("INSERT INTO Access VALUES (@p0, @p1, @p2, @p3)", (string)share["InstanceID"], user, (string)share["ShareID"], (string)share["ShareName"]);
            }
        }

        private ShareForUnregisteredUserResponse GetUnregisteredShare(JObject r)
        {
            var share = store.Row("SELECT * FROM UnregisteredShares WHERE ShareID = @p0", Id(r["ShareId"]));
            if (share == null)
            {
                return Result(new ShareForUnregisteredUserResponse(), TLAPIResult.ShareNotFound, "No such share.");
            }
            return Result(new ShareForUnregisteredUserResponse
            {
                ShareId = Guid.Parse((string)share["ShareID"]),
                InstanceId = Guid.Parse((string)share["InstanceID"]),
                Email = (string)share["Email"],
                ShareName = (string)share["ShareName"],
                CreatedByUserId = Guid.Parse((string)share["CreatedBy"]),
                AssignedTo = share["AssignedTo"] == null ? Guid.Empty : Guid.Parse((string)share["AssignedTo"])
            }, TLAPIResult.SUCCESS);
        }

        /// <summary>
        /// Asks the router stand-in (ROUTER_HOST) to tell the instances that the user owns or signed
        /// in on, where connected to it, to reload the user's devices: one push notification frame
        /// (type 6) per instance, its payload the instance id and the serialized notification.
        /// </summary>
        private void PushReload(Guid user)
        {
            string host = Environment.GetEnvironmentVariable("ROUTER_HOST");
            if (host == null)
            {
                return;
            }
            byte[] notification;
            using (var buffer = new MemoryStream())
            {
                new TransportObjectsSerializer().Serialize(buffer, new InstanceShouldReloadPushMsg { UserID = user });
                notification = buffer.ToArray();
            }
            try
            {
                var router = new Uri("tcp://" + host);
                using (var client = new TcpClient(router.Host, router.Port > 0 ? router.Port : 4142))
                using (var stream = client.GetStream())
                {
                    foreach (var row in store.Query("SELECT InstanceID FROM Instances WHERE OwnerID = @p0 UNION SELECT InstanceID FROM Tokens WHERE Kind = 'browser' AND UserID = @p0", user))
                    {
                        byte[] frame = new byte[9 + 16 + notification.Length];
                        frame[0] = 6;
                        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(5), 16 + notification.Length);
                        Guid.Parse((string)row["InstanceID"]).ToByteArray().CopyTo(frame, 9);
                        notification.CopyTo(frame, 25);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException)
            {
                Console.Error.WriteLine("The router at " + host + " is not there: " + e.Message);
            }
        }

        /// <summary>
        /// The router stand-in's address, from the setting ROUTER_HOST.
        /// </summary>
        private static PrimaryRouterHostRestResponse PrimaryRouterHost()
        {
            string host = Environment.GetEnvironmentVariable("ROUTER_HOST");
            return host == null
                ? Result(new PrimaryRouterHostRestResponse(), TLAPIResult.NOT_FOUND, "No router is known.")
                : Result(new PrimaryRouterHostRestResponse { RouterHost = host }, TLAPIResult.SUCCESS);
        }
    }
}
