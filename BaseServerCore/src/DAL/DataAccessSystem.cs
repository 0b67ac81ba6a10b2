/*
 * Builds the SQLite schema and handles global settings and server instance records. Initialize
 * creates Settings first, since the migration version it checks is stored there, then creates
 * Instances and Shares on a new database and records the version. Global settings are rows with a
 * NULL InstanceID keyed by enum name. Instance rows are keyed by the GUID written as 32 hex digits
 * without hyphens.
 */
using System;
using System.Data;
using SharedClasses.Database;


namespace BaseServer.Core.DAL
{
    public class DataAccessSystem : DAL_Base
    {

        /// <summary>
        /// Guards the cached command below, which is built and prepared once and then rebound on
        /// each call, so concurrent callers cannot overwrite each other's parameters before
        /// execution.
        /// </summary>
        private static object setGlobalSettingLock = new object();
        private static IDbCommand setGlobalSettingCmd;

        /// <summary>
        /// Initialize the database
        /// </summary>
        public static bool Initialize()
        {


            DB.Execute(
                @"CREATE TABLE IF NOT EXISTS [Settings] (
                        [InstanceID] varchar(60) NULL,
                        [Setting] varchar(30) NOT NULL,
                        [Value] nvarchar(100) NULL,
                        [Blob] blob NULL,
                        PRIMARY KEY(Setting))");

            const int DB_MIGRATION_LATEST_VERSION = 2;

            // When the version setting is absent and reads back as null, Convert.ToInt16 yields 0,
            // so a new database takes the table-creation branch below.
            int currentDBVersion = Convert.ToInt16(GetGlobalSetting(SharedClasses.Database.GlobalSetting.DB_MIGRATION_VERSION));

            // Any stored version above zero skips table creation, so existing Instances and Shares
            // tables are left as they are.
            if (currentDBVersion <= 0)
            {

                DB.Execute(@"CREATE TABLE IF NOT EXISTS [Instances] (
                    [InstanceID] varchar(60) NOT NULL,
                    [Secret] nvarchar(100) NOT NULL,
					[OwnerID] varchar(60) NULL,
					[RSAPrivateKey] BLOB NOT NULL,
					PRIMARY KEY (InstanceID)
                    );");

                DB.Execute(@"CREATE TABLE IF NOT EXISTS [Shares] (
						[ID] varchar(60) NOT NULL,
                        [InstanceID] varchar(60) NOT NULL,
                        [Name] nvarchar(100) NOT NULL,
                        [Type] integer NOT NULL,
                        [RootPath] nvarchar(256) NOT NULL,
						[UserID] text NOT NULL,
						[Permissions] INTEGER NOT NULL,
                        PRIMARY KEY (ID))");

            }


            // This runs on every call of Initialize, so the stored version is set to 2 whatever
            // was read above.
            SetGlobalSetting(SharedClasses.Database.GlobalSetting.DB_MIGRATION_VERSION, DB_MIGRATION_LATEST_VERSION);

            return true;
        }

        /// <summary>
        /// Reads only global rows (InstanceID IS NULL), matching the setting by its enum member
        /// name, and returns the raw scalar without conversion.
        /// </summary>
        public static object GetGlobalSetting(SharedClasses.Database.GlobalSetting setting)
        {
            IDbCommand cmd = DB.CreateCommand(@"SELECT Value FROM Settings WHERE InstanceID IS NULL AND Setting=@setting");
            DB.AddParam(cmd, "@setting", Enum.GetName(typeof(GlobalSetting), setting));
            object existing = DB.ExecuteScalar(cmd);

            return existing;
        }

