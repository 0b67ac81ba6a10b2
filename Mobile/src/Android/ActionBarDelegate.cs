/*
 * The framework action bar that Xamarin.Forms asks the main activity for. The activity shows the
 * support action bar of its app-compat delegate instead, so this one only stands for it.
 */
namespace Mobile.Android
{
	class ActionBarDelegate : global::Android.App.ActionBar
	{
		readonly MainActivity activity;

		public ActionBarDelegate (MainActivity activity)
		{
			this.activity = activity;
		}
	}
}
