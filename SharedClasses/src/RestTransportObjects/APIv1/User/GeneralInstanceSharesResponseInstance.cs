using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GeneralInstanceSharesResponseInstance
    {
        public GeneralInstanceSharesResponseInstance()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string CustomInstanceName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string OriginalInstanceName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Defines.OSType InstanceHostOS { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsOnline { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsWakeable { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime LastSeen { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string BaseServerVersion { get; set; }
        [System.Runtime.Serialization.DataMember]
        public UserTransportObj Owner { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string RouterAddress { get; set; }
    }
}
