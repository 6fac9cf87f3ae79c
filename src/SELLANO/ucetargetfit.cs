/*
 * Runs a batch target fit as a settings dialog. The user picks a target database with its group
 * line, ID channel and mask channel, then a survey database with sensor channels that depend on
 * the instrument type, then general and sensor parameters. Each of these is tied to a setting in
 * the "UXANALYZE" group through the INI component. Run shows the dialog when interactive, or
 * refreshes the controls from the stored settings in batch. Execute then writes the run settings,
 * bins the survey, reads target positions, mask and IDs, and launches the batch review through
 * CUXA. Target channels starting with UXO_ are renamed to UXA_ for the run and renamed back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Ixritra.GX.Controls;
using Ixritra.GX.CS.Geo;
using Ixritra.Desktop.GXNet;
using Ixritra.UXO.GXNet;
using Ixritra.PS.GXNet;
using GeoEngine.Core.GXNet;
using System.Text.RegularExpressions;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Holds three sensor definition lists (magnetic, EM61, EM61 Mark II). Each entry is a
    /// semicolon-separated string: group box name; label name; label text; input control name;
    /// setting name; required flag. MakeVisible, bValidateDialog, Execute and AddToReport all index
    /// these fields by position, so the field order must not change.
    /// </summary>
    public class ucetargetfit : Ixritra.GX.Controls.BaseForm
    {
        private System.ComponentModel.IContainer components;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.GroupBoxControl m_grpTargetGDB;
        private Ixritra.GX.Controls.FileEditControl m_fedSurveyGDB;
        private Ixritra.GX.Controls.FileEditControl m_fedTargetGDB;
        private Ixritra.GX.Controls.EditRealControl m_txtWindowSize;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbInstrumentType;
        private Ixritra.GX.Controls.EditRealControl m_txtInstrumentHeight;
        private Ixritra.GX.Controls.LabelControl m_lblSurveyGDB;
        private Ixritra.GX.Controls.LabelControl m_lblInstrumentHeight;
        private Ixritra.GX.Controls.LabelControl m_lblInstrumentType;
        private Ixritra.GX.Controls.LabelControl m_lblWindowSize;
        private Ixritra.GX.Controls.LabelControl m_lblTargetGDB;
        private Ixritra.GX.Controls.GroupBoxControl m_grpGeneralParameters;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbAltitude;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbSurveyChan2;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbSurveyChan1;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbSurveyChan0;
        private Ixritra.GX.Controls.EditRealControl m_txtSensorParam0;
        private Ixritra.GX.Controls.EditRealControl m_txtSensorParam2;
        private Ixritra.GX.Controls.EditRealControl m_txtSensorParam1;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTargetMask;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTargetID;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbTargetGroup;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbSurveyChan3;
        private Ixritra.GX.Controls.LabelControl m_lblSensorParam1;
        private Ixritra.GX.Controls.LabelControl m_lblSensorParam0;
        private Ixritra.GX.Controls.LabelControl m_lblSurveyChan3;
        private Ixritra.GX.Controls.LabelControl m_lblSurveyChan2;
        private Ixritra.GX.Controls.LabelControl m_lblSurveyChan1;
        private Ixritra.GX.Controls.LabelControl m_lblSurveyChan0;
        private Ixritra.GX.Controls.LabelControl m_lblAltitude;
        private Ixritra.GX.Controls.GroupBoxControl m_grpSurveyGDB;
        private Ixritra.GX.Controls.LabelControl m_lblTargetGroup;
        private Ixritra.GX.Controls.LabelControl m_lblTargetMask;
        private Ixritra.GX.Controls.LabelControl m_lblTargetID;
        private Ixritra.GX.Controls.GroupBoxControl m_grpSensorParameters;
        private Ixritra.GX.Controls.LabelControl m_lblSensorParam2;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbMode;
        private Ixritra.GX.Controls.LabelControl m_lblDirectory;
        private Ixritra.GX.Controls.ComboBoxControl m_cmbPolyPrefix;
        private Ixritra.GX.Controls.LabelControl m_lblPolyPrefix;
        private Ixritra.GX.Controls.FolderEditControl m_fedDirectory;
        private Ixritra.GX.Controls.INI ini;
        private Ixritra.GX.Controls.ButtonControl m_btnRecalc;
        private Ixritra.GX.Controls.EditStringControl m_txtDate;
        private Ixritra.GX.Controls.LabelControl m_lblDate;
        private Ixritra.GX.Controls.LabelControl m_lblSensorParam3;
        private Ixritra.GX.Controls.EditRealControl m_txtSensorParam3;
        /// <summary>
        /// Settings groups other than the form's own group. Execute writes target, channel,
        /// modelled-database and display settings into them.
        /// </summary>
        private string m_strUCEOBSMODMAP = "UCEOBSMODMAP";
        private string m_strUCEDISPLAYTARGETWINDOWS = "UCEDISPLAYTARGETWINDOWS";

        /// <summary>
        /// Built by FillSensorItems, which InitializeForm calls before the instrument combo can
        /// fire, so these lists are never null when read.
        /// </summary>
        private List<string> m_lstMag;
        private List<string> m_lstEm61;
        private List<string> m_lstMk2;
        private string m_strSurveyGDB;
        private string m_strTargetGDB;
        private string m_strResultGDB;
        // 0 for Magnetics, 1 for EM61, 2 for EM61 MK2
        private int m_iInstrument;
        /// <summary>
        /// Bit mask of the survey sensor channels that were set, built in Execute and written as
        /// FITFLAG1. It is 1 for magnetic data.
        /// </summary>
        private int m_iFlag;
        /// <summary>
        /// Timer values. Execute starts the timer and reads it again just before AddToReport passes
        /// both values to the report header.
        /// </summary>
        private double m_rStartTime, m_rElapsedTime;

        /// <summary>
        /// Set by each TextChanged handler so that the following Leave event skips a second refill
        /// of the same lists.
        /// </summary>
        private bool m_bSurveyGDBBrowsed;
        private bool m_bTargetGDBBrowsed;
        private bool m_bDirectoryBrowsed;

        /// <summary>
        /// Channel list of the target database, rebuilt on each FillTargetLists call and used to
        /// fill the ID and mask combos. Dispose releases it.
        /// </summary>
        private CLST m_hTargetChLST;
        /// <summary>
        /// Two-entry list ("Mode 4" = "0", "Mode D" = "1") that backs the mode combo. It is created
        /// in FillSensorItems and released in Dispose.
        /// </summary>
        private CLST m_hModeLST;

        public ucetargetfit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The directory control's inner text box is hooked here rather than in
        /// InitializeComponent, so only this constructor refreshes the polygon prefixes when the
        /// directory text changes.
        /// </summary>
        public ucetargetfit(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
            m_fedDirectory.SnapControl.TextChanged += new EventHandler(m_fedDirectory_TextChanged);
        }

        /// <summary>
        /// Releases the two native lists before the designer components. Each is set to null so a
        /// second Dispose call does not release it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_hTargetChLST != null) { m_hTargetChLST.Dispose(); }
            m_hTargetChLST = null;
            if (m_hModeLST != null) { m_hModeLST.Dispose(); }
            m_hModeLST = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// FillSensorItems must run before FillOtherLists. Initialising the instrument combo can
        /// raise SelectedValueChanged, which uses the sensor lists and the mode list.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            FillSensorItems();
            FillOtherLists();

            string sGroup = string.Empty;
            // When no directory setting is stored, it defaults to the path from CSYS.IGetPath(0)
            // joined with "_wrk\plys", and that default is saved back.
            CSYS.GtString(ini.GroupName, "DIRECTORY", ref sGroup);
            if (string.IsNullOrEmpty(sGroup))
            {
                string sPath = string.Empty;
                CSYS.IGetPath(0, ref sPath);
                sGroup = Path.Combine(sPath, "_wrk\\plys");
                CSYS.SetString(ini.GroupName, "DIRECTORY", sGroup);
            }
        }

        /// <summary>
        /// Runs the base checks first and skips the others if they fail. The remaining checks all
        /// run, so several error marks can show at once. Only bValidateGdbs appends text to
        /// strINIError; the EM channel, line name and directory checks only set error-provider
        /// marks, and only when bUseErrorProvider is true.
        /// </summary>
        public override Boolean bValidateDialog(ref String strINIError, bool bUseErrorProvider)
        {
            bool bRetry = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider)) { bRetry = false; }

            if (bRetry)
            {
                if (!bValidateGdbs(ref strINIError, bUseErrorProvider)) { bRetry = false; }

                // For EM instruments, at least one survey-group combo in the active list must name
                // a channel. The combos hold an empty first entry (see FillSurveyLists), so the
                // Required flags alone cannot guarantee this.
                if (InstrumentType != InstrumentTypeEnum.Magnetic)
                {
                    List<string> lstElement;
                    if (InstrumentType == InstrumentTypeEnum.EM61)
                    {
                        lstElement = m_lstEm61;
                    }
                    else
                    {
                        lstElement = m_lstMk2;
                    }

                    bool bChannel = false;
                    foreach (string strElement in lstElement)
                    {
                        string[] vWord = strElement.Split(';');
                        if (vWord[0].Equals("m_grpSurveyGDB"))
                        {
                            // vWord[3] is the control name in the sensor entry. It is used as the
                            // key into the survey group's Controls collection.
                            ComboBoxControl comboBox = (m_grpSurveyGDB.Controls[vWord[3]] as ComboBoxControl);
                            if (!string.IsNullOrEmpty(comboBox.strGetName()))
                            {
                                bChannel = true;
                                break;
                            }
                        }
                    }
                    if (!bChannel)
                    {
                        bRetry = false;
                        string sINIError = "At least one EM channel should be provided.";
                        if (bUseErrorProvider) this.ControlErrorProvider.SetError(this.m_cmbSurveyChan0, sINIError);
                    }
                }

                string sGroupName = m_cmbTargetGroup.strGetName();
                // Rejects any group name whose first two characters compare equal to "L0" under
                // iStrncmp with a length of 2.
                if (CSTR.iStrncmp(sGroupName, "L0", 2, 0) == 0)
                {
                    bRetry = false;
                    string sINIError = "\"L0\" is not a legal line for this process.  Please rename this line and try again, or choose another line.";
                    if (bUseErrorProvider) this.ControlErrorProvider.SetError(this.m_cmbTargetGroup, sINIError);
                }

                string sPath = m_fedDirectory.Value;
                if (string.IsNullOrEmpty(sPath))
                {
                    bRetry = false;
                    string sINIError = "Directory cannot be empty.";
                    if (bUseErrorProvider) this.ControlErrorProvider.SetError(this.m_fedDirectory, sINIError);
                }
            }

            return bRetry;
        }

        /// <summary>
        /// Reads both file paths into the fields that Execute and the report use. Both databases
        /// must have X and Y channels, and uceutils.CompareIpj must accept the pair. Error marks
        /// are always set here; text is added to strINIError only when bUseErrorProvider is true.
        /// </summary>
        private bool bValidateGdbs(ref String strINIError, bool bUseErrorProvider)
        {
            bool bRetval = true;
            string sINIError = string.Empty;
            m_strTargetGDB = m_fedTargetGDB.strFilePath();
            m_strSurveyGDB = m_fedSurveyGDB.strFilePath();

            if (!GdbUtils.Instance.XYChanExists(m_strTargetGDB))
            {
                bRetval = false;
                sINIError = "Failed to find X,Y channels.";
                ControlErrorProvider.SetError(m_fedTargetGDB, sINIError);
                if (bUseErrorProvider)
                {
                    strINIError += m_fedTargetGDB.FormatINIErrorString(sINIError);
                }
            }
            if (!GdbUtils.Instance.XYChanExists(m_strSurveyGDB))
            {
                bRetval = false;
                sINIError = "Failed to find X,Y channels.";
                ControlErrorProvider.SetError(m_fedSurveyGDB, sINIError);
                if (bUseErrorProvider)
                {
                    strINIError += m_fedSurveyGDB.FormatINIErrorString(sINIError);
                }
            }
            if (!uceutils.CompareIpj(m_strTargetGDB, m_strSurveyGDB))
            {
                bRetval = false;
                sINIError = "Target and survey database should have the same units.";
                ControlErrorProvider.SetError(m_fedTargetGDB, sINIError);
                if (bUseErrorProvider)
                {
                    strINIError += m_fedTargetGDB.FormatINIErrorString(sINIError);
                }
            }

            return bRetval;
        }

        /// <summary>
        /// Maps the instrument combo value to a family. 5 is magnetic, 0 to 2 (the three EM-61
        /// entries) are EM61, and any other value (4, 9 or 10, the Mark II entries) is Mark II. For
        /// example, 9 is neither 5 nor at most 2, so it gives Em61MkII.
        /// </summary>
        private InstrumentTypeEnum InstrumentType
        {
            get
            {
                InstrumentTypeEnum instrument;
                if (m_iInstrument == 5)
                {
                    instrument = InstrumentTypeEnum.Magnetic;
                }
                else if (m_iInstrument <= 2)
                {
                    instrument = InstrumentTypeEnum.EM61;
                }
                else
                {
                    instrument = InstrumentTypeEnum.Em61MkII;
                }

                return instrument;
            }
        }

        /// <summary>
        /// Entry point. Interactive sessions show the dialog; batch runs only refresh the controls
        /// from stored settings, and vResult stays OK so Execute still runs.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            DialogResult vResult = System.Windows.Forms.DialogResult.OK;
            try
            {
                InitializeForm();

                if (CSYS.iInteractive() != 0)
                {
                    vResult = base.ShowDialog();
                }
                else
                {
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException ex)
            {
                // An ApplicationException with an empty message cancels quietly, without running
                // Execute. Any other message aborts through CSYS.Abort.
                if (ex.Message.Length > 0)
                    CSYS.Abort(ex.Message);
                else
                    vResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }

            if (vResult == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception vErr)
                {
                    // Errors from Execute with an empty message end the run without a further
                    // abort message.
                    if (vErr.Message.Length > 0)
                    {
                        CSYS.Abort(vErr.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters. Settings are written first, then the target is renamed and binned, the
        /// target line is read, the review is launched, and the result channels are loaded. The
        /// finally block releases every handle and renames the channels back even when a CSYS.Abort
        /// exception leaves early.
        /// </summary>
        private void Execute()
        {
            if (CSYS.iInteractive() == 1)
            {
                string strINIError = string.Empty;
                if (!bValidateDialog(ref strINIError, false))
                    CSYS.Abort(strINIError);
            }

            CSYS.iGetTimer(1, ref m_rStartTime, ref m_rElapsedTime);

            m_strSurveyGDB = m_fedSurveyGDB.strFilePath();
            m_strTargetGDB = m_fedTargetGDB.strFilePath();
            if (string.IsNullOrEmpty(m_strSurveyGDB) || string.IsNullOrEmpty(m_strTargetGDB))
            {
                CSYS.Abort("Please supply the survey and output target databases names.");
            }

            double rGridSize;
            // Binning window
            rGridSize = m_txtWindowSize.dGetValue();
            // -1e+32 is the "not set" value that the window-size setting starts with (see
            // realparameter1 in InitializeComponent).
            if (rGridSize == -1e+32)
            {
                CSYS.Abort("Please set the binning window size and anomaly window size.");
            }

            CSYS.SetReal(ini.GroupName, "ANOMALYWINDOW", rGridSize);
            // Both search radii are half the window. For example, a window of 4.0 gives radii of
            // 2.0.
            CSYS.SetReal(ini.GroupName, "SEARCHRADIUS", rGridSize / 2.0);
            CSYS.SetReal(ini.GroupName, "SEARCHRADIUS1", rGridSize / 2.0);


            string strGDBUnit = uceutils.GetGdbUnit(m_strTargetGDB);
            CSYS.SetString(ini.GroupName, "UNITS", strGDBUnit);
            CSYS.SetInt(ini.GroupName, "CONVERSIONDONE", 0);
            CSYS.SetString(ini.GroupName, "PREVIOUSTARGET", m_strTargetGDB);

            // Sensor type and coil size start at -1; the magnetic branch leaves the coil size at
            // -1. EM61 sets coil size 0 only for instrument value 0, and Mark II sets 0 only for
            // value 4. For example, instrument 10 gives type 2 and coil size 1. In Mark II, mode
            // "0" gives SENSORTYPE 12 and mode "1" gives 2, and any other mode leaves SENSORTYPE
            // at -1.
            int iSensorType = -1;
            int iSensorType1 = -1;
            int iCoilSize = -1;

            if (InstrumentType == InstrumentTypeEnum.Magnetic)
            {
                iSensorType = iSensorType1 = 0;
            }
            else if (InstrumentType == InstrumentTypeEnum.EM61)
            {
                iSensorType = iSensorType1 = 1;
                iCoilSize = (m_iInstrument == 0 ? 0 : 1);
            }
            else
            {
                // int.Parse throws on a non-numeric mode value, and Run turns that into an abort.
                int iMode = int.Parse(m_cmbMode.strGetValue());
                switch (iMode)
                {
                    case 0:
                        iSensorType = 12;
                        break;
                    case 1:
                        iSensorType = 2;
                        break;
                }
                iSensorType1 = 2;
                iCoilSize = (m_iInstrument == 4 ? 0 : 1);
            }
            CSYS.SetInt(ini.GroupName, "SENSORTYPE1", iSensorType1);
            CSYS.SetInt(ini.GroupName, "SENSORTYPE", iSensorType);
            CSYS.SetInt(ini.GroupName, "COILSIZE1", iCoilSize);
            CSYS.SetInt(ini.GroupName, "COILSIZE", iCoilSize);

            // Target channels are renamed to the UXA_ prefix before fitting and renamed back at
            // the end of Execute, in the finally block, so an abort in between restores them too.
            this.RenameTargetChannelPrefix("UXO_", "UXA_", false);
            // Becomes true only after the whole fit path completes. The rename-back in finally
            // uses it to decide whether to load the renamed channels.
            bool bFitDone = false;

            CEDB hEDB = null;
            CDB hDB = null;

            CEDB hEDB1 = null;
            CDB hDB1 = null;

            CVV hCommentVV = null;
            CVV hCommentVV2 = null;
            CVV hChanVV = null;
            CVV hChanVV1 = null;
            CVV hChanVV2 = null;

            try
            {
                int iDone;
                string strPrevious;
                string sNameExt;

                // The binning code must use an uncompressed target file!
                if (CSYS.iInteractive() == 1)
                {
                    iDone = CSYS.iGetInt(ini.GroupName, "CONVERSIONDONE");
                    strPrevious = string.Empty;
                    CSYS.GtString(ini.GroupName, "PREVIOUSTARGET", ref strPrevious);

                    int bTargetIsSame = 0;
                    // The copy step below is skipped only when the stored previous target equals
                    // this target and the stored conversion flag is 1.
                    if ((CSTR.iStrcmp(m_strTargetGDB, strPrevious, 0) == 0) && (iDone == 1))
                    {
                        bTargetIsSame = 1;
                    }

                    if (bTargetIsSame == 0)
                    {
                        // The target is loaded so that dbsubset, run through iRunGX, can read it
                        // using the DBSUBSET settings below. The subset is written as an
                        // uncompressed copy named ".\___<name>.gdb", where the name is taken from
                        // the target path.
                        CEDB.Load(m_strTargetGDB);


                        sNameExt = string.Empty;
                        CSTR.IFileNamePart(m_strTargetGDB, ref sNameExt, 0);
                        strPrevious = string.Format(@".\___{0}.gdb", sNameExt);
                        // An existing copy from an earlier run is deleted first, so dbsubset
                        // writes a fresh file.
                        if (CSYS.iFileExist(strPrevious) == 1)
                        {
                            CSYS.iDeleteFile(strPrevious);
                        }

                        CSYS.SetString("DBSUBSET", "NAME", strPrevious);
                        CSYS.SetString("DBSUBSET", "LINES", "All");
                        CSYS.SetString("DBSUBSET", "CHANNELS", "All");
                        CSYS.SetString("DBSUBSET", "MASK", "");
                        CSYS.SetString("DBSUBSET", "DIALOG", "NO");
                        CSYS.SetString("DBSUBSET", "COMPRESSION", "0");
                        CSYS.Progress(1);
                        if (CSYS.iRunGX("dbsubset") != 0)
                        {
                            CSYS.Abort("Failed to create uncompressed database.");
                        }
                        CSYS.Progress(0);

                        // The loaded target is discarded and the copy is unloaded before the
                        // target file is deleted and replaced by the uncompressed copy. The two
                        // settings then record that the conversion was done for this target.
                        CEDB.UnLoadDiscard(m_strTargetGDB);
                        CEDB.UnLoad(strPrevious);

                        CSYS.iDeleteFile(m_strTargetGDB);
                        CSYS.iCopyFile(strPrevious, m_strTargetGDB);
                        CSYS.SetInt(ini.GroupName, "CONVERSIONDONE", 1);
                        CSYS.SetString(ini.GroupName, "PREVIOUSTARGET", m_strTargetGDB);
                    }
                }
                // end of binning

                double rWindowSize = -1e+32;
                // Batch runs take WINDOWSIZE1 from the stored settings; interactive runs store the
                // "not set" value -1e+32.
                if (CSYS.iInteractive() == 0)
                {
                    rWindowSize = CSYS.rGetReal(ini.GroupName, "WINDOWSIZE1");
                }
                CSYS.SetReal(ini.GroupName, "WINDOWSIZE", rWindowSize);
                CSYS.SetReal(ini.GroupName, "WINDOWSIZE1", rWindowSize);


                // prepare UXAnalyze frame
                CSYS.SetInt(ini.GroupName, "NUMUXANALYZEINSTANCES", 1);
                // Sets up a single instance numbered 1. INSTANCE2 gets -2147483647, and the ORIG
                // values are reset.
                CSYS.SetInt(ini.GroupName, "INSTANCE1", 1);
                CSYS.SetInt(ini.GroupName, "INSTANCE2", -2147483647);
                CSYS.SetString(ini.GroupName, "CURRINSTANCE", "1");
                CSYS.SetInt(ini.GroupName, "ORIG2", 0);
                CSYS.SetInt(ini.GroupName, "ORIG1", 0);
                CSYS.SetInt(ini.GroupName, "ORIG", 0);
                CSYS.SetString(ini.GroupName, "TARGETGDB1", m_strTargetGDB);
                CSYS.SetString(m_strUCEOBSMODMAP, "TARGETGDB", m_strTargetGDB);
                CSYS.SetReal(ini.GroupName, "WINDOWSIZE1", rWindowSize);
                CSYS.SetReal(ini.GroupName, "ANOMALYWINDOW1", rGridSize);
                CSYS.SetReal(ini.GroupName, "SEARCHRADIUS1", rGridSize / 2.0);

                // Close dbs to free memory
                if (CEDB.iLoaded(m_strTargetGDB) == 1)
                {
                    CEDB.UnLoad(m_strTargetGDB);
                }
                if (CEDB.iLoaded(m_strSurveyGDB) == 1)
                {
                    CEDB.UnLoad(m_strSurveyGDB);
                }

                // Result name is "<target folder>\<survey name>_<target name>_<group>.gdb". For
                // example, target C:\w\tgt.gdb, survey srv.gdb and group Targets give
                // C:\w\srv_tgt_Targets.gdb. Only an existing, loaded result file is unloaded here.
                m_strResultGDB = string.Format(@"{0}\{1}_{2}_{3}.gdb", Path.GetDirectoryName(m_strTargetGDB), Path.GetFileNameWithoutExtension(m_strSurveyGDB), Path.GetFileNameWithoutExtension(m_strTargetGDB), m_cmbTargetGroup.strGetName());
                if (CSYS.iFileExist(m_strResultGDB) == 1)
                {
                    if (CEDB.iLoaded(m_strResultGDB) == 1)
                    {
                        CEDB.UnLoad(m_strResultGDB);
                    }
                }

                // bin the survey
                int iChan;
                string sName = string.Empty;
                double rDate = -1e+32;
                // iBinSite_DU returning 1 is handled as failure. Before aborting, the code walks
                // the selected lines and calls Select on those whose names begin with "Sorted" or
                // "Target".
                if (CCSLIB.iBinSite_DU(m_strSurveyGDB, ref rDate, rGridSize, null) == 1)
                {
                    GetSiteDB(m_strSurveyGDB, ref hEDB, ref hDB);
                    iChan = hDB.FirstSelLine();
                    while (iChan != -1)
                    {
                        hDB.IGetSymbName(iChan, ref sName);
                        if (CSTR.iStrncmp(sName, "Sorted", 6, 0) == 0)
                        {
                            hDB.Select(sName, 1);
                        }
                        else if (CSTR.iStrncmp(sName, "Target", 6, 0) == 0)
                        {
                            hDB.Select(sName, 1);
                        }
                        iChan = hDB.NextSelLine(iChan);
                    }
                    ReleaseSiteDB(m_strSurveyGDB, hEDB, hDB);
                    CSYS.Abort("Unable to bin the data.  Please check the site database.");
                }

                // begin a new instance
                CSYS.SetInt(ini.GroupName, "INCRINSTANCE", 1);

                // get the target group
                string strTargetGroup = string.Empty;
                // The group, ID and mask names are read back from the form's settings and copied
                // into the observation-model group.
                CSYS.GtString(ini.GroupName, "TARGETGROUP1", ref strTargetGroup);
                CSYS.SetString(m_strUCEOBSMODMAP, "TARGETGROUP", strTargetGroup);

                // get the target ID
                string strID = string.Empty;
                CSYS.GtString(ini.GroupName, "TARGETID1", ref strID);
                CSYS.SetString(m_strUCEOBSMODMAP, "TARGETIDCH", strID);

                // get the mask channel
                string strMask = string.Empty;
                CSYS.GtString(ini.GroupName, "TARGETMASK", ref strMask);
                CSYS.SetString(m_strUCEOBSMODMAP, "MASKCH", strMask);


                // get the target line...must have already had a group applied to it
                // also get the XYChan data for the next steps
                GetSiteDB(m_strTargetGDB, ref hEDB1, ref hDB1);

                // Interactive mode is switched off while the target and review steps run. The
                // saved value later decides whether err.ap is cleared.
                int iSave = CSYS.iInteractive();
                CSYS.SetInteractive(0);

                // The target group must exist as a type-1 symbol, the kind the code later locks as
                // the line. The mask must exist as a type-2 symbol. A missing ID channel is
                // allowed, and numbered IDs are generated instead.
                if (hDB1.iExistSymb(strTargetGroup, 1) == 0)
                {
                    CSYS.Abort(string.Format("Input target line \"{0}\" does not exist.", strTargetGroup));
                }

                int iLine = hDB1.FindSymb(strTargetGroup, 1);
                int iChanX = hDB1.GetXYZChanSymb(0);
                int iChanY = hDB1.GetXYZChanSymb(1);

                string sName1 = string.Empty;
                hDB1.IGetXYZChan(0, ref sName1);
                // The target X and Y channel names are stored as XCHAN1 and YCHAN1 before the
                // target is released.
                CSYS.SetString(ini.GroupName, "XCHAN1", sName1);
                hDB1.IGetXYZChan(1, ref sName1);
                CSYS.SetString(ini.GroupName, "YCHAN1", sName1);





                // get the Target ID channel and its mask
                if (hDB1.iExistSymb(strMask, 2) == 0)
                {
                    CSYS.Abort("Mask channel does not exist.  Please create a \"Mask\" channel and populated it with 1's, then try again.");
                }
                int iMask = hDB1.FindSymb(strMask, 2);

                int iChanID;
                if (hDB1.iExistSymb(strID, 2) == 1)
                {
                    iChanID = hDB1.FindSymb(strID, 2);
                    hDB1.LockSymb(iChanID, 0, -1);
                }
                else
                {
                    iChanID = -1;
                }

                hDB1.LockSymb(iLine, 0, -1);
                hDB1.LockSymb(iChanX, 0, -1);
                hDB1.LockSymb(iChanY, 0, -1);
                hDB1.LockSymb(iMask, 0, -1);

                int nTargets;
                // X goes into hCommentVV, Y into hCommentVV2 and the mask into hChanVV. These
                // buffers are passed unchanged to the review launch. All three must have the same
                // non-zero length, or the run aborts.
                hCommentVV = CVV.Create(1, 0);
                hCommentVV2 = CVV.Create(1, 0);
                int lType = hDB1.iGetChanType(iMask);
                hChanVV = CVV.CreateExt(lType, 0);
                hDB1.GetChanVV(iLine, iChanX, hCommentVV);
                hDB1.GetChanVV(iLine, iChanY, hCommentVV2);
                hDB1.GetChanVV(iLine, iMask, hChanVV);

                nTargets = hCommentVV.iLength();
                if (nTargets == 0)
                {
                    CSYS.Abort("There are no targets in the target list.");
                }

                if (nTargets != hCommentVV2.iLength())
                {
                    CSYS.Abort("Mismatch X & Y lengths.");
                }

                if (nTargets != hChanVV.iLength())
                {
                    CSYS.Abort("Mismatch X & Y & Mask lengths.");
                }

                // if ID channel is valid, get its VV,
                // otherwise create a number list.
                int iTarget;
                string sID;
                // Without an ID channel, a string buffer of nTargets entries is filled with each
                // index formatted by IFormatI to width 5, one per target, in line order.
                if (iChanID != -1)
                {
                    lType = hDB1.iGetChanType(iChanID);
                    hChanVV1 = CVV.CreateExt(lType, 0);
                    hDB1.GetChanVV(iLine, iChanID, hChanVV1);
                    hDB1.UnLockSymb(iChanID);
                }
                else
                {
                    lType = -64;
                    hChanVV1 = CVV.CreateExt(-64, nTargets);
                    for (iTarget = 0; iTarget < nTargets; iTarget++)
                    {
                        sID = string.Empty;
                        CSTR.IFormatI(iTarget, ref sID, 5);
                        hChanVV1.SetString(iTarget, sID);
                    }
                }

                hDB1.UnLockSymb(iLine);
                hDB1.UnLockSymb(iChanX);
                hDB1.UnLockSymb(iChanY);
                hDB1.UnLockSymb(iMask);
                ReleaseSiteDB(m_strTargetGDB, hEDB1, hDB1);


                // The survey database is locked again in the editor to add history comments. It is
                // unlocked before running RangeDB.gx and locked again afterwards for the review.
                hEDB = CEDB.Load(m_strSurveyGDB);
                hDB = hEDB.Lock();
                hDB.GetXYZChanSymb(0);
                hDB.GetXYZChanSymb(1);
                // Walks the selected lines and calls Select on names beginning with "Sorted" or
                // "Target", the same walk as in the binning failure path.
                iChan = hDB.FirstSelLine();
                while (iChan != -1)
                {
                    hDB.IGetSymbName(iChan, ref sName);
                    if (CSTR.iStrncmp(sName, "Sorted", 6, 0) == 0)
                    {
                        hDB.Select(sName, 1);
                    }
                    else if (CSTR.iStrncmp(sName, "Target", 6, 0) == 0)
                    {
                        hDB.Select(sName, 1);
                    }
                    iChan = hDB.NextSelLine(iChan);
                }
                hDB.AddTimeComment("Batch fitting performed on:", 0);
                hDB.AddComment("Database name", m_strSurveyGDB, 0);
                hEDB.UnLock();
                CSYS.SetInt(ini.GroupName, "NUMUXANALYZEINSTANCES", 1);

                double xMax, xMin, yMax, yMin;
                int iGxReturn = CSYS.iRunGX("RangeDB.gx");
                if (iGxReturn != 0)
                {
                    CSYS.Abort("The X extent of the site area is undefined.");
                }
                // Each extent value comes from the form's group first. Only when it is still
                // -1e+32 is it taken from the XYRANGE group that RangeDB.gx fills, and it is then
                // stored for later runs.
                xMin = CSYS.rGetReal(ini.GroupName, "MIN_DATA_X");
                if (xMin == -1e+32)
                {
                    xMin = CSYS.rGetReal("XYRANGE", "MIN_X");
                    CSYS.SetReal(ini.GroupName, "MIN_DATA_X", xMin);
                }

                yMin = CSYS.rGetReal(ini.GroupName, "MIN_DATA_Y");
                if (yMin == -1e+32)
                {
                    yMin = CSYS.rGetReal("XYRANGE", "MIN_Y");
                    CSYS.SetReal(ini.GroupName, "MIN_DATA_Y", yMin);
                }

                xMax = CSYS.rGetReal(ini.GroupName, "MAX_DATA_X");
                if (xMax == -1e+32)
                {
                    xMax = CSYS.rGetReal("XYRANGE", "MAX_X");
                    CSYS.SetReal(ini.GroupName, "MAX_DATA_X", xMax);
                }

                yMax = CSYS.rGetReal(ini.GroupName, "MAX_DATA_Y");
                if (yMax == -1e+32)
                {
                    yMax = CSYS.rGetReal("XYRANGE", "MAX_Y");
                    CSYS.SetReal(ini.GroupName, "MAX_DATA_Y", yMax);
                }
                hDB = hEDB.Lock();

                if (InstrumentType == InstrumentTypeEnum.Magnetic)
                {
                    m_iFlag = 1;
                }
                else
                {
                    List<string> lstElement;
                    if (InstrumentType == InstrumentTypeEnum.EM61)
                    {
                        lstElement = m_lstEm61;
                    }
                    else
                    {
                        lstElement = m_lstMk2;
                    }

                    // One bit per survey entry in list order, counted whether or not the channel
                    // is set. For example, Mark II with SENCHAN10 and SENCHAN12 set and the other
                    // two empty gives 1 + 4 = 5. The EM checks in bValidateDialog mean at least
                    // one bit is set.
                    m_iFlag = 0;
                    int iBit = 0;
                    foreach (string strElement in lstElement)
                    {
                        string[] vWord = strElement.Split(';');
                        if (vWord[0].Equals("m_grpSurveyGDB"))
                        {
                            string sChan = string.Empty;
                            CSYS.GtString(ini.GroupName, vWord[4], ref sChan);
                            if (!string.IsNullOrEmpty(sChan))
                            {
                                m_iFlag += Convert.ToInt32(Math.Pow(2, iBit));
                            }
                            iBit++;
                        }
                    }
                }

                CSYS.SetInt(ini.GroupName, "FITFLAG1", m_iFlag);
                // now do the review...reviewed file should be the same as uel, which is also modelled.
                int iSelSave = hDB.GetSelect();
                int iRetVal = CUXA.iLaunchAddReviewBatch_DB(hDB, hCommentVV, hCommentVV2, hChanVV, hChanVV1);
                hDB.SetSelect(iSelSave);

                // if we are not in interactive mode (batch), we need to clear err.ap created by DLLs
                //   using UI.  If we don't, the batch flag check by GX.NET will fail if the user tries
                //   to call Oasis montaj functions (like Abort()) that uses UI.  The flag gets set no
                //   matter what we do with the interactive mode, and err.ap has to be deleted.
                if (iSave == 0)
                {
                    CSYS.iClearErrAP();
                }
                hEDB.UnLock();

                if (iRetVal != 0)
                {
                    CSYS.Abort("Unable to invoke batch fitting.");
                }

                // Loads the target in the editor and shows the fit result channels.
                hEDB1 = CEDB.Load(m_strTargetGDB);
                hEDB1.LoadChan("Fit_X");
                hEDB1.LoadChan("Fit_Y");
                hEDB1.LoadChan("Fit_Depth");
                hEDB1.LoadChan("Fit_Size");
                hEDB1.LoadChan("Fit_Coh");
                hEDB1.LoadChan("Fit_Error");
                hEDB1.LoadChan("Fit_Comments");
                hEDB1.LoadChan("Fit_Comments2");

                string strMod = string.Empty;
                // The modelled database name comes from SUBSETGDB1, or from SUBSETGDB when that is
                // empty.
                CSYS.GtString(ini.GroupName, "SUBSETGDB1", ref strMod);
                if (string.IsNullOrEmpty(strMod))
                {
                    CSYS.GtString(ini.GroupName, "SUBSETGDB", ref strMod);
                }
                CSYS.SetString(m_strUCEOBSMODMAP, "MODELLEDDB", strMod);
                CSYS.SetString(m_strUCEDISPLAYTARGETWINDOWS, "TARGETDB", m_fedTargetGDB.strFilePath());
                CSYS.SetString(m_strUCEDISPLAYTARGETWINDOWS, "IDCHANNEL", m_cmbTargetID.strGetName());
                CSYS.SetString(m_strUCEDISPLAYTARGETWINDOWS, "MASKCHANNEL", m_cmbTargetMask.strGetName());
                CSYS.SetString(m_strUCEDISPLAYTARGETWINDOWS, "DIRECTORY", m_fedDirectory.Value);
                CSYS.SetString(m_strUCEDISPLAYTARGETWINDOWS, "POLYGONPREFIX", m_cmbPolyPrefix.strGetName());
                CSYS.iGetTimer(0, ref m_rStartTime, ref m_rElapsedTime);
                AddToReport();
                bFitDone = true;
            }
            finally
            {
                // A handle that is still set was not released on the normal path. For example,
                // hDB1 is set again only if GetSiteDB was reached, and is released once before the
                // survey is loaded.
                if (hDB != null) { ReleaseSiteDB(m_strSurveyGDB, hEDB, hDB); }
                if (hDB1 != null) { ReleaseSiteDB(m_strTargetGDB, hEDB1, hDB1); }

                if (hChanVV != null) { hChanVV.Dispose(); }
                if (hCommentVV != null) { hCommentVV.Dispose(); }
                if (hCommentVV2 != null) { hCommentVV2.Dispose(); }
                if (hChanVV2 != null) { hChanVV2.Dispose(); }
                if (hChanVV1 != null) { hChanVV1.Dispose(); }

                // Restores the UXO_ prefix on every path; the renamed channels are loaded only
                // when the fit got through.
                RenameTargetChannelPrefix("UXA_", "UXO_", bFitDone);
            }
        }

        /// <summary>
        /// Keeps the dialog open when validation fails, or when saving the controls to the settings
        /// throws. Setting DialogResult to None cancels the OK result that the button carries.
        /// err.ap is cleared so that later calls can still use the UI.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!base.bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                ini.SyncDiskToMatchCurrentControls();
            }
            catch (Exception vErr)
            {
                if (vErr.Message.Length > 0)
                {
                    MessageBox.Show(vErr.Message);
                }
                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        private void m_cmbInstrumentType_SelectedValueChanged(object sender, EventArgs e)
        {
            this.ControlErrorProvider.Clear();

            // The combo value is the number from FillOtherLists, for example "9" for Mark II
            // 1.0x0.5m. The display text is stored as INSTRUMENTTYPE.
            m_iInstrument = Convert.ToInt32(m_cmbInstrumentType.strGetValue());
            CSYS.SetString(m_strUCEOBSMODMAP, "INSTRUMENTTYPE", m_cmbInstrumentType.SelectedItem.ToString());
            if (InstrumentType == InstrumentTypeEnum.Magnetic)
            {
                MakeVisible(m_lstMag);
            }
            else if (InstrumentType == InstrumentTypeEnum.EM61)
            {
                MakeVisible(m_lstEm61);
            }
            else if (InstrumentType == InstrumentTypeEnum.Em61MkII)
            {
                MakeVisible(m_lstMk2);
            }

            // The lists are refilled after MakeVisible because both fill methods work only on
            // controls that MakeVisible left enabled.
            FillSurveyLists();
            FillSensorParameterLists();
        }

        private void m_fedSurveyGDB_TextChanged(object sender, EventArgs e)
        {
            m_bSurveyGDBBrowsed = true;
            this.FillSurveyLists();
        }

        private void m_fedSurveyGDB_Leave(object sender, EventArgs e)
        {
            if (m_bSurveyGDBBrowsed)
            {
                m_bSurveyGDBBrowsed = false;
                return;
            }
            this.FillSurveyLists();
        }

        private void m_cmbAltitude_SelectedValueChanged(object sender, EventArgs e)
        {
            // The instrument height can be edited only while no altitude channel is chosen, either
            // because nothing is selected or because the empty first entry is selected.
            m_txtInstrumentHeight.Enabled = ((m_cmbAltitude.SelectedIndex == -1) || string.IsNullOrEmpty(m_cmbAltitude.strGetName()));
        }

        private void m_fedTargetGDB_TextChanged(object sender, EventArgs e)
        {
            m_bTargetGDBBrowsed = true;
            FillTargetLists();            
        }

        private void m_fedTargetGDB_Leave(object sender, EventArgs e)
        {
            if (m_bTargetGDBBrowsed)
            {
                m_bTargetGDBBrowsed = false;
                return;
            }
            this.FillTargetLists();
        }

        private void m_fedDirectory_TextChanged(object sender, EventArgs e)
        {
            m_bDirectoryBrowsed = true;
            string strPrev = string.Empty;
            CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref strPrev);
            uceutils.FillPolyPrefix(m_cmbPolyPrefix, m_fedDirectory.Value, m_cmbTargetGroup.strGetName(), strPrev);
        }

        private void m_fedDirectory_Leave(object sender, EventArgs e)
        {
            if (m_bDirectoryBrowsed)
            {
                m_bDirectoryBrowsed = false;
                return;
            }
            string strPrev = string.Empty;
            CSYS.GtString(ini.GroupName, "POLYGONPREFIX", ref strPrev);
            uceutils.FillPolyPrefix(m_cmbPolyPrefix, m_fedDirectory.Value, m_cmbTargetGroup.strGetName(), strPrev);
        }

        private void m_cmbMode_SelectedValueChanged(object sender, EventArgs e)
        {
            // Mode "0" numbers the four gates 1 to 4. Any other mode numbers them T, 1, 2, 3.
            bool bMode4 = (m_cmbMode.strGetValue() == "0");
            m_lblSurveyChan0.Text = bMode4 ? "Time gate 1:" : "Time gate T:";
            m_lblSurveyChan1.Text = bMode4 ? "Time gate 2:" : "Time gate 1:";
            m_lblSurveyChan2.Text = bMode4 ? "Time gate 3:" : "Time gate 2:";
            m_lblSurveyChan3.Text = bMode4 ? "Time gate 4:" : "Time gate 3:";
        }

        private void ucetargetfit_Load(object sender, EventArgs e)
        {
            // Restores the stored instrument; with no stored value it selects "5", the
            // magnetometer entry.
            string sInst = m_cmbInstrumentType.GetParam(ini.GroupName, "INST");
            if (!string.IsNullOrEmpty(sInst))
            {
                m_cmbInstrumentType.SetValue(sInst);
            }
            else
            {
                // default is magnetometers
                m_cmbInstrumentType.SetValue("5");
            }
        }

        /// <summary>
        /// Fills total field, inclination and declination from the IGRF model. It needs an existing
        /// survey file and a valid date, and shows an error mark on the first one missing.
        /// </summary>
        private void m_btnRecalc_Click(object sender, EventArgs e)
        {
            string strGDB = string.Empty;
            m_fedSurveyGDB.GetFilePath(ref strGDB);
            if (!File.Exists(strGDB))
            {
                ControlErrorProvider.SetError(m_fedSurveyGDB, "A survey database is required");
                return;
            }
            ControlErrorProvider.SetError(m_fedSurveyGDB, "");

            if (!m_txtDate.bIsValid())
            {
                ControlErrorProvider.SetError(m_txtDate, "A valid date is required");
                return;
            }
            ControlErrorProvider.SetError(m_txtDate, "");            

            CEDB hEDB = null;
            CDB hDB = null;
            CVV hXChanVV = null;
            CVV hYChanVV = null;
            CST hStatsX = null;
            CST hStatsY = null;
            CIPJ hIPJ = null;
            try
            {
                hEDB = CEDB.Load(strGDB);
                hDB = hEDB.Lock();
                int iChanX = hDB.GetXYZChanSymb(0);
                int iChanY = hDB.GetXYZChanSymb(1);
                // Leaves without changes when the database has no valid X or Y channel; the
                // finally block still unlocks the database.
                if ((hDB.iIsChanValid(iChanY) != 1) || (hDB.iIsChanValid(iChanX) != 1))
                {
                    return;
                }
                hDB.LockSymb(iChanX, 0, 0);
                hDB.LockSymb(iChanY, 0, 0);

                hXChanVV = CVV.Create(1, 0);
                hYChanVV = CVV.Create(1, 0);
                hStatsX = CST.Create();
                hStatsY = CST.Create();
                hIPJ = CIPJ.Create();

                // Statistics accumulate across all selected lines, so the result reflects the
                // whole survey rather than one line.
                for (int iLine = hDB.FirstSelLine(); hDB.iIsLineValid(iLine) == 1; iLine = hDB.NextSelLine(iLine))
                {
                    hDB.LockSymb(iLine, 0, 0);
                    // calc stats on x
                    hDB.GetChanVV(iLine, iChanX, hXChanVV);
                    hDB.GetChanVV(iLine, iChanY, hYChanVV);

                    CVV.Statistics(hStatsX, hXChanVV);
                    CVV.Statistics(hStatsY, hYChanVV);
                    hDB.UnLockSymb(iLine);
                }

                hDB.GetIPJ(iChanY, hIPJ);
                // check for valid projection in db, if not prompt
                if (hIPJ.iHasProjection() != 1)
                {
                    if (1 == CGUI.iCoordSysWizard(hIPJ, 1, 0, "Database", Path.GetFileName(this.m_fedSurveyGDB.strFilePath()))) 
                    {
                        CSYS.DisplayMessage(this.Text, "No coordinate system specified.");
                        return;
                	}                    
                }
                hDB.UnLockSymb(iChanX);
                hDB.UnLockSymb(iChanY);

                // Both values are the statistic at info index 6. The Y value is stored as
                // rLongitude and the X value as rLatitude; the pair is then converted with a PJ
                // built from the database projection and a null second projection.
                double rLongitude = hStatsY.rGetInfo(6);
                double rLatitude = hStatsX.rGetInfo(6);

                CPJ hDefIPJ;
                hDefIPJ = CPJ.CreateIPJ(hIPJ, null);
                hDefIPJ.ConvertXY(ref rLatitude, ref rLongitude);
                hDefIPJ.Dispose();

                // The model date is parsed from the date field, so the date format YYYY/MM/DD must
                // hold before this point.
                using (CIGRF hIGRF = CIGRF.Create(CSTR.rScanDate(m_txtDate.strCurrentValue(), 1), -2147483647, "IGRF"))
                {
                    double rTotalField = 0;
                    double rInclination = 0;
                    double rDeclination = 0;
                    hIGRF.Calc(0, rLatitude, rLongitude, ref rTotalField, ref rInclination, ref rDeclination);
                    m_txtSensorParam1.SetValue(rTotalField);
                    m_txtSensorParam2.SetValue(rInclination);
                    m_txtSensorParam3.SetValue(rDeclination);
                }

            }
            finally
            {
                if (hIPJ != null)
                {
                    hIPJ.Dispose();
                }
                if (hDB != null)
                {
                    hEDB.UnLock();
                }                
                if (hXChanVV != null)
                {
                    hXChanVV.Dispose();
                }
                if (hYChanVV != null)
                {
                    hYChanVV.Dispose();
                }
                if (hStatsX != null)
                {
                    hStatsX.Dispose();
                }
                if (hStatsY != null)
                {
                    hStatsY.Dispose();
                }
            }
        }

        /// <summary>
        /// Renames each channel of the target database whose name starts with strOld, keeping the
        /// rest of the name. For example, UXO_Depth becomes UXA_Depth. Each renamed channel is
        /// associated with the target group line.
        /// </summary>
        private void RenameTargetChannelPrefix(string strOld, string strNew, bool bShow)
        {
            const int VM_BUFSIZE = 4 * 1024;

            CEDB hWorkingGdb = null;
            CEDB hEDB = null;
            CDB hDB = null;
            CLST hList = null;
            List<string> vRenamedList = new List<string>();
            try
            {
                // The editor's current database is remembered and made current again at the end,
                // because loading the target can change which database is current.
                hWorkingGdb = CEDB.CurrentIfExists();

                // get native line and channel lists and lock
                hEDB = CEDB.Load(m_fedTargetGDB.strFilePath());
                hDB = hEDB.Lock();

                int iLine = hDB.FindSymb(m_cmbTargetGroup.strGetName(), 1);
                // The group line is locked for writing while channels are renamed and associated
                // with it.
                hDB.LockSymb(iLine, 1, -1);
                hList = CLST.Create(VM_BUFSIZE);
                hDB.ChanLST(hList);
                for (int i = 0; i < hList.iSize(); i++)
                {
                    int iChan = hList.iGetInt(1, i);
                    string sChan = "";
                    hList.GtItem(0, i, ref sChan);

                    if (sChan.StartsWith(strOld))
                    {
                        string strNewName = strNew + sChan.Substring(strOld.Length);
                        hDB.LockSymb(iChan, 1, -1);
                        hDB.SetChanName(iChan, strNewName);
                        hDB.Associate(iLine, iChan);
                        hDB.UnLockSymb(iChan);
                        vRenamedList.Add(strNewName);
                    }
                }

                hDB.UnLockSymb(iLine);
            }
            finally
            {
                if (hList != null)
                {
                    hList.Dispose();
                }
                if (hDB != null)
                {
                    // Unlock, commit and editor unlock run even if a rename throws, so partial
                    // renames are still committed.
                    hDB.UnLockAllSymb();
                    hDB.Commit();
                    hEDB.UnLock();
                }
            }

            if (hEDB != null)
            {
                // The renamed channels are loaded into the editor only when bShow is true; Execute
                // passes the fit result here.
                if (bShow)
                {
                    foreach(string strName in vRenamedList)
                    {
                        hEDB.LoadChan(strName);
                    }
                }
            }

            if (hWorkingGdb != null && hWorkingGdb.bIsValid())
            {
                hWorkingGdb.MakeCurrent();
            }
        }

        /// <summary>
        /// Only enabled combos in the survey group are cleared and refilled; MakeVisible decides
        /// which ones are enabled. The survey date field is also filled.
        /// </summary>
        private void FillSurveyLists()
        {
            CEDB hEDB = null;
            CDB hDB = null;
            CLST hLST = null;
            foreach (Control ctrl in m_grpSurveyGDB.Controls)
            {
                // Only enabled (shown) combos are cleared and refilled; hidden ones keep their old items.
                if ((ctrl.Name.IndexOf("m_cmb") == 0) && ctrl.Enabled)
                {
                    ComboBoxControl cmb = (ComboBoxControl)ctrl;
                    cmb.Items.Clear();
                }
            }

            try
            {
                m_fedSurveyGDB.GetFilePath(ref m_strSurveyGDB);

                if (File.Exists(m_strSurveyGDB))
                {
                    GetSiteDB(m_strSurveyGDB, ref hEDB, ref hDB);
                    hLST = CLST.Create(1024);
                    hDB.SymbLST(hLST, 2);
                    hLST.Sort(0, 0);
                    // An empty first entry (value "-1") is added after sorting, so a channel can
                    // be left unchosen.
                    hLST.InsertItem(0, "", "-1");

                    foreach (Control item in m_grpSurveyGDB.Controls)
                    {
                        if ((item.Name.IndexOf("m_cmb") == 0) && item.Enabled)
                        {
                            ComboBoxControl cmb = (ComboBoxControl)item;

                            string sName = uceutils.GetGXParameterName(ini, cmb);
                            if (CSYS.iExistString(ini.GroupName, sName) != 0)
                            {
                                string sValue = string.Empty;
                                CSYS.GtString(ini.GroupName, sName, ref sValue);
                                // A stored channel becomes the default only if it exists in this
                                // database; otherwise the combo keeps its previous default.
                                if (hLST.iFindItem(0, sValue) != -1)
                                {
                                    cmb.DefaultValue = sValue;
                                }
                            }
                            cmb.Init(hLST, 0);
                        }
                    }

                    double rDate;
                    int iLine;
                    rDate = -1e+32;
                    // The last selected line with a date wins. If no line has a date, today's date
                    // is used in yyyy/MM/dd form.
                    for (iLine = hDB.FirstSelLine(); hDB.iIsLineValid(iLine) == 1; iLine = hDB.NextSelLine(iLine))
                    {
                        hDB.LockSymb(iLine, 0, 0);
                        if (hDB.rLineDate(iLine) != -1e+32)
                        {
                            rDate = hDB.rLineDate(iLine);
                        }
                        hDB.UnLockSymb(iLine);
                    }

                    if (rDate != -1e+32)
                    {
                        String strDate = "";
                        CSTR.IFormatDate(rDate, ref strDate, 10, 1);
                        m_txtDate.SetValue(strDate);
                    }
                    else
                    {
                        m_txtDate.SetValue(System.DateTime.Today.ToString("yyyy/MM/dd"));
                    }                    
                }
            }
            finally
            {
                if (hLST != null) { hLST.Dispose(); }
                if (hDB != null) { ReleaseSiteDB(m_strSurveyGDB, hEDB, hDB); }
            }
        }

        /// <summary>
        /// Fills the group combo from the type-1 symbols of the target database, and the ID and
        /// mask combos from its channels. Each stored choice is preselected only when it exists in
        /// the file.
        /// </summary>
        private void FillTargetLists()
        {
            CEDB hEDB = null;
            CDB hDB = null;
            CLST hChLST1 = null;

            m_cmbTargetGroup.Items.Clear();
            m_cmbTargetID.Items.Clear();
            m_cmbTargetMask.Items.Clear();

            try
            {
                m_fedTargetGDB.GetFilePath(ref m_strTargetGDB);

                if (File.Exists(m_strTargetGDB))
                {
                    GetSiteDB(m_strTargetGDB, ref hEDB, ref hDB);
                    // A new list is created and assigned on every call while the target file
                    // exists.
                    m_hTargetChLST = CLST.Create(1024);
                    hDB.SymbLST(m_hTargetChLST, 2);
                    m_hTargetChLST.Sort(0, 0);

                    hChLST1 = CLST.Create(1024);
                    hDB.SymbLST(hChLST1, 1);
                    hChLST1.Sort(0, 0);

                    // get the target list from the HMAP
                    if (CSYS.iExistString(ini.GroupName, "TARGETGROUP1") != 0)
                    {
                        string strTargetGroup = string.Empty;
                        CSYS.GtString(ini.GroupName, "TARGETGROUP1", ref strTargetGroup);
                        if (hChLST1.iFindItem(0, strTargetGroup) != -1)
                        {
                            m_cmbTargetGroup.DefaultValue = strTargetGroup;
                        }
                    }
                    m_cmbTargetGroup.Init(hChLST1, 0);

                    // Target ID
                    if (CSYS.iExistString(ini.GroupName, "TARGETID1") != 0)
                    {
                        string strID = string.Empty;
                        CSYS.GtString(ini.GroupName, "TARGETID1", ref strID);

                        if (m_hTargetChLST.iFindItem(0, strID) != -1)
                        {
                            m_cmbTargetID.DefaultValue = strID;
                        }
                    }
                    m_cmbTargetID.Init(m_hTargetChLST, 0);

                    // Target Mask
                    if (CSYS.iExistString(ini.GroupName, "TARGETMASK") != 0)
                    {
                        string strMask = string.Empty;
                        CSYS.GtString(ini.GroupName, "TARGETMASK", ref strMask);

                        if (m_hTargetChLST.iFindItem(0, strMask) != -1)
                        {
                            m_cmbTargetMask.DefaultValue = strMask;
                        }
                    }
                    m_cmbTargetMask.Init(m_hTargetChLST, 0);
                }
            }
            finally
            {
                if (hChLST1 != null) { hChLST1.Dispose(); }
                if (hDB != null) { ReleaseSiteDB(m_strTargetGDB, hEDB, hDB); }
            }
        }

        /// <summary>
        /// Runs after MakeVisible. The mode combo takes its stored MODE value, or "0" when none is
        /// stored. Each enabled real edit except the date takes its stored value unless that value
        /// is -1e+32.
        /// </summary>
        private void FillSensorParameterLists()
        {
            m_cmbMode.Items.Clear();

            foreach (Control item in m_grpSensorParameters.Controls)
            {
                if (item.Enabled)
                {
                    if (item.Name.IndexOf("m_cmb") == 0)
                    {
                        ComboBoxControl cmb = item as ComboBoxControl;
                        string sName = uceutils.GetGXParameterName(ini, cmb);
                        if (CSYS.iExistString(ini.GroupName, sName) != 0)
                        {
                            string sValue;
                            sValue = string.Empty;
                            CSYS.GtString(ini.GroupName, sName, ref sValue);
                            // here we pretend that the value of the combo is its text, until we remake the lst
                            int iItem = m_hModeLST.iFindItem(1, sValue);
                            if (iItem != -1)
                            {
                                m_hModeLST.GtItem(1, iItem, ref sValue);
                                cmb.DefaultValue = sValue;
                            }
                        }
                        else
                        {
                            cmb.DefaultValue = "0";
                        }

                        cmb.Init(m_hModeLST, 1);
                    }
                    else if (item.Name.IndexOf("m_txt") == 0 && item != m_txtDate)
                    {
                        EditRealControl txt = item as EditRealControl;
                        string sName = uceutils.GetGXParameterName(ini, txt);
                        if (CSYS.iExistReal(ini.GroupName, sName) != 0)
                        {
                            double rValue = CSYS.rGetReal(ini.GroupName, sName);
                            if (rValue != -1e+32)
                            {
                                txt.DefaultValue = rValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Value column entries are the instrument codes that InstrumentType and Execute test (0,
        /// 1, 2, 4, 9, 10, 5).
        /// </summary>
        private void FillOtherLists()
        {
            CLST hLST = null;
            try
            {
                hLST = CLST.Create(1024);
                hLST.AddItem("EM-61 (1.0x1.0m)", "0");
                hLST.AddItem("EM-61 (1.0x0.5m)", "1");
                hLST.AddItem("EM-61 (0.5x0.5m)", "2");
                hLST.AddItem("EM-61 Mark II", "4");
                hLST.AddItem("EM-61 Mark II (1.0x0.5m)", "9");
                hLST.AddItem("EM-61 Mark II (0.5x0.5m)", "10");
                hLST.AddItem("Magnetometers", "5");
                m_cmbInstrumentType.Init(hLST, 1);
            }
            finally
            {
                if (hLST != null) { hLST.Dispose(); }
            }
        }

        /// <summary>
        /// Field order in each entry is group; label; label text; control; setting name; required.
        /// The date entry has no setting name, so it is never bound to a setting. The Mark II mode
        /// row reuses m_lblSensorParam1 as its label.
        /// </summary>
        private void FillSensorItems()
        {
            m_lstMag = new List<string>();
            m_lstMag.Add("m_grpSurveyGDB;m_lblSurveyChan0;Mag channel:;m_cmbSurveyChan0;SENCHAN10;true");
            m_lstMag.Add("m_grpSensorParameters;m_lblDate;Date (YYYY/MM/DD):;m_txtDate;;true");
            m_lstMag.Add("m_grpSensorParameters;m_lblSensorParam1;Total field:;m_txtSensorParam1;FIELDSTRENGTH1;true");
            m_lstMag.Add("m_grpSensorParameters;m_lblSensorParam2;Inclination:;m_txtSensorParam2;INCLINATION1;true");
            m_lstMag.Add("m_grpSensorParameters;m_lblSensorParam3;Declination:;m_txtSensorParam3;DECLINATION1;true");

            m_lstEm61 = new List<string>();
            m_lstEm61.Add("m_grpSurveyGDB;m_lblSurveyChan0;Upper channel:;m_cmbSurveyChan0;SENCHAN10;false");
            m_lstEm61.Add("m_grpSurveyGDB;m_lblSurveyChan1;Lower channel:;m_cmbSurveyChan1;SENCHAN11;false");
            m_lstEm61.Add("m_grpSensorParameters;m_lblSensorParam0;Instrument coil separation:;m_txtSensorParam0;COILSEP1;true");

            m_lstMk2 = new List<string>();
            m_lstMk2.Add("m_grpSurveyGDB;m_lblSurveyChan0;Time gate 1:;m_cmbSurveyChan0;SENCHAN10;false");
            m_lstMk2.Add("m_grpSurveyGDB;m_lblSurveyChan1;Time gate 2:;m_cmbSurveyChan1;SENCHAN11;false");
            m_lstMk2.Add("m_grpSurveyGDB;m_lblSurveyChan2;Time gate 3:;m_cmbSurveyChan2;SENCHAN12;false");
            m_lstMk2.Add("m_grpSurveyGDB;m_lblSurveyChan3;Time gate 4:;m_cmbSurveyChan3;SENCHAN13;false");
            m_lstMk2.Add("m_grpSensorParameters;m_lblSensorParam0;Instrument coil separation:;m_txtSensorParam0;COILSEP1;true");
            m_lstMk2.Add("m_grpSensorParameters;m_lblSensorParam1;Mode:;m_cmbMode;MODE;true");

            m_hModeLST = CLST.Create(1024);
            m_hModeLST.AddItem("Mode 4", "0");
            m_hModeLST.AddItem("Mode D", "1");
        }

        /// <summary>
        /// Hides the optional controls, then shows, labels, binds and sets the required flag for
        /// each entry's label and control. Combos are emptied and edits blanked. The date entry
        /// also shows the Recalc button.
        /// </summary>
        private void MakeVisible(List<string> lstSensor)
        {
            MakeInvisible();

            int iSurveyCount = 0;
            int iSensorCount = 0;
            foreach (string strElement in lstSensor)
            {
                string[] vWord = strElement.Split(';');
                GroupBoxControl grp = this.Controls[vWord[0]] as GroupBoxControl;
                LabelControl lbl = grp.Controls[vWord[1]] as LabelControl;
                ComboBoxControl cmb = null;
                BaseEditControl txt = null;
                if (vWord[3].StartsWith("m_cmb"))
                {
                    cmb = grp.Controls[vWord[3]] as ComboBoxControl;
                }
                else
                {
                    txt = grp.Controls[vWord[3]] as BaseEditControl;
                }
                
                if (grp == m_grpSurveyGDB)
                {
                    iSurveyCount++;
                }
                else
                {
                    iSensorCount++;
                }
                
                lbl.Visible = true;
                lbl.Enabled = true;
                lbl.Text = vWord[2];
                if (vWord[3].StartsWith("m_cmb"))
                {
                    lbl.BuddyControl = cmb;
                }
                else
                {
                    lbl.BuddyControl = txt;
                }

                if (vWord[3].StartsWith("m_cmb"))
                {
                    cmb.Visible = true;
                    cmb.Enabled = true;
                    if (!string.IsNullOrEmpty(vWord[4]))
                    {
                        ini.SetControlParameterName(cmb, vWord[4]);
                    }
                    cmb.Required = Convert.ToBoolean(vWord[5]);
                    cmb.Items.Clear();
                }
                else
                {
                    txt.Visible = true;
                    txt.Enabled = true;
                    if (!string.IsNullOrEmpty(vWord[4]))
                    {
                        ini.SetControlParameterName(txt, vWord[4]);
                    }
                    txt.Required = Convert.ToBoolean(vWord[5]);
                    txt.SnapControl.Text = string.Empty;
                }

                if (txt == m_txtDate)
                {
                    m_btnRecalc.Visible = true;
                    m_btnRecalc.Enabled = true;
                }
            }

            // Height grows by 24 per row; the survey group has two fixed rows (file and altitude).
            // Mark II: max((4+2)*24, 2*24) = 144, so the groups are 178 high and the form 442.
            // Magnetic: max(72, 96) = 96, giving groups of 130 and a form of 394.
            int iMax = Math.Max((iSurveyCount + 2) * 24, iSensorCount * 24);
            m_grpSurveyGDB.Height = iMax + 34;
            m_grpSensorParameters.Height = iMax + 34;
            this.Height = iMax + 298;
        }

        /// <summary>
        /// Hides every control whose name contains "SurveyChan" and everything in the sensor group.
        /// The survey file and altitude controls stay, so the altitude combo is never disabled
        /// here.
        /// </summary>
        private void MakeInvisible()
        {
            foreach (Control item in m_grpSurveyGDB.Controls)
            {
                if (item.Name.IndexOf("SurveyChan") != -1)
                {
                    item.Visible = false;
                    item.Enabled = false;
                }
            }

            foreach (Control item in m_grpSensorParameters.Controls)
            {
                item.Visible = false;
                item.Enabled = false;
            }
        }

        /// <summary>
        /// Uses the editor's copy when the database is loaded there, otherwise opens the file
        /// directly. Each call must be matched by ReleaseSiteDB with the same handles.
        /// </summary>
        private void GetSiteDB(string sDB, ref CEDB hEDB, ref CDB hDB)
        {
            if (CEDB.iLoaded(sDB) == 1)
            {
                hEDB = CEDB.Load(sDB);
                hDB = hEDB.Lock();
            }
            else
            {
                hDB = CDB.Open(sDB, "SUPER", "");
            }
        }

        /// <summary>
        /// The editor unlock runs only for loaded, locked databases, so hEDB can be null for a
        /// database opened directly. The CDB handle is always disposed.
        /// </summary>
        private void ReleaseSiteDB(string sDB, CEDB hEDB, CDB hDB)
        {
            if ((CEDB.iLoaded(sDB) == 1) && (hEDB.iIsLocked() == 1))
            {
                hEDB.UnLock();
            }
            hDB.Dispose();
        }

        private void AddToReport()
        {
            // Writes the report only when the QC report setting in UCESETUP is non-zero. The
            // report is closed in finally even if writing fails.
            int bFlag = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (bFlag != 0)
            {
                CWA hWA = null;
                string sVal = string.Empty;

                try
                {
                    List<string> lstElement = null;
                    if (InstrumentType == InstrumentTypeEnum.Magnetic)
                    {
                        lstElement = m_lstMag;
                    }
                    else if (InstrumentType == InstrumentTypeEnum.EM61)
                    {
                        lstElement = m_lstEm61;
                    }
                    else if (InstrumentType == InstrumentTypeEnum.Em61MkII)
                    {
                        lstElement = m_lstMk2;
                    }

                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWA);                    
                    uceutils.QCReportHeader(hWA, m_rStartTime, m_rElapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(hWA, "Target Analysis/Batch Fit Targets", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucetargetfit;Run)", 1);

                    uceutils.QCReportContent(hWA, m_lblTargetGDB.Text, m_strTargetGDB, 2);
                    uceutils.QCReportContent(hWA, m_lblTargetGroup.Text, m_cmbTargetGroup.strGetName(), 2);
                    uceutils.QCReportContent(hWA, m_lblTargetID.Text, m_cmbTargetID.strGetName(), 2);
                    uceutils.QCReportContent(hWA, m_lblTargetMask.Text, m_cmbTargetMask.strGetName(), 2);
                    hWA.NewLine();
                    uceutils.QCReportContent(hWA, m_lblSurveyGDB.Text, m_strSurveyGDB, 2);
                    uceutils.QCReportContent(hWA, m_lblAltitude.Text, m_cmbAltitude.strGetName(), 2);
                    // Survey channel rows are reported with their label text and the stored
                    // setting named by field 4. The sensor rows below follow the same pattern.
                    foreach (string strElement in lstElement)
                    {
                        string[] vWord = strElement.Split(';');
                        if (vWord[0].Equals("m_grpSurveyGDB"))
                        {
                            CSYS.GtString(ini.GroupName, vWord[4], ref sVal);
                            uceutils.QCReportContent(hWA, vWord[2], sVal, 2);
                        }
                    }
                    hWA.NewLine();
                    uceutils.QCReportContent(hWA, m_lblWindowSize.Text, m_txtWindowSize.SnapControl.Text, 2);
                    uceutils.QCReportContent(hWA, m_lblInstrumentType.Text, m_cmbInstrumentType.strGetName(), 2);
                    uceutils.QCReportContent(hWA, m_lblInstrumentHeight.Text, m_txtInstrumentHeight.SnapControl.Text, 2);
                    hWA.NewLine();

                    foreach (string strElement in lstElement)
                    {
                        string[] vWord = strElement.Split(';');
                        if (vWord[0].Equals("m_grpSensorParameters"))
                        {
                            CSYS.GtString(ini.GroupName, vWord[4], ref sVal);
                            uceutils.QCReportContent(hWA, vWord[2], sVal, 2);
                        }
                    }
                    hWA.NewLine();
                    hWA.NewLine();
                }
                finally
                {
                    uceutils.QCReportClose(hWA);
                }
            }
        }

        /// <summary>
        /// Designer layout. The ini component binds each edit and combo to a named setting in the
        /// "UXANALYZE" group; the names must match the fourth field of the sensor entries and the
        /// names that Execute reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.RealParameter realparameter1 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realparameter2 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realparameter3 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realparameter4 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realparameter5 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.StringParameter stringparameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter5 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter7 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter8 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter9 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter10 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter11 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter12 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter13 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringparameter14 = new Ixritra.GX.Controls.StringParameter();
            this.m_txtWindowSize = new Ixritra.GX.Controls.EditRealControl();
            this.m_txtInstrumentHeight = new Ixritra.GX.Controls.EditRealControl();
            this.m_txtSensorParam1 = new Ixritra.GX.Controls.EditRealControl();
            this.m_txtSensorParam2 = new Ixritra.GX.Controls.EditRealControl();
            this.m_txtSensorParam3 = new Ixritra.GX.Controls.EditRealControl();
            this.m_fedTargetGDB = new Ixritra.GX.Controls.FileEditControl();
            this.m_cmbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbTargetID = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbTargetMask = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_fedSurveyGDB = new Ixritra.GX.Controls.FileEditControl();
            this.m_cmbAltitude = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbSurveyChan0 = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbSurveyChan1 = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbSurveyChan2 = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbSurveyChan3 = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbInstrumentType = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_fedDirectory = new Ixritra.GX.Controls.FolderEditControl();
            this.m_cmbPolyPrefix = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbMode = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_txtSensorParam0 = new Ixritra.GX.Controls.EditRealControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.m_grpTargetGDB = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblTargetMask = new Ixritra.GX.Controls.LabelControl();
            this.m_lblTargetID = new Ixritra.GX.Controls.LabelControl();
            this.m_lblTargetGroup = new Ixritra.GX.Controls.LabelControl();
            this.m_lblTargetGDB = new Ixritra.GX.Controls.LabelControl();
            this.m_lblWindowSize = new Ixritra.GX.Controls.LabelControl();
            this.m_lblInstrumentHeight = new Ixritra.GX.Controls.LabelControl();
            this.m_lblInstrumentType = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSurveyGDB = new Ixritra.GX.Controls.LabelControl();
            this.m_grpGeneralParameters = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_lblPolyPrefix = new Ixritra.GX.Controls.LabelControl();
            this.m_lblDirectory = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSensorParam1 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSensorParam0 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSurveyChan3 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSurveyChan2 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSurveyChan1 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSurveyChan0 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblAltitude = new Ixritra.GX.Controls.LabelControl();
            this.m_grpSurveyGDB = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_grpSensorParameters = new Ixritra.GX.Controls.GroupBoxControl();
            this.m_btnRecalc = new Ixritra.GX.Controls.ButtonControl();
            this.m_txtDate = new Ixritra.GX.Controls.EditStringControl();
            this.m_lblDate = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSensorParam3 = new Ixritra.GX.Controls.LabelControl();
            this.m_lblSensorParam2 = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.m_grpTargetGDB.SuspendLayout();
            this.m_grpGeneralParameters.SuspendLayout();
            this.m_grpSurveyGDB.SuspendLayout();
            this.m_grpSensorParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_txtWindowSize
            // 
            this.m_txtWindowSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtWindowSize.ErrorProviderBuddy = null;
            this.m_txtWindowSize.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtWindowSize.Location = new System.Drawing.Point(188, 20);
            this.m_txtWindowSize.MaximumLength = 32767;
            this.m_txtWindowSize.Name = "m_txtWindowSize";
            this.m_txtWindowSize.Size = new System.Drawing.Size(180, 21);
            this.m_txtWindowSize.TabIndex = ((byte)(0));
            // 
            // m_txtInstrumentHeight
            // 
            this.m_txtInstrumentHeight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtInstrumentHeight.ErrorProviderBuddy = null;
            this.m_txtInstrumentHeight.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtInstrumentHeight.Location = new System.Drawing.Point(188, 70);
            this.m_txtInstrumentHeight.MaximumLength = 32767;
            this.m_txtInstrumentHeight.Name = "m_txtInstrumentHeight";
            this.m_txtInstrumentHeight.Required = false;
            this.m_txtInstrumentHeight.Size = new System.Drawing.Size(180, 21);
            this.m_txtInstrumentHeight.TabIndex = ((byte)(2));
            // 
            // m_txtSensorParam1
            // 
            this.m_txtSensorParam1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtSensorParam1.DecimalPlaces = 2;
            this.m_txtSensorParam1.ErrorProviderBuddy = null;
            this.m_txtSensorParam1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtSensorParam1.Location = new System.Drawing.Point(188, 45);
            this.m_txtSensorParam1.MaximumLength = 32767;
            this.m_txtSensorParam1.Name = "m_txtSensorParam1";
            this.m_txtSensorParam1.Size = new System.Drawing.Size(180, 21);
            this.m_txtSensorParam1.TabIndex = ((byte)(1));
            // 
            // m_txtSensorParam2
            // 
            this.m_txtSensorParam2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtSensorParam2.DecimalPlaces = 2;
            this.m_txtSensorParam2.ErrorProviderBuddy = null;
            this.m_txtSensorParam2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtSensorParam2.Location = new System.Drawing.Point(188, 70);
            this.m_txtSensorParam2.MaximumLength = 32767;
            this.m_txtSensorParam2.Name = "m_txtSensorParam2";
            this.m_txtSensorParam2.Size = new System.Drawing.Size(180, 21);
            this.m_txtSensorParam2.TabIndex = ((byte)(2));
            // 
            // m_txtSensorParam3
            // 
            this.m_txtSensorParam3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtSensorParam3.DecimalPlaces = 2;
            this.m_txtSensorParam3.ErrorProviderBuddy = null;
            this.m_txtSensorParam3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtSensorParam3.Location = new System.Drawing.Point(188, 95);
            this.m_txtSensorParam3.MaximumLength = 32767;
            this.m_txtSensorParam3.Name = "m_txtSensorParam3";
            this.m_txtSensorParam3.Size = new System.Drawing.Size(180, 21);
            this.m_txtSensorParam3.TabIndex = ((byte)(2));
            // 
            // m_fedTargetGDB
            // 
            this.m_fedTargetGDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedTargetGDB.BrowseQuery = "Select File(s)";
            this.m_fedTargetGDB.ErrorProviderBuddy = null;
            this.m_fedTargetGDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.True;
            this.m_fedTargetGDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Ixritra_GDB};
            this.m_fedTargetGDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedTargetGDB.Location = new System.Drawing.Point(108, 20);
            this.m_fedTargetGDB.Name = "m_fedTargetGDB";
            this.m_fedTargetGDB.Size = new System.Drawing.Size(180, 21);
            this.m_fedTargetGDB.TabIndex = ((byte)(0));
            this.m_fedTargetGDB.TextChanged += new System.EventHandler(this.m_fedTargetGDB_TextChanged);
            this.m_fedTargetGDB.Leave += new System.EventHandler(this.m_fedTargetGDB_Leave);
            // 
            // m_cmbTargetGroup
            // 
            this.m_cmbTargetGroup.DataSource = null;
            this.m_cmbTargetGroup.DefaultValue = "";
            this.m_cmbTargetGroup.ErrorProviderBuddy = null;
            this.m_cmbTargetGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbTargetGroup.Force = true;
            this.m_cmbTargetGroup.Location = new System.Drawing.Point(108, 45);
            this.m_cmbTargetGroup.Name = "m_cmbTargetGroup";
            this.m_cmbTargetGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbTargetGroup.Required = true;
            this.m_cmbTargetGroup.Size = new System.Drawing.Size(180, 21);
            this.m_cmbTargetGroup.TabIndex = ((byte)(1));
            // 
            // m_cmbTargetID
            // 
            this.m_cmbTargetID.DataSource = null;
            this.m_cmbTargetID.DefaultValue = "";
            this.m_cmbTargetID.ErrorProviderBuddy = null;
            this.m_cmbTargetID.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbTargetID.Force = true;
            this.m_cmbTargetID.Location = new System.Drawing.Point(108, 70);
            this.m_cmbTargetID.Name = "m_cmbTargetID";
            this.m_cmbTargetID.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbTargetID.Required = true;
            this.m_cmbTargetID.Size = new System.Drawing.Size(180, 21);
            this.m_cmbTargetID.TabIndex = ((byte)(2));
            // 
            // m_cmbTargetMask
            // 
            this.m_cmbTargetMask.DataSource = null;
            this.m_cmbTargetMask.DefaultValue = "";
            this.m_cmbTargetMask.ErrorProviderBuddy = null;
            this.m_cmbTargetMask.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbTargetMask.Force = true;
            this.m_cmbTargetMask.Location = new System.Drawing.Point(108, 95);
            this.m_cmbTargetMask.Name = "m_cmbTargetMask";
            this.m_cmbTargetMask.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbTargetMask.Required = true;
            this.m_cmbTargetMask.Size = new System.Drawing.Size(180, 21);
            this.m_cmbTargetMask.TabIndex = ((byte)(3));
            // 
            // m_fedSurveyGDB
            // 
            this.m_fedSurveyGDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedSurveyGDB.BrowseQuery = "Select File(s)";
            this.m_fedSurveyGDB.ErrorProviderBuddy = null;
            this.m_fedSurveyGDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.True;
            this.m_fedSurveyGDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Ixritra_GDB};
            this.m_fedSurveyGDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedSurveyGDB.Location = new System.Drawing.Point(108, 20);
            this.m_fedSurveyGDB.Name = "m_fedSurveyGDB";
            this.m_fedSurveyGDB.Size = new System.Drawing.Size(180, 21);
            this.m_fedSurveyGDB.TabIndex = ((byte)(0));
            this.m_fedSurveyGDB.TextChanged += new System.EventHandler(this.m_fedSurveyGDB_TextChanged);
            this.m_fedSurveyGDB.Leave += new System.EventHandler(this.m_fedSurveyGDB_Leave);
            // 
            // m_cmbAltitude
            // 
            this.m_cmbAltitude.DataSource = null;
            this.m_cmbAltitude.DefaultValue = "";
            this.m_cmbAltitude.ErrorProviderBuddy = null;
            this.m_cmbAltitude.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbAltitude.Force = true;
            this.m_cmbAltitude.Location = new System.Drawing.Point(108, 45);
            this.m_cmbAltitude.Name = "m_cmbAltitude";
            this.m_cmbAltitude.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbAltitude.Size = new System.Drawing.Size(180, 21);
            this.m_cmbAltitude.TabIndex = ((byte)(1));
            this.m_cmbAltitude.SelectedValueChanged += new System.EventHandler(this.m_cmbAltitude_SelectedValueChanged);
            // 
            // m_cmbSurveyChan0
            // 
            this.m_cmbSurveyChan0.DataSource = null;
            this.m_cmbSurveyChan0.DefaultValue = "";
            this.m_cmbSurveyChan0.ErrorProviderBuddy = null;
            this.m_cmbSurveyChan0.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbSurveyChan0.Force = true;
            this.m_cmbSurveyChan0.Location = new System.Drawing.Point(108, 70);
            this.m_cmbSurveyChan0.Name = "m_cmbSurveyChan0";
            this.m_cmbSurveyChan0.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbSurveyChan0.Required = true;
            this.m_cmbSurveyChan0.Size = new System.Drawing.Size(180, 21);
            this.m_cmbSurveyChan0.TabIndex = ((byte)(2));
            // 
            // m_cmbSurveyChan1
            // 
            this.m_cmbSurveyChan1.DataSource = null;
            this.m_cmbSurveyChan1.DefaultValue = "";
            this.m_cmbSurveyChan1.ErrorProviderBuddy = null;
            this.m_cmbSurveyChan1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbSurveyChan1.Force = true;
            this.m_cmbSurveyChan1.Location = new System.Drawing.Point(108, 95);
            this.m_cmbSurveyChan1.Name = "m_cmbSurveyChan1";
            this.m_cmbSurveyChan1.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbSurveyChan1.Size = new System.Drawing.Size(180, 21);
            this.m_cmbSurveyChan1.TabIndex = ((byte)(3));
            // 
            // m_cmbSurveyChan2
            // 
            this.m_cmbSurveyChan2.DataSource = null;
            this.m_cmbSurveyChan2.DefaultValue = "";
            this.m_cmbSurveyChan2.ErrorProviderBuddy = null;
            this.m_cmbSurveyChan2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbSurveyChan2.Force = true;
            this.m_cmbSurveyChan2.Location = new System.Drawing.Point(108, 120);
            this.m_cmbSurveyChan2.Name = "m_cmbSurveyChan2";
            this.m_cmbSurveyChan2.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbSurveyChan2.Size = new System.Drawing.Size(180, 21);
            this.m_cmbSurveyChan2.TabIndex = ((byte)(4));
            // 
            // m_cmbSurveyChan3
            // 
            this.m_cmbSurveyChan3.DataSource = null;
            this.m_cmbSurveyChan3.DefaultValue = "";
            this.m_cmbSurveyChan3.ErrorProviderBuddy = null;
            this.m_cmbSurveyChan3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbSurveyChan3.Force = true;
            this.m_cmbSurveyChan3.Location = new System.Drawing.Point(108, 145);
            this.m_cmbSurveyChan3.Name = "m_cmbSurveyChan3";
            this.m_cmbSurveyChan3.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbSurveyChan3.Size = new System.Drawing.Size(180, 21);
            this.m_cmbSurveyChan3.TabIndex = ((byte)(5));
            // 
            // m_cmbInstrumentType
            // 
            this.m_cmbInstrumentType.DataSource = null;
            this.m_cmbInstrumentType.DefaultValue = "Magnetometers";
            this.m_cmbInstrumentType.ErrorProviderBuddy = null;
            this.m_cmbInstrumentType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbInstrumentType.Force = true;
            this.m_cmbInstrumentType.Location = new System.Drawing.Point(188, 45);
            this.m_cmbInstrumentType.Name = "m_cmbInstrumentType";
            this.m_cmbInstrumentType.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.ValuePlusAlias;
            this.m_cmbInstrumentType.Size = new System.Drawing.Size(180, 21);
            this.m_cmbInstrumentType.TabIndex = ((byte)(1));
            this.m_cmbInstrumentType.SelectedValueChanged += new System.EventHandler(this.m_cmbInstrumentType_SelectedValueChanged);
            // 
            // m_fedDirectory
            // 
            this.m_fedDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_fedDirectory.BrowseQuery = "Select Folder";
            this.m_fedDirectory.ErrorProviderBuddy = null;
            this.m_fedDirectory.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_fedDirectory.Location = new System.Drawing.Point(188, 95);
            this.m_fedDirectory.Name = "m_fedDirectory";
            this.m_fedDirectory.Size = new System.Drawing.Size(180, 21);
            this.m_fedDirectory.TabIndex = ((byte)(3));
            this.m_fedDirectory.Value = "";
            this.m_fedDirectory.Leave += new System.EventHandler(this.m_fedDirectory_Leave);
            // 
            // m_cmbPolyPrefix
            // 
            this.m_cmbPolyPrefix.DataSource = null;
            this.m_cmbPolyPrefix.DefaultValue = "";
            this.m_cmbPolyPrefix.ErrorProviderBuddy = null;
            this.m_cmbPolyPrefix.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbPolyPrefix.Force = false;
            this.m_cmbPolyPrefix.Location = new System.Drawing.Point(188, 120);
            this.m_cmbPolyPrefix.Name = "m_cmbPolyPrefix";
            this.m_cmbPolyPrefix.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbPolyPrefix.Required = true;
            this.m_cmbPolyPrefix.Size = new System.Drawing.Size(180, 21);
            this.m_cmbPolyPrefix.TabIndex = ((byte)(4));
            // 
            // m_cmbMode
            // 
            this.m_cmbMode.DataSource = null;
            this.m_cmbMode.DefaultValue = "";
            this.m_cmbMode.ErrorProviderBuddy = null;
            this.m_cmbMode.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_cmbMode.Force = true;
            this.m_cmbMode.Location = new System.Drawing.Point(188, 45);
            this.m_cmbMode.Name = "m_cmbMode";
            this.m_cmbMode.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.NameOnly;
            this.m_cmbMode.Required = true;
            this.m_cmbMode.Size = new System.Drawing.Size(180, 21);
            this.m_cmbMode.TabIndex = ((byte)(1));
            this.m_cmbMode.SelectedValueChanged += new System.EventHandler(this.m_cmbMode_SelectedValueChanged);
            // 
            // m_txtSensorParam0
            // 
            this.m_txtSensorParam0.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_txtSensorParam0.ErrorProviderBuddy = null;
            this.m_txtSensorParam0.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_txtSensorParam0.Location = new System.Drawing.Point(188, 20);
            this.m_txtSensorParam0.MaximumLength = 32767;
            this.m_txtSensorParam0.Name = "m_txtSensorParam0";
            this.m_txtSensorParam0.Size = new System.Drawing.Size(180, 21);
            this.m_txtSensorParam0.TabIndex = ((byte)(0));
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 363);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(741, 47);
            this.m_panelButtons.TabIndex = 4;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(567, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = ((byte)(0));
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(646, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = ((byte)(1));
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_grpTargetGDB
            // 
            this.m_grpTargetGDB.Controls.Add(this.m_lblTargetMask);
            this.m_grpTargetGDB.Controls.Add(this.m_lblTargetID);
            this.m_grpTargetGDB.Controls.Add(this.m_lblTargetGroup);
            this.m_grpTargetGDB.Controls.Add(this.m_cmbTargetMask);
            this.m_grpTargetGDB.Controls.Add(this.m_lblTargetGDB);
            this.m_grpTargetGDB.Controls.Add(this.m_fedTargetGDB);
            this.m_grpTargetGDB.Controls.Add(this.m_cmbTargetID);
            this.m_grpTargetGDB.Controls.Add(this.m_cmbTargetGroup);
            this.m_grpTargetGDB.Location = new System.Drawing.Point(17, 15);
            this.m_grpTargetGDB.Name = "m_grpTargetGDB";
            this.m_grpTargetGDB.Size = new System.Drawing.Size(308, 153);
            this.m_grpTargetGDB.TabIndex = ((byte)(0));
            this.m_grpTargetGDB.TabStop = false;
            this.m_grpTargetGDB.Text = "Target Database";
            // 
            // m_lblTargetMask
            // 
            this.m_lblTargetMask.BuddyControl = this.m_cmbTargetMask;
            this.m_lblTargetMask.Location = new System.Drawing.Point(15, 98);
            this.m_lblTargetMask.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTargetMask.Name = "m_lblTargetMask";
            this.m_lblTargetMask.Size = new System.Drawing.Size(75, 13);
            this.m_lblTargetMask.TabIndex = ((byte)(41));
            this.m_lblTargetMask.Text = "Mask channel:";
            // 
            // m_lblTargetID
            // 
            this.m_lblTargetID.BuddyControl = this.m_cmbTargetID;
            this.m_lblTargetID.Location = new System.Drawing.Point(15, 73);
            this.m_lblTargetID.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTargetID.Name = "m_lblTargetID";
            this.m_lblTargetID.Size = new System.Drawing.Size(62, 13);
            this.m_lblTargetID.TabIndex = ((byte)(39));
            this.m_lblTargetID.Text = "ID channel:";
            // 
            // m_lblTargetGroup
            // 
            this.m_lblTargetGroup.BuddyControl = this.m_cmbTargetGroup;
            this.m_lblTargetGroup.Location = new System.Drawing.Point(15, 48);
            this.m_lblTargetGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTargetGroup.Name = "m_lblTargetGroup";
            this.m_lblTargetGroup.Size = new System.Drawing.Size(40, 13);
            this.m_lblTargetGroup.TabIndex = ((byte)(37));
            this.m_lblTargetGroup.Text = "Group:";
            // 
            // m_lblTargetGDB
            // 
            this.m_lblTargetGDB.BuddyControl = this.m_fedTargetGDB;
            this.m_lblTargetGDB.Location = new System.Drawing.Point(15, 23);
            this.m_lblTargetGDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblTargetGDB.Name = "m_lblTargetGDB";
            this.m_lblTargetGDB.Size = new System.Drawing.Size(38, 13);
            this.m_lblTargetGDB.TabIndex = ((byte)(23));
            this.m_lblTargetGDB.Text = "Name:";
            // 
            // m_lblWindowSize
            // 
            this.m_lblWindowSize.BuddyControl = this.m_txtWindowSize;
            this.m_lblWindowSize.Location = new System.Drawing.Point(15, 23);
            this.m_lblWindowSize.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblWindowSize.Name = "m_lblWindowSize";
            this.m_lblWindowSize.Size = new System.Drawing.Size(103, 13);
            this.m_lblWindowSize.TabIndex = ((byte)(25));
            this.m_lblWindowSize.Text = "Target window size:";
            // 
            // m_lblInstrumentHeight
            // 
            this.m_lblInstrumentHeight.BuddyControl = this.m_txtInstrumentHeight;
            this.m_lblInstrumentHeight.Location = new System.Drawing.Point(15, 73);
            this.m_lblInstrumentHeight.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblInstrumentHeight.Name = "m_lblInstrumentHeight";
            this.m_lblInstrumentHeight.Size = new System.Drawing.Size(167, 13);
            this.m_lblInstrumentHeight.TabIndex = ((byte)(29));
            this.m_lblInstrumentHeight.Text = "Instrument height above ground:";
            // 
            // m_lblInstrumentType
            // 
            this.m_lblInstrumentType.BuddyControl = this.m_cmbInstrumentType;
            this.m_lblInstrumentType.Location = new System.Drawing.Point(15, 48);
            this.m_lblInstrumentType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblInstrumentType.Name = "m_lblInstrumentType";
            this.m_lblInstrumentType.Size = new System.Drawing.Size(89, 13);
            this.m_lblInstrumentType.TabIndex = ((byte)(27));
            this.m_lblInstrumentType.Text = "Instrument type:";
            // 
            // m_lblSurveyGDB
            // 
            this.m_lblSurveyGDB.BuddyControl = this.m_fedSurveyGDB;
            this.m_lblSurveyGDB.Location = new System.Drawing.Point(17, 23);
            this.m_lblSurveyGDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSurveyGDB.Name = "m_lblSurveyGDB";
            this.m_lblSurveyGDB.Size = new System.Drawing.Size(38, 13);
            this.m_lblSurveyGDB.TabIndex = ((byte)(21));
            this.m_lblSurveyGDB.Text = "Name:";
            // 
            // m_grpGeneralParameters
            // 
            this.m_grpGeneralParameters.Controls.Add(this.m_fedDirectory);
            this.m_grpGeneralParameters.Controls.Add(this.m_lblPolyPrefix);
            this.m_grpGeneralParameters.Controls.Add(this.m_cmbPolyPrefix);
            this.m_grpGeneralParameters.Controls.Add(this.m_lblDirectory);
            this.m_grpGeneralParameters.Controls.Add(this.m_lblInstrumentHeight);
            this.m_grpGeneralParameters.Controls.Add(this.m_lblWindowSize);
            this.m_grpGeneralParameters.Controls.Add(this.m_lblInstrumentType);
            this.m_grpGeneralParameters.Controls.Add(this.m_txtWindowSize);
            this.m_grpGeneralParameters.Controls.Add(this.m_txtInstrumentHeight);
            this.m_grpGeneralParameters.Controls.Add(this.m_cmbInstrumentType);
            this.m_grpGeneralParameters.Location = new System.Drawing.Point(331, 15);
            this.m_grpGeneralParameters.Name = "m_grpGeneralParameters";
            this.m_grpGeneralParameters.Size = new System.Drawing.Size(389, 153);
            this.m_grpGeneralParameters.TabIndex = ((byte)(2));
            this.m_grpGeneralParameters.TabStop = false;
            this.m_grpGeneralParameters.Text = "General Parameters";
            // 
            // m_lblPolyPrefix
            // 
            this.m_lblPolyPrefix.BuddyControl = this.m_cmbPolyPrefix;
            this.m_lblPolyPrefix.Location = new System.Drawing.Point(15, 123);
            this.m_lblPolyPrefix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblPolyPrefix.Name = "m_lblPolyPrefix";
            this.m_lblPolyPrefix.Size = new System.Drawing.Size(80, 13);
            this.m_lblPolyPrefix.TabIndex = ((byte)(37));
            this.m_lblPolyPrefix.Text = "Polygon prefix:";
            // 
            // m_lblDirectory
            // 
            this.m_lblDirectory.BuddyControl = this.m_fedDirectory;
            this.m_lblDirectory.Location = new System.Drawing.Point(15, 98);
            this.m_lblDirectory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDirectory.Name = "m_lblDirectory";
            this.m_lblDirectory.Size = new System.Drawing.Size(55, 13);
            this.m_lblDirectory.TabIndex = ((byte)(34));
            this.m_lblDirectory.Text = "Directory:";
            // 
            // m_lblSensorParam1
            // 
            this.m_lblSensorParam1.BuddyControl = this.m_txtSensorParam1;
            this.m_lblSensorParam1.Location = new System.Drawing.Point(15, 48);
            this.m_lblSensorParam1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSensorParam1.Name = "m_lblSensorParam1";
            this.m_lblSensorParam1.Size = new System.Drawing.Size(60, 13);
            this.m_lblSensorParam1.TabIndex = ((byte)(26));
            this.m_lblSensorParam1.Text = "Inclination:";
            // 
            // m_lblSensorParam0
            // 
            this.m_lblSensorParam0.BuddyControl = this.m_txtSensorParam0;
            this.m_lblSensorParam0.Location = new System.Drawing.Point(15, 23);
            this.m_lblSensorParam0.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSensorParam0.Name = "m_lblSensorParam0";
            this.m_lblSensorParam0.Size = new System.Drawing.Size(58, 13);
            this.m_lblSensorParam0.TabIndex = ((byte)(24));
            this.m_lblSensorParam0.Text = "Total field:";
            // 
            // m_lblSurveyChan3
            // 
            this.m_lblSurveyChan3.BuddyControl = this.m_cmbSurveyChan3;
            this.m_lblSurveyChan3.Location = new System.Drawing.Point(15, 148);
            this.m_lblSurveyChan3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSurveyChan3.Name = "m_lblSurveyChan3";
            this.m_lblSurveyChan3.Size = new System.Drawing.Size(70, 13);
            this.m_lblSurveyChan3.TabIndex = ((byte)(22));
            this.m_lblSurveyChan3.Text = "labelControl1";
            // 
            // m_lblSurveyChan2
            // 
            this.m_lblSurveyChan2.BuddyControl = this.m_cmbSurveyChan2;
            this.m_lblSurveyChan2.Location = new System.Drawing.Point(15, 123);
            this.m_lblSurveyChan2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSurveyChan2.Name = "m_lblSurveyChan2";
            this.m_lblSurveyChan2.Size = new System.Drawing.Size(70, 13);
            this.m_lblSurveyChan2.TabIndex = ((byte)(20));
            this.m_lblSurveyChan2.Text = "labelControl1";
            // 
            // m_lblSurveyChan1
            // 
            this.m_lblSurveyChan1.BuddyControl = this.m_cmbSurveyChan1;
            this.m_lblSurveyChan1.Location = new System.Drawing.Point(15, 98);
            this.m_lblSurveyChan1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSurveyChan1.Name = "m_lblSurveyChan1";
            this.m_lblSurveyChan1.Size = new System.Drawing.Size(70, 13);
            this.m_lblSurveyChan1.TabIndex = ((byte)(18));
            this.m_lblSurveyChan1.Text = "labelControl1";
            // 
            // m_lblSurveyChan0
            // 
            this.m_lblSurveyChan0.BuddyControl = this.m_cmbSurveyChan0;
            this.m_lblSurveyChan0.Location = new System.Drawing.Point(15, 73);
            this.m_lblSurveyChan0.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSurveyChan0.Name = "m_lblSurveyChan0";
            this.m_lblSurveyChan0.Size = new System.Drawing.Size(70, 13);
            this.m_lblSurveyChan0.TabIndex = ((byte)(16));
            this.m_lblSurveyChan0.Text = "labelControl1";
            // 
            // m_lblAltitude
            // 
            this.m_lblAltitude.BuddyControl = this.m_cmbAltitude;
            this.m_lblAltitude.Location = new System.Drawing.Point(15, 45);
            this.m_lblAltitude.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblAltitude.Name = "m_lblAltitude";
            this.m_lblAltitude.Size = new System.Drawing.Size(88, 13);
            this.m_lblAltitude.TabIndex = ((byte)(12));
            this.m_lblAltitude.Text = "Altitude channel:";
            // 
            // m_grpSurveyGDB
            // 
            this.m_grpSurveyGDB.Controls.Add(this.m_fedSurveyGDB);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblSurveyGDB);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblSurveyChan3);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblAltitude);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblSurveyChan2);
            this.m_grpSurveyGDB.Controls.Add(this.m_cmbAltitude);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblSurveyChan1);
            this.m_grpSurveyGDB.Controls.Add(this.m_lblSurveyChan0);
            this.m_grpSurveyGDB.Controls.Add(this.m_cmbSurveyChan0);
            this.m_grpSurveyGDB.Controls.Add(this.m_cmbSurveyChan1);
            this.m_grpSurveyGDB.Controls.Add(this.m_cmbSurveyChan2);
            this.m_grpSurveyGDB.Controls.Add(this.m_cmbSurveyChan3);
            this.m_grpSurveyGDB.Location = new System.Drawing.Point(17, 174);
            this.m_grpSurveyGDB.Name = "m_grpSurveyGDB";
            this.m_grpSurveyGDB.Size = new System.Drawing.Size(308, 178);
            this.m_grpSurveyGDB.TabIndex = ((byte)(1));
            this.m_grpSurveyGDB.TabStop = false;
            this.m_grpSurveyGDB.Text = "Survey Database";
            // 
            // m_grpSensorParameters
            // 
            this.m_grpSensorParameters.Controls.Add(this.m_btnRecalc);
            this.m_grpSensorParameters.Controls.Add(this.m_txtDate);
            this.m_grpSensorParameters.Controls.Add(this.m_lblDate);
            this.m_grpSensorParameters.Controls.Add(this.m_cmbMode);
            this.m_grpSensorParameters.Controls.Add(this.m_lblSensorParam3);
            this.m_grpSensorParameters.Controls.Add(this.m_lblSensorParam2);
            this.m_grpSensorParameters.Controls.Add(this.m_txtSensorParam0);
            this.m_grpSensorParameters.Controls.Add(this.m_lblSensorParam1);
            this.m_grpSensorParameters.Controls.Add(this.m_txtSensorParam1);
            this.m_grpSensorParameters.Controls.Add(this.m_txtSensorParam3);
            this.m_grpSensorParameters.Controls.Add(this.m_txtSensorParam2);
            this.m_grpSensorParameters.Controls.Add(this.m_lblSensorParam0);
            this.m_grpSensorParameters.Location = new System.Drawing.Point(331, 174);
            this.m_grpSensorParameters.Name = "m_grpSensorParameters";
            this.m_grpSensorParameters.Size = new System.Drawing.Size(389, 178);
            this.m_grpSensorParameters.TabIndex = ((byte)(3));
            this.m_grpSensorParameters.TabStop = false;
            this.m_grpSensorParameters.Text = "Sensor Specific Parameters";
            // 
            // m_btnRecalc
            // 
            this.m_btnRecalc.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnRecalc.Location = new System.Drawing.Point(310, 19);
            this.m_btnRecalc.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnRecalc.MaximumSize = new System.Drawing.Size(10000, 23);
            this.m_btnRecalc.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnRecalc.Name = "m_btnRecalc";
            this.m_btnRecalc.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.m_btnRecalc.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnRecalc.Size = new System.Drawing.Size(58, 23);
            this.m_btnRecalc.TabIndex = ((byte)(36));
            this.m_btnRecalc.Text = "Recalc";
            this.m_btnRecalc.UseVisualStyleBackColor = true;
            this.m_btnRecalc.Visible = false;
            this.m_btnRecalc.Click += new System.EventHandler(this.m_btnRecalc_Click);
            // 
            // m_txtDate
            // 
            this.m_txtDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtDate.DefaultValue = "    /  /";
            this.m_txtDate.ErrorProviderBuddy = this.m_btnRecalc;
            this.m_txtDate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_txtDate.GrowthAnchorFamilyBehaviour = Ixritra.GX.Controls.Helpers.GrowParentAnchorFamilyBehaviour.GrowAndAnchor;
            this.m_txtDate.Location = new System.Drawing.Point(188, 20);
            this.m_txtDate.Mask = "\\d\\d\\d\\d/\\d?\\d/\\d?\\d";
            this.m_txtDate.MaskValidationError = "Date must be of the format YYYY/MM/DD e.g. 2013/04/01";
            this.m_txtDate.Name = "m_txtDate";
            this.m_txtDate.Size = new System.Drawing.Size(118, 21);
            this.m_txtDate.TabIndex = ((byte)(35));
            this.m_txtDate.UsePasswordChars = false;
            this.m_txtDate.Visible = false;
            // 
            // m_lblDate
            // 
            this.m_lblDate.BuddyControl = this.m_txtDate;
            this.m_lblDate.Location = new System.Drawing.Point(15, 23);
            this.m_lblDate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDate.Name = "m_lblDate";
            this.m_lblDate.Size = new System.Drawing.Size(110, 13);
            this.m_lblDate.TabIndex = ((byte)(34));
            this.m_lblDate.Text = "Date (YYYY/MM/DD): ";
            this.m_lblDate.Visible = false;
            // 
            // m_lblSensorParam3
            // 
            this.m_lblSensorParam3.BuddyControl = this.m_txtSensorParam3;
            this.m_lblSensorParam3.Location = new System.Drawing.Point(15, 98);
            this.m_lblSensorParam3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSensorParam3.Name = "m_lblSensorParam3";
            this.m_lblSensorParam3.Size = new System.Drawing.Size(100, 13);
            this.m_lblSensorParam3.TabIndex = ((byte)(29));
            this.m_lblSensorParam3.Text = "m_lblSensorParam3";
            // 
            // m_lblSensorParam2
            // 
            this.m_lblSensorParam2.BuddyControl = this.m_txtSensorParam2;
            this.m_lblSensorParam2.Location = new System.Drawing.Point(15, 73);
            this.m_lblSensorParam2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSensorParam2.Name = "m_lblSensorParam2";
            this.m_lblSensorParam2.Size = new System.Drawing.Size(70, 13);
            this.m_lblSensorParam2.TabIndex = ((byte)(29));
            this.m_lblSensorParam2.Text = "labelControl1";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UXANALYZE";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            realparameter1.BuddyControl = this.m_txtWindowSize;
            realparameter1.DefaultValue = -1E+32;
            realparameter1.HelpDescription = "(none)";
            realparameter1.Name = "ANOMALYWINDOW1";
            realparameter2.BuddyControl = this.m_txtInstrumentHeight;
            realparameter2.DefaultValue = -1E+32;
            realparameter2.HelpDescription = "(none)";
            realparameter2.Name = "COILHEIGHT1";
            realparameter3.BuddyControl = this.m_txtSensorParam1;
            realparameter3.DefaultValue = -1E+32;
            realparameter3.HelpDescription = "(none)";
            realparameter3.Name = "FIELDSTRENGTH1";
            realparameter4.BuddyControl = this.m_txtSensorParam2;
            realparameter4.DefaultValue = -1E+32;
            realparameter4.HelpDescription = "(none)";
            realparameter4.Name = "INCLINATION1";
            realparameter5.BuddyControl = this.m_txtSensorParam3;
            realparameter5.DefaultValue = -1E+32;
            realparameter5.HelpDescription = "(none)";
            realparameter5.Name = "DECLINATION1";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realparameter1,
        realparameter2,
        realparameter3,
        realparameter4,
        realparameter5};
            stringparameter1.BuddyControl = this.m_fedTargetGDB;
            stringparameter1.DefaultValue = "";
            stringparameter1.HelpDescription = "(none)";
            stringparameter1.Name = "TARGETGDB1";
            stringparameter2.BuddyControl = this.m_cmbTargetGroup;
            stringparameter2.DefaultValue = "";
            stringparameter2.HelpDescription = "(none)";
            stringparameter2.Name = "TARGETGROUP1";
            stringparameter3.BuddyControl = this.m_cmbTargetID;
            stringparameter3.DefaultValue = "";
            stringparameter3.HelpDescription = "(none)";
            stringparameter3.Name = "TARGETID1";
            stringparameter4.BuddyControl = this.m_cmbTargetMask;
            stringparameter4.DefaultValue = "";
            stringparameter4.HelpDescription = "(none)";
            stringparameter4.Name = "TARGETMASK";
            stringparameter5.BuddyControl = this.m_fedSurveyGDB;
            stringparameter5.DefaultValue = "";
            stringparameter5.HelpDescription = "(none)";
            stringparameter5.Name = "GDB1";
            stringparameter6.BuddyControl = this.m_cmbAltitude;
            stringparameter6.DefaultValue = "";
            stringparameter6.HelpDescription = "(none)";
            stringparameter6.Name = "ALTCHAN1";
            stringparameter7.BuddyControl = this.m_cmbSurveyChan0;
            stringparameter7.DefaultValue = "";
            stringparameter7.HelpDescription = "(none)";
            stringparameter7.Name = "SENCHAN10";
            stringparameter8.BuddyControl = this.m_cmbSurveyChan1;
            stringparameter8.DefaultValue = "";
            stringparameter8.HelpDescription = "(none)";
            stringparameter8.Name = "SENCHAN11";
            stringparameter9.BuddyControl = this.m_cmbSurveyChan2;
            stringparameter9.DefaultValue = "";
            stringparameter9.HelpDescription = "(none)";
            stringparameter9.Name = "SENCHAN12";
            stringparameter10.BuddyControl = this.m_cmbSurveyChan3;
            stringparameter10.DefaultValue = "";
            stringparameter10.HelpDescription = "(none)";
            stringparameter10.Name = "SENCHAN13";
            stringparameter11.BuddyControl = this.m_cmbInstrumentType;
            stringparameter11.DefaultValue = "";
            stringparameter11.HelpDescription = "(none)";
            stringparameter11.Name = "INST";
            stringparameter12.BuddyControl = this.m_fedDirectory;
            stringparameter12.DefaultValue = "";
            stringparameter12.HelpDescription = "(none)";
            stringparameter12.Name = "DIRECTORY";
            stringparameter13.BuddyControl = this.m_cmbPolyPrefix;
            stringparameter13.DefaultValue = "";
            stringparameter13.HelpDescription = "(none)";
            stringparameter13.Name = "POLYGONPREFIX";
            stringparameter14.BuddyControl = this.m_cmbMode;
            stringparameter14.DefaultValue = "0";
            stringparameter14.HelpDescription = "(none)";
            stringparameter14.Name = "MODE";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringparameter1,
        stringparameter2,
        stringparameter3,
        stringparameter4,
        stringparameter5,
        stringparameter6,
        stringparameter7,
        stringparameter8,
        stringparameter9,
        stringparameter10,
        stringparameter11,
        stringparameter12,
        stringparameter13,
        stringparameter14};
            // 
            // ucetargetfit
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(741, 410);
            this.Controls.Add(this.m_grpTargetGDB);
            this.Controls.Add(this.m_grpSurveyGDB);
            this.Controls.Add(this.m_grpGeneralParameters);
            this.Controls.Add(this.m_grpSensorParameters);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "gxhelp.UCETARGETFIT";
            this.Name = "ucetargetfit";
            this.Text = "Batch Fit Targets";
            this.Load += new System.EventHandler(this.ucetargetfit_Load);
            this.m_panelButtons.ResumeLayout(false);
            this.m_grpTargetGDB.ResumeLayout(false);
            this.m_grpTargetGDB.PerformLayout();
            this.m_grpGeneralParameters.ResumeLayout(false);
            this.m_grpGeneralParameters.PerformLayout();
            this.m_grpSurveyGDB.ResumeLayout(false);
            this.m_grpSurveyGDB.PerformLayout();
            this.m_grpSensorParameters.ResumeLayout(false);
            this.m_grpSensorParameters.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
