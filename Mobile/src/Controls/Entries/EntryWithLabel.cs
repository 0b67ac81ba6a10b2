/*
 * Provides a text entry with a floating caption: an icon on the left, a small label above, and the
 * input box below, placed at fixed offsets taken from the metrics. The label starts fully
 * transparent and fades in the first time the inner entry gains focus, or whenever Text is set. It
 * shows the placeholder as a caption once the box itself may no longer display it. Tapping
 * anywhere on the control focuses the inner entry. Most properties and events pass straight
 * through to that entry.
 */
using System;
using MobileInterfaces;
using SharedClasses;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using Mobile.Styles;

namespace Mobile.Controls.Entries
{
	internal class EntryWithLabel : RelativeLayout, IEntry
	{
		private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();
		internal readonly Label label;
		internal readonly BaseEntry entry;
		private readonly Image icon;
		private bool hintShown;

		public EntryWithLabel()
		{
			var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

			// The icon and the label are InputTransparent, so they do not take taps themselves; a
			// tap on them or on empty space is handled here and moves focus to the inner entry.
			GestureRecognizers.Add(new TapGestureRecognizer {Command = new Command(OnTapped)});

			HeightRequest = metrics.EntryWithLabelHeight;

			icon = new Image {InputTransparent = true};

			label = new BaseLabel
			{
				InputTransparent = true,
				TextColor = colors.PrimaryColor.HintTextColorForThisBackground(),
				FontSize = FontSizes.Small,
				HeightRequest = metrics.EntryWithLabelLabelHeight,
				XAlign = TextAlignment.Start,
				YAlign = TextAlignment.Center,
				Opacity = 0
			};

			entry = new BaseEntry
			{

				HeightRequest = metrics.EntryWithLabelEntryHeight,
			};
			entry.Focused += OnEntryFocused;

			// The icon uses the same top offset as the entry (padding + label height + spacing),
			// so it lines up with the input row, not the caption. For example, padding 8, label
			// height 16 and spacing 4 put both at y = 28.
			Children.Add(icon,
					Constraint.Constant(0),
					Constraint.Constant(metrics.DefaultPadding + metrics.EntryWithLabelLabelHeight + metrics.DefaultSpacing),
					Constraint.Constant(metrics.AvatarImageContentSize),
					Constraint.Constant(metrics.AvatarImageContentSize));

			Children.Add(label,
					Constraint.Constant(metrics.ListTextX - metrics.DefaultPadding),
					Constraint.Constant(metrics.DefaultPadding),
					Constraint.RelativeToParent(p => p.Width),
					Constraint.Constant(metrics.EntryWithLabelLabelHeight));

			// The width is the parent width minus this child's x offset (ListTextX -
			// DefaultPadding), so the entry's right edge meets the parent's right edge.
			Children.Add(entry,
					Constraint.Constant(metrics.ListTextX - metrics.DefaultPadding),
					Constraint.Constant(metrics.DefaultPadding + metrics.EntryWithLabelLabelHeight + metrics.DefaultSpacing),
					Constraint.RelativeToParent(p => p.Width - metrics.ListTextX + metrics.DefaultPadding),
					Constraint.Constant(metrics.EntryWithLabelEntryHeight));

		}

		public Color PlaceholderTextColor
		{
			get { return entry.PlaceholderTextColor; }
			set { entry.PlaceholderTextColor = value; }
		}
		public Color TextColor
		{
			get { return entry.TextColor; }
			set { entry.TextColor = value; }
		}
		public bool IsPassword
		{
			set { entry.IsPassword = value; }
		}

		public event EventHandler Completed
		{
			add { entry.Completed += value; }
			remove { entry.Completed -= value; }
		}

		internal event EventHandler<TextChangedEventArgs> TextChanged
		{
			add { entry.TextChanged += value; }
			remove { entry.TextChanged -= value; }
		}
		public string Text
		{
			get { return entry.Text; }
			// Setting text shows the caption immediately, using whatever placeholder is current.
			// This keeps the hint visible once filled text would hide the placeholder. It does not
			// set hintShown.
			set
			{
				entry.Text = value;
				label.Text = entry.Placeholder;
				label.FadeTo(1);
			}
		}
		public string Placeholder
		{
			set
			{
				// The label gets the text while still at opacity 0, so the caption is ready
				// whenever it fades in.
				label.Text = value;
				entry.Placeholder = value;
			}
		}
		public ImageSource ImgSrc
		{
			set{ icon.Source = value; }
		}

		public Keyboard Keyboard
		{
			set{ entry.Keyboard = value; }
		}


		private void OnTapped()
		{
			entry.Focus();
		}

		private void OnEntryFocused(object s, EventArgs e)
		{
			// hintShown is never reset, so the fade runs only on the first focus and the caption
			// stays visible after focus leaves.
			if (!hintShown && entry.IsFocused)
			{
				hintShown = true;
				label.Text = entry.Placeholder;
				label.FadeTo(1);
			}
		}

		public bool EditingEnabled
		{
			// Only the inner entry is enabled or disabled here, unlike IEntry.IsEnabled, which
			// affects the whole layout. The text colour switches between detail and title shades
			// chosen for a white background.
			set
			{
				entry.IsEnabled = value;
				if (!value)
				{
					entry.TextColor = Color.White.DetailTextColorForThisBackground();
				}
				else
				{
					entry.TextColor = Color.White.TitleTextColorForThisBackground();
				}
			}
		}

		/// <summary>
		/// Explicit IEntry members: the background applies to the whole layout, while Focus goes to
		/// the inner entry and returns its result.
		/// </summary>
		Color IEntry.BackgroundColor { get { return BackgroundColor; } set {BackgroundColor = value;} }
		bool IEntry.IsEnabled { set { IsEnabled = value; } }
		bool IEntry.Focus(){ return entry.Focus(); }
	}
}
