/*
 * Anonymous request naming an instance to select, with a byte array and an optional
 * requesting-instance id.
 */
using System;
using ProtoBuf;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLSelectInstanceMessage : BaseAnonymousRequest
    {
        public TLSelectInstanceMessage() { }

        public TLSelectInstanceMessage(Guid instanceID, byte[] sessionKey, Guid requestingInstanceId)
        {
            InstanceID = instanceID;
            // The sessionKey argument is stored unchanged as EncryptedSessionKey, and no
            // encryption happens in this class.
            EncryptedSessionKey = sessionKey;
            RequestingInstanceID = requestingInstanceId;
        }

        [ProtoMember(2)]
        public Guid InstanceID { get; set; }

        [ProtoMember(3)]
        public byte[] EncryptedSessionKey { get; set; }

        /// <summary>
        /// Nullable, so an absent value deserializes as null rather than Guid.Empty. The
        /// three-argument constructor always supplies a value.
        /// </summary>
        [ProtoMember(4)]
        public Guid? RequestingInstanceID { get; set; }
    }
}
