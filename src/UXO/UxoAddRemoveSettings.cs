/*
 * A settings dialog for picking a survey database, with its anomaly channel and extra channels,
 * and a target database, with its group and mask channel. The choices are saved into two INI
 * parameter groups. InitializeForm fills the two file boxes from stored values. The TextChanged
 * handlers on those boxes open each database, fill the combo boxes and the checked list, and
 * restore the earlier selections. Run shows the dialog only when the session is interactive, then
 * calls Execute. Execute writes the channel keys and database paths, then records the target
 * database as a registry symbol setting.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.UXO
{
    public class UxoAddRemoveSettings : BaseForm
    {
        #region Controls

        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private GroupBox groupBoxSurveyDatabase;
        private GroupBox groupBoxTargetDatabase;
        private FileEditControl feSurveyDatabase;
        private CheckedListBox clbAdditionalChannels;
        private ComboBoxControl cbAnomaliesChannel;
        private ComboBoxControl cbTargetGroup;
        private FileEditControl feTargetDatabase;
        private LabelControl labelControlSurveyDatabaseName;
        private LabelControl labelControlAdditionalChannels;
        private LabelControl labelControlAnomaliesChannel;
        private LabelControl labelControlTargetGroup;
        private LabelControl labelControlTargetDatabaseName;
        private PanelControl m_panelButtons;
        private Label labelHint;
        /// <summary>
        /// Survey parameter group: the anomaly channel is stored as CHAN1, checked extra channels
        /// as CHAN2 upward, and the path as SURVEY_GDB; its GroupName is the section used by every
        /// CSYS call on survey keys.
        /// </summary>
        private INI iniSurvey;
        /// <summary>
        /// Target parameter group holding TARGET_GDB, TARGET_GROUP and TARGET_MASK.
        /// </summary>
        private INI iniTarget;
        private LabelControl labelControlTargetMask;
        private ComboBoxControl cbTargetMask;
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Maps each survey channel name, except the X and Y channels, to whether it is checked, so
        /// check marks survive when the checked list is rebuilt after the anomaly channel changes.
        /// </summary>
        private Dictionary<string, bool> listChannels;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public UxoAddRemoveSettings()
        {
            InitializeComponent();
            TranslateControls();

            // Only this constructor allocates the dictionary; after the iGeo constructor it stays
            // null until the survey file handler creates it.
            listChannels = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iGeo">iGeo.</param>
        public UxoAddRemoveSettings(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
            TranslateControls();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void InitializeForm()
        {
            base.InitializeForm();

            string currentDbName = String.Empty;
            string sDbSurvey = String.Empty;
            string sDbTarget = String.Empty;
            CEDB e = null;
            try
            {
                // Start from the stored paths; the survey path may be replaced below by the open
                // database.
                sDbSurvey = feSurveyDatabase.GetParam(iniSurvey.GroupName, "SURVEY_GDB");
                sDbTarget = feTargetDatabase.GetParam(iniTarget.GroupName, "TARGET_GDB");

                // When a database is current, it becomes the survey database unless it is the
                // stored target database.
                if (CEDB.iHaveCurrent() == 1)
                {
                    e = CEDB.Current();
                    e.IGetName(ref currentDbName);
                    var d2 = new DirectoryInfo(currentDbName);
                    DirectoryInfo d1 = null;
                    if (!String.IsNullOrWhiteSpace(sDbTarget))
                    {
                        d1 = new DirectoryInfo(sDbTarget);
                    }

                    // If the ini target database is undefined or different from the current database, use the current one as survey database
                    if ((d1 == null) || !d2.FullName.Equals(d1.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        sDbSurvey = currentDbName;
                    }
                }
                // Only existing files are placed in the boxes, so a stale stored path leaves its
                // box empty.
                if (!String.IsNullOrWhiteSpace(sDbSurvey) && File.Exists(sDbSurvey))
                {
                    feSurveyDatabase.SetFilePath(sDbSurvey);
                }
                if (!String.IsNullOrWhiteSpace(sDbTarget) && File.Exists(sDbTarget))
                {
                    feTargetDatabase.SetFilePath(sDbTarget);
                }

            }
            finally
            {
                // Releases the handle to the current database obtained above.
                if (e != null)
                {
                    e.Dispose();
                }
            }

        }

        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValid = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bValid = false;
            }

            return bValid;
        }

        [CGXAttribute("")]
        public void Run()
        {
            // Starts as OK, so a non-interactive run skips the dialog and goes straight to Execute
            // with the values set by InitializeForm.
            DialogResult result = DialogResult.OK;
            try
            {
                InitializeForm();
                if (CSYS.iInteractive() != 0)
                {
                    result = ShowDialog();
                }

            }
            catch (System.ApplicationException ex)
            {
                // An ApplicationException with an empty message is treated as a cancel, and
                // Execute is skipped; one with text aborts with that text.
                if (ex.Message.Length > 0)
                {
                    CSYS.Abort(ex.Message);
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (System.Exception ex)
            {
                CSYS.Abort(CreateGXFailureMessage(ex.Message));
            }


            if (result == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (System.Exception ex)
                {
                    // Exceptions with an empty message end the run without an abort message.
                    if (ex.Message.Length > 0)
                    {
                        CSYS.Abort(ex.Message);
                    }
                }
            }
        }

        void Execute()
        {
            // Validate
            string strINIError = String.Empty;

            // Validates without the error provider, since the dialog may never have been shown.
            if (!bValidateDialog(ref strINIError, false))
            {
                CSYS.Abort(strINIError);
            }

            string surveyDbName = String.Empty;
            string targetDbName = String.Empty;
            feSurveyDatabase.GetFilePath(ref surveyDbName);
            feTargetDatabase.GetFilePath(ref targetDbName);

            string exceptName = String.Empty;
            exceptName = cbAnomaliesChannel.strGetName();
            // Set survey INI :
            CSYS.SetString(iniSurvey.GroupName, "CHAN1", exceptName);
            // The target ID channel name is derived from the anomaly channel: for example, "Mag"
            // gives "Mag_Target_ID".
            CSYS.SetString(iniSurvey.GroupName, "TARGETIDCHAN", String.Format("{0}_Target_ID", exceptName));

            // Now handle additionalChannels:
            int i = 2;
            // Checked items are numbered in list order from CHAN2: with two checked, they become
            // CHAN2 and CHAN3, and i ends at 4.
            foreach (object item in clbAdditionalChannels.CheckedItems)
            {
                CSYS.SetString(iniSurvey.GroupName, String.Format("CHAN{0}", i), item.ToString());
                ++i;
            }
            // Blanks CHAN4, CHAN5 and later keys while they exist, stopping at the first missing
            // key, so channels left from a longer earlier selection are not read back.
            while (true)
            {
                CSYS.GtString(iniSurvey.GroupName, String.Format("CHAN{0}", i), ref exceptName);
                if (CSYS.iExistString(iniSurvey.GroupName, String.Format("CHAN{0}", i)) == 0)
                {
                    break;
                }
                CSYS.SetString(iniSurvey.GroupName, String.Format("CHAN{0}", i), String.Empty);
                ++i;
            }

            // Absorb all parameters :
            feSurveyDatabase.SetParam(iniSurvey.GroupName, "SURVEY_GDB", surveyDbName);

            // Set target INI :
            cbTargetGroup.SetParam(iniTarget.GroupName, "TARGET_GROUP", cbTargetGroup.strGetName());
            cbTargetMask.SetParam(iniTarget.GroupName, "TARGET_MASK", cbTargetMask.strGetName());
            // Absorb all parameters :
            feTargetDatabase.SetParam(iniTarget.GroupName, "TARGET_GDB", targetDbName);
            // Runs after the INI values are stored; it opens the target database again to write
            // the setting.
            SetTargetDbReg(targetDbName);

        }

        #region Events

        /// <summary>
        /// The OK button carries DialogResult.OK, so setting None here is what keeps the dialog
        /// open after a failed validation or an exception.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate
                if (bValidateDialog() == false)
                {
                    DialogResult = DialogResult.None;
                }

            }
            catch (System.Exception ex)
            {
                // Show message
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                CSYS.iClearErrAP();
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Returns early when the path is not an existing file, leaving the channel lists as they
        /// were.
        /// </summary>
        private void feSurveyDatabase_TextChanged(object sender, EventArgs e)
        {
            string surveyDbName = String.Empty;
            feSurveyDatabase.GetFilePath(ref surveyDbName);

            if (!File.Exists(surveyDbName))
            {
                return;
            }
            CEDB edb = null;
            CDB c = null;
            CLST lstch = null;
            CLST lst = null;
            try
            {
                cbAnomaliesChannel.Items.Clear();
                edb = CEDB.Load(surveyDbName);
                // The lock is released in finally only when the locked handle is non-zero.
                c = edb.Lock();

                lstch = CLST.Create(1024);
                lst = CLST.Create(1024);
                c.SymbLST(lstch, 2);
                lstch.Sort(0 /*by name*/, 0);

                if (listChannels == null)
                {
                    listChannels = new Dictionary<string, bool>();
                }
                else
                {
                    listChannels.Clear();
                }

                // The X and Y channels are left out of both the anomaly list and the additional
                // list.
                int xChanSymb = c.GetXYZChanSymb(0); // X chanel symbol
                int yChanSymb = c.GetXYZChanSymb(1); // Y chal symbol
                int i, n;
                for (i = lstch.iSize(), n = 0; n < i; ++n)
                {
                    int symb = lstch.iGetInt(1, n);
                    if (symb != xChanSymb && symb != yChanSymb)
                    {
                        String name = String.Empty;
                        lstch.GtItem(0, n, ref name);
                        lst.AddItem(name, name);
                        // Passes the channel count, so WasChannelSelected scans CHAN1 up to that
                        // many keys, and CHAN1 counts too.
                        listChannels.Add(name, WasChannelSelected(name, i));
                    }
                }

                // Populate anomalies channel
                cbAnomaliesChannel.Init(lst, 0);
                string defaultChannel = string.Empty;
                CSYS.GtString(iniSurvey.GroupName, "CHAN1", ref defaultChannel);
                // Restores the stored anomaly channel only when the new database has a channel
                // with that name.
                Item _iter = new Item(defaultChannel, defaultChannel);
                if (cbAnomaliesChannel.Items.Contains(_iter))
                {
                    cbAnomaliesChannel.SelectedItem = _iter;
                }
                else
                {
                    // Populate additional channels
                    cbAnomaliesChannel_SelectedValueChanged(cbAnomaliesChannel, null);
                }
            }
            finally
            {
                if (lstch != null && lstch.Handle != 0)
                {
                    lstch.Dispose();
                }
                if (lst != null && lst.Handle != 0)
                {
                    lst.Dispose();
                }
                if (c != null && c.Handle != 0)
                {
                    edb.UnLock();
                }
            }
        }

        /// <summary>
        /// Scans CHAN1..CHANn in order, ignoring case, and stops at the first blank key: with
        /// CHAN1=Mag, CHAN2=Alt and CHAN3 blank, "alt" is selected but a name held only in CHAN5 is
        /// not.
        /// </summary>
        private bool WasChannelSelected(String channelName, int numberOfChannels)
        {
            bool status = false;
            string buffer = String.Empty;
            for (int i = 1; i <= numberOfChannels; ++i)
            {
                CSYS.GtString(iniSurvey.GroupName, String.Format("CHAN{0}", i), ref buffer);
                if (String.IsNullOrWhiteSpace(buffer)) // break out early
                {
                    break;
                }
                if (buffer.Equals(channelName, StringComparison.OrdinalIgnoreCase))
                {
                    status = true;
                    break;
                }
            }
            return status;
        }

        private void cbAnomaliesChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            string exceptName = cbAnomaliesChannel.strGetName();
            populateAdditionalChannels(exceptName);

        }

        /// <summary>
        /// First copies the current check marks into listChannels, then rebuilds the list from it,
        /// leaving out exceptName with a case-sensitive match. For example, switching the anomaly
        /// channel from Mag to Alt removes Alt and brings Mag back with its remembered check state.
        /// </summary>
        private void populateAdditionalChannels(string exceptName)
        {
            for (int i = 0; i < clbAdditionalChannels.Items.Count; i++)
            {
                string itemName = clbAdditionalChannels.Items[i].ToString();
                if (listChannels.ContainsKey(itemName))
                {
                    listChannels[itemName] = clbAdditionalChannels.GetItemChecked(i);
                }
            }
            clbAdditionalChannels.Items.Clear();
            foreach (string key in listChannels.Keys)
            {
                if (!key.Equals(exceptName))
                {
                    clbAdditionalChannels.Items.Add(key, listChannels[key]);
                }
            }
        }

        /// <summary>
        /// Fills the group combo from the database's symbol list and the mask combo from its mask
        /// channels, reselecting the stored TARGET_GROUP and TARGET_MASK when they are present.
        /// </summary>
        private void feTargetDatabase_TextChanged(object sender, EventArgs e)
        {
            string filename = String.Empty;
            feTargetDatabase.GetFilePath(ref filename);

            if (String.IsNullOrWhiteSpace(filename) || !File.Exists(filename))
            {
                return;
            }

            CEDB edb = null;
            CDB c = null;
            CLST lst = null;
            CLST lstMask = null;
            try
            {
                cbTargetGroup.Items.Clear();
                edb = CEDB.Load(filename);
                c = edb.Lock();

                lst = CLST.Create(1024);
                c.SymbLST(lst, 1);
                cbTargetGroup.Init(lst, 0);
                string targetGroup = cbTargetGroup.GetParam(iniTarget.GroupName, "TARGET_GROUP");
                if (!String.IsNullOrWhiteSpace(targetGroup))
                {
                    Item _iter = new Item(targetGroup, targetGroup);
                    if (cbTargetGroup.Items.Contains(_iter))
                    {
                        cbTargetGroup.SelectedItem = _iter;
                    }
                }

                lstMask = CLST.Create(1024);
                c.MaskChanLST(lstMask);
                // The entry whose column 1 holds "-1" is removed before the mask combo is filled.
                int index = lstMask.iFindItem(1, "-1");
                if (index >= 0)
                {
                    lstMask.DelItem(index);
                }
                cbTargetMask.Init(lstMask, 0);
                string targetMask = cbTargetMask.GetParam(iniTarget.GroupName, "TARGET_MASK");
                if (!String.IsNullOrWhiteSpace(targetMask))
                {
                    Item _iter = new Item(targetMask, targetMask);
                    if (cbTargetMask.Items.Contains(_iter))
                    {
                        cbTargetMask.SelectedItem = _iter;
                    }
                }
            }
            finally
            {
                if (lst != null && lst.Handle != 0)
                {
                    lst.Dispose();
                }
                if (lstMask != null && lstMask.Handle != 0)
                {
                    lstMask.Dispose();
                }
                if (c != null && c.Handle != 0)
                {
                    edb.UnLock();
                }
            }
        }

        /// <summary>
        /// Control system registry setting so most recent target database is always set as default
        /// </summary>
        /// <param name="targetDbName">Target database name</param>
        private void SetTargetDbReg(string targetDbName)
        {
            CEDB e = null;
            CDB c = null;
            try
            {
                // The target database is loaded and locked only to write this setting, and it is
                // unlocked in finally when the lock returned a live handle.
                e = CEDB.Load(targetDbName);
                c = e.Lock();
                c.SetRegSymbSetting(-1, "OM.TARGET_GDB", targetDbName);
            }
            finally
            {
                if (c != null && c.Handle != 0)
                {
                    e.UnLock();
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the layout and wires the survey and target TextChanged handlers and the anomaly
        /// SelectedValueChanged handler. It declares the UXDIGIT keys CHAN1 to CHAN4 and
        /// SURVEY_GDB, and the UXDETECT keys TARGET_GDB, TARGET_GROUP and TARGET_MASK. Execute can
        /// write CHAN keys beyond the four declared.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter8 = new Ixritra.GX.Controls.StringParameter();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.groupBoxSurveyDatabase = new System.Windows.Forms.GroupBox();
            this.labelControlAdditionalChannels = new Ixritra.GX.Controls.LabelControl();
            this.labelControlAnomaliesChannel = new Ixritra.GX.Controls.LabelControl();
            this.cbAnomaliesChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlSurveyDatabaseName = new Ixritra.GX.Controls.LabelControl();
            this.feSurveyDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.clbAdditionalChannels = new System.Windows.Forms.CheckedListBox();
            this.groupBoxTargetDatabase = new System.Windows.Forms.GroupBox();
            this.labelControlTargetMask = new Ixritra.GX.Controls.LabelControl();
            this.cbTargetMask = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlTargetGroup = new Ixritra.GX.Controls.LabelControl();
            this.cbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControlTargetDatabaseName = new Ixritra.GX.Controls.LabelControl();
            this.feTargetDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.labelHint = new System.Windows.Forms.Label();
            this.iniSurvey = new Ixritra.GX.Controls.INI(this.components);
            this.iniTarget = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.groupBoxSurveyDatabase.SuspendLayout();
            this.groupBoxTargetDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 410);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(476, 47);
            this.m_panelButtons.TabIndex = 2;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(302, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 0;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(381, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxSurveyDatabase
            // 
            this.groupBoxSurveyDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlAdditionalChannels);
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlAnomaliesChannel);
            this.groupBoxSurveyDatabase.Controls.Add(this.labelControlSurveyDatabaseName);
            this.groupBoxSurveyDatabase.Controls.Add(this.clbAdditionalChannels);
            this.groupBoxSurveyDatabase.Controls.Add(this.cbAnomaliesChannel);
            this.groupBoxSurveyDatabase.Controls.Add(this.feSurveyDatabase);
            this.groupBoxSurveyDatabase.Location = new System.Drawing.Point(18, 16);
            this.groupBoxSurveyDatabase.Name = "groupBoxSurveyDatabase";
            this.groupBoxSurveyDatabase.Size = new System.Drawing.Size(437, 199);
            this.groupBoxSurveyDatabase.TabIndex = 0;
            this.groupBoxSurveyDatabase.TabStop = false;
            this.groupBoxSurveyDatabase.Text = "Survey Database";
            // 
            // labelControlAdditionalChannels
            // 
            this.labelControlAdditionalChannels.Location = new System.Drawing.Point(17, 71);
            this.labelControlAdditionalChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlAdditionalChannels.Name = "labelControlAdditionalChannels";
            this.labelControlAdditionalChannels.Size = new System.Drawing.Size(103, 13);
            this.labelControlAdditionalChannels.TabIndex = 13;
            this.labelControlAdditionalChannels.Text = "Additional channels:";
            // 
            // labelControlAnomaliesChannel
            // 
            this.labelControlAnomaliesChannel.BuddyControl = this.cbAnomaliesChannel;
            this.labelControlAnomaliesChannel.Location = new System.Drawing.Point(17, 47);
            this.labelControlAnomaliesChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlAnomaliesChannel.Name = "labelControlAnomaliesChannel";
            this.labelControlAnomaliesChannel.Size = new System.Drawing.Size(134, 13);
            this.labelControlAnomaliesChannel.TabIndex = 11;
            this.labelControlAnomaliesChannel.Text = "Channel to pick anomalies:";
            // 
            // cbAnomaliesChannel
            // 
            this.cbAnomaliesChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAnomaliesChannel.DataSource = null;
            this.cbAnomaliesChannel.DefaultValue = "";
            this.cbAnomaliesChannel.ErrorProviderBuddy = null;
            this.cbAnomaliesChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbAnomaliesChannel.Force = true;
            this.cbAnomaliesChannel.Location = new System.Drawing.Point(161, 44);
            this.cbAnomaliesChannel.Name = "cbAnomaliesChannel";
            this.cbAnomaliesChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbAnomaliesChannel.Required = true;
            this.cbAnomaliesChannel.Size = new System.Drawing.Size(255, 21);
            this.cbAnomaliesChannel.TabIndex = 1;
            this.cbAnomaliesChannel.SelectedValueChanged += new System.EventHandler(this.cbAnomaliesChannel_SelectedValueChanged);
            // 
            // labelControlSurveyDatabaseName
            // 
            this.labelControlSurveyDatabaseName.BuddyControl = this.feSurveyDatabase;
            this.labelControlSurveyDatabaseName.Location = new System.Drawing.Point(17, 22);
            this.labelControlSurveyDatabaseName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlSurveyDatabaseName.Name = "labelControlSurveyDatabaseName";
            this.labelControlSurveyDatabaseName.Size = new System.Drawing.Size(38, 13);
            this.labelControlSurveyDatabaseName.TabIndex = 9;
            this.labelControlSurveyDatabaseName.Text = "Name:";
            // 
            // feSurveyDatabase
            // 
            this.feSurveyDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.feSurveyDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.feSurveyDatabase.BrowseQuery = "Select Survey Database";
            this.feSurveyDatabase.DisplayOverwritePromptgDuringValidation = Ixritra.GX.Controls.DisplayOverwritePromptDuringValidationEnum.None;
            this.feSurveyDatabase.ErrorProviderBuddy = null;
            this.feSurveyDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.ixritraDatabaseFormat};
            this.feSurveyDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.feSurveyDatabase.Location = new System.Drawing.Point(161, 19);
            this.feSurveyDatabase.Name = "feSurveyDatabase";
            this.feSurveyDatabase.Size = new System.Drawing.Size(255, 21);
            this.feSurveyDatabase.TabIndex = 0;
            this.feSurveyDatabase.TextChanged += new System.EventHandler(this.feSurveyDatabase_TextChanged);
            // 
            // clbAdditionalChannels
            // 
            this.clbAdditionalChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clbAdditionalChannels.FormattingEnabled = true;
            this.clbAdditionalChannels.Location = new System.Drawing.Point(161, 71);
            this.clbAdditionalChannels.Name = "clbAdditionalChannels";
            this.clbAdditionalChannels.Size = new System.Drawing.Size(255, 116);
            this.clbAdditionalChannels.TabIndex = 2;
            // 
            // groupBoxTargetDatabase
            // 
            this.groupBoxTargetDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetMask);
            this.groupBoxTargetDatabase.Controls.Add(this.cbTargetMask);
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetGroup);
            this.groupBoxTargetDatabase.Controls.Add(this.labelControlTargetDatabaseName);
            this.groupBoxTargetDatabase.Controls.Add(this.cbTargetGroup);
            this.groupBoxTargetDatabase.Controls.Add(this.feTargetDatabase);
            this.groupBoxTargetDatabase.Location = new System.Drawing.Point(18, 221);
            this.groupBoxTargetDatabase.Name = "groupBoxTargetDatabase";
            this.groupBoxTargetDatabase.Size = new System.Drawing.Size(437, 107);
            this.groupBoxTargetDatabase.TabIndex = 1;
            this.groupBoxTargetDatabase.TabStop = false;
            this.groupBoxTargetDatabase.Text = "Target Database";
            // 
            // labelControlTargetMask
            // 
            this.labelControlTargetMask.BuddyControl = this.cbTargetMask;
            this.labelControlTargetMask.Location = new System.Drawing.Point(17, 72);
            this.labelControlTargetMask.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetMask.Name = "labelControlTargetMask";
            this.labelControlTargetMask.Size = new System.Drawing.Size(75, 13);
            this.labelControlTargetMask.TabIndex = 18;
            this.labelControlTargetMask.Text = "Mask channel:";
            // 
            // cbTargetMask
            // 
            this.cbTargetMask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTargetMask.DataSource = null;
            this.cbTargetMask.DefaultValue = "";
            this.cbTargetMask.ErrorProviderBuddy = null;
            this.cbTargetMask.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbTargetMask.Force = true;
            this.cbTargetMask.Location = new System.Drawing.Point(161, 69);
            this.cbTargetMask.Name = "cbTargetMask";
            this.cbTargetMask.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbTargetMask.Required = true;
            this.cbTargetMask.Size = new System.Drawing.Size(255, 21);
            this.cbTargetMask.TabIndex = 16;
            // 
            // labelControlTargetGroup
            // 
            this.labelControlTargetGroup.BuddyControl = this.cbTargetGroup;
            this.labelControlTargetGroup.Location = new System.Drawing.Point(17, 47);
            this.labelControlTargetGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetGroup.Name = "labelControlTargetGroup";
            this.labelControlTargetGroup.Size = new System.Drawing.Size(40, 13);
            this.labelControlTargetGroup.TabIndex = 13;
            this.labelControlTargetGroup.Text = "Group:";
            // 
            // cbTargetGroup
            // 
            this.cbTargetGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTargetGroup.DataSource = null;
            this.cbTargetGroup.DefaultValue = "";
            this.cbTargetGroup.ErrorProviderBuddy = null;
            this.cbTargetGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbTargetGroup.Force = true;
            this.cbTargetGroup.Location = new System.Drawing.Point(161, 44);
            this.cbTargetGroup.Name = "cbTargetGroup";
            this.cbTargetGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbTargetGroup.Required = true;
            this.cbTargetGroup.Size = new System.Drawing.Size(255, 21);
            this.cbTargetGroup.TabIndex = 4;
            // 
            // labelControlTargetDatabaseName
            // 
            this.labelControlTargetDatabaseName.BuddyControl = this.feTargetDatabase;
            this.labelControlTargetDatabaseName.Location = new System.Drawing.Point(17, 22);
            this.labelControlTargetDatabaseName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControlTargetDatabaseName.Name = "labelControlTargetDatabaseName";
            this.labelControlTargetDatabaseName.Size = new System.Drawing.Size(38, 13);
            this.labelControlTargetDatabaseName.TabIndex = 11;
            this.labelControlTargetDatabaseName.Text = "Name:";
            // 
            // feTargetDatabase
            // 
            this.feTargetDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.feTargetDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.feTargetDatabase.BrowseQuery = "Select Target Database";
            this.feTargetDatabase.ErrorProviderBuddy = null;
            this.feTargetDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.ixritraDatabaseFormat};
            this.feTargetDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.feTargetDatabase.Location = new System.Drawing.Point(161, 19);
            this.feTargetDatabase.Name = "feTargetDatabase";
            this.feTargetDatabase.Size = new System.Drawing.Size(255, 21);
            this.feTargetDatabase.TabIndex = 3;
            this.feTargetDatabase.TextChanged += new System.EventHandler(this.feTargetDatabase_TextChanged);
            // 
            // labelHint
            // 
            this.labelHint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(18, 348);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(437, 53);
            this.labelHint.TabIndex = 15;
            this.labelHint.Text = "Hint: Add/delete targets manually from survey database by RMB clicking database p" +
                "rofile window and selecting either \"UXO Marine: Add Target...\" or \"UXO Marine: Del" +
                "ete Target(s)...\"";
            // 
            // iniSurvey
            // 
            this.iniSurvey.ContainerControl = this;
            this.iniSurvey.GroupName = "UXDIGIT";
            this.iniSurvey.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.iniSurvey.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.iniSurvey.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter1.BuddyControl = null;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "CHAN1";
            stringParameter2.BuddyControl = null;
            stringParameter2.DefaultValue = "Mag";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "CHAN2";
            stringParameter3.BuddyControl = null;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "CHAN3";
            stringParameter4.BuddyControl = null;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "CHAN4";
            stringParameter5.BuddyControl = null;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "SURVEY_GDB";
            this.iniSurvey.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5};
            // 
            // iniTarget
            // 
            this.iniTarget.ContainerControl = this;
            this.iniTarget.GroupName = "UXDETECT";
            this.iniTarget.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.iniTarget.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.iniTarget.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter6.BuddyControl = null;
            stringParameter6.DefaultValue = "Mag";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "TARGET_GDB";
            stringParameter7.BuddyControl = null;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "TARGET_GROUP";
            stringParameter8.BuddyControl = null;
            stringParameter8.DefaultValue = "";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "TARGET_MASK";
            this.iniTarget.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter6,
        stringParameter7,
        stringParameter8};
            // 
            // UxoAddRemoveSettings
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(478, 457);
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.groupBoxTargetDatabase);
            this.Controls.Add(this.groupBoxSurveyDatabase);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "melveza.IXRITRA_GX_UXMARINE_UXOADDREMOVESETTINGS_RUN";
            this.MinimumSize = new System.Drawing.Size(484, 448);
            this.Name = "UxoAddRemoveSettings";
            this.Text = "Add/Delete Targets Settings";
            this.m_panelButtons.ResumeLayout(false);
            this.groupBoxSurveyDatabase.ResumeLayout(false);
            this.groupBoxSurveyDatabase.PerformLayout();
            this.groupBoxTargetDatabase.ResumeLayout(false);
            this.groupBoxTargetDatabase.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
