using System;

namespace BaseServer.TransportObjects.Operations.Transfers
{
    // The app reads the server's states under its own names, added below as aliases: the four
    // conflicts of a kind all get the same prompt there, so pairing within a kind changes nothing.
    [Flags]
    public enum FileOpState
    {
        None = 0,
        STARTING = 1,
        Started = STARTING,
        Initializing = STARTING,
        RUNNING = 2,
        Running = RUNNING,
        InProgress = RUNNING,
        CANCELLED = 3,
        Cancelled = CANCELLED,
        Canceled = CANCELLED,
        // The state a cancel by the user sets, which a running copy or move checks to stop.
        Deleting = CANCELLED,
        TIMEOUT = 4,
        Aborted = TIMEOUT,
        TimedOut = TIMEOUT,
        Error = 6,
        Invalid = 7,
        RequestProcessed = 8,

        WAITING_FOR_OVERWRITE_DIR = 10,
        ConflictDirectoryExists = WAITING_FOR_OVERWRITE_DIR,
        DirectoryAlreadyExists = WAITING_FOR_OVERWRITE_DIR,
        WAITING_FOR_OVERWRITE_FILE = 11,
        ConflictFileExists = WAITING_FOR_OVERWRITE_FILE,
        FileAlreadyExists = WAITING_FOR_OVERWRITE_FILE,

        WAITING_FOR_OVERWRITE_PROTECTED_FILE = 12,
        ConflictFileExistsWriteProtected = WAITING_FOR_OVERWRITE_PROTECTED_FILE,
        ReadOnlyError = WAITING_FOR_OVERWRITE_PROTECTED_FILE,
        WAITING_FOR_OVERWRITE_PROTECTED_DIR = 13,
        ConflictDirectoryExistsWriteProtected = WAITING_FOR_OVERWRITE_PROTECTED_DIR,
        DirectoryReadOnlyError = WAITING_FOR_OVERWRITE_PROTECTED_DIR,

        WAITING_FOR_OVERWRITE_SYSTEM_FILE = 14,
        ConflictFileExistsSystem = WAITING_FOR_OVERWRITE_SYSTEM_FILE,
        FileIsLockedError = WAITING_FOR_OVERWRITE_SYSTEM_FILE,
        WAITING_FOR_OVERWRITE_SYSTEM_DIR = 15,
        ConflictDirectoryExistsSystem = WAITING_FOR_OVERWRITE_SYSTEM_DIR,
        DirectoryIsLockedError = WAITING_FOR_OVERWRITE_SYSTEM_DIR,

        WAITING_FOR_OVERWRITE_HIDDEN_FILE = 16,
        ConflictFileExistsHidden = WAITING_FOR_OVERWRITE_HIDDEN_FILE,
        IOError = WAITING_FOR_OVERWRITE_HIDDEN_FILE,
        WAITING_FOR_OVERWRITE_HIDDEN_DIR = 17,
        ConflictDirectoryExistsHidden = WAITING_FOR_OVERWRITE_HIDDEN_DIR,
        DirectoryIOError = WAITING_FOR_OVERWRITE_HIDDEN_DIR,

        WAITING_FOR_CONTINUE = 20,
        ClientActionRequired = WAITING_FOR_CONTINUE,
        NodeExistsError = WAITING_FOR_CONTINUE,

        DONE = 100,
        Done = DONE,
        Completed = DONE
    }
}
