/*
 * A dialog that copies values from chosen survey-database channels into one group of a target
 * database, matching rows where the survey's target ID equals the target's Target_ID value. Run
 * calls InitializeForm to fill the file paths from stored settings and the current database, shows
 * the dialog only when interactive, and then calls Execute. Changing either file path reloads that
 * database's combos and lists, and the ID-channel combo rebuilds the checked channel list. The
 * listChannels dictionary and the two INI parameter groups carry the user's choices between these
 * handlers and across runs.
 */
namespace Ixritra.GX.CS.UXO
{
    using Ixritra.Desktop.GXNet;
    using Ixritra.GX.Controls;
    using Ixritra.GX.Controls.Helpers;
    using GeoEngine.Core.GXNet;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    public class UxoRefreshTargetList : BaseForm
    {
        private IContainer components;
        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private GroupBox groupBoxTargetDatabase;
        private LabelControl labelControlTargetMask;
        private ComboBoxControl cbTargetMask;
        private LabelControl labelControlTargetGroup;
        private ComboBoxControl cbTargetGroup;
        private LabelControl labelControlTargetDatabaseName;
        private FileEditControl feTargetDatabase;
        private GroupBox groupBoxSurveyDatabase;
        private LabelControl labelControlAdditionalChannels;
        private LabelControl labelControlAnomaliesChannel;
        private ComboBoxControl cmbTargetIDChannel;
        private LabelControl labelControlSurveyDatabaseName;
        private FileEditControl feSurveyDatabase;
        private CheckedListBox clbAdditionalChannels;
        private Label labelHint;
        /// <summary>
        /// Both INI components hold named string parameters under their own group, and GroupName is
        /// also used directly with CSYS calls for the numbered CHAN entries.
        /// </summary>
        private INI iniTarget;
        private INI iniSurvey;
        /// <summary>
        /// Maps each survey channel name, except the X and Y channels, to its checked state, so a
        /// check survives when the checked list is cleared and rebuilt.
        /// </summary>
        private Dictionary<string, bool> listChannels = new Dictionary<string, bool>();

        public UxoRefreshTargetList()
        {
            this.InitializeComponent();
            base.TranslateControls();
        }

        /// <summary>
        /// Passes iGeo unchanged to BaseForm; like the default constructor it builds the controls
        /// before translating their texts.
        /// </summary>
        public UxoRefreshTargetList(int iGeo) : base(iGeo)
        {
            this.InitializeComponent();
            base.TranslateControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Chooses the starting survey and target paths, fills the controls from the stored
        /// settings, and re-checks the channels saved as CHAN2, CHAN3 and onward.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();
            string currentName = string.Empty;
            string surveyPath = string.Empty;
            string targetPath = string.Empty;
            CEDB current = null;
            try
            {
                // These stored paths are only defaults; the current database may replace the
                // survey path below.
                surveyPath = this.feSurveyDatabase.GetParam(this.iniSurvey.GroupName, "SURVEY_GDB");
                targetPath = this.feTargetDatabase.GetParam(this.iniTarget.GroupName, "TARGET_GDB");
                // The open current database becomes the survey unless it is the same file as the
                // stored target. For example, if the current database is the stored target, the
                // stored survey path is kept; if it is any other file, or no target is stored, the
                // current database is used.
                if (CEDB.iHaveCurrent() == 1)
                {
                    current = CEDB.Current();
                    current.IGetName(ref currentName);
                    // DirectoryInfo is used only to get a normalized FullName, so two spellings of
                    // one path compare equal, ignoring case.
                    DirectoryInfo currentInfo = new DirectoryInfo(currentName);
                    DirectoryInfo targetInfo = null;
                    if (!string.IsNullOrWhiteSpace(targetPath))
                    {
                        targetInfo = new DirectoryInfo(targetPath);
                    }
                    if ((targetInfo == null) || !currentInfo.FullName.Equals(targetInfo.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        surveyPath = currentName;
                    }
                }
                // A path is set only if the file exists, so a stale stored path leaves the control
                // empty; setting it triggers the TextChanged handler that loads the channel lists.
                if (!string.IsNullOrWhiteSpace(surveyPath) && File.Exists(surveyPath))
                {
                    this.feSurveyDatabase.SetFilePath(surveyPath);
                }
                if (!string.IsNullOrWhiteSpace(targetPath) && File.Exists(targetPath))
                {
                    this.feTargetDatabase.SetFilePath(targetPath);
                }
                this.iniSurvey.RefreshControl(this.cmbTargetIDChannel);
                // Starts at CHAN2 because Execute writes the ID channel's base name to CHAN1 and
                // the checked channels from CHAN2 upward.
                int channelIndex = 2;
                // Reads entries until the first missing one; a stored name not present in the list
                // is skipped without error, and listChannels is updated so the check survives a
                // later rebuild.
                while (CSYS.iExistString(this.iniSurvey.GroupName, string.Format("CHAN{0}", channelIndex)) != 0)
                {
                    string channelName = "";
                    CSYS.GtString(this.iniSurvey.GroupName, string.Format("CHAN{0}", channelIndex), ref channelName);
                    for (int i = 0; i < this.clbAdditionalChannels.Items.Count; i++)
                    {
                        if (this.clbAdditionalChannels.Items[i].ToString().Equals(channelName, StringComparison.OrdinalIgnoreCase))
                        {
                            this.clbAdditionalChannels.SetItemChecked(i, true);
                            this.listChannels[this.clbAdditionalChannels.Items[i].ToString()] = true;
                            break;
                        }
                    }
                    channelIndex++;
                }
            }
            finally
            {
                // Only the handle obtained from CEDB.Current is disposed here.
                if (current != null)
                {
                    current.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the base checks first and adds this dialog's own checks only when those pass,
        /// appending each message to strINIError.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValid = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bValid = false;
            }
            if (bValid)
            {
                // At least one channel must be checked, because Execute copies only the checked
                // channels.
                if (this.clbAdditionalChannels.CheckedItems.Count <= 0)
                {
                    bValid = false;
                    string message = "At least one channel must be selected.";
                    if (bUseErrorProvider)
                    {
                        base.ControlErrorProvider.SetError(this.clbAdditionalChannels, message);
                    }
                    strINIError = strINIError + message + "\n";
                }
                string strName = this.cmbTargetIDChannel.strGetName();
                // The ID channel name must end with "_Target_ID", ignoring case: "Mag_target_id"
                // passes, while "MagTarget_ID" fails because the underscore is missing.
                if (!strName.EndsWith("_Target_ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    bValid = false;
                    string nameMessage = "Name should end with \"Target_ID\".\r\nRefer to help for more information.";
                    if (bUseErrorProvider)
                    {
                        base.ControlErrorProvider.SetError(this.cmbTargetIDChannel, nameMessage);
                    }
                    strINIError = strINIError + this.cmbTargetIDChannel.FormatINIErrorString(nameMessage);
                }
            }
            return bValid;
        }

        /// <summary>
        /// Entry point: shows the dialog only in interactive mode, then runs Execute unless the
        /// user cancelled.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            // Starts as OK so that in non-interactive mode, where no dialog is shown, Execute
            // still runs using the stored settings.
            DialogResult cancel = DialogResult.OK;
            try
            {
                this.InitializeForm();
                if (CSYS.iInteractive() != 0)
                {
                    cancel = base.ShowDialog();
                }
            }
            catch (ApplicationException exception)
            {
                // An ApplicationException with an empty message is treated as a silent cancel; one
                // with a message aborts with that text.
                if (exception.Message.Length > 0)
                {
                    CSYS.Abort(exception.Message);
                }
                else
                {
                    cancel = DialogResult.Cancel;
                }
            }
            catch (Exception exception2)
            {
                CSYS.Abort(base.CreateGXFailureMessage(exception2.Message));
            }
            // Failures from Execute abort with their message; an exception with an empty message
            // ends the run without a report.
            if (cancel == DialogResult.OK)
            {
                try
                {
                    this.Execute();
                }
                catch (Exception exception3)
                {
                    if (exception3.Message.Length > 0)
                    {
                        CSYS.Abort(exception3.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Validates again, because in non-interactive mode the OK handler never ran, then saves
        /// the settings and copies the checked channels into the target group.
        /// </summary>
        private void Execute()
        {
            string errString = string.Empty;
            if (!this.bValidateDialog(ref errString, false))
            {
                CSYS.Abort(errString);
            }
            string filePath = string.Empty;
            string targetPath = string.Empty;
            this.feSurveyDatabase.GetFilePath(ref filePath);
            this.feTargetDatabase.GetFilePath(ref targetPath);
            string param = string.Empty;
            // CHAN1 receives the ID channel's name without its suffix: "Mag_Target_ID" is stored
            // as "Mag".
            param = this.cmbTargetIDChannel.strGetName().Replace("_Target_ID", "");
            CSYS.SetString(this.iniSurvey.GroupName, "CHAN1", param);
            int iChan = 2;
            // Each checked channel is written to consecutive CHAN entries from CHAN2, in the
            // list's checked order.
            foreach (object checkedItem in this.clbAdditionalChannels.CheckedItems)
            {
                CSYS.SetString(this.iniSurvey.GroupName, string.Format("CHAN{0}", iChan), checkedItem.ToString());
                iChan++;
            }
            // Any CHAN entries left from an earlier run with more channels are overwritten with
            // empty text until an index with no entry is reached.
            while (true)
            {
                CSYS.GtString(this.iniSurvey.GroupName, string.Format("CHAN{0}", iChan), ref param);
                if (CSYS.iExistString(this.iniSurvey.GroupName, string.Format("CHAN{0}", iChan)) == 0)
                {
                    break;
                }
                CSYS.SetString(this.iniSurvey.GroupName, string.Format("CHAN{0}", iChan), string.Empty);
                iChan++;
            }
            // Settings are saved before the copy starts, so they persist even if the copy then
            // fails.
            this.feSurveyDatabase.SetParam(this.iniSurvey.GroupName, "SURVEY_GDB", filePath);
            this.cbTargetGroup.SetParam(this.iniTarget.GroupName, "TARGET_GROUP", this.cbTargetGroup.strGetName());
            this.cbTargetMask.SetParam(this.iniTarget.GroupName, "TARGET_MASK", this.cbTargetMask.strGetName());
            this.feTargetDatabase.SetParam(this.iniTarget.GroupName, "TARGET_GDB", targetPath);
            CEDB surveyEdb = null;
            CDB surveyDb = null;
            CEDB targetEdb = null;
            CDB targetDb = null;
            CVV targetIds = null;
            CVV surveyIds = null;
            int selection = -1;
            try
            {
                CSYS.ProgName("Copying channel data", 1);
                CSYS.Progress(1);
                surveyEdb = CEDB.Load(this.feSurveyDatabase.strFilePath());
                surveyDb = surveyEdb.Lock();
                targetEdb = CEDB.Load(this.feTargetDatabase.strFilePath());
                targetDb = targetEdb.Lock();
                // The survey selection is saved so the finally block can restore it.
                selection = surveyDb.GetSelect();
                string strName = this.cmbTargetIDChannel.strGetName();
                int surveyIdChannel = surveyDb.FindChan(strName);
                int targetGroup = targetDb.FindSymb(this.cbTargetGroup.strGetName(), 1);
                // The target group must hold a channel literally named "Target_ID"; its values are
                // the keys matched against the survey IDs.
                int targetIdChannel = targetDb.FindChan("Target_ID");
                surveyDb.LockSymb(surveyIdChannel, 0, -1);
                targetDb.LockSymb(targetGroup, 0, -1);
                targetDb.LockSymb(targetIdChannel, 0, -1);
                surveyIds = CVV.Create(0, 0);
                targetIds = CVV.Create(0, 0);
                // targetIds holds one ID per row of the target group, and its row positions are
                // the destination indexes used below.
                targetDb.GetChanVV(targetGroup, targetIdChannel, targetIds);
                // With a mask channel chosen, its values are stretched to the ID list's length and
                // fiducial, then applied to targetIds so that row-for-row masking affects which
                // rows can be matched.
                if (!string.IsNullOrWhiteSpace(this.cbTargetMask.strGetName()))
                {
                    int maskChannel = targetDb.FindChan(this.cbTargetMask.strGetName());
                    targetDb.LockSymb(maskChannel, 0, -1);
                    using (CVV maskValues = CVV.Create(0, 0))
                    {
                        targetDb.GetChanVV(targetGroup, maskChannel, maskValues);
                        maskValues.SetLen(targetIds.iLength());
                        maskValues.ReFidVV(targetIds);
                        targetIds.Mask(maskValues);
                    }
                    targetDb.UnLockSymb(maskChannel);
                }
                HashSet<string> createdChannels = new HashSet<string>();
                int lineCount = 0;
                // Walks the selected survey lines and stops early if the target group symbol is
                // not valid.
                for (int line = surveyDb.FirstSelLine(); (surveyDb.iIsLineValid(line) == 1) && (targetDb.iIsLineValid(targetGroup) == 1); line = surveyDb.NextSelLine(line))
                {
                    surveyDb.LockSymb(line, 0, -1);
                    surveyDb.GetChanVV(line, surveyIdChannel, surveyIds);
                    lineCount++;
                    // rowMap links a survey row to the first target row with the same ID. For
                    // example, survey IDs [7, 3] against target IDs [3, 5, 7] give {0→2, 1→0}. A
                    // survey ID with no match is left out; this is a linear scan, so the cost
                    // grows with survey rows times target rows.
                    Dictionary<int, int> rowMap = new Dictionary<int, int>();
                    for (int row = 0; row < surveyIds.iLength(); row++)
                    {
                        int id = surveyIds.iGetInt(row);
                        // Rows holding this exact value are skipped and never matched.
                        if (id != -2147483647)
                        {
                            for (int targetRow = 0; targetRow < targetIds.iLength(); targetRow++)
                            {
                                if (id == targetIds.iGetInt(targetRow))
                                {
                                    rowMap[row] = targetRow;
                                    break;
                                }
                            }
                        }
                    }
                    int channelCount = 0;
                    foreach (string channelName in this.clbAdditionalChannels.CheckedItems)
                    {
                        channelCount++;
                        int surveyChannel = surveyDb.FindChan(channelName);
                        // A checked channel missing from this survey line's database is reported
                        // and skipped, and no progress update is made for it.
                        if (surveyDb.iIsChanValid(surveyChannel) != 1)
                        {
                            CSYS.DisplayMessage("Update Data Channels in Target Database", "Channel " + channelName + " does not exist in the survey database, skipping.");
                        }
                        else
                        {
                            surveyDb.LockSymb(surveyChannel, 0, -1);
                            int targetChannel = targetDb.FindChan(channelName);
                            // A missing target channel is created with the survey channel's type,
                            // decimals, format, width and unit, its class set to the group name,
                            // and it is associated with the group; its name is recorded so it can
                            // be loaded after unlocking.
                            if (targetDb.iIsChanValid(targetChannel) != 1)
                            {
                                targetChannel = targetDb.CreateSymb(channelName, 2, 0, surveyDb.iGetChanType(surveyChannel));
                                targetDb.LockSymb(targetChannel, 1, -1);
                                targetDb.SetChanClass(targetChannel, this.cbTargetGroup.strGetName());
                                targetDb.SetChanDecimal(targetChannel, surveyDb.iGetChanDecimal(surveyChannel));
                                targetDb.SetChanFormat(targetChannel, surveyDb.iGetChanFormat(surveyChannel));
                                targetDb.SetChanWidth(targetChannel, surveyDb.iGetChanWidth(surveyChannel));
                                string unit = "";
                                surveyDb.IGetChanUnit(surveyChannel, ref unit);
                                targetDb.SetChanUnit(targetChannel, unit);
                                targetDb.Associate(targetGroup, targetChannel);
                                createdChannels.Add(channelName);
                            }
                            else
                            {
                                targetDb.LockSymb(targetChannel, 1, -1);
                            }
                            // With no matched rows the target channel is left untouched.
                            if (rowMap.Count > 0)
                            {
                                // Both buffers take their element type from the survey channel
                                // through GetSimpleType.
                                using (CVV sourceValues = CVV.Create(this.GetSimpleType(surveyDb.iGetChanType(surveyChannel)), 0))
                                {
                                    using (CVV destinationValues = CVV.Create(this.GetSimpleType(surveyDb.iGetChanType(surveyChannel)), 0))
                                    {
                                        surveyDb.GetChanVV(line, surveyChannel, sourceValues);
                                        targetDb.GetChanVV(targetGroup, targetChannel, destinationValues);
                                        // An empty target channel, for example one just created,
                                        // is sized and fiducial-aligned to the ID list so matched
                                        // row indexes are in range.
                                        if (destinationValues.iLength() == 0)
                                        {
                                            destinationValues.SetLen(targetIds.iLength());
                                            destinationValues.ReFidVV(targetIds);
                                        }
                                        // Values move as text, one matched row at a time; target
                                        // rows without a match keep their existing values, and if
                                        // two survey rows share an ID the later one wins.
                                        foreach (KeyValuePair<int, int> pair in rowMap)
                                        {
                                            string value = "";
                                            sourceValues.IGetString(pair.Key, ref value);
                                            destinationValues.SetString(pair.Value, value);
                                        }
                                        targetDb.PutChanVV(targetGroup, targetChannel, destinationValues);
                                    }
                                }
                            }
                            targetDb.UnLockSymb(targetChannel);
                            surveyDb.UnLockSymb(surveyChannel);
                            CSYS.ProgUpdateL((lineCount * this.clbAdditionalChannels.CheckedItems.Count) + channelCount, surveyDb.iCountSelLines() * this.clbAdditionalChannels.CheckedItems.Count);
                        }
                    }
                    surveyDb.UnLockSymb(line);
                }
                targetDb.UnLockSymb(targetIdChannel);
                targetDb.UnLockSymb(targetGroup);
                surveyDb.UnLockSymb(surveyIdChannel);
                // The target is unlocked before loading created channels, and targetDb is cleared
                // so the finally block does not unlock it a second time.
                targetEdb.UnLock();
                targetDb = null;
                foreach (string createdChannel in createdChannels)
                {
                    targetEdb.LoadChan(createdChannel);
                }
                CSYS.Progress(0);
            }
            finally
            {
                // On the error path, all locks are released, and the survey selection is restored
                // only if it was read.
                if (targetDb != null)
                {
                    targetDb.UnLockAllSymb();
                    targetEdb.UnLock();
                }
                if (surveyDb != null)
                {
                    if (selection != -1)
                    {
                        surveyDb.SetSelect(selection);
                    }
                    surveyDb.UnLockAllSymb();
                    surveyEdb.UnLock();
                }
                if (targetIds != null)
                {
                    targetIds.Dispose();
                }
                if (surveyIds != null)
                {
                    surveyIds.Dispose();
                }
            }
        }

        /// <summary>
        /// The OK button already carries DialogResult.OK, so setting None is what keeps the dialog
        /// open after a failed check or an exception; stored settings are written only when
        /// validation passes.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!base.bValidateDialog())
                {
                    base.DialogResult = DialogResult.None;
                    return;
                }
                this.iniSurvey.SyncDiskToMatchCurrentControls();
                this.iniTarget.SyncDiskToMatchCurrentControls();
            }
            catch (Exception exception)
            {
                if (exception.Message.Length > 0)
                {
                    MessageBox.Show(exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // The error state is cleared after an exception so the user can correct the input
                // and press OK again.
                CSYS.iClearErrAP();
                base.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Reloads the ID-channel combo and listChannels from the newly chosen survey file; a path
        /// to a file that does not exist leaves both unchanged.
        /// </summary>
        private void feSurveyDatabase_TextChanged(object sender, EventArgs e)
        {
            string filePath = string.Empty;
            this.feSurveyDatabase.GetFilePath(ref filePath);
            if (!File.Exists(filePath))
            {
                return;
            }
            CEDB cedb = null;
            CDB cdb = null;
            CLST channelList = null;
            CLST nameList = null;
            try
            {
                this.cmbTargetIDChannel.Items.Clear();
                cedb = CEDB.Load(filePath);
                cdb = cedb.Lock();
                channelList = CLST.Create(0x400);
                nameList = CLST.Create(0x400);
                cdb.SymbLST(channelList, 2);
                // Channels are sorted before the lists are filled, so the combo and the checked
                // list show them in that order.
                channelList.Sort(0, 0);
                if (this.listChannels == null)
                {
                    this.listChannels = new Dictionary<string, bool>();
                }
                else
                {
                    this.listChannels.Clear();
                }
                int xChannel = cdb.GetXYZChanSymb(0);
                int yChannel = cdb.GetXYZChanSymb(1);
                int channelCount = channelList.iSize();
                for (int i = 0; i < channelCount; i++)
                {
                    int symbol = channelList.iGetInt(1, i);
                    // The X and Y channels are excluded from both lists.
                    if ((symbol != xChannel) && (symbol != yChannel))
                    {
                        string strIn = string.Empty;
                        channelList.GtItem(0, i, ref strIn);
                        nameList.AddItem(strIn, strIn);
                        // Add throws if a name repeats; each entry's checked state comes from the
                        // stored CHAN entries.
                        this.listChannels.Add(strIn, this.WasChannelSelected(strIn, channelCount));
                    }
                }
                this.cmbTargetIDChannel.Init(nameList, 0);
                string savedChannel = string.Empty;
                // The stored TARGETIDCHAN is selected only if it is still in the list; otherwise
                // the combo keeps whatever Init chose.
                CSYS.GtString(this.iniSurvey.GroupName, "TARGETIDCHAN", ref savedChannel);
                // The saved ID channel is selected only if it is still in the list, otherwise the
                // combo keeps its default.
                Item item = new Item(savedChannel, savedChannel);
                if (this.cmbTargetIDChannel.Items.Contains(item))
                {
                    this.cmbTargetIDChannel.SelectedItem = item;
                }
            }
            finally
            {
                if ((channelList != null) && (channelList.Handle != 0))
                {
                    channelList.Dispose();
                }
                if ((nameList != null) && (nameList.Handle != 0))
                {
                    nameList.Dispose();
                }
                // Unlocking is guarded by the lock handle, so an exception thrown before the lock
                // skips it.
                if ((cdb != null) && (cdb.Handle != 0))
                {
                    cedb.UnLock();
                }
            }
        }

        /// <summary>
        /// Scans CHAN1 up to CHAN{numberOfChannels}, ignoring case, and stops at the first empty
        /// entry. CHAN1 is included, so with CHAN1 = "Mag" a channel named "Mag" reports as
        /// selected.
        /// </summary>
        private bool WasChannelSelected(string channelName, int numberOfChannels)
        {
            bool bSelected = false;
            string strOut = string.Empty;
            for (int i = 1; i <= numberOfChannels; i++)
            {
                CSYS.GtString(this.iniSurvey.GroupName, string.Format("CHAN{0}", i), ref strOut);
                if (string.IsNullOrWhiteSpace(strOut))
                {
                    break;
                }
                if (strOut.Equals(channelName, StringComparison.OrdinalIgnoreCase))
                {
                    bSelected = true;
                    break;
                }
            }
            return bSelected;
        }

        /// <summary>
        /// Fires when the ID channel selection changes, so the chosen ID channel never also appears
        /// as a channel to copy.
        /// </summary>
        private void cmbTargetIDChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            string exceptName = this.cmbTargetIDChannel.strGetName();
            this.populateAdditionalChannels(exceptName);
        }

        /// <summary>
        /// Saves the current check states into listChannels first, so rebuilding keeps the user's
        /// toggles. Then it re-adds every stored channel except exceptName, compared
        /// case-sensitively. For example, with listChannels {Mag_Target_ID, Mag, Alt} and
        /// "Mag_Target_ID" chosen, only Mag and Alt appear.
        /// </summary>
        private void populateAdditionalChannels(string exceptName)
        {
            for (int i = 0; i < this.clbAdditionalChannels.Items.Count; i++)
            {
                string key = this.clbAdditionalChannels.Items[i].ToString();
                if (this.listChannels.ContainsKey(key))
                {
                    this.listChannels[key] = this.clbAdditionalChannels.GetItemChecked(i);
                }
            }
            this.clbAdditionalChannels.Items.Clear();
            foreach (string channelName in this.listChannels.Keys)
            {
                if (!channelName.Equals(exceptName))
                {
                    this.clbAdditionalChannels.Items.Add(channelName, this.listChannels[channelName]);
                }
            }
        }

        /// <summary>
        /// Reloads the group combo and the mask-channel combo from the chosen target file, then
        /// restores the stored TARGET_GROUP and TARGET_MASK choices when they are still present.
        /// </summary>
        private void feTargetDatabase_TextChanged(object sender, EventArgs e)
        {
            string filePath = string.Empty;
            this.feTargetDatabase.GetFilePath(ref filePath);
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return;
            }
            CEDB cedb = null;
            CDB cdb = null;
            CLST groupList = null;
            CLST maskList = null;
            try
            {
                this.cbTargetGroup.Items.Clear();
                cedb = CEDB.Load(filePath);
                cdb = cedb.Lock();
                groupList = CLST.Create(0x400);
                cdb.SymbLST(groupList, 1);
                this.cbTargetGroup.Init(groupList, 0);
                string param = this.cbTargetGroup.GetParam(this.iniTarget.GroupName, "TARGET_GROUP");
                if (!string.IsNullOrWhiteSpace(param))
                {
                    Item item = new Item(param, param);
                    if (this.cbTargetGroup.Items.Contains(item))
                    {
                        this.cbTargetGroup.SelectedItem = item;
                    }
                }
                maskList = CLST.Create(0x400);
                cdb.MaskChanLST(maskList);
                this.cbTargetMask.Init(maskList, 0);
                string maskParam = this.cbTargetMask.GetParam(this.iniTarget.GroupName, "TARGET_MASK");
                if (!string.IsNullOrWhiteSpace(maskParam))
                {
                    Item item2 = new Item(maskParam, maskParam);
                    if (this.cbTargetMask.Items.Contains(item2))
                    {
                        this.cbTargetMask.SelectedItem = item2;
                    }
                }
            }
            finally
            {
                if ((groupList != null) && (groupList.Handle != 0))
                {
                    groupList.Dispose();
                }
                if ((maskList != null) && (maskList.Handle != 0))
                {
                    maskList.Dispose();
                }
                if ((cdb != null) && (cdb.Handle != 0))
                {
                    cedb.UnLock();
                }
            }
        }

        /// <summary>
        /// Maps a channel type to the element type used for the copy buffers: negative types pass
        /// through unchanged, 4 and 5 map to 1, and every other value maps to 0. For example, 5
        /// gives 1, 8 gives 0 and -3 gives -3.
        /// </summary>
        private int GetSimpleType(int nChanType)
        {
            if (nChanType < 0)
            {
                return nChanType;
            }
            switch (nChanType)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 6:
                case 7:
                case 8:
                case 9:
                    return 0;

                case 4:
                case 5:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Builds the controls and wires the two file-path TextChanged handlers and the ID-combo
        /// SelectedValueChanged handler. It binds the UXDETECT group's TARGET_GDB, TARGET_GROUP and
        /// TARGET_MASK parameters, and the UXDIGIT group's SURVEY_GDB and TARGETIDCHAN parameters,
        /// which are tied to the survey path and ID-channel controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.StringParameter stringParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.groupBoxTargetDatabase = new System.Windows.Forms.GroupBox();
            this.labelControlTargetMask = new Ixritra.GX.Controls.LabelControl();
            this.cbTargetMask = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlTargetGroup = new Ixritra.GX.Controls.LabelControl();
            this.cbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlTargetDatabaseName = new Ixritra.GX.Controls.LabelControl();
            this.feTargetDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.groupBoxSurveyDatabase = new System.Windows.Forms.GroupBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.labelControlAdditionalChannels = new Ixritra.GX.Controls.LabelControl();
            this.labelControlAnomaliesChannel = new Ixritra.GX.Controls.LabelControl();
            this.cmbTargetIDChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlSurveyDatabaseName = new Ixritra.GX.Controls.LabelControl();
            this.feSurveyDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.clbAdditionalChannels = new System.Windows.Forms.CheckedListBox();
            this.iniTarget = new Ixritra.GX.Controls.INI(this.components);
            this.iniSurvey = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.groupBoxTargetDatabase.SuspendLayout();
            this.groupBoxSurveyDatabase.SuspendLayout();
            this.SuspendLayout();
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 386);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(0x1dc, 0x2f);
            this.m_panelButtons.TabIndex = 12;
            this.m_btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_btnOK.Location = new System.Drawing.Point(0x12e, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(0x3e8, 0x17);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 0x17);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(0x3e8, 0x17);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 0x17);
            this.m_btnOK.Size = new System.Drawing.Size(0x4b, 0x17);
            this.m_btnOK.TabIndex = 8;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            this.m_btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(0x17d, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(0x3e8, 0x17);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 0x17);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(0x3e8, 0x17);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 0x17);
            this.m_btnCancel.Size = new System.Drawing.Size(0x4b, 0x17);
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.groupBoxTargetDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetMask);
            this.groupBoxTargetDatabase.Controls.Add(this.cbTargetMask);
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetGroup);
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetDatabaseName);
            this.groupBoxTargetDatabase.Controls.Add(this.cbTargetGroup);
            this.groupBoxTargetDatabase.Controls.Add(this.feTargetDatabase);
            this.groupBoxTargetDatabase.Location = new System.Drawing.Point(0x11, 260);
            this.groupBoxTargetDatabase.Name = "groupBoxTargetDatabase";
            this.groupBoxTargetDatabase.Size = new System.Drawing.Size(0x1b5, 0x6b);
            this.groupBoxTargetDatabase.TabIndex = 14;
            this.groupBoxTargetDatabase.TabStop = false;
            this.groupBoxTargetDatabase.Text = "Target Database";
            this.labelControlTargetMask.BuddyControl = this.cbTargetMask;
            this.labelControlTargetMask.Location = new System.Drawing.Point(0x11, 0x48);
            this.labelControlTargetMask.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetMask.Name = "labelControlTargetMask";
            this.labelControlTargetMask.Size = new System.Drawing.Size(0x4b, 13);
            this.labelControlTargetMask.TabIndex = 0x12;
            this.labelControlTargetMask.Text = "Mask channel:";
            this.cbTargetMask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTargetMask.DataSource = null;
            this.cbTargetMask.DefaultValue = "";
            this.cbTargetMask.ErrorProviderBuddy = null;
            this.cbTargetMask.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cbTargetMask.Force = true;
            this.cbTargetMask.Location = new System.Drawing.Point(0xa1, 0x45);
            this.cbTargetMask.Name = "cbTargetMask";
            this.cbTargetMask.NameOrAlias = ListItemEnum.Name;
            this.cbTargetMask.Required = false;
            this.cbTargetMask.Size = new System.Drawing.Size(0xff, 0x15);
            this.cbTargetMask.TabIndex = 0x10;
            this.labelControlTargetGroup.BuddyControl = this.cbTargetGroup;
            this.labelControlTargetGroup.Location = new System.Drawing.Point(0x11, 0x2f);
            this.labelControlTargetGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetGroup.Name = "labelControlTargetGroup";
            this.labelControlTargetGroup.Size = new System.Drawing.Size(40, 13);
            this.labelControlTargetGroup.TabIndex = 13;
            this.labelControlTargetGroup.Text = "Group:";
            this.cbTargetGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTargetGroup.DataSource = null;
            this.cbTargetGroup.DefaultValue = "";
            this.cbTargetGroup.ErrorProviderBuddy = null;
            this.cbTargetGroup.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cbTargetGroup.Force = true;
            this.cbTargetGroup.Location = new System.Drawing.Point(0xa1, 0x2c);
            this.cbTargetGroup.Name = "cbTargetGroup";
            this.cbTargetGroup.NameOrAlias = ListItemEnum.Name;
            this.cbTargetGroup.Required = true;
            this.cbTargetGroup.Size = new System.Drawing.Size(0xff, 0x15);
            this.cbTargetGroup.TabIndex = 4;
            this.labelControlTargetDatabaseName.BuddyControl = this.feTargetDatabase;
            this.labelControlTargetDatabaseName.Location = new System.Drawing.Point(0x11, 0x16);
            this.labelControlTargetDatabaseName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetDatabaseName.Name = "labelControlTargetDatabaseName";
            this.labelControlTargetDatabaseName.Size = new System.Drawing.Size(0x26, 13);
            this.labelControlTargetDatabaseName.TabIndex = 11;
            this.labelControlTargetDatabaseName.Text = "Name:";
            this.feTargetDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.feTargetDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.feTargetDatabase.BrowseQuery = "Select Target Database";
            this.feTargetDatabase.ErrorProviderBuddy = null;
            this.feTargetDatabase.Filters = new FileFilters[] { FileFilters.GeoTargetDB };
            this.feTargetDatabase.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.feTargetDatabase.Location = new System.Drawing.Point(0xa1, 0x13);
            this.feTargetDatabase.Name = "feTargetDatabase";
            this.feTargetDatabase.Size = new System.Drawing.Size(0xff, 0x15);
            this.feTargetDatabase.TabIndex = 3;
            this.feTargetDatabase.TextChanged += new System.EventHandler(this.feTargetDatabase_TextChanged);
            this.groupBoxSurveyDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSurveyDatabase.Controls.Add(this.labelHint);
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlAdditionalChannels);
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlAnomaliesChannel);
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlSurveyDatabaseName);
            this.groupBoxSurveyDatabase.Controls.Add(this.clbAdditionalChannels);
            this.groupBoxSurveyDatabase.Controls.Add(this.cmbTargetIDChannel);
            this.groupBoxSurveyDatabase.Controls.Add(this.feSurveyDatabase);
            this.groupBoxSurveyDatabase.Location = new System.Drawing.Point(0x11, 15);
            this.groupBoxSurveyDatabase.Name = "groupBoxSurveyDatabase";
            this.groupBoxSurveyDatabase.Size = new System.Drawing.Size(0x1b5, 0xef);
            this.groupBoxSurveyDatabase.TabIndex = 13;
            this.groupBoxSurveyDatabase.TabStop = false;
            this.groupBoxSurveyDatabase.Text = "Survey Database";
            this.labelHint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(158, 0xc1);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(0x100, 0x1a);
            this.labelHint.TabIndex = 0x11;
            this.labelHint.Text = "Values from all selected channels will be copied into the target database.";
            this.labelControlAdditionalChannels.ForceRequired = true;
            this.labelControlAdditionalChannels.Location = new System.Drawing.Point(0x11, 0x47);
            this.labelControlAdditionalChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlAdditionalChannels.Name = "labelControlAdditionalChannels";
            this.labelControlAdditionalChannels.Size = new System.Drawing.Size(0x67, 13);
            this.labelControlAdditionalChannels.TabIndex = 13;
            this.labelControlAdditionalChannels.Text = "Additional channels:";
            this.labelControlAnomaliesChannel.BuddyControl = this.cmbTargetIDChannel;
            this.labelControlAnomaliesChannel.Location = new System.Drawing.Point(0x11, 0x2f);
            this.labelControlAnomaliesChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlAnomaliesChannel.Name = "labelControlAnomaliesChannel";
            this.labelControlAnomaliesChannel.Size = new System.Drawing.Size(0x61, 13);
            this.labelControlAnomaliesChannel.TabIndex = 11;
            this.labelControlAnomaliesChannel.Text = "Target ID channel:";
            this.cmbTargetIDChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTargetIDChannel.DataSource = null;
            this.cmbTargetIDChannel.DefaultValue = "";
            this.cmbTargetIDChannel.ErrorProviderBuddy = null;
            this.cmbTargetIDChannel.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cmbTargetIDChannel.Force = true;
            this.cmbTargetIDChannel.Location = new System.Drawing.Point(0xa1, 0x2c);
            this.cmbTargetIDChannel.Name = "cmbTargetIDChannel";
            this.cmbTargetIDChannel.NameOrAlias = ListItemEnum.Name;
            this.cmbTargetIDChannel.Required = true;
            this.cmbTargetIDChannel.Size = new System.Drawing.Size(0xff, 0x15);
            this.cmbTargetIDChannel.TabIndex = 1;
            this.cmbTargetIDChannel.SelectedValueChanged += new System.EventHandler(this.cmbTargetIDChannel_SelectedValueChanged);
            this.labelControlSurveyDatabaseName.BuddyControl = this.feSurveyDatabase;
            this.labelControlSurveyDatabaseName.Location = new System.Drawing.Point(0x11, 0x16);
            this.labelControlSurveyDatabaseName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlSurveyDatabaseName.Name = "labelControlSurveyDatabaseName";
            this.labelControlSurveyDatabaseName.Size = new System.Drawing.Size(0x26, 13);
            this.labelControlSurveyDatabaseName.TabIndex = 9;
            this.labelControlSurveyDatabaseName.Text = "Name:";
            this.feSurveyDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.feSurveyDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.feSurveyDatabase.BrowseQuery = "Select Survey Database";
            this.feSurveyDatabase.DisplayOverwritePromptgDuringValidation = DisplayOverwritePromptDuringValidationEnum.No;
            this.feSurveyDatabase.ErrorProviderBuddy = null;
            this.feSurveyDatabase.Filters = new FileFilters[] { FileFilters.GeoTargetDB };
            this.feSurveyDatabase.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.feSurveyDatabase.Location = new System.Drawing.Point(0xa1, 0x13);
            this.feSurveyDatabase.Name = "feSurveyDatabase";
            this.feSurveyDatabase.Size = new System.Drawing.Size(0xff, 0x15);
            this.feSurveyDatabase.TabIndex = 0;
            this.feSurveyDatabase.TextChanged += new System.EventHandler(this.feSurveyDatabase_TextChanged);
            this.clbAdditionalChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.clbAdditionalChannels.CheckOnClick = true;
            this.clbAdditionalChannels.FormattingEnabled = true;
            this.clbAdditionalChannels.Location = new System.Drawing.Point(0xa1, 0x47);
            this.clbAdditionalChannels.Name = "clbAdditionalChannels";
            this.clbAdditionalChannels.Size = new System.Drawing.Size(0xff, 0x74);
            this.clbAdditionalChannels.TabIndex = 2;
            this.iniTarget.ContainerControl = this;
            this.iniTarget.GroupName = "UXDETECT";
            this.iniTarget.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.iniTarget.IntParameters = new IntParameter[0];
            this.iniTarget.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter.BuddyControl = null;
            stringParameter.DefaultValue = "Mag";
            stringParameter.HelpDescription = "(none)";
            stringParameter.Name = "TARGET_GDB";
            stringParameter2.BuddyControl = null;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "TARGET_GROUP";
            stringParameter3.BuddyControl = null;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "TARGET_MASK";
            this.iniTarget.StringParameters = new StringParameter[] { stringParameter, stringParameter2, stringParameter3 };
            this.iniSurvey.ContainerControl = this;
            this.iniSurvey.GroupName = "UXDIGIT";
            this.iniSurvey.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.iniSurvey.IntParameters = new IntParameter[0];
            this.iniSurvey.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter4.BuddyControl = this.feSurveyDatabase;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "SURVEY_GDB";
            stringParameter5.BuddyControl = this.cmbTargetIDChannel;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "TARGETIDCHAN";
            this.iniSurvey.StringParameters = new StringParameter[] { stringParameter4, stringParameter5 };
            base.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(0x1dc, 0x1b1);
            base.Controls.Add(this.groupBoxTargetDatabase);
            base.Controls.Add(this.groupBoxSurveyDatabase);
            base.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOREFRESHTARGETLIST_RUN";
            base.Name = "UxoRefreshTargetList";
            this.Text = "Update Data Channels in Target Database";
            this.m_panelButtons.ResumeLayout(false);
            this.groupBoxTargetDatabase.ResumeLayout(false);
            this.groupBoxTargetDatabase.PerformLayout();
            this.groupBoxSurveyDatabase.ResumeLayout(false);
            this.groupBoxSurveyDatabase.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
