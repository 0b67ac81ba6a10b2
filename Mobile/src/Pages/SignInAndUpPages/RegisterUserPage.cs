/*
 * Shows a sign-up form for name, email and password, checks the input, and asks the user to repeat
 * the password in a dialog. It then registers through the session and opens the main page if the
 * session is logged in afterwards. InitAsync must be awaited after construction to build the
 * controls and attach the handlers. Pressing Enter moves focus from one field to the next, and
 * Enter on the password field submits, the same as the button. Both paths run RegisterUserAsync.
 */
using System;
using System.Threading.Tasks;
using BaseServer.TransportObjects.Operations.UserRelated;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Entries;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Xamarin.Forms;

namespace Mobile.Pages.SignInAndUpPages
{
    internal class RegisterUserPage : Controls.Pages.BaseContentPage
    {
        private BigEntry nameEntry;
        private BigEntry emailEntry;
        private BigEntry passwordEntry;

        public RegisterUserPage(ISession session)
            : base(session, TranslationGetter.Get("Sign up"), false)
        {
        }

        /// <summary>
        /// The entry fields are null until this runs, so no handler can fire before it.
        /// </summary>
        internal async Task InitAsync()
        {
            Icon = await ImageSourceCache.GetImageAsync("tabbedpage_register.png");

            nameEntry = new BigEntry { Hint = TranslationGetter.Get("Full name") };
            emailEntry = new BigEntry { Hint = TranslationGetter.Get("Email address") };
            passwordEntry = new BigEntry { Hint = TranslationGetter.Get("Password"), IsPassword = true };


            var layout = new BackgroundLogoScrollView();
            layout.Init(Session);
            layout.AddChild(nameEntry);
            layout.AddChild(emailEntry);
            layout.AddChild(passwordEntry);
            layout.AddChild(new IconButton { Text = TranslationGetter.Get("Sign up"), Command = new Command(OnSignUpClicked), HorizontalOptions = LayoutOptions.FillAndExpand });

            Content = layout;

            // Completed chains the fields in order: name focuses email, email focuses password,
            // and password submits.
            nameEntry.Completed += OnNameEntryCompleted;
            emailEntry.Completed += OnEmailEntryCompleted;
            passwordEntry.Completed += OnPasswordEntryCompleted;

            nameEntry.Focus();
        }

        /// <summary>
        /// The checks run in field order and stop at the first failure, focusing the entry at
        /// fault. For example, an empty name together with a bad email reports only the name.
        /// </summary>
        private async Task RegisterUserAsync()
        {
            var name = nameEntry.Text;
            if (string.IsNullOrEmpty(name))
            {
                Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Please enter your name."));
                nameEntry.Focus();
                return;
            }

            var email = emailEntry.Text;
            // Empty and malformed addresses share one branch, and the message shown tells the two
            // cases apart.
            if (string.IsNullOrEmpty(email) || !Tools.IsValidEmail(email))
            {
                var message = string.IsNullOrEmpty(email) ? TranslationGetter.Get("Please enter your email address.") : TranslationGetter.Get("Please enter a valid email address.");
                Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), message);
                emailEntry.Focus();
                return;
            }

            var password = passwordEntry.Text;
            if (string.IsNullOrEmpty(password))
            {
                Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Please enter a password."));
                passwordEntry.Focus();
                return;
            }

            var inputDialog = Resolver.Resolve<IInputDialog>().ShowDialog(TranslationGetter.Get("Repeat password"), true);
            var userPassword = await inputDialog.WaitForInputAsync();
            // Any difference from the first entry aborts here, before the server is contacted, and
            // leaves focus unchanged.
            if (password != userPassword)
            {
                Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("The passwords do not match."));
                return;
            }

            // The progress dialog covers only the network call and is hidden before the result is
            // checked, so it does not stay up over the error message.
            var progressDialog = Resolver.Resolve<IProgressDialog>();
            progressDialog.ShowIndeterminateProgressDialog();
            TLAPIRegisterUserResponse response = await Session.RegisterUserAsync(name, email, password);
            progressDialog.HideDialog();

            if (response.Result != TLAPIResult.Ok)
            {
                // The server's message is shown as returned, without translation.
                Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), response.Message);
                return;
            }

            // A successful result alone does not navigate. The main page opens only if the session
            // now reports a login, and otherwise the user stays on this page.
            if (Session.LoggedIn)
            {
                // Logs the email as it is in the entry now, after the await, not the value
                // captured before the call.
                Logging.LogInfo("Signed in as {0}.", emailEntry.Text);
                await PageFactory.ShowMainPageAsync(Session);
            }
        }

        private void OnNameEntryCompleted(object sender, EventArgs e)
        {
            emailEntry.Focus();
        }

        private void OnEmailEntryCompleted(object sender, EventArgs e)
        {
            passwordEntry.Focus();
        }

        /// <summary>
        /// This is async void because the event handler signature requires it, and OnSignUpClicked
        /// follows the same pattern for the Command callback.
        /// </summary>
        private async void OnPasswordEntryCompleted(object sender, EventArgs e)
        {
            await RegisterUserAsync();
        }

        private async void OnSignUpClicked()
        {
            await RegisterUserAsync();
        }
    }
}
