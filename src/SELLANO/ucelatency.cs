/*
 * Shifts a database's current X and Y positions in time to correct for instrument latency, then
 * can draw a map comparing the raw and corrected paths. Before any shift, the OK path or the batch
 * branch of Run copies X and Y into backup channels, or resets X and Y from existing backups, so a
 * new delay is never applied on top of an earlier one. Execute then resamples each line's
 * positions at the reference times minus the delay, builds the map by running other GX tools,
 * restores the line selection and writes a QC report. GetSiteDB and ReleaseSiteDB share the hSDB
 * handle, and each SelectLines call must be matched by RestoreLines while the database is open.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using System.IO;
using Ixritra.UXO.GXNet;
using Ixritra.GX.SELLANO;
using Ixritra.GX.CS.SELLANO.Properties;

namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// Dialog and GX entry point. Its settings live in the "UCELATENCY" parameter group and are
	/// written both through the ini component and by direct CSYS calls.
	/// </summary>
	public class ucelatency : BaseForm
	{
		#region Field declarations
		/// <summary>
		/// Null whenever the database is released; the error handlers test it before calling
		/// ReleaseSiteDB.
		/// </summary>
		protected CDB hSDB=null;									// GX Database handle pointer
		/// <summary>
		/// Edit-database handle that GetSiteDB loads and locks to get hSDB, and that ReleaseSiteDB
		/// unlocks.
		/// </summary>
		protected CEDB hSEDB = null;
		protected CMAP hMAP=null;
		protected CMVIEW View=null;

		/// <summary>
		/// The VV buffers are fields, not locals, so the catch blocks in Run and btnOK_Click can
		/// dispose whatever was open when an exception escaped.
		/// </summary>
		protected CVV VVX=null;										// X data
		protected CVV VVY=null;										// Y data
		protected CVV VVLatency = null;
		protected CVV VVLatency2 = null;
		protected CVV VVMaskX = null;
		protected CVV VVMaskY = null;
		protected CVV VVProf = null;								// Profile data
		protected CIPJ hIPJ=null;
		protected string sDatabase="";
		/// <summary>
		/// Line shown in the database window when GetSiteDB last opened it; SelectLines uses it for
		/// the "Displayed line" choice.
		/// </summary>
		protected string sCurrentLine="";
		/// <summary>
		/// A relative name, so File.Exists and File.Delete resolve it against the process's current
		/// directory. It is deleted before each new grid is made.
		/// </summary>
		protected string sTempGridFile = "ucelatency_tempgrid.grd";
		/// <summary>
		/// Default is the database name plus "_latency.map" in the same folder, e.g. survey.gdb
		/// gives survey_latency.map.
		/// </summary>
		protected string sMap="";
		/// <summary>
		/// 1 for dialog use, set to 0 by the batch branch of Run. It only decides whether Execute
		/// resets the database window state at the end.
		/// </summary>
		protected int iMode = 1;
		/// <summary>
		/// Protection flag read from X before protection is removed. Execute writes it back to both
		/// X and Y after the correction.
		/// </summary>
		protected int iProtXY;
		/// <summary>
		/// Filled by CSYS.iGetTimer at the start of Run and again at the end of Execute, then
		/// passed to the QC report header.
		/// </summary>
		protected double rStartTime;
		protected double rElapsedTime;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private GroupBoxControl groupBoxControl1;
		private FileEditControl tbDatabase;
		private ComboBoxControl cmbReferenceLatencyChannel;
		private LabelControl lblReferenceLatencyChannel;
		private LabelControl lblDatabase;
		private ComboBoxControl cmbLinesToProcess;
		private LabelControl lblRawXBackupChannel;
		private LabelControl lblDelay;
		private LabelControl lblLinesToProcess;
		private ComboBoxControl cmbRawYBackupChannel;
		private ComboBoxControl cmbRawXBackupChannel;
		private EditRealControl tbDelay;
		private LabelControl lblRawYBackupChannel;
		private CheckBoxControl chbApplyLatency;
		private GroupBoxControl grpDisplayMap;
		private CheckBoxControl chbDisplayProfiles;
		private LabelControl lblLogOption;
		private LabelControl lblScale;
		private LabelControl lblChannel;
		private ComboBoxControl cmbLogOption;
		private EditRealControl tbScale;
		private ComboBoxControl cmbChannel;
		private LabelControl lblMap;
		private CheckBoxControl chbDisplayGrid;
		private CheckBoxControl chbDisplayMap;
		private FileEditControl tbMap;
		private INI ini;
		private PanelControl panelControl1;
        #endregion

        #region Constructor

        /// <summary>
        /// In interactive use with an open database, the database comes from that open database and
        /// the stored DATABASE setting is cleared. Otherwise the stored setting names it. The
        /// default map name is derived before InitializeComponent runs.
        /// </summary>
        public ucelatency()
		{
		
			//
			// Required for Windows Form Designer support
			// do not add any initialization into InitializeComponent()
			//

			// Get parameter defaults
			if (CEDB.iHaveCurrent() == 1 && CSYS.iInteractive() == 1)
			{
				hSEDB = CEDB.Current();
				hSEDB.IGetName(ref this.sDatabase);
				CSYS.SetString("UCELATENCY", "DATABASE", "");
			}
			else 
			{
				CSYS.GtString("UCELATENCY", "DATABASE", ref this.sDatabase);
			}

            if (!string.IsNullOrEmpty(sDatabase))
            {
                sMap = Path.Combine(System.IO.Path.GetDirectoryName(sDatabase), System.IO.Path.GetFileNameWithoutExtension(sDatabase) + "_latency.map");
            }
            else
            {
                sMap = string.Empty;
            }
			
			InitializeComponent();
		}

		/// <summary>
		/// Sets the same defaults as the parameterless constructor, for use with the base
		/// constructor that takes an int.
		/// </summary>
		public ucelatency(int i) : base(i)
		{
			// Get parameter defaults
			if (CEDB.iHaveCurrent() == 1 && CSYS.iInteractive() == 1)
			{
				hSEDB = CEDB.Current();
				hSEDB.IGetName(ref sDatabase);
				CSYS.SetString("UCELATENCY", "DATABASE", "");
			}
			else 
			{
				CSYS.GtString("UCELATENCY", "DATABASE", ref this.sDatabase);
			}

            if (!String.IsNullOrEmpty(this.sDatabase))
            {
                this.sMap = Path.Combine(System.IO.Path.GetDirectoryName(this.sDatabase), System.IO.Path.GetFileNameWithoutExtension(this.sDatabase) + "_latency.map");
            }
            else
            {
                this.sMap = string.Empty;
            }

			InitializeComponent();
		}

		#endregion

		#region GxForm overrides

		protected override void Dispose(bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Fills the fixed line and log-option lists. Run calls this before GetOldParameters, which
		/// selects values in those lists.
		/// </summary>
		protected override void InitializeForm()
		{
			base.InitializeForm();
			FillStaticCombobox();

		
		}

		#endregion

        /// <summary>
        /// Adds no checks of its own. The input checks and the database preparation are in
        /// ValidateAllInput, which the OK handler calls.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool result = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                result = false;
            }

            return result;
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// The ini component binds each control to a key of the UCELATENCY group. RefreshControls
		/// and SyncDiskToMatchCurrentControls use these bindings to move values between the
		/// controls and the stored settings.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.IntParameter intParameter3 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.IntParameter intParameter4 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter2 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter8 = new Ixritra.GX.Controls.StringParameter();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
			this.chbApplyLatency = new Ixritra.GX.Controls.CheckBoxControl();
			this.lblRawYBackupChannel = new Ixritra.GX.Controls.LabelControl();
			this.cmbRawYBackupChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.lblRawXBackupChannel = new Ixritra.GX.Controls.LabelControl();
			this.cmbRawXBackupChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.lblDelay = new Ixritra.GX.Controls.LabelControl();
			this.tbDelay = new Ixritra.GX.Controls.EditRealControl();
			this.lblLinesToProcess = new Ixritra.GX.Controls.LabelControl();
			this.cmbLinesToProcess = new Ixritra.GX.Controls.ComboBoxControl();
			this.tbDatabase = new Ixritra.GX.Controls.FileEditControl();
			this.cmbReferenceLatencyChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.lblReferenceLatencyChannel = new Ixritra.GX.Controls.LabelControl();
			this.lblDatabase = new Ixritra.GX.Controls.LabelControl();
			this.grpDisplayMap = new Ixritra.GX.Controls.GroupBoxControl();
			this.chbDisplayMap = new Ixritra.GX.Controls.CheckBoxControl();
			this.tbMap = new Ixritra.GX.Controls.FileEditControl();
			this.cmbLogOption = new Ixritra.GX.Controls.ComboBoxControl();
			this.tbScale = new Ixritra.GX.Controls.EditRealControl();
			this.cmbChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.lblMap = new Ixritra.GX.Controls.LabelControl();
			this.chbDisplayGrid = new Ixritra.GX.Controls.CheckBoxControl();
			this.chbDisplayProfiles = new Ixritra.GX.Controls.CheckBoxControl();
			this.lblLogOption = new Ixritra.GX.Controls.LabelControl();
			this.lblScale = new Ixritra.GX.Controls.LabelControl();
			this.lblChannel = new Ixritra.GX.Controls.LabelControl();
			this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
			this.ini = new Ixritra.GX.Controls.INI(this.components);
			this.groupBoxControl1.SuspendLayout();
			this.grpDisplayMap.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(618, 220);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(537, 220);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// groupBoxControl1
			// 
			this.groupBoxControl1.Controls.Add(this.chbApplyLatency);
			this.groupBoxControl1.Controls.Add(this.lblRawYBackupChannel);
			this.groupBoxControl1.Controls.Add(this.lblRawXBackupChannel);
			this.groupBoxControl1.Controls.Add(this.lblDelay);
			this.groupBoxControl1.Controls.Add(this.lblLinesToProcess);
			this.groupBoxControl1.Controls.Add(this.cmbRawYBackupChannel);
			this.groupBoxControl1.Controls.Add(this.cmbRawXBackupChannel);
			this.groupBoxControl1.Controls.Add(this.tbDelay);
			this.groupBoxControl1.Controls.Add(this.cmbLinesToProcess);
			this.groupBoxControl1.Controls.Add(this.tbDatabase);
			this.groupBoxControl1.Controls.Add(this.cmbReferenceLatencyChannel);
			this.groupBoxControl1.Controls.Add(this.lblReferenceLatencyChannel);
			this.groupBoxControl1.Controls.Add(this.lblDatabase);
			this.groupBoxControl1.Location = new System.Drawing.Point(12, 12);
			this.groupBoxControl1.Name = "groupBoxControl1";
			this.groupBoxControl1.Size = new System.Drawing.Size(361, 186);
			this.groupBoxControl1.TabIndex = 0;
			this.groupBoxControl1.TabStop = false;
			// 
			// chbApplyLatency
			// 
			this.chbApplyLatency.AutoSize = true;
			this.chbApplyLatency.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbApplyLatency.Checked = true;
			this.chbApplyLatency.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.chbApplyLatency.ErrorProviderBuddy = null;
			this.chbApplyLatency.Text = "Apply Latency Correction";
			this.chbApplyLatency.Location = new System.Drawing.Point(9, 0);
			this.chbApplyLatency.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbApplyLatency.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbApplyLatency.Name = "chbApplyLatency";
			this.chbApplyLatency.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbApplyLatency.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbApplyLatency.Size = new System.Drawing.Size(147, 17);
			this.chbApplyLatency.TabIndex = 0;
			this.chbApplyLatency.CheckedChanged += new System.EventHandler(this.chbApplyLatency_CheckedChanged);
			// 
			// lblRawYBackupChannel
			// 
			this.lblRawYBackupChannel.BuddyControl = this.cmbRawYBackupChannel;
			this.lblRawYBackupChannel.Location = new System.Drawing.Point(16, 153);
			this.lblRawYBackupChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblRawYBackupChannel.Name = "lblRawYBackupChannel";
			this.lblRawYBackupChannel.Size = new System.Drawing.Size(118, 13);
			this.lblRawYBackupChannel.TabIndex = 18;
			this.lblRawYBackupChannel.Text = "Raw Y backup channel:";
			// 
			// cmbRawYBackupChannel
			// 
			this.cmbRawYBackupChannel.DataSource = null;
			this.cmbRawYBackupChannel.DefaultValue = "";
			this.cmbRawYBackupChannel.ErrorProviderBuddy = null;
			this.cmbRawYBackupChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbRawYBackupChannel.Force = false;
			this.cmbRawYBackupChannel.Location = new System.Drawing.Point(160, 150);
			this.cmbRawYBackupChannel.Name = "cmbRawYBackupChannel";
			this.cmbRawYBackupChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.cmbRawYBackupChannel.Required = true;
			this.cmbRawYBackupChannel.Size = new System.Drawing.Size(180, 21);
			this.cmbRawYBackupChannel.TabIndex = 6;
			// 
			// lblRawXBackupChannel
			// 
			this.lblRawXBackupChannel.BuddyControl = this.cmbRawXBackupChannel;
			this.lblRawXBackupChannel.Location = new System.Drawing.Point(16, 128);
			this.lblRawXBackupChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblRawXBackupChannel.Name = "lblRawXBackupChannel";
			this.lblRawXBackupChannel.Size = new System.Drawing.Size(118, 13);
			this.lblRawXBackupChannel.TabIndex = 16;
			this.lblRawXBackupChannel.Text = "Raw X backup channel:";
			// 
			// cmbRawXBackupChannel
			// 
			this.cmbRawXBackupChannel.DataSource = null;
			this.cmbRawXBackupChannel.DefaultValue = "";
			this.cmbRawXBackupChannel.ErrorProviderBuddy = null;
			this.cmbRawXBackupChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbRawXBackupChannel.Force = false;
			this.cmbRawXBackupChannel.Location = new System.Drawing.Point(160, 125);
			this.cmbRawXBackupChannel.Name = "cmbRawXBackupChannel";
			this.cmbRawXBackupChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.cmbRawXBackupChannel.Required = true;
			this.cmbRawXBackupChannel.Size = new System.Drawing.Size(180, 21);
			this.cmbRawXBackupChannel.TabIndex = 5;
			// 
			// lblDelay
			// 
			this.lblDelay.BuddyControl = this.tbDelay;
			this.lblDelay.Location = new System.Drawing.Point(16, 103);
			this.lblDelay.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(38, 13);
			this.lblDelay.TabIndex = 14;
			this.lblDelay.Text = "Delay:";
			// 
			// tbDelay
			// 
			this.tbDelay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbDelay.ButtonImage = null;
			this.tbDelay.DefaultValue = -1E+32;
			this.tbDelay.ErrorProviderBuddy = null;
			this.tbDelay.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.tbDelay.Location = new System.Drawing.Point(160, 100);
			this.tbDelay.MaximumLength = 32767;
			this.tbDelay.MaximumValue = -1E+32;
			this.tbDelay.MinimumValue = -1E+32;
			this.tbDelay.Name = "tbDelay";
			this.tbDelay.Size = new System.Drawing.Size(180, 21);
			this.tbDelay.TabIndex = 4;
			this.tbDelay.Units = "";
			// 
			// lblLinesToProcess
			// 
			this.lblLinesToProcess.BuddyControl = this.cmbLinesToProcess;
			this.lblLinesToProcess.Location = new System.Drawing.Point(16, 51);
			this.lblLinesToProcess.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLinesToProcess.Name = "lblLinesToProcess";
			this.lblLinesToProcess.Size = new System.Drawing.Size(88, 13);
			this.lblLinesToProcess.TabIndex = 12;
			this.lblLinesToProcess.Text = "Lines to process:";
			// 
			// cmbLinesToProcess
			// 
			this.cmbLinesToProcess.DataSource = null;
			this.cmbLinesToProcess.DefaultValue = "Selected lines";
			this.cmbLinesToProcess.ErrorProviderBuddy = null;
			this.cmbLinesToProcess.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbLinesToProcess.Force = true;
			this.cmbLinesToProcess.Location = new System.Drawing.Point(160, 48);
			this.cmbLinesToProcess.Name = "cmbLinesToProcess";
			this.cmbLinesToProcess.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.cmbLinesToProcess.Required = true;
			this.cmbLinesToProcess.Size = new System.Drawing.Size(180, 21);
			this.cmbLinesToProcess.TabIndex = 2;
			this.cmbLinesToProcess.SelectedValueChanged += new System.EventHandler(this.cmbLinesToProcess_SelectedValueChanged);
			// 
			// tbDatabase
			// 
			this.tbDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbDatabase.ErrorProviderBuddy = null;
			this.tbDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { Ixritra.GX.Controls.Helpers.FileFilters.Database };
			this.tbDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.tbDatabase.Location = new System.Drawing.Point(160, 21);
			this.tbDatabase.Name = "tbDatabase";
			this.tbDatabase.Size = new System.Drawing.Size(180, 21);
			this.tbDatabase.TabIndex = 1;
			this.tbDatabase.TextChanged += new System.EventHandler(this.tbDatabase_TextChanged);
			// 
			// cmbReferenceLatencyChannel
			// 
			this.cmbReferenceLatencyChannel.DataSource = null;
			this.cmbReferenceLatencyChannel.DefaultValue = "";
			this.cmbReferenceLatencyChannel.ErrorProviderBuddy = null;
			this.cmbReferenceLatencyChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbReferenceLatencyChannel.Force = true;
			this.cmbReferenceLatencyChannel.Location = new System.Drawing.Point(160, 73);
			this.cmbReferenceLatencyChannel.Name = "cmbReferenceLatencyChannel";
			this.cmbReferenceLatencyChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.cmbReferenceLatencyChannel.Required = true;
			this.cmbReferenceLatencyChannel.Size = new System.Drawing.Size(180, 21);
			this.cmbReferenceLatencyChannel.TabIndex = 3;
			// 
			// lblReferenceLatencyChannel
			// 
			this.lblReferenceLatencyChannel.BuddyControl = this.cmbReferenceLatencyChannel;
			this.lblReferenceLatencyChannel.Location = new System.Drawing.Point(16, 76);
			this.lblReferenceLatencyChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblReferenceLatencyChannel.Name = "lblReferenceLatencyChannel";
			this.lblReferenceLatencyChannel.Size = new System.Drawing.Size(139, 13);
			this.lblReferenceLatencyChannel.TabIndex = 4;
			this.lblReferenceLatencyChannel.Text = "Reference latency channel:";
			// 
			// lblDatabase
			// 
			this.lblDatabase.BuddyControl = this.tbDatabase;
			this.lblDatabase.Location = new System.Drawing.Point(16, 24);
			this.lblDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(57, 13);
			this.lblDatabase.TabIndex = 2;
			this.lblDatabase.Text = "Database:";
			// 
			// grpDisplayMap
			// 
			this.grpDisplayMap.Controls.Add(this.chbDisplayMap);
			this.grpDisplayMap.Controls.Add(this.tbMap);
			this.grpDisplayMap.Controls.Add(this.cmbLogOption);
			this.grpDisplayMap.Controls.Add(this.tbScale);
			this.grpDisplayMap.Controls.Add(this.cmbChannel);
			this.grpDisplayMap.Controls.Add(this.lblMap);
			this.grpDisplayMap.Controls.Add(this.chbDisplayGrid);
			this.grpDisplayMap.Controls.Add(this.chbDisplayProfiles);
			this.grpDisplayMap.Controls.Add(this.lblLogOption);
			this.grpDisplayMap.Controls.Add(this.lblScale);
			this.grpDisplayMap.Controls.Add(this.lblChannel);
			this.grpDisplayMap.Location = new System.Drawing.Point(379, 12);
			this.grpDisplayMap.Name = "grpDisplayMap";
			this.grpDisplayMap.Size = new System.Drawing.Size(309, 186);
			this.grpDisplayMap.TabIndex = 1;
			this.grpDisplayMap.TabStop = false;
			// 
			// chbDisplayMap
			// 
			this.chbDisplayMap.AutoSize = true;
			this.chbDisplayMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbDisplayMap.Checked = true;
			this.chbDisplayMap.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.chbDisplayMap.ErrorProviderBuddy = null;
			this.chbDisplayMap.Text = "Display Map";
			this.chbDisplayMap.Location = new System.Drawing.Point(9, 0);
			this.chbDisplayMap.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayMap.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayMap.Name = "chbDisplayMap";
			this.chbDisplayMap.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayMap.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayMap.Size = new System.Drawing.Size(83, 17);
			this.chbDisplayMap.TabIndex = 0;
			this.chbDisplayMap.CheckedChanged += new System.EventHandler(this.cbDisplayMap_CheckedChanged);
			// 
			// tbMap
			// 
			this.tbMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbMap.ErrorProviderBuddy = null;
			this.tbMap.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.No;
			this.tbMap.FileOpenSave = Ixritra.GX.Controls.FileOpenSaveEnum.Save;
			this.tbMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { Ixritra.GX.Controls.Helpers.FileFilters.Map };
			this.tbMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.tbMap.Location = new System.Drawing.Point(127, 150);
			this.tbMap.Name = "tbMap";
			this.tbMap.Size = new System.Drawing.Size(161, 21);
			this.tbMap.TabIndex = 6;
			// 
			// cmbLogOption
			// 
			this.cmbLogOption.DataSource = null;
			this.cmbLogOption.DefaultValue = "linear";
			this.cmbLogOption.ErrorProviderBuddy = null;
			this.cmbLogOption.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbLogOption.Force = true;
			this.cmbLogOption.Location = new System.Drawing.Point(127, 100);
			this.cmbLogOption.Name = "cmbLogOption";
			this.cmbLogOption.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Alias;
			this.cmbLogOption.Required = true;
			this.cmbLogOption.Size = new System.Drawing.Size(161, 21);
			this.cmbLogOption.TabIndex = 4;
			// 
			// tbScale
			// 
			this.tbScale.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tbScale.ButtonImage = null;
			this.tbScale.DefaultValue = -1E+32;
			this.tbScale.ErrorProviderBuddy = null;
			this.tbScale.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.tbScale.Location = new System.Drawing.Point(127, 73);
			this.tbScale.MaximumLength = 32767;
			this.tbScale.MaximumValue = -1E+32;
			this.tbScale.MinimumValue = 0D;
			this.tbScale.MinimumValueInclusive = false;
			this.tbScale.Name = "tbScale";
			this.tbScale.Size = new System.Drawing.Size(161, 21);
			this.tbScale.TabIndex = 3;
			this.tbScale.Units = "";
			// 
			// cmbChannel
			// 
			this.cmbChannel.DataSource = null;
			this.cmbChannel.DefaultValue = "";
			this.cmbChannel.ErrorProviderBuddy = null;
			this.cmbChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cmbChannel.Force = true;
			this.cmbChannel.Location = new System.Drawing.Point(127, 21);
			this.cmbChannel.Name = "cmbChannel";
			this.cmbChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.cmbChannel.Required = true;
			this.cmbChannel.Size = new System.Drawing.Size(161, 21);
			this.cmbChannel.TabIndex = 1;
			this.cmbChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
			// 
			// lblMap
			// 
			this.lblMap.BuddyControl = this.tbMap;
			this.lblMap.Location = new System.Drawing.Point(16, 153);
			this.lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMap.Name = "lblMap";
			this.lblMap.Size = new System.Drawing.Size(60, 13);
			this.lblMap.TabIndex = 8;
			this.lblMap.Text = "Map name:";
			// 
			// chbDisplayGrid
			// 
			this.chbDisplayGrid.AutoSize = true;
			this.chbDisplayGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbDisplayGrid.Checked = true;
			this.chbDisplayGrid.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.chbDisplayGrid.ErrorProviderBuddy = null;
			this.chbDisplayGrid.Text = "Display grid";
			this.chbDisplayGrid.Location = new System.Drawing.Point(19, 128);
			this.chbDisplayGrid.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayGrid.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayGrid.Name = "chbDisplayGrid";
			this.chbDisplayGrid.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayGrid.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayGrid.Size = new System.Drawing.Size(81, 17);
			this.chbDisplayGrid.TabIndex = 5;
			this.chbDisplayGrid.CheckedChanged += new System.EventHandler(this.chbDisplayGrid_CheckedChanged);
			// 
			// chbDisplayProfiles
			// 
			this.chbDisplayProfiles.AutoSize = true;
			this.chbDisplayProfiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbDisplayProfiles.Checked = true;
			this.chbDisplayProfiles.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.chbDisplayProfiles.ErrorProviderBuddy = null;
			this.chbDisplayProfiles.Text = "Display profiles";
			this.chbDisplayProfiles.Location = new System.Drawing.Point(19, 51);
			this.chbDisplayProfiles.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayProfiles.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayProfiles.Name = "chbDisplayProfiles";
			this.chbDisplayProfiles.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayProfiles.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbDisplayProfiles.Size = new System.Drawing.Size(98, 17);
			this.chbDisplayProfiles.TabIndex = 2;
			this.chbDisplayProfiles.CheckedChanged += new System.EventHandler(this.chbDisplayProfiles_CheckedChanged);
			// 
			// lblLogOption
			// 
			this.lblLogOption.BuddyControl = this.cmbLogOption;
			this.lblLogOption.Location = new System.Drawing.Point(32, 103);
			this.lblLogOption.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLogOption.Name = "lblLogOption";
			this.lblLogOption.Size = new System.Drawing.Size(61, 13);
			this.lblLogOption.TabIndex = 4;
			this.lblLogOption.Text = "Log option:";
			// 
			// lblScale
			// 
			this.lblScale.BuddyControl = this.tbScale;
			this.lblScale.Location = new System.Drawing.Point(32, 76);
			this.lblScale.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblScale.Name = "lblScale";
			this.lblScale.Size = new System.Drawing.Size(90, 13);
			this.lblScale.TabIndex = 2;
			this.lblScale.Text = "Scale (units/mm):";
			// 
			// lblChannel
			// 
			this.lblChannel.BuddyControl = this.cmbChannel;
			this.lblChannel.Location = new System.Drawing.Point(16, 24);
			this.lblChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(50, 13);
			this.lblChannel.TabIndex = 0;
			this.lblChannel.Text = "Channel:";
			// 
			// panelControl1
			// 
			this.panelControl1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelControl1.Location = new System.Drawing.Point(0, 209);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(707, 47);
			this.panelControl1.TabIndex = 2;
			// 
			// ini
			// 
			this.ini.GroupName = "UCELATENCY";
			this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
			intParameter1.BuddyControl = this.chbApplyLatency;
			intParameter1.DefaultValue = 1;
			intParameter1.HelpDescription = "(none)";
			intParameter1.Name = "APPLYLATENCY";
			intParameter2.BuddyControl = this.chbDisplayMap;
			intParameter2.DefaultValue = 1;
			intParameter2.HelpDescription = "(none)";
			intParameter2.Name = "DISPLAYMAP";
			intParameter3.BuddyControl = this.chbDisplayGrid;
			intParameter3.DefaultValue = 1;
			intParameter3.HelpDescription = "(none)";
			intParameter3.Name = "DISPLAYGRID";
			intParameter4.BuddyControl = this.chbDisplayProfiles;
			intParameter4.DefaultValue = 1;
			intParameter4.HelpDescription = "(none)";
			intParameter4.Name = "DISPLAYPROFILES";
			this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
				intParameter1,
				intParameter2,
				intParameter3,
				intParameter4};
			realParameter1.BuddyControl = this.tbDelay;
			realParameter1.DefaultValue = -1E+32;
			realParameter1.HelpDescription = "(none)";
			realParameter1.Name = "DELAY";
			realParameter2.BuddyControl = this.tbScale;
			realParameter2.DefaultValue = -1E+32;
			realParameter2.HelpDescription = "(none)";
			realParameter2.Name = "SCALE";
			this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
				realParameter1,
				realParameter2};
			stringParameter1.BuddyControl = this.cmbRawXBackupChannel;
			stringParameter1.DefaultValue = "";
			stringParameter1.HelpDescription = "(none)";
			stringParameter1.Name = "RAWXBACKUPCHANNEL";
			stringParameter2.BuddyControl = this.cmbRawYBackupChannel;
			stringParameter2.DefaultValue = "";
			stringParameter2.HelpDescription = "(none)";
			stringParameter2.Name = "RAWYBACKUPCHANNEL";
			stringParameter3.BuddyControl = this.cmbLinesToProcess;
			stringParameter3.DefaultValue = "Selected lines";
			stringParameter3.HelpDescription = "(none)";
			stringParameter3.Name = "LINESTOPROCESS";
			stringParameter4.BuddyControl = this.tbDatabase;
			stringParameter4.DefaultValue = "";
			stringParameter4.HelpDescription = "(none)";
			stringParameter4.Name = "DATABASE";
			stringParameter5.BuddyControl = this.cmbReferenceLatencyChannel;
			stringParameter5.DefaultValue = "";
			stringParameter5.HelpDescription = "(none)";
			stringParameter5.Name = "REFERENCELATENCYCHANNEL";
			stringParameter6.BuddyControl = this.tbMap;
			stringParameter6.DefaultValue = "";
			stringParameter6.HelpDescription = "(none)";
			stringParameter6.Name = "MAP";
			stringParameter7.BuddyControl = this.cmbLogOption;
			stringParameter7.DefaultValue = "0";
			stringParameter7.HelpDescription = "(none)";
			stringParameter7.Name = "LOGOPTION";
			stringParameter8.BuddyControl = this.cmbChannel;
			stringParameter8.DefaultValue = "";
			stringParameter8.HelpDescription = "(none)";
			stringParameter8.Name = "CHANNEL";
			this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
				stringParameter1,
				stringParameter2,
				stringParameter3,
				stringParameter4,
				stringParameter5,
				stringParameter6,
				stringParameter7,
				stringParameter8};
			// 
			// ucelatency
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(707, 256);
			this.Controls.Add(this.grpDisplayMap);
			this.Controls.Add(this.groupBoxControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelControl1);
			this.HelpTopicID = "geocsusace_gxnet.ucelatency_gx";
			this.Name = "ucelatency";
			this.Text = "Instrument Latency Correction";
			this.groupBoxControl1.ResumeLayout(false);
			this.groupBoxControl1.PerformLayout();
			this.grpDisplayMap.ResumeLayout(false);
			this.grpDisplayMap.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
		
		/// <summary>
		/// In interactive runs, Run shows the dialog and leaves the work to btnOK_Click. In batch
		/// runs it loads the stored settings, prepares the backup channels inline and calls Execute
		/// directly.
		/// </summary>
		[CGXAttribute("")]
		public void Run()
		{
			InitializeForm();

			// Get the timer.
			CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);

			if (CSYS.iInteractive() == 1)
			{
				try
				{
					// Load in parameters from disk
					GetOldParameters();
					ShowDialog();
				}
				catch (Exception ex)
				{
					// An exception with an empty message ends the run without any message box.
					if (ex.Message.Length > 0)
					{
						MessageBox.Show(ex.Message, "UCELATENCY", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			else // Non-interactive execution
			{
				// Batch mode has no user input, so control values are loaded from the stored
				// settings.
				ini.RefreshControls();

				try
				{
					iMode = 0;

					GetOldParameters();
					// The map named in the settings, as the dialog takes it from tbMap.
					if (tbMap.strFilePath().Length > 0) sMap = tbMap.strFilePath();
					// In batch mode, sDatabase came from the stored DATABASE setting read in the
					// constructor.
					GetSiteDB(sDatabase);

					// Get the X and Y channels
					int X = hSDB.GetXYZChanSymb(0);
					int Y = hSDB.GetXYZChanSymb(1);
					// A return of -1 for either axis is treated as "no current channel", and the
					// run aborts.
					if (X == -1 || Y == -1)
					{
						CSYS.Abort("The database must contain current X and Y channels.");
					}

					// Remove protection on X and Y channels
					hSDB.LockSymb(X, 0, -1);
					// Protection is read from X alone, and Execute later restores that value on
					// both X and Y. Both channels are then unprotected so the corrected values can
					// be written.
					this.iProtXY = hSDB.iGetChanProtect(X);
					hSDB.UnLockSymb(X);
					hSDB.LockSymb(X, 1, -1);
					hSDB.LockSymb(Y, 1, -1);
					hSDB.SetChanProtect(X, 0);				// Remove channel protection
					hSDB.SetChanProtect(Y, 0);				// Remove channel protection
					hSDB.UnLockSymb(X);
					hSDB.UnLockSymb(Y);

					// Temporary line selection for the backup step; the copy loops below walk only
					// the selected lines.
					int Select = SelectLines();
					// If no backup channel of this name exists, the raw X of each selected line is
					// copied into a new channel, which is then protected. If a backup exists and
					// correction is on, X is reset from it, so the new delay starts from raw
					// positions.
					if (hSDB.iExistSymb(cmbRawXBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0)
					{
						// Duplicate X channel
						hSDB.DupSymbNoLock(X, cmbRawXBackupChannel.strGetName());
						int iNewChannel = hSDB.FindChan(cmbRawXBackupChannel.strGetName());
						hSDB.LockSymb(iNewChannel, 1, -1);
						hSDB.LockSymb(X, 0, -1);
						VVX = CVV.Create(1, 0);
						for (int ilne = hSDB.FirstSelLine(); hSDB.iIsLineValid(ilne) == 1; ilne = hSDB.NextSelLine(ilne))
						{
							hSDB.GetChanVV(ilne, X, VVX);
							hSDB.PutChanVV(ilne, iNewChannel, VVX);
						}
						VVX.Dispose();
						hSDB.SetChanProtect(iNewChannel, 1);
						hSDB.UnLockSymb(iNewChannel);
						hSDB.UnLockSymb(X);
					}
					else if (chbApplyLatency.Checked) // Restore the X channel from its backup channel
					{
						int iOldChannel = hSDB.FindChan(cmbRawXBackupChannel.strGetName());
						hSDB.LockSymb(iOldChannel, 0, -1);
						hSDB.LockSymb(X, 1, -1);
						VVX = CVV.Create(1, 0);
						for (int ilne = hSDB.FirstSelLine(); hSDB.iIsLineValid(ilne) == 1; ilne = hSDB.NextSelLine(ilne))
						{
							hSDB.GetChanVV(ilne, iOldChannel, VVX);
							hSDB.PutChanVV(ilne, X, VVX);
						}
						VVX.Dispose();
						hSDB.UnLockSymb(iOldChannel);
						hSDB.UnLockSymb(X);
					}
					// The selection is restored and then made again for the Y step, so both steps
					// start from the same temporary selection.
					RestoreLines(Select);
					Select = SelectLines();
					if (hSDB.iExistSymb(cmbRawYBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0)
					{
						// Duplicate Y channel
						hSDB.DupSymbNoLock(Y, cmbRawYBackupChannel.strGetName());
						int iNewChannel = hSDB.FindChan(cmbRawYBackupChannel.strGetName());
						hSDB.LockSymb(iNewChannel, 1, -1);
						hSDB.LockSymb(Y, 0, -1);
						VVY = CVV.Create(1, 0);
						for (int ilne = hSDB.FirstSelLine(); hSDB.iIsLineValid(ilne) == 1; ilne = hSDB.NextSelLine(ilne))
						{
							hSDB.GetChanVV(ilne, Y, VVY);
							hSDB.PutChanVV(ilne, iNewChannel, VVY);
						}
						VVY.Dispose();
						hSDB.SetChanProtect(iNewChannel, 1);
						hSDB.UnLockSymb(iNewChannel);
						hSDB.UnLockSymb(Y);
					}
					else if (chbApplyLatency.Checked) // Restore the Y channel from its backup channel
					{
						int iOldChannel = hSDB.FindChan(cmbRawYBackupChannel.strGetName());
						hSDB.LockSymb(iOldChannel, 0, -1);
						hSDB.LockSymb(Y, 1, -1);
						VVY = CVV.Create(1, 0);
						for (int ilne = hSDB.FirstSelLine(); hSDB.iIsLineValid(ilne) == 1; ilne = hSDB.NextSelLine(ilne))
						{
							hSDB.GetChanVV(ilne, iOldChannel, VVY);
							hSDB.PutChanVV(ilne, Y, VVY);
						}
						VVY.Dispose();
						hSDB.UnLockSymb(iOldChannel);
						hSDB.UnLockSymb(Y);
					}
					RestoreLines(Select);

					// Execute opens the database itself, so this handle must be released first.
					ReleaseSiteDB(sDatabase);

					Execute();
				}
				catch (Exception ex)
				{
					// Cleanup for a failure at any stage: each handle is released or disposed only
					// if it was created.
					if (hSDB != null) 
					{
						ReleaseSiteDB(sDatabase);
					}
					if (VVX != null) 
					{
						VVX.Dispose();
					}
					if (VVY != null) 
					{
						VVY.Dispose();
					}
					if (VVLatency != null) 
					{
						VVLatency.Dispose();
					}
					if (VVLatency2 != null) 
					{
						VVLatency2.Dispose();
					}
					if (VVMaskX != null) 
					{
						VVMaskX.Dispose();
					}
					if (VVMaskY != null) 
					{
						VVMaskY.Dispose();
					}
					if (hMAP != null) 
					{
						hMAP.Dispose();
					}
					if (View != null) 
					{
						View.Dispose();
					}
					if (hIPJ != null) 
					{
						hIPJ.Dispose();
					}

					if (ex.Message.Length > 0)
					{
						CSYS.DisplayMessage("UCELATENCY", ex.Message);
					}
				}
			}
		}
		
		/// <summary>
		/// The order matters. Base validation runs first, then ValidateAllInput, which already
		/// changes the database (backups, protection, Fiducial channel). Settings are saved next,
		/// and Execute runs last. A validation failure sets DialogResult to None, so OK does not
		/// close the dialog.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (!base.bValidateDialog())
				{
					DialogResult = DialogResult.None;
					return;
				}
				ValidateAllInput();

				// Writes the control values to the stored settings through the ini bindings.
				// SetParameters then writes the same keys directly.
				ini.SyncDiskToMatchCurrentControls();

				SetParameters();
				Execute();
				Close();
			}
			catch (Exception ex)
			{
				// The hSDB test keeps an exception raised before the database was opened from
				// triggering an unlock.
				if (hSDB != null) 
				{
					ReleaseSiteDB(sDatabase);
				}
				if (VVX != null) 
				{
					VVX.Dispose();
				}
				if (VVY != null) 
				{
					VVY.Dispose();
				}
				if (VVLatency != null) 
				{
					VVLatency.Dispose();
				}
				if (VVLatency2 != null) 
				{
					VVLatency2.Dispose();
				}
				if (VVMaskX != null) 
				{
					VVMaskX.Dispose();
				}
				if (VVMaskY != null) 
				{
					VVMaskY.Dispose();
				}
				if (hMAP != null) 
				{
					hMAP.Dispose();
				}
				if (View != null) 
				{
					View.Dispose();
				}
				if (hIPJ != null) 
				{
					hIPJ.Dispose();
				}

				if (ex.Message.Length > 0)
				{
					MessageBox.Show(ex.Message, "UCELATENCY", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		
		/// <summary>
		/// Works in three stages on one temporary line selection: the correction when
		/// chbApplyLatency is checked, the map when chbDisplayMap is checked, then the timer, QC
		/// report and access-database GX. The database is released before each external GX run and
		/// reopened afterwards. The finally block restores the original selection whenever
		/// SelectLines has run.
		/// </summary>
		private void Execute()
		{
			// -1 means SelectLines has not run yet, so the finally block has no selection to
			// restore.
			int Select = -1;
			
			try
			{
				CSYS.SetInteractive(0);			// No GX dialog when RUNGX called from this GX
				CSYS.Progress(1);				// Setup for Progress meter in execution bar
				
				GetSiteDB(sDatabase);			// Open the database
				
				//********** Select requested lines (only available when using this form from the menu)
				Select = SelectLines();
				// The temporary selection stays in the database after release. Every selected-line
				// loop later in this method relies on it.
				ReleaseSiteDB(sDatabase);

				int X=-1;
				int Y=-1;

				if (chbApplyLatency.Checked)
				{
					//********** Set-up
					GetSiteDB(sDatabase);			// Open the database
					hSDB.AddTimeComment("UCELATENCY GX (Apply instrument latency (delay) correction) START", 0);
					// A delay of exactly zero is logged as a restore. X and Y were already reset
					// from the backups before Execute was called.
					if (tbDelay.dGetValue() == 0)
					{
						hSDB.AddComment("Delay","Set to 0.0, so restore from raw X and Y backup channels", 1);
					}
					else
					{
						hSDB.AddRealComment("Delay",tbDelay.dGetValue(), 1);
					}
					hSDB.AddComment("Line selection",cmbLinesToProcess.strGetName(), 1);
					hSDB.AddComment("Raw X backup channel",cmbRawXBackupChannel.strGetName(), 1);
					hSDB.AddComment("Raw Y backup channel",cmbRawYBackupChannel.strGetName(), 1);

					// Get the reference latency channel
					int iRefLatChan = hSDB.FindChan(cmbReferenceLatencyChannel.strGetName());
					bool bTimeChannel = false;
					string sUnit = "";
					hSDB.IGetChanUnit(iRefLatChan,ref sUnit);
					// Only the first three characters are compared, so "sec", "secs" and "seconds"
					// all match.
					if (sUnit.Length > 3)
					{
						sUnit = sUnit.Substring(0,3);
					}
					string sLabel = "";
					hSDB.IGetChanLabel(iRefLatChan,ref sLabel);
					// The reference channel counts as time if its name or label contains "time" in
					// any case, or if its unit starts with "sec".
					if (cmbReferenceLatencyChannel.strGetName().IndexOf("time",StringComparison.InvariantCultureIgnoreCase) != -1 ||
						sLabel.IndexOf("time",StringComparison.InvariantCultureIgnoreCase) != -1              ||
						CSTR.iStrcmp(sUnit, "sec", 0) == 0)
					{
						bTimeChannel = true;
					}

					// Convert the user-defined delay from seconds to hours if needed
					double rDelay = tbDelay.dGetValue();
					// Example: a delay of 0.9 becomes 0.9/3600 = 0.00025. This fits a channel in
					// hours, as the 24.0 day wrap below assumes.
					if (bTimeChannel)
					{
						rDelay /= 3600.0;
					}

					X = hSDB.GetXYZChanSymb(0);
					Y = hSDB.GetXYZChanSymb(1);
					
					// Lock the symbols
					hSDB.LockSymb(iRefLatChan, 1, -1);
					hSDB.LockSymb(X, 1, -1);
					hSDB.LockSymb(Y, 1, -1);

					// VVLatency2 receives the shifted times, and the two masks keep the dummy
					// pattern of X and Y so it can be restored after resampling.
					VVLatency = CVV.Create(1, 0);
					VVLatency2 = CVV.Create(1, 0);
					VVX = CVV.Create(1, 0);
					VVY = CVV.Create(1, 0);
					VVMaskX = CVV.Create(1, 0);
					VVMaskY = CVV.Create(1, 0);

					bool bTimeAlignment = false;
					double rShift = 0.0;
					CSYS.ProgName("Apply latency correction...", 1);
					int iCount = hSDB.iCountSelLines();
					string sLine = "";
					int ilne = 0;
					// A line that cannot be corrected is logged, flagged in bTimeAlignment and
					// skipped, and its X and Y stay as read.
					for (int iline = hSDB.FirstSelLine(); hSDB.iIsLineValid(iline) == 1; iline = hSDB.NextSelLine(iline))
					{
						CSYS.ProgUpdateL(ilne++, iCount);
						hSDB.IGetSymbName(iline, ref sLine);
						hSDB.GetChanVV(iline, X, VVX);
						hSDB.GetChanVV(iline, Y, VVY);
						hSDB.GetChanVV(iline, iRefLatChan, VVLatency);
						VVY.ReFidVV(VVX); // ReFid as necessary since we need to interpolate the reference latency channel
						VVLatency.ReFidVV(VVX);

						// A line with no reference samples is skipped.
						if (VVLatency.iLength() == 0)
						{
							bTimeAlignment = true;
							hSDB.AddComment("Line failed because no data was present",sLine, 1);
							continue;
						}

						bool bMask = false;
						// If X or Y has dummies, copies are kept as masks and the gaps are
						// interpolated, so the spline gets continuous input. The masks put the
						// dummies back after resampling.
						if (VVX.iFindDum(0,VVX.iLength() - 1, 0, 0) != -1 || 
							VVY.iFindDum(0, VVY.iLength() - 1, 0, 0) != -1)
						{
							bMask = true;
							// Get the masks
							VVMaskX.Copy(VVX);
							VVMaskY.Copy(VVY);

							// Interpolate
							CVVU.Interp(VVX, 2, 1);
							CVVU.Interp(VVY, 2, 1);
						}
						// Dummy gaps in the reference channel are filled so every sample has a
						// time value to resample against.
						CVVU.DummyRepeat(VVLatency, 1);
						CVVU.Interp(VVLatency, 2, 3);

						// The first two samples alone decide the direction. If they are equal
						// within 1e-7, the whole run aborts, not just this line.
						double rFirst = VVLatency.rGetReal(0);
						double rNext = VVLatency.rGetReal(1);
						rShift = 0.0;
						bool bForward = true;
						if (CMATH.rAbs(rNext-rFirst) < 1.0e-7) 
						{
							CSYS.Abort("Process interrupted. The time channel values MUST be increasing. Please fix the problem and try again.");
						}
						rShift = 0.0;
						if (rNext > rFirst) 
						{
							bForward = true;
						}
						if (rNext < rFirst) 
						{
							bForward = false;
						}
						// A decreasing reference is reversed so the following steps see increasing
						// values. X and Y are reversed to match just before the spline.
						if (!bForward) 
						{
							VVLatency.Reverse();
						}

						int j;
						// Each value that does not exceed the previous one gets 24 added, and the
						// shifts accumulate. Example: 23.9, 0.1, 0.2 becomes 23.9, 24.1, 24.2.
						if (bTimeChannel)
						{
							rFirst = VVLatency.rGetReal(0);
							rShift = 0.0;
							// For a time channel remove the day shifts (shouldn't need to be done for fiducials)
							for (j = 1; j < VVLatency.iLength(); j++)
							{
								rNext = VVLatency.rGetReal(j)+rShift;
								if (rNext <= rFirst)
								{
									// We have a day shift
									rShift += 24.0;
									rNext += rShift;
								}
								VVLatency.SetReal(j,rNext);
								rFirst = rNext;
							}
						}

						// Compute new times
						rFirst = VVLatency.rGetReal(0);
						// The new times are the reference times minus rDelay. Example with rDelay
						// 0.5 and times 10, 11, 12: VVLatency2 holds 9.5, 10.5, 11.5.
						VVLatency2.SetLen(VVLatency.iLength());
						VVLatency2.SetReal(0, rFirst - rDelay);

						bool bError = false;
						// A repeated or decreasing time after unwrapping fails the line, and
						// nothing is written for it.
						for (j = 1; j < VVLatency.iLength(); j++)
						{
							rNext = VVLatency.rGetReal(j);
							if (rNext <= rFirst)
							{
								bError = true;
								break;
							}
							VVLatency2.SetReal(j, rNext-rDelay);
							rFirst = rNext;
						}
						if (bError) 
						{
							bTimeAlignment = true;
							hSDB.AddComment("Line failed because the reference latency channel is not continuously increasing/decreasing",sLine, 1);
							continue;
						}

						if (!bForward) 
						{
							VVX.Reverse();
							VVY.Reverse();
						}

						// Resamples X and Y from the original times onto the shifted times, so
						// each sample takes the position the path had rDelay earlier.
						CVVU.Spline2(VVLatency, VVX, VVLatency2, VVX, 0);
						CVVU.Spline2(VVLatency, VVY, VVLatency2, VVY, 0);

						// Puts the samples back in their stored order before masking and writing.
						if (!bForward) 
						{
							VVX.Reverse();
							VVY.Reverse();
						}
						if (bMask)
						{
							CVVU.Mask(VVX,VVMaskX);
							CVVU.Mask(VVY,VVMaskY);
						}

						hSDB.PutChanVV(iline, X, VVX);
						hSDB.PutChanVV(iline, Y, VVY);
					}

					//********** Clean up
					VVLatency.Dispose();
					VVLatency2.Dispose();
					VVX.Dispose();
					VVY.Dispose();
					VVMaskX.Dispose();
					VVMaskY.Dispose();

					hSDB.UnLockSymb(iRefLatChan);

					// Both channels get the protection value that was read from X.
					hSDB.SetChanProtect(X, iProtXY);						// Restore protection
					hSDB.SetChanProtect(Y, iProtXY);						// Restore protection

					hSDB.UnLockSymb(X);
					hSDB.UnLockSymb(Y);
					hSDB.AddTimeComment("UCELATENCY GX (Apply instrument latency (delay) correction) DONE", 0);

					ReleaseSiteDB(sDatabase);
					// Failed lines are reported once, after all lines have been processed.
					if (bTimeAlignment)
					{
						CSYS.DisplayMessage("UCELATENCY","Some lines were not corrected. See database activity log (if enabled).");
					}
				}
				
				// Map stage. Each GX run in it reads its inputs from the CSYS parameter group set
				// just before the run.
				if (chbDisplayMap.Checked)
				{
					// Delete the old version of the map if it exists
					if (File.Exists(sMap))
					{
						// The map is unloaded from the workspace before its file is deleted.
						CEMAP.UnLoad(sMap);
						File.Delete(sMap);
					}

					CSYS.ProgName("Create the map...", 1);
					
					double paper_x = UceDefs.PAPER_UCE_XSIZE;
					double paper_y = UceDefs.PAPER_UCE_YSIZE;

					double lmargin = 10.0;						// Margins on the paper, mm
					double rmargin = 10.0;
					double tmargin = 10.0;
					double bmargin = 10.0;

					// Legend box
												
					// Width of colour square
					double legend_x0 = paper_x*0.2;
					// legend_x0, a fifth of the page width, is also added to the right margin in
					// Mapset. Example with paper_x 300: legend_x0 is 60, legend_sky is 240, and
					// legend_x below is (300 + 29*240)/30 = 242.
					double legend_x1 = paper_x;
					double legend_sky = legend_x1-legend_x0;

					// Legend box y0
					double legend_y0 = 0.0;

					// Legend height as a fraction of the paper height. Each legend line lowers it
					// by rScaleBarSep.
					double iy = 0.76;								// Iy is used when the legend box is not fixed

					//Fixed layout page if specified
					string sys_layout_page="LegendReport";
						
					double txts=1.5;								// Text size

					// Scale bar sep
					double rScaleBarSep = 0.02;

					// Data frame size in cm
					string sTemp = "";
					// Converts mm to cm for the "x,y" frame size text; a 280 mm page width gives
					// 28.
					CSTR.IFormatReal(paper_x/10.0,ref sTemp,0,6,2);
					string sDataFrameSize = sTemp + ",";
					CSTR.IFormatReal(paper_y/10.0,ref sTemp,0,6,2);
					sDataFrameSize += sTemp;

					// Creates the map file with the "*Base" and "*Data" names and the margins in
					// cm, then disposes the handle before the map is loaded into the workspace.
					hMAP = CMAP.Create(sMap, (int)EMAPType.MAP_TYPE_NEW);	// Create a new map document
					CMVU.Mapset(hMAP, "*Base", "*Data",
						0.0, 1.0,
						0.0, 1.0,
						sDataFrameSize,
						0, 1,
						-1.0E32, -1.0E32,
						lmargin/10.0, (legend_x0+rmargin)/10.0, bmargin/10.0, tmargin/10.0,0.0);
					hMAP.Dispose();

					// Load in database and map
					CEDB.Load(sDatabase);
					CEMAP.Load(sMap);

					double dMinX=0.0;
					double dMinY=0.0;
					double dMaxX=0.0;
					double dMaxY=0.0;

					// Range of the current X and Y over the selected lines.
					GetDatabaseExtents(ref dMinX, ref dMinY, ref dMaxX, ref dMaxY);

					// Widens each axis by 5% of its span on each side. Example: X from 0 to 100
					// gives a minimum of -5. The maximum uses the widened minimum, so it is 100 +
					// 0.1*105/2 = 105.25.
					double dPercentBorder = 0.1;
					dMinX = dMinX-(dPercentBorder*(dMaxX-dMinX)/2.0);
					dMaxX = dMaxX+(dPercentBorder*(dMaxX-dMinX)/2.0);
					dMinY = dMinY-(dPercentBorder*(dMaxY-dMinY)/2.0);
					dMaxY = dMaxY+(dPercentBorder*(dMaxY-dMinY)/2.0);

					// Passes the widened range to ucedatamap through the XYRANGE group.
					CSYS.SetReal("XYRANGE","MIN_X2",dMinX);
					CSYS.SetReal("XYRANGE","MAX_X2",dMaxX);
					CSYS.SetReal("XYRANGE","MIN_Y2",dMinY);
					CSYS.SetReal("XYRANGE","MAX_Y2",dMaxY);

					// ucedatamap and ucebasemap count as failed only when they return 1.
					if (CSYS.iRunGX("ucedatamap") == 1)				// Make map framework
					{
						CSYS.Abort("Failure to plot data view framework.");
					}
						
					uceutils.SetBasemapIndex(sDatabase);

					CSYS.SetString("UCEMAP", "TITLE2TXT", "Latency Correction");
					if (CSYS.iRunGX("ucebasemap") == 1)				// Make map framework
					{
						CSYS.Abort("Failure to plot basemap from ucebasemap.gx.");
					}

					// Reload database after it has been changed
					GetSiteDB(sDatabase);

					// Get the map
					CEMAP hCEMap = CEMAP.Current();
					// The map loaded above is the current map. It stays locked for the legend and
					// both path groups until hCEMap.UnLock below.
					hMAP = hCEMap.Lock();

					// Legend
					View = CMVIEW.Create(hMAP, "Base", (int)EMAPViewType.VIEW_DATA);

					View.StartGroup(sys_layout_page, 1);				// Prepare to write the legend
					double legend_x = (legend_x1 + 29.0 * legend_sky) / 30.0;
					double legend_y = legend_y0 + paper_y * iy;
					View.TextSize(txts);
					View.TextAngle(0.0);

					// Add channel name
					string sChan = "Channel: " + cmbChannel.strGetName();

					// These colour values are shared by the legend text, the path plots and the
					// ColorDescr calls for the profiles.
					int clGray = 41975936;
					int clBlack = 33554432;
					
					View.TextColor(clBlack);
					View.Text(sChan, legend_x, legend_y);
					legend_y -= paper_y * rScaleBarSep;
					iy -= rScaleBarSep;

					// Stores the next free legend position in the UCEMAP group. Example: iy goes
					// 0.76, 0.74, 0.72, 0.70, and the stored offset ends at 0.68.
					CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", iy-rScaleBarSep);
					View.TextColor(clGray);
					View.Text("Original path colour: Gray", legend_x, legend_y);
					legend_y -= paper_y * rScaleBarSep;
					iy -= rScaleBarSep;

					CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", iy-rScaleBarSep);
					View.TextColor(clBlack);
					View.Text("Corrected path colour: Black", legend_x, legend_y);
					legend_y -= paper_y * rScaleBarSep;
					iy -= rScaleBarSep;

					CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", iy-rScaleBarSep);

					View.Dispose();

					// Paths:

					// Create IPJ
					hIPJ = CIPJ.Create();
					// The projection is read from the current X channel and applied to the view
					// that holds both path groups.
					X = hSDB.GetXYZChanSymb(0);
					hSDB.GetIPJ(X, hIPJ);

					// Create the view 
					View = CMVIEW.Create(hMAP, "Data", (int)EMAPViewType.VIEW_DATA);

					// Create the group for the tie-line and profile paths
					View.StartGroup("UCELATENCY_orig_PATH", 1);
					// Set IPJ
					View.SetIPJ(hIPJ);

					// Give path plot parameters to call internal GX function
					int iPlot = 1;								// Path 0x1, Tics 0x2, Lbl 0x4, Mark 0x8
					int iLbl = -1;								// Color/Color mode
					int iPath = 1;								// 0 - line, 1 - symbols
					double rAlpha = 67.5;				// 0.0 (east), counter-clockwise, degrees)
					double rThick = 2.0;				// Line thickness, mm
					double rSym = 0.0;					// Symbol size, mm
					double rWidth = 5.0;				// Tic width, mm
					double scale = View.rScaleMM();		// Scale factor for text sizes and tick lengths,

					// Plot this tie-line and profile path
					View.LineColor(clGray);
					View.TextColor(clGray);
					View.TextSize(1.8*scale);

					// The original path is drawn from the backup channels, which hold the
					// positions from before the correction.
					int iBackupIndex = hSDB.FindChan(cmbRawXBackupChannel.strGetName());
					int iYBackupIndex = hSDB.FindChan(cmbRawYBackupChannel.strGetName());
					int iProfileChan = hSDB.FindChan(cmbChannel.strGetName());

					// Read locks on the backup and profile channels for the first path pass.
					hSDB.LockSymb(iBackupIndex, 0, -1);
					hSDB.LockSymb(iYBackupIndex, 0, -1);
					hSDB.LockSymb(iProfileChan, 0, -1);

					VVX = CVV.Create(1,0);
					VVY = CVV.Create(1,0);
					VVProf = CVV.Create(1,0);

					CSYS.ProgName("Draw the original line path...", 1);
					int iCount = hSDB.iCountSelLines();
					int ilne = 0;
					for (int iline = hSDB.FirstSelLine(); hSDB.iIsLineValid(iline) == 1; iline = hSDB.NextSelLine(iline))
					{
						CSYS.ProgUpdateL(ilne++, iCount);

						hSDB.GetChanVV(iline, iBackupIndex, VVX);
						hSDB.GetChanVV(iline, iYBackupIndex, VVY);
						hSDB.GetChanVV(iline, iProfileChan, VVProf);

						string sLbl = "";
						hSDB.ILineLabel(iline,ref sLbl,(int)(SYSConstants.DB_LINE_NAME | SYSConstants.DB_LINE_CLASS));

						View.ChangeLineMessage(sLbl);
						// The raw path is drawn with an empty label, so only the corrected path
						// carries line labels.
						CMVU.PathPlotEx(View, VVX, VVY, "", 
							iPlot, iLbl, rAlpha, 
							iPath, rThick*scale, rSym*scale, 
							rWidth);
					}
					VVProf.Dispose();
					VVX.Dispose();
					VVY.Dispose();

					hSDB.UnLockSymb(iProfileChan);
					hSDB.UnLockSymb(iBackupIndex);
					hSDB.UnLockSymb(iYBackupIndex);

					// The database is released and reopened between the two path passes, while the
					// View stays open across the gap.
					ReleaseSiteDB(sDatabase);

					// Create the group for the tie-line and profile paths
					View.StartGroup("UCELATENCY_corr_PATH", 1);
					// Plot this tie-line and profile path [black is the default line color]
					View.LineColor(clBlack);
					View.TextColor(clBlack);
					View.TextSize(1.8*scale);

					// Reload database after it has been changed
					GetSiteDB(sDatabase);

					// The corrected pass reads the current X and Y, which now hold the shifted
					// positions.
					X = hSDB.GetXYZChanSymb(0);
					Y = hSDB.GetXYZChanSymb(1);
					
					// Lock the symbols
					hSDB.LockSymb(X, 0, -1);
					hSDB.LockSymb(Y, 0, -1);

					VVX = CVV.Create(1, 0);
					VVY = CVV.Create(1, 0);

					CSYS.ProgName("Draw the corrected line path...", 1);
					iCount = hSDB.iCountSelLines();
					ilne = 0;
					for (int iline = hSDB.FirstSelLine(); hSDB.iIsLineValid(iline) == 1; iline = hSDB.NextSelLine(iline))
					{
						CSYS.ProgUpdateL(ilne++, iCount);

						hSDB.GetChanVV(iline, X, VVX);
						hSDB.GetChanVV(iline, Y, VVY);

						string sLbl = "";
						hSDB.ILineLabel(iline,ref sLbl,(int)(SYSConstants.DB_LINE_NAME | SYSConstants.DB_LINE_CLASS));

						View.ChangeLineMessage(sLbl);
						CMVU.PathPlotEx(View, VVX, VVY, sLbl, 
							iPlot, iLbl, rAlpha, 
							iPath, rThick*scale, rSym*scale, 
							rWidth);
					}
					VVX.Dispose();
					VVY.Dispose();

					hSDB.UnLockSymb(X);
					hSDB.UnLockSymb(Y);

					ReleaseSiteDB(sDatabase);

					View.Dispose();
					hIPJ.Dispose();
					// Unlocking the map frees it for the profile and grid GX runs that follow.
					hCEMap.UnLock();

					// Profiles
					if (chbDisplayProfiles.Checked)
					{
						string sXChannel;
						string sYChannel;
						string sColor;
						string iGrp;
						string sGrp;
						string sCorrGrp;

						CSYS.ProgName("Draw profiles...", 1);

						GetSiteDB(sDatabase);

						sXChannel = string.Empty;
						hSDB.IGetXYZChan(0, ref sXChannel);
						sYChannel = string.Empty;
						hSDB.IGetXYZChan(1, ref sYChannel);

						// The current X and Y are switched to the backup channels for the first
						// profile run, so that run sees the raw positions as X and Y. They are
						// switched back before the second run.
						hSDB.SetXYZChan(0, cmbRawXBackupChannel.strGetName());
						hSDB.SetXYZChan(1, cmbRawYBackupChannel.strGetName());

						ReleaseSiteDB(sDatabase);

						// The PROFILE settings changed below are bracketed by
						// SetWorkspaceParameters, which runs after both profile runs.
						uceutils.GetWorkspaceParameters("PROFILE");

						CSYS.SetString("PROFILE", "CHANNEL", cmbChannel.strGetName());
						CSYS.SetString("PROFILE", "SCALE", tbScale.dGetValue().ToString());
						CSYS.SetString("PROFILE", "BASE", "");
						CSYS.SetString("PROFILE", "LOG", cmbLogOption.strGetValue());
						CSYS.SetString("PROFILE", "LOGBASE", "0.1");
						CSYS.SetString("PROFILE", "SMOOTH", "0");
						sColor = string.Empty;
						CMVIEW.ColorDescr(clGray, ref sColor);
						CSYS.SetString("PROFILE", "COLOR", sColor);
						CSYS.SetString("PROFILE", "THICKNESS", "0.1");
						CSYS.SetString("PROFILE", "STYLE", "1");
						CSYS.SetString("PROFILE", "PITCH", "5");
						CSYS.SetString("PROFILE", "PFILCOL", "N");
						CSYS.SetString("PROFILE", "NFILCOL", "N");
						CSYS.SetString("PROFILE", "GAP", "");
						CSYS.SetString("PROFILE", "JOIN", "1");
						CSYS.SetString("PROFILE", "PLOTORDER", "1");

						if (CSYS.iRunGX("profile") == 1)
						{
							CSYS.Abort("Failure to run profile.gx");
						}

						// The code looks for each run's output group under the name generated
						// here, so it renames the group after each run: to PROF_orig after the
						// first and to PROF_corr after the second.
						iGrp = string.Empty;
						CSTR.IGenGroupName("PROFILE",System.IO.Path.GetFileNameWithoutExtension(sDatabase),cmbChannel.strGetName(),ref iGrp);
						sGrp = string.Empty;
						CSTR.IGenGroupName("PROF_orig",System.IO.Path.GetFileNameWithoutExtension(sDatabase),cmbChannel.strGetName(),ref sGrp);

						hCEMap = CEMAP.Current();
						hMAP = hCEMap.Lock();
						View = CMVIEW.Create(hMAP, "Data", (int)EMAPViewType.VIEW_DATA);

						View.RenameGroup(iGrp,sGrp);
						
						View.Dispose();
						hCEMap.UnLock();

						GetSiteDB(sDatabase);

						// Restores the X and Y names saved before the swap.
						hSDB.SetXYZChan(0, sXChannel);
						hSDB.SetXYZChan(1, sYChannel);
						
						ReleaseSiteDB(sDatabase);

						CMVIEW.ColorDescr(clBlack, ref sColor);
						CSYS.SetString("PROFILE","COLOR",sColor);

						if (CSYS.iRunGX("profile") == 1)
						{
							CSYS.Abort("Failure to run profile.gx");
						}

						sCorrGrp = string.Empty;
						CSTR.IGenGroupName("PROF_corr",System.IO.Path.GetFileNameWithoutExtension(sDatabase),cmbChannel.strGetName(),ref sCorrGrp);

						hCEMap = CEMAP.Current();
						hMAP = hCEMap.Lock();
						View = CMVIEW.Create(hMAP, "Data", (int)EMAPViewType.VIEW_DATA);

						View.RenameGroup(iGrp,sCorrGrp);

						View.Dispose();
						hCEMap.UnLock();

						uceutils.SetWorkspaceParameters("PROFILE");
					
						hCEMap = CEMAP.Current();
						hMAP = hCEMap.Lock();
						
						View = CMVIEW.Create(hMAP, "Data", (int)EMAPViewType.VIEW_DATA);
						// Only the two profile groups are marked, so ClipMarkedGroups applies to
						// them alone.
						View.MarkAllGroups(0);				// Unmark all groups
						View.MarkGroup(sGrp, 1);				        // Mark the desired group
						View.MarkGroup(sCorrGrp, 1);				        // Mark the desired group

						View.ClipMarkedGroups(1);		// Reclip the data

						View.Dispose();
						hCEMap.UnLock();
					}
			
					// Grid
					if (chbDisplayGrid.Checked)
					{
						CSYS.ProgName("Draw the grid...", 1);

						// The temporary grid file is replaced on every run.
						string iFile = sTempGridFile;
						if (File.Exists(iFile))
						{
							File.Delete(iFile);
						}
						uceutils.GetWorkspaceParameters("RANGRID");
						uceutils.GetWorkspaceParameters("GRIDIMG1");

						CSYS.SetString("RANGRID", "CHAN", cmbChannel.strGetName());
						CSYS.SetString("RANGRID", "GRID", iFile);
						CSYS.SetReal("RANGRID", "CS", 1.0/4.0);
						// Unlike the earlier GX runs, rangrid and gridimg1 count as failed only on
						// a negative return.
						if (CSYS.iRunGX("rangrid") < 0)
						{
							CSYS.Abort("Failed to create a grid using rangrid.gx.");
						}

						CSYS.SetInt("GRIDIMG1", "NEW", 0);
						CSYS.SetString("GRIDIMG1", "GRID", iFile);
						CSYS.SetString("GRIDIMG1", "COLOR", "colour.tbl");
						if (CSYS.iRunGX("gridimg1") < 0)
						{
							CSYS.Abort("Failed to put grid on map using gridimg1.gx.");
						}

						uceutils.SetWorkspaceParameters("RANGRID");
						uceutils.SetWorkspaceParameters("GRIDIMG1");

					}

					// Reloads the database as the current one after the map work. In dialog mode
					// its window state is also set.
					CEDB hCE = CEDB.Load(sDatabase);             // Return to original database
					if (iMode == 1)
					{
						hCE.SetWindowState(1);
					}
				}

				//********** Clean up and add to report
				CSYS.Progress(0);
				// Stops the timer started in Run; the times go to the QC report header.
				CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);

				AddToReport();
				

				CSYS.SetString("UCEACCESSDB", "GX", "UCELATENCY");
				// The UCEACCESSDB group setting tells the called GX which process ran.
				CSYS.iRunGX("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceAccessDb;Run)");
			}
			finally
			{
				// Restores the selection made at the start, even after a failure.
				if (Select != (-1))
				{
					// Reload database
					GetSiteDB(sDatabase);
					RestoreLines(Select);	// Restore the selection
					ReleaseSiteDB(sDatabase);
				}
			}
			
		}

	

		// Controls which halves of the dialog get checked
		private void chbApplyLatency_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables the correction inputs only while correction is on. The map inputs are
			// handled by the map check box handlers.
			bool bApplyLatency = chbApplyLatency.Checked;

			lblDatabase.Enabled = bApplyLatency;
			tbDatabase.Enabled = bApplyLatency;
			lblLinesToProcess.Enabled = bApplyLatency;
			cmbLinesToProcess.Enabled = bApplyLatency;
			lblReferenceLatencyChannel.Enabled = bApplyLatency;
			cmbReferenceLatencyChannel.Enabled = bApplyLatency;
			lblDelay.Enabled = bApplyLatency;
			tbDelay.Enabled = bApplyLatency;
			lblRawXBackupChannel.Enabled = bApplyLatency;
			cmbRawXBackupChannel.Enabled = bApplyLatency;
			lblRawYBackupChannel.Enabled = bApplyLatency;
			cmbRawYBackupChannel.Enabled = bApplyLatency;
		}

		// Controls which halves of the dialog get checked
		private void cbDisplayMap_CheckedChanged(object sender, System.EventArgs e)
		{
			// Scale and log option need both the map and profiles. The channel needs the map plus
			// either profiles or grid.
			bool bDisplayMap = chbDisplayMap.Checked;
			

			chbDisplayProfiles.Enabled = bDisplayMap;
			lblScale.Enabled = bDisplayMap && chbDisplayProfiles.Checked;
			tbScale.Enabled = bDisplayMap && chbDisplayProfiles.Checked;
			lblLogOption.Enabled = bDisplayMap && chbDisplayProfiles.Checked;
			cmbLogOption.Enabled = bDisplayMap && chbDisplayProfiles.Checked;
			chbDisplayGrid.Enabled = bDisplayMap;
			lblChannel.Enabled = bDisplayMap && (chbDisplayProfiles.Checked || chbDisplayGrid.Checked);
			cmbChannel.Enabled = bDisplayMap && (chbDisplayProfiles.Checked || chbDisplayGrid.Checked);
			lblMap.Enabled = bDisplayMap;
			tbMap.Enabled = bDisplayMap;
		}
		private void chbDisplayProfiles_CheckedChanged(object sender, System.EventArgs e)
		{
			// Scale and log option follow the profile box here, and the channel again needs the
			// map plus profiles or grid.
			bool bDisplayProfiles = chbDisplayProfiles.Checked;

			lblChannel.Enabled = chbDisplayMap.Checked && (bDisplayProfiles || chbDisplayGrid.Checked);
			cmbChannel.Enabled = chbDisplayMap.Checked && (bDisplayProfiles || chbDisplayGrid.Checked);
			lblScale.Enabled = bDisplayProfiles;
			tbScale.Enabled = bDisplayProfiles;
			lblLogOption.Enabled = bDisplayProfiles;
			cmbLogOption.Enabled = bDisplayProfiles;
		}
		private void chbDisplayGrid_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same channel rule as in cbDisplayMap_CheckedChanged.
			lblChannel.Enabled = chbDisplayMap.Checked && (chbDisplayProfiles.Checked || chbDisplayGrid.Checked);
			cmbChannel.Enabled = chbDisplayMap.Checked && (chbDisplayProfiles.Checked || chbDisplayGrid.Checked);
		}

		private void tbDatabase_TextChanged(object sender, EventArgs e)
		{
			// Keeps sDatabase in step with the text box; ValidateAllInput and Execute read
			// sDatabase.
			sDatabase = tbDatabase.strFilePath();
			if (File.Exists(sDatabase)) 
			{
				FillComboBoxes();

				// Proposes a map next to the database only when the current map path names no
				// existing file.
				if (!File.Exists(tbMap.strFilePath()))
				{
					tbMap.SetFilePath(Path.Combine(System.IO.Path.GetDirectoryName(sDatabase), System.IO.Path.GetFileNameWithoutExtension(sDatabase)+"_latency.map"));
				}
			}
			else
			{
				// With no database file, the reference and backup channel lists are emptied.
				cmbReferenceLatencyChannel.Items.Clear();
				cmbRawXBackupChannel.Items.Clear();
				cmbRawYBackupChannel.Items.Clear();
			}
		}

		private void cmbChannel_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Re-estimates the profile scale whenever the channel changes, replacing any scale
			// typed before.
			double rScale = EstimateScale();

			// Assign default to non empty value
			tbScale.SetValue(rScale);
		}

		private void cmbLinesToProcess_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// The line choice changes which lines EstimateScale measures. It is skipped until a
			// channel has been chosen.
			if (!string.IsNullOrEmpty(cmbChannel.strGetName()))
			{
				double rScale = EstimateScale();

				// Assign default to non empty value
				tbScale.SetValue(rScale);
			}
		}
		
		#region Database routines

		private void GetSiteDB(string sDB)
		{
			// The current line is read before locking so that "Displayed line" can select it
			// later.
			hSEDB = CEDB.Load(sDB);
			hSEDB.IGetCurLine(ref sCurrentLine);
			hSDB = hSEDB.Lock();
		}

		private void ReleaseSiteDB(string sDB)
		{
			// The null test makes repeated releases do nothing, which the error handlers rely on.
			if (hSDB != null)
			{
				hSEDB.UnLock();
				hSDB = null;
			}
		}

		#endregion Database routines

		// Responsible for retrieving old parameters
		private void GetOldParameters()
		{
			// Loads the stored settings into the controls. Any APPLYLATENCY or DISPLAYPROFILES
			// value except "0" checks its box, while DISPLAYMAP and DISPLAYGRID check only on "1".
			string sTemp="";

			// Retrieve and assign boolean value
			CSYS.GtString("UCELATENCY", "APPLYLATENCY", ref sTemp);
			chbApplyLatency.CheckState = sTemp.Equals("0") ? CheckState.Unchecked : CheckState.Checked;

			// The database and map paths go into the controls only in interactive mode. The
			// channel lists need the database set first.
			if (!string.IsNullOrEmpty(this.sDatabase) && CSYS.iInteractive() == 1)
			{
				tbDatabase.SetFilePath(sDatabase);
				FillComboBoxes();	// Must have a valid database before filling comboboxes
			}

			if (!string.IsNullOrEmpty(sMap) && CSYS.iInteractive() == 1) 
			{
				tbMap.SetFilePath(sMap);
			}
			
			CSYS.GtString("UCELATENCY", "LINESTOPROCESS", ref sTemp);
			if (sTemp.Length > 0)
			{
				cmbLinesToProcess.SetValue(sTemp);
			}
			else
			{
				// "S" is the value paired with "Selected lines" in FillStaticCombobox.
				cmbLinesToProcess.SetValue("S");	// Selected lines
			}

			CSYS.GtString("UCELATENCY", "REFERENCELATENCYCHANNEL", ref sTemp);
			if (sTemp.Length > 0)
			{
				cmbReferenceLatencyChannel.SetName(sTemp);
			}
			CSYS.GtString("UCELATENCY", "DELAY", ref sTemp);
			if (sTemp.Length > 0)
			{
				tbDelay.SetValue(CSTR.rScanR(sTemp));
			}
			CSYS.GtString("UCELATENCY", "RAWXBACKUPCHANNEL", ref sTemp);
			if (sTemp.Length > 0)
			{
				cmbRawXBackupChannel.SetName(sTemp);
			}
			else
			{
				// Default backup names used when none are stored.
				cmbRawXBackupChannel.SetName("_X_Latency");
			}
			CSYS.GtString("UCELATENCY", "RAWYBACKUPCHANNEL", ref sTemp);
			if (sTemp.Length > 0)
			{
				cmbRawYBackupChannel.SetName(sTemp);
			}
			else
			{
				cmbRawYBackupChannel.SetName("_Y_Latency");
			}
			CSYS.GtString("UCELATENCY", "DISPLAYMAP", ref sTemp);
			chbDisplayMap.CheckState = sTemp.Equals("1") ? CheckState.Checked : CheckState.Unchecked;
			
			CSYS.GtString("UCELATENCY", "DISPLAYPROFILES", ref sTemp);
			chbDisplayProfiles.CheckState = sTemp.Equals("0") ? CheckState.Unchecked : CheckState.Checked;

			double rTemp = CSYS.rGetReal("UCELATENCY", "SCALE");
			tbScale.SetValue(rTemp);

			CSYS.GtString("UCELATENCY", "LOGOPTION", ref sTemp);
			cmbLogOption.SetValue(sTemp);

			CSYS.GtString("UCELATENCY", "DISPLAYGRID", ref sTemp);
			chbDisplayGrid.CheckState = sTemp.Equals("1") ? CheckState.Checked : CheckState.Unchecked;
		}

		// Responsible for saving other setting (combo boxes).
		private void SetParameters()
		{
			// Sets boolean value
			if (chbApplyLatency.Checked)
			{
				CSYS.SetString("UCELATENCY", "APPLYLATENCY", "1");
			}
			else
			{
				CSYS.SetString("UCELATENCY", "APPLYLATENCY", "0");
			}

			// Each key is written in the form GetOldParameters reads back. For example, DISPLAYMAP
			// is "1" or "0", and LINESTOPROCESS is the list value "D", "S" or "A".
			CSYS.SetString("UCELATENCY", "DATABASE", tbDatabase.strFilePath());
			CSYS.SetString("UCELATENCY", "LINESTOPROCESS", cmbLinesToProcess.strGetValue());
			CSYS.SetString("UCELATENCY", "REFERENCELATENCYCHANNEL", cmbReferenceLatencyChannel.strGetName());
			// The delay is stored as text and read back through CSTR.rScanR.
			CSYS.SetString("UCELATENCY", "DELAY", tbDelay.dGetValue().ToString());
			CSYS.SetString("UCELATENCY", "RAWXBACKUPCHANNEL", cmbRawXBackupChannel.strGetName());
			CSYS.SetString("UCELATENCY", "RAWYBACKUPCHANNEL", cmbRawYBackupChannel.strGetName());
			if (chbDisplayMap.Checked)
			{
				CSYS.SetString("UCELATENCY", "DISPLAYMAP", "1");
			}
			else
			{
				CSYS.SetString("UCELATENCY", "DISPLAYMAP", "0");
			}
			CSYS.SetString("UCELATENCY", "CHANNEL", cmbChannel.strGetName());
			if (chbDisplayProfiles.Checked)
			{
				CSYS.SetString("UCELATENCY", "DISPLAYPROFILES", "1");
			}
			else
			{
				CSYS.SetString("UCELATENCY", "DISPLAYPROFILES", "0");
			}

			CSYS.SetReal("UCELATENCY", "SCALE", tbScale.dGetValue());
			CSYS.SetString("UCELATENCY", "LOGOPTION", cmbLogOption.strGetValue());
			if (chbDisplayGrid.Checked)
			{
				CSYS.SetString("UCELATENCY", "DISPLAYGRID", "1");
			}
			else
			{
				CSYS.SetString("UCELATENCY", "DISPLAYGRID", "0");
			}
			CSYS.SetString("UCELATENCY", "MAP", tbMap.strFilePath());
		}

		private void FillStaticCombobox()
		{
			CLST LIST = null;

			try
			{
				// Each item pairs a display name with a short value. SelectLines and RestoreLines
				// compare the display name, while the stored settings keep the value.
				LIST = CLST.Create(4096);
				LIST.AddItem("Displayed line", "D");
				LIST.AddItem("Selected lines", "S");
				LIST.AddItem("All lines","A");
				cmbLinesToProcess.Init(LIST,0);

				// The same list is cleared and reused for the log options, whose values "0", "1"
				// and "2" are what LOGOPTION stores.
				LIST.Clear();
				LIST.AddItem("linear","0");
				LIST.AddItem("logarithm","1");
				LIST.AddItem("log/linear/log","2");
				cmbLogOption.Init(LIST,1);
			}
			finally
			{
				if (LIST != null) 
				{
					LIST.Dispose();
				}
			}
		}

		private void FillComboBoxes()
		{
			CLST List = null;

			try
			{
				if (File.Exists(sDatabase))
				{
					GetSiteDB(sDatabase);
					List = CLST.Create(4096);
					// Channel names are sorted once and used for all four channel lists.
					hSDB.SymbLST(List, (int)EDBSymbolType.DB_SYMBOL_CHAN);
					List.Sort(0,0);
					ReleaseSiteDB(sDatabase);

					string sTemp=string.Empty;
					CSYS.GtString(ini.GroupName, "REFERENCELATENCYCHANNEL", ref sTemp);
					// A stored channel name becomes the default only if the database contains it.
					if (!string.IsNullOrEmpty(sTemp) && List.iFindItem(0,sTemp) != (-1))
					{
						cmbReferenceLatencyChannel.DefaultValue = sTemp;				// Assign default to non empty value
					}
					
					cmbReferenceLatencyChannel.Items.Clear();
					cmbReferenceLatencyChannel.Init(List, 0);

					sTemp=string.Empty;
					CSYS.GtString(ini.GroupName, "RAWXBACKUPCHANNEL", ref sTemp);
					if (!string.IsNullOrEmpty(sTemp) && List.iFindItem(0,sTemp) != (-1))
					{
						cmbRawXBackupChannel.DefaultValue = sTemp;				// Assign default to non empty value
					}
				
					cmbRawXBackupChannel.Items.Clear();
					cmbRawXBackupChannel.Init(List, 0);

					sTemp=string.Empty;
					CSYS.GtString(ini.GroupName, "RAWYBACKUPCHANNEL", ref sTemp);
					if (!string.IsNullOrEmpty(sTemp) && List.iFindItem(0,sTemp) != (-1))
					{
						cmbRawYBackupChannel.DefaultValue = sTemp;				// Assign default to non empty value
					}
				
					cmbRawYBackupChannel.Items.Clear();
					cmbRawYBackupChannel.Init(List, 0);

					sTemp=string.Empty;
					CSYS.GtString(ini.GroupName, "CHANNEL", ref sTemp);
					if (!string.IsNullOrEmpty(sTemp) && List.iFindItem(0,sTemp) != (-1))
					{
						cmbChannel.DefaultValue = sTemp;				// Assign default to non empty value
					}

					cmbChannel.Items.Clear();
					cmbChannel.Init(List, 0);

					List.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Errors are shown rather than rethrown, so the dialog stays usable even with
				// partial lists.
				if (List != null)
				{
					List.Dispose();
				}

				if (hSDB != null) 
				{
					ReleaseSiteDB(sDatabase);
				}

				CSYS.DisplayMessage("UCELATENCY", "Error filling combo-box." + ex.Message);
			}
		}

		private void ValidateAllInput()
		{
			// Strip spaces at both end of the string
			tbDatabase.SetFilePath(tbDatabase.strFilePath().Trim());
			// Checks the inputs and prepares the database for Execute: it unprotects X and Y,
			// creates or applies the backup channels and, if needed, creates a Fiducial channel.
			// These changes stay in the database even if Execute later fails.
			string sTemp = tbDatabase.strFilePath();

			// If the extension is not included, assign default extension for a database.
			if (!sTemp.ToLower().EndsWith(".gdb"))
			{
				// Example: "survey" becomes "survey.gdb". The existence test below checks
				// sDatabase.
				tbDatabase.SetFilePath(tbDatabase.strFilePath().Trim() + ".gdb");
			}

			if (!File.Exists(sDatabase))
			{
				CSYS.Abort("Could not find database file " + sDatabase);
			}

			// With "Selected lines", at least one selected line is required.
			if (cmbLinesToProcess.strGetName().Equals("Selected lines"))
			{
				GetSiteDB(sDatabase);			// Open the database

				int ilne = hSDB.FirstSelLine();
				if (hSDB.iIsLineValid(ilne) != 1)
				{
					CSYS.Abort(Resources.NO_SELECTED_LINES);
				}
				ReleaseSiteDB(sDatabase);
			}

			GetSiteDB(sDatabase);			  // Open the database

			// Get the X and Y channels
			int X = hSDB.GetXYZChanSymb(0);
			int Y = hSDB.GetXYZChanSymb(1);
			if (X == -1 || Y == -1)
			{
				CSYS.Abort("The database must contain current X and Y channels.");
			}

			// Validate if we have fiducials
			cmbReferenceLatencyChannel.SetName(cmbReferenceLatencyChannel.strGetName().Trim());
			// A missing reference channel is allowed only under the name "Fiducial", which is
			// created further down.
			if (hSDB.iExistSymb(cmbReferenceLatencyChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0 &&
				CSTR.iStrcmp(cmbReferenceLatencyChannel.strGetName(),"Fiducial", 0) != 0)
			{
				CSYS.Abort("The specified reference latency channel must either exist or be named \"Fiducial\" (or both).");
			}

			// Check backup channels
			string sXorg="";
			string sYorg="";
			hSDB.IGetChanName(X, ref sXorg);
			hSDB.IGetChanName(Y, ref sYorg);
			cmbRawXBackupChannel.SetName(cmbRawXBackupChannel.strGetName().Trim());
			cmbRawYBackupChannel.SetName(cmbRawYBackupChannel.strGetName().Trim());
			// The backup names must differ from the current X and Y names. Otherwise the reset
			// below would copy a channel onto itself.
			if (CSTR.iStrcmp(sXorg, cmbRawXBackupChannel.strGetName(), 0) == 0 || 
				CSTR.iStrcmp(sYorg, cmbRawYBackupChannel.strGetName(), 0) == 0)
			{
				CSYS.Abort("The backup X and Y channels must both be different from the current X and Y channels.");
			}

			// With zero delay the run only restores raw positions, so both backups must already
			// exist.
			if (tbDelay.dGetValue() == 0.0)
			{
				if (hSDB.iExistSymb(cmbRawXBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0 ||
					hSDB.iExistSymb(cmbRawYBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0)
				{
					CSYS.Abort("If Delay=0, both the backup X and Y channels must exist.");
				}
			}
			
			sMap = tbMap.strFilePath();

			// Remove protection on X and Y channels
			hSDB.LockSymb(X, 0, -1);
			this.iProtXY = hSDB.iGetChanProtect(X);
			hSDB.UnLockSymb(X);
			hSDB.LockSymb(X, 1, -1);
			hSDB.LockSymb(Y, 1, -1);
			hSDB.SetChanProtect(X, 0);				// Remove channel protection
			hSDB.SetChanProtect(Y, 0);				// Remove channel protection
			hSDB.UnLockSymb(X);
			hSDB.UnLockSymb(Y);

			// Backup X and Y channels in file if necessary and reset them in memory
			int Select = SelectLines();
			// CopyToBackupChannel copies every line of the database, while the reset copies only
			// the selected lines.
			if (hSDB.iExistSymb(cmbRawXBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0)
			{
				// Duplicate the X channel
				CopyToBackupChannel(X, cmbRawXBackupChannel.strGetName());
			}
			else if (chbApplyLatency.Checked) // Restore the X channel from its backup channel
			{
				CopyFromBackupChannel(X, cmbRawXBackupChannel.strGetName());
			}
			// Backup X and Y channels in file if necessary and reset them in memory
			if (hSDB.iExistSymb(cmbRawYBackupChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0)
			{
				// Duplicate the Y channel
				CopyToBackupChannel(Y, cmbRawYBackupChannel.strGetName());
			}
			else if (chbApplyLatency.Checked) // Restore the Y channel from its backup channel
			{
				CopyFromBackupChannel(Y, cmbRawYBackupChannel.strGetName());
			}
			RestoreLines(Select);

			// A missing "Fiducial" channel is created as a real channel and filled from X on each
			// selected line with CDU.MakeFid.
			if ((CSTR.iStrcmp(cmbReferenceLatencyChannel.strGetName(), "Fiducial", 0)== 0) &&
				(hSDB.iExistSymb(cmbReferenceLatencyChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN) == 0))
			{
				int iF = hSDB.CreateSymb(cmbReferenceLatencyChannel.strGetName(), (int)EDBSymbolType.DB_SYMBOL_CHAN, 0, (int)EDBSymbolKind.DB_SYMBOL_REAL);
				uceutils.SetChanDecimal(hSDB, iF, ChanDecimalEnum.Low);
				Select = SelectLines();

				hSDB.LockSymb(iF, 1, -1);
				hSDB.LockSymb(X, 0, -1);

				for (int iline = hSDB.FirstSelLine(); hSDB.iIsLineValid(iline) == 1; iline = hSDB.NextSelLine(iline))
				{
					CDU.MakeFid(hSDB, iline, X, iF);
				}
				hSDB.UnLockSymb(iF);
				hSDB.UnLockSymb(X);

				RestoreLines(Select);
			}
			
			ReleaseSiteDB(sDatabase);
		}

		#region Computational methods

		/// <summary>
		/// Opens the database itself, so callers must have released it first. It appends current X
		/// and Y from every selected line into two buffers and takes the range of each.
		/// </summary>
		private void GetDatabaseExtents(ref double dMinX, ref double dMinY, ref double dMaxX, ref double dMaxY)
		{
			GetSiteDB(sDatabase);			// Open the database

			CVV vvXMask = CVV.Create(1, 0);
			CVV vvYMask = CVV.Create(1, 0);
			CVV VVX = CVV.Create(1, 0);
			CVV VVY = CVV.Create(1, 0);

			//**** Then determine the map extent using selected data
			int X = hSDB.GetXYZChanSymb(0);  
			int Y = hSDB.GetXYZChanSymb(1);  
			hSDB.LockSymb(X, 0, -1);
			hSDB.LockSymb(Y, 0, -1);

			// Select specified lines
			int iOldSelect = SelectLines();

			for (int iline = hSDB.FirstSelLine(); hSDB.iIsLineValid(iline) == 1; iline = hSDB.NextSelLine(iline))
			{
				hSDB.GetChanVV(iline, X, VVX);
				hSDB.GetChanVV(iline, Y, VVY);

				// Append to total
				vvXMask.Append(VVX);
				vvYMask.Append(VVY);
			}
			RestoreLines(iOldSelect);

			hSDB.UnLockSymb(X);
			hSDB.UnLockSymb(Y);
			vvXMask.RangeDouble(ref dMinX, ref dMaxX);
			vvYMask.RangeDouble(ref dMinY, ref dMaxY);

			// Clean memory
			vvXMask.Dispose();
			vvYMask.Dispose();
			VVX.Dispose();
			VVY.Dispose();

			ReleaseSiteDB(sDatabase);
		}
		
		/// <summary>
		/// Estimates a profile scale in channel units per mm from the spacing between neighbouring
		/// selected lines and the spread of the channel. With no selected lines it returns the
		/// starting rMap value unchanged.
		/// </summary>
		private double EstimateScale()
		{
			hSDB = null;
			CLST LIST = null;
			CST Stat = null;
			CST Stat2 = null;
			CVV VVCHAN = null;

			CVV VVX = null;
			CVV VVY = null;

			CVV VVSlopeTotal = null;
			CVV VVSlopeTotal2 = null;
			CVV VVSlope = null;
			double rMap = -1.0e32;
		
			try
			{
				GetSiteDB(sDatabase);

				int Select = SelectLines();
				if (hSDB.iCountSelLines() == 0)
				{
					RestoreLines(Select);
					ReleaseSiteDB(sDatabase);
					return rMap;
				}
				string sChan = cmbChannel.strGetName();
				int iChan = hSDB.FindChan(sChan);
				hSDB.LockSymb(iChan, 0, -1);

				int iX = hSDB.GetXYZChanSymb(0);
				int iY = hSDB.GetXYZChanSymb(1);
				if (iX == -1 || iY == -1)
				{
					CSYS.Abort("The database does not include channel X, Y or both.");
				}
				hSDB.LockSymb(iX, 0, -1);
				hSDB.LockSymb(iY, 0, -1);

				VVCHAN = CVV.Create(1, 0);
				VVX = CVV.Create(1, 0);
				VVY = CVV.Create(1, 0);

				LIST = CLST.Create(1024);
				Stat = CST.Create();
				Stat2 = CST.Create();

				hSDB.SelectedLineLST(LIST);

				// One slot per gap between consecutive lines. With a single line these buffers
				// have zero length.
				VVSlope = CVV.Create(1, LIST.iSize()-1);
				VVSlopeTotal = CVV.Create(1, LIST.iSize()-1);
				VVSlopeTotal2 = CVV.Create(1, LIST.iSize()-1);

				for (int ilst = 0; ilst < LIST.iSize(); ilst++)
				{
					string str=string.Empty;
					LIST.GtItem(1, ilst, ref str);
					int iLine = CSTR.iScanI(str);
					hSDB.GetChanVV(iLine, iX, VVX);
					hSDB.GetChanVV(iLine, iY, VVY);

					// Fits a straight line through each line's X and Y, except the last line,
					// whose fit would never be used.
					if (ilst != LIST.iSize()-1)
					{
						double rGrad = -1.0e32;
						double rInt = -1.0e32;
						CVVU.Regress(VVX, VVY, ref rGrad, ref rInt);
						VVSlopeTotal.SetReal(ilst, rGrad);
						VVSlopeTotal2.SetReal(ilst, rInt);
					}

					double rLast = 0.0;
					// Distance from this line's point (statistic 6 of X, statistic 6 of Y) to the
					// previous line's fitted line, |m x - y + b| / sqrt(m*m + 1). Example: m 0, b
					// 0 and point (5, 3) give 3.
					if (ilst > 0)
					{
						Stat.Reset();
						CVV.Statistics(Stat, VVX);
						double rMinX = Stat.rGetInfo(6);

						Stat.Reset();
						CVV.Statistics(Stat, VVY);
						double rMinY = Stat.rGetInfo(6);

						double rGrad1 = VVSlopeTotal.rGetReal(ilst-1);
						double rInt1 = VVSlopeTotal2.rGetReal(ilst-1);
				
						rLast = Math.Abs(rGrad1 * rMinX - rMinY + rInt1) / Math.Sqrt(rGrad1 * rGrad1 + 1);
													
						VVSlope.SetReal(ilst-1, rLast);
					}
					// Adds this gap into the slot before it, so each slot holds two neighbouring
					// gaps except the last. Example: gaps 3, 4, 5 end as slots 7, 9, 5.
					if (ilst > 1)
					{
						VVSlope.SetReal(ilst-2, VVSlope.rGetReal(ilst-2) + rLast);
					}

					// Channel values of every selected line are pooled in Stat2.
					hSDB.GetChanVV(iLine, iChan, VVCHAN);
					Stat2.DataVV(VVCHAN);
				}
				RestoreLines(Select);
				hSDB.UnLockAllSymb();

				ReleaseSiteDB(sDatabase);


				// Good guess for rScale.
				double dDistX = UceDefs.PAPER_UCE_XSIZE - UceDefs.LEGEND_XSIZE - UceDefs.MARGIN_UCE_LEFT*1.5 - UceDefs.MARGIN_UCE_RIGHT - UceDefs.LEGEND_SKIMA;
				double dDistY = UceDefs.PAPER_UCE_YSIZE - UceDefs.MARGIN_UCE_TOP - UceDefs.MARGIN_UCE_BOTTOM;
			
				double dLeft = UceDefs.MARGIN_UCE_LEFT*1.5;
				double dRight = dLeft + dDistX;
				double dBase = UceDefs.MARGIN_UCE_BOTTOM;
				double dTop = dBase + dDistY;

				double dMinX = 0.0;
				double dMinY = 0.0;
				double dMaxX = 0.0;
				double dMaxY = 0.0;
				GetDatabaseExtents(ref dMinX, ref dMinY, ref dMaxX, ref dMaxY);

				double dPaperSizeX = dRight - dLeft;
				double dPaperSizeY = dTop - dBase;
				double dErrorX = dMaxX - dMinX;
				double dErrorY = dMaxY - dMinY;

				// Least-squares mm-per-unit factor that fits both extents to the plot area.
				// Example: extents 1000 by 500 and area 200 by 100 give (1000*200 +
				// 500*100)/(1000*1000 + 500*500) = 0.2.
				double dMapScale = (dErrorX * dPaperSizeX + dErrorY * dPaperSizeY) / (dErrorX*dErrorX + dErrorY*dErrorY);

				double rMean = 0.0;
				// The last slot holds a single gap, so it is dropped before averaging the pair
				// sums. With one slot, its single gap is doubled to match. With no slots (one
				// line), a third of the smaller plot side, in data units, is used.
				if (VVSlope.iLength() > 1)
				{
					VVSlope.SetLen(VVSlope.iLength()-1);
					Stat.Reset();
					CVV.Statistics(Stat, VVSlope);
					rMean = Stat.rGetInfo(6);
				}
				else if (VVSlope.iLength() == 1)
				{
					rMean = 2.0 * VVSlope.rGetReal(0);
				}
				else
				{
					rMean = Math.Min(dPaperSizeX,dPaperSizeY) / dMapScale / 3.0;
				}
				// Channel spread built from Stat2 statistics 6, 11 and 3. Dividing it by the
				// spacing in mm gives units per mm. Example: a spread of 60 over a spacing of 10
				// units at 0.2 mm per unit gives 60/(10*0.2) = 30.
				double dMean = Stat2.rGetInfo(6) + 3.0*Stat2.rGetInfo(11) - Stat2.rGetInfo(3);
				rMap = dMean / (rMean * dMapScale);
			}
			finally
			{
				if (VVCHAN != null) 
				{
					VVCHAN.Dispose();
				}
				if (VVX != null) 
				{
					VVX.Dispose();
				}
				if (VVY != null) 
				{
					VVY.Dispose();
				}
				if (VVSlopeTotal != null) 
				{
					VVSlopeTotal.Dispose();
				}
				if (VVSlopeTotal2 != null) 
				{
					VVSlopeTotal2.Dispose();
				}
				if (VVSlope != null) 
				{
					VVSlope.Dispose();
				}
				if (Stat != null) 
				{
					Stat.Dispose();
				}
				if (LIST != null) 
				{
					LIST.Dispose();
				}
				if (hSDB != null)
				{
					ReleaseSiteDB(sDatabase);
				}
			}

			return rMap;
		}

		#endregion

        #region Select/restore lines in database

        /// <summary>
        /// Makes the temporary selection for the chosen line set and returns the saved selection
        /// for RestoreLines. With "Selected lines" nothing changes and 0 is returned. The database
        /// must be open.
        /// </summary>
        private int SelectLines()
		{
			// Just in case...
			if (hSDB == null)
			{
				CSYS.Abort("The database handle is invalid.");
			}

			int iOldSelect = 0;

			if (!cmbLinesToProcess.strGetName().Equals("Selected lines"))
			{
				//**** Push Selection onto stack
				iOldSelect = hSDB.GetSelect();

				//**** Create temporary selection
				if (cmbLinesToProcess.strGetName().Equals("Displayed line"))
				{
					// For "Displayed line", Select is called with an empty name and mode 1, then
					// with the recorded current line and mode 0.
					hSDB.Select("", 1);
					hSDB.Select(sCurrentLine, 0);
				}
				else if (cmbLinesToProcess.strGetName().Equals("All lines"))
				{
					hSDB.Select("", 0);
				}
			}

			// An empty selection is flagged on the line combo through the error provider instead
			// of being thrown.
			int iLine = hSDB.FirstSelLine();              // Get first selected line
			ControlErrorProvider.Clear();
			if (hSDB.iIsLineValid(iLine) != 1)
			{
				ControlErrorProvider.SetError(cmbLinesToProcess, Resources.NO_SELECTED_LINES);
			}
			return iOldSelect;
		}

		/// <summary>
		/// Needs the same cmbLinesToProcess value as the matching SelectLines call, because the 0
		/// returned for "Selected lines" is not a saved selection.
		/// </summary>
		private void RestoreLines(int Select)
		{
			// Just in case...
			if (hSDB == null)
			{
				CSYS.Abort("The database handle is invalid.");
			}

			if (!cmbLinesToProcess.strGetName().Equals("Selected lines"))
			{
				//****Pop original selection off stack
				hSDB.SetSelect(Select);
			}
		}

		#endregion

		#region Reports

		private void AddToReport()
		{
			// The report is written only when UCESETUP QCREPORT is non-zero.
			int iAddReport = CSYS.iGetInt("UCESETUP", "QCREPORT");
			
			if (iAddReport != 0)
			{
				CWA wa = null;

				try
				{
					uceutils.QCReportOpen(ReportTypeEnum.Process, ref wa);
					uceutils.QCReportHeader(wa, rStartTime, rElapsedTime, "Data Preparation");
					uceutils.QCReportGXInfo(wa, "Path Corrections/Instrument Latency Correction", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucelatency;Run)", 1);

					// Correction settings are reported only when the correction ran. Profile and
					// grid details are reported only when a map was drawn.
					if (chbApplyLatency.Checked)
					{
						uceutils.QCReportContent(wa, chbApplyLatency.SnapControl.Text, "Yes", 2);
						uceutils.QCReportContent(wa, lblDatabase.Text, tbDatabase.strFilePath(), 2);
						uceutils.QCReportContent(wa, lblLinesToProcess.Text, cmbLinesToProcess.strGetName(), 2);
						uceutils.QCReportContent(wa, lblReferenceLatencyChannel.Text, cmbReferenceLatencyChannel.strGetName(), 2);
						uceutils.QCReportContent(wa, lblDelay.Text, tbDelay.dGetValue().ToString(), 2);
						uceutils.QCReportContent(wa, lblRawXBackupChannel.Text, cmbRawXBackupChannel.strGetName(), 2);
						uceutils.QCReportContent(wa, lblRawYBackupChannel.Text, cmbRawYBackupChannel.strGetName(), 2);
					}
					else
					{
						uceutils.QCReportContent(wa, chbApplyLatency.SnapControl.Text, "No", 2);
					}

					if (chbDisplayMap.Checked)
					{
						uceutils.QCReportContent(wa, chbDisplayMap.SnapControl.Text, "Yes", 2);
						uceutils.QCReportContent(wa, lblChannel.Text, cmbChannel.strGetName(), 2);
						if (chbDisplayProfiles.Checked)
						{
							uceutils.QCReportContent(wa, chbDisplayProfiles.SnapControl.Text, "Yes", 2);
							uceutils.QCReportContent(wa, lblScale.Text, tbScale.dGetValue().ToString(), 2);
							uceutils.QCReportContent(wa, lblLogOption.Text, cmbLogOption.strGetName(), 2);
						}
						else
						{
							uceutils.QCReportContent(wa, chbDisplayProfiles.SnapControl.Text, "No", 2);
						}
						if (chbDisplayGrid.Checked)
						{
							uceutils.QCReportContent(wa, chbDisplayGrid.SnapControl.Text, "Yes", 2);
						}
						else
						{
							uceutils.QCReportContent(wa, chbDisplayGrid.SnapControl.Text, "No", 2);
						}
						uceutils.QCReportContent(wa, lblMap.Text, tbMap.strFilePath(), 2);
					}
					else
					{
						uceutils.QCReportContent(wa, chbDisplayMap.SnapControl.Text, "No", 2);
					}

					string sAccessDb = string.Empty;
					// The access-database name is added only when one is set.
					if (CUSACE.IiGetAccessDbName_SYS(ref sAccessDb) == 1)
					{
						wa.NewLine();
						uceutils.QCReportContent(wa, "DID Access database", sAccessDb, 2);
					}
					wa.NewLine();
					wa.NewLine();
				}
				catch (Exception ex)
				{
					// Report errors become an abort, and the finally block still closes the
					// report.
					CSYS.Abort(ex.Message);
				}
				finally
				{
					uceutils.QCReportClose(wa);
				}
			}
		}

		#endregion

		#region Channels

		/// <summary>
		/// Duplicates the channel under the backup name, copies every line of the database into it
		/// and protects the copy. It uses the VVX field as its buffer.
		/// </summary>
		private void CopyToBackupChannel(int iOrgChan, string strChannel)
		{
			VVX = null;
			CLST LIST = null;

			try
			{
				hSDB.DupSymbNoLock(iOrgChan, strChannel);
				int iNewChannel = hSDB.FindChan(strChannel);
				hSDB.LockSymb(iNewChannel, 1, -1);
				hSDB.LockSymb(iOrgChan, 0, -1);

				VVX = CVV.Create(1, 0);
				LIST = CLST.Create(4096);
				hSDB.SymbLST(LIST,(int)EDBSymbolType.DB_SYMBOL_LINE);
				for (int ilst = 0; ilst < LIST.iSize(); ilst++)
				{
					string str=string.Empty;
					int iline=0;
					LIST.GtSymbItem(ilst, ref str, ref iline);
					hSDB.GetChanVV(iline, iOrgChan, VVX);
					hSDB.PutChanVV(iline, iNewChannel, VVX);
				}
				hSDB.SetChanProtect(iNewChannel,1);
				hSDB.UnLockSymb(iNewChannel);
				hSDB.UnLockSymb(iOrgChan);
			}
			finally
			{
				if (VVX!=null) 
				{
					VVX.Dispose();
				}
				if (LIST!=null) 
				{
					LIST.Dispose();
				}
			}
		}

		/// <summary>
		/// Overwrites the channel from the backup on the selected lines only; other lines keep
		/// their current values.
		/// </summary>
		private void CopyFromBackupChannel(int iOrgChan, string strChannel)
		{
			VVX = null;

			try
			{
				int iOldChannel = hSDB.FindChan(strChannel);
				hSDB.LockSymb(iOldChannel, 0, -1);
				hSDB.LockSymb(iOrgChan, 1, -1);
				VVX = CVV.Create(1, 0);
				for (int ilne = hSDB.FirstSelLine(); hSDB.iIsLineValid(ilne) == 1; ilne = hSDB.NextSelLine(ilne))
				{
					hSDB.GetChanVV(ilne, iOldChannel, VVX);
					hSDB.PutChanVV(ilne, iOrgChan, VVX);
				}
				hSDB.UnLockSymb(iOldChannel);
				hSDB.UnLockSymb(iOrgChan);
			}
			finally
			{
				if (VVX!=null) 
				{
					VVX.Dispose();
				}
			}
		}
		#endregion
	}
}
