using System.Linq;
using Xamarin.Forms;

namespace Mobile.Controls
{
	/// <summary>
	/// An implementation of AbsoluteLayout which stacks things like a layout,
	/// rather than absolutely positioning them which can lead to problems
	/// when the absolute positioning is based on percentages and sizing requests
	/// cannot be completed.  This leads to layouts not always working as expected.
	/// This class just ensures that the children are all stacked on top of eachother 
	/// in order and that they all fill the entire layout
	/// </summary>
	internal class ZOrderedStackLayout : Xamarin.Forms.AbsoluteLayout
	{
		public ZOrderedStackLayout()
			: base()
		{
		}

		internal void AddView(View view)
		{
			Children.Add(view, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

		internal Xamarin.Forms.ActivityIndicator AddActivityIndicator()
		{
			var activityIndicator = new ActivityIndicator();
			AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.PositionProportional);

			Children.Add(activityIndicator);
			return activityIndicator;
		}
	}
}
