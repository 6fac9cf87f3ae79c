/*
 * Builds a temporary GX database of depth-versus-response curves for one munition and gate, finds
 * the extent of its data, and draws the curves as stacked profiles on the current map.
 * CreateTempDb writes every curve, target, noise and range line to line D0, and AddCurveLine lists
 * its channel names in profileList. GetPlotArea scans the channels into areaData. FillDataView
 * uses areaData and profileList to add one stack per available channel pair, so it depends on both
 * earlier steps for the same database. The other methods move per-gate noise and sensor-range
 * settings to and from the INI group and load target points.
 */
namespace Ixritra.GX.CS.SELLANO
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;

    using GeoEngine.Core.GXNet;
    using Ixritra.Desktop.GXNet;
    using Ixritra.GX.Controls;
    using Ixritra.UXO.GXNet;

    /// <summary>
    /// Form to generate noise and response curves from munition library
    /// data and selected gate data.
    /// </summary>
    public partial class UceDepthResponseCurve : BaseForm
    {

        #region Methods

        /// <summary>
        /// Lays out the plot on a letter-size page, adds one stack per drawable profile to a
        /// multi-stack, and draws them all onto the current map in one call. It reads areaData
        /// (depth span in x, response in y, as GetPlotArea builds it) and profileList. For each
        /// profile it appends to niceProfileList either the label or "label: " plus
        /// Messages.ProfileNotCreated. The map lock, database and multi-stack are released in the
        /// finally block even when drawing fails.
        /// </summary>
        private void FillDataView(string tempDbName)
        {
            CEMAP ce = null;
            CMAP map = null;
            CDB db = null;
            CMSTK tempMst = null;

            try
            {
                // The same offset is added to the left margin and taken off the top edge of the
                // plot box.
                const double LEFT_X_OFFSET = 10;

                double xmin = UceDefs.MARGIN_UCE_LEFT + LEFT_X_OFFSET;
                double xmax = UceDefs.PAPER_UCE_XSIZE_8X11 - UceDefs.LEGEND_XSIZE - UceDefs.MARGIN_UCE_RIGHT;

                double ymin = UceDefs.MARGIN_UCE_BOTTOM;
                double ymax = UceDefs.PAPER_UCE_YSIZE_8X11 - UceDefs.MARGIN_UCE_TOP - LEFT_X_OFFSET;

                double width = xmax - xmin;
                // Depth span of the data, scaled by depthUnitFactor and by 1000, per unit of plot
                // width; areaData holds depth in its x fields because GetPlotArea builds it that
                // way.
                double xRange = (this.areaData.xmax - this.areaData.xmin) * this.depthUnitFactor * 1000 / width;

                // When that ratio is not a whole number it is rounded up, and the box is narrowed
                // equally on both sides so the scale becomes exactly the rounded value. Example:
                // width 100 and xRange 2.5 give rounded 3 and temp 100*(1-2.5/3)/2 ≈ 8.33, leaving
                // a width of 83.33 over which the same 250 units of span give a ratio of exactly
                // 3.
                double rounded = Math.Ceiling(xRange);
                if (xRange != rounded)
                {
                    double temp = width * (1 - xRange / rounded) / 2;
                    xmin += temp;
                    xmax -= temp;
                }

                Area aoi = new Area(xmin, ymin, xmax, ymax);

                // Locks the current map for drawing; the finally block unlocks it only when this
                // lock returned a map.
                ce = CEMAP.Current();
                map = ce.Lock();

                db = CDB.Open(tempDbName, "SUPER", "");
                // Handle of the D0 line that CreateTempDb wrote; every stack reads its channels
                // from this line.
                int line = db.FindSymb("D0", GeoEngine.Core.GXNet.Constants.DB_SYMB_LINE);

                // Each AddSTK call appends a fresh stack that the following SetLineSTK or
                // SetPointSTK call fills; the multi-stack is disposed in the finally block.
                tempMst = CMSTK.Create();
                CSTK tempStk = tempMst.AddSTK();

                //Favorable profiles: Most and least favorable
                SetLineSTK(tempStk, "MostFavorable", tempDbCurveDepthChannel, tempDbCurveMostChannel,
                    this.areaData, aoi, 1, 0.5, "R", String.Empty, this.chbLogVerticalAxis.Checked);
                // The two base curves are added without a profileList check because AddCurveLine
                // writes their channels on every run.
                this.niceProfileList.Add("MostFavorable");

                tempStk = tempMst.AddSTK();
                SetLineSTK(tempStk, "LeastFavorable", tempDbCurveDepthChannel, tempDbCurveLeastChannel,
                    this.areaData, aoi, 1, 0.5, "B", String.Empty, this.chbLogVerticalAxis.Checked);
                this.niceProfileList.Add("LeastFavorable");

                //Noise profiles
                if (this.noiseMultipliers != null)
                {
                    // The stack for multiplier i reads the noise data channel whose name is
                    // formatted with i; if that channel or the noise depth channel is not in
                    // profileList, a not-created entry is listed instead of a stack.
                    for (int i = 0; i < this.noiseMultipliers.Length; i++)
                    {
                        // Label such as µ+3σ for multiplier 3; it serves both as the stack name
                        // and as the niceProfileList entry.
                        string displaySymbol = String.Format("µ+{0}σ", this.noiseMultipliers[i]);

                        if (this.profileList.Contains(UceDepthResponseCurve.tempDbNoiseDepthChannel) &&
                            this.profileList.Contains(String.Format(UceDepthResponseCurve.tempDbNoiseDataChannel, i)))
                        {
                            tempStk = tempMst.AddSTK();
                            SetLineSTK(tempStk, displaySymbol, tempDbNoiseDepthChannel,
                                String.Format(tempDbNoiseDataChannel, i), 
                                this.areaData, aoi, 2, 0.4, "R63G63B63", displaySymbol, this.chbLogVerticalAxis.Checked);
                            this.niceProfileList.Add(displaySymbol);
                        }
                        else
                        {
                            this.niceProfileList.Add(String.Format("{0}: {1}", displaySymbol, Messages.ProfileNotCreated));
                        }
                    }
                }

                // Graph types 1 and 3 add deviation curves and target points; the type is parsed
                // from the combo box on each test, so a non-numeric value throws FormatException.
                if (Int32.Parse(cmbGraphType.strGetValue()) == 1 ||
                    Int32.Parse(cmbGraphType.strGetValue()) == 3)
                {
                    // AddCurveLine writes the Ext channels only for graph type 1 with a positive
                    // deviation, and the least Ext channel only when it has at least one non-dummy
                    // value; when a channel is absent from profileList a not-created entry is
                    // listed.
                    if (this.txtPermissibleDev.dGetValue() > 0)
                    {
                        //Deviation profiles
                        if (this.profileList.Contains(UceDepthResponseCurve.tempDbCurveDepthChannel) &&
                            this.profileList.Contains(UceDepthResponseCurve.tempDbCurveMostExtChannel))
                        {
                            tempStk = tempMst.AddSTK();
                            SetLineSTK(tempStk, "MostFavorableExt", tempDbCurveDepthChannel,
                                tempDbCurveMostExtChannel, this.areaData, aoi, 1, 0.3, "R255G97B97", String.Empty, this.chbLogVerticalAxis.Checked);
                            this.niceProfileList.Add("MostFavorableExt");
                        }
                        else
                        {
                            this.niceProfileList.Add(String.Format("MostFavorableExt: {0}", Messages.ProfileNotCreated));
                        }

                        if (this.profileList.Contains(UceDepthResponseCurve.tempDbCurveDepthChannel) &&
                            this.profileList.Contains(UceDepthResponseCurve.tempDbCurveLeastExtChannel))
                        {
                            tempStk = tempMst.AddSTK();
                            SetLineSTK(tempStk, "LeastFavorableExt", tempDbCurveDepthChannel,
                                tempDbCurveLeastExtChannel, this.areaData, aoi, 1, 0.3, "R70G151B209", String.Empty, this.chbLogVerticalAxis.Checked);
                            this.niceProfileList.Add("LeastFavorableExt");
                        }
                        else
                        {
                            this.niceProfileList.Add(String.Format("LeastFavorableExt: {0}", Messages.ProfileNotCreated));
                        }
                    }

                    //Target points
                    if (this.profileList.Contains(UceDepthResponseCurve.tempDbTargetDepthChannel) &&
                        this.profileList.Contains(UceDepthResponseCurve.tempDbTargetDataChannel))
                    {
                        tempStk = tempMst.AddSTK();
                        // Target points are drawn with SetPointSTK as markers rather than as a
                        // line.
                        SetPointSTK(tempStk, "TargetPoints", tempDbTargetDepthChannel,
                            tempDbTargetDataChannel, this.areaData, aoi, "K", this.chbLogVerticalAxis.Checked);
                        this.niceProfileList.Add("TargetPoints");
                    }
                    else
                    {
                        this.niceProfileList.Add(String.Format("TargetPoints: {0}", Messages.ProfileNotCreated));
                    }
                }

                // Graph types 4 and 5 draw four range lines, whose channel pairs are numbered 0 to
                // 3 in the depth and data name patterns.
                if (Int32.Parse(cmbGraphType.strGetValue()) == 4 ||
                    Int32.Parse(cmbGraphType.strGetValue()) == 5)
                {
                    string horizSymbol0 = "MinDepth";
                    string horizSymbol1 = "MaxDepth";
                    string vertSymbol0 = "MinSignal";
                    string vertSymbol1 = "MaxSignal";
                    
                    // For type 4 the labels are swapped: pairs 0 and 1 are named MinSignal and
                    // MaxSignal, and pairs 2 and 3 MinDepth and MaxDepth; type 5 keeps the
                    // defaults above.
                    if (Int32.Parse(cmbGraphType.strGetValue()) == 4)
                    {
                        horizSymbol0 = "MinSignal";
                        horizSymbol1 = "MaxSignal";
                        vertSymbol0 = "MinDepth";
                        vertSymbol1 = "MaxDepth";
                    }

                    //MinDepth profiles
                    if (this.profileList.Contains(String.Format(tempDbRangeDepthChannel, 0)) &&
                        this.profileList.Contains(String.Format(tempDbRangeDataChannel, 0)))
                    {
                        tempStk = tempMst.AddSTK();
                        // Pairs 0 and 1 are drawn with line arguments 4 and 0.44 or 0.4, pairs 2
                        // and 3 with 1 and 0.5, whichever labels they carry.
                        SetLineSTK(tempStk, horizSymbol0, String.Format(tempDbRangeDepthChannel, 0),
                            String.Format(tempDbRangeDataChannel, 0), this.areaData, aoi, 4, 0.44, "K", String.Empty, this.chbLogVerticalAxis.Checked);
                        this.niceProfileList.Add(horizSymbol0);
                    }
                    else
                    {
                        this.niceProfileList.Add(String.Format("{0}: {1}", horizSymbol0, Messages.ProfileNotCreated));
                    }

                    //MaxDepth profiles
                    if (this.profileList.Contains(String.Format(tempDbRangeDepthChannel, 1)) &&
                        this.profileList.Contains(String.Format(tempDbRangeDataChannel, 1)))
                    {
                        tempStk = tempMst.AddSTK();
                        SetLineSTK(tempStk, horizSymbol1, String.Format(tempDbRangeDepthChannel, 1),
                            String.Format(tempDbRangeDataChannel, 1), this.areaData, aoi, 4, 0.4, "K", String.Empty, this.chbLogVerticalAxis.Checked);
                        this.niceProfileList.Add(horizSymbol1);
                    }
                    else
                    {
                        this.niceProfileList.Add(String.Format("{0}: {1}", horizSymbol1, Messages.ProfileNotCreated));
                    }

                    //MinSignal profiles
                    if (this.profileList.Contains(String.Format(tempDbRangeDepthChannel, 2)) &&
                        this.profileList.Contains(String.Format(tempDbRangeDataChannel, 2)))
                    {
                        tempStk = tempMst.AddSTK();
                        SetLineSTK(tempStk, vertSymbol0, String.Format(tempDbRangeDepthChannel, 2),
                            String.Format(tempDbRangeDataChannel, 2), this.areaData, aoi, 1, 0.5, "K", String.Empty, this.chbLogVerticalAxis.Checked);
                        this.niceProfileList.Add(vertSymbol0);
                    }
                    else
                    {
                        this.niceProfileList.Add(String.Format("{0}: {1}", vertSymbol0, Messages.ProfileNotCreated));
                    }

                    //MaxSignal profiles
                    if (this.profileList.Contains(String.Format(tempDbRangeDepthChannel, 3)) &&
                        this.profileList.Contains(String.Format(tempDbRangeDataChannel, 3)))
                    {
                        tempStk = tempMst.AddSTK();
                        SetLineSTK(tempStk, vertSymbol1, String.Format(tempDbRangeDepthChannel, 3),
                            String.Format(tempDbRangeDataChannel, 3), this.areaData, aoi, 1, 0.5, "K", String.Empty, this.chbLogVerticalAxis.Checked);
                        this.niceProfileList.Add(vertSymbol1);
                    }
                    else
                    {
                        this.niceProfileList.Add(String.Format("{0}: {1}", vertSymbol1, Messages.ProfileNotCreated));
                    }
                }

                // All stacks are drawn in a single call against line D0 of the temporary
                // database, the line CreateTempDb writes (a new database also holds line L0).
                CUSACE.DrawProfile_MSTK(tempMst, db, line, map);

                // Must follow the draw call, since it sets units on the map view STACK_0, opened
                // in write-old mode.
                SetViewProjection(map);
            }
            finally
            {
                // A non-null map means Lock succeeded, so UnLock is called on the same CEMAP; db
                // and tempMst are checked separately because either may still be null if an
                // earlier step threw.
                if (map != null)
                    ce.UnLock();

                if (db != null)
                    db.Dispose();

                if (tempMst != null)
                    tempMst.Dispose();
            }
        }

        /// <summary>
        /// Assigns a projection carrying the form's depth unit name and factor to the map view
        /// STACK_0, opened with MVIEW_WRITEOLD. FillDataView calls it only after DrawProfile_MSTK.
        /// The view and projection are disposed on exit, including on failure.
        /// </summary>
        private void SetViewProjection(CMAP map)
        {
            CMVIEW view = null;
            CIPJ ipj = null;
            try
            {
                ipj = CIPJ.Create();
                ipj.SetUnits(this.depthUnitFactor, this.depthUnit);

                view = CMVIEW.Create(map, "STACK_0", GeoEngine.Core.GXNet.Constants.MVIEW_WRITEOLD);
                view.SetIPJ(ipj);
            }
            finally
            {
                if (view != null)
                    view.Dispose();

                if (ipj != null)
                    ipj.Dispose();
            }
        }

        /// <summary>
        /// Creates the temporary database and fills line D0 for one munition and gate. It always
        /// writes the favourable curves, target points for graph types 1 and 3, and a noise line
        /// when multipliers and the gate's noise statistics exist. It writes depth or sensor range
        /// lines for graph types 4 and 5. range starts as the curve extent (depth in x, response in
        /// y) and is widened by the target points before the noise and range lines use it.
        /// </summary>
        private void CreateTempDb(Munition munitionData, string GateName, out string tempDbName)
        {
            CDB dbCurve = null;
            // A GUID in N format (32 hex digits, no hyphens) gives each call a new relative file
            // name, so each run gets its own database file; the name is returned for GetPlotArea
            // and FillDataView.
            tempDbName = Guid.NewGuid().ToString("N") + ".gdb";
            try
            {
                CDB.Create(tempDbName, 100, 25, 145, 5, 50, "SUPER", "");
                dbCurve = CDB.Open(tempDbName, "SUPER", "");

                //Create a new symbol
                int symbolHandle = dbCurve.CreateSymb("D0", 1, 0, 100);
                // The line stays locked read/write while every Add method writes to it, and is
                // released by UnLockAllSymb at the end.
                dbCurve.LockSymb(symbolHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                Area range;
                this.AddCurveLine(dbCurve, symbolHandle, munitionData, GateName, out range);

                //Graph type "Scenario"
                if (Int32.Parse(cmbGraphType.strGetValue()) == 1 ||
                    Int32.Parse(cmbGraphType.strGetValue()) == 3)
                {
                    //Add target points if any
                    Area pointsData;
                    this.AddTargetPoints(dbCurve, symbolHandle, GateName, out pointsData);

                    // Depth (x) and response (y) extents are merged with the target points; for
                    // example curve depths 0.5 to 3 and target depths 0.2 to 2 give 0.2 to 3.
                    range.xmin = Math.Min(range.xmin, pointsData.xmin);
                    range.xmax = Math.Max(range.xmax, pointsData.xmax);

                    range.ymin = Math.Min(range.ymin, pointsData.ymin);
                    range.ymax = Math.Max(range.ymax, pointsData.ymax);
                }

                //Add nearest noise level line
                if (this.noiseMultipliers != null &&
                    noiseInfoList[GateName].Mean != Defs.rDUMMY &&
                    noiseInfoList[GateName].StDev != Defs.rDUMMY)
                {
                    // Runs only when multipliers were parsed and both Mean and StDev for this gate
                    // differ from the dummy value; it receives the merged depth extent.
                    AddNoiseLine(dbCurve, symbolHandle, GateName, range.xmin, range.xmax);
                }

                //Graph type "Depth Range of Munition(s)"
                if (Int32.Parse(cmbGraphType.strGetValue()) == 4)
                {
                    // The depth range is found from the sensor values set for this munition and
                    // gate. If either end is dummy, the values lie outside the curve data, so only
                    // a message is shown and no range lines are written.
                    this.GetDataRange(munitionData, GateName, RangeTypeEnum.Depth, 
                        out this.depthValue1, out this.depthValue2);

                    if (this.depthValue1 == Defs.rDUMMY ||
                        this.depthValue2 == Defs.rDUMMY)
                    {
                        GeoEngine.Core.GXNet.CSYS.DisplayMessage(this.Text,
                        String.Format("Min and max sensor values entered for munition \"{0}\" and gate \"{1}\" are outside of the available data.\nNo depth range is calculated.",
                        munitionData.Name, GateName));
                    }
                    else
                    {
                        AddDepthRangeLines(dbCurve, symbolHandle, munitionData, GateName, range.xmin, range.ymin);
                    }
                }

                //Graph type "Sensor Range of Munition(s)"
                if (Int32.Parse(cmbGraphType.strGetValue()) == 5)
                {
                    // Same pattern for graph type 5: the sensor range is found from the depth
                    // values, with a message and no lines if either end is dummy.
                    this.GetDataRange(munitionData, GateName, RangeTypeEnum.Sensor, out this.sensorValue1, out this.sensorValue2);
                    if (this.sensorValue1 == Defs.rDUMMY ||
                        this.sensorValue2 == Defs.rDUMMY)
                    {
                        GeoEngine.Core.GXNet.CSYS.DisplayMessage(this.Text,
                        String.Format("Min and max depth values entered for munition \"{0}\" and gate \"{1}\" are outside of the available data.\nNo sensor range is calculated.",
                        munitionData.Name, GateName));
                    }
                    else
                    {
                        AddSensorRangeLines(dbCurve, symbolHandle, munitionData, GateName, range.xmin, range.ymin);
                    }
                }

                dbCurve.UnLockAllSymb();
            }
            finally
            {
                if (dbCurve != null)
                    dbCurve.Dispose();
            }
        }

        /// <summary>
        /// Opens the temporary database, reads every channel on line D0, and stores the combined
        /// extent in areaData. Channels whose names end with the curve depth channel name feed the
        /// depth extent. Channels whose names end with Response feed the response extent. Any other
        /// channel is ignored.
        /// </summary>
        private void GetPlotArea(string tempDbName)
        {
            CDB dbCurve = null;
            CLST channels = null;
            CVV dataVV = null;
            try
            {
                dbCurve = CDB.Open(tempDbName, "SUPER", "");

                channels = CLST.Create(4096);
                dbCurve.ChanLST(channels);

                // Line D0 holds the curves (a new database also holds line L0).
                int line = dbCurve.FindSymb("D0", GeoEngine.Core.GXNet.Constants.DB_SYMB_LINE);
                dbCurve.LockSymb(line, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                dataVV = CVV.Create(1, 0);

                // Start values that any real range replaces; if no matching channel has a
                // non-dummy range, they reach areaData unchanged.
                double yMin = 1e+32;
                double yMax = -9e+31;
                double xMin = 1e+32;
                double xMax = -9e+31;
                for (int i = 0; i < channels.iSize(); i++)
                {
                    string channelName = String.Empty;
                    // Each channel name is read from column 0 of the channel list.
                    channels.GtItem(0, i, ref channelName);

                    int channelHandle = dbCurve.FindChan(channelName);
                    dbCurve.LockSymb(channelHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                    dbCurve.GetChanVV(line, channelHandle, dataVV);

                    double minVal = 1e+32;
                    double maxVal = -9e+31;
                    dataVV.RangeDouble(ref minVal, ref maxVal);

                    if (channelName.EndsWith(UceDepthResponseCurve.tempDbCurveDepthChannel))
                    {
                        // A dummy min or max from RangeDouble, as on a channel with no valid
                        // values, is left out of the extent.
                        if (minVal != Defs.rDUMMY)
                            yMin = Math.Min(yMin, minVal);

                        if (maxVal != Defs.rDUMMY)
                            yMax = Math.Max(yMax, maxVal);
                    }
                    else if (channelName.EndsWith("Response"))
                    {
                        if (minVal != Defs.rDUMMY)
                            xMin = Math.Min(xMin, minVal);

                        if (maxVal != Defs.rDUMMY)
                            xMax = Math.Max(xMax, maxVal);
                    }
                }

                // Depth goes into the x fields and response into the y fields, which FillDataView
                // relies on when it scales the page width to areaData.xmax - areaData.xmin.
                this.areaData = new Area(yMin, xMin, yMax, xMax);
            }
            finally
            {
                if (dbCurve != null)
                    dbCurve.Dispose();

                if (channels != null)
                    channels.Dispose();

                if (dataVV != null)
                    dataVV.Dispose();
            }
        }

        /// <summary>
        /// Fills per-gate noise settings from five INI values, each a string like T0:True;T1:False.
        /// Only gates whose SurveyFile is null or empty are filled, so a gate that already has a
        /// survey file keeps all its current settings. A setting missing for a gate leaves that
        /// field unchanged.
        /// </summary>
        private void InitNoiseInfoList()
        {
            string isDatabaseValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, UceDepthResponseCurve.noiseCalcSourceGXParameter, ref isDatabaseValue);

            string surveyFileValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "SURVEYFILE", ref surveyFileValue);

            string responseChannelValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "S_RESPONSECHANNEL", ref responseChannelValue);

            string meanValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "MEAN", ref meanValue);

            string stDevValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "STDEV", ref stDevValue);

            for (int i = 0; i < noiseInfoList.Count; i++)
            {
                string gateName = noiseInfoList.Keys[i];
                if(String.IsNullOrEmpty(noiseInfoList[gateName].SurveyFile))
                {
                    string tempValue;

                    if (GetValueByGate(isDatabaseValue, gateName, out tempValue))
                        noiseInfoList[gateName].IsDatabase = Boolean.Parse(tempValue);

                    // GetValueByGate keeps all text after the first colon, so a value that itself
                    // contains a colon, such as a drive-letter path, is read back intact.
                    if (GetValueByGate(surveyFileValue, gateName, out tempValue))
                        noiseInfoList[gateName].SurveyFile = tempValue;

                    if (GetValueByGate(responseChannelValue, gateName, out tempValue))
                        noiseInfoList[gateName].ResponseChannel = tempValue;

                    if (GetValueByGate(meanValue, gateName, out tempValue))
                        noiseInfoList[gateName].Mean = GeoEngine.Core.GXNet.CSTR.rScanR(tempValue);

                    if (GetValueByGate(stDevValue, gateName, out tempValue))
                        noiseInfoList[gateName].StDev = GeoEngine.Core.GXNet.CSTR.rScanR(tempValue);
                }
            }
        }

        /// <summary>
        /// Writes each noise setting back to the INI group as one string per setting, with gates in
        /// noiseInfoList order, e.g. T0:5.2;T1:4.8 for MEAN. The trailing semicolon is removed by
        /// shortening each builder by one. This requires at least one gate, because with an empty
        /// list the Length assignment throws ArgumentOutOfRangeException.
        /// </summary>
        private void NoiseInfoListToINI()
        {
            StringBuilder sbIsDatabase = new StringBuilder();
            StringBuilder sbSurveyFile = new StringBuilder();
            StringBuilder sbResponseChannel = new StringBuilder();
            StringBuilder sbMean = new StringBuilder();
            StringBuilder sbStDev = new StringBuilder();

            for (int i = 0; i < noiseInfoList.Count; i++)
            {
                sbIsDatabase.AppendFormat("{0}:{1};", noiseInfoList.Keys[i], noiseInfoList.Values[i].IsDatabase);
                sbSurveyFile.AppendFormat("{0}:{1};", noiseInfoList.Keys[i], noiseInfoList.Values[i].SurveyFile);
                sbResponseChannel.AppendFormat("{0}:{1};", noiseInfoList.Keys[i], noiseInfoList.Values[i].ResponseChannel);
                sbMean.AppendFormat("{0}:{1};", noiseInfoList.Keys[i], noiseInfoList.Values[i].Mean);
                sbStDev.AppendFormat("{0}:{1};", noiseInfoList.Keys[i], noiseInfoList.Values[i].StDev);
            }

            sbIsDatabase.Length -= 1;
            sbSurveyFile.Length -= 1;
            sbResponseChannel.Length -= 1;
            sbMean.Length -= 1;
            sbStDev.Length -= 1;

            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, UceDepthResponseCurve.noiseCalcSourceGXParameter, sbIsDatabase.ToString());
            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "SURVEYFILE", sbSurveyFile.ToString());
            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "S_RESPONSECHANNEL", sbResponseChannel.ToString());
            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "MEAN", sbMean.ToString());
            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "STDEV", sbStDev.ToString());
        }

        /// <summary>
        /// Reads per-gate minimum and maximum sensor values from the INI group, but fills a field
        /// only while it still holds the dummy value, so values already set on sensorRangeInfoList
        /// take priority over stored ones.
        /// </summary>
        private void InitSensorRangeInfoList()
        {
            string minSensorValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "MINSENSORVALUE", ref minSensorValue);

            string maxSensorValue = String.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString(ini.GroupName, "MAXSENSORVALUE", ref maxSensorValue);

            for (int i = 0; i < sensorRangeInfoList.Count; i++)
            {
                string gateName = sensorRangeInfoList.Keys[i];

                string tempValue;
                if (GetValueByGate(minSensorValue, gateName, out tempValue))
                {
                    if (sensorRangeInfoList[gateName].MinSensorValue == Defs.rDUMMY)
                    {
                        sensorRangeInfoList[gateName].MinSensorValue = GeoEngine.Core.GXNet.CSTR.rScanR(tempValue);
                    }
                }

                if (GetValueByGate(maxSensorValue, gateName, out tempValue))
                {
                    if (sensorRangeInfoList[gateName].MaxSensorValue == Defs.rDUMMY)
                    {
                        sensorRangeInfoList[gateName].MaxSensorValue = GeoEngine.Core.GXNet.CSTR.rScanR(tempValue);
                    }
                }
            }
        }

        /// <summary>
        /// Writes minimum and maximum sensor values per gate in the same Gate:Value; form, e.g.
        /// T0:1.5;T1:2; like NoiseInfoListToINI it needs at least one gate for the final Length -=
        /// 1.
        /// </summary>
        private void SensorRangeInfoListToINI() 
        {
            StringBuilder sbMinSensorValue = new StringBuilder();
            StringBuilder sbMaxSensorValue = new StringBuilder();

            for (int i = 0; i < sensorRangeInfoList.Count; i++)
            {
                sbMinSensorValue.AppendFormat("{0}:{1};", sensorRangeInfoList.Keys[i], this.sensorRangeInfoList.Values[i].MinSensorValue);
                sbMaxSensorValue.AppendFormat("{0}:{1};", sensorRangeInfoList.Keys[i], this.sensorRangeInfoList.Values[i].MaxSensorValue);
            }
            sbMinSensorValue.Length -= 1;
            sbMaxSensorValue.Length -= 1;

            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "MINSENSORVALUE", sbMinSensorValue.ToString());
            GeoEngine.Core.GXNet.CSYS.SetString(ini.GroupName, "MAXSENSORVALUE", sbMaxSensorValue.ToString());
        }

        /// <summary>
        /// Stores the noise gate names as a semicolon list such as T0;T1 under the selected-gates
        /// parameter; the gates come from noiseInfoList keys, and the list must not be empty.
        /// </summary>
        private void SelectedGatesToINI()
        {
            StringBuilder sbSelectedGates = new StringBuilder();
            foreach (string gateName in noiseInfoList.Keys)
            {
                sbSelectedGates.AppendFormat("{0};", gateName);
            }
            sbSelectedGates.Length -= 1;

            GeoEngine.Core.GXNet.CSYS.SetString(this.ini.GroupName, selectedGatesGXParameter, sbSelectedGates.ToString());
        }

        /// <summary>
        /// Name of the gate at currentGateIndexForNoise in lsbGateN, or an empty string when the
        /// index is -1; any other index outside the list makes Items throw.
        /// </summary>
        private string GetCurrentGateForNoise()
        {
            string gateName = string.Empty;
            if (this.currentGateIndexForNoise != -1)
            {
                gateName = this.lsbGateN.Items[this.currentGateIndexForNoise].ToString();
            }
            return gateName;
        }

        /// <summary>
        /// Same as GetCurrentGateForNoise, for lsbGateSV and currentGateIndexForSensor.
        /// </summary>
        private string GetCurrentGateForSensor()
        {
            string gateName = string.Empty;
            if (this.currentGateIndexForSensor != -1)
            {
                gateName = this.lsbGateSV.Items[this.currentGateIndexForSensor].ToString();
            }
            return gateName;
        }

        /// <summary>
        /// Parses the comma-separated multipliers text into noiseMultipliers after trimming commas
        /// from both ends, so ,1,2.5, gives 1 and 2.5. Empty text leaves noiseMultipliers as it
        /// was, which may still be null; FillDataView and CreateTempDb skip noise lines when it is
        /// null.
        /// </summary>
        private void ExtractNoiseMultipliers()
        {
            string strNoiseMultipliers = txtMultiplier.strGetValue();
            if (!string.IsNullOrEmpty(strNoiseMultipliers))
            {
                string trimChars = strNoiseMultipliers.Trim(new char[] { ',' });
                string[] tokens = trimChars.Split(new char[] { ',' });
                int count = tokens.Length;

                noiseMultipliers = new double[count];
                for (int i = 0; i < count; i++)
                {
                    noiseMultipliers[i] = GeoEngine.Core.GXNet.CSTR.rScanR(tokens[i]);
                }
            }
        }

        /// <summary>
        /// Loads the target depth and response values of a gate from the target database and
        /// returns them as new vectors that the caller must dispose. The response channel comes
        /// from the dgvGateT row whose first cell matches the gate name, ignoring case. The survey
        /// line, mask and depth channel come from the form's controls. Depths are converted to the
        /// form's depth unit.
        /// </summary>
        private void GetTargetPoints(string gateName, out CVV depthVV, out CVV responseVV)
        {
            string strTgtDatabase = fedTargetDatabase.strFilePath();
            string surveyName = cmbGroup.strGetName();
            string maskChannel = cmbMaskChannel.strGetName();
            string depthChannel = cmbDepthChannel.strGetName();
            string responseChannel = string.Empty;
            foreach (DataGridViewRow curRow in this.dgvGateT.Rows)
            {
                // Uses the cell value when set and otherwise its edited formatted value, so an
                // uncommitted edit is still picked up; with no matching row the response channel
                // name stays empty.
                if (string.Compare(gateName, curRow.Cells[0].Value.ToString(), true) == 0)
                {
                    if (curRow.Cells[1].Value != null)
                    {
                        responseChannel = curRow.Cells[1].Value.ToString();
                        break;
                    }
                    else
                    {
                        responseChannel = curRow.Cells[1].EditedFormattedValue.ToString();
                        break;
                    }
                }
            }

            CEDB editDb = null;
            CDB db = null;
            CVV maskVV = null;
            try
            {
                editDb = CEDB.Load(strTgtDatabase);
                // Locks the loaded database; the finally block unlocks it only if this returned a
                // database.
                db = editDb.Lock();
                int surveyHandle = db.FindSymb(surveyName, GeoEngine.Core.GXNet.Constants.DB_SYMB_LINE);
                db.LockSymb(surveyHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                //If the mask channel is not found, use a mask of ones
                int maskHandle = db.FindChan(maskChannel);
                if (maskHandle != GeoEngine.Core.GXNet.Constants.NULLSYMB)
                    db.LockSymb(maskHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                int depthHandle = db.FindChan(depthChannel);
                db.LockSymb(depthHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                int responseHandle = db.FindChan(responseChannel);
                db.LockSymb(responseHandle, GeoEngine.Core.GXNet.Constants.DB_LOCK_READWRITE, GeoEngine.Core.GXNet.Constants.DB_WAIT_INFINITY);

                depthVV = CVV.Create(1, 0);
                responseVV = CVV.Create(1, 0);
                // The mask is either read from its channel or, when that channel is absent, sized
                // to the depth count and filled with 1 so that it removes nothing.
                maskVV = CVV.Create(0, 0);
                db.GetChanVV(surveyHandle, depthHandle, depthVV);
                db.GetChanVV(surveyHandle, responseHandle, responseVV);
                if (maskHandle != GeoEngine.Core.GXNet.Constants.NULLSYMB)
                {
                    db.GetChanVV(surveyHandle, maskHandle, maskVV);
                }
                else
                {
                    maskVV.SetLen(depthVV.iLength());
                    maskVV.FillInt(1);
                }

                // Drops every index at which any of the three vectors is dummy, keeping depth,
                // response and mask aligned; a dummy mask value thus excludes that target.
                CVVU.RemoveDummy3(depthVV, responseVV, maskVV);

                string depthUnitField = string.Empty;
                // Depth unit taken from the channel, falling back to the form's depthUnit when the
                // channel has none; if that unit has no known factor, 1 is used.
                db.IGetChanUnit(depthHandle, ref depthUnitField);
                if (string.IsNullOrEmpty(depthUnitField))
                {
                    depthUnitField = this.depthUnit;
                }

                double factor = 0;
                if (!uceutils.GetUnitFactor(ref depthUnitField, out factor))
                    factor = 1;

                // Convert the target depth to the current depth unit
                factor = factor / this.depthUnitFactor;
                // Depths are multiplied by the channel factor divided by depthUnitFactor; e.g. a
                // factor of 2 with depthUnitFactor 4 scales every depth by 0.5.
                CVVU.Translate(depthVV, 0, factor);

                db.UnLockAllSymb();
            }
            finally
            {
                // editDb is unlocked whenever Lock returned a database; maskVV is disposed here,
                // while depthVV and responseVV pass to the caller.
                if (db != null)
                    editDb.UnLock();

                if (maskVV != null)
                    maskVV.Dispose();
            }
        }

        /// <summary>
        /// Returns one target point for a gate. Depth comes from the txtDepthValue box. Response
        /// comes from the second cell of the first visible dgvGateST row whose first cell matches
        /// the gate, ignoring case, using the edited value when the cell value is null. The caller
        /// owns both one-element vectors; if no visible row matches, neither is set.
        /// </summary>
        private void GetSingleTargetPoint(string gateName,
            out CVV depthVV, out CVV responseVV)
        {
            depthVV = CVV.Create(1, 1);
            responseVV = CVV.Create(1, 1);

            foreach (DataGridViewRow curRow in this.dgvGateST.Rows)
            {
                if (curRow.Visible &&
                    string.Compare(curRow.Cells[0].Value.ToString(), gateName, true) == 0)
                {
                    object value = curRow.Cells[1].Value;
                    if (value == null)
                        value = curRow.Cells[1].EditedFormattedValue;

                    depthVV.SetReal(0, txtDepthValue.dGetValue());
                    responseVV.SetReal(0, GeoEngine.Core.GXNet.CSTR.rScanR(value.ToString()));
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces everything from the last opening parenthesis onward with the new unit in
        /// parentheses: Depth (m) with unit ft becomes Depth (ft). A label without '(' is left
        /// unchanged, and any text after the closing parenthesis is dropped.
        /// </summary>
        private void UpdateLabelUnit(Control labelControl, string unit)
        {
            string temp = labelControl.Text;

            int index = temp.LastIndexOf('(');
            if(index != -1)
                labelControl.Text = string.Format("{0}({1})", temp.Substring(0, index), unit);
        }

        /// <summary>
        /// Retrieve the value by gate name
        /// </summary>
        /// <param name="paramValues">Parameter values: semicolon delimited string: Gate1:Value1;Gate2:Value2</param>
        /// <param name="_param">Gate name. E.g., T0</param>
        /// <param name="_value">Property value</param>
        /// <returns>
        /// True: The value is found by the gate name
        /// False: No value found by the gate name and no value returned
        /// </returns>
        private bool GetValueByGate(string paramValues, string _param, out string _value)
        {
            bool bFound = false;
            _value = string.Empty;

            // Outer semicolons are trimmed before splitting, so ;T0:5;T1:7; yields the tokens T0:5
            // and T1:7; the gate match is case-sensitive, while the grid lookups in this class
            // ignore case.
            string trimChars = paramValues.Trim(new char[] { ';' });
            string[] tokens = trimChars.Split(new char[] { ';' });

            foreach (string param_value in tokens)
            {
                // Matches only the gate name before ':', so "T1" does not match "T10:...".
                if (param_value.StartsWith(_param + ":", StringComparison.Ordinal))
                {
                    int clnIndex = param_value.IndexOf(':');
                    // A token such as T0: with nothing after the colon still counts as found but
                    // returns an empty value; otherwise the value is everything after the first
                    // colon. Only the first matching token is used.
                    if (clnIndex != param_value.Length - 1)
                    {
                        _value = param_value.Substring(clnIndex + 1);
                    }
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Writes the munition's depth and its most- and least-favourable responses for a gate to
        /// three channels on Line, and records them in profileList. It returns their extent (depth
        /// in x, response in y) through range and builds the band polygons. For graph type 1 with a
        /// positive permissible deviation it also writes widened Ext curves and their bands. Every
        /// vector it obtains or creates is disposed before it returns.
        /// </summary>
        private void AddCurveLine(CDB db, int Line, Munition munitionData, string GateName, out Area range)
        {
            CVV depth = null;
            CVV mostResponse = null;
            CVV leastResponse = null;
            CVV mostExtResponse = null;
            CVV leastExtResponse = null;

            try
            {
                munitionData.GetDepth(out depth);
                munitionData.GetFavorableOrientation(GateName, out mostResponse, out leastResponse);

                // A logarithmic vertical axis cannot show zero or negative responses, so such
                // values become dummy and their rows are removed from all three vectors; a row is
                // dropped when either curve is non-positive there.
                if (this.chbLogVerticalAxis.Checked)
                {
                    for (int i = 0; i < depth.iLength(); i++)
                    {
                        if (mostResponse.rGetReal(i) <= 0)
                            mostResponse.SetReal(i, Defs.rDUMMY);

                        if (leastResponse.rGetReal(i) <= 0)
                            leastResponse.SetReal(i, Defs.rDUMMY);
                    }

                    CVVU.RemoveDummy3(depth, mostResponse, leastResponse);
                }

                // With Below Ground, every depth is reduced by the lower coil height, e.g. 1.0
                // becomes 0.7 for a height of 0.3.
                if (this.btnBelowGround.Checked == true)
                {
                    // User selects "Below Ground", the lower coil height must be deducted from the munition pier distance.
                    CVVU.Translate(depth, -this.txtLowerCoilHeight.dGetValue(), 1); 
                }

                // Each name added to profileList below is what FillDataView checks before adding
                // the matching stack.
                int chanDepthHandle = CreateChanDb(db, UceDepthResponseCurve.tempDbCurveDepthChannel);
                int chanMostResponseHandle = CreateChanDb(db, UceDepthResponseCurve.tempDbCurveMostChannel);
                int chanLeastResponseHandle = CreateChanDb(db, UceDepthResponseCurve.tempDbCurveLeastChannel);
                db.PutChanVV(Line, chanDepthHandle, depth);
                db.PutChanVV(Line, chanMostResponseHandle, mostResponse);
                db.PutChanVV(Line, chanLeastResponseHandle, leastResponse);
                
                profileList.Add(UceDepthResponseCurve.tempDbCurveDepthChannel);
                profileList.Add(UceDepthResponseCurve.tempDbCurveMostChannel);
                profileList.Add(UceDepthResponseCurve.tempDbCurveLeastChannel);

                // The depth extent is read from the first and last elements, which relies on depth
                // being in ascending order.
                double depthMin = depth.rGetReal(0);
                double depthMax = depth.rGetReal(depth.iLength() - 1);

                double mostResponseMin = Defs.rDUMMY;
                double mostResponseMax = Defs.rDUMMY;
                mostResponse.RangeDouble(ref mostResponseMin, ref mostResponseMax);

                double leastResponseMin = Defs.rDUMMY;
                double leastResponseMax = Defs.rDUMMY;
                leastResponse.RangeDouble(ref leastResponseMin, ref leastResponseMax);

                // The response extent spans both curves, e.g. least 2 to 40 and most 5 to 90 give
                // 2 to 90.
                range = new Area(depthMin, Math.Min(leastResponseMin, mostResponseMin),
                    depthMax, Math.Max(leastResponseMax, mostResponseMax));

                // mainBandPly is built from the least and most curves against depth, after any
                // log-axis filtering and coil-height shift.
                CreateBandPly(mainBandPly, depth, leastResponse, depth, mostResponse);

                // Calculate the deviation for least/most favorable based on user defined ratio
                double permissibleDev = this.txtPermissibleDev.dGetValue();
                if (Int32.Parse(cmbGraphType.strGetValue()) == 1 && permissibleDev > 0)
                {
                    chanMostResponseHandle = CreateChanDb(db, UceDepthResponseCurve.tempDbCurveMostExtChannel);
                    chanLeastResponseHandle = CreateChanDb(db, UceDepthResponseCurve.tempDbCurveLeastExtChannel);
                    leastExtResponse = CVV.Create(1, depth.iLength());
                    mostExtResponse = CVV.Create(1, depth.iLength());

                    // Each Ext value moves outward by the percentage: with 10 percent, a most
                    // value of 200 becomes 220 and a least value of 50 becomes 45.
                    for (int i = 0; i < depth.iLength(); i++)
                    {
                        double mostResponseValue = mostResponse.rGetReal(i);
                        double leastResponseValue = leastResponse.rGetReal(i);

                        mostResponseValue += mostResponseValue * (permissibleDev / 100);
                        mostExtResponse.SetReal(i, mostResponseValue);

                        leastResponseValue -= leastResponseValue * (permissibleDev / 100);
                        leastExtResponse.SetReal(i, leastResponseValue);

                        // On a log axis the base values are positive, so a least Ext value reaches
                        // zero or below only with a deviation of 100 percent or more; such points
                        // become dummy.
                        if (this.chbLogVerticalAxis.Checked && leastResponseValue <= 0)
                        {
                            leastExtResponse.SetReal(i, Defs.rDUMMY);
                        }
                    }

                    db.PutChanVV(Line, chanMostResponseHandle, mostExtResponse);
                    profileList.Add(UceDepthResponseCurve.tempDbCurveMostExtChannel);

                    // The least Ext channel is written and listed only when at least one value is
                    // not dummy, so otherwise FillDataView reports it as not created; the most Ext
                    // channel is always written.
                    if (leastExtResponse.iCountDummies(0, -1) != leastExtResponse.iLength())
                    {
                        db.PutChanVV(Line, chanLeastResponseHandle, leastExtResponse);
                        profileList.Add(UceDepthResponseCurve.tempDbCurveLeastExtChannel);
                    }

                    // Two extra bands: one between least Ext and least, and one between most and
                    // most Ext.
                    CreateBandPly(leastExtBandPly, depth, leastExtResponse, depth, leastResponse);
                    CreateBandPly(mostExtBandPly, depth, mostResponse, depth, mostExtResponse);
                }
            }
            finally
            {
                if (depth != null)
                    depth.Dispose();

                if (mostResponse != null)
                    mostResponse.Dispose();

                if (leastResponse != null)
                    leastResponse.Dispose();

                if (mostExtResponse != null)
                    mostExtResponse.Dispose();

                if (leastExtResponse != null)
                    leastExtResponse.Dispose();
            }
        }
        #endregion
    }
}
