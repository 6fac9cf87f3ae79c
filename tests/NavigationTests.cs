using System.Linq;
using Xunit;

namespace GXTests
{
    /// <summary>Base station, heading, latency, navigation and repeatability GXs (issue 10).</summary>
    public class NavigationTests
    {
        const double D = -1e32;

        [Fact]
        public void Magbase_Batch_CorrectsTheSavedChannelsWithTheBaseStation()
        {
            using (var h = new Host())
            {
                h.Write("survey.gdb",
@"CHANNEL Time double
CHANNEL Mag double
LINE L1
DATA 0 1
Time Mag
10 50000
10.00125 50010
10.004 50030
");
                // base 48000 + 1 nT/s from 10:00:00; mean 48013.5
                h.Write("day1.bas", "Base station day 1\nMAGBASE TIME\n48000 10:00:00\n48009 10:00:09\n48018 10:00:18\n48027 10:00:27\n");
                int code = h.Run("SELLANO.uceMagbase", "--batch", "--db", "survey.gdb", "--set", "UCEMAGBASE.BASEFILE=day1.bas",
                    "--set", "UCEMAGBASE.TIMECH=Time", "--set", "UCEMAGBASE.RMAGCH=Mag", "--set", "UCEMAGBASE.CMAGCH=Mag_bas",
                    "--set", "UCEMAGBASE.BASEFIELD=0", "--set", "UCEMAGBASE.BASEFIELDNAME=MAGBASE", "--set", "UCEMAGBASE.TIMEFIELD=1",
                    "--set", "UCEMAGBASE.TOL=5");
                Assert.Equal(0, code);
                Assert.Equal(new[] { 48000, 48004.5, 48014.4 }, h.Values("survey.gdb", "L1", "MAGBASE").Select(v => System.Math.Round(v, 6)));
                Assert.Equal(new[] { 50013.5, 50019, 50029.1 }, h.Values("survey.gdb", "L1", "Mag_bas").Select(v => System.Math.Round(v, 6)));
                Assert.Equal("Mag", h.Setting("UCEMAGBASE", "RMAGCH"));
            }
        }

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
