/*
 * Builds a settings menu as a list of tappable entries and keeps their text and icons in step with
 * app state. The constructor only sets up the list view, so Init must run next to create the
 * entries, attach the tap and selection handlers and fill the list; the refresh routine writes to
 * entry fields that Init creates. The refresh runs each time the page appears, and again after the
 * cache or remember-me entry is used.
 */
namespace Mobile.Pages
{
	using System.Threading;
	using System.Threading.Tasks;
	using SharedClasses.Properties;
	using ViewModels;
	using Views.Cells;
	using Xamarin.Forms;
	using Interfaces;
	using Controls.Pages;
	using MobileDependencyServices;
	using SharedClasses.DependencyResolver;
	using BaseServer.Core.DAL;
	using System.Collections.Generic;
	using SharedClasses;
	using BaseServer.Core.SAL.Helper;
    using SharedClasses.Database;
	using Helper;
	using Extensions;

	class SettingsPage : BaseContentPage
	{
        /// <summary>
        /// These entries change Title, Detail or Icon after creation and stay null until Init runs.
        /// </summary>
        MenuEntryViewModel clearCacheSetting = null;
        MenuEntryViewModel profileSetting = null;

		MenuEntryViewModel keepMeLoggedInSetting = null;
		ListView menuList = null;

		public SettingsPage(ISession session)
			: base(session, TranslationGetter.Get("Settings"))
		{
			menuList = new Controls.BaseListView();
			IMetrics metrics = Resolver.Resolve<IMetrics>();
			menuList.RowHeight = metrics.TwoLineCellHeight;
			menuList.HasUnevenRows = false;
			menuList.ItemTemplate = new DataTemplate(() => new MenuCell());

			Content = menuList;
		}

		protected override void OnAppearing()
		{
			// The refresh starts on a pool thread so the page appears without waiting for the
			// cache size or user details; view changes inside it are sent to the UI thread.
			ThreadPool.QueueUserWorkItem(async (o) => await UpdateViewsGuiThreadAsync());
		}

		async void KeepMeLoggedInClicked()
		{
			// KeepMeLoggedIn reads this setting inverted, so storing its current value toggles it.
			DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionLogOffAfterRestart, this.Session.KeepMeLoggedIn().ToString());

			await UpdateViewsGuiThreadAsync();
		}

		async void ClearCacheClicked()
		{
			IProgressDialog progress = Resolver.Resolve<IProgressDialog>();
            progress.ShowIndeterminateProgressDialog();

			// Clearing runs off the UI thread so the busy dialog stays responsive, and the dialog
			// is hidden only after clearing ends; the refresh then shows the new cache size.
			await Task.Run(() =>
			{
				ImageCache.ClearImageCache();
			});

            progress.HideDialog();
			await UpdateViewsGuiThreadAsync();
		}

		static void OnSendDebugLogClicked()
		{
			IEmailService email = Resolver.Resolve<IEmailService>();

			// The subject is the translated app name, the version and the word log, with an empty
			// body and the log file attached.
			email.SendEmail("support@appvendor.example", TranslationGetter.Get("Raldelix") + " " +
					BaseServer.Core.RaldelixVersion.ApplicationVersion.Version + " log", string.Empty, new[] { Logging.Logfile });
		}

		async void OnDebugLogClicked()
		{
			await this.ParentView<BaseNavigationPage>().ShowDebugLogPageAsync(Session);
		}

