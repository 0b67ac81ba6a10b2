/*
 * Hosts the sign-in, registration and Google sign-in pages as tabs and selects the requested one.
 * The constructor hides the navigation bar and adds an empty placeholder page. InitAsync then
 * initializes and appends the three real tabs, selects one and removes the placeholder.
 */
using System.Linq;
using System.Threading.Tasks;
using Mobile.Controls.Pages;
using Mobile.Interfaces;
using Xamarin.Forms;

namespace Mobile.Pages.SignInAndUpPages
{
    internal class TabbedSignInAndUpPage : BaseTabbedPage
    {
        #region constructors

        internal TabbedSignInAndUpPage(ISession session) : base()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The placeholder stays at index 0 because every real tab is appended after it, and
            // InitAsync removes index 0.
            Children.Add(new BaseContentPage(session, string.Empty));
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Call this once only; on a second call, index 0 would hold the login page instead of the
        /// placeholder.
        /// </summary>
        internal async Task InitAsync(ISession session, SignInAndUpPageType initialSelection)
        {
            // login page
            var loginPage = new LoginPage(session);
            await loginPage.InitAsync();
            Children.Add(loginPage);

            // register user page
            var registerUserPage = new RegisterUserPage(session);
            await registerUserPage.InitAsync();
            Children.Add(registerUserPage);

            // google login
            var googleLoginPage = new GoogleLoginPage(session);
            await googleLoginPage.InitAsync();
            Children.Add(googleLoginPage);

            // switch to the correct tab button
            switch (initialSelection)
            {
                // First cannot fail here, since each page type was added just above. Any other
                // enum value leaves CurrentPage unchanged.
                case SignInAndUpPageType.GoogleLogin:
                    CurrentPage = Children.First(p => p is GoogleLoginPage);
                    break;
                case SignInAndUpPageType.Login:
                    CurrentPage = Children.First(p => p is LoginPage);
                    break;
                case SignInAndUpPageType.RegisterUser:
                    CurrentPage = Children.First(p => p is RegisterUserPage);
                    break;
            }

            // remove the default content page
            Children.RemoveAt(0);
        }

        #endregion
    }
}
