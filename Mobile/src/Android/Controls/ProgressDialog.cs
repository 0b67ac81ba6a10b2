/*
 * Shows, updates and hides one CustomProgressDialog at a time, always doing the UI work inside
 * GuiThread.ExecuteCustomAction. Each Show method replaces dlg with a new non-cancelable dialog.
 * The cancelable variants hand onCancel to that dialog and register the dialog itself as the
 * Cancel button's listener. SetProgress and HideDialog act on whatever dlg holds when their queued
 * action runs, so a Show call should come first. Dispose releases the current dialog.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Mobile.Helper;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
	public sealed class ProgressDialog : IProgressDialog
	{
		/// <summary>
		/// Replaced by every Show call; SetProgress, HideDialog and Dispose act only on the current
		/// one.
		/// </summary>
		CustomProgressDialog dlg;
		bool disposed;


		public ProgressDialog()
		{
		}

		public void ShowIndeterminateProgressDialog(string title)
		{
			GuiThread.ExecuteCustomAction(() =>
				{
					dlg = new CustomProgressDialog();
					dlg.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
					dlg.SetMessage(title);
					// Back-key presses and outside touches cannot close it; HideDialog or a button
					// must.
					dlg.SetCancelable(false);
					dlg.Show();
				});
		}

		public void SetProgress(float progress)
		{
			GuiThread.ExecuteCustomAction(() =>
				{
					// Formats the raw value in the current culture with no scaling, so 42.5 shows
					// as "42.5 %" and callers must pass a percentage.
					dlg.SetMessage($"{progress} %");
				});
		}

		public void ShowIndeterminateProgressDialog()
		{
			ShowIndeterminateProgressDialog(TranslationGetter.Get("Stand by..."));
		}

		public void ShowCancelableProgressDialog(string title, string message, Action onCancel)
		{
			GuiThread.ExecuteCustomAction(() =>
				{
					dlg = new CustomProgressDialog(onCancel);
					dlg.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
					// dlg itself is the click listener, so the button reaches the
					// CustomProgressDialog that was built with onCancel.
					dlg.SetButton((int)DialogButtonType.Negative, TranslationGetter.Get("Cancel"), dlg);
					dlg.SetTitle(title);
					dlg.SetMessage(message);
					dlg.SetCancelable(false);
					dlg.Show();
				});
		}

		public void ShowIndeterminateCancelableProgressDialog(string title, string message, Action onCancel)
		{
			GuiThread.ExecuteCustomAction(() =>
				{
					dlg = new CustomProgressDialog(onCancel);
					dlg.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
					dlg.SetButton((int)DialogButtonType.Negative, TranslationGetter.Get("Cancel"), dlg);
					dlg.SetTitle(title);
					dlg.SetMessage(message);
					dlg.SetCancelable(false);
					dlg.Show();
				});
		}

		public void HideDialog()
		{
			GuiThread.ExecuteCustomAction(() =>
				{
					// Covers HideDialog being called before any Show action has run.
					if (dlg != null)
					{
						dlg.Dismiss();
					}
				});
		}

		void Dispose(bool disposing)
		{
			if (!disposed)
			{
				disposed = true;
				if (disposing)
				{
					if (dlg != null)
					{
						dlg.Dispose();
						dlg = null;
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
