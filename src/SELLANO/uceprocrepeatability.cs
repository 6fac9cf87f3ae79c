/*
 * Compares an original survey grid with a repeat survey and maps where the two disagree beyond set
 * tolerances. The repeat survey comes either as a ready grid or as a database that is gridded here
 * by running rangrid.gx. Run builds the form, then either shows the dialog or, in batch mode,
 * loads the controls from the ini group. Execute then reads every input back from that ini group,
 * subtracts the grids, and keeps the cells that fail an amplitude test below a boundary value or a
 * percent test above it. It then draws a map with both grids, the repeat lines, sized outlier
 * symbols and a statistics legend, and writes a QC report. The start and elapsed times, the
 * radio-button choice and the ini group are shared between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;


namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Process Repeatability UCE task
    /// </summary>
    /// 
    public class uceprocrepeatability : BaseForm
    {
        /// <summary>
        /// Dummy value: edit controls and ini parameters default to it, grid cells equal to it are
        /// skipped, and outlier filtering writes it into cells to drop them.
        /// </summary>
        private const double DUMMY_REAL = -1e+32;
        /// <summary>
        /// Used here only as a placeholder for the integer outputs of CIMU.GridStatExt that are not
        /// read.
        /// </summary>
        private const int DUMMY_INT = -2147483647;

        /// <summary>
        /// Both are filled by CSYS.iGetTimer inside Execute and printed by AddToReport, so the
        /// report must be written after the second timer call.
        /// </summary>
        private double m_dStartTime;
        private double m_dElapsedTime;

        
        /// <summary>
        /// Owns the INI component created in InitializeComponent and is disposed with the form.
        /// </summary>
        private IContainer components = null;
        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private GroupBoxControl m_grbInputFiles;
        private FileEditControl m_fedOriginalGrid;
        private LabelControl m_lblOriginalGrid;
        private LabelControl m_lblRepeatGrid;
        private ComboBoxControl m_cmbLines;
        private FileEditControl m_fedRepeatGDB;
        private FileEditControl m_fedRepeatGrid;
        private LabelControl m_lblLines;
        private LabelControl m_lblRepeatGDB;
        private GroupBoxControl m_grbParameters;
        private LabelControl m_lblAmplitudeTol;
        private EditRealControl m_txtPercentTol;
        private EditRealControl m_txtAmplitudeTol;
        private LabelControl m_lblPercentTol;
        private GroupBoxControl m_grbOutputFile;
        private LabelControl m_lblMap;
        private FileEditControl m_fedMap;
        private RadioButton m_rbnUseGrid;
        private RadioButton m_rbnUseGDB;
        private LabelControl m_lblBoundary;
        private EditRealControl m_txtBoundary;
        private LabelControl m_lblChan;
        private ComboBoxControl m_cmbChan;
        /// <summary>
        /// Binds the dialog controls to named parameters in the ini group; Execute and the helpers
        /// read the same values through CSYS using ini.GroupName.
        /// </summary>
        private INI ini;
        /// <summary>
        /// Starts true so m_txtTol_TextChanged leaves the boundary alone while the designer sets up
        /// the controls; the Load handler is the only place that clears it.
        /// </summary>
        private bool m_bBoundaryChanged = true;

        /// <summary>
        /// Constructor operation, set up the dialog controls.
        /// </summary>
        /// 
        public uceprocrepeatability()
        {
            // Builds the controls and the ini bindings; Run must still be called to fill and show
            // them.
            InitializeComponent();
        }

        public uceprocrepeatability(int iGeo) : base(iGeo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code that the batch applications run
        /// <summary>
        /// Initialize the form
        /// </summary>
        /// 
        protected override void InitializeForm()
        {
            // Initialize the base class
            base.InitializeForm();

            FillStaticCombobox();

            // The radio choice is not one of the bound ini parameters, so it is read by hand: 0
            // selects the repeat database, any other value selects the repeat grid. Checking a
            // button raises m_rbnRepeatSurvey_CheckedChanged, which sets which inputs are
            // required.
            int iUseRepeatGrid = CSYS.iGetInt(ini.GroupName, "USEREPEATGRID");
            if (iUseRepeatGrid == 0)
            {
                m_rbnUseGDB.Checked = true;
            }
            else
            {
                m_rbnUseGrid.Checked = true;
            }
            // The database path is only prefilled in database mode; in grid mode the stored
            // REPEATGDB path is left as it is.
            if (m_rbnUseGDB.Checked == true)
            {
                // In batch mode with no open database, the stored repeat database is loaded so
                // that it becomes current and is picked up just below.
                if (Ixritra.Desktop.GXNet.CEDB.iHaveCurrent() == 0 &&
                    CSYS.iInteractive() == 0)
                {
                    string strRepeatGDB = string.Empty;
                    CSYS.GtString(ini.GroupName, "REPEATGDB", ref strRepeatGDB);
                    if (System.IO.File.Exists(strRepeatGDB))
                    {
                        Ixritra.Desktop.GXNet.CEDB.Load(strRepeatGDB);
                    }
                }

                // When a database is current, its name replaces REPEATGDB in both the ini and the
                // file control, so in interactive mode the open database wins over the stored
                // path.
                if (Ixritra.Desktop.GXNet.CEDB.iHaveCurrent() == 1)
                {
                    try
                    {
                        CEDB hEDB = null;

                        hEDB = CEDB.Current();
                        string strName = string.Empty;
                        hEDB.IGetName(ref strName);
                        // Any failure while reading the current database name is swallowed so the
                        // form still opens with the old path.
                        CSYS.SetString(ini.GroupName, "REPEATGDB", strName);
                        m_fedRepeatGDB.SetFilePath(strName);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Validate the dialog.
        /// </summary>
        /// <param name="strINIError">The INI error.</param>
        /// <param name="bUseErrorProvider">if set to <c>true</c> [b use error provider].</param>
        /// <returns>
        /// 	<c>true</c> if [is dialog valid] [the specified STR INI error]; otherwise, <c>false</c>.
        /// </returns>
        /// 
        public override bool bValidateDialog(
            ref string strINIError,
            bool bUseErrorProvider)
        {
            // No checks beyond the base class; a false from the base class makes Execute abort
            // with the message in strINIError.
            bool bReturnValue = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bReturnValue = false;
            }

            return bReturnValue;
        }

        /// <summary>
        /// Writes the radio choice as 1 for grid and 0 for database, the same encoding
        /// InitializeForm reads back.
        /// </summary>
        private void SetExtraToINI()
        {
            int iUseRepeatGrid = m_rbnUseGrid.Checked ? 1 : 0;
            CSYS.SetInt(ini.GroupName, "USEREPEATGRID", iUseRepeatGrid);
        }

        /// <summary><c>Run</c> checks for interactive
        /// execution and does the processing of the task 
        /// accordinly.</summary>
        /// <remarks>
        /// If the application is run interactively, then the dialog box controls
        /// are initilaized and the dialog box is presented to the user for input.
        /// Whenever the user presses OK, the dialog box is validated and the task
        /// executed.<br></br>
        /// If the task is running in batch mode, then the execute command is called 
        /// without any user intervention.
        /// </remarks>
        /// 
        [CGXAttribute("")]
        public void Run()
        {
            //_______________________________________________________
            // Run the UI. 

            // This function will put up the UI (if running in 
            // interactive mode, or read the ini file (if running
            // in batch mode). 

            // If you want to add additional code to execute when
            // the UI is first put up (in interactive) mode, add
            // it to the InitializeForm(). 
            //_______________________________________________________

            DialogResult NewRes = DialogResult.OK;

            try
            {
                // InitializeForm runs in both modes, so the radio buttons and repeat database path
                // are restored from the ini before anything else.
                InitializeForm();

                // Interactive mode shows the dialog; its OK handler validates and writes the
                // controls to the ini before the dialog closes.
                if (CSYS.iInteractive() != 0)
                {
                    NewRes = ShowDialog();
                }
                else
                {
                    // Batch mode copies the ini values into the controls, which AddToReport later
                    // reads for its labels and values.
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException lError)
            {
                // An ApplicationException with an empty message is treated as a cancel: Execute is
                // skipped and nothing is reported.
                if (lError.Message.Length > 0)
                {
                    CSYS.Abort(lError.Message);
                }
                else
                {
                    NewRes = DialogResult.Cancel;
                }
            }
            catch (Exception Exc)
            {
                // Any other failure while building the form aborts with the form name and the
                // exception text.
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + Exc.Message + ")");
            }

            //_______________________________________________________
            // Run the program.

            // After running the UI, and if the user pressed OK,
            // call Execute().

            // If you want to execute some additional code after
            // Execute() is run, add it here.
            //_______________________________________________________

            if (NewRes == DialogResult.OK)
            {
                try
                {
                    Execute();
                }

                // We trap any exceptions that do not have a message, because this is assumed to be a user 
                // cancellation of the program.
                catch (Exception Exc)
                {
                    // An exception with no message ends the task without an abort message.
                    if (Exc.Message.Length > 0)
                    {
                        CSYS.Abort(Exc.Message);
                    }
                }
            }
        }

        /// <summary><c>Execute</c> contains the code to actually
        /// perform the processing.</summary>
        /// <remarks>
        ///	The user inputs are read from the ini settings and
        /// the grids, map and report are produced here.
        /// </remarks> 
        /// 
        private void Execute()
        {
            //________________________________________________________________
            // Validate ini files
            //________________________________________________________________
            string strIniError = string.Empty;
            // Validation is repeated here because the batch path never passes through the OK
            // handler.
            if (!bValidateDialog(ref strIniError, false))
            {
                CSYS.Abort(strIniError);
            }

            // List to hold legends
            CVV hXVV = null;
            CVV hYVV = null;
            CVV hZVV = null;
            CLST lstLegend = null;
            // The outlier vectors and legend list are declared outside the try so the finally can
            // dispose them even when a step aborts part way.
            try
            {
                //________________________________________________________________
                CSYS.iGetTimer(1, ref m_dStartTime, ref m_dElapsedTime);

                // Parameters in ini

                // Original grid
                string strOriginalGrid = string.Empty;
                CSYS.GtString(ini.GroupName, "ORIGINALGRID", ref strOriginalGrid);

                // Repeat grid created by range or provided by user.
                string strRepeatGrid = string.Empty;
                // In database mode this stays empty and is replaced further down by a path in the
                // working directory.
                if (m_rbnUseGrid.Checked == true)
                {
                    CSYS.GtString(ini.GroupName, "REPEATGRID", ref strRepeatGrid);
                }

                // GDB part
                string strRepeatGDB = string.Empty;
                // Read in both modes; CreateMap and FillDataView plot the repeat lines whenever
                // this path is non-empty, so a stored database path still adds lines in grid mode.
                CSYS.GtString(ini.GroupName, "REPEATGDB", ref strRepeatGDB);


                // Map
                string strMap = string.Empty;
                CSYS.GtString(ini.GroupName, "MAP", ref strMap);

                #region COMPUTE
                // 1: compute
                CSYS.Progress(1);

                // compute directory
                string strTempDir = string.Empty;
                // The gridded repeat survey and the difference grid are both written to the
                // directory returned here.
                CSYS.IGetDirectory(0, ref strTempDir);

                // If using GDB, generate the repeat grid first.
                if (m_rbnUseGDB.Checked == true)
                {
                    CSYS.ProgName("Create the repeat survey grid...", 2);
                    // The fixed name means each run in database mode overwrites the previous
                    // repeat grid.
                    strRepeatGrid = System.IO.Path.Combine(strTempDir, "__repeat.grd");
                    CreateRepeatGrid(strOriginalGrid, strRepeatGrid, strRepeatGDB);
                }

                // Subtract
                CSYS.ProgName("Subtract the grids...", 2);
                string strDiffGrid = string.Empty;
                // The name joins the original grid name with the repeat source name; for an
                // original "mag.grd" and repeat "line2.gdb" the file is "mag_line2_diff.grd".
                strDiffGrid = System.IO.Path.Combine(strTempDir, string.Format("{0}_{1}_diff.grd",
                    System.IO.Path.GetFileNameWithoutExtension(strOriginalGrid),
                    (m_rbnUseGDB.Checked == true) ? System.IO.Path.GetFileNameWithoutExtension(strRepeatGDB) :
                    System.IO.Path.GetFileNameWithoutExtension(strRepeatGrid)));
                // The difference is original minus repeat, on the original grid's geometry.
                GridDiff(strOriginalGrid, strRepeatGrid, strDiffGrid);

                int _Dummy_i = DUMMY_INT;

                // CIMU.GridStatExt returns in argument dMin
                double dMin = DUMMY_REAL;
                double dMax = DUMMY_REAL;
                double dMean = DUMMY_REAL;
                double dStdDev = DUMMY_REAL;
                // The statistics come from the original grid, not the difference grid, and fill
                // the first four legend entries.
                GeoEngine.Core.GXNet.CIMU.GridStatExt(strOriginalGrid, 0, ref _Dummy_i, ref _Dummy_i, ref dMin, ref dMax, ref dMean, ref dStdDev);
                lstLegend = CLST.Create(4096);
                lstLegend.AddItem("Minimum", string.Format("{0:0.00}", dMin));
                lstLegend.AddItem("Maximum", string.Format("{0:0.00}", dMax));
                lstLegend.AddItem("Mean", string.Format("{0:0.00}", dMean));
                lstLegend.AddItem("Standard deviation", string.Format("{0:0.00}", dStdDev));

                int iTotal = 0;
                ExtractOutliers(strOriginalGrid, strDiffGrid, out hXVV, out hYVV, out hZVV, out iTotal);
                // The legend order is fixed: four statistics at indexes 0 to 3 and the two outlier
                // entries at 4 and 5; FillBaseView and AddToReport insert their headings by these
                // indexes.
                lstLegend.AddItem("Number of outliers", hXVV.iLength().ToString());
                // The percentage is outliers over cells valid in both grids; 25 outliers among
                // 1000 valid cells gives "2.5". With no valid cells the double division yields NaN
                // rather than an exception.
                lstLegend.AddItem("Percentage of outliers", string.Format("{0:0.0}", (double)hXVV.iLength() / (double)iTotal * 100));

                // CreateMap must run first: it creates the map file and its Base and Data views,
                // which the two fill methods then load by name.
                CSYS.ProgName("Create the map...", 2);
                CreateMap(strMap, strOriginalGrid, strRepeatGDB);
                FillDataView(strMap, strOriginalGrid, strRepeatGrid, strRepeatGDB, hXVV, hYVV, hZVV);
                FillBaseView(strMap, lstLegend);

                #endregion

                CSYS.iGetTimer(0, ref m_dStartTime, ref m_dElapsedTime);
                // The same content is written once as a QC report and once as a process report.
                AddToReport(ReportTypeEnum.QC, lstLegend);
                AddToReport(ReportTypeEnum.Process, lstLegend);
            }
            finally
            {
                if (hXVV != null) hXVV.Dispose();
                if (hYVV != null) hYVV.Dispose();
                if (hZVV != null) hZVV.Dispose();
                if (lstLegend != null) lstLegend.Dispose();
            }
        }
        #endregion

        #region Events which run the validator and set ini depending on control's change.
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult to None cancels the OK result the button carries, so the
                // dialog stays open for the user to correct the inputs.
                if (!bValidateDialog())
                {
                    DialogResult = DialogResult.None;
                    return;
                }
                // The controls are written to the ini before the dialog closes because Execute
                // reads every input from the ini, not from the controls.
                ini.SyncDiskToMatchCurrentControls();
                //Extra stuff to ini file
                SetExtraToINI();
            }
            catch (Exception Exc)
            {
                if (Exc.Message.Length > 0)
                {
                    MessageBox.Show(Exc.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // The error stack is cleared so a failed OK does not carry errors into a later
                // attempt, and the dialog stays open.
                CSYS.iClearErrAP();
                DialogResult = DialogResult.None;

            }
        }

        /// <summary>
        /// Both radio buttons share this handler and it reads only the grid button. In grid mode
        /// the repeat grid input is enabled and the database and line choice are optional; in
        /// database mode the channel to grid is enabled.
        /// </summary>
        private void m_rbnRepeatSurvey_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = m_rbnUseGrid.Checked;
            m_lblRepeatGrid.Enabled = bChecked;
            m_fedRepeatGrid.Enabled = bChecked;
            m_fedRepeatGDB.Required = !bChecked;
            m_cmbLines.Required = !bChecked;
            m_cmbChan.Enabled = !bChecked;
            m_lblChan.Enabled = !bChecked;
        }

        private void m_txtTol_TextChanged(object sender, EventArgs e)
        {
            // Once the form has loaded, each edit to either tolerance overwrites the boundary with
            // a value derived from them.
            if (m_bBoundaryChanged == false)
            {
                double dAmpTol = m_txtAmplitudeTol.dGetValue();
                double dPerTol = m_txtPercentTol.dGetValue();

                // The boundary is reset to dummy first so it stays empty while either tolerance is
                // empty.
                m_txtBoundary.SetValue(DUMMY_REAL);
                if (dAmpTol != DUMMY_REAL &&
                    dPerTol != DUMMY_REAL)
                {
                    // At this boundary both tests give the same limit: amplitude 5 and percent 10
                    // give 50, and a difference of 5 on a value of 50 is exactly 10 percent. A
                    // percent tolerance of 0 gives an infinite boundary.
                    m_txtBoundary.SetValue(dAmpTol * 100 / dPerTol);
                }
            }

        }

        /// <summary>
        /// Handles the TextChanged event of the m_fedRepeatGDB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_fedRepeatGDB_TextChanged(object sender, EventArgs e)
        {
            // The channel list is rebuilt from the new file on each change of the path text.
            FillChannelList();
        }

        private void m_txtBoundary_Leave(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Handles the Load event of the uceprocrepeatability control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void uceprocrepeatability_Load(object sender, EventArgs e)
        {
            // Clearing the flag here lets tolerance edits made after the form opens update the
            // boundary.
            m_bBoundaryChanged = false;
        }

        #region Code to fill controls and interact with the interface
        /// <summary>
        /// Lists the real-valued channels of the repeat database, sorted, and preselects the stored
        /// CHAN only if that channel is present.
        /// </summary>
        private void FillChannelList()
        {
            CEDB hEDB = null;
            CDB hDB = null;
            CLST hLst = null;

            // Cleared first so the combo box is left empty when the path does not name an existing
            // file.
            m_cmbChan.Items.Clear();
            try
            {
                string strGDB = string.Empty;
                m_fedRepeatGDB.GetFilePath(ref strGDB);
                if (System.IO.File.Exists(strGDB))
                {
                    hEDB = CEDB.Load(strGDB);
                    hDB = hEDB.Lock();

                    hLst = CLST.Create(1024);

                    // Free float channels
                    hDB.SymbLST(hLst, (int)DataBase.EST.REAL);

                    // sort by alphabetically
                    hLst.Sort(0, 0);

                    // Restore from last use
                    string strChan = string.Empty;
                    CSYS.GtString(ini.GroupName, "CHAN", ref strChan);
                    // A stored channel missing from this database is ignored and the combo box
                    // keeps its own default.
                    if (strChan.Length > 0)
                    {
                        if (hLst.iFindItem(0, strChan) != -1)
                        {
                            m_cmbChan.DefaultValue = strChan;
                        }
                    }

                    m_cmbChan.Init(hLst, 0);
                }
            }
            finally
            {
                if (hLst != null) hLst.Dispose();
                // The database is unlocked only when the lock was taken, which is what a non-null
                // hDB shows.
                if (hDB != null)
                {
                    hEDB.UnLock();
                }
            }
        }

        /// <summary>
        /// The combo box shows the names and stores the one-letter values D, S and A, matching the
        /// LINES ini default of "S" and the tests in SelectLines and RestoreLines.
        /// </summary>
        private void FillStaticCombobox()
        {
            CLST hLst = null;

            try
            {
                hLst = CLST.Create(4096);
                hLst.AddItem("Displayed line", "D");
                hLst.AddItem("Selected lines", "S");
                hLst.AddItem("All lines", "A");
                m_cmbLines.Init(hLst, 1);
            }
            finally
            {
                if (hLst != null) hLst.Dispose();
            }
        }
        #endregion

        #region Helper method
        /// <summary>
        /// Changes the database line selection to match the Lines choice and returns the earlier
        /// selection. For "S" the selection is left as the user made it and 0 is returned. The
        /// caller must later pass the result to RestoreLines with the same database and an
        /// unchanged Lines choice.
        /// </summary>
        private int SelectLines(string strGDB)
        {
            CDB hDB = null;
            CEDB hEDB = null;
            int iSelect = 0;

            try
            {
                hEDB = CEDB.Load(strGDB);
                hDB = hEDB.Lock();

                // Both "D" and "A" save the current selection first so RestoreLines can put it
                // back.
                if (!m_cmbLines.strGetValue().Equals("S"))
                {
                    // Save Select assignment
                    iSelect = hDB.GetSelect();

                    // For the displayed line, the lock is released around IGetCurLine and taken
                    // again before the selection is changed.
                    if (m_cmbLines.strGetValue().Equals("D"))
                    {
                        // Displayed
                        hEDB.UnLock();
                        string strLine = string.Empty;
                        hEDB.IGetCurLine(ref strLine);
                        hDB = hEDB.Lock();

                        hDB.Select("", 1);
                        hDB.Select(strLine, 0);
                    }
                    else if (m_cmbLines.strGetValue().Equals("A"))
                    {
                        hDB.Select("", 0);
                    }
                }
            }
            finally
            {
                // Unlocks only if the lock was obtained.
                if (hDB != null) hEDB.UnLock();
            }

            return iSelect;
        }

        /// <summary>
        /// Puts back the selection saved by SelectLines; for "S" nothing was changed, so nothing is
        /// restored.
        /// </summary>
        private void RestoreLines(string strGDB, int iSelect)
        {
            CDB hDB = null;
            CEDB hEDB = null;

            try
            {
                hEDB = CEDB.Load(strGDB);
                hDB = hEDB.Lock();

                if (!m_cmbLines.strGetValue().Equals("S"))
                {
                    // Restore Select assignment
                    hDB.SetSelect(iSelect);
                }
            }
            finally
            {
                if (hDB != null) hEDB.UnLock();
            }
        }
        #endregion

        #region Task methods
        /// <summary>
        /// Creates the repeat grid by calling rangrid.gx.
        /// </summary>
        /// <param name="strOrgGrid">The original grid</param>
        /// <param name="strRepGrid">The repeat grid.</param>
        /// <param name="strRepGDB">The repeat GDB.</param>
        private void CreateRepeatGrid(string strOrgGrid, string strRepGrid, string strRepGDB)
        {
            // Save
            string strBackup_bkd = string.Empty;
            // CreateRepeatGrid grids the chosen channel of the repeat database at the original
            // grid's cell size by running rangrid.gx. It overrides that GX's ini parameters and
            // restores them afterwards.
            string strBackup_edpcdp = string.Empty;
            string strBackup_chan = string.Empty;
            string strBackup_grid = string.Empty;
            double rCellSize = DUMMY_REAL;
            bool bRestore = false;

            try
            {
                int _Dummy_i = 0;
                double dCellSize = 0.0;
                double dMinX = 0.0;
                double dMinY = 0.0;
                double _Dummy_rDummyMinValue = 0.0;
                double _Dummy_rDummyMaxValue = 0.0;
                // Only the cell size is used; the other outputs are discarded.
                CIMU.GridStat(strOrgGrid, ref _Dummy_i, ref _Dummy_i, ref _Dummy_i, ref dCellSize, ref dMinY, ref _Dummy_i, ref dMinX,
                    ref _Dummy_rDummyMinValue, ref _Dummy_rDummyMaxValue, ref _Dummy_rDummyMaxValue, ref _Dummy_rDummyMaxValue);

                // The selection is changed before gridding so rangrid.gx works on the lines the
                // Lines choice names, and it is restored after the run.
                int iSelect = SelectLines(strRepGDB);

                string strChan = string.Empty;
                CSYS.GtString(ini.GroupName, "CHAN", ref strChan);

                // Each RANGRID value is saved before being overwritten: the channel, the output
                // grid, the cell size and background distance both set to the original cell size,
                // and edge clipping set to 0.
                CSYS.GtString("RANGRID", "CHAN", ref strBackup_chan);
                CSYS.SetString("RANGRID", "CHAN", strChan);
                CSYS.GtString("RANGRID", "GRID", ref strBackup_grid);
                CSYS.SetString("RANGRID", "GRID", strRepGrid);
                rCellSize = CSYS.rGetReal("RANGRID", "CS");
                CSYS.SetReal("RANGRID", "CS", dCellSize);
                CSYS.GtString("RANGRID", "BKD", ref strBackup_bkd);
                CSYS.SetReal("RANGRID", "BKD", dCellSize);
                CSYS.GtString("RANGRID", "EDGCLP", ref strBackup_edpcdp);
                CSYS.SetInt("RANGRID", "EDGCLP", 0);
                // Set only after all values are saved, so a failure before this point never writes
                // empty backups into the RANGRID group.
                bRestore = true;

                // Interactive mode is turned off so rangrid.gx runs from the ini values just set.
                // Afterwards it is set back to 1 only when it was interactive and no script was
                // being recorded; otherwise it stays at 0.
                bool bOldIsScriptRecord = (CSYS.iScriptRecord() == 0 && CSYS.iInteractive() == 1);
                CSYS.SetInteractive(0);
                // A return of 1 from the GX aborts the task; the finally still restores the
                // RANGRID values.
                if (1 == CSYS.iRunGX("rangrid.gx"))
                {
                    CSYS.Abort("Error in running the RANGRID.");
                }
                CSYS.SetInteractive(((bOldIsScriptRecord) ? 1 : 0));

                //Restore
                RestoreLines(strRepGDB, iSelect);
            }
            finally
            {
                // The RANGRID values go back even when the GX or the gridding fails. EDGCLP is
                // restored as the string saved before it was set to 0.
                if (bRestore)
                {
                    //Restore
                    CSYS.SetString("RANGRID", "CHAN", strBackup_chan);
                    CSYS.SetString("RANGRID", "GRID", strBackup_grid);
                    CSYS.SetReal("RANGRID", "CS", rCellSize);
                    CSYS.SetString("RANGRID", "BKD", strBackup_bkd);
                    CSYS.SetString("RANGRID", "EDGCLP", strBackup_edpcdp);
                }
            }
        }

        /// <summary>
        /// ExtractOutliers scans both grids row by row and returns the X, Y and difference of every
        /// outlier cell, plus the count of cells valid in both grids. The caller owns and disposes
        /// the three output vectors.
        /// </summary>
        private void ExtractOutliers(string strGrdOrg, string strGrdDiff, out CVV hXVV, out CVV hYVV, out CVV hZVV, out int iTotal)
        {
            // All vv
            CVV hXVV_temp = null;
            CVV hYVV_temp = null;
            CVV hGridVV = null;
            CVV hDiffVV = null;

            // All img
            CIMG hIMG = null;
            CIMG hdiffIMG = null;
            try
            {
                // Read ini
                double dAmplitudeTol = CSYS.rGetReal(ini.GroupName, "AMPLITUDETOL");
                // A BOUNDARY still at the dummy value has no valid cell below it, so every cell
                // takes the percent test.
                double dPercentTol = CSYS.rGetReal(ini.GroupName, "PERCENTTOL");
                double dBoundary = CSYS.rGetReal(ini.GroupName, "BOUNDARY");
                // Grid stat
                int _Dummy_i = 0;
                double dCellsize = 0.0;
                double dCellsizeY = 0.0;
                double rMinX = 0.0;
                double rMinY = 0.0;
                double _Dummy_rDummyValue = 0.0;
                CIMU.GridStat(strGrdOrg, ref _Dummy_i, ref _Dummy_i, ref _Dummy_i, ref dCellsize, ref dCellsizeY, ref _Dummy_i, ref rMinX,
                    ref rMinY, ref _Dummy_rDummyValue, ref _Dummy_rDummyValue, ref _Dummy_rDummyValue);

                // Output vv
                hXVV = CVV.Create(1, 0);
                hYVV = CVV.Create(1, 0);
                hZVV = CVV.Create(1, 0);
                iTotal = 0;

                // Temp vv
                hXVV_temp = CVV.Create(1, 0);
                hYVV_temp = CVV.Create(1, 0);
                hGridVV = CVV.Create(1, 0);
                hDiffVV = CVV.Create(1, 0);

                // Both grids are read cell by cell with the same indexes, which relies on GridDiff
                // having written the difference grid on the original grid's geometry.
                hIMG = CIMG.CreateFile(5, strGrdOrg, 0);
                hdiffIMG = CIMG.CreateFile(5, strGrdDiff, 0);
                int iRows = hIMG.iNY();
                int iCols = hIMG.iNX();
                for (int i = 0; i < iRows; i++)
                {
                    hXVV_temp.SetLen(iCols);
                    hXVV_temp.FillReal(DUMMY_REAL);
                    // X is built from its two ends: with X minimum 1000, cell size 50 and 5
                    // columns, the ends are 1000 and 1200 and interpolation fills 1050, 1100 and
                    // 1150.
                    hXVV_temp.SetReal(0, rMinX);
                    hXVV_temp.SetReal(iCols - 1, rMinX + (iCols - 1) * dCellsize);
                    // Interpolate X channel
                    CVVU.Interp(hXVV_temp, 2, 0);

                    hYVV_temp.SetLen(iCols);
                    // Every cell in row i has Y equal to Y minimum plus i times the Y cell size;
                    // for minimum 2000, cell 50 and row 3 that is 2150.
                    hYVV_temp.FillReal(rMinY + i * dCellsizeY);

                    // Read grid and difference data
                    hIMG.ReadY(i, 0, 0, hGridVV);
                    hdiffIMG.ReadY(i, 0, 0, hDiffVV);

                    // Loop for every column
                    for (int j = 0; j < iCols; j++)
                    {
                        // Below the boundary the absolute difference is compared with the
                        // amplitude tolerance; at or above it, as a percent of the grid value.
                        // With boundary 50, amplitude 5 and percent 10: grid 30 with difference 4
                        // passes, difference 6 fails; grid 200 with difference 15 (7.5%) passes,
                        // difference 25 (12.5%) fails. Passing cells are set to dummy.
                        double dGridVal = hGridVV.rGetReal(j);
                        double dDiffVal = hDiffVV.rGetReal(j);

                        // Valid
                        if (dGridVal != DUMMY_REAL &&
                            dDiffVal != DUMMY_REAL)
                        {
                            // Small
                            if (dGridVal < dBoundary && Math.Abs(dDiffVal) < dAmplitudeTol)
                            {
                                // within tolerance, not an outlier
                                hDiffVV.SetReal(j, DUMMY_REAL);
                            }
                            // Large
                            else if (dGridVal >= dBoundary && Math.Abs(dDiffVal) / dGridVal * 100 < dPercentTol)
                            {
                                // within tolerance, not an outlier
                                hDiffVV.SetReal(j, DUMMY_REAL);
                            }

                            // Cells where either the grid or the difference is dummy are neither
                            // counted here nor changed in the difference vector.
                            iTotal++;
                        }
                    }

                    // Keep only the outliers
                    CVVU.RemoveDummy3(hXVV_temp, hYVV_temp, hDiffVV);

                    // Concatenate
                    hXVV.Append(hXVV_temp);
                    // RemoveDummy3 drops dummy cells from the three row vectors together, so index
                    // k in X, Y and Z always refers to the same outlier cell after appending.
                    hYVV.Append(hYVV_temp);
                    hZVV.Append(hDiffVV);
                }


            }
            finally
            {
                if (hIMG != null) hIMG.Dispose();
                if (hdiffIMG != null) hdiffIMG.Dispose();

                if (hXVV_temp != null) hXVV_temp.Dispose();
                if (hYVV_temp != null) hYVV_temp.Dispose();
                if (hGridVV != null) hGridVV.Dispose();
                if (hDiffVV != null) hDiffVV.Dispose();
            }
        }

        /// <summary>
        /// Writes strGrd1 minus strGrd2 into a new grid that takes the geometry of strGrd1.
        /// </summary>
        private void GridDiff(string strGrd1, string strGrd2, string strGrdDiff)
        {
            CIEXP hIEXP = null;
            CIMG hIMG1 = null;
            CIMG hIMG2 = null;
            CIMG hIMGDiff = null;
            try
            {
                // Grids of different sizes or cell spacing can be subtracted because the second
                // grid is read on the first grid's geometry.
                hIMG1 = CIMG.CreateFile(5, strGrd1, 0);
                hIMG2 = CIMG.CreateFile(5, strGrd2, 0);
                // Make grid 2 inherit the geometry of grid1
                hIMG2.InheritIMG(hIMG1);
                // The first grid serves as the template for the output file.
                hIMGDiff = CIMG.CreateOutFile(5, strGrdDiff, hIMG1);
                // Make diff grid inherit the geometry of grid1
                hIMGDiff.InheritIMG(hIMG1);

                hIEXP = CIEXP.Create();
                hIEXP.AddGrid(hIMG1, "g1");
                hIEXP.AddGrid(hIMG2, "g2");
                hIEXP.AddGrid(hIMGDiff, "g0");
                // "g0" is bound to the output grid, so the expression writes each original value
                // minus the repeat value.
                hIEXP.DoFormula("g0=g1-g2;", 1024);
            }
            finally
            {
                if (hIMG1 != null) hIMG1.Dispose();
                if (hIMG2 != null) hIMG2.Dispose();
                if (hIMGDiff != null) hIMGDiff.Dispose();
                if (hIEXP != null) hIEXP.Dispose();
            }
        }
        #endregion

        #region Map related methods
        /// <summary>
        /// Creates a new map file sized to the grid, gives its Data view the grid's projection,
        /// loads the map and the repeat database, and draws the data view frame with ucedatamap.gx.
        /// </summary>
        private void CreateMap(string strMap, string strGrd, string strGDB)
        {
            CMAP hMAP = null;
            CIMG hIMG = null;
            CIPJ hIPJ = null;
            CMVIEW hMVIEW = null;
            try
            {
                // Get grid stat such as max x, min x, max y and min y
                int iSizeX = 0;
                int iSizeY = 0;
                int _Dummy_i = 0;
                double rCellsize = 0.0;
                double rCellsizeY = 0.0;
                double rMinX = 0.0;
                double rMinY = 0.0;
                double _Dummy_rDummyValue = 0.0;
                GeoEngine.Core.GXNet.CIMU.GridStat(strGrd, ref _Dummy_i, ref iSizeX, ref iSizeY, ref rCellsize, ref rCellsizeY, ref _Dummy_i, ref rMinX,
                    ref rMinY, ref _Dummy_rDummyValue, ref _Dummy_rDummyValue, ref _Dummy_rDummyValue);
                double dMinX = rMinX;
                // The extent runs from the grid origin over all cells; 200 columns of 25 starting
                // at 1000 give X from 1000 to 6000.
                double dMaxX = rMinX + iSizeX * rCellsize;
                double dMinY = rMinY;
                double dMaxY = rMinY + iSizeY * rCellsizeY;
                double dXRange = dMaxX - dMinX;
                double dYRange = dMaxY - dMinY;

                //Create a map for Data frame, unload existing earlier
                if (CEMAP.iLoaded(strMap) == 1)
                {
                    CEMAP.UnLoad(strMap);
                }
                try
                {
                    hMAP = CMAP.Create(strMap, 1);
                    string strPaperSize = string.Format("{0},{1}", UceDefs.PAPER_UCE_XSIZE / 10.0, UceDefs.PAPER_UCE_YSIZE / 10.0);
                    // The view spans the grid extent plus a tenth of its range on each side, so X
                    // 1000 to 6000 becomes 500 to 6500. The right margin adds the legend width for
                    // the legend FillBaseView draws.
                    CMVU.Mapset(hMAP, "*Base", "*Data", dMinX - dXRange / 10,
                    dMaxX + dXRange / 10, dMinY - dYRange / 10, dMaxY + dYRange / 10,
                    strPaperSize, 0,
                    1, DUMMY_REAL, DUMMY_REAL,
                    UceDefs.MARGIN_UCE_LEFT / 10.0, (UceDefs.LEGEND_XSIZE + UceDefs.MARGIN_UCE_RIGHT) / 10.0,
                    UceDefs.MARGIN_UCE_BOTTOM / 10.0, UceDefs.MARGIN_UCE_TOP / 10.0, 0.0);

                    hIMG = GeoEngine.Core.GXNet.CIMG.CreateFile(5, strGrd, 0);
                    hIPJ = GeoEngine.Core.GXNet.CIPJ.Create();
                    hMVIEW = GeoEngine.Core.GXNet.CMVIEW.Create(hMAP, "Data", 2);
                    hIMG.GetIPJ(hIPJ);
                    hMVIEW.SetIPJ(hIPJ);
                }
                finally
                {
                    // The map handle is released here, before the map is loaded by name below.
                    if (hMAP != null) hMAP.Dispose();
                }

                // Load grid and map for continuing processing
                if (!string.IsNullOrEmpty(strGDB))
                {
                    // The repeat database is loaded only when a path was given; the map is always
                    // loaded.
                    CEDB.Load(strGDB);
                }
                CEMAP.Load(strMap);

                // Set xyrange
                CSYS.SetReal("XYRANGE", "MIN_X2", dMinX);
                // ucedatamap.gx reads the grid extent from the XYRANGE group, so these must be set
                // before it runs.
                CSYS.SetReal("XYRANGE", "MAX_X2", dMaxX);
                CSYS.SetReal("XYRANGE", "MIN_Y2", dMinY);
                CSYS.SetReal("XYRANGE", "MAX_Y2", dMaxY);
                // A return of 1 from the GX aborts the task.
                if (1 == CSYS.iRunGX("ucedatamap"))
                {
                    CSYS.Abort("Failure to plot data view framework.");
                }
            }
            finally
            {
                if (hIPJ != null) hIPJ.Dispose();
                if (hMVIEW != null) hMVIEW.Dispose();
                if (hIMG != null) hIMG.Dispose();
            }
        }

        /// <summary>
        /// Draws the base map with ucebasemap.gx under a fixed title and writes the legend list
        /// into the Base view, two columns per entry.
        /// </summary>
        private void FillBaseView(string strMap, CLST lstLegend)
        {
            CMAP hMAP = null;
            // CEMAP returns in argument map
            CEMAP map = null;
            CMVIEW hMVIEW = null;

            try
            {
                // Load map
                map = CEMAP.Load(strMap);
                // The title is passed to ucebasemap.gx through its ini group before it runs.
                CSYS.SetString("UCEMAP", "TITLE2TXT", "Process Repeatability");
                // Any nonzero return aborts here, while the check after ucedatamap.gx aborts only
                // on 1.
                if (0 != CSYS.iRunGX("ucebasemap"))
                {
                    CSYS.Abort("Failure to plot basemap from \"ucebasemap.gx\".");
                }

                // The map is taken again from the current map after the GX has run.
                map = CEMAP.Current();
                hMAP = map.Lock();

                //Base view 
                hMVIEW = CMVIEW.Create(hMAP, "Base", 2);

                // CALCULATE LOCATION AND SIZE OF LEGENDS AND DRAW THE LEGENDS

                //LEGEND X Position

                double dX = (UceDefs.LEGEND_X1 + 29 * UceDefs.LEGEND_X0) / 30;
                //LEGEND Y Position. This also depends on (LEGENDRPTOFFSET). see composemap.gx for details

                double dY = UceDefs.LEGEND_Y0 + UceDefs.PAPER_UCE_YSIZE * UceDefs.LEGENDRPTOFFSET;

                // For right aligned @ tsetting extra
                double dExtraOffset = 5;
                // Line space
                double dLineSpace = 4;

                // ----- UPPER half LEGEND ----- 
                // Draw a legend block
                hMVIEW.StartGroup("LegendBlock", 1);

                // The legend X position is one thirtieth of the way from LEGEND_X0 to LEGEND_X1.
                hMVIEW.TextColor(CMVIEW.iColor("R0G0B0"));
                hMVIEW.TextSize(1.5);
                hMVIEW.TextFont("", 0, 4, 0);


                //Write legend lines.
                string strLeg0 = string.Empty;
                string strLeg1 = string.Empty;
                // Each entry is drawn at dY minus i line spaces, and each heading lowers dY by one
                // more line. From a start Y0 with spacing 4: heading at Y0, entries 0 to 3 at Y0-4
                // to Y0-16, the outlier key at Y0-20, the second heading at Y0-24, entries 4 and 5
                // at Y0-28 and Y0-32.
                for (int i = 0; i < lstLegend.iSize(); i++)
                {
                    lstLegend.GtItem(0, i, ref strLeg0);
                    lstLegend.GtItem(1, i, ref strLeg1);

                    // Translent line
                    if (i == 0)
                    {
                        hMVIEW.TextRef(6);
                        hMVIEW.Text("Original grid statistics:", dX, dY);
                        dY -= dLineSpace;
                    }
                    if (i == 4)
                    {
                        hMVIEW.TextRef(6);
                        hMVIEW.Text("X - Outlier", dX, dY - i * dLineSpace);
                        dY -= dLineSpace;

                        hMVIEW.TextRef(6);
                        hMVIEW.Text("Outlier statistics:", dX, dY - i * dLineSpace);
                        dY -= dLineSpace;
                    }

                    hMVIEW.TextRef(6);
                    // Names are drawn 5 units right of the legend X with reference 6, values 45
                    // units right with reference 8.
                    hMVIEW.Text(strLeg0, dX + dExtraOffset, dY - i * dLineSpace);
                    hMVIEW.TextRef(8);
                    hMVIEW.Text(strLeg1, dX + 45, dY - i * dLineSpace);
                }
            }
            finally
            {
                // The map is unlocked only when the lock was taken.
                if (hMAP != null)
                {
                    map.UnLock();
                }
                if (hMVIEW != null) hMVIEW.Dispose();
            }
        }

        /// <summary>
        /// Draws into the Data view the original grid at half transparency, the repeat grid
        /// coloured like it, the selected repeat lines when a database path is given, and the
        /// outliers sized by their absolute difference.
        /// </summary>
        private void FillDataView(string strMap, string strOrgGrid, string strRepGrid, string strRepGDB,
            CVV hXVV, CVV hYVV, CVV hZVV)
        {
            CMAP hMAP = null;
            // CEMAP returns in argument map
            CEMAP map = null;

            CMVIEW hMVIEW = null;
            CAGG hAGG = null;
            CEDB hEDB = null;
            CDB hDB = null;
            CVV hChanVV = null;
            CVV hChanVV2 = null;
            CST hST = null;
            CITR hITR = null;

            try
            {
                // The map stays locked until the finally, and the groups below are drawn in order
                // on the Data view.
                map = CEMAP.Load(strMap);
                hMAP = map.Lock();
                hMVIEW = CMVIEW.Create(hMAP, "Data", 2);
                hMVIEW.GroupClipMode(1);

                // Text and symbol sizes below are multiplied by this scale so they keep a fixed
                // size on paper.
                double dScaleMM = hMVIEW.rScaleMM();

                // create color image of grid
                hAGG = CAGG.Create();
                hITR = CITR.Create();
                hAGG.LayerIMG(strOrgGrid, 0, string.Empty, DUMMY_REAL);

                // The colour table made for the original grid is saved so that the repeat grid
                // layer can reuse it below.
                hAGG.GetLayerITR(0, hITR);
                string strOrgAggName = string.Empty;
                hMVIEW.IGenNewGroupName(string.Format("AGG_{0}", "original"), ref strOrgAggName);
                hMVIEW.Aggregate(hAGG, strOrgAggName);
                hMVIEW.SetGroupTransparency(strOrgAggName, 0.5);

                // Applying the same colour table gives both grids one colour scale, so equal
                // values show the same colour.
                hAGG = CAGG.Create();
                // Add layers
                hAGG.LayerIMG(strRepGrid, 0, string.Empty, DUMMY_REAL);
                // Set layer to match ITR
                hAGG.SetLayerITR(0, hITR);

                string strRepAggName = string.Empty;
                hMVIEW.IGenNewGroupName(string.Format("AGG_{0}", "repeat"), ref strRepAggName);
                hMVIEW.Aggregate(hAGG, strRepAggName);

                // Lines are drawn whenever a database path was read, including in grid mode.
                if (!string.IsNullOrEmpty(strRepGDB))
                {
                    #region Plot selected lines
                    hMVIEW.StartGroup("RepeatLines", 1);

                    hMVIEW.LineColor(33554432);
                    hMVIEW.TextColor(33554432);
                    hMVIEW.TextSize(1.8 * dScaleMM);

                    // Get sup controls status
                    int iSelect = SelectLines(strRepGDB);
                    // The selection is set by SelectLines before the database is locked here, and
                    // restored after the lock is released.
                    hEDB = CEDB.Load(strRepGDB);
                    hDB = hEDB.Lock();
                    try
                    {
                        int iXPos = hDB.GetXYZChanSymb(0);
                        int iYPos = hDB.GetXYZChanSymb(1);
                        // A database without both X and Y channels stops the task.
                        if (iXPos == -1 || iYPos == -1)
                        {
                            CSYS.Abort("No X or Y channel in the repeat line GDB.");
                        }

                        hDB.LockSymb(iXPos, 0, -1);
                        hDB.LockSymb(iYPos, 0, -1);

                        hChanVV = CVV.Create(1, 0);
                        hChanVV2 = CVV.Create(1, 0);

                        // Only the lines selected by SelectLines are visited, from the first
                        // selected line until an invalid line number is returned.
                        for (int iLine = hDB.FirstSelLine(); hDB.iIsLineValid(iLine) == 1; iLine = hDB.NextSelLine(iLine))
                        {
                            hDB.GetChanVV(iLine, iXPos, hChanVV);
                            hDB.GetChanVV(iLine, iYPos, hChanVV2);

                            // Get line name
                            string strLine = "";
                            hDB.ILineLabel(iLine, ref strLine, 7);

                            // Plot line
                            hMVIEW.ChangeLineMessage(strLine);
                            CMVU.PathPlotEx(hMVIEW, hChanVV, hChanVV2, strLine,
                                1, -1, 67.5,
                                1, 2 * dScaleMM, 0.0, 5.0);

                        }
                    }
                    finally
                    {
                        // Symbols and the database are unlocked only when the lock was taken, even
                        // if a line fails to plot.
                        if (hDB != null)
                        {
                            hDB.UnLockAllSymb();
                            hEDB.UnLock();
                        }
                    }

                    // Restore sup controls status
                    RestoreLines(strRepGDB, iSelect);
                    #endregion
                }

                #region Plot outlier

                // Outlier symbols sized by the absolute difference
                hMVIEW.StartGroup("Outliers", 1);

                // The caller's hZVV is overwritten twice, first with absolute differences and then
                // with symbol sizes, so its differences are gone after this call.
                hMVIEW.SymbNumber(3);
                hMVIEW.SymbColor(33554432);
                int i = 0;
                for (i = 0; i < hZVV.iLength(); i++)
                {
                    hZVV.SetReal(i, Math.Abs(hZVV.rGetReal(i)));
                }

                // Get Z stat.
                hST = CST.Create();
                CVV.Statistics(hST, hZVV);
                // The minimum and maximum of the absolute differences bound the size scale applied
                // below.
                double Z_MIN = hST.rGetInfo(3);
                double Z_MAX = hST.rGetInfo(4);
                double MIN_SIZE = 0.3;
                double MAX_SIZE = 0.8;
                for (i = 0; i < hZVV.iLength(); i++)
                {
                    // Sizes scale linearly from 0.3 to 0.8 mm; with a range of 2 to 10, a
                    // difference of 6 gives 0.55 mm times the map scale. With no range (one
                    // outlier, or all of one size) each symbol takes the smallest size.
                    hZVV.SetReal(i, ((Z_MAX > Z_MIN ? (hZVV.rGetReal(i) - Z_MIN) / (Z_MAX - Z_MIN) : 0.0) * (MAX_SIZE - MIN_SIZE) + MIN_SIZE) * dScaleMM);
                }
                hMVIEW.SizeSymbols(hXVV, hYVV, hZVV);
                #endregion
            }
            finally
            {
                if (hMAP != null)
                {
                    map.UnLock();
                }
                if (hMVIEW != null) hMVIEW.Dispose();
                if (hAGG != null) hAGG.Dispose();

                if (hChanVV != null) hChanVV.Dispose();
                if (hChanVV2 != null) hChanVV2.Dispose();
                if (hST != null) hST.Dispose();
                if (hITR != null) hITR.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Writes the inputs, parameters and legend statistics to a QC report. Labels and values
        /// come from the dialog controls, so in batch mode it depends on Run having refreshed them.
        /// </summary>
        private void AddToReport(ReportTypeEnum rte, CLST lstLegend)
        {
            // When QCREPORT in the UCESETUP group is 0, no report is written.
            int iReport = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (iReport == 0)
            {
                return;
            }

            CWA hWA = null;

            try
            {
                //Create/Open this GX's report
                uceutils.QCReportOpen(rte, ref hWA);

                //Write report's header
                uceutils.QCReportHeader(hWA, m_dStartTime, m_dElapsedTime, "Data Preparation");

                //Write generic information about this GX
                uceutils.QCReportGXInfo(hWA, "QC QA Tools/Process Repeatability", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceprocrepeatability;Run)", 1);

                // Write the input files, parameters and map into the report.
                uceutils.QCReportContent(hWA, m_lblOriginalGrid.Text, m_fedOriginalGrid.strFilePath(), 2);
                // Only the input files actually used are reported: the repeat grid in grid mode,
                // and the database, line choice and channel when the database file exists.
                if (m_rbnUseGrid.Checked == true)
                {
                    uceutils.QCReportContent(hWA, m_lblRepeatGrid.Text, m_fedRepeatGrid.strFilePath(), 2);
                }
                if (File.Exists(m_fedRepeatGDB.strFilePath()))
                {
                    uceutils.QCReportContent(hWA, m_lblRepeatGDB.Text, m_fedRepeatGDB.strFilePath(), 2);
                    uceutils.QCReportContent(hWA, m_lblLines.Text, m_cmbLines.strGetName(), 2);
                    // The channel is reported only in database mode, where the combo box is
                    // enabled.
                    if (m_cmbChan.Enabled == true)
                    {
                        uceutils.QCReportContent(hWA, m_lblChan.Text, m_cmbChan.strGetName(), 2);
                    }
                }
                uceutils.QCReportContent(hWA, m_lblAmplitudeTol.Text, m_txtAmplitudeTol.dGetValue().ToString(), 2);
                uceutils.QCReportContent(hWA, m_lblPercentTol.Text, m_txtPercentTol.dGetValue().ToString(), 2);
                uceutils.QCReportContent(hWA, m_lblBoundary.Text, m_txtBoundary.dGetValue().ToString(), 2);
                uceutils.QCReportContent(hWA, m_lblMap.Text, m_fedMap.strFilePath(), 2);

                hWA.NewLine();

                string strLeg0 = string.Empty;
                string strLeg1 = string.Empty;
                // The headings are placed by the same index rule FillBaseView uses: before entry 0
                // and before entry 4.
                for (int i = 0; i < lstLegend.iSize(); i++)
                {
                    lstLegend.GtItem(0, i, ref strLeg0);
                    lstLegend.GtItem(1, i, ref strLeg1);

                    if (i == 0)
                    {
                        uceutils.QCReportContent(hWA, "Base statistics:", 2);
                    }

                    if (i == 4)
                    {
                        uceutils.QCReportContent(hWA, "Outlier statistics:", 2);
                    }
                    uceutils.QCReportContent(hWA, strLeg0, strLeg1, 3);
                }
            }
            finally
            {
                //Close the report
                uceutils.QCReportClose(hWA);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the dialog and binds its controls to the ini group. The bound parameters are the
        /// three tolerances and the six strings; the radio choice is not among them, which is why
        /// SetExtraToINI writes it. Both radio buttons share one handler, both tolerances share one
        /// text handler, and the percent tolerance is limited to 0 through 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            RealParameter realParameter1 = new RealParameter();
            RealParameter realParameter2 = new RealParameter();
            RealParameter realParameter3 = new RealParameter();
            StringParameter stringParameter1 = new StringParameter();
            StringParameter stringParameter2 = new StringParameter();
            StringParameter stringParameter3 = new StringParameter();
            StringParameter stringParameter4 = new StringParameter();
            StringParameter stringParameter5 = new StringParameter();
            StringParameter stringParameter6 = new StringParameter();
            this.m_panelButtons = new PanelControl();
            this.m_btnOK = new ButtonControl();
            this.m_btnCancel = new ButtonControl();
            this.m_grbInputFiles = new GroupBoxControl();
            this.m_lblChan = new LabelControl();
            this.m_cmbChan = new ComboBoxControl();
            this.m_rbnUseGDB = new System.Windows.Forms.RadioButton();
            this.m_rbnUseGrid = new System.Windows.Forms.RadioButton();
            this.m_lblLines = new LabelControl();
            this.m_cmbLines = new ComboBoxControl();
            this.m_lblRepeatGDB = new LabelControl();
            this.m_fedRepeatGDB = new FileEditControl();
            this.m_lblRepeatGrid = new LabelControl();
            this.m_fedRepeatGrid = new FileEditControl();
            this.m_fedOriginalGrid = new FileEditControl();
            this.m_lblOriginalGrid = new LabelControl();
            this.m_grbParameters = new GroupBoxControl();
            this.m_lblBoundary = new LabelControl();
            this.m_txtBoundary = new EditRealControl();
            this.m_lblPercentTol = new LabelControl();
            this.m_txtPercentTol = new EditRealControl();
            this.m_lblAmplitudeTol = new LabelControl();
            this.m_txtAmplitudeTol = new EditRealControl();
            this.m_grbOutputFile = new GroupBoxControl();
            this.m_lblMap = new LabelControl();
            this.m_fedMap = new FileEditControl();
            this.ini = new INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.m_grbInputFiles.SuspendLayout();
            this.m_grbParameters.SuspendLayout();
            this.m_grbOutputFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 398);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(362, 47);
            this.m_panelButtons.TabIndex = 3;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(188, 12);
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
            this.m_btnCancel.Location = new System.Drawing.Point(267, 12);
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
            // m_grbInputFiles
            // 
            this.m_grbInputFiles.Controls.Add(this.m_lblChan);
            this.m_grbInputFiles.Controls.Add(this.m_cmbChan);
            this.m_grbInputFiles.Controls.Add(this.m_rbnUseGDB);
            this.m_grbInputFiles.Controls.Add(this.m_rbnUseGrid);
            this.m_grbInputFiles.Controls.Add(this.m_lblLines);
            this.m_grbInputFiles.Controls.Add(this.m_lblRepeatGDB);
            this.m_grbInputFiles.Controls.Add(this.m_lblRepeatGrid);
            this.m_grbInputFiles.Controls.Add(this.m_cmbLines);
            this.m_grbInputFiles.Controls.Add(this.m_fedRepeatGDB);
            this.m_grbInputFiles.Controls.Add(this.m_fedRepeatGrid);
            this.m_grbInputFiles.Controls.Add(this.m_fedOriginalGrid);
            this.m_grbInputFiles.Controls.Add(this.m_lblOriginalGrid);
            this.m_grbInputFiles.Location = new System.Drawing.Point(17, 15);
            this.m_grbInputFiles.Name = "m_grbInputFiles";
            this.m_grbInputFiles.Size = new System.Drawing.Size(328, 203);
            this.m_grbInputFiles.TabIndex = 0;
            this.m_grbInputFiles.TabStop = false;
            this.m_grbInputFiles.Text = "Input Files";
            // 
            // m_lblChan
            // 
            this.m_lblChan.BuddyControl = this.m_cmbChan;
            this.m_lblChan.Location = new System.Drawing.Point(30, 172);
            this.m_lblChan.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblChan.Name = "m_lblChan";
            this.m_lblChan.Size = new System.Drawing.Size(84, 13);
            this.m_lblChan.TabIndex = 22;
            this.m_lblChan.Text = "Channel to grid:";
            // 
            // m_cmbChan
            // 
            this.m_cmbChan.DataSource = null;
            this.m_cmbChan.DefaultValue = "";
            this.m_cmbChan.ErrorProviderBuddy = null;
            this.m_cmbChan.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbChan.Force = true;
            this.m_cmbChan.Location = new System.Drawing.Point(138, 169);
            this.m_cmbChan.Name = "m_cmbChan";
            this.m_cmbChan.NameOrAlias = ListItemEnum.Name;
            this.m_cmbChan.Required = true;
            this.m_cmbChan.Size = new System.Drawing.Size(169, 21);
            this.m_cmbChan.TabIndex = 6;
            // 
            // m_rbnUseGDB
            // 
            this.m_rbnUseGDB.AutoSize = true;
            this.m_rbnUseGDB.Location = new System.Drawing.Point(6, 95);
            this.m_rbnUseGDB.Name = "m_rbnUseGDB";
            this.m_rbnUseGDB.Size = new System.Drawing.Size(101, 17);
            this.m_rbnUseGDB.TabIndex = 3;
            this.m_rbnUseGDB.TabStop = true;
            this.m_rbnUseGDB.Text = "Use repeat GDB";
            this.m_rbnUseGDB.UseVisualStyleBackColor = true;
            this.m_rbnUseGDB.CheckedChanged += new System.EventHandler(this.m_rbnRepeatSurvey_CheckedChanged);
            // 
            // m_rbnUseGrid
            // 
            this.m_rbnUseGrid.AutoSize = true;
            this.m_rbnUseGrid.Location = new System.Drawing.Point(6, 45);
            this.m_rbnUseGrid.Name = "m_rbnUseGrid";
            this.m_rbnUseGrid.Size = new System.Drawing.Size(99, 17);
            this.m_rbnUseGrid.TabIndex = 1;
            this.m_rbnUseGrid.TabStop = true;
            this.m_rbnUseGrid.Text = "Use repeat grid";
            this.m_rbnUseGrid.UseVisualStyleBackColor = true;
            this.m_rbnUseGrid.CheckedChanged += new System.EventHandler(this.m_rbnRepeatSurvey_CheckedChanged);
            // 
            // m_lblLines
            // 
            this.m_lblLines.BuddyControl = this.m_cmbLines;
            this.m_lblLines.Location = new System.Drawing.Point(30, 147);
            this.m_lblLines.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblLines.Name = "m_lblLines";
            this.m_lblLines.Size = new System.Drawing.Size(88, 13);
            this.m_lblLines.TabIndex = 10;
            this.m_lblLines.Text = "Lines to process:";
            // 
            // m_cmbLines
            // 
            this.m_cmbLines.DataSource = null;
            this.m_cmbLines.DefaultValue = "Selected lines";
            this.m_cmbLines.ErrorProviderBuddy = null;
            this.m_cmbLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbLines.Force = true;
            this.m_cmbLines.Location = new System.Drawing.Point(138, 144);
            this.m_cmbLines.Name = "m_cmbLines";
            this.m_cmbLines.NameOrAlias = ListItemEnum.Alias;
            this.m_cmbLines.Size = new System.Drawing.Size(169, 21);
            this.m_cmbLines.TabIndex = 5;
            // 
            // m_lblRepeatGDB
            // 
            this.m_lblRepeatGDB.BuddyControl = this.m_fedRepeatGDB;
            this.m_lblRepeatGDB.Location = new System.Drawing.Point(30, 122);
            this.m_lblRepeatGDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblRepeatGDB.Name = "m_lblRepeatGDB";
            this.m_lblRepeatGDB.Size = new System.Drawing.Size(94, 13);
            this.m_lblRepeatGDB.TabIndex = 8;
            this.m_lblRepeatGDB.Text = "Repeat path GDB:";
            // 
            // m_fedRepeatGDB
            // 
            this.m_fedRepeatGDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedRepeatGDB.ErrorProviderBuddy = null;
            this.m_fedRepeatGDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
                Ixritra.GX.Controls.Helpers.FileFilters.Database};
            this.m_fedRepeatGDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedRepeatGDB.Location = new System.Drawing.Point(138, 119);
            this.m_fedRepeatGDB.Name = "m_fedRepeatGDB";
            this.m_fedRepeatGDB.Size = new System.Drawing.Size(169, 21);
            this.m_fedRepeatGDB.TabIndex = 4;
            this.m_fedRepeatGDB.TextChanged += new System.EventHandler(this.m_fedRepeatGDB_TextChanged);
            // 
            // m_lblRepeatGrid
            // 
            this.m_lblRepeatGrid.BuddyControl = this.m_fedRepeatGrid;
            this.m_lblRepeatGrid.Location = new System.Drawing.Point(30, 72);
            this.m_lblRepeatGrid.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblRepeatGrid.Name = "m_lblRepeatGrid";
            this.m_lblRepeatGrid.Size = new System.Drawing.Size(103, 13);
            this.m_lblRepeatGrid.TabIndex = 6;
            this.m_lblRepeatGrid.Text = "Repeat survey grid:";
            // 
            // m_fedRepeatGrid
            // 
            this.m_fedRepeatGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedRepeatGrid.ErrorProviderBuddy = null;
            this.m_fedRepeatGrid.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
                Ixritra.GX.Controls.Helpers.FileFilters.Grid};
            this.m_fedRepeatGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedRepeatGrid.Location = new System.Drawing.Point(138, 69);
            this.m_fedRepeatGrid.Name = "m_fedRepeatGrid";
            this.m_fedRepeatGrid.Size = new System.Drawing.Size(169, 21);
            this.m_fedRepeatGrid.TabIndex = 2;
            // 
            // m_fedOriginalGrid
            // 
            this.m_fedOriginalGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedOriginalGrid.ErrorProviderBuddy = null;
            this.m_fedOriginalGrid.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
                Ixritra.GX.Controls.Helpers.FileFilters.Grid};
            this.m_fedOriginalGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedOriginalGrid.Location = new System.Drawing.Point(138, 19);
            this.m_fedOriginalGrid.Name = "m_fedOriginalGrid";
            this.m_fedOriginalGrid.Size = new System.Drawing.Size(169, 21);
            this.m_fedOriginalGrid.TabIndex = 0;
            // 
            // m_lblOriginalGrid
            // 
            this.m_lblOriginalGrid.BuddyControl = this.m_fedOriginalGrid;
            this.m_lblOriginalGrid.Location = new System.Drawing.Point(16, 22);
            this.m_lblOriginalGrid.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblOriginalGrid.Name = "m_lblOriginalGrid";
            this.m_lblOriginalGrid.Size = new System.Drawing.Size(104, 13);
            this.m_lblOriginalGrid.TabIndex = 0;
            this.m_lblOriginalGrid.Text = "Original survey grid:";
            // 
            // m_grbParameters
            // 
            this.m_grbParameters.Controls.Add(this.m_lblBoundary);
            this.m_grbParameters.Controls.Add(this.m_txtBoundary);
            this.m_grbParameters.Controls.Add(this.m_lblPercentTol);
            this.m_grbParameters.Controls.Add(this.m_lblAmplitudeTol);
            this.m_grbParameters.Controls.Add(this.m_txtPercentTol);
            this.m_grbParameters.Controls.Add(this.m_txtAmplitudeTol);
            this.m_grbParameters.Location = new System.Drawing.Point(17, 224);
            this.m_grbParameters.Name = "m_grbParameters";
            this.m_grbParameters.Size = new System.Drawing.Size(328, 103);
            this.m_grbParameters.TabIndex = 1;
            this.m_grbParameters.TabStop = false;
            this.m_grbParameters.Text = "Parameters";
            // 
            // m_lblBoundary
            // 
            this.m_lblBoundary.BuddyControl = this.m_txtBoundary;
            this.m_lblBoundary.Location = new System.Drawing.Point(16, 72);
            this.m_lblBoundary.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblBoundary.Name = "m_lblBoundary";
            this.m_lblBoundary.Size = new System.Drawing.Size(112, 13);
            this.m_lblBoundary.TabIndex = 14;
            this.m_lblBoundary.Text = "Small/large boundary:";
            // 
            // m_txtBoundary
            // 
            this.m_txtBoundary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtBoundary.ButtonImage = null;
            this.m_txtBoundary.DefaultValue = -1E+32D;
            this.m_txtBoundary.ErrorProviderBuddy = null;
            this.m_txtBoundary.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtBoundary.Location = new System.Drawing.Point(138, 69);
            this.m_txtBoundary.MaximumLength = 32767;
            this.m_txtBoundary.MaximumValue = -1E+32D;
            this.m_txtBoundary.MinimumValue = -1E+32D;
            this.m_txtBoundary.Name = "m_txtBoundary";
            this.m_txtBoundary.Size = new System.Drawing.Size(169, 21);
            this.m_txtBoundary.TabIndex = 2;
            this.m_txtBoundary.Units = "";
            this.m_txtBoundary.Leave += new System.EventHandler(this.m_txtBoundary_Leave);
            // 
            // m_lblPercentTol
            // 
            this.m_lblPercentTol.BuddyControl = this.m_txtPercentTol;
            this.m_lblPercentTol.Location = new System.Drawing.Point(16, 47);
            this.m_lblPercentTol.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblPercentTol.Name = "m_lblPercentTol";
            this.m_lblPercentTol.Size = new System.Drawing.Size(102, 13);
            this.m_lblPercentTol.TabIndex = 10;
            this.m_lblPercentTol.Text = "Percent tol. (large):";
            // 
            // m_txtPercentTol
            // 
            this.m_txtPercentTol.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtPercentTol.ButtonImage = null;
            this.m_txtPercentTol.DefaultValue = -1E+32D;
            this.m_txtPercentTol.ErrorProviderBuddy = null;
            this.m_txtPercentTol.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtPercentTol.Location = new System.Drawing.Point(138, 44);
            this.m_txtPercentTol.MaximumLength = 32767;
            this.m_txtPercentTol.MaximumValue = 100D;
            this.m_txtPercentTol.MinimumValue = 0D;
            this.m_txtPercentTol.Name = "m_txtPercentTol";
            this.m_txtPercentTol.Size = new System.Drawing.Size(169, 21);
            this.m_txtPercentTol.TabIndex = 1;
            this.m_txtPercentTol.Units = "";
            this.m_txtPercentTol.TextChanged += new System.EventHandler(this.m_txtTol_TextChanged);
            // 
            // m_lblAmplitudeTol
            // 
            this.m_lblAmplitudeTol.BuddyControl = this.m_txtAmplitudeTol;
            this.m_lblAmplitudeTol.Location = new System.Drawing.Point(16, 22);
            this.m_lblAmplitudeTol.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblAmplitudeTol.Name = "m_lblAmplitudeTol";
            this.m_lblAmplitudeTol.Size = new System.Drawing.Size(111, 13);
            this.m_lblAmplitudeTol.TabIndex = 8;
            this.m_lblAmplitudeTol.Text = "Amplitude tol. (small):";
            // 
            // m_txtAmplitudeTol
            // 
            this.m_txtAmplitudeTol.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtAmplitudeTol.ButtonImage = null;
            this.m_txtAmplitudeTol.DefaultValue = -1E+32D;
            this.m_txtAmplitudeTol.ErrorProviderBuddy = null;
            this.m_txtAmplitudeTol.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtAmplitudeTol.Location = new System.Drawing.Point(138, 19);
            this.m_txtAmplitudeTol.MaximumLength = 32767;
            this.m_txtAmplitudeTol.MaximumValue = -1E+32D;
            this.m_txtAmplitudeTol.MinimumValue = 0D;
            this.m_txtAmplitudeTol.Name = "m_txtAmplitudeTol";
            this.m_txtAmplitudeTol.Size = new System.Drawing.Size(169, 21);
            this.m_txtAmplitudeTol.TabIndex = 0;
            this.m_txtAmplitudeTol.Units = "";
            this.m_txtAmplitudeTol.TextChanged += new System.EventHandler(this.m_txtTol_TextChanged);
            // 
            // m_grbOutputFile
            // 
            this.m_grbOutputFile.Controls.Add(this.m_lblMap);
            this.m_grbOutputFile.Controls.Add(this.m_fedMap);
            this.m_grbOutputFile.Location = new System.Drawing.Point(17, 333);
            this.m_grbOutputFile.Name = "m_grbOutputFile";
            this.m_grbOutputFile.Size = new System.Drawing.Size(328, 53);
            this.m_grbOutputFile.TabIndex = 2;
            this.m_grbOutputFile.TabStop = false;
            this.m_grbOutputFile.Text = "Output File";
            // 
            // m_lblMap
            // 
            this.m_lblMap.BuddyControl = this.m_fedMap;
            this.m_lblMap.Location = new System.Drawing.Point(16, 22);
            this.m_lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblMap.Name = "m_lblMap";
            this.m_lblMap.Size = new System.Drawing.Size(60, 13);
            this.m_lblMap.TabIndex = 1;
            this.m_lblMap.Text = "Map name:";
            // 
            // m_fedMap
            // 
            this.m_fedMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedMap.ErrorProviderBuddy = null;
            this.m_fedMap.FileOpenSave = FileOpenSaveEnum.Save;
            this.m_fedMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
                Ixritra.GX.Controls.Helpers.FileFilters.Map};
            this.m_fedMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedMap.Location = new System.Drawing.Point(138, 19);
            this.m_fedMap.Name = "m_fedMap";
            this.m_fedMap.Size = new System.Drawing.Size(169, 21);
            this.m_fedMap.TabIndex = 0;
            // 
            // ini
            // 
            this.ini.GroupName = "UCEPROCREPEATABILTY";
            this.ini.GSColorParameters = new GSColorParameter[0];
            this.ini.IntParameters = new IntParameter[0];
            realParameter1.BuddyControl = this.m_txtBoundary;
            realParameter1.DefaultValue = -1E+32D;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "BOUNDARY";
            realParameter2.BuddyControl = this.m_txtPercentTol;
            realParameter2.DefaultValue = -1E+32D;
            realParameter2.HelpDescription = "(none)";
            realParameter2.Name = "PERCENTTOL";
            realParameter3.BuddyControl = this.m_txtAmplitudeTol;
            realParameter3.DefaultValue = -1E+32D;
            realParameter3.HelpDescription = "(none)";
            realParameter3.Name = "AMPLITUDETOL";
            this.ini.RealParameters = new RealParameter[] {
                realParameter1,
                realParameter2,
                realParameter3};
            stringParameter1.BuddyControl = this.m_cmbChan;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "CHAN";
            stringParameter2.BuddyControl = this.m_cmbLines;
            stringParameter2.DefaultValue = "S";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "LINES";
            stringParameter3.BuddyControl = this.m_fedRepeatGrid;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "REPEATGRID";
            stringParameter4.BuddyControl = this.m_fedOriginalGrid;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "ORIGINALGRID";
            stringParameter5.BuddyControl = this.m_fedMap;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "MAP";
            stringParameter6.BuddyControl = this.m_fedRepeatGDB;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "REPEATGDB";
            this.ini.StringParameters = new StringParameter[] {
                stringParameter1,
                stringParameter2,
                stringParameter3,
                stringParameter4,
                stringParameter5,
                stringParameter6};
            // 
            // uceprocrepeatability
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(362, 445);
            this.Controls.Add(this.m_grbOutputFile);
            this.Controls.Add(this.m_grbParameters);
            this.Controls.Add(this.m_grbInputFiles);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEPROCREPEATABILITY_RUN";
            this.Name = "uceprocrepeatability";
            this.Text = "Process Repeatability";
            this.Load += new System.EventHandler(this.uceprocrepeatability_Load);
            this.m_panelButtons.ResumeLayout(false);
            this.m_grbInputFiles.ResumeLayout(false);
            this.m_grbInputFiles.PerformLayout();
            this.m_grbParameters.ResumeLayout(false);
            this.m_grbParameters.PerformLayout();
            this.m_grbOutputFile.ResumeLayout(false);
            this.m_grbOutputFile.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
