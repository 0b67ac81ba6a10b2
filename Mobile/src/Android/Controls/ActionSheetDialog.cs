/*
 * Shows a titled list of options in an alert dialog and yields the chosen option. The dialog
 * cannot be closed without a choice.
 */
using System.Threading.Tasks;
using Android.App;
using Mobile.MobileDependencyServices;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
    class ActionSheetDialog : IActionSheetDialog
    {
        public Task<string> DisplayActionSheetAsync(string title, string[] options)
        {
            var tcs = new TaskCompletionSource<string>();

            Device.BeginInvokeOnMainThread(() =>
            {
                new AlertDialog.Builder(Forms.Context)
                    .SetTitle(title)
                    .SetItems(options, (sender, e) => tcs.TrySetResult(options[e.Which]))
                    .SetCancelable(false)
                    .Create()
                    .Show();
            });

            return tcs.Task;
        }
    }
}
