/*
 * A progress dialog on the current activity. Built with an onCancel action, it serves as the
 * listener of its own Cancel button: a tap runs onCancel and closes the dialog.
 */
using System;
using Android.Content;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
	class CustomProgressDialog : global::Android.App.ProgressDialog, IDialogInterfaceOnClickListener
	{
		readonly Action onCancel;

		public CustomProgressDialog() : base(Forms.Context)
		{
		}

		public CustomProgressDialog(Action onCancel) : this()
		{
			this.onCancel = onCancel;
		}

		public void OnClick(IDialogInterface dialog, int which)
		{
			if (onCancel != null)
				onCancel();
			Dismiss();
		}
	}
}