		internal void Init()
		{
			clearCacheSetting = new MenuEntryViewModel
			{
				Command = new Command(ClearCacheClicked),
				Title = TranslationGetter.Get("Clear cache")
			};
			// Icons arrive through callbacks, so an entry can show without its icon until the
			// image has loaded.
			Session.ResourceLoader.GetResourceImageSource("menu_delete.png",
				(ImageSource s) =>
				{
					clearCacheSetting.Icon = s;
				});

			// This entry has no Title yet; the refresh sets it to the user name once user details
			// are loaded.
			profileSetting = new MenuEntryViewModel
			{
				Detail = TranslationGetter.Get("Your profile"),
				Command = new Command(OnProfileClicked)
			};
			Session.ResourceLoader.GetResourceImageSource("menu_profile.png",
				(ImageSource s) =>
				{
					profileSetting.Icon = s;
				});

			List<MenuEntryViewModel> entries = new List<MenuEntryViewModel> { profileSetting, clearCacheSetting };

			keepMeLoggedInSetting = new MenuEntryViewModel
			{
				Command = new Command(KeepMeLoggedInClicked),
				Title = TranslationGetter.Get("Remember me")
			};
			entries.Add(keepMeLoggedInSetting);


			MenuEntryViewModel debugLog = new MenuEntryViewModel
			{
				Title = TranslationGetter.Get("Debug log"),
				Detail = string.Empty,
				Command = new Command(OnDebugLogClicked)
			};
			entries.Add(debugLog);
			Session.ResourceLoader.GetResourceImageSource("menu_debuglog.png",
				(ImageSource s) =>
				{
					debugLog.Icon = s;
				});

			MenuEntryViewModel sendLog = new MenuEntryViewModel
			{
				Title = TranslationGetter.Get("Send logfile to Raldelix support"),
				Detail = string.Empty,
				Command = new Command(OnSendDebugLogClicked)
			};
			entries.Add(sendLog);
			Session.ResourceLoader.GetResourceImageSource("menu_email.png",
				(ImageSource s) =>
				{
					sendLog.Icon = s;
				});

			MenuEntryViewModel about = new MenuEntryViewModel
			{
				Title = TranslationGetter.Get("About"),
				Detail = string.Empty,
				Command = new Command(OnAboutClicked)
			};
			entries.Add(about);
			Session.ResourceLoader.GetResourceImageSource("menu_about.png",
				(ImageSource s) =>
				{
					about.Icon = s;
				});
			
			// Commands run on tap, not on selection, and the selection is cleared at once so no
			// row stays highlighted.
			menuList.ItemTapped += OnItemTapped;
			menuList.ItemSelected += OnItemSelected;
			menuList.ItemsSource = entries;
		}

		async void OnAboutClicked()
		{
			await PageFactory.ShowAboutPageAsync(Session);
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			menuList.SelectedItem = null;
		}

		static void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			MenuEntryViewModel cell = e.Item as MenuEntryViewModel;
			// Items that are not menu entries, and entries without a command, are ignored.
			if (cell != null && cell.Command != null)
			{
				cell.Command.Execute(cell.CommandParameter);
			}
		}

		async Task UpdateViewsGuiThreadAsync()
		{
            long size = await Task.Run<long>(() => ImageCache.GetCacheSize());
            // The size is measured off the UI thread, then formatted in the device language and
            // written on the GUI thread.
            GuiThread.ExecuteCustomAction(() => clearCacheSetting.Detail = Tools.HumanReadableFilesize(size, Resolver.Resolve<IDeviceProperties>().Language));
			if (Session.LoggedIn)
			{
			    SharedClasses.RestTransportObjects.APIv1.User.UserTransportObj user = await Session.GetCurrentUserDetailsAsync();
                if (user != null)
                {
                    // The user's email is stored as the session user name, while the profile entry
                    // shows the user name; nothing changes when the user is not logged in or no
                    // details come back.
                    DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionUserName, user.Email);
                    GuiThread.ExecuteCustomAction(() => profileSetting.Title = user.UserName);
                }
			}

			// Both the icon and the detail text follow the current remember-me state, so after a
			// toggle the entry shows the new choice.
			if (Session.KeepMeLoggedIn())
			{
				Session.ResourceLoader.GetResourceImageSource("menu_selectionon.png", src =>
				{
					GuiThread.ExecuteCustomAction(() => keepMeLoggedInSetting.Icon = src);
				});
				Resolver.Resolve<IUIThread>().Invoke(() =>
				{
					keepMeLoggedInSetting.Detail = TranslationGetter.Get("The app will store your login token.");
				});
			}
			else
			{
				Session.ResourceLoader.GetResourceImageSource("menu_selectionoff.png", src =>
				{
					GuiThread.ExecuteCustomAction(() => keepMeLoggedInSetting.Icon = src);
				});
				Resolver.Resolve<IUIThread>().Invoke(() =>
				{
					keepMeLoggedInSetting.Detail = TranslationGetter.Get("The app will ask for your password at startup.");
				});
			}
		}

		async void OnProfileClicked()
		{
			await this.ParentView<BaseNavigationPage>().ShowProfilePageAsync(Session);
		}
	}
}
