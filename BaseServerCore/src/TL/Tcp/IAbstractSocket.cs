/*
 * A disposable socket with a Connected flag that can send a byte array or a ulong.
 */
using System;

namespace BaseServer.Core.TL.Tcp
{
    internal interface IAbstractSocket : IDisposable
    {
        bool Connected { get; }

        void Send(byte[] data);

        void Send(ulong data);
    }
}
