/*
 * Callbacks for received bytes, passed with their length, and for a disconnect, passed with a
 * reason.
 */
namespace BaseServer.Core.TL.Tcp
{
    internal interface IAbstractSocketObserver
    {
        void DataReceived(byte[] data, int length);

        void OnDisconnect(string reason);
    }
}
