/*
 * Toolbar with an action-mode flag and a way to get its buttons.
 */
namespace MobileInterfaces.Controls.ToolbarControl
{
    public interface IToolbar
    {
        bool ActionMode { get; set; }
        IToolbarButton[] GetButtons();
    }
}
