/*
 * Shows a dialog for a target database and group, a map and its dipole group, a grid and display
 * options, then lets the user move dipole poles and inflection points on the map. Run shows the
 * dialog and, on OK, calls Execute, which backs up eight channels, reads them into working VVs and
 * loops over map clicks. A click picks a target row, each drawn line moves one of that row's three
 * points, Done writes the VVs back and Esc restores a snapshot. ResetInflectionPoint keeps the
 * inflection point on the pole segment using grid values, and DrawPeakPairs redraws the map. The
 * helpers share handle fields that Execute opens first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;
using Ixritra.UXO.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// User Control Class: ucemovedipoles class.
    /// </summary>
    public class ucemovedipoles : BaseForm
    {
        protected CGXNETCore m_hGxNet = null;
        /// <summary>
        /// Database handle shared by FillGdbGroupsComboBox, which opens and disposes it, and
        /// Execute, which reassigns it from hEDB.Lock() and uses it for every channel read, write,
        /// lock and protection change.
        /// </summary>
        protected CDB hDB = null;
        /// <summary>
        /// Loaded target database; Execute locks it to obtain hDB and unlocks it only after the
        /// edit loop has ended.
        /// </summary>
        protected CEDB hEDB = null;
        /// <summary>
        /// List reused by both combo-box fillers, each creating it with 4096 and disposing it in
        /// its own finally block.
        /// </summary>
        protected CLST hLST = null;
        /// <summary>
        /// Loaded map; every drawing step locks it to get hMAP, builds a view, then unlocks and
        /// redraws, so it stays loaded for the whole Execute call.
        /// </summary>
        protected CEMAP hEMAP = null;
        protected CMAP hMAP = null;
        /// <summary>
        /// View named "Data", recreated after each lock of hEMAP and disposed before the matching
        /// unlock; DrawPeakPairs also reassigns this field.
        /// </summary>
        protected CMVIEW hDataView = null;
        /// <summary>
        /// Grid image opened in Execute; rGetZ on it supplies the Z of a moved pole, the values
        /// tested in the inflection search and the profile samples.
        /// </summary>
        protected CIMG hIMG = null;
        protected CIPJ hIPJ = null;

        /// <summary>
        /// Working copies of the inflection point X/Y channels for the selected group; edits change
        /// only these VVs until a Done click writes them to the database.
        /// </summary>
        protected CVV hXVV = null;
        protected CVV hYVV = null;

        /// <summary>
        /// Working copies of the six pole channels, indexed by the same row numbers as hXVV and
        /// hYVV; a pole's Z is refreshed from the grid whenever that pole moves.
        /// </summary>
        protected CVV hXPositivePeakVV = null;
        protected CVV hXNegativePeakVV = null;
        protected CVV hYPositivePeakVV = null;
        protected CVV hYNegativePeakVV = null;
        protected CVV hZPositivePeakVV = null;
        protected CVV hZNegativePeakVV = null;
        /// <summary>
        /// Target_ID values; its VV type follows the channel type checked in Execute.
        /// </summary>
        protected CVV hTargetIDVV = null;
        /// <summary>
        /// Sample buffers for the profile drawn along the selected target's line;
        /// DrawTargetLineAndProfile resizes them on every call.
        /// </summary>
        protected CVV hXProfVV = null;
        protected CVV hYProfVV = null;
        protected CVV hZProfVV = null;

        /// <summary>
        /// Snapshots of the eight working VVs taken when a target is picked; Esc in the inner loop
        /// copies them back, so every edit made to that target is discarded.
        /// </summary>
        protected CVV hTempXVV = null;
        protected CVV hTempYVV = null;
        protected CVV hTempXPositivePeakVV = null;
        protected CVV hTempXNegativePeakVV = null;
        protected CVV hTempYPositivePeakVV = null;
        protected CVV hTempYNegativePeakVV = null;
        protected CVV hTempZPositivePeakVV = null;
        protected CVV hTempZNegativePeakVV = null;

        /// <summary>
        /// Row count of hXVV; each snapshot VV is pre-sized to it before the first copy.
        /// </summary>
        protected int m_iVVLen;
        /// <summary>
        /// Grid properties filled by CIMU.GridStat; of these, m_dXE sets the step length in
        /// ResetInflectionPoint and DrawTargetLineAndProfile.
        /// </summary>
        protected int m_iEType;
        protected int m_iXE;
        protected int m_iYE;
        /// <summary>
        /// Redraw flag captured in InitializeForm; the color rescale checkbox changes the live flag
        /// and Dispose puts this value back.
        /// </summary>
        protected int m_iColorRescaleFlag;

        /// <summary>
        /// Timer values filled by CSYS.iGetTimer at the start and end of Execute and passed to the
        /// QC report header.
        /// </summary>
        protected double m_rStartTime;
        protected double m_rElapsedTime;
        protected double m_dXE;
        protected double m_dYE;
        /// <summary>
        /// Grid Z statistics from CIMU.GridStatExt; m_rMean is passed on to the profile plot.
        /// </summary>
        protected double m_rMinZ;
        protected double m_rMaxZ;
        protected double m_rMean;
        protected double m_rMinX;
        protected double m_rMinY;

        private System.ComponentModel.IContainer components;
        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private LabelControl m_lblDatabase;
        private FileEditControl m_fedDatabase;
        private LabelControl m_lblDatabaseGroup;
        private ComboBoxControl m_cmbDatabaseGroup;
        private FileEditControl m_fedMap;
        private LabelControl m_lblMap;
        private ComboBoxControl m_cmbDipoleGroup;
        private LabelControl m_lblDipoleGroup;
        private FileEditControl m_fedGrid;
        private LabelControl m_lblGrid;
        private CheckBoxControl m_chbColorRescale;
        private CheckBoxControl m_chbShowProfile;
        private CheckBoxControl m_chbFreezeSize;
        private EditRealControl m_txtFreezeSize;
        /// <summary>
        /// Binds each dialog control to a key in the UCEMOVEDIPOLES INI group; InitializeForm seeds
        /// some of these keys and the OK handler writes the controls back to disk.
        /// </summary>
        private INI ini;

        /// <summary>
        /// Values read from the dialog at the start of Execute; m_sDipoleLineGroup is always the
        /// dipole group name plus "_Line", the group DrawPeakPairs draws the connecting lines into.
        /// </summary>
        protected string m_sTargetDB = "";
        protected string m_sMap = "";
        protected string m_sGrid = "";
        protected string m_sTargetGroup = "";
        protected string m_sDipoleGroup = "";
        protected string m_sDipoleLineGroup = "";

        /// <summary>
        /// Text of the freeze size as entered, or "None" whenever m_rFreezeSize holds -1e32.
        /// </summary>
        protected string m_sFreezeSize = "";

        /// <summary>
        /// Channel names looked up in the target database; BackupChannels replaces m_sXCh and
        /// m_sYCh with the database's current X and Y channel names, while the other names must
        /// exist exactly as written or Execute aborts.
        /// </summary>
        protected string m_sXCh = "X";
        protected string m_sYCh = "Y";
        protected string m_sTargetIDCh = "Target_ID";
        protected string m_sXPositivePeakCh = "X_Positive_Peak";
        protected string m_sXNegativePeakCh = "X_Negative_Peak";
        protected string m_sYPositivePeakCh = "Y_Positive_Peak";
        protected string m_sYNegativePeakCh = "Y_Negative_Peak";
        protected string m_sZPositivePeakCh = "Z_Positive_Peak";
        protected string m_sZNegativePeakCh = "Z_Negative_Peak";
        protected string m_sZGridPeakCh = "Grid_value";

        /// <summary>
        /// Map groups for temporary graphics: the profile group is deleted after each target and
        /// again in Execute's finally block, the line group only in that finally block.
        /// </summary>
        protected string m_sTempProfileGroup = "TempProfileGroup";
        protected string m_sTempMovLineGroup = "TempMovLineGroup";

        /// <summary>
        /// Indices of the dipole and dipole line groups in the Data view, looked up by name in
        /// Execute and used for every freeze-scale call.
        /// </summary>
        protected int m_iDipoleGroup = -1;
        protected int m_iDipoleLineGroup = -1;

        /// <summary>
        /// Freeze scale applied to both dipole groups; -1e32 is the value used whenever freezing is
        /// off, and the drawing methods only apply it when the checkbox is ticked and the value is
        /// above zero.
        /// </summary>
        protected double m_rFreezeSize = -1e32;

        #region  Windows Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Boolean, true if Manage resources are to be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Reset the redraw flag if changed by the user.
            int iVar = 0;
            CUSACE.GetRedrawFlag(ref iVar);
            // The color rescale checkbox changes the redraw flag as soon as it is toggled, so
            // closing the form puts back the value saved in InitializeForm; the flag is written
            // only when it actually differs.
            if (m_iColorRescaleFlag != iVar)
            {
                CUSACE.SetRedrawFlag(m_iColorRescaleFlag);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region  Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ucemovedipoles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ucemovedipoles constructor.
        /// </summary>
        public ucemovedipoles(int iGeo)
            : base(iGeo)
        {
            // Same as the default constructor, except that iGeo is passed on to the BaseForm
            // constructor.
            InitializeComponent();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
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
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.m_lblDatabase = new Ixritra.GX.Controls.LabelControl();
            this.m_fedDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.m_lblDatabaseGroup = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbDatabaseGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_fedMap = new Ixritra.GX.Controls.FileEditControl();
            this.m_lblMap = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbDipoleGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lblDipoleGroup = new Ixritra.GX.Controls.LabelControl();
            this.m_fedGrid = new Ixritra.GX.Controls.FileEditControl();
            this.m_lblGrid = new Ixritra.GX.Controls.LabelControl();
            this.m_chbColorRescale = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_chbShowProfile = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_chbFreezeSize = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_txtFreezeSize = new Ixritra.GX.Controls.EditRealControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 234);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(317, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(143, 12);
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
            this.m_btnCancel.Location = new System.Drawing.Point(222, 12);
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
            // m_lblDatabase
            // 
            this.m_lblDatabase.BuddyControl = this.m_fedDatabase;
            this.m_lblDatabase.Location = new System.Drawing.Point(14, 17);
            this.m_lblDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDatabase.Name = "m_lblDatabase";
            this.m_lblDatabase.Size = new System.Drawing.Size(91, 13);
            this.m_lblDatabase.TabIndex = 13;
            this.m_lblDatabase.Text = "Target database:";
            // 
            // m_fedDatabase
            // 
            this.m_fedDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedDatabase.ErrorProviderBuddy = null;
            this.m_fedDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Database};
            this.m_fedDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedDatabase.Location = new System.Drawing.Point(119, 14);
            this.m_fedDatabase.Name = "m_fedDatabase";
            this.m_fedDatabase.Size = new System.Drawing.Size(180, 21);
            this.m_fedDatabase.TabIndex = 0;
            this.m_fedDatabase.TextChanged += new System.EventHandler(this.m_fedDatabase_TextChanged);
            // 
            // m_lblDatabaseGroup
            // 
            this.m_lblDatabaseGroup.BuddyControl = this.m_cmbDatabaseGroup;
            this.m_lblDatabaseGroup.Location = new System.Drawing.Point(14, 42);
            this.m_lblDatabaseGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDatabaseGroup.Name = "m_lblDatabaseGroup";
            this.m_lblDatabaseGroup.Size = new System.Drawing.Size(69, 13);
            this.m_lblDatabaseGroup.TabIndex = 16;
            this.m_lblDatabaseGroup.Text = "Group name:";
            // 
            // m_cmbDatabaseGroup
            // 
            this.m_cmbDatabaseGroup.DataSource = null;
            this.m_cmbDatabaseGroup.DefaultValue = "";
            this.m_cmbDatabaseGroup.ErrorProviderBuddy = null;
            this.m_cmbDatabaseGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbDatabaseGroup.Force = true;
            this.m_cmbDatabaseGroup.Location = new System.Drawing.Point(119, 39);
            this.m_cmbDatabaseGroup.Name = "m_cmbDatabaseGroup";
            this.m_cmbDatabaseGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbDatabaseGroup.Required = true;
            this.m_cmbDatabaseGroup.Size = new System.Drawing.Size(180, 21);
            this.m_cmbDatabaseGroup.TabIndex = 1;
            // 
            // m_fedMap
            // 
            this.m_fedMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedMap.ErrorProviderBuddy = null;
            this.m_fedMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Map};
            this.m_fedMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedMap.Location = new System.Drawing.Point(119, 64);
            this.m_fedMap.Name = "m_fedMap";
            this.m_fedMap.Size = new System.Drawing.Size(180, 21);
            this.m_fedMap.TabIndex = 2;
            this.m_fedMap.TextChanged += new System.EventHandler(this.m_fedMap_TextChanged);
            // 
            // m_lblMap
            // 
            this.m_lblMap.BuddyControl = this.m_fedMap;
            this.m_lblMap.Location = new System.Drawing.Point(14, 67);
            this.m_lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblMap.Name = "m_lblMap";
            this.m_lblMap.Size = new System.Drawing.Size(60, 13);
            this.m_lblMap.TabIndex = 20;
            this.m_lblMap.Text = "Map name:";
            // 
            // m_cmbDipoleGroup
            // 
            this.m_cmbDipoleGroup.DataSource = null;
            this.m_cmbDipoleGroup.DefaultValue = "";
            this.m_cmbDipoleGroup.ErrorProviderBuddy = null;
            this.m_cmbDipoleGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbDipoleGroup.Force = true;
            this.m_cmbDipoleGroup.Location = new System.Drawing.Point(119, 89);
            this.m_cmbDipoleGroup.Name = "m_cmbDipoleGroup";
            this.m_cmbDipoleGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbDipoleGroup.Required = true;
            this.m_cmbDipoleGroup.Size = new System.Drawing.Size(180, 21);
            this.m_cmbDipoleGroup.TabIndex = 3;
            // 
            // m_lblDipoleGroup
            // 
            this.m_lblDipoleGroup.BuddyControl = this.m_cmbDipoleGroup;
            this.m_lblDipoleGroup.Location = new System.Drawing.Point(14, 92);
            this.m_lblDipoleGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDipoleGroup.Name = "m_lblDipoleGroup";
            this.m_lblDipoleGroup.Size = new System.Drawing.Size(100, 13);
            this.m_lblDipoleGroup.TabIndex = 23;
            this.m_lblDipoleGroup.Text = "Dipole group name:";
            // 
            // m_fedGrid
            // 
            this.m_fedGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedGrid.ErrorProviderBuddy = null;
            this.m_fedGrid.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Grid};
            this.m_fedGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedGrid.Location = new System.Drawing.Point(119, 114);
            this.m_fedGrid.Name = "m_fedGrid";
            this.m_fedGrid.Size = new System.Drawing.Size(180, 21);
            this.m_fedGrid.TabIndex = 4;
            // 
            // m_lblGrid
            // 
            this.m_lblGrid.BuddyControl = this.m_fedGrid;
            this.m_lblGrid.Location = new System.Drawing.Point(14, 117);
            this.m_lblGrid.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblGrid.Name = "m_lblGrid";
            this.m_lblGrid.Size = new System.Drawing.Size(59, 13);
            this.m_lblGrid.TabIndex = 26;
            this.m_lblGrid.Text = "Grid name:";
            // 
            // m_chbColorRescale
            // 
            this.m_chbColorRescale.AutoSize = true;
            this.m_chbColorRescale.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbColorRescale.ErrorProviderBuddy = null;
            this.m_chbColorRescale.Text = "Auto color rescale";
            this.m_chbColorRescale.Location = new System.Drawing.Point(119, 139);
            this.m_chbColorRescale.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbColorRescale.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbColorRescale.Name = "m_chbColorRescale";
            this.m_chbColorRescale.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbColorRescale.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbColorRescale.Size = new System.Drawing.Size(112, 17);
            this.m_chbColorRescale.TabIndex = 5;
            this.m_chbColorRescale.CheckedChanged += new System.EventHandler(this.m_chbColorRescale_CheckedChanged);
            // 
            // m_chbShowProfile
            // 
            this.m_chbShowProfile.AutoSize = true;
            this.m_chbShowProfile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbShowProfile.ErrorProviderBuddy = null;
            this.m_chbShowProfile.Text = "Show profiles";
            this.m_chbShowProfile.Location = new System.Drawing.Point(119, 160);
            this.m_chbShowProfile.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbShowProfile.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbShowProfile.Name = "m_chbShowProfile";
            this.m_chbShowProfile.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbShowProfile.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbShowProfile.Size = new System.Drawing.Size(90, 17);
            this.m_chbShowProfile.TabIndex = 6;
            // 
            // m_chbFreezeSize
            // 
            this.m_chbFreezeSize.AutoSize = true;
            this.m_chbFreezeSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbFreezeSize.ErrorProviderBuddy = null;
            this.m_chbFreezeSize.Text = "Freeze symbol size";
            this.m_chbFreezeSize.Location = new System.Drawing.Point(119, 181);
            this.m_chbFreezeSize.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbFreezeSize.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbFreezeSize.Name = "m_chbFreezeSize";
            this.m_chbFreezeSize.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbFreezeSize.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbFreezeSize.Size = new System.Drawing.Size(116, 17);
            this.m_chbFreezeSize.TabIndex = 7;
            this.m_chbFreezeSize.CheckedChanged += new System.EventHandler(this.m_chbFreezeSize_CheckedChanged);
            // 
            // m_txtFreezeSize
            // 
            this.m_txtFreezeSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtFreezeSize.ButtonImage = null;
            this.m_txtFreezeSize.DefaultValue = -1E+32D;
            this.m_txtFreezeSize.Enabled = false;
            this.m_txtFreezeSize.ErrorProviderBuddy = null;
            this.m_txtFreezeSize.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtFreezeSize.Location = new System.Drawing.Point(119, 202);
            this.m_txtFreezeSize.MaximumLength = 32767;
            this.m_txtFreezeSize.MaximumValue = -1E+32D;
            this.m_txtFreezeSize.MinimumValue = 0D;
            this.m_txtFreezeSize.MinimumValueInclusive = false;
            this.m_txtFreezeSize.Name = "m_txtFreezeSize";
            this.m_txtFreezeSize.Required = false;
            this.m_txtFreezeSize.Size = new System.Drawing.Size(180, 21);
            this.m_txtFreezeSize.TabIndex = 8;
            this.m_txtFreezeSize.Units = "";
            // 
            // ini
            // 
            this.ini.GroupName = "UCEMOVEDIPOLES";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.m_chbColorRescale;
            intParameter1.DefaultValue = 0;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "COLORRESCALEFLAG";
            intParameter2.BuddyControl = this.m_chbShowProfile;
            intParameter2.DefaultValue = 0;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "SHOWPROFILESFLAG";
            intParameter3.BuddyControl = this.m_chbFreezeSize;
            intParameter3.DefaultValue = 0;
            intParameter3.HelpDescription = "(none)";
            intParameter3.Name = "FREEZESIZEFLAG";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2,
        intParameter3};
            realParameter1.BuddyControl = this.m_txtFreezeSize;
            realParameter1.DefaultValue = -1E+32D;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "FREEZESIZE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1};
            stringParameter1.BuddyControl = this.m_fedDatabase;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "GDB";
            stringParameter2.BuddyControl = this.m_cmbDatabaseGroup;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "GDBGROUP";
            stringParameter3.BuddyControl = this.m_fedMap;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "MAP";
            stringParameter4.BuddyControl = this.m_cmbDipoleGroup;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "DIPOLEGROUP";
            stringParameter5.BuddyControl = this.m_fedGrid;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "GRID";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5};
            // 
            // ucemovedipoles
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(317, 281);
            this.Controls.Add(this.m_txtFreezeSize);
            this.Controls.Add(this.m_chbFreezeSize);
            this.Controls.Add(this.m_chbShowProfile);
            this.Controls.Add(this.m_chbColorRescale);
            this.Controls.Add(this.m_lblGrid);
            this.Controls.Add(this.m_fedGrid);
            this.Controls.Add(this.m_lblDipoleGroup);
            this.Controls.Add(this.m_cmbDipoleGroup);
            this.Controls.Add(this.m_lblMap);
            this.Controls.Add(this.m_fedMap);
            this.Controls.Add(this.m_cmbDatabaseGroup);
            this.Controls.Add(this.m_lblDatabaseGroup);
            this.Controls.Add(this.m_fedDatabase);
            this.Controls.Add(this.m_lblDatabase);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEMOVEDIPOLES_RUN";
            this.Name = "ucemovedipoles";
            this.Text = "Move Dipoles";
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region  GX Form Methods
        /// <summary>
        /// User interface initialization.
        /// </summary>
        protected override void InitializeForm()
        {
            // The base initialisation runs first; the INI keys are seeded afterwards, the redraw
            // flag always and the other keys only when they hold the values tested below.
            base.InitializeForm();

            // Save the Color Rescale Falg
            CUSACE.GetRedrawFlag(ref m_iColorRescaleFlag);
            // The live redraw flag is kept in m_iColorRescaleFlag for Dispose and also written to
            // the COLORRESCALEFLAG key.
            CSYS.SetInt(ini.GroupName, "COLORRESCALEFLAG", m_iColorRescaleFlag);

            // Save the Show Profiles check status
            int iVar1 = CSYS.iGetInt(ini.GroupName, "SHOWPROFILESFLAG");
            // A stored value of exactly -2147483647 is replaced by 0, leaving the profile checkbox
            // unticked; any other stored value is kept.
            if (iVar1 == -2147483647)
            {
                CSYS.SetInt(ini.GroupName, "SHOWPROFILESFLAG", 0);
            }

            // Save the Freeze Symbol Size
            int iVar2 = CSYS.iGetInt(ini.GroupName, "FREEZESIZEFLAG");
            // Same rule for the freeze checkbox: only -2147483647 is replaced, by 0.
            if (iVar2 == -2147483647)
            {
                CSYS.SetInt(ini.GroupName, "FREEZESIZEFLAG", 0);
            }
            double rVar = CSYS.rGetReal(ini.GroupName, "FREEZESIZE");
            // Only an exact -1e32 is replaced, by 150.0; any other stored size, including zero or
            // a negative value, is left as it is.
            if (rVar == -1e32)
            {
                CSYS.SetReal(ini.GroupName, "FREEZESIZE", 150.0);
            }
        }//InitializeForm

        /// <summary>
        /// User interface validation.
        /// </summary>
        /// <param name="strINIError">If validation fails, strINIError shows the first INI file element(s) that failed to be valid.</param>
        /// <param name="bUseErrorProvider">Boolean, if true the ErrorProvider will show validation messages (this only applied if the user is using the computer running this DLL).</param>
        /// <returns>Boolean indicating true if successful or false otherwise.</returns>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bRetVal = true;
            // Adds no checks of its own, so the result is exactly the base validation's result and
            // strINIError holds whatever the base wrote.
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bRetVal = false;
            }

            return bRetVal;
        }//bValidateDialog
        #endregion

        #region Public Methods
        /// <summary>
        /// Display link entry point (without display link).
        /// </summary>
        /// This method must be marked with the 
        /// CGXAttribute in order to run from
        /// Oasis montaj - do not remove this line.
		[CGXAttribute("")]
        public void Run()
        {
            DialogResult result = DialogResult.OK;
            try
            {
                // InitializeForm seeds the INI keys before the dialog opens; Execute depends on
                // map clicks, so a non-interactive session aborts here instead.
                InitializeForm();
                if (CSYS.iInteractive() != 0)
                {
                    // The value of "result" is "DialogResult.Cancel" if the form gets
                    // closed by the 'Close' button on the Window's control box (instead
                    // of the "Cancel" button on the form--see further below).This could
                    // happen if the user closes the form at the validation opportunity
                    // or later because of what's returned by 'ShowDialog'.
                    result = ShowDialog();
                }
                else
                {
                    CSYS.Abort("This GX runs interactive mode only.");
                }
            }
            catch (ApplicationException e)
            {
                // An ApplicationException with an empty message becomes a silent cancel, which
                // skips Execute; one with a message is reported through CSYS.Abort.
                if (e.Message.Length > 0)
                {
                    CSYS.Abort(e.Message);
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (Exception e)
            {
                // Any other exception aborts with the form's Name and the exception text in the
                // message.
                CSYS.Abort(
                    "Failure in the \""
                    + Name
                    + "\" GX.NET Form (" + e.Message
                    + ")");
            }

            //If the user didn't cancel the form and there is an exception, report
            // the exception message to GX Display Link.
            if (result == DialogResult.OK)
            {
                // Execute runs only when the dialog returned OK; an exception with an empty
                // message is swallowed here, ending the run without any message.
                try
                {
                    Execute();
                }
                catch (Exception e)
                {
                    if (e.Message.Length > 0)
                    {
                        CSYS.Abort(e.Message);
                    }
                }
            }
        }//Run

        /// <summary>
        /// The main working method.
        /// </summary>
        private void Execute()       
        {
            string strTemp = string.Empty;
            // Validation runs again, this time without the error provider, and the first failing
            // INI element becomes the abort message.
            if (!bValidateDialog(ref strTemp, false))
            {
                CSYS.Abort(strTemp);
            }

            try
            {
                // Get the starting time.
                CSYS.iGetTimer(1, ref m_rStartTime, ref m_rElapsedTime);

                // Get the dialog's items.
                m_fedDatabase.GetFilePath(ref m_sTargetDB);
                m_fedMap.GetFilePath(ref m_sMap);
                m_fedGrid.GetFilePath(ref m_sGrid);
                // The grid path is rewritten in place with what CSTR.IFileNamePart returns for
                // mode 6, and the dipole group name below with mode 0; these results are what
                // CIMG.CreateFile and the map group lookups receive.
                CSTR.IFileNamePart(m_sGrid, ref m_sGrid, 6);
                m_sTargetGroup = m_cmbDatabaseGroup.SnapControl.Text;
                m_sDipoleGroup = m_cmbDipoleGroup.SnapControl.Text;
                CSTR.IFileNamePart(m_sDipoleGroup, ref m_sDipoleGroup, 0);
                // The connecting lines sit in a second map group whose name is the dipole group
                // plus "_Line", the same name DrawPeakPairs builds.
                m_sDipoleLineGroup = m_sDipoleGroup + "_Line";

                int iETypeSel = 0;
                double rXO = 0.0, rYO = 0.0, rXSize = 0.0;
                // Only the grid geometry is kept from this call; m_dXE later sets the step length
                // of both the inflection search and the profile sampling.
                CIMU.GridStat(m_sGrid, ref m_iEType, ref m_iXE, ref m_iYE, ref m_dXE, ref m_dYE, ref iETypeSel, ref m_rMinX, ref m_rMinY, ref rXO, ref rYO, ref rXSize);
                int iEMin = 0, iEMax = 0;
                double rVar = 0.0;
                // Z statistics of the grid; of these only m_rMean is used later, as an argument to
                // the profile plot.
                CIMU.GridStatExt(m_sGrid, 0, ref iEMin, ref iEMax, ref m_rMinZ, ref m_rMaxZ, ref m_rMean, ref rVar); 

                //
                // Database operations.
                //

                // Open the input database.
                hEDB = CEDB.Load(m_sTargetDB);
                // hDB stays locked through the whole edit loop; hEDB.UnLock near the end releases
                // it.
                hDB = hEDB.Lock();

                // Find and validate the specified group.
                int iGroup = hDB.FindSymb(m_sTargetGroup, 1);
                // Every lookup that returns -1 aborts before any backup is made or any write lock
                // is taken, so a missing group or channel leaves the database as it was.
                if (iGroup == -1)
                {
                    CSYS.Abort("The TargetGroup was not found in the database.");
                }

                // Get the X channel from this database, abort if there are no X/Y channels.
                int hXSymb = hDB.GetXYZChanSymb(0);
                // The X and Y channels are the database's current X and Y channels rather than
                // fixed names.
                if (hXSymb == -1)
                {
                    CSYS.Abort("The X channel was not found in the database.");
                }

                // Get the Y channel from this database, abort if there are no X/Y channels.
                int hYSymb = hDB.GetXYZChanSymb(1);
                if (hYSymb == -1)
                {
                    CSYS.Abort("The Y channel was not found in the database.");
                }

                // The seven remaining channels are found by the fixed names held in the m_s...Ch
                // fields.
                int hTargetIDSymb = hDB.FindChan(m_sTargetIDCh);
                if (hTargetIDSymb == -1)
                {
                    CSYS.Abort("The TargetID channel was not found in the database.");
                }

                int hXPositivePeakSymb = hDB.FindChan(m_sXPositivePeakCh);
                if (hXPositivePeakSymb == -1)
                {
                    CSYS.Abort("The XPositivePeak channel was not found in the database.");
                }

                int hXNegativePeakSymb = hDB.FindChan(m_sXNegativePeakCh);
                if (hXNegativePeakSymb == -1)
                {
                    CSYS.Abort("The XNegativePeak channel was not found in the database.");
                }

                int hYPositivePeakSymb = hDB.FindChan(m_sYPositivePeakCh);
                if (hYPositivePeakSymb == -1)
                {
                    CSYS.Abort("The YPositivePeak channel was not found in the database.");
                }

                int hYNegativePeakSymb = hDB.FindChan(m_sYNegativePeakCh);
                if (hYNegativePeakSymb == -1)
                {
                    CSYS.Abort("The YNegativePeak channel was not found in the database.");
                }

                int hZPositivePeakSymb = hDB.FindChan(m_sZPositivePeakCh);
                if (hZPositivePeakSymb == -1)
                {
                    CSYS.Abort("The ZPositivePeak channel was not found in the database.");
                }

                int hZNegativePeakSymb = hDB.FindChan(m_sZNegativePeakCh);
                if (hZNegativePeakSymb == -1)
                {
                    CSYS.Abort("The ZNegativePeak channel was not found in the database.");
                }

                // Backup the X and Y channels.
                BackupChannels(hDB, iGroup);

                // Lock for writing the group and all the symbs 
                hDB.LockSymb(iGroup, 1, -1);
                // Backups are made first because BackupChannel takes and releases its own locks on
                // these channels; the write locks taken here are held until UnLockAllSymb after
                // the loop.
                hDB.LockSymb(hXSymb, 1, -1);
                hDB.LockSymb(hYSymb, 1, -1);
                hDB.LockSymb(hTargetIDSymb, 1, -1);
                hDB.LockSymb(hXPositivePeakSymb, 1, -1);
                hDB.LockSymb(hXNegativePeakSymb, 1, -1);
                hDB.LockSymb(hYPositivePeakSymb, 1, -1);
                hDB.LockSymb(hYNegativePeakSymb, 1, -1);
                hDB.LockSymb(hZPositivePeakSymb, 1, -1);
                hDB.LockSymb(hZNegativePeakSymb, 1, -1);

                // See if TargetID is a string channel or not
                int iTargetIDType = hDB.iGetChanType(hTargetIDSymb);
                // A negative channel type is passed straight to CVV.Create so Target_ID keeps its
                // own type; any other type is read into type 1, the type used for every other VV
                // here.
                if (iTargetIDType < 0)
                {
                    hTargetIDVV = CVV.Create(iTargetIDType, 0);
                }
                else
                {
                    hTargetIDVV = CVV.Create(1, 0);
                }
                // All working, snapshot and profile VVs start empty; GetChanVV and SetLen size
                // them below.
                hXVV = CVV.Create(1, 0);
                hYVV = CVV.Create(1, 0);

                hXPositivePeakVV = CVV.Create(1, 0);
                hXNegativePeakVV = CVV.Create(1, 0);
                hYPositivePeakVV = CVV.Create(1, 0);
                hYNegativePeakVV = CVV.Create(1, 0);
                hZPositivePeakVV = CVV.Create(1, 0);
                hZNegativePeakVV = CVV.Create(1, 0);
                hXProfVV = CVV.Create(1, 0);
                hYProfVV = CVV.Create(1, 0);
                hZProfVV = CVV.Create(1, 0);

                hTempXVV = CVV.Create(1, 0);
                hTempYVV = CVV.Create(1, 0);
                hTempXPositivePeakVV = CVV.Create(1, 0);
                hTempXNegativePeakVV = CVV.Create(1, 0);
                hTempYPositivePeakVV = CVV.Create(1, 0);
                hTempYNegativePeakVV = CVV.Create(1, 0);
                hTempZPositivePeakVV = CVV.Create(1, 0);
                hTempZNegativePeakVV = CVV.Create(1, 0);

                // Every channel is read for the same group, so row i of each VV describes the same
                // target and the later code indexes all of them with a single row number.
                hDB.GetChanVV(iGroup, hXSymb, hXVV);
                hDB.GetChanVV(iGroup, hYSymb, hYVV);
                hDB.GetChanVV(iGroup, hTargetIDSymb, hTargetIDVV);
                hDB.GetChanVV(iGroup, hXPositivePeakSymb, hXPositivePeakVV);
                hDB.GetChanVV(iGroup, hXNegativePeakSymb, hXNegativePeakVV);
                hDB.GetChanVV(iGroup, hYPositivePeakSymb, hYPositivePeakVV);
                hDB.GetChanVV(iGroup, hYNegativePeakSymb, hYNegativePeakVV);
                hDB.GetChanVV(iGroup, hZPositivePeakSymb, hZPositivePeakVV);
                hDB.GetChanVV(iGroup, hZNegativePeakSymb, hZNegativePeakVV);

                // Snapshot VVs are pre-sized to the X channel's row count before the first copy
                // into them.
                m_iVVLen = hXVV.iLength();
                hTempXVV.SetLen(m_iVVLen);
                hTempYVV.SetLen(m_iVVLen);
                hTempXPositivePeakVV.SetLen(m_iVVLen);
                hTempXNegativePeakVV.SetLen(m_iVVLen);
                hTempYPositivePeakVV.SetLen(m_iVVLen);
                hTempYNegativePeakVV.SetLen(m_iVVLen);
                hTempZPositivePeakVV.SetLen(m_iVVLen);
                hTempZNegativePeakVV.SetLen(m_iVVLen);

                // Back up, and then set, protection flags so that the VVs are updated 
                // by the PutChanVV call and they don't get cleared constantly, because 
                // of the X/Y ones.
                int iXProtect = hDB.iGetChanProtect(hXSymb);
                // The original protection of each of the eight written channels is kept in locals
                // so the same values can be put back after the edit loop.
                int iYProtect = hDB.iGetChanProtect(hYSymb);
                int iXPositivePeakProtect = hDB.iGetChanProtect(hXPositivePeakSymb);
                int iYPositivePeakProtect = hDB.iGetChanProtect(hYPositivePeakSymb);
                int iZPositivePeakProtect = hDB.iGetChanProtect(hZPositivePeakSymb);
                int iXNegativePeakProtect = hDB.iGetChanProtect(hXNegativePeakSymb);
                int iYNegativePeakProtect = hDB.iGetChanProtect(hYNegativePeakSymb);
                int iZNegativePeakProtect = hDB.iGetChanProtect(hZNegativePeakSymb);

                // Protection 0 on all eight channels lets PutChanVV write them on each Done click.
                hDB.SetChanProtect(hXSymb, 0);
                hDB.SetChanProtect(hYSymb, 0);
                hDB.SetChanProtect(hXPositivePeakSymb, 0);
                hDB.SetChanProtect(hYPositivePeakSymb, 0);
                hDB.SetChanProtect(hZPositivePeakSymb, 0);
                hDB.SetChanProtect(hXNegativePeakSymb, 0);
                hDB.SetChanProtect(hYNegativePeakSymb, 0);
                hDB.SetChanProtect(hZNegativePeakSymb, 0);

                //
                // Map operations.
                //

                // Create the temporary img on grid.
                hIMG = CIMG.CreateFile(-32767, m_sGrid, 0);

                // Open the map output file and try creating a data view within that map.
                hEMAP = CEMAP.Load(m_sMap);
                // The map stays loaded while its lock is released between drawing steps; this
                // first view only resolves the two group indices and applies the starting freeze
                // scale.
                hMAP = hEMAP.Lock();
                hDataView = CMVIEW.Create(hMAP, "Data", 2);
                // These indices are reused by every later freeze-scale call and are looked up
                // again only after the loop ends.
                m_iDipoleGroup = hDataView.iFindGroup(m_sDipoleGroup);
                m_iDipoleLineGroup = hDataView.iFindGroup(m_sDipoleLineGroup);

                // Set the freeze size value.
                if (m_chbFreezeSize.Checked == true)
                {
                    // With the checkbox ticked the typed text is parsed with CSTR.rScanR;
                    // otherwise the size goes back to -1e32 with the text "None".
                    m_sFreezeSize = m_txtFreezeSize.SnapControl.Text;
                    m_rFreezeSize = CSTR.rScanR(m_sFreezeSize);
                }
                else
                {
                    m_sFreezeSize = "None";
                    m_rFreezeSize = -1e32;
                }
                // Both groups get the same scale, so poles and their connecting lines keep
                // matching sizes.
                hDataView.SetGroupFreezeScale(m_iDipoleGroup, m_rFreezeSize);
                hDataView.SetGroupFreezeScale(m_iDipoleLineGroup, m_rFreezeSize); 
                // The view is disposed before the unlock, the order every drawing step in this
                // class keeps.
                hDataView.Dispose();
                hEMAP.UnLock();

                // Maximize the map window.
                hEMAP.SetWindowState(2);

                int iMouse;
                int iTarget;
                int iComparisonResult = 0;
                double rDistance1 = 0.0;
                double rDistance2 = 0.0;
                double rDistance3 = 0.0;
                double rTargetX = 0.0;
                double rTargetY = 0.0;
                double rMouseX = 0.0;
                double rMouseY = 0.0;
                double rNewX = 0.0;
                double rNewY = 0.0;
                double rNewZ = 0.0;

                // Records which kind of point was moved; each edit branch below assigns it before
                // passing it to ResetInflectionPoint.
                bool bInflectionPointMoved = false;

                // The three-step instructions are shown once, before the first click.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat("Follow the description below:");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("   Step 1: Select the target to edit by clicking on the positive or negative pole, or the connecting line. [Esc] to exit.");
                sb.AppendLine();
                sb.AppendLine("   Step 2: Select either a pole/inflection point and a new location. Right click [Done] to save, or [Esc] to abandon the changes.");
                sb.AppendLine();
                sb.AppendLine("   Step 3: Select another target to edit, or hit Esc to finish.");
                sb.AppendLine();

                CSYS.DisplayMessage("UCEMOVEDIPOLES", sb.ToString());
                // Outer loop: one pass per selected target, ended when iGetPoint returns 1.
                for (; ; )
                {
                    iMouse = hEMAP.iGetPoint("Select the target to edit. [Esc] to exit...", ref rMouseX, ref rMouseY);

                    if (iMouse == 1)
                    {
                        break;
                    }

                    // Erase current hammerhead dipole peak pairs, if any
                    this.DrawPeakPairs(-1);

                    // Store a copy of the X and Y VVs in case we choose to 
                    // cancel our planned changes.
                    hTempXVV.Copy(hXVV);
                    // Snapshots hold the state after the last Done or Esc, so a later Esc discards
                    // only the edits made to this target.
                    hTempYVV.Copy(hYVV);
                    hTempXPositivePeakVV.Copy(hXPositivePeakVV);
                    hTempXNegativePeakVV.Copy(hXNegativePeakVV);
                    hTempYPositivePeakVV.Copy(hYPositivePeakVV);
                    hTempYNegativePeakVV.Copy(hYNegativePeakVV);
                    hTempZPositivePeakVV.Copy(hZPositivePeakVV);
                    hTempZNegativePeakVV.Copy(hZNegativePeakVV);

                    // The nearest inflection point, nearest positive pole and nearest negative
                    // pole are found independently, so they may belong to different rows.
                    iComparisonResult = CVVU.iCloseXY(hXVV, hYVV, rMouseX, rMouseY);
                    int iPositivePeakResult = CVVU.iCloseXY(hXPositivePeakVV, hYPositivePeakVV, rMouseX, rMouseY);
                    int iNegativePeakResult = CVVU.iCloseXY(hXNegativePeakVV, hYNegativePeakVV, rMouseX, rMouseY);
                    // If matching target X and Y, skip the below distance and nearest pole/inflection point comparison
                    if (iComparisonResult == iPositivePeakResult && iComparisonResult == iNegativePeakResult)
                    {
                        // When all three nearest points are in the same row, that row is the
                        // target and no distances are measured.
                        iTarget = iComparisonResult;
                    }
                    else
                    {
                        // Otherwise the row whose nearest point lies strictly closest to the click
                        // wins; ties keep the inflection point row because iTarget starts there
                        // and both tests use <. Example: distances 10, 4 and 6 pick the positive
                        // pole row, while 5, 3 and 3 keep the inflection point row.
                        iComparisonResult = CVVU.iCloseXY(hXVV, hYVV, rMouseX, rMouseY);
                        if (-1 == iComparisonResult)
                        {
                            CSYS.Abort("Could not find the closest original X/Y to your selected point.");
                        }
                        rTargetX = hXVV.rGetReal(iComparisonResult);
                        rTargetY = hYVV.rGetReal(iComparisonResult);
                        rDistance1 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        iPositivePeakResult = CVVU.iCloseXY(hXPositivePeakVV, hYPositivePeakVV, rMouseX, rMouseY);
                        if (-1 == iPositivePeakResult)
                        {
                            CSYS.Abort("Could not find the closest original X/Y to your selected point.");
                        }
                        rTargetX = hXPositivePeakVV.rGetReal(iPositivePeakResult);
                        rTargetY = hYPositivePeakVV.rGetReal(iPositivePeakResult);
                        rDistance2 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        iNegativePeakResult = CVVU.iCloseXY(hXNegativePeakVV, hYNegativePeakVV, rMouseX, rMouseY);
                        if (-1 == iNegativePeakResult)
                        {
                            CSYS.Abort("Could not find the closest original X/Y to your selected point.");
                        }
                        rTargetX = hXNegativePeakVV.rGetReal(iNegativePeakResult);
                        rTargetY = hYNegativePeakVV.rGetReal(iNegativePeakResult);
                        rDistance3 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        iTarget = iComparisonResult;
                        if (rDistance2 < rDistance3 && rDistance2 < rDistance1)
                        {
                            iTarget = iPositivePeakResult;
                        }
                        if (rDistance3 < rDistance1 && rDistance3 < rDistance2)
                        {
                            iTarget = iNegativePeakResult;
                        }
                    }

                    // The target's extended line and optional profile go into the temporary
                    // profile group, with the freeze scale reapplied only for a positive size
                    // while the checkbox is ticked.
                    hMAP = hEMAP.Lock();
                    hDataView = CMVIEW.Create(hMAP, "Data", 2);
                    if (m_chbFreezeSize.Checked == true && m_rFreezeSize > 0.0)
                    {
                        hDataView.SetGroupFreezeScale(m_iDipoleGroup, m_rFreezeSize);
                        hDataView.SetGroupFreezeScale(m_iDipoleLineGroup, m_rFreezeSize);
                    }
                    
                    DrawTargetLineAndProfile(iTarget, hDataView);
                    hDataView.Dispose();
                    hEMAP.UnLock();
                    hMAP.Dispose();
                    hEMAP.Redraw();

                    // Inner loop: each drawn line edits the chosen target until Done or Esc ends
                    // it.
                    for (; ; )
                    {
                        // The line start picks which point to move and the line end is its new
                        // location; return values above 1 abandon, 1 saves, and anything else is
                        // treated as an edit.
                        iMouse = hEMAP.iGetLineEx("Select either a pole/inflection point and a new location. Right click [Done] to save, or [Esc] to abandon the changes...", ref rMouseX, ref rMouseY, ref rNewX, ref rNewY);

                        // Esc key message returns 2.
                        if (iMouse > 1)
                        {
                            // Restore the VVs to their previous state 
                            // because the user canceled the operation.
                            hXVV.Copy(hTempXVV);
                            // Restoring all eight VVs undoes every move made to this target since
                            // it was picked; nothing was written to the database in the meantime.
                            hYVV.Copy(hTempYVV);
                            hXPositivePeakVV.Copy(hTempXPositivePeakVV);
                            hXNegativePeakVV.Copy(hTempXNegativePeakVV);
                            hYPositivePeakVV.Copy(hTempYPositivePeakVV);
                            hYNegativePeakVV.Copy(hTempYNegativePeakVV);
                            hZPositivePeakVV.Copy(hTempZPositivePeakVV);
                            hZNegativePeakVV.Copy(hTempZNegativePeakVV);

                            // Erase current hammerhead dipole peak pairs, if any
                            this.DrawPeakPairs(-1);
                          
                            break;
                        }
                        // Right mouse click on Done.
                        else if (iMouse == 1)
                        {
                            // Write the new X/Y positions to the X and Y vvs.
                            hDB.PutChanVV(iGroup, hXSymb, hXVV);
                            // Only the X/Y and pole channels are written, never Target_ID; Commit
                            // saves the group right away, so a later Esc on another target cannot
                            // undo these changes.
                            hDB.PutChanVV(iGroup, hYSymb, hYVV);
                            hDB.PutChanVV(iGroup, hXPositivePeakSymb, hXPositivePeakVV);
                            hDB.PutChanVV(iGroup, hYPositivePeakSymb, hYPositivePeakVV);
                            hDB.PutChanVV(iGroup, hZPositivePeakSymb, hZPositivePeakVV);
                            hDB.PutChanVV(iGroup, hXNegativePeakSymb, hXNegativePeakVV);
                            hDB.PutChanVV(iGroup, hYNegativePeakSymb, hYNegativePeakVV);
                            hDB.PutChanVV(iGroup, hZNegativePeakSymb, hZNegativePeakVV);
                            hDB.Commit();

                            hMAP = hEMAP.Lock();
                            // The map is committed too, keeping its drawn groups in step with the
                            // database.
                            hMAP.Commit();
                            hEMAP.UnLock();

                            // Erase current hammerhead dipole peak pairs, if any
                            this.DrawPeakPairs(-1);                      

                            // Break the loop.
                            break;
                        }

                        // Compare with the peak pair of the target picked in Step 1.
                        iComparisonResult = iTarget;
                        // All three points now come from the target row rather than a fresh
                        // nearest search, so only the target picked in the outer loop can change.
                        iPositivePeakResult = iTarget;
                        iNegativePeakResult = iTarget;
                                               
                        rTargetX = hXVV.rGetReal(iComparisonResult);
                        rTargetY = hYVV.rGetReal(iComparisonResult);
                        rDistance1 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        rTargetX = hXPositivePeakVV.rGetReal(iPositivePeakResult);
                        rTargetY = hYPositivePeakVV.rGetReal(iPositivePeakResult);
                        rDistance2 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        rTargetX = hXNegativePeakVV.rGetReal(iNegativePeakResult);
                        rTargetY = hYNegativePeakVV.rGetReal(iNegativePeakResult);
                        rDistance3 = rDistance(rMouseX, rMouseY, rTargetX, rTargetY);

                        // The strictly nearest of the three points to the line start is moved; on
                        // a tie none moves, but the redraw still runs. Example: a start 1 from the
                        // positive pole, 3 from the inflection point and 5 from the negative pole
                        // moves the positive pole.
                        if (rDistance1 < rDistance2 && rDistance1 < rDistance3)
                        {
                            // The inflection point goes to the line end first;
                            // ResetInflectionPoint with true then pulls it onto the segment
                            // between the two poles.
                            bInflectionPointMoved = true;

                            // Set the new inflection point x and y value.
                            hXVV.SetReal(iComparisonResult, rNewX);
                            hYVV.SetReal(iComparisonResult, rNewY);

                            // Check if any inflection point needs to be reset.
                            this.ResetInflectionPoint(iComparisonResult, bInflectionPointMoved, hIMG);
                        }
                        if (rDistance2 < rDistance3 && rDistance2 < rDistance1)
                        {
                            bInflectionPointMoved = false;

                            // Update the peak pairs.
                            hXPositivePeakVV.SetReal(iPositivePeakResult, rNewX);
                            hYPositivePeakVV.SetReal(iPositivePeakResult, rNewY);
                            // The moved pole's Z is sampled from the grid at its new location,
                            // because ResetInflectionPoint derives its threshold from both pole Z
                            // values.
                            rNewZ = hIMG.rGetZ(rNewX, rNewY);
                            hZPositivePeakVV.SetReal(iPositivePeakResult, rNewZ);

                            // With false, ResetInflectionPoint searches the new pole segment for a
                            // fresh inflection point.
                            this.ResetInflectionPoint(iPositivePeakResult, bInflectionPointMoved, hIMG);
                        }
                        if (rDistance3 < rDistance1 && rDistance3 < rDistance2)
                        {
                            bInflectionPointMoved = false;

                            // Update the peak pairs.
                            hXNegativePeakVV.SetReal(iNegativePeakResult, rNewX);
                            hYNegativePeakVV.SetReal(iNegativePeakResult, rNewY);
                            rNewZ = hIMG.rGetZ(rNewX, rNewY);
                            hZNegativePeakVV.SetReal(iNegativePeakResult, rNewZ);

                            // Same steps for the negative pole: new X/Y, Z from the grid, then a
                            // fresh inflection search.
                            this.ResetInflectionPoint(iNegativePeakResult, bInflectionPointMoved, hIMG);
                        }
                        
                        // Redraw the dipole peak pairs and the target's profile.
                        this.DrawPeakPairs(iTarget);
                    }

                    // After Done or Esc the temporary profile group is removed before the next
                    // target is picked.
                    hMAP = hEMAP.Lock();
                    hDataView = CMVIEW.Create(hMAP, "Data", 2);
                    hDataView.DeleteGroup(m_sTempProfileGroup);
                    hDataView.Dispose();
                    hEMAP.UnLock();
                    hMAP.Dispose();
                    hEMAP.Redraw();
                }

                // Restore the protection flags     
                hDB.SetChanProtect(hXSymb, iXProtect);
                hDB.SetChanProtect(hYSymb, iYProtect);
                hDB.SetChanProtect(hXPositivePeakSymb, iXPositivePeakProtect);
                hDB.SetChanProtect(hYPositivePeakSymb, iYPositivePeakProtect);
                hDB.SetChanProtect(hZPositivePeakSymb, iZPositivePeakProtect);
                hDB.SetChanProtect(hXNegativePeakSymb, iXNegativePeakProtect);
                hDB.SetChanProtect(hYNegativePeakSymb, iYNegativePeakProtect);
                hDB.SetChanProtect(hZNegativePeakSymb, iZNegativePeakProtect);

                // Cleanup
                hDB.UnLockAllSymb();
                hIMG.Dispose(); //close the temporarily opened IMG file.
                hEDB.UnLock(); //to unlock before save for non-commited VV, it seems not allowed because of 
                               //Commit Check(BT: 8369-8371).

                hMAP = hEMAP.Lock();
                // Freezing is cleared on both dipole groups at the end whatever the checkbox said,
                // with m_rFreezeSize back at -1e32 and the text "None".
                hDataView = CMVIEW.Create(hMAP, "Data", 2);
                m_iDipoleGroup = hDataView.iFindGroup(m_sDipoleGroup);
                m_iDipoleLineGroup = hDataView.iFindGroup(m_sDipoleLineGroup);
                m_sFreezeSize = "None";
                m_rFreezeSize = -1e32;
                hDataView.SetGroupFreezeScale(m_iDipoleGroup, m_rFreezeSize);
                hDataView.SetGroupFreezeScale(m_iDipoleLineGroup, m_rFreezeSize); 
                hDataView.Dispose();
                hEMAP.UnLock();

                // Revert back to the user manual stretch. 
                hEMAP.SetWindowState(0); 

                // Save the elapsed time; display elapsed time.
                CSYS.iGetTimer(0, ref m_rStartTime, ref m_rElapsedTime);

                // If the QC report checkbox is check, append the work done to a report. 
                AddToReport();
            }
            finally
            {
                // Cleanup
                hMAP = hEMAP.Lock();
                // Runs on success and on abort alike: both temporary groups are removed from the
                // map and every VV created so far is released, the null checks skipping VVs that
                // were never created.
                hDataView = CMVIEW.Create(hMAP, "Data", 2);
                hDataView.DeleteGroup(m_sTempProfileGroup);
                hDataView.DeleteGroup(m_sTempMovLineGroup);
                hDataView.Dispose();
                hEMAP.UnLock();
                hMAP.Dispose();
                hEMAP.Redraw();

                if (hTargetIDVV != null)
                {
                    hTargetIDVV.Dispose();
                }
                if (hXVV != null)
                {
                    hXVV.Dispose();
                }
                if (hYVV != null)
                {
                    hYVV.Dispose();
                }
                if (hXPositivePeakVV != null)
                {
                    hXPositivePeakVV.Dispose();
                }
                if (hYPositivePeakVV != null)
                {
                    hYPositivePeakVV.Dispose();
                }
                if (hZPositivePeakVV != null)
                {
                    hZPositivePeakVV.Dispose();
                }
                if (hXNegativePeakVV != null)
                {
                    hXNegativePeakVV.Dispose();
                }
                if (hYNegativePeakVV != null)
                {
                    hYNegativePeakVV.Dispose();
                }
                if (hZNegativePeakVV != null)
                {
                    hZNegativePeakVV.Dispose();
                }
                if (hXProfVV != null)
                {
                    hXProfVV.Dispose();
                }
                if (hYProfVV != null)
                {
                    hYProfVV.Dispose();
                }
                if (hZProfVV != null)
                {
                    hZProfVV.Dispose();
                }
                if (hTempXVV != null)
                {
                    hTempXVV.Dispose();
                }
                if (hTempYVV != null)
                {
                    hTempYVV.Dispose();
                }
                if (hTempXPositivePeakVV != null)
                {
                    hTempXPositivePeakVV.Dispose();
                }
                if (hTempYPositivePeakVV != null)
                {
                    hTempYPositivePeakVV.Dispose();
                }
                if (hTempZPositivePeakVV != null)
                {
                    hTempZPositivePeakVV.Dispose();
                }
                if (hTempXNegativePeakVV != null)
                {
                    hTempXNegativePeakVV.Dispose();
                }
                if (hTempYNegativePeakVV != null)
                {
                    hTempYNegativePeakVV.Dispose();
                }
                if (hTempZNegativePeakVV != null)
                {
                    hTempZNegativePeakVV.Dispose();
                }
            }

            // Get the elapsed time.
            CSYS.iGetTimer(0, ref m_rStartTime, ref m_rElapsedTime);
        }//Execute
        #endregion

        #region  Event Handlers
        /// <summary>
        /// Event handler called when the OK button is clicked.
        /// </summary>
        /// <param name="sender">OK button object.</param>
        /// <param name="e">Contains the event data.</param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // Validation here uses the error provider; only valid input reaches the INI sync, so
            // invalid values are not written to disk.
            try
            {
                // If there is a validation error, do not continue with code
                // below, returning to the form instead of exiting. Note that since
                // the user is using the OK button, we are allowing the error provider
                // to show (if the user doesn't want to see the error provider, 
                // they can uncheck it using the TopMenu|Validation|Use Error Provider
                // menu if they have the UXO menus enabled.
                if (!bValidateDialog())
                {
                    // This is used to keep the form open even though OK was clicked.
                    DialogResult = DialogResult.None;
                    return;
                }

                // Sync milq DLL parameters to GX.INI.
                ini.SyncDiskToMatchCurrentControls();
            }
            catch (System.Exception _e)
            {
                // Any exception is shown in a message box, the pending error is cleared with
                // CSYS.iClearErrAP, and the dialog stays open.
                if (_e.Message.Length > 0)
                {
                    MessageBox.Show(_e.Message,
                        Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }

                // Clear the exception so we can continue on.
                CSYS.iClearErrAP();
                // This is used to keep the form open even though OK was clicked.
                DialogResult = DialogResult.None;
            }
        }//m_btnOK_Click

        /// <summary>
        /// Event handler called when the Database textbox is changed.
        /// </summary>
        /// <param name="sender">Database button object.</param>
        /// <param name="e">Contains the event data.</param>
        private void m_fedDatabase_TextChanged(object sender, EventArgs e)
        {
            // Each change of the database path rebuilds the group list; failures are shown as a
            // message instead of stopping the dialog.
            try
            {
                // Fill the target group combobox.
                FillGdbGroupsComboBox();
            }
            catch (System.Exception ex)
            {
                CSYS.DisplayMessage("UCEMOVEDIPOLES", ex.Message);
            }

        }//m_fedDatabase_TextChanged

        /// <summary>
        /// Event handler called when the Map textbox is changed.
        /// </summary>
        /// <param name="sender">Map button object.</param>
        /// <param name="e">Contains the event data.</param>
        private void m_fedMap_TextChanged(object sender, EventArgs e)
        {
            // Same pattern for the map path and the dipole group list.
            try
            {
                // Fill the Dipole group combobox.
                FillMapGroupsComboBox();
            }
            catch (System.Exception ex)
            {
                CSYS.DisplayMessage("UCEMOVEDIPOLES", ex.Message);
            }

        }//m_fedMap_TextChanged

        /// <summary>
        /// Event handler called when the Freeze Symbol Size checkbox is changed.
        /// </summary>
        /// <param name="sender">Freeze Symbol Size checkbox object.</param>
        /// <param name="e">Contains the event data.</param>
        private void m_chbFreezeSize_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The size box is editable only while the freeze checkbox is ticked; it starts
                // disabled.
                if (m_chbFreezeSize.Checked == true)
                {
                    // Enable the Freeze Symbol Size edit.
                    m_txtFreezeSize.Enabled = true;
                }
                else
                {
                    // Disable the Freeze Symbol Size edit.
                    m_txtFreezeSize.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                CSYS.DisplayMessage("UCEMOVEDIPOLES", ex.Message);
            }
        }//m_chbFreezeSize_CheckedChanged

        /// <summary>
        /// Event handler called when the Color Rescale checkbox is changed.
        /// </summary>
        /// <param name="sender">Color Rescale checkbox object.</param>
        /// <param name="e">Contains the event data.</param>
        private void m_chbColorRescale_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Toggling applies the redraw flag right away, before OK is pressed; Dispose later
                // restores the value saved in InitializeForm.
                if (m_chbColorRescale.Checked == true)
                {
                    CUSACE.SetRedrawFlag(1);
                }
                else {
                    CUSACE.SetRedrawFlag(0);
                }
            }
            catch (System.Exception ex)
            {
                CSYS.DisplayMessage("UCEMOVEDIPOLES", ex.Message);
            }
        }//m_chbColorRescale_CheckedChanged
        #endregion

        #region  Helper Methods
        /// <summary>
        /// This method is used to move the Target Group to the combobox.
        /// </summary>
        private void FillGdbGroupsComboBox()
        {
            // The list is cleared first, so a path to a file that does not exist leaves the combo
            // box empty.
            try
            {
                // Remove any items in the combo box.
                m_cmbDatabaseGroup.Items.Clear();
                m_fedDatabase.GetFilePath(ref m_sTargetDB);

                if (System.IO.File.Exists(m_sTargetDB))
                {
                    // Close the database if already loaded.
                    int iVar = CEDB.iLoaded(m_sTargetDB);
                    // A database already loaded in the application is unloaded before it is opened
                    // directly with CDB.Open.
                    if (1 == iVar)
                    {
                        CEDB.UnLoad(m_sTargetDB);
                    }

                    hDB = CDB.Open(m_sTargetDB, "SUPER", "");
                    hLST = CLST.Create(4096);
                    // Symbols selected by type 1 are listed and sorted, and a previously saved
                    // GDBGROUP becomes the default only while it is still in the list.
                    hDB.SymbLST(hLST, 1);
                    hLST.Sort(0, 0);
                    int iSize = hLST.iSize();
                    string sSelectedTargetGroup = string.Empty;
                    CSYS.GtString(ini.GroupName, "GDBGROUP", ref sSelectedTargetGroup);
                    if (!string.IsNullOrEmpty(sSelectedTargetGroup) && hLST.iFindItem(0, sSelectedTargetGroup) != -1)
                    {
                        m_cmbDatabaseGroup.DefaultValue = sSelectedTargetGroup;
                    }
                    m_cmbDatabaseGroup.Init(hLST, 0);
                }
            }
            finally
            {
                //cleanup
                if (hLST != null) hLST.Dispose();
                // hLST and hDB are shared fields; both are disposed here, and Execute later
                // assigns hDB afresh from hEDB.Lock().
                if (hDB != null) hDB.Dispose();
            }
        }//End of FillGdbGroupsComboBox

        /// <summary>
        /// This method is used to move the Map Group to the combobox.
        /// </summary>
        private void FillMapGroupsComboBox()
        {
            // Mirrors FillGdbGroupsComboBox for the map: groups come from the Data view, and a
            // saved DIPOLEGROUP becomes the default only if the view still contains it.
            try
            {
                // Remove any items in the combo box.
                m_cmbDipoleGroup.Items.Clear();
                m_fedMap.GetFilePath(ref m_sMap);

                if (System.IO.File.Exists(m_sMap))
                {
                    //Open the map output file and create a data view within that map.
                    hEMAP = CEMAP.Load(m_sMap);
                    // The map is loaded into the shared hEMAP field, which Execute later reassigns
                    // with its own CEMAP.Load.
                    hMAP = hEMAP.Lock();
                    hDataView = CMVIEW.Create(hMAP, "Data", 2);

                    hLST = CLST.Create(4096);
                    hDataView.iListGroups(hLST, 0);
                    hLST.Sort(0, 0);
                    int iSize = hLST.iSize();
                    string sSelectedWalkaway = string.Empty;
                    CSYS.GtString(ini.GroupName, "DIPOLEGROUP", ref sSelectedWalkaway);
                    if (!string.IsNullOrEmpty(sSelectedWalkaway) && hLST.iFindItem(0, sSelectedWalkaway) != -1)
                    {
                        m_cmbDipoleGroup.DefaultValue = sSelectedWalkaway;
                    }
                    m_cmbDipoleGroup.Init(hLST, 0);

                    hDataView.Dispose();
                    hEMAP.UnLock();
                    hMAP.Dispose();
                }
            }
            finally
            {
                //cleanup
                if (hLST != null) hLST.Dispose();
                if (hMAP != null) hMAP.Dispose();
            }
        }//End of FillMapGroupsComboBox

        /// <summary>
        /// This method is used to calculate the distance between two input xy points.
        /// </summary>
        private double rDistance(double rX1, double rY1, double rX2, double rY2)
        {
            // If the value passed is NaN, the output will also be NaN
            return System.Math.Sqrt(System.Math.Pow(rX2 - rX1, 2) + System.Math.Pow(rY2 - rY1, 2));
        }//End of rDistance

        /// <summary>
        /// Resets the inflection point in the middle of the new positive and negative peaks.
        /// </summary>
        private void ResetInflectionPoint(int i, bool bInflectionPointMoved, CIMG hIMG)
        {
            double rTargetX = 0.0;
            double rTargetY = 0.0;
            double rVectorX = 0.0;
            double rVectorY = 0.0;
            double rGridVal = 0.0;
            double rBestX = 0.0;
            double rBestY = 0.0;
            double rBestDist = 0.0;
            double rDist1 = 0.0;
            double rDist2 = 0.0;
            bool bPathBlocked = false;

            // Reads row i of the pole VVs, so callers must already have written the new pole X, Y
            // and Z into them.
            double rNegativePeakZ = hZNegativePeakVV.rGetReal(i);
            double rPositivePeakZ = hZPositivePeakVV.rGetReal(i);

            double rNegativePeakVVX = hXNegativePeakVV.rGetReal(i);
            double rNegativePeakVVY = hYNegativePeakVV.rGetReal(i);
            double rPositivePeakVVX = hXPositivePeakVV.rGetReal(i);
            double rPositivePeakVVY = hYPositivePeakVV.rGetReal(i);
            // Threshold halfway between the two pole Z values, (P - N)/2 + N. Example: P = 10 and
            // N = -4 give 7 + (-4) = 3.
            double rAmplitude = (rPositivePeakZ - rNegativePeakZ) / 2.0 + rNegativePeakZ;
            // The search step is half the grid spacing m_dXE.
            double rDist = m_dXE / 2.0; ;

            // How many tests we need to do, according to distance and grid resolution
            int iSteps = System.Convert.ToInt32(System.Math.Floor(rDistance(rNegativePeakVVX, rNegativePeakVVY, rPositivePeakVVX,
                rPositivePeakVVY) / rDist));
            // Interval we need to move in X direction with the above amount of tests
            double rMovX = System.Math.Abs(rNegativePeakVVX - rPositivePeakVVX) / (iSteps + 1);
            // Dividing by iSteps + 1 spaces iSteps samples evenly strictly between the poles.
            // Example: poles (0,0) and (10,0) with m_dXE = 1 give rDist 0.5, iSteps floor(10/0.5)
            // = 20 and a step of 10/21 ≈ 0.476, so the last sample lies near 9.52, short of the
            // positive pole.
            double rStepX = (rPositivePeakVVX - rNegativePeakVVX) / (iSteps + 1);
            double rStepY = (rPositivePeakVVY - rNegativePeakVVY) / (iSteps + 1);
            // rSlope is used only when the poles differ in X; the vertical case below avoids it
            // because its denominator is then zero.
            double rSlope = (rPositivePeakVVY - rNegativePeakVVY) / (rPositivePeakVVX - rNegativePeakVVX);

            // If a pole was moved rather than the inflection point
            if (bInflectionPointMoved == false)
            {
                // Pole moved: walk from the negative pole toward the positive one and put the
                // inflection point on the first sample whose grid value exceeds the threshold.
                // Example: with threshold 3, samples of 1.2, 2.5 and 3.4 stop at the third.
                if (rNegativePeakVVX != rPositivePeakVVX)
                {
                    // Move from Negative peak to Postive peak path and assert that
                    // the amplitude is above the amplitude at the inflection point
                    for (int j = 0; j < iSteps; j++)
                    {
                        rTargetX = 0.0;

                        if (rNegativePeakVVX < rPositivePeakVVX)
                        {
                            rTargetX = rNegativePeakVVX + (j + 1) * rMovX;
                        }
                        else
                        {
                            rTargetX = rNegativePeakVVX - (j + 1) * rMovX;
                        }

                        // Y follows the straight line through the negative pole with slope rSlope.
                        rTargetY = rSlope * (rTargetX - rNegativePeakVVX) + rNegativePeakVVY;

                        rGridVal = hIMG.rGetZ(rTargetX, rTargetY);
                        if (rGridVal > rAmplitude)
                        {
                            hXVV.SetReal(i, rTargetX);
                            hYVV.SetReal(i, rTargetY);
                            bPathBlocked = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Move from Negative peak to Positive peak path and assert that
                    // the amplitude is above the amplitude at the inflection point
                    rTargetX = rNegativePeakVVX;
                    // Vertical segment: X stays fixed and Y steps by rDist rather than
                    // length/(iSteps + 1), so samples reach up to iSteps * rDist from the negative
                    // pole. Example: length 10 and rDist 0.5 give 20 samples, the last at 10.
                    for (int j = 0; j < iSteps; j++)
                    {
                        rTargetY = 0.0;
                        if (rNegativePeakVVY < rPositivePeakVVY)
                        {
                            rTargetY = rNegativePeakVVY + (j + 1) * rDist;
                        }
                        else
                        {
                            rTargetY = rNegativePeakVVY - (j + 1) * rDist;
                        }

                        rGridVal = hIMG.rGetZ(rTargetX, rTargetY);
                        if (rGridVal > rAmplitude)
                        {
                            hXVV.SetReal(i, rTargetX);
                            hYVV.SetReal(i, rTargetY);
                            bPathBlocked = true;
                            break;
                        }
                    }
                }

                // With no sample above the threshold, including iSteps = 0 when the poles are
                // closer than rDist, the inflection point is placed on the positive pole.
                if (bPathBlocked == false)
                {
                    hXVV.SetReal(i, rPositivePeakVVX);
                    hYVV.SetReal(i, rPositivePeakVVY);
                    return;
                }
            }
            else
            {
                // Inflection point moved: hXVV/hYVV already hold the dropped location, which is
                // the reference for the walk along the segment.
                rVectorX = hXVV.rGetReal(i);
                rVectorY = hYVV.rGetReal(i);

                rBestX = rNegativePeakVVX;
                rBestY = rNegativePeakVVY;
                rBestDist = rDistance(rBestX, rBestY, rVectorX, rVectorY);

                // Steps from the negative pole toward the positive one while the distance to the
                // dropped point keeps shrinking, storing the first sample that lies farther than
                // its predecessor. Example: poles (0,0) and (10,0), m_dXE = 1, drop at (3,2): the
                // sample at x ≈ 2.857 is 2.005 away, the next at x ≈ 3.333 is 2.028 away, so
                // (3.333, 0) is stored.
                for (int j = 0; j < iSteps; j++)
                {
                    rTargetX = rBestX + rStepX;
                    rTargetY = rBestY + rStepY;
                    rDist1 = rDistance(rTargetX, rTargetY, rVectorX, rVectorY);

                    if (rDist1 > rBestDist)
                    {
                        hXVV.SetReal(i, rTargetX);
                        hYVV.SetReal(i, rTargetY);
                        bPathBlocked = true;
                        break;
                    }

                    rBestX = rTargetX;
                    rBestY = rTargetY;
                    rBestDist = rDist1;
                }

                // If the distance shrinks at every step, or there are no steps, the inflection
                // point moves onto whichever pole is nearer the dropped point; ties go to the
                // positive pole.
                if (bPathBlocked == false)
                {
                    rDist1 = rDistance(rNegativePeakVVX, rNegativePeakVVY, rVectorX, rVectorY);
                    rDist2 = rDistance(rPositivePeakVVX, rPositivePeakVVY, rVectorX, rVectorY);
                    if (rDist1 < rDist2)
                    {
                        hXVV.SetReal(i, rNegativePeakVVX);
                        hYVV.SetReal(i, rNegativePeakVVY);
                        return;
                    }
                    else
                    {
                        hXVV.SetReal(i, rPositivePeakVVX);
                        hYVV.SetReal(i, rPositivePeakVVY);
                    }
                }
            }
        }//End of ResetInflectionPoint

        /// <summary>
        /// Draws the selected target's connecting line, extended beyond both poles, into the
        /// temporary profile group of the view passed in, plus an optional grid profile along it;
        /// the caller owns the view and its lock, and hIMG must already be open for the profile
        /// samples.
        /// </summary>
        private void DrawTargetLineAndProfile(int iTarget, CMVIEW hDataView)
        {
            double rGridVal = 0.0;
            double rTargetX = 0.0;
            double rTargetY = 0.0;
            double rMMPerAmp = 0.0;
            double rUpperX, rLowerX;
            double rUpperY, rLowerY;

            // rScale multiplies both the line thickness and the profile amplitude scale.
            double rScale = hDataView.rScaleMM();

            double rNegativePeakZ = hZNegativePeakVV.rGetReal(iTarget);
            double rPositivePeakZ = hZPositivePeakVV.rGetReal(iTarget);
            double rNegativePeakVVX = hXNegativePeakVV.rGetReal(iTarget);
            double rNegativePeakVVY = hYNegativePeakVV.rGetReal(iTarget);
            double rPositivePeakVVX = hXPositivePeakVV.rGetReal(iTarget);
            double rPositivePeakVVY = hYPositivePeakVV.rGetReal(iTarget);

            // Each end is pushed out by half the pole separation in each axis, making the drawn
            // line twice the pole-to-pole length. Example: negative pole (0,0) and positive pole
            // (4,2) give offsets 2 and 1, so the line runs from (-2,-1) to (6,3).
            double rXOffset = 0.5 * System.Math.Abs(rPositivePeakVVX - rNegativePeakVVX);
            double rYOffset = 0.5 * System.Math.Abs(rPositivePeakVVY - rNegativePeakVVY);
            // Draw a line in between positive and negative peaks.
            if (rPositivePeakVVX > rNegativePeakVVX)
            {
                rUpperX = rPositivePeakVVX + rXOffset;
                rLowerX = rNegativePeakVVX - rXOffset;
            }
            else
            {
                rUpperX = rPositivePeakVVX - rXOffset;
                rLowerX = rNegativePeakVVX + rXOffset;
            }
            // The sign tests are made per axis, so each end always moves away from the other pole
            // in X and in Y separately.
            if (rPositivePeakVVY > rNegativePeakVVY)
            {
                rUpperY = rPositivePeakVVY + rYOffset;
                rLowerY = rNegativePeakVVY - rYOffset;
            }
            else
            {
                rUpperY = rPositivePeakVVY - rYOffset;
                rLowerY = rNegativePeakVVY + rYOffset;
            }

            // The temporary group receives the line and profile; DrawPeakPairs deletes it when
            // called with -1, and Execute deletes it after each target.
            hDataView.StartGroup(m_sTempProfileGroup, 1);
            int hTempProfileGroup = hDataView.iFindGroup(m_sTempProfileGroup);
            if (m_chbFreezeSize.Checked == true && m_rFreezeSize > 0.0)
            {
                hDataView.SetGroupFreezeScale(hTempProfileGroup, m_rFreezeSize);
            }
            // Grey line, 0.1 × rScale thick.
            hDataView.LineColor(CMVIEW.iColor("R70G70B70"));
            hDataView.LineThick(0.1 * rScale);
            hDataView.Line(rLowerX, rLowerY, rUpperX, rUpperY);
         
            // Draw a profile of the grid values along the line.
            if(m_chbShowProfile.Checked == true) {
                // Profile samples are spaced about a tenth of m_dXE; iSteps + 1 samples start at
                // the lower end, and since the step is length/(iSteps + 1) the last one stops one
                // step short of the upper end. Example: length 8.94 with m_dXE = 1 gives iSteps 89
                // and 90 samples.
                double rOffset = m_dXE / 10.0;
                int iSteps = System.Convert.ToInt32(System.Math.Floor(rDistance(rLowerX, rLowerY, rUpperX, rUpperY) / rOffset));
                double rStepX = (rUpperX - rLowerX) / (iSteps + 1);
                double rStepY = (rUpperY - rLowerY) / (iSteps + 1);

                // The profile VVs are resized on every call, so samples from an earlier target
                // never carry over.
                hXProfVV.SetLen(iSteps + 1);
                hYProfVV.SetLen(iSteps + 1);
                hZProfVV.SetLen(iSteps + 1);

                for (int j = 0; j <= iSteps; j++)
                {
                    rTargetX = rLowerX + j * rStepX;
                    rTargetY = rLowerY + j * rStepY;
                    rGridVal = hIMG.rGetZ(rTargetX, rTargetY);

                    hXProfVV.SetReal(j, rTargetX);
                    hYProfVV.SetReal(j, rTargetY);
                    hZProfVV.SetReal(j, rGridVal);
                }

                // The amplitude scale maps the pole-to-pole Z difference onto 3 × rScale. Example:
                // rScale 2 with pole Z values 10 and -4 gives 6/14 ≈ 0.43 per unit of amplitude.
                rMMPerAmp = (3.0 * rScale) / (rPositivePeakZ - rNegativePeakZ);
                hDataView.LineColor(41975936);
                CMVU.ProfilePlot(hDataView, hXProfVV, hYProfVV, hZProfVV, 90.0, 1, m_dXE, m_rMean, rMMPerAmp,
                    1);
            }
        }//End of DrawTargetLineAndProfile

        /// <summary>
        /// Redraws every row's inflection point and pole symbols and the pole connecting lines into
        /// the two dipole groups, then either draws the target line for iTarget or, for a negative
        /// iTarget, removes the temporary profile group; it locks, uses and releases the map
        /// itself.
        /// </summary>
        private void DrawPeakPairs(int iTarget)
        {
            hMAP = hEMAP.Lock();
            hDataView = CMVIEW.Create(hMAP, "Data", 2);
            hDataView.StartGroup(m_sDipoleGroup, 1);
            // The freeze scale is reapplied to the stored group index only when the checkbox is
            // ticked and the size is positive.
            if (m_chbFreezeSize.Checked == true && m_rFreezeSize > 0.0)
            {
                hDataView.SetGroupFreezeScale(m_iDipoleGroup, m_rFreezeSize);
            }
            hDataView.LineColor(CMVIEW.iColor("R0B0G0"));

            double rScale = hDataView.rScaleMM();
            hDataView.LineThick(0.1 * rScale);

			int i;
            double rPositivePeakX, rPositivePeakY;
            double rNegativePeakX, rNegativePeakY;
            double rX, rY;

            // The loop runs to the positive pole VV length and reads every other VV at the same
            // row, so all channels need the same row count.
            for (i = 0; i < hXPositivePeakVV.iLength(); i++)
            {
                rX = hXVV.rGetReal(i);
                rY = hYVV.rGetReal(i);
                rPositivePeakX = hXPositivePeakVV.rGetReal(i);
                rPositivePeakY = hYPositivePeakVV.rGetReal(i);
                rNegativePeakX = hXNegativePeakVV.rGetReal(i);
                rNegativePeakY = hYNegativePeakVV.rGetReal(i);
                hDataView.SymbColor(CMVIEW.iColor("R0B0G0")); // black body
                hDataView.SymbNumber(2);
                hDataView.SymbSize(1.0 * rScale);
                hDataView.Symbol(rX, rY);
                hDataView.SymbColor(CMVIEW.iColor("R0B255G0")); // blue
                hDataView.SymbNumber(3);
                hDataView.SymbSize(1.0 * rScale);
                hDataView.Symbol(rPositivePeakX, rPositivePeakY);
                // The symbol number and size set for the positive pole carry over, so the negative
                // pole uses the same symbol, only in red.
                hDataView.SymbColor(CMVIEW.iColor("R255B0G0")); //red
                hDataView.Symbol(rNegativePeakX, rNegativePeakY);
            }

            // The line group name is built the same way as m_sDipoleLineGroup; the lines use the
            // colour and thickness set at the top of this method.
            hDataView.StartGroup(string.Format("{0}_Line", m_sDipoleGroup), 1);
            if (m_chbFreezeSize.Checked == true && m_rFreezeSize > 0.0)
            {
                hDataView.SetGroupFreezeScale(m_iDipoleLineGroup, m_rFreezeSize);
            }
            // One line per row, drawn from the negative pole to the positive pole.
            for (i = 0; i < hXPositivePeakVV.iLength(); i++)
            {
                hDataView.Line(hXNegativePeakVV.rGetReal(i),hYNegativePeakVV.rGetReal(i),
                    hXPositivePeakVV.rGetReal(i), hYPositivePeakVV.rGetReal(i));
            }

            // A target index of zero or more draws the target line and profile into this same view
            // before it is released.
            if (iTarget >= 0)
            {
                DrawTargetLineAndProfile(iTarget, hDataView);
            }
            else
            {
                hDataView.DeleteGroup(m_sTempProfileGroup);
            }
            hDataView.Dispose();
            hEMAP.UnLock();
            hMAP.Dispose();
            hEMAP.Redraw();
        }//End of DrawPeakPairs

        /// <summary>
        /// Appends this run's settings to the QC report when the UCESETUP QCREPORT setting is
        /// non-zero; Execute calls it after its second timer call, so the elapsed time is already
        /// filled in.
        /// </summary>
        private void AddToReport()
        {
            // See if the user asked us to save this as a QC report.
            int iVar = CSYS.iGetInt("UCESETUP", "QCREPORT");
            // A zero value skips the report entirely.
            if (iVar != 0)
            {
                CWA hWA = null;
                // The finally block closes the report even when writing one of its lines fails.
                try
                {
                    // Open the QC report
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWA);
                    // Add the report header
                    uceutils.QCReportHeader(hWA, m_rStartTime, m_rElapsedTime, "Parameter Determination");

                    // Add GX specific information
                    uceutils.QCReportGXInfo(hWA, "Target Selection/Move Dipoles", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucemovedipoles;Run)", 1);
                    //Add Controls Information
                    uceutils.QCReportContent(hWA, m_lblDatabase.Text, this.m_fedDatabase.strFilePath(), 2);
                    uceutils.QCReportContent(hWA, m_lblDatabaseGroup.Text, m_cmbDatabaseGroup.strGetName(), 2);
                    uceutils.QCReportContent(hWA, m_lblMap.Text, this.m_fedMap.strFilePath(), 2);
                    uceutils.QCReportContent(hWA, m_lblDipoleGroup.Text, m_cmbDipoleGroup.strGetName(), 2);
                    uceutils.QCReportContent(hWA, m_lblGrid.Text, this.m_fedGrid.strFilePath(), 2);
                    // Each checkbox is reported as Yes or No beside its caption, and the freeze
                    // size is added only when the checkbox is ticked.
                    uceutils.QCReportContent(hWA, m_chbColorRescale.SnapControl.Text, (m_chbColorRescale.Checked == true) ? "Yes" : "No", 2);
                    uceutils.QCReportContent(hWA, m_chbShowProfile.SnapControl.Text, (m_chbShowProfile.Checked == true) ? "Yes" : "No", 2);
                    uceutils.QCReportContent(hWA, m_chbFreezeSize.SnapControl.Text, (m_chbFreezeSize.Checked == true) ? "Yes" : "No", 2);
                    if (m_chbFreezeSize.Checked == true)
                    {
                        uceutils.QCReportContent(hWA, "The size", m_txtFreezeSize.dGetValue().ToString(), 3);
                    }

                }//try
                finally
                {
                    // Close QC report
                    uceutils.QCReportClose(hWA);
                }
            }//if
        }//End of AddToReport()

        /// <summary>
        /// Copies the eight channels Execute can write into backup channels before any edit; the X
        /// and Y fields are first replaced by the database's current X and Y channel names so the
        /// right channels are copied.
        /// </summary>
        private void BackupChannels(CDB hDB, int iGroup)
        {
            hDB.IGetXYZChan(0, ref m_sXCh);
            hDB.IGetXYZChan(1, ref m_sYCh);
            BackupChannel(hDB, iGroup, m_sXCh);
            BackupChannel(hDB, iGroup, m_sYCh);
            BackupChannel(hDB, iGroup, m_sXPositivePeakCh);
            BackupChannel(hDB, iGroup, m_sYPositivePeakCh);
            BackupChannel(hDB, iGroup, m_sZPositivePeakCh);
            BackupChannel(hDB, iGroup, m_sXNegativePeakCh);
            BackupChannel(hDB, iGroup, m_sYNegativePeakCh);
            BackupChannel(hDB, iGroup, m_sZNegativePeakCh);
        }//End of BackupChannels()

        /// <summary>
        /// Makes a protected copy named "__" plus the channel name, for example
        /// "__X_Positive_Peak", replacing any earlier copy, so the backup holds the data as it was
        /// when this run started.
        /// </summary>
        private void BackupChannel(CDB hDB, int iGroup, string strChannel)
        {
            int iSrc = hDB.FindChan(strChannel);
            // Lock the symb for reading
            hDB.LockSymb(iSrc, 0, -1);
            // Create the backup channel.
            string strNewChannel = string.Format("__{0}", strChannel);
            int iBackupChan = -1;
            // An existing backup is write-locked, unprotected and deleted so that DupSymb can
            // create it again under the same name.
            if (hDB.iExistChan(strNewChannel) == 1)
            {
                iBackupChan = hDB.FindChan(strNewChannel);
                hDB.LockSymb(iBackupChan, 1, -1);
                hDB.SetChanProtect(iBackupChan, 0);
                hDB.DeleteSymb(iBackupChan);
            }
            // DupSymb creates the new channel from the source's definition; the data for iGroup is
            // then copied into it.
            iBackupChan = hDB.DupSymb(iSrc, strNewChannel);

            // Copy the orginal channel to the newly created one.
            CDU.Decimate(hDB, iGroup, iSrc, iBackupChan, 1);
            // The backup is protected before its lock is released, and the source's read lock is
            // released last.
            hDB.SetChanProtect(iBackupChan, 1);
            hDB.UnLockSymb(iBackupChan);
            hDB.UnLockSymb(iSrc);
        }//End of BackupChannel()

        #endregion
    }//End of class ucemovedipoles
}//End of namespace Ixritra.GX.CS.SELLANO
