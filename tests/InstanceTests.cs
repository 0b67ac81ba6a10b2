/*
 * Exercises the local instance that the shared "Device" collection fixture starts, using the
 * fixture's user token and storage folder. NodePath turns disk-relative parts into the instance's
 * node paths for the API calls. The first test checks the key pair the instance registered: a
 * message encrypted with the public key held for it must decrypt with its private key, and asking
 * for a key pair again keeps that key. The other tests create folders straight on disk under the
 * shared storage, then ask the instance about them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BaseServer.Core;
using BaseServer.Core.Helper;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Models;
using SharedClasses.ServerCommunication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The local instance as the app starts and uses it, against the root server stand-in.
    /// </summary>
    [Collection("Device")]
    public class InstanceTests
    {
        private readonly Instance instance;
        private readonly BrowserInstanceToken user;
        private readonly string storage;

        public InstanceTests(DeviceFixture fixture)
        {
            instance = fixture.Instance;
            user = fixture.User;
            storage = fixture.Storage;
        }

        /// <summary>
        /// Joins the instance id in "N" form (32 hex digits) and "storage" ahead of the parts, so
        /// NodePath("work1a2b3c", "copies") gives "&lt;id&gt;/storage/work1a2b3c/copies".
        /// </summary>
        private string NodePath(params string[] parts)
        {
            return string.Join("/", new[] { instance.InstanceID.ToString("N"), "storage" }.Concat(parts));
        }

        [Fact]
        public void FirstStartRegistersTheInstanceWithItsKeyPair()
        {
            byte[] publicKey = RootServerCommunicator.GetInstanceRSAPublicKey(instance.InstanceID);
            Assert.NotNull(publicKey);

            var sender = new BaseServer.Core.Android.Helper.RSACryptor();
            sender.InitForEncryptionFromX509SubjectPublicKeyInfo(publicKey);
            var message = Encoding.UTF8.GetBytes("only this instance reads this");
            Assert.Equal(message, instance.PrivateKeypairCryptor.Decrypt(sender.Encrypt(message)));

            // A second call must not replace the keys: the public key held for the instance stays
            // byte for byte the same.
            KeyPairGenerator.GenerateRSAKeypairIfNecessary(instance.InstanceID);
            Assert.Equal(publicKey, RootServerCommunicator.GetInstanceRSAPublicKey(instance.InstanceID));
            // Single requires the Instances table to hold exactly one row, and its InstanceID must
            // be this instance's.
            Assert.Equal(instance.InstanceID, BaseServer.Core.DAL.DataAccessSystem.Instances.Rows.Cast<System.Data.DataRow>().Select(r => Guid.Parse(r["InstanceID"].ToString())).Single());
        }

        [Fact]
        public void CreatingAFolderWhereOneExistsAnswersThatTheFolderAlreadyExists()
        {
            // Six hex digits of a new Guid keep the folder apart from other runs' folders in the
            // shared storage.
            string folder = "work" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(storage, folder, "copies"));

            Assert.Equal(TLAPIResult.CapabilityOperationFolderAlreadyExisting, instance.CreateFolder(user, NodePath(folder, "copies")).Result);
        }

        [Fact]
        public void ReadingAFileThatIsNotThereAnswersNotFound()
        {
            string folder = "work" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(storage, folder));

            // The parent folder exists, so the answer concerns only the missing file.
            Assert.Equal(TLAPIResult.NodeNotFound, instance.ReadFile(user, NodePath(folder, "gone.txt"), 0, -1, false).Result);
        }
    }
}
