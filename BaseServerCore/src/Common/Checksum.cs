/*
 * Md5 hashes the UTF-8 bytes of a string and returns them as lowercase hex. Adler32 folds a byte
 * range into an Adler-32 value, and passing an earlier result back as initial continues that
 * running checksum.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace BaseServer.Core.Common
{
    /// <summary>
    /// Provides all needed methods for calculating the hash sums of byte arrays
    /// </summary>
    public static class Checksum
    {
        public static string Md5(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var sb = new StringBuilder();
                for (var i = 0; i < hash.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits through "x2", so the 16-byte MD5
                    // hash always yields a 32-character string.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        public static Int32 Adler32(Byte[] data, Int32 initial, Int32 start, Int32 length)
        {
            if (data == null) return initial;
            const UInt32 A32MODULO = 65521; // largest prime number that fits in 16 bit

            // The value is packed with sum a in the low 16 bits and sum b in the high 16. For
            // example, initial 1 and the single byte 0x61 give a=98 and b=98, so 0x00620062 is
            // returned.
            UInt32 a = (UInt32)(initial & 0xffff);
            UInt32 b = (UInt32)((initial >> 16) & 0xffff);
            Int32 j = start;

            while (length > 0)
            {
                // Working in chunks of at most 5552 bytes keeps the unsigned sums below 32-bit
                // overflow until the modulo step.
                Int32 tlen = (length < 5552) ? length : 5552; // optimization reduces division and remainder operations
                length -= tlen;

                for (Int32 i = 0; i < tlen; ++i)
                {
                    a += data[j++];
                    b += a;
                }

                a %= A32MODULO;
                b %= A32MODULO;
            }

            return (Int32)((b << 16) | (a & 0xffff));
        }
    }
}
