/*
 * Picks anomaly peaks along the lines of a survey database and writes them as targets into a group
 * of a target database. The inputs come from a dialog, or from saved settings when the session is
 * not interactive. Run either shows the form, whose OK handler validates, saves settings and calls
 * Execute, or loads the saved values and calls Execute directly. Execute walks each chosen line.
 * PickPeak3 finds peaks there and marks them in two survey channels, and the peak X, Y, amplitude,
 * widths and extra channels build up in class-level VVs across lines. Execute then writes these
 * into the target group, creating, overwriting or appending to it; in append mode UpdateVVs first
 * drops repeated peaks and merges old and new rows.
 */
using System;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;
using Ixritra.UXO.GXNet;
using System.IO;
using System.Windows.Forms;
using Ixritra.GX.CS.SELLANO.Properties;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Dialog form that keeps all the state for one pick run in its fields. The handles and VVs
    /// filled by Execute and PickPeak3 are therefore shared by the helper methods rather than
    /// passed between them.
    /// </summary>
    public class uceanompick : Ixritra.GX.Controls.BaseForm
    {
        /// <summary>
        /// Sets how the target group is written. It starts as New (the default value 0);
        /// bValidateDialog switches it to Append or Overwrite when the named group already exists
        /// in the target database.
        /// </summary>
        protected enum TargetGroupEnum { New = 0, Overwrite, Append }; 

        /// <summary>
        /// Locked survey database. GetSiteDB sets it and ReleaseSiteDB sets it back to null, so a
        /// second release does nothing.
        /// </summary>
        protected CDB hSDB;
        /// <summary>
        /// Edit handle of the survey database. ReleaseSiteDB leaves it set, which lets Execute load
        /// the new survey channels after the lock is released.
        /// </summary>
        protected CEDB hSEDB;
        /// <summary>
        /// Scratch list shared by the fill methods; each of them creates a fresh one and disposes
        /// it.
        /// </summary>
        protected CLST hLST;

        /// <summary>
        /// Per-line work VVs. VVd holds the pick channel of the current line, and VVxt and VVyt
        /// hold X and Y refid'd to it. VVampt, VVwidt and VVhawidt hold the amplitude, width and
        /// half-width of each peak PickPeak3 accepts, and VVind holds the sample index of those
        /// peaks. VVt is a mask used to cut X and Y down to the peak samples.
        /// </summary>
        protected CVV VVd, VVt, VVxt, VVyt, VVampt, VVwidt, VVhawidt, VVind;
        /// <summary>
        /// Accumulators filled across all lines and written to the target group. VVx, VVy, VVamp,
        /// VVwid, VVhawid and VVline get one entry per accepted peak; VVid and VVmask are built
        /// once the total is known. VVSurvID and VVSurvAnom are per line and go back to the survey
        /// database instead.
        /// </summary>
        protected CVV VVx, VVy, VVamp, VVwid, VVhawid, VVid, VVmask, VVline, VVSurvID, VVSurvAnom;

        /// <summary>
        /// Survey database path; the fill methods refresh it from the database box each time they
        /// run.
        /// </summary>
        protected string sDatabase;
        /// <summary>
        /// Name of the current line in the survey database. GetSiteDB reads it, and it is used when
        /// only the displayed line is processed.
        /// </summary>
        protected string sCurrentLine = "";

        protected string sTargetDatabase, sTargetGroup;
        protected string sChanToPickAnomalies;
        /// <summary>
        /// Names of the channels created in the target database. The width and half-width
        /// extensions are added to the pick channel name, so picking channel Mag gives Mag_Width
        /// and Mag_HalfWidth.
        /// </summary>
        protected string sOutputLineChannelName = "Line";
        protected string sOutputIDChannelName = "Target_ID";
        protected string sOutputMaskChannelName = "Target_Mask";
        protected string sOutputWidthChannelNameExtension = "_Width";
        protected string sOutputHalfWidthChannelNameExtension = "_HalfWidth";

        /// <summary>
        /// Minimum width and minimum half-amplitude width a peak must exceed. A value equal to the
        /// dummy turns that test off in PickPeak3.
        /// </summary>
        protected double dMinWidth, dMinHalfWidth;
        /// <summary>
        /// Timer values. Run starts the timer, and Execute reads it again before AddToReport writes
        /// both into the QC report.
        /// </summary>
        protected double rStartTime, rElapsedTime;

        /// <summary>
        /// iNewID is the next target ID to hand out; PickPeak3 advances it for each accepted peak.
        /// iAdditionalChannelsCount is the number of additional channels saved by the last run,
        /// which FillOtherChanList uses to re-check them. Execute declares its own local of the
        /// same name for the current run.
        /// </summary>
        protected int iNewID, iAdditionalChannelsCount;

        protected TargetGroupEnum eTargetGroup;

        #region Windows Form Stuff

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl1;
        private Ixritra.GX.Controls.ComboBoxControl cmbChannelToPickAnomalies;
        private Ixritra.GX.Controls.LabelControl lblChannelToPickAnomalies;
        private Ixritra.GX.Controls.LabelControl lblAdditionalChannels;
        private System.Windows.Forms.CheckedListBox clbAdditionalChannels;
        private Ixritra.GX.Controls.LabelControl lblMinimumAmplitude;
        private Ixritra.GX.Controls.EditRealControl tbMinimumAmplitude;
        private Ixritra.GX.Controls.LabelControl lblBaseLevel;
        private Ixritra.GX.Controls.EditRealControl tbBaseLevel;
        private Ixritra.GX.Controls.LabelControl lblLinesToProcess;
        private Ixritra.GX.Controls.ComboBoxControl cmbLinesToProcess;
        private Ixritra.GX.Controls.FileEditControl tbDatabase;
        private Ixritra.GX.Controls.LabelControl lblDatabase;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl2;
        private Ixritra.GX.Controls.LabelControl lblFiltering;
        private Ixritra.GX.Controls.LabelControl lblTargetGroup;
        private Ixritra.GX.Controls.LabelControl lblTargetDatabase;
        private Ixritra.GX.Controls.LabelControl lblMinWidth;
        private Ixritra.GX.Controls.LabelControl lblMinHalfWidth;
        private Ixritra.GX.Controls.ComboBoxControl cmbTargetGroup;
        private Ixritra.GX.Controls.FileEditControl tbTargetDatabase;
        private Ixritra.GX.Controls.EditRealControl tbMinWidth;
        private Ixritra.GX.Controls.EditRealControl tbMinHalfWidth;
        private Ixritra.GX.Controls.PanelControl panelControl1;
        private GX.Controls.INI ini;
        private System.ComponentModel.IContainer components;

        public uceanompick() { InitializeComponent(); }
        public uceanompick(int i) : base(i) { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void InitializeForm()
        {
            base.InitializeForm();
        }

        /// <summary>
        /// Runs the base checks and then, only while the mode is still New, asks what to do when
        /// the target group already exists. Without interaction the answer defaults to 1, which
        /// means append. Answer 2 fails validation and flags the group box; 1 sets Append and any
        /// other answer sets Overwrite. Because the mode stays changed, later calls skip the
        /// question, including the call at the start of Execute.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bOk = true;

            // validate dialog
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bOk = false;

            // append or overwrite if target symbol already exists
            if (bOk && eTargetGroup == TargetGroupEnum.New)
            {
                sTargetDatabase = tbTargetDatabase.strFilePath();

                if (File.Exists(sTargetDatabase))
                {
                    // The target database is locked only to look up the group. It is unlocked
                    // again whether or not the group is found.
                    CEDB hEDB = CEDB.Load(sTargetDatabase);
                    CDB hDB = hEDB.Lock();
                    sTargetGroup = cmbTargetGroup.strGetName();

                    if (hDB.FindSymb(sTargetGroup, (int)FE_SYMTYPE.FE_GROUP) != CALL.FIND_FAILED)
                    {
                        int iAnswer = 1;
                        if (CSYS.iInteractive() == 1)
                            iAnswer = CSYS.iDisplayQuestionWithCancel("UCEANOMPICK", string.Format("Target group \"{0}\" exists.\n\n[Yes] to append\n[No] to overwrite", sTargetGroup));

                        if (iAnswer == 2)
                        {
                            bOk = false;
                            string strError = "Type a new group name.";

                            if (bUseErrorProvider)
                                this.ControlErrorProvider.SetError(cmbTargetGroup, strError);
                        }
                        else
                            eTargetGroup = (iAnswer == 1) ? TargetGroupEnum.Append : TargetGroupEnum.Overwrite;
                    }

                    hEDB.UnLock();
                }
            }

            return (bOk);
        }

        /// <summary>
        /// Designer layout of the two group boxes and the buttons. It also binds the INI helper
        /// under group UCEANOMPICK. Four real parameters default to -1E+32, which GetOldParameters
        /// treats as unset, and five string parameters are each tied to one control. The two
        /// database boxes and the pick channel combo box are wired to handlers that refill the
        /// lists depending on them.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter2 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter3 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter4 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
			this.tbMinimumAmplitude = new Ixritra.GX.Controls.EditRealControl();
			this.tbBaseLevel = new Ixritra.GX.Controls.EditRealControl();
			this.tbMinWidth = new Ixritra.GX.Controls.EditRealControl();
			this.tbMinHalfWidth = new Ixritra.GX.Controls.EditRealControl();
			this.tbDatabase = new Ixritra.GX.Controls.FileEditControl();
			this.cmbLinesToProcess = new Ixritra.GX.Controls.ComboBoxControl();
			this.cmbChannelToPickAnomalies = new Ixritra.GX.Controls.ComboBoxControl();
			this.tbTargetDatabase = new Ixritra.GX.Controls.FileEditControl();
			this.cmbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
			this.lblAdditionalChannels = new Ixritra.GX.Controls.LabelControl();
			this.clbAdditionalChannels = new System.Windows.Forms.CheckedListBox();
			this.lblMinimumAmplitude = new Ixritra.GX.Controls.LabelControl();
			this.lblBaseLevel = new Ixritra.GX.Controls.LabelControl();
			this.lblLinesToProcess = new Ixritra.GX.Controls.LabelControl();
			this.lblDatabase = new Ixritra.GX.Controls.LabelControl();
			this.lblChannelToPickAnomalies = new Ixritra.GX.Controls.LabelControl();
			this.groupBoxControl2 = new Ixritra.GX.Controls.GroupBoxControl();
			this.lblMinWidth = new Ixritra.GX.Controls.LabelControl();
			this.lblMinHalfWidth = new Ixritra.GX.Controls.LabelControl();
			this.lblFiltering = new Ixritra.GX.Controls.LabelControl();
			this.lblTargetGroup = new Ixritra.GX.Controls.LabelControl();
			this.lblTargetDatabase = new Ixritra.GX.Controls.LabelControl();
			this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
			this.ini = new Ixritra.GX.Controls.INI(this.components);
			this.groupBoxControl1.SuspendLayout();
			this.groupBoxControl2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbMinimumAmplitude
			// 
			this.tbMinimumAmplitude.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbMinimumAmplitude.ErrorProviderBuddy = null;
			this.tbMinimumAmplitude.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbMinimumAmplitude.Location = new System.Drawing.Point(155, 125);
			this.tbMinimumAmplitude.MaximumLength = 32767;
			this.tbMinimumAmplitude.MinimumValue = 0;
			this.tbMinimumAmplitude.MinimumValueInclusive = false;
			this.tbMinimumAmplitude.Name = "tbMinimumAmplitude";
			this.tbMinimumAmplitude.Size = new System.Drawing.Size(180, 21);
			this.tbMinimumAmplitude.TabIndex = 4;
			// 
			// tbBaseLevel
			// 
			this.tbBaseLevel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbBaseLevel.ErrorProviderBuddy = null;
			this.tbBaseLevel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbBaseLevel.Location = new System.Drawing.Point(155, 98);
			this.tbBaseLevel.MaximumLength = 32767;
			this.tbBaseLevel.Name = "tbBaseLevel";
			this.tbBaseLevel.Size = new System.Drawing.Size(180, 21);
			this.tbBaseLevel.TabIndex = 3;
			// 
			// tbMinWidth
			// 
			this.tbMinWidth.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbMinWidth.ErrorProviderBuddy = null;
			this.tbMinWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbMinWidth.Location = new System.Drawing.Point(148, 152);
			this.tbMinWidth.MaximumLength = 32767;
			this.tbMinWidth.MinimumValue = 0;
			this.tbMinWidth.Name = "tbMinWidth";
			this.tbMinWidth.Required = false;
			this.tbMinWidth.Size = new System.Drawing.Size(131, 21);
			this.tbMinWidth.TabIndex = 3;
			// 
			// tbMinHalfWidth
			// 
			this.tbMinHalfWidth.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbMinHalfWidth.ErrorProviderBuddy = null;
			this.tbMinHalfWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbMinHalfWidth.Location = new System.Drawing.Point(148, 125);
			this.tbMinHalfWidth.MaximumLength = 32767;
			this.tbMinHalfWidth.MinimumValue = 0;
			this.tbMinHalfWidth.Name = "tbMinHalfWidth";
			this.tbMinHalfWidth.Required = false;
			this.tbMinHalfWidth.Size = new System.Drawing.Size(131, 21);
			this.tbMinHalfWidth.TabIndex = 2;
			// 
			// tbDatabase
			// 
			this.tbDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbDatabase.BrowseQuery = "Select File(s)";
			this.tbDatabase.ErrorProviderBuddy = null;
			this.tbDatabase.Filters = new GX.Controls.Helpers.FileFilters[] {
        ((GX.Controls.Helpers.FileFilters)(GX.Controls.Helpers.FileFilters.DEFINED | GX.Controls.Helpers.FileFilters.IXRITRA_DATABASES))};
			this.tbDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbDatabase.Location = new System.Drawing.Point(155, 19);
			this.tbDatabase.Name = "tbDatabase";
			this.tbDatabase.Size = new System.Drawing.Size(180, 21);
			this.tbDatabase.TabIndex = 0;
			this.tbDatabase.TextChanged += new System.EventHandler(this.tbDatabase_TextChanged);
			// 
			// cmbLinesToProcess
			// 
			this.cmbLinesToProcess.DataSource = null;
			this.cmbLinesToProcess.DefaultValue = "";
			this.cmbLinesToProcess.ErrorProviderBuddy = null;
			this.cmbLinesToProcess.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.cmbLinesToProcess.Force = true;
			this.cmbLinesToProcess.Location = new System.Drawing.Point(155, 46);
			this.cmbLinesToProcess.Name = "cmbLinesToProcess";
			this.cmbLinesToProcess.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NAME;
			this.cmbLinesToProcess.Required = true;
			this.cmbLinesToProcess.Size = new System.Drawing.Size(180, 21);
			this.cmbLinesToProcess.TabIndex = 1;
			// 
			// cmbChannelToPickAnomalies
			// 
			this.cmbChannelToPickAnomalies.DataSource = null;
			this.cmbChannelToPickAnomalies.DefaultValue = "";
			this.cmbChannelToPickAnomalies.ErrorProviderBuddy = null;
			this.cmbChannelToPickAnomalies.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.cmbChannelToPickAnomalies.Force = true;
			this.cmbChannelToPickAnomalies.Location = new System.Drawing.Point(155, 71);
			this.cmbChannelToPickAnomalies.Name = "cmbChannelToPickAnomalies";
			this.cmbChannelToPickAnomalies.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NAME;
			this.cmbChannelToPickAnomalies.Required = true;
			this.cmbChannelToPickAnomalies.Size = new System.Drawing.Size(180, 21);
			this.cmbChannelToPickAnomalies.TabIndex = 2;
			this.cmbChannelToPickAnomalies.SelectedValueChanged += new System.EventHandler(this.cmbChannelToPickAnomalies_SelectedValueChanged);
			// 
			// tbTargetDatabase
			// 
			this.tbTargetDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbTargetDatabase.BrowseQuery = "Select File(s)";
			this.tbTargetDatabase.ErrorProviderBuddy = null;
			this.tbTargetDatabase.FileMustBeWriteable = Ixritra.GX.Controls.FileMustBeWriteableEnum.YES;
			this.tbTargetDatabase.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.NO;
			this.tbTargetDatabase.Filters = new GX.Controls.Helpers.FileFilters[] {
        ((GX.Controls.Helpers.FileFilters)(GX.Controls.Helpers.FileFilters.DEFINED | GX.Controls.Helpers.FileFilters.IXRITRA_DATABASES))};
			this.tbTargetDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.tbTargetDatabase.Location = new System.Drawing.Point(99, 19);
			this.tbTargetDatabase.Name = "tbTargetDatabase";
			this.tbTargetDatabase.Size = new System.Drawing.Size(180, 21);
			this.tbTargetDatabase.TabIndex = 0;
			this.tbTargetDatabase.TextChanged += new System.EventHandler(this.tbTargetDatabase_TextChanged);
			// 
			// cmbTargetGroup
			// 
			this.cmbTargetGroup.DataSource = null;
			this.cmbTargetGroup.DefaultValue = "";
			this.cmbTargetGroup.ErrorProviderBuddy = null;
			this.cmbTargetGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.cmbTargetGroup.Force = false;
			this.cmbTargetGroup.Location = new System.Drawing.Point(99, 46);
			this.cmbTargetGroup.Name = "cmbTargetGroup";
			this.cmbTargetGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NAME;
			this.cmbTargetGroup.Required = true;
			this.cmbTargetGroup.Size = new System.Drawing.Size(180, 21);
			this.cmbTargetGroup.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(601, 287);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(520, 287);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// groupBoxControl1
			// 
			this.groupBoxControl1.Controls.Add(this.lblAdditionalChannels);
			this.groupBoxControl1.Controls.Add(this.clbAdditionalChannels);
			this.groupBoxControl1.Controls.Add(this.lblMinimumAmplitude);
			this.groupBoxControl1.Controls.Add(this.tbMinimumAmplitude);
			this.groupBoxControl1.Controls.Add(this.lblBaseLevel);
			this.groupBoxControl1.Controls.Add(this.tbBaseLevel);
			this.groupBoxControl1.Controls.Add(this.lblLinesToProcess);
			this.groupBoxControl1.Controls.Add(this.cmbLinesToProcess);
			this.groupBoxControl1.Controls.Add(this.tbDatabase);
			this.groupBoxControl1.Controls.Add(this.lblDatabase);
			this.groupBoxControl1.Controls.Add(this.cmbChannelToPickAnomalies);
			this.groupBoxControl1.Controls.Add(this.lblChannelToPickAnomalies);
			this.groupBoxControl1.Location = new System.Drawing.Point(17, 15);
			this.groupBoxControl1.Name = "groupBoxControl1";
			this.groupBoxControl1.Size = new System.Drawing.Size(355, 247);
			this.groupBoxControl1.TabIndex = 0;
			this.groupBoxControl1.TabStop = false;
			this.groupBoxControl1.Text = "Survey Database";
			// 
			// lblAdditionalChannels
			// 
			this.lblAdditionalChannels.Location = new System.Drawing.Point(16, 155);
			this.lblAdditionalChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblAdditionalChannels.Name = "lblAdditionalChannels";
			this.lblAdditionalChannels.Size = new System.Drawing.Size(103, 13);
			this.lblAdditionalChannels.TabIndex = 16;
			this.lblAdditionalChannels.Text = "Additional channels:";
			// 
			// clbAdditionalChannels
			// 
			this.clbAdditionalChannels.CheckOnClick = true;
			this.clbAdditionalChannels.FormattingEnabled = true;
			this.clbAdditionalChannels.Location = new System.Drawing.Point(155, 151);
			this.clbAdditionalChannels.Name = "clbAdditionalChannels";
			this.clbAdditionalChannels.Size = new System.Drawing.Size(180, 84);
			this.clbAdditionalChannels.TabIndex = 5;
			// 
			// lblMinimumAmplitude
			// 
			this.lblMinimumAmplitude.BuddyControl = this.tbMinimumAmplitude;
			this.lblMinimumAmplitude.Location = new System.Drawing.Point(16, 128);
			this.lblMinimumAmplitude.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMinimumAmplitude.Name = "lblMinimumAmplitude";
			this.lblMinimumAmplitude.Size = new System.Drawing.Size(100, 13);
			this.lblMinimumAmplitude.TabIndex = 13;
			this.lblMinimumAmplitude.Text = "Minimum amplitude:";
			// 
			// lblBaseLevel
			// 
			this.lblBaseLevel.BuddyControl = this.tbBaseLevel;
			this.lblBaseLevel.Location = new System.Drawing.Point(16, 101);
			this.lblBaseLevel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblBaseLevel.Name = "lblBaseLevel";
			this.lblBaseLevel.Size = new System.Drawing.Size(59, 13);
			this.lblBaseLevel.TabIndex = 10;
			this.lblBaseLevel.Text = "Base level:";
			// 
			// lblLinesToProcess
			// 
			this.lblLinesToProcess.BuddyControl = this.cmbLinesToProcess;
			this.lblLinesToProcess.Location = new System.Drawing.Point(16, 49);
			this.lblLinesToProcess.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLinesToProcess.Name = "lblLinesToProcess";
			this.lblLinesToProcess.Size = new System.Drawing.Size(88, 13);
			this.lblLinesToProcess.TabIndex = 7;
			this.lblLinesToProcess.Text = "Lines to process:";
			// 
			// lblDatabase
			// 
			this.lblDatabase.BuddyControl = this.tbDatabase;
			this.lblDatabase.Location = new System.Drawing.Point(16, 22);
			this.lblDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(38, 13);
			this.lblDatabase.TabIndex = 3;
			this.lblDatabase.Text = "Name:";
			// 
			// lblChannelToPickAnomalies
			// 
			this.lblChannelToPickAnomalies.BuddyControl = this.cmbChannelToPickAnomalies;
			this.lblChannelToPickAnomalies.Location = new System.Drawing.Point(16, 74);
			this.lblChannelToPickAnomalies.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblChannelToPickAnomalies.Name = "lblChannelToPickAnomalies";
			this.lblChannelToPickAnomalies.Size = new System.Drawing.Size(134, 13);
			this.lblChannelToPickAnomalies.TabIndex = 0;
			this.lblChannelToPickAnomalies.Text = "Channel to pick anomalies:";
			// 
			// groupBoxControl2
			// 
			this.groupBoxControl2.Controls.Add(this.cmbTargetGroup);
			this.groupBoxControl2.Controls.Add(this.tbTargetDatabase);
			this.groupBoxControl2.Controls.Add(this.tbMinWidth);
			this.groupBoxControl2.Controls.Add(this.tbMinHalfWidth);
			this.groupBoxControl2.Controls.Add(this.lblMinWidth);
			this.groupBoxControl2.Controls.Add(this.lblMinHalfWidth);
			this.groupBoxControl2.Controls.Add(this.lblFiltering);
			this.groupBoxControl2.Controls.Add(this.lblTargetGroup);
			this.groupBoxControl2.Controls.Add(this.lblTargetDatabase);
			this.groupBoxControl2.Location = new System.Drawing.Point(378, 15);
			this.groupBoxControl2.Name = "groupBoxControl2";
			this.groupBoxControl2.Size = new System.Drawing.Size(299, 247);
			this.groupBoxControl2.TabIndex = 1;
			this.groupBoxControl2.TabStop = false;
			this.groupBoxControl2.Text = "Target Database";
			// 
			// lblMinWidth
			// 
			this.lblMinWidth.BuddyControl = this.tbMinWidth;
			this.lblMinWidth.Location = new System.Drawing.Point(16, 155);
			this.lblMinWidth.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMinWidth.Name = "lblMinWidth";
			this.lblMinWidth.Size = new System.Drawing.Size(120, 13);
			this.lblMinWidth.TabIndex = 8;
			this.lblMinWidth.Text = "Min width at base level:";
			// 
			// lblMinHalfWidth
			// 
			this.lblMinHalfWidth.BuddyControl = this.tbMinHalfWidth;
			this.lblMinHalfWidth.Location = new System.Drawing.Point(16, 128);
			this.lblMinHalfWidth.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMinHalfWidth.Name = "lblMinHalfWidth";
			this.lblMinHalfWidth.Size = new System.Drawing.Size(127, 13);
			this.lblMinHalfWidth.TabIndex = 6;
			this.lblMinHalfWidth.Text = "Min half-amplitude width:";
			// 
			// lblFiltering
			// 
			this.lblFiltering.Location = new System.Drawing.Point(16, 101);
			this.lblFiltering.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblFiltering.Name = "lblFiltering";
			this.lblFiltering.Size = new System.Drawing.Size(82, 13);
			this.lblFiltering.TabIndex = 4;
			this.lblFiltering.Text = "Target filtering:";
			// 
			// lblTargetGroup
			// 
			this.lblTargetGroup.BuddyControl = this.cmbTargetGroup;
			this.lblTargetGroup.Location = new System.Drawing.Point(16, 49);
			this.lblTargetGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblTargetGroup.Name = "lblTargetGroup";
			this.lblTargetGroup.Size = new System.Drawing.Size(40, 13);
			this.lblTargetGroup.TabIndex = 2;
			this.lblTargetGroup.Text = "Group:";
			// 
			// lblTargetDatabase
			// 
			this.lblTargetDatabase.BuddyControl = this.tbTargetDatabase;
			this.lblTargetDatabase.Location = new System.Drawing.Point(16, 22);
			this.lblTargetDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblTargetDatabase.Name = "lblTargetDatabase";
			this.lblTargetDatabase.Size = new System.Drawing.Size(38, 13);
			this.lblTargetDatabase.TabIndex = 0;
			this.lblTargetDatabase.Text = "Name:";
			// 
			// panelControl1
			// 
			this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelControl1.Location = new System.Drawing.Point(0, 275);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(690, 47);
			this.panelControl1.TabIndex = 2;
			// 
			// ini
			// 
			this.ini.ContainerControl = this;
			this.ini.GroupName = "UCEANOMPICK";
			this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
			this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
			realParameter1.BuddyControl = this.tbMinimumAmplitude;
			realParameter1.DefaultValue = -1E+32;
			realParameter1.HelpDescription = "(none)";
			realParameter1.Name = "MINIMUMAMPLITUDE";
			realParameter2.BuddyControl = this.tbBaseLevel;
			realParameter2.DefaultValue = -1E+32;
			realParameter2.HelpDescription = "(none)";
			realParameter2.Name = "BASELEVEL";
			realParameter3.BuddyControl = this.tbMinWidth;
			realParameter3.DefaultValue = -1E+32;
			realParameter3.HelpDescription = "(none)";
			realParameter3.Name = "MINWIDTH";
			realParameter4.BuddyControl = this.tbMinHalfWidth;
			realParameter4.DefaultValue = -1E+32;
			realParameter4.HelpDescription = "(none)";
			realParameter4.Name = "MINHALFWIDTH";
			this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2,
        realParameter3,
        realParameter4};
			stringParameter1.BuddyControl = this.tbDatabase;
			stringParameter1.DefaultValue = "";
			stringParameter1.HelpDescription = "(none)";
			stringParameter1.Name = "DATABASE";
			stringParameter2.BuddyControl = this.cmbLinesToProcess;
			stringParameter2.DefaultValue = "";
			stringParameter2.HelpDescription = "(none)";
			stringParameter2.Name = "LINESTOPROCESS";
			stringParameter3.BuddyControl = this.cmbChannelToPickAnomalies;
			stringParameter3.DefaultValue = "";
			stringParameter3.HelpDescription = "(none)";
			stringParameter3.Name = "CHANNELTOPICKANOMALIES";
			stringParameter4.BuddyControl = this.tbTargetDatabase;
			stringParameter4.DefaultValue = "";
			stringParameter4.HelpDescription = "(none)";
			stringParameter4.Name = "TARGETDATABASE";
			stringParameter5.BuddyControl = this.cmbTargetGroup;
			stringParameter5.DefaultValue = "";
			stringParameter5.HelpDescription = "(none)";
			stringParameter5.Name = "TARGETGROUP";
			this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5};
			// 
			// uceanompick
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(690, 322);
			this.Controls.Add(this.groupBoxControl2);
			this.Controls.Add(this.groupBoxControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelControl1);
			this.HelpTopicID = "geocsusace_gxnet.uceanompick_gx";
			this.Name = "uceanompick";
			this.Text = "Find Peaks";
			this.groupBoxControl1.ResumeLayout(false);
			this.groupBoxControl1.PerformLayout();
			this.groupBoxControl2.ResumeLayout(false);
			this.groupBoxControl2.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Entry point. The timer starts first, so the elapsed time in the report includes the time
        /// spent in the dialog. In interactive mode the dialog runs and the OK handler does the
        /// work. Otherwise the INI helper fills the controls from saved settings and Execute runs
        /// with them.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);

            InitializeForm();

            if (1 == CSYS.iInteractive())
            {
                try
                {
                    // Saved settings are loaded before the dialog is shown, so the controls and
                    // lists open with the previous run's values.
                    GetOldParameters();
                    ShowDialog();
                }
                catch (System.Exception exception)
                {
                    // An exception with an empty message is dropped without showing a message box.
                    if (exception.Message.Length > 0)
                        MessageBox.Show(exception.Message, "UCEANOMPICK", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                try
                {
                    // The controls are filled from saved settings first. GetOldParameters then
                    // sets the lists and values that Execute reads from the controls.
                    this.ini.RefreshControls();
                    GetOldParameters();
                    Execute();
                }
                catch (Exception exc)
                {
                    // The survey lock and any field VVs are disposed, and the message is shown if
                    // it has text. The method then returns without rethrowing.
                    if (hSDB != null)
                        hSDB.Dispose();
                    if (VVd != null)
                        VVd.Dispose();
                    if (VVt != null)
                        VVt.Dispose();
                    if (VVxt != null)
                        VVxt.Dispose();
                    if (VVyt != null)
                        VVyt.Dispose();
                    if (VVampt != null)
                        VVampt.Dispose();
                    if (VVwidt != null)
                        VVwidt.Dispose();
                    if (VVhawidt != null)
                        VVhawidt.Dispose();
                    if (VVind != null)
                        VVind.Dispose();
                    if (VVx != null)
                        VVx.Dispose();
                    if (VVy != null)
                        VVy.Dispose();
                    if (VVamp != null)
                        VVamp.Dispose();
                    if (VVwid != null)
                        VVwid.Dispose();
                    if (VVhawid != null)
                        VVhawid.Dispose();
                    if (VVid != null)
                        VVid.Dispose();
                    if (VVmask != null)
                        VVmask.Dispose();
                    if (VVline != null)
                        VVline.Dispose();
                    if (VVSurvID != null)
                        VVSurvID.Dispose();
                    if (VVSurvAnom != null)
                        VVSurvAnom.Dispose();

                    if (exc.Message.Length > 0)
                        CSYS.DisplayMessage("UCEANOMPICK", exc.Message);
                    return;
                }
            }
        }

        #region Run
        //*****************************************************************
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The order of steps matters. The dialog is validated, the database contents are
            // checked, and the additional-channel choices and INI values are saved to disk before
            // Execute runs, so the settings are kept even if Execute fails.
            try
            {
                if (!this.bValidateDialog())
                {
                    // Setting DialogResult to None keeps the form open so the input can be
                    // corrected.
                    DialogResult = DialogResult.None;
                    return;
                }

                ValidateAllInput();
                SetParameters();

                this.ini.SyncDiskToMatchCurrentControls();

                Execute();

                Close();
            }
            catch (Exception exc)
            {
                // On failure the form stays open. The shared handles and VVs are disposed and the
                // message is shown.
                if (hSDB != null)
                    hSDB.Dispose();
                if (VVd != null)
                    VVd.Dispose();
                if (VVt != null)
                    VVt.Dispose();
                if (VVxt != null)
                    VVxt.Dispose();
                if (VVyt != null)
                    VVyt.Dispose();
                if (VVampt != null)
                    VVampt.Dispose();
                if (VVwidt != null)
                    VVwidt.Dispose();
                if (VVhawidt != null)
                    VVhawidt.Dispose();
                if (VVind != null)
                    VVind.Dispose();
                if (VVx != null)
                    VVx.Dispose();
                if (VVy != null)
                    VVy.Dispose();
                if (VVamp != null)
                    VVamp.Dispose();
                if (VVwid != null)
                    VVwid.Dispose();
                if (VVhawid != null)
                    VVhawid.Dispose();
                if (VVid != null)
                    VVid.Dispose();
                if (VVmask != null)
                    VVmask.Dispose();
                if (VVline != null)
                    VVline.Dispose();
                if (VVSurvID != null)
                    VVSurvID.Dispose();
                if (VVSurvAnom != null)
                    VVSurvAnom.Dispose();

                if (exc.Message.Length > 0)
                    MessageBox.Show(exc.Message, "UCEANOMPICK", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        //*****************************************************************
        private void Execute()
        {
            // Let's do this first
            string strError = string.Empty;
            // Validates again without the error provider and aborts on failure. This also covers
            // the non-interactive path, which never goes through the OK handler.
            if (!bValidateDialog(ref strError, false))
                CSYS.Abort(strError);

            int i, k;

            // Channel slots are offset by two. Slots 0 and 1 are IPEEKHERE placeholders, and
            // checked additional channel i sits in slot i+2, the same numbering as the CHAN2,
            // CHAN3 settings written at the end. With two checked channels the arrays have four
            // slots.
            int iAdditionalChannelsCount = this.clbAdditionalChannels.CheckedItems.Count;
            int iSelectedChannelsCount = iAdditionalChannelsCount + 2;
            int[] anIChans = new int[iSelectedChannelsCount];
            int[] anOChans = new int[iSelectedChannelsCount];

            CVV[] VVch = new CVV[iSelectedChannelsCount];
            CVV[] VVoch = new CVV[iSelectedChannelsCount];
            CEDB hTargetEDB = null;
            CDB hTargetDB = null;

            try
            {
                // Inputs are read from the controls here, so the interactive and batch paths use
                // the same values.
                this.sDatabase = tbDatabase.strFilePath();
                this.sChanToPickAnomalies = this.cmbChannelToPickAnomalies.strGetName();
                this.sTargetDatabase = tbTargetDatabase.strFilePath();
                this.sTargetGroup = cmbTargetGroup.strGetName();
                this.dMinWidth = tbMinWidth.dGetValue();
                this.dMinHalfWidth = tbMinHalfWidth.dGetValue();

                GetSiteDB(this.sDatabase);

                // Stores the target database path as a setting on the survey database.
                hSDB.SetRegSymbSetting(CALL.ALL, "OM.TARGET_GDB", sTargetDatabase);

                // Symbols of the current X and Y channels and of the pick channel. They are locked
                // so their data can be read for every line.
                int iX = hSDB.GetXYZChanSymb((int)DB_CHAN.X);
                int iY = hSDB.GetXYZChanSymb((int)DB_CHAN.Y);
                int iPeaks = hSDB.FindChan(sChanToPickAnomalies);

                anIChans[0] = CALL.IPEEKHERE;
                anIChans[1] = CALL.IPEEKHERE;
                anOChans[0] = CALL.IPEEKHERE;
                anOChans[1] = CALL.IPEEKHERE;

                for (i = 0; i < iAdditionalChannelsCount; i++)
                {
                    k = i + 2;
                    anIChans[k] = (iAdditionalChannelsCount > i) ? hSDB.FindChan(this.clbAdditionalChannels.CheckedItems[i].ToString()) : CALL.IPEEKHERE;
                }

                hSDB.LockSymb(iX, (int)FE_LOCK.MODIFY, -1);
                hSDB.LockSymb(iY, (int)FE_LOCK.MODIFY, -1);
                hSDB.LockSymb(iPeaks, (int)FE_LOCK.MODIFY, -1);

                for (i = 0; i < iAdditionalChannelsCount; i++)
                {
                    k = i + 2;
                    if (CALL.IPEEKHERE != anIChans[k])
                    {
                        hSDB.LockSymb(anIChans[k], (int)FE_LOCK.MODIFY, -1);
                        // A channel protected as current is unprotected before it is used.
                        if ((int)FE_CHANPROTECT.PROT_CURRENT == hSDB.iGetChanProtect(anIChans[k]))
                            hSDB.SetChanProtect(anIChans[k], (int)FE_CHANPROTECT.PROT_NONE);
                    }
                }

                // create the output channels
                string sIDChanName = string.Format("{0}_Target_ID", this.sChanToPickAnomalies);
                // Two survey channels are rebuilt on every run. <pick>_Target_ID (LONG) carries
                // the target ID at each accepted peak sample and <pick>_anom (DOUBLE) carries the
                // peak amplitude; every other sample is dummy. An existing channel of either name
                // is deleted first, so picks from earlier runs are not kept.
                string sMaskChanName = string.Format("{0}_anom", this.sChanToPickAnomalies);

                //delete the old ID channel, if it exists
                int iSymb = hSDB.FindSymb(sIDChanName, (int)FE_SYMTYPE.FE_CHAN);
                if (iSymb != CALL.FIND_FAILED)
                {
                    // The symbol has to be locked for modification before DeleteSymb.
                    hSDB.LockSymb(iSymb, (int)FE_LOCK.MODIFY, CALL.ALL);
                    hSDB.DeleteSymb(iSymb);
                }

                //create a new ID channel
                iSymb = hSDB.CreateSymb(sIDChanName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.LONG);
                uceutils.SetChanDecimal(hSDB, iSymb, ChanDecimalEnum.Low);
                hSDB.LockSymb(iSymb, (int)FE_LOCK.MODIFY, CALL.ALL);

                //delete the old mask channel, if it exists
                int iSymb2 = hSDB.FindSymb(sMaskChanName, (int)FE_SYMTYPE.FE_CHAN);
                if (iSymb2 != CALL.FIND_FAILED)
                {
                    hSDB.LockSymb(iSymb2, (int)FE_LOCK.MODIFY, CALL.ALL);
                    hSDB.DeleteSymb(iSymb2);
                }

                //create a new mask channel
                iSymb2 = hSDB.CreateSymb(sMaskChanName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.DOUBLE);
                uceutils.SetChanDecimal(hSDB, iSymb2, ChanDecimalEnum.Low);
                hSDB.LockSymb(iSymb2, (int)FE_LOCK.MODIFY, CALL.ALL);

                this.VVd = CVV.Create();
                this.VVt = CVV.Create();
                this.VVxt = CVV.Create();
                this.VVyt = CVV.Create();
                this.VVampt = CVV.Create();
                this.VVwidt = CVV.Create();
                this.VVhawidt = CVV.Create();

                for (i = 0; i < iAdditionalChannelsCount; i++)
                {
                    k = i + 2;
                    if (CALL.IPEEKHERE != anIChans[k])
                    {
                        // Each extra-channel VV is created with the type of its source channel.
                        int iType = hSDB.iGetChanType(anIChans[k]);
                        VVch[k] = CVV.CreateExt(iType);
                    }
                }

                this.VVind = CVV.Create(FE_VV.LONG);
                this.VVx = CVV.Create();
                this.VVy = CVV.Create();
                this.VVamp = CVV.Create();
                this.VVwid = CVV.Create();
                this.VVhawid = CVV.Create();

                for (i = 0; i < iAdditionalChannelsCount; i++)
                {
                    k = i + 2;
                    if (CALL.IPEEKHERE != anIChans[k])
                    {
                        int iType = hSDB.iGetChanType(anIChans[k]);
                        VVoch[k] = CVV.CreateExt(iType);
                    }
                }

                // VVid, VVmask and VVSurvID are LONG to match the LONG ID and mask channels.
                // VVline is STRING16 like the target Line channel.
                this.VVid = CVV.Create(FE_VV.LONG);
                this.VVmask = CVV.Create(FE_VV.LONG);
                this.VVline = CVV.Create(FE_VV.STRING16);
                this.VVSurvID = CVV.Create(FE_VV.LONG);
                this.VVSurvAnom = CVV.Create();

                // Lines to process. S uses the selection as it stands, D selects only the line
                // that was current when the survey database was loaded, and A selects every line.
                // For D and A the old selection is saved in iSelect and restored after the loop.
                int iSelect = 0;
                if (false == cmbLinesToProcess.strGetValue().Equals("S"))
                {
                    iSelect = hSDB.GetSelect();

                    if (cmbLinesToProcess.strGetValue().Equals("D"))
                    {
                        hSDB.Select("", (int)FE_SELECT.EXCLUDE);
                        hSDB.Select(this.sCurrentLine, (int)FE_SELECT.INCLUDE);
                    }
                    else if (cmbLinesToProcess.strGetValue().Equals("A"))
                        // Select everything
                        hSDB.Select("", (int)FE_SELECT.INCLUDE);
                }

                // GetLastID returns -1 unless it is appending to an existing group that has an ID
                // channel. A new or overwritten group therefore numbers its targets from 0. An
                // append starts one past the value GetLastID reads, so 7 gives 8.
                int iLastID = GetLastID();
                iNewID = iLastID + 1;

                int iTotalLen = 0;

                string sLineName = "";

                // iLine is the symbol number of the lines
                int iLine = hSDB.FirstSelLine();
                double rFidStart = 0, rFidIncr = 1;
                // Each pass handles one selected line. It reads the data, picks the peaks, keeps
                // only the peak rows of X, Y and the extra channels, appends them to the
                // accumulators, and writes the two survey marker channels for that line.
                while (1 == hSDB.iIsLineValid(iLine))
                {
                    hSDB.IGetSymbName(iLine, ref sLineName);

                    // Get all of the needed channels for the Pick Peaks
                    hSDB.GetChanVV(iLine, iPeaks, VVd);
                    // The pick channel's fiducial start and increment become the reference. X, Y
                    // and the extra channels are refid'd to it so that sample n is the same point
                    // in every VV; PickPeak3 checks this by comparing lengths.
                    rFidStart = VVd.rGetFidStart();
                    rFidIncr = VVd.rGetFidIncr();

                    hSDB.GetChanVV(iLine, iX, VVxt);
                    VVxt.ReFidVV(VVd);

                    hSDB.GetChanVV(iLine, iY, VVyt);
                    VVyt.ReFidVV(VVd);

                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        if (CALL.IPEEKHERE != anIChans[k])
                        {
                            hSDB.GetChanVV(iLine, anIChans[k], VVch[k]);
                            VVch[k].ReFidVV(VVd);
                        }
                    }

                    // Set up and clear the VV for the Survey ID
                    VVSurvID.SetFidStart(rFidStart);
                    VVSurvID.SetFidIncr(rFidIncr);

                    VVSurvAnom.SetFidStart(rFidStart);
                    VVSurvAnom.SetFidIncr(rFidIncr);

                    // Both marker VVs cover the whole line and start all dummy. PickPeak3 sets
                    // only the samples where it accepts a peak.
                    VVSurvID.SetLen(VVd.iLength());
                    VVSurvID.FillInt(CALL.IDUMMY);

                    VVSurvAnom.SetLen(VVd.iLength());
                    VVSurvAnom.FillReal(CALL.RDUMMY);

                    // Base level and minimum amplitude are read from the controls again for every
                    // line.
                    PickPeak3(tbBaseLevel.dGetValue(), tbMinimumAmplitude.dGetValue());

                    int iNewLen = VVd.iLength();

                    // VVt is made line-length and all dummy, then IndexInsert places each peak
                    // amplitude at its peak index. Pruning X, Y and the extra channels against it
                    // leaves only the peak samples, in index order, matching the order of VVampt.
                    // For example, peaks at samples 4 and 9 of a 20-sample line leave two rows.
                    VVt.SetLen(iNewLen);
                    VVt.FillInt(CALL.IDUMMY);

                    VVt.IndexInsert(VVampt, VVind);
                    Ixritra.Desktop.GXNet.CVVU.Prune(VVxt, VVt);
                    Ixritra.Desktop.GXNet.CVVU.Prune(VVyt, VVt);

                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        if (CALL.IPEEKHERE != anIChans[k])
                            Ixritra.Desktop.GXNet.CVVU.Prune(VVch[k], VVt);
                    }

                    // Per-line results are appended, so the accumulators hold the peaks of all
                    // lines back to back in line order.
                    VVx.Append(VVxt);
                    VVy.Append(VVyt);
                    VVamp.Append(VVampt);
                    VVwid.Append(VVwidt);
                    VVhawid.Append(VVhawidt);

                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        if (CALL.IPEEKHERE != anIChans[k])
                            VVoch[k].Append(VVch[k]);
                    }

                    // PickPeak3 trimmed VVind to the peak count, so iLen is the number of peaks on
                    // this line, and that many Line entries get the line name. For example, 3
                    // peaks on line L10 after 5 earlier peaks fill VVline entries 5 to 7.
                    int iLen = VVind.iLength();

                    VVline.SetLen(iTotalLen + iLen);
                    VVline.SetStringN(iTotalLen, iLen, sLineName);

                    // Marker channels are written to the survey database line by line. Lines with
                    // no peaks get all-dummy channels.
                    hSDB.PutChanVV(iLine, iSymb, VVSurvID);
                    hSDB.PutChanVV(iLine, iSymb2, VVSurvAnom);

                    iTotalLen += iLen;

                    iLine = hSDB.NextSelLine(iLine);
                }

                if (false == cmbLinesToProcess.strGetValue().Equals("S"))
                    hSDB.SetSelect(iSelect);

                // The target database is touched only when at least one peak was found; otherwise
                // the only result is the No peaks message.
                if (iTotalLen > 0)
                {
                    // The target database is unloaded and all databases are unloaded before
                    // writing. Because UnLoadAll also covers the survey database, its lock is
                    // released first and taken again afterwards, and the channel locks and
                    // unprotect steps are repeated.
                    CEDB.UnLoad(this.sTargetDatabase);

                    ReleaseSiteDB(this.sDatabase);

                    CEDB.UnLoadAll();

                    GetSiteDB(this.sDatabase);

                    hSDB.LockSymb(iX, (int)FE_LOCK.MODIFY, -1);
                    hSDB.LockSymb(iY, (int)FE_LOCK.MODIFY, -1);
                    hSDB.LockSymb(iPeaks, (int)FE_LOCK.MODIFY, -1);

                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        if (CALL.IPEEKHERE != anIChans[k])
                        {
                            hSDB.LockSymb(anIChans[k], (int)FE_LOCK.MODIFY, -1);
                            if ((int)FE_CHANPROTECT.PROT_CURRENT == hSDB.iGetChanProtect(anIChans[k]))
                                hSDB.SetChanProtect(anIChans[k], (int)FE_CHANPROTECT.PROT_NONE);
                        }
                    }

                    // Creates the target database when the file does not exist yet, so New mode
                    // works on a fresh path.
                    if (false == File.Exists(this.sTargetDatabase))
                        CDB.Create(this.sTargetDatabase, 250, 50, 400, 10, 100, "SUPER", "");

                    CEDB hEDB = CEDB.Load(this.sTargetDatabase);
                    CDB hDB = hEDB.Lock();
                    hTargetEDB = hEDB;
                    hTargetDB = hDB;
                    // Append reuses the existing group. Overwrite deletes it and then goes on to
                    // create it again, and New creates it. A created group gets a class built by
                    // GenValidClassName.
                    int iGroup = CALL.FIND_FAILED;

                    if (this.eTargetGroup == TargetGroupEnum.Append)
                    {
                        iGroup = hDB.FindSymb(sTargetGroup, (int)FE_SYMTYPE.FE_GROUP);
                        hDB.LockSymb(iGroup, (int)FE_LOCK.MODIFY, CALL.ALL);
                    }
                    else
                    {
                        if (this.eTargetGroup == TargetGroupEnum.Overwrite)
                        {
                            iGroup = hDB.FindSymb(sTargetGroup, (int)FE_SYMTYPE.FE_GROUP);
                            hDB.LockSymb(iGroup, (int)FE_LOCK.MODIFY, CALL.ALL);
                            hDB.DeleteSymb(iGroup);
                        }

                        iGroup = hDB.CreateSymb(sTargetGroup, (int)FE_SYMTYPE.FE_GROUP, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.FILLEDPJ);
                        hDB.LockSymb(iGroup, (int)FE_LOCK.MODIFY, CALL.ALL);
                        hDB.SetGroupClass(iGroup, GenValidClassName("TARGETS", this.sChanToPickAnomalies));
                    }

                    // The target uses the same X and Y channel names as the survey. An existing
                    // target channel of that name is reused; otherwise the definition is copied
                    // across with DupSymbAcross.
                    string sXChan = string.Empty;
                    hSDB.IGetXYZChan((int)DB_CHAN.X, ref sXChan);

                    string sYChan = string.Empty;
                    hSDB.IGetXYZChan((int)DB_CHAN.Y, ref sYChan);

                    // Check that the channels are not already in the database
                    int iMyX = hDB.FindSymb(sXChan, (int)FE_SYMTYPE.FE_CHAN);
                    if (iMyX == CALL.FIND_FAILED)
                        iMyX = hSDB.DupSymbAcross(hDB, iX); // Make a copy if not

                    int iMyY = hDB.FindSymb(sYChan, (int)FE_SYMTYPE.FE_CHAN);
                    if (iMyY == CALL.FIND_FAILED)
                        iMyY = hSDB.DupSymbAcross(hDB, iY);

                    // The pick channel is carried into the target in the same way and receives the
                    // peak amplitudes.
                    int iMyPeaks = hDB.FindSymb(this.sChanToPickAnomalies, (int)FE_SYMTYPE.FE_CHAN);
                    if (iMyPeaks == CALL.FIND_FAILED)
                        iMyPeaks = hSDB.DupSymbAcross(hDB, iPeaks);

                    // Marks these channels as the target's current X and Y.
                    hDB.SetXYZChan((int)DB_CHAN.X, sXChan);
                    hDB.SetXYZChan((int)DB_CHAN.Y, sYChan);

                    // Each output channel is associated with the group and locked before its data
                    // is written below.
                    hDB.AddAssociatedLoad(iGroup, iMyX);
                    hDB.AddAssociatedLoad(iGroup, iMyY);
                    hDB.AddAssociatedLoad(iGroup, iMyPeaks);
                    hDB.LockSymb(iMyX, (int)FE_LOCK.MODIFY, CALL.ALL);
                    hDB.LockSymb(iMyY, (int)FE_LOCK.MODIFY, CALL.ALL);
                    hDB.LockSymb(iMyPeaks, (int)FE_LOCK.MODIFY, CALL.ALL);

                    string sOut = string.Empty;
                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        // Slots whose channel was not looked up stay IPEEKHERE and are skipped
                        // when writing.
                        anOChans[k] = CALL.IPEEKHERE;
                        if (CALL.IPEEKHERE != anIChans[k])
                        {
                            hSDB.IGetSymbName(anIChans[k], ref sOut);
                            anOChans[k] = hDB.FindSymb(sOut, (int)FE_SYMTYPE.FE_CHAN);
                            if (anOChans[k] == CALL.FIND_FAILED)
                                anOChans[k] = hSDB.DupSymbAcross(hDB, anIChans[k]);

                            hDB.AddAssociatedLoad(iGroup, anOChans[k]);
                            hDB.LockSymb(anOChans[k], (int)FE_LOCK.MODIFY, CALL.ALL);
                        }
                    }

                    // The Line, Target_ID, Target_Mask, width and half-width channels all go
                    // through the same steps. Each is found or created, associated and locked,
                    // checked for type with an abort on a mismatch, and cleared of current
                    // protection.
                    int iLineIdent = hDB.FindSymb(sOutputLineChannelName, (int)FE_SYMTYPE.FE_CHAN);
                    if (iLineIdent == CALL.FIND_FAILED)
                        iLineIdent = hDB.CreateSymb(sOutputLineChannelName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.STRING16);

                    hDB.AddAssociatedLoad(iGroup, iLineIdent);
                    hDB.LockSymb(iLineIdent, (int)FE_LOCK.MODIFY, CALL.ALL);
                    // A type code of zero or above is rejected here, and the message asks for
                    // STRING(16).
                    if (hDB.iGetChanType(iLineIdent) >= 0)
                        CSYS.Abort(string.Format(Resources.CHAN_WRONG_TYPE, sOutputLineChannelName, "target", "STRING(16)"));

                    if ((int)FE_CHANPROTECT.PROT_CURRENT == hDB.iGetChanProtect(iLineIdent))
                        hDB.SetChanProtect(iLineIdent, (int)FE_CHANPROTECT.PROT_NONE);

                    int iTargetID = hDB.FindSymb(sOutputIDChannelName, (int)FE_SYMTYPE.FE_CHAN);
                    if (iTargetID == CALL.FIND_FAILED)
                        iTargetID = hDB.CreateSymb(sOutputIDChannelName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.LONG);

                    hDB.AddAssociatedLoad(iGroup, iTargetID);
                    hDB.LockSymb(iTargetID, (int)FE_LOCK.MODIFY, CALL.ALL);
                    if (hDB.iGetChanType(iTargetID) != (int)FE_CHAN.LONG)
                        CSYS.Abort(string.Format(Resources.CHAN_WRONG_TYPE, sOutputIDChannelName, "target", "LONG"));

                    if ((int)FE_CHANPROTECT.PROT_CURRENT == hDB.iGetChanProtect(iTargetID))
                        hDB.SetChanProtect(iTargetID, (int)FE_CHANPROTECT.PROT_NONE);

                    int iTargetMask = hDB.FindSymb(sOutputMaskChannelName, (int)FE_SYMTYPE.FE_CHAN);
                    if (iTargetMask == CALL.FIND_FAILED)
                        iTargetMask = hDB.CreateSymb(sOutputMaskChannelName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.LONG);

                    hDB.AddAssociatedLoad(iGroup, iTargetMask);
                    hDB.LockSymb(iTargetMask, (int)FE_LOCK.MODIFY, CALL.ALL);
                    if (hDB.iGetChanType(iTargetMask) != (int)FE_CHAN.LONG)
                        CSYS.Abort(string.Format(Resources.CHAN_WRONG_TYPE, sOutputMaskChannelName, "target", "LONG"));

                    if ((int)FE_CHANPROTECT.PROT_CURRENT == hDB.iGetChanProtect(iTargetMask))
                        hDB.SetChanProtect(iTargetMask, (int)FE_CHANPROTECT.PROT_NONE);

                    // Gives the mask channel the mask class.
                    hDB.SetChanClass(iTargetMask, "mask");

                    string sWidthChannelOutputName = this.sChanToPickAnomalies + sOutputWidthChannelNameExtension;

                    int iOtherTarget = hDB.FindSymb(sWidthChannelOutputName, (int)FE_SYMTYPE.FE_CHAN);
                    if (iOtherTarget == CALL.FIND_FAILED)
                    {
                        iOtherTarget = hDB.CreateSymb(sWidthChannelOutputName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.DOUBLE);
                        uceutils.SetChanDecimal(hDB, iOtherTarget, ChanDecimalEnum.Low);
                    }

                    hDB.AddAssociatedLoad(iGroup, iOtherTarget);
                    // Decimals are set again, for a reused channel as well as a new one.
                    uceutils.SetChanDecimal(hDB, iOtherTarget, ChanDecimalEnum.Low);
                    hDB.LockSymb(iOtherTarget, (int)FE_LOCK.MODIFY, CALL.ALL);
                    if (hDB.iGetChanType(iOtherTarget) != (int)FE_CHAN.DOUBLE)
                        CSYS.Abort(string.Format(Resources.CHAN_WRONG_TYPE, sWidthChannelOutputName, "target", "DOUBLE"));

                    if ((int)FE_CHANPROTECT.PROT_CURRENT == hDB.iGetChanProtect(iOtherTarget))
                        hDB.SetChanProtect(iOtherTarget, (int)FE_CHANPROTECT.PROT_NONE);

                    string sHalfWidthChannelOutputName = this.sChanToPickAnomalies + sOutputHalfWidthChannelNameExtension;
                    int iOtherOtherTarget = hDB.FindSymb(sHalfWidthChannelOutputName, (int)FE_SYMTYPE.FE_CHAN);
                    if (iOtherOtherTarget == CALL.FIND_FAILED)
                    {
                        iOtherOtherTarget = hDB.CreateSymb(sHalfWidthChannelOutputName, (int)FE_SYMTYPE.FE_CHAN, (int)FE_SYMBOL_SUBTYPE.NONE, (int)FE_CHAN.DOUBLE);
                        uceutils.SetChanDecimal(hDB, iOtherOtherTarget, ChanDecimalEnum.Low);
                    }

                    hDB.AddAssociatedLoad(iGroup, iOtherOtherTarget);
                    uceutils.SetChanDecimal(hDB, iOtherOtherTarget, ChanDecimalEnum.Low);
                    hDB.LockSymb(iOtherOtherTarget, (int)FE_LOCK.MODIFY, CALL.ALL);
                    if (hDB.iGetChanType(iOtherOtherTarget) != (int)FE_CHAN.DOUBLE)
                        CSYS.Abort(string.Format(Resources.CHAN_WRONG_TYPE, sHalfWidthChannelOutputName, "target", "DOUBLE"));

                    if ((int)FE_CHANPROTECT.PROT_CURRENT == hDB.iGetChanProtect(iOtherOtherTarget))
                        hDB.SetChanProtect(iOtherOtherTarget, (int)FE_CHANPROTECT.PROT_NONE);

                    // Generate the ID VV
                    this.VVid.InitIndex(iTotalLen);
                    this.VVmask.SetLen(iTotalLen);
                    this.VVmask.FillInt(1);

                    if (this.eTargetGroup == TargetGroupEnum.Append)
                    {
                        // PickPeak3 advanced iNewID during the loop, so it is reset to the first
                        // ID handed out in this run before UpdateVVs shifts the IDs by it. For
                        // example, a last ID of 7 and three picks gave survey IDs 8, 9 and 10, and
                        // VVid 0, 1, 2 becomes 8, 9, 10.
                        this.iNewID = iLastID + 1;
                        UpdateVVs(hDB, iGroup, iMyX, iMyY, iLineIdent, iTargetID, iTargetMask, iMyPeaks, anOChans, VVoch, iOtherTarget, iOtherOtherTarget);
                    }

                    // Each PutChanVV writes the whole accumulated VV as the group's channel. In
                    // append mode these VVs already hold the old rows followed by the new ones.
                    hDB.PutChanVV(iGroup, iMyX, VVx);
                    hDB.PutChanVV(iGroup, iMyY, VVy);
                    hDB.PutChanVV(iGroup, iLineIdent, VVline);
                    hDB.PutChanVV(iGroup, iTargetID, VVid);
                    hDB.PutChanVV(iGroup, iTargetMask, VVmask);
                    hDB.PutChanVV(iGroup, iMyPeaks, VVamp);
                    hDB.PutChanVV(iGroup, iOtherTarget, VVwid);
                    hDB.PutChanVV(iGroup, iOtherOtherTarget, VVhawid);

                    for (i = 0; i < iAdditionalChannelsCount; i++)
                    {
                        k = i + 2;
                        if (CALL.IPEEKHERE != anOChans[k])
                            hDB.PutChanVV(iGroup, anOChans[k], VVoch[k]);
                    }

                    hDB.UnLockAllSymb();

                    hDB.Select("", 1);
                    hDB.Select(this.sTargetGroup, 0);
                    hDB.DelLine0();
                    hEDB.UnLock();
                    // Cleared so the finally block does not unlock the target a second time.
                    hTargetEDB = null;

                    // Moving to the written group happens only in interactive mode.
                    if (CSYS.iInteractive() == 1)
                        hEDB.GotoLine(iGroup);

                    hEDB.LoadAllChans();
                    hEDB.MakeCurrent();
                }

                // Releasing here makes the release in finally do nothing, because ReleaseSiteDB
                // sets hSDB to null.
                ReleaseSiteDB(this.sDatabase);

                // hSEDB stays set after the release, so it is used to load the two new survey
                // channels.
                hSEDB.LoadChan(sIDChanName);
                hSEDB.LoadChan(sMaskChanName);

                if (iTotalLen == 0)
                    CSYS.DisplayMessage("UCEANOMPICK", "No peaks found.");

                // Timer mode 0 reads back the timer started in Run, giving AddToReport the elapsed
                // time.
                CSYS.iGetTimer(0, ref this.rStartTime, ref this.rElapsedTime);
                AddToReport();

                // Save well used parameters

                // [UXDETECT]
                CSYS.SetString("UXDETECT", "TARGET_GDB", this.sTargetDatabase);
                // Settings kept for other tools: the target database, group and mask channel here,
                // and below the survey database, pick channel and ID channel.
                CSYS.SetString("UXDETECT", "TARGET_GROUP", this.sTargetGroup);
                CSYS.SetString("UXDETECT", "TARGET_Mask", this.sOutputMaskChannelName);

                // [UXDIGIT]
                CSYS.SetString("UXDIGIT", "SURVEY_GDB", this.sDatabase);
                CSYS.SetString("UXDIGIT", "CHAN1", sChanToPickAnomalies);
                CSYS.SetString("UXDIGIT", "TARGETIDCHAN", sIDChanName);

                // CHAN2 to CHAN4 are blanked first, then one CHANn is written per checked channel
                // from CHAN2 up. With one checked channel, CHAN3 and CHAN4 stay empty.
                for (i = 0; i < 3; i++)
                    CSYS.SetString("UXDIGIT", string.Format("CHAN{0}", i + 2), string.Empty);

                for (i = 0; i < iAdditionalChannelsCount; i++)
                    CSYS.SetString("UXDIGIT", string.Format("CHAN{0}", i + 2), this.clbAdditionalChannels.CheckedItems[i].ToString());

                if (iAdditionalChannelsCount > 0)
                {
                    // The same names are also kept under this tool's own group, from CHAN2 up.
                    for (i = 0; i < iAdditionalChannelsCount; i++)
                        CSYS.SetString("UCEANOMPICK", string.Format("CHAN{0}", i + 2), this.clbAdditionalChannels.CheckedItems[i].ToString());
                }
            }
            finally
            {
                // Cleanup runs whether Execute succeeds or aborts. The target is unlocked if still
                // held, the survey lock is released, and every field VV and slot VV is disposed;
                // placeholder slots 0 and 1 are null and skipped.
                if (hTargetEDB != null)
                {
                    hTargetDB.UnLockAllSymb();
                    hTargetEDB.UnLock();
                }

                ReleaseSiteDB(this.sDatabase);

                if (VVd != null)
                    VVd.Dispose();
                if (VVt != null)
                    VVt.Dispose();
                if (VVxt != null)
                    VVxt.Dispose();
                if (VVyt != null)
                    VVyt.Dispose();
                if (VVampt != null)
                    VVampt.Dispose();
                if (VVwidt != null)
                    VVwidt.Dispose();
                if (VVhawidt != null)
                    VVhawidt.Dispose();
                if (VVind != null)
                    VVind.Dispose();
                if (VVx != null)
                    VVx.Dispose();
                if (VVy != null)
                    VVy.Dispose();
                if (VVamp != null)
                    VVamp.Dispose();
                if (VVwid != null)
                    VVwid.Dispose();
                if (VVhawid != null)
                    VVhawid.Dispose();
                if (VVid != null)
                    VVid.Dispose();
                if (VVmask != null)
                    VVmask.Dispose();
                if (VVline != null)
                    VVline.Dispose();
                if (VVSurvID != null)
                    VVSurvID.Dispose();
                if (VVSurvAnom != null)
                    VVSurvAnom.Dispose();

                for (i = 0; i < iSelectedChannelsCount; i++)
                {
                    if (VVoch[i] != null)
                        VVoch[i].Dispose();
                    if (VVch[i] != null)
                        VVch[i].Dispose();
                }
            }
        }

        private void GetOldParameters()
        {
            // The saved count is read first because FillOtherChanList, called below, uses it to
            // know how many CHANNELn names to re-check. A dummy value leaves the field as it was.
            int iAdditionalChannelsCount2 = CSYS.iGetInt(ini.GroupName, "ADDITIONALCHANNELSCOUNT");
            if (iAdditionalChannelsCount2 != CALL.IDUMMY)
                this.iAdditionalChannelsCount = iAdditionalChannelsCount2;

            //sDatabase
            CSYS.GtString(ini.GroupName, "DATABASE", ref this.sDatabase);
            // Without a saved path, an interactive session falls back to the current database.
            if (string.IsNullOrEmpty(sDatabase) && 1 == CEDB.iHaveCurrent()
                && 1 == CSYS.iInteractive())
            {
                hSEDB = CEDB.Current();
                hSEDB.IGetName(ref sDatabase);
            }

            if (!string.IsNullOrEmpty(sDatabase))
            {
                // Setting the path fills the pick channel list and the additional channel list
                // from that database.
                tbDatabase.SetFilePath(sDatabase);
                FillComboBoxes();
                FillOtherChanList();
            }

            // cmbLinesToProcess
            string sLines = "";
            string sLinesKey = "";
            // Only the first character of the saved value is used as the key. D is restored only
            // when a current database exists, and an empty setting defaults to S.
            FillLinesToProcessComboBox();
            CSYS.GtString(ini.GroupName, "LINESTOPROCESS", ref sLines);
            if (sLines.Length > 0)
            {
                CSTR.ISubstr(ref sLinesKey, sLines, 0, 1);
                if (CEDB.iHaveCurrent() != 0 || !sLinesKey.Equals("D"))
                    cmbLinesToProcess.SetValue(sLinesKey);
            }
            else
                cmbLinesToProcess.SetValue("S");

            //sTargetDatabase
            CSYS.GtString(ini.GroupName, "TARGETDATABASE", ref this.sTargetDatabase);
            if (!string.IsNullOrEmpty(sTargetDatabase))
                tbTargetDatabase.SetFilePath(this.sTargetDatabase);

            //sTargetGroup
            CSYS.GtString(ini.GroupName, "TARGETGROUP", ref this.sTargetGroup);
            if (!string.IsNullOrEmpty(sTargetGroup))
                cmbTargetGroup.SetName(this.sTargetGroup);

            double rNew;

            // -1E+32 is the default of the INI parameters and is treated as not set, so the
            // control is left as it is.
            rNew = CSYS.rGetReal(ini.GroupName, "BASELEVEL");
            if (-1E+32 != rNew)
                tbBaseLevel.SetValue(rNew);

            rNew = CSYS.rGetReal(ini.GroupName, "MINIMUMAMPLITUDE");
            if (-1E+32 != rNew)
                tbMinimumAmplitude.SetValue(rNew);

            rNew = CSYS.rGetReal(ini.GroupName, "MINHALFWIDTH");
            if (-1E+32 != rNew)
                tbMinHalfWidth.SetValue(rNew);

            rNew = CSYS.rGetReal(ini.GroupName, "MINWIDTH");
            if (-1E+32 != rNew)
                tbMinWidth.SetValue(rNew);
        }

        private void SetParameters()
        {
            // Saves the number of checked additional channels and their names as CHANNEL2 upward
            // in the INI group, and records each one as a lineage parameter. Three checked
            // channels give CHANNEL2, CHANNEL3 and CHANNEL4, each blanked first and then written.
            int i;

            // reset, no previous garbage
            CSYS.SetInt(ini.GroupName, "ADDITIONALCHANNELSCOUNT", this.clbAdditionalChannels.CheckedItems.Count);
            for (i = 2; i < this.clbAdditionalChannels.CheckedItems.Count + 2; i++)
                CSYS.SetString(ini.GroupName, string.Format("CHANNEL{0}", i), string.Empty);

            for (i = 0; i < this.clbAdditionalChannels.CheckedItems.Count; i++)
            {
                CSYS.AddLineageParameter(string.Format("UCEANOMPICK::CHANNEL{0}", i + 2), this.clbAdditionalChannels.CheckedItems[i].ToString());
                CSYS.SetString(ini.GroupName, string.Format("CHANNEL{0}", i + 2), this.clbAdditionalChannels.CheckedItems[i].ToString());
            }
        }
        //*****************************************************************

        #endregion

        #region Events
        //*****************************************************************
        private void tbDatabase_TextChanged(object sender, EventArgs e)
        {
            // A new survey database path refills both channel lists.
            FillComboBoxes();
            FillOtherChanList();
        }
        private void tbTargetDatabase_TextChanged(object sender, EventArgs e)
        {
            // A new target database path refills the group list.
            FillTargetGroups();
        }
        private void cmbChannelToPickAnomalies_SelectedValueChanged(object sender, EventArgs e)
        {
            // Changing the pick channel rebuilds the additional list so the pick channel is left
            // out of it.
            FillOtherChanList();
        }
        //*****************************************************************
        #endregion


        // supporting functions...
        private void ValidateAllInput()
        {
            // With S chosen, at least one line must already be selected. Both current X and Y
            // channels must also exist, a symbol of -1 meaning missing; otherwise the run aborts.
            if (this.cmbLinesToProcess.strGetValue().Equals("S"))
            {
                GetSiteDB(this.sDatabase);

                int iLine = hSDB.FirstSelLine();
                if (1 != hSDB.iIsLineValid(iLine))
                    CSYS.Abort("There are no selected lines in the database.");

                ReleaseSiteDB(this.sDatabase);
            }

            this.sDatabase = tbDatabase.strFilePath();

            GetSiteDB(this.sDatabase);
            int iXSymb = hSDB.GetXYZChanSymb((int)DB_CHAN.X);
            int iYSymb = hSDB.GetXYZChanSymb((int)DB_CHAN.Y);

            if (-1 == iXSymb || -1 == iYSymb)
                CSYS.Abort("The database must contain current X and Y channels.");
            ReleaseSiteDB(this.sDatabase);
        }

        private void FillLinesToProcessComboBox()
        {
            try
            {
                // Display texts paired with the keys D, S and A, which Execute and
                // GetOldParameters compare against.
                this.hLST = CLST.Create();
                this.hLST.AddItem("Displayed line", "D");
                this.hLST.AddItem("Selected lines", "S");
                this.hLST.AddItem("All lines", "A");

                this.cmbLinesToProcess.Init(this.hLST);
            }
            finally
            {
                if (this.hLST != null)
                    this.hLST.Dispose();
            }
        }

        private void FillComboBoxes()
        {
            try
            {
                // Rebuilds the pick channel list from the survey database's channels, sorted
                // ascending. If the file does not exist, the list stays empty.
                this.cmbChannelToPickAnomalies.Items.Clear();

                this.sDatabase = tbDatabase.strFilePath();

                if (File.Exists(this.sDatabase))
                {
                    GetSiteDB(this.sDatabase);

                    hLST = CLST.Create();
                    hSDB.SymbLST(hLST, (int)FE_SYMTYPE.FE_CHAN);
                    hLST.Sort(0, (int)LST_SORT.SORT_ASCEND);

                    ReleaseSiteDB(this.sDatabase);

                    string sDefault = string.Empty;
                    CSYS.GtString(this.ini.GroupName, "CHANNELTOPICKANOMALIES", ref sDefault);

                    // The saved pick channel becomes the default only if the database still has a
                    // channel of that name.
                    if (!string.IsNullOrEmpty(sDefault) && (int)FE_LOOKUP.FAILURE != hLST.iFindItem((int)DB_CHAN.NAME, sDefault))
                        this.cmbChannelToPickAnomalies.DefaultValue = sDefault;

                    this.cmbChannelToPickAnomalies.Init(hLST);
                    hLST.Dispose();
                }
            }
            catch (Exception exception)
            {
                // Errors are shown as a message instead of being thrown.
                if (hLST != null)
                    hLST.Dispose();

                if (hSDB != null)
                    hSDB.Dispose();

                CSYS.DisplayMessage("UCEANOMPICK", "Error filling combo-box. " + exception.Message);
            }
        }

        private void FillOtherChanList()
        {
            try
            {
                this.clbAdditionalChannels.Items.Clear();

                this.sDatabase = tbDatabase.strFilePath();
                
                if (File.Exists(this.sDatabase))
                {
                    GetSiteDB(this.sDatabase);

                    hLST = CLST.Create();
                    hSDB.SymbLST(hLST, (int)FE_SYMTYPE.FE_CHAN);
                    hLST.Sort(0, (int)LST_SORT.SORT_ASCEND);

                    ReleaseSiteDB(this.sDatabase);

                    for (int i = 0; i < hLST.iSize(); i++)
                    {
                        string sItem = "";
                        hLST.GtItem((int)DB_CHAN.NAME, i, ref sItem);
                        // The pick channel is left out, with the names compared ignoring case.
                        if (0 != String.Compare(sItem, this.cmbChannelToPickAnomalies.strGetName(), true))
                            this.clbAdditionalChannels.Items.Add(sItem);
                    }

                    string sAditionalDefaults = string.Empty;

                    // Saved entries from CHANNEL2 upward are checked again when the name is still
                    // in the list; iAdditionalChannelsCount gives how many to read.
                    for (int i = 2; i < this.iAdditionalChannelsCount + 2; i++)
                    {
                        CSYS.GtString(this.ini.GroupName, string.Format("CHANNEL{0}", i), ref sAditionalDefaults);
                        int j = this.clbAdditionalChannels.Items.IndexOf(sAditionalDefaults);
                        if (j != -1)
                            this.clbAdditionalChannels.SetItemChecked(j, true);
                    }

                    hLST.Dispose();
                }
            }
            catch (Exception exception)
            {
                if (hLST != null)
                    hLST.Dispose();

                if (hSDB != null)
                    hSDB.Dispose();

                CSYS.DisplayMessage("UCEANOMPICK", "Error filling check list box. " + exception.Message);
            }
        }

        private void FillTargetGroups()
        {
            CEDB hEDB = null;
            CDB hDB = null;

            try
            {
                this.cmbTargetGroup.Items.Clear();
                // Lists the group names of the target database when the file exists. The database
                // is locked only while listing and is unlocked in finally.
                tbTargetDatabase.GetText(ref this.sTargetDatabase);

                if (File.Exists(this.sTargetDatabase))
                {
                    hEDB = CEDB.Load(this.sTargetDatabase);
                    hDB = hEDB.Lock();

                    hLST = CLST.Create();
                    hDB.SymbLST(hLST, (int)FE_SYMTYPE.FE_GROUP);
                    hLST.Sort(0, (int)LST_SORT.SORT_ASCEND);

                    string sDefault = string.Empty;
                    CSYS.GtString(this.ini.GroupName, "TARGETGROUP", ref sDefault);

                    // The saved group name is set as the default without checking it against the
                    // list.
                    if (!string.IsNullOrEmpty(sDefault))
                        this.cmbTargetGroup.DefaultValue = sDefault;

                    this.cmbTargetGroup.Init(hLST);
                }
            }
            catch (Exception exception)
            {
                CSYS.DisplayMessage("UCEANOMPICK", "Error filling target group list." + exception.Message);
            }
            finally
            {
                if (hLST != null)
                    hLST.Dispose();

                if (hDB != null)
                    hEDB.UnLock();
            }
        }

        private void GetSiteDB(string sDB)
        {
            // Loads the survey database, records its current line name for the D option, and locks
            // it into hSDB.
            hSEDB = CEDB.Load(sDB);
            hSEDB.IGetCurLine(ref this.sCurrentLine);
            hSDB = hSEDB.Lock();
        }
        private void ReleaseSiteDB(string sDB)
        {
            // Unlocks all symbols and then the database, and sets hSDB to null so a repeated call
            // does nothing.
            if (this.hSDB != null)
            {
                this.hSDB.UnLockAllSymb();
                this.hSEDB.UnLock();
                this.hSDB = null;
            }
        }

        //*****************************************************************
        private void PickPeak3(double dBaseLvl, double dAmpl)
        {
            // Scans VVd once, comparing each sample with the next, to find peaks that rise more
            // than dAmpl above the trough before them, fall more than dAmpl to the trough after
            // them, and reach at least dBaseLvl + dAmpl. rMin is the trough before the candidate,
            // rTmpMax the highest value since the last reset with its index in iTmpInd, and
            // rTmpMin the lowest value after that maximum. A peak is judged only at a sample that
            // does not drop to the next one, so it is confirmed at the trough that follows it.
            int i = 0;
            int iTmpInd = 0;

            // 1e32 and -9e31 mark values not yet set; rMin takes the first valid sample.
            double rMin = 1e32;
            double rTmpMin = 1e32;

            int iTmpMinInd = CALL.IDUMMY;
            double rTmpMax = -9e31;

            int iLength = this.VVd.iLength();

            int iCounter = 0;

            // X and Y were refid'd to VVd, so equal lengths mean index n is the same point in all
            // three; any other case aborts.
            if (this.VVxt.iLength() != iLength || this.VVyt.iLength() != iLength)
                CSYS.Abort("The length of the X or Y channel in not equal to the length of the peak channel.");

            // Result VVs are sized to the line length, the largest possible number of peaks, and
            // trimmed to iCounter at the end.
            this.VVind.SetLen(iLength);

            this.VVampt.SetLen(iLength);
            this.VVwidt.SetLen(iLength);
            this.VVhawidt.SetLen(iLength);

            double rTmp = VVd.rGetReal(0);
            double rNext;

            double dWidCacl = 0;
            double dHalfWidCacl = 0;

            // i runs one past the last sample. rTmp is sample i-1 and rNext is sample i, except at
            // the end, where the last sample is compared with itself so a rise that ends the line
            // is still judged.
            for (i = 1; i <= iLength; i++)
            {
                if (i < iLength)
                    rNext = this.VVd.rGetReal(i);
                else
                    rNext = this.VVd.rGetReal(i - 1);

                // Dummy samples are skipped but still move rTmp along.
                if (rTmp != CALL.RDUMMY)
                {
                    if (rMin == 1E+32)
                        rMin = rTmp;

                    // A new maximum restarts the trailing minimum at that value, so the drop is
                    // measured only after the highest point.
                    if (rTmp > rTmpMax)
                    {
                        rTmpMax = rTmp;
                        rTmpMin = rTmp;
                        iTmpInd = i - 1;
                        iTmpMinInd = iTmpInd;
                    }

                    if (rTmp < rTmpMin)
                    {
                        rTmpMin = rTmp;
                        iTmpMinInd = i - 1;
                    }

                    if (rTmp <= rNext)
                    {
                        // Worked example with dAmpl 5, dBaseLvl 0 and samples 0, 10, 2, 3. The 0
                        // sets rMin, the 10 becomes rTmpMax at index 1, and the 2 becomes rTmpMin.
                        // At the 2, which is not above the next 3, the rise of 10 and the drop of
                        // 8 both exceed 5 and 10 >= 5, so a peak of amplitude 10 at index 1 is
                        // taken.
                        if ((rTmpMax - rMin) > dAmpl && (rTmpMax - rTmpMin) > dAmpl && rTmpMax >= dAmpl + dBaseLvl)
                        {
                            // Calculate the Width

                            if (Ixritra.UXO.GXNet.CUSACE.iPeakWidth_VV(VVxt, VVyt, VVd, iTmpInd, dBaseLvl, ref dWidCacl, ref dHalfWidCacl) == 1)
                                CSYS.Abort("Error in calculating the width and half-width for the peak.");

                            // The width filters accept only widths strictly greater than the
                            // minimum, and a dummy minimum turns that test off. A peak that fails
                            // them is not recorded but still resets the search below.
                            if (dMinWidth == CALL.RDUMMY || (dMinWidth != CALL.RDUMMY && dWidCacl > dMinWidth))
                                if (dMinHalfWidth == CALL.RDUMMY || (dMinHalfWidth != CALL.RDUMMY && dHalfWidCacl > dMinHalfWidth))
                                {
                                    // The accepted peak's index and values go into the next result
                                    // slot. The survey marker VVs get a new ID and the amplitude
                                    // at the peak sample.
                                    VVind.SetInt(iCounter, iTmpInd);
                                    VVampt.SetReal(iCounter, rTmpMax);
                                    VVwidt.SetReal(iCounter, dWidCacl);
                                    VVhawidt.SetReal(iCounter, dHalfWidCacl);
                                    VVSurvID.SetInt(iTmpInd, iNewID++);
                                    VVSurvAnom.SetReal(iTmpInd, rTmpMax);
                                    iCounter++;
                                }

                            // The trough after this peak becomes the trough before the next one.
                            rMin = rTmpMin;
                            rTmpMin = 1E+32;
                            rTmpMax = -9E+31;
                        }
                        else
                        {
                            // Is it a maxima?
                            if ((rTmpMax - rMin) <= dAmpl)
                            {
                                // The rise is too small, so the candidate is dropped and the lower
                                // of the two troughs is kept as the base for the next rise.
                                if (rMin > rTmpMin)
                                    rMin = rTmpMin;
                                rTmpMin = 1E+32;
                                rTmpMax = -9E+31;
                            }
                            else
                            {
                                // The rise is large enough but the drop or the level is not yet,
                                // so the trailing minimum restarts from this sample and the peak
                                // stays pending.
                                rTmpMin = rTmp;
                                iTmpMinInd = i - 1;
                            }
                        }
                    }
                }

                rTmp = rNext;
            }

            // Trims the results to the number of accepted peaks; Execute takes the length of VVind
            // as the peak count.
            this.VVind.SetLen(iCounter);
            this.VVampt.SetLen(iCounter);
            this.VVwidt.SetLen(iCounter);
            this.VVhawidt.SetLen(iCounter);
        }

        //*****************************************************************
        private int GetLastID()
        {
            CEDB hEDB = null;
            CDB hDB = null;
            CVV VVid = null;

            // -1 means there are no earlier IDs, so the first new ID is 0.
            int iLastID = -1;

            try
            {
                // Only Append mode reads the target. Both the group and the Target_ID channel must
                // exist; otherwise -1 is returned.
                if (this.eTargetGroup == TargetGroupEnum.Append && File.Exists(this.sTargetDatabase))
                {
                    hEDB = CEDB.Load(this.sTargetDatabase);
                    hDB = hEDB.Lock();

                    int iGroup = hDB.FindSymb(this.sTargetGroup, (int)FE_SYMTYPE.FE_GROUP);
                    if (iGroup != CALL.FIND_FAILED)
                    {
                        int iIDChan = hDB.FindSymb(this.sOutputIDChannelName, (int)FE_SYMTYPE.FE_CHAN);
                        if (iIDChan != CALL.FIND_FAILED)
                        {
                            hDB.LockSymb(iGroup, (int)FE_LOCK.MODIFY, CALL.ALL);
                            hDB.LockSymb(iIDChan, (int)FE_LOCK.MODIFY, CALL.ALL);
                            VVid = CVV.Create(FE_VV.LONG);
                            hDB.GetChanVV(iGroup, iIDChan, VVid);

                            double rIndex = 0;
                            // Unless iIndexMax returns the dummy, the value it places in rIndex is
                            // taken as the last ID.
                            if (CALL.IDUMMY != VVid.iIndexMax(ref rIndex))
                                iLastID = (int)rIndex;
                        }
                    }
                }
            }
            finally
            {
                if (hDB != null)
                {
                    hDB.UnLockAllSymb();
                    hEDB.UnLock();
                }

                if (VVid != null)
                    VVid.Dispose();
            }

            return iLastID;
        }

        /// <summary>
        /// Merges this run's accumulated targets with the rows already in the target group, which
        /// is passed as iLine. New peaks whose X and Y both exactly equal an existing row are
        /// removed. For each channel the existing data is then read, the remaining new rows are
        /// appended after it, and the accumulator is replaced by the combined VV. Every accumulator
        /// is pruned with the same VVDummy mask, so the rows stay aligned across channels.
        /// </summary>
        private void UpdateVVs(CDB hDB,
                               int iLine,
                               int iXChan, int iYChan,
                               int iLineChan, int iIDChan, int iMaskChan,
                               int iPeakChan, int[] iChans, CVV[] VVch,
                               int iWidthChan, int iHalfWidthChan)
        {
            CVV VVDummy = null;
            CVV VV = null;
            CVV VVX = null;
            CVV VVY = null;


            try
            {
                int i, j;
                double fv1, fv2, xn, yn;
                double rDummy = 1;
                int iLenCurrVV = this.VVx.iLength();

                VVDummy = CVV.Create();
                VV = CVV.Create();
                VVX = CVV.Create();
                VVY = CVV.Create();

                hDB.GetChanVV(iLine, iXChan, VVX);
                hDB.GetChanVV(iLine, iYChan, VVY);

                int iLenComingVV = VVX.iLength();

                // Y is set to the length of X so the comparison loop can index both with j.
                VVY.SetLen(iLenComingVV);

                // VVDummy has one entry per new peak: 1 means keep and dummy means drop.
                VVDummy.SetLen(iLenCurrVV);
                VVDummy.FillReal(rDummy);

                // Each new peak is compared with every existing row. Only exact equality counts,
                // so a position that differs by any rounding is kept as new. For example, new
                // peaks at (10,20) and (11,20) against an existing (10,20) drop only the first.
                for (i = 0; i < iLenCurrVV; i++)
                {
                    fv1 = this.VVx.rGetReal(i);
                    fv2 = this.VVy.rGetReal(i);

                    for (j = 0; j < iLenComingVV; j++)
                    {
                        xn = VVX.rGetReal(j);
                        yn = VVY.rGetReal(j);

                        if (((fv1 == xn) && (fv2 == yn)))
                        {
                            VVDummy.SetReal(i, CALL.RDUMMY);
                            break;
                        }
                    }
                }

                Ixritra.Desktop.GXNet.CVVU.Prune(VVx, VVDummy);
                Ixritra.Desktop.GXNet.CVVU.Prune(VVy, VVDummy);

                // Re-arrange the two (just in case) to the comming order
                VVX.Append(VVx); VVx.Copy(VVX);
                VVY.Append(VVy); VVy.Copy(VVY);

                // Anomaly
                Ixritra.Desktop.GXNet.CVVU.Prune(VVamp, VVDummy);
                hDB.GetChanVV(iLine, iPeakChan, VV);
                VV.Append(VVamp); VVamp.Copy(VV);


                // Other Channels
                int k;
                // Only slots 2 and up hold channels, the same layout Execute built.
                for (k = 2; k < this.clbAdditionalChannels.CheckedItems.Count + 2; k++)
                {
                    if (iChans[k] != CALL.IPEEKHERE)
                    {
                        Ixritra.Desktop.GXNet.CVVU.Prune(VVch[k], VVDummy);
                        hDB.GetChanVV(iLine, iChans[k], VV);
                        VV.Append(VVch[k]);
                        VVch[k].Copy(VV);
                    }
                }

                // Width
                Ixritra.Desktop.GXNet.CVVU.Prune(VVwid, VVDummy);
                hDB.GetChanVV(iLine, iWidthChan, VV);
                VV.Append(VVwid);
                VVwid.Copy(VV);

                // Half-Width
                Ixritra.Desktop.GXNet.CVVU.Prune(VVhawid, VVDummy);
                hDB.GetChanVV(iLine, iHalfWidthChan, VV);
                VV.Append(VVhawid);
                VVhawid.Copy(VV);

                // Line Channel
                Ixritra.Desktop.GXNet.CVVU.Prune(VVline, VVDummy);
                VV = CVV.Create(FE_VV.STRING16);
                hDB.GetChanVV(iLine, iLineChan, VV);
                VV.Append(VVline);
                VVline.Copy(VV);

                // ID
                Ixritra.Desktop.GXNet.CVVU.Prune(VVid, VVDummy);

                // Surviving IDs keep their pick order and are shifted by iNewID, so each equals
                // the ID marked on the survey line at its peak.
                VV = CVV.Create(FE_VV.LONG);
                hDB.GetChanVV(iLine, iIDChan, VV);
                VVid.Trans(iNewID, 1); // Since the ID's are being added, adjust them
                VV.Append(VVid); VVid.Copy(VV);

                // Mask
                Ixritra.Desktop.GXNet.CVVU.Prune(VVmask, VVDummy);
                hDB.GetChanVV(iLine, iMaskChan, VV);
                VV.Append(VVmask);
                VVmask.Copy(VV);

                // When every new peak matched an existing one, every VVDummy entry is dummy and
                // the message says no new peaks were added.
                if (iLenCurrVV == VVDummy.iCountDummies(0, CALL.ALL))
                    CSYS.DisplayMessage("UCEANOMPICK", "No additional peaks found.");
            }
            finally
            {
                if (VVDummy != null)
                    VVDummy.Dispose();
                if (VV != null)
                    VV.Dispose();
                if (VVX != null)
                    VVX.Dispose();
                if (VVY != null)
                    VVY.Dispose();
            }
        }

        private string GenValidClassName(string sPart1, string sPart2)
        {
            // Joins the parts with an underscore. Above 16 characters it keeps the first 8 and the
            // last 6, joined by a tilde, 15 in all. For example, TARGETS and MagResidual give
            // TARGETS_MagResidual (19 characters), which becomes TARGETS_~sidual.
            string sName = string.Format("{0}_{1}", sPart1, sPart2);
            if (sName.Length > 16) // sPart1 and sPart2 together are too long. 
                sName = string.Format("{0}~{1}", sName.Substring(0, 8), sName.Substring(sName.Length - 6, 6)); // combine the first 8 chars and the last 6 chars

            return (sName);
        }

        private void AddToReport()
        {
            // The report is written only when the UCESETUP QCREPORT setting is non-zero. Label
            // texts are reused as captions, and the trailing number is 2 for main entries and 3
            // for entries listed under a heading line.
            int iReportType = CSYS.iGetInt("UCESETUP", "QCREPORT");
            
            if (0 != iReportType)
            {
                CWA hWA = null;
                
                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWA);
                    uceutils.QCReportHeader(hWA, rStartTime, rElapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(hWA, "Target Selection/Pick Peaks Along Profiles", @"geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceanompick;Run)", 1);
                    uceutils.QCReportContent(hWA, "Survey database", tbDatabase.strFilePath(), 2);
                    uceutils.QCReportContent(hWA, lblLinesToProcess.Text, cmbLinesToProcess.strGetName(), 2);
                    uceutils.QCReportContent(hWA, lblChannelToPickAnomalies.Text, cmbChannelToPickAnomalies.strGetName(), 2);
                    uceutils.QCReportContent(hWA, lblBaseLevel.Text, tbBaseLevel.dGetValue().ToString(), 2);
                    uceutils.QCReportContent(hWA, lblMinimumAmplitude.Text, tbMinimumAmplitude.dGetValue().ToString(), 2);
                    
                    if (clbAdditionalChannels.CheckedItems.Count > 0)
                    {
                        uceutils.QCReportContent(hWA, lblAdditionalChannels.Text, 2);
                        for (int i = 0; i < clbAdditionalChannels.CheckedItems.Count; i++)
                            uceutils.QCReportContent(hWA, string.Format("Channel{0}", i + 2), clbAdditionalChannels.CheckedItems[i].ToString(), 3);
                    }

                    uceutils.QCReportContent(hWA, "Target database", tbTargetDatabase.strFilePath(), 2);
                    uceutils.QCReportContent(hWA, lblTargetGroup.Text, cmbTargetGroup.strGetName(), 2);
                    uceutils.QCReportContent(hWA, lblFiltering.Text, 2);
                    uceutils.QCReportContent(hWA, lblMinHalfWidth.Text, tbMinHalfWidth.dGetValue().ToString(), 3);
                    uceutils.QCReportContent(hWA, lblMinWidth.Text, tbMinWidth.dGetValue().ToString(), 3);
                    hWA.NewLine();
                    hWA.NewLine();
                }
                finally
                {
                    // The report is closed in finally even when writing it fails.
                    uceutils.QCReportClose(hWA);
                }
            }
        }
    }
}
