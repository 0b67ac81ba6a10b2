/*
 * Asks the root API by POST for a router host. It sends the caller's instance ID and whether a
 * debug router is wanted, and clients read the reply as a PrimaryRouterHostRestResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SharedClasses.RestTransportObjects.APIv1.Router
{
    /// <summary>
    ///     Transfer object sent to API to get a primary router server.
    /// </summary>
    [Serializable]
    [DataContract]
    [RootRoute("/root/routerv1/primaryrouterhost", "POST")]
    public class PrimaryRouterHostRequest : BaseUnsignedRootRequest, IReturn<PrimaryRouterHostRestResponse>
    {
        public PrimaryRouterHostRequest()
        {
            // Both constructors set this flag to true, so it is false only if someone assigns it
            // afterwards.
            PrimaryRouterConnection = true;
        }

        /// <summary>
        /// requestDebugRouter defaults to false, so new PrimaryRouterHostRequest(id) asks for a
        /// normal router.
        /// </summary>
        public PrimaryRouterHostRequest(Guid ownInstanceID, bool requestDebugRouter = false)
        {
            OwnInstanceID = ownInstanceID;
            PrimaryRouterConnection = true;
            RequestDebugRouter = requestDebugRouter;
        }

        [DataMember]
        public Guid OwnInstanceID { get; set; }

        [DataMember]
        public bool PrimaryRouterConnection { get; set; }

        [DataMember]
        public bool RequestDebugRouter { get; set; }
    }
}
