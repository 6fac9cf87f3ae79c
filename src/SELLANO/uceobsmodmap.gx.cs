/*
 * Builds one map per target and per checked observed channel: each target comes from a group in a
 * target database, and each map shows grids made from a modelled subset database. Run shows the
 * dialog, or in batch mode reloads the controls from the INI, and then calls Execute. Execute
 * reads the target coordinates, IDs, subset indices and mask. For each target it selects line
 * "D<index>" in the modelled database, loads that line's X/Y into shared vectors and writes a grid
 * control file. For each channel it then loads the _final, _model and _residual vectors, creates
 * the map, draws the base view through another GX, and grids and places the images and a parameter
 * table in the data view. These steps hand state to each other through instance fields (target ID,
 * row, coordinates, subset vectors, projection, map path), so their order matters.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using System.ComponentModel.Design;
using System.IO;
using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;

namespace Ixritra.GX.CS.SELLANO
{
    #region Class declaration

    /// <summary>
    /// The class's work starts from Run, the method marked with CGXAttribute; the other members are
    /// helpers called from it or from control events.
    /// </summary>
    public class uceobsmodmap : Ixritra.GX.Controls.BaseForm
    {
        #region Constants

        /// <summary>
        /// Page size of each generated map in map units; CreateMapAndViews fits both the base and
        /// the data view to this rectangle.
        /// </summary>
        const double PAPER_UCE_XSIZE = 240.8;
        const double PAPER_UCE_YSIZE = 189.4;

        const double PAPER_UCE_XMIN = 0.0;
        const double PAPER_UCE_XMAX = PAPER_UCE_XSIZE;
        const double PAPER_UCE_YMIN = 0.0;
        const double PAPER_UCE_YMAX = PAPER_UCE_YSIZE;

        // All dimensions are in map units
        const double HEADER_YSIZE = 10.0;
        const double FOOTER_YSIZE = 10.0;
        const double LEGEND_XSIZE = 48.160000000000004;
        const double MAPGRDAREA_XSIZE = 228.76000000000002;
        const double MAPGRDAREA_YSIZE = PAPER_UCE_YSIZE - HEADER_YSIZE - FOOTER_YSIZE;
        /// <summary>
        /// The data area is split into two columns of this width (0–114.38 and 114.38–228.76, so
        /// MAPGRD_X2 equals MAPGRDAREA_XSIZE) and two rows of MAPGRD_YSIZE.
        /// </summary>
        const double MAPGRD_XSIZE = 114.38000000000001;
        const double MAPGRD_YSIZE = 84.7;
        const double MAPGRD_X0 = 0;
        const double MAPGRD_X1 = MAPGRD_X0 + MAPGRD_XSIZE;
        const double MAPGRD_X2 = MAPGRD_X1 + MAPGRD_XSIZE;
        const double MAPGRD_Y0 = 0;
        /// <summary>
        /// Row edges are Y1 = 10, Y2 = 94.7, Y3 = 179.4 and Y4 = 189.4, which equals the paper
        /// height. FillDataView uses Y2–Y3 for the final and model grids and Y1–Y2 for the residual
        /// grid and the table.
        /// </summary>
        const double MAPGRD_Y1 = MAPGRD_Y0 + HEADER_YSIZE;
        const double MAPGRD_Y2 = MAPGRD_Y1 + MAPGRD_YSIZE;
        const double MAPGRD_Y3 = MAPGRD_Y2 + MAPGRD_YSIZE;
        const double MAPGRD_Y4 = MAPGRD_Y3 + HEADER_YSIZE;

        /// <summary>
        /// These insets are applied inside each cell by CreateAndDisplayGrid and
        /// CreateAndDisplayTable. NAME_HEIGHT reserves a strip below a grid for its label. The
        /// colour bar width and gap only move the grid when a bar is drawn.
        /// </summary>
        const double MAPMARGIN_LEFT = 10;
        const double MAPMARGIN_RIGHT = 10;
        const double MAPMARGIN_BOTTOM = 10;
        const double MAPMARGIN_TOP = 10;
        const double CLRBAR_WIDTH = 20;
        const double CLRBAR_GAP = 5;
        const double NAME_HEIGHT = 10;

        #endregion

        #region Class Data - Instance

        /// <summary>
        /// Read from the UXANALYZE INI group and only printed in the base-view legend.
        /// </summary>
        double m_rWindowSize;
        /// <summary>
        /// Coordinates of the current target, checked against dummy before use and printed in both
        /// the legend and the parameter table.
        /// </summary>
        double m_rX0;
        double m_rY0;

        /// <summary>
        /// Row of the current target in the target group vectors; CreateAndDisplayTable reads
        /// modelled parameter values at this same row.
        /// </summary>
        int m_iCurrentIndex;
	    /// <summary>
	    /// Line selection of the modelled database, saved at the start of the map loop and restored
	    /// after it by LineSelection.
	    /// </summary>
	    int m_iLineSelection;
        /// <summary>
        /// Filled by the two CSYS.iGetTimer calls in Execute and passed to the QC report header.
        /// </summary>
        double m_rStartTime;
        double m_rElapsedTime;

        /// <summary>
        /// Channel lists built from the two databases. m_hModelledParamsLST keeps every target
        /// channel except X and Y, so the parameter list can be rebuilt after each filter.
        /// </summary>
        CLST m_hTargetChLST;
        CLST m_hModelledChLST;
        CLST m_hModelledParamsLST;

        /// <summary>
        /// Subset vectors for the current line. GetXYChannels replaces the X/Y vectors for each
        /// target, and GetDataChannels replaces the three data vectors for each channel; each
        /// reload disposes the previous handle first.
        /// </summary>
        CVV m_hSubsetXVV;
        CVV m_hSubsetYVV;
        CVV m_hSubsetFinalVV;
        CVV m_hSubsetModelVV;
        CVV m_hSubsetResidualVV;

        /// <summary>
        /// Projection taken from the subset X channel and passed to every gridding call together
        /// with the subset vectors.
        /// </summary>
        CIPJ m_hIPJ;
        #endregion

      
        /// <summary>
        /// Form values are copied out of the controls at the start of Execute; the helpers then
        /// read these fields for the rest of the run.
        /// </summary>
        private string m_sTargetGdb = string.Empty;
        private string m_sModelledGdb = string.Empty;
        private string m_sTargetIDCh = string.Empty;
        private string m_sTargetMaskCh = string.Empty;
        private string m_sTargetGroup = string.Empty;
        private string m_sInstrumentType = string.Empty;
        private string m_sColorTable = string.Empty;
        private string m_sColorMethod = string.Empty;
        /// <summary>
        /// The plural fields hold ';'-joined names as stored in the INI by SetModelToINI.
        /// m_sObservedChannel holds the channel being mapped in the current inner loop.
        /// </summary>
        private string m_sObservedChannels = string.Empty;
        private string m_sObservedChannel = string.Empty;
        private string m_sModelledParams = string.Empty;

        /// <summary>
        /// Current target ID as text: string IDs are read directly, numeric ones through ToString.
        /// The subset index names the line and group "D" plus that index in the modelled database.
        /// </summary>
        private string m_sTargetID = string.Empty;
        private string m_sIndex2SubsetGDB = string.Empty;

        private string m_sTargetName = string.Empty;
        private string m_sLocalPath = string.Empty;

        /// <summary>
        /// Full path of the map being built: the map folder joined with the prefix, channel and
        /// target ID, e.g. survey_Em1_17.map.
        /// </summary>
        private string m_sMap = string.Empty;
        /// <summary>
        /// Replaced in Execute by the modelled database file name cut at its first '.', so names
        /// built after that point do not use this initial value.
        /// </summary>
        private string m_sMapPrefix = "res_map_";
        /// <summary>
        /// Relative folder names; Execute puts the path from CSYS.IGetDirectory in front of them
        /// and creates the folders if they are missing.
        /// </summary>
        private string m_sMapDirectory = @"_wrk\maps";
        private string m_sGrdDirectory = @"_wrk\grds";
        /// <summary>
        /// Control file rewritten for each target by CreateConFile and passed to every gridding
        /// call. The File calls resolve this relative name against the working directory.
        /// </summary>
        private string m_sConFile = "_rangrid.con";
        /// <summary>
        /// Colour zones saved while drawing the final grid and loaded again for the residual grid
        /// of the same map.
        /// </summary>
        private string m_sTempZonFile = "_uceobsmodmap@@temp.zon";

        #region Constructor

        public uceobsmodmap() 
        {
            InitializeComponent(); 
        }
        public uceobsmodmap(int iGeo) : base (iGeo)  
        { 
            InitializeComponent(); 
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the library handles that fields keep across calls; handles used within one
            // call are released where they are created.
            if (m_hTargetChLST != null)
                m_hTargetChLST.Dispose();
            if (m_hModelledChLST != null)
                m_hModelledChLST.Dispose();
            if (m_hModelledParamsLST != null)
                m_hModelledParamsLST.Dispose();
            if (m_hSubsetXVV != null)
                m_hSubsetXVV.Dispose();
            if (m_hSubsetYVV != null)
                m_hSubsetYVV.Dispose();
            if (m_hSubsetFinalVV != null)
                m_hSubsetFinalVV.Dispose();
            if (m_hSubsetModelVV != null)
                m_hSubsetModelVV.Dispose();
            if (m_hSubsetResidualVV != null)
                m_hSubsetResidualVV.Dispose();
            if (m_hIPJ != null)
                m_hIPJ.Dispose();

            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Intialize dialog form.
        /// </summary>
        protected override void InitializeForm()
		{
			// Base initialisation runs first, then the fixed instrument and colour method lists
			// are filled. The database-dependent lists are filled by the TextChanged handlers when
			// the path controls change.
			base.InitializeForm();
            FillOtherLists();
        }

        /// <summary>
		/// Validate user input.
		/// </summary>
		/// <param name="strINIError">Error message (empty if no error).</param>
		/// <param name="bUseErrorProvider">true if ErrorProvider is to be used for null errors.</param>
		/// <returns>true if the validation succeeds.</returns>
		/// <remarks>
		/// If needed, also validate the parameter controls. Any parameter messages
		/// will overwrite error provider messages.
		/// </remarks>
		public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            // Every failing rule adds its own line to strINIError rather than stopping at the
            // first one. The checks below run only when the base validation passed.
            bool bResult = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bResult = false;

            if (bResult)
            {
                // ****** Observed channels at lest one selection
                string msg;

                // The checked channels drive the inner map loop in Execute, so an empty selection
                // would produce no maps.
                if (m_lsbObservedChannels.CheckedIndices.Count == 0)
                {
                    bResult = false;
                    msg = "At least one channel should be selected.";
                    strINIError += msg + "\n";
                    if (bUseErrorProvider)
                            ControlErrorProvider.SetError(m_lsbObservedChannels, msg);
                }

                // ****** Modelled parameters between 1 and 14 selections
                int iMaxParams = 14;

                // Zero checked parameters, or more than 14, fails; exactly 14 passes. The checked
                // names become the rows of the parameter table.
                if (m_lsbModelledParameters.CheckedIndices.Count == 0 || m_lsbModelledParameters.CheckedIndices.Count > iMaxParams)
                {
                    bResult = false;
                    msg = String.Format("Only between 1 and {0} parameters can be selected.", iMaxParams);
                    strINIError += msg + "\n";
                    if (bUseErrorProvider)
                        ControlErrorProvider.SetError(m_lsbModelledParameters, msg);
                }

            }

            return bResult;
	    }

        /// <summary>
        /// Handle the main process for the application.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            // Starts as OK so that batch mode, which never shows the dialog, goes on to Execute.
            DialogResult res = DialogResult.OK;
            try
            {
                InitializeForm();

                // When iInteractive is set to zero the application is running in batch mode.
			    // Under batch mode the dialog is provided with default input and save to template file.
                if (CSYS.iInteractive() != 0)
                {
                    res = ShowDialog();
                }
                else
                {
                    // In batch mode the controls are reloaded from the stored INI values, so
                    // Execute works from the saved settings.
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException e)
            {
                // An ApplicationException with an empty message cancels quietly; one with text
                // aborts and shows that text.
                if (e.Message.Length > 0)
                {
                    CSYS.Abort(e.Message);
                }
                else
                {
                    res = DialogResult.Cancel;
                }
            }
            catch (Exception e)
            {
                // Any other failure while showing the form aborts with the form name and the
                // exception message.
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + e.Message + ")");
            }

            // Execute runs only after an OK from the dialog, or in batch mode.
            if (res == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception e)
                {
                    // An exception from Execute with an empty message ends the run without an
                    // abort message.
                    if (e.Message.Length > 0)
                    {
                        CSYS.Abort(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Call main process for the current application.
        /// </summary>
        private void Execute()
        {
            // Validation is repeated here without the error provider because batch mode never
            // reaches the OK handler. On failure the errors are shown and the run is cancelled.
            string strINIError = string.Empty;
            if (!bValidateDialog(ref strINIError, false))
            {
                MessageBox.Show(strINIError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CSYS.Cancel();
            }

            // First timer call; the closing iGetTimer call after the map loop fills m_rElapsedTime
            // for the report.
            CSYS.iGetTimer(1, ref m_rStartTime, ref m_rElapsedTime);

            // Get values from form
            m_feTargetDatabase.GetFilePath(ref m_sTargetGdb);
            m_feModelledDatabase.GetFilePath(ref m_sModelledGdb);
            m_sTargetIDCh = m_cmbTargetIDChannel.SnapControl.Text;
            m_sTargetMaskCh = m_cmbMaskChannel.SnapControl.Text;
            m_sTargetGroup = m_cmbTargetGroup.SnapControl.Text;
            m_sInstrumentType = m_cmbInstrumentType.SnapControl.Text;
            m_feColorTable.GetFilePath(ref m_sColorTable);
            // The colour method combo works by alias, so this is the code string, e.g. "0" for
            // Default. Convert.ToInt32 parses it when each grid is layered.
            m_sColorMethod = m_cmbColorMethod.strGetValue();

            // The checked lists are read back from the INI, where the OK handler stored them. In
            // batch mode they are whatever the INI already holds.
            CSYS.GtString(this.ini.GroupName, "OBSERVEDCH", ref m_sObservedChannels);
            CSYS.GtString(this.ini.GroupName, "MODELLEDPARAMS", ref m_sModelledParams);
            m_rWindowSize = CSYS.rGetReal("UXANALYZE", "ANOMALYWINDOW1");

            // Handles are declared outside the try so that finally can release whatever was
            // created before a failure.
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;

            CVV hTargetXVV = null;
            CVV hTargetYVV = null;
            CVV hTargetIDVV = null;
            CVV hIndex2SubsetGDBVV = null;
            CVV hModelingCHVV = null;
            CVV hTargetMaskVV = null;
            
            try
            {
                // Saves the modelled database selection before SelectCurrentLine changes it for
                // each target.
                LineSelection(true);
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sTargetGdb);
                lhsDB = lhsEDB.Lock();

                // Get channels for target database
                int iTargetXCh = lhsDB.GetXYZChanSymb(0);
                int iTargetYCh = lhsDB.GetXYZChanSymb(1);
                // If either channel is missing (-1), the run stops before any data is read.
                if (iTargetXCh == -1 || iTargetYCh == -1)
                {
                    MessageBox.Show("The current X and/or Y channel was not found in the target database.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CSYS.Cancel();
                }

                // The ID and mask channels come from the dialog, while the subset index channel
                // name "Index2SubsetGDB" is fixed; all of them are read for the whole target
                // group.
                int iTargetIDCh = lhsDB.FindSymb(m_sTargetIDCh, (int)DB_SYMB_TYPE.CHAN);
                int iIndex2SubsetGDBCh = lhsDB.FindSymb("Index2SubsetGDB", (int)DB_SYMB_TYPE.CHAN);
                int iTargetMaskCh = lhsDB.FindSymb(m_sTargetMaskCh, (int)DB_SYMB_TYPE.CHAN);
                int iTargetGroupSymb = lhsDB.FindSymb(m_sTargetGroup, (int)DB_SYMB_TYPE.GROUP);

                lhsDB.LockSymb(iTargetXCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iTargetYCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iTargetIDCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iIndex2SubsetGDBCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iTargetMaskCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iTargetGroupSymb, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);

                // The optional "ModelingChannels" channel turns on per-target filtering of
                // observed channels. When it is absent, every checked channel is mapped for every
                // target.
                bool bFilter = false;
                int iModelingCHChannel = lhsDB.FindSymb("ModelingChannels", (int)DB_SYMB_TYPE.CHAN);
                if (iModelingCHChannel != -1)
                {
                    lhsDB.LockSymb(iModelingCHChannel, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                    // Created with the channel's own type so the map loop can read each target's
                    // value with IGetString.
                    hModelingCHVV = CVV.Create(lhsDB.iGetChanType(iModelingCHChannel), 0);
                    lhsDB.GetChanVV(iTargetGroupSymb, iModelingCHChannel, hModelingCHVV);
                    bFilter = true;
                }

                hTargetXVV = CVV.Create(1, 0);
                hTargetYVV = CVV.Create(1, 0);

                // NOTE: In some cases the Target ID channel is type char. Fill vector for TargetID in original type
                int iTargetIDType = lhsDB.iGetChanType(iTargetIDCh);
                // A negative channel type marks a string channel, which keeps its type so IDs are
                // not converted; numeric channels use a type 1 vector that is read as reals.
                if (iTargetIDType < 0)
                {
                    hTargetIDVV = CVV.Create(iTargetIDType, 0);
                }
                else
                {
                    hTargetIDVV = CVV.Create(1, 0);
                }

                // NOTE: In some cases the Index2SubsetGDB channel is type char. Fill vector for Index2SubsetGDB in original type
                int iIndex2SubsetGDBType = lhsDB.iGetChanType(iIndex2SubsetGDBCh);
                // Same typing rule as the ID vector. The value is always read back as a string to
                // build the "D<index>" name.
                if (iIndex2SubsetGDBType < 0)
                {
                    hIndex2SubsetGDBVV = CVV.Create(iIndex2SubsetGDBType, 0);
                }
                else
                {
                    hIndex2SubsetGDBVV = CVV.Create(1, 0);
                }

                // NOTE: In some cases the Target mask channel is type string. Fill vector for Target mask in original type
                int iTargetMaskType = lhsDB.iGetChanType(iTargetMaskCh);
                // Same typing rule. The mask is still tested with rGetReal below, whatever its
                // type.
                if (iTargetMaskType < 0)
                {
                    hTargetMaskVV = CVV.Create(iTargetMaskType, 0);
                }
                else
                {
                    hTargetMaskVV = CVV.Create(1, 0);
                }

                // All five vectors come from the same group, so index i refers to the same target
                // in each of them.
                lhsDB.GetChanVV(iTargetGroupSymb, iTargetXCh, hTargetXVV);
                lhsDB.GetChanVV(iTargetGroupSymb, iTargetYCh, hTargetYVV);
                lhsDB.GetChanVV(iTargetGroupSymb, iTargetIDCh, hTargetIDVV);
                lhsDB.GetChanVV(iTargetGroupSymb, iIndex2SubsetGDBCh, hIndex2SubsetGDBVV);
                lhsDB.GetChanVV(iTargetGroupSymb, iTargetMaskCh, hTargetMaskVV);

                // Mask targets that meet the below criteria
                for (int i = 0; i < hTargetIDVV.iLength(); i++)
                {
                    // A mask of 0 or dummy turns that target's ID into dummy. For numeric IDs the
                    // dummy check in the map loop then skips it: IDs 5, 6, 7 with masks 1, 0,
                    // dummy leave only target 5 to be mapped.
                    if (hTargetMaskVV.rGetReal(i) == 0 || hTargetMaskVV.rGetReal(i) == CSYS.rDUMMY)
                    {
                        hTargetIDVV.SetReal(i, CSYS.rDUMMY);
                    }
                }

                // The target database is released here; CreateAndDisplayTable locks it again for
                // each map. Setting lhsDB to null keeps finally from unlocking it a second time.
                lhsDB.UnLockAllSymb();
                lhsEDB.UnLock();
                lhsDB = null;

                // Get local path and create out-dir if needed
                CSYS.IGetDirectory(0, ref m_sLocalPath);

                // Output folders sit under the local directory and are created when missing. Each
                // grid is written as a file in the grids folder.
                m_sMapDirectory = m_sLocalPath + m_sMapDirectory;
                if (!Directory.Exists(m_sMapDirectory))
                {
                    Directory.CreateDirectory(m_sMapDirectory);
                }

                m_sGrdDirectory = m_sLocalPath + m_sGrdDirectory;
                if (!Directory.Exists(m_sGrdDirectory))
                {
                    Directory.CreateDirectory(m_sGrdDirectory);
                }

                // Maps and grids are named after the modelled database file cut at its first '.',
                // e.g. "survey.gdb" gives "survey".
                m_sMapPrefix = Path.GetFileName(m_sModelledGdb).Split('.')[0];

                // Problems with single targets are collected here as <msg> lines rather than
                // stopping the run, and are written to a log at the end.
                StringBuilder sbErrors = new StringBuilder();

                // Create a map for each target ID (target at line-pt)
                CSYS.Progress(1);
                CSYS.ProgName("Creating target maps...", 1);
                // iArrayLength is read once and used as the progress total below.
                for (int iArrayLength = hTargetIDVV.iLength(), i = 0; i < iArrayLength; i++)
                {
                    // A user stop ends the target loop but still runs the log, selection restore
                    // and report steps that follow it.
                    if (CSYS.iCheckStop() == 1)
                        break;

                    // Get target ID and pass it to the gx
                    if (iTargetIDType < 0)
                    {
                        // String IDs that are blank or "*" are skipped without a log entry.
                        hTargetIDVV.IGetString(i, ref m_sTargetID);
                        if (m_sTargetID.Trim() == String.Empty)
                        {
                            // TargetID can't be empty string
                            continue;
                        }
                        else if (m_sTargetID.Trim() == "*")
                        {
                            // TargetID can't be a '*' -- channel values will be lost on display
                            continue;
                        }
                    }
                    else
                    {
                        double rTargetID = hTargetIDVV.rGetReal(i);
                        // Dummy numeric IDs, including those masked out above, are skipped without
                        // a log entry.
                        if (rTargetID == CSYS.rDUMMY)
                        {
                            // TargetID can't be dummy/empty
                            continue;
                        }
                        m_sTargetID = rTargetID.ToString();
                    }
                    // Kept for CreateAndDisplayTable, which reads parameter values at this row.
                    m_iCurrentIndex = i;

                    // ****** Get target group variables

                    // Retrieve X & Y of a single target in target group
                    hIndex2SubsetGDBVV.IGetString(i, ref m_sIndex2SubsetGDB);
                    // A target with a dummy X or Y is logged and skipped before any subset data is
                    // loaded.
                    m_rX0 = hTargetXVV.rGetReal(i);
                    m_rY0 = hTargetYVV.rGetReal(i);
                    if (m_rX0 == CSYS.rDUMMY || m_rY0 == CSYS.rDUMMY)
                    {
                        string sMessage = String.Format("<msg target_id=\"{0}\">Target coordinates (location) are not valid!</msg>", m_sTargetID);
                        sbErrors.AppendLine(sMessage);
                        continue;
                    }

                    // ****** Reset line selection and channels

                    SelectCurrentLine();           
                    // Order matters: the line selection and the subset X/Y of line "D<index>" are
                    // loaded first. CreateConFile then takes its grid extent from those X/Y
                    // vectors, and all channel maps of this target share it.
                    GetXYChannels();

                    // ****** Write out grid contrainer file. All maps use the same

                    CreateConFile();

                    // ****** Loop observed channels to added to maps

                    for (int j = 0; j < m_lsbObservedChannels.CheckedItems.Count; j++)
                    {
                        // Loops over the items checked in the dialog, not over the INI string that
                        // the report lists.
                        m_sObservedChannel = m_lsbObservedChannels.CheckedItems[j].ToString();

                        // NOTE: The ModelingChannel values must be present and 
                        // contain the observed channel to create maps
                        if (bFilter)
                        {
                            // This target's ModelingChannels text must contain the observed
                            // channel name, compared case-insensitively; otherwise the channel
                            // gets no map for this target.
                            string sModelingChannel = string.Empty;
                            hModelingCHVV.IGetString(i, ref sModelingChannel);
                            if (sModelingChannel.IndexOf(m_sObservedChannel, System.StringComparison.CurrentCultureIgnoreCase) == -1)
                            {
                                continue;
                            }
                        }

                        m_sMap = String.Format("{0}\\{1}_{2}_{3}.map", m_sMapDirectory, m_sMapPrefix, m_sObservedChannel, m_sTargetID);
                        // Any loaded or existing map with the same name is unloaded and deleted,
                        // so each map is built from scratch.
                        CEMAP.UnLoad(m_sMap);
                        if (CSYS.iFileExist(m_sMap) == 1)
                        {
                            CSYS.iDeleteFile(m_sMap);
                        }

                        CSYS.ProgName(String.Format("Processing map - Target ID: {0}, Channel: {1}", m_sTargetID, m_sObservedChannel), 0);
                        // Progress counts map slots across all targets. With 3 checked channels
                        // and 10 targets, target i = 2 and channel j = 1 report 7 of 30.
                        CSYS.ProgUpdateL(i * m_lsbObservedChannels.CheckedItems.Count + j, iArrayLength * m_lsbObservedChannels.CheckedItems.Count);

                        // CREATE THE MAP 

                        GetDataChannels();

                        // If there is no point with final, model and residual values
                        // then go to the next map
                        int iAvailableValues = 0;
                        // A map is made only when at least one point has final, model and residual
                        // all non-dummy. Otherwise a message is logged and the channel is skipped.
                        for(int z = 0; z < m_hSubsetFinalVV.iLength(); z++)
                        {
                           if (m_hSubsetFinalVV.rGetReal(z) != CSYS.rDUMMY &&
                               m_hSubsetModelVV.rGetReal(z) != CSYS.rDUMMY &&
                               m_hSubsetResidualVV.rGetReal(z) != CSYS.rDUMMY)
                            {
                                iAvailableValues++;
                            }
                        }
                        if (iAvailableValues < 1)
                        {
                            string sMessage = String.Format("<msg target_id=\"{0}\" observed_channel=\"{1}\">Enough points not available.</msg>", m_sTargetID, m_sObservedChannel);
                            sbErrors.AppendLine(sMessage);
                            continue;
                        }

                        // Create map, views and grids
                        CreateMapAndViews();
                        // Map creation, base drawing and data drawing must run in this order,
                        // because the last two reopen the file that CreateMapAndViews wrote.
                        FillBaseView();
                        FillDataView();

                        // Display if required
                        if (m_chbDisplayAllMaps.Checked)
                        {
                            // FillDataView unloads the map when it is done, so the map is loaded
                            // again here only when all maps are to be displayed.
                            CEMAP.Load(m_sMap);
                        }

                        CSYS.ClearLineageSources();
                    }
                }

                CSYS.Progress(0);

                // The log uceobsmodmap.log in the local directory is written only when some target
                // or channel was skipped with a message.
                if (sbErrors.Length > 0)
                    System.IO.File.WriteAllText(m_sLocalPath + "uceobsmodmap.log", sbErrors.ToString());

                // Restore line selection and elapsed time
                LineSelection(false);
                CSYS.iGetTimer(0, ref m_rStartTime, ref m_rElapsedTime);
                AddToReport();
            }
            finally
            {
                // lhsDB is still set only when a failure came before the database was released
                // above, so this unlock covers the error path.
                if (lhsDB != null)
                {
                    lhsDB.UnLockAllSymb();
                    lhsEDB.UnLock();
                }

                if (hTargetXVV != null)
                    hTargetXVV.Dispose();
                if (hTargetYVV != null)
                    hTargetYVV.Dispose();
                if (hTargetIDVV != null)
                    hTargetIDVV.Dispose();
                if (hIndex2SubsetGDBVV != null)
                    hIndex2SubsetGDBVV.Dispose();
                if (hTargetMaskVV != null)
                    hTargetMaskVV.Dispose();
                if (hModelingCHVV != null)
                    hModelingCHVV.Dispose();
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate dialogs
                if (!bValidateDialog())
                {
                    // Setting None cancels the close that the button's OK DialogResult would
                    // cause, so the dialog stays open for corrections.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Sync
                ini.SyncDiskToMatchCurrentControls();

                // The checked-list selections are not bound INI parameters, so they are written
                // separately after the bound controls are synced.
                SetModelToINI();
            }
            catch (Exception exc)
            {
                if (exc.Message.Length > 0)
                {
                    MessageBox.Show(exc.Message);
                }
                // On failure the message is shown, the library error state is cleared and the
                // dialog stays open.
                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }     
        }

        #region Utility functions

        /// <summary>
        /// Writes the checked items of both list boxes to the INI as ';'-joined text. Checked Em1
        /// and Em3 give "Em1;Em3", and an empty selection stores an empty string; Execute and the
        /// fill methods read these keys back.
        /// </summary>
        private void SetModelToINI()
        {
            string sTemp = string.Empty;
            for (int i = 0; i < this.m_lsbObservedChannels.CheckedIndices.Count; i++)
            {
                if (i == 0)
                {
                    sTemp += m_lsbObservedChannels.CheckedItems[i];
                }
                else
                {
                    sTemp += ";" + m_lsbObservedChannels.CheckedItems[i];
                }
            }
            CSYS.SetString(this.ini.GroupName, "OBSERVEDCH", sTemp);

            sTemp = string.Empty;
            for (int i = 0; i < this.m_lsbModelledParameters.CheckedIndices.Count; i++)
            {
                if (i == 0)
                {
                    sTemp += m_lsbModelledParameters.CheckedItems[i];
                }
                else
                {
                    sTemp += ";" + m_lsbModelledParameters.CheckedItems[i];
                }
            }
            CSYS.SetString(this.ini.GroupName, "MODELLEDPARAMS", sTemp);
        }

        /// <summary>
        /// When Target DB changes -> target channels
        /// </summary>
        private void m_feTargetDatabase_TextChanged(object sender, EventArgs e)
        {
            // Changing the target database rebuilds the ID, mask and group combos and the
            // parameter list.
            FillTargetLists();
        }

        /// <summary>
        /// When Modelling DB changes -> observed channels
        /// </summary>
        private void m_feModelledDatabase_TextChanged(object sender, EventArgs e)
        {
            FillObservedChannels();
        }

        /// <summary>
        /// When target channels changes -> modelled parameters
        /// </summary>
        private void m_cmbTargetChannels_SelectedValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the parameter list without the chosen ID and mask channels: a full list
            // Depth, ID, Mask, Size becomes Depth, Size. When both combos are blank the list is
            // left as it is.
            ArrayList modChannels = new ArrayList();

            m_sTargetIDCh = m_cmbTargetIDChannel.SnapControl.Text.Trim();
            if (m_sTargetIDCh != string.Empty)
            {
                modChannels.Add(m_sTargetIDCh);
            }

            m_sTargetMaskCh = m_cmbMaskChannel.SnapControl.Text.Trim();
            if (m_sTargetMaskCh != string.Empty)
            {
                modChannels.Add(m_sTargetMaskCh);
            }

            if (modChannels.Count > 0)
            {
                // NOTE: m_hModelledParamsLST will always contain the full-list of channels
                CLST tempChannels = null;
                try
                {
                    // A temporary list is filled so that m_hModelledParamsLST stays complete for
                    // the next change; each kept name carries its index in the full list as its
                    // value.
                    tempChannels = CLST.Create(1024);
                    for (int i = 0; i < m_hModelledParamsLST.iSize(); i++)
                    {
                        string sChannelName = string.Empty;
                        m_hModelledParamsLST.GtItem(0, i, ref sChannelName);
                        if (!modChannels.Contains(sChannelName))
                        {
                            tempChannels.AddItem(sChannelName, i.ToString());
                        }
                    }

                    // Clearing first keeps the list box positions in step with
                    // FillModelledParameters, which checks items by position.
                    m_lsbModelledParameters.Items.Clear();
                    FillModelledParameters(tempChannels);
                }
                finally
                {
                    if (tempChannels != null)
                        tempChannels.Dispose();
                }
            }
        }

        private void m_feColorTable_TextChanged(object sender, EventArgs e)
        {
            string sFileName = string.Empty;
            m_feColorTable.GetFilePath(ref sFileName);

            string sFileExtension = string.Empty;
            CSTR.IFileNamePart(sFileName, ref sFileExtension, (int)FileNamePart.EXTENSION);

            // The extension is compared in lower case. An "itr" or "zon" file disables the colour
            // method and makes it optional; any other file, such as the default colour.tbl,
            // enables it and makes it required.
            if (sFileExtension.ToLower() == "itr" || sFileExtension.ToLower() == "zon")
            {
                m_cmbColorMethod.Enabled = false;
                m_cmbColorMethod.Required = false;
            }
            else
            {
                m_cmbColorMethod.Enabled = true;
                m_cmbColorMethod.Required = true;
            }
        }

        #endregion

        #region Fill Lists

        private void FillTargetLists()
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;
            CLST lstGroups = null;

            // CLEAR FIELDS
            m_cmbTargetIDChannel.Items.Clear();
            // The controls are cleared first, so a missing file path leaves every target control
            // empty.
            m_cmbMaskChannel.Items.Clear();
            m_cmbTargetGroup.Items.Clear();

            m_lsbModelledParameters.Items.Clear();

            try
            {
                m_feTargetDatabase.GetFilePath(ref m_sTargetGdb);

                // Nothing is read unless the path names an existing file.
                if (File.Exists(m_sTargetGdb))
                {
                    lhsEDB = Desktop.GXNet.CEDB.Load(m_sTargetGdb);
                    lhsDB = lhsEDB.Lock();

                    // Fill Target Lists
                    m_hTargetChLST = CLST.Create(1024);
                    lhsDB.SymbLST(m_hTargetChLST, (int)DB_SYMB_TYPE.CHAN);
                    m_hTargetChLST.Sort(0, 0);

                    // NOTE: The modelled parameters are the full list of channels except X and Y
                    m_hModelledParamsLST = CLST.Create(1024);
                    // index counts only the names that are kept, so values stay consecutive once X
                    // and Y are dropped.
                    int index = 0;
                    for (int i = 0; i < m_hTargetChLST.iSize(); i++)
                    {
                        string sChannelName = string.Empty;
                        m_hTargetChLST.GtItem(0, i, ref sChannelName);

                        // X and Y are left out regardless of case. Every other target channel,
                        // including the ID and mask channels, starts in the parameter list.
                        if (sChannelName.ToUpper() != "X" && sChannelName.ToUpper() != "Y")
                        {
                            m_hModelledParamsLST.AddItem(sChannelName, (index++).ToString());
                        }
                    }

                    // Fill Group Lists
                    lstGroups = CLST.Create(1024);
                    lhsDB.SymbLST(lstGroups, (int)DB_SYMB_TYPE.GROUP);
                    lstGroups.Sort(0, 0);

                    // Checks the items whose names appear in the INI MODELLEDPARAMS value.
                    FillModelledParameters(m_hModelledParamsLST);

                    // Init fields
                    m_cmbTargetIDChannel.Init(m_hTargetChLST, (int)ListItemEnum.Name);
                    m_cmbMaskChannel.Init(m_hTargetChLST, (int)ListItemEnum.Name);
                    m_cmbTargetGroup.Init(lstGroups, (int)ListItemEnum.Name);
                }
            }
            finally
            {
                // Only the temporary group list is disposed here; the two channel lists stay in
                // fields and are released in Dispose.
                if (lstGroups != null)
                    lstGroups.Dispose();
                if (lhsDB != null)
                    lhsEDB.UnLock();
            }
        }

        private void FillObservedChannels()
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;

            // Clear field
            m_lsbObservedChannels.Items.Clear();

            try
            {
                m_feModelledDatabase.GetFilePath(ref m_sModelledGdb);

                // Only an existing modelled database file is read; otherwise the list stays empty.
                if (File.Exists(m_sModelledGdb))
                {
                    lhsEDB = Desktop.GXNet.CEDB.Load(m_sModelledGdb);
                    lhsDB = lhsEDB.Lock();

                    // Fill Observed Channels
                    m_hModelledChLST = CLST.Create(1024);
                    lhsDB.SymbLST(m_hModelledChLST, (int)DB_SYMB_TYPE.CHAN);

                    // Get list of observed channels from INI file
                    ArrayList iniModelledChParams = new ArrayList();
                    GetFromINI(ref iniModelledChParams, "OBSERVEDCH");

                    // Loop channels, "[{channel0}][{channel1}]"
                    string sModelledChParams = string.Empty;
                    // A channel counts as observed when another channel carries its name plus one
                    // of these suffixes; GetDataChannels reads the same suffixed names.
                    string[] arrSuffix = new string[]{ "_model", "_residual", "_final" };

                    // First pass: collects base names as "[name]" tokens without repeats, e.g.
                    // Em1_model, Em1_final and Em2_residual give "[Em1][Em2]".
                    for (int i = 0; i < m_hModelledChLST.iSize(); i++)
                    {
                        string sChannelName = string.Empty;
                        m_hModelledChLST.GtItem(0, i, ref sChannelName);

                        // Remove suffixes and build list
                        for (int j = 0; j < arrSuffix.Length; j++)
                        {
                            if (sChannelName.EndsWith(arrSuffix[j]))
                            {
                                string sTemp = string.Format("[{0}]", sChannelName.Replace(arrSuffix[j], ""));
                                if (sModelledChParams.Contains(sTemp))
                                {
                                    break;
                                }
                                sModelledChParams += sTemp;
                                break;
                            }
                        }
                    }

                    // Add and check channels
                    int modIndex = 0;
                    // Second pass: adds only channels whose exact name is a token, so Em1 is
                    // listed but Em1_model is not. The brackets stop Em1 from matching inside
                    // [Em10], and names stored in the INI are checked again.
                    for (int i = 0; i < m_hModelledChLST.iSize(); i++)
                    {
                        string sChannelName = string.Empty;
                        m_hModelledChLST.GtItem(0, i, ref sChannelName);

                        if (sModelledChParams.Contains("[" + sChannelName + "]"))
                        {
                            m_lsbObservedChannels.Items.Add(sChannelName);
                            // modIndex is the position of the item just added, since skipped
                            // channels leave gaps in i.
                            m_lsbObservedChannels.SetItemChecked(modIndex++, iniModelledChParams.Count > 0 && iniModelledChParams.Contains(sChannelName));
                        }
                    }
                }
            }                  
            finally
            {
                if (lhsDB != null)
                    lhsEDB.UnLock();
            }
        }

        private void FillOtherLists()
        {
            // INSTRUMENT TYPE
            CLST hInstrumentLST = null;
            CLST hColorMethodLST = null;

            try
            {
                // Fixed instrument list; the chosen name is only printed in the legend and the
                // report.
                hInstrumentLST = CLST.Create(1024);
                hInstrumentLST.AddItem("EM-61 (1.0x1.0m)", "0");
                hInstrumentLST.AddItem("EM-61 (1.0x0.5m)", "1");
                hInstrumentLST.AddItem("EM-61 (0.5x0.5m)", "2");
                hInstrumentLST.AddItem("EM-61 HH", "3");
                hInstrumentLST.AddItem("EM-61 Mark II", "4");
                hInstrumentLST.AddItem("Magnetometers", "5");
                hInstrumentLST.AddItem("GEM-3 (40cm)", "6");
                hInstrumentLST.AddItem("GEM-3 (64cm)", "7");
                hInstrumentLST.AddItem("GEM-3 (96cm)", "8");

                m_cmbInstrumentType.Init(hInstrumentLST, (int)ListItemEnum.Name);

                // COLOR METHOD
                hColorMethodLST = CLST.Create(1024);
                // The colour method combo is set up by alias, so its value is the code string
                // given here; "0" for Default matches the INI default.
                hColorMethodLST.AddItem("As last displayed", "6");
                hColorMethodLST.AddItem("Default", "0");
                hColorMethodLST.AddItem("Histogram equalization", "3");
                hColorMethodLST.AddItem("Normal distribution", "2");
                hColorMethodLST.AddItem("Linear", "1");
                hColorMethodLST.AddItem("Log-linear", "5");
                hColorMethodLST.AddItem("Shaded relief", "4");

                m_cmbColorMethod.Init(hColorMethodLST, (int)ListItemEnum.Alias);
            }
            finally
            {
                if (hInstrumentLST != null)
                    hInstrumentLST.Dispose();
                if (hColorMethodLST != null)
                    hColorMethodLST.Dispose();
            }
        }

        private void FillModelledParameters(CLST lst)
        {
            // Get list of modelled parameters from INI file
            ArrayList iniModelledChParams = new ArrayList();
            GetFromINI(ref iniModelledChParams, "MODELLEDPARAMS");
            
            // Item i of the list becomes item i of the list box, so callers clear the box first to
            // keep SetItemChecked positions right. Names in the INI value are checked and all
            // others unchecked.
            for (int i = 0; i < lst.iSize(); i++)
            {
                string sChannelName = string.Empty;
                lst.GtItem(0, i, ref sChannelName);
                m_lsbModelledParameters.Items.Add(sChannelName);
                if (iniModelledChParams.Count > 0 && iniModelledChParams.Contains(sChannelName))
                {
                    m_lsbModelledParameters.SetItemChecked(i, true);
                }
                else
                {
                    m_lsbModelledParameters.SetItemChecked(i, false);
                }
            }
        }

        /// <summary>
        /// Tokenize list of items separated by ';' from INI.
        /// </summary>
        private void GetFromINI(ref ArrayList lst, string sParameterName)
        {
            // When the key is absent the list is left untouched. Otherwise each ';'-separated
            // piece is added, including a single empty piece when the value is empty.
            if (CSYS.iExistString(this.ini.GroupName, sParameterName) != 0)
            {
                string iniValue = string.Empty;
                CSYS.GtString(this.ini.GroupName, sParameterName, ref iniValue);
                string[] iniArr = iniValue.Split(';');
                for (int i = 0; i < iniArr.Length; i++)
                {
                    lst.Add(iniArr[i]);
                }
            }
        }

        #endregion

        #region Map/View Routines

        /// <summary>
        /// This method creates a map with base view and data view.
        /// </summary>
        private void CreateMapAndViews()
        {
            CMAP lhsMap = null;
            CMVIEW lhsBaseView = null;
            CMVIEW lhsDataView = null;

            try
            {
                // Create map
                lhsMap = CMAP.Create(m_sMap, (int)MAP_TYPE.P2D);

                // Fit base view to paper with no margins
                lhsBaseView = CMVIEW.Create(lhsMap, "*Base", (int)MVIEW_SIZE.SMALL);
                // The same paper rectangle is passed as both ranges, and the layout constants used
                // later for grids and table are in these units.
                lhsBaseView.FitWindow(PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX, PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX);
                lhsBaseView.SetWindow(PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX, (int)SET_WINDOW_OPTION.MAP);

                // Fit data view to paper with no margins
                lhsDataView = CMVIEW.Create(lhsMap, "*Data", (int)MVIEW_SIZE.SMALL);
                lhsDataView.FitWindow(PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX, PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX);
                lhsDataView.SetWindow(PAPER_UCE_XMIN, PAPER_UCE_YMIN, PAPER_UCE_XMAX, PAPER_UCE_YMAX, (int)SET_WINDOW_OPTION.MAP);
            }
            finally
            {
                // Handles are disposed in reverse order of creation; FillBaseView and FillDataView
                // then reopen the map file.
                if (lhsDataView != null)
                    lhsDataView.Dispose();
                if (lhsBaseView != null)
                    lhsBaseView.Dispose();
                if (lhsMap != null)
                    lhsMap.Dispose();
            }
        }

        /// <summary>
        /// Create the base view.
        /// </summary>
        private void FillBaseView()
        {
            CMAP lhsMap = null;
            CEMAP lhsCEMap = null;
            CMVIEW lhsView = null;

            try
            {
                // Open map
                lhsCEMap = CEMAP.Load(m_sMap);

                // Write Target ID to the second title in the title-block
                CSYS.SetString("UCEMAP", "TITLE2TXT", String.Format("Target # {0}\nBatch Fit Results", m_sTargetID));

                // The title text is placed in the UCEMAP INI group before ucebasemap runs and
                // draws on the current map; a nonzero return aborts the run.
                if (CSYS.iRunGX("ucebasemap") != 0)
                    CSYS.Abort("Failure to plot basemap from \"ucebasemap.gx\".");

                // The current map is fetched after the GX returns and locked so the legend text
                // can be added.
                lhsCEMap = CEMAP.Current();
                lhsMap = lhsCEMap.Lock();
                lhsView = CMVIEW.Create(lhsMap, "Base", (int)Ixritra.GX.Controls.VGETOPT.REPLACE);

                // Text starts 2 units inside the legend's left edge and below its top margin, with
                // NAME_HEIGHT / 2 = 5 added back.
                double x = UceDefs.LEGEND_X0 + 2;
                double y = UceDefs.LEGEND_Y1 - UceDefs.LEGEND_TOP_MARGIN + NAME_HEIGHT / 2 ;

                lhsView.StartGroup("LegendBlock", (int)Ixritra.GX.Controls.SGROPT.ERROR);
                lhsView.TextColor(CMVIEW.iColor("R0G0B0"));
                lhsView.TextSize(1.5);
                lhsView.TextFont("", (int)TFONT_STYLE.NONE, (int)TFONT_WEIGHT.BOLD, (int)TFONT_PITCH.DEFAULT);
                lhsView.TextRef((int)TEXT_REF_POSITION.TOP_LEFT);

                string sName = string.Empty;
                // Builds a display name from the modelled database file name; underscores at
                // either end are trimmed before it is printed.
                CSTR.IGenGroupName(string.Empty, Path.GetFileName(m_sModelledGdb), string.Empty, ref sName);

                lhsView.Text(string.Format("Startup:\n   X = {0}\n   Y = {1}\n\nWindow size:\n   {2}\n\nTarget database:\n   {3}\n\nModelled database:\n   {4}\n\nInstrument type:\n   {5}", m_rX0, m_rY0, m_rWindowSize, Path.GetFileName(m_sTargetGdb), sName.Trim('_'), m_sInstrumentType), x, y);
            }
            finally
            {
                // Unlocks only when the lock above was reached.
                if (lhsCEMap.iIsLocked() == 1)
                    lhsCEMap.UnLock();
                if (lhsMap != null)
                    lhsMap.Dispose();
                if (lhsView != null)
                    lhsView.Dispose();
            }
        }


        private void FillDataView()
        {
            CMAP lhsMap = null;
            CEMAP lhsCEMap = null;
            CMVIEW lhsView = null;

            try
            {
                // Open map
                lhsCEMap = CEMAP.Load(m_sMap);
                lhsMap = lhsCEMap.Lock();
                // Cell layout: final grid at upper left with a colour bar, model grid at upper
                // right without one, residual grid at lower left with a bar when enabled, and the
                // table at lower right.
                lhsView = CMVIEW.Create(lhsMap, "Data", (int)Ixritra.GX.Controls.VGETOPT.REPLACE);

                // Display final grid
                CreateAndDisplayGrid(lhsView, "final", MAPGRD_X0, MAPGRD_X1, MAPGRD_Y2, MAPGRD_Y3, true);

                // Display modelled field grid
                CreateAndDisplayGrid(lhsView, "model", MAPGRD_X1, MAPGRD_X2, MAPGRD_Y2, MAPGRD_Y3, false);

                // Display residual field grid
                if (m_chbDisplayResidualField.Checked)
                {
                    // The residual grid must come after the final grid, because it loads the
                    // colour zones the final grid saved.
                    CreateAndDisplayGrid(lhsView, "residual", MAPGRD_X0, MAPGRD_X1, MAPGRD_Y1, MAPGRD_Y2, true);
                }

                // Display parameters table
                CreateAndDisplayTable(lhsView, MAPGRD_X1, MAPGRD_X2, MAPGRD_Y1, MAPGRD_Y2);
            }
            finally
            {
                if (lhsCEMap.iIsLocked() == 1)
                    lhsCEMap.UnLock();
                if (lhsMap != null)
                    lhsMap.Dispose();
                if (lhsView != null)
                    lhsView.Dispose();
                // The map is unloaded after drawing; Execute reloads it only when display of all
                // maps is checked.
                if (CEMAP.iLoaded(m_sMap) == 1)
                    CEMAP.UnLoad(m_sMap);
            }
        }

        #region Data Functions

        /// <summary>
        /// Create using suffix: model, residual or final.
        /// This function creates a grid and adds it to the map, adjusts colours, reformat label and draw target point
        /// </summary>
        private void CreateAndDisplayGrid(CMVIEW hDataView, string sSuffix, double rMapX0, double rMapX1, double rMapY0, double rMapY1, bool bColorBarAdded)
        {
            // Margins
            double rGrdX0;
            // With a colour bar, the grid box's left edge moves right by margin, bar width and gap
            // (0 + 10 + 20 + 5 = 35 for the final grid). Without one it starts at the cell edge.
            // The bottom leaves a 10 margin plus 10 for the label.
            if (bColorBarAdded)
            {
                rGrdX0 = rMapX0 + MAPMARGIN_LEFT + CLRBAR_WIDTH + CLRBAR_GAP;
            }
            else
            {
                rGrdX0 = rMapX0 + 0.0;
            }
            double rGrdX1 = rMapX1 - MAPMARGIN_RIGHT;
            double rGrdY0 = rMapY0 + MAPMARGIN_BOTTOM + NAME_HEIGHT;
            double rGrdY1 = rMapY1 - MAPMARGIN_TOP;

            // Make the aggregate block square
            double rDimension = rGrdX1 - rGrdX0;
            // The box shrinks to a square of its shorter side, anchored at the lower left. Final
            // grid: X 35–104.38 (69.38 wide) and Y 114.7–169.4 (54.7 high) become 35–89.7 by
            // 114.7–169.4.
            if (rGrdY1 - rGrdY0 < rDimension)
            {
                rDimension = rGrdY1 - rGrdY0;
            }
            rGrdX1 = rGrdX0 + rDimension;
            rGrdY1 = rGrdY0 + rDimension;

            CAGG lhsAGG = null;
            CITR lhsITR = null;
            CST lhsST = null;

            try
            {
                // Create contour base grid
                string sGrd = string.Empty;
                // One grid file per channel, suffix and target, e.g. survey_Em1_final_17.grd. It
                // is gridded from the subset X/Y with the control file from CreateConFile.
                sGrd = String.Format("{0}\\{1}_{2}_{3}_{4}.grd", m_sGrdDirectory, m_sMapPrefix, m_sObservedChannel, sSuffix, m_sTargetID);
                switch (sSuffix)
                {
                    case "final":
                        CRGRD.RunVV(m_hSubsetXVV, m_hSubsetYVV, m_hSubsetFinalVV, m_hIPJ, m_sConFile, sGrd);
                        break;
                    case "model":
                        CRGRD.RunVV(m_hSubsetXVV, m_hSubsetYVV, m_hSubsetModelVV, m_hIPJ, m_sConFile, sGrd);
                        break;
                    case "residual":
                        CRGRD.RunVV(m_hSubsetXVV, m_hSubsetYVV, m_hSubsetResidualVV, m_hIPJ, m_sConFile, sGrd);
                        break;
                }
            
                // Create aggregate image block
                lhsAGG = CAGG.Create();

                // Set an image layer based on grid
                lhsAGG.LayerIMG(sGrd, Convert.ToInt32(m_sColorMethod), m_sColorTable, CSYS.rDUMMY);

                // For the final grid shift the colour zones by the data mean and save them; the residual grid re-uses them
                lhsITR = CITR.Create();
                // Final: every zone value except the last is shifted down by the data mean (mean
                // 12 turns zones 10 and 20 into -2 and 8), then saved to the temp zone file.
                // Residual: those saved zones replace the layer's own. Model keeps the zones from
                // LayerIMG.
                if (sSuffix.Equals("final"))
                {
                    lhsST = CST.Create();
                    CVV.Statistics(lhsST, m_hSubsetFinalVV);
                    double rDataZero = lhsST.rGetInfo((int)ST_PROPERTY.MEAN);
                    lhsAGG.GetLayerITR(0, lhsITR);
                    for (int i = 0; i < lhsITR.iGetSize() - 1; i++)
                    {
                        lhsITR.SetZoneValue(i, lhsITR.rGetZoneValue(i) - rDataZero);
                    }
                    lhsITR.SaveA(m_sTempZonFile);
                }
                else if (sSuffix.Equals("residual"))
                {
                    lhsITR.LoadA(m_sTempZonFile);   // Re-use ITR file
                    lhsAGG.SetLayerITR(0, lhsITR);
                }
                
                // Format the block and relocate it within the window
                string sBlockName = string.Empty;
                // A new group name is generated from AGG_<suffix>, then the aggregate is relocated
                // into the square box computed above.
                hDataView.IGenNewGroupName(string.Format("AGG_{0}", sSuffix), ref sBlockName);
                hDataView.Aggregate(lhsAGG, sBlockName);
                hDataView.RelocateGroup(sBlockName, rGrdX0, rGrdY0, rGrdX1, rGrdY1, 1);

                // Add channel label below the map block
                hDataView.StartGroup(string.Format("Label_{0}", sSuffix), (int)Ixritra.GX.Controls.SGROPT.ERROR);
                // The label baseline sits 10 below the box bottom, in the NAME_HEIGHT strip; the
                // final grid's label is at y = 104.7.
                double x = rGrdX0;
                double y = rGrdY0 - 10 ;
                double rTextHeight = 5;
                hDataView.TextSize(rTextHeight);
                hDataView.TextAngle(0.0);
                hDataView.TextRef((int)TEXT_REF_POSITION.BOTTOM_LEFT);
                hDataView.TextColor(CMVIEW.iColor("R0G0B0"));
                string sTextFont = string.Empty;
                // When IiGlobal returns 1, the map font setting is not used and Arial is set
                // instead.
                if (CSYS.IiGlobal("MONTAJ.DEFAULT_MAP_FONT", ref sTextFont) == 1)
                {
                    sTextFont = "Arial";
                }
                hDataView.TextFont(sTextFont, (int)TFONT_STYLE.NONE, (int)TFONT_WEIGHT.NORMAL, (int)TFONT_PITCH.DEFAULT);
                hDataView.Text(String.Format("{0}_{1}", m_sObservedChannel, sSuffix), x, y);
                
                // Draw colour bar only if requested
                if (bColorBarAdded)
                {
                    hDataView.StartGroup(string.Format("ColorBar_{0}", sSuffix), (int)Ixritra.GX.Controls.SGROPT.ERROR);

                    // Set line attributes
                    hDataView.LineColor(CMVIEW.iColor("R0G0B0"));
                    hDataView.LineStyle((int)Line_Style.SOLID, 0.0);
                    hDataView.LineThick(0.050);

                    // Get ITR
                    lhsAGG.GetLayerITR(0, lhsITR);

                    // The bar starts left of the grid box: for the final grid x = 35 - 20 + 5 =
                    // 20, with y at the box bottom. Each zone box is the box height divided by the
                    // zone count, e.g. 54.7 / 10 zones = 5.47.
                    x = rGrdX0 - CLRBAR_WIDTH + CLRBAR_GAP;
                    y = rGrdY0;
                    
                    CMVU.ColorBar(hDataView, lhsITR, (int)Ixritra.GX.Controls.CB.RIGHT, 0.5, (rGrdY1 - rGrdY0) / lhsITR.iGetSize(), 8, x, y);
                }
                
                // Draw target location
                hDataView.StartGroup(string.Format("TargetPt_{0}", sSuffix), (int)Ixritra.GX.Controls.SGROPT.ERROR);
                // The target symbol is centred on the block's interior extent as actually placed,
                // read back from the view rather than taken from the computed box.
                hDataView.GetGroupExtent(sBlockName, ref rGrdX0, ref rGrdY0, ref rGrdX1, ref rGrdY1, (int)Ixritra.GX.Controls.MVEXTENT.INTERIOR);
                x = rGrdX0 + (rGrdX1 - rGrdX0) / 2;
                y = rGrdY0 + (rGrdY1 - rGrdY0) / 2;
                hDataView.SymbNumber(2);
                hDataView.SymbColor(CMVIEW.iColor("R0G0B0"));
                hDataView.SymbSize(3.00);
                hDataView.Symbol(x, y);
            }
            finally
            {
                if (lhsAGG != null)
                    lhsAGG.Dispose();
                if (lhsITR != null)
                    lhsITR.Dispose();
                if (lhsST != null)
                    lhsST.Dispose();
            }
        }

        /// <summary>
        /// Create and display the table of modelled parameters
        /// </summary>
        private void CreateAndDisplayTable(CMVIEW hDataView, double rMapX0, double rMapX1, double rMapY0, double rMapY1)
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;
            CVV hChVV = null;

            try
            {
                // Open target database
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sTargetGdb); 
                // Reopened for each map to read the selected parameter channels for the whole
                // target group.
                lhsDB = lhsEDB.Lock();

                int iTargetGroupSymb = lhsDB.FindSymb(m_sTargetGroup, (int)DB_SYMB_TYPE.GROUP);
                lhsDB.LockSymb(iTargetGroupSymb, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);

                // The table runs from the cell's left edge to its right edge minus margin and
                // legend width, with its top at the cell top minus margin. For the lower-right
                // cell that is x 114.38–170.6 and top 84.7, and the value column starts halfway,
                // at 142.49.
                double x = rMapX0;
                double x1 = rMapX1 - MAPMARGIN_RIGHT - LEGEND_XSIZE;
                double y1 = rMapY1 - MAPMARGIN_TOP;

                hDataView.StartGroup("ParameterTable", (int)Ixritra.GX.Controls.SGROPT.ERROR);

                // Set current text attributes
                double rTextHeight = 2.5;
                hDataView.TextAngle(0.0);
                hDataView.TextSize(rTextHeight);
                hDataView.TextColor(CMVIEW.iColor("R0G0B0"));
                hDataView.TextRef((int)TEXT_REF_POSITION.TOP_LEFT);

                // Set current line attributes
                hDataView.LineColor(CMVIEW.iColor("R0G0B0"));
                hDataView.LineThick(0.3);
                hDataView.LineStyle((int)Line_Style.LONG_DASH, 1.0);

                // Location and size of elemtns
                double mht_border_margin = 0.5;
                // Each fixed row moves down 0.5 before its text and 4.0 (2.5 text + 3 × 0.5) after
                // it, so the header, X and Y rows take 4.5 each and end at 84.7 - 13.5 = 71.2.
                double mht_text_height = rTextHeight + (3 * mht_border_margin);
                double x1_ruleline_x = x;
                double x2_ruleline_x = x + (x1 - x) / 2;
                double y_ruleline_y = y1;

                // Write titles at top
                hDataView.TextFont("", (int)TFONT_STYLE.NONE, (int)TFONT_WEIGHT.BOLD, (int)TFONT_PITCH.DEFAULT);
                y_ruleline_y -= mht_border_margin;
                hDataView.Text("Parameter", x1_ruleline_x, y_ruleline_y);
                hDataView.Text("Value", x2_ruleline_x, y_ruleline_y);
                y_ruleline_y -= (mht_text_height);
                hDataView.Line(x, y_ruleline_y, x1, y_ruleline_y);

                // ****** Here, switch to normal weight and write out X, Y, and the modelled quantities
                hDataView.TextFont("", (int)TFONT_STYLE.NONE, (int)TFONT_WEIGHT.NORMAL, (int)TFONT_PITCH.DEFAULT);

                // Write target x and y
                y_ruleline_y -= mht_border_margin;
                hDataView.Text("X", x1_ruleline_x, y_ruleline_y);
                hDataView.Text(m_rX0.ToString(), x2_ruleline_x, y_ruleline_y);
                y_ruleline_y -= (mht_text_height);
                hDataView.Line(x, y_ruleline_y, x1, y_ruleline_y);

                y_ruleline_y -= mht_border_margin;
                hDataView.Text("Y", x1_ruleline_x, y_ruleline_y);
                hDataView.Text(m_rY0.ToString(), x2_ruleline_x, y_ruleline_y);
                y_ruleline_y -= (mht_text_height);
                hDataView.Line(x, y_ruleline_y, x1, y_ruleline_y);

                // Rows follow the ';'-joined INI order. Each channel is read for the whole group,
                // and the value at the current target's row is printed.
                string[] arrAllModelledParams = m_sModelledParams.Split(';');
                
                for (int i = 0; i < arrAllModelledParams.Length; i++)
                {
                    int iAttributeIndex = lhsDB.FindSymb(arrAllModelledParams[i], (int)DB_SYMB_TYPE.CHAN);
                    lhsDB.LockSymb(iAttributeIndex, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);

                    // NOTE: In some cases the modelled params will be a mix of number and char values
                    int iModelledParamType = lhsDB.iGetChanType(iAttributeIndex);
                    if (iModelledParamType < 0)
                    {
                        hChVV = CVV.Create(iModelledParamType, 0);
                    }
                    else
                    {
                        hChVV = CVV.Create(1, 0);
                    }
                    lhsDB.GetChanVV(iTargetGroupSymb, iAttributeIndex, hChVV);

                    string sAttributeValue = string.Empty;
                    // Float and double channels are formatted with CSTR.IFormatR2; every other
                    // type, string or integer, is read as text.
                    if (iModelledParamType == (int)DB_DATA_TYPE.FLOAT || iModelledParamType == (int)DB_DATA_TYPE.DOUBLE)
                    {
                        CSTR.IFormatR2(hChVV.rGetReal(m_iCurrentIndex), ref sAttributeValue, 20, 3);
                    }
                    else
                    {
                        hChVV.IGetString(m_iCurrentIndex, ref sAttributeValue);
                    }

                    // ****** Wrap the parameter name to the column width and get the height it needs

                    double rNeededHeightfromMsgIn = 0.0;
                    // Update Y
                    y_ruleline_y -= mht_border_margin;
                    // Long parameter names are wrapped to the first column's width, and the
                    // returned height moves the next rule line down, so rows grow with wrapped
                    // names.
                    hDataView.Text(FitTextToArea(hDataView, arrAllModelledParams[i], x2_ruleline_x - x, ref rNeededHeightfromMsgIn), x, y_ruleline_y);
                    hDataView.Text(sAttributeValue, x2_ruleline_x, y_ruleline_y);

                    // Advance the ruleline the needed amount
                    y_ruleline_y -= (mht_border_margin + rNeededHeightfromMsgIn);
                    hDataView.Line(x, y_ruleline_y, x1, y_ruleline_y);

                    // Each channel's vector and lock are released before the next row.
                    hChVV.Dispose();
                    lhsDB.UnLockSymb(iAttributeIndex);
                }
                //  Do the channel name,value table with horizontal rulelines and one vertical rulline
                hDataView.Rectangle(x, y_ruleline_y, x1, y1);
                hDataView.Line(x2_ruleline_x, y_ruleline_y, x2_ruleline_x, y1);
            }
            finally
            {
                if (lhsDB != null)
                {
                    lhsDB.UnLockAllSymb();
                    lhsEDB.UnLock();
                }

                if (hChVV != null)
                    hChVV.Dispose();
            }
        }

        private void LineSelection(bool bSave)
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;

            try
            {
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sModelledGdb);
                lhsDB = lhsEDB.Lock();

                // true saves the modelled database's line selection into m_iLineSelection and
                // false restores it. Execute calls it once before and once after the map loop, so
                // the restore relies on the earlier save.
                if (bSave)
                {
                    m_iLineSelection = lhsDB.GetSelect();
                }
                else
                {
                    lhsDB.SetSelect(m_iLineSelection);
                }
            }
            finally
            {
                if (lhsDB != null)
                    lhsEDB.UnLock();
            }
        }

        private void SelectCurrentLine()
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;
            CVV hVV = null;

            try
            {
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sModelledGdb);
                lhsDB = lhsEDB.Lock();

                // Lists the database's lines, clears the whole selection, then selects only the
                // line named "D" plus the current subset index; index 12 selects D12. If no name
                // matches, no line stays selected.
                hVV = CVV.Create(0, 0);
                lhsDB.iSymbList(hVV, (int)DB_SYMB_DATA.LST);

                // Reset database selection
                lhsDB.Select(string.Empty, (int)DB_LINE_SELECT.EXCLUDE);

                string sSymbName = string.Empty;
                for (int i = 0; i < hVV.iLength(); i++)
                {
                    lhsDB.LockSymb(hVV.iGetInt(i), (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                    lhsDB.IGetSymbName(hVV.iGetInt(i), ref sSymbName);
                    if (sSymbName == String.Format("D{0}", m_sIndex2SubsetGDB))
                    {
                        // Select current line
                        lhsDB.Select(sSymbName, (int)DB_LINE_SELECT.INCLUDE);
                        break;
                    }
                }
            }
            finally
            {
                if (lhsDB != null)
                {
                    lhsDB.UnLockAllSymb();
                    lhsEDB.UnLock();
                }

                if (hVV != null)
                    hVV.Dispose();
            }
        }

        private void GetXYChannels()
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;

            try
            {
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sModelledGdb);
                lhsDB = lhsEDB.Lock();

                // A missing X or Y channel, or a missing "D<index>" group, aborts the whole run
                // rather than skipping the target.
                int iSubsetXCh = lhsDB.GetXYZChanSymb(0);
                if (iSubsetXCh == -1)
                {
                    CSYS.Abort("The current X channel was not found in the subset database.");
                }
                int iSubsetYCh = lhsDB.GetXYZChanSymb(1);
                if (iSubsetYCh == -1)
                {
                    CSYS.Abort("The current Y channel was not found in the subset database.");
                }

                int iSubsetGroup = lhsDB.FindSymb(string.Format("D{0}", m_sIndex2SubsetGDB), (int)DB_SYMB_TYPE.GROUP);
                if (iSubsetGroup == -1)
                {
                    CSYS.Abort(String.Format("The group \"D{0}\" was not found in the subset database.", m_sIndex2SubsetGDB));
                }

                lhsDB.LockSymb(iSubsetXCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iSubsetYCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iSubsetGroup, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);

                // Previous vectors are disposed before being replaced, so one set of handles is
                // held at a time across targets.
                if (m_hSubsetXVV != null) m_hSubsetXVV.Dispose();
                m_hSubsetXVV = CVV.Create(1, 0);
                if (m_hSubsetYVV != null) m_hSubsetYVV.Dispose();
                m_hSubsetYVV = CVV.Create(1, 0);
                lhsDB.GetChanVV(iSubsetGroup, iSubsetXCh, m_hSubsetXVV);
                lhsDB.GetChanVV(iSubsetGroup, iSubsetYCh, m_hSubsetYVV);

                // Get IPJ
                if (m_hIPJ != null) m_hIPJ.Dispose();
                m_hIPJ = CIPJ.Create();
                // The projection comes from the X channel and is used for every grid of this
                // target.
                lhsDB.GetIPJ(iSubsetXCh, m_hIPJ);
            }
            finally
            {
                if (lhsDB != null)
                {
                    lhsDB.UnLockAllSymb();
                    lhsEDB.UnLock();
                }
            }
        }

        private void GetDataChannels()
        {
            Desktop.GXNet.CEDB lhsEDB = null;
            CDB lhsDB = null;

            try
            {
                lhsEDB = Desktop.GXNet.CEDB.Load(m_sModelledGdb);
                lhsDB = lhsEDB.Lock();

                // Reads <channel>_final, _model and _residual from the same "D<index>" group as
                // the X/Y vectors, so all five vectors refer to the same points when gridded.
                int iFinalDataCh = lhsDB.FindSymb(String.Format("{0}_final", m_sObservedChannel), (int)DB_SYMB_TYPE.CHAN);
                int iModelDataCh = lhsDB.FindSymb(String.Format("{0}_model", m_sObservedChannel), (int)DB_SYMB_TYPE.CHAN);
                int iResidualDataCh = lhsDB.FindSymb(String.Format("{0}_residual", m_sObservedChannel), (int)DB_SYMB_TYPE.CHAN);
                int iSubsetGroup = lhsDB.FindSymb(string.Format("D{0}", m_sIndex2SubsetGDB), (int)DB_SYMB_TYPE.GROUP);

                lhsDB.LockSymb(iFinalDataCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iModelDataCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iResidualDataCh, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);
                lhsDB.LockSymb(iSubsetGroup, (int)DB_SYMB_LOCK_TYPE.READONLY, (int)DB_WAIT.INFINITY);

                if (m_hSubsetFinalVV != null) m_hSubsetFinalVV.Dispose();
                m_hSubsetFinalVV = CVV.Create(1, 0);
                if (m_hSubsetModelVV != null) m_hSubsetModelVV.Dispose();
                m_hSubsetModelVV = CVV.Create(1, 0);
                if (m_hSubsetResidualVV != null) m_hSubsetResidualVV.Dispose();
                m_hSubsetResidualVV = CVV.Create(1, 0);

                lhsDB.GetChanVV(iSubsetGroup, iFinalDataCh, m_hSubsetFinalVV);
                lhsDB.GetChanVV(iSubsetGroup, iModelDataCh, m_hSubsetModelVV);
                lhsDB.GetChanVV(iSubsetGroup, iResidualDataCh, m_hSubsetResidualVV);
            }
            finally
            {
                if (lhsDB != null)
                {
                    lhsDB.UnLockAllSymb();
                    lhsEDB.UnLock();
                }
            }
        }

        private void CreateConFile()
        {
            // The control file is replaced for each target. Its extent line holds the subset X/Y
            // minimum and maximum: X 100–150 and Y 200–260 give "100,200,150,260,0". The remaining
            // lines are fixed text.
            if (File.Exists(m_sConFile))
            {
               File.Delete(m_sConFile);
            }

            CST hST = null;

            try
            {
                hST = CST.Create();
                hST.DataVV(m_hSubsetXVV);
                double rXMin = hST.rGetInfo((int)ST_PROPERTY.MIN);
                double rXMax = hST.rGetInfo((int)ST_PROPERTY.MAX);
                // Reset clears the X statistics before the Y data is added.
                hST.Reset();
                hST.DataVV(m_hSubsetYVV);
                double rYMin = hST.rGetInfo((int)ST_PROPERTY.MIN);
                double rYMax = hST.rGetInfo((int)ST_PROPERTY.MAX);

                StringBuilder sbCON = new StringBuilder();
                sbCON.AppendLine();
                sbCON.AppendFormat("{0},{1},{2},{3},0", rXMin, rYMin, rXMax, rYMax);
                sbCON.AppendLine();
                sbCON.AppendLine(",,,0,,");
                sbCON.AppendLine(",,,,,");
                sbCON.AppendLine(",,,,16");

                File.WriteAllText(m_sConFile, sbCON.ToString());

            }
            finally
            {
                if (hST != null)
                    hST.Dispose();
            }
        }

        /// <summary>
        /// Fits the specified text in the area.
        /// </summary>
        /// <param name="hView">The view handle.</param>
        /// <param name="sText">The text.</param>
        /// <param name="rDX">The dx.</param>
        /// <param name="rDY">The dy.</param>
        private string FitTextToArea(CMVIEW hView, string sText, double rDX, ref double rDY)
        {
            // Test if wrapping is needed
            string sTextToWrap = sText;
            double rX0 = 0.0;
            double rY0 = 0.0;
            double rX1 = 0.0;
            double rY1 = 0.0;
            // Measures the text once. If it is wider than rDX, newlines are inserted at a fixed
            // interval; the result is then measured again and its height is returned in rDY.
            hView.MeasureText(sTextToWrap, ref rX0, ref rY0, ref rX1, ref rY1);
            double rAreaDX = rX1 - rX0;

            // Wrap text
            if (rAreaDX > rDX)
            {
                // Get a rough number of characters that fit in the provided width.
                // Then using that number, add a '\n' at regular intervals.

                int iTablePartChar = Convert.ToInt32(Math.Floor(rDX / rAreaDX * sTextToWrap.Length));
                // Take a 20-character name measuring 40 wide in a 28.11 column: floor(28.11 / 40 ×
                // 20) = 14. A newline goes after the first 15 characters, then i becomes 29 and
                // the loop stops, leaving lines of 15 and 5.
                int i = iTablePartChar;
                while (i < sTextToWrap.Length)
                {
                    sTextToWrap = sTextToWrap.Insert(i + 1, "\n");
                    i += iTablePartChar + 1;
                }
            }

            hView.MeasureText(sTextToWrap, ref rX0, ref rY0, ref rX1, ref rY1);
            // Height of the text, wrapped or not; the table uses it to place the next rule line.
            rDY = rY1 - rY0;

            return sTextToWrap;
        }
        #endregion
        #endregion

        #region AddToReport

        private void AddToReport()
        {
            // Nothing is written unless UCESETUP QCREPORT is nonzero.
            int i_output = CSYS.iGetInt("UCESETUP", "QCREPORT");

			if(i_output != 0)
			{
				CWA hWA = null;

                try
                {
                    //
                    // Open the report
                    //
                    uceutils.QCReportOpen((ReportTypeEnum.Process), ref hWA);

                    // The timer values filled in Execute go into the header; finally closes the
                    // report even if a write fails.
                    uceutils.QCReportHeader(hWA, m_rStartTime, m_rElapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(hWA, "Target Analysis/Create Modelling Results Map", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceobsmodmap;Run)", 1);

                    //
                    // Target group
                    //
                    uceutils.QCReportContent(hWA, m_gbTargetGroup.Text, 2);
                    // Each caption is the text of a form label, so renaming a label changes the
                    // report. Group captions are written with 2, fields with 3 and list entries
                    // with 4.
                    uceutils.QCReportContent(hWA, m_lbTargetDatabase.Text, m_sTargetGdb, 3);
                    uceutils.QCReportContent(hWA, m_lbTargetIDChannel.Text, m_sTargetIDCh, 3);
                    uceutils.QCReportContent(hWA, m_lbMaskChannel.Text, m_sTargetMaskCh, 3);
                    uceutils.QCReportContent(hWA, m_lbTargetGroup.Text, m_sTargetGroup, 3);
                    hWA.NewLine();

                    //
                    // Data group
                    //
                    uceutils.QCReportContent(hWA, m_gbDataGroup.Text, 2);
                    uceutils.QCReportContent(hWA, m_lbModelledDatabase.Text, m_sModelledGdb, 3);
                    uceutils.QCReportContent(hWA, m_lbObservedChannels.Text, 3);
                    // Lists the channels from the INI string, one entry per ';'-separated name.
                    string[] observedChannels = m_sObservedChannels.Split(';');
                    for (int i = 0; i < observedChannels.Length; i++)
                    {
                       uceutils.QCReportContent(hWA, observedChannels[i], 4);
                    }
                    hWA.NewLine();

                    //
                    // Map parameters group
                    //
                    uceutils.QCReportContent(hWA, m_gbMapParameters.Text, 2);
                    if (m_chbDisplayAllMaps.Checked)
                    {
                        uceutils.QCReportContent(hWA, m_chbDisplayAllMaps.SnapControl.Text, "Yes", 3);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_chbDisplayAllMaps.SnapControl.Text, "No", 3);
                    }
                    uceutils.QCReportContent(hWA, m_lbInstrumentType.Text, m_sInstrumentType, 3);
                    uceutils.QCReportContent(hWA, m_lbModelledParameters.Text, 3);
                    string[] modelledParams = m_sModelledParams.Split(';');
                    for (int i = 0; i < modelledParams.Length; i++)
                    {
                        uceutils.QCReportContent(hWA, modelledParams[i], 4);
                    }
                    hWA.NewLine();

                    //
                    // Display parameters group
                    //
                    uceutils.QCReportContent(hWA, m_gbDisplayParameters.Text, 2);
                    uceutils.QCReportContent(hWA, m_lbColorTable.Text, m_sColorTable, 3);
                    uceutils.QCReportContent(hWA, m_lbColorMethod.Text, m_cmbColorMethod.strGetName(), 3);

                    if (m_chbDisplayResidualField.Checked)
                    {
                        uceutils.QCReportContent(hWA, m_chbDisplayResidualField.SnapControl.Text, "Yes", 3);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_chbDisplayResidualField.SnapControl.Text, "No", 3);
                    }
                }
                finally
                {
                    // ****** Close the report
                    uceutils.QCReportClose(hWA);
                }
            }
        }
        #endregion
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.GroupBoxControl m_gbTargetGroup;
        private Ixritra.GX.Controls.FileEditControl m_feTargetDatabase;
        private Ixritra.GX.Controls.LabelControl m_lbTargetDatabase;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTargetGroup;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbMaskChannel;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTargetIDChannel;
        private Ixritra.GX.Controls.GroupBoxControl m_gbDataGroup;
        private Ixritra.GX.Controls.FileEditControl m_feModelledDatabase;
        private Ixritra.GX.Controls.GroupBoxControl m_gbMapParameters;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbInstrumentType;
        private Ixritra.GX.Controls.CheckBoxControl m_chbDisplayAllMaps;
        private Ixritra.GX.Controls.GroupBoxControl m_gbDisplayParameters;
        private Ixritra.GX.Controls.CheckBoxControl m_chbDisplayResidualField;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbColorMethod;
        private Ixritra.GX.Controls.FileEditControl m_feColorTable;
        private Ixritra.GX.Controls.LabelControl m_lbMaskChannel;
        private Ixritra.GX.Controls.LabelControl m_lbTargetIDChannel;
        private Ixritra.GX.Controls.LabelControl m_lbTargetGroup;
        private Ixritra.GX.Controls.LabelControl m_lbObservedChannels;
        private Ixritra.GX.Controls.LabelControl m_lbModelledDatabase;
        private Ixritra.GX.Controls.LabelControl m_lbInstrumentType;
        private Ixritra.GX.Controls.LabelControl m_lbModelledParameters;
        private Ixritra.GX.Controls.LabelControl m_lbColorMethod;
        private Ixritra.GX.Controls.LabelControl m_lbColorTable;
        /// <summary>
        /// Neither checked list is bound to an INI parameter. SetModelToINI saves their selections,
        /// and the fill methods check them again.
        /// </summary>
        private System.Windows.Forms.CheckedListBox m_lsbObservedChannels;
        private System.Windows.Forms.CheckedListBox m_lsbModelledParameters;
        /// <summary>
        /// Binds the other controls to keys in the UCEOBSMODMAP INI group, e.g. TARGETGDB, and
        /// COLORMETHOD with default "0".
        /// </summary>
        private Ixritra.GX.Controls.INI ini;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intparameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intparameter2 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.StringParameter stringparameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter5 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter7 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter8 = new Ixritra.GX.Controls.StringParameter();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.m_gbTargetGroup = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lbTargetGroup = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lbMaskChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbMaskChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lbTargetIDChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbTargetIDChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lbTargetDatabase = new Ixritra.GX.Controls.LabelControl();
            this.m_feTargetDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.m_gbDataGroup = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lsbObservedChannels = new System.Windows.Forms.CheckedListBox();
            this.m_lbObservedChannels = new Ixritra.GX.Controls.LabelControl();
            this.m_feModelledDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.m_lbModelledDatabase = new Ixritra.GX.Controls.LabelControl();
            this.m_gbMapParameters = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lsbModelledParameters = new System.Windows.Forms.CheckedListBox();
            this.m_lbModelledParameters = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbInstrumentType = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lbInstrumentType = new Ixritra.GX.Controls.LabelControl();
            this.m_chbDisplayAllMaps = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_gbDisplayParameters = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lbColorMethod = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbColorMethod = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lbColorTable = new Ixritra.GX.Controls.LabelControl();
            this.m_feColorTable = new Ixritra.GX.Controls.FileEditControl();
            this.m_chbDisplayResidualField = new Ixritra.GX.Controls.CheckBoxControl();
            this.ini = new Ixritra.GX.Controls.INI( this.components );
            this.m_panelButtons.SuspendLayout();
            this.m_gbTargetGroup.SuspendLayout();
            this.m_gbDataGroup.SuspendLayout();
            this.m_gbMapParameters.SuspendLayout();
            this.m_gbDisplayParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_panelButtons.Controls.Add( this.m_btnOK );
            this.m_panelButtons.Controls.Add( this.m_btnCancel );
            this.m_panelButtons.Location = new System.Drawing.Point( 0, 349 );
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size( 731, 47 );
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_btnOK.Location = new System.Drawing.Point( 557, 12 );
            this.m_btnOK.Margin = new System.Windows.Forms.Padding( 2, 10, 2, 5 );
            this.m_btnOK.MaximumSize = new System.Drawing.Size( 1000, 23 );
            this.m_btnOK.MinimumSize = new System.Drawing.Size( 20, 23 );
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size( 1000, 23 );
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size( 20, 23 );
            this.m_btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.m_btnOK.TabIndex = 8;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler( this.m_btnOK_Click );
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point( 636, 12 );
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding( 2, 10, 2, 5 );
            this.m_btnCancel.MaximumSize = new System.Drawing.Size( 1000, 23 );
            this.m_btnCancel.MinimumSize = new System.Drawing.Size( 20, 23 );
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size( 1000, 23 );
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size( 20, 23 );
            this.m_btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_gbTargetGroup
            // 
            this.m_gbTargetGroup.Controls.Add( this.m_lbTargetGroup );
            this.m_gbTargetGroup.Controls.Add( this.m_lbMaskChannel );
            this.m_gbTargetGroup.Controls.Add( this.m_lbTargetIDChannel );
            this.m_gbTargetGroup.Controls.Add( this.m_cmbTargetGroup );
            this.m_gbTargetGroup.Controls.Add( this.m_cmbMaskChannel );
            this.m_gbTargetGroup.Controls.Add( this.m_cmbTargetIDChannel );
            this.m_gbTargetGroup.Controls.Add( this.m_lbTargetDatabase );
            this.m_gbTargetGroup.Controls.Add( this.m_feTargetDatabase );
            this.m_gbTargetGroup.Location = new System.Drawing.Point( 17, 15 );
            this.m_gbTargetGroup.Name = "m_gbTargetGroup";
            this.m_gbTargetGroup.Size = new System.Drawing.Size( 338, 161 );
            this.m_gbTargetGroup.TabIndex = 13;
            this.m_gbTargetGroup.TabStop = false;
            this.m_gbTargetGroup.Text = "Target Group";
            // 
            // m_lbTargetGroup
            // 
            this.m_lbTargetGroup.BuddyControl = this.m_cmbTargetGroup;
            this.m_lbTargetGroup.Location = new System.Drawing.Point( 26, 103 );
            this.m_lbTargetGroup.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbTargetGroup.Name = "m_lbTargetGroup";
            this.m_lbTargetGroup.Size = new System.Drawing.Size( 75, 13 );
            this.m_lbTargetGroup.TabIndex = 12;
            this.m_lbTargetGroup.Text = "Target Group:";
            // 
            // m_cmbTargetGroup
            // 
            this.m_cmbTargetGroup.DataSource = null;
            this.m_cmbTargetGroup.DefaultValue = "";
            this.m_cmbTargetGroup.ErrorProviderBuddy = null;
            this.m_cmbTargetGroup.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_cmbTargetGroup.Force = true;
            this.m_cmbTargetGroup.Location = new System.Drawing.Point( 138, 100 );
            this.m_cmbTargetGroup.Name = "m_cmbTargetGroup";
            this.m_cmbTargetGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbTargetGroup.Required = true;
            this.m_cmbTargetGroup.Size = new System.Drawing.Size( 180, 21 );
            this.m_cmbTargetGroup.TabIndex = 7;
            // 
            // m_lbMaskChannel
            // 
            this.m_lbMaskChannel.BuddyControl = this.m_cmbMaskChannel;
            this.m_lbMaskChannel.Location = new System.Drawing.Point( 26, 76 );
            this.m_lbMaskChannel.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbMaskChannel.Name = "m_lbMaskChannel";
            this.m_lbMaskChannel.Size = new System.Drawing.Size( 77, 13 );
            this.m_lbMaskChannel.TabIndex = 10;
            this.m_lbMaskChannel.Text = "Mask Channel:";
            // 
            // m_cmbMaskChannel
            // 
            this.m_cmbMaskChannel.DataSource = null;
            this.m_cmbMaskChannel.DefaultValue = "";
            this.m_cmbMaskChannel.ErrorProviderBuddy = null;
            this.m_cmbMaskChannel.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_cmbMaskChannel.Force = true;
            this.m_cmbMaskChannel.Location = new System.Drawing.Point( 138, 73 );
            this.m_cmbMaskChannel.Name = "m_cmbMaskChannel";
            this.m_cmbMaskChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbMaskChannel.Required = true;
            this.m_cmbMaskChannel.Size = new System.Drawing.Size( 180, 21 );
            this.m_cmbMaskChannel.TabIndex = 6;
            this.m_cmbMaskChannel.SelectedValueChanged += new System.EventHandler( this.m_cmbTargetChannels_SelectedValueChanged );
            // 
            // m_lbTargetIDChannel
            // 
            this.m_lbTargetIDChannel.BuddyControl = this.m_cmbTargetIDChannel;
            this.m_lbTargetIDChannel.Location = new System.Drawing.Point( 26, 49 );
            this.m_lbTargetIDChannel.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbTargetIDChannel.Name = "m_lbTargetIDChannel";
            this.m_lbTargetIDChannel.Size = new System.Drawing.Size( 99, 13 );
            this.m_lbTargetIDChannel.TabIndex = 8;
            this.m_lbTargetIDChannel.Text = "Target ID Channel:";
            // 
            // m_cmbTargetIDChannel
            // 
            this.m_cmbTargetIDChannel.DataSource = null;
            this.m_cmbTargetIDChannel.DefaultValue = "";
            this.m_cmbTargetIDChannel.ErrorProviderBuddy = null;
            this.m_cmbTargetIDChannel.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_cmbTargetIDChannel.Force = true;
            this.m_cmbTargetIDChannel.Location = new System.Drawing.Point( 138, 46 );
            this.m_cmbTargetIDChannel.Name = "m_cmbTargetIDChannel";
            this.m_cmbTargetIDChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbTargetIDChannel.Required = true;
            this.m_cmbTargetIDChannel.Size = new System.Drawing.Size( 180, 21 );
            this.m_cmbTargetIDChannel.TabIndex = 5;
            this.m_cmbTargetIDChannel.SelectedValueChanged += new System.EventHandler( this.m_cmbTargetChannels_SelectedValueChanged );
            // 
            // m_lbTargetDatabase
            // 
            this.m_lbTargetDatabase.BuddyControl = this.m_feTargetDatabase;
            this.m_lbTargetDatabase.Location = new System.Drawing.Point( 26, 22 );
            this.m_lbTargetDatabase.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbTargetDatabase.Name = "m_lbTargetDatabase";
            this.m_lbTargetDatabase.Size = new System.Drawing.Size( 92, 13 );
            this.m_lbTargetDatabase.TabIndex = 1;
            this.m_lbTargetDatabase.Text = "Target Database:";
            // 
            // m_feTargetDatabase
            // 
            this.m_feTargetDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_feTargetDatabase.BrowseQuery = "Select Target Database";
            this.m_feTargetDatabase.ErrorProviderBuddy = null;
            this.m_feTargetDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.DatabaseFiles};
            this.m_feTargetDatabase.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_feTargetDatabase.Location = new System.Drawing.Point( 138, 19 );
            this.m_feTargetDatabase.Name = "m_feTargetDatabase";
            this.m_feTargetDatabase.Size = new System.Drawing.Size( 180, 21 );
            this.m_feTargetDatabase.TabIndex = 0;
            this.m_feTargetDatabase.TextChanged += new System.EventHandler( this.m_feTargetDatabase_TextChanged );
            // 
            // m_gbDataGroup
            // 
            this.m_gbDataGroup.Controls.Add( this.m_lsbObservedChannels );
            this.m_gbDataGroup.Controls.Add( this.m_lbObservedChannels );
            this.m_gbDataGroup.Controls.Add( this.m_lbModelledDatabase );
            this.m_gbDataGroup.Controls.Add( this.m_feModelledDatabase );
            this.m_gbDataGroup.Location = new System.Drawing.Point( 17, 182 );
            this.m_gbDataGroup.Name = "m_gbDataGroup";
            this.m_gbDataGroup.Size = new System.Drawing.Size( 338, 149 );
            this.m_gbDataGroup.TabIndex = 14;
            this.m_gbDataGroup.TabStop = false;
            this.m_gbDataGroup.Text = "Data Group";
            // 
            // m_lsbObservedChannels
            // 
            this.m_lsbObservedChannels.FormattingEnabled = true;
            this.m_lsbObservedChannels.Location = new System.Drawing.Point( 138, 51 );
            this.m_lsbObservedChannels.Name = "m_lsbObservedChannels";
            this.m_lsbObservedChannels.Size = new System.Drawing.Size( 177, 84 );
            this.m_lsbObservedChannels.TabIndex = 9;
            // 
            // m_lbObservedChannels
            // 
            this.m_lbObservedChannels.BuddyControl = this.m_feModelledDatabase;
            this.m_lbObservedChannels.Location = new System.Drawing.Point( 19, 51 );
            this.m_lbObservedChannels.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbObservedChannels.Name = "m_lbObservedChannels";
            this.m_lbObservedChannels.Size = new System.Drawing.Size( 113, 13 );
            this.m_lbObservedChannels.TabIndex = 4;
            this.m_lbObservedChannels.Text = "Observed Channel(s):";
            // 
            // m_feModelledDatabase
            // 
            this.m_feModelledDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_feModelledDatabase.BrowseQuery = "Select Modelled Database";
            this.m_feModelledDatabase.ErrorProviderBuddy = null;
            this.m_feModelledDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.DatabaseFiles};
            this.m_feModelledDatabase.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_feModelledDatabase.Location = new System.Drawing.Point( 137, 21 );
            this.m_feModelledDatabase.Name = "m_feModelledDatabase";
            this.m_feModelledDatabase.Size = new System.Drawing.Size( 180, 21 );
            this.m_feModelledDatabase.TabIndex = 0;
            this.m_feModelledDatabase.TextChanged += new System.EventHandler( this.m_feModelledDatabase_TextChanged );
            // 
            // m_lbModelledDatabase
            // 
            this.m_lbModelledDatabase.BuddyControl = this.m_feModelledDatabase;
            this.m_lbModelledDatabase.Location = new System.Drawing.Point( 19, 28 );
            this.m_lbModelledDatabase.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbModelledDatabase.Name = "m_lbModelledDatabase";
            this.m_lbModelledDatabase.Size = new System.Drawing.Size( 102, 13 );
            this.m_lbModelledDatabase.TabIndex = 2;
            this.m_lbModelledDatabase.Text = "Modelled Database:";
            // 
            // m_gbMapParameters
            // 
            this.m_gbMapParameters.Controls.Add( this.m_lsbModelledParameters );
            this.m_gbMapParameters.Controls.Add( this.m_lbModelledParameters );
            this.m_gbMapParameters.Controls.Add( this.m_lbInstrumentType );
            this.m_gbMapParameters.Controls.Add( this.m_cmbInstrumentType );
            this.m_gbMapParameters.Controls.Add( this.m_chbDisplayAllMaps );
            this.m_gbMapParameters.Location = new System.Drawing.Point( 362, 16 );
            this.m_gbMapParameters.Name = "m_gbMapParameters";
            this.m_gbMapParameters.Size = new System.Drawing.Size( 348, 160 );
            this.m_gbMapParameters.TabIndex = 15;
            this.m_gbMapParameters.TabStop = false;
            this.m_gbMapParameters.Text = "Map Parameters";
            // 
            // m_lsbModelledParameters
            // 
            this.m_lsbModelledParameters.FormattingEnabled = true;
            this.m_lsbModelledParameters.Location = new System.Drawing.Point( 145, 72 );
            this.m_lsbModelledParameters.Name = "m_lsbModelledParameters";
            this.m_lsbModelledParameters.Size = new System.Drawing.Size( 180, 68 );
            this.m_lsbModelledParameters.TabIndex = 10;
            // 
            // m_lbModelledParameters
            // 
            this.m_lbModelledParameters.BuddyControl = this.m_cmbInstrumentType;
            this.m_lbModelledParameters.Location = new System.Drawing.Point( 17, 75 );
            this.m_lbModelledParameters.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbModelledParameters.Name = "m_lbModelledParameters";
            this.m_lbModelledParameters.Size = new System.Drawing.Size( 111, 13 );
            this.m_lbModelledParameters.TabIndex = 5;
            this.m_lbModelledParameters.Text = "Modelled Parameters:";
            // 
            // m_cmbInstrumentType
            // 
            this.m_cmbInstrumentType.DataSource = null;
            this.m_cmbInstrumentType.DefaultValue = "";
            this.m_cmbInstrumentType.ErrorProviderBuddy = null;
            this.m_cmbInstrumentType.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_cmbInstrumentType.Force = true;
            this.m_cmbInstrumentType.Location = new System.Drawing.Point( 145, 45 );
            this.m_cmbInstrumentType.Name = "m_cmbInstrumentType";
            this.m_cmbInstrumentType.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbInstrumentType.Required = true;
            this.m_cmbInstrumentType.Size = new System.Drawing.Size( 180, 21 );
            this.m_cmbInstrumentType.TabIndex = 1;
            // 
            // m_lbInstrumentType
            // 
            this.m_lbInstrumentType.BuddyControl = this.m_cmbInstrumentType;
            this.m_lbInstrumentType.Location = new System.Drawing.Point( 17, 48 );
            this.m_lbInstrumentType.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbInstrumentType.Name = "m_lbInstrumentType";
            this.m_lbInstrumentType.Size = new System.Drawing.Size( 91, 13 );
            this.m_lbInstrumentType.TabIndex = 3;
            this.m_lbInstrumentType.Text = "Instrument Type:";
            // 
            // m_chbDisplayAllMaps
            // 
            this.m_chbDisplayAllMaps.AutoSize = true;
            this.m_chbDisplayAllMaps.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbDisplayAllMaps.Checked = true;
            this.m_chbDisplayAllMaps.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbDisplayAllMaps.ErrorProviderBuddy = null;
            this.m_chbDisplayAllMaps.Location = new System.Drawing.Point( 20, 22 );
            this.m_chbDisplayAllMaps.MaximumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayAllMaps.MinimumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayAllMaps.Name = "m_chbDisplayAllMaps";
            this.m_chbDisplayAllMaps.RealMaximumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayAllMaps.RealMinimumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayAllMaps.Size = new System.Drawing.Size( 101, 17 );
            this.m_chbDisplayAllMaps.TabIndex = 0;
            this.m_chbDisplayAllMaps.Text = "Display all maps";
            // 
            // m_gbDisplayParameters
            // 
            this.m_gbDisplayParameters.Controls.Add( this.m_lbColorMethod );
            this.m_gbDisplayParameters.Controls.Add( this.m_lbColorTable );
            this.m_gbDisplayParameters.Controls.Add( this.m_chbDisplayResidualField );
            this.m_gbDisplayParameters.Controls.Add( this.m_cmbColorMethod );
            this.m_gbDisplayParameters.Controls.Add( this.m_feColorTable );
            this.m_gbDisplayParameters.Location = new System.Drawing.Point( 362, 182 );
            this.m_gbDisplayParameters.Name = "m_gbDisplayParameters";
            this.m_gbDisplayParameters.Size = new System.Drawing.Size( 348, 149 );
            this.m_gbDisplayParameters.TabIndex = 16;
            this.m_gbDisplayParameters.TabStop = false;
            this.m_gbDisplayParameters.Text = "Display Parameters";
            // 
            // m_lbColorMethod
            // 
            this.m_lbColorMethod.BuddyControl = this.m_cmbColorMethod;
            this.m_lbColorMethod.Location = new System.Drawing.Point( 20, 51 );
            this.m_lbColorMethod.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbColorMethod.Name = "m_lbColorMethod";
            this.m_lbColorMethod.Size = new System.Drawing.Size( 81, 13 );
            this.m_lbColorMethod.TabIndex = 5;
            this.m_lbColorMethod.Text = "Colour Method:";
            // 
            // m_cmbColorMethod
            // 
            this.m_cmbColorMethod.DataSource = null;
            this.m_cmbColorMethod.DefaultValue = "";
            this.m_cmbColorMethod.ErrorProviderBuddy = null;
            this.m_cmbColorMethod.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_cmbColorMethod.Force = true;
            this.m_cmbColorMethod.Location = new System.Drawing.Point( 145, 48 );
            this.m_cmbColorMethod.Name = "m_cmbColorMethod";
            this.m_cmbColorMethod.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Alias;
            this.m_cmbColorMethod.Size = new System.Drawing.Size( 180, 21 );
            this.m_cmbColorMethod.TabIndex = 1;
            // 
            // m_lbColorTable
            // 
            this.m_lbColorTable.BuddyControl = this.m_feColorTable;
            this.m_lbColorTable.Location = new System.Drawing.Point( 20, 24 );
            this.m_lbColorTable.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
            this.m_lbColorTable.Name = "m_lbColorTable";
            this.m_lbColorTable.Size = new System.Drawing.Size( 90, 13 );
            this.m_lbColorTable.TabIndex = 3;
            this.m_lbColorTable.Text = "Colour Table File:";
            // 
            // m_feColorTable
            // 
            this.m_feColorTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_feColorTable.DefaultValue = "colour.tbl";
            this.m_feColorTable.ErrorProviderBuddy = null;
            this.m_feColorTable.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.ZonaFormatFiles,
        Ixritra.GX.Controls.Helpers.FileFilters.ItrFormatFiles,
        Ixritra.GX.Controls.Helpers.FileFilters.TblFormatFiles};
            this.m_feColorTable.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0 );
            this.m_feColorTable.Location = new System.Drawing.Point( 145, 21 );
            this.m_feColorTable.Name = "m_feColorTable";
            this.m_feColorTable.Size = new System.Drawing.Size( 180, 21 );
            this.m_feColorTable.TabIndex = 0;
            this.m_feColorTable.FileTextChanged += new System.EventHandler( this.m_feColorTable_TextChanged );
            // 
            // m_chbDisplayResidualField
            // 
            this.m_chbDisplayResidualField.AutoSize = true;
            this.m_chbDisplayResidualField.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbDisplayResidualField.ErrorProviderBuddy = null;
            this.m_chbDisplayResidualField.Location = new System.Drawing.Point( 20, 77 );
            this.m_chbDisplayResidualField.MaximumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayResidualField.MinimumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayResidualField.Name = "m_chbDisplayResidualField";
            this.m_chbDisplayResidualField.RealMaximumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayResidualField.RealMinimumSize = new System.Drawing.Size( 0, 0 );
            this.m_chbDisplayResidualField.Size = new System.Drawing.Size( 123, 17 );
            this.m_chbDisplayResidualField.TabIndex = 2;
            this.m_chbDisplayResidualField.Text = "Display residual field";
            // 
            // ini
            // 
            this.ini.GroupName = "UCEOBSMODMAP";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intparameter1.BuddyControl = this.m_chbDisplayAllMaps;
            intparameter1.DefaultValue = 1;
            intparameter1.HelpDescription = "(none)";
            intparameter1.Name = "DISPALLMAPS";
            intparameter2.BuddyControl = this.m_chbDisplayResidualField;
            intparameter2.DefaultValue = 0;
            intparameter2.HelpDescription = "(none)";
            intparameter2.Name = "DISPRESIDUAL";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intparameter1,
        intparameter2};
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringparameter1.BuddyControl = this.m_cmbTargetGroup;
            stringparameter1.DefaultValue = "";
            stringparameter1.HelpDescription = "(none)";
            stringparameter1.Name = "TARGETGROUP";
            stringparameter2.BuddyControl = this.m_cmbMaskChannel;
            stringparameter2.DefaultValue = "";
            stringparameter2.HelpDescription = "(none)";
            stringparameter2.Name = "MASKCH";
            stringparameter3.BuddyControl = this.m_cmbTargetIDChannel;
            stringparameter3.DefaultValue = "";
            stringparameter3.HelpDescription = "(none)";
            stringparameter3.Name = "TARGETIDCH";
            stringparameter4.BuddyControl = this.m_feTargetDatabase;
            stringparameter4.DefaultValue = "";
            stringparameter4.HelpDescription = "(none)";
            stringparameter4.Name = "TARGETGDB";
            stringparameter5.BuddyControl = this.m_feModelledDatabase;
            stringparameter5.DefaultValue = "";
            stringparameter5.HelpDescription = "(none)";
            stringparameter5.Name = "MODELLEDDB";
            stringparameter6.BuddyControl = this.m_cmbInstrumentType;
            stringparameter6.DefaultValue = "";
            stringparameter6.HelpDescription = "(none)";
            stringparameter6.Name = "INSTRUMENTTYPE";
            stringparameter7.BuddyControl = this.m_cmbColorMethod;
            stringparameter7.DefaultValue = "0";
            stringparameter7.HelpDescription = "(none)";
            stringparameter7.Name = "COLORMETHOD";
            stringparameter8.BuddyControl = this.m_feColorTable;
            stringparameter8.DefaultValue = "colour.tbl";
            stringparameter8.HelpDescription = "(none)";
            stringparameter8.Name = "COLORTBL";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringparameter1,
        stringparameter2,
        stringparameter3,
        stringparameter4,
        stringparameter5,
        stringparameter6,
        stringparameter7,
        stringparameter8};
            // 
            // uceobsmodmap
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size( 731, 396 );
            this.Controls.Add( this.m_gbDisplayParameters );
            this.Controls.Add( this.m_gbMapParameters );
            this.Controls.Add( this.m_gbDataGroup );
            this.Controls.Add( this.m_gbTargetGroup );
            this.Controls.Add( this.m_panelButtons );
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEOBSMODMAP_RUN";
            this.Name = "uceobsmodmap";
            this.Text = "Create Modelling Results Map";
            this.m_panelButtons.ResumeLayout( false );
            this.m_gbTargetGroup.ResumeLayout( false );
            this.m_gbTargetGroup.PerformLayout();
            this.m_gbDataGroup.ResumeLayout( false );
            this.m_gbDataGroup.PerformLayout();
            this.m_gbMapParameters.ResumeLayout( false );
            this.m_gbMapParameters.PerformLayout();
            this.m_gbDisplayParameters.ResumeLayout( false );
            this.m_gbDisplayParameters.PerformLayout();
            this.ResumeLayout( false );

        }
        #endregion
    }
    #endregion
}
