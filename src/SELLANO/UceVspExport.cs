/*
 * Exports up to three geodatabases (transect, course-over-ground and target) plus a convex-hull
 * survey area and a projection into one text file that VSP reads, with each part framed by a
 * banner line. Run shows the dialog when interactive, or loads saved settings otherwise, then
 * calls Execute. Execute fills the path fields and opens fileWriter, and every Write* method after
 * it appends to that one stream in a fixed order: parameters, area, transect, COG, target,
 * projection. Each database section is written either as tab-separated text rows or as a shapefile
 * whose .shp, .shx and .dbf bytes are embedded as hex lines. Channel selections are stored as
 * settings by the OK handler and read back when the lists are refilled and when the QC report is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Ixritra.Desktop.GXNet;
using Ixritra.GX.Controls;
using GXNet = GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    public partial class UceVspExport : BaseForm
    {
        /// <summary>
        /// Setting names under ini.GroupName that hold the checked COG and target channels;
        /// SetToINI writes them, and the TextChanged handlers and AddToReport read them back.
        /// </summary>
        const string cogChannelsGXParameterName = "COGCHANNELS";        
        const string targetChannelsGXParameterName = "TARGETCHANNELS";

        /// <summary>
        /// Every section banner is built as first + space + title + space + last, e.g.
        /// "!!!!!!!!!!^^^^^^^^^^ VSP-UXO-AREA-TXT ^^^^^^^^^^!!!!!!!!!!".
        /// </summary>
        const string headerFirstSection = "!!!!!!!!!!^^^^^^^^^^";
        const string headerLastSection = "^^^^^^^^^^!!!!!!!!!!";
        const string headerPrefix = "VSP-UXO";
        /// <summary>
        /// Filled by the two CSYS.iGetTimer calls in Execute and passed to the QC report header in
        /// AddToReport.
        /// </summary>
        double startTime;
        double elapsedTime;
        /// <summary>
        /// Captured from the file controls at the start of Execute and then shared by
        /// GetProjection, CreateArea and AddToReport, so those methods depend on Execute having set
        /// them first.
        /// </summary>
        string outputDataFile;
        string transectDb;
        string cogDb;
        string targetDb;
        /// <summary>
        /// Opened in Execute before any Write* method runs and closed in Execute's finally block;
        /// every section writer appends to it directly.
        /// </summary>
        System.IO.StreamWriter fileWriter;



        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public UceVspExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iGeo">Designates that this is a CHeadlessDialog</param>
        public UceVspExport(Int32 iGeo)
            : base(iGeo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispose of the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ini component created in InitializeComponent, so disposing it
            // releases that too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Initialize the form.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();
        }

        /// <summary>
        /// This function should validate all the user-entered fields.
        /// This function is called both to update the display name
        /// and the return command string.  If this function is not
        /// changed and all the controls used are Ixritra controls that
        /// are previously linked with the ini, validation will be accomplished
        /// for you.
        /// </summary>
        /// <param name="strINIError">This is the error string that you will
        ///   format if possible, for the dialog should an error occur.  For Ixritra
        ///   controls, the formatting is:
        ///
        ///   ControlName:Error Message</param>
        /// <param name="bUseErrorProvider">If true, the error provider component
        ///   should be used to flag field errors, if any.</param>
        /// <returns>TRUE if parameters are valid, else FALSE.  Note that FALSE is an exceptional
        ///   return value that should only be used if the dialog were so hopelessly badly designed that
        ///   there is little point in allowing the user to continue unless an input value were corrected.
        ///   In all other cases, the strINIError should be set appropriately and return TRUE.</returns>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            // All three database checks run even after one fails, so strINIError can collect
            // several control errors in one pass.
            bool rv = true;

            // The custom checks below run only when the base attribute validation passes.
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider)) // run attribute check
                rv = false;

            if (rv)
            {
                // transect db
                string msg = string.Empty;
                // An empty path means the transect export is skipped, so only a non-empty path is
                // checked for X/Y channels.
                string transectDb = fedTransect.strFilePath();
                if (!string.IsNullOrEmpty(transectDb) && !uceutils.DbHasXYChannels(transectDb))
                {
                    msg = "Database should have X/Y channels.";
                    if (bUseErrorProvider == true)
                        ControlErrorProvider.SetError(fedTransect, msg);
                    strINIError += fedTransect.FormatINIErrorString(msg);
                    rv = false;
                }


                // cog db
                string cogDb = fedCog.strFilePath();
                // Same rule as the transect check: an empty COG path is allowed and skips that
                // section.
                if (!string.IsNullOrEmpty(cogDb) && !uceutils.DbHasXYChannels(cogDb))
                {
                    msg = "Database should have X/Y channels.";
                    if (bUseErrorProvider == true)
                        ControlErrorProvider.SetError(fedCog, msg);
                    strINIError += fedCog.FormatINIErrorString(msg);
                    rv = false;
                }

                // target db
                string targetDb = fedTarget.strFilePath();
                if (!string.IsNullOrEmpty(targetDb) && !uceutils.DbHasXYChannels(targetDb))
                {
                    msg = "Database should have X/Y channels.";
                    if (bUseErrorProvider == true)
                        ControlErrorProvider.SetError(fedTarget, msg);
                    strINIError += fedTarget.FormatINIErrorString(msg);
                    rv = false;
                }

                // at least one input
                if (string.IsNullOrEmpty(transectDb) && string.IsNullOrEmpty(cogDb) && string.IsNullOrEmpty(targetDb))
                {
                    // All three paths empty means there is nothing to export; the error is
                    // attached to the output file control because no single database control is at
                    // fault.
                    msg = "At least one database should be selected to export.";
                    if (bUseErrorProvider == true)
                        ControlErrorProvider.SetError(fedDataFile, msg);
                    strINIError += fedDataFile.FormatINIErrorString(msg);
                    rv = false;
                }
            }

            return rv;
        }


        /// <summary>
        /// Stores the checked channel names as settings; a list with nothing checked leaves the
        /// previously stored value in place, so an empty selection is not saved.
        /// </summary>
        private void SetToINI()
        {
            // cog channels
            if (lsbCogChannels.CheckedItems.Count > 0)
                GXNet.CSYS.SetString(ini.GroupName, cogChannelsGXParameterName, uceutils.CheckedItemsToString(lsbCogChannels));

            // target channels
            if (lsbTargetChannels.CheckedItems.Count > 0)
                GXNet.CSYS.SetString(ini.GroupName, targetChannelsGXParameterName, uceutils.CheckedItemsToString(lsbTargetChannels));
        }

        /// <summary>
        /// This is the internal function that is the default handler for the Run
        /// command.  The command syntax is:
        ///
        ///     Run
        /// </summary>
        [GXNet.CGXAttribute("")]
        public void Run()
        {
            // Starts as OK so that in non-interactive mode, where no dialog is shown, Execute
            // still runs.
            DialogResult dr = DialogResult.OK;

            try
            {
                InitializeForm();

                // Interactive runs show the dialog; otherwise ini.RefreshControls loads the saved
                // values into the controls, and Execute then validates them itself.
                if (GXNet.CSYS.iInteractive() != 0)
                    dr = ShowDialog();
                else
                    ini.RefreshControls();
            }
            catch (ApplicationException ex)
            {
                // An ApplicationException with an empty message cancels quietly: dr becomes Cancel
                // and Execute is skipped.
                if (ex.Message.Length > 0)
                    GXNet.CSYS.Abort(ex.Message);
                else
                    dr = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                GXNet.CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }

            // Execute runs only for OK; a Cancel from the dialog or from the empty-message
            // exception path ends Run here.
            if (dr == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception ex)
                {
                    if (ex.Message.Length > 0)
                        GXNet.CSYS.Abort(ex.Message);
                }
            }
        }

        /// <summary>
        /// Drives the whole export; the fields, the projection and the open writer are set up here
        /// before any section writer runs, and the finally block releases the projection and closes
        /// the file even when a section throws.
        /// </summary>
        private void Execute()
        {
            string iniError = "";
            // Interactive runs were already validated by m_btnOK_Click, so validation is repeated
            // only in non-interactive mode.
            if ((GXNet.CSYS.iInteractive() == 0) &&
                    (!bValidateDialog(ref iniError, false)))
            {
                GXNet.CSYS.Abort(iniError);
            }

            bool fileIsOpened = false;
            GXNet.CIPJ ipj = null;

            try
            {
                // Starts timing; the second iGetTimer call near the end fills startTime and
                // elapsedTime for AddToReport.
                GXNet.CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

                // These four fields must be set before GetProjection and WriteArea, which read the
                // database paths through the fields rather than through parameters.
                outputDataFile = fedDataFile.strFilePath();
                transectDb = fedTransect.strFilePath();
                cogDb = fedCog.strFilePath();
                targetDb = fedTarget.strFilePath();

                // The projection is resolved before the file is opened because its unit string is
                // needed by WriteArea and WriteDbTxt, while the projection itself is written last
                // by WriteProjection.
                GetProjection(out ipj);
                string unit = string.Empty;
                // unitFactor is only a required output of IGetUnits; only the unit string is used
                // afterwards.
                double unitFactor = -1e32;
                ipj.IGetUnits(ref unitFactor, ref unit);


                // CreateText overwrites any existing output file. The fileIsOpened flag is set
                // only after it succeeds, so the finally block never closes a writer that was not
                // opened.
                fileWriter = System.IO.File.CreateText(outputDataFile);
                // AutoFlush pushes each WriteLine to disk at once, so a partial file shows every
                // section completed before a failure.
                fileWriter.AutoFlush = true;
                fileIsOpened = true;

                // Each ProgName call below relabels the single progress display before the
                // matching section is written.
                GXNet.CSYS.Progress(1);
                GXNet.CSYS.ProgName("Writing parameters", 1);
                WriteParameters();

                GXNet.CSYS.ProgName("Creating and writing the surrounding area section", 1);
                // The area section is built from every database that exists on disk, so it comes
                // before the per-database sections.
                WriteArea(unit);


                // transect db
                if (!string.IsNullOrEmpty(transectDb))
                {
                    GXNet.CSYS.ProgName("Writing transect section", 1);
                    // The checkbox picks the format: checked embeds a shapefile through
                    // WriteDbBinary; unchecked writes text rows through WriteDbTxt. Transect
                    // exports never pass data channels (null).
                    if (chbTransectShp.Checked)
                        WriteDbBinary(transectDb, null, VspDataTypeEnum.Transect);
                    else
                        WriteDbTxt(transectDb, null, VspDataTypeEnum.Transect, unit);
                }

                // cog db
                if (!string.IsNullOrEmpty(cogDb))
                {
                    GXNet.CSYS.ProgName("Writing COG section", 1);
                    // Stays null when nothing is checked, which makes the writers export
                    // coordinates only.
                    string[] cogChannels = null;
                    if (lsbCogChannels.CheckedItems.Count > 0)
                    {
                        cogChannels = new string[lsbCogChannels.CheckedItems.Count];
                        for (int i = 0; i < lsbCogChannels.CheckedItems.Count; i++)
                            cogChannels[i] = lsbCogChannels.CheckedItems[i].ToString();
                    }

                    // Same format choice as the transect section, but with the checked COG
                    // channels appended to each record.
                    if (chbCogShp.Checked)
                        WriteDbBinary(cogDb, cogChannels, VspDataTypeEnum.COG);
                    else
                        WriteDbTxt(cogDb, cogChannels, VspDataTypeEnum.COG, unit);
                }

                // target db
                if (!string.IsNullOrEmpty(targetDb))
                {
                    GXNet.CSYS.ProgName("Writing target section", 1);
                    string[] targetChannels = null;
                    if (lsbTargetChannels.CheckedItems.Count > 0)
                    {
                        targetChannels = new string[lsbTargetChannels.CheckedItems.Count];
                        for (int i = 0; i < lsbTargetChannels.CheckedItems.Count; i++)
                            targetChannels[i] = lsbTargetChannels.CheckedItems[i].ToString();
                    }

                    if (chbTargetShp.Checked)
                        WriteDbBinary(targetDb, targetChannels, VspDataTypeEnum.Target);
                    else
                        WriteDbTxt(targetDb, targetChannels, VspDataTypeEnum.Target, unit);
                }

                // Written last; WriteProjection itself adds nothing when the projection's source
                // type is 4.
                WriteProjection(ipj);

                GXNet.CSYS.Progress(0);
                // The second timer call fills the elapsed time reported by AddToReport.
                GXNet.CSYS.iGetTimer(0, ref startTime, ref elapsedTime);
                AddToReport();
            }
            finally
            {
                // The projection from GetProjection is owned here and released whether or not the
                // export succeeded.
                if (ipj != null)
                    ipj.Dispose();

                if (fileIsOpened)
                    fileWriter.Close();
            }
        }


        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler unless
        /// DialogResult is reset to None, which keeps the dialog open.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed validation keeps the dialog open so the user can correct the flagged
                // fields.
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Control values are saved first, then SetToINI stores the channel selections,
                // which are not bound to ini parameters.
                ini.SyncDiskToMatchCurrentControls();
                SetToINI();
            }
            catch (Exception ex)
            {
                // Any failure while saving is shown to the user, the pending GX error is cleared
                // and the dialog stays open.
                if (ex.Message.Length > 0)
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                GXNet.CSYS.iClearErrAP();

                this.DialogResult = DialogResult.None;
            }
        }
        /// <summary>
        /// Refills the COG channel list whenever the file path changes; the stored selection string
        /// decides which channels start out checked.
        /// </summary>
        private void fedCog_TextChanged(object sender, EventArgs e)
        {
            string selStr = string.Empty;
            // An empty string is passed when no selection has been stored yet.
            GXNet.CSYS.GtString(ini.GroupName, cogChannelsGXParameterName, ref selStr);
            string gdbName = fedCog.strFilePath();
            uceutils.FillListControl(lsbCogChannels, gdbName, DbListTypeEnum.Channel, selStr);
        }

        /// <summary>
        /// Same as the COG handler, but for the target database and its stored channel selection.
        /// </summary>
        private void fedTarget_TextChanged(object sender, EventArgs e)
        {
            string selStr = string.Empty;
            GXNet.CSYS.GtString(ini.GroupName, targetChannelsGXParameterName, ref selStr);
            string gdbName = fedTarget.strFilePath();
            uceutils.FillListControl(lsbTargetChannels, gdbName, DbListTypeEnum.Channel, selStr);
        }



        /// <summary>
        /// Builds the survey area as the convex hull of every X/Y point in the existing databases.
        /// The caller owns the returned ply and must dispose it; the value lists and the TIN are
        /// disposed here.
        /// </summary>
        private void CreateArea(out GXNet.CPLY ply)
        {
            CTIN tin = null;
            GXNet.CVV xVV = null;
            GXNet.CVV yVV = null;
            GXNet.CVV zVV = null;
            try
            {
                xVV = GXNet.CVV.Create(1, 0);
                yVV = GXNet.CVV.Create(1, 0);
                zVV = GXNet.CVV.Create(1, 0);

                // File.Exists returns false for an empty path, so an unselected database adds no
                // points.
                if (System.IO.File.Exists(transectDb))
                {
                    GetDbXY(transectDb, xVV, yVV);
                }

                if (System.IO.File.Exists(cogDb))
                {
                    GetDbXY(cogDb, xVV, yVV);
                }

                if (System.IO.File.Exists(targetDb))
                {
                    GetDbXY(targetDb, xVV, yVV);
                }
                
                // Removes points in pairs, which keeps xVV and yVV the same length for the TIN.
                CVVU.RemoveDummy2(xVV, yVV);

                // With no points left the hull cannot be built, so the export is aborted with a
                // message.
                if (xVV.iLength() == 0)
                {
                    GXNet.CSYS.Abort("No data to create the area.");
                }

                // zVV is empty; the TIN is used here only for its convex hull in X/Y.
                tin = CTIN.Create(xVV, yVV, zVV);
                ply = GXNet.CPLY.Create();
                tin.GetConvexHull(ply);
                // The hull is also saved as a table named "__temp.ply" in the current directory.
                ply.SaveTable("__temp.ply");
            }
            finally
            {
                if (tin != null)
                    tin.Dispose();

                if (xVV != null)
                    xVV.Dispose();

                if (yVV != null)
                    yVV.Dispose();

                if (zVV != null)
                    zVV.Dispose();
            }
        }

        /// <summary>
        /// Builds the export projection from the existing databases in transect, COG, target order.
        /// GetDbProjection changes ipj only while its source type is 4, so the first database that
        /// supplies another type decides the result; the caller owns and disposes ipj.
        /// </summary>
        private void GetProjection(out GXNet.CIPJ ipj)
        {
            ipj = GXNet.CIPJ.Create();

            // Empty or missing paths are skipped, so an unselected database does not affect the
            // projection.
            if (System.IO.File.Exists(transectDb))
            {
                GetDbProjection(transectDb, ipj);
            }

            if (System.IO.File.Exists(cogDb))
            {
                GetDbProjection(cogDb, ipj);
            }

            if (System.IO.File.Exists(targetDb))
            {
                GetDbProjection(targetDb, ipj);
            }
        }

        /// <summary>
        /// Reads the projection of the database's X channel into ipj. Nothing happens unless ipj's
        /// source type is still 4, so a projection taken from an earlier database is never
        /// replaced.
        /// </summary>
        private void GetDbProjection(string gdbName, GXNet.CIPJ ipj)
        {
            CEDB edb = null;
            GXNet.CDB db = null;
            GXNet.CIPJ db_ipj = null;
            try
            {
                edb = CEDB.Load(gdbName);
                db = edb.Lock();

                // GetXYZChanSymb(0) and (1) return the current X and Y channels; both are locked
                // before they are read.
                int xChan = db.GetXYZChanSymb(0);
                db.LockSymb(xChan, 0, 0);

                int yChan = db.GetXYZChanSymb(1);
                db.LockSymb(yChan, 0, 0);
                
                // Only when ipj's source type is still 4 does this database get consulted.
                if (ipj.iSourceType() == 4)
                {
                    db_ipj = GXNet.CIPJ.Create();
                    db.GetIPJ(xChan, db_ipj);
                    // When the database's projection also has source type 4, only units are set,
                    // taken from the X channel's unit string.
                    if (db_ipj.iSourceType() == 4)
                    {
                        string unit = string.Empty;
                        db.IGetChanUnit(xChan, ref unit);
                        double unitFactor;
                        // If uceutils.GetUnitFactor cannot resolve the channel unit, the units
                        // fall back to "m" with factor 1.0.
                        if (!uceutils.GetUnitFactor(ref unit, out unitFactor))
                        {
                            unit = "m";
                            unitFactor = 1.0;
                        }
                        ipj.SetUnits(unitFactor, unit);
                    }
                    else
                    {
                        // Otherwise the database projection is copied into ipj, and later
                        // databases leave ipj as it is.
                        db_ipj.Copy(ipj);
                    }
                }

                db.UnLockAllSymb();
            }
            finally
            {
                // The database is unlocked only if Lock succeeded, since db is set only by that
                // call.
                if (db != null)
                    edb.UnLock();

                if (db_ipj != null)
                    db_ipj.Dispose();
            }
        }

        /// <summary>
        /// Appends the X and Y values of every selected line to xVV and yVV, so calling it for
        /// several databases accumulates all their points in the same lists.
        /// </summary>
        private void GetDbXY(string gdbName, GXNet.CVV xVV, GXNet.CVV yVV)
        {
            CEDB edb = null;
            GXNet.CDB db = null;
            GXNet.CVV x = null;
            GXNet.CVV y = null;

            try
            {
                edb = CEDB.Load(gdbName);
                db = edb.Lock();

                int xChan = db.GetXYZChanSymb(0);
                db.LockSymb(xChan, 0, 0);

                int yChan = db.GetXYZChanSymb(1);
                db.LockSymb(yChan, 0, 0);
                x = GXNet.CVV.Create(1, 0);
                y = GXNet.CVV.Create(1, 0);
                // Iterates over the selected lines only; unselected lines add no points to the
                // area.
                for (int line = db.FirstSelLine(); db.iIsLineValid(line) == 1; line = db.NextSelLine(line))
                {
                    db.GetChanVV(line, xChan, x);
                    db.GetChanVV(line, yChan, y);
                    // Append keeps the X and Y lists in step, one value per point in both.
                    xVV.Append(x);
                    yVV.Append(y);
                }

                db.UnLockAllSymb();
            }
            finally
            {
                if (db != null)
                    edb.UnLock();

                if (x != null)
                    x.Dispose();

                if (y != null)
                    y.Dispose();
            }
        }

        /// <summary>
        /// Writes the design-parameters section only when a stored parameter string exists under
        /// the ini group; otherwise the output has no such section.
        /// </summary>
        private void WriteParameters()
        {
            string paraString = string.Empty;
            // The setting name comes from a project resource string.
            GXNet.CSYS.GtString(ini.GroupName, Properties.Resources.VspDesignGXParameterName, ref paraString);

            if (!string.IsNullOrEmpty(paraString))
            {
                fileWriter.WriteLine("{0} {1}-DESIGN-PARAMETERS-TXT {2}", headerFirstSection, headerPrefix, headerLastSection);
                // The stored string uses "|" between entries; each one becomes its own line, e.g.
                // "a=1|b=2" is written as two lines.
                fileWriter.Write(paraString.Replace("|", "\r\n"));
                fileWriter.WriteLine();
            }
        }

        /// <summary>
        /// Writes the projection as ESRI text after a "VSP-UXO-PROJECTION-TXT" banner.
        /// </summary>
        private void WriteProjection(GXNet.CIPJ ipj)
        {
            // When the source type is 4 no projection section is written at all.
            if (ipj.iSourceType() != 4)
            {
                fileWriter.WriteLine("{0} {1}-PROJECTION-TXT {2}", headerFirstSection, headerPrefix, headerLastSection);

                string esri = string.Empty;
                ipj.IGetESRI(ref esri);
                fileWriter.WriteLine(esri);
            }
        }

        /// <summary>
        /// Writes the surrounding-area section from the hull made by CreateArea: a fixed header
        /// block, then a point count and one "x y" line per vertex for each polygon.
        /// </summary>
        private void WriteArea(string unit)
        {
            GXNet.CPLY ply = null;
            GXNet.CVV xVV = null;
            GXNet.CVV yVV = null;

            try
            {
                // CreateArea aborts when no points exist, so an export always has at least one
                // database with data by this point.
                CreateArea(out ply);

                // A hull with no polygons writes nothing, not even the banner.
                if (ply.iNumPoly() != 0)
                {
                    fileWriter.WriteLine("{0} {1}-AREA-TXT {2}", headerFirstSection, headerPrefix, headerLastSection);

                    // Each key line is "Area.<key>", a tab, then the value, e.g.
                    // "Area.NumAreas\t1"; map units come from GetMapUnits, so an unrecognized unit
                    // writes -1.
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "MapUnits", GetMapUnits(unit));
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "NumAreas", 1);
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "Name", "Area 1");
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "Color.R", 255);
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "Color.G", 255);
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "Color.B", 0);
                    // NumLoops equals the polygon count, and each loop below is preceded by its
                    // own NumPoints line.
                    fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "NumLoops", ply.iNumPoly());

                    xVV = GXNet.CVV.Create(1, 0);
                    yVV = GXNet.CVV.Create(1, 0);
                    // xVV and yVV are reused for each polygon; GetPolygon fills them and iLength
                    // gives that polygon's vertex count.
                    for (int i = 0; i < ply.iNumPoly(); i++)
                    {
                        ply.GetPolygon(xVV, yVV, i);
                        int len = xVV.iLength();
                        fileWriter.WriteLine("{0}.{1}\t{2}", "Area", "NumPoints", len);
                        for (int j = 0; j < len; j++)
                        {
                            fileWriter.WriteLine("{0} {1}", NumToString(xVV.rGetReal(j)), NumToString(yVV.rGetReal(j)));
                        }
                    }
                }
            }
            finally
            {
                if (ply != null)
                    ply.Dispose();

                if (xVV != null)
                    xVV.Dispose();

                if (yVV != null)
                    yVV.Dispose();
            }
        }

        /// <summary>
        /// Writes a text section: the banner and header keys, then "&lt;type&gt;.Count" and one
        /// line per record.
        /// </summary>
        private void WriteDbTxt(string gdbName, string[] dataChannelNames, VspDataTypeEnum dataType, string unit)
        {
            WriteDbHeader(gdbName, dataType, unit);

            // Records are collected into a list first because the Count line must come before the
            // rows.
            List<string> dataList = WriteDbToList(gdbName, dataChannelNames, dataType);

            // Uses the enum name as is, e.g. "COG.Count\t42".
            fileWriter.WriteLine("{0}.{1}\t{2}", dataType.ToString(), "Count", dataList.Count);
            for (int i = 0; i < dataList.Count; i++)
                fileWriter.WriteLine(dataList[i]);
        }



        /// <summary>
        /// Turns every selected line of the database into text records. Transect and COG data
        /// become one record per segment between consecutive points, "x y x1 y1" plus channel
        /// values; target data becomes one record per point, "x y" plus channel values. Channel
        /// values are taken at the record's first point.
        /// </summary>
        private List<string> WriteDbToList(string gdbName, string[] dataChannelNames, VspDataTypeEnum dataType)
        {
            CEDB edb = null;
            GXNet.CDB db = null;
            GXNet.CVV xChanVV = null;
            GXNet.CVV yChanVV = null;
            GXNet.CVV[] dataChanVVs = null;
            GXNet.CLST lineLST = null;
            List<string> dataList = null;
            try
            {
                edb = CEDB.Load(gdbName);
                db = edb.Lock();
                // Holds the selected lines' entries; the line symbol is read from item column 1
                // below.
                lineLST = GXNet.CLST.Create(1024 * 4);
                db.SelectedLineLST(lineLST);

                int xChan = db.GetXYZChanSymb(0);
                db.LockSymb(xChan, 0, 0);

                int yChan = db.GetXYZChanSymb(1);
                db.LockSymb(yChan, 0, 0);

                xChanVV = GXNet.CVV.Create(1, 0);
                yChanVV = GXNet.CVV.Create(1, 0);

                // len stays 0 when dataChannelNames is null, so only coordinates are written.
                int len = 0;
                if (dataChannelNames != null)
                    len = dataChannelNames.Length;

                int[] dataChans = null;

                if (len != 0)
                {
                    dataChans = new int[len];
                    dataChanVVs = new GXNet.CVV[len];

                    for (int i = 0; i < len; i++)
                    {
                        dataChans[i] = db.FindChan(dataChannelNames[i]);
                        db.LockSymb(dataChans[i], 0, 0);
                        // Each value list is created with the channel's own type so that string
                        // channels can be read back through IGetString.
                        dataChanVVs[i] = GXNet.CVV.CreateExt(db.iGetChanType(dataChans[i]), 0);
                    }
                }

                dataList = new List<string>();
                for (int i = 0; i < lineLST.iSize(); i++)
                {
                    String lineStr = string.Empty;
                    // The item text is scanned as an integer to get the line symbol, which is then
                    // locked before its channels are read.
                    lineLST.GtItem(1, i, ref lineStr);
                    int line = GXNet.CSTR.iScanI(lineStr);
                    db.LockSymb(line, 0, 0);

                    db.GetChanVV(line, xChan, xChanVV);
                    db.GetChanVV(line, yChan, yChanVV);

                    if (len != 0)
                    {
                        for (int j = 0; j < len; j++)
                        {
                            db.GetChanVV(line, dataChans[j], dataChanVVs[j]);
                        }
                    }

                    // The X channel length sets the record count for this line; all channels are
                    // read into their own lists.
                    int recordNum = xChanVV.iLength();

                    // Segments need a following point, so a line of n points gives n-1 segments; a
                    // line of 0 points gives -1 and the loop below does not run.
                    if (dataType == VspDataTypeEnum.Transect || dataType == VspDataTypeEnum.COG)
                        recordNum -= 1;

                    for (int fid = 0; fid < recordNum; fid++)
                    {
                        double x = xChanVV.rGetReal(fid);
                        double y = yChanVV.rGetReal(fid);
                        // A record whose start point has X or Y equal to -1e32 is left out.
                        if (x == -1e32 || y == -1e32)
                            continue;

                        // transect db and cog db are transect format
                        if (dataType == VspDataTypeEnum.Transect || dataType == VspDataTypeEnum.COG)
                        {
                            // The segment end is the next point; if it has -1e32 in X or Y, that
                            // segment is also left out. With 5 points and point 2 at -1e32, only
                            // segments 0-1 and 3-4 are written.
                            double x1 = xChanVV.rGetReal(fid + 1);
                            double y1 = yChanVV.rGetReal(fid + 1);
                            if (x1 == -1e32 || y1 == -1e32)
                                continue;

                            StringBuilder builder = new StringBuilder();

                            // Each coordinate is formatted by NumToString into a 16-character
                            // field with six decimals.
                            builder.AppendFormat("{0} {1} {2} {3} ", NumToString(x), NumToString(y), NumToString(x1), NumToString(y1));

                            if (len != 0)
                            {
                                for (int j = 0; j < len; j++)
                                {
                                    string str = string.Empty;
                                    // Values are read as strings so that numeric and string
                                    // channels can go through the same NumToString path.
                                    dataChanVVs[j].IGetString(fid, ref str);
                                    // BLANK is right-aligned to 16 characters so that it lines up
                                    // with the numeric columns.
                                    if (string.IsNullOrEmpty(str))
                                    {
                                        // vsp dose not recognize ""
                                        builder.AppendFormat("{0,16} ", "BLANK");
                                    }
                                    else
                                        builder.AppendFormat("{0} ", NumToString(str));
                                }
                            }

                            dataList.Add(builder.ToString());
                        }
                        else if (dataType == VspDataTypeEnum.Target)
                        {
                            // target db is xyz format

                            StringBuilder builder = new StringBuilder();

                            // Target records keep one point each, so no following point is read
                            // and every point with valid X and Y is written.
                            builder.AppendFormat("{0} {1} ", NumToString(x), NumToString(y));

                            if (len != 0)
                            {
                                for (int j = 0; j < len; j++)
                                {
                                    string str = string.Empty;
                                    dataChanVVs[j].IGetString(fid, ref str);
                                    if (string.IsNullOrEmpty(str))
                                    {
                                        // vsp dose not recognize ""
                                        builder.AppendFormat("{0,16} ", "BLANK");
                                    }
                                    else
                                        builder.AppendFormat("{0} ", NumToString(str));
                                }
                            }

                            dataList.Add(builder.ToString());
                        }
                    }

                    // Each line is unlocked after its records are built; UnLockAllSymb below
                    // releases the channel locks.
                    db.UnLockSymb(line);
                }

                db.UnLockAllSymb();
            }
            finally
            {
                if (db != null)
                    edb.UnLock();

                if (xChanVV != null)
                    xChanVV.Dispose();

                if (yChanVV != null)
                    yChanVV.Dispose();

                if (dataChanVVs != null)
                {
                    for (int i = 0; i < dataChanVVs.Length; i++)
                        dataChanVVs[i].Dispose();
                }
            }

            return dataList;
        }

        /// <summary>
        /// Writes the banner and the key lines that come before a text section's records. Width and
        /// WidthUnits come from the X channel's settings, and the map units code comes from the
        /// projection's unit string.
        /// </summary>
        private void WriteDbHeader(string gdbName, VspDataTypeEnum dataType, string unit)
        {
            double width;
            int widthUnits;
            GetWidthAndWidthUnits(gdbName, out width, out widthUnits);

            int mapUnits = GetMapUnits(unit);

            // The banner title uses the upper-cased type name, e.g. "VSP-UXO-TRANSECT-TXT", while
            // the key lines below keep the enum's spelling, e.g. "Transect.Width".
            fileWriter.WriteLine("{0} {1}-{2}-TXT {3}", headerFirstSection, headerPrefix, dataType.ToString().ToUpper(), headerLastSection);
            switch (dataType)
            {
                case VspDataTypeEnum.Transect:
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "MapUnits", mapUnits);
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "Width", width);
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "WidthUnits", widthUnits);
                    break;
                case VspDataTypeEnum.COG:
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "NumFiles", 1);
                    // The File key is the database base name with ".COG", e.g. "survey.gdb" gives
                    // "survey.COG".
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "File", System.IO.Path.GetFileNameWithoutExtension(gdbName) + ".COG");
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "MapUnits", mapUnits);
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "Width", width);
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "WidthUnits", widthUnits);
                    break;
                case VspDataTypeEnum.Target:
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "NumFiles", 1);
                    // Target sections name the file with ".anomaly", e.g. "survey.gdb" gives
                    // "survey.anomaly"; no width keys are written.
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "File", System.IO.Path.GetFileNameWithoutExtension(gdbName) + ".anomaly");
                    fileWriter.WriteLine("{0}.{1}\t{2}", dataType, "MapUnits", mapUnits);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the database to a shapefile and then embeds that file's .shp, .shx and .dbf bytes
        /// in the output.
        /// </summary>
        private void WriteDbBinary(string gdbName, string[] dataChannelNames, VspDataTypeEnum dataType)
        {
            // The shapefile name is an underscore plus the database base name, without a
            // directory, e.g. "C:\data\lines.gdb" gives "_lines.shp".
            string shpName = string.Format("_{0}.shp", System.IO.Path.GetFileNameWithoutExtension(gdbName));

            // transect db and cog db are transect format
            if (dataType == VspDataTypeEnum.Transect || dataType == VspDataTypeEnum.COG)
                WriteDbToShapefile2(gdbName, dataChannelNames, shpName);
            else
                WriteDbToShapefile(gdbName, dataChannelNames, shpName);

            WriteShapefileTxt(shpName, dataType);
        }

        // write transect and cog db to shapefile
        private void WriteDbToShapefile2(string gdbName, string[] dataChannelNames, string shpName)
        {
            // Builds a shapefile with one rectangle for each segment between consecutive points of
            // every selected line. The rectangle is the segment widened by the X channel's Width.
            // Each record stores the centre, the four corners, the segment ends and any chosen
            // channel values taken at the segment start.
            CEDB edb = null;
            GXNet.CDB db = null;

            GXNet.CVV x0VV = null;
            GXNet.CVV y0VV = null;

            GXNet.CVV[] dataVVs = null;
            GXNet.CIPJ ipj = null;

            GXNet.CVV xVV = null;
            GXNet.CVV yVV = null;
            Ixritra.Desktop.GXNet.CSHP shp = null;

            GXNet.CLST lineLST = null;
            try
            {
                edb = CEDB.Load(gdbName);
                db = edb.Lock();

                // The X channel also supplies the projection and the width settings below.
                int x0Chan = db.GetXYZChanSymb(0);
                db.LockSymb(x0Chan, 0, 0);

                x0VV = GXNet.CVV.Create(1, 0);

                int y0Chan = db.GetXYZChanSymb(1);
                db.LockSymb(y0Chan, 0, 0);

                y0VV = GXNet.CVV.Create(1, 0);

                int numDataChannel = 0;
                if (dataChannelNames != null)
                    numDataChannel = dataChannelNames.Length;

                int[] dataChans = null;
                int[] dataTypes = null;
                if (numDataChannel > 0)
                {
                    dataChans = new int[numDataChannel];
                    dataTypes = new int[numDataChannel];
                    dataVVs = new GXNet.CVV[numDataChannel];

                    for (int i = 0; i < numDataChannel; i++)
                    {
                        // Each data channel is found by name and locked. Its type is kept so that
                        // matching shapefile fields and value lists can be made.
                        dataChans[i] = db.FindChan(dataChannelNames[i]);
                        db.LockSymb(dataChans[i], 0, 0);

                        dataTypes[i] = db.iGetChanType(dataChans[i]);

                        dataVVs[i] = GXNet.CVV.CreateExt(dataTypes[i], 0);
                    }
                }

                // projection
                ipj = GXNet.CIPJ.Create();
                // The shapefile takes its projection from the X channel, not from the projection
                // resolved in Execute.
                db.GetIPJ(x0Chan, ipj);

                // width
                double width;
                int widthUnits;
                // Uses the overload that takes the already locked database, so the file is not
                // loaded again; the defaults are width 2.0 and units 1.
                GetWidthAndWidthUnits(db, x0Chan, out width, out widthUnits);

                // Fields must be added before any record is written; the indices returned here are
                // used by every SetReal and SetString call below.
                shp = Ixritra.Desktop.GXNet.CSHP.Create(shpName, 5);
                shp.SetIPJ(ipj);

                // fields
                int xyLengh = 4;

                int xIndex = shp.iAddRealField("X", xyLengh);
                int yIndex = shp.iAddRealField("Y", xyLengh);

                int x1Index = shp.iAddRealField("X1", xyLengh);
                int y1Index = shp.iAddRealField("Y1", xyLengh);

                int x2Index = shp.iAddRealField("X2", xyLengh);
                int y2Index = shp.iAddRealField("Y2", xyLengh);

                int x3Index = shp.iAddRealField("X3", xyLengh);
                int y3Index = shp.iAddRealField("Y3", xyLengh);

                int x4Index = shp.iAddRealField("X4", xyLengh);
                int y4Index = shp.iAddRealField("Y4", xyLengh);


                int xbIndex = shp.iAddRealField("XBEG", xyLengh);
                int ybIndex = shp.iAddRealField("YBEG", xyLengh);

                int xeIndex = shp.iAddRealField("XEND", xyLengh);
                int yeIndex = shp.iAddRealField("YEND", xyLengh);

                int[] dataIndexs = null;
                if (numDataChannel > 0)
                {
                    dataIndexs = new int[numDataChannel];

                    for (int i = 0; i < numDataChannel; i++)
                    {
                        // A negative channel type marks a string channel, which becomes a
                        // 128-character string field; any other type becomes a real field.
                        if (dataTypes[i] < 0)
                        {
                            // string field
                            dataIndexs[i] = shp.iAddStringField(dataChannelNames[i], 128);
                        }
                        else
                        {
                            // real field
                            dataIndexs[i] = shp.iAddRealField(dataChannelNames[i], xyLengh);
                        }
                    }
                }

                // xy vv
                xVV = GXNet.CVV.Create(1, 4);
                // These two 4-element lists are reused for every rectangle, one element per
                // corner.
                yVV = GXNet.CVV.Create(1, 4);

                lineLST = GXNet.CLST.Create(1024 * 4);
                db.SelectedLineLST(lineLST);
                for (int i = 0; i < lineLST.iSize(); i++)
                {
                    String lineStr = string.Empty;
                    lineLST.GtItem(1, i, ref lineStr);
                    // Here the line symbol is parsed with int.Parse from item column 1, where
                    // WriteDbToList uses CSTR.iScanI.
                    int line = int.Parse(lineStr);
                    db.GetChanVV((int)line, x0Chan, x0VV);
                    db.GetChanVV((int)line, y0Chan, y0VV);

                    if (numDataChannel > 0)
                    {
                        for (int j = 0; j < numDataChannel; j++)
                        {
                            db.GetChanVV((int)line, dataChans[j], dataVVs[j]);
                        }
                    }

                    // A line of n points gives n-1 rectangles; lines with fewer than two points
                    // write nothing.
                    int len = x0VV.iLength();
                    // start and end points of each transect line
                    for (int j = 0; j < len - 1; j++)
                    {
                        // Each record covers the pair j and j+1; unlike WriteDbToList, no pair is
                        // skipped for -1e32 values.
                        double[] xs = new double[] { x0VV.rGetReal(j), x0VV.rGetReal(j + 1) };
                        double[] ys = new double[] { y0VV.rGetReal(j), y0VV.rGetReal(j + 1) };
                        double[] xs0;
                        double[] ys0;
                        // ExpandLine returns the four corners in order start-side1, end-side1,
                        // end-side2, start-side2, so they form a closed rectangle when walked in
                        // sequence.
                        ExpandLine(xs, ys, width, out xs0, out ys0);

                        // attribute
                        // with new format, there are 4 corners points
                        shp.SetReal(x1Index, xs0[0]);
                        shp.SetReal(y1Index, ys0[0]);

                        shp.SetReal(x2Index, xs0[1]);
                        shp.SetReal(y2Index, ys0[1]);

                        shp.SetReal(x3Index, xs0[2]);
                        shp.SetReal(y3Index, ys0[2]);

                        shp.SetReal(x4Index, xs0[3]);
                        shp.SetReal(y4Index, ys0[3]);

                        shp.SetReal(xbIndex, xs[0]);
                        shp.SetReal(ybIndex, ys[0]);

                        shp.SetReal(xeIndex, xs[1]);
                        shp.SetReal(yeIndex, ys[1]);

                        // vv
                        shp.SetReal(xIndex, (xs[0] + xs[1]) / 2.0);
                        shp.SetReal(yIndex, (ys[0] + ys[1]) / 2.0);

                        // The corners go into the polygon in the same order as the X1..X4 fields,
                        // which keeps the outline from crossing itself.
                        xVV.SetReal(0, xs0[0]);
                        yVV.SetReal(0, ys0[0]);
                        xVV.SetReal(1, xs0[1]);
                        yVV.SetReal(1, ys0[1]);
                        xVV.SetReal(2, xs0[2]);
                        yVV.SetReal(2, ys0[2]);
                        xVV.SetReal(3, xs0[3]);
                        yVV.SetReal(3, ys0[3]);

                        // The geometry is set for the current record, whose attribute fields were
                        // filled above, and WriteItem stores both together.
                        shp.SetPolygon(xVV, yVV, 1);

                        // other data channels
                        if (numDataChannel > 0)
                        {
                            for (int dataChannelIndex = 0; dataChannelIndex < numDataChannel; dataChannelIndex++)
                            {
                                if (dataTypes[dataChannelIndex] < 0)
                                {
                                    string str = string.Empty;
                                    // Values come from index j, the segment's start point, for
                                    // both string and real channels.
                                    dataVVs[dataChannelIndex].IGetString(j, ref str);
                                    shp.SetString(dataIndexs[dataChannelIndex], str);
                                }
                                else
                                {
                                    shp.SetReal(dataIndexs[dataChannelIndex], dataVVs[dataChannelIndex].rGetReal(j));
                                }
                            }
                        }

                        // One shapefile record per segment.
                        shp.WriteItem();
                    }
                }
            }
            finally
            {
                // Every object is released here, whichever step failed; the shapefile is disposed
                // last but one, after its value lists.
                if (db != null)
                    edb.UnLock();

                if (x0VV != null)
                    x0VV.Dispose();

                if (y0VV != null)
                    y0VV.Dispose();

                if (dataVVs != null)
                {
                    for (int i = 0; i < dataVVs.Length; i++)
                    {
                        if (dataVVs[i] != null)
                            dataVVs[i].Dispose();
                    }
                }

                if (ipj != null)
                    ipj.Dispose();

                if (xVV != null)
                    xVV.Dispose();

                if (yVV != null)
                    yVV.Dispose();

                if (shp != null)
                    shp.Dispose();

                if (lineLST != null)
                    lineLST.Dispose();
            }
        }

        /// <summary>
        /// Exports a target database through the expshp GX. It makes X, Y and the chosen channels
        /// the only displayed channels, runs the GX non-interactively, then restores the displayed
        /// channels that were saved beforehand.
        /// </summary>
        private void WriteDbToShapefile(string gdbName, string[] dataChannelNames, string shpName)
        {
            CEDB edb = null;
            GXNet.CDB db = null;
            GXNet.CLST lst = null;

            try
            {
                edb = CEDB.Load(gdbName);

                db = edb.Lock();

                string xName = string.Empty;
                // Only the X and Y channel names are needed from the locked database, so it is
                // unlocked right away.
                db.IGetXYZChan(0, ref xName);
                string yName = string.Empty;
                db.IGetXYZChan(1, ref yName);

                // db is set to null so that the finally block does not unlock a second time.
                edb.UnLock();
                db = null;

                int len = 0;
                if (dataChannelNames != null)
                    len = dataChannelNames.Length;

                // The currently displayed channels are saved only in interactive mode; otherwise
                // lst stays empty and no channels are reloaded at the end.
                lst = GXNet.CLST.Create(1024 * 4);
                if (GXNet.CSYS.iInteractive() == 1)
                    edb.iDispChanLST(lst);

                // keep x, y in the first two columns
                edb.UnLoadAllChans();
                // Loading X and Y first puts them in the first two columns, as the comment above
                // requires, and the data channels follow in selection order.
                edb.LoadChan(xName);
                edb.LoadChan(yName);
                if (len != 0)
                {
                    for (int i = 0; i < len; i++)
                    {
                        edb.LoadChan(dataChannelNames[i]);
                    }
                }

                // expshp.gs is quicker than current implementation
                GXNet.CSYS.SetString("EXPSHP", "FILE", shpName);
                // These settings are the parameters read by the expshp GX: output file name,
                // channel, line and single-record options.
                GXNet.CSYS.SetString("EXPSHP", "CHAN", "D");
                GXNet.CSYS.SetString("EXPSHP", "LINE", "S");
                GXNet.CSYS.SetString("EXPSHP", "SINGLE", "S");// do not write all points
                // Interactive mode is restored afterwards only if it was on and no script is being
                // recorded.
                bool useInter = GXNet.CSYS.iInteractive() == 1 && GXNet.CSYS.iScriptRecord() == 0;
                // Interactive mode is turned off so that the GX runs from the settings above
                // without showing its own dialog.
                GXNet.CSYS.SetInteractive(0);

                // A return of -1 exits and a return of 1 aborts the export with a message; any
                // other code continues.
                int rc = GXNet.CSYS.iRunGX("expshp");
                if (rc == -1)
                {
                    GXNet.CSYS.Exit();
                }
                else if (rc == 1)
                {
                    GXNet.CSYS.Abort("Error in running \"expshp.gx\".");
                }

                if (useInter)
                    GXNet.CSYS.SetInteractive(1);

                // The export channels are unloaded and the saved display list is loaded back
                // column by column.
                edb.UnLoadAllChans();

                for (int i = 0; i < lst.iSize(); i++)
                {
                    string name = string.Empty;
                    lst.GtItem(0, i, ref name);
                    edb.LoadChan(name);
                }
            }
            finally
            {
                if (db != null)
                    edb.UnLock();

                if (lst != null)
                    lst.Dispose();
            }
        }

        /// <summary>
        /// Embeds the three shapefile parts in the output as SHP, SHX and DBF sections. Each
        /// section is a banner line, the file's size in bytes and its hex dump, so a reader knows
        /// how many bytes to expect.
        /// </summary>
        private void WriteShapefileTxt(string shpName, VspDataTypeEnum dataType)
        {
            // Title example for a COG export: "VSP-UXO-COG-SHP".
            fileWriter.WriteLine("{0} {1}-{2}-SHP {3}", headerFirstSection, headerPrefix, dataType.ToString().ToUpper(), headerLastSection);

            System.IO.FileInfo fileInfo = new System.IO.FileInfo(shpName);
            // The byte count goes on its own line right before the hex lines.
            fileWriter.WriteLine(fileInfo.Length);
            WriteBinaryTxt(shpName);

            string shxName = string.Empty;
            // The .shx and .dbf names are made by replacing the extension of the .shp name, e.g.
            // "_lines.shp" gives "_lines.shx".
            GXNet.CSTR.IFileExt(shpName, "shx", ref shxName, 1);
            fileWriter.WriteLine("{0} {1}-{2}-SHX {3}", headerFirstSection, headerPrefix, dataType.ToString().ToUpper(), headerLastSection);
            fileInfo = new System.IO.FileInfo(shxName);
            fileWriter.WriteLine(fileInfo.Length);
            WriteBinaryTxt(shxName);

            string dbfName = string.Empty;
            GXNet.CSTR.IFileExt(shpName, "dbf", ref dbfName, 1);
            fileWriter.WriteLine("{0} {1}-{2}-DBF {3}", headerFirstSection, headerPrefix, dataType.ToString().ToUpper(), headerLastSection);
            fileInfo = new System.IO.FileInfo(dbfName);
            fileWriter.WriteLine(fileInfo.Length);
            WriteBinaryTxt(dbfName);
        }

        /// <summary>
        /// Writes a file's bytes as lowercase hex, 32 bytes per line, so each full line is 64
        /// characters. A 100-byte file gives four lines of 64, 64, 64 and 8 characters.
        /// </summary>
        private void WriteBinaryTxt(string fileName)
        {
            System.IO.FileStream fileS = System.IO.File.OpenRead(fileName);
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileS);

            long len = fileS.Length;
            // The buffer size sets how many bytes go on each hex line.
            int bufLen = 32;
            Byte[] bytes = new Byte[bufLen];

            // The loop counts down the remaining length by the bytes actually read, so a short
            // final read still writes only those bytes.
            while (len != 0)
            {
                int bytesRead = binaryReader.Read(bytes, 0, bufLen);
                len -= bytesRead;

                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytesRead; i++)
                {
                    // "x2" writes each byte as two lowercase hex digits, e.g. 10 becomes "0a".
                    builder.AppendFormat("{0:x2}", bytes[i]);
                }
                fileWriter.WriteLine(builder.ToString());
            }

            binaryReader.Close();
        }


        /// <summary>
        /// Maps the unit's description to the code VSP expects: foot 0, metre 1, inch 2. The
        /// comparison ignores case, and any other unit, including an empty one, gives -1.
        /// </summary>
        private int GetMapUnits(string unit)
        {
            // -1 is returned when no known unit matches.
            int mapUnits = -1;

            string dispUnit = uceutils.GetUnitDescription(unit);

            // The unit string is first turned into its description by uceutils, and that
            // description is compared with the enum names.
            if (string.Compare(dispUnit, VspUnitEnum.foot.ToString(), true) == 0)
                mapUnits = 0;
            else if (string.Compare(dispUnit, VspUnitEnum.inch.ToString(), true) == 0)
                mapUnits = 2;
            else if (string.Compare(dispUnit, VspUnitEnum.metre.ToString(), true) == 0)
                mapUnits = 1;

            return mapUnits;
        }

        /// <summary>
        /// Reads Width and WidthUnits from the X channel's settings by loading and locking the
        /// database itself. Missing values default to width 2.0 and units 1; the overload below
        /// does the same on an already locked database.
        /// </summary>
        private void GetWidthAndWidthUnits(string gdbName, out double width, out int widthUnits)
        {
            CEDB edb = null;
            GXNet.CDB db = null;
            GXNet.CREG reg = null;
            try
            {
                edb = CEDB.Load(gdbName);
                db = edb.Lock();

                int xChan = db.GetXYZChanSymb(0);
                db.LockSymb(xChan, 0, 0);

                reg = GXNet.CREG.Create(16);
                db.GetRegSymb(xChan, reg);

                // Preset to -1e32 so that a missing Width key, which leaves the value untouched,
                // can be told apart and replaced by 2.0.
                width = -1e32;
                reg.GetReal("Width", ref width);
                if (width == -1e32)
                    width = 2.0;

                // Same method for WidthUnits: the preset -2147483647 stays only if the key is
                // missing, and then becomes 1.
                widthUnits = -2147483647;
                reg.GetInt("WidthUnits", ref widthUnits);
                if (widthUnits == -2147483647)
                    widthUnits = 1;

                db.UnLockAllSymb();
            }
            finally
            {
                if (db != null)
                    edb.UnLock();

                if (reg != null)
                    reg.Dispose();
            }
        }

        /// <summary>
        /// Same width logic as the overload above, but for a database and X channel the caller has
        /// already locked; it neither locks nor unlocks.
        /// </summary>
        private void GetWidthAndWidthUnits(GXNet.CDB db, int xChan, out double width, out int widthUnits)
        {
            GXNet.CREG reg = null;
            try
            {
                reg = GXNet.CREG.Create(16);
                db.GetRegSymb(xChan, reg);

                width = -1e32;
                reg.GetReal("Width", ref width);
                if (width == -1e32)
                    width = 2.0;

                widthUnits = -2147483647;
                reg.GetInt("WidthUnits", ref widthUnits);
                if (widthUnits == -2147483647)
                    widthUnits = 1;
            }
            finally
            {
                if (reg != null)
                    reg.Dispose();
            }
        }

        /// <summary>
        /// Formats a value for text output. If CSTR.rScanR reads a number, it is written
        /// right-aligned in 16 characters with six decimals, so 12.5 becomes "       12.500000". If
        /// the scan yields -1e32, the original text is kept with spaces replaced by underscores,
        /// e.g. "A 1" becomes "A_1", which keeps a row's space-separated columns intact.
        /// </summary>
        private string NumToString(object num)
        {
            double dVal = GXNet.CSTR.rScanR(num.ToString());
            string outStr;
            // Text that does not scan as a number keeps its characters; only spaces are replaced.
            if (dVal == -1e32)
            {
                outStr = num.ToString().Replace(' ', '_');
            }
            else
            {
                // The format built here is "{0,16:0.000000}": a field width of 16, and six zeros
                // from padding "" to 16 - 10.
                string fmt = string.Format("{0}0,{1}:0.{2}{3}", "{", "16", "".PadRight(16 - 10, '0'), "}");
                outStr = string.Format(fmt, dVal);
            }
            return outStr;
        }

        /// <summary>
        /// Widens a segment into a rectangle of the given width. Each end point is moved width/2
        /// along the two directions perpendicular to the segment's angle, with sine used for X and
        /// cosine for Y. The corners come out as start+side1, end+side1, end+side2, start+side2.
        /// </summary>
        private void ExpandLine(double[] xIn, double[] yIn, double width, out double[] xOut, out double[] yOut)
        {
            xOut = new double[4];
            yOut = new double[4];

            // The angle of the start-to-end segment comes from uceutils.GetLineAngle, and the two
            // sides are at plus and minus PI/2 from it.
            double angle = uceutils.GetLineAngle(xIn[0], yIn[0], xIn[1], yIn[1]);
            double angle1 = angle + Math.PI / 2.0;
            double angle2 = angle - Math.PI / 2.0;

            // With width 2 each corner lies 1 unit from its end point; for an angle of 0, angle1
            // is PI/2, so X moves by +1 and Y by 0.
            xOut[0] = xIn[0] + (width / 2.0 * Math.Sin(angle1));
            yOut[0] = yIn[0] + (width / 2.0 * Math.Cos(angle1));

            xOut[1] = xIn[1] + (width / 2.0 * Math.Sin(angle1));
            yOut[1] = yIn[1] + (width / 2.0 * Math.Cos(angle1));

            // angle2 is the opposite side, so for an angle of 0 these corners move X by -1, and
            // the rectangle spans the segment on both sides.
            xOut[2] = xIn[1] + (width / 2.0 * Math.Sin(angle2));
            yOut[2] = yIn[1] + (width / 2.0 * Math.Cos(angle2));

            xOut[3] = xIn[0] + (width / 2.0 * Math.Sin(angle2));
            yOut[3] = yIn[0] + (width / 2.0 * Math.Cos(angle2));
        }


        /// <summary>
        /// Adds a QC report entry for this export when the QCREPORT setting in UCESETUP is
        /// non-zero. It lists the output file and, for each database that was used, its path,
        /// channel selection and shapefile choice.
        /// </summary>
        private void AddToReport()
        {
            // Zero or unset skips the report completely.
            Int32 bQCReport = GXNet.CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (bQCReport != 0)
            {
                GXNet.CWA wa = null;
                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref wa);
                    uceutils.QCReportHeader(wa, startTime, elapsedTime, "Data Preparation");
                    uceutils.QCReportGXInfo(wa, "Other DoD Tools/VSP/Export", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceVspExport;Run)", 1);

                    uceutils.QCReportContent(wa, grpDataFile.Text, 2);
                    uceutils.QCReportContent(wa, lblDataFile.Text, outputDataFile, 3);
                    // Report sections appear in the same order as the export: output file,
                    // transect, COG, target.
                    wa.NewLine(); // so there is only one empty line between sections is report file

                    // transect db
                    if (!string.IsNullOrEmpty(transectDb))
                    {
                        uceutils.QCReportContent(wa, grpTransect.Text, 2);
                        uceutils.QCReportContent(wa, lblTransect.Text, transectDb, 3);
                        uceutils.QCReportContent(wa, chbTransectShp.SnapControl.Text, chbTransectShp.Checked == true ? "True" : "False", 3);
                        wa.NewLine(); // so there is only one empty line between sections is report file
                    }

                    // cog channels
                    if (!string.IsNullOrEmpty(cogDb))
                    {
                        uceutils.QCReportContent(wa, grpCog.Text, 2);
                        uceutils.QCReportContent(wa, lblCog.Text, cogDb, 3);
                        string cogChannels = string.Empty;
                        // The channel list shown in the report is the stored setting written by
                        // SetToINI, not the current checked items, so a run with nothing checked
                        // reports the previously stored selection.
                        GXNet.CSYS.GtString(ini.GroupName, cogChannelsGXParameterName, ref cogChannels);
                        uceutils.QCReportContent(wa, lblCogChannels.Text, cogChannels, 3);
                        uceutils.QCReportContent(wa, chbCogShp.SnapControl.Text, chbCogShp.Checked == true ? "True" : "False", 3);
                        wa.NewLine(); // so there is only one empty line between sections is report file
                    }

                    if (!string.IsNullOrEmpty(targetDb))
                    {
                        uceutils.QCReportContent(wa, grpTarget.Text, 2);
                        uceutils.QCReportContent(wa, lblTarget.Text, targetDb, 3);
                        string targetChannels = string.Empty;
                        GXNet.CSYS.GtString(ini.GroupName, targetChannelsGXParameterName, ref targetChannels);
                        uceutils.QCReportContent(wa, lblTargetChannels.Text, targetChannels, 3);
                        uceutils.QCReportContent(wa, chbTargetShp.SnapControl.Text, chbTargetShp.Checked == true ? "True" : "False", 3);
                        // do not write empty line after the last section
                    }
                }
                finally
                {
                    uceutils.QCReportClose(wa);
                }
            }
        }


    }
}
