/*
 * Runs the depth-response-curve dialog and, when it ends with OK, builds one map for each checked
 * munition and gate pair, then adds the results to a report. In interactive mode the OK button
 * validates the dialog, syncs the INI and saves the visible tabs before Execute runs; in
 * non-interactive mode the controls are refreshed from the INI and Execute does its own
 * validation. Event handlers keep several things in step with the checked lists: the optional
 * tabs, the gate and munition lists, the slash-joined text boxes, and the per-gate noise and
 * sensor-range records. The drawing helpers share isFirstProfile, which Execute resets for each
 * map so that axis labels and titles are drawn only on that map's first profile.
 */
using System;
using System.Collections.Generic; using Ixritra.GX.Controls; using System.Windows.Forms; using Ixritra.GX.Controls.Helpers; using GeoEngine.Core.GXNet; using Ixritra.Desktop.GXNet; using System.IO;

namespace Ixritra.GX.CS.SELLANO
{

    public partial class UceDepthResponseCurve : BaseForm
    {
        /// <summary>
        /// Checks the min and max depth fields of the third user-entry tab. Each failure sets the
        /// control's error icon and appends to both the INI error text and the newline-separated
        /// message. Every failure is collected, so all errors are reported in one pass.
        /// </summary>
        private bool Valid_UserEntry3(out string strINIError, out string errorMessage, string errorReportFormat)
        {
            // Stays true only if no check fails; it also gates the min/max comparison below.
            bool bIsValid = true;
            strINIError = string.Empty;
            errorMessage = string.Empty;
            string individualErrMsg = string.Empty;
            // A value of -1e32 from dGetValue is rejected the same way as a negative number. Zero
            // is accepted.
            if (txtMinDepthValue.dGetValue() == -1e32 || txtMinDepthValue.dGetValue() < 0)
            {
                individualErrMsg = "\"" + lblMinDepthValue.Text + "\" should be a numerical value greater than or equal to zero.";
                ControlErrorProvider.SetError(txtMinDepthValue, individualErrMsg);
                strINIError += txtMinDepthValue.FormatINIErrorString(individualErrMsg);
                errorMessage += individualErrMsg + "\n";
                bIsValid = false;
            }
            else
            {
                // Clears any error left from an earlier validation pass, so a corrected field
                // loses its icon.
                ControlErrorProvider.SetError(txtMinDepthValue, string.Empty);
            }

            // Resets the per-field message so that a min error cannot carry over into the max
            // check.
            individualErrMsg = string.Empty;
            if (txtMaxDepthValue.dGetValue() == -1e32 || txtMaxDepthValue.dGetValue() < 0)
            {
                individualErrMsg = "\"" + lblMaxDepthValue.Text + "\" should be a numerical value greater than or equal to zero.";
                ControlErrorProvider.SetError(txtMaxDepthValue, individualErrMsg);
                strINIError += txtMaxDepthValue.FormatINIErrorString(individualErrMsg);
                errorMessage += individualErrMsg + "\n";
                bIsValid = false;
            }
            else
            {
                ControlErrorProvider.SetError(txtMaxDepthValue, string.Empty);
            }

            // Compared only when both fields passed on their own, so an invalid field never
            // produces a misleading ordering error. Equal values pass; min 5 with max 2 fails, and
            // the error is put on the min field, replacing the blank error set above.
            if (bIsValid && (txtMinDepthValue.dGetValue() > txtMaxDepthValue.dGetValue()))
            {
                individualErrMsg = "Min depth value should be smaller than or equal to the max depth value.";
                ControlErrorProvider.SetError(txtMinDepthValue, individualErrMsg);
                strINIError += txtMinDepthValue.FormatINIErrorString(individualErrMsg);
                errorMessage += individualErrMsg + "\n";
                bIsValid = false;
            }

            return bIsValid;
        }

        /// <summary>
        /// Writes the gate selection and then each tab's values to the INI. Only tabs currently
        /// inside tabControlMain are saved, and GraphType_SelectedValueChanged removes the tabs
        /// that do not apply. Values on hidden tabs therefore do not reach the INI.
        /// </summary>
        private void SetToINI()
        {
            SelectedGatesToINI();

            if (tabControlMain.Contains(tabCurveInput))
            {
                SaveTab_Curve_Input();
            }
            if (tabControlMain.Contains(tabTargetDatabase))
            {
                SaveTab_Target_Database();
            }
            if (tabControlMain.Contains(tabNoiseInput))
            {
                SaveTab_Noise_Input();
            }
            if (tabControlMain.Contains(tabUserEntry1))
            {
                SaveTab_User_Entry1();
            }
            if (tabControlMain.Contains(tabUserEntry2))
            {
                SaveTab_User_Entry2();
            }
            if (tabControlMain.Contains(tabUserEntry3))
            {
                SaveTab_User_Entry3();
            }
        }

