/*
 * A GET request under /root/unittestv1 whose only field is the master unit-test token string,
 * answered with a BaseRestResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SharedClasses.RestTransportObjects.APIv1;

namespace SharedClasses.RestTransportObjects.APIv1.UnitTest
{
    [Serializable]
    [RootRoute("/root/unittestv1/testfastspring", "GET")]
    [DataContract]
    public class TestFastspringConnectivityRequest : IReturn<BaseRestResponse>
    {
        [DataMember]
        public string MasterUnittestToken { get; set;}
    }
}
