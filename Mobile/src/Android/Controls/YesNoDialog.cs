/*
 * Shows a two-button Android alert dialog and turns the user's choice into an awaitable bool. The
 * builder is configured on the calling thread, while the dialog is created and shown through the
 * resolved IUIThread service. Each button handler completes the TaskCompletionSource that the
 * method awaits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Mobile.MobileDependencyServices;
using SharedClasses.Entities;
using SharedClasses.DependencyResolver;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.App;

namespace Mobile.Android.Controls
{
  class YesNoDialog:IYesNoDialog, IDependencyService
  {
    async public Task<bool> YesNoDialogAsync(string title, string msg, string yesBn, string noBn)  
    {
      var tcs = new TaskCompletionSource<bool>();

      var builder = new AlertDialog.Builder(global::Android.App.Application.Context, Resource.Style.DialogTheme);
      builder.SetTitle(title);
      builder.SetMessage(msg);
      // Only the two buttons complete the task, so a dialog dismissed any other way would leave
      // the awaiting caller pending forever.
      builder.SetCancelable(false);
      builder.SetPositiveButton(yesBn, (s, e) => tcs.SetResult(true));
      builder.SetNegativeButton(noBn, (s, e) => tcs.SetResult(false));
      builder.SetIcon(Resource.Drawable.dialog_icon);

      Resolver.Resolve<IUIThread>().Invoke(() =>
      {
        var alert = builder.Create();
        alert.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
        alert.Window.SetType(WindowManagerTypes.SystemAlert);
        alert.Show();
      });

      return await tcs.Task;
    }
  }
}
