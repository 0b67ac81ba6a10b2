using System;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    /// <summary>
    /// A remote instance access token that a third instance passed on, with the path it was used
    /// for, so that the root server can check it against the paths it was issued for.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ThirdPartyInstanceAccessToken : RemoteInstanceAccessToken
    {
        public ThirdPartyInstanceAccessToken(RemoteInstanceAccessToken token, string targetPath, Guid sendingInstanceId)
        {
            Type = token.Type;
            UserID = token.UserID;
            InstanceID = token.InstanceID;
            RandomValue = token.RandomValue;
            IsLocalAccess = token.IsLocalAccess;
            UserLanguage = token.UserLanguage;
            RequestSign = token.RequestSign;
            SendingInstanceID = sendingInstanceId;
            TargetPath = targetPath;
        }

        [System.Runtime.Serialization.DataMember]
        public string TargetPath { get; set; }
    }
}
