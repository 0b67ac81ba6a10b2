/*
 * Groups, for each view or view model, the string names of its bindable properties, so code that
 * raises or binds them can use one constant instead of repeating a literal.
 */
namespace Mobile.Interfaces
{
    /// <summary>
    /// Equal literals such as "Text" and "Command" recur in several classes below, and each copy is
    /// separate, so changing one class's constant leaves the others as they are.
    /// </summary>
    internal static class IconOnlyButtonProperties
    {
        /// <summary>
        /// These are ordinary strings, so the compiler never checks them against the properties
        /// they name, and renaming a property means editing its constant by hand.
        /// </summary>
        internal const string ImageSourceProperty = "ImageSource";
        internal const string TextProperty = "Text";
        internal const string CommandProperty = "Command";
        internal const string ViewProperty = "View";
    }

    internal static class ImageViewPagerProperties
    {
        /// <summary>
        /// Names a single property, and nothing else about the image pager is listed here.
        /// </summary>
        internal const string IndexProperty = "Index";
    }

    internal static class InstanceInfoViewModelProperties
    {
        internal const string ImageOpacityProperty = "ImageOpacity";
        internal const string SelectedProperty = "Selected";
        internal const string FocusedProperty = "Focused";
        internal const string BackgroundColorProperty = "BackgroundColor";
        internal const string TitleTextColorProperty = "TitleTextColor";
        internal const string DetailTextColorProperty = "DetailTextColor";
        internal const string TitleProperty = "Title";
        internal const string DetailTextProperty = "DetailText";
    }

    internal static class ListHeaderViewModelProperties
    {
        internal const string TextProperty = "Text";
        internal const string IsLoadingProperty = "IsLoading";
    }

    internal static class MenuEntryViewModelProperties
    {
        internal const string IconProperty = "Icon";
        internal const string TitleProperty = "Title";
        internal const string DetailProperty = "Detail";
        internal const string DividerProperty = "Divider";
        internal const string TitleTextColorProperty = "TitleTextColor";
        internal const string BackgroundColorProperty = "BackgroundColor";
        internal const string DetailTextColorProperty = "DetailTextColor";
        internal const string HintTextColorProperty = "HintTextColor";
        internal const string CommandProperty = "Command";
    }

    internal static class PaneViewProperties
    {
        internal const string TitleProperty = "Title";
        internal const string ContentProperty = "Content";
    }

    internal static class PdfControlProperties
    {
        internal const string FileNameProperty = "FileName";
    }

    internal static class ShareViewModelProperties
    {
        internal const string PermissionsLabelProperty = "PermissionsLabel";
        internal const string RootPathLabelProperty = "RootPathLabel";
    }

    internal static class ToolbarButtonProperties
    {
        internal const string PriorityProperty = "Priority";
        internal const string TextProperty = "Text";
        internal const string CommandProperty = "Command";
        internal const string IconFileProperty = "IconFile";
        /// <summary>
        /// ShouldBeVisible and IsVisible are two distinct names, so a binding to one is not
        /// notified by a change raised under the other.
        /// </summary>
        internal const string ShouldBeVisibleProperty = "ShouldBeVisible";
        internal const string IsVisibleProperty = "IsVisible";
    }

    internal static class ToolbarProperties
    {
        /// <summary>
        /// This is the only name for the toolbar itself, and the button names are in
        /// ToolbarButtonProperties.
        /// </summary>
        internal const string ActionModeProperty = "ActionMode";
    }
}
