/*
 * Wires a folder listing's toolbar to file actions for the folder's nodes. The constructor gives
 * each existing toolbar button a command and a visibility predicate. The predicates read the
 * current selection from itemView.Items and the parent folder's permissions and type. Most actions
 * are delegated to the session's GuiSession. After copy, cut and delete, the separately passed
 * collection leaves selection mode, and each of these reads the selection before clearing it.
 */
using System;
using System.Linq;
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.ViewModels.Rows;
using SharedClasses.Defines;
using Xamarin.Forms;

namespace Mobile.Views.Helper
{
    internal class FolderFileNodeCollectionViewHelper
    {
        private readonly ISelectableCollectionView itemView;
        private ISelectableCollection collection;
        private readonly FolderFileNodeViewModel parentFolder;
        private ISession session;

        internal FolderFileNodeCollectionViewHelper(ISelectableCollection collection, ISelectableCollectionView itemView, FolderFileNodeViewModel parentFolder, ISession session)
        {
            this.session = session;
            this.collection = collection;
            this.itemView = itemView;
            this.parentFolder = parentFolder;

            // Null buttons are skipped, so a toolbar may offer any subset of these actions.
            Mobile.MobileDependencyServices.IToolbarControl toolbar = itemView.Toolbar;

            if (toolbar.CopyButton != null)
            {
                toolbar.CopyButton.Command = new Command(CopyClicked);
                toolbar.CopyButton.ShouldBeVisible = ShowCopyBn;
            }

            if (toolbar.CutButton != null)
            {
                toolbar.CutButton.Command = new Command(CutClicked);
                toolbar.CutButton.ShouldBeVisible = ShowCutBn;
            }


            if (toolbar.DeleteButton != null)
            {
                toolbar.DeleteButton.Command = new Command(DeleteClicked);
                toolbar.DeleteButton.ShouldBeVisible = ShowDeleteBn;
            }


            if (toolbar.ShareButton != null)
            {
                toolbar.ShareButton.Command = new Command(ShareClicked);
                toolbar.ShareButton.ShouldBeVisible = ShowShareBn;
            }


            if (toolbar.AddFavoriteButton != null)
            {
                toolbar.AddFavoriteButton.Command = new Command(AddFavoriteClicked);
                toolbar.AddFavoriteButton.ShouldBeVisible = ShowAddFavoriteBn;

            }
        }

        /// <summary>
        /// Static factory that only calls the constructor; all wiring happens there.
        /// </summary>
        internal static FolderFileNodeCollectionViewHelper AddFolderFileNodeCollectionViewHelper(ISelectableCollection collection, ISelectableCollectionView itemView, FolderFileNodeViewModel parentFolder, ISession session)
        {
            return new FolderFileNodeCollectionViewHelper(collection, itemView, parentFolder, session);
        }

        private async void AddFavoriteClicked()
        {
            await session.GuiSession.AddFavoriteAsync(parentFolder);
            // Refreshes the toolbar after the await so that predicates such as ShowAddFavoriteBn
            // are checked against the new favourite state.
            itemView.Toolbar.UpdateButtons();
        }

        private bool ShowAddFavoriteBn()
        {
            // Hidden while items are being selected; otherwise GuiSession decides.
            if (itemView.Items.SelectionModeActive)
                return false;

            return session.GuiSession.ShowAddFavoriteButton(parentFolder);
        }

        private bool ShowCutBn()
        {
            FolderFileNodeViewModel[] selectedNodes = itemView.Items.SelectedItems<FolderFileNodeViewModel>();
            int numSelectedNodes = selectedNodes.Count();
            // HasFlag with a combined mask needs both ReadItems and WriteItems set; either one
            // alone is not enough.
            bool hasPermissions = parentFolder.Permissions.HasFlag(StorageAccessPermissions.ReadItems | StorageAccessPermissions.WriteItems);

            // Cut also needs a selection and a parent depth of at least 2: at depth 1, even three
            // selected nodes leave Cut hidden.
            return numSelectedNodes > 0 && hasPermissions && !(parentFolder.PathDepth < 2);
        }

        private bool ShowCopyBn()
        {
            FolderFileNodeViewModel[] selectedNodes = itemView.Items.SelectedItems<FolderFileNodeViewModel>();
            // Shown only for a non-empty selection with no links or background jobs; null entries
            // in the selection are skipped.
            if (selectedNodes.Any())
            {
                foreach (var node in selectedNodes)
                {
                    if (node != null)
                    {
                        if (node.Type == FolderFileType.Link)
                            return false;

                        if (node.Type == FolderFileType.BackgroundJob)
                            return false;
                    }
                }

                return true;
            }

            return false;
        }

        private bool ShowDeleteBn()
        {
            return session.GuiSession.ShowDeleteButton(parentFolder, itemView.Items.SelectedItems<FolderFileNodeViewModel>());
        }

        void CopyClicked()
        {
            session.GuiSession.AddToCopiedItems(itemView.Items.SelectedItems<FolderFileNodeViewModel>());
            collection.SetSelectionMode(false);
        }

        internal void CutClicked()
        {
            // Unlike CopyClicked, this is internal, so other code can trigger a cut of the current
            // selection.
            session.GuiSession.AddToCutItems(itemView.Items.SelectedItems<FolderFileNodeViewModel>());
            collection.SetSelectionMode(false);
        }

        async void ShareClicked()
        {
            // Opens the share page for the parent folder, not for the selected nodes, through the
            // BaseNavigationPage that ParentView returns for the view.
            await itemView.View.ParentView<Mobile.Controls.Pages.BaseNavigationPage>().ShowCreateSharePageAsync(parentFolder);
        }

        async void DeleteClicked()
        {
            // Deletion finishes before the view is refreshed, and selection mode ends only after
            // the refresh.
            await session.GuiSession.DeleteAsync(parentFolder, itemView.Items.SelectedItems<FolderFileNodeViewModel>());
            await itemView.ForceUpdate();
            collection.SetSelectionMode(false);
        }

        bool ShowShareBn()
        {
            // Sharing applies to the folder itself. It needs read, write and delete permissions,
            // no selection, and a folder that is not a link, background job or share.
            return parentFolder.Permissions.HasFlag(StorageAccessPermissions.ReadItems | StorageAccessPermissions.WriteItems | StorageAccessPermissions.DeleteItems) && 
                !itemView.Items.SelectedItems<FolderFileNodeViewModel>().Any() && 
                parentFolder.Type != FolderFileType.Link && 
                parentFolder.Type != FolderFileType.BackgroundJob &&
                parentFolder.Type != FolderFileType.Share;
        }
    }
}
