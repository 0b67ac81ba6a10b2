/*
 * Asks the root API by POST for a user's dock item. The user is identified only by the verified
 * authentication token, and the reply is read as a RequestUserDockItemResponse.
 */
using System;
using System.Runtime.Serialization;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using ServiceStack;

namespace SharedClasses.RestTransportObjects.APIv1.Marketing
{
    [Serializable]
    [RootRoute("/root/userv1/getdockitem", "POST")]
    [DataContract]
    public class GetUserDockItemRequest : IReturn<RequestUserDockItemResponse>
    {
        /// <summary>
        /// This constructor sets nothing, so AuthToken stays null until it is assigned.
        /// </summary>
        public GetUserDockItemRequest()
        {
           
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken { get; set; }
        
    }
}
