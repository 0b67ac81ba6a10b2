/*
 * Empty marker interface for an audio file view, with no members.
 */
namespace MobileInterfaces
{
    public interface IAudioFileView
    {
    }
}
