/*
 * Renders a cell of the picture grid. A long press selects the cell's picture in its collection,
 * as MultiSelectCellRenderer does for a list row; taps go to the cell's tap gesture.
 */
using Mobile.ViewModels;
using Mobile.Views;
using Xamarin.Forms.Platform.Android;

namespace Mobile.Android.Renderer
{
    class PictureGridCellRenderer : VisualElementRenderer<PictureGridCell>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<PictureGridCell> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null && e.NewElement != null)
            {
                LongClickable = true;
                LongClick += (sender, args) =>
                {
                    var model = Element.BindingContext as BaseViewModel;
                    if (model != null && model.Collection != null)
                    {
                        model.Collection.OnItemSelected(model);
                    }
                };
            }
        }
    }
}
