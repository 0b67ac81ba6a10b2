/*
 * Layout that wraps an inner relative layout and reacts to changes in selection mode and selection
 * state.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    public interface ISelectableLayout: IDependencyService
    {
        Layout OuterLayout { get; }
        RelativeLayout InnerLayout { get; }
        object BindingContext { get; set; }
        /// <summary>
        /// The time parameter defaults to 250 when it is omitted.
        /// </summary>
        void OnSelectionModeChangedAsync(bool selectionMode, uint time = 250);
        void OnSelectionChanged(bool selected);
    }
}
