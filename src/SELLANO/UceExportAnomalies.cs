/*
 * Maps the columns of an Access anomaly table to channels of one group in a database, and writes
 * one Access record per database row. The grid holds one mapping per row: the Access column name
 * in cell 0 and the channel in cell 1. The base form's hooks do the rest. LoadParameters and
 * LoadDGV restore the saved settings and the mapping file. ChildValidation requires a Target_ID
 * mapping, rejects repeated target IDs and asks about collisions. Save stores the settings and the
 * mapping, reads each mapped channel into a VV, replaces each row's Access record by Target_ID,
 * and then reports. The startTime and elapsedTime fields carry the timer readings from Save to
 * AddToReport.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using Ixritra.GX.CS.SELLANO.ucedao;
using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Supplies the table name, coordinate column names and grid behaviour that the parameter base
    /// form calls through its overridden members.
    /// </summary>
    public class UceExportAnomalies : UceExportAnomalyISVParameters
    {
        #region Members

        /// <summary>
        /// Access table that records are deleted from and inserted into, and that is searched for
        /// existing Target_ID and Dataset_ID values.
        /// </summary>
        private const string ACCESS_DB_TABLE_NAME = "Anomaly_Table";
        private const string EASTING_COLUMN = "Easting";
        private const string NORTHING_COLUMN = "Northing";
        /// <summary>
        /// Returned through AccessTableName, and holds the same table name as ACCESS_DB_TABLE_NAME.
        /// </summary>
        private const string ACCESS_TABLE_NAME = "Anomaly_Table";
        /// <summary>
        /// A relative path, so the mapping file is read and written in the process's current
        /// working directory.
        /// </summary>
        private const string CSV_FILE_NAME = "UceExportTargetList.csv";
        /// <summary>
        /// Name of the mapping row whose channel supplies each record's key, and of the Access
        /// column used to find and delete existing records.
        /// </summary>
        private const string TARGET_ID_NAME = "Target_ID";
        /// <summary>
        /// Filled by CSYS.iGetTimer in Save and read by AddToReport for the report header.
        /// </summary>
        private double startTime;
        private double elapsedTime;
        #endregion

        #region Constructor

        public UceExportAnomalies()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        protected override string AccessDBTableName
        {
            get { return ACCESS_DB_TABLE_NAME; }
        }

        protected override string EastingColumn
        {
            get { return EASTING_COLUMN; }
        }

        protected override string NorthingColumn
        {
            get { return NORTHING_COLUMN; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds a mapping row with the column name in a text cell and an empty channel combo, whose
        /// items are filled later by PopulateChannels.
        /// </summary>
        protected override void AddColumnRowToDGV(string columnName)
        {
           DataGridViewTextBoxCell cell = null;
           DataGridViewComboBoxCell comboCell = null;
           DataGridViewRow row = null;

           cell = new DataGridViewTextBoxCell();
           comboCell = new DataGridViewComboBoxCell();

           cell.Value = columnName;

           row = new DataGridViewRow();
           row.Cells.AddRange(new DataGridViewCell[] { cell, comboCell });
           dgv.Rows.Add(row);
        }

        /// <summary>
        /// Refills every row's channel list and keeps the previous choice only if it is still
        /// offered; a channel missing from the new list leaves the cell empty.
        /// </summary>
        protected override void PopulateChannels()
        {
            DataGridViewComboBoxCell channelCell;
            string channelName;

            // A copy of the rows is enumerated: under Mono a change to a combo cell's items ends
            // the enumeration of the grid's own row collection.
            foreach (DataGridViewRow row in dgv.Rows.Cast<DataGridViewRow>().ToList())
            {
                channelCell = (DataGridViewComboBoxCell)row.Cells[1];
                // A null cell value is treated as no previous choice, so nothing is restored for
                // that row.
                channelName = channelCell.Value != null ? channelCell.Value.ToString() : string.Empty;
                // Clearing the value before the refill means the cell never holds a value missing
                // from its items while the list is rebuilt.
                channelCell.Value = string.Empty;
                PopulateCellWithChannels(channelCell);

                if (channelCell.Items.Contains(channelName))
                {
                    channelCell.Value = channelName;
                }
            }
        }

        /// <summary>
        /// Matches rows only by the exact, case-sensitive names Easting and Northing. A given
        /// channel is applied only if that row's combo offers it; otherwise the cell keeps its
        /// value.
        /// </summary>
        protected override void SelectEastingNorthingValues(string easting, string northing)
        {
            DataGridViewTextBoxCell valueCell;
            DataGridViewComboBoxCell eastingCell, northingCell;

            foreach (DataGridViewRow row in dgv.Rows)
            {
                valueCell = (DataGridViewTextBoxCell)row.Cells[0];

                if (valueCell.Value != null && valueCell.Value.ToString() == EASTING_COLUMN)
                {
                    eastingCell = (DataGridViewComboBoxCell)row.Cells[1];

                    if (eastingCell.Items.Contains(easting))
                    {
                        eastingCell.Value = easting;
                    }
                }

                if (valueCell.Value != null && valueCell.Value.ToString() == NORTHING_COLUMN)
                {
                    northingCell = (DataGridViewComboBoxCell)row.Cells[1];

                    if (northingCell.Items.Contains(northing))
                    {
                        northingCell.Value = northing;
                    }
                }

            }
        }

        /// <summary>
        /// Removes every row that has at least one selected cell. Each row is removed once, even
        /// when several of its cells are selected.
        /// </summary>
        protected override void Remove()
        {
            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }

            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            DataGridViewRow row;
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                row = cell.OwningRow;

                if (!rows.Contains(row))
                {
                    rows.Add(row);
                }
            }

            foreach (DataGridViewRow r in rows)
            {
                try
                {
                    // Removing the grid's new-row placeholder throws InvalidOperationException.
                    // That is shown as a message, and the remaining rows are still removed.
                    dgv.Rows.Remove(r);
                }
                catch (System.InvalidOperationException e)
                {
                    CSYS.DisplayMessage("UceExportTargetList", e.Message);
                }
            }

            // Selection after the removals decides whether the button stays usable.
            removeButton.Enabled = dgv.SelectedCells.Count > 0;
        }

        #endregion

        #region Events

        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            removeButton.Enabled = dgv.SelectedCells.Count > 0;
        }

        /// <summary>
        /// A row the user adds through the new-row line gets its channel list here, because the
        /// designer's column has no items.
        /// </summary>
        private void dgv_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            DataGridViewComboBoxCell channelCell = (DataGridViewComboBoxCell)e.Row.Cells[1];
            PopulateCellWithChannels(channelCell);
        }

        /// <summary>
        /// Clears the row and control error marks that IsNewRowValid set, once the edit ends.
        /// </summary>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            dgv.Rows[e.RowIndex].ErrorText = string.Empty;
            ControlErrorProvider.Clear();
        }

        /// <summary>
        /// Only the Access column name is checked. Cancelling keeps the user in the cell until the
        /// name is unique.
        /// </summary>
        private void dgv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex != 0) //Access table
            {
                return;
            }

            if (!IsNewRowValid(e.RowIndex, e.FormattedValue.ToString()))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Compares the edited value, trimmed and lower-cased, with every other row's cell 0. For
        /// example, " target_id" clashes with an existing "Target_ID". The first clash marks both
        /// rows and the grid's error provider and returns false; no clash returns true.
        /// </summary>
        private bool IsNewRowValid(int rowIndex, string value)
        {
            bool result = true;

            DataGridViewCell currentCell = dgv.Rows[rowIndex].Cells[0];

            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value != null &&
                    row.Cells[0].Value.ToString().Trim().ToLower() == value.Trim().ToLower() &&
                    row.Index != rowIndex)
                {
                    result = false;

                    row.ErrorText = "The Access table column already exists.";
                    dgv.Rows[rowIndex].ErrorText = "The Access table column already exists.";
                    ControlErrorProvider.SetError(dgv, string.Format("The Access table column entries must be unique. {0} already exists.", value));
                    // The view scrolls to the existing row that holds the same name and selects
                    // its cell, while the edited cell keeps focus.
                    dgv.FirstDisplayedCell = row.Cells[0];
                    row.Cells[0].Selected = true;

                    break;
                }                
            }

            return result;
        }

        /// <summary>
        /// Settings and the mapping file are saved before the database is opened, so they persist
        /// even if the export fails. Only rows with a name and a non-empty channel enter the export
        /// map.
        /// </summary>
        protected override void Save()
        {            
            SaveParameters();

            string databseFileName = databaseFedit.strFilePath();
            string groupName = groupCmb.strGetValue();
            string sourceName = surveyDataFileEdit.strFilePath();
            Dictionary<string, string> columns = new Dictionary<string, string>();

            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value != null && row.Cells[1].Value != null &&
                    !string.IsNullOrEmpty(row.Cells[1].Value.ToString()))
                {
                    // Dictionary.Add throws on a repeated Access column name that matches exactly.
                    columns.Add(row.Cells[0].Value.ToString(), row.Cells[1].Value.ToString());
                }
            }

            SaveDGV(columns);

            CEDB dbInstance = null;
            CDB dbMain = null;
            Dictionary<string, CVV> valuesToExport = new Dictionary<string, CVV>();

            try
            {
                CSYS.Progress(1);
                // Called with 1 here and with 0 after the export. The pair fills startTime and
                // elapsedTime.
                CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

                //Open database
                string chemDatabaseFile = databaseFedit.strFilePath();

                // When CEDB.iLoaded reports 1, the database is reached through its loaded instance
                // and locked; otherwise it is opened directly. The finally block unlocks only the
                // loaded instance.
                if (CEDB.iLoaded(chemDatabaseFile) == 1)
                {//lock database
                    dbInstance = CEDB.Load(chemDatabaseFile);
                    dbMain = dbInstance.Lock();
                }
                else
                {
                    dbMain = CDB.Open(chemDatabaseFile, "SUPER", "");
                }

                string fileName = string.Empty;
                string extension = string.Empty;
                uceutils.GetFileNameAndExtension(sourceName, out fileName, out extension);

                int groupSymbol = dbMain.FindSymb(groupCmb.strGetValue(), 1);
                int chanSymbol = -1;

                // Reads each mapped channel in full into its own VV, keyed by Access column name.
                // The channel symbol is locked only around the read.
                foreach (string columnName in columns.Keys)
                {
                    chanSymbol = dbMain.FindChan(columns[columnName]);
                    valuesToExport[columnName] = CVV.Create(-255, 1);
                    dbMain.LockSymb(chanSymbol, 0, -1);
                    dbMain.GetChanVV(groupSymbol, chanSymbol, valuesToExport[columnName]);
                    dbMain.UnLockSymb(chanSymbol);
                }

                // The row count comes from the first VV in the dictionary. Shorter VVs are skipped
                // row by row by the length check below.
                if (valuesToExport.Count > 0)
                {
                    KeyValuePair<string, CVV> kvp = valuesToExport.ElementAt(0);
                    if (kvp.Value != null)
                    {
                        var numRows = valuesToExport.ElementAt(0).Value.iLength();

                        CSYS.ProgName("Exporting anomaly target list", 0);
                        CSYS.Progress(1);

                        string targetID = string.Empty;
                        string val = string.Empty;
                        // With no Target_ID mapping, targetKey is null and targetID stays empty.
                        // IsDummy then treats every row as a dummy, so nothing is written.
                        string targetKey = valuesToExport.Keys.FirstOrDefault(IsTargetIDName);
                        for (int i = 0; i < numRows; i++)
                        {
                            CSYS.ProgUpdateL(i, numRows);
                            targetID = string.Empty;
                            if (targetKey != null)
                            {
                                valuesToExport[targetKey].IGetString(i, ref targetID);
                            }

                            // Rows whose target ID is a dummy value produce no record.
                            if (!IsDummy(targetID))
                            {
                                // Init is repeated for every exported row, before that row's
                                // values are added.
                                uceDAO.Init(uceutils.GetAccessDatabase());
                                
                                // Dataset_ID and DatasetType come from the survey file's name and
                                // extension, and are written only when a survey file is set.
                                if (!string.IsNullOrEmpty(sourceName))
                                {
                                    uceDAO.Add(i, "Dataset_ID", fileName);
                                    uceDAO.Add(i, "DatasetType", extension);
                                }

                                // Joins the database path and group name with a semicolon. For
                                // example, database db and group grp give "db;grp".
                                uceDAO.Add(i, "Target_Dataset_ID", string.Format("{0};{1}", databseFileName, groupName));

                                foreach (string col in columns.Keys)
                                {
                                    // A column with fewer values than the current row index is
                                    // left out of this record.
                                    if (columns[col] != null && valuesToExport[col] != null && valuesToExport[col].iLength() > i)
                                    {
                                        val = string.Empty;
                                        valuesToExport[col].IGetString(i, ref val);
                                        uceDAO.Add(i, col, val);
                                    }
                                }

                                // An existing record with the same Target_ID is deleted before the
                                // insert, so each export replaces it. Quotes are doubled in the
                                // filter; for example, A'1 gives [Target_ID]='A''1'.
                                if (uceDAO.RecordExists(ACCESS_DB_TABLE_NAME, TARGET_ID_NAME, targetID))
                                {
                                    uceDAO.Delete(ACCESS_DB_TABLE_NAME, string.Format("[{0}]='{1}'", TARGET_ID_NAME, targetID.Replace("'", "''")));
                                }

                                // A failed insert is passed to CSYS.Abort with the DAO's error
                                // text.
                                if (!uceDAO.Insert(ACCESS_DB_TABLE_NAME))
                                {
                                    CSYS.Abort(uceDAO.ErrorMessage);
                                }
                            }
                        }
                    }
                }

                CSYS.Progress(0);
                CSYS.iGetTimer(0, ref startTime, ref elapsedTime);

                // The report is written after the timer call, so it shows the export's timing.
                AddToReport();
            }
            finally
            {
                // Runs whether or not the export succeeds: it ends progress, disposes each VV, and
                // unlocks and disposes the database.
                CSYS.Progress(0);

                foreach (string key in valuesToExport.Keys)
                {
                    if (valuesToExport[key] != null)
                    {
                        valuesToExport[key].Dispose();
                    }
                }

                if (dbMain != null)
                {
                    if (dbInstance != null && dbInstance.iIsLocked() == 1)
                    {
                        dbInstance.UnLock();
                    }
                    dbMain.Dispose();
                }
            }                    
        }

        /// <summary>
        /// A mapping row names the Target_ID column when its name, trimmed, matches without
        /// regard to case.
        /// </summary>
        private static bool IsTargetIDName(string columnName)
        {
            return columnName.Trim().ToLower() == TARGET_ID_NAME.ToLower();
        }

        /// <summary>
        /// An empty ID, "*", a value that parses as the double -1e+32 or as the int -2147483647
        /// counts as a dummy. For example, "-1e32" is a dummy and "12" is not.
        /// </summary>
        private bool IsDummy(string targetID)
        {
            if (string.IsNullOrEmpty(targetID) || targetID == "*")
            {
                return true;
            }

            double dCheck = double.NaN;
            int iCheck = int.MinValue;
            if (double.TryParse(targetID, out dCheck) && dCheck == -1e+32)
            {
                return true;
            }

            if (int.TryParse(targetID, out iCheck) && iCheck == -2147483647)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each change of database path replaces the survey path with the one read from metadata.
        /// Without metadata, the survey path becomes empty.
        /// </summary>
        private void databaseFedit_FileTextChanged(object sender, EventArgs e)
        {
            surveyDataFileEdit.SetFilePath(GetSurveyFilePath());
        }

        /// <summary>
        /// Looks for a metadata file at the database path plus ".xml" and returns its survey name,
        /// or an empty string when none exists.
        /// </summary>
        private string GetSurveyFilePath()
        {
            string surveyFile = string.Empty;
            MetadataDAO metadataDAO = new MetadataDAO(databaseFedit.strFilePath() + ".xml");

            if (metadataDAO.MetadataExists())
            {
                surveyFile = metadataDAO.GetSurveyDBName();
            }

            return surveyFile;
        }

        /// <summary>
        /// Stores the three paths under UCESETUP. LoadParameters restores only the entries that
        /// exist, so missing ones leave the controls unchanged.
        /// </summary>
        protected override void SaveParameters()
        {
            CSYS.SetString("UCESETUP", "UCETARGETDB", databaseFedit.strFilePath());
            CSYS.SetString("UCESETUP", "UCETARGETGROUP", groupCmb.strGetValue());
            CSYS.SetString("UCESETUP", "Source name", surveyDataFileEdit.strFilePath());
        }

        protected override void LoadParameters()
        {
            if (CSYS.iExistString("UCESETUP", "UCETARGETDB") != 0)
            {
                string db = string.Empty;
                CSYS.GtString("UCESETUP", "UCETARGETDB", ref db);
                databaseFedit.SetFilePath(db);
            }

            if (CSYS.iExistString("UCESETUP", "UCETARGETGROUP") != 0)
            {
                string group = string.Empty;
                CSYS.GtString("UCESETUP", "UCETARGETGROUP", ref group);
                groupCmb.SetValue(group);
            }

            if (CSYS.iExistString("UCESETUP", "Source name") != 0)
            {
                string sourceName = string.Empty;
                CSYS.GtString("UCESETUP", "Source name", ref sourceName);
                surveyDataFileEdit.SetFilePath(sourceName);
            }
        }

        /// <summary>
        /// Overwrites the mapping file with one "name,channel" line per mapping, in dictionary
        /// order.
        /// </summary>
        protected void SaveDGV(Dictionary<string, string> columns)
        {
            using (StreamWriter writer = new StreamWriter(CSV_FILE_NAME))
            {
                foreach (string key in columns.Keys)
                {
                    writer.WriteLine(string.Format("{0},{1}", key, columns[key]));
                }
            }
        }

        /// <summary>
        /// Does nothing without a database path or mapping file. Each line is split on commas, and
        /// only the first two fields are used; "a,b,c" maps a to b. A name that matches an existing
        /// row, trimmed and ignoring case, updates that row's channel; otherwise a new row is
        /// appended.
        /// </summary>
        protected override void LoadDGV()
        {
            if (string.IsNullOrEmpty(databaseFedit.strFilePath()) ||
                !File.Exists(CSV_FILE_NAME))
            {
                return;
            }

            using (StreamReader reader = new StreamReader(CSV_FILE_NAME))
            {
                string line = string.Empty;

                while ((line = reader.ReadLine()) != null)
                {
                    string[] values = line.Split(',');

                    if (values.Length >= 2)
                    {
                        string streamName = values[0];
                        string channelName = values[1];
                        bool streamExists = false;

                        foreach (DataGridViewRow row in dgv.Rows)
                        {
                            if (row.Cells[0].Value != null &&
                                row.Cells[0].Value.ToString().Trim().ToLower() == streamName.Trim().ToLower())
                            {
                                row.Cells[1].Value = channelName;
                                streamExists = true;
                                break;
                            }
                        }

                        if (!streamExists)
                        {
                            DataGridViewRow row = new DataGridViewRow();
                            DataGridViewTextBoxCell colStream = new DataGridViewTextBoxCell();
                            colStream.Value = streamName;
                            row.Cells.Add(colStream);

                            DataGridViewComboBoxCell colChannel = new DataGridViewComboBoxCell();
                            PopulateCellWithChannels(colChannel);
                            // The saved channel is set after the items are filled, but it is not
                            // checked against them as PopulateChannels checks.
                            colChannel.Value = channelName;
                            row.Cells.Add(colChannel);

                            dgv.Rows.Add(row);
                        }
                    }

                    
                }
            }
        }

        /// <summary>
        /// Runs all checks, and any failure returns false. A Dataset_ID equal to the group name
        /// prompts for an overwrite, and No fails. A Target_ID mapping with no channel fails. The
        /// database checks run only when everything so far is valid and a database path is set.
        /// </summary>
        protected override bool ChildValidation()
        {
            bool valid = true;
            DialogResult result = DialogResult.Yes;

            string recordName = groupCmb.strGetValue();
            if (uceDAO.RecordExists(ACCESS_DB_TABLE_NAME, "Dataset_ID", recordName))
            {
                result = MessageBox.Show(string.Format("The target '{0}' already exists. \n\nWould you like to overwrite the target?", recordName), "UceExportTargetList", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                valid = (result == DialogResult.Yes);
            }

            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value != null &&
                    IsTargetIDName(row.Cells[0].Value.ToString()))
                {
                    if (row.Cells[1].Value == null ||
                        string.IsNullOrEmpty(row.Cells[1].Value.ToString()))
                    {
                        valid = false;
                        string errMessage = "The Target_ID field is required.";
                        row.ErrorText = errMessage;
                        ControlErrorProvider.SetError(dgv, errMessage);
                        dgv.FirstDisplayedCell = row.Cells[0];
                        dgv.CurrentCell = row.Cells[1];
                    }
                }
            }

            if (valid && !string.IsNullOrEmpty(databaseFedit.strFilePath()))
            {
                //Check the target database for duplicate Target IDs.
                List<string> duplicates = FindDuplicateTargetIDs(GetTargetIDChannelName());

                if (duplicates.Count > 0)
                {
                    string duplicate = GetCommaSeparatedList(duplicates);
                    valid = false;
                    string errMessage = "There are duplicate target IDs in the target database.\nPlease resolve the duplicates before running this GX.\nDuplicates: " + duplicate;
                    ControlErrorProvider.SetError(databaseFedit, errMessage);
                }

                if (valid)
                {
                    //Perform a check to see if there are any entries already available in the results for the Target IDs.
                    List<string> entries = AccessCollisionEntries();

                    if (entries.Count > 0)
                    {
                        Collision collision = new Collision(entries);
                        DialogResult dr = collision.ShowDialog();

                        if (dr == DialogResult.Cancel)
                        {
                            string duplicate = GetCommaSeparatedList(entries);
                            valid = false;
                        }

                        collision.Dispose();
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Joins items with ", " and breaks lines near 70 characters. For example, at length 66 the
        /// item "ABCD" would reach 72, so ", " and a line break are appended, and "ABCD" starts the
        /// next line at length 4.
        /// </summary>
        private static string GetCommaSeparatedList(List<string> list)
        {
            StringBuilder builder = new StringBuilder();
            int currentLenth = 0;
            int maxLength = 70;
            string seperator = ", ";
            foreach (string item in list)
            {
                if (currentLenth + item.Length + seperator.Length > maxLength)
                {
                    currentLenth = 0;
                    builder.AppendLine(seperator);
                }

                if (currentLenth > 0)
                {
                    builder.Append(seperator);
                    currentLenth += seperator.Length;
                }

                builder.Append(item);
                currentLenth += item.Length;
            }
            return builder.ToString();
        }

        protected override string AccessTableName
        {
            get { return ACCESS_TABLE_NAME; }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with dummies skipped, and each repeated ID is reported
        /// once. For example, [A, B, A, A] gives [A].
        /// </summary>
        private List<string> FindDuplicateTargetIDs(string targetChannel)
        {
            List<string> duplicates = new List<string>();
            List<string> targetIDs = new List<string>();
            List<string> allTargets = GetAllTargets(targetChannel);

            foreach (string target in allTargets)
            {
                if (!IsDummy(target))
                {
                    if (targetIDs.Contains(target) && !duplicates.Contains(target))
                    {
                        duplicates.Add(target);
                        continue;
                    }

                    targetIDs.Add(target);
                }                
            }

            return duplicates;
        }

        /// <summary>
        /// Returns every value of the channel in the selected group, dummies included. The list is
        /// empty when the path is empty or the file does not exist. Opening and locking follow
        /// Save.
        /// </summary>
        private List<string> GetAllTargets(string targetChannel)
        {
            string chemDatabaseFile = databaseFedit.strFilePath();
            List<string> rtnVal = new List<string>();

            if (!string.IsNullOrEmpty(chemDatabaseFile) && File.Exists(chemDatabaseFile))
            {
                CEDB dbInstance = null;
                CDB dbMain = null;
                CVV vvTarget = null;

                try
                {
                    //Open database
                    if (CEDB.iLoaded(chemDatabaseFile) == 1)
                    {//lock database
                        dbInstance = CEDB.Load(chemDatabaseFile);
                        dbMain = dbInstance.Lock();
                    }
                    else
                    {
                        dbMain = CDB.Open(chemDatabaseFile, "SUPER", "");
                    }

                    int iTarget = dbMain.FindChan(targetChannel);
                    int groupSymbol = dbMain.FindSymb(groupCmb.strGetValue(), 1);
                    vvTarget = CVV.Create(-255, 1);
                    
                    dbMain.LockSymb(iTarget, 0, -1);
                    dbMain.GetChanVV(groupSymbol, iTarget, vvTarget);
                    dbMain.UnLockSymb(iTarget);

                    int len = vvTarget.iLength();

                    string targetStr = string.Empty;
                    for (int i = 0; i < len; i++)
                    {
                        vvTarget.IGetString(i, ref targetStr);
                        rtnVal.Add(targetStr);
                    }
                }
                finally
                {
                    if (dbMain != null)
                    {
                        if (dbInstance != null && dbInstance.iIsLocked() == 1)
                        {
                            dbInstance.UnLock();
                        }
                        dbMain.Dispose();
                    }

                    if (vvTarget != null)
                    {
                        vvTarget.Dispose();
                    }
                }
            }

            return rtnVal;

        }

        /// <summary>
        /// Returns the channel mapped to Target_ID, or an empty string when no row matches or its
        /// channel is unset.
        /// </summary>
        private string GetTargetIDChannelName()
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Matches as ChildValidation does, trimmed and without regard to case, and returns
                // the first matching row.
                if (row.Cells[0].Value != null &&
                    IsTargetIDName(row.Cells[0].Value.ToString()))
                {
                    return row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the database target IDs also found in the Access Target_ID column, each once, by
        /// exact match. Unlike FindDuplicateTargetIDs, dummy values are not filtered out here.
        /// </summary>
        private List<string> AccessCollisionEntries()
        {
            List<string> rtnList = new List<string>();

            //Get the target IDs.
            List<string> targets = GetAllTargets(GetTargetIDChannelName());
            List<string> targetsAccess = uceDAO.Select(ACCESS_DB_TABLE_NAME, TARGET_ID_NAME);

            foreach (string target in targets)
            {
                if (targetsAccess.Contains(target) && !rtnList.Contains(target))
                {
                    rtnList.Add(target);
                }
            }

            return rtnList;
        }

        /// <summary>
        /// Writes a report only when the UCESETUP QCREPORT setting is non-zero. The header uses the
        /// timer values from Save. The list includes every grid row with both cells set, even rows
        /// with an empty channel, which Save skipped. The report is closed in the finally block.
        /// </summary>
        private void AddToReport()
        {
            int report = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (report != 0) 
            {
                CWA report_Handle = null;
                DataGridViewRow row = null;
                string parameter = string.Empty;
                string stream = string.Empty;


                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref report_Handle);
                    uceutils.QCReportHeader(report_Handle, startTime, elapsedTime, "Parameter Determination");
                    uceutils.QCReportGXInfo(report_Handle, "DID Access Database/Exporting Anomaly Parameters", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceExportAnomalies;Run)", 1);

                    uceutils.QCReportContent(report_Handle, databaseLabel.Text, databaseFedit.strFilePath(), 1);
                    uceutils.QCReportContent(report_Handle, groupLabel.Text, groupCmb.strGetName(), 1);
                    uceutils.QCReportContent(report_Handle, surveyDataLabel.Text, surveyDataFileEdit.strFilePath(), 1);
                    uceutils.QCReportContent(report_Handle, exportChannelListLabel.Text, 1);
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        row = dgv.Rows[i];
                        if (row.Cells[0].Value != null && row.Cells[1].Value != null)
                        {
                            parameter = row.Cells[0].Value.ToString();
                            stream = row.Cells[1].Value.ToString();
                            uceutils.QCReportContent(report_Handle, parameter, stream, 2);
                        }
                    }

                    report_Handle.NewLine();
                }
                finally
                {
                    uceutils.QCReportClose(report_Handle);
                }
            }
        }

        #endregion 

        #region Designer Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgv = new System.Windows.Forms.DataGridView();
            this.surveyDataFileEdit = new Ixritra.GX.Controls.FileEditControl();
            this.surveyDataLabel = new Ixritra.GX.Controls.LabelControl();
            this.colAccessTable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChannels = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.m_panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEEXPORTTARGETLIST_RUN";
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Location = new System.Drawing.Point(0, 303);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(255, 272);
            // 
            // exportChannelListLabel
            // 
            this.exportChannelListLabel.Location = new System.Drawing.Point(16, 92);
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = true;
            this.dgv.ShowCellErrors = false;
            this.dgv.RowHeadersVisible = false;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAccessTable,
            this.colChannels});
            this.dgv.Location = new System.Drawing.Point(19, 110);
            this.dgv.Name = "dgv";
            this.dgv.Size = new System.Drawing.Size(295, 156);
            this.dgv.TabIndex = 22;
            this.dgv.SelectionChanged += new System.EventHandler(this.dgv_SelectionChanged);
            this.dgv.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgv_UserAddedRow);
            this.dgv.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CellValidating);
            this.dgv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEndEdit);
            this.dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            // 
            // surveyDataFileEdit
            // 
            this.surveyDataFileEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.surveyDataFileEdit.ErrorProviderBuddy = null;
            this.surveyDataFileEdit.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.IxritraConfig};
            this.surveyDataFileEdit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.surveyDataFileEdit.Location = new System.Drawing.Point(112, 64);
            this.surveyDataFileEdit.Name = "surveyDataFileEdit";
            this.surveyDataFileEdit.Required = false;
            this.surveyDataFileEdit.Size = new System.Drawing.Size(202, 21);
            this.surveyDataFileEdit.TabIndex = 28;
            this.databaseFedit.FileTextChanged += new System.EventHandler(this.databaseFedit_FileTextChanged);
            // 
            // surveyDataLabel
            // 
            this.surveyDataLabel.BuddyControl = this.surveyDataFileEdit;
            this.surveyDataLabel.Location = new System.Drawing.Point(16, 67);
            this.surveyDataLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.surveyDataLabel.Name = "surveyDataLabel";
            this.surveyDataLabel.Size = new System.Drawing.Size(70, 13);
            this.surveyDataLabel.TabIndex = 29;
            this.surveyDataLabel.Text = "Survey data:";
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
            this.colChannels.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colChannels.HeaderText = "Target Channels";
            this.colChannels.Name = "colChannels";
            this.colChannels.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colChannels.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // UceExportAnomalies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 350);
            this.Controls.Add(this.dgv);
            this.Controls.Add(this.surveyDataFileEdit);
            this.Controls.Add(this.surveyDataLabel);
            this.Name = "UceExportAnomalies";
            this.Text = "Export Anomaly Parameters";
            this.Controls.SetChildIndex(this.surveyDataLabel, 0);
            this.Controls.SetChildIndex(this.surveyDataFileEdit, 0);
            this.Controls.SetChildIndex(this.dgv, 0);
            this.Controls.SetChildIndex(this.databaseFedit, 0);
            this.Controls.SetChildIndex(this.databaseLabel, 0);
            this.Controls.SetChildIndex(this.groupLabel, 0);
            this.Controls.SetChildIndex(this.exportChannelListLabel, 0);
            this.Controls.SetChildIndex(this.m_panelButtons, 0);
            this.Controls.SetChildIndex(this.groupCmb, 0);
            this.Controls.SetChildIndex(this.removeButton, 0);
            this.m_panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            int tabIndex = 0;
            databaseFedit.TabIndex = tabIndex++;
            groupCmb.TabIndex = tabIndex++;
            surveyDataFileEdit.TabIndex = tabIndex++;
            dgv.TabIndex = tabIndex++;            
            removeButton.TabIndex = tabIndex++;
            m_panelButtons.TabIndex = tabIndex++;
            m_btnOK.TabIndex = tabIndex++;
            m_btnCancel.TabIndex = tabIndex++;            
        }
            
        #endregion

        private IContainer components;
        /// <summary>
        /// Column 0 holds the Access column name as text, and column 1 is the channel combo that
        /// every method here reads and writes.
        /// </summary>
        protected DataGridView dgv;
        private FileEditControl surveyDataFileEdit;
        private LabelControl surveyDataLabel;
        private DataGridViewTextBoxColumn colAccessTable;
        private DataGridViewComboBoxColumn colChannels;
        #endregion
    }
}
