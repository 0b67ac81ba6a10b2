/*
 * Anonymous request carrying only a share id at protobuf field 2. The parameterless constructor
 * leaves it as Guid.Empty until a caller sets it.
 */
using System;
using BaseServer.TransportObjects.Operations;
using ProtoBuf;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class UpdateUnassignedShareRequest : BaseAnonymousRequest
    {
        public UpdateUnassignedShareRequest()
        {
        }

        [ProtoMember(2)]
        public Guid ShareId { get; set; }
    }
}
