/*
 * Builds a targets database and a modelled database for two targets, runs the uceobsmodmap GX in
 * batch through Host, and checks the grids and the map written for the unmasked target. A second
 * test drives the message box that an empty parameter list raises, reads its text, and checks that
 * no maps folder appears.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GXTests
{
    public class ObsModMapTests
    {
        // Target 1 (index 0) fitted on four points at the corners of a unit square and one at (2, 0); target 2 masked.
        static Host Modelled()
        {
            var h = new Host();
            // Index2SubsetGDB values 0 and 1 match the line names D0 and D1 of modelled.gdb, and
            // Fit_Depth 0.75 is the value the map labels for target 1.
            h.Write("targets.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL ID long
CHANNEL Mask long
CHANNEL Index2SubsetGDB long
CHANNEL Fit_Depth double decimals=3
GROUP Targets class=TARGETS
DATA 0 1
X Y ID Mask Index2SubsetGDB Fit_Depth
0.5 0.5 1 1 0 0.75
4 4 2 0 1 2
");
            // On every row Mag_model plus Mag_residual equals Mag_final, for example 1.5 + (-0.5)
            // = 1 and 6 + 1 = 7.
            h.Write("modelled.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
CHANNEL Mag_final double
CHANNEL Mag_model double
CHANNEL Mag_residual double
LINE D0
DATA 0 1
X Y Mag Mag_final Mag_model Mag_residual
0 0 2 1 1.5 -0.5
1 0 4 3 2.5 0.5
0 1 6 5 5 0
1 1 8 7 6 1
2 0 3 2 2 0
LINE D1
DATA 0 1
X Y Mag Mag_final Mag_model Mag_residual
4 4 1 1 1 0
");
            // A two-entry colour table, named by COLORTBL in Args.
            h.Write("colour.tbl", "0 0 255\n255 0 0\n");
            return h;
        }

        /// <summary>
        /// Each setting becomes a pair "--set", "UCEOBSMODMAP.NAME=value", with --batch last; pars
        /// fills MODELLEDPARAMS and is empty in the failure test.
        /// </summary>
        static string[] Args(string pars)
        {
            return new[] { "TARGETGDB=targets.gdb", "TARGETGROUP=Targets", "TARGETIDCH=ID", "MASKCH=Mask", "MODELLEDDB=modelled.gdb",
                "INSTRUMENTTYPE=Magnetometers", "OBSERVEDCH=Mag", "MODELLEDPARAMS=" + pars, "COLORTBL=colour.tbl", "DISPRESIDUAL=1" }
                .SelectMany(s => new[] { "--set", "UCEOBSMODMAP." + s }).Concat(new[] { "--batch" }).ToArray();
        }

        [Fact]
        public void ObsModMap_Batch_GridsAndMapsEachUnmaskedTarget()
        {
            using (Host h = Modelled())
            {
                Assert.Equal(0, h.Run("SELLANO.uceobsmodmap", Args("Fit_Depth")));
                // Cells of sqrt(0.4) from (0, 0), five across to reach x = 2; at (0.632, 0) the inverse-distance mean of 1, 3, 5, 7, 2.
                string[] grid = File.ReadAllLines(h.PathOf("_wrk/grds/modelled_Mag_final_1.grd"));
                // The first grid line gives five columns because nodes at 0, 0.632, 1.265, 1.897
                // and 2.530 are the fewest that reach x = 2.
                Assert.Equal("nx 5", grid[0]);
                // The second token on the line after "data" is the value at (0.632, 0), compared
                // to 8 decimals.
                Assert.Equal(2.95161575, double.Parse(grid[grid.ToList().IndexOf("data") + 1].Split(' ')[1]), 8);
                Assert.True(File.Exists(h.PathOf("_wrk/grds/modelled_Mag_residual_1.grd")));
                string map = File.ReadAllText(h.PathOf("_wrk/maps/modelled_Mag_1.map"));
                Assert.Contains("modelled_Mag_model_1.grd", map);
                // The parameter is labelled by channel name, and its value is shown as 0.750,
                // using the three decimals declared for Fit_Depth.
                Assert.Contains("TEXT \"Fit_Depth\"", map);
                Assert.Contains("TEXT \"0.750\"", map);
                // The masked target gets no map of its own.
                Assert.False(File.Exists(h.PathOf("_wrk/maps/modelled_Mag_2.map")));
            }
        }

        // The message box of Mono keeps its text in a field of its own.
        [Fact]
        public void ObsModMap_Batch_NoParameterGivesItsMessage()
        {
            using (Host h = Modelled())
            {
                string text = null;
                // The single step reads the top form's private msgbox_text and closes the box,
                // letting Run return 2.
                using (Host.Drive(f => { text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); f.Close(); }))
                    Assert.Equal(2, h.Run("SELLANO.uceobsmodmap", Args("")));
                Assert.Equal("Only between 1 and 14 parameters can be selected.", text.Trim());
                // With no maps folder present, the GX stopped before writing any map.
                Assert.False(Directory.Exists(h.PathOf("_wrk/maps")));
            }
        }
    }
}
