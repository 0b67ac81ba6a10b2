/*
 * Response with a device name, a photo indexer DeviceSetting and a hide flag on protobuf fields 1
 * to 3; the setting crosses the wire as the int _photoIndexer behind the PhotoIndexer property.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseDeviceSettings : TLAPIResponse
    {
        /// <summary>
        /// Result-only constructor passes a null message and leaves the name null, _photoIndexer at
        /// 0 and HideInstance false.
        /// </summary>
        public TLAPIResponseDeviceSettings(SharedClasses.Defines.TLAPIResult result)
            : base(result, null)
        { }

        public TLAPIResponseDeviceSettings(SharedClasses.Defines.TLAPIResult result, string deviceName, DeviceSetting photoIndexer, bool hideInstance)
            : base(result)
        {
            DeviceName= deviceName;
            PhotoIndexer = photoIndexer;
            HideInstance= hideInstance;

        }

        //Parameterless constructor required for serialization
        public TLAPIResponseDeviceSettings()
        { }

         [ProtoMember(1)]
        public string DeviceName { get; set; }

        [ProtoMember(2)]
        public int _photoIndexer { get; set; }
        
        [ProtoIgnore]
        public DeviceSetting PhotoIndexer
        {
            get
            {
                try
                {
                    // Any stored int is cast without checking that the enum defines it.
                    return (DeviceSetting)_photoIndexer;
                }
                catch (InvalidCastException)
                {
                    return DeviceSetting.SETTING_NOT_SET;
                }
            }
            set { _photoIndexer = (int)value; }
        }

        [ProtoMember(3)]
        public bool HideInstance { get; set; }
    }
}
