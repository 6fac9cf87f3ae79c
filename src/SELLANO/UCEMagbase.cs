/*
 * Corrects magnetic channels in a survey database using readings from a base-station text file,
 * with optional despiking and destepping of those readings. Run loads saved settings into the
 * fields and controls, shows the two-tab form when interactive and calls Execute on OK, then
 * writes the settings back; non-interactive runs go straight from the settings to Execute. Execute
 * keeps only the base file's numeric rows in a temp file and reads them as a table. It then builds
 * time-ordered mag, time and date vectors, flags jumps whose rate exceeds the tolerance, and can
 * edit those jumps in an interim database. Finally it corrects each input channel into its paired
 * output channel and writes the edited readings back into the table. The event handlers copy
 * control choices into the m_ fields, which Execute and SetParameters read alongside a few
 * controls they query directly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using GeoEngine.Core.GXNet;
using Ixritra.DotNetTools.GXNETWindowsForm;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.PS.GXNet;
using Ixritra.UXO.GXNet;



namespace Ixritra.GX.CS.SELLANO
{
  /// <summary>
  /// Modal form whose protected fields carry the user's choices between the control handlers,
  /// GetParameters/SetParameters and Execute.
  /// </summary>
  public class uceMagbase : GXNETWindowsForm
  {
    /// <summary>
    /// Sentinel that real-valued reads and scans are compared against to detect a missing or
    /// unparsable value.
    /// </summary>
    private const double rDUMMY = -1.0e32;
    /// <summary>
    /// Integer sentinel: integer settings equal to it are replaced by defaults in GetParameters,
    /// and m_iDateFormat takes it when the date format text is not one of the listed choices.
    /// </summary>
    private const int iDUMMY = -2147483647;

    /// <summary>
    /// Wraps the handle passed to the int constructor; Dispose releases it inside a lock.
    /// </summary>
    protected CGXNETCore m_hGxNet = null;
    /// <summary>
    /// Shared database handle: RefreshSymbList, lbInpCh_SelectedIndexChanged and Execute each open
    /// it into this field and dispose it themselves, replacing whatever it held before.
    /// </summary>
    protected CDB m_hSDB = null;
    /// <summary>
    /// Used only by FillFieldList, which creates it, reads the base file's first lines and disposes
    /// it.
    /// </summary>
    protected CRA m_Ra = null;
    /// <summary>
    /// Full path of the survey database; tbGDB shows only the file name, so this field, not the
    /// text box, is what gets opened.
    /// </summary>
    protected string m_strSiteGDB="";
    protected string m_strBaseFile="";
    /// <summary>
    /// Temp file that holds only the base file's numeric data rows; Execute builds the base table
    /// from it and stores its path under BASEFILETMP.
    /// </summary>
    protected string m_strBaseTmp="";
    protected string m_strTimeCh="";
    protected string m_strDateCh="";
    /// <summary>
    /// Comma-separated input channel names, e.g. "MAG1,MAG2", paired by position with the
    /// comma-separated output names in tboutch.
    /// </summary>
    protected string m_strInMagChs="";
    protected string m_strCurGDB="";
    /// <summary>
    /// Code Execute derives from the date format combo: 3, 6, 7 or 0 for the listed formats, iDUMMY
    /// otherwise.
    /// </summary>
    protected int m_iDateFormat=0;
    /// <summary>
    /// Column indexes into the base table for the mag, date and time fields; -1 means not chosen.
    /// Interactive runs take them from the field combos' SelectedIndex.
    /// </summary>
    protected int m_iBaseMag=0;
    protected int m_iBaseDate=0;
    protected int m_iBaseTime=0;
    /// <summary>
    /// 1 keeps the interim base-station database after Execute, 0 deletes it; mirrored by
    /// cbSaveInterim.
    /// </summary>
    protected int m_iSaveGDB=0;
    /// <summary>
    /// 1 lets Execute despike/destep once a jump above tolerance is found; mirrored by cbDespike
    /// and defaulted to 1.
    /// </summary>
    protected int m_iDespike=1;
    protected string m_strChannel="";
    protected string m_strGroup="";
    protected string m_strBaseTime="";
    protected string m_strBaseDate="";
    /// <summary>
    /// m_strBaseMag also names the working base channel in the site database and the mag channel in
    /// the interim database.
    /// </summary>
    protected string m_strBaseMag="";
    protected string m_strWorkDirectory="";
    protected string m_strFileDirectory="";
    protected string m_strDate="";
    /// <summary>
    /// Set just before code assigns a browsed name to the text box, so the TextChanged handler
    /// skips re-resolving the path once and clears the flag.
    /// </summary>
    protected bool m_bSiteGDBBrowsed=false;
    protected bool m_bBaseFileBrowsed=false;
    /// <summary>
    /// Rate tolerance per second: consecutive base readings whose change per second exceeds it are
    /// flagged as jumps.
    /// </summary>
    protected double m_rTol=0.0;
    protected double m_rDate=0.0;
    /// <summary>
    /// Units of the first selected input channel and of the database's first XYZ channel; when both
    /// are known they form the tolerance units label.
    /// </summary>
    protected string m_strMagUnits="";
    protected string m_strGroundUnits="";
    /// <summary>
    /// Timer values filled at the start of Run, refreshed at the end of Execute and passed to the
    /// report header.
    /// </summary>
    protected double rStartTime=0.0;
    protected double rElapsedTime=0.0;
    /// <summary>
    /// Interactive flag cached at the start of Execute, because Execute switches the session to
    /// non-interactive right after reading it.
    /// </summary>
    protected int m_iInt=0;
    private System.Windows.Forms.ToolTip tt1;
    private System.Windows.Forms.Button btok;
    private System.Windows.Forms.Button btcancel;
    private System.Windows.Forms.ErrorProvider icnerror;
    private OpenFileDialog openFileDialogGDB;
    private OpenFileDialog openFileDialogMagbase;
    private IContainer components;
    private TabPage tb1survey;
    private ListBox lbInpCh;
    private ComboBox cbTime;
    private ComboBox cbDate;
    private Button btbrowsegdb;
    private TextBox tbGDB;
    private Label lbdatechan;
    private Label lbtiemchan;
    private Label lbinpchan;
    private Label lbInputdatabase;
    private TabPage tb2basefile;
    private Label lbtolerance;
    private Label lbSelectlabelline;
    private ListBox lbmagbaseFile;
    private Label lbunits;
    private TextBox tbTolerance;
    private ComboBox cbMagField;
    private ComboBox cbTimeField;
    private Button btbrowsebasemag;
    private TextBox tbBaseStation;
    private Label lbTime;
    private Label lbMagfield;
    private Label lbmagbase;
    private TabControl tabControl1;
    private Label lbOutCh;
    private TextBox tboutch;
    private ComboBox cbDateField;
    private Label lbDate;
    private ComboBox cbDateFormat;
    private Label lbDateFormat;
    private CheckBox cbSaveInterim;
    private CheckBox cbDespike;

    /// <summary>
    /// Builds the controls only; the int constructor adds the host handle and the current-database
    /// capture.
    /// </summary>
    public uceMagbase()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Wraps the host handle and records the current database's name as the GDB setting, which
    /// GetParameters reads back as m_strSiteGDB; that database is then unloaded if it is loaded.
    /// </summary>
    public uceMagbase(int i) : this()
    {
      m_hGxNet = new CGXNETCore((IntPtr) i);
      CEDB hEDB = null;
      hEDB = CEDB.CurrentIfExists();
      if( hEDB.Handle != 0)
      {
        hEDB.IGetName(ref m_strCurGDB);
        m_strCurGDB.Trim();
        CSYS.SetString("UCEMAGBASE", "GDB", m_strCurGDB);
      }
      if (CEDB.iLoaded(m_strCurGDB) == 1)
        CEDB.UnLoad(m_strCurGDB);
    }

    /// <summary>
    /// Native wrappers are released on both the dispose and finalizer paths; the designer
    /// components only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (m_hSDB != null)
      {
        m_hSDB.Dispose();
        m_hSDB = null;
      }
      lock (this)
      {
        if (m_hGxNet != null)
          m_hGxNet.Dispose();
        m_hGxNet = null;
      }
      if (disposing)
        if (components != null)
          components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Designer layout: OK starts disabled until EnableOKButton counts all six required inputs, the
    /// date format combo offers the seven choices Execute maps to codes, and the placeholder
    /// tolerance text is replaced by GetParameters.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tt1 = new System.Windows.Forms.ToolTip(this.components);
      this.icnerror = new System.Windows.Forms.ErrorProvider(this.components);
      this.btok = new System.Windows.Forms.Button();
      this.btcancel = new System.Windows.Forms.Button();
      this.openFileDialogGDB = new System.Windows.Forms.OpenFileDialog();
      this.openFileDialogMagbase = new System.Windows.Forms.OpenFileDialog();
      this.tb1survey = new System.Windows.Forms.TabPage();
      this.cbSaveInterim = new System.Windows.Forms.CheckBox();
      this.tboutch = new System.Windows.Forms.TextBox();
      this.lbOutCh = new System.Windows.Forms.Label();
      this.lbInpCh = new System.Windows.Forms.ListBox();
      this.cbTime = new System.Windows.Forms.ComboBox();
      this.cbDate = new System.Windows.Forms.ComboBox();
      this.btbrowsegdb = new System.Windows.Forms.Button();
      this.tbGDB = new System.Windows.Forms.TextBox();
      this.lbdatechan = new System.Windows.Forms.Label();
      this.lbtiemchan = new System.Windows.Forms.Label();
      this.lbinpchan = new System.Windows.Forms.Label();
      this.lbInputdatabase = new System.Windows.Forms.Label();
      this.tb2basefile = new System.Windows.Forms.TabPage();
      this.cbDespike = new System.Windows.Forms.CheckBox();
      this.cbDateFormat = new System.Windows.Forms.ComboBox();
      this.lbDateFormat = new System.Windows.Forms.Label();
      this.cbDateField = new System.Windows.Forms.ComboBox();
      this.lbDate = new System.Windows.Forms.Label();
      this.lbtolerance = new System.Windows.Forms.Label();
      this.lbSelectlabelline = new System.Windows.Forms.Label();
      this.lbmagbaseFile = new System.Windows.Forms.ListBox();
      this.lbunits = new System.Windows.Forms.Label();
      this.tbTolerance = new System.Windows.Forms.TextBox();
      this.cbMagField = new System.Windows.Forms.ComboBox();
      this.cbTimeField = new System.Windows.Forms.ComboBox();
      this.btbrowsebasemag = new System.Windows.Forms.Button();
      this.tbBaseStation = new System.Windows.Forms.TextBox();
      this.lbTime = new System.Windows.Forms.Label();
      this.lbMagfield = new System.Windows.Forms.Label();
      this.lbmagbase = new System.Windows.Forms.Label();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      ((System.ComponentModel.ISupportInitialize)(this.icnerror)).BeginInit();
      this.tb1survey.SuspendLayout();
      this.tb2basefile.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.SuspendLayout();
      // 
      // icnerror
      // 
      this.icnerror.ContainerControl = this;
      // 
      // btok
      // 
      this.btok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btok.Enabled = false;
      this.btok.Location = new System.Drawing.Point(124, 364);
      this.btok.Name = "btok";
      this.btok.Size = new System.Drawing.Size(75, 25);
      this.btok.TabIndex = 1;
      this.btok.Text = "OK";
      // 
      // btcancel
      // 
      this.btcancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btcancel.Location = new System.Drawing.Point(212, 363);
      this.btcancel.Name = "btcancel";
      this.btcancel.Size = new System.Drawing.Size(75, 25);
      this.btcancel.TabIndex = 2;
      this.btcancel.Text = "Cancel";
      // 
      // tb1survey
      // 
      this.tb1survey.Controls.Add(this.cbSaveInterim);
      this.tb1survey.Controls.Add(this.tboutch);
      this.tb1survey.Controls.Add(this.lbOutCh);
      this.tb1survey.Controls.Add(this.lbInpCh);
      this.tb1survey.Controls.Add(this.cbTime);
      this.tb1survey.Controls.Add(this.cbDate);
      this.tb1survey.Controls.Add(this.btbrowsegdb);
      this.tb1survey.Controls.Add(this.tbGDB);
      this.tb1survey.Controls.Add(this.lbdatechan);
      this.tb1survey.Controls.Add(this.lbtiemchan);
      this.tb1survey.Controls.Add(this.lbinpchan);
      this.tb1survey.Controls.Add(this.lbInputdatabase);
      this.tb1survey.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tb1survey.Location = new System.Drawing.Point(4, 22);
      this.tb1survey.Name = "tb1survey";
      this.tb1survey.Size = new System.Drawing.Size(368, 314);
      this.tb1survey.TabIndex = 0;
      this.tb1survey.Text = "Survey database";
      // 
      // cbSaveInterim
      // 
      this.cbSaveInterim.AutoSize = true;
      this.cbSaveInterim.Location = new System.Drawing.Point(27, 256);
      this.cbSaveInterim.Name = "cbSaveInterim";
      this.cbSaveInterim.Size = new System.Drawing.Size(176, 17);
      this.cbSaveInterim.TabIndex = 15;
      this.cbSaveInterim.Text = "Save Interim Base Station Data";
      this.cbSaveInterim.UseVisualStyleBackColor = true;
      this.cbSaveInterim.CheckedChanged += new System.EventHandler(this.cbSaveInterim_CheckedChanged);
      // 
      // tboutch
      // 
      this.tboutch.Location = new System.Drawing.Point(136, 200);
      this.tboutch.Name = "tboutch";
      this.tboutch.Size = new System.Drawing.Size(184, 21);
      this.tboutch.TabIndex = 14;
      // 
      // lbOutCh
      // 
      this.lbOutCh.Location = new System.Drawing.Point(24, 202);
      this.lbOutCh.Name = "lbOutCh";
      this.lbOutCh.Size = new System.Drawing.Size(104, 21);
      this.lbOutCh.TabIndex = 13;
      this.lbOutCh.Text = "Output channel(s)";
      // 
      // lbInpCh
      // 
      this.lbInpCh.Location = new System.Drawing.Point(136, 129);
      this.lbInpCh.Name = "lbInpCh";
      this.lbInpCh.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
      this.lbInpCh.Size = new System.Drawing.Size(184, 56);
      this.lbInpCh.TabIndex = 12;
      this.lbInpCh.SelectedIndexChanged += new System.EventHandler(this.lbInpCh_SelectedIndexChanged);
      // 
      // cbTime
      // 
      this.cbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbTime.ItemHeight = 13;
      this.cbTime.Location = new System.Drawing.Point(136, 95);
      this.cbTime.Name = "cbTime";
      this.cbTime.Size = new System.Drawing.Size(184, 21);
      this.cbTime.TabIndex = 9;
      this.cbTime.SelectedIndexChanged += new System.EventHandler(this.cbTime_SelectedIndexChanged);
      this.cbTime.TextChanged += new System.EventHandler(this.cbTime_TextChanged);
      // 
      // cbDate
      // 
      this.cbDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbDate.ItemHeight = 13;
      this.cbDate.Location = new System.Drawing.Point(136, 60);
      this.cbDate.Name = "cbDate";
      this.cbDate.Size = new System.Drawing.Size(184, 21);
      this.cbDate.TabIndex = 8;
      this.cbDate.SelectedIndexChanged += new System.EventHandler(this.cbDate_SelectedIndexChanged);
      this.cbDate.TextChanged += new System.EventHandler(this.cbDate_TextChanged);
      // 
      // btbrowsegdb
      // 
      this.btbrowsegdb.Location = new System.Drawing.Point(320, 22);
      this.btbrowsegdb.Name = "btbrowsegdb";
      this.btbrowsegdb.Size = new System.Drawing.Size(24, 25);
      this.btbrowsegdb.TabIndex = 7;
      this.btbrowsegdb.Text = "...";
      this.btbrowsegdb.Click += new System.EventHandler(this.btbrowsegdb_Click);
      // 
      // tbGDB
      // 
      this.tbGDB.Location = new System.Drawing.Point(136, 24);
      this.tbGDB.Name = "tbGDB";
      this.tbGDB.Size = new System.Drawing.Size(184, 21);
      this.tbGDB.TabIndex = 6;
      this.tbGDB.TextChanged += new System.EventHandler(this.tbGDB_TextChanged);
      // 
      // lbdatechan
      // 
      this.lbdatechan.Location = new System.Drawing.Point(24, 62);
      this.lbdatechan.Name = "lbdatechan";
      this.lbdatechan.Size = new System.Drawing.Size(112, 21);
      this.lbdatechan.TabIndex = 5;
      this.lbdatechan.Text = "Date Channel";
      // 
      // lbtiemchan
      // 
      this.lbtiemchan.Location = new System.Drawing.Point(24, 97);
      this.lbtiemchan.Name = "lbtiemchan";
      this.lbtiemchan.Size = new System.Drawing.Size(104, 21);
      this.lbtiemchan.TabIndex = 4;
      this.lbtiemchan.Text = "Time channel";
      // 
      // lbinpchan
      // 
      this.lbinpchan.Location = new System.Drawing.Point(24, 131);
      this.lbinpchan.Name = "lbinpchan";
      this.lbinpchan.Size = new System.Drawing.Size(104, 22);
      this.lbinpchan.TabIndex = 2;
      this.lbinpchan.Text = "Input channel(s)";
      // 
      // lbInputdatabase
      // 
      this.lbInputdatabase.Location = new System.Drawing.Point(24, 28);
      this.lbInputdatabase.Name = "lbInputdatabase";
      this.lbInputdatabase.Size = new System.Drawing.Size(112, 19);
      this.lbInputdatabase.TabIndex = 0;
      this.lbInputdatabase.Text = "Input database";
      // 
      // tb2basefile
      // 
      this.tb2basefile.Controls.Add(this.cbDespike);
      this.tb2basefile.Controls.Add(this.cbDateFormat);
      this.tb2basefile.Controls.Add(this.lbDateFormat);
      this.tb2basefile.Controls.Add(this.cbDateField);
      this.tb2basefile.Controls.Add(this.lbDate);
      this.tb2basefile.Controls.Add(this.lbtolerance);
      this.tb2basefile.Controls.Add(this.lbSelectlabelline);
      this.tb2basefile.Controls.Add(this.lbmagbaseFile);
      this.tb2basefile.Controls.Add(this.lbunits);
      this.tb2basefile.Controls.Add(this.tbTolerance);
      this.tb2basefile.Controls.Add(this.cbMagField);
      this.tb2basefile.Controls.Add(this.cbTimeField);
      this.tb2basefile.Controls.Add(this.btbrowsebasemag);
      this.tb2basefile.Controls.Add(this.tbBaseStation);
      this.tb2basefile.Controls.Add(this.lbTime);
      this.tb2basefile.Controls.Add(this.lbMagfield);
      this.tb2basefile.Controls.Add(this.lbmagbase);
      this.tb2basefile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tb2basefile.Location = new System.Drawing.Point(4, 22);
      this.tb2basefile.Name = "tb2basefile";
      this.tb2basefile.Size = new System.Drawing.Size(368, 314);
      this.tb2basefile.TabIndex = 1;
      this.tb2basefile.Text = "Basemag file";
      // 
      // cbDespike
      // 
      this.cbDespike.AutoSize = true;
      this.cbDespike.Checked = true;
      this.cbDespike.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbDespike.Location = new System.Drawing.Point(22, 283);
      this.cbDespike.Name = "cbDespike";
      this.cbDespike.Size = new System.Drawing.Size(152, 17);
      this.cbDespike.TabIndex = 29;
      this.cbDespike.Text = "Despike Base Station Data";
      this.cbDespike.UseVisualStyleBackColor = true;
      this.cbDespike.CheckedChanged += new System.EventHandler(this.cbDespike_CheckedChanged);
      // 
      // cbDateFormat
      // 
      this.cbDateFormat.ItemHeight = 13;
      this.cbDateFormat.Items.AddRange(new object[] {
            "YYYY/MM/DD",
            "YY/MM/DD",
            "DD/MM/YYYY",
            "DD/MM/YY",
            "MM/DD/YYYY",
            "MM/DD/YY",
            "NUMERIC"});
      this.cbDateFormat.Location = new System.Drawing.Point(136, 219);
      this.cbDateFormat.Name = "cbDateFormat";
      this.cbDateFormat.Size = new System.Drawing.Size(184, 21);
      this.cbDateFormat.TabIndex = 28;
      // 
      // lbDateFormat
      // 
      this.lbDateFormat.Location = new System.Drawing.Point(19, 221);
      this.lbDateFormat.Name = "lbDateFormat";
      this.lbDateFormat.Size = new System.Drawing.Size(93, 21);
      this.lbDateFormat.TabIndex = 27;
      this.lbDateFormat.Text = "Date format";
      // 
      // cbDateField
      // 
      this.cbDateField.ItemHeight = 13;
      this.cbDateField.Location = new System.Drawing.Point(136, 192);
      this.cbDateField.Name = "cbDateField";
      this.cbDateField.Size = new System.Drawing.Size(184, 21);
      this.cbDateField.TabIndex = 25;
      this.cbDateField.SelectedIndexChanged += new System.EventHandler(this.cbDateField_SelectedIndexChanged);
      this.cbDateField.TextChanged += new System.EventHandler(this.cbDateField_TextChanged);
      // 
      // lbDate
      // 
      this.lbDate.Location = new System.Drawing.Point(19, 194);
      this.lbDate.Name = "lbDate";
      this.lbDate.Size = new System.Drawing.Size(93, 21);
      this.lbDate.TabIndex = 24;
      this.lbDate.Text = "Date field";
      // 
      // lbtolerance
      // 
      this.lbtolerance.Location = new System.Drawing.Point(19, 250);
      this.lbtolerance.Name = "lbtolerance";
      this.lbtolerance.Size = new System.Drawing.Size(117, 21);
      this.lbtolerance.TabIndex = 22;
      this.lbtolerance.Text = "Base station tolerance";
      // 
      // lbSelectlabelline
      // 
      this.lbSelectlabelline.Location = new System.Drawing.Point(19, 50);
      this.lbSelectlabelline.Name = "lbSelectlabelline";
      this.lbSelectlabelline.Size = new System.Drawing.Size(97, 23);
      this.lbSelectlabelline.TabIndex = 21;
      this.lbSelectlabelline.Text = "Select label line";
      // 
      // lbmagbaseFile
      // 
      this.lbmagbaseFile.Location = new System.Drawing.Point(136, 48);
      this.lbmagbaseFile.Name = "lbmagbaseFile";
      this.lbmagbaseFile.Size = new System.Drawing.Size(184, 69);
      this.lbmagbaseFile.TabIndex = 20;
      this.lbmagbaseFile.SelectedIndexChanged += new System.EventHandler(this.lbmagbaseFile_SelectedIndexChanged);
      // 
      // lbunits
      // 
      this.lbunits.Location = new System.Drawing.Point(309, 248);
      this.lbunits.Name = "lbunits";
      this.lbunits.Size = new System.Drawing.Size(40, 24);
      this.lbunits.TabIndex = 19;
      this.lbunits.Text = "nT/sec\r\n";
      // 
      // tbTolerance
      // 
      this.tbTolerance.Location = new System.Drawing.Point(136, 248);
      this.tbTolerance.Name = "tbTolerance";
      this.tbTolerance.Size = new System.Drawing.Size(167, 21);
      this.tbTolerance.TabIndex = 18;
      this.tbTolerance.Text = "textBox3";
      this.tbTolerance.TextChanged += new System.EventHandler(this.tbTolerance_TextChanged);
      // 
      // cbMagField
      // 
      this.cbMagField.ItemHeight = 13;
      this.cbMagField.Location = new System.Drawing.Point(136, 128);
      this.cbMagField.Name = "cbMagField";
      this.cbMagField.Size = new System.Drawing.Size(184, 21);
      this.cbMagField.TabIndex = 16;
      this.cbMagField.SelectedIndexChanged += new System.EventHandler(this.cbMagField_SelectedIndexChanged);
      this.cbMagField.TextChanged += new System.EventHandler(this.cbMagField_TextChanged);
      // 
      // cbTimeField
      // 
      this.cbTimeField.ItemHeight = 13;
      this.cbTimeField.Location = new System.Drawing.Point(136, 160);
      this.cbTimeField.Name = "cbTimeField";
      this.cbTimeField.Size = new System.Drawing.Size(184, 21);
      this.cbTimeField.TabIndex = 15;
      this.cbTimeField.SelectedIndexChanged += new System.EventHandler(this.cbTimeField_SelectedIndexChanged);
      this.cbTimeField.TextChanged += new System.EventHandler(this.cbTimeField_TextChanged);
      // 
      // btbrowsebasemag
      // 
      this.btbrowsebasemag.Location = new System.Drawing.Point(320, 14);
      this.btbrowsebasemag.Name = "btbrowsebasemag";
      this.btbrowsebasemag.Size = new System.Drawing.Size(24, 25);
      this.btbrowsebasemag.TabIndex = 14;
      this.btbrowsebasemag.Text = "...";
      this.btbrowsebasemag.Click += new System.EventHandler(this.btbrowsebasemag_Click);
      // 
      // tbBaseStation
      // 
      this.tbBaseStation.Location = new System.Drawing.Point(136, 16);
      this.tbBaseStation.Name = "tbBaseStation";
      this.tbBaseStation.Size = new System.Drawing.Size(184, 21);
      this.tbBaseStation.TabIndex = 23;
      this.tbBaseStation.TextChanged += new System.EventHandler(this.tbBaseStation_TextChanged);
      // 
      // lbTime
      // 
      this.lbTime.Location = new System.Drawing.Point(19, 162);
      this.lbTime.Name = "lbTime";
      this.lbTime.Size = new System.Drawing.Size(93, 21);
      this.lbTime.TabIndex = 12;
      this.lbTime.Text = "Time field";
      // 
      // lbMagfield
      // 
      this.lbMagfield.Location = new System.Drawing.Point(19, 130);
      this.lbMagfield.Name = "lbMagfield";
      this.lbMagfield.Size = new System.Drawing.Size(85, 21);
      this.lbMagfield.TabIndex = 11;
      this.lbMagfield.Text = "Magbase field";
      // 
      // lbmagbase
      // 
      this.lbmagbase.Location = new System.Drawing.Point(19, 18);
      this.lbmagbase.Name = "lbmagbase";
      this.lbmagbase.Size = new System.Drawing.Size(93, 21);
      this.lbmagbase.TabIndex = 10;
      this.lbmagbase.Text = "Base station file";
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tb1survey);
      this.tabControl1.Controls.Add(this.tb2basefile);
      this.tabControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tabControl1.ItemSize = new System.Drawing.Size(94, 18);
      this.tabControl1.Location = new System.Drawing.Point(8, 17);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(376, 340);
      this.tabControl1.TabIndex = 0;
      this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
      // 
      // uceMagbase
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.ClientSize = new System.Drawing.Size(408, 410);
      this.Controls.Add(this.btcancel);
      this.Controls.Add(this.btok);
      this.Controls.Add(this.tabControl1);
      this.HelpButton = true;
      this.Name = "uceMagbase";
      this.Text = "Mag base correction";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.btnHelp_Click);
      ((System.ComponentModel.ISupportInitialize)(this.icnerror)).EndInit();
      this.tb1survey.ResumeLayout(false);
      this.tb1survey.PerformLayout();
      this.tb2basefile.ResumeLayout(false);
      this.tb2basefile.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Entry point: interactive sessions fill the form from settings, show it and execute on OK;
    /// either way the settings are saved afterwards unless an exception escapes first.
    /// </summary>
    [CGXAttribute("")]
    public void Run()
    {
      // Fills rStartTime and rElapsedTime, which Execute updates again before the report header
      // uses them.
      CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);
      if(CSYS.iInteractive()==1)
      {
        try
        {
          GetParameters( );
          RefreshControls( );
          FillFieldList( );
          // SetParameters runs after both OK and Cancel, so field choices made in the dialog are
          // stored even when nothing was executed.
          if( DialogResult.OK == this.ShowDialog() )
            Execute();
          SetParameters();
        }
        catch(Exception e)
        {
          // An exception with an empty message is caught without any message box.
          if (e.Message.Length > 0)
            MessageBox.Show("Failed to run GX.NET (" + e.Message + ")");
        }
      }
      else
      {
        try
        {
          GetParameters( );
          Execute( );
          SetParameters();
        }
        catch (Exception e)
        {
          if (e.Message.Length > 0)
            MessageBox.Show(e.Message, "UCEMAGBASE", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Loads every UCEMAGBASE setting into the fields and controls, then replaces missing values
    /// with defaults.
    /// </summary>
    private void GetParameters()
    {
      string strVal = "";

      // St the work directory
      CSYS.IGetPath(0, ref m_strWorkDirectory);

      //Survey Channel
      CSYS.GtString("UCEMAGBASE", "GDB", ref m_strSiteGDB);
      m_bSiteGDBBrowsed = true;
      // The browsed flag is raised first so the TextChanged handler leaves m_strSiteGDB as the
      // full stored path.
      this.tbGDB.Text = Path.GetFileName(m_strSiteGDB);

      CSYS.GtString("UCEMAGBASE", "BASEFILE", ref m_strBaseFile);
      m_bBaseFileBrowsed = true;
      this.tbBaseStation.Text = Path.GetFileName(m_strBaseFile);


      //Load Channel
      CSYS.GtString("UCEMAGBASE", "DATECH", ref m_strDateCh);
      cbDate.Text = m_strDateCh;
      CSYS.GtString("UCEMAGBASE", "TIMECH", ref m_strTimeCh);
      cbTime.Text = m_strTimeCh;

      m_rTol = CSYS.rGetReal("UCEMAGBASE", "TOL");
      // A missing or non-positive tolerance falls back to 1.0, so the tolerance check in
      // EnableOKButton passes on a fresh start.
      if (m_rTol == rDUMMY || m_rTol <= 0.0)
        m_rTol = 1.0;
      CSTR.IFormatR(m_rTol, ref strVal, 9, 9);
      this.tbTolerance.Text = strVal;
      CSYS.GtString("UCEMAGBASE", "RMAGCH", ref m_strInMagChs);
      CSYS.GtString("UCEMAGBASE", "CMAGCH", ref strVal);
      tboutch.Text = strVal;
      m_iDateFormat = CSYS.iGetInt("UCEMAGBASE", "DATEFORMAT");
      m_iBaseMag = CSYS.iGetInt("UCEMAGBASE", "BASEFIELD");
      CSYS.GtString("UCEMAGBASE", "BASEFIELDNAME", ref m_strBaseMag);
      m_iBaseDate = CSYS.iGetInt("UCEMAGBASE", "DATEFIELD");
      CSYS.GtString("UCEMAGBASE", "DATEFIELDNAME", ref m_strBaseDate);
      m_iBaseTime = CSYS.iGetInt("UCEMAGBASE", "TIMEFIELD");
      CSYS.GtString("UCEMAGBASE", "TIMEFIELDNAME", ref m_strBaseTime);
      m_iSaveGDB = CSYS.iGetInt("UCEMAGBASE", "SAVEGDB");
      m_iDespike = CSYS.iGetInt("UCEMAGBASE", "DESPIKE");

      // Unset column indexes become -1 (none chosen); save-interim defaults off and despike
      // defaults on.
      if (m_iBaseMag == iDUMMY)
        m_iBaseMag = -1;
      if (m_iBaseDate == iDUMMY)
        m_iBaseDate = -1;
      if (m_iBaseTime == iDUMMY)
        m_iBaseTime = -1;
      if (m_iSaveGDB == iDUMMY)
        m_iSaveGDB = 0;
      if (m_iDespike == iDUMMY)
        m_iDespike = 1;

      // With no stored database, the one captured by the int constructor is used, made absolute
      // and shown only if it exists on disk.
      if (m_strSiteGDB.Length <= 0 && m_strCurGDB.Length > 0)
      {
        if (CEDB.iLoaded(m_strCurGDB) == 1)
          CEDB.UnLoad(m_strCurGDB);
        CSYS.IAbsoluteFileName(m_strCurGDB, ref m_strSiteGDB);
        if (CSYS.iFileExist(m_strSiteGDB) == 1)
          tbGDB.Text = Path.GetFileName(m_strSiteGDB);
      }

      cbSaveInterim.Checked = (m_iSaveGDB == 1) ? true : false;
      cbDespike.Checked = (m_iDespike == 1) ? true : false;
      // Overwrites the IFormatR text set above with the Settextval format of the same value.
      Settextval(tbTolerance, m_rTol);

      if (cbDate.Text.Trim().Length <= 0)
      {
        m_strDate = "";
        cbDate.Text = m_strDate;
      }
    }

    /// <summary>
    /// Writes the fields back to the UCEMAGBASE settings that GetParameters reads; the date field
    /// name is stored by the date combo handlers instead.
    /// </summary>
    private void SetParameters()
    {
      CSYS.SetString("UCEMAGBASE", "GDB", m_strSiteGDB);
      CSYS.SetString("UCEMAGBASE", "BASEFILE", m_strBaseFile);
      CSYS.SetString("UCEMAGBASE", "DATECH", m_strDateCh);
      CSYS.SetString("UCEMAGBASE", "TIMECH", m_strTimeCh);
      CSYS.SetReal("UCEMAGBASE", "TOL", m_rTol);
      CSYS.SetString("UCEMAGBASE", "RMAGCH", m_strInMagChs);
      CSYS.SetString("UCEMAGBASE", "CMAGCH", this.tboutch.Text);

      CSYS.SetInt("UCEMAGBASE", "DATEFORMAT", m_iDateFormat);
      CSYS.SetInt("UCEMAGBASE", "BASEFIELD", m_iBaseMag);
      CSYS.SetInt("UCEMAGBASE", "DATEFIELD", m_iBaseDate);
      CSYS.SetInt("UCEMAGBASE", "TIMEFIELD", m_iBaseTime);
      CSYS.SetInt("UCEMAGBASE", "SAVEGDB", m_iSaveGDB);
      CSYS.SetInt("UCEMAGBASE", "DESPIKE", m_iDespike);
      CSYS.SetString("UCEMAGBASE", "BASEFIELDNAME", m_strBaseMag);
      CSYS.SetString("UCEMAGBASE", "TIMEFIELDNAME", m_strBaseTime);
      // The UCEACCESSDB GX setting names this routine before the access-database routine is run
      // through iRunGX.
      CSYS.SetString("UCEACCESSDB", "GX", "UCEMAGBASE");
      if (CSYS.iRunGX("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceAccessDb;Run)") == 1 && CSYS.iNumErrorsAP() > 0)
      {
        // Start GX license bug workaround code...
        // Check if sys errors is raised during UceAccessDb Sys opreation due to GX's
        // license checking code problem. Just clear err to exit the ceetools app properly.
        string strError = String.Empty;
        CSYS.IGetErrorMessageAP(0, ref strError);
        if (strError.EndsWith("GX is not licensed to execute on this system.", StringComparison.InvariantCultureIgnoreCase))
          CSYS.iClearErrAP();
        // End GX license bug workaround code
      }
    }

    /// <summary>
    /// Help button on the title bar; a failure to open the topic is reported in a message box.
    /// </summary>
    private void btnHelp_Click(object sender, EventArgs e)
    {
      try
      {
        CSYS.DisplayHelp("geocsusace_gxnet", "ucemagbase_gx");
      }
      catch (Exception excep)
      {
        if (excep.Message.Length > 0)
          MessageBox.Show("Error launching help topic for GXNAME (" + excep.Message + ")", "UCEMAGBASE", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }


    /// <summary>
    /// Performs the correction in stages: validate channels, extract and trim the base table, build
    /// time-ordered vectors, scan for jumps, optionally despike in an interim database, correct
    /// each channel pair, then write the edited readings back to the base table and the report.
    /// </summary>
    private void Execute()
    {
      string strCh = "";
      string strval = "";
      string strFileName = "";
      string strTime = "";
      string strDate = "";
      string strBase = "";
      string tmp2 = "";
      string strTmpGDB = "";
      string otl = "";
      string strBas_flb = "";
      string strBas_flb7 = "";
      string[] outputchs = null;
      string[] arrInChans = null;

      int i = 0;
      int iInpChs = -1;
      int j = 0;
      int k = 0;
      int iFidTime = 0;
      int iDespikeFlag = 0;
      int merr = -1;
      int ima = 0;
      int channum = -1;
      int num = -1;
      int num1 = -1;
      int num2 = -1;
      int num3 = -1;
      int incp = 1;
      int npike = -1;
      int despikectr = 0;
      int despiking = 0;
      int dk = 0;
      int dk1 = 0;
      int iLow = 0;
      int iHigh = 0;
      int symbTime = -1;
      int symbDate = -1;
      int symbName = -1;
      int symbMagBase = -1;
      int jch = -1;
      int symb = -1;
      int symbBaseMag = -1;
      int symbBaseTime = -1;
      int symbBaseDate = -1;

      double fidmg = 0.0;
      double fidmg1 = 0.0;
      double fidmg2 = 0.0;
      double dt_mg = 0.0;
      double dt_tm = 0.0;
      double dt_mgs = 0.0;
      double tmgmn = 0.0;
      double tmgmx = 0.0;
      double bc_flb = 0.0;
      double xl = 0.0;
      double tol = 0.0;
      double tl2 = 0.0;
      double dtr = 0.0;
      double dt3 = 0.0;
      double noise = 0.0;
      double xfmn = 0.0, xfmx = 0.0;
      double xmn = 0.0, xmx = 0.0, ymn = 0.0, ymx = 0.0;
      double rFidStart = 0.0;
      double rFidIncr = 1.0;
      double rZoom = 0.0;
      double rShift = 0.0;

      CLTB clTabBase = null;
      CVV cvv1 = null;
      CVV cvv2 = null;
      CVV LineBasvv = null;
      CVV cvvDate = null;
      CVV cvv = null;
      CRA ra = null;
      CWA wa = null;
      CEDB s2 = null;
      CDB sm = null;

      m_iInt = CSYS.iInteractive();
      // Everything below runs non-interactive; m_iInt keeps the original mode for the prompts that
      // are still shown.
      CSYS.SetInteractive(0);


      strBase = tboutch.Text;
      num1 = CSTR.iTokens(ref strBase, ",");

      // The number of output names must equal the number of inputs: the list selection when
      // interactive, the saved list otherwise. For example, two selected inputs with "A_bas" as
      // the only output fail here.
      if (!(((m_iInt == 1) && (num1 == this.lbInpCh.SelectedIndices.Count)) ||
           ((m_iInt == 0) && (num1 == this.m_strInMagChs.Split(',').Length))))
      {
        CSYS.Abort("Input - Output channel mismatch.");
        return;
      }

      // Interactive runs rebuild the input list from the current selection, in list order, joined
      // with commas.
      if (m_iInt == 1)
      {
        //clear existing list
        m_strInMagChs = "";
        iInpChs = lbInpCh.SelectedIndices.Count;
        for (i = 0; i < iInpChs; i++)
        {
          tmp2 = lbInpCh.SelectedItems[i].ToString();
          m_strInMagChs = m_strInMagChs + tmp2;
          if (i < iInpChs - 1)
            m_strInMagChs = m_strInMagChs + ",";
        }
      }



      // Validation failures below go through CSYS.Abort with a message.
      m_hSDB = CDB.Open(m_strSiteGDB, "SUPER", "");
      if (m_hSDB.iExistChan(this.m_strTimeCh) == 0)
      {
        m_hSDB.Dispose();
        CSYS.Abort("Time channel does not exist.");
      }
      if(m_strDateCh.Length > 0 && m_hSDB.iExistChan(m_strDateCh)==0)
      {
        CSYS.Abort("Date channel does not exist.");
      }

      // check for date
      if (CSTR.iStrlen(this.m_strDateCh) > 0)
      {
        // When a date channel is used, the base file's first ten lines are searched for a "date"
        // token followed by an integer, and that token is stored under BASEDATEA.
        ra = CRA.Create(m_strBaseFile);
        num = ra.iLen();
        if (num > 10)
          num = 10;
        for (i = 0; i < num; i++)
        {
          ima = 0;
          ra.iSeek(i); //fix bz9502 use i instead j
          ra.IiGets(ref strDate);
          if (CSTR.iStriMask("*date*", strDate) == 1)
          {
            // Splits the matching line on spaces and colons, then looks for a token whose first
            // four characters compare equal to "date".
            channum = CSTR.iTokens(ref strDate, " :");
            for (dk = 0; dk < channum; dk++)
            {
              CSTR.IGetToken(ref strTime, strDate, dk);
              if (CSTR.iStrncmp(strTime, "date", 4, 0) == 0)
              {
                ima = 1;
                break;
              }
            }
            if (ima == 1)
            {
              // Stops searching when "date" is the last token or the token after it does not scan
              // as an integer.
              if (dk + 1 >= channum)
                break;

              //check next token 
              CSTR.IGetToken(ref strTime, strDate, dk + 1);
              if (CSTR.iScanI(strTime) == iDUMMY)
                break;

              CSTR.IStrcpy(ref strFileName, strTime);
              CSYS.SetString("UCEMAGBASE", "BASEDATEA", strFileName);
              break;
            }
          }
        }
        ra.Dispose();
      }

      // Maps the chosen format text to a code: both year-first forms give 3, both day-first forms
      // 6, both month-first forms 7, NUMERIC gives 0.
      if (cbDateFormat.SelectedItem != null)
      {
        strTime = cbDateFormat.SelectedItem.ToString();
        if (strTime == "YYYY/MM/DD" || strTime == "YY/MM/DD")
          m_iDateFormat = 3;
        else if (strTime == "DD/MM/YYYY" || strTime == "DD/MM/YY")
          m_iDateFormat = 6;
        else if (strTime == "MM/DD/YYYY" || strTime == "MM/DD/YY")
          m_iDateFormat = 7;
        else if (strTime == "NUMERIC")
          m_iDateFormat = 0;
        else
          m_iDateFormat = iDUMMY;
      }

      // Unparsable tolerance text is cleared and m_rTol keeps its previous value.
      GetTextVal(this.tbTolerance, ref m_rTol);

      // Interactive runs take the column indexes from the combos, so an index is the field's
      // position in the chosen header line.
      if (m_iInt == 1)
      {
        m_iBaseMag = cbMagField.SelectedIndex;
        m_iBaseDate = cbDateField.SelectedIndex;
        m_iBaseTime = cbTimeField.SelectedIndex;
      }

      if (m_iBaseMag == -1)
      {
          CSYS.Abort("Mag field does not exist in basemag file.");
      }

      if( m_iBaseTime == -1)   //Cannot be -1 as it is time
      {
        CSYS.Abort("Time field does not exist in basemag file.");
      }
      // A date column counts as chosen only if its name is non-empty: the combo's selected text
      // when interactive, the stored name otherwise.
      if( m_iBaseDate > -1   && (m_iInt == 1 ? cbDateField.SelectedItem.ToString() : m_strBaseDate).Length<1)
      {
        CSYS.Abort("Date field does not exist in basemag file.");
      } 

      ra = CRA.Create(m_strBaseFile);
      num = ra.iLen();

      // Only data rows go to the temp file, so the table built from it starts at the first
      // reading.
      m_strBaseTmp = System.IO.Path.GetTempFileName();
      wa = CWA.Create(m_strBaseTmp, 0);

      // Counts leading header lines: a line whose first token is not line, tie, test or base and
      // does not scan as a real is a header; the first numeric first token ends the count.
      iFidTime = 0;
      for (i = 0; i < num; i++)
      {
        ra.iSeek(i);
        ra.IiGets(ref strBase);
        CSTR.IStrcpy(ref strCh, strBase);
        CSTR.iTokens(ref strBase, "  ");
        CSTR.IGetToken(ref strTmpGDB, strBase, 0);
        if (CSTR.iStrcmp(strTmpGDB, "line", 0) != 0 &&
            CSTR.iStrcmp(strTmpGDB, "tie", 0) != 0 &&
            CSTR.iStrcmp(strTmpGDB, "test", 0) != 0 &&
            CSTR.iStrcmp(strTmpGDB, "base", 0) != 0)
        {
          if(CSTR.rScanR(strTmpGDB) != rDUMMY)
          {
            break;
          }
          else
          {
            CSTR.IStrcpy(ref strTime, strCh);
            iFidTime++;
          }
        }
      }

      //Print the rest only
      CSYS.Progress(1);
      CSYS.ProgName("Converting basestation data", 1);
      // Copies from the first data line on, writing only lines whose first token scans as a real,
      // so keyword lines and text between readings are dropped.
      for (j = iFidTime; j < num; j++)
      {
        ra.iSeek(j);
        ra.IiGets(ref strBase);
        CSTR.IStrcpy(ref strCh, strBase);
        CSTR.iTokens(ref strBase, "  ");
        CSTR.IGetToken(ref strTmpGDB, strBase, 0);

        if (CSTR.rScanR(strTmpGDB) != rDUMMY)
        {
          wa.Puts(strCh);
          wa.NewLine();
        }
        // Integer percentages make this true whenever the percentage is a multiple of five; e.g.
        // with 200 lines, j = 10 gives 5 and updates the progress bar.
        if(j*100/num % 5 ==0)
          CSYS.ProgUpdate(j * 100 / num);
      }
      CSYS.Progress(0);
      wa.Dispose();
      ra.Dispose();
      CSYS.SetString("UCEMAGBASE", "BASEFILETMP", m_strBaseTmp);
      // A table that cannot be built raises an error naming the base file and ends Execute.
      clTabBase = CLTB.Create(m_strBaseTmp, 1, 2, "");
      if (clTabBase == null)
      {
        CSYS.Error("ixritra.ger", "filebrowse", 23603);
        CSYS.ErrorTag("%1", "");
        CSYS.ErrorTag("%2", m_strBaseFile);
        return;
      }

      num = clTabBase.iRecords();
      fidmg1 = fidmg2 = 0.0;
      // Turns the format code into the code passed to rScanDate: 3→1, 6→2, 7→3; NUMERIC gives -1,
      // which reads dates with rScanR instead.
      if (m_iDateFormat == iDUMMY)
        channum = iDUMMY;
      else if (m_iDateFormat == 3)
        channum = 1;
      else if (m_iDateFormat == 6)
        channum = 2;
      else if (m_iDateFormat == 7)
        channum = 3;
      else if (m_iDateFormat == 0)
        channum = -1;


      // Scans forward for the first row with a valid mag, a valid time and, when a date column is
      // used, a valid date; i ends on that row or on the row count.
      i = 0;
      while (true)
      {
        dt_mg = clTabBase.rGetReal(i, this.m_iBaseMag);
        clTabBase.IGetString(i, this.m_iBaseTime, ref strBase);
        dt_tm = CSTR.rScanTime(strBase, 1);
        if (this.m_iBaseDate > -1 && (this.m_iDateFormat != iDUMMY))
        {
          clTabBase.IGetString(i, this.m_iBaseDate, ref strBase);
          if (channum > -1)
          {
            fidmg1 = CSTR.rScanDate(strBase, channum);
          }
          else
          {
            fidmg1 = CSTR.rScanR(strBase);
          }
        }
        if (dt_mg != rDUMMY && dt_tm != rDUMMY && (this.m_iBaseDate <= -1 || fidmg1 != rDUMMY))
        {
          break;
        }
        i++;
        if (i > num || i >= num)
        {
          break;
        }
      }
      // Scans backward the same way for the last fully valid row, leaving j on it and tmgmx/tmgmn
      // holding its mag and time.
      j = num - 1;
      while (true)
      {
        tmgmx = clTabBase.rGetReal(j, this.m_iBaseMag);
        clTabBase.IGetString(j, this.m_iBaseTime, ref strBase);
        tmgmn = CSTR.rScanTime(strBase, 1);
        if (this.m_iBaseDate > -1 && (this.m_iDateFormat != iDUMMY))
        {
          clTabBase.IGetString(j, this.m_iBaseDate, ref strBase);
          if (channum > -1)
          {
            fidmg2 = CSTR.rScanDate(strBase, channum);
          }
          else
          {
            fidmg2 = CSTR.rScanR(strBase);
          }
        }
        if (tmgmx != rDUMMY && tmgmn != rDUMMY && (this.m_iBaseDate <= -1 || fidmg2 != rDUMMY))
        {
          break;
        }
        j--;
        if (j < 0)
        {
          break;
        }
      }
      // Folds the date into the time so first and last rows compare across days: time/365/24
      // treats time as hours and one date unit as 365 days, e.g. date 10 and time 12 give 10 +
      // 12/8760.
      if (this.m_iBaseDate > -1)
      {
        dt_tm = fidmg1 + (dt_tm / 365.0) / 24.0;
        tmgmn = fidmg2 + (tmgmn / 365.0) / 24.0;
      }

      // Rows from the first to the last valid row inclusive, e.g. i = 2 and j = 101 give 100
      // vector entries.
      num1 = j - i + 1;
      cvv1 = CVV.Create(1, num1);
      cvv2 = CVV.Create(1, num1);
      LineBasvv = CVV.Create(0, num1);
      cvvDate = CVV.Create(1, num1);

      cvvDate.FillReal(0.0);

      // LineBasvv collects the vector indexes of flagged jumps; its length is cut to the jump
      // count after the scan.
      LineBasvv.FillInt(0);


      // If the last valid reading is earlier than the first, the table runs backwards in time, so
      // filling starts at the last valid row and steps up the table; e.g. rows 2..101 reversed put
      // row 101 at vector index 0.
      if (tmgmn < dt_tm)
      {
        i=j;
        incp = -1;
      }
      else
      {
        incp = 1;
      }
      // Table row of VV index j: iRow0 + incp * j.
      int iRow0 = i;

      // Vectors are filled in time order whatever the row order, so the jump scan below can assume
      // ascending time.
      for (j = 0; j < num1; j++)
      {
        k = i + incp * j;
        dt_mg = clTabBase.rGetReal(k, this.m_iBaseMag);
        cvv1.SetReal(j, dt_mg);
        clTabBase.IGetString(k, this.m_iBaseTime, ref strBase);
        dt_tm = CSTR.rScanTime(strBase, 1);
        cvv2.SetReal(j, dt_tm);
      }

      // Dates are read only when both a date column and a recognised format are set; otherwise
      // cvvDate stays all zero, which adds no offset in the jump scan.
      if (this.m_iBaseDate > -1 && (this.m_iDateFormat != iDUMMY))
      {
        for (j = 0; j < num1; j++)
        {
          k = i + incp * j;
          clTabBase.IGetString(k, this.m_iBaseDate, ref strBase);
          if (channum > -1)
          {
            fidmg2 = CSTR.rScanDate(strBase, channum);
          }
          else
          {
            fidmg2 = CSTR.rScanR(strBase);
          }
          cvvDate.SetReal(j, fidmg2);
        }

      }
      // Interp runs on the mag, time and date vectors before they are read again, so the scan, the
      // interim database and the write-back all see the interpolated values.
      Ixritra.Desktop.GXNet.CVVU.Interp(cvv1, 4, 3);
      Ixritra.Desktop.GXNet.CVVU.Interp(cvv2, 2, 3);
      Ixritra.Desktop.GXNet.CVVU.Interp(cvvDate, 2, 3);

      symbTime = m_hSDB.FindChan(this.m_strTimeCh);
      if (this.m_strDateCh.Length > 0)
      {
        symbDate = m_hSDB.FindChan(this.m_strDateCh);
      }
      //Overwrite or rename if a channel with the name exists
      strTmpGDB = this.m_strBaseMag;
      // The working base channel takes the mag field's name; if that channel exists it is deleted,
      // except that an interactive user who declines gets a trailing "_" added and the check
      // repeats, e.g. mag → mag_ → mag__.
      while (m_hSDB.iExistChan(strTmpGDB) == 1)
      {
        strval = "The Channel \"" + strTmpGDB + "\" already exists. Overwrite it?";
        if (this.m_iInt == 0 || CSYS.iDisplayQuestion("Warning!", strval) == 1)
        {
          symbName = m_hSDB.FindChan(strTmpGDB);
          m_hSDB.LockSymb(symbName, 1, -1);
          m_hSDB.DeleteSymb(symbName);
          break;
        }
        else
          strTmpGDB = strTmpGDB + "_";
      }

      strBase = tboutch.Text;
      outputchs = strBase.Split(",".ToCharArray());
      arrInChans = m_strInMagChs.Split(',');
      // For each input/output pair the channels are created or checked; the earlier count check
      // keeps outputchs[j] in range.
      for (j = 0; j < arrInChans.Length; j++)
      {
        tmp2 = arrInChans[j];

        symbMagBase = m_hSDB.FindChan(tmp2);
        // The working base channel is created once, as a copy of the first input channel, under
        // the name chosen above.
        if (j == 0)
        {
          m_hSDB.DupSymbNoLock(symbMagBase, strTmpGDB);
          symbName = m_hSDB.FindChan(strTmpGDB);
        }
        // A missing output channel is created as a copy of its input; an existing one is kept.
        if (m_hSDB.iExistChan(outputchs[j]) == 0)
        {
          m_hSDB.DupSymbNoLock(symbMagBase, outputchs[j]);
        }
        num2 = m_hSDB.FindChan(outputchs[j]);

        // Each failed distinctness check shows a message and returns from Execute; channels
        // created on earlier passes were already committed.
        if (symbMagBase == num2)
        {
          CSYS.DisplayMessage("Channel Check", "Input data and output data channels must be different.");
          return;
        }
        if (symbMagBase == symbTime)
        {
          CSYS.DisplayMessage("Channel Check", "Input data and time data channels must be different.");
          return;
        }
        if (num2 == symbTime)
        {
          CSYS.DisplayMessage("Channel Check", "Output data and time data channels must be different.");
          return;
        }
        if (symbDate != -1)
        {
          if (symbDate == symbMagBase)
          {
            CSYS.DisplayMessage("Channel Check", "Date and input mag channels must be different.");
            return;
          }
          if (symbDate == symbTime)
          {
            CSYS.DisplayMessage("Channel Check", "Date and time channels must be different.");
            return;
          }
          if (symbDate == num2)
          {
            CSYS.DisplayMessage("Channel Check", "Date and output mag channels must be different.");
            return;
          }
        }

        m_hSDB.Commit();

      }

      m_hSDB.Dispose();

      CSYS.Progress(1);
      CSYS.ProgName("Checking for spikes/steps", 1);

      // Jump scan state: tol rises to the largest rate found, npike stays -1 unless a jump is
      // found, and despiking counts the time steps averaged into xl.
      despikectr = 0;
      npike = -1;
      iDespikeFlag = 0;
      despiking = 1;
      tol = m_rTol;
      xl = dt_tm;
      dt3 = 0.0;
      noise = 0.0;
      num1 = cvv1.iLength();
      fidmg = cvvDate.rGetReal(0);
      fidmg1 = cvv1.rGetReal(0);
      bc_flb = cvv2.rGetReal(0);
      // Each step compares entry j with the previous entry, held in fidmg1 (mag) and bc_flb
      // (time).
      j = 1;
      for (; j < num1; j++)
      {
        if (j * 100 / num1 % 5 == 0)
          CSYS.ProgUpdate(j * 100 / num1);

        dt_mgs = cvvDate.rGetReal(j);
        fidmg2 = cvv1.rGetReal(j);
        dt_tm = cvv2.rGetReal(j);

        // Adds the day offset from the first date in hours, so times keep rising past midnight: a
        // date larger by 1/365 adds 24 to the time.
        dt_tm = dt_tm + (dt_mgs - fidmg) * 365.0 * 24.0;
        if (fidmg2 != rDUMMY && dt_tm != rDUMMY)
        {
          if (dt_tm != bc_flb)
          {
            // Rate per second, the hours difference being scaled by 3600: mag 50000 then 50006 two
            // seconds apart (2/3600 h) gives 6/2 = 3, which exceeds a tolerance of 1.
            tl2 = (fidmg2 - fidmg1) / ((dt_tm - bc_flb) * 3600.0);
            dtr = CMATH.rAbs(tl2);
            if (dtr > m_rTol)
            {
              // A jump is recorded unless the previous step was also over tolerance in the
              // opposite direction, so a spike up and back down records only its leading edge:
              // steps of +5 and -5 per second record just the first.
              if ((tl2 * dt3) >= 0.0)
              {
                LineBasvv.SetInt(despikectr, j);  //Need to record the no of basemag despikes
                despikectr++;
                // The steepest recorded jump becomes npike, the place the display first shows.
                if (dtr > tol)
                {
                  tol = dtr;
                  npike = j;
                }
              }
            }
            else
            {
              tl2 = dtr;
            }

          }
          // xl becomes the running mean of the first nine valid time steps, e.g. steady 2 s steps
          // leave it at 2/3600 h.
          if (despiking < 10)
          {
            if (despiking == 1)
            {
              xl = dt_tm - bc_flb;
            }
            else
            {
              xl = xl * (despiking - 1) / despiking + (dt_tm - bc_flb) / despiking;
            }
            despiking++;
          }
        }

        // dt3 keeps the previous step's rate only when that step was over tolerance; otherwise it
        // is zero, so the next jump of either sign is recorded.
        if (dtr > m_rTol)
        {
          dt3 = tl2;
        }
        else
        {
          dt3 = 0;
        }
        bc_flb = dt_tm;
        fidmg1 = fidmg2;
      }
      LineBasvv.SetLen(despikectr);
      CSYS.Progress(0);

      // The interim database is built when the user asked to keep it or a jump was found, so otl
      // is always set whenever the despike block below runs.
      if (m_iSaveGDB == 1 || npike > -1)
      {
        CSTR.IFileNamePart(m_strBaseFile, ref strval, 0);
        // Named from a part of the base file's path with a leading underscore, in the current
        // directory.
        otl = ".\\_" + strval + ".gdb";
        CSYS.SetString("CREATE", "NAME", otl);
        if (CSYS.iRunGX("geogxnet.dll(Ixritra.GX.NewGDB.NewGDB;Run)") != 0)
          CSYS.Abort("The CREATE GX failed.");

        s2 = CEDB.LoadNew(otl);
        sm = s2.Lock();

        // A line holding the mag and time vectors, and the date vector when a date column is used;
        // the vectors keep their time order, so vector index n is fid rFidStart + n·rFidIncr.
        sm.CreateSymb("Base_station", 1, 0, 100);
        symb = sm.FindSymb("Base_station", 1);
        sm.LockSymb(symb, 1, -1);

        sm.CreateSymb(m_strBaseMag, 2, 0, 5);
        symbBaseMag = sm.FindSymb(m_strBaseMag, 2);
        uceutils.SetChanDecimal(sm, symbBaseMag, ChanDecimalEnum.Low);
        sm.LockSymb(symbBaseMag, 1, -1);
        sm.PutChanVV(symb, symbBaseMag, cvv1);

        sm.CreateSymb(m_strBaseTime, 2, 0, 5);
        symbBaseTime = sm.FindSymb(m_strBaseTime, 2);
        sm.LockSymb(symbBaseTime, 1, -1);
        sm.PutChanVV(symb, symbBaseTime, cvv2);
        sm.SetChanFormat(symbBaseTime, 2);

        if (this.m_iBaseDate != -1)
        {
          sm.CreateSymb(m_strBaseDate, 2, 0, 5);
          symbBaseDate = sm.FindSymb(m_strBaseDate, 2);
          sm.LockSymb(symbBaseDate, 1, -1);
          sm.PutChanVV(symb, symbBaseDate, cvvDate);
          sm.SetChanFormat(symbBaseDate, 3);
        }

        // Fid start, increment and length are read back to turn vector indexes into fids for
        // marking and display.
        rFidStart = sm.rGetFidStart(symb, symbBaseMag);
        rFidIncr = sm.rGetFidIncr(symb, symbBaseMag);
        num1 = sm.iGetLength(symb, symbBaseMag);

        sm.UnLockSymb(symbBaseMag);
        sm.UnLockSymb(symbBaseTime);
        sm.UnLockSymb(symb);
        if (this.m_iBaseDate != -1)
        {
          sm.UnLockSymb(symbBaseDate);
        }

        sm.Commit();
        s2.UnLock();
        sm = null;
      }
      //Check and despike

      if (m_iDespike == 1 && npike > -1)
      {
        // Show the line to be despiked; load channels
        base.SendToBack();
        // Runs only with a jump found; the interim database is loaded, made current and shown with
        // the base line and its channels.
        s2 = CEDB.LoadNew(otl);
        s2.MakeCurrent();
        s2.SetWindowState(0);
        sm = s2.Lock();
        symb = sm.FindSymb("Base_station", 1);
        symbBaseMag = sm.FindSymb(m_strBaseMag, 2);
        symbBaseTime = sm.FindSymb(m_strBaseTime, 2);

        if (this.m_iBaseDate != -1)
        {
          symbBaseDate = sm.FindSymb(m_strBaseDate, 2);
        }

        s2.UnLock();

        s2.DelLine0();
        s2.GotoLine(symb);

        s2.LoadChan(m_strBaseMag);
        s2.LoadChan(m_strBaseTime);
        if (this.m_iBaseDate != -1)
        {
          s2.LoadChan(m_strBaseDate);
        }

        channum = s2.iFindChannelColumn(m_strBaseMag);
        s2.GotoColumn(channum);

        s2.SetSplit(0.6);
        s2.SetProfileSplit(1.0, 0.0);
        // Shows the whole line, from the first fid to the last.
        s2.SetProfileRangeX(rFidStart, rFidStart + (num1 - 1) * rFidIncr, -1);

        // Display channel (profiles)
        num = s2.iWindowProfiles(0);
        // Removes existing profiles from the last down so the remaining indexes stay valid, then
        // shows only the base mag.
        for (j = num - 1; j >= 0; j--)
        {
          s2.RemoveProfile(0, j);
        }
        s2.ShowProfile(0, symbBaseMag);


        num = 0;
        num2 = 0;
        num3 = 0;
        s2.GetDisplFidRange(ref num, ref num2);
        // num2 becomes about half the displayed fid range and sets the marked span around each
        // jump.
        num2 = (num2 - 1) / 2;
        // Fid of the steepest jump, e.g. npike 40 with start 0 and increment 1 gives 40.
        dt_mg = rFidStart + npike * rFidIncr;
        s2.SetCurMark(dt_mg - num2, dt_mg - num2);
        s2.SetCurMark(dt_mg - num2, dt_mg + num2);
        s2.SetCurMark(dt_mg, dt_mg);


        sm = s2.Lock();

        if (m_iInt == 1)
        {
          CSYS.DisplayMessage("UCEMAGBASE", "Exceeded basemag tolerance. Current profile display shows largest deviation.");         
        }

        // Despike or destep?
        if (m_iInt == 1 && CSYS.iDisplayQuestion("UCEMAGBASE!", "Would you like to walk through despiking/desteping?") == 1)
        {
          iDespikeFlag = 1;
        }

        // Noise threshold in mag units: rate tolerance times the mean sampling interval in
        // seconds, e.g. 1 per second × 2 s = 2.
        xl = CMATH.rAbs(xl);
        noise = m_rTol * xl * 3600.0;

        sm.iCountSelLines();
        sm.LockSymb(symbBaseMag, 1, -1);

        // Progress section
        CSYS.ProgName("MagBase destepping/despiking", 1);
        CSYS.Progress(1);

        // Walks the selected lines; only the line named Base_station is filtered, but every
        // visited line gets cvv1 written back into the table.
        symb = sm.FirstSelLine();
        while (sm.iIsLineValid(symb) == 1)
        {
          sm.LockSymb(symb, 0, -1);
          sm.IGetSymbName(symb, ref strval);

          if (CSTR.iStrcmp(strval, "Base_station", 0) == 0)
          {
            // The walk-through needs the user's consent and at least two recorded jumps, because
            // the window bounds for the first and last jump use a neighbouring jump.
            if ((iDespikeFlag == 1) && (despikectr > 1))
            {
              sm.GetChanVV(symb, symbBaseMag, cvv1);
              sm.UnLockSymb(symbBaseMag);
              sm.UnLockSymb(symb);

              s2.UnLock();
              if( s2.iProfileOpen(0)==1)
              {
                channum  = -1;
                s2.GetProfileRangeX(ref xmn,ref xmx,ref channum);
                // Zoom half-width is an eighth of the profile range, capped at 100: a range of 400
                // gives 50, one of 2000 gives 100.
                rZoom = (xmx-xmn)/8.0;
                if(rZoom > 100)
                  rZoom = 100;
              }

              for (dk1 = 0; dk1 < despikectr; dk1++)
              {
                npike = LineBasvv.iGetInt(dk1);
                dt_mg = rFidStart + npike * rFidIncr;
                s2.SetCurMark(dt_mg - num2, dt_mg - num2);
                s2.SetCurMark(dt_mg - num2, dt_mg + num2);
                s2.SetCurMark(dt_mg, dt_mg);
                xfmn = dt_mg - rZoom;
                xfmx = dt_mg + rZoom;
                // A zoom window running past either end is slid back inside while keeping its
                // width of 2·rZoom.
                if (xfmn < xmn)
                {
                  xfmn = xmn;
                  xfmx = xmn + rZoom * 2.0;
                }
                else if (xfmx > xmx)
                {
                  xfmx = xmx;
                  xfmn = xfmx - rZoom * 2;
                }

                s2.SetProfileRangeX( xfmn,xfmx,-1);

                // Samples within rZoom of the jump, clamped to the vector, set the vertical range.
                iLow = npike - (int)rZoom;
                iHigh = npike + (int)rZoom;
                if(iLow<0)
                  iLow=0;
                if(iHigh>(cvv1.iLength()- 1))
                  iHigh = cvv1.iLength()-1;

                ymn = cvv1.rGetReal(iLow);
                ymx = cvv1.rGetReal(iLow);

                for( dk = iLow; dk <= iHigh; dk++)
                {
                  tmgmx = cvv1.rGetReal(dk);
                  if (tmgmx < ymn)
                  {
                    ymn = tmgmx;
                  }
                  if( tmgmx > ymx)
                  {
                    ymx = tmgmx;
                  }
                }
                // Pads the vertical range by 10% of its span: min 50000 and max 50020 give 49998
                // to 50022.
                tmgmx = 0.1*(ymx-ymn);
                ymx = ymx + tmgmx;
                ymn = ymn - tmgmx;
                s2.SetProfileRangeY(0, 0, ymn, ymx, 0);

                strFileName = "Would you like to despike/destep at Fid ";
                CSTR.IFormatR(dt_mg, ref strval, 9, 9);
                strFileName = strFileName + strval + "?";

                // Only an answer of 1 edits this jump; any other answer moves on to the next jump.
                num3 = CSYS.iDisplayQuestion("UCEMAGBASE!", strFileName);


                if (num3 == 1)
                {
                  // Each jump's window runs between midpoints to its neighbouring jumps, at least
                  // two samples from the jump and inside the vector; with jumps at 40, 60, 90 and
                  // 200 samples the windows are 0–50, 50–75 and 75–200.
                  if (dk1 == 0)
                  {
                    channum = 0;
                    merr = (int)(((double)LineBasvv.iGetInt(dk1 + 1) + (double)npike ) / 2.0);
                    while((merr-npike)<2)
                      merr=npike+2;
                    
                    while( merr > num1)
                      merr -- ;    
                  }
                  else if(dk1 == despikectr-1)
                  {
                    channum =(int)( ( (double)LineBasvv.iGetInt(dk1-1)+ (double)npike ) / 2.0 );
                    while((npike - channum) < 2)
                      channum =npike - 2;

                    while( channum < 0 )
                      channum ++;
                    merr = num1;
                  }
                  else
                  {
                    channum =(int)( ((double)LineBasvv.iGetInt(dk1 - 1)+ (double)npike )/ 2.0);
                    while ((npike - channum) < 2)
                      channum = npike - 2;

                    while (channum < 0)
                      channum++;
                    merr = (int)(((double)LineBasvv.iGetInt(dk1 + 1) + (double)npike) / 2.0);
                    while( (merr-npike) < 2 )
                      merr = npike + 2;

                    while (merr > num1)
                      merr--;                    
                  }
                  // Copies the window into a dummy-filled vector, filters it with the noise
                  // threshold and copies it back in place.
                  cvv = CVV.Create(1, num1);                  
                  cvv.SetRealN(0, -1, rDUMMY);
                  cvv.Copy2(0, cvv1, channum, merr-channum);
                  cvv.SetLen(merr - channum);
                  Ixritra.Desktop.GXNet.CVVU.NLFilt(cvv, cvv, 3, noise);
                  cvv1.Copy2(channum, cvv, 0, merr - channum);

                  // Seeds the step scan with the first three samples of the window.
                  fidmg1 = cvv1.rGetReal(channum);
                  fidmg2 = cvv1.rGetReal(channum + 1);
                  dtr = cvv1.rGetReal(channum + 2);
                  rShift = 0.0;
                  // Step removal inside the window, with the same rule as the full-line branch: a
                  // sample further than the noise from the prediction is a step.
                  // Edits stop at merr, but a shift applies to all later samples.
                  j = channum + 3;
                  while(j < merr)
                  {
                    dt_mgs = cvv1.rGetReal(j);                    
                    // The prediction extends the trend through samples j-3 and j-1: 10, 11, 12
                    // then 20 predicts 1.5·12 − 0.5·10 = 13, so with noise 2 the 7 excess becomes
                    // rShift and 20 becomes 13.
                    if (CMATH.rAbs(dt_mgs - 1.5 * dtr + 0.5 * fidmg1) > noise)
                    {
                      rShift = dt_mgs - 1.5 * dtr + 0.5 * fidmg1;
                      for (k = j; k < num1; k++)
                      {
                        dt_mgs = cvv1.rGetReal(k);
                        cvv1.SetReal(k, dt_mgs - rShift);
                      }

                      // After a shift the scan steps back three samples and reloads its reference
                      // values, so the shifted stretch is checked again.
                      if ((j - 3) > 3)
                      {
                        j = j - 3;
                      }
                      else
                      {
                        j = channum+3;
                      }

                      fidmg1 = cvv1.rGetReal(j - 3);
                      fidmg2 = cvv1.rGetReal(j - 2);
                      dtr = cvv1.rGetReal(j - 1);
                    }
                    else
                    {
                      fidmg1 = fidmg2;
                      fidmg2 = dtr;
                      dtr = dt_mgs;
                      j++;
                    }
                  }
                }
              }

              // Restores the full horizontal range and writes the edited mag vector back to the
              // interim line.
              s2.SetProfileRangeX(xmn, xmx, -1);
              sm = s2.Lock();
              sm.LockSymb(symbBaseMag, 1, -1);
              sm.LockSymb(symb,0,-1);
              sm.PutChanVV(symb, symbBaseMag, cvv1);
            }

            else
            {
              // Non-interactive or declined walk-through: filters the whole base mag channel in
              // the database, then removes steps along the full line.
              Ixritra.Desktop.GXNet.CDU.NLFilt(sm, symb, symbBaseMag, symbBaseMag, 3, noise);

              sm.GetChanVV(symb, symbBaseMag, cvv1);

              fidmg1 = cvv1.rGetReal(0);
              fidmg2 = cvv1.rGetReal(1);
              dtr = cvv1.rGetReal(2);
              rShift = 0.0;
              j = 3;
              // Same extrapolation as the window branch: with samples 10, 11, 12 the prediction is
              // 13, and any later sample more than the noise away shifts itself and every
              // following sample.
              while(j < num1)
              {
                dt_mgs = cvv1.rGetReal(j);                
                if (CMATH.rAbs(dt_mgs - 1.5 * dtr + 0.5 * fidmg1) > noise)
                {
                  rShift = dt_mgs - 1.5 * dtr + 0.5 * fidmg1;
                  for (k = j; k < num1; k++)
                  {
                    dt_mgs = cvv1.rGetReal(k);
                    cvv1.SetReal(k, dt_mgs - rShift);
                  }

                  // Steps back three samples, but never below 3, the first index with three
                  // samples before it.
                  if ((j - 3) > 3)
                  {
                    j = j - 3;
                  }
                  else
                  {
                    j = 3;
                  }

                  fidmg1 = cvv1.rGetReal(j - 3);
                  fidmg2 = cvv1.rGetReal(j - 2);
                  dtr = cvv1.rGetReal(j - 1);
                }
                else
                {
                  fidmg1 = fidmg2;
                  fidmg2 = dtr;
                  dtr = dt_mgs;
                  j++;
                }
                // Reports progress every tenth position.
                if (j % 10 == 0)
                  CSYS.ProgUpdateL(j, num1);

              }
            }
          }
          // Writes the mag vector back into the base table rows it was read from, using the row
          // mapping fixed when the vectors were filled.
          for (j = 0; j < num1; j++)
          {
            dt_mg = cvv1.rGetReal(j);
            clTabBase.SetReal(iRow0 + incp * j, this.m_iBaseMag, dt_mg);
          }

          sm.UnLockSymb(symb);
          symb = sm.NextSelLine(symb);
        }
        sm.UnLockSymb(symbBaseMag);
        s2.UnLock();

        // Without the save option the interim database is unloaded and its file deleted.
        if (otl.Length > 0 && m_iSaveGDB == 0)
        {
          CEDB.UnLoad(otl);
          CSYS.iDeleteFile(otl);
        }
        
      }


      // Reloaded Db - restore
      s2 = CEDB.Load(m_strSiteGDB);
      // The site database is reloaded and made current for the correction pass.
      s2.MakeCurrent();



      sm = s2.Lock();
      // The input channels: the list selection when interactive, the saved list otherwise.
      iInpChs = arrInChans.Length;


      //start basemag correction
      for (j = 0; j < iInpChs; j++)
      {
        tmp2 = arrInChans[j];

        symbMagBase = sm.FindSymb(tmp2, 2);
        sm.LockSymb(symbMagBase, 1, -1);

        // The time channel, the date channel if any, the output channel and the working base
        // channel are located and locked afresh for each pair.
        symbTime = sm.FindSymb(this.m_strTimeCh, 2);
        sm.LockSymb(symbTime, 1, -1);

        symbDate = -1;
        if (CSTR.iStrlen(this.m_strDateCh) > 0)
        {
          symbDate = sm.FindSymb(this.m_strDateCh, 2);
          sm.LockSymb(symbDate, 1, -1);
        }

        jch = sm.FindSymb(outputchs[j], 2);
        sm.LockSymb(jch, 1, -1);

        symbName = sm.FindSymb(strTmpGDB, 2);
        sm.LockSymb(symbName, 1, -1);

        CSYS.ProgName("MagBase Correction", 1);
        CSYS.Progress(1);
        merr = 0;
        bc_flb = 0;
        fidmg = -1;
        iFidTime = 1;

        // Corrects one input channel into its output channel against the base table, using the
        // chosen columns and date format; merr, bc_flb and fidmg are reset before each pair.
        CCSLIB.IBaseMagCorrection_DU(sm, symbMagBase, symbDate, symbTime, jch, symbName, iFidTime, clTabBase, this.m_iBaseMag,
          this.m_iBaseDate, this.m_iBaseTime, this.m_iDateFormat, ref merr, ref bc_flb, ref fidmg, ref strBas_flb7, m_rTol);


        sm.UnLockSymb(symbMagBase);
        sm.UnLockSymb(symbTime);
        sm.UnLockSymb(jch);
        sm.UnLockSymb(symbName);
        if (symbDate != -1)
        {
          sm.UnLockSymb(symbDate);
        }

      }

      sm.Commit();
      s2.UnLock();
      //redisplay channel
      s2.SetSplit(0.6);
      s2.SetProfileSplit(1.0, 0.0);
      num = s2.iWindowProfiles(0);
      for (j = num - 1; j >= 0; j--)
      {
        s2.RemoveProfile(0, j);
      }
      // Reuses the horizontal range left in xmn/xmx; the channels are then loaded and each output
      // profile is shown.
      s2.SetProfileRangeX(xmn, xmx, -1);

      if (symbDate != -1)
      {
        s2.LoadChan(this.m_strDateCh);
      }
      s2.LoadChan(this.m_strTimeCh);
      s2.LoadChan(strBas_flb);

      for (j = 0; j < iInpChs; j++)
      {
        tmp2 = arrInChans[j];
        s2.LoadChan(tmp2);
        s2.LoadChan(outputchs[j]);
        channum = s2.iFindChannelColumn(outputchs[j]);
        s2.GotoColumn(channum);
        sm = s2.Lock();
        jch = sm.FindSymb(outputchs[j], 2);
        s2.UnLock();
        num = s2.iWindowProfiles(0);
        s2.ShowProfile(0, jch);
      }

      // Writes the mag vector and the time vector, formatted as time strings, back into the table
      // rows they came from.
      for (j = 0; j < num1; j++)
      {
        bc_flb = cvv1.rGetReal(j);
        clTabBase.SetReal(iRow0 + incp * j, this.m_iBaseMag, bc_flb);
        fidmg = cvv2.rGetReal(j);
        CSTR.IFormatTime(fidmg, ref strTime, 12, 2, 1);
        clTabBase.SetString(iRow0 + incp * j, this.m_iBaseTime, strTime);
        if(j*100/num1 %5 == 0)
          CSYS.ProgUpdate(j*100/num1);
      }
      // Each case passes IFormatDate the same code rScanDate used for that format (1, 2, 3);
      // NUMERIC writes plain reals.
      if (this.m_iBaseDate > -1)
      {
        switch (this.m_iDateFormat)
        {
          case 3:
            for (j = 0; j < num1; j++)
            {
              fidmg = cvvDate.rGetReal(j);
              CSTR.IFormatDate(fidmg, ref strDate, 12, 1);
              clTabBase.SetString(iRow0 + incp * j, this.m_iBaseDate, strDate);
            }
            break;
          case 6:
            for (j = 0; j < num1; j++)
            {
              fidmg = cvvDate.rGetReal(j);
              CSTR.IFormatDate(fidmg, ref strDate, 12, 2);
              clTabBase.SetString(iRow0 + incp * j, this.m_iBaseDate, strDate);
            }
            break;
          case 7:
            for (j = 0; j < num1; j++)
            {
              fidmg = cvvDate.rGetReal(j);
              CSTR.IFormatDate(fidmg, ref strDate, 12, 3);
              clTabBase.SetString(iRow0 + incp * j, this.m_iBaseDate, strDate);
            }
            break;
          case 0:
            for (j = 0; j < num1; j++)
            {
              fidmg = cvvDate.rGetReal(j);
              CSTR.IFormatR(fidmg, ref strDate, 18, 16);
              clTabBase.SetString(iRow0 + incp * j, this.m_iBaseDate, strDate);
            }
            break;
          // An unrecognised format returns here, before the table is saved and the report is
          // written.
          default:
            CSYS.DisplayMessage("UCEMAGBASE", "Wrong data format.");
            return;

        }
      }
      clTabBase.Save("");
      cvv1.Dispose();
      cvv2.Dispose();
      LineBasvv.Dispose();
      if (this.m_iBaseDate != -1)
      {
        cvvDate.Dispose();
      }
      clTabBase.Dispose();
      CSYS.Progress(0);

      //Write report
      CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);

      // Writes the QC report after the timer has been updated.
      AddToReport();
    }


    /// <summary>
    /// Keeps the save-interim flag in step with its checkbox.
    /// </summary>
    private void cbSaveInterim_CheckedChanged(object sender, EventArgs e)
    {
      m_iSaveGDB = this.cbSaveInterim.Checked == true ? 1 : 0;
    }
    /// <summary>
    /// Keeps the despike flag in step with its checkbox.
    /// </summary>
    private void cbDespike_CheckedChanged(object sender, EventArgs e)
    {
      m_iDespike = this.cbDespike.Checked == true ? 1 : 0;
    }
    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// OK is enabled only when all six checks hold: positive tolerance, existing database file,
    /// base file name, time channel, time field and mag field. Each text check needs more than one
    /// character, so a channel named "T" does not count.
    /// </summary>
    private void EnableOKButton()
    {
      double rTol = rDUMMY;
      Int64 iRequiredOkEnabling = 0;

      rTol = rDUMMY;
      // GetTextVal may rewrite the tolerance text, which raises TextChanged and calls this method
      // again; the second pass finds nothing to change.
      GetTextVal(this.tbTolerance, ref rTol);
      if (rTol != rDUMMY && rTol > 0)
        iRequiredOkEnabling++;

      if (tbGDB.Text.Trim().Length > 1 && System.IO.File.Exists(this.m_strSiteGDB))
        iRequiredOkEnabling++;

      if (tbBaseStation.Text.Trim().Length > 1)
        iRequiredOkEnabling++;

      if (cbTime.Text.Trim().Length > 1)
        iRequiredOkEnabling++;

      if (cbTimeField.Text.Trim().Length > 1)
        iRequiredOkEnabling++;

      if (cbMagField.Text.Trim().Length > 1)
        iRequiredOkEnabling++;

      if (iRequiredOkEnabling >= 6)
        btok.Enabled = true;
      else
        btok.Enabled = false;

    }

    /// <summary>
    /// Browses for the survey database, starting in the current database's folder, else the work
    /// directory.
    /// </summary>
    private void btbrowsegdb_Click(object sender, EventArgs e)
    {
      DialogResult result;

      try
      {
        openFileDialogGDB.DefaultExt = "gdb";
        openFileDialogGDB.CheckFileExists = false;
        openFileDialogGDB.CheckPathExists = true;
        openFileDialogGDB.ValidateNames = true;
        openFileDialogGDB.Filter = "Ixritra Database (*.gdb)|*.gdb";
        openFileDialogGDB.RestoreDirectory = true;

        openFileDialogGDB.FileName = Path.GetFileName(tbGDB.Text.Trim());

        m_strFileDirectory = "";
        if (!string.IsNullOrEmpty(m_strSiteGDB))
          m_strFileDirectory = Path.GetDirectoryName(m_strSiteGDB);
        openFileDialogGDB.InitialDirectory = (m_strFileDirectory.Length > 0) ? m_strFileDirectory : m_strWorkDirectory;

        // With no starting folder, the system work path is asked for again, with the drive root as
        // the last fallback.
        if (m_strWorkDirectory == null | openFileDialogGDB.InitialDirectory.Length == 0)
        {
          string strWorkDir = "";
          CSYS.IGetPath(0, ref strWorkDir); //(LST_SYS, SYSWORKDIR)
          if (strWorkDir.ToString().Length > 0)
            openFileDialogGDB.InitialDirectory = strWorkDir.ToString();
          else
            openFileDialogGDB.InitialDirectory = "C:\\";
        }

        result = openFileDialogGDB.ShowDialog();

        // The flag is raised before setting the text so the TextChanged handler keeps the full
        // path; the channel lists are then reloaded.
        if (result == DialogResult.OK)
        {
          m_strSiteGDB = openFileDialogGDB.FileName;
          m_bSiteGDBBrowsed = true;
          tbGDB.Text = Path.GetFileName(m_strSiteGDB);
          RefreshControls();
        }
      }
      catch (Exception ex)
      {
        CSYS.Error("ixritra.ger", "filebrowse", 12008);
        CSYS.ErrorTag("%1", ex.Message);
        CSYS.ErrorTag("%2", m_strFileDirectory);
      }
    }

    /// <summary>
    /// Typed names are accepted as given or with ".gdb" added, e.g. "survey" finds "survey.gdb". A
    /// match reloads the channel lists and clears the outputs; no match empties the lists and the
    /// stored path.
    /// </summary>
    private void tbGDB_TextChanged(object sender, EventArgs e)
    {
      if (m_bSiteGDBBrowsed)
      {
        m_bSiteGDBBrowsed = false;
      }
      else
      {
        string file = tbGDB.Text.Trim();
        if (CSYS.iFileExist(file) == 1 || CSYS.iFileExist(string.Format("{0}.gdb", file)) == 1)
        {
          string filetemp = System.IO.Path.GetExtension(file);
          if (filetemp.Length <= 0)
            file += ".gdb";
          m_strSiteGDB = file;
          tboutch.Text = "";
          RefreshControls();
        }
        else
        {
          cbDate.Items.Clear();
          cbTime.Items.Clear();
          lbInpCh.Items.Clear();
          tboutch.Text = "";
          this.m_strSiteGDB = "";
        }
      }
      EnableOKButton();
    }

    /// <summary>
    /// Clearing the date combo's text means no date channel.
    /// </summary>
    private void cbDate_TextChanged(object sender, EventArgs e)
    {
      if (cbDate.Text.Trim().Length <= 0)
      {
        cbDate.SelectedItem = null;
        m_strDateCh = "";
        m_strDate = "";
        cbDate.Text = m_strDate;
      }
      EnableOKButton();
    }

    /// <summary>
    /// Selecting a date channel records it; EnableOKButton is rechecked either way.
    /// </summary>
    private void cbDate_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbDate.SelectedItem != null)
      {
        m_strDateCh = cbDate.SelectedItem.ToString();
        m_strDate = "";
      }
      EnableOKButton();
    }

    /// <summary>
    /// Both time-combo events copy the selected name into m_strTimeCh.
    /// </summary>
    private void cbTime_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbTime.SelectedItem != null)
      {
        m_strTimeCh = cbTime.SelectedItem.ToString();
      }
      EnableOKButton();
    }

    private void cbTime_TextChanged(object sender, EventArgs e)
    {
      if (cbTime.SelectedItem != null)
      {
        m_strTimeCh = cbTime.SelectedItem.ToString();
      }
      EnableOKButton();
    }

    /// <summary>
    /// Retyping the tolerance rechecks the OK button.
    /// </summary>
    private void tbTolerance_TextChanged(object sender, EventArgs e)
    {
      EnableOKButton();
    }

    /// <summary>
    /// Rebuilds the input list from the selection and proposes output names with a "_bas" suffix,
    /// e.g. MAG1 and MAG2 give "MAG1_bas,MAG2_bas". Pre-selection in RefreshControls triggers this
    /// too, replacing output names loaded from the settings.
    /// </summary>
    private void lbInpCh_SelectedIndexChanged(object sender, EventArgs e)
    {
      string strTmpGDB = "";
      string tmp = "";

      m_hSDB = CDB.Open(m_strSiteGDB, "SUPER", "");

      m_strInMagChs = "";
      for (int i = 0; i < this.lbInpCh.SelectedItems.Count; i++)
      {
        if (i > 0)
        {
          strTmpGDB += ",";
          m_strInMagChs += ",";
        }
        tmp = lbInpCh.SelectedItems[i].ToString();
        if (i == 0)
        {
          //update unit for the first channel selected
          int symb = m_hSDB.FindSymb(tmp, 2);
          // The units label uses the first selected channel's units over m_strGroundUnits, which
          // the combo refresh sets earlier in RefreshControls; e.g. nT and s give "nT/s".
          m_hSDB.IGetChanUnit(symb, ref m_strMagUnits);
          if (m_strMagUnits.Length > 0 && m_strGroundUnits.Length > 0)
          {
            lbunits.Text = m_strMagUnits + "/" + m_strGroundUnits;
          }
          else
          {
            lbunits.Text = " ";
          }
        }
        m_strInMagChs = m_strInMagChs + tmp;
        strTmpGDB = strTmpGDB + tmp + "_bas";
      }
      m_hSDB.Dispose();
      this.tboutch.Text = strTmpGDB;

    }

    /// <summary>
    /// Browses for the base-station file among the listed text extensions, then reloads the header
    /// lines.
    /// </summary>
    private void btbrowsebasemag_Click(object sender, EventArgs e)
    {
      DialogResult result;

      try
      {
        openFileDialogMagbase.DefaultExt = "";
        openFileDialogMagbase.CheckFileExists = true;
        openFileDialogMagbase.CheckPathExists = true;
        openFileDialogMagbase.ValidateNames = true;
        openFileDialogMagbase.Filter = "Ixritra base station files (*.xyz;*.bas;*.dmp;*.stn;*.csv;*.txt)|*.xyz;*.bas;*.dmp;*.stn;*.csv;*.txt";
        openFileDialogMagbase.RestoreDirectory = true;

        openFileDialogMagbase.FileName = Path.GetFileName(tbBaseStation.Text.Trim());

        m_strFileDirectory = "";
        if (!string.IsNullOrEmpty(m_strBaseFile))
          m_strFileDirectory = Path.GetDirectoryName(m_strBaseFile);
        openFileDialogMagbase.InitialDirectory = (m_strFileDirectory.Length > 0) ? m_strFileDirectory : m_strWorkDirectory;

        if (m_strWorkDirectory == null | openFileDialogMagbase.InitialDirectory.Length == 0)
        {
          string strWorkDir = "";
          CSYS.IGetPath(0, ref strWorkDir); //(LST_SYS, SYSWORKDIR)
          if (strWorkDir.ToString().Length > 0)
            openFileDialogMagbase.InitialDirectory = strWorkDir.ToString();
          else
            openFileDialogMagbase.InitialDirectory = "C:\\";
        }

        result = openFileDialogMagbase.ShowDialog();

        if (result == DialogResult.OK)
        {
          m_strBaseFile = openFileDialogMagbase.FileName;
          m_bBaseFileBrowsed = true;
          tbBaseStation.Text = Path.GetFileName(m_strBaseFile);
          FillFieldList();
        }
      }
      catch (Exception ex)
      {
        CSYS.Error("ixritra.ger", "filebrowse", 12008);
        CSYS.ErrorTag("%1", ex.Message);
        CSYS.ErrorTag("%2", m_strFileDirectory);
      }
    }

    /// <summary>
    /// Typed paths that exist are made absolute and reloaded; any other text clears the base file
    /// and the field lists.
    /// </summary>
    private void tbBaseStation_TextChanged(object sender, EventArgs e)
    {
      if (m_bBaseFileBrowsed)
      {
        m_bBaseFileBrowsed = false;
        return;
      }

      if (CSYS.iFileExist(tbBaseStation.Text.Trim()) == 1)
      {
        CSYS.IAbsoluteFileName(tbBaseStation.Text.Trim(), ref m_strBaseFile);
        FillFieldList();
      }
      else
      {
        m_strBaseFile = "";
        cbMagField.Items.Clear();
        cbTimeField.Items.Clear();
        lbInpCh.Items.Clear();
        lbmagbaseFile.Items.Clear();
      }
    }

    /// <summary>
    /// Choosing a header line fills the three field combos from its tokens, in order, so each combo
    /// index equals a table column index.
    /// </summary>
    private void lbmagbaseFile_SelectedIndexChanged(object sender, EventArgs e)
    {
      RefreshFieldList(this.cbTimeField, this.m_strBaseTime);
      RefreshFieldList(this.cbMagField, this.m_strBaseMag);
      RefreshFieldList(this.cbDateField, this.m_strBaseDate);
    }

    /// <summary>
    /// Rejects a date field equal to the mag field; an accepted name is also stored under
    /// DATEFIELDNAME at once.
    /// </summary>
    private void cbDateField_TextChanged(object sender, EventArgs e)
    {
      if (cbMagField.SelectedItem != null && cbMagField.Text == cbDateField.Text)
      {
        MessageBox.Show("The Date and Mag Fields should be different.");
        return;
      }
      m_strBaseDate = cbDateField.Text;
      CSYS.SetString("UCEMAGBASE", "DATEFIELDNAME", m_strBaseDate);
      EnableOKButton();
    }


    /// <summary>
    /// Same rule as the text handler, but a clash returns without a message.
    /// </summary>
    private void cbDateField_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbMagField.SelectedItem != null && cbMagField.Text == cbDateField.Text)
      {
        return;
      }

      m_strBaseDate = cbDateField.Text;
      CSYS.SetString("UCEMAGBASE", "DATEFIELDNAME", m_strBaseDate);
      EnableOKButton();
    }

    /// <summary>
    /// Rejects a time field equal to the mag field with a message.
    /// </summary>
    private void cbTimeField_TextChanged(object sender, EventArgs e)
    {
      if (cbMagField.SelectedItem != null && cbMagField.Text == cbTimeField.Text)
      {
        MessageBox.Show("The Time and Mag Fields should be different.");
        return;
      }
      m_strBaseTime = cbTimeField.Text;
      EnableOKButton();
    }

    /// <summary>
    /// Same rule as the text handler, but a clash returns without a message.
    /// </summary>
    private void cbTimeField_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbMagField.SelectedItem != null && cbMagField.Text == cbTimeField.Text)
      {
        return;
      }

      m_strBaseTime = cbTimeField.Text;
      EnableOKButton();
    }

    /// <summary>
    /// Both mag-field handlers reject a name equal to the time field with a message.
    /// </summary>
    private void cbMagField_TextChanged(object sender, EventArgs e)
    {
      if (cbTimeField.SelectedItem != null && cbMagField.Text == cbTimeField.Text)
      {
        MessageBox.Show("The Time and Mag Fields should be different.");
        return;
      }
      m_strBaseMag = cbMagField.Text;
      EnableOKButton();
    }

    private void cbMagField_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbTimeField.SelectedItem != null && cbMagField.Text == cbTimeField.Text)
      {
        MessageBox.Show("The Time and Mag Fields should be different.");
        return;
      }
      m_strBaseMag = cbMagField.Text;
      EnableOKButton();
    }

    /// <summary>
    /// Fills a list box with the database's symbols, sorted, skipping names X, Y, x and y, then
    /// selects each name from the comma list that matches exactly; returns the index of the last
    /// match or -1.
    /// </summary>
    private int RefreshSymbList(int symb, ListBox lb, string strchannel)
    {
      int iMatch = -1;
      int iItem;
      int iSel;
      CLST clst = null;
      string strVal = "";
      string strchannel2 = "";
      string search = ",";

      //Parse channel name, trim start and end space; see if channel exists in gdb
      //Pre-selected channels
      if (CSYS.iFileExist(this.m_strSiteGDB) == 1)
      {
        clst = CLST.Create(4096);
        m_hSDB = CDB.Open(this.m_strSiteGDB, "SUPER", "");
        if (m_hSDB.Handle == 0)
        {
          MessageBox.Show("The site database can not be opened.");
          m_hSDB.Dispose();
          return iMatch;
        }
        m_hSDB.SymbLST(clst, symb);
        clst.Sort(0, 0);
        lb.Items.Clear();
        for (iItem = 0; iItem < clst.iSize(); iItem++)
        {
          strVal = "";
          clst.GtItem(0, iItem, ref strVal);
          if (strVal == "X" || strVal == "Y" || strVal == "x" || strVal == "y")
          {
            continue;
          }
          lb.Items.Add(strVal);
        }
        m_hSDB.Dispose();

        CSTR.IStrcpy(ref strchannel2, strchannel);
        CSTR.TrimSpace(ref strchannel2, 3);
        string[] selStr = strchannel2.Split(search.ToCharArray());

        if (CSYS.iFileExist(m_strSiteGDB) == 1)
        {
          iSel = 0;

          // Each match is selected in turn; in the multi-select input list this raises
          // lbInpCh_SelectedIndexChanged.
          while (iSel < selStr.Length)
          {
            for (iItem = 0; iItem < lb.Items.Count; iItem++)
            {
              strVal = lb.Items[iItem].ToString();
              if (strVal == selStr[iSel])
              {
                lb.SelectedIndex = iItem;
                iMatch = iItem;
                break;
              }
            }
            iSel++;
          }
        }
        clst.Dispose();
      }
      return iMatch;
    }
    /// <summary>
    /// Fills a combo with lowercased sorted symbols, leaving out the two channels returned by
    /// IGetXYZChan, with an optional blank first entry. The saved name matches case-insensitively,
    /// e.g. "Time" selects "time".
    /// </summary>
    private int RefreshSymbList(int symb, ComboBox lb, string strchannel, bool addEmptyItem)
    {
      int iMatch = -1;
      CLST clst = null;
      string strVal = "";
      string strchannel2 = "";
      string strchannel3 = "";

      //Parse channel name, trim start and end space; see if channel exists in gdb
      //Pre-selected channels
      if (CSYS.iFileExist(this.m_strSiteGDB) == 1)
      {
        clst = CLST.Create(4096);
        m_hSDB = CDB.Open(this.m_strSiteGDB, "SUPER", "");
        if (m_hSDB.Handle == 0)
        {
          MessageBox.Show("The site database can not be opened.");
          m_hSDB.Dispose();
          return iMatch;
        }
        m_hSDB.SymbLST(clst, symb);
        m_hSDB.IGetXYZChan(0, ref strchannel2);
        m_hSDB.IGetXYZChan(1, ref strchannel3);
        strchannel3 = strchannel3.ToLower();
        strchannel2 = strchannel2.ToLower();
        //Fixed: Bz 7008, get unit for asigned gravity column
        int symbGravity = m_hSDB.GetXYZChanSymb(0);
        if (symbGravity != -1)
        {
          m_hSDB.IGetChanUnit(symbGravity, ref m_strGroundUnits);
        }
        m_hSDB.Dispose();
        clst.Sort(0, 0);
        lb.Items.Clear();

        if (clst.iSize() > 0)
        {
          if (addEmptyItem)
            lb.Items.Add("");
        }

        for (int ctr = 0; ctr < clst.iSize(); ctr++)
        {
          strVal = "";
          clst.GtItem(0, ctr, ref strVal);
          strVal = strVal.ToLower();
          if (strVal != strchannel2 && strVal != strchannel3)
          {
            lb.Items.Add(strVal);
            if (strVal == strchannel.ToLower())
              iMatch = lb.Items.Count - 1;
          }
        }
        clst.Dispose();

        if (iMatch > -1)
        {
          lb.SelectedIndex = iMatch;
        }

      }
      return iMatch;
    }
    /// <summary>
    /// Tokenises the selected header line into field names: "/" becomes a space, repeated spaces
    /// collapse, spaces around commas are removed and the line is trimmed. "TIME/MAG/DATE" gives
    /// three fields, while "TIME, MAG" stays one field "TIME,MAG".
    /// </summary>
    private int RefreshFieldList(ComboBox lb, string strchannel)
    {
      string strVal = "";
      string strch = "/";
      string strch1 = " ";
      string strchannel3 = " ";
      int iSelected = -1;
      if (this.lbmagbaseFile.Items.Count > 0 & this.lbmagbaseFile.SelectedIndex > -1)
      {
        strVal = lbmagbaseFile.SelectedItems[0].ToString();

        CSTR.ReplaceMultiChar(ref strVal, strch, strch1);

        string tmp1 = "";

        while (strVal != tmp1)
        {
          tmp1 = strVal;
          strVal = strVal.Replace("  ", " ");
        }
        tmp1 = "";

        while (strVal != tmp1)
        {
          tmp1 = strVal;
          strVal = strVal.Replace(" ,", ",");
        }
        tmp1 = "";

        while (strVal != tmp1)
        {
          tmp1 = strVal;
          strVal = strVal.Replace(", ", ",");
        }

        // Remove trailing and leading whitespace.
        CSTR.TrimSpace(ref strVal, 3);

        int channum;
        // Splits on single spaces; the returned index of the saved name is not applied to the
        // combo here.
        string[] arr = strVal.Split(strchannel3.ToCharArray());

        lb.Items.Clear();
        for (channum = 0; channum < arr.Length; channum++)
        {
          lb.Items.Add(arr[channum]);
          if (arr[channum].ToString() == strchannel)
            iSelected = channum;
        }
      }
      return iSelected;
    }

    /// <summary>
    /// Lists the base file's first 20 lines as candidate header lines, then keeps adding lines
    /// while they start with "/", stopping after the first line that does not or when IiGets
    /// returns 1.
    /// </summary>
    private void FillFieldList()
    {
      string strVal = "";
      string strSymb = "";
      string strch = "/";

      if (System.IO.File.Exists(this.m_strBaseFile))
      {
        lbmagbaseFile.Items.Clear();

        m_Ra = CRA.Create(m_strBaseFile);
        int num = m_Ra.iLen();

        if (num > 20)
          num = 20;

        for (int i = 0; i < num; i++)
        {
          m_Ra.IiGets(ref strSymb);
          lbmagbaseFile.Items.Add(strSymb);
        }

        while (m_Ra.IiGets(ref strVal) != 1)
        {
          lbmagbaseFile.Items.Add(strVal);
          if (CSTR.iChar(strVal) != CSTR.iChar(strch))
            break;
        }

        m_Ra.Dispose();

      }
    }
    /// <summary>
    /// Reloads the time and date combos (date with a blank choice) and the input list from the
    /// survey database, re-selecting the stored names.
    /// </summary>
    private void RefreshControls()
    {
      cbDate.Items.Clear();
      cbTime.Items.Clear();
      RefreshSymbList(2, cbTime, this.m_strTimeCh, false);
      RefreshSymbList(2, cbDate, this.m_strDateCh, true);
      RefreshSymbList(2, lbInpCh, this.m_strInMagChs);
    }

    /// <summary>
    /// Shows a dummy value as an empty box.
    /// </summary>
    private void Settextval(TextBox text, double rVal)
    {
      string stmp = "";

      if (rVal != rDUMMY)
      {
        CSTR.IFormatReal(rVal, ref stmp, 0, 10, 2);
        text.Text = stmp;
      }
      else
        text.Text = "";

    }

    /// <summary>
    /// Leaves iVal unchanged for an empty box and clears text that does not scan as an integer.
    /// </summary>
    private void GetTextVal(TextBox text, ref int iVal)
    {
      if (text.Text.Trim().Length > 0)
      {
        iVal = CSTR.iScanI(text.Text);
        if (iVal == iDUMMY)
          text.Text = "";
      }
    }

    /// <summary>
    /// Trims the box, lets a lone "+" or "-" stand while a number is typed, and clears text that
    /// does not scan as a real; an empty box leaves rVal unchanged.
    /// </summary>
    private void GetTextVal(TextBox text, ref double rVal)
    {
      text.Text = text.Text.Trim();

      //Prevent unwanted behaviour during data entry (return NOT-NULL if the text string is just +/-(not double)
      if (text.Text.Trim().Length == 1 && (text.Text == "-" || text.Text == "+"))
        return;

      if (text.Text.Trim().Length > 0)
      {
        rVal = CSTR.rScanR(text.Text);
        if (rVal == rDUMMY)
          text.Text = "";
      }
    }

    /// <summary>
    /// Writes to the report file
    /// Should only be called once during process
    /// </summary>
    private void AddToReport()
    {
      // Writes the QC report only when the UCESETUP QCREPORT setting is nonzero, copying each
      // label with its control's current value.
      int iQCReporting = CSYS.iGetInt("UCESETUP", "QCREPORT");
      if (iQCReporting != 0)
      {
        CWA hReport = null;
        int j;

        try
        {
          uceutils.QCReportOpen(ReportTypeEnum.Process, ref hReport);
          uceutils.QCReportHeader(hReport, rStartTime, rElapsedTime, "Data Preparation");
          uceutils.QCReportGXInfo(hReport, "Data Corrections/Base Station Correction", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceMagbase;Run)", 1);
          uceutils.QCReportContent(hReport, tb1survey.Text, 2);
          uceutils.QCReportContent(hReport, this.lbInputdatabase.Text, this.tbGDB.Text, 3);
          uceutils.QCReportContent(hReport, this.lbdatechan.Text, this.cbDate.Text, 3);
          uceutils.QCReportContent(hReport, this.lbtiemchan.Text, this.cbTime.Text, 3);
          string desc = "";
          for (j = 0; j < this.lbInpCh.SelectedIndices.Count; j++)
          {
            if (j > 0)
              desc += ",";
            desc += this.lbInpCh.SelectedItems[j];
          }
          uceutils.QCReportContent(hReport, this.lbinpchan.Text, desc, 3);
          uceutils.QCReportContent(hReport, this.lbOutCh.Text, this.tboutch.Text, 3);
          if (cbSaveInterim.Checked)
          {
            uceutils.QCReportContent(hReport, cbSaveInterim.Text, "Yes", 3);
          }
          else
          {
            uceutils.QCReportContent(hReport, cbSaveInterim.Text, "No", 3);
          }
          uceutils.QCReportContent(hReport, tb2basefile.Text, 2);
          uceutils.QCReportContent(hReport, this.lbmagbase.Text, this.tbBaseStation.Text, 3);
          uceutils.QCReportContent(hReport, this.lbMagfield.Text, this.cbMagField.Text, 3);
          uceutils.QCReportContent(hReport, this.lbTime.Text, this.cbTimeField.Text, 3);
          uceutils.QCReportContent(hReport, this.lbDate.Text, this.cbDateField.Text, 3);
          uceutils.QCReportContent(hReport, this.lbDateFormat.Text, this.cbDateFormat.Text, 3);
          uceutils.QCReportContent(hReport, this.lbtolerance.Text, this.tbTolerance.Text, 3);
          if (cbDespike.Checked)
          {
            uceutils.QCReportContent(hReport, cbDespike.Text, "Yes", 3);
          }
          else
          {
            uceutils.QCReportContent(hReport, cbDespike.Text, "No", 3);
          }
          string strDBName = String.Empty;
          // The access database name is added only when the lookup returns 1.
          int iRet = CUSACE.IiGetAccessDbName_SYS(ref strDBName);
          if (iRet == 1)
          {
            hReport.NewLine();
            uceutils.QCReportContent(hReport, "DID Access database", strDBName, 2);
          }
          hReport.NewLine();
          hReport.NewLine();
          
        }
        catch (Exception ex)
        {
          CSYS.Abort(ex.Message);
        }
        finally
        {
          // Closes the report on every path, including after the Abort in the catch block.
          uceutils.QCReportClose(hReport);
        }
      }
    }
  }
}
