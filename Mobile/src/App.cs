/*
 * Xamarin.Forms application that shows the page it is given and, each time it resumes, has the
 * session clear its cached per-user instance info.
 */
using Mobile.Interfaces;
using MobileInterfaces;
using Xamarin.Forms;

namespace Mobile
{
    class App : Application
    {
        private readonly ISession session;
        public App(ISession session, Xamarin.Forms.Page mainPage)
        {
            this.session = session;
            MainPage = mainPage;
        }

        protected override void OnResume()
        {
            base.OnResume();
            session.ClearInstancesInfoCacheForUser();
        }
    }
}
