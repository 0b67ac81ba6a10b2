namespace MobileInterfaces
{
    /// <summary>
    /// Marks what a web view can show: a file, an address or a string of HTML.
    /// </summary>
    public interface ICustomWebViewSource
    {
    }
}
