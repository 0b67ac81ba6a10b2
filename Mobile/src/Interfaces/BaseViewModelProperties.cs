/*
 * Property-name strings for the base view model: selection, focus, colours, title and detail text,
 * for code that names properties by string.
 */
namespace Mobile.Interfaces
{
    static class BaseViewModelProperties
    {
        internal const string SelectedProperty = "Selected";
        internal const string FocusedProperty = "Focused";
        internal const string BackgroundColorProperty = "BackgroundColor";
        internal const string TitleTextColorProperty = "TitleTextColor";
        internal const string DetailTextColorProperty = "DetailTextColor";
        internal const string TitleProperty = "Title";
        internal const string DetailTextProperty = "DetailText";
    }
}
