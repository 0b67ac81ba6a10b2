/*
 * Contract for session-level GUI actions: adding favorites, deleting items, deciding whether those
 * buttons are shown, and a clipboard that keeps cut and copied items apart.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MobileInterfaces.Enums;

using Mobile.ViewModels;
using Mobile.MobileDependencyServices;

namespace Mobile.Interfaces
{
    interface IGuiSession
    {
        Task AddFavoriteAsync(BaseViewModel node);

        Task<bool> DeleteAsync(FolderFileNodeViewModel parentFolder, FolderFileNodeViewModel[] itemsToDelete);

        bool ShowAddFavoriteButton(BaseViewModel possibleFavorite);

        /// <summary>
        /// Takes a plain Array, unlike DeleteAsync, which takes typed view models.
        /// </summary>
        bool ShowDeleteButton(FolderFileNodeViewModel parentFolder, Array itemsToDelete);

        void AddToCopiedItems(FolderFileNodeViewModel[] toAdd);

        void AddToCutItems(FolderFileNodeViewModel[] toAdd);

        bool ItemsInClipboard { get; }

        IEnumerable<FolderFileNodeViewModel> GetCutClipboardItems();

        IEnumerable<FolderFileNodeViewModel> GetCopiedClipboardItems();

        void ClearClipboard();
    }
}
