/*
 * A dialog form that gathers instrument, gate, munition, target database and noise inputs and
 * checks them before any depth response work runs. InitializeForm creates three polygon objects,
 * resets a set of working settings in the ini group, fills the instrument list and aborts when it
 * is empty, then leaves only the curve input and noise input tabs on the tab control.
 * bValidateDialog then calls a validator for each tab still present. Each validator marks bad
 * controls through ControlErrorProvider and returns two texts: one line per error for the INI
 * error report and a readable message. bValidateDialog joins these under each tab's title and
 * shows them in one message. Dispose releases the instrument data and the three polygons.
 */
using Ixritra.GX.Controls;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    public partial class UceDepthResponseCurve : BaseForm
    {
        #region Constants
        /// <summary>
        /// Fixed settings for the form; the constant named lowerCoilHeight is hidden inside the
        /// validators by local variables of the same name.
        /// </summary>
        private const string EXCEL_FILE_NAME            = "EM61-MKII-DepthResponse.xls";
        private const double LINE_WIDTH                 = 0.5;
        private const double lowerCoilHeight            = 42.0;
        // UserEntry parameters
        private const string selectedGatesGXParameter           = "SELECTEDGATES";
        /// <summary>
        /// Parameter names for settings read or reported by this form; the UE1 name is the key used
        /// in the INI error line that Valid_UserEntry1 writes for its gate grid.
        /// </summary>
        private const string noiseCalcSourceGXParameter         = "NOISECALCSOURCE";
        private const string userEntry1ResponseChannelGXParameter  = "UE1_RESPONSECHANNEL";
        // Temp database channels
        private const string tempDbCurveDepthChannel     = "Depth";
        private const string tempDbCurveLeastChannel     = "LeastResponse";
        private const string tempDbCurveMostChannel      = "MostResponse";
        private const string tempDbCurveLeastExtChannel  = "LeastExtResponse";
        private const string tempDbCurveMostExtChannel   = "MostExtResponse";
        private const string tempDbNoiseDepthChannel     = "NoiseDepth";
        /// <summary>
        /// Channel names that contain "{0}" are templates, so String.Format must fill in the
        /// placeholder to get a usable channel name.
        /// </summary>
        private const string tempDbNoiseDataChannel      = "Noise{0}Response";
        private const string tempDbTargetDepthChannel    = "TargetDepth";
        private const string tempDbTargetDataChannel     = "TargetResponse";
        /// <summary>
        /// Range channels need the same String.Format step for both the depth and the response
        /// name.
        /// </summary>
        private const string tempDbRangeDepthChannel     = "Range{0}Depth";
        private const string tempDbRangeDataChannel      = "Range{0}Response";
        #endregion

        #region Member variables
        private Dictionary<string, string> InstrumentList;
        private SortedList<string, List<string>> logList;
        private List<string> profileList;
        private List<string> niceProfileList;
        private Instrument instrumentData;
        private Area areaData;
        private Ixritra.Desktop.GXNet.CEDB EDB_Target;
        private Ixritra.Desktop.GXNet.CEDB EDB_Survey;
        /// <summary>
        /// Noise statistics keyed by name; SortedList keeps keys in order, so Valid_NoiseInput
        /// checks and reports entries in key order, and Keys[i] and Values[i] refer to the same
        /// entry.
        /// </summary>
        private SortedList<string, NoiseInfo> noiseInfoList = new SortedList<string, NoiseInfo>();
        /// <summary>
        /// Min and max sensor values per key, which Valid_UserEntry2 checks pair by pair.
        /// </summary>
        private SortedList<string, SensorRangeInfo> sensorRangeInfoList = new SortedList<string, SensorRangeInfo>();
        /// <summary>
        /// The three polygons are created in InitializeForm and released in Dispose.
        /// </summary>
        private CPLY mainBandPly;
        private CPLY leastExtBandPly;
        private CPLY mostExtBandPly;
        private double[] noiseMultipliers;
        private double depthUnitFactor;
        private double startTime;
        private double elapsedTime;
        /// <summary>
        /// These start at -1e+32, the value the validators treat as "not a numerical value".
        /// </summary>
        private double depthValue1               = -1e+32;
        private double depthValue2               = -1e+32;
        private double sensorValue1              = -1e+32;
        private double sensorValue2              = -1e+32;
        /// <summary>
        /// -1 lies outside every list index, so these start out pointing at no gate.
        /// </summary>
        private int currentGateIndexForNoise     = -1;
        private int currentGateIndexForSensor    = -1;
        private int noOfTargetsInsideMainBand;
        private int noOfTargetsInsideExtBands;
        private int noOfTargetsOutsideBands;
        private bool isFirstProfile;
        private string depthUnit;
        private string sensorUnit;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private TabControl tabControlMain;
        private TabPage tabCurveInput;
        private LabelControl lblInstrument;
        private TabPage tabTargetDatabase;
        private ComboBoxControl cmbInstrument;
        private TabPage tabNoiseInput;
        private CheckedListBox clbGate;
        private ComboBoxControl cmbGraphType;
        private CheckedListBox clbMunitionType;
        private LabelControl lblMapNamePrefix;
        private LabelControl lblGate;
        private LabelControl lblGraphType;
        private LabelControl lblMunitionType;
        private EditRealControl txtPermissibleDev;
        private LabelControl lblPermissibleDev;
        private LabelControl lblMaskChannel;
        private ComboBoxControl cmbMaskChannel;
        private LabelControl lblIDChannel;
        private ComboBoxControl cmbIDChannel;
        private LabelControl lblGroup;
        private ComboBoxControl cmbGroup;
        private LabelControl lblTargetDatabase;
        private FileEditControl fedTargetDatabase;
        private LabelControl lblGateT;
        private LabelControl lblDepthChannel;
        private ComboBoxControl cmbDepthChannel;
        private TabPage tabUserEntry1;
        private LabelControl lblDepthValue;
        private EditRealControl txtDepthValue;
        private LabelControl lblGateST;
        private TabPage tabUserEntry3;
        private EditRealControl txtMinDepthValue;
        private LabelControl lblMinDepthValue;
        private EditRealControl txtMaxDepthValue;
        private LabelControl lblMaxDepthValue;
        private TabPage tabUserEntry2;
        private GroupBoxControl grpGateNameSensor;
        private LabelControl lblGateSV;
        private LabelControl lblMinSensorValue;
        private LabelControl labelControl13;
        private EditRealControl editRealControl9;
        private GroupBoxControl groupBoxControl1;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private ButtonControl buttonControl1;
        private EditRealControl editRealControl10;
        private LabelControl labelControl16;
        private EditRealControl txtMinSensorValue;
        private EditRealControl txtMaxSensorValue;
        private LabelControl lblMaxSensorValue;
        private DataGridView dgvGateT;
        private LabelControl lblDepthDatum;
        private Label lblAdditionalParameters;
        private RadioButton btnBelowGroundT;
        private RadioButton btnBelowCoilT;
        private LabelControl lblDepthDatumT;
        private GroupBox groupBoxNoiseCalculation;
        private Label lblGateN;
        private GroupBoxControl grpGateNameNoise;
        private RadioButton btnSurveyGRD;
        private RadioButton btnSurveyGDB;
        private ListBox lsbGateN;
        private GroupBox groupBox1;
        private ButtonControl btnCalculate;
        private Label labelMultiplierExample;
        private EditStringControl txtMapNamePrefix;
        private EditRealControl txtLowerCoilHeightT;
        private LabelControl labelSurvey;
        private FileEditControl fedSurvey;
        private EditStringControl txtMunitionType;
        private EditStringControl txtGate;
        private LabelControl lblLowerCoilHeightT;
        private EditStringControl txtGateT;
        private CheckBoxControl chbLogVerticalAxis;
        private CheckBoxControl chbExportImage;
        private ComboBoxControl cmbGateS;
        private EditRealControl txtMean;
        private EditRealControl txtStDev;
        private EditStringControl txtMultiplier;
        private LabelControl lblMean;
        private LabelControl lblStDev;
        private Label lblMultiplier;
        private EditRealControl txtLowerCoilHeight;
        private RadioButton btnBelowGround;
        private RadioButton btnBelowCoil;
        private DataGridView dgvGateST;
        private ListBox lsbGateSV;
        private LabelControl lblLowerCoilHeight;
        private LabelControl lblGateS;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private Panel panelSensorData;
        /// <summary>
        /// The settings group, whose GroupName is both the CSYS group for settings and the prefix
        /// in every INI error line.
        /// </summary>
        private INI ini;
        private DataGridViewTextBoxColumn GateNameChannelTarget;
        private DataGridViewComboBoxColumn GateValueChannelTarget;
        private RadioButton radioButton3;
        private LabelControl labelControl1;
        private EditRealControl editRealControl1;
        private RadioButton radioButton4;
        private LabelControl labelControl2;
        private CheckBoxControl checkBoxControl1;
        private CheckBoxControl checkBoxControl2;
        private EditStringControl editStringControl1;
        private EditStringControl editStringControl2;
        private EditStringControl editStringControl3;
        private Label label1;
        private LabelControl labelControl3;
        private LabelControl labelControl4;
        private LabelControl labelControl5;
        private ComboBoxControl comboBoxControl1;
        private LabelControl labelControl6;
        private CheckedListBox checkedListBox1;
        private CheckedListBox checkedListBox2;
        private ComboBoxControl comboBoxControl2;
        private LabelControl labelControl7;
        #endregion

        #region Constructors
        public UceDepthResponseCurve()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands iGeo to the BaseForm constructor before the designer builds the controls.
        /// </summary>
        public UceDepthResponseCurve(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The instrument data and the polygons are released whatever the value of disposing, and
        /// each null check lets Dispose run even when InitializeForm never created them; only the
        /// designer components depend on disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (instrumentData != null)
            {
                instrumentData.Dispose();
            }

            if (mainBandPly != null)
            {
                mainBandPly.Dispose();
            }

            if (leastExtBandPly != null)
            {
                leastExtBandPly.Dispose();
            }

            if (mostExtBandPly != null)
            {
                mostExtBandPly.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is disposed last, after all objects held by this form.
            base.Dispose(disposing);
        }
        #endregion

        #region Form Initialize
        /// <summary>
        /// Setup runs after base.InitializeForm, so ini and the controls are available here.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            // Each polygon gets its own object; Dispose releases all three.
            mainBandPly     = CPLY.Create();
            leastExtBandPly = CPLY.Create();
            mostExtBandPly  = CPLY.Create();

            // Clears the survey file and response channel settings and sets mean, standard
            // deviation and sensor range settings to the -1e+32 marker, so these settings do not
            // carry values from an earlier run into this dialog.
            CSYS.SetString(ini.GroupName, "_SURVEYFILE", String.Empty);
            CSYS.SetString(ini.GroupName, "_S_RESPONSECHANNEL", String.Empty);
            CSYS.SetReal(ini.GroupName, "_MEAN", -1e+32);
            CSYS.SetReal(ini.GroupName, "_STDEV", -1e+32);
            CSYS.SetReal(ini.GroupName, "_MINSENSORVALUE", -1e+32);
            CSYS.SetReal(ini.GroupName, "_MAXSENSORVALUE", -1e+32);

            // InstrumentList is filled here and must exist before the count check that follows.
            PopulateInstrumentList();

            // With no instrument to choose, CSYS.Abort stops the run with the NoInstrumentFound
            // message.
            if (InstrumentList.Count == 0)
            {
                CSYS.Abort(Messages.NoInstrumentFound);
            }

            // Remove un-required tab pages
            tabControlMain.TabPages.Clear();
            // Only these two tabs stay on the control. bValidateDialog finds tabs by key and skips
            // any that are missing, so the target database and user entry validators do not run
            // after this step.
            tabControlMain.TabPages.Add(this.tabCurveInput);
            tabControlMain.TabPages.Add(this.tabNoiseInput);
        }
        #endregion

        #region Dialog validation
        /// <summary>
        /// Every validator whose tab is present runs, even after an earlier one fails, so the user
        /// sees all problems at once. INI error lines are appended to strINIError and the readable
        /// text is grouped by tab title. The return value is false when any validator fails;
        /// bUseErrorProvider is not read here.
        /// </summary>
        public override Boolean bValidateDialog(ref string strINIError, Boolean bUseErrorProvider)
        {
            bool validated = true;

            // Error marks from an earlier validation are cleared first, so only problems found in
            // this pass stay visible.
            ControlErrorProvider.Clear();

            // validated is always true at this point, so this block always runs.
            if (validated)
            {
                // Example: with group "G", key "GRAPHTYPE" and message "m", the format yields
                // "Invalid value for G.GRAPHTYPE : m" and a newline.
                string errorReportFormat = "Invalid value for " + ini.GroupName + ".{0} : {1}\n";
                string strErrorValidationResults = string.Empty;
                TabPage tp = null;

                string errorString1, errorString2, errorString3, errorString4, errorString5, errorString6, errorString7, errorString8, errorString9, errorString10, errorString11, errorString12;
                // TabPages[key] returns null when no tab has that name, and && then skips the
                // validator; the assignment keeps the tab so its Text can head the message.
                if ((tp = tabControlMain.TabPages["tabCurveInput"]) != null && !Valid_CurveInput(out errorString1, out errorString2, errorReportFormat))
                {
                    strINIError += errorString1;
                    // The Replace indents every line of the tab's errors; for example "a\nb\n"
                    // under tab "T" becomes "\nT:\n\ta\n\tb\n\t".
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString2.Replace("\n", "\n\t");
                    validated = false;
                }

                if ((tp = tabControlMain.TabPages["tabTargetDatabase"]) != null && !Valid_TargetDatabase(out errorString3, out errorString4, errorReportFormat))
                {
                    strINIError += errorString3;
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString4.Replace("\n", "\n\t");
                    validated = false;
                }

                if ((tp = tabControlMain.TabPages["tabNoiseInput"]) != null && !Valid_NoiseInput(out errorString5, out errorString6, errorReportFormat))
                {
                    strINIError += errorString5;
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString6.Replace("\n", "\n\t");
                    validated = false;
                }

                if ((tp = tabControlMain.TabPages["tabUserEntry1"]) != null && !Valid_UserEntry1(out errorString7, out errorString8, errorReportFormat))
                {
                    strINIError += errorString7;
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString8.Replace("\n", "\n\t");
                    validated = false;
                }

                if ((tp = tabControlMain.TabPages["tabUserEntry2"]) != null && !Valid_UserEntry2(out errorString9, out errorString10, errorReportFormat))
                {
                    strINIError += errorString9;
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString10.Replace("\n", "\n\t");
                    validated = false;
                }


                if ((tp = tabControlMain.TabPages["tabUserEntry3"]) != null && !Valid_UserEntry3(out errorString11, out errorString12, errorReportFormat))
                {
                    strINIError += errorString11;
                    strErrorValidationResults += "\n" + tp.Text + ":\n\t" + errorString12.Replace("\n", "\n\t");
                    validated = false;
                }


                // The message box appears only when at least one present tab reported an error.
                if (!String.IsNullOrEmpty(strErrorValidationResults))
                {
                    CSYS.DisplayMessage(this.Text, strErrorValidationResults);
                }
            }

            return validated;
        }

        /// <summary>
        /// Checks the curve input tab. Each check either sets an error on its control and appends
        /// to both output strings, or clears that control's error. Every check runs, so one call
        /// reports all problems on the tab.
        /// </summary>
        private bool Valid_CurveInput(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            bool valid = true;
            errorMessage = String.Empty;
            strINIError = String.Empty;

            if (cmbInstrument.SelectedItem == null)
            {
                string error = "\"" + lblInstrument.Text + "\" is required to select.";
                ControlErrorProvider.SetError(cmbInstrument, error);
                // The instrument and graph type keys are built with errorReportFormat, while other
                // checks use each control's own FormatINIErrorString.
                strINIError += String.Format(errorReportFormat, "INSTRUMENT", error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(cmbInstrument, String.Empty);
            }

            if (cmbGraphType.SelectedItem == null)
            {
                string error = "\"" + lblGraphType.Text + "\" is required to select.";
                ControlErrorProvider.SetError(cmbGraphType, error);
                strINIError += String.Format(errorReportFormat, "GRAPHTYPE", error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(cmbGraphType, String.Empty);
            }

            // The error mark goes on the checked list, but its INI error line is built by the
            // txtMunitionType control; the gate check below does the same with txtGate.
            if (clbMunitionType.CheckedItems.Count == 0)
            {
                string error = "At least one item of \"" + lblMunitionType.Text + "\" should be checked.";
                ControlErrorProvider.SetError(clbMunitionType, error);
                strINIError += txtMunitionType.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(clbMunitionType, String.Empty);
            }

            if (clbGate.CheckedItems.Count == 0)
            {
                string error = "At least one item of \"" + lblGate.Text + "\" should be checked.";
                ControlErrorProvider.SetError(clbGate, error);
                strINIError += txtGate.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(clbGate, String.Empty);
            }

            // Coil height is checked only while its box is enabled; the -1e+32 marker and negative
            // values fail, and zero passes.
            if (txtLowerCoilHeight.Enabled)
            {
                double lowerCoilHeight = txtLowerCoilHeight.dGetValue();
                if (lowerCoilHeight == -1e+32 || lowerCoilHeight < 0.0)
                {
                    string error = "\"" + lblLowerCoilHeight.Text + "\" should be a numerical value greater than or equal to zero.";
                    ControlErrorProvider.SetError(txtLowerCoilHeight, error);
                    strINIError += txtLowerCoilHeight.FormatINIErrorString(error);
                    errorMessage += error + "\n";
                    valid = false;
                }
                else
                {
                    ControlErrorProvider.SetError(txtLowerCoilHeight, String.Empty);
                }
            }

            // An empty map name prefix fails; whitespace alone is not rejected by this check.
            if (String.IsNullOrEmpty(txtMapNamePrefix.strGetValue()))
            {
                string error = "\"" + lblMapNamePrefix.Text + "\" is required.";
                ControlErrorProvider.SetError(txtMapNamePrefix, error);
                strINIError += txtMapNamePrefix.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(txtMapNamePrefix, String.Empty);
            }

            return valid;
        }

        /// <summary>
        /// Checks the target database tab: file path, group, ID and depth channels, coil height, a
        /// response channel for each visible gate row, and the permissible deviation.
        /// </summary>
        private bool Valid_TargetDatabase(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            bool valid = true;
            errorMessage = string.Empty;
            strINIError = string.Empty;

            string fileName = string.Empty;
            // When the control holds no path, the stored TARGETGDB parameter is used and written
            // back into the control, so a saved path counts as filled in.
            fedTargetDatabase.GetFilePath(ref fileName);
            if (String.IsNullOrEmpty(fileName))
            {
                fileName = fedTargetDatabase.GetParam(ini.GroupName, "TARGETGDB");
                if (!String.IsNullOrEmpty(fileName))
                {
                    fedTargetDatabase.SetFilePath(fileName);
                }
            }
            if (string.IsNullOrEmpty(fileName))
            {
                string error = "\"" + lblTargetDatabase.Text + "\" is required.";
                ControlErrorProvider.SetError(fedTargetDatabase, error);
                strINIError += fedTargetDatabase.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(fedTargetDatabase, string.Empty);
            }

            if (cmbGroup.SelectedItem == null)
            {
                string error = "\"" + lblGroup.Text + "\" is required to select.";
                ControlErrorProvider.SetError(cmbGroup, error);
                strINIError += cmbGroup.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(cmbGroup, string.Empty);
            }

            if (cmbIDChannel.SelectedItem == null)
            {
                string error = "\"" + lblIDChannel.Text + "\" is required to select.";
                ControlErrorProvider.SetError(cmbIDChannel, error);
                strINIError += cmbIDChannel.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(cmbIDChannel, string.Empty);
            }

            if (cmbDepthChannel.SelectedItem == null)
            {
                string error = "\"" + lblDepthChannel.Text + "\" is required to select.";
                ControlErrorProvider.SetError(cmbDepthChannel, error);
                strINIError += cmbDepthChannel.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(cmbDepthChannel, string.Empty);
            }

            if (txtLowerCoilHeightT.Enabled)
            {
                double lowerCoilHeight = txtLowerCoilHeightT.dGetValue();
                if (lowerCoilHeight == -1e+32 || lowerCoilHeight < 0.0)
                {
                    string error = "\"" + lblLowerCoilHeightT.Text + "\" should be a numerical value greater than or equal to zero.";
                    ControlErrorProvider.SetError(txtLowerCoilHeightT, error);
                    strINIError += txtLowerCoilHeightT.FormatINIErrorString(error);
                    errorMessage += error + "\n";
                    valid = false;
                }
                else
                {
                    ControlErrorProvider.SetError(txtLowerCoilHeightT, String.Empty);
                }
            }

            string responseChannelErrorMessage = string.Empty;
            // Hidden rows are skipped. A row fails only when both the committed cell Value and the
            // EditedFormattedValue are empty; the second check picks up a choice still being
            // edited that has not been committed to Value yet.
            foreach (DataGridViewRow row in dgvGateT.Rows)
            {
                if (row.Visible)
                {
                    if ((row.Cells[1].Value == null) || String.IsNullOrEmpty(row.Cells[1].Value.ToString()))
                    {
                        if (String.IsNullOrEmpty(row.Cells[1].EditedFormattedValue.ToString()))
                        {
                            // Cell 0 holds the gate name used to name the row in the message, and
                            // its Value must not be null for this line to work.
                            responseChannelErrorMessage += "\t\"" + row.Cells[0].Value.ToString() + "\" is required to select.\n";
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(responseChannelErrorMessage))
            {
                // All failing rows go into one message headed by the grid label, and that message
                // is reported under the T_RESPONSECHANNEL key.
                responseChannelErrorMessage = "In \"" + lblGateT.Text + "\",\n" + responseChannelErrorMessage;
                ControlErrorProvider.SetError(dgvGateT, responseChannelErrorMessage);
                strINIError += String.Format(errorReportFormat, "T_RESPONSECHANNEL", responseChannelErrorMessage);
                errorMessage += responseChannelErrorMessage + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(dgvGateT, String.Empty);
            }

            // The range is 0 to 100 inclusive; 100 passes and 100.5 fails. The -1e+32 marker is
            // below zero, so an empty entry fails too.
            double permissibleDev = txtPermissibleDev.dGetValue();
            if (permissibleDev < 0.0 || permissibleDev > 100.0)
            {
                string error = "Value " + permissibleDev.ToString() + " for \"" + lblPermissibleDev.Text + "\" is out of range from 0 to 100";
                ControlErrorProvider.SetError(txtPermissibleDev, error);
                strINIError += txtPermissibleDev.FormatINIErrorString(error);
                errorMessage += error + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(txtPermissibleDev, String.Empty);
            }

            return valid;
        }

        /// <summary>
        /// Checks noise statistics and multipliers only when the multiplier text has content.
        /// Commas and spaces at both ends are trimmed first, so ", ," counts as empty and passes.
        /// </summary>
        private bool Valid_NoiseInput(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            bool valid = true;
            errorMessage = String.Empty;
            strINIError = string.Empty;

            string multiply = txtMultiplier.strGetValue().Trim(',', ' ');
            if (!String.IsNullOrEmpty(multiply))
            {
                string error;
                double multiplier;

                for (int i = 0; i < noiseInfoList.Count; ++i)
                {
                    // A mean equal to the -1e+32 marker is reported under the NOISEMULTIPLIER key,
                    // with the entry's key named in the message.
                    if (noiseInfoList.Values[i].Mean == -1e+32)
                    {
                        error = String.Format("\"Mean\" should be a numerical value for  \"{0}\".", noiseInfoList.Keys[i]);
                        ControlErrorProvider.SetError(txtMean, error);
                        strINIError += String.Format(errorReportFormat, "NOISEMULTIPLIER", error);
                        errorMessage += error + "\n";
                        valid = false;
                    }

                    // A standard deviation fails when it is the marker or negative; zero is
                    // accepted.
                    if ((noiseInfoList.Values[i].StDev == -1e+32) || noiseInfoList.Values[i].StDev < 0.0)
                    {
                        error = String.Format("Standard deviation should be a numerical value greater than or equal to zero for \"{0}\".", noiseInfoList.Keys[i]);
                        ControlErrorProvider.SetError(txtStDev, error);
                        strINIError += String.Format(errorReportFormat, "NOISEMULTIPLIER", error);
                        errorMessage += error + "\n";
                        valid = false;
                    }

                    // The loop stops at the first entry with bad statistics, so at most one entry
                    // is reported for each call.
                    if (!valid)
                    {
                        break;
                    }
                }

                // Multipliers are comma separated; for example "1.5,2" gives "1.5" and "2". Zero
                // is accepted. The loop stops at the first bad value, so only that one is named.
                string[] multiplyValue = multiply.Split(',');
                foreach (string s in multiplyValue)
                {
                    multiplier = CSTR.rScanR(s);
                    if ((multiplier == -1e+32) || multiplier < 0.0)
                    {
                        error = String.Format("The multiplier \"{0}\" is not valid.", s);
                        ControlErrorProvider.SetError(txtMultiplier, error);
                        strINIError += String.Format(errorReportFormat, "NOISEMULTIPLIER", error);
                        errorMessage += error + "\n";
                        valid = false;
                        break;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Checks one depth value and a numeric depth for each visible row of the gate grid; both
        /// checks run and can fail together.
        /// </summary>
        private bool Valid_UserEntry1(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            bool valid = true;
            strINIError = String.Empty;
            errorMessage = String.Empty;
            string userEntry1ErrorMessage = String.Empty;

            // The -1e+32 marker and negative depths fail; zero passes.
            if ((txtDepthValue.dGetValue() == -1e+32) || (txtDepthValue.dGetValue() < 0.0))
            {
                userEntry1ErrorMessage = "\"" + lblDepthValue.Text + "\" should be a numerical value greater than or equal to zero.";
                ControlErrorProvider.SetError(txtDepthValue, userEntry1ErrorMessage);
                strINIError += txtDepthValue.FormatINIErrorString(userEntry1ErrorMessage);
                errorMessage += userEntry1ErrorMessage + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(txtDepthValue, String.Empty);
            }

            // The message variable is reset so it can gather the grid errors separately from the
            // depth value error.
            userEntry1ErrorMessage = String.Empty;
            object depth;
            foreach (DataGridViewRow row in dgvGateST.Rows)
            {
                if (row.Visible)
                {
                    // EditedFormattedValue is read so a value still being edited in the cell is
                    // checked. A null value or text that scans to the -1e+32 marker counts as not
                    // numerical.
                    depth = row.Cells[1].EditedFormattedValue;
                    if ((depth == null) || (CSTR.rScanR(depth.ToString()) == -1e+32))
                    {
                        userEntry1ErrorMessage += "\t\"" + row.Cells[0].Value.ToString() + "\" should be a numerical value.\n";
                    }
                }
            }

            if (!String.IsNullOrEmpty(userEntry1ErrorMessage))
            {
                userEntry1ErrorMessage = "In \"" + lblGateST.Text + "\",\n" + userEntry1ErrorMessage;
                ControlErrorProvider.SetError(dgvGateST, userEntry1ErrorMessage);
                // Grid errors are reported under the UE1_RESPONSECHANNEL key.
                strINIError += String.Format(errorReportFormat, userEntry1ResponseChannelGXParameter, userEntry1ErrorMessage);
                errorMessage += userEntry1ErrorMessage + "\n";
                valid = false;
            }
            else
            {
                ControlErrorProvider.SetError(dgvGateST, String.Empty);
            }

            return valid;
        }

        /// <summary>
        /// Fails when any entry has a min or max equal to the -1e+32 marker or a min above its max;
        /// for example min 5 and max 3 fail, while min 3 and max 3 pass.
        /// </summary>
        private bool Valid_UserEntry2(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            bool valid = true;
            strINIError = String.Empty;
            errorMessage = String.Empty;

            // The loop stops at the first bad entry because a single general message covers all of
            // them.
            for (int i = 0; i < sensorRangeInfoList.Count; ++i)
            {
                if ((sensorRangeInfoList.Values[i].MinSensorValue == -1e+32) || (sensorRangeInfoList.Values[i].MaxSensorValue == -1e+32) || (sensorRangeInfoList.Values[i].MinSensorValue > sensorRangeInfoList.Values[i].MaxSensorValue))
                {
                    valid = false;
                    break;
                }
            }

            // This validator puts the error mark on the gate list and fills only errorMessage;
            // strINIError stays empty.
            if (!valid)
            {
                string error = "All gates should have numerical min and max response values, where min <= max.";
                ControlErrorProvider.SetError(lsbGateSV, error);
                errorMessage += error + "\n";
            }
            else
            {
                ControlErrorProvider.SetError(lsbGateSV, String.Empty);
            }
            return valid;
        }
        #endregion
    }
}