        //********************************** Methods *********************************************************************/
        //************************************* Run **********************************************************************/
        [CGXAttribute( "" )]
        public void Run()
        {
            // Starts as OK so that the non-interactive path, which never shows the dialog, still
            // falls through to Execute.
            DialogResult dlgResult = DialogResult.OK;

            try
            {
                InitializeForm();
                // In interactive mode the dialog result decides whether Execute runs; otherwise
                // the controls are filled from the INI without showing the form.
                if (CSYS.iInteractive() != 0)
                    dlgResult = this.ShowDialog();
                else
                    ini.RefreshControls();
            }
            catch (ApplicationException e)
            {
                // An ApplicationException with an empty message is treated as a quiet cancel:
                // Execute is skipped and nothing aborts.
                if (e.Message.Length > 0)
                    CSYS.Abort(e.Message);
                else
                    dlgResult = DialogResult.Cancel;
            }
            catch (Exception e)
            {
                // Any other exception aborts with the form name attached, to show where the
                // failure came from.
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + e.Message + ")");
            }

            //if DialogResult is DialogResult.OK the dialog has been closed via the OK button.
            if (dlgResult == DialogResult.OK)
            {
                try
                {
                    // Exceptions from map creation end up here; an empty message is swallowed
                    // without aborting.
                    Execute();
                }
                catch (Exception e)
                {
                    if (e.Message.Length > 0)
                    {
                        CSYS.Abort(e.Message);
                    }
                }
            }
        }


        //**************************************************************************
        // Methods
        //**************************************************************************

        private void Execute()
        {
            // Builds every requested map in turn, with progress and timing, and records which
            // profiles were drawn on each map for the final report.
            string strINIError = string.Empty;
            // Interactive runs were already validated by the OK button, so only a non-interactive
            // run validates here. It aborts with the collected INI error text.
            if (CSYS.iInteractive() == 0 && !bValidateDialog(ref strINIError, false))
            {
                CSYS.Abort(strINIError);
            }

            CSYS.Progress(1);
            CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

            // logList maps each map name to its profile labels. Because it is a SortedList, the
            // report entries come out ordered by map name, not by creation order.
            logList = new SortedList<string, List<string>>();
            profileList = new List<string>();
            niceProfileList = new List<string>();

            //----------------------------------------------------------------------
            // collect data
            //----------------------------------------------------------------------
            string instrumentName = cmbInstrument.SelectedItem.ToString();
            // Noise multipliers are read once, before the loops, so that every map uses the same
            // values.
            ExtractNoiseMultipliers();
            //for each selected ordinance in listMunition
            int totalele = clbMunitionType.CheckedItems.Count * clbGate.CheckedItems.Count;
            // The outer loop runs over checked munitions and the inner loop over checked gates.
            // For example, 2 munitions and 3 gates give 6 maps, so totalele is 6.
            for (int o = 0; o < clbMunitionType.CheckedItems.Count; o++)
            {
                string ordinanceName = clbMunitionType.CheckedItems[o].ToString();
                // The munition record is looked up once per munition and shared by all of its gate
                // maps.
                Munition curMunution = instrumentData.Munition(ordinanceName);
                for (int g = 0; g < clbGate.CheckedItems.Count; g++)
                {
                    // for each selected gate in listBoxGate
                    string gateName = clbGate.CheckedItems[g].ToString();
                    string mapName = txtMapNamePrefix.strGetValue();
                    // The map name is built from the prefix field, the munition and the gate. Two
                    // pairs that give the same name would make the logList.Add below throw on the
                    // duplicate key.
                    mapName = MapFileName(mapName, ordinanceName, gateName);
                    // Resetting the flag makes SetParamsSTK draw axis labels and titles again for
                    // this new map's first profile.
                    isFirstProfile = true;
                    profileList.Clear();
                    niceProfileList.Clear();
                    CSYS.ProgName(string.Format("Creating map \"{0}\"", mapName), 0);
                    // The progress position counts completed pairs plus one. With 3 gates,
                    // munition index 1 and gate index 0 report step 4 of 6.
                    CSYS.ProgUpdateL(o * clbGate.CheckedItems.Count + g + 1, totalele);
                    CreateMap(mapName, instrumentName, ordinanceName, curMunution, gateName);

                    // Image export is optional and runs after the map is complete.
                    if (chbExportImage.Checked)
                    {
                        ExportMap(mapName);
                    }

                    // A copy per map: the list itself is cleared for the next map.
                    logList.Add(mapName, new List<string>(niceProfileList));
                }
            }

            // Progress is turned off and the timer stopped before the report is written, so
            // elapsed time covers only the map loop.
            CSYS.Progress(0);
            CSYS.iGetTimer(0, ref startTime, ref elapsedTime);

            AddToReport();

            return;
        }

