/*
 * Keeps the screen-side state of a file browser on top of an ISession: a clipboard held as two
 * lists, copied and cut, and a local set of node ids known to be favorites. Copy and cut empty
 * both lists before filling one, so only one kind of clipboard operation is pending at a time.
 * Deleting items or removing favorites calls the session, shows progress through resolved dialogs,
 * and on success purges the affected ids from both clipboard lists. ShowAddFavoriteButton reads
 * the favorites set that AddFavoriteAsync fills and RemoveFavorites clears. OpenAsync is static
 * and uses no session state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using BaseServer.TransportObjects.Storage;
using BaseServer.TransportObjects.Operations;

using SharedClasses.Defines;
using SharedClasses.Properties;

using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.MobileDependencyServices;


using SharedClasses;
using SharedClasses.DependencyResolver;


namespace Mobile.UserSession
    {
    class GuiSession: IGuiSession
        {
        private readonly ISession session;

        /// <summary>
        /// Holds the items from the last copy; it and cutItems are never both non-empty after a
        /// copy or cut, because CopyCutClicked clears both first.
        /// </summary>
        private List<FolderFileNodeViewModel> copiedItems = new List<FolderFileNodeViewModel>();
        internal List<FolderFileNodeViewModel> cutItems = new List<FolderFileNodeViewModel>();

        /// <summary>
        /// Filled only by AddFavoriteAsync, on success or ALREADY_EXISTING, and emptied entirely by
        /// any successful favorite removal, so it can hold fewer ids than the server does.
        /// </summary>
        private HashSet<string> knownFavoriteIds = new HashSet<string>();

        internal GuiSession(ISession session)
            {
            this.session = session;
            return;
            }

        public IEnumerable<FolderFileNodeViewModel> GetCutClipboardItems()
            {
            return cutItems;
            }

        public IEnumerable<FolderFileNodeViewModel> GetCopiedClipboardItems()
            {
            return copiedItems;
            }

        public void ClearClipboard()
            {
            cutItems.Clear();
            copiedItems.Clear();
            }

         public bool ItemsInClipboard
            {
            get
                {
                // True when either list holds at least one item.
                return (copiedItems.Count > 0 || cutItems.Count > 0);
                }
            }

        /// <summary>
        /// Both lists are cleared before adding, so a new copy or cut replaces whatever was pending
        /// of either kind; duplicates within toAdd are kept as given.
        /// </summary>
        void CopyCutClicked(ICollection<FolderFileNodeViewModel> addToThisList, FolderFileNodeViewModel[] toAdd)
            {
            copiedItems.Clear();
            cutItems.Clear();

            foreach(FolderFileNodeViewModel item in toAdd)
                {
                addToThisList.Add(item);
                }
              
            return;
            }

        // Ask to copy
        public void AddToCopiedItems(FolderFileNodeViewModel[] toAdd)
            {
            CopyCutClicked(copiedItems, toAdd);
            return;
            }

        // Ask to cut
        public void AddToCutItems(FolderFileNodeViewModel[] toAdd)
            {
            CopyCutClicked(cutItems, toAdd);
            return;
            }

        /// <summary>
        /// Searches both lists because the caller does not know whether the id was copied or cut.
        /// </summary>
        void RemoveFromClipboard(string nodeId)
            {
            RemoveFromList(nodeId, copiedItems);
            RemoveFromList(nodeId, cutItems);

            return;
            }

        static void RemoveFromList(string nodeId, List<FolderFileNodeViewModel> toRemoveFrom)
            {
            // no pointer for iterator
            List<FolderFileNodeViewModel> toRemove = new List<FolderFileNodeViewModel>();

            // Matches are collected first because removing from a List while a foreach walks it
            // throws InvalidOperationException; every entry with the id goes, duplicates included.
            foreach (FolderFileNodeViewModel node in toRemoveFrom)
                {
                if(node.Id == nodeId)
                    {
                    toRemove.Add(node);
                    }
                }

            foreach (FolderFileNodeViewModel removeNode in toRemove)
                {
                toRemoveFrom.Remove(removeNode);
                }

            return;
            }

        public bool ShowAddFavoriteButton(BaseViewModel possibleFavorite)
            {
            // Ids are slash paths whose second segment follows the leading slash: "/favorites/g"
            // splits into "", "favorites", "g".
            string[] splitted = possibleFavorite.Id.Split('/');
            // An id with no slash gives one segment and never offers the button.
            if (splitted.Length < 2)
                {
                return false;
                }

            // can't favorite favorites and root folder
            if (splitted[1] == "favorites")
                {
                // only the entire groups are allowed
                if (splitted.Length == 2 || splitted.Length == 3)
                    {
                    return false;
                    }

                return true;
                }

            // Outside the favorites tree, the button is hidden only for ids this session has
            // itself added.
            if (knownFavoriteIds.Contains(possibleFavorite.Id))
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Removes favorites one request at a time; a failed item shows a toast and the loop moves
        /// on, and the result is true if at least one removal succeeded. A null or empty array
        /// still shows and hides the progress dialog and returns false.
        /// </summary>
        async Task<bool> RemoveFavorites(FolderFileNodeViewModel[] favoritesToRemove)
            {
            bool result = false;

            IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();
            progress.ShowIndeterminateProgressDialog();

            if (favoritesToRemove != null && favoritesToRemove.Any())
                {
                foreach (FolderFileNodeViewModel node in favoritesToRemove)
                    {
                    TLAPIResponse response = await session.RemoveFavoriteAsync(node.Id);
                    if (response == null || response.Result != TLAPIResult.SUCCESS)
                        {
                        DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(string.Format(TranslationGetter.Get("Unable to remove favorite '{0}'."), node.Title));
                        }
                    else
                        {
                        result = true;

                        RemoveFromClipboard(node.Id);
                        // The whole set is dropped rather than just this id, so every later
                        // ShowAddFavoriteButton check falls back to returning true until ids are
                        // re-added.
                        knownFavoriteIds.Clear();
                        }
                    }
                }

            progress.HideDialog();

            return result;
            }

        public bool ShowDeleteButton(FolderFileNodeViewModel parentFolder, Array itemsToDelete)
            {
            // Needs a non-empty selection, WRITE permission on the parent, and a parent at depth 2
            // or more; a parent at depth 1 returns false even with WRITE.
            return 
                (itemsToDelete != null && itemsToDelete.Length > 0 && parentFolder.Permissions.HasFlag(StorageAccessPermissions.WRITE)) &&
                (parentFolder.PathDepth >= 2);  /* can't delete root folder and one level up (that also contains all virtual folders stuff) */
            }

        public async Task<bool> DeleteAsync(FolderFileNodeViewModel parentFolder, FolderFileNodeViewModel[] itemsToDelete)
            {
            // Inside the favorites root, deleting means unfavoriting, and no confirmation is
            // asked.
            if (parentFolder.Type == FolderFileType.FavoriteRoot)
                {
                return await RemoveFavorites(itemsToDelete);
                }

            bool result = false; 

            string message;

            // One item names it, as "Delete 'report'?"; three items give "Delete 3 elements?".
            if (itemsToDelete.Length == 1)
                {
                message = string.Format(TranslationGetter.Get("Delete '{0}'?"), itemsToDelete.First().Title);
                }
            else
                {
                message = string.Format(TranslationGetter.Get("Delete {0} elements?"), itemsToDelete.Length);
                }


            bool deleteItem = await DependencyResolver.Resolver.Resolve<IYesNoDialog>().YesNoDialogAsync(
                TranslationGetter.Get("Are you sure?"),
                message,
                TranslationGetter.Get("Delete"),
                TranslationGetter.Get("Cancel")
            );

            if (deleteItem)
                {
                IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();
                progress.ShowIndeterminateProgressDialog();

                // Ids are gathered so all items go to the server in a single request and can later
                // be purged from the clipboard.
                string[] todeleteIds = new string[itemsToDelete.Length];
                for (int nodeCounter = 0; nodeCounter < itemsToDelete.Length; nodeCounter++)
                    {
                    todeleteIds[nodeCounter] = itemsToDelete.ElementAt(nodeCounter).Id;
                    }

                TLAPIResponse apiResult = await session.DeleteFilesFoldersAsync(todeleteIds);

                // A null response or any result other than SUCCESS counts as failure for the whole
                // batch; the server message is shown when a response exists.
                if (apiResult == null || apiResult.Result != TLAPIResult.SUCCESS)
                    {
                    DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), apiResult != null ? apiResult.Message : TranslationGetter.Get("Error"));
                    }
                else
                    {
                    result = true;

                    // The clipboard is purged only after a successful delete, so a failed delete
                    // leaves pending copy or cut entries untouched.
                    foreach (string id in todeleteIds)
                        {
                        RemoveFromClipboard(id);
                        }
                    }

                progress.HideDialog();
                }

            // False when the user declined or the request failed.
            return result;
            }


        public async Task AddFavoriteAsync(BaseViewModel node)
            {
            TLAPIResponse apiResult = await session.AddFavoriteAsync(node.Id);
            if (apiResult != null)
                {
                // ALREADY_EXISTING is handled like SUCCESS, so the id is cached and the
                // add-favorite button hides either way.
                if (apiResult.Result == TLAPIResult.SUCCESS || apiResult.Result == TLAPIResult.ALREADY_EXISTING) 
                    {
                    knownFavoriteIds.Add(node.Id);
                    DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(string.Format(TranslationGetter.Get("{0} marked as favorite"), node.Title));
                    }
                else
                    {
                    // Any other result, like a null response below, shows the same toast and
                    // leaves the cache unchanged.
                    DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Cannot Add to Favorites"));
                    } 
                }
            else
                {
                DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Cannot Add to Favorites"));
                }

            return;
            }
  

        internal static async Task OpenAsync(
            FolderFileNodeViewModel fileToOpen,
            IToolbarButtonControl triggeringButton
        )
            {
            // The dialog's cancel action is wired to this source, whose token is passed to the
            // copy, so pressing cancel in the dialog signals the download.
            var cancellationSource = new System.Threading.CancellationTokenSource();

            IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();
            progress.ShowIndeterminateCancelableProgressDialog(
                TranslationGetter.Get("Stand by..."),
                TranslationGetter.Get("Opening"),
                cancellationSource.Cancel
            );

            // A null or empty path is treated as failure below.
            string fileName = await fileToOpen.CopyToLocalTempFile(cancellationSource.Token);
            // The progress dialog is hidden before either the error or the external viewer
            // appears, whatever the outcome.
            progress.HideDialog();

            if (string.IsNullOrEmpty(fileName))
                {
                DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Could not open the file"));
                }
            else
                {
                // The triggering button is passed along to the external handler with the local
                // copy's path.
                DependencyResolver.Resolver.Resolve<IExternalFileHandler>().OpenExternal(fileName, triggeringButton);
                }

            return;
            }

        }
    }
