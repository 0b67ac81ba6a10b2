/*
 * Builds a list cell for share items with a square icon and four text lines, each label bound by
 * property name to the cell's bound item. All views go into the inherited inner layout at
 * positions and sizes taken from the resolved metrics. The icon is not bound; its source is
 * requested from the view model each time the cell appears.
 */
using Mobile.Controls;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Views.Cells
{
    class ShareListItemCell : MultiSelectCell
    {
        /// <summary>
        /// Kept as a field because OnAppearing sets its Source after construction.
        /// </summary>
        readonly Image icon;

        public ShareListItemCell() : base()
        {
            var metrics = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMetrics>();
            var iconWidth = metrics.AvatarWidth;
            // Width, height and both minimums all use AvatarWidth, so the icon stays square at
            // that size.
            icon = new Image { WidthRequest = iconWidth, HeightRequest = iconWidth, MinimumHeightRequest = iconWidth, MinimumWidthRequest = iconWidth };
            // The icon and every label pass touches through to the views beneath them.
            icon.InputTransparent = true;
            icon.Opacity = 1;

            var title = new BaseLabel
            {
                FontSize = FontSizes.Large,
                InputTransparent = true,
                YAlign = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Binding paths are resolved on the BindingContext by name, so they must match the
            // item's property names for text and colour to appear.
            title.SetBinding(Label.TextProperty, "Title");
            title.SetBinding(Label.TextColorProperty, "TitleTextColor");

            var permissions = new BaseLabel
            {
                FontSize = FontSizes.Regular,
                InputTransparent = true,
                YAlign = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            permissions.SetBinding(Label.TextProperty, "PermissionsLabel");
            permissions.SetBinding(Label.TextColorProperty, "DetailTextColor");

            var detail = new BaseLabel
            {
                FontSize = FontSizes.Regular,
                InputTransparent = true,
                YAlign = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            detail.SetBinding(Label.TextProperty, "DetailText");
            detail.SetBinding(Label.TextColorProperty, "DetailTextColor");

            var path = new BaseLabel
            {
                FontSize = FontSizes.Regular,
                InputTransparent = true,
                YAlign = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            path.SetBinding(Label.TextProperty, "RootPathLabel");
            path.SetBinding(Label.TextColorProperty, "DetailTextColor");

            Layout.InnerLayout.Children.Add(icon, Constraint.Constant(metrics.AvatarX), Constraint.Constant(metrics.AvatarY), Constraint.Constant(metrics.AvatarWidth), Constraint.Constant(metrics.AvatarWidth));
            // Each text line starts at ListTextX and is as wide as the parent minus ListTextX and
            // DefaultPadding. For example, a 360-wide parent with ListTextX 72 and padding 16
            // gives 272.
            Layout.InnerLayout.Children.Add(title, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding));
            Layout.InnerLayout.Children.Add(detail, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextDetailY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding));
            Layout.InnerLayout.Children.Add(permissions, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextHintY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding));
            Layout.InnerLayout.Children.Add(path, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextSecondHintY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding));
        }

        protected override void OnAppearing()
        {
            // Base handling runs first. The as cast with ?. skips the icon request when the
            // context is null or not a ShareViewModel.
            base.OnAppearing();
            (BindingContext as ShareViewModel)?.GetIcon(iconSrc => icon.Source = iconSrc);
        }
    }
}
