/*
 * Unsigned POST to /userv1/authenticatebygloballogintoken that exchanges a global login token
 * string for an AuthenticateUserResponse on the instance given by InstanceIDToWorkOn.
 */
using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [RootRoute("/root/userv1/authenticatebygloballogintoken", "POST")]
    [DataContract]
    public class AuthenticateUserWithGlobalLoginTokenRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<AuthenticateUserResponse>
    {
        public AuthenticateUserWithGlobalLoginTokenRequest()
        {
        }

        [DataMember]
        public Guid InstanceIDToWorkOn { get; set; }
        [DataMember]
        public string GlobalLoginToken { get; set; }
    }
}
