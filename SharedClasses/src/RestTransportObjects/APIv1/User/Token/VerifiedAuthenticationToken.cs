/*
 * Holds the result of a token verification (user, instance, access-kind flags, random value,
 * license and language) and renders it back to underscore-joined text whose prefix depends only on
 * IsRemoteAccessToken.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class VerifiedAuthenticationToken
    {
        #region constructors

        public VerifiedAuthenticationToken()
        {
        }
        #endregion

        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public bool IsLocalAccess { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsRemoteAccessToken { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsThirdPartyToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ThirdPartySignature { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsGuest { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RandomValue { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Defines.LicenseType License { get; set; }

        private string userLanguage;

        /// <summary>
        /// Not a data member, so it is recomputed from the fields on each read rather than carried
        /// in serialized form; it is virtual so a subclass can change the format.
        /// </summary>
        public virtual string StringRepresentation
        {
            get
            {
                // IsLocalAccess, IsThirdPartyToken and IsGuest do not change the output; with an
                // 8-character RandomValue the IT form matches the layout BrowserInstanceToken
                // parses.
                if (IsRemoteAccessToken) //a remotely created browser instance token
                {
                    return string.Join("_", "RAT", UserID.ToString("N"), InstanceID.ToString("N"), RandomValue);
                }
                else // a locally created browser instance token
                {
                    return string.Join("_", "IT", UserID.ToString("N"), InstanceID.ToString("N"), RandomValue);
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember]
        public string UserLanguage
        {
            get { return userLanguage; }
            set { userLanguage = value; }
        }
    }
}
