using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class UserTransportObj
    {
        public UserTransportObj()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string UserName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Language { get; set; }
    }
}
