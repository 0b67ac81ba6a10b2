/*
 * Shows the provider's sign-in page in an embedded web view and catches its redirect on a loopback
 * HttpListener that all instances of the page share. InitAsync creates a random state value,
 * starts the listener and loads the authorization URL, which carries that state and the loopback
 * redirect address. ContextReceivedCb handles each request that reaches the listener. A request
 * with a wrong state gets a blank page and the listener waits again; the matching one clears the
 * state, hands the code to the session, then opens the main page or shows an error. OnAppearing
 * and OnDisappearing start and stop the listener, so InitAsync must run before the page appears.
 */
using Mobile.Controls.CustomWebView;
using Mobile.Controls.Pages;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Mobile.Helper;
using Xamarin.Forms;

namespace Mobile.Pages.SignInAndUpPages
{
    internal class GoogleLoginPage : BaseContentPage, IDisposable
    {
        /// <summary>
        /// The listener prefix and the redirect_uri in the authorization URL are both built from
        /// this value, so they always agree. The setting GOOGLE_REDIRECT_PORT gives each device on
        /// one machine a port of its own.
        /// </summary>
        private static readonly int listeningPort = int.Parse(Environment.GetEnvironmentVariable("GOOGLE_REDIRECT_PORT") ?? "4141");

        private bool disposed;

        /// <summary>
        /// Static, so at most one listener exists per process; Dispose stops it and sets it to
        /// null, so the next StartHttpListener builds a new one.
        /// </summary>
        private static HttpListener httpListener;
        private static object httpListenerStartStopLock = new object();

        /// <summary>
        /// Written by InitAsync and read or cleared on the listener's callback thread, hence
        /// volatile; while it is null, every callback is rejected.
        /// </summary>
        private static volatile string oauthState;

        public GoogleLoginPage(ISession session)
            : base(session, TranslationGetter.Get("Google"), false)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;

                if (disposing)
                {
                    if (httpListener != null)
                    {
                        httpListener.Stop();
                        httpListener = null;
                    }
                }
            }
        }

        /// <summary>
        /// The outer null check skips the lock in the common case, and the inner one stops two
        /// callers from both creating a listener. If Start throws, for example because the port is
        /// taken, the error is only logged and the field stays set to a listener that is not
        /// listening.
        /// </summary>
        private void StartHttpListener()
        {
            if (httpListener == null)
            {
                lock (httpListenerStartStopLock)
                {
                    if (httpListener == null)
                    {
                        httpListener = new HttpListener { Prefixes = { "http://127.0.0.1:" + listeningPort + "/" } };
                        try
                        {
                            httpListener.Start();
                            // Only one request is awaited here; ContextReceivedCb must call
                            // BeginGetContext again to receive another.
                            httpListener.BeginGetContext(ContextReceivedCb, httpListener);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogError(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 32 random bytes become 64 uppercase hex characters. BitConverter gives "0A-1F-…", and
        /// removing the dashes yields "0A1F…", which Uri.EscapeDataString leaves unchanged.
        /// </summary>
        private static string CreateOAuthState()
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        private static void WriteEmptyResponse(HttpListenerResponse response)
        {
            var responseString = "<HTML><BODY> </BODY></HTML>";
            var buffer = Encoding.UTF8.GetBytes(responseString);
            response.ContentLength64 = buffer.Length;
            var output = response.OutputStream;
            output.Write(buffer, 0, buffer.Length);
            // Closing the output stream completes the response, so the browser stops waiting.
            output.Close();
        }

        internal async Task InitAsync()
        {
            Icon = await ImageSourceCache.GetImageAsync("tabbedpage_googlesignin.png");

            Padding = 0;

            // A fresh state on every InitAsync replaces any earlier pending one, so a redirect
            // from an older page no longer matches.
            var state = CreateOAuthState();
            oauthState = state;

            this.StartHttpListener();

            var activityIndicator = new ActivityIndicator
            {
                IsRunning = true,
                InputTransparent = true
            };

            var mainLayout = new AbsoluteLayout();

            // The setting GOOGLE_AUTHORIZE_URL points the sign-in at another authorize page.
            var url = (Environment.GetEnvironmentVariable("GOOGLE_AUTHORIZE_URL") ?? "https://accounts.google.com/o/oauth2/auth") + "?response_type=code&client_id=YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com&redirect_uri=http://127.0.0.1:" + listeningPort + "/&scope=profile%20email&state=" + Uri.EscapeDataString(state);

            // The web view fills the whole layout, the spinner is centred on top of it and hidden
            // once loading finishes, and InputTransparent lets touches pass through the spinner.
            mainLayout.Children.Add(new BaseUrlWebView { Source = new CustomWebViewHttpSource { Url = url }, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, OnFinishedLoading = () => activityIndicator.IsVisible = false }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            mainLayout.Children.Add(activityIndicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            Content = mainLayout;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            httpListener.Stop();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!httpListener.IsListening)
            {
                httpListener.Start();
                httpListener.BeginGetContext(ContextReceivedCb, httpListener);
            }
        }

        private async void ContextReceivedCb(IAsyncResult asyncResult)
        {
            IProgressDialog dialog = null; // if we try to resolve the IProgressDialog interface outside the try-catch block, we might get an ObjectDisposedException

            try
            {
                var listener = asyncResult.AsyncState as HttpListener;

                if (!listener.IsListening)
                {
                    // It seems that we get here because listener.Stop/Close is called when the user goes back to the login page (e.g. after pressing the back arrow button)
                    return;
                }

                var httpContext = listener.EndGetContext(asyncResult);
                httpContext.Response.StatusCode = (int)HttpStatusCode.OK;

                var query = httpContext.Request.QueryString;
                var expectedState = oauthState;
                // A missing state parameter reads as null and fails the ordinal comparison. The
                // request still gets a blank page, and the listener is re-armed so the real
                // redirect can still arrive.
                if (expectedState == null || !string.Equals(query["state"], expectedState, StringComparison.Ordinal))
                {
                    WriteEmptyResponse(httpContext.Response);
                    listener.BeginGetContext(ContextReceivedCb, listener);
                    return;
                }

                // Clearing the state makes it single-use: a repeated redirect with the same value
                // fails the check above. After this point the listener is not re-armed.
                oauthState = null;

                dialog = Resolver.Resolve<IProgressDialog>();
                dialog.ShowIndeterminateProgressDialog();

                // This is null when the redirect has no code parameter, and it is passed on as is.
                var oauth2Code = query["code"];

                // The browser gets its answer before the slow sign-in call, not after it.
                WriteEmptyResponse(httpContext.Response);

                Logging.LogInfo("Google OAuth callback URL: " + httpContext.Request.Url);
                await Session.LoginWithGoogleOAuthCodeAsync(oauth2Code);
                if (dialog != null)
                {
                    dialog.HideDialog();
                    dialog = null;
                }

                if (Session.LoggedIn
)                {
                    Logging.LogInfo("Signed in using Google OAuth2.");

                    // The callback runs on the listener's thread, so navigation is handed to
                    // GuiThread.
                    GuiThread.ExecuteCustomAction(async () => await PageFactory.ShowMainPageAsync(this.Session));
                }
                else
                {
                    Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("The sign-in failed."));
                }
            }
            catch (ObjectDisposedException)
            {
                // may happen when the user goes back to the login page -> ignore
            }
            // Reached with a dialog still shown only when an ObjectDisposedException skipped the
            // HideDialog call above; on the normal path the dialog was already set to null.
            if (dialog != null)
            {
                dialog.HideDialog();
            }
        }
    }
}
