/*
 * Carries raw HTML text as a web view source through its settable Html property.
 */
namespace Mobile.Controls.CustomWebView
{
    using MobileInterfaces;

    class CustomWebViewStringSource : ICustomWebViewSource
    {
        public CustomWebViewStringSource()
        {
        }

        public string Html { get; set; }
    }
}
