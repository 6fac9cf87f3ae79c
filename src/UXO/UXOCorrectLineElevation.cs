/*
 * Corrects the two magnetometer sensor channels of the current database to a constant observation
 * altitude by running the drape1d GX once per sensor. Run calls InitializeForm, which takes the
 * open database and stores it in m_edb and m_strDBName, fills the combo boxes and loads saved
 * settings from the INI group. It then shows the dialog when interactive, and Execute does the
 * work once the result is OK. Execute builds a temporary topography channel (negated depth) and a
 * temporary barometric channel (altitude plus topography) on every selected line and feeds both to
 * drape1d. It then deletes the temporaries and publishes the output channel names to other UXO
 * parameter groups.
 */
using Ixritra.GX.Controls;
using Ixritra.GX.CS.Geo;
using Ixritra.GX.CS.SELLANO;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

namespace Ixritra.GX.CS.UXO
{
    /// <summary>
    /// Correct line elevation
    /// </summary>
    public class UxoCorrectLineElevation : BaseForm
    {
        #region Private Member Attributes
        /// <summary>
        /// Set once in InitializeForm. Both temporary-channel builders lock it to get a CDB and
        /// unlock it in their finally blocks.
        /// </summary>
        private CEDB m_edb;
        /// <summary>
        /// Filled from m_edb in InitializeForm. Every later GdbUtils, CEDB.Load and CEDB.UnLoad
        /// call uses it, so InitializeForm must run before validation or Execute.
        /// </summary>
        private string m_strDBName = string.Empty;
        private System.ComponentModel.IContainer components;
        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private GroupBox m_grpLeftMagSensor;
        private GroupBox m_grpRightMagSensor;
        /// <summary>
        /// Binds the dialog controls to the UXO_CORRECT_LINE_ELEVATION parameter group.
        /// InitializeForm copies stored values into the controls, and the OK handler writes the
        /// controls back.
        /// </summary>
        private INI ini;
        private LabelControl m_lblChannelToCorrectLeft;
        private LabelControl m_lblOutputChannelNameLeft;
        private ComboBoxControl m_cmbChannelToCorrectLeft;
        private LabelControl m_lblOutputChannelNameRight;
        private ComboBoxControl m_cmbChannelToCorrectRight;
        private LabelControl m_lblChannelToCorrectRight;
        private GroupBox m_grpFFTSamplingParameters;
        private EditRealControl m_editDistanceIncrement;
        private ComboBoxControl m_cmbInterpolationMethod;
        private LabelControl m_lblInterpolationMethod;
        private LabelControl m_lblDistanceIncrement;
        private EditRealControl m_editLowPassWavelength;
        private LabelControl m_lblLowPassWavelength;
        private LabelControl m_lblNumberOfContinuationLevels;
        private EditRealControl m_editNewObservationAltitude;
        private EditIntControl m_editNumberOfContinuationLevels;
        private LabelControl m_lblM2;
        private LabelControl m_lblNewObservationAltitude;
        private ComboBoxControl m_cmbAltitudeChannel;
        private LabelControl m_lblAltitudeChannel;
        private ComboBoxControl m_cmbOutputChannelNameLeft;
        private ComboBoxControl m_cmbOutputChannelNameRight;
        private LabelControl m_lblM;
        private LabelControl m_lblM4;
        private ComboBoxControl m_cmbDepthChannel;
        private LabelControl m_lblDepthChannel;
        #endregion
        /// <summary>
        /// StringValue Attribute
        /// </summary>
        public class StringValueAttribute : System.Attribute
        {
            #region Private Member Attributes
            /// <summary>
            /// Text attached to an enum member, read back through GetStringValue to build the
            /// interpolation method list.
            /// </summary>
            private string _value;
            #endregion

            #region Constructors
            /// <summary>
            /// Creates a new <see cref="StringValueAttribute"/> instance.
            /// </summary>
            /// <param name="value">Value.</param>
            public StringValueAttribute(string value)
            {
                _value = value;
            }

            #endregion

            #region Properties
            /// <summary>
            /// Gets a string value for a particular enum.
            /// </summary>
            /// <value>The value.</value>
            public string Value
            {
                get { return _value; }
            }

            #endregion

        }
        /// <summary>
        /// Interpolation methods
        /// </summary>
        enum InterpolationMethods : int
        {
            /// <summary>
            /// These attribute texts, not the member names, are what the interpolation combo shows
            /// and what Execute passes on as the FFTSAMP METHOD string. The INI default "Linear"
            /// matches the Linear entry.
            /// </summary>
            [UxoCorrectLineElevation.StringValueAttribute("Minimum Curvature")]
            MinimumCurvature = 0,
            [UxoCorrectLineElevation.StringValueAttribute("Linear")]
            Linear = 1,
            [UxoCorrectLineElevation.StringValueAttribute("Akima")]
            Akima = 2

        }
        /// <summary>
        /// Gets a calculated string value based in an <see cref="StringValueAttribute"/> instance stored in a <see cref="Enum"/> instance
        /// </summary>
        /// <param name="value"><see cref="Enum"/> instance.</param>
        /// <returns>A <see cref="string"/> instance with the string value embedded in the <see cref="Enum"/> item.</returns>
        public static string GetStringValue(Enum value)
        {
            // Get the type
            string output = null;
            // Works by reflection: value.ToString() gives the member name, and GetField finds the
            // enum field declared with that name. For example, InterpolationMethods.Akima gives
            // the field "Akima", whose attribute text is "Akima". The value must be a named member
            // for a field to be found.
            Type type = value.GetType();

            // Get fieldinfo for this type 
            FieldInfo fi = type.GetField(value.ToString());


            // Get the stringvalue attributes
            StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];

