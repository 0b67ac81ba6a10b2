/*
 * Rebuilds a BaseAuthenticatedRequest, or one of 28 request subtypes, from a protobuf-net
 * ProtoReader positioned inside that message. The Read method loops over field headers. Most field
 * numbers name a subtype and carry that subtype's own fields as a nested sub-item. Field 18
 * carries the instance access token, and any other number is skipped. When a subtype field arrives
 * after data has already gone into a less derived object, that object is replaced by a new
 * instance of the subtype and the data read so far is merged onto it. Other Read overloads of this
 * partial class read the subtype and token bodies; each takes the current object and returns the
 * one to keep.
 */
using ProtoBuf;

public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Takes the object built so far (null when nothing has been read yet) and the reader. Returns
    /// the object to use from then on, which may be a different, more derived instance than the one
    /// passed in. The result is never null, because each path that could leave it empty creates a
    /// plain BaseAuthenticatedRequest. The reader must already be inside this message's bounds,
    /// since the loop ends at the first header that reads as zero.
    /// </summary>
    private static BaseServer.TransportObjects.BaseAuthenticatedRequest Read(BaseServer.TransportObjects.BaseAuthenticatedRequest value, ProtoReader source)
    {
        int num;
        // ReadFieldHeader returns the next field number, or 0 at the end of the current message or
        // sub-item. The loop therefore visits each field of this message in wire order. That order
        // matters, because a later subtype field can replace the object that earlier fields
        // filled.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            // StartSubItem returns this token, and it must go back to EndSubItem for the same
            // nested message. The reader uses it to check that exactly that length was consumed
            // and to restore the outer limit.
            SubItemToken tok;
            // Field numbers 1, 2, 5, 6, 8, 10 to 17 and 20 to 34 each select one subtype, and 18
            // is the token. The numbers 3, 4, 7, 9, 19 and anything above 34 fall to default.
            switch (num)
            {
                // Each case except 18 and default follows this pattern. It first makes sure value
                // is an instance of the case's subtype, then reads the nested sub-item through
                // that subtype's Read overload.
                case 1:
                    // The test is false for null, so the first field of this kind leaves value
                    // null and lets the subtype's Read produce the object. It also skips the
                    // replacement when value already has this type. For a plain base object, or
                    // for an object of a different subtype, a replacement is built.
                    if (value != null && !(value is BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest))
                    {
                        // This new instance takes over from the current object.
                        var derived = new BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest();
                        // The new instance is registered with the reader before anything is merged
                        // into it, so the reader tracks it as the object now being built.
                        ProtoReader.NoteObject(derived, source);
                        // Merge carries the state already read into value over to derived and
                        // returns it. For example, if field 18 came first and set
                        // InstanceAccessToken on a plain base object, that token moves onto the
                        // DeleteFilesFoldersRequest here instead of being lost.
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    // Enters the length-prefixed nested message that holds this subtype's own
                    // fields. Everything up to the matching EndSubItem belongs to it.
                    tok = ProtoReader.StartSubItem(source);
                    // The cast cannot fail here, because value is now either null or already this
                    // subtype. The overload returns the object to keep, so its result replaces
                    // value.
                    value = Read((BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest)value, source);
                    // EndSubItem must follow the Read with the same token. Without it, the reader
                    // would stay confined to the nested message's length and the outer loop would
                    // end early.
                    ProtoReader.EndSubItem(tok, source);
                    // continue goes straight back to the next header, so no branch ever leaves the
                    // switch to fall into another.
                    continue;
                // Field 2 follows the same pattern for SingleNodeRelatedRequest. An object already
                // of that type keeps its data and is read into directly.
                case 2:
                    if (value != null && !(value is BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest))
                    {
                        var derived = new BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Field 5 maps to DownloadRequest. Numbers 3 and 4 have no case and reach default,
                // where they are skipped.
                case 5:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 6:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Field 8 maps to ShareRelatedRequest. Number 7 has no case.
                case 8:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Fields 10 to 17 run without gaps, and each names one request subtype from the
                // Photos or Favorites namespaces.
                case 10:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 11:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Take a message holding field 12 and then field 18. The value starts null, so
                // this test fails, the sub-item is read, and an AddRemoveFavoriteRequest comes
                // back. Field 18 then stores the token on that same object, and the method returns
                // it typed as the base class.
                case 12:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 13:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Now take field 18 arriving before field 14. By this point value is a plain base
                // object, so a GetAlbumsRequest is created and noted. The token is merged onto it
                // before the album request's own fields are read.
                case 14:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 15:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 16:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 17:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 18:
                    // Field 18 is the only field read here at the base level rather than through a
                    // subtype. A null value is first replaced with a plain base object, because
                    // the token needs an object to be stored on.
                    if (value == null)
                    {
                        // A later subtype field may still replace this plain object, as the merge
                        // step in the subtype cases shows.
                        var created = new BaseServer.TransportObjects.BaseAuthenticatedRequest();
                        ProtoReader.NoteObject(created, source);
                        value = created;
                    }

                    // subvalue starts as the token already on the object, so the token's Read
                    // overload receives that existing token, or null if none has been set.
                    SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken subvalue;
                    subvalue = value.InstanceAccessToken;
                    tok = ProtoReader.StartSubItem(source);
                    // The token is read through the BaseAuthenticationToken overload and its
                    // result is cast back down. That result must be null or a
                    // RemoteInstanceAccessToken, otherwise the cast throws InvalidCastException.
                    subvalue = (SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken)Read((SharedClasses.Authentication.BaseAuthenticationToken)subvalue, source);
                    ProtoReader.EndSubItem(tok, source);
                    // A null result leaves in place whatever token the object already had, instead
                    // of clearing it.
                    if (subvalue != null)
                    {
                        value.InstanceAccessToken = subvalue;
                    }
                    continue;
                case 20:
                    // Fields 20 to 34 all follow the subtype pattern. Number 19 has no case and is
                    // skipped by default.
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationUserCommandRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationUserCommandRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationUserCommandRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 21:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles.RenameFileFolderRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles.RenameFileFolderRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles.RenameFileFolderRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 22:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.MoveCopyFileFolderRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.MoveCopyFileFolderRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.MoveCopyFileFolderRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 23:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetMonthsWithPhotosRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetMonthsWithPhotosRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetMonthsWithPhotosRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 24:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.ReadFileRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.ReadFileRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.ReadFileRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 25:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Inbox.GetInboxNodeRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Inbox.GetInboxNodeRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Inbox.GetInboxNodeRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 26:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Inbox.SendingToInboxRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Inbox.SendingToInboxRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Inbox.SendingToInboxRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 27:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.UploadFilesToS3Request))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.UploadFilesToS3Request();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.UploadFilesToS3Request)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 28:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Fields 29 to 33 map to subtypes in the Cameraroll namespace, and field 34 goes
                // back to the Photos namespace.
                case 29:
                    if (value != null && !(value is BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest))
                    {
                        var derived = new BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 30:
                    if (value != null && !(value is BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest))
                    {
                        var derived = new BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 31:
                    if (value != null && !(value is BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest))
                    {
                        var derived = new BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 32:
                    if (value != null && !(value is BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest))
                    {
                        var derived = new BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                case 33:
                    if (value != null && !(value is BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest))
                    {
                        var derived = new BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                // Field 34 is the highest number with a case; any larger number reaches default.
                case 34:
                    if (value != null && !(value is BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest))
                    {
                        var derived = new BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest();
                        ProtoReader.NoteObject(derived, source);
                        value = (BaseServer.TransportObjects.BaseAuthenticatedRequest)ProtoReader.Merge(source, value, derived);
                    }
                    tok = ProtoReader.StartSubItem(source);
                    value = Read((BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest)value, source);
                    ProtoReader.EndSubItem(tok, source);
                    continue;
                default:
                    // Unknown field numbers still force an object into existence. A message made
                    // only of unrecognised fields therefore yields a base instance rather than
                    // null.
                    if (value == null)
                    {
                        var created = new BaseServer.TransportObjects.BaseAuthenticatedRequest();
                        ProtoReader.NoteObject(created, source);
                        value = created;
                    }

                    // SkipField discards the field's payload according to its wire type, which
                    // keeps the reader aligned for the next header. The content of the field is
                    // not kept anywhere.
                    source.SkipField();
                    continue;
            }
        }

        // This covers an empty message. With no headers at all the loop body never runs, and this
        // step creates the base instance so that callers never receive null.
        if (value == null)
        {
            var created = new BaseServer.TransportObjects.BaseAuthenticatedRequest();
            ProtoReader.NoteObject(created, source);
            value = created;
        }

        // The returned object may be a subtype instance even when a base object came in. Callers
        // must use the return value, as each nested Read call above does by assigning it back to
        // value.
        return value;
    }
}
