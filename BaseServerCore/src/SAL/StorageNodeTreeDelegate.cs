/*
 * A callback that receives a Stopwatch and the current StorageNode and returns a bool.
 */
using System.Diagnostics;

namespace BaseServer.Core.SAL
{
    public delegate bool StorageNodeTreeDelegate(Stopwatch stopWatch, StorageNode currentNode);
}
