using ProtoBuf;

namespace BaseServer.TransportObjects.System
{
  /// <summary>
  /// Used to return the base server version.
  /// </summary>
  public class ApplicationVersionRequest : BaseSystemObject, ITransportObject
  {
  }
}
