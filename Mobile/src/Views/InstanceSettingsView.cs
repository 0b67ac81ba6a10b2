/*
 * Builds and runs a settings form for one instance: a name entry, an "always visible" checkbox, a
 * photo-indexing checkbox and a Save button. Init must be called after construction. It creates
 * the controls, lays them out in a centered scrolling stack, and then loads the current settings
 * from the session on a thread-pool thread. The loaded values are applied on the UI thread. If
 * loading fails, an error is shown and the page is popped. Saving validates the name, maps the
 * indexer checkbox to a DeviceSetting, optionally asks whether to erase the index, and sends
 * everything to the session before popping the page.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using Xamarin.Forms;

using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.Controls;
using Mobile.Controls.Entries;
using Mobile.Controls.Buttons;
using Mobile.Extensions;

using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects;

using SharedClasses.DependencyResolver;
using SharedClasses.Defines;
using SharedClasses.Interfaces;
using SharedClasses.TransportObjects;
using SharedClasses.Platform;
using SharedClasses.Utilities;

using Mobile.MobileDependencyServices;
using SharedClasses.MCrypt;
using SharedClasses.Properties;

namespace Mobile.Views
{

    class InstanceSettingsView : ContentView
    {
        static readonly IColors colors =SharedClasses.DependencyResolver.Resolver.Resolve<IColors>();

        /// <summary>
        /// Created in Init. The name handlers read its Text, so they rely on Init having run first.
        /// </summary>
        private EntryWithLabel instanceNameEntry;

        /// <summary>
        /// The instance passed to Init. Its InstanceID keys both the load call and the save call.
        /// </summary>
        private InstanceInfoViewModel SelectedInstance;
        Checkbox PhotoIndexerCheckbox;
        Checkbox HideInstanceCheckbox;

        private readonly ISession session;

        public InstanceSettingsView(ISession session)
        {
            this.session = session;
        }

        internal void Init (InstanceInfoViewModel instance)
        {
            var metrics = SharedClasses.DependencyResolver.Resolver.Resolve<IMetrics>();


            SelectedInstance = instance;


            instanceNameEntry = new EntryWithLabel
            {
                Keyboard = Keyboard.Default,
                Text= instance.Title,
                Placeholder=TranslationGetter.Get("Name")
            };
            session.ResourceLoader.GetResourceImageSource(
                        "list_instance.png",
                        s =>
                        {
                            instanceNameEntry.ImgSrc = s;
                        });
            instanceNameEntry.TextChanged += ValidateInstanceNameEntry;
            instanceNameEntry.Completed += OnInstanceNameEntryCompleted;



            PhotoIndexerCheckbox = new Checkbox
            {
                CheckedDetailText = TranslationGetter.Get("Look for new photos"),
                NotCheckedDetailText = TranslationGetter.Get("Don't look for new photos"),
                Text = TranslationGetter.Get("Index photos"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false
                
            };

            
            // Starts checked and disabled, so the user cannot change it before the real value
            // arrives. LoadInstanceSettingsAsync then enables it and sets it from HideInstance.
            HideInstanceCheckbox = new Checkbox
            {
                Text = TranslationGetter.Get("Always visible"),
                CheckedDetailText = TranslationGetter.Get("Shown when offline and online"),
                NotCheckedDetailText = TranslationGetter.Get("Hidden when offline"),
                IsChecked = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsEnabled=false
            };

            var scrollview = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Padding = metrics.DefaultPadding,
                WidthRequest= metrics.PreferredMasterPaneWidth,
            
                Spacing = metrics.DefaultSpacing,
                Children = {instanceNameEntry, HideInstanceCheckbox,PhotoIndexerCheckbox,
                    new IconButton(){Text =TranslationGetter.Get("Save"),Command=new Command(OnSaveButtonClicked) },
                }
            };
            scrollview.Content = stack;
            Content = scrollview;

            // Settings are fetched off the UI thread, so Init returns with the form already shown.
            // The controls are only touched inside the IUIThread callback.
            ThreadPool.QueueUserWorkItem(async (object state) => await LoadInstanceSettingsAsync());

        }

        private async Task LoadInstanceSettingsAsync()
        {
            var instanceDetails =  await session.GetInstanceSettingsAsync(SelectedInstance.InstanceID);
            if (instanceDetails != null)
            {
                SharedClasses.DependencyResolver.Resolver.Resolve<IUIThread>().Invoke(() =>
                {
                    HideInstanceCheckbox.IsEnabled = true;
                    // The checkbox means "always visible", the inverse of HideInstance: when
                    // HideInstance is true, the box is shown unchecked.
                    HideInstanceCheckbox.IsChecked = !instanceDetails.HideInstance;

                    // A three-way mapping: NotSupported hides the checkbox, IndexingEnabled shows
                    // it checked, and any other value shows it unchecked.
                    PhotoIndexerCheckbox.IsVisible= instanceDetails.PhotoIndexer!= DeviceSetting.NotSupported;
                    PhotoIndexerCheckbox.IsChecked = instanceDetails.PhotoIndexer == DeviceSetting.IndexingEnabled;
                });
            }
            else
            {
                SharedClasses.DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Error ouccured while trying to read the device settings"));


                SharedClasses.DependencyResolver.Resolver.Resolve<IUIThread>().Invoke(async () =>
                {
                    // Leaves the settings page, since there are no loaded values to edit.
                    await this.ParentView<NavigationPage>().PopAsync();
                });
            }
        }




        void ValidateInstanceNameEntry(object sender, EventArgs e)
        {
           
            // Only recolors the label. Rejecting an empty name is done by ValidateInstanceName, on
            // completion or on save.
            if (instanceNameEntry.Text.Length==0)
            {
                instanceNameEntry.label.TextColor = colors.PrimaryColor;
            }
            else
            {
                instanceNameEntry.label.TextColor = colors.PrimaryColor.HintTextColorForThisBackground();
            }
        }

        void OnInstanceNameEntryCompleted(object sender, EventArgs e)
        {
            ValidateInstanceName();
        }

        private bool ValidateInstanceName()
        {

            // An empty name refocuses the entry and shows a centered toast. The caller gets false,
            // so saving stops.
            if (instanceNameEntry.Text.Length<1)
            {
                instanceNameEntry.Focus();
                SharedClasses.DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Entered name is invalid"));
                return false;
            }
            return true;
        }


        async void OnSaveButtonClicked()
        {
            if(ValidateInstanceName())
            {
                // DoNotChange is sent whenever the indexer checkbox is hidden, which happens when
                // indexing is unsupported or the settings have not loaded yet.
                var newValue= DeviceSetting.DoNotChange;

                if (PhotoIndexerCheckbox != null && PhotoIndexerCheckbox.IsVisible)
                {
                    if (PhotoIndexerCheckbox.IsChecked)
                    {
                        newValue = DeviceSetting.IndexingEnabled;
                    }
                    else
                    {
                        newValue = DeviceSetting.IndexingDisabled;
                    }
                }

                var reIndex = false;
                // Only turning indexing off prompts the user. Answering Yes sets the reIndex flag
                // passed to SetDeviceSettingsAsync; answering No leaves it false.
                if (newValue== DeviceSetting.IndexingDisabled)
                {
                    reIndex = await SharedClasses.DependencyResolver.Resolver.Resolve<IYesNoDialog>().YesNoDialogAsync(TranslationGetter.Get("Delete Photo Index?"),
                        TranslationGetter.Get("Erase the existing photo index and thumbnails?"), TranslationGetter.Get("Yes"), TranslationGetter.Get("No"));
                }

                var dlg = SharedClasses.DependencyResolver.Resolver.Resolve<IProgressDialog>();
                dlg.ShowIndeterminateProgressDialog();

                // The visibility checkbox is inverted back into a hide flag, so a checked "Always
                // visible" sends false.
                await session.SetDeviceSettingsAsync(SelectedInstance.InstanceID,
                    instanceNameEntry.Text,
                    !HideInstanceCheckbox.IsChecked,
                    newValue,
                    reIndex);

                // The progress dialog is hidden once the call finishes, and then the page is
                // popped to return to the previous view.
                dlg.HideDialog();
                await this.ParentView<NavigationPage>().PopAsync();
            }
        }
    }
}
