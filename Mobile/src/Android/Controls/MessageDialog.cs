/*
 * Shows a titled message in an alert dialog with one OK button; the call returns at once.
 */
using Android.App;
using Mobile.MobileDependencyServices;
using SharedClasses.Properties;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
    class MessageDialog : IMessageDialog
    {
        public void Display(string title, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                new AlertDialog.Builder(Forms.Context)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton(TranslationGetter.Get("OK"), (sender, e) => { })
                    .Create()
                    .Show();
            });
        }
    }
}
