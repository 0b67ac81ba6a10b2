/*
 * Shows one share with its shared folder, the user it is shared with, a permissions picker and a
 * delete button. InitAsync must run first, because Title and both handlers read the share view
 * model it stores. Changing the picker sends the new permissions to the session and updates the
 * view model on success, or puts the picker back on failure. Deleting removes the share behind a
 * progress dialog and sends a deletion notice on success.
 */
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Views.Panes.DetailPanes
{
    class ShareDetailView : DetailPane
    {
        public ShareDetailView(Interfaces.ISession session, Color backgroundColor) : base(session, backgroundColor)
        {
        }

        override public string Title
        {
            get
            {
                // Reads the view model stored by InitAsync, so InitAsync must have run first.
                return share.Title;
            }
        }


        private SharePermissionsPicker permissionsPicker;
        private ShareViewModel share;

        private async void OnPermissionsChanged(object sender, EventArgs e)
        {
            StorageAccessPermissions selected = permissionsPicker.SelectedPermissions;

            // This check also ends the second pass after a failure: resetting the picker below
            // raises SelectedIndexChanged again, the picker then equals share.Permissions, and no
            // second request is sent.
            if(selected == share.Permissions) return;

            // The change is addressed by the instance id and by the id of the underlying Share
            // object.
            var response = await Session.ChangeShareAsync(share.InstanceId, share.Share.ID, selected);

            if(response != null && response.Result == SharedClasses.Defines.TLAPIResult.API_RESULT_OK)
            {
                DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Share permissions were changed"));
                // The view model is updated only after the server reports success, so here it
                // holds the permissions the server accepted.
                share.Permissions = selected;
            }
            else
            {
                DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Changing the shares permissions failed"));
                // Example: if the share is read-only and the user picks modify, a failed request
                // puts the picker back on the read row.
                permissionsPicker.SelectedPermissions = share.Permissions;
            }
        }

        internal async Task InitAsync(ShareViewModel shareViewModel)
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            share = shareViewModel;
            // The initial value is set before the handler is attached at the end of InitAsync, so
            // showing the stored permissions sends no change request.
            permissionsPicker = new SharePermissionsPicker
            {
                SelectedPermissions = share.Permissions
            };

            // Each field is a small hint-colored caption followed by a larger title-colored value,
            // and both colors are derived from the pane background.
            this.Content = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(metrics.DefaultPadding, metrics.DefaultPadding, metrics.DefaultPadding, metrics.DefaultPadding),
                Children =
                {
                    new BaseLabel
                    {
                        FontSize = FontSizes.Regular,
                        Text = TranslationGetter.Get("Shared folder"),
                        TextColor = BackgroundColor.HintTextColorForThisBackground()
                    },
                    new BaseLabel
                    {
                        FontSize = FontSizes.Large,
                        Text = share.RootPathLabel,
                        TextColor = BackgroundColor.TitleTextColorForThisBackground()
                    },
                    new BaseLabel
                    {
                        FontSize = FontSizes.Regular,
                        Text = TranslationGetter.Get("Shared with"),
                        TextColor = BackgroundColor.HintTextColorForThisBackground()
                    },
                    new BaseLabel
                    {
                        FontSize = FontSizes.Large,
                        Text = share.HumanReadableUsername(),
                        TextColor = BackgroundColor.TitleTextColorForThisBackground()
                    },

                    new BaseLabel
                    {
                        FontSize = FontSizes.Regular,
                        Text = TranslationGetter.Get("Permissions"),
                        TextColor = BackgroundColor.HintTextColorForThisBackground()
                    },
                    permissionsPicker,

                    new BoxView
                    {
                        Color = Color.Transparent,
                        HeightRequest = metrics.LargeSpacing
                    },

                    new IconButton
                    {
                        Image = await Mobile.Helper.ImageSourceCache.GetImageAsync("iconbutton_delete.png"),
                        Text = TranslationGetter.Get("Delete"),
                        Command = new Command(OnDeleteClicked),
                        HorizontalOptions = LayoutOptions.Center
                    }
                }
            };

            permissionsPicker.SelectedIndexChanged += OnPermissionsChanged;
        }

        private async void OnDeleteClicked()
        {
            IProgressDialog progress = DependencyResolver.Resolver.Resolve<IProgressDialog>();

            // The progress dialog covers the whole await and is hidden before the result is
            // checked, whether or not that result is OK.
            progress.ShowIndeterminateProgressDialog();

            var response = await Session.RemoveShareAsync(share.InstanceId, share.ID);

            progress.HideDialog();

            if(response != null && response.Result == SharedClasses.Defines.TLAPIResult.API_RESULT_OK)
            {
                DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Share was deleted"));
                // Only a successful removal sends the deletion notice; a failure leaves the pane
                // as it is and shows an error.
                NotifyDeleted();
            }
            else
            {
                DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Deleting the share failed"));
            }
        }
    }
}
