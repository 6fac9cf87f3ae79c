/*
 * Computes a quasi-analytic signal channel from two side-by-side magnetometer sensors in a
 * geodatabase, either through a modal dialog or from stored INI settings. Run initializes the
 * form, shows it when interactive and then calls Execute. Execute averages the left and right
 * sensor positions into midpoint X/Y channels and builds a distance channel through the distchan
 * GX. It then writes per-line midpoint, along-line (dx), cross-line (dy) and vertical (dz)
 * channels under the chosen prefix. The dz channel is handed to the fftvdrv GX, optionally
 * smoothed, and combined with dx and dy into the QAS channel as the root of the sum of squares.
 * The database is locked and released around each external GX call, so GetSiteDB and ReleaseSiteDB
 * stay paired, and Execute reuses many shared fields across its loops.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using GeoEngine.Core.GXNet;
using d = Ixritra.Desktop.GXNet;

namespace Ixritra.GX.CS.UXO
{
  public class UxoQuasiAnalyticSignal : Ixritra.GX.Controls.BaseForm
  {
    /// <summary>
    /// Name of the distance channel rebuilt from the midpoint coordinates on each run; any existing
    /// channel with this name is deleted first, and it is unloaded from the view at the end.
    /// </summary>
    private const string DIST_CHANNEL = "_Distance";
    /// <summary>
    /// Midpoint coordinate channels: each holds 0.5*left + 0.5*right of the sensor coordinates, and
    /// both become the database's current X/Y channels during Execute.
    /// </summary>
    private const string X_TEMP  = "X_midpoint";
    private const string Y_TEMP  = "Y_midpoint";


    /// <summary>The current GDB handle</summary>
    protected CDB        hSDB;

    /// <summary>The current edited database</summary>
    protected d.CEDB     hSEDB;

    /// <summary>The current GDB name (.gdb)</summary>
    protected string     sDatabase;

    /// <summary>The current line name</summary>
    protected string     sCurrentLine = "";


    /// Form Variables
    private bool applyDerivatives;

    /// <summary>
    /// Channel names read from the dialog by GetParameters or derived from the prefix in sBase;
    /// Execute resolves them to symbol handles in the int fields below.
    /// </summary>
    private string sChanX;
    private string sChanY;
    private string sOrigChanX;
    private string sOrigChanY;
    private string sChanL;
    private string sChanR;
    private string sChandX;
    private string sChandY;
    private string sBase;
    private string sChanMag;
    private string sChandZ;
    private string sChanQAS;
    private string sLeftChanLX;
    private string sLeftChanLY;
    private string sRightChanLX;
    private string sRightChanLY;
    private string sTemp;
    private string sLabel;

    /// <summary>
    /// Three-point smoothing filter (0.2, 0.6, 0.2) applied iPass times to dx and dz; created in
    /// Execute and disposed in its finally block.
    /// </summary>
    private d.CFLT flt;

    private int i;
    private int j;
    private int iLines;
    private int iTotLines;
    private int iLen;
    private int iPass;

    /// <summary>
    /// rYDist is the sensor separation in projection units (separation times the unit scale
    /// factor), rXDist the mean distance step along a line, and rDir the +1/-1 sign applied to
    /// derivatives.
    /// </summary>
    private double rYDist;
    private double rXDist;
    private double rDir;
    private double rFidStart;
    private double rFidIncr;
    /// <summary>
    /// Rolling three-sample window of distance (rX*) and midpoint field (rM*) values used by the
    /// central-difference loop in Execute; rdX holds each derivative or the dummy value.
    /// </summary>
    private double rX0;
    private double rX1;
    private double rX2;
    private double rM0;
    private double rM1;
    private double rM2;
    private double rdX;

    /// <summary>
    /// FFT sampling settings read from the dialog right before the fftvdrv GX runs and written to
    /// the FFTSAMP INI group.
    /// </summary>
    private double fftDistanceIncrement;
    private string fftInterpolationMethod;

    /// <summary>
    /// Working vectors allocated in Execute and disposed in its finally block; the null checks
    /// there cover a failure before all of them are created.
    /// </summary>
    private CVV ChLVV;
    private CVV ChRVV;
    private CVV ChOVV;
    private CVV ChXVV;
    private CVV ChdrvVV;
    private CVV ChdxVV;
    private CVV ChLXVV;
    private CVV ChLYVV;
    private CVV ChRXVV;
    private CVV ChRYVV;
    private CVV ChTEMPXVV;
    private CVV ChTEMPYVV;

    /// <summary>
    /// Database symbol handles resolved in Execute; DistChan is tested against -1 to detect a
    /// missing distance channel.
    /// </summary>
    private int DistChan;
    private int ChanX;
    private int ChanY;
    private int ChanL;
    private int ChanR;
    private int ChanMag;
    private int ChandX;
    private int ChandY;
    private int ChandZ;
    private int ChanQAS;
    private int LeftChanLX;
    private int LeftChanLY;
    private int RightChanLX;
    private int RightChanLY = -1;
    private int OrigChanX;
    private int OrigChanY = -1;

    /// <summary>
    /// INI key read in InitializeForm from the dialog's group; a dummy result there is treated as
    /// 0.
    /// </summary>
    protected string useXYChannelsxParameter = "USEXYCHANNELS";

    ///Form Declarations - BEG
    private System.ComponentModel.IContainer components;
    private Ixritra.GX.Controls.PanelControl m_panelButtons;
    private Ixritra.GX.Controls.ButtonControl m_btnOK;
    private Ixritra.GX.Controls.ButtonControl m_btnCancel;
    private Ixritra.GX.Controls.LabelControl lblLeftMagSensorChannel;
    private Ixritra.GX.Controls.LabelControl lblRightMagSensorChannel;
    private Ixritra.GX.Controls.ComboBoxControl cbInputLeftMagSensorChannelSelector;
    private Ixritra.GX.Controls.ComboBoxControl cbInputRightMagSensorChannelSelector;
    private Ixritra.GX.Controls.GroupBoxControl gbLeftMagSensor;
    private Ixritra.GX.Controls.LabelControl lblLeftMagSensorX;
    private Ixritra.GX.Controls.LabelControl lblLeftMagSensorY;
    private Ixritra.GX.Controls.ComboBoxControl cbLeftMagSensorChannelXSelector;
    private Ixritra.GX.Controls.ComboBoxControl cbLeftMagSensorChannelYSelector;
    private Ixritra.GX.Controls.GroupBoxControl gbRightMagSensor;
    private Ixritra.GX.Controls.LabelControl lblRightMagSensorX;
    private Ixritra.GX.Controls.LabelControl lblRightMagSensorY;
    private Ixritra.GX.Controls.ComboBoxControl cbRightMagSensorChannelXSelector;
    private Ixritra.GX.Controls.ComboBoxControl cbRightMagSensorChannelYSelector;
    private Ixritra.GX.Controls.LabelControl lblNumPasses;
    private Ixritra.GX.Controls.NumericUpDownControl nupNumPasses;
    private Ixritra.GX.Controls.CheckBoxControl cbDerivatives;
    private Ixritra.GX.Controls.LabelControl lblOutChannelName;
    private Ixritra.GX.Controls.EditStringControl esChannelName;
    private Ixritra.GX.Controls.INI ini;
    private System.Windows.Forms.Label lblCoordinateGpsChannels;
    private System.Windows.Forms.GroupBox groupBoxFFT;
    private Ixritra.GX.Controls.ComboBoxControl cbInterpolationMethod;
    private Ixritra.GX.Controls.LabelControl lblInterpolationMethod;
    private Ixritra.GX.Controls.LabelControl lblDistanceIncrement;
    private Ixritra.GX.Controls.EditRealControl edrcDistanceIncrement;
    private System.Windows.Forms.Label labelHint;
    private Ixritra.GX.Controls.EditRealControl editSensorSeparation;
    private Ixritra.GX.Controls.LabelControl lblSensorSeparation;
    ///Form Declarations - END

    public UxoQuasiAnalyticSignal()
    {
      InitializeComponent();
      this.TranslateControls();
    }


    /// <summary>
    /// Constructor - assigns current Ixritra desktop
    /// </summary>
    /// <param name="iGeo">Ixritra desktop handle</param>
    public UxoQuasiAnalyticSignal(int iGeo) : base(iGeo)
    {
      // Same setup as the parameterless constructor, but bound to the given desktop handle through
      // the base class.
      InitializeComponent();
      this.TranslateControls();
    }

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // Only a managed disposal releases the designer component container; the base form is
      // disposed in both cases.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// Initializes form
    /// </summary>
    protected override void InitializeForm()
    {    
      base.InitializeForm();

      // Takes the current edited database and its name; every later GetSiteDB call reopens it by
      // this name.
      hSEDB = d.CEDB.Current();
      hSEDB.IGetName(ref sDatabase);

      // The channel combos are filled first, then the FFT group's controls are set from the shared
      // FFTSAMP settings.
      FillComboChannelLists();      
      InitializeFFT();

      // NUMPASSES isn't among the ini control's parameters, so it is restored here by hand and
      // saved by SetExtraToINI.
      if ((int)CSYS.iExistInt(ini.GroupName, "NUMPASSES") == 1)
      {
        nupNumPasses.Value = (Decimal)CSYS.iGetInt(ini.GroupName, "NUMPASSES");
      }

      int iX = CSYS.iGetInt(ini.GroupName, useXYChannelsxParameter);
      
      if (iX == CSYS.iDUMMY)
      {
        iX = 0;
      }
    }


    /// <summary>
    /// Validate Dialog Entries
    /// </summary>
    /// <returns></returns>
    public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
    {
      // Base validation runs first; the overwrite prompt only appears when that passed and the
      // session is interactive, so a command-line run never asks.
      bool bRetVal = true;
      if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
      {
        bRetVal = false;
      }

      //if running in Oasis, validate overwrite option
      if (bRetVal == true && CSYS.iInteractive() == 1)
      {
        // Builds the five output names from the prefix, e.g. prefix Mag gives Mag_MidPoint,
        // Mag_dx, Mag_dy, Mag_dz and Mag_QAS, the same names Execute creates.
        sBase = esChannelName.CurrentValue();
        sChanMag = sBase + "_MidPoint";
        sChandX  = sBase + "_dx";
        sChandY  = sBase + "_dy";
        sChandZ  = sBase + "_dz";
        sChanQAS = sBase + "_QAS";
        if (Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(sDatabase, sChanMag) || Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(sDatabase, sChandX) || Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(sDatabase, sChandY) || Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(sDatabase, sChandZ) || Ixritra.GX.CS.Geo.GdbUtils.Instance.ChanExists(sDatabase, sChanQAS))
        {
          // Answering No marks the prefix box in error; the INI error text is only appended when
          // the caller asks for it through bUseErrorProvider.
          if (System.Windows.Forms.MessageBox.Show("Some or all of the output channels exist. Overwrite?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No )
          {
            bRetVal = false;
            string errorMsg = "Enter a new prefix.";
            this.ControlErrorProvider.SetError(esChannelName, errorMsg);
            if (bUseErrorProvider != false)
            {
              strINIError = strINIError + esChannelName.FormatINIErrorString(errorMsg);
            }
          }
        }
      }
      return bRetVal;
    }


    /// <summary>The mandatory Run method which initializes the form and displays it modally</summary>
    [CGXAttribute("")]
    public void Run()
    {
      // Defaults to OK so a non-interactive run, which shows no dialog, still reaches Execute with
      // the values the ini control refreshed.
      DialogResult eReturnValue = DialogResult.OK;
      try
      {
        InitializeForm();
        if (CSYS.iInteractive() != 0)
        {
          eReturnValue = this.ShowDialog();
        }
        else
        {
          ini.RefreshControls();
        }
      }
      catch (ApplicationException appEx)
      {
        // An ApplicationException with no message is a quiet cancel; with a message it aborts with
        // that text. Any other exception aborts with a wrapped failure message.
        if (appEx.Message.Length > 0)
        {
          CSYS.Abort(appEx.Message);
        }
        else
        {
          eReturnValue = DialogResult.Cancel;
        }
      }
      catch (Exception Ex)
      {
        CSYS.Abort(this.CreateGXFailureMessage(Ex.Message));
      }
      if (eReturnValue == DialogResult.OK)
      {
        try
        {
          this.Execute();
        }
        catch (Exception Ex)
        {
          // Exceptions with an empty message are swallowed, so a cancellation inside Execute ends
          // without an abort message.
          if (Ex.Message.Length > 0)
          {
            CSYS.Abort(Ex.Message);
          }
        }
      }
    }


    /// <summary>Perform processing using the defined parameters</summary>
    private void Execute()
    {
      // Non-interactive runs never pass through the OK button, so validation happens here and
      // aborts with the collected INI error text.
      string strINIError = string.Empty;
      //following validation required for FX cmd-line
      if (CSYS.iInteractive() == 0 && !bValidateDialog(ref strINIError, false))
      {
        CSYS.Abort((string)strINIError);
      }
      try
      {
        // Interactive mode is turned off for the rest of the run, then GetParameters copies the
        // control values into the fields Execute works from.
        CSYS.SetInteractive(0);
        GetParameters();

        GetSiteDB(sDatabase);

        // The current X/Y channel symbols and names are recorded before the midpoint channels
        // replace them as the database's X/Y channels.
        OrigChanX = hSDB.GetXYZChanSymb((int)XYZChannelIndex.X);
        OrigChanY = hSDB.GetXYZChanSymb((int)XYZChannelIndex.Y);
        hSDB.IGetXYZChan((int)XYZChannelIndex.X, ref sOrigChanX);
        hSDB.IGetXYZChan((int)XYZChannelIndex.Y, ref sOrigChanY);

        // Looks up the left and right sensor coordinate channels and their projections, which
        // decide the projection and units of the midpoint channels.
        LeftChanLX = hSDB.FindSymb(sLeftChanLX, (int)CDB_SYMB.DB_SYMB_CHAN);
        LeftChanLY = hSDB.FindSymb(sLeftChanLY, (int)CDB_SYMB.DB_SYMB_CHAN);
        RightChanLX = hSDB.FindSymb(sRightChanLX, (int)CDB_SYMB.DB_SYMB_CHAN);
        RightChanLY = hSDB.FindSymb(sRightChanLY, (int)CDB_SYMB.DB_SYMB_CHAN);

        CIPJ ipjLX = CIPJ.Create();
        CIPJ ipjLY = CIPJ.Create();

        hSDB.GetIPJ(LeftChanLX, ipjLX);
        hSDB.GetIPJ(LeftChanLY, ipjLY);
        CIPJ ipjRX = CIPJ.Create();
        CIPJ ipjRY = CIPJ.Create();
        hSDB.GetIPJ(RightChanLX, ipjRX);
        hSDB.GetIPJ(RightChanLY, ipjRY);

        ChanX = hSDB.CreateSymb(X_TEMP, (int)CDB_SYMB.DB_SYMB_CHAN, (int)CDB_SYMB_CLASS.DB_SYMB_CLASS_NORMAL, (int)CDB_SYMB_ARRAY_CODE.DB_SYMB_ARRAY_REAL);
        ChanY = hSDB.CreateSymb(Y_TEMP, (int)CDB_SYMB.DB_SYMB_CHAN, (int)CDB_SYMB_CLASS.DB_SYMB_CLASS_NORMAL, (int)CDB_SYMB_ARRAY_CODE.DB_SYMB_ARRAY_REAL);

        string strUnits = String.Empty;
        double fUnitScaleFactor = 1.0;
        // Picks one projection for the midpoint channels: the right one when both match, otherwise
        // the one side that has a source while the other has none; any other mismatch warns and
        // cancels. The chosen projection's unit scale factor later converts the sensor separation.
        if (ipjLX.iCoordinateSystemsAreTheSame(ipjRX) == 1)
        {
          hSDB.SetIPJ(ChanX, ChanY, ipjRX);
          ipjRX.IGetUnits(ref fUnitScaleFactor, ref strUnits);
        }
        else
        {
          if (ipjLX.iSourceType() != (int)IPJSource.NONE && ipjRX.iSourceType() == (int)IPJSource.NONE)
          {
            hSDB.SetIPJ(ChanX, ChanY, ipjLX);
            ipjLX.IGetUnits(ref fUnitScaleFactor, ref strUnits);
          }
          else
          {
            if (ipjLX.iSourceType() == (int)IPJSource.NONE && ipjRX.iSourceType() != (int)IPJSource.NONE)
            {
              hSDB.SetIPJ(ChanX, ChanY, ipjRX);
              ipjRX.IGetUnits(ref fUnitScaleFactor, ref strUnits);
            }
            else
            {
              CSYS.DisplayMessage("Warning", "Projection mismatch between left and right X/Y coordinate channels");
              CSYS.Cancel();
            }
          }
        }

        // Vectors for the coordinate averaging pass, filled per line by GetChanVV.
        ChLXVV = CVV.Create(1, 0);
        ChLYVV = CVV.Create(1, 0);
        ChRXVV = CVV.Create(1, 0);
        ChRYVV = CVV.Create(1, 0);
        ChTEMPXVV = CVV.Create(1, 0);
        ChTEMPYVV = CVV.Create(1, 0);

        // Inputs are read-only and the midpoint channels read-write for the whole first pass; each
        // line is locked only while it is processed.
        hSDB.LockSymb(LeftChanLX, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(LeftChanLY, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(RightChanLX, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(RightChanLY, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(ChanX, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
        hSDB.LockSymb(ChanY, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

        iLines = 0;
        iTotLines = hSDB.iCountSelLines();

        int iLine = hSDB.FirstSelLine();
        // First pass: for each selected line the midpoint coordinate is the plain average, e.g.
        // left X 1000 and right X 1002 give 1001.
        while ((int)GS_BOOL.GS_TRUE == hSDB.iIsLineValid(iLine))
        {
          hSDB.LockSymb(iLine, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

          hSDB.GetChanVV(iLine, LeftChanLX, ChLXVV);
          hSDB.GetChanVV(iLine, LeftChanLY, ChLYVV);
          hSDB.GetChanVV(iLine, RightChanLX, ChRXVV);
          hSDB.GetChanVV(iLine, RightChanLY, ChRYVV);
          ChLXVV.Add2(0.5, ChRXVV, 0.5, ChTEMPXVV);
          ChLYVV.Add2(0.5, ChRYVV, 0.5, ChTEMPYVV);

          hSDB.PutChanVV(iLine, ChanX, ChTEMPXVV);
          hSDB.PutChanVV(iLine, ChanY, ChTEMPYVV);


          hSDB.UnLockSymb(iLine);
          iLine = hSDB.NextSelLine(iLine);
          iLines++;
        }

        //Set the new xyz channels to the midpoint channels
        hSDB.SetXYZChan((int)XYZChannelIndex.X, X_TEMP);
        hSDB.SetXYZChan((int)XYZChannelIndex.Y, Y_TEMP);
        // Reads the names back, so the distchan parameters below use exactly what the database now
        // reports as X and Y.
        hSDB.IGetXYZChan((int)XYZChannelIndex.X, ref sChanX);
        hSDB.IGetXYZChan((int)XYZChannelIndex.Y, ref sChanY);

        // A stale distance channel is deleted so distchan writes into a freshly created real
        // channel.
        DistChan = hSDB.FindSymb(DIST_CHANNEL, (int)CDB_SYMB.DB_SYMB_CHAN);
        if (DistChan != -1)
        {
          hSDB.LockSymb(DistChan, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
          hSDB.DeleteSymb(DistChan);
        }
        DistChan = hSDB.CreateSymb(DIST_CHANNEL, (int)CDB_SYMB.DB_SYMB_CHAN, (int)CDB_SYMB_CLASS.DB_SYMB_CLASS_NORMAL, (int)CDB_SYMB_ARRAY_CODE.DB_SYMB_ARRAY_REAL);

        // All locks are released and the database freed before distchan runs; it is reopened with
        // GetSiteDB afterwards.
        hSDB.UnLockAllSymb();   /* Unlock all locked channels */

        ReleaseSiteDB(sDatabase);

        // distchan takes its settings from the DISTCHAN INI group: the midpoint X/Y as input and
        // DIST_CHANNEL as output; a negative return aborts the run.
        CSYS.SetString("DISTCHAN", "X", sChanX);
        CSYS.SetString("DISTCHAN", "Y", sChanY);
        CSYS.SetString("DISTCHAN", "OUT", DIST_CHANNEL);
        if (CSYS.iRunGX("distchan") < 0)
        {
          CSYS.Abort("Failed to create a distance channel using distchan.gx.");
        }

        GetSiteDB(sDatabase);

        // ChanR must be found before the FindChan calls, because missing output channels are
        // duplicated from it.
        ChanL = hSDB.FindSymb(sChanL, (int)CDB_SYMB.DB_SYMB_CHAN);
        ChanR = hSDB.FindSymb(sChanR, (int)CDB_SYMB.DB_SYMB_CHAN);

        sChanMag = sBase + "_MidPoint";
        ChanMag = FindChan(hSDB, sChanMag);

        sChandX = sBase + "_dx";
        ChandX = FindChan(hSDB, sChandX);
 
        sChandY = sBase + "_dy";
        ChandY = FindChan(hSDB, sChandY);

        sChandZ = sBase + "_dz";
        ChandZ = FindChan(hSDB, sChandZ);

        sChanQAS = sBase + "_QAS";
        ChanQAS = FindChan(hSDB, sChanQAS);

        // Inputs and the distance channel are read-only; the five output channels are read-write
        // for the whole second pass.
        hSDB.LockSymb(ChanL, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(ChanR, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(ChanX, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(ChanY, (int)CDB_LOCK.DB_LOCK_READONLY, -1);
        hSDB.LockSymb(DistChan, (int)CDB_LOCK.DB_LOCK_READONLY, -1);

        hSDB.LockSymb(ChanMag, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
        hSDB.LockSymb(ChandX, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
        hSDB.LockSymb(ChandY, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
        hSDB.LockSymb(ChandZ, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
        hSDB.LockSymb(ChanQAS, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

        CSYS.Progress(1);

        ChLVV = CVV.Create(1, 0);
        ChRVV = CVV.Create(1, 0);
        ChOVV = CVV.Create(1, 0);
        ChXVV = CVV.Create(1, 0);
        ChdrvVV = CVV.Create(1, 0);
        ChdxVV = CVV.Create(1, 0);

        flt = d.CFLT.Create("0.2,0.6,0.2");
        // Converts the separation from the dialog into projection units, e.g. 1.5 with a scale
        // factor of 1.0 stays 1.5.
        rYDist = editSensorSeparation.dGetValue() * fUnitScaleFactor; //m

        iLines = 0;
        iTotLines = hSDB.iCountSelLines();

        iLine = hSDB.FirstSelLine();

        // Second pass: for each line it writes the midpoint field and the dz, dx and dy channels,
        // all with the right sensor's fiducial start and increment.
        while ((int)GS_BOOL.GS_TRUE == hSDB.iIsLineValid(iLine))
        {
          hSDB.LockSymb(iLine, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

          hSDB.IGetSymbName(iLine, ref sTemp);
          CSTR.IStrcpy(ref sLabel, "Calculating derivatives for line: ");
          CSTR.IStrcat(ref sLabel, sTemp);
          CSYS.ProgName(sLabel, (int)GS_BOOL.GS_FALSE);
          CSYS.ProgUpdateL(iLines, iTotLines);

          hSDB.GetChanVV(iLine, ChanL, ChLVV);
          hSDB.GetChanVV(iLine, ChanR, ChRVV);
          hSDB.GetChanVV(iLine, DistChan, ChXVV);
          // Fiducials and the length iLen come from the right sensor channel; iLen is also used to
          // index the distance vector.
          rFidStart = hSDB.rGetFidStart(iLine, ChanR);
          rFidIncr = hSDB.rGetFidIncr(iLine, ChanR);
          iLen = ChRVV.iLength();
          rX0 = ChXVV.rGetReal(0);
          rX1 = ChXVV.rGetReal(iLen - 1);
          // Mean distance per sample is the span from first to last distance divided by iLen, e.g.
          // distances 0 to 99 over 100 samples give 0.99.
          rXDist = (rX1 - rX0) / (double)iLen;
          rDir = 1.0;
          // With the option off rDir stays +1; with it on, a direction value above 135 and below
          // 315 gives -1, e.g. 200 gives -1 and 90 gives +1.
          if (applyDerivatives == true)
          {
            rDir = d.CDU.rDirection(hSDB, iLine, ChanX, ChanY);
            if (rDir > 135.0 && rDir < 315.0)
            {
              rDir = -1.0;
            }
            else
            {
              rDir = 1.0;
            }
          }

          // The midpoint field is the average of the two sensors, e.g. 50010 and 50006 give 50008.
          ChLVV.Add2(0.5, ChRVV, 0.5, ChOVV);
          hSDB.SetFid(iLine, ChanMag, rFidStart, rFidIncr);
          hSDB.PutChanVV(iLine, ChanMag, ChOVV);

          // Applies the fixed coefficient list to the midpoint field; the result is scaled by rDir
          // and by rDir/rXDist and stored as dz, the same channel later named as the output of
          // fftvdrv.GX.
          using (d.CFLT fltv = d.CFLT.Create("" +
          "1.87282, " +
          "-1.13625, -0.05949, " +
          "-0.30210, -0.05857, -0.07597, " +
          "-0.07072, -0.05758,-0.03905, -0.02286, " +
          "-0.05020" +
          ""))
          {

            d.CVVU.Filter(ChOVV, ChdrvVV, fltv);
          }

          rX0 = ChXVV.rGetReal(0);
          rX1 = ChXVV.rGetReal(1);
          ChdrvVV.Trans(0.0, rDir);
          ChdrvVV.Trans(0.0, rDir / rXDist);
          hSDB.SetFid(iLine, ChandZ, rFidStart, rFidIncr);
          hSDB.PutChanVV(iLine, ChandZ, ChdrvVV);

          // Seeds the rolling window with samples 0 and 1 before the difference loop; SetLen sizes
          // ChdrvVV to the line length.
          rM0 = ChOVV.rGetReal(0);
          rM1 = ChOVV.rGetReal(1);
          rX0 = ChXVV.rGetReal(0);
          rX1 = ChXVV.rGetReal(1);
          ChdrvVV.SetLen(iLen);

          // Central difference: index i-1 gets rDir*(M[i]-M[i-2])/(X[i]-X[i-2]), or dummy when any
          // input is dummy or the distances coincide. For example, M 10, 12, 16 at X 0, 1, 2 gives
          // 3 at index 1 for rDir +1.
          if (iLen > 2)
          {
            i = 2;
            while (i < iLen)
            {
              rM2 = ChOVV.rGetReal(i);
              rX2 = ChXVV.rGetReal(i);
              rdX = CSYS.rDUMMY;
              if (rM2 != CSYS.rDUMMY && rM0 != CSYS.rDUMMY && rX0 != CSYS.rDUMMY && rX2 != CSYS.rDUMMY && CMATH.rAbs(rX2 - rX0) > 1.0e-32)
              {
                rdX = rDir * (rM2 - rM0) / (rX2 - rX0);
              }
              ChdrvVV.SetReal(i - 1, rdX);
              // Shifts the window one sample along.
              rM0 = rM1;
              rX0 = rX1;
              rM1 = rM2;
              rX1 = rX2;
              i++;
            }
            /* first value */
            rdX = CSYS.rDUMMY;
            // The endpoints lack a neighbour on one side, so each is extrapolated linearly from
            // the two nearest derivatives, e.g. d1=3 and d2=5 give d0=1; a dummy input leaves the
            // endpoint dummy.
            rM0 = ChdrvVV.rGetReal(1);
            rM1 = ChdrvVV.rGetReal(2);
            if (rM0 != CSYS.rDUMMY && rM1 != CSYS.rDUMMY)
            {
              rdX = 2.0 * rM0 - rM1;
            }
            ChdrvVV.SetReal(0, rdX);
            /* last value */
            rdX = CSYS.rDUMMY;
            // After the loop i equals iLen, so this sets the last index from the two indexes
            // before it.
            rM0 = ChdrvVV.rGetReal(i - 2);
            rM1 = ChdrvVV.rGetReal(i - 3);
            if (rM0 != CSYS.rDUMMY && rM1 != CSYS.rDUMMY)
            {
              rdX = 2.0 * rM0 - rM1;
            }
            ChdrvVV.SetReal(i - 1, rdX);
          }
          else							/* If the length is less than 3 */
          {
            // Short lines difference against sample 0: with two samples, index 0 gets dummy (zero
            // spacing) and index 1 gets rDir*(M1-M0)/(X1-X0).
            i = 0;
            while (i < iLen)
            {
              rM2 = ChOVV.rGetReal(i);
              rX2 = ChXVV.rGetReal(i);
              rdX = CSYS.rDUMMY;
              if (rM2 != CSYS.rDUMMY && rM0 != CSYS.rDUMMY && rX0 != CSYS.rDUMMY && rX2 != CSYS.rDUMMY && CMATH.rAbs(rX2 - rX0) > 1.0e-32)
              {
                rdX = rDir * (rM2 - rM0) / (rX2 - rX0);
              }
              ChdrvVV.SetReal(i, rdX);
              i++;
            }
          }
          ChdrvVV.SetFidStart(rFidStart);

          // Each pass filters into ChdxVV and copies back, so n passes apply the three-point
          // filter n times; 0 leaves dx unsmoothed.
          if (iPass > 0)
          {
            for (j = 0; j < iPass; j++)
            {
              d.CVVU.Filter(ChdrvVV, ChdxVV, flt);
              ChdrvVV.Copy(ChdxVV);
            }
          }

          hSDB.SetFid(iLine, ChandX, rFidStart, rFidIncr);
          hSDB.PutChanVV(iLine, ChandX, ChdrvVV);

          // The cross-line gradient is the sensor difference over the separation, with the
          // direction sign, e.g. (50010 - 50007) / 1.5 = 2 for rDir +1.
          ChLVV.Subtract(ChRVV, ChOVV);
          ChOVV.Trans(0.0, rDir / rYDist);
          hSDB.SetFid(iLine, ChandY, rFidStart, rFidIncr);
          hSDB.PutChanVV(iLine, ChandY, ChOVV);

          hSDB.UnLockSymb(iLine);
          iLine = hSDB.NextSelLine(iLine);
          iLines++;
        }
        // Records the maker for the output channels, then unlocks and releases the database before
        // fftvdrv runs.
        hSDB.EasyMakerSymb(ChandX, _("Calculate Quasi-Analytic Signal Channel"), "UXQUASIANALYTIC;");
        hSDB.EasyMakerSymb(ChandY, _("Calculate Quasi-Analytic Signal Channel"), "UXQUASIANALYTIC;");
        hSDB.EasyMakerSymb(ChanQAS, _("Calculate Quasi-Analytic Signal Channel"), "UXQUASIANALYTIC;");
        hSDB.EasyMakerSymb(ChanMag, _("Calculate Quasi-Analytic Signal Channel"), "UXQUASIANALYTIC;");
        hSDB.UnLockAllSymb();
        ReleaseSiteDB(sDatabase);  /* Release gdb */

        // fftvdrv takes its input, output and order from the FFTVDRV INI group and its sampling
        // from FFTSAMP, which InitializeFFT also reads the next time the dialog opens.
        CSYS.SetString("FFTVDRV", "IN", sChanMag);
        CSYS.SetString("FFTVDRV", "OUT", sChandZ);
        CSYS.SetString("FFTVDRV", "ORDER", "1");

        fftDistanceIncrement = edrcDistanceIncrement.dGetValue();
        fftInterpolationMethod = cbInterpolationMethod.strGetValue();
        CSYS.SetReal("FFTSAMP", "SAMPINCR", fftDistanceIncrement);
        CSYS.SetString("FFTSAMP", "METHOD", fftInterpolationMethod);

        if (CSYS.iRunGX("fftvdrv.GX") < 0)
        {
          CSYS.Abort("Failed Calculate dz channel from MidPoint channel");
          CSYS.Cancel();
        }

        GetSiteDB(sDatabase);

        // Third pass, only when smoothing is requested: the dz channel is reread per line and
        // smoothed with the same filter and pass count as dx, keeping its fiducials.
        if (iPass > 0)
        {
          iLine = hSDB.FirstSelLine();
          iLines = 0;
          hSDB.LockSymb(ChandZ, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
          while ((int)GS_BOOL.GS_TRUE == hSDB.iIsLineValid(iLine))
          {
            hSDB.LockSymb(iLine, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

            hSDB.IGetSymbName(iLine, ref sTemp);
            CSTR.IStrcpy(ref sLabel, "Smoothing dz channel for line: ");
            CSTR.IStrcat(ref sLabel, sTemp);
            CSYS.ProgName(sLabel, (int)GS_BOOL.GS_FALSE);
            CSYS.ProgUpdateL(iLines, iTotLines);
            rFidStart = hSDB.rGetFidStart(iLine, ChandZ);
            rFidIncr = hSDB.rGetFidIncr(iLine, ChandZ);
            hSDB.GetChanVV(iLine, ChandZ, ChdrvVV);
            for (j = 0; j < iPass; j++)
            {
              d.CVVU.Filter(ChdrvVV, ChdxVV, flt);
              ChdrvVV.Copy(ChdxVV);
            }
            hSDB.SetFid(iLine, ChandZ, rFidStart, rFidIncr);
            hSDB.PutChanVV(iLine, ChandZ, ChdrvVV);
            // A user stop leaves the loop with the current line still locked; UnLockAllSymb
            // further down clears it, and the QAS pass still runs.
            if ((int)GS_BOOL.GS_TRUE == CSYS.iCheckStop())
            {
              break;
            }
            hSDB.UnLockSymb(iLine);
            iLine = hSDB.NextSelLine(iLine);
            iLines++;
          }
          hSDB.EasyMakerSymb(ChandZ, _("Calculate Quasi-Analytic Signal Channel"), "UXQUASIANALYTIC;");
          hSDB.UnLockSymb(ChandZ);
        }

        // QAS is the root of the sum of squares of the three derivatives, or dummy if any of them
        // is dummy, e.g. dx 3, dy 4, dz 12 give 13.
        string sQASValue = string.Format("{0}=({1}!=DUMMY && {2}!=DUMMY && {3}!=DUMMY)?(sqrt({1}*{1}+{2}*{2}+{3}*{3})):DUMMY;", sChanQAS, sChandX, sChandY, sChandZ);
        {
          // The expression is prepared once and applied to each selected line by CDU.Math.
          d.CEXP mathVV = d.CEXP.Create(hSDB, sQASValue, 2048);
          iLine = hSDB.FirstSelLine();

          iLines = 0;
          while ((int)GS_BOOL.GS_TRUE == hSDB.iIsLineValid(iLine))
          {
            hSDB.LockSymb(iLine, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
            hSDB.LockSymb(iLine, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);

            hSDB.IGetSymbName(iLine, ref sTemp);
            CSTR.IStrcpy(ref sLabel, "Calculating Quasi-AS channel for line: ");
            CSTR.IStrcat(ref sLabel, sTemp);
            CSYS.ProgName(sLabel, (int)GS_BOOL.GS_FALSE);
            CSYS.ProgUpdateL(iLines, iTotLines);

            d.CDU.Math(hSDB, iLine, mathVV);

            if ((int)GS_BOOL.GS_TRUE == CSYS.iCheckStop())
            {
              break;
            }
            hSDB.UnLockSymb(iLine);
            iLine = hSDB.NextSelLine(iLine);
            iLines++;
          }

          CSYS.Progress(0);

          // After unlocking, the outputs are loaded into the edited database view and the
          // temporary distance channel is unloaded.
          hSDB.UnLockAllSymb();   /* Unlock all locked channels */
          //Release SEDB
          hSEDB.UnLock();         
          hSEDB.LoadChan(sChandX);
          hSEDB.LoadChan(sChandY);
          hSEDB.LoadChan(sChandZ);
          hSEDB.LoadChan(sChanQAS);
          hSEDB.UnLoadChan(DIST_CHANNEL);                  
          
          //Create some .ini files for next step of the processing.
          CSYS.SetString("UCEANOMPICK", "CHANNELTOPICKANOMALIES", sChanQAS);
          // Stores the QAS channel and the sensor coordinate channels in INI groups read by later
          // processing steps.
          CSYS.SetString("UXO_CONVERT_TVG", "LEFTMAGX", sLeftChanLX);
          CSYS.SetString("UXO_CONVERT_TVG", "LEFTMAGY", sLeftChanLY);
          CSYS.SetString("UXO_CONVERT_TVG", "RIGHTMAGX", sRightChanLX);
          CSYS.SetString("UXO_CONVERT_TVG", "RIGHTMAGY", sRightChanLY);
        }
      }
      finally
      {
        // Cleanup runs on success and on failure: the midpoint coordinate channels are loaded only
        // when the edited database isn't locked, then the vectors are disposed and the database
        // released.
        if (flt != null) flt.Dispose();

        if (hSEDB.iIsLocked() == (int)GS_BOOL.GS_FALSE)
        {
          hSEDB.LoadChan(X_TEMP);
          hSEDB.LoadChan(Y_TEMP);
        }

        if (ChLVV != null) ChLVV.Dispose();
        if (ChRVV != null) ChRVV.Dispose();
        if (ChOVV != null) ChOVV.Dispose();
        if (ChXVV != null) ChXVV.Dispose();
        if (ChdrvVV != null) ChdrvVV.Dispose();
        if (ChdxVV != null) ChdxVV.Dispose();

        if (ChLXVV != null) ChLXVV.Dispose();
        if (ChLYVV != null) ChLYVV.Dispose();
        if (ChRXVV != null) ChRXVV.Dispose();
        if (ChRYVV != null) ChRYVV.Dispose();

        if (ChTEMPXVV != null) ChTEMPXVV.Dispose();
        if (ChTEMPYVV != null) ChTEMPYVV.Dispose();

        ReleaseSiteDB(sDatabase);
      }
    }

    /// <summary>
    /// Common event handler used for the OK button.
    /// </summary>
    private void m_btnOK_Click(object sender, System.EventArgs e)
    {
      try
      {
        // A failed validation sets DialogResult to None, which keeps the dialog open even though
        // the button's own result is OK.
        if (base.bValidateDialog() == false)
        {
          this.DialogResult = DialogResult.None;
          return;
        }

        // NUMPASSES is saved separately, then the ini control writes the other control values to
        // disk.
        SetExtraToINI();

        ini.SyncDiskToMatchCurrentControls();
      }
      catch (Exception Ex)
      {
        // Any error is shown, the error state is cleared and the dialog stays open.
        if (Ex.Message.Length > 0)
        {
          System.Windows.Forms.MessageBox.Show(Ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        CSYS.iClearErrAP();
        this.DialogResult = DialogResult.None;
      }
    }

    //private methods
    private void GetParameters()
    {
      // Copies the control values into the fields Execute uses; it must run before any of those
      // names or the pass count are read.
      this.sChanL = this.cbInputLeftMagSensorChannelSelector.CurrentValue();
      this.sChanR = this.cbInputRightMagSensorChannelSelector.CurrentValue();

      this.sBase = this.esChannelName.CurrentValue();
      this.applyDerivatives = (this.cbDerivatives.Checked ? true : false);
      this.iPass = Convert.ToInt32(this.nupNumPasses.Value);

      this.sLeftChanLX = this.cbLeftMagSensorChannelXSelector.CurrentValue();
      this.sLeftChanLY = this.cbLeftMagSensorChannelYSelector.CurrentValue();
      this.sRightChanLX = this.cbRightMagSensorChannelXSelector.CurrentValue();
      this.sRightChanLY = this.cbRightMagSensorChannelYSelector.CurrentValue();

    }


    /// <summary>
    /// Fill Pairs list combos
    /// </summary>
    private void FillComboChannelLists()
    {
      CLST hChannelLST = null;

      try
      {
        // The database is held only long enough to list and sort its channels, then released
        // before the combos are filled.
        GetSiteDB(sDatabase);

        hChannelLST = CLST.Create(1024);
        hSDB.SymbLST(hChannelLST, (int)CDB_SYMB.DB_SYMB_CHAN);

        hChannelLST.Sort((int)CLST_SORT_METH.CLST_SORT_METH_ASC, (int)CLST_SORT_METHOD.CLST_SORT_METHOD_INSERTION);

        ReleaseSiteDB(sDatabase);

        // Only direct children of the form are visited, so the interpolation combo inside the FFT
        // group box isn't touched; InitializeFFT fills that one.
        foreach (System.Windows.Forms.Control ctrl in this.Controls)
        {
          populateChannelNameListForComboBoxControl(hChannelLST, ctrl);
        }
      }
      finally
      {
        if (hChannelLST != null) hChannelLST.Dispose();
      }
    }

    private void populateChannelNameListForComboBoxControl(CLST hChannelLST, System.Windows.Forms.Control ctrl)
    {
      // Matches the exact ComboBoxControl type, so derived control types are skipped.
      if (ctrl.GetType() == typeof(ComboBoxControl))
      {
        ComboBoxControl cboChannel = ctrl as ComboBoxControl;
        cboChannel.Items.Clear();
        string strName = Ixritra.GX.CS.SELLANO.uceutils.GetGXParameterName(ini, cboChannel);
        // A channel name stored in the INI becomes the default only when that channel still exists
        // in the database.
        if ((int)CSYS.iExistString(ini.GroupName, strName) != 0)
        {
          string strChanName = string.Empty;
          CSYS.GtString(ini.GroupName, strName, ref strChanName);
          if (hChannelLST.iFindItem(0, strChanName) != -1)
          {
            cboChannel.DefaultValue = strChanName;
          }
        }

        cboChannel.Init(hChannelLST, (int)STRING_ARRAY_ACTION.STRING_ARRAY_ACTION_NONE);

      }
    }

    private void InitializeFFT()
    {
      string strIni = "FFTSAMP";
      string strName = "SAMPINCR";

      // Reads the FFTSAMP group that Execute writes, so the last used increment and method
      // reappear. A stored method that isn't one of the three items leaves the selection
      // unchanged; with none stored, Linear is selected.
      if ((int)CSYS.iExistReal(strIni, strName) == 1)
      {
        edrcDistanceIncrement.SetValue(CSYS.rGetReal(strIni, strName));
      }

      cbInterpolationMethod.Items.Clear();
      cbInterpolationMethod.Items.Add("Minimum Curvature");
      cbInterpolationMethod.Items.Add("Linear");
      cbInterpolationMethod.Items.Add("Akima");
      string strInterpolation = "Linear";
      strName = "METHOD";
      if ((int)CSYS.iExistString(strIni, strName) == 1)
      {
        CSYS.GtString(strIni, strName, ref strInterpolation);
      }
      if (cbInterpolationMethod.Items.Contains(strInterpolation))
      {
        cbInterpolationMethod.SelectedItem = strInterpolation;
      }
    }


    /// <summary>
    /// Loads the SDB and locks the GDB.  Stores handles locally.
    /// </summary>
    /// <param name="sDB">Database name</param>
    private void GetSiteDB(string sDB)
    {
      // Reopens the edited database by name, records its current line and locks it; hSDB stays in
      // use until ReleaseSiteDB.
      hSEDB = d.CEDB.Load(sDB);
      hSEDB.IGetCurLine(ref sCurrentLine);
      hSDB = hSEDB.Lock();
    }


    /// <summary>
    /// Unlocks the SDB if it is locked and disposes the GDB handle.
    /// </summary>
    /// <param name="sDB">Database name</param>
    private void ReleaseSiteDB(string sDB)
    {
      // Unlocks only when still locked, so it can be called after an earlier release, as the
      // finally block in Execute does.
      if (hSEDB.iIsLocked() == (int)GS_BOOL.GS_TRUE)
      {
        hSEDB.UnLock();
      }

      if (hSDB != null)
        hSDB.Dispose();
    }


    /// <summary>
    /// Always return a database channel. If the channel already exists with another
    /// type it is deleted; a missing channel is cloned from the right sensor channel.
    /// The returned channel is unlocked.
    /// </summary>
    /// <param name="db">Ixritra database handle</param>
    /// <param name="chanName">Channel name</param>
    /// <returns>Ixritra database channel handle</returns>
    private int FindChan(CDB db, string chanName)
    {
      // An existing channel of the VV type is reused; any other type is deleted. A deleted or
      // missing channel is duplicated from ChanR, so ChanR must be resolved first.
      int hChan = hSDB.FindChan(chanName);
      if (hChan != -1)
      {
        if (db.iGetChanType(hChan) != (int)CDB_SYMB_CHAN_TYPE.DB_CHAN_TYPE_VV)
        {
          db.LockSymb(hChan, (int)CDB_LOCK.DB_LOCK_READWRITE, -1);
          db.DeleteSymb(hChan);
          hChan = -1;
        }
      }
      if (hChan == -1)
      {
        hChan = hSDB.DupSymb(ChanR, chanName);
        hSDB.UnLockSymb(hChan);
      }

      return hChan;
    }

    private void SetExtraToINI()
    {
      // NUMPASSES isn't one of the ini control's parameters, so it is written here and read back
      // in InitializeForm.
      CSYS.SetInt(ini.GroupName, "NUMPASSES", Convert.ToInt32(nupNumPasses.Value));
    }

    //InitializeComponent
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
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
      this.cbDerivatives = new Ixritra.GX.Controls.CheckBoxControl();
      this.editSensorSeparation = new Ixritra.GX.Controls.EditRealControl();
      this.edrcDistanceIncrement = new Ixritra.GX.Controls.EditRealControl();
      this.cbInputLeftMagSensorChannelSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.cbInputRightMagSensorChannelSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.cbLeftMagSensorChannelXSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.cbLeftMagSensorChannelYSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.cbRightMagSensorChannelXSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.cbRightMagSensorChannelYSelector = new Ixritra.GX.Controls.ComboBoxControl();
      this.esChannelName = new Ixritra.GX.Controls.EditStringControl();
      this.cbInterpolationMethod = new Ixritra.GX.Controls.ComboBoxControl();
      this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
      this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
      this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
      this.lblLeftMagSensorChannel = new Ixritra.GX.Controls.LabelControl();
      this.lblRightMagSensorChannel = new Ixritra.GX.Controls.LabelControl();
      this.lblLeftMagSensorX = new Ixritra.GX.Controls.LabelControl();
      this.lblLeftMagSensorY = new Ixritra.GX.Controls.LabelControl();
      this.lblRightMagSensorX = new Ixritra.GX.Controls.LabelControl();
      this.lblRightMagSensorY = new Ixritra.GX.Controls.LabelControl();
      this.lblOutChannelName = new Ixritra.GX.Controls.LabelControl();
      this.nupNumPasses = new Ixritra.GX.Controls.NumericUpDownControl();
      this.lblNumPasses = new Ixritra.GX.Controls.LabelControl();
      this.gbLeftMagSensor = new Ixritra.GX.Controls.GroupBoxControl();
      this.gbRightMagSensor = new Ixritra.GX.Controls.GroupBoxControl();
      this.ini = new Ixritra.GX.Controls.INI(this.components);
      this.lblCoordinateGpsChannels = new System.Windows.Forms.Label();
      this.groupBoxFFT = new System.Windows.Forms.GroupBox();
      this.lblDistanceIncrement = new Ixritra.GX.Controls.LabelControl();
      this.lblInterpolationMethod = new Ixritra.GX.Controls.LabelControl();
      this.labelHint = new System.Windows.Forms.Label();
      this.lblSensorSeparation = new Ixritra.GX.Controls.LabelControl();
      this.m_panelButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nupNumPasses)).BeginInit();
      this.groupBoxFFT.SuspendLayout();
      this.SuspendLayout();
      // 
      // cbDerivatives
      // 
      this.cbDerivatives.AutoSize = true;
      this.cbDerivatives.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.cbDerivatives.ErrorProviderBuddy = null;
      this.cbDerivatives.Location = new System.Drawing.Point(19, 367);
      this.cbDerivatives.MaximumSize = new System.Drawing.Size(0, 0);
      this.cbDerivatives.MinimumSize = new System.Drawing.Size(0, 0);
      this.cbDerivatives.Name = "cbDerivatives";
      this.cbDerivatives.RealMaximumSize = new System.Drawing.Size(0, 0);
      this.cbDerivatives.RealMinimumSize = new System.Drawing.Size(0, 0);
      this.cbDerivatives.Size = new System.Drawing.Size(169, 17);
      this.cbDerivatives.TabIndex = 9;
      this.cbDerivatives.Text = "Apply direction  to derivatives";
      // 
      // editSensorSeparation
      // 
      this.editSensorSeparation.ErrorProviderBuddy = null;
      this.editSensorSeparation.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.editSensorSeparation.Location = new System.Drawing.Point(185, 230);
      this.editSensorSeparation.MaximumLength = 32767;
      this.editSensorSeparation.MinimumValue = 0D;
      this.editSensorSeparation.MinimumValueInclusive = false;
      this.editSensorSeparation.Name = "editSensorSeparation";
      this.editSensorSeparation.Size = new System.Drawing.Size(233, 21);
      this.editSensorSeparation.TabIndex = 6;
      // 
      // edrcDistanceIncrement
      // 
      this.edrcDistanceIncrement.ErrorProviderBuddy = null;
      this.edrcDistanceIncrement.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.edrcDistanceIncrement.Location = new System.Drawing.Point(166, 21);
      this.edrcDistanceIncrement.MaximumLength = 32767;
      this.edrcDistanceIncrement.Name = "edrcDistanceIncrement";
      this.edrcDistanceIncrement.Required = false;
      this.edrcDistanceIncrement.Size = new System.Drawing.Size(208, 21);
      this.edrcDistanceIncrement.TabIndex = 0;
      // 
      // cbInputLeftMagSensorChannelSelector
      // 
      this.cbInputLeftMagSensorChannelSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbInputLeftMagSensorChannelSelector.DataSource = null;
      this.cbInputLeftMagSensorChannelSelector.DefaultValue = "";
      this.cbInputLeftMagSensorChannelSelector.ErrorProviderBuddy = null;
      this.cbInputLeftMagSensorChannelSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbInputLeftMagSensorChannelSelector.Force = true;
      this.cbInputLeftMagSensorChannelSelector.Location = new System.Drawing.Point(186, 14);
      this.cbInputLeftMagSensorChannelSelector.Name = "cbInputLeftMagSensorChannelSelector";
      this.cbInputLeftMagSensorChannelSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbInputLeftMagSensorChannelSelector.Required = true;
      this.cbInputLeftMagSensorChannelSelector.Size = new System.Drawing.Size(232, 21);
      this.cbInputLeftMagSensorChannelSelector.TabIndex = 0;
      // 
      // cbInputRightMagSensorChannelSelector
      // 
      this.cbInputRightMagSensorChannelSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbInputRightMagSensorChannelSelector.DataSource = null;
      this.cbInputRightMagSensorChannelSelector.DefaultValue = "";
      this.cbInputRightMagSensorChannelSelector.ErrorProviderBuddy = null;
      this.cbInputRightMagSensorChannelSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbInputRightMagSensorChannelSelector.Force = true;
      this.cbInputRightMagSensorChannelSelector.Location = new System.Drawing.Point(186, 39);
      this.cbInputRightMagSensorChannelSelector.Name = "cbInputRightMagSensorChannelSelector";
      this.cbInputRightMagSensorChannelSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbInputRightMagSensorChannelSelector.Required = true;
      this.cbInputRightMagSensorChannelSelector.Size = new System.Drawing.Size(232, 21);
      this.cbInputRightMagSensorChannelSelector.TabIndex = 1;
      // 
      // cbLeftMagSensorChannelXSelector
      // 
      this.cbLeftMagSensorChannelXSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbLeftMagSensorChannelXSelector.DataSource = null;
      this.cbLeftMagSensorChannelXSelector.DefaultValue = "";
      this.cbLeftMagSensorChannelXSelector.ErrorProviderBuddy = null;
      this.cbLeftMagSensorChannelXSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbLeftMagSensorChannelXSelector.Force = true;
      this.cbLeftMagSensorChannelXSelector.Location = new System.Drawing.Point(186, 109);
      this.cbLeftMagSensorChannelXSelector.Name = "cbLeftMagSensorChannelXSelector";
      this.cbLeftMagSensorChannelXSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbLeftMagSensorChannelXSelector.Required = true;
      this.cbLeftMagSensorChannelXSelector.Size = new System.Drawing.Size(232, 21);
      this.cbLeftMagSensorChannelXSelector.TabIndex = 2;
      // 
      // cbLeftMagSensorChannelYSelector
      // 
      this.cbLeftMagSensorChannelYSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbLeftMagSensorChannelYSelector.DataSource = null;
      this.cbLeftMagSensorChannelYSelector.DefaultValue = "";
      this.cbLeftMagSensorChannelYSelector.ErrorProviderBuddy = null;
      this.cbLeftMagSensorChannelYSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbLeftMagSensorChannelYSelector.Force = true;
      this.cbLeftMagSensorChannelYSelector.Location = new System.Drawing.Point(186, 134);
      this.cbLeftMagSensorChannelYSelector.Name = "cbLeftMagSensorChannelYSelector";
      this.cbLeftMagSensorChannelYSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbLeftMagSensorChannelYSelector.Required = true;
      this.cbLeftMagSensorChannelYSelector.Size = new System.Drawing.Size(232, 21);
      this.cbLeftMagSensorChannelYSelector.TabIndex = 3;
      // 
      // cbRightMagSensorChannelXSelector
      // 
      this.cbRightMagSensorChannelXSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbRightMagSensorChannelXSelector.DataSource = null;
      this.cbRightMagSensorChannelXSelector.DefaultValue = "";
      this.cbRightMagSensorChannelXSelector.ErrorProviderBuddy = null;
      this.cbRightMagSensorChannelXSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbRightMagSensorChannelXSelector.Force = true;
      this.cbRightMagSensorChannelXSelector.Location = new System.Drawing.Point(186, 180);
      this.cbRightMagSensorChannelXSelector.Name = "cbRightMagSensorChannelXSelector";
      this.cbRightMagSensorChannelXSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbRightMagSensorChannelXSelector.Required = true;
      this.cbRightMagSensorChannelXSelector.Size = new System.Drawing.Size(232, 21);
      this.cbRightMagSensorChannelXSelector.TabIndex = 4;
      // 
      // cbRightMagSensorChannelYSelector
      // 
      this.cbRightMagSensorChannelYSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbRightMagSensorChannelYSelector.DataSource = null;
      this.cbRightMagSensorChannelYSelector.DefaultValue = "";
      this.cbRightMagSensorChannelYSelector.ErrorProviderBuddy = null;
      this.cbRightMagSensorChannelYSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbRightMagSensorChannelYSelector.Force = true;
      this.cbRightMagSensorChannelYSelector.Location = new System.Drawing.Point(186, 205);
      this.cbRightMagSensorChannelYSelector.Name = "cbRightMagSensorChannelYSelector";
      this.cbRightMagSensorChannelYSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbRightMagSensorChannelYSelector.Required = true;
      this.cbRightMagSensorChannelYSelector.Size = new System.Drawing.Size(232, 21);
      this.cbRightMagSensorChannelYSelector.TabIndex = 5;
      // 
      // esChannelName
      // 
      this.esChannelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.esChannelName.DefaultValue = "Mag";
      this.esChannelName.ErrorProviderBuddy = null;
      this.esChannelName.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.esChannelName.Location = new System.Drawing.Point(186, 255);
      this.esChannelName.Name = "esChannelName";
      this.esChannelName.Size = new System.Drawing.Size(232, 21);
      this.esChannelName.TabIndex = 7;
      this.esChannelName.UsePasswordChars = false;
      // 
      // cbInterpolationMethod
      // 
      this.cbInterpolationMethod.DataSource = null;
      this.cbInterpolationMethod.DefaultValue = "";
      this.cbInterpolationMethod.ErrorProviderBuddy = null;
      this.cbInterpolationMethod.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.cbInterpolationMethod.Force = true;
      this.cbInterpolationMethod.Location = new System.Drawing.Point(166, 46);
      this.cbInterpolationMethod.Name = "cbInterpolationMethod";
      this.cbInterpolationMethod.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
      this.cbInterpolationMethod.Size = new System.Drawing.Size(208, 21);
      this.cbInterpolationMethod.TabIndex = 1;
      // 
      // m_panelButtons
      // 
      this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_panelButtons.Controls.Add(this.m_btnOK);
      this.m_panelButtons.Controls.Add(this.m_btnCancel);
      this.m_panelButtons.Location = new System.Drawing.Point(0, 480);
      this.m_panelButtons.Name = "m_panelButtons";
      this.m_panelButtons.Size = new System.Drawing.Size(438, 47);
      this.m_panelButtons.TabIndex = 11;
      // 
      // m_btnOK
      // 
      this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
      this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
      this.m_btnOK.Location = new System.Drawing.Point(264, 12);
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
      this.m_btnCancel.Location = new System.Drawing.Point(343, 12);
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
      // lblLeftMagSensorChannel
      // 
      this.lblLeftMagSensorChannel.BuddyControl = this.cbInputLeftMagSensorChannelSelector;
      this.lblLeftMagSensorChannel.Location = new System.Drawing.Point(16, 17);
      this.lblLeftMagSensorChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblLeftMagSensorChannel.Name = "lblLeftMagSensorChannel";
      this.lblLeftMagSensorChannel.Size = new System.Drawing.Size(128, 13);
      this.lblLeftMagSensorChannel.TabIndex = 13;
      this.lblLeftMagSensorChannel.Text = "Left mag sensor channel:";
      // 
      // lblRightMagSensorChannel
      // 
      this.lblRightMagSensorChannel.BuddyControl = this.cbInputRightMagSensorChannelSelector;
      this.lblRightMagSensorChannel.Location = new System.Drawing.Point(16, 42);
      this.lblRightMagSensorChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblRightMagSensorChannel.Name = "lblRightMagSensorChannel";
      this.lblRightMagSensorChannel.Size = new System.Drawing.Size(134, 13);
      this.lblRightMagSensorChannel.TabIndex = 13;
      this.lblRightMagSensorChannel.Text = "Right mag sensor channel:";
      // 
      // lblLeftMagSensorX
      // 
      this.lblLeftMagSensorX.BuddyControl = this.cbLeftMagSensorChannelXSelector;
      this.lblLeftMagSensorX.Location = new System.Drawing.Point(37, 112);
      this.lblLeftMagSensorX.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblLeftMagSensorX.Name = "lblLeftMagSensorX";
      this.lblLeftMagSensorX.Size = new System.Drawing.Size(17, 13);
      this.lblLeftMagSensorX.TabIndex = 13;
      this.lblLeftMagSensorX.Text = "X:";
      // 
      // lblLeftMagSensorY
      // 
      this.lblLeftMagSensorY.BuddyControl = this.cbLeftMagSensorChannelYSelector;
      this.lblLeftMagSensorY.Location = new System.Drawing.Point(37, 137);
      this.lblLeftMagSensorY.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblLeftMagSensorY.Name = "lblLeftMagSensorY";
      this.lblLeftMagSensorY.Size = new System.Drawing.Size(17, 13);
      this.lblLeftMagSensorY.TabIndex = 13;
      this.lblLeftMagSensorY.Text = "Y:";
      // 
      // lblRightMagSensorX
      // 
      this.lblRightMagSensorX.BuddyControl = this.cbRightMagSensorChannelXSelector;
      this.lblRightMagSensorX.Location = new System.Drawing.Point(37, 183);
      this.lblRightMagSensorX.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblRightMagSensorX.Name = "lblRightMagSensorX";
      this.lblRightMagSensorX.Size = new System.Drawing.Size(17, 13);
      this.lblRightMagSensorX.TabIndex = 13;
      this.lblRightMagSensorX.Text = "X:";
      // 
      // lblRightMagSensorY
      // 
      this.lblRightMagSensorY.BuddyControl = this.cbRightMagSensorChannelYSelector;
      this.lblRightMagSensorY.Location = new System.Drawing.Point(37, 208);
      this.lblRightMagSensorY.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblRightMagSensorY.Name = "lblRightMagSensorY";
      this.lblRightMagSensorY.Size = new System.Drawing.Size(17, 13);
      this.lblRightMagSensorY.TabIndex = 13;
      this.lblRightMagSensorY.Text = "Y:";
      // 
      // lblOutChannelName
      // 
      this.lblOutChannelName.BuddyControl = this.esChannelName;
      this.lblOutChannelName.Location = new System.Drawing.Point(16, 258);
      this.lblOutChannelName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblOutChannelName.Name = "lblOutChannelName";
      this.lblOutChannelName.Size = new System.Drawing.Size(165, 13);
      this.lblOutChannelName.TabIndex = 13;
      this.lblOutChannelName.Text = "Prefix for output channel names:";
      // 
      // nupNumPasses
      // 
      this.nupNumPasses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.nupNumPasses.Location = new System.Drawing.Point(185, 341);
      this.nupNumPasses.Name = "nupNumPasses";
      this.nupNumPasses.Size = new System.Drawing.Size(38, 21);
      this.nupNumPasses.TabIndex = 8;
      this.nupNumPasses.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // lblNumPasses
      // 
      this.lblNumPasses.Location = new System.Drawing.Point(16, 341);
      this.lblNumPasses.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblNumPasses.Name = "lblNumPasses";
      this.lblNumPasses.Size = new System.Drawing.Size(162, 13);
      this.lblNumPasses.TabIndex = 13;
      this.lblNumPasses.Text = "Number of passes of smoothing:";
      // 
      // gbLeftMagSensor
      // 
      this.gbLeftMagSensor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.gbLeftMagSensor.Location = new System.Drawing.Point(30, 89);
      this.gbLeftMagSensor.Name = "gbLeftMagSensor";
      this.gbLeftMagSensor.SeparatorLook = true;
      this.gbLeftMagSensor.Size = new System.Drawing.Size(388, 15);
      this.gbLeftMagSensor.TabIndex = 50;
      this.gbLeftMagSensor.TabStop = false;
      this.gbLeftMagSensor.Text = "Left Mag Sensor";
      // 
      // gbRightMagSensor
      // 
      this.gbRightMagSensor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.gbRightMagSensor.Location = new System.Drawing.Point(30, 160);
      this.gbRightMagSensor.Name = "gbRightMagSensor";
      this.gbRightMagSensor.SeparatorLook = true;
      this.gbRightMagSensor.Size = new System.Drawing.Size(388, 15);
      this.gbRightMagSensor.TabIndex = 50;
      this.gbRightMagSensor.TabStop = false;
      this.gbRightMagSensor.Text = "Right Mag Sensor";
      // 
      // ini
      // 
      this.ini.ContainerControl = this;
      this.ini.GroupName = "UXQUASIANALYTIC";
      this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
      intParameter1.BuddyControl = this.cbDerivatives;
      intParameter1.DefaultValue = 1;
      intParameter1.HelpDescription = "(none)";
      intParameter1.Name = "APPLYDIRECTION";
      this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1};
      realParameter1.BuddyControl = this.editSensorSeparation;
      realParameter1.DefaultValue = 1.5D;
      realParameter1.HelpDescription = "(none)";
      realParameter1.Name = "DISTANCE";
      realParameter2.BuddyControl = this.edrcDistanceIncrement;
      realParameter2.DefaultValue = -1E+32D;
      realParameter2.HelpDescription = "(none)";
      realParameter2.Name = "DISTANCE_INCREMENT";
      this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2};
      stringParameter1.BuddyControl = this.cbInputLeftMagSensorChannelSelector;
      stringParameter1.DefaultValue = "";
      stringParameter1.HelpDescription = "(none)";
      stringParameter1.Name = "LEFTMAGCHANNEL";
      stringParameter2.BuddyControl = this.cbInputRightMagSensorChannelSelector;
      stringParameter2.DefaultValue = "";
      stringParameter2.HelpDescription = "(none)";
      stringParameter2.Name = "RIGHTMAGCHANNEL";
      stringParameter3.BuddyControl = this.cbLeftMagSensorChannelXSelector;
      stringParameter3.DefaultValue = "";
      stringParameter3.HelpDescription = "(none)";
      stringParameter3.Name = "LEFTMAGX";
      stringParameter4.BuddyControl = this.cbLeftMagSensorChannelYSelector;
      stringParameter4.DefaultValue = "";
      stringParameter4.HelpDescription = "(none)";
      stringParameter4.Name = "LEFTMAGY";
      stringParameter5.BuddyControl = this.cbRightMagSensorChannelXSelector;
      stringParameter5.DefaultValue = "";
      stringParameter5.HelpDescription = "(none)";
      stringParameter5.Name = "RIGHTMAGX";
      stringParameter6.BuddyControl = this.cbRightMagSensorChannelYSelector;
      stringParameter6.DefaultValue = "";
      stringParameter6.HelpDescription = "(none)";
      stringParameter6.Name = "RIGHTMAGY";
      stringParameter7.BuddyControl = this.esChannelName;
      stringParameter7.DefaultValue = "Mag";
      stringParameter7.HelpDescription = "(none)";
      stringParameter7.Name = "BASECHANNELNAME";
      stringParameter8.BuddyControl = this.cbInterpolationMethod;
      stringParameter8.DefaultValue = "Linear";
      stringParameter8.HelpDescription = "(none)";
      stringParameter8.Name = "INTERPOLATION_METHOD";
      this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5,
        stringParameter6,
        stringParameter7,
        stringParameter8};
      // 
      // lblCoordinateGpsChannels
      // 
      this.lblCoordinateGpsChannels.AutoSize = true;
      this.lblCoordinateGpsChannels.Location = new System.Drawing.Point(16, 68);
      this.lblCoordinateGpsChannels.Name = "lblCoordinateGpsChannels";
      this.lblCoordinateGpsChannels.Size = new System.Drawing.Size(132, 13);
      this.lblCoordinateGpsChannels.TabIndex = 73;
      this.lblCoordinateGpsChannels.Text = "Coordinate/GPS channels:";
      // 
      // groupBoxFFT
      // 
      this.groupBoxFFT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxFFT.Controls.Add(this.edrcDistanceIncrement);
      this.groupBoxFFT.Controls.Add(this.lblDistanceIncrement);
      this.groupBoxFFT.Controls.Add(this.lblInterpolationMethod);
      this.groupBoxFFT.Controls.Add(this.cbInterpolationMethod);
      this.groupBoxFFT.Location = new System.Drawing.Point(19, 398);
      this.groupBoxFFT.Name = "groupBoxFFT";
      this.groupBoxFFT.Size = new System.Drawing.Size(399, 76);
      this.groupBoxFFT.TabIndex = 10;
      this.groupBoxFFT.TabStop = false;
      this.groupBoxFFT.Text = "FFT Sampling Parameters";
      // 
      // lblDistanceIncrement
      // 
      this.lblDistanceIncrement.BuddyControl = this.edrcDistanceIncrement;
      this.lblDistanceIncrement.Location = new System.Drawing.Point(8, 24);
      this.lblDistanceIncrement.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblDistanceIncrement.Name = "lblDistanceIncrement";
      this.lblDistanceIncrement.Size = new System.Drawing.Size(102, 13);
      this.lblDistanceIncrement.TabIndex = 65;
      this.lblDistanceIncrement.Text = "Distance increment:";
      // 
      // lblInterpolationMethod
      // 
      this.lblInterpolationMethod.BuddyControl = this.cbInterpolationMethod;
      this.lblInterpolationMethod.Location = new System.Drawing.Point(8, 49);
      this.lblInterpolationMethod.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblInterpolationMethod.Name = "lblInterpolationMethod";
      this.lblInterpolationMethod.Size = new System.Drawing.Size(112, 13);
      this.lblInterpolationMethod.TabIndex = 67;
      this.lblInterpolationMethod.Text = "Interpolation method:";
      // 
      // labelHint
      // 
      this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
      this.labelHint.Location = new System.Drawing.Point(183, 284);
      this.labelHint.Name = "labelHint";
      this.labelHint.Size = new System.Drawing.Size(235, 43);
      this.labelHint.TabIndex = 79;
      this.labelHint.Text = "Prefix will be applied to the new quasi-analytic signal channel, the three deriva" +
    "tive channels and the midpoint channels";
      // 
      // lblSensorSeparation
      // 
      this.lblSensorSeparation.BuddyControl = this.editSensorSeparation;
      this.lblSensorSeparation.Location = new System.Drawing.Point(16, 233);
      this.lblSensorSeparation.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblSensorSeparation.Name = "lblSensorSeparation";
      this.lblSensorSeparation.Size = new System.Drawing.Size(117, 13);
      this.lblSensorSeparation.TabIndex = 65;
      this.lblSensorSeparation.Text = "Sensor separation (m):";
      // 
      // UxoQuasiAnalyticSignal
      // 
      this.AcceptButton = this.m_btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(440, 527);
      this.Controls.Add(this.editSensorSeparation);
      this.Controls.Add(this.lblSensorSeparation);
      this.Controls.Add(this.gbLeftMagSensor);
      this.Controls.Add(this.labelHint);
      this.Controls.Add(this.lblLeftMagSensorX);
      this.Controls.Add(this.groupBoxFFT);
      this.Controls.Add(this.lblCoordinateGpsChannels);
      this.Controls.Add(this.cbLeftMagSensorChannelXSelector);
      this.Controls.Add(this.lblLeftMagSensorY);
      this.Controls.Add(this.nupNumPasses);
      this.Controls.Add(this.gbRightMagSensor);
      this.Controls.Add(this.cbDerivatives);
      this.Controls.Add(this.cbLeftMagSensorChannelYSelector);
      this.Controls.Add(this.esChannelName);
      this.Controls.Add(this.lblRightMagSensorX);
      this.Controls.Add(this.cbInputRightMagSensorChannelSelector);
      this.Controls.Add(this.cbInputLeftMagSensorChannelSelector);
      this.Controls.Add(this.cbRightMagSensorChannelYSelector);
      this.Controls.Add(this.cbRightMagSensorChannelXSelector);
      this.Controls.Add(this.lblRightMagSensorChannel);
      this.Controls.Add(this.lblRightMagSensorY);
      this.Controls.Add(this.lblNumPasses);
      this.Controls.Add(this.lblOutChannelName);
      this.Controls.Add(this.lblLeftMagSensorChannel);
      this.Controls.Add(this.m_panelButtons);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOQUASIANALYTICSIGNAL_RUN";
      this.Name = "UxoQuasiAnalyticSignal";
      this.Text = "Calculate Quasi-Analytic Signal Channel";
      this.m_panelButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nupNumPasses)).EndInit();
      this.groupBoxFFT.ResumeLayout(false);
      this.groupBoxFFT.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  } /*end class*/
} /*end namespace*/
