using System;

namespace BaseServer.TransportObjects.Operations.Transfers
{
    [Flags]
    public enum FileOpState
    {
        None = 0,
        STARTING = 1,
        RUNNING = 2,
        CANCELLED = 3,
        TIMEOUT = 4,

        WAITING_FOR_OVERWRITE_DIR = 10,
        WAITING_FOR_OVERWRITE_FILE = 11,

        WAITING_FOR_OVERWRITE_PROTECTED_FILE = 12,
        WAITING_FOR_OVERWRITE_PROTECTED_DIR = 13,

        WAITING_FOR_OVERWRITE_SYSTEM_FILE = 14,
        WAITING_FOR_OVERWRITE_SYSTEM_DIR = 15,

        WAITING_FOR_OVERWRITE_HIDDEN_FILE = 16,
        WAITING_FOR_OVERWRITE_HIDDEN_DIR = 17,

        WAITING_FOR_CONTINUE = 20,

        DONE = 100
    }
}
