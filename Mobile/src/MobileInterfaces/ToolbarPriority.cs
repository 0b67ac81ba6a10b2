namespace MobileInterfaces.Controls.ToolbarControl
{
    /// <summary>
    /// A toolbar button's place in the menu: the number is the menu item's order, so callers
    /// cast it from and to int.
    /// </summary>
    public enum ToolbarPriority
    {
    }
}
