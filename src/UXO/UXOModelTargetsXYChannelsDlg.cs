/*
 * Two unrelated helpers share this file. INIRollback writes settings through CSYS and remembers
 * the value each group/parameter pair held before its first overwrite, so RollBack can put every
 * touched setting back. UxoModelTargetsXYChannelsDlg lets the user pick X and Y channels for a
 * left and a right mag sensor from four combo boxes. The caller fills the boxes with SetChannels,
 * may preset selections and sensor titles through the properties, and reads the choices back after
 * OK. The OK click runs validation, which rejects any two boxes holding the same channel and keeps
 * the dialog open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls;
using System.Collections.Generic;

namespace Ixritra.GX.CS.UXO
{
    /// <summary>
    /// Keys are (group, parameter) tuples. Tuple equality is by value, so a freshly built tuple
    /// with the same two strings finds an existing entry. Each value type has its own map, and
    /// RollBack restores strings, then ints, then reals, so a key set through more than one type
    /// ends with its saved real value.
    /// </summary>
    internal class INIRollback
    {
        /// <summary>
        /// Each map holds the value a key had just before its first Set call since the last
        /// RollBack.
        /// </summary>
        readonly Dictionary<Tuple<string,string>,string> mapOldStringVals = new Dictionary<Tuple<string, string>, string>();
        readonly Dictionary<Tuple<string, string>, int> mapOldIntVals = new Dictionary<Tuple<string, string>, int>();
        readonly Dictionary<Tuple<string, string>, double> mapOldRealVals = new Dictionary<Tuple<string, string>, double>();

        public INIRollback()
        {

        }

        /// <summary>
        /// Reads the current value before writing, and keeps it only if the key is not saved yet.
        /// For example, with a stored value "A", SetString to "B" and then to "C" leaves "A" in the
        /// map, so RollBack restores "A" and not "B".
        /// </summary>
        public void SetString(string strGrp, string strParameter, string strVal)
        {
            string oldVal = "";
            CSYS.GtString(strGrp, strParameter, ref oldVal);
            if (!mapOldStringVals.ContainsKey(new Tuple<string, string>(strGrp, strParameter)))
            {
                mapOldStringVals[new Tuple<string, string>(strGrp, strParameter)] = oldVal;
            }
            CSYS.SetString(strGrp, strParameter, strVal);
        }

        public void SetInt(string strGrp, string strParameter, int nVal)
        {
            // The old value is read through iGetInt before SetInt overwrites it; the same
            // read-then-write order in each setter is what makes rollback possible.
            int oldVal = CSYS.iGetInt(strGrp, strParameter);
            if (!mapOldIntVals.ContainsKey(new Tuple<string, string>(strGrp, strParameter)))
            {
                mapOldIntVals[new Tuple<string, string>(strGrp, strParameter)] = oldVal;
            }
            CSYS.SetInt(strGrp, strParameter, nVal);
        }

        public void SetReal(string strGrp, string strParameter, double dVal)
        {
            double oldVal = CSYS.rGetReal(strGrp, strParameter);
            if (!mapOldRealVals.ContainsKey(new Tuple<string, string>(strGrp, strParameter)))
            {
                mapOldRealVals[new Tuple<string, string>(strGrp, strParameter)] = oldVal;
            }
            CSYS.SetReal(strGrp, strParameter, dVal);
        }

        /// <summary>
        /// These overloads are chosen by the argument's static type: Set(g, p, 5) goes to SetInt
        /// and Set(g, p, 5.0) goes to SetReal, which record in different maps.
        /// </summary>
        public void Set(string strGrp, string strParameter, string strVal)
        {
            SetString(strGrp, strParameter, strVal);
        }

        public void Set(string strGrp, string strParameter, int nVal)
        {
            SetInt(strGrp, strParameter, nVal);
        }

        public void Set(string strGrp, string strParameter, double dVal)
        {
            SetReal(strGrp, strParameter, dVal);
        }

        /// <summary>
        /// Clearing each map after restoring means a second RollBack with no new Set calls writes
        /// nothing, and later Set calls capture the current values as new originals.
        /// </summary>
        public void RollBack()
        {
            foreach (var entry in mapOldStringVals)
            {
                CSYS.SetString(entry.Key.Item1, entry.Key.Item2, entry.Value);
            }
            mapOldStringVals.Clear();

            foreach (var entry in mapOldIntVals)
            {
                CSYS.SetInt(entry.Key.Item1, entry.Key.Item2, entry.Value);
            }
            mapOldIntVals.Clear();

            foreach (var entry in mapOldRealVals)
            {
                CSYS.SetReal(entry.Key.Item1, entry.Key.Item2, entry.Value);
            }
            mapOldRealVals.Clear();
        }
    }

    public class UxoModelTargetsXYChannelsDlg : BaseForm
    {
        #region Constructor
        public UxoModelTargetsXYChannelsDlg() : base()
        {
            InitializeComponent();
        }
        public UxoModelTargetsXYChannelsDlg(int iGeo) : base(iGeo)
        {
            InitializeComponent();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter stores the name and rewrites the group box heading as "Left mag sensor: "
        /// plus the name. The getter returns the stored string, not the heading text.
        /// </summary>
        public string LeftMagSensor
        {
            get
            {
                return strLeftMag;
            }
            set
            {
                strLeftMag = value;
                gbLeftMagSensor.Text = "Left mag sensor: " + strLeftMag;
            }
        }
        public string RightMagSensor
        {
            get
            {
                return strRightMag;
            }
            set
            {
                strRightMag = value;
                gbRightMagSensor.Text = "Right mag sensor: " + strRightMag;
            }
        }

        /// <summary>
        /// Reads the combo box's selected item, so an item must be selected when this is read. The
        /// setter passes the name to the box's SetName.
        /// </summary>
        public string LeftXChannel
        {
            get
            {
                return cbLeftMagSensorChannelXSelector.SelectedItem.ToString();
            }
            set
            {
                cbLeftMagSensorChannelXSelector.SetName(value);
            }
        }

        public string LeftYChannel
        {
            get
            {
                return cbLeftMagSensorChannelYSelector.SelectedItem.ToString();
            }
            set
            {
                cbLeftMagSensorChannelYSelector.SetName(value);
            }
        }

        public string RightXChannel
        {
            get
            {
                return cbRightMagSensorChannelXSelector.SelectedItem.ToString();
            }
            set
            {
                cbRightMagSensorChannelXSelector.SetName(value);
            }
        }

        public string RightYChannel
        {
            get
            {
                return cbRightMagSensorChannelYSelector.SelectedItem.ToString();
            }
            set
            {
                cbRightMagSensorChannelYSelector.SetName(value);
            }
        }
        #endregion

        /// <summary>
        /// Each name is added to all four boxes in the same order, so every selector offers the
        /// same list.
        /// </summary>
        public void SetChannels(IEnumerable<string> channels)
        {
            foreach(string strChannel in channels)
            {
                cbLeftMagSensorChannelXSelector.AddItem(strChannel);
                cbLeftMagSensorChannelYSelector.AddItem(strChannel);
                cbRightMagSensorChannelXSelector.AddItem(strChannel);
                cbRightMagSensorChannelYSelector.AddItem(strChannel);
            }
        }

        #region InitializeForm
        protected override void InitializeForm()
        {
            base.InitializeForm();
        }

        #endregion InitializeForm

        #region bValidateDialog
        /// <summary>
        /// The base validation runs first, and the duplicate check runs only if it passes.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bRetVal = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bRetVal = false;
            }

            if (bRetVal)
            {
                ComboBoxControl[] acbChannels = new[] { cbLeftMagSensorChannelXSelector, cbLeftMagSensorChannelYSelector, cbRightMagSensorChannelXSelector, cbRightMagSensorChannelYSelector };
                string[] astrDesc = new[] { "left mag sensor X", "left mag sensor Y", "right mag sensor X", "right mag sensor Y" };

                // Check to make sure we don't have duplicate channels selected
                for (int nIndex = 0; nIndex < acbChannels.Length; ++nIndex)
                {
                    // The inner loop starts past nIndex, so each pair is compared once: six pairs
                    // for four boxes. The error goes on the later box and names the earlier one.
                    // For example, if left X and right Y both hold the same channel, pair (0,3)
                    // flags the right Y box with "Value cannot be the same as left mag sensor X".
                    for (int jIndex = nIndex + 1; jIndex < acbChannels.Length; ++jIndex)
                    {
                        if (acbChannels[nIndex].strGetName() == acbChannels[jIndex].strGetName())
                        {
                            bRetVal = false;
                            string strErrorMessage = $"Value cannot be the same as {astrDesc[nIndex]}";
                            if (bUseErrorProvider)
                            {
                                ControlErrorProvider.SetError(acbChannels[jIndex], strErrorMessage);
                            }
                            // Messages are appended, not assigned, so every conflicting pair adds
                            // to strINIError and a box matching two earlier boxes contributes two
                            // messages.
                            strINIError = strINIError + acbChannels[jIndex].FormatINIErrorString(strErrorMessage);
                        }
                    }
                }
            }

            return bRetVal;
        }

        #endregion bValidateDialog

        #region IxritraDialog Events
        /// <summary>
        /// The designer gives this button DialogResult.OK, so the form closes after the click
        /// unless this handler sets DialogResult to None. Both a failed validation and an exception
        /// do that, keeping the dialog open.
        /// </summary>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // All error checking is done within bValidateDialog
                if (!bValidateDialog())
                {
                    DialogResult = DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                // An exception with an empty message shows no box, but the dialog still stays
                // open.
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CSYS.iClearErrAP();

                DialogResult = DialogResult.None;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// On load the form runs InitializeForm, which only calls the base version.
        /// </summary>
        private void UxoModelTargetsXYChannelsDlg_Load(object sender, EventArgs e)
        {
            InitializeForm();
        }
        #endregion

        #region UI Components
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        private System.ComponentModel.IContainer components = null;
        #endregion
        private GroupBoxControl gbLeftMagSensor;
        private LabelControl lblLeftMagSensorX;
        private ComboBoxControl cbLeftMagSensorChannelXSelector;
        private LabelControl lblLeftMagSensorY;
        private ComboBoxControl cbLeftMagSensorChannelYSelector;
        private GroupBoxControl gbRightMagSensor;
        private LabelControl lblRightMagSensorX;
        private ComboBoxControl cbRightMagSensorChannelXSelector;
        private ComboBoxControl cbRightMagSensorChannelYSelector;
        private LabelControl lblRightMagSensorY;
        /// <summary>
        /// These fields back the LeftMagSensor and RightMagSensor properties and start empty until
        /// the setters run.
        /// </summary>
        private string strLeftMag = "";
        private string strRightMag = "";

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.gbLeftMagSensor = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblLeftMagSensorX = new Ixritra.GX.Controls.LabelControl();
            this.cbLeftMagSensorChannelXSelector = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblLeftMagSensorY = new Ixritra.GX.Controls.LabelControl();
            this.cbLeftMagSensorChannelYSelector = new Ixritra.GX.Controls.ComboBoxControl();
            this.gbRightMagSensor = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblRightMagSensorX = new Ixritra.GX.Controls.LabelControl();
            this.cbRightMagSensorChannelXSelector = new Ixritra.GX.Controls.ComboBoxControl();
            this.cbRightMagSensorChannelYSelector = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblRightMagSensorY = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 175);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(330, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(156, 12);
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
            this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(235, 12);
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
            // gbLeftMagSensor
            // 
            this.gbLeftMagSensor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbLeftMagSensor.Location = new System.Drawing.Point(17, 15);
            this.gbLeftMagSensor.Name = "gbLeftMagSensor";
            this.gbLeftMagSensor.SeparatorLook = true;
            this.gbLeftMagSensor.Size = new System.Drawing.Size(292, 15);
            this.gbLeftMagSensor.TabIndex = 63;
            this.gbLeftMagSensor.TabStop = false;
            this.gbLeftMagSensor.Text = "Left Mag Sensor";
            // 
            // lblLeftMagSensorX
            // 
            this.lblLeftMagSensorX.BuddyControl = this.cbLeftMagSensorChannelXSelector;
            this.lblLeftMagSensorX.Location = new System.Drawing.Point(24, 38);
            this.lblLeftMagSensorX.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLeftMagSensorX.Name = "lblLeftMagSensorX";
            this.lblLeftMagSensorX.Size = new System.Drawing.Size(17, 13);
            this.lblLeftMagSensorX.TabIndex = 60;
            this.lblLeftMagSensorX.Text = "X:";
            // 
            // cbLeftMagSensorChannelXSelector
            // 
            this.cbLeftMagSensorChannelXSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbLeftMagSensorChannelXSelector.DataSource = null;
            this.cbLeftMagSensorChannelXSelector.DefaultValue = "";
            this.cbLeftMagSensorChannelXSelector.ErrorProviderBuddy = null;
            this.cbLeftMagSensorChannelXSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbLeftMagSensorChannelXSelector.Force = true;
            this.cbLeftMagSensorChannelXSelector.Location = new System.Drawing.Point(56, 35);
            this.cbLeftMagSensorChannelXSelector.Name = "cbLeftMagSensorChannelXSelector";
            this.cbLeftMagSensorChannelXSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbLeftMagSensorChannelXSelector.Required = true;
            this.cbLeftMagSensorChannelXSelector.Size = new System.Drawing.Size(235, 21);
            this.cbLeftMagSensorChannelXSelector.TabIndex = 55;
            // 
            // lblLeftMagSensorY
            // 
            this.lblLeftMagSensorY.BuddyControl = this.cbLeftMagSensorChannelYSelector;
            this.lblLeftMagSensorY.Location = new System.Drawing.Point(24, 63);
            this.lblLeftMagSensorY.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLeftMagSensorY.Name = "lblLeftMagSensorY";
            this.lblLeftMagSensorY.Size = new System.Drawing.Size(17, 13);
            this.lblLeftMagSensorY.TabIndex = 61;
            this.lblLeftMagSensorY.Text = "Y:";
            // 
            // cbLeftMagSensorChannelYSelector
            // 
            this.cbLeftMagSensorChannelYSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbLeftMagSensorChannelYSelector.DataSource = null;
            this.cbLeftMagSensorChannelYSelector.DefaultValue = "";
            this.cbLeftMagSensorChannelYSelector.ErrorProviderBuddy = null;
            this.cbLeftMagSensorChannelYSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbLeftMagSensorChannelYSelector.Force = true;
            this.cbLeftMagSensorChannelYSelector.Location = new System.Drawing.Point(56, 60);
            this.cbLeftMagSensorChannelYSelector.Name = "cbLeftMagSensorChannelYSelector";
            this.cbLeftMagSensorChannelYSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbLeftMagSensorChannelYSelector.Required = true;
            this.cbLeftMagSensorChannelYSelector.Size = new System.Drawing.Size(235, 21);
            this.cbLeftMagSensorChannelYSelector.TabIndex = 56;
            // 
            // gbRightMagSensor
            // 
            this.gbRightMagSensor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbRightMagSensor.Location = new System.Drawing.Point(17, 86);
            this.gbRightMagSensor.Name = "gbRightMagSensor";
            this.gbRightMagSensor.SeparatorLook = true;
            this.gbRightMagSensor.Size = new System.Drawing.Size(292, 15);
            this.gbRightMagSensor.TabIndex = 64;
            this.gbRightMagSensor.TabStop = false;
            this.gbRightMagSensor.Text = "Right Mag Sensor";
            // 
            // lblRightMagSensorX
            // 
            this.lblRightMagSensorX.BuddyControl = this.cbRightMagSensorChannelXSelector;
            this.lblRightMagSensorX.Location = new System.Drawing.Point(24, 109);
            this.lblRightMagSensorX.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblRightMagSensorX.Name = "lblRightMagSensorX";
            this.lblRightMagSensorX.Size = new System.Drawing.Size(17, 13);
            this.lblRightMagSensorX.TabIndex = 59;
            this.lblRightMagSensorX.Text = "X:";
            // 
            // cbRightMagSensorChannelXSelector
            // 
            this.cbRightMagSensorChannelXSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbRightMagSensorChannelXSelector.DataSource = null;
            this.cbRightMagSensorChannelXSelector.DefaultValue = "";
            this.cbRightMagSensorChannelXSelector.ErrorProviderBuddy = null;
            this.cbRightMagSensorChannelXSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbRightMagSensorChannelXSelector.Force = true;
            this.cbRightMagSensorChannelXSelector.Location = new System.Drawing.Point(56, 106);
            this.cbRightMagSensorChannelXSelector.Name = "cbRightMagSensorChannelXSelector";
            this.cbRightMagSensorChannelXSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbRightMagSensorChannelXSelector.Required = true;
            this.cbRightMagSensorChannelXSelector.Size = new System.Drawing.Size(235, 21);
            this.cbRightMagSensorChannelXSelector.TabIndex = 57;
            // 
            // cbRightMagSensorChannelYSelector
            // 
            this.cbRightMagSensorChannelYSelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbRightMagSensorChannelYSelector.DataSource = null;
            this.cbRightMagSensorChannelYSelector.DefaultValue = "";
            this.cbRightMagSensorChannelYSelector.ErrorProviderBuddy = null;
            this.cbRightMagSensorChannelYSelector.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbRightMagSensorChannelYSelector.Force = true;
            this.cbRightMagSensorChannelYSelector.Location = new System.Drawing.Point(56, 131);
            this.cbRightMagSensorChannelYSelector.Name = "cbRightMagSensorChannelYSelector";
            this.cbRightMagSensorChannelYSelector.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cbRightMagSensorChannelYSelector.Required = true;
            this.cbRightMagSensorChannelYSelector.Size = new System.Drawing.Size(235, 21);
            this.cbRightMagSensorChannelYSelector.TabIndex = 58;
            // 
            // lblRightMagSensorY
            // 
            this.lblRightMagSensorY.BuddyControl = this.cbRightMagSensorChannelYSelector;
            this.lblRightMagSensorY.Location = new System.Drawing.Point(24, 134);
            this.lblRightMagSensorY.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblRightMagSensorY.Name = "lblRightMagSensorY";
            this.lblRightMagSensorY.Size = new System.Drawing.Size(17, 13);
            this.lblRightMagSensorY.TabIndex = 62;
            this.lblRightMagSensorY.Text = "Y:";
            // 
            // UxoModelTargetsXYChannelsDlg
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(330, 222);
            this.Controls.Add(this.gbLeftMagSensor);
            this.Controls.Add(this.lblLeftMagSensorX);
            this.Controls.Add(this.cbLeftMagSensorChannelXSelector);
            this.Controls.Add(this.lblLeftMagSensorY);
            this.Controls.Add(this.gbRightMagSensor);
            this.Controls.Add(this.cbLeftMagSensorChannelYSelector);
            this.Controls.Add(this.lblRightMagSensorX);
            this.Controls.Add(this.cbRightMagSensorChannelYSelector);
            this.Controls.Add(this.cbRightMagSensorChannelXSelector);
            this.Controls.Add(this.lblRightMagSensorY);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_UXMARINE_UXOMODELTARGETS_RUN";
            this.Name = "UxoModelTargetsXYChannelsDlg";
            this.Text = "Set X and Y Channels";
            this.Load += new System.EventHandler(this.UxoModelTargetsXYChannelsDlg_Load);
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
