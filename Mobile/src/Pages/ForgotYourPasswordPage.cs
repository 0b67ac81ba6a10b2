using System;
using System.Linq;

using SharedClasses;
using SharedClasses.Properties;
using SharedClasses.DependencyResolver;

using BaseServer.TransportObjects;

using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Helper;
using Mobile.Controls;
using Mobile.Controls.Pages;
using Mobile.Controls.Entries;
using Mobile.Controls.Buttons;
using Xamarin.Forms;
using Mobile.Controls.Labels;



namespace Mobile.Pages
{
    class ForgotYourPasswordPage : BaseContentPage
    {
		#region private objects
		private SingleEntry emailEntry;
		#endregion


        #region Notes for the Xamarin.Forms Forgot your password page layout
		/// This section talks about the Xamarin.Form layouts
		/// and serves to document the Xamarin code for forms (similar to .axml files for normal Xamarin). 
		/// 

		///Main Layout of control. We use an AbsoluteLayout to just allow us to stack controls or place them anywhere. This is good 
		///for overlaying stuff over images or other controls.
		///AbsoluteLayout<- ScrollView <- StackLayout <- contains the main controls

		///AbsoluteLayout is added in the Content for the page
		/// Content= AbsoluteLayout
		///AbsoluteLayout- Image- This is for the background Image of the app. It is given full control over size (0-1 include all ). Must be added first 
		///Otherwise it will appear over existing controls. Also important to set the AbsoluteLayoutflags = AbsoluteLayoutFlags.All
		///AbsoluteLayout - ScrollView- this is added after the image and contains the controls for the Forgot Your Password page

		///StackLayout- act similar to LinearLayouts from Android, uses Orientation Property to change how controls are layed out

		#endregion

		public ForgotYourPasswordPage(ISession session) : base(session, TranslationGetter.Get("Forgot your password?"), isPageRequiresUserBeingLoggedIn: false) {

		}

		internal void Init()
		{
			var metrics = Resolver.Resolve<IMetrics>();

            emailEntry = new SingleEntry
			{
				Keyboard = Keyboard.Email,
				Hint = TranslationGetter.Get("Email address")
			};

			//This will load the email icon and assign it to the ImgSrc property
			Session.ResourceLoader.GetResourceImageSource("menu_email.png", s => emailEntry.ImgSrc = s);
           
			emailEntry.Completed += ( b, c ) => OnRecoverPasswordTappedAsync();

            AbsoluteLayout mainLayout;
            Content = mainLayout = new AbsoluteLayout();

			//Sets up the image for the background and add this first so it appears behind the other controls
			var bgImg = new Image { Aspect = Aspect.AspectFill };
			mainLayout.Children.Add(bgImg, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			Session.ResourceLoader.GetResourceImageSource("background.jpg", s => bgImg.Source = s);

            AbsoluteLayout.IAbsoluteList<View> children = mainLayout.Children; //We add these later, since they have to go on top of background, otherwise they wont appear
            ScrollView scrollView;
            children.Add(scrollView = new ScrollView{ VerticalOptions = LayoutOptions.FillAndExpand }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            scrollView.Content = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Padding = metrics.DefaultPadding, 
				WidthRequest = metrics.PreferredMasterPaneWidth,
				Spacing = metrics.DefaultSpacing,

				Children =
				{
					new DialogHeading(TranslationGetter.Get("Forgot your password?"), TranslationGetter.Get("Please enter your email address. We will send you a link to set a new password.")),
					emailEntry,
					new IconButton
					{
						Text = TranslationGetter.Get("OK"),
						Command = new Command(() => OnRecoverPasswordTappedAsync())
					},
					new IconButton
					{
						Text = TranslationGetter.Get("Sign in with Google"),
						Command = new Command(async () => await PageFactory.ShowGoogleSignInPageAsync(Session))
					},
					new IconButton
					{
						Text = TranslationGetter.Get("Sign in using an existing account"),
						Command = new Command(async () => await PageFactory.ShowLoginPageAsync(Session))
					}

				}
			};
			Padding = 0;
		}

        protected override void OnAppearing()
        {
            emailEntry.Focus();
        }

        private async void OnRecoverPasswordTappedAsync() {
			///This is the main function that recovers your password using the email address submitted
            string emailText = emailEntry.Text;
            if (string.IsNullOrEmpty(emailText))
            {
                Resolver.Resolve<IMessageDialog>().Display( 
                    TranslationGetter.Get("Error"),
                    TranslationGetter.Get("Please enter your email address.")
                );
                emailEntry.Focus();
                return;
            }
            else
            {
                if (!Tools.IsValidEmail(emailText))
                {
                    Resolver.Resolve<IMessageDialog>().Display(
                        TranslationGetter.Get("Error"),
                        TranslationGetter.Get("Please enter a valid email address.")
                    );
                    emailEntry.Focus();
                    return;
                }
            }

            //Show a progress spinner while the request is running
            IProgressDialog pDialog = Resolver.Resolve<IProgressDialog>();
            pDialog.ShowIndeterminateProgressDialog();

			//ResetUserPasswordAsync will send the email off  to the BaseServer and it will return a result so we know the status
			var responseResetPassword = await Session.ResetUserPasswordAsync(emailText);
			//after the process is complete we can stop the progress indicator
			pDialog.HideDialog();

			if (responseResetPassword == null || responseResetPassword.Result != SharedClasses.Defines.TLAPIResult.V1)
            {
                Resolver.Resolve<IMessageDialog>().Display(
                    TranslationGetter.Get("Error"), TranslationGetter.Get("There was an error while processing your request - please check the email address or try again later."));
                emailEntry.Focus();
            }
            else
            {
				//If we were successful send a message to the user to confirm
				Resolver.Resolve<IMessageDialog>().Display(
					TranslationGetter.Get("Request was sent"), TranslationGetter.Get("Check your emails for further instructions"));
                //And then redirect to the main page
                await PageFactory.ShowMainPageAsync(Session);
            }
        }
    }
}
