/*
 * Turns protocol buffers wire data into TLAPIResponse objects, choosing the concrete response
 * subtype from the field numbers it meets, and writes and reads the subtypes that carry a boolean,
 * a string or a list of nested objects. Each Read loops over field headers until ReadFieldHeader
 * returns zero. It creates its instance lazily on the first field it sees, or after the loop if
 * the message is empty, registers each new instance with NoteObject, and skips fields it does not
 * handle. Nested data is read by the overloaded Read for its type inside a StartSubItem/EndSubItem
 * pair. The list-carrying subtypes call the Read and Write overloads of their element types in the
 * same way. Each Write starts by rejecting any object whose runtime type is not exactly its
 * declared type, and each Write and Read pair must agree on field numbers and wire types for data
 * to round-trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using BaseServer.TransportObjects;
  public sealed partial class TransportObjectsSerializer : TypeModel {
    /// <summary>
    /// Fields 2 and 3 are base data, and every other handled number selects a subtype, so the
    /// returned object may be a different instance and type from the one passed in; callers must
    /// use the return value. Example: a subtype field 6 holding a true flag, followed by field 2 =
    /// 5, reads field 6 while value is null, gets back a new TLAPIResponseBool, then stores 5 in
    /// that same object's _result.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.TLAPIResponse Read(BaseServer.TransportObjects.Operations.TLAPIResponse value, ProtoBuf.ProtoReader source) {
      int num;
      // A header encodes field number and wire type, for example byte 0x10 is field 2 as a varint.
      // ReadFieldHeader returns 0 at the end of the stream or of the current sub-message, which
      // ends the loop.
      while ((num = source.ReadFieldHeader()) > 0) { switch(num) {
        case 2:
          // Creation waits until a field arrives so that a subtype field seen first can build the
          // subtype directly. A base field seen first fixes a plain TLAPIResponse here, and the
          // subtype cases below then convert it.
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponse();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          int val1 = source.ReadInt32();
          // The backing field is assigned directly, so any logic in a Result property setter is
          // not run during deserialization.
          value._result = val1;
          break;
        case 3:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponse();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          string val2 = source.ReadString();
          // A null string leaves the existing Message untouched rather than clearing it.
          if (val2 != null) {
            value.Message = val2;
          }
          break;
        case 4:
          // If base fields were already read into an object of another type, a fresh
          // TLAPIResponseFolderFileNode is created and Merge carries the state read so far into
          // it. When value is already this subtype, for instance because field 4 repeats, the same
          // instance keeps accumulating data.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode target0 = new BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode();
            ProtoBuf.ProtoReader.NoteObject(target0, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target0);
          }
          // When value is still null the cast yields null, and the subtype Read below creates the
          // instance itself.
          BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode obj0 = (BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode)value;
          // StartSubItem limits reading to the length-prefixed nested message (header 0x22 for
          // field 4), so the nested Read stops at its end and this loop resumes with the next
          // outer field.
          ProtoBuf.SubItemToken tok0 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode tmpResult0 = TransportObjectsSerializer.Read(obj0, source);
          ProtoBuf.ProtoReader.EndSubItem(tok0, source);
          // The subtype Read may have created a new object, so value must be replaced, not just
          // the original mutated.
          value = tmpResult0;
          break;
        case 6:
          // Field 6 selects TLAPIResponseBool by the same steps as field 4. If a different subtype
          // field already produced another subtype, that instance is replaced by a new Bool
          // instance holding the merged state.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseBool == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseBool target1 = new BaseServer.TransportObjects.Operations.TLAPIResponseBool();
            ProtoBuf.ProtoReader.NoteObject(target1, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target1);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseBool obj1 = (BaseServer.TransportObjects.Operations.TLAPIResponseBool)value;
          ProtoBuf.SubItemToken tok1 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseBool tmpResult1 = TransportObjectsSerializer.Read(obj1, source);
          ProtoBuf.ProtoReader.EndSubItem(tok1, source);
          value = tmpResult1;
          break;
        case 7:
          // Field 7 selects TLAPIResponseString, and its nested message holds the string result as
          // its own field 1.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseString == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseString target2 = new BaseServer.TransportObjects.Operations.TLAPIResponseString();
            ProtoBuf.ProtoReader.NoteObject(target2, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target2);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseString obj2 = (BaseServer.TransportObjects.Operations.TLAPIResponseString)value;
          ProtoBuf.SubItemToken tok2 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseString tmpResult2 = TransportObjectsSerializer.Read(obj2, source);
          ProtoBuf.ProtoReader.EndSubItem(tok2, source);
          value = tmpResult2;
          break;
        case 8:
          // Field 8 (header byte 0x42, length-delimited) selects the shares response, whose nested
          // message holds a repeated list of Share items.
          if (value != null && value is BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares == false) {
            BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares target3 = new BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares();
            ProtoBuf.ProtoReader.NoteObject(target3, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target3);
          }
          BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares obj3 = (BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares)value;
          ProtoBuf.SubItemToken tok3 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares tmpResult3 = TransportObjectsSerializer.Read(obj3, source);
          ProtoBuf.ProtoReader.EndSubItem(tok3, source);
          value = tmpResult3;
          break;
        case 9:
          // Field 9 selects TLAPIResponseLong by the same convert-then-read steps.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseLong == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseLong target4 = new BaseServer.TransportObjects.Operations.TLAPIResponseLong();
            ProtoBuf.ProtoReader.NoteObject(target4, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target4);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseLong obj4 = (BaseServer.TransportObjects.Operations.TLAPIResponseLong)value;
          ProtoBuf.SubItemToken tok4 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseLong tmpResult4 = TransportObjectsSerializer.Read(obj4, source);
          ProtoBuf.ProtoReader.EndSubItem(tok4, source);
          value = tmpResult4;
          break;
        case 11:
          // Field 11 selects TLAPIResponseDoubleIndexDictionary; field numbers between the handled
          // ones, such as 10, fall through to the default branch and are skipped.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary target5 = new BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary();
            ProtoBuf.ProtoReader.NoteObject(target5, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target5);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary obj5 = (BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary)value;
          ProtoBuf.SubItemToken tok5 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary tmpResult5 = TransportObjectsSerializer.Read(obj5, source);
          ProtoBuf.ProtoReader.EndSubItem(tok5, source);
          value = tmpResult5;
          break;
        case 12:
          // Field 12 selects TLAPIResponseInfoBox by the same pattern.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox target6 = new BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox();
            ProtoBuf.ProtoReader.NoteObject(target6, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target6);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox obj6 = (BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox)value;
          ProtoBuf.SubItemToken tok6 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox tmpResult6 = TransportObjectsSerializer.Read(obj6, source);
          ProtoBuf.ProtoReader.EndSubItem(tok6, source);
          value = tmpResult6;
          break;
        case 13:
          // Field 13 selects TLAPIResponseTrialInfo; 14 is not handled here and is skipped.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo target7 = new BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
            ProtoBuf.ProtoReader.NoteObject(target7, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target7);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo obj7 = (BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo)value;
          ProtoBuf.SubItemToken tok7 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo tmpResult7 = TransportObjectsSerializer.Read(obj7, source);
          ProtoBuf.ProtoReader.EndSubItem(tok7, source);
          value = tmpResult7;
          break;
        case 15:
          // Field 15 selects TLAPIResponseCreateShares.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares target8 = new BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares();
            ProtoBuf.ProtoReader.NoteObject(target8, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target8);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares obj8 = (BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares)value;
          ProtoBuf.SubItemToken tok8 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares tmpResult8 = TransportObjectsSerializer.Read(obj8, source);
          ProtoBuf.ProtoReader.EndSubItem(tok8, source);
          value = tmpResult8;
          break;
        case 16:
          // Field 16 selects TLAPIResponseAsyncFileOp from the Transfers namespace.
          if (value != null && value is BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp == false) {
            BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp target9 = new BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp();
            ProtoBuf.ProtoReader.NoteObject(target9, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target9);
          }
          BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp obj9 = (BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp)value;
          ProtoBuf.SubItemToken tok9 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp tmpResult9 = TransportObjectsSerializer.Read(obj9, source);
          ProtoBuf.ProtoReader.EndSubItem(tok9, source);
          value = tmpResult9;
          break;
        case 17:
          // Field 17 selects TLAPIResponseFileOpState, also from Transfers.
          if (value != null && value is BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState == false) {
            BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState target10 = new BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
            ProtoBuf.ProtoReader.NoteObject(target10, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target10);
          }
          BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState obj10 = (BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState)value;
          ProtoBuf.SubItemToken tok10 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState tmpResult10 = TransportObjectsSerializer.Read(obj10, source);
          ProtoBuf.ProtoReader.EndSubItem(tok10, source);
          value = tmpResult10;
          break;
        case 19:
          // Field 19 selects TLAPIResponseRootNodes; 18 is skipped by the default branch.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes target11 = new BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes();
            ProtoBuf.ProtoReader.NoteObject(target11, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target11);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes obj11 = (BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes)value;
          ProtoBuf.SubItemToken tok11 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes tmpResult11 = TransportObjectsSerializer.Read(obj11, source);
          ProtoBuf.ProtoReader.EndSubItem(tok11, source);
          value = tmpResult11;
          break;
        case 21:
          // Field 21 selects TLAPIResponseLicenseUsers; 20 is skipped.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers target12 = new BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers();
            ProtoBuf.ProtoReader.NoteObject(target12, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target12);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers obj12 = (BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers)value;
          ProtoBuf.SubItemToken tok12 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers tmpResult12 = TransportObjectsSerializer.Read(obj12, source);
          ProtoBuf.ProtoReader.EndSubItem(tok12, source);
          value = tmpResult12;
          break;
        case 22:
          // Field 22 selects TLAPIResponseDeviceSettings.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings target13 = new BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings();
            ProtoBuf.ProtoReader.NoteObject(target13, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target13);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings obj13 = (BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings)value;
          ProtoBuf.SubItemToken tok13 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings tmpResult13 = TransportObjectsSerializer.Read(obj13, source);
          ProtoBuf.ProtoReader.EndSubItem(tok13, source);
          value = tmpResult13;
          break;
        case 23:
          // Field 23 selects TLAPIResponseStringList.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseStringList == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseStringList target14 = new BaseServer.TransportObjects.Operations.TLAPIResponseStringList();
            ProtoBuf.ProtoReader.NoteObject(target14, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target14);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseStringList obj14 = (BaseServer.TransportObjects.Operations.TLAPIResponseStringList)value;
          ProtoBuf.SubItemToken tok14 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseStringList tmpResult14 = TransportObjectsSerializer.Read(obj14, source);
          ProtoBuf.ProtoReader.EndSubItem(tok14, source);
          value = tmpResult14;
          break;
        case 24:
          // Field 24 selects TLAPIResponseDeviceSetting, the singular counterpart of field 22.
          if (value != null && value is BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting == false) {
            BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting target15 = new BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting();
            ProtoBuf.ProtoReader.NoteObject(target15, source);
            value = (BaseServer.TransportObjects.Operations.TLAPIResponse)ProtoBuf.ProtoReader.Merge(source, value, target15);
          }
          BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting obj15 = (BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting)value;
          ProtoBuf.SubItemToken tok15 = ProtoBuf.ProtoReader.StartSubItem(source);
          BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting tmpResult15 = TransportObjectsSerializer.Read(obj15, source);
          ProtoBuf.ProtoReader.EndSubItem(tok15, source);
          value = tmpResult15;
          break;
        default:
          // An unknown field still forces a base instance to exist, so a message made only of
          // unknown fields yields a plain TLAPIResponse, and a later subtype field converts it
          // through Merge.
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponse();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          source.SkipField();
          break;
      } }
      // An empty message (the first header read is 0) still produces a non-null base
      // TLAPIResponse.
      if (value == null) {
        value = new BaseServer.TransportObjects.Operations.TLAPIResponse();
        ProtoBuf.ProtoReader.NoteObject(value, source);
      }
      return value;
    }
    /// <summary>
    /// Writes ResultList as repeated field 1. A null list writes nothing, so it reads back as an
    /// empty or untouched list, not as null versus empty.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode obj, ProtoBuf.ProtoWriter dest) {
      if (obj.GetType() != typeof(BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode)) {
        TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode), obj.GetType());
      }
      IEnumerable<BaseServer.TransportObjects.FilesFolders.FolderFileNode> seq = obj.ResultList;
      if (seq != null) {
        foreach(BaseServer.TransportObjects.FilesFolders.FolderFileNode item in seq) {
          // Header byte 0x0A means field 1 as a length-delimited sub-message, repeated once per
          // element.
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
          ProtoBuf.SubItemToken tok = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
          // The element goes through the BaseTransportObject writer, which matches the
          // BaseTransportObject Read used when reading the list back.
          TransportObjectsSerializer.Write((BaseServer.TransportObjects.BaseTransportObject)item, dest);
          ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads repeated field 1 into ResultList and appends to any list already present instead of
    /// replacing it.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode Read(BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode value, ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) { switch(num) {
        case 1:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          // came0 remembers the original reference so that, after reading, the property is
          // reassigned only if a new list had to be created.
          IEnumerable<BaseServer.TransportObjects.FilesFolders.FolderFileNode> reference0 = value.ResultList;
          IEnumerable<BaseServer.TransportObjects.FilesFolders.FolderFileNode> came0 = reference0;
          if (reference0 == null) {
            reference0 = new List<BaseServer.TransportObjects.FilesFolders.FolderFileNode>();
          }
          int fieldNumber = source.FieldNumber;
          // The do/while consumes a run of consecutive field-1 elements. If field 1 appears again
          // after other fields, this case runs again and appends to the now non-null list.
          // Example: three adjacent 0x0A elements give three Add calls in one pass.
          do {
            // An existing ResultList must be castable to ICollection and support Add; an existing
            // list is filled in place.
            ICollection<BaseServer.TransportObjects.FilesFolders.FolderFileNode> obj0 = (ICollection<BaseServer.TransportObjects.FilesFolders.FolderFileNode>)reference0;
            ProtoBuf.SubItemToken tok0 = ProtoBuf.ProtoReader.StartSubItem(source);
            // Each element is read as a BaseTransportObject from null, and the result is cast to
            // FolderFileNode, so the nested data must produce that type or a subtype for the cast
            // to succeed.
            BaseServer.TransportObjects.FilesFolders.FolderFileNode tmpResult0 = (BaseServer.TransportObjects.FilesFolders.FolderFileNode)TransportObjectsSerializer.Read((BaseServer.TransportObjects.BaseTransportObject)null, source);
            ProtoBuf.ProtoReader.EndSubItem(tok0, source);
            obj0.Add(tmpResult0);
          } while (source.TryReadFieldHeader(fieldNumber));
          // A reference comparison, not equality: true only when a new List was created above
          // because ResultList was null.
          bool assigned0 = (object)came0 != (object)reference0;
          if (assigned0) {
            value.ResultList = reference0;
          }
          break;
        default:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          source.SkipField();
          break;
      } }
      if (value == null) {
        value = new BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode();
        ProtoBuf.ProtoReader.NoteObject(value, source);
      }
      return value;
    }
    /// <summary>
    /// Writes OperationResult as field 1 (header byte 0x08, varint).
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.TLAPIResponseBool obj, ProtoBuf.ProtoWriter dest) {
      if (obj.GetType() != typeof(BaseServer.TransportObjects.Operations.TLAPIResponseBool)) {
        TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.TLAPIResponseBool), obj.GetType());
      }
      bool val0 = obj.OperationResult;
      // false is omitted from the output, so it reads back as the default of a new instance.
      // Reading into an existing object that already holds true would leave it true.
      bool shouldWrite0 = val0;
      if (shouldWrite0) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteBoolean(val0, dest);
      }
    }
    /// <summary>
    /// Field 1 sets OperationResult; a repeated field 1 overwrites, so the last value read wins.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.TLAPIResponseBool Read(BaseServer.TransportObjects.Operations.TLAPIResponseBool value, ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) { switch(num) {
        case 1:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseBool();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          // ReadBoolean takes the varint, so a true value written by the Write above reads back as
          // true.
          bool val0 = source.ReadBoolean();
          value.OperationResult = val0;
          break;
        default:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseBool();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          source.SkipField();
          break;
      } }
      if (value == null) {
        value = new BaseServer.TransportObjects.Operations.TLAPIResponseBool();
        ProtoBuf.ProtoReader.NoteObject(value, source);
      }
      return value;
    }
    /// <summary>
    /// Writes OperationResult as field 1 (header byte 0x0A). Null is omitted, while an empty string
    /// is still written, with length 0.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.TLAPIResponseString obj, ProtoBuf.ProtoWriter dest) {
      if (obj.GetType() != typeof(BaseServer.TransportObjects.Operations.TLAPIResponseString)) {
        TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.TLAPIResponseString), obj.GetType());
      }
      string val0 = obj.OperationResult;
      if (val0 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(val0, dest);
      }
    }
    /// <summary>
    /// Reads field 1 into OperationResult; if the field is absent the property keeps its existing
    /// or default value.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.TLAPIResponseString Read(BaseServer.TransportObjects.Operations.TLAPIResponseString value, ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) { switch(num) {
        case 1:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseString();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          string val0 = source.ReadString();
          // A null result from ReadString does not overwrite the current value, whereas an empty
          // string does.
          if (val0 != null) {
            value.OperationResult = val0;
          }
          break;
        default:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.TLAPIResponseString();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          source.SkipField();
          break;
      } }
      if (value == null) {
        value = new BaseServer.TransportObjects.Operations.TLAPIResponseString();
        ProtoBuf.ProtoReader.NoteObject(value, source);
      }
      return value;
    }
    /// <summary>
    /// Writes ResultList as repeated length-delimited field 1. Unlike the folder list, each Share
    /// goes through the Share writer directly, with no base-type cast.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares obj, ProtoBuf.ProtoWriter dest) {
      if (obj.GetType() != typeof(BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares)) {
        TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares), obj.GetType());
      }
      IEnumerable<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share> seq = obj.ResultList;
      if (seq != null) {
        foreach(BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share item in seq) {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
          ProtoBuf.SubItemToken tok = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
          // Each Share is written through the Write overload for Share, which matches the Share
          // Read used when reading the list back.
          TransportObjectsSerializer.Write(item, dest);
          ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Same list-append logic as the folder-node reader, but with Share elements.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares Read(BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares value, ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) { switch(num) {
        case 1:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          // An existing list is appended to in place; a null one is replaced by a new List that
          // gets assigned back after the loop.
          IEnumerable<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share> reference0 = value.ResultList;
          IEnumerable<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share> came0 = reference0;
          if (reference0 == null) {
            reference0 = new List<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share>();
          }
          int fieldNumber = source.FieldNumber;
          do {
            ICollection<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share> obj0 = (ICollection<BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share>)reference0;
            ProtoBuf.SubItemToken tok0 = ProtoBuf.ProtoReader.StartSubItem(source);
            // Each element is read with a null target, so the Share reader builds a fresh instance
            // per element rather than reusing one.
            BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmpResult0 = TransportObjectsSerializer.Read((BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share)null, source);
            ProtoBuf.ProtoReader.EndSubItem(tok0, source);
            obj0.Add(tmpResult0);
          } while (source.TryReadFieldHeader(fieldNumber));
          // The property setter runs only when a new list was created, so an existing list keeps
          // its identity and is just extended.
          bool assigned0 = (object)came0 != (object)reference0;
          if (assigned0) {
            value.ResultList = reference0;
          }
          break;
        default:
          if (value == null) {
            value = new BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares();
            ProtoBuf.ProtoReader.NoteObject(value, source);
          }
          source.SkipField();
          break;
      } }
      if (value == null) {
        value = new BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares();
        ProtoBuf.ProtoReader.NoteObject(value, source);
      }
      return value;
    }
  }
