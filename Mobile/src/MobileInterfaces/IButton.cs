/*
 * Exposes only whether the button is enabled, as a read-only flag.
 */
namespace MobileInterfaces
{
    public interface IButton
    {
        bool IsEnabled { get; }
    }
}
