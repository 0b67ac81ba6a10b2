/*
 * Property-name strings for an entry field: colours, placeholder, image source, password mode,
 * enabled state, keyboard and text. They serve code that names properties by string.
 */
namespace Mobile.Interfaces
{
    static class EntryProperties
    {
        internal const string PlaceholderTextColorProperty = "PlaceholderTextColor";
        internal const string BackgroundColorProperty = "BackgroundColor";
        internal const string TextColorProperty = "TextColor";
        internal const string PlaceholderProperty = "Placeholder";
        internal const string ImgSrcProperty = "ImgSrc";
        internal const string IsPasswordProperty = "IsPassword";
        internal const string IsEnabledProperty = "IsEnabled";
        internal const string KeyboardProperty = "Keyboard";
        internal const string TextProperty = "Text";
    }
}
