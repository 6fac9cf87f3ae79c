// Stand-in for System.Data.OleDb's command, parameters, data adapter and exception (see
// OleDbConnection.cs). Statements run on SQLite as they are: [bracketed] names and ? parameters
// are SQLite's own; an integer result comes back as Int32, as Access's Long Integer does.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbCommand
    {
        // SQLite adds a NOT NULL column only with a default; Access adds it to a table as it is.
        static readonly Regex AddNotNullColumn = new Regex(@"^\s*ALTER\s+TABLE\s.+\sADD\s+COLUMN\s.+\sNOT\s+NULL\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        SqliteCommand Sqlite()
        {
            if (Connection == null || Connection.Sqlite == null)
                throw new InvalidOperationException("The command needs an open connection.");
            string sql = CommandText;
            if (AddNotNullColumn.IsMatch(sql)) sql += " DEFAULT ''";
            var cmd = new SqliteCommand(sql, Connection.Sqlite);
            foreach (object v in Parameters.Values)
                cmd.Parameters.Add(new SqliteParameter { Value = v });
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            return OleDbException.Wrap(() => Sqlite().ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            object v = OleDbException.Wrap(() => Sqlite().ExecuteScalar());
            return v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue ? (object)(int)(long)v : v;
        }

        public DbDataReader ExecuteReader()
        {
            return OleDbException.Wrap(() => (DbDataReader)Sqlite().ExecuteReader());
        }

        internal void Fill(DataTable table)
        {
            if (Connection != null && Connection.Excel != null)
                Connection.Excel.Fill(CommandText, table);
            else
                using (DbDataReader r = ExecuteReader())
                    table.Load(r);
        }
    }

    internal sealed class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        /// <summary>OleDb binds parameters by position: the name is not used.</summary>
        public void AddWithValue(string parameterName, object value)
        {
            // Returns nothing, unlike OleDb's AddWithValue, which returns the new OleDbParameter
            // so callers can set its type or size.
            Values.Add(value ?? DBNull.Value);
        }
    }

    internal sealed class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        /// <summary>
        /// Returns the row count of the whole table, including rows it held before the call, unlike
        /// the OleDb adapter, whose Fill returns only the rows it added or refreshed.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            SelectCommand.Fill(dataTable);
            return dataTable.Rows.Count;
        }
    }

    internal sealed class OleDbError
    {
        public string Message { get; private set; }
        public OleDbError(string message) { Message = message; }
    }

    internal sealed class OleDbException : DbException
    {
        public readonly List<OleDbError> Errors = new List<OleDbError>();

        public OleDbException(string message) : base(message)
        {
            Errors.Add(new OleDbError(message));
        }

        internal static T Wrap<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new OleDbException(e.Message); }
        }

        internal static void Wrap(Action f) { Wrap(() => { f(); return 0; }); }
    }
}
