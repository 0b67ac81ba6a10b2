/*
 * Disposable access to one database file. Query returns a DataTable, Execute returns an int and
 * ExecuteScalar returns one object. Query and ExecuteScalar also have overloads that take a
 * disposeCmdAfterUse flag. TableExists looks a table up by name, and the AddParam overloads take
 * string, byte-array and int values.
 */
using System;
using System.Data;
using System.Data.Common;

namespace SharedClasses.Database
{
	/// <summary>
	/// One database file: commands are built with CreateCommand and AddParam, then run.
	/// </summary>
	public interface IDB : IDisposable
	{
		DbParameter CreateParameter (DbType type, string name);

		bool TableExists (string name);

		IDbCommand CreateCommand (string command);

		void AddParam (IDbCommand command, string parameter, string value);

		void AddParam (IDbCommand command, string parameter, byte[] value);

		void AddParam (IDbCommand command, string parameter, int value);

		DataTable Query (IDbCommand command);

		DataTable Query (IDbCommand command, bool disposeCmdAfterUse);

		int Execute (IDbCommand command);

		int Execute (string command);

		object ExecuteScalar (IDbCommand command);

		object ExecuteScalar (IDbCommand command, bool disposeCmdAfterUse);
	}
}
