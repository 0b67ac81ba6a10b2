using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BaseServer.Core;
using BaseServer.Core.Helper;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations.Transfers;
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

            KeyPairGenerator.GenerateRSAKeypairIfNecessary(instance.InstanceID);
            Assert.Equal(publicKey, RootServerCommunicator.GetInstanceRSAPublicKey(instance.InstanceID));
            Assert.Equal(instance.InstanceID, BaseServer.Core.DAL.DataAccessSystem.Instances.Rows.Cast<System.Data.DataRow>().Select(r => Guid.Parse(r["InstanceID"].ToString())).Single());
        }

        [Fact]
        public void TheUserBrowsesAndChangesTheDevicesFolders()
        {
            string folder = "work" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(storage, folder));
            File.WriteAllText(Path.Combine(storage, folder, "a.txt"), "hello");

            var roots = instance.GetFolderChildren(user, instance.InstanceID.ToString("N"));
            Assert.Contains(roots.ResultList, node => node.Id == NodePath());
            var files = instance.GetFolderChildren(user, NodePath(folder));
            var file = Assert.Single(files.ResultList);
            Assert.Equal(("a.txt", 5L, FolderFileNode.FolderFileNodeType.FILE), (file.Title, file.FileSize, file.Type));

            Assert.Equal(TLAPIResult.Success, instance.CreateFolder(user, NodePath(folder, "copies")).Result);
            Assert.NotEqual(TLAPIResult.Success, instance.CreateFolder(user, NodePath(folder, "copies")).Result);
            Assert.Equal(TLAPIResult.Success, instance.RenameNode(user, NodePath(folder, "a.txt"), "b.txt").Result);

            var operation = instance.MoveCopyFileFolderAsync(user, new[] { NodePath(folder, "b.txt") }, NodePath(folder, "copies"), false);
            FileOpState state = FileOpState.None;
            for (int i = 0; i < 100 && state != FileOpState.Done; i++)
            {
                Thread.Sleep(50);
                state = instance.GetFileOperationState(user, operation.FileOperationID).State;
            }
            Assert.Equal(FileOpState.Done, state);
            Assert.Equal("hello", File.ReadAllText(Path.Combine(storage, folder, "copies", "b.txt")));

            Assert.Equal(TLAPIResult.Success, instance.DeleteFilesFolders(user, new[] { NodePath(folder, "b.txt") }, false).Result);
            Assert.Equal(new[] { "copies" }, Directory.GetFileSystemEntries(Path.Combine(storage, folder)).Select(Path.GetFileName));
        }

        [Fact]
        public void FavoritesAreAddedListedAndRemoved()
        {
            string folder = "fav" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(storage, folder));

            Assert.Equal(TLAPIResult.Success, instance.AddFavorite(NodePath(folder), user).Result);
            Assert.Contains(instance.GetFavorites(user, instance.InstanceID).ResultList, node => node.Id == NodePath(folder));
            Assert.Equal(TLAPIResult.Success, instance.RemoveFavorite(NodePath(folder), user).Result);
            Assert.DoesNotContain(instance.GetFavorites(user, instance.InstanceID).ResultList, node => node.Id == NodePath(folder));
            Assert.True(Directory.Exists(Path.Combine(storage, folder)));
        }

        [Fact]
        public void TheCameraRollListsThePhotosByMonth()
        {
            var months = instance.GetMonthsWithPhotosSorted(user, instance.InstanceID).DoubleIndexDictionary;
            Assert.Equal(new[] { 3, 7 }, months[2026].Keys);

            var march = instance.GetPhotosByMonth(user, instance.InstanceID, 2026, 3, 0, 10, Guid.Empty);
            Assert.Equal("march.jpg", Assert.Single(march.ResultList).Title);
        }
    }
}
