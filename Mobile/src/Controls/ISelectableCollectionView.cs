/*
 * Contract for a view that shows a selectable collection. It covers lifecycle hooks, the items,
 * the parent page, item taps, toolbar access, selection icons, forced refresh, scrolling and the
 * underlying View.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using MobileInterfaces.Controls;

using Mobile.ViewModels;
using Mobile.Cache;
using Mobile.Interfaces;

namespace Mobile.Controls
{
    interface ISelectableCollectionView
    {
        void OnAppearing();
        void OnDisappearing();

        SelectableCollection Items { get; }

        Page ParentPage();

        Task OnItemTappedAsync(BaseViewModel item);

        MobileDependencyServices.IToolbarControl Toolbar { get; }

        void SetSelectionIconsVisible(bool visible);

        /// <summary>
        /// Asynchronous, like OnItemTappedAsync; callers get a Task to await.
        /// </summary>
        Task ForceUpdate();

        void ScrollTo(BaseViewModel item);

        View View { get; }
    }
}