        /// <summary>
        /// Setting is the primary key of Settings, so INSERT OR REPLACE overwrites any earlier row
        /// with the same name. value must be non-null, because its ToString text is what is stored.
        /// Returns true only when exactly one affected row is reported.
        /// </summary>
        public static bool SetGlobalSetting(SharedClasses.Database.GlobalSetting setting, object value)
        {

            lock (setGlobalSettingLock)
            {

                if (setGlobalSettingCmd == null)
                {

                    setGlobalSettingCmd = DB.CreateCommand(@"INSERT OR REPLACE INTO Settings (InstanceID, Setting, Value, Blob) VALUES (NULL, @setting, @value, NULL)");
                    setGlobalSettingCmd.Parameters.Add(DB.CreateParameter(DbType.String, "@setting"));
                    setGlobalSettingCmd.Parameters.Add(DB.CreateParameter(DbType.String, "@value"));

                    ((IDataParameter)setGlobalSettingCmd.Parameters[0]).Value = Enum.GetName(typeof(GlobalSetting), setting);
                    ((IDataParameter)setGlobalSettingCmd.Parameters[1]).Value = value.ToString();

                    setGlobalSettingCmd.Prepare();

                }

                else
                {

                    ((IDataParameter)setGlobalSettingCmd.Parameters[0]).Value = Enum.GetName(typeof(GlobalSetting), setting);
                    ((IDataParameter)setGlobalSettingCmd.Parameters[1]).Value = value.ToString();

                }

                return DB.Execute(setGlobalSettingCmd) == 1;

            }

        }


        /// <summary>
        /// Returns Guid.Empty when no instance matches, when OwnerID is NULL, or when the stored
        /// text does not parse as a GUID.
        /// </summary>
        public static Guid GetInstanceOwner(Guid InstanceID)
        {
            IDbCommand cmd = DB.CreateCommand(@"SELECT OwnerID FROM Instances WHERE InstanceID = @InstanceID");
            DB.AddParam(cmd, "@InstanceID", InstanceID.ToString("N"));
            object obj = DB.ExecuteScalar(cmd);
            if (obj != null)
            {
                Guid guid;
                if (Guid.TryParse(obj.ToString(), out guid))
                    return guid;
            }
            return Guid.Empty;
        }

        public static bool SetInstanceOwner(Guid InstanceID, Guid OwnerID)
        {
            IDbCommand cmd = DB.CreateCommand(@"UPDATE Instances SET OwnerID = @OwnerID WHERE InstanceID = @InstanceID");
            DB.AddParam(cmd, "@InstanceID", InstanceID.ToString("N"));
            DB.AddParam(cmd, "@OwnerID", OwnerID.ToString("N"));

            // True if at least one row changed; false when no Instances row has that ID.
            return DB.Execute(cmd) > 0;
        }

        /// <summary>
        /// Writes the RSA private key (used for signing) to the database (not the public key, this can always be calculated using the private key
        /// </summary>
        /// <param name="id"></param>
        /// <param name="rsaPrivateKey"></param>
        /// <returns></returns>
        public static bool UpdateRSAPrivateKey(Guid id, byte[] rsaPrivateKey)
        {
            IDbCommand cmd = DB.CreateCommand(@"UPDATE Instances SET RSAPrivateKey = @rsaprivatekey
				WHERE InstanceID = @instanceid");
            DB.AddParam(cmd, "@instanceid", id.ToString("N"));
            DB.AddParam(cmd, "@rsaprivatekey", rsaPrivateKey);

            // False when no row matches the id, since nothing is updated.
            return DB.Execute(cmd) == 1;
        }

        /// <summary>
        /// Creates a new server instance
        /// </summary>
        /// <param name="id"></param>
        /// <param name="secret"></param>
        /// <param name="rsaPrivateKey"></param>
        /// <returns></returns>
        public static bool CreateInstance(Guid id, string secret, byte[] rsaPrivateKey)
        {
            // OwnerID is left NULL here and is set later through SetInstanceOwner. The InstanceID
            // primary key rejects a second row with the same id.
            IDbCommand cmd = DB.CreateCommand(@"INSERT INTO Instances (InstanceID, Secret, RSAPrivateKey)
                VALUES (@instanceid, @secret, @rsaprivatekey)");
            DB.AddParam(cmd, "@instanceid", id.ToString("N"));
            DB.AddParam(cmd, "@secret", secret);
            DB.AddParam(cmd, "@rsaprivatekey", rsaPrivateKey);

            return DB.Execute(cmd) == 1;

        }

        /// <summary>
        /// Runs a fresh query on each access, drops rows with NULL or empty IDs, and removes
        /// duplicates.
        /// </summary>
        public static DataTable Instances
        {
            get
            {
                IDbCommand cmd = DB.CreateCommand(@"SELECT DISTINCT InstanceID FROM Instances WHERE InstanceID IS NOT NULL AND InstanceID <> ''");
                return DB.Query(cmd);
            }
        }

    }
}
