/*
 * List cell whose view is a layout resolved separately for each cell. It binds the layout's
 * background to the item's BackgroundColor and links item and layout both ways when the binding
 * context changes.
 */
using Mobile.MobileDependencyServices;
using Xamarin.Forms;
using SharedClasses;
using Mobile.ViewModels;

namespace Mobile.Controls
{
    internal class MultiSelectCell : ViewCell
    {
        readonly ISelectableLayout layout;

        public MultiSelectCell() : base()
        {
            layout = DependencyResolver.Resolver.Resolve<ISelectableLayout>();
            View = layout.OuterLayout;
            layout.OuterLayout.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BaseViewModel item = BindingContext as BaseViewModel;
            if (item != null)
            {
                // If the new context is not a BaseViewModel, the layout keeps its previous context
                // and back-reference.
                layout.BindingContext = item;
                item.BoundView = layout;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BaseViewModel item = BindingContext as BaseViewModel;
            if (item != null)
                layout.OnSelectionModeChangedAsync(item.Collection.SelectionModeActive,0);
        }

        internal ISelectableLayout Layout { get { return layout; } }
    }
}
