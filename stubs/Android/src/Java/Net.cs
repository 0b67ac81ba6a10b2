// Stand-in for the Android host: java.net. HTTP goes out for real through System.Net.Http; the
// device's one network interface has the address of the setting ANDROID_LOCAL_IP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;

namespace Java.Net
{
    public enum HttpStatus
    {
        OK = 200
    }

    public class UnknownHostException : IO.IOException
    {
        public UnknownHostException(string message) : base(message)
        {
        }
    }

    public class URL : Lang.Object
    {
        private readonly string spec;

        public URL(string spec)
        {
            this.spec = spec;
        }

        public URLConnection OpenConnection()
        {
            return new HttpURLConnection(new Uri(spec));
        }
    }

    public abstract class URLConnection : Lang.Object
    {
    }

    /// <summary>
    /// Sends the request when the response code is first read: the body is what was written to
    /// OutputStream until then.
    /// </summary>
    public class HttpURLConnection : URLConnection
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false, ConnectCallback = Connect });
        private readonly Uri uri;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly MemoryStream body = new MemoryStream();
        private HttpResponseMessage response;

        /// <summary>
        /// Connections leave from the device's own address, the setting ANDROID_LOCAL_IP.
        /// </summary>
        private static async System.Threading.Tasks.ValueTask<Stream> Connect(SocketsHttpConnectionContext context, System.Threading.CancellationToken cancellation)
        {
            var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            try
            {
                string local = Environment.GetEnvironmentVariable("ANDROID_LOCAL_IP");
                if (local != null)
                {
                    socket.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(local), 0));
                }
                await socket.ConnectAsync(context.DnsEndPoint, cancellation);
                return new NetworkStream(socket, true);
            }
            catch
            {
                socket.Dispose();
                throw;
            }
        }

        internal HttpURLConnection(Uri uri)
        {
            this.uri = uri;
        }

        public string RequestMethod { get; set; } = "GET";

        public int ReadTimeout { get; set; }

        public int ConnectTimeout { get; set; }

        public bool DoInput { get; set; }

        public bool DoOutput { get; set; }

        public bool UseCaches { get; set; }

        public void SetRequestProperty(string key, string value)
        {
            properties[key] = value;
        }

        public Stream OutputStream
        {
            get { return body; }
        }

        public HttpStatus ResponseCode
        {
            get { return (HttpStatus)(int)Send().StatusCode; }
        }

        public Stream InputStream
        {
            get { return Send().Content.ReadAsStream(); }
        }

        public void Disconnect()
        {
            response?.Dispose();
        }

        private HttpResponseMessage Send()
        {
            if (response != null)
            {
                return response;
            }
            var request = new HttpRequestMessage(new HttpMethod(RequestMethod), uri);
            if (DoOutput)
            {
                request.Content = new ByteArrayContent(body.ToArray());
            }
            foreach (var property in properties)
            {
                if (property.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (request.Content != null && property.Key != "Content-Length")
                    {
                        request.Content.Headers.TryAddWithoutValidation(property.Key, property.Value);
                    }
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(property.Key, property.Value);
                }
            }
            var timeout = new System.Threading.CancellationTokenSource(ReadTimeout > 0 ? ReadTimeout : int.MaxValue);
            try
            {
                response = client.Send(request, timeout.Token);
            }
            catch (HttpRequestException e) when (e.InnerException is SocketException socketError && socketError.SocketErrorCode == SocketError.HostNotFound)
            {
                throw new UnknownHostException(uri.Host);
            }
            return response;
        }
    }

    public class InetAddress : Lang.Object
    {
        internal InetAddress(System.Net.IPAddress address)
        {
            HostAddress = address.ToString();
            IsLoopbackAddress = System.Net.IPAddress.IsLoopback(address);
        }

        public string HostAddress { get; }

        public bool IsLoopbackAddress { get; }
    }

    public class Inet4Address : InetAddress
    {
        internal Inet4Address(System.Net.IPAddress address) : base(address)
        {
        }
    }

    public class InterfaceAddress : Lang.Object
    {
        internal InterfaceAddress(InetAddress address)
        {
            Address = address;
        }

        public InetAddress Address { get; }
    }

    public class NetworkInterface : Lang.Object
    {
        private NetworkInterface(IList<InterfaceAddress> addresses)
        {
            InterfaceAddresses = addresses;
        }

        public IList<InterfaceAddress> InterfaceAddresses { get; }

        public static Util.IEnumeration NetworkInterfaces
        {
            get
            {
                var address = System.Net.IPAddress.Parse(Environment.GetEnvironmentVariable("ANDROID_LOCAL_IP") ?? "127.0.0.1");
                var inet = address.AddressFamily == AddressFamily.InterNetwork ? new Inet4Address(address) : new InetAddress(address);
                return new Util.ListEnumeration(new Lang.Object[] { new NetworkInterface(new List<InterfaceAddress> { new InterfaceAddress(inet) }) });
            }
        }
    }
}
