/*
 * Implements the selectable layout contract on one RelativeLayout that serves as both the outer
 * and the inner layout. The interface's BindingContext reads and writes the Forms base property.
 */
using Mobile.MobileDependencyServices;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
	sealed class SelectableLayout: RelativeLayout, ISelectableLayout
	{
		public SelectableLayout ()
		{
		}

		public void OnSelectionModeChangedAsync(bool selectionMode, uint time = 250)
		{ 
		}

		public void OnSelectionChanged(bool selected)
		{			
		}

		public Layout OuterLayout 
		{
			get 
			{
				return this;
			}
		
		}

		public RelativeLayout InnerLayout 
		{
		
			get 
			{
				return this;
			}
		}

		object ISelectableLayout.BindingContext
		{
			get
			{
				return base.BindingContext;
			}

			set
			{
				base.BindingContext = value;
			}
		}
	}
}
