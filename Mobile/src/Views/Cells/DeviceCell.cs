/*
 * A list cell that shows a device icon, a title and a detail line, placed at fixed metric
 * positions in the MultiSelectCell's relative inner layout. The text and colours are bound to view
 * model properties. The icon source is set in code when the cell appears, once the view model
 * delivers the icon.
 */
using System.Runtime.CompilerServices;
using Mobile.Controls;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Views.Cells
{
	internal class DeviceCell : MultiSelectCell
	{
		private readonly Image deviceIcon;

		public DeviceCell ()
		{
			IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics> ();
			deviceIcon = new Image ();
			// Only the opacity is bound, so the view model controls the icon's visibility while
			// OnAppearing sets its Source.
			deviceIcon.SetBinding (Image.OpacityProperty, "ImageOpacity");
			BaseLabel title = new BaseLabel {
				FontSize = FontSizes.Large
			};
			title.FontSize = FontSizes.Large;
			title.YAlign = TextAlignment.Start;
			title.LineBreakMode = LineBreakMode.TailTruncation;
			title.SetBinding (Label.TextProperty, "Title");
			title.SetBinding (Label.TextColorProperty, "TitleTextColor");


			BaseLabel detailLabel = new BaseLabel{ FontSize = FontSizes.Regular };
			detailLabel.FontSize = FontSizes.Regular;
			detailLabel.YAlign = TextAlignment.Start;
			detailLabel.LineBreakMode = LineBreakMode.TailTruncation;
			detailLabel.SetBinding (Label.TextProperty, "DetailText");
			detailLabel.SetBinding (Label.TextColorProperty, "DetailTextColor");


			// The icon is a square of AvatarWidth on each side, placed at the avatar offset.
			Layout.InnerLayout.Children.Add (deviceIcon, Constraint.Constant (metrics.AvatarX), 
				Constraint.Constant (metrics.AvatarY), 
				Constraint.Constant (metrics.AvatarWidth), 
				Constraint.Constant (metrics.AvatarWidth));
			// The width fills the parent minus the text offset and padding, for example 320 − 72 −
			// 16 = 232. The null height lets the label size itself.
			Layout.InnerLayout.Children.Add (title, Constraint.Constant (metrics.ListTextX), 
				Constraint.Constant (metrics.ListTextY), 
				Constraint.RelativeToParent (p => {
					return p.Width - metrics.ListTextX - metrics.DefaultPadding;
				}), null);

			Layout.InnerLayout.Children.Add (detailLabel, Constraint.Constant (metrics.ListTextX), 
				Constraint.Constant (metrics.ListTextDetailY), 
				Constraint.RelativeToParent (p => {
					return p.Width - metrics.ListTextX - metrics.DefaultPadding;
				}), null);
		}

		protected override void OnAppearing () {
			base.OnAppearing ();
			// Any other binding context leaves the icon with whatever source it already had.
			var device = BindingContext as InstanceInfoViewModel;
			if (device != null) {
				device.IconForInstance (delegate(ImageSource iconSrc) {
					deviceIcon.Source = iconSrc;
				});
			}
		}
	}
}
