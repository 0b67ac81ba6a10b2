/*
 * Response holding a GlobalAuthenticationTokenPair, whose property carries no ProtoMember or
 * DataMember attribute.
 */
using SharedClasses.Authentication;
using SharedClasses.Defines;

namespace BaseServer.TransportObjects.Operations.UserRelated
{
    public class TLAPIRegisterUserResponse : TLAPIResponse
    {
        public TLAPIRegisterUserResponse() { }

        public GlobalAuthenticationTokenPair GlobalAuthTokenPair { get; set; }
    }
}
