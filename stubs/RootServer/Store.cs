// Stand-in for the root coordination server: its state in one SQLite file.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;

namespace RootServer
{
    internal sealed class Store : IDisposable
    {
        private readonly SqliteConnection connection;

        internal Store(string path)
        {
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            Execute(@"
CREATE TABLE IF NOT EXISTS Users (UserID TEXT PRIMARY KEY, Email TEXT UNIQUE COLLATE NOCASE, Salt BLOB, Hash BLOB, UserName TEXT, Language TEXT);
CREATE TABLE IF NOT EXISTS Instances (InstanceID TEXT PRIMARY KEY, Secret TEXT, Name TEXT, CustomName TEXT, OS INTEGER, OwnerID TEXT,
    PublicKey BLOB, Version TEXT, SeenFrom TEXT, LastSeen INTEGER, HiddenWhenOffline INTEGER DEFAULT 0, Connected INTEGER);
CREATE TABLE IF NOT EXISTS Tokens (Kind TEXT, UserID TEXT, InstanceID TEXT, RandomValue TEXT, SendingInstanceID TEXT, ThirdPartyInstanceID TEXT,
    Language TEXT, DestinationPaths TEXT);
CREATE TABLE IF NOT EXISTS Access (InstanceID TEXT, UserID TEXT, ShareID TEXT, ShareName TEXT);
CREATE TABLE IF NOT EXISTS UnregisteredShares (ShareID TEXT PRIMARY KEY, InstanceID TEXT, Email TEXT, ShareName TEXT, CreatedBy TEXT, AssignedTo TEXT);
CREATE TABLE IF NOT EXISTS Events (Kind TEXT, Subject TEXT, Detail TEXT, Time INTEGER);
CREATE TABLE IF NOT EXISTS GoogleCodes (Code TEXT PRIMARY KEY, Email TEXT, Used INTEGER DEFAULT 0);");
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        internal int Execute(string sql, params object[] values)
        {
            lock (connection)
            {
                using (var command = Command(sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The rows of a query, each as column name to value.
        /// </summary>
        internal List<Dictionary<string, object>> Query(string sql, params object[] values)
        {
            var rows = new List<Dictionary<string, object>>();
            lock (connection)
            {
                using (var command = Command(sql, values))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        internal Dictionary<string, object> Row(string sql, params object[] values)
        {
            var rows = Query(sql, values);
            return rows.Count > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Values bind in order to @p0, @p1, ...; Guids are stored in their "N" form.
        /// </summary>
        private SqliteCommand Command(string sql, object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i] is Guid guid ? guid.ToString("N") : values[i];
                command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        internal static byte[] Hash(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password ?? string.Empty, salt, 100000, HashAlgorithmName.SHA256, 32);
        }

        internal static string Random(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }
    }
}
