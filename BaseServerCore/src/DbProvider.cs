/*
 * Hands out one SQLite-backed IDB for each supported database, picked by a DatabaseList value, and
 * disposes them when the provider is disposed. GetDBProvider sends each request to that database's
 * private getter. Each getter creates its instance on the first request, under a lock shared by
 * both getters, and returns the same cached instance after that. Dispose releases whichever
 * instances exist and nulls their fields, so a later GetDBProvider call would build new ones.
 */
using SharedClasses;
using SharedClasses.Database;
using SharedClasses.ServerCommunication;
using System;

namespace BaseServer.Core
{
    /// <summary>
    /// Transform shared database objects into type-bound objects that match the
    /// base server core.
    /// </summary>
    internal class DbProvider : IDisposable
    {
        private bool disposed = false;

        IDB _dbProviderRaldelixCore = null;
        IDB _dbProviderFavorites = null;
        /// <summary>
        /// Both getters share this one lock, so creating one database also blocks creating the
        /// other until it finishes.
        /// </summary>
        private object createDbLock = new object();

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The flag is set before any release, so a second Dispose call does nothing.
                disposed = true;

                if (disposing)
                {
                    // Managed disposed
                    if (_dbProviderRaldelixCore != null)
                    {
                        _dbProviderRaldelixCore.Dispose();
                        _dbProviderRaldelixCore = null;
                    }

                    if (_dbProviderFavorites != null)
                    {
                        _dbProviderFavorites.Dispose();
                        _dbProviderFavorites = null;
                    }
                }
            }
        }
        #endregion

        public IDB GetDBProvider(DatabaseList requestDatabase)
        {
            switch (requestDatabase)
            {
                case DatabaseList.DatabaseRaldelixCore:
                    return GetDbProviderRaldelixCore();
                case DatabaseList.DatabaseFavorites:
                    return GetDbProviderFavorites();
                default:
                    // Any DatabaseList value other than the two handled here throws rather than
                    // returning null.
                    throw new NotImplementedException(string.Format(
                        "Database Provider for that type {0} not implemented!", requestDatabase));
            }

        }

        private IDB GetDbProviderRaldelixCore()
        {
            // The unlocked check skips the lock once the instance exists. The check repeated
            // inside the lock stops two threads that both saw null from each creating an instance.
            if (_dbProviderRaldelixCore == null)
            {
                lock (createDbLock)
                {
                    if (_dbProviderRaldelixCore == null)
                    {
                        _dbProviderRaldelixCore = new DBSQLite(Defines.DBPath);
                    }
                }
            }
            return _dbProviderRaldelixCore;
        }


        private IDB GetDbProviderFavorites()
        {
            if (_dbProviderFavorites == null)
            {
                lock (createDbLock)
                {
                    if (_dbProviderFavorites == null)
                    {
                        _dbProviderFavorites = new DBSQLite(Defines.DBPathFavorites);
                    }
                }
            }
            return _dbProviderFavorites;
        }
    }
}
