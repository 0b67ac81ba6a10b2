/*
 * Reads and writes share records for one instance on behalf of one verified user, and maps stored
 * node types to storage categories. The instance ID and requesting user are fixed at construction,
 * and every query is scoped to that instance. Per-user share lists and the flag for a share of the
 * whole instance live in a static cache shared by all objects. Create and remove therefore clear
 * the receiver's entries after writing, and change clears the list. Share lists load under a lock
 * with a prepared command that the object keeps until Dispose.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.IDB;
using SharedClasses;
using SharedClasses.Commands;
using SharedClasses.Configuration;
using SharedClasses.NetworkObjects;
using BaseServer.TransportObjects.TL.TransportObjects.Media;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects;
using System.Collections.ObjectModel;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using Newtonsoft.Json;
using SharedClasses.Cache;
using System.Collections.Concurrent;

namespace BaseServer.Core.DAL
{
    public class DataAccess : DAL_Base, IDisposable
    {
        /// <summary>
        /// Static, so cached share lists and flags are seen by every DataAccess object in the
        /// process, whatever user it was built for.
        /// </summary>
        private static ICoreCache cache = DependencyResolver.Resolver.Resolve<ICoreCache>();
        private bool disposed;
        /// <summary>
        /// Created on the first GetSharesForUser call and reused afterwards; only its user
        /// parameter changes between calls. Released in Dispose.
        /// </summary>
        private IDbCommand getSharesForUserCmd;
        /// <summary>
        /// Built as the instance ID, an underscore, then the requesting user ID. RemoveShare and
        /// CreateShare build the same shape for the receiver to clear it.
        /// </summary>
        private string instanceShareExistsCacheKey;
        /// <summary>
        /// Both locks belong to this object, so they only serialise calls on this object, not
        /// across objects sharing the static cache.
        /// </summary>
        private object instanceShareExistsLock = new object();
        private object getSharesForUserLock = new object();

        /// <summary>
        /// Rejects an empty instance ID or a missing token. IDs are kept in "N" form (32 hex
        /// digits, no hyphens), the form every query and cache key here uses.
        /// </summary>
        public DataAccess(Guid instanceID, VerifiedAuthenticationToken requestingUserAuthToken)
        {
            if (instanceID == Guid.Empty || requestingUserAuthToken == null)
            {
                throw new InvalidOperationException("InstanceID or Verified User Token is null! Aborting!");
            }
            InstanceID = instanceID.ToString("N");
            RequestingUserAuthToken = requestingUserAuthToken;
            instanceShareExistsCacheKey = InstanceID + "_" + RequestingUserAuthToken.UserID.ToString("N");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Only the kept prepared command is released. Commands built per call in the
                    // other methods are not held here.
                    if (getSharesForUserCmd != null)
                    {
                        getSharesForUserCmd.Dispose();
                        getSharesForUserCmd = null;
                    }
                }
                disposed = true;
            }
        }

        public Collection<Share> Shares
        {
            get { return GetSharesForUser(RequestingUserAuthToken.UserID); }
        }

        /// <summary>
        /// True when the requesting user has a share whose RootPath equals the instance ID, the
        /// instance root itself. A cached Boolean returns without locking. Otherwise the query
        /// runs, and its result (true when the scalar is not null) is cached under the
        /// instance_user key with a lifetime argument of 300.
        /// </summary>
        public bool InstanceShareExists()
        {
            object cachedObject = cache.Get(CacheObjects.ShareExistsForUser, instanceShareExistsCacheKey);
            if (cachedObject is Boolean)
            {
                return ((Boolean)cachedObject);
            }
            
            lock (instanceShareExistsLock)
            {
                if (cachedObject == null)
                {
                    // The single @instanceid parameter is bound in both the InstanceID and the
                    // RootPath comparisons, which is how the root share is found.
                    IDbCommand cmd = DB.CreateCommand("SELECT Shares.ID FROM Shares WHERE Shares.InstanceID = @instanceid AND Shares.RootPath = @instanceid AND Shares.UserID = @userid");
                    cmd.Parameters.Add(DB.CreateParameter(DbType.String, "@instanceid"));
                    cmd.Parameters.Add(DB.CreateParameter(DbType.String, "@userid"));
                    ((IDbDataParameter)cmd.Parameters[0]).Value = InstanceID;
                    ((IDbDataParameter)cmd.Parameters[1]).Value = RequestingUserAuthToken.UserID.ToString("N");
                    cmd.Prepare();

                    cachedObject = (DB.ExecuteScalar(cmd) != null);
                    cache.Set(CacheObjects.ShareExistsForUser, instanceShareExistsCacheKey, cachedObject, 300);
                }
                return (Boolean)cachedObject;
            }
        }

        /// <summary>
        /// Returns one user's shares within this instance. The cache is read once without the lock
        /// and again inside it, so threads that waited on the lock reuse a list another thread just
        /// loaded instead of querying again. The cache key is the instance ID, an underscore, then
        /// the user ID.
        /// </summary>
        internal Collection<Share> GetSharesForUser(Guid userID)
        {
            Collection<Share> returnObject = (Collection<Share>)cache.Get(CacheObjects.ShareForUser, InstanceID + "_" + userID.ToString("N"));
            if (returnObject == null)
            {
                lock (getSharesForUserLock)
                {
                    returnObject = (Collection<Share>)cache.Get(CacheObjects.ShareForUser, InstanceID + "_" + userID.ToString("N"));
                    if (returnObject == null)
                    {
                        // The instance parameter is set only here, since InstanceID does not
                        // change for this object; later calls just swap the user ID.
                        if (getSharesForUserCmd == null)
                        {
                            getSharesForUserCmd = DB.CreateCommand("SELECT Shares.ID, Shares.InstanceID, Shares.Name, Shares.Type, Shares.RootPath, Shares.UserID, Shares.Permissions " +
                                                                        "FROM Shares WHERE Shares.InstanceID = @instanceid AND Shares.UserID = @userid");
                            getSharesForUserCmd.Parameters.Add(DB.CreateParameter(DbType.String, "@instanceid"));
                            getSharesForUserCmd.Parameters.Add(DB.CreateParameter(DbType.String, "@userid"));
                            ((IDbDataParameter)getSharesForUserCmd.Parameters[0]).Value = InstanceID;
                            ((IDbDataParameter)getSharesForUserCmd.Parameters[1]).Value = userID.ToString("N");
                            getSharesForUserCmd.Prepare();
                        }
                        else
                        {
                            ((IDbDataParameter)getSharesForUserCmd.Parameters[1]).Value = userID.ToString("N");
                        }

                        returnObject = new Collection<Share>();
                        DataTable dbResult = DB.Query(getSharesForUserCmd, false);

                        // Rows are mapped inline rather than through ShareFromDataRow, so a
                        // malformed row throws out of the method instead of being dropped.
                        foreach (DataRow r in dbResult.Rows)
                        {
                            Share currentShare = new Share();
                            currentShare.ID = new Guid(r["ID"].ToString());
                            // InstanceID is taken from this object, not the row; CreateShare
                            // relies on this when it compares RootPath with InstanceID.
                            currentShare.InstanceID = InstanceID;
                            currentShare.Name = r["Name"].ToString();
                            currentShare.Type = (FolderFileNode.FolderFileNodeType)int.Parse(r["Type"].ToString());
                            currentShare.RootPath = r["RootPath"].ToString();
                            currentShare.UserID = new Guid(r["UserID"].ToString());
                            currentShare.Permissions = (SharedClasses.Defines.StorageAccessPermissions)int.Parse(r["Permissions"].ToString());

                            returnObject.Add(currentShare);
                        }
                        // An empty list is cached too, so a user with no shares does not cause a
                        // query on every call until the entry is removed or lapses.
                        cache.Set(CacheObjects.ShareForUser, InstanceID + "_" + userID.ToString("N"), returnObject, 300);
                    }
                }
            }
            return returnObject;
        }

        public Collection<Share> GetSharesForUser()
        {
            return GetSharesForUser(RequestingUserAuthToken.UserID);
        }

        public Collection<Share> SharesForAllUsers
        {
            get
            {
                // Lists every share of this instance for all users. It is not cached and builds a
                // new command on each read. Rows that fail to parse are dropped by
                // ShareFromDataRow instead of failing the whole list.
                IDbCommand getShareCmd = DB.CreateCommand("SELECT Shares.ID, Shares.InstanceID, Shares.Name, Shares.Type, Shares.RootPath, Shares.UserID, Shares.Permissions " +
                                                            "FROM Shares WHERE Shares.InstanceID = @instanceid");
                DB.AddParam(getShareCmd, "@instanceid", InstanceID);
                Collection<Share> returnObject = new Collection<Share>();
                DataTable dbResult = DB.Query(getShareCmd);

                foreach (DataRow r in dbResult.Rows)
                {
                    Share share = ShareFromDataRow(r);
                    if (share != null)
                    {
                        returnObject.Add(share);
                    }
                }

                return returnObject;
            }
        }

        /// <summary>
        /// Get a share
        /// </summary>
        public Share GetShare(Guid shareId)
        {
            IDbCommand getShareCmd = DB.CreateCommand("SELECT * FROM Shares WHERE InstanceID=@instanceid AND ID=@id");
            DB.AddParam(getShareCmd, "@instanceid", InstanceID);
            DB.AddParam(getShareCmd, "@id", shareId.ToString("N"));
            DataTable share = DB.Query(getShareCmd);

            // Zero rows, or more than one, count as not found: the miss is logged and null is
            // returned.
            if (share.Rows.Count != 1)
            {
                Logging.LogError("DataAccess.GetShare: Could not find the share with the id <{0}>.", shareId.ToString("N"));
                return null;
            }

            return ShareFromDataRow(share.Rows[0]);
        }

        /// <summary>
        /// Remove a share
        /// </summary>
        public bool RemoveShare(Guid shareId, Guid shareReceiverUserId)
        {
            // The delete matches by share ID within the instance. shareReceiverUserId is used only
            // to clear cache entries, so it must be the share's owner for that user's cached list
            // and flag to reflect the delete.
            IDbCommand deleteShareCmd = DB.CreateCommand("DELETE FROM Shares WHERE InstanceID=@instanceid AND ID=@id");
            DB.AddParam(deleteShareCmd, "@instanceid", InstanceID);
            DB.AddParam(deleteShareCmd, "@id", shareId.ToString("N"));

            // Success means exactly one row was deleted; the cache entries are cleared either way.
            bool success = DB.Execute(deleteShareCmd) == 1;

            cache.Remove(CacheObjects.ShareExistsForUser, InstanceID + "_" + shareReceiverUserId.ToString("N"));
            cache.Remove(CacheObjects.ShareForUser, InstanceID + "_" + shareReceiverUserId.ToString("N"));
            return success;
        }

        /// <summary>
        /// Change a share
        /// </summary>
        public bool ChangeShare(Guid shareId, Guid shareReceiverUserId, StorageAccessPermissions access)
        {
            // Only the permissions column changes. The exists-flag entry is left alone because it
            // depends on RootPath, not on permissions.
            IDbCommand updateShareCmd = DB.CreateCommand("UPDATE Shares SET Permissions=@permissions WHERE InstanceID=@instanceid AND ID=@id");
            DB.AddParam(updateShareCmd, "@instanceid", InstanceID);
            DB.AddParam(updateShareCmd, "@id", shareId.ToString("N"));
            // Enums are stored as their integer value in text form; for example, a permissions
            // value of 2 is written as "2".
            DB.AddParam(updateShareCmd, "@permissions", ((int)access).ToString());
            bool success = DB.Execute(updateShareCmd) == 1;

            cache.Remove(CacheObjects.ShareForUser, InstanceID + "_" + shareReceiverUserId.ToString("N"));
            return success;
        }

        /// <summary>
        /// Create a new share
        /// </summary>
        public TLAPIResult CreateShare(string name, FolderFileNode.FolderFileNodeType type, string realPath, Guid shareReceiverUserId, StorageAccessPermissions newSharePermissions, Guid shareId)
        {
            // An empty or null path is reported as NO_SHARE_FOUND before any lookup or write.
            if (string.IsNullOrEmpty(realPath))
            {
                return TLAPIResult.NO_SHARE_FOUND;
            }

            TLAPIResult returnResult = TLAPIResult.SUCCESS;

            // Builds a path used only for overlap checks: the instance ID, a slash, then realPath,
            // or just the instance ID when realPath is the root. The stored RootPath stays as
            // passed.
            string newShareFullRealPath = string.Empty;
            if (realPath != InstanceID)
            {
                newShareFullRealPath += InstanceID + '/';
            }
            newShareFullRealPath += realPath;

            // Remove duplicate share: 
            Collection<Share> receiversShare = GetSharesForUser(shareReceiverUserId);
            // Worked case: existing RootPath "Photos" with permissions P and new realPath
            // "Photos/Trips" give "<instance>/Photos" and "<instance>/Photos/Trips". The first
            // test holds, so new permissions at or below P return ALLREADY_SHARED without writing.
            // Permissions are compared by the enum's numeric order.
            foreach (Share shr in receiversShare)
            {
                string shrFullRealPath = string.Empty;
                // shr.InstanceID always equals this object's InstanceID (set in GetSharesForUser),
                // so a root share's full path is the bare instance ID, which every other full path
                // in the instance begins with, followed by a slash.
                if (shr.RootPath != shr.InstanceID)
                {
                    shrFullRealPath += InstanceID + '/';
                }
                shrFullRealPath += shr.RootPath;

                // For an identical path both tests hold: equal or lower permissions return here,
                // and higher ones fall through to the next test, which removes the old share. A
                // parent match with higher new permissions adds the new share alongside the
                // parent.
                if (newShareFullRealPath == shrFullRealPath || newShareFullRealPath.StartsWith(shrFullRealPath + "/", StringComparison.Ordinal)) // Identical or parent folder are already shared.
                {
                    if (newSharePermissions <= shr.Permissions)
                    {
                        return TLAPIResult.ALLREADY_SHARED;
                    }
                }

                // The reverse case, for example new "Photos" over an existing "Photos/Trips": if
                // the new permissions are at least as high, the child is deleted and the result
                // becomes SUCCESS_SHARE_REPLACE. RemoveShare clears the cache, not the list being
                // walked, so several children can go in one pass.
                if (shrFullRealPath == newShareFullRealPath || shrFullRealPath.StartsWith(newShareFullRealPath + "/", StringComparison.Ordinal)) // New shared folder is a parent folder to already shared folder
                {
                    if (newSharePermissions >= shr.Permissions) // New permissions to the parent is identical or higher than the previously shared child => Remove the old share. The new will cover it.
                    {
                        RemoveShare(shr.ID, shareReceiverUserId);
                        returnResult = TLAPIResult.SUCCESS_SHARE_REPLACE;
                    }
                }
            }

            // The caller supplies the share ID, and realPath is stored without the instance prefix
            // added above.
            IDbCommand createNewShareCmd = DB.CreateCommand("INSERT INTO Shares (ID, InstanceID, Name, Type, RootPath, UserID, Permissions)\r\n                VALUES (@id, @InstanceID, @Name, @Type, @RootPath, @UserID, @Permissions);");
            DB.AddParam(createNewShareCmd, "@id", shareId.ToString("N"));
            DB.AddParam(createNewShareCmd, "@InstanceID", InstanceID);
            DB.AddParam(createNewShareCmd, "@Name", name);
            DB.AddParam(createNewShareCmd, "@Type", ((int)type).ToString());
            DB.AddParam(createNewShareCmd, "@RootPath", realPath);
            DB.AddParam(createNewShareCmd, "@UserID", shareReceiverUserId.ToString("N"));
            DB.AddParam(createNewShareCmd, "@Permissions", ((int)newSharePermissions).ToString());

            // Only when exactly one row is inserted are both of the receiver's cache entries
            // cleared and the earlier result returned. Otherwise SHARE_CREATE_FAILED is returned,
            // and child shares removed above stay removed.
            if (DB.Execute(createNewShareCmd) == 1)
            {
                cache.Remove(CacheObjects.ShareExistsForUser, InstanceID + "_" + shareReceiverUserId.ToString("N"));
                cache.Remove(CacheObjects.ShareForUser, InstanceID + "_" + shareReceiverUserId.ToString("N"));
                return returnResult;
            }

            return TLAPIResult.SHARE_CREATE_FAILED;
        }

        /// <summary>
        /// Inserts a share owned by the guest user ID under a fresh share ID. It skips the overlap
        /// checks and cache clearing that CreateShare does. Returns the new ID, or Guid.Empty when
        /// the insert did not affect exactly one row.
        /// </summary>
        public Guid CreateShareForUnregisteredUser(string name, FolderFileNode.FolderFileNodeType type, string realPath, StorageAccessPermissions permissions)
        {
            Guid shareId = Guid.NewGuid();
            IDbCommand createNewShareCmd = DB.CreateCommand("INSERT INTO Shares (ID, InstanceID, Name, Type, RootPath, UserID, Permissions)\r\n                VALUES (@id, @InstanceID, @Name, @Type, @RootPath, @UserID, @Permissions);");
            DB.AddParam(createNewShareCmd, "@id", shareId.ToString("N"));
            DB.AddParam(createNewShareCmd, "@InstanceID", InstanceID);
            DB.AddParam(createNewShareCmd, "@Name", name);
            DB.AddParam(createNewShareCmd, "@Type", ((int)type).ToString());
            DB.AddParam(createNewShareCmd, "@RootPath", realPath);
            DB.AddParam(createNewShareCmd, "@UserID", Defines.User_Guest_ID.ToString("N"));
            DB.AddParam(createNewShareCmd, "@Permissions", ((int)permissions).ToString());

            if (DB.Execute(createNewShareCmd) == 1)
            {
                return shareId;
            }

            return Guid.Empty;
        }

        public StorageType GetShareType(Guid shareId)
        {
            IDbCommand getShareCmd = DB.CreateCommand("SELECT Type FROM Shares WHERE InstanceID=@instanceid AND ID=@ID");
            DB.AddParam(getShareCmd, "@instanceid", InstanceID);
            DB.AddParam(getShareCmd, "@ID", shareId.ToString("N"));

            // Only the Type column is read; a null scalar maps to SHARE_FILE in StorageTypeFromDB.
            object o = DB.ExecuteScalar(getShareCmd);
            return StorageTypeFromDB(o);
        }

        /// <summary>
        /// Groups node types into storage categories. File and in-basket types go to SHARE_FILE,
        /// project to SHARE_FOLDER and media album to SHARE_ALBUM. System, config, log,
        /// working-folder and root types go to internal data, the album cache type to ALBUM_IMAGE,
        /// the temp zip container to temp storage, and inbox types to user storage. Null and
        /// unlisted values fall back to SHARE_FILE.
        /// </summary>
        internal static StorageType StorageTypeFromDB(object dbObject)
        {
            try
            {
                if (dbObject != null)
                {
                    // Going through ToString lets an integer and its text form parse alike, so a
                    // stored 3 and "3" reach the same case.
                    switch (int.Parse(dbObject.ToString()))
                    {
                        case (int)FolderFileNode.FolderFileNodeType.IN_BASKET:
                        case (int)FolderFileNode.FolderFileNodeType.GENERIC_FILE:
                            return StorageType.SHARE_FILE;
                        case (int)FolderFileNode.FolderFileNodeType.PROJECT:
                            return StorageType.SHARE_FOLDER;

                        case (int)FolderFileNode.FolderFileNodeType.MEDIA_ALBUM:
                            return StorageType.SHARE_ALBUM;

                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_SYSTEM_FOLDER:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_SYSTEM_FILE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_CONFIG_FOLDER:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_CONFIG_FILE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_LOG_FOLDER:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_LOG_FILE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_CLIENT_INSTALLER:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_FILE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_CONTAINER:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_CONTAINER_CANDIDATE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_CONTAINER_NONPROJECT:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_CONTAINER_MIGRATION:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_DEFAULT_ALBUM:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM_IMAGE:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_OLD_FILES:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_FOLDER_FILE_BACKUP:
						case (int)FolderFileNode.FolderFileNodeType.ROOT_ITEM:
							return StorageType.DALRAVIA_DATA;
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM_CACHE:
                            return StorageType.ALBUM_IMAGE;

                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_TEMP_ZIP_CONTAINER:
                            return StorageType.DALRAVIA_TEMP;

                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_USER_INBOX:
                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_USER_INBOX_FILE:
                            return StorageType.DALRAVIA_USER;

                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_USER_PROFILE:
                            return StorageType.DALRAVIA_USER_PROFILE;

                        case (int)FolderFileNode.FolderFileNodeType.DALRAVIA_USER_SETTINGS:
                            return StorageType.DALRAVIA_USER_SETTINGS;

                        case (int)FolderFileNode.FolderFileNodeType.SYMLINK:
                            return StorageType.SYMLINK;
                        case (int)FolderFileNode.FolderFileNodeType.Local_Root_Node:
                            return StorageType.LOCAL_ROOT;
                        default:
                            return StorageType.SHARE_FILE;
                    }
                }
            }
            catch (InvalidCastException)
            {

            }
            return StorageType.SHARE_FILE;
        }
        /// <summary>
        /// Row mapper used by SharesForAllUsers and GetShare. Any parse failure is logged and
        /// returns null, so callers must handle null.
        /// </summary>
        private Share ShareFromDataRow(DataRow row)
        {
            try
            {
                Share tmpShare = new Share();
                tmpShare.ID = new Guid(row["ID"].ToString());
                tmpShare.InstanceID = InstanceID;
                tmpShare.Name = row["Name"].ToString();
                tmpShare.Type = (FolderFileNode.FolderFileNodeType)int.Parse(row["Type"].ToString());
                tmpShare.RootPath = row["RootPath"].ToString();

                // A blank UserID becomes Guid.Empty; a non-blank value that is not a valid Guid
                // leaves UserID as a new Share sets it.
                if (!string.IsNullOrEmpty(row["UserID"].ToString()))
                {
                    Guid tmpShareUserID;
                    if (Guid.TryParse(row["UserID"].ToString(), out tmpShareUserID))
                    {
                        tmpShare.UserID = tmpShareUserID;
                    }
                }
                else
                {
                    tmpShare.UserID = Guid.Empty;
                }

                tmpShare.Permissions = (SharedClasses.Defines.StorageAccessPermissions)int.Parse(row["Permissions"].ToString());
                return tmpShare;
            }
            catch (Exception ex)
            {
                Logging.LogError("Could not read share from database: {0}.", ex.Message);
                return null;
            }
        }
    }
}
