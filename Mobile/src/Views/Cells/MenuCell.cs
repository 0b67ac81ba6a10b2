/*
 * Builds a fixed-layout menu row whose image, two labels and divider bind by property name to the
 * binding context. Sizes and positions come from the resolved IMetrics when the row is
 * constructed. Every child and the layout are input-transparent, so none of them handle touches.
 * When the binding context changes, the row height is recomputed from the entry's Spacer and
 * Divider flags, replacing the two-line height set in the constructor.
 */
using System.Windows.Input;
using SharedClasses;
using Mobile.MobileDependencyServices;
using Mobile.Controls;
using Xamarin.Forms;

namespace Mobile.Views.Cells
{
    class MenuCell : ViewCell
    {

        /// <summary>
        /// The default is null and the binding is one-way, so the cell only reads the command from
        /// its context; nothing in this class runs it.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<MenuCell, ICommand>(p => p.Command, null, BindingMode.OneWay);
        public MenuCell()
        {
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            // Starting height, used until a menu entry context arrives.
            this.Height = metrics.TwoLineCellHeight;

            var icon = new Image {InputTransparent = true};
            icon.SetBinding(Image.SourceProperty, "Icon");

            var titleLabel = new BaseLabel { InputTransparent = true, FontSize = metrics.LargeFontSize, YAlign = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation};
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(Label.TextColorProperty, "TitleTextColor");

            var detailLabel = new BaseLabel { InputTransparent = true, FontSize = metrics.SmallFontSize, YAlign = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
            detailLabel.SetBinding(Label.TextProperty, "Detail");
            detailLabel.SetBinding(Label.TextColorProperty, "DetailTextColor");

            var divider = new BoxView();
            divider.SetBinding(BoxView.IsVisibleProperty, "Divider");
            divider.SetBinding(BoxView.ColorProperty, "HintTextColor");

            this.SetBinding(CommandProperty, "Command");

            RelativeLayout root;
            // The icon is centred vertically: with a cell height of 72 and an icon of 40, its top
            // is (72 - 40) / 2 = 16. Each label fills the width from ListTextX to the right
            // padding, and a null height lets it size itself. The divider sits ListDividerHeight
            // above the bottom edge.
            this.View = root = new RelativeLayout
            {
                InputTransparent = true,
                Children = 
                {
                    {icon, Constraint.Constant(metrics.DefaultPadding), Constraint.Constant((metrics.TwoLineCellHeight-metrics.AvatarImageContentSize) / 2), Constraint.Constant(metrics.AvatarImageContentSize), Constraint.Constant(metrics.AvatarImageContentSize)},

                    {titleLabel, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding), null},

                    {detailLabel, Constraint.Constant(metrics.ListTextX), Constraint.Constant(metrics.ListTextDetailY), Constraint.RelativeToParent(p => p.Width - metrics.ListTextX - metrics.DefaultPadding), null},

                    {divider, Constraint.Constant(0), Constraint.RelativeToParent(p => p.Bounds.Bottom-metrics.ListDividerHeight), Constraint.RelativeToParent(p => p.Width), Constraint.Constant(metrics.ListDividerHeight) },
                }
            };

            root.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of any other type leaves the height unchanged.
            var menu = BindingContext as Mobile.ViewModels.MenuEntryViewModel;
            if (menu != null)
            {
                var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
                // Spacer and divider entries both get DefaultSpacing, so the order of these checks
                // does not change the result.
                if (menu.Spacer)
                {
                    this.Height = metrics.DefaultSpacing;
                }
                else if (menu.Divider)
                {
                    this.Height = metrics.DefaultSpacing;
                }
                else
                {
                    // This restores the full height when the context changes from a spacer or
                    // divider entry to a plain one.
                    this.Height = metrics.TwoLineCellHeight;
                }
            }

        }

    }
}
