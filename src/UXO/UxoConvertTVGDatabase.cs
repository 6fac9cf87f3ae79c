/*
 * Converts a survey database that carries two magnetometer sensors, each with its own X, Y and mag
 * channel, into a new database in which every exported survey line becomes two lines, one per
 * sensor, sharing one X, one Y and one mag channel. The dialog's settings persist under the ini
 * group UXO_CONVERT_TVG. Run prepares the form, shows it when interactive or refreshes the
 * controls from the ini otherwise, then calls Execute. Execute locks the survey, temporarily
 * changes its line selection, calls CreateOutputDatabase, and restores the selection afterwards.
 * Changing the survey file or any sensor combo rebuilds the channel lists, and OK validation
 * rejects an output path equal to the input or duplicate sensor channels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX;
using Ixritra.DotNetTools;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using System.IO;
using Ixritra.GX.CS.SELLANO;

namespace Ixritra.GX.CS.UXO
{
    /// <summary>
    /// Dialog class.
    /// </summary>
    public class UxoConvertTVGDatabase : Ixritra.GX.Controls.BaseForm
    {
        /// <summary>
        /// Ini keys used outside the designer bindings: the checked additional channels, and the
        /// line used for "Current" in script mode.
        /// </summary>
        const string additionalChannelsGxParameter = "ADDITIONAL_CHANNELS";
        const string currentLineGxParameter = "CURRENT_LINE";

        /// <summary>
        /// Numeric codes passed to the database calls below. Symbol kinds, select modes, lock
        /// modes, XYZ slots, channel and line categories, line type and the projection source type
        /// each have their own constant.
        /// </summary>
        const int symbLine = 1;
        const int symbChannel = 2;
        const int lineSelectInclude = 0;
        const int lineSelectExclude = 1;
        const int lockReadOnly = 0;
        const int lockReadWrite = 1;
        const int chanX = 0;
        const int chanY = 1;
        const int categoryDouble = 5;
        const int categoryLine = 100;
        const int lineTypeNormal = 0;
        const int ipjTypeNone = 4;

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private Ixritra.GX.Controls.INI ini;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl1;
        private Ixritra.GX.Controls.LabelControl lblAdditionalChannels;
        private Ixritra.GX.Controls.LabelControl lblLines;
        private Ixritra.GX.Controls.ComboBoxControl cmbLines;
        private Ixritra.GX.Controls.LabelControl lblSurveyDatabase;
        private Ixritra.GX.Controls.FileEditControl fedSurveyDatabase;
        private System.Windows.Forms.ListView clbAdditionalChannels;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private Ixritra.GX.Controls.ComboBoxControl cmbLeftXChannel;
        private Ixritra.GX.Controls.LabelControl lblResidualMagChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbLeftMagChannel;
        private Ixritra.GX.Controls.LabelControl lblYChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbLeftYChannel;
        private Ixritra.GX.Controls.LabelControl lblXChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbRightMagChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbRightYChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbRightXChannel;
        private Ixritra.GX.Controls.LabelControl labelControl8;
        private Ixritra.GX.Controls.LabelControl labelControl7;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl2;
        private Ixritra.GX.Controls.FileEditControl fedOutputDatabase;
        private Ixritra.GX.Controls.LabelControl lblOutputDatabase;
        private Ixritra.GX.Controls.LabelControl lblMagChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbMagChannel;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public UxoConvertTVGDatabase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the dialog for the given context.
        /// </summary>
        /// <param name="iGeo">Ixritra context instance.</param>
        public UxoConvertTVGDatabase(int iGeo) : base(iGeo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the database objects used by Execute
            // are released in their own finally blocks.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this binds ten controls to named string parameters of the ini group so
        /// their values load and save automatically. LINES defaults to "Selected" and MAGCHANNEL
        /// defaults to "Mag"; the rest default to empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            this.fedSurveyDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.cmbLines = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbLeftXChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbRightXChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbLeftYChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbRightYChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbLeftMagChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.cmbRightMagChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.fedOutputDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.cmbMagChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblResidualMagChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblYChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblXChannel = new Ixritra.GX.Controls.LabelControl();
            this.labelControl8 = new Ixritra.GX.Controls.LabelControl();
            this.labelControl7 = new Ixritra.GX.Controls.LabelControl();
            this.lblAdditionalChannels = new Ixritra.GX.Controls.LabelControl();
            this.lblLines = new Ixritra.GX.Controls.LabelControl();
            this.lblSurveyDatabase = new Ixritra.GX.Controls.LabelControl();
            this.clbAdditionalChannels = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.groupBoxControl2 = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblMagChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblOutputDatabase = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons.SuspendLayout();
            this.groupBoxControl1.SuspendLayout();
            this.groupBoxControl2.SuspendLayout();
            this.SuspendLayout();
            // fedSurveyDatabase
            this.fedSurveyDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedSurveyDatabase.BrowseQuery = "Select Survey Database";
            this.fedSurveyDatabase.DisplayOverwritePromptgDuringValidation = Ixritra.GX.Controls.DisplayOverwritePromptDuringValidationEnum.No;
            this.fedSurveyDatabase.ErrorProviderBuddy = null;
            this.fedSurveyDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { Ixritra.GX.Controls.Helpers.FileFilters.GDB };
            this.fedSurveyDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedSurveyDatabase.Location = new System.Drawing.Point(135, 19);
            this.fedSurveyDatabase.Name = "fedSurveyDatabase";
            this.fedSurveyDatabase.Size = new System.Drawing.Size(255, 21);
            this.fedSurveyDatabase.TabIndex = 0;
            this.fedSurveyDatabase.TextChanged += new System.EventHandler(this.fedSurveyDatabase_TextChanged);
            // cmbLines
            this.cmbLines.DataSource = null;
            this.cmbLines.DefaultValue = "";
            this.cmbLines.ErrorProviderBuddy = null;
            this.cmbLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbLines.Force = true;
            this.cmbLines.Location = new System.Drawing.Point(135, 44);
            this.cmbLines.Name = "cmbLines";
            this.cmbLines.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbLines.Required = true;
            this.cmbLines.Size = new System.Drawing.Size(255, 21);
            this.cmbLines.TabIndex = 1;
            // cmbLeftXChannel
            this.cmbLeftXChannel.DataSource = null;
            this.cmbLeftXChannel.DefaultValue = "";
            this.cmbLeftXChannel.ErrorProviderBuddy = null;
            this.cmbLeftXChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbLeftXChannel.Force = true;
            this.cmbLeftXChannel.Location = new System.Drawing.Point(135, 87);
            this.cmbLeftXChannel.Name = "cmbLeftXChannel";
            this.cmbLeftXChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbLeftXChannel.Required = true;
            this.cmbLeftXChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbLeftXChannel.TabIndex = 2;
            this.cmbLeftXChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // cmbRightXChannel
            this.cmbRightXChannel.DataSource = null;
            this.cmbRightXChannel.DefaultValue = "";
            this.cmbRightXChannel.ErrorProviderBuddy = null;
            this.cmbRightXChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbRightXChannel.Force = true;
            this.cmbRightXChannel.Location = new System.Drawing.Point(275, 87);
            this.cmbRightXChannel.Name = "cmbRightXChannel";
            this.cmbRightXChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbRightXChannel.Required = true;
            this.cmbRightXChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbRightXChannel.TabIndex = 3;
            this.cmbRightXChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // cmbLeftYChannel
            this.cmbLeftYChannel.DataSource = null;
            this.cmbLeftYChannel.DefaultValue = "";
            this.cmbLeftYChannel.ErrorProviderBuddy = null;
            this.cmbLeftYChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbLeftYChannel.Force = true;
            this.cmbLeftYChannel.Location = new System.Drawing.Point(135, 112);
            this.cmbLeftYChannel.Name = "cmbLeftYChannel";
            this.cmbLeftYChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbLeftYChannel.Required = true;
            this.cmbLeftYChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbLeftYChannel.TabIndex = 4;
            this.cmbLeftYChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // cmbRightYChannel
            this.cmbRightYChannel.DataSource = null;
            this.cmbRightYChannel.DefaultValue = "";
            this.cmbRightYChannel.ErrorProviderBuddy = null;
            this.cmbRightYChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbRightYChannel.Force = true;
            this.cmbRightYChannel.Location = new System.Drawing.Point(275, 112);
            this.cmbRightYChannel.Name = "cmbRightYChannel";
            this.cmbRightYChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbRightYChannel.Required = true;
            this.cmbRightYChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbRightYChannel.TabIndex = 5;
            this.cmbRightYChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // cmbLeftMagChannel
            this.cmbLeftMagChannel.DataSource = null;
            this.cmbLeftMagChannel.DefaultValue = "";
            this.cmbLeftMagChannel.ErrorProviderBuddy = null;
            this.cmbLeftMagChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbLeftMagChannel.Force = true;
            this.cmbLeftMagChannel.Location = new System.Drawing.Point(135, 137);
            this.cmbLeftMagChannel.Name = "cmbLeftMagChannel";
            this.cmbLeftMagChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbLeftMagChannel.Required = true;
            this.cmbLeftMagChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbLeftMagChannel.TabIndex = 6;
            this.cmbLeftMagChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // cmbRightMagChannel
            this.cmbRightMagChannel.DataSource = null;
            this.cmbRightMagChannel.DefaultValue = "";
            this.cmbRightMagChannel.ErrorProviderBuddy = null;
            this.cmbRightMagChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbRightMagChannel.Force = true;
            this.cmbRightMagChannel.Location = new System.Drawing.Point(275, 137);
            this.cmbRightMagChannel.Name = "cmbRightMagChannel";
            this.cmbRightMagChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbRightMagChannel.Required = true;
            this.cmbRightMagChannel.Size = new System.Drawing.Size(115, 21);
            this.cmbRightMagChannel.TabIndex = 7;
            this.cmbRightMagChannel.SelectedValueChanged += new System.EventHandler(this.cmbChannel_SelectedValueChanged);
            // fedOutputDatabase
            this.fedOutputDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedOutputDatabase.BrowseQuery = "Select Output Database";
            this.fedOutputDatabase.ErrorProviderBuddy = null;
            this.fedOutputDatabase.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.No;
            this.fedOutputDatabase.FileOpenSave = Ixritra.GX.Controls.FileOpenSaveEnum.Save;
            this.fedOutputDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { Ixritra.GX.Controls.Helpers.FileFilters.GDB };
            this.fedOutputDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedOutputDatabase.Location = new System.Drawing.Point(135, 19);
            this.fedOutputDatabase.Name = "fedOutputDatabase";
            this.fedOutputDatabase.Size = new System.Drawing.Size(255, 21);
            this.fedOutputDatabase.TabIndex = 0;
            this.fedOutputDatabase.TextChanged += new System.EventHandler(this.fedOutputDatabase_TextChanged);
            // cmbMagChannel
            this.cmbMagChannel.DataSource = null;
            this.cmbMagChannel.DefaultValue = "";
            this.cmbMagChannel.ErrorProviderBuddy = null;
            this.cmbMagChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbMagChannel.Force = false;
            this.cmbMagChannel.Location = new System.Drawing.Point(135, 44);
            this.cmbMagChannel.Name = "cmbMagChannel";
            this.cmbMagChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbMagChannel.Required = true;
            this.cmbMagChannel.Size = new System.Drawing.Size(255, 21);
            this.cmbMagChannel.TabIndex = 1;
            // ini
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UXO_CONVERT_TVG";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter1.BuddyControl = this.fedSurveyDatabase;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "SURVEY_GDB";
            stringParameter2.BuddyControl = this.cmbLines;
            stringParameter2.DefaultValue = "Selected";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "LINES";
            stringParameter3.BuddyControl = this.cmbLeftXChannel;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "LEFTMAGX";
            stringParameter4.BuddyControl = this.cmbRightXChannel;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "RIGHTMAGX";
            stringParameter5.BuddyControl = this.cmbLeftYChannel;
            stringParameter5.DefaultValue = "";
            stringParameter5.HelpDescription = "(none)";
            stringParameter5.Name = "LEFTMAGY";
            stringParameter6.BuddyControl = this.cmbRightYChannel;
            stringParameter6.DefaultValue = "";
            stringParameter6.HelpDescription = "(none)";
            stringParameter6.Name = "RIGHTMAGY";
            stringParameter7.BuddyControl = this.cmbLeftMagChannel;
            stringParameter7.DefaultValue = "";
            stringParameter7.HelpDescription = "(none)";
            stringParameter7.Name = "LEFTMAGCHANNEL";
            stringParameter8.BuddyControl = this.cmbRightMagChannel;
            stringParameter8.DefaultValue = "";
            stringParameter8.HelpDescription = "(none)";
            stringParameter8.Name = "RIGHTMAGCHANNEL";
            stringParameter9.BuddyControl = this.fedOutputDatabase;
            stringParameter9.DefaultValue = "";
            stringParameter9.HelpDescription = "(none)";
            stringParameter9.Name = "OUTPUT_GDB";
            stringParameter10.BuddyControl = this.cmbMagChannel;
            stringParameter10.DefaultValue = "Mag";
            stringParameter10.HelpDescription = "(none)";
            stringParameter10.Name = "MAGCHANNEL";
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
                stringParameter10};
            // m_panelButtons
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 398);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(442, 47);
            this.m_panelButtons.TabIndex = 2;
            // m_btnOK
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(268, 12);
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
            // m_btnCancel
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(347, 12);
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
            // groupBoxControl1
            this.groupBoxControl1.Controls.Add(this.cmbLeftXChannel);
            this.groupBoxControl1.Controls.Add(this.lblResidualMagChannel);
            this.groupBoxControl1.Controls.Add(this.lblYChannel);
            this.groupBoxControl1.Controls.Add(this.lblXChannel);
            this.groupBoxControl1.Controls.Add(this.cmbRightMagChannel);
            this.groupBoxControl1.Controls.Add(this.cmbRightYChannel);
            this.groupBoxControl1.Controls.Add(this.cmbLeftMagChannel);
            this.groupBoxControl1.Controls.Add(this.cmbLeftYChannel);
            this.groupBoxControl1.Controls.Add(this.cmbRightXChannel);
            this.groupBoxControl1.Controls.Add(this.labelControl8);
            this.groupBoxControl1.Controls.Add(this.labelControl7);
            this.groupBoxControl1.Controls.Add(this.lblAdditionalChannels);
            this.groupBoxControl1.Controls.Add(this.lblLines);
            this.groupBoxControl1.Controls.Add(this.lblSurveyDatabase);
            this.groupBoxControl1.Controls.Add(this.clbAdditionalChannels);
            this.groupBoxControl1.Controls.Add(this.cmbLines);
            this.groupBoxControl1.Controls.Add(this.fedSurveyDatabase);
            this.groupBoxControl1.Location = new System.Drawing.Point(17, 15);
            this.groupBoxControl1.Name = "groupBoxControl1";
            this.groupBoxControl1.Size = new System.Drawing.Size(411, 291);
            this.groupBoxControl1.TabIndex = 0;
            this.groupBoxControl1.TabStop = false;
            this.groupBoxControl1.Text = "TVG Database";
            // lblResidualMagChannel
            this.lblResidualMagChannel.BuddyControl = this.cmbLeftMagChannel;
            this.lblResidualMagChannel.Location = new System.Drawing.Point(16, 140);
            this.lblResidualMagChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblResidualMagChannel.Name = "lblResidualMagChannel";
            this.lblResidualMagChannel.Size = new System.Drawing.Size(114, 13);
            this.lblResidualMagChannel.TabIndex = 34;
            this.lblResidualMagChannel.Text = "Residual mag channel:";
            // lblYChannel
            this.lblYChannel.BuddyControl = this.cmbLeftYChannel;
            this.lblYChannel.Location = new System.Drawing.Point(16, 115);
            this.lblYChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblYChannel.Name = "lblYChannel";
            this.lblYChannel.Size = new System.Drawing.Size(57, 13);
            this.lblYChannel.TabIndex = 34;
            this.lblYChannel.Text = "Y channel:";
            // lblXChannel
            this.lblXChannel.BuddyControl = this.cmbLeftXChannel;
            this.lblXChannel.Location = new System.Drawing.Point(16, 90);
            this.lblXChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblXChannel.Name = "lblXChannel";
            this.lblXChannel.Size = new System.Drawing.Size(57, 13);
            this.lblXChannel.TabIndex = 33;
            this.lblXChannel.Text = "X channel:";
            // labelControl8
            this.labelControl8.Location = new System.Drawing.Point(280, 72);
            this.labelControl8.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(90, 13);
            this.labelControl8.TabIndex = 31;
            this.labelControl8.Text = "Right mag sensor";
            // labelControl7
            this.labelControl7.Location = new System.Drawing.Point(142, 72);
            this.labelControl7.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(84, 13);
            this.labelControl7.TabIndex = 32;
            this.labelControl7.Text = "Left mag sensor";
            // lblAdditionalChannels
            this.lblAdditionalChannels.Location = new System.Drawing.Point(16, 163);
            this.lblAdditionalChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAdditionalChannels.Name = "lblAdditionalChannels";
            this.lblAdditionalChannels.Size = new System.Drawing.Size(103, 13);
            this.lblAdditionalChannels.TabIndex = 22;
            this.lblAdditionalChannels.Text = "Additional channels:";
            // lblLines
            this.lblLines.BuddyControl = this.cmbLines;
            this.lblLines.Location = new System.Drawing.Point(16, 47);
            this.lblLines.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLines.Name = "lblLines";
            this.lblLines.Size = new System.Drawing.Size(83, 13);
            this.lblLines.TabIndex = 21;
            this.lblLines.Text = "Lines to export:";
            // lblSurveyDatabase
            this.lblSurveyDatabase.BuddyControl = this.fedSurveyDatabase;
            this.lblSurveyDatabase.Location = new System.Drawing.Point(16, 22);
            this.lblSurveyDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSurveyDatabase.Name = "lblSurveyDatabase";
            this.lblSurveyDatabase.Size = new System.Drawing.Size(38, 13);
            this.lblSurveyDatabase.TabIndex = 20;
            this.lblSurveyDatabase.Text = "Name:";
            // clbAdditionalChannels
            this.clbAdditionalChannels.CheckBoxes = true;
            this.clbAdditionalChannels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.columnHeader1});
            this.clbAdditionalChannels.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.clbAdditionalChannels.Location = new System.Drawing.Point(135, 163);
            this.clbAdditionalChannels.Name = "clbAdditionalChannels";
            this.clbAdditionalChannels.Size = new System.Drawing.Size(255, 116);
            this.clbAdditionalChannels.TabIndex = 8;
            this.clbAdditionalChannels.UseCompatibleStateImageBehavior = false;
            this.clbAdditionalChannels.View = System.Windows.Forms.View.Details;
            // columnHeader1
            this.columnHeader1.Text = "Lines";
            this.columnHeader1.Width = 230;
            // groupBoxControl2
            this.groupBoxControl2.Controls.Add(this.fedOutputDatabase);
            this.groupBoxControl2.Controls.Add(this.lblMagChannel);
            this.groupBoxControl2.Controls.Add(this.lblOutputDatabase);
            this.groupBoxControl2.Controls.Add(this.cmbMagChannel);
            this.groupBoxControl2.Location = new System.Drawing.Point(17, 312);
            this.groupBoxControl2.Name = "groupBoxControl2";
            this.groupBoxControl2.Size = new System.Drawing.Size(411, 77);
            this.groupBoxControl2.TabIndex = 1;
            this.groupBoxControl2.TabStop = false;
            this.groupBoxControl2.Text = "Output Database";
            // lblMagChannel
            this.lblMagChannel.BuddyControl = this.cmbMagChannel;
            this.lblMagChannel.Location = new System.Drawing.Point(16, 47);
            this.lblMagChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMagChannel.Name = "lblMagChannel";
            this.lblMagChannel.Size = new System.Drawing.Size(71, 13);
            this.lblMagChannel.TabIndex = 34;
            this.lblMagChannel.Text = "Mag channel:";
            // lblOutputDatabase
            this.lblOutputDatabase.BuddyControl = this.fedOutputDatabase;
            this.lblOutputDatabase.Location = new System.Drawing.Point(16, 22);
            this.lblOutputDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOutputDatabase.Name = "lblOutputDatabase";
            this.lblOutputDatabase.Size = new System.Drawing.Size(38, 13);
            this.lblOutputDatabase.TabIndex = 20;
            this.lblOutputDatabase.Text = "Name:";
            // UxoConvertTVGDatabase
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(442, 445);
            this.Controls.Add(this.groupBoxControl2);
            this.Controls.Add(this.groupBoxControl1);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOCONVERTTVGDATABASE_RUN";
            this.Name = "UxoConvertTVGDatabase";
            this.Text = "Convert From TVG Database";
            this.Load += new System.EventHandler(this.UxoConvertTVGDatabase_Load);
            this.m_panelButtons.ResumeLayout(false);
            this.groupBoxControl1.ResumeLayout(false);
            this.groupBoxControl1.PerformLayout();
            this.groupBoxControl2.ResumeLayout(false);
            this.groupBoxControl2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Ixritra-generated code

        #region Form overrides

        protected override void InitializeForm()
        {
            // The base call runs first, then the line-mode list is filled so the bound ini value
            // has items to match.
            base.InitializeForm();

            FillLinesList();

            string dfn = string.Empty, output = string.Empty;
            CSYS.GtString(ini.GroupName, "SURVEY_GDB", ref dfn);
            CSYS.GtString(ini.GroupName, "OUTPUT_GDB", ref output);
            // A stored survey path is kept only if the file still exists; otherwise the current
            // database, if there is one, is proposed instead.
            if (string.IsNullOrEmpty(dfn) || !File.Exists(dfn))
            {
                if (CEDB.iHaveCurrent() == 1)
                {
                    var surveyDb = CEDB.Current();
                    surveyDb.IGetName(ref dfn);
                    // Both paths are made absolute before comparing, so a relative stored output
                    // still matches the same file.
                    CSYS.IAbsoluteFileName(dfn, ref dfn);
                    if (!string.IsNullOrEmpty(output))
                        CSYS.IAbsoluteFileName(output, ref output);
                    // The current database is not proposed when it is the stored output, because
                    // bValidateDialog rejects identical input and output paths (case-insensitive).
                    if (string.Compare(dfn, output, true) != 0)
                        fedSurveyDatabase.SetFilePath(dfn);
                }
            }
        }

        /// <summary>
        /// Data and constraint validation.
        /// Called by the base form during OK validation.
        /// </summary>
        /// <param name="strINIError">Receives the errors to write to the INI file.</param>
        /// <param name="bUseErrorProvider">True if the errors are also to be appended to the INI error string.</param>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValid = true;

            //run through the basic validation, checking each control as we go.
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bValid = false;
            }

            // Custom checks run only after the base checks pass, so the base errors are reported
            // first.
            if (bValid)
            {
                string input = this.fedSurveyDatabase.strFilePath();
                string output = this.fedOutputDatabase.strFilePath();

                if (string.Compare(input, output, true) == 0)
                {
                    bValid = false;
                    string error = "Input a name different than the TVG database.";
                    this.ControlErrorProvider.SetError(fedOutputDatabase, error);
                    strINIError += this.fedOutputDatabase.FormatINIErrorString(error);
                }

                // The set collapses identical names, so a count below 6 means at least two sensor
                // combos hold the same channel. The comparison is exact: "mag" and "Mag" count as
                // distinct here.
                HashSet<string> channels = new HashSet<string>()
                {
                    cmbLeftXChannel.strGetName(),
                    cmbLeftYChannel.strGetName(),
                    cmbLeftMagChannel.strGetName(),
                    cmbRightXChannel.strGetName(),
                    cmbRightYChannel.strGetName(),
                    cmbRightMagChannel.strGetName()
                };

                if (channels.Count < 6)
                {
                    bValid = false;
                    string error = "There are some duplicates in the input channels.";
                    // The duplicate error is attached to the right-Y combo, whichever combos
                    // actually collide.
                    this.ControlErrorProvider.SetError(cmbRightYChannel, error);
                    strINIError += this.cmbRightYChannel.FormatINIErrorString(error);
                }
            }

            return bValid;
        }

        #endregion

        #region Form Events

        #region Button Events

        /// <summary>
        /// Runs the dialog.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            // Show modal and wait OK or Cancel
            DialogResult result = DialogResult.OK;

            // Interactive sessions show the modal dialog; scripted runs skip it and load control
            // values straight from the ini, so Execute still sees the stored settings.
            try
            {
                InitializeForm();

                // If the script is not interactive, do not display the dialog
                if (CSYS.iInteractive() != 0)
                {
                    result = ShowDialog();
                }
                else
                {
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException error)
            {
                // An ApplicationException with an empty message is treated as a quiet cancel; a
                // non-empty message aborts with that text.
                if (error.Message.Length > 0)
                    CSYS.Abort(error.Message);
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (Exception exception)
            {
                CSYS.Abort(this.CreateGXFailureMessage(exception.Message));
            }

            // Clicked OK, so validate before running
            if (result == DialogResult.OK)
            {
                try
                {
                    // Errors raised during conversion abort only when they carry a message; an
                    // empty message ends the run silently.
                    Execute();
                }

                // Handle parameter validation errors
                catch (Exception exception)
                {
                    if (exception.Message.Length > 0)
                        CSYS.Abort(exception.Message);
                }
            }
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        private void Execute()
        {
            // Validate the parameters when running without the dialog.
            string ErrorMsg = string.Empty;

            // Without the dialog no OK click validated the settings, so validation is run here. A
            // failed check aborts before any database is touched.
            if (CSYS.iInteractive() == 0 && !bValidateDialog(ref ErrorMsg, false))
            {
                CSYS.Abort(ErrorMsg);
            }

            var surveyDb = default(CEDB);
            var ldb = default(CDB);
            // Stays -1 until the selection is captured, which tells the finally block whether
            // there is anything to restore.
            int selecion = -1;
            try
            {
                #region Load survey

                string surveyDbPath = this.fedSurveyDatabase.strFilePath();
                surveyDb = CEDB.Load(surveyDbPath);
                string currentLine = string.Empty;
                surveyDb.IGetCurLine(ref currentLine);
                // The survey is locked before its selection is read or changed; the finally block
                // unlocks it even if conversion fails.
                ldb = surveyDb.Lock();

                string exportMode = cmbLines.strGetName();

                // In script mode, "Current" refers to the line stored under CURRENT_LINE instead
                // of the session's current line. If that entry is empty or names no line in the
                // database, export falls back to "Selected".
                if (CSYS.iScript() == 1 &&
                    exportMode.Equals("Current"))
                {
                    CSYS.GtString(ini.GroupName, currentLineGxParameter, ref currentLine);
                    if (string.IsNullOrEmpty(currentLine) || ldb.FindSymb(currentLine, symbLine) == -1)
                        exportMode = "Selected";
                }

                selecion = ldb.GetSelect();
                // "Current" clears the selection and then includes only that one line. "All"
                // includes every line. "Selected" leaves the user's selection unchanged.
                // CreateOutputDatabase then walks whatever is selected.
                if (exportMode.Equals("Current"))
                {
                    ldb.Select("", lineSelectExclude);
                    ldb.Select(currentLine, lineSelectInclude);
                }
                else if (exportMode.Equals("All"))
                {
                    ldb.Select("", lineSelectInclude);
                }

                #endregion

                CreateOutputDatabase(ldb);
            }
            finally
            {
                if (ldb != null)
                {
                    // The original selection is put back so the conversion leaves the survey
                    // database as it found it.
                    if (selecion != -1)
                        ldb.SetSelect(selecion);
                    surveyDb.UnLock();
                }
            }
        }

        /// <summary>
        /// Perform the Dialog validation and transfer the result to the ini
        /// file.  This will prevent the dialog from closing if validation fails.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // On success the bound controls are written to the ini first, then the checked
            // additional channels, which have no designer binding, are stored separately.
            try
            {
                // Validate here instead of in the base class to prevent
                // the dialog from closing if validation fails.
                if (bValidateDialog() == false)
                {
                    // Set the result to "None" to prevent closing the dialog.
                    DialogResult = DialogResult.None;
                    return;
                }

                ini.SyncDiskToMatchCurrentControls();
                this.SetToIni();
            }
            catch (Exception error)
            {
                // Any exception is shown in a message box and the GX error state is cleared; the
                // dialog stays open so the user can correct the input.
                if (error.Message.Length > 0)
                {
                    MessageBox.Show(error.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                CSYS.iClearErrAP();

                // Set the result to "None" to prevent closing the dialog.
                DialogResult = DialogResult.None;
            }
        }

        #endregion

        private void fedSurveyDatabase_TextChanged(object sender, EventArgs e)
        {
            // Changing the survey path reloads all six sensor combos and the additional-channel
            // list.
            FillSurveyChannelsLists();
        }

        private void cmbChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any sensor combo change rebuilds the additional list so it never offers a channel
            // already used as a sensor channel.
            UpdateAdditionalChannelsList();
        }

        private void fedOutputDatabase_TextChanged(object sender, EventArgs e)
        {
            // Changing the output path refills the mag combo from that file's channels, if the
            // file has any.
            FillOutputChannelList();
        }

        private void UxoConvertTVGDatabase_Load(object sender, EventArgs e)
        {
            // Stored selections are reapplied to the six sensor combos and the line mode once the
            // form has loaded. The additional list is then rebuilt so it excludes these restored
            // picks.
            ini.RefreshControl(cmbLeftXChannel);
            ini.RefreshControl(cmbLeftYChannel);
            ini.RefreshControl(cmbLeftMagChannel);
            ini.RefreshControl(cmbRightXChannel);
            ini.RefreshControl(cmbRightYChannel);
            ini.RefreshControl(cmbRightMagChannel);
            ini.RefreshControl(cmbLines);
            UpdateAdditionalChannelsList();
        }

        #endregion

        #endregion

        private void FillLinesList()
        {
            using (var lst = CLST.Create(1024))
            {
                // Execute compares against these exact strings, so renaming an item here changes
                // how export selects lines.
                lst.AddItem("All", "");
                lst.AddItem("Current", "");
                lst.AddItem("Selected", "");
                this.cmbLines.Init(lst, 0);
            }
        }

        private void FillSurveyChannelsLists()
        {
            string fileName = string.Empty;
            this.fedSurveyDatabase.GetText(ref fileName);

            // Typed text is used as is unless it ends in .gdb (any case), in which case the
            // control's resolved path replaces it.
            if (string.Compare(Path.GetExtension(fileName), ".gdb", true) == 0)
            {
                fileName = this.fedSurveyDatabase.strFilePath();
            }

            // Every sensor combo lists the numeric, non-array channels. The final flag is true for
            // the X and Y combos and false for the two mag combos.
            uceutils.FillListControl(cmbLeftXChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, true);
            uceutils.FillListControl(cmbRightXChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, true);
            uceutils.FillListControl(cmbLeftYChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, true);
            uceutils.FillListControl(cmbRightYChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, true);
            uceutils.FillListControl(cmbLeftMagChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
            uceutils.FillListControl(cmbRightMagChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);

            UpdateAdditionalChannelsList();
        }

        private void FillOutputChannelList()
        {
            string fileName = string.Empty;
            this.fedOutputDatabase.GetText(ref fileName);

            if (string.Compare(Path.GetExtension(fileName), ".gdb", true) == 0)
            {
                fileName = this.fedOutputDatabase.strFilePath();
            }

            uceutils.FillListControl(cmbMagChannel, fileName, GdbSymbEnum.NumericNonArrayChannel, string.Empty, true, false);
        }

        /// <summary>
        /// Six sensor names are collected so that any database channel matching one of them,
        /// case-insensitively, is left out of the checkbox list.
        /// </summary>
        private void UpdateAdditionalChannelsList()
        {
            string[] extendedChannels =
            {
                cmbLeftXChannel.strGetName(),
                cmbRightXChannel.strGetName(),
                cmbLeftYChannel.strGetName(),
                cmbRightYChannel.strGetName(),
                cmbLeftMagChannel.strGetName(),
                cmbRightMagChannel.strGetName()
            };

            clbAdditionalChannels.Items.Clear();

            string fileName = string.Empty;
            this.fedSurveyDatabase.GetText(ref fileName);

            if (string.Compare(Path.GetExtension(fileName), ".gdb", true) == 0)
            {
                fileName = this.fedSurveyDatabase.strFilePath();
            }

            // With no existing file the list stays empty, and no ini values are applied.
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                using (var lstHandle = uceutils.GetSymbList(fileName, GdbSymbEnum.Channel, false))
                {
                    // Channel names are sorted before display so the list order does not depend on
                    // the database's internal order.
                    lstHandle.Sort(0, 0);

                    for (int i = 0; i < lstHandle.iSize(); i++)
                    {
                        string dbChannelName = string.Empty;
                        lstHandle.GtItem(0, i, ref dbChannelName);

                        if (!extendedChannels.Any(c => string.Compare(c, dbChannelName, true) == 0))
                        {
                            clbAdditionalChannels.Items.Add(new ListViewItem(dbChannelName));
                        }
                    }
                }

                // Check states are reloaded from the ini on every rebuild. Boxes the user ticked
                // but has not saved with OK are therefore reset.
                SetFromIni();
            }
        }

        private void SetFromIni()
        {
            string strTemp = string.Empty;
            CSYS.GtString(ini.GroupName, additionalChannelsGxParameter, ref strTemp);

            // The stored value is semicolon-separated, and empty pieces are dropped: "Alt;Depth;"
            // gives {"Alt", "Depth"}. Matching against list items ignores case.
            string[] additionalChannels = strTemp.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < clbAdditionalChannels.Items.Count; ++i)
            {
                if (additionalChannels.Any(c => string.Compare(c, clbAdditionalChannels.Items[i].Text, true) == 0))
                    clbAdditionalChannels.Items[i].Checked = true;
                else
                    clbAdditionalChannels.Items[i].Checked = false;
            }
        }

        private void SetToIni()
        {
            // Checked items are joined with ";" in list order, for example "Alt;Depth"; with none
            // checked an empty string is stored.
            List<string> additionalChannels = new List<string>();
            for (var i = 0; i < clbAdditionalChannels.CheckedItems.Count; ++i)
            {
                additionalChannels.Add(clbAdditionalChannels.CheckedItems[i].Text);
            }

            CSYS.SetString(ini.GroupName, additionalChannelsGxParameter, string.Join(";", additionalChannels));
        }

        private void CreateOutputDatabase(CDB surveyDb)
        {
            string fileName = this.fedOutputDatabase.strFilePath();
            var ldb = default(CDB);
            try
            {
                CSYS.Progress(1);
                CSYS.ProgName("Processing survey data", 1);

                string magDb = this.cmbMagChannel.strGetName();
                // The left mag channel is held as seaMag and the right one as airMag; the left
                // sensor feeds the first new line and the right sensor the second.
                string seaMag = this.cmbLeftMagChannel.strGetName();
                string leftx = this.cmbLeftXChannel.strGetName();
                string lefty = this.cmbLeftYChannel.strGetName();
                string airMag = this.cmbRightMagChannel.strGetName();
                string rightx = this.cmbRightXChannel.strGetName();
                string righty = this.cmbRightYChannel.strGetName();

                // Unload it if it is loaded
                if (CEDB.iLoaded(fileName) == 1)
                {
                    CEDB.UnLoad(fileName);
                }

                // The six sensor channels come first, followed by every checked additional
                // channel; each entry is copied once per exported line.
                List<string> extendedChannels = new List<string>(){
                    leftx, lefty, seaMag, rightx, righty, airMag};

                foreach (ListViewItem item in this.clbAdditionalChannels.CheckedItems)
                {
                    extendedChannels.Add(item.Text);
                }

                int lines = surveyDb.iCountSelLines();
                // Sizing from the selected-line count: 150 lines give 150*2+4 = 304, while 50
                // lines give 104, which is raised to the floor of 200.
                int iparChanDB = (lines * 2) + 4;
                if (iparChanDB < 200)
                    iparChanDB = 200;

                int extraChannels = extendedChannels.Count;
                // Eight channels give 8+3 = 11, raised to the floor of 50. The third argument
                // below is the sum of both plus 20: 304+50+20 = 374 in the first example.
                int extraParameters = extraChannels + 3;
                if (extraParameters < 50)
                    extraParameters = 50;

                CDB.Create(fileName, iparChanDB, extraParameters, iparChanDB + extraParameters + 20, 10, 100, "SUPER", "");
                ldb = CDB.Open(fileName, "SUPER", "");

                // Set x and y channels
                string xChannel = "", yChannel = "";
                surveyDb.IGetXYZChan(chanX, ref xChannel);
                surveyDb.IGetXYZChan(chanY, ref yChannel);

                string x = "X", y = "Y";

                // The output always has channels named X and Y plus one mag channel named from the
                // output combo, all of double category. Both sensors write into these same
                // symbols.
                int xsymb = ldb.CreateSymb(x, symbChannel, 0, categoryDouble);
                int ysymb = ldb.CreateSymb(y, symbChannel, 0, categoryDouble);
                int magsymb = ldb.CreateSymb(magDb, symbChannel, 0, categoryDouble);
                ldb.SetXYZChan(chanX, x); // Set it now to improve performance
                ldb.SetXYZChan(chanY, y); // Set it now to improve performance

                int l = 0;
                // Only selected lines are walked, so the selection set up in Execute decides what
                // is exported. The counter l feeds the progress bar against the selected-line
                // total.
                for (int line = surveyDb.FirstSelLine(); surveyDb.iIsLineValid(line) == 1; line = surveyDb.NextSelLine(line))
                {
                    surveyDb.LockSymb(line, lockReadOnly, -1);

                    string lineNumber = "";
                    surveyDb.ILineNumber2(line, ref lineNumber);
                    CSYS.ProgName($"Processing line {lineNumber}", 0);
                    CSYS.ProgUpdateL(++l, lines);

                    // Create one new line per sensor and copy the channel data into them
                    string emlin = "", maglin = "";
                    int version = surveyDb.iLineVersion(line);

                    // The two names use versions v+1 and v+2 of the source line number. If either
                    // already exists in the output, v rises by one and both are rebuilt: from
                    // version 0, names 1 and 2 become 2 and 3.
                    do
                    {
                        CDB.ISetLineName2(lineNumber, lineTypeNormal, version + 1, ref emlin);
                        CDB.ISetLineName2(lineNumber, lineTypeNormal, version + 2, ref maglin);
                        version++;
                    } while ((ldb.FindSymb(emlin, symbLine) != -1) || (ldb.FindSymb(maglin, symbLine) != -1));

                    // The first created line receives the left-sensor data and the second the
                    // right-sensor data, according to the flags set in the loop below.
                    int symb1 = ldb.CreateSymb(emlin, symbLine, 0, categoryLine);
                    int symb2 = ldb.CreateSymb(maglin, symbLine, 0, categoryLine);
                    ldb.LockSymb(symb1, lockReadWrite, -1);
                    ldb.LockSymb(symb2, lockReadWrite, -1);

                    for (int i = 0; i < extendedChannels.Count; ++i)
                    {
                        string name = extendedChannels[i];

                        int ch = surveyDb.FindChan(name);
                        surveyDb.LockSymb(ch, lockReadOnly, -1);

                        int targetSymb = -1;
                        // The flag is a bitmask: bit 0x01 writes to the first new line and 0x02 to
                        // the second. The default of 3 sends a channel to both lines.
                        int useForFlag = 3;

                        // Sensor channels are matched by exact name, first match wins. Each is
                        // redirected to the shared X, Y or mag symbol and written to only its own
                        // sensor's line.
                        if (name == seaMag)
                        {
                            useForFlag = 0x01;
                            targetSymb = magsymb;
                        }
                        else if (name == leftx)
                        {
                            useForFlag = 0x01;
                            targetSymb = xsymb;
                        }
                        else if (name == lefty)
                        {
                            useForFlag = 0x01;
                            targetSymb = ysymb;
                        }
                        else if (name == airMag)
                        {
                            useForFlag = 0x02;
                            targetSymb = magsymb;
                        }
                        else if (name == rightx)
                        {
                            useForFlag = 0x02;
                            targetSymb = xsymb;
                        }
                        else if (name == righty)
                        {
                            useForFlag = 0x02;
                            targetSymb = ysymb;
                        }
                        else if ((name == xChannel) || (name == yChannel) || (name == magDb))
                        {
                            // An additional channel whose name equals the survey's X or Y channel
                            // or the output mag name is not copied, since the output already holds
                            // X, Y and mag data from the sensors. Its lock is released before
                            // skipping.
                            surveyDb.UnLockSymb(ch);
                            continue;
                        }
                        else
                        {
                            // Any other additional channel is created in the output with the
                            // source channel's type.
                            targetSymb = ldb.CreateSymb(name, symbChannel,
                                0, surveyDb.iGetChanType(ch));
                        }

                        ldb.LockSymb(targetSymb, lockReadWrite, -1);
                        // Display format and decimals are copied from the source, so a shared
                        // target takes the settings of whichever channel wrote it last.
                        ldb.SetChanFormat(targetSymb, surveyDb.iGetChanFormat(ch));
                        ldb.SetChanDecimal(targetSymb, surveyDb.iGetChanDecimal(ch));

                        using (var vv = CVV.CreateExt(surveyDb.iGetChanType(ch), 0))
                        {
                            // The source data for this line is read once and then written to one
                            // or both new lines. For seaMag, flag 0x01 puts it only in the first
                            // line's mag channel; for airMag, flag 0x02 puts it only in the
                            // second.
                            surveyDb.GetChanVV(line, ch, vv);
                            if ((useForFlag & 0x01) != 0)
                                ldb.PutChanVV(symb1, targetSymb, vv);
                            if ((useForFlag & 0x02) != 0)
                                ldb.PutChanVV(symb2, targetSymb, vv);
                        }

                        ldb.UnLockSymb(targetSymb);
                        surveyDb.UnLockSymb(ch);
                    }

                    // Locks are released in reverse order of taking: the two output lines, then
                    // the source line.
                    ldb.UnLockSymb(symb2);
                    ldb.UnLockSymb(symb1);
                    surveyDb.UnLockSymb(line);
                }

                using (var ipj = CIPJ.Create())
                {
                    // The projection is taken from the left X channel. If that has none, the right
                    // X channel is tried, and it is applied to the output X/Y pair only when one
                    // of them was found.
                    int ch = surveyDb.FindChan(leftx);
                    surveyDb.GetIPJ(ch, ipj);

                    if (ipj.iSourceType() == ipjTypeNone)
                    {
                        ch = surveyDb.FindChan(rightx);
                        surveyDb.GetIPJ(ch, ipj);
                    }

                    if (ipj.iSourceType() != ipjTypeNone)
                    {
                        ldb.SetIPJ(ldb.GetXYZChanSymb(chanX), ldb.GetXYZChanSymb(chanY), ipj);
                    }
                }

                CSYS.Progress(0);
            }
            finally
            {
                if (ldb != null)
                {
                    // The output handle is closed and the file is then loaded with all channels
                    // displayed. This also happens when an error occurred after the output was
                    // opened.
                    ldb.Dispose();
                    var outputDb = CEDB.Load(fileName);
                    outputDb.LoadAllChans();
                }
            }
        }
    }
}
