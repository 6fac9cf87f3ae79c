/*
 * Tests a chain of UXO processing tools against a small survey database with two lines and left
 * and right magnetometer channels. Each test writes the database into a Host, runs a tool by name
 * with settings passed as "--set GROUP.KEY=value" pairs, and checks four things: the exit code,
 * the text on Err, the channel values written back, and the settings the tool leaves for the next
 * tool in the chain. With --batch, invalid input ends with exit code 1 and a message. Without it,
 * a dialog is driven through Host.Drive callbacks, and the run still returns 0 after Cancel.
 * Several tests run the offset correction first, because later tools read the XL/YL/XR/YR channels
 * it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    /// <summary>The two-sensor chain: offsets, altitude, levelling, background, QAS, TVG, target list.</summary>
    public class UxoProcessingTests
    {
        // Line L10 runs east with each GPS position repeated (threshold correction), L20 runs north.
        const string Survey =
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL MagL double
CHANNEL MagR double
CHANNEL Alt double
CHANNEL Depth double
LINE L10 selected=1
DATA 0 1
X Y MagL MagR Alt Depth
0 0 10 12 1 5
0 0 11 12 1 5
2 0 12 13 1.2 5
2 0 20 18 1.5 5
4 0 13 14 1 5
4 0 12 13 1 5
6 0 11 13 1 5
6 0 10 12 1 5
LINE L20 selected=1
DATA 0 1
X Y MagL MagR Alt Depth
0 10 5 6 1 6
0 11 5 7 1 6
0 12 6 7 1 6
0 13 9 8 1 6
0 14 6 7 1 6
0 15 5 7 1 6
0 16 5 6 1 6
0 17 5 6 1 6
";

        /// <summary>
        /// Every test builds on a fresh Host holding only the survey, so the channels one test
        /// writes can't reach another.
        /// </summary>
        static Host WithSurvey()
        {
            var h = new Host();
            h.Write("survey.gdb", Survey);
            return h;
        }

        /// <summary>
        /// Builds the argument list for a dialog run; for example, Opt("G", "A=1") gives --db
        /// survey.gdb --set G.A=1, so each setting is qualified by the group the tool reads.
        /// </summary>
        static string[] Opt(string group, params string[] settings)
        {
            return new[] { "--db", "survey.gdb" }.Concat(settings.SelectMany(s => new[] { "--set", group + "." + s })).ToArray();
        }

        /// <summary>
        /// Same arguments as Opt with --batch in front, which makes the tool report errors through
        /// its exit code instead of on a form.
        /// </summary>
        static string[] Batch(string group, params string[] settings) { return new[] { "--batch" }.Concat(Opt(group, settings)).ToArray(); }

        /// <summary>
        /// Compares to six decimal places, since positions and gradients come out of floating-point
        /// arithmetic.
        /// </summary>
        static void Near(double expected, double actual) { Assert.Equal(expected, actual, 6); }

        /// <summary>Clicks OK; at the next tick reads the error shown on a control, then cancels.</summary>
        static Timer OkThenError(string control, Action<Form> set, Action<string> error)
        {
            // The first callback fills the form and clicks OK. The second runs once validation has
            // left the form open, reads the message on the named control and then cancels, so the
            // run ends without writing anything.
            return Host.Drive(
                f => { set(f); Host.Find<ButtonControl>(f, "m_btnOK").PerformClick(); },
                f =>
                {
                    // The lookup searches nested containers, and indexing [0] makes the test throw
                    // if the control name is wrong.
                    error(((BaseForm)f).ControlErrorProvider.GetError(f.Controls.Find(control, true)[0]));
                    Host.Find<ButtonControl>(f, "m_btnCancel").PerformClick();
                });
        }

        /// <summary>
        /// The output position channels plus a 0.1 sampling threshold; dropping the threshold
        /// (Take(4)) leaves the tool to estimate one.
        /// </summary>
        static readonly string[] Offsets = { "LEFT_X_CHANNEL=XL", "LEFT_Y_CHANNEL=YL", "RIGHT_X_CHANNEL=XR", "RIGHT_Y_CHANNEL=YR", "THRESHOLD=0.1" };

        [Fact]
        public void OffsetCorrection_SensorPositionsFromTheCorrectedTrack()
        {
            using (Host h = WithSurvey())
            {
                // On L10, X steps 0, 0, 2, 2, … and the threshold is 0.1, so every second fix
                // counts as a repeat to be interpolated.
                Assert.Equal(0, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets)));
                // Repeated fixes are spread between the kept ones; the last stays.
                Assert.Equal(new double[] { 0, 1, 2, 3, 4, 5, 6, 6 }, h.Values("survey.gdb", "L10", "XL").Select(v => Math.Round(v, 6)));
                // L10 runs east, so the sensors sit 0.75 m either side in Y: left at +0.75, right
                // at -0.75.
                Assert.All(h.Values("survey.gdb", "L10", "YL"), v => Near(0.75, v));
                Assert.All(h.Values("survey.gdb", "L10", "YR"), v => Near(-0.75, v));
                // L20 runs north, so the left sensor is 0.75 m to the west.
                Assert.All(h.Values("survey.gdb", "L20", "XL"), v => Near(-0.75, v));
                // The track channel X itself must keep its repeated fixes, and no backup channel
                // may be left behind.
                Assert.Equal(new double[] { 0, 0, 2, 2, 4, 4, 6, 6 }, h.Values("survey.gdb", "L10", "X"));
                Assert.DoesNotContain(h.Gdb("survey.gdb").Chans, c => c.Name.Contains("BackUp"));
                // The right-sensor X channel is handed on as a setting of the quasi-analytic
                // signal step.
                Assert.Equal("XR", h.Setting("UXQUASIANALYTIC", "RIGHTMAGX"));
            }
        }

        [Fact]
        public void OffsetCorrection_NoLineLongEnoughToEstimateTheThreshold_AsksForOne()
        {
            using (Host h = WithSurvey())
            {
                // Both lines have fewer than the 10 steps the estimate needs, so none is made.
                Assert.Equal(1, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets.Take(4).ToArray())));
                Assert.Contains("Sampling threshold", h.Err);
                // A refusal must create no output channel.
                Assert.Null(h.Gdb("survey.gdb").Find("XL", StandIn.GdbSymb.CHAN));
            }
        }

        [Fact]
        public void OffsetCorrection_LeftAndRightXTheSame_BatchAbortsWithTheError_DialogStaysOpen()
        {
            using (Host h = WithSurvey())
            {
                // RIGHT_X_CHANNEL is set a second time to XL, so it matches the left X channel.
                Assert.Equal(1, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets.Concat(new[] { "RIGHT_X_CHANNEL=XL" }).ToArray())));
                Assert.Contains("Left X and Right X channel names can not be the same.", h.Err);
                string error = null;
                // The same clash is set in the dialog; the error must show on the right X combo
                // box and the form must stay open.
                using (OkThenError("cmbRightXChannel", f => Host.Find<ComboBoxControl>(f, "cmbRightXChannel").SetName("XL"), e => error = e))
                    Assert.Equal(0, h.Run("UXO.UxoOffsetCorrection", Opt("UXOOFFSETMULT", Offsets)));
                Assert.Equal("Left X and Right X channel names can not be the same.", error);
                // Neither the batch run nor the cancelled dialog may have created XL.
                Assert.Null(h.Gdb("survey.gdb").Find("XL", StandIn.GdbSymb.CHAN));
            }
        }

        [Fact]
        public void OffsetCorrection_OutputIsTheXChannel_AbortsAndKeepsX()
        {
            using (Host h = WithSurvey())
            {
                // Naming the current X channel as an output must stop the run before the track is
                // overwritten.
                Assert.Equal(1, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets.Concat(new[] { "LEFT_X_CHANNEL=X" }).ToArray())));
                Assert.Contains("Output channels can not be the current X or Y channel.", h.Err);
                // X must still be the original track.
                Assert.Equal(new double[] { 0, 0, 2, 2, 4, 4, 6, 6 }, h.Values("survey.gdb", "L10", "X"));
            }
        }

        static readonly string[] Elevation =
        {
            "CHANNEL_TO_CORRECT_LEFT=MagL", "CHANNEL_TO_CORRECT_RIGHT=MagR", "OUTPUT_CHANNEL_NAME_LEFT=MagL_C",
            "OUTPUT_CHANNEL_NAME_RIGHT=MagR_C", "ALTITUDE_CHANNEL=Alt", "DEPTH_CHANNEL=Depth", "NEW_OBSERVATION_ALTITUDE=1"
        };

        [Fact]
        public void CorrectLineElevation_DrapesEachSensorToTheNewAltitude()
        {
            using (Host h = WithSurvey())
            {
                // NEW_OBSERVATION_ALTITUDE is 1, while Alt on L10 reaches 1.5 at the fourth
                // sample.
                Assert.Equal(0, h.Run("UXO.UxoCorrectLineElevation", Batch("UXO_CORRECT_LINE_ELEVATION", Elevation)));
                List<double> magL = h.Values("survey.gdb", "L10", "MagL"), outL = h.Values("survey.gdb", "L10", "MagL_C");
                // Where the sensor flew at the new altitude the field stays; 0.5 m too high, the
                // peak grows when brought down.
                Near(magL[0], outL[0]);
                // At the fourth sample Alt is 1.5, so the field is continued 0.5 m downward and
                // MagL_C must exceed 20 by more than 1.
                Assert.True(outL[3] > magL[3] + 1);
                // Alt on L20 is 1 throughout, so MagR_C must equal MagR once rounding noise is
                // removed.
                Assert.Equal(h.Values("survey.gdb", "L20", "MagR"), h.Values("survey.gdb", "L20", "MagR_C").Select(v => Math.Round(v, 9)));
                // The temporary topography channel must be deleted after the run.
                Assert.Null(h.Gdb("survey.gdb").Find("_TEMP_TOPO", StandIn.GdbSymb.CHAN));
                // Both outputs are passed on: the right one to sensor levelling, and both to
                // background removal as a comma-joined list.
                Assert.Equal("MagR_C", h.Setting("UXO_LEVEL_MAG_SENSORS", "RIGHT_SENSOR"));
                Assert.Equal("MagL_C,MagR_C", h.Setting("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS"));
            }
        }

        [Fact]
        public void CorrectLineElevation_OutputNamedAsInput_BatchAbortsWithTheError_DialogStaysOpen()
        {
            using (Host h = WithSurvey())
            {
                // The left output is given the name of the channel it corrects.
                Assert.Equal(1, h.Run("UXO.UxoCorrectLineElevation", Batch("UXO_CORRECT_LINE_ELEVATION", Elevation.Concat(new[] { "OUTPUT_CHANNEL_NAME_LEFT=MagL" }).ToArray())));
                Assert.Contains("Pick a name different from the channel to correct.", h.Err);
                string error = null;
                // The output (MagL) exists, so the dialog also asks to overwrite: the question is closed.
                using (Host.Drive(
                    f => { Host.Find<ComboBoxControl>(f, "m_cmbOutputChannelNameLeft").SetName("MagL"); Host.Find<ButtonControl>(f, "m_btnOK").PerformClick(); },
                    f => f.Close(),
                    f =>
                    {
                        // The third callback handles the form shown again after the overwrite
                        // question was closed.
                        error = ((BaseForm)f).ControlErrorProvider.GetError(Host.Find<ComboBoxControl>(f, "m_cmbOutputChannelNameLeft"));
                        Host.Find<ButtonControl>(f, "m_btnCancel").PerformClick();
                    }))
                    Assert.Equal(0, h.Run("UXO.UxoCorrectLineElevation", Opt("UXO_CORRECT_LINE_ELEVATION", Elevation)));
                // The dialog run returns 0 because it was cancelled, but the validation message
                // was still shown.
                Assert.Equal("Pick a name different from the channel to correct.", error);
            }
        }

        [Fact]
        public void LevelMagSensors_AddsTheMedianMeanOrConstantDifference()
        {
            using (Host h = WithSurvey())
            {
                // CONSTANT is only used by METHOD=2.
                string[] s = { "LEFT_SENSOR=MagL", "RIGHT_SENSOR=MagR", "OUTPUT_RIGHT_SENSOR=MagR_Lev", "CONSTANT=0.5" };
                // L20 left - right: -1 -2 -1 1 -1 -2 -1 -1: median -1, mean -1.
                // L10: -2 -1 -1 2 -1 -1 -2 -2: median -1, mean -1.
                Assert.Equal(0, h.Run("UXO.UxoLevelMagSensors", Batch("UXO_LEVEL_MAG_SENSORS", s.Concat(new[] { "METHOD=0" }).ToArray())));
                // METHOD=0 adds the median difference, -1, to MagR; for example, on L20 the right
                // sensor's 6 7 7 8 7 7 6 6 becomes 5 6 6 7 6 6 5 5.
                Assert.Equal(new double[] { 5, 6, 6, 7, 6, 6, 5, 5 }, h.Values("survey.gdb", "L20", "MagR_Lev"));
                // The survey is written again with L20's fourth MagR set to 2, so the differences
                // become -1 -2 -1 7 -1 -2 -1 -1. The median is still -1, but the mean is -2/8 =
                // -0.25.
                h.Write("survey.gdb", Survey.Replace("0 13 9 8", "0 13 9 2"));
                Assert.Equal(0, h.Run("UXO.UxoLevelMagSensors", Batch("UXO_LEVEL_MAG_SENSORS", s.Concat(new[] { "METHOD=1" }).ToArray())));
                // METHOD=1 adds the mean, -0.25: 6 becomes 5.75 and the outlier 2 becomes 1.75.
                Assert.Equal(new double[] { 5.75, 6.75, 6.75, 1.75, 6.75, 6.75, 5.75, 5.75 }, h.Values("survey.gdb", "L20", "MagR_Lev"));
                Assert.Equal(0, h.Run("UXO.UxoLevelMagSensors", Batch("UXO_LEVEL_MAG_SENSORS", s.Concat(new[] { "METHOD=2" }).ToArray())));
                // METHOD=2 adds CONSTANT, 0.5, to L10's MagR: 12 becomes 12.5 and 18 becomes 18.5.
                Assert.Equal(new double[] { 12.5, 12.5, 13.5, 18.5, 14.5, 13.5, 13.5, 12.5 }, h.Values("survey.gdb", "L10", "MagR_Lev"));
                // The levelled right channel is passed to the quasi-analytic signal step.
                Assert.Equal("MagR_Lev", h.Setting("UXQUASIANALYTIC", "RIGHTMAGCHANNEL"));
            }
        }

        [Fact]
        public void LevelMagSensors_LeftSameAsRight_BatchAbortsWithTheError_DialogStaysOpen()
        {
            using (Host h = WithSurvey())
            {
                // Left and right sensor are both MagL.
                Assert.Equal(1, h.Run("UXO.UxoLevelMagSensors", Batch("UXO_LEVEL_MAG_SENSORS", "LEFT_SENSOR=MagL", "RIGHT_SENSOR=MagL", "OUTPUT_RIGHT_SENSOR=MagR_Lev")));
                Assert.Contains("The same channel name was chosen", h.Err);
                string error = null;
                using (OkThenError("m_cmbRightSensor", f => Host.Find<ComboBoxControl>(f, "m_cmbRightSensor").SetName("MagL"), e => error = e))
                    Assert.Equal(0, h.Run("UXO.UxoLevelMagSensors", Opt("UXO_LEVEL_MAG_SENSORS", "LEFT_SENSOR=MagL", "RIGHT_SENSOR=MagR", "OUTPUT_RIGHT_SENSOR=MagR_Lev")));
                // StartsWith is used because the dialog message may carry more text after the
                // shared prefix.
                Assert.StartsWith("The same channel name was chosen", error);
            }
        }

        [Fact]
        public void RemoveBackground_ResidualIsInputLessTheRollingMedianOfTheDespikedInput()
        {
            using (Host h = WithSurvey())
            {
                Assert.Equal(0, h.Run("UXO.UxoRemoveBackground", Batch("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS=MagL,MagR", "TOLERANCE=1.5")));
                // L10 MagL 10 11 12 20 13 12 11 10: median 12 of all (width 50); values further than
                // 1.5 from it (10, 20, 10) become 12; the rolling median (width 400) of that is 12.
                Assert.Equal(new double[] { -2, -1, 0, 8, 1, 0, -1, -2 }, h.Values("survey.gdb", "L10", "MagL_resid"));
                // The intermediate filtered channels must be removed after the run.
                Assert.DoesNotContain(h.Gdb("survey.gdb").Chans, c => c.Name.EndsWith("_NLFILT"));
                // The right residual channel is passed on to the TVG conversion.
                Assert.Equal("MagR_resid", h.Setting("UXO_CONVERT_TVG", "RIGHTMAGCHANNEL"));
            }
        }

        [Fact]
        public void RemoveBackgroundMag_WithoutAWavelength_EstimatesOneAndSubtractsTheFilteredInput()
        {
            using (Host h = WithSurvey())
            {
                // No wavelength setting is given, so the tool has to pick one before filtering.
                Assert.Equal(0, h.Run("UXO.UxoRemoveBackgroundMag", Batch("UXO_REMOVE_BACKGROUND_MAG", "INPUT_CHANNEL=MagL", "OUTPUT_CHANNEL=MagL_Lev", "METHOD=Non-Linear")));
                List<double> lev = h.Values("survey.gdb", "L20", "MagL_Lev");
                // L20 MagL is 5 5 6 9 6 5 5 5; residuals of 0 at the first sample and 3 at the
                // peak mean the filtered background there is 5 and 6.
                Assert.Equal(0, lev[0]);
                Assert.Equal(3, lev[3]);
                // The temporary filtered channel must not be left behind.
                Assert.Null(h.Gdb("survey.gdb").Find("_MagL_filtered", StandIn.GdbSymb.CHAN));
            }
        }

        [Fact]
        public void QuasiAnalyticSignal_MidpointGradientsAndSignal()
        {
            using (Host h = WithSurvey())
            {
                // The offset correction runs first so that XL/YL/XR/YR exist; the quasi-analytic
                // signal step reads them through the settings it leaves.
                Assert.Equal(0, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets)));
                Assert.Equal(0, h.Run("UXO.UxoQuasiAnalyticSignal", Batch("UXQUASIANALYTIC", "LEFTMAGCHANNEL=MagL", "RIGHTMAGCHANNEL=MagR")));
                Func<string, List<double>> v = c => h.Values("survey.gdb", "L20", c);
                // On L20, XL is -0.75 and XR is +0.75, so the midpoint X is 0 and the midpoint Y
                // is the track Y (13 at the peak).
                Assert.All(v("X_midpoint"), x => Near(0, x));
                Near(13, v("Y_midpoint")[3]);
                // The midpoint field is the mean of the two sensors, for example (5 + 6) / 2 = 5.5
                // and (9 + 8) / 2 = 8.5.
                Assert.Equal(new[] { 5.5, 6, 6.5, 8.5, 6.5, 6, 5.5, 5.5 }, v("Mag_MidPoint"));
                // Across the line: (left - right) / 1.5 m.
                Near(-2 / 1.5, v("Mag_dy")[1]);
                // The signal must be the length of the (dx, dy, dz) gradient vector at every
                // sample.
                for (int i = 0; i < 8; i++)
                    Near(Math.Sqrt(v("Mag_dx")[i] * v("Mag_dx")[i] + v("Mag_dy")[i] * v("Mag_dy")[i] + v("Mag_dz")[i] * v("Mag_dz")[i]), v("Mag_QAS")[i]);
                // The vertical gradient must be large at the L20 peak.
                Assert.True(v("Mag_dz")[3] > 1);
                // The signal channel is passed on as the channel to pick anomalies from.
                Assert.Equal("Mag_QAS", h.Setting("UCEANOMPICK", "CHANNELTOPICKANOMALIES"));
            }
        }

        [Fact]
        public void ConvertTVGDatabase_EachLineBecomesALeftAndARightLine_RepeatedChannelAborts()
        {
            using (Host h = WithSurvey())
            {
                Assert.Equal(0, h.Run("UXO.UxoOffsetCorrection", Batch("UXOOFFSETMULT", Offsets)));
                // Each survey line L is expected to become L.1, holding the left sensor's position
                // and Mag, and L.2, holding the right sensor's; channels listed in
                // ADDITIONAL_CHANNELS go to both.
                Assert.Equal(0, h.Run("UXO.UxoConvertTVGDatabase", Batch("UXO_CONVERT_TVG", "SURVEY_GDB=survey.gdb", "LINES=All", "OUTPUT_GDB=tvg.gdb",
                    "LEFTMAGX=XL", "LEFTMAGY=YL", "RIGHTMAGX=XR", "RIGHTMAGY=YR", "LEFTMAGCHANNEL=MagL", "RIGHTMAGCHANNEL=MagR", "ADDITIONAL_CHANNELS=Alt")));
                Assert.Equal(h.Values("survey.gdb", "L20", "MagR"), h.Values("tvg.gdb", "L20.2", "Mag"));
                Assert.Equal(h.Values("survey.gdb", "L20", "XL"), h.Values("tvg.gdb", "L20.1", "X"));
                Assert.Equal(h.Values("survey.gdb", "L10", "YR"), h.Values("tvg.gdb", "L10.2", "Y"));
                Assert.Equal(h.Values("survey.gdb", "L10", "Alt"), h.Values("tvg.gdb", "L10.2", "Alt"));
                Assert.Equal(h.Values("survey.gdb", "L10", "MagL"), h.Values("tvg.gdb", "L10.1", "Mag"));
                // Only RIGHTMAGCHANNEL is given. With the earlier settings kept, MagL then appears
                // as both the left and the right channel, and the run must fail.
                Assert.Equal(1, h.Run("UXO.UxoConvertTVGDatabase", Batch("UXO_CONVERT_TVG", "RIGHTMAGCHANNEL=MagL")));
                Assert.Contains("There are some duplicates in the input channels.", h.Err);
            }
        }

        /// <summary>
        /// Target 2 has a dummy Mask, so it is the one row the refresh must leave unset.
        /// </summary>
        const string Targets =
@"CHANNEL Target_ID long
CHANNEL Mask double class=MASK
GROUP Targets class=TARGETS
DATA 0 1
Target_ID Mask
1 1
2 *
3 1
";

        /// <summary>
        /// CHAN1 and CHAN2 both name MagL, so the refresh has to cope with a channel listed twice.
        /// </summary>
        static readonly string[] TargetSettings =
        {
            "--set", "UXDIGIT.SURVEY_GDB=survey.gdb", "--set", "UXDIGIT.CHAN1=MagL", "--set", "UXDIGIT.CHAN2=MagL", "--set", "UXDIGIT.CHAN3=Alt",
            "--set", "UXDETECT.TARGET_GDB=targets.gdb", "--set", "UXDETECT.TARGET_GROUP=Targets", "--set", "UXDETECT.TARGET_MASK=Mask"
        };

        [Fact]
        public void RefreshTargetList_CopiesTheCheckedChannelsIntoTheUnmaskedTargetRows()
        {
            using (var h = new Host())
            {
                // In the survey, MagL_Target_ID ties the row with MagL 20 and Alt 1.5 to target 1,
                // and the row with MagL 13 and Alt 1 to target 3.
                h.Write("survey.gdb", "CHANNEL MagL double\nCHANNEL Alt double\nCHANNEL MagL_Target_ID long\nLINE L10\nDATA 0 1\n" +
                    "MagL Alt MagL_Target_ID\n10 1 *\n20 1.5 1\n12 2 2\n13 1 3\n");
                h.Write("targets.gdb", Targets);
                string[] args = TargetSettings.Concat(new[] { "--batch", "--db", "survey.gdb" }).ToArray();
                // MagL does not end in "Target_ID", so it is refused as an ID channel.
                Assert.Equal(1, h.Run("UXO.UxoRefreshTargetList", args.Concat(new[] { "--set", "UXDIGIT.TARGETIDCHAN=MagL" }).ToArray()));
                Assert.Contains("Name should end with \"Target_ID\"", h.Err);
                Assert.Equal(0, h.Run("UXO.UxoRefreshTargetList", args.Concat(new[] { "--set", "UXDIGIT.TARGETIDCHAN=MagL_Target_ID" }).ToArray()));
                // Targets 1 and 3 take their rows' values; masked target 2 keeps the dummy.
                Assert.Equal(new double[] { 20, CSYSDummy, 13 }, h.Values("targets.gdb", "Targets", "MagL"));
                Assert.Equal(new double[] { 1.5, CSYSDummy, 1 }, h.Values("targets.gdb", "Targets", "Alt"));
            }
        }

        /// <summary>
        /// The value these tests expect in target rows that were not filled.
        /// </summary>
        const double CSYSDummy = -1e32;

        [Fact]
        public void RefreshTargetList_Dialog_AnotherSurveyDatabase_SelectsItsSavedIDChannel()
        {
            using (var h = new Host())
            {
                string gdb = "CHANNEL MagL double\nCHANNEL MagL_Target_ID long\nLINE L10\nDATA 0 1\nMagL MagL_Target_ID\n10 1\n";
                h.Write("survey.gdb", gdb);
                h.Write("survey2.gdb", gdb);
                h.Write("targets.gdb", Targets);
                string id = null;
                using (Host.Drive(f =>
                {
                    // Switching to another survey database must reload the ID channel list and
                    // select that database's saved channel.
                    Host.Find<FileEditControl>(f, "feSurveyDatabase").SetFilePath(h.PathOf("survey2.gdb"));
                    id = Host.Find<ComboBoxControl>(f, "cmbTargetIDChannel").strGetName();
                    Host.Find<ButtonControl>(f, "m_btnOK").PerformClick();
                }))
                    Assert.Equal(0, h.Run("UXO.UxoRefreshTargetList", TargetSettings.Concat(new[] { "--db", "survey.gdb", "--set", "UXDIGIT.TARGETIDCHAN=MagL_Target_ID" }).ToArray()));
                Assert.Equal("MagL_Target_ID", id);
                // survey.gdb and survey2.gdb hold the same single row for target 1, so only target
                // 1 gets a value (MagL 10); targets 2 and 3 keep the dummy.
                Assert.Equal(new double[] { 10, CSYSDummy, CSYSDummy }, h.Values("targets.gdb", "Targets", "MagL"));
            }
        }

        [Fact]
        public void ModelTargetsXYChannelsDlg_TheFourChannelsMustDiffer()
        {
            string error = null;
            DialogResult result;
            using (var dlg = new Ixritra.GX.CS.UXO.UxoModelTargetsXYChannelsDlg())
            {
                // The right X is set to the left X, so the first OK must fail validation.
                dlg.SetChannels(new[] { "XL", "YL", "XR", "YR" });
                dlg.LeftXChannel = "XL";
                dlg.LeftYChannel = "YL";
                dlg.RightXChannel = "XL";
                dlg.RightYChannel = "YR";
                using (Host.Drive(
                    f => Host.Find<ButtonControl>(f, "m_btnOK").PerformClick(),
                    f =>
                    {
                        // The second callback reads the error, sets a distinct right X and clicks
                        // OK again, which should let the dialog close with OK.
                        error = ((BaseForm)f).ControlErrorProvider.GetError(f.Controls.Find("cbRightMagSensorChannelXSelector", true)[0]);
                        ((Ixritra.GX.CS.UXO.UxoModelTargetsXYChannelsDlg)f).RightXChannel = "XR";
                        Host.Find<ButtonControl>(f, "m_btnOK").PerformClick();
                    }))
                    result = dlg.ShowDialog();
                Assert.Equal("XR", dlg.RightXChannel);
            }
            Assert.Equal("Value cannot be the same as left mag sensor X", error);
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
