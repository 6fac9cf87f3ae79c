/*
 * Dialog that levels a right magnetometer channel against a left one by adding a per-line
 * correction to the right channel and writing the result to a separate output channel. Run
 * initializes the form, loads saved settings into the controls, shows the dialog only in
 * interactive mode, and then calls Execute when the result is OK. Execute locks the database and,
 * for each selected valid line, takes the correction from the median or mean of the left/right
 * channel difference, or from a user constant. It then writes the shifted right channel to the
 * output channel. Finally it stores the chosen channels in settings used by other UXO tools.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Ixritra.GX;

using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.CS;
using Ixritra.GX.CS.Geo;
using Ixritra.GX.CS.SELLANO;

using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.UXO
{
	/// <summary>
	/// Summary description for UxoLevelMagSensors.
	/// </summary>
	public class UxoLevelMagSensors : Ixritra.GX.Controls.BaseForm
	{
		// Statistics info index for the mean.
		private const int ST_MEAN = 6;

		/// <summary>
		/// Database captured in InitializeForm; Execute locks it to get the CDB and unlocks it in
		/// its finally block, so InitializeForm must run before Execute.
		/// </summary>
		Ixritra.Desktop.GXNet.CEDB      m_hEDB;
		/// <summary>
		/// Name of that database, filled in InitializeForm and used to fill the channel lists and
		/// to test whether the output channel already exists.
		/// </summary>
		private string m_strDBName;

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		private PanelControl m_panelButtons;
		private ButtonControl m_btnOK;
		private ButtonControl m_btnCancel;
		private LabelControl m_lblLeftSensor;
		private LabelControl m_lblRightSensor;
		private ComboBoxControl m_cmbLeftSensor;
		private ComboBoxControl m_cmbRightSensor;
		private LabelControl m_lblOutputRightSensor;
		private ComboBoxControl m_cmbOutputRightSensor;
		private LabelControl m_lblMethod;
		private RadioButtonControl m_rbMedian;
		private RadioButtonControl m_rbMean;
		private RadioButtonControl m_rbConstant;
		private EditRealControl m_editConstant;
		/// <summary>
		/// Binds the sensor combos and the constant field to the UXO_LEVEL_MAG_SENSORS settings
		/// group; METHOD has no bound control and is read and written by hand.
		/// </summary>
		private INI ini;
		#endregion

		
		/// <summary>
		/// Constructor, Required for designer support
		/// </summary>
		public UxoLevelMagSensors()
		{
			InitializeComponent();

			TranslateControls();
		}

		/// <summary>
		/// Constructor, used to create the dialog with
		/// a user interface context.
		/// </summary>
		/// <param name="iGeo">Handle to the creating Window.
		/// Use GXWND.iGetHWND() with the CGXForm container.
		/// </param>
		public UxoLevelMagSensors(int iGeo) : base(iGeo)
		{
			InitializeComponent();

			TranslateControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			// note: parent dispose must execute after inherited dispose
			base.Dispose( disposing );
		}
		 
		/// <summary>
		/// Called when form opens
		/// </summary>
		protected override void InitializeForm()
		{
			base.InitializeForm();

			// Run calls this, so each run works on whichever database is current at that moment.
			m_hEDB = Ixritra.Desktop.GXNet.CEDB.Current();

			m_hEDB.IGetName(ref m_strDBName);
			
			uceutils.FillListControl(m_cmbLeftSensor, 
				m_strDBName, 
				GdbSymbEnum.NumericNonArrayChannel,
				string.Empty, true, false);

			uceutils.FillListControl(m_cmbRightSensor, 
				m_strDBName, 
				GdbSymbEnum.NumericNonArrayChannel, 
				string.Empty, true, false);

			// Left and right inputs list only numeric non-array channels, while the output list
			// offers every channel kind.
			uceutils.FillListControl(m_cmbOutputRightSensor, 
				m_strDBName, 
				GdbSymbEnum.Channel, 
				string.Empty, true, false);
            
			return;
		}

		/// <summary>
		/// Validate data in the dialog.
		/// </summary>
		/// <param name="strINIError">out: All INI errors concatenated together.</param>
		/// <param name="bUseErrorProvider">in: true to show error in the validating control's error provider. False if you want
		/// just the INI error back and for the calling program to handle displaying it in some other way.</param>
		/// <returns>True on success.</returns>
		/// <remarks>Ensure that you have the CControlErrorProvider control setup to handle error validation
		/// for every ComboBoxControl, EditControl, EditDateControl, EditIntControl, EditRealControl, 
		/// EditVVControl, ListControl, and ColorPickerControl. Anything checked by the base implementation.
		/// In addition, you must call SetError (rather than SetIniError) on the BaseControlProvider for any 
		/// controls whose data you validate in your override implementation.
		/// Here Use ((BaseControl)controlname).NameForUIElementTypeMessages to use restulting in any generated
		/// INI error strings.
		/// </remarks>
		public override bool  bValidateDialog(ref string strINIError,
			bool bUseErrorProvider)
		{
			bool bValid = true;

			string strError;

			// Parent validate. Checks many control types, but not any custom
			// user controls. Always do this first.
			if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
			{
				bValid = false;
			}

			// The duplicate-name and existence checks run only when the base checks pass, so blank
			// required fields are reported by the base first.
			if (bValid)
			{
				strError = String.Empty;

				string strLeftSensor = m_cmbLeftSensor.strGetValue();
				string strRightSensor = m_cmbRightSensor.strGetValue();
				string strAdjustedRightSensor = m_cmbOutputRightSensor.strGetValue();

				// Any two of the three names being equal fails validation.
				if (strLeftSensor.CompareTo(strRightSensor) == 0 ||
					strRightSensor.CompareTo(strAdjustedRightSensor) == 0 ||
					strLeftSensor.CompareTo(strAdjustedRightSensor) == 0)
				{
					bValid = false;
					strError = "The same channel name was chosen in different fields. Please, pick a different channel name for each sensor.";
					
					// Each equal pair marks both of its controls, so with all three names equal
					// every combo is flagged and three INI error lines are added.
					if (bUseErrorProvider)
					{
						if (strRightSensor.CompareTo(strAdjustedRightSensor) == 0)
						{
							ControlErrorProvider.SetError(m_cmbRightSensor, strError);
							ControlErrorProvider.SetError(m_cmbOutputRightSensor, strError);

							strINIError += m_cmbOutputRightSensor.FormatINIErrorString(strError) + "\n";
						}

						if (strLeftSensor.CompareTo(strRightSensor) == 0)
						{
							ControlErrorProvider.SetError(m_cmbLeftSensor, strError);
							ControlErrorProvider.SetError(m_cmbRightSensor, strError);

							strINIError += m_cmbOutputRightSensor.FormatINIErrorString(strError) + "\n";
						}

						if (strLeftSensor.CompareTo(strAdjustedRightSensor) == 0)
						{
							ControlErrorProvider.SetError(m_cmbLeftSensor, strError);
							ControlErrorProvider.SetError(m_cmbOutputRightSensor, strError);

							strINIError += m_cmbOutputRightSensor.FormatINIErrorString(strError) + "\n";
						}
					}
					else strINIError += m_cmbOutputRightSensor.FormatINIErrorString(strError) + "\n";
				}

				#region Channel Exists Check.
				// Only the interactive path asks about overwriting, because it shows a message
				// box; Execute validates with false and so never prompts.
				if (bUseErrorProvider)
				{
					// Check to see if the channel exists in the project database...
					if (strRightSensor.CompareTo(strAdjustedRightSensor) != 0 &&
						strLeftSensor.CompareTo(strAdjustedRightSensor) != 0)
					{
						if (GdbUtils.Instance.ChanExists(m_strDBName, strAdjustedRightSensor))
						{
							DialogResult result = MessageBox.Show("The channel " + strAdjustedRightSensor + " already exists in the " +
								"current database. Are you sure you want to overwrite this channel?",
								"Existing Channel", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

							// Answering Yes accepts the overwrite and leaves bValid unchanged.
							if (result == DialogResult.No)
							{
								bValid = false;
								strError = "The channel already exists. Please, enter a new name.";
								ControlErrorProvider.SetError(m_cmbOutputRightSensor, strError);

								strINIError += m_cmbOutputRightSensor.FormatINIErrorString(strError) + "\n";
							}
						}
					}
				}
				#endregion
			}

			return bValid;
		}
		
		[GeoEngine.Core.GXNet.CGXAttribute("")]
		
		public void Run()
		{
			//---------------------------------------
			// standard START--------------------------

			DialogResult result = DialogResult.OK;
			// An ApplicationException with an empty message is treated as a cancel; any other
			// failure aborts with its message.
			try
			{
				// do not put application logic here
				InitializeForm();

				// Before the dialog goes visible sync current control values to match what is on
				// disk
				ini.SyncCurrentControlsToMatchDisk();

				// Set the method of removal
				SetMethodFromINI();

				// Bring the dialog up in interactive mode
				if (CSYS.iInteractive() != 0)
				{
					// In non-interactive mode result stays OK, so Execute runs directly on the
					// values synced from the settings.
					result = ShowDialog();
				}
			}
			catch (ApplicationException appExp)
			{
				if (appExp.Message.Length > 0)
				{
					CSYS.Abort(appExp.Message);
				}
				else
				{
					result = DialogResult.Cancel;
				}
			}
			catch (System.Exception exp)
			{
				CSYS.Abort(CreateGXFailureMessage(exp.Message));
			}

			if (result == DialogResult.OK)
			{
				try
				{
					Execute();
				}
				catch (System.Exception exp)
				{
					if (exp.Message.Length > 0)
					{
						CSYS.Abort(exp.Message);
					}
				}
			}
			// standard END--------------------------
			//---------------------------------------
		}

		/// <summary>
		/// Code that actually runs the software
		/// </summary>	
		void Execute()
		{
			#region Validate that the user is allowed to run.
			// Validation is repeated with no error provider so that a scripted run still stops on
			// duplicate channel names.
			string strError = string.Empty;

			if (!bValidateDialog(ref strError, false))
			{
				CSYS.Abort(strError);
			}
			#endregion

			string strLeftSensor = m_cmbLeftSensor.strGetValue();
			string strRightSensor = m_cmbRightSensor.strGetValue();
			string strAdjRightSensor = m_cmbOutputRightSensor.strGetValue();
			// 0 is median, 1 is mean and 2 is constant, the same codes used by SetMethodFromINI
			// and saved under METHOD.
			int iRemovalMethod = GetMethodFromGUI();
			double dConstant = m_editConstant.dGetValue(); 

			CDB hDB = null;
			CLST hLST = null;

			CVV vvLeftChanData = null, vvRightChanData = null;
			CVV vvRightChanAdjusted = null;

			CVV vvDifference = null;

			CST hStStats = null;

			try
			{
				hDB = m_hEDB.Lock();

				int iLeftChan = hDB.FindChan(strLeftSensor);
				int iRightChan = hDB.FindChan(strRightSensor);				

				// CSYS.Abort is expected to stop here, so a missing channel index is never passed
				// to LockSymb.
				if (iLeftChan == -1 ||
					iRightChan == -1)
				{
					CSYS.Abort(this.@_("Either the " + strLeftSensor + " or the "
						+ strRightSensor + " channels were not found in the current database."));
				}

				hDB.LockSymb(iLeftChan, 0, -1);
				hDB.LockSymb(iRightChan, 0, -1);

				// The output channel is created or reused before the loop and locked once for
				// every line.
				int iAdjRightChan = GdbUtils.Instance.CreateChan(hDB, strAdjRightSensor, false);
				hDB.LockSymb(iAdjRightChan, 1, -1);

				hLST = CLST.Create(4096);

				hDB.SelectedLineLST(hLST);

				for (int iPos = 0; iPos < hLST.iSize(); iPos++)
				{
					int iLine = hLST.iGetInt(1, iPos);

					// Only want to process valid lines
					if (hDB.iIsLineValid(iLine) == 0) continue;

					// Each line is locked for the read and write and unlocked at the end of its
					// iteration; the finally block's UnLockAllSymb covers an exception that
					// interrupts a line.
					hDB.LockSymb(iLine, 1, -1);

					// Buffers are created fresh for each line and disposed at the end of it; if an
					// exception interrupts, the finally block disposes whichever ones are still
					// held.
					vvLeftChanData = CVV.Create(1, 0);
					vvRightChanData = CVV.Create(1, 0);

					hDB.GetChanVV(iLine, iLeftChan, vvLeftChanData);
					hDB.GetChanVV(iLine, iRightChan, vvRightChanData);

					// Calculate the right sensor adjustment...
					if (iRemovalMethod == 2) // Constant (default = 0).
					{
						// The same constant is applied to every line, so a right reading of 100
						// becomes 102.5 with a constant of 2.5.
						CalculateAdjustedRightSensor(vvRightChanData, dConstant, ref vvRightChanAdjusted);
					}
					else // Median or Mean.
					{
						// The difference has the length of the right channel and gives one
						// correction per line, computed from that line's data only.
						vvDifference = CVV.Create(1, vvRightChanData.iLength());

						vvLeftChanData.Subtract(vvRightChanData, vvDifference);

						if (iRemovalMethod == 0)
						{
							double dMedian = this.CalculateMedian(vvDifference);

							CalculateAdjustedRightSensor(vvRightChanData, dMedian, ref vvRightChanAdjusted);
						}
						else // Mean
						{
							hStStats = CST.Create();

							CVV.Statistics(hStStats, vvDifference);

							// ST_MEAN selects the mean from the statistics object.
							double dMean = hStStats.rGetInfo(ST_MEAN);

							CalculateAdjustedRightSensor(vvRightChanData, dMean, ref vvRightChanAdjusted);
						}

						// Released for each line so the next line's Mean branch starts from a new
						// statistics object.
						if (hStStats != null) { hStStats.Dispose(); hStStats = null; }
						if (vvDifference != null) { vvDifference.Dispose(); vvDifference = null; }
					}

					hDB.PutChanVV(iLine, iAdjRightChan, vvRightChanAdjusted);

					hDB.UnLockSymb(iLine);

					// Cleanup temporary objects...
					if (vvLeftChanData != null) { vvLeftChanData.Dispose(); vvLeftChanData = null; }
					if (vvRightChanData != null) { vvRightChanData.Dispose(); vvRightChanData = null; }

					// Dispose...
					if (vvRightChanAdjusted != null) { vvRightChanAdjusted.Dispose(); vvRightChanAdjusted = null; }
				}

				//
				// save for easy use later on..
				//
				hDB.EasyMakerSymb(iAdjRightChan, (this.@_("Level Mag Sensors")), "UXO_LEVEL_MAG_SENSORS;");
			}
			finally
			{
				// The locks are released only when Lock succeeded and left hDB non-null.
				if (hDB != null)
				{
					// unlock all symbols
					hDB.UnLockAllSymb();

					// unlock
					m_hEDB.UnLock();
				}

				// Cleanup temporary objects...
				if (vvLeftChanData != null) { vvLeftChanData.Dispose(); }
				if (vvRightChanData != null) { vvRightChanData.Dispose(); }
				if (vvDifference != null) { vvDifference.Dispose(); }
				if (vvRightChanAdjusted != null) { vvRightChanAdjusted.Dispose(); }

				if (hStStats != null) { hStStats.Dispose(); }

				if (hLST != null) { hLST.Dispose(); }
			}

			// Add the channel symbols to the database...
			m_hEDB.LoadChan(strLeftSensor);
			m_hEDB.LoadChan(strRightSensor);
			m_hEDB.LoadChan(strAdjRightSensor);

			// Update the INPUT_CHANNELS INI variable...
            string strInputChannels = string.Empty;
            // Keeps the first entry of INPUT_CHANNELS and replaces the rest with the output
            // channel, so "MAG_L,MAG_R" becomes "MAG_L,MAG_R_ADJ". A value with no comma loses its
            // first entry and becomes ",MAG_R_ADJ".
            string newLeftSensor = string.Empty;

            // Left Sensor... First Channel.
            CSYS.GtString("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS", ref strInputChannels);

            if (!String.IsNullOrEmpty(strInputChannels.Trim()))
            {
                int iPos = strInputChannels.IndexOf(',');

                if (iPos != -1)
                {
                    newLeftSensor = strInputChannels.Substring(0, iPos).Trim();
                }
            }

            CSYS.SetString("UXO_REMOVE_BACKGROUND", "INPUT_CHANNELS",
                string.Format("{0},{1}", newLeftSensor, strAdjRightSensor));

			// Now set the INI variable to save these...
			CSYS.SetString("UXQUASIANALYTIC", "RIGHTMAGCHANNEL", strAdjRightSensor);

			return;
		}

		#region Event Handlers
		/// <summary>
		/// Setting DialogResult to None keeps the dialog open after a failed validation or an
		/// exception, even though the button's own DialogResult is OK.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Add code here to validate dialog is okay...
				if (!bValidateDialog())
				{
					DialogResult = DialogResult.None;
					return;
				}

				// Sync the GUI to the INI object.
				ini.SyncDiskToMatchCurrentControls();

				// The radio buttons are not bound to the METHOD parameter, so their choice is
				// saved here by hand.
				CSYS.SetInt("UXO_LEVEL_MAG_SENSORS", "METHOD", GetMethodFromGUI());
			}
			catch (Exception exp)
			{
				if (exp.Message.Length > 0)
				{
					MessageBox.Show(exp.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}

				// Clears the error state left by the failed call so the dialog can be used again.
				CSYS.iClearErrAP();

				// Do not dispose the dialog on exit with error.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// The constant is enabled and required only when Constant is chosen, so validation ignores
		/// an empty field for Median and Mean.
		/// </summary>
		private void m_rbConstant_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_rbConstant.Checked)
			{
				m_editConstant.Enabled = true;
				m_editConstant.Required = true;
			}
			else
			{
				m_editConstant.Enabled = false;
				m_editConstant.Required = false;
			}
		}
		#endregion

		#region Private Helpers
		/// <summary>
		/// Any stored value other than 1 or 2, including the default 0, selects Median.
		/// </summary>
		private void SetMethodFromINI()
		{
			int iMethod = CSYS.iGetInt("UXO_LEVEL_MAG_SENSORS", "METHOD");

			switch (iMethod)
			{
				default: // Median.
					m_rbMedian.Checked = true;
					break;
				case 1: // Mean.
					m_rbMean.Checked = true;
					break;
				case 2: // Constant.
					m_rbConstant.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Returns 0 (median) when no radio button is checked.
		/// </summary>
		private int GetMethodFromGUI()
		{
			int iMethod = 0;

			if (m_rbMedian.Checked)
			{
				iMethod = 0;
			}
			else if (m_rbMean.Checked)
			{
				iMethod = 1;
			}
			else if (m_rbConstant.Checked)
			{
				iMethod = 2;
			}

			return iMethod;
		}

		/// <summary>
		/// Replaces vvAdjustedRightSensor with a new VV that the caller owns and must dispose. A
		/// dummy (-1e32) fiducial start or increment becomes 0 or 1. A dummy correction fills the
		/// whole output with dummies, which happens when the median of an all-dummy difference is
		/// taken or when the constant is left at its -1e32 default.
		/// </summary>
		void CalculateAdjustedRightSensor(CVV vvRightSensor, double dCorrection, ref CVV vvAdjustedRightSensor)
		{
			try
			{
				vvAdjustedRightSensor = CVV.Create(1, vvRightSensor.iLength());

				double dFidStart = vvRightSensor.rGetFidStart();

				if(dFidStart == -1e32)
				{
					dFidStart = 0.0;
				}

				double dFidIncrement = vvRightSensor.rGetFidIncr();

				if (dFidIncrement == -1e32)
				{
					dFidIncrement = 1.0;
				}

				vvAdjustedRightSensor.SetFidStart(dFidStart);
				vvAdjustedRightSensor.SetFidIncr(dFidIncrement);

				vvAdjustedRightSensor.Copy(vvRightSensor);

				if (dCorrection != -1e32)
				{
					// Add correction.
					vvAdjustedRightSensor.Trans(dCorrection, 1.0);
				}
				else
				{
					// Dummy...
					vvAdjustedRightSensor.FillReal(-1e32);
				}
			}
			catch (Exception exp)
			{
				// Releases the partly built VV so the caller's ref is null before the exception
				// propagates.
				if (vvAdjustedRightSensor != null) { vvAdjustedRightSensor.Dispose(); vvAdjustedRightSensor = null; }

				throw exp;
			}
		}

		int CreateTemporaryChannel(CDB db, ref string strTempChannel)
		{
			int iCounter = 0;

			while (db.iExistChan(strTempChannel) == 1)
			{
				strTempChannel = "_" + strTempChannel;

				if (iCounter++ == 10) // Just in case a user has accidentally kicked this off so many times that channel name gets too long...
				{
					throw new Exception("Too many temporary channels have been created in the database. Please, manually delete the temporary channels (ending in " + strTempChannel.TrimStart('_') + ") and try again.");
				}
			}

			int iChan = GdbUtils.Instance.CreateChan(db, strTempChannel);

			if (iChan == -1)
			{
				throw new Exception("Could not create temporary channel: " + strTempChannel);
			}

			return iChan;
		}

		/// <summary>
		/// Works on a copy so the caller's difference VV keeps its dummies. Dummies are removed and
		/// the rest sorted before the middle is picked, and -1e32 is returned when nothing but
		/// dummies remains.
		/// </summary>
		private double CalculateMedian(CVV vv)
		{
			if (vv == null || vv.iLength() == 0)
			{
				throw new Exception("Median cannot be calculated for an empty VV.");
			}

			double dMedian = -1e32;

			int iLen = vv.iLength();

			CVV vvTempStore = null;

			try
			{
				// Copy the class level array to avoid replacing dummy values...
				vvTempStore = CVV.Create(1, iLen);
				vvTempStore.Copy(vv);

				CVVU.RemoveDummy(vvTempStore);

				iLen = vvTempStore.iLength();

				if (iLen > 0)
				{
					vvTempStore.Sort(0);

					if (iLen % 2 == 0)
					{
						// Even count: the two middle values are averaged, so sorted [1,3,4,9]
						// gives (3+4)/2 = 3.5.
						dMedian = (vvTempStore.rGetReal((iLen / 2) - 1) + vvTempStore.rGetReal(((iLen / 2) + 1) - 1)) / 2.0;
					}
					else
					{
						// Odd count: sorted [1,3,4] uses index (3+1)/2-1 = 1, giving 3.
						dMedian = vvTempStore.rGetReal(((iLen + 1) / 2) - 1);
					}
				}
			}
			finally
			{
				if (vvTempStore != null) vvTempStore.Dispose();
			}

			return dMedian;
		}
		#endregion

		/// <summary>
		/// Designer setup. It also declares the settings parameters: three sensor names bound to
		/// the combos, CONSTANT bound to the edit with a default of -1e32, and METHOD with no bound
		/// control and a default of 0.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
			this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
			this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
			this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
			this.m_lblLeftSensor = new Ixritra.GX.Controls.LabelControl();
			this.m_lblRightSensor = new Ixritra.GX.Controls.LabelControl();
			this.m_cmbLeftSensor = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_cmbRightSensor = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_lblOutputRightSensor = new Ixritra.GX.Controls.LabelControl();
			this.m_cmbOutputRightSensor = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_lblMethod = new Ixritra.GX.Controls.LabelControl();
			this.m_rbMedian = new Ixritra.GX.Controls.RadioButtonControl();
			this.m_rbMean = new Ixritra.GX.Controls.RadioButtonControl();
			this.m_rbConstant = new Ixritra.GX.Controls.RadioButtonControl();
			this.m_editConstant = new Ixritra.GX.Controls.EditRealControl();
			this.ini = new Ixritra.GX.Controls.INI(this.components);
			this.m_panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_panelButtons
			// 
			this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_panelButtons.Controls.Add(this.m_btnOK);
			this.m_panelButtons.Controls.Add(this.m_btnCancel);
			this.m_panelButtons.Location = new System.Drawing.Point(0, 171);
			this.m_panelButtons.Name = "m_panelButtons";
			this.m_panelButtons.Size = new System.Drawing.Size(381, 47);
			this.m_panelButtons.TabIndex = 40;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.m_btnOK.Location = new System.Drawing.Point(207, 12);
			this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 45;
			this.m_btnOK.Text = "&OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(286, 12);
			this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 50;
			this.m_btnCancel.Text = "&Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_lblLeftSensor
			// 
			this.m_lblLeftSensor.BuddyControl = this.m_cmbLeftSensor;
			this.m_lblLeftSensor.Location = new System.Drawing.Point(18, 16);
			this.m_lblLeftSensor.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblLeftSensor.Name = "m_lblLeftSensor";
			this.m_lblLeftSensor.Size = new System.Drawing.Size(65, 13);
			this.m_lblLeftSensor.TabIndex = 13;
			this.m_lblLeftSensor.Text = "Left sensor:";
			// 
			// m_lblRightSensor
			// 
			this.m_lblRightSensor.BuddyControl = this.m_cmbRightSensor;
			this.m_lblRightSensor.Location = new System.Drawing.Point(18, 41);
			this.m_lblRightSensor.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblRightSensor.Name = "m_lblRightSensor";
			this.m_lblRightSensor.Size = new System.Drawing.Size(71, 13);
			this.m_lblRightSensor.TabIndex = 16;
			this.m_lblRightSensor.Text = "Right sensor:";
			// 
			// m_cmbLeftSensor
			// 
			this.m_cmbLeftSensor.DataSource = null;
			this.m_cmbLeftSensor.DefaultValue = "";
			this.m_cmbLeftSensor.ErrorProviderBuddy = null;
			this.m_cmbLeftSensor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbLeftSensor.Force = true;
			this.m_cmbLeftSensor.Location = new System.Drawing.Point(181, 13);
			this.m_cmbLeftSensor.Name = "m_cmbLeftSensor";
			this.m_cmbLeftSensor.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.m_cmbLeftSensor.Required = true;
			this.m_cmbLeftSensor.Size = new System.Drawing.Size(180, 21);
			this.m_cmbLeftSensor.TabIndex = 5;
			// 
			// m_cmbRightSensor
			// 
			this.m_cmbRightSensor.DataSource = null;
			this.m_cmbRightSensor.DefaultValue = "";
			this.m_cmbRightSensor.ErrorProviderBuddy = null;
			this.m_cmbRightSensor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbRightSensor.Force = true;
			this.m_cmbRightSensor.Location = new System.Drawing.Point(181, 38);
			this.m_cmbRightSensor.Name = "m_cmbRightSensor";
			this.m_cmbRightSensor.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.m_cmbRightSensor.Required = true;
			this.m_cmbRightSensor.Size = new System.Drawing.Size(180, 21);
			this.m_cmbRightSensor.TabIndex = 10;
			// 
			// m_lblOutputRightSensor
			// 
			this.m_lblOutputRightSensor.BuddyControl = this.m_cmbOutputRightSensor;
			this.m_lblOutputRightSensor.Location = new System.Drawing.Point(18, 66);
			this.m_lblOutputRightSensor.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblOutputRightSensor.Name = "m_lblOutputRightSensor";
			this.m_lblOutputRightSensor.Size = new System.Drawing.Size(158, 13);
			this.m_lblOutputRightSensor.TabIndex = 20;
			this.m_lblOutputRightSensor.Text = "Output (adjusted) right sensor:";
			// 
			// m_cmbOutputRightSensor
			// 
			this.m_cmbOutputRightSensor.DataSource = null;
			this.m_cmbOutputRightSensor.DefaultValue = "";
			this.m_cmbOutputRightSensor.ErrorProviderBuddy = null;
			this.m_cmbOutputRightSensor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbOutputRightSensor.Force = false;
			this.m_cmbOutputRightSensor.Location = new System.Drawing.Point(181, 63);
			this.m_cmbOutputRightSensor.Name = "m_cmbOutputRightSensor";
			this.m_cmbOutputRightSensor.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
			this.m_cmbOutputRightSensor.Required = true;
			this.m_cmbOutputRightSensor.Size = new System.Drawing.Size(180, 21);
			this.m_cmbOutputRightSensor.TabIndex = 15;
			// 
			// m_lblMethod
			// 
			this.m_lblMethod.Location = new System.Drawing.Point(18, 96);
			this.m_lblMethod.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblMethod.Name = "m_lblMethod";
			this.m_lblMethod.Size = new System.Drawing.Size(47, 13);
			this.m_lblMethod.TabIndex = 23;
			this.m_lblMethod.Text = "Method:";
			// 
			// m_rbMedian
			// 
			this.m_rbMedian.AutoSize = true;
			this.m_rbMedian.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_rbMedian.Checked = true;
			this.m_rbMedian.EnumValue = -2147483647;
			this.m_rbMedian.ErrorProviderBuddy = null;
			this.m_rbMedian.Location = new System.Drawing.Point(181, 94);
			this.m_rbMedian.MaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbMedian.MinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbMedian.Name = "m_rbMedian";
			this.m_rbMedian.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbMedian.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbMedian.Size = new System.Drawing.Size(59, 17);
			this.m_rbMedian.TabIndex = 20;
			this.m_rbMedian.Text = "Median";
			// 
			// m_rbMean
			// 
			this.m_rbMean.AutoSize = true;
			this.m_rbMean.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_rbMean.EnumValue = -2147483647;
			this.m_rbMean.ErrorProviderBuddy = null;
			this.m_rbMean.Location = new System.Drawing.Point(181, 115);
			this.m_rbMean.MaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbMean.MinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbMean.Name = "m_rbMean";
			this.m_rbMean.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbMean.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbMean.Size = new System.Drawing.Size(51, 17);
			this.m_rbMean.TabIndex = 25;
			this.m_rbMean.Text = "Mean";
			// 
			// m_rbConstant
			// 
			this.m_rbConstant.AutoSize = true;
			this.m_rbConstant.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_rbConstant.EnumValue = -2147483647;
			this.m_rbConstant.ErrorProviderBuddy = null;
			this.m_rbConstant.Location = new System.Drawing.Point(181, 136);
			this.m_rbConstant.MaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbConstant.MinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbConstant.Name = "m_rbConstant";
			this.m_rbConstant.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.m_rbConstant.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.m_rbConstant.Size = new System.Drawing.Size(69, 17);
			this.m_rbConstant.TabIndex = 30;
			this.m_rbConstant.Text = "Constant";
			this.m_rbConstant.CheckedChanged += new System.EventHandler(this.m_rbConstant_CheckedChanged);
			// 
			// m_editConstant
			// 
			this.m_editConstant.Enabled = false;
			this.m_editConstant.ErrorProviderBuddy = null;
			this.m_editConstant.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_editConstant.Location = new System.Drawing.Point(254, 135);
			this.m_editConstant.MaximumLength = 32767;
			this.m_editConstant.Name = "m_editConstant";
			this.m_editConstant.Required = false;
			this.m_editConstant.Size = new System.Drawing.Size(107, 21);
			this.m_editConstant.TabIndex = 35;
			// 
			// ini
			// 
			this.ini.ContainerControl = this;
			this.ini.GroupName = "UXO_LEVEL_MAG_SENSORS";
			this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
			intParameter1.BuddyControl = null;
			intParameter1.DefaultValue = 0;
			intParameter1.HelpDescription = "(none)";
			intParameter1.Name = "METHOD";
			this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1};
			realParameter1.BuddyControl = this.m_editConstant;
			realParameter1.DefaultValue = -1E+32;
			realParameter1.HelpDescription = "(none)";
			realParameter1.Name = "CONSTANT";
			this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1};
			stringParameter1.BuddyControl = this.m_cmbLeftSensor;
			stringParameter1.DefaultValue = "";
			stringParameter1.HelpDescription = "(none)";
			stringParameter1.Name = "LEFT_SENSOR";
			stringParameter2.BuddyControl = this.m_cmbRightSensor;
			stringParameter2.DefaultValue = "";
			stringParameter2.HelpDescription = "(none)";
			stringParameter2.Name = "RIGHT_SENSOR";
			stringParameter3.BuddyControl = this.m_cmbOutputRightSensor;
			stringParameter3.DefaultValue = "";
			stringParameter3.HelpDescription = "(none)";
			stringParameter3.Name = "OUTPUT_RIGHT_SENSOR";
			this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3};
			// 
			// UxoLevelMagSensors
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(381, 218);
			this.Controls.Add(this.m_editConstant);
			this.Controls.Add(this.m_rbConstant);
			this.Controls.Add(this.m_rbMean);
			this.Controls.Add(this.m_rbMedian);
			this.Controls.Add(this.m_lblMethod);
			this.Controls.Add(this.m_cmbOutputRightSensor);
			this.Controls.Add(this.m_lblOutputRightSensor);
			this.Controls.Add(this.m_cmbRightSensor);
			this.Controls.Add(this.m_cmbLeftSensor);
			this.Controls.Add(this.m_lblRightSensor);
			this.Controls.Add(this.m_lblLeftSensor);
			this.Controls.Add(this.m_panelButtons);
			this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOLEVELMAGSENSORS_RUN";
			this.Name = "UxoLevelMagSensors";
			this.Text = "Level Mag Sensors";
			this.m_panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
