/*
 * Draws target windows on a map's "Data" view, either by loading existing polygon (.ply) files or
 * by drawing a square of a set size around each unmasked target of a target database, and can save
 * each square as a polygon file. Run restores saved settings. When interactive it shows the form
 * and saves the values back afterwards; otherwise it prepares the group list and mask channel
 * itself and calls Execute. In the dialog, btnOK_Click validates input, lets the user pick target
 * groups and checks the polygon files before calling Execute. Execute can first build a new base
 * map from a survey database, and it relies on hGroupList being filled beforehand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// The database, map and list handles below are fields so that the event handlers, Run, Execute
	/// and CreateMaskChannel can share them; each method loads, locks and releases the database
	/// itself.
	/// </summary>
	public class ucedisplaytargetwindows : Ixritra.GX.Controls.BaseForm
	{
		#region STATIC VARIABLES
		/// <summary>
		/// Name of the map view that Execute requires and draws into; a map without a view of this
		/// name stops the run.
		/// </summary>
		public static string sDataViewName = "Data";
		/// <summary>
		/// Prefix passed to CSTR.IGenGroupName in GenGroupName when naming the drawing group of
		/// each window.
		/// </summary>
		public static string sMapGroupPrefixForTarget = "Tgt";
		#endregion

		
		#region OBJECTS
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbUseFiles;
		private System.Windows.Forms.RadioButton rbSpecify;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rbNewMap;
		private System.Windows.Forms.RadioButton rbExistingMap;
		private System.Windows.Forms.GroupBox groupBox3;
		private Ixritra.GX.Controls.FileEditControl tbMap;
		private Ixritra.GX.Controls.FileEditControl tbSurveyDB;
		private Ixritra.GX.Controls.LabelControl lblSurveyDB;

		/// <summary>
		/// Target and survey database handles, loaded from sTargetDB and sSurveyDB; they are locked
		/// only around each read or write and released again.
		/// </summary>
		protected CDB hSDB, hTDB;
		protected CEDB hESDB, hETDB;
		/// <summary>
		/// hGroupList holds the selected target groups and drives every per-group loop; hLST is
		/// scratch space for channel and group lists; hAllGroupsList is filled with all groups in
		/// Execute.
		/// </summary>
		protected CLST hLST, hGroupList, hAllGroupsList;
		protected CMAP hMAP;
		protected CEMAP hEMAP;
		protected CMVIEW hDataView;
		protected CPLY hPLY;
		/// <summary>
		/// Per-group buffers refilled for each group in turn: X/Y coordinates, mask values and
		/// target IDs, read from the channels found in Execute.
		/// </summary>
		protected CVV XVV, YVV, MaskVV, IDVV;
		protected CIPJ hIPJ;
		private Ixritra.GX.Controls.PanelControl panelControl1;
		private Ixritra.GX.Controls.LabelControl lblChannel;
		private Ixritra.GX.Controls.ComboBoxControl cmbChannel;
		private Ixritra.GX.Controls.LabelControl lblMap;
		private Ixritra.GX.Controls.ComboBoxControl cmbIDChannel;
		private Ixritra.GX.Controls.LabelControl lblMaskChannel;
		private Ixritra.GX.Controls.ComboBoxControl cmbMaskChannel;
		private Ixritra.GX.Controls.LabelControl lblTargetDB;
		private Ixritra.GX.Controls.FileEditControl tbTargetDB;
		private Ixritra.GX.Controls.LabelControl lblIDChannel;
		private Ixritra.GX.Controls.CheckBoxControl cbCreatePolygonFiles;
		private Ixritra.GX.Controls.CheckBoxControl cbLabelWindowsWithTargetID;
		private Ixritra.GX.Controls.CheckBoxControl cbLabelWindows;
		private Ixritra.GX.Controls.LabelControl lblPolyPrefix;
		private Ixritra.GX.Controls.ComboBoxControl cmbPolyPrefix;
		private Ixritra.GX.Controls.LabelControl lblDirectory;
        private Ixritra.GX.Controls.FolderEditControl tbDirectory;
		private Ixritra.GX.Controls.LabelControl lblWindowSize;
		private Ixritra.GX.Controls.EditRealControl tbWindowSize;
		private INI ini;
		#endregion
		

		#region VARIABLES
		protected string sTargetDB = "";
		protected string sSurveyDB = "";
		protected string sMap = "";
		protected string sChannel = "";
		protected string sWindowSize = "";
		protected string sSelectedGroup = "";
		protected string sPolygonDirectory = "";
		protected string sPolyPrefix;
		/// <summary>
		/// Relative file name, so the temporary grid written by rangrid lands in the process's
		/// current directory; Execute deletes any earlier copy first.
		/// </summary>
		protected string sTempGridFile = "ucedisplaytargetwindows_tempgrid.grd";
		/// <summary>
		/// Mask channel name used when none is chosen or the saved one is missing;
		/// CreateMaskChannel fills it with "1" for every row.
		/// </summary>
		protected string sNewMaskChannelName = "Target_Mask";
		protected string sMaskChannelName = string.Empty;
		protected string sIDChannelName = string.Empty;

		protected double rStartTime = 0;	// CPU time at start
		protected double rElapsedTime = 0;	// CPU time at end

		protected int iMaxNameLength = 22;
		#endregion
		

		/// <summary>
		/// Designer constructor; unlike the int constructor it does not hook tbDirectory's text
		/// changes, so the polygon prefix list is not refreshed from the directory.
		/// </summary>
		public ucedisplaytargetwindows() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		///<summary>
		///This is the constructor that should be used for GX type applications
		///</summary>
		public ucedisplaytargetwindows(int i) : base(i)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			// Refills the polygon-prefix combo whenever the directory text changes, through
			// tbDirectory_TextChanged; the designer code wires no handler for this control.
			this.tbDirectory.SnapControl.TextChanged += new EventHandler(this.tbDirectory_TextChanged);
		}

		/// <summary>
		/// Releases the designer components only; the GX handles held in fields are released by the
		/// methods that create them.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Designer-built layout; the INI component at the end binds each checkbox, combo and file
		/// box to a named parameter of the UCEDISPLAYTARGETWINDOWS settings group, which
		/// btnOK_Click writes back with SyncDiskToMatchCurrentControls.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter3 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbCreatePolygonFiles = new Ixritra.GX.Controls.CheckBoxControl();
            this.cbLabelWindowsWithTargetID = new Ixritra.GX.Controls.CheckBoxControl();
            this.cbLabelWindows = new Ixritra.GX.Controls.CheckBoxControl();
            this.lblPolyPrefix = new Ixritra.GX.Controls.LabelControl();
            this.cmbPolyPrefix = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblDirectory = new Ixritra.GX.Controls.LabelControl();
            this.tbDirectory = new Ixritra.GX.Controls.FolderEditControl();
            this.lblWindowSize = new Ixritra.GX.Controls.LabelControl();
            this.tbWindowSize = new Ixritra.GX.Controls.EditRealControl();
            this.rbSpecify = new System.Windows.Forms.RadioButton();
            this.rbUseFiles = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblChannel = new Ixritra.GX.Controls.LabelControl();
            this.cmbChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblMap = new Ixritra.GX.Controls.LabelControl();
            this.tbMap = new Ixritra.GX.Controls.FileEditControl();
            this.tbSurveyDB = new Ixritra.GX.Controls.FileEditControl();
            this.lblSurveyDB = new Ixritra.GX.Controls.LabelControl();
            this.rbNewMap = new System.Windows.Forms.RadioButton();
            this.rbExistingMap = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblIDChannel = new Ixritra.GX.Controls.LabelControl();
            this.cmbIDChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblMaskChannel = new Ixritra.GX.Controls.LabelControl();
            this.cmbMaskChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblTargetDB = new Ixritra.GX.Controls.LabelControl();
            this.tbTargetDB = new Ixritra.GX.Controls.FileEditControl();
            this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(258, 472);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", ((float)(8.25F)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(177, 472);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbCreatePolygonFiles);
            this.groupBox1.Controls.Add(this.cbLabelWindowsWithTargetID);
            this.groupBox1.Controls.Add(this.cbLabelWindows);
            this.groupBox1.Controls.Add(this.lblPolyPrefix);
            this.groupBox1.Controls.Add(this.cmbPolyPrefix);
            this.groupBox1.Controls.Add(this.lblDirectory);
            this.groupBox1.Controls.Add(this.tbDirectory);
            this.groupBox1.Controls.Add(this.lblWindowSize);
            this.groupBox1.Controls.Add(this.tbWindowSize);
            this.groupBox1.Controls.Add(this.rbSpecify);
            this.groupBox1.Controls.Add(this.rbUseFiles);
            this.groupBox1.Location = new System.Drawing.Point(12, 252);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(314, 191);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Target Windows";
            // 
            // cbCreatePolygonFiles
            // 
            this.cbCreatePolygonFiles.AutoSize = true;
            this.cbCreatePolygonFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbCreatePolygonFiles.Checked = true;
            this.cbCreatePolygonFiles.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.cbCreatePolygonFiles.ErrorProviderBuddy = null;
            this.cbCreatePolygonFiles.Text = "Create polygon files";
            this.cbCreatePolygonFiles.Location = new System.Drawing.Point(16, 161);
            this.cbCreatePolygonFiles.MaximumSize = new System.Drawing.Size(0, 0);
            this.cbCreatePolygonFiles.MinimumSize = new System.Drawing.Size(0, 0);
            this.cbCreatePolygonFiles.Name = "cbCreatePolygonFiles";
            this.cbCreatePolygonFiles.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.cbCreatePolygonFiles.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.cbCreatePolygonFiles.Size = new System.Drawing.Size(122, 17);
            this.cbCreatePolygonFiles.TabIndex = 7;
            // 
            // cbLabelWindowsWithTargetID
            // 
            this.cbLabelWindowsWithTargetID.AutoSize = true;
            this.cbLabelWindowsWithTargetID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbLabelWindowsWithTargetID.Checked = true;
            this.cbLabelWindowsWithTargetID.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.cbLabelWindowsWithTargetID.ErrorProviderBuddy = null;
            this.cbLabelWindowsWithTargetID.Text = "Label the windows with target ID";
            this.cbLabelWindowsWithTargetID.Location = new System.Drawing.Point(16, 140);
            this.cbLabelWindowsWithTargetID.MaximumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindowsWithTargetID.MinimumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindowsWithTargetID.Name = "cbLabelWindowsWithTargetID";
            this.cbLabelWindowsWithTargetID.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindowsWithTargetID.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindowsWithTargetID.Size = new System.Drawing.Size(184, 17);
            this.cbLabelWindowsWithTargetID.TabIndex = 6;
            // 
            // cbLabelWindows
            // 
            this.cbLabelWindows.AutoSize = true;
            this.cbLabelWindows.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbLabelWindows.Checked = true;
            this.cbLabelWindows.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.cbLabelWindows.ErrorProviderBuddy = null;
            this.cbLabelWindows.Text = "Label the windows with group name";
            this.cbLabelWindows.Location = new System.Drawing.Point(16, 119);
            this.cbLabelWindows.MaximumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindows.MinimumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindows.Name = "cbLabelWindows";
            this.cbLabelWindows.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindows.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.cbLabelWindows.Size = new System.Drawing.Size(197, 17);
            this.cbLabelWindows.TabIndex = 5;
            // 
            // lblPolyPrefix
            // 
            this.lblPolyPrefix.BuddyControl = this.cmbPolyPrefix;
            this.lblPolyPrefix.Location = new System.Drawing.Point(16, 95);
            this.lblPolyPrefix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPolyPrefix.Name = "lblPolyPrefix";
            this.lblPolyPrefix.Size = new System.Drawing.Size(80, 13);
            this.lblPolyPrefix.TabIndex = 22;
            this.lblPolyPrefix.Text = "Polygon prefix:";
            // 
            // cmbPolyPrefix
            // 
            this.cmbPolyPrefix.DataSource = null;
            this.cmbPolyPrefix.DefaultValue = "";
            this.cmbPolyPrefix.ErrorProviderBuddy = null;
            this.cmbPolyPrefix.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbPolyPrefix.Force = false;
            this.cmbPolyPrefix.Location = new System.Drawing.Point(114, 92);
            this.cmbPolyPrefix.Name = "cmbPolyPrefix";
            this.cmbPolyPrefix.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbPolyPrefix.Required = true;
            this.cmbPolyPrefix.Size = new System.Drawing.Size(180, 21);
            this.cmbPolyPrefix.TabIndex = 4;
            // 
            // lblDirectory
            // 
            this.lblDirectory.BuddyControl = this.cmbPolyPrefix;
            this.lblDirectory.Location = new System.Drawing.Point(16, 70);
            this.lblDirectory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(55, 13);
            this.lblDirectory.TabIndex = 19;
            this.lblDirectory.Text = "Directory:";
            // 
            // tbDirectory
            // 
            this.tbDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbDirectory.BrowseQuery = "Select Folder";
            this.tbDirectory.ErrorProviderBuddy = null;
            this.tbDirectory.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbDirectory.Location = new System.Drawing.Point(114, 67);
            this.tbDirectory.Name = "tbDirectory";
            this.tbDirectory.Size = new System.Drawing.Size(180, 21);
            this.tbDirectory.TabIndex = 3;
            this.tbDirectory.Value = "";
            // 
            // lblWindowSize
            // 
            this.lblWindowSize.BuddyControl = this.tbWindowSize;
            this.lblWindowSize.Location = new System.Drawing.Point(16, 45);
            this.lblWindowSize.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblWindowSize.Name = "lblWindowSize";
            this.lblWindowSize.Size = new System.Drawing.Size(70, 13);
            this.lblWindowSize.TabIndex = 16;
            this.lblWindowSize.Text = "Window size:";
            // 
            // tbWindowSize
            // 
            this.tbWindowSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbWindowSize.ButtonImage = null;
            this.tbWindowSize.DefaultValue = -1E+32;
            this.tbWindowSize.ErrorProviderBuddy = null;
            this.tbWindowSize.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbWindowSize.Location = new System.Drawing.Point(114, 42);
            this.tbWindowSize.MaximumLength = 32767;
            this.tbWindowSize.MaximumValue = -1E+32;
            this.tbWindowSize.MinimumValue = 0;
            this.tbWindowSize.MinimumValueInclusive = false;
            this.tbWindowSize.Name = "tbWindowSize";
            this.tbWindowSize.Required = false;
            this.tbWindowSize.Size = new System.Drawing.Size(180, 21);
            this.tbWindowSize.TabIndex = 2;
            this.tbWindowSize.Units = "";
            // 
            // rbSpecify
            // 
            this.rbSpecify.AutoSize = true;
            this.rbSpecify.Location = new System.Drawing.Point(114, 20);
            this.rbSpecify.Name = "rbSpecify";
            this.rbSpecify.Size = new System.Drawing.Size(81, 17);
            this.rbSpecify.TabIndex = 1;
            this.rbSpecify.Text = "Create new";
            this.rbSpecify.CheckedChanged += new System.EventHandler(this.rbSpecify_CheckedChanged);
            // 
            // rbUseFiles
            // 
            this.rbUseFiles.AutoSize = true;
            this.rbUseFiles.Location = new System.Drawing.Point(16, 20);
            this.rbUseFiles.Name = "rbUseFiles";
            this.rbUseFiles.Size = new System.Drawing.Size(83, 17);
            this.rbUseFiles.TabIndex = 0;
            this.rbUseFiles.Text = "Use existing";
            this.rbUseFiles.CheckedChanged += new System.EventHandler(this.rbSpecify_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblChannel);
            this.groupBox2.Controls.Add(this.cmbChannel);
            this.groupBox2.Controls.Add(this.lblMap);
            this.groupBox2.Controls.Add(this.tbMap);
            this.groupBox2.Controls.Add(this.tbSurveyDB);
            this.groupBox2.Controls.Add(this.lblSurveyDB);
            this.groupBox2.Controls.Add(this.rbNewMap);
            this.groupBox2.Controls.Add(this.rbExistingMap);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", ((float)(8.25F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(12, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(314, 126);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Map Display";
            // 
            // lblChannel
            // 
            this.lblChannel.BuddyControl = this.cmbChannel;
            this.lblChannel.Location = new System.Drawing.Point(16, 95);
            this.lblChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(85, 13);
            this.lblChannel.TabIndex = 16;
            this.lblChannel.Text = "Display channel:";
            // 
            // cmbChannel
            // 
            this.cmbChannel.DataSource = null;
            this.cmbChannel.DefaultValue = "";
            this.cmbChannel.ErrorProviderBuddy = null;
            this.cmbChannel.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbChannel.Force = true;
            this.cmbChannel.Location = new System.Drawing.Point(114, 92);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbChannel.TabIndex = 4;
            // 
            // lblMap
            // 
            this.lblMap.BuddyControl = this.tbMap;
            this.lblMap.Location = new System.Drawing.Point(16, 45);
            this.lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMap.Name = "lblMap";
            this.lblMap.Size = new System.Drawing.Size(60, 13);
            this.lblMap.TabIndex = 13;
            this.lblMap.Text = "Map name:";
            // 
            // tbMap
            // 
            this.tbMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbMap.ErrorProviderBuddy = null;
            this.tbMap.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.MustNotExist;
            this.tbMap.FileOpenSave = Ixritra.GX.Controls.FileOpenSaveEnum.Save;
            this.tbMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.IxritraMap};
            this.tbMap.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbMap.Location = new System.Drawing.Point(114, 42);
            this.tbMap.Name = "tbMap";
            this.tbMap.Size = new System.Drawing.Size(180, 21);
            this.tbMap.TabIndex = 2;
            // 
            // tbSurveyDB
            // 
            this.tbSurveyDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbSurveyDB.ErrorProviderBuddy = null;
            this.tbSurveyDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.MustExist;
            this.tbSurveyDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.IxritraVulcanDatabase};
            this.tbSurveyDB.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbSurveyDB.Location = new System.Drawing.Point(114, 67);
            this.tbSurveyDB.Name = "tbSurveyDB";
            this.tbSurveyDB.Required = false;
            this.tbSurveyDB.Size = new System.Drawing.Size(180, 21);
            this.tbSurveyDB.TabIndex = 3;
            this.tbSurveyDB.TextChanged += new System.EventHandler(this.tbSurveyDB_TextChanged);
            // 
            // lblSurveyDB
            // 
            this.lblSurveyDB.BuddyControl = this.tbSurveyDB;
            this.lblSurveyDB.Location = new System.Drawing.Point(16, 70);
            this.lblSurveyDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSurveyDB.Name = "lblSurveyDB";
            this.lblSurveyDB.Size = new System.Drawing.Size(93, 13);
            this.lblSurveyDB.TabIndex = 9;
            this.lblSurveyDB.Text = "Survey database:";
            // 
            // rbNewMap
            // 
            this.rbNewMap.Font = new System.Drawing.Font("Tahoma", ((float)(8.25F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbNewMap.Location = new System.Drawing.Point(114, 18);
            this.rbNewMap.Name = "rbNewMap";
            this.rbNewMap.Size = new System.Drawing.Size(108, 19);
            this.rbNewMap.TabIndex = 1;
            this.rbNewMap.Text = "Create new";
            this.rbNewMap.CheckedChanged += new System.EventHandler(this.rbNewMap_CheckedChanged);
            // 
            // rbExistingMap
            // 
            this.rbExistingMap.AutoSize = true;
            this.rbExistingMap.Font = new System.Drawing.Font("Tahoma", ((float)(8.25F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbExistingMap.Location = new System.Drawing.Point(16, 20);
            this.rbExistingMap.Name = "rbExistingMap";
            this.rbExistingMap.Size = new System.Drawing.Size(83, 17);
            this.rbExistingMap.TabIndex = 0;
            this.rbExistingMap.Text = "Use existing";
            this.rbExistingMap.CheckedChanged += new System.EventHandler(this.rbNewMap_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblIDChannel);
            this.groupBox3.Controls.Add(this.cmbIDChannel);
            this.groupBox3.Controls.Add(this.lblMaskChannel);
            this.groupBox3.Controls.Add(this.cmbMaskChannel);
            this.groupBox3.Controls.Add(this.lblTargetDB);
            this.groupBox3.Controls.Add(this.tbTargetDB);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(314, 102);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Target Database";
            // 
            // lblIDChannel
            // 
            this.lblIDChannel.BuddyControl = this.cmbIDChannel;
            this.lblIDChannel.Location = new System.Drawing.Point(16, 72);
            this.lblIDChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIDChannel.Name = "lblIDChannel";
            this.lblIDChannel.Size = new System.Drawing.Size(62, 13);
            this.lblIDChannel.TabIndex = 7;
            this.lblIDChannel.Text = "ID channel:";
            // 
            // cmbIDChannel
            // 
            this.cmbIDChannel.DataSource = null;
            this.cmbIDChannel.DefaultValue = "";
            this.cmbIDChannel.ErrorProviderBuddy = null;
            this.cmbIDChannel.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbIDChannel.Force = true;
            this.cmbIDChannel.Location = new System.Drawing.Point(114, 69);
            this.cmbIDChannel.Name = "cmbIDChannel";
            this.cmbIDChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbIDChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbIDChannel.TabIndex = 2;
            // 
            // lblMaskChannel
            // 
            this.lblMaskChannel.BuddyControl = this.cmbMaskChannel;
            this.lblMaskChannel.Location = new System.Drawing.Point(16, 47);
            this.lblMaskChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaskChannel.Name = "lblMaskChannel";
            this.lblMaskChannel.Size = new System.Drawing.Size(75, 13);
            this.lblMaskChannel.TabIndex = 4;
            this.lblMaskChannel.Text = "Mask channel:";
            // 
            // cmbMaskChannel
            // 
            this.cmbMaskChannel.DataSource = null;
            this.cmbMaskChannel.DefaultValue = "";
            this.cmbMaskChannel.ErrorProviderBuddy = null;
            this.cmbMaskChannel.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbMaskChannel.Force = true;
            this.cmbMaskChannel.Location = new System.Drawing.Point(114, 44);
            this.cmbMaskChannel.Name = "cmbMaskChannel";
            this.cmbMaskChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbMaskChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbMaskChannel.TabIndex = 1;
            // 
            // lblTargetDB
            // 
            this.lblTargetDB.BuddyControl = this.tbTargetDB;
            this.lblTargetDB.Location = new System.Drawing.Point(16, 22);
            this.lblTargetDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetDB.Name = "lblTargetDB";
            this.lblTargetDB.Size = new System.Drawing.Size(38, 13);
            this.lblTargetDB.TabIndex = 1;
            this.lblTargetDB.Text = "Name:";
            // 
            // tbTargetDB
            // 
            this.tbTargetDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbTargetDB.ErrorProviderBuddy = null;
            this.tbTargetDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.MustExist;
            this.tbTargetDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.IxritraVulcanDatabase};
            this.tbTargetDB.Font = new System.Drawing.Font("Tahoma", ((float)(11F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbTargetDB.Location = new System.Drawing.Point(114, 19);
            this.tbTargetDB.Name = "tbTargetDB";
            this.tbTargetDB.Required = false;
            this.tbTargetDB.Size = new System.Drawing.Size(180, 21);
            this.tbTargetDB.TabIndex = 0;
            this.tbTargetDB.TextChanged += new System.EventHandler(this.tbTargetDB_TextChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Location = new System.Drawing.Point(0, 457);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(345, 47);
            this.panelControl1.TabIndex = 3;
            // 
            // ini
            // 
            this.ini.GroupName = "UCEDISPLAYTARGETWINDOWS";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.cbCreatePolygonFiles;
            intParameter1.DefaultValue = 1;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "CREATEPOLYGON";
            intParameter2.BuddyControl = this.cbLabelWindowsWithTargetID;
            intParameter2.DefaultValue = 1;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "LABELWINDOWSWITHID";
            intParameter3.BuddyControl = this.cbLabelWindows;
            intParameter3.DefaultValue = 1;
            intParameter3.HelpDescription = "(none)";
            intParameter3.Name = "LABELWINDOWS";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2,
        intParameter3};
            realParameter1.BuddyControl = this.tbWindowSize;
            realParameter1.DefaultValue = -1E+32D;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "WINDOWSIZE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1};
            stringParameter1.BuddyControl = this.cmbPolyPrefix;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "POLYGONPREFIX";
            stringParameter2.BuddyControl = this.tbDirectory;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "DIRECTORY";
            stringParameter3.BuddyControl = this.cmbChannel;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "CHANNEL";
            stringParameter4.BuddyControl = this.tbMap;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "MAP";
            stringParameter5.BuddyControl = this.tbSurveyDB;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "SURVEYDB";
            stringParameter6.BuddyControl = this.cmbIDChannel;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "IDCHANNEL";
            stringParameter7.BuddyControl = this.cmbMaskChannel;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "MASKCHANNEL";
            stringParameter8.BuddyControl = this.tbTargetDB;
            stringParameter8.DefaultValue = "";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "TARGETDB";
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
            // ucedisplaytargetwindows
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(345, 504);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panelControl1);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEDISPLAYTARGETWINDOWS_RUN";
            this.Name = "ucedisplaytargetwindows";
            this.Text = "Display Target Windows";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Initialize before form is displayed.
		/// </summary>
		protected override void InitializeForm()
		{
			// Runs the base initialisation first, then resolves the polygon directory: the saved
			// DIRECTORY setting, then the same key read through ini.GroupName, and finally a
			// default under the project path.
			base.InitializeForm();
			//
			// Initialize form just before displaying.
			//
            CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "DIRECTORY", ref sPolygonDirectory);
            if (string.IsNullOrEmpty(sPolygonDirectory))
            {
                CSYS.GtString(this.ini.GroupName, "DIRECTORY", ref sPolygonDirectory);
            }
            if (string.IsNullOrEmpty(sPolygonDirectory))
            {
                // Fallback example: if IGetPath returns D:\work, the directory becomes
                // D:\work\_wrk\plys (Path.Combine adds the separator), and it is saved so later
                // runs find it.
                CSYS.IGetPath(0, ref sPolygonDirectory);
                sPolygonDirectory = Path.Combine(sPolygonDirectory, @"_wrk\plys");
                CSYS.SetString(this.ini.GroupName, "DIRECTORY", sPolygonDirectory);
            }
        }

		/// <summary>
		/// Adds no checks of its own; the result is the base validation's result.
		/// </summary>
		public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
		{
			bool bValid = true;

			if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
				bValid = false;

			return bValid;
		}

        /// <summary>
        /// Host entry point; CSYS.iInteractive picks between showing the dialog and running
        /// straight from the saved settings.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            // Initialize controls.
            InitializeForm();

            // Starts the timer; Execute reads it again with iGetTimer(0, ...) and AddToReport
            // writes both times into the QC report.
            CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);

            if (1 == CSYS.iInteractive())
            {
                try
                {
                    // Every saved value is loaded into the fields first; the fields, not the
                    // controls, are what gets written back after the dialog closes.
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "TARGETDB", ref sTargetDB);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "MASKCHANNEL", ref sMaskChannelName);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "IDCHANNEL", ref sIDChannelName);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "MAP", ref sMap);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "SURVEYDB", ref sSurveyDB);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "CHANNEL", ref sChannel);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "WINDOWSIZE", ref sWindowSize);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "DIRECTORY", ref sPolygonDirectory);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "POLYGONPREFIX", ref sPolyPrefix);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "GROUP", ref sSelectedGroup);

                    // Same project-path fallback as InitializeForm, but here the result is stored
                    // under the UCEANALYSETARGET group.
                    if (string.IsNullOrEmpty(sPolygonDirectory))
                    {
                        CSYS.IGetPath(0, ref sPolygonDirectory);
                        sPolygonDirectory = Path.Combine(sPolygonDirectory, @"_wrk\plys");
                        CSYS.SetString("UCEANALYSETARGET", "DIRECTORY", sPolygonDirectory);
                    }

                    // Only paths to existing files are put into the file boxes; a stale path
                    // leaves the box empty.
                    if (sTargetDB.Length > 0 && File.Exists(sTargetDB))
                    {
                        tbTargetDB.SetFilePath(sTargetDB);
                    }

                    string strBuffer = string.Empty;
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "NEWMAP", ref strBuffer);
                    // Defaults to the existing-map option and switches only on a saved "1";
                    // setting Checked raises CheckedChanged, so rbNewMap_CheckedChanged enables or
                    // disables the survey controls to match.
                    this.rbExistingMap.Checked = true;
                    if (strBuffer.Equals("1"))
                    {
                        this.rbNewMap.Checked = true;
                    }

                    if (sMap.Length > 0 && File.Exists(sMap))
                    {
                        tbMap.SetFilePath(sMap);
                    }

                    if (sSurveyDB.Length > 0 && File.Exists(sSurveyDB))
                    {
                        tbSurveyDB.SetFilePath(sSurveyDB);
                    }

                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "NEWPOLYGON", ref strBuffer);
                    // Same pattern for the window source: existing polygon files unless NEWPOLYGON
                    // is "1", with rbSpecify_CheckedChanged toggling the window-size and
                    // polygon-file controls.
                    this.rbUseFiles.Checked = true;
                    if (strBuffer.Equals("1"))
                    {
                        this.rbSpecify.Checked = true;
                    }

                    // The saved window size is text; CSTR.rScanR turns it back into a number for
                    // the real-value box.
                    if (sWindowSize.Length > 0)
                    {
                        this.tbWindowSize.SetValue(CSTR.rScanR(sWindowSize));
                    }

                    // A zero from iGetInt clears a box and any other value checks it.
                    this.cbLabelWindows.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWS")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;
                    this.cbLabelWindowsWithTargetID.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWSWITHID")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;
                    this.cbCreatePolygonFiles.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "CREATEPOLYGON")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;

                    // Modal; on OK, btnOK_Click validates, fills the fields and runs Execute
                    // before the form closes.
                    this.ShowDialog();

                    // Runs whether the dialog ended with OK or Cancel; on Cancel the fields keep
                    // the values read above, except sTargetDB and sSurveyDB, which the
                    // channel-list fillers overwrite whenever the file boxes change.
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "TARGETDB", sTargetDB);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "MASKCHANNEL", sMaskChannelName);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "IDCHANNEL", sIDChannelName);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "MAP", sMap);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "SURVEYDB", sSurveyDB);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "CHANNEL", sChannel);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "WINDOWSIZE", sWindowSize);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "GROUP", sSelectedGroup);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "DIRECTORY", sPolygonDirectory);
                    CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "POLYGONPREFIX", sPolyPrefix);

                    // Option buttons and check boxes are saved as "1" or "0", the values read back
                    // above and by iGetInt in the batch path.
                    if (rbNewMap.Checked)
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "NEWMAP", "1");
                    }
                    else
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "NEWMAP", "0");
                    }

                    if (rbUseFiles.Checked)
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "NEWPOLYGON", "0");
                    }
                    else
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "NEWPOLYGON", "1");
                    }

                    if (cbLabelWindows.Checked)
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWS", "1");
                    }
                    else
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWS", "0");
                    }

                    if (cbLabelWindowsWithTargetID.Checked)
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWSWITHID", "1");
                    }
                    else
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWSWITHID", "0");
                    }

                    if (cbCreatePolygonFiles.Checked)
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "CREATEPOLYGON", "1");
                    }
                    else
                    {
                        CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "CREATEPOLYGON", "0");
                    }
                }
                catch (Exception exc)
                {
                    // Empty messages are not shown, so an exception without text ends the run
                    // without a message.
                    if (exc.Message.Length > 0)
                    {
                        MessageBox.Show(exc.Message, "UCEDISPLAYTARGETWINDOWS", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                // Call RefreshControls to update any controls with "Clear" enabled in the environment file...
                this.ini.RefreshControls();

                try
                {
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "TARGETDB", ref sTargetDB);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "MASKCHANNEL", ref sMaskChannelName);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "IDCHANNEL", ref sIDChannelName);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "MAP", ref sMap);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "SURVEYDB", ref sSurveyDB);

                    // In batch mode the display channel is read only for a new map and the window
                    // size only for new windows, the only cases in which Execute uses them.
                    int bNewMap = CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "NEWMAP");
                    if (bNewMap == 1)
                    {
                        this.rbNewMap.Checked = true;
                        CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "CHANNEL", ref sChannel);
                    }
                    else
                    {
                        this.rbExistingMap.Checked = true;
                    }

                    int bNewPolygon = CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "NEWPOLYGON");
                    if (bNewPolygon == 1)
                    {
                        this.rbSpecify.Checked = true;
                        CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "WINDOWSIZE", ref sWindowSize);
                    }
                    else
                    {
                        this.rbUseFiles.Checked = true;
                    }
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "DIRECTORY", ref sPolygonDirectory);
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "POLYGONPREFIX", ref sPolyPrefix);

                    this.cbLabelWindows.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWS")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;
                    this.cbLabelWindowsWithTargetID.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "LABELWINDOWSWITHID")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;
                    this.cbCreatePolygonFiles.CheckState = (0 == CSYS.iGetInt("UCEDISPLAYTARGETWINDOWS", "CREATEPOLYGON")) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;

                    // With a target database, the group list comes from the saved GROUP value
                    // (semicolon-separated, as Execute builds it) or, when that is empty, from
                    // every group in the database.
                    if (!(string.IsNullOrEmpty(sTargetDB)))
                    {
                        // Local string, so the sSelectedGroup field is left as it was; Execute
                        // rebuilds the field from hGroupList.
                        string sSelectedGroup = "";
                        CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "GROUP", ref sSelectedGroup);

                        this.hGroupList = CLST.Create(64);
                        this.hETDB = CEDB.Load(sTargetDB);
                        this.hTDB = this.hETDB.Lock();
                        if (sSelectedGroup.Length > 0)
                        {
                            // Example: "L1;L2" gives two list entries, each stored with the group
                            // name as both name and value.
                            string[] groupArray = sSelectedGroup.Split(';');
                            for (int l = 0; l < groupArray.Length; l++)
                            {
                                this.hGroupList.AddItem(groupArray[l], groupArray[l]);
                            }
                        }
                        else this.hTDB.SymbLST(this.hGroupList, 1);

                        // A missing mask channel is replaced by sNewMaskChannelName and created
                        // with every row set to "1", so all targets count as unmasked; a saved
                        // name equal to the default apart from case keeps its saved spelling.
                        if (0 == this.hTDB.iExistChan(this.sMaskChannelName))
                        {
                            if (!sMaskChannelName.Equals(sNewMaskChannelName, StringComparison.CurrentCultureIgnoreCase))
                                sMaskChannelName = sNewMaskChannelName;

                            CreateMaskChannel();
                        }

                        // Close the target db.
                        this.hETDB.UnLock();
                        // Cleared after the unlock; Execute loads and locks the database again by
                        // itself.
                        this.hTDB = null;

                        // Sorted before Execute, which walks the groups in list order.
                        this.hGroupList.Sort(0, 0);
                    }

                    // Runs the drawing with the fields loaded above; hGroupList is only built here
                    // when a target database is set.
                    Execute();
                }
                catch (Exception exc)
                {
                    // Batch errors go to DisplayMessage instead of a message box.
                    if (exc.Message.Length > 0)
                        GeoEngine.Core.GXNet.CSYS.DisplayMessage("UCEDISPLAYTARGETWINDOWS", exc.Message);
                }
            }
        }

		/// <summary>
		/// OK handler: checks and collects every input, lets the user choose target groups, checks
		/// the polygon files, then runs Execute and closes the form; any exception is shown in a
		/// message box.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Failed validation sets DialogResult to None so the OK button does not close the
                // form.
                if (!base.bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Writes the current control values to the settings before anything below reads
                // settings back.
                this.ini.SyncDiskToMatchCurrentControls();

                // A path of ".\" is treated as no target database, which limits the run to
                // existing polygon files.
                sTargetDB = tbTargetDB.strFilePath().Equals(@".\") ? string.Empty : tbTargetDB.strFilePath();
                if (!string.IsNullOrEmpty(sTargetDB) && !File.Exists(sTargetDB))
                    CSYS.Abort("Could not find Target database.");

                // Cleared first so a run without a target database reports and saves empty channel
                // names.
                sIDChannelName = string.Empty;
                sMaskChannelName = string.Empty;

                if (!string.IsNullOrEmpty(sTargetDB))
                {
                    sIDChannelName = this.cmbIDChannel.strGetName();
                    sMaskChannelName = this.cmbMaskChannel.strGetName();
                    // No mask channel picked (the blank first entry) means the default Target_Mask
                    // channel, created below if missing.
                    if (string.IsNullOrEmpty(sMaskChannelName))
                    {
                        sMaskChannelName = sNewMaskChannelName;
                    }

                    // Provisional group list from the saved GROUP value or all groups, used so
                    // CreateMaskChannel knows which groups to fill; the two-panel selection below
                    // builds a new hGroupList.
                    string sSelectedGroup = "";
                    CSYS.GtString("UCEDISPLAYTARGETWINDOWS", "GROUP", ref sSelectedGroup);

                    this.hGroupList = CLST.Create(64);
                    this.hETDB = CEDB.Load(sTargetDB);
                    this.hTDB = this.hETDB.Lock();
                    if (sSelectedGroup.Length > 0)
                    {
                        string[] groupArray = sSelectedGroup.Split(';');
                        for (int l = 0; l < groupArray.Length; l++)
                        {
                            this.hGroupList.AddItem(groupArray[l], groupArray[l]);
                        }
                    }
                    else this.hTDB.SymbLST(this.hGroupList, 1);

                    // hTDB stays locked during CreateMaskChannel, which needs the open database
                    // and hGroupList.
                    if (0 == this.hTDB.iExistChan(sMaskChannelName))
                        CreateMaskChannel();

                    // Close the target db.
                    this.hETDB.UnLock();
                    this.hTDB = null;
                }

                // The map path is always taken; the survey database and display channel only for a
                // new map, and then the survey database must exist.
                this.sMap = tbMap.strFilePath();
                this.sChannel = string.Empty;

                if (this.rbNewMap.Checked)
                {
                    this.sSurveyDB = tbSurveyDB.strFilePath().Trim();
                    if (!File.Exists(sSurveyDB))
                        CSYS.Abort("Could not find Survey database.");

                    this.sChannel = this.cmbChannel.strGetName();
                }

                // Existing polygon files need an existing directory; for new windows the directory
                // is not checked here.
                this.sPolygonDirectory = this.tbDirectory.Value;
                if (this.rbUseFiles.Checked && !Directory.Exists(sPolygonDirectory))
                    CSYS.Abort("Could not find " + sPolygonDirectory + " directory.");

                this.sPolyPrefix = this.cmbPolyPrefix.strGetName();

                if (rbSpecify.Checked)
                {
                    // Both checks apply only to new windows: -1E+32 is what this code treats as
                    // not a number, and sizes of zero or below, such as 0 or -5, are rejected.
                    if (this.tbWindowSize.dGetValue() == -1E+32)
                        CSYS.Abort("The specified window size is not a number.");

                    if (this.tbWindowSize.dGetValue() <= 0.0)
                        CSYS.Abort("The window size must be greater than zero.");
                }

                if (!string.IsNullOrEmpty(sTargetDB))
                {
                    // hLST gets all groups of the target database, sorted, as the source side; the
                    // newly created hGroupList is the empty destination that receives the user's
                    // choice.
                    hLST = CLST.Create(64);
                    hGroupList = CLST.Create(64);
                    hETDB = CEDB.Load(sTargetDB);
                    hTDB = hETDB.Lock();

                    hTDB.SymbLST(hLST, 1);

                    hETDB.UnLock();
                    hTDB = null;

                    hLST.Sort(0, 0);

                    // A result of 1 leaves the handler without running Execute.
                    if (CGUI.iTwoPanelSelection(this, hLST, hGroupList, "Select Target Groups to Display") == 1)
                        return;
                }

                // At least one .ply file must match before drawing: with a target database its
                // name must start with prefix_group_ for a selected group, otherwise just with
                // prefix_, both ignoring case. Example: prefix Win and group L100 accept
                // Win_L100_T7.ply.
                if (rbUseFiles.Checked)
                {
                    // Make sure poly prefix and directory match.
                    string[] arrPly = Directory.GetFiles(sPolygonDirectory + @"/", "*.ply");
                    bool bCanContinue = false;
                    // sGroupPoly is the prefix plus an underscore; the group name is appended for
                    // each candidate.
                    string sPly, sGroup = string.Empty, sGroupPoly = sPolyPrefix + "_";
                    for (int i = 0; i < arrPly.Length; i++)
                    {
                        sPly = Path.GetFileNameWithoutExtension(arrPly[i]);

                        if (!string.IsNullOrEmpty(sTargetDB))
                        {
                            for (int j = 0; j < hGroupList.iSize(); j++)
                            {
                                sGroup = string.Empty;
                                hGroupList.GtItem(0, j, ref sGroup);

                                string sStringToCheck = sGroupPoly + sGroup + "_";

                                if (sPly.StartsWith(sStringToCheck, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    bCanContinue = true;
                                    break;
                                }
                            }

                            // Stops scanning files at the first match.
                            if (bCanContinue)
                                break;
                        }
                        else
                        {
                            if (sPly.StartsWith(sGroupPoly, StringComparison.CurrentCultureIgnoreCase))
                            {
                                bCanContinue = true;
                                break;
                            }
                        }
                    }

                    // No matching file stops the run, with the prefix named in the message.
                    if (!bCanContinue)
                    {
                        string sMsg = "In the polygon directory, there are no polygon files with the prefix '" + sPolyPrefix + "'.";
                        CSYS.Abort(sMsg);
                    }
                }

                // The window size is stored as text, empty when the box holds the not-a-number
                // value, so Run can save it and Execute can parse it.
                this.sWindowSize = this.tbWindowSize.dGetValue() == -1E+32 ? "" : this.tbWindowSize.dGetValue().ToString();
                // Directory and prefix are read again just before Execute.
                this.sPolygonDirectory = this.tbDirectory.Value;
                this.sPolyPrefix = this.cmbPolyPrefix.strGetName();

                this.Execute();

                // Reached only when Execute finishes; an exception skips to the catch instead.
                this.Close();
            }
            catch (Exception exc)
            {
                if (exc.Message.Length > 0)
                    MessageBox.Show(exc.Message, "UCEDISPLAYTARGETWINDOWS", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Dispose source list.
                if (hGroupList != null)
                {
                    // Group and channel lists created above are released whether or not Execute
                    // ran; Execute releases its own handles in its finally block.
                    this.hGroupList.Dispose();
                }

                if (hLST != null)
                {
                    hLST.Dispose();
                }

                // Dispose database.
                if (this.hTDB != null)
                {
                    // hTDB is normally null here, because each lock above is followed by setting
                    // it to null.
                    this.hTDB.Dispose();
                }

                if (this.hSDB != null)
                {
                    this.hSDB.Dispose();
                }
            }
		}

		/// <summary>
		/// Draws the windows. It needs sMap, sPolygonDirectory and sPolyPrefix; with a target
		/// database also sMaskChannelName, sIDChannelName and a filled hGroupList; for new windows
		/// sWindowSize, and for a new map sSurveyDB and sChannel.
		/// </summary>
		public void Execute()
		{
			// Handles are cleared first so the finally block only disposes what this run creates.
			this.hMAP = null;
			this.hDataView = null;
			this.hPLY = null;
			this.hTDB = null;
			this.hSDB = null;
			this.XVV = null;
			this.YVV = null;
			this.hIPJ = null;

			try
			{
				bool bProcessTargetDB = true;
                // Without a target database only existing polygon files can be drawn, each marked
                // at its own bounding-box centre.
                if (string.IsNullOrEmpty(sTargetDB))
					bProcessTargetDB = false;

				// Coordinates in target db
				double MIN_X = 1.0E32, MAX_X = -9.0E31, MIN_Y = 1.0E32, MAX_Y = -9.0E31;
				int iRetVal = 0, iMaskChan = 0, iMaskChanType = 0;
				int iIDChan = 0;
				int iXChan = 0, iYChan = 0;
				double dWindowSize = 0.0;
				bool bMasked = false;

				// Initialize the VVs.
				this.XVV = CVV.Create(1, 0);
				this.YVV = CVV.Create(1, 0);

				if (bProcessTargetDB)
				{
					this.hETDB = CEDB.Load(this.sTargetDB);
					this.hTDB = this.hETDB.Lock();

					// X and Y are the database's current X/Y channels, not user choices.
					iXChan = this.hTDB.GetXYZChanSymb(0);
					iYChan = this.hTDB.GetXYZChanSymb(1);

					// Mask and ID channels are looked up by the names chosen in the dialog or read
					// from settings.
					iMaskChan = this.hTDB.FindChan(this.sMaskChannelName);
					iIDChan = this.hTDB.FindChan(this.sIDChannelName);

					// The mask buffer's type follows the channel's type, matching the three cases
					// bTargetMasked handles.
					iMaskChanType = this.hTDB.iGetChanType(iMaskChan);
					if (iMaskChanType < 0)
					{
						this.MaskVV = CVV.Create(iMaskChanType, 0); // string
					}
					else if (5 == iMaskChanType)
					{
						this.MaskVV = CVV.Create(1, 0); // real
					}
					else
					{
						this.MaskVV = CVV.Create(0, 0); // int
					}
					this.IDVV = CVV.Create(-64, 0); // string

					// Rebuilds sSelectedGroup from hGroupList as a semicolon-separated list, e.g.
					// L1, L2, L3 give "L1;L2;L3"; Run saves it as GROUP and the batch path splits
					// it back.
					this.sSelectedGroup = "";
					for (int j = 0; j < this.hGroupList.iSize(); j++)
					{
						string sGroup = "";
						this.hGroupList.GtItem(0, j, ref sGroup);
						this.sSelectedGroup += sGroup;

						if (j != this.hGroupList.iSize() - 1)
						{
							this.sSelectedGroup += ";";
						}
					}

					// Unlocked again; each later step relocks hETDB only for as long as it reads.
					this.hETDB.UnLock();
				}

				double eMinX, eMaxX, eMinY, eMaxY;
				string sSize;
				int iXYZChanSymb;
				double eWid, eHgt, bemband1, bemband2, be2att1, be2att2, sizeX2, sizeY2;
				bool bAlreadyLoaded;

				// If it is a new Map
				if (this.rbNewMap.Checked)
				{
					// Get Survey DB dimension: X, Y
					this.hESDB = CEDB.Load(this.sSurveyDB);

					// The survey database is loaded before rangedb runs, and its X/Y range is read
					// back from the XYRANGE settings group.
					iRetVal = 0;
					iRetVal = CSYS.iRunGX("rangedb");
					if (iRetVal < 0)
						CSYS.Abort("Failed to find bounds of Survey database using rangedb.gx.");

					MIN_X = CSYS.rGetReal("XYRANGE", "MIN_X");
					MAX_X = CSYS.rGetReal("XYRANGE", "MAX_X");
					MIN_Y = CSYS.rGetReal("XYRANGE", "MIN_Y");
					MAX_Y = CSYS.rGetReal("XYRANGE", "MAX_Y");

					// If the map already exists
					if (1 == CEMAP.iLoaded(sMap))
					{
						// An open copy of the map is unloaded before CMAP.Create writes the new
						// map under the same name.
						CEMAP.UnLoad(sMap);
					}

					this.hMAP = CMAP.Create(sMap, 1);

					eMinX = MIN_X;
					eMaxX = MAX_X;
					eMinY = MIN_Y;
					eMaxY = MAX_Y;

					// Mapset gets the data range padded by a tenth of the width and height on each
					// side; e.g. X from 1000 to 2000 is 1000 wide and gives a view from 900 to
					// 2100.
					eWid = eMaxX - eMinX;
					eHgt = eMaxY - eMinY;

					sizeX2 = UceDefs.PAPER_UCE_XSIZE;
					sizeY2 = UceDefs.PAPER_UCE_YSIZE;

					bemband1 = 10.0;
					bemband2 = 10.0;
					be2att1 = 10.0;
					be2att2 = 10.0;

					// lg is a fifth of the paper width and is added to one of the margins passed
					// to Mapset; sSize and every margin are divided by ten.
					var lg = sizeX2 * 0.2;

					sSize = Convert.ToString(sizeX2 / 10.0) + "," + Convert.ToString(sizeY2 / 10.0);

					CMVU.Mapset(this.hMAP, "*Base", "*Data", eMinX - eWid / 10.0, eMaxX + eWid / 10.0, eMinY - eHgt / 10.0, eMaxY + eHgt / 10.0, sSize, 0, 1, -1E32, -1E32, bemband1 / 10.0, (lg + be2att1) / 10.0, be2att2 / 10.0, bemband2 / 10.0, 0.0);
					// The created map is disposed before it is loaded again for editing with
					// CEMAP.Load.
					this.hMAP.Dispose();

					this.hEMAP = CEMAP.Load(this.sMap);
					// The padded extents are stored as MIN_X2 to MAX_Y2 before ucedatamap and
					// ucebasemap run.
					CSYS.SetReal("XYRANGE", "MIN_X2", eMinX - eWid / 10.0);
					CSYS.SetReal("XYRANGE", "MAX_X2", eMaxX + eWid / 10.0);
					CSYS.SetReal("XYRANGE", "MIN_Y2", eMinY - eHgt / 10.0);
					CSYS.SetReal("XYRANGE", "MAX_Y2", eMaxY + eHgt / 10.0);

					// draw basemap decorations
					iRetVal = 0;
					iRetVal = CSYS.iRunGX("ucedatamap");
					if (iRetVal < 0)
						CSYS.Abort("Failed to draw datamap using ucedatamap.gx."); ;

					// SetBasemapIndex and TITLE2TXT are set before ucebasemap runs; a negative
					// return from any of these GX runs stops the run.
					uceutils.SetBasemapIndex(this.sSurveyDB);
					CSYS.SetString("UCEMAP", "TITLE2TXT", "Target Windows");
					iRetVal = 0;
					iRetVal = CSYS.iRunGX("ucebasemap");
					if (iRetVal < 0)
						CSYS.Abort("Failed to draw basemap using ucebasemap.gx."); ;

					// Set Data view IPJ from XYZ channel name of Survey database.
					this.hSDB = this.hESDB.Lock();

					// With no X channel (-1) in the survey database, the Data view's projection is
					// left as it is.
					iXYZChanSymb = this.hSDB.GetXYZChanSymb(0);
					if (-1 != iXYZChanSymb)
					{
						this.hIPJ = CIPJ.Create();
						this.hSDB.GetIPJ(iXYZChanSymb, this.hIPJ);

						bAlreadyLoaded = false;
						// Remembers whether the map was already open so it is unloaded afterwards
						// only if this code opened it.
						if (1 == CEMAP.iLoaded(this.sMap)) // if Map Already open?
						{
							bAlreadyLoaded = true;
						}

						this.hEMAP = CEMAP.Load(sMap);
						this.hMAP = this.hEMAP.Lock();
						this.hDataView = CMVIEW.Create(this.hMAP, sDataViewName, 2);

						this.hDataView.SetIPJ(this.hIPJ);

						this.hDataView.Dispose();
						this.hIPJ.Dispose();

						this.hEMAP.UnLock();

						if (!bAlreadyLoaded)
						{
							CEMAP.UnLoad(this.sMap);
						}
					}

					// The survey database is unlocked and loaded again for the grid step.
					this.hESDB.UnLock();

					// Use rangrid.gx to create an image of the selected channel.
					this.hESDB = CEDB.Load(sSurveyDB);
					// Any earlier temp grid is deleted so rangrid writes a new one.
					if (File.Exists(sTempGridFile))
					{
						File.Delete(sTempGridFile);
					}
					// rangrid grids the chosen display channel into the temp file with CS set to
					// 0.25; GX runs from here on are non-interactive.
					CSYS.SetString("RANGRID", "CHAN", this.sChannel);
					CSYS.SetString("RANGRID", "GRID", sTempGridFile);
					CSYS.SetReal("RANGRID", "CS", 0.25);

					CSYS.SetInteractive(0);

					iRetVal = 0;
					iRetVal = CSYS.iRunGX("rangrid");
					if (iRetVal < 0)
						CSYS.Abort("Failed to create a grid using rangrid.gx."); ;

					// Use gridimg1.gx to put the image on a map.
					CSYS.SetInt("GRIDIMG1", "NEW", 0);
					CSYS.SetString("GRIDIMG1", "GRID", sTempGridFile);
					CSYS.SetString("GRIDIMG1", "COLOR", "colour.tbl");

					iRetVal = 0;
					iRetVal = CSYS.iRunGX("gridimg1");
					if (iRetVal < 0)
						CSYS.Abort("Failed to put grid on map using gridimg1.gx."); ;
				}

				// Existing Map
				this.hEMAP = CEMAP.Load(this.sMap);
				this.hMAP = this.hEMAP.Lock();

				// Both map options meet here: the Data view's extent replaces the survey bounds in
				// MIN_X to MAX_Y, and every window must fit strictly inside it.
				bool bExistData = true;
				if (0 == hMAP.iExistView(sDataViewName))
				{
					bExistData = false;
				}
				if (bExistData)
				{
					// get the view extent, assume units of meters
					// Get ranges of maps and data views to be transformed.
					this.hDataView = CMVIEW.Create(this.hMAP, sDataViewName, 2);
					this.hDataView.Extent(0, 0, ref MIN_X, ref MIN_Y, ref MAX_X, ref MAX_Y);
					this.hDataView.Dispose();
				}
				// The map is unlocked before the abort, so a map without a Data view is not left
				// locked.
				this.hEMAP.UnLock();

				if (!bExistData)
					CSYS.Abort("There is no \"Data\" view in the current map.");

				// Relocked for drawing; this lock and the Data view stay open until the wrap-up at
				// the end of the try block.
				this.hMAP = this.hEMAP.Lock();

				this.hDataView = CMVIEW.Create(this.hMAP, sDataViewName, 2);

				// One polygon object is reused for every file loaded or saved.
				this.hPLY = CPLY.Create();

				string sCurrentGroup = string.Empty;
				double localMinX, localMaxX, localMinY, localMaxY;
				localMinX = localMinY = localMaxX = localMaxY = 0.0;

				this.hAllGroupsList = CLST.Create(4096);
				if (bProcessTargetDB)
				{
					this.hTDB = this.hETDB.Lock();
					this.hTDB.SymbLST(this.hAllGroupsList, 1);
					this.hETDB.UnLock();
				}

				int iSymbol;
				// Label size from the view scale; example: rScaleMM of 10 gives text size 11.5 and
				// VSpace 23, so the group label sits 23 left of and about 6.6 above the window
				// centre and the target ID 23 left of and 23 below it.
				double dbemband = 1.15 * this.hDataView.rScaleMM();
				double VSpace = 2.0 * dbemband;
				string group;
				SortedList<string, List<string>> uceCoordList, uceMaskList;
				List<string> stringList, coordList;
				int k;

				// Draw a window based on poly file.
				// this is based on number of poly files.
				if (this.rbUseFiles.Checked)
				{
					string prefix;
					string sPolyName, sPolyGroup = string.Empty, sPolyTarget = string.Empty;
					string[] arrFile;
					bool bCanUse;

					// Polygon files are expected to be named prefix_group_target.ply, the pattern
					// the new-window branch uses when saving.
					prefix = String.Format("{0}_", this.sPolyPrefix);

					uceCoordList = new SortedList<string, List<string>>();
					uceMaskList = new SortedList<string, List<string>>();

					// Read UCE Coordinate and MASK channels.
					if (bProcessTargetDB)
					{
						// For each selected group, the IDs and positions of targets to show are
						// cached by group name; a row counts when its mask text is not "0" and its
						// ID is neither empty nor "*".
						this.hTDB = this.hETDB.Lock();

						hTDB.LockSymb(iXChan, 0, -1);
						hTDB.LockSymb(iYChan, 0, -1);
						hTDB.LockSymb(iMaskChan, 0, -1);
						hTDB.LockSymb(iIDChan, 0, -1);

						for (int j = 0; j < this.hGroupList.iSize(); j++)
						{
							sCurrentGroup = "";
							this.hGroupList.GtItem(0, j, ref sCurrentGroup);
							iSymbol = this.hTDB.FindSymb(sCurrentGroup, 1);
							hTDB.LockSymb(iSymbol, 0, -1);

							hTDB.GetChanVV(iSymbol, iXChan, XVV);
							hTDB.GetChanVV(iSymbol, iYChan, YVV);
							hTDB.GetChanVV(iSymbol, iMaskChan, MaskVV);
							hTDB.GetChanVV(iSymbol, iIDChan, IDVV);

							// MaskVV is applied to IDVV before the IDs are read.
							IDVV.Mask(MaskVV);

							stringList = new List<string>();
							coordList = new List<string>();

							for (k = 0; k < IDVV.iLength(); k++)
							{
								sPolyTarget = string.Empty;
								IDVV.IGetString(k, ref sPolyTarget);

								string sMaskValue = string.Empty;
								MaskVV.IGetString(k, ref sMaskValue);

								if (!sMaskValue.Equals("0") && !string.IsNullOrEmpty(sPolyTarget) && !sPolyTarget.Equals("*"))
								{
									stringList.Add(sPolyTarget);
									// Coordinates are kept as "x|y" text at the same index as the
									// ID, e.g. "512.5|880".
									coordList.Add(string.Format("{0}|{1}", XVV.rGetReal(k), YVV.rGetReal(k)));
								}
							}

							// SortedList.Add throws on a duplicate key, so a group listed twice in
							// hGroupList raises an ArgumentException here.
							uceMaskList.Add(sCurrentGroup, stringList);
							uceCoordList.Add(sCurrentGroup, coordList);

							hTDB.UnLockSymb(iSymbol);
						}

						// All symbol locks are dropped before the database is unlocked.
						hTDB.UnLockAllSymb();

						this.hETDB.UnLock();
					}

					// Every .ply file at the top level of the directory is examined in turn.
					arrFile = Directory.GetFiles(this.sPolygonDirectory, "*.ply");
					foreach (string sFile in arrFile)
					{
						sPolyName = Path.GetFileNameWithoutExtension(sFile);

						string toCheck = prefix;
						sPolyGroup = string.Empty;
						sPolyTarget = string.Empty;
						bCanUse = false;

						// Without a target database the name supplies group and target: the target
						// follows the last underscore and the group lies between the first and
						// last. Example: Win_L100_T7 gives group L100 and target T7; Win_T7 has
						// one underscore and is skipped.
						if (!bProcessTargetDB)
						{
							if (sPolyName.StartsWith(toCheck, StringComparison.CurrentCultureIgnoreCase))
							{
								int indexLastUnderscore = sPolyName.LastIndexOf('_');
								if (indexLastUnderscore != -1)
								{
									sPolyTarget = sPolyName.Substring(indexLastUnderscore + 1);

									int indexFirstUnderscore = sPolyName.IndexOf('_');
									if (indexFirstUnderscore != -1 && (indexFirstUnderscore < indexLastUnderscore))
										sPolyGroup = sPolyName.Substring(indexFirstUnderscore + 1, indexLastUnderscore - indexFirstUnderscore - 1);

									if (!string.IsNullOrEmpty(sPolyGroup))
									{
										bCanUse = true;
									}
								}
							}
						}
						else
						{
							// With a target database, the first selected group whose prefix_group_
							// starts the name (ignoring case) wins and the rest of the name is the
							// target, e.g. Win_L100_T7_b gives target T7_b.
							toCheck = prefix;
							for (int j = 0; j < this.hGroupList.iSize(); j++)
							{
								this.hGroupList.GtItem(0, j, ref sCurrentGroup);
								toCheck = prefix + sCurrentGroup + "_";

								if (sPolyName.StartsWith(toCheck, StringComparison.CurrentCultureIgnoreCase))
								{
									sPolyTarget = sPolyName.Substring(toCheck.Length);
									sPolyGroup = sCurrentGroup;
									bCanUse = true;
									break;
								}
							}
						}

						if (bCanUse)
						{
							if (bProcessTargetDB)
							{
								// Only targets cached for that group are drawn; other files are
								// skipped.
								if (!uceMaskList[sPolyGroup].Contains(sPolyTarget))
								{
									continue;
								}
							}

							// The first polygon of the file is read into XVV and YVV, and its
							// bounding box into localMinX to localMaxY.
							this.hPLY.Clear();
							this.hPLY.LoadTable(sFile);
							this.hPLY.GetPolygon(this.XVV, this.YVV, 0);
							this.XVV.RangeDouble(ref localMinX, ref localMaxX);
							this.YVV.RangeDouble(ref localMinY, ref localMaxY);

							// if the poly file is totally inside the boundary of the data view
							if (
								localMinX > (MIN_X)
								&&
								localMaxX < (MAX_X)
								&&
								localMinY > (MIN_Y)
								&&
								localMaxY < (MAX_Y)
								)
							{
								// Only polygons lying strictly inside the Data view are drawn, so
								// one that touches the edge is skipped; each is drawn in its own
								// group named by GenGroupName.
								group = this.GenGroupName(sPolyGroup, sPolyTarget);

								// End old group and start new group.
								this.hDataView.StartGroup(group, 1); // EXCLUSIVE Group

								// Set the bounding polygon color to black.
								this.hDataView.LineColor(CMVIEW.iColor("R0B0G0"));

								// Set the text color to black.
								this.hDataView.TextColor(CMVIEW.iColor("R0B0G0"));
								this.hDataView.PolygonPLY(this.hPLY); // draw bounding polygon

								// Calculate the text size to display selected group.
								if (CMATH.rAbs(localMaxX - localMinX) < CMATH.rAbs(localMaxY - localMinY)) // if the X size is smaller than Y size, 
								{
									dWindowSize = CMATH.rAbs(localMaxX - localMinX);
								}
								else
								{
									dWindowSize = CMATH.rAbs(localMaxY - localMinY); // use the Y size of the polygon to set the text size
								}
								// The text size is the scale-based value, not one taken from the
								// polygon size.
								this.hDataView.TextSize(dbemband);

								/// Add group and target names on to each poly file.
								if (this.cbLabelWindows.Checked)
								{
									this.hDataView.Text(sPolyGroup, (localMinX + localMaxX) / 2.0 - VSpace, (localMinY + localMaxY) / 2.0 + VSpace / 3.5);
								}
								if (this.cbLabelWindowsWithTargetID.Checked)
								{
									this.hDataView.Text(sPolyTarget, (localMinX + localMaxX) / 2.0 - VSpace, (localMinY + localMaxY) / 2.0 - VSpace);
								}

								// Draw targets inside the polygon files in the data view.
								double centerX, centerY;
								// The marker goes at the target's stored position when a database
								// is used, otherwise at the polygon's bounding-box centre.
								if(bProcessTargetDB)
								{
									// IndexOf finds the first row with this ID, so when an ID
									// repeats within a group the first position is used.
									int ind = uceMaskList[sPolyGroup].IndexOf(sPolyTarget);
									string[] arrCoord = uceCoordList[sPolyGroup][ind].Split('|');
									centerX = CSTR.rScanR(arrCoord[0]);
									centerY = CSTR.rScanR(arrCoord[1]);
								}
								else
								{
									centerX = (localMinX + localMaxX) / 2.0;
									centerY = (localMinY + localMaxY) / 2.0;
								}

								// No marker is drawn when either coordinate is the not-a-number
								// value.
								if (centerX != -1E+32 && centerY != -1E+32)
								{
									this.hDataView.Ellipse(
										centerX,
										centerY,
										dbemband / 6.0, 1, 0.0);
								}
							}
						}
					}
				}
				else
				{
					// Read the target DB.
					this.hTDB = this.hETDB.Lock();
					// New windows: each unmasked target with valid X and Y gets a square of side
					// dWindowSize centred on it.
					iSymbol = -1;
					// Parsed from the text set in btnOK_Click, or read from settings in batch
					// mode.
					dWindowSize = CSTR.rScanR(sWindowSize);

					this.hTDB.LockSymb(iXChan, 0, -1);
					this.hTDB.LockSymb(iYChan, 0, -1);
					this.hTDB.LockSymb(iMaskChan, 0, -1);
					this.hTDB.LockSymb(iIDChan, 0, -1);

					// Base path for saved files, e.g. directory D:\work\_wrk\plys and prefix Win
					// give D:\work\_wrk\plys\Win_, later extended to Win_L100_T7.ply.
					string sNewPoly = Path.Combine(sPolygonDirectory, string.Format("{0}_", sPolyPrefix));
					List<string> arrIllegalNames = new List<string>();
					for (int j = 0; j < this.hGroupList.iSize(); j++)
					{
						sCurrentGroup = "";
						this.hGroupList.GtItem(0, j, ref sCurrentGroup);
						iSymbol = this.hTDB.FindSymb(sCurrentGroup, 1);
						this.hTDB.LockSymb(iSymbol, 0, -1);

						this.hTDB.GetChanVV(iSymbol, iXChan, XVV);
						this.hTDB.GetChanVV(iSymbol, iYChan, YVV);
						this.hTDB.GetChanVV(iSymbol, iMaskChan, MaskVV);
						this.hTDB.GetChanVV(iSymbol, iIDChan, IDVV);

						// The group symbol is unlocked right after reading; the channel locks stay
						// until the loop ends.
						this.hTDB.UnLockSymb(iSymbol);

						// Groups whose X and Y lengths differ are reported and skipped entirely.
						if (XVV.iLength() != YVV.iLength())
						{
							CSYS.DisplayMessage("UCEDISPLAYTARGETWINDOWS",
								"Group " + sCurrentGroup + " will be ignored. Lengths of X and Y channels do not match.");
							continue;
						}

						string sGroupPoly = sNewPoly + sCurrentGroup + "_";
						for (int i = 0; i < XVV.iLength(); i++)
						{
							// bTargetMasked decides by the mask channel type; only rows whose mask
							// is 1 are drawn.
							bMasked = bTargetMasked(iMaskChanType, MaskVV, i);

							if ((-1E+32 != XVV.rGetReal(i)) && (-1E+32 != YVV.rGetReal(i)) && (!bMasked))
							{
								string sPolyTarget = string.Empty;
								IDVV.IGetString(i, ref sPolyTarget);

								// IDs with characters not allowed in file names are collected once
								// each and skipped, even when no polygon files are saved, because
								// the ID becomes part of the file name.
								if (sPolyTarget.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
								{
									if (!arrIllegalNames.Contains(sPolyTarget))
										arrIllegalNames.Add(sPolyTarget);

									continue;
								}

								// Example: window size 50 at target (1000, 2000) gives a square
								// from 975 to 1025 in X and 1975 to 2025 in Y.
								double winXStart = XVV.rGetReal(i) - dWindowSize / 2.0;
								double winYStart = YVV.rGetReal(i) - dWindowSize / 2.0;
								double winXEnd = XVV.rGetReal(i) + dWindowSize / 2.0;
								double winYEnd = YVV.rGetReal(i) + dWindowSize / 2.0;

								// if the window is totally inside the boundary of the data view
								if (winXStart > (MIN_X)
									&&
									winXEnd < (MAX_X)
									&&
									winYStart > (MIN_Y)
									&&
									winYEnd < (MAX_Y)
									)
								{
									// As in the file branch, the square must fit strictly inside
									// the Data view.
									group = this.GenGroupName(sCurrentGroup, sPolyTarget);

									// End old group and start new group.
									this.hDataView.StartGroup(group, 1);

									// Set the bounding polygon color to black.
									this.hDataView.LineColor(CMVIEW.iColor("R0B0G0"));

									// Set the text color to black.
									this.hDataView.TextColor(CMVIEW.iColor("R0B0G0"));

									// Draw a window around a target
									this.hDataView.Rectangle(
										winXStart,
										winYStart,
										winXEnd,
										winYEnd);

									// The labels use the same centre formulas as the polygon-file
									// branch.
									localMinX = winXStart;
									localMaxX = winXEnd;
									localMinY = winYStart;
									localMaxY = winYEnd;

									// Set the text size to display selected group.
									this.hDataView.TextSize(dbemband);

									/// Add group and target names on to each poly file.
									if (this.cbLabelWindows.Checked)
									{
										this.hDataView.Text(sCurrentGroup, (localMinX + localMaxX) / 2.0 - VSpace, (localMinY + localMaxY) / 2.0 + VSpace / 3.5);
									}
									if (this.cbLabelWindowsWithTargetID.Checked)
									{
										this.hDataView.Text(sPolyTarget, (localMinX + localMaxX) / 2.0 - VSpace, (localMinY + localMaxY) / 2.0 - VSpace);
									}

									// Draw the target location
									this.hDataView.Ellipse(
										XVV.rGetReal(i),
										YVV.rGetReal(i),
										dbemband / 6.0, 1, 0.0);

									// The saved polygon is the same square, with corners in the
									// order (start,start), (end,start), (end,end), (start,end).
									if (this.cbCreatePolygonFiles.Checked)
									{
										string targetPolyFile = sGroupPoly + sPolyTarget + ".ply";
										this.hPLY.Clear();

										// The four-point buffers are created and disposed for each
										// saved file.
										CVV ptsXVV = CVV.Create(1, 4);
										CVV ptsYVV = CVV.Create(1, 4);

										ptsXVV.SetReal(0, winXStart);
										ptsXVV.SetReal(1, winXEnd);
										ptsXVV.SetReal(2, winXEnd);
										ptsXVV.SetReal(3, winXStart);
										ptsYVV.SetReal(0, winYStart);
										ptsYVV.SetReal(1, winYStart);
										ptsYVV.SetReal(2, winYEnd);
										ptsYVV.SetReal(3, winYEnd);
										this.hPLY.AddPolygon(ptsXVV, ptsYVV);

										ptsXVV.Dispose();
										ptsYVV.Dispose();

										// Save Poly File
										this.hPLY.SaveTable(targetPolyFile);
									}
								}
							}
						}
					}

					// Channel locks taken before the group loop are released here.
					this.hTDB.UnLockSymb(iXChan);
					this.hTDB.UnLockSymb(iYChan);
					this.hTDB.UnLockSymb(iMaskChan);
					this.hTDB.UnLockSymb(iIDChan);

					this.hETDB.UnLock();

					// Skipped IDs are listed as [id] entries, and Substring drops the last comma,
					// e.g. "[A],[B]," becomes "[A],[B]".
					if (arrIllegalNames.Count > 0)
					{
						StringBuilder arrBadNames = new StringBuilder();
						for (int i = 0; i < arrIllegalNames.Count; i++)
						{
							arrBadNames.AppendFormat("[{0}],", arrIllegalNames[i]);
						}

						CSYS.DisplayMessage("UCEDISPLAYTARGETWINDOWS", string.Format("The following targets were skipped due to having illegal characters (\\/:*?\"<>|) in their IDs:\n{0}\n\nRemove the characters and run the GX again.", arrBadNames.ToString().Substring(0, arrBadNames.Length - 1)));
					}
				}

				// wrap up        
				this.hDataView.Dispose();
				// Changes are committed while the map is still locked, then the lock is released.
				this.hMAP.Commit();
                this.hEMAP.UnLock();

                // The directory, prefix, map and label choices are also written under the
                // UCEREDEFINETARGETWINDOW group.
                CSYS.SetString("UCEREDEFINETARGETWINDOW", "DIRECTORY", this.sPolygonDirectory);
                CSYS.SetString("UCEREDEFINETARGETWINDOW", "POLYGONPREFIX", this.sPolyPrefix);
                CSYS.SetString("UCEREDEFINETARGETWINDOW", "MAP", this.sMap);
                CSYS.SetString("UCEREDEFINETARGETWINDOW", "GROUPLABEL", this.cbLabelWindows.Checked ? "1" : "0");
                CSYS.SetString("UCEREDEFINETARGETWINDOW", "TARGETIDLABEL", this.cbLabelWindowsWithTargetID.Checked ? "1" : "0");

                // Stops the timer started in Run, so AddToReport can write the times into the QC
                // report.
                CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);
                AddToReport();
			}
			finally
			{
				// Cleanup runs on every exit path; the map and the target database are unlocked
				// only if still locked.
				if (this.hEMAP != null)
				{
					if (this.hEMAP.iIsLocked() == 1)
						this.hEMAP.UnLock();
				}
                if (this.hDataView != null)
					this.hDataView.Dispose();
                if (this.hPLY != null)
					this.hPLY.Dispose();
                // The lock state is checked because hTDB stays set after each unlock inside
                // Execute.
                if (this.hTDB != null)
                    if (this.hETDB.iIsLocked() == 1)
					{
						this.hETDB.UnLock();
						this.hTDB = null;
					}
                if (this.XVV != null)
					this.XVV.Dispose();
                if (this.YVV != null)
					this.YVV.Dispose();
                if (this.MaskVV != null)
					this.MaskVV.Dispose();
                if (this.IDVV != null)
                    this.IDVV.Dispose();
                if (this.hIPJ != null)
					this.hIPJ.Dispose();
                if (this.hAllGroupsList != null)
                    this.hAllGroupsList.Dispose();
			}
		}

		/// <summary>
		/// Refills the mask and ID channel lists for the new path; the ID channel becomes required
		/// once the box holds any text.
		/// </summary>
		private void tbTargetDB_TextChanged(object sender, EventArgs e)
		{
			try
			{
				FillTargetChannelsLists();

                string strText = string.Empty;
                tbTargetDB.GetText(ref strText);
                cmbIDChannel.Required = string.IsNullOrEmpty(strText) ? false : true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "UCEDISPLAYTARGETWINDOWS", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Refills the display channel list from the newly entered survey database.
		/// </summary>
		private void tbSurveyDB_TextChanged(object sender, EventArgs e)
		{
			try
			{
				FillChannelsList();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "UCEDISPLAYTARGETWINDOWS", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wired to both window-source buttons, and it reads only rbSpecify, so either event gives
		/// the same result.
		/// </summary>
		private void rbSpecify_CheckedChanged(object sender, EventArgs e)
		{
            bool isNew = rbSpecify.Checked;
            this.tbWindowSize.Enabled = isNew;
            this.tbWindowSize.Required = isNew;

            this.cbCreatePolygonFiles.Enabled = isNew;

            // New windows need target positions, so the target database and ID channel become
            // required; for existing files the ID channel is required only when a target database
            // is named.
            tbTargetDB.Required = isNew;

            string strText = string.Empty;
            tbTargetDB.GetText(ref strText);
            cmbIDChannel.Required = isNew ? true : string.IsNullOrEmpty(strText) ? false : true;
		}

		/// <summary>
		/// Wired to both map buttons: a new map needs a survey database, a display channel and a
		/// map name that does not exist yet, while an existing map needs a map file that exists.
		/// </summary>
		private void rbNewMap_CheckedChanged(object sender, EventArgs e)
		{
            bool isNew = rbNewMap.Checked;
            this.tbSurveyDB.Enabled = isNew;
            this.tbSurveyDB.Required = isNew;

            this.cmbChannel.Enabled = isNew;
            this.cmbChannel.Required = isNew;

            tbMap.FileMustExist = isNew ? FileMustExistEnum.MustNotExist : FileMustExistEnum.MustExist;
            tbMap.FileOpenSave = isNew ? FileOpenSaveEnum.Save : FileOpenSaveEnum.OpenMust;
		}

		/// <summary>
		/// Refills the prefix list from the files in the new directory, passing along the saved
		/// POLYGONPREFIX.
		/// </summary>
		private void tbDirectory_TextChanged(object sender, EventArgs e)
		{
			try
			{
				string strPrefix = string.Empty;
				CSYS.GtString(this.ini.GroupName, "POLYGONPREFIX", ref strPrefix);
				uceutils.FillPolyPrefix(this.cmbPolyPrefix, this.tbDirectory.Value, string.Empty, strPrefix);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "UCEDISPLAYTARGETWINDOWS", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clears and rebuilds the display-channel combo; nothing is added when the path does not
		/// point to an existing file.
		/// </summary>
		private void FillChannelsList()
		{
			try
			{
				this.cmbChannel.Items.Clear();

				// Also updates sSurveyDB, which Run saves even when the dialog is cancelled.
				this.sSurveyDB = tbSurveyDB.strFilePath();

				if (File.Exists(sSurveyDB))
				{
					this.hESDB = CEDB.Load(this.sSurveyDB);
					this.hSDB = this.hESDB.Lock();

					this.hLST = CLST.Create(4096);
					this.hSDB.SymbLST(this.hLST, 2);

					this.hLST.Sort(0, 0);

					// Set the default value first.
					string sDefaultValue = string.Empty;
                    // The saved CHANNEL becomes the default only if the database still has a
                    // channel of that name.
                    CSYS.GtString(this.ini.GroupName, "CHANNEL", ref sDefaultValue);

					if(!string.IsNullOrEmpty(sDefaultValue))
					{
						if (-1 != this.hLST.iFindItem(0, sDefaultValue))
						{
							this.cmbChannel.DefaultValue = sDefaultValue;
						}
					}

					this.cmbChannel.Init(this.hLST, 0);
				}
			}
			finally
			{
                if (this.hLST != null)
					this.hLST.Dispose();
                // The survey database is unlocked on every exit, including a failure while
                // listing.
                if (this.hSDB != null)
                {
					this.hESDB.UnLock();
                    this.hSDB = null;
                }
			}
		}

		/// <summary>
		/// Same pattern for the target database, filling both the mask and ID combos from one
		/// channel list.
		/// </summary>
		private void FillTargetChannelsLists()
		{
			try
			{
				this.cmbMaskChannel.Items.Clear();
				this.cmbIDChannel.Items.Clear();

				this.sTargetDB = tbTargetDB.strFilePath();

				if (File.Exists(sTargetDB))
				{
					this.hETDB = CEDB.Load(this.sTargetDB);
					this.hTDB = this.hETDB.Lock();

					this.hLST = CLST.Create(4096);
					this.hTDB.SymbLST(this.hLST, 2);

					this.hLST.Sort(0, 0);
					// A blank first entry with value -1 lets the user leave the channel unset; an
					// unset mask channel becomes Target_Mask in btnOK_Click.
					this.hLST.InsertItem(0, "", "-1"); // add blank in front because optional

					// Set the default values first.
					string sDefaultValue = string.Empty;
                    CSYS.GtString(this.ini.GroupName, "MASKCHANNEL", ref sDefaultValue);

					if (!string.IsNullOrEmpty(sDefaultValue))
					{
						if (-1 != this.hLST.iFindItem(0, sDefaultValue))
						{
							this.cmbMaskChannel.DefaultValue = sDefaultValue;
						}
					}

					// Each combo is initialised from the same list after its default is set.
					this.cmbMaskChannel.Init(this.hLST, 0);

					sDefaultValue = string.Empty;
                    CSYS.GtString(this.ini.GroupName, "IDCHANNEL", ref sDefaultValue);

					if (!string.IsNullOrEmpty(sDefaultValue))
					{
						if (-1 != this.hLST.iFindItem(0, sDefaultValue))
						{
							this.cmbIDChannel.DefaultValue = sDefaultValue;
						}
					}

					this.cmbIDChannel.Init(this.hLST, 0);
				}
			}
			finally
			{
                if (this.hTDB != null)
                {
					this.hETDB.UnLock();
                    this.hTDB = null;
                }
                if (this.hLST != null)
					this.hLST.Dispose();
			}
		}

		/// <summary>
		/// Requires hTDB locked and hGroupList filled. Returns at once if the mask channel exists;
		/// otherwise it creates the channel and, for each listed group, writes one "1" per row of
		/// the X channel.
		/// </summary>
		private void CreateMaskChannel()
		{
			try
			{
                if (this.hTDB.FindChan(this.sMaskChannelName) != -1)
				{
					return;
				}

				this.MaskVV = CVV.Create(-10, 0); // string

				this.hTDB.CreateSymb(this.sMaskChannelName, 2, 0, -10);

				int iMaskChan = this.hTDB.FindChan(this.sMaskChannelName);

				this.hTDB.LockSymb(iMaskChan, 1, -1);

				this.XVV = CVV.Create(1, 0);
				for (int j = 0; j < this.hGroupList.iSize(); j++)
				{
					string sGroup = "";
					this.hGroupList.GtItem(0, j, ref sGroup);
					int iSymbol = this.hTDB.FindSymb(sGroup, 1);
					this.hTDB.LockSymb(iSymbol, 0, -1);
					int iXYZChanSymb0 = this.hTDB.GetXYZChanSymb(0);
					this.hTDB.LockSymb(iXYZChanSymb0, 0, -1);
					this.hTDB.GetChanVV(iSymbol, iXYZChanSymb0, this.XVV);
					this.hTDB.UnLockSymb(iXYZChanSymb0);
					// Example: a group with 250 X values gets 250 mask entries of "1", which
					// bTargetMasked treats as unmasked for string channels.
					this.MaskVV.SetLen(this.XVV.iLength());
					this.MaskVV.FillString("1");
					this.hTDB.PutChanVV(iSymbol, iMaskChan, this.MaskVV);
					this.hTDB.UnLockSymb(iSymbol);
				}
				this.hTDB.UnLockSymb(iMaskChan);
			}
			finally
			{
                // The buffers are disposed but the fields keep their references; Execute creates
                // XVV again before use.
                if (this.XVV != null)
					this.XVV.Dispose();
                if (this.MaskVV != null)
					this.MaskVV.Dispose();
			}
        }

        /// <summary>
        /// Adds the run's parameters to the QC report, but only when the UCESETUP QCREPORT setting
        /// is non-zero.
        /// </summary>
        private void AddToReport()
        {
            int iGenerateQCReport = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (iGenerateQCReport == 0)
                return;
            CWA qcReport = null;
            try
            {
                uceutils.QCReportOpen(ReportTypeEnum.Process, ref qcReport);
                uceutils.QCReportHeader(qcReport, this.rStartTime, this.rElapsedTime, "Parameter Determination");
                uceutils.QCReportGXInfo(qcReport, "Target Analysis/Display Target Windows", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucedisplaytargetwindows;Run)", 1);
                uceutils.QCReportContent(qcReport, this.lblTargetDB.Text, this.sTargetDB, 2);
                uceutils.QCReportContent(qcReport, this.lblMaskChannel.Text, this.sMaskChannelName, 2);
                uceutils.QCReportContent(qcReport, this.lblIDChannel.Text, this.sIDChannelName, 2);
                uceutils.QCReportContent(qcReport, "Create new map", rbNewMap.Checked ? "Yes" : "No", 2);
                uceutils.QCReportContent(qcReport, this.lblMap.Text, this.sMap, 2);
                // Survey database and channel rows appear only for a new map, and the window size
                // only for new windows.
                if (rbNewMap.Checked)
                {
                    uceutils.QCReportContent(qcReport, this.lblSurveyDB.Text, this.sSurveyDB, 2);
                    uceutils.QCReportContent(qcReport, this.lblChannel.Text, this.sChannel, 2);
                }
                uceutils.QCReportContent(qcReport, "Create new polygon", rbSpecify.Checked ? "Yes" : "No", 2);
                if (rbSpecify.Checked)
                {
                    uceutils.QCReportContent(qcReport, this.lblWindowSize.Text, this.sWindowSize, 2);
                }
                uceutils.QCReportContent(qcReport, cbLabelWindows.SnapControl.Text, cbLabelWindows.Checked ? "Yes" : "No", 2);
                uceutils.QCReportContent(qcReport, cbLabelWindowsWithTargetID.SnapControl.Text, cbLabelWindowsWithTargetID.Checked ? "Yes" : "No", 2);
                uceutils.QCReportContent(qcReport, cbCreatePolygonFiles.SnapControl.Text, cbCreatePolygonFiles.Checked ? "Yes" : "No", 2);

                qcReport.NewLine();
                qcReport.NewLine();
            }
            catch (Exception exc)
            {
                // Report errors are passed on through CSYS.Abort, and the report is closed in any
                // case.
                CSYS.Abort(exc.Message);
            }
            finally
            {
                uceutils.QCReportClose(qcReport);
            }
        }

        /// <summary>
        /// Returns true when row iIndex is masked, judged by the mask channel type: negative types
        /// are read as text and only "1" is unmasked; type 5 is read as a real and only 1.0 is
        /// unmasked; others are read as integers and only 1 is unmasked. Example: "0", "" or 2 all
        /// mean masked.
        /// </summary>
        private bool bTargetMasked(int iMaskChanType, GeoEngine.Core.GXNet.CVV MaskVV, int iIndex)
        {
            bool bMasked = false;

            // string
            if (iMaskChanType < 0)
            {
                string strGroup = "";
                MaskVV.IGetString(iIndex, ref strGroup);
                if (!(strGroup.Equals("1")))
                {
                    bMasked = true;
                }
            }
            // real
            else if (5 == iMaskChanType)
            {
                if (1.0 != MaskVV.rGetReal(iIndex))
                {
                    bMasked = true;
                }
            }
            else
            {
                if (1 != MaskVV.iGetInt(iIndex))
                {
                    bMasked = true;
                }
            }

            return bMasked;
        }

        /// <summary>
        /// Builds a map group name from the Tgt prefix, the group and the target through
        /// CSTR.IGenGroupName; each window is drawn in the group returned.
        /// </summary>
        private string GenGroupName(string sGroup, string sTarget)
        {
            string sGroupName = string.Empty;

            GeoEngine.Core.GXNet.CSTR.IGenGroupName(sMapGroupPrefixForTarget, sGroup, sTarget, ref sGroupName);

            return sGroupName;
        }
	}
}
