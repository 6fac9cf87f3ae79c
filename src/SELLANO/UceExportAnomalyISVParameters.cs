/*
 * An abstract dialog that collects settings for exporting rows to a table in an Access database,
 * taking data from a target database and group that the user picks. Run calls InitializeForm, then
 * either shows the dialog or, in batch mode, raises Load directly, and it calls Execute (which
 * calls Save) only when the result stays OK. The Load handler reads the table's column names into
 * accessDBColumns and builds the grid through subclass hooks. Each change to the database path
 * reloads the group combo and the shared channels list, which subclasses copy into grid combo
 * cells. Subclasses supply the table and column names, the grid handling, and the save and
 * validation logic.
 */
namespace Ixritra.GX.CS.SELLANO
{
    using Ixritra.Desktop.GXNet;
    using Ixritra.GX.Controls;
    using GeoEngine.Core.GXNet;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    public abstract class UceExportAnomalyISVParameters : BaseForm
    {
        protected Ixritra.GX.Controls.ButtonControl m_btnCancel;
        protected Ixritra.GX.Controls.ButtonControl m_btnOK;
        protected Ixritra.GX.Controls.PanelControl m_panelButtons;
        protected Ixritra.GX.Controls.ButtonControl removeButton;
        protected Ixritra.GX.Controls.LabelControl exportChannelListLabel;
        protected Ixritra.GX.Controls.FileEditControl databaseFedit;
        protected Ixritra.GX.Controls.LabelControl databaseLabel;
        protected Ixritra.GX.Controls.LabelControl groupLabel;
        protected Ixritra.GX.Controls.ComboBoxControl groupCmb;
        /// <summary>
        /// Column names of AccessTableName, read in the Load handler; PopulateColumns needs this
        /// set first, because it is null until then.
        /// </summary>
        protected List<string> accessDBColumns;
        private IContainer components;
        /// <summary>
        /// Sorted channel names of the current target database, replaced on every path change; null
        /// until the first LoadChannels.
        /// </summary>
        private List<string> channels;
        /// <summary>
        /// Built and pointed at the configured Access database in both constructors, so validation
        /// and the Load handler can use it from the start.
        /// </summary>
        protected UceDao uceDAO;

        protected UceExportAnomalyISVParameters()
        {
            // Runs first so the controls exist before anything else touches them.
            this.InitializeComponent();
            this.uceDAO = new UceDao();
            this.uceDAO.Init(uceutils.GetAccessDatabase());
        }

        protected UceExportAnomalyISVParameters(int iGeo) :
            base(iGeo)
        {
            this.InitializeComponent();
            this.uceDAO = new UceDao();
            this.uceDAO.Init(uceutils.GetAccessDatabase());
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancels through CSYS before the base form initialises when no Access database path is
        /// configured, after telling the user why.
        /// </summary>
        protected override void InitializeForm()
        {
            string accessDb = uceutils.GetAccessDatabase();
            if (string.IsNullOrEmpty(accessDb))
            {
                CSYS.DisplayMessage(this.Text, Properties.Resources.NoAccessDbExist);
                CSYS.Cancel();
            }
            base.InitializeForm();
        }

        /// <summary>
        /// Base validation runs first, and the Access and subclass checks run only when it passes.
        /// Both Access messages are appended to strINIError, but the second SetError on m_btnOK
        /// replaces the first.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool isValid = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                isValid = false;
            }

            if (isValid)
            {
                string errorMsg = string.Empty;
                if (!this.uceDAO.AccessDatabaseDefined)
                {
                    isValid = false;
                    errorMsg = "The Access database file must be defined.";
                    if (bUseErrorProvider)
                        this.ControlErrorProvider.SetError(m_btnOK, errorMsg);
                    strINIError = strINIError + errorMsg;
                }

                if (!this.uceDAO.AccessDataBaseExists)
                {
                    isValid = false;
                    errorMsg = "The Access database file must exist.";
                    if (bUseErrorProvider)
                        this.ControlErrorProvider.SetError(m_btnOK, errorMsg);
                    strINIError = strINIError + errorMsg;
                }

                // Runs even when an Access check already failed, so subclass errors are still
                // reported in the same pass.
                if (!this.ChildValidation())
                    isValid = false;
            }
            else
            {
                // Reached only when base validation failed; these marks point at the empty fields
                // but leave strINIError unchanged.
                if (string.IsNullOrEmpty(this.databaseFedit.strFilePath()))
                {
                    this.ControlErrorProvider.SetError(this.databaseFedit, "A target database file must be selected.");
                }

                if (this.groupCmb.SelectedIndex < 0)
                {
                    this.ControlErrorProvider.SetError(this.groupCmb, "A target group must be selected.");
                }
            }

            return isValid;
        }

