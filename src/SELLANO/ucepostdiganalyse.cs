/*
 * Shows a dialog for choosing a target database, a dig status channel, an amplitude channel, an
 * amplitude threshold and an output channel, then writes a Pass or Fail result for each row whose
 * status matches one of a fixed set of codes. Run either shows the dialog or, when not
 * interactive, reads the saved settings and calls Execute directly. Settings are kept between runs
 * as CSYS strings under the "UCEDIGANALYSE" group. Typing or browsing a database name goes through
 * tbTargetDB_TextChanged, which resolves the full path, unloads that database from the editor if
 * it is open, and refills the channel lists through RefreshControls. After processing, Execute
 * loads the target database back into the editor to show the result channel, reloads any database
 * that was open before, and may write a QC report.
 */
namespace Ixritra.GX.CS.SELLANO
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using GeoEngine.Core.GXNet;
    using Ixritra.DotNetTools.GXNETWindowsForm;
    using Ixritra.Desktop.GXNet;

    /// <summary>
    /// Post dig verification of unsubstantiated picks against an amplitude threshold.
    /// </summary>
    public class ucepostdiganalyse : GXNETWindowsForm
    {
        private Button btnOK;
        private Button btnCancel;
        private OpenFileDialog OpenFileDialog;
        private TextBox tBAmplitude;
        private TextBox tbTargetDB;
        private Button btnFileBrowse;
        private ComboBox cmbStatusCh;
        private ComboBox cmbAmplitudeCh;
        private Label lableAmpThreshold;
        private Label labelTargetGDB;
        private Label labelDigStatChan;
        private Label labelAmpChan;
        private Label outputchan;
        private ComboBox cmbOutCh;
        /// <summary>
        /// Name of the output channel. When it is empty, it falls back to m_strOut in Run and in
        /// btnOK_Click. The input channels are checked against it so neither can be written over.
        /// </summary>
        protected string m_strResultsChan = "";
        protected CGXNETCore m_hGxNet;
        protected CLST m_hLST;
        /// <summary>
        /// Database that was open in the editor, found either at construction or when
        /// tbTargetDB_TextChanged unloads it. It is loaded again after Execute when m_bWasLoaded is
        /// set.
        /// </summary>
        protected string m_strLoadedDBName = "";
        /// <summary>
        /// Full path of the target database. tbTargetDB_TextChanged resets it to "" whenever the
        /// typed name does not match an existing file.
        /// </summary>
        protected string m_strCurDBName = "";
        /// <summary>
        /// Entry placed first in every combo box that IterateThroughChildren fills.
        /// </summary>
        protected string sCmbInitValue = "";
        protected CEDB m_hEDB;
        private System.ComponentModel.IContainer components;
        protected string m_strAmp = "";
        protected string m_strStatus = "";
        /// <summary>
        /// Symbol of the line Execute is currently processing.
        /// </summary>
        protected int Line;
        protected CDB m_hDB;
        protected bool m_bWasLoaded;
        /// <summary>
        /// Default output channel name, used when none is saved or entered.
        /// </summary>
        protected string m_strOut = "Test_Results";
        /// <summary>
        /// Directory joined with the bare file name in tbTargetDB to build m_strCurDBName.
        /// </summary>
        protected string m_strGDBDirectory = "";
        protected string m_strWorkDirectory = "";
        //For timing/log
        protected double rStartTime;
        protected double rElapsedTime;

        private const int SYMB_CHAN = 2;
        private const int LOCK_READWRITE = 1;
        private const int WAIT_INFINITY = -1;
        private const int WAIT_NONE = 0;
        /// <summary>
        /// Type given to a newly created output channel. Execute treats any channel type of 0 or
        /// above as not a string and recreates the channel with this type.
        /// </summary>
        private const int CHAN_TYPE_STRING64 = -64;
        /// <summary>
        /// Value that CSTR.rScanR returns for threshold text that btnOK_Click rejects.
        /// </summary>
        private const double DUMMY_REAL = -1.0E32;

        #region Constructor code
        //---------------------------------------------------------------------------

        /// <summary>
        /// Default constructor
        /// </summary>
        public ucepostdiganalyse()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with GXNet handle as integer.
        /// </summary>
        public ucepostdiganalyse(int i) : this()
        {
            // Wraps the integer handle passed in by the host as the GX.NET core object.
            m_hGxNet = new CGXNETCore((IntPtr)i);
            // A Handle of 0 means no database is open in the editor, so the name lookup and
            // m_bWasLoaded are skipped.
            m_hEDB = CEDB.CurrentIfExists();
            if (m_hEDB.Handle != 0)
            {
                // The editor database is locked only long enough to read its name, then unlocked.
                m_hDB = m_hEDB.Lock();
                m_hDB.IGetName(0, ref m_strLoadedDBName);
                m_strLoadedDBName.Trim();
                m_hEDB.UnLock();
                m_bWasLoaded = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The core handle is released whether disposing is true or false. It is set to null
            // afterwards so a second Dispose call skips it.
            lock (this)
            {
                //
                // Personal cleanup
                //
                if (m_hGxNet != null)
                    m_hGxNet.Dispose();
                m_hGxNet = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //---------------------------------------------------------------------------

        #endregion
        #region Windows Form Designer generated code
        //---------------------------------------------------------------------------

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbStatusCh = new System.Windows.Forms.ComboBox();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tBAmplitude = new System.Windows.Forms.TextBox();
            this.tbTargetDB = new System.Windows.Forms.TextBox();
            this.lableAmpThreshold = new System.Windows.Forms.Label();
            this.labelTargetGDB = new System.Windows.Forms.Label();
            this.btnFileBrowse = new System.Windows.Forms.Button();
            this.labelDigStatChan = new System.Windows.Forms.Label();
            this.cmbAmplitudeCh = new System.Windows.Forms.ComboBox();
            this.labelAmpChan = new System.Windows.Forms.Label();
            this.outputchan = new System.Windows.Forms.Label();
            this.cmbOutCh = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(85, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 21);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(179, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 21);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // cmbStatusCh
            // 
            this.cmbStatusCh.Location = new System.Drawing.Point(120, 44);
            this.cmbStatusCh.Name = "cmbStatusCh";
            this.cmbStatusCh.Size = new System.Drawing.Size(160, 21);
            this.cmbStatusCh.TabIndex = 20;
            // 
            // tBAmplitude
            // 
            this.tBAmplitude.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tBAmplitude.Location = new System.Drawing.Point(120, 92);
            this.tBAmplitude.Name = "tBAmplitude";
            this.tBAmplitude.Size = new System.Drawing.Size(160, 20);
            this.tBAmplitude.TabIndex = 12;
            // 
            // tbTargetDB
            // 
            this.tbTargetDB.Location = new System.Drawing.Point(120, 20);
            this.tbTargetDB.Name = "tbTargetDB";
            this.tbTargetDB.Size = new System.Drawing.Size(160, 21);
            this.tbTargetDB.TabIndex = 1;
            this.tbTargetDB.TextChanged += new System.EventHandler(this.tbTargetDB_TextChanged);
            // 
            // lableAmpThreshold
            // 
            this.lableAmpThreshold.Location = new System.Drawing.Point(2, 94);
            this.lableAmpThreshold.Name = "lableAmpThreshold";
            this.lableAmpThreshold.Size = new System.Drawing.Size(117, 16);
            this.lableAmpThreshold.TabIndex = 13;
            this.lableAmpThreshold.Text = "Amplitude Threshold:";
            this.lableAmpThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTargetGDB
            // 
            this.labelTargetGDB.Location = new System.Drawing.Point(20, 22);
            this.labelTargetGDB.Name = "labelTargetGDB";
            this.labelTargetGDB.Size = new System.Drawing.Size(99, 16);
            this.labelTargetGDB.TabIndex = 14;
            this.labelTargetGDB.Text = "Target DataBase:";
            this.labelTargetGDB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFileBrowse
            // 
            this.btnFileBrowse.Location = new System.Drawing.Point(280, 20);
            this.btnFileBrowse.Name = "btnFileBrowse";
            this.btnFileBrowse.Size = new System.Drawing.Size(27, 21);
            this.btnFileBrowse.TabIndex = 15;
            this.btnFileBrowse.Text = "...";
            this.btnFileBrowse.Click += new System.EventHandler(this.btnFileBrowse_Click);
            // 
            // labelDigStatChan
            // 
            this.labelDigStatChan.Location = new System.Drawing.Point(13, 46);
            this.labelDigStatChan.Name = "labelDigStatChan";
            this.labelDigStatChan.Size = new System.Drawing.Size(106, 16);
            this.labelDigStatChan.TabIndex = 17;
            this.labelDigStatChan.Text = "Dig Status Channel:";
            this.labelDigStatChan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbAmplitudeCh
            // 
            this.cmbAmplitudeCh.Location = new System.Drawing.Point(120, 68);
            this.cmbAmplitudeCh.Name = "cmbAmplitudeCh";
            this.cmbAmplitudeCh.Size = new System.Drawing.Size(160, 21);
            this.cmbAmplitudeCh.TabIndex = 18;
            // 
            // labelAmpChan
            // 
            this.labelAmpChan.Location = new System.Drawing.Point(13, 71);
            this.labelAmpChan.Name = "labelAmpChan";
            this.labelAmpChan.Size = new System.Drawing.Size(106, 16);
            this.labelAmpChan.TabIndex = 19;
            this.labelAmpChan.Text = "Amplitude Channel:";
            this.labelAmpChan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // outputchan
            // 
            this.outputchan.Location = new System.Drawing.Point(13, 118);
            this.outputchan.Name = "outputchan";
            this.outputchan.Size = new System.Drawing.Size(106, 16);
            this.outputchan.TabIndex = 22;
            this.outputchan.Text = "Output Channel:";
            this.outputchan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbOutCh
            // 
            this.cmbOutCh.Location = new System.Drawing.Point(120, 115);
            this.cmbOutCh.Name = "cmbOutCh";
            this.cmbOutCh.Size = new System.Drawing.Size(160, 21);
            this.cmbOutCh.TabIndex = 21;
            // 
            // ucepostdiganalyse
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(319, 190);
            this.Controls.Add(this.outputchan);
            this.Controls.Add(this.cmbOutCh);
            this.Controls.Add(this.labelAmpChan);
            this.Controls.Add(this.cmbAmplitudeCh);
            this.Controls.Add(this.labelDigStatChan);
            this.Controls.Add(this.cmbStatusCh);
            this.Controls.Add(this.btnFileBrowse);
            this.Controls.Add(this.labelTargetGDB);
            this.Controls.Add(this.lableAmpThreshold);
            this.Controls.Add(this.tbTargetDB);
            this.Controls.Add(this.tBAmplitude);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.HelpButton = true;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.btnHelp_Click);
            this.Name = "ucepostdiganalyse";
            this.Text = "Post dig verification of unsubstantiated picks";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        //---------------------------------------------------------------------------

        #endregion

        [CGXAttribute("")]
        public void Run()
        {
            // Starts the timer whose elapsed value appears in the QC report header.
            CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);
            string sScratch = "";

            //Check to see if running in interactive mode.
            if (CSYS.iInteractive() == 1)
            {
                try
                {
                    //See if the last database loaded is "current"
                    CSYS.GtString("UCEDIGANALYSE", "CURDB", ref m_strCurDBName);

                    // The work directory and the database directory both start from the same
                    // system path; later steps may replace the database directory.
                    CSYS.IGetPath(0, ref m_strWorkDirectory);
                    CSYS.IGetPath(0, ref m_strGDBDirectory);
                    // This branch runs only when no database was saved and one was open in the
                    // editor at construction. That name is joined to the work directory; for
                    // example, "survey.gdb" with "D:\proj" gives "D:\proj\survey.gdb", while a
                    // name that is already absolute is kept as it is. If the file exists, it
                    // becomes the saved current database.
                    if (m_strCurDBName.Length == 0 && m_strLoadedDBName.Length > 0)
                    {
                        m_strLoadedDBName = System.IO.Path.Combine(m_strWorkDirectory, m_strLoadedDBName);
                        if (System.IO.File.Exists(m_strLoadedDBName))
                        {
                            CSYS.SetString("UCEDIGANALYSE", "CURDB", m_strLoadedDBName);
                            CSYS.GtString("UCEDIGANALYSE", "CURDB", ref m_strCurDBName);
                            m_strGDBDirectory = System.IO.Path.GetDirectoryName(m_strLoadedDBName);
                        }
                    }

                    //See if the last settings for the amplitude threshold are available.
                    CSYS.GtString("UCEDIGANALYSE", "THRESHOLD", ref sScratch);
                    // The saved threshold replaces the textbox text only when it is not empty.
                    if (sScratch.Length > 0)
                    {
                        tBAmplitude.Text = sScratch;
                    }

                    //See if the last settings for the input and output channels are available
                    CSYS.GtString("UCEDIGANALYSE", "AMPCHAN", ref m_strAmp);
                    CSYS.GtString("UCEDIGANALYSE", "STATCHAN", ref m_strStatus);
                    CSYS.GtString("UCEDIGANALYSE", "OUTCHAN", ref m_strResultsChan);
                    if (m_strResultsChan.Length <= 0)
                    {
                        m_strResultsChan = m_strOut;
                    }
                    cmbOutCh.Text = m_strResultsChan;

                    // Setting tbTargetDB.Text raises tbTargetDB_TextChanged, which unloads the
                    // database and fills the combo boxes. For that reason, m_strAmp and
                    // m_strStatus must be read before this line.
                    if (m_strCurDBName.Length > 0)
                    {
                        m_strGDBDirectory = System.IO.Path.GetDirectoryName(m_strCurDBName);
                        tbTargetDB.Text = System.IO.Path.GetFileName(m_strCurDBName);
                    }

                    //Display the dialog.
                    ShowDialog();

                    //Save the settings before leaving for next time.
                    CSYS.SetString("UCEDIGANALYSE", "CURDB", m_strCurDBName);
                    // These settings are saved after the dialog closes, whether it was closed by
                    // OK or by Cancel.
                    CSYS.SetString("UCEDIGANALYSE", "AMPCHAN", cmbAmplitudeCh.Text.Trim());
                    CSYS.SetString("UCEDIGANALYSE", "STATCHAN", cmbStatusCh.Text.Trim());
                    CSYS.SetString("UCEDIGANALYSE", "THRESHOLD", tBAmplitude.Text.Trim());
                    CSYS.SetString("UCEDIGANALYSE", "OUTCHAN", cmbOutCh.Text.Trim());
                }
                catch (Exception hEx)
                {
                    MessageBox.Show("Failed to initialize GX.NET dialog (" + hEx.Message + ")");
                }
            }
            else
            {
                //Not Interactive
                //Check to see if the last database loaded is "current"
                try
                {
                    // In batch mode the saved values go straight into the controls without
                    // validation. No channel lists are loaded, and Execute reads the combo text
                    // directly.
                    CSYS.GtString("UCEDIGANALYSE", "CURDB", ref m_strCurDBName);
                    CSYS.GtString("UCEDIGANALYSE", "THRESHOLD", ref sScratch);
                    tBAmplitude.Text = sScratch;
                    CSYS.GtString("UCEDIGANALYSE", "AMPCHAN", ref m_strAmp);
                    cmbAmplitudeCh.Text = m_strAmp;
                    CSYS.GtString("UCEDIGANALYSE", "STATCHAN", ref m_strStatus);
                    cmbStatusCh.Text = m_strStatus;
                    CSYS.GtString("UCEDIGANALYSE", "OUTCHAN", ref m_strResultsChan);

                    //Unload the database.  If the database is open it will crash the post or prep processes.
                    if (CEDB.iLoaded(m_strCurDBName) == 1)
                    {
                        CEDB.UnLoad(m_strCurDBName);
                    }
                    //Run it.
                    Execute();
                }
                catch
                {
                    MessageBox.Show("Failed to run in batch mode.  Incomplete worksapce parameters");
                }

            }
        }

        /// <summary>
        /// Empties the lists and the text of all three channel combo boxes.
        /// </summary>
        private void ClearControls()
        {
            cmbStatusCh.Items.Clear();
            cmbStatusCh.Text = "";
            cmbAmplitudeCh.Items.Clear();
            cmbAmplitudeCh.Text = "";
            cmbOutCh.Items.Clear();
            cmbOutCh.Text = "";
        }

        /// <summary>
        /// Opens the target database, lists its channel symbols, and fills the three combo boxes in
        /// sorted order. The saved amplitude and status names are then selected only if those
        /// channels exist. The output channel is created as a string channel if it is missing, so
        /// it exists before Execute runs. m_strCurDBName must name an openable database when this
        /// is called.
        /// </summary>
        private void RefreshControls()
        {
            string sScratch = "";

            this.ClearControls();

            // A new list is created on each call and disposed at the end of the loop below.
            m_hLST = CLST.Create(4096);
            m_hDB = CDB.Open(m_strCurDBName, "SUPER", "");
            m_hDB.SymbLST(m_hLST, SYMB_CHAN);

            //Alphabetize the list.
            m_hLST.Sort(0, 0);
            for (int i = 0; i < m_hLST.iSize(); i++)
            {
                m_hLST.GtItem(0, i, ref sScratch);

                cmbStatusCh.Items.Add(sScratch);
                cmbAmplitudeCh.Items.Add(sScratch);
                // Output channel names are added in lower case, while the input lists keep the
                // case of the database.
                cmbOutCh.Items.Add(sScratch.ToLower());
            }
            m_hLST.Dispose();

            if (m_strAmp.Length > 0)
            {
                if (m_hDB.iExistSymb(m_strAmp, SYMB_CHAN) != 0)
                {
                    // SelectedItem takes effect only when the saved name equals an item exactly,
                    // including case.
                    cmbAmplitudeCh.SelectedItem = m_strAmp;
                }
            }

            if (m_strStatus.Length > 0)
            {
                if (m_hDB.iExistSymb(m_strStatus, SYMB_CHAN) != 0)
                {
                    cmbStatusCh.SelectedItem = m_strStatus;
                }
            }

            if (m_strResultsChan.Length > 0)
            {
                // The output channel is created as a string channel when absent, so the name shown
                // in the combo box already exists.
                if (m_hDB.iExistSymb(m_strResultsChan, SYMB_CHAN) == 0)
                    m_hDB.CreateSymb(m_strResultsChan, SYMB_CHAN, 0, CHAN_TYPE_STRING64);
                cmbOutCh.Text = m_strResultsChan;
            }
            m_hDB.Dispose();
        }
        /// <summary>
        /// Walks parent and every nested control. Each ComboBox it finds is refilled with
        /// sCmbInitValue followed by every item in m_hLST, and the first entry is selected. m_hLST
        /// must hold a list that has not been disposed, and RefreshControls disposes its list
        /// before returning.
        /// </summary>
        private void IterateThroughChildren(Control parent)
        {
            string sType = "";
            ComboBox sTemp;
            string sItem;

            foreach (Control c in parent.Controls)
            {
                // The match is on the exact type name, so subclasses of ComboBox are not refilled.
                sType = c.GetType().ToString().Trim();
                if (sType == "System.Windows.Forms.ComboBox")
                {
                    sTemp = (ComboBox)c;
                    sTemp.Items.Clear();
                    sTemp.Items.Add(sCmbInitValue); //Add the blank at the begining of the list.

                    for (int i = 0; i < m_hLST.iSize(); i++)
                    {
                        sItem = "";
                        m_hLST.GtItem(0, i, ref sItem);
                        sTemp.Items.Add(sItem);
                    }
                    sTemp.SelectedItem = sTemp.Items[0].ToString();
                }

                if (c.Controls.Count > 0)
                {
                    IterateThroughChildren(c);
                }
            }
        }

        /// <summary>
        /// Checks the inputs in order. Each failed check shows a warning, focuses the control and
        /// returns without running. Only when every check passes are the settings saved and Execute
        /// run.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Check the output channel
                if (cmbOutCh.Text.Trim() == "")
                {
                    if (m_strResultsChan.Trim() == "")
                    {
                        m_strResultsChan = m_strOut;
                    }
                    MessageBox.Show("Output set to " + m_strResultsChan,
                        "Output Channel",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    if (cmbOutCh.FindStringExact(m_strResultsChan.ToLower(), 0) < 0)
                    {
                        cmbOutCh.Items.Add(m_strResultsChan.ToLower());
                    }
                    cmbOutCh.Text = m_strResultsChan;
                    cmbOutCh.Focus();
                }
                else
                {
                    m_strResultsChan = cmbOutCh.Text.Trim();
                }

                if (tbTargetDB.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Database name is required", "Input validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbTargetDB.Focus();
                    return;
                }

                if (cmbStatusCh.Text.Trim() == "")
                {
                    MessageBox.Show("Invalid Dig Status Channel", "Input validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cmbStatusCh.Focus();
                    return;
                }

                // The comparison is done in lower case, so "Test_Results" and "test_results" count
                // as the same channel.
                if (cmbStatusCh.Text.Trim().ToLower() == m_strResultsChan.ToLower())
                {
                    MessageBox.Show("Dig status channel can not be set to " + m_strResultsChan +
                        " this is reserved for the output information.", "Dig Status Channel",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    cmbStatusCh.Focus();
                    return;
                }

                //Check the amplitude channel
                if (cmbAmplitudeCh.Text.Trim() == "")
                {
                    MessageBox.Show("Invalid Amplitude Channel", "Input validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cmbAmplitudeCh.Focus();
                    return;
                }

                if (cmbAmplitudeCh.Text.Trim().ToLower() == m_strResultsChan.ToLower())
                {
                    MessageBox.Show("Amplitude channel can not be set to " + m_strResultsChan +
                        " this is reserved for the output information.", "Amplitude Channel",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    cmbAmplitudeCh.Focus();
                    return;
                }

                // Threshold text that CSTR.rScanR cannot read comes back as DUMMY_REAL and is
                // rejected.
                if (CSTR.rScanR(tBAmplitude.Text) == DUMMY_REAL)
                {
                    MessageBox.Show("Invalid Amplitude Value", "Input validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tBAmplitude.Focus();
                    return;
                }

                //Save the settings before executing.
                CSYS.SetString("UCEDIGANALYSE", "CURDB", m_strCurDBName);
                CSYS.SetString("UCEDIGANALYSE", "AMPCHAN", cmbAmplitudeCh.Text.Trim());
                CSYS.SetString("UCEDIGANALYSE", "STATCHAN", cmbStatusCh.Text.Trim());
                CSYS.SetString("UCEDIGANALYSE", "OUTCHAN", cmbOutCh.Text.Trim());
                CSYS.SetString("UCEDIGANALYSE", "THRESHOLD", tBAmplitude.Text.Trim());

                // Execute catches its own errors and closes the form on success. This Close call
                // runs in both cases.
                Execute();
                Close();
            }
            catch (Exception hEx)
            {
                MessageBox.Show(hEx.Message);
                CSYS.iClearErrAP();
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the help topic for this dialog when the title bar help button is clicked.
                CSYS.DisplayHelp("geocsusace_gxnet", "IXRITRA_GX_CS_SELLANO_UCEPOSTDIGANALYSE_RUN");
            }
            catch (Exception hEx)
            {
                MessageBox.Show("Error launching help topic for GXNAME (" + hEx.Message + ")");
            }

        }

        /// <summary>
        /// Lets the user pick a database file. Setting tbTargetDB.Text on OK raises
        /// tbTargetDB_TextChanged, which rejects names that do not exist. The full path is rebuilt
        /// even when the dialog is cancelled.
        /// </summary>
        private void btnFileBrowse_Click(object sender, System.EventArgs e)
        {
            DialogResult rc;

            try
            {
                OpenFileDialog.DefaultExt = "gdb";
                // The file dialog accepts names that do not exist; existence is checked later in
                // tbTargetDB_TextChanged.
                OpenFileDialog.CheckFileExists = false;
                OpenFileDialog.CheckPathExists = true;
                OpenFileDialog.ValidateNames = true;
                OpenFileDialog.Filter = "Ixritra Database (*.gdb)|*.gdb";
                OpenFileDialog.RestoreDirectory = true;
                OpenFileDialog.FileName = System.IO.Path.GetFileName(tbTargetDB.Text);
                OpenFileDialog.InitialDirectory = m_strWorkDirectory;

                // With no work directory, the system path is used, and "C:\" is used if that is
                // empty too.
                if (OpenFileDialog.InitialDirectory.Length == 0)
                {
                    string sDir = "";
                    CSYS.IGetPath(0, ref sDir);
                    if (sDir.ToString().Length > 0)
                    {
                        OpenFileDialog.InitialDirectory = sDir.ToString();
                    }
                    else
                    {
                        OpenFileDialog.InitialDirectory = "C:\\";
                    }
                }

                rc = OpenFileDialog.ShowDialog();

                if (rc == DialogResult.OK)
                {
                    m_strGDBDirectory = System.IO.Path.GetDirectoryName(OpenFileDialog.FileName);
                    tbTargetDB.Text = System.IO.Path.GetFileName(OpenFileDialog.FileName);
                    CSYS.SetString("UCEDIGANALYSE", "CURDB", OpenFileDialog.FileName);
                }

                m_strCurDBName = System.IO.Path.Combine(m_strGDBDirectory, tbTargetDB.Text.Trim());

                // A read-only file shows an error and returns, but m_strCurDBName still holds its
                // path.
                if (System.IO.File.Exists(m_strCurDBName))
                {
                    if ((System.IO.File.GetAttributes(m_strCurDBName) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    {
                        MessageBox.Show(m_strCurDBName + " is readonly.\n\rPlease choose a different name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (rc == DialogResult.No)
                    {
                        return;
                    }
                }
            }
            catch (Exception hEx)
            {
                MessageBox.Show("Error browsing for file (" + hEx.Message + ")");
            }
        }

        /// <summary>
        /// For every selected line, compares each row's amplitude with the threshold and writes
        /// "Pass" or "Fail" to the output channel. This happens only for rows whose status,
        /// lower-cased and cut to six characters, equals one of the four codes below; for example,
        /// "NO CONTACT" becomes "no con" and matches. On success it reloads the database in the
        /// editor, writes the report and closes the form.
        /// </summary>
        private void Execute()
        {
            int AmpCh = 0;
            int StatCh = 0;
            int ResCh = 0;
            CVV ampValue;
            CVV statValue;
            CVV resValue;

            string Stat = null;
            string def = "not re";
            string nocon = "no con";
            string mr = "nr";
            string uc = "nc";

            try
            {
                double threshold;
                // The threshold uses invariant culture, so "1.5" reads as 1.5. If parsing fails,
                // threshold stays 0.
                double.TryParse(tBAmplitude.Text, System.Globalization.NumberStyles.Any,
                System.Globalization.NumberFormatInfo.InvariantInfo, out threshold);

                m_hDB = CDB.Open(m_strCurDBName, "SUPER", "");
                if (m_hDB.iExistSymb(cmbAmplitudeCh.Text.Trim(), SYMB_CHAN) == 0)
                {
                    CSYS.Abort("Amplitude Channel does not exist.");
                }

                AmpCh = m_hDB.FindChan(cmbAmplitudeCh.Text.Trim());
                int AmpChType = m_hDB.iGetChanType(AmpCh);

                if (m_hDB.iExistSymb(cmbStatusCh.Text.Trim(), SYMB_CHAN) == 0)
                {
                    CSYS.Abort("Status Channel does not exist.");
                }

                StatCh = m_hDB.FindChan(cmbStatusCh.Text.Trim());
                int StatChType = m_hDB.iGetChanType(StatCh);

                int ResChType;
                // An existing output channel is reused. A new one is created as a 64-character
                // string channel.
                if (m_hDB.iExistSymb(m_strResultsChan, SYMB_CHAN) == 1)
                {
                    ResCh = m_hDB.FindChan(m_strResultsChan);

                    ResChType = m_hDB.iGetChanType(ResCh);
                    // A type of 0 or above is treated as not a string. The channel is deleted and
                    // recreated as a string channel, so its earlier values are lost.
                    if (ResChType >= 0)
                    {
                        CSYS.DisplayMessage("UCEPOSTDIGANALYSE", "The output channel \"" + m_strResultsChan + "\" must be of type string.  Channel type will be refreshed.");
                        m_hDB.LockSymb(ResCh, LOCK_READWRITE, WAIT_NONE);
                        m_hDB.DeleteSymb(ResCh);
                        m_hDB.CreateSymb(m_strResultsChan, SYMB_CHAN, 0, CHAN_TYPE_STRING64);
                        ResChType = CHAN_TYPE_STRING64;
                        ResCh = m_hDB.FindChan(m_strResultsChan);
                    }
                }
                else
                {
                    m_hDB.CreateSymb(m_strResultsChan, SYMB_CHAN, 0, CHAN_TYPE_STRING64);
                    ResChType = CHAN_TYPE_STRING64;
                    ResCh = m_hDB.FindChan(m_strResultsChan);
                }

                // Each array is created with the type of its channel so GetChanVV can fill it.
                ampValue = CVV.CreateExt(AmpChType, 0);
                if (ampValue.bIsNull() == true)
                {
                    CSYS.DisplayMessage("UCEPOSTDIGANALYSE", "Can not create array to read in amplitude information.");
                    m_hDB.Dispose();
                    CSYS.iClearErrAP();
                    CSYS.Terminate("ucepostanalyze");
                }

                statValue = CVV.CreateExt(StatChType, 0);
                if (statValue.bIsNull() == true)
                {
                    CSYS.DisplayMessage("UCEPOSTDIGANALYSE", "Can not create array to read in amplitude information.");
                    m_hDB.Dispose();
                    CSYS.iClearErrAP();
                    CSYS.Terminate("ucepostanalyze");
                }

                resValue = CVV.CreateExt(ResChType, 0);
                if (resValue.bIsNull() == true)
                {
                    CSYS.DisplayMessage("UCEPOSTDIGANALYSE", "Can not create array to read in amplitude information.");
                    m_hDB.Dispose();
                    CSYS.iClearErrAP();
                    CSYS.Terminate("ucepostanalyze");
                }

                // The three channels are locked for the whole loop and released after it.
                m_hDB.LockSymb(AmpCh, LOCK_READWRITE, WAIT_INFINITY);
                m_hDB.LockSymb(StatCh, LOCK_READWRITE, WAIT_INFINITY);
                m_hDB.LockSymb(ResCh, LOCK_READWRITE, WAIT_NONE);
                m_hDB.Commit();

                // Visits only the selected lines and stops when NextSelLine returns a line that is
                // no longer valid.
                Line = m_hDB.FirstSelLine();
                while (m_hDB.iIsLineValid(Line) == 1)
                {
                    m_hDB.LockSymb(Line, LOCK_READWRITE, WAIT_INFINITY);
                    m_hDB.GetChanVV(Line, AmpCh, ampValue);
                    m_hDB.GetChanVV(Line, StatCh, statValue);
                    m_hDB.GetChanVV(Line, ResCh, resValue);
                    // A line with no results yet gets one "*" for each amplitude row. Rows that do
                    // not match a status code keep "*" or their earlier result.
                    if (resValue.iLength() == 0)
                    {
                        resValue.SetLen(ampValue.iLength());
                        resValue.FillString("*");
                    }
                    for (int i = 0; i < ampValue.iLength(); i++)
                    {
                        Stat = "";
                        statValue.IGetString(i, ref Stat);
                        Stat = Stat.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        if (Stat.Length > 6)
                        {
                            Stat = Stat.Substring(0, 6);
                        }

                        // An amplitude strictly below the threshold passes. With a threshold of 5,
                        // 4.9 gives "Pass" and 5.0 gives "Fail".
                        if (Stat == def || Stat == nocon || Stat == mr || Stat == uc)
                        {
                            double value2 = ampValue.rGetReal(i);
                            if (value2 < threshold)
                            {
                                resValue.SetString(i, "Pass");
                            }
                            else
                            {
                                resValue.SetString(i, "Fail");
                            }
                        }
                    }
                    // Each line is written and committed before its lock is released, so earlier
                    // lines stay saved if a later one fails.
                    m_hDB.PutChanVV(Line, ResCh, resValue);
                    m_hDB.Commit();
                    m_hDB.UnLockSymb(Line);
                    Line = m_hDB.NextSelLine(Line);
                }

                m_hDB.UnLockSymb(AmpCh);
                m_hDB.UnLockSymb(ResCh);
                m_hDB.UnLockSymb(StatCh);

                ampValue.Dispose();
                statValue.Dispose();
                resValue.Dispose();
                m_hDB.Dispose();

                // Opens the target database in the editor with the result channel displayed.
                m_hEDB = CEDB.Load(m_strCurDBName);
                m_hEDB.LoadChan(m_strResultsChan);

                // Reloads the database that was open in the editor before it was unloaded for
                // processing.
                if (m_bWasLoaded == true)
                {
                    CEDB.Load(m_strLoadedDBName);
                }

                // Reads the elapsed time before AddToReport writes it to the report header.
                CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);
                AddToReport();
                Close();
            }
            catch (Exception hEx)
            {
                CSYS.DisplayMessage("UCEPOSTDIGANALYSE", hEx.Message);
                CSYS.iClearErrAP();
            }
        }

        private void tbTargetDB_TextChanged(object sender, System.EventArgs e)
        {
            //Check to see if the file already exists.
            if (tbTargetDB.Text.Length > 0)
            {
                // This runs on every keystroke, so partial names are checked and rejected until
                // they match an existing file; while the user is typing, no message is shown.
                m_strCurDBName = System.IO.Path.Combine(m_strGDBDirectory, tbTargetDB.Text.Trim());
                if (CSYS.iFileExist(m_strCurDBName) == 0)
                {
                    if (!tbTargetDB.Focused)
                        MessageBox.Show("Please select an existing database.");
                    m_strCurDBName = "";
                    return;
                }
                // When a different database is chosen, the one first unloaded is loaded back into
                // the editor, and the flag is cleared.
                if (m_bWasLoaded == true && m_strCurDBName != m_strLoadedDBName)
                {
                    CEDB.Load(m_strLoadedDBName);
                    m_bWasLoaded = false;
                }

                // A target that is open in the editor is recorded and unloaded before
                // RefreshControls opens it directly, as in the batch branch of Run.
                if (CEDB.iLoaded(m_strCurDBName) == 1)
                {
                    m_bWasLoaded = true;
                    m_strLoadedDBName = m_strCurDBName;
                    CEDB.UnLoad(m_strLoadedDBName);
                }
                RefreshControls();
            }
            else
            {
                // An empty name clears the channel lists.
                ClearControls();
            }
        }
        /// <summary>
        /// Writes a QC report entry only when the UCESETUP QCREPORT integer is nonzero. The entry
        /// holds a header with the timer values, then each label's text paired with its control's
        /// current value. The report is closed in the finally block even if writing fails, and any
        /// error is passed to CSYS.Abort.
        /// </summary>
        private void AddToReport()
        {
            int rc = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (rc != 0)
            {
                CWA hWa = null;

                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWa);

                    //Add the header
                    uceutils.QCReportHeader(hWa, rStartTime, rElapsedTime, "Target Management");

                    //Application Key Parameters
                    uceutils.QCReportGXInfo(hWa, "Dig Sheet Analysis/Post Dig Verification of Unsubstantiated Picks", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucepostdiganalyse;Run)", 1);
                    uceutils.QCReportContent(hWa, labelTargetGDB.Text, tbTargetDB.Text, 2);
                    uceutils.QCReportContent(hWa, labelDigStatChan.Text, cmbStatusCh.Text, 2);
                    uceutils.QCReportContent(hWa, labelAmpChan.Text, cmbAmplitudeCh.Text, 2);
                    uceutils.QCReportContent(hWa, lableAmpThreshold.Text, tBAmplitude.Text, 2);
                    uceutils.QCReportContent(hWa, outputchan.Text, cmbOutCh.Text, 2);
                    hWa.NewLine();
                    hWa.NewLine();
                }
                catch (Exception ex)
                {
                    CSYS.Abort(ex.Message);
                }
                finally
                {
                    uceutils.QCReportClose(hWa);
                }
            }
        }
    }
}
