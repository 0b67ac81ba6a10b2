using ProtoBuf;

namespace BaseServer.TransportObjects.Operations
{
  /// <summary>
  /// Used to set a new value for the settings passed in.
  /// </summary>
  public class TLAPIResponseDeviceSetting : ITransportObject
  {
    public enum DeviceSetting
    {
      deviceSettingsResponseOK = 0,
      deviceSettingsResponseErrorFailedToSaveSettings = 1,
      deviceSettingsResponseErrorNotFinished = 99,
    }

    /// <summary>
    /// Gets and sets the device settings requested.
    /// </summary>
    [ProtoMember(1, IsRequired = false)]
    public int _setting { get; set; }
  }
}
