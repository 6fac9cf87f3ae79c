/*
 * Tests for the target-picking GXs: picking anomalies along lines, pairing and moving dipole
 * peaks, analysing target windows, showing and redefining those windows, generating IDs and
 * grading digs. Tests build a small survey, grid or target group in a Host and run the GX in batch
 * or through dialog callbacks and map picks. They then check target channels, polygon files, maps
 * and saved settings. The argument helpers split one string on spaces, so any value containing a
 * space is written with underscores and changed back after the split.
 */
using System.Linq;
using Xunit;

namespace GXTests
{
    public class TargetPickingTests
    {
        /// <summary>
        /// The dummy value expected where a channel holds no result.
        /// </summary>
        const double D = -1e32;

        /// <summary>
        /// One line of eleven samples with a peak of 10 at x 3 and a narrower peak of 8 at x 8.
        /// </summary>
        const string Survey =
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
LINE L1 selected=1
DATA 0 1
X Y Mag
0 0 0
1 0 1
2 0 4
3 0 10
4 0 4
5 0 1
6 0 0
7 0 2
8 0 8
9 0 2
10 0 0
";

        static string[] AnomPick(string more)
        {
            // Split on single spaces, so no setting value may contain one; Trim removes the
            // trailing space when more is empty.
            return ("--batch --set UCEANOMPICK.DATABASE=survey.gdb --set UCEANOMPICK.LINESTOPROCESS=A --set UCEANOMPICK.CHANNELTOPICKANOMALIES=Mag " +
                    "--set UCEANOMPICK.BASELEVEL=0 --set UCEANOMPICK.MINIMUMAMPLITUDE=3 --set UCEANOMPICK.TARGETDATABASE=targets.gdb " +
                    "--set UCEANOMPICK.TARGETGROUP=Picks " + more).Trim().Split(' ');
        }

