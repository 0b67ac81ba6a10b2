/*
 * Push notification stating whether the instance with a given Guid is online. It is marked for
 * DataContract and protobuf, so either serializer carries both fields.
 */
using System;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BaseServer.TransportObjects.SystemNotifications
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class InstanceConnectionStateChangedPushMsg : BaseSystemNotification
    {
        public InstanceConnectionStateChangedPushMsg() { }

        [DataMember]
        [ProtoMember(1)]
        public Guid InstanceID { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public bool IsOnline { get; set; }
    }
}
