/*
 * Carries a list of strings; callers use the enumerable property, while protobuf serializes only
 * the private list behind it.
 */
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
    public IEnumerable<String> StringList
    {
      get { return _stringList; }
      // Copies any sequence into a new list, so later changes to the caller's source don't reach
      // this object; null stays null.
      set { _stringList = value == null ? null : new List<String>(value); }
    }

    [ProtoMember(1, IsRequired = false)]
    private List<String> _stringList;
  }
}
