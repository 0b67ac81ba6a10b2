/*
 * Converts transport objects between their class hierarchy and the protocol-buffers wire format
 * through protobuf-net's ProtoWriter and ProtoReader, for two base types: BaseTransportObject and
 * BaseAnonymousRequest. Each Write checks the object's runtime type and, for a known subtype,
 * writes a length-delimited field whose number names that subtype, then hands the object to the
 * subtype's Write overload inside the opened sub-item. Each Read walks the incoming field headers,
 * turns a subtype field into an instance of that subtype (merging in any instance already built),
 * and reads the nested body with the subtype's Read. The numbers chosen on write must match those
 * tested on read, so each Write/Read pair must change together. BaseTransportObject's pair reaches
 * BaseAnonymousRequest's pair through field 2, which in turn reaches that type's own subtypes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Runtime.CompilerServices;
using ProtoBuf.Meta;

public sealed partial class
TransportObjectsSerializer : TypeModel {
    /// <summary>
    /// Static Type-to-integer lookup shared by every instance of this model; readonly fixes only
    /// the dictionary reference, not its contents.
    /// </summary>
    private static readonly Dictionary<System.Type, int> knownTypes;
    /// <summary>
    /// Writes the subtype marker for a BaseAnonymousRequest: TLSelectInstanceMessage as field 2 and
    /// UpdateUnassignedShareRequest as field 5, each as a nested length-delimited message. An
    /// object whose exact type is BaseAnonymousRequest gets no field here. Any other derived type
    /// throws.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.BaseAnonymousRequest value, ProtoWriter writer) {
        // Both `as` casts are taken up front, so each variable is null unless value has that type;
        // only the one matching the branch below is passed on.
        BaseServer.TransportObjects.Operations.TLSelectInstanceMessage selectInstanceMessage = value as BaseServer.TransportObjects.Operations.TLSelectInstanceMessage;
        BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest updateUnassignedShareRequest = value as BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest;
        // Holds the position of the open nested message; each StartSubItem below is paired with an
        // EndSubItem on this token.
        SubItemToken token;
        {
            // The type tests run in order and the first match wins, so if one of these two types
            // ever derived from the other, swapping the tests would change the field number
            // written.
            if (((value) is BaseServer.TransportObjects.Operations.TLSelectInstanceMessage)) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Opens the nested message whose body follows the field header just written.
                token = ProtoWriter.StartSubItem(null, writer);
                // The static type of selectInstanceMessage selects the TLSelectInstanceMessage
                // overload of Write, not this one, so that subtype's own fields go into the nested
                // message.
                Write(selectInstanceMessage, writer);
                // Closes the nested message so its length prefix is completed before anything else
                // is written.
                ProtoWriter.EndSubItem(token, writer);
            } else {
                {
                    if (((value) is BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest)) {
                        // This 5 must match the number the Read below tests for
                        // UpdateUnassignedShareRequest, or the object is rebuilt as the wrong
                        // type.
                        ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                        token = ProtoWriter.StartSubItem(null, writer);
                        Write(updateUnassignedShareRequest, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    } else {
                        // Reached only when neither subtype matched. An exact BaseAnonymousRequest
                        // passes and writes nothing, while an unlisted derived class is refused
                        // rather than having its subtype silently dropped.
                        if (((value).GetType() != typeof(BaseServer.TransportObjects.BaseAnonymousRequest))) {
                            TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.BaseAnonymousRequest), (value).GetType());
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the fields of a BaseAnonymousRequest message and returns the object built. The result
    /// may be a different instance from value when a subtype field forces a type change. value may
    /// be null, an existing instance to merge into, or already the right subtype.
    /// </summary>
    private static BaseServer.TransportObjects.BaseAnonymousRequest Read(BaseServer.TransportObjects.BaseAnonymousRequest value, ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Each pass handles one field.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            {
                if ((fieldNumber == 2)) {
                    // An existing object of the wrong runtime type cannot hold subtype data, so a
                    // fresh TLSelectInstanceMessage is built and value's data is merged into it.
                    // This step is skipped when value is null or already a
                    // TLSelectInstanceMessage.
                    if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.TLSelectInstanceMessage))) {
                        BaseServer.TransportObjects.Operations.TLSelectInstanceMessage merged = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
                        // Registers the new object with the reader before it is filled, for the
                        // reader's tracking of objects it has created.
                        ProtoReader.NoteObject(merged, reader);
                        // Merge carries the old value's state into merged, and the result replaces
                        // value, so data gathered before this field is kept.
                        value = (BaseServer.TransportObjects.BaseAnonymousRequest)ProtoReader.Merge(reader, value, merged);
                    }
                    // After the step above, value is null or a TLSelectInstanceMessage, so this
                    // cast cannot fail; null passes through unchanged.
                    BaseServer.TransportObjects.Operations.TLSelectInstanceMessage current = ((BaseServer.TransportObjects.Operations.TLSelectInstanceMessage)(value));
                    // The subtype body is a nested message. StartSubItem bounds reading to its
                    // length, and EndSubItem returns to the outer message, so the outer loop
                    // resumes at the next field.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    BaseServer.TransportObjects.Operations.TLSelectInstanceMessage result = Read(current, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // The returned object replaces value, so any later field in the same message
                    // continues from it.
                    value = result;
                } else {
                    if ((fieldNumber == 5)) {
                        // Same change-of-type step as for field 2, for
                        // UpdateUnassignedShareRequest. For example, if an unrecognised field
                        // first made value a plain BaseAnonymousRequest and field 5 then arrives,
                        // a new UpdateUnassignedShareRequest is created and the plain instance is
                        // merged into it.
                        if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest))) {
                            BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest merged = new BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest();
                            ProtoReader.NoteObject(merged, reader);
                            value = (BaseServer.TransportObjects.BaseAnonymousRequest)ProtoReader.Merge(reader, value, merged);
                        }
                        BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest current = ((BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest)(value));
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest result = Read(current, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Assigning the subtype result back to a BaseAnonymousRequest variable
                        // shows this subtype derives from BaseAnonymousRequest; the same holds for
                        // field 2.
                        value = result;
                    } else {
                        // Any other number is not a subtype marker here, but an instance is still
                        // created so that value exists even if no subtype field ever follows.
                        if ((value == null)) {
                            value = new BaseServer.TransportObjects.BaseAnonymousRequest();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // Skips the field's payload according to its wire type, so unrecognised
                        // fields are ignored rather than rejected.
                        reader.SkipField();
                    }
                }
            }
        }
        // A message with no fields at all still produces a plain BaseAnonymousRequest, so this
        // method never returns null.
        if ((value == null)) {
            value = new BaseServer.TransportObjects.BaseAnonymousRequest();
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes the subtype marker for a BaseTransportObject. Its known subtypes use field numbers 1,
    /// 2 and 4 through 11; number 3 is not used. Each match becomes a nested message whose body
    /// comes from that subtype's Write overload.
    /// </summary>
    private static void Write(BaseServer.TransportObjects.BaseTransportObject value, ProtoWriter writer) {
        // One `as` cast per known subtype; only the variable for the branch that matches is passed
        // on.
        BaseServer.TransportObjects.BaseAuthenticatedRequest authenticatedRequest = value as BaseServer.TransportObjects.BaseAuthenticatedRequest;
        BaseServer.TransportObjects.BaseAnonymousRequest anonymousRequest = value as BaseServer.TransportObjects.BaseAnonymousRequest;
        BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg streamResponse = value as BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg;
        BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse monthsWithPhotosResponse = value as BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse;
        BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg streamTransport = value as BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg;
        BaseServer.TransportObjects.BaseSystemNotification systemNotification = value as BaseServer.TransportObjects.BaseSystemNotification;
        BaseServer.TransportObjects.Operations.TLAPIResponse apiResponse = value as BaseServer.TransportObjects.Operations.TLAPIResponse;
        BaseServer.TransportObjects.FilesFolders.FolderFileNode folderFileNode = value as BaseServer.TransportObjects.FilesFolders.FolderFileNode;
        BaseServer.TransportObjects.System.BaseSystemObject systemObject = value as BaseServer.TransportObjects.System.BaseSystemObject;
        BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse selectInstanceResponse = value as BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse;
        SubItemToken token;
        {
            // The chain is tested in this order: 1 BaseAuthenticatedRequest, 2
            // BaseAnonymousRequest, 4 StreamResponseMsg, 5 MonthsWithPhotosResponse, 6
            // StreamTransportMsg, 7 BaseSystemNotification, 8 TLAPIResponse, 9 FolderFileNode, 10
            // BaseSystemObject, 11 TLSelectInstanceResponse. The first `is` that holds decides the
            // field, so a listed type that derives from a later one must stay ahead of it.
            if (((value) is BaseServer.TransportObjects.BaseAuthenticatedRequest)) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                token = ProtoWriter.StartSubItem(null, writer);
                Write(authenticatedRequest, writer);
                ProtoWriter.EndSubItem(token, writer);
            } else {
                {
                    // TLSelectInstanceMessage and UpdateUnassignedShareRequest also pass this
                    // test. For a TLSelectInstanceMessage, the wire carries field 2 here and,
                    // inside it, field 2 again from the BaseAnonymousRequest overload, followed by
                    // the message body: two nested levels.
                    if (((value) is BaseServer.TransportObjects.BaseAnonymousRequest)) {
                        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                        token = ProtoWriter.StartSubItem(null, writer);
                        // Calls the BaseAnonymousRequest overload above, which adds that type's
                        // own subtype field inside this nested message.
                        Write(anonymousRequest, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    } else {
                        {
                            if (((value) is BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg)) {
                                // Field 3 is skipped between 2 and 4, and the Read below has no
                                // branch for it either.
                                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                                token = ProtoWriter.StartSubItem(null, writer);
                                Write(streamResponse, writer);
                                ProtoWriter.EndSubItem(token, writer);
                            } else {
                                {
                                    if (((value) is BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse)) {
                                        ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                                        token = ProtoWriter.StartSubItem(null, writer);
                                        Write(monthsWithPhotosResponse, writer);
                                        ProtoWriter.EndSubItem(token, writer);
                                    } else {
                                        {
                                            if (((value) is BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg)) {
                                                ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                                                token = ProtoWriter.StartSubItem(null, writer);
                                                Write(streamTransport, writer);
                                                ProtoWriter.EndSubItem(token, writer);
                                            } else {
                                                {
                                                    if (((value) is BaseServer.TransportObjects.BaseSystemNotification)) {
                                                        // Each of these branches follows the same header,
                                                        // open, write, close sequence; the token from the
                                                        // previous branch is never reused, because only one
                                                        // branch runs.
                                                        ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                                                        token = ProtoWriter.StartSubItem(null, writer);
                                                        Write(systemNotification, writer);
                                                        ProtoWriter.EndSubItem(token, writer);
                                                    } else {
                                                        {
                                                            if (((value) is BaseServer.TransportObjects.Operations.TLAPIResponse)) {
                                                                ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                                                                token = ProtoWriter.StartSubItem(null, writer);
                                                                Write(apiResponse, writer);
                                                                ProtoWriter.EndSubItem(token, writer);
                                                            } else {
                                                                {
                                                                    if (((value) is BaseServer.TransportObjects.FilesFolders.FolderFileNode)) {
                                                                        ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                                                                        token = ProtoWriter.StartSubItem(null, writer);
                                                                        Write(folderFileNode, writer);
                                                                        ProtoWriter.EndSubItem(token, writer);
                                                                    } else {
                                                                        {
                                                                            if (((value) is BaseServer.TransportObjects.System.BaseSystemObject)) {
                                                                                // The number written here must match the number the
                                                                                // reader tests, here 10 for BaseSystemObject, for
                                                                                // the object to come back with the same type.
                                                                                ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
                                                                                token = ProtoWriter.StartSubItem(null, writer);
                                                                                Write(systemObject, writer);
                                                                                ProtoWriter.EndSubItem(token, writer);
                                                                            } else {
                                                                                {
                                                                                    if (((value) is BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse)) {
                                                                                        ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
                                                                                        token = ProtoWriter.StartSubItem(null, writer);
                                                                                        Write(selectInstanceResponse, writer);
                                                                                        ProtoWriter.EndSubItem(token, writer);
                                                                                    } else {
                                                                                        // Reached when no known subtype matched. An exact
                                                                                        // BaseTransportObject writes no subtype field, while
                                                                                        // any other derived class throws.
                                                                                        if (((value).GetType() != typeof(BaseServer.TransportObjects.BaseTransportObject))) {
                                                                                            TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.BaseTransportObject), (value).GetType());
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
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads a BaseTransportObject message by the same scheme as the BaseAnonymousRequest reader
    /// above. Each recognised field number (1, 2, 4 to 11) makes value the matching subtype,
    /// merging in data already read, then reads the nested body with that subtype's Read. Returns
    /// the final object, which may replace the one passed in.
    /// </summary>
    private static BaseServer.TransportObjects.BaseTransportObject Read(BaseServer.TransportObjects.BaseTransportObject value, ProtoReader reader) {
        int fieldNumber;
        // The loop ends when ReadFieldHeader returns 0 at the end of this message's bounds.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            {
                if ((fieldNumber == 1)) {
                    // Converts an existing object of another type into a BaseAuthenticatedRequest
                    // by merging. This is skipped when value is null or already of that type.
                    if (((value != null) && !((value) is BaseServer.TransportObjects.BaseAuthenticatedRequest))) {
                        BaseServer.TransportObjects.BaseAuthenticatedRequest merged = new BaseServer.TransportObjects.BaseAuthenticatedRequest();
                        ProtoReader.NoteObject(merged, reader);
                        value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                    }
                    // Safe cast: value is null or a BaseAuthenticatedRequest at this point.
                    BaseServer.TransportObjects.BaseAuthenticatedRequest current = ((BaseServer.TransportObjects.BaseAuthenticatedRequest)(value));
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    BaseServer.TransportObjects.BaseAuthenticatedRequest result = Read(current, reader);
                    ProtoReader.EndSubItem(token, reader);
                    value = result;
                } else {
                    if ((fieldNumber == 2)) {
                        // Field 2 routes through the BaseAnonymousRequest reader. For a
                        // TLSelectInstanceMessage sent as field 2 inside field 2, this branch
                        // opens the outer sub-item, the inner reader sees its own field 2, and the
                        // TLSelectInstanceMessage is read there and returned up to value.
                        if (((value != null) && !((value) is BaseServer.TransportObjects.BaseAnonymousRequest))) {
                            BaseServer.TransportObjects.BaseAnonymousRequest merged = new BaseServer.TransportObjects.BaseAnonymousRequest();
                            ProtoReader.NoteObject(merged, reader);
                            value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                        }
                        BaseServer.TransportObjects.BaseAnonymousRequest current = ((BaseServer.TransportObjects.BaseAnonymousRequest)(value));
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Calls the BaseAnonymousRequest reader above, which resolves that type's
                        // own subtype fields inside this sub-item.
                        BaseServer.TransportObjects.BaseAnonymousRequest result = Read(current, reader);
                        ProtoReader.EndSubItem(token, reader);
                        value = result;
                    } else {
                        if ((fieldNumber == 4)) {
                            // Same conversion step as above, for StreamResponseMsg; an earlier
                            // object of a different type is merged into the new one rather than
                            // discarded.
                            if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg))) {
                                BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg merged = new BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg();
                                ProtoReader.NoteObject(merged, reader);
                                value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                            }
                            BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg current = ((BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg)(value));
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            BaseServer.TransportObjects.Operations.Streams.StreamResponseMsg result = Read(current, reader);
                            ProtoReader.EndSubItem(token, reader);
                            value = result;
                        } else {
                            if ((fieldNumber == 5)) {
                                // The MonthsWithPhotosResponse branch uses field 5, matching its
                                // Write branch.
                                if (((value != null) && !((value) is BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse))) {
                                    BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse merged = new BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse();
                                    ProtoReader.NoteObject(merged, reader);
                                    value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                }
                                BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse current = ((BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse)(value));
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                BaseServer.TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse result = Read(current, reader);
                                ProtoReader.EndSubItem(token, reader);
                                value = result;
                            } else {
                                if ((fieldNumber == 6)) {
                                    // StreamTransportMsg uses field 6; the check, cast, open, read
                                    // and close sequence is the same as in the other branches.
                                    if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg))) {
                                        BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg merged = new BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg();
                                        ProtoReader.NoteObject(merged, reader);
                                        value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                    }
                                    BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg current = ((BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg)(value));
                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                    BaseServer.TransportObjects.Operations.Streams.StreamTransportMsg result = Read(current, reader);
                                    ProtoReader.EndSubItem(token, reader);
                                    value = result;
                                } else {
                                    if ((fieldNumber == 7)) {
                                        // BaseSystemNotification uses field 7, matching its Write
                                        // branch.
                                        if (((value != null) && !((value) is BaseServer.TransportObjects.BaseSystemNotification))) {
                                            BaseServer.TransportObjects.BaseSystemNotification merged = new BaseServer.TransportObjects.BaseSystemNotification();
                                            ProtoReader.NoteObject(merged, reader);
                                            value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                        }
                                        BaseServer.TransportObjects.BaseSystemNotification current = ((BaseServer.TransportObjects.BaseSystemNotification)(value));
                                        SubItemToken token = ProtoReader.StartSubItem(reader);
                                        BaseServer.TransportObjects.BaseSystemNotification result = Read(current, reader);
                                        ProtoReader.EndSubItem(token, reader);
                                        value = result;
                                    } else {
                                        if ((fieldNumber == 8)) {
                                            // TLAPIResponse uses field 8, matching its Write
                                            // branch.
                                            if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.TLAPIResponse))) {
                                                BaseServer.TransportObjects.Operations.TLAPIResponse merged = new BaseServer.TransportObjects.Operations.TLAPIResponse();
                                                ProtoReader.NoteObject(merged, reader);
                                                value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                            }
                                            BaseServer.TransportObjects.Operations.TLAPIResponse current = ((BaseServer.TransportObjects.Operations.TLAPIResponse)(value));
                                            SubItemToken token = ProtoReader.StartSubItem(reader);
                                            BaseServer.TransportObjects.Operations.TLAPIResponse result = Read(current, reader);
                                            ProtoReader.EndSubItem(token, reader);
                                            value = result;
                                        } else {
                                            if ((fieldNumber == 9)) {
                                                // FolderFileNode uses field 9, matching its Write
                                                // branch.
                                                if (((value != null) && !((value) is BaseServer.TransportObjects.FilesFolders.FolderFileNode))) {
                                                    BaseServer.TransportObjects.FilesFolders.FolderFileNode merged = new BaseServer.TransportObjects.FilesFolders.FolderFileNode();
                                                    ProtoReader.NoteObject(merged, reader);
                                                    value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                                }
                                                BaseServer.TransportObjects.FilesFolders.FolderFileNode current = ((BaseServer.TransportObjects.FilesFolders.FolderFileNode)(value));
                                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                                BaseServer.TransportObjects.FilesFolders.FolderFileNode result = Read(current, reader);
                                                ProtoReader.EndSubItem(token, reader);
                                                value = result;
                                            } else {
                                                if ((fieldNumber == 10)) {
                                                    // BaseSystemObject uses field 10, matching its Write
                                                    // branch.
                                                    if (((value != null) && !((value) is BaseServer.TransportObjects.System.BaseSystemObject))) {
                                                        BaseServer.TransportObjects.System.BaseSystemObject merged = new BaseServer.TransportObjects.System.BaseSystemObject();
                                                        ProtoReader.NoteObject(merged, reader);
                                                        value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                                    }
                                                    BaseServer.TransportObjects.System.BaseSystemObject current = ((BaseServer.TransportObjects.System.BaseSystemObject)(value));
                                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                                    BaseServer.TransportObjects.System.BaseSystemObject result = Read(current, reader);
                                                    ProtoReader.EndSubItem(token, reader);
                                                    value = result;
                                                } else {
                                                    if ((fieldNumber == 11)) {
                                                        // The last recognised subtype field. Any number
                                                        // outside 1, 2 and 4 to 11, including 3, falls
                                                        // through to the skip below.
                                                        if (((value != null) && !((value) is BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse))) {
                                                            BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse merged = new BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse();
                                                            ProtoReader.NoteObject(merged, reader);
                                                            value = (BaseServer.TransportObjects.BaseTransportObject)ProtoReader.Merge(reader, value, merged);
                                                        }
                                                        BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse current = ((BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse)(value));
                                                        // The subtype body is bounded by this sub-item;
                                                        // EndSubItem returns to the outer message before
                                                        // value is replaced.
                                                        SubItemToken token = ProtoReader.StartSubItem(reader);
                                                        BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse result = Read(current, reader);
                                                        ProtoReader.EndSubItem(token, reader);
                                                        value = result;
                                                    } else {
                                                        // As in the reader above, an unrecognised field
                                                        // still ensures an instance of the base type exists
                                                        // before its payload is skipped.
                                                        if ((value == null)) {
                                                            value = new BaseServer.TransportObjects.BaseTransportObject();
                                                            ProtoReader.NoteObject(value, reader);
                                                        }
                                                        // Skips the payload by wire type; value keeps
                                                        // whatever type it already has.
                                                        reader.SkipField();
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
        // A message with no fields yields a plain BaseTransportObject, so callers never receive
        // null from this method.
        if ((value == null)) {
            value = new BaseServer.TransportObjects.BaseTransportObject();
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
}
