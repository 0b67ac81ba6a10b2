/*
 * Converts a set of transport objects (request, response, instance, share and token types) to and
 * from protobuf wire data with protobuf-net, using one Write and one Read method per type inside a
 * TypeModel subclass. Each class Write first checks that the object is exactly the declared type.
 * It then emits only the members that differ from their default, each under a fixed field number:
 * non-null strings and byte arrays, true booleans, non-zero integers, non-default Guids, and
 * nullables that have a value. Each class Read loops over field headers until ReadFieldHeader
 * returns zero and dispatches on the field number. It creates the target object, and registers it
 * with NoteObject, only when the caller passed null, and it skips numbers it does not map. A
 * member that Write omitted is never assigned on the way back, so it keeps whatever the target
 * object already held. For that reason field numbers and wire types must match between each Write
 * and Read pair.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class TransportObjectsSerializer : TypeModel
{
	/// <summary>
	/// Reads a type that has no mapped fields, so every field header found is skipped and the
	/// result is an empty object: the one passed in, or a new one registered with NoteObject before
	/// anything else is consumed.
	/// </summary>
	private static BaseServer.TransportObjects.System.ApplicationVersionRequest Read(BaseServer.TransportObjects.System.ApplicationVersionRequest instance, ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the message, which ends the loop; the field
		// number goes unused here because every field is skipped whatever its number.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (instance == null)
			{
				BaseServer.TransportObjects.System.ApplicationVersionRequest tmp = new BaseServer.TransportObjects.System.ApplicationVersionRequest();
				ProtoReader.NoteObject(tmp, source);
				instance = tmp;
			}
			 source.SkipField();
		}
		// Reached when the caller passed null and the message carried no fields at all, so an
		// empty message still yields a new, registered object rather than null.
		if (instance == null)
		{
			BaseServer.TransportObjects.System.ApplicationVersionRequest tmp = new BaseServer.TransportObjects.System.ApplicationVersionRequest();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Emits TLSelectInstanceResult as varint field 1 and Version as length-delimited field 2, each
	/// only when it is not the default; a false result with a null Version produces zero bytes,
	/// which Read turns back into a new object.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse instance, ProtoWriter dest)
	{
		// Exact type comparison, not an is-check: an object of a derived type would be written
		// with only these fields, so ThrowUnexpectedSubtype throws instead.
		if (instance.GetType() != typeof(BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse), instance.GetType());
		}
		bool propertyValue = instance.TLSelectInstanceResult;
		// False is never written; the reader then leaves the property as the target object had it,
		// so false comes back as false only if that object starts out false.
		if (propertyValue == true)
		{
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteBoolean(propertyValue, dest);
		}
		string propertyValue2 = instance.Version;
		// Null strings are omitted, but an empty string is still written as a zero-length field
		// and reads back as empty, not null.
		if (propertyValue2 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue2, dest);
		}
	}
	/// <summary>
	/// Fills instance, or a new object if instance is null, until the end of the message; if a
	/// field number appears twice, the later value wins because each case simply assigns.
	/// </summary>
	private static BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse Read(BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
				{
					// The object is created lazily so that a caller-supplied instance is filled in
					// place, and NoteObject runs before the value is read so the reader already
					// tracks this object.
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse tmp = new BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					bool tmpProp = source.ReadBoolean();
					instance.TLSelectInstanceResult = tmpProp;
					break;
				}
				case 2:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse tmp = new BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					// Version is assigned only for a non-null result, so a value already on a
					// passed-in instance is never overwritten with null.
					if(tmpProp != null)
					{
						instance.Version = tmpProp;
					}
					break;
				}
				// Numbers other than 1 and 2 are consumed with SkipField, so the rest of the
				// message can still be parsed instead of the read failing.
				default:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse tmp = new BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse tmp = new BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Writes InstanceID as field 2, EncryptedSessionKey as field 3 and RequestingInstanceID as
	/// field 4; neither this method nor the matching Read uses field 1, so a field 1 arriving on
	/// the wire is skipped.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.Operations.TLSelectInstanceMessage instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(BaseServer.TransportObjects.Operations.TLSelectInstanceMessage))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.TLSelectInstanceMessage), instance.GetType());
		}
		Guid propertyValue = instance.InstanceID;
		// A Guid equal to default(Guid) is dropped, so such an InstanceID reads back as whatever
		// the target object already holds.
		if (propertyValue == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			// BclHelpers.WriteGuid encodes the Guid as a nested message, which is why the header
			// uses WireType.String; BclHelpers.ReadGuid on the read side expects that same layout.
			BclHelpers.WriteGuid(propertyValue, dest);
		}
		byte[] propertyValue2 = instance.EncryptedSessionKey;
		// A null key is omitted, while an empty array is written as a zero-length field.
		if (propertyValue2 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteBytes(propertyValue2, dest);
		}
		System.Guid? propertyValue3 = instance.RequestingInstanceID;
		// The nullable Guid is written whenever it has a value, even default(Guid), so the reader
		// can tell a present value from null; only null leaves out field 4.
		if (propertyValue3 != null) {
			Guid tmpValueOrDefault = propertyValue3.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(tmpValueOrDefault, dest);
		}
	}
	/// <summary>
	/// Maps fields 2, 3 and 4 onto the message; any other number, field 1 included, falls to the
	/// default branch and is skipped.
	/// </summary>
	private static BaseServer.TransportObjects.Operations.TLSelectInstanceMessage Read(BaseServer.TransportObjects.Operations.TLSelectInstanceMessage instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 2:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.TLSelectInstanceMessage tmp = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.InstanceID = tmpProp;
					break;
				}
				case 3:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.TLSelectInstanceMessage tmp = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					// AppendBytes adds the incoming bytes to the array EncryptedSessionKey already
					// holds rather than replacing it, so reading into an instance that has a key,
					// or meeting field 3 twice, concatenates: a 16-byte existing array plus a
					// 32-byte field gives 48 bytes.
					byte[] tmpProp = ProtoReader.AppendBytes(instance.EncryptedSessionKey, source);
					if(tmpProp != null)
					{
						instance.EncryptedSessionKey = tmpProp;
					}
					break;
				}
				case 4:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.TLSelectInstanceMessage tmp = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					// Wrapping the value in Guid? marks it present, so RequestingInstanceID is
					// non-null after field 4 is read even when the Guid read equals default(Guid).
					System.Guid? tmpProp = new Guid?(BclHelpers.ReadGuid(source));
					instance.RequestingInstanceID = tmpProp;
					break;
				}
				default:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.TLSelectInstanceMessage tmp = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.Operations.TLSelectInstanceMessage tmp = new BaseServer.TransportObjects.Operations.TLSelectInstanceMessage();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Only ShareId is written, as field 2; a default ShareId yields an empty message, which Read
	/// turns into a new object with ShareId left as constructed.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest), instance.GetType());
		}
		Guid propertyValue = instance.ShareId;
		if (propertyValue == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(propertyValue, dest);
		}
	}
	/// <summary>
	/// Accepts field 2 only; field 1 or any other number is skipped, so the numbering must stay in
	/// step with the writer above.
	/// </summary>
	private static BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest Read(BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 2:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest tmp = new BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.ShareId = tmpProp;
					break;
				}
				default:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest tmp = new BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest tmp = new BaseServer.TransportObjects.Operations.UpdateUnassignedShareRequest();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Writes the enum as field 1 holding its underlying Int32 as a varint; unlike the class
	/// writers, it writes even the zero value and makes no subtype check.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType instance, ProtoWriter dest)
	{
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
		// Negative enum values are accepted here but, as Int32 varints, take ten bytes each on the
		// wire.
		ProtoWriter.WriteInt32((int)instance, dest);
	}
	/// <summary>
	/// Reads the value directly, without a field-header loop and without using the incoming
	/// instance, so the reader must already be positioned on the value; the cast accepts any Int32,
	/// including numbers with no named member.
	/// </summary>
	private static BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType Read(BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType instance, ProtoReader source)
	{
		return (BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType)source.ReadInt32();
	}
	/// <summary>
	/// Writes fields 1 to 9 in ascending order, each omitted at its default, except TemporaryOwner,
	/// which follows the nullable rule of being written whenever it has a value.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.Instances.InstanceInfo instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(BaseServer.TransportObjects.Instances.InstanceInfo))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Instances.InstanceInfo), instance.GetType());
		}
		Guid propertyValue = instance.InstanceID;
		if (propertyValue == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(propertyValue, dest);
		}
		string propertyValue2 = instance.Name;
		if (propertyValue2 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue2, dest);
		}
		string propertyValue3 = instance.OwnerName;
		if (propertyValue3 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue3, dest);
		}
		bool propertyValue4 = instance.IsOnline;
		if (propertyValue4 == true)
		{
			ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteBoolean(propertyValue4, dest);
		}
		bool propertyValue5 = instance.IsMyInstance;
		if (propertyValue5 == true)
		{
			ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteBoolean(propertyValue5, dest);
		}
		int propertyValue6 = instance._os;
		// _os is written as a raw Int32 rather than through an enum writer, so any integer it
		// holds goes on the wire; zero is omitted.
		if (propertyValue6 == default(int))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteInt32(propertyValue6, dest);
		}
		bool propertyValue7 = instance.IsWakeable;
		if (propertyValue7 == true)
		{
			ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteBoolean(propertyValue7, dest);
		}
		bool? propertyValue8 = instance.TemporaryOwner;
		// TemporaryOwner has three states: null omits field 8, false writes varint 0 and true
		// writes varint 1, so here false stays distinct from unset, unlike IsOnline, IsMyInstance
		// and IsWakeable.
		if (propertyValue8 != null) {
			bool tmpValueOrDefault = propertyValue8.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteBoolean(tmpValueOrDefault, dest);
		}
		string propertyValue9 = instance.BaseServerVersion;
		if (propertyValue9 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue9, dest);
		}
	}
	/// <summary>
	/// Mirrors the writer: each known field number assigns one member, so field order on the wire
	/// does not matter, and a missing field leaves its member as the new or passed-in object had
	/// it.
	/// </summary>
	private static BaseServer.TransportObjects.Instances.InstanceInfo Read(BaseServer.TransportObjects.Instances.InstanceInfo instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.InstanceID = tmpProp;
					break;
				}
				case 2:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.Name = tmpProp;
					}
					break;
				}
				case 3:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.OwnerName = tmpProp;
					}
					break;
				}
				case 4:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					bool tmpProp = source.ReadBoolean();
					instance.IsOnline = tmpProp;
					break;
				}
				case 5:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					bool tmpProp = source.ReadBoolean();
					instance.IsMyInstance = tmpProp;
					break;
				}
				case 6:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					// The Int32 is stored in _os as received, with no range check.
					int tmpProp = source.ReadInt32();
					instance._os = tmpProp;
					break;
				}
				case 7:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					bool tmpProp = source.ReadBoolean();
					instance.IsWakeable = tmpProp;
					break;
				}
				case 8:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					// Any field 8, even one holding false, leaves TemporaryOwner non-null.
					bool? tmpProp = new bool?(source.ReadBoolean());
					instance.TemporaryOwner = tmpProp;
					break;
				}
				case 9:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.BaseServerVersion = tmpProp;
					}
					break;
				}
				default:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.Instances.InstanceInfo tmp = new BaseServer.TransportObjects.Instances.InstanceInfo();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// This type has no fields to write, so after the exact-type check the message body stays
	/// empty.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse), instance.GetType());
		}
	}
	/// <summary>
	/// Like the ApplicationVersionRequest reader, it skips every field it meets and returns an
	/// empty object, which is new unless one was passed in.
	/// </summary>
	private static BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse Read(BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (instance == null)
			{
				BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse tmp = new BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse();
				ProtoReader.NoteObject(tmp, source);
				instance = tmp;
			}
			 source.SkipField();
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse tmp = new BaseServer.TransportObjects.Operations.UserRelated.TLAPIRegisterUserResponse();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Writes nine fields; unlike InstanceInfo, InstanceID here is a string sent as field 6, so in
	/// this type it travels as text, while Guid members use BclHelpers.
	/// </summary>
	private static void Write(BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share), instance.GetType());
		}
		Guid propertyValue = instance.ID;
		if (propertyValue == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(propertyValue, dest);
		}
		string propertyValue2 = instance.RootPath;
		if (propertyValue2 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue2, dest);
		}
		Guid propertyValue3 = instance.UserID;
		if (propertyValue3 == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(propertyValue3, dest);
		}
		int propertyValue4 = instance._permissions;
		// _permissions and _type (field 7) are raw Int32 values that are omitted at zero, so a
		// zero reads back as the target object's starting value.
		if (propertyValue4 == default(int))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteInt32(propertyValue4, dest);
		}
		string propertyValue5 = instance.Name;
		if (propertyValue5 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue5, dest);
		}
		string propertyValue6 = instance.InstanceID;
		if (propertyValue6 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue6, dest);
		}
		int propertyValue7 = instance._type;
		if (propertyValue7 == default(int))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
			ProtoWriter.WriteInt32(propertyValue7, dest);
		}
		string propertyValue8 = instance.UserName;
		if (propertyValue8 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue8, dest);
		}
		string propertyValue9 = instance.UserEmail;
		if (propertyValue9 == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue9, dest);
		}
	}
	/// <summary>
	/// Same merge pattern as the other readers: fields 1 to 9 each assign one member, and anything
	/// else is skipped.
	/// </summary>
	private static BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share Read(BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.ID = tmpProp;
					break;
				}
				case 2:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.RootPath = tmpProp;
					}
					break;
				}
				case 3:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.UserID = tmpProp;
					break;
				}
				case 4:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					int tmpProp = source.ReadInt32();
					instance._permissions = tmpProp;
					break;
				}
				case 5:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.Name = tmpProp;
					}
					break;
				}
				case 6:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						// InstanceID is stored as the received text; no Guid parsing happens on
						// this path.
						instance.InstanceID = tmpProp;
					}
					break;
				}
				case 7:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					int tmpProp = source.ReadInt32();
					instance._type = tmpProp;
					break;
				}
				case 8:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.UserName = tmpProp;
					}
					break;
				}
				case 9:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.UserEmail = tmpProp;
					}
					break;
				}
				default:
				{
					if (instance == null)
					{
						BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share tmp = new BaseServer.TransportObjects.TL.TransportObjects.FilesFolders.Share();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
	/// <summary>
	/// Writes RequestSign as field 2 and SendingInstanceID as field 10, leaving numbers 1 and 3 to
	/// 9 unused; both tags still fit in one byte, since (10 &lt;&lt; 3) | 2 = 82 is below 128.
	/// </summary>
	private static void Write(SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken), instance.GetType());
		}
		string propertyValue = instance.RequestSign;
		if (propertyValue == null)
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			ProtoWriter.WriteString(propertyValue, dest);
		}
		Guid propertyValue2 = instance.SendingInstanceID;
		if (propertyValue2 == default(Guid))
		{
		}
		else
		{
			ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, dest);
			BclHelpers.WriteGuid(propertyValue2, dest);
		}
	}
	/// <summary>
	/// Accepts fields 2 and 10 only; any other number, including those in between, is skipped.
	/// </summary>
	private static SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken Read(SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 2:
				{
					if (instance == null)
					{
						SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken tmp = new SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					string tmpProp = source.ReadString();
					if(tmpProp != null)
					{
						instance.RequestSign = tmpProp;
					}
					break;
				}
				// This case number must match the writer's field 10; changing only one side sends
				// SendingInstanceID to the default branch, where it is skipped and lost.
				case 10:
				{
					if (instance == null)
					{
						SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken tmp = new SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					Guid tmpProp = BclHelpers.ReadGuid(source);
					instance.SendingInstanceID = tmpProp;
					break;
				}
				default:
				{
					if (instance == null)
					{
						SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken tmp = new SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken();
						ProtoReader.NoteObject(tmp, source);
						instance = tmp;
					}
					source.SkipField();
					break;
				}
			}
		}
		if (instance == null)
		{
			SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken tmp = new SharedClasses.RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken();
			ProtoReader.NoteObject(tmp, source);
			instance = tmp;
		}
		return instance;
	}
}
