/*
 * Android-side Xamarin.Forms view that holds an array of folder/file node view models and a
 * current position within them, exposing itself through View. Create stores both and returns the
 * same instance. ProcessGesture hands single taps to TapHandler.
 */
using System;
using BaseServer.MetaDataTypes;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using SharedClasses.Other;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
    class ImageViewPagerControl : View, IImageViewPagerControl
    {
        public View View
        {
            get { return this; }
        }

        /// <summary>
        /// The session argument is not stored. Returning this lets the caller use the result of
        /// Create directly.
        /// </summary>
        public IImageViewPagerControl Create(ViewModels.FolderFileNodeViewModel[] nodes, int index, ISession session)
        {
            Nodes = nodes;
            Index = index;
            return this;
        }

        public bool ProcessGesture(Mobile.Controls.GestureType type, Mobile.Controls.SwipeDirection direction = Mobile.Controls.SwipeDirection.None)
        {
            // Only a single tap with a handler set counts as handled. Swipe direction is ignored,
            // and false tells the caller the gesture was not consumed.
            if (type == Mobile.Controls.GestureType.SingleTap && TapHandler != null)
            {
                TapHandler.Invoke();
                return true;
            }
            return false;
        }

        public Action TapHandler { get; set; }

        private int _index;

        public int Index
        {
            get { return _index; }
            set
            {
                // Change notification is raised only when the value actually differs, so setting
                // the same index twice notifies bindings once.
                if (value != _index)
                {
                    _index = value;
                    OnPropertyChanged("Index");
                }
            }
        }


        public ViewModels.FolderFileNodeViewModel[] Nodes { get; set; }
    }
}
