/*
 * Picture grid view whose items are one settable SelectableCollection.
 */
using Mobile.ViewModels;
namespace Mobile.Views
{
    internal interface IPictureGridView
    {
        SelectableCollection Items { get; set; }
    }
}
