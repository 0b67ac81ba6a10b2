/*
 * Builds and drives the email and password sign-in tab. InitAsync creates the two entries and the
 * buttons inside a BackgroundLogoScrollView and fills in the last used email. It must run before
 * the page appears, because OnAppearing reads the entries it creates. Return in the email entry
 * moves focus to the password. Return there, or a tap on the sign-in button, leads to LoginAsync,
 * which either opens the main page or shows an error and clears the password.
 */
using System;
using System.Threading.Tasks;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Entries;
using Mobile.Controls.Pages;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Xamarin.Forms;

namespace Mobile.Pages.SignInAndUpPages
{
    internal class LoginPage : BaseContentPage
    {
        #region private fields

        private BigEntry loginEntry;
        private BigEntry passwordEntry;

        #endregion

        #region constructors

        /// <summary>
        /// The tab title is the translated sign-in text; no controls exist until InitAsync is
        /// called.
        /// </summary>
        public LoginPage(ISession session) : base(session, TranslationGetter.Get("Sign in"))
        {

        }

        #endregion

        #region internal methods

        internal async Task InitAsync()
        {
            Icon = await ImageSourceCache.GetImageAsync("tabbedpage_signin.png");
            loginEntry = new BigEntry
            {
                Keyboard = Keyboard.Email,
                Hint = TranslationGetter.Get("Email address")
            };
            passwordEntry = new BigEntry
            {
                Keyboard = Keyboard.Default,
                Hint = TranslationGetter.Get("Password"),
                IsPassword = true
            };
            loginEntry.Completed += OnLoginEntryCompleted;
            passwordEntry.Completed += OnPasswordEntryCompleted;
            var scrollView = new BackgroundLogoScrollView();
            scrollView.Init(Session);
            scrollView.AddChild(loginEntry);
            scrollView.AddChild(passwordEntry);
            scrollView.AddChild(new IconButton
            {
                Text = TranslationGetter.Get("Sign in"),
                Command = new Command(OnLoginButtonClickedAsync)
            });
            scrollView.AddChild(new BaseButtonLinkStyle
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                XAlign = TextAlignment.End,
                Text = TranslationGetter.Get("Forgot password?"),
                Command = new Command(() => PageFactory.ShowForgotPasswordPage(Session))
            });
            Content = scrollView;

            // The email is filled in only after the entries exist, so that OnAppearing can move
            // focus to the password.
            var lastEmail = Session.LastLoggedInEmail();
            if (!string.IsNullOrEmpty(lastEmail))
            {
                loginEntry.Text = lastEmail;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // When the email is already filled in, for example by InitAsync, focus starts in the
            // password entry.
            if (!string.IsNullOrEmpty(loginEntry.Text))
            {
                passwordEntry.Focus();
            }
        }

        #endregion

        #region private methods | callbacks

        private void OnLoginEntryCompleted(object sender, EventArgs e)
        {
            passwordEntry.Focus();
        }

        private async void OnPasswordEntryCompleted(object sender, EventArgs e)
        {
            // Return signs in only when both fields are non-empty; the sign-in button skips this
            // check and calls LoginAsync directly.
            if (!string.IsNullOrEmpty(passwordEntry.Text)
                && !string.IsNullOrEmpty(loginEntry.Text))
            {
                await LoginAsync();
            }
        }

        private async void OnLoginButtonClickedAsync()
        {
            await LoginAsync();
        }

        private async Task LoginAsync()
        {
            IProgressDialog dialog = Resolver.Resolve<IProgressDialog>();
            dialog.ShowIndeterminateProgressDialog();

            // Null text becomes an empty string, and surrounding spaces are trimmed from the email
            // only; the password is sent as typed.
            var email = (loginEntry.Text ?? string.Empty).Trim();
            Logging.LogInfo("Signing in as {0}.", email);
            var response = await Session.LoginAsync(email, passwordEntry.Text);
            if (response == null)
            {
                Logging.LogError("Signing in failed, AuthenticateUserResponse is null");
            }
            // The dialog is hidden before any navigation or error message, whatever the outcome.
            dialog.HideDialog();

            // Success is judged by Session.LoggedIn, not by the response. A null response is
            // treated as a network failure, and a non-null response that leaves the session logged
            // out as wrong credentials.
            if (Session.LoggedIn)
            {
                Logging.LogInfo("Signed in as {0}.", email);
                await PageFactory.ShowMainPageAsync(Session);
            }
            else
            {
                if (response != null)
                {
                    Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"),
                        TranslationGetter.Get("Unknown email and/or password. Please check your credentials and try again"));
                }
                else
                {
                    Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"),
                        TranslationGetter.Get("The login failed due to a network error. Check your internet connection and try again"));
                }
                // The password is cleared through AfterLoginFailed on the GUI thread; the email is
                // kept for the retry.
                GuiThread.ExecuteCustomAction(AfterLoginFailed);
            }
        }

        private void AfterLoginFailed()
        {
            passwordEntry.Text = string.Empty;
        }

        #endregion
    }
}
