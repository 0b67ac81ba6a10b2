/*
 * Converts a set of request, response and stream-chunk objects to and from the protobuf wire
 * format, as one part of a protobuf-net TypeModel class. For each type, a static Write emits only
 * non-default members under fixed field numbers, and a static Read walks field headers until the
 * current message or sub-item ends. Read builds the object on first need, registers it with
 * NoteObject and skips unknown fields. Nested data such as dictionary entries and stream-chunk
 * subtypes is bracketed by StartSubItem/EndSubItem token pairs that must close in order. The
 * StreamTransportMsg pair dispatches to the StreamContentChunk and StreamLastChunkMsg overloads,
 * so their field numbers must stay in agreement.
 */
#pragma warning disable 1591, 0612, 3021
using ProtoBuf;
using ProtoBuf.Meta;
using scg = global::System.Collections.Generic;

public sealed partial class TransportObjectsSerializer : global::ProtoBuf.Meta.TypeModel {
  // Type: BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest
  private static global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest value, ProtoReader source) {
    // ReadFieldHeader returns 0 at the end of the message or enclosing sub-item, which ends the
    // loop. A field that appears twice simply overwrites the earlier value, so the last occurrence
    // wins.
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 2: {
          // Every case creates the object lazily, so an instance passed in by the caller is filled
          // in place rather than replaced. NoteObject registers a newly built instance with the
          // reader before any field is stored into it.
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          value.ShareID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        case 3: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          value.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        case 4: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // Field 4 goes straight into the _permissions backing field, so no property setter runs,
          // and any int32 value, negatives included, is accepted unchecked.
          value._permissions = source.ReadInt32();
          break;
        }
        default: {
          // An unknown field number still forces creation of the object, and SkipField then
          // discards its payload whatever its wire type, so messages carrying extra fields still
          // decode.
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // Reached only when the input held no fields and no instance was supplied; the empty message
    // then yields a default object, so Read never returns null.
    if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ChangeShareRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest
  private static void Write(global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest value, ProtoWriter source) {
    // The exact-type check rejects any subclass, whose extra members this Write would otherwise
    // silently drop; ThrowUnexpectedSubtype raises the error.
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest), value.GetType());
    {
      string _val = value.IndexerPath;
      // A null path writes nothing, and Read leaves IndexerPath untouched when field 78 is absent,
      // so null round-trips as null; an empty string is still written as a zero-length field.
      if (_val != null) {
        // Field number 78 must match the case label in the Read below. If one changes without the
        // other, the value lands in the default branch and is skipped.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(78, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.ProtoWriter.WriteString(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest Read(global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 78: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          string _val = source.ReadString();
          // The null check on ReadString means an existing IndexerPath is replaced only by a real
          // value.
          if (_val != null) value.IndexerPath = _val;
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // An empty message still produces an AddRemoveIndexerFolderRequest whose IndexerPath is
    // whatever the new object starts with.
    if (value == null) { global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.AddRemoveIndexerFolderRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest
  private static void Write(global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest value, ProtoWriter source) {
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest), value.GetType());
    {
      // Guid.Empty counts as the default and is not written. On reading, InstanceID then stays at
      // the value the new object starts with.
      global::System.Guid _val = value.InstanceID;
      if (_val != global::System.Guid.Empty) {
        // The Guid goes out as a length-delimited item (WireType.String), which
        // BclHelpers.ReadGuid in the Read below consumes. Field 78 is also used by the
        // indexer-folder request, which does not clash because each type has its own Read.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(78, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.BclHelpers.WriteGuid(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest Read(global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 78: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // ReadGuid consumes the whole nested Guid item itself, so no StartSubItem/EndSubItem
          // pair appears here.
          value.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // With no fields present, the returned object keeps its starting InstanceID, the same result a
    // writer produces for Guid.Empty.
    if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetIndexerFoldersRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest
  private static void Write(global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest value, ProtoWriter source) {
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest), value.GetType());
    {
      global::System.Guid _val = value.InstanceID;
      if (_val != global::System.Guid.Empty) {
        // Unlike the two requests above, this one sends InstanceID on field 1, and its Read must
        // use case 1 to match.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.BclHelpers.WriteGuid(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest Read(global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 1: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // A repeated field 1 overwrites InstanceID, so only the last Guid in the message is
          // kept.
          value.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    if (value == null) { global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.ErasePhotoDBRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest
  private static void Write(global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest value, ProtoWriter source) {
    // The same exact-type rule applies: a subclass of SetDeviceSettingRequest throws instead of
    // being written as the base.
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest), value.GetType());
    {
      global::System.Guid _val = value.InstanceID;
      if (_val != global::System.Guid.Empty) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.BclHelpers.WriteGuid(_val, source);
      }
    }
    {
      // The _setting backing field is written directly, and 0 counts as the default and is
      // omitted. A setting of 0 is therefore indistinguishable on the wire from no setting at all.
      int _val = value._setting;
      if (_val != 0) {
        // As a protobuf varint, an int32 is sign-extended to 64 bits. A negative setting such as
        // -1 therefore takes ten bytes, while 1 takes one.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteInt32(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest Read(global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 1: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          value.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        case 2: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // A missing field 2 leaves _setting at the new object's starting value, matching the
          // writer's omission of 0.
          value._setting = source.ReadInt32();
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    if (value == null) { global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.SetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest
  private static void Write(global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest value, ProtoWriter source) {
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest), value.GetType());
    {
      global::System.Guid _val = value.InstanceID;
      if (_val != global::System.Guid.Empty) {
        // InstanceID is sent on field 78 here, matching case 78 in the Read below and differing
        // from the field 1 used by SetDeviceSettingRequest.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(78, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.BclHelpers.WriteGuid(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest Read(global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 78: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // Any field other than 78, including a Guid sent on field 1 by mistake, falls to the
          // default branch and is skipped, leaving InstanceID unset.
          value.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(source);
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    if (value == null) { global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest tmp = new global::BaseServer.TransportObjects.Cameraroll.GetDeviceSettingRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest
  private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest value, ProtoWriter source) {
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest), value.GetType());
    {
      // PhotoID is a string on field 2. Null is omitted, while an empty string is written and
      // reads back as empty.
      string _val = value.PhotoID;
      if (_val != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.ProtoWriter.WriteString(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 2: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          string _val = source.ReadString();
          // A null from ReadString keeps any PhotoID already on a caller-supplied instance.
          if (_val != null) value.PhotoID = _val;
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotoPathRequest(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg
  private static void Write(global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg value, ProtoWriter source) {
    // Rejects subclasses of StreamResponseMsg before any field is written, so nothing partial
    // reaches the writer on failure.
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg), value.GetType());
    {
      string _val = value.Filename;
      if (_val != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.ProtoWriter.WriteString(_val, source);
      }
    }
    {
      // Filesize is a 64-bit varint on field 3, so sizes past the int range fit; for example
      // 5,000,000,000 is written as one varint. A size of 0 is skipped.
      long _val = value.Filesize;
      if (_val != 0L) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteInt64(_val, source);
      }
    }
    {
      bool _val = value.ComputeHash;
      // ComputeHash is written only when true, so false and absent read back the same.
      if (_val == true) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteBoolean(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg Read(global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 2: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          string _val = source.ReadString();
          // Filename follows the same rule as the other strings: a null read keeps the existing
          // value.
          if (_val != null) value.Filename = _val;
          break;
        }
        case 3: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // ReadInt64 accepts the full long range, negative sizes included, with no validation
          // here.
          value.Filesize = source.ReadInt64();
          break;
        }
        case 4: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // An explicit false on the wire is also accepted and overwrites an earlier true from a
          // repeated field 4.
          value.ComputeHash = source.ReadBoolean();
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse
  private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse value, ProtoWriter source) {
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse), value.GetType());
    // One token variable is reused across loop passes. Each StartSubItem is closed by its
    // EndSubItem before the next pair begins, which closes that length-prefixed item.
    SubItemToken token;
    {
      scg::Dictionary<int, scg::Dictionary<int, int>> _dict = value.MonthsWithPhotos;
      // Each outer dictionary entry becomes its own field-1 item, written by the KeyValuePair
      // overload of Write. A null dictionary and an empty one both write nothing, so a reader
      // cannot tell them apart.
      if (_dict != null) foreach(global::System.Collections.Generic.KeyValuePair<int, scg::Dictionary<int, int>> tmp_loopVar in _dict) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
        token = global::ProtoBuf.ProtoWriter.StartSubItem(null, source);
        Write(tmp_loopVar, source);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 1: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // An existing dictionary on the object is reused and appended to; a new one is made only
          // when the property is null.
          scg::Dictionary<int, scg::Dictionary<int, int>> _originalDict = value.MonthsWithPhotos, _dict = _originalDict; if (_dict == null) { _dict = new scg::Dictionary<int, scg::Dictionary<int, int>>(); }
          // The current field number is kept so the loop below can consume consecutive field-1
          // entries in one pass instead of returning to the outer switch each time.
          int _field = source.FieldNumber;
          do {
            // Each pass starts from a default pair, reads the key and inner dictionary from the
            // entry's own sub-item, and closes that sub-item before adding the pair.
            scg::KeyValuePair<int, scg::Dictionary<int, int>> tmp = default(scg::KeyValuePair<int, scg::Dictionary<int, int>>);
            SubItemToken token = ProtoReader.StartSubItem(source);
            tmp = Read(tmp, source);
            // The pair is added through ICollection.Add, which throws ArgumentException on a key
            // already present. A duplicated key, or merging into a pre-filled dictionary that
            // already holds the key, therefore fails. TryReadFieldHeader continues the loop only
            // while the next header is field 1 again.
            ProtoReader.EndSubItem(token, source);
            ((scg::ICollection<scg::KeyValuePair<int, scg::Dictionary<int, int>>>)_dict).Add(tmp);
          } while (source.TryReadFieldHeader(_field));
          // The property is assigned only when a new dictionary was created; a reused one was
          // filled in place.
          if (_originalDict != _dict) value.MonthsWithPhotos = _dict;
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // A message with no entries returns an object whose MonthsWithPhotos is whatever the new
    // instance starts with, not necessarily an empty dictionary.
    if (value == null) { global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse tmp = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg
  private static void Write(global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg value, ProtoWriter source) {
    // No exact-type check opens this Write. The subtype tests below choose which nested payload to
    // write, and only types other than the two known subtypes and the base itself are rejected.
    SubItemToken token;
    {
      // The subtype's own members go out first as a nested item, on field 1 for StreamContentChunk
      // or field 2 for StreamLastChunkMsg. The base ChunkID follows at the outer level.
      if (value is global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
        token = global::ProtoBuf.ProtoWriter.StartSubItem(null, source);
        Write((global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk)value, source);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, source);

      } else if (value is global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, source);
        token = global::ProtoBuf.ProtoWriter.StartSubItem(null, source);
        Write((global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg)value, source);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
      } else if (value.GetType() != typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg), value.GetType());
    }
    {
      // ChunkID belongs to the base and is written for every accepted type. A ChunkID of 0 is
      // omitted, so such a chunk reads back with the new object's starting value.
      int _val = value.ChunkID;
      if (_val != 0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteInt32(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg Read(global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 1: {
          // If a base instance or the other subtype was built before this field arrived, a new
          // StreamContentChunk is created and Merge carries the state read so far into it. For
          // example, input with ChunkID 7 on field 3 ahead of field 1 first builds a plain
          // StreamTransportMsg. At this point it becomes a StreamContentChunk that keeps ChunkID
          // 7.
          if (value != null && !(value is global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk)) { global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk sub = new global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk(); ProtoReader.NoteObject(sub, source); value = (global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg)global::ProtoBuf.ProtoReader.Merge(source, value, sub); }
          SubItemToken token = ProtoReader.StartSubItem(source);
          // When value is still null, the cast yields null and the subtype Read creates the
          // object. Otherwise the same instance is filled inside the nested item. The result
          // replaces value, so base fields that follow land on the subtype.
          value = Read((global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk)value, source);
          ProtoReader.EndSubItem(token, source);
          break;
        }
        case 2: {
          // Same conversion as field 1, but into StreamLastChunkMsg, whose own Read fills it
          // inside the field-2 sub-item.
          if (value != null && !(value is global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg)) { global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg sub = new global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg(); ProtoReader.NoteObject(sub, source); value = (global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg)global::ProtoBuf.ProtoReader.Merge(source, value, sub); }
          SubItemToken token = ProtoReader.StartSubItem(source);
          value = Read((global::BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg)value, source);
          ProtoReader.EndSubItem(token, source);
          break;
        }
        case 3: {
          // A ChunkID that arrives before any subtype field creates a plain base instance, which a
          // later field 1 or 2 converts as described above.
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          value.ChunkID = source.ReadInt32();
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // With no fields at all, the result is a plain StreamTransportMsg rather than either subtype.
    if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
  // Type: BaseServer.TransportObjects.Operations.Streams.StreamContentChunk
  private static void Write(global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk value, ProtoWriter source) {
    // Reached from the StreamTransportMsg Write for the subtype payload; any further subclass of
    // StreamContentChunk is rejected here.
    if (value.GetType() != typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk)) TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk), value.GetType());
    {
      byte[] _val = value.Content;
      // A null Content is omitted, but an empty array is still written as a zero-length field and
      // reads back as an empty array.
      if (_val != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, source);
        global::ProtoBuf.ProtoWriter.WriteBytes(_val, source);
      }
    }
  }
  private static global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk Read(global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk value, ProtoReader source) {
    int num;
    while ((num = source.ReadFieldHeader()) > 0) {
      switch (num) {
        case 2: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          // AppendBytes adds the incoming bytes to any existing Content rather than replacing it,
          // so repeated field-2 items concatenate. For example, a 3-byte item followed by a 5-byte
          // item yields an 8-byte Content.
          byte[] _val = global::ProtoBuf.ProtoReader.AppendBytes(value.Content, source);
          if (_val != null) value.Content = _val;
          break;
        }
        default: {
          if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk(); ProtoReader.NoteObject(tmp, source); value = tmp; }
          source.SkipField();
          break;
        }
      }
    }
    // An empty chunk item still returns a StreamContentChunk, so the caller in the
    // StreamTransportMsg Read always gets the subtype back.
    if (value == null) { global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk tmp = new global::BaseServer.TransportObjects.Operations.Streams.StreamContentChunk(); ProtoReader.NoteObject(tmp, source); value = tmp; }
    return value;
  }
}
#pragma warning restore 1591, 0612, 3021
