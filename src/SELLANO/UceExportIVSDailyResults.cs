/*
 * Runs a dialog that maps each target table column to either a channel read from a group of an IVS
 * database or a fixed typed value, then writes one table record per channel element. Grid column 0
 * holds the choice, column 1 the target column name, and column 2 the channel or value; the cell
 * type in column 2 follows the choice, a combo for IVS Database and a text box for Manual. Save
 * persists the settings and the mapping CSV before it opens the database, and it fills the timer
 * fields that AddToReport prints. The second class is the executable entry point that creates and
 * runs the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.CS.SELLANO;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Export dialog for IVS daily results, built on the anomaly export base, which calls the
    /// overridden members below for grid filling, validation and saving.
    /// </summary>
    public class UceExportIVS : UceExportAnomalyISVParameters
    {
        private const string ACCESS_DB_COLUMN_NAME = "IVS_Daily_Results_Table";
        private const string EASTING_COLUMN = "IVS_X";
        private const string NORTHING_COLUMN = "IVS_Y";
        private const string ACCESS_TABLE_NAME = "IVS_Daily_Results_Table";
        private const string MANUAL_CHOICE = "Manual";
        private const string IVS_CHOICE = "IVS Database";
        private const string CSV_FILE_NAME = "UceExportIVSDailyResults.csv";
        /// <summary>
        /// Both timer values are set by CSYS.iGetTimer in Save and then read by AddToReport for the
        /// report header, so the report must follow the timed export.
        /// </summary>
        private double startTime;
        private double elapsedTime;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Columns are read by index throughout this class: 0 is the selection, 1 the target column
        /// name, 2 the channel or manual value.
        /// </summary>
        protected System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.DataGridViewComboBoxColumn colSelection;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAccessTable;
        private System.Windows.Forms.DataGridViewColumn colChannels;

        /// <summary>
        /// Returns the same table name as ACCESS_TABLE_NAME; Save inserts records through this
        /// property and validation checks through the other.
        /// </summary>
        protected override string AccessDBTableName
        {
            get { return "IVS_Daily_Results_Table"; }
        }

        protected override string EastingColumn
        {
            get { return EASTING_COLUMN; }
        }

        protected override string NorthingColumn
        {
            get { return NORTHING_COLUMN; }
        }

        public UceExportIVS()
        {
            this.InitializeComponent();
            // AdjustLayout must run after InitializeComponent, because it shifts positions and
            // sizes that the designer code has just set.
            this.AdjustLayout();
        }

        public void AdjustLayout()
        {
            // We've removed one component, so adjust the positions of the controls/height of the dialog.
            this.removeButton.Top -= 25;
            this.Height -= 25;
            this.Width += 95;
        }

        /// <summary>
        /// Adds a grid row for one target column, with the IVS Database choice selected and an
        /// empty channel combo that PopulateChannels or SelectEastingNorthingValues can fill.
        /// </summary>
        protected override void AddColumnRowToDGV(string columnName)
        {
            DataGridViewComboBoxCell selectionTextBox = null;
            DataGridViewTextBoxCell accessColTextBox = null;
            DataGridViewComboBoxCell channelComboBox = null;
            DataGridViewRow newRow = null;

            selectionTextBox = new DataGridViewComboBoxCell();
            selectionTextBox.Items.Add(UceExportIVS.IVS_CHOICE);
            selectionTextBox.Items.Add(UceExportIVS.MANUAL_CHOICE);
            selectionTextBox.Value = selectionTextBox.Items[0].ToString();
            accessColTextBox = new DataGridViewTextBoxCell();
            channelComboBox = new DataGridViewComboBoxCell();

            accessColTextBox.Value = columnName;

            newRow = new DataGridViewRow();
            newRow.Cells.AddRange(selectionTextBox, accessColTextBox, channelComboBox);
            dgv.Rows.Add(newRow);
        }

        /// <summary>
        /// Refreshes the channel list of every IVS row and keeps each row's earlier pick where it
        /// still exists; Manual rows keep their typed text.
        /// </summary>
        protected override void PopulateChannels()
        {
            DataGridViewComboBoxCell selectionCell = null;
            DataGridViewTextBoxCell manualCell = null;
            string manualText = string.Empty;
            DataGridViewComboBoxCell comboBoxCell = null;
            string selectedText = string.Empty;

            // A copy of the rows is enumerated: under Mono a change to a combo cell's items ends
            // the enumeration of the grid's own row collection.
            foreach (DataGridViewRow row in dgv.Rows.Cast<DataGridViewRow>().ToList())
            {
                selectionCell = (DataGridViewComboBoxCell)row.Cells[0];
                // Rows with no choice yet, such as a freshly added row, are left untouched.
                if (selectionCell.Value != null && !string.IsNullOrEmpty(selectionCell.Value.ToString()))
                {
                    // Not specifying this chanel.
                    if (selectionCell.Value.ToString() == MANUAL_CHOICE)
                    {
                        manualCell = (DataGridViewTextBoxCell)row.Cells[2];
                        manualText = (manualCell.Value != null) ? manualCell.Value.ToString() : string.Empty;
                        // A null manual value is stored back as an empty string, so later code can
                        // call ToString on it.
                        manualCell.Value = manualText;
                    }
                    else
                    {
                        comboBoxCell = (DataGridViewComboBoxCell)row.Cells[2];
                        selectedText = (comboBoxCell.Value != null) ? comboBoxCell.Value.ToString() : string.Empty;
                        // The value is cleared before the item list is rebuilt, because a combo
                        // cell whose value is not among its items raises the grid's DataError
                        // event.
                        comboBoxCell.Value = string.Empty;
                        this.PopulateCellWithChannels(comboBoxCell);

                        // For example, if "Mag1" was picked and is still a channel after the
                        // refill, it is selected again; otherwise the cell stays empty.
                        if (comboBoxCell.Items.Count > 0 && comboBoxCell.Items.Contains(selectedText))
                        {
                            comboBoxCell.Value = selectedText;
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Fills the IVS_X and IVS_Y rows with the given easting and northing channels, but only
        /// where the channel cell is still empty and the name is one of its items.
        /// </summary>
        protected override void SelectEastingNorthingValues(string easting, string northing)
        {
            DataGridViewTextBoxCell accessColumnCell;
            DataGridViewComboBoxCell comboBox;

            foreach (DataGridViewRow row in dgv.Rows)
            {
                accessColumnCell = (DataGridViewTextBoxCell)row.Cells[1];
                if (accessColumnCell.Value != null && accessColumnCell.Value.ToString() == EASTING_COLUMN && string.IsNullOrEmpty(Convert.ToString(row.Cells[2].Value)))
                {
                    comboBox = (DataGridViewComboBoxCell)row.Cells[2];
                    if (comboBox.Items.Contains(easting))
                        comboBox.Value = easting;
                }

                if (accessColumnCell.Value != null && accessColumnCell.Value.ToString() == NORTHING_COLUMN && string.IsNullOrEmpty(Convert.ToString(row.Cells[2].Value)))
                {
                    comboBox = (DataGridViewComboBoxCell)row.Cells[2];
                    if (comboBox.Items.Contains(northing))
                        comboBox.Value = northing;
                }
            }
        }

        /// <summary>
        /// Removes every row that owns a selected cell and then updates the Remove button from what
        /// is still selected.
        /// </summary>
        protected override void Remove()
        {
            if (this.dgv.SelectedCells.Count == 0)
            {
                return;
            }

            List<DataGridViewRow> rowsSelected = new List<DataGridViewRow>();
            DataGridViewRow row;
            // Rows are gathered first without duplicates; for example, three selected cells spread
            // over two rows lead to two removals, not three.
            foreach (DataGridViewCell cell in this.dgv.SelectedCells)
            {
                row = cell.OwningRow;
                if (!rowsSelected.Contains(row))
                {
                    rowsSelected.Add(row);
                }
            }

            foreach (DataGridViewRow row2Remove in rowsSelected)
            {
                try
                {
                    this.dgv.Rows.Remove(row2Remove);
                }

                catch (InvalidOperationException e)
                {
                    // The grid throws InvalidOperationException for rows it cannot remove, such as
                    // its uncommitted new row; the message is shown and the other rows are still
                    // removed.
                    CSYS.DisplayMessage("UceExportIVSDailyResults", e.Message);
                }
            }
            this.removeButton.Enabled = this.dgv.SelectedCells.Count > 0;
        }

        /// <summary>
        /// Exports the selected IVS channels and manual values into the Access results table.
        /// </summary>
        protected override void Save()
        {
            // Settings are saved first, so they persist even if the export below fails.
            SaveParameters();

            string LDATABASE_ID;
            string LDATASET_TYPE;
            // The database path is split into a name and an extension, and these are written to
            // every record as Dataset_ID and DatasetType.
            uceutils.GetFileNameAndExtension(this.databaseFedit.strFilePath(), out LDATABASE_ID, out LDATASET_TYPE);

            string targetName = this.groupCmb.strGetValue();

            Dictionary<string, string> columnsAccess = new Dictionary<string, string>();
            Dictionary<string, bool> columnsFromGDB = new Dictionary<string, bool>();
            // Only rows with a non-empty value in column 2 are exported; the bool records whether
            // the value is a channel name (IVS) or a literal (Manual).
            foreach (DataGridViewRow row in this.dgv.Rows)
            {
                if (row.Cells[0].Value != null && row.Cells[1].Value != null && row.Cells[2].Value != null && !string.IsNullOrEmpty(row.Cells[2].Value.ToString()))
                {
                    // Dictionary.Add throws on a repeated column name; the cell validation in
                    // IsNewRowValid keeps names unique while the user edits.
                    columnsAccess.Add(row.Cells[1].Value.ToString(), row.Cells[2].Value.ToString());
                    columnsFromGDB.Add(row.Cells[1].Value.ToString(), (row.Cells[0].Value.ToString() == UceExportIVS.IVS_CHOICE));
                }
            }

            // The mapping file is written before the database is opened, so it is kept even when
            // the export fails.
            this.SaveDGV(columnsAccess, columnsFromGDB);

            CEDB LDB = null;
            CDB LIVS = null;

            Dictionary<string, CVV> gxLVVs = new Dictionary<string, CVV>();
            try
            {
                CSYS.Progress(1);
                CSYS.iGetTimer(1, ref this.startTime, ref this.elapsedTime);
                string filePath = this.databaseFedit.strFilePath();
                // A database already loaded in the session is reached through a lock on it;
                // otherwise it is opened directly. The finally block undoes either case.
                if (CEDB.iLoaded(filePath) == 1)
                {
                    LDB = CEDB.Load(filePath);
                    LIVS = LDB.Lock();
                }
                else
                {
                    LIVS = CDB.Open(filePath, "SUPER", "");
                }

                // Find the named symbol within the group.
                int LSYMB = LIVS.FindSymb(this.groupCmb.strGetValue(), 1);

                // Get the GXVVs for all the specfied channels.
                int LCHAN;
                // Reads each IVS-sourced channel of the chosen group into its own CVV, keyed by
                // target column name; Manual rows need no data.
                foreach (string aColName in columnsAccess.Keys)
                {
                    if (columnsFromGDB[aColName])
                    {
                        LCHAN = LIVS.FindChan(columnsAccess[aColName]);

                        gxLVVs[aColName] = CVV.Create(-255, 1);
                        // The channel is locked around the read and released straight after it.
                        LIVS.LockSymb(LCHAN, 0, -1);
                        LIVS.GetChanVV(LSYMB, LCHAN, gxLVVs[aColName]);
                        LIVS.UnLockSymb(LCHAN);
                    }
                }

                // The record count comes from the first entry in gxLVVs' enumeration. If that
                // channel has 10 elements, 10 records are inserted; with only Manual rows gxLVVs
                // is empty and no record is written.
                int size = 0;
                if (gxLVVs.Count > 0)
                {
                    KeyValuePair<string, CVV> entry = gxLVVs.ElementAt(0);
                    if (entry.Value != null)
                    {
                        size = gxLVVs.ElementAt(0).Value.iLength();

                        CSYS.ProgName("Exporting IVS daily results", 0);
                        CSYS.Progress(1);
                        string value;

                        for (int aCount = 0; aCount < size; aCount++)
                        {
                            CSYS.ProgUpdateL(aCount, size);
                            // The DAO is reset for each record, so the Add calls below build
                            // exactly one row, which Insert then writes.
                            this.uceDAO.Init(uceutils.GetAccessDatabase());
                            this.uceDAO.Add(aCount, "Dataset_ID", LDATABASE_ID);
                            this.uceDAO.Add(aCount, "DatasetType", LDATASET_TYPE);
                            foreach (String aColName in columnsAccess.Keys)
                            {
                                if (columnsFromGDB[aColName])
                                {
                                    // A channel shorter than the record count adds nothing past
                                    // its end; for example, an 8-element channel leaves its column
                                    // unset in records 8 and 9 of 10.
                                    if (columnsAccess[aColName] != null && gxLVVs[aColName] != null && gxLVVs[aColName].iLength() > aCount)
                                    {
                                        value = string.Empty;
                                        gxLVVs[aColName].IGetString(aCount, ref value);
                                        uceDAO.Add(aCount, aColName, value);
                                    }
                                }
                                else
                                {
                                    // A Manual value is written unchanged into every record.
                                    uceDAO.Add(aCount, aColName, columnsAccess[aColName]);
                                }
                            }

                            // A failed insert stops the whole export through CSYS.Abort with the
                            // DAO's error text.
                            if (!uceDAO.Insert(this.AccessDBTableName))
                            {
                                CSYS.Abort(uceDAO.ErrorMessage);
                            }
                        }
                    }
                }

                CSYS.Progress(0);
                // The timer is stopped before AddToReport, so the report shows the elapsed export
                // time.
                CSYS.iGetTimer(0, ref this.startTime, ref this.elapsedTime);
                AddToReport();
            }

            finally
            {
                // Runs on success and on failure: it clears progress, frees every channel CVV,
                // unlocks a session database that is still locked, and disposes the database
                // handle.
                CSYS.Progress(0);

                foreach (string aColName in gxLVVs.Keys)
                {
                    if (gxLVVs[aColName] != null)
                    {
                        gxLVVs[aColName].Dispose();
                    }
                }
                
                if (LIVS != null) 
                { 
                    if(LDB != null && LDB.iIsLocked() == 1)
                    {
                        LDB.UnLock();
                    }
                    LIVS.Dispose(); 
                }
            }
        }

        /// <summary>
        /// Stores the database path and group under UCESETUP; LoadParameters reads the same two
        /// keys back.
        /// </summary>
        protected override void SaveParameters()
        {
            CSYS.SetString("UCESETUP", "UCEIVSDB", this.databaseFedit.strFilePath());
            CSYS.SetString("UCESETUP", "UCEIVSGROUP", this.groupCmb.strGetValue());
        }

        /// <summary>
        /// Each setting is applied only if it has been stored, so the controls keep their defaults
        /// the first time.
        /// </summary>
        protected override void LoadParameters()
        {
            if (CSYS.iExistString("UCESETUP", "UCEIVSDB") != 0)
            {
                string databaseFilePath = string.Empty;
                CSYS.GtString("UCESETUP", "UCEIVSDB", ref databaseFilePath);
                this.databaseFedit.SetFilePath(databaseFilePath);
            }

            if (CSYS.iExistString("UCESETUP", "UCEIVSGROUP") != 0)
            {
                string targetName = string.Empty;
                CSYS.GtString("UCESETUP", "UCEIVSGROUP", ref targetName);
                this.groupCmb.SetValue(targetName);
            }
        }

        /// <summary>
        /// Writes one line per exported row as source flag, column name and value, for example
        /// "True,IVS_X,Easting". The relative file name puts it in the current working directory.
        /// </summary>
        protected void SaveDGV(Dictionary<string, string> columns, Dictionary<string, bool> fromGDB)
        {
            using (StreamWriter writer = new StreamWriter(UceExportIVS.CSV_FILE_NAME))
            {
                foreach (string aCol in columns.Keys)
                {
                    writer.WriteLine(string.Format("{0},{1},{2}", fromGDB[aCol].ToString(), aCol, columns[aCol]));
                }
            }
        }

        /// <summary>
        /// Restores saved mappings from the CSV onto matching grid rows and appends rows for names
        /// the grid does not have yet.
        /// </summary>
        protected override void LoadDGV()
        {
            // Only load this if the file exists.
            if (string.IsNullOrEmpty(this.databaseFedit.strFilePath()) || !File.Exists(UceExportIVS.CSV_FILE_NAME))
            {
                return;
            }

            using (StreamReader sr = new StreamReader(UceExportIVS.CSV_FILE_NAME))
            {
                string line = string.Empty;
                string[] columns;
                bool fromGDB = false;
                string aLayerName;
                string chanName;
                bool found;
                while ((line = sr.ReadLine()) != null)
                {
                    // Only the first three comma-separated fields are used, so text after a
                    // further comma is dropped, and lines with fewer fields are skipped.
                    columns = line.Split(',');
                    if (columns.Length >= 3)
                    {
                        fromGDB = false;
                        // A flag that does not parse leaves fromGDB false, so the row is restored
                        // as Manual.
                        bool.TryParse(columns[0], out fromGDB);
                        aLayerName = columns[1];
                        chanName = columns[2];
                        found = false;

                        foreach (DataGridViewRow aRow in this.dgv.Rows)
                        {
                            // Names match trimmed and without case, so " ivs_x" in the file
                            // updates the IVS_X row.
                            if (aRow.Cells[1].Value != null && aRow.Cells[1].Value.ToString().Trim().ToLower() == aLayerName.Trim().ToLower())
                            {
                                // Select based on the fromGDB flag
                                if (fromGDB)
                                {
                                    aRow.Cells[0].Value = UceExportIVS.IVS_CHOICE;
                                }
                                else
                                {
                                    aRow.Cells[0].Value = UceExportIVS.MANUAL_CHOICE;
                                    // We want to clear the cell, and create a text box as opposed to a combo box.
                                    aRow.Cells[2] = new DataGridViewTextBoxCell();
                                }

                                // On the IVS path this sets the existing combo cell, so the saved
                                // channel should be among its items.
                                aRow.Cells[2].Value = chanName;

                                found = true;
                                break;
                            }
                        }

                        // A saved name with no matching row gets a new row whose column-2 cell
                        // type follows the saved flag, keeping the grid's cell-type rule.
                        if (!found)
                        {
                            DataGridViewRow newRow = new DataGridViewRow();
                            DataGridViewComboBoxCell selectionTextBox = new DataGridViewComboBoxCell();
                            selectionTextBox.Items.Add(UceExportIVS.IVS_CHOICE);
                            selectionTextBox.Items.Add(UceExportIVS.MANUAL_CHOICE);
                            selectionTextBox.Value = (fromGDB) ? UceExportIVS.IVS_CHOICE : UceExportIVS.MANUAL_CHOICE;
                            newRow.Cells.Add(selectionTextBox);
                            DataGridViewTextBoxCell layerTextBox = new DataGridViewTextBoxCell();
                            layerTextBox.Value = aLayerName;
                            newRow.Cells.Add(layerTextBox);

                            if (fromGDB)
                            {
                                DataGridViewComboBoxCell valueCell = new DataGridViewComboBoxCell();
                                this.PopulateCellWithChannels(valueCell);
                                valueCell.Value = chanName;
                                newRow.Cells.Add(valueCell);
                            }
                            else
                            {
                                DataGridViewTextBoxCell valueCell = new DataGridViewTextBoxCell();
                                valueCell.Value = chanName;
                                newRow.Cells.Add(valueCell);
                            }

                            dgv.Rows.Add(newRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any additional validation that is required for the active child dialog box.  For example,
        /// a check that there is a target table within the selected Access database.
        /// Verify that if we are writing to an already existing table.
        /// </summary>
        /// <returns>False if there are any problems.</returns>
        protected override bool ChildValidation()
        {
            // Every row is still checked after a declined overwrite, so all missing-field markers
            // appear in a single pass.
            bool valid = true;

            DialogResult result = DialogResult.Yes;
            string group = this.groupCmb.strGetValue();
            // If a record whose Dataset_ID equals the group name already exists, the user is
            // asked; answering No makes validation fail.
            if (this.uceDAO.RecordExists(UceExportIVS.ACCESS_TABLE_NAME, "Dataset_ID", group))
            {
                result = MessageBox.Show(string.Format("The target '{0}' already exists. \n\nWould you like to overwrite the target?", group),
                        "UceExportTargetList", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                valid = (result == DialogResult.Yes);
            }

            string message;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[1].Value != null)
                {
                    if (row.Cells[1].Value.ToString().Trim() == UceExportIVS.EASTING_COLUMN || row.Cells[1].Value.ToString().Trim() == UceExportIVS.NORTHING_COLUMN)
                    {
                        // The IVS_X and IVS_Y rows must have a non-empty column-2 value; any
                        // failing row gets a row error and the grid gets a provider error.
                        if (row.Cells[1].Value == null || row.Cells[2].Value == null || string.IsNullOrEmpty(row.Cells[2].Value.ToString()))
                        {
                            valid = false;
                            message = "The IVS_X and IVS_Y fields are required.";
                            row.ErrorText = message;
                            this.ControlErrorProvider.SetError(this.dgv, message);
                        }
                    }
                }
            }
            return valid;
        }

        protected override string AccessTableName
        {
            get { return UceExportIVS.ACCESS_TABLE_NAME; }
        }

        /// <summary>
        /// Swaps the column-2 cell to match a new choice: a blank text box for Manual, or a combo
        /// filled with channels for IVS. Any earlier value is discarded.
        /// </summary>
        private void SelectionBoxChanged(int rowIndex, string value)
        {
            DataGridViewCell cell;
            if (value.Trim() == UceExportIVS.MANUAL_CHOICE)
            {
                cell = new DataGridViewTextBoxCell();
                cell.Value = string.Empty;
                this.dgv.Rows[rowIndex].Cells[2] = cell;
            }
            else
            {
                cell = new DataGridViewComboBoxCell();
                this.PopulateCellWithChannels(cell as DataGridViewComboBoxCell);
                this.dgv.Rows[rowIndex].Cells[2] = cell as DataGridViewComboBoxCell;
            }
        }

        /// <summary>
        /// Remove is only enabled while at least one cell is selected.
        /// </summary>
        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            this.removeButton.Enabled = this.dgv.SelectedCells.Count > 0;
        }

        /// <summary>
        /// A new row from the grid's add-row line gets the channel list and, if its choice combo
        /// lacks both options, the two choices with IVS selected.
        /// </summary>
        private void dgv_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            DataGridViewComboBoxCell channelCell = (DataGridViewComboBoxCell)e.Row.Cells[2];
            this.PopulateCellWithChannels(channelCell);
            DataGridViewComboBoxCell selectionCell = (DataGridViewComboBoxCell)e.Row.Cells[0];
            if (selectionCell.Items.Count < 2)
            {
                selectionCell.Items.Clear();
                selectionCell.Items.Add(UceExportIVS.IVS_CHOICE);
                selectionCell.Items.Add(UceExportIVS.MANUAL_CHOICE);
                selectionCell.Value = IVS_CHOICE;
            }
        }

        /// <summary>
        /// Ending any edit clears that row's error text and all provider errors, including those
        /// set by ChildValidation and IsNewRowValid.
        /// </summary>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.dgv.Rows[e.RowIndex].ErrorText = string.Empty;
            this.ControlErrorProvider.Clear();
        }

        /// <summary>
        /// Only column 1, the target column name, is validated here.
        /// </summary>
        private void dgv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex != 1)
            {
                return;
            }

            // Only the Access column name is checked here. Cancelling keeps the focus in the cell
            // until the value no longer clashes with another row.
            if (!IsNewRowValid(e.RowIndex, e.FormattedValue.ToString()))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns false when another row already holds the same target column name, and marks both
        /// rows with an error.
        /// </summary>
        private bool IsNewRowValid(int rowIndex, string value)
        {
            bool valid = true;

            DataGridViewRow row = this.dgv.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[0];
            foreach (DataGridViewRow aRow in this.dgv.Rows)
            {
                // Names are compared trimmed and without case, and the row being edited is left
                // out. Only the first clash is reported, and the grid scrolls to it and selects it
                // while the edited cell keeps focus.
                if (aRow.Cells[1].Value != null && 
                    aRow.Cells[1].Value.ToString().Trim().ToLower() == value.Trim().ToLower() &&
                    aRow.Index != rowIndex)
                {
                    valid = false;
                    aRow.ErrorText = "The Access table column already exists.";
                    this.dgv.Rows[rowIndex].ErrorText = "The Access table column already exists.";
                    this.ControlErrorProvider.SetError(this.dgv, string.Format("The Access table column entries must be unique. {0} already exists.", value));
                    this.dgv.FirstDisplayedCell = aRow.Cells[0];
                    aRow.Cells[0].Selected = true;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Makes sure a choice cell offers both options and defaults to IVS Database when it is
        /// blank, before the user edits it.
        /// </summary>
        private void dgv_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)this.dgv.Rows[e.RowIndex].Cells[0];
                if (comboBoxCell == null)
                {
                    comboBoxCell = new DataGridViewComboBoxCell();
                }

                if (!comboBoxCell.Items.Contains(UceExportIVS.IVS_CHOICE))
                {
                    comboBoxCell.Items.Add(UceExportIVS.IVS_CHOICE);
                }
                
                if (!comboBoxCell.Items.Contains(UceExportIVS.MANUAL_CHOICE))
                {
                    comboBoxCell.Items.Add(UceExportIVS.MANUAL_CHOICE);
                }

                if (comboBoxCell.Value == null || string.IsNullOrEmpty(comboBoxCell.Value.ToString()))
                {
                    comboBoxCell.Value = UceExportIVS.IVS_CHOICE;
                }
            }
        }

        /// <summary>
        /// The grid reuses its editing control between cells, so the handler is removed before it
        /// is added to keep it from firing more than once.
        /// </summary>
        private void dgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            Point currentCellAddress = this.dgv.CurrentCellAddress;
            int colIndex = currentCellAddress.X;
            if (colIndex == 0)
            {
                ComboBox selectionComboBox = (ComboBox)e.Control;
                selectionComboBox.SelectedIndexChanged -= new EventHandler(selectionComboBox_SelectedIndexChanged);
                selectionComboBox.SelectedIndexChanged += new EventHandler(selectionComboBox_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Acts on each pick in the open choice combo, so column 2 changes its cell type at once
        /// rather than when the cell is left.
        /// </summary>
        private void selectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Point currentCellAddress = this.dgv.CurrentCellAddress;
            int rowIndex = currentCellAddress.Y;
            int colIndex = currentCellAddress.X;

            if (colIndex == 0)
            {
                ComboBox selectionComboBox = (ComboBox)sender;
                string value = (string)selectionComboBox.SelectedItem;
                this.SelectionBoxChanged(rowIndex, value);
            }
        }

        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog, for example
        /// when a combo cell's value is not in its item list.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string columnName = this.dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)this.dgv.Rows[e.RowIndex].Cells[2];
        }

        /// <summary>
        /// Writes a process QC report only when the UCESETUP QCREPORT setting is non-zero: a header
        /// with the export timings, the database, the group and one line per mapped row.
        /// </summary>
        private void AddToReport()
        {
            int reportIt = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (reportIt != 0)
            {
                CWA view = null;
                DataGridViewRow row = null;

                string xBoxName = string.Empty;
                string action = string.Empty;
                string simplePath = string.Empty;
                string parameter = string.Empty;

                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref view);
                    uceutils.QCReportHeader(view, this.startTime, this.elapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(view, "DID Access Database/Exporting IVS DailyResults", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceExportIVSDailyResults;Run)", 1);
                    uceutils.QCReportContent(view, this.databaseLabel.Text, this.databaseFedit.strFilePath(), 1);
                    uceutils.QCReportContent(view, this.groupLabel.Text, this.groupCmb.strGetName(), 1);
                    
                    uceutils.QCReportContent(view, this.exportChannelListLabel.Text, 1);
                    for (int rowIndex = 0; rowIndex < dgv.Rows.Count; rowIndex++)
                    {
                        row = dgv.Rows[rowIndex];
                        if (row.Cells[0].Value != null && row.Cells[1].Value != null && row.Cells[2].Value != null)
                        {
                            xBoxName = row.Cells[0].Value.ToString();
                            action = row.Cells[1].Value.ToString();
                            simplePath = row.Cells[2].Value.ToString();
                            // Each row is reported under its choice name, with the target column
                            // and the channel or value separated by a tab.
                            parameter = action + "\t" + simplePath;
                            uceutils.QCReportContent(view, xBoxName, parameter, 2);
                        }
                    }
                    view.NewLine();
                }
                finally
                {
                    // The report is closed even if writing any part of it throws.
                    uceutils.QCReportClose(view);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components and then lets the base dialog dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the three grid columns and hooks the grid events. The channel column is created
        /// as a combo column, so new rows start with a combo in column 2, which dgv_UserAddedRow
        /// depends on; the later label block overrides the header of column 1 set above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgv = new System.Windows.Forms.DataGridView();
            this.colSelection = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colAccessTable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChannels = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEEXPORTIVSDAILYRESULTS_RUN";
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Location = new System.Drawing.Point(0, 303);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(255, 267);
            // 
            // colSelection
            //
            this.colSelection.HeaderText = "Selection";
            this.colSelection.Name = "colSelection";
            //
            // colAccessTable
            // 
            this.colAccessTable.HeaderText = "Access Table Column";
            this.colAccessTable.Name = "colAccessTable";
            this.colAccessTable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colAccessTable.Width = 135;
            // 
            // colChannels
            // 
            this.colChannels.HeaderText = "IVS Channel/Value";
            this.colChannels.Name = "colChannels";
            this.colChannels.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colChannels.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colChannels.Width = 135;
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = true;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.colSelection,
                this.colAccessTable,
                this.colChannels});
            #region dgv
            this.dgv.Location = new System.Drawing.Point(19, 83);
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            this.dgv.Size = new System.Drawing.Size(295, 156);
            this.dgv.TabIndex = 22;
            #endregion
            #region this
            // 
            // UceExportAnomalies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 350);
            this.Name = "UceExportAnomalies";
            this.Text = "UceExportAnomalies";
            this.Controls.SetChildIndex(this.exportChannelListLabel, 0);
            this.Controls.SetChildIndex(this.m_panelButtons, 0);
            this.Controls.SetChildIndex(this.databaseFedit, 0);
            this.Controls.SetChildIndex(this.groupCmb, 0);
            this.Controls.SetChildIndex(this.removeButton, 0);
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            #endregion
            #region Labels
            this.Text = "Export IVS Daily Results";
            this.databaseLabel.Text = "IVS database:";
            this.groupLabel.Text = "IVS group:";
            dgv.Columns[1].HeaderText = "Target Channels";
            dgv.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            #endregion
            #region dgv
            dgv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgv.SelectionChanged += new EventHandler(dgv_SelectionChanged);
            dgv.UserAddedRow += new DataGridViewRowEventHandler(dgv_UserAddedRow);
            dgv.CellValidating += new DataGridViewCellValidatingEventHandler(dgv_CellValidating);
            dgv.CellEndEdit += new DataGridViewCellEventHandler(dgv_CellEndEdit);
            dgv.CellEnter += new DataGridViewCellEventHandler(dgv_CellEnter);
            //The standard comboBox selection changed does not fire until a new cell/control is selected.
            dgv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgv_EditingControlShowing);
            dgv.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            this.Controls.Add(dgv);
            #endregion
        }
        #endregion
    }

    /// <remarks>
    /// The UceExportIVSDailyResults class makes a dialog which allows the user
    /// to select database and parameter list, then runs the process of copying
    /// IVS daily results from the database to the project database.
    /// 
    /// <para>The attribute following the right bracket tells GX.NET: this is
    /// an executable function. The optional empty '' is the command line argument
    /// sent to the function.  If the user selects help this text is displayed.</para>
    /// </remarks>
    public class UceExportIVSDailyResults : BaseForm
    {
        /// <summary>
        /// The constructors just pass their arguments to BaseForm.
        /// </summary>
        public UceExportIVSDailyResults() : base() { }
        public UceExportIVSDailyResults(int iGeo) : base(iGeo) { }
        protected override void Dispose(bool disposing) { base.Dispose(disposing); }

        /// <summary>
        /// Creates and runs the dialog; any exception with a message is passed to CSYS.Abort.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            try
            {
                UceExportIVS dialog = new UceExportIVS();
                dialog.Run();
            }

            catch (Exception exception)
            {
                // An exception with an empty message ends Run quietly, without calling Abort.
                if (exception.Message.Length > 0)
                {
                    CSYS.Abort(exception.Message);
                }
            }
        }
    }
}
