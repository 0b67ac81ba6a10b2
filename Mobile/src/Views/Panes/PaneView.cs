/*
 * Base for panes that fill their container and keep the session for subclasses. Subclasses supply
 * Title and may override OnPaneDisappearing.
 */
using Mobile.Interfaces;
using MobileInterfaces;
using Xamarin.Forms;

namespace Mobile.Views.Panes
{
    abstract class PaneView : ContentView, IPaneView
    {
        protected PaneView(ISession session)
        {
            Session = session;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public abstract string Title { get; }

        protected ISession Session { get; private set; }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Each time Content is replaced, the new view is made to fill vertically, so
            // subclasses need not set it. Null content is skipped.
            if (propertyName == "Content" && Content != null)
            {
                Content.VerticalOptions = LayoutOptions.FillAndExpand;
            }
        }

        internal virtual void OnPaneDisappearing()
        {
        }

        /// <summary>
        /// Explicit implementation maps IPaneView's Content onto the ContentView's own Content.
        /// </summary>
        View IPaneView.Content
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
