/*
 * Signed request in which an instance submits a RemoteInstanceAccessToken as a third-party token,
 * together with a target path and the ID of a sending instance, and receives a
 * VerifiedAuthenticationToken plus a list of destination paths.
 */
using System;
using System.Collections.Generic;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [ServiceStack.Route("/api/root/userv1/verifythirdpartyaccesstoken", "POST")]
    [System.Runtime.Serialization.DataContract]
    public class RemoteThirdPartyTokenVerificationRequest : BaseSignedRootRequest,
                                                            ServiceStack.IReturn<RemoteThirdPartyTokenVerificationResponse>
    {
        public RemoteThirdPartyTokenVerificationRequest()
        {
        }

        /// <summary>
        /// Parameter order differs from the other signed requests: the token comes first and the
        /// caller's own ID and OwnInstanceSecret come last, though they still go to the base
        /// constructor.
        /// </summary>
        public RemoteThirdPartyTokenVerificationRequest(RemoteInstanceAccessToken tokenToVerify,
                                        string targetPath, Guid sendingInstanceID,
                                        Guid ownInstanceID, string ownInstanceSecret)
            :base(ownInstanceID, ownInstanceSecret)
        {
            ThirdPartyAccessTokenToVerify = tokenToVerify;
            TargetPath = targetPath;
            // SendingInstanceID is kept apart from OwnInstanceID in the base class, so the two can
            // differ.
            SendingInstanceID = sendingInstanceID;
        }

        [System.Runtime.Serialization.DataMember]
        public RemoteInstanceAccessToken ThirdPartyAccessTokenToVerify { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TargetPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid SendingInstanceID { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RemoteThirdPartyTokenVerificationResponse : BaseRestResponse
    {
        public RemoteThirdPartyTokenVerificationResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public VerifiedAuthenticationToken VerifiedAuthenticationToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<string> DestinationPaths { get; set; }
    }
}
