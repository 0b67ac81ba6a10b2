/*
 * Layout sizes for Android, in device-independent units, following the Material list, toolbar and
 * button sizes.
 */
using Mobile.MobileDependencyServices;
using Mobile.Styles;
using Xamarin.Forms;

namespace Mobile.Android.Styles
{
    /// <summary>
    /// Plain constant sizes; only ViewStackPadding, PageWithoutNavbarPadding and the two font sizes
    /// are built from other values.
    /// </summary>
    class Metrics : IMetrics
    {
        public double DefaultPadding { get { return 8; } }
        public double DefaultSpacing { get { return 8; } }
        public double LargeSpacing { get { return 16; } }
        /// <summary>
        /// Applies DefaultPadding, 8, to all four sides.
        /// </summary>
        public Thickness ViewStackPadding { get { return new Thickness(DefaultPadding); } }
        public double ListDividerHeight { get { return 1; } }
        public double SelectionIconSize { get { return 24; } }
        public int TwoLineCellHeight { get { return 72; } }
        public int ThreeLineCellHeight { get { return 88; } }
        public int FourLineCellHeight { get { return 104; } }
        /// <summary>
        /// The avatar column is the 16 left inset plus the 40 image plus 16, which gives the 72
        /// width; ListTextX starts the text at that same 72.
        /// </summary>
        public double AvatarWidth { get { return 72; } }
        public double AvatarImageContentSize { get { return 40; } }
        public double AvatarX { get { return 16; } }
        public double AvatarY { get { return 16; } }
        public double ListTextX { get { return 72; } }
        /// <summary>
        /// A cell's text lines start at Y 16, 38, 56 and 74, and the 72, 88 and 104 cell heights
        /// grow by 16 for each extra line.
        /// </summary>
        public double ListTextY { get { return 16; } }
        public double ListTextDetailY { get { return 38; } }
        public double ListTextHintY { get { return 56; } }
        public double ListTextSecondHintY { get { return 74; } }
        public double ToolbarHeight { get { return 56; } }
        public double ToolbarPadding { get { return 4; } }
        public double PreferredMasterPaneWidth { get { return 360; } }
        public double PictureGridPictureInternalPadding { get { return 2; } }
        public double PictureGridColumnWidth { get { return 120; } }
        public double BigEntryHeight { get { return 120; } }
        /// <summary>
        /// 72 is the 48 entry plus the 24 label stacked.
        /// </summary>
        public double EntryWithLabelHeight { get { return 72; } }
        public double EntryWithLabelEntryHeight { get { return 48; } }
        public double EntryWithLabelLabelHeight { get { return 24; } }
        public int ButtonBorderRadius { get { return 2; } }
        public double ButtonHeight { get { return 48; } }
        /// <summary>
        /// Zero on all sides, so such pages get no inset.
        /// </summary>
        public Thickness PageWithoutNavbarPadding { get { return new Thickness(0); } }
        /// <summary>
        /// Font sizes come from the shared FontSizes rather than fixed numbers.
        /// </summary>
        public double LargeFontSize { get { return FontSizes.Large; } }
        public double SmallFontSize { get { return FontSizes.Small; } }
    }
}
