/*
 * Describes one server instance for a client: its identity, name, owner, online and wake state,
 * owner flags, server version and operating system.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;

namespace BaseServer.TransportObjects.Instances
{
    [ProtoContract]
    public class InstanceInfo
    {
        public InstanceInfo()
        {
        }


        [ProtoMember(1)]
        public Guid InstanceID { get; set; }

        [ProtoMember(2)]
        public String Name { get; set; }

        [ProtoMember(3)]
        public String OwnerName { get; set; }

        [ProtoMember(4)]
        public bool IsOnline { get; set; }

        [ProtoMember(5)]
        public bool IsMyInstance { get; set; }

        /// <summary>
        /// OSType travels as its integer value under tag 6. The OS property converts to and from
        /// it, so both ends must agree on the numeric values of OSType.
        /// </summary>
        [ProtoMember(6)]
        public int _os { get; set; }
        [ProtoIgnore]
        public OSType OS
        {
            get
            {
                try
                {
                    return (OSType)_os;
                }
                catch (InvalidCastException e)
                {
                    return OSType.OFFLINE;
                }
            }
            set
            {
                _os = (int)value;
            }
        }

        [ProtoMember(7)]
        public bool IsWakeable { get; set; }

        /// <summary>
        /// Because this is nullable, an unset value is not written, and the receiver can tell it
        /// apart from false.
        /// </summary>
        [ProtoMember(8)]
        public bool? TemporaryOwner { get; set; }

        [ProtoMember(9)]
        public string BaseServerVersion { get; set; }
    }
}
