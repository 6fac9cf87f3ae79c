/*
 * Tests for export commands that write survey results into an Access database: channel grids with
 * a processing record, dataset metadata, target anomalies and daily IVS results. Each test builds
 * files in a Host, makes a database with AccessDb.Create and runs a command by name. It passes
 * --set options in place of stored settings and reads rows back as pipe-joined strings. Batch runs
 * must return 0, while dialog runs drive the forms through Host.Drive handlers and then check the
 * same tables.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    public class UceExportTests
    {
        /// <summary>
        /// Channel header shared by every database written here; each data section after it names
        /// only the columns it fills, so Target_ID or Amp can be left out.
        /// </summary>
        const string Points =
@"XYZ X Y -
CHANNEL X double decimals=3
CHANNEL Y double decimals=3
CHANNEL Target_ID string:16
CHANNEL Amp double decimals=2
";

        [Fact]
        public void ChannelsToGrid_Batch_GridsChannelsAndRecordsProcessing()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                h.Write("survey.gdb", Points + "LINE L1\nDATA 0 1\nX Y Amp\n0 0 1\n2 0 2\nLINE L2\nDATA 0 1\nX Y Amp\n0 2 3\n2 2 4\n");
                Assert.Equal(0, h.Run("SELLANO.UceChannelsToGrid", "--batch", "--db", h.PathOf("survey.gdb"), "--set", "UCESETUP.DIDDB=" + db,
                    "--set", "CHANTOGRIDS.GRIDING_METHOD=Rangrid", "--set", "CHANTOGRIDS.CELL_SIZE_DOUBLE=1", "--set", "CHANTOGRIDS.CHANNELS_STRING=Amp",
                    "--set", "CHANTOGRIDS.GRID_PREFIX_STRING=g_"));
                // The grid file name is the prefix plus the channel, so g_ and Amp give g_Amp.grd.
                Assert.True(File.Exists(h.PathOf("g_Amp.grd")));
                // The recorded method is Minimum Curvature although Rangrid was set. Dataset_ID is
                // the database name without .gdb, and the parameter text lists the channels, the
                // cell size and the grid file names.
                Assert.Equal(new[] { "survey|GDB|Minimum Curvature|Database channels=Amp; Grid cell size=1; Grid file names=g_Amp.grd" },
                    AccessDb.Rows(db, "SELECT Dataset_ID, DatasetType, Process_Method, Process_Parameter FROM Data_Processing"));
            }
        }

        [Fact]
        public void DatasetParams_Batch_SendsMetadataAsDatasetRow()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                h.Write("survey.gdb", Points);
                // Metadata sidecar with two lineage processes: the first supplies the creation
                // date and the import's sensor, positioning and file parameters, and the second
                // becomes processing history.
                h.Write("survey.gdb.xml",
@"<gmd:MD_Metadata xmlns:gmd=""http://www.isotc211.org/2005/gmd"" xmlns:geo=""http://www.ixritra.com/schema/geo""><geo:ixritra><geo:dataset>
<geo:data_creation_date>2015-06-01</geo:data_creation_date><geo:lineage>
<geo:process name=""uceimport.gx"" date=""2015-06-01"" time=""10:00:00""><geo:parameter name=""UCEIMPORT::MAGTYPE"" value=""3""/>
<geo:parameter name=""UCEIMPORT::GPSTYPE"" value=""1""/><geo:parameter name=""UCEIMPORT::MAGFILE"" value=""lines.xyz""/></geo:process>
<geo:process name=""geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceanompick;Run)"" date=""2015-06-02"" time=""11:00""><geo:parameter name=""CHAN"" value=""Mag""/></geo:process>
</geo:lineage></geo:dataset></geo:ixritra></gmd:MD_Metadata>");
                Assert.Equal(0, h.Run("SELLANO.UceExportDatasetParams", "--batch", "--set", "UCESETUP.DIDDB=" + db, "--set", "UCEEXPORTDATASETPARAMS.GDB=" + h.PathOf("survey.gdb")));
                // MAGTYPE 3 and GPSTYPE 1 map to sensor and positioning names, Raw_Filenames stays
                // empty and MAGFILE fills XYZ_FileNames. The process name is cut down to
                // uceanompick, followed by "CHAN : Mag" and a blank line; carriage returns are
                // stripped, so line endings do not affect the match.
                Assert.Equal(new[] { "survey|GDB|2015-06-01|GSM-19 Normal|Trimble||lines.xyz|uceanompick\nCHAN : Mag\n\n" },
                    AccessDb.Rows(db, "SELECT Dataset_ID, DatasetType, Collection_Date, Geophysical_Sensor, Positioning_type, Raw_Filenames, XYZ_FileNames, Processing_metadata FROM Dataset_Table")
                        .Select(r => r.Replace("\r", "")));
            }
        }

        /// <summary>
        /// Target database with three points in group Targets, an empty survey database and the CSV
        /// mapping Access columns to channels; the caller disposes the returned host. The third
        /// target's ID is *, and no row is expected for it.
        /// </summary>
        static Host WithTargets(out string db)
        {
            var h = new Host();
            db = AccessDb.Create(h);
            h.Write("targets.gdb", Points + "GROUP Targets class=TARGETS\nDATA 0 1\nX Y Target_ID Amp\n10 20 T1 3.5\n11 21 T2 4.25\n12 22 * 1\n");
            h.Write("survey.gdb", Points);
            h.Write("UceExportTargetList.csv", "Easting,X\nNorthing,Y\nTarget_ID,Target_ID\nAmplitude,Amp\n");
            return h;
        }

        /// <summary>
        /// Shared by both target-list runs: the Access database, the target database and group, and
        /// the survey database whose name becomes Dataset_ID.
        /// </summary>
        static string[] TargetSettings(Host h, string db)
        {
            return new[] { "--set", "UCESETUP.DIDDB=" + db, "--set", "UCESETUP.UCETARGETDB=" + h.PathOf("targets.gdb"),
                           "--set", "UCESETUP.UCETARGETGROUP=Targets", "--set", "UCESETUP.Source name=" + h.PathOf("survey.gdb") };
        }

        /// <summary>
        /// Ordering by Target_ID makes the comparison independent of insert order.
        /// </summary>
        const string Anomalies = "SELECT Dataset_ID, Target_Dataset_ID, Target_ID, Easting, Northing, Amplitude FROM Anomaly_Table ORDER BY Target_ID";

        [Fact]
        public void TargetList_Batch_ExportsOneRowPerTargetAndReplacesExisting()
        {
            string db;
            using (Host h = WithTargets(out db))
            {
                // Stale T1 row whose Easting of 'old' must be gone after the export.
                AccessDb.Exec(db, "INSERT INTO Anomaly_Table (Target_ID, Easting) VALUES ('T1', 'old')");
                Assert.Equal(0, h.Run("SELLANO.UceExportTargetList", new[] { "--batch" }.Concat(TargetSettings(h, db)).ToArray()));
                string group = h.PathOf("targets.gdb") + ";Targets";
                // Target_Dataset_ID joins the target database path and group with ";". The stale
                // T1 is replaced rather than duplicated, and the * target gives no row.
                Assert.Equal(new[] { "survey|" + group + "|T1|10|20|3.5", "survey|" + group + "|T2|11|21|4.25" }, AccessDb.Rows(db, Anomalies));
                // The run writes the target database path back into the stored UCESETUP settings.
                Assert.Equal(h.PathOf("targets.gdb"), h.Setting("UCESETUP", "UCETARGETDB"));
            }
        }

        [Fact]
        public void TargetList_Dialog_AsksThroughCollisionBeforeReplacing()
        {
            string db;
            using (Host h = WithTargets(out db))
            {
                // Existing T2 row that collides with the export.
                AccessDb.Exec(db, "INSERT INTO Anomaly_Table (Target_ID, Easting) VALUES ('T2', 'old')");
                string[] listed = null;
                // Handlers in turn: press OK, read the listed collisions and cancel, press OK
                // again, then accept.
                using (Host.Drive(
                    f => Host.Find<Button>(f, "m_btnOK").PerformClick(),
                    f => { listed = f.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray(); f.CancelButton.PerformClick(); },
                    f => Host.Find<Button>(f, "m_btnOK").PerformClick(),
                    f => f.AcceptButton.PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.UceExportTargetList", TargetSettings(h, db)));
                // Only T2 collides, since no T1 row existed.
                Assert.Equal(new[] { "T2" }, listed);
                // After accepting, the old T2 is replaced by Easting 11 and T1 is added.
                Assert.Equal(new[] { "T1|10", "T2|11" }, AccessDb.Rows(db, "SELECT Target_ID, Easting FROM Anomaly_Table ORDER BY Target_ID"));
            }
        }

        [Fact]
        public void IVSDailyResults_ExportsEachSampleWithDatasetAndRefusesAColumnNameTwice()
        {
            using (var h = new Host())
            {
                string db = AccessDb.Create(h);
                h.Write("ivs.gdb", Points + "GROUP Day1 class=IVS\nDATA 0 1\nX Y Amp\n100 200 5\n101 201 6\n");
                // Each CSV row gives an include flag, an Access column and a channel. The False
                // row's text is expected in Comments for every sample.
                h.Write("UceExportIVSDailyResults.csv", "True,IVS_X,X\nTrue,IVS_Y,Y\nTrue,Amplitude,Amp\nFalse,Comments,daily check\n");
                Assert.Equal(0, h.Run("SELLANO.UceExportIVSDailyResults", "--batch", "--set", "UCESETUP.DIDDB=" + db,
                    "--set", "UCESETUP.UCEIVSDB=" + h.PathOf("ivs.gdb"), "--set", "UCESETUP.UCEIVSGROUP=Day1"));
                // One row per sample of group Day1, with Dataset_ID taken from the IVS database
                // name.
                Assert.Equal(new[] { "ivs|GDB|100|200|5|daily check", "ivs|GDB|101|201|6|daily check" },
                    AccessDb.Rows(db, "SELECT Dataset_ID, DatasetType, IVS_X, IVS_Y, Amplitude, Comments FROM IVS_Daily_Results_Table ORDER BY IVS_X"));
                // In the dialog a column name typed a second time is refused in its cell.
                string error = null;
                using (Host.Drive(f =>
                {
                    var dgv = Host.Find<DataGridView>(f, "dgv");
                    // Row 3, column 1 is the Comments row's column name; typing IVS_X there
                    // repeats row 0's name.
                    dgv.CurrentCell = dgv.Rows[3].Cells[1];
                    dgv.BeginEdit(true);
                    dgv.EditingControl.Text = "IVS_X";
                    // Moving the current cell ends the edit, so the cell is validated and the row
                    // gets its ErrorText.
                    dgv.CurrentCell = dgv.Rows[0].Cells[0];
                    error = dgv.Rows[3].ErrorText;
                    f.Close();
                }))
                    h.Run("SELLANO.UceExportIVSDailyResults", "--set", "UCESETUP.DIDDB=" + db);
                Assert.Equal("The Access table column already exists.", error);
            }
        }
    }
}
