/*
 * Describes web view content identified by a URL string rather than a file.
 */
using MobileInterfaces;
using Xamarin.Forms;


namespace Mobile.Controls.CustomWebView
{
	internal class CustomWebViewHttpSource : ICustomWebViewSource
	{
		public string Url { get; set; }
	}
}
