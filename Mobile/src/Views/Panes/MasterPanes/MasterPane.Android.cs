using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Mobile.Controls;
using Mobile.Pages;
using Mobile.ViewModels;
using Mobile.Interfaces;
using Mobile.Views.Panes.DetailPanes;
using Mobile.Extensions;
using BaseServer.Core.Helper;
using Mobile.Helper;
using SharedClasses;

namespace Mobile.Views.Panes.MasterPanes
{
    /// <summary>
    /// Common code for master panes.
    /// </summary>
    internal abstract class MasterPane : PaneView
    {
        #region Private

        /// <summary>
        /// The colors.
        /// </summary>
        private static readonly MobileDependencyServices.IColors colors = 
            DependencyResolver.Resolver.Resolve<MobileDependencyServices.IColors>();

        #endregion

        #region Internal

        /// <summary>
        /// The view-model from the parent view.
        /// </summary>
        protected readonly BaseViewModel ParentItem;

        /// <summary>
        /// Execute the refresh.
        /// </summary>
        /// <returns>A task to wait on.</returns>
        internal abstract Task ExecuteRefreshAsync();

        /// <summary>
        /// The selectable pane implementation.
        /// </summary>
        /// <returns>The selectable pane interface of this implementation.</returns>
        internal abstract ISelectableCollectionView SelectableCollectionView();

        /// <summary>
        /// Parametrized constructor.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="parentItem">The view-model of the Master/Detail pane.</param>
        internal MasterPane(BaseViewModel parentItem, ISession session) : base(session)
        {
            ParentItem = parentItem;
        }

        /// <summary>
        /// Handler for a tapped item.
        /// </summary>
        /// <param name="tappedItem">The item that got tapped.</param>
        /// <param name="items">All the items (for sequential access by the details view)</param>
        /// <returns>A task to wait on.</returns>
        internal async Task OnItemTappedAsync(BaseViewModel tappedItem, ISelectableCollection items)
        {
            if (tappedItem != null)
            {
                Color color;
                if (DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().IsTablet)
                {
                    color = Color.White;
                }
                else
                {
                    color = colors.PrimaryColor;
                }

                var detailPane = await DetailPaneFactory.GetDetailPaneAsync(Session, tappedItem, items, color,
                    ParentItem);

                if (detailPane != null)
                {
                    if (DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().IsTablet)
                    {
                        this.ParentView<TwoPaneLayoutPage>().SetDetailView(detailPane);
                    }
                    else
                    {
                        var detailPanePage = new DetailPanePage(Session, detailPane);

                        await PageFactory.PushPageAsync(detailPanePage);
                    }
                }
                else
                {
                    // default fallback homepage
                    var detailPage = new TwoPaneLayoutPage(Session);
                    detailPage.Init(tappedItem);

                    await PageFactory.PushPageAsync(detailPage);
                }
            }
        }

        #endregion
    }
}
