/*
 * Header data whose visibility is derived: it is shown when Text is non-empty or IsLoading is set.
 */
using MobileInterfaces;

namespace Mobile.ViewModels
{
    class ListHeaderViewModel : IListHeaderViewModel
    {
        public ListHeaderViewModel ()
        {
        }

        public string Text { get; set; }

        public bool IsLoading { get; set; }

		public bool IsVisible { get { return !string.IsNullOrEmpty(Text) || IsLoading; } }
    }
}