        [Fact]
        public void AnomPick_PeaksWithWidthsIntoGroupAndSurvey()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", Survey);
                // The peak at 3 spans 0..6 at base 0, so its width of 6 passes the 4.5 limit,
                // while the peak at 8 spans only 6..10.
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("--set UCEANOMPICK.MINWIDTH=4.5")));
                // Width at base 0: 0..6; half width at level 5: 3-5/6 .. 3+5/6. The peak at 8 (width 4) is too narrow.
                Assert.Equal(new double[] { 3 }, h.Values("targets.gdb", "Picks", "X"));
                Assert.Equal(new double[] { 10 }, h.Values("targets.gdb", "Picks", "Mag"));
                Assert.Equal(6, h.Values("targets.gdb", "Picks", "Mag_Width")[0], 6);
                // The half width is (3 + 5/6) - (3 - 5/6) = 5/3; the left end lies between x 2
                // (value 4) and x 3 (value 10), at 2 + (5 - 4) / 6.
                Assert.Equal(5.0 / 3, h.Values("targets.gdb", "Picks", "Mag_HalfWidth")[0], 6);
                Assert.Equal(new[] { "L1" }, h.Data("targets.gdb", "Picks", "Line").Str.ToArray());
                // Only sample 3, the peak, gets a target ID, here 0.
                Assert.Equal(new double[] { D, D, D, 0, D, D, D, D, D, D, D }, h.Values("survey.gdb", "L1", "Mag_Target_ID"));
                // Mag_anom holds the Mag value picked at the peak sample.
                Assert.Equal(10, h.Values("survey.gdb", "L1", "Mag_anom")[3]);
            }
        }

        [Fact]
        public void AnomPick_AppendKeepsSurveyAndGroupIdsEqual()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", Survey);
                // No MINWIDTH here, so the first run picks both peaks.
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("")));
                // Adds a third peak of 9 at x 11 after the old end of the line.
                h.Write("survey.gdb", Survey.Replace("10 0 0", "10 0 0\n11 0 9\n12 0 0"));
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("")));
                // The two old peaks are duplicates; the new one at X 11 has ID 2+3 on the line and in the group.
                Assert.Equal(new double[] { 0, 1, 4 }, h.Values("targets.gdb", "Picks", "Target_ID"));
                // The new peak is sample 11 of the longer line.
                Assert.Equal(4, h.Values("survey.gdb", "L1", "Mag_Target_ID")[11]);
            }
        }

        [Fact]
        public void AnomPick_RefusesGroupWithWrongChannelType()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", Survey);
                // Line is stored as a double in a group where the run needs a string channel.
                h.Write("targets.gdb", "CHANNEL Line double\nGROUP Picks\nDATA 0 1\nLine\n1\n");
                Assert.Equal(1, h.Run("SELLANO.uceanompick", AnomPick("")));
                Assert.Contains("Line", h.Out + h.Err);
                Assert.Contains("STRING(16)", h.Out + h.Err);
                // The existing group is left as it was.
                Assert.Equal(new double[] { 1 }, h.Values("targets.gdb", "Picks", "Line"));
            }
        }
            /// <summary>A 41 x 41 grid (1 m cells from 0,0): a positive bump of 100 at (20,24) and a negative one of -60 at (20,14).</summary>
        static void WriteDipoleGrid(Host h)
        {
            // Grid header: 41 by 41 cells of 1 m from (0,0); rows follow y and columns follow x.
            var sb = new System.Text.StringBuilder("nx 41\nny 41\nx0 0\ny0 0\ndx 1\ndy 1\nrot 0\ndata\n");
            // Each value is 100 exp(-r²/8) around (20,24) minus 60 exp(-r²/8) around (20,14); "R"
            // with the invariant culture writes each double so it reads back exactly, with a dot
            // as the decimal sign.
            for (int j = 0; j < 41; j++)
                sb.AppendLine(string.Join(" ", Enumerable.Range(0, 41).Select(i =>
                    (100 * System.Math.Exp(-((i - 20) * (i - 20) + (j - 24) * (j - 24)) / 8.0)
                     - 60 * System.Math.Exp(-((i - 20) * (i - 20) + (j - 14) * (j - 14)) / 8.0)).ToString("R", System.Globalization.CultureInfo.InvariantCulture))));
            h.Write("mag.grd", sb.ToString());
        }

        static string[] PeakDipoles(string more)
        {
            // Same split rule as AnomPick; SEARCHRADIUS is the maximum dipole separation the error
            // message names.
            return ("--batch --set UCEPEAKDIPOLES.NEWGRID=0 --set UCEPEAKDIPOLES.GRIDFILE=mag.grd --set UCEPEAKDIPOLES.GRIDCELLSIZE=1 " +
                    "--set UCEPEAKDIPOLES.MINPOSITIVEPEAKVALUE=50 --set UCEPEAKDIPOLES.SEARCHRADIUS=15 --set UCEPEAKDIPOLES.TARGETDB=targets.gdb " +
                    "--set UCEPEAKDIPOLES.NEWGROUPNAME=Dipoles --set UCEPEAKDIPOLES.MAPFILE=dip.map " + more).Trim().Split(' ');
        }

        [Fact]
        public void PeakDipoles_PairsPolesWithCrossoverOnNewMap()
        {
            using (var h = new Host())
            {
                WriteDipoleGrid(h);
                Assert.Equal(0, h.Run("SELLANO.ucepeakdipoles", PeakDipoles("--set UCEPEAKDIPOLES.NEWMAP=1")));
                Assert.Equal(new double[] { 24 }, h.Values("targets.gdb", "Dipoles", "Y_Positive_Peak"));
                Assert.Equal(new double[] { 14 }, h.Values("targets.gdb", "Dipoles", "Y_Negative_Peak"));
                // The positive bump 10 cells away adds almost nothing, so the negative peak is -60
                // to two places.
                Assert.Equal(-60, h.Values("targets.gdb", "Dipoles", "Z_Negative_Peak")[0], 2);
                // The first half-cell step from the negative pole where the grid exceeds (100 - 60) / 2.
                Assert.Equal(new double[] { 20.5 }, h.Values("targets.gdb", "Dipoles", "Y"));
                // For the crossover of 20.5 checked above: at x 20 the grid is about 12.9 at y 20
                // and 32.4 at y 21, so the threshold of 20 is passed between them. Target_ID is a
                // string.
                Assert.Equal(new[] { "1" }, h.Data("targets.gdb", "Dipoles", "Target_ID").Str.ToArray());
                string map = System.IO.File.ReadAllText(h.PathOf("dip.map"));
                Assert.Contains("GROUP PeakPairs\n", map.Replace("\r", ""));
                // The pair is drawn as a line from the negative pole to the positive pole.
                Assert.Contains("LINE 20,14 20,24", map);
                Assert.Contains("GROUP Legend", map);
                // The group of drawn pairs is also saved for the move-dipoles GX.
                Assert.Equal("PeakPairs", h.Setting("UCEMOVEDIPOLES", "DIPOLEGROUP"));
            }
        }

        [Fact]
        public void PeakDipoles_SeparationNotAboveCellSizeGivesMessage()
        {
            using (var h = new Host())
            {
                WriteDipoleGrid(h);
                // A radius of 0.5 is not above the 1 m cells, so the run ends with code 1 before
                // any map is made.
                Assert.Equal(1, h.Run("SELLANO.ucepeakdipoles", PeakDipoles("--set UCEPEAKDIPOLES.NEWMAP=1 --set UCEPEAKDIPOLES.SEARCHRADIUS=0.5")));
                Assert.Contains("The maximum dipole separation (0.5) must be greater than the grid cell size (1)", h.Err);
                Assert.False(System.IO.File.Exists(h.PathOf("dip.map")));
            }
        }

        [Fact]
        public void PeakDipoles_ExistingGroupKeepsRowsWithTheirIds()
        {
            using (var h = new Host())
            {
                WriteDipoleGrid(h);
                // An existing map with a Data view for the NEWMAP=0 run to draw into.
                h.Write("dip.map", "VIEW Data paper=0,0,100,100 window=0,0,40,40\n");
                // A at (5,5) lies far from the dipole; B at (19,21) lies near it.
                h.Write("targets.gdb", "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Target_ID string:8\nCHANNEL Target_Mask long class=MASK\n" +
                        "GROUP Dipoles\nDATA 0 1\nX Y Target_ID Target_Mask\n5 5 A 1\n19 21 B 1\n");
                Assert.Equal(0, h.Run("SELLANO.ucepeakdipoles", PeakDipoles("--set UCEPEAKDIPOLES.NEWMAP=0")));
                // A (no pair near it) keeps its place; B moves to the crossover of the pair.
                Assert.Equal(new double[] { 5, 20 }, h.Values("targets.gdb", "Dipoles", "X"));
                Assert.Equal(new double[] { 5, 20.5 }, h.Values("targets.gdb", "Dipoles", "Y"));
                // A keeps the dummy in the peak channels.
                Assert.Equal(new double[] { D, 24 }, h.Values("targets.gdb", "Dipoles", "Y_Positive_Peak"));
                Assert.Equal(new[] { "A", "B" }, h.Data("targets.gdb", "Dipoles", "Target_ID").Str.ToArray());
                // Only the pair is drawn.
                Assert.DoesNotContain("*,*", System.IO.File.ReadAllText(h.PathOf("dip.map")));
            }
        }

        [Fact]
        public void MoveDipoles_MovedPoleResampledAndCrossoverRecomputed()
        {
            using (var h = new Host())
            {
                WriteDipoleGrid(h);
                // Pairs the poles on a new map first; the move GX then works on that map and
                // group.
                Assert.Equal(0, h.Run("SELLANO.ucepeakdipoles", PeakDipoles("--set UCEPEAKDIPOLES.NEWMAP=1")));
                // Pick the dipole, drag its positive pole from (20,24) to (20,26), then "Done".
                using (Host.Drive(f => Host.Find<System.Windows.Forms.Button>(f, "m_btnOK").PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.ucemovedipoles", "--map", "dip.map", "--pick", "20,24", "--pick", "20,24", "--pick", "20,26", "--pick", "NaN,NaN"));
                Assert.Equal(new double[] { 26 }, h.Values("targets.gdb", "Dipoles", "Y_Positive_Peak"));
                // The new value is resampled from the unchanged grid: 100 exp(-(26-24)²/8) = 100
                // exp(-0.5), about 60.65; the negative bump 12 cells away adds almost nothing.
                Assert.Equal(100 * System.Math.Exp(-0.5), h.Values("targets.gdb", "Dipoles", "Z_Positive_Peak")[0], 3);
                // The negative pole stays at 14. For the crossover of 19 checked next: at x 20 the
                // grid is about -7.0 at y 18 and 1.8 at y 19, so the threshold of about 0.33 is
                // first passed at 19.
                Assert.Equal(new double[] { 14 }, h.Values("targets.gdb", "Dipoles", "Y_Negative_Peak"));
                // The crossover: the first half-cell step up from the negative pole where the grid exceeds (60.65 - 60) / 2.
                Assert.Equal(new double[] { 19 }, h.Values("targets.gdb", "Dipoles", "Y"));
                Assert.Contains("SYMBOL 20,26", System.IO.File.ReadAllText(h.PathOf("dip.map")));
            }
        }

        [Fact]
        public void MoveDipoles_TargetsWithoutXChannelGiveTheMessage()
        {
            using (var h = new Host())
            {
                WriteDipoleGrid(h);
                // The map holds the PeakPairs group, but targets.gdb has no X channel.
                h.Write("dip.map", "VIEW Data paper=0,0,100,100 window=0,0,40,40\nGROUP PeakPairs\n");
                h.Write("targets.gdb", "CHANNEL Target_ID string:8\nGROUP Dipoles\nDATA 0 1\nTarget_ID\nA\n");
                using (Host.Drive(f => Host.Find<System.Windows.Forms.Button>(f, "m_btnOK").PerformClick()))
                    Assert.Equal(1, h.Run("SELLANO.ucemovedipoles", "--set", "UCEMOVEDIPOLES.GDB=targets.gdb", "--set", "UCEMOVEDIPOLES.GDBGROUP=Dipoles",
                        "--set", "UCEMOVEDIPOLES.MAP=dip.map", "--set", "UCEMOVEDIPOLES.DIPOLEGROUP=PeakPairs", "--set", "UCEMOVEDIPOLES.GRID=mag.grd"));
                Assert.Contains("The X channel was not found in the database.", h.Err);
            }
        }
            /// <summary>
            /// Values with spaces are written as Create_new and User_defined and changed back after
            /// the split, so they survive it as single arguments.
            /// </summary>
            static string[] Analyse(string more)
        {
            return ("--set UCEANALYSETARGET.TARGETGDB=targets.gdb --set UCEANALYSETARGET.TARGETGROUP=Targets --set UCEANALYSETARGET.TARGETID=Target_ID " +
                    "--set UCEANALYSETARGET.TARGETMASK=Target_Mask --set UCEANALYSETARGET.SIZECALC=Monopole --set UCEANALYSETARGET.POLYSPEC=Create_new " +
                    "--set UCEANALYSETARGET.WINDOWSIZE=10 --set UCEANALYSETARGET.DIRECTORY=plys --set UCEANALYSETARGET.POLYGONPREFIX=win " + more).Trim().Split(' ')
                    .Select(a => a.Replace("Create_new", "Create new").Replace("User_defined", "User defined")).ToArray();
        }

        /// <summary>
        /// T1 at (10,10) with mask 1 and T2 at (3,3) with mask 0.
        /// </summary>
        const string AnalyseTargets = "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Target_ID string:8\nCHANNEL Target_Mask long class=MASK\n" +
                                      "GROUP Targets\nDATA 0 1\nX Y Target_ID Target_Mask\n10 10 T1 1\n3 3 T2 0\n";

        [Fact]
        public void AnalyseTarget_SignalOfGridWindowAboveUserBackground()
        {
            using (var h = new Host())
            {
                // A plus-shaped anomaly (9 in the middle, 4 around it) on a zero grid.
                h.Write("mag.grd", "nx 21\nny 21\nx0 0\ny0 0\ndx 1\ndy 1\nrot 0\ndata\n" + string.Join("\n", Enumerable.Range(0, 21).Select(j =>
                    string.Join(" ", Enumerable.Range(0, 21).Select(i => i == 10 && j == 10 ? "9" : System.Math.Abs(i - 10) + System.Math.Abs(j - 10) == 1 ? "4" : "0")))));
                h.Write("targets.gdb", AnalyseTargets);
                System.IO.Directory.CreateDirectory(h.PathOf("plys"));
                // A user-defined background of 0 and noise of 1.
                Assert.Equal(0, h.Run("SELLANO.uceanalysetarget", Analyse("--batch --set UCEANALYSETARGET.SURVEYFILE=mag.grd --set UCEANALYSETARGET.BGMODE=User_defined " +
                                                                        "--set UCEANALYSETARGET.BACKGROUND=0 --set UCEANALYSETARGET.NOISE=1")));
                // Signal strength: the sum of (value - background)^2 in the window, 81 + 4 * 16; the masked T2 is left out.
                Assert.Equal(new double[] { 145, D }, h.Values("targets.gdb", "Targets", "Signal_Strength_mag"));
                // Only positive values are required for SNR and size.
                Assert.True(h.Values("targets.gdb", "Targets", "SNR_mag")[0] > 0);
                Assert.True(h.Values("targets.gdb", "Targets", "Size_mag")[0] > 0);
                // Polygon files are named prefix_group_ID.ply and are made only for unmasked
                // targets.
                Assert.True(System.IO.File.Exists(h.PathOf("plys/win_Targets_T1.ply")));
                Assert.False(System.IO.File.Exists(h.PathOf("plys/win_Targets_T2.ply")));
                // Settings are also written into targets.gdb.xml, with "User defined" holding its
                // space again.
                Assert.Contains("name=\"UCEANALYSETARGET::BGMODE\" value=\"User defined\"", System.IO.File.ReadAllText(h.PathOf("targets.gdb.xml")));
                // The ID channel setting is shared with the display-windows GX.
                Assert.Equal("Target_ID", h.Setting("UCEDISPLAYTARGETWINDOWS", "IDCHANNEL"));
                // Targets whose ID can't name a polygon file are skipped, each time it comes, and named once.
                h.Write("targets.gdb", AnalyseTargets.Replace("3 3 T2 0", "10 10 A/1 1\n10 10 A/1 1"));
                // T2 is now two unmasked rows at (10,10) with the ID A/1, whose "/" cannot be part
                // of a file name.
                Assert.Equal(0, h.Run("SELLANO.uceanalysetarget", Analyse("--batch --set UCEANALYSETARGET.SURVEYFILE=mag.grd --set UCEANALYSETARGET.BGMODE=User_defined " +
                                                                        "--set UCEANALYSETARGET.BACKGROUND=0 --set UCEANALYSETARGET.NOISE=1")));
                // Both A/1 rows get the dummy, while T1 still gets 145.
                Assert.Equal(new double[] { 145, D, D }, h.Values("targets.gdb", "Targets", "Signal_Strength_mag"));
                Assert.Contains("[A/1]\n", h.Out);
            }
        }

        /// <summary>
        /// Values alternate 1 and 3 around a mean of 2, each off by 1, so the squared deviations
        /// sum to 6 and 6 / 5 = 1.2 gives the noise checked later.
        /// </summary>
        const string NoiseSurvey = "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Mag double\nLINE L0 selected=1\nDATA 0 1\nX Y Mag\n" +
                                   "0 0 1\n1 0 3\n2 0 1\n3 0 3\n4 0 1\n5 0 3\n";

        [Fact]
        public void AnalyseTarget_BatchBackgroundNeedsSignalWidth()
        {
            using (var h = new Host())
            {
                // Lines left "sorted..." by earlier runs are deleted first.
                h.Write("survey.gdb", NoiseSurvey.Replace("LINE L0", "LINE sortedA\nLINE sortedB\nLINE L0"));
                // survey.gdb now has two lines named sortedA and sortedB before L0.
                h.Write("targets.gdb", AnalyseTargets);
                // No SIGNALWIDTH is set, so the batch background fails and the run ends with code
                // 1.
                Assert.Equal(1, h.Run("SELLANO.uceanalysetarget", Analyse("--batch --set UCEANALYSETARGET.SURVEYFILE=survey.gdb --set UCEANALYSETARGET.SENSORCH=Mag " +
                                                                        "--set UCEANALYSETARGET.BGMODE=Batch")));
                Assert.Contains("Unable to get background statistics.", h.Err);
                // The sorted lines are gone from the file even though the run failed.
                Assert.DoesNotContain("sorted", System.IO.File.ReadAllText(h.PathOf("survey.gdb")));
            }
        }

        [Fact]
        public void AnalyseTarget_NoiseWindowButtonFillsNoise()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", NoiseSurvey);
                h.Write("targets.gdb", AnalyseTargets);
                string noise = null, background = null;
                // The first callback presses the noise-window button, the second reads the noise
                // field and presses Calculate, and the third reads the background field and closes
                // the form.
                using (Host.Drive(f => Host.Find<System.Windows.Forms.Button>(f, "btnNoiseWnd").PerformClick(),
                                  f => { noise = Host.Find<Ixritra.GX.Controls.EditRealControl>(f, "tbNoise").Text; Host.Find<System.Windows.Forms.Button>(f, "btnCalculate").PerformClick(); },
                                  f => { background = Host.Find<Ixritra.GX.Controls.EditRealControl>(f, "tbBackgroundValue").Text; f.Close(); }))
                    h.Run("SELLANO.uceanalysetarget", Analyse("--set UCEANALYSETARGET.SURVEYFILE=survey.gdb --set UCEANALYSETARGET.BGMODE=User_defined --set UCEANALYSETARGET.SIGNALWIDTH=2"));
                // The standard deviation of 1, 3, 1, 3, 1, 3.
                Assert.Equal(System.Math.Sqrt(1.2), double.Parse(noise, System.Globalization.CultureInfo.InvariantCulture), 3);
                // "Calculate Bkg" smooths with the host's Savitzky-Golay filter file and fills the background.
                Assert.DoesNotContain("could not be found", h.Out);
                // Only a background above 2 is required from the smoothing.
                Assert.True(double.Parse(background, System.Globalization.CultureInfo.InvariantCulture) > 2);
            }
        }
            static string[] TargetWindows(string more)
        {
            // Same split rule; windows of size 4, labelled with their IDs, and polygon files are
            // made.
            return ("--set UCEDISPLAYTARGETWINDOWS.TARGETDB=targets.gdb --set UCEDISPLAYTARGETWINDOWS.MASKCHANNEL=Target_Mask " +
                    "--set UCEDISPLAYTARGETWINDOWS.IDCHANNEL=Target_ID --set UCEDISPLAYTARGETWINDOWS.MAP=tw.map --set UCEDISPLAYTARGETWINDOWS.SURVEYDB=survey.gdb " +
                    "--set UCEDISPLAYTARGETWINDOWS.CHANNEL=Mag --set UCEDISPLAYTARGETWINDOWS.WINDOWSIZE=4 --set UCEDISPLAYTARGETWINDOWS.DIRECTORY=plys " +
                    "--set UCEDISPLAYTARGETWINDOWS.POLYGONPREFIX=win --set UCEDISPLAYTARGETWINDOWS.LABELWINDOWSWITHID=1 --set UCEDISPLAYTARGETWINDOWS.CREATEPOLYGON=1 " +
                    "--set UCEDISPLAYTARGETWINDOWS.GROUP=Targets " + more).Trim().Split(' ');
        }

        static void WriteWindowInputs(Host h)
        {
            // Two selected lines at y 0 and y 20 span x 0 to 20 around T1.
            h.Write("survey.gdb", "XYZ X Y -\nCHANNEL X double\nCHANNEL Y double\nCHANNEL Mag double\nLINE L0 selected=1\nDATA 0 1\nX Y Mag\n0 0 1\n20 0 2\n" +
                                      "LINE L1 selected=1\nDATA 0 1\nX Y Mag\n0 20 3\n20 20 4\n");
            h.Write("targets.gdb", AnalyseTargets);
            System.IO.Directory.CreateDirectory(h.PathOf("plys"));
            // Makes a new map and new polygon files; both display tests and the redefine test
            // start from this state.
            Assert.Equal(0, h.Run("SELLANO.ucedisplaytargetwindows", TargetWindows("--batch --set UCEDISPLAYTARGETWINDOWS.NEWMAP=1 --set UCEDISPLAYTARGETWINDOWS.NEWPOLYGON=1")));
        }

        [Fact]
        public void DisplayTargetWindows_WindowsOfUnmaskedTargetsOnNewMapAndFiles()
        {
            using (var h = new Host())
            {
                WriteWindowInputs(h);
                string map = System.IO.File.ReadAllText(h.PathOf("tw.map"));
                Assert.Contains("GROUP Tgt_Targets_T1", map);
                // A window of size 4 around T1 at (10,10) spans 8 to 12.
                Assert.Contains("RECT 8,8 12,12", map);
                Assert.Contains("TEXT \"T1\"", map);
                Assert.DoesNotContain("Tgt_Targets_T2", map);
                // The file holds "polygon" and the four corners, counter-clockwise from (8,8).
                Assert.Equal("polygon 8 8 12 8 12 12 8 12", string.Join(" ", System.IO.File.ReadAllLines(h.PathOf("plys/win_Targets_T1.ply")).Select(l => l.Trim())));
                Assert.False(System.IO.File.Exists(h.PathOf("plys/win_Targets_T2.ply")));
                // Drawn again from the polygon files into the existing map.
                Assert.Equal(0, h.Run("SELLANO.ucedisplaytargetwindows", TargetWindows("--batch --set UCEDISPLAYTARGETWINDOWS.NEWMAP=0 --set UCEDISPLAYTARGETWINDOWS.NEWPOLYGON=0")));
                Assert.Contains("POLYGON 8,8 12,8 12,12 8,12", System.IO.File.ReadAllText(h.PathOf("tw.map")));
                // An existing map with no "Data" view.
                h.Write("base.map", "VIEW Base paper=0,0,100,100\n");
                // base.map has only a Base view, so the run ends with code 1.
                Assert.Equal(1, h.Run("SELLANO.ucedisplaytargetwindows", TargetWindows("--batch --set UCEDISPLAYTARGETWINDOWS.NEWMAP=0 --set UCEDISPLAYTARGETWINDOWS.MAP=base.map")));
                Assert.Contains("There is no \"Data\" view in the current map.", h.Out);
            }
        }

        [Fact]
        public void DisplayTargetWindows_CancelKeepsTheChosenGroups()
        {
            using (var h = new Host())
            {
                h.Write("targets.gdb", AnalyseTargets);
                // No callbacks are passed to Drive; afterwards the saved group must still be
                // Targets.
                using (Host.Drive())
                    h.Run("SELLANO.ucedisplaytargetwindows", TargetWindows(""));
                Assert.Equal("Targets", h.Setting("UCEDISPLAYTARGETWINDOWS", "GROUP"));
            }
        }

        [Fact]
        public void RedefineTargetWindow_MovedVertexRewritesFileAndMap()
        {
            using (var h = new Host())
            {
                WriteWindowInputs(h);
                // A polygon file whose name has no group and ID; the run must still end with code
                // 0.
                h.Write("plys/win_Notes.ply", "polygon\n0 0\n1 0\n1 1\n");   // no group and ID in its name
                // A click outside every window, then inside T1's, [Yes] to move vertices: corner (8,8) to (7,6), then "Done"; no more picks ends the run.
                using (Host.Drive(f => Host.Find<System.Windows.Forms.Button>(f, "btnOK").PerformClick()))
                    Assert.Equal(0, h.Run("SELLANO.uceredefinetargetwindow", "--answer", "yes", "--pick", "0,0", "--pick", "10,10", "--pick", "8.2,8.1", "--pick", "7,6", "--pick", "NaN,NaN"));
                // Only the first corner changes.
                Assert.Equal("polygon 7 6 12 8 12 12 8 12", string.Join(" ", System.IO.File.ReadAllLines(h.PathOf("plys/win_Targets_T1.ply")).Select(l => l.Trim())));
                string map = System.IO.File.ReadAllText(h.PathOf("tw.map"));
                Assert.Contains("POLYGON 7,6 12,8 12,12 8,12", map);
                // The window is redrawn as a polygon; the old rectangle and the highlight group
                // are removed.
                Assert.DoesNotContain("RECT 8,8 12,12", map);
                Assert.DoesNotContain("HighlightGroup", map);
                Assert.Contains("You either did not click inside a target window", h.Out);
            }
        }

        [Fact]
        public void GenerateId_CombinationNumbersOnAcrossLines()
        {
            using (var h = new Host())
            {
                // Lines T1 and T2 both hold Grid NW and ID 12, three rows in all.
                h.Write("targets.gdb", "CHANNEL Grid string:8\nCHANNEL ID long\nLINE T1\nDATA 0 1\nGrid ID\nNW 12\nLINE T2\nDATA 0 1\nGrid ID\nNW 12\nNW 12\n");
                Assert.Equal(0, h.Run("SELLANO.ucegenerateid", "--batch", "--set", "UCEGENERATEID.CURDB=targets.gdb", "--set", "UCEGENERATEID.GRDCHAN=Grid",
                    "--set", "UCEGENERATEID.SUFCHAN=ID", "--set", "UCEGENERATEID.STARTNUMBER=1", "--set", "UCEGENERATEID.OUTCHAN=NewID", "--set", "UCEGENERATEID.FILEPTH=" + h.Dir));
                // The output joins grid, ID and a four-digit count with underscores, counting from
                // 1 across lines: T1 gets 1, T2 gets 2 and 3.
                Assert.Equal(new[] { "NW_12_0001" }, h.Data("targets.gdb", "T1", "NewID").Str.ToArray());
                Assert.Equal(new[] { "NW_12_0002", "NW_12_0003" }, h.Data("targets.gdb", "T2", "NewID").Str.ToArray());
            }
        }

        [Fact]
        public void PostDigAnalyse_UnsubstantiatedDigsPassBelowThreshold()
        {
            using (var h = new Host())
            {
                // D1 is selected and holds five digs; D2 is not selected.
                h.Write("digs.gdb", "CHANNEL Status string:32\nCHANNEL Amp double\nLINE D1 selected=1\nDATA 0 1\nStatus Amp\n" +
                                    "\"Not Recovered\" 5\n\"No contact\" 20\nRecovered 3\nNR 12\nnc 9\nLINE D2 selected=0\nDATA 0 1\nStatus Amp\nNR 1\n");
                Assert.Equal(0, h.Run("SELLANO.ucepostdiganalyse", "--batch", "--set", "UCEDIGANALYSE.CURDB=digs.gdb", "--set", "UCEDIGANALYSE.STATCHAN=Status",
                    "--set", "UCEDIGANALYSE.AMPCHAN=Amp", "--set", "UCEDIGANALYSE.THRESHOLD=10", "--set", "UCEDIGANALYSE.OUTCHAN=Result"));
                // "Recovered" is not graded.
                string[] result = h.Data("digs.gdb", "D1", "Result").Str.ToArray();
                // Against the threshold 10: "Not Recovered" at 5 and nc at 9 pass, while "No
                // contact" at 20 and NR at 12 fail.
                Assert.Equal(new[] { "Pass", "Fail", "Fail", "Pass" }, new[] { result[0], result[1], result[3], result[4] });
                Assert.DoesNotContain(result[2], new[] { "Pass", "Fail" });
                // The unselected line D2 gets no result values.
                Assert.Empty(h.Data("digs.gdb", "D2", "Result").Str);
            }
        }
    }
}
