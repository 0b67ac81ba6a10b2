/*
 * Builds a checkbox-style row from a Switch with a title label and a detail label, placed in a
 * RelativeLayout just right of the switch. The detail label shows one of two texts, chosen by the
 * switch state. Changes to the switch, to either detail text or to IsEnabled all pass through the
 * OnPropertyChanged override. That override either refreshes the detail label or copies the
 * enabled state onto the switch.
 */
using System.Runtime.CompilerServices;
using Mobile.Controls.CustomWebView;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using SharedClasses;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Controls
{
	class Checkbox : RelativeLayout, ICheckbox
	{
		static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

		string _checkedText;
		string _notCheckedText;

		readonly Switch switchControl;
		readonly Label titleLabel;
		readonly Label detailLabel;

		public Checkbox()
		{
			var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
			HeightRequest = metrics.TwoLineCellHeight;
			switchControl = new Switch { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
			// A user toggle raises "IsChecked" here, so the detail text refreshes just as it does
			// when IsChecked is set in code.
			switchControl.Toggled += (sender, e) => { OnPropertyChanged("IsChecked"); };
			Padding = 0;
			Children.Add(switchControl,
						 Constraint.Constant(0),
						 Constraint.Constant(metrics.ListTextY),
						 null, null);
			titleLabel = new BaseLabel
			{
				YAlign = Xamarin.Forms.TextAlignment.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				FontSize = FontSizes.Large
			};
			HorizontalOptions = LayoutOptions.FillAndExpand;
			// The x position comes from the switch's laid-out right edge plus spacing, so both
			// labels move if the switch width changes.
			Children.Add(titleLabel,
						 Constraint.RelativeToView(switchControl, (parent, view) => view.Bounds.Right + metrics.DefaultSpacing),
						 Constraint.Constant(metrics.ListTextY),
						 null, null);
			detailLabel = new BaseLabel
			{
				YAlign = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				FontSize = FontSizes.Regular,
				TextColor = colors.PrimaryColor.DetailTextColorForThisBackground()
			};
			Children.Add(detailLabel,
						 Constraint.RelativeToView(switchControl, (parent, view) => view.Bounds.Right + metrics.DefaultSpacing),
						 Constraint.Constant(metrics.ListTextDetailY),
						 null, null);
			// Both detail texts are still null at this point, so the detail label starts with no
			// text until one is assigned.
			SetText();
		}

		public string Text
		{
			set { titleLabel.Text = value; }
		}

		public string CheckedDetailText
		{
			get { return _checkedText; }
			set
			{
				// Assigning the same string again raises no notification and leaves the detail
				// label untouched.
				if (value != _checkedText)
				{
					_checkedText = value;
					OnPropertyChanged();
				}
			}
		}

		public string NotCheckedDetailText
		{
			get { return _notCheckedText; }
			set
			{
				if (value != _notCheckedText)
				{
					_notCheckedText = value;
					OnPropertyChanged();
				}
			}
		}

		public bool IsChecked
		{
			get { return switchControl.IsToggled; }
			set
			{
				// Equal values are ignored, so setting IsChecked to its current state neither
				// touches the switch nor raises a notification.
				if (value != switchControl.IsToggled)
				{
					switchControl.IsToggled = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The detail label is chosen from the current switch state, e.g. when checked it shows
		/// CheckedDetailText even if only NotCheckedDetailText just changed.
		/// </summary>
		void SetText()
		{
			if (IsChecked)
				detailLabel.Text = CheckedDetailText;
			else
				detailLabel.Text = NotCheckedDetailText;
		}


		/// <summary>
		/// Property changed event handler
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The base call runs first so listeners and bindings see the change before the detail
			// label or switch is updated.
			base.OnPropertyChanged(propertyName);
			switch (propertyName)
			{
				case "IsChecked":
				case "CheckedDetailText":
				case "NotCheckedDetailText":
					SetText();
					break;
				// IsEnabled is a bindable property of the control itself, so its change arrives
				// here and the inner switch follows it.
				case "IsEnabled":
					switchControl.IsEnabled = IsEnabled;
					break;
			}
		}

		/// <summary>
		/// The explicit interface member forwards to the inherited IsEnabled, so setting it through
		/// ICheckbox takes the same path and also updates the switch.
		/// </summary>
		bool ICheckbox.IsEnabled
		{
			get { return IsEnabled; }
			set { IsEnabled = value; }
		}
	}
}
