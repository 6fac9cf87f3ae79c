using System.Linq;
using Xunit;

namespace GXTests
{
    public class TargetPickingTests
    {
        const double D = -1e32;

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
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("--set UCEANOMPICK.MINWIDTH=4.5")));
                // Width at base 0: 0..6; half width at level 5: 3-5/6 .. 3+5/6. The peak at 8 (width 4) is too narrow.
                Assert.Equal(new double[] { 3 }, h.Values("targets.gdb", "Picks", "X"));
                Assert.Equal(new double[] { 10 }, h.Values("targets.gdb", "Picks", "Mag"));
                Assert.Equal(6, h.Values("targets.gdb", "Picks", "Mag_Width")[0], 6);
                Assert.Equal(5.0 / 3, h.Values("targets.gdb", "Picks", "Mag_HalfWidth")[0], 6);
                Assert.Equal(new[] { "L1" }, h.Data("targets.gdb", "Picks", "Line").Str.ToArray());
                Assert.Equal(new double[] { D, D, D, 0, D, D, D, D, D, D, D }, h.Values("survey.gdb", "L1", "Mag_Target_ID"));
                Assert.Equal(10, h.Values("survey.gdb", "L1", "Mag_anom")[3]);
            }
        }

        [Fact]
        public void AnomPick_AppendKeepsSurveyAndGroupIdsEqual()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", Survey);
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("")));
                h.Write("survey.gdb", Survey.Replace("10 0 0", "10 0 0\n11 0 9\n12 0 0"));
                Assert.Equal(0, h.Run("SELLANO.uceanompick", AnomPick("")));
                // The two old peaks are duplicates; the new one at X 11 has ID 2+3 on the line and in the group.
                Assert.Equal(new double[] { 0, 1, 4 }, h.Values("targets.gdb", "Picks", "Target_ID"));
                Assert.Equal(4, h.Values("survey.gdb", "L1", "Mag_Target_ID")[11]);
            }
        }

        [Fact]
        public void AnomPick_RefusesGroupWithWrongChannelType()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb", Survey);
                h.Write("targets.gdb", "CHANNEL Line double\nGROUP Picks\nDATA 0 1\nLine\n1\n");
                Assert.Equal(1, h.Run("SELLANO.uceanompick", AnomPick("")));
                Assert.Contains("Line", h.Out + h.Err);
                Assert.Contains("STRING(16)", h.Out + h.Err);
                Assert.Equal(new double[] { 1 }, h.Values("targets.gdb", "Picks", "Line"));
            }
        }
    }
}
