/*
 * Base of the RSA key formatters: Write encodes the parameters into a stream, or into a new array
 * with or without the private part. The helpers keep INTEGER and BIT STRING contents right: a
 * leading zero byte keeps a value whose top bit is set from reading as negative.
 */
using System.IO;

namespace BaseServer.Core.Android.PCLCrypto.Formatters
{
    internal abstract class KeyFormatter
    {
        /// <summary>
        /// The object identifier 1.2.840.113549.1.1.1 (rsaEncryption), DER-encoded.
        /// </summary>
        protected static readonly byte[] RsaEncryptionObjectIdentifier = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01 };

        internal static readonly KeyFormatter X509SubjectPublicKeyInfo = new X509SubjectPublicKeyInfoFormatter();

        internal static readonly KeyFormatter Pkcs1PrependZeros = new Pkcs1KeyFormatter(true);

        internal void Write(Stream stream, RSAParameters parameters)
        {
            WriteCore(stream, parameters);
        }

        internal byte[] Write(RSAParameters parameters, bool includePrivateKey)
        {
            if (!includePrivateKey)
            {
                parameters = new RSAParameters { Modulus = parameters.Modulus, Exponent = parameters.Exponent };
            }
            using (var stream = new MemoryStream())
            {
                WriteCore(stream, parameters);
                return stream.ToArray();
            }
        }

        protected abstract void WriteCore(Stream stream, RSAParameters parameters);

        protected static bool HasPrivateKey(RSAParameters parameters)
        {
            return parameters.D != null;
        }

        /// <summary>
        /// The value with a zero byte in front when its top bit is set, or always when asked.
        /// </summary>
        protected static byte[] PrependLeadingZero(byte[] value, bool alwaysPrependZero = false)
        {
            if (!alwaysPrependZero && value.Length > 0 && (value[0] & 0x80) == 0)
            {
                return value;
            }
            var result = new byte[value.Length + 1];
            value.CopyTo(result, 1);
            return result;
        }
    }
}
