/*
 * Holds a web content source, a load-finished callback and a background color behind the
 * IBaseUrlWebView interface, doing no loading itself.
 */
using System;
using MobileInterfaces;
using Xamarin.Forms;

namespace Mobile.Controls.CustomWebView
{
	class BaseUrlWebView : View, IBaseUrlWebView
	{
		ICustomWebViewSource _source;

		public BaseUrlWebView()
		{
		}

		public Action OnFinishedLoading { get; set; }

		public ICustomWebViewSource Source
		{
			get { return _source; }

			set
			{
				// Only a different reference raises a Source change.
				if (_source != value)
				{
					_source = value;
					OnPropertyChanged("Source");
				}
			}
		}

		Xamarin.Forms.Color IBaseUrlWebView.BackgroundColor
		{
			get { return BackgroundColor; }
			set { BackgroundColor = value; }
		}
	}
}
