using System;

namespace SharedClasses.Defines
{
    /// <summary>
    /// What a user may do with a node. Stored as a number in the shares table and sent over TL.
    /// </summary>
    [Flags]
    public enum StorageAccessPermissions
    {
        None = 0,
        NONE = None,
        NoPermission = None,

        Read = 1,
        READ = Read,
        SA_PERM_READ = Read,
        ReadAccess = Read,
        ReadItems = Read,
        List = Read,
        CopyOnly = Read,

        Write = 2,
        WRITE = Write,
        Modify = Write,
        SA_PERM_MODIFY = Write,
        WriteAccess = Write,
        WriteItems = Write,
        WriteContents = Write,
        CREATE = Write,
        DeleteItems = Write,

        Share = 4,
        SA_PERM_SHARE = Share,
        ChangePerm = Share,

        All = Read | Write | Share,
        AllAccess = All,
        Full = All
    }
}
