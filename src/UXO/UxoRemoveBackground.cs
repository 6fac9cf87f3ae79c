/*
 * Removes a slowly varying background from the chosen numeric channels of the current database.
 * For each channel, the external nlfilt GX writes a temporary channel, and the rollingstats GX
 * takes a running median of it into a second temporary channel. The input minus that median is
 * then written line by line into an output channel named from the input and a suffix. Run prepares
 * the form, then either shows the dialog or, in batch, refreshes the controls from stored
 * parameters, and then calls Execute. Execute revalidates because validation is what fills the
 * shared input and output name arrays. Blank width or tolerance fields are replaced by estimates
 * computed from the selected lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Ixritra.GX.CS.SELLANO;
using Ixritra.GX.CS.Geo;

using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.UXO
{
    /// <summary>
    /// Dialog form on the GX BaseForm. The ini component ties its edit controls to the
    /// UXO_REMOVE_BACKGROUND parameter group, so values carry over between runs and drive batch
    /// mode.
    /// </summary>
    public class UxoRemoveBackground : Ixritra.GX.Controls.BaseForm
    {
        #region Private_Members

        /// <summary>
        /// Handle to the current edited database, set in InitializeForm. Steps that need a CDB lock
        /// it through this handle and release it in a finally block.
        /// </summary>
        CEDB m_hEDB = null;
        /// <summary>
        /// Database name, used by the name-based GdbUtils and uceutils calls that work without
        /// holding a lock.
        /// </summary>
        string m_strDBName = null;
        /// <summary>
        /// Checked input channel names in combo order. Only bValidateDialog fills this array, and
        /// only when a channel is checked and the suffix is not empty, so Execute depends on
        /// validation having run first.
        /// </summary>
        string[] m_strMagChannels = null;
        /// <summary>
        /// Parallel to m_strMagChannels: entry i is the output name built from input i and the
        /// suffix.
        /// </summary>
        string[] m_strOutputChannels = null;
        /// <summary>
        /// Suffix as read during the last validation that rebuilt the arrays.
        /// </summary>
        string m_strOutputChannelSuffix = string.Empty;

        #endregion // Private_Members

        #region Dialog_Constructors

        /// <summary>
        /// Builds the designer controls before TranslateControls is applied to them.
        /// </summary>
        public UxoRemoveBackground()
        {
            InitializeComponent();
            TranslateControls();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, passing iGeo on to the base form
        /// constructor.
        /// </summary>
        public UxoRemoveBackground(int iGeo) : base(iGeo)
        {
            InitializeComponent();
            TranslateControls();
        }

        #endregion // Dialog_Constructors

        #region Dialog_Overrides

        /// <summary>
        /// Releases the designer component container only when disposing managed resources, then
        /// lets the base form finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                   components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: the handle must be set before its name is read, and the combo must be
        /// filled before stored channels can be matched and checked in it.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            // Build your code to modify the default UI
            // Typical tasks include filling list boxes and
            // setting parameter limits
            m_hEDB = CEDB.Current();
            // The name is needed right away by FillInputChannels and later by the
            // temporary-channel helpers.
            m_hEDB.IGetName(ref m_strDBName);

            FillInputChannels();
            // Only names that FillInputChannels already placed in the combo get checked; other
            // stored names are ignored.
            GetInputChannelsFromINI();
        }

        /// <summary>
        /// Besides validating, this rebuilds m_strMagChannels and m_strOutputChannels as a side
        /// effect. Each error message is appended to strINIError so batch callers receive it. The
        /// overwrite question is asked only when bUseErrorProvider is true, so Execute, which
        /// passes false, never prompts.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValidated = true;
            string strDialogError = string.Empty;

            //first validate that the required values are filled in
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bValidated = false;

            // The custom checks run only after the base checks of required fields have passed.
            if (bValidated)
            {
                // make sure that at least one channel is checked
                if (NumberOfCheckedItemsInCheckedComboControl(m_chkcmbInputChannels) == 0)
                {
                    bValidated = false;
                    // The message goes to both the control's error provider and the accumulated
                    // error string.
                    strDialogError = "At least one channel must be checked.";
                    
                    if (bUseErrorProvider)
                        ControlErrorProvider.SetError(m_chkcmbInputChannels, strDialogError);

                    strINIError += strDialogError;
                }

                // continue only if there is at least one checked channel (and we do not have a strDialogError...)
                if ((NumberOfCheckedItemsInCheckedComboControl(m_chkcmbInputChannels) > 0)
                    && (!String.IsNullOrEmpty(m_editOutputChannelSuffix.strCurrentValue()))
                    )
                {
                    // Reached only with at least one checked channel and a non-empty suffix.
                    // Otherwise the arrays keep whatever an earlier call left, which is null on
                    // the first call.
                    m_strOutputChannelSuffix = m_editOutputChannelSuffix.strGetValue();

                    // Sized to the checked count. Counter c advances only on checked items, so
                    // entry c is the c-th checked channel in combo order.
                    m_strMagChannels = new string[NumberOfCheckedItemsInCheckedComboControl(m_chkcmbInputChannels)];
                    int c = 0;
                    for(int iItem = 0; iItem < m_chkcmbInputChannels.Count; iItem++)
                    {
                        if (m_chkcmbInputChannels.IsItemChecked(iItem))
                            m_strMagChannels[c++] = m_chkcmbInputChannels.ItemName(iItem);
                    }

                    m_strOutputChannels = new string[NumberOfCheckedItemsInCheckedComboControl(m_chkcmbInputChannels)]; ;
                    // Example: input "MAG1" with suffix "__resid" gives "MAG1_resid".
                    for(int j = 0; j < m_strOutputChannels.Length; j++)
                        m_strOutputChannels[j] = GenerateOutputChannelName(m_strMagChannels[j], m_strOutputChannelSuffix);

                    // let's check if the output channels already exist in the database to avoid overwriting it
                    if (bUseErrorProvider)
                    {
                        // Collects every output name that is already a channel, so one question
                        // can cover all of them.
                        List<string> lstExistingOutputChannels = new List<string>();

                        CDB hDB = null;
                        try
                        {
                            // The lock is held only for the existence checks and is released in
                            // finally before the message box appears.
                            hDB = m_hEDB.Lock();
                            for (int k = 0; k < m_strOutputChannels.Length; k++)
                            {
                                // iExistChan returns an eBool value as int, so it is compared
                                // against iTrue rather than treated as bool.
                                if (hDB.iExistChan(m_strOutputChannels[k]) == (int)CDB.eBool.iTrue)
                                    lstExistingOutputChannels.Add(m_strOutputChannels[k]);
                            }
                        }
                        finally
                        {
                            if (hDB != null)
                                m_hEDB.UnLock();
                        }

                        // The list is non-empty here, which ComposeStringSeparatedByCommas needs
                        // because it trims two trailing characters.
                        if (lstExistingOutputChannels.Count > 0)
                        {
                            string msgQuestion = "The following channels already exist in the database: "
                                + ComposeStringSeparatedByCommas(lstExistingOutputChannels) + ".\r\n\n"
                                + "Are you sure you want to replace these channels?";
                            DialogResult msgResult = MessageBox.Show(msgQuestion, "Output Channels Already Exist", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            // No fails validation and flags both the channel combo and the suffix.
                            // Yes leaves bValidated as it was, and Execute later writes into the
                            // existing channels.
                            if (msgResult == DialogResult.No)
                            {
                                bValidated = false;
                                strDialogError = "Please, either change the suffix value or the selected channels.";

                                if (bUseErrorProvider)
                                {
                                    ControlErrorProvider.SetError(m_chkcmbInputChannels, strDialogError);
                                    ControlErrorProvider.SetError(m_editOutputChannelSuffix, strDialogError);
                                }

                                // Appended so a caller that shows strINIError also sees why the
                                // dialog did not close.
                                strINIError += strDialogError;
                            }
                        }
                    }
                }
            }

            return bValidated;
        }

        //This function is called by Oasis montaj when the GX is run
        //Information about any parameters should be inserted within the
        //CGXAttribute constructor.
        [CGXAttribute("")]
        public void Run()
        {
            // Starts as OK so batch mode, which never shows the dialog, still goes on to Execute.
            DialogResult result = DialogResult.OK;

            try
            {
                //Initialize the form based on current selections, etc.
                InitializeForm();

                //If we are running in interactive mode, bring up the dialog
                if (CSYS.iInteractive() != 0)
                {
                    // The OK button is the accept button and returns OK unless m_btnOK_Click
                    // resets DialogResult to None.
                    result = ShowDialog();                    
                }
                else //we are running in batch... initialize the controls based on the INI/Par values
                {
                    // In batch mode the control values come from the stored parameters instead of
                    // user input.
                    ini.RefreshControls();                    
                }
            }
            catch (System.ApplicationException exc)
            {
                // An ApplicationException with text aborts the GX with that text. One with empty
                // text is treated as a cancel, so Execute is skipped.
                if (exc.Message.Length > 0)
                {
                    //Exit with a failure code.
                    CSYS.Abort(exc.Message);                    
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (Exception exc)
            {
                // Any other exception aborts with its message wrapped by CreateGXFailureMessage.
                CSYS.Abort(CreateGXFailureMessage(exc.Message));
            }

            if (result == DialogResult.OK)
            {
                // The user clicked OK. Execute the GX.
                try
                {
                    Execute();
                }
                catch (System.Exception exc)
                {
                    // Exceptions carrying an empty message end the run without an abort message.
                    if (exc.Message.Length > 0)
                        CSYS.Abort(exc.Message);
                }
            }
        }

        /// <summary>
        /// Works in two stages. First, external GXs build one median background channel per input.
        /// Then each selected valid line gets input minus median written into the output channel.
        /// After that the new channels are loaded and the temporary ones removed.
        /// </summary>
        private void Execute()
        {
            //if everything isn't valid, abort
            string strErrors = string.Empty;
            // Revalidating without the error provider skips the overwrite prompt and rebuilds the
            // channel arrays from the current checks. A failure aborts with every accumulated
            // message.
            if (!bValidateDialog(ref strErrors, false))
                CSYS.Abort(strErrors);

            // A blank (dummy) max anomaly width is replaced by the along-line estimate from
            // CalculateFilterWidth.
            int iFilterWidth = m_editBackgroundWavelength.iGetValue();
            if (iFilterWidth == (int)DUMMIES.iINT)
                iFilterWidth = CalculateFilterWidth();

            double rFilterTolerance = m_editTolerance.dGetValue();
            // A blank tolerance is estimated from the first checked channel, as in the tolerance
            // button handler.
            if (rFilterTolerance == DUMMIES.rREAL)
                rFilterTolerance = CalculateTolerance();

            // The median window width falls back to the same estimator as the nonlinear filter
            // width.
            int rollStatsWidth = m_editWidth.iGetValue();
            if (rollStatsWidth == (int)DUMMIES.iINT)
                rollStatsWidth = CalculateFilterWidth();

            CDB hDB = null;
            CLST hLST = null;
            
            // The three symbol arrays share one index with m_strMagChannels, tempChannelList and
            // m_strOutputChannels.
            int[] symbMagChans = new int[m_strMagChannels.Length];
            int[] symbMedMagChans = new int[m_strMagChannels.Length]; ;
            int[] symbResiduals = new int[m_strMagChannels.Length]; ;
            // Each median channel is recorded right after it is created, so the finally block can
            // delete it even when a later step throws.
            List<string> tempChannelList = new List<string>();

            // These vectors are reused across iterations. Each is disposed before it is re-created
            // and once more in finally.
            CVV vvMagChan = null, vvMedMagChan = null;
            CVV vvResiduals = null;

            try
            {
                #region NLFILT_ROLLINGSTATS
                
                // save parameters that will be used
                string strParamNLFILTPath = "NLFILT";
                string strParamROLLINGSTATSPath = "ROLLINGSTATS";
                string strParamFilePath = "_nfilt_params_uxoremovebackground.txt";
                // Saves the current NLFILT group, then appends ROLLINGSTATS, to a file. The method
                // overwrites both groups for each channel, and LoadParm restores them after the
                // loop.
                CSYS.SaveParm(strParamFilePath, (int)CSYS.eParm.FIRST_PARM, strParamNLFILTPath);
                CSYS.SaveParm(strParamFilePath, (int)CSYS.eParm.CONTINUE_PARM, strParamROLLINGSTATSPath);

                //make sure GX's run non-interactively, restoring the interactive mode in the end
                bool bSetInteractiveBackToOne = (CSYS.iInteractive() == 1 && CSYS.iScriptRecord() == 0);
                // Sub-GXs run non-interactively so they take their settings from the parameters
                // just set. Interactive mode is restored only if it was 1 and script recording was
                // off.
                CSYS.SetInteractive((int)CSYS.eBool.NO);

                // Each input channel is fully processed by both GXs before the next one starts, so
                // only one nlfilt output channel exists at a time.
                for (int iItem = 0; iItem < m_strMagChannels.Length; iItem++)
                {
                    // create a temporary channel to use as the output for NLFILT and ROLLINGSTATS
                    string strTempChannel = GenerateNLFilterTemporaryChannelName("temp");

                    // call NLFILT
                    CSYS.SetString(strParamNLFILTPath, "IN", m_strMagChannels[iItem]);
                    // The nlfilt output goes to a freshly created channel such as "_temp_NLFILT",
                    // with more leading underscores if that name is taken.
                    CSYS.SetString(strParamNLFILTPath, "OUT", strTempChannel);
                    CSYS.SetInt(strParamNLFILTPath, "WIDTH", iFilterWidth);
                    CSYS.SetReal(strParamNLFILTPath, "TOLERANCE", rFilterTolerance);

                    // A non-zero return is a failure. The exception skips the remaining channels
                    // and goes straight to the finally cleanup.
                    if (CSYS.iRunGX("nlfilt") != 0)
                        throw new Exception("Error while running NLFILT GX.");

                    // create a temporary channel for ROLLINGSTATS
                    string strTempResChannel = GenerateNLFilterTemporaryChannelName(m_strMagChannels[iItem]);
                    // Example: input "MAG1" gives median channel "_MAG1_NLFILT". This is the
                    // channel later subtracted from MAG1.
                    tempChannelList.Add(strTempResChannel);
                    
                    // call ROLLINGSTATS
                    CSYS.SetString(strParamROLLINGSTATSPath, "IN", strTempChannel);
                    CSYS.SetString(strParamROLLINGSTATSPath, "OUT", strTempResChannel);
                    // The rolling statistic is set to the median of the nlfilt output over
                    // rollStatsWidth.
                    CSYS.SetInt(strParamROLLINGSTATSPath, "STATISTIC", (int)CDU.eDU_STAT.STAT_MED);
                    CSYS.SetInt(strParamROLLINGSTATSPath, "WIDTH", rollStatsWidth);
                    CSYS.SetInt(strParamROLLINGSTATSPath, "SHRINK", 1);

                    // As with nlfilt, a non-zero return aborts this method through its finally
                    // block.
                    if (CSYS.iRunGX("rollingstats") != 0)
                        throw new Exception("Error while running ROLLINGSTATS GX.");

                    // after finishing with this channel, we clean the temp one up
                    // deleting at this point makes it easier to manage in the end for all potential outputs of ROLLINGSTATS
                    GdbUtils.Instance.DeleteChan(m_strDBName, strTempChannel);
                }

                // clean up and set the parameters back if not Interactive
                CSYS.LoadParm(strParamFilePath, strParamNLFILTPath);
                // Restores the ROLLINGSTATS group saved before the loop; NLFILT was restored just
                // above. The temporary file is then deleted.
                CSYS.LoadParm(strParamFilePath, strParamROLLINGSTATSPath);
                File.Delete(strParamFilePath);

                // Restores interactive mode only when the check before the loop found it could be
                // switched back.
                if (bSetInteractiveBackToOne)
                    CSYS.SetInteractive((int)CSYS.eBool.YES);

                #endregion
                
                // With the new median filtered channels, create the Residual channels

                hDB = m_hEDB.Lock();

                // PRODUCE RESIDUAL CHANNEL AND DELETE TEMP CHANNELS

                for (int iOutChanItem = 0; iOutChanItem < m_strOutputChannels.Length; iOutChanItem++)
                {
                    //create the output channel first
                    GdbUtils.Instance.CreateChan(hDB, m_strOutputChannels[iOutChanItem]);
                }

                // Symbols are looked up once all output channels exist, so each index refers to
                // the same channel triple in every line.
                for (int i = 0; i < m_strMagChannels.Length; i++)
                {
                    symbMagChans[i] = hDB.FindChan(m_strMagChannels[i]);
                    symbMedMagChans[i] = hDB.FindChan(tempChannelList[i]);
                    symbResiduals[i] = hDB.FindChan(m_strOutputChannels[i]);
                }

                // Turns progress display on; Progress(0) after the line loop turns it off.
                CSYS.Progress(1);
                // Column 0 of this list holds the line name and column 1 its symbol, as read
                // below.
                hLST = CLST.Create(4096);
                hDB.SelectedLineLST(hLST);

                //Loop over the selected lines.
                int iTotalChannelsToProcess = hLST.iSize() * m_strMagChannels.Length;
                for (int iLine = 0; iLine < hLST.iSize(); iLine++)
                {
                    // Line symbol for this entry; lines that fail iIsLineValid are skipped without
                    // progress updates.
                    int iLineSymb = hLST.iGetInt(1, iLine);

                    if (hDB.iIsLineValid(iLineSymb) == 1)
                    {
                        string strLineName = string.Empty;
                        hLST.GtItem(0, iLine, ref strLineName);
                        // The line stays write-locked while every channel on it is processed.
                        hDB.LockSymb(iLineSymb, (int)CDB.eLock.LOCK_W, -1);

                        for (int iChannel = 0; iChannel < tempChannelList.Count; iChannel++)
                        {
                            //Let the user know what is going on
                            CSYS.ProgName("Removing background for line: " + strLineName + ", channel: " + m_strMagChannels[iChannel], 0);                            
                            CSYS.ProgUpdateL((iLine * m_strMagChannels.Length) + iChannel, iTotalChannelsToProcess);

                            // Read locks on the input and median channels and a write lock on the
                            // output channel, held only for this pair.
                            hDB.LockSymb(symbMagChans[iChannel], (int)CDB.eLock.LOCK_R, -1);
                            hDB.LockSymb(symbMedMagChans[iChannel], (int)CDB.eLock.LOCK_R, -1);
                            hDB.LockSymb(symbResiduals[iChannel], (int)CDB.eLock.LOCK_W, -1);

                            if (vvMedMagChan != null) vvMedMagChan.Dispose();
                            // New empty vectors for each pair; GetChanVV fills them with this
                            // line's data.
                            vvMedMagChan = CVV.Create(1, 0);
                            hDB.GetChanVV(iLineSymb, symbMedMagChans[iChannel], vvMedMagChan);

                            if (vvMagChan != null) vvMagChan.Dispose();
                            vvMagChan = CVV.Create(1, 0);
                            hDB.GetChanVV(iLineSymb, symbMagChans[iChannel], vvMagChan);

                            if (vvResiduals != null) vvResiduals.Dispose();
                            vvResiduals = CVV.Create(1, 0);

                            // Element by element, input minus median goes into vvResiduals.
                            // Example: 52010.4 − 52008.1 gives 2.3.
                            vvMagChan.Subtract(vvMedMagChan, vvResiduals);

                            hDB.PutChanVV(iLineSymb, symbResiduals[iChannel], vvResiduals);
                            // Stamps the output channel with this GX's description and its
                            // UXO_REMOVE_BACKGROUND parameter group.
                            hDB.EasyMakerSymb(symbResiduals[iChannel], _("Remove Background Field from Mag Channels"), "UXO_REMOVE_BACKGROUND;");

                            hDB.UnLockSymb(symbMagChans[iChannel]);
                            hDB.UnLockSymb(symbMedMagChans[iChannel]);
                            // Channel locks are released before the next pair so the next symbols
                            // can be locked.
                            hDB.UnLockSymb(symbResiduals[iChannel]);
                        }
                        hDB.UnLockSymb(iLineSymb);
                    }
                }

                // Ends the progress display started before the line loop.
                CSYS.Progress(0);

                // Close the database and free up the locks if the handle is still open
                if (hDB != null)
                {
                    // Drops all symbol locks and the database lock before m_hEDB loads channels.
                    // Setting hDB to null stops the finally block from unlocking again.
                    hDB.UnLockAllSymb();
                    m_hEDB.UnLock();
                    hDB.Dispose();
                    hDB = null;
                }

                #region Load_Channels_With_New_Symbol_Color_LOAD_NEW_RESID_CHANS

                // For each input channel: unload its median channel, load the input, then load its
                // output channel.
                for (int i = 0; i < m_strMagChannels.Length; i++)
                {
                    // unload the temporary median channels
                    m_hEDB.UnLoadChan(tempChannelList[i]);

                    // load the magnetics channels to synchronize them with the residual channels
                    m_hEDB.LoadChan(m_strMagChannels[i]);

                    // now, load the residual channel
                    m_hEDB.LoadChan(m_strOutputChannels[i]);
                }

                #endregion // Load_Channels_With_New_Symbol_Color_LOAD_NEW_RESID_CHANS                

                // Update UxoConvertTvg parameters to make it easier to use this GX to run its TVG counter part
                if (m_strOutputChannels.Length >= 2)
                {
                    // With at least two outputs, the first two become the left and right channels
                    // of UXO_CONVERT_TVG. Example: outputs MAG1_resid and MAG2_resid fill
                    // LEFTMAGCHANNEL and RIGHTMAGCHANNEL.
                    CSYS.SetString("UXO_CONVERT_TVG", "LEFTMAGCHANNEL", m_strOutputChannels[0]);
                    CSYS.SetString("UXO_CONVERT_TVG", "RIGHTMAGCHANNEL", m_strOutputChannels[1]);
                }
            }
            finally
            {
                // Here hDB is non-null only when an exception left the database locked.
                if (hDB != null)
                {
                    hDB.UnLockAllSymb();
                    m_hEDB.UnLock();
                }

                // release temporary channels, if any are left
                if (tempChannelList.Count > 0)
                {
                    // Deletes each recorded median channel that still exists, whether the run
                    // succeeded or failed.
                    for (int i = 0; i < tempChannelList.Count; i++)
                    {
                        // delete the temporary channels
                        if (GdbUtils.Instance.ChanExists(m_strDBName, tempChannelList[i]))
                            GdbUtils.Instance.DeleteChan(m_strDBName, tempChannelList[i]);
                    }
                }

                // dispose of data lists and vectors created
                if (hLST != null) hLST.Dispose();
                
                // Disposes the vectors left over from the last processed pair.
                if (vvResiduals != null) vvResiduals.Dispose();
                if (vvMagChan != null) vvMagChan.Dispose();
                if (vvMedMagChan != null) vvMedMagChan.Dispose();
            }

        }

        #endregion // Dialog_Overrides

        #region INI_File_Interaction

        /// <summary>
        /// Handles OK. If base validation fails, DialogResult is set to None so the form stays
        /// open. Otherwise the checked channels and all bound control values are saved before the
        /// dialog closes with OK.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!base.bValidateDialog())
                {
                    DialogResult = DialogResult.None;
                    return;
                }

                //Get the input mag channels and save them to INI file
                SaveInputChannelsToINI();

                // Writes the current control values to disk under the ini component's parameter
                // names.
                ini.SyncDiskToMatchCurrentControls();
            }
            catch (Exception ex)
            {
                //Alert the user that there is a problem
                if (ex.Message.Length > 0)
                {
                    // Shows the message only when it has text.
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                //For the case of a dialog validation failure, clear the error as the
                //error was alerted to the us as part of bValidateDialog()
                CSYS.iClearErrAP();
                // Clears the pending GX error and keeps the dialog open so the user can correct
                // the input.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Joins the checked names with commas, e.g. "MAG1,MAG2". INPUT_CHANNELS has no bound
        /// control, so it is stored by hand. With nothing checked the builder is empty and
        /// Remove(-1, 1) throws; m_btnOK_Click catches and shows that.
        /// </summary>
        private void SaveInputChannelsToINI()
        {
            // save the input magnetics channels
            StringBuilder strSelectedChannels = new StringBuilder();

            for (int iItem = 0; iItem < m_chkcmbInputChannels.Count; iItem++)
            {
                if (m_chkcmbInputChannels.IsItemChecked(iItem))
                    strSelectedChannels.Append(m_chkcmbInputChannels.ItemName(iItem) + ",");
            }

            // get rid of the last unnecessary comma
            strSelectedChannels.Remove(strSelectedChannels.Length - 1, 1);

            // finally, save the setting
            CSYS.SetString("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS", strSelectedChannels.ToString());
        }

        /// <summary>
        /// Reads the comma list stored by SaveInputChannelsToINI; empty entries are dropped. Each
        /// stored name checks the first combo item whose name compares equal with CompareTo, which
        /// is case-sensitive. Unknown names are ignored, and an empty stored string checks nothing.
        /// </summary>
        private void GetInputChannelsFromINI()
        {
            // get the input mag channels from the INI file
            string strInputChannels = string.Empty;
            CSYS.GtString("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS", ref strInputChannels);

            // parse the returned string and check the channels accordingly if they are available
            string[] strArrayInputChannels = strInputChannels.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int iInputItem = 0; iInputItem < strArrayInputChannels.Length ; iInputItem++)
            {
                for (int iChkCmbItem = 0; iChkCmbItem < m_chkcmbInputChannels.Count; iChkCmbItem++)
                {
                    if (m_chkcmbInputChannels.ItemName(iChkCmbItem).CompareTo(strArrayInputChannels[iInputItem]) == 0)
                    {
                        m_chkcmbInputChannels.SetItemCheck(iChkCmbItem, true);
                        // The search stops at the first match, so a stored name checks at most one
                        // item.
                        break;
                    }
                }
            }
        }
        #endregion // INI_File_Interaction

        #region Button_Click_Event_Handlers

        /// <summary>
        /// Fills max anomaly width with the along-line estimate and clears that control's error. A
        /// dummy result leaves the field unchanged.
        /// </summary>
        private void m_editBackgroundWavelength_BtnClick(object sender, EventArgs e)
        {
            int rBackgroundWavelength = CalculateFilterWidth();
            if (rBackgroundWavelength != (int)DUMMIES.iINT)
            {
                m_editBackgroundWavelength.SetValue(rBackgroundWavelength);
                ControlErrorProvider.SetError(m_editBackgroundWavelength, string.Empty);
            }
        }
        
        
        /// <summary>
        /// Fills tolerance with the RMS-based estimate. A dummy result, returned when no channel is
        /// checked, leaves the field unchanged.
        /// </summary>
        private void m_editTolerance_BtnClick(object sender, EventArgs e)
        {
            double rTolerance = CalculateTolerance();
            if (rTolerance != DUMMIES.rREAL)
            {
                m_editTolerance.SetValue(rTolerance);
                ControlErrorProvider.SetError(m_editTolerance, string.Empty);
            }
        }


        /// <summary>
        /// The median window width uses the same estimator as max anomaly width.
        /// </summary>
        private void m_editWidth_BtnClick(object sender, EventArgs e)
        {
            int rBackgroundWavelength = CalculateFilterWidth();
            if (rBackgroundWavelength != (int)DUMMIES.iINT)
            {
                m_editWidth.SetValue(rBackgroundWavelength);
                ControlErrorProvider.SetError(m_editWidth, string.Empty);
            }
        }
        #endregion // Button_Click_Event_Handlers       

        #region Helper_Functions
        
        /// <summary>
        /// Lists the database's numeric non-array channels in alphabetical order and appends each
        /// unchecked. Its position after sorting, as a string, is the item value.
        /// </summary>
        private void FillInputChannels()
        {
            CLST hLST = null;
            
            try
            {
                hLST = uceutils.GetSymbList(m_strDBName, GdbSymbEnum.NumericNonArrayChannel, false);
                hLST.Sort(0, (int)CLST.eCompare.ANY_ALPHA);

                for (int iLineItem = 0; iLineItem < hLST.iSize(); iLineItem++)
                {
                    string strChannelName = string.Empty;
                    hLST.GtItem(0, iLineItem, ref strChannelName);
                    m_chkcmbInputChannels.AppendItem(strChannelName, iLineItem.ToString(), false);
                }
            }
            finally
            {
                if (hLST != null)
                    hLST.Dispose();
            }
        }

        /// <summary>
        /// Adds one leading underscore at a time until the name is unused, then creates that
        /// channel and returns its symbol; the final name comes back through the ref parameter.
        /// Example: if "_MAG1_NLFILT" exists, "__MAG1_NLFILT" is tried. After the original and ten
        /// prefixed names are all taken, it throws. A CreateChan result of -1 also throws.
        /// </summary>
        int CreateTemporaryChannel(CDB db, ref string strTempChannel)
        {
            //Create a temporary channel in which to calculate the filtered data
            int iTimes = 0;
            while ((int)CDB.eBool.iTrue == db.iExistChan(strTempChannel))
            {
                strTempChannel = "_" + strTempChannel;
                if (iTimes++ == 10)
                {
                    throw new Exception("Too many temporary channels have been created in the database. "
                        + "Please, manually delete the temporary channels (ending in "
                        + strTempChannel.TrimStart(new char[] { '_' }) + ") and try again.");
                }
            }

            int iTemporaryChannel = GdbUtils.Instance.CreateChan(db, strTempChannel);

            if (iTemporaryChannel == -1)
                throw new Exception("Could not create temporary channel: " + strTempChannel);

            return iTemporaryChannel;
        }

        /// <summary>
        /// Runs distchan to write along-line distance into _TEMP_DISTANCE and reads each valid
        /// line's last distance as its length. It feeds that channel into CDU.Stat and then deletes
        /// it. Result = (stat info 0 / line count) / (0.25 × mean line length). Example: info 0 =
        /// 1000, two lines with total length 800 give 500 / 100 = 5.
        /// </summary>
        private int CalculateFilterWidth()
        {
            int iWindowWidth = (int)DUMMIES.iINT;
            double rProfileSum = 0.0;
            CDB hDB = null;
            CST hDUStats = null;
            CLST hLST = null;
            CVV hX = null;
            int iDistSymb = -1;
            string distChannelName = @"_TEMP_DISTANCE";

            string parmDistChanFile = @"_temp_distchan_params.txt";

            try
            {
                string strXChannelName = string.Empty;
                string strYChannelName = string.Empty;
                GdbUtils.Instance.GetXYChan(m_strDBName, ref strXChannelName, ref strYChannelName);

                //Create a temporary channel to hold the distance along the profiles
                int iOriginalInteractive = CSYS.iInteractive();
                CSYS.SetInteractive((int)CSYS.eBool.NO);

                // Removes a leftover parameter file so SaveParm with FIRST_PARM starts a fresh
                // one.
                if (System.IO.File.Exists(parmDistChanFile))
                    System.IO.File.Delete(parmDistChanFile);

                // Saves the DISTCHAN group before overwriting X, Y and OUT; LoadParm restores it
                // after the GX runs.
                CSYS.SaveParm(parmDistChanFile, (int)CSYS.eParm.FIRST_PARM, @"DISTCHAN");
                CSYS.SetString(@"DISTCHAN", @"X", strXChannelName);
                CSYS.SetString(@"DISTCHAN", @"Y", strYChannelName);
                CSYS.SetString(@"DISTCHAN", @"OUT", distChannelName);

                if (0 != CSYS.iRunGX("distchan"))
                    throw new Exception("Failed while running distchan GX.");

                CSYS.LoadParm(parmDistChanFile, @"DISTCHAN");
                System.IO.File.Delete(parmDistChanFile);

                CSYS.SetInteractive(iOriginalInteractive);

                // Locks only after distchan has created the distance channel, so FindChan can
                // resolve it.
                hDB = m_hEDB.Lock();
                iDistSymb = hDB.FindChan(distChannelName);

                hDUStats = CST.Create();
                hLST = CLST.Create(4096);
                hDB.SelectedLineLST(hLST);
                hDB.LockSymb(iDistSymb, (int)CDB.eLock.LOCK_W, -1);
                int iNumBlocks = 0;
                for (int iLine = 0; iLine < hLST.iSize(); iLine++)
                {
                    int iLineSymb = hLST.iGetInt(1, iLine);
                    if (hDB.iIsLineValid(iLineSymb) == 1)
                    {
                        hDB.LockSymb(iLineSymb, (int)CDB.eLock.LOCK_R, -1);
                        if (hX != null)
                            hX.Dispose();
                        hX = CVV.Create(1, 0);
                        hDB.GetChanVV(iLineSymb, iDistSymb, hX);
                        // The last sample of the distance vector is taken as the line's total
                        // length.
                        double rLineDistance = hX.rGetReal(hX.iLength() - 1);

                        rProfileSum += rLineDistance;
                        iNumBlocks++;
                        // Statistics accumulate in hDUStats across every valid line.
                        CDU.Stat(hDB, iLineSymb, iDistSymb, hDUStats);

                        hDB.UnLockSymb(iLineSymb);
                    }
                }
                // Removes the temporary distance channel while the database is still locked,
                // before any division happens.
                hDB.DeleteSymb(iDistSymb);

                //Take the average of the sum
                rProfileSum /= iNumBlocks;

                //Find the average of the profiles between the fiducials
                double rAvgDelta = hDUStats.rGetInfo(0) / iNumBlocks;

                //Don't want to misidentify the fiducials
                iWindowWidth = (int)(rAvgDelta / (rProfileSum * .25));
            }
            finally
            {
                if (hDB != null)
                    m_hEDB.UnLock();
                if (hDUStats != null)
                    hDUStats.Dispose();
                if (hLST != null)
                    hLST.Dispose();
                if (hX != null)
                    hX.Dispose();
            }
            return iWindowWidth;
        }

        /// <summary>
        /// Calculates a sensible, non-zero tolerance value for the tolerance parameters when the value in
        /// the BaseEditControl is invalid. Called when the BtnClick event occurs in the BaseEditControl.
        /// </summary>
        /// <returns>If successful, a non-zero double value. Otherwise, returns DUMMIES.rREAL.</returns>
        private double CalculateTolerance()
        {
            // Returns dummy straight away when nothing is checked. That early return still runs
            // finally, where every handle is still null.
            double rCalculatedTolerance = DUMMIES.rREAL;
            CDB hDB = null;
            CST hStats = null;
            CLST hLST = null;

            try
            {
                // check if there is at least one channel checked
                if (NumberOfCheckedItemsInCheckedComboControl(m_chkcmbInputChannels) <= 0)
                    return DUMMIES.rREAL;

                hDB = m_hEDB.Lock();
                hStats = CST.Create();

                // obtain the first checked item from the combo control
                string strInputChannel = string.Empty;
                int item = 0;
                // Only the first checked channel in combo order is used to estimate the tolerance.
                for (; item < m_chkcmbInputChannels.Count; item++)
                {
                    if (m_chkcmbInputChannels.IsItemChecked(item))
                    {
                        strInputChannel = m_chkcmbInputChannels.ItemName(item);
                        break;
                    }
                }

                //Find the symbol for the primary editing channel
                int iInputMagChan = hDB.FindChan(strInputChannel);

                //Get all of the selected lines
                hLST = CLST.Create(4096);
                hDB.SelectedLineLST(hLST);

                //Perform statistics on all the lines
                int iLine, iLineSymb;
                // Statistics accumulate in hStats over every selected line.
                for (iLine = 0; iLine < hLST.iSize(); iLine++)
                {
                    iLineSymb = hLST.iGetInt(1, iLine);
                    hDB.LockSymb(iLineSymb, (int)CDB.eLock.LOCK_R, -1);
                    hDB.LockSymb(iInputMagChan, (int)CDB.eLock.LOCK_R, -1);
                    CDU.Stat(hDB, iLineSymb, iInputMagChan, hStats);
                    // Releases both the line lock and the channel lock before the next line is
                    // locked.
                    hDB.UnLockAllSymb();
                }

                double rRMS = -99.0;

                //Get the stat info
                rRMS = hStats.rGetInfo((int)CST.eST_PARAM.STAT_RMS);

                //Start with a tenth of the RMS, round to the neareast tenth and set the tolerance edit to this value.
                rCalculatedTolerance = CMATH.rRound((rRMS * 0.1), 1);
            }
            finally
            {
                //Close the database
                if (hDB != null)
                    m_hEDB.UnLock();
                if (hLST != null)
                    hLST.Dispose();
                if (hStats != null)
                    hStats.Dispose();
            }

            // Example: an RMS of 23.47 gives 2.347, which rounds to 2.3.
            return rCalculatedTolerance;
        }

        /// <summary>
        /// Builds "_" + name + "_NLFILT" and creates that channel under a short lock, possibly with
        /// extra leading underscores. It returns the name actually created, e.g. "temp" gives
        /// "_temp_NLFILT".
        /// </summary>
        string GenerateNLFilterTemporaryChannelName(string strChannelName)
        {
            CDB hDB = null;
            string strTempChannel = "_" + strChannelName + "_NLFILT";

            try
            {
                hDB = m_hEDB.Lock();
                CreateTemporaryChannel(hDB, ref strTempChannel);
            }
            finally 
            {
                if (hDB != null)
                    m_hEDB.UnLock();
            }

            return strTempChannel;
        }

        string GenerateOutputChannelName(string strBaseName, string strSuffix)
        {
            // Removes every leading underscore from the suffix so exactly one joins the parts.
            // Example: "MAG1" with "__resid" gives "MAG1_resid".
            return strBaseName + "_" + strSuffix.TrimStart(new char[] { '_' });
        }

        /// <summary>
        /// Joins names with ", ", e.g. "A, B". The list must be non-empty, because the trailing
        /// separator is removed by position.
        /// </summary>
        string ComposeStringSeparatedByCommas(List<string> lstNames)
        {
            StringBuilder composedString = new StringBuilder();

            foreach (string name in lstNames)
            {
                composedString.Append(name + ", ");
            }
            composedString.Remove(composedString.Length - 2, 2);

            return composedString.ToString();
        }

        /// <summary>
        /// Counts the checked items in the given combo; it is called anew each time rather than
        /// cached.
        /// </summary>
        int NumberOfCheckedItemsInCheckedComboControl(CheckedComboBoxControl chkcmbControl)
        {
            int iChannelCount = 0;
            for (int i = 0; i < chkcmbControl.Count; i++)
            {
                // count how many of channels there are in the bottom list
                if (chkcmbControl.IsItemChecked(i)) iChannelCount++;
            }
            return iChannelCount;
        }

        #endregion // Helper_Functions

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.LabelControl m_lblInputChannels;
        private Ixritra.GX.Controls.EditStringControl m_editOutputChannelSuffix;
        private Ixritra.GX.Controls.LabelControl m_lblOutputChannelSuffix;
        private Ixritra.GX.Controls.LabelControl m_lblBackgroundWavelength;
        private Ixritra.GX.Controls.LabelControl m_lblTolerance;
        private Ixritra.GX.Controls.EditRealControl m_editTolerance;
        private Ixritra.GX.Controls.EditIntControl m_editBackgroundWavelength;
        /// <summary>
        /// Combo of candidate input channels; its checked items become m_strMagChannels during
        /// validation.
        /// </summary>
        private Ixritra.GX.Controls.CheckedComboBoxControl m_chkcmbInputChannels;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl2;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl1;
        private Ixritra.GX.Controls.EditIntControl m_editWidth;
        private Ixritra.GX.Controls.LabelControl m_lblWidth;
        private Ixritra.GX.Controls.LabelControl labelControl3;
        /// <summary>
        /// Maps the edit controls to UXO_REMOVE_BACKGROUND parameters so their values load in batch
        /// mode and save on OK.
        /// </summary>
        private Ixritra.GX.Controls.INI ini;

        /// <summary>
        /// Designer layout. The ini component defaults BACKGROUND_WAVELENGTH to 50, WINDOW_WIDTH to
        /// 400 and OUTPUT_CHANNEL_SUFFIX to "resid". INPUT_CHANNELS has no bound control and is
        /// handled by SaveInputChannelsToINI and GetInputChannelsFromINI.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            this.m_editBackgroundWavelength = new Ixritra.GX.Controls.EditIntControl();
            this.m_editWidth = new Ixritra.GX.Controls.EditIntControl();
            this.m_editTolerance = new Ixritra.GX.Controls.EditRealControl();
            this.m_editOutputChannelSuffix = new Ixritra.GX.Controls.EditStringControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.m_lblInputChannels = new Ixritra.GX.Controls.LabelControl();
            this.m_chkcmbInputChannels = new Ixritra.GX.Controls.CheckedComboBoxControl();
            this.m_lblOutputChannelSuffix = new Ixritra.GX.Controls.LabelControl();
            this.m_lblBackgroundWavelength = new Ixritra.GX.Controls.LabelControl();
            this.m_lblTolerance = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblWidth = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl2 = new Ixritra.GX.Controls.GroupBoxControl();
            this.labelControl3 = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_editBackgroundWavelength
            // 
            this.m_editBackgroundWavelength.DefaultValue = -2147483647;
            this.m_editBackgroundWavelength.ErrorProviderBuddy = null;
            this.m_editBackgroundWavelength.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editBackgroundWavelength.Location = new System.Drawing.Point(152, 105);
            this.m_editBackgroundWavelength.MaximumLength = 32767;
            this.m_editBackgroundWavelength.MaximumValue = -2147483647;
            this.m_editBackgroundWavelength.MinimumValue = 0;
            this.m_editBackgroundWavelength.MinimumValueInclusive = false;
            this.m_editBackgroundWavelength.Name = "m_editBackgroundWavelength";
            this.m_editBackgroundWavelength.Required = false;
            this.m_editBackgroundWavelength.Size = new System.Drawing.Size(219, 21);
            this.m_editBackgroundWavelength.TabIndex = 2;
            this.m_editBackgroundWavelength.BtnClick += new System.EventHandler(this.m_editBackgroundWavelength_BtnClick);
            // 
            // m_editWidth
            // 
            this.m_editWidth.DefaultValue = -2147483647;
            this.m_editWidth.ErrorProviderBuddy = null;
            this.m_editWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editWidth.Location = new System.Drawing.Point(152, 193);
            this.m_editWidth.MaximumLength = 32767;
            this.m_editWidth.MaximumValue = -2147483647;
            this.m_editWidth.MinimumValue = 0;
            this.m_editWidth.MinimumValueInclusive = false;
            this.m_editWidth.Name = "m_editWidth";
            this.m_editWidth.Required = false;
            this.m_editWidth.Size = new System.Drawing.Size(219, 21);
            this.m_editWidth.TabIndex = 4;
            this.m_editWidth.BtnClick += new System.EventHandler(this.m_editWidth_BtnClick);
            // 
            // m_editTolerance
            // 
            this.m_editTolerance.BitmapButton = true;
            this.m_editTolerance.ButtonImage = Ixritra.GX.CS.SELLANO.Properties.Resources.calculator;
            this.m_editTolerance.ErrorProviderBuddy = null;
            this.m_editTolerance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editTolerance.Location = new System.Drawing.Point(152, 130);
            this.m_editTolerance.MaximumLength = 32767;
            this.m_editTolerance.MinimumValue = 0D;
            this.m_editTolerance.Name = "m_editTolerance";
            this.m_editTolerance.Required = false;
            this.m_editTolerance.Size = new System.Drawing.Size(219, 21);
            this.m_editTolerance.TabIndex = 3;
            this.m_editTolerance.BtnClick += new System.EventHandler(this.m_editTolerance_BtnClick);
            // 
            // m_editOutputChannelSuffix
            // 
            this.m_editOutputChannelSuffix.DefaultValue = "resid";
            this.m_editOutputChannelSuffix.ErrorProviderBuddy = null;
            this.m_editOutputChannelSuffix.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editOutputChannelSuffix.Location = new System.Drawing.Point(152, 42);
            this.m_editOutputChannelSuffix.Name = "m_editOutputChannelSuffix";
            this.m_editOutputChannelSuffix.Size = new System.Drawing.Size(219, 21);
            this.m_editOutputChannelSuffix.TabIndex = 1;
            this.m_editOutputChannelSuffix.UsePasswordChars = false;
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 227);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(401, 47);
            this.m_panelButtons.TabIndex = 5;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(227, 12);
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
            this.m_btnCancel.Location = new System.Drawing.Point(306, 12);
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
            // m_lblInputChannels
            // 
            this.m_lblInputChannels.BuddyControl = this.m_chkcmbInputChannels;
            this.m_lblInputChannels.Location = new System.Drawing.Point(14, 18);
            this.m_lblInputChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblInputChannels.Name = "m_lblInputChannels";
            this.m_lblInputChannels.Size = new System.Drawing.Size(82, 13);
            this.m_lblInputChannels.TabIndex = 13;
            this.m_lblInputChannels.Text = "Input channels:";
            // 
            // m_chkcmbInputChannels
            // 
            this.m_chkcmbInputChannels.DefaultValue = "";
            this.m_chkcmbInputChannels.ErrorProviderBuddy = null;
            this.m_chkcmbInputChannels.Location = new System.Drawing.Point(152, 15);
            this.m_chkcmbInputChannels.Name = "m_chkcmbInputChannels";
            this.m_chkcmbInputChannels.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_chkcmbInputChannels.Required = true;
            this.m_chkcmbInputChannels.Size = new System.Drawing.Size(219, 21);
            this.m_chkcmbInputChannels.TabIndex = 0;
            // 
            // m_lblOutputChannelSuffix
            // 
            this.m_lblOutputChannelSuffix.BuddyControl = this.m_editOutputChannelSuffix;
            this.m_lblOutputChannelSuffix.Location = new System.Drawing.Point(14, 45);
            this.m_lblOutputChannelSuffix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblOutputChannelSuffix.Name = "m_lblOutputChannelSuffix";
            this.m_lblOutputChannelSuffix.Size = new System.Drawing.Size(115, 13);
            this.m_lblOutputChannelSuffix.TabIndex = 15;
            this.m_lblOutputChannelSuffix.Text = "Output channel suffix:";
            // 
            // m_lblBackgroundWavelength
            // 
            this.m_lblBackgroundWavelength.BuddyControl = this.m_editBackgroundWavelength;
            this.m_lblBackgroundWavelength.Location = new System.Drawing.Point(14, 108);
            this.m_lblBackgroundWavelength.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblBackgroundWavelength.Name = "m_lblBackgroundWavelength";
            this.m_lblBackgroundWavelength.Size = new System.Drawing.Size(133, 13);
            this.m_lblBackgroundWavelength.TabIndex = 17;
            this.m_lblBackgroundWavelength.Text = "Max anomaly width:";
            // 
            // m_lblTolerance
            // 
            this.m_lblTolerance.BuddyControl = this.m_editTolerance;
            this.m_lblTolerance.Location = new System.Drawing.Point(14, 133);
            this.m_lblTolerance.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTolerance.Name = "m_lblTolerance";
            this.m_lblTolerance.Size = new System.Drawing.Size(58, 13);
            this.m_lblTolerance.TabIndex = 26;
            this.m_lblTolerance.Text = "Tolerance:";
            // 
            // groupBoxControl1
            // 
            this.groupBoxControl1.Location = new System.Drawing.Point(17, 77);
            this.groupBoxControl1.Name = "groupBoxControl1";
            this.groupBoxControl1.SeparatorLook = true;
            this.groupBoxControl1.Size = new System.Drawing.Size(346, 23);
            this.groupBoxControl1.TabIndex = 31;
            this.groupBoxControl1.TabStop = false;
            this.groupBoxControl1.Text = "Non-Linear Filter";
            // 
            // m_lblWidth
            // 
            this.m_lblWidth.BuddyControl = this.m_editWidth;
            this.m_lblWidth.Location = new System.Drawing.Point(14, 196);
            this.m_lblWidth.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblWidth.Name = "m_lblWidth";
            this.m_lblWidth.Size = new System.Drawing.Size(78, 13);
            this.m_lblWidth.TabIndex = 17;
            this.m_lblWidth.Text = "Window width:";
            // 
            // groupBoxControl2
            // 
            this.groupBoxControl2.Location = new System.Drawing.Point(17, 165);
            this.groupBoxControl2.Name = "groupBoxControl2";
            this.groupBoxControl2.SeparatorLook = true;
            this.groupBoxControl2.Size = new System.Drawing.Size(346, 23);
            this.groupBoxControl2.TabIndex = 31;
            this.groupBoxControl2.TabStop = false;
            this.groupBoxControl2.Text = "Median Filter";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(373, 133);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(19, 13);
            this.labelControl3.TabIndex = 33;
            this.labelControl3.Text = "nT";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UXO_REMOVE_BACKGROUND";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.m_editBackgroundWavelength;
            intParameter1.DefaultValue = 50;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "BACKGROUND_WAVELENGTH";
            intParameter2.BuddyControl = this.m_editWidth;
            intParameter2.DefaultValue = 400;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "WINDOW_WIDTH";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2};
            realParameter1.BuddyControl = this.m_editTolerance;
            realParameter1.DefaultValue = -1E+32D;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "TOLERANCE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1};
            stringParameter1.BuddyControl = null;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "INPUT_CHANNELS";
            stringParameter2.BuddyControl = this.m_editOutputChannelSuffix;
            stringParameter2.DefaultValue = "resid";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "OUTPUT_CHANNEL_SUFFIX";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2};
            // 
            // UxoRemoveBackground
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(401, 274);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.groupBoxControl2);
            this.Controls.Add(this.groupBoxControl1);
            this.Controls.Add(this.m_editWidth);
            this.Controls.Add(this.m_chkcmbInputChannels);
            this.Controls.Add(this.m_editBackgroundWavelength);
            this.Controls.Add(this.m_editTolerance);
            this.Controls.Add(this.m_lblTolerance);
            this.Controls.Add(this.m_lblWidth);
            this.Controls.Add(this.m_lblBackgroundWavelength);
            this.Controls.Add(this.m_editOutputChannelSuffix);
            this.Controls.Add(this.m_lblOutputChannelSuffix);
            this.Controls.Add(this.m_lblInputChannels);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "melveza.IXRITRA_GX_UXMARINE_UXOREMOVEBACKGROUND_RUN";
            this.Name = "UxoRemoveBackground";
            this.Text = "Remove Background Field from Mag Channels";
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Windows Form Designer generated code
    }
}
