/*
 * Sends tunnel data, given as a buffer and a separate length, or a TCP-closed message, each for
 * one tunnel connection id.
 */
namespace BaseServer.Core.TL.LocalRouter
{
    internal interface IClientEndpoint
    {
        bool SendTLDataMsg(uint tunnelConnectionId, byte[] data, int length);
        bool SendTCPConnectionClosedMsg(uint tunnelConnectionId);
    }
}
