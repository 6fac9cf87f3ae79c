/*
 * Dialog and runner that write offset-corrected positions for a left and a right sensor into four
 * output channels of the current database, working from its current X and Y channels. Run calls
 * InitializeForm, which checks the database and estimates a default sampling threshold. It then
 * shows the dialog or loads the saved settings, and calls Execute when the result is OK.
 * Validation keeps the output names distinct and asks before existing channels are overwritten.
 * Execute copies X and Y into the outputs and two temporary backups, runs a threshold correction,
 * then computes a distance and bearing for each sensor on each selected line and writes the
 * corrected track. The fields edb and db are shared; each method that locks the database releases
 * all symbol locks and the database in a finally block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using Ixritra.UXO.GXNet;

namespace Ixritra.GX.CS.UXO 
{
    /// <summary>
    /// Summary description for UxoOffsetCorrection.
    /// </summary>
    public class UxoOffsetCorrection : Ixritra.GX.Controls.BaseForm
    {
        /// <summary>
        /// VV_REAL is used for every numeric VV here; VV_STRING is used only for the list of line
        /// names in Execute, which is created with a fixed length.
        /// </summary>
        private const int VV_REAL = 1;       // VV of reals
        private const int VV_STRING = -64;   // VV of strings
        /// <summary>
        /// Returned by FirstSelLine and NextSelLine when no selected line remains, and the starting
        /// value of every symbol handle in Execute.
        /// </summary>
        private const int NULL_SYMB = -1;    // no symbol

        private string sdb;    // database name
        private string sX;     // channel name
        private string sY;     // channel name
        private string sXL;    // new channel name
        private string sYL;    // new channel name
        private string sXR;    // new channel name
        private string sYR;    // new channel name
        /// <summary>
        /// These names are fixed, so an existing channel with either name is deleted and recreated
        /// in Execute, and deleted again in its finally block.
        /// </summary>
        private string sXB = "_X_BackUp";    // backup channel name
        private string sYB = "_Y_BackUp";    // backup channel name

        private double rOffsetAL;  // left sensor offset in A (direction of travel) direction
        private double rOffsetCL;  // left sensor offset in C (across direction of travel) direction
        private double rOffsetAR;  // right sensor offset in A (direction of travel) direction
        private double rOffsetCR;  // right sensor offset in C (across direction of travel) direction
        private double rThreshold; // sampling threshold
        private double rSmoothInterval;// smooth interval for computing headings

        // Database Declaration for ixritra database
        private Ixritra.Desktop.GXNet.CEDB edb;
        /// <summary>
        /// Shared handle set by edb.Lock() in AverageSampleInterval, bValidateNewXYChannels and
        /// Execute; it is never reset to null, so each finally block tests it before unlocking.
        /// </summary>
        private GeoEngine.Core.GXNet.CDB db;

        private System.ComponentModel.IContainer components;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.ComboBoxControl cmbLeftXChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbLeftYChannel;
        private Ixritra.GX.Controls.LabelControl lblXChannelNew;
        private Ixritra.GX.Controls.LabelControl lblYChannelNew;
        private Ixritra.GX.Controls.LabelControl labelControl7;
        private Ixritra.GX.Controls.LabelControl labelControl8;
        private Ixritra.GX.Controls.ComboBoxControl cmbRightXChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbRightYChannel;
        private Ixritra.GX.Controls.EditRealControl txtLeftInDirOffset;
        private Ixritra.GX.Controls.EditRealControl txtLeftAcrDirOffset;
        private Ixritra.GX.Controls.EditRealControl txtRightInDirOffset;
        private Ixritra.GX.Controls.EditRealControl txtRightAcrDirOffset;
        private Ixritra.GX.Controls.LabelControl lblInDirOffset;
        private Ixritra.GX.Controls.LabelControl lblAcrDirOffset;
        private Ixritra.GX.Controls.LabelControl lblLeftInDirUnit;
        private Ixritra.GX.Controls.LabelControl lblLeftAcrDirUnit;
        private Ixritra.GX.Controls.LabelControl lblRightInDirUnit;
        private Ixritra.GX.Controls.LabelControl lblRightAcrDirUnit;
        /// <summary>
        /// Binds controls to named parameters of the UXOOFFSETMULT group: RefreshControls fills the
        /// controls on Run's non-interactive path, and SyncDiskToMatchCurrentControls saves them on
        /// OK.
        /// </summary>
        private Ixritra.GX.Controls.INI ini;
        private Ixritra.GX.Controls.LabelControl lblSmoothingInterval;
        private Ixritra.GX.Controls.EditRealControl txtSmoothingInterval;
        private Ixritra.GX.Controls.LabelControl lblSamplingThreshold;
        private Ixritra.GX.Controls.EditRealControl txtSamplingThreshold;

        /// <summary>
        /// Initializes a new instance of the <see cref="UxoOffsetCorrection"/> class.
        /// </summary>
        public UxoOffsetCorrection()
        {
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();

            //
            // Translate strings in the Resource File
            //
            TranslateControls();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UxoOffsetCorrection"/> class.
        /// </summary>
        /// <param name="iGeo">passed on to the base form.</param>
        public UxoOffsetCorrection(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
            TranslateControls();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">and set to <c>true</c> if the managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// After the constructor and before the form is shown.
        /// </summary>
        protected override void InitializeForm()
        {
            // Base initialisation runs first; the steps below stop the tool before the dialog
            // appears when the database lacks X/Y channels or has no selected line.
            base.InitializeForm();

            // A failure to get the current database is turned into CSYS.Cancel rather than passed
            // on as an exception.
            try
            {
                edb = Ixritra.Desktop.GXNet.CEDB.Current();                 
            }
            catch (Exception)
            {
                CSYS.Cancel();
            }
            
            // sdb receives the database name used by the uceutils helpers below.
            edb.IGetName(ref sdb);

            if (Ixritra.GX.CS.SELLANO.uceutils.DbHasXYChannels(sdb) == false)
            {
                CSYS.Abort("failed to find X,Y channels.");
            }
            // The list is only counted and then disposed by the using block; a null or empty list
            // aborts with a message.
            using( CLST list = Ixritra.GX.CS.SELLANO.uceutils.GetSymbList(sdb, Ixritra.GX.CS.SELLANO.GdbSymbEnum.SelectedLine, false) )
            {
                if( (null == list) || (0 == list.iSize()) )
                {
                    CSYS.Abort("no line is selected.");
                }
            }

            // Each of the four output combos is filled with the database's existing channel names,
            // using the same arguments.
            Ixritra.GX.CS.SELLANO.uceutils.FillListControl(cmbLeftXChannel,    sdb, Ixritra.GX.CS.SELLANO.GdbSymbEnum.Channel, string.Empty, true, true);
            Ixritra.GX.CS.SELLANO.uceutils.FillListControl(cmbLeftYChannel,    sdb, Ixritra.GX.CS.SELLANO.GdbSymbEnum.Channel, string.Empty, true, true);
            Ixritra.GX.CS.SELLANO.uceutils.FillListControl(cmbRightXChannel,   sdb, Ixritra.GX.CS.SELLANO.GdbSymbEnum.Channel, string.Empty, true, true);
            Ixritra.GX.CS.SELLANO.uceutils.FillListControl(cmbRightYChannel,   sdb, Ixritra.GX.CS.SELLANO.GdbSymbEnum.Channel, string.Empty, true, true);

            // Runs last because it writes the threshold and smoothing defaults into the settings
            // and into controls that already exist.
            AverageSampleInterval();
        }

        /// <summary>
        /// calc average sample interval along lines.
        /// </summary>
        private void AverageSampleInterval()
        {
            // Both VVs start empty and are reused for every selected line; GetChanVV refills them
            // each time.
            using (CVV vvx = CVV.Create(VV_REAL, 0), vvy = CVV.Create(VV_REAL, 0))
            {
                try
                {
        
                    db = edb.Lock();

                    // GetXYZChanSymb(0) and (1) give the current X and Y channel symbols; each is
                    // locked twice with different arguments, and UnLockAllSymb in finally releases
                    // all of them together.
                    int symX = db.GetXYZChanSymb(0);
                    db.LockSymb(symX, 0, 0);
                    int symY = db.GetXYZChanSymb(1);
                    db.LockSymb(symY, 0, 0);

                    db.LockSymb(symX, 0, -1);
                    db.LockSymb(symY, 0, -1);

                    int n1, n2, n3;
                    double dx, dy, dx1, dy1, d, phs1, smpIntrvl = 0.0;
                    string str = "";
                    // Only the first selected line that yields ten nonzero steps sets the
                    // interval. Lines with two or fewer samples, no start index, or fewer than ten
                    // steps are skipped; if no line qualifies, the interval stays 0.0.
                    int iLine = db.FirstSelLine();
                    while (iLine != NULL_SYMB)
                    {
                        db.GetChanVV(iLine, symX, vvx);
                        db.GetChanVV(iLine, symY, vvy);
                        n1 = vvx.iLength();
                        if (n1 > 2){
                            // The loop below reads both VVs with the same index, so vvy is
                            // refitted to vvx when their lengths differ.
                            if (n1 != vvy.iLength())    vvy.ReFidVV(vvx);

                            db.LockSymb(iLine, 0, -1);
                            // n2 is the start index returned by iFindDum over indices 0..n1-1; -1
                            // skips the line.
                            n2 = vvx.iFindDum(0, n1-1, 1, 0);
                            if (n2 == -1){
                                iLine = db.NextSelLine(iLine);
                                continue;
                            }
                            dx = vvx.rGetReal(n2);
                            dy = vvy.rGetReal(n2);
                            smpIntrvl = 0.0;
                            n3 = 0;
                            // Walks forward from the start point, skipping samples where X or Y is
                            // dummy and steps of zero length, so repeated positions do not count;
                            // the reference point moves only when a nonzero step is added.
                            for (int i = n2+1; i < n1; i++){
                                dx1 = vvx.rGetReal(i);
                                if( dx1 == CDB.rDUMMY )    continue;

                                dy1 = vvy.rGetReal(i);
                                if( dy1 == CDB.rDUMMY )    continue;
                                
                                d = CMATH.rHypot(dx1 - dx, dy1 - dy);
                                if (d != 0.0){
                                    smpIntrvl += d;
                                    n3++;
                                    // The tenth nonzero step ends the walk, so at most ten
                                    // distances are summed.
                                    if (n3 > 9)            break;
                                    dx = dx1;
                                    dy = dy1;
                                }
                            }
                            // Fewer than ten steps means the line cannot give an estimate; the sum
                            // is cleared and the next line is tried.
                            if (n3 < 10) {
                                smpIntrvl = 0.0;
                                iLine = db.NextSelLine(iLine);
                                continue;
                            }
                            // The mean step is divided by five and rounded to three decimals; for
                            // example, ten steps summing to 2.5 give 2.5 / 5 / 10 = 0.05.
                            smpIntrvl = CMATH.rRound(smpIntrvl / 5.0 / n3, 3);
                            // Formatting to width 8 with 4 decimals and scanning back limits the
                            // value to what that string holds, as is done for the stored threshold
                            // below.
                            CSTR.IFormatR2(smpIntrvl, ref str, 8, 4);
                            smpIntrvl = CSTR.rScanR(str);
                            db.UnLockSymb(iLine);

                            // One qualifying line is enough; the loop stops here instead of
                            // averaging across lines.
                            break;
                        }
                        iLine = db.NextSelLine(iLine);
                    }

                    // A stored threshold at or below zero, which includes the control's configured
                    // default, is replaced by the computed interval. A positive one is kept. In
                    // both cases the setting and the control are given the same value.
                    phs1 = CSYS.rGetReal("UXOOFFSETMULT", "THRESHOLD");
                    CSTR.IFormatR2(phs1, ref str, 8, 4);
                    phs1 = CSTR.rScanR(str);
                    if (phs1 <= 0.0){
                        CSYS.SetReal("UXOOFFSETMULT", "THRESHOLD", smpIntrvl);
                        txtSamplingThreshold.SetValue(smpIntrvl);
                    }
                    else{
                        CSYS.SetReal("UXOOFFSETMULT", "THRESHOLD", phs1);
                        txtSamplingThreshold.SetValue(phs1);
                    }

                    phs1 = CSYS.rGetReal("UXOOFFSETMULT", "SMOOTH");
                    // A smoothing setting that reads as dummy is reset to 5 in both the setting
                    // and the control; any other value is not changed here.
                    if (phs1 == CDB.rDUMMY){
                        phs1 = 5;
                        CSYS.SetReal("UXOOFFSETMULT", "SMOOTH", 5.0);
                        txtSmoothingInterval.SetValue(5.0);
                    }
                }
                finally
                {
                    // Releases every symbol lock taken above, including the lock on a line that
                    // was skipped after being locked, before unlocking the database.
                    if (db != null)
                    {
                        db.UnLockAllSymb();
                        edb.UnLock();                        
                    }
                }
            }
        }


        /// <summary>
        /// Validates the user interface controls and error providers.
        /// </summary>
        /// <param name="strINIError">INI error code that can be used for return value from main GX.</param>
        /// <returns>true if success, false if the dialog is invalid.</returns>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            // Base validation runs first, and the channel-name checks run only when it passes.
            bool bDone = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bDone = false;
            }

            if( (bDone) && (!bValidateNewXYChannels(ref strINIError, bUseErrorProvider)) )
            {
                bDone = false;
            }

            return bDone;
        }


        /// <summary>
        /// Checks four name pairings with exact string equality: left X/right X, left Y/right Y,
        /// left X/left Y and right X/right Y. Only when all four pass in an interactive session
        /// does it ask before overwriting existing channels. It also stores the chosen names in
        /// sXL, sXR, sYL and sYR.
        /// </summary>
        private bool bValidateNewXYChannels(ref string strINIError, bool bUseErrorProvider)
        {
            bool bDone = true;
            string sOv_Msg = "Please change the channel name.";
            string sLXRX = "Left X and Right X channel names can not be the same.";
            string sLYRY = "Left Y and Right Y channel names can not be the same.";
            string sLXLY = "Left X and Left Y channel names can not be the same.";
            string sRXRY = "Right X and Right Y channel names can not be the same.";
            // sExChn collects the existing channel names into one sentence; for example, with Left
            // X and Right Y existing it reads "The Left X, and Right Y channels specified already
            // exist...".
            string sExChn = "The ";

            try
            {
                edb = Ixritra.Desktop.GXNet.CEDB.Current();
                db = edb.Lock();

                sXL = cmbLeftXChannel.strGetName();
                sXR = cmbRightXChannel.strGetName();
                sYL = cmbLeftYChannel.strGetName();
                sYR = cmbRightYChannel.strGetName();

                if( sXL == sXR )
                {
                    // Both combos of a clashing pair are marked, and the message is appended once
                    // for each combo.
                    base.ControlErrorProvider.SetError(cmbLeftXChannel, sLXRX);
                    base.ControlErrorProvider.SetError(cmbRightXChannel, sLXRX);
                    strINIError += cmbLeftXChannel.FormatINIErrorString(sLXRX);
                    strINIError += cmbRightXChannel.FormatINIErrorString(sLXRX);
                    bDone = false;
                }

                if( sYL == sYR )
                {
                    base.ControlErrorProvider.SetError(cmbLeftYChannel, sLYRY);
                    base.ControlErrorProvider.SetError(cmbRightYChannel, sLYRY);
                    strINIError += cmbLeftYChannel.FormatINIErrorString(sLYRY);
                    strINIError += cmbRightYChannel.FormatINIErrorString(sLYRY);
                    bDone = false;
                }

                if( sXL == sYL )
                {
                    base.ControlErrorProvider.SetError(cmbLeftXChannel, sLXLY);
                    base.ControlErrorProvider.SetError(cmbLeftYChannel, sLXLY);
                    strINIError += cmbLeftXChannel.FormatINIErrorString(sLXLY);
                    strINIError += cmbLeftYChannel.FormatINIErrorString(sLXLY);
                    bDone = false;
                }

                if( sXR == sYR )
                {
                    base.ControlErrorProvider.SetError(cmbRightXChannel, sRXRY);
                    base.ControlErrorProvider.SetError(cmbRightYChannel, sRXRY);
                    strINIError += cmbRightXChannel.FormatINIErrorString(sRXRY);
                    strINIError += cmbRightYChannel.FormatINIErrorString(sRXRY);
                    bDone = false;
                }

                // Non-interactive runs skip the prompt, so existing outputs are overwritten
                // without asking.
                if( (bDone) && (CSYS.iInteractive() == (int)CSYS.Int.iYES) )
                {
                    // The prompt appears only when at least one output name already exists as a
                    // channel.
                    if( (db.iExistSymb(sXL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) || (db.iExistSymb(sYL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) ||(db.iExistSymb(sXR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) || (db.iExistSymb(sYR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) )
                    {
                        if (db.iExistSymb(sXL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    sExChn += "Left X, ";
                        if (db.iExistSymb(sYL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    sExChn += "Left Y, ";
                        if (db.iExistSymb(sXR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    sExChn += "Right X, ";
                        if (db.iExistSymb(sYR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    
                        {
                            // "and" goes before Right Y only when at least one of the other three
                            // names also exists; alone it reads "The Right Y channels...".
                            if ((db.iExistSymb(sXL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iFALSE) && (db.iExistSymb(sYL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iFALSE) && (db.iExistSymb(sXR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iFALSE))    sExChn += "Right Y ";
                            else    sExChn += "and Right Y ";
                        }
                        sExChn += "channels specified already exist. Do you want to overwrite them?";
                        // Yes, the default button, accepts the overwrite and leaves bDone true; No
                        // fails validation and flags each existing channel.
                        if (MessageBox.Show(sExChn, "Overwrite Channel", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                        {
                            bDone = false;
                            if (db.iExistSymb(sXL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    
                            {
                                base.ControlErrorProvider.SetError(cmbLeftXChannel, sOv_Msg);
                                // Unlike the pair checks above, overwrite messages go into
                                // strINIError only when bUseErrorProvider is true.
                                if( bUseErrorProvider )
                                {
                                    strINIError += cmbLeftXChannel.FormatINIErrorString(sOv_Msg);
                                }
                            }

                            if (db.iExistSymb(sYL, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    
                            {
                                base.ControlErrorProvider.SetError(cmbLeftYChannel, sOv_Msg);
                                if( bUseErrorProvider )
                                {
                                    strINIError += cmbLeftYChannel.FormatINIErrorString(sOv_Msg);
                                }
                            }

                            if (db.iExistSymb(sXR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    
                            {
                                base.ControlErrorProvider.SetError(cmbRightXChannel, sOv_Msg);
                                if( bUseErrorProvider )
                                {
                                    strINIError += cmbRightXChannel.FormatINIErrorString(sOv_Msg);
                                }
                            }

                            if (db.iExistSymb(sYR, (int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE)    
                            {
                                base.ControlErrorProvider.SetError(cmbRightYChannel, sOv_Msg);
                                if( bUseErrorProvider )
                                {
                                    strINIError += cmbRightYChannel.FormatINIErrorString(sOv_Msg);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The lock taken at the start is released even when a combo or database call
                // throws.
                if (db != null)
                {
                    db.UnLockAllSymb();
                    edb.UnLock();
                }
            }

            return bDone;
        }


        /// <summary>
        /// run the Offset Corretion definition of the instance.
        /// </summary>
        [GeoEngine.Core.GXNet.CGXAttribute("")]
        public void Run()
        {
            // Starts as OK so the non-interactive path, which never shows the dialog, still
            // reaches Execute.
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;

            try
            {
                InitializeForm();
                // Interactive sessions show the dialog, where the OK handler validates and saves;
                // otherwise the controls are filled from the saved UXOOFFSETMULT settings.
                if (CSYS.iInteractive() != 0)
                {
                    result = ShowDialog();
                }
                else
                {
                    ini.RefreshControls();
                }
            }
            catch( System.ApplicationException exception )
            {
                // An ApplicationException with a message aborts the tool with that message; an
                // empty message is treated as a quiet cancel, so Execute is skipped.
                if( exception.Message.Length > 0 )
                {
                    CSYS.Abort(exception.Message);
                }
                else
                {
                    result = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch( System.Exception exception )
            {
                // Any other exception is wrapped by CreateGXFailureMessage before aborting.
                CSYS.Abort( CreateGXFailureMessage(exception.Message) );
            }

            // Cancel from the dialog, or from an empty ApplicationException, skips Execute.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch( System.Exception exception )
                {
                    // Exceptions from Execute with an empty message are dropped without aborting.
                    if( exception.Message.Length > 0 )
                    {
                        CSYS.Abort(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Execute run for Uxo Offset correction.
        /// </summary>
        private void Execute()
        {
            // In interactive mode the OK handler has already validated, so only non-interactive
            // runs validate here. They do so without the error provider and abort with the
            // collected INI error text.
            string strError = string.Empty;

            if( (CSYS.iInteractive() == 0) && (!bValidateDialog(ref strError, false)) )
            {
                CSYS.Abort(strError);
            }

            // Each handle starts as NULL_SYMB and is reassigned by FindSymb after its channel is
            // created below.
            int symXOld = NULL_SYMB;
            int symYOld = NULL_SYMB;
            int symXOldBk = NULL_SYMB;
            int symYOldBk = NULL_SYMB;

            int symXR = NULL_SYMB;
            int symYR = NULL_SYMB;

            try
            {
                // Values are read again from the controls, which the dialog or the INI binding
                // filled, and kept in fields for the line loop.
                sXL = cmbLeftXChannel.strGetName();
                sYL = cmbLeftYChannel.strGetName();
                sXR = cmbRightXChannel.strGetName();
                sYR = cmbRightYChannel.strGetName();

                rOffsetAL = txtLeftInDirOffset.dGetValue();
                rOffsetCL = txtLeftAcrDirOffset.dGetValue();
                rOffsetAR = txtRightInDirOffset.dGetValue();
                rOffsetCR = txtRightAcrDirOffset.dGetValue();
                rThreshold = txtSamplingThreshold.dGetValue();
                rSmoothInterval = txtSmoothingInterval.dGetValue();                

                edb = Ixritra.Desktop.GXNet.CEDB.Current();

                edb.IGetName(ref sdb);
                db = edb.Lock();
                
                // sX and sY hold the names of the current X and Y channels so the outputs can be
                // compared against them.
                int symX = db.GetXYZChanSymb(0);
                db.IGetChanName(symX, ref sX);
                int symY = db.GetXYZChanSymb(1);
                db.IGetChanName(symY, ref sY);

                // The comparison ignores case, so an output named "x" is rejected when the current
                // X channel is "X"; otherwise the deletion below would remove the source channel.
                if( (string.Compare(sXL, sX, true) == 0) || (string.Compare(sXL, sY, true) == 0) ||
                    (string.Compare(sYL, sX, true) == 0) || (string.Compare(sYL, sY, true) == 0) ||
                    (string.Compare(sXR, sX, true) == 0) || (string.Compare(sXR, sY, true) == 0) ||
                    (string.Compare(sYR, sX, true) == 0) || (string.Compare(sYR, sY, true) == 0) )
                {
                    CSYS.Abort("Output channels can not be the current X or Y channel.");
                }

                // delete any existing output and backup channels,
                // then duplicate the X/Y channels into them
                if( db.iExistSymb(sXL,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    // An existing channel is locked and deleted first so that DupSymbNoLock
                    // creates the name afresh; FindSymb then gets the new symbol. The same pattern
                    // follows for the right outputs and the two backups.
                    symXOld = db.FindSymb(sXL,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symXOld, 1, 0);
                    db.DeleteSymb(symXOld);
                }
                db.DupSymbNoLock(symX, sXL);
                symXOld = db.FindSymb(sXL, (int)CDB.DBsymb.dbSYMB_CHAN);

                if( db.iExistSymb(sYL,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    symYOld = db.FindSymb(sYL,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symYOld, 1, 0);
                    db.DeleteSymb(symYOld);
                }
                db.DupSymbNoLock(symY, sYL);
                symYOld = db.FindSymb(sYL, (int)CDB.DBsymb.dbSYMB_CHAN);

                if( db.iExistSymb(sXR,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    symXR = db.FindSymb(sXR,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symXR, 1, 0);
                    db.DeleteSymb(symXR);
                }
                db.DupSymbNoLock(symX, sXR);
                symXR = db.FindSymb(sXR, (int)CDB.DBsymb.dbSYMB_CHAN);

                if( db.iExistSymb(sYR,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    symYR = db.FindSymb(sYR,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symYR, 1, 0);
                    db.DeleteSymb(symYR);
                }
                db.DupSymbNoLock(symY, sYR);
                symYR = db.FindSymb(sYR, (int)CDB.DBsymb.dbSYMB_CHAN);

                if( db.iExistSymb(sXB,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    symXOldBk = db.FindSymb(sXB,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symXOldBk, 1, 0);
                    db.DeleteSymb(symXOldBk);
                }
                // The backups copy X and Y before the threshold correction is called with them,
                // and each line's X and Y are restored from them after processing.
                db.DupSymbNoLock(symX, sXB);
                symXOldBk = db.FindSymb(sXB, (int)CDB.DBsymb.dbSYMB_CHAN);

                if( db.iExistSymb(sYB,(int)CDB.DBsymb.dbSYMB_CHAN) == (int)CDB.True.iTRUE) 
                {
                    symYOldBk = db.FindSymb(sYB,(int)CDB.DBsymb.dbSYMB_CHAN);
                    db.LockSymb(symYOldBk, 1, 0);
                    db.DeleteSymb(symYOldBk);
                }
                db.DupSymbNoLock(symY, sYB);
                symYOldBk = db.FindSymb(sYB, (int)CDB.DBsymb.dbSYMB_CHAN);
           
                // Do threshold correction
                Ixritra.UXO.GXNet.CUSACE.iThresholdCorr_DU(db, symX, symY, symXOldBk, symYOldBk, rThreshold);

                // Every channel used in the line loop is locked here once, with the same
                // arguments, before any line is read.
                db.LockSymb(symX, 1, -1);
                db.LockSymb(symY, 1, -1);
                db.LockSymb(symXOld, 1, -1);
                db.LockSymb(symYOld, 1, -1);
                db.LockSymb(symXR, 1, -1);
                db.LockSymb(symYR, 1, -1);
                db.LockSymb(symXOldBk, 1, -1);
                db.LockSymb(symYOldBk, 1, -1);        
                
                // The projection of the X channel supplies a unit name and scale; for ft, ftUS or
                // feet in any case the scale is replaced by a fixed factor, otherwise the
                // projection's scale is used.
                CIPJ ipj = CIPJ.Create();
                db.GetIPJ(symX, ipj);
                string sU = string.Empty;
                double scale = 1;
                ipj.IGetUnits(ref scale, ref sU);
                if (string.Compare(sU, "ft", true) == 0 || string.Compare(sU, "ftUS", true) == 0 || string.Compare(sU, "feet", true) == 0)
                {
                    scale = 3.280833333;
                }
                
                // Offsets are multiplied by the scale; with the fixed factor, a right across-track
                // offset of 0.75 becomes about 2.4606.
                rOffsetAL = rOffsetAL * scale;
                rOffsetCL = rOffsetCL * scale;
                rOffsetAR = rOffsetAR * scale;
                rOffsetCR = rOffsetCR * scale;

                int nSel;
                int n2;
                int i;
                int symLine;

                string sLine = string.Empty;
                string strInfo = string.Empty;
                string strOut = string.Empty;

                // No selected line aborts here, which also keeps nSel positive for the string VV
                // below.
                nSel = db.iCountSelLines();
                if (0 == nSel)
                {
                    CSYS.Abort("no Line is selected");
                }

                // Line names are collected first and looked up again by name in the processing
                // loop; each line is locked only long enough to read its name.
                CVV vvLine = CVV.Create(VV_STRING, nSel);
                symLine = db.FirstSelLine();
                for (n2 = 0; n2 < nSel; n2++)
                {
                    db.LockSymb(symLine, 0, -1);
                    db.IGetSymbName(symLine, ref sLine);
                    db.UnLockSymb(symLine);
                    vvLine.SetString(n2, sLine);
                    CSYS.ProgUpdateL(n2, nSel);

                    symLine = db.NextSelLine(symLine);
                }

                CVV vxc = CVV.Create(VV_REAL, 0);
                CVV vyc = CVV.Create(VV_REAL, 0);
                CVV vxf = CVV.Create(VV_REAL, 0);
                CVV vyf = CVV.Create(VV_REAL, 0);
                CVV vx2 = CVV.Create(VV_REAL, 0);
                CVV vy2 = CVV.Create(VV_REAL, 0);

                // symOldX and symOldY point at the output channels of the sensor being processed;
                // dist and theta are recomputed for each sensor.
                int symOldX = NULL_SYMB;
                int symOldY = NULL_SYMB;
                double oSX, oSY, dist, theta;
                double dStart, dIncr , PI, TwoPi;
                int ChanXFlag;
                int ChanYFlag; 
                oSX = oSY = dist = theta = 0.0;
                dStart = 0.00;
                dIncr = 1.0;
                // The same PI literal is used for the quadrant arithmetic and the degree
                // conversion, so PI / 2 converts to exactly 90 degrees.
                PI = 3.14159;
                TwoPi = 2 * PI;
                
                // check if sX and sY is protected and change its value temporally
                ChanXFlag = db.iGetChanProtect(symX);
                // The protection of X and Y is saved and cleared so PutChanVV can write them back
                // from the backups; the saved flags are restored after the loop, and the backups
                // stay unprotected until they are deleted.
                ChanYFlag = db.iGetChanProtect(symY);
                db.SetChanProtect(symX, (int)CDB.ChanProt.dbPROT_NONE);
                db.SetChanProtect(symY, (int)CDB.ChanProt.dbPROT_NONE);
                db.SetChanProtect(symXOldBk, (int)CDB.ChanProt.dbPROT_NONE);
                db.SetChanProtect(symYOldBk, (int)CDB.ChanProt.dbPROT_NONE);

                // Enables progress reporting; ProgName and ProgUpdateL then report each line.
                CSYS.Progress(1);
                for (n2 = 0; n2 < nSel; n2++)
                {
                    vvLine.IGetString(n2, ref strOut);
                    strInfo = "Processing line: " + strOut;
                    CSYS.ProgName(strInfo, 0);
                    CSYS.ProgUpdateL(n2, nSel);

                    // A line name that no longer resolves aborts the run.
                    if (db.iExistSymb(strOut, (int)CDB.DBsymb.dbSYMB_LINE) != (int)CDB.True.iFALSE)
                    {
                        symLine = db.FindSymb(strOut, (int)CDB.DBsymb.dbSYMB_LINE);
                    }
                    else
                    {
                        CSYS.Abort("line error.");
                    }

                    // The line stays locked until both outputs are written and X and Y are
                    // restored.
                    db.LockSymb(symLine, 0, -1);
                    db.GetChanVV(symLine, symX, vx2);
                    db.GetChanVV(symLine, symY, vy2);
                    vx2.iLength();
                    // Fiducial start and increment come from the X channel on this line and are
                    // set on both corrected VVs, so the outputs line up with X; a dummy in either
                    // value aborts.
                    dStart = db.rGetFidStart(symLine, symX);
                    dIncr = db.rGetFidIncr(symLine, symX);
                    if (dStart == CDB.rDUMMY || dIncr == CDB.rDUMMY)
                    {
                        strInfo = "There is a problem in fid start or fid increment of line \"" + strOut + "\" and channel \"" + sX + "\".";
                        CSYS.Abort(strInfo);
                    }

                    for (i = 0; i < 2; i++)
                    {
                        // Pass 0 handles the left sensor and pass 1 the right; the across-track
                        // offset is negated, and the along-track offset keeps its sign.
                        if (i == 0)
                        {
                            symOldX = symXOld;
                            symOldY = symYOld;
                            oSX = rOffsetAL;
                            oSY = -rOffsetCL;
                            
                        }
                        if (i == 1)
                        {
                            symOldX = symXR;
                            symOldY = symYR;
                            oSX = rOffsetAR;
                            oSY = -rOffsetCR;
                        }

                        // dist and theta turn (oSX, oSY) into polar form with theta in [0, 2π).
                        // The left defaults 0 and -0.75 give oSY = 0.75, dist 0.75 and theta = PI
                        // / 2, which is 90 degrees. The right defaults give oSY = -0.75 and 270
                        // degrees.
                        dist = CMATH.rSqrt(oSX * oSX + oSY * oSY);
                        // A negative oSX puts the angle in the second or third quadrant, so PI is
                        // added to the arctangent.
                        if( oSX < 0 )
                        {
                            theta = PI + CMATH.rArcTan(oSY / oSX);
                        }
                        if( oSX > 0)
                        {
                            if (oSY == 0)
                            {
                                theta = 0;
                            }
                            else if (oSY > 0)
                            {
                                theta = CMATH.rArcTan(oSY / oSX);
                            }
                            else
                            {
                                // For a positive oSX and a negative oSY the arctangent is
                                // negative, so 2π is added; for example, oSX = 1 and oSY = -1 give
                                // 2π - π/4, which is 315 degrees.
                                theta = TwoPi + CMATH.rArcTan(oSY / oSX);
                            }
                        }
                        // With oSX at zero the ratio cannot be formed, so the angle is set
                        // directly; a zero oSY also lands in the 1.5·PI branch, with dist 0.
                        if (oSX == 0)
                        {
                            if (oSY > 0){
                                theta = PI / 2.0; 
                            }
                            else{
                                theta = 1.5 * PI;	
                            }
                        }

                        // OffsetCorrect3 receives theta in degrees.
                        theta *= 180 / PI; // degree

                        // Dummy positions are interpolated in place before the correction; vx2 and
                        // vy2 are the same VVs in both passes, so the right pass sees the values
                        // already filled.
                        if (vx2.iCountDummies(0, -1) != 0 || vy2.iCountDummies(0, -1) != 0)
                        {
                            CVVU.Interp(vx2, 2, 2);
                            CVVU.Interp(vy2, 2, 2);
                        }

                        // !!!!!!!! Offset Correction
                        CVVU.OffsetCorrect3(vx2, vy2, dist, theta, rSmoothInterval, vxf, vyf);

                        // vxf and vyf are reused across passes and lines, so their fiducials are
                        // set again each time before writing.
                        vxf.SetFidStart(dStart);
                        vxf.SetFidIncr(dIncr);
                        vyf.SetFidStart(dStart);
                        vyf.SetFidIncr(dIncr);

                        // Writes into the left or right output channels chosen for this pass.
                        db.PutChanVV(symLine, symOldX, vxf);
                        db.PutChanVV(symLine, symOldY, vyf);
                    }

                    // restore the original X/Y channels from the backups
                    db.GetChanVV(symLine, symXOldBk, vxc);
                    db.GetChanVV(symLine, symYOldBk, vyc);
                    // X and Y on this line are overwritten with the backup copies after both
                    // passes.
                    db.PutChanVV(symLine, symX, vxc);
                    db.PutChanVV(symLine, symY, vyc);
                    db.UnLockSymb(symLine);
                }
                // Restores protection only on X and Y; the backups are deleted in finally.
                db.SetChanProtect(symX, ChanXFlag);
                db.SetChanProtect(symY, ChanYFlag);
            
                // Records the four output names under the UXQUASIANALYTIC group in the settings.
                CSYS.SetString("UXQUASIANALYTIC", "LEFTMAGX", sXL);
                CSYS.SetString("UXQUASIANALYTIC", "LEFTMAGY", sYL);
                CSYS.SetString("UXQUASIANALYTIC", "RIGHTMAGX", sXR);
                CSYS.SetString("UXQUASIANALYTIC", "RIGHTMAGY", sYR);
            }
            finally
            {
                if (db != null)
                {                    
                    // Backups are deleted whether the try block completes or throws, as long as a
                    // database lock was taken.
                    if ( db.iExistSymb( sXB, (int)CDB.DBsymb.dbSYMB_CHAN ) == (int)CDB.True.iTRUE) 
                    {
                        symXOldBk = db.FindSymb(sXB, (int)CDB.DBsymb.dbSYMB_CHAN);
                        db.LockSymb(symXOldBk, 1, 0);
                        db.DeleteSymb(symXOldBk);
                    }
                    if ( db.iExistSymb( sYB, (int)CDB.DBsymb.dbSYMB_CHAN ) == (int)CDB.True.iTRUE) 
                    {
                        symYOldBk = db.FindSymb(sYB, (int)CDB.DBsymb.dbSYMB_CHAN);
                        db.LockSymb(symYOldBk, 1, 0);
                        db.DeleteSymb(symYOldBk);
                    }            

                    // After all locks are released and the database is unlocked, the four outputs
                    // are loaded into the editor by name.
                    db.UnLockAllSymb();
                    edb.UnLock();
                    edb.LoadChan(sXL);
                    edb.LoadChan(sYL);
                    edb.LoadChan(sXR);
                    edb.LoadChan(sYR);
                }
            }
        }

        /// <summary>
        /// Validate dialog settings and save parameters to file (ap.INI).
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            // A failed validation sets DialogResult to None so the OK button's own DialogResult
            // does not close the form.
            try
            {
                if( !bValidateDialog() )
                {
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                // Settings are written only after validation succeeds.
                ini.SyncDiskToMatchCurrentControls();
            }
            catch( Exception exception )
            {
                // Any exception keeps the dialog open; a non-empty message is shown first, then
                // CSYS.iClearErrAP is called.
                if( exception.Message.Length > 0 )
                {
                    MessageBox.Show(exception.Message, this.Text,  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }

                CSYS.iClearErrAP();
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            cmbLeftXChannel = new Ixritra.GX.Controls.ComboBoxControl();
            lblXChannelNew = new Ixritra.GX.Controls.LabelControl();
            cmbLeftYChannel = new Ixritra.GX.Controls.ComboBoxControl();
            lblYChannelNew = new Ixritra.GX.Controls.LabelControl();
            labelControl7 = new Ixritra.GX.Controls.LabelControl();
            labelControl8 = new Ixritra.GX.Controls.LabelControl();
            cmbRightXChannel = new Ixritra.GX.Controls.ComboBoxControl();
            cmbRightYChannel = new Ixritra.GX.Controls.ComboBoxControl();
            lblInDirOffset = new Ixritra.GX.Controls.LabelControl();
            txtLeftInDirOffset = new Ixritra.GX.Controls.EditRealControl();
            lblAcrDirOffset = new Ixritra.GX.Controls.LabelControl();
            txtLeftAcrDirOffset = new Ixritra.GX.Controls.EditRealControl();
            txtRightInDirOffset = new Ixritra.GX.Controls.EditRealControl();
            lblLeftInDirUnit = new Ixritra.GX.Controls.LabelControl();
            txtRightAcrDirOffset = new Ixritra.GX.Controls.EditRealControl();
            lblLeftAcrDirUnit = new Ixritra.GX.Controls.LabelControl();
            lblRightInDirUnit = new Ixritra.GX.Controls.LabelControl();
            lblRightAcrDirUnit = new Ixritra.GX.Controls.LabelControl();
            txtSamplingThreshold = new Ixritra.GX.Controls.EditRealControl();
            lblSamplingThreshold = new Ixritra.GX.Controls.LabelControl();
            txtSmoothingInterval = new Ixritra.GX.Controls.EditRealControl();
            lblSmoothingInterval = new Ixritra.GX.Controls.LabelControl();
            ini = new Ixritra.GX.Controls.INI(this.components);

            m_panelButtons.SuspendLayout();
            this.SuspendLayout();

            // 
            // txtLeftInDirOffset
            // 
            txtLeftInDirOffset.ErrorProviderBuddy = lblLeftInDirUnit;
            txtLeftInDirOffset.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtLeftInDirOffset.Location = new System.Drawing.Point(202, 77);
            txtLeftInDirOffset.MaximumLength = 32767;
            txtLeftInDirOffset.Name = "txtLeftInDirOffset";
            txtLeftInDirOffset.Size = new System.Drawing.Size(83, 21);
            txtLeftInDirOffset.TabIndex = 4;
            // 
            // lblLeftInDirUnit
            // 
            lblLeftInDirUnit.Location = new System.Drawing.Point(287, 80);
            lblLeftInDirUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblLeftInDirUnit.Name = "lblLeftInDirUnit";
            lblLeftInDirUnit.Size = new System.Drawing.Size(15, 13);
            lblLeftInDirUnit.TabIndex = 32;
            lblLeftInDirUnit.Text = "m";
            // 
            // txtRightInDirOffset
            // 
            txtRightInDirOffset.ErrorProviderBuddy = lblRightInDirUnit;
            txtRightInDirOffset.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtRightInDirOffset.Location = new System.Drawing.Point(324, 77);
            txtRightInDirOffset.MaximumLength = 32767;
            txtRightInDirOffset.Name = "txtRightInDirOffset";
            txtRightInDirOffset.Size = new System.Drawing.Size(83, 21);
            txtRightInDirOffset.TabIndex = 5;
            // 
            // lblRightInDirUnit
            // 
            lblRightInDirUnit.Location = new System.Drawing.Point(409, 80);
            lblRightInDirUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblRightInDirUnit.Name = "lblRightInDirUnit";
            lblRightInDirUnit.Size = new System.Drawing.Size(15, 13);
            lblRightInDirUnit.TabIndex = 32;
            lblRightInDirUnit.Text = "m";
            // 
            // txtLeftAcrDirOffset
            // 
            txtLeftAcrDirOffset.ErrorProviderBuddy = lblLeftAcrDirUnit;
            txtLeftAcrDirOffset.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtLeftAcrDirOffset.Location = new System.Drawing.Point(202, 102);
            txtLeftAcrDirOffset.MaximumLength = 32767;
            txtLeftAcrDirOffset.Name = "txtLeftAcrDirOffset";
            txtLeftAcrDirOffset.Size = new System.Drawing.Size(83, 21);
            txtLeftAcrDirOffset.TabIndex = 6;
            // 
            // lblLeftAcrDirUnit
            // 
            lblLeftAcrDirUnit.Location = new System.Drawing.Point(287, 105);
            lblLeftAcrDirUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblLeftAcrDirUnit.Name = "lblLeftAcrDirUnit";
            lblLeftAcrDirUnit.Size = new System.Drawing.Size(15, 13);
            lblLeftAcrDirUnit.TabIndex = 32;
            lblLeftAcrDirUnit.Text = "m";
            // 
            // txtRightAcrDirOffset
            // 
            txtRightAcrDirOffset.ErrorProviderBuddy = lblRightAcrDirUnit;
            txtRightAcrDirOffset.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtRightAcrDirOffset.Location = new System.Drawing.Point(324, 102);
            txtRightAcrDirOffset.MaximumLength = 32767;
            txtRightAcrDirOffset.Name = "txtRightAcrDirOffset";
            txtRightAcrDirOffset.Size = new System.Drawing.Size(83, 21);
            txtRightAcrDirOffset.TabIndex = 7;
            // 
            // lblRightAcrDirUnit
            // 
            lblRightAcrDirUnit.Location = new System.Drawing.Point(409, 105);
            lblRightAcrDirUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblRightAcrDirUnit.Name = "lblRightAcrDirUnit";
            lblRightAcrDirUnit.Size = new System.Drawing.Size(15, 13);
            lblRightAcrDirUnit.TabIndex = 32;
            lblRightAcrDirUnit.Text = "m";
            // 
            // txtSamplingThreshold
            // 
            txtSamplingThreshold.ErrorProviderBuddy = null;
            txtSamplingThreshold.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtSamplingThreshold.Location = new System.Drawing.Point(202, 127);
            txtSamplingThreshold.MaximumLength = 32767;
            txtSamplingThreshold.MinimumValue = 0.0;
            txtSamplingThreshold.MinimumValueInclusive = false;
            txtSamplingThreshold.Name = "txtSamplingThreshold";
            txtSamplingThreshold.Size = new System.Drawing.Size(217, 21);
            txtSamplingThreshold.TabIndex = 8;
            // 
            // txtSmoothingInterval
            // 
            txtSmoothingInterval.ErrorProviderBuddy = null;
            txtSmoothingInterval.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            txtSmoothingInterval.Location = new System.Drawing.Point(202, 152);
            txtSmoothingInterval.MaximumLength = 32767;
            txtSmoothingInterval.MinimumValue = 0.0;
            txtSmoothingInterval.MinimumValueInclusive = false;
            txtSmoothingInterval.Name = "txtSmoothingInterval";
            txtSmoothingInterval.Size = new System.Drawing.Size(217, 21);
            txtSmoothingInterval.TabIndex = 9;
            // 
            // cmbLeftXChannel
            // 
            cmbLeftXChannel.DataSource = null;
            cmbLeftXChannel.DefaultValue = "";
            cmbLeftXChannel.ErrorProviderBuddy = cmbLeftXChannel;
            cmbLeftXChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            cmbLeftXChannel.Force = false;
            cmbLeftXChannel.Location = new System.Drawing.Point(202, 27);
            cmbLeftXChannel.Name = "cmbLeftXChannel";
            cmbLeftXChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
            cmbLeftXChannel.Required = true;
            cmbLeftXChannel.Size = new System.Drawing.Size(100, 21);
            cmbLeftXChannel.TabIndex = 0;
            // 
            // cmbRightXChannel
            // 
            cmbRightXChannel.DataSource = null;
            cmbRightXChannel.DefaultValue = "";
            cmbRightXChannel.ErrorProviderBuddy = cmbRightXChannel;
            cmbRightXChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            cmbRightXChannel.Force = false;
            cmbRightXChannel.Location = new System.Drawing.Point(324, 27);
            cmbRightXChannel.Name = "cmbRightXChannel";
            cmbRightXChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
            cmbRightXChannel.Required = true;
            cmbRightXChannel.Size = new System.Drawing.Size(100, 21);
            cmbRightXChannel.TabIndex = 1;
            // 
            // cmbLeftYChannel
            // 
            cmbLeftYChannel.DataSource = null;
            cmbLeftYChannel.DefaultValue = "";
            cmbLeftYChannel.ErrorProviderBuddy = cmbLeftYChannel;
            cmbLeftYChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            cmbLeftYChannel.Force = false;
            cmbLeftYChannel.Location = new System.Drawing.Point(202, 52);
            cmbLeftYChannel.Name = "cmbLeftYChannel";
            cmbLeftYChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
            cmbLeftYChannel.Required = true;
            cmbLeftYChannel.Size = new System.Drawing.Size(100, 21);
            cmbLeftYChannel.TabIndex = 2;
            // 
            // cmbRightYChannel
            // 
            cmbRightYChannel.DataSource = null;
            cmbRightYChannel.DefaultValue = "";
            cmbRightYChannel.ErrorProviderBuddy = cmbRightYChannel;
            cmbRightYChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            cmbRightYChannel.Force = false;
            cmbRightYChannel.Location = new System.Drawing.Point(324, 52);
            cmbRightYChannel.Name = "cmbRightYChannel";
            cmbRightYChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
            cmbRightYChannel.Required = true;
            cmbRightYChannel.Size = new System.Drawing.Size(100, 21);
            cmbRightYChannel.TabIndex = 3;
            // 
            // m_panelButtons
            // 
            m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_panelButtons.Controls.Add(m_btnOK);
            m_panelButtons.Controls.Add(m_btnCancel);
            m_panelButtons.Location = new System.Drawing.Point(0, 184);
            m_panelButtons.Name = "m_panelButtons";
            m_panelButtons.Size = new System.Drawing.Size(444, 47);
            m_panelButtons.TabIndex = 10;
            // 
            // m_btnOK
            // 
            m_btnOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            m_btnOK.Location = new System.Drawing.Point(270, 12);
            m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            m_btnOK.Name = "m_btnOK";
            m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            m_btnOK.Size = new System.Drawing.Size(75, 23);
            m_btnOK.TabIndex = 11;
            m_btnOK.Text = "&OK";
            m_btnOK.UseVisualStyleBackColor = true;
            m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            m_btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(349, 12);
            m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 12;
            m_btnCancel.Text = "&Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblXChannelNew
            // 
            lblXChannelNew.BuddyControl = cmbLeftXChannel;
            lblXChannelNew.Location = new System.Drawing.Point(16, 30);
            lblXChannelNew.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblXChannelNew.Name = "lblXChannelNew";
            lblXChannelNew.Size = new System.Drawing.Size(94, 13);
            lblXChannelNew.TabIndex = 16;
            lblXChannelNew.Text = "Output X channel:";
            // 
            // lblYChannelNew
            // 
            lblYChannelNew.BuddyControl = cmbLeftYChannel;
            lblYChannelNew.Location = new System.Drawing.Point(16, 55);
            lblYChannelNew.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblYChannelNew.Name = "lblYChannelNew";
            lblYChannelNew.Size = new System.Drawing.Size(94, 13);
            lblYChannelNew.TabIndex = 16;
            lblYChannelNew.Text = "Output Y channel:";
            // 
            // labelControl7
            // 
            labelControl7.Location = new System.Drawing.Point(209, 12);
            labelControl7.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new System.Drawing.Size(84, 13);
            labelControl7.TabIndex = 13;
            labelControl7.Text = "Left mag sensor";
            // 
            // labelControl8
            // 
            labelControl8.Location = new System.Drawing.Point(329, 12);
            labelControl8.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new System.Drawing.Size(90, 13);
            labelControl8.TabIndex = 13;
            labelControl8.Text = "Right mag sensor";
            // 
            // lblInDirOffset
            // 
            lblInDirOffset.BuddyControl = txtLeftInDirOffset;
            lblInDirOffset.Location = new System.Drawing.Point(16, 80);
            lblInDirOffset.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblInDirOffset.Name = "lblInDirOffset";
            lblInDirOffset.Size = new System.Drawing.Size(141, 13);
            lblInDirOffset.TabIndex = 27;
            lblInDirOffset.Text = "Offset in direction of travel:";
            // 
            // lblAcrDirOffset
            // 
            lblAcrDirOffset.BuddyControl = txtLeftAcrDirOffset;
            lblAcrDirOffset.Location = new System.Drawing.Point(16, 105);
            lblAcrDirOffset.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblAcrDirOffset.Name = "lblAcrDirOffset";
            lblAcrDirOffset.Size = new System.Drawing.Size(164, 13);
            lblAcrDirOffset.TabIndex = 27;
            lblAcrDirOffset.Text = "Offset across direction of travel:";
            // 
            // lblSamplingThreshold
            // 
            lblSamplingThreshold.BuddyControl = txtSamplingThreshold;
            lblSamplingThreshold.Location = new System.Drawing.Point(16, 130);
            lblSamplingThreshold.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSamplingThreshold.Name = "lblSamplingThreshold";
            lblSamplingThreshold.Size = new System.Drawing.Size(101, 13);
            lblSamplingThreshold.TabIndex = 27;
            lblSamplingThreshold.Text = "Sampling threshold:";
            // 
            // lblSmoothingInterval
            // 
            lblSmoothingInterval.BuddyControl = txtSmoothingInterval;
            lblSmoothingInterval.Location = new System.Drawing.Point(16, 155);
            lblSmoothingInterval.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSmoothingInterval.Name = "lblSmoothingInterval";
            lblSmoothingInterval.Size = new System.Drawing.Size(158, 13);
            lblSmoothingInterval.TabIndex = 27;
            lblSmoothingInterval.Text = "Smoothing interval for heading:";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UXOOFFSETMULT";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            {
                Ixritra.GX.Controls.RealParameter tmpRealParameter;
                tmpRealParameter = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter.BuddyControl = txtLeftInDirOffset;
                tmpRealParameter.DefaultValue = 0.0;
                tmpRealParameter.HelpDescription = "(none)";
                tmpRealParameter.Name = "LEFT_INDIR_OFFSET";
                Ixritra.GX.Controls.RealParameter tmpRealParameter2;
                tmpRealParameter2 = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter2.BuddyControl = txtRightInDirOffset;
                tmpRealParameter2.DefaultValue = 0.0;
                tmpRealParameter2.HelpDescription = "(none)";
                tmpRealParameter2.Name = "RIGHT_INDIR_OFFSET";
                Ixritra.GX.Controls.RealParameter tmpRealParameter3;
                tmpRealParameter3 = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter3.BuddyControl = txtLeftAcrDirOffset;
                tmpRealParameter3.DefaultValue = -0.75;
                tmpRealParameter3.HelpDescription = "(none)";
                tmpRealParameter3.Name = "LEFT_ACRDIR_OFFSET";
                Ixritra.GX.Controls.RealParameter tmpRealParameter4;
                tmpRealParameter4 = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter4.BuddyControl = txtRightAcrDirOffset;
                tmpRealParameter4.DefaultValue = 0.75;
                tmpRealParameter4.HelpDescription = "(none)";
                tmpRealParameter4.Name = "RIGHT_ACRDIR_OFFSET";
                Ixritra.GX.Controls.RealParameter tmpRealParameter5;
                tmpRealParameter5 = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter5.BuddyControl = txtSamplingThreshold;
                tmpRealParameter5.DefaultValue = -1E+32;
                tmpRealParameter5.HelpDescription = "(none)";
                tmpRealParameter5.Name = "THRESHOLD";
                Ixritra.GX.Controls.RealParameter tmpRealParameter6;
                tmpRealParameter6 = new Ixritra.GX.Controls.RealParameter();
                tmpRealParameter6.BuddyControl = txtSmoothingInterval;
                tmpRealParameter6.DefaultValue = 5;
                tmpRealParameter6.HelpDescription = "(none)";
                tmpRealParameter6.Name = "SMOOTH";
                this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] { tmpRealParameter, tmpRealParameter2, tmpRealParameter3, tmpRealParameter4, tmpRealParameter5, tmpRealParameter6 };
            }
            {
                Ixritra.GX.Controls.StringParameter tmpStringParameter;
                tmpStringParameter = new Ixritra.GX.Controls.StringParameter();
                tmpStringParameter.BuddyControl = cmbLeftXChannel;
                tmpStringParameter.DefaultValue = "";
                tmpStringParameter.HelpDescription = "(none)";
                tmpStringParameter.Name = "LEFT_X_CHANNEL";
                Ixritra.GX.Controls.StringParameter tmpStringParameter2;
                tmpStringParameter2 = new Ixritra.GX.Controls.StringParameter();
                tmpStringParameter2.BuddyControl = cmbRightXChannel;
                tmpStringParameter2.DefaultValue = "";
                tmpStringParameter2.HelpDescription = "(none)";
                tmpStringParameter2.Name = "RIGHT_X_CHANNEL";
                Ixritra.GX.Controls.StringParameter tmpStringParameter3;
                tmpStringParameter3 = new Ixritra.GX.Controls.StringParameter();
                tmpStringParameter3.BuddyControl = cmbLeftYChannel;
                tmpStringParameter3.DefaultValue = "";
                tmpStringParameter3.HelpDescription = "(none)";
                tmpStringParameter3.Name = "LEFT_Y_CHANNEL";
                Ixritra.GX.Controls.StringParameter tmpStringParameter4;
                tmpStringParameter4 = new Ixritra.GX.Controls.StringParameter();
                tmpStringParameter4.BuddyControl = cmbRightYChannel;
                tmpStringParameter4.DefaultValue = "";
                tmpStringParameter4.HelpDescription = "(none)";
                tmpStringParameter4.Name = "RIGHT_Y_CHANNEL";
                this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] { tmpStringParameter, tmpStringParameter2, tmpStringParameter3, tmpStringParameter4 };
            }

            // 
            // UxoOffsetCorrection
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 231);
            this.Controls.Add(cmbLeftXChannel);
            this.Controls.Add(lblRightAcrDirUnit);
            this.Controls.Add(lblRightInDirUnit);
            this.Controls.Add(lblLeftAcrDirUnit);
            this.Controls.Add(lblLeftInDirUnit);
            this.Controls.Add(lblSmoothingInterval);
            this.Controls.Add(lblSamplingThreshold);
            this.Controls.Add(lblAcrDirOffset);
            this.Controls.Add(lblInDirOffset);
            this.Controls.Add(txtRightAcrDirOffset);
            this.Controls.Add(txtSmoothingInterval);
            this.Controls.Add(txtSamplingThreshold);
            this.Controls.Add(txtLeftAcrDirOffset);
            this.Controls.Add(txtRightInDirOffset);
            this.Controls.Add(txtLeftInDirOffset);
            this.Controls.Add(lblYChannelNew);
            this.Controls.Add(lblXChannelNew);
            this.Controls.Add(cmbRightYChannel);
            this.Controls.Add(cmbLeftYChannel);
            this.Controls.Add(cmbRightXChannel);
            this.Controls.Add(m_panelButtons);
            this.Controls.Add(labelControl8);
            this.Controls.Add(labelControl7);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOOFFSETCORRECTION_RUN";
            this.Name = "UxoOffsetCorrection";
            this.Text = "Convert to TVG Database";
            m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
