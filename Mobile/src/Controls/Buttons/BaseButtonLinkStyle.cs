/*
 * A centred label styled like a link. When tapped, it executes its bindable Command with the label
 * itself as the parameter, and a tap with no Command does nothing.
 */
using System.Windows.Input;
using Mobile.Extensions;
using SharedClasses;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using Mobile.Styles;

namespace Mobile.Controls.Buttons
{
    internal class BaseButtonLinkStyle : BaseLabel
    {
        #region Button specific properties
        /// <summary>
        /// Bindable so that Command can be set through data binding. Its default is null.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<BaseButtonLinkStyle, ICommand>(p => p.Command, default(ICommand));

        #endregion

        static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        public BaseButtonLinkStyle()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            // The text colour is derived from the primary colour by
            // DetailTextColorForThisBackground, and the height comes from the resolved metrics.
            TextColor = colors.PrimaryColor.DetailTextColorForThisBackground();
            YAlign = TextAlignment.Center;
            XAlign = TextAlignment.Center;
            
            // The recognizer always calls OnTapped, which reads Command at tap time, so a Command
            // set or rebound after construction is still used.
            GestureRecognizers.Add
            (
                new TapGestureRecognizer()
                {
                    Command = new Command(OnTapped), 
                }
            );

            FontSize = FontSizes.Regular;
            HeightRequest = metrics.ButtonHeight;
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private void OnTapped()
        {
            if (Command != null)
                Command.Execute(this);
        }
    }
}
