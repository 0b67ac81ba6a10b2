/*
 * Binds numeric type keys from 0 to 82 to the protobuf-net write and read routines for every
 * message type that travels between the client, its device and the sharing service. Serialize and
 * Deserialize switch on the same key, cast the boxed object to the type for that key and call a
 * typed Write or Read overload. Each key must name the same type in both switches. KeyValuePair
 * keys, and several other keys on the read side, go through small helper methods that replace a
 * null incoming value with default(T) before the typed Read runs.
 */
using System.Collections.Generic;
using System;
using ProtoBuf.Meta;
using ProtoBuf;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Instances;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Connections;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.Streams;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Operations.UserRelated;
using BaseServer.TransportObjects.SystemNotifications;
using BaseServer.TransportObjects.System;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles;
using BaseServer.TransportObjects.TL.TransportObjects.Inbox;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.Photos;
using BaseServer.TransportObjects.TL.TransportObjects.Favorites;
using BaseServer.TransportObjects.Cameraroll;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.Authentication;

public sealed partial class TransportObjectsSerializer : TypeModel
{
	/// <summary>
	/// protobuf-net calls this with the key for the object's type, and the typed overload writes
	/// straight into dest. Every branch casts value, so passing an object under the wrong key
	/// raises InvalidCastException. A null value under a KeyValuePair key such as 73 or 80 throws
	/// when it is unboxed, because this side has no null guard.
	/// </summary>
	protected override void Serialize(int ptr, object value, ProtoWriter dest)
	{
		// A key outside 0 to 82 matches no case, so the method returns without writing anything
		// and without raising an error.
		switch (ptr)
		{
		// The numbering here must match Deserialize case for case. For example, key 7 is
		// UploadFileRequest in both switches. If only one side were renumbered, data written as
		// one type would be read back with another type's routine.
		case 0:
			Write((BaseAnonymousRequest)value, dest);
			break;
		case 1:
			Write((BaseAuthenticatedRequest)value, dest);
			break;
		case 2:
			Write((DeleteFilesFoldersRequest)value, dest);
			break;
		case 3:
			Write((SingleNodeRelatedRequest)value, dest);
			break;
		case 4:
			Write((IconRequest)value, dest);
			break;
		case 5:
			Write((ScaledImageRequest)value, dest);
			break;
		case 6:
			Write((CreateShareRequest)value, dest);
			break;
		case 7:
			Write((UploadFileRequest)value, dest);
			break;
		case 8:
			Write((DownloadRequest)value, dest);
			break;
		case 9:
			Write((SALFileOperationStateRequest)value, dest);
			break;
		case 10:
			Write((ShareRelatedRequest)value, dest);
			break;
		case 11:
			Write((PhotosByMonthRequest)value, dest);
			break;
		case 12:
			Write((PhotosPrecedingRequest)value, dest);
			break;
		case 13:
			Write((AddRemoveFavoriteRequest)value, dest);
			break;
		case 14:
			Write((GetFavoritesRequest)value, dest);
			break;
		case 15:
			Write((GetAlbumsRequest)value, dest);
			break;
		case 16:
			Write((GetNumAlbumsRequest)value, dest);
			break;
		case 17:
			Write((GetPhotosInAlbumRequest)value, dest);
			break;
		case 18:
			Write((GetNumInAlbumRequest)value, dest);
			break;
		case 19:
			Write((SALFileOperationUserCommandRequest)value, dest);
			break;
		case 20:
			Write((RenameFileFolderRequest)value, dest);
			break;
		case 21:
			Write((MoveCopyFileFolderRequest)value, dest);
			break;
		case 22:
			Write((GetMonthsWithPhotosRequest)value, dest);
			break;
		case 23:
			Write((ReadFileRequest)value, dest);
			break;
		case 24:
			Write((GetInboxNodeRequest)value, dest);
			break;
		case 25:
			Write((SendingToInboxRequest)value, dest);
			break;
		case 26:
			Write((UploadFilesToS3Request)value, dest);
			break;
		case 27:
			Write((ChangeShareRequest)value, dest);
			break;
		case 28:
			Write((AddRemoveIndexerFolderRequest)value, dest);
			break;
		case 29:
			Write((GetIndexerFoldersRequest)value, dest);
			break;
		case 30:
			Write((ErasePhotoDBRequest)value, dest);
			break;
		case 31:
			Write((SetDeviceSettingRequest)value, dest);
			break;
		case 32:
			Write((GetDeviceSettingRequest)value, dest);
			break;
		case 33:
			Write((GetPhotoPathRequest)value, dest);
			break;
		case 34:
			Write((StreamResponseMsg)value, dest);
			break;
		case 35:
			Write((MonthsWithPhotosResponse)value, dest);
			break;
		case 36:
			Write((StreamTransportMsg)value, dest);
			break;
		case 37:
			Write((StreamContentChunk)value, dest);
			break;
		case 38:
			Write((StreamLastChunkMsg)value, dest);
			break;
		case 39:
			Write((BaseSystemNotification)value, dest);
			break;
		case 40:
			Write((InstanceConnectionStateChangedPushMsg)value, dest);
			break;
		case 41:
			Write((InstanceShouldReloadPushMsg)value, dest);
			break;
		case 42:
			Write((TLAPIResponse)value, dest);
			break;
		case 43:
			Write((TLAPIResponseFolderFileNode)value, dest);
			break;
		case 44:
			Write((TLAPIResponseBool)value, dest);
			break;
		case 45:
			Write((TLAPIResponseString)value, dest);
			break;
		case 46:
			Write((TLAPIResponseShares)value, dest);
			break;
		case 47:
			Write((TLAPIResponseLong)value, dest);
			break;
		case 48:
			Write((TLAPIResponseDoubleIndexDictionary)value, dest);
			break;
		case 49:
			Write((TLAPIResponseInfoBox)value, dest);
			break;
		case 50:
			Write((TLAPIResponseTrialInfo)value, dest);
			break;
		case 51:
			Write((TLAPIResponseCreateShares)value, dest);
			break;
		case 52:
			Write((TLAPIResponseAsyncFileOp)value, dest);
			break;
		case 53:
			Write((TLAPIResponseFileOpState)value, dest);
			break;
		case 54:
			Write((TLAPIResponseRootNodes)value, dest);
			break;
		case 55:
			Write((TLAPIResponseLicenseUsers)value, dest);
			break;
		case 56:
			Write((TLAPIResponseDeviceSettings)value, dest);
			break;
		case 57:
			Write((TLAPIResponseStringList)value, dest);
			break;
		case 58:
			Write((TLAPIResponseDeviceSetting)value, dest);
			break;
		case 59:
			Write((FolderFileNode)value, dest);
			break;
		case 60:
			Write((BaseSystemObject)value, dest);
			break;
		case 61:
			Write((ApplicationVersion)value, dest);
			break;
		case 62:
			Write((ApplicationVersionRequest)value, dest);
			break;
		case 63:
			Write((TLSelectInstanceResponse)value, dest);
			break;
		case 64:
			Write((TLSelectInstanceMessage)value, dest);
			break;
		case 65:
			Write((UpdateUnassignedShareRequest)value, dest);
			break;
		case 66:
			Write((RemoteInstanceAccessToken)value, dest);
			break;
		case 67:
			Write((BaseTransportObject)value, dest);
			break;
		case 68:
			// This cast unboxes directly, with none of the null handling that Deserialize applies
			// for the same key through ReadFolderFileNodeType.
			Write((FolderFileNode.FolderFileNodeType)value, dest);
			break;
		case 69:
			Write((InstanceInfo)value, dest);
			break;
		case 70:
			Write((TLAPIRegisterUserResponse)value, dest);
			break;
		case 71:
			Write((Share)value, dest);
			break;
		case 72:
			Write((BaseAuthenticationToken)value, dest);
			break;
		case 73:
			// Keys 73, 74, 76, 77, 78 and 80 are KeyValuePair structs, the form protobuf-net uses
			// to carry dictionary entries as repeated key/value records. Each of these types needs
			// its own key.
			Write((KeyValuePair<int, Dictionary<int, int>>)value, dest);
			break;
		case 74:
			Write((KeyValuePair<int, SortedDictionary<int, int>>)value, dest);
			break;
		case 75:
			Write((TLAPIResult)value, dest);
			break;
		case 76:
			Write((KeyValuePair<string, TLAPIResult>)value, dest);
			break;
		case 77:
			Write((KeyValuePair<Guid, GeneralInstanceSharesResponseInstance>)value, dest);
			break;
		case 78:
			Write((KeyValuePair<FolderFileNode.FolderFileProperty, string>)value, dest);
			break;
		case 79:
			Write((TokenType)value, dest);
			break;
		case 80:
			Write((KeyValuePair<int, int>)value, dest);
			break;
		case 81:
			Write((GeneralInstanceSharesResponseInstance)value, dest);
			break;
		case 82:
			Write((FolderFileNode.FolderFileProperty)value, dest);
			break;
		}
	}
	/// <summary>
	/// value is the instance already held for this field, or null when nothing exists yet. The
	/// typed Read result is returned as object. For reference-type keys, a plain cast passes null
	/// through unchanged. Keys 68, 73 to 80 and 82 instead route through the helpers below, which
	/// turn null into default(T).
	/// </summary>
	protected override object Deserialize(int ptr, object value, ProtoReader source)
	{
		// This switch must list the same key for the same type as the switch in Serialize.
		switch (ptr)
		{
		case 0:
			return (object)Read((BaseAnonymousRequest)value, source);
		case 1:
			return (object)Read((BaseAuthenticatedRequest)value, source);
		case 2:
			return (object)Read((DeleteFilesFoldersRequest)value, source);
		case 3:
			return (object)Read((SingleNodeRelatedRequest)value, source);
		case 4:
			return (object)Read((IconRequest)value, source);
		case 5:
			return (object)Read((ScaledImageRequest)value, source);
		case 6:
			return (object)Read((CreateShareRequest)value, source);
		case 7:
			return (object)Read((UploadFileRequest)value, source);
		case 8:
			return (object)Read((DownloadRequest)value, source);
		case 9:
			return (object)Read((SALFileOperationStateRequest)value, source);
		case 10:
			return (object)Read((ShareRelatedRequest)value, source);
		case 11:
			return (object)Read((PhotosByMonthRequest)value, source);
		case 12:
			return (object)Read((PhotosPrecedingRequest)value, source);
		case 13:
			return (object)Read((AddRemoveFavoriteRequest)value, source);
		case 14:
			return (object)Read((GetFavoritesRequest)value, source);
		case 15:
			return (object)Read((GetAlbumsRequest)value, source);
		case 16:
			return (object)Read((GetNumAlbumsRequest)value, source);
		case 17:
			return (object)Read((GetPhotosInAlbumRequest)value, source);
		case 18:
			return (object)Read((GetNumInAlbumRequest)value, source);
		case 19:
			return (object)Read((SALFileOperationUserCommandRequest)value, source);
		case 20:
			return (object)Read((RenameFileFolderRequest)value, source);
		case 21:
			return (object)Read((MoveCopyFileFolderRequest)value, source);
		case 22:
			return (object)Read((GetMonthsWithPhotosRequest)value, source);
		case 23:
			return (object)Read((ReadFileRequest)value, source);
		case 24:
			return (object)Read((GetInboxNodeRequest)value, source);
		case 25:
			return (object)Read((SendingToInboxRequest)value, source);
		case 26:
			return (object)Read((UploadFilesToS3Request)value, source);
		case 27:
			return (object)Read((ChangeShareRequest)value, source);
		case 28:
			return (object)Read((AddRemoveIndexerFolderRequest)value, source);
		case 29:
			return (object)Read((GetIndexerFoldersRequest)value, source);
		case 30:
			return (object)Read((ErasePhotoDBRequest)value, source);
		case 31:
			return (object)Read((SetDeviceSettingRequest)value, source);
		case 32:
			return (object)Read((GetDeviceSettingRequest)value, source);
		case 33:
			return (object)Read((GetPhotoPathRequest)value, source);
		case 34:
			return (object)Read((StreamResponseMsg)value, source);
		case 35:
			return (object)Read((MonthsWithPhotosResponse)value, source);
		case 36:
			return (object)Read((StreamTransportMsg)value, source);
		case 37:
			return (object)Read((StreamContentChunk)value, source);
		case 38:
			return (object)Read((StreamLastChunkMsg)value, source);
		case 39:
			return (object)Read((BaseSystemNotification)value, source);
		case 40:
			return (object)Read((InstanceConnectionStateChangedPushMsg)value, source);
		case 41:
			return (object)Read((InstanceShouldReloadPushMsg)value, source);
		case 42:
			return (object)Read((TLAPIResponse)value, source);
		case 43:
			return (object)Read((TLAPIResponseFolderFileNode)value, source);
		case 44:
			return (object)Read((TLAPIResponseBool)value, source);
		case 45:
			return (object)Read((TLAPIResponseString)value, source);
		case 46:
			return (object)Read((TLAPIResponseShares)value, source);
		case 47:
			return (object)Read((TLAPIResponseLong)value, source);
		case 48:
			return (object)Read((TLAPIResponseDoubleIndexDictionary)value, source);
		case 49:
			return (object)Read((TLAPIResponseInfoBox)value, source);
		case 50:
			return (object)Read((TLAPIResponseTrialInfo)value, source);
		case 51:
			return (object)Read((TLAPIResponseCreateShares)value, source);
		case 52:
			return (object)Read((TLAPIResponseAsyncFileOp)value, source);
		case 53:
			return (object)Read((TLAPIResponseFileOpState)value, source);
		case 54:
			return (object)Read((TLAPIResponseRootNodes)value, source);
		case 55:
			return (object)Read((TLAPIResponseLicenseUsers)value, source);
		case 56:
			return (object)Read((TLAPIResponseDeviceSettings)value, source);
		case 57:
			return (object)Read((TLAPIResponseStringList)value, source);
		case 58:
			return (object)Read((TLAPIResponseDeviceSetting)value, source);
		case 59:
			return (object)Read((FolderFileNode)value, source);
		case 60:
			return (object)Read((BaseSystemObject)value, source);
		case 61:
			return (object)Read((ApplicationVersion)value, source);
		case 62:
			return (object)Read((ApplicationVersionRequest)value, source);
		case 63:
			return (object)Read((TLSelectInstanceResponse)value, source);
		case 64:
			return (object)Read((TLSelectInstanceMessage)value, source);
		case 65:
			return (object)Read((UpdateUnassignedShareRequest)value, source);
		case 66:
			return (object)Read((RemoteInstanceAccessToken)value, source);
		case 67:
			return (object)Read((BaseTransportObject)value, source);
		case 68:
			// Routed through a helper because a direct cast of null would throw when
			// FolderFileNodeType is a value type. The helper hands Read a default instance
			// instead.
			return ReadFolderFileNodeType(value, source);
		case 69:
			return (object)Read((InstanceInfo)value, source);
		case 70:
			return (object)Read((TLAPIRegisterUserResponse)value, source);
		case 71:
			return (object)Read((Share)value, source);
		case 72:
			return (object)Read((BaseAuthenticationToken)value, source);
		case 73:
			// Worked case: with value null, the helper reads into default(KeyValuePair<int,
			// Dictionary<int, int>>), which has Key 0 and a null Value. The filled pair comes back
			// boxed.
			return ReadIntDictionaryPair(value, source);
		case 74:
			return ReadIntSortedDictionaryPair(value, source);
		case 75:
			// TLAPIResult uses a helper rather than the direct cast used for the response types
			// around it, so a null value becomes default(TLAPIResult) before Read.
			return ReadTLAPIResult(value, source);
		case 76:
			return ReadStringResultPair(value, source);
		case 77:
			return ReadGuidSharesInstancePair(value, source);
		case 78:
			return ReadPropertyStringPair(value, source);
		case 79:
			return ReadTokenType(value, source);
		case 80:
			return ReadIntPair(value, source);
		case 81:
			return (object)Read((GeneralInstanceSharesResponseInstance)value, source);
		case 82:
			return ReadFolderFileProperty(value, source);
		// An unknown key yields null rather than an exception. A caller therefore cannot tell it
		// apart from a read that produced null.
		default:
			return null;
		}
	}
	/// <summary>
	/// When value is present it is unboxed and used as the starting point. Otherwise Read starts
	/// from default(FolderFileNode.FolderFileNodeType). Either way the result is boxed again on
	/// return.
	/// </summary>
	internal static object ReadFolderFileNodeType(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((FolderFileNode.FolderFileNodeType)value, source);
		}
		return Read(default(FolderFileNode.FolderFileNodeType), source);
	}
	/// <summary>
	/// Unboxing null into this KeyValuePair struct would throw NullReferenceException, hence the
	/// check. On a fresh read, the typed Read receives Key 0 with a null inner Dictionary.
	/// </summary>
	internal static object ReadIntDictionaryPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, Dictionary<int, int>>)value, source);
		}
		return Read(default(KeyValuePair<int, Dictionary<int, int>>), source);
	}
	/// <summary>
	/// This mirrors ReadIntDictionaryPair for the sorted variant. The default pair has Key 0 and a
	/// null SortedDictionary, so a fresh read starts with no inner map at all.
	/// </summary>
	internal static object ReadIntSortedDictionaryPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, SortedDictionary<int, int>>)value, source);
		}
		return Read(default(KeyValuePair<int, SortedDictionary<int, int>>), source);
	}
	/// <summary>
	/// A present value is cast and passed on; a null one becomes default(TLAPIResult). That default
	/// is the zero value if the type is a struct or enum, and null if it is a class.
	/// </summary>
	internal static object ReadTLAPIResult(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((TLAPIResult)value, source);
		}
		return Read(default(TLAPIResult), source);
	}
	/// <summary>
	/// With no existing value, Read starts from a pair whose string Key is null and whose Value is
	/// default(TLAPIResult). Because KeyValuePair cannot be changed in place, the returned pair is
	/// the only place the read data lives.
	/// </summary>
	internal static object ReadStringResultPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TLAPIResult>)value, source);
		}
		return Read(default(KeyValuePair<string, TLAPIResult>), source);
	}
	/// <summary>
	/// This pair ties a Guid key to a GeneralInstanceSharesResponseInstance, the type read on its
	/// own under key 81. A null value is replaced by default(KeyValuePair&lt;Guid,
	/// GeneralInstanceSharesResponseInstance&gt;), whose Value is null.
	/// </summary>
	internal static object ReadGuidSharesInstancePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<Guid, GeneralInstanceSharesResponseInstance>)value, source);
		}
		return Read(default(KeyValuePair<Guid, GeneralInstanceSharesResponseInstance>), source);
	}
	/// <summary>
	/// The pair holds a FolderFileNode.FolderFileProperty key with a string value. The same type is
	/// handled alone under key 82. When nothing is supplied, Read starts from the property's
	/// default and a null string.
	/// </summary>
	internal static object ReadPropertyStringPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<FolderFileNode.FolderFileProperty, string>)value, source);
		}
		return Read(default(KeyValuePair<FolderFileNode.FolderFileProperty, string>), source);
	}
	/// <summary>
	/// The null check here is identical to the other helpers. Without it, a null value for
	/// TokenType would fail at the cast whenever TokenType is a value type.
	/// </summary>
	internal static object ReadTokenType(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((TokenType)value, source);
		}
		return Read(default(TokenType), source);
	}
	/// <summary>
	/// default(KeyValuePair&lt;int, int&gt;) is Key 0 and Value 0. When value is not null, the
	/// existing pair is unboxed and given to Read as its starting point, and whatever Read returns
	/// replaces it.
	/// </summary>
	internal static object ReadIntPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<int, int>)value, source);
		}
		return Read(default(KeyValuePair<int, int>), source);
	}
	/// <summary>
	/// This is the last of the helpers, serving key 82. It keeps the same rule as the others: the
	/// existing value if there is one, otherwise default(FolderFileNode.FolderFileProperty), with
	/// the result returned boxed.
	/// </summary>
	internal static object ReadFolderFileProperty(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((FolderFileNode.FolderFileProperty)value, source);
		}
		return Read(default(FolderFileNode.FolderFileProperty), source);
	}
}
