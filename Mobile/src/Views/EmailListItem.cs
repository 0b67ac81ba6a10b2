/*
 * Displays one row of an email list: an email label on the left, truncated at the tail, and a
 * square delete button on the right. The row stays empty until Init is called. Init stores the
 * owning list, binds the label to the "Email" property of the binding context, and adds both
 * children. Pressing delete asks the owning list to remove the email shown in this row.
 */
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using SharedClasses;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Views
{
	internal class EmailListItem : RelativeLayout
	{
		private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();
		/// <summary>
		/// The row is one button height plus one padding tall, and the button sits at padding/2
		/// from the top, so half a padding remains above and below it. For example, 44 + 8 gives
		/// 52, with the button spanning 4 to 48.
		/// </summary>
		internal static double ItemHeight = DependencyResolver.Resolver.Resolve<IMetrics>().ButtonHeight + DependencyResolver.Resolver.Resolve<IMetrics>().DefaultPadding;
		private EmailsInputListView containingList;
		private BaseLabel emailLabel = new BaseLabel
		{
			InputTransparent = true,
			TextColor = colors.PrimaryColor.TitleTextColorForThisBackground(),
			FontSize = FontSizes.Large,
			YAlign = TextAlignment.Center,
			LineBreakMode = LineBreakMode.TailTruncation
		};

		public EmailListItem()
		{
		}
		internal string Text
		{
			get{ return emailLabel.Text; }
			set{ emailLabel.Text = value; }
		}

		internal void Init(EmailsInputListView listView)
		{
			containingList = listView;
			emailLabel.SetBinding(Label.TextProperty, "Email");

			var deleteButtonView = ((IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>()).SetProperties("iconbutton_delete.png", TranslationGetter.Get("Delete"), new Command(OnDeletePressed));

			var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

			// The label starts at x = padding and is W - 2*padding - ButtonHeight wide, so it ends
			// at W - padding - ButtonHeight, exactly where the delete button begins.
			Children.Add(emailLabel,
					Constraint.Constant(metrics.DefaultPadding),
					Constraint.Constant(metrics.DefaultPadding),
					Constraint.RelativeToParent(p => p.Width - (2 * metrics.DefaultPadding + metrics.ButtonHeight)),
					Constraint.RelativeToParent(p => p.Height - 2 * metrics.DefaultPadding));

			Children.Add((View) deleteButtonView,
					Constraint.RelativeToParent(p => p.Width - metrics.DefaultPadding - metrics.ButtonHeight),
					Constraint.Constant(metrics.DefaultPadding / 2),
					Constraint.Constant(metrics.ButtonHeight),
					Constraint.Constant(metrics.ButtonHeight));

			HeightRequest = ItemHeight;
			HorizontalOptions = LayoutOptions.Fill;
		}

		private void OnDeletePressed()
		{
			// The row is identified to the list by its displayed email string, not by the item
			// itself.
			containingList.RemoveEmailFromList(Text);
		}
	}
}
