/*
 * Keeps a list of view models that the screen shows, and switches between normal taps and a
 * multi-select mode. Outside selection mode a tap goes to the owning view. Inside it, a tap
 * toggles an item's selection, and the Android-style action mode title follows the selection.
 * Changes are batched: call BatchBeginItems or BatchBeginCompleteList first, then queue items with
 * AddItem or RemoveItem. BatchCommitItems then hands the queued work to GuiThread and drops the
 * pending lists, so each batch needs a new begin call. ListLock guards sorted inserts, the
 * selection scan and the complete-list comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mobile.Controls;
using Mobile.Controls.ToolbarControl;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.MobileDependencyServices;
using Mobile.UserSession;
using MobileInterfaces;
using SharedClasses;
using SharedClasses.Properties;
using MobileInterfaces.Controls.ToolbarControl;
using System.Threading.Tasks;
using System.Linq;
using Mobile.Interfaces;

namespace Mobile.ViewModels
{
    /// <summary>
    /// Holds the selection state, the focused item and the pending batch lists that the methods
    /// below share.
    /// </summary>
    internal class SelectableCollection : ObservableCollection<BaseViewModel>, ISelectableCollection
	{
        /// <summary>
        /// The single item whose Focused flag is set through FocusedItem.
        /// </summary>
        BaseViewModel _focusedItem;
        /// <summary>
        /// Id of an item that should come in focused. It is cleared after the first match, so at
        /// most one added item is marked this way.
        /// </summary>
        string focusedNodeId;
        /// <summary>
        /// True while multi-select is on; SetSelectionMode is the only code that changes it.
        /// </summary>
        bool selectionMode;
        /// <summary>
        /// In complete-list mode, BatchCommitItems removes any existing item whose id was not
        /// queued by AddItem.
        /// </summary>
        bool completeList;
        /// <summary>
        /// Both pending lists are null outside a batch, so AddItem and RemoveItem need a prior
        /// BatchBegin call.
        /// </summary>
        List<BaseViewModel> toAdd;
        List<string> idsToRemove;

        /// <summary>
        /// Set only on non-iOS platforms while selection mode is active.
        /// </summary>
        IActionMode actionMode;


        internal SelectableCollection(ISelectableCollectionView view, string focusedNodeId = null)
		{
            this.focusedNodeId = focusedNodeId;
            ListLock = new object();
            View = view;

		}

        /// <summary>
        /// Inserts the item before the first item that compares greater, so it lands after any
        /// equal items. If none is greater, it is appended; that append does not take ListLock.
        /// </summary>
        internal void InsertSorted(BaseViewModel toInsert)
        {
            for (int i = 0; i<Count; i++)
            {
                var item = this[i];                     
                if (item.CompareTo(toInsert) > 0)
                {
                    lock(ListLock)
                    {
                        Insert(i, toInsert);
                    }
                    return;
                }
            }

            Add(toInsert);
        }

        #region API



        public BaseViewModel FocusedItem
        {
            get
            { 
                return _focusedItem; 
            }
            set
            {
                if (value != _focusedItem)
                {
                    if (_focusedItem != null)
                    {
                        _focusedItem.Focused = false;
                    }

                    _focusedItem = value;
                    if (_focusedItem != null)
                    {
                        _focusedItem.Focused = true;
                    }

                }

            }
        }

        internal object ListLock
        {
            get; private set;
        }
            
        /// <summary>
        /// Copies the items without taking ListLock. If any item is not a T, the cast throws
        /// InvalidCastException.
        /// </summary>
        public T[] GetItemCopy<T>() where T: BaseViewModel
        {
            var returnVal = new T[Count];
            var cur = 0;
            foreach(var item in this)
            {
                returnVal[cur] = (T)item;
                cur++;
            }

            return returnVal;
        }
            
        public ISelectableCollectionView View
        {
            get;
            private set;
        }

		public bool SelectionModeActive 
		{
			get
			{
				return selectionMode;
			}
		}

        /// <summary>
        /// Gathers the selected items under ListLock, then casts them into an array of T in list
        /// order. It returns an empty array when nothing is selected.
        /// </summary>
        public T[] SelectedItems<T>() where T : BaseViewModel
		{
            lock(ListLock)
            {
                var list = new List<BaseViewModel>();

                foreach(var item in this)
                {
                    if (item.Selected)
                    {
                        list.Add(item);
                    }
                }

                var toReturn = new T[list.Count];
                var cur = 0;
                foreach(var item in list)
                {
                    toReturn[cur] = (T)item;
                    cur ++;
                }

                return toReturn;
            }                     
		}

        /// <summary>
        /// In selection mode a tap focuses the item and toggles it. The later
        /// SetSelectionMode(true) changes no state here; it only refreshes the toolbar buttons and
        /// the action mode title. A null item is ignored, and in normal mode the tap goes to the
        /// view.
        /// </summary>
        public async Task OnItemTappedAsync(BaseViewModel item)
		{
            if (selectionMode)
            {
                if (item != null)
                {
                    FocusedItem = item;
                    item.ToggleSelection();
                    SetSelectionMode(true);
                }

                return;
            }

            await View.OnItemTappedAsync(item);
		}

		/// <summary>
		/// Starts a batch that describes the whole list: at commit, items that were not re-added
		/// are removed. Lists left over from an earlier batch are reused.
		/// </summary>
		public void BatchBeginCompleteList()
        {
            completeList = true;

            if (toAdd == null)
            {
                toAdd = new List<BaseViewModel>();
            }

            if (idsToRemove == null)
            {
                idsToRemove = new List<string>();
            }
        }

        public void AddItem(BaseViewModel item)
        {
            // Links the item back to this collection before it is queued for the GUI thread.
            item.Collection = this;
            toAdd.Add(item);

            if (!string.IsNullOrEmpty(focusedNodeId) && item.Id == focusedNodeId)
            {
                item.Focused = true;
                focusedNodeId = null;
            }

        }

        public void RemoveItem(string id)
        {
            idsToRemove.Add(id);
        }

        /// <summary>
        /// The complete-list comparison runs under ListLock against the current items. For example,
        /// with A, B and C shown and only A and C queued, B's id is added to the removals. Removals
        /// are applied before additions, and each pending list is dropped once it has been handed
        /// over.
        /// </summary>
        public void BatchCommitItems()
        {
            if (completeList)
            {
                // also check remove
                lock(ListLock)
                {
                    foreach (var item in Items)
                    {
                        if (toAdd.All(i => i.Id != item.Id))
                        {
                            idsToRemove.Add(item.Id);
                        }
                    }
                }
            }

            // Waits for earlier GuiThread work to finish before queuing this batch.
            GuiThread.WaitForFinish();

            if (idsToRemove != null && idsToRemove.Any())
            {
                GuiThread.RemoveCollectionItems(this, idsToRemove);
                idsToRemove = null;
            }

            if (toAdd != null && toAdd.Any())
            {
                GuiThread.AddCollectionItems(this, toAdd);
                toAdd = null;
            }
        }

        /// <summary>
        /// The title depends on the count: one selected item gives its own title, three give the
        /// translated "%1 elements" text with "3", and none gives the translated "Nothing
        /// Selected".
        /// </summary>
        internal string SelectionTitle()
        {
            var selectedList = this.SelectedItems<BaseViewModel>();
            if (selectedList.Length == 1)
            {
                return selectedList[0].Title;
            }

            if (selectedList.Length > 1)
            {
                return TranslationGetter.Get("%1 elements").Replace("%1", selectedList.Length.ToString());
            }

            return TranslationGetter.Get("Nothing Selected");
                    
        }

        /// <summary>
        /// Starts a batch that only applies the explicit additions and removals.
        /// </summary>
        public void BatchBeginItems()
        {
            completeList = false;

            if (toAdd == null)
            {
                toAdd = new List<BaseViewModel>();
            }

            if (idsToRemove == null)
            {
                idsToRemove = new List<string>();
            }
        }

		internal void ToggleSelectionMode()
		{
			SetSelectionMode(!selectionMode);
		}

		internal void ViewDisappearing()
		{
			SetSelectionMode(false);
		}
			
        /// <summary>
        /// This is async void, so callers cannot await it. The flag is set before the await, so a
        /// second call that comes in while the action mode is starting will not start another one.
        /// Calls that do not change the mode still refresh the toolbar buttons and the action mode
        /// title.
        /// </summary>
        public async void SetSelectionMode(bool selMode)
		{
			if (selMode == true && selectionMode == false)
			{
                selectionMode = selMode;

                View.SetSelectionIconsVisible(selMode);

                // Only non-iOS platforms get an action mode from the navigation bar controller.
                if (Xamarin.Forms.Device.OS != Xamarin.Forms.TargetPlatform.iOS)
                {
                    actionMode = await DependencyResolver.Resolver.Resolve<INavigationBarController>().StartActionModeAsync(this);
                    View.Toolbar.ActionMode = true;
                }

            }
			else if (selectionMode == true && selMode == false)
			{
				selectionMode = selMode;

				// Leaving selection mode clears every item's selection.
				foreach (var item in this)
				{
					item.Selected = false;
				}

                View.SetSelectionIconsVisible(selMode);
				View.Toolbar.UpdateButtons();

                if (Xamarin.Forms.Device.OS != Xamarin.Forms.TargetPlatform.iOS)
                {
                    if (actionMode != null)
                    {
                        actionMode.Stop();
                        actionMode = null;
                    }
                    View.Toolbar.ActionMode = false;
                }
			}

			View.Toolbar.UpdateButtons();

			if (actionMode != null)
			{
                actionMode.SetTitle(SelectionTitle());
			}
		}

		/// <summary>
		/// Makes the given item the only selection and turns selection mode on. The second
		/// SetSelectionMode call runs after item.Selected is set, so the action mode title counts
		/// the new item.
		/// </summary>
		public void OnItemSelected(BaseViewModel item)
		{
			if (item == null)
			{
				return;
			}

            foreach (var otherItem in this.SelectedItems<BaseViewModel>())
			{
                if (item != otherItem)
				{
				    otherItem.Selected = false;
				}
			}

            SetSelectionMode(true);
			item.Selected = true;
            SetSelectionMode(true);
            View.Toolbar.UpdateButtons();
		}

        int ISelectableCollection.IndexOf(BaseViewModel model)
        {
            return IndexOf(model);
        }
			

        #endregion
    }

}
