/*
 * A button that shows only an icon, drawn by IconOnlyButtonRenderer. Its text is shown on a long
 * press, and a tap runs its command.
 */
using System.Windows.Input;
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
    class IconOnlyButtonControl : View, IIconOnlyButtonControl, IIconOnlyButton
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(IconOnlyButtonControl), null);

        public IIconOnlyButton SetProperties(string iconFile, string text, ICommand command)
        {
            ImageSource = ImageSource.FromFile(iconFile);
            Text = text;
            Command = command;
            return this;
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            private set { SetValue(ImageSourceProperty, value); }
        }

        public string Text { get; private set; }

        public ICommand Command { get; private set; }

        public View View
        {
            get { return this; }
        }
    }
}
