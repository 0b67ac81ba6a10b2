/*
 * Holds a replaceable detail pane and is told when its item is deleted.
 */
using Mobile.Views.Panes.DetailPanes;
namespace Mobile.Views.Panes
{
    internal interface IDetailPaneViewHolder
    {
        void SetDetailView(DetailPane newDetailview);
        DetailPane DetailView { get; }
        void OnDetailViewItemDeleted();
    }
}
