/*
 * Reads and writes an Access database file through the ACE OLE DB provider, opening a fresh
 * connection for each query. Init must run first: it sets the path, empties the row buffer and
 * builds a map of table names to a column that must exist before inserting. Add buffers column
 * values per set id, GetColumnValue reads them back, and Insert first adds the mapped column to
 * the table if it is missing, then writes one row per buffered set id. Most failures are recorded
 * in ErrorMessage and turned into a false or empty result instead of being thrown. Insert does not
 * clear the buffer, so calling it again writes the same rows again.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Ixritra.GX.CS.SELLANO
{
    public class UceDao
    {
        /// <summary>
        /// Every method formats this with DatabasePath as the data source, so the path must be set
        /// before any query runs.
        /// </summary>
        private const string DATABASE_CONNECTION_STRING = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}";
        public string DatabasePath { get; set; }
        /// <summary>
        /// Most methods clear this at the start and set it when a call fails; callers should read
        /// it after a false or empty result.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Maps a set id to its column-to-value pairs, with single quotes doubled; because it is a
        /// SortedList, Insert writes the sets in ascending id order.
        /// </summary>
        private SortedList<int, Dictionary<String, string>> lstParameters;

        /// <summary>
        /// Keys are lower-case table names, so every lookup lower-cases the table name first.
        /// </summary>
        private SortedList<string, Column> lstTablesToBeUpdated;

        /// <summary>
        /// Does nothing; Init must be called before Add, GetColumnValue or Insert, because the
        /// lists are created there.
        /// </summary>
        public UceDao()
        {
        }

        /// <summary>This method will initialize the Dao </summary>
        /// <date> 2015-12-04 </date>
        public void Init(string databasePath)
        {
            DatabasePath = databasePath;
            // Calling Init again discards any values buffered by earlier Add calls.
            lstParameters = new SortedList<int, Dictionary<String, string>>();
            lstTablesToBeUpdated = new SortedList<string, Column>();

            // All twelve entries name the same DatasetType TEXT(10) column; Required decides
            // whether AlterTable adds it as NOT NULL or NULL, and a repeated key here would throw.
            lstTablesToBeUpdated.Add("along_line_spacing_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("anomaly_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = false });
            lstTablesToBeUpdated.Add("background_noise_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("coverage_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("data_processing", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("dataset_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("dynamic_repeatability_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true }); // not required if ivs
            lstTablesToBeUpdated.Add("dynamic_repeatability_transects_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true }); // not required if ivs
            lstTablesToBeUpdated.Add("geodetic_internal_consistency_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = false }); // for fiducial
            lstTablesToBeUpdated.Add("repeat_lines_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("speed_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = true });
            lstTablesToBeUpdated.Add("static_repeatability_test_table", new Column() { Name = "DatasetType", FieldSize = 10, Required = false });
        }

        /// <summary>This method will add the parameters to the internal list </summary>
        /// <param name="setId"> set Id</param>
        /// <param name="columnName"> column Name</param>
        /// <param name="columnValue"> column Value</param>
        /// <date> 2015-10-09 </date>
        public void Add(int setId, string columnName, string columnValue)
        {
            // The set id is registered even when the value below is skipped, so a set whose every
            // value was skipped still reaches Insert, which then fails for that set.
            if (!lstParameters.ContainsKey(setId))
            {
                lstParameters.Add(setId, new Dictionary<string, string>());
            }

            // Null, empty and "*" values are left out, so that column is omitted from the inserted
            // row; adding the same column twice for one set id throws from Dictionary.Add.
            if (!string.IsNullOrEmpty(columnValue) && !columnValue.Equals("*"))
            {
                // Values are stored with quotes doubled, for example it's becomes it''s;
                // GetColumnValue and Insert undo this.
                lstParameters[setId].Add(columnName, columnValue.Replace("'", "''"));
            }
        }


        /// <summary>This method will return the column value </summary>
        /// <param name="setId"> set Id</param>
        /// <param name="columnName">column Name</param>
        /// <return>The column value</return>
        /// <date> 2015-12-04 </date>
        public string GetColumnValue(int setId, string columnName)
        {
            string value = string.Empty;
            if (lstParameters.ContainsKey(setId) && lstParameters[setId].ContainsKey(columnName))
            {
                // An absent set id or column and a skipped value both give an empty string, so
                // callers cannot tell them apart.
                value = lstParameters[setId][columnName].Replace("''", "'");
            }
            return value;
        }


        /// <summary>This method will insert into the table using the parameters from internal list </summary>
        /// <param name="tableName"> table Name</param>
        /// <date> 2015-10-09 </date>
        public bool Insert(string tableName)
        {
            bool isSucceeded = true;
            ErrorMessage = string.Empty;
            try
            {
                // The schema check runs before any row is written; when it fails, AlterTable has
                // already set ErrorMessage, and the exceptions GetColumnNames throws for a missing
                // path are caught below.
                if (!UpdateTableIfRequired(tableName))
                {
                    return false;
                }
                // Each set id becomes its own INSERT on its own connection with no transaction, so
                // if a later set fails, rows written for earlier sets remain.
                foreach (int setId in lstParameters.Keys)
                {
                    StringBuilder columnNames = new StringBuilder();
                    StringBuilder columnValues = new StringBuilder();
                    List<string> parameterValues = new List<string>();
                    foreach (KeyValuePair<string, string> pair in lstParameters[setId])
                    {
                        // Names and ? placeholders are built in the same pass as the values,
                        // keeping the positional parameters in column order.
                        columnNames.AppendFormat("{0},", QuoteIdentifier(pair.Key));
                        columnValues.Append("?,");

                        // Quotes are restored because the values are bound as parameters, not
                        // written into the SQL text.
                        string value = pair.Value.Replace("''", "'");
                        double d = double.NaN;
                        int i = int.MinValue;
                        // Text that parses as a double but not as an int is rewritten to 15
                        // significant digits in the current culture; for example
                        // 8.2999999999999990E+001 becomes 83, while 42 parses as an int and is
                        // kept as written.
                        if (double.TryParse(value, out d) && !int.TryParse(value, out i))
                        {
                            parameterValues.Add(d.ToString("G15")); //added for decimal issue in database for float values e.g. 8.2999999999999990E+001           
                        }
                        else
                        {
                            parameterValues.Add(value);
                        }
                    }

                    if (columnNames.Length > 0)
                    {
                        // Drops the trailing comma from both lists.
                        columnNames.Length -= 1;
                        columnValues.Length -= 1;
                    }

                    if (columnNames.Length == 0)
                    {
                        // Reached when every value of a set was skipped; the catch below turns
                        // this into a false result and an ErrorMessage.
                        throw new ApplicationException("Use \"Add\" command before \"Insert\"");
                    }

                    string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", QuoteIdentifier(tableName), columnNames.ToString(), columnValues.ToString());
                    using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                    {
                        var cmd = new OleDbCommand(sql, conn);
                        foreach (string parameterValue in parameterValues)
                        {
                            // OLE DB binds ? placeholders by position, so the parameter name is
                            // not used; every value is bound as a string.
                            cmd.Parameters.AddWithValue("?", parameterValue);
                        }
                        conn.Open();
                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                // Catches every exception, including the ArgumentException that QuoteIdentifier
                // throws for a name containing a closing bracket.
                ErrorMessage = string.Format("Failed to insert into table {0}: {1}", tableName, ex.Message);
                isSucceeded = false;
            }
            return isSucceeded;
        }

        /// <summary>This method will delete from the table accordingly to the where clause </summary>
        /// <param name="tableName"> table Name</param>
        /// <param name="whereClause"> the where clause</param>
        /// <date> 2016-01-04 </date>
        public bool Delete(string tableName, string whereClause)
        {
            bool isSucceeded = true;
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    string sql = string.Format("DELETE FROM {0}", QuoteIdentifier(tableName));

                    // A null or empty where clause deletes every row in the table.
                    if (!string.IsNullOrEmpty(whereClause))
                    {
                        // The where clause is appended as raw text, so it must be valid Access SQL
                        // and the caller must quote any values in it.
                        sql = string.Format("DELETE FROM {0} WHERE {1}", QuoteIdentifier(tableName), whereClause);
                    }

                    var cmd = new OleDbCommand(sql, conn);
                    conn.Open();
                    cmd.ExecuteNonQuery();

                }
            }
            catch (OleDbException ex)
            {
                // Only OleDbException is caught, so other exceptions reach the caller; this method
                // does not clear ErrorMessage first.
                ErrorMessage = string.Format("Failed to contents of table {0}: {1}", tableName, ex.Errors[0].Message);
                isSucceeded = false;
            }
            return isSucceeded;
        }

        /// <summary>This method will check if the table is empty </summary>
        /// <param name="tableName"> table Name</param>
        /// <return>True if the table is empty</return>
        /// <date> 2015-12-04 </date>
        public bool IsTableEmpty(string tableName)
        {
            // Starts as true and stays true if the query fails, so a failure reads as an empty
            // table; callers should check ErrorMessage.
            bool isTableEmpty = true;
            ErrorMessage = string.Empty;
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    string sql = string.Format("SELECT COUNT(*) FROM {0}", QuoteIdentifier(tableName));
                    var cmd = new OleDbCommand(sql, conn);
                    conn.Open();
                    // The cast expects the provider to return the count as an Int32.
                    isTableEmpty = (int)cmd.ExecuteScalar() < 1;
                }
            }
            catch (OleDbException ex)
            {
                ErrorMessage = string.Format("Failed to determine if table {0} is empty: {1}", tableName, ex.Errors[0].Message);
            }
            return isTableEmpty;
        }

        /// <summary>This method will check if the table contains the record specified by the column name and the value for that column </summary>
        /// <param name="tableName"> table Name</param>
        /// <param name="columnName"> column Name</param>
        /// <param name="columnValue"> column value</param>
        /// <return>True if the record exists</return>
        /// <date> 2015-12-04 </date>
        public bool RecordExists(string tableName, string columnName, string columnValue)
        {
            bool isRecordthere = false;
            ErrorMessage = string.Empty;
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1} = ?", QuoteIdentifier(tableName), QuoteIdentifier(columnName));
                    var cmd = new OleDbCommand(sql, conn);
                    // A null value is bound as DBNull, and a comparison with NULL using = matches
                    // no row, so a null value always gives false.
                    cmd.Parameters.AddWithValue("@value", (object)columnValue ?? DBNull.Value);
                    conn.Open();
                    isRecordthere = (int)cmd.ExecuteScalar() > 0;
                }
            }
            catch (OleDbException ex)
            {
                ErrorMessage = string.Format("Failed to determine if the record exists in table {0}: {1}", tableName,
                    ex.Errors.Count > 0 ? ex.Errors[0].Message : "No error details available.");
            }
            return isRecordthere;
        }


        /// <summary>This method will return the list of the columns for the table </summary>
        /// <param name="tableName"> table Name</param>
        /// <return>A list where each column name is an item.</return>
        /// <date> 2015-12-10 </date>
        public List<string> GetColumnNames(string tableName)
        {
            // Unlike the query methods, a missing path is thrown as an exception here rather than
            // stored in ErrorMessage.
            if (!AccessDatabaseDefined)
            {
                throw new Exception("Access database is not specified");
            }

            if (!AccessDataBaseExists)
            {
                throw new Exception(string.Format("Access database file '{0}' does not exist.", DatabasePath));
            }

            List<string> columnNames = new List<string>();
            ErrorMessage = string.Empty;
            DataTable columnSchema = null;
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    // The OLE DB column restrictions are catalog, schema, table and column, so
                    // only the table name filters the rows.
                    string[] restrictions = { null, null, tableName, null };
                    conn.Open();
                    columnSchema = conn.GetSchema("Columns", restrictions);

                }
            }
            catch (OleDbException ex)
            {
                ErrorMessage = string.Format("Failed to table schema from {0}: {1}", tableName,
                    ex != null && ex.Errors != null && ex.Errors.Count > 0 ? ex.Errors[0].Message : "No error message available."
                );
            }
            if (columnSchema != null)
            {
                for (int i = 0; i < columnSchema.Rows.Count; i++)
                {
                    // Index 3 of the OLE DB Columns schema row is the column name.
                    columnNames.Add(columnSchema.Rows[i][3].ToString());
                }
            }
            // An unknown table yields an empty list with no ErrorMessage.
            columnNames.Sort();

            return columnNames;
        }

        /// <summary>Returns true if the access database path has been set</summary>
        /// <date> 2015-12-10 </date>
        public bool AccessDatabaseDefined
        {
            get
            {
                if (string.IsNullOrEmpty(DatabasePath))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>Returns true if the access database file exists</summary>
        /// <date> 2015-12-10 </date>
        public bool AccessDataBaseExists
        {
            get
            {
                // An empty path counts as existing here; AccessDatabaseDefined covers that case.
                if (!string.IsNullOrEmpty(DatabasePath) && !File.Exists(DatabasePath))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>This method will return the list string of the column in the table </summary>
        /// <param name="tableName"> table Name</param>
        /// <param name="columnName"> column Name</param>
        /// <return>The list of string</return>
        /// <date> 2015-12-04 </date>
        public List<string> Select(string tableName, string columnName)
        {
            List<string> list = new List<string>();
            ErrorMessage = string.Empty;
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    string sql = string.Format("SELECT {0} FROM {1}", QuoteIdentifier(columnName), QuoteIdentifier(tableName));
                    var cmd = new OleDbCommand(sql, conn);
                    conn.Open();
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Each value is converted to a string; a database null becomes an empty
                        // string.
                        list.Add(reader[0].ToString());
                    }
                }
            }
            catch (OleDbException ex)
            {
                ErrorMessage = string.Format("Failed to query the table {0}: {1}", tableName,
                    ex.Errors.Count > 0 ? ex.Errors[0].Message : "No error details available.");
            }
            return list;
        }


        /// <summary>This method will update the tables by adding required field if doesn't exist </summary>
        /// <param name="tableName"> the table name</param>
        /// <return>True if the update succeeded</return>
        /// <date> 2015-12-15 </date>
        private bool UpdateTableIfRequired(string tableName)
        {
            bool isSucceeded = true;
            ErrorMessage = string.Empty;
            // Tables not in the map skip the check and count as a success.
            if (lstTablesToBeUpdated.ContainsKey(tableName.ToLower()))
            {
                List<string> columnNames = GetColumnNames(tableName);
                // Names are compared without regard to case, so datasettype also counts as the
                // required column.
                if (!columnNames.Contains(lstTablesToBeUpdated[tableName.ToLower()].Name, StringComparer.InvariantCultureIgnoreCase))
                {
                    AlterTable(tableName);
                    // AlterTable reports failure only through ErrorMessage, which was cleared
                    // above, so any message now came from AlterTable.
                    isSucceeded = string.IsNullOrEmpty(ErrorMessage);
                }
            }
            return isSucceeded;
        }



        /// <summary>This method will update the tables by adding required field if doesn't exist </summary>
        /// <param name="tableName"> the table name</param>
        /// <date> 2015-12-15 </date>
        private void AlterTable(string tableName)
        {
            try
            {
                using (var conn = new OleDbConnection(string.Format(DATABASE_CONNECTION_STRING, DatabasePath)))
                {
                    Column col = lstTablesToBeUpdated[tableName.ToLower()];
                    // The names are inserted without brackets; for speed_table this builds ALTER
                    // TABLE speed_table ADD COLUMN DatasetType TEXT(10) NOT NULL.
                    string sql = string.Format("ALTER TABLE {0} ADD COLUMN {1} TEXT({2}) {3}", tableName, col.Name, col.FieldSize, col.Required ? "NOT NULL" : "NULL");
                    var cmd = new OleDbCommand(sql, conn);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (OleDbException ex)
            {
                ErrorMessage = string.Format("Failed to alter table {0}: {1}", tableName, ex.Errors[0].Message);
            }
        }

        /// <summary>
        /// Wraps a name in brackets so it can contain spaces or reserved words; a closing bracket
        /// inside it would end the bracket early, so such names are rejected, and null becomes [].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (name != null && name.Contains("]"))
            {
                throw new ArgumentException(string.Format("Invalid table or column name '{0}'.", name));
            }
            return string.Format("[{0}]", name);
        }

        /// <summary>
        /// Describes the text column that AlterTable adds when a mapped table lacks it.
        /// </summary>
        private class Column
        {
            public string Name { get; set; }
            public int FieldSize { get; set; }
            public bool Required { get; set; }
        }

    }
}
