/*
 * A Forms content view that holds a FolderFileNode2StreamableUrl built from the session for the
 * given file, and exposes its Url. Disposal releases that object once, then clears the command and
 * the stop and pause actions.
 */
using System;
using Mobile.Interfaces;
using Xamarin.Forms;
using SharedClasses;
using Mobile.MobileDependencyServices;
using Mobile.Helper;
using BaseServer.Core.SAL;

namespace Mobile.Views
{
	internal class VideoViewControl : ContentView, IDisposable
	{
		bool disposed;
        private FolderFileNode2StreamableUrl streamableUrl;
		public Action StopAction;
		public Action PauseAction;
        private ISession session;

		private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

		public VideoViewControl(ISession session, IStorageNode model)
		{
			Init(model, session);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls do nothing.
			if (!disposed)
			{
				disposed = true;

				// The converter is disposed only when disposing is true, but the command and
				// actions are cleared either way.
				if (disposing)
				{
					// dispose of managed things:
					if (streamableUrl != null)
					{
                        streamableUrl.Dispose();
                        streamableUrl = null;
					}
				}

				Command = null;

				StopAction = null;
				PauseAction = null;
			}
		}

		public Xamarin.Forms.Command Command { get; set; }

		internal string Url
		{
			get
			{
                // Returns null after disposal, because the field is cleared then.
                return streamableUrl == null ? null : streamableUrl.Url;
			}
		}

		private void Init(IStorageNode model, ISession curSession)
		{
            session = curSession;

            streamableUrl = new FolderFileNode2StreamableUrl(session) { FileSource = model };
			BackgroundColor = colors.PrimaryColor;
		}
	}
}
