/*
 * Encodes a BaseAuthenticatedRequest and its derived request types with protobuf-net's
 * ProtoWriter. Write first calls WriteSubtype, which tests the runtime type against a fixed chain
 * of derived types. On the first match, WriteSubtype emits that subtype's field header, wraps it
 * in a length-prefixed sub-item and hands it to the matching Write overload of this partial class.
 * Write then adds the base type's own data, the instance access token, as a nested message at
 * field 18. The field numbers used here must agree with the reading side, or requests decode as
 * the wrong type or lose data.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class TransportObjectsSerializer : TypeModel
{
	/// <summary>
	/// Writes a request of any known derived type: first the subtype block, then the token field. A
	/// null obj fails at the GetType call in WriteSubtype, so callers must pass an instance.
	/// </summary>
	private static void Write(global::BaseServer.TransportObjects.BaseAuthenticatedRequest obj, ProtoWriter dest)
	{
		// The subtype goes out before the base field, the order protobuf-net uses for inheritance.
		// The derived type's data therefore sits in its own nested message ahead of field 18.
		WriteSubtype(obj, dest);
		global::SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken token = obj.InstanceAccessToken;
		// A null token writes nothing, so the message simply lacks field 18. The reader then
		// leaves InstanceAccessToken at whatever default its type gives it.
		if (token != null)
		{
			// WireType.String here means length-delimited, the protobuf wire type for nested
			// messages. Field 18 does not clash with the subtype fields, whose numbers skip 18 and
			// 19.
			ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.String, dest);
			// Unlike the subtype blocks, this call passes the token object itself to StartSubItem
			// rather than null. The returned SubItemToken must go to the matching EndSubItem so
			// the writer can close the length prefix.
			SubItemToken st = ProtoWriter.StartSubItem(token, dest);
			// The cast selects the Write overload declared for BaseAuthenticationToken, so the
			// token is encoded through that base type's writer whatever its concrete type.
			Write((global::SharedClasses.Authentication.BaseAuthenticationToken)token, dest);
			ProtoWriter.EndSubItem(st, dest);
		}
	}

	/// <summary>
	/// Writes at most one subtype block, chosen by the first `as` cast that succeeds. The exact
	/// base type writes nothing, and any unlisted derived type makes ThrowUnexpectedSubtype throw.
	/// </summary>
	private static void WriteSubtype(global::BaseServer.TransportObjects.BaseAuthenticatedRequest obj, ProtoWriter dest)
	{
		// Each `as` test also matches classes derived from the tested type. If one listed type
		// inherited from another, the one checked earlier would win, so reordering these blocks
		// can change which field number is written.
		global::BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest t1 = obj as global::BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest;
		SubItemToken st;
		if (t1 != null)
		{
			// Field 1 with a length-delimited header marks a DeleteFilesFoldersRequest. The reader
			// uses this number to decide which derived type to build.
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			// Each subtype block passes null as the instance, then closes with EndSubItem so the
			// nested length is fixed before returning.
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t1, dest);
			ProtoWriter.EndSubItem(st, dest);
			// Returning right after the match keeps the output to a single subtype field, even if
			// later casts would also succeed.
			return;
		}
		global::BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest t2 = obj as global::BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest;
		if (t2 != null)
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t2, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// The numbers are not contiguous. This block uses 5, skipping 3 and 4, so the numbers must
		// be kept as written, not renumbered by position.
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest t3 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest;
		if (t3 != null)
		{
			ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t3, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest t4 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest;
		if (t4 != null)
		{
			ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t4, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest t5 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest;
		if (t5 != null)
		{
			// Field 8 follows 6, leaving 7 unused in this chain.
			ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t5, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest t6 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest;
		if (t6 != null)
		{
			// From here the numbers run 10 through 17 in order for the next eight blocks.
			ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t6, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest t7 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest;
		if (t7 != null)
		{
			ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t7, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest t8 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest;
		if (t8 != null)
		{
			ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t8, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest t9 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest;
		if (t9 != null)
		{
			ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t9, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest t10 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest;
		if (t10 != null)
		{
			ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t10, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest t11 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest;
		if (t11 != null)
		{
			ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t11, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest t12 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest;
		if (t12 != null)
		{
			ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t12, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest t13 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest;
		if (t13 != null)
		{
			ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t13, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// The numbering jumps from 17 to 20 here because 18 is taken by the token field in Write.
		// Field 19 appears in neither method.
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationUserCommandRequest t14 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationUserCommandRequest;
		if (t14 != null)
		{
			ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t14, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles.RenameFileFolderRequest t15 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles.RenameFileFolderRequest;
		if (t15 != null)
		{
			ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t15, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// A move/copy request is field 22. Like every block, it writes only a header and a
		// sub-item here, leaving the request's own members to its Write overload.
		global::BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.MoveCopyFileFolderRequest t16 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.MoveCopyFileFolderRequest;
		if (t16 != null)
		{
			ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t16, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetMonthsWithPhotosRequest t17 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetMonthsWithPhotosRequest;
		if (t17 != null)
		{
			ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t17, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ReadFileRequest t18 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ReadFileRequest;
		if (t18 != null)
		{
			ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t18, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Inbox.GetInboxNodeRequest t19 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Inbox.GetInboxNodeRequest;
		if (t19 != null)
		{
			ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t19, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Inbox.SendingToInboxRequest t20 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Inbox.SendingToInboxRequest;
		if (t20 != null)
		{
			ProtoWriter.WriteFieldHeader(26, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t20, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// Field 27, like every other subtype number, is a protobuf tag. It says nothing about the
		// type's content beyond selecting it on read.
		global::BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.UploadFilesToS3Request t21 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.UploadFilesToS3Request;
		if (t21 != null)
		{
			ProtoWriter.WriteFieldHeader(27, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t21, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest t22 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest;
		if (t22 != null)
		{
			ProtoWriter.WriteFieldHeader(28, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t22, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// The Cameraroll-namespace types take fields 29 through 33 in the next five blocks.
		global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest t23 = obj as global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest;
		if (t23 != null)
		{
			ProtoWriter.WriteFieldHeader(29, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t23, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest t24 = obj as global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest;
		if (t24 != null)
		{
			ProtoWriter.WriteFieldHeader(30, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t24, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest t25 = obj as global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest;
		if (t25 != null)
		{
			ProtoWriter.WriteFieldHeader(31, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t25, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest t26 = obj as global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest;
		if (t26 != null)
		{
			ProtoWriter.WriteFieldHeader(32, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t26, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest t27 = obj as global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest;
		if (t27 != null)
		{
			ProtoWriter.WriteFieldHeader(33, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t27, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// Field 34 is the highest subtype number in the chain. A new derived type needs its own
		// block with an unused number, or it will fall through to the exception below.
		global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest t28 = obj as global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest;
		if (t28 != null)
		{
			ProtoWriter.WriteFieldHeader(34, global::ProtoBuf.WireType.String, dest);
			st = ProtoWriter.StartSubItem(null, dest);
			Write(t28, dest);
			ProtoWriter.EndSubItem(st, dest);
			return;
		}
		// Reached when no cast matched. A plain BaseAuthenticatedRequest passes this test and gets
		// no subtype field. Any other runtime type, such as an unlisted derived class, throws
		// through ThrowUnexpectedSubtype rather than being written without its derived data.
		if (obj.GetType() != typeof(global::BaseServer.TransportObjects.BaseAuthenticatedRequest))
		{
			ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.BaseAuthenticatedRequest), obj.GetType());
		}
	}
}
