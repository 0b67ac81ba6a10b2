/*
 * Property-name strings for a checkbox: checked state, detail text for each state, label and
 * enabled state.
 */
namespace Mobile.Interfaces
{
    static class CheckboxProperties
    {
        internal const string IsCheckedProperty = "IsChecked";
        internal const string CheckedDetailTextProperty = "CheckedDetailText";
        internal const string NotCheckedDetailTextProperty = "NotCheckedDetailText";
        internal const string TextProperty = "Text";
        internal const string IsEnabledProperty = "IsEnabled";
    }
}