        /// <summary>
        /// Draws the legend group starting just outside the lower-left corner of the area. Entries
        /// step downward: 4 units between lines of a block and 6 units before a new block. Each
        /// sample line is 6 units long, with its text placed 1 unit after it.
        /// </summary>
        private void DrawLegend(CMVIEW view, Area area, string GateName, string groupName)
        {
            // The second argument is 1 only when the group does not exist yet, so a repeated call
            // reopens the existing group.
            view.StartGroup(groupName, (view.iExistGroup(groupName) == 1) ? 0 : 1);
            string strVal = string.Empty;
            double x = area.xmin - 3, y = area.ymin + 2;

            // Black dashed line, with line style 4, for the noise level.
            strVal = "Noise Level";
            view.TextAngle(0.0);
            view.LineColor(CMVIEW.iColor("K"));
            view.LineStyle(4, 5.0);
            view.LineThick(0.5);
            view.Line(x, y, x + 6, y);
            view.TextSize(1.5);
            view.TextRef(3);
            view.Text(strVal, x + 7, y);

            // Red solid line for the most favorable orientation.
            strVal = "Most favorable orientation";
            y -= 4;
            view.LineColor(CMVIEW.iColor("R"));
            view.LineStyle(0, 0.5);
            view.LineThick(0.5);
            view.Line(x, y, x + 6, y);
            view.TextSize(1.5);
            view.TextRef(3);
            view.Text(strVal, x + 7, y);

            // Blue solid line for the least favorable orientation.
            strVal = "Least favorable orientation";
            y -= 4;
            view.LineColor(CMVIEW.iColor("B"));
            view.LineStyle(0, 0.5);
            view.LineThick(0.5);
            view.Line(x, y, x + 6, y);
            view.TextSize(1.5);
            view.TextRef(3);
            view.Text(strVal, x + 7, y);

            // Noise statistics appear only for gates that have a NoiseInfo entry. A value still at
            // -1e32 is printed as an empty field, not as a number.
            if (noiseInfoList.ContainsKey(GateName))
            {
                string strMean = string.Empty;
                if (noiseInfoList[GateName].Mean != -1e32)
                {
                    strMean = noiseInfoList[GateName].Mean.ToString("f2");
                }
                strVal = string.Format("µ: {0}", strMean);
                y -= 6;
                view.Text(strVal, x, y);

                string strStDev = string.Empty;
                if (noiseInfoList[GateName].StDev != -1e32)
                {
                    strStDev = noiseInfoList[GateName].StDev.ToString("f2");
                }
                strVal = string.Format("σ: {0}", strStDev);
                y -= 4;
                view.Text(strVal, x, y);
            }

            // The graph type comes from the combo box's value text parsed as an integer. Values 1
            // and 3 show the band counts, which are taken from fields filled before the legend is
            // drawn.
            if ((int.Parse(cmbGraphType.strGetValue()) == 1) || (int.Parse(cmbGraphType.strGetValue()) == 3))// 1 is "Bands" or 3 is "Tolerance"
            {
                strVal = string.Format("No of targets inside the original band: {0}", noOfTargetsInsideMainBand);
                y -= 6;
                view.Text(strVal, x, y);
                strVal = string.Format("No of targets inside the extended band: {0}", noOfTargetsInsideExtBands);
                y -= 4;
                view.Text(strVal, x, y);
                strVal = string.Format("No of targets outside the bands: {0}", noOfTargetsOutsideBands);
                y -= 4;
                view.Text(strVal, x, y);
            }

            // Type 4 shows the depth range held in depthValue1 and depthValue2, in the
            // instrument's depth unit.
            if (int.Parse(cmbGraphType.strGetValue()) == 4)// 4 is "Depth of Detection" 
            {
                strVal = string.Format("Minimum depth: {0:0.00} {1}", depthValue1, depthUnit);
                y -= 6;
                view.Text(strVal, x, y);
                strVal = string.Format("Maximum depth: {0:0.00} {1}", depthValue2, depthUnit);
                y -= 4;
                view.Text(strVal, x, y);                
            }

            // Type 5 shows the signal range held in sensorValue1 and sensorValue2, in the unit
            // taken from the gate names.
            if (int.Parse(cmbGraphType.strGetValue()) == 5)// 5 is "Theoretical Sensor Response" 
            {
                strVal = string.Format("Minimum signal: {0:0.00} {1}", sensorValue1, sensorUnit);
                y -= 6;
                view.Text(strVal, x, y);
                strVal = string.Format("Maximum signal: {0:0.00} {1}", sensorValue2, sensorUnit);
                y -= 4;
                view.Text(strVal, x, y);

            }
        }

        /// <summary>
        /// Draws the title centred on the area. For an area from x 0 to 100 and y 0 to 20, the
        /// centre is (50, 10); a measured text 30 wide and 2.8 high is then drawn at (35, 8.6).
        /// </summary>
        private void DrawTitle(CMVIEW view, Area area, string groupName, string title)
        {
            view.StartGroup(groupName, (view.iExistGroup(groupName) == 1) ? 0 : 1);
            double x, y;
            x = area.xmin + (area.xmax - area.xmin) / 2;
            y = area.ymin + (area.ymax - area.ymin) / 2;
            double left = -1e32, right = -1e32, bottom = -1e32, top = -1e32;

            view.TextAngle(0.0);

            string fontName = string.Empty;
            // A return of 1 from IiGlobal is treated as no usable global font setting, and the
            // code falls back to TT Arial.
            if (CSYS.IiGlobal("MONTAJ.DEFAULT_MAP_FONT", ref fontName) == 1)
            {
                fontName = "TT Arial";
            }
            view.TextFont(fontName, 0, 4, 0);
            view.TextSize(2.8);
            view.TextAngle(0.0);
            view.TextRef(3);
            view.TextColor(CMVIEW.iColor("k"));

            // The text is measured with the font, size and reference set above. The settings must
            // come before this call, or the measured extent would not match the drawn text.
            view.MeasureText(title, ref left, ref bottom, ref right, ref top);
            view.Text(title, x - (right - left) / 2, y - (top - bottom) / 2);
        }

