/*
 * Converts a set of request objects to and from the protobuf wire format, using protobuf-net's
 * ProtoWriter and ProtoReader on a partial TypeModel. Each Write method first rejects any object
 * whose runtime type is not exactly the declared type. It then emits each member that differs from
 * its default (non-null, non-zero, true, not Guid.Empty) as a field header followed by the value.
 * Each Read method loops over field headers until the reader reports the end of the message,
 * creates the instance on first use, and dispatches on the field number, skipping numbers it does
 * not know. A Write and a Read for the same type only round-trip if they use the same field
 * numbers and wire types, so a number must be changed in both places together.
 */
using System;
using System.Collections.Generic;

using BaseServer.TransportObjects.TL.TransportObjects.Photos;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.Inbox;

public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills GetNumInAlbumRequest from field 20 (InstanceID), field 24 (ShareID) and field 25
    /// (AlbumTitle). A caller may pass an existing instance to merge into. If it passes null, an
    /// instance is built on the first field read, or at the end if there are no fields.
    /// </summary>
    private static GetNumInAlbumRequest Read(GetNumInAlbumRequest getNumInAlbumRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            // ReadFieldHeader returns the next field number, or zero at the end of the current
            // message or group, which is the only exit from this loop.
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            if (num == 20)
            {
                // The instance is created lazily in every branch, so the same null check recurs
                // before each field assignment.
                if (getNumInAlbumRequest0 == null)
                {
                    getNumInAlbumRequest0 = new GetNumInAlbumRequest();
                    // NoteObject registers the new instance with the reader, which protobuf-net
                    // uses for reference tracking. It is called right after construction, before
                    // any field value is assigned.
                    ProtoBuf.ProtoReader.NoteObject(getNumInAlbumRequest0, protoReader0);
                }
                // ReadGuid expects the length-delimited layout that BclHelpers.WriteGuid produces,
                // which is why the writers in this file give Guid fields the String wire type.
                Guid instanceID = ProtoBuf.BclHelpers.ReadGuid(protoReader0);
                getNumInAlbumRequest0.InstanceID = instanceID;
            }
            else if (num == 24)
            {
                if (getNumInAlbumRequest0 == null)
                {
                    getNumInAlbumRequest0 = new GetNumInAlbumRequest();
                    ProtoBuf.ProtoReader.NoteObject(getNumInAlbumRequest0, protoReader0);
                }
                Guid shareID = ProtoBuf.BclHelpers.ReadGuid(protoReader0);
                getNumInAlbumRequest0.ShareID = shareID;
            }
            else if (num == 25)
            {
                if (getNumInAlbumRequest0 == null)
                {
                    getNumInAlbumRequest0 = new GetNumInAlbumRequest();
                    ProtoBuf.ProtoReader.NoteObject(getNumInAlbumRequest0, protoReader0);
                }
                string text = protoReader0.ReadString();
                // Only a non-null string is assigned, so AlbumTitle otherwise keeps whatever value
                // it already had.
                if (text != null)
                {
                    getNumInAlbumRequest0.AlbumTitle = text;
                }
            }
            else
            {
                // Unknown field numbers still create the instance before skipping. A message made
                // only of unknown fields therefore yields an object, and the skipped data is not
                // kept anywhere.
                if (getNumInAlbumRequest0 == null)
                {
                    getNumInAlbumRequest0 = new GetNumInAlbumRequest();
                    ProtoBuf.ProtoReader.NoteObject(getNumInAlbumRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        // An empty message, where the first header read is zero, still returns a fresh instance,
        // so this method never returns null.
        if (getNumInAlbumRequest0 == null)
        {
            getNumInAlbumRequest0 = new GetNumInAlbumRequest();
            ProtoBuf.ProtoReader.NoteObject(getNumInAlbumRequest0, protoReader0);
        }
        return getNumInAlbumRequest0;
    }

    /// <summary>
    /// Writes SALFileOperationUserCommandRequest as field 2 (FileOperationID, a string) and field 3
    /// (the _command integer).
    /// </summary>
    private static void Write(SALFileOperationUserCommandRequest sALFileOperationUserCommandRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        // Only the exact type is accepted. A derived instance reaches ThrowUnexpectedSubtype,
        // which throws, because this writer knows only this type's members and would otherwise
        // drop the extra data silently.
        if (sALFileOperationUserCommandRequest0.GetType() != typeof(SALFileOperationUserCommandRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SALFileOperationUserCommandRequest), sALFileOperationUserCommandRequest0.GetType());
        }
        string fileOperationID = sALFileOperationUserCommandRequest0.FileOperationID;
        // A null string is not written at all. On reading, the property is then left at whatever a
        // fresh instance holds.
        if (fileOperationID != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(fileOperationID, protoWriter0);
        }
        // The backing field _command is read directly rather than through a property. A value of 0
        // is omitted, so after a round trip it equals whatever a new instance starts with.
        int command = sALFileOperationUserCommandRequest0._command;
        if (command != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, protoWriter0);
            // Written as a varint. In protobuf varint encoding a negative Int32 takes ten bytes,
            // while small positive values take one.
            ProtoBuf.ProtoWriter.WriteInt32(command, protoWriter0);
        }
    }

    /// <summary>
    /// Reads fields 2 and 3 back into SALFileOperationUserCommandRequest. Any other number is
    /// skipped, and the instance is created lazily as in the other readers.
    /// </summary>
    private static SALFileOperationUserCommandRequest Read(SALFileOperationUserCommandRequest sALFileOperationUserCommandRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            if (num == 2)
            {
                if (sALFileOperationUserCommandRequest0 == null)
                {
                    sALFileOperationUserCommandRequest0 = new SALFileOperationUserCommandRequest();
                    ProtoBuf.ProtoReader.NoteObject(sALFileOperationUserCommandRequest0, protoReader0);
                }
                string text = protoReader0.ReadString();
                if (text != null)
                {
                    sALFileOperationUserCommandRequest0.FileOperationID = text;
                }
            }
            else if (num == 3)
            {
                if (sALFileOperationUserCommandRequest0 == null)
                {
                    sALFileOperationUserCommandRequest0 = new SALFileOperationUserCommandRequest();
                    ProtoBuf.ProtoReader.NoteObject(sALFileOperationUserCommandRequest0, protoReader0);
                }
                int num2 = protoReader0.ReadInt32();
                // The integer is stored straight into _command, matching the writer, which also
                // bypasses any property for this member.
                sALFileOperationUserCommandRequest0._command = num2;
            }
            else
            {
                if (sALFileOperationUserCommandRequest0 == null)
                {
                    sALFileOperationUserCommandRequest0 = new SALFileOperationUserCommandRequest();
                    ProtoBuf.ProtoReader.NoteObject(sALFileOperationUserCommandRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (sALFileOperationUserCommandRequest0 == null)
        {
            sALFileOperationUserCommandRequest0 = new SALFileOperationUserCommandRequest();
            ProtoBuf.ProtoReader.NoteObject(sALFileOperationUserCommandRequest0, protoReader0);
        }
        return sALFileOperationUserCommandRequest0;
    }

    /// <summary>
    /// Writes RenameFileFolderRequest as field 2 (SrcNodePath) and field 3 (NewName), each omitted
    /// when null. The paths are written as opaque strings and are not checked here.
    /// </summary>
    private static void Write(RenameFileFolderRequest renameFileFolderRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (renameFileFolderRequest0.GetType() != typeof(RenameFileFolderRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(RenameFileFolderRequest), renameFileFolderRequest0.GetType());
        }
        string srcNodePath = renameFileFolderRequest0.SrcNodePath;
        if (srcNodePath != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(srcNodePath, protoWriter0);
        }
        string newName = renameFileFolderRequest0.NewName;
        if (newName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(newName, protoWriter0);
        }
    }

    /// <summary>
    /// Reads fields 2 and 3 into SrcNodePath and NewName. If either string appears more than once
    /// in the stream, the last occurrence wins because each one simply overwrites the property.
    /// </summary>
    private static RenameFileFolderRequest Read(RenameFileFolderRequest renameFileFolderRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            // The text local is shared by both string branches, since only one branch runs per
            // loop pass.
            string text;
            if (num == 2)
            {
                if (renameFileFolderRequest0 == null)
                {
                    renameFileFolderRequest0 = new RenameFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(renameFileFolderRequest0, protoReader0);
                }
                text = protoReader0.ReadString();
                if (text != null)
                {
                    renameFileFolderRequest0.SrcNodePath = text;
                }
            }
            else if (num == 3)
            {
                if (renameFileFolderRequest0 == null)
                {
                    renameFileFolderRequest0 = new RenameFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(renameFileFolderRequest0, protoReader0);
                }
                text = protoReader0.ReadString();
                if (text != null)
                {
                    renameFileFolderRequest0.NewName = text;
                }
            }
            else
            {
                if (renameFileFolderRequest0 == null)
                {
                    renameFileFolderRequest0 = new RenameFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(renameFileFolderRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (renameFileFolderRequest0 == null)
        {
            renameFileFolderRequest0 = new RenameFileFolderRequest();
            ProtoBuf.ProtoReader.NoteObject(renameFileFolderRequest0, protoReader0);
        }
        return renameFileFolderRequest0;
    }

    /// <summary>
    /// Writes MoveCopyFileFolderRequest as field 2 (JSONNodePaths), field 3 (DestNode) and field 4
    /// (IsMove). JSONNodePaths travels as a single string, with no parsing or checking at this
    /// layer.
    /// </summary>
    private static void Write(MoveCopyFileFolderRequest moveCopyFileFolderRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (moveCopyFileFolderRequest0.GetType() != typeof(MoveCopyFileFolderRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(MoveCopyFileFolderRequest), moveCopyFileFolderRequest0.GetType());
        }
        string jsonnodePaths = moveCopyFileFolderRequest0.JSONNodePaths;
        if (jsonnodePaths != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(jsonnodePaths, protoWriter0);
        }
        string destNode = moveCopyFileFolderRequest0.DestNode;
        if (destNode != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(destNode, protoWriter0);
        }
        bool isMove = moveCopyFileFolderRequest0.IsMove;
        // Only true is written for IsMove. False is represented by the field's absence, so a
        // reader leaves the property at its fresh-instance value.
        if (isMove)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteBoolean(isMove, protoWriter0);
        }
    }

    /// <summary>
    /// Reads fields 2, 3 and 4 of MoveCopyFileFolderRequest. The two string fields reuse one local,
    /// and the boolean is read as a varint.
    /// </summary>
    private static MoveCopyFileFolderRequest Read(MoveCopyFileFolderRequest moveCopyFileFolderRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            string text;
            if (num == 2)
            {
                if (moveCopyFileFolderRequest0 == null)
                {
                    moveCopyFileFolderRequest0 = new MoveCopyFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(moveCopyFileFolderRequest0, protoReader0);
                }
                text = protoReader0.ReadString();
                if (text != null)
                {
                    moveCopyFileFolderRequest0.JSONNodePaths = text;
                }
            }
            else if (num == 3)
            {
                if (moveCopyFileFolderRequest0 == null)
                {
                    moveCopyFileFolderRequest0 = new MoveCopyFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(moveCopyFileFolderRequest0, protoReader0);
                }
                text = protoReader0.ReadString();
                if (text != null)
                {
                    moveCopyFileFolderRequest0.DestNode = text;
                }
            }
            else if (num == 4)
            {
                if (moveCopyFileFolderRequest0 == null)
                {
                    moveCopyFileFolderRequest0 = new MoveCopyFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(moveCopyFileFolderRequest0, protoReader0);
                }
                bool isMove = protoReader0.ReadBoolean();
                // The boolean is assigned unconditionally, so an explicit false on the wire does
                // overwrite an earlier true when merging into an existing instance.
                moveCopyFileFolderRequest0.IsMove = isMove;
            }
            else
            {
                if (moveCopyFileFolderRequest0 == null)
                {
                    moveCopyFileFolderRequest0 = new MoveCopyFileFolderRequest();
                    ProtoBuf.ProtoReader.NoteObject(moveCopyFileFolderRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (moveCopyFileFolderRequest0 == null)
        {
            moveCopyFileFolderRequest0 = new MoveCopyFileFolderRequest();
            ProtoBuf.ProtoReader.NoteObject(moveCopyFileFolderRequest0, protoReader0);
        }
        return moveCopyFileFolderRequest0;
    }

    /// <summary>
    /// Writes GetMonthsWithPhotosRequest, whose only member here is InstanceID at field 20. When it
    /// is Guid.Empty, nothing is written and the message is empty.
    /// </summary>
    private static void Write(GetMonthsWithPhotosRequest getMonthsWithPhotosRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (getMonthsWithPhotosRequest0.GetType() != typeof(GetMonthsWithPhotosRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(GetMonthsWithPhotosRequest), getMonthsWithPhotosRequest0.GetType());
        }
        Guid instanceID = getMonthsWithPhotosRequest0.InstanceID;
        if (instanceID != Guid.Empty)
        {
            // The String wire type is required because WriteGuid emits the Guid as a
            // length-delimited sub-message, and ReadGuid on the other side expects exactly that.
            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.BclHelpers.WriteGuid(instanceID, protoWriter0);
        }
    }

    /// <summary>
    /// Reads field 20 into InstanceID and skips everything else. An empty message yields an
    /// instance whose InstanceID is left as constructed.
    /// </summary>
    private static GetMonthsWithPhotosRequest Read(GetMonthsWithPhotosRequest getMonthsWithPhotosRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            if (num == 20)
            {
                if (getMonthsWithPhotosRequest0 == null)
                {
                    getMonthsWithPhotosRequest0 = new GetMonthsWithPhotosRequest();
                    ProtoBuf.ProtoReader.NoteObject(getMonthsWithPhotosRequest0, protoReader0);
                }
                Guid instanceID = ProtoBuf.BclHelpers.ReadGuid(protoReader0);
                getMonthsWithPhotosRequest0.InstanceID = instanceID;
            }
            else
            {
                if (getMonthsWithPhotosRequest0 == null)
                {
                    getMonthsWithPhotosRequest0 = new GetMonthsWithPhotosRequest();
                    ProtoBuf.ProtoReader.NoteObject(getMonthsWithPhotosRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (getMonthsWithPhotosRequest0 == null)
        {
            getMonthsWithPhotosRequest0 = new GetMonthsWithPhotosRequest();
            ProtoBuf.ProtoReader.NoteObject(getMonthsWithPhotosRequest0, protoReader0);
        }
        return getMonthsWithPhotosRequest0;
    }

    /// <summary>
    /// Writes ReadFileRequest as field 2 (NodePath), fields 3 and 4 (Position and Length as Int64
    /// varints) and field 5 (ContentHash).
    /// </summary>
    private static void Write(ReadFileRequest readFileRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (readFileRequest0.GetType() != typeof(ReadFileRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ReadFileRequest), readFileRequest0.GetType());
        }
        string nodePath = readFileRequest0.NodePath;
        if (nodePath != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(nodePath, protoWriter0);
        }
        long position = readFileRequest0.Position;
        // A Position of 0 is omitted. For example, a request with Position 0 and Length 4096
        // writes only field 4 among the numeric fields.
        if (position != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteInt64(position, protoWriter0);
        }
        long length = readFileRequest0.Length;
        // Length follows the same rule, so a zero length is indistinguishable on the wire from an
        // unset one.
        if (length != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteInt64(length, protoWriter0);
        }
        bool contentHash = readFileRequest0.ContentHash;
        // ContentHash is written only when true.
        if (contentHash)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteBoolean(contentHash, protoWriter0);
        }
    }

    /// <summary>
    /// Reads fields 2 to 5 of ReadFileRequest. The numeric and boolean cases sit in a nested else,
    /// but each field number is still handled by exactly one branch.
    /// </summary>
    private static ReadFileRequest Read(ReadFileRequest readFileRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            string text;
            if (num == 2)
            {
                if (readFileRequest0 == null)
                {
                    readFileRequest0 = new ReadFileRequest();
                    ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
                }
                text = protoReader0.ReadString();
                if (text != null)
                {
                    readFileRequest0.NodePath = text;
                }
            }
            else
            {
                // num2 is shared by the Position and Length branches, since both read a 64-bit
                // varint.
                long num2;
                if (num == 3)
                {
                    if (readFileRequest0 == null)
                    {
                        readFileRequest0 = new ReadFileRequest();
                        ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
                    }
                    num2 = protoReader0.ReadInt64();
                    // ReadInt64 gives the signed value unchanged, matching WriteInt64 on the
                    // writer side, so negative positions survive a round trip.
                    readFileRequest0.Position = num2;
                }
                else if (num == 4)
                {
                    if (readFileRequest0 == null)
                    {
                        readFileRequest0 = new ReadFileRequest();
                        ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
                    }
                    num2 = protoReader0.ReadInt64();
                    readFileRequest0.Length = num2;
                }
                else if (num == 5)
                {
                    if (readFileRequest0 == null)
                    {
                        readFileRequest0 = new ReadFileRequest();
                        ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
                    }
                    bool contentHash = protoReader0.ReadBoolean();
                    // ContentHash is assigned whatever boolean is on the wire, including an
                    // explicit false.
                    readFileRequest0.ContentHash = contentHash;
                }
                else
                {
                    if (readFileRequest0 == null)
                    {
                        readFileRequest0 = new ReadFileRequest();
                        ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
                    }
                    protoReader0.SkipField();
                }
            }
        }
        if (readFileRequest0 == null)
        {
            readFileRequest0 = new ReadFileRequest();
            ProtoBuf.ProtoReader.NoteObject(readFileRequest0, protoReader0);
        }
        return readFileRequest0;
    }

    /// <summary>
    /// Writes GetInboxNodeRequest with InstanceID at field 20, using the same Guid encoding and
    /// Guid.Empty omission as GetMonthsWithPhotosRequest.
    /// </summary>
    private static void Write(GetInboxNodeRequest getInboxNodeRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (getInboxNodeRequest0.GetType() != typeof(GetInboxNodeRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(GetInboxNodeRequest), getInboxNodeRequest0.GetType());
        }
        Guid instanceID = getInboxNodeRequest0.InstanceID;
        if (instanceID != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.BclHelpers.WriteGuid(instanceID, protoWriter0);
        }
    }

    /// <summary>
    /// Reads field 20 into InstanceID and skips all other fields, always returning a non-null
    /// instance.
    /// </summary>
    private static GetInboxNodeRequest Read(GetInboxNodeRequest getInboxNodeRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            if (num == 20)
            {
                if (getInboxNodeRequest0 == null)
                {
                    getInboxNodeRequest0 = new GetInboxNodeRequest();
                    ProtoBuf.ProtoReader.NoteObject(getInboxNodeRequest0, protoReader0);
                }
                Guid instanceID = ProtoBuf.BclHelpers.ReadGuid(protoReader0);
                getInboxNodeRequest0.InstanceID = instanceID;
            }
            else
            {
                if (getInboxNodeRequest0 == null)
                {
                    getInboxNodeRequest0 = new GetInboxNodeRequest();
                    ProtoBuf.ProtoReader.NoteObject(getInboxNodeRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (getInboxNodeRequest0 == null)
        {
            getInboxNodeRequest0 = new GetInboxNodeRequest();
            ProtoBuf.ProtoReader.NoteObject(getInboxNodeRequest0, protoReader0);
        }
        return getInboxNodeRequest0;
    }

    /// <summary>
    /// Writes SendingToInboxRequest. Its only member here is InstanceID at field 20, which is
    /// omitted when it equals Guid.Empty.
    /// </summary>
    private static void Write(SendingToInboxRequest sendingToInboxRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (sendingToInboxRequest0.GetType() != typeof(SendingToInboxRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SendingToInboxRequest), sendingToInboxRequest0.GetType());
        }
        Guid instanceID = sendingToInboxRequest0.InstanceID;
        if (instanceID != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.BclHelpers.WriteGuid(instanceID, protoWriter0);
        }
    }

    /// <summary>
    /// Reads SendingToInboxRequest the same way as GetInboxNodeRequest: field 20 becomes InstanceID
    /// and anything else is skipped.
    /// </summary>
    private static SendingToInboxRequest Read(SendingToInboxRequest sendingToInboxRequest0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            if (num == 20)
            {
                if (sendingToInboxRequest0 == null)
                {
                    sendingToInboxRequest0 = new SendingToInboxRequest();
                    ProtoBuf.ProtoReader.NoteObject(sendingToInboxRequest0, protoReader0);
                }
                Guid instanceID = ProtoBuf.BclHelpers.ReadGuid(protoReader0);
                sendingToInboxRequest0.InstanceID = instanceID;
            }
            else
            {
                if (sendingToInboxRequest0 == null)
                {
                    sendingToInboxRequest0 = new SendingToInboxRequest();
                    ProtoBuf.ProtoReader.NoteObject(sendingToInboxRequest0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (sendingToInboxRequest0 == null)
        {
            sendingToInboxRequest0 = new SendingToInboxRequest();
            ProtoBuf.ProtoReader.NoteObject(sendingToInboxRequest0, protoReader0);
        }
        return sendingToInboxRequest0;
    }

    /// <summary>
    /// Writes UploadFilesToS3Request. EmailAddresses and Filelist are repeated string fields 2 and
    /// 3, BufferFlag is field 4 and OptionalMessage is field 5.
    /// </summary>
    private static void Write(UploadFilesToS3Request uploadFilesToS3Request0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (uploadFilesToS3Request0.GetType() != typeof(UploadFilesToS3Request))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(UploadFilesToS3Request), uploadFilesToS3Request0.GetType());
        }
        string[] emailAddresses = uploadFilesToS3Request0.EmailAddresses;
        if (emailAddresses != null)
        {
            // Each array element gets its own field header, which is the non-packed form for
            // repeated strings.
            foreach (string text in emailAddresses)
            {
                // Null elements are dropped. For example, {"a", null, "b"} writes two field-2
                // entries and reads back as a two-element array. A null or empty array writes
                // nothing, so the reader leaves the property at its fresh-instance value rather
                // than producing an empty array.
                if (text != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
                    ProtoBuf.ProtoWriter.WriteString(text, protoWriter0);
                }
            }
        }
        string[] filelist = uploadFilesToS3Request0.Filelist;
        if (filelist != null)
        {
            foreach (string text2 in filelist)
            {
                if (text2 != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, protoWriter0);
                    ProtoBuf.ProtoWriter.WriteString(text2, protoWriter0);
                }
            }
        }
        bool bufferFlag = uploadFilesToS3Request0.BufferFlag;
        if (bufferFlag)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteBoolean(bufferFlag, protoWriter0);
        }
        string optionalMessage = uploadFilesToS3Request0.OptionalMessage;
        if (optionalMessage != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.ProtoWriter.WriteString(optionalMessage, protoWriter0);
        }
    }

    /// <summary>
    /// Reads UploadFilesToS3Request. The repeated fields are appended to any array the instance
    /// already holds, rather than replacing it.
    /// </summary>
    private static UploadFilesToS3Request Read(UploadFilesToS3Request uploadFilesToS3Request0, ProtoBuf.ProtoReader protoReader0)
    {
        while (true)
        {
            int num;
            if ((num = protoReader0.ReadFieldHeader()) <= 0)
            {
                break;
            }
            // These locals are reused across the two repeated-field branches, and their roles swap
            // between them.
            string[] array;
            string[] array2;
            List<string> list;
            int fieldNumber;
            if (num == 2)
            {
                if (uploadFilesToS3Request0 == null)
                {
                    uploadFilesToS3Request0 = new UploadFilesToS3Request();
                    ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
                }
                array = uploadFilesToS3Request0.EmailAddresses;
                list = new List<string>();
                // The current field number is captured so that TryReadFieldHeader consumes only
                // the immediately following headers with the same number. A header with a
                // different number is left for the outer loop to dispatch.
                fieldNumber = protoReader0.FieldNumber;
                do
                {
                    // The first element is read unconditionally because the outer loop has already
                    // consumed its header. Each further element is read only after
                    // TryReadFieldHeader has matched its header.
                    list.Add(protoReader0.ReadString());
                }
                while (protoReader0.TryReadFieldHeader(fieldNumber));
                string[] array4 = array;
                int num2;
                if (array == null)
                {
                    num2 = 0;
                }
                else
                {
                    num2 = array4.Length;
                }
                // fieldNumber is repurposed here to hold the count of existing elements, which is
                // also the offset at which the newly read entries are copied.
                fieldNumber = num2;
                // The merged array holds the old elements followed by the new ones. For example, 2
                // existing addresses and 3 read now give a length-5 array, with the old entries at
                // index 0 and the new ones at index 2.
                array2 = new string[num2 + list.Count];
                if (fieldNumber != 0)
                {
                    // The copy is skipped when the existing array is null or empty, so a null
                    // array is never dereferenced.
                    array.CopyTo(array2, 0);
                }
                list.CopyTo(array2, fieldNumber);
                // array2 was just allocated, so this check always passes and the merged array is
                // always stored.
                if (array2 != null)
                {
                    uploadFilesToS3Request0.EmailAddresses = array2;
                }
            }
            else if (num == 3)
            {
                if (uploadFilesToS3Request0 == null)
                {
                    uploadFilesToS3Request0 = new UploadFilesToS3Request();
                    ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
                }
                // This repeats the merge for Filelist with the roles swapped: array2 holds the
                // existing array and array receives the result. A field that appears in separate
                // runs separated by other fields is therefore concatenated across runs.
                array2 = uploadFilesToS3Request0.Filelist;
                list = new List<string>();
                fieldNumber = protoReader0.FieldNumber;
                do
                {
                    list.Add(protoReader0.ReadString());
                }
                while (protoReader0.TryReadFieldHeader(fieldNumber));
                string[] array5 = array2;
                int num3;
                if (array2 == null)
                {
                    num3 = 0;
                }
                else
                {
                    num3 = array5.Length;
                }
                fieldNumber = num3;
                array = new string[num3 + list.Count];
                if (fieldNumber != 0)
                {
                    array2.CopyTo(array, 0);
                }
                list.CopyTo(array, fieldNumber);
                if (array != null)
                {
                    uploadFilesToS3Request0.Filelist = array;
                }
            }
            else if (num == 4)
            {
                if (uploadFilesToS3Request0 == null)
                {
                    uploadFilesToS3Request0 = new UploadFilesToS3Request();
                    ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
                }
                bool bufferFlag = protoReader0.ReadBoolean();
                // BufferFlag is assigned directly from the varint boolean.
                uploadFilesToS3Request0.BufferFlag = bufferFlag;
            }
            else if (num == 5)
            {
                if (uploadFilesToS3Request0 == null)
                {
                    uploadFilesToS3Request0 = new UploadFilesToS3Request();
                    ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
                }
                string text = protoReader0.ReadString();
                // OptionalMessage is set only when the string read is non-null, matching the
                // writer, which omits a null message.
                if (text != null)
                {
                    uploadFilesToS3Request0.OptionalMessage = text;
                }
            }
            else
            {
                if (uploadFilesToS3Request0 == null)
                {
                    uploadFilesToS3Request0 = new UploadFilesToS3Request();
                    ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
                }
                protoReader0.SkipField();
            }
        }
        if (uploadFilesToS3Request0 == null)
        {
            uploadFilesToS3Request0 = new UploadFilesToS3Request();
            ProtoBuf.ProtoReader.NoteObject(uploadFilesToS3Request0, protoReader0);
        }
        return uploadFilesToS3Request0;
    }

    /// <summary>
    /// Writes ChangeShareRequest as field 2 (ShareID), field 3 (InstanceID) and field 4
    /// (_permissions). Unlike the inbox and photo requests, InstanceID sits at field 3 rather than
    /// 20, so the numbers here are specific to this type.
    /// </summary>
    private static void Write(ChangeShareRequest changeShareRequest0, ProtoBuf.ProtoWriter protoWriter0)
    {
        if (changeShareRequest0.GetType() != typeof(ChangeShareRequest))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ChangeShareRequest), changeShareRequest0.GetType());
        }
        Guid shareID = changeShareRequest0.ShareID;
        if (shareID != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.BclHelpers.WriteGuid(shareID, protoWriter0);
        }
        Guid instanceID = changeShareRequest0.InstanceID;
        if (instanceID != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, protoWriter0);
            ProtoBuf.BclHelpers.WriteGuid(instanceID, protoWriter0);
        }
        // _permissions is read from the backing field and written as an Int32 varint only when
        // non-zero. A zero value is therefore carried by the field's absence.
        int permissions = changeShareRequest0._permissions;
        if (permissions != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, protoWriter0);
            ProtoBuf.ProtoWriter.WriteInt32(permissions, protoWriter0);
        }
    }
}
