/*
 * Settings page for one instance: the constructor stores the view model and titles the page, and
 * Init must be called afterwards to fill Content.
 */
using Mobile.Controls;
using Mobile.Controls.Pages;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Views;
using Xamarin.Forms;
using SharedClasses.DependencyResolver;
using SharedClasses;
using SharedClasses.Properties;

namespace Mobile.Pages
{
    class InstanceSettingsPage :
        BaseContentPage
    {
        readonly InstanceInfoViewModel instance;
        public InstanceSettingsPage(ISession session, InstanceInfoViewModel instance) :
            base(session, instance.Title + " " + TranslationGetter.Get("Settings"))
        {
            this.instance = instance;
        }

        /// <summary>
        /// Content stays empty until this runs; it builds an InstanceSettingsView from Session and
        /// the stored instance.
        /// </summary>
        internal void Init()
        {
            var instanceSettingsView = new InstanceSettingsView(Session);
            instanceSettingsView.Init(instance);
            Content = instanceSettingsView;
        }
    }
}