        /// <summary>
        /// Sets up a stacked-profile entry drawn as a line. It applies the shared scale and axis
        /// settings first, then the line style, width, colour and label.
        /// </summary>
        private void SetLineSTK(CSTK stk, string GroupName, string xChannel, string yChannel, Area data, Area map, int lineStyle, double lineWidth, string lineColor, string profLabel, bool Log)
        {

            SetParamsSTK(stk, GroupName, xChannel, yChannel, data, map, Log);

            // SetProfileEx is given a one-element integer VV holding 0. It is disposed as soon as
            // the call returns.
            CVV vv1 = CVV.Create(0, 1);
            vv1.SetInt(0, 0);

            stk.SetProfileEx(lineStyle, 0, lineWidth, lineColor, 0, 0, 1, 1, vv1, profLabel, 5, "", 1.8, "", 0);

            vv1.Dispose();

        }

        /// <summary>
        /// Sets up a stacked-profile entry drawn as symbols filled with SymbColor, after the shared
        /// scale and axis settings.
        /// </summary>
        private void SetPointSTK(CSTK stk, string GroupName, string xChannel, string yChannel, Area data, Area map, string SymbColor, bool Log)
        {
            SetParamsSTK(stk, GroupName, xChannel, yChannel, data, map, Log);

            //Symbol outline color: 
            CVV vv1 = CVV.Create(1, 1);
            // Single-element VV arguments passed on to SetSymbParms: a real VV holding 1E32 and an
            // integer VV holding 2.
            vv1.SetReal(0, 1E32);

            CVV vv2 = CVV.Create(0, 1);
            vv2.SetInt(0, 2);

            //SymbColor: Symbol inside color: 
            stk.SetSymbParms("", -1E32, SymbColor, SymbColor, 0, 0, -1E32, 1, vv1, vv2, 0, "", -1E32, "");
        }

        /// <summary>
        /// Converts the data ranges and map box into stack scales and axis settings shared by line
        /// and point profiles. The horizontal scale is data range over map width, times 1000. For
        /// example, data x from 0 to 5 on a map 10 wide gives 0.5 × 1000 = 500.
        /// </summary>
        private void SetParamsSTK(CSTK stk, string GroupName, string xChannel, string yChannel, Area data, Area map, bool Log)
        {
            double rScaleX = (data.xmax - data.xmin) / (map.xmax - map.xmin) * 1000.0;  //horizontal scale (data units/cm)
            // In log mode the vertical span is measured in decades. Data y from 1 to 1000 gives 3
            // − 0 = 3, and on a map 15 high that is a scale of 0.2. Log mode needs data.ymin and
            // data.ymax to be positive.
            double lowerGraphInJOTUnits = (Log ? CMATH.rLog10(data.ymax) : data.ymax) - (Log ? CMATH.rLog10(data.ymin) : data.ymin);
            double rScaleY = lowerGraphInJOTUnits / (map.ymax - map.ymin); // vertical scale (data units/cm)
            double LowerGraphHeightInCM = map.ymax - map.ymin;

            stk.SetGenParms(xChannel, yChannel, GroupName, rScaleX, rScaleY, data.xmin, data.xmax, data.ymin, map.xmin, map.ymin, LowerGraphHeightInCM);

            //left axis for lower profile (scalearea vs depth)
            // horizontal axis options : skip labels 
            stk.SetAxisParms(3, -1E32, -1E32, 0.25, "K", -1E32, 1, -1, 4, 0);
            
            //if main profile (the first one for each map) then show the axis label 
            if (isFirstProfile)
            {
                //Label
                stk.SetLabelParms(1, -.5, 0, 0, 0, -1E32, "", 1.8, "K", 1, 0);
                //grid parameters:shownothing at this point for left
                stk.SetGridParms(1, -1E32, -1E32, -1E32, -1E32, 0.2, -1E32, -1E32, -1E32, "K96", 0);

                string stkTitle = string.Empty;
                if(btnBelowCoil.Checked)
                {
                    stkTitle = string.Format("Distance below lower coil ({0})", depthUnit);
                }
                else
                {
                    stkTitle = string.Format("Distance below ground ({0})", depthUnit);
                }
                stk.SetTitleParms(stkTitle, "", 0, 0, -5, 0, 0, 0, "", 2, "K", 0);
                
            }

            //right axis for lower profile (depth of detection)
            stk.SetAxisParms(3, 0, -1E32, 0.25, "K", -1E32, 1, -1, -1, 1);           

            // The flag is read twice before it is cleared, so a map's first profile receives
            // titles on both the left axis and the right axis. Later profiles on the same map
            // reuse those axes without drawing labels again.
            if (isFirstProfile)
            {
                stk.SetLabelParms(1, -2, 0, 0, 0, -1E32, "", 1.8, "K", 1, 1);
                stk.SetTitleParms(string.Format("Peak signal ({0})", sensorUnit), "", 3, -15, 0, 0, 0, 0, "", 2, "K", 1);
                isFirstProfile = false;
            }

            if (Log)
            {
                // The transform is only set for log plots and is passed data.ymin, the same lower
                // bound used in the span above.
                stk.SetTransParms(0, -1E32, -2147483647, -2147483647, 1, data.ymin, -2147483647, -2147483647);
            }
        }

