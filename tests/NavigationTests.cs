/*
 * Tests for the base-station, heading, latency, navigation-correction and repeatability GXs. Each
 * test writes a small survey, base file, grid or table into a Host, runs the GX in batch or
 * through its dialog, and checks corrected channels, backup channels, maps and settings, with
 * worked numbers next to the expected values. Two tests create an access database through AccessDb
 * and check the row each run adds to Data_Processing. One test runs its GX on a task with a time
 * limit, so a run that never ends fails the test instead of hanging it.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GXTests
{
    /// <summary>Base station, heading, latency, navigation and repeatability GXs.</summary>
    public class NavigationTests
    {
        /// <summary>
        /// The dummy value expected wherever a channel holds no result.
        /// </summary>
        const double D = -1e32;

        /// <summary>A survey (Time in hours, Mag) and a base file of 48000 + 1 nT/s from 10:00:00 (mean 48013.5).</summary>
        static void WriteBaseStation(Host h)
        {
            // Times are in hours: 10.00125 h is 4.5 s after 10:00 and 10.004 h is 14.4 s after,
            // both within the base readings from 0 to 27 s.
            h.Write("survey.gdb", "CHANNEL Time double\nCHANNEL Mag double\nLINE L1\nDATA 0 1\nTime Mag\n10 50000\n10.00125 50010\n10.004 50030\n");
            // The readings rise by 9 nT every 9 s.
            h.Write("day1.bas", "Base station day 1\nMAGBASE TIME\n48000 10:00:00\n48009 10:00:09\n48018 10:00:18\n48027 10:00:27\n");
        }

        [Fact]
        public void Magbase_Dialog_ShowsTheSavedTimeChannelAndCorrectsThePickedChannel()
        {
            using (var h = new Host())
            {
                WriteBaseStation(h);
                // X and Y, which the input list leaves out, sort before the saved input channel Zm
                h.Write("survey.gdb", "CHANNEL Time double\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Zm double\nLINE L1\nDATA 0 1\nTime X Y Zm\n"
                    + "10 0 0 50000\n10.00125 0 1 50010\n10.004 0 2 50030\n");
                string time = null;
                object input = null;
                using (Host.Drive(f =>
                {
                    // Read before anything on the form is changed.
                    time = Host.Find<ComboBox>(f, "cbTime").Text;
                    input = Host.Find<ListBox>(f, "lbInpCh").SelectedItem;
                    var header = Host.Find<ListBox>(f, "lbmagbaseFile");
                    header.SelectedIndex = 1;   // the header line
                    // Field 0 of the header line is taken as the base value and field 1 as the
                    // time, matching rows like "48000 10:00:00".
                    Host.Find<ComboBox>(f, "cbMagField").SelectedIndex = 0;
                    Host.Find<ComboBox>(f, "cbTimeField").SelectedIndex = 1;
                    header.SelectedIndex = 0;   // another line empties the field lists
                    header.SelectedIndex = 1;
                    Host.Find<ComboBox>(f, "cbMagField").SelectedIndex = 0;
                    Host.Find<ComboBox>(f, "cbTimeField").SelectedIndex = 1;
                    Host.Find<ComboBox>(f, "cbDateField").Text = "DAY";   // typed, not in the list
                    Host.Find<Button>(f, "btok").PerformClick();
                }))
                    h.Run("SELLANO.uceMagbase", "--db", "survey.gdb", "--set", "UCEMAGBASE.BASEFILE=" + h.PathOf("day1.bas"),
                        "--set", "UCEMAGBASE.TIMECH=Time", "--set", "UCEMAGBASE.RMAGCH=Zm", "--set", "UCEMAGBASE.TOL=5");
                Assert.Equal("time", time);
                Assert.Equal("Zm", input);
                // Each value is the reading minus (base at that time - mean base 48013.5): 50000 -
                // (48000 - 48013.5) = 50013.5, 50010 - (48004.5 - 48013.5) = 50019, and 50030 -
                // (48014.4 - 48013.5) = 50029.1. Rounding to six places hides floating error.
                Assert.Equal(new[] { 50013.5, 50019, 50029.1 }, h.Values("survey.gdb", "L1", "Zm_bas").Select(v => System.Math.Round(v, 6)));
            }
        }

        [Fact]
        public void Magbase_Batch_CorrectsTheSavedChannelsWithTheBaseStation()
        {
            using (var h = new Host())
            {
                WriteBaseStation(h);
                // a first row without a time, and a spike at 10:00:18 that the despiking takes out
                h.Write("day1.bas", "Base station day 1\nMAGBASE TIME\n47000 *\n48000 10:00:00\n48009 10:00:09\n48100 10:00:18\n48027 10:00:27\n48036 10:00:36\n");
                string did = AccessDb.Create(h);
                // The "*" row in the base file has no time. DIDDB names the access database where
                // the run records its step.
                int code = h.Run("SELLANO.uceMagbase", "--batch", "--db", "survey.gdb", "--set", "UCESETUP.DIDDB=" + did, "--set", "UCEMAGBASE.BASEFILE=day1.bas",
                    "--set", "UCEMAGBASE.TIMECH=Time", "--set", "UCEMAGBASE.RMAGCH=Mag", "--set", "UCEMAGBASE.CMAGCH=Mag_bas",
                    "--set", "UCEMAGBASE.BASEFIELD=0", "--set", "UCEMAGBASE.BASEFIELDNAME=MAGBASE", "--set", "UCEMAGBASE.TIMEFIELD=1",
                    "--set", "UCEMAGBASE.TIMEFIELDNAME=TIME", "--set", "UCEMAGBASE.TOL=5");
                Assert.Equal(0, code);
                // base 48000 48009 48027 48027 48036 (mean 48019.8) at 0, 9, 18, 27, 36 s
                Assert.Equal(new[] { 48000, 48004.5, 48019.8 }, h.Values("survey.gdb", "L1", "MAGBASE").Select(v => System.Math.Round(v, 6)));
                // The survey times interpolate the cleaned base: 4.5 s is halfway from 48000 to
                // 48009, and 14.4 s is 5.4 s past 48009 at 2 nT/s, giving 48019.8. Mag_bas is Mag
                // - (base - 48019.8): 50000 + 19.8, 50010 + 15.3 and 50030 - 0.
                Assert.Equal(new[] { 50019.8, 50025.3, 50030 }, h.Values("survey.gdb", "L1", "Mag_bas").Select(v => System.Math.Round(v, 6)));
                // No _day1.gdb is left after the run.
                Assert.False(System.IO.File.Exists(h.PathOf("_day1.gdb")));
                Assert.Equal(new[] { "survey|GDB|Base Station Correction|Input channel(s)=Mag; Output channel(s)=Mag_bas; Date channel=; Time channel=Time; "
                    + "Base station file=day1.bas; Despike base station data=Yes" },
                    AccessDb.Rows(did, "SELECT Dataset_ID, DatasetType, Process_Method, Process_Parameter FROM Data_Processing"));
            }
        }

        [Fact]
        public void Magbase_Batch_KeepsASteadyGradientAboveTheTolerance()
        {
            using (var h = new Host())
            {
                WriteBaseStation(h);
                // 2 nT/s, twice the tolerance: every sample is off the last one, none off the trend
                h.Write("day1.bas", "Base station day 1\nMAGBASE TIME\n48000 10:00:00\n48018 10:00:09\n48036 10:00:18\n48054 10:00:27\n48072 10:00:36\n");
                // The run goes on a task, so Wait can give up after 60 s instead of blocking.
                var run = System.Threading.Tasks.Task.Run(() => h.Run("SELLANO.uceMagbase", "--batch", "--db", "survey.gdb", "--set", "UCEMAGBASE.BASEFILE=day1.bas",
                    "--set", "UCEMAGBASE.TIMECH=Time", "--set", "UCEMAGBASE.RMAGCH=Mag", "--set", "UCEMAGBASE.CMAGCH=Mag_bas", "--set", "UCEMAGBASE.BASEFIELD=0",
                    "--set", "UCEMAGBASE.BASEFIELDNAME=MAGBASE", "--set", "UCEMAGBASE.TIMEFIELD=1", "--set", "UCEMAGBASE.TIMEFIELDNAME=TIME", "--set", "UCEMAGBASE.TOL=1"));
                // Wait returns false if the run has not ended in time.
                Assert.True(run.Wait(60000), "the destepping did not end");
                Assert.Equal(0, run.Result);
                Assert.Equal(48028.8, System.Math.Round(h.Values("survey.gdb", "L1", "MAGBASE")[2], 6));   // 48018 + 5.4 s * 2 nT/s
            }
        }

        [Fact]
        public void NavCorr_AllLines_MasksBadFixesZerosAndRepeatsAndMapsBothPaths()
        {
            using (var h = new Host())
            {
                h.Write("nav.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Time double
CHANNEL FQ double
LINE L1 selected=0
DATA 0 1
X Y Time FQ
100 200 1.0 4
150 260 1.1 1
102 204 1.2 4
0 0 1.3 4
104 208 1.3 4
104 208 1.6 4
106 212 1.7 4
");
                // LINES=A takes L1 although it is not selected. Fixes with FQ outside 2..5, zero
                // positions and repeats are all corrected.
                int code = h.Run("SELLANO.ucenavcorr", "--batch", "--db", "nav.gdb", "--set", "UCENAVCORR.GDB=nav.gdb", "--set", "UCENAVCORR.LINES=A",
                    "--set", "UCENAVCORR.FQCH=FQ", "--set", "UCENAVCORR.FQMIN=2", "--set", "UCENAVCORR.FQMAX=5", "--set", "UCENAVCORR.TIMECH=Time",
                    "--set", "UCENAVCORR.CORRPOSZERO=1", "--set", "UCENAVCORR.CORRPOSREP=1", "--set", "UCENAVCORR.REPLACEPTS=1");
                Assert.Equal(0, code);
                // the bad fix (FQ 1), the zero and the repeated position and time interpolated
                Assert.Equal(new[] { 100, 101, 102, 103, 104, 105, 106.0 }, h.Values("nav.gdb", "L1", "X"));
                // Row 1 (FQ 1) becomes (101,202) between its neighbours, the zero row becomes
                // (103,206), and the repeated position (104,208) at time 1.6 becomes (105,210).
                Assert.Equal(new[] { 200, 202, 204, 206, 208, 210, 212.0 }, h.Values("nav.gdb", "L1", "Y"));
                // The repeated time 1.3 in row 4 becomes 1.45, halfway from 1.3 to the next time
                // 1.6.
                Assert.Equal(new[] { 1.0, 1.1, 1.2, 1.3, 1.45, 1.6, 1.7 }, h.Values("nav.gdb", "L1", "Time").Select(v => System.Math.Round(v, 6)));
                // _X_NavCorr keeps X as it was before the correction.
                Assert.Equal(new[] { 100, 150, 102, 0, 104, 104, 106.0 }, h.Values("nav.gdb", "L1", "_X_NavCorr"));
                // FQ_corr marks the bad fix with -1 and keeps the other qualities.
                Assert.Equal(new[] { 4, -1, 4, 4, 4, 4, 4.0 }, h.Values("nav.gdb", "L1", "FQ_corr"));
                // The run leaves L1 unselected.
                Assert.False(h.Gdb("nav.gdb").Find("L1", StandIn.GdbSymb.LINE).Selected);
                string map = System.IO.File.ReadAllText(h.PathOf("nav_navcorr.map"));
                // The original path goes into a hidden group; the corrected path is drawn as L1's
                // PATH in its own group.
                Assert.Contains("GROUP UCEPATH_nav_Orig hidden=1", map);
                Assert.Contains("GROUP UCEPATH_nav_Corr\nPATH \"L1\" 100,200 101,202 102,204 103,206 104,208 105,210 106,212", map.Replace("\r", ""));
                Assert.Contains("GROUP SYMB_nav_Corr", map);
                Assert.Contains("TEXT \"Corrected Path\"", map);
            }
        }

        [Fact]
        public void Repeatability_FromRepeatLines_FlagsOutliersAndKeepsTheRepeatGridSetting()
        {
            using (var h = new Host())
            {
                // A 3 by 2 grid with 10 m cells: y 0 holds 10, 20, 100 and y 10 holds 40, a dummy
                // and 200.
                h.Write("orig.grd", "nx 3\nny 2\nx0 0\ny0 0\ndx 10\ndy 10\nrot 0\ndata\n10 20 100\n40 * 200\n");
                // The repeat lines lie on the grid nodes: L1 on y 0 and L2 on y 10.
                h.Write("rep.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
LINE L1
DATA 0 1
X Y Mag
0 0 11
10 0 28
20 0 104
LINE L2
DATA 0 1
X Y Mag
0 10 40
10 10 5
20 10 230
");
                const string G = "UCEPROCREPEATABILTY.";
                // USEREPEATGRID is 0, so the repeat values come from the lines of rep.gdb;
                // REPEATGRID still holds old.grd afterwards.
                int code = h.Run("SELLANO.uceprocrepeatability", "--batch", "--db", "rep.gdb", "--set", G + "ORIGINALGRID=orig.grd",
                    "--set", G + "REPEATGRID=old.grd", "--set", G + "USEREPEATGRID=0", "--set", G + "CHAN=Mag", "--set", G + "LINES=S",
                    "--set", G + "AMPLITUDETOL=5", "--set", G + "PERCENTTOL=10", "--set", G + "BOUNDARY=50", "--set", G + "MAP=rep.map");
                Assert.Equal(0, code);
                Assert.Equal("old.grd", h.Setting("UCEPROCREPEATABILTY", "REPEATGRID"));
                // The full path of the repeat database is saved.
                Assert.Equal(h.PathOf("rep.gdb"), h.Setting("UCEPROCREPEATABILTY", "REPEATGDB"));
                // differences -1 -8 -4 / 0 * -30: 8 at 20 is over 5, 30 at 200 is over 10 %
                string map = System.IO.File.ReadAllText(h.PathOf("rep.map"));
                // Takes the SYMBOL lines after "GROUP Outliers" and keeps their second field, the
                // "x,y" position.
                string[] outliers = map.Split('\n').SkipWhile(l => !l.StartsWith("GROUP Outliers")).Skip(1).TakeWhile(l => l.StartsWith("SYMBOL"))
                    .Select(l => l.Split(' ')[1]).ToArray();
                // (10,0) is off by 8 of 20, 40 %, and (20,10) is off by 30 of 200, 15 %; (20,0) at
                // 4 and 4 % and (0,0) at 1 and 10 % stay within.
                Assert.Equal(new[] { "10,0", "20,10" }, outliers);
                Assert.Contains("TEXT \"Percentage of outliers\"", map);
                // Two outliers among the five points with a difference give 40.0 %.
                Assert.Contains("TEXT \"40.0\"", map);
                // With 10 nT only the 30 at 200 is left: one outlier, and its symbol still has a size.
                Assert.Equal(0, h.Run("SELLANO.uceprocrepeatability", "--batch", "--db", "rep.gdb", "--set", G + "AMPLITUDETOL=10"));
                // The other settings are the ones kept from the first run.
                map = System.IO.File.ReadAllText(h.PathOf("rep.map"));
                Assert.Contains("SYMBOL 20,10 number=3 size=0.", map);
                // (10,0) is still 40 % off, but 8 is now within 10 nT, so a point is an outlier
                // only when it passes both tolerances.
                Assert.DoesNotContain("SYMBOL 10,0", map);
            }
        }

        [Fact]
        public void Latency_Batch_ShiftsXYBackByTheDelayAndMapsBothPaths()
        {
            using (var h = new Host())
            {
                // Times step 0.001 h (3.6 s), while X steps 10 and Y steps 5.
                h.Write("lat.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Time double
CHANNEL Mag double
LINE L1
DATA 0 1
X Y Time Mag
0 0 10.000 1
10 5 10.001 2
20 10 10.002 3
30 15 10.003 4
");
                string did = AccessDb.Create(h);
                // 1.8 s is half a sample (0.001 h): each position is the one half a sample earlier
                int code = h.Run("SELLANO.ucelatency", "--batch", "--set", "UCESETUP.DIDDB=" + did, "--set", "UCELATENCY.DATABASE=lat.gdb",
                    "--set", "UCELATENCY.REFERENCELATENCYCHANNEL=Time", "--set", "UCELATENCY.DELAY=1.8", "--set", "UCELATENCY.APPLYLATENCY=1",
                    "--set", "UCELATENCY.DISPLAYMAP=1", "--set", "UCELATENCY.MAP=out.map", "--set", "UCELATENCY.DISPLAYPROFILES=1",
                    "--set", "UCELATENCY.CHANNEL=Mag", "--set", "UCELATENCY.DISPLAYGRID=0");
                Assert.Equal(0, code);
                // Each position becomes the midpoint of the previous sample and its own, e.g. X =
                // (0 + 10) / 2 = 5; the first sample has no earlier one and gets the dummy.
                Assert.Equal(new[] { D, 5, 15, 25 }, h.Values("lat.gdb", "L1", "X").Select(v => System.Math.Round(v, 6)));
                Assert.Equal(new[] { D, 2.5, 7.5, 12.5 }, h.Values("lat.gdb", "L1", "Y").Select(v => System.Math.Round(v, 6)));
                // _X_Latency keeps the original X and is protected.
                Assert.Equal(new[] { 0, 10, 20, 30.0 }, h.Values("lat.gdb", "L1", "_X_Latency"));
                Assert.Equal(1, h.Gdb("lat.gdb").Find("_X_Latency", StandIn.GdbSymb.CHAN).Protect);
                string map = System.IO.File.ReadAllText(h.PathOf("out.map"));
                Assert.Contains("GROUP UCELATENCY_orig_PATH", map);
                Assert.Contains("GROUP UCELATENCY_corr_PATH", map);
                Assert.Contains("GROUP PROF_corr_lat_Mag", map);
                // One row is added, holding the three parameters shown.
                Assert.Equal(new[] { "lat|Instrument Latency Correction|Reference latency channel=Time; Delay=1.8; Map name=out.map" },
                    AccessDb.Rows(did, "SELECT Dataset_ID, Process_Method, Process_Parameter FROM Data_Processing"));
            }
        }

        [Fact]
        public void Mistakes_GiveTheirMessages()
        {
            using (var h = new Host())
            {
                // Both samples share time 10, so the time channel does not increase.
                h.Write("s.gdb", "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Time double\nCHANNEL Mag double\nLINE L1\nDATA 0 1\nX Y Time Mag\n0 0 10 1\n1 0 10 2\n");
                // This file serves as the heading table and also as the base file.
                h.Write("day1.bas", "48000 10:00:00\n48009 10:00:09\n");
                // X and Y both name the channel X.
                Assert.Equal(1, h.Run("SELLANO.uceheading", "--batch", "--db", "s.gdb", "--set", "HEADING.TABLE=day1.bas",
                    "--set", "HEADING.X=X", "--set", "HEADING.Y=X", "--set", "HEADING.IN=Mag", "--set", "HEADING.OUT=Mag_head"));
                Assert.Contains("X and Y Reference Channels must be different.", h.Err);
                // Input and output are both Mag; this message goes to standard output, and the
                // code is not checked.
                h.Run("SELLANO.uceMagbase", "--batch", "--db", "s.gdb", "--set", "UCEMAGBASE.BASEFILE=day1.bas", "--set", "UCEMAGBASE.TIMECH=Time",
                    "--set", "UCEMAGBASE.RMAGCH=Mag", "--set", "UCEMAGBASE.CMAGCH=Mag", "--set", "UCEMAGBASE.BASEFIELD=0", "--set", "UCEMAGBASE.BASEFIELDNAME=B", "--set", "UCEMAGBASE.TIMEFIELD=1");
                Assert.Contains("Input data and output data channels must be different.", h.Out);
                // This run reaches the repeated time 10 in s.gdb.
                h.Run("SELLANO.ucelatency", "--batch", "--set", "UCELATENCY.DATABASE=s.gdb", "--set", "UCELATENCY.REFERENCELATENCYCHANNEL=Time",
                    "--set", "UCELATENCY.DELAY=1", "--set", "UCELATENCY.DISPLAYMAP=0");
                Assert.Contains("The time channel values MUST be increasing.", h.Out);
                Assert.Equal(1, h.Run("SELLANO.ucenavcorr", "--batch", "--db", "s.gdb", "--set", "UCENAVCORR.GDB=s.gdb", "--set", "UCENAVCORR.X=X"));
                Assert.Contains("The current X channel is the same as the backup X channel.", h.Err);
                // Both grids name a file that does not exist.
                Assert.Equal(1, h.Run("SELLANO.uceprocrepeatability", "--batch", "--set", "UCEPROCREPEATABILTY.ORIGINALGRID=none.grd",
                    "--set", "UCEPROCREPEATABILTY.REPEATGRID=none.grd", "--set", "UCEPROCREPEATABILTY.MAP=r.map"));
                Assert.Contains("none.grd\" does not exist.", h.Err);
            }
        }

        [Fact]
        public void Heading_Batch_AddsTheTableCorrectionByDirection()
        {
            using (var h = new Host())
            {
                // L1 moves from (0,0) to (1,1), and L2 moves from (1,0) to (0,0), with a dummy
                // second reading.
                h.Write("survey.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
LINE L1
DATA 0 1
X Y Mag
0 0 10
1 1 11
LINE L2
DATA 0 1
X Y Mag
1 0 20
0 0 *
");
                // Directions are read as bearings clockwise from north: L1's north-east step is
                // 45, between the rows for 0 and 90, and L2's westward step is the row for 270.
                h.Write("heading.tbl", "DIRECTION,CORRECTION\n0,2\n90,-2\n180,3\n270,-4\n");
                int code = h.Run("SELLANO.uceheading", "--batch", "--db", "survey.gdb", "--set", "HEADING.TABLE=heading.tbl",
                    "--set", "HEADING.X=X", "--set", "HEADING.Y=Y", "--set", "HEADING.IN=Mag", "--set", "HEADING.OUT=Mag_head");
                Assert.Equal(0, code);
                Assert.Equal(new[] { 10.0, 11.0 }, h.Values("survey.gdb", "L1", "Mag_head"));   // 45 degrees: (2 - 2) / 2
                // The dummy reading stays dummy after the correction.
                Assert.Equal(new[] { 16.0, D }, h.Values("survey.gdb", "L2", "Mag_head"));     // west: -4
                // A cancelled dialog and an abort leave the database unlocked.
                using (Host.Drive(f => Host.Find<Button>(f, "btnCancel").PerformClick()))
                    h.Run("SELLANO.uceheading", "--db", "survey.gdb");
                // The cancelled dialog must leave the current database unlocked.
                Assert.Equal(0, Ixritra.Desktop.GXNet.CEDB.CurrentIfExists().iIsLocked());
                // Equal X and Y stop the run with code 1, and the database must still be unlocked
                // afterwards.
                Assert.Equal(1, h.Run("SELLANO.uceheading", "--batch", "--db", "survey.gdb", "--set", "HEADING.Y=X"));
                Assert.Equal(0, Ixritra.Desktop.GXNet.CEDB.CurrentIfExists().iIsLocked());
            }
        }
    }
}
