/*
 * Converts several transport types to and from protobuf wire format, with one Write and one Read
 * per type, each handling fields by number. Each Write emits fields in ascending field-number
 * order and usually skips values that equal their default: null strings, zero numbers and false
 * booleans. Each Read loops over field headers and creates its target only when it first needs
 * one, then registers it with the reader. It assigns or appends each recognised field and skips
 * any unknown field. Nested values, such as dictionary entries and the subtypes of
 * BaseSystemObject, are wrapped in StartSubItem/EndSubItem and passed to the overload for their
 * own type.
 */
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.System;
using System;

  /// <summary>
  /// Automatically generated serializer
  /// </summary>
  public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel
  {
    /// <summary>
    /// Merges fields into obj when the caller passes one, and otherwise creates a fresh instance.
    /// Field 1 is DeviceName, 2 is _photoIndexer and 3 is HideInstance; an empty message still
    /// returns a new default instance.
    /// </summary>
    private static TLAPIResponseDeviceSettings Read(TLAPIResponseDeviceSettings obj, global::ProtoBuf.ProtoReader reader)
    {
      // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
      // loop; the switch is the loop body.
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        if(obj==null) {
          // Every branch creates and registers the instance before touching it, so the reader
          // learns of the object once, at creation, whichever field arrives first.
          global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSettings(), reader);
        }
        var tmp_DeviceName = reader.ReadString();
        // A null result leaves any existing DeviceName in place instead of clearing it.
        if(tmp_DeviceName!=null) obj.DeviceName = tmp_DeviceName;
        break;
        case 2:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSettings(), reader);
        }
        var tmp__photoIndexer = reader.ReadInt32();
        // Scalars are assigned directly, so if field 2 appears twice the last value wins.
        obj._photoIndexer = tmp__photoIndexer;
        break;
        case 3:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSettings(), reader);
        }
        var tmp_HideInstance = reader.ReadBoolean();
        obj.HideInstance = tmp_HideInstance;
        break;
        default:
        // Unknown field numbers still force creation so the result is never null. SkipField then
        // consumes the payload so the next header lines up.
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSettings(), reader);
          reader.SkipField();
        break;
      }
      // Reached when the message has no fields at all.
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSettings(), reader);
      return obj;
    }
    /// <summary>
    /// Writes each list element as a separate field 1 entry, which is repeated and not packed; a
    /// null list writes nothing.
    /// </summary>
    private static void Write(TLAPIResponseStringList obj, global::ProtoBuf.ProtoWriter writer)
    {
      // Only the exact type is accepted, because this writer knows no fields of any subclass and
      // would silently drop them.
      if(obj.GetType()!=typeof(TLAPIResponseStringList)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(TLAPIResponseStringList), obj.GetType());
      if(obj.StringList!=null)
      foreach(object subitem in obj.StringList)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString((string) subitem, writer);
      }
    }
    private static TLAPIResponseStringList Read(TLAPIResponseStringList obj, global::ProtoBuf.ProtoReader reader)
    {
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseStringList(), reader);
        }
        // An existing list is reused, so decoded entries are appended to whatever the object
        // already holds.
        var tmp_StringList = obj.StringList;
        if(tmp_StringList==null)
          tmp_StringList = new global::System.Collections.Generic.List<string>();
        // The first value's header has already been read. TryReadFieldHeader consumes the next
        // header only if it is also field 1, so a run of consecutive entries is read in this tight
        // loop; a later, separate run comes back through the switch and appends again.
        int fieldNumber = reader.FieldNumber;
        do {
          ((global::System.Collections.Generic.ICollection<string>) tmp_StringList).Add(reader.ReadString());
        } while (reader.TryReadFieldHeader(fieldNumber));
        // Compares references: the setter is called only when a new list was created. Example:
        // StringList holds ["a"] and the stream carries "b","c", so the same list becomes
        // ["a","b","c"] and no assignment happens.
        var tmp_StringList_orig = (object)tmp_StringList != (object)obj.StringList;
        var tmp_StringList_final = tmp_StringList_orig ? tmp_StringList : null;
        if(tmp_StringList_final != null) obj.StringList = tmp_StringList_final;
        break;
        default:
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseStringList(), reader);
          reader.SkipField();
        break;
      }
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseStringList(), reader);
      return obj;
    }
    /// <summary>
    /// Writes _setting as field 1 only when it is non-zero. On reading, an absent field leaves the
    /// default 0, so zero still round-trips.
    /// </summary>
    private static void Write(TLAPIResponseDeviceSetting obj, global::ProtoBuf.ProtoWriter writer)
    {
      if(obj.GetType()!=typeof(TLAPIResponseDeviceSetting)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(TLAPIResponseDeviceSetting), obj.GetType());
      var tmp__setting = obj._setting;
      if(tmp__setting != (int)0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmp__setting, writer);
      }
    }
    /// <summary>
    /// Reads field 1 into _setting; other fields are skipped, and an empty message yields a default
    /// instance.
    /// </summary>
    private static TLAPIResponseDeviceSetting Read(TLAPIResponseDeviceSetting obj, global::ProtoBuf.ProtoReader reader)
    {
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSetting(), reader);
        }
        var tmp__setting = reader.ReadInt32();
        obj._setting = tmp__setting;
        break;
        default:
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSetting(), reader);
          reader.SkipField();
        break;
      }
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new TLAPIResponseDeviceSetting(), reader);
      return obj;
    }
    /// <summary>
    /// Field numbers 5, 9 and 11 are not written here. Strings are skipped when null, numbers when
    /// zero and plain booleans when false. The nullable fields 13, 14, 15 and 17 are written
    /// whenever they hold a value, even false or 0, so a reader can tell "unset" from "false".
    /// </summary>
    private static void Write(FolderFileNode obj, global::ProtoBuf.ProtoWriter writer)
    {
      // Rejects subclasses so their extra state is not silently lost.
      if(obj.GetType()!=typeof(FolderFileNode)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FolderFileNode), obj.GetType());
      var tmp_Id = obj.Id;
      if(tmp_Id!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_Id, writer);
      }
      var tmp_Title = obj.Title;
      if(tmp_Title!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_Title, writer);
      }
      var tmp_UpdatedAt = obj.UpdatedAt;
      // UpdatedAt has no default check and is always written, as a length-delimited sub-message
      // produced by BclHelpers.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.BclHelpers.WriteDateTime(tmp_UpdatedAt, writer);
      var tmp_FileSize = obj.FileSize;
      if(tmp_FileSize != (long)0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt64(tmp_FileSize, writer);
      }
      var tmp_ImagePreview = obj.ImagePreview;
      if(tmp_ImagePreview) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp_ImagePreview, writer);
      }
      var tmp__type = obj._type;
      if(tmp__type != (int)0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmp__type, writer);
      }
      var tmp_IsDirectory = obj.IsDirectory;
      if(tmp_IsDirectory) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp_IsDirectory, writer);
      }
      var tmp_DocTypeName = obj.DocTypeName;
      if(tmp_DocTypeName!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_DocTypeName, writer);
      }
      var tmp__permissions = obj._permissions;
      if(tmp__permissions != (int)0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmp__permissions, writer);
      }
      // Written whenever the nullable has a value, including false; only null omits field 13.
      if(obj.IsOnline != null)
      {
        var tmp = (bool) obj.IsOnline;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp, writer);
      }
      if(obj.IsMyInstance != null)
      {
        var tmp = (bool) obj.IsMyInstance;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp, writer);
      }
      if(obj._os != null)
      {
        // The cast unwraps the int? that has just been checked for null.
        var tmp = (int) obj._os;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmp, writer);
      }
      var tmp_OwnerName = obj.OwnerName;
      if(tmp_OwnerName!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_OwnerName, writer);
      }
      if(obj.TemporaryOwner != null)
      {
        var tmp = (bool) obj.TemporaryOwner;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp, writer);
      }
      var tmp_BaseServerVersion = obj.BaseServerVersion;
      if(tmp_BaseServerVersion!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_BaseServerVersion, writer);
      }
      var tmp_HasSubFolders = obj.HasSubFolders;
      if(tmp_HasSubFolders) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteBoolean(tmp_HasSubFolders, writer);
      }
      // Each dictionary entry becomes its own field 20 sub-message. The KeyValuePair overload
      // writes the key and value inside it, and EndSubItem fills in the length that StartSubItem
      // left open.
      if(obj.Properties!=null)
      foreach(global::System.Collections.Generic.KeyValuePair<global::BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, string> entry in obj.Properties)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
        var tmp = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
        Write(entry, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(tmp, writer);
      }
    }
    /// <summary>
    /// Mirrors the writer's field numbers: reading from a fresh object gives back what Write
    /// emitted, and absent fields keep whatever obj already held.
    /// </summary>
    private static FolderFileNode Read(FolderFileNode obj, global::ProtoBuf.ProtoReader reader)
    {
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_Id = reader.ReadString();
        if(tmp_Id!=null) obj.Id = tmp_Id;
        break;
        case 2:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_Title = reader.ReadString();
        if(tmp_Title!=null) obj.Title = tmp_Title;
        break;
        case 3:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        // Reads the sub-message that WriteDateTime produced for field 3.
        var tmp_UpdatedAt = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
        obj.UpdatedAt = tmp_UpdatedAt;
        break;
        case 4:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_FileSize = reader.ReadInt64();
        obj.FileSize = tmp_FileSize;
        break;
        case 6:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_ImagePreview = reader.ReadBoolean();
        obj.ImagePreview = tmp_ImagePreview;
        break;
        case 7:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp__type = reader.ReadInt32();
        obj._type = tmp__type;
        break;
        case 8:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_IsDirectory = reader.ReadBoolean();
        obj.IsDirectory = tmp_IsDirectory;
        break;
        case 10:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_DocTypeName = reader.ReadString();
        if(tmp_DocTypeName!=null) obj.DocTypeName = tmp_DocTypeName;
        break;
        case 12:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp__permissions = reader.ReadInt32();
        obj._permissions = tmp__permissions;
        break;
        case 13:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        // Wrapping the value in bool? gives HasValue true even for false, matching the writer,
        // which emits field 13 for any non-null value.
        var tmp_IsOnline = new bool?(reader.ReadBoolean());
        obj.IsOnline = tmp_IsOnline;
        break;
        case 14:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_IsMyInstance = new bool?(reader.ReadBoolean());
        obj.IsMyInstance = tmp_IsMyInstance;
        break;
        case 15:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        // Same pattern for the nullable int _os: a present field 15 with value 0 still becomes a
        // non-null 0.
        var tmp__os = new int?(reader.ReadInt32());
        obj._os = tmp__os;
        break;
        case 16:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_OwnerName = reader.ReadString();
        if(tmp_OwnerName!=null) obj.OwnerName = tmp_OwnerName;
        break;
        case 17:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_TemporaryOwner = new bool?(reader.ReadBoolean());
        obj.TemporaryOwner = tmp_TemporaryOwner;
        break;
        case 18:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_BaseServerVersion = reader.ReadString();
        if(tmp_BaseServerVersion!=null) obj.BaseServerVersion = tmp_BaseServerVersion;
        break;
        case 19:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        var tmp_HasSubFolders = reader.ReadBoolean();
        obj.HasSubFolders = tmp_HasSubFolders;
        break;
        case 20:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
        }
        // An existing dictionary is reused, so decoded entries are added to what the object
        // already holds.
        var tmp_Properties = obj.Properties;
        if(tmp_Properties==null)
          tmp_Properties = new global::System.Collections.Generic.Dictionary<global::BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, string>();
        // Like the string list, consecutive field 20 entries are consumed in one pass. Each one is
        // bracketed by StartSubItem/EndSubItem so the nested Read stops at the entry's end.
        int fieldNumber = reader.FieldNumber;
        global::ProtoBuf.SubItemToken token;
        do {
          // KeyValuePair is an immutable struct, so the nested Read returns a new pair instead of
          // filling this one; the default value only seeds the call.
          global::System.Collections.Generic.KeyValuePair<global::BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, string> tmp_obj = default(global::System.Collections.Generic.KeyValuePair<global::BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, string>);
          token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          tmp_obj = Read(tmp_obj, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<global::BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, string>>)tmp_Properties).Add(tmp_obj);
        } while (reader.TryReadFieldHeader(fieldNumber));
        // The setter is called only when a new dictionary was created above; an existing one was
        // filled in place.
        var tmp_Properties_orig = (object)tmp_Properties != (object)obj.Properties;
        var tmp_Properties_final = tmp_Properties_orig ? tmp_Properties : null;
        if(tmp_Properties_final != null) obj.Properties = tmp_Properties_final;
        break;
        default:
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
          reader.SkipField();
        break;
      }
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new FolderFileNode(), reader);
      return obj;
    }
    /// <summary>
    /// Subtypes are written as nested sub-messages: ApplicationVersion under field 1 and
    /// ApplicationVersionRequest under field 2. A plain BaseSystemObject writes no fields, and any
    /// other subclass throws.
    /// </summary>
    private static void Write(BaseSystemObject obj, global::ProtoBuf.ProtoWriter writer)
    {
      if(obj is ApplicationVersion)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        var tmp = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
        Write((ApplicationVersion) obj, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(tmp, writer);
      }
      else if(obj is ApplicationVersionRequest)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        var tmp = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
        Write((ApplicationVersionRequest) obj, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(tmp, writer);
      }
      else
      {
        if(obj.GetType()!=typeof(BaseSystemObject)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BaseSystemObject), obj.GetType());
      }
    }
    /// <summary>
    /// The field number selects the subtype: 1 is ApplicationVersion and 2 is
    /// ApplicationVersionRequest. The nested sub-message is then read with that type's overload,
    /// and an empty stream yields a plain BaseSystemObject.
    /// </summary>
    private static BaseSystemObject Read(BaseSystemObject obj, global::ProtoBuf.ProtoReader reader)
    {
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        // When an existing object has a different runtime type, a new subtype instance is
        // registered and Merge carries the existing state across to it. When obj is null, the cast
        // below yields null and the subtype's Read creates the instance.
        if(obj!=null && !(obj is ApplicationVersion)) {
          var tmp_new = new ApplicationVersion();
          global::ProtoBuf.ProtoReader.NoteObject(tmp_new, reader);
          obj = (BaseSystemObject) global::ProtoBuf.ProtoReader.Merge(reader, obj, tmp_new);
        }
        var tmp = (ApplicationVersion)obj;
        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
        tmp = Read(tmp, reader);
        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
        // Replacing obj makes any later fields merge into the subtype instance and not into the
        // original.
        obj = tmp;
        break;
        case 2:
        // Same conversion as field 1, but for ApplicationVersionRequest.
        if(obj!=null && !(obj is ApplicationVersionRequest)) {
          var tmp_newRequest = new ApplicationVersionRequest();
          global::ProtoBuf.ProtoReader.NoteObject(tmp_newRequest, reader);
          obj = (BaseSystemObject) global::ProtoBuf.ProtoReader.Merge(reader, obj, tmp_newRequest);
        }
        var tmp_request = (ApplicationVersionRequest)obj;
        var token_request = global::ProtoBuf.ProtoReader.StartSubItem(reader);
        tmp_request = Read(tmp_request, reader);
        global::ProtoBuf.ProtoReader.EndSubItem(token_request, reader);
        obj = tmp_request;
        break;
        default:
        // Unknown fields create the base type only when nothing has been created yet, then skip
        // the payload.
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new BaseSystemObject(), reader);
          reader.SkipField();
        break;
      }
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new BaseSystemObject(), reader);
      return obj;
    }
    /// <summary>
    /// Build goes to field 1 when non-zero and Date to field 2 always. Version goes to field 3 when
    /// non-null, and each InstanceURLs element to field 4.
    /// </summary>
    private static void Write(ApplicationVersion obj, global::ProtoBuf.ProtoWriter writer)
    {
      if(obj.GetType()!=typeof(ApplicationVersion)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ApplicationVersion), obj.GetType());
      var tmp_Build = obj.Build;
      if(tmp_Build != (int)0) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmp_Build, writer);
      }
      var tmp_Date = obj.Date;
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.BclHelpers.WriteDateTime(tmp_Date, writer);
      var tmp_Version = obj.Version;
      if(tmp_Version!=null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(tmp_Version, writer);
      }
      var tmp_InstanceURLs = obj.InstanceURLs;
      if(tmp_InstanceURLs!=null)
        foreach(var tmp_InstanceURLs_item in tmp_InstanceURLs)
        if(tmp_InstanceURLs_item != null)         {
          global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
          global::ProtoBuf.ProtoWriter.WriteString(tmp_InstanceURLs_item, writer);
        }
    }
    /// <summary>
    /// Reads the four ApplicationVersion fields into obj, or into a new instance. URLs are appended
    /// to any existing array, not replaced.
    /// </summary>
    private static ApplicationVersion Read(ApplicationVersion obj, global::ProtoBuf.ProtoReader reader)
    {
      while (reader.ReadFieldHeader() > 0) switch (reader.FieldNumber) {
        case 1:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
        }
        var tmp_Build = reader.ReadInt32();
        obj.Build = tmp_Build;
        break;
        case 2:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
        }
        var tmp_Date = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
        obj.Date = tmp_Date;
        break;
        case 3:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
        }
        var tmp_Version = reader.ReadString();
        if(tmp_Version!=null) obj.Version = tmp_Version;
        break;
        case 4:
        if(obj==null) {
          global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
        }
        // Arrays cannot grow, so each run of consecutive field 4 values is first gathered into a
        // list and then combined with the old array.
        var tmp_InstanceURLs = obj.InstanceURLs;
        string[] newArr;
        var tmp_InstanceURLs_lst = new global::System.Collections.Generic.List<string>();
        int fieldNumber = reader.FieldNumber;
        do {
          tmp_InstanceURLs_lst.Add(reader.ReadString());
        } while (reader.TryReadFieldHeader(fieldNumber));
        // Example: the existing array is ["x"] and the run holds "y","z", so oldSize is 1 and the
        // new array has length 3: ["x","y","z"]. With no existing array, oldSize is 0 and only the
        // run is copied.
        int oldSize = tmp_InstanceURLs==null ? 0 : tmp_InstanceURLs.Length;
        newArr = new string[oldSize + tmp_InstanceURLs_lst.Count];
        if (oldSize != 0) tmp_InstanceURLs.CopyTo(newArr, 0);
        tmp_InstanceURLs_lst.CopyTo(newArr, oldSize);
        // newArr was just allocated, so the null test always passes and the array is always
        // replaced.
        if(newArr != null) obj.InstanceURLs = newArr;
        break;
        default:
        if(obj==null) global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
          reader.SkipField();
        break;
      }
      if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new ApplicationVersion(), reader);
      return obj;
    }
    /// <summary>
    /// ApplicationVersionRequest carries no fields, so only the exact-type check runs. Its
    /// sub-message under field 2 of BaseSystemObject is therefore empty; the field number alone
    /// identifies the subtype.
    /// </summary>
    private static void Write(ApplicationVersionRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
      if(obj.GetType()!=typeof(ApplicationVersionRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ApplicationVersionRequest), obj.GetType());
    }
  }
