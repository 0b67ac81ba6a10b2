/*
 * A toolbar button: ToolbarControlRenderer shows it as a menu item of the toolbar, ordered by its
 * priority, and follows its IsVisible through PropertyChanged. It has no Xamarin.Forms view of its
 * own, so View is null.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using MobileInterfaces.Controls.ToolbarControl;
using ToolbarButtonActionType = Mobile.Controls.ToolbarControl.ToolbarButtonActionType;

namespace Mobile.Android.Controls
{
    class ToolbarButtonControl : IToolbarButtonControl
    {
        /// <summary>
        /// Starts false, so a button stays hidden until something sets IsVisible.
        /// </summary>
        private bool _isVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Command, ShouldBeVisible and IsVisible are left untouched here; callers set them through
        /// their own setters. Returns this so the call can be chained.
        /// </summary>
        public IToolbarButtonControl SetProperties(ISession session, string iconFile, ToolbarPriority priority, string text, ToolbarButtonActionType actionType)
        {
            IconFile = iconFile;
            Priority = priority;
            Text = text;
            ActionType = actionType;
            return this;
        }

        public ToolbarButtonActionType ActionType { get; set; }

        public Xamarin.Forms.View View
        {
            get { return null; }
        }

        public ToolbarPriority Priority { get; private set; }

        public string Text { get; private set; }

        public ICommand Command { get; set; }

        public string IconFile { get; private set; }

        public Func<bool> ShouldBeVisible { get; set; }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // The event is raised only on a real change, so setting the same value again
                // raises nothing. The property name passed must match for listeners that filter by
                // name.
                if (value != _isVisible)
                {
                    _isVisible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsVisible"));
                }
            }
        }

        public int CompareTo(IToolbarButtonControl other)
        {
            // Orders by the numeric value of the priority. An ascending sort puts the lower value
            // first; for example, 1 against 3 gives a negative result.
            return ((int)Priority).CompareTo((int)other.Priority);
        }
    }
}
