/*
 * Shows and edits the signed-in user's profile: a name entry, a read-only email entry, and buttons
 * to save the name, change the password and sign out. InitAsync builds and assigns the layout
 * first, then awaits LoadProfileAsync, which fetches the user details and fills both entries on
 * the GUI thread. InitAsync must run before any handler, because the handlers read the entry
 * fields it creates. Save and password changes report failure with a dialog or alert and success
 * with a centered toast. Sign-out returns to the main page.
 */
using BaseServer.TransportObjects.Operations;
using Mobile.Controls.Buttons;
using Mobile.Controls.Entries;
using Mobile.Controls.Pages;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Pages
{
	/// <summary>
	/// General profile related items
	/// </summary>
	class ProfilePage : BaseContentPage
	{
		/// <summary>
		/// Both are created in InitAsync and stay null until it has run.
		/// </summary>
		EntryWithLabel nameEntry, emailEntry;


		public ProfilePage(ISession session) : base(session, TranslationGetter.Get("Profile"))
		{ }

		/// <summary>
		/// Triggered when the user clicks on the logout-button
		/// </summary>
		async void LogoutClicked()
		{
			// The indeterminate progress dialog stays up while the sign-off is awaited. After it
			// hides, the main page is shown for the same session object.
			IProgressDialog dialog = DependencyResolver.Resolver.Resolve<IProgressDialog>();
			dialog.ShowIndeterminateProgressDialog();
			await Session.SignOffAsync();
			dialog.HideDialog();

			await PageFactory.ShowMainPageAsync(Session);
		}

		async void ChangeClicked()
		{
			// Sends the name as currently typed together with the device language. A null response
			// and any result other than Executed both count as failure.
			TLAPIResponse res = await Session.SetUserNameAsync(nameEntry.Text, DependencyResolver.Resolver.Resolve<IDeviceProperties>().Language);
			if (res == null || res.Result != TLAPIResult.Executed)
				DependencyResolver.Resolver.Resolve<IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Unable to change the profile. Please check your Internet connection or try again later."));
			else
				DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Profile was updated"));
		}

		/// <summary>
		/// Uses three input dialogs in turn. Cancelling or leaving any of them empty returns
		/// without contacting the server.
		/// </summary>
		async void ChangePasswordClicked()
		{
			// old pw
			IInputDialog id = DependencyResolver.Resolver.Resolve<IInputDialog>().ShowDialog(TranslationGetter.Get("Old password"), TranslationGetter.Get("OK"), TranslationGetter.Get("Cancel"), true);
			string oldpass = await id.WaitForInputAsync();
			if (string.IsNullOrEmpty(oldpass))
				return;

			// new pw
			id = DependencyResolver.Resolver.Resolve<IInputDialog>().ShowDialog(TranslationGetter.Get("New password"), TranslationGetter.Get("OK"), TranslationGetter.Get("Cancel"), true);
			string newpass = await id.WaitForInputAsync();
			if (string.IsNullOrEmpty(newpass))
				return;

			string newpass2;
			// Repeats only the retype prompt until it matches. For example, with new password
			// "abc", retyping "abd" prompts again, while "abc" continues to the server call.
			do
			{
				// retype new pw
				id = DependencyResolver.Resolver.Resolve<IInputDialog>().ShowDialog(TranslationGetter.Get("Retype new password"), TranslationGetter.Get("OK"), TranslationGetter.Get("Cancel"), true);
				newpass2 = await id.WaitForInputAsync();
				if (string.IsNullOrEmpty(newpass2))
					return;
			} while (newpass2 != newpass);

			// Uses the same failure test as ChangeClicked, but here the error alert is awaited.
			TLAPIResponse res = await Session.SetPasswordAsync(oldpass, newpass);
			if (res == null || res.Result != TLAPIResult.Executed)
				await DisplayAlert(TranslationGetter.Get("Error"), TranslationGetter.Get("Cannot set new password"), TranslationGetter.Get("OK"));
			else
				DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Your password was changed succesfully."));
		}

		internal async Task InitAsync()
		{
			// set padding
			IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
			Padding = 0;

			EntryStack<EntryWithLabel> stack = new EntryStack<EntryWithLabel>();
			nameEntry = stack.AddEntry(TranslationGetter.Get("Name"), null, false, null, true);
			// The icon arrives through a callback and is assigned whenever the resource loader
			// delivers it.
			Session.ResourceLoader.GetResourceImageSource("menu_profile.png", s => nameEntry.ImgSrc = s);
			emailEntry = stack.AddEntry(TranslationGetter.Get("Email"));
			Session.ResourceLoader.GetResourceImageSource("menu_email.png", s => emailEntry.ImgSrc = s);
			// The email is shown but cannot be edited; only the name is sent when saving.
			emailEntry.EditingEnabled = false;
			
			ButtonStack bs = new ButtonStack();
			await bs.AddEntriesAsync(new ButtonStackEntry { IconFile = "button_save.png", Text = TranslationGetter.Get("Save"), Command = new Command(ChangeClicked) }, new ButtonStackEntry { IconFile = "button_password.png", Text = TranslationGetter.Get("Change password"), Command=new Command(ChangePasswordClicked)}, new ButtonStackEntry { IconFile = "button_logout.png", Text = TranslationGetter.Get("Sign out"), Command=new Command(LogoutClicked) });
		

			// set content page
			ScrollView scrollView = new ScrollView()
			{
				Padding = 0,
				Content = new StackLayout
				{
					WidthRequest = metrics.PreferredMasterPaneWidth,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Fill,
					Padding = 0,
					Spacing = 0,
					Children = { stack, bs }
				}
			};
			// Content is set before the profile request, so the page is visible while the network
			// call is awaited.
			Content = scrollView;

			// load profile -> for optimalization reasons do this after the ui is set and shown
			await LoadProfileAsync();
		}

		async Task LoadProfileAsync()
		{
			// A null result is treated as a failed read and shows an error dialog instead of
			// filling the entries.
			SharedClasses.RestTransportObjects.APIv1.User.UserTransportObj userDet = await Session.GetCurrentUserDetailsAsync();
			if (userDet != null)
				Helper.GuiThread.ExecuteCustomAction(() =>
				{
					// When the profile has no language, the fetched object gets the first two
					// characters of the device language, so "en-US" becomes "en". This changes
					// only that local object.
					emailEntry.Text = userDet.Email;
					nameEntry.Text = userDet.UserName;

					// set the language if it doesn't exist
					if (string.IsNullOrEmpty(userDet.Language))
						userDet.Language = DependencyResolver.Resolver.Resolve<IDeviceProperties>().Language.Substring(0, 2);
				});
			else
				DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IMessageDialog>().Display(TranslationGetter.Get("Error"), TranslationGetter.Get("Unable to read the profile. Please check your Internet connection or try again later."));
		}
	}
}
