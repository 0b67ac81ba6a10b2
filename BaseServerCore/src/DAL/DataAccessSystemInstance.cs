/*
 * Gives access to one server instance's rows: the constructor fixes the instance ID as 32-digit
 * hex text, and each query filters on it. The secret and the RSA private key come from Instances.
 * Shares whose UserID is the guest ID count as unassigned until SetReceiverForUnassignedShare
 * moves them to a real user.
 */
using SharedClasses;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.Database;
using System;
using System.Collections.Generic;
using System.Data;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.DAL
{

    public class DataAccessSystemInstance : DAL_Base
    {
        public DataAccessSystemInstance(Guid instanceID)
        {

            // An empty GUID is refused, so every object has a real instance to filter on.
            if (instanceID == Guid.Empty)
                throw new InvalidOperationException("Invalid InstanceID");

            // This is the same "N" format DataAccessSystem uses when writing InstanceID, so the
            // text comparisons in the queries match.
            string myInstanceID = instanceID.ToString("N");

            InstanceID = myInstanceID;

        }

        internal string GetInstanceSecret()
        {

            // Returns null when the table is missing, when the instance has no row, or when the
            // read fails; only the last two cases are logged.
            if (DB.TableExists("Instances"))
            {
                try
                {
                    IDbCommand instanceQueryCmd = DB.CreateCommand(@"SELECT Secret FROM Instances WHERE InstanceID = @instanceid");
                    DB.AddParam(instanceQueryCmd, "@instanceid", InstanceID);
                    object obj = DB.ExecuteScalar(instanceQueryCmd);
                    if (obj != null)
                    {
                        return obj.ToString();
                    }
                    Logging.LogInfo($"No instance secret in DB");
                    return null;
                }
                catch (Exception ex)
                {
                    Logging.LogError($"Error reading instance secret from DB: {ex}");
                    return null;
                }
            }
            else
            {
                // Instance table doesn't exist so our instance data doesn't exist
                return null;
            }
        }

        public byte[] GetInstanceRSAPrivateKey()
        {
            if (DB.TableExists("Instances"))
            {
                try
                {
                    IDbCommand cmd = DB.CreateCommand(@"SELECT RSAPrivateKey FROM Instances WHERE InstanceID = @instanceid");
                    DB.AddParam(cmd, "@instanceid", InstanceID);
                    // A value that is not a byte array makes this cast throw, and the catch below
                    // turns that into null.
                    return (byte[])DB.ExecuteScalar(cmd);
                }
                catch (Exception ex)
                {
                    Logging.LogError($"Error reading RSA key from DB: {ex}");
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when the share exists for this instance and its UserID differs from the guest
        /// ID; a missing share or a read error gives false.
        /// </summary>
        internal bool WasShareAssigned(Guid shareId)
        {
            IDbCommand cmd = DB.CreateCommand(@"SELECT Shares.UserID FROM Shares WHERE Shares.InstanceID = @instanceid AND Shares.ID = @shareId");
            DB.AddParam(cmd, "@instanceid", InstanceID);
            DB.AddParam(cmd, "@shareId", shareId.ToString("N"));

            try
            {
                object result = DB.ExecuteScalar(cmd);
                if (result != null)
                    return Defines.User_Guest_ID.ToString("N") != result.ToString();
            }
            catch (Exception ex)
            {
                Logging.LogError($"Error reading unassigned shares from DB: {ex}");
            }
            return false;
        }

        internal IEnumerable<Guid> GetUnassignedShareIds()
        {
            IDbCommand cmd = DB.CreateCommand(@"SELECT ID FROM Shares WHERE InstanceID = @instanceid AND UserID = @UserID");
            DB.AddParam(cmd, "@instanceid", InstanceID);
            DB.AddParam(cmd, "@UserID", Defines.User_Guest_ID.ToString("N"));

            List<Guid> guids = new List<Guid>();

            DataTable table = DB.Query(cmd);
            foreach (DataRow row in table.Rows)
            {
                Guid guid;
                // IDs that do not parse as GUIDs are skipped rather than failing the whole list.
                if (Guid.TryParse(row["ID"].ToString(), out guid))
                    guids.Add(guid);
            }

            return guids;
        }

        internal bool SetReceiverForUnassignedShare(Guid shareId, Guid user)
        {
            // The OldUserID condition lets the update succeed only while the guest ID still holds
            // the share, so a second claim changes no row and returns false.
            IDbCommand cmd = DB.CreateCommand(@"UPDATE Shares SET UserID = @UserID WHERE InstanceID = @instanceid AND UserID = @OldUserID AND ID = @ShareID");
            DB.AddParam(cmd, "@ShareID", shareId.ToString("N"));
            DB.AddParam(cmd, "@instanceid", InstanceID);
            DB.AddParam(cmd, "@UserID", user.ToString("N"));
            DB.AddParam(cmd, "@OldUserID", Defines.User_Guest_ID.ToString("N"));

            return DB.Execute(cmd) > 0;
        }


    }
}
