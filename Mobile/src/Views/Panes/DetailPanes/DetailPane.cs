using System;
using Mobile.ViewModels;
using Xamarin.Forms;
using Mobile.Interfaces;
using Mobile.Views.Layouts.DetailLayout;
using Xamarin.Forms.Platform.Android;

namespace Mobile.Views.Panes.DetailPanes
{
    internal abstract class DetailPane : PaneView
    {
        internal DetailPane(ISession session, Xamarin.Forms.Color backgroundColorInWindowMode)
            : base(session)
        {
            //set my background to the same background as that of the overall detail layout
            //so that when we resize to window mode, we don't see any background issues at the top left and
            //top right of the pane
            BackgroundColor = backgroundColorInWindowMode;
            this.backgroundColorInWindowMode = backgroundColorInWindowMode;
        }

        /// <summary>
        /// The fullscreen mode of this pane has changed either because of a call from code or a user interface interaction
        /// </summary>
        internal event EventHandler FullscreenModeChanged;

        internal event EventHandler ItemWasDeleted;

        private Xamarin.Forms.Color backgroundColorInWindowMode;

        private bool _showFullscreen = false;

        internal bool ShowFullscreen
        {
            get
            {
                return _showFullscreen;
            }

            set
            {
                if(_showFullscreen != value)
                {
                    _showFullscreen = value;

                    if(FullscreenModeChanged != null)
                    {
                        FullscreenModeChanged(this, null);
                    }

                    //if we are currently in full screen mode, we want to make the background of this view as black
                    //otherwise, we want to keep it to the backgroundColorInWindowMode
                    if (_showFullscreen)
                    {
                        BackgroundColor = Xamarin.Forms.Color.Black;
                    }
                    else
                    {
                        BackgroundColor = backgroundColorInWindowMode;
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses will call this method whenever an item is deleted.
        /// This lets the parent panes know so that they can update any bindings.
        /// </summary>
        protected void NotifyDeleted()
        {
            if(ItemWasDeleted != null)
            {
                ItemWasDeleted(this, null);
            }
        }
    }
}
