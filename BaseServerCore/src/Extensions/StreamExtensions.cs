/*
 * Copies whatever remains in a stream into a byte array, reading 64 KB chunks into an in-memory
 * buffer until the stream reports no more data.
 */
using System.IO;
using System.Linq;
using BaseServer.TransportObjects.System;
using Android.Content.PM;
using Android.App;
using Android.Widget;

namespace BaseServer.Core.Extensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Read all bytes from stream into a byte array
        /// </summary>
        public static byte[] ReadFully(this Stream input)
        {
            var buffer = new byte[64 * 1024];

            using (var ms = new MemoryStream())
            {
                int read;
                // A Read result of 0 marks the end of the stream; a short read is not treated as
                // the end, and only the returned count is copied.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }
    }
}
