using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DeviceSettingsResponse : BaseRestResponse
    {
        public DeviceSettingsResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string InstanceName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool InstanceHiddenWhenOffline { get; set; }
    }
}
