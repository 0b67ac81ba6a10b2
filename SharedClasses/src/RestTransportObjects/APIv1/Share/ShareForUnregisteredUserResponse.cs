/*
 * A response describing one share: e-mail, share name, and Guids for the share, instance, creator
 * and assignee, plus an Expired flag.
 */
using System;
using System.Runtime.Serialization;
using SharedClasses.RestTransportObjects.APIv1.Share;

namespace SharedClasses.RestTransportObjects.APIv1.Share
{
    [Serializable]
    [DataContract]
    public class ShareForUnregisteredUserResponse : BaseRestResponse
    {
     
        public ShareForUnregisteredUserResponse ()
        {
        }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string ShareName { get; set; }

        [DataMember]
        public Guid ShareId { get; set; }

        [DataMember]
        public Guid InstanceId { get; set; }

        [DataMember]
        public Guid CreatedByUserId { get; set; }

        [DataMember]
        public bool Expired { get; set; }

        /// <summary>
        /// None of the Guid fields is nullable, so an unset one arrives as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid AssignedTo { get; set; }
    }

}
