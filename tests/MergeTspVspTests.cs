/*
 * Tests for three groups of GXs run through a Host: merging target databases, ranking targets into
 * a path around a cultural mask, and exporting and importing VSP files. Each test writes its input
 * files into the host and runs the GX by name with --set settings, either in batch or with
 * callbacks that work the dialog. It then checks the exit code, channel values, files written and
 * settings kept. Static helpers build the shared inputs and the base argument arrays, and each
 * test appends its own --set pairs after them.
 */
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    public class MergeTspVspTests
    {
        /// <summary>
        /// Header of a target group with X, Y, an eight-character string ID and Amp in group T of
        /// class TARGETS; callers append rows in the column order "X Y ID Amp".
        /// </summary>
        const string Targets =
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL ID string:8
CHANNEL Amp double
GROUP T class=TARGETS
DATA 0 1
X Y ID Amp
";

        /// <summary>Two target lists in slots 1 and 3: a1/b1 and a2/b2 are pairs within 3 m.</summary>
        static Host WithTargetLists()
        {
            var h = new Host();
            // Pairs across the two files: a1 (0,0) and b1 (1,1) are about 1.41 m apart and a2
            // (10,0) and b2 (11,0) are 1 m apart, both inside the merge radius of 3, while a3 and
            // b3 have no partner.
            h.Write("a.gdb", Targets + "0 0 a1 10\n10 0 a2 20\n50 50 a3 30\n");
            h.Write("b.gdb", Targets + "1 1 b1 11\n11 0 b2 21\n100 100 b3 31\n");
            return h;
        }

        /// <summary>
        /// The four-field values split by "|" put a.gdb in slot 1 and the caller's database in slot
        /// 3, leaving slots 2 and 4 empty; slot 3 also gets group T, channel ID and channel Amp.
        /// Extra arguments follow these, so a caller can pass a setting again, as the mask test
        /// does with MASKCHANNEL and expects its own value to count.
        /// </summary>
        static string[] Merge(string slot3, params string[] more)
        {
            const string g = "UCEMERGETARGETDATABASES.";
            return new[] { "--set", g + "TARGETDATABSE=a.gdb||" + slot3 + "|", "--set", g + "TARGETGROUP=T||T|", "--set", g + "IDCHANNEL=ID||ID|",
                           "--set", g + "MASKCHANNEL=|||", "--set", g + "OTHERCHANNELS=Amp||Amp|", "--set", g + "MERGERADUIS=3",
                           "--set", g + "OUTPUTDATABASE=out.gdb", "--set", g + "OUTPUTGROUP=M" }.Concat(more).ToArray();
        }

        [Fact]
        public void Merge_Batch_PairsNearestTargetsTakesPositionFromThirdSlotAndClusters()
        {
            using (Host h = WithTargetLists())
            {
                // The merged position is taken from database 3 through POSITIONCHANNEL b/T, and
                // merged targets within 20 m of each other form clusters.
                Assert.Equal(0, h.Run("SELLANO.UceMergeTargetDatabases", Merge("b.gdb", "--batch",
                    "--set", "UCEMERGETARGETDATABASES.MERGEDTARGETPOSITION=1", "--set", "UCEMERGETARGETDATABASES.POSITIONCHANNEL=b/T",
                    "--set", "UCEMERGETARGETDATABASES.CLUSTERINGRADIUS=20")));
                // Merged pairs take b's positions, 1 and 11; the unmatched a3 keeps 50 and b3
                // keeps 100, giving four rows.
                Assert.Equal(new double[] { 1, 11, 50, 100 }, h.Values("out.gdb", "M", "X"));
                Assert.Equal(new double[] { 2, 2, 1, 1 }, h.Values("out.gdb", "M", "Number_of_Instances"));
                // b3 exists only in slot 3, so its slot-1 ID is empty.
                Assert.Equal(new[] { "a1", "a2", "a3", "" }, h.Data("out.gdb", "M", "ID_1").Str);
                // Amp from slot 3: 11 and 21 for the two pairs, the dummy -1e32 for a3, which has
                // no slot-3 target, and 31 for b3.
                Assert.Equal(new double[] { 11, 21, -1e32, 31 }, h.Values("out.gdb", "M", "Amp_3"));
                // Merged targets 1 (1,1) and 2 (11,0) are within 20 m: one cluster centred at (6,0.5).
                Assert.Equal(new double[] { 6, 50, 100 }, h.Values("out.gdb", "M_cluster", "X"));
                // Multi_Matched lists the merged rows that make up the first cluster, joined by
                // ";".
                Assert.Equal("1;2", h.Data("out.gdb", "M_cluster", "Multi_Matched").Str[0]);
                Assert.Equal(new[] { "b1", "b2" }, h.Data("out.gdb", "M_cluster", "ID_3_a").Str.Take(2));
                // Carriage returns are removed so the check holds whichever line ends the log
                // uses.
                Assert.Contains("Database 3\n      Name : b.gdb", System.IO.File.ReadAllText(h.PathOf("Process.log")).Replace("\r", ""));
                // Without clustering there is no cluster group to show.
                Assert.Equal(0, h.Run("SELLANO.UceMergeTargetDatabases", "--batch", "--set", "UCEMERGETARGETDATABASES.CLUSTERINGRADIUS=", "--set", "UCEMERGETARGETDATABASES.OUTPUTGROUP=N"));
            }
        }

        [Fact]
        public void Merge_Batch_LeavesOutTheMaskedTargetsOfTheFirstSlot()
        {
            using (Host h = WithTargetLists())
            {
                // Adds a Msk channel before the GROUP line and to the column header; a2 gets the
                // dummy "*", so it is left out, while a1 and a3 have 1.
                h.Write("a.gdb", Targets.Replace("GROUP", "CHANNEL Msk double\nGROUP").Replace("ID Amp\n", "ID Amp Msk\n") + "0 0 a1 10 1\n10 0 a2 20 *\n50 50 a3 30 1\n");
                // MASKCHANNEL is passed a second time, after the empty value that Merge sets.
                Assert.Equal(0, h.Run("SELLANO.UceMergeTargetDatabases", Merge("b.gdb", "--batch", "--set", "UCEMERGETARGETDATABASES.MASKCHANNEL=Msk|||")));
                // With a2 gone, b2 has no partner and becomes its own row with an empty slot-1 ID:
                // a1+b1, b2, a3, b3.
                Assert.Equal(new[] { "a1", "", "a3", "" }, h.Data("out.gdb", "M", "ID_1").Str);
                // Only the a1/b1 pair counts two instances.
                Assert.Equal(new double[] { 2, 1, 1, 1 }, h.Values("out.gdb", "M", "Number_of_Instances"));
            }
        }

        [Fact]
        public void Merge_Dialog_RefusesTheSameDatabaseAndGroupTwice()
        {
            using (Host h = WithTargetLists())
            {
                string error = null;
                // Merge("a.gdb") puts the same database and group in slots 1 and 3. The callback
                // presses OK, records the error the form sets on the database list and closes the
                // form, so the run returns 0 without writing out.gdb.
                using (Host.Drive(f =>
                    {
                        Host.Find<Button>(f, "m_btnOK").PerformClick();
                        error = ((BaseForm)f).ControlErrorProvider.GetError(Host.Find<ListBox>(f, "lsbDatabases"));
                        f.Close();
                    }))
                    Assert.Equal(0, h.Run("SELLANO.UceMergeTargetDatabases", Merge("a.gdb")));
                Assert.Equal("Combination of database \"a.gdb\" and group \"T\" can be used just once.", error);
                Assert.False(System.IO.File.Exists(h.PathOf("out.gdb")));
            }
        }
            /// <summary>Six targets on a line (mask 1), one point that is no target (mask 0) and one inside
        /// the cultural mask, a box that stands between x=20 and x=30 and reaches less far north.</summary>
        static Host WithSurvey(string maskOfNoTarget)
        {
            var h = new Host();
            // Points in order: (30,0), (0,0), (50,0), (10,0), the non-target (20,5) whose mask the
            // caller picks, (40,0), (20,0) and (25,0); the last lies inside the box 22..28 by
            // -3..2 written next.
            h.Write("s.gdb", "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Mask double\nLINE L1\nDATA 0 1\nX Y Mask\n" +
                "30 0 1\n0 0 1\n50 0 1\n10 0 1\n20 5 " + maskOfNoTarget + "\n40 0 1\n20 0 1\n25 0 1\n");
            h.Write("cult.ply", "polygon\n22 -3\n28 -3\n28 2\n22 2\n");
            // A map with a Data view; the path is drawn into it.
            h.Write("path.map", "VIEW Data paper=0,0,200,100 window=-20,-20,80,30\n");
            return h;
        }

        static string[] Tsp(params string[] more)
        {
            // Batch settings for line L1 with start point (-10,0) and end point (60,0). The dialog
            // test strips "--batch", and other tests pass settings again after these.
            return new[] { "--db", "s.gdb", "--line", "L1", "--batch", "--set", "UCETSP.DATABASE=s.gdb", "--set", "UCETSP.LINESTOPROCESS=Selected lines",
                "--set", "UCETSP.MASKCHANNEL=Mask", "--set", "UCETSP.CULTMASK=cult.ply", "--set", "UCETSP.OUTPUTCHANNEL=Rank", "--set", "UCETSP.OUTPUTFILE=path.csv",
                "--set", "UCETSP.MAP=path.map", "--set", "UCETSP.STARTPOINT=1", "--set", "UCETSP.ENDPOINT=1", "--set", "UCETSP.STARTPOINT_X=-10",
                "--set", "UCETSP.STARTPOINT_Y=0", "--set", "UCETSP.ENDPOINT_X=60", "--set", "UCETSP.ENDPOINT_Y=0" }.Concat(more).ToArray();
        }

        [Fact]
        public void Tsp_Batch_RanksTargetsFromStartToEndAndDetoursAroundTheMask()
        {
            using (Host h = WithSurvey("0"))
            {
                Assert.Equal(0, h.Run("SELLANO.ucetsp", Tsp("--set", "UCETSP.SORT=0")));
                // Ranks follow the nearest order from the start at x -10: x 0, 10, 20, 30, 40, 50
                // get 1 to 6. The non-target with mask 0 and the point at x 25 inside the cultural
                // mask get the dummy.
                Assert.Equal(new double[] { 4, 1, 6, 2, -1e32, 5, 3, -1e32 }, h.Values("s.gdb", "L1", "Rank"));
                // The mask channel is left as it was.
                Assert.Equal(new double[] { 1, 1, 1, 1, 0, 1, 1, 1 }, h.Values("s.gdb", "L1", "Mask"));
                // Only the new Rank is added; no work channels are left in the database.
                Assert.Equal(new[] { "X", "Y", "Mask", "Rank" }, h.Gdb("s.gdb").Chans.Select(c => c.Name));
                Assert.Contains("Line: L1\nRank,X,Y\n1,0,0\n2,10,0\n3,20,0\n4,30,0\n", System.IO.File.ReadAllText(h.PathOf("path.csv")).Replace("\r", ""));
                // Points come in pairs, one pair per leg; the leg from 20,0 to 30,0 goes round the
                // box by its corners 22,2 and 28,2 instead of crossing it.
                Assert.Contains("PATH \"\" 0,0 10,0 10,0 20,0 20,0 22,2 28,2 30,0 30,0 40,0", System.IO.File.ReadAllText(h.PathOf("path.map")));
            }
        }

        [Fact]
        public void Tsp_Dialog_TakesStartAndEndFromPicksOnTheDisplayedLine()
        {
            using (Host h = WithSurvey("0"))
            {
                // Start and end X are set to 0, so only the picks (-10,0) and (60,0) can give the
                // ranks that batch gives.
                var args = Tsp("--set", "UCETSP.LINESTOPROCESS=Displayed line", "--set", "UCETSP.STARTPOINT_X=0", "--set", "UCETSP.ENDPOINT_X=0",
                    "--pick", "-10,0", "--pick", "60,0").Where(a => a != "--batch").ToArray();
                // The callbacks press OK on the dialog, close the next form, and on the one after
                // that press the button whose text contains "Yes".
                using (Host.Drive(f => Host.Find<Button>(f, "m_btnOK").PerformClick(), f => f.Close(),
                    f => f.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.ucetsp", args));
                Assert.Equal(new double[] { 4, 1, 6, 2, -1e32, 5, 3, -1e32 }, h.Values("s.gdb", "L1", "Rank"));
                // The picked end X is saved back into the settings.
                Assert.Equal("60", h.Setting("UCETSP", "ENDPOINT_X"));
            }
        }

        [Fact]
        public void Tsp_Batch_LeavesNoWorkChannelsWithoutAMaskOrWhenNoPathIsFound()
        {
            using (Host h = WithSurvey("0"))
            {
                // With an empty mask channel the run must still leave only the original channels
                // and Rank.
                Assert.Equal(0, h.Run("SELLANO.ucetsp", Tsp("--set", "UCETSP.MASKCHANNEL=")));
                Assert.Equal(new[] { "X", "Y", "Mask", "Rank" }, h.Gdb("s.gdb").Chans.Select(c => c.Name));
                // A start inside the cultural mask, on all lines of a database with none selected.
                h.Write("s.gdb", System.IO.File.ReadAllText(h.PathOf("s.gdb")).Replace("LINE L1 selected=1", "LINE L1 selected=0"));
                // A start X of 25 with Y 0 lies inside the box 22..28 by -3..2; the exit code of
                // this run is not checked.
                h.Run("SELLANO.ucetsp", Tsp("--set", "UCETSP.LINESTOPROCESS=All lines", "--set", "UCETSP.STARTPOINT_X=25"));
                Assert.Equal(new[] { "X", "Y", "Mask", "Rank" }, h.Gdb("s.gdb").Chans.Select(c => c.Name));
                // The all-lines run leaves the line's selection as it was.
                Assert.False(h.Gdb("s.gdb").Find("L1", StandIn.GdbSymb.LINE).Selected);
            }
        }

        [Fact]
        public void Tsp_Batch_RefusesAMaskValueAboveOne()
        {
            using (Host h = WithSurvey("2"))
            {
                // The non-target's mask is 2, so the run ends with code 1, writes the message and
                // leaves the value at index 4 as it was.
                Assert.Equal(1, h.Run("SELLANO.ucetsp", Tsp()));
                Assert.Contains("Mask channel cannot include values greater than 1.", h.Err);
                Assert.Equal(2, h.Values("s.gdb", "L1", "Mask")[4]);
            }
        }

        /// <summary>Two transect lines, three COG points and two targets, one of them 10 km west.</summary>
        static Host WithVspDatabases()
        {
            var h = new Host();
            // Two transect lines, L0 along y 0 and L1 along y 50, each from x 0 to 100.
            h.Write("transect.gdb", "XYZ X Y -\nCHANNEL X double units=m\nREG Width=4\nREG WidthUnits=1\nCHANNEL Y double units=m\n" +
                "LINE L0\nDATA 0 1\nX Y\n0 0\n100 0\nLINE L1\nDATA 0 1\nX Y\n0 50\n100 50\n");
            h.Write("cog.gdb", "XYZ X Y -\nCHANNEL X double units=m\nCHANNEL Y double units=m\nCHANNEL Amp double\n" +
                "LINE L0\nDATA 0 1\nX Y Amp\n10 10 1.5\n20 10 2.5\n30 10 3.5\n");
            // t1 at x -10000000, y 20 and t2 at (60,30), each with Resp and Name.
            h.Write("target.gdb", "XYZ X Y -\nCHANNEL X double units=m\nCHANNEL Y double units=m\nCHANNEL Resp double\nCHANNEL Name string:8\n" +
                "GROUP Targets\nDATA 0 1\nX Y Resp Name\n-10000000 20 7.25 t1\n60 30 8.5 t2\n");
            return h;
        }

        static string[] Export(params string[] more)
        {
            // Target channels are given as "Resp;Name"; the dialog test expects them saved as
            // "Name;Resp".
            return new[] { "--set", "UCEVSP.OUTPUTDATAFILE=out.vsp", "--set", "UCEVSP.TRANSECT=transect.gdb", "--set", "UCEVSP.COG=cog.gdb",
                "--set", "UCEVSP.TARGET=target.gdb", "--set", "UCEVSP.COGCHANNELS=Amp", "--set", "UCEVSP.TARGETCHANNELS=Resp;Name" }.Concat(more).ToArray();
        }

        /// <summary>The rows of a text section of a VSP file, split into their blank-separated values.</summary>
        static string[][] Section(Host h, string name)
        {
            // Skips to the header line holding "VSP-UXO-" plus the name and a space, and drops
            // that header. It stops at the next line starting with "!", the form the section
            // headers take, leaves out lines with tabs, and splits the rest on runs of spaces.
            string[] lines = System.IO.File.ReadAllLines(h.PathOf("out.vsp"));
            return lines.SkipWhile(l => !l.Contains("VSP-UXO-" + name + " ")).Skip(1).TakeWhile(l => !l.StartsWith("!"))
                .Where(l => !l.Contains("\t")).Select(l => l.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)).ToArray();
        }

        [Fact]
        public void VspExport_Dialog_WritesHullTransectCogAndTargetRows()
        {
            using (Host h = WithVspDatabases())
            {
                // Only OK is pressed; every setting comes from Export.
                using (Host.Drive(f => Host.Find<Button>(f, "m_btnOK").PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.UceVspExport", Export()));
                Assert.Equal(new[] { "-10000000.000000", "20.000000" }, Section(h, "AREA-TXT")[0]);
                Assert.Equal(5, Section(h, "AREA-TXT").Length);
                // Row 1 of the transect section is L1, from (0,50) to (100,50).
                Assert.Equal(new[] { "0.000000", "50.000000", "100.000000", "50.000000" }, Section(h, "TRANSECT-TXT")[1]);
                // Each COG row runs from one point to the next and carries the first point's Amp:
                // row 1 goes from (20,10) to (30,10) with 2.5.
                Assert.Equal(new[] { "20.000000", "10.000000", "30.000000", "10.000000", "2.500000" }, Section(h, "COG-TXT")[1]);
                // Target rows give X and Y, then Name before Resp, in the saved channel order.
                Assert.Equal(new[] { "-10000000.000000", "20.000000", "t1", "7.250000" }, Section(h, "TARGET-TXT")[0]);
                Assert.Equal("Name;Resp", h.Setting("UCEVSP", "TARGETCHANNELS"));
            }
        }

        [Fact]
        public void VspExport_Batch_RefusesAMissingTargetDatabase()
        {
            using (Host h = WithVspDatabases())
            {
                // Only the target database is wrong; the run ends with code 1 and writes no
                // out.vsp.
                Assert.Equal(1, h.Run("SELLANO.UceVspExport", Export("--batch", "--set", "UCEVSP.TARGET=none.gdb")));
                Assert.Contains("Name: The file \"none.gdb\" does not exist.", h.Err);
                Assert.False(System.IO.File.Exists(h.PathOf("out.vsp")));
            }
        }

        [Fact]
        public void VspImport_Dialog_GivesBackTheExportedPointsThroughShapeFileSections()
        {
            using (Host h = WithVspDatabases())
            {
                // Exports with the transect and target shape-file options on, so the import finds
                // those sections.
                Assert.Equal(0, h.Run("SELLANO.UceVspExport", Export("--batch", "--set", "UCEVSP.TRANSECTSHP=1", "--set", "UCEVSP.TARGETSHP=1")));
                // The default editor is set to "editor", so opening the import report shows up on
                // the output.
                using (Host.Drive(f => Host.Find<Button>(f, "m_btnOK").PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.UceVspImport", "--set", "UCEVSP.INPUTDATAFILE=out.vsp", "--set", "MONTAJ.DEFAULT_EDITOR=editor"));
                // Transect and target results are named after out.vsp, while the COG points come
                // back in cog_COG.gdb.
                Assert.Equal(new double[] { 0, 100 }, h.Values("out_Transect.gdb", "L1", "X"));
                Assert.Equal(new double[] { 50, 50 }, h.Values("out_Transect.gdb", "L1", "Y"));
                Assert.Equal(new double[] { 10, 20, 30 }, h.Values("cog_COG.gdb", "L0", "X"));
                Assert.Equal(new double[] { -10000000, 60 }, h.Values("out_Target.gdb", "L0", "X"));
                Assert.Equal(new double[] { 7.25, 8.5 }, h.Values("out_Target.gdb", "L0", "Resp"));
                Assert.Contains("SYMBOL 60,30", System.IO.File.ReadAllText(h.PathOf("out_Target.map")));
                // The area polygon is written to "Area 1.ply" and starts at t1, then (0,0).
                Assert.Contains("polygon\n-10000000 20\n0 0\n", System.IO.File.ReadAllText(h.PathOf("Area 1.ply")));
                Assert.Contains("Target imported into \"out_Target.gdb\"", System.IO.File.ReadAllText(h.PathOf("UceVspImport.txt")));
                Assert.Contains("editor UceVspImport.txt", h.Out);
            }
        }

        [Fact]
        public void VspImport_Batch_RefusesASectionWithoutFormat()
        {
            using (Host h = new Host())
            {
                // One section header with a data row and no format lines.
                h.Write("bad.vsp", "!!!!!!!!!!^^^^^^^^^^ VSP-UXO-TARGET ^^^^^^^^^^!!!!!!!!!!\n1 2\n");
                Assert.Equal(1, h.Run("SELLANO.UceVspImport", "--batch", "--set", "UCEVSP.INPUTDATAFILE=bad.vsp"));
                Assert.Contains("Each section of the data file should contain:", h.Err);
            }
        }
    }
}
