/*
 * Runs an interactive editor for target-window polygons. A dialog collects a directory, a
 * polygon-file prefix and a map, and writes them to the INI group on OK. Run calls Execute only
 * when the session is interactive and the dialog returns OK. Execute pairs each "{prefix}_*.ply"
 * file with a map group in the shared data view, then loops on map clicks: the clicked polygon is
 * highlighted, its vertices are moved or re-digitized, and the result is redrawn into its map
 * group and saved over the same file. Map, view, polygon and vertex-buffer handles are fields
 * shared by Execute and the drawing helpers, and each helper locks the map, opens the view, draws,
 * then unlocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Dialog plus worker for redefining a target window. Execute and the helpers below reassign
    /// the handle fields many times, so a helper's handle only means something between its own Lock
    /// and UnLock.
    /// </summary>
    public class uceredefinetargetwindow : Ixritra.GX.Controls.BaseForm
    {
        private Button btnCancel;
        private Button btnOK;
        private IContainer components;
        /// <summary>
        /// Loaded once per Execute and kept open through the whole click loop; every draw or delete
        /// relocks it to get a fresh hMAP.
        /// </summary>
        private Ixritra.Desktop.GXNet.CEMAP hEMAP;
        /// <summary>
        /// Replaced on every Lock of hEMAP and disposed after each UnLock, so it must not be read
        /// once a helper returns.
        /// </summary>
        private GeoEngine.Core.GXNet.CMAP hMAP;
        private GeoEngine.Core.GXNet.CMVIEW hDataView;
        private GeoEngine.Core.GXNet.CLST hLST;
        private GeoEngine.Core.GXNet.CPLY hPLY;
        /// <summary>
        /// XVV and YVV hold the polygon vertices being edited; DrawPolygon and the string overload
        /// of DrawHighlightedPolygon read them, so Execute must fill them first.
        /// </summary>
        private GeoEngine.Core.GXNet.CVV XVV;
        private GeoEngine.Core.GXNet.CVV YVV;
        /// <summary>
        /// Maps each matched .ply path to the map group name built for it; being sorted, the click
        /// test tries files in ascending path order.
        /// </summary>
        private SortedList<string, string> lstPolygons;
        /// <summary>
        /// Filled by iGetTimer at the start and end of Execute, then written into the QC report
        /// header.
        /// </summary>
        private double rStartTime;
        private double rElapsedTime;
        private Ixritra.GX.Controls.PanelControl panelControl1;
        private Ixritra.GX.Controls.LabelControl lblPolyPrefix;
        private Ixritra.GX.Controls.ComboBoxControl cmbPolyPrefix;
        private Ixritra.GX.Controls.FolderEditControl tbDirectory;
        private Ixritra.GX.Controls.LabelControl lblDirectory;
        private string sMap = "";
        private Ixritra.GX.Controls.FileEditControl tbMap;
        private Ixritra.GX.Controls.INI ini;
        private Ixritra.GX.Controls.LabelControl lblMap;
        /// <summary>
        /// Read from GROUPLABEL and TARGETIDLABEL in the INI group; they decide which labels
        /// DrawPolygon writes beside a redrawn target.
        /// </summary>
        private bool bGroupLabel;
        private bool bTargetIDLabel;
        private string sDirectory = "";
        private string sPolyPrefix = "";

        public uceredefinetargetwindow()
        {
            this.InitializeComponent();
        }

        public uceredefinetargetwindow(int i)
          : base(i)
        {
            this.InitializeComponent();
            // Only this constructor hooks the directory change, so the prefix list refreshes from
            // the folder only on forms built with it.
            this.tbDirectory.SnapControl.TextChanged += new EventHandler(this.tbDirectory_TextChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        protected override void InitializeForm()
        {
            base.InitializeForm();
            // An empty stored directory falls back to the path from IGetPath(0) joined with
            // "_wrk\plys". The result is written back to the INI so the later reads in Execute see
            // the same folder.
            GeoEngine.Core.GXNet.CSYS.GtString(this.ini.GroupName, "DIRECTORY", ref this.sDirectory);
            if (string.IsNullOrEmpty(this.sDirectory))
            {
                GeoEngine.Core.GXNet.CSYS.IGetPath(0, ref this.sDirectory);
                this.sDirectory = Path.Combine(this.sDirectory, "_wrk\\plys");
                GeoEngine.Core.GXNet.CSYS.SetString(this.ini.GroupName, "DIRECTORY", this.sDirectory);
            }
        }

        /// <summary>
        /// Adds no checks of its own and returns the base validation result unchanged.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValid = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bValid = false;
            return bValid;
        }

        private void InitializeComponent()
        {
            this.components = (IContainer)new Container();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            this.tbDirectory = new Ixritra.GX.Controls.FolderEditControl();
            this.cmbPolyPrefix = new Ixritra.GX.Controls.ComboBoxControl();
            this.tbMap = new Ixritra.GX.Controls.FileEditControl();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
            this.lblPolyPrefix = new Ixritra.GX.Controls.LabelControl();
            this.lblDirectory = new Ixritra.GX.Controls.LabelControl();
            this.lblMap = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.SuspendLayout();
            this.tbDirectory.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tbDirectory.BrowseQuery = "Select Folder";
            this.tbDirectory.ErrorProviderBuddy = null;
            this.tbDirectory.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);
            this.tbDirectory.Location = new Point(101, 14);
            this.tbDirectory.Name = "tbDirectory";
            this.tbDirectory.Size = new Size(180, 21);
            this.tbDirectory.TabIndex = 0;
            this.tbDirectory.Value = "";
            this.cmbPolyPrefix.DataSource = null;
            this.cmbPolyPrefix.DefaultValue = "";
            this.cmbPolyPrefix.ErrorProviderBuddy = null;
            this.cmbPolyPrefix.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);
            this.cmbPolyPrefix.Force = false;
            this.cmbPolyPrefix.Location = new Point(101, 39);
            this.cmbPolyPrefix.Name = "cmbPolyPrefix";
            this.cmbPolyPrefix.NameOrAlias = (Ixritra.GX.Controls.ListItemEnum)0;
            this.cmbPolyPrefix.Required = true;
            this.cmbPolyPrefix.Size = new Size(180, 21);
            this.cmbPolyPrefix.TabIndex = 1;
            this.tbMap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tbMap.BrowseQuery = "Select File(s)";
            this.tbMap.ErrorProviderBuddy = null;
            this.tbMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[1]
            {
         Ixritra.GX.Controls.Helpers.FileFilters.Map
            };
            this.tbMap.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);
            this.tbMap.Location = new Point(101, 64);
            this.tbMap.Name = "tbMap";
            this.tbMap.Size = new Size(180, 21);
            this.tbMap.TabIndex = 2;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(213, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.btnOK.Location = new Point(132, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.panelControl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelControl1.Location = new Point(0, 100);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(300, 47);
            this.panelControl1.TabIndex = 42;
            this.lblPolyPrefix.BuddyControl = (Control)this.cmbPolyPrefix;
            this.lblPolyPrefix.Location = new Point(16, 42);
            this.lblPolyPrefix.Margin = new Padding(0, 0, 3, 0);
            this.lblPolyPrefix.Name = "lblPolyPrefix";
            this.lblPolyPrefix.Size = new Size(80, 13);
            this.lblPolyPrefix.TabIndex = 43;
            this.lblPolyPrefix.Text = "Polygon prefix:";
            this.lblDirectory.BuddyControl = (Control)this.cmbPolyPrefix;
            this.lblDirectory.Location = new Point(16, 17);
            this.lblDirectory.Margin = new Padding(0, 0, 3, 0);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new Size(55, 13);
            this.lblDirectory.TabIndex = 47;
            this.lblDirectory.Text = "Directory:";
            this.lblMap.BuddyControl = (Control)this.tbMap;
            this.lblMap.Location = new Point(16, 67);
            this.lblMap.Margin = new Padding(0, 0, 3, 0);
            this.lblMap.Name = "lblMap";
            this.lblMap.Size = new Size(60, 13);
            this.lblMap.TabIndex = 50;
            this.lblMap.Text = "Map name:";
            this.ini.ContainerControl = (ContainerControl)this;
            this.ini.GroupName = "UCEREDEFINETARGETWINDOW";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter1.BuddyControl = (Ixritra.GX.Controls.BaseControl)this.tbDirectory;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "DIRECTORY";
            stringParameter2.BuddyControl = (Ixritra.GX.Controls.BaseControl)this.cmbPolyPrefix;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "POLYGONPREFIX";
            stringParameter3.BuddyControl = (Ixritra.GX.Controls.BaseControl)this.tbMap;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "MAP";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[3]
            {
         stringParameter1,
         stringParameter2,
         stringParameter3
            };
            this.AcceptButton = (IButtonControl)this.btnOK;
            this.CancelButton = (IButtonControl)this.btnCancel;
            this.ClientSize = new Size(300, 147);
            this.Controls.Add((Control)this.lblMap);
            this.Controls.Add((Control)this.tbMap);
            this.Controls.Add((Control)this.lblDirectory);
            this.Controls.Add((Control)this.tbDirectory);
            this.Controls.Add((Control)this.cmbPolyPrefix);
            this.Controls.Add((Control)this.lblPolyPrefix);
            this.Controls.Add((Control)this.btnCancel);
            this.Controls.Add((Control)this.btnOK);
            this.Controls.Add((Control)this.panelControl1);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEREDEFINETARGETWINDOW_RUN";
            this.Name = "uceredefinetargetwindow";
            this.Text = "Redefine a target window";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Refuses to run in batch mode because every step needs map clicks. An
        /// ApplicationException with an empty message counts as a silent cancel, while one with
        /// text aborts. Execute runs only when the dialog result stays OK.
        /// </summary>
        [GeoEngine.Core.GXNet.CGXAttribute("")]
        public void Run()
        {
            DialogResult dialogResult = DialogResult.OK;
            try
            {
                this.InitializeForm();
                if (GeoEngine.Core.GXNet.CSYS.iInteractive() != 0)
                {
                    dialogResult = this.ShowDialog();
                }
                else
                    GeoEngine.Core.GXNet.CSYS.Abort("This GX is not intended to work in batch mode, because of the user interaction.");
            }
            catch (ApplicationException ex)
            {
                if (ex.Message.Length > 0)
                    GeoEngine.Core.GXNet.CSYS.Abort(ex.Message);
                else
                    dialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                GeoEngine.Core.GXNet.CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }
            if (dialogResult == DialogResult.OK)
            {
                try
                {
                    this.Execute();
                }
                catch (Exception ex)
                {
                    if (ex.Message.Length > 0)
                        GeoEngine.Core.GXNet.CSYS.Abort(ex.Message);
                }
            }
        }

        /// <summary>
        /// Setting DialogResult to None keeps the dialog open when validation fails or throws.
        /// Settings are saved to disk only after validation passes, so Execute reads the values
        /// just accepted.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                }
                else
                {
                    this.ini.SyncDiskToMatchCurrentControls();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Clears the pending error state after showing the message, so the user can
                // correct input and press OK again.
                GeoEngine.Core.GXNet.CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        private void Execute()
        {
            try
            {
                // Mode 1 starts the timer; the matching call with 0 after the loop stops it before
                // the report is written.
                GeoEngine.Core.GXNet.CSYS.iGetTimer(1, ref this.rStartTime, ref this.rElapsedTime);
                GeoEngine.Core.GXNet.CSYS.GtString(this.ini.GroupName, "DIRECTORY", ref this.sDirectory);
                GeoEngine.Core.GXNet.CSYS.GtString(this.ini.GroupName, "POLYGONPREFIX", ref this.sPolyPrefix);
                GeoEngine.Core.GXNet.CSYS.GtString(this.ini.GroupName, "MAP", ref this.sMap);
                // Any non-zero INI integer turns a label on; zero, or a value never set, leaves it
                // off.
                this.bGroupLabel = GeoEngine.Core.GXNet.CSYS.iGetInt(this.ini.GroupName, "GROUPLABEL") != 0;
                this.bTargetIDLabel = GeoEngine.Core.GXNet.CSYS.iGetInt(this.ini.GroupName, "TARGETIDLABEL") != 0;
                this.hEMAP = Ixritra.Desktop.GXNet.CEMAP.Load(this.sMap);
                this.hMAP = this.hEMAP.Lock();
                // FillPolygonList needs the view open to list its groups. The finally releases the
                // lock and handles once the list is built, leaving only hEMAP alive for the
                // interactive loop.
                this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
                try
                {
                    this.FillPolygonList();
                }
                finally
                {
                    this.hDataView.Dispose();
                    this.hEMAP.UnLock();
                    this.hMAP.Dispose();
                }
                while (true)
                {
                    string str = "";
                    this.hPLY = GeoEngine.Core.GXNet.CPLY.Create();
                    double rX = 0.0;
                    double rY = 0.0;
                    GeoEngine.Core.GXNet.CSYS.DisplayMessage(this.ini.GroupName, "Click inside the target window that you want to redefine.");
                    // Any non-zero return from the point pick, such as after Esc, ends the loop
                    // and goes on to stop the timer and write the report.
                    if (this.hEMAP.iGetPoint("Select the target to edit. [Esc] to exit...", ref rX, ref rY) != 0)
                        break;
                    this.XVV = GeoEngine.Core.GXNet.CVV.Create(1, 1);
                    this.YVV = GeoEngine.Core.GXNet.CVV.Create(1, 1);
                    foreach (string sFile in this.lstPolygons.Keys)
                    {
                        this.hPLY.Clear();
                        this.hPLY.LoadTable(sFile);
                        // Both buffers are reset to -1E+32 before the click is written to element
                        // 0, so each file is tested against the same single point.
                        this.XVV.FillReal(-1E+32);
                        this.YVV.FillReal(-1E+32);
                        this.XVV.SetReal(0, rX);
                        this.YVV.SetReal(0, rY);
                        // The point is masked against this file's polygon. When iFindDum returns
                        // -1 for XVV, the point survived the mask, so this file is taken as the
                        // clicked target. The loop stops at the first such file in sorted path
                        // order.
                        Ixritra.Desktop.GXNet.CVVU.PolygonMask(this.XVV, this.YVV, this.XVV, this.hPLY, 0);
                        if (this.XVV.iFindDum(0, this.XVV.iLength() - 1, 1, 0) == -1)
                        {
                            str = sFile;
                            break;
                        }
                    }
                    this.XVV.Dispose();
                    this.YVV.Dispose();
                    if (str.Length > 0)
                    {
                        // sTargetGroup is the map group to redraw, while sGroup and sID come from
                        // the file name and are used only as label text.
                        string sTargetGroup = this.lstPolygons[str];
                        string sGroup = string.Empty;
                        string sID = string.Empty;
                        this.RetrieveGroupAndID(str, ref sGroup, ref sID);
                        this.XVV = GeoEngine.Core.GXNet.CVV.Create(1, 0);
                        this.YVV = GeoEngine.Core.GXNet.CVV.Create(1, 0);
                        this.hPLY.Clear();
                        this.hPLY.LoadTable(str);
                        // Loads the stored vertices into XVV/YVV, which
                        // DrawHighlightedPolygon(str) then marks as symbols and the edit modes
                        // below change in place.
                        this.hPLY.GetPolygon(this.XVV, this.YVV, 0);
                        this.DrawHighlightedPolygon(str);
                        // From the prompt text and the branches below: 1 means Yes (move
                        // vertices), 0 means No (re-digitize), and any other value is handled like
                        // Cancel.
                        int iAnswer = GeoEngine.Core.GXNet.CSYS.iDisplayQuestionWithCancel(this.ini.GroupName, string.Format("You have chosen target {0}.\n\n[Yes] to move the vertices by selecting each vertex and choosing the new location.\n[No] to re-digitize the polygon.\n[Cancel] to select a different polygon.", sID));
                        int status = 0;
                        int iCorners = 0;
                        if (iAnswer == 1)
                        {
                            double rTrueX1 = -1E+32;
                            double rTrueY1 = -1E+32;
                            double rTrueX2 = -1E+32;
                            double rTrueY2 = -1E+32;
                            while (true)
                            {
                                // A status above 1 abandons the edits and leaves status non-zero
                                // so nothing is saved. A status of 1 is Done, reset to 0 so the
                                // save below runs. A status of 0 is one drag, moving the vertex
                                // nearest its start point to its end point.
                                status = this.hEMAP.iGetLineEx("Click on a plogon corner, followed by the new location. Right click [Done] to save, or [Esc] to abandon the changes...", ref rTrueX1, ref rTrueY1, ref rTrueX2, ref rTrueY2);
                                if (status > 1)
                                    break;
                                if (status == 1)
                                {
                                    status = 0;
                                    break;
                                }
                                // A return of -1 means no vertex was matched, so the drag is
                                // ignored and the prompt repeats.
                                int iCorner = Ixritra.Desktop.GXNet.CVVU.iCloseXY(this.XVV, this.YVV, rTrueX1, rTrueY1);
                                if (iCorner != -1)
                                {
                                    this.XVV.SetReal(iCorner, rTrueX2);
                                    this.YVV.SetReal(iCorner, rTrueY2);
                                    this.DrawHighlightedPolygon(this.XVV, this.YVV);
                                }
                            }
                        }
                        else if (iAnswer == 0)
                            status = this.hEMAP.iGetPolyLine("Click on polygon corners, Right button when done...", this.XVV, this.YVV);
                        else
                            status = 1;
                        // Removes the temporary highlight, draw and vertex groups whatever the
                        // outcome, so only the final redraw of the target remains visible.
                        this.hMAP = this.hEMAP.Lock();
                        this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
                        this.hDataView.DeleteGroup("HighlightGroup");
                        this.hDataView.DeleteGroup("DrawGroup");
                        this.hDataView.DeleteGroup("Vertices");
                        this.hDataView.Dispose();
                        this.hEMAP.UnLock();
                        this.hEMAP.Redraw();
                        if (status == 0)
                        {
                            iCorners = this.XVV.iLength();
                            // Fewer than three vertices cannot form a polygon, so the file and the
                            // map group stay unchanged and the user is asked to try again.
                            if (iCorners >= 3)
                            {
                                this.XVV.SetLen(iCorners);
                                this.YVV.SetLen(iCorners);
                                this.hPLY.Clear();
                                this.hPLY.AddPolygon(this.XVV, this.YVV);
                                // Must run before XVV/YVV are disposed, because DrawPolygon
                                // centres its labels on their range. The .ply file is then deleted
                                // and rewritten at the same path, so the key in lstPolygons
                                // remains valid.
                                this.DrawPolygon(sTargetGroup, sGroup, sID);
                                File.Delete(str);
                                this.hPLY.SaveTable(str);
                            }
                            else
                                GeoEngine.Core.GXNet.CSYS.DisplayMessage(this.ini.GroupName, "You must choose at least 3 vertices. Try again.");
                        }
                        this.XVV.Dispose();
                        this.YVV.Dispose();
                    }
                    else
                        GeoEngine.Core.GXNet.CSYS.DisplayMessage(this.ini.GroupName, "You either did not click inside a target window, or the target window has no corresponding polygon file. Try again.");
                    this.hPLY.Dispose();
                }
                GeoEngine.Core.GXNet.CSYS.iGetTimer(0, ref this.rStartTime, ref this.rElapsedTime);
                this.AddToReport();
            }
            catch (Exception ex)
            {
                // On failure, every handle that was created is released. The map is then relocked
                // only to remove leftover highlight and draw groups before the error is shown.
                if (this.hDataView != null)
                    this.hDataView.Dispose();
                if (this.hMAP != null)
                    this.hMAP.Dispose();
                if (this.hLST != null)
                    this.hLST.Dispose();
                if (this.hPLY != null)
                    this.hPLY.Dispose();
                if (this.XVV != null)
                    this.XVV.Dispose();
                if (this.YVV != null)
                    this.YVV.Dispose();
                if (this.hEMAP != null)
                {
                    this.hMAP = this.hEMAP.Lock();
                    this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
                    if (this.hDataView.iExistGroup("HighlightGroup") == 1)
                        this.hDataView.DeleteGroup("HighlightGroup");
                    if (this.hDataView.iExistGroup("DrawGroup") == 1)
                        this.hDataView.DeleteGroup("DrawGroup");
                    this.hDataView.Dispose();
                    this.hEMAP.UnLock();
                    this.hMAP.Dispose();
                }
                MessageBox.Show(ex.Message, this.ini.GroupName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Refills the prefix choices from the new folder and passes in the stored POLYGONPREFIX
        /// value alongside them.
        /// </summary>
        private void tbDirectory_TextChanged(object sender, EventArgs e)
        {
            string strM = string.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(this.ini.GroupName, "POLYGONPREFIX", ref strM);
            uceutils.FillPolyPrefix(this.cmbPolyPrefix, this.tbDirectory.Value, string.Empty, strM);
        }

        /// <summary>
        /// Replaces the whole map group with the new polygon, drawn with colour "R0B0G0". Sizes
        /// scale with the view's rScaleMM. For example, 10 gives text size 11.5 and offset 23, so
        /// the group label sits at (cx-23, cy+6.57), the ID label at (cx-23, cy-23), and the centre
        /// mark has size about 1.92. Only this helper commits the map before unlocking.
        /// </summary>
        private void DrawPolygon(string sMapGroup, string sTargetGroup, string sTargetName)
        {
            this.hMAP = this.hEMAP.Lock();
            this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
            double rTextSize = 1.15 * this.hDataView.rScaleMM();
            double rLabelOffset = 2.0 * rTextSize;
            this.hDataView.DeleteGroup(sMapGroup);
            this.hDataView.StartGroup(sMapGroup, (byte)1);
            this.hDataView.LineColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R0B0G0"));
            this.hDataView.TextColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R0B0G0"));
            this.hDataView.PolygonPLY(this.hPLY);
            double rMin1 = 0.0;
            double rMax1 = 0.0;
            double rMin2 = 0.0;
            double rMax2 = 0.0;
            this.XVV.RangeDouble(ref rMin1, ref rMax1);
            this.YVV.RangeDouble(ref rMin2, ref rMax2);
            // The centre is the middle of the vertices' bounding box, not their average; for x
            // values 0, 10 and 40 it is 20.
            double rCentreX = (rMin1 + rMax1) / 2.0;
            double rCentreY = (rMin2 + rMax2) / 2.0;
            this.hDataView.TextSize(rTextSize);
            if (this.bGroupLabel)
                this.hDataView.Text(sTargetGroup, rCentreX - rLabelOffset, rCentreY + rLabelOffset / 3.5);
            if (this.bTargetIDLabel)
                this.hDataView.Text(sTargetName, rCentreX - rLabelOffset, rCentreY - rLabelOffset);
            this.hDataView.Ellipse(rCentreX, rCentreY, rTextSize / 6.0, 1.0, 0.0);
            this.hDataView.Dispose();
            this.hMAP.Commit();
            this.hEMAP.UnLock();
            this.hMAP.Dispose();
            this.hEMAP.Redraw();
        }

        /// <summary>
        /// Reloads hPLY from the file, which overwrites its contents, then draws it filled with
        /// pattern 202 in R128G128B128. Vertex symbols come from the XVV/YVV fields, not from the
        /// file, so they must already hold the polygon.
        /// </summary>
        private void DrawHighlightedPolygon(string sFile)
        {
            this.hMAP = this.hEMAP.Lock();
            this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
            this.hDataView.StartGroup("HighlightGroup", (byte)1);
            this.hDataView.LineColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R128G128B128"));
            this.hDataView.FillColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R128G128B128"));
            this.hDataView.PatNumber((short)202);
            this.hPLY.Clear();
            this.hPLY.LoadTable(sFile);
            this.hDataView.PolygonPLY(this.hPLY);
            this.hDataView.StartGroup("Vertices", (byte)1);
            this.hDataView.SymbNumber(14);
            this.hDataView.SymbColor(GeoEngine.Core.GXNet.CMVIEW.iColor("K"));
            this.hDataView.SymbSize(0.3 * this.hDataView.rScaleMM());
            int i = 0;
            while (i < this.XVV.iLength())
            {
                double x = this.XVV.rGetReal(i);
                double y = this.YVV.rGetReal(i);
                this.hDataView.Symbol(x, y);
                ++i;
            }
            this.hDataView.Dispose();
            this.hEMAP.UnLock();
            this.hMAP.Dispose();
            this.hEMAP.Redraw();
        }

        /// <summary>
        /// Draws the vertices being edited from the given buffers rather than a file, so each
        /// accepted drag shows at once. It leaves the map uncommitted because Execute deletes these
        /// groups afterwards.
        /// </summary>
        private void DrawHighlightedPolygon(GeoEngine.Core.GXNet.CVV hVVx, GeoEngine.Core.GXNet.CVV hVVy)
        {
            this.hMAP = this.hEMAP.Lock();
            this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
            this.hDataView.StartGroup("HighlightGroup", (byte)1);
            this.hDataView.LineColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R128G128B128"));
            this.hDataView.FillColor(GeoEngine.Core.GXNet.CMVIEW.iColor("R128G128B128"));
            this.hDataView.PatNumber((short)202);
            this.hDataView.PolyLine((byte)1, hVVx, hVVy);
            this.hDataView.StartGroup("Vertices", (byte)1);
            this.hDataView.SymbNumber(14);
            this.hDataView.SymbColor(GeoEngine.Core.GXNet.CMVIEW.iColor("K"));
            this.hDataView.SymbSize(0.3 * this.hDataView.rScaleMM());
            int i = 0;
            while (i < hVVx.iLength())
            {
                double x = hVVx.rGetReal(i);
                double y = hVVy.rGetReal(i);
                this.hDataView.Symbol(x, y);
                ++i;
            }
            this.hDataView.Dispose();
            this.hEMAP.UnLock();
            this.hMAP.Dispose();
            this.hEMAP.Redraw();
        }

        /// <summary>
        /// Checks that the group exists before deleting it, so a missing name is skipped rather
        /// than passed to DeleteGroup.
        /// </summary>
        private void DeleteGroup(string sMapGroup)
        {
            this.hMAP = this.hEMAP.Lock();
            this.hDataView = GeoEngine.Core.GXNet.CMVIEW.Create(this.hMAP, ucedisplaytargetwindows.sDataViewName, 2);
            if (this.hDataView.iExistGroup(sMapGroup) == 1)
                this.hDataView.DeleteGroup(sMapGroup);
            this.hDataView.Dispose();
            this.hEMAP.UnLock();
            this.hMAP.Dispose();
        }

        /// <summary>
        /// Does nothing unless the QCREPORT integer in the UCESETUP group is non-zero. The finally
        /// closes the report even if writing a line fails. Values come from the dialog controls,
        /// not from the strings Execute read from the INI.
        /// </summary>
        private void AddToReport()
        {
            int iReport = GeoEngine.Core.GXNet.CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (iReport == 0)
                return;
            GeoEngine.Core.GXNet.CWA hWA = null;
            try
            {
                uceutils.QCReportOpen(ReportTypeEnum.Process, ref hWA);
                uceutils.QCReportHeader(hWA, this.rStartTime, this.rElapsedTime, "Parameter Determination");
                uceutils.QCReportGXInfo(hWA, "Target Analysis/Redefine a Target Window", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceredefinetargetwindow;Run)", (short)1);
                uceutils.QCReportContent(hWA, this.lblDirectory.Text, this.tbDirectory.Value, (short)2);
                uceutils.QCReportContent(hWA, this.lblPolyPrefix.Text, this.cmbPolyPrefix.strGetName(), (short)2);
                uceutils.QCReportContent(hWA, this.lblMap.Text, this.tbMap.strFilePath(), (short)2);
                hWA.NewLine();
                hWA.NewLine();
            }
            finally
            {
                uceutils.QCReportClose(hWA);
            }
        }

        /// <summary>
        /// Keeps only files whose group name, built from the name's group and ID, already exists in
        /// the data view. A file with no drawn target is therefore never offered for editing.
        /// </summary>
        private void FillPolygonList()
        {
            // Reset to null so the finally can tell whether Create ran before disposing.
            this.hLST = null;
            try
            {
                this.hLST = GeoEngine.Core.GXNet.CLST.Create(4096);
                this.hDataView.iListGroups(this.hLST, 0);
                // With prefix "PFX" the pattern is "PFX_*.ply", searched only in the folder
                // itself.
                string[] files = Directory.GetFiles(this.sDirectory, string.Format("{0}_*.ply", this.sPolyPrefix));
                this.lstPolygons = new SortedList<string, string>();
                foreach (string sFile in files)
                {
                    // A name with no underscore after the prefix's own holds no group and ID.
                    if (Path.GetFileNameWithoutExtension(sFile).IndexOf('_', this.sPolyPrefix.Length + 1) == -1)
                        continue;
                    string sGroup = string.Empty;
                    string sID = string.Empty;
                    this.RetrieveGroupAndID(sFile, ref sGroup, ref sID);
                    string strGroup = string.Empty;
                    GeoEngine.Core.GXNet.CSTR.IGenGroupName(ucedisplaytargetwindows.sMapGroupPrefixForTarget, sGroup, sID, ref strGroup);
                    // The SortedList key is the full path from GetFiles, which lists each file
                    // once, so Add meets no duplicate key here.
                    if (this.hLST.iFindItem(0, strGroup) != -1)
                        this.lstPolygons.Add(sFile, strGroup);
                }
            }
            finally
            {
                if (this.hLST != null)
                    this.hLST.Dispose();
            }
        }

        /// <summary>
        /// Splits a file name into group and ID around the prefix and the last underscore. It
        /// throws if the name has no underscore after the prefix, which FillPolygonList filters
        /// out; Execute passes only paths kept by that filter.
        /// </summary>
        private void RetrieveGroupAndID(string sFile, ref string sGroup, ref string sID)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sFile);
            // Strips the prefix and the underscore after it.
            sGroup = fileNameWithoutExtension.Remove(0, this.sPolyPrefix.Length + 1);
            // Drops the last underscore and everything after it, so the group keeps any inner
            // underscores and the ID is the text after the last one. For "PFX_A_B_7" with prefix
            // "PFX", the remainder "A_B_7" becomes group "A_B". FillPolygonList passes no name
            // without an underscore after the prefix's own.
            sGroup = sGroup.Remove(sGroup.LastIndexOf('_'), sGroup.Length - sGroup.LastIndexOf('_'));
            // Skips prefix, group and the two underscores around the group: for "PFX_A_B_7", 3+3+2
            // = 8 characters are removed, leaving ID "7".
            sID = fileNameWithoutExtension.Remove(0, this.sPolyPrefix.Length + sGroup.Length + 2);
        }
    }
}
