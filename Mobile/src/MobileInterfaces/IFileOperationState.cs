/*
 * State of a file operation: running and error flags, numeric progress, and title, detail and
 * percentage texts.
 */
namespace MobileInterfaces
{
    public interface IFileOperationState
    {
        bool HasErrorOccured { get; set; }
        double Progress { get; }
        string Title { get; }
        string Detail { get; }
        string PercentComplete { get; }
        bool IsRunning { get; }
    }
}
