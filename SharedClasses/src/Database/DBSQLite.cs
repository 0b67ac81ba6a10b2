/*
 * Wraps one on-device SQLite file behind a single lazily opened connection that stays open and is
 * reused by every query, statement and scalar call until the object is disposed. Each of these
 * calls takes the same lock, opens or reuses the connection, attaches it to the caller's command,
 * runs the command and logs any exception. Failures never throw to the caller: a query or scalar
 * call returns null, and a statement returns -1. Callers build commands with CreateCommand and
 * AddParam, then pass them in.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SharedClasses.Database
{
	public class DBSQLite : IDB, IDisposable
	{
		readonly string DatabaseName;
		SqliteConnection Sqlconn;
		bool disposed;

		/// <summary>
		/// Serializes every call that uses the shared connection, because Open and the command run
		/// must not interleave across threads.
		/// </summary>
		readonly object dbLock = new object ();

		public DBSQLite (string databaseString)
		{
			if (string.IsNullOrEmpty (databaseString)) {
				throw new InvalidOperationException ("Database path must not be null!");
			}
			DatabaseName = databaseString;
			Logging.LogDebug ("Using database file <{0}>.", DatabaseName);
		}

		private string ConnectionString ()
		{
			// The path is wrapped in double quotes, so a path containing spaces or semicolons
			// stays one value.
			return "Data Source=\"" + DatabaseName + "\"";
		}

		public DbParameter CreateParameter (DbType type, string name)
		{
			var parameter = new SqliteParameter {
				DbType = type,
				ParameterName = name
			};
			return parameter;
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// The disposed flag makes repeated Dispose calls do nothing. Only an explicit Dispose
		/// closes the connection, because the finalizer path must not touch other managed objects.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
			if (!disposed) {
				if (disposing && Sqlconn != null) {
					Sqlconn.Close ();
					Sqlconn = null;
				}

				disposed = true;
			}
		}

		/// <summary>
		/// Checks, whether the given table exists.
		/// </summary>
		/// <returns><c>true</c>, if the table exists, <c>false</c> otherwise.</returns>
		/// <param name="name">Name of the table to search for.</param>
		public bool TableExists (string name)
		{
			// sqlite_master holds one row per schema object, so the count is 1 for an existing
			// table and 0 otherwise. The name is bound as a parameter, not concatenated into the
			// SQL.
			IDbCommand cmd = CreateCommand ("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@tablename");
			AddParam (cmd, "@tablename", name);
			return Convert.ToInt32 (ExecuteScalar (cmd), CultureInfo.InvariantCulture) > 0;
		}

		/// <summary>
		/// The command comes on the open connection, so callers can Prepare it before it runs.
		/// </summary>
		public IDbCommand CreateCommand (string command)
		{
			lock (dbLock) {
				return Open () ? new SqliteCommand (command, Sqlconn) : new SqliteCommand (command);
			}
		}

		/// <summary>
		/// Add a parameter/value pair to the given command.
		/// </summary>
		public void AddParam (IDbCommand command, string parameter, string value)
		{
			// A null command is ignored silently, which is the same in all three overloads.
			if (command != null) {
				IDbDataParameter p = new SqliteParameter (NameInSql (command, parameter), value);
				p.Value = value;
				command.Parameters.Add (p);
			}
		}

		public void AddParam (IDbCommand command, string parameter, byte[] value)
		{
			if (command != null) {
				IDbDataParameter p = new SqliteParameter (NameInSql (command, parameter), value);
				p.Value = value;
				command.Parameters.Add (p);
			}
		}

		public void AddParam (IDbCommand command, string parameter, int value)
		{
			if (command != null) {
				IDbDataParameter p = new SqliteParameter (NameInSql (command, parameter), value);
				p.Value = value;
				command.Parameters.Add (p);
			}
		}

		/// <summary>
		/// The parameter name as the command's SQL spells it: SQLite providers differ in whether
		/// they match names regardless of case, and the callers' SQL relies on that.
		/// </summary>
		static string NameInSql (IDbCommand command, string parameter)
		{
			Match match = Regex.Match (command.CommandText, Regex.Escape (parameter) + @"\b", RegexOptions.IgnoreCase);
			return match.Success ? match.Value : parameter;
		}

		/// <summary>
		/// Returns true at once when the connection is already open. Otherwise it replaces Sqlconn
		/// with a new connection, so the file is opened again after a closed or broken connection.
		/// </summary>
		bool Open ()
		{
			if (Sqlconn != null && Sqlconn.State == ConnectionState.Open) {
				return true;
			}

			try {
				Sqlconn = new SqliteConnection (ConnectionString ());
				Sqlconn.Open ();
			} catch (Exception ex) {
				Logging.LogError (ex, "Error at DB Open");
				return false;
			}
			if (Sqlconn.State != ConnectionState.Open) {
				Logging.LogError ("DB Open2");
				return false;
			}
			return true;
		}

		public DataTable Query (IDbCommand command)
		{
			return Query (command, true);
		}

		public DataTable Query (IDbCommand command, bool disposeCmdAfterUse)
		{
			lock (dbLock) {
				if (!Open ()) {
					return null;
				}
				if (command == null) {
					return null;
				}
				command.Connection = (IDbConnection)Sqlconn;
				try {
					// An invariant locale keeps sorting and comparison in the table the same
					// whatever the device culture is.
					var dt = new DataTable {
						Locale = CultureInfo.InvariantCulture
					};
					FillDatatable (command, dt);
					if (disposeCmdAfterUse) {
						command.Dispose ();
						command = null;
					}
					return dt;
				} catch (Exception ex) {
					Logging.LogError (ex, "Error at DB Read2: " + command.CommandText);
					return null;
				}
			}
		}

		public int Execute (IDbCommand command)
		{
			lock (dbLock) {
				if (!Open ()) {
					return -1;
				}
				if (command == null) {
					return -1;
				}
				command.Connection = (IDbConnection)Sqlconn;
				try {
					// Returns the number of affected rows, so -1 is what tells a failure apart
					// from zero rows.
					return command.ExecuteNonQuery ();
				} catch (Exception ex) {
					Logging.LogError (ex, "Error at DB Exec " + command.CommandText);
					return -1;
				}
			}
		}

		/// <summary>
		/// Execute does not dispose the command, so the command built here is left to the garbage
		/// collector.
		/// </summary>
		public int Execute (string command)
		{
			var cmd = new SqliteCommand (command);
			return Execute (cmd);
		}

		public object ExecuteScalar (IDbCommand command)
		{
			return ExecuteScalar (command, true);
		}

		public object ExecuteScalar (IDbCommand command, bool disposeCmdAfterUse)
		{
			lock (dbLock) {
				if (!Open () || command == null) {
					if (command != null) {
						Logging.LogError ("Tried to execute SQL statement <{0}>, but DB is not open.", command.CommandText);
					}
					return null;
				}

				command.Connection = (IDbConnection)Sqlconn;
				object result;
				try {
					result = command.ExecuteScalar ();
				} catch (Exception ex) {
					Logging.LogError ("Error executing SQL statement <{0}>: <{1}>.", command.CommandText, ex.Message);
					return null;
				}
				// An error while disposing is swallowed, so a scalar value that was already read
				// is still returned.
				try {
					if (disposeCmdAfterUse) {
						command.Dispose ();
						command = null;
					}
				} catch (Exception) {
				}

				return result;
			}
		}

		static void FillDatatable (IDbCommand command, DataTable dt)
		{
			using (IDataReader r = command.ExecuteReader ()) {
				int count = r.FieldCount;
				for (int i = 0; i < count; i++) {
					// Column names and types come from the reader's schema, so the table's columns
					// match the SELECT list.
					dt.Columns.Add (r.GetName (i), r.GetFieldType (i));
				}
				dt.BeginLoadData ();
				object[] f = new object[count];
				// The same buffer is reused for each row. Rows.Add copies the values into a new row,
				// so the rows already added are not overwritten.
				while (r.Read ()) {
					for (int i = 0; i < count; i++) {
						f [i] = r [i];
					}
					dt.Rows.Add (f);
				}
				dt.EndLoadData ();

				r.Close ();
			}
		}
	}
}
