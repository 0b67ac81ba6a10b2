/*
 * Property-name string for a button's enabled state.
 */
namespace Mobile.Interfaces
{
    static class ButtonProperties
    {
        internal const string IsEnabledProperty = "IsEnabled";
    }
}
