/*
 * Signed request by which an instance asks for an access token to a remote instance for a user,
 * passing its local access token as a string, a target path, destination paths and a third-party
 * instance ID; the response returns a RemoteInstanceAccessToken together with the remote
 * instance's RSA public key bytes.
 */
using System;
using System.Collections.Generic;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [ServiceStack.Route("/api/root/userv1/requestremoteinstanceaccesstoken", "POST")]
    public class RemoteInstanceTokenRequest : BaseSignedRootRequest, ServiceStack.IReturn<RemoteInstanceTokenResponse>
    {
        public RemoteInstanceTokenRequest()
        {
        }

        /// <summary>
        /// The base constructor stores the caller's own ID and OwnInstanceSecret before the
        /// remaining fields are assigned; the order among those assignments has no effect.
        /// </summary>
        public RemoteInstanceTokenRequest(Guid ownInstanceID, string ownInstanceSecret,
                                            Guid remoteInstanceID, Guid thirdPartyInstanceID,
                                            string localInstanceAccessToken, Guid userID,
                                            string targetPath, List<string> destinationPaths)
            :base(ownInstanceID, ownInstanceSecret)
        {
            RemoteInstanceID = remoteInstanceID;
            LocalInstanceAccessToken = localInstanceAccessToken;
            TargetPath = targetPath;
            UserID = userID;
            ThirdPartyInstanceID = thirdPartyInstanceID;
            DestinationPaths = destinationPaths;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid RemoteInstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid ThirdPartyInstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TargetPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string LocalInstanceAccessToken { get; set; }
        /// <summary>
        /// Keeps the list reference as passed in, and stays null when the parameterless constructor
        /// is used.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<string> DestinationPaths { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RemoteInstanceTokenResponse : BaseRestResponse
    {
        public RemoteInstanceTokenResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public RemoteInstanceAccessToken InstanceAccessToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public byte[] RemoteRSAPublicKey { get; set; }
    }
}
