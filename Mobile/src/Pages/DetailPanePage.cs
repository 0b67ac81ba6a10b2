/*
 * Hosts one detail pane as the content of a navigation page, binds the page title to the pane's
 * Title and reacts to the pane's events. SetDetailView swaps panes and moves the event
 * subscriptions to the new one. Fullscreen changes toggle the navigation bar, a deleted item pops
 * the page, and the back button first leaves fullscreen before it navigates back.
 */
using Mobile.Controls.Pages;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Views.Panes;
using Mobile.Views.Panes.DetailPanes;
using System;
using Xamarin.Forms;
using Mobile.Helper;
using SharedClasses;

namespace Mobile.Pages
{
    class DetailPanePage : BaseContentPage, Mobile.Views.Panes.IDetailPaneViewHolder
    {
        public DetailPanePage(ISession session, DetailPane pane) : base(session, pane.Title, hasLeftButton: true)
        {
            SetDetailView(pane);

            this.SetBinding(Page.TitleProperty, "Title");
            // The binding above resolves "Title" against the pane set here, so the page title
            // follows the pane.
            this.BindingContext = pane;
        }

        protected override bool OnBackButtonPressed()
        {
            if(DetailView != null && DetailView.ShowFullscreen)
            {   // first normalize the view
                // Returning true consumes the back press, so the first press only leaves
                // fullscreen and a second press navigates back.
                DetailView.ShowFullscreen = !DetailView.ShowFullscreen;
                return true;
            }


            return base.OnBackButtonPressed();
        }

        public void OnDetailViewItemDeleted()
        {
            // Popping is routed through GuiThread, and any exception it throws is caught and
            // dropped here.
            GuiThread.ExecuteCustomAction(async () =>
            {
                try
                {
                    await Navigation.PopAsync();
                }
                catch(Exception) { }
            });
        }

        
        public void OnDetailViewItemDeleted(object sender, EventArgs e)
        {
            OnDetailViewItemDeleted();
        }

        public DetailPane DetailView { get; private set; }

        private void OnDetailViewFullscreenModeChanged(object sender, EventArgs e)
        {
            // The navigation bar is hidden while the pane is fullscreen and shown again when it
            // leaves fullscreen.
            DependencyResolver.Resolver.Resolve<INavigationBarController>().SetNavigationBarVisibilityForPage(this, !DetailView.ShowFullscreen);
        }

        public void SetDetailView(DetailPane newDetailview)
        {
            GuiThread.ExecuteCustomAction(() =>
            {
                // Detaching from the previous pane keeps its events from still reaching this page
                // after it has been replaced.
                if(DetailView != null)
                {
                    DetailView.FullscreenModeChanged -= OnDetailViewFullscreenModeChanged;
                    DetailView.ItemWasDeleted -= OnDetailViewItemDeleted;
                }

                DetailView = newDetailview;
                DetailView.HorizontalOptions = LayoutOptions.FillAndExpand;
                DetailView.FullscreenModeChanged += OnDetailViewFullscreenModeChanged;
                DetailView.ItemWasDeleted += OnDetailViewItemDeleted;

                Content = DetailView;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (DetailView != null)
            {
                DetailView.OnPaneDisappearing();
            }
        }
    }
}
