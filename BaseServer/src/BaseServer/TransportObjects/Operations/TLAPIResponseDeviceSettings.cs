using ProtoBuf;

namespace BaseServer.TransportObjects.Operations
{
  public class TLAPIResponseDeviceSettings : ITransportObject
  {
    /// <summary>
    /// Gets and sets the device settings requested.
    /// </summary>
    [ProtoMember(1, IsRequired = false)]
    public string DeviceName { get; set; }

    [ProtoMember(2, IsRequired = false)]
    public int _photoIndexer { get; set; }

    [ProtoMember(3, IsRequired = false)]
    public bool HideInstance { get; set; }
  }
}
