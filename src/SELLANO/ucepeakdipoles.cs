using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Ixritra.GX;
using Ixritra.GX.Controls;
using Ixritra.Desktop;

using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    public partial class ucepeakdipoles : Ixritra.GX.Controls.BaseForm
    {
        /// <summary>
        /// Form height while the legend controls are visible; rbMap_CheckedChanged subtracts 100
        /// from it when a new map is chosen, giving 482.
        /// </summary>
        protected const int DIALOG_HEIGHT = 582;

        /// <summary>
        /// Output group height with the legend rows visible; it shrinks by the same 100, to 129,
        /// when those rows are hidden.
        /// </summary>
        protected const int GROUP_HEIGHT = 229;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Paths kept as fields. Several handlers overwrite them while the dialog is open, and
        /// GetParameters sets them again before Execute uses them.
        /// </summary>
        protected string sSurveyDB = "";
        protected string sTargetDB = "";
        protected string sGridFile = "";
        protected string sMap = "";

        /// <summary>
        /// Native handles kept as fields so Dispose can release those it checks if a step stops
        /// partway. Execute and the helpers open and dispose several of them more than once.
        /// </summary>
        protected CDB hSDB;
        protected CEDB hESDB;
        protected CDB hTDB;
        protected CEDB hETDB;
        protected CLST hLST;
        protected CIMG hIMG;
        protected CIPJ hIPJ;
        protected CEMAP hEMAP;
        protected CMAP hMAP;
        protected CMVIEW hDataView;
        protected CMVIEW hBaseView;
        /// <summary>
        /// Working vectors. The positive-peak, negative-peak and crossover vectors are parallel:
        /// row i of each describes the same pair, so any step that removes or reorders rows must do
        /// the same to all of them.
        /// </summary>
        protected CVV VVTemp;
        protected CVV VVPositivePeakX;
        protected CVV VVPositivePeakY;
        protected CVV VVPositivePeakZ;
        protected CVV VVNegativePeakX;
        protected CVV VVNegativePeakY;
        protected CVV VVNegativePeakZ;
        protected CVV VVInflectionX;
        protected CVV VVInflectionY;
        protected CVV VVTargetID;
        /// <summary>
        /// Locations and mask values of the targets already in an existing group. Step 004 of
        /// Execute fills them only when bGroupExists is set.
        /// </summary>
        protected CVV VVExistingX;
        protected CVV VVExistingY;
        protected CVV VVMask;
        protected CVV VVAllSurveyPointsX;
        protected CVV VVAllSurveyPointsY;
        protected CVV VVTempSurveyPoints;
        /// <summary>
        /// Scratch vectors for dCalculateDefaultCellSize and DisplayDefaultCutOffValue, created and
        /// disposed within each call.
        /// </summary>
        protected CVV hVVx;
        protected CVV hVVy;
        protected CVV hVVtx;
        protected CVV hVVty;
        protected CST hST;
        protected CLST lstMask;

        /// <summary>
        /// Channel names in the target database. Grid_value holds the values that step 006 reads
        /// after the gridpeak run; an existing channel of that name is parked under the temporary
        /// name during the run.
        /// </summary>
        protected string sZChanNameFromGridPeakGX = "Grid_value";
        protected string sZChanNameFromGridPeakGXTemp = "___Grid_value_temp__";
        protected string sZPositivePeakChanName = "Z_Positive_Peak";
        protected string sZNegativePeakChanName = "Z_Negative_Peak";
        protected string sXPositivePeakChanName = "X_Positive_Peak";
        protected string sXNegativePeakChanName = "X_Negative_Peak";
        /// <summary>
        /// Crossover coordinates are written to X and Y, which Execute makes the current X/Y
        /// channels of the target database.
        /// </summary>
        protected string sXInflectionChanName = "X";
        protected string sYPositivePeakChanName = "Y_Positive_Peak";
        protected string sYNegativePeakChanName = "Y_Negative_Peak";
        protected string sYInflectionChanName = "Y";
        protected string sTargetIDChanName = "Target_ID";
        /// <summary>
        /// This value can change at run time: step 004 replaces it with the name of a mask-class
        /// channel found in an existing group, and the mask written in step 009 uses whatever name
        /// it then holds.
        /// </summary>
        protected string sTargetMaskChanName = "Target_Mask";
        /// <summary>
        /// Line that the gridpeak run uses for its peaks; step 006 reads it and then deletes it.
        /// </summary>
        protected string sTempGroup = "TempGroup00";
        protected string sLegendX = "";
        protected string sLegendY = "";
        /// <summary>
        /// Relative file name of the windowed grid that gridwind rebuilds for every positive peak;
        /// FindNegativePole deletes it before each rebuild.
        /// </summary>
        protected string sTempQuadrantGridName = "ucepeakdipoles_tempgrid.grd";

        /// <summary>
        /// Set by GetParameters when the chosen group already exists and the database has current
        /// X/Y channels. Execute then matches the new pairs to those targets instead of numbering a
        /// fresh set.
        /// </summary>
        protected bool bGroupExists;
        /// <summary>
        /// Set in step 004 when the existing group has a mask channel. It controls whether
        /// FindClosestPoles applies mask values and whether step 009 writes a new all-ones mask.
        /// </summary>
        protected bool bMaskExists;
        /// <summary>
        /// Records that Grid_value existed before the gridpeak run, so step 006 gives the parked
        /// channel its name back.
        /// </summary>
        protected bool bGridValueExists;
        /// <summary>
        /// Never changed here, so snapping peaks to survey points depends only on the new-grid
        /// option, which is the only case in which a survey database is read.
        /// </summary>
        protected bool bUseClosestPointsOnLinePath = true;
        protected bool bLocate;

        /// <summary>
        /// Legend position. It starts as the dummy value, btnLocate_Click fills it, and
        /// DisplayAllPeaks resets it before drawing.
        /// </summary>
        protected double dLegendX = -1E32;
        protected double dLegendY = -1E32;
        /// <summary>
        /// Search radius. GetParameters rounds it up to a whole number of grid cells.
        /// </summary>
        protected double dRadius;
        protected double dGridCellSize;
        /// <summary>
        /// Timer values from CSYS.iGetTimer. The timer starts at the top of Execute and is read
        /// again just before AddToReport writes the header.
        /// </summary>
        protected double rStartTime;
        protected double rElapsedTime;

        private System.Windows.Forms.GroupBox grpOutput;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton rbCreateNewGrid;
        private System.Windows.Forms.RadioButton rbUseExistingGrid;
        private System.Windows.Forms.GroupBox grpInput;
        private System.Windows.Forms.GroupBox grpParameters;
        private System.Windows.Forms.RadioButton rbNewMap;
        private System.Windows.Forms.RadioButton rbExistingMap;
        private System.Windows.Forms.Label lblLegendLocation;
        private PanelControl panelControl1;
        private FileEditControl tbGrid;
        private EditRealControl tbGridCellSize;
        private ComboBoxControl cmbChannel;
        private FileEditControl tbSurveyDB;
        private LabelControl lblSurveyDB;
        private EditRealControl tbSearchRadius;
        private LabelControl lblSearchRadius;
        private EditRealControl tbMinPositivePeakValue;
        private LabelControl lblMinPositivePeakValue;
        private LabelControl lblGrid;
        private LabelControl lblGridCellSize;
        private LabelControl lblChannel;
        private ComboBoxControl cmbNewGroupName;
        private LabelControl lblTargetDB;
        private FileEditControl tbTargetDB;
        private ButtonControl btnLocate;
        private LabelControl lblLegendY;
        private EditRealControl tbLegendY;
        private LabelControl lblLegendX;
        private EditRealControl tbLegendX;
        private LabelControl lblMap;
        private FileEditControl tbMap;
        private INI ini;
        private LabelControl lblNewGroupName;
        /// <summary>
        /// Directory of the target database path. FillGroupsComboBox uses it to resolve a name
        /// typed without a folder.
        /// </summary>
        private string TargetDirectory = string.Empty;

        /// <summary>
        /// Designer constructor. Setup beyond creating the controls waits for InitializeForm, which
        /// Run calls.
        /// </summary>
        public ucepeakdipoles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes its integer straight to the base form; otherwise it matches the parameterless
        /// constructor.
        /// </summary>
        public ucepeakdipoles(int i)
            : base(i)
        { InitializeComponent(); }

        #region Initialize/Dispose
        /// <summary>
        /// Releases each native handle still held. Every release follows a null check because most
        /// handles are created only on some paths through Execute. The map lock is tested through
        /// the editor handle and released before hMAP is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (null != hIMG)
                hIMG.Dispose();

            if (null != hIPJ)
                hIPJ.Dispose();

            if (null != hTDB)
                hTDB.Dispose();

            if (null != hSDB)
                hSDB.Dispose();

            if (null != VVTemp)
                VVTemp.Dispose();

            if (null != VVPositivePeakX)
                VVPositivePeakX.Dispose();

            if (null != VVPositivePeakY)
                VVPositivePeakY.Dispose();

            if (null != VVPositivePeakZ)
                VVPositivePeakZ.Dispose();

            if (null != VVNegativePeakX)
                VVNegativePeakX.Dispose();

            if (null != VVNegativePeakY)
                VVNegativePeakY.Dispose();

            if (null != VVNegativePeakZ)
                VVNegativePeakZ.Dispose();

            if (null != VVExistingX)
                VVExistingX.Dispose();

            if (null != VVExistingY)
                VVExistingY.Dispose();

            if (null != VVMask)
                VVMask.Dispose();

            if (null != lstMask)
                lstMask.Dispose();

            if (null != VVInflectionX)
                VVInflectionX.Dispose();

            if (null != VVInflectionY)
                VVInflectionY.Dispose();

            if (null != VVExistingX)
                VVExistingX.Dispose();

            if (null != VVExistingY)
                VVExistingY.Dispose();

            if (null != VVTargetID)
                VVTargetID.Dispose();

            if (null != VVAllSurveyPointsX)
                VVAllSurveyPointsX.Dispose();

            if (null != VVAllSurveyPointsY)
                VVAllSurveyPointsY.Dispose();

            if (null != VVTempSurveyPoints)
                VVTempSurveyPoints.Dispose();

            if (null != hVVx)
                hVVx.Dispose();

            if (null != hVVy)
                hVVy.Dispose();

            if (null != hVVtx)
                hVVtx.Dispose();

            if (null != hVVty)
                hVVty.Dispose();

            if (null != hST)
                hST.Dispose();

            if (null != hMAP)
            {
                if (1 == hEMAP.iIsLocked())
                    hEMAP.UnLock();

                hMAP.Dispose();
            }

            if (null != hDataView)
                hDataView.Dispose();

            if (null != hBaseView)
                hBaseView.Dispose();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Besides placing controls, it binds eleven controls to named settings in
        /// the UCEPEAKDIPOLES group through the ini component. Every real setting defaults to
        /// -1E+32, the dummy value that the handlers and GetParameters read as "nothing entered".
        /// Text changes in the survey database, target database and grid boxes refill the channel
        /// and group lists and suggest a cutoff.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.RealParameter legendXParameter = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter legendYParameter = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter gridCellSizeParameter = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter searchRadiusParameter = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter maxPositivePeakValueParameter = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.StringParameter MAPFILEParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter NEWGROUPNAMEParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter TARGETDBParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter GRIDFILEParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter CHANNELParameter = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter SURVEYDBParameter = new Ixritra.GX.Controls.StringParameter();
            this.tbLegendX = new Ixritra.GX.Controls.EditRealControl();
            this.tbLegendY = new Ixritra.GX.Controls.EditRealControl();
            this.tbGridCellSize = new Ixritra.GX.Controls.EditRealControl();
            this.tbSearchRadius = new Ixritra.GX.Controls.EditRealControl();
            this.tbMinPositivePeakValue = new Ixritra.GX.Controls.EditRealControl();
            this.tbMap = new Ixritra.GX.Controls.FileEditControl();
            this.cmbNewGroupName = new Ixritra.GX.Controls.ComboBoxControl();
            this.tbTargetDB = new Ixritra.GX.Controls.FileEditControl();
            this.tbGrid = new Ixritra.GX.Controls.FileEditControl();
            this.cmbChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.tbSurveyDB = new Ixritra.GX.Controls.FileEditControl();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.btnLocate = new Ixritra.GX.Controls.ButtonControl();
            this.lblLegendY = new Ixritra.GX.Controls.LabelControl();
            this.lblLegendX = new Ixritra.GX.Controls.LabelControl();
            this.lblMap = new Ixritra.GX.Controls.LabelControl();
            this.lblNewGroupName = new Ixritra.GX.Controls.LabelControl();
            this.lblTargetDB = new Ixritra.GX.Controls.LabelControl();
            this.rbExistingMap = new System.Windows.Forms.RadioButton();
            this.rbNewMap = new System.Windows.Forms.RadioButton();
            this.lblLegendLocation = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.rbCreateNewGrid = new System.Windows.Forms.RadioButton();
            this.rbUseExistingGrid = new System.Windows.Forms.RadioButton();
            this.grpInput = new System.Windows.Forms.GroupBox();
            this.lblGrid = new Ixritra.GX.Controls.LabelControl();
            this.lblGridCellSize = new Ixritra.GX.Controls.LabelControl();
            this.lblChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblSurveyDB = new Ixritra.GX.Controls.LabelControl();
            this.grpParameters = new System.Windows.Forms.GroupBox();
            this.lblSearchRadius = new Ixritra.GX.Controls.LabelControl();
            this.lblMinPositivePeakValue = new Ixritra.GX.Controls.LabelControl();
            this.panelControl1 = new Ixritra.GX.Controls.PanelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.grpOutput.SuspendLayout();
            this.grpInput.SuspendLayout();
            this.grpParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbLegendX
            // 
            this.tbLegendX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbLegendX.ErrorProviderBuddy = null;
            this.tbLegendX.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbLegendX.Location = new System.Drawing.Point(177, 141);
            this.tbLegendX.MaximumLength = 32767;
            this.tbLegendX.Name = "tbLegendX";
            this.tbLegendX.Required = false;
            this.tbLegendX.Size = new System.Drawing.Size(180, 21);
            this.tbLegendX.TabIndex = 5;
            // 
            // tbLegendY
            // 
            this.tbLegendY.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbLegendY.ErrorProviderBuddy = null;
            this.tbLegendY.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbLegendY.Location = new System.Drawing.Point(177, 166);
            this.tbLegendY.MaximumLength = 32767;
            this.tbLegendY.Name = "tbLegendY";
            this.tbLegendY.Required = false;
            this.tbLegendY.Size = new System.Drawing.Size(180, 21);
            this.tbLegendY.TabIndex = 6;
            // 
            // tbGridCellSize
            // 
            this.tbGridCellSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbGridCellSize.ErrorProviderBuddy = null;
            this.tbGridCellSize.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbGridCellSize.Location = new System.Drawing.Point(177, 94);
            this.tbGridCellSize.MaximumLength = 32767;
            this.tbGridCellSize.MinimumValue = 0D;
            this.tbGridCellSize.MinimumValueInclusive = false;
            this.tbGridCellSize.Name = "tbGridCellSize";
            this.tbGridCellSize.Required = false;
            this.tbGridCellSize.Size = new System.Drawing.Size(180, 21);
            this.tbGridCellSize.TabIndex = 4;
            // 
            // tbSearchRadius
            // 
            this.tbSearchRadius.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbSearchRadius.ErrorProviderBuddy = null;
            this.tbSearchRadius.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbSearchRadius.Location = new System.Drawing.Point(177, 44);
            this.tbSearchRadius.MaximumLength = 32767;
            this.tbSearchRadius.MinimumValue = 0D;
            this.tbSearchRadius.MinimumValueInclusive = false;
            this.tbSearchRadius.Name = "tbSearchRadius";
            this.tbSearchRadius.Size = new System.Drawing.Size(180, 21);
            this.tbSearchRadius.TabIndex = 1;
            // 
            // tbMinPositivePeakValue
            // 
            this.tbMinPositivePeakValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbMinPositivePeakValue.ErrorProviderBuddy = null;
            this.tbMinPositivePeakValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbMinPositivePeakValue.Location = new System.Drawing.Point(177, 19);
            this.tbMinPositivePeakValue.MaximumLength = 32767;
            this.tbMinPositivePeakValue.MinimumValue = 0D;
            this.tbMinPositivePeakValue.Name = "tbMinPositivePeakValue";
            this.tbMinPositivePeakValue.Required = false;
            this.tbMinPositivePeakValue.Size = new System.Drawing.Size(180, 21);
            this.tbMinPositivePeakValue.TabIndex = 0;
            // 
            // tbMap
            // 
            this.tbMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbMap.BrowseQuery = "Select File(s)";
            this.tbMap.ErrorProviderBuddy = null;
            this.tbMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Map};
            this.tbMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbMap.Location = new System.Drawing.Point(177, 94);
            this.tbMap.Name = "tbMap";
            this.tbMap.Size = new System.Drawing.Size(180, 21);
            this.tbMap.TabIndex = 4;
            // 
            // cmbNewGroupName
            // 
            this.cmbNewGroupName.DataSource = null;
            this.cmbNewGroupName.DefaultValue = "";
            this.cmbNewGroupName.ErrorProviderBuddy = null;
            this.cmbNewGroupName.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbNewGroupName.Force = false;
            this.cmbNewGroupName.Location = new System.Drawing.Point(177, 44);
            this.cmbNewGroupName.Name = "cmbNewGroupName";
            this.cmbNewGroupName.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbNewGroupName.Required = true;
            this.cmbNewGroupName.Size = new System.Drawing.Size(180, 21);
            this.cmbNewGroupName.TabIndex = 1;
            // 
            // tbTargetDB
            // 
            this.tbTargetDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbTargetDB.BrowseQuery = "Select File(s)";
            this.tbTargetDB.ErrorProviderBuddy = null;
            this.tbTargetDB.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.None;
            this.tbTargetDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Database};
            this.tbTargetDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbTargetDB.Location = new System.Drawing.Point(177, 19);
            this.tbTargetDB.Name = "tbTargetDB";
            this.tbTargetDB.Size = new System.Drawing.Size(180, 21);
            this.tbTargetDB.TabIndex = 0;
            this.tbTargetDB.TextChanged += new System.EventHandler(this.tbTargetDB_TextChanged);
            this.tbTargetDB.Browsed += tbTargetDB_Browsed;
            this.tbTargetDB.FileTextChanged += tbTargetDB_FileTextChanged;
            // 
            // tbGrid
            // 
            this.tbGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbGrid.BrowseQuery = "Select File(s)";
            this.tbGrid.ErrorProviderBuddy = null;
            this.tbGrid.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Ixritra};
            this.tbGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbGrid.Location = new System.Drawing.Point(177, 119);
            this.tbGrid.Name = "tbGrid";
            this.tbGrid.Size = new System.Drawing.Size(180, 21);
            this.tbGrid.TabIndex = 5;
            this.tbGrid.TextChanged += new System.EventHandler(this.tbGrid_TextChanged);
            // 
            // cmbChannel
            // 
            this.cmbChannel.DataSource = null;
            this.cmbChannel.DefaultValue = "";
            this.cmbChannel.ErrorProviderBuddy = null;
            this.cmbChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbChannel.Force = true;
            this.cmbChannel.Location = new System.Drawing.Point(177, 69);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbChannel.Required = true;
            this.cmbChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbChannel.TabIndex = 3;
            this.cmbChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_TextChanged);
            // 
            // tbSurveyDB
            // 
            this.tbSurveyDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbSurveyDB.BrowseQuery = "Select File(s)";
            this.tbSurveyDB.ErrorProviderBuddy = null;
            this.tbSurveyDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Database};
            this.tbSurveyDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.tbSurveyDB.Location = new System.Drawing.Point(177, 44);
            this.tbSurveyDB.Name = "tbSurveyDB";
            this.tbSurveyDB.Size = new System.Drawing.Size(180, 21);
            this.tbSurveyDB.TabIndex = 2;
            this.tbSurveyDB.TextChanged += new System.EventHandler(this.tbSurveyDB_TextChanged);
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.btnLocate);
            this.grpOutput.Controls.Add(this.lblLegendY);
            this.grpOutput.Controls.Add(this.tbLegendY);
            this.grpOutput.Controls.Add(this.lblLegendX);
            this.grpOutput.Controls.Add(this.tbLegendX);
            this.grpOutput.Controls.Add(this.lblMap);
            this.grpOutput.Controls.Add(this.tbMap);
            this.grpOutput.Controls.Add(this.lblNewGroupName);
            this.grpOutput.Controls.Add(this.cmbNewGroupName);
            this.grpOutput.Controls.Add(this.lblTargetDB);
            this.grpOutput.Controls.Add(this.tbTargetDB);
            this.grpOutput.Controls.Add(this.rbExistingMap);
            this.grpOutput.Controls.Add(this.rbNewMap);
            this.grpOutput.Controls.Add(this.lblLegendLocation);
            this.grpOutput.Location = new System.Drawing.Point(12, 262);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Size = new System.Drawing.Size(377, GROUP_HEIGHT);
            this.grpOutput.TabIndex = 2;
            this.grpOutput.TabStop = false;
            this.grpOutput.Text = "Output";
            // 
            // btnLocate
            // 
            this.btnLocate.BackColor = System.Drawing.SystemColors.Control;
            this.btnLocate.Location = new System.Drawing.Point(303, 191);
            this.btnLocate.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.btnLocate.MaximumSize = new System.Drawing.Size(10000, 23);
            this.btnLocate.MinimumSize = new System.Drawing.Size(20, 23);
            this.btnLocate.Name = "btnLocate";
            this.btnLocate.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.btnLocate.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.btnLocate.Size = new System.Drawing.Size(54, 23);
            this.btnLocate.TabIndex = 7;
            this.btnLocate.Text = "Locate";
            this.btnLocate.UseVisualStyleBackColor = true;
            this.btnLocate.Click += new System.EventHandler(this.btnLocate_Click);
            // 
            // lblLegendY
            // 
            this.lblLegendY.BuddyControl = this.tbLegendY;
            this.lblLegendY.Location = new System.Drawing.Point(85, 169);
            this.lblLegendY.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLegendY.Name = "lblLegendY";
            this.lblLegendY.Size = new System.Drawing.Size(17, 13);
            this.lblLegendY.TabIndex = 53;
            this.lblLegendY.Text = "Y:";
            // 
            // lblLegendX
            // 
            this.lblLegendX.BuddyControl = this.tbLegendX;
            this.lblLegendX.Location = new System.Drawing.Point(85, 144);
            this.lblLegendX.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLegendX.Name = "lblLegendX";
            this.lblLegendX.Size = new System.Drawing.Size(17, 13);
            this.lblLegendX.TabIndex = 50;
            this.lblLegendX.Text = "X:";
            // 
            // lblMap
            // 
            this.lblMap.BuddyControl = this.tbMap;
            this.lblMap.Location = new System.Drawing.Point(16, 97);
            this.lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMap.Name = "lblMap";
            this.lblMap.Size = new System.Drawing.Size(60, 13);
            this.lblMap.TabIndex = 47;
            this.lblMap.Text = "Map name:";
            // 
            // lblNewGroupName
            // 
            this.lblNewGroupName.BuddyControl = this.cmbNewGroupName;
            this.lblNewGroupName.Location = new System.Drawing.Point(16, 47);
            this.lblNewGroupName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblNewGroupName.Name = "lblNewGroupName";
            this.lblNewGroupName.Size = new System.Drawing.Size(69, 13);
            this.lblNewGroupName.TabIndex = 4;
            this.lblNewGroupName.Text = "Group name:";
            // 
            // lblTargetDB
            // 
            this.lblTargetDB.BuddyControl = this.tbTargetDB;
            this.lblTargetDB.Location = new System.Drawing.Point(16, 22);
            this.lblTargetDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetDB.Name = "lblTargetDB";
            this.lblTargetDB.Size = new System.Drawing.Size(156, 13);
            this.lblTargetDB.TabIndex = 1;
            this.lblTargetDB.Text = "New/Existing Target database:";
            // 
            // rbExistingMap
            // 
            this.rbExistingMap.AutoSize = true;
            this.rbExistingMap.Location = new System.Drawing.Point(19, 70);
            this.rbExistingMap.Name = "rbExistingMap";
            this.rbExistingMap.Size = new System.Drawing.Size(84, 17);
            this.rbExistingMap.TabIndex = 2;
            this.rbExistingMap.Text = "Existing map";
            this.rbExistingMap.UseVisualStyleBackColor = true;
            this.rbExistingMap.CheckedChanged += new System.EventHandler(this.rbMap_CheckedChanged);
            // 
            // rbNewMap
            // 
            this.rbNewMap.AutoSize = true;
            this.rbNewMap.Location = new System.Drawing.Point(177, 70);
            this.rbNewMap.Name = "rbNewMap";
            this.rbNewMap.Size = new System.Drawing.Size(70, 17);
            this.rbNewMap.TabIndex = 3;
            this.rbNewMap.Text = "New map";
            this.rbNewMap.UseVisualStyleBackColor = true;
            this.rbNewMap.CheckedChanged += new System.EventHandler(this.rbMap_CheckedChanged);
            // 
            // lblLegendLocation
            // 
            this.lblLegendLocation.AutoSize = true;
            this.lblLegendLocation.Location = new System.Drawing.Point(16, 122);
            this.lblLegendLocation.Name = "lblLegendLocation";
            this.lblLegendLocation.Size = new System.Drawing.Size(86, 13);
            this.lblLegendLocation.TabIndex = 46;
            this.lblLegendLocation.Text = "Legend location:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(320, 515);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(239, 515);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rbCreateNewGrid
            // 
            this.rbCreateNewGrid.AutoSize = true;
            this.rbCreateNewGrid.Location = new System.Drawing.Point(177, 20);
            this.rbCreateNewGrid.Name = "rbCreateNewGrid";
            this.rbCreateNewGrid.Size = new System.Drawing.Size(67, 17);
            this.rbCreateNewGrid.TabIndex = 1;
            this.rbCreateNewGrid.Text = "New grid";
            this.rbCreateNewGrid.UseVisualStyleBackColor = true;
            this.rbCreateNewGrid.CheckedChanged += new System.EventHandler(this.GridOption_CheckedChanged);
            // 
            // rbUseExistingGrid
            // 
            this.rbUseExistingGrid.AutoSize = true;
            this.rbUseExistingGrid.Location = new System.Drawing.Point(19, 20);
            this.rbUseExistingGrid.Name = "rbUseExistingGrid";
            this.rbUseExistingGrid.Size = new System.Drawing.Size(81, 17);
            this.rbUseExistingGrid.TabIndex = 0;
            this.rbUseExistingGrid.Text = "Existing grid";
            this.rbUseExistingGrid.UseVisualStyleBackColor = true;
            this.rbUseExistingGrid.CheckedChanged += new System.EventHandler(this.GridOption_CheckedChanged);
            // 
            // grpInput
            // 
            this.grpInput.Controls.Add(this.lblGrid);
            this.grpInput.Controls.Add(this.lblGridCellSize);
            this.grpInput.Controls.Add(this.lblChannel);
            this.grpInput.Controls.Add(this.lblSurveyDB);
            this.grpInput.Controls.Add(this.tbGrid);
            this.grpInput.Controls.Add(this.tbGridCellSize);
            this.grpInput.Controls.Add(this.cmbChannel);
            this.grpInput.Controls.Add(this.tbSurveyDB);
            this.grpInput.Controls.Add(this.rbUseExistingGrid);
            this.grpInput.Controls.Add(this.rbCreateNewGrid);
            this.grpInput.Location = new System.Drawing.Point(12, 12);
            this.grpInput.Name = "grpInput";
            this.grpInput.Size = new System.Drawing.Size(377, 157);
            this.grpInput.TabIndex = 0;
            this.grpInput.TabStop = false;
            this.grpInput.Text = "Input";
            // 
            // lblGrid
            // 
            this.lblGrid.BuddyControl = this.tbGrid;
            this.lblGrid.Location = new System.Drawing.Point(16, 122);
            this.lblGrid.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGrid.Name = "lblGrid";
            this.lblGrid.Size = new System.Drawing.Size(47, 13);
            this.lblGrid.TabIndex = 15;
            this.lblGrid.Text = "Grid file:";
            // 
            // lblGridCellSize
            // 
            this.lblGridCellSize.BuddyControl = this.tbGridCellSize;
            this.lblGridCellSize.Location = new System.Drawing.Point(16, 97);
            this.lblGridCellSize.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGridCellSize.Name = "lblGridCellSize";
            this.lblGridCellSize.Size = new System.Drawing.Size(69, 13);
            this.lblGridCellSize.TabIndex = 13;
            this.lblGridCellSize.Text = "Grid cell size:";
            // 
            // lblChannel
            // 
            this.lblChannel.BuddyControl = this.cmbChannel;
            this.lblChannel.Location = new System.Drawing.Point(16, 72);
            this.lblChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(84, 13);
            this.lblChannel.TabIndex = 11;
            this.lblChannel.Text = "Channel to grid:";
            // 
            // lblSurveyDB
            // 
            this.lblSurveyDB.BuddyControl = this.tbSurveyDB;
            this.lblSurveyDB.Location = new System.Drawing.Point(16, 47);
            this.lblSurveyDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSurveyDB.Name = "lblSurveyDB";
            this.lblSurveyDB.Size = new System.Drawing.Size(93, 13);
            this.lblSurveyDB.TabIndex = 9;
            this.lblSurveyDB.Text = "Survey database:";
            // 
            // grpParameters
            // 
            this.grpParameters.Controls.Add(this.tbSearchRadius);
            this.grpParameters.Controls.Add(this.lblSearchRadius);
            this.grpParameters.Controls.Add(this.tbMinPositivePeakValue);
            this.grpParameters.Controls.Add(this.lblMinPositivePeakValue);
            this.grpParameters.Location = new System.Drawing.Point(12, 175);
            this.grpParameters.Name = "grpParameters";
            this.grpParameters.Size = new System.Drawing.Size(377, 81);
            this.grpParameters.TabIndex = 1;
            this.grpParameters.TabStop = false;
            this.grpParameters.Text = "Target Parameters";
            // 
            // lblSearchRadius
            // 
            this.lblSearchRadius.BuddyControl = this.tbSearchRadius;
            this.lblSearchRadius.Location = new System.Drawing.Point(16, 47);
            this.lblSearchRadius.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSearchRadius.Name = "lblSearchRadius";
            this.lblSearchRadius.Size = new System.Drawing.Size(116, 13);
            this.lblSearchRadius.TabIndex = 3;
            this.lblSearchRadius.Text = "Max dipole separation:";
            // 
            // lblMinPositivePeakValue
            // 
            this.lblMinPositivePeakValue.BuddyControl = this.tbMinPositivePeakValue;
            this.lblMinPositivePeakValue.Location = new System.Drawing.Point(16, 22);
            this.lblMinPositivePeakValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMinPositivePeakValue.Name = "lblMinPositivePeakValue";
            this.lblMinPositivePeakValue.Size = new System.Drawing.Size(122, 13);
            this.lblMinPositivePeakValue.TabIndex = 0;
            this.lblMinPositivePeakValue.Text = "Min positive peak value:";
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Location = new System.Drawing.Point(0, 503);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(407, 47);
            this.panelControl1.TabIndex = 3;
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEPEAKDIPOLES";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            legendXParameter.BuddyControl = this.tbLegendX;
            legendXParameter.DefaultValue = -1E+32;
            legendXParameter.HelpDescription = "(none)";
            legendXParameter.Name = "LEGENDX";
            legendYParameter.BuddyControl = this.tbLegendY;
            legendYParameter.DefaultValue = -1E+32;
            legendYParameter.HelpDescription = "(none)";
            legendYParameter.Name = "LEGENDY";
            gridCellSizeParameter.BuddyControl = this.tbGridCellSize;
            gridCellSizeParameter.DefaultValue = -1E+32;
            gridCellSizeParameter.HelpDescription = "(none)";
            gridCellSizeParameter.Name = "GRIDCELLSIZE";
            searchRadiusParameter.BuddyControl = this.tbSearchRadius;
            searchRadiusParameter.DefaultValue = -1E+32;
            searchRadiusParameter.HelpDescription = "(none)";
            searchRadiusParameter.Name = "SEARCHRADIUS";
            maxPositivePeakValueParameter.BuddyControl = this.tbMinPositivePeakValue;
            maxPositivePeakValueParameter.DefaultValue = -1E+32;
            maxPositivePeakValueParameter.HelpDescription = "(none)";
            maxPositivePeakValueParameter.Name = "MINPOSITIVEPEAKVALUE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        legendXParameter,
        legendYParameter,
        gridCellSizeParameter,
        searchRadiusParameter,
        maxPositivePeakValueParameter};
            MAPFILEParameter.BuddyControl = this.tbMap;
            MAPFILEParameter.DefaultValue = "";
            MAPFILEParameter.HelpDescription = "(none)";
            MAPFILEParameter.Name = "MAPFILE";
            NEWGROUPNAMEParameter.BuddyControl = this.cmbNewGroupName;
            NEWGROUPNAMEParameter.DefaultValue = "";
            NEWGROUPNAMEParameter.HelpDescription = "(none)";
            NEWGROUPNAMEParameter.Name = "NEWGROUPNAME";
            TARGETDBParameter.BuddyControl = this.tbTargetDB;
            TARGETDBParameter.DefaultValue = "";
            TARGETDBParameter.HelpDescription = "(none)";
            TARGETDBParameter.Name = "TARGETDB";
            GRIDFILEParameter.BuddyControl = this.tbGrid;
            GRIDFILEParameter.DefaultValue = "";
            GRIDFILEParameter.HelpDescription = "(none)";
            GRIDFILEParameter.Name = "GRIDFILE";
            CHANNELParameter.BuddyControl = this.cmbChannel;
            CHANNELParameter.DefaultValue = "";
            CHANNELParameter.HelpDescription = "(none)";
            CHANNELParameter.Name = "CHANNEL";
            SURVEYDBParameter.BuddyControl = this.tbSurveyDB;
            SURVEYDBParameter.DefaultValue = "";
            SURVEYDBParameter.HelpDescription = "(none)";
            SURVEYDBParameter.Name = "SURVEYDB";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        MAPFILEParameter,
        NEWGROUPNAMEParameter,
        TARGETDBParameter,
        GRIDFILEParameter,
        CHANNELParameter,
        SURVEYDBParameter};
            // 
            // ucepeakdipoles
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(407, 550);
            this.Controls.Add(this.grpParameters);
            this.Controls.Add(this.grpInput);
            this.Controls.Add(this.grpOutput);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panelControl1);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEPEAKDIPOLES_RUN";
            this.Name = "ucepeakdipoles";
            this.Text = "Find Peak Dipoles";
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            this.grpInput.ResumeLayout(false);
            this.grpInput.PerformLayout();
            this.grpParameters.ResumeLayout(false);
            this.grpParameters.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Sets up the form from saved settings before it is shown or refreshed. The grid and map
        /// radio buttons follow the NEWGRID and NEWMAP settings: only the text "1" selects the new
        /// option, and anything else, including an unset value, selects the existing grid or map.
        /// Legend settings that still hold the dummy value are seeded with a default corner
        /// computed from UceDefs, so the bound legend boxes start with a usable position.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            string tempStr = "";
            double tempValue = -1E32;
            CSYS.GtString("UCEPEAKDIPOLES", "NEWGRID", ref tempStr);

            if (tempStr.Equals("1"))
                rbCreateNewGrid.Checked = true;
            else
                rbUseExistingGrid.Checked = true;

            CSYS.GtString("UCEPEAKDIPOLES", "NEWMAP", ref tempStr);

            if (tempStr.Equals("1"))
                rbNewMap.Checked = true;
            else
                rbExistingMap.Checked = true;


            if (-1E32 == (tempValue = CSYS.rGetReal("UCEPEAKDIPOLES", "LEGENDX")))
                CSYS.SetReal("UCEPEAKDIPOLES", "LEGENDX", UceDefs.LEGEND_X0 + 2.0);

            if (-1E32 == (tempValue = CSYS.rGetReal("UCEPEAKDIPOLES", "LEGENDY")))
                CSYS.SetReal("UCEPEAKDIPOLES", "LEGENDY", UceDefs.LEGEND_Y1 - UceDefs.LEGEND_TOP_MARGIN + 5);

            // Cached now so FillGroupsComboBox can resolve relative target names typed later.
            TargetDirectory = GetTargetDirectory();
        }

        /// <summary>
        /// Runs the base validation first and adds one check only if that passes: a rooted target
        /// database path must point into an existing directory. A relative or bare name passes
        /// without this check. A failure returns false rather than throwing, and the target box is
        /// marked only when the caller asks for the error provider.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValidate = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bValidate = false;

            if (bValidate)
            {
                tbTargetDB.GetText(ref sTargetDB);
                if (Path.IsPathRooted(sTargetDB))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(sTargetDB)))
                    {
                        bValidate = false;
                        string error = "Target database directory doesn't exist.";
                        if (bUseErrorProvider)
                            ControlErrorProvider.SetError(tbTargetDB, error);
                    }
                }
            }

            return bValidate;
        }

        /// <summary>
        /// Saves the two radio-button choices that the ini component does not track, as "1" or "0"
        /// flags that InitializeForm reads back. btnOK_Click calls it only after validation
        /// succeeds, so a rejected dialog leaves the saved flags unchanged.
        /// </summary>
        public void SetExtraToINI()
        {
            if (rbCreateNewGrid.Checked)
                CSYS.SetString("UCEPEAKDIPOLES", "NEWGRID", "1");
            else
                CSYS.SetString("UCEPEAKDIPOLES", "NEWGRID", "0");

            if (rbNewMap.Checked)
                CSYS.SetInt("UCEPEAKDIPOLES", "NEWMAP", 1);
            else
                CSYS.SetInt("UCEPEAKDIPOLES", "NEWMAP", 0);
        }

        /// <summary>
        /// Entry point called by the host. Interactive runs show the dialog. Otherwise
        /// ini.RefreshControls loads the saved settings into the controls, so the rest of the code
        /// reads them the same way in both modes. An ApplicationException with an empty message
        /// counts as a cancel, and any other failure aborts with its message. Execute runs only
        /// while the result is still OK, which is the starting value on the non-interactive path.
        /// </summary>
        [GeoEngine.Core.GXNet.CGXAttribute("")]
        public void Run()
        {

            DialogResult dialogResult = System.Windows.Forms.DialogResult.OK;

            //
            // Get dialog options
            //
            try
            {
                InitializeForm();

                if (1 == CSYS.iInteractive())
                {
                    dialogResult = ShowDialog();
                }
                else
                {
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException eX)
            {
                if (eX.Message.Length > 0)
                {
                    CSYS.Abort(eX.Message);
                }
                else
                {
                    dialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception eX)
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + eX.Message + ")");
            }

            //
            // Now do the work...
            //
            if (DialogResult.OK == dialogResult)
            {
                try
                {
                    // A failure inside Execute aborts with its message; an exception with an empty
                    // message ends the run without one.
                    Execute();
                }
                catch (Exception eX)
                {
                    if (eX.Message.Length > 0)
                        CSYS.Abort(eX.Message);
                }
            }
        }

        /// <summary>
        /// Keeps the dialog open by setting the form's DialogResult to None when validation fails
        /// or saving throws; otherwise the button's own OK result would close the form. On success
        /// it saves the ini-bound controls first and then the two radio flags.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                ini.SyncDiskToMatchCurrentControls();
                SetExtraToINI();
            }
            catch (Exception eX)
            {
                if (eX.Message.Length > 0)
                {
                    MessageBox.Show(eX.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Main function
        /// </summary>
        private void Execute()
        {
            //////////////////////////////////////////////////////////////////
            //001 - Initialize Parameters
            //
            CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);
            // GetParameters must come first. It fills the path fields, creates the target database
            // and the group line when they are missing, sets bGroupExists, and computes dRadius
            // and dGridCellSize, all of which later steps read.
            GetParameters();

            // Both databases are closed in the editor before anything opens them directly through
            // CDB.Open.
            if (1 == CEDB.iLoaded(sSurveyDB))
                CEDB.UnLoad(sSurveyDB);

            if (1 == CEDB.iLoaded(sTargetDB))
                CEDB.UnLoad(sTargetDB);



            //////////////////////////////////////////////////////////////////
            //002 -  Create Survey DB grid
            //
            CSYS.SetInteractive(0);

            // rangrid is driven through its settings: the channel, the output grid and the cell
            // size are set before the run and blanked afterwards. The survey database is loaded in
            // the editor only around the run.
            if (rbCreateNewGrid.Checked)
            {
                hESDB = CEDB.Load(sSurveyDB);
                CSYS.SetString("RANGRID", "CHAN", cmbChannel.strGetName());
                CSYS.SetString("RANGRID", "GRID", sGridFile);
                CSYS.SetReal("RANGRID", "CS", dGridCellSize);

                if (CSYS.iRunGX("rangrid") < 0)
                    CSYS.Abort("Failed to create a grid using rangrid.gx.");

                CSYS.SetString("RANGRID", "CHAN", "");
                CSYS.SetString("RANGRID", "GRID", "");
                CSYS.SetString("RANGRID", "CS", "");
                CEDB.UnLoad(sSurveyDB);

            }



            //////////////////////////////////////////////////////////////////
            //003 -  Get grid info to use on steps 004, 005 and 006
            //
            int iCol0 = 0, iCol1 = 0, iCol2 = 0, iRow0 = 0, iLen = 0;
            double rGridSizeX = 0, rGridSizeY = 0, rMinXCell = 0, rMinYCell = 0, rAttxArray = 0;
            int iAttbArray = 0, iOption = 0;
            double rMin = 0, rMax = 0, rMean = 0, rSum = 0;

            // Reads the grid's shape. iCol1 and iCol2 serve as the column and row counts below,
            // rGridSizeX/Y are the cell sizes and rMinXCell/rMinYCell the origin; the last three
            // outputs all land in rAttxArray and go unused. GridStatExt with option 0 then
            // supplies rMin, rMax, rMean and rSum, and step 007 uses rSum as the standard
            // deviation.
            CIMU.GridStat(sGridFile, ref iCol0, ref iCol1, ref iCol2, ref rGridSizeX, ref rGridSizeY, ref iAttbArray, ref rMinXCell, ref rMinYCell, ref rAttxArray, ref rAttxArray, ref rAttxArray);
            CIMU.GridStatExt(sGridFile, iOption, ref iLen, ref iRow0, ref rMin, ref rMax, ref rMean, ref rSum);

            // These are the last grid node, not an outer cell edge: an origin of 1000 with 101
            // columns of 5 gives 1000 + 100 × 5 = 1500.
            double rMaxX = rMinXCell + (iCol1 - 1) * rGridSizeX;
            double rMaxY = rMinYCell + (iCol2 - 1) * rGridSizeY;


            //////////////////////////////////////////////////////////////////
            //004 - Load/Create Target DB
            //
            this.VVExistingX = CVV.Create(1, 0);
            this.VVExistingY = CVV.Create(1, 0);
            this.VVMask = CVV.Create(0, 0);       

            // For an existing group, the current X/Y locations and mask values are captured before
            // anything overwrites them. The X/Y data are also copied into new _X and _Y channels,
            // so the earlier locations stay in the database after step 009 rewrites X and Y.
            if (bGroupExists)
            {
                hTDB = CDB.Open(sTargetDB, "SUPER", "");

                int iSymbX = hTDB.GetXYZChanSymb(0);
                int iSymbY = hTDB.GetXYZChanSymb(1);

                // Mask-class channels are scanned in list order, and the first whose name contains
                // "mask" in any letter case is kept. If none matches, the field holds the last
                // listed name, or keeps Target_Mask when the list is empty. A -1 from FindChan
                // then means no mask channel is used.
                this.lstMask = CLST.Create(128);
                hTDB.ClassChanLST(lstMask, "MASK");
                int size = this.lstMask.iSize();
                for (int i = 0; i < size; i++)
                {
                    this.lstMask.GtItem(0, i, ref this.sTargetMaskChanName);

                    int nMask = this.sTargetMaskChanName.IndexOf("mask", StringComparison.OrdinalIgnoreCase);
                    if (nMask != -1)
                        break;
                }

                int iSymbMask = hTDB.FindChan(this.sTargetMaskChanName);
                
                this.lstMask.Dispose();

                int iSymb = hTDB.FindSymb(this.cmbNewGroupName.strGetName(), 1);

                hTDB.LockSymb(iSymbX, 1);
                hTDB.LockSymb(iSymbY, 1);
                hTDB.LockSymb(iSymb, 0);
                hTDB.GetChanVV(iSymb, iSymbX, VVExistingX);
                hTDB.GetChanVV(iSymb, iSymbY, VVExistingY);

                if (iSymbMask != -1)
                {
                    bMaskExists = true;

                    hTDB.LockSymb(iSymbMask, 1);
                    hTDB.GetChanVV(iSymb, iSymbMask, VVMask);
                    hTDB.UnLockSymb(iSymbMask);
                }

                hTDB.CreateSymb("_X", 2, 0, 5);
                hTDB.CreateSymb("_Y", 2, 0, 5);
                int iSymbXTemp = hTDB.FindChan("_X");
                int iSymbYTemp = hTDB.FindChan("_Y");

                hTDB.LockSymb(iSymbXTemp, 1);
                hTDB.LockSymb(iSymbYTemp, 1);
                hTDB.CopyData(iSymb, iSymbX, iSymbXTemp);
                hTDB.CopyData(iSymb, iSymbY, iSymbYTemp);

                hTDB.UnLockSymb(iSymbXTemp);
                hTDB.UnLockSymb(iSymbYTemp);
                hTDB.UnLockSymb(iSymbX);
                hTDB.UnLockSymb(iSymbY);
                hTDB.UnLockSymb(iSymb);

                hTDB.Dispose();
            }

            // The database is reopened with X and Y set as the current X/Y channels. Step 006
            // reads the peak coordinates from whichever channels are current, so it takes them
            // from X and Y.
            hTDB = CDB.Open(sTargetDB, "SUPER", "");
            
            hTDB.SetXYZChan(0, sXInflectionChanName);
            hTDB.SetXYZChan(1, sYInflectionChanName);
            hTDB.Dispose();

            //////////////////////////////////////////////////////////////////
            //005 -  Run the gridpeak GX to find both positive and negative peaks
            //
            
            hTDB = CDB.Open(sTargetDB, "SUPER", "");

            // An existing Grid_value channel is renamed out of the way, after any leftover channel
            // with the temporary name is deleted. The Grid_value channel present after gridpeak
            // therefore holds only this run's values; step 006 deletes it and restores the old
            // name.
            int iSymbZGOld = hTDB.FindChan(sZChanNameFromGridPeakGX);
            int iSymbZGOldTemp = iSymbZGOld;
            if (-1 != iSymbZGOld)
            {
                bGridValueExists = true;
                iSymbZGOldTemp = hTDB.FindChan(sZChanNameFromGridPeakGXTemp);

                if (-1 != iSymbZGOldTemp)
                {
                    hTDB.LockSymb(iSymbZGOldTemp, 1);
                    hTDB.DeleteSymb(iSymbZGOldTemp);
                }

                hTDB.LockSymb(iSymbZGOld, 1);
                hTDB.SetChanName(iSymbZGOld, sZChanNameFromGridPeakGXTemp);
                hTDB.UnLockSymb(iSymbZGOld);
            }

            hTDB.Dispose();

            // The target database is loaded in the editor only for the gridpeak run and unloaded
            // right after, before step 006 opens it directly again.
            hETDB = CEDB.Load(sTargetDB);
            CSYS.SetString("GRIDPEAK", "GRID", sGridFile);
            CSYS.SetInt("GRIDPEAK", "PASS", 2);
            CSYS.SetInt("GRIDPEAK", "BLAKELY", 4);
            // The cutoff is left as dummy here; filtering by value happens in step 007 against the
            // grid itself.
            CSYS.SetReal("GRIDPEAK", "CUTOFF", -1E32);
            CSYS.SetString("GRIDPEAK", "LINE", sTempGroup);//must be different from "L0" because we have to clean up "L0" at the end
            
            if (CSYS.iRunGX("gridpeak") < 0)
                CSYS.Abort("Failed to find peaks using gridpeak.gx.");

            
            CEDB.UnLoad(sTargetDB);


            
            //////////////////////////////////////////////////////////////////
            //006 - Get rid of dummies
            //
            VVPositivePeakX = CVV.Create(1, 4096);
            VVPositivePeakY = CVV.Create(1, 4096);
            VVPositivePeakZ = CVV.Create(1, 4096);

            // This handle stays open through step 009, and every later database change in Execute
            // goes through it until it is disposed after the write-out.
            hTDB = CDB.Open(sTargetDB, "SUPER", "");
            int iSymbXChan = hTDB.GetXYZChanSymb(0);
            int iSymbYChan = hTDB.GetXYZChanSymb(1);

            iSymbZGOld = hTDB.FindChan(sZChanNameFromGridPeakGX);

            int iSymbLine = hTDB.FindSymb(sTempGroup, 1);     //find the newly created line
            hTDB.LockSymb(iSymbXChan, 0);
            hTDB.LockSymb(iSymbYChan, 0);
            hTDB.LockSymb(iSymbZGOld, 1);
            hTDB.LockSymb(iSymbLine, 1);

            //reads temporary X, Y 
            hTDB.GetChanVV(iSymbLine, iSymbXChan, VVPositivePeakX);
            hTDB.GetChanVV(iSymbLine, iSymbYChan, VVPositivePeakY);
            hTDB.GetChanVV(iSymbLine, iSymbZGOld, VVPositivePeakZ);

            // Once the peaks are read, the Grid_value channel from this run and, further down, the
            // temporary line are deleted; from then on the positive peaks exist only in the
            // vectors.
            hTDB.DeleteSymb(iSymbZGOld);

            // The parked channel gets its Grid_value name back now that the new channel of that
            // name is gone.
            if (bGridValueExists)
            {
                iSymbZGOld = hTDB.FindChan(sZChanNameFromGridPeakGXTemp);
                hTDB.LockSymb(iSymbZGOld, 1);
                hTDB.SetChanName(iSymbZGOld, sZChanNameFromGridPeakGX);
                hTDB.UnLockSymb(iSymbZGOld);
            }

            hTDB.UnLockSymb(iSymbXChan);
            hTDB.UnLockSymb(iSymbYChan);
            hTDB.DeleteSymb(iSymbLine);


            //////////////////////////////////////////////////////////////////
            //007 - Apply mask grid & read positive peak value by using rGetZ
            //
            double cutOff = rMean + 0.5 * rSum;

            if (-1E32 != tbMinPositivePeakValue.dGetValue())
                cutOff = tbMinPositivePeakValue.dGetValue();

            // Each peak is sampled again from the grid. A peak below the cutoff becomes dummy in
            // all three vectors for RemoveDummy3; otherwise its Z becomes the grid value at that
            // point. With a cutoff of 60, a peak where the grid reads 55 is marked dummy and one
            // reading 72 keeps Z = 72.
            hIMG = CIMG.CreateFile(-32767, sGridFile, 0);

            iLen = VVPositivePeakX.iLength();
            for (int i = 0; i < iLen; i++)
            {
                double rX = this.VVPositivePeakX.rGetReal(i);
                double rY = this.VVPositivePeakY.rGetReal(i);

                double rZ = hIMG.rGetZ(rX, rY);

                if (rZ < cutOff)
                {
                    VVPositivePeakX.SetReal(i, -1E32);
                    VVPositivePeakY.SetReal(i, -1E32);
                    VVPositivePeakZ.SetReal(i, -1E32);
                }
                else
                {
                    VVPositivePeakZ.SetReal(i, rZ);
                }
            }
            hIMG.Dispose();

            Ixritra.Desktop.GXNet.CVVU.RemoveDummy3(VVPositivePeakX, this.VVPositivePeakY, this.VVPositivePeakZ);

            //////////////////////////////////////////////////////////////////
            //008 - Create some channels in target database GDB
            //
            hTDB.CreateSymb(sZPositivePeakChanName, 2, 0, 5);
            hTDB.CreateSymb(sXPositivePeakChanName, 2, 0, 5);
            hTDB.CreateSymb(sYPositivePeakChanName, 2, 0, 5);

            hTDB.CreateSymb(sZNegativePeakChanName, 2, 0, 5);
            hTDB.CreateSymb(sXNegativePeakChanName, 2, 0, 5);
            hTDB.CreateSymb(sYNegativePeakChanName, 2, 0, 5);

            hTDB.CreateSymb(sXInflectionChanName, 2, 0, 5);
            hTDB.CreateSymb(sYInflectionChanName, 2, 0, 5);

            hTDB.SetXYZChan(0, sXInflectionChanName);
            hTDB.SetXYZChan(1, sYInflectionChanName);

            this.VVNegativePeakX = CVV.Create(1, 4096);
            this.VVNegativePeakY = CVV.Create(1, 4096);
            this.VVNegativePeakZ = CVV.Create(1, 4096);
            VVInflectionX = CVV.Create(1, 4096);
            VVInflectionY = CVV.Create(1, 4096);

            // Negative-peak and crossover vectors are sized to the surviving positive peaks,
            // because FindNegativePoles writes row i of each for positive peak i.
            this.VVNegativePeakX.SetLen(VVPositivePeakX.iLength());
            this.VVNegativePeakY.SetLen(VVPositivePeakX.iLength());
            this.VVNegativePeakZ.SetLen(VVPositivePeakX.iLength());
            this.VVInflectionX.SetLen(VVPositivePeakX.iLength());
            this.VVInflectionY.SetLen(VVPositivePeakX.iLength());

            // The grid's minimum and maximum Z bound the windowed grids. The X cell size is passed
            // on as the step basis for CalcInflection.
            FindNegativePoles(rMinXCell, rMaxX, rMinYCell, rMaxY, rMin, rMax, rGridSizeX);
            
            // With an existing group, the pairs are reordered to one row per existing target
            // before snapping and writing.
            if (bGroupExists)
            {
                FindClosestPoles(rMinXCell, rMaxX, rMinYCell, rMaxY, rGridSizeX);
            }

            // Snapping needs survey coordinates, which are read only when a survey database was
            // given, that is with the new-grid option. The current X and Y of all selected lines
            // are joined into two long vectors. The database's selection is saved before the
            // Select call and restored afterwards.
            if (bUseClosestPointsOnLinePath && rbCreateNewGrid.Checked)
            {
                VVAllSurveyPointsX = CVV.Create(1, 0);
                VVAllSurveyPointsY = CVV.Create(1, 0);

                hSDB = CDB.Open(sSurveyDB, "SUPER", "");
                int iTempMask = hSDB.GetSelect();
                hSDB.Select("", 0);

                int iSurveyDBLine = hSDB.FirstSelLine();
                this.VVTempSurveyPoints = CVV.Create(1, 0);

                while (1 == hSDB.iIsLineValid(iSurveyDBLine))
                {
                    int iSymb = hSDB.GetXYZChanSymb(0);
                    hSDB.LockSymb(iSymb, 0);
                    hSDB.GetChanVV(iSurveyDBLine, iSymb, VVTempSurveyPoints);
                    hSDB.UnLockSymb(iSymb);
                    VVAllSurveyPointsX.Append(VVTempSurveyPoints);

                    iSymb = hSDB.GetXYZChanSymb(1);
                    hSDB.LockSymb(iSymb, 0);
                    hSDB.GetChanVV(iSurveyDBLine, iSymb, VVTempSurveyPoints);
                    hSDB.UnLockSymb(iSymb);
                    VVAllSurveyPointsY.Append(VVTempSurveyPoints);

                    iSurveyDBLine = hSDB.NextSelLine(iSurveyDBLine);
                }
                this.VVTempSurveyPoints.Dispose();
                hSDB.SetSelect(iTempMask);
                hSDB.Dispose();

                // For each row whose positive X is valid, both peaks move to the nearest survey
                // point; an index of -1 leaves a peak where it is. Crossover points are not moved,
                // so after snapping they need not lie on the segment between the two peaks.
                iLen = VVPositivePeakX.iLength();
                for (int i = 0; i < iLen; i++)
                {
                    if (-1E32 != VVPositivePeakX.rGetReal(i))
                    {
                        //snap the peaks to the closest survey points
                        int index;

                        index = Ixritra.Desktop.GXNet.CVVU.iCloseXY(VVAllSurveyPointsX, VVAllSurveyPointsY, VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i));
                        if (-1 != index)
                        {
                            VVPositivePeakX.SetReal(i, VVAllSurveyPointsX.rGetReal(index));
                            VVPositivePeakY.SetReal(i, VVAllSurveyPointsY.rGetReal(index));
                        }

                        index = Ixritra.Desktop.GXNet.CVVU.iCloseXY(VVAllSurveyPointsX, VVAllSurveyPointsY, VVNegativePeakX.rGetReal(i), VVNegativePeakY.rGetReal(i));
                        if (-1 != index)
                        {
                            VVNegativePeakX.SetReal(i, VVAllSurveyPointsX.rGetReal(index));
                            VVNegativePeakY.SetReal(i, VVAllSurveyPointsY.rGetReal(index));
                        }
                    }
                }

                this.VVAllSurveyPointsX.Dispose();
                this.VVAllSurveyPointsY.Dispose();
            }
            

            //////////////////////////////////////////////////////////////////
            //009 - Write data to GDB channels
            //
            iSymbLine = hTDB.FindSymb(cmbNewGroupName.strGetName(), 1);
            hTDB.LockSymb(iSymbLine, 0);

            int iPrecision = 2;

            int iChan = hTDB.FindChan(sZPositivePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, VVPositivePeakZ);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sZPositivePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            iChan = hTDB.FindChan(sXPositivePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, VVPositivePeakX);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sXPositivePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            iChan = hTDB.FindChan(sYPositivePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVPositivePeakY);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sYPositivePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);


            iChan = hTDB.FindChan(sZNegativePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVNegativePeakZ);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sZNegativePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            iChan = hTDB.FindChan(sXNegativePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVNegativePeakX);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sXNegativePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            iChan = hTDB.FindChan(sYNegativePeakChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVNegativePeakY);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sYNegativePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            // An existing group keeps one row per original target. Crossover vectors shorter than
            // the target list are padded, and the extra rows take the targets' own coordinates:
            // with 10 targets and 8 crossover rows, rows 8 and 9 get the existing X/Y.
            if (bGroupExists)
            {
                int initialTargetIDSize = VVExistingX.iLength();
                int initialInflectionSize = VVInflectionX.iLength();
                this.VVInflectionX.SetLen(initialTargetIDSize);
                this.VVInflectionY.SetLen(initialTargetIDSize);

                this.VVInflectionX.Copy2(initialInflectionSize, this.VVExistingX, initialInflectionSize, initialTargetIDSize - initialInflectionSize);
                this.VVInflectionY.Copy2(initialInflectionSize, this.VVExistingY, initialInflectionSize, initialTargetIDSize - initialInflectionSize);
            }
            else
            {
                // A new group gets sequential text IDs "1", "2" and so on, one per crossover row.
                // An existing group's Target_ID channel is left untouched.
                this.VVTargetID = CVV.Create(-10, VVInflectionX.iLength());
                for (int i = 0; i < this.VVTargetID.iLength(); i++)
                    this.VVTargetID.SetString(i, Convert.ToString(i + 1));

                hTDB.CreateSymb(sTargetIDChanName, 2, 0, -64);
                iChan = hTDB.FindChan(sTargetIDChanName);
                hTDB.LockSymb(iChan, 1);
                hTDB.PutChanVV(iSymbLine, iChan, this.VVTargetID);
                hTDB.SetChanWidth(iChan, sTargetIDChanName.Length + 4);
                hTDB.UnLockSymb(iChan);
                this.VVTargetID.Dispose();
            }


            // The X and Y widths reuse the lengths of the positive-peak names, so both channels
            // are 19 wide.
            iChan = hTDB.FindChan(sXInflectionChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVInflectionX);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sXPositivePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            iChan = hTDB.FindChan(sYInflectionChanName);
            hTDB.LockSymb(iChan, 1);
            hTDB.PutChanVV(iSymbLine, iChan, this.VVInflectionY);
            hTDB.SetChanDecimal(iChan, iPrecision);
            hTDB.SetChanWidth(iChan, sYPositivePeakChanName.Length + 4);
            hTDB.UnLockSymb(iChan);

            // When there is no mask channel, an all-ones mask with the same row count is created
            // and given the MASK class. That class is what step 004 scans for, so a later run on
            // this group finds the mask.
            if (!bMaskExists)
            {
                this.VVMask.SetLen(this.VVInflectionX.iLength());
                this.VVMask.FillInt(1);

                hTDB.CreateSymb(sTargetMaskChanName, 2, 0, 3);
                iChan = hTDB.FindChan(sTargetMaskChanName);
                hTDB.LockSymb(iChan, 1);
                hTDB.PutChanVV(iSymbLine, iChan, this.VVMask);
                hTDB.SetChanWidth(iChan, sTargetMaskChanName.Length + 4);
                hTDB.SetChanClass(iChan, "MASK");
                hTDB.UnLockSymb(iChan);
            }

            // An empty line named L0 is deleted before the handle closes; a line L0 that holds
            // data is kept.
            int sLine = hTDB.FindSymb("L0", 1);
            if (-1 != sLine && 1 == hTDB.iIsLineEmpty(sLine))
            {
                hTDB.LockSymb(sLine, 1);
                hTDB.DeleteSymb(sLine);
            }

            hTDB.UnLockSymb(iSymbLine);
            hTDB.Dispose();

            // The database is reloaded in the editor, jumping to the output line only when
            // interactive, and only the output channels are displayed. Grid_value is displayed
            // only when it existed before this run.
            hETDB = CEDB.Load(sTargetDB);
            if (1 == CSYS.iInteractive())
            {
                hETDB.GotoLine(iSymbLine);
            }

            hETDB.UnLoadAllChans();
            hETDB.LoadChan(sXInflectionChanName);
            hETDB.LoadChan(sYInflectionChanName);
            hETDB.LoadChan(sXPositivePeakChanName);
            hETDB.LoadChan(sYPositivePeakChanName);
            hETDB.LoadChan(sZPositivePeakChanName);
            hETDB.LoadChan(sXNegativePeakChanName);
            hETDB.LoadChan(sYNegativePeakChanName);
            hETDB.LoadChan(sZNegativePeakChanName);
            hETDB.LoadChan(sTargetIDChanName);
            hETDB.LoadChan(sTargetMaskChanName);

            if (bGridValueExists)
                hETDB.LoadChan(sZChanNameFromGridPeakGX);



            //////////////////////////////////////////////////////////////////
            //010 - Display Peaks on a MAP
            //           
            // Only the paired rows are drawn (an existing group keeps its unpaired targets).
            this.RemoveDummy();
            // Drawing is skipped when no map path was given.
            if (sMap.Length > 0)
                DisplayAllPeaks(VVInflectionX, VVInflectionY, VVPositivePeakX, VVPositivePeakY, VVNegativePeakX, VVNegativePeakY);

            this.VVPositivePeakX.Dispose();
            this.VVPositivePeakY.Dispose();
            this.VVPositivePeakZ.Dispose();

            this.VVNegativePeakX.Dispose();
            this.VVNegativePeakY.Dispose();
            this.VVNegativePeakZ.Dispose();

            this.VVInflectionX.Dispose();
            this.VVInflectionY.Dispose();

            this.VVExistingX.Dispose();
            this.VVExistingY.Dispose();
            this.VVMask.Dispose();
            



            //Report and quit...
            CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);
            AddToReport();


            // Hands the run's outputs to the UCEMOVEDIPOLES settings group: the database, the
            // group, the map, the map group name that DisplayAllPeaks draws into, and the grid.
            CSYS.SetString("UCEMOVEDIPOLES", "GDB", this.sTargetDB);
            CSYS.SetString("UCEMOVEDIPOLES", "GDBGROUP", this.cmbNewGroupName.strGetName());
            CSYS.SetString("UCEMOVEDIPOLES", "MAP", this.sMap);
            CSYS.SetString("UCEMOVEDIPOLES", "DIPOLEGROUP", "PeakPairs");
            CSYS.SetString("UCEMOVEDIPOLES", "GRID", this.sGridFile);

            // The survey database is loaded back in the editor only when it was used, and the
            // target database is loaded last.
            if (rbCreateNewGrid.Checked)
            {
                hETDB = CEDB.Load(sSurveyDB);
            }
            hETDB = CEDB.Load(this.sTargetDB);
        }

        /// <summary>
        /// A new survey database refills the channel list. While the cutoff box still holds the
        /// dummy value, it also suggests a cutoff from the selected data. Errors are shown as
        /// messages so they do not escape the event.
        /// </summary>
        private void tbSurveyDB_TextChanged(object sender, EventArgs e)
        {
            try
            {
                FillChannelsComboBox();

                if (-1E32 == tbMinPositivePeakValue.dGetValue())
                    DisplayDefaultCutOffValue();

            }// try close
            catch (Exception eX)
            {
                CSYS.DisplayMessage("UCEPEAKDIPOLES", eX.Message);
            }
        }

        /// <summary>
        /// Refreshes the group list for the new target path; errors are shown as messages.
        /// </summary>
        private void tbTargetDB_TextChanged(object sender, EventArgs e)
        {
            try
            {
                FillGroupsComboBox();
            }
            catch (Exception eX)
            {
                CSYS.DisplayMessage("UCEPEAKDIPOLES", eX.Message);
            }
        }

        /// <summary>
        /// A different channel refreshes the suggested cutoff while the box is still dummy, and may
        /// fill in a default grid name.
        /// </summary>
        private void cmbChannel_TextChanged(object sender, EventArgs e)
        {
            if (-1E32 == tbMinPositivePeakValue.dGetValue())
                DisplayDefaultCutOffValue();

            FillGridName();
        }

        /// <summary>
        /// With an existing grid chosen, a new grid path suggests a cutoff from that grid's
        /// statistics.
        /// </summary>
        private void tbGrid_TextChanged(object sender, EventArgs e)
        {
            if (rbUseExistingGrid.Checked && -1E32 == tbMinPositivePeakValue.dGetValue())
                DisplayDefaultCutOffValue();
        }

        /// <summary>
        /// Switches the input group between the two grid modes after refreshing the cutoff
        /// suggestion for the selected mode. A new grid makes the survey database and channel
        /// required and enabled and turns the grid box into a save target that need not exist. An
        /// existing grid disables those inputs and requires the grid file to exist.
        /// </summary>
        private void GridOption_CheckedChanged(object sender, EventArgs e)
        {
            if (-1E32 == tbMinPositivePeakValue.dGetValue())
                DisplayDefaultCutOffValue();

            bool enabled = rbCreateNewGrid.Checked;

            this.tbSurveyDB.Required = enabled;
            this.tbSurveyDB.Enabled = enabled;
            this.cmbChannel.Required = enabled;
            this.cmbChannel.Enabled = enabled;
            this.tbGridCellSize.Enabled = enabled;

            this.tbGrid.FileMustExist = enabled ? FileMustExistEnum.None : FileMustExistEnum.File;
            this.tbGrid.FileOpenSave = enabled ? FileOpenSaveEnum.Save : FileOpenSaveEnum.Open;

            if (enabled)
                FillGridName();
        }

        /// <summary>
        /// Shows the legend position controls only for an existing map and resizes the form and the
        /// Output group by 100 pixels to match: 582 and 229 with the controls, 482 and 129 without.
        /// An existing map must be on disk, while a new map is a save target.
        /// </summary>
        private void rbMap_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = rbExistingMap.Checked;
            int diff = 100;

            lblLegendLocation.Visible = enabled;
            this.lblLegendX.Visible = enabled;
            this.tbLegendX.Visible = enabled;
            this.lblLegendY.Visible = enabled;
            this.tbLegendY.Visible = enabled;
            this.btnLocate.Visible = enabled;

            this.Height = enabled ? DIALOG_HEIGHT : DIALOG_HEIGHT - diff;
            this.grpOutput.Height = enabled ? GROUP_HEIGHT : GROUP_HEIGHT - diff;

            this.tbMap.FileMustExist = enabled ? FileMustExistEnum.File : FileMustExistEnum.None;
            this.tbMap.FileOpenSave = enabled ? FileOpenSaveEnum.Open : FileOpenSaveEnum.Save;
        }

        /// <summary>
        /// Lets the user pick the legend's top-left corner on the existing map. The dialog is
        /// hidden while the map window is maximised and shown again afterwards. A return of 0 from
        /// iGetPoint counts as a pick: the point is rounded to 2 decimals, so 512.347 becomes
        /// 512.35, and put into the X/Y boxes. A missing map file is flagged on the map box
        /// instead.
        /// </summary>
        private void btnLocate_Click(object sender, System.EventArgs e)
        {
            try
            {
                ControlErrorProvider.Clear();//Clear previous errors

                sMap = this.tbMap.strFilePath();
                CSTR.IFileExt(sMap, "map", ref sMap, 1);//EXT_REPLACES

                if (CSYS.iFileExist(sMap) == 1)
                {
                    this.Visible = false; //make the dialog invisible.
                    hEMAP = CEMAP.Load(sMap);
                    hEMAP.iSetCurrentView("*base");
                    hEMAP.SetWindowState(2);//WIN_MAX

                    System.Windows.Forms.MessageBox.Show("Pick the top-left location of the legend, followed by right click [Done].", "UCEMOVEDIPOLES", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                    if (hEMAP.iGetPoint("", ref dLegendX, ref dLegendY) == 0)
                    {
                        bLocate = true;
                        this.tbLegendX.Enabled = true;
                        this.tbLegendY.Enabled = true;

                        dLegendX = Math.Round(dLegendX * 100.0) / 100.0;//round to 2 decimal places
                        dLegendY = Math.Round(dLegendY * 100.0) / 100.0;//round to 2 decimal places

                        tbLegendX.SetValue(dLegendX);
                        tbLegendY.SetValue(dLegendY);
                    }

                    hEMAP.SetWindowState(0);
                    this.Visible = true;
                }
                else
                {
                    string error = "Map file doesn't exist.";
                    ControlErrorProvider.SetError(tbMap, error);
                }
            }
            catch (Exception eX)
            {
                if (eX.Message.Length > 0)
                    System.Windows.Forms.MessageBox.Show(eX.Message, Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both the typed-path event and the browse event recompute the target directory before
        /// refilling groups, so a relative name resolves against the newest folder.
        /// </summary>
        private void tbTargetDB_FileTextChanged(object sender, EventArgs e)
        {
            this.TargetDirectory = GetTargetDirectory();
            FillGroupsComboBox();
        }

        private void tbTargetDB_Browsed(object sender, EventArgs e)
        {
            this.TargetDirectory = GetTargetDirectory();
            FillGroupsComboBox();
        }

        /// <summary>
        /// Reads and checks the inputs for Execute, aborting with a message on any problem. Order
        /// matters: the target database and group line must exist before Execute opens them, and
        /// the cell size must be known before the radius check at the end.
        /// </summary>
        private void GetParameters()
        {
            ///////////////////////////////////////////////////////////////
            //Survey database
            int iXYZ, iLine;

            // A new grid is built only from selected lines, so at least one line must be selected.
            if (rbCreateNewGrid.Checked)
            {
                sSurveyDB = tbSurveyDB.strFilePath();
                hSDB = CDB.Open(sSurveyDB, "SUPER", "");

                //Check if there are selected lines
                iLine = hSDB.FirstSelLine();
                if (1 != hSDB.iIsLineValid(iLine))
                    CSYS.Abort("There are no selected lines in the Survey database.");

                hSDB.Dispose();
            }



            ///////////////////////////////////////////////////////////////
            //Target database
            sTargetDB = tbTargetDB.strFilePath();
            // A missing target database is created with X and Y channels, which Execute later
            // makes the current X/Y.
            if (false == File.Exists(sTargetDB))
            {
                //if not exists then let's create it
                CDB.Create(sTargetDB, 200, 50, 270, 10, 100, "SUPER", "");
                hTDB = CDB.Open(sTargetDB, "SUPER", "");
                hTDB.CreateSymb("X", 2, 0, 5);
                hTDB.CreateSymb("Y", 2, 0, 5);
                hTDB.Dispose();
            }

            if (1 == CEDB.iLoaded(sTargetDB))
                CEDB.UnLoad(sTargetDB);//close ed before open db

            hTDB = CDB.Open(sTargetDB, "SUPER", "");

            // A group that exists while the database has no current X/Y channels cannot be matched
            // against. Its line is deleted and then recreated empty below. In interactive mode the
            // user can refuse, which exits; in non-interactive mode the line is deleted without
            // asking.
            if (1 == hTDB.iExistSymb(cmbNewGroupName.strGetName(), 1))//if group exists!!!
            {
                iXYZ = hTDB.GetXYZChanSymb(0);
                int iYYZ = hTDB.GetXYZChanSymb(1);

                if (-1 == iXYZ || -1 == iYYZ)
                {
                    if (1 == CSYS.iInteractive())//only when interactive
                    {
                        if (CSYS.iDisplayQuestion("UCEPEAKDIPOLES", String.Format("The group \"{0}\" does not contain X/Y channels to represent existing target locations. Overwrite the line and automatically find new targets?", this.cmbNewGroupName.strGetName())) == 0)
                            CSYS.Exit();
                    }

                    iLine = hTDB.FindSymb(cmbNewGroupName.strGetName(), 1);
                    hTDB.LockSymb(iLine, 1);
                    hTDB.DeleteSymb(iLine);
                }
                else
                {
                    bGroupExists = true;
                }
            }

            // bGroupExists stays false for a new or deleted line, which is created here.
            if (!bGroupExists)
                hTDB.CreateSymb(cmbNewGroupName.strGetName(), 1, 0, 200);

            hTDB.Dispose();



            ///////////////////////////////////////////////////////////////
            //Grid and grid cell size
            sGridFile = tbGrid.strFilePath();

            CSTR.IFileNamePart(sGridFile, ref sGridFile, 6);//Strip off the path
            string sEasyBaseName = "";
            CSTR.IFileNamePart(sGridFile, ref sEasyBaseName, 0);//(EXT_NAME);//Get only the name without extension
            // For a new grid, a base name containing any of \ / : * ? " < > | aborts the run. An
            // existing file with the grid's name is deleted so rangrid starts from nothing.
            if (this.rbCreateNewGrid.Checked)
            {
                string problematicCharacters = "\\/:*?\"<>|";
                foreach (char problematicCharacter in sEasyBaseName)
                {
                    foreach (char problematicChar in problematicCharacters)
                        if (problematicCharacter.Equals(problematicChar))
                            CSYS.Abort("The grid file name can not contain any of the following characters: " + problematicCharacters);
                }

                if (File.Exists(sGridFile))
                    File.Delete(sGridFile);
            }


            dRadius = tbSearchRadius.dGetValue();
            if (rbCreateNewGrid.Checked)
            {
                if (-1E32 != tbGridCellSize.dGetValue())
                    dGridCellSize = tbGridCellSize.dGetValue();
                else
                    dGridCellSize = this.dCalculateDefaultCellSize();
            }
            else
            {
                // For an existing grid, the larger of its two cell sizes is used.
                int iTemp = 0;
                double rGridCellSize = 0;
                double rSizeX = 0, rSizeY = 0, rMinXCell = 0;
                CIMU.GridStat(sGridFile, ref iTemp, ref iTemp, ref iTemp, ref rSizeX, ref rSizeY, ref iTemp, ref rMinXCell, ref rMinXCell, ref rMinXCell, ref rMinXCell, ref rMinXCell);

                rGridCellSize = Math.Max(rSizeX, rSizeY);
                this.dGridCellSize = rGridCellSize;
            }


            // The radius must span at least one cell and is then rounded up to a whole number of
            // cells: 25 with 10-unit cells gives ceil(2.5) × 10 = 30, while 5 with 10-unit cells
            // aborts.
            if ((dRadius / dGridCellSize) < 1)
                CSYS.Abort(String.Format("The maximum dipole separation ({0}) must be greater than the grid cell size ({1}) to provide enough points.", dRadius, dGridCellSize));
            else
                dRadius = Math.Ceiling(dRadius / dGridCellSize) * dGridCellSize;

            sMap = tbMap.strFilePath();
        }


        /// <summary>
        /// Lists the survey database's channels in the channel box. The saved CHANNEL setting
        /// becomes the default only when that channel is in the list. The database is closed in the
        /// editor before it is opened directly, and finally releases both handles even when a call
        /// throws.
        /// </summary>
        private void FillChannelsComboBox()
        {
            try
            {
                cmbChannel.Items.Clear();

                sSurveyDB = tbSurveyDB.strFilePath();
                if (System.IO.File.Exists(sSurveyDB))
                {
                    if (1 == CEDB.iLoaded(sSurveyDB))
                        CEDB.UnLoad(sSurveyDB);

                    hSDB = CDB.Open(sSurveyDB, "SUPER", "");

                    hLST = CLST.Create(4096);

                    hSDB.SymbLST(hLST, 2);// Load the lst

                    hLST.Sort(0, 0); // Sort the lst

                    string selectedChan = string.Empty;
                    
                    // Force a channel
                    CSYS.GtString(this.ini.GroupName, "CHANNEL", ref selectedChan);

                    if (!String.IsNullOrEmpty(selectedChan) && hLST.iFindItem(0, selectedChan) != -1)
                        cmbChannel.DefaultValue = selectedChan;

                    cmbChannel.Init(hLST, 0);
                }
            }
            finally
            {
                if (null != hLST)
                    hLST.Dispose();

                if (null != hSDB)
                    hSDB.Dispose();
            }
        }

        /// <summary>
        /// Lists the target database's groups (lines). A relative name is resolved against
        /// TargetDirectory, and a name without an extension gets .gdb, so "targets" opens
        /// targets.gdb in that folder; nothing is listed when the file does not exist. The saved
        /// group name becomes the default even when it is not in the list.
        /// </summary>
        private void FillGroupsComboBox()
        {
            try
            {
                cmbNewGroupName.Items.Clear();

                tbTargetDB.GetText(ref sTargetDB);

                if (!string.IsNullOrEmpty(this.TargetDirectory) && !string.IsNullOrEmpty(sTargetDB) && !Path.IsPathRooted(sTargetDB))
                    sTargetDB = Path.Combine(this.TargetDirectory, sTargetDB);

                if (!string.IsNullOrEmpty(sTargetDB) && string.IsNullOrEmpty(Path.GetExtension(sTargetDB)))
                    sTargetDB += ".gdb";

                if (File.Exists(sTargetDB))
                {
                    if (1 == CEDB.iLoaded(sTargetDB))
                        CEDB.UnLoad(sTargetDB);

                    hTDB = CDB.Open(sTargetDB, "SUPER", "");
                    hLST = CLST.Create(4096);

                    hTDB.SymbLST(hLST, 1);// Load the lst
                    hLST.Sort(0, 0); // Sort the lst

                    string selectedChan = string.Empty;

                    // Force a group
                    CSYS.GtString(this.ini.GroupName, "NEWGROUPNAME", ref selectedChan);

                    if (!String.IsNullOrEmpty(selectedChan))
                        cmbNewGroupName.DefaultValue = selectedChan;

                    cmbNewGroupName.Init(hLST, 0);
                }
            }
            finally
            {
                if (null != hLST)
                    hLST.Dispose();

                if (null != hTDB)
                    hTDB.Dispose();
            }
        }

        private void FillGridName()
        {
            string gridName = string.Empty;
            this.tbGrid.GetText(ref gridName);

            if (string.IsNullOrEmpty(gridName))
            {
                string surveyDB = string.Empty;
                this.tbSurveyDB.GetText(ref surveyDB);
                string channel = cmbChannel.strGetName();

                if (!string.IsNullOrEmpty(surveyDB) && !string.IsNullOrEmpty(channel))
                {
                    sGridFile = String.Format(@".\{0}@@{1}.grd", Path.GetFileNameWithoutExtension(sSurveyDB), cmbChannel.strGetName());
                    this.tbGrid.SetFilePath(sGridFile);
                }
            }
        }

        /// <summary>
        /// Plain Euclidean distance between two points; CalcInflection uses it to count its steps.
        /// </summary>
        private double rDistance(double rX1, double rY1, double rX2, double rY2)
        {
            return Math.Sqrt(Math.Pow(rX2 - rX1, 2) + Math.Pow(rY2 - rY1, 2));
        }

        /// <summary>
        /// Estimates a cell size as half the square root of the bounding-box area per selected
        /// point. A 1000 by 500 extent with 5000 points gives sqrt(500000 / 5000) = 10, so 5.
        /// Aborts when the database has no current X/Y channels or no line is selected.
        /// </summary>
        private double dCalculateDefaultCellSize()
        {
            hSDB = CDB.Open(sSurveyDB, "SUPER", "");

            int iSDBSymbX = hSDB.GetXYZChanSymb(0);
            int iSDBSymbY = hSDB.GetXYZChanSymb(1);

            if (-1 == iSDBSymbX || -1 == iSDBSymbY)
                CSYS.Abort("Can not calculate default cell size. The database must contain current X and Y channels.");

            int iSelectedLine = hSDB.FirstSelLine();
            if (1 != hSDB.iIsLineValid(iSelectedLine))
                CSYS.Abort("Can not calculate default cell size. There are no selected lines in the database.");

            this.hVVx = CVV.Create(1, 0);
            this.hVVy = CVV.Create(1, 0);
            this.hVVtx = CVV.Create(1, 0);
            this.hVVty = CVV.Create(1, 0);

            hSDB.LockSymb(iSDBSymbX, 0);
            hSDB.LockSymb(iSDBSymbY, 0);
            while (1 == hSDB.iIsLineValid(iSelectedLine))
            {
                hSDB.GetChanVV(iSelectedLine, iSDBSymbX, hVVtx);
                hSDB.GetChanVV(iSelectedLine, iSDBSymbY, hVVty);
                hVVx.Append(hVVtx);
                hVVy.Append(hVVty);
                iSelectedLine = hSDB.NextSelLine(iSelectedLine);
            }
            hSDB.UnLockSymb(iSDBSymbX);
            hSDB.UnLockSymb(iSDBSymbY);
            hSDB.Dispose();

            double rMinX = 0, rMinY = 0, rMaxX = 0, rMaxY = 0;
            hVVx.RangeDouble(ref rMinX, ref rMaxX);
            hVVy.RangeDouble(ref rMinY, ref rMaxY);
            int iLength = hVVx.iLength();

            hVVx.Dispose();
            hVVy.Dispose();
            hVVtx.Dispose();
            hVVty.Dispose();

            return CMATH.rSqrt((rMaxX - rMinX) * (rMaxY - rMinY) / iLength) * 0.5;
        }

        /// <summary>
        /// Fills the cutoff box with a suggested minimum positive peak value, rounded to 2
        /// decimals. With a new grid it takes statistics of the chosen channel over all selected
        /// survey lines and adds half the value read as rStd to the one read as rMin, so -40 and 30
        /// give -25. With an existing grid it uses the grid mean plus half its deviation. Nothing
        /// is set when inputs are missing or no line is selected.
        /// </summary>
        private void DisplayDefaultCutOffValue()
        {
            if (this.rbCreateNewGrid.Checked)
            {
                sSurveyDB = tbSurveyDB.strFilePath();
                string channelName = this.cmbChannel.strGetName();

                if (System.IO.File.Exists(sSurveyDB) && !String.IsNullOrEmpty(channelName))
                {
                    hSDB = CDB.Open(sSurveyDB, "SUPER", "");

                    int iSelectedLine = hSDB.FirstSelLine();
                    if (1 == hSDB.iIsLineValid(iSelectedLine))
                    {
                        this.hVVx = CVV.Create(1, 0);
                        this.hVVtx = CVV.Create(1, 0);

                        int iSymbol = hSDB.FindChan(this.cmbChannel.strGetName());

                        hSDB.LockSymb(iSymbol, 0);
                        while (1 == hSDB.iIsLineValid(iSelectedLine))
                        {
                            hSDB.GetChanVV(iSelectedLine, iSymbol, hVVtx);
                            hVVx.Append(hVVtx);
                            iSelectedLine = hSDB.NextSelLine(iSelectedLine);
                        }
                        hSDB.UnLockSymb(iSymbol);

                        this.hST = CST.Create();
                        CVV.Statistics(hST, hVVx);

                        double rMin = hST.rGetInfo(6);
                        double rStd = hST.rGetInfo(11);

                        double cutOff = rMin + 0.5 * rStd;

                        tbMinPositivePeakValue.SetValue(Math.Round(cutOff, 2));

                        this.hST.Dispose();
                        this.hVVx.Dispose();
                        this.hVVtx.Dispose();
                    }

                    hSDB.Dispose();

                    return;
                }
            }
            else
            {
                sGridFile = this.tbGrid.strFilePath();
                CSTR.IFileNamePart(this.sGridFile, ref this.sGridFile, 6);//Strip off the path PATH_NAME

                if (File.Exists(sGridFile))
                {
                    int iLength = 0, iVVRow = 0;
                    double rMin = 0, rMax = 0, rMean = 0, rSum = 0;

                    CIMU.GridStatExt(sGridFile, 0, ref iLength, ref iVVRow, ref rMin, ref rMax, ref rMean, ref rSum);

                    double cutOff = rMean + 0.5 * rSum;// rSum = standard deviation
                    tbMinPositivePeakValue.SetValue(Math.Round(cutOff, 2));//to 2 decimal places
                }
            }
        }

        /// <summary>
        /// Draws the pairs on the map at sMap. For a new map, any file with that name is deleted,
        /// base and data views are set around the grid extent, and the ucedatamap and ucebasemap
        /// GXs run; an existing map is used as it stands. The grid image, pair symbols, joining
        /// lines, a legend and the grid's projection are then added. The six vectors must have
        /// equal lengths, as the RemoveDummy call before this leaves them.
        /// </summary>
        private void DisplayAllPeaks(CVV VVInflectionX, CVV VVInflectionY, CVV VVPositivePeakX, CVV VVPositivePeakY, CVV VVNegativePeakX, CVV VVNegativePeakY)
        {
            if (rbNewMap.Checked)
            {
                if (File.Exists(sMap))
                {
                    if (1 == CEMAP.iLoaded(sMap))
                        CEMAP.UnLoad(sMap);

                    File.Delete(sMap);
                }

                hMAP = CMAP.Create(sMap, 1);

                int iTemp = 0;
                double rTemp = 0;
                int iCol1 = 0, iCol2 = 0;
                double rGridSizeX = 0, rGridSizeY = 0, rMinXCell = 0, rMinYCell = 0, rMaxX = 0, rMaxY = 0;

                CIMU.GridStatComp(sGridFile, ref iTemp, ref iCol1, ref iCol2, ref rGridSizeX, ref rGridSizeY, ref iTemp, ref rMinXCell, ref rMinYCell, ref rTemp, ref rTemp, ref rTemp, ref rTemp);

                // The view extent is padded by a tenth of the grid extent on each side: X from
                // 1000 to 1500 gives rXpad 500, so the view spans 950 to 1550.
                rMaxX = rMinXCell + (iCol1 - 1) * rGridSizeX;
                rMaxY = rMinYCell + (iCol2 - 1) * rGridSizeY;

                double rXpad = rMaxX - rMinXCell;
                double rYpad = rMaxY - rMinYCell;
                double PAPER_XSIZE = UceDefs.PAPER_UCE_XSIZE;
                double PAPER_YSIZE = UceDefs.PAPER_UCE_YSIZE;
                double DATA_LEFT_MARGIN = 10, DATA_RIGHT_MARGIN = 10, DATA_TOP_MARGIN = 10, DATA_BOTTOM_MARGIN = 10;

                double TITLE_BLOCK_FRACTION = 0.2;

                // A fifth of the paper width is added to the right margin for the title block.
                double rTitleBlockX = PAPER_XSIZE * TITLE_BLOCK_FRACTION;


                //*Base bounds were calculated relative to *Data view
                string scale = Convert.ToString(PAPER_XSIZE / 10) + "," + Convert.ToString(PAPER_YSIZE / 10);

                CMVU.Mapset(this.hMAP, "*Base", "*Data", rMinXCell - rXpad / 10, rMaxX + rXpad / 10, rMinYCell - rYpad / 10, rMaxY + rYpad / 10, scale, 0, 1, -1E32, -1E32, DATA_LEFT_MARGIN / 10, (rTitleBlockX + DATA_RIGHT_MARGIN) / 10, DATA_BOTTOM_MARGIN / 10, DATA_TOP_MARGIN / 10, 0);

                hMAP.Dispose();//must close and then open a new reference to the file using load

                hEMAP = CEMAP.Load(sMap);
                if (rbCreateNewGrid.Checked)
                    hESDB = CEDB.Load(sSurveyDB);

                // The same padded extent is passed to ucedatamap through the XYRANGE settings.
                CSYS.SetReal("XYRANGE", "MIN_X2", rMinXCell - rXpad / 10);
                CSYS.SetReal("XYRANGE", "MAX_X2", rMaxX + rXpad / 10);
                CSYS.SetReal("XYRANGE", "MIN_Y2", rMinYCell - rYpad / 10);
                CSYS.SetReal("XYRANGE", "MAX_Y2", rMaxY + rYpad / 10);

                if (CSYS.iRunGX("ucedatamap") < 0)
                    CSYS.Abort("Failed to draw datamap using ucedatamap.gx.");

                // The basemap index uses the survey database only when one was supplied.
                if (rbCreateNewGrid.Checked)
                    uceutils.SetBasemapIndex(this.sSurveyDB);
                else
                    uceutils.SetBasemapIndex(string.Empty);

                CSYS.SetString("UCEMAP", "TITLE2TXT", "Peak Dipoles");
                if (CSYS.iRunGX("ucebasemap") < 0)
                    CSYS.Abort("Failed to draw basemap using ucebasemap.gx.");

                if (1 == Ixritra.Desktop.GXNet.CEMAP.iLoaded(sMap))
                    Ixritra.Desktop.GXNet.CEMAP.UnLoad(sMap);
            }


            // Both branches reach this point with the map loaded in the editor; gridimg1 then adds
            // the grid image using colour.tbl.
            hEMAP = CEMAP.Load(sMap);

            //-------------------------------------------------------------------grid on map
            CSYS.SetInt("GRIDIMG1", "NEW", 0);
            CSYS.SetString("GRIDIMG1", "GRID", sGridFile);
            CSYS.SetString("GRIDIMG1", "COLOR", "colour.tbl");

            if (CSYS.iRunGX("gridimg1") < 0)
                CSYS.Abort("Failed to put grid on map using gridimg1.gx.");


            //-------------------------------------------------------------------draw the points, lines, etc on the grid on map
            int iCoordinatePair;
            string sGroupName = "PeakPairs";

            // The map is locked for direct drawing and unlocked at the end; Dispose also releases
            // the lock if drawing stops partway.
            hMAP = hEMAP.Lock();
            this.hDataView = CMVIEW.Create(hMAP, "Data", 2);

            // Each pair gets three symbols in the PeakPairs group: a crossover symbol and a
            // positive-peak and a negative-peak symbol, each in its own colour. Symbol sizes and
            // line thickness are scaled by rScaleMM.
            hDataView.StartGroup(sGroupName, 1);
            double rScaleMM = hDataView.rScaleMM();

            hDataView.LineColor(CMVIEW.iColor("R0B0G0"));
            hDataView.LineThick(.2 * rScaleMM);

            iCoordinatePair = VVPositivePeakX.iLength();
            for (int i = 0; i < iCoordinatePair; i++)
            {
                double rInflectionX = VVInflectionX.rGetReal(i);
                double rInflectionY = VVInflectionY.rGetReal(i);

                double rPositiveX = VVPositivePeakX.rGetReal(i);
                double rPositiveY = VVPositivePeakY.rGetReal(i);

                double rNegativeX = VVNegativePeakX.rGetReal(i);
                double rNegativeY = VVNegativePeakY.rGetReal(i);


                hDataView.SymbColor(CMVIEW.iColor("R0B0G0"));
                hDataView.SymbNumber(2);
                hDataView.SymbSize(1.0 * rScaleMM);
                hDataView.Symbol(rInflectionX, rInflectionY);


                hDataView.SymbColor(CMVIEW.iColor("R0B255G0"));
                hDataView.SymbNumber(3);
                hDataView.SymbSize(1.0 * rScaleMM);
                hDataView.Symbol(rPositiveX, rPositiveY);


                hDataView.SymbColor(CMVIEW.iColor("R255B0G0"));
                hDataView.Symbol(rNegativeX, rNegativeY);
            }

            //-------------------------------------------------------------------create a new group for drawing the lines
            sGroupName = "PeakPairs_Line";
            // Joining lines go in a separate group, PeakPairs_Line, each drawn from the negative
            // peak to the positive peak.
            hDataView.StartGroup(sGroupName, 1);

            for (int i = 0; i < iCoordinatePair; i++)
            {
                hDataView.Line(VVNegativePeakX.rGetReal(i), VVNegativePeakY.rGetReal(i), VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i));
            }

            //-------------------------------------------------------------------create legend group
            CSTR.IStrcpy(ref sGroupName, "Legend");
            // On an existing map, any previous Legend group is deleted first, so a rerun replaces
            // it instead of adding a second one.
            hBaseView = CMVIEW.Create(hMAP, "Base", 2);
            if (rbExistingMap.Checked)
                hBaseView.DeleteGroup(sGroupName);
            hBaseView.StartGroup(sGroupName, 0);

            hBaseView.TextSize(1.8);
            hBaseView.TextFont("", 0, 4, 0);//TXT_SYSTEM
            hBaseView.TextRef(0);//TR_LEFT

            // The default legend corner uses the same formula as the seed value in InitializeForm;
            // for an existing map, the text in the X/Y boxes replaces it.
            dLegendX = UceDefs.LEGEND_X0 + 2.0;
            dLegendY = UceDefs.LEGEND_Y1 - UceDefs.LEGEND_TOP_MARGIN + 5;

            if (this.rbExistingMap.Checked)
            {
                this.sLegendX = this.tbLegendX.SnapControl.Text;
                this.dLegendX = CSTR.rScanR(this.sLegendX);

                this.sLegendY = this.tbLegendY.SnapControl.Text;
                this.dLegendY = CSTR.rScanR(this.sLegendY);
            }

            rScaleMM = hBaseView.rScaleMM();


            // Three legend rows 5 units apart, each with its symbol 22 units right of and 0.5 up
            // from the text anchor.
            hBaseView.TextColor(CMVIEW.iColor("R0G0B0"));
            hBaseView.Text("Inflection point:", dLegendX, dLegendY);
            hBaseView.SymbNumber(2);
            hBaseView.SymbColor(CMVIEW.iColor("R0G0B0"));
            hBaseView.SymbSize(1.0 * rScaleMM);
            hBaseView.Symbol((dLegendX + 22), (dLegendY + 0.5));

            hBaseView.TextColor(CMVIEW.iColor("R0G0B255"));
            hBaseView.Text("Positive peak:", dLegendX, dLegendY - 5);
            hBaseView.SymbNumber(3);
            hBaseView.SymbColor(CMVIEW.iColor("R0G0B255"));
            hBaseView.SymbSize(1.0 * rScaleMM);
            hBaseView.Symbol((dLegendX + 22), (dLegendY - 4.5));

            hBaseView.TextColor(CMVIEW.iColor("R255G0B0"));
            hBaseView.Text("Negative peak:", dLegendX, dLegendY - 10);
            hBaseView.SymbColor(CMVIEW.iColor("R255G0B0"));
            hBaseView.Symbol((dLegendX + 22), (dLegendY - 9.5));



            // The data view takes the grid's projection so it matches the grid image.
            hIMG = CIMG.CreateFile(-32767, sGridFile, 0);
            hIPJ = CIPJ.Create();
            hIMG.GetIPJ(hIPJ);
            hDataView.SetIPJ(hIPJ);

            hIPJ.Dispose();
            hIMG.Dispose();
            hDataView.Dispose();
            hBaseView.Dispose();
            hEMAP.UnLock();
            hMAP.Dispose();
        }

        /// <summary>
        /// Walks the straight path from the negative peak toward the positive peak and returns the
        /// first sample where the grid rises above the midpoint of the two peak values. The target
        /// is rNegZ plus half the difference: -50 and 150 give 50. With 5-unit cells and a 20-unit
        /// separation, rStep is 2.5 and iHalfSegs is 8. On a sloped path the X spacing is |dx| / 9,
        /// so the positive peak itself is never sampled. If no sample exceeds the target, the
        /// positive peak is returned. With a dummy negative peak, the outputs stay as passed in.
        /// </summary>
        private void CalcInflection(double rNegX, double rNegY, double rNegZ, double rPosX, double rPosY, double rPosZ, double rSepX, ref double rInflectionX, ref double rInflectionY)
        {
            /*  Compute the distance between points.
                Step along the line joining the points to look for the point equal to
                the median of peak values.                        
            */

            double rDesired = ((rPosZ - rNegZ) / 2.0) + rNegZ;
            double rStep = rSepX / 2.0;

            int iHalfSegs = Convert.ToInt32(Math.Floor(this.rDistance(rNegX, rNegY, rPosX, rPosY) / rStep));
            double xStep = Math.Abs(rNegX - rPosX) / (iHalfSegs + 1);
            bool bFoundCrossover = false;

            if (rNegX != -1E32 && rNegY != -1E32 && rNegZ != -1E32)
            {
                hIMG = CIMG.CreateFile(-32767, sGridFile, 0);

                if (rNegX != rPosX)
                {
                    double slope = (rPosY - rNegY) / (rPosX - rNegX);

                    for (int n = 0; n < iHalfSegs; n++)
                    {
                        double rTempX = 0;
                        if (rNegX < rPosX)
                        {
                            rTempX = rNegX + (n + 1) * xStep;
                        }
                        else
                        {
                            rTempX = rNegX - (n + 1) * xStep;
                        }

                        double rTempY = slope * (rTempX - rNegX) + rNegY;

                        double zCurr = hIMG.rGetZ(rTempX, rTempY);
                        if (zCurr > rDesired)
                        {
                            rInflectionX = rTempX;
                            rInflectionY = rTempY;
                            bFoundCrossover = true;
                            break;
                        }
                    }// for closes
                }
                else
                {
                    double rTempX = rNegX;

                    for (int n = 0; n < iHalfSegs; n++)
                    {
                        double rTempY = 0;
                        if (rNegY < rPosY)
                        {
                            rTempY = rNegY + (n + 1) * rStep;
                        }
                        else
                        {
                            rTempY = rNegY - (n + 1) * rStep;
                        }

                        double zCurr = hIMG.rGetZ(rTempX, rTempY);
                        if (zCurr > rDesired)
                        {
                            rInflectionX = rTempX;
                            rInflectionY = rTempY;
                            bFoundCrossover = true;
                            break;

                        }
                    }// for closes
                }


                if (!bFoundCrossover)
                {
                    rInflectionX = rPosX;
                    rInflectionY = rPosY;
                }

                hIMG.Dispose();
            }
        }// function close

        /// <summary>
        /// Adds a process section to the QC report only when the UCESETUP QCREPORT setting is
        /// non-zero. The section holds the run time, the grid choice and the inputs that apply to
        /// it, the parameters, the outputs and the legend position. finally closes the report even
        /// if writing fails.
        /// </summary>
        private void AddToReport()
        {
            int QCREPORT = 0;
            QCREPORT = CSYS.iGetInt("UCESETUP", "QCREPORT");

            if (QCREPORT != 0)
            {
                CWA hQCRep = null;

                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hQCRep);
                    uceutils.QCReportHeader(hQCRep, rStartTime, rElapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(hQCRep, "Target Selection/Find Magnetic Dipoles", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucepeakdipoles;Run)", 1);

                    if (this.rbUseExistingGrid.Checked)
                    {
                        uceutils.QCReportContent(hQCRep, this.rbUseExistingGrid.Text, "Yes", 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hQCRep, this.rbCreateNewGrid.Text, "Yes", 2);
                        uceutils.QCReportContent(hQCRep, this.lblSurveyDB.Text, this.tbSurveyDB.strFilePath(), 2);
                        uceutils.QCReportContent(hQCRep, this.lblChannel.Text, this.cmbChannel.strGetName(), 2);
                        uceutils.QCReportContent(hQCRep, this.lblGridCellSize.Text, this.tbGridCellSize.dGetValue().ToString(), 2);
                    }
                    uceutils.QCReportContent(hQCRep, this.lblGrid.Text, this.tbGrid.strFilePath(), 2);
                    uceutils.QCReportContent(hQCRep, this.lblMinPositivePeakValue.Text, this.tbMinPositivePeakValue.dGetValue().ToString(), 2);
                    uceutils.QCReportContent(hQCRep, this.lblSearchRadius.Text, this.tbSearchRadius.dGetValue().ToString(), 2);
                    uceutils.QCReportContent(hQCRep, this.lblTargetDB.Text, this.tbTargetDB.strFilePath(), 2);
                    uceutils.QCReportContent(hQCRep, this.lblNewGroupName.Text, this.cmbNewGroupName.strGetName(), 2);

                    if (this.rbExistingMap.Checked)
                    {
                        uceutils.QCReportContent(hQCRep, this.rbExistingMap.Text, "Yes", 2);
                    }
                    else
                    {
                        uceutils.QCReportContent(hQCRep, this.rbNewMap.Text, "Yes", 2);
                    }

                    uceutils.QCReportContent(hQCRep, this.lblLegendLocation.Text, 2);
                    uceutils.QCReportContent(hQCRep, this.lblLegendX.Text, this.tbLegendX.dGetValue().ToString(), 3);
                    uceutils.QCReportContent(hQCRep, this.lblLegendY.Text, this.tbLegendY.dGetValue().ToString(), 3);

                    hQCRep.NewLine(); hQCRep.NewLine();
                }
                finally
                {
                    uceutils.QCReportClose(hQCRep);
                }
            }
        }//function close

        /// <summary>
        /// For each positive peak, searches a square window of half-width dRadius, clipped to the
        /// grid, for a negative partner through FindNegativePole, then computes the crossover with
        /// CalcInflection. The gridwind settings that do not change from peak to peak are set once
        /// here, and FindNegativePole adds the window bounds. A row with no partner gets the dummy
        /// value in all five result vectors before RemoveDummy is called at the end.
        /// </summary>
        private void FindNegativePoles(double rMinX, double rMaxX, double rMinY, double rMaxY, double rMinZ, double rMaxZ, double rSep)
        {
            CSYS.Progress(1);
            CSYS.ProgName("Creating Peak Dipoles...", 1);

            CSYS.SetString("GRIDWIND", "GRD", this.sGridFile);
            CSYS.SetString("GRIDWIND", "NEW", this.sTempQuadrantGridName);
            CSYS.SetString("GRIDWIND", "COORD", "GROUND");
            CSYS.SetReal("GRIDWIND", "ZMIN", rMinZ);
            CSYS.SetReal("GRIDWIND", "ZMAX", rMaxZ);
            CSYS.SetString("GRIDWIND", "CLIP", "DUMMIED");
           
            CSYS.SetReal("GRIDWIND", "CSIZE", dGridCellSize);      //cell size of new grid, in grid base units; if zero - keep original cell size
            CSYS.SetInt("GRIDWIND", "DEC", 1);                        //decimation factor, applied after re-gridding to cell size given by CSIZE if given

            int iPassCount = VVPositivePeakX.iLength();
            for (int i = 0; i < iPassCount; i++)
            {
                // A stop request returns at once, skipping the remaining peaks, the progress reset
                // and the RemoveDummy call.
                if (1 == CSYS.iCheckStop())
                    return;

                CSYS.ProgUpdateL(i, iPassCount);

                /* Take (x,y) values for positive peak                                    */
                double rXc = VVPositivePeakX.rGetReal(i);
                double rYc = VVPositivePeakY.rGetReal(i);

                /* Set window bounds around peak                                          */
                double rMinWndX = rXc - dRadius;
                double rMaxWndX = rXc + dRadius;
                double rMinWndY = rYc - dRadius;
                double rMaxWndY = rYc + dRadius;

                /* Make sure the window stays within bounds of grid                       */
                if (rMinWndX < rMinX)
                    rMinWndX = rMinX;

                if (rMaxWndX > rMaxX)
                    rMaxWndX = rMaxX;

                if (rMinWndY < rMinY)
                    rMinWndY = rMinY;

                if (rMaxWndY > rMaxY)
                    rMaxWndY = rMaxY;


                // A window narrower than two cells in either direction, as can happen when
                // clipping at a grid edge, is not searched: with 10-unit cells, any window under
                // 20 units wide or tall is skipped.
                if (((rMaxWndX - rMinWndX) < (2 * dGridCellSize)) || ((rMaxWndY - rMinWndY) < (2 * dGridCellSize)))
                {
                    VVNegativePeakZ.SetReal(i, -1E32);
                    VVNegativePeakX.SetReal(i, -1E32);
                    VVNegativePeakY.SetReal(i, -1E32);
                    VVInflectionX.SetReal(i, -1E32);
                    VVInflectionY.SetReal(i, -1E32);
                }
                else
                {
                    double rMinZTemp = -1E32;
                    double rXn = -1E32;
                    double rYn = -1E32;

                    // An error for one peak asks whether to go on. No cancels the run through
                    // CSYS.Cancel; Yes carries on, and the row is then judged by whatever
                    // rMinZTemp holds below.
                    try
                    {
                        FindNegativePole(VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i), rMinWndX, rMaxWndX, rMinWndY, rMaxWndY, ref rXn, ref rYn, ref rMinZTemp);

                    }
                    catch (Exception eX)
                    {
                        if (0 == CSYS.iDisplayQuestion("UCEPEAKDIPOLES", String.Format("An error happened when trying to find the negative pole for point ({0},{1}). Error: {2}.\n[Yes] to continue with the next point.\n[No] to cancel the process.", VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i), eX.Message)))
                        {
                            CSYS.Cancel();
                        }
                    }

                    if (rMinZTemp == -1E32)
                    {
                        VVNegativePeakZ.SetReal(i, -1E32);
                        VVNegativePeakX.SetReal(i, -1E32);
                        VVNegativePeakY.SetReal(i, -1E32);
                        VVInflectionX.SetReal(i, -1E32);
                        VVInflectionY.SetReal(i, -1E32);
                    }
                    else
                    {
                        VVNegativePeakZ.SetReal(i, rMinZTemp);
                        VVNegativePeakX.SetReal(i, rXn);
                        VVNegativePeakY.SetReal(i, rYn);

                        double rInflectionX = -1E32, rInflectionY = -1E32;
                        this.CalcInflection(rXn, rYn, rMinZTemp, VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i), VVPositivePeakZ.rGetReal(i), rSep, ref rInflectionX, ref rInflectionY);
                        VVInflectionX.SetReal(i, rInflectionX);
                        VVInflectionY.SetReal(i, rInflectionY);
                    }
                }
            }//CLOSES MAIN FOR STATEMENT

            CSYS.Progress(0);
            this.RemoveDummy();
        }

        /// <summary>
        /// Finds the negative partner of the positive peak at (rXc, rYc) inside the given window.
        /// gridwind cuts the window into the temporary grid, which is then written to __temp.grd as
        /// its maximum minus each value, so lows become highs for GridPeak. Candidates are turned
        /// from grid indices into coordinates using the window's origin and cell size. Among those
        /// closer than dRadius, the one with the largest ratio of its vA value to distance is
        /// taken. Its Z is recovered as rMax - rA: a window maximum of 200 and rA of 260 give -60.
        /// The outputs stay dummy when no candidate qualifies.
        /// </summary>
        private void FindNegativePole(double rXc, double rYc, double rMinX, double rMaxX, double rMinY, double rMaxY, ref double rNegX, ref double rNegY, ref double rNegZ)
        {
            this.hIMG = null;
            CIMG hIMGNew = null;
            CVV vxPeak = null;
            CVV vyPeak = null;
            CVV vA = null;
            
            try
            {
                rNegX = -1E32;
                rNegY = -1E32;
                rNegZ = -1E32;

                CSYS.SetReal("GRIDWIND", "XMIN", rMinX);
                CSYS.SetReal("GRIDWIND", "XMAX", rMaxX);
                CSYS.SetReal("GRIDWIND", "YMIN", rMinY);
                CSYS.SetReal("GRIDWIND", "YMAX", rMaxY);

                //Delete quadrant grid if it already exists
                if (File.Exists(this.sTempQuadrantGridName))
                    File.Delete(this.sTempQuadrantGridName);

                //Create a grid
                if (CSYS.iRunGX("gridwind") < 0)
                    CSYS.Abort("Failed to window a grid using gridwind.gx.");

                //The program fails when location were grid size is 0 ... that's why the exception
                if (false == File.Exists(this.sTempQuadrantGridName))
                    CSYS.Abort("Failed to window a grid using gridwind.gx.");

                //Get Statistics
                double rMin = -1E32, rMax = -1E32, rSum = -1E32;
                // Only rMax is used; the other outputs are scratch, and two of them both land in
                // rSum.
                int iIntTemp = -2147483647;

                CIMU.GridStatExt(sTempQuadrantGridName, 0, ref iIntTemp, ref iIntTemp, ref rMin, ref rMax, ref rSum, ref rSum);

                if (rMax == -1E32)
                    CSYS.Abort("The maximum value of the grid is dummy. Check the input grid.");


                hIMG = CIMG.CreateFile(-32767, sTempQuadrantGridName, 0);

                double rIMGSize = -1E32, rIMGMinX = -1E32, rIMGMinY = -1E32, rIMGSizeX = -1E32, rIMGSizeY = -1E32;

                hIMG.GetInfo(ref rIMGSizeX, ref rIMGSizeY, ref rIMGMinX, ref rIMGMinY, ref rIMGSize);


                string sGridFile2 = "__temp.grd";
                hIMGNew = CIMG.CreateOutFile(5, sGridFile2, hIMG);

                CIEXP hIEXP = CIEXP.Create();

                hIEXP.AddGrid(this.hIMG, "g1");
                hIEXP.AddGrid(hIMGNew, "g0");
                // The number is formatted with the invariant culture so the formula text always
                // uses a period as the decimal separator, whatever the locale.
                hIEXP.DoFormula("g0=" + rMax.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-g1;", 1024);//EXP_RANGE_VIEW
                hIEXP.Dispose();
                hIMGNew.Dispose();

                vxPeak = CVV.Create(1, 0);
                vyPeak = CVV.Create(1, 0);
                vA = CVV.Create(1, 0);

                CPGU.GridPeak(sGridFile2, 4, vxPeak, vyPeak, vA);

                if (vxPeak.iLength() > 0)
                {
                    double rTempX, rTempY, rA, rP, rSNR;

                    double rMaxRatio = -9E31;
                    for (int j = 0; j < vxPeak.iLength(); j++)
                    {
                        rTempX = rIMGMinX + rIMGSizeX * vxPeak.rGetReal(j);
                        rTempY = rIMGMinY + rIMGSizeY * vyPeak.rGetReal(j);
                        rA = vA.rGetReal(j);
                        rP = CMATH.rHypot(rTempX - rXc, rTempY - rYc);

                        // A candidate exactly at the positive peak gets a ratio of -9E31, which
                        // never beats the starting best of -9E31, so it cannot be chosen.
                        rSNR = -9E31;
                        if (rP != 0)
                            rSNR = rA / rP;

                        if (rP < dRadius && rSNR > rMaxRatio)
                        {
                            rNegX = rTempX;
                            rNegY = rTempY;
                            rNegZ = rMax - rA;
                            rMaxRatio = rSNR;
                        }
                    }
                }
            }
            finally
            {
                if (null != hIMG)
                    hIMG.Dispose();

                if (null != hIMGNew)
                    hIMGNew.Dispose();

                if (null != vxPeak)
                    vxPeak.Dispose();

                if (null != vyPeak)
                    vyPeak.Dispose();

                if (null != vA)
                    vA.Dispose();
            }
        }

        /* We won't move existing locations. We will associate them with the closest target and find its negative peak */
        private void FindClosestPoles(double rMinX, double rMaxX, double rMinY, double rMaxY, double rSep)
        {
            // For each existing target, takes the nearest pair whose crossover lies inside the
            // clipped window and within dRadius of the target. The running radius shrinks to each
            // accepted distance, so the last pair accepted is the nearest, and ties go to the
            // later pair. For a radius of 30, crossovers 20 and 12 away leave the one at 12. A
            // pair that is taken has its positive X set to dummy in the shared vector, so no later
            // target can take it.
            CVV vxTempPeak = null; 
            CVV vyTempPeak = null; 
            CVV vzTempPeak = null; 
            CVV vxTempNegPeak = null; 
            CVV vyTempNegPeak = null; 
            CVV vzTempNegPeak = null; 

            try
            {
               
                vxTempPeak = CVV.Create(1, this.VVExistingX.iLength());
                vyTempPeak = CVV.Create(1, this.VVExistingX.iLength());
                vzTempPeak = CVV.Create(1, this.VVExistingX.iLength());
                vxTempNegPeak = CVV.Create(1, this.VVExistingX.iLength());
                vyTempNegPeak = CVV.Create(1, this.VVExistingX.iLength());
                vzTempNegPeak = CVV.Create(1, this.VVExistingX.iLength());

                int iPassCount = this.VVExistingX.iLength();
                for (int i = 0; i < iPassCount; i++)
                {
                    /* Set window bounds around peak                                          */
                    double rMinWndX = this.VVExistingX.rGetReal(i) - dRadius;
                    double rMaxWndX = this.VVExistingX.rGetReal(i) + dRadius;
                    double rMinWndY = this.VVExistingY.rGetReal(i) - dRadius;
                    double rMaxWndY = this.VVExistingY.rGetReal(i) + dRadius;

                    /* Make sure the window stays within bounds of grid                       */
                    if (rMinWndX < rMinX)
                        rMinWndX = rMinX;
                    if (rMaxWndX > rMaxX)
                        rMaxWndX = rMaxX;
                    if (rMinWndY < rMinY)
                        rMinWndY = rMinY;
                    if (rMaxWndY > rMaxY)
                        rMaxWndY = rMaxY;


                    bool found = false;
                    int minIndex = -1;
                    double rCurrentRadius = this.dRadius;

                    int iPassCount2 = VVPositivePeakX.iLength();
                    for (int j = 0; j < iPassCount2; j++)
                    {
                        if (-1E32 != VVPositivePeakX.rGetReal(j))
                        {
                            if (VVInflectionX.rGetReal(j) >= rMinWndX && VVInflectionX.rGetReal(j) <= rMaxWndX && this.VVInflectionY.rGetReal(j) >= rMinWndY && VVInflectionY.rGetReal(j) <= rMaxWndY)
                            {
                                double deltaX = VVExistingX.rGetReal(i) - VVInflectionX.rGetReal(j);
                                double deltaY = VVExistingY.rGetReal(i) - VVInflectionY.rGetReal(j);
                                double resDistance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

                                if (resDistance <= rCurrentRadius)
                                {
                                    vxTempPeak.SetReal(i, VVPositivePeakX.rGetReal(j));
                                    vyTempPeak.SetReal(i, this.VVPositivePeakY.rGetReal(j));
                                    vzTempPeak.SetReal(i, this.VVPositivePeakZ.rGetReal(j));
                                    vxTempNegPeak.SetReal(i, VVNegativePeakX.rGetReal(j));
                                    vyTempNegPeak.SetReal(i, this.VVNegativePeakY.rGetReal(j));
                                    vzTempNegPeak.SetReal(i, this.VVNegativePeakZ.rGetReal(j));
                                    minIndex = j;
                                    rCurrentRadius = resDistance;
                                }
                            }
                        }
                    }

                    // A masked target still removes its pair from the pool before its own peaks
                    // are blanked.
                    if (minIndex != -1)
                    {
                        VVPositivePeakX.SetReal(minIndex, -1E32);
                        found = true;
                    }

                    // A target with no match, or one whose mask value is not 1, gets dummy peaks
                    // (its row is kept).
                    if (!found || (this.bMaskExists && this.VVMask.iGetInt(i) != 1))
                    {
                        vxTempPeak.SetReal(i, -1E32);
                        vyTempPeak.SetReal(i, -1E32);
                        vzTempPeak.SetReal(i, -1E32);
                        vxTempNegPeak.SetReal(i, -1E32);
                        vyTempNegPeak.SetReal(i, -1E32);
                        vzTempNegPeak.SetReal(i, -1E32);
                    }
                }

                // The per-target results replace the pair vectors, so from here row i means
                // existing target i.
                VVPositivePeakX.Copy(vxTempPeak);
                VVPositivePeakY.Copy(vyTempPeak);
                VVPositivePeakZ.Copy(vzTempPeak);
                VVNegativePeakX.Copy(vxTempNegPeak);
                VVNegativePeakY.Copy(vyTempNegPeak);
                VVNegativePeakZ.Copy(vzTempNegPeak);
                
                // The crossovers are worked out again because the arrays now follow the existing
                // targets' order. A target with no pair keeps its row, its dummy peaks and its own
                // X/Y, so every row stays with its Target_ID.
                iPassCount = VVPositivePeakX.iLength();
                VVInflectionX.SetLen(iPassCount);
                VVInflectionY.SetLen(iPassCount);
                for (int i = 0; i < iPassCount; i++)
                {
                    double zp = VVPositivePeakZ.rGetReal(i);
                    double xn = VVNegativePeakX.rGetReal(i);
                    double yn = VVNegativePeakY.rGetReal(i);
                    double zn = VVNegativePeakZ.rGetReal(i);

                    if (-1E32 == VVPositivePeakX.rGetReal(i) || -1E32 == xn)
                    {
                        VVInflectionX.SetReal(i, VVExistingX.rGetReal(i));
                        VVInflectionY.SetReal(i, VVExistingY.rGetReal(i));
                        continue;
                    }

                    double rInflectionX = -1E32, rInflectionY = -1E32;
                    this.CalcInflection(xn, yn, zn, VVPositivePeakX.rGetReal(i), VVPositivePeakY.rGetReal(i), zp, rSep, ref rInflectionX, ref rInflectionY);
                    VVInflectionX.SetReal(i, rInflectionX);
                    VVInflectionY.SetReal(i, rInflectionY);
                }
            }
            finally
            {
                if (null != vxTempPeak)
                    vxTempPeak.Dispose();

                if (null != vyTempPeak)
                    vyTempPeak.Dispose();

                if (null != vzTempPeak)
                    vzTempPeak.Dispose();

                if (null != vxTempNegPeak)
                    vxTempNegPeak.Dispose();

                if (null != vyTempNegPeak)
                    vyTempNegPeak.Dispose();

                if (null != vzTempNegPeak)
                    vzTempNegPeak.Dispose();
            }
        }

        /// <summary>
        /// Starts a marker vector as all ones and sets the integer dummy in each row whose positive
        /// or negative X is the dummy value. The positive, negative and crossover vectors are then
        /// passed to the CVVU dummy-removal calls with that marker. Each call gets its own copy, so
        /// all three groups are handled against the same row marks.
        /// </summary>
        private void RemoveDummy()
        {
            CVV map = null;
            CVV hVVx = null;
            CVV hVVy = null;

            try
            {
                int iLen = VVPositivePeakX.iLength();
                map = CVV.Create(0, iLen);
                map.FillInt(1);

                hVVx = CVV.Create(0, iLen);
                hVVy = CVV.Create(0, iLen);

                for (int i = 0; i < this.VVPositivePeakX.iLength(); i++)
                {
                    if (this.VVPositivePeakX.rGetReal(i) == -1E32 || this.VVNegativePeakX.rGetReal(i) == -1E32)
                    {
                        map.SetInt(i, -2147483647);
                    }
                }

                hVVx.Copy(map);
                hVVy.Copy(map);

                Ixritra.Desktop.GXNet.CVVU.RemoveDummy4(VVPositivePeakX, VVPositivePeakY, VVPositivePeakZ, map);
                Ixritra.Desktop.GXNet.CVVU.RemoveDummy4(VVNegativePeakX, VVNegativePeakY, VVNegativePeakZ, hVVx);
                Ixritra.Desktop.GXNet.CVVU.RemoveDummy3(VVInflectionX, VVInflectionY, hVVy);
            }
            finally
            {
                if (null != map)
                    map.Dispose();

                if (null != hVVx)
                    hVVx.Dispose();

                if (null != hVVy)
                    hVVy.Dispose();
            }
        }

        /// <summary>
        /// Returns the directory part of the target database path, or an empty string when reading
        /// or parsing the path throws.
        /// </summary>
        private string GetTargetDirectory()
        {
            string targetDirectory = string.Empty;

            try
            {
                // Obtain the filename
                string filename = this.tbTargetDB.strFilePath();

                // Retrieve the directory
                targetDirectory = Path.GetDirectoryName(filename);
            }
            catch
            {
                targetDirectory = string.Empty;
            }

            return targetDirectory;
        }
    }//class close
}
