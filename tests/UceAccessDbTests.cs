/*
 * Runs the UceAccessDb GX in batch against a DID database file that AccessDb builds with SQL and
 * reads back through SQLite. Each test chooses a sub-GX with UCEACCESSDB.GX and checks the rows
 * that GX writes. The tests cover a Dataset_Table insert and its overwrite prompt answered with
 * --answer, a Speed_Table row, a failing static calibration row, exit codes for a missing
 * database, and tables that lack a column.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace GXTests
{
    /// <summary>The DID Access database of a test: made from the schema that ships with src, read back with SQLite.</summary>
    public static class AccessDb
    {
        /// <summary>
        /// Without sql, the schema is read from AccessDb.sql next to the test assembly, whose
        /// CodeBase URI is turned into a local path. With sql, only that text builds the file.
        /// Either way the file is did.accdb in the host's folder.
        /// </summary>
        public static string Create(Host h, string sql = null)
        {
            string path = h.PathOf("did.accdb");
            Exec(path, sql ?? File.ReadAllText(Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(AccessDb).Assembly.CodeBase).LocalPath), "AccessDb.sql")));
            return path;
        }

        public static void Exec(string path, string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + path))
            {
                c.Open();
                // One ExecuteNonQuery runs every ';'-separated statement, so a single call can
                // create several tables.
                using (var cmd = new SqliteCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The rows of a query, each as "a|b|c" (null as empty).</summary>
        public static List<string> Rows(string path, string sql)
        {
            var rows = new List<string>();
            using (var c = new SqliteConnection("Data Source=" + path))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r[i].ToString())));
            }
            return rows;
        }
    }

    public class UceAccessDbTests
    {
        const string Gx = "SELLANO.UceAccessDb";

        /// <summary>
        /// Builds a batch run of UCEEXPORTDATASETPARAMS that writes three columns into the database
        /// at db: Dataset_ID, DatasetType as gdb, and Comments. Options in more, such as --answer,
        /// are added after these.
        /// </summary>
        static string[] Dataset(string db, string id, string comment, params string[] more)
        {
            var a = new List<string> { "--batch", "--set", "UCESETUP.DIDDB=" + db, "--set", "UCEACCESSDB.GX=UCEEXPORTDATASETPARAMS",
                "--set", "UCEACCESSDB.NUMBER_OF_COLUMNS=3", "--set", "UCEACCESSDB.COLUMN0=Dataset_ID", "--set", "UCEACCESSDB.VALUE0=" + id,
                "--set", "UCEACCESSDB.COLUMN1=DatasetType", "--set", "UCEACCESSDB.VALUE1=gdb", "--set", "UCEACCESSDB.COLUMN2=Comments", "--set", "UCEACCESSDB.VALUE2=" + comment };
            a.AddRange(more);
            return a.ToArray();
        }

        [Fact]
        public void Batch_InsertsRow_AsksBeforeOverwritingSameKey()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                // The key holds an apostrophe and must read back unchanged.
                Assert.Equal(0, h.Run(Gx, Dataset(db, "o'brien", "first")));
                // Inserting the same key again raises the overwrite prompt. Answering no gives
                // exit code 2, echoes the prompt to stdout, and keeps the first row.
                Assert.Equal(2, h.Run(Gx, Dataset(db, "o'brien", "second", "--answer", "no")));
                Assert.Contains("Overwrite? -> no", h.Out);
                Assert.Equal(new[] { "o'brien|first" }, AccessDb.Rows(db, "SELECT Dataset_ID, Comments FROM Dataset_Table"));
                // Answering yes replaces the comment rather than adding a second o'brien row,
                // while a new key adds a row of its own.
                Assert.Equal(0, h.Run(Gx, Dataset(db, "o'brien", "third", "--answer", "yes")));
                Assert.Equal(0, h.Run(Gx, Dataset(db, "other", "fourth")));
                Assert.Equal(new[] { "o'brien|third", "other|fourth" }, AccessDb.Rows(db, "SELECT Dataset_ID, Comments FROM Dataset_Table ORDER BY Dataset_ID"));
            }
        }

        [Fact]
        public void Velocity_WritesSpeedRowWithMapFileName()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                // Dataset_ID is survey, the file name of survey.gdb without its extension, whereas
                // Speed_Map_ID keeps the .map extension.
                Assert.Equal(0, h.Run(Gx, "--batch", "--set", "UCESETUP.DIDDB=" + db, "--set", "UCEACCESSDB.GX=UCEVELOCITY",
                    "--set", "UCEVELOCITY.GDB=" + h.PathOf("survey.gdb"), "--set", "UCEVELOCITY.MEAN_VELOCITY=1.5", "--set", "UCEVELOCITY.MAP=" + h.PathOf("speed.map")));
                Assert.Equal(new[] { "survey|1.5|speed.map" }, AccessDb.Rows(db, "SELECT Dataset_ID, Mean_Speed, Speed_Map_ID FROM Speed_Table"));
            }
        }

        [Fact]
        public void Calibrate_ResponseFarBelowTheExpectedValue_Fails()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                // Per channel: background, spike and corrected spike as "key,name,points,mean,stddev".
                string stats = "C1,bkg,10,2,0.1;C1,spike,10,104,1;C1,corr,10,2,0.1;C2,bkg,10,1,0.1;C2,spike,10,50,1;C2,corr,10,1,0.1";
                // The expected percentages match each spike mean against its expected value of
                // 100: (104 - 100)/100 gives 4 for C1 and (50 - 100)/100 gives -50 for C2, and the
                // row's QC status is Fail.
                Assert.Equal(0, h.Run(Gx, "--batch", "--set", "UCESETUP.DIDDB=" + db, "--set", "UCEACCESSDB.GX=UCECALIBRATE",
                    "--set", "UCECALIBRATE.DATABASE=" + h.PathOf("static.gdb"), "--set", "UCECALIBRATE.INST=EM-61", "--set", "UCECALIBRATE.STATS=" + stats,
                    "--set", "UCECALIBRATE.CHANNEL0EXPVALWITHOBJ=100", "--set", "UCECALIBRATE.CHANNEL1EXPVALWITHOBJ=100"));
                Assert.Equal(new[] { "static|4|-50|Fail" }, AccessDb.Rows(db,
                    "SELECT Filename, [Static_Response_%Difference_CH1], [Static_Response_%Difference_CH2], QCStatus FROM Static_Repeatability_Test_Table"));
            }
        }

        [Fact]
        public void MissingDatabase_CancelsQuietly_ButAbortsForDatasetExport()
        {
            using (var h = new Host())
            {
                string missing = h.PathOf("none.accdb");
                // With no database file, the channels-to-grid run exits 2 quietly. The dataset
                // export exits 1 and prints a message mentioning Setup Parameters, and neither run
                // creates the file.
                Assert.Equal(2, h.Run(Gx, "--batch", "--set", "UCESETUP.DIDDB=" + missing, "--set", "UCEACCESSDB.GX=UCECHANNELSTOGRID"));
                Assert.Equal(1, h.Run(Gx, Dataset(missing, "a", "b")));
                Assert.Contains("Setup Parameters", h.Out);
                Assert.False(File.Exists(missing));
            }
        }

        [Fact]
        public void Insert_AddsMissingDatasetTypeColumn_AndAbortsOnUnknownColumn()
        {
            using (var h = new Host())
            {
                // This schema gives Data_Processing no DatasetType column and Dataset_Table no
                // Comments column.
                string db = AccessDb.Create(h, "CREATE TABLE [Data_Processing] ([Dataset_ID] TEXT, [Processor] TEXT, [Process_Method] TEXT, [Process_Parameter] TEXT, [Comments] TEXT);" +
                                               "CREATE TABLE [Dataset_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT)");
                Assert.Equal(0, h.Run(Gx, "--batch", "--set", "UCESETUP.DIDDB=" + db, "--set", "UCEACCESSDB.GX=UCECHANNELSTOGRID",
                    "--set", "UCECHANNELSTOGRID.GDB=" + h.PathOf("survey.gdb"), "--set", "UCECHANNELSTOGRID.GRIDING_METHOD=Rangrid"));
                // DatasetType now exists in Data_Processing and holds GDB, and Process_Method
                // comes from GRIDING_METHOD.
                Assert.Equal(new[] { "survey|GDB|Rangrid" }, AccessDb.Rows(db, "SELECT Dataset_ID, DatasetType, Process_Method FROM Data_Processing"));
                // Dataset writes a Comments column that Dataset_Table lacks, so the insert fails
                // with exit code 1 and leaves the table empty.
                Assert.Equal(1, h.Run(Gx, Dataset(db, "a", "b")));
                Assert.Contains("Failed to insert into table Dataset_Table", h.Out);
                Assert.Empty(AccessDb.Rows(db, "SELECT * FROM Dataset_Table"));
            }
        }
    }
}
