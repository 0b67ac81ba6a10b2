/*
 * A storage node backed by a real file, exposing its real path and its real parent directory.
 */
namespace BaseServer.Core.SAL
{
    public interface IPhysicalFileNode : IStorageNode
    {
        string RealPath { get; }

        string RealParentDirectory { get; }
    }
}
