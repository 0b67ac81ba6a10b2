/*
 * Defines the common state of an authentication token (type, user, instance, random part,
 * local-access flag and language), serialized by both DataContract and protobuf-net, and leaves
 * the text form to each subclass through StringRepresentation.
 */
using System;
using ProtoBuf;

namespace SharedClasses.Authentication
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [ProtoContract]
    [ProtoInclude(1, typeof(RestTransportObjects.APIv1.User.Token.RemoteInstanceAccessToken))]
    public abstract class BaseAuthenticationToken
    {
        #region constructors

        public BaseAuthenticationToken()
        {
        }

        /// <summary>
        /// Subclasses fix the token type and local-access flag here, then fill in the identity
        /// fields themselves.
        /// </summary>
        protected BaseAuthenticationToken(TokenType type, bool isLocalAccess)
        {
            Type = type;
            IsLocalAccess = isLocalAccess;
        }
        #endregion

        [ProtoMember(2)]
        [System.Runtime.Serialization.DataMember]
        public TokenType Type { get; set; }

        [ProtoMember(4)]
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }

        [ProtoMember(5)]
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }

        [ProtoMember(6)]
        [System.Runtime.Serialization.DataMember]
        public string RandomValue { get; set; }

        [ProtoMember(7)]
        [System.Runtime.Serialization.DataMember]
        public bool IsLocalAccess { get; set; }

        [ProtoMember(8)]
        [System.Runtime.Serialization.DataMember]
        public string UserLanguage { get; set; }
        
        /// <summary>
        /// Formats the token to its string form
        /// </summary>
        public abstract string StringRepresentation { get; }
    }
}
