/*
 * PDF control whose only member is a readable, settable file name.
 */
namespace MobileInterfaces.Controls
{
    public interface IPdfControl
    {
        string FileName { get; set; }
    }
}
