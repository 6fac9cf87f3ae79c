// Stand-in for System.Data.OleDb (Mono answers "OleDb is not implemented"), compiled into
// geocsusace_gxnet, where it wins over System.Data's types (CS0436 is silenced there). Only the
// members the GXs call. An Access database is an SQLite file at the Data Source path, opened with
// Mono.Data.Sqlite; a connection whose Extended Properties name Excel reads the workbook with
// ExcelDataReader (OleDbExcel.cs). Failures raise OleDbException.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbConnection : IDisposable
    {
        readonly DbConnectionStringBuilder settings = new DbConnectionStringBuilder();
        internal SqliteConnection Sqlite;
        internal OleDbExcel Excel;

        public OleDbConnection(string connectionString)
        {
            settings.ConnectionString = connectionString;
        }

        string Setting(string key)
        {
            object v;
            return settings.TryGetValue(key, out v) ? v.ToString() : string.Empty;
        }

        public void Open()
        {
            string path = Setting("Data Source");
            if (!File.Exists(path))
                throw new OleDbException(string.Format("Could not find file '{0}'.", path));
            string extended = Setting("Extended Properties");
            if (extended.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Excel = new OleDbExcel(path, extended);
                return;
            }
            Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            OleDbException.Wrap(() => Sqlite.Open());
        }

        public void Close()
        {
            if (Sqlite != null) Sqlite.Dispose();
            Sqlite = null;
            Excel = null;
        }

        public void Dispose() { Close(); }

        /// <summary>"Columns" with restrictions {catalog, schema, table, column}: one row a column,
        /// COLUMN_NAME in field 3.</summary>
        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (Sqlite == null) throw new InvalidOperationException("The connection is not open.");
            if (!string.Equals(collectionName, "Columns", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException(collectionName);
            string table = restrictionValues[2];
            var result = new DataTable(collectionName);
            foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION", "DATA_TYPE" })
                result.Columns.Add(c);
            var cmd = new OleDbCommand("SELECT cid, name, type FROM pragma_table_info(?)", this);
            cmd.Parameters.AddWithValue("table", table);
            using (DbDataReader r = cmd.ExecuteReader())
                while (r.Read())
                    result.Rows.Add(null, null, table, r[1], r[0], r[2]);
            return result;
        }

        /// <summary>Tables of a workbook: its sheets, TABLE_NAME "Name$".</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (Excel == null) throw new InvalidOperationException("The connection is not open.");
            var result = new DataTable("Tables");
            result.Columns.Add("TABLE_NAME");
            result.Columns.Add("TABLE_TYPE");
            foreach (string sheet in Excel.Sheets.Keys)
                result.Rows.Add(sheet + "$", "TABLE");
            return result;
        }
    }

    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }
}
