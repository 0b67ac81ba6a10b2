/*
 * Lists the shares of one shared folder in a multi-select list and lets the user remove selected
 * shares. Init builds the list view, and every other member dereferences listView, so Init must
 * run first. Init hands UpdateShares to listView.Init and routes pull-to-refresh to
 * ExecuteRefreshAsync, which calls ForceUpdate. UpdateShares fetches the shares through Session
 * and either fills the list in one batch or shows a message. It clears the refresh spinner on the
 * GUI thread through DidGetResponse. DeleteClicked confirms, removes the selected shares one by
 * one behind a progress dialog, then clears the selection and reloads.
 */
using System.Linq;
using System.Threading.Tasks;
using SharedClasses;
using SharedClasses.Defines;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using Mobile.Controls;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Extensions;
using Mobile.Views.Cells;

namespace Mobile.Views.Panes.MasterPanes
{
	internal class ShareListView : MasterPane, IOnPaneAppearingListener
	{
		/// <summary>
		/// Stays null until Init runs, so SelectableCollectionView returns null before that.
		/// </summary>
		MultiSelectListView listView;
		internal ShareListView (FolderFileNodeViewModel sharesFolder, ISession session) : base(sharesFolder, session)
		{

		}

		internal override ISelectableCollectionView SelectableCollectionView ()
		{
			return listView;
		}

		internal override void OnPaneDisappearing ()
		{
			base.OnPaneDisappearing ();
			this.listView.OnDisappearing ();
		}

		public async Task OnPaneAppearingAsync ()
		{
			// Task.Run calls the list's OnAppearing on a thread-pool thread, not the UI thread.
			await Task.Run (() => this.listView.OnAppearing ());
		}

		public override string Title {
			get {
				return TranslationGetter.Get ("Shares");
			}
		}
	
		async Task UpdateShares ()
		{
			var response = await Session.GetSharesAsync (SharesFolder.InstanceId);
			if (response != null) {
				// The spinner is cleared only when a response arrives. After a null response it
				// stays on until ExecuteRefreshAsync turns it off.
				GuiThread.ExecuteCustomAction (DidGetResponse);
			}

			if (response != null && response.Result == TLAPIResult.SUCCESS) { 
				listView.HideErrorMsg ();
				// A null or empty result list clears the old items before the empty-state message
				// is shown.
				if (response.ResultList != null && response.ResultList.Any ()) {
					listView.Items.BatchBeginCompleteList ();
					foreach (Share sf in response.ResultList) {
						var vm = new ShareViewModel (Session, sf);
						listView.Items.AddItem (vm);
					}
					listView.Items.BatchCommitItems ();
				} else {
					this.listView.Items.Clear ();
					this.listView.ShowMsg (TranslationGetter.Get ("There are no shared folders for this device"));
				}
			} else {
				// This branch also runs when the response is null, and that null is passed to
				// ShowMsg.
				listView.ShowMsg (response, TranslationGetter.Get ("Start the Raldelix app on this device to connect to it."));
			}
		}

		FolderFileNodeViewModel SharesFolder {
			get { 
				// The folder given to the constructor becomes ParentItem. The as-cast yields null
				// for any other type.
				return ParentItem as FolderFileNodeViewModel;
			}
		}

		#region MasterPanes implementation

		internal void Init ()
		{
			this.listView = new MultiSelectListView {
				ItemTemplate = new DataTemplate (() => new ShareListItemCell ()),
				RowHeight = DependencyResolver.Resolver.Resolve<IMetrics>().FourLineCellHeight
			};
			this.Content = this.listView;

			this.listView.Init (this.Session, this.UpdateShares, null, ToolbarControl.ToolbarButtonType.DeleteButton, null);

			this.listView.ItemsView.RefreshCommand = new Command(async ()=>{
				await ExecuteRefreshAsync ();
			});

			this.listView.ItemsView.IsPullToRefreshEnabled = true;
			// Set to true up front so the spinner shows until the first response clears it.
			this.listView.ItemsView.IsRefreshing = true;


			if (this.listView.Toolbar.DeleteButton != null) {
				this.listView.Toolbar.DeleteButton.Command = new Command (this.DeleteClicked);

				// A delegate is passed, not a value, so each UpdateButtons call checks the current
				// selection again.
				this.listView.Toolbar.DeleteButton.ShouldBeVisible = this.ShowDelete;
			}

			this.Content = this.listView;
			this.listView.Toolbar.UpdateButtons ();
			this.listView.Refreshing = RefreshMode.Once;
		}

		bool ShowDelete ()
		{
			return this.listView.Items.SelectedItems<ShareViewModel> ().Any ();
		}

		async void DeleteClicked ()
		{
			ShareViewModel[] selectedItems = this.listView.Items.SelectedItems<ShareViewModel> ();
			bool shouldDelete;
			// With one share selected the prompt names its user. Any other count uses the number:
			// 3 selected gives "Delete 3 shares?", and 0 gives "Delete 0 shares?".
			if (selectedItems.Count () == 1) {
				ShareViewModel sharedUser = selectedItems.FirstOrDefault ();
				shouldDelete = await this.listView.ParentView<Page> ().DisplayAlert (TranslationGetter.Get ("Are you sure?"), 
					string.Format (TranslationGetter.Get ("Delete share with {0}?"), sharedUser.HumanReadableUsername ()), 
					TranslationGetter.Get ("Delete"), 
					TranslationGetter.Get ("Cancel"));
			}
			else {
				shouldDelete = await this.listView.ParentView<Page> ().DisplayAlert (TranslationGetter.Get ("Are you sure?"), 
					string.Format (TranslationGetter.Get ("Delete {0} shares?"), selectedItems.Count ()), 
					TranslationGetter.Get ("OK"), 
					TranslationGetter.Get ("Cancel"));
			}

			if (shouldDelete) {
				var dialog = DependencyResolver.Resolver.Resolve<IProgressDialog>();
				dialog.ShowIndeterminateProgressDialog();
				var allDeletedSuccessfully = true;

				// The selection is read again after the prompt, and that copy decides what gets
				// deleted.
				var items = this.listView.Items.SelectedItems<ShareViewModel> ();
				for(int i = 0; i < items.Length; i++)
				{
					var deleteShareViewModel = items [i];
					var response = await this.Session.RemoveShareAsync (this.SharesFolder.InstanceId, deleteShareViewModel.ID);
			 		//only override true with false
					allDeletedSuccessfully = allDeletedSuccessfully && response != null && response.Result == TLAPIResult.SUCCESS;

					if (response != null && response.Result != TLAPIResult.SUCCESS && !string.IsNullOrEmpty (response.Message)) {
						DependencyResolver.Resolver.Resolve<IMessageDialog> ().Display (TranslationGetter.Get ("Error"), TranslationGetter.Get ("Deleting the share failed"));
					}						
				}
				this.listView.Items.SetSelectionMode (false);
				this.listView.Toolbar.UpdateButtons ();

				dialog.HideDialog();
			}
			// Runs even when the user cancels, so the list always reloads.
			await this.listView.ForceUpdate ();

		}

		internal async override Task ExecuteRefreshAsync ()
		{
			await this.listView.ForceUpdate ();
			// The spinner is turned off only after ForceUpdate has finished.
			this.listView.ItemsView.IsRefreshing = false;
		}
		#endregion

		void DidGetResponse ()
		{
			this.listView.ItemsView.IsRefreshing = false;
		}
	}
}
