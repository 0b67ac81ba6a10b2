/*
 * Text entry contract: colours for text, placeholder and background; write-only placeholder,
 * image, password mode, enablement and keyboard; readable text; a focus call; and a completion
 * event.
 */
using System;
using Xamarin.Forms;

namespace MobileInterfaces
{
    public interface IEntry
    {
        Color PlaceholderTextColor { get; set; }
        Color BackgroundColor { get; set; }
        Color TextColor { get; set; }
        string Placeholder { set; }
        ImageSource ImgSrc { set; }
        bool IsPassword { set; }
        bool IsEnabled { set; }
        Keyboard Keyboard { set; }
        string Text { get; }
        bool Focus();
        event EventHandler Completed;
    }
}