        public void Run()
        {
            // Starts as OK so that batch mode, which never shows the dialog, still reaches
            // Execute.
            DialogResult result = DialogResult.OK;

            try
            {
                this.InitializeForm();

                /* Do Not Show in Batch Mode. */
                if (CSYS.iInteractive() != 0)
                {
                    result = this.ShowDialog();
                }
                else
                {
                    // Without the dialog the Load handler is raised here, so the settings and
                    // the grid mapping are loaded before Save.
                    this.OnLoad(EventArgs.Empty);
                }
            }
            catch (ApplicationException e)
            {
                // An ApplicationException with an empty message counts as a quiet cancel and skips
                // Execute; one with a message aborts with that text.
                if (e.Message.Length > 0)
                {
                    CSYS.Abort(e.Message);
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (Exception e)
            {
                // Any other failure while preparing or showing the form aborts with the form's
                // name and the error text.
                CSYS.Abort("Failure in the " + "\"" + this.Name + "\" GX.NET Form (" + e.Message + ")");
            }

            if (result == DialogResult.OK)
            {
                try
                {
                    this.Execute();
                }
                catch (Exception e)
                {
                    // A failure in Save with an empty message is swallowed and no abort is raised.
                    if (e.Message.Length > 0)
                    {
                        CSYS.Abort(e.Message);
                    }
                }
            }
        }

        protected void Execute()
        {
            Save();
        }

        /// <summary>
        /// m_btnOK carries DialogResult.OK, so setting None here is what keeps the dialog open when
        /// validation fails or throws.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.bValidateDialog())
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            catch (Exception err)
            {
                if (err.Message.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, (this).Text, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Hand); 
                }

                // Clears the pending GX error after the message box so it does not carry into
                // later calls.
                CSYS.iClearErrAP();
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// Fires on every path change, including the pre-fill from the Load handler, so groups and
        /// channels always follow the shown path.
        /// </summary>
        private void fileEditTargetDB_TextChanged(object sender, EventArgs e)
        {
            LoadTargetDatabase();
        }

        /// <summary>
        /// Groups load before channels; each opens and releases the target database on its own.
        /// </summary>
        protected void LoadTargetDatabase()
        {
            LoadGroups();
            LoadChannels();
        }

        /// <summary>
        /// Symbol 0 is taken as the easting channel and symbol 1 as the northing channel; the
        /// subclass picks these in the grid after the channel cells are refilled.
        /// </summary>
        private void LoadChannels()
        {
            this.channels = GetListOfChannels();
            PopulateChannels();
            SelectEastingNorthingValues(GetXYChannelName(0), GetXYChannelName(1));
        }

        protected abstract void PopulateChannels();

        /// <summary>
        /// Puts a blank entry at index 0 so a mapping can be cleared, followed by the sorted
        /// channels. When channels is null the cell keeps its current items.
        /// </summary>
        protected void PopulateCellWithChannels(DataGridViewComboBoxCell comboCell)
        {
            if (this.channels != null)
            {
                comboCell.Items.Clear();
                comboCell.Items.Add(string.Empty); //blank option
                foreach (string s in this.channels)
                {
                    comboCell.Items.Add(s);
                }
            }
        }

        protected abstract void SelectEastingNorthingValues(string easting, string northing);

        /// <summary>
        /// Returns an empty string when the path is empty or the file is missing. A database that
        /// is already loaded is locked through CEDB; otherwise it is opened directly with the fixed
        /// arguments shown.
        /// </summary>
        private string GetXYChannelName(int dbChanSymbol)
        {
            string strChannel = string.Empty;
            string strFileName = this.databaseFedit.strFilePath();
            if (!string.IsNullOrEmpty(strFileName) && File.Exists(strFileName))
            {
                CEDB cedb = null;
                CDB db = null;

                try
                {
                    if (CEDB.iLoaded(strFileName) == 1)
                    {
                        cedb = CEDB.Load(strFileName);
                        db = cedb.Lock();
                    }
                    else
                    {
                        db = CDB.Open(strFileName, "SUPER", "");
                    }


                    // Fills strChannel by reference; if the call leaves it unchanged, the result
                    // stays empty.
                    db.IGetXYZChan(dbChanSymbol, ref strChannel);
                }
                finally
                {
                    // Unlocks only when this call's CEDB holds the lock, then disposes the handle
                    // in both cases.
                    if (db != null)
                    {
                        if (cedb != null && cedb.iIsLocked() == 1)
                        {
                            cedb.UnLock();
                        }
                        db.Dispose();
                    }
                }
            }
            return strChannel;
        }

        /// <summary>
        /// Uses the same open and release pattern as GetXYChannelName. The result is sorted with
        /// the default string comparer and is empty when no readable file is selected.
        /// </summary>
        protected List<string> GetListOfChannels()
        {
            List<string> list = new List<string>();
            string strFileName = this.databaseFedit.strFilePath();
            if (!string.IsNullOrEmpty(strFileName) && File.Exists(strFileName))
            {
                CEDB cedb = null;
                CDB db = null;
                CLST clst = null;

                try
                {
                    if (CEDB.iLoaded(strFileName) == 1)
                    {
                        cedb = CEDB.Load(strFileName);
                        db = cedb.Lock();
                    }
                    else
                    {
                        db = CDB.Open(strFileName, "SUPER", "");
                    }

                    clst = CLST.Create(4096);
                    db.ChanLST(clst);
                    int size = clst.iSize();
                    string item = string.Empty;
                    for (int j = 0; j < size; j++)
                    {
                        // Reads the first field of item j into the reused buffer, so each item is
                        // copied into the list before the next read.
                        clst.GtItem(0, j, ref item);
                        list.Add(item);
                    }
                }
                finally
                {
                    if (db != null)
                    {
                        if (cedb != null && cedb.iIsLocked() == 1)
                        {
                            cedb.UnLock();
                        }
                        db.Dispose();
                    }

                    if (clst != null)
                    {
                        clst.Dispose();
                    }
                }
            }
            list.Sort();
            return list;
        }

        /// <summary>
        /// The combo is cleared only once the file exists and has been opened, so an invalid path
        /// leaves the previous groups in place.
        /// </summary>
        private void LoadGroups()
        {
            string strFileName = this.databaseFedit.strFilePath();
            if (!string.IsNullOrEmpty(strFileName) && File.Exists(strFileName))
            {
                CEDB cedb = null;
                CDB db = null;
                CLST group = null;

                try
                {
                    if (CEDB.iLoaded(strFileName) == 1)
                    {
                        cedb = CEDB.Load(strFileName);
                        db = cedb.Lock();
                    }
                    else
                    {
                        db = CDB.Open(strFileName, "SUPER", "");
                    }

                    group = CLST.Create(4096);
                    db.ClassGroupLST(group, "");
                    this.groupCmb.Items.Clear();
                    int size = group.iSize();
                    string item = string.Empty;

                    for (int j = 0; j < size; j++)
                    {
                        group.GtItem(0, j, ref item);
                        this.groupCmb.AddItem(item);
                    }

                    // Selects the first group so the required combo holds a value as soon as any
                    // group exists.
                    if (this.groupCmb.Items.Count > 0)
                    {
                        this.groupCmb.SelectedItem = this.groupCmb.Items[0];
                    }
                }
                finally
                {
                    if (db != null)
                    {
                        if (cedb != null && cedb.iIsLocked() == 1)
                        {
                            cedb.UnLock();
                        }
                        db.Dispose();
                    }

                    // The list is released after the database; both are released even if reading
                    // fails.
                    if (group != null)
                    {
                        group.Dispose();
                    }
                }
            }
        }

        protected abstract string AccessDBTableName { get; }

        protected abstract string EastingColumn { get; }

        protected abstract string NorthingColumn { get; }

        /// <summary>
        /// Aborts when the Access database is undefined or missing. It then reads the column names,
        /// builds the rows, and calls LoadParameters before LoadDGV.
        /// </summary>
        private void UceExportAnomalyISVParameters_Load(object sender, EventArgs e)
        {
            if (!this.uceDAO.AccessDatabaseDefined)
            {
                CSYS.Abort("Access database file must be defined.\nPlease run the Setup Parameters GX to define the Access Database file.");
            }

            if (!this.uceDAO.AccessDataBaseExists)
            {
                CSYS.Abort("Access database file must exist.\nPlease ensure that the Access Database file exists.");
            }

            this.accessDBColumns = this.uceDAO.GetColumnNames(this.AccessTableName);
            PopulateColumns();
            LoadParameters();
            LoadDGV();

            // Pre-fill database
            if (CSYS.iInteractive() != 0)
            {
                CEDB cedb = null;
                try
                {
                    cedb = CEDB.CurrentIfExists();
                    // CurrentIfExists can give null, so the name is read only after the null,
                    // bIsNull and bIsValid checks pass.
                    if (cedb != null && !cedb.bIsNull() && cedb.bIsValid())
                    {
                        String strCurrentFile = String.Empty;
                        cedb.IGetName(ref strCurrentFile);
                        databaseFedit.SetFilePath(strCurrentFile);
                    }
                }
                finally
                {
                    if (cedb != null)
                    {
                        cedb.Dispose();
                    }
                }
            }
        }

        protected abstract string AccessTableName { get; }

        /// <summary>
        /// Adds easting first and northing second, each only when the table has it, then the other
        /// columns in table order. Four bookkeeping columns are skipped after trimming and
        /// lower-casing. Example: with columns OID, Depth, Northing, Easting and the properties set
        /// to Easting and Northing, the rows are Easting, Northing, Depth.
        /// </summary>
        protected void PopulateColumns()
        {
            if (this.accessDBColumns.Contains(this.EastingColumn))
            {
                AddColumnRowToDGV(this.EastingColumn);
            }

            if (this.accessDBColumns.Contains(this.NorthingColumn))
            {
                AddColumnRowToDGV(this.NorthingColumn);
            }
            
            foreach (string column in this.accessDBColumns)
            {
                // These two use exact comparison, unlike the trimmed, case-insensitive checks
                // below.
                if (column == this.EastingColumn)
                    continue;
                if (column == this.NorthingColumn)
                    continue;
                if (column.Trim().ToLower() == "dataset_id")
                    continue;
                if (column.Trim().ToLower() == "datasettype")
                    continue;
                if (column.Trim().ToLower() == "oid")
                    continue;
                if (column.Trim().ToLower() == "target_dataset_id")
                    continue;

                AddColumnRowToDGV(column);
            }
        }

        protected abstract void AddColumnRowToDGV(string columnName);

        private void removeButton_Click(object sender, EventArgs e)
        {
            Remove();
        }

        protected abstract void Remove();

        protected abstract void Save();

        protected abstract bool ChildValidation();

        protected abstract void SaveParameters();

        protected abstract void LoadParameters();

        protected abstract void LoadDGV();

        /// <summary>
        /// Connects three handlers: the OK click, the path's TextChanged and the form's Load. OK
        /// and Cancel carry dialog results and are the accept and cancel buttons, so Enter and
        /// Escape close the dialog through them.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.databaseFedit = new Ixritra.GX.Controls.FileEditControl();
            this.databaseLabel = new Ixritra.GX.Controls.LabelControl();
            this.groupCmb = new Ixritra.GX.Controls.ComboBoxControl();
            this.groupLabel = new Ixritra.GX.Controls.LabelControl();
            this.removeButton = new Ixritra.GX.Controls.ButtonControl();
            this.exportChannelListLabel = new Ixritra.GX.Controls.LabelControl();
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 278);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(335, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(161, 12);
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
            this.m_btnCancel.Location = new System.Drawing.Point(240, 12);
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
            // databaseFedit
            // 
            this.databaseFedit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.databaseFedit.ErrorProviderBuddy = null;
            this.databaseFedit.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.All};
            this.databaseFedit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.databaseFedit.Location = new System.Drawing.Point(112, 14);
            this.databaseFedit.Name = "databaseFedit";
            this.databaseFedit.Size = new System.Drawing.Size(202, 21);
            this.databaseFedit.TabIndex = 13;
            this.databaseFedit.TextChanged += new System.EventHandler(this.fileEditTargetDB_TextChanged);
            this.databaseFedit.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            // 
            // databaseLabel
            // 
            this.databaseLabel.BuddyControl = this.databaseFedit;
            this.databaseLabel.Location = new System.Drawing.Point(16, 17);
            this.databaseLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new System.Drawing.Size(91, 13);
            this.databaseLabel.TabIndex = 14;
            this.databaseLabel.Text = "Target database:";
            // 
            // groupCmb
            // 
            this.groupCmb.DataSource = null;
            this.groupCmb.DefaultValue = "";
            this.groupCmb.ErrorProviderBuddy = null;
            this.groupCmb.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.groupCmb.Force = false;
            this.groupCmb.Location = new System.Drawing.Point(112, 39);
            this.groupCmb.Name = "groupCmb";
            this.groupCmb.NameOrAlias = ListItemEnum.Name;
            this.groupCmb.Required = true;
            this.groupCmb.Size = new System.Drawing.Size(202, 21);
            this.groupCmb.TabIndex = 16;
            this.groupCmb.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            // 
            // groupLabel
            // 
            this.groupLabel.BuddyControl = this.groupCmb;
            this.groupLabel.Location = new System.Drawing.Point(16, 42);
            this.groupLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.groupLabel.Name = "groupLabel";
            this.groupLabel.Size = new System.Drawing.Size(74, 13);
            this.groupLabel.TabIndex = 17;
            this.groupLabel.Text = "Target group:";
            // 
            // removeButton
            // 
            this.removeButton.BackColor = System.Drawing.SystemColors.Control;
            this.removeButton.Location = new System.Drawing.Point(255, 242);
            this.removeButton.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.removeButton.MaximumSize = new System.Drawing.Size(10000, 23);
            this.removeButton.MinimumSize = new System.Drawing.Size(20, 23);
            this.removeButton.Name = "removeButton";
            this.removeButton.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.removeButton.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.removeButton.Size = new System.Drawing.Size(59, 23);
            this.removeButton.TabIndex = 23;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            this.removeButton.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            // 
            // exportChannelListLabel
            // 
            this.exportChannelListLabel.BuddyControl = null;
            this.exportChannelListLabel.Location = new System.Drawing.Point(16, 65);
            this.exportChannelListLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.exportChannelListLabel.Name = "exportChannelListLabel";
            this.exportChannelListLabel.Size = new System.Drawing.Size(99, 13);
            this.exportChannelListLabel.TabIndex = 24;
            this.exportChannelListLabel.Text = "Export channel list:";
            // 
            // UceExportAnomalyISVParameters
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(335, 325);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.groupLabel);
            this.Controls.Add(this.groupCmb);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.databaseFedit);
            this.Controls.Add(this.m_panelButtons);
            this.Controls.Add(this.exportChannelListLabel);
            this.Name = "UceExportAnomalyISVParameters";
            this.Load += new System.EventHandler(this.UceExportAnomalyISVParameters_Load);
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
