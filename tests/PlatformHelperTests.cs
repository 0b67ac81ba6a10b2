/*
 * Checks the helpers the core uses on Android: the HTTP client against a one-shot HttpListener on
 * a free loopback port, RSA key exchange, ZIP writing, image scaling and the in-memory cache. The
 * static constructor runs TestDevice.Prepare before any test, so a data root exists before the
 * helpers touch the device. Each HTTP test starts AnswerOnce before it calls the client, because
 * the client call blocks until a reply arrives and only that background task answers. Each HTTP
 * test owns its listener and disposes it, so no port stays bound after the test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BaseServer.Core.Android.Helper;
using Newtonsoft.Json.Linq;
using SharedClasses.Cache;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects;
using SharedClasses.RestTransportObjects.APIv1.Instance;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Android helpers of the core, running on the host stand-in.
    /// </summary>
    public class PlatformHelperTests
    {
        /// <summary>
        /// Runs once, before the first test in the class; Prepare leaves an existing
        /// ANDROID_DATA_ROOT alone, so later calls from the fixtures keep the same root.
        /// </summary>
        static PlatformHelperTests()
        {
            TestDevice.Prepare();
        }

        /// <summary>
        /// Answers one request on a loopback port and hands back what it received.
        /// </summary>
        private static Task<(string Method, string Url, string Body)> AnswerOnce(HttpListener listener, int status, string reply)
        {
            // Runs on the thread pool so the test can make its synchronous client call while
            // GetContext waits here; exactly one request is taken, and a second would go
            // unanswered.
            return Task.Run(() =>
            {
                var context = listener.GetContext();
                // The body is read before the response is written, so the returned tuple holds
                // what the client sent even after the connection is closed.
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var answer = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                // Closing the response ends the reply, so the client call waiting on it can
                // return.
                context.Response.Close();
                return (context.Request.HttpMethod, context.Request.RawUrl, body);
            });
        }

        private static HttpListener Listen(out string prefix)
        {
            // Binding port 0 lets the OS pick a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The prefix ends with a slash, as HttpListener requires, so callers append paths
            // without a leading one.
            prefix = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            return listener;
        }

        [Fact]
        public async Task PostSendsTheRequestAsJsonAndReadsTheReply()
        {
            using (var listener = Listen(out string prefix))
            {
                // Result is sent as the enum's integer value, which the client must turn back into
                // a successful response.
                var received = AnswerOnce(listener, 200, "{\"Result\":" + (int)TLAPIResult.SUCCESS + ",\"UserID\":\"" + Guid.Empty + "\"}");

                var response = HttpRequestClient.Post(prefix + "userv1/registernewuser", new RegisterNewUserRequest("a@b.example", "pw", "en", "Ann"));

                // Awaited only after Post has returned, since Post blocks until the reply has been
                // written.
                var request = await received;
                Assert.Equal("POST", request.Method);
                Assert.Equal("/userv1/registernewuser", request.Url);
                // The body is JSON whose property names are the request object's members.
                Assert.Equal("a@b.example", (string)JObject.Parse(request.Body)["Email"]);
                Assert.True(response.Success);
            }
        }

        [Fact]
        public async Task GetSendsThePropertiesAsQueryAndAnErrorCodeGivesNull()
        {
            using (var listener = Listen(out string prefix))
            {
                // Status 500 with an empty JSON body checks that an error code makes Get return
                // null rather than a parsed object.
                var received = AnswerOnce(listener, 500, "{}");
                var token = new VerifiedAuthenticationToken { UserID = Guid.NewGuid(), UserLanguage = "de" };
                var instance = Guid.NewGuid();

                var response = HttpRequestClient.Get(prefix + "instancev1/getdevicesettings", new GetDeviceSettingsRequest(token, instance));

                var request = await received;
                Assert.Null(response);
                Assert.Equal("GET", request.Method);
                // RawUrl is relative, so it is joined to the prefix, with its leading slash
                // trimmed to avoid a double slash, to get a Uri whose query can be parsed.
                var query = System.Web.HttpUtility.ParseQueryString(new Uri(prefix + request.Url.TrimStart('/')).Query);
                Assert.Equal(instance.ToString(), query["InstanceID"]);
                // The token travels in the query as text that contains a UserID: segment followed
                // by the user's Guid.
                Assert.Contains("UserID:" + token.UserID, query["AuthToken"]);
            }
        }

        [Fact]
        public void ARefusedConnectionGivesNull()
        {
            // Opens and at once closes a listener, so the port was free a moment ago and nothing
            // accepts connections on it now.
            Listen(out string prefix).Close();

            // A refused connection makes Post return null instead of throwing.
            Assert.Null(HttpRequestClient.Post(prefix + "x", new ResetPasswordRequest("a@b.example")));
        }

        [Fact]
        public void RSACryptorEncryptsWithThePublicKeyAndDecryptsWithTheStoredPrivateKey()
        {
            var owner = new RSACryptor();
            owner.GenerateKeyPair();
            byte[] publicKey = owner.GetRSAPublicKey();
            byte[] storedPrivateKey = owner.GetRSAPrivateKey();

            // The public key is standard X.509 SubjectPublicKeyInfo, as other platforms read it.
            using (var rsa = RSA.Create())
            {
                // Importing and exporting back to equal bytes shows that the key holds no trailing
                // data and is in its canonical encoding.
                rsa.ImportSubjectPublicKeyInfo(publicKey, out int read);
                Assert.Equal(publicKey.Length, read);
                Assert.Equal(publicKey, rsa.ExportSubjectPublicKeyInfo());
            }

            // The sender holds only the public key bytes, as a remote peer would.
            var sender = new RSACryptor();
            sender.InitForEncryptionFromX509SubjectPublicKeyInfo(publicKey);
            var message = Encoding.UTF8.GetBytes("select instance");
            byte[] cipher = sender.Encrypt(message);

            // A fresh cryptor built only from the stored private key, so decryption cannot rely on
            // state left in the object that generated the pair.
            var restarted = new RSACryptor();
            restarted.InitForDecryption(storedPrivateKey);
            Assert.Equal(message, restarted.Decrypt(cipher));
        }

        [Fact]
        public void ZipWritesAnArchiveThatOthersRead()
        {
            var output = new MemoryStream();
            // The seconds value is even: ZIP entries store DOS times in two-second steps, so an
            // odd second would not read back unchanged.
            var time = new DateTime(2026, 5, 6, 7, 8, 10, DateTimeKind.Utc);
            var zip = new Zip().CreateZip(output);
            zip.PutDirectory("folder");
            zip.PutNextFile("folder/a.txt", time);
            var data = Encoding.UTF8.GetBytes("hello zip");
            zip.Write(data, 0, data.Length);
            zip.Flush();
            // The archive is read only after Close, so the bytes in output must already form a
            // complete archive.
            zip.Close();

            using (var archive = new ZipArchive(new MemoryStream(output.ToArray())))
            {
                // The directory entry carries a trailing slash and comes before the file, in the
                // order the entries were put.
                Assert.Equal(new[] { "folder/", "folder/a.txt" }, archive.Entries.Select(e => e.FullName));
                var entry = archive.GetEntry("folder/a.txt");
                Assert.Equal(time, entry.LastWriteTime.UtcDateTime);
                Assert.Equal("hello zip", new StreamReader(entry.Open()).ReadToEnd());
            }
        }

        [Fact]
        public void ThumbnailsAreCroppedSquaresAndPreviewsKeepTheAspectRatio()
        {
            // A random name keeps parallel runs from sharing the file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var picture = new SkiaSharp.SKBitmap(400, 200))
            using (var data = picture.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
            using (var stream = File.Create(file))
            {
                data.SaveTo(stream);
            }
            var reader = new ImageFileReader();

            // With (false, false, 16) the 400 by 200 picture comes back as a 16 by 16 square, so
            // part of the longer side is cut off.
            using (var thumbnail = SkiaSharp.SKBitmap.Decode(reader.ScaledImage(file, false, false, 16)))
            {
                Assert.Equal((16, 16), (thumbnail.Width, thumbnail.Height));
            }
            // Worked example with bounds 40 by 40: 400x200 halves to 200x100, then to 100x50; one
            // more step would give 50x25, and 25 is below 40, so 100x50 is kept.
            using (var preview = SkiaSharp.SKBitmap.Decode(reader.ScaledImage(file, true, false, 40, 40)))
            {
                // Shrunk by a power of two, no smaller than asked.
                Assert.Equal((100, 50), (preview.Width, preview.Height));
            }
            // A file that does not exist gives null instead of an exception.
            Assert.Null(reader.ScaledImage(file + ".missing", false, false, 16));
        }

        [Fact]
        public void CacheReturnsAnEntryUntilItExpires()
        {
            var cache = new CoreCache();
            var key = Guid.NewGuid().ToString();
            var user = new UserTransportObj { UserID = Guid.NewGuid(), Email = "a@b.example" };

            // A lifetime of 60 keeps the entry live for the Get that follows.
            cache.Set(CacheObjects.Users, key, user, 60);
            Assert.Equal(user.UserID, ((UserTransportObj)cache.Get(CacheObjects.Users, key)).UserID);

            // Setting the same key again with lifetime 0 stores it already expired: Get hides it
            // while GetExpired still returns it.
            cache.Set(CacheObjects.Users, key, user, 0);
            Assert.Null(cache.Get(CacheObjects.Users, key));
            Assert.Equal("a@b.example", ((UserTransportObj)cache.GetExpired(CacheObjects.Users, key)).Email);

            // Remove drops the entry entirely, so GetExpired finds nothing either.
            cache.Remove(CacheObjects.Users, key);
            Assert.Null(cache.GetExpired(CacheObjects.Users, key));
        }
    }
}
