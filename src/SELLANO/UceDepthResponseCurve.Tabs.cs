/*
 * Moves the depth response curve form's settings between its controls and the ini group named by
 * this.ini.GroupName, builds per-gate grids from a target database, and draws the curve map with
 * its title block. Each LoadTab_* method reads stored values into controls, falling back to
 * defaults when a value is empty or matches rDM()/iDM(). The matching SaveTab_* method writes
 * values back. Gate-dependent grids get one row per clbGate item, in clbGate order, and show a row
 * only when that gate is checked at build time. Gate-to-channel and gate-to-value pairs are stored
 * as one string of "gate:value;" pieces. CreateMap builds a temporary database, creates and loads
 * the map, fills its data and base views, and then deletes the temporary files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO
{
    public partial class UceDepthResponseCurve : BaseForm
    {
        #region Event Handlers
        /// <summary>
        /// Each keystroke writes the parsed mean into the noise entry of the gate now selected;
        /// when that gate has no entry in noiseInfoList, the value is dropped.
        /// </summary>
        private void editRealControlMean_TextChanged(object sender, EventArgs e)
        {
            double value = txtMean.dGetValue();
            string gate = GetCurrentGateForNoise();
            if (noiseInfoList.ContainsKey(gate)) noiseInfoList[gate].Mean = value;
        }

        /// <summary>
        /// Same as the mean handler, but for the standard deviation of the current noise gate.
        /// </summary>
        private void editRealControlStandardDeviation_TextChanged(object sender, EventArgs e)
        {
            double value = txtStDev.dGetValue();
            string gate = GetCurrentGateForNoise();
            if (noiseInfoList.ContainsKey(gate)) noiseInfoList[gate].StDev = value;
        }

        /// <summary>
        /// Stores the typed minimum into sensorRangeInfoList for the gate from
        /// GetCurrentGateForSensor; a gate without an entry is ignored.
        /// </summary>
        private void txtMinSensorValue_TextChanged(object sender, EventArgs e)
        {
            double value = txtMinSensorValue.dGetValue();
            string gate = GetCurrentGateForSensor();
            if (sensorRangeInfoList.ContainsKey(gate)) sensorRangeInfoList[gate].MinSensorValue = value;
        }

        /// <summary>
        /// Counterpart of the minimum handler for the upper bound of the current gate's sensor
        /// range.
        /// </summary>
        private void txtMaxSensorValue_TextChanged(object sender, EventArgs e)
        {
            double value = txtMaxSensorValue.dGetValue();
            string gate = GetCurrentGateForSensor();
            if (sensorRangeInfoList.ContainsKey(gate)) sensorRangeInfoList[gate].MaxSensorValue = value;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Fills the graph-type and instrument combos, then restores every Curve Input control from
        /// the ini group, using a fixed default wherever nothing is stored.
        /// </summary>
        void LoadTab_Curve_Input()
        {
            string param = string.Empty;
            CLST gxList = CLST.Create(4096); //4096 = 1<<12

            // The second argument of each item is the stored value; the values skip 2, so they are
            // not positions in the list.
            gxList.AddItem("Type curves only", 0.ToString());
            gxList.AddItem("Type curves and targets", 1.ToString());
            gxList.AddItem("Type curves and single target entry", 3.ToString());
            gxList.AddItem("Type curves and target depth range", 4.ToString());
            gxList.AddItem("Type curves and sensor range", 5.ToString());

            cmbGraphType.Items.Clear();
            cmbGraphType.Init(gxList, 0);

            // Instrument names come from the keys of InstrumentList, so PopulateInstrumentList
            // must have run first.
            foreach (string name in InstrumentList.Keys)
            {
                cmbInstrument.Items.Add(name);
            }

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.INSTRUMENT, ref param);
            // The loop condition stops at the first item whose text equals the stored name; if
            // nothing matches, the next line selects the first instrument.
            for (int i = 0; (cmbInstrument.SelectedIndex < 0) && (i < cmbInstrument.Items.Count); i++)
            {
                if (cmbInstrument.Items[i].ToString().Equals(param))
                {
                    cmbInstrument.SelectedIndex = i;
                }
            }
            if (cmbInstrument.SelectedIndex < 0 && cmbInstrument.Items.Count > 0) cmbInstrument.SelectedIndex = 0;

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.GRAPHTYPE, ref param);
            // Matches the stored graph type against the item text, and falls back to the first
            // entry, "Type curves only", when nothing matches.
            for (int i = 0; (cmbGraphType.SelectedIndex < 0) && (i < cmbGraphType.Items.Count); i++)
            {
                if (cmbGraphType.Items[i].ToString().Equals(param))
                {
                    cmbGraphType.SelectedIndex = i;
                }
            }
            if (cmbGraphType.SelectedIndex < 0 && cmbGraphType.Items.Count > 0) cmbGraphType.SelectedIndex = 0;

            param = txtMunitionType.GetParam(this.ini.GroupName, UceIniDefs.Main.MUNITIONTYPE);
            this.txtMunitionType.SetValue(param);
            // Checks the munition items named in the restored text; Gate_CheckWithParameter does
            // the same for gates and sets the clbGate states that the gate grids later read.
            this.MunitionType_SelectionSetWithGXParameter();

            param = txtGate.GetParam(this.ini.GroupName, UceIniDefs.Main.GATE);
            this.txtGate.SetValue(param);
            this.Gate_CheckWithParameter();

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.M_DEPTHDATUM, ref param);
            // An empty stored datum means "below coil"; a value that matches neither button text
            // leaves both buttons as they are.
            if (String.IsNullOrEmpty(param)) param = btnBelowCoil.Text;
            if (param.Equals(btnBelowCoil.Text)) { btnBelowCoil.Checked = true; }
            else if (param.Equals(btnBelowGround.Text)) { btnBelowGround.Checked = true; }

            double value = CSYS.rGetReal(this.ini.GroupName, UceIniDefs.Main.M_LOWERCOILHEIGHT);
            // When the stored height equals rDM(), the field shows the lowerCoilHeight field's
            // value instead.
            if (value == rDM()) value = lowerCoilHeight;
            txtLowerCoilHeight.SetValue(value);

            int intValue = CSYS.iGetInt(this.ini.GroupName, UceIniDefs.Main.LOGVERTICALAXIS);
            // Unset log axis defaults to checked (1), while unset image export below defaults to
            // unchecked (0); only the value 1 checks either box.
            if (intValue == iDM()) intValue = 1;
            chbLogVerticalAxis.CheckState = (intValue == 1) ? CheckState.Checked : CheckState.Unchecked;

            intValue = CSYS.iGetInt(this.ini.GroupName, UceIniDefs.Main.EXPORTIMAGE);
            if (intValue == iDM()) intValue = 0;
            chbExportImage.CheckState = (intValue == 1) ? CheckState.Checked : CheckState.Unchecked;
        }
        void SaveTab_Curve_Input()
        {
            // Only the depth datum is written here; if neither radio button is checked, an empty
            // string is stored, and the next load turns that back into "below coil".
            CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.M_DEPTHDATUM, btnBelowCoil.Checked ? btnBelowCoil.Text : (btnBelowGround.Checked ? btnBelowGround.Text : ""));
        }
        /// <summary>
        /// Restores the Target Database tab from the ini group in the same way as the Curve Input
        /// tab, with its own datum, coil height, response channel and permissible deviation keys.
        /// </summary>
        void LoadTab_Target_Database()
        {
            string param = string.Empty;

            param = fedTargetDatabase.GetParam(this.ini.GroupName, UceIniDefs.Main.TARGETGDB);
            this.fedTargetDatabase.SetFilePath(param);

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.T_DEPTHDATUM, ref param);
            if (String.IsNullOrEmpty(param)) param = btnBelowCoilT.Text;
            if (param.Equals(btnBelowCoilT.Text)) { btnBelowCoilT.Checked = true; }
            else if (param.Equals(btnBelowGroundT.Text)) { btnBelowGroundT.Checked = true; }

            double value = txtLowerCoilHeightT.dGetParam(this.ini.GroupName, UceIniDefs.Main.T_LOWERCOILHEIGHT);
            if (value == rDM()) value = lowerCoilHeight;
            txtLowerCoilHeightT.SetValue(value);

            param = txtGateT.GetParam(this.ini.GroupName, UceIniDefs.Main.T_RESPONSECHANNEL);
            this.txtGateT.SetValue(param);

            value = rDM();
            value = txtPermissibleDev.dGetParam(this.ini.GroupName, UceIniDefs.Main.PERMISSIBLEDEV);
            this.txtPermissibleDev.SetValue(value);
        }
        void SaveTab_Target_Database()
        {
            string param = string.Empty;

            DataGridViewComboBoxCell cmbCell;
            foreach (DataGridViewRow row in dgvGateT.Rows)
            {
                cmbCell = (DataGridViewComboBoxCell)row.Cells[1];
                // Builds one "gate:channel;" piece per row, including hidden rows, e.g.
                // "G1:Ch2;G2:;". Value is tried before EditedFormattedValue, and an unset combo
                // gives an empty channel.
                param += row.Cells[0].Value.ToString() + ":" +
                    (cmbCell.Value != null ? cmbCell.Value.ToString() :
                    cmbCell.EditedFormattedValue != null ? cmbCell.EditedFormattedValue.ToString() : "") + ";";
            }
            CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.T_RESPONSECHANNEL, param);

            CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.T_DEPTHDATUM, btnBelowCoilT.Checked ? btnBelowCoilT.Text : (btnBelowGroundT.Checked ? btnBelowGroundT.Text : ""));
        }
        /// <summary>
        /// Clears the group and channel combos and the gate grid, then refills them from the
        /// database at filePath. An empty path leaves everything empty, and any failure is shown in
        /// a message box.
        /// </summary>
        void Load_Target_Database(string filePath)
        {
            string param = string.Empty;
            CLST gxList = null;
            CDB db = null;
            cmbGroup.Items.Clear();
            cmbIDChannel.Items.Clear();
            cmbMaskChannel.Items.Clear();
            cmbDepthChannel.Items.Clear();
            dgvGateT.Rows.Clear();

            if (!String.IsNullOrEmpty(filePath))
            {
                try
                {
                    EDB_Target = CEDB.Load(filePath);
                    db = EDB_Target.Lock();
                    gxList = CLST.Create(1024);

                    // The list from SymbLST with 1 feeds cmbGroup; after Clear, the list from
                    // SymbLST with 2 feeds the ID, mask and depth combos and every grid row's
                    // choices.
                    db.SymbLST(gxList, 1);
                    gxList.Sort(0, 0);
                    cmbGroup.Init(gxList, 0);
                    param = cmbGroup.GetParam(this.ini.GroupName, UceIniDefs.Main.GROUP);
                    // A stored selection is restored only when the sorted list contains it;
                    // otherwise the combo keeps what Init gave it.
                    if (gxList.iFindItem(0, param) != -1)
                        cmbGroup.SetName(param);

                    gxList.Clear();
                    db.SymbLST(gxList, 2);
                    gxList.Sort(0, 0);
                    cmbIDChannel.Init(gxList, 0);
                    param = cmbIDChannel.GetParam(this.ini.GroupName, UceIniDefs.Main.IDCHANNEL);
                    if (gxList.iFindItem(0, param) != -1)
                        cmbIDChannel.SetName(param);

                    cmbMaskChannel.Init(gxList, 0);
                    param = cmbMaskChannel.GetParam(this.ini.GroupName, UceIniDefs.Main.MASKCHANNEL);
                    if (gxList.iFindItem(0, param) != -1)
                        cmbMaskChannel.SetName(param);

                    cmbDepthChannel.Init(gxList, 0);
                    param = cmbDepthChannel.GetParam(this.ini.GroupName, UceIniDefs.Main.DEPTHCHANNEL);
                    if (gxList.iFindItem(0, param) != -1)
                        cmbDepthChannel.SetName(param);

                    param = txtGateT.GetParam(this.ini.GroupName, UceIniDefs.Main.T_RESPONSECHANNEL);
                    // Wrapping in slashes does not affect the "gate:item;" lookup below, which is
                    // a plain substring test on the stored string.
                    if (!String.IsNullOrEmpty(param)) param = "/" + param + "/";

                    dgvGateT.Rows.Clear();
                    // One row a gate of the instrument's workbook, in the order of clbGate.
                    for (int i = 0; i < clbGate.Items.Count; i++)
                    {
                        DataGridViewRow newRow = new DataGridViewRow();
                        // Rows start hidden; the loop after this one makes each row visible
                        // according to its gate's check state.
                        newRow.Visible = false;
                        newRow.Height = 24;

                        DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
                        newRow.Cells.Add(txtCell);
                        txtCell.ReadOnly = true;
                        // Making the selection colors match the normal colors keeps the read-only
                        // gate name from looking selected.
                        txtCell.Style.SelectionBackColor = txtCell.Style.BackColor;
                        txtCell.Style.SelectionForeColor = txtCell.Style.ForeColor;

                        txtCell.Value = clbGate.Items[i].ToString();
                        DataGridViewComboBoxCell cmbCell = new DataGridViewComboBoxCell();
                        newRow.Cells.Add(cmbCell);
                        string selected = string.Empty;
                        for (int j = 0; j < gxList.iSize(); j++)
                        {
                            string item = string.Empty;
                            gxList.GtItem(0, j, ref item);
                            cmbCell.Items.Add(item);
                            // Picks the first item whose "gate:item;" text appears in the stored
                            // string. For example, with "/G1:Ch2;G2:Ch5;/", the row G1 selects
                            // Ch2, and a row with no pair stays unselected.
                            if ((String.IsNullOrEmpty(selected)) && (param.Contains(txtCell.Value.ToString() + ":" + item + ";")))
                                selected = item;
                        }
                        if (!String.IsNullOrEmpty(selected)) cmbCell.Value = selected;
                        dgvGateT.Rows.Add(newRow);
                    }

                    // Rows are matched to gates by position; unchecked gates keep their row but hide it.
                    for (int i = 0; i < clbGate.Items.Count; i++)
                    {
                        dgvGateT.Rows[i].Visible = clbGate.GetItemChecked(i);
                    }

                    // The lock is released and the list is disposed only on this success path; the
                    // catch block shows the error and does nothing else.
                    EDB_Target.UnLock();

                    gxList.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        void LoadTab_Noise_Input()
        {
            string param = string.Empty;

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.SURVEYFILESRC, ref param);
            // A stored source that matches neither button text leaves both radio buttons
            // unchanged.
            if (param.Equals(btnSurveyGDB.Text)) { btnSurveyGDB.Checked = true; }
            else if (param.Equals(btnSurveyGRD.Text)) { btnSurveyGRD.Checked = true; }

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.NOISEMULTIPLIER, ref param);
            // The multiplier is restored as raw text, not parsed through CSTR.rScanR like the
            // depth values.
            txtMultiplier.SetValue(param);
        }
        void SaveTab_Noise_Input()
        {
            // The per-gate noise values are written first, then the survey source; an empty string
            // is stored when neither source button is checked.
            NoiseInfoListToINI();

            if (btnSurveyGDB.Checked)
                CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.SURVEYFILESRC, btnSurveyGDB.Text);
            else if (btnSurveyGRD.Checked)
                CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.SURVEYFILESRC, btnSurveyGRD.Text);
            else
                CSYS.SetString(this.ini.GroupName, UceIniDefs.Main.SURVEYFILESRC, "");
        }
        /// <summary>
        /// Restores the single depth value and builds one hidden row per clbGate gate, holding that
        /// gate's stored value, then shows the rows of checked gates.
        /// </summary>
        void LoadTab_User_Entry1()
        {
            string param = string.Empty;

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.DEPTHVALUE, ref param);
            txtDepthValue.SetValue(CSTR.rScanR(param));

            CSYS.GtString(this.ini.GroupName, userEntry1ResponseChannelGXParameter, ref param);
            dgvGateST.Rows.Clear();
            for (int i = 0; i < clbGate.Items.Count; i++)
            {
                string gate = clbGate.Items[i].ToString();
                DataGridViewRow newRow = new DataGridViewRow();
                newRow.Visible = false;
                newRow.Height = 24;

                DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
                newRow.Cells.Add(txtCell);
                txtCell.Value = gate;

                DataGridViewTextBoxCell value = new DataGridViewTextBoxCell();
                newRow.Cells.Add(value);
                string sensorValue = string.Empty;
                // GetValueByGate pulls this gate's value out of the stored string; the cell is
                // left empty when the lookup fails or finds an empty value.
                if (GetValueByGate(param, gate, out sensorValue) && !String.IsNullOrEmpty(sensorValue)) value.Value = sensorValue;

                dgvGateST.Rows.Add(newRow);
            }

            // Rows and clbGate items share indexes because both loops run over the same item count
            // in the same order.
            for (int i = 0; i < clbGate.Items.Count; i++)
            {
                dgvGateST.Rows[i].Visible = clbGate.GetItemChecked(i);
            }
        }
        void SaveTab_User_Entry1()
        {
            string param = string.Empty;

            DataGridViewTextBoxCell value;
            foreach (DataGridViewRow row in dgvGateST.Rows)
            {
                value = (DataGridViewTextBoxCell)row.Cells[1];
                // Uses the same "gate:value;" layout that LoadTab_User_Entry1 reads back through
                // GetValueByGate, including rows of unchecked gates.
                param += row.Cells[0].Value.ToString() + ":" +
                    (value.Value != null ? value.Value.ToString() :
                    value.EditedFormattedValue != null ? value.EditedFormattedValue.ToString() : "") + ";";
            }
            CSYS.SetString(this.ini.GroupName, userEntry1ResponseChannelGXParameter, param);
        }
        void LoadTab_User_Entry2()
        {
            // The sensor range tab keeps its values in sensorRangeInfoList, which the min/max text
            // handlers update as the user types.
            InitSensorRangeInfoList();
        }
        void SaveTab_User_Entry2()
        {
            SensorRangeInfoListToINI();
        }
        void LoadTab_User_Entry3()
        {
            string param = string.Empty;

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.MINDEPTHVALUE, ref param);
            // Both depth bounds are parsed with CSTR.rScanR from the stored strings.
            txtMinDepthValue.SetValue(CSTR.rScanR(param));

            CSYS.GtString(this.ini.GroupName, UceIniDefs.Main.MAXDEPTHVALUE, ref param);
            txtMaxDepthValue.SetValue(CSTR.rScanR(param));
        }
        void SaveTab_User_Entry3()
        {
        }
        /// <summary>
        /// Lists the channels of the survey database chosen in fedSurvey into cmbGateS and restores
        /// the stored response channel as its default when the list contains it.
        /// </summary>
        void Load_Survey_Database()
        {
            CLST gxList = CLST.Create(1024);
            CDB db = null;
            string param = string.Empty;
            cmbGateS.Items.Clear();
            string filePath = string.Empty;
            fedSurvey.GetFilePath(ref filePath);
            if (!String.IsNullOrEmpty(filePath))
            {
                try
                {
                    EDB_Survey = CEDB.Load(filePath);
                    db = EDB_Survey.Lock();

                    db.SymbLST(gxList, 2);
                    gxList.Sort(0, 0);
                    cmbGateS.Init(gxList, 0);
                    param = cmbGateS.GetParam(this.ini.GroupName, "_S_RESPONSECHANNEL");

                    if (gxList.iFindItem(0, param) != -1)
                        cmbGateS.DefaultValue = param;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The unlock runs only if Lock returned a database, so a failure in CEDB.Load
                    // does not trigger an unlock.
                    if (db != null) EDB_Survey.UnLock();
                    gxList.Dispose();
                }
            }
        }
        void MunitionType_SelectionSetWithGXParameter()
        {
            MunitionType_SelectionSetWithGXParameter(clbMunitionType);
        }
        /// <summary>
        /// Checks each item whose "/name/" appears in the slash-wrapped text; e.g. "A/B" becomes
        /// "/A/B/", which checks "A" and "B" but not "AB". Empty text unchecks every item.
        /// </summary>
        void MunitionType_SelectionSetWithGXParameter(CheckedListBox clb)
        {
            string gxParamValue = this.txtMunitionType.strGetValue();
            if (!String.IsNullOrEmpty(gxParamValue))
                gxParamValue = "/" + gxParamValue + "/";

            // The ItemCheck handler is detached while checks are set from the stored text, so
            // those changes do not run MunitionType_ItemCheck, and it is reattached afterwards.
            clb.ItemCheck -= MunitionType_ItemCheck;
            for (int i = 0; i < clb.Items.Count; i++)
            {
                clb.SetItemChecked(i, gxParamValue.Contains(String.Format("/{0}/", clb.Items[i].ToString())));
            }
            clb.ItemCheck += MunitionType_ItemCheck;
        }
        /// <summary>
        /// Applies the same slash-delimited matching to clbGate, without detaching any ItemCheck
        /// handler.
        /// </summary>
        void Gate_CheckWithParameter()
        {
            string gxParamValue = this.txtGate.strGetValue();
            if (!String.IsNullOrEmpty(gxParamValue))
                gxParamValue = "/" + gxParamValue + "/";

            for (int i = 0; i < clbGate.Items.Count; i++)
            {
                clbGate.SetItemChecked(i, gxParamValue.Contains(String.Format("/{0}/", clbGate.Items[i].ToString())));
            }
        }
        /// <summary>
        /// Builds "prefix_munition_gate.map". The first pattern removes a "-" followed by "in" or
        /// "mm" and its surrounding whitespace, plus one trailing whitespace character; the second
        /// removes parenthesized text and all whitespace. E.g. "UCE", "60-mm", "Ch 1 (a)" gives
        /// "UCE_60_Ch1.map".
        /// </summary>
        string MapFileName(string strPrefix, string strMunition, string strGate)
        {
            string fileName = string.Empty;

            Regex fileName_regexG1 = new Regex(@"(\-\s*(in|mm)\s*)|(\s$)");
            // The greedy ".*" removes everything from the first "(" to the last ")", so "a (x) b
            // (y)" becomes "a".
            Regex fileName_regexG2 = new Regex(@"(\(.*\))|(\s)");

            fileName = strPrefix + "_" +
                fileName_regexG1.Replace(strMunition, String.Empty) + "_" +
                fileName_regexG2.Replace(strGate, String.Empty) + ".map";

            return fileName;
        }

        void PopulateInstrumentList()
        {
            string LayerPath = string.Empty;
            CSYS.IGetPath(107, ref LayerPath);
            // Each matching workbook becomes an entry keyed by its file name with every
            // "_DepthResponse" removed, e.g. "ABC_DepthResponse.xls" gives key "ABC" and the full
            // path as value.
            string[] allFileName = System.IO.Directory.GetFiles(LayerPath, "*_DepthResponse.xls");
            this.InstrumentList = new Dictionary<string, string>();
            for (int i = 0; i < allFileName.Length; i++)
            {
                InstrumentList.Add(Path.GetFileNameWithoutExtension(allFileName[i]).Replace("_DepthResponse", ""), allFileName[i]);
            }
        }
        /// <summary>
        /// Builds the temporary curve database and plot area, recreates the named map with a "Base"
        /// view sized to the paper, loads it, and then fills the data view and the base view.
        /// </summary>
        void CreateMap(string MapName, string InstrumentName, string MunitionName, Munition munitionData, string GateName)
        {
            string tempFile = string.Empty;
            CMAP map = null;
            CMVIEW view = null;
            try
            {
                CreateTempDb(munitionData, GateName, out tempFile);
                GetPlotArea(tempFile);

                // A map already loaded under this name is unloaded first, so that CMAP.Create can
                // make a new one.
                if (CEMAP.iLoaded(MapName) == 1) CEMAP.UnLoad(MapName);
                map = CMAP.Create(MapName, 1);
                view = CMVIEW.Create(map, "Base", 1);
                view.FitWindow(0.0, 0.0, UceDefs.PAPER_UCE_XSIZE, UceDefs.PAPER_UCE_YSIZE, 0.0, 0.0, UceDefs.PAPER_UCE_XSIZE, UceDefs.PAPER_UCE_YSIZE);
                view.SetWindow(0.0, 0.0, UceDefs.PAPER_UCE_XSIZE, UceDefs.PAPER_UCE_YSIZE, 2);
                // The map object is released before CEMAP.Load opens the same map.
                map.Dispose();
                CEMAP.Load(MapName);

                FillDataView(tempFile);
                FillBaseView(InstrumentName, GateName, MunitionName);
            }
            finally
            {
                if (map != null) map.Dispose();
                // The temporary database and its ".xml" companion are deleted even when a step
                // above throws.
                if (!String.IsNullOrEmpty(tempFile) && File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                    string tempFileName = String.Format("{0}.xml", tempFile);
                    if (File.Exists(tempFileName)) File.Delete(tempFileName);
                }
            }
        }
        /// <summary>
        /// Runs the "ucebasemap" GX on the current map, then draws a legend inside the title block
        /// and a title across the top of the legend frame, using fixed extents when either group is
        /// missing.
        /// </summary>
        void FillBaseView(string InstrumentName, string GateName, string MunitionName)
        {
            CEMAP currentMap = null;
            CMAP map = null;
            CMVIEW view = null;
            try
            {
                CSYS.SetInt("UCEBASEMAP", "DRAWNORTH", 0);
                CSYS.SetString("UCEMAP", "TITLE2TXT", this.Text);

                string _TempSURVEY_INDEXFILE = string.Empty;
                CSYS.GtString("UCEMAP", "SURVEY_INDEX_FILE", ref _TempSURVEY_INDEXFILE);
                // SURVEY_INDEX_FILE is blanked only for this run and then restored, so later runs
                // see the earlier setting; any other nonzero result is turned into CSYS.Abort.
                CSYS.SetString("UCEMAP", "SURVEY_INDEX_FILE", "");
                int output = CSYS.iRunGX("ucebasemap");
                CSYS.SetString("UCEMAP", "SURVEY_INDEX_FILE", _TempSURVEY_INDEXFILE);

                if (output != 0)
                {
                    CSYS.Abort("Failure to plot basemap from \"ucebasemap.gx\".");
                }

                currentMap = CEMAP.Current();
                map = currentMap.Lock();
                view = CMVIEW.Create(map, "Base", 2);

                double left = rDM();
                double right = rDM();
                double bottom = rDM();
                double top = rDM();

                string groupName = "TitleBlock";
                if (view.iExistGroup(groupName) == 1)
                {
                    view.GetGroupExtent(groupName, ref left, ref bottom, ref right, ref top, 2);
                }
                else
                {
                    left = 190.0;
                    bottom = 16.0;
                    right = 236.0;
                    top = 182.0;
                }
                // The legend sits 5 units inside each side and starts 124 above the bottom; with
                // the fixed block this gives Area(195, 140, 231, 182).
                Area topLegendArea = new Area(left + 5.0, bottom + 124.0, right - 5.0, top);
                DrawLegend(view, topLegendArea, GateName, "TitleBlock");

                groupName = "LegendFrame";
                if (view.iExistGroup(groupName) == 1)
                {
                    view.GetGroupExtent(groupName, ref left, ref bottom, ref right, ref top, 2);
                }
                else
                {
                    left = 0.0;
                    bottom = 0.0;
                    right = 240.0;
                    top = 190.0;
                }

                // Cuts the gate name before its last "(" and drops the preceding character, e.g.
                // "Ch 1 (a)" gives "Ch 1". With no "(", index becomes Length + 1, so the whole
                // name is kept.
                int index = GateName.LastIndexOf('(');
                if (index == -1) index = GateName.Length + 1;

                // The title is a 10-unit band at the top, stopping 47 units short of the right
                // edge; with the fixed frame this gives Area(0, 180, 193, 190).
                Area titleArea = new Area(left, top - 10.0, right - 47.0, top);
                DrawTitle(view, titleArea, "Title", InstrumentName + " " + GateName.Substring(0, index - 1) + " - " + MunitionName);
            }
            finally
            {
                // The unlock runs only when Lock succeeded; the view is disposed separately.
                if (map != null) currentMap.UnLock();
                if (view != null) view.Dispose();
            }
        }
        #endregion
    }
}
