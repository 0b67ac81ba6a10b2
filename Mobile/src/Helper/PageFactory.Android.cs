/*
 * Builds Xamarin.Forms pages and shows them in one of two ways: sign-in, registration,
 * forgot-password and start pages replace Application.Current.MainPage, while folder, about and
 * other pushed pages go onto the NavigationPage that ParentView returns from the current main
 * page. GetMainPageAsync picks the start page from stored global settings and the session's login
 * state. Folder pages need two session lookups, one for the node and one for its parent folder,
 * before a TwoPaneLayoutPage is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using BaseServer.Core.DAL;
using BaseServer.TransportObjects.Operations;

using Mobile.Controls.Pages;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.Pages;
using Mobile.Pages.SignInAndUpPages;
using Mobile.ViewModels;

using SharedClasses.Database;
using SharedClasses.DependencyResolver;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Mobile.Helper
{
	internal static class PageFactory
    {
	    internal static async Task<BaseContentPage> GetFolderContentsPageAsync(ISession session, String nodePath, String focusedNodeId = null)
		{
			// Null, a null ResultList or an empty list at this step or at the parent lookup makes
			// the method return null, so callers must check for null.
			TLAPIResponseFolderFileNode operationResult = await session.FolderFileDetailsAsync(nodePath);

			if (operationResult != null && operationResult.ResultList != null && operationResult.ResultList.Any())
			{
				// Only the first returned node is used; any further nodes are ignored.
				var firstNode = operationResult.ResultList.First();
				var node = new FolderFileNodeViewModel(session, firstNode);

				TLAPIResponseFolderFileNode parentOperationResult = await session.FolderFileDetailsAsync(firstNode.ParentFolderId);

				// The parent lookup's result only decides whether the page is built; its nodes are
				// not passed to the page.
				if (parentOperationResult != null && parentOperationResult.ResultList != null && parentOperationResult.ResultList.Any())
				{
					var twoPaneLayout = new TwoPaneLayoutPage(session);
					twoPaneLayout.Init(node, focusedNodeId);

					return twoPaneLayout;
				}
			}

			return null;
		}

		internal static async Task ShowFolderContentsAsync(ISession session, String nodePath, String focusedNodeId = null)
		{
			var folderOrAlbumPage = await GetFolderContentsPageAsync(session, nodePath, focusedNodeId);

			// When no page could be built, nothing is pushed and no error is raised.
			if (folderOrAlbumPage != null)
				await Application.Current.MainPage.ParentView<NavigationPage>().PushAsync(folderOrAlbumPage);
		}

		internal static async Task PushPageAsync(Page p)
	    {
			await Application.Current.MainPage.ParentView<NavigationPage>().PushAsync(p);
		}

		internal static async Task ShowGoogleSignInPageAsync(ISession session)
		{
			var googleSignInPage = new TabbedSignInAndUpPage(session);
			await googleSignInPage.InitAsync(session, SignInAndUpPageType.GoogleLogin);

			// Assigning MainPage replaces the whole visible page tree rather than pushing onto it.
			Application.Current.MainPage = googleSignInPage;
		}

		internal static async Task ShowLoginPageAsync(ISession session)
		{
			var loginPage = new TabbedSignInAndUpPage(session);
			await loginPage.InitAsync(session, SignInAndUpPageType.Login);

			Application.Current.MainPage = loginPage;
		}

		public static void ShowInstanceSettingsPage(ISession session, InstanceInfoViewModel instance)
		{
			var page = new InstanceSettingsPage(session, instance);
			page.Init();

			// The push runs later on the main thread, so this method returns before the page is
			// shown and cannot report push failures. It navigates through MainPage.Navigation, not
			// through ParentView like the other push methods.
			Device.BeginInvokeOnMainThread(
				async () =>
				{
					await Application.Current.MainPage.Navigation.PushAsync(page);
				}
			);
		}

		internal static async Task ShowRegisterUserPageAsync(ISession session)
		{
			var registerUserPage = new TabbedSignInAndUpPage(session);
			await registerUserPage.InitAsync(session, SignInAndUpPageType.RegisterUser);

			Application.Current.MainPage = registerUserPage;
		}

		internal static void ShowForgotPasswordPage(ISession session)
		{
			var forgotPasswordPage = new ForgotYourPasswordPage(session);
			forgotPasswordPage.Init();

			Application.Current.MainPage = forgotPasswordPage;
		}

		internal static async Task ShowAboutPageAsync(ISession session)
		{
			var aboutPage = new AboutPage(session);
			aboutPage.Init();

			await Application.Current.MainPage.ParentView<NavigationPage>().PushAsync(aboutPage);
		}

		internal static async Task ShowMainPageAsync(ISession session)
		{
			Application app = Application.Current;
			app.MainPage = await GetMainPageAsync(session);
		}

		internal static Page GetInitialLoadingPage(ISession session)
		{
			InitializeSettingsPage page = new InitializeSettingsPage(session);
			page.Init();
			return page;
		}

		internal static async Task<Page> GetMainPageAsync(ISession session)
		{
			Page mainPage = null;

			//See if we've ever run the app
			Boolean isFirstLoad = Convert.ToBoolean(DataAccessSystem.GetGlobalSetting(GlobalSetting.FIRST_LOAD));

			//No, this is our first time - send the user to the loading / error page
			if (!isFirstLoad)
			{
				mainPage = GetInitialLoadingPage(session);
			}
			//We must not be logged in, so figure out what page to show them instead
			else if (!session.LoggedIn)
			{
				// Only the setting's presence is checked, not its value. On the first logged-out
				// start it is missing, so it is stored and registration is shown; on every later
				// logged-out start, login is shown.
				if (DataAccessSystem.GetGlobalSetting(GlobalSetting.GOOGLE_SIGN_IN) != null)
				{
					var firstLoadPage = new TabbedSignInAndUpPage(session);
					await firstLoadPage.InitAsync(session, SignInAndUpPageType.Login);

					mainPage = firstLoadPage;
				}
				else
				{
					DataAccessSystem.SetGlobalSetting(GlobalSetting.GOOGLE_SIGN_IN, true.ToString());

					var googleSignInPage = new TabbedSignInAndUpPage(session);
					await googleSignInPage.InitAsync(session, SignInAndUpPageType.RegisterUser);

					mainPage = googleSignInPage;
				}
			}
			//The session is logged in, so load the default landing page instead
			else
			{
				var twoPaneLayout = new TwoPaneLayoutPage(session);
				twoPaneLayout.Init(null, null);
				// Only this branch wraps its page in a BaseNavigationPage, which gives later
				// PushAsync calls a navigation page to push onto.
				mainPage = new BaseNavigationPage(twoPaneLayout);
			}

			return mainPage;
		}
	}
}
