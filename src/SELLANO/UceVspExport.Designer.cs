using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GXNet = GeoEngine.Core.GXNet;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO
{
    partial class UceVspExport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private GroupBoxControl grpDataFile;
        private FileEditControl fedDataFile;
        private LabelControl lblDataFile;
        private GroupBoxControl grpTransect;
        private FileEditControl fedTransect;
        private LabelControl lblTransect;
        private GroupBoxControl grpCog;
        private FileEditControl fedCog;
        private LabelControl lblCog;
        private LabelControl lblCogChannels;
        private GroupBoxControl grpTarget;
        private LabelControl lblTargetChannels;
        private LabelControl lblTarget;
        private FileEditControl fedTarget;
        private CheckBoxControl chbTransectShp;
        private CheckedListBox lsbCogChannels;
        private CheckBoxControl chbCogShp;
        private CheckedListBox lsbTargetChannels;
        private CheckBoxControl chbTargetShp;
        private INI ini;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.IntParameter intParameter3 = new Ixritra.GX.Controls.IntParameter();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
            Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.grpDataFile = new Ixritra.GX.Controls.GroupBoxControl();
            this.fedDataFile = new Ixritra.GX.Controls.FileEditControl();
            this.lblDataFile = new Ixritra.GX.Controls.LabelControl();
            this.grpTransect = new Ixritra.GX.Controls.GroupBoxControl();
            this.fedTransect = new Ixritra.GX.Controls.FileEditControl();
            this.lblTransect = new Ixritra.GX.Controls.LabelControl();
            this.grpCog = new Ixritra.GX.Controls.GroupBoxControl();
            this.fedCog = new Ixritra.GX.Controls.FileEditControl();
            this.lblCog = new Ixritra.GX.Controls.LabelControl();
            this.lblCogChannels = new Ixritra.GX.Controls.LabelControl();
            this.grpTarget = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblTargetChannels = new Ixritra.GX.Controls.LabelControl();
            this.lblTarget = new Ixritra.GX.Controls.LabelControl();
            this.fedTarget = new Ixritra.GX.Controls.FileEditControl();
            this.chbTransectShp = new Ixritra.GX.Controls.CheckBoxControl();
            this.lsbCogChannels = new System.Windows.Forms.CheckedListBox();
            this.chbCogShp = new Ixritra.GX.Controls.CheckBoxControl();
            this.lsbTargetChannels = new System.Windows.Forms.CheckedListBox();
            this.chbTargetShp = new Ixritra.GX.Controls.CheckBoxControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 443);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(284, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(110, 12);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 8;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(189, 12);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
            this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpDataFile
            // 
            this.grpDataFile.Location = new System.Drawing.Point(17, 15);
            this.grpDataFile.Name = "grpDataFile";
            this.grpDataFile.SeparatorLook = true;
            this.grpDataFile.Size = new System.Drawing.Size(248, 23);
            this.grpDataFile.TabIndex = 13;
            this.grpDataFile.TabStop = false;
            this.grpDataFile.Text = "Output Data File";
            // 
            // fedDataFile
            // 
            this.fedDataFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedDataFile.ErrorProviderBuddy = null;
            this.fedDataFile.FileOpenSave = Ixritra.GX.Controls.FileOpenSaveEnum.OpenForSave;
            this.fedDataFile.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.TxtFile};
            this.fedDataFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedDataFile.Location = new System.Drawing.Point(85, 43);
            this.fedDataFile.Name = "fedDataFile";
            this.fedDataFile.Size = new System.Drawing.Size(180, 21);
            this.fedDataFile.TabIndex = 14;
            // 
            // lblDataFile
            // 
            this.lblDataFile.BuddyControl = this.fedDataFile;
            this.lblDataFile.Location = new System.Drawing.Point(16, 46);
            this.lblDataFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDataFile.Name = "lblDataFile";
            this.lblDataFile.Size = new System.Drawing.Size(38, 13);
            this.lblDataFile.TabIndex = 15;
            this.lblDataFile.Text = "Name:";
            // 
            // grpTransect
            // 
            this.grpTransect.Location = new System.Drawing.Point(19, 77);
            this.grpTransect.Name = "grpTransect";
            this.grpTransect.SeparatorLook = true;
            this.grpTransect.Size = new System.Drawing.Size(246, 23);
            this.grpTransect.TabIndex = 17;
            this.grpTransect.TabStop = false;
            this.grpTransect.Text = "Transect Database";
            // 
            // fedTransect
            // 
            this.fedTransect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedTransect.ErrorProviderBuddy = null;
            this.fedTransect.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.GDB};
            this.fedTransect.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedTransect.Location = new System.Drawing.Point(85, 105);
            this.fedTransect.Name = "fedTransect";
            this.fedTransect.Required = false;
            this.fedTransect.Size = new System.Drawing.Size(180, 21);
            this.fedTransect.TabIndex = 18;
            // 
            // lblTransect
            // 
            this.lblTransect.BuddyControl = this.fedTransect;
            this.lblTransect.Location = new System.Drawing.Point(16, 108);
            this.lblTransect.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTransect.Name = "lblTransect";
            this.lblTransect.Size = new System.Drawing.Size(38, 13);
            this.lblTransect.TabIndex = 22;
            this.lblTransect.Text = "Name:";
            // 
            // grpCog
            // 
            this.grpCog.Location = new System.Drawing.Point(19, 157);
            this.grpCog.Name = "grpCog";
            this.grpCog.SeparatorLook = true;
            this.grpCog.Size = new System.Drawing.Size(246, 23);
            this.grpCog.TabIndex = 18;
            this.grpCog.TabStop = false;
            this.grpCog.Text = "Course-over-Ground  Database";
            // 
            // fedCog
            // 
            this.fedCog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedCog.ErrorProviderBuddy = null;
            this.fedCog.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.GDB};
            this.fedCog.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedCog.Location = new System.Drawing.Point(85, 185);
            this.fedCog.Name = "fedCog";
            this.fedCog.Required = false;
            this.fedCog.Size = new System.Drawing.Size(180, 21);
            this.fedCog.TabIndex = 23;
            this.fedCog.TextChanged += new System.EventHandler(this.fedCog_TextChanged);
            // 
            // lblCog
            // 
            this.lblCog.BuddyControl = this.fedCog;
            this.lblCog.Location = new System.Drawing.Point(16, 188);
            this.lblCog.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCog.Name = "lblCog";
            this.lblCog.Size = new System.Drawing.Size(38, 13);
            this.lblCog.TabIndex = 25;
            this.lblCog.Text = "Name:";
            // 
            // lblCogChannels
            // 
            this.lblCogChannels.BuddyControl = null;
            this.lblCogChannels.Location = new System.Drawing.Point(14, 211);
            this.lblCogChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCogChannels.Name = "lblCogChannels";
            this.lblCogChannels.Size = new System.Drawing.Size(63, 13);
            this.lblCogChannels.TabIndex = 27;
            this.lblCogChannels.Text = "Channel(s):";
            // 
            // grpTarget
            // 
            this.grpTarget.Location = new System.Drawing.Point(19, 299);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.SeparatorLook = true;
            this.grpTarget.Size = new System.Drawing.Size(246, 23);
            this.grpTarget.TabIndex = 18;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = "Target Database";
            // 
            // lblTargetChannels
            // 
            this.lblTargetChannels.BuddyControl = null;
            this.lblTargetChannels.Location = new System.Drawing.Point(16, 353);
            this.lblTargetChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetChannels.Name = "lblTargetChannels";
            this.lblTargetChannels.Size = new System.Drawing.Size(63, 13);
            this.lblTargetChannels.TabIndex = 34;
            this.lblTargetChannels.Text = "Channel(s):";
            // 
            // lblTarget
            // 
            this.lblTarget.BuddyControl = this.fedTarget;
            this.lblTarget.Location = new System.Drawing.Point(16, 330);
            this.lblTarget.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(38, 13);
            this.lblTarget.TabIndex = 32;
            this.lblTarget.Text = "Name:";
            // 
            // fedTarget
            // 
            this.fedTarget.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedTarget.ErrorProviderBuddy = null;
            this.fedTarget.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.GDB};
            this.fedTarget.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedTarget.Location = new System.Drawing.Point(85, 327);
            this.fedTarget.Name = "fedTarget";
            this.fedTarget.Required = false;
            this.fedTarget.Size = new System.Drawing.Size(180, 21);
            this.fedTarget.TabIndex = 31;
            this.fedTarget.TextChanged += new System.EventHandler(this.fedTarget_TextChanged);
            // 
            // chbTransectShp
            // 
            this.chbTransectShp.AutoSize = true;
            this.chbTransectShp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chbTransectShp.ErrorProviderBuddy = null;
            this.chbTransectShp.Location = new System.Drawing.Point(85, 130);
            this.chbTransectShp.MaximumSize = new System.Drawing.Size(0, 0);
            this.chbTransectShp.MinimumSize = new System.Drawing.Size(0, 0);
            this.chbTransectShp.Name = "chbTransectShp";
            this.chbTransectShp.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.chbTransectShp.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.chbTransectShp.Size = new System.Drawing.Size(122, 17);
            this.chbTransectShp.TabIndex = 41;
            this.chbTransectShp.Text = "Export as Shape file";
            // 
            // lsbCogChannels
            // 
            this.lsbCogChannels.CheckOnClick = true;
            this.lsbCogChannels.FormattingEnabled = true;
            this.lsbCogChannels.Location = new System.Drawing.Point(85, 211);
            this.lsbCogChannels.Name = "lsbCogChannels";
            this.lsbCogChannels.Size = new System.Drawing.Size(180, 52);
            this.lsbCogChannels.TabIndex = 42;
            // 
            // chbCogShp
            // 
            this.chbCogShp.AutoSize = true;
            this.chbCogShp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chbCogShp.ErrorProviderBuddy = null;
            this.chbCogShp.Location = new System.Drawing.Point(85, 268);
            this.chbCogShp.MaximumSize = new System.Drawing.Size(0, 0);
            this.chbCogShp.MinimumSize = new System.Drawing.Size(0, 0);
            this.chbCogShp.Name = "chbCogShp";
            this.chbCogShp.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.chbCogShp.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.chbCogShp.Size = new System.Drawing.Size(122, 17);
            this.chbCogShp.TabIndex = 43;
            this.chbCogShp.Text = "Export as Shape file";
            // 
            // lsbTargetChannels
            // 
            this.lsbTargetChannels.CheckOnClick = true;
            this.lsbTargetChannels.FormattingEnabled = true;
            this.lsbTargetChannels.Location = new System.Drawing.Point(85, 353);
            this.lsbTargetChannels.Name = "lsbTargetChannels";
            this.lsbTargetChannels.Size = new System.Drawing.Size(180, 52);
            this.lsbTargetChannels.TabIndex = 44;
            // 
            // chbTargetShp
            // 
            this.chbTargetShp.AutoSize = true;
            this.chbTargetShp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chbTargetShp.ErrorProviderBuddy = null;
            this.chbTargetShp.Location = new System.Drawing.Point(85, 410);
            this.chbTargetShp.MaximumSize = new System.Drawing.Size(0, 0);
            this.chbTargetShp.MinimumSize = new System.Drawing.Size(0, 0);
            this.chbTargetShp.Name = "chbTargetShp";
            this.chbTargetShp.RealMaximumSize = new System.Drawing.Size(0, 0);
            this.chbTargetShp.RealMinimumSize = new System.Drawing.Size(0, 0);
            this.chbTargetShp.Size = new System.Drawing.Size(122, 17);
            this.chbTargetShp.TabIndex = 45;
            this.chbTargetShp.Text = "Export as Shape file";
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEVSP";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            intParameter1.BuddyControl = this.chbCogShp;
            intParameter1.DefaultValue = 0;
            intParameter1.HelpDescription = "(none)";
            intParameter1.Name = "COGSHP";
            intParameter2.BuddyControl = this.chbTargetShp;
            intParameter2.DefaultValue = 0;
            intParameter2.HelpDescription = "(none)";
            intParameter2.Name = "TARGETSHP";
            intParameter3.BuddyControl = this.chbTransectShp;
            intParameter3.DefaultValue = 0;
            intParameter3.HelpDescription = "(none)";
            intParameter3.Name = "TRANSECTSHP";
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
        intParameter1,
        intParameter2,
        intParameter3};
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter1.BuddyControl = this.fedCog;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "COG";
            stringParameter2.BuddyControl = this.fedDataFile;
            stringParameter2.DefaultValue = "";
            stringParameter2.HelpDescription = "(none)";
            stringParameter2.Name = "OUTPUTDATAFILE";
            stringParameter3.BuddyControl = this.fedTarget;
            stringParameter3.DefaultValue = "";
            stringParameter3.HelpDescription = "(none)";
            stringParameter3.Name = "TARGET";
            stringParameter4.BuddyControl = this.fedTransect;
            stringParameter4.DefaultValue = "";
            stringParameter4.HelpDescription = "(none)";
            stringParameter4.Name = "TRANSECT";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1,
        stringParameter2,
        stringParameter3,
        stringParameter4};
            // 
            // UceVspExport
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 490);
            this.Controls.Add(this.chbTargetShp);
            this.Controls.Add(this.lsbTargetChannels);
            this.Controls.Add(this.chbCogShp);
            this.Controls.Add(this.lsbCogChannels);
            this.Controls.Add(this.chbTransectShp);
            this.Controls.Add(this.lblTargetChannels);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.fedTarget);
            this.Controls.Add(this.grpTarget);
            this.Controls.Add(this.lblCogChannels);
            this.Controls.Add(this.lblCog);
            this.Controls.Add(this.fedCog);
            this.Controls.Add(this.grpCog);
            this.Controls.Add(this.lblTransect);
            this.Controls.Add(this.fedTransect);
            this.Controls.Add(this.grpTransect);
            this.Controls.Add(this.lblDataFile);
            this.Controls.Add(this.fedDataFile);
            this.Controls.Add(this.grpDataFile);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEVSPEXPORT_RUN";
            this.Name = "UceVspExport";
            this.Text = "Export to VSP";
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
