/*
 * Tells whether a device, given either by id or by node path, is a demo device.
 */
using System;

namespace BaseServer.Core.Components
{
    public interface IDemoClient
    {
        bool IsDemoDevice(Guid checkID);
        bool IsDemoDevice(string nodePath);
    }
}
