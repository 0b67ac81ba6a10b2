/*
 * A list header that binds a label to "Text" and a spinner to "IsLoading" on its binding context.
 * When that context is a ListHeaderViewModel, the header takes the two-line height if the model
 * reports something to show, and otherwise collapses to zero height and hides. FromModel builds a
 * header with its context already assigned. Height and visibility are worked out only when the
 * binding context changes, not when the model's properties change later.
 */
using System;
using Mobile.Extensions;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Mobile.Styles;

namespace Mobile.Controls
{
    class ListHeaderView : ContentView
    {
        static readonly MobileDependencyServices.IColors colors = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IColors>();

        public ListHeaderView()
	    {
            var metrics = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMetrics>();
	        var textLabel = new BaseLabel()
	        {
                FontSize = FontSizes.Regular,
                TextColor = colors.PrimaryColor.DetailTextColorForThisBackground(),
            };	        
            textLabel.SetBinding(Label.TextProperty, "Text");

	        var progressIndicator = new ActivityIndicator()
	        {
	            Color = colors.PrimaryColor.TitleTextColorForThisBackground()
	        };
            progressIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            // Binding IsVisible as well as IsRunning means the spinner takes up no layout space
            // when nothing is loading.
            progressIndicator.SetBinding(IsVisibleProperty, "IsLoading");
	       
            var layout = new StackLayout
	        {
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(
                    metrics.DefaultPadding,
                    metrics.DefaultPadding,
                    metrics.DefaultPadding,
                    metrics.DefaultPadding),
                Children =
	            {
	                progressIndicator,
                    textLabel
	            }
	
	        };
	        Content = layout;
	    }

        internal static ListHeaderView FromModel(Object model)
        {
            return new ListHeaderView() {BindingContext = model};
        }

	    protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged();
	        var model = BindingContext as ListHeaderViewModel;
            // A null context or one of another type leaves height and visibility as they are,
            // while the text and loading bindings still apply.
            if (model == null)
                return;
            var metrics = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMetrics>();
            // Example: Text "" with IsLoading false makes IsVisible false, so HeightRequest
            // becomes 0 and both the content and the header hide.
            if (model.IsVisible)
                HeightRequest = metrics.TwoLineCellHeight;
            else
                HeightRequest = 0;
            Content.IsVisible = model.IsVisible;
            IsVisible = model.IsVisible;
	    }
    }
}
