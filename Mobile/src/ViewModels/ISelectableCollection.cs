/*
 * Collection with a focused item, a selection mode, and typed access to the selected items or to a
 * copy of all items. BatchBeginItems and BatchCommitItems bracket item changes such as RemoveItem,
 * which takes an item id.
 */
using System.Threading.Tasks;
using Mobile.Controls;
namespace Mobile.ViewModels
{
    internal interface ISelectableCollection
    {
        void SetSelectionMode(bool selMode);
        BaseViewModel FocusedItem { get; set; }
        Task OnItemTappedAsync(BaseViewModel item);
        void OnItemSelected(BaseViewModel item);
        T[] GetItemCopy<T>() where T : BaseViewModel;
        T[] SelectedItems<T>() where T : BaseViewModel;
        bool SelectionModeActive { get; }
        ISelectableCollectionView View { get; }
        void BatchBeginItems();
        void RemoveItem(string id);
        void BatchCommitItems();
        int IndexOf(BaseViewModel model);
    }
}
