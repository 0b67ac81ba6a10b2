// Stand-in for the Android host: RSA keys, key specs and the OAEP cipher over
// System.Security.Cryptography.
using System;
using System.Security.Cryptography;
using NumericInteger = System.Numerics.BigInteger;

namespace Java.Security
{
    public interface IKey : Android.Runtime.IJavaObject
    {
    }

    public interface IPublicKey : IKey
    {
    }

    public interface IPrivateKey : IKey
    {
    }

    public class KeyPair : Lang.Object
    {
        internal KeyPair(IPublicKey publicKey, IPrivateKey privateKey)
        {
            Public = publicKey;
            Private = privateKey;
        }

        public IPublicKey Public { get; }

        public IPrivateKey Private { get; }
    }

    public class KeyPairGenerator : Lang.Object
    {
        private int keySize = 2048;

        public static KeyPairGenerator GetInstance(string algorithm)
        {
            return new KeyPairGenerator();
        }

        public void Initialize(int keysize)
        {
            keySize = keysize;
        }

        public KeyPair GenerateKeyPair()
        {
            using (var rsa = RSA.Create(keySize))
            {
                RSAParameters parameters = rsa.ExportParameters(true);
                return new KeyPair(new RsaPublicKey(parameters), new RsaPrivateKey(parameters));
            }
        }
    }

    public class KeyFactory : Lang.Object
    {
        public static KeyFactory GetInstance(string algorithm)
        {
            return new KeyFactory();
        }

        public IPublicKey GeneratePublic(Spec.IKeySpec keySpec)
        {
            using (var rsa = RSA.Create())
            {
                rsa.ImportSubjectPublicKeyInfo(((Spec.X509EncodedKeySpec)keySpec).Encoded, out _);
                return new RsaPublicKey(rsa.ExportParameters(false));
            }
        }

        /// <summary>
        /// A key from its modulus and private exponent. The primes are found again from them and
        /// the public exponent 65537 that generated keys use, so the key works with the platform's
        /// RSA.
        /// </summary>
        public IPrivateKey GeneratePrivate(Spec.IKeySpec keySpec)
        {
            var spec = (Spec.RSAPrivateKeySpec)keySpec;
            return new RsaPrivateKey(RsaPrivateKey.Recover(spec.Modulus.Value, spec.PrivateExponent.Value, 65537));
        }

        public Lang.Object GetKeySpec(IKey key, Lang.Class keySpec)
        {
            var privateKey = (RsaPrivateKey)key;
            return new Spec.RSAPrivateKeySpec(privateKey.Modulus, privateKey.PrivateExponent);
        }
    }

    internal sealed class RsaPublicKey : Lang.Object, IPublicKey
    {
        internal RsaPublicKey(RSAParameters parameters)
        {
            Parameters = parameters;
        }

        internal RSAParameters Parameters { get; }
    }

    internal sealed class RsaPrivateKey : Lang.Object, IPrivateKey, Interfaces.IRSAPrivateCrtKey
    {
        internal RsaPrivateKey(RSAParameters parameters)
        {
            Parameters = parameters;
        }

        internal RSAParameters Parameters { get; }

        public Math.BigInteger Modulus => Integer(Parameters.Modulus);

        public Math.BigInteger PublicExponent => Integer(Parameters.Exponent);

        public Math.BigInteger PrivateExponent => Integer(Parameters.D);

        public Math.BigInteger PrimeP => Integer(Parameters.P);

        public Math.BigInteger PrimeQ => Integer(Parameters.Q);

        public Math.BigInteger PrimeExponentP => Integer(Parameters.DP);

        public Math.BigInteger PrimeExponentQ => Integer(Parameters.DQ);

        public Math.BigInteger CrtCoefficient => Integer(Parameters.InverseQ);

        private static Math.BigInteger Integer(byte[] unsignedBigEndian)
        {
            return new Math.BigInteger(new NumericInteger(unsignedBigEndian, true, true));
        }

        private static byte[] Bytes(NumericInteger value, int length)
        {
            byte[] raw = value.ToByteArray(true, true);
            var padded = new byte[length];
            Buffer.BlockCopy(raw, 0, padded, length - raw.Length, raw.Length);
            return padded;
        }

