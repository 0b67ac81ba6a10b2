/*
 * Encrypts and decrypts byte messages with 128-bit AES in CFB mode under one key held for the
 * object's lifetime, either generated or supplied. Encrypt pads the plaintext to whole 16-byte
 * blocks, encrypts it under a fresh random 16-byte IV and returns the IV followed by the
 * ciphertext. Decrypt reads the IV from the first 16 bytes, decrypts the rest and strips the
 * padding. The padding is zero bytes ending in one byte that holds the pad length, so
 * block-aligned data gains a full extra block. Dispose releases the cipher object and the random
 * generator.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
namespace SharedClasses.Router
{
    public class AesCryptor : IDisposable
    {
        /// <summary>
        /// Configured cipher whose Key is the key for every encrypt and decrypt call; the IV is
        /// passed in per call instead.
        /// </summary>
        RijndaelManaged rijndaelCFB;
        private RNGCryptoServiceProvider randomNumberGenerator = new RNGCryptoServiceProvider();
        private bool disposed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public AesCryptor()
        {
            rijndaelCFB = new RijndaelManaged();
            rijndaelCFB.BlockSize = 128;
            rijndaelCFB.KeySize = 128;
            rijndaelCFB.Mode = CipherMode.CFB;
            rijndaelCFB.FeedbackSize = 128;
            // The cipher adds no padding of its own because CFBEncryptWithPadding and
            // CFBDecryptWithPadding add and strip it by hand.
            rijndaelCFB.Padding = PaddingMode.None;
            rijndaelCFB.GenerateKey();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AesCryptor(byte[] aesKey)
        {
            rijndaelCFB = new RijndaelManaged();
            rijndaelCFB.BlockSize = 128;
            rijndaelCFB.KeySize = 128;
            rijndaelCFB.Mode = CipherMode.CFB;
            rijndaelCFB.FeedbackSize = 128;
            rijndaelCFB.Padding = PaddingMode.None;
            // Only the key is set here; each call supplies its own IV.
            rijndaelCFB.Key = aesKey;
        }

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue
            GC.SuppressFinalize(this); 
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    if (rijndaelCFB != null)
                    {
                        rijndaelCFB.Dispose();
                        rijndaelCFB = null;
                    }

                    if (randomNumberGenerator != null)
                    {
                        randomNumberGenerator.Dispose();
                        randomNumberGenerator = null;
                    }
                }

                disposed = true;
            }
        }

        /// <summary>
        /// CFBKey
        /// </summary>
        public byte[] CFBKey()
        {
            return rijndaelCFB.Key;
        }

        /// <summary>
        /// Fills the given buffer with a random IV
        /// </summary>
        public void GenerateIV(byte[] iv)
        {
            // generate a random IV
            randomNumberGenerator.GetBytes(iv);
        }

        /// <summary>
        /// CFB decryption
        /// </summary>
        public byte[] CFBDecrypt(byte[] iv, byte[] cipher, int cipherIndex = 0)
        {
            // decrypt
            using (var transform = rijndaelCFB.CreateDecryptor(CFBKey(), iv))
            using (var stream = new MemoryStream(cipher, cipherIndex, cipher.Length - cipherIndex))
            using (var encryptStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
            {
                // The output buffer is sized to the ciphertext after cipherIndex, and the loop
                // keeps reading until it is full or the stream ends. If fewer bytes arrive, the
                // buffer is trimmed to the count actually read.
                var dataLength = cipher.Length - cipherIndex;
                var response = new Byte[dataLength];
                var total = 0;
                int read;
                while (total < dataLength && (read = encryptStream.Read(response, total, dataLength - total)) > 0)
                    total += read;
                if (total < dataLength)
                    Array.Resize(ref response, total);
                return response;
            }
        }

        /// <summary>
        /// CFB decrypt
        /// </summary>
        public byte[] CFBDecryptWithPadding(byte[] iv, byte[] cipher, int cipherIndex = 0)
        {
            // Expects data produced by CFBEncryptWithPadding, whose last plaintext byte holds the
            // pad length.
            var data = CFBDecrypt(iv, cipher, cipherIndex);

            // remove padding
            var pad = (byte)data.Last();
            // Only a pad longer than the data is rejected; the zero pad bytes are not checked. An
            // empty cipher makes Last throw before this check.
            if (data.Length - pad < 0)
            {
                Logging.LogError( "Could not decrypt AES data: Encrypted data length is {0} bytes, padding seems to {1} bytes, which is impossible.", data.Length, pad);
                return null;
            }

            // Example: 32 decrypted bytes ending in 12 keep the first 20.
            var datanopad = new Byte[data.Length - pad];
            Buffer.BlockCopy(data, 0, datanopad, 0, datanopad.Length);
            return datanopad;
        }

        /// <summary>
        /// CFB encrypt with padding
        /// </summary>
        public byte[] CFBEncryptWithPadding(byte[] iv, byte[] plainData, int plainDataIndex = 0, int plainDataLength = -1)
        {
            var transform = rijndaelCFB.CreateEncryptor(CFBKey(), iv);
            try
            {
                using (var plainTextStream = new MemoryStream())
                using (var binWriter = new BinaryWriter(plainTextStream, System.Text.Encoding.UTF8))
                {
                    // write data

                    if (plainDataLength == -1)
                        plainDataLength = plainData.Length - plainDataIndex;

                    binWriter.Write(plainData, plainDataIndex, plainDataLength);

                    // create and write padding
                    var blockCount = plainDataLength / 16;
                    // Example: 20 bytes give blockCount 1, total 32 and padding 12, written as 11
                    // zeros and then 12. 32 bytes give total 48 and padding 16, so the padding is
                    // always between 1 and 16.
                    var plainTextWithPaddingLength = (blockCount + 1) * 16;
                    var paddingLength = plainTextWithPaddingLength - plainDataLength;
                    for (int i = 0; i < paddingLength - 1; i++)
                    {
                        binWriter.Write((byte)0);
                    }
                    binWriter.Write((byte)paddingLength);

                    // encrypt data
                    using (var encryptedTextStream = new MemoryStream())
                    {
                        var encryptStream = new CryptoStream(encryptedTextStream, transform, CryptoStreamMode.Write);
                        encryptStream.Write(plainTextStream.ToArray(), 0, (int)plainTextStream.Length);
                        // FlushFinalBlock completes the encryption so the memory stream holds
                        // every cipher byte before ToArray reads it.
                        encryptStream.FlushFinalBlock();

                        var encryptedData = encryptedTextStream.ToArray();
                        return encryptedData;
                    }
                }
            }
            finally
            {
                // The encryptor is disposed on every exit, including an exception from the write
                // or encrypt steps.
                if (transform != null)
                    transform.Dispose();
            }
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        public byte[] Decrypt(byte[] msgData)
        {
            Byte[] data;
            using (var msgStream = new MemoryStream(msgData))
            using (var reader = new BinaryReader(msgStream))
            {
                // iv cipher data
                var iv = reader.ReadBytes(16);
                data = CFBDecryptWithPadding(iv, msgData, iv.Length);
            }
            return data;
        }

        /// <summary>
        /// Encrypt
        /// </summary>
        public byte[] Encrypt(byte[] msgData)
        {
            // create iv
            Byte[] iv = new Byte[16];
            // A new random IV for each message makes the same plaintext under the same key encrypt
            // differently.
            GenerateIV(iv);
            var cipher = CFBEncryptWithPadding(iv, msgData);

            using (var memstream = new MemoryStream())
            {
                var writer = new BinaryWriter(memstream);
                // BinaryWriter writes byte arrays raw, with no length prefix, so the output is
                // exactly the 16 IV bytes followed by the cipher, the layout Decrypt reads.
                writer.Write(iv);
                writer.Write(cipher);
                return memstream.ToArray();
            }
        }
    }
}
