/*
 * Builds a vertical stack of entry controls of one type: each AddEntry call creates and configures
 * a new entry, then appends it below the ones added before, in call order.
 */
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Controls.Entries
{
	internal class EntryStack<T> : ContentView where T : IEntry, new()
	{
		private readonly StackLayout layout = new StackLayout { Padding = DependencyResolver.Resolver.Resolve<IMetrics>().ViewStackPadding, Spacing = 0 };

		public EntryStack()
		{
			Content = layout;
		}

		public T AddEntry(string hint, ImageSource imgSrc = null, bool isPassword = false, Keyboard keyboard = null, bool isEnabled = true)
		{
			var e = new T
			{
				Placeholder = hint,
				ImgSrc = imgSrc,
				IsPassword = isPassword,
				IsEnabled = isEnabled
			};
			T entry = e;
			// A null keyboard leaves the entry's own default keyboard in place.
			if (keyboard != null)
			{
				entry.Keyboard = keyboard;
			}
			// The double cast compiles for any T, but at runtime T must derive from View or this
			// throws InvalidCastException.
			layout.Children.Add((View)(object)entry);
			return entry;
		}
	}
}
