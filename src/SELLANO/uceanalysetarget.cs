/*
 * Measures, for the targets of one group in a target database, a signal-to-noise ratio, a signal
 * strength and a footprint area from a survey database or grid, and writes them to SNR_,
 * Signal_Strength_, Size_ and ExtentFlag channels on that group line. Run either shows the dialog,
 * where the background buttons fill the background and noise boxes, or loads stored values for a
 * script run. Execute then rereads every setting from the parameter store and calls
 * SetSurveyFileType, CreateCombinedChannel, a background routine and CalcSignal in that order.
 * CalcSignal cuts a sub-grid around each target and, when polygons are created, traces a footprint
 * through dGetSize and iGetFootprintPoly. Most methods reuse the m_hEDB/m_hDB fields as the
 * current lock, and m_rMean and m_rStDev carry statistics from the background routines back to
 * their callers.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;
using Ixritra.GX.CS.SELLANO.ucedao;
using Ixritra.PS.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Estimates stong-signal-to-noise ratio for polygons from UXO target selection
    /// </summary>
    public class uceanalysetarget : BaseForm
    {
        /// <summary>
        /// Set by SetSurveyFileType to 0 for a .gdb survey and 1 for a .grd survey; an extension
        /// matching neither leaves the previous value, which starts at 0. Code throughout tests for
        /// 0 to choose the database path over the grid path, so a maintainer adding a format must
        /// handle it at every such test.
        /// </summary>
        int m_iSurveyFileType;                                 // SurveyFile type: GDB or GRD
        /// <summary>
        /// m_hEDB is the loaded database and m_hDB the handle its Lock returns; nearly every method
        /// shares this pair. Methods set m_hDB to null before locking and back to null after
        /// UnLock, so their finally blocks can tell whether a lock is still held and release it.
        /// Only one database can be held through these fields at a time, which is why methods
        /// unlock one database before locking the next.
        /// </summary>
        private CEDB m_hEDB;                                 // Handle to a HEDB
        private CDB m_hDB;                                   // Handle to a HDB
    
        ArrayList ArrChannels = new ArrayList();
        string m_strTargetGDB = "";                           // Target GDB 
        string m_strSurveyFile = "";                           // GDB or GRD File
        string m_strSurveyGDB = "";                           // Survey GDB
        string m_strSurveyGRD = "";                           // Survey GRD
        string m_strPolygonPLY = "";                           // Polygon PLY
        string m_strMaskChannel = "";                           // Mask Channel
        /// <summary>
        /// With several selected channels this is "Combined" followed by "_" and each channel name,
        /// e.g. "Combined_a_b" for channels a and b; with one channel it is that channel's name.
        /// CalcSignal builds the output channel names and the temporary grid name from it, and
        /// Execute compares it with m_strCombinedChannelName to decide whether the Combined channel
        /// is temporary and must be deleted.
        /// </summary>
        string m_strChannels = "";                           // Name of Combined Channel
        /// <summary>
        /// Holds the selected survey channel names joined by ';', e.g. "a;b"; it is read from and
        /// written to the SENSORCH setting and split on ';' again in non-interactive runs, so the
        /// separator must stay the same in both places.
        /// </summary>
        string m_strCommaSepChannels = "";                           // String of comma-separated group channel names
        /// <summary>
        /// "Combined" when several channels were selected, otherwise the one selected channel; this
        /// is the channel that the background routines read and that CalcSignal grids with rangrid.
        /// </summary>
        string m_strCombinedChannelName = "";                           // Name of Channel
        string m_strS2NCh = "";                           // S2N Channel name
        string m_strPowerCh = "";                           // Power Channel name
        string m_strSizeCh = "";
        /// <summary>
        /// Name of the per-target flag channel that CalcSignal deletes and recreates on every run,
        /// so flags from earlier runs never carry over.
        /// </summary>
        string m_strExtentFlagCh = "ExtentFlag";
        string m_strExt = "";                           // extension
        string m_strName = "";                           // Channel name
        /// <summary>
        /// Read from the POLYGONSUFFIX setting by InitializeSuffix and appended right after the
        /// target ID in polygon file names such as
        /// &lt;prefix&gt;_&lt;group&gt;_&lt;id&gt;&lt;suffix&gt;.ply, both when polygons are saved
        /// and when existing ones are looked up, so both sides always agree on the name.
        /// </summary>
        string m_strSuffix = "";                           // Extra string to append to polygon file name   
        string sStatFile = "";                           // stats file name
        string sTargetGroup = "";
        string m_strIDChannel = "";
        string sBackGround = "";                           // Background value
        string sSizeCalculation = "";
        string sPolySpecification = "";
        string sWindowSize = "";
        string sDirectory = "";
        string sPolyPrefix = "";
        string sPrevBGCalculation = "";                           // previous background calculation
        double m_rStDev;                              // Standard deviation
        double m_rMin;                                // Min
        double m_rMax;                                // Max
        double m_rMean;                               // Mean
        /// <summary>
        /// -1e32 is the dummy value used across this class: a field still holding it means "not
        /// set", and checks such as the one in Execute abort when the background or noise is still
        /// dummy. Comparisons are exact, so any computed value must be stored as exactly -1E+32 to
        /// count as missing.
        /// </summary>
        double m_rAnomalyWindow = -1e32;                              // Anomaly window
        double m_rSignalWidth = -1e32;                              // Signal width
        double rBG = -1e32;
        double rNoise = -1e32;
        /// <summary>
        /// Per-target ratio computed inside CalcSignal's loop: sum of squared excess over
        /// background divided by noise squared times the number of samples, clamped at 0 and 0 when
        /// noise is 0.
        /// </summary>
        double rSigNoise;
        /// <summary>
        /// Filled by the paired timer calls at the start and end of Execute and passed to the
        /// report header in AddToReport.
        /// </summary>
        double rStartTime;
        double rElapsedTime;
        /// <summary>
        /// Number of channels chosen in CreateCombinedChannel; more than four throws. The
        /// background routines only delete the Combined channel on failure when this is above 1, so
        /// a single user channel used directly is never deleted there.
        /// </summary>
        int m_nchans = 1;
        /// <summary>
        /// Line handle shared by CreateCombinedChannel and CalcSignal; GetBackgroundStatsBatch
        /// declares a local of the same name instead of using this one.
        /// </summary>
        private int Line;
        /// <summary>
        /// Captured in Run from CSYS.iInteractive before interactive mode is switched off, so later
        /// code still knows whether a user is present: 1 enables the channel picker, the overwrite
        /// prompts and the skip questions, while 0 makes Execute reject the Interactive background
        /// mode.
        /// </summary>
        int m_iInt;
        /// <summary>
        /// Each browsed flag is set by a TextChanged handler and cleared by the matching Leave
        /// handler; Leave only redoes the list refresh when the flag was not set, so an edit that
        /// already refreshed the lists is not processed a second time when focus leaves the box.
        /// </summary>
        bool m_bSurveyBrowsed;
        bool m_bTargetBrowsed;
        bool m_bDirectoryBrowsed;
        bool m_bPolygonFileBrowsed;
        /// <summary>
        /// Set at the end of a successful CreateCombinedChannel so Execute does not rebuild the
        /// channel, and ask for channels again, when a background button already built it in this
        /// session.
        /// </summary>
        bool m_bCombinedChannelCreated;
        /// <summary>
        /// True when the polygon file box names an existing file; GetStatsGdb and GetStatsGrd then
        /// reuse that polygon instead of having the user draw a new one.
        /// </summary>
        bool m_bPolygonExist;

        /// <summary>
        /// Constructor
        /// </summary>
        public uceanalysetarget()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Besides passing the argument to the base form, this overload subscribes to the directory
        /// box's inner SnapControl TextChanged event, so edits in that box refill the polygon
        /// prefix list through tbDirectory_TextChanged.
        /// </summary>
        public uceanalysetarget(int i)
            : base(i)
        {
            InitializeComponent();
            tbDirectory.SnapControl.TextChanged += new EventHandler(this.tbDirectory_TextChanged);
        }

        #region Windows Form Designer generated code
        // DO NOT MODIFY THIS METHOD. USE THE FORM DESIGNER TO MODIFY

        private System.Windows.Forms.GroupBox gbBackground;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.RadioButton rbUserDefined;
        private System.Windows.Forms.RadioButton rbInteractive;
        private System.Windows.Forms.RadioButton rbBatch;
        private System.Windows.Forms.GroupBox gbPolygon;
        private System.Windows.Forms.RadioButton rbUseExist;
        private System.Windows.Forms.RadioButton rbCreateWind;
        private System.Windows.Forms.RadioButton rbDip;
        private System.Windows.Forms.RadioButton rbMono;
        private System.Windows.Forms.GroupBox gbSize;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNoiseWnd;
        private System.Windows.Forms.GroupBox groupBox1;
        private FileEditControl tbSurveyDB;
        private LabelControl lblTargetDB;
        private PanelControl panelControl1;
        private LabelControl lblTargetID;
        private LabelControl lblTargetMask;
        private LabelControl lblGroup;
        private ComboBoxControl cmbTargetID;
        private ComboBoxControl cmbTargetMask;
        private ComboBoxControl cmbGroup;
        private LabelControl lblSurveyDB;
        private FileEditControl tbTargetDB;
        private LabelControl lblSignalWidth;
        private LabelControl lblNoise;
        private EditRealControl tbSignalWidth;
        private EditRealControl tbNoise;
        private LabelControl lblBackgroundValue;
        private EditRealControl tbBackgroundValue;
        private FolderEditControl tbDirectory;
        private LabelControl lblWindowSize;
        private EditRealControl tbWindowSize;
        private LabelControl lblPolyPrefix;
        private ComboBoxControl cmbPolyPrefix;
        private LabelControl lblDirectory;
        private FileEditControl tbPolygonFile;
        private LabelControl lblPolygonFile;
        /// <summary>
        /// Binds controls to named settings in the UCEANALYSETARGET group: SIGNALWIDTH, NOISE,
        /// BACKGROUND, WINDOWSIZE, POLYGONPREFIX, DIRECTORY, TARGETID, TARGETMASK, TARGETGROUP,
        /// SURVEYFILE, TARGETGDB, POLYGONFILE, plus SENSORCH with no control. The radio buttons are
        /// not bound, which is why InitializeForm and SetExtraToINI store BGMODE, SIZECALC and
        /// POLYSPEC by hand.
        /// </summary>
        private INI ini;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter8 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter9 = new Ixritra.GX.Controls.StringParameter();
            this.tbSignalWidth = new Ixritra.GX.Controls.EditRealControl();
            this.tbNoise = new Ixritra.GX.Controls.EditRealControl();
            this.tbBackgroundValue = new Ixritra.GX.Controls.EditRealControl();
            this.tbWindowSize = new Ixritra.GX.Controls.EditRealControl();
            this.tbDirectory = new Ixritra.GX.Controls.FolderEditControl();
            this.cmbTargetID = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbTargetMask = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.tbSurveyDB = new Ixritra.GX.Controls.FileEditControl();
            this.tbTargetDB = new Ixritra.GX.Controls.FileEditControl();
            this.tbPolygonFile = new Ixritra.GX.Controls.FileEditControl();
            this.cmbPolyPrefix = new Ixritra.GX.Controls.ComboBoxControl();
            this.gbBackground = new System.Windows.Forms.GroupBox();
            this.lblPolygonFile = new Ixritra.GX.Controls.LabelControl();
            this.lblSignalWidth = new Ixritra.GX.Controls.LabelControl();
            this.lblNoise = new Ixritra.GX.Controls.LabelControl();
            this.lblBackgroundValue = new Ixritra.GX.Controls.LabelControl();
            this.btnNoiseWnd = new System.Windows.Forms.Button();
            this.rbUserDefined = new System.Windows.Forms.RadioButton();
            this.rbInteractive = new System.Windows.Forms.RadioButton();
            this.rbBatch = new System.Windows.Forms.RadioButton();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.gbPolygon = new System.Windows.Forms.GroupBox();
            this.lblPolyPrefix = new Ixritra.GX.Controls.LabelControl();
            this.lblDirectory = new Ixritra.GX.Controls.LabelControl();
            this.lblWindowSize = new Ixritra.GX.Controls.LabelControl();
            this.rbUseExist = new System.Windows.Forms.RadioButton();
            this.rbCreateWind = new System.Windows.Forms.RadioButton();
            this.rbDip = new System.Windows.Forms.RadioButton();
            this.rbMono = new System.Windows.Forms.RadioButton();
            this.gbSize = new System.Windows.Forms.GroupBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblTargetID = new Ixritra.GX.Controls.LabelControl();
            this.lblTargetMask = new Ixritra.GX.Controls.LabelControl();
            this.lblGroup = new Ixritra.GX.Controls.LabelControl();
            this.lblSurveyDB = new Ixritra.GX.Controls.LabelControl();
            this.lblTargetDB = new Ixritra.GX.Controls.LabelControl();
            this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.gbBackground.SuspendLayout();
            this.gbPolygon.SuspendLayout();
            this.gbSize.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSignalWidth
            // 
            this.tbSignalWidth.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbSignalWidth.DefaultValue = -1E+32;
            this.tbSignalWidth.ErrorProviderBuddy = null;
            this.tbSignalWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbSignalWidth.Location = new System.Drawing.Point(112, 94);
            this.tbSignalWidth.MaximumLength = 32767;
            this.tbSignalWidth.MaximumValue = -1E+32;
            this.tbSignalWidth.MinimumValue = 0;
            this.tbSignalWidth.MinimumValueInclusive = false;
            this.tbSignalWidth.Name = "tbSignalWidth";
            this.tbSignalWidth.Required = false;
            this.tbSignalWidth.Size = new System.Drawing.Size(180, 21);
            this.tbSignalWidth.TabIndex = 5;
            this.tbSignalWidth.TextChanged += new System.EventHandler(this.tbSignalWidth_TextChanged);
            // 
            // tbNoise
            // 
            this.tbNoise.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbNoise.DefaultValue = -1E+32;
            this.tbNoise.ErrorProviderBuddy = null;
            this.tbNoise.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbNoise.Location = new System.Drawing.Point(112, 69);
            this.tbNoise.MaximumLength = 32767;
            this.tbNoise.MaximumValue = -1E+32;
            this.tbNoise.MinimumValue = 0;
            this.tbNoise.Name = "tbNoise";
            this.tbNoise.Required = false;
            this.tbNoise.Size = new System.Drawing.Size(180, 21);
            this.tbNoise.TabIndex = 4;
            // 
            // tbBackgroundValue
            // 
            this.tbBackgroundValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbBackgroundValue.DefaultValue = -1E+32;
            this.tbBackgroundValue.ErrorProviderBuddy = null;
            this.tbBackgroundValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbBackgroundValue.Location = new System.Drawing.Point(112, 44);
            this.tbBackgroundValue.MaximumLength = 32767;
            this.tbBackgroundValue.MaximumValue = -1E+32;
            this.tbBackgroundValue.MinimumValue = -1E+32;
            this.tbBackgroundValue.Name = "tbBackgroundValue";
            this.tbBackgroundValue.Required = false;
            this.tbBackgroundValue.Size = new System.Drawing.Size(180, 21);
            this.tbBackgroundValue.TabIndex = 3;
            // 
            // tbWindowSize
            // 
            this.tbWindowSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbWindowSize.DefaultValue = -1E+32;
            this.tbWindowSize.ErrorProviderBuddy = null;
            this.tbWindowSize.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbWindowSize.Location = new System.Drawing.Point(112, 42);
            this.tbWindowSize.MaximumLength = 32767;
            this.tbWindowSize.MaximumValue = -1E+32;
            this.tbWindowSize.MinimumValue = 0;
            this.tbWindowSize.MinimumValueInclusive = false;
            this.tbWindowSize.Name = "tbWindowSize";
            this.tbWindowSize.Required = false;
            this.tbWindowSize.Size = new System.Drawing.Size(180, 21);
            this.tbWindowSize.TabIndex = 2;
            // 
            // tbDirectory
            // 
            this.tbDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbDirectory.BrowseQuery = "Select Folder";
            this.tbDirectory.ErrorProviderBuddy = null;
            this.tbDirectory.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbDirectory.Location = new System.Drawing.Point(112, 67);
            this.tbDirectory.Name = "tbDirectory";
            this.tbDirectory.Size = new System.Drawing.Size(180, 21);
            this.tbDirectory.TabIndex = 3;
            this.tbDirectory.Value = "";
            this.tbDirectory.Leave += new System.EventHandler(this.tbDirectory_Leave);
            // 
            // cmbTargetID
            // 
            this.cmbTargetID.DataSource = null;
            this.cmbTargetID.DefaultValue = "";
            this.cmbTargetID.ErrorProviderBuddy = null;
            this.cmbTargetID.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbTargetID.Force = true;
            this.cmbTargetID.Location = new System.Drawing.Point(112, 119);
            this.cmbTargetID.Name = "cmbTargetID";
            this.cmbTargetID.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbTargetID.Required = true;
            this.cmbTargetID.Size = new System.Drawing.Size(180, 21);
            this.cmbTargetID.TabIndex = 4;
            // 
            // cmbTargetMask
            // 
            this.cmbTargetMask.DataSource = null;
            this.cmbTargetMask.DefaultValue = "";
            this.cmbTargetMask.ErrorProviderBuddy = null;
            this.cmbTargetMask.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbTargetMask.Force = true;
            this.cmbTargetMask.Location = new System.Drawing.Point(112, 94);
            this.cmbTargetMask.Name = "cmbTargetMask";
            this.cmbTargetMask.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbTargetMask.Size = new System.Drawing.Size(180, 21);
            this.cmbTargetMask.TabIndex = 3;
            // 
            // cmbGroup
            // 
            this.cmbGroup.DataSource = null;
            this.cmbGroup.DefaultValue = "";
            this.cmbGroup.ErrorProviderBuddy = null;
            this.cmbGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbGroup.Force = true;
            this.cmbGroup.Location = new System.Drawing.Point(112, 69);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbGroup.Required = true;
            this.cmbGroup.Size = new System.Drawing.Size(180, 21);
            this.cmbGroup.TabIndex = 2;
            // 
            // tbSurveyDB
            // 
            this.tbSurveyDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbSurveyDB.BrowseQuery = "Select File(s)";
            this.tbSurveyDB.ErrorProviderBuddy = null;
            this.tbSurveyDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.AnyGds,
        Ixritra.GX.Controls.Helpers.FileFilters.AnyGrids};
            this.tbSurveyDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbSurveyDB.Location = new System.Drawing.Point(112, 19);
            this.tbSurveyDB.Name = "tbSurveyDB";
            this.tbSurveyDB.Size = new System.Drawing.Size(180, 21);
            this.tbSurveyDB.TabIndex = 0;
            this.tbSurveyDB.TextChanged += new System.EventHandler(this.tbSurveyDB_TextChanged);
            this.tbSurveyDB.Leave += new System.EventHandler(this.tbSurveyDB_Leave);
            // 
            // tbTargetDB
            // 
            this.tbTargetDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbTargetDB.BrowseQuery = "Select File(s)";
            this.tbTargetDB.ErrorProviderBuddy = null;
            this.tbTargetDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.AnyGds};
            this.tbTargetDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbTargetDB.Location = new System.Drawing.Point(112, 44);
            this.tbTargetDB.Name = "tbTargetDB";
            this.tbTargetDB.Size = new System.Drawing.Size(180, 21);
            this.tbTargetDB.TabIndex = 1;
            this.tbTargetDB.TextChanged += new System.EventHandler(this.tbTargetDB_TextChanged);
            this.tbTargetDB.Leave += new System.EventHandler(this.tbTargetDB_Leave);
            // 
            // tbPolygonFile
            // 
            this.tbPolygonFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbPolygonFile.BrowseQuery = "Select File(s)";
            this.tbPolygonFile.ErrorProviderBuddy = null;
            this.tbPolygonFile.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.AnyGrids36};
            this.tbPolygonFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbPolygonFile.Location = new System.Drawing.Point(112, 119);
            this.tbPolygonFile.Name = "tbPolygonFile";
            this.tbPolygonFile.Required = false;
            this.tbPolygonFile.Size = new System.Drawing.Size(180, 21);
            this.tbPolygonFile.TabIndex = 23;
            this.tbPolygonFile.TextChanged += new System.EventHandler(this.tbPolygonFile_TextChanged);
            this.tbPolygonFile.Leave += new System.EventHandler(this.tbPolygonFile_Leave);
            // 
            // cmbPolyPrefix
            // 
            this.cmbPolyPrefix.DataSource = null;
            this.cmbPolyPrefix.DefaultValue = "";
            this.cmbPolyPrefix.ErrorProviderBuddy = null;
            this.cmbPolyPrefix.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbPolyPrefix.Force = false;
            this.cmbPolyPrefix.Location = new System.Drawing.Point(112, 92);
            this.cmbPolyPrefix.Name = "cmbPolyPrefix";
            this.cmbPolyPrefix.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbPolyPrefix.Required = true;
            this.cmbPolyPrefix.Size = new System.Drawing.Size(180, 21);
            this.cmbPolyPrefix.TabIndex = 4;
            // 
            // gbBackground
            // 
            this.gbBackground.Controls.Add(this.tbPolygonFile);
            this.gbBackground.Controls.Add(this.lblPolygonFile);
            this.gbBackground.Controls.Add(this.lblSignalWidth);
            this.gbBackground.Controls.Add(this.lblNoise);
            this.gbBackground.Controls.Add(this.tbSignalWidth);
            this.gbBackground.Controls.Add(this.tbNoise);
            this.gbBackground.Controls.Add(this.lblBackgroundValue);
            this.gbBackground.Controls.Add(this.tbBackgroundValue);
            this.gbBackground.Controls.Add(this.btnNoiseWnd);
            this.gbBackground.Controls.Add(this.rbUserDefined);
            this.gbBackground.Controls.Add(this.rbInteractive);
            this.gbBackground.Controls.Add(this.rbBatch);
            this.gbBackground.Controls.Add(this.btnCalculate);
            this.gbBackground.Location = new System.Drawing.Point(14, 171);
            this.gbBackground.Name = "gbBackground";
            this.gbBackground.Size = new System.Drawing.Size(312, 184);
            this.gbBackground.TabIndex = 1;
            this.gbBackground.TabStop = false;
            this.gbBackground.Text = "Background Calculation";
            this.lblPolygonFile.BuddyControl = this.tbPolygonFile;
            this.lblPolygonFile.Location = new System.Drawing.Point(15, 122);
            this.lblPolygonFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPolygonFile.Name = "lblPolygonFile";
            this.lblPolygonFile.Size = new System.Drawing.Size(66, 13);
            this.lblPolygonFile.TabIndex = 22;
            this.lblPolygonFile.Text = "Polygon file:";
            // 
            // lblSignalWidth
            // 
            this.lblSignalWidth.BuddyControl = this.tbSignalWidth;
            this.lblSignalWidth.Location = new System.Drawing.Point(16, 97);
            this.lblSignalWidth.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSignalWidth.Name = "lblSignalWidth";
            this.lblSignalWidth.Size = new System.Drawing.Size(68, 13);
            this.lblSignalWidth.TabIndex = 17;
            this.lblSignalWidth.Text = "Signal width:";
            // 
            // lblNoise
            // 
            this.lblNoise.BuddyControl = this.tbNoise;
            this.lblNoise.Location = new System.Drawing.Point(16, 72);
            this.lblNoise.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblNoise.Name = "lblNoise";
            this.lblNoise.Size = new System.Drawing.Size(37, 13);
            this.lblNoise.TabIndex = 15;
            this.lblNoise.Text = "Noise:";
            this.lblBackgroundValue.BuddyControl = this.tbBackgroundValue;
            this.lblBackgroundValue.Location = new System.Drawing.Point(16, 47);
            this.lblBackgroundValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBackgroundValue.Name = "lblBackgroundValue";
            this.lblBackgroundValue.Size = new System.Drawing.Size(67, 13);
            this.lblBackgroundValue.TabIndex = 11;
            this.lblBackgroundValue.Text = "Background:";
            // 
            // btnNoiseWnd
            // 
            this.btnNoiseWnd.Location = new System.Drawing.Point(131, 150);
            this.btnNoiseWnd.Name = "btnNoiseWnd";
            this.btnNoiseWnd.Size = new System.Drawing.Size(69, 21);
            this.btnNoiseWnd.TabIndex = 6;
            this.btnNoiseWnd.Text = "Noise Wnd";
            this.btnNoiseWnd.UseVisualStyleBackColor = true;
            this.btnNoiseWnd.Click += new System.EventHandler(this.btnNoiseWnd_Click);
            // 
            // rbUserDefined
            // 
            this.rbUserDefined.AutoSize = true;
            this.rbUserDefined.Location = new System.Drawing.Point(206, 20);
            this.rbUserDefined.Name = "rbUserDefined";
            this.rbUserDefined.Size = new System.Drawing.Size(85, 17);
            this.rbUserDefined.TabIndex = 2;
            this.rbUserDefined.Text = "User defined";
            this.rbUserDefined.UseVisualStyleBackColor = true;
            this.rbUserDefined.CheckedChanged += new System.EventHandler(this.rbBackgroundCalculation_CheckedChanged);
            // 
            // rbInteractive
            // 
            this.rbInteractive.AutoSize = true;
            this.rbInteractive.Location = new System.Drawing.Point(112, 20);
            this.rbInteractive.Name = "rbInteractive";
            this.rbInteractive.Size = new System.Drawing.Size(75, 17);
            this.rbInteractive.TabIndex = 1;
            this.rbInteractive.Text = "Interactive";
            this.rbInteractive.UseVisualStyleBackColor = true;
            this.rbInteractive.CheckedChanged += new System.EventHandler(this.rbBackgroundCalculation_CheckedChanged);
            // 
            // rbBatch
            // 
            this.rbBatch.AutoSize = true;
            this.rbBatch.Location = new System.Drawing.Point(7, 20);
            this.rbBatch.Name = "rbBatch";
            this.rbBatch.Size = new System.Drawing.Size(53, 17);
            this.rbBatch.TabIndex = 0;
            this.rbBatch.Text = "Batch";
            this.rbBatch.UseVisualStyleBackColor = true;
            this.rbBatch.CheckedChanged += new System.EventHandler(this.rbBackgroundCalculation_CheckedChanged);
            // 
            // btnCalculate
            // 
            this.btnCalculate.Location = new System.Drawing.Point(206, 150);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(86, 21);
            this.btnCalculate.TabIndex = 7;
            this.btnCalculate.Text = "Calculate Bkg";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // gbPolygon
            // 
            this.gbPolygon.Controls.Add(this.lblPolyPrefix);
            this.gbPolygon.Controls.Add(this.cmbPolyPrefix);
            this.gbPolygon.Controls.Add(this.lblDirectory);
            this.gbPolygon.Controls.Add(this.tbDirectory);
            this.gbPolygon.Controls.Add(this.lblWindowSize);
            this.gbPolygon.Controls.Add(this.tbWindowSize);
            this.gbPolygon.Controls.Add(this.rbUseExist);
            this.gbPolygon.Controls.Add(this.rbCreateWind);
            this.gbPolygon.Location = new System.Drawing.Point(14, 421);
            this.gbPolygon.Name = "gbPolygon";
            this.gbPolygon.Size = new System.Drawing.Size(312, 125);
            this.gbPolygon.TabIndex = 3;
            this.gbPolygon.TabStop = false;
            this.gbPolygon.Text = "Polygon Specification";
            this.lblPolyPrefix.BuddyControl = this.cmbPolyPrefix;
            this.lblPolyPrefix.Location = new System.Drawing.Point(16, 95);
            this.lblPolyPrefix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPolyPrefix.Name = "lblPolyPrefix";
            this.lblPolyPrefix.Size = new System.Drawing.Size(80, 13);
            this.lblPolyPrefix.TabIndex = 26;
            this.lblPolyPrefix.Text = "Polygon prefix:";
            this.lblDirectory.BuddyControl = this.tbDirectory;
            this.lblDirectory.Location = new System.Drawing.Point(16, 70);
            this.lblDirectory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(55, 13);
            this.lblDirectory.TabIndex = 23;
            this.lblDirectory.Text = "Directory:";
            this.lblWindowSize.BuddyControl = this.tbWindowSize;
            this.lblWindowSize.Location = new System.Drawing.Point(16, 45);
            this.lblWindowSize.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblWindowSize.Name = "lblWindowSize";
            this.lblWindowSize.Size = new System.Drawing.Size(70, 13);
            this.lblWindowSize.TabIndex = 20;
            this.lblWindowSize.Text = "Window size:";
            // 
            // rbUseExist
            // 
            this.rbUseExist.AutoSize = true;
            this.rbUseExist.Location = new System.Drawing.Point(9, 20);
            this.rbUseExist.Name = "rbUseExist";
            this.rbUseExist.Size = new System.Drawing.Size(82, 17);
            this.rbUseExist.TabIndex = 0;
            this.rbUseExist.Text = "Use existing";
            this.rbUseExist.UseVisualStyleBackColor = true;
            // 
            // rbCreateWind
            // 
            this.rbCreateWind.AutoSize = true;
            this.rbCreateWind.Location = new System.Drawing.Point(206, 20);
            this.rbCreateWind.Name = "rbCreateWind";
            this.rbCreateWind.Size = new System.Drawing.Size(79, 17);
            this.rbCreateWind.TabIndex = 1;
            this.rbCreateWind.Text = "Create new";
            this.rbCreateWind.UseVisualStyleBackColor = true;
            this.rbCreateWind.CheckedChanged += new System.EventHandler(this.rbCreateWind_CheckedChanged);
            // 
            // rbDip
            // 
            this.rbDip.AutoSize = true;
            this.rbDip.Location = new System.Drawing.Point(206, 20);
            this.rbDip.Name = "rbDip";
            this.rbDip.Size = new System.Drawing.Size(55, 17);
            this.rbDip.TabIndex = 1;
            this.rbDip.Text = "Dipole";
            this.rbDip.UseVisualStyleBackColor = true;
            // 
            // rbMono
            // 
            this.rbMono.AutoSize = true;
            this.rbMono.Location = new System.Drawing.Point(19, 20);
            this.rbMono.Name = "rbMono";
            this.rbMono.Size = new System.Drawing.Size(72, 17);
            this.rbMono.TabIndex = 0;
            this.rbMono.Text = "Monopole";
            this.rbMono.UseVisualStyleBackColor = true;
            // 
            // gbSize
            // 
            this.gbSize.Controls.Add(this.rbDip);
            this.gbSize.Controls.Add(this.rbMono);
            this.gbSize.Location = new System.Drawing.Point(14, 362);
            this.gbSize.Name = "gbSize";
            this.gbSize.Size = new System.Drawing.Size(312, 53);
            this.gbSize.TabIndex = 2;
            this.gbSize.TabStop = false;
            this.gbSize.Text = "Target Type";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(176, 575);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(257, 575);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblTargetID);
            this.groupBox1.Controls.Add(this.lblTargetMask);
            this.groupBox1.Controls.Add(this.lblGroup);
            this.groupBox1.Controls.Add(this.cmbTargetID);
            this.groupBox1.Controls.Add(this.cmbTargetMask);
            this.groupBox1.Controls.Add(this.cmbGroup);
            this.groupBox1.Controls.Add(this.lblSurveyDB);
            this.groupBox1.Controls.Add(this.tbTargetDB);
            this.groupBox1.Controls.Add(this.tbSurveyDB);
            this.groupBox1.Controls.Add(this.lblTargetDB);
            this.groupBox1.Location = new System.Drawing.Point(14, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 153);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input";
            this.lblTargetID.BuddyControl = this.cmbTargetID;
            this.lblTargetID.Location = new System.Drawing.Point(16, 122);
            this.lblTargetID.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetID.Name = "lblTargetID";
            this.lblTargetID.Size = new System.Drawing.Size(57, 13);
            this.lblTargetID.TabIndex = 13;
            this.lblTargetID.Text = "Target ID:";
            this.lblTargetMask.BuddyControl = this.cmbTargetMask;
            this.lblTargetMask.Location = new System.Drawing.Point(16, 97);
            this.lblTargetMask.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetMask.Name = "lblTargetMask";
            this.lblTargetMask.Size = new System.Drawing.Size(70, 13);
            this.lblTargetMask.TabIndex = 11;
            this.lblTargetMask.Text = "Target mask:";
            this.lblGroup.BuddyControl = this.cmbGroup;
            this.lblGroup.Location = new System.Drawing.Point(16, 72);
            this.lblGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(74, 13);
            this.lblGroup.TabIndex = 9;
            this.lblGroup.Text = "Target group:";
            this.lblSurveyDB.BuddyControl = this.tbSurveyDB;
            this.lblSurveyDB.Location = new System.Drawing.Point(16, 22);
            this.lblSurveyDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSurveyDB.Name = "lblSurveyDB";
            this.lblSurveyDB.Size = new System.Drawing.Size(86, 13);
            this.lblSurveyDB.TabIndex = 4;
            this.lblSurveyDB.Text = "Survey gdb/grd:";
            this.lblTargetDB.BuddyControl = this.tbTargetDB;
            this.lblTargetDB.Location = new System.Drawing.Point(16, 47);
            this.lblTargetDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetDB.Name = "lblTargetDB";
            this.lblTargetDB.Size = new System.Drawing.Size(91, 13);
            this.lblTargetDB.TabIndex = 0;
            this.lblTargetDB.Text = "Target database:";
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Location = new System.Drawing.Point(0, 561);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(344, 47);
            this.panelControl1.TabIndex = 4;
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEANALYSETARGET";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            realParameter1.BuddyControl = this.tbSignalWidth;
            realParameter1.DefaultValue = -1E+32;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "SIGNALWIDTH";
            realParameter2.BuddyControl = this.tbNoise;
            realParameter2.DefaultValue = -1E+32;
            realParameter2.HelpDescription = "(none)";
            realParameter2.Name = "NOISE";
            realParameter3.BuddyControl = this.tbBackgroundValue;
            realParameter3.DefaultValue = -1E+32;
            realParameter3.HelpDescription = "(none)";
            realParameter3.Name = "BACKGROUND";
            realParameter4.BuddyControl = this.tbWindowSize;
            realParameter4.DefaultValue = -1E+32;
            realParameter4.HelpDescription = "(none)";
            realParameter4.Name = "WINDOWSIZE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2,
        realParameter3,
        realParameter4};
            stringParameter1.BuddyControl = this.cmbPolyPrefix;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "POLYGONPREFIX";
            stringParameter2.BuddyControl = this.tbDirectory;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "DIRECTORY";
            stringParameter3.BuddyControl = this.cmbTargetID;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "TARGETID";
            stringParameter4.BuddyControl = this.cmbTargetMask;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "TARGETMASK";
            stringParameter5.BuddyControl = this.cmbGroup;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "TARGETGROUP";
            stringParameter6.BuddyControl = this.tbSurveyDB;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "SURVEYFILE";
            stringParameter7.BuddyControl = this.tbTargetDB;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "TARGETGDB";
            stringParameter8.BuddyControl = null;
            stringParameter8.DefaultValue = "";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "SENSORCH";
            stringParameter9.BuddyControl = this.tbPolygonFile;
            stringParameter9.DefaultValue = "";
            stringParameter9.HelpDescription = "(none)";
            stringParameter9.Name = "POLYGONFILE";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5,
        stringParameter6,
        stringParameter7,
        stringParameter8,
        stringParameter9};
            // 
            // uceanalysetarget
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 608);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbSize);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbPolygon);
            this.Controls.Add(this.gbBackground);
            this.Controls.Add(this.panelControl1);
            this.HelpTopicID = "melveza.IXRITRA_GX_CS_SELLANO_UCEANALYSETARGET_RUN";
            this.Name = "uceanalysetarget";
            this.Text = "Calculate signal strength, SNR, and size";
            this.gbBackground.ResumeLayout(false);
            this.gbBackground.PerformLayout();
            this.gbPolygon.ResumeLayout(false);
            this.gbPolygon.PerformLayout();
            this.gbSize.ResumeLayout(false);
            this.gbSize.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region GX.NET Entry Point and Plumbing

        /// <summary>
        /// Restores the three radio choices from the text values that SetExtraToINI stores, so a
        /// stored value only takes effect if it equals a button's Text exactly; changing a button
        /// caption breaks restoring older settings. Defaults are Interactive, Monopole and Create
        /// new.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();
            CSYS.GtString(ini.GroupName, "BGMODE", ref sBackGround);
            // Checking a radio button raises its CheckedChanged handler, which sets the enabled,
            // read-only and required states of the background controls; Interactive is checked
            // first so those states are set even when no mode is stored.
            rbInteractive.Checked = true;
            if (sBackGround.Length > 0)
            {
                if (sBackGround == rbBatch.Text)
                {
                    rbBatch.Checked = true;
                }
                else if (sBackGround == rbUserDefined.Text)
                {
                    rbUserDefined.Checked = true;
                }
            }
            CSYS.GtString(ini.GroupName, "SIZECALC", ref sSizeCalculation);
            rbMono.Checked = true;
            if (sSizeCalculation.Length > 0 && sSizeCalculation == rbDip.Text)
            {
                rbDip.Checked = true;
            }
            CSYS.GtString(ini.GroupName, "POLYSPEC", ref sPolySpecification);
            // Checking Create new raises rbCreateWind_CheckedChanged, which enables the window
            // size box and the target type group before a stored Use existing may switch them off.
            rbCreateWind.Checked = true;
            if (sPolySpecification.Length > 0 && sPolySpecification == rbUseExist.Text)
            {
                rbUseExist.Checked = true;
            }
            CSYS.GtString(ini.GroupName, "DIRECTORY", ref sDirectory);
            // With no stored directory, the default is a _wrk\plys folder under the path
            // CSYS.IGetPath returns for 0; it is written back to the setting before the box shows
            // it.
            if (string.IsNullOrEmpty(sDirectory))
            {
                CSYS.IGetPath(0, ref sDirectory);
                sDirectory = Path.Combine(sDirectory, @"_wrk\plys");
                CSYS.SetString(this.ini.GroupName, "DIRECTORY", sDirectory);
                this.tbDirectory.Value = sDirectory; //Do not move under pervious statement
            }
        }

        /// <summary>
        /// Called from Run on every start, after InitializeForm, to apply the optional title and
        /// polygon suffix settings.
        /// </summary>
        private void ExtendedInitialization()
        {
            InitializeGXTitle();
            InitializeSuffix();
        }

        private void InitializeGXTitle()
        {
            // Starts from the current caption, and the caption is replaced only by a non-empty
            // stored title, so an empty setting keeps the designer caption.
            string sGXTitle = this.Text;
            CSYS.GtString("UCEANALYSETARGET", "GXTITLE", ref sGXTitle);
            if (!String.IsNullOrEmpty(sGXTitle))
            {
                this.Text = sGXTitle;
            }
        }

        private void InitializeSuffix()
        {
            CSYS.GtString("UCEANALYSETARGET", "POLYGONSUFFIX", ref m_strSuffix);
        }

        /// <summary>
        /// Runs the base checks first and only then opens files, so nothing is locked when basic
        /// input is already invalid. A .gdb survey and the target database must each have X and Y
        /// channel symbols; GetXYZChanSymb returning -1 for either records an error on the control
        /// and appends it to strINIError. Every failure is collected rather than returning at the
        /// first one.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool rv = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                rv = false;
            }

            if (rv)
            {
                String msg = String.Empty;

                #region Survey Database Validation

                int xChannelNum = -1;
                int yChannelNum = -1;

                m_strSurveyFile = this.tbSurveyDB.strFilePath();

                //if survey DB is available then check for X and Y
                if (String.Compare(System.IO.Path.GetExtension(m_strSurveyFile), ".gdb", true) == 0)
                {
                    // The extension is compared ignoring case, so a grid survey skips this XY
                    // check. The lock taken here is released at the end of this block, before the
                    // target database reuses the same fields.
                    m_hEDB = CEDB.Load(m_strSurveyFile);
                    m_hDB = m_hEDB.Lock();
                
                    //get index to X channel in Target DB (it must have one by definition)
                    xChannelNum = m_hDB.GetXYZChanSymb(0);
                    yChannelNum = m_hDB.GetXYZChanSymb(1);

                    if (xChannelNum == -1 || yChannelNum == -1) 
                    {
                        msg = "Can not find X and/or Y channel in the survey database.";

                        this.ControlErrorProvider.SetError(tbSurveyDB, msg);

                        strINIError += tbSurveyDB.FormatINIErrorString(msg);

                        rv = false;
                    }

                    m_hEDB.UnLock();                                // Unlock GDB
                }

                #endregion

                #region Target Database Validation

                m_strTargetGDB = this.tbTargetDB.strFilePath();

                // Target database is always checked, whatever the survey type.
                m_hEDB = CEDB.Load(m_strTargetGDB);
                m_hDB = m_hEDB.Lock();

                //get index to X channel in Target DB (it must have one by definition)
                xChannelNum = m_hDB.GetXYZChanSymb(0);
                yChannelNum = m_hDB.GetXYZChanSymb(1);

                if (xChannelNum == -1 || yChannelNum == -1)
                {
                    msg = "Can not find X and/or Y channel in the target database.";

                    this.ControlErrorProvider.SetError(tbTargetDB, msg);

                    strINIError += tbSurveyDB.FormatINIErrorString(msg);

                    rv = false;
                }

                m_hEDB.UnLock();                              // Unlock GDB

                #endregion
            }

            return rv;
        }

        /// <summary>
        /// This method needs to be called after bValidate() and before ini.SyncDiskToMatchCurrentControls();
        /// </summary>
        public void SetExtraToINI()
        {
            //Save user-entered data
            if (this.rbBatch.Checked)
            {
                // The mode is stored by button text; InitializeForm compares against the texts and
                // Execute tests the literal strings "Batch" and "User defined", so these must keep
                // matching the designer captions.
                CSYS.SetString(ini.GroupName, "BGMODE", this.rbBatch.Text);
            }
            else if (this.rbInteractive.Checked)
            {
                CSYS.SetString(ini.GroupName, "BGMODE", this.rbInteractive.Text);
            }
            else if (this.rbUserDefined.Checked)
            {
                CSYS.SetString(ini.GroupName, "BGMODE", this.rbUserDefined.Text);
            }

            if (this.rbMono.Checked)
            {
                CSYS.SetString(ini.GroupName, "SIZECALC", this.rbMono.Text);
            }
            else if(this.rbDip.Checked)
            {
                CSYS.SetString(ini.GroupName, "SIZECALC", this.rbDip.Text );
            }

            // Anything other than Create new is stored as Use existing.
            if (this.rbCreateWind.Checked)
            {
                CSYS.SetString(ini.GroupName, "POLYSPEC", this.rbCreateWind.Text);
            }
            else
            {
                CSYS.SetString(ini.GroupName, "POLYSPEC", this.rbUseExist.Text);
            }
        }

        /// <summary>
        /// Entry Point("Run") of the .GX
        /// </summary>
        [CGXAttribute()]
        public void Run()
        {
            // Starts as OK so a non-interactive run, which never shows the dialog, still reaches
            // Execute.
            DialogResult dr = System.Windows.Forms.DialogResult.OK;

            try
            {
                // ControlErrorProvider is null until InitializeForm has run, so the form is
                // initialized only once even if Run is entered with a form already set up.
                if (base.ControlErrorProvider == null)
                    InitializeForm();

                ExtendedInitialization();

                // See if GX is being run in interactive mode
                m_iInt = CSYS.iInteractive();

                // Turn off interactive so other exception will close the GX properly when thrown.
                CSYS.SetInteractive(0);

                // In interactive mode the dialog's OK handler validates and saves the settings
                // that Execute later reads; in batch mode RefreshControls fills the controls from
                // the stored settings instead, and the rest of the run reads those controls.
                if (m_iInt != 0)     // Interactive mode
                {
                    dr = this.ShowDialog();
                }
                else                    // Batch mode
                {
                    this.ini.RefreshControls();
                }

            }
            catch (ApplicationException ex)
            {
                // An ApplicationException with an empty message is treated as a quiet cancel that
                // skips Execute; any other message aborts the GX.
                if (ex.Message.Length > 0)
                {
                    CSYS.Abort(ex.Message);
                }
                else
                {
                    dr = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }

            //User pressed OK with interactive run
            if (dr == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception ex)
                {
                    // Execute failures abort with the message unless the user requested a stop
                    // (iCheckStop returns 1), in which case the run is cancelled instead;
                    // exceptions with empty messages end the run silently.
                    if (ex.Message.Length > 0)
                    {
                        if (CSYS.iCheckStop() != 1)
                        {
                            CSYS.Abort(ex.Message);
                        }
                        else
                        {
                            CSYS.Cancel();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Validates, stores the radio choices and then writes every bound control to disk, in the
        /// order that SetExtraToINI's note requires. Any exception is shown in a message box and
        /// keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!base.bValidateDialog())
                {
                    // btnOK has DialogResult OK in the designer, so resetting it to None is what
                    // keeps the dialog from closing on invalid input.
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return; 
                }

                // Save the users entered data
                this.SetExtraToINI();

                // Save INI (Input Form Parameters) to disk(CONSOLE.INI)
                ini.SyncDiskToMatchCurrentControls();
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }

                // Clears the accumulated GX error list after the message has been shown.
                CSYS.iClearErrAP();

                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// Fills the background and noise boxes for the selected mode. It validates, copies the
        /// form values into the fields, sets the survey type, builds the Combined channel for a
        /// database survey and then runs the routine for the chosen mode.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            try
            {
                string strINIError = string.Empty;

                // The signal width is checked in every mode except Interactive, where the width
                // box is disabled.
                if (!bValidateInput(ref strINIError, rbInteractive.Checked ? false : true))
                {
                    return;
                }                

                m_strTargetGDB = tbTargetDB.strFilePath();
                m_strSurveyFile = tbSurveyDB.strFilePath();
                sTargetGroup = cmbGroup.strGetName();
                m_strIDChannel= cmbTargetID.strGetName();
                m_strMaskChannel = cmbTargetMask.strGetName();
                m_rSignalWidth = tbSignalWidth.dGetValue();

                SetSurveyFileType();

                // Only a database survey needs a combined channel; a grid survey is read directly.
                // In interactive sessions this step opens the channel picker.
                if (m_iSurveyFileType == 0) //GDB
                {
                    CreateCombinedChannel();
                }

                if (rbBatch.Checked)
                {
                    // Get Background value from Target database
                    GetBackgroundStatsBatch();
                }
                else if (rbInteractive.Checked)
                {
                    // Get Background value from Survey database
                    GetBackgroundStatsInteractive();
                }
                else
                {
                    GetBackgroundStatsUserDefined();
                }

                // Values are written only when both statistics exist; background is mean plus
                // three standard deviations and noise is the standard deviation, e.g. mean 2.0 and
                // deviation 0.5 give background 3.5 and noise 0.5. In User defined mode this
                // replaces whatever the user typed.
                if (m_rMean != -1E+32 && m_rStDev != -1E+32)
                {
                    rBG = m_rMean + (3 * m_rStDev);
                    tbBackgroundValue.SetValue(rBG);

                    rNoise = m_rStDev;
                    tbNoise.SetValue(rNoise);
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }

                CSYS.iClearErrAP();
            }
        }

        /// <summary>
        /// Enabled only in User defined mode by rbBackgroundCalculation_CheckedChanged; it sets
        /// just the noise box from the deviation inside a user-chosen window and leaves the
        /// background box as typed.
        /// </summary>
        private void btnNoiseWnd_Click(object sender, EventArgs e)
        {
            try
            {
                string strINIError = string.Empty;

                // Passes false, since the noise window does not depend on the signal width.
                if (!bValidateInput(ref strINIError, false))
                {
                    return;
                }

                m_strTargetGDB = tbTargetDB.strFilePath();
                m_strSurveyFile = tbSurveyDB.strFilePath();
                sTargetGroup = cmbGroup.strGetName();
                m_strIDChannel = cmbTargetID.strGetName();
                m_strMaskChannel = cmbTargetMask.strGetName();

                SetSurveyFileType();

                // The form is hidden while the window statistics tool or map digitizing runs, then
                // shown again after the statistics come back.
                this.Visible = false;                                  // Hide the GX form for showing ucewindowstats.gx
                if (m_iSurveyFileType == 0)
                {
                    CreateCombinedChannel();
                    GetStatsGdb();  // Invoke UCEWINDOWSTATS.GX for GDB format
                }
                else
                {
                    GetStatsGrd();  // CursorStats.GX for GRID format
                }

                if (m_rStDev != -1E+32)
                {
                    rNoise = m_rStDev;
                    tbNoise.SetValue(rNoise);
                }

                this.Visible = true;
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }

                CSYS.iClearErrAP();
            }
        }

        /// <summary>
        /// FillPolyPrefix refills the polygon prefix combo from the directory and the current
        /// group, preferring the stored POLYGONPREFIX value; the flag tells tbDirectory_Leave that
        /// this work is already done.
        /// </summary>
        private void tbDirectory_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.m_bDirectoryBrowsed = true;

                string polyPrefix = string.Empty;
                CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref polyPrefix);

                uceutils.FillPolyPrefix(cmbPolyPrefix, tbDirectory.Value, cmbGroup.strGetName(), polyPrefix);
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }

                CSYS.iClearErrAP();
            }
        }

        /// <summary>
        /// Refreshes the prefix list only when TextChanged did not already do so since the last
        /// time focus left the box.
        /// </summary>
        private void tbDirectory_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (m_bDirectoryBrowsed)
                {
                    m_bDirectoryBrowsed = false;
                }
                else
                {
                    string sPolyPrefix = string.Empty;
                    CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref sPolyPrefix);

                    uceutils.FillPolyPrefix(cmbPolyPrefix, tbDirectory.Value, cmbGroup.strGetName(), sPolyPrefix);
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }

                CSYS.iClearErrAP();
            }
        }

        /// <summary>
        /// A new target path refills the group list and the ID and mask channel lists, and suggests
        /// a polygon prefix when none is set; the flag stops tbTargetDB_Leave repeating this.
        /// </summary>
        private void tbTargetDB_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_bTargetBrowsed = true;

                FillGroupList();
                FillTargetChannelsList();                
                SetPolyPrefix();
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Same refresh as TextChanged, run only when TextChanged did not already run it.
        /// </summary>
        private void tbTargetDB_Leave(object sender, EventArgs e)
        {
            try
            {
                if (m_bTargetBrowsed)
                {
                    m_bTargetBrowsed = false;
                }
                else
                {
                    FillGroupList();
                    FillTargetChannelsList();
                    SetPolyPrefix();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// The survey file only affects the suggested polygon prefix, which SetPolyPrefix fills
        /// only while the prefix box is empty.
        /// </summary>
        private void tbSurveyDB_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_bSurveyBrowsed = true;
                SetPolyPrefix();
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void tbSurveyDB_Leave(object sender, EventArgs e)
        {
            try
            {
                if (m_bSurveyBrowsed)
                {
                    m_bSurveyBrowsed = false;
                }
                else
                {
                    SetPolyPrefix();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void tbPolygonFile_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_bPolygonFileBrowsed = true;
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void tbPolygonFile_Leave(object sender, EventArgs e)
        {
            try
            {
                if (m_bPolygonFileBrowsed)
                {
                    m_bPolygonFileBrowsed = false;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// The width box returns the dummy value when it holds no number; any edit enables
        /// Calculate only when a number is present.
        /// </summary>
        private void tbSignalWidth_TextChanged(object sender, EventArgs e)
        {
            double dResVal = tbSignalWidth.dGetValue();

            if (dResVal != -1E+32)
            {
                btnCalculate.Enabled = true;
            }
            else
            {
                btnCalculate.Enabled = false;
            }
        }

        /// <summary>
        /// Sets the background group's controls for the sender's mode: Batch computes both values
        /// and needs a signal width; Interactive fills read-only but required values from a window
        /// and takes a polygon file; User defined leaves background and noise editable and required
        /// and offers Noise Wnd. The switch uses the sender's name, not its Checked state.
        /// </summary>
        private void rbBackgroundCalculation_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;            

            if (sPrevBGCalculation == "")
            {
                sPrevBGCalculation = rb.Name;
            }

            switch (rb.Name)
            {
                case "rbBatch":

                    tbBackgroundValue.ReadOnly = true;
                    tbBackgroundValue.Required = false;
                    tbNoise.ReadOnly = true;
                    tbNoise.Required = false;                    

                    tbSignalWidth.Enabled = true;
                    tbSignalWidth.Required = true;

                    tbPolygonFile.Enabled = false;
                    
                    btnNoiseWnd.Enabled = false;

                    // Batch calculation needs a numeric signal width, so Calculate follows the
                    // width box.
                    if (this.tbSignalWidth.dGetValue() != -1E+32)
                    {
                        btnCalculate.Enabled = true;
                    }
                    else
                    {
                        btnCalculate.Enabled = false;
                    }

                    break;

                case "rbInteractive":

                    tbBackgroundValue.ReadOnly = true;
                    tbBackgroundValue.Required = true;
                    tbNoise.ReadOnly = true;
                    tbNoise.Required = true;                   

                    tbSignalWidth.Enabled = false;
                    tbSignalWidth.Required = false;

                    tbPolygonFile.Enabled = true;
                    
                    btnNoiseWnd.Enabled = false;

                    // Interactive calculation needs no width, so Calculate is always available.
                    btnCalculate.Enabled = true;
                    break;

                case "rbUserDefined":

                    tbBackgroundValue.ReadOnly = false;
                    tbBackgroundValue.Required = true;
                    tbNoise.ReadOnly = false;
                    tbNoise.Required = true;                   

                    tbSignalWidth.Enabled = true;
                    tbSignalWidth.Required = false;

                    tbPolygonFile.Enabled = false;
                    
                    btnNoiseWnd.Enabled = true;

                    if (tbSignalWidth.dGetValue() != -1E+32)
                    {
                        btnCalculate.Enabled = true;
                    }
                    else
                    {                        
                        btnCalculate.Enabled = false;
                    }
                    
                    break;
            }

            this.sPrevBGCalculation = rb.Name;
        }

        /// <summary>
        /// The window size is required only when new polygons are created; the target type group is
        /// only relevant then, since the Monopole and Dipole buttons steer the footprint search in
        /// iGetFootprintPoly.
        /// </summary>
        private void rbCreateWind_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = this.rbCreateWind.Checked;

            this.tbWindowSize.Enabled = isChecked;
            this.tbWindowSize.Required = isChecked;

            this.gbSize.Enabled = isChecked;
        }
        #endregion

        //===================================================================
        // GX API CALLS
        //===================================================================

        #region GXAPI

        private void Execute()
        {
            //=====================================================
            CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);
            // NOQCREPORT is set to 1 for the duration of the run and back to 0 before the report
            // is written; the timer call just above pairs with the one near the end, and both
            // values are printed by AddToReport.
            CSYS.SetString("SELLANO", "NOQCREPORT", "1");

            //=====================================================
            // Parse GX form parameters
            CSYS.GtString(ini.GroupName, "TARGETGDB", ref m_strTargetGDB);
            // Everything is read back from the settings rather than the controls, so script runs
            // that never showed the dialog use the stored values.
            CSYS.GtString(ini.GroupName, "SURVEYFILE", ref m_strSurveyFile);
            CSYS.GtString(ini.GroupName, "POLYGONFILE", ref m_strPolygonPLY);
            CSYS.GtString(ini.GroupName, "TARGETGROUP", ref sTargetGroup);
            CSYS.GtString(ini.GroupName, "TARGETID", ref m_strIDChannel);
            CSYS.GtString(ini.GroupName, "BGMODE", ref sBackGround);
            CSYS.GtString(ini.GroupName, "SIZECALC", ref sSizeCalculation);
            CSYS.GtString(ini.GroupName, "POLYSPEC", ref sPolySpecification);
            CSYS.GtString(ini.GroupName, "WINDOWSIZE", ref sWindowSize);
            CSYS.GtString(ini.GroupName, "DIRECTORY", ref sDirectory);
            CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref sPolyPrefix);
            CSYS.GtString(ini.GroupName, "TARGETMASK", ref m_strMaskChannel);
            CSYS.GtString(ini.GroupName, "SENSORCH", ref m_strCommaSepChannels);

            m_rSignalWidth = CSYS.rGetReal(ini.GroupName, "SIGNALWIDTH");
            // Background and noise come from the settings here; only a Batch run with an empty
            // background box recomputes them below.
            rBG = CSYS.rGetReal(ini.GroupName, "BACKGROUND");
            rNoise = CSYS.rGetReal(ini.GroupName, "NOISE");
            m_rAnomalyWindow = CSYS.rGetReal(ini.GroupName, "WINDOWSIZE");

            SetSurveyFileType();

            // A script run has no user to draw a window, so without interaction only Batch or User
            // defined is accepted; any other stored text aborts.
            if (m_iInt == 0 && (!sBackGround.Equals("Batch") && !sBackGround.Equals("User defined")))
            {
                CSYS.Abort(String.Format("\"{0}\" option for background calculation cannot be used in a script.", sBackGround));
            }

            // Setting the buttons also runs their CheckedChanged handlers; later code such as
            // CalcSignal, iGetFootprintPoly and AddToReport reads the buttons, not these strings.
            if (sBackGround.Equals("Batch"))         // Get the background, signal-to-noise in Batch mode
            {
                rbBatch.Checked = true;
            }
            else if (sBackGround.Equals("User defined"))
            {
                rbUserDefined.Checked = true;
            }
            else                                        // Get the background, signal-to-noise in Interactive mode            
            {
                rbInteractive.Checked = true;
            }

            CSYS.GtString(ini.GroupName, "SIZECALC", ref sSizeCalculation);
            // Anything other than the exact Monopole text, including an empty value, selects
            // Dipole.
            if (sSizeCalculation.Equals(rbMono.Text))         // target size calculation with the monopole scenario
            {
                rbMono.Checked = true;                
            }
            else                                                    // target size calculation with the diple scenario
            {
                rbDip.Checked = true;
            }

            CSYS.GtString(ini.GroupName, "POLYSPEC", ref sPolySpecification);
            // A value matching neither button leaves the polygon choice as InitializeForm or the
            // user left it.
            if (sPolySpecification.Equals(rbCreateWind.Text))             // create a new window              
            {
                rbCreateWind.Checked = true;
            }
            else if (sPolySpecification.Equals(rbUseExist.Text))        // use existing window
            {
                rbUseExist.Checked = true;
            }

            // Creating windows needs a numeric size, since each window and each footprint radius
            // derives from it.
            if (rbCreateWind.Checked && m_rAnomalyWindow == -1e32)
            {
                CSYS.Abort("\"Window size\" must be a numeric value.");
            }

            // Skipped when a background button already built the channel this session; in a script
            // run the channels come from the stored SENSORCH list.
            if (m_iSurveyFileType == 0 && !m_bCombinedChannelCreated)      // The input file is a GDB file.            
            {
                CreateCombinedChannel();
            }

            // In Batch mode a background already present in the box, from Calculate or from stored
            // settings, is kept; only an empty box triggers a fresh calculation with the same mean
            // plus three deviations rule as btnCalculate_Click.
            if (rbBatch.Checked && tbBackgroundValue.dGetValue() == -1e32)             // backgrounds, signal-to-noise are evaluated in Batch mode.
            {
                GetBackgroundStatsBatch();
                rBG = m_rMean + (3 * m_rStDev);
                rNoise = m_rStDev;
            }

            if (rBG == -1e32 || rNoise == -1e32)
            {
                CSYS.Abort("Either background or noise value has not been defined.");
            }

            //  Create new back-ground-free channel 
            CalcSignal();

            int iChan = -1;

            //Remove "Combined" channel from the Survey GDB
            if (m_iSurveyFileType == 0)                             // The input file is a GDB file.            
            {
                m_hEDB = CEDB.Load(m_strSurveyGDB);
                m_hDB = m_hEDB.Lock();

                if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists
                {
                    iChan = m_hDB.FindChan(m_strCombinedChannelName);
                    // The Combined channel is temporary: with one channel both names are the user
                    // channel and nothing is deleted; with channels a and b, m_strChannels is
                    // "Combined_a_b" while the channel is "Combined", so it is deleted.
                    if (m_strCombinedChannelName != m_strChannels)
                    {
                        m_hDB.LockSymb(iChan, (int)ELockType.Write, 0);
                        m_hDB.DeleteSymb(iChan);
                    }
                }

                m_hDB.Commit();
                m_hEDB.UnLock();
            }

            //-----------------------------------------------------

            m_hEDB = CEDB.Load(m_strTargetGDB);
            // Loads the four output channels into the open target database.
            m_hEDB.LoadChan(m_strS2NCh);
            m_hEDB.LoadChan(m_strPowerCh);
            m_hEDB.LoadChan(m_strSizeCh);
            m_hEDB.LoadChan(m_strExtentFlagCh);

            CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);
            CSYS.SetString("SELLANO", "NOQCREPORT", "0");

            //Save the parameters INI
            CSYS.SetString(this.ini.GroupName, "SENSORCH", m_strCommaSepChannels);
            // Background, noise and the channel list are written back so a later script run
            // repeats the same values.
            CSYS.SetString(this.ini.GroupName, "BACKGROUND", rBG.ToString());
            CSYS.SetString(this.ini.GroupName, "NOISE", rNoise.ToString());

            // Passes the target database, ID and mask channel names, directory and prefix to the
            // UCEDISPLAYTARGETWINDOWS settings group.
            CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "TARGETDB", m_strTargetGDB);
            CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "IDCHANNEL", m_strIDChannel);
            CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "MASKCHANNEL", m_strMaskChannel);
            CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "DIRECTORY", sDirectory);
            CSYS.SetString("UCEDISPLAYTARGETWINDOWS", "POLYGONPREFIX", sPolyPrefix);

            AddToReport();

            // Runs last, after the settings above are stored, so the metadata records the values
            // actually used.
            FixAllMetadata();
        }

        /// <summary>
        /// Builds one metadata path for the survey file and one for the target database with
        /// MetadataDAO.CreateMetadataPath, and applies the same parameter set to both.
        /// </summary>
        private void FixAllMetadata()
        {
            string[] metadataPaths = 
            {
                Ixritra.GX.CS.SELLANO.ucedao.MetadataDAO.CreateMetadataPath(this.tbSurveyDB.strFilePath()),
                Ixritra.GX.CS.SELLANO.ucedao.MetadataDAO.CreateMetadataPath(this.tbTargetDB.strFilePath()),
            };

            Dictionary<string, string> procParamsDic = this.GetProcessParamsAndValues();

            foreach (string metadataPath in metadataPaths)
            {
                this.FixMetadata(metadataPath, procParamsDic);
            }
        }

        /// <summary>
        /// Builds "GROUP::NAME" keys from the stored settings, e.g. "UCEANALYSETARGET::NOISE".
        /// GXTITLE gets the group name rather than a stored title, and SENSORCH and UCESETUP::UNITS
        /// are added only when non-empty. paramValue is one variable reused for every read.
        /// </summary>
        private Dictionary<string, string> GetProcessParamsAndValues()
        {
            Dictionary<string, string> procParamsDic = new Dictionary<string, string>();

            string paramValue = string.Empty;

            CSYS.GtString(ini.GroupName, "BACKGROUND", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::BACKGROUND", paramValue);

            CSYS.GtString(ini.GroupName, "BGMODE", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::BGMODE", paramValue);

            CSYS.GtString(ini.GroupName, "DIRECTORY", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::DIRECTORY", paramValue);

            procParamsDic.Add(this.ini.GroupName + "::GXTITLE", this.ini.GroupName);

            CSYS.GtString(ini.GroupName, "NOISE", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::NOISE", paramValue);

            CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::POLYGONPREFIX", paramValue);

            CSYS.GtString(ini.GroupName, "POLYGONSUFFIX", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::POLYGONSUFFIX", paramValue);

            CSYS.GtString(ini.GroupName, "POLYSPEC", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::POLYSPEC", paramValue);

            CSYS.GtString(ini.GroupName, "SENSORCH", ref paramValue);
            if (!string.IsNullOrEmpty(paramValue))
            {
                procParamsDic.Add(this.ini.GroupName + "::SENSORCH", paramValue);
            }
            CSYS.GtString(ini.GroupName, "SIGNALWIDTH", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::SIGNALWIDTH", paramValue);

            CSYS.GtString(ini.GroupName, "SIZECALC", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::SIZECALC", paramValue);

            CSYS.GtString(ini.GroupName, "SURVEYFILE", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::SURVEYFILE", paramValue);

            CSYS.GtString(ini.GroupName, "TARGETGDB", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::TARGETGDB", paramValue);

            CSYS.GtString(ini.GroupName, "TARGETGROUP", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::TARGETGROUP", paramValue);

            CSYS.GtString(ini.GroupName, "TARGETID", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::TARGETID", paramValue);

            CSYS.GtString(ini.GroupName, "TARGETMASK", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::TARGETMASK", paramValue);

            CSYS.GtString(ini.GroupName, "WINDOWSIZE", ref paramValue);
            procParamsDic.Add(this.ini.GroupName + "::WINDOWSIZE", paramValue);

            CSYS.GtString("UCESETUP", "UNITS", ref paramValue);
            if (!string.IsNullOrEmpty(paramValue))
            {
                procParamsDic.Add("UCESETUP::UNITS", paramValue);
            }

            return procParamsDic;
        }

        /// <summary>
        /// When the metadata file is missing, the document path is the metadata path cut before the
        /// last ".xml"; a grid is synced with CIMG.Sync and a database with its Sync, through the
        /// editor lock when it is loaded there or a direct open otherwise, before MetadataDAO reads
        /// the path. A path without ".xml", or a document path shorter than four characters, makes
        /// Substring throw.
        /// </summary>
        private void FixMetadata(string metadataPath, Dictionary<string, string> paramValues)
        {
            if (!File.Exists(metadataPath))
            {
                string docPath = metadataPath.Substring(0, metadataPath.ToLower().LastIndexOf(".xml"));

                if (docPath.ToLower().Substring(docPath.Length - 4) == ".grd")
                {
                    CIMG.Sync(docPath);
                }
                else if (docPath.ToLower().Substring(docPath.Length - 4) == ".gdb")
                {
                    try
                    {
                        if (CEDB.iLoaded(docPath) != 0)
                        {
                            CEDB edb = CEDB.Load(docPath);
                            CDB db = edb.Lock();
                            db.Sync();
                            edb.UnLock();
                            edb.Dispose();
                        }
                        else
                        {
                            CDB db = CDB.Open(docPath, "SUPER", "");
                            db.Sync();
                            db.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Sync failures abort the GX with a formatted failure message.
                        CSYS.Abort(CreateGXFailureMessage(ex.Message));
                    }
                }
            }

            MetadataDAO metadata = new MetadataDAO(metadataPath);

            // Only the newest process nodes written for this GX are updated; older recorded runs
            // keep their parameters.
            XmlNodeList processNodes = metadata.GetProcessesFromXML();

            List<XmlNode> currentProcNodes = this.GetCurrentProcessNodes(metadata, processNodes); 

            foreach (XmlNode node in currentProcNodes)
            {
                metadata.SetProcessParameters(node, paramValues);
            }

            metadata.Save();
        }

        /// <summary>
        /// Keeps the process nodes whose simple name equals the group name, ignoring case and
        /// surrounding spaces, and among them only those with the latest timestamp; e.g. times t1
        /// &lt; t2 with two nodes at t2 returns both t2 nodes. Starting from DateTime.MinValue, a
        /// node stamped MinValue is kept only while nothing later has been seen.
        /// </summary>
        private List<XmlNode> GetCurrentProcessNodes(MetadataDAO metadata, XmlNodeList processNodes)
        {
            DateTime latestTimeStamp = DateTime.MinValue; // Wanted to avoid null value comparisons...

            List<XmlNode> currentProcessNodes = new List<XmlNode>();

            foreach (XmlNode node in processNodes)
            {   
                string fullGXName = metadata.GetProcessName(node);
                string simpleGXName = MetadataDAO.GetSimpleName(fullGXName);

                if (simpleGXName.Trim().ToLower() == this.ini.GroupName.Trim().ToLower())
                {
                    DateTime currentTimeStamp = metadata.GetProcessTimeStamp(node);
                    if (currentTimeStamp > latestTimeStamp)
                    {
                        latestTimeStamp = currentTimeStamp;
                        currentProcessNodes.Clear();
                        currentProcessNodes.Add(node);
                    }
                    else if (currentTimeStamp == latestTimeStamp)
                    {
                        currentProcessNodes.Add(node);
                    }
                }
            }

            return currentProcessNodes;
        }

        /// <summary>
        /// Lists the target database channels, sorted, into the ID and mask combos; a stored
        /// TARGETID or TARGETMASK becomes the default only if that channel still exists.
        /// </summary>
        private void FillTargetChannelsList()
        {
            CLST hDBChanLST = null;
            // m_hDB is nulled first so the finally block unlocks only when Lock actually
            // succeeded.
            m_hDB = null;

            try
            {
                cmbTargetMask.Items.Clear();
                cmbTargetID.Items.Clear();

                m_strTargetGDB = tbTargetDB.strFilePath();
                // A missing file leaves both combos empty.
                if (File.Exists(m_strTargetGDB))
                {
                    m_hEDB = CEDB.Load(m_strTargetGDB);
                    m_hDB = m_hEDB.Lock();

                    hDBChanLST = CLST.Create(4096);
                    m_hDB.SymbLST(hDBChanLST, 2);   // get channels list
                    hDBChanLST.Sort(0, 0);

                    string sTargetId = string.Empty;
                    CSYS.GtString(ini.GroupName, "TARGETID", ref sTargetId);

                    if (!string.IsNullOrEmpty(sTargetId) && hDBChanLST.iFindItem(0, sTargetId) != -1)
                    {
                        cmbTargetID.DefaultValue = sTargetId;
                    }

                    cmbTargetID.Init(hDBChanLST, 0);

                    // The blank entry is inserted after the ID combo is initialized, so only the
                    // mask list offers an empty choice; the mask may be left empty while the ID
                    // may not.
                    hDBChanLST.InsertItem(0, "", "-1");

                    sTargetId = string.Empty;
                    CSYS.GtString(ini.GroupName, "TARGETMASK", ref sTargetId);

                    if (!string.IsNullOrEmpty(sTargetId) && hDBChanLST.iFindItem(0, sTargetId) != -1)
                    {
                        cmbTargetMask.DefaultValue = sTargetId;
                    }

                    cmbTargetMask.Init(hDBChanLST, 0);                    
                }
            }
            finally
            {
                if (hDBChanLST != null)
                {
                    hDBChanLST.Dispose();
                }

                // Must unlock GDB while in a finally block as we don't want to hold a DB lock if an exception is thrown
                if (m_hDB != null)
                {
                    m_hEDB.UnLock();  // Unlock GDB
                    m_hDB = null;
                }
            }
        }

        /// <summary>
        /// Same lock and default-restoring pattern as FillTargetChannelsList, for the group combo;
        /// a stored TARGETGROUP is preselected only if that line still exists.
        /// </summary>
        private void FillGroupList()
        {
            CLST hDBGroupLST = null;
            m_hDB = null;

            try
            {
                cmbGroup.Items.Clear();                

                m_strTargetGDB = tbTargetDB.strFilePath();
                if (File.Exists(m_strTargetGDB))
                {                    
                    m_hEDB = CEDB.Load(m_strTargetGDB);
                    m_hDB = m_hEDB.Lock();

                    hDBGroupLST = CLST.Create(4096);
                    m_hDB.SymbLST(hDBGroupLST, 1);           // get line list

                    hDBGroupLST.Sort(0, 0);

                    string sTargetGroup = string.Empty;
                    CSYS.GtString(ini.GroupName, "TARGETGROUP", ref sTargetGroup);
                    if (!string.IsNullOrEmpty(sTargetGroup) && hDBGroupLST.iFindItem(0, sTargetGroup) != -1)
                    {
                        cmbGroup.DefaultValue = sTargetGroup;
                    }

                    cmbGroup.Init(hDBGroupLST, 0);
                }
            }
            finally
            {
                if (hDBGroupLST != null)
                {
                    hDBGroupLST.Dispose();
                }

                // Must unlock GDB while in a finally block as we don't want to hold a DB lock if an exception is thrown
                if (null != m_hDB)
                {
                    m_hEDB.UnLock();  // Unlock GDB
                    m_hDB = null;
                }
            }
        }

        private void SetPolyPrefix()
        {
            if (String.IsNullOrEmpty(cmbPolyPrefix.strGetName()))
            {
               m_strSurveyFile = tbSurveyDB.strFilePath();
               m_strTargetGDB = tbTargetDB.strFilePath();

               if (!String.IsNullOrEmpty(m_strSurveyFile) && File.Exists(m_strSurveyFile) &&
                    !String.IsNullOrEmpty(m_strTargetGDB) && File.Exists(m_strTargetGDB))
                {
                    Regex r = new Regex(@"\w+_@@\w+[\[0-9\]]*@@$");

                    // We need just the file base name without the extensions
                    string sTempStr = Path.GetFileNameWithoutExtension(m_strSurveyFile);

                    // Check if we have a cleaned survey
                    if (r.IsMatch(sTempStr))
                    {
                        sTempStr = sTempStr.Substring(0, sTempStr.IndexOf("_@@"));
                    }
                    sPolyPrefix = String.Format("{0}_{1}", sTempStr, Path.GetFileNameWithoutExtension(m_strTargetGDB));
                    cmbPolyPrefix.SetName(sPolyPrefix);
                }
            }
        }

        /// <summary>
        /// Checks survey and target files, group and target ID, and optionally the signal width,
        /// collecting every failure rather than stopping at the first; each failure marks its
        /// control and is appended to strINIError. The survey must be an existing .gdb or .grd and
        /// the target an existing .gdb, extensions compared ignoring case; the mask is optional.
        /// </summary>
        private bool bValidateInput(ref string strINIError, bool bCheckSignalWidth)
        {
            string strMsg = string.Empty;
            bool bReturn = true;

            // Earlier marks are cleared so only the current problems show.
            ControlErrorProvider.Clear();

            string sTempStr = tbSurveyDB.strFilePath();
            if ( !string.IsNullOrEmpty(sTempStr) )
            {
                string fileExt = Path.GetExtension(sTempStr);

                if (string.Compare(fileExt, ".gdb", true) == 0 || string.Compare(fileExt, ".grd", true) == 0)
                {
                    if (!File.Exists(sTempStr))
                    {
                        strMsg = "Survey file doesn't exist.";
                        bReturn = false;
                    }
                }
                else
                {
                    strMsg = "Survey file must be a GDB or GRD.";
                    bReturn = false;
                }

            }
            else
            {
                strMsg = "Survey file cannot be empty.";
                bReturn = false;
            }

            if ( !string.IsNullOrEmpty( strMsg ) )
            {
                ControlErrorProvider.SetError(this.tbSurveyDB, strMsg);
                strINIError = strINIError + tbSurveyDB.FormatINIErrorString( strMsg );
            }

            strMsg = string.Empty;

            sTempStr = tbTargetDB.strFilePath();
            if (!string.IsNullOrEmpty(sTempStr))
            {
                string fileExt = Path.GetExtension(sTempStr);

                if (string.Compare(fileExt, ".gdb", true) == 0)
                {
                    if (!File.Exists(sTempStr))
                    {
                        strMsg = "Target GDB doesn't exist.";
                        bReturn = false;
                    }
                }
                else
                {
                    strMsg = "Target file must be a GDB.";
                    bReturn = false;
                }
            }
            else
            {
                strMsg = "Target GDB cannot be empty.";
                bReturn = false;
            }

            if (!string.IsNullOrEmpty(strMsg))
            {
                ControlErrorProvider.SetError(this.tbTargetDB, strMsg);
                strINIError = strINIError + tbSurveyDB.FormatINIErrorString(strMsg);
            }

            strMsg = string.Empty;
            if (string.IsNullOrEmpty( cmbGroup.strGetName() ))
            {
                strMsg = "Target group cannot be empty";
                bReturn = false;
            }

            if (!string.IsNullOrEmpty(strMsg))
            {
                ControlErrorProvider.SetError(this.cmbGroup, strMsg);
                strINIError = strINIError + tbSurveyDB.FormatINIErrorString(strMsg);
            }

            strMsg = string.Empty;
            if (string.IsNullOrEmpty(this.cmbTargetID.strGetName()))
            {
                strMsg = "Target ID cannot be empty";
                bReturn = false;
            }

            if (!string.IsNullOrEmpty(strMsg))
            {
                ControlErrorProvider.SetError(cmbTargetID, strMsg);
                strINIError = strINIError + tbSurveyDB.FormatINIErrorString(strMsg);
            }

            if (bCheckSignalWidth)
            {
                strMsg = string.Empty;
                if (tbSignalWidth.dGetValue() == -1e32)
                {
                    strMsg = "Signal width must be a numeric value.";
                    bReturn = false;
                }

                if (!string.IsNullOrEmpty(strMsg))
                {
                    ControlErrorProvider.SetError(tbSignalWidth, strMsg);
                    strINIError = strINIError + tbSurveyDB.FormatINIErrorString(strMsg);
                }
            }

            return bReturn;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// to create a channel called Combined from a list of selected channels and update ARRAY %GROUP%
        /// </summary>
        private void CreateCombinedChannel()
        {
            CLST hChanLst = null;
            CLST hSelLst = null;
            m_hDB = null;

            string strChannelName = "";
            string strChanStuff = "";
            int Chan;
            int iSelect;

            try
            {
                hChanLst = CLST.Create(64);
                hSelLst = CLST.Create(64);

                // The survey database stays locked for the whole method; the finally block commits
                // and unlocks even when a step throws.
                m_hEDB = CEDB.Load(m_strSurveyGDB);
                m_hDB = m_hEDB.Lock();                                      // Lock GDB for R/W

                uceutils.DbChanLST(m_hDB, hChanLst);
                hChanLst.Sort(0, 0);
                                
                // Without a user, the selection comes from SENSORCH split on ';'. With a user, a
                // two-panel picker is shown, a non-zero return aborts, and the picked names are
                // stored back to SENSORCH joined by ';'.
                if(m_iInt != 1) // batch mode
                {
                    object[] channelNames = m_strCommaSepChannels.Split(';');
                    for(int i = 0; i < channelNames.Length; i++)
                    {
                        hSelLst.AddItem((String)channelNames[i], "0");
                    }
                }
                else
                {
                    if (CGUI.iTwoPanelSelection((IWin32Window)this, hChanLst, hSelLst, "Select Channels to Process") != 0)	// Get target group
                    {
                        CSYS.Abort("No Channels to Process.");
                    }

                    m_strCommaSepChannels = "";
                    for (int i = 0; i < hSelLst.iSize(); i++)
                    {
                        hSelLst.GtItem(0, i, ref strChannelName);
                        if (i > 0) {
                            m_strCommaSepChannels += ";";
                        }
                        m_strCommaSepChannels += strChannelName;
                    }
                    CSYS.SetString(ini.GroupName, "SENSORCH", m_strCommaSepChannels);
                }

                m_nchans = hSelLst.iSize();
                // More than four channels throw before anything is written to the database.
                if (m_nchans > 4) //We only allow 4 channels at any one time....
                {
                    throw new Exception("Incorrect use of GX.  You can only select up to 4 channels belonging to the same instrument");
                }

                // Builds both a name and an expression; for channels a, b and c the expression is
                // "Combined=a+b+c;" and m_strChannels becomes "Combined_a_b_c". Any existing
                // Combined channel is deleted and recreated as a double channel, then the
                // expression is applied to each selected line.
                if ( m_nchans > 1 )
                {
                    m_strCombinedChannelName = "Combined";
                    m_strChannels = m_strCombinedChannelName;
                    strChanStuff = m_strCombinedChannelName + "=";
                    for (int i = 0; i < m_nchans; i++)
                    {
                        hSelLst.GtItem(0, i, ref strChannelName);
                        m_strChannels = m_strChannels + "_" + strChannelName;
                        strChanStuff += strChannelName;
                        if (i < (m_nchans - 1))
                        {
                            strChanStuff += "+";
                        }
                        else
                        {
                            strChanStuff += ";";
                        }
                    }

                    if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists
                    {
                        Chan = m_hDB.FindChan(m_strCombinedChannelName);
                        m_hDB.LockSymb(Chan, (int)ELockType.Write, 0);
                        m_hDB.DeleteSymb(Chan);
                    }
                    Chan = m_hDB.CreateSymb(m_strCombinedChannelName, (int)EType.Channel, 0, (int)EChanType.VV_DOUBLE);
                    m_hDB.Commit();

                    CEXP hExp = CEXP.Create(m_hDB, strChanStuff, (int)EExpUseVV.Double);
                    // Each selected line gets its own evaluation of the expression; unselected
                    // lines keep no Combined values.
                    Line = m_hDB.FirstSelLine();
                    while (m_hDB.iIsLineValid(Line) == 1)
                    {
                        CDU.Math(m_hDB, Line, hExp);
                        Line = m_hDB.NextSelLine(Line);
                    }
                    hExp.Dispose();
                }
                else if (m_nchans == 1)
                {
                    // With one channel no new channel is made and both names point at the selected
                    // channel; with none selected neither branch runs and the previous names
                    // remain.
                    hSelLst.GtItem(0, 0, ref m_strChannels);
                    m_strCombinedChannelName = m_strChannels;
                }

                // The current selection is saved, lines whose names start with "sorted" in any
                // case are deleted across the selection set by Select("", 0), and the saved
                // selection is restored. The walk restarts at the first line after each deletion
                // rather than advancing from the deleted line.
                iSelect = m_hDB.GetSelect();

                // Delete all intermediate sorted lines, which might be created
                // thru calculating polygons statistics or background with this GX
                m_hDB.Select("", 0);
                Line = m_hDB.FirstSelLine();
                while (1 == m_hDB.iIsLineValid(Line))
                {
                    String lineName = "";
                    m_hDB.IGetSymbName(Line, ref lineName);
                    if (lineName.ToLower().StartsWith("sorted"))
                    {
                        m_hDB.LockSymb(Line, (int)ELockType.Write, -1);
                        m_hDB.DeleteSymb(Line);
                        Line = m_hDB.FirstSelLine();
                        continue;
                    }
                    Line = m_hDB.NextSelLine(Line);
                }

                m_hDB.SetSelect(iSelect);

                // Set only when every step above succeeded.
                m_bCombinedChannelCreated = true;
            }
            finally
            {
                if (hChanLst != null)
                {
                    hChanLst.Dispose();
                }

                if (hSelLst != null)
                {
                    hSelLst.Dispose();
                }

                if (m_hDB != null)	// Must unlock the GDB while in a finally block,  we don't want to hold a DB lock if an exception is thrown
                {
                    m_hDB.Commit();
                    m_hEDB.UnLock();                                              // Unlock GDB
                    m_hDB = null;
                }
            }
        }

        //-----------------------------
        // Calculate mean value for 5 values. It needs 5 points in the middle of the anomaly
        // to select the first cubic function to calculate polygons.
        private double dGetMean(double[] dSS)
        {
            // Returns the median, not the mean, of the first five values: a copy is
            // selection-sorted and its middle element returned, e.g. {5, 1, 4, 2, 3} gives 3. The
            // input must hold at least five values and is not changed.
            int i, j;
            double d;
            double[] dSort = new double[5];
            for (i = 0; i < 5; i++)
            {
                dSort[i] = dSS[i];
            }

            for (i = 0; i < 4; i++)
            {
                for (j = i + 1; j < 5; j++)
                {
                    if (dSort[i] > dSort[j])
                    {
                        d = dSort[i];
                        dSort[i] = dSort[j];
                        dSort[j] = d;
                    }
                }
            }
            return dSort[2];
        }

        /// <summary>
        /// Traces a footprint in a sub-grid, returning 0 with a polygon in hXPlyVV/hYPlyVV, or 1
        /// when the target is dismissed. It centres on the grid peak nearest (rX, rY) that reaches
        /// the background, casts one radial profile per 15° sector out to twice the window size,
        /// and takes on each profile the point where the signal falls below background or turns
        /// upward. The points are smoothed and interpolated into the polygon, and iExtentFlag is
        /// set when too many profiles end without an edge.
        /// </summary>
        private short iGetFootprintPoly(long Len, string strGrid, double[] pdXBuf, double[] pdYBuf, double[] pdDBuf, double dBackGround, ref CVV hXPlyVV, ref CVV hYPlyVV, double rX, double rY, double m_rAnomalyWindow, ref int iExtentFlag)
        {
            short rc = 1;
            double x, y;
            double dC = -1.0E+32;                       // dummy value
            double dRad = Math.PI;
            // 24 sectors of 15° cover the circle; dAA holds each sector's upper bound, 15°, 30° up
            // to 360°, in radians.
            double dDifA = 15.0 * dRad / 180.0;         // angle of a sector
            int iNun = 24;                              // number of sectors
            double dRad2 = dRad * 2.0;
            double[] dAA;                               // sector end angles
            long[] lNumbers;                            // number of points per sector
            double[] dCMin_x;                           // footprint X
            double[] dCMin_y;                           // footprint Y
            double[] pdDist;                            // squared distances to the peak
            double[] ppChB;                             // profile values
            long[] lCloseP;                             // sector of each point
            long[] lOrder;                              // point order sorted by sector and distance
            long dRL;
            double vt, Dist, temp_x;
            long lIdx, lIdx2, lXCloseP, lLast, lTemp, lSwap, lStart;
            double rXNNG = -1E+32, rYNNG = -1E+32, rCmax = -9E+31;
            int j, m, dOut, iMin, k;
            int iNumGrap = 0;
            double rMin, rRadius, rAngle, rXEnd, rYEnd, rStep;

            CVV hDistVV = null;
            CVV hXProfVV = null;
            CVV hYProfVV = null;
            CVV hZProfVV = null;
            CVV hPeakXVV = null;
            CVV hPeakYVV = null;
            CVV hPeakZVV = null;
            CIMG hImg = null;
            CIMG hPeakImg = null;

            try
            {
                dRL = Len;

                dAA = new double[iNun];
                lNumbers = new long[iNun];
                dCMin_x = new double[iNun];
                dCMin_y = new double[iNun];
                for (j = 0; j < iNun; j++)
                {
                    dAA[j] = (j + 1) * dDifA;
                    lNumbers[j] = 0;
                    dCMin_x[j] = dC;
                    dCMin_y[j] = dC;
                }

                // The output polygon starts as 24 dummy vertices; sectors without profile samples
                // keep the dummy and are dropped near the end.
                hXPlyVV.SetLen(iNun);
                hYPlyVV.SetLen(iNun);
                hXPlyVV.FillReal(dC);
                hYPlyVV.FillReal(dC);

                // remove target points which are not measureable.
                j = 0;
                // Compacts the three arrays in place, shifting later entries down over any point
                // with a dummy X, Y or value and shrinking dRL; j is not advanced after a removal
                // so the shifted-in point is checked too.
                while (j < dRL)
                {
                    if (pdXBuf[j] == dC || pdYBuf[j] == dC || pdDBuf[j] == dC)
                    {
                        dRL--;
                        for (m = j; m < dRL; m++)
                        {
                            pdXBuf[m] = pdXBuf[m + 1];
                            pdYBuf[m] = pdYBuf[m + 1];
                            pdDBuf[m] = pdDBuf[m + 1];
                        }
                    }
                    else
                    {
                        j++;
                    }
                }

                // lCloseP needs at least 24 entries as well as one per remaining point.
                long nGSize = ((dRL > iNun) ? dRL : iNun);
                lCloseP = new long[nGSize];
                pdDist = new double[dRL];

                hPeakXVV = CVV.Create(1, 0);
                hPeakYVV = CVV.Create(1, 0);
                hPeakZVV = CVV.Create(1, 0);

                // GetPeak
                CPGU.GridPeak(strGrid, (int)EPKMask.NMax, hPeakXVV, hPeakYVV, hPeakZVV);
                // Peaks below the background are set to dummy and removed with their X and Y
                // before any location is used.
                if (hPeakXVV.iLength() > 0)
                {
                    for (j = 0; j < hPeakXVV.iLength(); j++)
                    {
                        if (hPeakZVV.rGetReal(j) < dBackGround)
                        {
                            hPeakZVV.SetReal(j, -1E+32);
                        }
                    }

                    CVVU.RemoveDummy3(hPeakXVV, hPeakYVV, hPeakZVV);
                    if (hPeakXVV.iLength() > 0)
                    {
                        int iUnit = 0;
                        double rDx = 0.0;
                        double rDy = 0.0;
                        double rX0 = 0.0;
                        double rY0 = 0.0;
                        double rOther = 0.0;

                        // GridStat supplies cell sizes and origin; the shared iUnit and rOther
                        // references only absorb values not needed here. A peak at column index 10
                        // with cell size 0.5 and origin 100 becomes x = 10 · 0.5 + 100 = 105.
                        CIMU.GridStat(strGrid, ref iUnit, ref iUnit, ref iUnit, ref rDx,
                            ref rDy, ref iUnit, ref rX0, ref rY0, ref rOther, ref rOther, ref rOther);
                        hPeakImg = CIMG.CreateFile((int)EImage.Grid, strGrid, 0);
                        // Grid value at the target location itself; for Monopole, peaks lower than
                        // it are given dummy coordinates before the nearest peak is chosen.
                        double dNoiseC = hPeakImg.rGetZ(rX, rY);

                        for (j = 0; j < hPeakXVV.iLength(); j++)
                        {
                            if (rbMono.Checked && hPeakZVV.rGetReal(j) < dNoiseC)
                            {
                                hPeakXVV.SetReal(j, -1E+32);
                                hPeakYVV.SetReal(j, -1E+32);
                            }
                            else
                            {
                                // convert peak grid indices to coordinates
                                hPeakXVV.SetReal(j, hPeakXVV.rGetReal(j) * rDx + rX0);
                                hPeakYVV.SetReal(j, hPeakYVV.rGetReal(j) * rDy + rY0);
                            }
                        }

                        // The nearest remaining peak becomes the centre (rXNNG, rYNNG) and its
                        // value rCmax; without one, rc stays 1.
                        int iOut = CVVU.iCloseXY(hPeakXVV, hPeakYVV, rX, rY);
                        if (iOut != -1)
                        {
                            rXNNG = hPeakXVV.rGetReal(iOut);
                            rYNNG = hPeakYVV.rGetReal(iOut);
                            rCmax = hPeakZVV.rGetReal(iOut);
                            rc = 0;
                        }
                    }
                }
                // rCmax starts at -9E+31, so a background above that value dismisses a target with
                // no chosen peak, and a chosen peak below background is dismissed too.
                if (rCmax < dBackGround)
                {
                    rc = 1;
                }

                // target anomalies is dismissed.
                if (rc == 1)
                {
                    return rc;
                }

                // assign each point to a sector around the peak
                for (j = 0; j < dRL; j++)
                {
                    x = pdXBuf[j];
                    y = pdYBuf[j];
                    // A point exactly on the centre has no direction and is marked dummy.
                    if ((y - rYNNG == 0) && (x - rXNNG) == 0)
                    {
                        pdDist[j] = -1E+32;
                    }
                    else
                    {
                        // vt is a bearing measured clockwise from north (π/2 minus the arctangent,
                        // wrapped into 0..2π). A point due east gives arctangent 0, vt = 90°,
                        // sector 6, whose range is 90° to 105°; a point due north gives vt = 0,
                        // sector 0. Squared distance is stored only for points placed in a sector.
                        vt = CMATH.rArcTan2(y - rYNNG, x - rXNNG);
                        vt = dRad / 2.0 - vt;
                        if (vt < 0.0)
                        {
                            vt = vt + dRad2;
                        }
                        dOut = 0;
                        for (m = 0; m < iNun; m++)
                        {
                            if (vt >= dAA[m] - dDifA && vt < dAA[m])
                            {
                                lCloseP[j] = m;
                                lNumbers[m]++;
                                pdDist[j] = (y - rYNNG) * (y - rYNNG) + (x - rXNNG) * (x - rXNNG);
                                dOut++;
                                break;
                            }
                        }
                        if (dOut == 0)
                        {
                            pdDist[j] = -1E+32;
                        }
                    }
                }

                // remove the directional points with no target anomalies measured.
                j = 0;
                // Second compaction drops points marked dummy above from all five arrays and
                // records each kept point's index in lOrder.
                lOrder = new long[dRL];
                while (j < dRL)
                {
                    if (pdDist[j] == -1E+32)
                    {
                        dRL--;
                        for (m = j; m < dRL; m++)
                        {
                            pdXBuf[m] = pdXBuf[m + 1];
                            pdYBuf[m] = pdYBuf[m + 1];
                            pdDBuf[m] = pdDBuf[m + 1];
                            lCloseP[m] = lCloseP[m + 1];
                            pdDist[m] = pdDist[m + 1];
                        }
                    }
                    else
                    {
                        lOrder[j] = j;
                        j++;
                    }
                }

                // rearrange the directional points in a single sort.
                for (j = 0; j < dRL; j++)
                {
                    // Selection-sorts lOrder by sector, then by distance within a sector, swapping
                    // whenever a later entry compares lower and updating the current key after
                    // each swap.
                    lIdx = lOrder[j];
                    Dist = pdDist[lIdx];
                    lXCloseP = lCloseP[lIdx];
                    for (m = j + 1; m < dRL; m++)
                    {
                        lIdx2 = lOrder[m];
                        lLast = lCloseP[lIdx2];
                        lTemp = (lLast > lXCloseP) ? 1 : (lLast < lXCloseP ? -1 : 0);
                        if (lTemp == 0)
                        {
                            temp_x = pdDist[lIdx2];
                            lTemp = (temp_x > Dist) ? 1 : (temp_x < Dist ? -1 : 0);
                        }
                        if (lTemp == -1)
                        {
                            lSwap = lOrder[j];
                            lOrder[j] = lOrder[m];
                            lOrder[m] = lSwap;
                            lIdx = lOrder[j];
                            lXCloseP = lCloseP[lIdx];
                            Dist = pdDist[lIdx];
                        }
                    }
                }

                // The profiles below are sampled from the whole sub-grid image.
                hImg = CIMG.CreateFile((int)EImage.Grid, strGrid, 0);

                hDistVV = CVV.Create(1, 2);
                hXProfVV = CVV.Create(1, 2);
                hYProfVV = CVV.Create(1, 2);
                hZProfVV = CVV.Create(1, 0);

                //
                // Get target profiles from center point to circle
                //
                for (j = 0; j < iNun; j++)
                {
                    // Each profile runs from the centre to radius 2 × window at the sector's
                    // middle angle j·15° + 7.5°, measured from the x axis with cos and sin; the
                    // end points are resampled every 0.05 coordinate units, e.g. window 2 gives
                    // radius 4 and 4/0.05 + 1 = 81 samples. Dummy samples are removed and the
                    // remaining count replaces lNumbers[j].
                    rRadius = 2 * m_rAnomalyWindow;
                    rAngle = j * dDifA + dDifA / 2.0;
                    rXEnd = rXNNG + rRadius * Math.Cos(rAngle);
                    rYEnd = rYNNG + rRadius * Math.Sin(rAngle);
                    hDistVV.SetLen(2);
                    hDistVV.SetReal(0, 0.0);
                    hDistVV.SetReal(1, rRadius);
                    hXProfVV.SetLen(2);
                    hXProfVV.SetReal(0, rXNNG);
                    hXProfVV.SetReal(1, rXEnd);
                    hYProfVV.SetLen(2);
                    hYProfVV.SetReal(0, rYNNG);
                    hYProfVV.SetReal(1, rYEnd);
                    rStep = 0.05;
                    CVVU.Spline(hDistVV, hXProfVV, hXProfVV, Convert.ToInt32(rRadius / rStep) + 1, 0.0, rStep, 1E+32, 0, 0);
                    CVVU.Spline(hDistVV, hYProfVV, hYProfVV, Convert.ToInt32(rRadius / rStep) + 1, 0.0, rStep, 1E+32, 0, 0);
                    CIMU.ProfileVV(hImg, hXProfVV, hYProfVV, hZProfVV);
                    CVVU.RemoveDummy3(hXProfVV, hYProfVV, hZProfVV);
                    lNumbers[j] = hZProfVV.iLength();

                    if (lNumbers[j] > 0)
                    {
                        ppChB = new double[lNumbers[j]];
                        for (m = 0; m < lNumbers[j]; m++)
                        {
                            ppChB[m] = hZProfVV.rGetReal(m);
                        }
                        lStart = 0;
                        // For Dipole, a minimum among the samples before the last that lies more
                        // than 6 noise below background and is followed by a rise marks a negative
                        // lobe, and the edge search starts there; e.g. background 3 and noise 0.5
                        // put the threshold at 0.
                        if (rbDip.Checked)
                        {
                            rMin = ppChB[0];
                            iMin = 0;
                            for (m = 1; m < lNumbers[j] - 1; m++)
                            {
                                if (ppChB[m] < rMin)
                                {
                                    rMin = ppChB[m];
                                    iMin = m;
                                }
                            }
                            if (rMin < dBackGround - 6 * rNoise && iMin + 1 < lNumbers[j] && ppChB[iMin + 1] > rMin)
                            {
                                lStart = iMin;
                            }
                        }

                        // If no edge is found, the vertex defaults to the profile's last sample
                        // and iNumGrap is not counted.
                        x = hXProfVV.rGetReal((int)lNumbers[j] - 1);
                        y = hYProfVV.rGetReal((int)lNumbers[j] - 1);

                        if (rbMono.Checked)
                        {
                            // k = 1 when some sample before the last exceeds the centre value,
                            // meaning the centre is not the profile's highest point; then the
                            // first upturn ends the search, while with k = 0 an upturn only counts
                            // beyond the profile's midpoint. A sample below background ends it in
                            // both cases.
                            k = 0;
                            for (m = 0; m < (int)lNumbers[j] - 1; m++)
                            {
                                if (ppChB[m] > ppChB[0])
                                {
                                    k = 1;
                                    break;
                                }
                            }

                            for (m = 0; m < (int)lNumbers[j] - 1; m++)
                            {
                                if (ppChB[m] < dBackGround)
                                {
                                    x = hXProfVV.rGetReal(m);
                                    y = hYProfVV.rGetReal(m);
                                    iNumGrap++;
                                    break;
                                }
                                else if (k == 0 && m > (int)(0.5 * lNumbers[j]) && m < (int)lNumbers[j] - 1 && ppChB[m] < ppChB[m + 1])
                                {
                                    x = hXProfVV.rGetReal(m);
                                    y = hYProfVV.rGetReal(m);
                                    iNumGrap++;
                                    break;
                                }
                                else if (k == 1 && m < (int)lNumbers[j] - 1 && ppChB[m] < ppChB[m + 1])
                                {
                                    x = hXProfVV.rGetReal(m);
                                    y = hYProfVV.rGetReal(m);
                                    iNumGrap++;
                                    break;
                                }
                            }
                        }
                        else if (lStart == 0)
                        {
                            // Dipole without a negative lobe: the edge is the first sample below
                            // background.
                            for (m = 0; m < (int)lNumbers[j] - 1; m++)
                            {
                                if (ppChB[m] < dBackGround)
                                {
                                    x = hXProfVV.rGetReal(m);
                                    y = hYProfVV.rGetReal(m);
                                    iNumGrap++;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Dipole with a lobe: starting at the minimum, the edge is the first
                            // sample still above background whose next sample is higher.
                            for (m = (int)lStart; m < (int)lNumbers[j] - 1; m++)
                            {
                                if (ppChB[m + 1] - ppChB[m] > 0 && ppChB[m] > dBackGround)
                                {
                                    x = hXProfVV.rGetReal(m);
                                    y = hYProfVV.rGetReal(m);
                                    iNumGrap++;
                                    break;
                                }
                            }
                        }
                        dCMin_x[j] = x;
                        dCMin_y[j] = y;
                    }
                }
                // iNumGrap counts profiles whose edge was found before their end; with 24 sectors,
                // 20 found edges leave 4 misses, more than 3, so the target is flagged as reaching
                // beyond the survey data.
                if (iNun - iNumGrap > 3)
                {
                    iExtentFlag = 1;   // Target Extent is off lines or ends due to hitting the edge of the survey
                }

                // remove dummies
                j = 0;
                // Drops sectors with no samples, shrinking iNun, so the polygon can end up with
                // fewer than 24 vertices.
                while (j < iNun)
                {
                    if (dCMin_x[j] == dC || dCMin_y[j] == dC)
                    {
                        iNun--;
                        for (m = j; m < iNun; m++)
                        {
                            dCMin_x[m] = dCMin_x[m + 1];
                            dCMin_y[m] = dCMin_y[m + 1];
                        }
                    }
                    else
                    {
                        j++;
                    }
                }

                // filter to remove high frequency noise (smooth out),use 20% up and down points to remove
                for (j = 0; j < iNun; j++)
                {
                    // Circular three-point smoothing with weights 0.2, 0.6 and 0.2, wrapping at
                    // both ends; neighbours 10 and 20 around 12 give 2 + 7.2 + 4 = 13.2.
                    x = dCMin_x[(j - 1 + iNun) % iNun] * 0.2 + dCMin_x[j] * 0.6 + dCMin_x[(j + 1) % iNun] * 0.2;
                    y = dCMin_y[(j - 1 + iNun) % iNun] * 0.2 + dCMin_y[j] * 0.6 + dCMin_y[(j + 1) % iNun] * 0.2;

                    hXPlyVV.SetReal(j, x);
                    hYPlyVV.SetReal(j, y);
                }
                // The vectors are cut to the surviving vertex count before interpolation, so the
                // dummy tail never reaches the polygon.
                hXPlyVV.SetLen(iNun);
                hYPlyVV.SetLen(iNun);
                CVVU.Interp(hXPlyVV, 4, 0);
                CVVU.Interp(hYPlyVV, 4, 0);
            }
            finally
            {
                if (hDistVV != null)
                {
                    hDistVV.Dispose();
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
                if (hImg != null)
                {
                    hImg.Dispose();
                }
                if (hPeakImg != null)
                {
                    hPeakImg.Dispose();
                }
                if (hPeakXVV != null)
                {
                    hPeakXVV.Dispose();
                }
                if (hPeakYVV != null)
                {
                    hPeakYVV.Dispose();
                }
                if (hPeakZVV != null)
                {
                    hPeakZVV.Dispose();
                }
            }

            return rc;
        }


        /// <summary>
        /// Copies the sub-grid vectors into arrays, which iGetFootprintPoly then compacts in place,
        /// leaving the vectors untouched for the caller's later masking. On success the traced
        /// polygon is added to hOutPly and the area of hOutPly is returned; no samples or a
        /// dismissed target return -1E+32.
        /// </summary>
        private double dGetSize(ref CPLY hOutPly, string strGrid, CVV XTargetVV, CVV YTargetVV, CVV STargetVV, double dBackGround, double rX, double rY, double m_rAnomalyWindow, ref int iExtentFlag)
        {
            short rc = 0;
            int i;
            int vn;

            double rSigArea = -1E+32;
            double[] dX = null, dY = null, dD = null;
            CVV hXPlyVV = null, hYPlyVV = null;

            try
            {
                vn = XTargetVV.iLength();
                if (vn < 1)
                {
                    return -1E+32;
                }

                dX = new double[vn];
                dY = new double[vn];
                dD = new double[vn];

                for (i = 0; i < vn; i++)
                {
                    dX[i] = XTargetVV.rGetReal((int)i);
                    dY[i] = YTargetVV.rGetReal((int)i);
                    dD[i] = STargetVV.rGetReal((int)i);
                }

                hXPlyVV = CVV.Create(1, 0);
                hYPlyVV = CVV.Create(1, 0);

                rc = iGetFootprintPoly(vn, strGrid, dX, dY, dD, dBackGround, ref hXPlyVV, ref hYPlyVV, rX, rY, m_rAnomalyWindow, ref iExtentFlag);

                if (rc == 0)
                {
                    hOutPly.AddPolygon(hXPlyVV, hYPlyVV);
                    rSigArea = hOutPly.rArea();
                }
                else
                {
                    rSigArea = -1E+32;
                }

            }
            finally
            {
                if (hXPlyVV != null)
                {
                    hXPlyVV.Dispose();
                }
                if (hYPlyVV != null)
                {
                    hYPlyVV.Dispose();
                }
            }
            return rSigArea;
        }

        /// <summary>
        /// Get target statistics Min, Max, Mean, StdDev for full group in GDB  
        /// </summary>
        private void GetBackgroundStatsBatch()
        {
            // Takes target locations from the group line of the target database, releases that
            // lock, then measures the survey away from them: a database survey through
            // CCSLIB.iMaskTargets_DU with half the signal width, a grid survey by masking a square
            // of the signal width around each target with the gridmask GX. Results land in m_rMin,
            // m_rMax, m_rMean and m_rStDev.
            CST Stat = null;
            m_hDB = null;
            CVV hGXVV_X = null;
            CVV hGXVV_Y = null;
            CPLY hPly = null;
            CPLY hOutPly = null;
            CVV XTargetVV = null;
            CVV YTargetVV = null;
            CVV MaskVV = null;

            int nXChan;                                     // ordinal for X channel
            int nYChan;                                     // ordinal for Y channel
            int nTCH;
            int nSChan = -1;

            try
            {
                //--------------------------------------------------
                // Lock target GDB
                m_hEDB = CEDB.Load(m_strTargetGDB);
                m_hDB = m_hEDB.Lock();

                // Set up target group and target database info
                nXChan = m_hDB.GetXYZChanSymb(0);
                nYChan = m_hDB.GetXYZChanSymb(1);


                hGXVV_X = CVV.Create(1, 0);
                hGXVV_Y = CVV.Create(1, 0);

                sTargetGroup = cmbGroup.strGetName();   // Set the target group
                // The group is read from the combo here, so a script run uses the value
                // RefreshControls placed there.
                if (sTargetGroup.Length == 0)
                {
                    CSYS.iClearErrAP();
                    CSYS.Abort("No Group Selected. Program terminated.");
                }

                nTCH = m_hDB.FindSymb(sTargetGroup, (int)EType.Line);                   // Get owner target group
                if (nTCH == -1)
                {
                    CSYS.iClearErrAP();
                    CSYS.Abort("Can not find Target Group " + sTargetGroup + ". Program terminated.");
                }

                m_hDB.LockSymb(nTCH, (int)ELockType.Read, -1);                   // read target group
                m_hDB.LockSymb(nXChan, (int)ELockType.Read, -1);                   // read target group
                m_hDB.LockSymb(nYChan, (int)ELockType.Read, -1);                   // read target group

                m_hDB.GetChanVV(nTCH, nXChan, hGXVV_X);                      // Gets X-channel data
                m_hDB.GetChanVV(nTCH, nYChan, hGXVV_Y);

                m_hDB.UnLockSymb(nTCH);
                m_hDB.UnLockSymb(nXChan);
                m_hDB.UnLockSymb(nYChan);

                // The target lock is released before the survey is locked, since both share
                // m_hEDB/m_hDB.
                m_hEDB.UnLock();
                m_hDB = null;

                // Lock survey GDB
                if (m_iSurveyFileType == 0)                             // The input file is a GDB file.
                {
                    // Setup earth component channel info for GDB
                    m_hEDB = CEDB.Load(m_strSurveyGDB);
                    m_hDB = m_hEDB.Lock();

                    nXChan = m_hDB.GetXYZChanSymb(0);
                    nYChan = m_hDB.GetXYZChanSymb(1);

                    if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists
                    {
                        nSChan = m_hDB.FindChan(m_strCombinedChannelName);
                    }

                    if (nSChan == -1)
                    {
                        CSYS.iClearErrAP();
                        CSYS.Abort("Can not find Channel" + m_strCombinedChannelName + ". Program terminated.");
                    }
                    // If there are no selected lines, return
                    int Line = m_hDB.FirstSelLine();
                    // The Line used here is a local that hides the class field; no selected survey
                    // lines aborts.
                    if (1 != m_hDB.iIsLineValid(Line))
                    {
                        CSYS.Abort("There are no selected lines in the Survey database.");
                    }
                    bool bCheckDummy = false;
                    CVV chVV = CVV.Create(1, 0);
                    CLST hchanLst = CLST.Create(4096);
                    m_hDB.SymbLST(hchanLst, 2);
                    String name = "";
                    String lineName = "";
                    // Walks every line after Select("", 0) and each channel other than the
                    // combined one, stopping at the first channel whose values on a line are all
                    // dummies and setting bCheckDummy; the saved selection is restored afterwards.
                    int nSelect = m_hDB.GetSelect();
                    m_hDB.Select("", 0);
                    Line = m_hDB.FirstSelLine();
                    while (1 == m_hDB.iIsLineValid(Line) && !bCheckDummy)
                    {
                        lineName = "";
                        m_hDB.IGetSymbName(Line, ref lineName);
                        for (int i = 0; i < hchanLst.iSize(); i++)
                        {
                            name = "";
                            hchanLst.GtItem(0, i, ref name);
                            if (!name.Equals(m_strCombinedChannelName))
                            {
                                int tempChan = m_hDB.FindChan(name);
                                m_hDB.LockSymb(tempChan, (int)ELockType.Read, -1);
                                m_hDB.GetChanVV(Line, tempChan, chVV);
                                m_hDB.UnLockSymb(tempChan);
                                if (chVV.iLength() == chVV.iCountDummies(0, -1))
                                {
                                    bCheckDummy = true;
                                    break;
                                }
                            }
                        }
                        Line = m_hDB.NextSelLine(Line);
                    }
                    m_hDB.SetSelect(nSelect);
                    hchanLst.Dispose();
                    chVV.Dispose();

                    // Calculate bachground, standanders deviation 
                    Stat = CST.Create();

                    // The statistics are returned through the ref CST handle and read below; a
                    // non-zero return aborts.
                    int nErr = CCSLIB.iMaskTargets_DU(m_hDB, nXChan, nYChan, nSChan, 0, hGXVV_X, hGXVV_Y, m_rSignalWidth / 2.0, "", ref Stat);
                    if (nErr != 0)
                    {
                        CSYS.iClearErrAP();
                        // On failure the temporary Combined channel is removed before aborting,
                        // but only when several channels were combined, so a single user channel
                        // is kept.
                        if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists
                        {
                            if (m_nchans > 1)
                            {
                                int chan = m_hDB.FindChan(m_strCombinedChannelName);
                                m_hDB.LockSymb(chan, (int)ELockType.Write, -1);
                                m_hDB.DeleteSymb(chan);
                            }
                        }
                        CSYS.Abort("Unable to get background statistics.");
                    }

                    m_rMin = Stat.rGetInfo((int)EStatInfo.Minimum);
                    m_rMax = Stat.rGetInfo((int)EStatInfo.Maximum);
                    m_rMean = Stat.rGetInfo((int)EStatInfo.Mean);
                    m_rStDev = Stat.rGetInfo((int)EStatInfo.StdDev);

                    if (m_rMean == -1E+32 || m_rStDev == -1E+32)
                    {
                        if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists
                        {
                            if (m_nchans > 1)
                            {
                                int chan = m_hDB.FindChan(m_strCombinedChannelName);
                                m_hDB.LockSymb(chan, (int)ELockType.Write, -1);
                                m_hDB.DeleteSymb(chan);
                            }
                        }
                        CSYS.Abort("Unable to get background statistics. Check the signal width.");
                    }

                    m_hEDB.UnLock();
                    m_hDB = null;
                }
                else                                                // The input file is a GRID file.
                {
                    int nelm, i;
                    double rLineX, rLineY, xl1, yl1, xl2, yl2;
                    string sTmpPLYFile = "_temp.ply";
                    string sTmpGrdFile = "_temp.grd";

                    hPly = CPLY.Create();

                    nelm = hGXVV_X.iLength();
                    for (i = 0; i < nelm; i++)
                    {
                        rLineX = hGXVV_X.rGetReal(i);
                        rLineY = hGXVV_Y.rGetReal(i);

                        if (rLineX != -1E+32 && rLineY != -1E+32)
                        {
                            // Each target with valid coordinates becomes a square of side signal
                            // width centred on it; a target at (100, 200) with width 4 gives
                            // 98..102 by 198..202.
                            xl1 = rLineX - m_rSignalWidth / 2.0;
                            yl1 = rLineY - m_rSignalWidth / 2.0;
                            xl2 = rLineX + m_rSignalWidth / 2.0;
                            yl2 = rLineY + m_rSignalWidth / 2.0;
                            hPly.Rectangle(xl1, yl1, xl2, yl2);
                        }
                    }
                    hPly.SaveTable(sTmpPLYFile);

                    // call gridmask gx to mask these targets in grid
                    CSYS.SetString("GRIDMASK", "GRDIN", m_strSurveyGRD);
                    CSYS.SetString("GRIDMASK", "GRDOUT", sTmpGrdFile);
                    CSYS.SetString("GRIDMASK", "POLY", sTmpPLYFile);
                    CSYS.SetString("GRIDMASK", "MASKOPT", "INSIDE");
                    CSYS.SetString("GRIDMASK", "RESIZE", "NO");


                    int ret = 0;
                    // Statistics are taken from the gridmask output _temp.grd, not from the survey
                    // grid itself; a negative return from iRunGX aborts.
                    ret = CSYS.iRunGX("gridmask");
                    if (ret < 0)
                    {
                        CSYS.Abort("Failed to run statistic.");
                    }

                    Stat = CST.CreateExact();
                    CIMU.GridST(sTmpGrdFile, Stat);
                    m_rMin = Stat.rGetInfo((int)EStatInfo.Minimum);
                    m_rMax = Stat.rGetInfo((int)EStatInfo.Maximum);
                    m_rMean = Stat.rGetInfo((int)EStatInfo.Mean);
                    m_rStDev = Stat.rGetInfo((int)EStatInfo.StdDev);
                }

            }
            finally
            {
                if (hGXVV_X != null)
                {
                    hGXVV_X.Dispose();
                }

                if (hGXVV_Y != null)
                {
                    hGXVV_Y.Dispose();
                }

                if (hPly != null)
                {
                    hPly.Dispose();
                }

                if (hOutPly != null)
                {
                    hOutPly.Dispose();
                }

                if (XTargetVV != null)
                {
                    XTargetVV.Dispose();
                }

                if (YTargetVV != null)
                {
                    YTargetVV.Dispose();
                }

                if (MaskVV != null)
                {
                    MaskVV.Dispose();
                }

                if (Stat != null)
                {
                    Stat.Dispose();
                }

                // Must unlock GDB while in a finally block as we don't want to hold a DB lock if an exception is thrown
                if (null != m_hDB)
                {
                    m_hEDB.UnLock();  // Unlock GDB
                    m_hDB = null;
                }
            }
        }

        /// <summary>
        /// Open polygon manager to allow user to digitize a have a bakground where he wants.  It is using Ixritra standard function ucewinstats.gx
        /// </summary>
        private void GetBackgroundStatsInteractive()
        {
            // Chooses whether the window tool draws a new polygon or reuses one: an empty polygon
            // box uses UceWinSt.ply as the file to save a drawn polygon to, an existing file is
            // reused, and a path to a missing file is used as the save target.
            this.Visible = false;                                  // Hide the GX form for showing ucewindowstats.gx

            m_bPolygonExist = false;
            m_strPolygonPLY = tbPolygonFile.strFilePath();          // Get polygon file name
            if (m_strPolygonPLY.Length == 0)
            {
                m_strPolygonPLY = "UceWinSt.ply";
            }
            else if (File.Exists(m_strPolygonPLY))
            {
                m_bPolygonExist = true;
            }
            else
            {
                m_bPolygonExist = false;
            }

            if (m_iSurveyFileType == 0)                             // The input file is a GDB file.
            {
                GetStatsGdb();                                      // Invoke UCEWINDOWSTATS.GX for GDB format
            }
            else
            {
                GetStatsGrd();                                      // CursorStats.GX for GRID format
            }

            this.Visible = true;
        }

        private void GetBackgroundStatsUserDefined()
        {
            // Estimates background statistics without a window: for a database survey it filters
            // the Combined channel line by line and takes statistics of the result; for a grid
            // survey it smooths a copy of the grid with CPGU.FiltSym5 and takes its statistics.
            // The filter files are looked up with iFindPathEx, and a return of 1 aborts.
            CST hST = null;
            CVV channelVV = null;
            CVV medianVV = null;
            CVV noiseVV = null;
            CVV outputVV = null;
            int chan = -1;
            CIMG sourceImage = null;
            CIMG targetImage = null;
            CPG medianPG = null;
            CTR transform = null;
            CIPJ projection = null;
            string tempFilename = string.Empty;

            try
            {
                #region Survey Channel

                if (m_iSurveyFileType == 0)
                {
                    string medianFilter = @"SavitzkyGolay_4_5_5.flt";
                    if (CSYS.iFindPathEx(medianFilter, 1, 10, ref medianFilter) == 1)
                    {
                        CSYS.Abort(String.Format("Filter file \"{0}\" could not be found.", medianFilter));
                    }

                    m_hEDB = CEDB.Load(m_strSurveyGDB);
                    m_hDB = m_hEDB.Lock();

                    int xChannel = m_hDB.GetXYZChanSymb(0);
                    int yChannel = m_hDB.GetXYZChanSymb(1);

                    if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)
                    {
                        chan = m_hDB.FindChan(m_strCombinedChannelName);
                    }

                    if (chan == -1)
                    {
                        CSYS.iClearErrAP();
                        CSYS.Abort("Can not find Channel" + m_strCombinedChannelName + ". Program terminated.");
                    }

                    int line = m_hDB.FirstSelLine();
                    if (1 != m_hDB.iIsLineValid(line))
                    {
                        CSYS.Abort("There are no selected lines in the Survey database.");
                    }

                    hST = CST.Create();
                    channelVV = CVV.Create(1, 0);
                    medianVV = CVV.Create(1, 0);
                    noiseVV = CVV.Create(1, 0);
                    outputVV = CVV.Create(1, 0);

                    // A first pass over the selected lines collects the standard deviation of all
                    // lines with data; it scales the threshold of the second pass. If no line has
                    // data the channel is deleted and the run aborts.
                    bool bHasNonDummies = false;
                    while (1 == m_hDB.iIsLineValid(line))
                    {
                        m_hDB.LockSymb(line, (int)ELockType.Read, -1);
                        m_hDB.LockSymb(chan, (int)ELockType.Read, -1);
                        m_hDB.GetChanVV(line, chan, channelVV);
                        m_hDB.UnLockSymb(chan);
                        m_hDB.UnLockSymb(line);

                        if (channelVV.iCountDummies(0, -1) != channelVV.iLength())
                        {
                            bHasNonDummies = true;
                            hST.DataVV(channelVV);
                        }
                        line = m_hDB.NextSelLine(line);
                    }

                    if (!bHasNonDummies)
                    {
                        m_hDB.LockSymb(chan, (int)ELockType.Write, -1);
                        m_hDB.DeleteSymb(chan);

                        CSYS.Abort(String.Format("There is not any non-dummy value in channel {0}.", m_strCombinedChannelName));
                    }

                    double dRefDev = hST.rGetInfo((int)EStatInfo.StdDev);

                    hST.Dispose();
                    hST = CST.Create();
                    line = m_hDB.FirstSelLine();
                    while (1 == m_hDB.iIsLineValid(line))
                    {
                        m_hDB.LockSymb(line, (int)ELockType.Read, -1);
                        m_hDB.LockSymb(chan, (int)ELockType.Read, -1);
                        m_hDB.GetChanVV(line, chan, channelVV);
                        m_hDB.UnLockSymb(chan);
                        m_hDB.UnLockSymb(line);

                        // Per line: filtered = filter(channel); noise = NLFilt(filtered, 2 ×
                        // width, 0.1 × reference deviation); channel = noise + (channel −
                        // filtered), whose statistics become the result. Convert.ToInt32 rounds
                        // half to even, so width 3.4 gives window 6 and 2.5 gives 4; a reference
                        // deviation of 2.0 gives threshold 0.2.
                        if (channelVV.iCountDummies(0, -1) != channelVV.iLength())
                        {
                            int len = channelVV.iLength();
                            medianVV.SetLen(len);
                            noiseVV.SetLen(len);
                            outputVV.SetLen(len);

                            // The filter file is loaded and disposed once per line.
                            using (CFLT hFilt = CFLT.Load(medianFilter))
                            {
                                CVVU.Filter(channelVV, medianVV, hFilt);
                            }

                            int nWindow = Convert.ToInt32(m_rSignalWidth);
                            int iWin = 2 * nWindow;
                            double rMedianThreshold = dRefDev * 0.1;

                            CVVU.NLFilt(medianVV, noiseVV, iWin, rMedianThreshold);
                            outputVV.Subtract(channelVV, medianVV);
                            channelVV.Add(noiseVV, outputVV);

                            hST.DataVV(channelVV);
                        }
                        line = m_hDB.NextSelLine(line);
                    }

                    m_rMin = hST.rGetInfo((int)EStatInfo.Minimum);
                    m_rMax = hST.rGetInfo((int)EStatInfo.Maximum);
                    m_rMean = hST.rGetInfo((int)EStatInfo.Mean);
                    m_rStDev = hST.rGetInfo((int)EStatInfo.StdDev);

                    m_hEDB.UnLock();
                    m_hDB = null;
                }

                #endregion

                #region Grid Channel

                else
                {
                    // _temp.grd receives the smoothed copy; the batch and window routines write
                    // the same temporary name.
                    string smoothedGrid = @"_temp.grd";
                    string SavitzkyGolayFilterFile = "SavitzkyGolay.5x5";

                    if (CSYS.iFindPathEx(SavitzkyGolayFilterFile, 1, 10, ref SavitzkyGolayFilterFile) == 1)
                    {
                        CSYS.Abort(String.Format("Filter file \"{0}\" could not be found.", SavitzkyGolayFilterFile));
                    }

                    // Create a temporary grid that contains the corrected grid
                    sourceImage = CIMG.CreateFile((int)EImage.Grid, m_strSurveyGRD, 0);			        // Open input grid 
                    targetImage = CIMG.CreateOutFile((int)EImage.Grid, smoothedGrid, sourceImage);  // Open a copy of input grid as an output grid 

                    double dX0 = 1;
                    double dY0 = 1;
                    double rXUser = 0;
                    double rYUser = 0;
                    double rZUser = 0;

                    sourceImage.GetInfo(ref dX0, ref dY0, ref rXUser, ref rYUser, ref rZUser);

                    medianPG = CPG.Create(sourceImage.iNY(), sourceImage.iNX(), (uint)EImageType.Double);
                    transform = CTR.Create((int)EWarypClass.CA);
                    projection = CIPJ.Create();

                    sourceImage.GetPG(medianPG);
                    sourceImage.GetTR(transform);
                    sourceImage.GetIPJ(projection);

                    // Create a reference file for the image 
                    string outFilename = String.Empty;
                    // A reference file "<survey name>_ref.bin" is made from the grid and applied
                    // with CPGU.Bool after filtering; the finally block deletes it.
                    CSTR.IFileNamePart(m_strSurveyGRD, ref outFilename, 0);
                    tempFilename = String.Format("{0}_ref.bin", outFilename);
                    CPGU.RefFile(medianPG, tempFilename);

                    // Apply SavitzkyGolay/5 x 5 filter and persist it to the target grid
                    CPGU.FiltSym5(medianPG, 1, 1, SavitzkyGolayFilterFile, null);
                    CPGU.Bool(medianPG, tempFilename);
                    targetImage.SetPG(medianPG);
                    targetImage.SetTR(transform);
                    targetImage.SetIPJ(projection);

                    // Both images are closed here, before GridST opens _temp.grd.
                    sourceImage.Dispose();
                    targetImage.Dispose();

                    hST = CST.CreateExact();
                    CIMU.GridST(smoothedGrid, hST);			// Get the statistics for the temporary (smoothed) grid
                    m_rMin = hST.rGetInfo((int)EStatInfo.Minimum);
                    m_rMax = hST.rGetInfo((int)EStatInfo.Maximum);
                    m_rMean = hST.rGetInfo((int)EStatInfo.Mean);
                    m_rStDev = hST.rGetInfo((int)EStatInfo.StdDev);
                }

                #endregion
            }
            finally
            {
                if (hST != null)
                    hST.Dispose();

                if (channelVV != null)
                    channelVV.Dispose();

                if (medianVV != null)
                    medianVV.Dispose();

                if (noiseVV != null)
                    noiseVV.Dispose();

                if (outputVV != null)
                {
                    outputVV.Dispose();
                    outputVV = null;
                }

                if (sourceImage != null)
                    sourceImage.Dispose();

                if (targetImage != null)
                    targetImage.Dispose();

                if (medianPG != null)
                    medianPG.Dispose();

                if (transform != null)
                    transform.Dispose();

                if (projection != null)
                    projection.Dispose();

                if (CSYS.iFileExist(tempFilename) == 1)
                {
                    CSYS.iDeleteFile(tempFilename);
                }
            }
        }

        /// <summary>
        /// Calculation of signal and noise ratio for grid/gdb database
        /// </summary>
        private void CalcSignal()
        {
            #region Set up local variables
            // Computes the outputs for each target of the group: it prepares output channels in
            // the target database, grids a database survey with rangrid, then per target cuts a
            // sub-grid, finds or loads its polygon and, from the samples inside, takes strength
            // Σ(v − background)², SNR = strength / (noise² · count) and the polygon area. Results
            // are gathered in vectors and written back to the group line under one final lock.
            double rXTarget;                            // Target X
            double rYTarget;                            // Target Y
            double rmaskval;                            // Mask value
            double temp_x;                              // Half of the window size
            double n;                                   // Signal value
            double Sum;                                 // Sum of squared signal above background
            double rQ;                                  // Signal strength (power)
            double x;                                   // Size
            double rSubDX = 0, rSubDY = 0, rSubX0 = 0, rSubY0 = 0, rSubRot = 0;   // Sub-grid geometry
            double rDX = 0, rDY = 0, rGridX0 = 0, rGridY0 = 0, rGridRot = 0;     // Survey grid geometry
            double xNSW, yNSW;                          // Survey grid far corner
            int nGridX = 0;
            int nGridY = 0;
            int lCount = 0;
            int nXChan;                                 // X channel
            int nYChan;                                 // Y channel
            int nSChan;                                 // SNR channel
            int nPChan;                                 // Signal Strength channel
            int nsChan;                                 // Size channel
            int nIDChan;                                // ID channel
            int nMaskChan;                              // Mask channel
            int nExt;                                   // Extent flag channel
            int nSurveyXChan = -1;
            int nSurveyYChan = -1;
            int nCxChan = -1;
            int iExtentFlag;
            int Len, iSetNo, iCh, iChCnt, k, nelm;
            bool hasMask = false;
            string fn = "";
            string strSurveyGrid = "";
            string strOutGrid = "";
            string strTargetID = string.Empty;

            CPLY hOutPly = null;
            CVV hXTargetVV = null;                      // X of sub-grid points
            CVV hYTargetVV = null;                      // Y of sub-grid points
            CVV hGXVV_OutChannelX = null;               // values of sub-grid points
            CVV hXXChannel = null;                      // target X
            CVV hYYChannel = null;                      // target Y
            CVV MaskVV = null;                          // Mask VV
            CVV hIDChannel = null;                      // target IDs
            CVV hSizeVV = null;                         // size VV
            CVV hGXVV_OutChannel = null;                // SNR VV
            CVV hPowerVV = null;                        // signal strength VV
            CVV hGXVV_Cur = null;                       // profile X
            CVV hGXVV_Cur2 = null;                      // profile Y
            CVV hGXVV_InChannelX = null;                // profile values
            CVV hExtentVV = null;                       // extent flags
            CIMG pXImg = null;                          // sub-grid image
            #endregion

            try
            {
                #region Set up target VVs and names

                if (m_iSurveyFileType == 0)
                {
                    // File name change to use Survey gdb/grd
                    m_strName = Regex.Replace(m_strChannels, @"[\s@\[\]]", "");

                    // Signal_Strength_<name> must be up to 64 characteres long, 
                    // otherwise the GX will never complete
                    if (("Signal_Strength_".Length + m_strName.Length) > 64)
                    {
                        m_strName = Regex.Replace(m_strCombinedChannelName, @"[\s@\[\]]", "");
                    }
                }
                else
                {
                    CSTR.IFileNamePart(this.m_strSurveyGRD, ref m_strName, 0);   

                    // File name change to use Survey gdb/grd
                    m_strName = Regex.Replace(m_strName, @"[\s@\[\]]", "");
                }

                // With channels a and b m_strName is "Combined_a_b", giving SNR_Combined_a_b,
                // Signal_Strength_Combined_a_b and Size_Combined_a_b; for a grid survey it is the
                // grid's name part with spaces, @ and brackets removed.
                m_strS2NCh = "SNR_" + m_strName;                            // Create SNR channel name
                m_strPowerCh = "Signal_Strength_" + m_strName;              // Create Power channel name
                m_strSizeCh = "Size_" + m_strName;                          // Create the Target Size channel name

                hXTargetVV = CVV.Create(1, 0);
                hYTargetVV = CVV.Create(1, 0);
                hGXVV_OutChannelX = CVV.Create(1, 0);
                hXXChannel = CVV.Create(1, 0);
                hYYChannel = CVV.Create(1, 0);
                hGXVV_OutChannel = CVV.Create(1, 0);
                hPowerVV = CVV.Create(1, 0);
                hSizeVV = CVV.Create(1, 0);
                MaskVV = CVV.Create(1, 0);
                hExtentVV = CVV.Create(0, 0);
                hIDChannel = CVV.Create(-64, 0);

                if (!File.Exists(m_strTargetGDB))
                {
                    CSYS.Abort("Error opening Target DataBase.");
                }

                // set up polygon file name
                if (rbUseExist.Checked)                     // use existing polygon
                {
                    // Use existing needs at least one file <prefix>_<group>_*.ply in the directory
                    // before any database is touched.
                    string[] plyfiles = System.IO.Directory.GetFiles(sDirectory, String.Format("{0}_{1}_*.ply", sPolyPrefix, sTargetGroup));

                    if (plyfiles.Length == 0)
                    {
                        CSYS.Abort("There are no polygons in the polygon directory with the specified prefix.");
                    }
                }

                // Setup target channel info
                m_hEDB = CEDB.Load(m_strTargetGDB);
                m_hDB = m_hEDB.Lock();

                nXChan = m_hDB.GetXYZChanSymb(0);
                nYChan = m_hDB.GetXYZChanSymb(1);

                // setup target group , mask, and ID channel info
                sTargetGroup = cmbGroup.strGetName();   // Set the target group
                m_strMaskChannel = cmbTargetMask.strGetName();
                m_strIDChannel = cmbTargetID.strGetName();

                Line = m_hDB.FindSymb(sTargetGroup, (int)EType.Line);                   // Get owner target group
                if (m_hDB.iIsLineValid(Line) != 1)
                {
                    CSYS.iClearErrAP();
                    CSYS.Abort("Unable to find line " + sTargetGroup);
                }

                // The group line is locked for writing while the mask, ID, X and Y vectors are
                // read; a missing mask channel leaves hasMask false and every target counts as
                // unmasked.
                m_hDB.LockSymb(Line, (int)ELockType.Write, 0);

                if (m_strMaskChannel.Length > 0 && m_hDB.iExistSymb(m_strMaskChannel, (int)EType.Channel) != 0)  // Check existing of mask channel
                {
                    nMaskChan = m_hDB.FindChan(m_strMaskChannel);
                    m_hDB.LockSymb(nMaskChan, (int)ELockType.Write, -1);
                    m_hDB.GetChanVV(Line, nMaskChan, MaskVV);		            // Get mask data values
                    m_hDB.UnLockSymb(nMaskChan);
                    hasMask = true;
                }

                if (m_strIDChannel.Length > 0 && m_hDB.iExistSymb(m_strIDChannel, (int)EType.Channel) != 0)  // Check existing of ID channel
                {
                    nIDChan = m_hDB.FindChan(m_strIDChannel);
                    m_hDB.LockSymb(nIDChan, (int)ELockType.Write, -1);
                    m_hDB.GetChanVV(Line, nIDChan, hIDChannel);		            // Get ID data values
                    m_hDB.UnLockSymb(nIDChan);
                }

                m_hDB.LockSymb(nXChan, (int)ELockType.Write, -1);
                m_hDB.GetChanVV(Line, nXChan, hXXChannel);		                    // Get X data values
                m_hDB.UnLockSymb(nXChan);

                m_hDB.LockSymb(nYChan, (int)ELockType.Write, -1);
                m_hDB.GetChanVV(Line, nYChan, hYYChannel);		                    // Get Y data values
                m_hDB.UnLockSymb(nYChan);

                // A missing output channel is created and starts as one dummy per target; an
                // existing one is read so targets skipped this run keep their earlier values.
                if (m_hDB.iExistSymb(m_strS2NCh, (int)EType.Channel) == 0)
                {
                    m_hDB.CreateSymb(m_strS2NCh, (int)EType.Channel, 0, (int)EChanType.VV_DOUBLE);	 // Create Target SNR channel
                    m_hDB.Commit();
                    hGXVV_OutChannel.SetLen(hXXChannel.iLength());
                    hGXVV_OutChannel.FillReal(-1E+32);
                    nSChan = m_hDB.FindChan(m_strS2NCh);
                    uceutils.SetChanDecimal(m_hDB, nSChan, ChanDecimalEnum.Low);
                }
                else
                {
                    nSChan = m_hDB.FindChan(m_strS2NCh);
                    m_hDB.LockSymb(nSChan, (int)ELockType.Write, -1);
                    m_hDB.GetChanVV(Line, nSChan, hGXVV_OutChannel);         // Get data values
                    m_hDB.UnLockSymb(nSChan);
                }

                if (m_hDB.iExistSymb(m_strPowerCh, (int)EType.Channel) == 0)
                {
                    m_hDB.CreateSymb(m_strPowerCh, (int)EType.Channel, 0, (int)EChanType.VV_DOUBLE);	 // Create Target signal strength channel
                    m_hDB.Commit();
                    hPowerVV.SetLen(hXXChannel.iLength());
                    hPowerVV.FillReal(-1E+32);
                    nPChan = m_hDB.FindChan(m_strPowerCh);
                    uceutils.SetChanDecimal(m_hDB, nPChan, ChanDecimalEnum.Low);
                }
                else
                {
                    nPChan = m_hDB.FindChan(m_strPowerCh);
                    m_hDB.LockSymb(nPChan, (int)ELockType.Write, -1);
                    m_hDB.GetChanVV(Line, nPChan, hPowerVV);                     // Get data values
                    m_hDB.UnLockSymb(nPChan);
                }

                string uni = "";
                CSYS.GtString("UCESETUP", "UNITS", ref uni);
                // The size unit is "square " plus the UCESETUP UNITS setting, applied to new and
                // existing channels alike.
                if (m_hDB.iExistSymb(m_strSizeCh, (int)EType.Channel) == 0)
                {
                    m_hDB.CreateSymb(m_strSizeCh, (int)EType.Channel, 0, (int)EChanType.VV_DOUBLE);	 // Create Target size channel
                    m_hDB.Commit();
                    hSizeVV.SetLen(hXXChannel.iLength());
                    hSizeVV.FillReal(-1E+32);
                    nsChan = m_hDB.FindChan(m_strSizeCh);
                    m_hDB.SetChanUnit(nsChan, "square " + uni);
                    uceutils.SetChanDecimal(m_hDB, nsChan, ChanDecimalEnum.Low);
                }
                else
                {
                    nsChan = m_hDB.FindChan(m_strSizeCh);
                    m_hDB.LockSymb(nsChan, (int)ELockType.Write, -1);
                    m_hDB.GetChanVV(Line, nsChan, hSizeVV);                     // Get data values
                    m_hDB.SetChanUnit(nsChan, "square " + uni);
                    m_hDB.UnLockSymb(nsChan);
                }

                // delete ExtentFlag channel if already exists
                nExt = m_hDB.FindChan(m_strExtentFlagCh);
                if (nExt != -1)
                {
                    m_hDB.LockSymb(nExt, (int)ELockType.Write, 0);
                    m_hDB.DeleteSymb(nExt);
                }

                // Recreated as an integer channel each run, so every flag starts from the new
                // channel's values; failure to create it aborts.
                nExt = m_hDB.CreateSymb(m_strExtentFlagCh, (int)EType.Channel, 0, (int)EChanType.VV_LONG);
                if (nExt == -1)
                    CSYS.Abort("ExtentFlag channel cannot be created.");

                m_hDB.LockSymb(nExt, (int)ELockType.Write, 0);
                m_hDB.GetChanVV(Line, nExt, hExtentVV);                     // Get data values

                // All symbol locks are committed and released before the survey is opened, since
                // both databases share the lock fields.
                m_hDB.LockSymb(Line, (int)ELockType.Write, 0);
                m_hDB.Commit();
                m_hDB.UnLockAllSymb();
                m_hEDB.UnLock();
                m_hDB = null;
                #endregion

                #region Get data for survey DB or GRD from target locations

                if (m_iSurveyFileType == 0)                 // The input file is a GDB file.
                {
                    m_hEDB = CEDB.Load(m_strSurveyGDB);
                    m_hDB = m_hEDB.Lock();                                      // Lock GDB for R/W

                    if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) == 0)
                    {
                        CSYS.Abort("Can not find sensor channel.");
                    }

                    // The temporary grid ".\_<channels>_<group>.grd" is rebuilt from the survey
                    // channel every run, and any old copy is deleted first; it then replaces
                    // m_strSurveyGRD for the rest of the run.
                    strSurveyGrid = ".\\_" + m_strChannels + @"_" + sTargetGroup + ".grd";            // Get SurveyGRD name
                    if (CSYS.iFileExist(strSurveyGrid) == 1)
                    {
                        CSYS.iDeleteFile(strSurveyGrid);
                    }

                    m_strSurveyGRD = strSurveyGrid;

                    CIPJ hIPJ = CIPJ.Create();

                    nSurveyXChan = m_hDB.GetXYZChanSymb(0);
                    nSurveyYChan = m_hDB.GetXYZChanSymb(1);
                    m_hDB.LockSymb(nSurveyXChan, (int)ELockType.Write, -1);
                    m_hDB.GetIPJ(nSurveyXChan, hIPJ);		// get IPJ from XY channels
                    m_hDB.UnLockSymb(nSurveyXChan);

                    if (m_hDB.iExistSymb(m_strCombinedChannelName, (int)EType.Channel) != 0)  // Check if the channel exists 
                    {
                        nCxChan = m_hDB.FindChan(m_strCombinedChannelName);
                    }
                    if (nCxChan == -1)
                    {
                        CSYS.iClearErrAP();
                        CSYS.Abort("Can not find Channel" + m_strCombinedChannelName + ". Program terminated.");
                    }
                    m_hDB.LockSymb(nSurveyXChan, (int)ELockType.Read, -1);
                    m_hDB.LockSymb(nSurveyYChan, (int)ELockType.Read, -1);
                    m_hDB.LockSymb(nCxChan, (int)ELockType.Read, -1);

                    // Get Channel data form survyDB																   
                    int iLine = m_hDB.FirstSelLine();
                    if (1 != m_hDB.iIsLineValid(iLine))
                    {
                        CSYS.Abort("There are no selected lines in the Survey database.");
                    }
                    int nSelect = m_hDB.GetSelect();
                    m_hDB.Select("", 0);
                    iLine = m_hDB.FirstSelLine();
                    // Reads survey X, Y and channel values line by line after Select("", 0); the
                    // saved selection is restored afterwards.
                    while (1 == m_hDB.iIsLineValid(iLine))
                    {
                        m_hDB.GetChanVV(iLine, nSurveyXChan, hXTargetVV);
                        m_hDB.GetChanVV(iLine, nSurveyYChan, hYTargetVV);
                        m_hDB.GetChanVV(iLine, nCxChan, hGXVV_OutChannelX);
                        iLine = m_hDB.NextSelLine(iLine);
                    }
                    m_hDB.SetSelect(nSelect);
                    m_hDB.UnLockSymb(nSurveyXChan);
                    m_hDB.UnLockSymb(nSurveyYChan);
                    m_hDB.UnLockSymb(nCxChan);
                    m_hEDB.UnLock();
                    m_hDB = null;

                    // If grd file exists, then delete it.
                    if (File.Exists(strSurveyGrid))
                    {
                        File.Delete(strSurveyGrid);
                    }

                    // save current workspace parameters
                    uceutils.GetWorkspaceParameters("rangrid");
                    // The rangrid workspace settings are saved before its parameters are
                    // overwritten and restored after it runs, so the user's own settings survive;
                    // empty CS and TOL values are passed.
                    CSYS.SetString("RANGRID", "CHAN", m_strCombinedChannelName);
                    CSYS.SetString("RANGRID", "GRID", strSurveyGrid);
                    CSYS.SetString("RANGRID", "CS", "");
                    CSYS.SetString("RANGRID", "TOL", "");
                    if (CSYS.iRunGX("rangrid") < 0)
                    {
                        CSYS.Abort("Failed to create a grid using rangrid.gx.");
                    }

                    // restore workspace parameters
                    uceutils.SetWorkspaceParameters("rangrid");

                    hIPJ.Dispose();
                }

                #endregion            

                #region Subset Grid

                // generate sub-grid files based on polygons or window sizes
                if (!Directory.Exists(sDirectory))
                {
                    // The polygon directory is created when missing so new polygons can be saved.
                    Directory.CreateDirectory(sDirectory);
                }
                CIMG gridImg = CIMG.CreateFile((int)EImage.Grid, m_strSurveyGRD, 0);
                gridImg.GetInfo(ref rDX, ref rDY, ref rGridX0, ref rGridY0, ref rGridRot);
                nGridX = gridImg.iQuery((int)EGridHeader.NX);
                nGridY = gridImg.iQuery((int)EGridHeader.NY);

                // Far corner of the survey grid, e.g. origin x 1000 with 201 columns of 0.5 gives
                // 1100; windows wholly outside the origin-to-corner box are skipped.
                xNSW = rGridX0 + (nGridX - 1) * rDX;
                yNSW = rGridY0 + (nGridY - 1) * rDY;
                hGXVV_Cur = CVV.Create(1, 0);
                hGXVV_Cur2 = CVV.Create(1, 0);
                hGXVV_InChannelX = CVV.Create(1, 0);
                List<String> invalidChanNames = new List<String>();
                CSYS.Progress(1);
                CSYS.ProgName("Calculating SNR quantities...", 1);
                // Set by the Retry answer of the overwrite prompt so later polygons are
                // overwritten without asking.
                bool bOverWriteAllPolygons = false;
                nelm = hXXChannel.iLength();
                #endregion

                // Targets are handled in index order k, and every output vector is written at k.
                for (k = 0; k < nelm; k++)
                {
                    #region Initialize some local variables for each target
                    rXTarget = hXXChannel.rGetReal(k);
                    rYTarget = hYYChannel.rGetReal(k);

                    // The extent flag starts from the freshly created channel's value for this row
                    // and is written back only when a footprint is measured.
                    iExtentFlag = hExtentVV.iGetInt(k);
                    hIDChannel.IGetString(k, ref strTargetID);

                    // Accumulate targets with invalid file name characters in their ids
                    if (strTargetID.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                    {
                        // IDs containing characters not allowed in file names are collected once
                        // each and skipped, since the ID becomes part of a polygon file name; they
                        // are listed after the loop.
                        if (!invalidChanNames.Contains(strTargetID))
                            invalidChanNames.Add(strTargetID);
                        continue;		// continue with next target in list
                    }

                    CSYS.ProgName(String.Format("Processing target: {0}", strTargetID), 0);
                    CSYS.ProgUpdateL(k, nelm);

                    if (hasMask)
                    {
                        rmaskval = MaskVV.rGetReal(k);
                    }
                    else
                    {
                        rmaskval = 1.0;
                    }
                    #endregion

                    #region Check to see if the target was masked out
                    // Rows with dummy X or Y, or a mask of 0 or dummy, are left untouched in the
                    // output vectors.
                    if (rXTarget != -1E+32 && rYTarget != -1E+32 && rmaskval != 0 && rmaskval != -1E+32)// ignore dummy rows
                    {
                        hOutPly = CPLY.Create();

                        // this target has a window range, which will be used for creat sub-grid 
                        double rX0 = 0.0;
                        double rX1 = 0.0;
                        double rY0 = 0.0;
                        double rY1 = 0.0;

                        if (rbCreateWind.Checked)           // create a window
                        {
                            // new window size of the target
                            temp_x = m_rAnomalyWindow / 2;
                            // A new window is a square of side window size around the target, e.g.
                            // target (500, 300) and size 10 give 495..505 by 295..305.
                            rX0 = rXTarget - temp_x;
                            rX1 = rXTarget + temp_x;
                            rY0 = rYTarget - temp_x;
                            rY1 = rYTarget + temp_x;
                        }
                        else                                // use existing polygon file
                        {
                            // An existing polygon supplies the window through its extent; a target
                            // without its file is skipped and keeps its earlier outputs.
                            string plyFN = System.IO.Path.Combine(sDirectory, String.Format(@"{0}_{1}_{2}{3}.ply", sPolyPrefix, sTargetGroup, strTargetID, m_strSuffix));
                            if (File.Exists(plyFN))
                            {
                                hOutPly.LoadTable(plyFN);
                                hOutPly.Extent(ref rX0, ref rY0, ref rX1, ref rY1);
                            }
                            else
                            {
                                hOutPly.Dispose();
                                continue;
                            }

                        } // end of using window or polygon

                        // Check this target is out of the portion of the grid with data
                        if (rX0 > xNSW || rX1 < rGridX0 || rY0 > yNSW || rY1 < rGridY0)
                        {
                            hOutPly.Dispose();
                            continue;
                        }

                        // Path.GetTempFileName creates an empty file, which is deleted so
                        // GridWind2 can write the sub-grid under that name.
                        strOutGrid = Path.GetTempFileName();
                        if (CSYS.iFileExist(strOutGrid) == 1)
                        {
                            CSYS.iDeleteFile(strOutGrid);
                        }

                        CIMU.GridWind2(gridImg, strOutGrid, rX0, rX1, rY0, rY1, -1E+32, -1E+32, 1);

                        pXImg = CIMG.CreateFile((int)EImage.Grid, strOutGrid, 0);
                        pXImg.GetInfo(ref rSubDX, ref rSubDY, ref rSubX0, ref rSubY0, ref rSubRot);

                        // NX gives the number of columns and NY the number of rows of the
                        // sub-grid.
                        Len = pXImg.iQuery((int)EGridHeader.NX);
                        iSetNo = pXImg.iQuery((int)EGridHeader.NY);

                        // prepare target locations, inside sub-grid
                        hGXVV_Cur.SetLen(iSetNo);
                        hGXVV_Cur2.SetLen(iSetNo);
                        hGXVV_InChannelX.SetLen(iSetNo);

                        hXTargetVV.SetLen(iSetNo * Len);
                        hYTargetVV.SetLen(iSetNo * Len);
                        hGXVV_OutChannelX.SetLen(iSetNo * Len);

                        // Builds the sample list column by column: column iCh has x = iCh·dx + x0
                        // and one y per row, sampled with ProfileVV and copied at offset iCh·rows;
                        // e.g. 3 columns of 4 rows give 12 samples, column 2 at indexes 8..11.
                        for (iCh = 0; iCh < Len; iCh++)
                        {
                            hGXVV_Cur.FillReal(iCh * rSubDX + rSubX0);
                            for (iChCnt = 0; iChCnt < iSetNo; iChCnt++)
                            {
                                hGXVV_Cur2.SetReal(iChCnt, rSubY0 + iChCnt * rSubDY);
                            }
                            CIMU.ProfileVV(pXImg, hGXVV_Cur, hGXVV_Cur2, hGXVV_InChannelX);

                            // transfer column data to the sub-grid VVs
                            hXTargetVV.Copy2(iCh * iSetNo, hGXVV_Cur, 0, iSetNo);
                            hYTargetVV.Copy2(iCh * iSetNo, hGXVV_Cur2, 0, iSetNo);
                            hGXVV_OutChannelX.Copy2(iCh * iSetNo, hGXVV_InChannelX, 0, iSetNo);
                        }
                        // Create new traces a footprint; Use existing takes the loaded polygon's
                        // area.
                        if (rbCreateWind.Checked)
                        {
                            // Find area in the window dismissing noise level from signal level; iExtentFlag flags targets reaching the survey boundaries.
                            x = dGetSize(ref hOutPly, strOutGrid, hXTargetVV, hYTargetVV, hGXVV_OutChannelX, rBG, rXTarget, rYTarget, m_rAnomalyWindow, ref iExtentFlag);

                            // Save the new window into a table, if size was measured
                            if (x != -1E+32)
                            {
                                // The extent flag is stored only when a footprint was measured.
                                hExtentVV.SetInt(k, iExtentFlag);		// set this polygon's extent flag
                                fn = Path.Combine(sDirectory, String.Format(@"{0}_{1}_{2}{3}.ply", sPolyPrefix, sTargetGroup, strTargetID, m_strSuffix));
                                bool bSavePoly = true;
                                // Interactive runs ask before overwriting an existing polygon:
                                // Cancel stops the target loop, No keeps the old file, Retry
                                // overwrites this one and all later ones without asking, and any
                                // other answer saves this one; scripts always overwrite.
                                if (bOverWriteAllPolygons == false && m_iInt == 1 && CSYS.iFileExist(fn) == 1)
                                {
                                    DialogResult dr = DialogResult.None;
                                    using (MessageBoxEx mb = new MessageBoxEx())
                                    {
                                        mb.Title = ini.GroupName;
                                        mb.Message = String.Format("Polygon \"{0}\" exists. Overwrite it?", fn);
                                        dr = mb.ShowDialog();
                                    }

                                    if (dr == DialogResult.Cancel)    // stop processing
                                        break;
                                    else if (dr == DialogResult.No)
                                        bSavePoly = false;
                                    else if (dr == DialogResult.Retry)
                                        bOverWriteAllPolygons = true;
                                }

                                // Save the auto-generated polygons
                                if (bSavePoly)
                                    hOutPly.SaveTable(fn);
                            }
                        }
                        else
                        {
                            x = hOutPly.rArea();
                        }

                        // x is dummy when the footprint was dismissed or dGetSize got no samples.
                        if (x == -1E+32)                    // The target was skipped...
                        {
                            // The question's answer 0 stops the loop; any other answer moves on to
                            // the next target.
                            if (m_iInt == 1 && CSYS.iDisplayQuestion((string)ini.GroupName,
                                String.Format("Target \"{0}\" was skipped because:\n" +
                                "• its window peak value was below the background, or\n" +
                                "• no peaks have found in the window.\n" +
                                "\nContinue with the other targets?", strTargetID)) == 0)
                            {
                                break;
                            }
                            // Emptying the sample vector makes the sums below give dummy outputs
                            // for this target.
                            hGXVV_OutChannelX.SetLen(0);    // hGXVV_OutChannelX needs to be empty for the next iteration of the loop
                        }
                        else
                        {
                            // prepare signal within polygon, outside should be dummy
                            hXTargetVV.PolygonMask(hYTargetVV, hGXVV_OutChannelX, hOutPly, 1);
                        }
                        hOutPly.Dispose();

                        //
                        // begin background calculations
                        //
                        lCount = 0;
                        // Example: samples 5 and 7 with background 3 and noise 2 give strength (5
                        // − 3)² + (7 − 3)² = 20, count 2 and SNR 20 / (2² · 2) = 2.5. Samples
                        // outside the polygon are dummy and not counted.
                        Sum = 0;

                        for (iCh = 0; iCh < hGXVV_OutChannelX.iLength(); iCh++)
                        {
                            n = hGXVV_OutChannelX.rGetReal(iCh);
                            if (n != -1E+32)
                            {
                                Sum += Math.Pow((n - rBG), 2);
                                lCount++;
                            }
                        }
                        // get signal strength within the polygon dismissing background noise
                        if (lCount != 0)
                        {
                            // Strength is the raw sum of squares, not divided by the count, so it
                            // grows with the number of samples in the polygon; zero noise gives
                            // SNR 0.
                            rQ = Sum;
                            if (rNoise != 0)
                                rSigNoise = Sum / (Math.Pow(rNoise, 2) * lCount);
                            else
                                rSigNoise = 0;

                            if (rSigNoise < 0)
                            {
                                rSigNoise = 0;
                            }
                        }
                        else
                        {
                            // With no valid samples all three outputs are dummy.
                            rQ = -1E+32;
                            rSigNoise = -1E+32;
                            x = -1E+32;
                        }
                        //
                        // end background calculations
                        //

                        // prepare returned SNR VV values
                        hGXVV_OutChannel.SetReal(k, rSigNoise);
                        hPowerVV.SetReal(k, rQ);
                        hSizeVV.SetReal(k, x);

                        pXImg.Dispose();
                        // The temporary sub-grid is removed from lineage and deleted for every
                        // target that reached this point.
                        CSYS.RemoveLineageSource(strOutGrid);       // remove the generated grids from lineage if any
                        if (CSYS.iFileExist(strOutGrid) == 1)
                        {
                            CSYS.iDeleteFile(strOutGrid);
                        }
                    } // end each target masked or cursored
                    #endregion
                } // end calculation for all windows

                CSYS.Progress(0);

                gridImg.Dispose();

                //Inform user about targets skipped due to having invalid chars in thier ids.
                if (invalidChanNames.Count > 0)
                {
                    // IDs are joined as "[id]," and the trailing comma is cut off before display.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    for (int chCode = 0; chCode < invalidChanNames.Count; chCode++)
                    {
                        sb.AppendFormat("[{0}],", invalidChanNames[chCode]);
                    }
                    CSYS.DisplayMessage(this.ini.GroupName, String.Format("The following targets were skipped due to having illegal characters (\\/:*?\"<>|) in their IDs:\n{0}\n\nRemove the characters and run the GX again.", sb.ToString().Substring(0, sb.Length - 1)));
                }

                // write data to GDB
                m_hEDB = CEDB.Load(m_strTargetGDB);
                // All four vectors are written to the group line in one lock and committed
                // together.
                m_hDB = m_hEDB.Lock();

                // lock target group
                Line = m_hDB.FindSymb(sTargetGroup, (int)EType.Line);                   // Get owner target group
                if (m_hDB.iIsLineValid(Line) != 1)
                {
                    CSYS.iClearErrAP();
                    CSYS.Abort("Unable to find line " + sTargetGroup);
                }

                m_hDB.LockSymb(Line, (int)ELockType.Write, 0);

                nSChan = m_hDB.FindChan(m_strS2NCh);
                m_hDB.LockSymb(nSChan, (int)ELockType.Write, 0);
                m_hDB.PutChanVV(Line, nSChan, hGXVV_OutChannel);						// put signal noise data to target GDB

                nPChan = m_hDB.FindChan(m_strPowerCh);
                m_hDB.LockSymb(nPChan, (int)ELockType.Write, 0);
                m_hDB.PutChanVV(Line, nPChan, hPowerVV);						// put signal strength data to target GDB

                nsChan = m_hDB.FindChan(m_strSizeCh);
                m_hDB.LockSymb(nsChan, (int)ELockType.Write, 0);
                m_hDB.PutChanVV(Line, nsChan, hSizeVV);						// put size data to target GDB

                nExt = m_hDB.FindChan(m_strExtentFlagCh);
                m_hDB.LockSymb(nExt, (int)ELockType.Write, 0);
                m_hDB.PutChanVV(Line, nExt, hExtentVV);						// put extent flags to target GDB

                m_hDB.Commit();
                m_hDB.UnLockAllSymb();

                m_hEDB.UnLock();
                m_hDB = null;
            }
            finally
            {
                #region Final disposal (memory cleanup)
                if (hXTargetVV != null)
                {
                    hXTargetVV.Dispose();
                }

                if (hYTargetVV != null)
                {
                    hYTargetVV.Dispose();
                }

                if (hGXVV_OutChannelX != null)
                {
                    hGXVV_OutChannelX.Dispose();
                }

                if (hXXChannel != null)
                {
                    hXXChannel.Dispose();
                }

                if (hYYChannel != null)
                {
                    hYYChannel.Dispose();
                }

                if (hGXVV_OutChannel != null)
                {
                    hGXVV_OutChannel.Dispose();
                }

                if (hPowerVV != null)
                {
                    hPowerVV.Dispose();
                }

                if (MaskVV != null)
                {
                    MaskVV.Dispose();
                }

                if (hSizeVV != null)
                {
                    hSizeVV.Dispose();
                }

                if (hExtentVV != null)
                {
                    hExtentVV.Dispose();
                }
                #endregion
            }
        }

        /// <summary>
        /// Get data for survey GDB, defining polygons loaded as a default
        /// </summary>
        private void GetStatsGdb()
        {
            // Delegates window statistics to the ucewindowstats GX by filling its UCEWINDOWSTATS
            // settings, then reads the results from UCENOISEST. The four statistics are reset to
            // dummy first, so a failed or cancelled run leaves them dummy and the callers' checks
            // write nothing.
            CEDB.Load(m_strSurveyGDB);

            m_rMin = -1E+32;
            m_rMax = -1E+32;
            m_rMean = -1E+32;
            m_rStDev = -1E+32;

            // Setup survey DB stat file info
            CSYS.SetString("UCEWINDOWSTATS", "GDB", m_strSurveyGDB);
            sStatFile = "";
            CSYS.GtString("UCEWINDOWSTATS", "FILE", ref sStatFile);
            // The stats file defaults to .\stats.txt and is deleted before the run.
            if (sStatFile.Length == 0)
                sStatFile = ".\\stats.txt";
            CSYS.SetString("UCEWINDOWSTATS", "FILE", sStatFile);

            if (CSYS.iFileExist(sStatFile) == 1)
            {
                CSYS.iDeleteFile(sStatFile);
            }

            // setup "save" polygon file name
            if (!m_bPolygonExist)
            {
                // Without an existing polygon the GX is told where to save the one drawn; with
                // one, which file to use.
                CSYS.SetString("UCEWINDOWSTATS", "PLYSAVE", m_strPolygonPLY);
                CSYS.SetString("UCEWINDOWSTATS", "PLYUSE", "");
            }
            else
            {
                CSYS.SetString("UCEWINDOWSTATS", "PLYSAVE", "");
                CSYS.SetString("UCEWINDOWSTATS", "PLYUSE", m_strPolygonPLY);
            }

            // Setup option match so that the number of points in the polygon will match 
            // the number of points in the target group. Option set to 2 corresponds to 
            // matching to selected channel below.
            CSYS.SetInt("UCEWINDOWSTATS", "USECHAN", 2);

            // Set chan to match to and also set selected channel
            CSYS.SetString("UCEWINDOWSTATS", "SELECTED", m_strCombinedChannelName);

            // Setup other stats parameters - no histogram
            CSYS.SetInt("UCEWINDOWSTATS", "HIST", 0);

            int iRc = CSYS.iRunGX("ucewindowstats");			    // Invoke the GX
            // A return of 1 shows the last error in the list and clears the list; only 0 reads the
            // results.
            if (iRc == 1)
            {
                string strMessage = string.Empty;		            // Clear error list

                CSYS.IGetErrorMessageAP(CSYS.iNumErrorsAP() - 1, ref strMessage);
                CSYS.iClearErrAP();

                CSYS.DisplayMessage(ini.GroupName, strMessage);
                return;
            }
            else if (iRc == 0)
            {
                m_rMin = CSYS.rGetReal("UCENOISEST", "RMIN");
                m_rMax = CSYS.rGetReal("UCENOISEST", "RMAX");
                m_rMean = CSYS.rGetReal("UCENOISEST", "RMEAN");
                m_rStDev = CSYS.rGetReal("UCENOISEST", "RDEV");
            }
        }

        /// <summary>
        /// Get data for survey GRD, defining polygons loaded as a default
        /// </summary>
        private void GetStatsGrd()
        {
            // Takes statistics inside a polygon on the current map: either one digitized now or
            // the file named in the polygon box, applied to the survey grid with gridmask OUTSIDE
            // into _temp.grd. Statistics are reset to dummy first.
            int i, j;
            string sTmpPLYFile = "_temp.ply";
            string sTmpGrdFile = "_temp.grd";
            CVV hGQCVV_X = null;
            CVV hGQCVV_Y = null;
            CPLY hPLY = null;
            CEMAP hEMAP = null;
            CST Stat = null;

            try
            {
                m_rMin = -1E+32;
                m_rMax = -1E+32;
                m_rMean = -1E+32;
                m_rStDev = -1E+32;


                // EMAP setup
                try
                {
                    // CEMAP.Current throwing means there is no current map; returning quietly
                    // leaves the dummies for the caller.
                    hEMAP = CEMAP.Current();
                }
                catch
                {
                    return;
                }

                // Switches to the data view and fits it so the whole grid is visible for
                // digitizing.
                hEMAP.Redraw();
                hEMAP.iSetCurrentView("*data");
                hEMAP.SetWindowState((int)EDataViewState.FIT);                // Paint whole view

                hPLY = CPLY.Create();
                // Get defined (m_rAnomalyWindow) or digitized polygon and calculate the signal strength
                hGQCVV_X = CVV.Create(1, 0);
                hGQCVV_Y = CVV.Create(1, 0);

                if (!m_bPolygonExist)
                {
                    // Digitize polygon interactively  
                    CSYS.DisplayMessage("Define polygon", "Enter points on polygon (ESC to finish)");

                    // Allow user to get points from locations picked interactively from the screen
                    i = hEMAP.iGetPolyLine("Click on polygon corners, ESC when done...", hGQCVV_X, hGQCVV_Y);

                    int iOkDigitize = 0;
                    // A non-zero return from iGetPolyLine asks for confirmation and continues only
                    // on answer 1; a zero return continues directly.
                    if (i != 0)         // ask whether to use the digitized polygon
                        iOkDigitize = CSYS.iDisplayQuestion("OK to process with the digitized polygon?", "Yes to continue, No to quit!");

                    if (i == 0 || iOkDigitize == 1)
                    {
                        // Create polygon on demand
                        j = hGQCVV_X.iLength();
                        // At least three vertices are needed for a polygon; fewer shows a message
                        // and returns with dummy statistics.
                        if (j >= 3)
                        {
                            hPLY.AddPolygonEx(hGQCVV_X, hGQCVV_Y, 0);

                            if (CSTR.iStrMin(ref sTmpPLYFile) == 0 && CSYS.iFileExist(sTmpPLYFile) == 1)
                            {
                                CSYS.iDeleteFile(sTmpPLYFile);
                            }
                            hPLY.SaveTable(sTmpPLYFile);

                            CSYS.SetString("GRIDMASK", "GRDIN", m_strSurveyGRD);
                            CSYS.SetString("GRIDMASK", "GRDOUT", sTmpGrdFile);
                            CSYS.SetString("GRIDMASK", "POLY", sTmpPLYFile);
                            CSYS.SetString("GRIDMASK", "MASKOPT", "OUTSIDE");
                            CSYS.SetString("GRIDMASK", "RESIZE", "NO");
                            int ret = 0;
                            ret = CSYS.iRunGX("gridmask");
                            if (ret < 0)
                            {
                                CSYS.Abort("Failed to run statistic.");
                            }

                            Stat = CST.CreateExact();
                            CIMU.GridST(sTmpGrdFile, Stat);
                            m_rMin = Stat.rGetInfo((int)EStatInfo.Minimum);
                            m_rMax = Stat.rGetInfo((int)EStatInfo.Maximum);
                            m_rMean = Stat.rGetInfo((int)EStatInfo.Mean);
                            m_rStDev = Stat.rGetInfo((int)EStatInfo.StdDev);
                        }
                        else
                        {
                            CSYS.DisplayMessage(ini.GroupName, "Not Enough Points to make polygon (at least 3 points)....");
                            return;
                        }

                    } // end free form polygon done or say ok to finished
                }
                else  // going to read a loaded polygon in to then mask grid 
                {
                    // An existing polygon follows the same masking and statistics path without
                    // digitizing.
                    CSYS.SetString("GRIDMASK", "GRDIN", m_strSurveyGRD);
                    CSYS.SetString("GRIDMASK", "GRDOUT", sTmpGrdFile);

                    CSYS.SetString("GRIDMASK", "POLY", m_strPolygonPLY);
                    CSYS.SetString("GRIDMASK", "MASKOPT", "OUTSIDE");
                    CSYS.SetString("GRIDMASK", "RESIZE", "NO");
                    int ret = 0;
                    ret = CSYS.iRunGX("gridmask");
                    if (ret < 0)
                    {
                        CSYS.Abort("Failed to run statistic.");
                    }
                    // Get statistics for sTmpGrdFile    
                    Stat = CST.CreateExact();
                    CIMU.GridST(sTmpGrdFile, Stat);
                    m_rMin = Stat.rGetInfo((int)EStatInfo.Minimum);
                    m_rMax = Stat.rGetInfo((int)EStatInfo.Maximum);
                    m_rMean = Stat.rGetInfo((int)EStatInfo.Mean);
                    m_rStDev = Stat.rGetInfo((int)EStatInfo.StdDev);
                }
            }
            finally
            {
                if (hGQCVV_X != null)
                {
                    hGQCVV_X.Dispose();
                }

                if (hGQCVV_Y != null)
                {
                    hGQCVV_Y.Dispose();
                }

                if (Stat != null)
                {
                    Stat.Dispose();
                }

                if (hPLY != null)
                {
                    hPLY.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the type and the matching survey path from the extension part of m_strSurveyFile;
        /// m_strSurveyGDB or m_strSurveyGRD is what later methods open, and other extensions change
        /// nothing.
        /// </summary>
        private void SetSurveyFileType()
        {
            // Set survey file type
            CSTR.IFileNamePart(m_strSurveyFile, ref m_strExt, 1);
            if (CSTR.iStrcmp(m_strExt, "GDB", 0) == 0)
            {
                m_iSurveyFileType = 0;
                m_strSurveyGDB = m_strSurveyFile;
            }
            else if (CSTR.iStrcmp(m_strExt, "GRD", 0) == 0)
            {
                m_iSurveyFileType = 1;
                m_strSurveyGRD = m_strSurveyFile;
            }
        }

        /// <summary>
        /// Add to report
        /// </summary>
        private void AddToReport()
        {
            // Writes a QC report only when the UCESETUP QCREPORT setting is non-zero, listing
            // inputs, chosen modes, the final background and noise, and the polygon settings under
            // each control's label. The report is closed in finally even when a write fails, and a
            // failure aborts the GX with its message.
            CWA hQCReport = null;

            int bCreateReort = CSYS.iGetInt("UCESETUP", "QCREPORT");

            if (bCreateReort != 0)						// User wants a QC report
            {
                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hQCReport);
                    uceutils.QCReportHeader(hQCReport, rStartTime, rElapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(hQCReport, "Target Analysis/Calculate Signal Strength, SNR, and Size", "melveza.dll(Ixritra.GX.CS.SELLANO.uceanalysetarget;Run)", 1);
                    uceutils.QCReportContent(hQCReport, lblSurveyDB.Text, tbSurveyDB.strFilePath(), 2);
                    uceutils.QCReportContent(hQCReport, lblTargetDB.Text, tbTargetDB.strFilePath(), 2);
                    uceutils.QCReportContent(hQCReport, lblGroup.Text, cmbGroup.strGetName(), 2);
                    uceutils.QCReportContent(hQCReport, lblTargetMask.Text, cmbTargetMask.strGetName(), 2);
                    uceutils.QCReportContent(hQCReport, lblTargetID.Text, cmbTargetID.strGetName(), 2);
                    
                    if (this.rbBatch.Checked)
                    {
                        uceutils.QCReportContent(hQCReport, this.gbBackground.Text, this.rbBatch.Text, 2);
                    }
                    else if (this.rbInteractive.Checked)
                    {
                        uceutils.QCReportContent(hQCReport, this.lblPolygonFile.Text, tbPolygonFile.strFilePath(), 2);
                        uceutils.QCReportContent(hQCReport, this.gbBackground.Text, this.rbInteractive.Text, 2);                        
                    }
                    else if (this.rbUserDefined.Checked)
                    {
                        uceutils.QCReportContent(hQCReport, this.gbBackground.Text, this.rbUserDefined.Text, 2);
                    }

                    uceutils.QCReportContent(hQCReport, this.lblBackgroundValue.Text, this.rBG.ToString(), 2);
                    uceutils.QCReportContent(hQCReport, this.lblNoise.Text, this.rNoise.ToString(), 2);
                    // A dummy signal width is printed as an empty value.
                    uceutils.QCReportContent(hQCReport, this.lblSignalWidth.Text, this.tbSignalWidth.dGetValue() == -1.0E+32 ? "" : this.tbSignalWidth.dGetValue().ToString(), 2);
                    uceutils.QCReportContent(hQCReport, this.gbSize.Text, this.rbMono.Checked ? (this.rbMono.Text) : (this.rbDip.Text), 2);

                    // The window size is listed only for Create new.
                    if ( this.rbUseExist.Checked )
                    {
                        uceutils.QCReportContent(hQCReport, this.gbPolygon.Text, this.rbUseExist.Text, 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hQCReport, this.gbPolygon.Text, this.rbCreateWind.Text, 2);
                        uceutils.QCReportContent(hQCReport, lblWindowSize.Text, this.tbWindowSize.dGetValue().ToString(), 2);
                    }

                    uceutils.QCReportContent(hQCReport, lblDirectory.Text, tbDirectory.Value, 2);
                    uceutils.QCReportContent(hQCReport, lblPolyPrefix.Text, cmbPolyPrefix.strGetName(), 2);
                    hQCReport.NewLine();
                    hQCReport.NewLine();
                }
                catch (Exception ex)
                {
                    CSYS.Abort(ex.Message);
                }
                finally
                {
                    uceutils.QCReportClose(hQCReport);
                }
            }
        }

        /// <summary>
        /// Pairs a display text with an integer value.
        /// </summary>
        protected class ListItem
        {
            public string m_szText;
            public int m_szValue;
            public ListItem(string sszText, int sszValue)
            {
                m_szText = sszText;
                m_szValue = sszValue;
            }
        }

        #endregion GXAPI
    }
}