            // Return the first if there was a match.
            if (attrs.Length > 0)
            {
                // Only the first StringValueAttribute is used if several are present.
                output = attrs[0].Value;
            }
            // Stays null when the member carries no StringValueAttribute.
            return output;

        }
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UxoCorrectLineElevation"/> class
        /// </summary>
        public UxoCorrectLineElevation()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Do any translations to allow the control to function in another language
            TranslateControls();
        }

         /// <summary>
        /// Initializes a new instance of the <see cref="UxoCorrectLineElevation"/> class
        /// </summary>
        /// <param name="iGeo">
        /// IXRITRA execution flag value. 0 = non-interactive, 1 = interactive, -1 = leave unchanged.
        /// </param>
        public UxoCorrectLineElevation(int iGeo): base(iGeo)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Do any translations to allow the control to function in another language
            TranslateControls();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the INI component created in InitializeComponent, so disposing it
            // releases that as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the form
        /// </summary>
        protected override void InitializeForm()
        {
            // The base initialization runs before the database is read.
            base.InitializeForm();

            try
            {
                // Takes the database currently open in the host. If that lookup throws, the GX is
                // cancelled through CSYS.
                m_edb = CEDB.Current();
            }
            catch (Exception)
            {
                CSYS.Cancel();
            }

            // The name fetched here is what all later database and channel-existence checks work
            // with.
            m_edb.IGetName(ref m_strDBName);

            // The channel lists are filled before the INI values are pushed into the controls, so
            // the stored names are applied to populated lists.
            FillComboBoxes();

            ini.SyncCurrentControlsToMatchDiskUseDefaultIfValueIsDummy();
        }

        /// <summary>
        /// Validates all dialog controls before OK is executed
        /// </summary>
        /// <param name="strINIError">Error message for displaying errors found in the GUI when the user clicks the
        /// OK in the GUI. This error message will be placed in the INI file.</param>
        /// <param name="bUseErrorProvider">true if calling ControlErrorProvider.SetError() is desired.</param>
        /// <returns>True if form passes validation</returns>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            // Local checks run only if the base validation passed. Each failing check clears
            // bRetVal but the rest still run, so several errors can be reported together.
            bool bRetVal = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bRetVal = false;

            if (bRetVal)
            {
                string strError = string.Empty;

                // Check Left 
                string channelToCorrect = m_cmbChannelToCorrectLeft.strGetName();
                string newChannel = m_cmbOutputChannelNameLeft.strGetName();
                // The comparison ignores case, so "MAG_L" and "mag_l" count as the same name and
                // the output name is rejected.
                if (string.Compare(channelToCorrect, newChannel, true) == 0)
                {
                    // Channel names should be different
                    bRetVal = false;
                    strError = "Pick a name different from the channel to correct.";
                    ControlErrorProvider.SetError(m_cmbOutputChannelNameLeft, strError);
                    strINIError += m_cmbOutputChannelNameLeft.FormatINIErrorString(strError);
                }

                // Check Right
                string channelToCorrectRight = m_cmbChannelToCorrectRight.strGetName();
                string newChannelRight = m_cmbOutputChannelNameRight.strGetName();
                if (string.Compare(channelToCorrectRight, newChannelRight, true) == 0)
                {
                    // Channel names should be different
                    bRetVal = false;
                    strError = "Pick a name different from the channel to correct.";
                    ControlErrorProvider.SetError(m_cmbOutputChannelNameRight, strError);
                    strINIError += m_cmbOutputChannelNameRight.FormatINIErrorString(strError);
                }

                // The overwrite question is asked only in interactive mode. In non-interactive
                // runs, existing output channels go on to drape1d without a prompt.
                if (CSYS.iInteractive() == 1)
                {
                    // One existing output channel is enough to trigger the prompt. If the user
                    // answers No, each output that exists gets its own error.
                    if (GdbUtils.Instance.ChanExists(m_strDBName, newChannel) ||
                        GdbUtils.Instance.ChanExists(m_strDBName, newChannelRight))
                    {
                        if (MessageBox.Show("One or both output channels exist. Overwrite?", this.Text, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                        {
                            bRetVal = false;

                            if (GdbUtils.Instance.ChanExists(m_strDBName, newChannel))
                            {
                                strError = "Pick a new name.";
                                ControlErrorProvider.SetError(m_cmbOutputChannelNameLeft, strError);
                                // In this branch the INI error text is appended only when
                                // bUseErrorProvider is true.
                                if (bUseErrorProvider)
                                    strINIError += m_cmbOutputChannelNameLeft.FormatINIErrorString(strError);
                            }

                            if (GdbUtils.Instance.ChanExists(m_strDBName, newChannelRight))
                            {
                                strError = "Pick a new name.";
                                ControlErrorProvider.SetError(m_cmbOutputChannelNameRight, strError);
                                if (bUseErrorProvider)
                                    strINIError += m_cmbOutputChannelNameRight.FormatINIErrorString(strError);
                            }
                        }
                    }
                }
            }
            // True only when base validation, both name clash checks and the overwrite check all
            // passed.
            return bRetVal;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Run the application.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {

            // Starts as OK so that a non-interactive run, which never shows the dialog, goes
            // straight on to Execute.
            DialogResult result = DialogResult.OK;

            try
            {
                // Initialize the form...
                InitializeForm();

                // The dialog appears for any interactive value other than 0. The OK button handler
                // then validates the inputs and saves them.
                if (CSYS.iInteractive() != 0)
                {
                    // ...show the GUI and wait for OK
                    result = this.ShowDialog();
                }
            }
            catch (System.ApplicationException exception)
            {
                // Abort GX...
                if (exception.Message.Length > 0)
                    CSYS.Abort(exception.Message);
                else
                    result = DialogResult.Cancel;
            }
            catch (Exception exception)
            {
                // Abort GX...
                CSYS.Abort(CreateGXFailureMessage(exception.Message));
            }

            // A Cancel from the dialog, or an empty-message ApplicationException during
            // initialization, skips Execute entirely.
            if (result == DialogResult.OK)
            {
                // ... run the business part...
                try
                {
                    Execute();
                }
                catch (Exception exception)
                {
                    // Exceptions with an empty message end the run without an abort message.
                    if (exception.Message.Length > 0)
                        CSYS.Abort(exception.Message);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads every parameter from the controls, builds the two temporary channels, runs drape1d
        /// for the left and then the right sensor, and restores the DRAPE1D settings. The finally
        /// block deletes the temporary channels on success and on failure alike.
        /// </summary>
        private void Execute()
        {
            string strError = string.Empty;

            // Without the dialog no OK click has validated the inputs, so validation runs here and
            // aborts with the collected error text.
            if (CSYS.iInteractive() == 0)
            {
                // ...if non-interactive, bValidateDialog if it is valid...
                if (!bValidateDialog(ref strError, false))
                    CSYS.Abort(strError);
            }
            // Get values from controls...
            string strChannelToCorrect = m_cmbChannelToCorrectLeft.strGetValue();
            string strOutputChannelName = m_cmbOutputChannelNameLeft.strGetValue();
            string strChannelToCorrectRight = m_cmbChannelToCorrectRight.strGetValue();
            string strOutputChannelNameRight = m_cmbOutputChannelNameRight.strGetValue();

            string strAtitudeChannel = m_cmbAltitudeChannel.strGetValue();
            string strDepthChannel = m_cmbDepthChannel.strGetValue();
            double dNewObservationAltitude = m_editNewObservationAltitude.dGetValue();
            int iNumberOfContinuationLevels = m_editNumberOfContinuationLevels.iGetValue();
            double dLowPassWavelength = m_editLowPassWavelength.dGetValue();

            double dDistanceIncrement = m_editDistanceIncrement.dGetValue();
            string strInterpolationMethod = m_cmbInterpolationMethod.strGetValue();

            // Both start empty, so the finally block works with whatever names were actually
            // assigned before any failure.
            string strTopographyChannel = string.Empty;
            string strBarometricChannel = string.Empty;
            try
            {

                // Progress is started here and turned off after both drape1d runs.
                CSYS.Progress(1);
                CSYS.ProgName("Creating temporary channels...", 1);
                // Create a temporary topography channel.
                strTopographyChannel = CreateAndFillTempTopographyChannel(strDepthChannel);

                // Create another temporary barometric channel
                strBarometricChannel = CreateAndFillTempBarometricChannel(strAtitudeChannel, strTopographyChannel);


                // Save parameters for DRAPE1D
                string strSaveParm = "_old_drape1d_params.txt";
                // The current DRAPE1D settings are saved to a file before this GX overwrites them.
                // LoadParm restores them from the same file after both runs, and the file is then
                // deleted.
                CSYS.SaveParm(strSaveParm, 0, "DRAPE1D");

                // Left Mag Sensor
                CSYS.ProgName("Processing left mag sensor...",1);

                // ELEV takes the barometric channel and TOPO the topography channel built above.
                // Building the barometric channel needs the topography channel name, which fixes
                // the order of the two creation calls.
                CSYS.SetString("DRAPE1D", "IN", strChannelToCorrect);
                CSYS.SetString("DRAPE1D", "ELEV", strBarometricChannel);
                CSYS.SetString("DRAPE1D", "TOPO", strTopographyChannel);
                CSYS.SetString("DRAPE1D", "OUT", strOutputChannelName);



                // The same height, level count and factor apply to both sensors. FFTSAMP receives
                // the sampling increment and the interpolation method text from the combo.
                CSYS.SetReal("DRAPE1D", "HEIGHT", dNewObservationAltitude);
                CSYS.SetInt("DRAPE1D", "NLEV", iNumberOfContinuationLevels);
                CSYS.SetReal("DRAPE1D", "FACTOR", dLowPassWavelength);

                CSYS.SetReal("FFTSAMP", "SAMPINCR", dDistanceIncrement);
                CSYS.SetString("FFTSAMP", "METHOD", strInterpolationMethod);

                
                // Records whether the session was interactive and not recording a script. The
                // session is then switched to non-interactive so drape1d runs without its own
                // dialog, and interactive mode is turned back on later only when this flag is
                // true.
                bool bScriptRecord = (CSYS.iInteractive() == 1 && CSYS.iScriptRecord() == 0);
                CSYS.SetInteractive(0);
                

                // A nonzero return stops processing with an exception. The right sensor is then
                // not processed, and the finally block still removes the temporary channels.
                if (CSYS.iRunGX("drape1d") != 0)
                    throw new Exception("Failed to run drape1D GX for left mag sensor.");

                // The database is unloaded and loaded again between the two drape1d runs.
                CEDB.UnLoad(m_strDBName);
                CEDB.Load(m_strDBName);

                CSYS.ProgUpdate(50);

                // Right Mag Sensor
                CSYS.ProgName("Processing right mag sensor...",0);

                // Only IN and OUT change for the right sensor. The temporary channels and all
                // numeric and FFTSAMP settings are set again with the same values.
                CSYS.SetString("DRAPE1D", "IN", strChannelToCorrectRight);
                CSYS.SetString("DRAPE1D", "ELEV", strBarometricChannel);
                CSYS.SetString("DRAPE1D", "TOPO", strTopographyChannel);
                CSYS.SetString("DRAPE1D", "OUT", strOutputChannelNameRight);

                CSYS.SetReal("DRAPE1D", "HEIGHT", dNewObservationAltitude);
                CSYS.SetInt("DRAPE1D", "NLEV", iNumberOfContinuationLevels);
                CSYS.SetReal("DRAPE1D", "FACTOR", dLowPassWavelength);

                CSYS.SetReal("FFTSAMP", "SAMPINCR", dDistanceIncrement);
                CSYS.SetString("FFTSAMP", "METHOD", strInterpolationMethod);
                if (CSYS.iRunGX("drape1d") != 0)
                    throw new Exception("Failed to run drape1D GX for right mag sensor.");

                // The database is unloaded after the second run and loaded again below, once the
                // parameters are restored.
                CEDB.UnLoad(m_strDBName);
                CSYS.ProgUpdate(100);

                // Set parameters back 
                CSYS.LoadParm(strSaveParm, "DRAPE1D");

                // Delete created parameter file
                if (System.IO.File.Exists(strSaveParm))
                    System.IO.File.Delete(strSaveParm);
                if (bScriptRecord)
                    CSYS.SetInteractive(1);


                // Progress is turned off and the database is loaded again, this time with the two
                // new output channels.
                CSYS.Progress(0);
                CEDB edbInternal = CEDB.Load(m_strDBName);
                edbInternal.LoadChan(strOutputChannelName);
                edbInternal.LoadChan(strOutputChannelNameRight);

                // The output names are published to other UXO parameter groups. INPUT_CHANNELS
                // joins them with a comma, for example "MAGL_C,MAGR_C".
                CSYS.SetString("UXO_LEVEL_MAG_SENSORS", "LEFT_SENSOR", strOutputChannelName);
                CSYS.SetString("UXO_LEVEL_MAG_SENSORS", "RIGHT_SENSOR", strOutputChannelNameRight);
                CSYS.SetString("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS", string.Format("{0},{1}", strOutputChannelName, strOutputChannelNameRight));
                CSYS.SetString("UXQUASIANALYTIC", "LEFTMAGCHANNEL", strOutputChannelName);
                CSYS.SetString("UXQUASIANALYTIC", "RIGHTMAGCHANNEL", strOutputChannelNameRight);
            }
            finally
            {
                // Delete the temp channels
                GdbUtils.Instance.DeleteChan(m_strDBName, strTopographyChannel);
                GdbUtils.Instance.DeleteChan(m_strDBName, strBarometricChannel);
            }
        }

        #region Events

        /// <summary>
        /// The OK button's DialogResult closes the dialog by default. Setting DialogResult to None
        /// on a validation failure or an exception keeps it open, and the INI is written only after
        /// validation passes.
        /// </summary>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                ini.SyncDiskToMatchCurrentControls();
            }

            catch (Exception exception)
            {
                if (exception.Message.Length > 0)
                {
                    MessageBox.Show(exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Clears the GX error state after showing the message so the user can correct the
                // inputs and press OK again.
                CSYS.iClearErrAP();

                this.DialogResult = DialogResult.None;
            }
        }
        #endregion

        #region "Helper Routines"
        /// <summary>
        /// All six channel combos get the same list: the numeric, non-array channels of the current
        /// database. The interpolation combo is filled from the enum.
        /// </summary>
        private void FillComboBoxes()
        {
            try
            {
                uceutils.FillListControl(m_cmbChannelToCorrectLeft, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
                uceutils.FillListControl(m_cmbOutputChannelNameLeft, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
                uceutils.FillListControl(m_cmbChannelToCorrectRight, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
                uceutils.FillListControl(m_cmbOutputChannelNameRight, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);

                uceutils.FillListControl(m_cmbAltitudeChannel, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
                uceutils.FillListControl(m_cmbDepthChannel, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
                FillInterpolationMethodComboBox();
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds the attribute texts in the enum's declared order, which gives Minimum Curvature,
        /// Linear, Akima.
        /// </summary>
        private void FillInterpolationMethodComboBox()
        {
            Array InterpolationMethodValues = Enum.GetValues(typeof(InterpolationMethods));
            for (int i = 0; i < InterpolationMethodValues.Length; ++i)
            {
                InterpolationMethods oInterpolationMethodValue = (InterpolationMethods)InterpolationMethodValues.GetValue(i);
                m_cmbInterpolationMethod.AddItem(GetStringValue(oInterpolationMethodValue));
            }

        }

        /// <summary>
        /// For each selected line, reads the depth channel, multiplies every sample by -1 and
        /// stores the result in a new temporary channel. For example, a depth of 12.5 becomes
        /// -12.5. Returns the name the channel was created under, which can have extra leading
        /// underscores.
        /// </summary>
        private string CreateAndFillTempTopographyChannel(string strDepthChannel)
        {
            string strTempChannel = string.Empty;
            int hChannelTemp = -1;
            int hChanDepth = -1;
            CDB edbInternal = null;
            CVV vvDepth = null;
            CLST lstSelectedLines = null;
            try
            {

                // A database is required before any channel work starts.
                if (m_edb == null)
                    throw new Exception("A database must be defined before before creating the temporary channels. Please, open a database before running the GX.");

                // The CDB comes from locking m_edb. The finally block unlocks m_edb and disposes
                // this object on every exit path.
                edbInternal = m_edb.Lock();

                strTempChannel = "_TEMP_TOPO";
                // The name is passed by ref because CreateTemporaryChannel can prefix it to avoid
                // an existing channel.
                hChannelTemp = CreateTemporaryChannel(edbInternal, ref strTempChannel);

                lstSelectedLines = CLST.Create(4096);
                edbInternal.SelectedLineLST(lstSelectedLines);

                hChanDepth = edbInternal.FindChan(strDepthChannel);
                if (hChanDepth == -1)
                    throw new Exception("The depth channel could not be retrieved or it does not exist.");

                // The temporary and depth channels stay locked for the whole line loop. Each line
                // is locked and unlocked inside the loop.
                edbInternal.LockSymb(hChannelTemp, 1, 0);
                edbInternal.LockSymb(hChanDepth, 0, 0);

                for (int i = 0; i < lstSelectedLines.iSize(); i++)
                {
                    string strName = string.Empty;
                    int hChanSrc = -1;
                    lstSelectedLines.GtSymbItem(i, ref strName, ref hChanSrc);
                    edbInternal.LockSymb(hChanSrc, 1, 0);

                    // The sample count comes from the depth channel on this line. The previous
                    // line's VV is disposed and a new one sized to this line is created.
                    int iChannelLength = edbInternal.iGetLength(hChanSrc, hChanDepth);
                    if (vvDepth != null)
                        vvDepth.Dispose();
                    vvDepth = CVV.Create(1, iChannelLength);

                    edbInternal.GetChanVV(hChanSrc, hChanDepth, vvDepth);

                    // Negates each sample in place, turning depth values into topography for the
                    // ELEV/TOPO pair that drape1d receives.
                    for (int j = 0; j < iChannelLength; j++)
                        vvDepth.SetReal(j, vvDepth.rGetReal(j) * -1);

                    edbInternal.PutChanVV(hChanSrc, hChannelTemp, vvDepth);

                    edbInternal.UnLockSymb(hChanSrc);
                }

                // All symbols are unlocked after the loop finishes.
                edbInternal.UnLockAllSymb();
            }
            catch (Exception exc)
            {
                // On failure, the partly filled temporary channel is unlocked and deleted before
                // the exception is rethrown. The finally block still runs afterwards.
                if (edbInternal != null && hChannelTemp != -1) { edbInternal.UnLockAllSymb(); GdbUtils.Instance.DeleteChan(m_strDBName, strTempChannel); };
                throw exc;
            }
            finally
            {
                // Runs after success or after the catch: it unlocks all symbols, releases m_edb
                // and disposes the CDB, VV and line list.
                if (edbInternal != null)
                {
                    edbInternal.UnLockAllSymb();
                    m_edb.UnLock();
                    edbInternal.Dispose();
                }

                if (vvDepth != null)
                    vvDepth.Dispose();

                if (lstSelectedLines != null)
                    lstSelectedLines.Dispose();
            }

            return strTempChannel;

        }

        /// <summary>
        /// Builds a per-sample sum of altitude and topography on every selected line. For example,
        /// an altitude of 30 and a depth of 12 give a topography of -12 and a barometric value of
        /// 18. The name of the new channel is returned.
        /// </summary>
        private string CreateAndFillTempBarometricChannel(string strAltitudeChannel, string strTopographyChannel)
        {
            string strTempChannel = string.Empty;
            int hChannelTemp = -1;
            int hChanAltitude = -1;
            int hChanTopography = -1;
            CDB edbInternal = null;
            CVV vvAltitude = null;
            CVV vvTopography = null;
            CLST lstSelectedLines = null;
            try
            {

                if (m_edb == null)
                    throw new Exception("A database must be defined before before creating the temporary channels. Please, open a database before running the GX.");

                edbInternal = m_edb.Lock();

                strTempChannel = "_TEMP_BAROMETRIC";
                hChannelTemp = CreateTemporaryChannel(edbInternal, ref strTempChannel);

                lstSelectedLines = CLST.Create(4096);
                edbInternal.SelectedLineLST(lstSelectedLines);

                hChanAltitude = edbInternal.FindChan(strAltitudeChannel);
                hChanTopography = edbInternal.FindChan(strTopographyChannel);

                // A missing altitude channel or a missing topography channel both stop the build
                // before anything is locked.
                if (hChanAltitude == -1 || hChanTopography == -1)
                    throw new Exception("Either the altitude channel does not exist or the temporary topography channel was not created properly.");

                edbInternal.LockSymb(hChannelTemp, 1, 0);
                edbInternal.LockSymb(hChanAltitude, 0, 0);
                edbInternal.LockSymb(hChanTopography, 0, 0);

                for (int i = 0; i < lstSelectedLines.iSize(); i++)
                {
                    string strName = string.Empty;
                    int hChanSrc = -1;
                    lstSelectedLines.GtSymbItem(i, ref strName, ref hChanSrc);
                    edbInternal.LockSymb(hChanSrc, 1, 0);

                    // Both VVs are sized from the altitude channel's length on this line. Buffers
                    // from the previous line are disposed first.
                    int iChannelLength = edbInternal.iGetLength(hChanSrc, hChanAltitude);
                    if (vvAltitude != null)
                        vvAltitude.Dispose();
                    if (vvTopography != null)
                        vvTopography.Dispose();

                    vvAltitude = CVV.Create(1, iChannelLength);
                    vvTopography = CVV.Create(1, iChannelLength);

                    edbInternal.GetChanVV(hChanSrc, hChanAltitude, vvAltitude);
                    edbInternal.GetChanVV(hChanSrc, hChanTopography, vvTopography);
                    // The sum is written back into vvAltitude, which is the buffer stored in the
                    // temporary channel below.
                    vvAltitude.Add(vvTopography, vvAltitude);

                    edbInternal.PutChanVV(hChanSrc, hChannelTemp, vvAltitude);

                    edbInternal.UnLockSymb(hChanSrc);
                }

                edbInternal.UnLockAllSymb();
            }
            catch (Exception exc)
            {
                // As in the topography builder, a failure deletes the partial temporary channel
                // and rethrows.
                if (edbInternal != null && hChannelTemp != -1) { edbInternal.UnLockAllSymb(); GdbUtils.Instance.DeleteChan(m_strDBName, strTempChannel); };
                throw exc;
            }
            finally
            {
                // The database unlock and the disposal of every buffer happen here whether the
                // loop finished or threw.
                if (edbInternal != null)
                {
                    edbInternal.UnLockAllSymb();
                    m_edb.UnLock();
                    edbInternal.Dispose();
                }
                if (vvAltitude != null)
                    vvAltitude.Dispose();
                if (vvTopography != null)
                    vvTopography.Dispose();
                if (lstSelectedLines != null)
                    lstSelectedLines.Dispose();
            }

            return strTempChannel;



        }

        /// <summary>
        /// While the name exists, one underscore is prefixed and the check is repeated, so
        /// "_TEMP_TOPO" becomes "__TEMP_TOPO" and so on. Names with up to 10 added underscores are
        /// tried; an 11th prefix throws. The final name is returned through the ref argument.
        /// </summary>
        private int CreateTemporaryChannel(CDB db, ref string strTempChannel)
        {
            int iCounter = 0;
            while (db.iExistChan(strTempChannel) == 1)
            {
                strTempChannel = "_" + strTempChannel;

                if (iCounter++ == 10)
                    throw new Exception("Too many temporary channels have been created in the database. Please, manually delete the temporary channels and try again.");

            }
            // A return of -1 from channel creation is treated as failure and raised as an
            // exception naming the channel.
            int hChanTemp = GdbUtils.Instance.CreateChan(db, strTempChannel);
            if (hChanTemp == -1)
                throw new Exception("Could not create temporary channel: " + strTempChannel);

            return hChanTemp;
        }

        #endregion
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls and ties each one to an INI parameter. Stored defaults include 10
        /// continuation levels, a low-pass factor of 1 and the interpolation method "Linear". The
        /// channel names default to empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter2 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter3 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
            this.m_editNumberOfContinuationLevels = new Ixritra.GX.Controls.EditIntControl();
            this.m_editNewObservationAltitude = new Ixritra.GX.Controls.EditRealControl();
            this.m_lblM2 = new Ixritra.GX.Controls.LabelControl();
            this.m_editLowPassWavelength = new Ixritra.GX.Controls.EditRealControl();
            this.m_editDistanceIncrement = new Ixritra.GX.Controls.EditRealControl();
            this.m_cmbChannelToCorrectLeft = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbChannelToCorrectRight = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbOutputChannelNameLeft = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbOutputChannelNameRight = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbAltitudeChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lblM = new Ixritra.GX.Controls.LabelControl();
            this.m_cmbInterpolationMethod = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_cmbDepthChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.m_lblM4 = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.m_grpLeftMagSensor = new System.Windows.Forms.GroupBox();
            this.m_lblOutputChannelNameLeft = new Ixritra.GX.Controls.LabelControl();
            this.m_lblChannelToCorrectLeft = new Ixritra.GX.Controls.LabelControl();
            this.m_grpRightMagSensor = new System.Windows.Forms.GroupBox();
            this.m_lblOutputChannelNameRight = new Ixritra.GX.Controls.LabelControl();
            this.m_lblChannelToCorrectRight = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_lblAltitudeChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_lblNewObservationAltitude = new Ixritra.GX.Controls.LabelControl();
            this.m_lblNumberOfContinuationLevels = new Ixritra.GX.Controls.LabelControl();
            this.m_lblLowPassWavelength = new Ixritra.GX.Controls.LabelControl();
            this.m_grpFFTSamplingParameters = new System.Windows.Forms.GroupBox();
            this.m_lblInterpolationMethod = new Ixritra.GX.Controls.LabelControl();
            this.m_lblDistanceIncrement = new Ixritra.GX.Controls.LabelControl();
            this.m_lblDepthChannel = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons.SuspendLayout();
            this.m_grpLeftMagSensor.SuspendLayout();
            this.m_grpRightMagSensor.SuspendLayout();
            this.m_grpFFTSamplingParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_editNumberOfContinuationLevels
            // 
            this.m_editNumberOfContinuationLevels.DefaultValue = -2147483647;
            this.m_editNumberOfContinuationLevels.ErrorProviderBuddy = null;
            this.m_editNumberOfContinuationLevels.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editNumberOfContinuationLevels.Location = new System.Drawing.Point(173, 254);
            this.m_editNumberOfContinuationLevels.MaximumLength = 32767;
            this.m_editNumberOfContinuationLevels.MaximumValue = -2147483647;
            this.m_editNumberOfContinuationLevels.MinimumValue = -2147483647;
            this.m_editNumberOfContinuationLevels.Name = "m_editNumberOfContinuationLevels";
            this.m_editNumberOfContinuationLevels.Size = new System.Drawing.Size(213, 21);
            this.m_editNumberOfContinuationLevels.TabIndex = 45;
            // 
            // m_editNewObservationAltitude
            // 
            this.m_editNewObservationAltitude.ErrorProviderBuddy = this.m_lblM2;
            this.m_editNewObservationAltitude.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editNewObservationAltitude.Location = new System.Drawing.Point(173, 229);
            this.m_editNewObservationAltitude.MaximumLength = 32767;
            this.m_editNewObservationAltitude.Name = "m_editNewObservationAltitude";
            this.m_editNewObservationAltitude.Size = new System.Drawing.Size(213, 21);
            this.m_editNewObservationAltitude.TabIndex = 40;
            // 
            // m_lblM2
            // 
            this.m_lblM2.Location = new System.Drawing.Point(388, 232);
            this.m_lblM2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblM2.Name = "m_lblM2";
            this.m_lblM2.Size = new System.Drawing.Size(15, 13);
            this.m_lblM2.TabIndex = 42;
            this.m_lblM2.Text = "m";
            // 
            // m_editLowPassWavelength
            // 
            this.m_editLowPassWavelength.DecimalPlaces = 2;
            this.m_editLowPassWavelength.ErrorProviderBuddy = null;
            this.m_editLowPassWavelength.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editLowPassWavelength.Location = new System.Drawing.Point(173, 279);
            this.m_editLowPassWavelength.MaximumLength = 32767;
            this.m_editLowPassWavelength.Name = "m_editLowPassWavelength";
            this.m_editLowPassWavelength.Size = new System.Drawing.Size(213, 21);
            this.m_editLowPassWavelength.TabIndex = 50;
            // 
            // m_editDistanceIncrement
            // 
            this.m_editDistanceIncrement.ErrorProviderBuddy = null;
            this.m_editDistanceIncrement.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_editDistanceIncrement.Location = new System.Drawing.Point(156, 19);
            this.m_editDistanceIncrement.MaximumLength = 32767;
            this.m_editDistanceIncrement.Name = "m_editDistanceIncrement";
            this.m_editDistanceIncrement.Required = false;
            this.m_editDistanceIncrement.Size = new System.Drawing.Size(213, 21);
            this.m_editDistanceIncrement.TabIndex = 60;
            // 
            // m_cmbChannelToCorrectLeft
            // 
            this.m_cmbChannelToCorrectLeft.DataSource = null;
            this.m_cmbChannelToCorrectLeft.DefaultValue = "";
            this.m_cmbChannelToCorrectLeft.ErrorProviderBuddy = null;
            this.m_cmbChannelToCorrectLeft.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbChannelToCorrectLeft.Force = true;
            this.m_cmbChannelToCorrectLeft.Location = new System.Drawing.Point(156, 19);
            this.m_cmbChannelToCorrectLeft.Name = "m_cmbChannelToCorrectLeft";
            this.m_cmbChannelToCorrectLeft.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbChannelToCorrectLeft.Required = true;
            this.m_cmbChannelToCorrectLeft.Size = new System.Drawing.Size(213, 21);
            this.m_cmbChannelToCorrectLeft.TabIndex = 5;
            // 
            // m_cmbChannelToCorrectRight
            // 
            this.m_cmbChannelToCorrectRight.DataSource = null;
            this.m_cmbChannelToCorrectRight.DefaultValue = "";
            this.m_cmbChannelToCorrectRight.ErrorProviderBuddy = null;
            this.m_cmbChannelToCorrectRight.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbChannelToCorrectRight.Force = true;
            this.m_cmbChannelToCorrectRight.Location = new System.Drawing.Point(156, 19);
            this.m_cmbChannelToCorrectRight.Name = "m_cmbChannelToCorrectRight";
            this.m_cmbChannelToCorrectRight.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbChannelToCorrectRight.Required = true;
            this.m_cmbChannelToCorrectRight.Size = new System.Drawing.Size(213, 21);
            this.m_cmbChannelToCorrectRight.TabIndex = 20;
            // 
            // m_cmbOutputChannelNameLeft
            // 
            this.m_cmbOutputChannelNameLeft.DataSource = null;
            this.m_cmbOutputChannelNameLeft.DefaultValue = "";
            this.m_cmbOutputChannelNameLeft.ErrorProviderBuddy = null;
            this.m_cmbOutputChannelNameLeft.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbOutputChannelNameLeft.Force = false;
            this.m_cmbOutputChannelNameLeft.Location = new System.Drawing.Point(156, 44);
            this.m_cmbOutputChannelNameLeft.Name = "m_cmbOutputChannelNameLeft";
            this.m_cmbOutputChannelNameLeft.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbOutputChannelNameLeft.Required = true;
            this.m_cmbOutputChannelNameLeft.Size = new System.Drawing.Size(213, 21);
            this.m_cmbOutputChannelNameLeft.TabIndex = 10;
            // 
            // m_cmbOutputChannelNameRight
            // 
            this.m_cmbOutputChannelNameRight.DataSource = null;
            this.m_cmbOutputChannelNameRight.DefaultValue = "";
            this.m_cmbOutputChannelNameRight.ErrorProviderBuddy = null;
            this.m_cmbOutputChannelNameRight.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbOutputChannelNameRight.Force = false;
            this.m_cmbOutputChannelNameRight.Location = new System.Drawing.Point(156, 44);
            this.m_cmbOutputChannelNameRight.Name = "m_cmbOutputChannelNameRight";
            this.m_cmbOutputChannelNameRight.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbOutputChannelNameRight.Required = true;
            this.m_cmbOutputChannelNameRight.Size = new System.Drawing.Size(213, 21);
            this.m_cmbOutputChannelNameRight.TabIndex = 25;
            // 
            // m_cmbAltitudeChannel
            // 
            this.m_cmbAltitudeChannel.DataSource = null;
            this.m_cmbAltitudeChannel.DefaultValue = "";
            this.m_cmbAltitudeChannel.ErrorProviderBuddy = this.m_lblM;
            this.m_cmbAltitudeChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbAltitudeChannel.Force = true;
            this.m_cmbAltitudeChannel.Location = new System.Drawing.Point(173, 179);
            this.m_cmbAltitudeChannel.Name = "m_cmbAltitudeChannel";
            this.m_cmbAltitudeChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbAltitudeChannel.Required = true;
            this.m_cmbAltitudeChannel.Size = new System.Drawing.Size(213, 21);
            this.m_cmbAltitudeChannel.TabIndex = 30;
            // 
            // m_lblM
            // 
            this.m_lblM.Location = new System.Drawing.Point(388, 182);
            this.m_lblM.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblM.Name = "m_lblM";
            this.m_lblM.Size = new System.Drawing.Size(15, 13);
            this.m_lblM.TabIndex = 53;
            this.m_lblM.Text = "m";
            // 
            // m_cmbInterpolationMethod
            // 
            this.m_cmbInterpolationMethod.DataSource = null;
            this.m_cmbInterpolationMethod.DefaultValue = "";
            this.m_cmbInterpolationMethod.ErrorProviderBuddy = null;
            this.m_cmbInterpolationMethod.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbInterpolationMethod.Force = true;
            this.m_cmbInterpolationMethod.Location = new System.Drawing.Point(156, 44);
            this.m_cmbInterpolationMethod.Name = "m_cmbInterpolationMethod";
            this.m_cmbInterpolationMethod.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbInterpolationMethod.Size = new System.Drawing.Size(213, 21);
            this.m_cmbInterpolationMethod.TabIndex = 65;
            // 
            // m_cmbDepthChannel
            // 
            this.m_cmbDepthChannel.DataSource = null;
            this.m_cmbDepthChannel.DefaultValue = "";
            this.m_cmbDepthChannel.ErrorProviderBuddy = this.m_lblM4;
            this.m_cmbDepthChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_cmbDepthChannel.Force = true;
            this.m_cmbDepthChannel.Location = new System.Drawing.Point(173, 204);
            this.m_cmbDepthChannel.Name = "m_cmbDepthChannel";
            this.m_cmbDepthChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.m_cmbDepthChannel.Required = true;
            this.m_cmbDepthChannel.Size = new System.Drawing.Size(213, 21);
            this.m_cmbDepthChannel.TabIndex = 35;
            // 
            // m_lblM4
            // 
            this.m_lblM4.Location = new System.Drawing.Point(388, 207);
            this.m_lblM4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblM4.Name = "m_lblM4";
            this.m_lblM4.Size = new System.Drawing.Size(15, 13);
            this.m_lblM4.TabIndex = 65;
            this.m_lblM4.Text = "m";
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 396);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(424, 47);
            this.m_panelButtons.TabIndex = 70;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(250, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 75;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(329, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 80;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_grpLeftMagSensor
            // 
            this.m_grpLeftMagSensor.Controls.Add(this.m_cmbOutputChannelNameLeft);
            this.m_grpLeftMagSensor.Controls.Add(this.m_lblOutputChannelNameLeft);
            this.m_grpLeftMagSensor.Controls.Add(this.m_cmbChannelToCorrectLeft);
            this.m_grpLeftMagSensor.Controls.Add(this.m_lblChannelToCorrectLeft);
            this.m_grpLeftMagSensor.Location = new System.Drawing.Point(17, 15);
            this.m_grpLeftMagSensor.Name = "m_grpLeftMagSensor";
            this.m_grpLeftMagSensor.Size = new System.Drawing.Size(386, 77);
            this.m_grpLeftMagSensor.TabIndex = 0;
            this.m_grpLeftMagSensor.TabStop = false;
            this.m_grpLeftMagSensor.Text = "Left Mag Sensor";
            // 
            // m_lblOutputChannelNameLeft
            // 
            this.m_lblOutputChannelNameLeft.BuddyControl = this.m_cmbOutputChannelNameLeft;
            this.m_lblOutputChannelNameLeft.Location = new System.Drawing.Point(12, 47);
            this.m_lblOutputChannelNameLeft.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblOutputChannelNameLeft.Name = "m_lblOutputChannelNameLeft";
            this.m_lblOutputChannelNameLeft.Size = new System.Drawing.Size(114, 13);
            this.m_lblOutputChannelNameLeft.TabIndex = 25;
            this.m_lblOutputChannelNameLeft.Text = "Output channel name:";
            // 
            // m_lblChannelToCorrectLeft
            // 
            this.m_lblChannelToCorrectLeft.BuddyControl = this.m_cmbChannelToCorrectLeft;
            this.m_lblChannelToCorrectLeft.Location = new System.Drawing.Point(12, 22);
            this.m_lblChannelToCorrectLeft.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblChannelToCorrectLeft.Name = "m_lblChannelToCorrectLeft";
            this.m_lblChannelToCorrectLeft.Size = new System.Drawing.Size(100, 13);
            this.m_lblChannelToCorrectLeft.TabIndex = 21;
            this.m_lblChannelToCorrectLeft.Text = "Channel to correct:";
            // 
            // m_grpRightMagSensor
            // 
            this.m_grpRightMagSensor.Controls.Add(this.m_cmbOutputChannelNameRight);
            this.m_grpRightMagSensor.Controls.Add(this.m_lblOutputChannelNameRight);
            this.m_grpRightMagSensor.Controls.Add(this.m_cmbChannelToCorrectRight);
            this.m_grpRightMagSensor.Controls.Add(this.m_lblChannelToCorrectRight);
            this.m_grpRightMagSensor.Location = new System.Drawing.Point(17, 98);
            this.m_grpRightMagSensor.Name = "m_grpRightMagSensor";
            this.m_grpRightMagSensor.Size = new System.Drawing.Size(386, 76);
            this.m_grpRightMagSensor.TabIndex = 15;
            this.m_grpRightMagSensor.TabStop = false;
            this.m_grpRightMagSensor.Text = "Right Mag Sensor";
            // 
            // m_lblOutputChannelNameRight
            // 
            this.m_lblOutputChannelNameRight.BuddyControl = this.m_cmbOutputChannelNameRight;
            this.m_lblOutputChannelNameRight.Location = new System.Drawing.Point(12, 47);
            this.m_lblOutputChannelNameRight.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblOutputChannelNameRight.Name = "m_lblOutputChannelNameRight";
            this.m_lblOutputChannelNameRight.Size = new System.Drawing.Size(114, 13);
            this.m_lblOutputChannelNameRight.TabIndex = 31;
            this.m_lblOutputChannelNameRight.Text = "Output channel name:";
            // 
            // m_lblChannelToCorrectRight
            // 
            this.m_lblChannelToCorrectRight.BuddyControl = this.m_cmbChannelToCorrectRight;
            this.m_lblChannelToCorrectRight.Location = new System.Drawing.Point(12, 22);
            this.m_lblChannelToCorrectRight.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblChannelToCorrectRight.Name = "m_lblChannelToCorrectRight";
            this.m_lblChannelToCorrectRight.Size = new System.Drawing.Size(100, 13);
            this.m_lblChannelToCorrectRight.TabIndex = 29;
            this.m_lblChannelToCorrectRight.Text = "Channel to correct:";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UXO_CORRECT_LINE_ELEVATION";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.m_editNumberOfContinuationLevels;
            intParameter1.DefaultValue = 10;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "NUMBER_OF_CONTINUATION_LEVELS";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1};
            realParameter1.BuddyControl = this.m_editNewObservationAltitude;
            realParameter1.DefaultValue = -1E+32;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "NEW_OBSERVATION_ALTITUDE";
            realParameter2.BuddyControl = this.m_editLowPassWavelength;
            realParameter2.DefaultValue = 1D;
            realParameter2.HelpDescription = "(none)";
            realParameter2.Name = "LOW_PASS_WAVELENGTH";
            realParameter3.BuddyControl = this.m_editDistanceIncrement;
            realParameter3.DefaultValue = -1E+32;
            realParameter3.HelpDescription = "(none)";
            realParameter3.Name = "DISTANCE_INCREMENT";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2,
        realParameter3};
            stringParameter1.BuddyControl = this.m_cmbChannelToCorrectLeft;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "CHANNEL_TO_CORRECT_LEFT";
            stringParameter2.BuddyControl = this.m_cmbChannelToCorrectRight;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "CHANNEL_TO_CORRECT_RIGHT";
            stringParameter3.BuddyControl = this.m_cmbOutputChannelNameLeft;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "OUTPUT_CHANNEL_NAME_LEFT";
            stringParameter4.BuddyControl = this.m_cmbOutputChannelNameRight;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "OUTPUT_CHANNEL_NAME_RIGHT";
            stringParameter5.BuddyControl = this.m_cmbAltitudeChannel;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "ALTITUDE_CHANNEL";
            stringParameter6.BuddyControl = this.m_cmbInterpolationMethod;
            stringParameter6.DefaultValue = "Linear";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "INTERPOLATION_METHOD";
            stringParameter7.BuddyControl = this.m_cmbDepthChannel;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "DEPTH_CHANNEL";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5,
        stringParameter6,
        stringParameter7};
            // 
            // m_lblAltitudeChannel
            // 
            this.m_lblAltitudeChannel.BuddyControl = this.m_cmbAltitudeChannel;
            this.m_lblAltitudeChannel.Location = new System.Drawing.Point(15, 182);
            this.m_lblAltitudeChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblAltitudeChannel.Name = "m_lblAltitudeChannel";
            this.m_lblAltitudeChannel.Size = new System.Drawing.Size(88, 13);
            this.m_lblAltitudeChannel.TabIndex = 34;
            this.m_lblAltitudeChannel.Text = "Altitude channel:";
            // 
            // m_lblNewObservationAltitude
            // 
            this.m_lblNewObservationAltitude.BuddyControl = this.m_editNewObservationAltitude;
            this.m_lblNewObservationAltitude.Location = new System.Drawing.Point(15, 232);
            this.m_lblNewObservationAltitude.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblNewObservationAltitude.Name = "m_lblNewObservationAltitude";
            this.m_lblNewObservationAltitude.Size = new System.Drawing.Size(131, 13);
            this.m_lblNewObservationAltitude.TabIndex = 40;
            this.m_lblNewObservationAltitude.Text = "New observation altitude:";
            // 
            // m_lblNumberOfContinuationLevels
            // 
            this.m_lblNumberOfContinuationLevels.BuddyControl = this.m_editNumberOfContinuationLevels;
            this.m_lblNumberOfContinuationLevels.Location = new System.Drawing.Point(15, 257);
            this.m_lblNumberOfContinuationLevels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblNumberOfContinuationLevels.Name = "m_lblNumberOfContinuationLevels";
            this.m_lblNumberOfContinuationLevels.Size = new System.Drawing.Size(153, 13);
            this.m_lblNumberOfContinuationLevels.TabIndex = 45;
            this.m_lblNumberOfContinuationLevels.Text = "Number of continuation levels:";
            // 
            // m_lblLowPassWavelength
            // 
            this.m_lblLowPassWavelength.BuddyControl = this.m_editLowPassWavelength;
            this.m_lblLowPassWavelength.Location = new System.Drawing.Point(15, 282);
            this.m_lblLowPassWavelength.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblLowPassWavelength.Name = "m_lblLowPassWavelength";
            this.m_lblLowPassWavelength.Size = new System.Drawing.Size(87, 13);
            this.m_lblLowPassWavelength.TabIndex = 49;
            this.m_lblLowPassWavelength.Text = "Low pass factor:";
            // 
            // m_grpFFTSamplingParameters
            // 
            this.m_grpFFTSamplingParameters.Controls.Add(this.m_editDistanceIncrement);
            this.m_grpFFTSamplingParameters.Controls.Add(this.m_cmbInterpolationMethod);
            this.m_grpFFTSamplingParameters.Controls.Add(this.m_lblInterpolationMethod);
            this.m_grpFFTSamplingParameters.Controls.Add(this.m_lblDistanceIncrement);
            this.m_grpFFTSamplingParameters.Location = new System.Drawing.Point(17, 305);
            this.m_grpFFTSamplingParameters.Name = "m_grpFFTSamplingParameters";
            this.m_grpFFTSamplingParameters.Size = new System.Drawing.Size(386, 76);
            this.m_grpFFTSamplingParameters.TabIndex = 55;
            this.m_grpFFTSamplingParameters.TabStop = false;
            this.m_grpFFTSamplingParameters.Text = "FFT Sampling Parameters";
            // 
            // m_lblInterpolationMethod
            // 
            this.m_lblInterpolationMethod.BuddyControl = this.m_cmbInterpolationMethod;
            this.m_lblInterpolationMethod.Location = new System.Drawing.Point(12, 47);
            this.m_lblInterpolationMethod.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblInterpolationMethod.Name = "m_lblInterpolationMethod";
            this.m_lblInterpolationMethod.Size = new System.Drawing.Size(112, 13);
            this.m_lblInterpolationMethod.TabIndex = 31;
            this.m_lblInterpolationMethod.Text = "Interpolation method:";
            // 
            // m_lblDistanceIncrement
            // 
            this.m_lblDistanceIncrement.BuddyControl = this.m_editDistanceIncrement;
            this.m_lblDistanceIncrement.Location = new System.Drawing.Point(12, 22);
            this.m_lblDistanceIncrement.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDistanceIncrement.Name = "m_lblDistanceIncrement";
            this.m_lblDistanceIncrement.Size = new System.Drawing.Size(102, 13);
            this.m_lblDistanceIncrement.TabIndex = 29;
            this.m_lblDistanceIncrement.Text = "Distance increment:";
            // 
            // m_lblDepthChannel
            // 
            this.m_lblDepthChannel.BuddyControl = this.m_cmbDepthChannel;
            this.m_lblDepthChannel.Location = new System.Drawing.Point(15, 207);
            this.m_lblDepthChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDepthChannel.Name = "m_lblDepthChannel";
            this.m_lblDepthChannel.Size = new System.Drawing.Size(80, 13);
            this.m_lblDepthChannel.TabIndex = 63;
            this.m_lblDepthChannel.Text = "Depth channel:";
            // 
            // UxoCorrectLineElevation
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 443);
            this.Controls.Add(this.m_lblM4);
            this.Controls.Add(this.m_cmbDepthChannel);
            this.Controls.Add(this.m_lblDepthChannel);
            this.Controls.Add(this.m_lblM);
            this.Controls.Add(this.m_grpFFTSamplingParameters);
            this.Controls.Add(this.m_editLowPassWavelength);
            this.Controls.Add(this.m_lblLowPassWavelength);
            this.Controls.Add(this.m_lblNumberOfContinuationLevels);
            this.Controls.Add(this.m_editNewObservationAltitude);
            this.Controls.Add(this.m_editNumberOfContinuationLevels);
            this.Controls.Add(this.m_lblM2);
            this.Controls.Add(this.m_lblNewObservationAltitude);
            this.Controls.Add(this.m_cmbAltitudeChannel);
            this.Controls.Add(this.m_lblAltitudeChannel);
            this.Controls.Add(this.m_grpRightMagSensor);
            this.Controls.Add(this.m_grpLeftMagSensor);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOCORRECTLINEELEVATION_RUN";
            this.Name = "UxoCorrectLineElevation";
            this.Text = "Correct TVG Data to Constant Altitude";
            this.m_panelButtons.ResumeLayout(false);
            this.m_grpLeftMagSensor.ResumeLayout(false);
            this.m_grpLeftMagSensor.PerformLayout();
            this.m_grpRightMagSensor.ResumeLayout(false);
            this.m_grpRightMagSensor.PerformLayout();
            this.m_grpFFTSamplingParameters.ResumeLayout(false);
            this.m_grpFFTSamplingParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
