/*
 * Checkbox with a checked state, enablement, a write-only text, and separate detail texts for
 * checked and unchecked.
 */
namespace MobileInterfaces
{
    public interface ICheckbox
    {
        bool IsChecked { get; set; }
        string CheckedDetailText { get; set; }
        string NotCheckedDetailText { get; set; }
        string Text { set; }
        bool IsEnabled { get; set; }
    }
}
