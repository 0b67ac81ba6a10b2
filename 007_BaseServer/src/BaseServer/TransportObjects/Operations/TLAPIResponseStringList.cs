using System;
using ProtoBuf;
using System.Collections.Generic;
using BaseServer.TransportObjects.System;

namespace BaseServer.TransportObjects.Operations
{
  public class TLAPIResponseStringList : BaseSystemObject
  {
    /// <summary>
    /// Gets and sets String or comment.
    /// </summary>
    [ProtoMember(1, IsRequired = false)]
    public IEnumerable<String> StringList { get; set; }
  }
}
