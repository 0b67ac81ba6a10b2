/*
 * Response carrying one DeviceSetting, sent as the int _setting while the Setting property casts
 * between the int and the enum.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseDeviceSetting : TLAPIResponse
    {
        /// <summary>
        /// A response built this way hands SUCCESS and a null message to the base before any fields
        /// are filled.
        /// </summary>
        public TLAPIResponseDeviceSetting()
            : base(SharedClasses.Defines.TLAPIResult.SUCCESS, null)
        { }

        public TLAPIResponseDeviceSetting(SharedClasses.Defines.TLAPIResult result, SharedClasses.Defines.DeviceSetting setting)
            : base(result)
        {
            Setting = setting;
        }


         [ProtoMember(1)]
        public int _setting { get; set; }

        [ProtoIgnore]
         public SharedClasses.Defines.DeviceSetting Setting
        {
            get
            {
                try
                {
                    // Unlike the request's getter, this does no defined-value check, so any stored
                    // int comes back as that enum value.
                    return (SharedClasses.Defines.DeviceSetting)_setting;
                }
                catch (InvalidCastException)
                {
                    return SharedClasses.Defines.DeviceSetting.SETTING_NOT_SET;
                }
            }
            set { _setting= (int)value; }
        }
    }
}
