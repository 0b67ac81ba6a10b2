/*
 * A list cell for a folder or file node that shows an icon, a title and a word-wrapped detail line
 * at fixed metric positions. When the cell appears, a node with ImagePreview set requests a scaled
 * image from the session's icon loader as raw bytes, and any other node asks its view model for an
 * icon. Both paths end in SetIconSrc on the UI thread.
 */
using Mobile.Controls;
using SharedClasses;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Extensions;
using System.Threading;
using System.IO;
using Mobile.Styles;

namespace Mobile.Views.Cells
{
	internal class FolderFileNodeListCell : MultiSelectCell 
	{
		private readonly Image icon;
		public FolderFileNodeListCell ()
		{
			IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics> ();
			icon = new Image {
				WidthRequest = metrics.AvatarWidth,
				HeightRequest = metrics.AvatarWidth,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The icon and both labels are input-transparent, so taps reach the cell rather than
			// its children.
			icon.InputTransparent = true;
			BaseLabel title = new BaseLabel {
				FontSize = FontSizes.Large
			};
			title.SetBinding (Label.TextProperty, "Title");
			title.SetBinding (Label.TextColorProperty, "TitleTextColor");
			title.InputTransparent = true;
			title.FontSize = FontSizes.Large;
			title.YAlign = TextAlignment.Start;
			title.LineBreakMode = LineBreakMode.TailTruncation;
			BaseLabel detailLabel = new BaseLabel{ FontSize = FontSizes.Regular };
			detailLabel.SetBinding (Label.TextProperty, "DetailText");
			detailLabel.SetBinding (Label.TextColorProperty, "DetailTextColor");
			detailLabel.InputTransparent = true;
			detailLabel.FontSize = FontSizes.Regular;
			detailLabel.YAlign = TextAlignment.Start;
			// Unlike the truncated title, the detail text wraps onto further lines.
			detailLabel.LineBreakMode = LineBreakMode.WordWrap;

			Layout.InnerLayout.Children.Add (icon, Constraint.Constant (metrics.AvatarX), 
				Constraint.Constant (metrics.AvatarY), 
				Constraint.Constant (metrics.AvatarWidth), 
				Constraint.Constant (metrics.AvatarWidth));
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

		/// <summary>
		/// The stream factory builds a new MemoryStream over the same bytes on each call, so the
		/// source can be read more than once. The cancellation token is not used.
		/// </summary>
		private void OnIconLoaded (byte[] data, CancellationToken cancellationToken)
		{
			var imgSrc =  ImageSource.FromStream(() => new MemoryStream (data));
			DependencyResolver.Resolver.Resolve<IUIThread> ().Invoke<ImageSource> (SetIconSrc, imgSrc);
		}

		void SetIconSrc(ImageSource s)
		{
			icon.Source = s;
		}

		/// <summary>
		/// Marshals the view model's icon onto the UI thread just as OnIconLoaded does.
		/// </summary>
		void OnImgSrcLoaded(ImageSource imgSrc)
		{
			DependencyResolver.Resolver.Resolve<IUIThread> ().Invoke<ImageSource> (SetIconSrc, imgSrc);
		}

		protected override void OnAppearing () {
			base.OnAppearing ();
			var file = BindingContext as FolderFileNodeViewModel;
			if (file != null) {
				if (file.ImagePreview) {
					var metrics = DependencyResolver.Resolver.Resolve<IMetrics> ();
					// Width and height are both the avatar content size converted by RealPixels,
					// so the requested size is square. UpdatedAt is passed along with the id.
					file.Session.FolderFileNodeIconLoader.GetScaledImageFileRawData (file.Id, 
						VisualElementExtensions.RealPixels (metrics.AvatarImageContentSize), 
						VisualElementExtensions.RealPixels (metrics.AvatarImageContentSize), 
						file.UpdatedAt, 
						OnIconLoaded);
				} else {
					file.GetIconAsync (OnImgSrcLoaded);
				}
			}
		}
	}
}
