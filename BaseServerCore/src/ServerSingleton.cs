/*
 * Holds one process-wide server object that owns the database provider and, on first use, a
 * container of background components. InitComponents reaches the container through the Components
 * property, which resolves it the first time, then starts the photo indexer and the inbox if the
 * container offers them. StopComponents stops them and drops the container, so the next access
 * resolves a fresh one. Dispose releases only the database provider.
 */
using System;
using System.Collections.Generic;
using SharedClasses;
using SharedClasses.Commands;
using BaseServer.Core.Components;
using SharedClasses.Misc;
using BaseServer.Core.DAL;
using System.Runtime.InteropServices;
using SharedClasses.Database;
using SharedClasses.Defines;
using Newtonsoft.Json;

namespace BaseServer.Core
{
    public class ServerSingleton : IDisposable
    {
        /// <summary>
        /// Runs once before the type is first used, so Instance is never null when it is read.
        /// </summary>
        static ServerSingleton()
        {
            serverInstance = new ServerSingleton();
        }

        private static ServerSingleton serverInstance;
        private DbProvider dbProvider = new DbProvider();
        private IComponentContainer components;

        private List<string> noComponentActiveThreadNames = new List<string>();

        public ServerSingleton()
        {
        }

        #region Disposable Stuff

        private bool disposed = false;

        /// <summary>
        /// Forwards to the owned provider; after Dispose the field is null and this call fails.
        /// </summary>
        public IDB GetDBProvider(DatabaseList requestDatabase)
        {
            return dbProvider.GetDBProvider(requestDatabase);
        }

        #endregion

        public static ServerSingleton Instance
        {
            get { return serverInstance; }
        }

        /// <summary>
        /// Each component is optional in the container, and a null one is skipped. The inbox is
        /// initialised for the instance before its send-to link is created.
        /// </summary>
        public void InitComponents(Guid localInstanceId)
        {
            if (Components.Cameraroll != null)
            {
                Logging.LogInfo("Cameraroll component is available.");
                Components.Cameraroll.StartPhotoIndexer(localInstanceId);
            }

            if (Components.Inbox != null)
            {
                Components.Inbox.InitInbox(localInstanceId);
                Components.Inbox.CreateSendToLink();
            }
        }

        public void StopComponents()
        {
            if (components != null)
            {
                components.StopComponents();
                // Clearing the field lets the Components getter resolve a new container if
                // components are started again later.
                components = null;
            }
        }

        public IComponentContainer Components
        {
            get
            {
                if (components == null)
                    components = DependencyResolver.Resolver.Resolve<IComponentContainer>();
                return components;
            }
        }

        #region Implement IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // When disposing is false nothing is released; only the flag is set, so a second
                // call does nothing.
                if (disposing)
                {
                    if (dbProvider != null)
                    {
                        dbProvider.Dispose();
                        dbProvider = null;
                    }

                }
                disposed = true;
            }
        }
        #endregion
    }
}