        //********************************** Controls *******************************************************************/
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            // Handles the OK button: validate, write the controls to the INI, save the visible
            // tabs, then close with OK.
            try
            {
                if (!bValidateDialog())
                {
                    // None keeps the dialog open so the user can fix the flagged fields.
                    DialogResult = DialogResult.None;
                    return;
                }

                //done not need to check datarequires because a validate error will prevent you from trying
                ini.SyncDiskToMatchCurrentControls();
                // Runs after the disk sync so that the per-tab values it writes are stored
                // together with the synced control values.
                SetToINI();
                DialogResult = DialogResult.OK;
            }
            catch (Exception thrownException)
            {
                // Failures are shown in a message box rather than aborting. The error stack is
                // cleared and the dialog stays open, so the user can try again.
                if (thrownException.Message.Length > 0)
                {
                    MessageBox.Show(thrownException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                CSYS.iClearErrAP();
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Computes background mean and standard deviation from the chosen survey. It shows them in
        /// the text boxes and, when both are valid, stores them in the selected gate's noise
        /// record.
        /// </summary>
        private void btnCalculate_Click(object sender, System.EventArgs e)
        {

            ControlErrorProvider.Clear();
            string surveyFile = fedSurvey.strFilePath();

            string filePath = string.Empty;
            // Part code 6 yields the path without its extension, and that path is what the
            // existence check below tests.
            CSTR.IFileNamePart(surveyFile, ref filePath, 6);  //6 = full path name w/o extension
            if (!File.Exists(filePath))
            {
                ControlErrorProvider.SetError(fedSurvey, "Survey file should exist.");
                return;
            }

            double ignored;
            double mean = -1e32, stDev = -1e32;

            //
            // GDB dialog has to run non-interactively! (if we call it with iln is not necessary!)
            // So we have to check the interactive mode and unset it in order to run and then restore it.
            //
            Visible = false; // to avoid blinking during the computations
            // Interactivity is restored afterwards only when it was on and script recording was
            // off, which is the case this flag captures.
            bool bInteractiveOff = (CSYS.iInteractive() == 1) && (CSYS.iScriptRecord() == 0);
            // The statistics routine runs with interactivity switched off and the form hidden;
            // every exit path after this point handles both.
            CSYS.SetInteractive(0);
            if (btnSurveyGDB.Checked)
            {
                string responseChannel = cmbGateS.strGetName();
                // A database survey needs a response channel. The early return puts interactivity
                // and visibility back first, so the form is not left hidden.
                if (string.IsNullOrEmpty(responseChannel))
                {
                    ControlErrorProvider.SetError(cmbGateS, "Response channel is required.");
                    if (bInteractiveOff)
                    {
                        CSYS.SetInteractive(1);
                    }
                    Visible = true;
                    return;
                }

                // The first two outputs are not needed and both go to the same discarded variable;
                // only mean and standard deviation are kept.
                uceutils.GetBackgroundStatsInteractive(surveyFile, responseChannel, out ignored, out ignored, out mean, out stDev);
            }
            else
            {
                uceutils.GetBackgroundStatsInteractive(surveyFile, out ignored, out ignored, out mean, out stDev);
            }

            if (bInteractiveOff)
            {
                CSYS.SetInteractive(1);
            }
            Visible = true;

            // The text boxes receive the raw results even when they are -1e32, so a failed
            // calculation shows up as empty values.
            txtMean.SetValue(mean);
            txtStDev.SetValue(stDev);

            // The noise record is updated only when both values are real and the current gate has
            // an entry.
            if ((mean != -1e32) && (stDev != -1e32))
            {
                string gateForNoise = GetCurrentGateForNoise();
                if (noiseInfoList.ContainsKey(gateForNoise))
                {
                    noiseInfoList[gateForNoise].Mean = mean;
                    noiseInfoList[gateForNoise].StDev = stDev;
                }
            }

        }

        /// <summary>
        /// Fired whenever a tab page is inserted, including the inserts made in
        /// GraphType_SelectedValueChanged. A tab that comes back into view therefore reloads its
        /// contents from its own source. Removing a tab does not raise this event.
        /// </summary>
        private void tabControlMain_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            if (e.Control.Equals(tabCurveInput))
            {
                LoadTab_Curve_Input();
            }
            else if (e.Control.Equals(tabTargetDatabase))
            {
                LoadTab_Target_Database();
            }
            else if (e.Control.Equals(tabNoiseInput))
            {
                LoadTab_Noise_Input();
            }
            else if (e.Control.Equals(tabUserEntry1))
            {
                LoadTab_User_Entry1();
            }
            else if (e.Control.Equals(tabUserEntry2))
            {
                LoadTab_User_Entry2();
            }
            else if (e.Control.Equals(tabUserEntry3))
            {
                LoadTab_User_Entry3();
            }
        }

        /// <summary>
        /// Reloads everything that depends on the chosen instrument: its definition file, depth
        /// unit, munition list, gate list, the gate-dependent tabs and the sensor unit. The name
        /// must exist in InstrumentList, or the lookup throws.
        /// </summary>
        private void Instrument_SelectedValueChanged(object sender, System.EventArgs e)
        {
            ComboBoxControl betterComboBox = (ComboBoxControl)sender;

            string instrumentName = betterComboBox.SelectedItem.ToString();
            string fileName = InstrumentList[instrumentName];

            instrumentData = new Instrument(fileName);
            instrumentData.GetUnit(out depthUnit, out depthUnitFactor);
            UpdateLabelUnit(lblLowerCoilHeight, depthUnit);
            UpdateLabelUnit(lblLowerCoilHeightT, depthUnit);

            // Clearing the items also drops their check marks, so the munition selection is put
            // back afterwards from the GX parameter.
            clbMunitionType.Items.Clear();
            foreach (string muni in instrumentData.MunitionNameList)
            {
                clbMunitionType.Items.Add(muni);
            }
            MunitionType_SelectionSetWithGXParameter();

            clbGate.Items.Clear();
            foreach (string gate in instrumentData.GateList.Keys)
            {
                clbGate.Items.Add(gate);
            }
            // The gate rows of a shown tab follow the new instrument's gates.
            if (tabControlMain.TabPages.Contains(tabTargetDatabase)) Load_Target_Database(fedTargetDatabase.strFilePath());
            if (tabControlMain.TabPages.Contains(tabUserEntry1)) LoadTab_User_Entry1();
            // Gate checks are restored after the list is refilled. Checking items raises
            // ResponseChannel_ItemCheck, which rebuilds the per-gate records.
            Gate_CheckWithParameter();

            // the unit name in the gate list (from the UXO) should be homogeneous
            // and we should take some precautions before calling GetUnitFromText
            sensorUnit = string.Empty;
            // The sensor unit is taken from the first gate name. With no gates, the unit stays
            // empty.
            if (instrumentData.GateList.Count > 0)
            {
                sensorUnit = uceutils.GetUnitFromText(instrumentData.GateList.Keys[0].ToString());
            }
            
        }

        /// <summary>
        /// Shows at most one of the four optional tabs, chosen by combo index: 0 shows none, 1 the
        /// target database, 2 to 4 user entries 1 to 3. Any other index leaves the tabs as they
        /// are.
        /// </summary>
        private void GraphType_SelectedValueChanged(object sender, System.EventArgs e)
        {
            ComboBoxControl graphTypeComboBox = cmbGraphType;
            switch (graphTypeComboBox.SelectedIndex)
            {
                case 0:
                    {
                        if (tabControlMain.TabPages.Contains(tabTargetDatabase))
                        {
                            tabControlMain.TabPages.Remove(tabTargetDatabase);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry1))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry1);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry2))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry2);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry3))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry3);
                        }
                        break;
                    }
                case 1:
                    {
                        if (!tabControlMain.TabPages.Contains(tabTargetDatabase))
                        {
                            // Inserted at position 1, directly after the first tab. The insert
                            // raises ControlAdded, which loads the tab.
                            tabControlMain.TabPages.Insert(1, tabTargetDatabase);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry1))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry1);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry2))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry2);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry3))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry3);
                        }
                        break;
                    }
                case 2:
                    {
                        if (tabControlMain.TabPages.Contains(tabTargetDatabase))
                        {
                            tabControlMain.TabPages.Remove(tabTargetDatabase);
                        }
                        if (!tabControlMain.TabPages.Contains(tabUserEntry1))
                        {
                            tabControlMain.TabPages.Insert(1, tabUserEntry1);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry2))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry2);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry3))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry3);
                        }
                        break;
                    }
                case 3:
                    {
                        if (tabControlMain.TabPages.Contains(tabTargetDatabase))
                        {
                            tabControlMain.TabPages.Remove(tabTargetDatabase);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry1))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry1);
                        }
                        if (!tabControlMain.TabPages.Contains(tabUserEntry2))
                        {
                            tabControlMain.TabPages.Insert(1, tabUserEntry2);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry3))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry3);
                        }
                        break;
                    }
                case 4:
                    {
                        if (tabControlMain.TabPages.Contains(tabTargetDatabase))
                        {
                            tabControlMain.TabPages.Remove(tabTargetDatabase);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry1))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry1);
                        }
                        if (tabControlMain.TabPages.Contains(tabUserEntry2))
                        {
                            tabControlMain.TabPages.Remove(tabUserEntry2);
                        }
                        if (!tabControlMain.TabPages.Contains(tabUserEntry3))
                        {
                            tabControlMain.TabPages.Insert(1, tabUserEntry3);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Keeps txtMunitionType as a slash-joined list of checked munitions. It uses e.NewValue
        /// because ItemCheck fires before the check state actually changes.
        /// </summary>
        private void MunitionType_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            string strValueOriginal = txtMunitionType.strGetValue();

            if (!string.IsNullOrEmpty(strValueOriginal))
            {
                // Wrapping the text in slashes lets every name be matched as a whole token, so "A"
                // does not match inside "AB". An empty value is left empty and not wrapped.
                strValueOriginal = "/" + strValueOriginal + "/";
            }

            string strSelected = ((CheckedListBox)sender).Items[e.Index].ToString();
            if (e.NewValue == CheckState.Checked)
            {
                // Duplicates are never added. "A/B" becomes "/A/B/"; checking C gives "/A/B/C/",
                // which is trimmed to "A/B/C".
                if (!strValueOriginal.Contains("/" + strSelected + "/"))
                {
                    strValueOriginal += strSelected + "/";
                }
            }
            else
            {

                if (strValueOriginal.Contains("/" + strSelected + "/"))
                {
                    // Removal replaces the token together with its slashes by a single slash.
                    // "/A/B/" with A unchecked becomes "/B/", and then "B".
                    strValueOriginal = strValueOriginal.Replace("/" + strSelected + "/", "/");
                }
            }

            // The trim steps remove the wrapping slashes, so the stored value has no leading or
            // trailing separator.
            if (strValueOriginal.EndsWith("/"))
            {
                strValueOriginal = strValueOriginal.Substring(0, strValueOriginal.Length - 1);
            }

            if (strValueOriginal.StartsWith("/"))
            {
                strValueOriginal = strValueOriginal.Substring(1);
            }

            txtMunitionType.SetValue(strValueOriginal);
        }

        /// <summary>
        /// Keeps every gate-dependent structure in step with a gate check change. This covers the
        /// noise and sensor-range records, txtGate, visible grid rows, and the noise and sensor
        /// gate lists. Both editing panels are reset to "no gate selected" afterwards.
        /// </summary>
        private void ResponseChannel_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            string strNoise = clbGate.Items[e.Index].ToString();
            if (e.NewValue == CheckState.Checked)
            {
                if (!noiseInfoList.ContainsKey(strNoise))
                {
                    noiseInfoList.Add(strNoise, new NoiseInfo(this));
                }
            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                if (noiseInfoList.ContainsKey(strNoise))
                {
                    noiseInfoList.Remove(strNoise);
                }
            }
            // The Init calls run after each add or remove, so the dictionaries are already up to
            // date when they are re-initialised.
            InitNoiseInfoList();

            if (e.NewValue == CheckState.Checked)
            {
                if (!sensorRangeInfoList.ContainsKey(strNoise))
                {
                    sensorRangeInfoList.Add(strNoise, new SensorRangeInfo(this));
                }
            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                if (sensorRangeInfoList.ContainsKey(strNoise))
                {
                    sensorRangeInfoList.Remove(strNoise);
                }
            }
            InitSensorRangeInfoList();

            // Uses the same slash-token handling as MunitionType_ItemCheck, applied to txtGate.
            string strValueOriginal = txtGate.strGetValue();

            if (!string.IsNullOrEmpty(strValueOriginal))
            {
                strValueOriginal = "/" + strValueOriginal + "/";
            }

            string strSelected = clbGate.Items[e.Index].ToString();
            if (e.NewValue == CheckState.Checked)
            {
                if (!strValueOriginal.Contains("/" + strSelected + "/"))
                {
                    strValueOriginal += strSelected + "/";
                }
            }
            else
            {
                if (strValueOriginal.Contains("/" + strSelected + "/"))
                {
                    strValueOriginal = strValueOriginal.Replace("/" + strSelected + "/", "/");
                }
            }

            if (strValueOriginal.EndsWith("/"))
            {
                strValueOriginal = strValueOriginal.Substring(0, strValueOriginal.Length - 1);
            }

            if (strValueOriginal.StartsWith("/"))
            {
                strValueOriginal = strValueOriginal.Substring(1);
            }

            txtGate.SetValue(strValueOriginal);

            // Grid rows are matched by gate name in the first cell and shown only while that gate
            // is checked.
            foreach (DataGridViewRow row in dgvGateT.Rows)
            {
                if (row.Cells[0].Value.ToString().Equals(strNoise))
                {
                    row.Visible = (e.NewValue == CheckState.Checked) ? true : false;
                }
            }

            // this looks like a badly hacked way of implementing the GateNameSelector, which we have available ready-made
            // in GX.Controls. Refactoring this seems excessive, but at least keep up with the required changes.
            currentGateIndexForNoise = -1;
            lsbGateN.Items.Clear();
            {
                // CheckedIndices still holds the old state during ItemCheck, so the changing item
                // is decided by e.NewValue and all others by CheckedIndices. The list ends up with
                // the checked gates in item order.
                for (int i = 0; i < clbGate.Items.Count; i++)
                {
                    if ((i == e.Index) && (e.NewValue == CheckState.Checked))
                    {
                        lsbGateN.Items.Add(clbGate.Items[i].ToString());
                    }
                    else if ((i != e.Index) && (clbGate.CheckedIndices.Contains(i)))
                    {
                        lsbGateN.Items.Add(clbGate.Items[i].ToString());
                    }
                }
            }

            // The noise panel is disabled and cleared, because the gate it showed may have just
            // been removed.
            grpGateNameNoise.Text = "No Gate Selected";
            btnSurveyGDB.Enabled = false;
            btnSurveyGRD.Enabled = false;
            fedSurvey.Enabled = false;
            cmbGateS.Enabled = false;

            txtMean.Enabled = false;
            txtStDev.Enabled = false;
            btnCalculate.Enabled = false;

            fedSurvey.SetFilePath(string.Empty);
            cmbGateS.Items.Clear();
            // -1e32 is the same value the statistics code reads as "no result".
            txtMean.SetValue(-1e32);
            txtStDev.SetValue(-1e32);

            foreach (DataGridViewRow row in dgvGateST.Rows)
            {
                if (row.Cells[0].Value.ToString().Equals(strNoise))
                {
                    row.Visible = (e.NewValue == CheckState.Checked) ? true : false;
                }
            }
            
            // The same rebuild and reset is done for the sensor-range gate list and its panel.
            currentGateIndexForSensor = -1;
            lsbGateSV.Items.Clear();
            {
                for (int i = 0; i < clbGate.Items.Count; i++)
                {
                    if ((i == e.Index) && (e.NewValue == CheckState.Checked))
                    {
                        lsbGateSV.Items.Add(clbGate.Items[i].ToString());
                    }
                    else if ((i != e.Index) && (clbGate.CheckedIndices.Contains(i)))
                    {
                        lsbGateSV.Items.Add(clbGate.Items[i].ToString());
                    }
                }
            }

            grpGateNameSensor.Text = "No Gate Selected";
            panelSensorData.Enabled = false;
            txtMinSensorValue.SetValue(-1e32);
            txtMaxSensorValue.SetValue(-1e32);
        }

        private void radioButtonMunitionDepthDatum_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Reloads the target database on every change of the path text.
        /// </summary>
        private void TargetDatabase_TextChanged(object sender, System.EventArgs e)
        {
            Load_Target_Database(fedTargetDatabase.strFilePath());
        }

        private void radioButtonDepthDatum_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Loads the selected gate's noise settings into the panel. Selecting the same index again
        /// is ignored, so SetControls does not overwrite edits with stored values.
        /// </summary>
        private void listBoxGateSelectorNoise_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lsbGateN.SelectedIndex == currentGateIndexForNoise)
            {
                return;
            }

            currentGateIndexForNoise = lsbGateN.SelectedIndex;

            string currentGateForNoise = GetCurrentGateForNoise();
            grpGateNameNoise.Text = currentGateForNoise;

            btnSurveyGDB.Enabled = true;
            btnSurveyGRD.Enabled = true;            
            fedSurvey.Enabled = true;
            // The channel combo is enabled only for a database survey; a grid survey has no
            // channels.
            cmbGateS.Enabled = btnSurveyGDB.Checked ? true : false;
            txtMean.Enabled = true;
            txtStDev.Enabled = true;
            btnCalculate.Enabled = true;

            // The indexer assumes the selected gate has a record. ResponseChannel_ItemCheck adds
            // one for every checked gate, and the list holds only checked gates.
            noiseInfoList[currentGateForNoise].SetControls();
        }

        /// <summary>
        /// Does the same as the noise selector for sensor ranges: it ignores reselection, then
        /// enables the panel and loads the stored values for the gate.
        /// </summary>
        private void listBoxGateSelectorSensor_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lsbGateSV.SelectedIndex == currentGateIndexForSensor)
            {
                return;
            }

            currentGateIndexForSensor = lsbGateSV.SelectedIndex;

            string currentGateForSensor = GetCurrentGateForSensor();
            grpGateNameSensor.Text = currentGateForSensor;
            panelSensorData.Enabled = true;

            sensorRangeInfoList[currentGateForSensor].SetControls();
        }

        /// <summary>
        /// Switches the survey label, file filter and channel controls between database and grid.
        /// It also records the choice on the current gate's noise record when that gate has one.
        /// </summary>
        private void SetPanelSurveyDataSource(object sender, System.EventArgs e)
        {
            labelSurvey.Text = btnSurveyGDB.Checked ? "Survey gdb:" : "Survey grd:";
            fedSurvey.Filters = new FileFilters[]
                {
                    btnSurveyGDB.Checked ? FileFilters.Ixritra_Database : FileFilters.Ixritra_Grid
                };

            lblGateS.Enabled = btnSurveyGDB.Checked ? true : false;
            cmbGateS.Enabled = btnSurveyGDB.Checked ? true : false;

            // sets the control for the current selected gate in the list

            // ** BEGIN ***************************************
            string gateName = GetCurrentGateForNoise();
            if (noiseInfoList.ContainsKey(gateName))
            {
                noiseInfoList[gateName].IsDatabase = btnSurveyGDB.Checked;
            }
            // **  END  ***************************************
        }

        /// <summary>
        /// For a database survey, refills the channel list from the new file. For both survey
        /// types, stores the path on the current gate's noise record.
        /// </summary>
        private void SurveyGDB_FileTextChanged(object sender, System.EventArgs e)
        {
            string surveyDataStr = fedSurvey.strFilePath();
            if (btnSurveyGDB.Checked)
            {
                uceutils.FillListControl(cmbGateS, surveyDataStr, DbListTypeEnum.Channel, string.Empty);
            }

            // ** BEGIN ***************************************
            string gateName = GetCurrentGateForNoise();
            if (noiseInfoList.ContainsKey(gateName))
            {
                noiseInfoList[gateName].SurveyFile = surveyDataStr;
            }
            // **  END  ***************************************
        }

        /// <summary>
        /// Stores the picked channel on the current gate's noise record. An empty name is ignored,
        /// so clearing the combo does not erase a stored channel.
        /// </summary>
        private void comboBoxControlResponseChannel_S_SelectedValueChanged(object sender, System.EventArgs e)
        {
            string responseChannel = cmbGateS.strGetName();

            // sets the control for the current selected gate in the list

            // ** BEGIN ***************************************
            if (!string.IsNullOrEmpty(responseChannel))
            {
                string gateName = GetCurrentGateForNoise();
                if (noiseInfoList.ContainsKey(gateName))
                {
                    noiseInfoList[gateName].ResponseChannel = responseChannel;
                }
            }
            // **  END  ***************************************
        }
    }
}
