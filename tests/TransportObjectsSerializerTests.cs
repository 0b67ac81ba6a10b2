/*
 * Round-trips TL requests and responses through one shared TransportObjectsSerializer. Each test
 * builds a message, writes it to a memory stream, and reads it back asking only for the base type.
 * It then checks that the concrete subtype and its fields survived: token values, node lists with
 * properties, and the recycling-bin flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TL messages go through the precompiled serializer as BinarySerialization calls it: written
    /// as the object, read back as the base type that the handler expects.
    /// </summary>
    public class TransportObjectsSerializerTests
    {
        /// <summary>
        /// One instance serves every test in the class, so each round trip also reuses the same
        /// serializer.
        /// </summary>
        private static readonly TransportObjectsSerializer serializer = new TransportObjectsSerializer();

        /// <summary>
        /// Serializes into one stream, then deserializes from a second stream built from its bytes,
        /// requesting T as the type. The final cast throws InvalidCastException if the result is
        /// not a T.
        /// </summary>
        private static T RoundTrip<T>(object message)
        {
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, message);
                // ToArray copies the whole written buffer whatever the position, so the reader
                // starts at offset 0 without rewinding the first stream.
                using (var read = new MemoryStream(stream.ToArray()))
                {
                    return (T)serializer.Deserialize(read, null, typeof(T));
                }
            }
        }

        [Fact]
        public void RequestWithTokenComesBackAsItsOwnType()
        {
            var token = new RemoteInstanceAccessToken(Guid.NewGuid(), Guid.NewGuid(), "de", "sign", Guid.NewGuid());
            var request = new SingleNodeRelatedRequest(token, "/instance/folder/file.txt");

            // IsType requires the exact type. Asking for the base type must still yield the
            // concrete SingleNodeRelatedRequest.
            var read = Assert.IsType<SingleNodeRelatedRequest>(RoundTrip<BaseAuthenticatedRequest>(request));

            Assert.Equal(request.NodePath, read.NodePath);
            // The test expects a token made by this five-argument constructor to arrive with type
            // ThirdParty.
            Assert.Equal(TokenType.ThirdParty, read.InstanceAccessToken.Type);
            Assert.Equal(token.StringRepresentation, read.InstanceAccessToken.StringRepresentation);
            Assert.Equal(token.RequestSign, read.InstanceAccessToken.RequestSign);
            Assert.Equal(token.SendingInstanceID, read.InstanceAccessToken.SendingInstanceID);
            Assert.Equal("de", read.InstanceAccessToken.UserLanguage);
        }

        [Fact]
        public void ResponseWithNodeListComesBackWhole()
        {
            var file = new FolderFileNode("/a/b.jpg")
            {
                Title = "b.jpg",
                FileSize = 1234,
                UpdatedAt = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc),
                Permissions = StorageAccessPermissions.Read | StorageAccessPermissions.Write,
                OS = OSType.Android
            };
            file.AddProperty(FolderFileNode.FolderFileProperty.IsFavorite, "true");
            file.AddProperty(FolderFileNode.FolderFileProperty.CreationDate, "2026");
            var folder = new FolderFileNode("/a") { Title = "a", Permissions = StorageAccessPermissions.All };
            var response = new TLAPIResponseFolderFileNode(TLAPIResult.Success, "done", new List<FolderFileNode> { folder, file });

            // Reading as TLAPIResponse must still yield the concrete response together with its
            // node list.
            var read = Assert.IsType<TLAPIResponseFolderFileNode>(RoundTrip<TLAPIResponse>(response));

            Assert.Equal(TLAPIResult.Success, read.Result);
            Assert.Equal("done", read.Message);
            var nodes = read.ResultList.ToList();
            // The node order must survive: folder first, file second, as they were added.
            Assert.Equal(new[] { "/a", "/a/b.jpg" }, nodes.Select(n => n.Id));
            Assert.Equal(StorageAccessPermissions.All, nodes[0].Permissions);
            Assert.Equal(1234, nodes[1].FileSize);
            // The read value is converted with ToUniversalTime before comparing, so only the
            // instant must match, not the DateTimeKind it comes back with.
            Assert.Equal(file.UpdatedAt, nodes[1].UpdatedAt.ToUniversalTime());
            Assert.Equal(StorageAccessPermissions.Read | StorageAccessPermissions.Write, nodes[1].Permissions);
            Assert.Equal(OSType.Android, nodes[1].OS);
            // xUnit compares the two property collections element by element, so both added
            // properties and their values must survive.
            Assert.Equal(file.Properties, nodes[1].Properties);
        }

        /// <summary>
        /// The serializer maps only some token kinds to the wire; each kind that the code puts on a
        /// token that crosses TL must be one of them.
        /// </summary>
        [Theory]
        [InlineData(TokenType.RemoteInstance)]
        [InlineData(TokenType.BROWSER_INSTANCE_TOKEN)]
        public void EveryTokenKindCrossesTL(TokenType type)
        {
            var token = new RemoteInstanceAccessToken { Type = type, UserID = Guid.NewGuid(), RandomValue = "12345678" };
            var request = new SingleNodeRelatedRequest(token, "/x");

            // A direct cast is used here, so a wrong type fails with InvalidCastException rather
            // than an assertion message.
            var read = (SingleNodeRelatedRequest)RoundTrip<BaseAuthenticatedRequest>(request);

            Assert.Equal(type, read.InstanceAccessToken.Type);
            Assert.Equal(token.UserID, read.InstanceAccessToken.UserID);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DeleteRequestKeepsWhetherToUseTheRecyclingBin(bool moveToRecyclingBin)
        {
            // Both flag values are tried, so a flag that is dropped and falls back to either
            // default still fails one case.
            var request = new DeleteFilesFoldersRequest(new RemoteInstanceAccessToken(), new[] { "/a/b.txt" }, moveToRecyclingBin);

            var read = Assert.IsType<DeleteFilesFoldersRequest>(RoundTrip<BaseAuthenticatedRequest>(request));

            Assert.Equal(moveToRecyclingBin, read.MoveToRecyclingBin);
        }
    }
}
