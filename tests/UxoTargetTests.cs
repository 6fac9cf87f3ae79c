/*
 * Tests the target-editing tools against one survey line that holds picked targets 1 and 2 at
 * fiducials 3 and 7, and a target group holding the same two IDs. The tests cover removal over a
 * marked fiducial range, refusal when nothing is marked, and the add tool handing off to a
 * digitizing GX with a flag that is set only for that call.
 */
using System.Linq;
using Xunit;

namespace GXTests
{
    public class UxoTargetTests
    {
        /// <summary>
        /// The value a removed target leaves in the survey channels.
        /// </summary>
        const double D = -1e32;

        static Host WithTargets()
        {
            var h = new Host();
            h.Write("survey.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag_Target_ID long
CHANNEL Mag_anom double
LINE L10
DATA 0 1
X Y Mag_Target_ID Mag_anom
0 0 * *
1 0 * *
2 0 * *
3 0 1 60.5
4 0 * *
5 0 * *
6 0 * *
7 0 2 58
8 0 * *
");
            h.Write("targets.gdb",
@"CHANNEL Target_ID long
CHANNEL X double
GROUP Targets
DATA 0 1
Target_ID X
1 3
2 7
");
            return h;
        }

        static readonly string[] Settings =
        {
            "--set", "UXDETECT.TARGET_GDB=targets.gdb", "--set", "UXDETECT.TARGET_GROUP=Targets", "--set", "UXDIGIT.CHAN1=Mag",
            "--db", "survey.gdb", "--line", "L10"
        };

        [Fact]
        public void RemoveTarget_RemovesTheMarkedTargetOnly()
        {
            using (Host h = WithTargets())
            {
                // The range 2 to 4 covers target 1 at fiducial 3 but not target 2 at fiducial 7.
                Assert.Equal(0, h.Run("UXO.UxoRemoveTarget", Settings.Concat(new[] { "--mark", "2,4" }).ToArray()));
                Assert.Contains("ID 1 at (3.00,0.00)", h.Out);
                Assert.Equal(new double[] { 2 }, h.Values("targets.gdb", "Targets", "Target_ID"));
                // Both the ID and the anomaly value at fiducial 3 must be cleared, while target 2
                // stays.
                Assert.Equal(D, h.Values("survey.gdb", "L10", "Mag_Target_ID")[3]);
                Assert.Equal(D, h.Values("survey.gdb", "L10", "Mag_anom")[3]);
                Assert.Equal(2, h.Values("survey.gdb", "L10", "Mag_Target_ID")[7]);
            }
        }

        [Fact]
        public void RemoveTarget_WithoutMark_Stops()
        {
            using (Host h = WithTargets())
            {
                // Without --mark the tool must refuse and leave both targets in place.
                Assert.Equal(1, h.Run("UXO.UxoRemoveTarget", Settings));
                Assert.Contains("No data is selected.", h.Err);
                Assert.Equal(new double[] { 1, 2 }, h.Values("targets.gdb", "Targets", "Target_ID"));
            }
        }

        [Fact]
        public void AddTarget_StartsDigitizingFromUxo()
        {
            using (Host h = WithTargets())
            {
                int code = h.Run("UXO.UxoAddTarget", "--set", "UXDETECT.TARGET_GDB=targets.gdb", "--set", "UXDETECT.TARGET_GROUP=Targets",
                                 "--set", "UXDETECT.TARGET_MASK=Mask", "--set", "UXDIGIT.CHAN1=Mag");
                Assert.Equal(0, code);
                // Carriage returns are stripped so the expected two-line text matches on any line
                // ending.
                Assert.Contains("GX: ucedigitprof.gx\n  UXDETECT.CALLED_FROM_UXO: 1", h.Out.Replace("\r", ""));
                // The flag is 1 only while the digitizing GX runs and must be 0 afterwards.
                Assert.Equal("0", h.Setting("UXDETECT", "CALLED_FROM_UXO"));
            }
        }
    }
}
