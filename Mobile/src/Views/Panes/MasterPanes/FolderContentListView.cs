/*
 * Lists the children of one remote folder in a multi-select list and wires toolbar actions for
 * creating a folder, renaming an item and pasting copied or cut items. Init builds the list, hands
 * UpdateFolders to it as the loader, and attaches visibility checks and commands to the toolbar
 * buttons. Every successful change ends in ListView.ForceUpdate, so the list is reloaded from the
 * server rather than patched locally. On a failed load, UpdateFolders picks a hint from the result
 * code and the device's host OS and asks the session to wake the device. Clipboard state is read
 * from Session.GuiSession rather than held here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.Properties;
using BaseServer.TransportObjects.Operations;
using BaseServer.Enhancements;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Interfaces;
using Mobile.Controls;
using Mobile.Controls.Pages;
using Mobile.Helper;
using Mobile.UserSession;
using Mobile.ViewModels;
using Mobile.Views.Helper;
using Mobile.Views.Cells;
using Mobile.Pages;
using Mobile.Extensions;
using Mobile.Views.Custom;
using Mobile.MobileDependencyServices;
using Mobile.MobileDependencyServices.ContentPreviewer;

namespace Mobile.Views.Panes.MasterPanes
{
    // -------------------------------------------------------------------------------------------
    sealed class FolderContentListView : MasterPane, IOnPaneAppearingListener
    {
        // ---------------------------------------------------------------------------------------
        public FolderContentListView(FolderFileNodeViewModel parentFolder, ISession session)
            : base(parentFolder, session) { }

        // ---------------------------------------------------------------------------------------
        internal override ISelectableCollectionView SelectableCollectionView()
        {
            // The pane's selection handling goes through the multi-select list, which is null
            // until Init has run.
            return ListView;
        }

        // ---------------------------------------------------------------------------------------
        internal MultiSelectListView ListView { get; private set; }

        // ---------------------------------------------------------------------------------------
        internal override void OnPaneDisappearing()
        {
            base.OnPaneDisappearing();
            // The base pane is notified first, then the list.
            ListView.OnDisappearing();
        }

        // ---------------------------------------------------------------------------------------
        public async Task OnPaneAppearingAsync()
        {
            // The list's appearing work runs on a thread-pool thread, so the caller's thread is
            // not blocked while it runs.
            await Task.Run(ListView.OnAppearing);
        }

        // ---------------------------------------------------------------------------------------
        public override string Title
        {
            // The pane title always mirrors the folder item's title.
            get { return ParentItem.Title; }
        }

        // ---------------------------------------------------------------------------------------
        internal void Init(string focusedNodeId)
        {
            // init file browser UI
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            // The flags pick which buttons the toolbar creates; only create-folder, rename and
            // paste get their visibility checks and commands here, the others are left to the
            // toolbar's own handling.
            ToolbarControl.ToolbarButtonType toolbarBnTypes
                = ToolbarControl.ToolbarButtonType.CreateFolderButton
                | ToolbarControl.ToolbarButtonType.RenameButton
                | ToolbarControl.ToolbarButtonType.DeleteButton
                | ToolbarControl.ToolbarButtonType.CutButton
                | ToolbarControl.ToolbarButtonType.PasteButton
                | ToolbarControl.ToolbarButtonType.AddFavoriteButton
                | ToolbarControl.ToolbarButtonType.ShareButton
                | ToolbarControl.ToolbarButtonType.CopyButton;

            Content = ListView = new MultiSelectListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    return new FolderFileNodeListCell();
                }),
                // when updating this also update FileOperationCell!
                RowHeight = metrics.TwoLineCellHeight,
            };
            // UpdateFolders is passed as the loader, so every ForceUpdate in this class ends up
            // calling it to refetch the folder's children.
            ListView.Init(Session, UpdateFolders, ParentFolder, toolbarBnTypes, focusedNodeId);

            // Pull-to-refresh routes through ExecuteRefreshAsync, which also clears the spinner
            // when the loader itself does not.
            ListView.ItemsView.IsPullToRefreshEnabled = true;
            ListView.ItemsView.RefreshCommand = new Command(async () => await ExecuteRefreshAsync());
            // The spinner starts on before the first load; UpdateFolders turns it off once any
            // response arrives.
            ListView.ItemsView.IsRefreshing = true;

            // The helper gets the item collection, the list, the folder and the session together,
            // so it can work on the same items this pane loads.
            FolderFileNodeCollectionViewHelper.AddFolderFileNodeCollectionViewHelper(
                ListView.Items, ListView, ParentFolder, Session);
            // create folder
            if (ListView.Toolbar.CreateFolderButton != null)
            {
                // A method is assigned instead of a bool, so the check runs against the current
                // selection, permissions and clipboard each time the toolbar asks.
                ListView.Toolbar.CreateFolderButton.ShouldBeVisible = ShowCreateFolderBn;
                ListView.Toolbar.CreateFolderButton.Command = new Command(CreateFolderClicked);
            }
            // rename
            if (ListView.Toolbar.RenameButton != null)
            {
                ListView.Toolbar.RenameButton.ShouldBeVisible = ShowRenameBn;
                ListView.Toolbar.RenameButton.Command = new Command(RenameClicked);
            }
            // paste
            if (ListView.Toolbar.PasteButton != null)
            {
                // Each button is null-checked because the toolbar may not have created it.
                ListView.Toolbar.PasteButton.Command = new Command(PasteClicked);
                ListView.Toolbar.PasteButton.ShouldBeVisible = ShowPasteBn;
            }
            // Applies the visibility checks once so the initial button state matches the folder.
            ListView.Toolbar.UpdateButtons();
            ListView.Refreshing = RefreshMode.Once;
        }
    
        // ---------------------------------------------------------------------------------------
        FolderFileNodeViewModel ParentFolder { get { return ParentItem as FolderFileNodeViewModel; } }
    
        // ---------------------------------------------------------------------------------------
        bool ShowPasteBn()
        {
            // Pasting needs write permission on this folder, no active selection mode, something
            // in the session clipboard, and a PathDepth of at least 2; a folder at depth 1 never
            // offers paste.
            bool hasPermissions = ParentFolder.Permissions.HasFlag(StorageAccessPermissions.Write);
            return
                !ListView.Items.SelectionModeActive
                && hasPermissions
                && Session.GuiSession.ItemsInClipboard
                && ParentFolder.PathDepth >= 2;
        }

        // ---------------------------------------------------------------------------------------
        bool ShowCreateFolderBn()
        {
            // File-share folders never get a create button, whatever their permissions.
            if (ParentFolder.Type == FilesFoldersTypes.FL_VFS_FILESHARE)
                return false;
            bool hasPermissions = ParentFolder.Permissions.HasFlag(StorageAccessPermissions.Write);
            return
                !ListView.Items.SelectionModeActive
                && hasPermissions
                && ParentFolder.PathDepth >= 2;
        }

        // ---------------------------------------------------------------------------------------
        bool ShowRenameBn()
        {
            // The checks assume ParentItem is a FolderFileNodeViewModel; otherwise ParentFolder is
            // null.
            var selectedItems = ListView.Items.SelectedItems<FolderFileNodeViewModel>();
            int selectedItemCount = selectedItems.Count();
            // Despite the name, this only tests the Write flag on the parent folder, the same flag
            // paste and create use; rename also needs exactly one selected item.
            bool adminPermission = ParentFolder.Permissions.HasFlag(StorageAccessPermissions.Write);
            return
                selectedItemCount == 1
                && adminPermission
                && ParentFolder.PathDepth >= 2;
        }

        // ---------------------------------------------------------------------------------------
        async void PasteClicked()
        {
            // copy
            if (Session.GuiSession.GetCopiedClipboardItems().Any())
            {
                // Copied items take precedence: if both copied and cut items exist, only the
                // copied ones are pasted and the clipboard is left as it is.
                FolderFileNodeViewModel[] copiedNodes = Session.GuiSession
                    .GetCopiedClipboardItems().ToArray();
                await MoveCopyAsync(copiedNodes, false);
            }
            // move
            else if (Session.GuiSession.GetCutClipboardItems().Any())
            {
                FolderFileNodeViewModel[] cutNodes = Session.GuiSession
                    .GetCutClipboardItems().ToArray();
                await MoveCopyAsync(cutNodes, true);
                // clear clipboard
                Session.GuiSession.ClearClipboard();
            }
            // Refreshes button visibility, since the clipboard may now be empty.
            ListView.Toolbar.UpdateButtons();
        }

        // ---------------------------------------------------------------------------------------
        async Task MoveCopyAsync(FolderFileNodeViewModel[] srcNodes, bool move)
        {
            // The service lookup runs on a thread-pool thread so resolving the handler does not
            // block the UI thread.
            var moveCopyHandler  = await Task.Run(() =>
            {
                return DependencyResolver.Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            }); // don't block UI thread
            // The handler calls OnFileOperationWrapperCreated when it creates an operation, which
            // shows its progress page; the move flag tells it whether to move or copy.
            await moveCopyHandler.CopyMoveObjectAsync(Session, srcNodes, ParentFolder, move, OnFileOperationWrapperCreated);
            // Reloads the folder after the operation call returns, so pasted items appear.
            await ListView.ForceUpdate();
        }

        // ---------------------------------------------------------------------------------------
        async void OnFileOperationWrapperCreated(FileOperationWrapper fileOpWrapper)
        {
            FileOperationStatePage filePage = new FileOperationStatePage(Session, fileOpWrapper);
            // Pushes onto the nearest BaseNavigationPage above the list, so the list must sit
            // inside one.
            await ListView.ParentView<BaseNavigationPage>().PushAsync(filePage);
        }

        // ---------------------------------------------------------------------------------------
        async void RenameClicked()
        {
            FolderFileNodeViewModel[] selectedItems =
                ListView.Items.SelectedItems<FolderFileNodeViewModel>();
            // The toolbar only shows rename for a single selection, but the count is checked again
            // here before acting.
            if (selectedItems.Count() == 1)
            {
                FolderFileNodeViewModel item = selectedItems.First();
                // ask for new name
                string newTitle = await DependencyResolver.Resolver.Resolve<IInputDialog>().ShowDialog(
                        TranslationGetter.Get("Name"), TranslationGetter.Get("Rename"),
                        TranslationGetter.Get("Cancel"), item.Title, false
                    ).WaitForInputAsync();
                // A cancelled or empty entry gives null or an empty string and does nothing.
                if (!String.IsNullOrEmpty(newTitle))
                {
                    IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();
                    progress.ShowIndeterminateProgressDialog();
                    var response = await Session.RenameNodeAsync(item.Id, newTitle);
                    // The progress dialog is hidden before any result dialog is shown.
                    progress.HideDialog();
                    // A server message takes priority; with no message, or no response at all, a
                    // generic name-already-exists error is shown.
                    if (response != null && response.OperationResult)
                    {
                        await ListView.ForceUpdate();
                    }
                    else if (response != null && !string.IsNullOrEmpty(response.Message))
                    {
                        DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"),
                            response.Message);
                    }
                    else
                    {
                        DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"),
                            string.Format(TranslationGetter.Get(
                                "A file or folder with this name already exists."), item.Title, newTitle));
                    }
                }
            }
            // Selection mode is always turned off on return, including after a cancel or a failed
            // rename.
            ListView.Items.SetSelectionMode(false);
        }

        // ---------------------------------------------------------------------------------------
        async void CreateFolderClicked()
        {
            string newFolderName = await DependencyResolver.Resolver.Resolve<IInputDialog>().ShowDialog(
                TranslationGetter.Get("Name"), TranslationGetter.Get("Create"),
                TranslationGetter.Get("Cancel"), TranslationGetter.Get("New folder"), false
                ).WaitForInputAsync();

            // Cancel or an empty name leaves the folder unchanged.
            if (!String.IsNullOrEmpty(newFolderName))
            {
                IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();
                progress.ShowIndeterminateProgressDialog();
                // The new path is the parent Id plus a slash and the name, for example Id "a/docs"
                // with name "New" gives "a/docs/New".
                TLAPIResponseBool response = await Session.CreateFolderAsync(ParentItem.Id + "/" + newFolderName);
                progress.HideDialog();
                if (response == null || response.Result != TLAPIResult.API_OK)
                {
                    string message = response != null ? response.Message : await GetDeviceOfflineMessageAsync();
                    DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), message);
                    // On failure the list is not reloaded.
                    return;
                }
                await ListView.ForceUpdate();
            }
        }

        // ---------------------------------------------------------------------------------------
        async Task UpdateFolders()
        {
            TLAPIResponseFolderFileNode response = await Session.GetFolderChildrenAsync(ParentItem.Id);
            // Clears the spinner on the GUI thread because this loader can run off it; with a null
            // response the spinner stays on unless the caller clears it.
            if (response != null)
                GuiThread.ExecuteCustomAction(() =>
                {
                    ListView.ItemsView.IsRefreshing = false;
                });
            if (response != null && response.Result == TLAPIResult.API_OK)
            {
                ListView.HideErrorMsg();

                // BatchBeginCompleteList followed by BatchCommitItems replaces the whole item set
                // with the server's list.
                if (response.ResultList != null && response.ResultList.Any())
                {
                    ListView.Items.BatchBeginCompleteList();

                    foreach (FolderFileNode fileFolderNode in response.ResultList)
                        ListView.Items.AddItem(new FolderFileNodeViewModel(Session, fileFolderNode));

                    ListView.Items.BatchCommitItems();
                }
                else
                {
                    // An empty batch is still committed so rows from an earlier load are removed
                    // before the empty-folder hint appears.
                    ListView.Items.BatchBeginCompleteList();
                    ListView.Items.BatchCommitItems();
                    ListView.ShowMsg(TranslationGetter.Get("This folder is empty"));
                }
            }
            else if (response != null && response.Result != TLAPIResult.API_OK)
            {
                Logging.LogError("GetFolderChildren returned "+response.Result);
                await ShowErrorMsgAsync(response);
                // Waking is skipped only for share-permission errors; every other failing code
                // also sends a wake request for the folder's device.
                if (response.Result != TLAPIResult.API_ERROR_SHARE_PERMISSIONS)
                    await Session.WakeInstanceAsync(((FolderFileNodeViewModel)ParentItem).InstanceId);
            }
            else
            {
                // With a null response, items already shown stay visible and the hint appears only
                // when the list is empty; a wake request is sent either way.
                if (!ListView.Items.Any())
                    await ShowErrorMsgAsync(response);
                await Session.WakeInstanceAsync(((FolderFileNodeViewModel)ParentItem).InstanceId);
            }
        }

        // ---------------------------------------------------------------------------------------
        async Task ShowErrorMsgAsync(TLAPIResponse response)
        {
            string hintText = await GetHintMessageAsync(response);
            // The specific hint is preferred; if it is empty, the response and a generic
            // start-the-app text go to ShowMsg.
            if (!string.IsNullOrEmpty(hintText))
                ListView.ShowMsg(hintText);
            else
                ListView.ShowMsg(response, TranslationGetter.Get("Start the Raldelix app on this device to connect to it."));
        }

        // ---------------------------------------------------------------------------------------
        async Task<string> GetHintMessageAsync(TLAPIResponse response)
        {
            // A null response is treated as the device being unreachable.
            if (response == null)
                return await GetDeviceOfflineMessageAsync();
           
            switch (response.Result)
            {
                // These permission, path, offline and connection codes all lead to the
                // device-status message, which depends on the device's host OS.
                case TLAPIResult.API_ERROR_FOLDER_ACCESS_NO_PERMISSIONS:
                case TLAPIResult.API_ERROR_PERMISSIONS:
                case TLAPIResult.API_ERROR_PATH_FORBIDDEN:
                case TLAPIResult.API_ERROR_INSTANCE_OFFLINE:
                case TLAPIResult.API_ERROR_CONNECTION_FAILED:
                    return await GetDeviceOfflineMessageAsync();
                case TLAPIResult.API_ERROR_SHARE_PERMISSIONS:
                    return TranslationGetter.Get("Access denied");
                case TLAPIResult.API_ERROR_ACCOUNT_AUTH_FAILED:
                    return TranslationGetter.Get("Authentication error - please sign off and sign in again");
                default:
                    // Other codes fall back to the server's message, which may be empty and then
                    // triggers the generic text in ShowErrorMsgAsync.
                    return response.Message;
            }
        }

        // ---------------------------------------------------------------------------------------
        async Task<string> GetDeviceOfflineMessageAsync()
        {
            // The host OS is looked up from the instance info to choose the message.
            GeneralInstanceSharesResponseInstance instance = await Session.GetInstanceInfoAsync(ParentFolder.InstanceId);
            if (instance != null)
            {
                // An iOS host gets the open-the-app message, an Android host gets the woken-up
                // message, and anything else falls through to the offline message.
                if (instance.InstanceHostOS == OSType.iOS)
                    return TranslationGetter.Get(
                        "Unfortunately Apple iOS does only allow remote access to devices while the app is open. Please open Raldelix on your device.");
                else if (instance.InstanceHostOS == OSType.Android)
                    return TranslationGetter.Get(
                        "Succesfully woken up the device. It can take a while until it has finished starting up.");
            }
            // Also used when the instance info lookup returns null.
            return TranslationGetter.Get(
                        "The selected device is currently offline or not connected to the Internet.");
        }

        // ---------------------------------------------------------------------------------------
        internal override async Task ExecuteRefreshAsync()
        {
            await ListView.ForceUpdate();
            // Clears the spinner after the reload, which covers the null-response path where
            // UpdateFolders leaves it on.
            ListView.ItemsView.IsRefreshing = false;
        }
    }
}
