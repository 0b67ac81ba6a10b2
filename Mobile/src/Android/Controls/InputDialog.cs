/*
 * Shows an Android alert dialog with a single text field and lets a caller await the entered text
 * without blocking its own thread. ShowDialog builds the dialog, keeps the EditText and queues
 * creation and display on the GUI thread. It returns the same instance so WaitForInputAsync can be
 * chained. WaitForInputAsync blocks a thread-pool thread on closeEvent until an OK or Cancel click
 * stores result and signals the event, or the dialog is cancelled (back key, tap outside). ShowDialog
 * must run before waiting, because only its handlers set the event.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Helper;


namespace Mobile.Android.Controls
{
	class InputDialog : IInputDialog
	{
		bool disposed;
		/// <summary>
		/// Starts unsignaled and is set by either button handler or a cancel; being manual-reset, it
		/// stays set after the first click.
		/// </summary>
		System.Threading.ManualResetEvent closeEvent = new System.Threading.ManualResetEvent(false);
		EditText input;
		string result;


		public InputDialog()
		{
		}

		void Dispose(bool disposing)
		{
			if (!disposed)
			{
				disposed = true;
				if (disposing)
				{
					if (closeEvent != null)
					{
						closeEvent.Dispose();
						closeEvent = null;
					}
					if (input != null)
					{
						input.Dispose();
						input = null;
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IInputDialog ShowDialog(string title, bool secure)
		{
			return ShowDialog(title, TranslationGetter.Get("OK"), TranslationGetter.Get("Cancel"), string.Empty, secure);
		}

		public IInputDialog ShowDialog(string title, string okText, string cancelText, bool secure)
		{
			return ShowDialog(title, okText, cancelText, string.Empty, secure);
		}

		public IInputDialog ShowDialog(string title, string okText, string cancelText, string placeholder, bool secure)
		{
			var builder = new global::Android.App.AlertDialog.Builder(Forms.Context, Resource.Style.DialogTheme);
			builder.SetTitle(title);
			input = new EditText(Forms.Context);
			input.InputType = InputTypes.ClassText;
			if (secure)
			{
				input.InputType |= InputTypes.TextVariationPassword;
			}
			// The placeholder becomes the field's initial editable text, so pressing OK without
			// editing returns it unchanged.
			input.Text = placeholder;
			builder.SetView(input);


			builder.SetPositiveButton(okText, OkClicked);
			builder.SetNegativeButton(cancelText, CancelClicked);
			// Only creation and display go through GuiThread; the builder and EditText above are
			// made on the calling thread.
			GuiThread.ExecuteCustomAction(() =>
				{
					var dlg = builder.Create();
					dlg.CancelEvent += (s, e) =>
					{
						result = null;
						closeEvent.Set();
					};
					dlg.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
					dlg.Show();
				});
			return this;
		}

		public async Task<string> WaitForInputAsync()
		{
			// The blocking wait runs on the thread pool, so the awaiting caller's thread is not
			// held.
			return await Task.Run(() => WaitForInput());
		}

		string WaitForInput()
		{
			closeEvent.WaitOne();
			return result;
		}

		void OkClicked(object sender, DialogClickEventArgs args)
		{
			// Stored before Set, so the released waiting thread reads this text.
			result = input.Text;
			closeEvent.Set();
		}

		void CancelClicked(object sender, DialogClickEventArgs args)
		{
			// Null tells Cancel apart from OK with an empty field, which yields an empty string.
			result = null;
			closeEvent.Set();
		}
	}
}
