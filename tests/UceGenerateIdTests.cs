/*
 * Tests for ucegenerateid, which writes into a new output channel an ID built from a grid channel,
 * a suffix channel and a running number. In WithTargets the pair A,7 repeats, so each distinct
 * pair keeps its own count. The first A_7 gets the start number and its repeat gets start plus
 * one, while B_9 and C_3 each begin again. Numbers are zero-padded to four digits and may run past
 * 16-bit limits.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    public class UceGenerateIdTests
    {
        static Host WithTargets()
        {
            var h = new Host();
            h.Write("targets.gdb",
@"CHANNEL Grid string:8
CHANNEL ID long
LINE L1
DATA 0 1
Grid ID
A 7
A 7
B 9
LINE L2
DATA 0 1
Grid ID
C 3
");
            return h;
        }

        /// <summary>
        /// An empty start leaves the number for the dialog to supply.
        /// </summary>
        static string[] Settings(string start)
        {
            return new[] { "--set", "UCEGENERATEID.CURDB=targets.gdb", "--set", "UCEGENERATEID.GRDCHAN=Grid", "--set", "UCEGENERATEID.SUFCHAN=ID",
                           "--set", "UCEGENERATEID.STARTNUMBER=" + start, "--set", "UCEGENERATEID.OUTCHAN=NewID" };
        }

        /// <summary>
        /// Reads the NewID channel of one line as strings.
        /// </summary>
        static string[] Ids(Host h, string line) { return h.Data("targets.gdb", line, "NewID").Str.ToArray(); }

        [Fact]
        public void Batch_WritesPrefixIdAndNumber()
        {
            using (Host h = WithTargets())
            {
                var args = Settings("1").ToList();
                args.AddRange(new[] { "--set", "UCEGENERATEID.FILEPTH=" + h.Dir, "--batch" });
                Assert.Equal(0, h.Run("SELLANO.ucegenerateid", args.ToArray()));
                // Start 1 gives 0001, and the repeated A_7 gets 0002.
                Assert.Equal(new[] { "A_7_0001", "A_7_0002", "B_9_0001" }, Ids(h, "L1"));
                Assert.Equal(new[] { "C_3_0001" }, Ids(h, "L2"));
            }
        }

        [Fact]
        public void Batch_NumbersPast32767AndFailsOnAMissingChannel()
        {
            using (Host h = WithTargets())
            using (Host.Drive())
            {
                var args = Settings("32767").ToList();
                args.AddRange(new[] { "--set", "UCEGENERATEID.FILEPTH=" + h.Dir, "--batch" });
                Assert.Equal(0, h.Run("SELLANO.ucegenerateid", args.ToArray()));
                // 32767 is the largest 16-bit signed value; the next ID must be 32768 and must not
                // wrap around.
                Assert.Equal(new[] { "A_7_32767", "A_7_32768", "B_9_32767" }, Ids(h, "L1"));
                // The later GRDCHAN names a channel missing from the database, so the run is
                // expected to return 1 and report it on the error output.
                args.AddRange(new[] { "--set", "UCEGENERATEID.GRDCHAN=Zone" });
                Assert.Equal(1, h.Run("SELLANO.ucegenerateid", args.ToArray()));
                Assert.Contains("Grid Channel does not exist.", h.Err);
            }
        }

        [Fact]
        public void Dialog_RefusesStartNumberZero()
        {
            using (Host h = WithTargets())
            {
                string refusal = null;
                // Starts true so the assertion fails if the third handler never runs.
                bool writtenBeforeGoodNumber = true;
                using (Host.Drive(
                    f =>
                    {
                        Host.Find<Control>(f, "cmbOutputCh").Text = "NewID";
                        Host.Find<EditStringControl>(f, "txtStartNumber").Text = "0";
                        Host.Find<Button>(f, "btnOK").PerformClick();
                    },
                    f => { refusal = f.GetType().Name; f.Close(); },
                    f =>
                    {
                        // Checked before a valid number is entered: the refused 0 must not have
                        // created NewID in the file.
                        writtenBeforeGoodNumber = File.ReadAllText(h.PathOf("targets.gdb")).Contains("NewID");
                        Host.Find<EditStringControl>(f, "txtStartNumber").Text = "5";
                        Host.Find<Button>(f, "btnOK").PerformClick();
                    }))
                    Assert.Equal(0, h.Run("SELLANO.ucegenerateid", Settings("")));
                Assert.Contains("MessageBox", refusal);
                Assert.False(writtenBeforeGoodNumber);
                // Start 5 gives A_7_0005 for the first row.
                Assert.Equal("A_7_0005", Ids(h, "L1")[0]);
            }
        }
    }
}
