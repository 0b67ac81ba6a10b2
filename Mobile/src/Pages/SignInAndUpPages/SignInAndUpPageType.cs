/*
 * Names the three sign-in pages: login, registration and Google login.
 */
namespace Mobile.Pages.SignInAndUpPages
{
    internal enum SignInAndUpPageType
    {
        Login,
        RegisterUser,
        GoogleLogin
    }
}
