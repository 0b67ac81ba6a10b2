/*
 * Event data carrying one 16-bit header ID, set by the internal constructor and publicly settable
 * afterwards.
 */
using System;

namespace BaseServer.Core.TL.Helper
{
    class ConfirmChunkWrittenEventArgs : EventArgs
    {
        internal ConfirmChunkWrittenEventArgs(UInt16 headerID)
        {
            HeaderID = headerID;
        }

        public UInt16 HeaderID { get; set; }
    }
}
