/*
 * Shows the application log as a long text view on a page titled with the debug log caption. The
 * constructor queues the work on the thread pool, so the page starts out empty. There the text
 * control is resolved and styled, and the log is read and split into lines. Only the final Content
 * assignment is sent back through the UI-thread service.
 */
using Mobile.Controls.Pages;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using SharedClasses;
using SharedClasses.Properties;
using System;

namespace Mobile.Pages
{
	/// <summary>
	/// Contains Tools - Log page
	/// </summary>
	class DebugPage : BaseContentPage
	{
		/// <summary>
		/// Resolved once, when the class is first used, and shared by every instance.
		/// </summary>
		static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Mobile.Pages.DebugPage"/> class.
		/// </summary>
		/// <param name="session">Session.</param>
		public DebugPage(ISession session) : base(session, TranslationGetter.Get("Debug log"))
		{
			System.Threading.ThreadPool.QueueUserWorkItem (_ => {
				ILongTextViewControl ctrl = DependencyResolver.Resolver.Resolve<ILongTextViewControl>();

				ctrl.View.BackgroundColor = colors.PrimaryColor;
				ctrl.TextColor = colors.PrimaryColor.TitleTextColorForThisBackground();
				ctrl.View.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
				ctrl.View.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;


				// Splitting only on '\n' leaves any '\r' at line ends, and an empty log yields one
				// empty line.
				ctrl.Lines = Logging.ReadLog().Split(new char[] { '\n' });

				// The view is passed in as c, so Content is assigned on the UI thread.
				DependencyResolver.Resolver.Resolve<IUIThread>().Invoke(c => Content = c, ctrl.View);
			});
		}
	}
}
