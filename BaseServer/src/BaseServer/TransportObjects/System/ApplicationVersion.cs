using System;
using ProtoBuf;

namespace BaseServer.TransportObjects.System
{
  /// <summary>
  /// Used to return the base server version.
  /// </summary>
  public class ApplicationVersion : BaseSystemObject, ITransportObject
  {
    /// <summary>
    /// Build number.
    /// </summary>
    [ProtoMember(1, IsRequired = false)]
    public int Build { get; set; }

    [ProtoMember(2, IsRequired = false)]
    public DateTime Date { get; set; }

    /// <summary>
    /// Version number.
    /// </summary>
    [ProtoMember(3, IsRequired = false)]
    public string Version { get; set; }

    /// <summary>
    /// List of the available urls
    /// </summary>
    /// <remarks>
    /// we are using an array instead of IEnumerable since the ProtoBuff serializer doesn't really support IEnum
    /// </remarks>
    [ProtoMember(4, IsRequired = false)]
    public string[] InstanceURLs { get; set; }
  }
}
