/*
 * A dialog that runs one of four filter GXs (NLFILT, ROLLINGSTATS, LOWPASS or BSPLINE) on an input
 * channel into a temporary channel. For each valid selected line, it then combines the input with
 * the filtered values through CVV.Subtract and writes the result to an output channel. Run drives
 * the flow: InitializeForm checks the database and fills the controls, the dialog is shown only in
 * interactive mode, and Execute does the work when the result is OK. Settings live in the INI
 * group UXO_REMOVE_BACKGROUND_MAG, and sentinel defaults make Execute estimate the wavelength and
 * tolerance from data. m_hDB is shared by every database method, and each one assigns it from
 * m_hEDB.Lock and unlocks in a finally block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Ixritra.GX;
using Ixritra.GX.Controls;
using Ixritra.GX.CS.SELLANO;
using Ixritra.GX.CS.SELLANO.Properties;

namespace Ixritra.GX.CS.UXO
{
  /// <summary>
  /// Summary description for UxoRemoveBackground.
  /// </summary>
  public class UxoRemoveBackgroundMag : Ixritra.GX.Controls.BaseForm
  {

    #region Added from microdata

    // Overload for enum value
    public static string GetStringValue(Enum value)
    {
      // Stays null when the enum field carries no StringValueAttribute, and callers then receive
      // null.
      string output = null;
      Type type = value.GetType();

      //Look for our 'StringValueAttribute' 

      //in the field's custom attributes

      System.Reflection.FieldInfo fi = type.GetField(value.ToString());
      // Reflection reads the attribute from the enum field whose name matches value.ToString(),
      // without inheritance, and only the first match is used; FilterMethods.RollingStats yields
      // "Rolling stats".
      StringValueAttribute[] attrs =
      fi.GetCustomAttributes(typeof(StringValueAttribute),
                              false) as StringValueAttribute[];
      if (attrs.Length > 0)
      {
        output = attrs[0].Value;
      }

      return output;
    }

    /// <summary>
    /// The StringValue texts are shown in m_cmbMethod and compared as literals in Execute and
    /// m_cmbMethod_SelectedValueChanged, so a changed text must be changed in all three places;
    /// declaration order sets the combo order.
    /// </summary>
    private enum FilterMethods {
		  [StringValue("Non-Linear")] NLFilt,
		  [StringValue("Rolling stats")] RollingStats,
		  [StringValue("High-pass")] HighPass,
      [StringValue("B-Spline")] Bspline
		} // FilterMethods

    // Custom attribute to store a string for an enum value.
    public class StringValueAttribute : System.Attribute {
		  private string _value;
  		
		  public StringValueAttribute(string value) {
			  _value = value;
		  } // StringValueAttribute

		  public string Value {
			  get { 
				  return _value; 
			  }
		  } // Value
	  } // StringValueAttribute
            
    #endregion

    /// <summary>
    /// These equal the INI and control defaults of BACKGROUND_WAVELENGTH and TOLERANCE, and Execute
    /// treats a control value equal to them as unset and estimates one from data.
    /// </summary>
    private const int    iDUMMY = -2147483647;
    private const double rDUMMY = -1.0E+32;

    /// <summary>
    /// Obtained in InitializeForm; every database lock in this dialog is taken through this handle.
    /// </summary>
    private Ixritra.Desktop.GXNet.CEDB      m_hEDB = null;
    /// <summary>
    /// Shared by bValidateOutputChannel, Execute, iSetBackgroundWavelength and rSetTolerance, each
    /// of which assigns it from m_hEDB.Lock and releases the lock in its finally block.
    /// </summary>
    private GeoEngine.Core.GXNet.CDB        m_hDB = null;

    /// <summary>
    /// Filled by IGetName in InitializeForm and passed to the uceutils and GdbUtils helpers that
    /// look up channels by database name.
    /// </summary>
    private string      m_strDBName;
		/// <summary>
		/// These hold the last names read from the input, output and method combos, and Execute
		/// re-reads all three before filtering.
		/// </summary>
		private string      m_strInCh = string.Empty;
		private string      m_strOutCh = string.Empty;
		private string      m_strMethod = string.Empty;

		#region Windows Form Designer generated code
		#endregion


    #region Constructor

    /// <summary>
    /// client dialog constructor
    /// </summary>
    public UxoRemoveBackgroundMag()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Runs after InitializeComponent because the controls it acts on are created there.
      TranslateControls();
    }


    /// <summary>
    /// Construtor
    /// </summary>
    /// <param name="iGeo">Must be passed to the same argument of the BaseForm constructor</param>
		public UxoRemoveBackgroundMag(int iGeo)
			: base(iGeo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			TranslateControls();
		}
		#endregion

    #region Protected Extensions

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container, which owns the INI helper, is released only on explicit
			// disposal.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

    #endregion
    #region Object Model (Public Methods)
   
    /// <summary>
    /// Called when the dialog is first loaded.
    /// </summary>
    protected override void InitializeForm()
    {
      // Call the base 
      base.InitializeForm();

      // Open the database
      try 
      {
        // A failure to get the current database is handed to CSYS.Cancel instead of propagating.
        m_hEDB = Ixritra.Desktop.GXNet.CEDB.Current();
      } 
      catch 
      {
        GeoEngine.Core.GXNet.CSYS.Cancel();
      }

      m_hEDB.IGetName(ref m_strDBName);

      // The wavelength estimate reads the X and Y channels, so a database without them is rejected
      // before the dialog opens.
      if (false == uceutils.DbHasXYChannels(m_strDBName))
      {
        GeoEngine.Core.GXNet.CSYS.Abort("Failed to find X,Y channels.");
      }

      // The selected-line list is only probed for emptiness here; the using block disposes it, and
      // Execute and the estimators build their own lists later.
      using (GeoEngine.Core.GXNet.CLST hLst = uceutils.GetSymbList(m_strDBName, GdbSymbEnum.SelectedLine, false))
      {
			  if (hLst == null || hLst.iSize() == 0)
				  GeoEngine.Core.GXNet.CSYS.Abort("No line is selected.");
      }

      // Initialize the dialog
      uceutils.FillListControl(m_cmbInputChannel, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
      // Both channel combos get the same numeric non-array channel list, and all combos are filled
      // before the INI sync so stored names are applied to populated lists.
      uceutils.FillListControl(m_cmbOutputChannel, m_strDBName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
      FillFilterMethodComboBox();

      // Prepare the INI components to match settings on disk
      ini.SyncCurrentControlsToMatchDisk();

    } // InitializeForm


	  /// <summary>
	  /// The base INI validation runs first, and the output channel is checked only if it passed;
	  /// with bUseErrorProvider false, as in batch Execute, the overwrite prompt is skipped.
	  /// </summary>
	  public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
	  {
		  bool bResult = true;

		  // base validation
		  if (base.bValidateDialog(ref strINIError, bUseErrorProvider) == false)
      {
			  bResult = false;
      }
		
		  if (bResult)
      {
			  if (bResult && !bValidateOutputChannel(bUseErrorProvider))
            bResult = false;
      }

		  return bResult;
	  } // bValidateDialog


    /// <summary>
    /// Returns false only when the output channel exists and the user answers No, in which case the
    /// output combo is marked with an error; without the error provider an existing channel is
    /// simply written over later.
    /// </summary>
    private bool bValidateOutputChannel(bool bUseErrorProvider)
    {
      bool bResult = true;
      string strNonExistentMsg = "Please provide a non-existent channel name.";
      string strExistMsg = "The output channel specified already exists. Do you want to overwrite it?";

      try
      {
        // The lock is released in finally, but the handle is not disposed here.
        m_hDB = m_hEDB.Lock();

        m_strOutCh = m_cmbOutputChannel.strGetName();

        if (bUseErrorProvider && 1 == m_hDB.iExistSymb(m_strOutCh, 2))
        {
          if (System.Windows.Forms.MessageBox.Show(strExistMsg, "Overwrite channel",
            System.Windows.Forms.MessageBoxButtons.YesNo,
            System.Windows.Forms.MessageBoxIcon.Question) ==  System.Windows.Forms.DialogResult.No)
          {
            bResult = false;
            ControlErrorProvider.SetError(m_cmbOutputChannel, strNonExistentMsg);
            m_cmbOutputChannel.FormatINIErrorString(strNonExistentMsg);
          }
        }
      }
      finally
      {
        if (m_hDB != null)
        {
          m_hDB.UnLockAllSymb();
        	m_hEDB.UnLock();
        }
      }

      return bResult;
    } // bValidateOutputChannel

		/// <summary>
		/// Run the dialog box
		/// </summary>
		[GeoEngine.Core.GXNet.CGXAttribute("")]
		public void Run()
		{
			// Starts as OK so that batch runs, which skip ShowDialog, fall through to Execute.
			DialogResult eResult = DialogResult.OK;

			try
			{

				InitializeForm();

				// show the dialog if we are not in batch mode.
				if (GeoEngine.Core.GXNet.CSYS.iInteractive() != 0) 
        {
          // Only interactive sessions see the dialog; otherwise the else branch refreshes the
          // controls from the INI values.
          eResult = this.ShowDialog();
        }
        else
          ini.RefreshControls();
			}
			catch (ApplicationException e)
			{
				// An ApplicationException with an empty message acts as a quiet cancel that skips
				// Execute, while any other message aborts.
				if (e.Message.Length > 0)
				{
					GeoEngine.Core.GXNet.CSYS.Abort(e.Message);
				}
				else
				{
					eResult = DialogResult.Cancel;
				}
			}
			catch (Exception e)
			{
				// Other exceptions abort with their message wrapped by CreateGXFailureMessage.
				GeoEngine.Core.GXNet.CSYS.Abort(CreateGXFailureMessage(e.Message));
			}

			if (eResult == DialogResult.OK)
			{
				try
				{
					Execute();
				}
				catch (Exception e)
				{
					// An error from Execute with an empty message is dropped without an abort.
					if (e.Message.Length > 0)
					{
						GeoEngine.Core.GXNet.CSYS.Abort(e.Message);
					}
				}
			}

		} // RUN

		private void Execute()
		{
			string strError = string.Empty;
      // Batch runs never pass through m_btnOK_Click, so validation happens here; interactive runs
      // were validated when OK was pressed.
      if (GeoEngine.Core.GXNet.CSYS.iInteractive() == 0 && !bValidateDialog(ref strError, false))
			  GeoEngine.Core.GXNet.CSYS.Abort(strError);

      m_strInCh = m_cmbInputChannel.strGetName();
      m_strOutCh = m_cmbOutputChannel.strGetName();
			m_strMethod = m_cmbMethod.strGetName();

			int    iRadius = m_editBackgroundWavelength.iGetValue();
			double rTolerance = m_editTolerance.dGetValue();
			double rSmoothness = m_editSmoothness.dGetValue();
			double rTension = m_editTension.dGetValue();

			// Only the three window-based methods use the wavelength, while B-Spline uses
			// smoothness and tension instead.
			if (m_strMethod == "Non-Linear" || m_strMethod == "Rolling stats" || m_strMethod == "High-pass") {
				if (iRadius == iDUMMY)
					iRadius = iSetBackgroundWavelength();
			}

			// Tolerance is estimated only for the non-linear filter, and the B-Spline fallback of
			// 0.9 matches the INI defaults and the calculator buttons.
			if (m_strMethod == "Non-Linear" && rTolerance == rDUMMY)
				rTolerance = rSetTolerance();

			if (m_strMethod == "B-Spline" && rSmoothness == rDUMMY)
				rSmoothness = 0.9;

			if (m_strMethod == "B-Spline" && rTension == rDUMMY)
				rTension = 0.9;

      int iInchan = 0;
      int iFchan = 0;
      int iOutChan = 0;
      GeoEngine.Core.GXNet.CVV hVVIn = null;
      GeoEngine.Core.GXNet.CVV hVVF = null;
      GeoEngine.Core.GXNet.CVV hVVOut = null;
      GeoEngine.Core.GXNet.CLST hLst = null;
      // The filter GX writes to this temporary channel; for input MAG it is _MAG_filtered, and the
      // finally block deletes it whether or not the run succeeded.
      string strF = "_" + m_strInCh + "_filtered";
      try
      {
				// Interactive mode is switched off while each GX runs so it takes the parameters
				// set here; it is switched back on only if the session was interactive and not
				// recording a script.
				bool bRestoreInteractive = (GeoEngine.Core.GXNet.CSYS.iInteractive() == 1 && GeoEngine.Core.GXNet.CSYS.iScriptRecord() == 0 ? true : false);
        if (m_strMethod == "Non-Linear")
        {
          string strgx = "NLFILT";
          string strpfile = "_nfilt_params_uxoremovebackgroundmag.txt";
          // Each branch saves the GX group's current parameters to a scratch file at a relative
          // path before overwriting them and reloads the file after the run, so the values set
          // here do not remain in that group.
          if (File.Exists(strpfile))
						  File.Delete(strpfile);

          GeoEngine.Core.GXNet.CSYS.SaveParm(strpfile, 0, strgx);
					GeoEngine.Core.GXNet.CSYS.SetInteractive(0);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "IN", m_strInCh);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "OUT", strF);
          GeoEngine.Core.GXNet.CSYS.SetInt(strgx, "WIDTH", iRadius);
					GeoEngine.Core.GXNet.CSYS.SetReal(strgx, "TOLERANCE", rTolerance);

					// A non-zero return from iRunGX becomes an exception, which leaves the
					// temporary channel for the finally block to remove.
					if (GeoEngine.Core.GXNet.CSYS.iRunGX("nlfilt") != 0)
						throw new System.Exception("Error while running NLFILT GX.");

          GeoEngine.Core.GXNet.CSYS.LoadParm(strpfile, strgx);

					File.Delete(strpfile);

					if (bRestoreInteractive)
						GeoEngine.Core.GXNet.CSYS.SetInteractive(1);
        }

				if (m_strMethod == "Rolling stats")
        {
          string strgx = "ROLLINGSTATS";
          string strpfile = "_rollingstats_params_uxoremovebackgroundmag.txt";
          if (File.Exists(strpfile))
						  File.Delete(strpfile);

          GeoEngine.Core.GXNet.CSYS.SaveParm(strpfile, 0, strgx);
					GeoEngine.Core.GXNet.CSYS.SetInteractive(0);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "IN", m_strInCh);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "OUT", strF);
          GeoEngine.Core.GXNet.CSYS.SetInt(strgx, "WIDTH", iRadius);
          GeoEngine.Core.GXNet.CSYS.SetInt(strgx, "STATISTIC", 6);
          GeoEngine.Core.GXNet.CSYS.SetInt(strgx, "SHRINK", 0);

					if (GeoEngine.Core.GXNet.CSYS.iRunGX("rollingstats") != 0)
						throw new System.Exception("Error while running ROLLINGSTATS GX.");

          GeoEngine.Core.GXNet.CSYS.LoadParm(strpfile, strgx);
					File.Delete(strpfile);

          if (bRestoreInteractive)
						GeoEngine.Core.GXNet.CSYS.SetInteractive(1);
				}

				if (m_strMethod == "High-pass") {
          // The High-pass choice runs the LOWPASS GX, passing the wavelength as CUTOFF and writing
          // into the same temporary channel.
          string strgx = "LOWPASS";
          string strpfile = "_highpass_params_uxoremovebackgroundmag.txt";
          if (File.Exists(strpfile))
						  File.Delete(strpfile);

          GeoEngine.Core.GXNet.CSYS.SaveParm(strpfile, 0, strgx);
					GeoEngine.Core.GXNet.CSYS.SetInteractive(0);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "IN", m_strInCh);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "OUT", strF);
          GeoEngine.Core.GXNet.CSYS.SetInt(strgx, "CUTOFF", iRadius);

					if (GeoEngine.Core.GXNet.CSYS.iRunGX("lowpass") != 0)
						throw new System.Exception("Error while running HIGHPASS GX.");

          GeoEngine.Core.GXNet.CSYS.LoadParm(strpfile, strgx);
					File.Delete(strpfile);

          if (bRestoreInteractive)
						GeoEngine.Core.GXNet.CSYS.SetInteractive(1);
				}

				if (m_strMethod == "B-Spline") {
          string strgx = "BSPLINE";
          string strpfile = "_bspline_params_uxoremovebackgroundmag.txt";
          if (File.Exists(strpfile))
						  File.Delete(strpfile);

          GeoEngine.Core.GXNet.CSYS.SaveParm(strpfile, 0, strgx);
					GeoEngine.Core.GXNet.CSYS.SetInteractive(0);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "IN", m_strInCh);
          GeoEngine.Core.GXNet.CSYS.SetString(strgx, "OUT", strF);
          GeoEngine.Core.GXNet.CSYS.SetReal(strgx, "SMOOTH", rSmoothness);
          GeoEngine.Core.GXNet.CSYS.SetReal(strgx, "TAU", rTension);

					if (GeoEngine.Core.GXNet.CSYS.iRunGX("bspline") != 0)
						throw new System.Exception("Error while running BSPLINE GX.");

					GeoEngine.Core.GXNet.CSYS.LoadParm(strpfile, strgx);
					File.Delete(strpfile);

          if (bRestoreInteractive)
						GeoEngine.Core.GXNet.CSYS.SetInteractive(1);
				}

				// Locked only after the GX run has produced the filtered channel that FindChan
				// locates below.
				m_hDB = m_hEDB.Lock();

        // CreateChan is called for the output channel whether or not it exists, since validation
        // has already allowed an overwrite.
        Ixritra.GX.CS.Geo.GdbUtils.Instance.CreateChan(m_hDB, m_strOutCh);

        iInchan = m_hDB.FindChan(m_strInCh);
        iFchan = m_hDB.FindChan(strF);
        iOutChan = m_hDB.FindChan(m_strOutCh);  

				GeoEngine.Core.GXNet.CSYS.Progress(1);
				// Column 1 of this selected-line list holds the line symbol and column 0 its name,
				// which is used for the progress text.
				hLst = GeoEngine.Core.GXNet.CLST.Create(4096);
				m_hDB.SelectedLineLST(hLst);
        int iSize = hLst.iSize();

				for (int i = 0; i < hLst.iSize(); i++) {
					int iLine = hLst.iGetInt(1, i);
					// Invalid lines in the selection are skipped without a message.
					if (m_hDB.iIsLineValid(iLine) == 1) {
            string strLine = string.Empty;
						hLst.GtItem(0, i, ref strLine);
						// On each line, the line and the output channel are write-locked and the
						// input and filtered channels read-locked, and all four are unlocked at
						// the end of the iteration.
						m_hDB.LockSymb(iLine, 1, -1); // Line writing enabled
						GeoEngine.Core.GXNet.CSYS.ProgName("Removing background for line: " + strLine + ", channel: " + m_strInCh, 0);
						GeoEngine.Core.GXNet.CSYS.ProgUpdateL(i, iSize);

						// Lock channel for read access
						m_hDB.LockSymb(iInchan, 0, -1);
						m_hDB.LockSymb(iFchan, 0, -1);
						m_hDB.LockSymb(iOutChan, 1, -1); // Channel writing enabled

            // A fresh vector is created for each line and the previous one disposed, so only the
            // last set remains for the finally block to dispose.
            if (hVVIn != null)
							hVVIn.Dispose();
            hVVIn = GeoEngine.Core.GXNet.CVV.Create(1, 0);

						m_hDB.GetChanVV(iLine, iInchan, hVVIn);
            if (hVVF != null)
							hVVF.Dispose();
						hVVF = GeoEngine.Core.GXNet.CVV.Create(1, 0);

            m_hDB.GetChanVV(iLine, iFchan, hVVF);
            if (hVVOut != null)
							hVVOut.Dispose();
						hVVOut = GeoEngine.Core.GXNet.CVV.Create(1, 0);

            // The filtered vector is combined with the input through Subtract, and the result is
            // written to the output channel for this line.
            hVVIn.Subtract(hVVF, hVVOut);

            m_hDB.PutChanVV(iLine, iOutChan, hVVOut);

						// The output channel is tagged with the run name on every processed line,
						// not once.
						m_hDB.EasyMakerSymb(iOutChan, _("Remove Background"), "UXO_REMOVE_BACKGROUND_MAG;");
						m_hDB.UnLockSymb(iInchan);
						m_hDB.UnLockSymb(iFchan);
						m_hDB.UnLockSymb(iOutChan);
            m_hDB.UnLockSymb(iLine);

					}
				}
				GeoEngine.Core.GXNet.CSYS.Progress(0);

				// Unlocking, disposing and nulling the handle here keeps the finally block from
				// unlocking it a second time.
				if (m_hDB != null)
				{
					m_hDB.UnLockAllSymb();
					m_hEDB.UnLock();
          m_hDB.Dispose();
          m_hDB = null;
				}

				// The temporary channel is unloaded from the view before the finally block deletes
				// it, and the input and output channels are loaded.
				m_hEDB.UnLoadChan(strF);

				m_hEDB.LoadChan(m_strInCh);
				m_hEDB.LoadChan(m_strOutCh);
			}
      finally
      {
				if (m_hDB != null)
				{
					m_hDB.UnLockAllSymb();
					m_hEDB.UnLock();
				}

				// Runs on success and on failure alike, so no _<input>_filtered channel is left
				// behind.
				if (Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(m_strDBName, strF))
          Ixritra.GX.CS.Geo.GdbUtils.Instance.DeleteChan(m_strDBName, strF);

        if (hLst != null) hLst.Dispose();
        if (hVVIn != null) hVVIn.Dispose();
        if (hVVF != null) hVVF.Dispose();
        if (hVVOut != null) hVVOut.Dispose();
			}

		} // Execute

		/// <summary>
		/// Setting DialogResult to None keeps the dialog open when validation fails or an error
		/// occurs; otherwise the button's OK result closes it.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!this.bValidateDialog())
				{
					this.DialogResult = DialogResult.None;
					return;
				}

        m_strInCh = m_cmbInputChannel.strGetName();
        // The input channel name is written to the INI group directly before the rest of the
        // controls are synced to disk.
        GeoEngine.Core.GXNet.CSYS.SetString("UXO_REMOVE_BACKGROUND_MAG", "INPUT_CHANNEL", m_strInCh);
				ini.SyncDiskToMatchCurrentControls();
			}
			catch (Exception ex)
			{

				if (ex.Message.Length > 0)
					MessageBox.Show(ex.Message,
						this.Text,
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand);

				GeoEngine.Core.GXNet.CSYS.iClearErrAP();

				// must set to none so that we don't exit the dialog                    
				this.DialogResult = DialogResult.None;
			}
		}

		private void FillFilterMethodComboBox()
		{
			// Adds one display string per FilterMethods value in declaration order: Non-Linear,
			// Rolling stats, High-pass, B-Spline.
			Array arrMethods = Enum.GetValues(typeof(FilterMethods));
			for (int i = 0; i < arrMethods.Length; i++) {
				FilterMethods method = (FilterMethods)arrMethods.GetValue(i);
				m_cmbMethod.AddItem(GetStringValue(method));
			}
		}

		private void m_editBackgroundWavelength_BtnClick(object sender, System.EventArgs e)
		{
			// Compute background wavelength from data
			int iVal = iSetBackgroundWavelength();
			// The field and its error mark are updated only when the estimate differs from the
			// iDUMMY sentinel.
			if (iVal != iDUMMY) {
				m_editBackgroundWavelength.SetValue(iVal);
				ControlErrorProvider.SetError(m_editBackgroundWavelength, "");
			}
		} // m_editBackgroundWavelength_BtnClick

		private void m_editTolerance_BtnClick(object sender, System.EventArgs e)
		{
			// rSetTolerance reads statistics from the input channel, so an input must be chosen
			// first; the wavelength estimate needs no channel because it uses X and Y.
			if (m_cmbInputChannel.SelectedIndex == -1)
			{
				ControlErrorProvider.SetError(m_cmbInputChannel, "Select an item.");
				return;
			}

      double rVal = rSetTolerance();
      if (rVal != rDUMMY)
			{
				m_editTolerance.SetValue(rVal);
				ControlErrorProvider.SetError(m_editTolerance, "");
			}
		} // m_editTolerance_BtnClick

		private void m_editSmoothness_BtnClick(object sender, System.EventArgs e)
		{
			// The smoothness and tension buttons just restore 0.9, the same value Execute
			// substitutes when the field holds rDUMMY.
			m_editSmoothness.SetValue(0.9);
			ControlErrorProvider.SetError(m_editSmoothness, "");
		}

		private void m_editTension_BtnClick(object sender, System.EventArgs e)
		{
			m_editTension.SetValue(0.9);
			ControlErrorProvider.SetError(m_editTension, "");
		}

		private void m_cmbInputChannel_SelectedValueChanged(object sender, System.EventArgs e)
		{
			m_strInCh = m_cmbInputChannel.strGetName();
			m_strInCh.Trim();
			// Proposes an output name from the input, so MAG gives MAG_Lev, and applies it only
			// when an input name is present.
			string sOutputChan = m_strInCh + "_Lev";
			if (m_strInCh.Length > 0) 
        m_cmbOutputChannel.SetCurrentValue(sOutputChan);
		} // m_cmbInputChannel_SelectedValueChanged

		private void m_cmbMethod_SelectedValueChanged(object sender, System.EventArgs e)
		{
			m_strMethod = m_cmbMethod.strGetName();
			// Tolerance shares a position with tension, and wavelength shares one with smoothness,
			// so each method shows one field of each pair and hides the other; a name matching no
			// branch leaves visibility as it was.
			if (m_strMethod == "Non-Linear") {
				m_editBackgroundWavelength.Enabled = true;
				m_editBackgroundWavelength.Show();
				m_lblBackgroundWavelength.Show();
				m_editTolerance.Enabled = true;
				m_editTolerance.Show();
				m_lblTolerance.Show();
				m_editSmoothness.Hide();
				m_editSmoothness.Hide();
				m_lblSmoothness.Hide();
				m_editTension.Hide();
				m_lblTension.Hide();
			}

			if (m_strMethod == "Rolling stats" || m_strMethod == "High-pass") {
				m_editBackgroundWavelength.Enabled = true;
				m_editBackgroundWavelength.Show();
				m_lblBackgroundWavelength.Show();
				m_editTolerance.Enabled = false;
				m_editTolerance.Hide();
				m_lblTolerance.Hide();
				m_editSmoothness.Hide();
				m_lblSmoothness.Hide();
				m_editTension.Hide();
				m_lblTension.Hide();
			}

			if (m_strMethod == "B-Spline") {
				m_editBackgroundWavelength.Enabled = false;
				m_editBackgroundWavelength.Hide();
				m_lblBackgroundWavelength.Hide();
				m_editTolerance.Enabled = false;
				m_editTolerance.Hide();
				m_lblTolerance.Hide();
				m_editSmoothness.Show();
				m_lblSmoothness.Show();
				m_editTension.Show();
				m_lblTension.Show();
			}
		}

    /// <summary>
    /// DISTCHAN writes a cumulative distance channel from X and Y, the last value of each valid
    /// line is averaged, and CDU.Stat accumulates that channel over all lines into hST. The result
    /// is (int)(rGetInfo(0) / lines / (average / 4)); two lines ending at 400 and 600 average 500,
    /// and rGetInfo(0) = 2000 gives 1000 / 125 = 8.
    /// </summary>
    private int iSetBackgroundWavelength()
    {
      int iResult;
      double rAvgWidth = 0;
      GeoEngine.Core.GXNet.CST hST = null;
      GeoEngine.Core.GXNet.CLST hLst = null;
      GeoEngine.Core.GXNet.CVV hVV = null;
      int iTemp = -1;
      string strTempDist = "_TEMP_DISTANCE";
      string  strPfile = "_temp_distchan_params.txt";
      string strXchan = string.Empty, strYchan = string.Empty;

			try
			{
        Ixritra.GX.CS.Geo.GdbUtils.Instance.GetXYChan(m_strDBName, ref strXchan, ref strYchan);
        bool bRestoreInteractive = (GeoEngine.Core.GXNet.CSYS.iInteractive() == 1 && GeoEngine.Core.GXNet.CSYS.iScriptRecord() == 0 ? true : false);

				// Compute cumulative along-line distance
				GeoEngine.Core.GXNet.CSYS.SetInteractive(0);

        if (File.Exists(strPfile))
          File.Delete(strPfile);

        GeoEngine.Core.GXNet.CSYS.SaveParm(strPfile, 0, "DISTCHAN");
					
				GeoEngine.Core.GXNet.CSYS.SetString("DISTCHAN", "X", strXchan);
        GeoEngine.Core.GXNet.CSYS.SetString("DISTCHAN", "Y", strYchan);
				GeoEngine.Core.GXNet.CSYS.SetString("DISTCHAN", "OUT", strTempDist);

        if (GeoEngine.Core.GXNet.CSYS.iRunGX("distchan") != 0)
					throw new System.Exception("Failed while running distchan GX.");

				GeoEngine.Core.GXNet.CSYS.LoadParm(strPfile, "DISTCHAN");
        File.Delete(strPfile);

				if (bRestoreInteractive)
					GeoEngine.Core.GXNet.CSYS.SetInteractive(1);

				m_hDB = m_hEDB.Lock();

				iTemp = m_hDB.FindChan(strTempDist);

        hST = GeoEngine.Core.GXNet.CST.Create();

        hLst = GeoEngine.Core.GXNet.CLST.Create(4096);
				m_hDB.SelectedLineLST(hLst);
        // The distance channel stays write-locked through the loop and is deleted afterwards, so
        // it exists only during the estimate.
        m_hDB.LockSymb(iTemp, 1, -1);

        int iLines = 0;
				for (int i = 0; i < hLst.iSize(); i++)
				{
					int iLine = hLst.iGetInt(1, i);
					if (m_hDB.iIsLineValid(iLine) == 1) {
						m_hDB.LockSymb(iLine, 0, -1);
            if (hVV != null)
              hVV.Dispose();
            hVV = GeoEngine.Core.GXNet.CVV.Create(1, 0);

            m_hDB.GetChanVV(iLine, iTemp, hVV);

						// Index iLength() - 1 holds the final cumulative distance of the line.
						double rLen = hVV.rGetReal(hVV.iLength() - 1);
						rAvgWidth += rLen;
						iLines++;

						Ixritra.Desktop.GXNet.CDU.Stat(m_hDB, iLine, iTemp, hST);
						m_hDB.UnLockSymb(iLine);
					}
				}
				m_hDB.DeleteSymb(iTemp);
				// Both divisions use the count of valid lines only, not the size of the full
				// selection.
				rAvgWidth /= iLines;

				double rResolution = hST.rGetInfo(0) / iLines;
				iResult = (int)(rResolution / (rAvgWidth / 4));
			}
      finally
      {
				if (m_hDB != null)
					m_hEDB.UnLock();

        if (hST != null) hST.Dispose();
        if (hLst != null) hLst.Dispose();
        if (hVV != null) hVV.Dispose();
			}
			 
      return iResult;
		} // iSetBackgroundWavelength


		/// <summary>
		/// Statistics of the input channel for every listed line are accumulated into one CST, and
		/// info item 11 is scaled by 0.01 before rRound with 1; a value of 37.5 becomes 0.375
		/// before rounding.
		/// </summary>
		private double rSetTolerance()
		{
			double rResult;
			GeoEngine.Core.GXNet.CST hST = null;
			GeoEngine.Core.GXNet.CLST hLst = null;
			
      try
			{
				m_hDB = m_hEDB.Lock();
        hST = GeoEngine.Core.GXNet.CST.Create();
        string strChan = m_cmbInputChannel.strGetName();
        int iChan = m_hDB.FindChan(strChan);

        hLst = GeoEngine.Core.GXNet.CLST.Create(4096);
				m_hDB.SelectedLineLST(hLst);

				for (int i = 0; i < hLst.iSize(); i++)
				{
					int iLine = hLst.iGetInt(1, i);

          m_hDB.LockSymb(iLine, 0, -1);
          m_hDB.LockSymb(iChan, 0, -1);
          Ixritra.Desktop.GXNet.CDU.Stat(m_hDB, iLine, iChan, hST);
          // UnLockAllSymb after each line releases both the line and channel locks before the next
          // pair is taken.
          m_hDB.UnLockAllSymb();
				}
        double rSN = rDUMMY;
        rSN = hST.rGetInfo(11); //ST_RATIO
        rResult = GeoEngine.Core.GXNet.CMATH.rRound(rSN * 0.01, 1);
			}
			finally
			{
				if (m_hDB != null)
				{
					m_hEDB.UnLock();
          m_hDB.Dispose();
				}
        if (hLst != null) hLst.Dispose();
        if (hST != null) hST.Dispose();
			}

			return rResult;
		} // rSetTolerance
		#endregion

    #region Component Designer generated code
    private Ixritra.GX.Controls.PanelControl m_panelButtons;
    private Ixritra.GX.Controls.ButtonControl m_btnOK;
    private Ixritra.GX.Controls.ButtonControl m_btnCancel;
    private Ixritra.GX.Controls.LabelControl m_lblInputChannel;
    private Ixritra.GX.Controls.LabelControl m_lblOutputChannel;
    private Ixritra.GX.Controls.LabelControl m_lblSmoothness;
    private Ixritra.GX.Controls.LabelControl m_lblTension;
    private Ixritra.GX.Controls.EditRealControl m_editTension;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Binds the INI group to the controls: INPUT_CHANNEL, OUTPUT_CHANNEL and METHOD (default
    /// Non-Linear) as strings, BACKGROUND_WAVELENGTH as an int, and SMOOTHNESS, TENSION and
    /// TOLERANCE as reals.
    /// </summary>
    private Ixritra.GX.Controls.INI ini;
    private Ixritra.GX.Controls.EditRealControl m_editSmoothness;
    private Ixritra.GX.Controls.ComboBoxControl m_cmbOutputChannel;
    private Ixritra.GX.Controls.ComboBoxControl m_cmbInputChannel;
    private Ixritra.GX.Controls.ComboBoxControl m_cmbMethod;
    private Ixritra.GX.Controls.LabelControl m_lblMethod;
    /// <summary>
    /// Its default, like that of the tolerance field, equals the sentinel that makes Execute
    /// compute the value from data.
    /// </summary>
    private Ixritra.GX.Controls.EditIntControl m_editBackgroundWavelength;
    private Ixritra.GX.Controls.EditRealControl m_editTolerance;
    private Ixritra.GX.Controls.LabelControl m_lblTolerance;
    private Ixritra.GX.Controls.LabelControl m_lblBackgroundWavelength;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
      Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
      Ixritra.GX.Controls.RealParameter realParameter6 = new Ixritra.GX.Controls.RealParameter();
      Ixritra.GX.Controls.RealParameter realParameter7 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter8 = new Ixritra.GX.Controls.RealParameter();
      Ixritra.GX.Controls.StringParameter stringParameter16 = new Ixritra.GX.Controls.StringParameter();
      Ixritra.GX.Controls.StringParameter stringParameter17 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter18 = new Ixritra.GX.Controls.StringParameter();
			this.m_editSmoothness = new Ixritra.GX.Controls.EditRealControl();
			this.m_editTension = new Ixritra.GX.Controls.EditRealControl();
			this.m_editTolerance = new Ixritra.GX.Controls.EditRealControl();
			this.m_cmbInputChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_cmbOutputChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_cmbMethod = new Ixritra.GX.Controls.ComboBoxControl();
			this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
			this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
			this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
			this.m_lblInputChannel = new Ixritra.GX.Controls.LabelControl();
			this.m_lblOutputChannel = new Ixritra.GX.Controls.LabelControl();
			this.m_lblSmoothness = new Ixritra.GX.Controls.LabelControl();
			this.m_lblTension = new Ixritra.GX.Controls.LabelControl();
			this.ini = new Ixritra.GX.Controls.INI(this.components);
			this.m_lblMethod = new Ixritra.GX.Controls.LabelControl();
			this.m_editBackgroundWavelength = new Ixritra.GX.Controls.EditIntControl();
			this.m_lblTolerance = new Ixritra.GX.Controls.LabelControl();
			this.m_lblBackgroundWavelength = new Ixritra.GX.Controls.LabelControl();
			this.m_panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_editSmoothness
			// 
			this.m_editSmoothness.BitmapButton = true;
			this.m_editSmoothness.ButtonImage = global::Ixritra.GX.CS.SELLANO.Properties.Resources.calculator;
			this.m_editSmoothness.ErrorProviderBuddy = null;
			this.m_editSmoothness.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_editSmoothness.Location = new System.Drawing.Point(147, 89);
			this.m_editSmoothness.MaximumLength = 32767;
			this.m_editSmoothness.MaximumValue = 1;
			this.m_editSmoothness.MinimumValue = 0;
			this.m_editSmoothness.Name = "m_editSmoothness";
			this.m_editSmoothness.Required = false;
			this.m_editSmoothness.Size = new System.Drawing.Size(219, 21);
			this.m_editSmoothness.TabIndex = 8;
			this.m_editSmoothness.BtnClick += new System.EventHandler(this.m_editSmoothness_BtnClick);
			// 
			// m_editTension
			// 
			this.m_editTension.BitmapButton = true;
			this.m_editTension.ButtonImage = global::Ixritra.GX.CS.SELLANO.Properties.Resources.calculator;
			this.m_editTension.ErrorProviderBuddy = null;
			this.m_editTension.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_editTension.Location = new System.Drawing.Point(147, 114);
			this.m_editTension.MaximumLength = 32767;
			this.m_editTension.MaximumValue = 1;
			this.m_editTension.MinimumValue = 0;
			this.m_editTension.Name = "m_editTension";
			this.m_editTension.Required = false;
			this.m_editTension.Size = new System.Drawing.Size(219, 21);
			this.m_editTension.TabIndex = 10;
			this.m_editTension.BtnClick += new System.EventHandler(this.m_editTension_BtnClick);
			// 
			// m_editTolerance
			// 
			this.m_editTolerance.BitmapButton = true;
			this.m_editTolerance.ButtonImage = global::Ixritra.GX.CS.SELLANO.Properties.Resources.calculator;
			this.m_editTolerance.ErrorProviderBuddy = null;
			this.m_editTolerance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_editTolerance.Location = new System.Drawing.Point(147, 114);
			this.m_editTolerance.MaximumLength = 32767;
			this.m_editTolerance.MinimumValue = 0;
			this.m_editTolerance.Name = "m_editTolerance";
			this.m_editTolerance.Required = false;
			this.m_editTolerance.Size = new System.Drawing.Size(219, 21);
			this.m_editTolerance.TabIndex = 6;
			this.m_editTolerance.BtnClick += new System.EventHandler(this.m_editTolerance_BtnClick);
			// 
			// m_cmbInputChannel
			// 
			this.m_cmbInputChannel.DataSource = null;
			this.m_cmbInputChannel.DefaultValue = "";
			this.m_cmbInputChannel.ErrorProviderBuddy = null;
			this.m_cmbInputChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbInputChannel.Force = true;
			this.m_cmbInputChannel.Location = new System.Drawing.Point(147, 14);
			this.m_cmbInputChannel.Name = "m_cmbInputChannel";
			this.m_cmbInputChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
			this.m_cmbInputChannel.Required = true;
			this.m_cmbInputChannel.Size = new System.Drawing.Size(219, 21);
			this.m_cmbInputChannel.TabIndex = 0;
			this.m_cmbInputChannel.SelectedValueChanged += new System.EventHandler(this.m_cmbInputChannel_SelectedValueChanged);
			// 
			// m_cmbOutputChannel
			// 
			this.m_cmbOutputChannel.DataSource = null;
			this.m_cmbOutputChannel.DefaultValue = "";
			this.m_cmbOutputChannel.ErrorProviderBuddy = null;
			this.m_cmbOutputChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbOutputChannel.Force = false;
			this.m_cmbOutputChannel.Location = new System.Drawing.Point(147, 39);
			this.m_cmbOutputChannel.Name = "m_cmbOutputChannel";
			this.m_cmbOutputChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
			this.m_cmbOutputChannel.Required = true;
			this.m_cmbOutputChannel.Size = new System.Drawing.Size(219, 21);
			this.m_cmbOutputChannel.TabIndex = 1;
			// 
			// m_cmbMethod
			// 
			this.m_cmbMethod.DataSource = null;
			this.m_cmbMethod.DefaultValue = "";
			this.m_cmbMethod.ErrorProviderBuddy = null;
			this.m_cmbMethod.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_cmbMethod.Force = true;
			this.m_cmbMethod.Location = new System.Drawing.Point(147, 64);
			this.m_cmbMethod.Name = "m_cmbMethod";
			this.m_cmbMethod.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.None;
			this.m_cmbMethod.Required = true;
			this.m_cmbMethod.Size = new System.Drawing.Size(219, 21);
			this.m_cmbMethod.TabIndex = 2;
			this.m_cmbMethod.SelectedValueChanged += new System.EventHandler(this.m_cmbMethod_SelectedValueChanged);
			// 
			// m_panelButtons
			// 
			this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_panelButtons.Controls.Add(this.m_btnOK);
			this.m_panelButtons.Controls.Add(this.m_btnCancel);
			this.m_panelButtons.Location = new System.Drawing.Point(0, 148);
			this.m_panelButtons.Name = "m_panelButtons";
			this.m_panelButtons.Size = new System.Drawing.Size(384, 47);
			this.m_panelButtons.TabIndex = 11;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
      this.m_btnOK.Location = new System.Drawing.Point(210, 12);
			this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 12;
			this.m_btnOK.Text = "&OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(289, 12);
			this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 13;
			this.m_btnCancel.Text = "&Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_lblInputChannel
			// 
			this.m_lblInputChannel.BuddyControl = this.m_cmbInputChannel;
			this.m_lblInputChannel.Location = new System.Drawing.Point(16, 17);
			this.m_lblInputChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblInputChannel.Name = "m_lblInputChannel";
			this.m_lblInputChannel.Size = new System.Drawing.Size(77, 13);
			this.m_lblInputChannel.TabIndex = 13;
			this.m_lblInputChannel.Text = "Input channel:";
			// 
			// m_lblOutputChannel
			// 
			this.m_lblOutputChannel.BuddyControl = this.m_cmbOutputChannel;
			this.m_lblOutputChannel.Location = new System.Drawing.Point(16, 42);
			this.m_lblOutputChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblOutputChannel.Name = "m_lblOutputChannel";
			this.m_lblOutputChannel.Size = new System.Drawing.Size(85, 13);
			this.m_lblOutputChannel.TabIndex = 15;
			this.m_lblOutputChannel.Text = "Output channel:";
			// 
			// m_lblSmoothness
			// 
			this.m_lblSmoothness.BuddyControl = this.m_editSmoothness;
			this.m_lblSmoothness.Location = new System.Drawing.Point(16, 92);
			this.m_lblSmoothness.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblSmoothness.Name = "m_lblSmoothness";
			this.m_lblSmoothness.Size = new System.Drawing.Size(122, 13);
			this.m_lblSmoothness.TabIndex = 17;
			this.m_lblSmoothness.Text = "Smoothness (0.0 - 1.0):";
			// 
			// m_lblTension
			// 
			this.m_lblTension.BuddyControl = this.m_editTension;
			this.m_lblTension.Location = new System.Drawing.Point(16, 117);
			this.m_lblTension.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblTension.Name = "m_lblTension";
			this.m_lblTension.Size = new System.Drawing.Size(101, 13);
			this.m_lblTension.TabIndex = 26;
			this.m_lblTension.Text = "Tension (0.0 - 1.0):";
			// 
			// ini
			// 
			this.ini.ContainerControl = this;
			this.ini.GroupName = "UXO_REMOVE_BACKGROUND_MAG";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.m_editBackgroundWavelength;
            intParameter1.DefaultValue = -2147483647;
			intParameter1.HelpDescription = "(none)";
			intParameter1.Name = "BACKGROUND_WAVELENGTH";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1};
			realParameter6.BuddyControl = this.m_editSmoothness;
			realParameter6.DefaultValue = 0.9D;
			realParameter6.HelpDescription = "(none)";
			realParameter6.Name = "SMOOTHNESS";
			realParameter7.BuddyControl = this.m_editTension;
			realParameter7.DefaultValue = 0.9D;
			realParameter7.HelpDescription = "(none)";
			realParameter7.Name = "TENSION";
			realParameter8.BuddyControl = this.m_editTolerance;
			realParameter8.DefaultValue = -1E+32D;
			realParameter8.HelpDescription = "(none)";
			realParameter8.Name = "TOLERANCE";
			this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter6,
        realParameter7,
        realParameter8};
			stringParameter16.BuddyControl = this.m_cmbInputChannel;
			stringParameter16.DefaultValue = "";
			stringParameter16.HelpDescription = "(none)";
			stringParameter16.Name = "INPUT_CHANNEL";
			stringParameter17.BuddyControl = this.m_cmbOutputChannel;
			stringParameter17.DefaultValue = "";
			stringParameter17.HelpDescription = "(none)";
			stringParameter17.Name = "OUTPUT_CHANNEL";
			stringParameter18.BuddyControl = this.m_cmbMethod;
			stringParameter18.DefaultValue = "Non-Linear";
			stringParameter18.HelpDescription = "(none)";
			stringParameter18.Name = "METHOD";
			this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter16,
        stringParameter17,
        stringParameter18};
			// 
			// m_lblMethod
			// 
			this.m_lblMethod.BuddyControl = this.m_cmbMethod;
			this.m_lblMethod.Location = new System.Drawing.Point(16, 67);
			this.m_lblMethod.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblMethod.Name = "m_lblMethod";
			this.m_lblMethod.Size = new System.Drawing.Size(47, 13);
			this.m_lblMethod.TabIndex = 17;
			this.m_lblMethod.Text = "Method:";
			// 
			// m_editBackgroundWavelength
			// 
			this.m_editBackgroundWavelength.BitmapButton = true;
			this.m_editBackgroundWavelength.ButtonImage = global::Ixritra.GX.CS.SELLANO.Properties.Resources.calculator;
			this.m_editBackgroundWavelength.DefaultValue = -2147483647;
			this.m_editBackgroundWavelength.ErrorProviderBuddy = null;
			this.m_editBackgroundWavelength.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.m_editBackgroundWavelength.Location = new System.Drawing.Point(147, 89);
			this.m_editBackgroundWavelength.MaximumLength = 32767;
			this.m_editBackgroundWavelength.MaximumValue = -2147483647;
			this.m_editBackgroundWavelength.MinimumValue = 0;
			this.m_editBackgroundWavelength.Name = "m_editBackgroundWavelength";
			this.m_editBackgroundWavelength.Required = false;
			this.m_editBackgroundWavelength.Size = new System.Drawing.Size(219, 21);
			this.m_editBackgroundWavelength.TabIndex = 4;
			this.m_editBackgroundWavelength.BtnClick += new System.EventHandler(this.m_editBackgroundWavelength_BtnClick);
			// 
			// m_lblTolerance
			// 
			this.m_lblTolerance.BuddyControl = this.m_editTolerance;
			this.m_lblTolerance.Location = new System.Drawing.Point(16, 117);
			this.m_lblTolerance.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblTolerance.Name = "m_lblTolerance";
			this.m_lblTolerance.Size = new System.Drawing.Size(58, 13);
			this.m_lblTolerance.TabIndex = 42;
			this.m_lblTolerance.Text = "Tolerance:";
			// 
			// m_lblBackgroundWavelength
			// 
			this.m_lblBackgroundWavelength.BuddyControl = this.m_editBackgroundWavelength;
			this.m_lblBackgroundWavelength.Location = new System.Drawing.Point(16, 92);
			this.m_lblBackgroundWavelength.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblBackgroundWavelength.Name = "m_lblBackgroundWavelength";
			this.m_lblBackgroundWavelength.Size = new System.Drawing.Size(126, 13);
			this.m_lblBackgroundWavelength.TabIndex = 40;
			this.m_lblBackgroundWavelength.Text = "Background wavelength:";
			// 
			// UxoRemoveBackgroundMag
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 195);
			this.Controls.Add(this.m_editBackgroundWavelength);
			this.Controls.Add(this.m_editTolerance);
			this.Controls.Add(this.m_lblTolerance);
			this.Controls.Add(this.m_lblBackgroundWavelength);
			this.Controls.Add(this.m_cmbOutputChannel);
			this.Controls.Add(this.m_cmbInputChannel);
			this.Controls.Add(this.m_cmbMethod);
			this.Controls.Add(this.m_editSmoothness);
			this.Controls.Add(this.m_editTension);
			this.Controls.Add(this.m_lblTension);
			this.Controls.Add(this.m_lblMethod);
			this.Controls.Add(this.m_lblSmoothness);
			this.Controls.Add(this.m_lblOutputChannel);
			this.Controls.Add(this.m_lblInputChannel);
			this.Controls.Add(this.m_panelButtons);
			this.HelpTopicID = "melveza.IXRITRA_GX_UXMARINE_UXOREMOVEBACKGROUNDMAG_RUN";
			this.Name = "UxoRemoveBackgroundMag";
			this.Text = "Remove Background";
			this.m_panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
