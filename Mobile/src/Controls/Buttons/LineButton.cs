/*
 * Builds a row with a square icon at the left and a link-styled button to its right, both as tall
 * as the avatar content size from the resolved metrics. Callers set it up through write-only
 * properties. Text and Command pass straight to the button. ImgSrc asks the session's resource
 * loader for an image source and assigns it to the icon in a callback.
 */
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Controls.Buttons
{
    class LineButton : RelativeLayout
    {
        private readonly Image icon;
        private readonly BaseButtonLinkStyle button;
        private readonly ISession session;

        public LineButton(ISession session)
        {
            this.session = session;
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            HeightRequest = metrics.AvatarImageContentSize;            
            VerticalOptions = LayoutOptions.Fill;
            
            icon = new Image()
            {
                HorizontalOptions = LayoutOptions.Start,
                Scale = 1
            };
            Children.Add(icon, Constraint.Constant(0), Constraint.Constant(0), Constraint.Constant(metrics.AvatarImageContentSize), Constraint.Constant(metrics.AvatarImageContentSize));

            button = new BaseButtonLinkStyle()
            {
                HeightRequest = metrics.AvatarImageContentSize,                 
                FontSize = FontSizes.Large,
                BackgroundColor = Color.Transparent,
            };
            // The button starts at ListTextX minus DefaultPadding, so its text lines up with list
            // text. Null width and height constraints leave its size to its own measurement.
            Children.Add (button, Constraint.Constant (metrics.ListTextX - metrics.DefaultPadding), Constraint.Constant (0), null, null);
        }

        internal string ImgSrc
        {
            set 
            {
                // The icon gets its source only when the loader invokes the callback, so it stays
                // blank until then.
                session.ResourceLoader.GetResourceImageSource(value, s => { icon.Source = s; }); 
            }
        }

        public string Text
        {          
            set { button.Text = value; }
        }

        public Command Command
        {            
            set { button.Command = value; }
        }       
    }
}
