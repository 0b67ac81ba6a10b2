/*
 * Push notification carrying one user Guid at protobuf field 1, marked for both DataContract and
 * protobuf serialization.
 */
using System;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BaseServer.TransportObjects.SystemNotifications
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class InstanceShouldReloadPushMsg : BaseSystemNotification
    {
        public InstanceShouldReloadPushMsg() { }

        [ProtoMember(1)]
        [DataMember]
        public Guid UserID { get; set; }
    }
}
