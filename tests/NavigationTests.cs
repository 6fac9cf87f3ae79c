using System.Linq;
using Xunit;

namespace GXTests
{
    /// <summary>Base station, heading, latency, navigation and repeatability GXs (issue 10).</summary>
    public class NavigationTests
    {
        const double D = -1e32;

        [Fact]
        public void Heading_Batch_AddsTheTableCorrectionByDirection()
        {
            using (var h = new Host())
            {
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
                h.Write("heading.tbl", "DIRECTION,CORRECTION\n0,2\n90,-2\n180,3\n270,-4\n");
                int code = h.Run("SELLANO.uceheading", "--batch", "--db", "survey.gdb", "--set", "HEADING.TABLE=heading.tbl",
                    "--set", "HEADING.X=X", "--set", "HEADING.Y=Y", "--set", "HEADING.IN=Mag", "--set", "HEADING.OUT=Mag_head");
                Assert.Equal(0, code);
                Assert.Equal(new[] { 10.0, 11.0 }, h.Values("survey.gdb", "L1", "Mag_head"));   // 45 degrees: (2 - 2) / 2
                Assert.Equal(new[] { 16.0, D }, h.Values("survey.gdb", "L2", "Mag_head"));     // west: -4
            }
        }
    }
}
