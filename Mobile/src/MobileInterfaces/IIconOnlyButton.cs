/*
 * SetProperties sets icon file, text and command and returns the button, so the call chains;
 * callers add View to their layouts.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace MobileInterfaces
{
    public interface IIconOnlyButton
    {
        IIconOnlyButton SetProperties(string iconFile, string text, ICommand command);
        ImageSource ImageSource { get; }
        string Text { get; }
        ICommand Command { get; }
        View View { get; }
    }
}
