/*
 * Page for sharing one node path with a list of email recipients at chosen permissions. Init
 * builds the email list, permission picker and share button inside a scroll view, and binds the
 * button's enabled state to the email list's HasValidEntry. ShareClicked sends the request through
 * the session behind a progress dialog. It then closes the page on success, or reports
 * per-recipient or overall failures. Init must run before the page appears, since OnAppearing uses
 * the email list it creates.
 */
using System;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Pages;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;
using Xamarin.Forms;

namespace Mobile.Pages
{
    internal class CreateSharePage : BaseContentPage
    {
        string nodePathToShare;
        EmailsInputListView emailsInputView;
        SharePermissionsPicker permissionsPicker;
        IconButton shareButton;

        /// <summary>
        /// The page title is the translated template with the given title inserted at {0}.
        /// </summary>
        public CreateSharePage(ISession session, string title) : base(session, string.Format(TranslationGetter.Get("Share '{0}'"), title), true)
        {
        }
        internal void Init(string path)
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            nodePathToShare = path;

            shareButton = new IconButton() { Text = TranslationGetter.Get("Share"), Command = new Command(ShareClicked), VerticalOptions = LayoutOptions.End };
            emailsInputView = new EmailsInputListView();
            emailsInputView.Init(TranslationGetter.Get("Email addresses of the share recipients:"));
            permissionsPicker = new SharePermissionsPicker();


            ScrollView scrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };

            StackLayout pickers = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = metrics.DefaultPadding,
                WidthRequest = metrics.PreferredMasterPaneWidth,
                Spacing = metrics.LargeSpacing
            };

            pickers.Children.Add(emailsInputView);
            pickers.Children.Add(permissionsPicker);
            pickers.Children.Add(shareButton);

            scrollView.Content = pickers;
            Content = scrollView;

            shareButton.SetBinding(IsEnabledProperty, "HasValidEntry");
            // The binding path is resolved against emailsInputView, so the button follows that
            // view's HasValidEntry rather than the page's context.
            shareButton.BindingContext = emailsInputView;
        }

        async void ShareClicked()
        {
            // Disabled for the whole request so a second tap cannot start another share; it is
            // re-enabled at the end on every result branch.
            shareButton.IsEnabled = false;
            emailsInputView.AddEmailEntryText();

            StorageAccessPermissions sharePermissions = permissionsPicker.SelectedPermissions;

            string[] emails = emailsInputView.GetEmails();

            IProgressDialog dialog = DependencyResolver.Resolver.Resolve<IProgressDialog>();
            dialog.ShowIndeterminateProgressDialog(TranslationGetter.Get("Creating share..."));
            var response = await Session.CreateShareAsync(nodePathToShare, emails, sharePermissions);
            dialog.HideDialog();

            if (response.Result == TLAPIResult.TL_RESULT_OK)
            {
                // Exceptions from the toast or from popping the page are swallowed, so the button
                // is still re-enabled below.
                try
                {
                    DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Share was created"));
                    await Navigation.PopAsync();
                }
                catch (Exception)
                {
                }
            }
            else if (response.Result == TLAPIResult.TL_RESULT_FAIL && response.UserResults != null)
            {
                // UserResults is matched to emails by position: for emails [a, b, c] with results
                // [OK, ITEM_ALREADY_EXISTS, FAIL], b gets an "exists" toast, c an error dialog,
                // and a gets nothing.
                for (int i = 0; i < response.UserResults.Length; i++)
                {                    
                    if (response.UserResults[i] == TLAPIResult.TL_RESULT_ITEM_ALREADY_EXISTS)
                        DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(string.Format(TranslationGetter.Get("Share for {0} exists"), emails[i]));
                    else if (response.UserResults[i] != TLAPIResult.TL_RESULT_OK)
                        DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), string.Format(TranslationGetter.Get("Could not share with {0}"), emails[i]));
                }

            }
            else
            {
                // Any other result, including FAIL without per-user results, shows the response's
                // Message in a single dialog.
                DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), string.Format(TranslationGetter.Get("Sharing the folder failed: {0}."), response.Message));
            }

            shareButton.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            // Puts the cursor in the email entry each time the page appears.
            emailsInputView.FocusEmailEntry();
        }
    }
}
