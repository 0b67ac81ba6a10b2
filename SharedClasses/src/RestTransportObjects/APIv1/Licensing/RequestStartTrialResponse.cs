/*
 * The reply to StartTrialByUserIDRequest, as that request's IReturn type declares. It holds two
 * flags about the trial outcome and a browser instance token.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses.RestTransportObjects.APIv1.Licensing;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    public class RequestStartTrialResponse : BaseRestResponse
    {
        public RequestStartTrialResponse()
        {
        }

        /// <summary>
        /// Both flags default to false, and the token to null, when the sender leaves them unset.
        /// </summary>
        [DataMember]
        public bool NewTrialStarted { get; set; }

        [DataMember]
        public bool AlreadyHadTrial { get; set; }

        [DataMember]
        public string NewBrowserInstanceToken { get; set; }
    }
}
