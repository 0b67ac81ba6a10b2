/*
 * Converts a fixed set of transport types to and from the protocol-buffers wire format through
 * protobuf-net's ProtoWriter and ProtoReader, with one static Write and Read pair per type. Each
 * Write emits numbered field headers followed by values, and usually leaves out default values.
 * Each Read loops over incoming field headers until it sees 0, which marks the end of the current
 * sub-message. It dispatches on the field number and skips any number it does not know. Nested
 * objects and dictionary entries are framed with StartSubItem and EndSubItem, and a map-entry Read
 * hands each inner entry to the Read for its pair type. Enum members are mapped to fixed wire
 * integers in both directions, and a value outside the listed members throws; GetKeyImpl resolves
 * a type to its key through the knownTypes table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Writes the derived RemoteInstanceAccessToken part first, as sub-message field 1, and then the
  /// base fields 2 and 4 to 8. A base field holding its default is not written: a zero Type, an
  /// empty Guid, a null string or a false flag. On reading, such a field keeps whatever value the
  /// target instance already has.
  /// </summary>
  static void Write (SharedClasses.Authentication.BaseAuthenticationToken obj, ProtoWriter writer)
  {
    // The only derived type handled here; for any other instance this cast yields null and the
    // else branch below runs.
    var subtype_SharedClasses_RestTransportObjects_APIv1_User_Token_RemoteInstanceAccessToken = obj as SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken;

    if (subtype_SharedClasses_RestTransportObjects_APIv1_User_Token_RemoteInstanceAccessToken != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      var field1 = ProtoWriter.StartSubItem (null, writer);

      // The static type of the argument is RemoteInstanceAccessToken, so overload resolution calls
      // the Write for the derived type rather than recursing into this method.
      Write (subtype_SharedClasses_RestTransportObjects_APIv1_User_Token_RemoteInstanceAccessToken, writer);

      ProtoWriter.EndSubItem (field1, writer);
    }

    else
    {
      // Any derived type other than RemoteInstanceAccessToken throws, so only exact base instances
      // and that one subtype can be written.
      if (obj.GetType () != typeof (SharedClasses.Authentication.BaseAuthenticationToken))
      {
        TypeModel.ThrowUnexpectedSubtype (typeof (SharedClasses.Authentication.BaseAuthenticationToken), obj.GetType ());
      }
    }

    SharedClasses.Authentication.TokenType field2 = obj.Type;

    // A zero Type is not written at all. The other members go out as fixed wire numbers rather
    // than their underlying values: InstanceAccess is 1, PluginAccess 2, RemoteInstanceAccess 3
    // and UserToken 4.
    if (field2 != (SharedClasses.Authentication.TokenType)0)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      
      SharedClasses.Authentication.TokenType enumValue1 = field2;
      
      if (enumValue1 == SharedClasses.Authentication.TokenType.InstanceAccess)
      {
        ProtoWriter.WriteInt32(1, writer);
      }

      else
        if (enumValue1 == SharedClasses.Authentication.TokenType.PluginAccess)
      {
        ProtoWriter.WriteInt32(2, writer);
      }

      else
        if (enumValue1 == SharedClasses.Authentication.TokenType.RemoteInstanceAccess)
      {
        ProtoWriter.WriteInt32(3, writer);
      }

      else
        if (enumValue1 == SharedClasses.Authentication.TokenType.UserToken)
      {
        ProtoWriter.WriteInt32(4, writer);
      }

      else
      {
        // Any value other than the four listed members, apart from zero, throws here instead of
        // being written.
        ProtoWriter.ThrowEnumException(writer, enumValue1);
      }

    }

    System.Guid field4 = obj.UserID;

    // Guid.Empty is left out, so a reader keeps the target's existing ID. Any other Guid is
    // written by BclHelpers as a length-delimited field.
    if (field4 != System.Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      ProtoBuf.BclHelpers.WriteGuid (field4, writer);
    }

    System.Guid field5 = obj.InstanceID;

    if (field5 != System.Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      ProtoBuf.BclHelpers.WriteGuid (field5, writer);
    }

    string field6 = obj.RandomValue;

    if (field6 != null)
    {
      ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
      ProtoWriter.WriteString (field6, writer);
    }

    bool field7 = obj.IsLocalAccess;

    // Only true is written; false is left out and relies on the reader's target already being
    // false.
    if (field7)
    {
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
      ProtoWriter.WriteBoolean (field7, writer);
    }

    string field8 = obj.UserLanguage;

    if (field8 != null)
    {
      ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
      ProtoWriter.WriteString (field8, writer);
    }
  }
  /// <summary>
  /// Fills obj, or an upgraded replacement for it, from the fields of the current message and
  /// returns that instance. The base type is never created here. If obj arrives null, only field 1
  /// can supply an instance, and any base field that is read first throws
  /// ThrowCannotCreateInstance.
  /// </summary>
  static SharedClasses.Authentication.BaseAuthenticationToken Read(SharedClasses.Authentication.BaseAuthenticationToken obj, ProtoReader reader)
  {
    // Holds the decoded enum until it is assigned to obj.Type.
    SharedClasses.Authentication.TokenType field2 = default(SharedClasses.Authentication.TokenType);

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        // An existing instance that is not yet the derived type is swapped for a new
        // RemoteInstanceAccessToken. A null obj skips this step, and the cast below then passes
        // null on to the derived Read.
        if (obj != null && !(obj is SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken))
        {
          var mergeTarget1 = new SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken ();
          ProtoReader.NoteObject (mergeTarget1, reader);
          // ProtoReader.Merge carries the values already set on the old instance over to the new
          // derived instance, which replaces obj. This keeps base fields that were read before
          // field 1.
          obj = (SharedClasses.Authentication.BaseAuthenticationToken)ProtoReader.Merge(reader, obj, mergeTarget1);
        }

        SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken obj1 = (SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken)obj;

        var token1 = ProtoReader.StartSubItem (reader);

        // Calls the overload for RemoteInstanceAccessToken, because obj1 has that static type; its
        // result becomes obj for the remaining fields.
        SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken newObj1 = Read (obj1, reader);
        ProtoReader.EndSubItem (token1, reader);
        obj = newObj1;

        continue;
      }

      else
      if (num == 2)
      {
        // Every base field needs an existing instance to write into; this guard repeats in each
        // branch below.
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        // Reverses the mapping used in Write, so wire 3 becomes RemoteInstanceAccess. Wire 0, or
        // any number above 4, reaches ThrowEnumException.
        int field2Int = reader.ReadInt32 ();

        if (field2Int == 1)
        {
          field2 = SharedClasses.Authentication.TokenType.InstanceAccess;
        }

        else
          if (field2Int == 2)
        {
          field2 = SharedClasses.Authentication.TokenType.PluginAccess;
        }

        else
          if (field2Int == 3)
        {
          field2 = SharedClasses.Authentication.TokenType.RemoteInstanceAccess;
        }

        else
          if (field2Int == 4)
        {
          field2 = SharedClasses.Authentication.TokenType.UserToken;
        }

        else
        {
          reader.ThrowEnumException (typeof (SharedClasses.Authentication.TokenType), field2Int);
        }

        var field2one = field2;

        obj.Type = field2one;

        continue;
      }
      else
      if (num == 4)
      {
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        System.Guid field3 = ProtoBuf.BclHelpers.ReadGuid (reader);
        obj.UserID = field3;

        continue;
      }
      else
      if (num == 5)
      {
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        System.Guid field4 = ProtoBuf.BclHelpers.ReadGuid (reader);
        obj.InstanceID = field4;

        continue;
      }
      else
      if (num == 6)
      {
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        string field5 = reader.ReadString ();

        // A null string leaves the current RandomValue untouched.
        if (field5 != null)
        {
          obj.RandomValue = field5;
        }

        continue;
      }
      else
      if (num == 7)
      {
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        bool field6 = reader.ReadBoolean ();
        obj.IsLocalAccess = field6;

        continue;
      }
      else
      if (num == 8)
      {
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        string field7 = reader.ReadString ();

        if (field7 != null)
        {
          obj.UserLanguage = field7;
        }

        continue;
      }
      else
      {
        // Unknown field numbers are skipped, 3 among them. They still require an instance, so a
        // message that starts with an unknown field and has no target throws.
        if (obj == null)
        {
          TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

          obj = null;
        }

        reader.SkipField ();
        continue;
      }
    }

    // An empty message with no supplied instance throws, so this method never returns null.
    if (obj == null)
    {
      TypeModel.ThrowCannotCreateInstance (typeof (SharedClasses.Authentication.BaseAuthenticationToken));

      obj = null;
    }

    return obj;
  }
  /// <summary>
  /// Writes the key as field 1 every time, even when it is 0. Each inner pair follows as its own
  /// field-2 sub-message, so the dictionary travels as repeated entries. A null dictionary and an
  /// empty one both write nothing after the key. Read from a default pair, either case therefore
  /// comes back with a null Value.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.Dictionary<Int32, Int32>> obj, ProtoWriter writer)
  {
    int field1 = obj.Key;

    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32 (field1, writer);

    System.Collections.Generic.Dictionary<Int32, Int32> field2 = obj.Value;

    if (field2 != null)
    {
      System.Collections.Generic.Dictionary<Int32, Int32> arr = field2;

      foreach (var arr1 in arr)
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        var field2_1 = ProtoWriter.StartSubItem (null, writer);

        // Uses the Write for KeyValuePair<Int32, Int32>, which writes both the inner key and the
        // inner value.
        Write (arr1, writer);

        ProtoWriter.EndSubItem (field2_1, writer);
      }

    }
  }
  /// <summary>
  /// Starts from the key and dictionary of obj, so a missing field keeps the incoming value.
  /// Entries are added straight into obj.Value when it is not null, which means a supplied
  /// dictionary is changed in place.
  /// </summary>
  static System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.Dictionary<Int32, Int32>> Read(System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.Dictionary<Int32, Int32>> obj, ProtoReader reader)
  {
    int field1 = obj.Key;
    System.Collections.Generic.Dictionary<Int32, Int32> field2 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        int field1_1 = reader.ReadInt32 ();
        field1 = field1_1;

        continue;
      }
      else
      if (num == 2)
      {
        var arr2 = field2;

        // The dictionary is created only when the first entry arrives.
        if (arr2 == null)
        {
          arr2 = new System.Collections.Generic.Dictionary<Int32, Int32>
          {
          };

          field2 = arr2;
        }

        // Remembers the current field number (2). TryReadFieldHeader then consumes the next header
        // only if it matches that number, and any other header is left for the outer loop.
        int expectedField2 = reader.FieldNumber;

        do
        {
          var arr3Inteface = field2;

          // Each entry is decoded into a default pair, so an entry missing its key or value yields
          // 0 for it.
          System.Collections.Generic.KeyValuePair<Int32, Int32> arr3Value = default(System.Collections.Generic.KeyValuePair<Int32, Int32>);

          var token3 = ProtoReader.StartSubItem (reader);

          System.Collections.Generic.KeyValuePair<Int32, Int32> newObj3 = Read (arr3Value, reader);
          ProtoReader.EndSubItem (token3, reader);
          ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<Int32, Int32>>)arr3Inteface).Add (newObj3);
        }
        while (reader.TryReadFieldHeader (expectedField2));

        System.Collections.Generic.Dictionary<Int32, Int32> pFromValue = arr2 ==  field2 ? null : field2;

        if (pFromValue != null)
        {
          field2 = pFromValue;
        }

        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    // KeyValuePair is immutable, so a new pair is built from the decoded parts.
    obj = new System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.Dictionary<Int32, Int32>>(field1,field2);

    return obj;
  }
  /// <summary>
  /// Same layout as the Dictionary overload. SortedDictionary enumerates in ascending key order, so
  /// the entries are written sorted by key; for example, keys 9 and 2 go out as 2 then 9.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.SortedDictionary<Int32, Int32>> obj, ProtoWriter writer)
  {
    int field1 = obj.Key;

    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32 (field1, writer);

    System.Collections.Generic.SortedDictionary<Int32, Int32> field2 = obj.Value;

    if (field2 != null)
    {
      System.Collections.Generic.SortedDictionary<Int32, Int32> arr = field2;

      foreach (var arr1 in arr)
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        var field2_1 = ProtoWriter.StartSubItem (null, writer);

        Write (arr1, writer);

        ProtoWriter.EndSubItem (field2_1, writer);
      }

    }
  }
  /// <summary>
  /// Same decoding as the Dictionary overload, except that a missing dictionary is created as a
  /// SortedDictionary.
  /// </summary>
  static System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.SortedDictionary<Int32, Int32>> Read(System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.SortedDictionary<Int32, Int32>> obj, ProtoReader reader)
  {
    int field1 = obj.Key;
    System.Collections.Generic.SortedDictionary<Int32, Int32> field2 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        int field1_1 = reader.ReadInt32 ();
        field1 = field1_1;

        continue;
      }
      else
      if (num == 2)
      {
        var arr2 = field2;

        if (arr2 == null)
        {
          arr2 = new System.Collections.Generic.SortedDictionary<Int32, Int32>
          {
          };

          field2 = arr2;
        }

        int expectedField2 = reader.FieldNumber;

        do
        {
          var arr3Inteface = field2;

          System.Collections.Generic.KeyValuePair<Int32, Int32> arr3Value = default(System.Collections.Generic.KeyValuePair<Int32, Int32>);

          var token3 = ProtoReader.StartSubItem (reader);

          System.Collections.Generic.KeyValuePair<Int32, Int32> newObj3 = Read (arr3Value, reader);
          ProtoReader.EndSubItem (token3, reader);
          ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<Int32, Int32>>)arr3Inteface).Add (newObj3);
        }
        while (reader.TryReadFieldHeader (expectedField2));

        System.Collections.Generic.SortedDictionary<Int32, Int32> pFromValue = arr2 ==  field2 ? null : field2;

        if (pFromValue != null)
        {
          field2 = pFromValue;
        }

        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    obj = new System.Collections.Generic.KeyValuePair<Int32, System.Collections.Generic.SortedDictionary<Int32, Int32>>(field1,field2);

    return obj;
  }
  /// <summary>
  /// Writes TLAPIResult as its raw integer value with no check. Any value, including one that is
  /// not a named member, is written as is.
  /// </summary>
  static void Write (SharedClasses.Defines.TLAPIResult obj, ProtoWriter writer)
  {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);

    int field = (int)obj;

    ProtoWriter.WriteInt32 (field, writer);
  }
  /// <summary>
  /// Reads only the value and never a field header, so the caller must already have consumed the
  /// field-1 header. The integer is cast back with no check.
  /// </summary>
  static SharedClasses.Defines.TLAPIResult Read(SharedClasses.Defines.TLAPIResult value, ProtoReader reader)
  {
    SharedClasses.Defines.TLAPIResult result = (SharedClasses.Defines.TLAPIResult)reader.ReadInt32 ();

    return result;
  }
  /// <summary>
  /// The key is left out when it is null. The result code is always written as field 2, even when
  /// it is 0.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<String, SharedClasses.Defines.TLAPIResult> obj, ProtoWriter writer)
  {
    string field1 = obj.Key;

    if (field1 != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString (field1, writer);
    }

    SharedClasses.Defines.TLAPIResult field3 = obj.Value;

    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);

    int field3enum = (int)field3;

    ProtoWriter.WriteInt32 (field3enum, writer);
  }
  /// <summary>
  /// A field that is missing keeps obj's part. From a default pair, an empty message gives (null,
  /// (TLAPIResult)0).
  /// </summary>
  static System.Collections.Generic.KeyValuePair<String, SharedClasses.Defines.TLAPIResult> Read(System.Collections.Generic.KeyValuePair<String, SharedClasses.Defines.TLAPIResult> obj, ProtoReader reader)
  {
    string field1 = obj.Key;
    SharedClasses.Defines.TLAPIResult field3 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        string field1_1 = reader.ReadString ();

        if (field1_1 != null)
        {
          field1 = field1_1;
        }

        continue;
      }

      else
      if (num == 2)
      {
        field3 = (SharedClasses.Defines.TLAPIResult)reader.ReadInt32 ();
        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    obj = new System.Collections.Generic.KeyValuePair<String, SharedClasses.Defines.TLAPIResult>(field1,field3);

    return obj;
  }
  /// <summary>
  /// The Guid key is always written, even when it is empty. The value is written as sub-message
  /// field 2 only when it is not null.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<System.Guid, SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> obj, ProtoWriter writer)
  {
    System.Guid field1 = obj.Key;

    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    ProtoBuf.BclHelpers.WriteGuid (field1, writer);

    SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance field2 = obj.Value;

    if (field2 != null)
    {
      SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance subValue2 = field2;
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      var field2_2 = ProtoWriter.StartSubItem (subValue2, writer);

      // That Write emits no fields, so field 2 is an empty sub-message whose presence alone shows
      // the value was not null.
      Write (subValue2, writer);

      ProtoWriter.EndSubItem (field2_2, writer);
    }
  }
  /// <summary>
  /// The key keeps obj.Key unless field 1 arrives.
  /// </summary>
  static System.Collections.Generic.KeyValuePair<System.Guid, SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> Read(System.Collections.Generic.KeyValuePair<System.Guid, SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> obj, ProtoReader reader)
  {
    System.Guid field1 = obj.Key;
    SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance field2 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        System.Guid field1_1 = ProtoBuf.BclHelpers.ReadGuid (reader);
        field1 = field1_1;

        continue;
      }

      else
      if (num == 2)
      {
        SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance subValue2 = field2;

        var token2 = ProtoReader.StartSubItem (reader);

        // The Read for this type creates an instance when it is given null and never returns null.
        // So once field 2 is present the value is non-null, and without it the value stays
        // obj.Value.
        SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance newField2 = Read (subValue2, reader);
        ProtoReader.EndSubItem (token2, reader);

        if (newField2 != null)
        {
          field2 = newField2;
        }

        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    obj = new System.Collections.Generic.KeyValuePair<System.Guid, SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>(field1,field2);

    return obj;
  }
  /// <summary>
  /// The key is always written, using fixed wire numbers: Unknown is 0, Size 1, CreationTimeUtc 2,
  /// ModificationTimeUtc 3, Name 10, Path 11 and IsFolder 20. Any other value throws. The string
  /// value is left out when it is null.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, String> obj, ProtoWriter writer)
  {
    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty field1 = obj.Key;

    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);

    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty field1enum = field1;

    if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureDateTaken)
    {
      ProtoWriter.WriteInt32 (0, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureOrientation)
    {
      ProtoWriter.WriteInt32 (1, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsCamerarollImage)
    {
      ProtoWriter.WriteInt32 (2, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PreviewPictureIDs)
    {
      ProtoWriter.WriteInt32 (3, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsFavorite)
    {
      ProtoWriter.WriteInt32 (10, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.FavoriteLinkID)
    {
      ProtoWriter.WriteInt32 (11, writer);
    }

    else
      if (field1enum == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.CreationDate)
    {
      ProtoWriter.WriteInt32 (20, writer);
    }

    else
    {
      ProtoWriter.ThrowEnumException (writer, field1enum);
    }

    string field2 = obj.Value;

    if (field2 != null)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString (field2, writer);
    }
  }
  /// <summary>
  /// field1 holds the number decoded in the current branch. field1_1 is the key that is actually
  /// returned, and it keeps obj.Key when field 1 never arrives.
  /// </summary>
  static System.Collections.Generic.KeyValuePair<BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, String> Read(System.Collections.Generic.KeyValuePair<BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, String> obj, ProtoReader reader)
  {
    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty field1 = default(BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty);

    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty field1_1 = obj.Key;
    string field2 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        // Reverses the mapping used in Write, so wire 11 becomes Path. A number outside the listed
        // ones, such as 4, throws.
        int field1Int = reader.ReadInt32 ();

        if (field1Int == 0)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureDateTaken;
        }

        else
          if (field1Int == 1)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureOrientation;
        }

        else
          if (field1Int == 2)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsCamerarollImage;
        }

        else
          if (field1Int == 3)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PreviewPictureIDs;
        }

        else
          if (field1Int == 10)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsFavorite;
        }

        else
          if (field1Int == 11)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.FavoriteLinkID;
        }

        else
          if (field1Int == 20)
        {
          field1 = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.CreationDate;
        }

        else
        {
          reader.ThrowEnumException (typeof (BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty), field1Int);
        }

        field1_1 = field1;

        continue;
      }

      else
      if (num == 2)
      {
        string field2_1 = reader.ReadString ();

        if (field2_1 != null)
        {
          field2 = field2_1;
        }

        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    obj = new System.Collections.Generic.KeyValuePair<BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty, String>(field1_1,field2);

    return obj;
  }
  /// <summary>
  /// Writes a bare TokenType as field 1 with the same numbers 1 to 4 used inside the token. Unlike
  /// the token's field 2, no value is skipped here: any value other than the four members throws.
  /// </summary>
  static void Write (SharedClasses.Authentication.TokenType obj, ProtoWriter writer)
  {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);

    SharedClasses.Authentication.TokenType enumValue = obj;

    if (enumValue == SharedClasses.Authentication.TokenType.InstanceAccess)
    {
      ProtoWriter.WriteInt32 (1, writer);
    }

    else
      if (enumValue == SharedClasses.Authentication.TokenType.PluginAccess)
    {
      ProtoWriter.WriteInt32 (2, writer);
    }

    else
      if (enumValue == SharedClasses.Authentication.TokenType.RemoteInstanceAccess)
    {
      ProtoWriter.WriteInt32 (3, writer);
    }

    else
      if (enumValue == SharedClasses.Authentication.TokenType.UserToken)
    {
      ProtoWriter.WriteInt32 (4, writer);
    }

    else
    {
      ProtoWriter.ThrowEnumException (writer, enumValue);
    }
  }
  /// <summary>
  /// Reads only the value and never a field header, so the caller must already have consumed the
  /// header written by the matching Write.
  /// </summary>
  static SharedClasses.Authentication.TokenType Read(SharedClasses.Authentication.TokenType value, ProtoReader reader)
  {
    SharedClasses.Authentication.TokenType toReturn = default(SharedClasses.Authentication.TokenType);

    int num = reader.ReadInt32 ();

    if (num == 1)
    {
      toReturn = SharedClasses.Authentication.TokenType.InstanceAccess;
    }

    else
      if (num == 2)
    {
      toReturn = SharedClasses.Authentication.TokenType.PluginAccess;
    }

    else
      if (num == 3)
    {
      toReturn = SharedClasses.Authentication.TokenType.RemoteInstanceAccess;
    }

    else
      if (num == 4)
    {
      toReturn = SharedClasses.Authentication.TokenType.UserToken;
    }

    else
    {
      reader.ThrowEnumException (typeof (SharedClasses.Authentication.TokenType), num);
    }

    return toReturn;
  }
  /// <summary>
  /// Both parts are always written, including zeros, so (5, 0) writes field 1 as 5 and field 2 as
  /// 0. A negative int goes through WriteInt32 as a ten-byte varint.
  /// </summary>
  static void Write (System.Collections.Generic.KeyValuePair<Int32, Int32> obj, ProtoWriter writer)
  {
    int field1 = obj.Key;

    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32 (field1, writer);

    int field2 = obj.Value;

    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    ProtoWriter.WriteInt32 (field2, writer);
  }
  /// <summary>
  /// A part that is missing keeps obj's value, so an empty sub-message read into a default pair
  /// gives (0, 0).
  /// </summary>
  static System.Collections.Generic.KeyValuePair<Int32, Int32> Read(System.Collections.Generic.KeyValuePair<Int32, Int32> obj, ProtoReader reader)
  {
    int field1 = obj.Key;
    int field2 = obj.Value;

    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (num == 1)
      {
        int field1_1 = reader.ReadInt32 ();
        field1 = field1_1;

        continue;
      }

      else
      if (num == 2)
      {
        int field2_1 = reader.ReadInt32 ();
        field2 = field2_1;

        continue;
      }
      else
      {
        reader.SkipField ();
        continue;
      }
    }

    obj = new System.Collections.Generic.KeyValuePair<Int32, Int32>(field1,field2);

    return obj;
  }
  /// <summary>
  /// Writes no fields at all and only insists on the exact type; any subclass throws.
  /// </summary>
  static void Write (SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance obj, ProtoWriter writer)
  {
    if (obj.GetType () != typeof (SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance))
    {
      TypeModel.ThrowUnexpectedSubtype (typeof (SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance), obj.GetType ());
    }
  }
  /// <summary>
  /// Every field is skipped, so the content of the message has no effect. The instance is created
  /// when the first field arrives or, for an empty message, after the loop, so a non-null instance
  /// is always returned.
  /// </summary>
  static SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance Read(SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance obj, ProtoReader reader)
  {
    int num;

    while ((num = reader.ReadFieldHeader ()) > 0)
    {
      if (obj == null)
      {
        SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance newobj = new SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance ();
        ProtoReader.NoteObject (newobj, reader);

        obj = newobj;
      }

      reader.SkipField ();
    }

    if (obj == null)
    {
      SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance newobj = new SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance ();
      ProtoReader.NoteObject (newobj, reader);

      obj = newobj;
    }

    return obj;
  }
  /// <summary>
  /// Writes a bare FolderFileProperty as field 1 with the same numbers the map-entry Write uses,
  /// from 0 for Unknown to 20 for IsFolder; an unlisted value throws.
  /// </summary>
  static void Write (BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty obj, ProtoWriter writer)
  {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);

    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty enumValue = obj;

    if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureDateTaken)
    {
      ProtoWriter.WriteInt32 (0, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureOrientation)
    {
      ProtoWriter.WriteInt32 (1, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsCamerarollImage)
    {
      ProtoWriter.WriteInt32 (2, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PreviewPictureIDs)
    {
      ProtoWriter.WriteInt32 (3, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsFavorite)
    {
      ProtoWriter.WriteInt32 (10, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.FavoriteLinkID)
    {
      ProtoWriter.WriteInt32 (11, writer);
    }

    else
      if (enumValue == BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.CreationDate)
    {
      ProtoWriter.WriteInt32 (20, writer);
    }

    else
    {
      ProtoWriter.ThrowEnumException (writer, enumValue);
    }
  }
  /// <summary>
  /// Reads only the value and never a field header, mapping 0, 1, 2, 3, 10, 11 and 20 back to the
  /// members. Any other number, such as 5, throws.
  /// </summary>
  static BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty Read(BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty value, ProtoReader reader)
  {
    BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty toReturn = default(BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty);

    int num = reader.ReadInt32 ();

    if (num == 0)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureDateTaken;
    }

    else
      if (num == 1)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PictureOrientation;
    }

    else
      if (num == 2)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsCamerarollImage;
    }

    else
      if (num == 3)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.PreviewPictureIDs;
    }

    else
      if (num == 10)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.IsFavorite;
    }

    else
      if (num == 11)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.FavoriteLinkID;
    }

    else
      if (num == 20)
    {
      toReturn = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty.CreationDate;
    }

    else
    {
      reader.ThrowEnumException (typeof (BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileProperty), num);
    }

    return toReturn;
  }
  /// <summary>
  /// Looks the type up in the knownTypes table and returns its key. An unlisted type gives -1,
  /// which this class uses to report that the type is not one of its own.
  /// </summary>
  protected override int GetKeyImpl(System.Type type)
  {
    if (TransportObjectsSerializer.knownTypes.TryGetValue (type, out int knownType))
    {
      return knownType;
    }

    return -1;
  }
}
