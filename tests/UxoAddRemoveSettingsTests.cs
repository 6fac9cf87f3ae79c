/*
 * Tests the UxoAddRemoveSettings GX both in batch and through its dialog, and checks that
 * UxoAddTarget opens that dialog first. Each test writes a survey database with Mag, Alt and Gps
 * channels and a targets database with a MASK-class channel. It passes every setting but the
 * target mask, then either adds the rest in batch or drives the dialog with Host.Drive, reading
 * controls and pressing buttons, and finally checks the session settings left behind.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Xunit;

namespace GXTests
{
    public class UxoAddRemoveSettingsTests
    {
        static Host WithDatabases()
        {
            var h = new Host();
            // The channels are written in the order Mag, Alt, Gps, while the dialog test expects
            // them listed as Alt,Gps,Mag.
            h.Write("survey.gdb",
@"XYZ X Y -
CHANNEL X double
CHANNEL Y double
CHANNEL Mag double
CHANNEL Alt double
CHANNEL Gps double
LINE L10
DATA 0 1
X Y Mag Alt Gps
0 0 1 2 3
");
            // Although Mask has class MASK, the dialog still opens with the target mask empty, and
            // the OK-error test relies on that.
            h.Write("targets.gdb",
@"CHANNEL Target_ID long
CHANNEL Mask double class=MASK
GROUP Targets class=TARGETS
DATA 0 1
Target_ID Mask
1 1
");
            return h;
        }

        /// <summary>Every setting the dialog needs but the target mask.</summary>
        static readonly string[] NoMask =
        {
            "--set", "UXDIGIT.SURVEY_GDB=survey.gdb", "--set", "UXDIGIT.CHAN1=Mag", "--set", "UXDIGIT.CHAN2=Gps",
            "--set", "UXDETECT.TARGET_GDB=targets.gdb", "--set", "UXDETECT.TARGET_GROUP=Targets"
        };

        /// <summary>
        /// Extra arguments follow the shared settings, whether they are --batch, --db or the
        /// missing mask.
        /// </summary>
        static string[] Args(params string[] more) { return NoMask.Concat(more).ToArray(); }

        [Fact]
        public void Batch_WritesTheChannelsFromTheSettings()
        {
            using (Host h = WithDatabases())
            {
                // The preset CHAN3=Old comes back empty after the batch run, while CHAN1 and CHAN2
                // keep their values.
                int code = h.Run("UXO.UxoAddRemoveSettings", Args("--batch", "--set", "UXDETECT.TARGET_MASK=Mask", "--set", "UXDIGIT.CHAN3=Old"));
                Assert.Equal(0, code);
                Assert.Equal("Mag", h.Setting("UXDIGIT", "CHAN1"));
                Assert.Equal("Mag_Target_ID", h.Setting("UXDIGIT", "TARGETIDCHAN"));
                Assert.Equal("Gps", h.Setting("UXDIGIT", "CHAN2"));
                Assert.Equal("", h.Setting("UXDIGIT", "CHAN3"));
            }
        }

        [Fact]
        public void Dialog_OpensWithTheFieldsAndListsLoaded()
        {
            using (Host h = WithDatabases())
            {
                string survey = null, anomalies = null, group = null, channels = null, groups = null, extras = null;
                // The single step reads every control and then clicks Cancel, so ShowDialog
                // returns. Without --batch the dialog is shown, and the exit code is not checked
                // here.
                using (Host.Drive(f =>
                {
                    survey = Host.Find<FileEditControl>(f, "feSurveyDatabase").strFilePath();
                    var cb = Host.Find<ComboBoxControl>(f, "cbAnomaliesChannel");
                    anomalies = cb.strGetName();
                    channels = string.Join(",", cb.Items.Cast<object>());
                    group = Host.Find<ComboBoxControl>(f, "cbTargetGroup").strGetName();
                    groups = string.Join(",", Host.Find<ComboBoxControl>(f, "cbTargetGroup").Items.Cast<object>());
                    extras = string.Join(",", Host.Find<CheckedListBox>(f, "clbAdditionalChannels").CheckedItems.Cast<object>());
                    Host.Find<ButtonControl>(f, "m_btnCancel").PerformClick();
                }))
                    h.Run("UXO.UxoAddRemoveSettings", Args("--db", "survey.gdb"));
                // The bare name survey.gdb comes back as a full path in the host folder.
                Assert.Equal(h.PathOf("survey.gdb"), survey);
                Assert.Equal("Mag", anomalies);
                // All three survey channels are offered, in name order, even though only Mag and
                // Gps were set.
                Assert.Equal("Alt,Gps,Mag", channels);
                Assert.Equal("Targets", group);
                Assert.Equal("Targets", groups);
                // Gps, set as CHAN2, is the only checked extra; Mag serves as the anomalies
                // channel instead.
                Assert.Equal("Gps", extras);
            }
        }

        [Fact]
        public void Dialog_EmptyRequiredField_StaysOpenWithTheError_ThenOKSaves()
        {
            using (Host h = WithDatabases())
            {
                string error = null;
                bool stayedOpen = false;
                // The first step presses OK with the mask empty. The second step, on a later tick,
                // finds the same form still visible with the error, sets the mask and presses OK
                // again.
                using (Host.Drive(
                    f => Host.Find<ButtonControl>(f, "m_btnOK").PerformClick(),
                    f =>
                    {
                        var mask = Host.Find<ComboBoxControl>(f, "cbTargetMask");
                        stayedOpen = f.Visible;
                        // The error is held by the ControlErrorProvider of BaseForm, which the
                        // dialog form is cast to.
                        error = ((BaseForm)f).ControlErrorProvider.GetError(mask);
                        mask.SetName("Mask");
                        Host.Find<ButtonControl>(f, "m_btnOK").PerformClick();
                    }))
                    Assert.Equal(0, h.Run("UXO.UxoAddRemoveSettings", Args("--db", "survey.gdb")));
                Assert.True(stayedOpen);
                Assert.Equal("A value is required.", error);
                // After the second OK, the mask, TARGETIDCHAN and the full survey path are saved
                // to the session.
                Assert.Equal("Mask", h.Setting("UXDETECT", "TARGET_MASK"));
                Assert.Equal("Mag_Target_ID", h.Setting("UXDIGIT", "TARGETIDCHAN"));
                Assert.Equal(h.PathOf("survey.gdb"), h.Setting("UXDIGIT", "SURVEY_GDB"));
            }
        }

        [Fact]
        public void AddTarget_WithIncompleteSettings_OpensTheSettingsDialogFirst()
        {
            using (Host h = WithDatabases())
            {
                string opened = null;
                // The mask is missing, so UxoAddTarget shows the settings dialog. The step records
                // the form's type, supplies the mask and presses OK, and the run then goes on.
                using (Host.Drive(f =>
                {
                    opened = f.GetType().Name;
                    Host.Find<ComboBoxControl>(f, "cbTargetMask").SetName("Mask");
                    Host.Find<ButtonControl>(f, "m_btnOK").PerformClick();
                }))
                    Assert.Equal(0, h.Run("UXO.UxoAddTarget", Args("--db", "survey.gdb")));
                Assert.Equal("UxoAddRemoveSettings", opened);
                Assert.Equal("Mask", h.Setting("UXDETECT", "TARGET_MASK"));
                // The output then names ucedigitprof.gx, showing that the run continued past the
                // dialog.
                Assert.Contains("GX: ucedigitprof.gx", h.Out);
            }
        }
    }
}
