/*
 * Corrects the X/Y position channels of lines in a database through a dialog, then maps the
 * original and the corrected paths side by side. Run either shows the dialog or, when not
 * interactive, reloads the saved settings, and on OK calls Execute. Execute copies control values
 * into fields, backs X/Y up into backup channels and applies the automatic corrections line by
 * line. When the session is interactive and a jump mode is chosen, ApplyManualCorrection lets the
 * user pick points on the map, using the rectangles from BoundingRects and GetClosestLine to find
 * the picked line. PlotSymbolMap then draws both paths and a legend, and AddToReport writes the
 * settings to a report. Execute fills the channel names, option flags and quality range kept in
 * fields, and the later helpers read them, so the helpers depend on the order in which Execute
 * calls them.
 */
using System;
using System.Windows.Forms;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{

    /// <summary>
    /// Form whose fields carry the chosen channels and options from Execute to its helper methods;
    /// Run is the public entry that shows or refreshes the form and then executes it.
    /// </summary>
    public class ucenavcorr : Ixritra.GX.Controls.BaseForm
    {
	    //Declating form controls
        private CLST m_hLinesLST = null;
        /// <summary>
        /// Lists for the line, jump-correction and fill-point combo boxes are created in
        /// FillConstantLists and released in Dispose, so they live as long as the form.
        /// </summary>
        private CLST m_hManualCorrectionLST = null;
        private CLST m_hFillPointsLST = null;
        /// <summary>
        /// Filled in PlotSymbolMap with the group names of the Data view, to decide which plot
        /// groups get hidden.
        /// </summary>
        private CLST m_hViewLST = null;
        /// <summary>
        /// Handle to the map currently open in the application, when there is one; used only to
        /// read that map's name as the default output map.
        /// </summary>
        private CEMAP m_hEMAP = null;

        //Private vars
        private String m_strGDB = String.Empty;
        /// <summary>
        /// Names of the channels currently holding X and Y, read from the database in Execute by
        /// their X and Y roles; the backup names come from the combo boxes and must differ from
        /// these, or Execute aborts.
        /// </summary>
        private String m_strXCh = String.Empty;
        private String m_strYCh = String.Empty;
        private String m_strXbCh = String.Empty;
        private String m_strYbCh = String.Empty;
        /// <summary>
        /// Quality and time channel names are empty when the user leaves the combo blank, and an
        /// empty name switches that correction off in Execute.
        /// </summary>
        private String m_strFQCh = String.Empty;
        private String m_strTimeCh = String.Empty;
        private String m_strMap = String.Empty;
        /// <summary>
        /// Fixed names of the temporary mask channels; any channel already carrying one of these
        /// names is deleted and recreated on each run.
        /// </summary>
        private String m_strFQMaskCh = "_FQmask_";
        /// <summary>
        /// Built in CreateTempQualityChannels as the quality channel name plus "_corr", so "FQ"
        /// gives "FQ_corr"; stays empty when no quality channel is chosen, and the channel it names
        /// is left in the database after the run.
        /// </summary>
        private String m_strFQModCh = String.Empty;
        private String m_strXmCh = "_Xmask_";
        private String m_strYmCh = "_Ymask_";
        /// <summary>
        /// Channel plotted as classed symbols; Execute picks it for the manual step and
        /// PlotSymbolMap picks it again for each of its two plots.
        /// </summary>
        private String m_strSymbCh = String.Empty;

        /// <summary>
        /// Set by TextChanged so the Leave event that follows skips a second refill of the channel
        /// lists.
        /// </summary>
        private bool m_bGDBBrowsed = false;
        private bool m_bOutputMapBrowsed = false;
        /// <summary>
        /// Acceptable quality range. Execute overwrites both from the edit boxes; a value still
        /// equal to the -1e32 default is then replaced by the minimum or maximum measured over the
        /// selected lines.
        /// </summary>
        private double m_rFQMin = -1.0;
        private double m_rFQMax = -1.0;
        /// <summary>
        /// Filled by CSYS.iGetTimer at the start and end of Execute and handed to the report
        /// header.
        /// </summary>
        private double m_rStartTime = 0.0;
        private double m_rElapsedTime = 0.0;
        /// <summary>
        /// Option flags read in Execute. m_iManual takes the jump-mode values listed in
        /// FillConstantLists (0 none, 1 poly line, 2 straight line), m_iReplacePts is 1 to
        /// interpolate dummied points and 0 to leave them dummy, and the rest are 0/1 switches for
        /// each automatic correction.
        /// </summary>
        private int m_iManual = 0;
        private int m_iCorrFQ = 0;
        private int m_iCorrTimeRep = 0;
        private int m_iCorrPosZero = 0;
        private int m_iCorrPosRep = 0;
        private int m_iReplacePts = 0;
        /// <summary>
        /// Interactive mode saved at the start of Execute. External tools later run with
        /// interaction off, but this saved value still decides whether the manual step and the
        /// legend question happen, and it is put back after newmap.
        /// </summary>
        private int m_iInt = 0;
        /// <summary>
        /// Result of the existing-map question. 0, which also covers a map file that does not
        /// exist, recreates the map; 2 ends the run; 1 keeps the map, and PlotSymbolMap skips map
        /// creation only for 1.
        /// </summary>
        private int m_iMap = 0;
        /// <summary>
        /// Whether a current map exists; set again each time the default output map name is worked
        /// out.
        /// </summary>
        private int m_iEMap = 0;

        /// <summary>
        /// Builds the controls only; the combo lists and the default map name are filled later by
        /// InitializeForm.
        /// </summary>
        public ucenavcorr()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes iGeo to the base form before building the controls.
        /// </summary>
        public ucenavcorr(Int32 iGeo)
            : base(iGeo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the three combo lists before the designer components. Each field is set to null
        /// after disposal, so a second Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_hLinesLST != null) { m_hLinesLST.Dispose(); }
            m_hLinesLST = null;

            if (m_hManualCorrectionLST != null)
            { m_hManualCorrectionLST.Dispose(); }
            m_hManualCorrectionLST = null;

            if (m_hFillPointsLST != null)
            { m_hFillPointsLST.Dispose(); }
            m_hFillPointsLST = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Override method

        /// <summary>
        /// Run calls this on every run before it shows the dialog or refreshes it from settings, so
        /// the combo lists already exist at that point.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            FillConstantLists();
        }

        /// <summary>
        /// Adds no checks of its own: the result is false exactly when the base validation fails.
        /// Execute calls it again with the error provider off and aborts with the returned text.
        /// </summary>
        public override Boolean bValidateDialog(ref String strINIError, Boolean bUseErrorProvider)
        {
            bool bResult = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bResult = false;
            }
            return bResult;
        }
        #endregion
        
        #region Public method
        /// <summary>
        /// In interactive mode the dialog is shown and its result decides whether Execute runs.
        /// Otherwise the controls are refreshed from the saved settings, dlgRes stays OK and
        /// Execute runs directly. An ApplicationException with an empty message counts as a cancel,
        /// one with text aborts with that text, and any other exception aborts with the form name
        /// added. An error from Execute aborts only when it carries a message.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            DialogResult dlgRes = DialogResult.OK;

            try
            {
                InitializeForm();

                // The mode is tested here, before Execute saves it in m_iInt.
                if (CSYS.iInteractive() != 0)
                {
                    dlgRes = ShowDialog();
                }
                else
                {
                    // In batch mode the controls take their values from the saved UCENAVCORR
                    // settings, and Execute reads them from the controls exactly as it does after
                    // the dialog.
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException ex)
            {
                if (ex.Message.Length > 0) { CSYS.Abort(ex.Message); }
                else { dlgRes = DialogResult.Cancel; }
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }

            if (dlgRes == DialogResult.OK)
            {
                try
                { this.Execute(); }
#pragma warning disable 168
                catch (Exception ex)
#pragma warning restore 168
                {
                    if (ex.Message.Length > 0) { CSYS.Abort(ex.Message); }
                }

            }
        }
        #endregion
        
        #region Private method
        /// <summary>
        /// Runs the whole correction once the settings are accepted. The order matters. Options are
        /// read into fields, the database is locked and the line selection set, and the backup and
        /// temporary channels are created. Then the automatic corrections run and the database is
        /// committed and unlocked. The optional manual step and the map plotting each lock it again
        /// for themselves, and at the end the selection is restored and the report written. The
        /// finally block releases the database lock and the four shared VVs.
        /// </summary>
        private void Execute()
        {
            //Validate all dialog values to be certain
            String sError = String.Empty;
            if (!this.bValidateDialog(ref sError, false))
            { CSYS.Abort(sError); }

            CEDB hEDB = null;
            CDB hDB = null;
            //Backup VVs for NavigationCorrecti
            CVV hVVx = null;
            CVV hVVy = null;
            //Backup VVs for ManualCorrection
            CVV hVVxm = null;
            CVV hVVym = null;

            try
            {
                // Saved before any SetInteractive(0) call, so the real mode can be put back and
                // tested later.
                m_iInt = CSYS.iInteractive();

                //Profiling
                CSYS.iGetTimer(1, ref m_rStartTime, ref m_rElapsedTime);

                //P      "Controls the way static report is generated - 0 or 1.",
                CSYS.SetString("SELLANO", "NOQCREPORT", "1");

                // The path comes straight from the file box; a missing file stops the run before
                // anything is created.
                m_strGDB = m_fedGDB.strFilePath();
                if (System.IO.File.Exists(m_strGDB) == false)
                {
                    CSYS.Abort("The imput database does not exist.");
                }

                //Get the map name to apply the corrections and just before, create it.
                m_strMap = m_fedOutputMap.strFilePath();
                // The output name gets the map extension before it is used for the existence test,
                // the deletion and the creation below.
                CSTR.IFileExt(m_strMap, "map", ref m_strMap, 1);
                //Create new map
                m_iMap = 0;
                // The question is asked only when the file exists; otherwise m_iMap stays 0 and a
                // new map is built.
                if (CSYS.iFileExist(m_strMap) == 1)
                {
                    m_iMap = CSYS.iDisplayQuestionWithCancel("UceNavCorr", String.Format("Map \"{0}\" exists.\n\n[Yes] to append\n[No] to overwrite with Northwind Basemap", m_strMap));
                }
                // Interaction is switched off around newmap, which then takes its map name,
                // template, scan mode and scale from the NEWMAP settings written just before it.
                // The saved mode is restored afterwards.
                if (m_iMap == 0)
                {
                    CSYS.SetInteractive(0);
                    //UnLoad in case that map is opened to avoid over write problem
                    CEMAP.UnLoad(m_strMap);
                    //Need to delete the file or VSEE window will open on the existing one during compile.
                    CSYS.iDeleteFile(m_strMap);
                    CSYS.SetString("NEWMAP", "MAP", m_strMap);
                    CSYS.SetString("NEWMAP", "TEMPLATE", "landscape letter");
                    CSYS.SetString("NEWMAP", "SCAN", "DATA");
                    CSYS.SetReal("NEWMAP", "SCALE", -1e32);
                    CSYS.iRunGX("newmap");
                    CSYS.SetInteractive(m_iInt);
                }

                // A cancel on the question ends the program here, before the database is opened.
                if (m_iMap == 2)
                {
                    CSYS.Exit();
                }

                //P      "Fix quality channel name.",
                m_strFQCh = m_cmbQualityChannel.strGetName();
                // With an empty quality name the correction stays off and the range fields keep
                // -1.0. The range boxes are read only when a channel is chosen, which is also when
                // the dialog makes them required.
                if (!String.IsNullOrEmpty(m_strFQCh))
                {
                    m_iCorrFQ = 1;

                    m_rFQMin = m_reditQualityMin.dGetValue();
                    m_rFQMax = m_reditQualityMax.dGetValue();
                }

                //P      "Time channel name.",
                m_strTimeCh = m_cmbTimeChannel.strGetName();
                // Any non-empty time channel name turns the repeated-time correction on; there is
                // no separate switch for it.
                if (!String.IsNullOrEmpty(m_strTimeCh))
                {
                    m_iCorrTimeRep = 1;
                }

                //P      "Fix for zero positions - 0 or 1.",
                m_iCorrPosZero = m_chbCorrectZero.Checked ? 1 : 0;

                //P      "Fix for positional double hits - 0 or 1.",
                m_iCorrPosRep = m_chbCorrectPosition.Checked ? 1 : 0;

                //P      "Replace-dummy-points method - 0 or 1; 0 = em_dummy; 1 = interpolate",
                int.TryParse(m_cmbFillPoints.strGetValue(), out m_iReplacePts);

                // The jump mode is read only in an interactive session. In a batch run m_iManual
                // keeps its earlier value, 0 on a fresh form, so no manual channels are created
                // and ApplyManualCorrection is skipped. The fill value parsed just above is read
                // in every mode and also drives interpolation in the automatic corrections; text
                // that does not parse leaves it 0.
                if (CSYS.iInteractive() == 1)
                {
                    //P      "Manual jump correction method - 0,1 or 2. Used in Ixritra rangedb"
                    int.TryParse(m_cmbManualCorrection.strGetValue(), out m_iManual);
                }

                //P      "Displayed, Selected or All(ALL) lines.",
                String sLines = m_cmbLines.strGetValue();
                // Backup channel names are taken by name from the combos; they are compared with
                // the current X/Y names further down, after those names have been read.
                m_strXbCh = m_cmbXBackupChannel.strGetName();
                m_strYbCh = m_cmbYBackupChannel.strGetName();

                // Loads and locks the database. hDB is the lock that every later step uses until
                // finally releases it.
                GetSiteDB(m_strGDB, ref hEDB, ref hDB);

                //Is the XY the current group.
                int iXCh = hDB.GetXYZChanSymb(0);
                int iYCh = hDB.GetXYZChanSymb(1);
                // Roles 0 and 1 ask for the channels currently set as X and Y; if either is
                // missing the run stops.
                if (iXCh == -1 || iYCh == -1)
                { CSYS.Abort("x/y position channel does not exist."); }

                hDB.IGetChanName(iXCh, ref m_strXCh);
                hDB.IGetChanName(iYCh, ref m_strYCh);


                // The handles stay -1 while a correction is off, and later steps use them only
                // behind the same flags.
                int iFQCh = -1;
                if (m_iCorrFQ == 1)
                {
                    iFQCh = hDB.FindSymb(m_strFQCh, 2);
                }

                int iTimeCh = -1;
                if (m_iCorrTimeRep == 1)
                {
                    iTimeCh = hDB.FindSymb(m_strTimeCh, 2);
                }

                //Select the line(s)
                int iRetLine = -1;
                // Maps the line choice D, S or A to 0, 1 or 2. Any other value leaves -1, which
                // skips both selection changes below but still saves and restores the selection,
                // as D and A do.
                switch (sLines)
                {
                    case "D":
                        iRetLine = 0;
                        break;

                    case "S":
                        iRetLine = 1;
                        break;

                    case "A":
                        iRetLine = 2;
                        break;
                }

                // A result of 0 from iStrcmp means the names match. Writing backups into the
                // channel being corrected would lose the originals, so a match stops the run.
                if (CSTR.iStrcmp(m_strXbCh, m_strXCh, 0) == 0)
                {
                    CSYS.Abort("Error: The current X channel is the same as the backup X channel.");
                }
                if (CSTR.iStrcmp(m_strYbCh, m_strYCh, 0) == 0)
                {
                    CSYS.Abort("Error: The current Y channel is the same as the backup Y channel.");
                }

                int iRetSelAll = -1;
                String sOrigLine = string.Empty;
                // For D and A the current selection is saved in iRetSelAll and put back near the
                // end, while S works on the selection as it stands. For D the displayed line is
                // read through hEDB while it is unlocked, hDB is replaced by a fresh lock, and the
                // selection is rebuilt around that line name.
                if (iRetLine != 1)
                {
                    iRetSelAll = hDB.GetSelect();
                    if (iRetLine == 0)
                    {
                        hEDB.UnLock();
                        hEDB.IGetCurLine(ref sOrigLine);
                        hDB = hEDB.Lock();
                        hDB.Select("", 1);
                        hDB.Select(sOrigLine, 0);
                    }
                    else if (iRetLine == 2)
                    {
                        hDB.Select("", 0);
                    }
                }

				//Create the variables;
                hVVx = CVV.Create(1, 0);
                // These four VVs are filled line by line in ApplyAutomaticCorrections and reused
                // as scratch space by ApplyManualCorrection; Execute owns them and disposes them
                // in finally.
                hVVy = CVV.Create(1, 0);
				//Backup VVs for ManualCorrection
                hVVxm = CVV.Create(1, 0);
                hVVym = CVV.Create(1, 0);

                // The progress display is switched on here and off again after the manual step.
                CSYS.Progress(1);

                //Backups of the current channels
                int iBackXCh = -1;
                // A missing backup channel is created as a duplicate of the current channel and
                // protected. Its handle is then looked up again, so the handle is valid whether
                // the channel is new or already existed. Line data reaches it only through
                // ApplyAutomaticCorrections, which fills a line's backup when that line's backup
                // is empty.
                if (hDB.iExistSymb(m_strXbCh, 2) == 0)
                {
                    hDB.DupSymbNoLock(iXCh, m_strXbCh);
                    iBackXCh = hDB.FindSymb(m_strXbCh, 2);

                    hDB.LockSymb(iBackXCh, 1, -1);
                    hDB.SetChanProtect(iBackXCh, 1);
                    hDB.UnLockSymb(iBackXCh);
                }
                iBackXCh = hDB.FindSymb(m_strXbCh, 2);

                int iBackYCh = -1;
                if (hDB.iExistSymb(m_strYbCh, 2) == 0)
                {
                    hDB.DupSymbNoLock(iYCh, m_strYbCh);
                    iBackYCh = hDB.FindSymb(m_strYbCh, 2);

                    hDB.LockSymb(iBackYCh, 1, -1);
                    hDB.SetChanProtect(iBackYCh, 1);
                    hDB.UnLockSymb(iBackYCh);
                }
                iBackYCh = hDB.FindSymb(m_strYbCh, 2);

                // Both backups and both working channels stay locked for the whole automatic pass.
                // The protection of X and Y is recorded before it is cleared, and
                // ApplyManualCorrection puts it back.
                hDB.LockSymb(iBackXCh, 1, -1);
                hDB.LockSymb(iBackYCh, 1, -1);

                hDB.LockSymb(iXCh, 1, -1);
                hDB.LockSymb(iYCh, 1, -1);
                int iProtXCh = hDB.iGetChanProtect(iXCh);
                int iProtYCh = hDB.iGetChanProtect(iYCh);
                hDB.SetChanProtect(iXCh, 0);
                hDB.SetChanProtect(iYCh, 0);

                // Protection on the time channel is lifted only while its repeats are corrected
                // and is restored right after the pass.
                int iProtTimeCh = -1;
                if (m_iCorrTimeRep == 1)
                {
                    hDB.LockSymb(iTimeCh, 1, -1);
                    iProtTimeCh = hDB.iGetChanProtect(iTimeCh);
                    hDB.SetChanProtect(iTimeCh, 0);
                }

                //Temporary backup channels for Quality calculation and UceClassymb call
                int iProtFQCh = -1;
                int iFQMaskCh = -1;
                int iFQModCh = -1;
                double rStMin = -1e32;
                double rStMax = -1e32;
                // Quality correction needs an editable channel, the two temporary channels and the
                // data range. When either edit box still holds -1e32, that end of the range comes
                // from the statistics: with a measured range of 1 to 4 and both boxes left at the
                // default, m_rFQMin becomes 1 and m_rFQMax 4.
                if (m_iCorrFQ == 1)
                {
                    hDB.LockSymb(iFQCh, 1, -1);
                    iProtFQCh = hDB.iGetChanProtect(iFQCh);
                    hDB.SetChanProtect(iFQCh, 0);

                    CreateTempQualityChannels(hDB, iFQCh, ref iFQMaskCh, ref iFQModCh, ref rStMin, ref rStMax);
                    if (m_rFQMin == -1e32)
                    {
                        m_rFQMin = rStMin;
                    }
                    if (m_rFQMax == -1e32)
                    {
                        m_rFQMax = rStMax;
                    }
                }

                //Temporary backup channels for Manual correction
                int iXmCh = -1;
                int iYmCh = -1;
                // The two masked copies of X/Y are needed only when a jump mode is chosen.
                if (m_iManual != 0)
                {
                    CreateTempXYChannels(hDB, iXCh, ref iXmCh, ref iYmCh);
                }

                //Automatic correction applied
                ApplyAutomaticCorrections(hDB, iXCh, hVVx, iYCh, hVVy, iBackXCh, iBackYCh, iXmCh, hVVxm, iYmCh, hVVym, iFQCh, iTimeCh, iFQMaskCh, iFQModCh);

                //Restore the channels' protection
                if (m_iCorrTimeRep == 1)
                {
                    hDB.SetChanProtect(iTimeCh, iProtTimeCh);
                }

                if (m_iCorrFQ == 1)
                {
                    hDB.SetChanProtect(iFQCh, iProtFQCh);
                }

                // All channel locks are released and the edits committed before hEDB is unlocked,
                // because the tools and helpers that follow take their own locks on the database.
                hDB.UnLockAllSymb();//Probably do not need to do this.
                hDB.Commit();

				//Plot the symbol map
                if (m_iCorrFQ == 1)
                {
                    // The manual step shows the _corr channel when quality correction ran,
                    // otherwise the raw quality channel if it exists; if neither applies,
                    // m_strSymbCh keeps its previous value, which is empty on a fresh form.
                    m_strSymbCh = m_strFQModCh;
                }
                else if (hDB.FindSymb(m_strFQCh, 2) != -1)
                {
                    m_strSymbCh = m_strFQCh;
                }

                hEDB.UnLock();

                // rStMax is still -1e32 here unless quality correction measured the range.
                SetGXsParameters(rStMax);

                // From here on external tools run without their dialogs; m_iInt keeps the real
                // mode for the tests below.
                CSYS.SetInteractive(0);

                // Manual correction runs only in an interactive session with a jump mode, and it
                // commits or discards its own edits.
                if (m_iInt == 1 && m_iManual != 0)
                {
                    ApplyManualCorrection(hEDB, iXmCh, iYmCh, iXCh, iYCh, hVVx, hVVy, hVVxm, hVVym, iProtXCh, iProtYCh);
                }

                CSYS.Progress(0);

                // The mask channel is deleted once the manual step is done with it; the _corr
                // channel stays in the database.
                if (m_iCorrFQ == 1)
                {
                    hDB = hEDB.Lock();
                    hDB.LockSymb(iFQMaskCh, 1, 0);
                    hDB.DeleteSymb(iFQMaskCh);
                    hEDB.UnLock();

                }

                PlotSymbolMap(hEDB, rStMax);

                // Restores the selection saved for the D and A choices.
                if (iRetLine != 1)
                {
                    hDB = hEDB.Lock();
                    hDB.SetSelect(iRetSelAll);
                    hEDB.UnLock();
                }

                //Profile
                CSYS.iGetTimer(0, ref m_rStartTime, ref m_rElapsedTime);

                //Controls the way static report is generated - 0 or 1.
                CSYS.SetString("SELLANO", "NOQCREPORT", "0");

                //Add to Nav report
                AddToReport();
            }
            finally
            {
                //Releasing the DB
                if (hDB != null)
                {
                    // ReleaseSiteDB unlocks only when the database is still loaded and locked, so
                    // it also works on paths where hEDB was already unlocked.
                    ReleaseSiteDB(m_strGDB, hEDB, hDB);
                }

                //Disposing of the VVs previously created
                if (hVVx != null) { hVVx.Dispose(); }
                if (hVVy != null) { hVVy.Dispose(); }
                if (hVVxm != null) { hVVxm.Dispose(); }
                if (hVVym != null) { hVVym.Dispose(); }
            }

        }

        /// <summary>
        /// A failed validation sets DialogResult to None, which keeps the dialog open. On success
        /// the control values are written to the saved settings before the dialog closes with OK.
        /// Any exception is shown, the pending error state is cleared and the dialog also stays
        /// open.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                }
                else
                {
                    ini.SyncDiskToMatchCurrentControls();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                { MessageBox.Show(ex.Message); }

                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Runs on every text change. It refills the channel combos from the new database and
        /// proposes an output map name: the open map's name if a map is current, otherwise the part
        /// of the database name returned by IFileNamePart plus _navcorr.map, so a part of survey
        /// gives survey_navcorr.map.
        /// </summary>
        private void m_fedGDB_TextChanged(object sender, EventArgs e)
        {
            m_bGDBBrowsed = true;
            FillChannelLists();
            String sClass = String.Empty;
            m_fedGDB.GetFilePath(ref m_strGDB);

            m_iEMap = CEMAP.iHaveCurrent();
            if (m_iEMap != 0)
            {
                m_hEMAP = CEMAP.Current();
                m_hEMAP.IGetName(ref m_strMap);
            }
            else
            {
                CSTR.IFileNamePart(m_strGDB, ref sClass, 0);
                m_strMap = String.Format("{0}_navcorr.map", sClass);
            }

            // An empty name leaves the output box unchanged.
            if (m_strMap.Length > 0) { m_fedOutputMap.SetFilePath(m_strMap); }
        }

        /// <summary>
        /// Refills the channel lists only when no text change has done so since the last Leave. It
        /// then works out the map name the same way as the text handler and stores the MAP and GDB
        /// settings under UCENAVCORR.
        /// </summary>
        private void m_fedGDB_Leave(object sender, EventArgs e)
        {
            if (m_bGDBBrowsed == true)
            {
                m_bGDBBrowsed = false;
            }
            else
            {
                FillChannelLists();
            }

            String sClass = String.Empty;
            m_fedGDB.GetFilePath(ref m_strGDB);

            m_iEMap = CEMAP.iHaveCurrent();
            if (m_iEMap != 0)
            {
                m_hEMAP = CEMAP.Current();
                m_hEMAP.IGetName(ref m_strMap);
            }
            else
            {
                CSTR.IFileNamePart(m_strGDB, ref sClass, 0);
                m_strMap = String.Format("{0}_navcorr.map", sClass);
            }

            if (m_strMap.Length > 0) { m_fedOutputMap.SetFilePath(m_strMap); }

            CSYS.SetString("UCENAVCORR", "MAP", m_strMap);
            CSYS.SetString("UCENAVCORR", "GDB", m_strGDB);
        }

        /// <summary>
        /// Only records the typed path and flags the change; the settings are written on Leave.
        /// </summary>
        private void m_fedOutputMap_TextChanged(object sender, EventArgs e)
        {
            m_bOutputMapBrowsed = true;
            m_fedOutputMap.GetFilePath(ref m_strMap);
        }

        /// <summary>
        /// Stores the map and database names as settings each time the box loses focus; the flag is
        /// cleared here but not otherwise used.
        /// </summary>
        private void m_fedOutputMap_Leave(object sender, EventArgs e)
        {
            if (m_bOutputMapBrowsed == true)
            {
                m_bOutputMapBrowsed = false;
            }
            m_fedOutputMap.GetFilePath(ref m_strMap);

            CSYS.SetString("UCENAVCORR", "MAP", m_strMap);
            CSYS.SetString("UCENAVCORR", "GDB", m_strGDB);
        }

        /// <summary>
        /// Mode 0 means no manual correction, so the fill-point choice is disabled and not
        /// required; Execute still parses it and uses it in the automatic corrections.
        /// </summary>
        private void m_cmbManualCorrection_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_cmbManualCorrection.strGetValue().Equals("0"))
            {
                m_cmbFillPoints.Enabled = false;
                m_cmbFillPoints.Required = false;
            }
            else
            {
                m_cmbFillPoints.Enabled = true;
                m_cmbFillPoints.Required = true;
            }
        }

        /// <summary>
        /// The range boxes are enabled and required only while a quality channel is chosen, which
        /// matches Execute reading them only then.
        /// </summary>
        private void m_cmbQualityChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(m_cmbQualityChannel.strGetName()))
            {
                m_reditQualityMin.Enabled = false;
                m_reditQualityMin.Required = false;
                m_reditQualityMax.Enabled = false;
                m_reditQualityMax.Required = false;
            }
            else
            {
                m_reditQualityMin.Enabled = true;
                m_reditQualityMin.Required = true;
                m_reditQualityMax.Enabled = true;
                m_reditQualityMax.Required = true;
            }
        }
        
        /// <summary>
        /// Fills the four channel combos from the database named in the file box; if the file is
        /// missing, nothing changes. The list and the database lock are released in finally.
        /// </summary>
        private void FillChannelLists()
        {
            CEDB hEDB = null;
            CDB hDB = null;
            CLST hCHLST = null;

            try
            {
                m_fedGDB.GetFilePath(ref m_strGDB);
                if (System.IO.File.Exists(m_strGDB) == true)
                {
                    GetSiteDB(m_strGDB, ref hEDB, ref hDB);

                    hCHLST = CLST.Create(1024);
                    hDB.SymbLST(hCHLST, 2);

                    hCHLST.Sort(0, 0);

                    // The list is sorted first, then a blank entry with value -1 goes to the top
                    // so the optional quality and time combos can be left empty, which Execute
                    // reads as that correction being off.
                    hCHLST.InsertItem(0, "", "-1");

                    m_cmbXBackupChannel.Init(hCHLST, 0);
                    m_cmbYBackupChannel.Init(hCHLST, 0);

                    m_cmbQualityChannel.Init(hCHLST, 0);
                    m_cmbTimeChannel.Init(hCHLST, 0);
                }
            }
            finally
            {
                if (hCHLST != null) { hCHLST.Dispose(); }

                //Releasing the DB
                if (hDB != null)
                {
                    ReleaseSiteDB(m_strGDB, hEDB, hDB);
                }
            }
        }

        /// <summary>
        /// Sets the default output map name from the GDB setting and the open map, then builds the
        /// three constant lists; each entry pairs a display text with the value Execute parses.
        /// </summary>
        private void FillConstantLists()
        {
            String sClass = String.Empty;

            //Set map name
            CSYS.GtString("UCENAVCORR", "GDB", ref m_strGDB);
            m_iEMap = CEMAP.iHaveCurrent();
            if (m_iEMap != 0)
            {
                m_hEMAP = CEMAP.Current();
                m_hEMAP.IGetName(ref m_strMap);
            }
            else
            {
                CSTR.IFileNamePart(m_strGDB, ref sClass, 0);
                m_strMap = String.Format("{0}_navcorr.map", sClass);
            }

            if (m_strMap.Length > 0) { m_fedOutputMap.SetFilePath(m_strMap); }

            //List of lines
            m_hLinesLST = CLST.Create(1024);
            m_hLinesLST.AddItem("Displayed line", "D");
            m_hLinesLST.AddItem("Selected lines", "S");
            m_hLinesLST.AddItem("All lines", "A");
            m_cmbLines.Init(m_hLinesLST, 1);

            //List of Manual correction
            m_hManualCorrectionLST = CLST.Create(1024);
            // These are the values Execute parses into m_iManual: 0 none, 2 straight line, 1 poly
            // line. ApplyManualCorrection branches on 1 and 2.
            m_hManualCorrectionLST.AddItem("", "0");
            m_hManualCorrectionLST.AddItem("Straight line", "2");
            m_hManualCorrectionLST.AddItem("Poly line", "1");
            m_cmbManualCorrection.Init(m_hManualCorrectionLST, 1);

            //List of Fill points
            m_hFillPointsLST = CLST.Create(1024);
            // 1 turns on CVVU.Interp of dummied points in both the automatic and the manual
            // corrections; 0 leaves those points dummy.
            m_hFillPointsLST.AddItem("Interpolate", "1");
            m_hFillPointsLST.AddItem("Dummy out", "0");
            m_cmbFillPoints.Init(m_hFillPointsLST, 1);
        }

        /// <summary>
        /// Loads the database and takes its lock; each caller pairs this with ReleaseSiteDB in a
        /// finally block.
        /// </summary>
        private void GetSiteDB(String sDB, ref CEDB hEDB, ref CDB hDB)
        {
            hEDB = CEDB.Load(sDB);
            hDB = hEDB.Lock();
        }

        /// <summary>
        /// Unlocks only when the database is still loaded and locked, since a caller may already
        /// have unlocked it; the lock handle is disposed in every case.
        /// </summary>
        private void ReleaseSiteDB(String sDB, CEDB hEDB, CDB hDB)
        {
            if (CEDB.iLoaded(sDB) == 1)
            {
                if (hEDB.iIsLocked() == 1)
                {
                    hEDB.UnLock();
                }
            }
            hDB.Dispose();
        }

        /// <summary>
        /// Writes the classed-symbol and symbol settings read by later runs of uceclasymb and
        /// symbols. The number of ranges is (int)(rStMax + 2.1) capped at 12, starting at -1.0.
        /// rStMax 4 gives 6 ranges from -1 to 4, while rStMax 15 gives 17, which is cut to 12. The
        /// cap matches the twelve legend colours in PlotSymbolMap.
        /// </summary>
        private void SetGXsParameters(double rStMax)
        {
            String sMax = String.Empty;               //for max class of symbols, round up
            CSTR.IFormatReal(rStMax, ref sMax, 0, 4, 1);

            int iMaxRanges = (int)(rStMax + 2.1);
            if (iMaxRanges > 12)
            {
                iMaxRanges = 12;
            }

            String sMaxRanges = String.Empty;
            CSTR.IFormatI(iMaxRanges, ref sMaxRanges, 2);

            CSYS.SetString("UCECLASYMB", "CHANNEL", m_strSymbCh);      //the classed symbol plot
            CSYS.SetString("UCECLASYMB", "NUMRANGES", sMaxRanges);     //the number of ranges
            CSYS.SetString("UCECLASYMB", "RANGEMIN", "-1.0");    //min range
            CSYS.SetString("UCECLASYMB", "RANGEMAX", sMax);         //max range
            CSYS.SetString("UCECLASYMB", "FONT", "symbols.gfn");      //font of the symbol
            CSYS.SetString("UCECLASYMB", "WEIGHT", "1");           //edge weight
            CSYS.SetString("UCECLASYMB", "EDGECOLOR", "K0");           //edge color of the symbols
            CSYS.SetString("UCECLASYMB", "ANGLE", "0.0");          //symbol inital angle

            CSYS.SetString("UCECLASYMB", "SYMBOL", "20");           //draw circles for non dummy ranges 
            CSYS.SetString("UCECLASYMB", "SIZE", "2");             //size of symbols in mm
            CSYS.SetString("SYMBOLS", "MASK", "");                  //do not use a data mask
            CSYS.SetString("SYMBOLS", "FONT", "symbols.gfn");         //the marker font is "symbols.gfn"
            CSYS.SetString("SYMBOLS", "SYMBOL", "2");               //6 is default for CL; triangle symbol
            CSYS.SetString("SYMBOLS", "SIZE", "1");                 //size of symbols in mm
            CSYS.SetString("SYMBOLS", "WEIGHT", "1");               //pen weight for symbols
            CSYS.SetString("SYMBOLS", "LINE_COLOR", "K");               //color for symbols
        }

        /// <summary>
        /// Recreates two copies of the quality channel, the fixed-name mask channel and
        /// &lt;name&gt;_corr, after unprotecting and deleting any older channel of either name. It
        /// then scans every selected line and adds each line's values to one CST that is never
        /// reset, so rStMin and rStMax cover all selected lines, not just one.
        /// </summary>
        private void CreateTempQualityChannels(CDB hDB, int FQCh, ref int FQMaskCh, ref int FQModCh, ref double rStMin, ref double rStMax)
        {
            //Temporary backup channel for Navigation Correction
            FQMaskCh = hDB.FindChan(m_strFQMaskCh);
            if (FQMaskCh != -1)
            {
                hDB.LockSymb(FQMaskCh, 1, 0);
                hDB.SetChanProtect(FQMaskCh, 0);
                hDB.DeleteSymb(FQMaskCh);
            }
            FQMaskCh = hDB.DupSymb(FQCh, m_strFQMaskCh);

            m_strFQModCh = String.Format("{0}_corr", m_strFQCh);
            FQModCh = hDB.FindChan(m_strFQModCh);
            if (FQModCh != -1)
            {
                hDB.LockSymb(FQModCh, 1, 0);
                hDB.SetChanProtect(FQModCh, 0);
                hDB.DeleteSymb(FQModCh);
            }
            FQModCh = hDB.DupSymb(FQCh, m_strFQModCh);

            CST hCH_ST = null;
            CVV hVV = null;
            try
            {
                hCH_ST = CST.Create();
                hVV = CVV.Create(1, 0);

                CSYS.ProgName("Computing FQ Data Range", 1);
                int iNumLines = hDB.iCountSelLines();
                int iCnt = 0;
                int iLine = hDB.FirstSelLine();    //Define the line to access later by iLine
                String sLineName = String.Empty;
                // Lines are locked read-only one at a time and unlocked before moving on; the loop
                // ends when NextSelLine returns a line that is no longer valid.
                while (hDB.iIsLineValid(iLine) == 1)
                {
                    hDB.LockSymb(iLine, 0, 0);
                    hDB.IGetSymbName(iLine, ref sLineName);
                    CSYS.ProgName(String.Format("Accumulate stats on line: {0}", sLineName), 0);
                    CSYS.ProgUpdateL(iCnt, iNumLines);

                    hDB.GetChanVV(iLine, FQCh, hVV);
                    CVV.Statistics(hCH_ST, hVV);

                    hDB.UnLockSymb(iLine);

                    iLine = hDB.NextSelLine(iLine);
                    iCnt++;
                }
                rStMin = hCH_ST.rGetInfo(3);
                rStMax = hCH_ST.rGetInfo(4);
            }
            finally
            {
                if (hCH_ST != null) { hCH_ST.Dispose(); }

                if (hVV != null) { hVV.Dispose(); }
            }
        }

        /// <summary>
        /// Recreates the two fixed-name channels that hold the quality-masked copy of X/Y for the
        /// manual step, deleting older ones first so each run starts from fresh channels.
        /// </summary>
        private void CreateTempXYChannels(CDB hDB, int XCh, ref int XmCh, ref int YmCh)
        {
            //Temporary backup channel for manual correction
            XmCh = hDB.FindChan(m_strXmCh);
            if (XmCh != -1)
            {
                hDB.LockSymb(XmCh, 1, 0);
                hDB.SetChanProtect(XmCh, 0);
                hDB.DeleteSymb(XmCh);
            }
            XmCh = hDB.DupSymb(XCh, m_strXmCh);

            YmCh = hDB.FindChan(m_strYmCh);
            if (YmCh != -1)
            {
                hDB.LockSymb(YmCh, 1, 0);
                hDB.SetChanProtect(YmCh, 0);
                hDB.DeleteSymb(YmCh);
            }
            YmCh = hDB.DupSymb(XCh, m_strYmCh);
        }

        /// <summary>
        /// Corrects each selected line in place, always starting from the backup positions, so
        /// repeated runs do not stack corrections. Then, as enabled, bad-quality points are masked,
        /// zero positions and repeated positions are dummied, and repeated times are dummied; each
        /// dummied set is interpolated when m_iReplacePts is 1. The result goes to X/Y, and for a
        /// jump mode a quality-masked copy goes to the manual channels. All seven scratch VVs are
        /// disposed in finally.
        /// </summary>
        private void ApplyAutomaticCorrections(CDB hDB, int XCh, CVV hVVx, int YCh, CVV hVVy, int XbCh, int YbCh,
                                               int XmCh, CVV hVVxm, int YmCh, CVV hVVym, int FQCh, int TimeCh, int FQMaskCh, int FQModCh)
        {
            CVV hTempVV = null;
            CVV hTempVVx = null;
            CVV hTempVVy = null;
            CVV hTempVVtime = null;
            CVV hXbVV = null;
            CVV hYbVV = null;
            CVV hTempVVfq = null;

            try
            {
                hTempVV = CVV.Create(1, 0);
                hTempVVx = CVV.Create(0, 0);
                hTempVVy = CVV.Create(0, 0);
                hTempVVtime = CVV.Create(1, 0);
                hXbVV = CVV.Create(1, 0);
                hYbVV = CVV.Create(1, 0);
                hTempVVfq = CVV.Create(0, 0);

                int iTotalLines = hDB.iCountSelLines();
                int iCnt = 0;
                int iLine = hDB.FirstSelLine();    //Define the line to access later by iLine
                String sLineName = String.Empty;
                int iProtect = -1;

                CSYS.ProgName("Applying Automatic Navigation Correction", 1);

                while (hDB.iIsLineValid(iLine) == 1)
                {
                    hDB.LockSymb(iLine, 1, -1);
                    hDB.IGetSymbName(iLine, ref sLineName);
                    CSYS.ProgName(String.Format("Correct line: {0}", sLineName), 0);
                    CSYS.ProgUpdateL(iCnt, iTotalLines);

                    //Get backup of x/y during manual correction
                    hDB.GetChanVV(iLine, XbCh, hXbVV);
                    hDB.GetChanVV(iLine, YbCh, hYbVV);

                    // An empty backup means this line has not been corrected before, so the
                    // current X/Y are copied into the backups with protection lifted just for the
                    // write. Otherwise the working X/Y come from the backups, so each run starts
                    // from the uncorrected positions.
                    if (hXbVV.iLength() == 0)
                    {
                        //Get x/y
                        hDB.GetChanVV(iLine, XCh, hVVx);
                        hDB.GetChanVV(iLine, YCh, hVVy);

                        //Copy x/y to the backup channels
                        iProtect = hDB.iGetChanProtect(XbCh);
                        hDB.SetChanProtect(XbCh, 0);
                        hDB.PutChanVV(iLine, XbCh, hVVx);
                        hDB.SetChanProtect(XbCh, iProtect);

                        iProtect = hDB.iGetChanProtect(YbCh);
                        hDB.SetChanProtect(YbCh, 0);
                        hDB.PutChanVV(iLine, YbCh, hVVy);
                        hDB.SetChanProtect(YbCh, iProtect);
                    }
                    else
                    {
                        hVVx.Copy(hXbVV);
                        hVVy.Copy(hYbVV);
                    }

                    int iVVxLength = hVVx.iLength();
                    int iVVyLength = hVVy.iLength();
                    //If the line does not have valid data (ie. all dummies) don't try to do navigation correction on that line
                    if (iVVxLength == 0 || hVVx.iFindDum(0, iVVxLength - 1, 1, 0) == -1 || iVVyLength == 0 || hVVy.iFindDum(0, iVVyLength - 1, 1, 0) == -1)
                    {
                        // The skip path must still unlock the line and advance, or the loop would
                        // stay on the same line.
                        hDB.UnLockSymb(iLine);

                        iLine = hDB.NextSelLine(iLine);
                        iCnt++;
                    }
                    else
                    {
                        //Quality mask
                        if (m_iCorrFQ == 1)
                        {
                            // Builds the _corr values. Dummies are first set to m_rFQMax + 0.0001,
                            // whatever DummyRange then dummies becomes -1, and the values set
                            // aside turn back into dummies. Without the first replace, the -1
                            // replace would also catch the original dummies. With a range of 1 to
                            // 3, a dummy becomes 3.0001 and then a dummy again, while any point
                            // that DummyRange removes is stored as -1, the class where the symbol
                            // ranges start.
                            hDB.GetChanVV(iLine, FQCh, hTempVVfq);
                            hTempVV.Copy(hTempVVfq);
                            CVVU.SearchReplace(hTempVV, -1e32, m_rFQMax + 0.0001);
                            CVVU.DummyRange(hTempVV, m_rFQMin, m_rFQMax + 0.0001, 0, 1);
                            CVVU.SearchReplace(hTempVV, -1e32, -1);
                            CVVU.SearchReplace(hTempVV, m_rFQMax + 0.0001, -1e32);

                            hTempVVx.Copy(hTempVV);
                            //This allow to save a ini/log compatible FQ channel
                            hDB.PutChanVV(iLine, FQModCh, hTempVVx);

                            //This Mask allow proper correction - interpolation of the channel
                            hTempVVy.Copy(hTempVVx);
                            // The mask is a copy of those values, run through CVVU.Interp, with -1
                            // then turned into dummy. It is written to the mask channel and
                            // applied to X and Y, so the positions of points marked -1 become
                            // dummy.
                            CVVU.Interp(hTempVVy, 1, 1);
                            CVVU.SearchReplace(hTempVVy, -1, -1e32);
                            hDB.PutChanVV(iLine, FQMaskCh, hTempVVy);

                            CVVU.Mask(hVVx, hTempVVy);
                            CVVU.Mask(hVVy, hTempVVy);

                            // This is the same validity test as at the top of the loop. When the
                            // mask still has valid points, the gaps in X and Y are interpolated if
                            // filling is on and the other corrections follow. Otherwise X/Y are
                            // written as masked and the line ends here, skipping the zero, repeat,
                            // time and manual steps.
                            iVVxLength = hTempVVy.iLength();
                            if (hTempVVy.iFindDum(0, iVVxLength - 1, 1, 0) != -1)
                            {
                                iVVxLength = hVVx.iLength();
                                if (m_iReplacePts == 1 && (hVVx.iFindDum(0, iVVxLength - 1, 1, 0) != -1))
                                {
                                    CVVU.Interp(hVVx, 2, 1);
                                }
                                iVVyLength = hVVy.iLength();
                                if (m_iReplacePts == 1 && (hVVy.iFindDum(0, iVVyLength - 1, 1, 0) != -1))
                                {
                                    CVVU.Interp(hVVy, 2, 1);
                                }
                            }
                            else
                            {
                                hDB.PutChanVV(iLine, XCh, hVVx);
                                hDB.PutChanVV(iLine, YCh, hVVy);

                                hDB.UnLockSymb(iLine);

                                iLine = hDB.NextSelLine(iLine);
                                iCnt++;

                                continue;
                            }
                        }

                        //With navcorr
                        if (m_iCorrPosZero == 1)
                        {
                            // Dummies positions in the range 0.0 to 0.0, with X and Y handled
                            // separately, so a point with only one zero coordinate loses just that
                            // coordinate before any interpolation.
                            CVVU.DummyRange(hVVx, 0.0, 0.0, 1, 1);
                            CVVU.DummyRange(hVVy, 0.0, 0.0, 1, 1);

                            iVVxLength = hVVx.iLength();
                            if (m_iReplacePts == 1 && (hVVx.iFindDum(0, iVVxLength - 1, 1, 0) != -1))
                            {
                                CVVU.Interp(hVVx, 2, 1);
                            }

                            iVVyLength = hVVy.iLength();
                            if (m_iReplacePts == 1 && (hVVy.iFindDum(0, iVVyLength - 1, 1, 0) != -1))
                            {
                                CVVU.Interp(hVVy, 2, 1);
                            }
                        }

                        // DummyRepeat dummies repeated values in X and in Y separately;
                        // interpolation follows when filling is on.
                        if (m_iCorrPosRep == 1)
                        {
                            CVVU.DummyRepeat(hVVx, 0);
                            CVVU.DummyRepeat(hVVy, 0);

                            iVVxLength = hVVx.iLength();
                            if (m_iReplacePts == 1 && (hVVx.iFindDum(0, iVVxLength - 1, 1, 0) != -1))
                            {
                                CVVU.Interp(hVVx, 2, 1);
                            }

                            iVVyLength = hVVy.iLength();
                            if (m_iReplacePts == 1 && (hVVy.iFindDum(0, iVVyLength - 1, 1, 0) != -1))
                            {
                                CVVU.Interp(hVVy, 2, 1);
                            }
                        }

                        //Repeated time corrections
                        if (m_iCorrTimeRep == 1)
                        {
                            // Time is the only channel besides X/Y that the pass writes to:
                            // repeated times are dummied, optionally interpolated and saved back
                            // to the time channel.
                            hDB.GetChanVV(iLine, TimeCh, hTempVVtime);

                            CVVU.DummyRepeat(hTempVVtime, 0);

                            iVVxLength = hTempVVtime.iLength();
                            if (m_iReplacePts == 1 && (hTempVVtime.iFindDum(0, iVVxLength - 1, 1, 0) != -1))
                            {
                                CVVU.Interp(hTempVVtime, 2, 1);
                            }

                            hDB.PutChanVV(iLine, TimeCh, hTempVVtime);
                        }

                        //Apply the automatic correction
                        hDB.PutChanVV(iLine, XCh, hVVx);
                        hDB.PutChanVV(iLine, YCh, hVVy);

                        //Backup variables to manaul correction
                        if (m_iManual != 0)
                        {
                            // The manual copy is masked by the _corr values when quality
                            // correction ran, or else by the raw quality channel if one exists, so
                            // picks can snap only to points that are not dummy there. SetLen(0)
                            // clears whatever the previous line left in hTempVV, so a line without
                            // quality data is copied unmasked.
                            hVVxm.Copy(hVVx);
                            hVVym.Copy(hVVy);
                            hTempVV.SetLen(0);
                            if (m_iCorrFQ == 1)
                            {hDB.GetChanVV(iLine, FQModCh, hTempVV);}
                            else if (hDB.FindSymb(m_strFQCh, 2) != -1)
                            {hDB.GetChanVV(iLine, FQCh, hTempVV);}
                            if (hTempVV.iLength() != 0)
                            {
                                CVVU.Mask(hVVxm, hTempVV);
                                CVVU.Mask(hVVym, hTempVV);
                            }

                            hDB.PutChanVV(iLine, XmCh, hVVxm);
                            hDB.PutChanVV(iLine, YmCh, hVVym);
                        }

                        hDB.UnLockSymb(iLine);

                        iLine = hDB.NextSelLine(iLine);
                        iCnt++;
                    }
                }//While

            }
            finally
            {
                if (hTempVV != null) { hTempVV.Dispose(); }
                if (hTempVVx != null) { hTempVVx.Dispose(); }
                if (hTempVVy != null) { hTempVVy.Dispose(); }
                if (hTempVVtime != null) { hTempVVtime.Dispose(); }
                if (hXbVV != null) { hXbVV.Dispose(); }
                if (hYbVV != null) { hYbVV.Dispose(); }
                if (hTempVVfq != null) { hTempVVfq.Dispose(); }
            }
        }

        /// <summary>
        /// Runs the interactive jump-correction loop on the map. It points the database X/Y roles
        /// at the masked copies, redraws symbols and paths from them, then keeps asking for picks
        /// until the user escapes. Each accepted pick set is tied to one line and to point indices
        /// on it. The segment between the first and last index is replaced in the real X/Y, drawn
        /// in red and written back, and one question at the end commits or discards every edit.
        /// </summary>
        private void ApplyManualCorrection(CEDB hEDB, int XmCh, int YmCh, int XCh, int YCh, CVV hVVx, CVV hVVy, CVV hVVxm, CVV hVVym, int iProtXCh, int iProtYCh)
        {
            CEMAP hEMAP = null;
            CMAP hMAP = null;
            CDB hDB = null;
            CMVIEW hMVIEW = null;
            CVV hMPxVV = null;
            CVV hMPyVV = null;
            CVV hCloseNVV = null;

            CVV hTempXVV = null;
            CVV hTempYVV = null;

            //The 4 expanded coordinates by 0.1 vol of the original polyline
            CVV hXmVV = null;
            CVV hXMVV = null;
            CVV hYmVV = null;
            CVV hYMVV = null;
            CVV hLineVV = null;

            try
            {

                //Variable declarations
                hMPxVV = CVV.Create(1, 0);
                hMPyVV = CVV.Create(1, 0);
                hCloseNVV = CVV.Create(0, 0);

                hTempXVV = CVV.Create(1, 0);
                hTempYVV = CVV.Create(1, 0);

                //Activate or load the current Map
                hEMAP = CEMAP.Load(m_strMap);

                //Make sure that the data view is active
                hEMAP.iSetCurrentView("*Data");
                // The Data view is made current before any plotting or picking, so the tools run
                // below and the red polylines work in that view.
                hEMAP.ActivateView("*Data");

                //Get the DB object to the site.gdb so that we may select displayed line as source to move
                hDB = hEDB.Lock();

                //Check if the classed symbol view exist
                int iFQSymbCh = hDB.FindSymb(m_strSymbCh, 2);

                //Set channels being used for XY to the Mask
                hDB.SetXYZChan(0, m_strXmCh);
                hDB.SetXYZChan(1, m_strYmCh);

                // The X/Y roles now point at the masked channels, so the symbol and path tools run
                // next draw the masked positions; the lock is released before they run.
                hEDB.UnLock();

                //Update the classsym view
                if (m_iInt == 1 && iFQSymbCh != -1)
                {
                    // The classed symbols are redrawn only when the symbol channel exists in the
                    // database.
                    CSYS.iRunGX("uceclasymb");
                }

                // These settings feed ucepath; a non-zero return from either tool cancels the run.
                CSYS.SetString("UCEPATH", "LINE_THICKNESS", "0.15");
                CSYS.SetString("UCEPATH", "TICKFLAG", "0");
                CSYS.SetString("UCEPATH", "LABEL_FORMAT", "TL");
                CSYS.SetString("UCEPATH", "LABEL_LOCATION", "0");
                CSYS.SetString("UCEPATH", "LABEL_DIR", "0");
                CSYS.SetString("UCEPATH", "LABEL_COMPASS", "-1");
                CSYS.SetString("UCEPATH", "LABEL_SIZE", "2.5");
                CSYS.SetString("UCEPATH", "LABEL_WEIGHT", "0");
                CSYS.SetString("UCEPATH", "H_OFFSET", "2.0");
                CSYS.SetString("UCEPATH", "V_OFFSET", "0");
                CSYS.SetString("UCEPATH", "GAP", "0");
                CSYS.SetString("UCEPATH", "LINE_COLOR", "K");
                CSYS.SetString("UCEPATH", "LABEL_COLOR", "K");

                //Draw the black path
                if (CSYS.iRunGX("symbols.gx") != 0) { CSYS.Cancel(); }

                if (CSYS.iRunGX("ucepath.gx") != 0) { CSYS.Cancel(); }

                //Update the view to use zoom for manual correction
                hEMAP.SetWindowState(2);
                // The window state and full-map view are set before picking, and the state is set
                // back to 1 once the session ends.
                CSYS.DoCommand("[ID] ID_MAPNAV_FULLMAP");

                // The database stays locked, with all four channels locked for writing, for the
                // whole picking session.
                hDB = hEDB.Lock();

                //To find the line picked by user.
                hDB.LockSymb(XmCh, 1, -1);
                hDB.LockSymb(YmCh, 1, -1);
                hDB.LockSymb(XCh, 1, -1);
                hDB.LockSymb(YCh, 1, -1);

                // The rectangles are built once from the current X/Y, so GetClosestLine tests
                // picks against positions as they stood before this session's edits.
                BoundingRects(hDB, XCh, YCh, ref hXmVV, ref hXMVV, ref hYmVV, ref hYMVV, ref hLineVV);

                //prompt user to select line pts or polyline pts
                System.Text.StringBuilder sInst = new System.Text.StringBuilder();
                sInst.AppendFormat("Follow the description below:");
                sInst.AppendLine();
                sInst.AppendLine();

                if (m_iManual == 1)
                {
                    sInst.AppendLine("   Step 1: Pick original points to be moved (right mouse click and press 'done' when finished).");
                    sInst.AppendLine();
                    sInst.AppendLine("   Step 2: Pick new locations for the original points (right mouse click and press 'done' when finished).");
                    sInst.AppendLine();
                    sInst.AppendLine("   Step 3: Select another section/line for correction, or hit Esc to finish.");
                }
                else //iManual == 2
                {
                    sInst.AppendLine("   Step 1: Pick start/end points of a segment to straighten (right mouse click and press 'done' when finished).");
                    sInst.AppendLine();
                    sInst.AppendLine("   Step 2: Select another section/line for correction, or hit Esc to finish.");
                }
                sInst.AppendLine();
                sInst.AppendLine("NOTE: Do not resize the map during the correction(s)!");

                CSYS.DisplayMessage("UCENAVCORR", sInst.ToString());

                int iEscape = 0;
                int iNumOrig = 0;
                int iNumNew = 0;

                // Each pass handles one correction; iEscape becomes 1 when iGetPolyLine returns 1,
                // which ends the session.
                do
                {
                    sInst.Length = 0;
                    if (m_iManual == 1)
                    {
                        sInst.Append("Pick original points to be moved (right mouse click and press 'done' when finished)...");
                    }
                    else
                    {
                        sInst.Append("Pick begin/end points to straghten (right mouse click and press 'done' when finished)...");
                    }

                    // In straight-line mode the pick repeats until exactly two points are given;
                    // poly-line mode accepts any number.
                    do
                    {
                        if (hEMAP.iGetPolyLine(sInst.ToString(), hMPxVV, hMPyVV) == 1)
                        {
                            iEscape = 1;
                            break;
                        }
                        iNumOrig = hMPxVV.iLength();

                        if (m_iManual == 2 && iNumOrig != 2)
                        {
                            sInst.Length = 0;
                            sInst.Append("Pick only start and end points of the segment to straighten!");
                            sInst.Append(" Do it again to pick start/end points");
                            CSYS.DisplayMessage("UCENAVCORR", sInst.ToString());
                        }
                    } while (m_iManual == 2 && iNumOrig != 2);

                    if (iEscape == 1)
                    {
                        break;
                    }

                    int iCloseLine = -1;
                    int iLine = -1;
                    // Every picked point must resolve to the same line; a point outside all
                    // rectangles or on another line rejects the whole set.
                    for (int iCnt = 0; iCnt < hMPxVV.iLength(); iCnt++)
                    {
                        iLine = GetClosestLine(hDB, XCh, YCh, hMPxVV.rGetReal(iCnt), hMPyVV.rGetReal(iCnt), hXmVV, hXMVV, hYmVV, hYMVV, hLineVV);

                        if (iLine == -1)
                        {
                            CSYS.DisplayMessage("UCENAVCORR", "Unable to locate the line. Please try again.");
                            iEscape = 1;
                            break;
                        }

                        if (iCnt > 0)
                        {
                            if (iCloseLine != iLine)
                            {
                                CSYS.DisplayMessage("UCENAVCORR", "Not all the points belong to the same line. Please pick the points again.");
                                iEscape = 1;
                                break;
                            }
                        }
                        iCloseLine = iLine;
                    }//for each point

                    // iEscape is reset before continue because continue in a do-while tests the
                    // loop condition, and a value of 1 would end the session instead of asking
                    // again.
                    if (iEscape == 1)
                    {
                        iEscape = 0;
                        continue;
                    }

                    //////////////////////////////Validation and valid data found/////////////////////////
                    hDB.LockSymb(iLine, 1, -1);
                    String sLineName = String.Empty;
                    hDB.IGetSymbName(iLine, ref sLineName);

                    //From this point on the data have already been backed up by the GX.

                    //use iCloseLine to get the current original x/y
                    hDB.GetChanVV(iLine, XCh, hVVx);
                    hDB.GetChanVV(iLine, YCh, hVVy);

                    //use iCloseLine to get current masked x/y
                    hDB.GetChanVV(iLine, XmCh, hVVxm);
                    hDB.GetChanVV(iLine, YmCh, hVVym);

                    hDB.UnLockSymb(iLine);

                    // iMaxGap gets the index nearest the first pick and iMinGap the index nearest
                    // the last; they are swapped below if needed so that iMaxGap is the lower one.
                    int iMaxGap = -1, iMinGap = -1;

                    hCloseNVV.SetLen(iNumOrig);
                    for (int iCnt = 0; iCnt < iNumOrig; iCnt++)
                    {
                        //For each point picked, get the closest point on the masked x/y
                        double rOrigX = hMPxVV.rGetReal(iCnt);
                        double rOrigY = hMPyVV.rGetReal(iCnt);

                        // Indices come from the masked copy, so a pick can only snap to a point
                        // that the quality mask kept; the same index is then used in the unmasked
                        // X/Y.
                        int iClosest = CVVU.iCloseXY(hVVxm, hVVym, rOrigX, rOrigY); //using masked x/y

                        if (iCnt == 0) { iMaxGap = iClosest; }
                        if (iCnt == iNumOrig - 1) { iMinGap = iClosest; }

                        hCloseNVV.SetInt(iCnt, iClosest);
                    }//next point picked

                    // Poly-line mode asks for the same number of new points and writes each new
                    // position into the masked copy at the index matched to the original pick, in
                    // pick order. Escaping here leaves the whole session, not just this
                    // correction.
                    if (m_iManual == 1)
                    {
                        //Now go back to view and collect new positions of points.
                        do
                        {
                            if (hEMAP.iGetPolyLine("Pick new locations for the original points (right mouse click and press 'done' when finished)...", hMPxVV, hMPyVV) == 1)
                            {
                                iEscape = 1;
                                break;
                            }
                            iNumNew = hMPxVV.iLength();

                            if (iNumOrig != iNumNew)
                            {
                                CSYS.DisplayMessage("UCENAVCORR", String.Format("The number of points must be the same number picked before! Do it again to pick {0} points.", iNumOrig));
                            }
                        } while (iNumOrig != iNumNew);

                        if (iEscape == 1)
                        {
                            break;
                        }

                        //make new polyline to merge back with old
                        hCloseNVV.SetLen(iNumOrig);
                        for (int iCnt = 0; iCnt < iNumOrig; iCnt++)
                        {
                            double rPosX = hMPxVV.rGetReal(iCnt);
                            double rPosY = hMPyVV.rGetReal(iCnt);
                            int iPos = hCloseNVV.iGetInt(iCnt);

                            //Set the masked x/y variables which is the original x/y but the point picked be replaced by the new position
                            hVVxm.SetReal(iPos, rPosX);
                            hVVym.SetReal(iPos, rPosY);
                        }//next point picked
                    }

                    //Get min/max gaps 
                    if (iMaxGap > iMinGap)
                    {
                        int iTempGap = iMinGap;
                        iMinGap = iMaxGap;
                        iMaxGap = iTempGap;
                    }

                    // Example: nearest indices of 120 for the first pick and 85 for the last are
                    // swapped to 85 and 120, giving a segment of 120 - 85 + 1 = 36 points.
                    int iGapLength = iMinGap - iMaxGap + 1;

                    //Merge back to the old x/y
                    hTempXVV.SetLen(iGapLength);
                    hTempYVV.SetLen(iGapLength);

                    //To apply the interpolation always create new CVVs
                    hTempXVV.Copy2(0, hVVxm, iMaxGap, iGapLength);
                    hTempYVV.Copy2(0, hVVym, iMaxGap, iGapLength);

                    if (m_iManual == 2)
                    {
                        // Straight-line mode dummies every point between the two ends, iGapLength
                        // - 2 values from index 1. For 36 points, indices 1 to 34 become dummy and
                        // only 0 and 35 remain, so interpolation can redraw the segment between
                        // them.
                        hTempXVV.SetRealN(1, iGapLength - 2, -1e32);
                        hTempYVV.SetRealN(1, iGapLength - 2, -1e32);
                    }

                    // Without filling, the dummies stay in the segment and are copied into X/Y as
                    // dummies.
                    if (m_iReplacePts == 1)
                    {
                        CVVU.Interp(hTempXVV, 2, 1);
                        CVVU.Interp(hTempYVV, 2, 1);
                    }

                    // Only the segment range of the real X/Y is overwritten; points outside it
                    // keep their values, including those that the mask hid.
                    hVVx.Copy2(iMaxGap, hTempXVV, 0, iGapLength);
                    hVVy.Copy2(iMaxGap, hTempYVV, 0, iGapLength);

                    //Plot a polyline in red
                    hMAP = hEMAP.Lock();
                    hMVIEW = CMVIEW.Create(hMAP, "Data", 2);
                    double r1mm = hMVIEW.rScaleMM();
                    hMVIEW.StartGroup(sLineName, 1);
                    hMVIEW.ClipMode(0);
                    hMVIEW.LineThick(0.5 * r1mm);
                    hMVIEW.LineColor(CMVIEW.iColor("R"));
                    hMVIEW.LineStyle(0, 0.0);
                    hMVIEW.PolyLine(0, hVVx, hVVy);
                    hEMAP.UnLock();

                    hEMAP.Redraw();

                    // X/Y are written after every correction, so later picks on the same line see
                    // the result; the commit question decides whether the changes stay.
                    hDB.LockSymb(iLine, 1, -1);
                    hDB.PutChanVV(iLine, XCh, hVVx);
                    hDB.PutChanVV(iLine, YCh, hVVy);
                    hDB.UnLockSymb(iLine);

                } while (iEscape == 0);

                //Restore protection status
                hDB.SetChanProtect(XCh, iProtXCh);
                hDB.SetChanProtect(YCh, iProtYCh);

                //Release the channels
                hDB.UnLockSymb(XCh);
                hDB.UnLockSymb(YCh);
                hDB.UnLockSymb(XmCh);
                hDB.UnLockSymb(YmCh);
                // Protection saved by Execute has been restored and the channels unlocked just
                // above, and one answer here commits or discards every correction of the session.
                if (CSYS.iDisplayQuestion("UCENAVCORR", "Commit the manual correction(s)?") == 1)
                {
                    hDB.Commit();
                }
                else
                {
                    hDB.Discard();
                }

                // Puts the window back after the zoomed picking view.
                hEMAP.SetWindowState(1);
            }
            finally
            {
                //Cleanup before exit
                if (hEDB.iIsLocked() == 1)
                {
                    hEDB.UnLock();
                    hDB.Dispose();
                }

                // The map is unlocked only if a path left it locked, and every VV created above is
                // disposed whatever happened.
                if (hEMAP != null && hEMAP.iIsLocked() == 1)
                {
                    hEMAP.UnLock();
                    hMAP.Dispose();
                }

                if (hMVIEW != null) { hMVIEW.Dispose(); }
                if (hMPxVV != null) { hMPxVV.Dispose(); }
                if (hMPyVV != null) { hMPyVV.Dispose(); }
                if (hCloseNVV != null) { hCloseNVV.Dispose(); }
                if (hTempXVV != null) { hTempXVV.Dispose(); }
                if (hTempYVV != null) { hTempYVV.Dispose(); }
                if (hXmVV != null) { hXmVV.Dispose(); }
                if (hXMVV != null) { hXMVV.Dispose(); }
                if (hYmVV != null) { hYmVV.Dispose(); }
                if (hYMVV != null) { hYMVV.Dispose(); }
                if (hLineVV != null) { hLineVV.Dispose(); }
            }
        }

        /// <summary>
        /// Builds a search rectangle for each selected line from the min and max of its X and Y, in
        /// selection order, with hLineVV holding the matching line handle. A line's average spacing
        /// is its rectangle diagonal divided by its point count less one, and the largest spacing
        /// over all lines pads every rectangle. The long side grows by that spacing, the short side
        /// by a quarter of its own extent or that spacing, whichever is larger.
        /// </summary>
        private void BoundingRects(CDB hDB, int XCh, int YCh, ref CVV hXmVV, ref CVV hXMVV, ref CVV hYmVV, ref CVV hYMVV, ref CVV hLineVV)
        {
            CVV hTempXVV = null;
            CVV hTempYVV = null;
            CST hST = null;

            try
            {
                CSYS.ProgName("Get path into memory", 1);

                double rDistance = -1e32;
                double rDistSq = -1e32;
                double rMaxDist = -1.0;

                int iLine = hDB.FirstSelLine();
                int iCnt = 0;
                int iNumLines = hDB.iCountSelLines();

                //Create the local CVVs
                hTempXVV = CVV.Create(1, 0);
                hTempYVV = CVV.Create(1, 0);
                // The VVs are sized by the count of selected lines. GetClosestLine counts the
                // selection again, so the selection must not change between the two calls.
                hXmVV = CVV.Create(1, iNumLines);
                hXMVV = CVV.Create(1, iNumLines);
                hYmVV = CVV.Create(1, iNumLines);
                hYMVV = CVV.Create(1, iNumLines);
                hLineVV = CVV.Create(0, iNumLines);

                hST = CST.Create();

                while (hDB.iIsLineValid(iLine) == 1)
                {
                    hDB.LockSymb(iLine, 0, -1);
                    String sLineName = String.Empty;
                    hDB.IGetSymbName(iLine, ref sLineName);
                    CSYS.ProgName(String.Format("Processing line: {0}", sLineName), 0);
                    CSYS.ProgUpdateL(iCnt, iNumLines);

                    hDB.GetChanVV(iLine, XCh, hTempXVV);
                    hDB.GetChanVV(iLine, YCh, hTempYVV);
                    // ReFidVV is applied to X with Y as reference before the ranges and the length
                    // are taken.
                    hTempXVV.ReFidVV(hTempYVV);

                    int iNum = hTempXVV.iLength();

                    hST.Reset();
                    CVV.Statistics(hST, hTempXVV);
                    double rMinX = hST.rGetInfo(3);
                    double rMaxX = hST.rGetInfo(4);

                    hST.Reset();
                    CVV.Statistics(hST, hTempYVV);
                    double rMinY = hST.rGetInfo(3);
                    double rMaxY = hST.rGetInfo(4);

                    // Example: a line from (0, 0) to (1000, 40) with 101 points has a diagonal of
                    // about 1000.8, which gives a spacing of about 10.008.
                    rDistSq = (rMinX - rMaxX) * (rMinX - rMaxX) + (rMinY - rMaxY) * (rMinY - rMaxY);
                    rDistance = CMATH.rSqrt(rDistSq) / (iNum - 1);
                    if (rDistance > rMaxDist)
                    {
                        rMaxDist = rDistance;
                    }

                    hXmVV.SetReal(iCnt, rMinX);
                    hXMVV.SetReal(iCnt, rMaxX);
                    hYmVV.SetReal(iCnt, rMinY);
                    hYMVV.SetReal(iCnt, rMaxY);
                    hLineVV.SetInt(iCnt, iLine);

                    //increment counter
                    iCnt++;
                    //unlock the line
                    hDB.UnLockSymb(iLine);
                    iLine = hDB.NextSelLine(iLine);
                }

                //Expand the bounding rects
                iCnt = 0;
                while (iCnt < iNumLines)
                {
                    double rMinX = hXmVV.rGetReal(iCnt);
                    double rMinY = hYmVV.rGetReal(iCnt);
                    double rMaxX = hXMVV.rGetReal(iCnt);
                    double rMaxY = hYMVV.rGetReal(iCnt);

                    double rDiffX = rMaxX - rMinX;
                    double rDiffY = rMaxY - rMinY;

                    // Continuing the example with 10.008 as the largest spacing: X widens by
                    // 10.008 on each side. A quarter of the Y extent is 10, which is not above
                    // 10.008, so Y also widens by 10.008.
                    if (rDiffX > rDiffY)
                    {
                        rDistance = rDiffY / 4.0;
                        if (rDistance <= rMaxDist)
                        {
                            rDistance = rMaxDist;
                        }
                        rMinX = rMinX - rMaxDist;
                        rMaxX = rMaxX + rMaxDist;
                        rMinY = rMinY - rDistance;
                        rMaxY = rMaxY + rDistance;
                    }
                    else
                    {
                        rDistance = rDiffX / 4.0;
                        if (rDistance <= rMaxDist)
                        {
                            rDistance = rMaxDist;
                        }
                        rMinX = rMinX - rDistance;
                        rMaxX = rMaxX + rDistance;
                        rMinY = rMinY - rMaxDist;
                        rMaxY = rMaxY + rMaxDist;
                    }

                    hXmVV.SetReal(iCnt, rMinX);
                    hXMVV.SetReal(iCnt, rMaxX);
                    hYmVV.SetReal(iCnt, rMinY);
                    hYMVV.SetReal(iCnt, rMaxY);

                    iCnt++;
                }
            }
            finally
            {
                if (hTempXVV != null) { hTempXVV.Dispose(); }
                if (hTempYVV != null) { hTempYVV.Dispose(); }
                if (hST != null) { hST.Dispose(); }
            }
        }

        /// <summary>
        /// Returns the line whose nearest point lies closest to the given position, searching only
        /// lines whose padded rectangle contains it; -1 means no rectangle contains it. Each
        /// candidate line is read under a read lock, and its closest vertex is found with
        /// CVVU.iCloseXY. The straight distance to that vertex is compared with the best so far,
        /// which starts at 1e32.
        /// </summary>
        private int GetClosestLine(CDB hDB, int XCh, int YCh, double rXfrom, double rYfrom, CVV hXmVV, CVV hXMVV, CVV hYmVV, CVV hYMVV, CVV hLineVV)
        {
            CVV hXVV = null;
            CVV hYVV = null;
            int iClosestLine = -1;

            try
            {
                //Get line
                int iNumLines = hDB.iCountSelLines();

                hXVV = CVV.Create(1, 0);
                hYVV = CVV.Create(1, 0);

                double rXm = -1e32;
                double rXM = -1e32;
                double rYm = -1e32;
                double rYM = -1e32;

                double rDistance = 1e32;

                //Select which line the 
                for (int iCnt = 0; iCnt < iNumLines; iCnt++)
                {
                    // The tests are nested, so each later bound is read only after the earlier
                    // ones pass.
                    rXm = hXmVV.rGetReal(iCnt);
                    if (rXfrom >= rXm)
                    {
                        rXM = hXMVV.rGetReal(iCnt);
                        if (rXfrom <= rXM)
                        {
                            rYm = hYmVV.rGetReal(iCnt);
                            if (rYfrom >= rYm)
                            {
                                rYM = hYMVV.rGetReal(iCnt);
                                if (rYfrom <= rYM)
                                {
                                    int iLineTemp = hLineVV.iGetInt(iCnt);

                                    hDB.LockSymb(iLineTemp, 0, -1);
                                    hDB.GetChanVV(iLineTemp, XCh, hXVV);
                                    hDB.GetChanVV(iLineTemp, YCh, hYVV);
                                    hXVV.ReFidVV(hYVV);

                                    int iNum = hXVV.iLength();
                                    int iPos = CVVU.iCloseXY(hXVV, hYVV, rXfrom, rYfrom);
                                    double rClosestX = hXVV.rGetReal(iPos);
                                    double rClosestY = hYVV.rGetReal(iPos);
                                    double rTempDist = CMATH.rSqrt((rClosestX - rXfrom) * (rClosestX - rXfrom) + (rClosestY - rYfrom) * (rClosestY - rYfrom));

                                    if (rTempDist < rDistance)
                                    {
                                        rDistance = rTempDist;
                                        iClosestLine = iLineTemp;
                                    }
                                    hDB.UnLockSymb(iLineTemp);
                                }
                            }//if
                        }
                    }
                }//for
            }
            finally
            {
                if (hXVV != null) { hXVV.Dispose(); }
                if (hYVV != null) { hYVV.Dispose(); }
            }

            return iClosestLine;
        }

        /// <summary>
        /// Draws the original and corrected paths on the output map and adds a legend. The first
        /// pass points the X/Y roles at the backup channels and plots classed quality symbols,
        /// symbols and a black path, renaming their groups with an _Orig suffix. The second pass
        /// points the roles back at the current channels and plots _corr symbols, symbols and a red
        /// path with a _Corr suffix. The Data view then gets the X channel's projection, and plot
        /// groups other than the new corrected ones are hidden.
        /// </summary>
        private void PlotSymbolMap(CEDB hEDB, double rStMax)
        {
            CEMAP hEMAP = null;
            CMAP hMAP = null;
            CDB hDB = null;
            CMVIEW hMVIEW = null;
            CMVIEW hBaseView = null;
            CIPJ hPrj = null;
            CVM hColours = null;

            String sNewGrp = String.Empty;
            String sNewGrp2 = String.Empty;

            try
            {                
                hDB = hEDB.Lock();
                // The first classed plot uses the original quality channel, if it exists, because
                // the positions plotted are the backups.
                m_strSymbCh = String.Empty;
                if (hDB.FindSymb(m_strFQCh, 2) != -1)
                { m_strSymbCh = m_strFQCh; }
                int iFQSymbCh = hDB.FindSymb(m_strSymbCh, 2);
                hDB.SetXYZChan(0, m_strXbCh);
                hDB.SetXYZChan(1, m_strYbCh);
                String sTitle = String.Empty;
                // The part of the database name taken here becomes the title from which the symbol
                // and path group names are generated.
                hDB.IGetName(0, ref sTitle);
                CSTR.IFileNamePart(sTitle, ref sTitle, 0);
                hEDB.UnLock();

                CSYS.iRunGX("rangedb");

                String sName = String.Empty;
                int iSize = -1;
                String sMapTitle = String.Empty;

                //Create the map
                if (m_iMap != 1)
                {
                    // A map is created unless the user chose to append. The UCENEWMAP settings are
                    // saved, overridden for this map and restored afterwards, so the user's own
                    // values are kept.
                    CSYS.GtString("UCENEWMAP", "MAPNAME", ref sName);
                    iSize = CSYS.iGetInt("UCENEWMAP", "MAPSIZE");
                    sMapTitle = String.Empty;
                    CSYS.GtString("UCENEWMAP", "MAPTITLE", ref sMapTitle);

                    //MapOption
                    CSYS.SetString("UCENEWMAP", "MAPNAME", m_strMap);
                    CSYS.SetInt("UCENEWMAP", "MAPSIZE", 0);//Use the dim set in the sub window
                    CSYS.SetString("UCENEWMAP", "MAPTITLE", "");
                    CSYS.SetString("NEWMAP", "SCAN", "DATA");

                    CSYS.iRunGX("ucenewmap");

                    //Retore original values
                    CSYS.SetString("UCENEWMAP", "MAPNAME", sName);
                    CSYS.SetInt("UCENEWMAP", "MAPSIZE", iSize);
                    CSYS.SetString("UCENEWMAP", "MAPTITLE", sMapTitle);
                }

                hEMAP = CEMAP.Load(m_strMap);

                String sGrpClName = String.Empty;
                String sGrpClOrig = String.Empty;
                // The suffix is added until the name is free: if X_Orig already exists the group
                // becomes X_Orig_Orig, so groups from earlier runs are kept.
                if (iFQSymbCh != -1)
                {
                    CSYS.SetString("UCECLASYMB", "CHANNEL", m_strSymbCh);
                    CSYS.SetString("UCECLASYMB", "WEIGHT", "1");
                    CSYS.SetString("UCECLASYMB", "SIZE", "1");
                    CSYS.SetString("UCECLASYMB", "EDGECOLOR", "K0");
                    CSYS.iRunGX("uceclasymb");

                    hMAP = hEMAP.Lock();
                    hMVIEW = CMVIEW.Create(hMAP, "*Data", 2);

                    //Renaming group
                    CSTR.IGenGroupName("CLSYMB", m_strSymbCh, "", ref sNewGrp);
                    sGrpClName = sNewGrp;
                    do
                    {
                        sGrpClName = String.Format("{0}_Orig", sGrpClName);
                    } while (hMVIEW.iExistGroup(sGrpClName) == 1);

                    hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                    sGrpClOrig = sGrpClName;
                    hMVIEW.Dispose();
                    hEMAP.UnLock();
                }

                CSYS.SetString("UCEPATH", "LINE_THICKNESS", "0.1");
                CSYS.SetString("UCEPATH", "TICKFLAG", "0");
                CSYS.SetString("UCEPATH", "LABEL_FORMAT", "TL");
                CSYS.SetString("UCEPATH", "LABEL_LOCATION", "1");
                CSYS.SetString("UCEPATH", "LABEL_DIR", "0");
                CSYS.SetString("UCEPATH", "LABEL_COMPASS", "-1");
                CSYS.SetString("UCEPATH", "LABEL_SIZE", "2.5");
                CSYS.SetString("UCEPATH", "LABEL_WEIGHT", "0");
                CSYS.SetString("UCEPATH", "H_OFFSET", "2.0");
                CSYS.SetString("UCEPATH", "V_OFFSET", "0");
                CSYS.SetString("UCEPATH", "GAP", "0");
                CSYS.SetString("UCEPATH", "LINE_COLOR", "K");
                CSYS.SetString("UCEPATH", "LABEL_COLOR", "K");
                // The same symbol and path keys are written twice, this set for the original plot
                // and a red set below for the corrected plot; symbols.gx and ucepath.gx read them
                // when they run.
                CSYS.SetString("SYMBOLS", "WEIGHT", "0");
                CSYS.SetString("SYMBOLS", "SIZE", "0.5");
                CSYS.SetString("SYMBOLS", "LINE_COLOR", "kt150");

                int iRet = CSYS.iRunGX("symbols.gx");
                if (iRet != 0) { CSYS.Cancel(); }

                iRet = CSYS.iRunGX("ucepath.gx");
                if (iRet != 0) { CSYS.Cancel(); }

                hMAP = hEMAP.Lock();
                hMVIEW = CMVIEW.Create(hMAP, "*Data", 2);

                //get group name that rangedb use to plot and rename it to mark this symbols as original corrected data
                CSTR.IGenGroupName("SYMB", sTitle, "", ref sNewGrp);
                // The generated name is cut to its first 25 characters before the suffix is added,
                // while the rename still starts from the full generated name.
                CSTR.ISubstr(ref sNewGrp2, sNewGrp, 0, 25);
                sGrpClName = sNewGrp2;
                do
                {
                    sGrpClName = String.Format("{0}_Orig", sGrpClName);
                } while (hMVIEW.iExistGroup(sGrpClName) == 1);
                hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                String sSymbGrp = sGrpClName;

                //get group name that ucepath use to plot and rename it to mark this groups as original corrected data
                CSTR.IGenGroupName("UCEPATH", sTitle, "", ref sNewGrp);
                CSTR.ISubstr(ref sNewGrp2, sNewGrp, 0, 25);
                sGrpClName = sNewGrp2;
                do
                {
                    sGrpClName = String.Format("{0}_Orig", sGrpClName);
                } while (hMVIEW.iExistGroup(sGrpClName) == 1);
                hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                String sPathGrp = sGrpClName;

                hMVIEW.Dispose();
                hEMAP.UnLock();

              
                // For the second pass the symbol channel switches to _corr when quality correction
                // ran, and the X/Y roles point back at the current channels.
                hDB = hEDB.Lock();
                if (m_iCorrFQ == 1)
                {
					m_strSymbCh = m_strFQModCh;
                    iFQSymbCh = hDB.FindSymb(m_strSymbCh, 2);
                }
				
                hDB.SetXYZChan(0, m_strXCh);
                hDB.SetXYZChan(1, m_strYCh);

                //For new map we need to find original projection. 
                int iCh = hDB.GetXYZChanSymb(0);
                // The projection of the current X channel is read while the database is locked and
                // applied to the Data view once the corrected groups are drawn.
                hPrj = CIPJ.Create();
                hDB.GetIPJ(iCh, hPrj);

                hEDB.UnLock();

                //Now the classed fd symbols, trend lines are plotted
                String sGrpClCorr = String.Empty;
                if (m_iCorrFQ == 1 && iFQSymbCh != -1)
                {
                    CSYS.SetString("UCECLASYMB", "CHANNEL", m_strSymbCh);
                    CSYS.SetString("UCECLASYMB", "WEIGHT", "1");
                    CSYS.SetString("UCECLASYMB", "SIZE", "1");
                    CSYS.SetString("UCECLASYMB", "EDGECOLOR", "K0");
                    CSYS.iRunGX("uceclasymb");

                    hMAP = hEMAP.Lock();
                    hMVIEW = CMVIEW.Create(hMAP, "*Data", 2);

                    //Renaming group
                    CSTR.IGenGroupName("CLSYMB", m_strSymbCh, "", ref sNewGrp);
                    sGrpClName = sNewGrp;
                    do
                    {
                        sGrpClName = String.Format("{0}_Corr", sGrpClName);
                    } while (hMVIEW.iExistGroup(sGrpClName) == 1);

                    hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                    sGrpClCorr = sGrpClName;
                    hMVIEW.Dispose();
                    hEMAP.UnLock();
                }

                CSYS.SetString("UCEPATH", "LINE_THICKNESS", "0.1");
                CSYS.SetString("UCEPATH", "TICKFLAG", "0");
                CSYS.SetString("UCEPATH", "LABEL_FORMAT", "TL");
                CSYS.SetString("UCEPATH", "LABEL_LOCATION", "1");
                CSYS.SetString("UCEPATH", "LABEL_DIR", "0");
                CSYS.SetString("UCEPATH", "LABEL_COMPASS", "-1");
                CSYS.SetString("UCEPATH", "LABEL_SIZE", "2.5");
                CSYS.SetString("UCEPATH", "LABEL_WEIGHT", "0");
                CSYS.SetString("UCEPATH", "H_OFFSET", "2.0");
                CSYS.SetString("UCEPATH", "V_OFFSET", "0");
                CSYS.SetString("UCEPATH", "GAP", "0");
                CSYS.SetString("UCEPATH", "LINE_COLOR", "R");
                CSYS.SetString("UCEPATH", "LABEL_COLOR", "R");
                CSYS.SetString("SYMBOLS", "WEIGHT", "0");
                CSYS.SetString("SYMBOLS", "SIZE", "0.5");
                CSYS.SetString("SYMBOLS", "LINE_COLOR", "R");


                CSYS.iRunGX("symbols");

                CSYS.iRunGX("ucepath");

                hMAP = hEMAP.Lock();
                hMVIEW = CMVIEW.Create(hMAP, "*Data", 2);

                hMVIEW.SetIPJ(hPrj);
                hPrj.Dispose();

                //get group name that rangedb use to plot and rename it to mark this symbols as original corrected data
                CSTR.IGenGroupName("SYMB", sTitle, "", ref sNewGrp);
                CSTR.ISubstr(ref sNewGrp2, sNewGrp, 0, 25);
                
                sGrpClName = sNewGrp2;
                do
                {
                    sGrpClName = String.Format("{0}_Corr", sGrpClName);
                } while (hMVIEW.iExistGroup(sGrpClName) == 1);
                hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                String sSymbGrpMo = sGrpClName;

                //get group name that ucepath use to plot and rename it to mark this groups as original corrected data
                CSTR.IGenGroupName("UCEPATH", sTitle, "", ref sNewGrp);
                CSTR.ISubstr(ref sNewGrp2, sNewGrp, 0, 25);
                sGrpClName = sNewGrp2;
                do
                {
                    sGrpClName = String.Format("{0}_Corr", sGrpClName);
                } while (hMVIEW.iExistGroup(sGrpClName) == 1);
                hMVIEW.RenameGroup(sNewGrp, sGrpClName);
                String sPathGrpMo = sGrpClName;

                int iGrp = 0;
                String sGroupName = String.Empty;
                
                m_hViewLST = CLST.Create(1024);

                // Every group is marked, then groups not starting with UCEPATH, CLSYMB or SYMB are
                // unmarked, and the three corrected groups are unmarked below. Hiding the marked
                // groups therefore leaves the new corrected plots and any unrelated groups
                // visible.
                int iCount = hMVIEW.iListGroups(m_hViewLST, 0);//Get the UI Groups list
                hMVIEW.MarkAllGroups(1);
                for (iGrp = 0; iGrp < iCount; iGrp++)
                {
                    m_hViewLST.GtItem(0, iGrp, ref sGroupName);
                    if (CSTR.iStrncmp(sGroupName, "UCEPATH", 7, 0) != 0 && CSTR.iStrncmp(sGroupName, "CLSYMB", 6, 0) != 0 && CSTR.iStrncmp(sGroupName, "SYMB", 4, 0) != 0)
                    {
                        hMVIEW.MarkGroup(sGroupName, 0);
                    }
                }

                // Each original group is moved to the front before its corrected twin, so the
                // corrected group ends up in front.
                if (hMVIEW.iExistGroup(sSymbGrp) == 1)
                {
                    hMVIEW.MoveGroupToFront(sSymbGrp);
                    hMVIEW.MoveGroupToFront(sSymbGrpMo);

                    hMVIEW.MarkGroup(sSymbGrpMo, 0);
                }

                if (hMVIEW.iExistGroup(sPathGrp) == 1)
                {
                    hMVIEW.MoveGroupToFront(sPathGrp);
                    hMVIEW.MoveGroupToFront(sPathGrpMo);
                    hMVIEW.MarkGroup(sPathGrpMo, 0);
                }

                // The classed pair exists only when quality correction ran and the original
                // classed plot was made; otherwise sGrpClOrig is empty.
                if (m_iCorrFQ == 1 && hMVIEW.iExistGroup(sGrpClOrig) == 1)
                {
                    hMVIEW.MoveGroupToFront(sGrpClOrig);
                    hMVIEW.MoveGroupToFront(sGrpClCorr);
                    hMVIEW.MarkGroup(sGrpClCorr, 0);
                }

                hMVIEW.HideMarkedGroups(1);
                hMVIEW.Dispose();

                double rExtXMin = -1e32;
                double rExtYMin = -1e32;
                double rExtXMax = -1e32;
                double rExtYMax = -1e32;
                double rYCorSft = -1e32;

                //First, print the colors along left edge from top:
                double rL = UceDefs.LEGEND_X0 + 2.0;
                // The legend goes on the Base view, under the fixed legend group name.
                hBaseView = CMVIEW.Create(hMAP, "*Base", 2);


                // An existing legend is kept only in an interactive session when the user agrees,
                // and the new rows then start below its extent. Otherwise the old legend is
                // deleted and a new one starts at the fixed offset. In both cases the offset is
                // saved as UCEMAP LEGENDYOFFSET.
                if (hBaseView.iExistGroup(UceDefs.LEGENDRPTGROUP) == 1)
                {
                    //Ask user to keep legend and add legend
                    if (m_iInt == 1 && CSYS.iDisplayQuestion("UceNavCorr", "Would you like to keep existing legend?") != 0)
                    {
                        //Offset it by slightly more than the legend size
                        hBaseView.StartGroup(UceDefs.LEGENDRPTGROUP, 0);

                        hBaseView.GetGroupExtent(UceDefs.LEGENDRPTGROUP, ref rExtXMin, ref rExtYMin, ref rExtXMax, ref rExtYMax, 2);
                        rYCorSft = rExtYMin / UceDefs.PAPER_UCE_YSIZE - UceDefs.LEGENDRPTINCRMT;
                        CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", rYCorSft);
                    }
                    else
                    {
                        hBaseView.DeleteGroup(UceDefs.LEGENDRPTGROUP);
                        hBaseView.StartGroup(UceDefs.LEGENDRPTGROUP, 1);
                        rYCorSft = UceDefs.LEGENDRPTOFFSET;
                        CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", rYCorSft);
                    }
                }
                else
                {
                    hBaseView.StartGroup(UceDefs.LEGENDRPTGROUP, 1);
                    rYCorSft = UceDefs.LEGENDRPTOFFSET;
                    CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", rYCorSft);
                }

                double rLY = UceDefs.LEGEND_Y0 + UceDefs.PAPER_UCE_YSIZE * rYCorSft;
                double r1mm = hBaseView.rScaleMM();
                double rTextSize = r1mm * UceDefs.ARROW_TEXTSIZE;

                String sFont = String.Empty;
                // A return of 1 falls back to a fixed font; the symbol font below is handled the
                // same way.
                int iStatus = CSYS.IiGlobal("MONTAJ.DEFAULT_MAP_FONT", ref sFont);
                if (iStatus == 1)
                {
                    sFont = "TT Arial";
                }

                //Set up text arguments
                hBaseView.TextFont(sFont, 0, 0, 0);
                hBaseView.TextSize(rTextSize * 1.4);
                hBaseView.TextAngle(0.0);

                iStatus = CSYS.IiGlobal("MONTAJ.DEFAULT_SYMBOL_FONT", ref sFont);
                if (iStatus == 1)//not set
                {
                    sFont = "symbols";
                }
                hBaseView.SymbFont(sFont, 1, 2, 0);
                hBaseView.SymbColor(CMVIEW.iColor("k"));
                hBaseView.SymbFillColor(CMVIEW.iColor("k"));
                hBaseView.SymbNumber(2);
                hBaseView.SymbSize(1.0);
                hBaseView.SymbAngle(0.0);

                hBaseView.TextColor(CMVIEW.iColor("k"));
                // Two path rows, black for the original and red for the corrected, each with a 10
                // mm line and four symbols along it; RESETLEGENDY moves rLY to the next row.
                hBaseView.Text("Original Path", rL + 15.0 * r1mm, rLY);

                hBaseView.LineThick(0.15 * r1mm);
                hBaseView.LineStyle(0, 0.0);
                hBaseView.LineColor(CMVIEW.iColor("k"));
                hBaseView.Line(rL, rLY + 1.25 * r1mm, rL + 10.0 * r1mm, rLY + 1.25 * r1mm);

                int iCnt2;
                for (iCnt2 = 1; iCnt2 < 5; iCnt2++)
                {
                    hBaseView.Symbol(rL + 2.0 * iCnt2, rLY + 1.25 * r1mm);
                }

                UceDefs.RESETLEGENDY(ref rLY, ref rYCorSft);

                hBaseView.TextColor(CMVIEW.iColor("k"));
                hBaseView.LineColor(CMVIEW.iColor("r"));
                hBaseView.Text("Corrected Path", rL + 15.0 * r1mm, rLY);
                hBaseView.Line(rL, rLY + 1.25 * r1mm, rL + 10.0 * r1mm, rLY + 1.25 * r1mm);
                hBaseView.SymbColor(CMVIEW.iColor("r"));
                hBaseView.SymbFillColor(CMVIEW.iColor("r"));
                for (iCnt2 = 1; iCnt2 < 5; iCnt2++)
                {
                    hBaseView.Symbol(rL + 2.0 * iCnt2, rLY + 1.25 * r1mm);
                }

                UceDefs.RESETLEGENDY(ref rLY, ref rYCorSft);

                hBaseView.Text("Fix Quality Symbols:", rL, rLY);

                UceDefs.RESETLEGENDY(ref rLY, ref rYCorSft);

                //Now the actual classed symbols
                hColours = CVM.Create(-32, 12);
                // Twelve colours, one for each possible class; the loops below read them by index.
                hColours.SetString(0, "K");
                hColours.SetString(1, "RG");
                hColours.SetString(2, "G");
                hColours.SetString(3, "R128G128B");
                hColours.SetString(4, "RB");
                hColours.SetString(5, "RG128");
                hColours.SetString(6, "GB");
                hColours.SetString(7, "R128G128B128");
                hColours.SetString(8, "G128");
                hColours.SetString(9, "R");
                hColours.SetString(10, "B");
                hColours.SetString(11, "R128");

                String sColour = String.Empty;

                hBaseView.SymbSize(1.0);
                hBaseView.SymbNumber(20);

                // The classes -1 to iNum are split over two rows. With rStMax 4, iNum is 4 and
                // iTop is 3, so the first row shows colours 0 to 2 labelled -1, 0 and 1. iBot is 4
                // - 3 + 2 = 3, so the second row shows colours 3 to 5 labelled 2, 3 and 4. At the
                // cap of 10 each row uses 6 colours, all twelve in total, labelled -1 to 10.
                int iNum = (int)rStMax;
                if (iNum > 10) { iNum = 10; }
                int iTop = iNum / 2 + 1;
                for (iCnt2 = 0; iCnt2 < iTop; iCnt2++)
                {
                    hColours.IGetString(iCnt2, ref sColour);

                    hBaseView.SymbColor(CMVIEW.iColor(sColour));
                    hBaseView.SymbFillColor(CMVIEW.iColor(sColour));
                    hBaseView.Symbol(rL + 1.0 + 9.0 * iCnt2, rLY + 1.0);
                    CSTR.IFormatI(iCnt2 - 1, ref sNewGrp, 2);
                    hBaseView.Text(sNewGrp, rL + 3.0 + 9.0 * iCnt2, rLY);
                }

                UceDefs.RESETLEGENDY(ref rLY, ref rYCorSft);

                int iBot = iNum - iTop + 2;
                for (iCnt2 = 0; iCnt2 < iBot; iCnt2++)
                {
                    hColours.IGetString(iCnt2 + iTop, ref sColour);
                    hBaseView.SymbColor(CMVIEW.iColor(sColour));
                    hBaseView.SymbFillColor(CMVIEW.iColor(sColour));
                    hBaseView.Symbol(rL + 1.0 + 9.0 * iCnt2, rLY + 1.0);
                    CSTR.IFormatI(iCnt2 + iTop - 1, ref sNewGrp, 2);
                    hBaseView.Text(sNewGrp, rL + 3.0 + 9.0 * iCnt2, rLY);
                }

                UceDefs.RESETLEGENDY(ref rLY, ref rYCorSft);

                // The map is unlocked before the window is resized and zoomed to the full map.
                hBaseView.Dispose();
                hEMAP.UnLock();

                hEMAP.SetWindowState(2);
                CSYS.DoCommand("[ID] ID_MAPNAV_FULLMAP");
            }
            finally
            {
                //Cleanup before exit
                if (hEDB.iIsLocked() == 1)
                {
                    hEDB.UnLock();
                    hDB.Dispose();
                }

                // Locks left by an early exit are released here, and the other handles are
                // disposed if they were created.
                if (hEMAP != null && hEMAP.iIsLocked() == 1)
                {
                    hEMAP.UnLock();
                    hMAP.Dispose();
                }

                if (hMVIEW != null) { hMVIEW.Dispose(); }
                if (hBaseView != null) { hBaseView.Dispose(); }
                if (hPrj != null) { hPrj.Dispose(); }
                if (hColours != null) { hColours.Dispose(); }
            }
        }

        /// <summary>
        /// Writes the run settings to the report only when the UCESETUP QCREPORT setting is
        /// non-zero. The values come from the controls and fields as they stand after Execute, and
        /// the report is closed in finally even when writing fails.
        /// </summary>
        private void AddToReport()
        {
            int iQC = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (iQC != 0)
            {
                CWA hWA = null;
                String s = String.Empty;
                try
                {
                    //Open the QC report and start report writing
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWA);
                    uceutils.QCReportHeader(hWA, m_rStartTime, m_rElapsedTime, "Data Preparation");
                    uceutils.QCReportGXInfo(hWA, "Path Corrections/Navigation Correction", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucenavcorr;Run)", 1);

                    //I/P data      parameters
                    uceutils.QCReportContent(hWA, m_lblGDB.Text, m_strGDB, 2);//"Buried Geophysics Quality Control Database"
                    uceutils.QCReportContent(hWA, m_lblLines.Text, m_cmbLines.strGetName(), 2);       //"Displayed Selected or All lines"
                    uceutils.QCReportContent(hWA, m_lblXBackupChannel.Text, m_cmbXBackupChannel.SnapControl.Text, 2);    // "X backup channel    
                    uceutils.QCReportContent(hWA, m_lblYBackupChannel.Text, m_cmbYBackupChannel.SnapControl.Text, 2);    // "Y backup channel    

                    hWA.NewLine();

                    uceutils.QCReportContent(hWA, m_lblOutputMap.Text, m_strMap, 2);     //"Map name"

                    hWA.NewLine();

                    //Correction flag      parameters
                    s = m_cmbQualityChannel.strGetName();
                    // Each optional correction is reported as Yes with its details when its
                    // channel or box is set, and as No otherwise.
                    if (!String.IsNullOrEmpty(s))
                    {
                        uceutils.QCReportContent(hWA, m_lblCorrectQuality.Text, "Yes", 2);
                        uceutils.QCReportContent(hWA, m_lblQualityChannel.Text, s, 3);
                        uceutils.QCReportContent(hWA, m_lblQualityMin.Text, m_reditQualityMin.Text, 3);
                        uceutils.QCReportContent(hWA, m_lblQualityMax.Text, m_reditQualityMax.Text, 3);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_lblCorrectQuality.Text, "No", 2);
                    }

                    s = m_cmbTimeChannel.strGetName();
                    if (!String.IsNullOrEmpty(s))
                    {
                        uceutils.QCReportContent(hWA, m_lblCorrectTime.Text, "Yes", 2);
                        uceutils.QCReportContent(hWA, m_lblTimeChannel.Text, s, 3);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_lblCorrectTime.Text, "No", 2);
                    }
                    if (m_chbCorrectZero.Checked)
                    {
                        uceutils.QCReportContent(hWA, m_chbCorrectZero.SnapControl.Text, "Yes", 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_chbCorrectZero.SnapControl.Text, "No", 2);
                    }
                    if (m_chbCorrectPosition.Checked)
                    {
                        uceutils.QCReportContent(hWA, m_chbCorrectPosition.SnapControl.Text, "Yes", 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_chbCorrectPosition.SnapControl.Text, "No", 2);
                    }

                    hWA.NewLine();

                    // A blank jump mode is reported as No correction; otherwise both the mode and
                    // the fill choice are listed.
                    s = m_cmbManualCorrection.strGetName();
                    if (!String.IsNullOrEmpty(s))
                    {
                        uceutils.QCReportContent(hWA, m_lblManualCorrection.Text, s, 2);
                        uceutils.QCReportContent(hWA, m_lblFillPoints.Text, m_cmbFillPoints.strGetName(), 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hWA, m_lblManualCorrection.Text, "No correction", 2);
                    }

                    hWA.NewLine();
                    hWA.NewLine();
                }
                finally
                {
                    //Close and release report file
                    uceutils.QCReportClose(hWA);
                }
            }//if iQC != 0
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl1;
        private Ixritra.GX.Controls.LabelControl m_lblYBackupChannel;
        private Ixritra.GX.Controls.LabelControl m_lblXBackupChannel;
        private Ixritra.GX.Controls.LabelControl m_lblTimeChannel;
        private Ixritra.GX.Controls.LabelControl m_lblLines;
        private Ixritra.GX.Controls.LabelControl m_lblGDB;
        private Ixritra.GX.Controls.LabelControl m_lblQualityMax;
        private Ixritra.GX.Controls.LabelControl m_lblQualityMin;
        private Ixritra.GX.Controls.LabelControl m_lblQualityChannel;
        /// <summary>
        /// Both range boxes default to -1E+32, which Execute treats as a request to use the
        /// measured quality range.
        /// </summary>
        private Ixritra.GX.Controls.EditRealControl m_reditQualityMax;
        private Ixritra.GX.Controls.EditRealControl m_reditQualityMin;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbQualityChannel;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbYBackupChannel;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbXBackupChannel;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTimeChannel;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbLines;
        /// <summary>
        /// Choosing a database here drives the channel lists and the default output map through the
        /// TextChanged and Leave handlers.
        /// </summary>
        private Ixritra.GX.Controls.FileEditControl m_fedGDB;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl2;
        private Ixritra.GX.Controls.CheckBoxControl m_chbCorrectPosition;
        private Ixritra.GX.Controls.CheckBoxControl m_chbCorrectZero;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl3;
        /// <summary>
        /// Starts disabled and is enabled only while a jump mode other than 0 is chosen.
        /// </summary>
        private Ixritra.GX.Controls.ComboBoxControl m_cmbFillPoints;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbManualCorrection;
        private Ixritra.GX.Controls.LabelControl m_lblFillPoints;
        private Ixritra.GX.Controls.LabelControl m_lblManualCorrection;
        private Ixritra.GX.Controls.LabelControl m_lblCorrectQuality;
        private Ixritra.GX.Controls.LabelControl m_lblCorrectTime;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl4;
        private Ixritra.GX.Controls.LabelControl m_lblOutputMap;
        /// <summary>
        /// Binds the controls to saved settings under UCENAVCORR. Run reloads them with
        /// RefreshControls in batch mode, and the OK handler writes them back. Defaults include
        /// _X_NavCorr and _Y_NavCorr for the backups, S for lines, 2 for the jump mode and 0 for
        /// filling; the MAP entry has no control and is written by the file-box handlers.
        /// </summary>
        private Ixritra.GX.Controls.INI ini;
        /// <summary>
        /// Its file need not exist, so a new output map name can be typed.
        /// </summary>
        private Ixritra.GX.Controls.FileEditControl m_fedOutputMap;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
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
            Ixritra.GX.Controls.StringParameter stringParameter9 = new Ixritra.GX.Controls.StringParameter();
            this.m_chbCorrectPosition = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_chbCorrectZero = new Ixritra.GX.Controls.CheckBoxControl();
            this.m_reditQualityMin = new Ixritra.GX.Controls.EditRealControl();
            this.m_reditQualityMax = new Ixritra.GX.Controls.EditRealControl();
            this.m_cmbXBackupChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbYBackupChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbLines = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_fedGDB = new Ixritra.GX.Controls.FileEditControl();
            this.m_cmbQualityChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbTimeChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbFillPoints = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbManualCorrection = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblYBackupChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_lblXBackupChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_lblLines = new Ixritra.GX.Controls.LabelControl();
            this.m_lblGDB = new Ixritra.GX.Controls.LabelControl();
            this.m_lblQualityMax = new Ixritra.GX.Controls.LabelControl();
            this.m_lblQualityMin = new Ixritra.GX.Controls.LabelControl();
            this.m_lblQualityChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_lblTimeChannel = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl2 = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblCorrectQuality = new Ixritra.GX.Controls.LabelControl();
            this.m_lblCorrectTime = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl3 = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblFillPoints = new Ixritra.GX.Controls.LabelControl();
            this.m_lblManualCorrection = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl4 = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_fedOutputMap = new Ixritra.GX.Controls.FileEditControl();
            this.m_lblOutputMap = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.groupBoxControl1.SuspendLayout();
            this.groupBoxControl2.SuspendLayout();
            this.groupBoxControl3.SuspendLayout();
            this.groupBoxControl4.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chbCorrectPosition
            // 
            this.m_chbCorrectPosition.AutoSize = true;
            this.m_chbCorrectPosition.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbCorrectPosition.ErrorProviderBuddy = null;
            this.m_chbCorrectPosition.Location = new System.Drawing.Point(19, 197);
            this.m_chbCorrectPosition.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectPosition.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectPosition.Name = "m_chbCorrectPosition";
            this.m_chbCorrectPosition.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectPosition.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectPosition.Size = new System.Drawing.Size(182, 17);
            this.m_chbCorrectPosition.TabIndex = 5;
            this.m_chbCorrectPosition.Text = "Correct for positional double hits";
            // 
            // m_chbCorrectZero
            // 
            this.m_chbCorrectZero.AutoSize = true;
            this.m_chbCorrectZero.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_chbCorrectZero.ErrorProviderBuddy = null;
            this.m_chbCorrectZero.Location = new System.Drawing.Point(19, 172);
            this.m_chbCorrectZero.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectZero.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectZero.Name = "m_chbCorrectZero";
            this.m_chbCorrectZero.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectZero.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.m_chbCorrectZero.Size = new System.Drawing.Size(143, 17);
            this.m_chbCorrectZero.TabIndex = 4;
            this.m_chbCorrectZero.Text = "Correct for zero position";
            // 
            // m_reditQualityMin
            // 
            this.m_reditQualityMin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_reditQualityMin.DefaultValue = -1E+32;
            this.m_reditQualityMin.Enabled = false;
            this.m_reditQualityMin.ErrorProviderBuddy = null;
            this.m_reditQualityMin.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_reditQualityMin.Location = new System.Drawing.Point(159, 73);
            this.m_reditQualityMin.MaximumLength = 32767;
            this.m_reditQualityMin.MaximumValue = -1E+32;
            this.m_reditQualityMin.MinimumValue = -1E+32;
            this.m_reditQualityMin.Name = "m_reditQualityMin";
            this.m_reditQualityMin.Required = false;
            this.m_reditQualityMin.Size = new System.Drawing.Size(123, 21);
            this.m_reditQualityMin.TabIndex = 1;
            // 
            // m_reditQualityMax
            // 
            this.m_reditQualityMax.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_reditQualityMax.DefaultValue = -1E+32;
            this.m_reditQualityMax.Enabled = false;
            this.m_reditQualityMax.ErrorProviderBuddy = null;
            this.m_reditQualityMax.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_reditQualityMax.Location = new System.Drawing.Point(159, 98);
            this.m_reditQualityMax.MaximumLength = 32767;
            this.m_reditQualityMax.MaximumValue = -1E+32;
            this.m_reditQualityMax.MinimumValue = -1E+32;
            this.m_reditQualityMax.Name = "m_reditQualityMax";
            this.m_reditQualityMax.Required = false;
            this.m_reditQualityMax.Size = new System.Drawing.Size(123, 21);
            this.m_reditQualityMax.TabIndex = 2;
            // 
            // m_cmbXBackupChannel
            // 
            this.m_cmbXBackupChannel.DataSource = null;
            this.m_cmbXBackupChannel.DefaultValue = "";
            this.m_cmbXBackupChannel.ErrorProviderBuddy = null;
            this.m_cmbXBackupChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbXBackupChannel.Force = false;
            this.m_cmbXBackupChannel.Location = new System.Drawing.Point(130, 73);
            this.m_cmbXBackupChannel.Name = "m_cmbXBackupChannel";
            this.m_cmbXBackupChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbXBackupChannel.Required = true;
            this.m_cmbXBackupChannel.Size = new System.Drawing.Size(180, 21);
            this.m_cmbXBackupChannel.TabIndex = 2;
            // 
            // m_cmbYBackupChannel
            // 
            this.m_cmbYBackupChannel.DataSource = null;
            this.m_cmbYBackupChannel.DefaultValue = "";
            this.m_cmbYBackupChannel.ErrorProviderBuddy = null;
            this.m_cmbYBackupChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbYBackupChannel.Force = false;
            this.m_cmbYBackupChannel.Location = new System.Drawing.Point(130, 98);
            this.m_cmbYBackupChannel.Name = "m_cmbYBackupChannel";
            this.m_cmbYBackupChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbYBackupChannel.Required = true;
            this.m_cmbYBackupChannel.Size = new System.Drawing.Size(180, 21);
            this.m_cmbYBackupChannel.TabIndex = 3;
            // 
            // m_cmbLines
            // 
            this.m_cmbLines.DataSource = null;
            this.m_cmbLines.DefaultValue = "Selected lines";
            this.m_cmbLines.ErrorProviderBuddy = null;
            this.m_cmbLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbLines.Force = true;
            this.m_cmbLines.Location = new System.Drawing.Point(130, 48);
            this.m_cmbLines.Name = "m_cmbLines";
            this.m_cmbLines.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Alias;
            this.m_cmbLines.Required = true;
            this.m_cmbLines.Size = new System.Drawing.Size(180, 21);
            this.m_cmbLines.TabIndex = 1;
            // 
            // m_fedGDB
            // 
            this.m_fedGDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedGDB.BrowseQuery = "Select File(s)";
            this.m_fedGDB.ErrorProviderBuddy = null;
            this.m_fedGDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.JustOne;
            this.m_fedGDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.ixritra_groups};
            this.m_fedGDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedGDB.Location = new System.Drawing.Point(130, 23);
            this.m_fedGDB.Name = "m_fedGDB";
            this.m_fedGDB.Size = new System.Drawing.Size(180, 21);
            this.m_fedGDB.TabIndex = 0;
            this.m_fedGDB.TextChanged += new System.EventHandler(this.m_fedGDB_TextChanged);
            this.m_fedGDB.Leave += new System.EventHandler(this.m_fedGDB_Leave);
            // 
            // m_cmbQualityChannel
            // 
            this.m_cmbQualityChannel.DataSource = null;
            this.m_cmbQualityChannel.DefaultValue = "";
            this.m_cmbQualityChannel.ErrorProviderBuddy = null;
            this.m_cmbQualityChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbQualityChannel.Force = true;
            this.m_cmbQualityChannel.Location = new System.Drawing.Point(159, 48);
            this.m_cmbQualityChannel.Name = "m_cmbQualityChannel";
            this.m_cmbQualityChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbQualityChannel.Size = new System.Drawing.Size(123, 21);
            this.m_cmbQualityChannel.TabIndex = 0;
            this.m_cmbQualityChannel.SelectedValueChanged += new System.EventHandler(this.m_cmbQualityChannel_SelectedValueChanged);
            // 
            // m_cmbTimeChannel
            // 
            this.m_cmbTimeChannel.DataSource = null;
            this.m_cmbTimeChannel.DefaultValue = "";
            this.m_cmbTimeChannel.ErrorProviderBuddy = null;
            this.m_cmbTimeChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbTimeChannel.Force = true;
            this.m_cmbTimeChannel.Location = new System.Drawing.Point(159, 148);
            this.m_cmbTimeChannel.Name = "m_cmbTimeChannel";
            this.m_cmbTimeChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbTimeChannel.Size = new System.Drawing.Size(123, 21);
            this.m_cmbTimeChannel.TabIndex = 3;
            // 
            // m_cmbFillPoints
            // 
            this.m_cmbFillPoints.DataSource = null;
            this.m_cmbFillPoints.DefaultValue = "";
            this.m_cmbFillPoints.Enabled = false;
            this.m_cmbFillPoints.ErrorProviderBuddy = null;
            this.m_cmbFillPoints.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbFillPoints.Force = true;
            this.m_cmbFillPoints.Location = new System.Drawing.Point(130, 48);
            this.m_cmbFillPoints.Name = "m_cmbFillPoints";
            this.m_cmbFillPoints.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Alias;
            this.m_cmbFillPoints.Size = new System.Drawing.Size(180, 21);
            this.m_cmbFillPoints.TabIndex = 1;
            // 
            // m_cmbManualCorrection
            // 
            this.m_cmbManualCorrection.DataSource = null;
            this.m_cmbManualCorrection.DefaultValue = "";
            this.m_cmbManualCorrection.ErrorProviderBuddy = null;
            this.m_cmbManualCorrection.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbManualCorrection.Force = true;
            this.m_cmbManualCorrection.Location = new System.Drawing.Point(130, 23);
            this.m_cmbManualCorrection.Name = "m_cmbManualCorrection";
            this.m_cmbManualCorrection.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Alias;
            this.m_cmbManualCorrection.Size = new System.Drawing.Size(180, 21);
            this.m_cmbManualCorrection.TabIndex = 0;
            this.m_cmbManualCorrection.SelectedValueChanged += new System.EventHandler(this.m_cmbManualCorrection_SelectedValueChanged);
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 349);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(670, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(496, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 8;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(575, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxControl1
            // 
            this.groupBoxControl1.Controls.Add(this.m_cmbYBackupChannel);
            this.groupBoxControl1.Controls.Add(this.m_cmbXBackupChannel);
            this.groupBoxControl1.Controls.Add(this.m_cmbLines);
            this.groupBoxControl1.Controls.Add(this.m_fedGDB);
            this.groupBoxControl1.Controls.Add(this.m_lblYBackupChannel);
            this.groupBoxControl1.Controls.Add(this.m_lblXBackupChannel);
            this.groupBoxControl1.Controls.Add(this.m_lblLines);
            this.groupBoxControl1.Controls.Add(this.m_lblGDB);
            this.groupBoxControl1.Location = new System.Drawing.Point(17, 15);
            this.groupBoxControl1.Name = "groupBoxControl1";
            this.groupBoxControl1.Size = new System.Drawing.Size(330, 139);
            this.groupBoxControl1.TabIndex = 13;
            this.groupBoxControl1.TabStop = false;
            this.groupBoxControl1.Text = "Database";
            // 
            // m_lblYBackupChannel
            // 
            this.m_lblYBackupChannel.BuddyControl = this.m_cmbYBackupChannel;
            this.m_lblYBackupChannel.Location = new System.Drawing.Point(16, 98);
            this.m_lblYBackupChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblYBackupChannel.Name = "m_lblYBackupChannel";
            this.m_lblYBackupChannel.Size = new System.Drawing.Size(94, 13);
            this.m_lblYBackupChannel.TabIndex = 8;
            this.m_lblYBackupChannel.Text = "Y backup channel:";
            // 
            // m_lblXBackupChannel
            // 
            this.m_lblXBackupChannel.BuddyControl = this.m_cmbXBackupChannel;
            this.m_lblXBackupChannel.Location = new System.Drawing.Point(16, 73);
            this.m_lblXBackupChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblXBackupChannel.Name = "m_lblXBackupChannel";
            this.m_lblXBackupChannel.Size = new System.Drawing.Size(94, 13);
            this.m_lblXBackupChannel.TabIndex = 6;
            this.m_lblXBackupChannel.Text = "X backup channel:";
            // 
            // m_lblLines
            // 
            this.m_lblLines.BuddyControl = this.m_cmbLines;
            this.m_lblLines.Location = new System.Drawing.Point(16, 48);
            this.m_lblLines.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblLines.Name = "m_lblLines";
            this.m_lblLines.Size = new System.Drawing.Size(85, 13);
            this.m_lblLines.TabIndex = 2;
            this.m_lblLines.Text = "Lines to correct:";
            // 
            // m_lblGDB
            // 
            this.m_lblGDB.BuddyControl = this.m_fedGDB;
            this.m_lblGDB.Location = new System.Drawing.Point(16, 23);
            this.m_lblGDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblGDB.Name = "m_lblGDB";
            this.m_lblGDB.Size = new System.Drawing.Size(38, 13);
            this.m_lblGDB.TabIndex = 0;
            this.m_lblGDB.Text = "Name:";
            // 
            // m_lblQualityMax
            // 
            this.m_lblQualityMax.BuddyControl = this.m_reditQualityMax;
            this.m_lblQualityMax.Location = new System.Drawing.Point(32, 98);
            this.m_lblQualityMax.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblQualityMax.Name = "m_lblQualityMax";
            this.m_lblQualityMax.Size = new System.Drawing.Size(122, 13);
            this.m_lblQualityMax.TabIndex = 14;
            this.m_lblQualityMax.Text = "Acceptable quality max:";
            // 
            // m_lblQualityMin
            // 
            this.m_lblQualityMin.BuddyControl = this.m_reditQualityMin;
            this.m_lblQualityMin.Location = new System.Drawing.Point(32, 73);
            this.m_lblQualityMin.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblQualityMin.Name = "m_lblQualityMin";
            this.m_lblQualityMin.Size = new System.Drawing.Size(118, 13);
            this.m_lblQualityMin.TabIndex = 12;
            this.m_lblQualityMin.Text = "Acceptable quality min:";
            // 
            // m_lblQualityChannel
            // 
            this.m_lblQualityChannel.BuddyControl = this.m_cmbQualityChannel;
            this.m_lblQualityChannel.Location = new System.Drawing.Point(32, 48);
            this.m_lblQualityChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblQualityChannel.Name = "m_lblQualityChannel";
            this.m_lblQualityChannel.Size = new System.Drawing.Size(106, 13);
            this.m_lblQualityChannel.TabIndex = 10;
            this.m_lblQualityChannel.Text = "Quality flag channel:";
            // 
            // m_lblTimeChannel
            // 
            this.m_lblTimeChannel.BuddyControl = this.m_cmbTimeChannel;
            this.m_lblTimeChannel.Location = new System.Drawing.Point(32, 148);
            this.m_lblTimeChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTimeChannel.Name = "m_lblTimeChannel";
            this.m_lblTimeChannel.Size = new System.Drawing.Size(73, 13);
            this.m_lblTimeChannel.TabIndex = 4;
            this.m_lblTimeChannel.Text = "Time channel:";
            // 
            // groupBoxControl2
            // 
            this.groupBoxControl2.Controls.Add(this.m_lblCorrectQuality);
            this.groupBoxControl2.Controls.Add(this.m_lblCorrectTime);
            this.groupBoxControl2.Controls.Add(this.m_reditQualityMax);
            this.groupBoxControl2.Controls.Add(this.m_cmbTimeChannel);
            this.groupBoxControl2.Controls.Add(this.m_reditQualityMin);
            this.groupBoxControl2.Controls.Add(this.m_lblTimeChannel);
            this.groupBoxControl2.Controls.Add(this.m_cmbQualityChannel);
            this.groupBoxControl2.Controls.Add(this.m_lblQualityMax);
            this.groupBoxControl2.Controls.Add(this.m_chbCorrectPosition);
            this.groupBoxControl2.Controls.Add(this.m_lblQualityMin);
            this.groupBoxControl2.Controls.Add(this.m_chbCorrectZero);
            this.groupBoxControl2.Controls.Add(this.m_lblQualityChannel);
            this.groupBoxControl2.Location = new System.Drawing.Point(354, 84);
            this.groupBoxControl2.Name = "groupBoxControl2";
            this.groupBoxControl2.Size = new System.Drawing.Size(302, 233);
            this.groupBoxControl2.TabIndex = 14;
            this.groupBoxControl2.TabStop = false;
            this.groupBoxControl2.Text = "Automatic position correction options";
            // 
            // m_lblCorrectQuality
            // 
            this.m_lblCorrectQuality.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lblCorrectQuality.Location = new System.Drawing.Point(16, 23);
            this.m_lblCorrectQuality.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblCorrectQuality.Name = "m_lblCorrectQuality";
            this.m_lblCorrectQuality.Size = new System.Drawing.Size(126, 13);
            this.m_lblCorrectQuality.TabIndex = 39;
            this.m_lblCorrectQuality.Text = "Correct for fixed quality:";
            // 
            // m_lblCorrectTime
            // 
            this.m_lblCorrectTime.Location = new System.Drawing.Point(16, 123);
            this.m_lblCorrectTime.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblCorrectTime.Name = "m_lblCorrectTime";
            this.m_lblCorrectTime.Size = new System.Drawing.Size(142, 13);
            this.m_lblCorrectTime.TabIndex = 37;
            this.m_lblCorrectTime.Text = "Correct for time double hits:";
            // 
            // groupBoxControl3
            // 
            this.groupBoxControl3.Controls.Add(this.m_cmbFillPoints);
            this.groupBoxControl3.Controls.Add(this.m_cmbManualCorrection);
            this.groupBoxControl3.Controls.Add(this.m_lblFillPoints);
            this.groupBoxControl3.Controls.Add(this.m_lblManualCorrection);
            this.groupBoxControl3.Location = new System.Drawing.Point(17, 168);
            this.groupBoxControl3.Name = "groupBoxControl3";
            this.groupBoxControl3.Size = new System.Drawing.Size(330, 88);
            this.groupBoxControl3.TabIndex = 15;
            this.groupBoxControl3.TabStop = false;
            this.groupBoxControl3.Text = "Manual position correction options";
            // 
            // m_lblFillPoints
            // 
            this.m_lblFillPoints.BuddyControl = this.m_cmbFillPoints;
            this.m_lblFillPoints.Location = new System.Drawing.Point(16, 48);
            this.m_lblFillPoints.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblFillPoints.Name = "m_lblFillPoints";
            this.m_lblFillPoints.Size = new System.Drawing.Size(104, 13);
            this.m_lblFillPoints.TabIndex = 3;
            this.m_lblFillPoints.Text = "Fill corrected points:";
            // 
            // m_lblManualCorrection
            // 
            this.m_lblManualCorrection.BuddyControl = this.m_cmbManualCorrection;
            this.m_lblManualCorrection.Location = new System.Drawing.Point(16, 23);
            this.m_lblManualCorrection.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblManualCorrection.Name = "m_lblManualCorrection";
            this.m_lblManualCorrection.Size = new System.Drawing.Size(109, 13);
            this.m_lblManualCorrection.TabIndex = 1;
            this.m_lblManualCorrection.Text = "Correction for jumps:";
            // 
            // groupBoxControl4
            // 
            this.groupBoxControl4.Controls.Add(this.m_fedOutputMap);
            this.groupBoxControl4.Controls.Add(this.m_lblOutputMap);
            this.groupBoxControl4.Location = new System.Drawing.Point(353, 15);
            this.groupBoxControl4.Name = "groupBoxControl4";
            this.groupBoxControl4.Size = new System.Drawing.Size(302, 61);
            this.groupBoxControl4.TabIndex = 19;
            this.groupBoxControl4.TabStop = false;
            this.groupBoxControl4.Text = "Output map";
            // 
            // m_fedOutputMap
            // 
            this.m_fedOutputMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedOutputMap.BrowseQuery = "Select File(s)";
            this.m_fedOutputMap.ErrorProviderBuddy = null;
            this.m_fedOutputMap.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.None;
            this.m_fedOutputMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.ixritra_map};
            this.m_fedOutputMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedOutputMap.Location = new System.Drawing.Point(118, 23);
            this.m_fedOutputMap.Name = "m_fedOutputMap";
            this.m_fedOutputMap.Size = new System.Drawing.Size(180, 21);
            this.m_fedOutputMap.TabIndex = 0;
            this.m_fedOutputMap.TextChanged += new System.EventHandler(this.m_fedOutputMap_TextChanged);
            this.m_fedOutputMap.Leave += new System.EventHandler(this.m_fedOutputMap_Leave);
            // 
            // m_lblOutputMap
            // 
            this.m_lblOutputMap.BuddyControl = this.m_fedOutputMap;
            this.m_lblOutputMap.Location = new System.Drawing.Point(15, 26);
            this.m_lblOutputMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblOutputMap.Name = "m_lblOutputMap";
            this.m_lblOutputMap.Size = new System.Drawing.Size(97, 13);
            this.m_lblOutputMap.TabIndex = 22;
            this.m_lblOutputMap.Text = "Output map name:";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCENAVCORR";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.m_chbCorrectPosition;
            intParameter1.DefaultValue = 0;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "CORRPOSREP";
            intParameter2.BuddyControl = this.m_chbCorrectZero;
            intParameter2.DefaultValue = 0;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "CORRPOSZERO";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2};
            realParameter1.BuddyControl = this.m_reditQualityMin;
            realParameter1.DefaultValue = -1E+32;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "FQMIN";
            realParameter2.BuddyControl = this.m_reditQualityMax;
            realParameter2.DefaultValue = -1E+32;
            realParameter2.HelpDescription = "(none)";
            realParameter2.Name = "FQMAX";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2};
            stringParameter1.BuddyControl = this.m_cmbXBackupChannel;
            stringParameter1.DefaultValue = "_X_NavCorr";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "X";
            stringParameter2.BuddyControl = this.m_cmbYBackupChannel;
            stringParameter2.DefaultValue = "_Y_NavCorr";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "Y";
            stringParameter3.BuddyControl = this.m_cmbLines;
            stringParameter3.DefaultValue = "S";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "LINES";
            stringParameter4.BuddyControl = this.m_fedGDB;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "GDB";
            stringParameter5.BuddyControl = this.m_cmbQualityChannel;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "FQCH";
            stringParameter6.BuddyControl = this.m_cmbTimeChannel;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "TIMECH";
            stringParameter7.BuddyControl = this.m_cmbFillPoints;
            stringParameter7.DefaultValue = "0";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "REPLACEPTS";
            stringParameter8.BuddyControl = this.m_cmbManualCorrection;
            stringParameter8.DefaultValue = "2";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "CORRJUMP";
            stringParameter9.BuddyControl = null;
            stringParameter9.DefaultValue = "";
            stringParameter9.HelpDescription = "(none)";
            stringParameter9.Name = "MAP";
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
            // ucenavcorr
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(670, 396);
            this.Controls.Add(this.groupBoxControl4);
            this.Controls.Add(this.groupBoxControl3);
            this.Controls.Add(this.groupBoxControl2);
            this.Controls.Add(this.groupBoxControl1);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "gxhelp.UCENAVCORR";
            this.Name = "ucenavcorr";
            this.Text = "Navigation Correction";
            this.m_panelButtons.ResumeLayout(false);
            this.groupBoxControl1.ResumeLayout(false);
            this.groupBoxControl1.PerformLayout();
            this.groupBoxControl2.ResumeLayout(false);
            this.groupBoxControl2.PerformLayout();
            this.groupBoxControl3.ResumeLayout(false);
            this.groupBoxControl3.PerformLayout();
            this.groupBoxControl4.ResumeLayout(false);
            this.groupBoxControl4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
