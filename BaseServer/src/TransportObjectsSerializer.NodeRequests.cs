/*
 * Converts the node-related request objects to and from the protobuf wire format through paired
 * static Write and Read methods on this TypeModel subclass. Each Write accepts only its exact
 * type, then writes each value that differs from its default under a fixed field number. Each Read
 * loops over field headers until the reader returns 0. It creates and registers the target object
 * when the first field arrives, fills known fields, skips unknown ones, and still returns a new
 * empty object when the message has no fields. SingleNodeRelatedRequest is the polymorphic root:
 * its subtypes travel as nested sub-messages in fields 1 to 4, ahead of the shared NodePath in
 * field 5.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class TransportObjectsSerializer : TypeModel
{
    /// <summary>
    /// Writes the path list as repeated field 2, one string per entry, then the recycle-bin flag in
    /// field 3; the Read below is its counterpart.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest value, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is accepted. A derived object could carry members this method does
        // not write, so ThrowUnexpectedSubtype stops the call instead of sending a partial
        // message.
        if (value.GetType() != typeof(BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest), value.GetType());
        string[] nodePaths = value.NodePaths;
        // A null array writes no field 2 at all, so on read NodePaths keeps whatever the new or
        // passed object already holds.
        if (nodePaths != null)
            foreach (string nodePath in nodePaths)
            {
                // Null entries are skipped rather than written, so the array read back can be
                // shorter: {"a", null, "b"} arrives as {"a", "b"}.
                if (nodePath != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(nodePath, writer);
                }
            }
        // Unlike the other boolean fields in this document, MoveToRecyclingBin is written even
        // when false, so field 3 is present in every message this method produces.
        bool moveToRecyclingBin = value.MoveToRecyclingBin;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(moveToRecyclingBin, writer);
    }

    /// <summary>
    /// Rebuilds a DeleteFilesFoldersRequest, filling the passed instance when it is not null or a
    /// new one otherwise, and returns that object.
    /// </summary>
    private static BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest Read(BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or of the enclosing sub-item, which
        // is what ends the loop.
        while((field = reader.ReadFieldHeader()) > 0)
        {
            // The object is created lazily on the first field and registered with the reader
            // through NoteObject before any member is read into it.
            if (value == null)
            {
                BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest created = new BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                string[] existing = value.NodePaths;
                List<string> items = new System.Collections.Generic.List<string>();
                // Consecutive occurrences of field 2 are read in one pass. TryReadFieldHeader
                // consumes the next header only when it carries the same field number, so the
                // do-while stops at the first different field or at the end.
                int fieldNumber = reader.FieldNumber;
                do
                {
                    items.Add(reader.ReadString());
                }
                while(reader.TryReadFieldHeader(fieldNumber));
                int existingLength;
                if (existing == null)
                    existingLength = 0;
                else
                    existingLength = existing.Length;
                // New items are appended after any existing paths rather than replacing them, so
                // separate runs of field 2 accumulate. For example, an existing {"a"} plus wire
                // values "b" and "c" gives {"a", "b", "c"}.
                string[] combined = new string[existingLength + items.Count];
                if (existingLength != 0)
                    existing.CopyTo(combined, 0);
                items.CopyTo(combined, existingLength);
                value.NodePaths = combined;
            }
            else if (field == 3)
            {
                value.MoveToRecyclingBin = reader.ReadBoolean();
            }
            else
            {
                // Unknown field numbers are skipped, so a message carrying extra fields still
                // reads without error.
                reader.SkipField();
            }
        }
        // An empty message never enters the loop body, so the object is created here; this method
        // never returns null.
        if (value == null)
        {
            BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest created = new BaseServer.TransportObjects.FilesFolders.DeleteFilesFoldersRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes the subtype part first, as a nested sub-message: field 1 for IconRequest, 2 for
    /// ScaledImageRequest, 3 for CreateShareRequest or 4 for UploadFileRequest. The NodePath shared
    /// by all of them follows in field 5.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.SubItemToken token;
        // The is checks run in this order and the first match wins. The subtype Write that is
        // called then checks again for its own exact type.
        if (value is BaseServer.TransportObjects.FilesFolders.IconRequest)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem and EndSubItem frame the nested fields as one length-delimited value.
            // The token returned here must be handed back to EndSubItem on the same writer to
            // close that frame.
            token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            Write((BaseServer.TransportObjects.FilesFolders.IconRequest)value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        else if (value is BaseServer.TransportObjects.FilesFolders.ScaledImageRequest)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            Write((BaseServer.TransportObjects.FilesFolders.ScaledImageRequest)value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        else if (value is BaseServer.TransportObjects.Operations.CreateShareRequest)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            Write((BaseServer.TransportObjects.Operations.CreateShareRequest)value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        else if (value is BaseServer.TransportObjects.Operations.UploadFileRequest)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            Write((BaseServer.TransportObjects.Operations.UploadFileRequest)value, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        else if (value.GetType() != typeof(BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest))
        {
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest), value.GetType());
        }
        string nodePath = value.NodePath;
        // A null NodePath is left out entirely rather than written as an empty field.
        if (nodePath != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(nodePath, writer);
        }
    }

    /// <summary>
    /// Reads the polymorphic root and may return a subtype instance: the sub-message field number
    /// decides which concrete type is built and returned.
    /// </summary>
    private static BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest Read(BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            if (field == 1)
            {
                // If base data was already read into an object of another type, a new IconRequest
                // is created and registered. Merge then carries the values already read into it,
                // so a NodePath read before field 1 is not lost.
                if (value != null && !(value is BaseServer.TransportObjects.FilesFolders.IconRequest))
                {
                    BaseServer.TransportObjects.FilesFolders.IconRequest created = new BaseServer.TransportObjects.FilesFolders.IconRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = (BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest)ProtoBuf.ProtoReader.Merge(reader, value, created);
                }
                // When value is still null, the cast below yields null and the IconRequest Read
                // creates the object itself.
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                BaseServer.TransportObjects.FilesFolders.IconRequest iconRequest = Read((BaseServer.TransportObjects.FilesFolders.IconRequest)value, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                // From here value is the subtype, so a field 5 that follows sets NodePath on the
                // subtype instance.
                value = iconRequest;
            }
            else if (field == 2)
            {
                // Same conversion as for field 1, targeting ScaledImageRequest.
                if (value != null && !(value is BaseServer.TransportObjects.FilesFolders.ScaledImageRequest))
                {
                    BaseServer.TransportObjects.FilesFolders.ScaledImageRequest created = new BaseServer.TransportObjects.FilesFolders.ScaledImageRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = (BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest)ProtoBuf.ProtoReader.Merge(reader, value, created);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                BaseServer.TransportObjects.FilesFolders.ScaledImageRequest scaledImageRequest = Read((BaseServer.TransportObjects.FilesFolders.ScaledImageRequest)value, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                value = scaledImageRequest;
            }
            else if (field == 3)
            {
                // Same conversion as for field 1, targeting CreateShareRequest.
                if (value != null && !(value is BaseServer.TransportObjects.Operations.CreateShareRequest))
                {
                    BaseServer.TransportObjects.Operations.CreateShareRequest created = new BaseServer.TransportObjects.Operations.CreateShareRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = (BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest)ProtoBuf.ProtoReader.Merge(reader, value, created);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                BaseServer.TransportObjects.Operations.CreateShareRequest createShareRequest = Read((BaseServer.TransportObjects.Operations.CreateShareRequest)value, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                value = createShareRequest;
            }
            else if (field == 4)
            {
                // Same conversion as for field 1, targeting UploadFileRequest.
                if (value != null && !(value is BaseServer.TransportObjects.Operations.UploadFileRequest))
                {
                    BaseServer.TransportObjects.Operations.UploadFileRequest created = new BaseServer.TransportObjects.Operations.UploadFileRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = (BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest)ProtoBuf.ProtoReader.Merge(reader, value, created);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                BaseServer.TransportObjects.Operations.UploadFileRequest uploadFileRequest = Read((BaseServer.TransportObjects.Operations.UploadFileRequest)value, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                value = uploadFileRequest;
            }
            else if (field == 5)
            {
                // A NodePath seen before any subtype field creates a plain base object. A subtype
                // field that follows replaces it through the Merge path above.
                if (value == null)
                {
                    BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest created = new BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = created;
                }
                string nodePath = reader.ReadString();
                // A null string from the reader leaves the current NodePath untouched instead of
                // clearing it.
                if (nodePath != null)
                    value.NodePath = nodePath;
            }
            else
            {
                // Unknown fields still create the base object before being skipped, so the value
                // is non-null from then on.
                if (value == null)
                {
                    BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest created = new BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    value = created;
                }
                reader.SkipField();
            }
        }
        // With no fields at all, the result is a plain SingleNodeRelatedRequest, never a subtype.
        if (value == null)
        {
            BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest created = new BaseServer.TransportObjects.FilesFolders.SingleNodeRelatedRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes only Width, in field 2, and omits it when it is 0.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.FilesFolders.IconRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.FilesFolders.IconRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.FilesFolders.IconRequest), value.GetType());
        int width = value.Width;
        // A width of 0 is never written. Reading a message without field 2 therefore leaves Width
        // at whatever the constructor or the passed object gives it.
        if (width != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(width, writer);
        }
    }

    /// <summary>
    /// When called from the SingleNodeRelatedRequest reader, value is either null or an instance
    /// already merged with base values, and this method fills it in place. Field 2 is the only
    /// field it keeps.
    /// </summary>
    private static BaseServer.TransportObjects.FilesFolders.IconRequest Read(BaseServer.TransportObjects.FilesFolders.IconRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.FilesFolders.IconRequest created = new BaseServer.TransportObjects.FilesFolders.IconRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                value.Width = reader.ReadInt32();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.FilesFolders.IconRequest created = new BaseServer.TransportObjects.FilesFolders.IconRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes Width (field 2), Height (field 3) and KeepAspectRatio (field 4), each only when
    /// non-default. For example, width 200, height 0 and keep true write fields 2 and 4 only.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.FilesFolders.ScaledImageRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.FilesFolders.ScaledImageRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.FilesFolders.ScaledImageRequest), value.GetType());
        int width = value.Width;
        if (width != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(width, writer);
        }
        int height = value.Height;
        if (height != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(height, writer);
        }
        bool keepAspectRatio = value.KeepAspectRatio;
        if (keepAspectRatio)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(keepAspectRatio, writer);
        }
    }

    /// <summary>
    /// Fields may arrive in any order. Each known number overwrites its property, so a field
    /// repeated in the stream keeps its last value.
    /// </summary>
    private static BaseServer.TransportObjects.FilesFolders.ScaledImageRequest Read(BaseServer.TransportObjects.FilesFolders.ScaledImageRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.FilesFolders.ScaledImageRequest created = new BaseServer.TransportObjects.FilesFolders.ScaledImageRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                value.Width = reader.ReadInt32();
            }
            else if (field == 3)
            {
                value.Height = reader.ReadInt32();
            }
            else if (field == 4)
            {
                value.KeepAspectRatio = reader.ReadBoolean();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.FilesFolders.ScaledImageRequest created = new BaseServer.TransportObjects.FilesFolders.ScaledImageRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes the Emails list as repeated field 2, skipping null entries, then the _access value in
    /// field 3 when it is not 0.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.CreateShareRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.Operations.CreateShareRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.CreateShareRequest), value.GetType());
        string[] emails = value.Emails;
        if (emails != null)
            foreach (string email in emails)
            {
                if (email != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(email, writer);
                }
            }
        // _access is sent as a plain varint Int32, and a value of 0 is not written.
        int access = value._access;
        if (access != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(access, writer);
        }
    }

    /// <summary>
    /// Follows the DeleteFilesFoldersRequest reader: runs of field 2 are appended to any existing
    /// Emails array, and field 3 overwrites _access.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.CreateShareRequest Read(BaseServer.TransportObjects.Operations.CreateShareRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.Operations.CreateShareRequest created = new BaseServer.TransportObjects.Operations.CreateShareRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                string[] existing = value.Emails;
                List<string> items = new System.Collections.Generic.List<string>();
                int fieldNumber = reader.FieldNumber;
                do {
                    items.Add(reader.ReadString());
                }
                while(reader.TryReadFieldHeader(fieldNumber));
                int existingLength;
                if (existing == null)
                    existingLength = 0;
                else
                    existingLength = existing.Length;
                // An existing {"x"} plus wire values "y" and "z" gives a three-element array {"x",
                // "y", "z"}.
                string[] combined = new string[existingLength + items.Count];
                if (existingLength != 0)
                    existing.CopyTo(combined, 0);
                items.CopyTo(combined, existingLength);
                value.Emails = combined;
            }
            else if (field == 3)
            {
                value._access = reader.ReadInt32();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.Operations.CreateShareRequest created = new BaseServer.TransportObjects.Operations.CreateShareRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes FileName in field 2 when not null, UpdatedAt in field 3 only when it has a value, and
    /// ComputeHash in field 6 only when true.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.UploadFileRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.Operations.UploadFileRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.UploadFileRequest), value.GetType());
        string fileName = value.FileName;
        if (fileName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(fileName, writer);
        }
        System.Nullable<System.DateTime> updatedAt = value.UpdatedAt;
        if (updatedAt.HasValue)
        {
            System.DateTime updatedAtValue = updatedAt.GetValueOrDefault();
            // The DateTime is written through BclHelpers as a nested value, which is why its
            // header uses the String (length-delimited) wire type.
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            BclHelpers.WriteDateTime(updatedAtValue, writer);
        }
        bool computeHash = value.ComputeHash;
        if (computeHash)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(computeHash, writer);
        }
    }

    /// <summary>
    /// Reads the three fields written above. Field numbers 4 and 5 are not handled here and fall to
    /// SkipField like any other unknown number.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.UploadFileRequest Read(BaseServer.TransportObjects.Operations.UploadFileRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.Operations.UploadFileRequest created = new BaseServer.TransportObjects.Operations.UploadFileRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                string fileName = reader.ReadString();
                if (fileName != null)
                    value.FileName = fileName;
            }
            else if (field == 3)
            {
                // The presence of field 3 makes UpdatedAt non-null. Its absence leaves whatever
                // the object already holds.
                value.UpdatedAt = new System.Nullable<System.DateTime>(ProtoBuf.BclHelpers.ReadDateTime(reader));
            }
            else if (field == 6)
            {
                value.ComputeHash = reader.ReadBoolean();
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.Operations.UploadFileRequest created = new BaseServer.TransportObjects.Operations.UploadFileRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes each entry of Paths as repeated field 2, then FlatZip in field 3 when true and
    /// ParentPath in field 4 when not null.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest), value.GetType());
        System.Collections.Generic.IEnumerable<string> paths = value.Paths;
        if (paths != null)
        {
            foreach (string path in paths)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(path, writer);
            }
        }
        bool flatZip = value.FlatZip;
        if (flatZip)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(flatZip, writer);
        }
        string parentPath = value.ParentPath;
        if (parentPath != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(parentPath, writer);
        }
    }

    /// <summary>
    /// Reads into the existing Paths collection when there is one, so values are added in place
    /// rather than replacing the collection.
    /// </summary>
    private static BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest Read(BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest created = new BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                System.Collections.Generic.IEnumerable<string> paths = value.Paths;
                // original remembers the starting reference so the end of this branch can tell
                // whether a new list was made.
                System.Collections.Generic.IEnumerable<string> original = paths;
                // With no collection yet, a List<string> is created. An existing Paths must
                // implement ICollection<string>, or the cast below throws InvalidCastException.
                if (paths == null)
                    paths = new System.Collections.Generic.List<string>();
                int fieldNumber = reader.FieldNumber;
                do
                {
                    ((System.Collections.Generic.ICollection<string>)paths).Add(reader.ReadString());
                }
                while(reader.TryReadFieldHeader(fieldNumber));
                // Paths is assigned only when the list was newly created; an existing collection
                // already holds the added values. For example, an existing list {"a"} plus wire
                // "b" becomes {"a", "b"} with no assignment.
                if (!object.ReferenceEquals(original, paths))
                    value.Paths = paths;
            }
            else if (field == 3)
            {
                value.FlatZip = reader.ReadBoolean();
            }
            else if (field == 4)
            {
                string parentPath = reader.ReadString();
                if (parentPath != null)
                    value.ParentPath = parentPath;
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest created = new BaseServer.TransportObjects.TL.TransportObjects.Operations.DownloadRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes FileOperationID as field 2 when it is not null; this type has no other fields.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest), value.GetType());
        string fileOperationId = value.FileOperationID;
        if (fileOperationId != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(fileOperationId, writer);
        }
    }

    /// <summary>
    /// Restores FileOperationID from field 2, ignoring a null string, and skips every other field
    /// number.
    /// </summary>
    private static BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest Read(BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest created = new BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            if (field == 2)
            {
                string fileOperationId = reader.ReadString();
                if (fileOperationId != null)
                    value.FileOperationID = fileOperationId;
            }
            else
            {
                reader.SkipField();
            }
        }
        if (value == null)
        {
            BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest created = new BaseServer.TransportObjects.TL.TransportObjects.Operations.SALFileOperationStateRequest();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes ShareID as field 2 only when it is not Guid.Empty. BclHelpers encodes the Guid as a
    /// nested value, which is why the header uses the String wire type.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest))
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest), value.GetType());
        System.Guid shareId = value.ShareID;
        if (!(shareId == System.Guid.Empty))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(shareId, writer);
        }
    }
}
