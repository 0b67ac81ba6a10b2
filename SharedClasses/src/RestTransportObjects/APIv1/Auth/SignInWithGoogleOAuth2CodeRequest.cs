/*
 * Request body for signing in with a Google OAuth2 authorization code, sent by POST to
 * /authv1/googlesignin once RootRoute strips the /root prefix, and answered with
 * AuthenticateUserResponse.
 */
using System;
using SharedClasses.RestTransportObjects.APIv1.User;

namespace SharedClasses.RestTransportObjects.APIv1.Auth
{
    [Serializable]
    [RootRoute("/root/authv1/googlesignin", "POST")]
    [System.Runtime.Serialization.DataContract]
    public class SignInWithGoogleOAuth2CodeRequest : ServiceStack.IReturn<AuthenticateUserResponse>
    {
        public SignInWithGoogleOAuth2CodeRequest()
        {
        }

        /// <summary>
        /// Code, language and target instance are all it carries; no instance credentials are
        /// attached, as it derives from no base request class.
        /// </summary>
        public SignInWithGoogleOAuth2CodeRequest(string code, string language, Guid instanceID)
        {
            Code = code;
            Language = language;
            InstanceID = instanceID;
        }

        [System.Runtime.Serialization.DataMember]
        public string Code { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Language { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
    }
}
