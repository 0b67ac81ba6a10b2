/*
 * Carries a browser access token and a browser instance token together as two plain strings in one
 * DataContract object.
 */
using System;

namespace SharedClasses.Authentication
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GlobalAuthenticationTokenPair
    {
        public GlobalAuthenticationTokenPair()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string BrowserAccessToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string BrowserInstanceToken { get; set; }
    }
}
