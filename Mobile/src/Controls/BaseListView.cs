/*
 * Supplies a ListView subclass whose background starts out transparent.
 */
using Xamarin.Forms;

namespace Mobile.Controls
{
	class BaseListView : ListView
	{
		public BaseListView()
		{
			BackgroundColor = Color.Transparent;
		}
	}
}
