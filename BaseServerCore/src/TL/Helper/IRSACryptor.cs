/*
 * RSA helper. It can generate or export a key pair, or load a public key from X.509
 * SubjectPublicKeyInfo bytes for Encrypt or private key bytes for Decrypt.
 */
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.TL.Helper
{
    public interface IRSACryptor : IDependencyService
    {
        byte[] GetRSAPublicKey();
        byte[] GetRSAPrivateKey();
        void GenerateKeyPair();
        void InitForEncryptionFromX509SubjectPublicKeyInfo(byte[] x509SubjectPublicKeyInfo);
        void InitForDecryption(byte[] privateKeyData);
        byte[] Encrypt(byte[] plaintext);
        byte[] Decrypt(byte[] plaintext);
    }
}
