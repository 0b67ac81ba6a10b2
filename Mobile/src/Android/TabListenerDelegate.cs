/*
 * Adapts v7 support action-bar tab callbacks to a framework action-bar listener, always passing it
 * the framework tab stored at construction.
 */
using System;
using Android.Support.V4.App;
using ActionBarTab = Android.Support.V7.App.ActionBar.Tab;
using ActionBarTabListener = Android.App.ActionBar.ITabListener;

namespace Mobile.Android
{
	public class TabListenerDelegate : Java.Lang.Object, global::Android.Support.V7.App.ActionBar.ITabListener
	{
		readonly ActionBarTabListener listenerDelegate;
		global::Android.App.ActionBar.Tab tab;

		public TabListenerDelegate (ActionBarTabListener listenerDelegate, global::Android.App.ActionBar.Tab tab)
		{
			this.listenerDelegate = listenerDelegate;
			this.tab = tab;
		}

		public void OnTabReselected (ActionBarTab tab, FragmentTransaction ft)
		{
			// The incoming v7 tab and transaction are dropped; the listener gets the stored tab
			// and a null transaction, so it must not depend on one.
			listenerDelegate.OnTabReselected (this.tab, null);
		}

		public void OnTabSelected (ActionBarTab tab, FragmentTransaction ft)
		{
			listenerDelegate.OnTabSelected (this.tab, null);
		}

		public void OnTabUnselected (ActionBarTab tab, FragmentTransaction ft)
		{
			listenerDelegate.OnTabUnselected (this.tab, null);
		}
	}
}
