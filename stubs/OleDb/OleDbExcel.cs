// Stand-in for the OleDb Excel provider (see OleDbConnection.cs): the workbook is read with
// ExcelDataReader when the connection opens. "SELECT * FROM [Name$]" gives a sheet's used rows,
// "SELECT * FROM [Name$A1:E1]" a range; with HDR=NO the columns are F1, F2, ..., with HDR=YES the
// first row names them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    internal sealed class OleDbExcel
    {
        static readonly Regex Select = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+\[(.+)\$(?:([A-Z]+)(\d+):([A-Z]+)(\d+))?\]\s*$", RegexOptions.IgnoreCase);

        /// <summary>Each sheet's rows, by sheet name (no case).</summary>
        internal readonly Dictionary<string, List<object[]>> Sheets = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);
        readonly bool header;

        public OleDbExcel(string path, string extendedProperties)
        {
            header = !Regex.IsMatch(extendedProperties, @"HDR\s*=\s*NO", RegexOptions.IgnoreCase);
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                    do
                    {
                        var rows = new List<object[]>();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i);
                            rows.Add(row);
                        }
                        // The used range ends at the last row holding a value.
                        while (rows.Count > 0 && rows[rows.Count - 1].All(v => v == null || v.ToString().Length == 0))
                            rows.RemoveAt(rows.Count - 1);
                        Sheets[reader.Name] = rows;
                    } while (reader.NextResult());
            }
            catch (Exception e)
            {
                throw new OleDbException(string.Format("External table is not in the expected format: {0}", e.Message));
            }
        }

        static int Column(string letters)
        {
            int n = 0;
            foreach (char c in letters.ToUpperInvariant()) n = n * 26 + (c - 'A' + 1);
            return n - 1;
        }

        public void Fill(string sql, DataTable table)
        {
            Match m = Select.Match(sql);
            // Only SELECT * from a whole sheet or from a cell range is accepted here; any other
            // query, such as one with a column list or WHERE, fails with a syntax error, while the
            // ACE/Jet provider runs general SQL against a sheet.
            if (!m.Success) throw new OleDbException("Syntax error in query: " + sql);
            List<object[]> rows;
            if (!Sheets.TryGetValue(m.Groups[1].Value, out rows))
                throw new OleDbException(string.Format("The database engine could not find the object '{0}$'.", m.Groups[1].Value));
            int r0 = 0, r1 = rows.Count - 1, c0 = 0, c1 = rows.Count == 0 ? -1 : rows.Max(r => r.Length) - 1;
            if (m.Groups[2].Success)
            {
                r0 = int.Parse(m.Groups[3].Value) - 1; r1 = int.Parse(m.Groups[5].Value) - 1;
                c0 = Column(m.Groups[2].Value); c1 = Column(m.Groups[4].Value);
            }
            Func<int, int, object> cell = (r, c) => r < rows.Count && c < rows[r].Length && rows[r][c] != null ? rows[r][c] : DBNull.Value;
            for (int c = c0; c <= c1; c++)
            {
                string name = header && r0 <= r1 ? cell(r0, c).ToString() : string.Empty;
                // Every column is typed object here, whereas the ACE/Jet provider gives each
                // column a type guessed from its leading rows.
                table.Columns.Add(name.Length > 0 && !table.Columns.Contains(name) ? name : "F" + (c - c0 + 1), typeof(object));
            }
            for (int r = header ? r0 + 1 : r0; r <= r1; r++)
                table.Rows.Add(Enumerable.Range(c0, c1 - c0 + 1).Select(c => cell(r, c)).ToArray());
        }
    }
}
