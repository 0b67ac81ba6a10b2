/*
 * Holds one RSA public key and one private key, each with its own OAEP cipher. GenerateKeyPair
 * creates a 2048-bit pair and sets up both ciphers. InitForEncryptionFromX509SubjectPublicKeyInfo
 * and InitForDecryption each load only one side, so Encrypt and Decrypt need the matching setup
 * first. The private key is exported as a Java object stream of modulus and private exponent, the
 * same layout InitForDecryption reads back.
 */
using System;
using BaseServer.Core.TL.Helper;
using SharedClasses.DependencyResolver;
using Javax.Crypto;
using System.IO;
using Java.Interop;
using Java.Security;
using Java.Security.Spec;
using Java.Security.Interfaces;

namespace BaseServer.Core.Android.Helper
{
	public class RSACryptor : IRSACryptor
	{
		IPublicKey pubKey;
		IPrivateKey privKey;
		Cipher encCipher;
		Cipher decCipher;

		public RSACryptor ()
		{
		}

		#region IRSACryptor implementation

		public byte[] GetRSAPublicKey ()
		{
			// Without a private key the result is an empty array, and that includes the case where
			// only the public side was loaded.
			if (privKey == null) {
				return new byte[0];
			}

			var privK = privKey.JavaCast<IRSAPrivateCrtKey>();
			// Java's BigInteger.ToByteArray gives big-endian two's-complement bytes, which may
			// begin with a 0x00 sign byte.
			var rsaParams = new PCLCrypto.RSAParameters {
				Modulus = privK.Modulus.ToByteArray(),
				Exponent = privK.PublicExponent.ToByteArray(),
				P = privK.PrimeP.ToByteArray(),
				Q = privK.PrimeQ.ToByteArray(),
				DP = privK.PrimeExponentP.ToByteArray(),
				DQ = privK.PrimeExponentQ.ToByteArray(),
				InverseQ = privK.CrtCoefficient.ToByteArray (),
				D = privK.PrivateExponent.ToByteArray()
			};

			using (var ms = new MemoryStream()) {
				PCLCrypto.Formatters.KeyFormatter.X509SubjectPublicKeyInfo.Write (ms, rsaParams);
				ms.Seek (0, SeekOrigin.Begin);

				return ms.ToArray();
			}
		}

		public byte[] GetRSAPrivateKey ()
		{
			if (privKey == null)
			{
				return new byte[0];
			}

			// An RSAPrivateKeySpec holds only the modulus and private exponent, so the CRT values
			// are not exported.
			var factory = KeyFactory.GetInstance("RSA");
			var spec = (RSAPrivateKeySpec) factory.GetKeySpec(privKey, Java.Lang.Class.FromType(typeof(RSAPrivateKeySpec)));
			using (var ms = new MemoryStream())
			{
				var oout = new Java.IO.ObjectOutputStream(ms);
				oout.WriteObject(spec.Modulus);
				oout.WriteObject(spec.PrivateExponent);
				oout.Close();

				return ms.ToArray();
			}
		}

		public void GenerateKeyPair ()
		{
			var kpGenerator = KeyPairGenerator.GetInstance ("RSA");
			kpGenerator.Initialize (2048);

			var pair = kpGenerator.GenerateKeyPair ();
			pubKey = pair.Public;
			privKey = pair.Private;

			InitEncCipher ();
			InitDecCipher ();
		}

		void InitEncCipher()
		{
			// With a 2048-bit key and SHA-1 OAEP, one plaintext may hold at most 256 - 2*20 - 2 =
			// 214 bytes, and each ciphertext is 256 bytes.
			encCipher = Cipher.GetInstance ("RSA/ECB/OAEPWithSHA-1AndMGF1Padding");
			encCipher.Init (CipherMode.EncryptMode, pubKey);
		}

		void InitDecCipher()
		{
			decCipher = Cipher.GetInstance ("RSA/ECB/OAEPWithSHA-1AndMGF1Padding");
			decCipher.Init (CipherMode.DecryptMode, privKey);
		}

		public void InitForEncryptionFromX509SubjectPublicKeyInfo(byte[] x509SubjectPublicKeyInfo)
		{
			var encodeKeySpec = new X509EncodedKeySpec(x509SubjectPublicKeyInfo);
			pubKey = KeyFactory.GetInstance("RSA").GeneratePublic(encodeKeySpec);

			InitEncCipher ();
		}

		public void InitForDecryption (byte[] privateKeyData)
		{
			using (var bi = new MemoryStream(privateKeyData))
			{
				var oin = new Java.IO.ObjectInputStream(bi);
				// Objects are read in the order GetRSAPrivateKey writes them: modulus first, then
				// exponent.
				var modulus = (Java.Math.BigInteger) oin.ReadObject();
				var exponent = (Java.Math.BigInteger) oin.ReadObject();

				var spec = new RSAPrivateKeySpec(modulus, exponent);
				var factory = KeyFactory.GetInstance("RSA");
				privKey = factory.GeneratePrivate(spec);

				InitDecCipher ();
			}
		}

		public byte[] Encrypt (byte[] plaintext)
		{
			return encCipher.DoFinal (plaintext);
		}

		public byte[] Decrypt (byte[] cipher)
		{
			return decCipher.DoFinal (cipher);
		}
		#endregion
	}
}
