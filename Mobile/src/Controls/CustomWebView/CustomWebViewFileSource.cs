/*
 * Describes web view content identified by a file name rather than a URL.
 */
using MobileInterfaces;

namespace Mobile.Controls.CustomWebView
{
	internal class CustomWebViewFileSource : ICustomWebViewSource
	{
		public string Filename { get; set; }
	}
}
