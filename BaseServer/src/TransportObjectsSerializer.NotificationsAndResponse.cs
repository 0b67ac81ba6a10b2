/*
 * Encodes and decodes protobuf messages by hand inside a protobuf-net TypeModel, as static
 * Write/Read pairs for the stream last-chunk message, the system notification hierarchy and the
 * API response hierarchy. Each Write emits only fields that hold non-default values and checks the
 * runtime type. A Write either nests known subtypes in numbered sub-items or passes an unexpected
 * type to ThrowUnexpectedSubtype. Each Read loops over field headers, creates its target lazily,
 * registers it with NoteObject and skips unknown fields. The notification reader switches the
 * object to a concrete subtype through ProtoReader.Merge and recurses inside
 * StartSubItem/EndSubItem.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Streams;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.SystemNotifications;

public sealed partial class TransportObjectsSerializer : TypeModel
{
    /// <summary>
    /// Emits at most two fields: 2 (OverallFileLength, varint) and 5 (Adler32Checksum, varint).
    /// These numbers and wire types must stay in step with the cases the paired Read switches on.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj, ProtoWriter writer)
    {
        // An exact type match is required because no subtypes of this message are dispatched here.
        // A derived instance would otherwise be written with only these fields, so the declared
        // and actual types go to ThrowUnexpectedSubtype.
        if (((object)obj).GetType() != typeof(BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg))
        {
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg), ((object)obj).GetType());
        }
        long num = obj.OverallFileLength;
        // A length of 0 is omitted. When field 2 is missing, the reader leaves OverallFileLength
        // at whatever the newly constructed object holds.
        if (num != 0L)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt64(num, writer);
        }
        
        
        System.Nullable<int> nullableVal = obj.Adler32Checksum;
        // Presence, not value, decides whether field 5 is written. Null sends nothing, while a
        // checksum of 0 is still written as field 5 with value 0, so a zero checksum survives the
        // round trip as a present value.
        if (nullableVal != null)
        {
            int num2 = nullableVal.GetValueOrDefault();
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32(num2, writer);
        }
    }

    /// <summary>
    /// Fills obj from the current message, or builds a new StreamLastChunkMsg when obj is null. A
    /// field that repeats overwrites the earlier value, so the last occurrence on the wire wins.
    /// </summary>
    private static BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg Read(BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj, ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop; any positive result is a field number to dispatch.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 2:
                    // The object is created only once a field actually arrives. NoteObject
                    // registers it with the reader before any property is set, so the reader's
                    // object tracking sees the same instance the caller gets back.
                    if (obj == null)
                    {
                        BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj2 = new BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg();

                        ProtoReader.NoteObject(obj2, reader);
                        obj = obj2;
                    }
                    long num = reader.ReadInt64();
                    obj.OverallFileLength = num;
                    continue;
                case 5:
                    if (obj == null)
                    {
                        BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj3 = new BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg();

                        ProtoReader.NoteObject(obj3, reader);
                        obj = obj3;
                    }
                    // Any value read, including 0, becomes a non-null checksum, mirroring the
                    // Write side that emits field 5 only when a value is present.
                    System.Nullable<int> nullableVal = new Nullable<int>(reader.ReadInt32());
                    obj.Adler32Checksum = nullableVal;
                    continue;
            }
            // Unknown field numbers still force the object into existence. SkipField then discards
            // the payload according to its wire type, so extra fields are passed over rather than
            // dispatched.
            if (obj == null)
            {
                BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj4 = new BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg();
                ProtoReader.NoteObject(obj4, reader);
                obj = obj4;
            }
            reader.SkipField();
        }
        // Only an empty message read with a null obj reaches this point with nothing created.
        // Building the object here means this Read never returns null.
        if (obj == null)
        {
            BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg obj5 = new BaseServer.TransportObjects.Operations.Streams.StreamLastChunkMsg();

            ProtoReader.NoteObject(obj5, reader);
            obj = obj5;
        }
        return obj;
    }

    /// <summary>
    /// Nests the concrete subtype in a sub-item: InstanceConnectionStateChangedPushMsg under field
    /// 1 and InstanceShouldReloadPushMsg under field 2. The base type contributes no fields of its
    /// own, so an exact BaseSystemNotification produces an empty message.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.BaseSystemNotification obj, ProtoWriter writer)
    {
        BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg val;
        SubItemToken token;
        if ((val = obj as BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg) != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem with a null instance opens a length-prefixed block, and EndSubItem with
            // the same token closes it. The subtype's Write must therefore run between the two
            // calls.
            token = ProtoWriter.StartSubItem(null, writer);
            Write(val, writer);
            ProtoWriter.EndSubItem(token, writer);
            // Returning here matters because the exact-type check below would otherwise send every
            // subtype to ThrowUnexpectedSubtype.
            return;
        }
        BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg val2;
        if ((val2 = obj as BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg) != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            Write(val2, writer);
            ProtoWriter.EndSubItem(token, writer);
            return;
        }
        // Reached only by objects that matched neither subtype. The exact base type passes with
        // nothing written, and any other derived type goes to ThrowUnexpectedSubtype.
        if (((object)obj).GetType() != typeof(BaseServer.TransportObjects.BaseSystemNotification))
        {
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.BaseSystemNotification), ((object)obj).GetType());
        }
    }

    /// <summary>
    /// The concrete result type is decided by which subtype field appears (1 or 2), not by anything
    /// else in the base message. Each of those fields carries a nested subtype message.
    /// </summary>
    private static BaseServer.TransportObjects.BaseSystemNotification Read(BaseServer.TransportObjects.BaseSystemNotification obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    // If obj already exists as some other type, a fresh
                    // InstanceConnectionStateChangedPushMsg is created and ProtoReader.Merge
                    // carries the existing state into it, because a .NET object cannot change its
                    // runtime type in place. When obj is null this block is skipped, the cast
                    // below yields null, and the subtype's Read creates the instance.
                    if (obj != null && !(obj is BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg))
                    {
                        ProtoReader protoReader = reader;
                        BaseServer.TransportObjects.BaseSystemNotification obj2 = obj;
                        BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj3 = new BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg();

                        ProtoReader.NoteObject(obj3, reader);
                        obj = (BaseServer.TransportObjects.BaseSystemNotification)ProtoReader.Merge(protoReader, obj2, obj3);
                    }
                    var val = (BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg)obj;
                    // StartSubItem confines the nested Read to the length-prefixed payload of
                    // field 1, so that Read's header loop stops at the payload's end instead of
                    // consuming the rest of the outer message. EndSubItem must follow with the
                    // same token.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj4 = Read(val, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // The subtype's Read may have created the instance, so obj takes its return
                    // value. A later repeat of field 1 finds obj already of this subtype, skips
                    // the Merge and reads into the same object.
                    obj = obj4;
                    continue;
                }
                case 2:
                {
                    // This is the same conversion as for field 1. If both fields 1 and 2 appear,
                    // each one converts the object to its own subtype through Merge, so the last
                    // subtype field on the wire decides the result type.
                    if (obj != null && !(obj is BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg))
                    {
                        ProtoReader protoReader2 = reader;
                        BaseServer.TransportObjects.BaseSystemNotification obj5 = obj;
                        BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj6 = new BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg();

                        ProtoReader.NoteObject(obj6, reader);
                        obj = (BaseServer.TransportObjects.BaseSystemNotification)ProtoReader.Merge(protoReader2, obj5, obj6);
                    }
                    var val2 = (BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg)obj;
                    SubItemToken token2 = ProtoReader.StartSubItem(reader);
                    BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj7 = Read(val2, reader);
                    ProtoReader.EndSubItem(token2, reader);
                    obj = obj7;
                    continue;
                }
            }
            // Field numbers other than 1 and 2 are skipped, but a plain BaseSystemNotification is
            // created first so there is always an object to return.
            if (obj == null)
            {
                BaseServer.TransportObjects.BaseSystemNotification obj8 = new BaseServer.TransportObjects.BaseSystemNotification();
                ProtoReader.NoteObject(obj8, reader);
                obj = obj8;
            }
            reader.SkipField();
        }
        // Only an empty message with a null obj arrives here. The result is then the plain base
        // type, which matches what Write emits for an exact BaseSystemNotification.
        if (obj == null)
        {
            BaseServer.TransportObjects.BaseSystemNotification obj9 = new BaseServer.TransportObjects.BaseSystemNotification();

            ProtoReader.NoteObject(obj9, reader);
            obj = obj9;
        }
        return obj;
    }

    /// <summary>
    /// Writes InstanceID as field 1 and IsOnline as field 2, leaving each out when it holds its
    /// default (Guid.Empty or false).
    /// </summary>
    private static void Write(BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj, ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg))
        {
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg), ((object)obj).GetType());
        }
        Guid guid = obj.InstanceID;
        // Guid.Empty is treated as unset and omitted. The guid uses WireType.String because
        // BclHelpers.WriteGuid encodes it as a nested length-prefixed value rather than a single
        // varint.
        if (!(guid == Guid.Empty))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteGuid(guid, writer);
        }
        bool flag = obj.IsOnline;
        // False is never written, so only an online state travels as field 2. A reader that sees
        // no field 2 leaves IsOnline as the constructed object has it.
        if (flag)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(flag, writer);
        }
    }

    /// <summary>
    /// Mirrors the Write above: field 1 goes through BclHelpers.ReadGuid, field 2 is read as a
    /// boolean, and anything else is skipped, with the object created on first use.
    /// </summary>
    private static BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg Read(BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj2 = new BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg();

                        ProtoReader.NoteObject(obj2, reader);
                        obj = obj2;
                    }
                    // ReadGuid consumes the whole nested guid payload, which pairs with the String
                    // wire type used by the writer.
                    System.Guid guid = BclHelpers.ReadGuid(reader);
                    obj.InstanceID = guid;
                    continue;
                case 2:
                    if (obj == null)
                    {
                        BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj3 = new BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg();

                        ProtoReader.NoteObject(obj3, reader);
                        obj = obj3;
                    }
                    bool flag = reader.ReadBoolean();
                    obj.IsOnline = flag;
                    continue;
            }
            if (obj == null)
            {
                BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj4 = new BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg();
                ProtoReader.NoteObject(obj4, reader);
                obj = obj4;
            }
            reader.SkipField();
        }
        if (obj == null)
        {
            BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg obj5 = new BaseServer.TransportObjects.SystemNotifications.InstanceConnectionStateChangedPushMsg();

            ProtoReader.NoteObject(obj5, reader);
            obj = obj5;
        }
        return obj;
    }

    /// <summary>
    /// Writes only UserID as field 1 and omits it when it is Guid.Empty. In that case the whole
    /// message carries no fields.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj, ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg))
        {
            ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg), ((object)obj).GetType());
        }
        Guid guid = obj.UserID;
        if (!(guid == Guid.Empty))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteGuid(guid, writer);
        }
    }

    /// <summary>
    /// Reads the single UserID field. For an empty payload the caller still gets a new
    /// InstanceShouldReloadPushMsg whose UserID is whatever its construction sets.
    /// </summary>
    private static BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg Read(BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj2 = new BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg();
                        ProtoReader.NoteObject(obj2, reader);
                        obj = obj2;
                    }
                    System.Guid guid = BclHelpers.ReadGuid(reader);
                    obj.UserID = guid;
                    continue;
            }
            if (obj == null)
            {
                BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj3 = new BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg();
                ProtoReader.NoteObject(obj3, reader);
                obj = obj3;
            }
            reader.SkipField();
        }
        if (obj == null)
        {
            BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg obj4 = new BaseServer.TransportObjects.SystemNotifications.InstanceShouldReloadPushMsg();

            ProtoReader.NoteObject(obj4, reader);
            obj = obj4;
        }
        return obj;
    }

    /// <summary>
    /// Writes in two parts: first the concrete subtype as a sub-item under its own field number,
    /// then the base fields _result (2) and Message (3) at the outer level. Unlike the notification
    /// writer, the subtype branches do not return, so the base fields follow every subtype payload.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.Operations.TLAPIResponse obj, ProtoWriter writer)
    {
        BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode val;
        SubItemToken token;
        // The `as` checks run in a fixed order and the first match wins. If one listed type
        // derives from another listed type, the derived one has to be tested earlier, or it is
        // written under its base's field number.
        if ((val = obj as BaseServer.TransportObjects.Operations.TLAPIResponseFolderFileNode) != null)
        {
            // Subtype field numbers (4, 6, 7, 8, 9, 11, 12, 13, 15, 16, 17, 19, 21, 22, 23, 24)
            // share one number space with base fields 2 and 3. A new subtype therefore needs a
            // number outside all of these.
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            Write(val, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        else
        {
            BaseServer.TransportObjects.Operations.TLAPIResponseBool val2;
            if ((val2 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseBool) != null)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                token = ProtoWriter.StartSubItem(null, writer);
                Write(val2, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                BaseServer.TransportObjects.Operations.TLAPIResponseString val3;
                if ((val3 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseString) != null)
                {
                    ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                    token = ProtoWriter.StartSubItem(null, writer);
                    Write(val3, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
                else
                {
                    BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares val4;
                    if ((val4 = obj as BaseServer.TransportObjects.Operations.Shares.TLAPIResponseShares) != null)
                    {
                        ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                        token = ProtoWriter.StartSubItem(null, writer);
                        Write(val4, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                    else
                    {
                        BaseServer.TransportObjects.Operations.TLAPIResponseLong val5;
                        if ((val5 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseLong) != null)
                        {
                            ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                            token = ProtoWriter.StartSubItem(null, writer);
                            Write(val5, writer);
                            ProtoWriter.EndSubItem(token, writer);
                        }
                        else
                        {
                            BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary val6;
                            if ((val6 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary) != null)
                            {
                                ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
                                token = ProtoWriter.StartSubItem(null, writer);
                                Write(val6, writer);
                                ProtoWriter.EndSubItem(token, writer);
                            }
                            else
                            {
                                BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox val7;
                                if ((val7 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox) != null)
                                {
                                    ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
                                    token = ProtoWriter.StartSubItem(null, writer);
                                    Write(val7, writer);
                                    ProtoWriter.EndSubItem(token, writer);
                                }
                                else
                                {
                                    BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo val8;
                                    if ((val8 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo) != null)
                                    {
                                        ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
                                        token = ProtoWriter.StartSubItem(null, writer);
                                        Write(val8, writer);
                                        ProtoWriter.EndSubItem(token, writer);
                                    }
                                    else
                                    {
                                        BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares val9;
                                        if ((val9 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares) != null)
                                        {
                                            ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
                                            token = ProtoWriter.StartSubItem(null, writer);
                                            Write(val9, writer);
                                            ProtoWriter.EndSubItem(token, writer);
                                        }
                                        else
                                        {
                                            BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp val10;
                                            if ((val10 = obj as BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp) != null)
                                            {
                                                ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
                                                token = ProtoWriter.StartSubItem(null, writer);
                                                Write(val10, writer);
                                                ProtoWriter.EndSubItem(token, writer);
                                            }
                                            else
                                            {
                                                BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState val11;
                                                if ((val11 = obj as BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState) != null)
                                                {
                                                    ProtoWriter.WriteFieldHeader(17, WireType.String, writer);
                                                    token = ProtoWriter.StartSubItem(null, writer);
                                                    Write(val11, writer);
                                                    ProtoWriter.EndSubItem(token, writer);
                                                }
                                                else
                                                {
                                                    BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes val12;
                                                    if ((val12 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes) != null)
                                                    {
                                                        ProtoWriter.WriteFieldHeader(19, WireType.String, writer);
                                                        token = ProtoWriter.StartSubItem(null, writer);
                                                        Write(val12, writer);
                                                        ProtoWriter.EndSubItem(token, writer);
                                                    }
                                                    else
                                                    {
                                                        BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers val13;
                                                        if ((val13 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers) != null)
                                                        {
                                                            ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
                                                            token = ProtoWriter.StartSubItem(null, writer);
                                                            Write(val13, writer);
                                                            ProtoWriter.EndSubItem(token, writer);
                                                        }
                                                        else
                                                        {
                                                            BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings val14;
                                                            if ((val14 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings) != null)
                                                            {
                                                                ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
                                                                token = ProtoWriter.StartSubItem(null, writer);
                                                                Write(val14, writer);
                                                                ProtoWriter.EndSubItem(token, writer);
                                                            }
                                                            else
                                                            {
                                                                BaseServer.TransportObjects.Operations.TLAPIResponseStringList val15;
                                                                if ((val15 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseStringList) != null)
                                                                {
                                                                    ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
                                                                    token = ProtoWriter.StartSubItem(null, writer);
                                                                    Write(val15, writer);
                                                                    ProtoWriter.EndSubItem(token, writer);
                                                                }
                                                                else
                                                                {
                                                                    BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting val16;
                                                                    if ((val16 = obj as BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSetting) != null)
                                                                    {
                                                                        ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
                                                                        token = ProtoWriter.StartSubItem(null, writer);
                                                                        Write(val16, writer);
                                                                        ProtoWriter.EndSubItem(token, writer);
                                                                    }
                                                                    else if (((object)obj).GetType() != typeof(BaseServer.TransportObjects.Operations.TLAPIResponse))
                                                                    {
                                                                        ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.TLAPIResponse), ((object)obj).GetType());
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The base fields come after the sub-item, so a sequential reader meets the subtype field
        // before fields 2 and 3 and can build the concrete type before any base value lands. A
        // _result of 0 is omitted.
        int num = obj._result;
        if (num != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(num, writer);
        }
        string text = obj.Message;
        // Only null suppresses field 3; an empty Message is still written as field 3 with a
        // zero-length string.
        if (text != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(text, writer);
        }
    }
}
