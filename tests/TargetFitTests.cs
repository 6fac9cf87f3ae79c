/*
 * Writes a two-line survey database and a two-target database, then runs the ucetargetfit GX in
 * batch with UXANALYZE settings. The first test checks the fitted target channels, the Sorted copy
 * of the survey, the subset database of points near each target, and the settings left for later
 * GXs. The other tests repeat the fit with INST=4 and check that a mask channel that does not
 * exist stops the run before targets.gdb is fitted.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GXTests
{
    public class TargetFitTests
    {
        // Two survey lines with a peak at (2, 1); target 1 near it, target 2 masked.
        static Host Survey()
        {
            var h = new Host();
            h.Write("survey.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
LINE L10
DATA 0 1
X Y Mag
0 0 1
1 0 2
2 0 9
3 0 3
4 0 1
LINE L20
DATA 0 1
X Y Mag
0 1 1
1 1 3
2 1 12
3 1 4
4 1 1
");
            // Target 1 has mask 1; target 2's mask is the dummy "*", and the first test expects
            // its Fit_Comments to read Masked.
            h.Write("targets.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL ID long
CHANNEL Mask long
GROUP Targets class=TARGETS
DATA 0 1
X Y ID Mask
2 0.5 1 1
4 0 2 *
");
            return h;
        }

        /// <summary>
        /// Entries in more follow the defaults, so INST=4 or TARGETMASK=Flag comes after the
        /// default of the same name, and the tests expect the later one to take effect; each test
        /// appends --batch itself.
        /// </summary>
        static string[] FitArgs(params string[] more)
        {
            var a = new[] { "UXANALYZE.TARGETGDB1=targets.gdb", "UXANALYZE.TARGETGROUP1=Targets", "UXANALYZE.TARGETID1=ID",
                "UXANALYZE.TARGETMASK=Mask", "UXANALYZE.GDB1=survey.gdb", "UXANALYZE.SENCHAN10=Mag", "UXANALYZE.INST=5",
                "UXANALYZE.ANOMALYWINDOW1=3", "UXANALYZE.MODE=0" }.Concat(more);
            return a.SelectMany(s => new[] { "--set", s }).ToArray();
        }

        [Fact]
        public void TargetFit_Batch_BinsFitsAndSeedsTheMapSettings()
        {
            using (Host h = Survey())
            {
                Assert.Equal(0, h.Run("SELLANO.ucetargetfit", FitArgs().Concat(new[] { "--batch" }).ToArray()));
                // Six points within 1.5 of (2, 0.5); median 3.5; centre weighted by |value - 3.5|.
                Assert.Equal(33 / 17.0, h.Values("targets.gdb", "Targets", "Fit_X")[0], 9);
                Assert.Equal(9.5 / 17, h.Values("targets.gdb", "Targets", "Fit_Y")[0], 9);
                Assert.Equal(new[] { "Fitted on 6 points", "Masked" }, h.Data("targets.gdb", "Targets", "Fit_Comments").Str);
                // The masked target's depth is left at the dummy value.
                Assert.Equal(GeoEngine.Core.GXNet.CSYS.rDUMMY, h.Values("targets.gdb", "Targets", "Fit_Depth")[1]);
                // Ten values in the Sorted group means both five-point lines were copied.
                Assert.Equal(10, h.Values("survey.gdb", "Sorted", "Mag").Count);
                string subset = h.PathOf("survey_targets_Targets.gdb");
                // The run seeds other GXs' settings: the subset file as UCEOBSMODMAP's modelled
                // database, the mask channel, and targets.gdb for UCEDISPLAYTARGETWINDOWS.
                Assert.Equal(subset, h.Setting("UCEOBSMODMAP", "MODELLEDDB"));
                Assert.Equal("Mask", h.Setting("UCEOBSMODMAP", "MASKCH"));
                Assert.Equal("targets.gdb", h.Setting("UCEDISPLAYTARGETWINDOWS", "TARGETDB"));
                // Line D0: the points near target 1 in bin order; final is less the background (the
                // median, 3.5), and model plus residual gives it back.
                Assert.Equal(new double[] { 2, 9, 3, 12, 3, 4 }, h.Values(subset, "D0", "Mag"));
                var fin = h.Values(subset, "D0", "Mag_final");
                // Each value is Mag less 3.5, for example 9 - 3.5 = 5.5 and 12 - 3.5 = 8.5.
                Assert.Equal(new double[] { -1.5, 5.5, -0.5, 8.5, -0.5, 0.5 }, fin);
                var sum = h.Values(subset, "D0", "Mag_model").Zip(h.Values(subset, "D0", "Mag_residual"), (m, r) => m + r);
                // Rounding to 9 places keeps floating-point error in model plus residual from
                // failing the exact comparison.
                Assert.Equal(fin, sum.Select(v => Math.Round(v, 9)));
            }
        }

        [Fact]
        public void TargetFit_Batch_EM61MarkII_ReadsItsSavedMode()
        {
            using (Host h = Survey())
            {
                // With INST=4 in place of 5, the same six points and weights give the same centre.
                Assert.Equal(0, h.Run("SELLANO.ucetargetfit", FitArgs("UXANALYZE.INST=4").Concat(new[] { "--batch" }).ToArray()));
                Assert.Equal(33 / 17.0, h.Values("targets.gdb", "Targets", "Fit_X")[0], 9);
                Assert.Equal(9.5 / 17, h.Values("targets.gdb", "Targets", "Fit_Y")[0], 9);
            }
        }

        [Fact]
        public void TargetFit_Batch_RefusesAMaskChannelNotThere()
        {
            using (Host h = Survey())
            {
                // A UXO_Size channel is added first so that its name can be checked after the
                // failed run.
                h.Write("targets.gdb", File.ReadAllText(h.PathOf("targets.gdb")).Replace("CHANNEL Mask long", "CHANNEL Mask long\nCHANNEL UXO_Size double"));
                // Flag names a channel that targets.gdb lacks, so the run exits 1 and reports it
                // on stderr.
                Assert.Equal(1, h.Run("SELLANO.ucetargetfit", FitArgs("UXANALYZE.TARGETMASK=Flag").Concat(new[] { "--batch" }).ToArray()));
                Assert.Contains("Mask channel does not exist.", h.Err);
                // The failure leaves targets.gdb without any Fit_X channel.
                Assert.DoesNotContain("Fit_X", File.ReadAllText(h.PathOf("targets.gdb")));
                // The target channels renamed for the fit get their UXO_ prefix back.
                Assert.NotNull(h.Gdb("targets.gdb").Find("UXO_Size", StandIn.GdbSymb.CHAN));
            }
        }
    }
}
