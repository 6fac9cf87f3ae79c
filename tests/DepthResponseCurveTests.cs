using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GXTests
{
    public class DepthResponseCurveTests
    {
        // tests/data/EM61_DepthResponse.xls, made with Debian's python3-xlwt: sheets "60mm Mortar" (k = 1)
        // and "81mm Mortar" (k = 2); A1 "(m)", five gates "T1 (mV)" .. "T5 (mV)" in B1, D1, ..., row 2
        // headers; rows 3-6 depth d = 1..4, most k*1000/d³/g for gate g and least a quarter of it.
        static Host Workbook()
        {
            var h = new Host();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data/EM61_DepthResponse.xls"), h.PathOf("EM61_DepthResponse.xls"));
            return h;
        }

        static string[] Args(string gates, params string[] more)
        {
            return new[] { "INSTRUMENT=EM61", "GRAPHTYPE=4", "MUNITIONTYPE=60mm Mortar", "GATE=" + gates, "M_LOWERCOILHEIGHT=0.4",
                "MAPPREFIX=DR", "EXPORTIMAGE=1", "MINSENSORVALUE=T1 (mV):20;T2 (mV):5000;", "MAXSENSORVALUE=T1 (mV):100;T2 (mV):6000;" }
                .Concat(more).SelectMany(s => new[] { "--set", "DEPTHRESPONSECURVE." + s }).Concat(new[] { "--batch" }).ToArray();
        }

        [Fact]
        public void DepthResponse_Batch_MapsEachGateWithItsDepthRange()
        {
            using (Host h = Workbook())
            {
                Assert.Equal(0, h.Run("SELLANO.UceDepthResponseCurve", Args("T1 (mV)/T2 (mV)")));
                string map = File.ReadAllText(h.PathOf("DR_60mm Mortar_T1.map"));
                // Log axis from 3.90625 (least at 4) to 1000 (most at 1) over 159.4 mm from 10:
                // most at depth 2 (125) is at 10 + 159.4·log(125/3.90625)/log(1000/3.90625) = 109.625.
                Assert.Contains(",109.625 ", map);
                // Depths of 100 (least, between 1 and 2) and 20 (most, between 3 and 4): midpoints 1.5 and 3.5.
                Assert.Contains("GROUP MinDepth\nPOLYLINE 48.68842105263159,10 ", map);
                Assert.Contains("GROUP MaxDepth\nPOLYLINE 153.95157894736843,10 ", map);
                Assert.True(File.Exists(h.PathOf("DR_60mm Mortar_T2.png")));
                Assert.Contains("gate \"T2 (mV)\" are outside of the available data", h.Out);
                string log = File.ReadAllText(h.PathOf("Process.log"));
                string gate1 = log.Substring(log.IndexOf("DR_60mm Mortar_T1.map\""), log.IndexOf("DR_60mm Mortar_T2.map\"") - log.IndexOf("DR_60mm Mortar_T1.map\""));
                Assert.Contains("MinDepth\n", gate1.Replace("\r", ""));
                Assert.Contains("MinDepth: Not created", log.Substring(log.IndexOf("DR_60mm Mortar_T2.map\"")));
            }
        }

        // A single target's response is entered on a row of each of the workbook's gates.
        [Fact]
        public void DepthResponse_Batch_SingleTargetOnAGateOfTheWorkbook()
        {
            using (Host h = Workbook())
            {
                Assert.Equal(0, h.Run("SELLANO.UceDepthResponseCurve", Args("T5 (mV)", "GRAPHTYPE=3", "DEPTHVALUE=2.5", "UE1_RESPONSECHANNEL=T5 (mV):10;")));
                // Depth 2.5 below ground is 2.9 below the coil; x from depth 1 at 22.37 by 52.63 a metre;
                // y of 10 on the log axis from 0.78125 to 200: 10 + 159.4·log(12.8)/log(256).
                Assert.Contains("GROUP TargetPoints\nSYMBOL 122.37263157894736,83.285582709369308 ", File.ReadAllText(h.PathOf("DR_60mm Mortar_T5.map")));
            }
        }

        [Fact]
        public void DepthResponse_Batch_NoGateGivesItsMessage()
        {
            using (Host h = Workbook())
            {
                Assert.Equal(1, h.Run("SELLANO.UceDepthResponseCurve", Args("")));
                Assert.Contains("should be checked.", h.Err);
                Assert.False(File.Exists(h.PathOf("DR_60mm Mortar_T1.map")));
            }
        }
    }
}
