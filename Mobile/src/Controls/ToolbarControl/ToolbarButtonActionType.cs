/*
 * States whether a toolbar button is enabled while a selection is active.
 */
namespace Mobile.Controls.ToolbarControl
{
    public enum ToolbarButtonActionType
    {
        ActiveWhenSelectionActive,
        InactiveWhenSelectionActive,
        AlwaysActive
    }
}
