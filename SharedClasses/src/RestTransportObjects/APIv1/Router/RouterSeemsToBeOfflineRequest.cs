/*
 * Tells the root API by POST that a router host could not be reached. It sends the reporting
 * instance's ID, the host and the error message seen, and the reply is a plain BaseRestResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SharedClasses.RestTransportObjects.APIv1.Router
{
    /// <summary>
    ///     Transfer object sent to API to tell it that this router is not reachable.
    /// </summary>
    [Serializable]
    [RootRoute("/root/routerv1/routerseemstobeoffline", "POST")]
    [DataContract]
    public class RouterSeemsToBeOfflineRequest : BaseUnsignedRootRequest, IReturn<BaseRestResponse>
    {
        public RouterSeemsToBeOfflineRequest()
        {
        }

        /// <summary>
        /// The routerAddress parameter is stored in RouterHost, which is the name the receiver
        /// sees.
        /// </summary>
        public RouterSeemsToBeOfflineRequest(Guid ownInstanceID, string routerAddress, string exceptionMessage)
        {
            OwnInstanceID = ownInstanceID;
            RouterHost = routerAddress;
            ExceptionMessage = exceptionMessage;
        }

        [DataMember]
        public Guid OwnInstanceID { get; set; }

        [DataMember]
        public string RouterHost { get; set; }

        /// <summary>
        /// The message is stored exactly as the caller passes it, so null or empty text is
        /// possible.
        /// </summary>
        [DataMember] 
        public string ExceptionMessage { get; set; }
    }
}
