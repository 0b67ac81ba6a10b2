/*
 * The reply to GetShareIdForGuestRequest, with ShareID as Guid.Empty when unset.
 */
using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Share
{
    [Serializable]
    [DataContract]
    public class ShareIdForGuestResponse : BaseRestResponse
    {
        public ShareIdForGuestResponse ()
        {
        }

        [DataMember]
        public Guid ShareID {get;set;}
    }
}
