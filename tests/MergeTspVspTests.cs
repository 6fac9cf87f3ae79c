using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    public class MergeTspVspTests
    {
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
            h.Write("a.gdb", Targets + "0 0 a1 10\n10 0 a2 20\n50 50 a3 30\n");
            h.Write("b.gdb", Targets + "1 1 b1 11\n11 0 b2 21\n100 100 b3 31\n");
            return h;
        }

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
                Assert.Equal(0, h.Run("SELLANO.UceMergeTargetDatabases", Merge("b.gdb", "--batch",
                    "--set", "UCEMERGETARGETDATABASES.MERGEDTARGETPOSITION=1", "--set", "UCEMERGETARGETDATABASES.POSITIONCHANNEL=b/T",
                    "--set", "UCEMERGETARGETDATABASES.CLUSTERINGRADIUS=20")));
                Assert.Equal(new double[] { 1, 11, 50, 100 }, h.Values("out.gdb", "M", "X"));
                Assert.Equal(new double[] { 2, 2, 1, 1 }, h.Values("out.gdb", "M", "Number_of_Instances"));
                Assert.Equal(new[] { "a1", "a2", "a3", "" }, h.Data("out.gdb", "M", "ID_1").Str);
                Assert.Equal(new double[] { 11, 21, -1e32, 31 }, h.Values("out.gdb", "M", "Amp_3"));
                // Merged targets 1 (1,1) and 2 (11,0) are within 20 m: one cluster centred at (6,0.5).
                Assert.Equal(new double[] { 6, 50, 100 }, h.Values("out.gdb", "M_cluster", "X"));
                Assert.Equal("1;2", h.Data("out.gdb", "M_cluster", "Multi_Matched").Str[0]);
                Assert.Equal(new[] { "b1", "b2" }, h.Data("out.gdb", "M_cluster", "ID_3_a").Str.Take(2));
            }
        }

        [Fact]
        public void Merge_Dialog_RefusesTheSameDatabaseAndGroupTwice()
        {
            using (Host h = WithTargetLists())
            {
                string error = null;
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
    }
}