        /// <summary>
        /// Factors n from d and e: d*e-1 is a multiple of the group order, so some square root
        /// of 1 found from it is not +-1 and shares a prime with n.
        /// </summary>
        internal static RSAParameters Recover(NumericInteger n, NumericInteger d, int e)
        {
            NumericInteger k = d * e - 1;
            int t = 0;
            NumericInteger r = k;
            while (r.IsEven)
            {
                r >>= 1;
                t++;
            }
            for (int g = 2; g < 1000; g++)
            {
                NumericInteger y = NumericInteger.ModPow(g, r, n);
                if (y.IsOne || y == n - 1)
                {
                    continue;
                }
                for (int i = 0; i < t; i++)
                {
                    NumericInteger x = NumericInteger.ModPow(y, 2, n);
                    if (x.IsOne)
                    {
                        NumericInteger p = NumericInteger.GreatestCommonDivisor(y - 1, n);
                        NumericInteger q = n / p;
                        int size = n.ToByteArray(true, true).Length;
                        int half = (size + 1) / 2;
                        return new RSAParameters
                        {
                            Modulus = Bytes(n, size),
                            Exponent = Bytes(e, 3),
                            D = Bytes(d, size),
                            P = Bytes(p, half),
                            Q = Bytes(q, half),
                            DP = Bytes(d % (p - 1), half),
                            DQ = Bytes(d % (q - 1), half),
                            InverseQ = Bytes(NumericInteger.ModPow(q, p - 2, p), half)
                        };
                    }
                    if (x == n - 1)
                    {
                        break;
                    }
                    y = x;
                }
            }
            throw new CryptographicException("The private key does not fit the public exponent.");
        }
    }
}

namespace Java.Security.Interfaces
{
    public interface IRSAPrivateCrtKey : IPrivateKey
    {
        Math.BigInteger Modulus { get; }

        Math.BigInteger PublicExponent { get; }

        Math.BigInteger PrivateExponent { get; }

        Math.BigInteger PrimeP { get; }

        Math.BigInteger PrimeQ { get; }

        Math.BigInteger PrimeExponentP { get; }

        Math.BigInteger PrimeExponentQ { get; }

        Math.BigInteger CrtCoefficient { get; }
    }
}

namespace Java.Security.Spec
{
    public interface IKeySpec : Android.Runtime.IJavaObject
    {
    }

    public class RSAPrivateKeySpec : Lang.Object, IKeySpec
    {
        public RSAPrivateKeySpec(Math.BigInteger modulus, Math.BigInteger privateExponent)
        {
            Modulus = modulus;
            PrivateExponent = privateExponent;
        }

        public Math.BigInteger Modulus { get; }

        public Math.BigInteger PrivateExponent { get; }
    }

    public class X509EncodedKeySpec : Lang.Object, IKeySpec
    {
        public X509EncodedKeySpec(byte[] encodedKey)
        {
            Encoded = encodedKey;
        }

        public byte[] Encoded { get; }
    }
}

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2
    }

    /// <summary>
    /// RSA with the padding the transformation names: OAEP with SHA-1, else PKCS#1 v1.5.
    /// </summary>
    public class Cipher : Java.Lang.Object
    {
        private readonly RSAEncryptionPadding padding;
        private CipherMode mode;
        private RSAParameters key;

        private Cipher(RSAEncryptionPadding padding)
        {
            this.padding = padding;
        }

        public static Cipher GetInstance(string transformation)
        {
            return new Cipher(transformation.Contains("OAEPWithSHA-1") ? RSAEncryptionPadding.OaepSHA1 : RSAEncryptionPadding.Pkcs1);
        }

        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            mode = opmode;
            this.key = key is Java.Security.RsaPublicKey publicKey ? publicKey.Parameters : ((Java.Security.RsaPrivateKey)key).Parameters;
        }

        public byte[] DoFinal(byte[] input)
        {
            using (var rsa = RSA.Create(key))
            {
                return mode == CipherMode.EncryptMode ? rsa.Encrypt(input, padding) : rsa.Decrypt(input, padding);
            }
        }
    }
}
