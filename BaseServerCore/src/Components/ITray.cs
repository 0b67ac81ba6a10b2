/*
 * Passes a single text message to the tray component.
 */
using SharedClasses.Components;

namespace BaseServer.Core.Components
{
    public interface ITray : IComponent
    {
        void TrayMessage(string message);
    }
}
