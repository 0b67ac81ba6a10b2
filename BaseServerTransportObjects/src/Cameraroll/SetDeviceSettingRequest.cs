/*
 * Authenticated protobuf request carrying a target instance Guid and a DeviceSetting; only the int
 * _setting travels on the wire, and the Setting property converts to and from it.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Cameraroll
{
    [ProtoContract]
    public class SetDeviceSettingRequest : BaseAuthenticatedRequest
    {
        public SetDeviceSettingRequest()
        {
        }

        public SetDeviceSettingRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId, DeviceSetting setting)
            : base(remoteInstanceAccessToken)
        {
            InstanceID = targetInstanceId;
            Setting = setting;
        }

        [ProtoMember(1)]
        public Guid InstanceID { get; set; }

        [ProtoMember(2)]
        public int _setting { get; set; }

        [ProtoIgnore]
        public DeviceSetting Setting
        {
            get
            {
                try
                {
                    // Only values defined in DeviceSetting come back as themselves; an int with no
                    // matching member, such as one outside the enum's range, reads as
                    // SETTING_NOT_SET.
                    return Enum.IsDefined(typeof(DeviceSetting), (DeviceSetting)_setting) ? (DeviceSetting)_setting : DeviceSetting.SETTING_NOT_SET;
                }
                catch (InvalidCastException)
                {
                    return DeviceSetting.SETTING_NOT_SET;
                }
            }
            // Stores the enum's underlying int without any check.
            set { _setting = (int)value; }
        }
    }
}
