/*
 * Bit flags, each a power of two so that several can be combined. None is zero.
 */
using System;

namespace BaseServer.Core.SAL
{
    [Flags]
    internal enum FileOpFlag
    {
        None = 0,
        SkipAll = 1,
        OverwriteAll = 2,
        RenameAll = 4,
        MergeAll = 8,
        ContinueAll = 16,
    }
}
