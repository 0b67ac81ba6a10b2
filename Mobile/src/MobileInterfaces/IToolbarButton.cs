/*
 * Toolbar button that raises property change notifications, with priority, text, icon file, a
 * command, and a settable ShouldBeVisible function alongside the IsVisible flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using MobileInterfaces.Controls.ToolbarControl;

namespace MobileInterfaces.Controls
{
    public interface IToolbarButton : INotifyPropertyChanged
    {
        ToolbarPriority Priority { get; }
        string Text { get; }
        ICommand Command { get; set; }
        string IconFile { get; }
        Func<bool> ShouldBeVisible { get; set; }
        bool IsVisible { get; set; }
    }
}
