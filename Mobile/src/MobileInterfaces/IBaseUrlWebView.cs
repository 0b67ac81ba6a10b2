/*
 * Web view contract: a source to show, a background colour, and a settable OnFinishedLoading
 * action.
 */
using System;
using Xamarin.Forms;

namespace MobileInterfaces
{
    public interface IBaseUrlWebView
    {
        Action OnFinishedLoading { get; set; }
        ICustomWebViewSource Source { get; set; }
        Color BackgroundColor { get; set; }
    }
}
