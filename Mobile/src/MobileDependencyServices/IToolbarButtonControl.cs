/*
 * Toolbar button obtained as a dependency service. SetProperties fills in the session, icon,
 * priority, text and action type and returns the button, and IComparable lets buttons be sorted
 * against each other.
 */
using System;
using System.ComponentModel;
using Mobile.Controls;
using Mobile.Interfaces;
using MobileInterfaces.Controls;
using MobileInterfaces.Controls.ToolbarControl;
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IToolbarButtonControl : IDependencyService, IToolbarButton, IComparable<IToolbarButtonControl>, INotifyPropertyChanged
    {
        IToolbarButtonControl SetProperties(ISession session, string iconFile, ToolbarPriority priority, string text, ToolbarControl.ToolbarButtonActionType actionType);
        ToolbarControl.ToolbarButtonActionType ActionType { get; set; }
        Xamarin.Forms.View View { get; }
    }
}
