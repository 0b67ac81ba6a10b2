/*
 * Layout sizes for each platform, covering padding, spacing, list cells, avatars, toolbars, panes,
 * picture grids, entries and buttons.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;


namespace Mobile.MobileDependencyServices
{
    public interface IMetrics: IDependencyService
    {
        double DefaultPadding { get; }
        double DefaultSpacing { get; }
        double LargeSpacing { get; }
        Thickness ViewStackPadding { get; }
        double ListDividerHeight { get; }
        double SelectionIconSize { get; }
        /// <summary>
        /// The three cell heights are ints while the other lengths are doubles, so arithmetic that
        /// mixes them converts to double.
        /// </summary>
        int TwoLineCellHeight { get; }
        int ThreeLineCellHeight { get; }
        int FourLineCellHeight { get; }
        double AvatarWidth { get; }
        double AvatarImageContentSize { get; }
        double AvatarX { get; }
        double AvatarY { get; }
        /// <summary>
        /// The avatar and list text members give offsets as separate X and Y values, and the text
        /// has one Y each for the title, the detail and two hint rows.
        /// </summary>
        double ListTextX { get; }
        double ListTextY { get; }
        double ListTextDetailY { get; }
        double ListTextHintY { get; }
        double ListTextSecondHintY { get; }
        double ToolbarHeight { get; }
        double ToolbarPadding { get; }
        double PreferredMasterPaneWidth { get; }
        double PictureGridPictureInternalPadding { get; }
        double PictureGridColumnWidth { get; }
        double BigEntryHeight { get; }
        double EntryWithLabelHeight { get; }
        double EntryWithLabelEntryHeight { get; }
        double EntryWithLabelLabelHeight { get; }
        int ButtonBorderRadius { get; }
        double ButtonHeight { get; }
        Thickness PageWithoutNavbarPadding { get; }
        double LargeFontSize { get; }
        double SmallFontSize { get; }

    }
}
