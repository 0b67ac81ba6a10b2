/*
 * Answers an HTTP GET or HEAD request for one file on an accepted TCP socket, and is itself a
 * write-only Stream so the file's download writer can push bytes straight to the socket. Receiving
 * starts in the constructor, and each request is parsed into a header dictionary, validated and
 * answered with a status line and headers, using 206 with Content-Range for a usable Range header.
 * For GET the body comes from ReadFile for the announced offset and length. A disconnect, or a
 * failed or rejected download, disposes the object and its socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using BaseServer.TransportObjects.Streaming;
using BaseServer.TransportObjects.App;
using BaseServer.TransportObjects.FilesFolders;
using SharedClasses;
using SharedClasses.Defines;
using BaseServer.Core.TL.Tcp;
using SharedClasses.Authentication;

namespace BaseServer.Core.TL.Helper
{
    /// <summary>
    /// Standard Tcp streaming connection, based on stream
    /// </summary>
    class TcpStreamingConnection : Stream, IAbstractSocketObserver, IDisposable
    {
        /// <summary>
        /// Set once by Dispose; Write checks it so data written after disposal raises an exception
        /// instead of using the released socket.
        /// </summary>
        private Boolean disposed = false;
        private readonly BaseAuthenticationToken token;
        private readonly Instance localInstance;
        private IncomingTcpConnection socket;

        internal TcpStreamingConnection(Socket socket, FolderFileNode model, BaseAuthenticationToken token,
            Instance localInstance)
        {
            this.localInstance = localInstance;
            this.token = token;
            CurrentModel = model;
            // Receiving starts only after every field is set, since this object is passed to the
            // connection as its observer.
            this.socket = new IncomingTcpConnection(socket, this);
            this.socket.Start();
        }

        /// <summary>
        /// Guarded by the disposed flag so repeated calls are harmless; only explicit disposal
        /// releases the socket and drops the model.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
            if (disposed == false)
            {
                disposed = true;
                /// Find out whether we are called explicitly or from the finalizer
                /// Explicit call: dispose managed resources to have control over
                /// when they are freed.
                if (disposing == true)
                {
                    /// Dispose managed resources
                    if (socket != null)
                    {
                        socket.Dispose();
                        socket = null;
                    }
                    CurrentModel = null;
                }
            }
        }

        /// <summary>
        /// Left empty, so Close frees nothing; Stream's public Dispose goes through Close, so code
        /// here calls Dispose(true) directly to release the socket.
        /// </summary>
        public override void Close()
        {

        }

        /// <summary>
        /// Write-only and non-seekable: reading, seeking, Length, Position and SetLength all throw
        /// NotSupportedException.
        /// </summary>
        public override Boolean CanRead
        {
            get
            {
                return false;
            }
        }

        public override Boolean CanSeek
        {
            get
            {
                return false;
            }
        }

        public override Boolean CanWrite
        {
            get
            {
                return true;
            }
        }

        public override Int64 Length
        {
            get { throw new NotSupportedException(); }
        }

        public override Int64 Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override void Flush()
        {
        }

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            throw new NotSupportedException();
        }

        public override Int64 Seek(Int64 offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Both disposal and a rejected Send reach the caller as EndOfStreamException.
            if(disposed == true)
            {
                throw new EndOfStreamException();
            }
            if (socket.Send(buffer, offset, count) == false)
            {
                throw new EndOfStreamException();
            }
            Logging.LogDebug("TcpStreamingConnection wrote {0} bytes.", count);
        }

        private FolderFileNode CurrentModel { get; set; }

        public void DataReceived(byte[] data, int requestLength)
        {
            string httpResult;
            try
            {
                httpResult = Encoding.ASCII.GetString(data, 0, requestLength);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return;
            }
            var headers = GetHeaders(httpResult);
            // A request needs a method and an HTTP version, and the method must be exactly GET or
            // HEAD.
            var requestValid = headers.ContainsKey("request") && headers.ContainsKey("httpversion");
            requestValid = requestValid && (headers["request"] == "GET" || headers["request"] == "HEAD");
            if (!requestValid)
            {
                Logging.LogError("Only Get and Head is supported.");
                // Close is empty in this class, so the connection stays open after the error is
                // logged.
                Close();
                return;
            }
            var customHeaders = new Dictionary<string, string>();
            /// Compute offset and size
            long offset = 0;
            // The defaults describe the whole file: chunkSize is the byte count and toRead the
            // last byte index, for example 999 for a 1000-byte file.
            var chunkSize = CurrentModel.FileSize;
            var toRead = chunkSize - 1;
            var statusCode = HttpStatusCode.OK;
            string rangeHeader;
            // For a 1000-byte file, 'bytes=100-199' gives offset 100, toRead 199, chunkSize 100,
            // Content-Range 'bytes 100-199/1000' and status 206. 'bytes=100-', or an end at or
            // before the start, reads to byte 999. A suffix form such as 'bytes=-500', or a start
            // outside the file, keeps the full 200 response.
            if (headers.TryGetValue("range", out rangeHeader) && rangeHeader != null)
            {
                var rangeParts = rangeHeader.Split('=');
                var rangeBounds = rangeParts.Length > 1 ? rangeParts[1].Split('-') : new string[0];
                long rangeStart;
                if (rangeBounds.Length > 0 && long.TryParse(rangeBounds[0].Trim(), out rangeStart)
                    && rangeStart >= 0 && rangeStart < CurrentModel.FileSize)
                {
                    offset = rangeStart;
                    long for_read;
                    if (rangeBounds.Length > 1 && long.TryParse(rangeBounds[1].Trim(), out for_read) && for_read > 0)
                    {
                        toRead = Math.Min(for_read, CurrentModel.FileSize - 1);
                    }
                    if (toRead <= offset)
                    {
                        toRead = CurrentModel.FileSize - 1;
                    }
                    chunkSize = (toRead - offset) + 1;
                    customHeaders.Add("Content-Range", "bytes " + offset + "-" + toRead + "/" + CurrentModel.FileSize);
                    statusCode = HttpStatusCode.PartialContent;
                }
            }
            // The empty key carries the status line, for example 'HTTP/1.1 206 PartialContent',
            // built from the numeric code and the enum name; SendHeader writes it first.
            customHeaders.Add(string.Empty, headers["httpversion"] + " " + string.Format("{0} {1}", (int)statusCode, statusCode));
            customHeaders.Add("Content-Type", (SharedClasses.ToolsMimeTypes.GetMimeType(Path.GetExtension(CurrentModel.Title))).Split('/').First() + "/*");
            customHeaders.Add("Content-Length", chunkSize + String.Empty);
            if (!string.IsNullOrWhiteSpace(CurrentModel.Title))
            {
                // The title is URL-encoded before it goes into the header line.
                customHeaders.Add("Content-disposition", string.Format("attachment; filename={0}", WebUtility.UrlEncode(CurrentModel.Title)));
            }
            SendHeader(customHeaders);
            /// Write data
            if (headers["request"] != "GET")
            {
                // HEAD ends after the headers; only GET sends a body.
                return;
            }
            // The read asks for exactly the offset and chunkSize announced in the headers, and the
            // using block disposes the writer whatever the result.
            using (ITLDownloadStreamWriter downloadStreamWriter = localInstance.ReadFile(token, CurrentModel.Id, offset, chunkSize, false))
            {
                if (downloadStreamWriter.Result == TLAPIResult.OK)
                {
                    try
                    {
                        if (!downloadStreamWriter.DownloadTo(this))
                        {
                            Dispose(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex);
                        Dispose(true);
                    }
                }
                else
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// The request line gives 'request', 'url' when it has three tokens, and 'httpversion'. A
        /// one-token line throws inside the try, is logged and leaves no version, so DataReceived
        /// rejects it. Lines are split on Environment.NewLine, so where that is '\n' a trailing
        /// '\r' stays on values, and the Trim calls on the version and the range bounds remove it.
        /// </summary>
        private static Dictionary<string, string> GetHeaders(string sBuffer)
        {
            var headers = new Dictionary<string, string>();
            var firstLine = true;
            foreach (var line in sBuffer.Split(new string[] { Environment.NewLine },
                                                StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (firstLine)
                {
                    ///Extract http request feature etc. (first line), because different format (not as the others)
                    try
                    {
                        var resourceSplit = line.Split(new String[] { " " },
                            StringSplitOptions.RemoveEmptyEntries);
                        headers.Add("request", resourceSplit[0].Trim());
                        if (resourceSplit.Length > 2)
                        {
                            /// Url
                            headers.Add("url", resourceSplit[1].Trim());
                        }
                        headers.Add("httpversion", resourceSplit.Length > 2 ? resourceSplit[2].Trim() : resourceSplit[1].Trim());
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError("Invalid HTTP header start: " + ex);
                    }
                    firstLine = false;
                }
                else
                {
                    ///Extract header fields (field value separated by ":")     
                    var headerName = line.Split(':')[0].ToLower();
                    // Names are lowercased and only the first occurrence is kept. The value is the
                    // text between the first and second colon, with its leading space, so 'Host:
                    // a:80' stores ' a'.
                    if (!headers.ContainsKey(headerName))
                    {
                        headers.Add(headerName,
                            line.Split(':').Length > 1 ? line.Split(':')[1] : string.Empty);
                    }
                }
            }
            return headers;
        }

        /// <summary>
        /// Writes the status line from the empty-key entries first, then the 'Name: value' lines,
        /// then the blank line that ends the header block, all as ASCII.
        /// </summary>
        public void SendHeader(Dictionary<string, string> p_Headers)
        {
            var headerStr = string.Empty;
            /// Set default headers if not specified
            p_Headers = CheckDefaultHeaders(p_Headers);
            /// First append the http return code
            foreach (var header in p_Headers)
            {
                if (string.IsNullOrWhiteSpace(header.Key))
                {
                    headerStr = headerStr + header.Value + Environment.NewLine;
                }
            }
            /// Now append custom headers
            foreach (var header in p_Headers)
            {
                if (!string.IsNullOrWhiteSpace(header.Key))
                {
                    headerStr = headerStr + header.Key + ": " + header.Value + Environment.NewLine;
                }
            }
            /// Append new line
            headerStr += Environment.NewLine;
            byte[] data = Encoding.ASCII.GetBytes(headerStr);
            /// Send header no threading necesary!
            socket.Send(data);
        }

        /// <summary>
        /// Adds Content-Type text/html and Accept-Ranges bytes to the caller's own dictionary only
        /// when those keys are missing; DataReceived always sets Content-Type, so from there only
        /// Accept-Ranges is added.
        /// </summary>
        private static Dictionary<string, string> CheckDefaultHeaders(Dictionary<string, string> p_Headers)
        {
            var defaultHeaders = new Dictionary<string, string>();
            defaultHeaders.Add("Content-Type", "text/html");
            defaultHeaders.Add("Accept-Ranges", "bytes");

            foreach (var header in defaultHeaders)
            {
                if (!p_Headers.ContainsKey(header.Key))
                {
                    p_Headers.Add(header.Key, header.Value);
                }
            }
            return p_Headers;
        }

        public void OnDisconnect(string reason)
        {
            try
            {
                Dispose(true);
            }
            catch
            { }
        }
    }
}
