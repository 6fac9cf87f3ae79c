using System;
using System.Windows.Forms;
using System.Drawing;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO
{
    public partial class UceDepthResponseCurve : BaseForm
    {
        #region main

        /// <summary>
        /// Binds each input control to a stored DEPTHRESPONSECURVE setting through ini.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter2 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter3 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter4 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter5 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter6 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter7 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter8 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter9 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter10 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter11 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.RealParameter realParameter12 = new Ixritra.GX.Controls.RealParameter();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter8 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter9 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter10 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter11 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter12 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter13 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter14 = new Ixritra.GX.Controls.StringParameter();
            this.chbExportImage = new Ixritra.GX.Controls.CheckBoxControl();
            this.chbLogVerticalAxis = new Ixritra.GX.Controls.CheckBoxControl();
            this.txtLowerCoilHeight = new Ixritra.GX.Controls.EditRealControl();
            this.txtLowerCoilHeightT = new Ixritra.GX.Controls.EditRealControl();
            this.txtPermissibleDev = new Ixritra.GX.Controls.EditRealControl();
            this.editRealControl10 = new Ixritra.GX.Controls.EditRealControl();
            this.editRealControl9 = new Ixritra.GX.Controls.EditRealControl();
            this.txtMean = new Ixritra.GX.Controls.EditRealControl();
            this.txtStDev = new Ixritra.GX.Controls.EditRealControl();
            this.txtDepthValue = new Ixritra.GX.Controls.EditRealControl();
            this.txtMinSensorValue = new Ixritra.GX.Controls.EditRealControl();
            this.txtMaxSensorValue = new Ixritra.GX.Controls.EditRealControl();
            this.txtMinDepthValue = new Ixritra.GX.Controls.EditRealControl();
            this.txtMaxDepthValue = new Ixritra.GX.Controls.EditRealControl();
            this.cmbInstrument = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbGraphType = new Ixritra.GX.Controls.ComboBoxControl();
            this.txtMunitionType = new Ixritra.GX.Controls.EditStringControl();
            this.txtGate = new Ixritra.GX.Controls.EditStringControl();
            this.txtMapNamePrefix = new Ixritra.GX.Controls.EditStringControl();
            this.fedTargetDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.cmbGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbIDChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbMaskChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbDepthChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.txtGateT = new Ixritra.GX.Controls.EditStringControl();
            this.fedSurvey = new Ixritra.GX.Controls.FileEditControl();
            this.cmbGateS = new Ixritra.GX.Controls.ComboBoxControl();
            this.txtMultiplier = new Ixritra.GX.Controls.EditStringControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabCurveInput = new System.Windows.Forms.TabPage();
            this.lblLowerCoilHeight = new Ixritra.GX.Controls.LabelControl();
            this.btnBelowGround = new System.Windows.Forms.RadioButton();
            this.btnBelowCoil = new System.Windows.Forms.RadioButton();
            this.lblAdditionalParameters = new System.Windows.Forms.Label();
            this.lblDepthDatum = new Ixritra.GX.Controls.LabelControl();
            this.lblMapNamePrefix = new Ixritra.GX.Controls.LabelControl();
            this.lblGate = new Ixritra.GX.Controls.LabelControl();
            this.lblGraphType = new Ixritra.GX.Controls.LabelControl();
            this.lblMunitionType = new Ixritra.GX.Controls.LabelControl();
            this.clbGate = new System.Windows.Forms.CheckedListBox();
            this.clbMunitionType = new System.Windows.Forms.CheckedListBox();
            this.lblInstrument = new Ixritra.GX.Controls.LabelControl();
            this.tabTargetDatabase = new System.Windows.Forms.TabPage();
            this.lblLowerCoilHeightT = new Ixritra.GX.Controls.LabelControl();
            this.lblDepthDatumT = new Ixritra.GX.Controls.LabelControl();
            this.dgvGateT = new System.Windows.Forms.DataGridView();
            this.GateNameChannelTarget = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GateValueChannelTarget = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.lblGateT = new Ixritra.GX.Controls.LabelControl();
            this.btnBelowGroundT = new System.Windows.Forms.RadioButton();
            this.lblDepthChannel = new Ixritra.GX.Controls.LabelControl();
            this.btnBelowCoilT = new System.Windows.Forms.RadioButton();
            this.lblMaskChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblIDChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblGroup = new Ixritra.GX.Controls.LabelControl();
            this.lblTargetDatabase = new Ixritra.GX.Controls.LabelControl();
            this.lblPermissibleDev = new Ixritra.GX.Controls.LabelControl();
            this.tabNoiseInput = new System.Windows.Forms.TabPage();
            this.groupBoxNoiseCalculation = new System.Windows.Forms.GroupBox();
            this.lblGateS = new Ixritra.GX.Controls.LabelControl();
            this.grpGateNameNoise = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblGateN = new System.Windows.Forms.Label();
            this.lblMean = new Ixritra.GX.Controls.LabelControl();
            this.lsbGateN = new System.Windows.Forms.ListBox();
            this.lblStDev = new Ixritra.GX.Controls.LabelControl();
            this.labelSurvey = new Ixritra.GX.Controls.LabelControl();
            this.btnCalculate = new Ixritra.GX.Controls.ButtonControl();
            this.btnSurveyGDB = new System.Windows.Forms.RadioButton();
            this.btnSurveyGRD = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelMultiplierExample = new System.Windows.Forms.Label();
            this.lblMultiplier = new System.Windows.Forms.Label();
            this.tabUserEntry1 = new System.Windows.Forms.TabPage();
            this.dgvGateST = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblGateST = new Ixritra.GX.Controls.LabelControl();
            this.lblDepthValue = new Ixritra.GX.Controls.LabelControl();
            this.tabUserEntry2 = new System.Windows.Forms.TabPage();
            this.panelSensorData = new System.Windows.Forms.Panel();
            this.lsbGateSV = new System.Windows.Forms.ListBox();
            this.lblMaxSensorValue = new Ixritra.GX.Controls.LabelControl();
            this.grpGateNameSensor = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblGateSV = new Ixritra.GX.Controls.LabelControl();
            this.lblMinSensorValue = new Ixritra.GX.Controls.LabelControl();
            this.tabUserEntry3 = new System.Windows.Forms.TabPage();
            this.lblMaxDepthValue = new Ixritra.GX.Controls.LabelControl();
            this.lblMinDepthValue = new Ixritra.GX.Controls.LabelControl();
            this.labelControl13 = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.buttonControl1 = new Ixritra.GX.Controls.ButtonControl();
            this.labelControl16 = new Ixritra.GX.Controls.LabelControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.labelControl1 = new Ixritra.GX.Controls.LabelControl();
            this.editRealControl1 = new Ixritra.GX.Controls.EditRealControl();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.labelControl2 = new Ixritra.GX.Controls.LabelControl();
            this.checkBoxControl1 = new Ixritra.GX.Controls.CheckBoxControl();
            this.checkBoxControl2 = new Ixritra.GX.Controls.CheckBoxControl();
            this.editStringControl1 = new Ixritra.GX.Controls.EditStringControl();
            this.editStringControl2 = new Ixritra.GX.Controls.EditStringControl();
            this.editStringControl3 = new Ixritra.GX.Controls.EditStringControl();
            this.label1 = new System.Windows.Forms.Label();
            this.labelControl3 = new Ixritra.GX.Controls.LabelControl();
            this.labelControl4 = new Ixritra.GX.Controls.LabelControl();
            this.labelControl5 = new Ixritra.GX.Controls.LabelControl();
            this.comboBoxControl1 = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControl6 = new Ixritra.GX.Controls.LabelControl();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.checkedListBox2 = new System.Windows.Forms.CheckedListBox();
            this.comboBoxControl2 = new Ixritra.GX.Controls.ComboBoxControl();
            this.labelControl7 = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabCurveInput.SuspendLayout();
            this.tabTargetDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGateT)).BeginInit();
            this.tabNoiseInput.SuspendLayout();
            this.groupBoxNoiseCalculation.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabUserEntry1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGateST)).BeginInit();
            this.tabUserEntry2.SuspendLayout();
            this.panelSensorData.SuspendLayout();
            this.tabUserEntry3.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbExportImage
            // 
            this.chbExportImage.AutoSize = true;
            this.chbExportImage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chbExportImage.Checked = true;
            this.chbExportImage.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.chbExportImage.ErrorProviderBuddy = null;
            this.chbExportImage.Location = new System.Drawing.Point(147, 306);
            this.chbExportImage.MaximumSize = new System.Drawing.Size(0, 0);
            this.chbExportImage.MinimumSize = new System.Drawing.Size(0, 0);
            this.chbExportImage.Name = "chbExportImage";
            this.chbExportImage.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.chbExportImage.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.chbExportImage.Size = new System.Drawing.Size(89, 17);
            this.chbExportImage.TabIndex = 8;
            this.chbExportImage.Text = "Export image";
            // 
            // chbLogVerticalAxis
            // 
            this.chbLogVerticalAxis.AutoSize = true;
            this.chbLogVerticalAxis.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chbLogVerticalAxis.Checked = true;
            this.chbLogVerticalAxis.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.chbLogVerticalAxis.ErrorProviderBuddy = null;
            this.chbLogVerticalAxis.Location = new System.Drawing.Point(147, 283);
            this.chbLogVerticalAxis.MaximumSize = new System.Drawing.Size(0, 0);
            this.chbLogVerticalAxis.MinimumSize = new System.Drawing.Size(0, 0);
            this.chbLogVerticalAxis.Name = "chbLogVerticalAxis";
            this.chbLogVerticalAxis.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.chbLogVerticalAxis.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.chbLogVerticalAxis.Size = new System.Drawing.Size(140, 17);
            this.chbLogVerticalAxis.TabIndex = 7;
            this.chbLogVerticalAxis.Text = "Logarithmic vertical axis";
            // 
            // txtLowerCoilHeight
            // 
            this.txtLowerCoilHeight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLowerCoilHeight.ButtonImage = null;
            this.txtLowerCoilHeight.DefaultValue = -1E+32D;
            this.txtLowerCoilHeight.ErrorProviderBuddy = null;
            this.txtLowerCoilHeight.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtLowerCoilHeight.Location = new System.Drawing.Point(146, 253);
            this.txtLowerCoilHeight.MaximumLength = 8;
            this.txtLowerCoilHeight.MaximumValue = -1E+32D;
            this.txtLowerCoilHeight.MinimumValue = 0D;
            this.txtLowerCoilHeight.MinimumValueInclusive = false;
            this.txtLowerCoilHeight.Name = "txtLowerCoilHeight";
            this.txtLowerCoilHeight.Size = new System.Drawing.Size(184, 21);
            this.txtLowerCoilHeight.TabIndex = 6;
            this.txtLowerCoilHeight.Units = "";
            // 
            // txtLowerCoilHeightT
            // 
            this.txtLowerCoilHeightT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLowerCoilHeightT.ButtonImage = null;
            this.txtLowerCoilHeightT.DefaultValue = -1E+32D;
            this.txtLowerCoilHeightT.ErrorProviderBuddy = null;
            this.txtLowerCoilHeightT.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtLowerCoilHeightT.Location = new System.Drawing.Point(141, 162);
            this.txtLowerCoilHeightT.MaximumLength = 16;
            this.txtLowerCoilHeightT.MaximumValue = -1E+32D;
            this.txtLowerCoilHeightT.MinimumValue = 0D;
            this.txtLowerCoilHeightT.MinimumValueInclusive = false;
            this.txtLowerCoilHeightT.Name = "txtLowerCoilHeightT";
            this.txtLowerCoilHeightT.Size = new System.Drawing.Size(189, 21);
            this.txtLowerCoilHeightT.TabIndex = 7;
            this.txtLowerCoilHeightT.Units = "";
            // 
            // txtPermissibleDev
            // 
            this.txtPermissibleDev.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPermissibleDev.ButtonImage = null;
            this.txtPermissibleDev.DefaultValue = 0D;
            this.txtPermissibleDev.ErrorProviderBuddy = this.txtPermissibleDev;
            this.txtPermissibleDev.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtPermissibleDev.Location = new System.Drawing.Point(141, 292);
            this.txtPermissibleDev.MaximumLength = 16;
            this.txtPermissibleDev.MaximumValue = 100D;
            this.txtPermissibleDev.MinimumValue = 0D;
            this.txtPermissibleDev.Name = "txtPermissibleDev";
            this.txtPermissibleDev.Size = new System.Drawing.Size(189, 21);
            this.txtPermissibleDev.TabIndex = 9;
            this.txtPermissibleDev.Units = "";
            // 
            // editRealControl10
            // 
            this.editRealControl10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editRealControl10.ButtonImage = null;
            this.editRealControl10.DefaultValue = -1E+32D;
            this.editRealControl10.ErrorProviderBuddy = null;
            this.editRealControl10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editRealControl10.Location = new System.Drawing.Point(137, 214);
            this.editRealControl10.MaximumLength = 32767;
            this.editRealControl10.MaximumValue = -1E+32D;
            this.editRealControl10.MinimumValue = -1E+32D;
            this.editRealControl10.Name = "editRealControl10";
            this.editRealControl10.Required = false;
            this.editRealControl10.Size = new System.Drawing.Size(248, 21);
            this.editRealControl10.TabIndex = 2;
            this.editRealControl10.Units = "";
            // 
            // editRealControl9
            // 
            this.editRealControl9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editRealControl9.ButtonImage = null;
            this.editRealControl9.DefaultValue = -1E+32D;
            this.editRealControl9.ErrorProviderBuddy = null;
            this.editRealControl9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editRealControl9.Location = new System.Drawing.Point(137, 239);
            this.editRealControl9.MaximumLength = 32767;
            this.editRealControl9.MaximumValue = -1E+32D;
            this.editRealControl9.MinimumValue = -1E+32D;
            this.editRealControl9.Name = "editRealControl9";
            this.editRealControl9.Required = false;
            this.editRealControl9.Size = new System.Drawing.Size(248, 21);
            this.editRealControl9.TabIndex = 10;
            this.editRealControl9.Units = "";
            // 
            // txtMean
            // 
            this.txtMean.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMean.ButtonImage = null;
            this.txtMean.DefaultValue = -1E+32D;
            this.txtMean.ErrorProviderBuddy = null;
            this.txtMean.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMean.Location = new System.Drawing.Point(154, 191);
            this.txtMean.MaximumLength = 16;
            this.txtMean.MaximumValue = -1E+32D;
            this.txtMean.MinimumValue = -1E+32D;
            this.txtMean.Name = "txtMean";
            this.txtMean.Required = false;
            this.txtMean.Size = new System.Drawing.Size(149, 21);
            this.txtMean.TabIndex = 4;
            this.txtMean.Units = "";
            this.txtMean.TextChanged += new System.EventHandler(this.editRealControlMean_TextChanged);
            // 
            // txtStDev
            // 
            this.txtStDev.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtStDev.ButtonImage = null;
            this.txtStDev.DefaultValue = -1E+32D;
            this.txtStDev.ErrorProviderBuddy = null;
            this.txtStDev.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtStDev.Location = new System.Drawing.Point(154, 216);
            this.txtStDev.MaximumLength = 32767;
            this.txtStDev.MaximumValue = -1E+32D;
            this.txtStDev.MinimumValue = 0D;
            this.txtStDev.MinimumValueInclusive = false;
            this.txtStDev.Name = "txtStDev";
            this.txtStDev.Required = false;
            this.txtStDev.Size = new System.Drawing.Size(149, 21);
            this.txtStDev.TabIndex = 5;
            this.txtStDev.Units = "";
            this.txtStDev.TextChanged += new System.EventHandler(this.editRealControlStandardDeviation_TextChanged);
            // 
            // txtDepthValue
            // 
            this.txtDepthValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDepthValue.ButtonImage = null;
            this.txtDepthValue.DefaultValue = -1E+32D;
            this.txtDepthValue.ErrorProviderBuddy = null;
            this.txtDepthValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtDepthValue.Location = new System.Drawing.Point(127, 14);
            this.txtDepthValue.MaximumLength = 32767;
            this.txtDepthValue.MaximumValue = -1E+32D;
            this.txtDepthValue.MinimumValue = 0D;
            this.txtDepthValue.Name = "txtDepthValue";
            this.txtDepthValue.Size = new System.Drawing.Size(203, 21);
            this.txtDepthValue.TabIndex = 0;
            this.txtDepthValue.Units = "";
            // 
            // txtMinSensorValue
            // 
            this.txtMinSensorValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMinSensorValue.ButtonImage = null;
            this.txtMinSensorValue.DefaultValue = -1E+32D;
            this.txtMinSensorValue.ErrorProviderBuddy = null;
            this.txtMinSensorValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMinSensorValue.Location = new System.Drawing.Point(15, 8);
            this.txtMinSensorValue.MaximumLength = 32767;
            this.txtMinSensorValue.MaximumValue = -1E+32D;
            this.txtMinSensorValue.MinimumValue = -1E+32D;
            this.txtMinSensorValue.Name = "txtMinSensorValue";
            this.txtMinSensorValue.Size = new System.Drawing.Size(180, 21);
            this.txtMinSensorValue.TabIndex = 0;
            this.txtMinSensorValue.Units = "";
            this.txtMinSensorValue.TextChanged += new System.EventHandler(this.txtMinSensorValue_TextChanged);
            // 
            // txtMaxSensorValue
            // 
            this.txtMaxSensorValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaxSensorValue.ButtonImage = null;
            this.txtMaxSensorValue.DefaultValue = -1E+32D;
            this.txtMaxSensorValue.ErrorProviderBuddy = null;
            this.txtMaxSensorValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMaxSensorValue.Location = new System.Drawing.Point(15, 33);
            this.txtMaxSensorValue.MaximumLength = 32767;
            this.txtMaxSensorValue.MaximumValue = -1E+32D;
            this.txtMaxSensorValue.MinimumValue = -1E+32D;
            this.txtMaxSensorValue.Name = "txtMaxSensorValue";
            this.txtMaxSensorValue.Size = new System.Drawing.Size(180, 21);
            this.txtMaxSensorValue.TabIndex = 1;
            this.txtMaxSensorValue.Units = "";
            this.txtMaxSensorValue.TextChanged += new System.EventHandler(this.txtMaxSensorValue_TextChanged);
            // 
            // txtMinDepthValue
            // 
            this.txtMinDepthValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMinDepthValue.ButtonImage = null;
            this.txtMinDepthValue.DefaultValue = -1E+32D;
            this.txtMinDepthValue.ErrorProviderBuddy = null;
            this.txtMinDepthValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMinDepthValue.Location = new System.Drawing.Point(150, 14);
            this.txtMinDepthValue.MaximumLength = 32767;
            this.txtMinDepthValue.MaximumValue = -1E+32D;
            this.txtMinDepthValue.MinimumValue = -1E+32D;
            this.txtMinDepthValue.Name = "txtMinDepthValue";
            this.txtMinDepthValue.Size = new System.Drawing.Size(180, 21);
            this.txtMinDepthValue.TabIndex = 0;
            this.txtMinDepthValue.Units = "";
            // 
            // txtMaxDepthValue
            // 
            this.txtMaxDepthValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaxDepthValue.ButtonImage = null;
            this.txtMaxDepthValue.DefaultValue = -1E+32D;
            this.txtMaxDepthValue.ErrorProviderBuddy = null;
            this.txtMaxDepthValue.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMaxDepthValue.Location = new System.Drawing.Point(150, 39);
            this.txtMaxDepthValue.MaximumLength = 32767;
            this.txtMaxDepthValue.MaximumValue = -1E+32D;
            this.txtMaxDepthValue.MinimumValue = -1E+32D;
            this.txtMaxDepthValue.Name = "txtMaxDepthValue";
            this.txtMaxDepthValue.Size = new System.Drawing.Size(180, 21);
            this.txtMaxDepthValue.TabIndex = 1;
            this.txtMaxDepthValue.Units = "";
            // 
            // cmbInstrument
            // 
            this.cmbInstrument.DataSource = null;
            this.cmbInstrument.DefaultValue = "EM61-MK2";
            this.cmbInstrument.ErrorProviderBuddy = null;
            this.cmbInstrument.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbInstrument.Force = true;
            this.cmbInstrument.Location = new System.Drawing.Point(147, 14);
            this.cmbInstrument.Name = "cmbInstrument";
            this.cmbInstrument.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbInstrument.Required = true;
            this.cmbInstrument.Size = new System.Drawing.Size(184, 21);
            this.cmbInstrument.TabIndex = 0;
            this.cmbInstrument.SelectedValueChanged += new System.EventHandler(this.Instrument_SelectedValueChanged);
            // 
            // cmbGraphType
            // 
            this.cmbGraphType.DataSource = null;
            this.cmbGraphType.DefaultValue = "Type curves only";
            this.cmbGraphType.ErrorProviderBuddy = null;
            this.cmbGraphType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbGraphType.Force = true;
            this.cmbGraphType.Location = new System.Drawing.Point(147, 40);
            this.cmbGraphType.Name = "cmbGraphType";
            this.cmbGraphType.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbGraphType.Required = true;
            this.cmbGraphType.Size = new System.Drawing.Size(184, 21);
            this.cmbGraphType.TabIndex = 1;
            this.cmbGraphType.SelectedValueChanged += new System.EventHandler(this.GraphType_SelectedValueChanged);
            // 
            // txtMunitionType
            // 
            this.txtMunitionType.DefaultValue = "";
            this.txtMunitionType.ErrorProviderBuddy = null;
            this.txtMunitionType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMunitionType.Location = new System.Drawing.Point(261, 66);
            this.txtMunitionType.Name = "txtMunitionType";
            this.txtMunitionType.Size = new System.Drawing.Size(70, 21);
            this.txtMunitionType.TabIndex = 34;
            this.txtMunitionType.Visible = false;
            // 
            // txtGate
            // 
            this.txtGate.DefaultValue = "";
            this.txtGate.ErrorProviderBuddy = null;
            this.txtGate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtGate.Location = new System.Drawing.Point(261, 155);
            this.txtGate.Name = "txtGate";
            this.txtGate.Size = new System.Drawing.Size(69, 21);
            this.txtGate.TabIndex = 35;
            this.txtGate.Visible = false;
            // 
            // txtMapNamePrefix
            // 
            this.txtMapNamePrefix.DefaultValue = "";
            this.txtMapNamePrefix.ErrorProviderBuddy = this.txtMapNamePrefix;
            this.txtMapNamePrefix.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMapNamePrefix.Location = new System.Drawing.Point(146, 332);
            this.txtMapNamePrefix.MaximumLength = 32;
            this.txtMapNamePrefix.Name = "txtMapNamePrefix";
            this.txtMapNamePrefix.Size = new System.Drawing.Size(184, 21);
            this.txtMapNamePrefix.TabIndex = 9;
            // 
            // fedTargetDatabase
            // 
            this.fedTargetDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedTargetDatabase.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.fedTargetDatabase.ErrorProviderBuddy = this.fedTargetDatabase;
            this.fedTargetDatabase.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.Optional;
            this.fedTargetDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Database,
        default(Ixritra.GX.Controls.Helpers.FileFilters)};
            this.fedTargetDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedTargetDatabase.Location = new System.Drawing.Point(141, 14);
            this.fedTargetDatabase.Name = "fedTargetDatabase";
            this.fedTargetDatabase.Size = new System.Drawing.Size(189, 21);
            this.fedTargetDatabase.TabIndex = 0;
            this.fedTargetDatabase.TextChanged += new System.EventHandler(this.TargetDatabase_TextChanged);
            // 
            // cmbGroup
            // 
            this.cmbGroup.DataSource = null;
            this.cmbGroup.DefaultValue = "";
            this.cmbGroup.ErrorProviderBuddy = this.cmbGroup;
            this.cmbGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbGroup.Force = true;
            this.cmbGroup.Location = new System.Drawing.Point(141, 39);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbGroup.Required = true;
            this.cmbGroup.Size = new System.Drawing.Size(189, 21);
            this.cmbGroup.TabIndex = 1;
            // 
            // cmbIDChannel
            // 
            this.cmbIDChannel.DataSource = null;
            this.cmbIDChannel.DefaultValue = "";
            this.cmbIDChannel.ErrorProviderBuddy = this.cmbIDChannel;
            this.cmbIDChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbIDChannel.Force = true;
            this.cmbIDChannel.Location = new System.Drawing.Point(141, 64);
            this.cmbIDChannel.Name = "cmbIDChannel";
            this.cmbIDChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbIDChannel.Required = true;
            this.cmbIDChannel.Size = new System.Drawing.Size(189, 21);
            this.cmbIDChannel.TabIndex = 2;
            // 
            // cmbMaskChannel
            // 
            this.cmbMaskChannel.DataSource = null;
            this.cmbMaskChannel.DefaultValue = "";
            this.cmbMaskChannel.ErrorProviderBuddy = this.cmbMaskChannel;
            this.cmbMaskChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbMaskChannel.Force = false;
            this.cmbMaskChannel.Location = new System.Drawing.Point(141, 89);
            this.cmbMaskChannel.Name = "cmbMaskChannel";
            this.cmbMaskChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbMaskChannel.Size = new System.Drawing.Size(189, 21);
            this.cmbMaskChannel.TabIndex = 3;
            // 
            // cmbDepthChannel
            // 
            this.cmbDepthChannel.DataSource = null;
            this.cmbDepthChannel.DefaultValue = "";
            this.cmbDepthChannel.ErrorProviderBuddy = null;
            this.cmbDepthChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbDepthChannel.Force = true;
            this.cmbDepthChannel.Location = new System.Drawing.Point(141, 114);
            this.cmbDepthChannel.Name = "cmbDepthChannel";
            this.cmbDepthChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbDepthChannel.Required = true;
            this.cmbDepthChannel.Size = new System.Drawing.Size(189, 21);
            this.cmbDepthChannel.TabIndex = 4;
            // 
            // txtGateT
            // 
            this.txtGateT.DefaultValue = "";
            this.txtGateT.ErrorProviderBuddy = null;
            this.txtGateT.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtGateT.Location = new System.Drawing.Point(240, 188);
            this.txtGateT.Name = "txtGateT";
            this.txtGateT.Size = new System.Drawing.Size(90, 21);
            this.txtGateT.TabIndex = 34;
            this.txtGateT.Visible = false;
            // 
            // fedSurvey
            // 
            this.fedSurvey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedSurvey.ErrorProviderBuddy = this.fedSurvey;
            this.fedSurvey.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.Optional;
            this.fedSurvey.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.Database};
            this.fedSurvey.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedSurvey.Location = new System.Drawing.Point(154, 141);
            this.fedSurvey.Name = "fedSurvey";
            this.fedSurvey.Required = false;
            this.fedSurvey.Size = new System.Drawing.Size(149, 21);
            this.fedSurvey.TabIndex = 2;
            this.fedSurvey.TextChanged += new System.EventHandler(this.SurveyGDB_FileTextChanged);
            // 
            // cmbGateS
            // 
            this.cmbGateS.DataSource = null;
            this.cmbGateS.DefaultValue = "";
            this.cmbGateS.ErrorProviderBuddy = null;
            this.cmbGateS.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbGateS.Force = true;
            this.cmbGateS.Location = new System.Drawing.Point(154, 166);
            this.cmbGateS.Name = "cmbGateS";
            this.cmbGateS.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbGateS.Size = new System.Drawing.Size(149, 21);
            this.cmbGateS.TabIndex = 3;
            this.cmbGateS.SelectedValueChanged += new System.EventHandler(this.comboBoxControlResponseChannel_S_SelectedValueChanged);
            // 
            // txtMultiplier
            // 
            this.txtMultiplier.DefaultValue = "";
            this.txtMultiplier.ErrorProviderBuddy = null;
            this.txtMultiplier.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMultiplier.Location = new System.Drawing.Point(154, 30);
            this.txtMultiplier.Name = "txtMultiplier";
            this.txtMultiplier.Required = false;
            this.txtMultiplier.Size = new System.Drawing.Size(149, 21);
            this.txtMultiplier.TabIndex = 0;
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 437);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(392, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(218, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 13;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(297, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 14;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabCurveInput);
            this.tabControlMain.Controls.Add(this.tabTargetDatabase);
            this.tabControlMain.Controls.Add(this.tabNoiseInput);
            this.tabControlMain.Controls.Add(this.tabUserEntry1);
            this.tabControlMain.Controls.Add(this.tabUserEntry2);
            this.tabControlMain.Controls.Add(this.tabUserEntry3);
            this.tabControlMain.Location = new System.Drawing.Point(17, 15);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(359, 410);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.tabControlMain_ControlAdded);
            // 
            // tabCurveInput
            // 
            this.tabCurveInput.BackColor = System.Drawing.Color.Transparent;
            this.tabCurveInput.Controls.Add(this.lblLowerCoilHeight);
            this.tabCurveInput.Controls.Add(this.txtLowerCoilHeight);
            this.tabCurveInput.Controls.Add(this.chbExportImage);
            this.tabCurveInput.Controls.Add(this.chbLogVerticalAxis);
            this.tabCurveInput.Controls.Add(this.txtGate);
            this.tabCurveInput.Controls.Add(this.txtMunitionType);
            this.tabCurveInput.Controls.Add(this.btnBelowGround);
            this.tabCurveInput.Controls.Add(this.txtMapNamePrefix);
            this.tabCurveInput.Controls.Add(this.btnBelowCoil);
            this.tabCurveInput.Controls.Add(this.lblAdditionalParameters);
            this.tabCurveInput.Controls.Add(this.lblDepthDatum);
            this.tabCurveInput.Controls.Add(this.lblMapNamePrefix);
            this.tabCurveInput.Controls.Add(this.lblGate);
            this.tabCurveInput.Controls.Add(this.lblGraphType);
            this.tabCurveInput.Controls.Add(this.lblMunitionType);
            this.tabCurveInput.Controls.Add(this.clbGate);
            this.tabCurveInput.Controls.Add(this.cmbGraphType);
            this.tabCurveInput.Controls.Add(this.clbMunitionType);
            this.tabCurveInput.Controls.Add(this.cmbInstrument);
            this.tabCurveInput.Controls.Add(this.lblInstrument);
            this.tabCurveInput.Location = new System.Drawing.Point(4, 22);
            this.tabCurveInput.Name = "tabCurveInput";
            this.tabCurveInput.Padding = new System.Windows.Forms.Padding(3);
            this.tabCurveInput.Size = new System.Drawing.Size(351, 384);
            this.tabCurveInput.TabIndex = 0;
            this.tabCurveInput.Text = "Curve Input";
            this.tabCurveInput.UseVisualStyleBackColor = true;
            // 
            // lblLowerCoilHeight
            // 
            this.lblLowerCoilHeight.BuddyControl = this.txtLowerCoilHeight;
            this.lblLowerCoilHeight.Location = new System.Drawing.Point(16, 256);
            this.lblLowerCoilHeight.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLowerCoilHeight.Name = "lblLowerCoilHeight";
            this.lblLowerCoilHeight.Size = new System.Drawing.Size(120, 13);
            this.lblLowerCoilHeight.TabIndex = 48;
            this.lblLowerCoilHeight.Text = "Lower coil height (unit):";
            // 
            // btnBelowGround
            // 
            this.btnBelowGround.AutoSize = true;
            this.btnBelowGround.Location = new System.Drawing.Point(240, 229);
            this.btnBelowGround.Name = "btnBelowGround";
            this.btnBelowGround.Size = new System.Drawing.Size(90, 17);
            this.btnBelowGround.TabIndex = 5;
            this.btnBelowGround.Text = "Below ground";
            this.btnBelowGround.UseVisualStyleBackColor = true;
            this.btnBelowGround.Click += new System.EventHandler(this.radioButtonMunitionDepthDatum_Click);
            this.btnBelowGround.CheckedChanged += new System.EventHandler(this.radioButtonMunitionDepthDatum_Click);
            // 
            // btnBelowCoil
            // 
            this.btnBelowCoil.AutoSize = true;
            this.btnBelowCoil.Location = new System.Drawing.Point(147, 229);
            this.btnBelowCoil.Name = "btnBelowCoil";
            this.btnBelowCoil.Size = new System.Drawing.Size(71, 17);
            this.btnBelowCoil.TabIndex = 4;
            this.btnBelowCoil.Text = "Below coil";
            this.btnBelowCoil.UseVisualStyleBackColor = true;
            this.btnBelowCoil.CheckedChanged += new System.EventHandler(this.radioButtonMunitionDepthDatum_Click);
            // 
            // lblAdditionalParameters
            // 
            this.lblAdditionalParameters.AutoSize = true;
            this.lblAdditionalParameters.Location = new System.Drawing.Point(16, 281);
            this.lblAdditionalParameters.Name = "lblAdditionalParameters";
            this.lblAdditionalParameters.Size = new System.Drawing.Size(116, 13);
            this.lblAdditionalParameters.TabIndex = 20;
            this.lblAdditionalParameters.Text = "Additional parameters:";
            // 
            // lblDepthDatum
            // 
            this.lblDepthDatum.BuddyControl = this.txtLowerCoilHeight;
            this.lblDepthDatum.Location = new System.Drawing.Point(16, 231);
            this.lblDepthDatum.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDepthDatum.Name = "lblDepthDatum";
            this.lblDepthDatum.Size = new System.Drawing.Size(120, 13);
            this.lblDepthDatum.TabIndex = 18;
            this.lblDepthDatum.Text = "Munitions graph datum:";
            // 
            // lblMapNamePrefix
            // 
            this.lblMapNamePrefix.BuddyControl = this.txtMapNamePrefix;
            this.lblMapNamePrefix.Location = new System.Drawing.Point(15, 335);
            this.lblMapNamePrefix.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMapNamePrefix.Name = "lblMapNamePrefix";
            this.lblMapNamePrefix.Size = new System.Drawing.Size(91, 13);
            this.lblMapNamePrefix.TabIndex = 10;
            this.lblMapNamePrefix.Text = "Map name prefix:";
            // 
            // lblGate
            // 
            this.lblGate.BuddyControl = this.txtGate;
            this.lblGate.Location = new System.Drawing.Point(16, 155);
            this.lblGate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGate.Name = "lblGate";
            this.lblGate.Size = new System.Drawing.Size(98, 13);
            this.lblGate.TabIndex = 6;
            this.lblGate.Text = "Response channel:";
            // 
            // lblGraphType
            // 
            this.lblGraphType.BuddyControl = this.cmbGraphType;
            this.lblGraphType.Location = new System.Drawing.Point(16, 43);
            this.lblGraphType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGraphType.Name = "lblGraphType";
            this.lblGraphType.Size = new System.Drawing.Size(65, 13);
            this.lblGraphType.TabIndex = 4;
            this.lblGraphType.Text = "Graph type:";
            // 
            // lblMunitionType
            // 
            this.lblMunitionType.BuddyControl = this.txtMunitionType;
            this.lblMunitionType.Location = new System.Drawing.Point(16, 66);
            this.lblMunitionType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMunitionType.Name = "lblMunitionType";
            this.lblMunitionType.Size = new System.Drawing.Size(81, 13);
            this.lblMunitionType.TabIndex = 2;
            this.lblMunitionType.Text = "Munitions type:";
            // 
            // clbGate
            // 
            this.clbGate.CheckOnClick = true;
            this.clbGate.FormattingEnabled = true;
            this.clbGate.Location = new System.Drawing.Point(147, 155);
            this.clbGate.Name = "clbGate";
            this.clbGate.Size = new System.Drawing.Size(184, 68);
            this.clbGate.TabIndex = 3;
            this.clbGate.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ResponseChannel_ItemCheck);
            // 
            // clbMunitionType
            // 
            this.clbMunitionType.CheckOnClick = true;
            this.clbMunitionType.FormattingEnabled = true;
            this.clbMunitionType.Location = new System.Drawing.Point(147, 66);
            this.clbMunitionType.Name = "clbMunitionType";
            this.clbMunitionType.Size = new System.Drawing.Size(184, 84);
            this.clbMunitionType.TabIndex = 2;
            // 
            // lblInstrument
            // 
            this.lblInstrument.BuddyControl = this.cmbInstrument;
            this.lblInstrument.Location = new System.Drawing.Point(16, 17);
            this.lblInstrument.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblInstrument.Name = "lblInstrument";
            this.lblInstrument.Size = new System.Drawing.Size(64, 13);
            this.lblInstrument.TabIndex = 0;
            this.lblInstrument.Text = "Instrument:";
            // 
            // tabTargetDatabase
            // 
            this.tabTargetDatabase.BackColor = System.Drawing.Color.Transparent;
            this.tabTargetDatabase.Controls.Add(this.lblLowerCoilHeightT);
            this.tabTargetDatabase.Controls.Add(this.txtGateT);
            this.tabTargetDatabase.Controls.Add(this.lblDepthDatumT);
            this.tabTargetDatabase.Controls.Add(this.txtLowerCoilHeightT);
            this.tabTargetDatabase.Controls.Add(this.dgvGateT);
            this.tabTargetDatabase.Controls.Add(this.lblGateT);
            this.tabTargetDatabase.Controls.Add(this.btnBelowGroundT);
            this.tabTargetDatabase.Controls.Add(this.lblDepthChannel);
            this.tabTargetDatabase.Controls.Add(this.btnBelowCoilT);
            this.tabTargetDatabase.Controls.Add(this.cmbDepthChannel);
            this.tabTargetDatabase.Controls.Add(this.lblMaskChannel);
            this.tabTargetDatabase.Controls.Add(this.cmbMaskChannel);
            this.tabTargetDatabase.Controls.Add(this.lblIDChannel);
            this.tabTargetDatabase.Controls.Add(this.cmbIDChannel);
            this.tabTargetDatabase.Controls.Add(this.lblGroup);
            this.tabTargetDatabase.Controls.Add(this.cmbGroup);
            this.tabTargetDatabase.Controls.Add(this.lblTargetDatabase);
            this.tabTargetDatabase.Controls.Add(this.fedTargetDatabase);
            this.tabTargetDatabase.Controls.Add(this.txtPermissibleDev);
            this.tabTargetDatabase.Controls.Add(this.lblPermissibleDev);
            this.tabTargetDatabase.Location = new System.Drawing.Point(4, 22);
            this.tabTargetDatabase.Name = "tabTargetDatabase";
            this.tabTargetDatabase.Padding = new System.Windows.Forms.Padding(3);
            this.tabTargetDatabase.Size = new System.Drawing.Size(351, 384);
            this.tabTargetDatabase.TabIndex = 1;
            this.tabTargetDatabase.Text = "Target Database";
            this.tabTargetDatabase.UseVisualStyleBackColor = true;
            // 
            // lblLowerCoilHeightT
            // 
            this.lblLowerCoilHeightT.BuddyControl = this.txtLowerCoilHeightT;
            this.lblLowerCoilHeightT.Location = new System.Drawing.Point(16, 165);
            this.lblLowerCoilHeightT.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLowerCoilHeightT.Name = "lblLowerCoilHeightT";
            this.lblLowerCoilHeightT.Size = new System.Drawing.Size(120, 13);
            this.lblLowerCoilHeightT.TabIndex = 4;
            this.lblLowerCoilHeightT.Text = "Lower coil height (unit):";
            // 
            // lblDepthDatumT
            // 
            this.lblDepthDatumT.BuddyControl = this.txtLowerCoilHeightT;
            this.lblDepthDatumT.Location = new System.Drawing.Point(16, 142);
            this.lblDepthDatumT.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDepthDatumT.Name = "lblDepthDatumT";
            this.lblDepthDatumT.Size = new System.Drawing.Size(73, 13);
            this.lblDepthDatumT.TabIndex = 25;
            this.lblDepthDatumT.Text = "Depth datum:";
            // 
            // dgvGateT
            // 
            this.dgvGateT.AllowUserToAddRows = false;
            this.dgvGateT.AllowUserToDeleteRows = false;
            this.dgvGateT.AllowUserToResizeRows = false;
            this.dgvGateT.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvGateT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvGateT.CausesValidation = false;
            this.dgvGateT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGateT.ColumnHeadersVisible = false;
            this.dgvGateT.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GateNameChannelTarget,
            this.GateValueChannelTarget});
            this.dgvGateT.Location = new System.Drawing.Point(141, 188);
            this.dgvGateT.MultiSelect = false;
            this.dgvGateT.Name = "dgvGateT";
            this.dgvGateT.RowHeadersVisible = false;
            this.dgvGateT.ShowCellErrors = false;
            this.dgvGateT.ShowRowErrors = false;
            this.dgvGateT.Size = new System.Drawing.Size(189, 99);
            this.dgvGateT.TabIndex = 8;
            // 
            // GateNameChannelTarget
            // 
            this.GateNameChannelTarget.HeaderText = "Gate Name";
            this.GateNameChannelTarget.Name = "GateNameChannelTarget";
            this.GateNameChannelTarget.ReadOnly = true;
            this.GateNameChannelTarget.Width = 85;
            // 
            // GateValueChannelTarget
            // 
            this.GateValueChannelTarget.HeaderText = "Channel Target";
            this.GateValueChannelTarget.Name = "GateValueChannelTarget";
            this.GateValueChannelTarget.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.GateValueChannelTarget.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // lblGateT
            // 
            this.lblGateT.BuddyControl = this.txtGateT;
            this.lblGateT.Location = new System.Drawing.Point(16, 188);
            this.lblGateT.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGateT.Name = "lblGateT";
            this.lblGateT.Size = new System.Drawing.Size(98, 13);
            this.lblGateT.TabIndex = 11;
            this.lblGateT.Text = "Response channel:";
            // 
            // btnBelowGroundT
            // 
            this.btnBelowGroundT.AutoSize = true;
            this.btnBelowGroundT.Location = new System.Drawing.Point(240, 140);
            this.btnBelowGroundT.Name = "btnBelowGroundT";
            this.btnBelowGroundT.Size = new System.Drawing.Size(90, 17);
            this.btnBelowGroundT.TabIndex = 6;
            this.btnBelowGroundT.Text = "Below ground";
            this.btnBelowGroundT.UseVisualStyleBackColor = true;
            this.btnBelowGroundT.CheckedChanged += new System.EventHandler(this.radioButtonDepthDatum_Click);
            // 
            // lblDepthChannel
            // 
            this.lblDepthChannel.BuddyControl = this.cmbDepthChannel;
            this.lblDepthChannel.Location = new System.Drawing.Point(16, 117);
            this.lblDepthChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDepthChannel.Name = "lblDepthChannel";
            this.lblDepthChannel.Size = new System.Drawing.Size(80, 13);
            this.lblDepthChannel.TabIndex = 9;
            this.lblDepthChannel.Text = "Depth channel:";
            // 
            // btnBelowCoilT
            // 
            this.btnBelowCoilT.AutoSize = true;
            this.btnBelowCoilT.Location = new System.Drawing.Point(141, 140);
            this.btnBelowCoilT.Name = "btnBelowCoilT";
            this.btnBelowCoilT.Size = new System.Drawing.Size(71, 17);
            this.btnBelowCoilT.TabIndex = 5;
            this.btnBelowCoilT.Text = "Below coil";
            this.btnBelowCoilT.UseVisualStyleBackColor = true;
            this.btnBelowCoilT.CheckedChanged += new System.EventHandler(this.radioButtonDepthDatum_Click);
            // 
            // lblMaskChannel
            // 
            this.lblMaskChannel.BuddyControl = this.cmbMaskChannel;
            this.lblMaskChannel.Location = new System.Drawing.Point(16, 92);
            this.lblMaskChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaskChannel.Name = "lblMaskChannel";
            this.lblMaskChannel.Size = new System.Drawing.Size(75, 13);
            this.lblMaskChannel.TabIndex = 7;
            this.lblMaskChannel.Text = "Mask channel:";
            // 
            // lblIDChannel
            // 
            this.lblIDChannel.BuddyControl = this.cmbIDChannel;
            this.lblIDChannel.Location = new System.Drawing.Point(16, 67);
            this.lblIDChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIDChannel.Name = "lblIDChannel";
            this.lblIDChannel.Size = new System.Drawing.Size(62, 13);
            this.lblIDChannel.TabIndex = 5;
            this.lblIDChannel.Text = "ID channel:";
            // 
            // lblGroup
            // 
            this.lblGroup.BuddyControl = this.cmbGroup;
            this.lblGroup.Location = new System.Drawing.Point(16, 42);
            this.lblGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(40, 13);
            this.lblGroup.TabIndex = 3;
            this.lblGroup.Text = "Group:";
            // 
            // lblTargetDatabase
            // 
            this.lblTargetDatabase.BuddyControl = this.fedTargetDatabase;
            this.lblTargetDatabase.Location = new System.Drawing.Point(16, 17);
            this.lblTargetDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetDatabase.Name = "lblTargetDatabase";
            this.lblTargetDatabase.Size = new System.Drawing.Size(38, 13);
            this.lblTargetDatabase.TabIndex = 0;
            this.lblTargetDatabase.Text = "Name:";
            // 
            // lblPermissibleDev
            // 
            this.lblPermissibleDev.AutoSize = false;
            this.lblPermissibleDev.BuddyControl = this.txtPermissibleDev;
            this.lblPermissibleDev.Location = new System.Drawing.Point(16, 295);
            this.lblPermissibleDev.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPermissibleDev.Name = "lblPermissibleDev";
            this.lblPermissibleDev.Size = new System.Drawing.Size(80, 47);
            this.lblPermissibleDev.TabIndex = 15;
            this.lblPermissibleDev.Text = "Permissible deviation (%):";
            // 
            // tabNoiseInput
            // 
            this.tabNoiseInput.BackColor = System.Drawing.Color.Transparent;
            this.tabNoiseInput.Controls.Add(this.groupBoxNoiseCalculation);
            this.tabNoiseInput.Controls.Add(this.groupBox1);
            this.tabNoiseInput.Location = new System.Drawing.Point(4, 22);
            this.tabNoiseInput.Name = "tabNoiseInput";
            this.tabNoiseInput.Padding = new System.Windows.Forms.Padding(3);
            this.tabNoiseInput.Size = new System.Drawing.Size(351, 384);
            this.tabNoiseInput.TabIndex = 2;
            this.tabNoiseInput.Text = "Noise Input";
            this.tabNoiseInput.UseVisualStyleBackColor = true;
            // 
            // groupBoxNoiseCalculation
            // 
            this.groupBoxNoiseCalculation.Controls.Add(this.lblGateS);
            this.groupBoxNoiseCalculation.Controls.Add(this.grpGateNameNoise);
            this.groupBoxNoiseCalculation.Controls.Add(this.lblGateN);
            this.groupBoxNoiseCalculation.Controls.Add(this.lblMean);
            this.groupBoxNoiseCalculation.Controls.Add(this.lsbGateN);
            this.groupBoxNoiseCalculation.Controls.Add(this.lblStDev);
            this.groupBoxNoiseCalculation.Controls.Add(this.labelSurvey);
            this.groupBoxNoiseCalculation.Controls.Add(this.btnCalculate);
            this.groupBoxNoiseCalculation.Controls.Add(this.btnSurveyGDB);
            this.groupBoxNoiseCalculation.Controls.Add(this.btnSurveyGRD);
            this.groupBoxNoiseCalculation.Controls.Add(this.fedSurvey);
            this.groupBoxNoiseCalculation.Controls.Add(this.cmbGateS);
            this.groupBoxNoiseCalculation.Controls.Add(this.txtStDev);
            this.groupBoxNoiseCalculation.Controls.Add(this.txtMean);
            this.groupBoxNoiseCalculation.Location = new System.Drawing.Point(6, 6);
            this.groupBoxNoiseCalculation.Name = "groupBoxNoiseCalculation";
            this.groupBoxNoiseCalculation.Size = new System.Drawing.Size(324, 274);
            this.groupBoxNoiseCalculation.TabIndex = 0;
            this.groupBoxNoiseCalculation.TabStop = false;
            this.groupBoxNoiseCalculation.Text = "Noise Calculation";
            // 
            // lblGateS
            // 
            this.lblGateS.BuddyControl = this.cmbGateS;
            this.lblGateS.Location = new System.Drawing.Point(16, 169);
            this.lblGateS.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGateS.Name = "lblGateS";
            this.lblGateS.Size = new System.Drawing.Size(98, 13);
            this.lblGateS.TabIndex = 51;
            this.lblGateS.Text = "Response channel:";
            // 
            // grpGateNameNoise
            // 
            this.grpGateNameNoise.Location = new System.Drawing.Point(6, 96);
            this.grpGateNameNoise.Name = "grpGateNameNoise";
            this.grpGateNameNoise.SeparatorLook = true;
            this.grpGateNameNoise.Size = new System.Drawing.Size(312, 20);
            this.grpGateNameNoise.TabIndex = 2;
            this.grpGateNameNoise.TabStop = false;
            this.grpGateNameNoise.Text = "No Gate Selected";
            // 
            // lblGateN
            // 
            this.lblGateN.AutoSize = true;
            this.lblGateN.Location = new System.Drawing.Point(16, 21);
            this.lblGateN.Name = "lblGateN";
            this.lblGateN.Size = new System.Drawing.Size(75, 13);
            this.lblGateN.TabIndex = 0;
            this.lblGateN.Text = "Gate selector:";
            // 
            // lblMean
            // 
            this.lblMean.BuddyControl = this.txtMean;
            this.lblMean.Location = new System.Drawing.Point(16, 194);
            this.lblMean.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMean.Name = "lblMean";
            this.lblMean.Size = new System.Drawing.Size(54, 13);
            this.lblMean.TabIndex = 44;
            this.lblMean.Text = "Mean (µ):";
            // 
            // lsbGateN
            // 
            this.lsbGateN.FormattingEnabled = true;
            this.lsbGateN.Location = new System.Drawing.Point(155, 21);
            this.lsbGateN.Name = "lsbGateN";
            this.lsbGateN.Size = new System.Drawing.Size(149, 69);
            this.lsbGateN.TabIndex = 0;
            this.lsbGateN.SelectedIndexChanged += new System.EventHandler(this.listBoxGateSelectorNoise_SelectedIndexChanged);
            // 
            // lblStDev
            // 
            this.lblStDev.BuddyControl = this.txtStDev;
            this.lblStDev.Location = new System.Drawing.Point(16, 219);
            this.lblStDev.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblStDev.Name = "lblStDev";
            this.lblStDev.Size = new System.Drawing.Size(119, 13);
            this.lblStDev.TabIndex = 42;
            this.lblStDev.Text = "Standard deviation (σ):";
            // 
            // labelSurvey
            // 
            this.labelSurvey.BuddyControl = this.fedSurvey;
            this.labelSurvey.Location = new System.Drawing.Point(16, 144);
            this.labelSurvey.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelSurvey.Name = "labelSurvey";
            this.labelSurvey.Size = new System.Drawing.Size(66, 13);
            this.labelSurvey.TabIndex = 10;
            this.labelSurvey.Text = "Survey gdb:";
            // 
            // btnCalculate
            // 
            this.btnCalculate.BackColor = System.Drawing.SystemColors.Control;
            this.btnCalculate.Location = new System.Drawing.Point(228, 239);
            this.btnCalculate.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.btnCalculate.MaximumSize = new System.Drawing.Size(10000, 23);
            this.btnCalculate.MinimumSize = new System.Drawing.Size(20, 23);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.btnCalculate.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.btnCalculate.Size = new System.Drawing.Size(75, 23);
            this.btnCalculate.TabIndex = 6;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // btnSurveyGDB
            // 
            this.btnSurveyGDB.AutoSize = true;
            this.btnSurveyGDB.Checked = true;
            this.btnSurveyGDB.Location = new System.Drawing.Point(154, 116);
            this.btnSurveyGDB.Name = "btnSurveyGDB";
            this.btnSurveyGDB.Size = new System.Drawing.Size(71, 17);
            this.btnSurveyGDB.TabIndex = 1;
            this.btnSurveyGDB.TabStop = true;
            this.btnSurveyGDB.Text = "Database";
            this.btnSurveyGDB.UseVisualStyleBackColor = true;
            this.btnSurveyGDB.CheckedChanged += new System.EventHandler(this.SetPanelSurveyDataSource);
            // 
            // btnSurveyGRD
            // 
            this.btnSurveyGRD.AutoSize = true;
            this.btnSurveyGRD.Location = new System.Drawing.Point(259, 116);
            this.btnSurveyGRD.Name = "btnSurveyGRD";
            this.btnSurveyGRD.Size = new System.Drawing.Size(44, 17);
            this.btnSurveyGRD.TabIndex = 3;
            this.btnSurveyGRD.Text = "Grid";
            this.btnSurveyGRD.UseVisualStyleBackColor = true;
            this.btnSurveyGRD.CheckedChanged += new System.EventHandler(this.SetPanelSurveyDataSource);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtMultiplier);
            this.groupBox1.Controls.Add(this.labelMultiplierExample);
            this.groupBox1.Controls.Add(this.lblMultiplier);
            this.groupBox1.Location = new System.Drawing.Point(6, 286);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(324, 84);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Noise Line(s) on the Map (µ+Rσ)";
            // 
            // labelMultiplierExample
            // 
            this.labelMultiplierExample.AutoSize = true;
            this.labelMultiplierExample.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelMultiplierExample.Location = new System.Drawing.Point(151, 53);
            this.labelMultiplierExample.Name = "labelMultiplierExample";
            this.labelMultiplierExample.Size = new System.Drawing.Size(122, 13);
            this.labelMultiplierExample.TabIndex = 2;
            this.labelMultiplierExample.Text = "Example: 1, 2, 3.2, 4, 5";
            // 
            // lblMultiplier
            // 
            this.lblMultiplier.Location = new System.Drawing.Point(16, 33);
            this.lblMultiplier.Name = "lblMultiplier";
            this.lblMultiplier.Size = new System.Drawing.Size(113, 34);
            this.lblMultiplier.TabIndex = 0;
            this.lblMultiplier.Text = "Multiplier(s) for noise level (R):";
            // 
            // tabUserEntry1
            // 
            this.tabUserEntry1.BackColor = System.Drawing.Color.Transparent;
            this.tabUserEntry1.Controls.Add(this.dgvGateST);
            this.tabUserEntry1.Controls.Add(this.lblGateST);
            this.tabUserEntry1.Controls.Add(this.txtDepthValue);
            this.tabUserEntry1.Controls.Add(this.lblDepthValue);
            this.tabUserEntry1.Location = new System.Drawing.Point(4, 22);
            this.tabUserEntry1.Name = "tabUserEntry1";
            this.tabUserEntry1.Padding = new System.Windows.Forms.Padding(3);
            this.tabUserEntry1.Size = new System.Drawing.Size(351, 384);
            this.tabUserEntry1.TabIndex = 3;
            this.tabUserEntry1.Text = "User Entry";
            this.tabUserEntry1.UseVisualStyleBackColor = true;
            // 
            // dgvGateST
            // 
            this.dgvGateST.AllowUserToAddRows = false;
            this.dgvGateST.AllowUserToDeleteRows = false;
            this.dgvGateST.AllowUserToResizeRows = false;
            this.dgvGateST.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvGateST.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvGateST.CausesValidation = false;
            this.dgvGateST.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGateST.ColumnHeadersVisible = false;
            this.dgvGateST.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.dgvGateST.Location = new System.Drawing.Point(127, 40);
            this.dgvGateST.MultiSelect = false;
            this.dgvGateST.Name = "dgvGateST";
            this.dgvGateST.RowHeadersVisible = false;
            this.dgvGateST.ShowCellErrors = false;
            this.dgvGateST.ShowRowErrors = false;
            this.dgvGateST.Size = new System.Drawing.Size(203, 99);
            this.dgvGateST.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Gate Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Channel Target";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // lblGateST
            // 
            this.lblGateST.BuddyControl = this.txtDepthValue;
            this.lblGateST.Location = new System.Drawing.Point(16, 40);
            this.lblGateST.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGateST.Name = "lblGateST";
            this.lblGateST.Size = new System.Drawing.Size(100, 13);
            this.lblGateST.TabIndex = 23;
            this.lblGateST.Text = "Response value(s):";
            // 
            // lblDepthValue
            // 
            this.lblDepthValue.BuddyControl = this.txtDepthValue;
            this.lblDepthValue.Location = new System.Drawing.Point(16, 17);
            this.lblDepthValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDepthValue.Name = "lblDepthValue";
            this.lblDepthValue.Size = new System.Drawing.Size(69, 13);
            this.lblDepthValue.TabIndex = 19;
            this.lblDepthValue.Text = "Depth value:";
            // 
            // tabUserEntry2
            // 
            this.tabUserEntry2.BackColor = System.Drawing.Color.Transparent;
            this.tabUserEntry2.Controls.Add(this.panelSensorData);
            this.tabUserEntry2.Controls.Add(this.lsbGateSV);
            this.tabUserEntry2.Controls.Add(this.lblMaxSensorValue);
            this.tabUserEntry2.Controls.Add(this.grpGateNameSensor);
            this.tabUserEntry2.Controls.Add(this.lblGateSV);
            this.tabUserEntry2.Controls.Add(this.lblMinSensorValue);
            this.tabUserEntry2.Location = new System.Drawing.Point(4, 22);
            this.tabUserEntry2.Name = "tabUserEntry2";
            this.tabUserEntry2.Padding = new System.Windows.Forms.Padding(3);
            this.tabUserEntry2.Size = new System.Drawing.Size(351, 384);
            this.tabUserEntry2.TabIndex = 5;
            this.tabUserEntry2.Text = "User Entry";
            this.tabUserEntry2.UseVisualStyleBackColor = true;
            // 
            // panelSensorData
            // 
            this.panelSensorData.Controls.Add(this.txtMinSensorValue);
            this.panelSensorData.Controls.Add(this.txtMaxSensorValue);
            this.panelSensorData.Location = new System.Drawing.Point(135, 114);
            this.panelSensorData.Name = "panelSensorData";
            this.panelSensorData.Size = new System.Drawing.Size(210, 59);
            this.panelSensorData.TabIndex = 1;
            // 
            // lsbGateSV
            // 
            this.lsbGateSV.FormattingEnabled = true;
            this.lsbGateSV.Location = new System.Drawing.Point(150, 14);
            this.lsbGateSV.Name = "lsbGateSV";
            this.lsbGateSV.Size = new System.Drawing.Size(180, 69);
            this.lsbGateSV.TabIndex = 0;
            this.lsbGateSV.SelectedIndexChanged += new System.EventHandler(this.listBoxGateSelectorSensor_SelectedIndexChanged);
            // 
            // lblMaxSensorValue
            // 
            this.lblMaxSensorValue.BuddyControl = this.txtMaxSensorValue;
            this.lblMaxSensorValue.Location = new System.Drawing.Point(16, 150);
            this.lblMaxSensorValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaxSensorValue.Name = "lblMaxSensorValue";
            this.lblMaxSensorValue.Size = new System.Drawing.Size(95, 13);
            this.lblMaxSensorValue.TabIndex = 24;
            this.lblMaxSensorValue.Text = "Max sensor value:";
            // 
            // grpGateNameSensor
            // 
            this.grpGateNameSensor.Location = new System.Drawing.Point(6, 94);
            this.grpGateNameSensor.Name = "grpGateNameSensor";
            this.grpGateNameSensor.SeparatorLook = true;
            this.grpGateNameSensor.Size = new System.Drawing.Size(324, 23);
            this.grpGateNameSensor.TabIndex = 19;
            this.grpGateNameSensor.TabStop = false;
            this.grpGateNameSensor.Text = "No Gate Selected";
            // 
            // lblGateSV
            // 
            this.lblGateSV.BuddyControl = null;
            this.lblGateSV.Location = new System.Drawing.Point(16, 14);
            this.lblGateSV.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGateSV.Name = "lblGateSV";
            this.lblGateSV.Size = new System.Drawing.Size(75, 13);
            this.lblGateSV.TabIndex = 18;
            this.lblGateSV.Text = "Gate selector:";
            // 
            // lblMinSensorValue
            // 
            this.lblMinSensorValue.BuddyControl = this.txtMinSensorValue;
            this.lblMinSensorValue.Location = new System.Drawing.Point(16, 125);
            this.lblMinSensorValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMinSensorValue.Name = "lblMinSensorValue";
            this.lblMinSensorValue.Size = new System.Drawing.Size(91, 13);
            this.lblMinSensorValue.TabIndex = 15;
            this.lblMinSensorValue.Text = "Min sensor value:";
            // 
            // tabUserEntry3
            // 
            this.tabUserEntry3.BackColor = System.Drawing.Color.Transparent;
            this.tabUserEntry3.Controls.Add(this.txtMaxDepthValue);
            this.tabUserEntry3.Controls.Add(this.lblMaxDepthValue);
            this.tabUserEntry3.Controls.Add(this.txtMinDepthValue);
            this.tabUserEntry3.Controls.Add(this.lblMinDepthValue);
            this.tabUserEntry3.Location = new System.Drawing.Point(4, 22);
            this.tabUserEntry3.Name = "tabUserEntry3";
            this.tabUserEntry3.Padding = new System.Windows.Forms.Padding(3);
            this.tabUserEntry3.Size = new System.Drawing.Size(351, 384);
            this.tabUserEntry3.TabIndex = 4;
            this.tabUserEntry3.Text = "User Entry";
            this.tabUserEntry3.UseVisualStyleBackColor = true;
            // 
            // lblMaxDepthValue
            // 
            this.lblMaxDepthValue.BuddyControl = this.txtMaxDepthValue;
            this.lblMaxDepthValue.Location = new System.Drawing.Point(16, 42);
            this.lblMaxDepthValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaxDepthValue.Name = "lblMaxDepthValue";
            this.lblMaxDepthValue.Size = new System.Drawing.Size(91, 13);
            this.lblMaxDepthValue.TabIndex = 25;
            this.lblMaxDepthValue.Text = "Max depth value:";
            // 
            // lblMinDepthValue
            // 
            this.lblMinDepthValue.BuddyControl = this.txtMinDepthValue;
            this.lblMinDepthValue.Location = new System.Drawing.Point(16, 17);
            this.lblMinDepthValue.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMinDepthValue.Name = "lblMinDepthValue";
            this.lblMinDepthValue.Size = new System.Drawing.Size(87, 13);
            this.lblMinDepthValue.TabIndex = 22;
            this.lblMinDepthValue.Text = "Min depth value:";
            // 
            // labelControl13
            // 
            this.labelControl13.BuddyControl = this.editRealControl9;
            this.labelControl13.Location = new System.Drawing.Point(16, 242);
            this.labelControl13.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(67, 13);
            this.labelControl13.TabIndex = 11;
            this.labelControl13.Text = "Signal width:";
            // 
            // groupBoxControl1
            // 
            this.groupBoxControl1.Location = new System.Drawing.Point(19, 157);
            this.groupBoxControl1.Name = "groupBoxControl1";
            this.groupBoxControl1.SeparatorLook = true;
            this.groupBoxControl1.Size = new System.Drawing.Size(366, 23);
            this.groupBoxControl1.TabIndex = 9;
            this.groupBoxControl1.TabStop = false;
            this.groupBoxControl1.Text = "Gate 1";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(137, 186);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(75, 17);
            this.radioButton1.TabIndex = 19;
            this.radioButton1.Text = "Interactive";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(19, 186);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(53, 17);
            this.radioButton2.TabIndex = 18;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Batch";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // buttonControl1
            // 
            this.buttonControl1.BackColor = System.Drawing.SystemColors.Control;
            this.buttonControl1.Location = new System.Drawing.Point(310, 262);
            this.buttonControl1.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.buttonControl1.MaximumSize = new System.Drawing.Size(10000, 23);
            this.buttonControl1.MinimumSize = new System.Drawing.Size(20, 23);
            this.buttonControl1.Name = "buttonControl1";
            this.buttonControl1.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.buttonControl1.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.buttonControl1.Size = new System.Drawing.Size(75, 23);
            this.buttonControl1.TabIndex = 13;
            this.buttonControl1.Text = "Calculate";
            this.buttonControl1.UseVisualStyleBackColor = true;
            // 
            // labelControl16
            // 
            this.labelControl16.BuddyControl = this.editRealControl10;
            this.labelControl16.Location = new System.Drawing.Point(16, 217);
            this.labelControl16.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(115, 13);
            this.labelControl16.TabIndex = 0;
            this.labelControl16.Text = "Statistical background:";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "DEPTHRESPONSECURVE";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.chbExportImage;
            intParameter1.DefaultValue = 0;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "EXPORTIMAGE";
            intParameter2.BuddyControl = this.chbLogVerticalAxis;
            intParameter2.DefaultValue = 1;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "LOGVERTICALAXIS";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2};
            realParameter1.BuddyControl = this.txtLowerCoilHeight;
            realParameter1.DefaultValue = -1E+32D;
            realParameter1.HelpDescription = "(none)";
            realParameter1.Name = "M_LOWERCOILHEIGHT";
            realParameter2.BuddyControl = this.txtLowerCoilHeightT;
            realParameter2.DefaultValue = -1E+32D;
            realParameter2.HelpDescription = "(none)";
            realParameter2.Name = "T_LOWERCOILHEIGHT";
            realParameter3.BuddyControl = this.txtPermissibleDev;
            realParameter3.DefaultValue = 0D;
            realParameter3.HelpDescription = "(none)";
            realParameter3.Name = "PERMISSIBLEDEV";
            realParameter4.BuddyControl = this.editRealControl10;
            realParameter4.DefaultValue = -1E+32D;
            realParameter4.HelpDescription = "(none)";
            realParameter4.Name = "BACKGROUNDNOISE";
            realParameter5.BuddyControl = this.editRealControl9;
            realParameter5.DefaultValue = -1E+32D;
            realParameter5.HelpDescription = "(none)";
            realParameter5.Name = "SIGNALWIDTH";
            realParameter6.BuddyControl = this.txtMean;
            realParameter6.DefaultValue = -1E+32D;
            realParameter6.HelpDescription = "(none)";
            realParameter6.Name = "_MEAN";
            realParameter7.BuddyControl = this.txtStDev;
            realParameter7.DefaultValue = -1E+32D;
            realParameter7.HelpDescription = "(none)";
            realParameter7.Name = "_STDEV";
            realParameter8.BuddyControl = this.txtDepthValue;
            realParameter8.DefaultValue = -1E+32D;
            realParameter8.HelpDescription = "(none)";
            realParameter8.Name = "DEPTHVALUE";
            realParameter9.BuddyControl = this.txtMinSensorValue;
            realParameter9.DefaultValue = -1E+32D;
            realParameter9.HelpDescription = "(none)";
            realParameter9.Name = "_MINSENSORVALUE";
            realParameter10.BuddyControl = this.txtMaxSensorValue;
            realParameter10.DefaultValue = -1E+32D;
            realParameter10.HelpDescription = "(none)";
            realParameter10.Name = "_MAXSENSORVALUE";
            realParameter11.BuddyControl = this.txtMinDepthValue;
            realParameter11.DefaultValue = -1E+32D;
            realParameter11.HelpDescription = "(none)";
            realParameter11.Name = "MINDEPTHVALUE";
            realParameter12.BuddyControl = this.txtMaxDepthValue;
            realParameter12.DefaultValue = -1E+32D;
            realParameter12.HelpDescription = "(none)";
            realParameter12.Name = "MAXDEPTHVALUE";
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
        realParameter1,
        realParameter2,
        realParameter3,
        realParameter4,
        realParameter5,
        realParameter6,
        realParameter7,
        realParameter8,
        realParameter9,
        realParameter10,
        realParameter11,
        realParameter12};
            stringParameter1.BuddyControl = this.cmbInstrument;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "INSTRUMENT";
            stringParameter2.BuddyControl = this.cmbGraphType;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "GRAPHTYPE";
            stringParameter3.BuddyControl = this.txtMunitionType;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "MUNITIONTYPE";
            stringParameter4.BuddyControl = this.txtGate;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "GATE";
            stringParameter5.BuddyControl = this.txtMapNamePrefix;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "MAPPREFIX";
            stringParameter6.BuddyControl = this.fedTargetDatabase;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "TARGETGDB";
            stringParameter7.BuddyControl = this.cmbGroup;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "GROUP";
            stringParameter8.BuddyControl = this.cmbIDChannel;
            stringParameter8.DefaultValue = "";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "IDCHANNEL";
            stringParameter9.BuddyControl = this.cmbMaskChannel;
            stringParameter9.DefaultValue = "";
            stringParameter9.HelpDescription = "(none)";
            stringParameter9.Name = "MASKCHANNEL";
            stringParameter10.BuddyControl = this.cmbDepthChannel;
            stringParameter10.DefaultValue = "";
            stringParameter10.HelpDescription = "(none)";
            stringParameter10.Name = "DEPTHCHANNEL";
            stringParameter11.BuddyControl = this.txtGateT;
            stringParameter11.DefaultValue = "";
            stringParameter11.HelpDescription = "(none)";
            stringParameter11.Name = "T_RESPONSECHANNEL";
            stringParameter12.BuddyControl = this.fedSurvey;
            stringParameter12.DefaultValue = "";
            stringParameter12.HelpDescription = "(none)";
            stringParameter12.Name = "_SURVEYFILE";
            stringParameter13.BuddyControl = this.cmbGateS;
            stringParameter13.DefaultValue = "";
            stringParameter13.HelpDescription = "(none)";
            stringParameter13.Name = "_S_RESPONSECHANNEL";
            stringParameter14.BuddyControl = this.txtMultiplier;
            stringParameter14.DefaultValue = "";
            stringParameter14.HelpDescription = "(none)";
            stringParameter14.Name = "NOISEMULTIPLIER";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4,
        stringParameter5,
        stringParameter6,
        stringParameter7,
        stringParameter8,
        stringParameter9,
        stringParameter10,
        stringParameter11,
        stringParameter12,
        stringParameter13,
        stringParameter14};
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(147, 229);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(73, 17);
            this.radioButton3.TabIndex = 4;
            this.radioButton3.Text = "Below coil";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // labelControl1
            // 
            this.labelControl1.BuddyControl = this.editRealControl1;
            this.labelControl1.Location = new System.Drawing.Point(16, 231);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(112, 13);
            this.labelControl1.TabIndex = 18;
            this.labelControl1.Text = "Munitions depth datum:";
            // 
            // editRealControl1
            // 
            this.editRealControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editRealControl1.ButtonImage = null;
            this.editRealControl1.DefaultValue = -1E+32D;
            this.editRealControl1.Enabled = false;
            this.editRealControl1.ErrorProviderBuddy = null;
            this.editRealControl1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editRealControl1.Location = new System.Drawing.Point(146, 253);
            this.editRealControl1.MaximumLength = 8;
            this.editRealControl1.MaximumValue = -1E+32D;
            this.editRealControl1.MinimumValue = 0D;
            this.editRealControl1.MinimumValueInclusive = false;
            this.editRealControl1.Name = "editRealControl1";
            this.editRealControl1.Size = new System.Drawing.Size(184, 21);
            this.editRealControl1.TabIndex = 6;
            this.editRealControl1.Units = "";
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(240, 231);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(90, 17);
            this.radioButton4.TabIndex = 5;
            this.radioButton4.Text = "Below ground";
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // labelControl2
            // 
            this.labelControl2.BuddyControl = this.editRealControl1;
            this.labelControl2.Location = new System.Drawing.Point(16, 256);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(116, 13);
            this.labelControl2.TabIndex = 48;
            this.labelControl2.Text = "Lower coil height (unit):";
            // 
            // checkBoxControl1
            // 
            this.checkBoxControl1.AutoSize = true;
            this.checkBoxControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkBoxControl1.Checked = true;
            this.checkBoxControl1.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBoxControl1.ErrorProviderBuddy = null;
            this.checkBoxControl1.Location = new System.Drawing.Point(147, 301);
            this.checkBoxControl1.MaximumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl1.MinimumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl1.Name = "checkBoxControl1";
            this.checkBoxControl1.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl1.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl1.Size = new System.Drawing.Size(87, 17);
            this.checkBoxControl1.TabIndex = 8;
            this.checkBoxControl1.Text = "Export image";
            // 
            // checkBoxControl2
            // 
            this.checkBoxControl2.AutoSize = true;
            this.checkBoxControl2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkBoxControl2.Checked = true;
            this.checkBoxControl2.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkBoxControl2.ErrorProviderBuddy = null;
            this.checkBoxControl2.Location = new System.Drawing.Point(147, 278);
            this.checkBoxControl2.MaximumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl2.MinimumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl2.Name = "checkBoxControl2";
            this.checkBoxControl2.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl2.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.checkBoxControl2.Size = new System.Drawing.Size(138, 17);
            this.checkBoxControl2.TabIndex = 7;
            this.checkBoxControl2.Text = "Logarithmic vertical axis";
            // 
            // editStringControl1
            // 
            this.editStringControl1.DefaultValue = "";
            this.editStringControl1.ErrorProviderBuddy = null;
            this.editStringControl1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editStringControl1.Location = new System.Drawing.Point(261, 155);
            this.editStringControl1.Name = "editStringControl1";
            this.editStringControl1.Size = new System.Drawing.Size(69, 21);
            this.editStringControl1.TabIndex = 35;
            this.editStringControl1.Visible = false;
            // 
            // editStringControl2
            // 
            this.editStringControl2.DefaultValue = "";
            this.editStringControl2.ErrorProviderBuddy = null;
            this.editStringControl2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editStringControl2.Location = new System.Drawing.Point(261, 66);
            this.editStringControl2.Name = "editStringControl2";
            this.editStringControl2.Size = new System.Drawing.Size(70, 21);
            this.editStringControl2.TabIndex = 34;
            this.editStringControl2.Visible = false;
            // 
            // editStringControl3
            // 
            this.editStringControl3.DefaultValue = "";
            this.editStringControl3.ErrorProviderBuddy = this.editStringControl3;
            this.editStringControl3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.editStringControl3.Location = new System.Drawing.Point(147, 342);
            this.editStringControl3.MaximumLength = 32;
            this.editStringControl3.Name = "editStringControl3";
            this.editStringControl3.Size = new System.Drawing.Size(184, 21);
            this.editStringControl3.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 276);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Additional parameters:";
            // 
            // labelControl3
            // 
            this.labelControl3.BuddyControl = this.editStringControl3;
            this.labelControl3.Location = new System.Drawing.Point(16, 345);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(88, 13);
            this.labelControl3.TabIndex = 10;
            this.labelControl3.Text = "Map name prefix:";
            // 
            // labelControl4
            // 
            this.labelControl4.BuddyControl = this.editStringControl1;
            this.labelControl4.Location = new System.Drawing.Point(16, 155);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(99, 13);
            this.labelControl4.TabIndex = 6;
            this.labelControl4.Text = "Response channel:";
            // 
            // labelControl5
            // 
            this.labelControl5.BuddyControl = this.comboBoxControl1;
            this.labelControl5.Location = new System.Drawing.Point(16, 43);
            this.labelControl5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(62, 13);
            this.labelControl5.TabIndex = 4;
            this.labelControl5.Text = "Graph type:";
            // 
            // comboBoxControl1
            // 
            this.comboBoxControl1.DataSource = null;
            this.comboBoxControl1.DefaultValue = "Type curves only";
            this.comboBoxControl1.ErrorProviderBuddy = null;
            this.comboBoxControl1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.comboBoxControl1.Force = true;
            this.comboBoxControl1.Location = new System.Drawing.Point(147, 40);
            this.comboBoxControl1.Name = "comboBoxControl1";
            this.comboBoxControl1.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.comboBoxControl1.Required = true;
            this.comboBoxControl1.Size = new System.Drawing.Size(184, 21);
            this.comboBoxControl1.TabIndex = 1;
            // 
            // labelControl6
            // 
            this.labelControl6.BuddyControl = this.editStringControl2;
            this.labelControl6.Location = new System.Drawing.Point(16, 66);
            this.labelControl6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(73, 13);
            this.labelControl6.TabIndex = 2;
            this.labelControl6.Text = "Munitions type:";
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(147, 155);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(184, 64);
            this.checkedListBox1.TabIndex = 3;
            // 
            // checkedListBox2
            // 
            this.checkedListBox2.CheckOnClick = true;
            this.checkedListBox2.FormattingEnabled = true;
            this.checkedListBox2.Location = new System.Drawing.Point(147, 66);
            this.checkedListBox2.Name = "checkedListBox2";
            this.checkedListBox2.Size = new System.Drawing.Size(184, 79);
            this.checkedListBox2.TabIndex = 2;
            // 
            // comboBoxControl2
            // 
            this.comboBoxControl2.DataSource = null;
            this.comboBoxControl2.DefaultValue = "EM61-MK2";
            this.comboBoxControl2.ErrorProviderBuddy = null;
            this.comboBoxControl2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.comboBoxControl2.Force = true;
            this.comboBoxControl2.Location = new System.Drawing.Point(147, 14);
            this.comboBoxControl2.Name = "comboBoxControl2";
            this.comboBoxControl2.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.comboBoxControl2.Required = true;
            this.comboBoxControl2.Size = new System.Drawing.Size(184, 21);
            this.comboBoxControl2.TabIndex = 0;
            // 
            // labelControl7
            // 
            this.labelControl7.BuddyControl = this.comboBoxControl2;
            this.labelControl7.Location = new System.Drawing.Point(16, 17);
            this.labelControl7.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(59, 13);
            this.labelControl7.TabIndex = 0;
            this.labelControl7.Text = "Instrument:";
            // 
            // UceDepthResponseCurve
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 484);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "melveza.IXRITRA_GX_CS_SELLANO_UCEDEPTHRESPONSECURVE_RUN";
            this.Name = "UceDepthResponseCurve";
            this.Text = "Depth/Response Curve";
            this.m_panelButtons.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabCurveInput.ResumeLayout(false);
            this.tabCurveInput.PerformLayout();
            this.tabTargetDatabase.ResumeLayout(false);
            this.tabTargetDatabase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGateT)).EndInit();
            this.tabNoiseInput.ResumeLayout(false);
            this.groupBoxNoiseCalculation.ResumeLayout(false);
            this.groupBoxNoiseCalculation.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabUserEntry1.ResumeLayout(false);
            this.tabUserEntry1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGateST)).EndInit();
            this.tabUserEntry2.ResumeLayout(false);
            this.tabUserEntry2.PerformLayout();
            this.panelSensorData.ResumeLayout(false);
            this.tabUserEntry3.ResumeLayout(false);
            this.tabUserEntry3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
