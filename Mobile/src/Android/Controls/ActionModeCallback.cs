/*
 * Handles a support-library contextual action mode: creation completes the supplied task with the
 * mode, and destruction switches the given collection out of selection mode.
 */
using System;
using System.Threading.Tasks;
using Android.Support.V7.View;
using Android.Support.V7.View.Menu;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Views;
using SharedClasses;
using Mobile.ViewModels;
using ActionMode = Android.Support.V7.View.ActionMode;

namespace Mobile.Android.Controls
{
	class ActionModeCallback : Java.Lang.Object, ActionMode.ICallback
	{
		private TaskCompletionSource<ActionMode> tcs;
		private SelectableCollection items;
		private bool destroyed = false;

		public ActionModeCallback (SelectableCollection items, TaskCompletionSource<ActionMode> tcs)
		{
			this.tcs = tcs;
			this.items = items;
		}

		#region ICallback implementation
		public bool OnActionItemClicked (ActionMode mode, IMenuItem item)
		{
			Logging.LogDebug ("OnActionItemClicked");
			return true;
		}

		public bool OnCreateActionMode (ActionMode mode, IMenu menu)
		{
			Logging.LogDebug ("OnCreateActionMode");
			// Hands the new mode to whoever awaits the task; SetResult throws if the task is
			// already completed, so each callback serves one mode.
			tcs.SetResult (mode);
			return true;
		}

		public void OnDestroyActionMode (ActionMode mode)
		{
			// The flag makes the selection reset run at most once, even if destruction is reported
			// again.
			if (!destroyed) {
				destroyed = true;
				Logging.LogDebug ("OnDestroyActionMode");
				items.SetSelectionMode (false);
			}
		}

		public bool OnPrepareActionMode (ActionMode mode, IMenu menu)
		{
			Logging.LogDebug ("OnPrepareActionMode");
			return true;
		}
		#endregion

	}
}
