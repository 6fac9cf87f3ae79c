/*
 * Builds the profile data behind a depth-versus-response plot. Target points, noise levels and
 * boundary lines are written as paired depth and response channels into one line of a database,
 * and each channel name written is added to profileList. Depths from the target source are shifted
 * onto the panel's chosen datum before GenerateStats counts how many points fall inside the main
 * band polygon and the extended band polygons. GetDataRange and InterpolateVV look up a depth or
 * sensor range from a munition's favorable-orientation curves, and CreateBandPly joins two curve
 * sides into one polygon. ExportMap saves a map as a PNG, and AddToReport writes the panel
 * settings and the per-map profile lists into a QC report.
 */
using System;
using System.Windows.Forms;
using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls;

namespace Ixritra.GX.CS.SELLANO {
	public partial class UceDepthResponseCurve : BaseForm {

		/// <summary>
		/// Fills depthVV and responseVV according to the graph type (1 for the target database, 3
		/// for a single user point), moves the depths onto the panel datum, updates the band counts
		/// and returns the data extent in range, with depth on X and response on Y. Both vectors
		/// are disposed in finally, so callers get only the channels written to db.
		/// </summary>
		private void AddTargetPoints(CDB db, int Line, string GateName, out Area range) {
			CVV depthVV = null;
			CVV responseVV = null;
			try {
				if (int.Parse(cmbGraphType.strGetValue())==1) {
					GetTargetPoints(GateName, out depthVV, out responseVV);
				}
				else if (int.Parse(cmbGraphType.strGetValue())==3) {
					GetSingleTargetPoint(GateName, out depthVV, out responseVV);
				}
				// A log axis cannot show zero or negative responses, so those points are set to
				// -1e+32 and RemoveDummy2 is then run on both vectors together so depth and
				// response stay paired by index.
				if (chbLogVerticalAxis.Checked) {
					for (int i = 0; i<depthVV.iLength(); i++) {
						if (responseVV.rGetReal(i)<=0d) {
							responseVV.SetReal(i, -1e+32);
						}
					}
					CVVU.RemoveDummy2(depthVV, responseVV);
				}
				// Shifts depths from the target datum to the panel datum with scale 1. Example:
				// targets below coil with a coil height of 0.4 and the panel below coil with 0.25
				// give an offset of -0.4+0.25 = -0.15, so a depth of 1.0 becomes 0.85; targets
				// below coil with the panel below ground subtract only 0.4, and targets below
				// ground with the panel below coil add 0.25.
				if (btnBelowCoilT.Checked) {
					if (btnBelowCoil.Checked) {
						CVVU.Translate(depthVV, -txtLowerCoilHeightT.dGetValue()+txtLowerCoilHeight.dGetValue(), 1d);
					}
					else {
						CVVU.Translate(depthVV, -txtLowerCoilHeightT.dGetValue(), 1d);
					}
				}
				else if (btnBelowCoil.Checked) {
					CVVU.Translate(depthVV, txtLowerCoilHeight.dGetValue(), 1d);
				}
				// The counts are taken after the datum shift, so the points are compared with the
				// band polygons in the same depth frame as the plot.
				GenerateStats(depthVV, responseVV);
				// Both bounds start at -1e+32 and are filled in by RangeDouble from the vector's
				// contents.
				double minDepth = -1e+32;
				double maxDepth = -1e+32;
				depthVV.RangeDouble(ref minDepth, ref maxDepth);
				double minResponse = -1e+32;
				double maxResponse = -1e+32;
				responseVV.RangeDouble(ref minResponse, ref maxResponse);
				range = new Area(minDepth, minResponse, maxDepth, maxResponse);
				int targetPointCount = depthVV.iLength();
				// Channels are created and written only when at least one point remains, so an
				// empty set adds nothing to profileList.
				if (targetPointCount>0) {
					int channel = CreateChanDb(db, tempDbTargetDepthChannel);
					int channel2 = CreateChanDb(db, tempDbTargetDataChannel);
					db.PutChanVV(Line, channel, depthVV);
					db.PutChanVV(Line, channel2, responseVV);
					profileList.Add(tempDbTargetDepthChannel);
					profileList.Add(tempDbTargetDataChannel);
				}
			}
			finally {
				depthVV?.Dispose();
				responseVV?.Dispose();
			}
		}

		/// <summary>
		/// Draws one horizontal line per entry in noiseMultipliers at Mean + multiplier × StDev for
		/// the gate, spanning minDepth to maxDepth. All lines share one two-point depth channel,
		/// written once, while each gets its own response channel named by formatting
		/// tempDbNoiseDataChannel with its index. Example: mean 2, StDev 0.5 and multiplier 3 give
		/// a line at 3.5.
		/// </summary>
		private void AddNoiseLine(CDB db, int Line, string GateName, double minDepth, double maxDepth) {
			CVV noiseDepthVV = null;
			CVV noiseResponseVV = null;
			try {
				noiseDepthVV = CVV.Create(1, 2);
				noiseResponseVV = CVV.Create(1, 2);
				noiseDepthVV.SetReal(0, minDepth);
				noiseDepthVV.SetReal(1, maxDepth);

				int channel = CreateChanDb(db, tempDbNoiseDepthChannel);
				db.PutChanVV(Line, channel, noiseDepthVV);
				profileList.Add(tempDbNoiseDepthChannel);

				// noiseResponseVV is reused for every multiplier; both of its values are
				// overwritten on each pass before the vector is written.
				for (int i = 0; i<noiseMultipliers.Length; i++) {
					double noiseValue = noiseInfoList[GateName].Mean+noiseMultipliers[i]*noiseInfoList[GateName].StDev;
					// On a log axis a non-positive level becomes -1e+32 at both ends, so the dummy
					// check below skips that trace, although its channel has already been created.
					if (chbLogVerticalAxis.Checked&&noiseValue<=0d) {
						noiseValue = -1e+32;
					}
					noiseResponseVV.SetReal(0, noiseValue);
					noiseResponseVV.SetReal(1, noiseValue);
					int channel2 = CreateChanDb(db, string.Format(tempDbNoiseDataChannel, i));
					//add the noise traces only if it contains a non-dummy value
					if (noiseResponseVV.iCountDummies()!=noiseResponseVV.iLength()) {
						db.PutChanVV(Line, channel2, noiseResponseVV);
						profileList.Add(string.Format(tempDbNoiseDataChannel, i));
					}
				}
			}
			finally {
				noiseDepthVV?.Dispose();
				noiseResponseVV?.Dispose();
			}
		}

		/// <summary>
		/// Draws four segments from the gate's MinSensorValue and MaxSensorValue and the
		/// depthValue1 and depthValue2 fields, using range slots 0 to 3. AddSensorRangeLines uses
		/// the same four channel names on the same line.
		/// </summary>
		private void AddDepthRangeLines(CDB db, int Line, Munition munitionData, string GateName, double _minDepth, double _minSensorValue) {
			//top horizontal line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 0), string.Format(tempDbRangeDataChannel, 0), _minDepth,
				sensorRangeInfoList[GateName].MinSensorValue, depthValue2, sensorRangeInfoList[GateName].MinSensorValue);
			//bottom horizontal line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 1), string.Format(tempDbRangeDataChannel, 1), _minDepth,
				sensorRangeInfoList[GateName].MaxSensorValue, depthValue1, sensorRangeInfoList[GateName].MaxSensorValue);
			//0 vertical line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 2), string.Format(tempDbRangeDataChannel, 2), depthValue1, _minSensorValue,
				depthValue1, sensorRangeInfoList[GateName].MaxSensorValue);
			//1 vertical line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 3), string.Format(tempDbRangeDataChannel, 3), depthValue2, _minSensorValue,
				depthValue2, sensorRangeInfoList[GateName].MinSensorValue);
		}

		/// <summary>
		/// Draws the boundary box for the horizontal-boundary case: vertical segments at the
		/// panel's min and max depths up to sensorValue2 and sensorValue1, and horizontal segments
		/// from _minDepth out to those depths.
		/// </summary>
		private void AddSensorRangeLines(CDB db, int Line, Munition munitionData, string GateName, double _minDepth, double _minSensorValue) {
			//get min and max min/max depths from panel
			double minDepth = txtMinDepthValue.dGetValue();
			double maxDepth = txtMaxDepthValue.dGetValue();
			//left side 0 line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 0), string.Format(tempDbRangeDataChannel, 0), minDepth, _minSensorValue,
				minDepth, sensorValue2);
			//right side 1 line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 1), string.Format(tempDbRangeDataChannel, 1), maxDepth, _minSensorValue,
				maxDepth, sensorValue1);
			//top horizontal line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 2), string.Format(tempDbRangeDataChannel, 2), _minDepth, sensorValue1,
				maxDepth, sensorValue1);
			//bottom horizontal line
			AddLine(db, Line, string.Format(tempDbRangeDepthChannel, 3), string.Format(tempDbRangeDataChannel, 3), _minDepth, sensorValue2,
				minDepth, sensorValue2);
		}

		/// <summary>
		/// Writes a single segment from (x1, y1) to (x2, y2) as two two-point channels. The segment
		/// is stored only when each axis has at least one non-dummy value, but both channels are
		/// created and then unlocked in every case, since CreateChanDb returns them locked.
		/// </summary>
		private void AddLine(CDB db, int Line, string depthChannel, string responseChannel, double x1, double y1, double x2, double y2) {
			CVV horizontalVV = null;
			CVV verticalVV = null;
			try {
				horizontalVV = CVV.Create(1, 2);
				verticalVV = CVV.Create(1, 2);
				horizontalVV.SetReal(0, x1);
				horizontalVV.SetReal(1, x2);
				verticalVV.SetReal(0, y1);
				verticalVV.SetReal(1, y2);
				int channel = CreateChanDb(db, depthChannel);
				int channel2 = CreateChanDb(db, responseChannel);
				//add the line only if it contains a non-dummy value
				if (horizontalVV.iCountDummies()!=horizontalVV.iLength()&&verticalVV.iCountDummies()!=verticalVV.iLength()) {
					db.PutChanVV(Line, channel, horizontalVV);
					db.PutChanVV(Line, channel2, verticalVV);
					profileList.Add(depthChannel);
					profileList.Add(responseChannel);
				}
				db.UnLockSymb(channel);
				db.UnLockSymb(channel2);
			}
			finally {
				horizontalVV?.Dispose();
				verticalVV?.Dispose();
			}
		}

		/// <summary>
		/// For RangeTypeEnum.Depth, looks up where the min curve meets the gate's MaxSensorValue
		/// (giving minValue) and where the max curve meets MinSensorValue (giving maxValue).
		/// Otherwise it reads the panel's min and max depths and looks up the response on the min
		/// and max curves at those depths. Either result is -1e+32 when the lookup falls outside
		/// the curve.
		/// </summary>
		private void GetDataRange(Munition munitionData, string GateName, RangeTypeEnum rangeType, out double minValue, out double maxValue) {
			CVV datVV = null;
			CVV maxVV = null;
			CVV minVV = null;
			try {
				munitionData.GetDepth(out datVV);
				munitionData.GetFavorableOrientation(GateName, out maxVV, out minVV);
				if (rangeType==RangeTypeEnum.Depth) {
					InterpolateVV(minVV, sensorRangeInfoList[GateName].MaxSensorValue, true, datVV, out minValue);
					InterpolateVV(maxVV, sensorRangeInfoList[GateName].MinSensorValue, true, datVV, out maxValue);
					// The lookup gives depth below coil, so for a below-ground datum the coil
					// height is subtracted; example: 1.2 below coil with a height of 0.3 becomes
					// 0.9.
					if (btnBelowGround.Checked) {
						minValue = minValue-txtLowerCoilHeight.dGetValue();
						maxValue = maxValue-txtLowerCoilHeight.dGetValue();
					}
				}
				else {
					double minDepth = txtMinDepthValue.dGetValue();
					double maxDepth = txtMaxDepthValue.dGetValue();
					// The panel depths are below ground here and are turned into depth below coil
					// before the lookup, which is the reverse of the Depth branch.
					if (btnBelowGround.Checked) {
						minDepth += txtLowerCoilHeight.dGetValue();
						maxDepth += txtLowerCoilHeight.dGetValue();
					}
					InterpolateVV(datVV, maxDepth, false, minVV, out minValue);
					InterpolateVV(datVV, minDepth, false, maxVV, out maxValue);
				}
			}
			finally {
				datVV?.Dispose();
				maxVV?.Dispose();
				minVV?.Dispose();
			}
		}

		/// <summary>
		/// Finds the two entries of vv1 that bracket value1 with CVVU.BinarySearch and returns the
		/// plain average of vv2 at those two indices, not a weighted interpolation; value2 stays
		/// -1e+32 if either index falls outside vv2.
		/// </summary>
		private void InterpolateVV(CVV vv1, double value1, bool reverse, CVV vv2, out double value2) {
			int index1 = -1;
			int index2 = -1;
			// With reverse, vv1 is sorted in place, which changes the caller's vector, and the
			// found indices are then mirrored as n-1-i so they count from the other end; example:
			// n = 5 and indices 1 and 2 become 3 and 2.
			if (reverse) {
				vv1.Sort(0);
			}
			CVVU.BinarySearch(vv1, value1, ref index1, ref index2);
			if (reverse) {
				index1 = vv1.iLength()-index1-1;
				index2 = vv1.iLength()-index2-1;
			}
			value2 = -1e+32;
			if (index1>=0&&index1<vv2.iLength()&&index2>=0&&index2<vv2.iLength()) {
				value2 = (vv2.rGetReal(index1)+vv2.rGetReal(index2))/2d;
			}
		}

		/// <summary>
		/// Builds one closed band polygon by walking side 2 backwards and then side 1 forwards, so
		/// the first point of side 2 is followed by the first point of side 1. bandPly is cleared
		/// first and left empty when either side's Y values are all dummies, which GenerateStats
		/// detects through iNumPoly.
		/// </summary>
		private void CreateBandPly(CPLY bandPly, CVV side1XVV, CVV side1YVV, CVV side2XVV, CVV side2YVV) {
			CVV plyXVV = null;
			CVV plyYVV = null;
			try {
				bandPly.Clear();
				if (side1YVV.iCountDummies()!=side1YVV.iLength()&&side2YVV.iCountDummies()!=side2YVV.iLength()) {
					plyXVV = CVV.Create(1, 0);
					plyYVV = CVV.Create(1, 0);
					plyXVV.Copy(side2XVV);
					plyYVV.Copy(side2YVV);
					plyXVV.Reverse();
					plyYVV.Reverse();
					plyXVV.Append(side1XVV);
					plyYVV.Append(side1YVV);
					// Dummies are removed from X and Y together so each vertex keeps its pair.
					CVVU.RemoveDummy2(plyXVV, plyYVV);
					bandPly.AddPolygon(plyXVV, plyYVV);
				}
			}
			finally {
				plyXVV?.Dispose();
				plyYVV?.Dispose();
			}
		}

		/// <summary>
		/// Counts target points against the band polygons and stores the results in the noOfTargets
		/// fields; a point is counted as inside a band when PolygonMask turns its mask entry into a
		/// dummy, tallied with iCountDummies.
		/// </summary>
		private void GenerateStats(CVV depthVV, CVV responseVV) {
			CVV MaskVV = null;
			CST cst = null;
			try {
				//mask the targets vs main band area
				MaskVV = CVV.Create(0, depthVV.iLength());
				MaskVV.FillInt(1);
				CVVU.PolygonMask(depthVV, responseVV, MaskVV, mainBandPly, 0);
				noOfTargetsInsideMainBand = MaskVV.iCountDummies();

				//mask the targets vs extended band 1 area
				noOfTargetsInsideExtBands = 0;
				// An extended band is counted only when its polygon set holds exactly one polygon.
				// The mask is refilled with 1 before each polygon so earlier masking does not
				// carry over.
				if (leastExtBandPly.iNumPoly()==1) {
					MaskVV.FillInt(1);
					CVVU.PolygonMask(depthVV, responseVV, MaskVV, leastExtBandPly, 0);
					noOfTargetsInsideExtBands += MaskVV.iCountDummies();
				}

				//mask the targets vs extended band 2 area
				if (mostExtBandPly.iNumPoly()==1) {
					MaskVV.FillInt(1);
					CVVU.PolygonMask(depthVV, responseVV, MaskVV, mostExtBandPly, 0);
					noOfTargetsInsideExtBands += MaskVV.iCountDummies();
				}

				//total number of target outside extended bands
				noOfTargetsOutsideBands = depthVV.iLength()-noOfTargetsInsideMainBand-noOfTargetsInsideExtBands;

				//generate statistics for depth
				cst = CST.Create();
				cst.DataVV(depthVV);
				cst.rGetInfo(6);
				cst.Reset();

				//generate statistics for response
				cst.DataVV(responseVV);
				cst.rGetInfo(6);
			}
			finally {
				MaskVV?.Dispose();
				cst?.Dispose();
			}
		}

		/// <summary>
		/// Creates the channel symbol, locks it and returns it still locked. Channels whose name
		/// ends in "Response" get two decimals.
		/// </summary>
		private int CreateChanDb(CDB db, string channelName) {
			int symb = db.CreateSymb(channelName, 2, 0, 5);
			db.LockSymb(symb, 1, -1);
			if (channelName.EndsWith("Response")) {
				db.SetChanDecimal(symb, 2);
			}
			return symb;
		}

		/// <summary>
		/// Writes the map's raster to a PNG whose name is mapName with its extension changed to png
		/// by CSTR.IFileExt. The finally unlocks only when Lock returned a map, so a failed load or
		/// lock does not reach UnLock.
		/// </summary>
		private void ExportMap(string mapName) {
			CEMAP emap = null;
			CMAP map = null;
			try {
				emap = CEMAP.Load(mapName);
				map = emap.Lock();
				string fileName = string.Empty;
				CSTR.IFileExt(mapName, "png", ref fileName, 1);
				map.ExportAllRaster(fileName, "Base", 0, 0, 150d, 24, 0, "PNG", string.Empty);
			}
			finally {
				if (map!=null) {
					emap.UnLock();
				}
			}
		}

		/// <summary>
		/// Runs only when the UCESETUP QCREPORT setting is non-zero. It writes the panel inputs and
		/// the noise inputs for each gate, then the one section matching the graph type (1 target
		/// database, 3 single point, 4 vertical boundary, 5 horizontal boundary), and finally each
		/// map in logList with its profile names. The report is closed in finally even if a write
		/// throws.
		/// </summary>
		private void AddToReport() {
			if (CSYS.iGetInt("UCESETUP", "QCREPORT")!=0) {
				CWA wa = null;
				try {
					string val = string.Empty;
					uceutils.QCReportOpen(ReportTypeEnum.Process, ref wa);
					uceutils.QCReportHeader(wa, startTime, elapsedTime, "Parameter Determination");
					uceutils.QCReportGXInfo(wa, "Target Analysis/Depth/Response Curve", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceDepthResponseCurve;Run)", 1);

					//input parameters
					uceutils.QCReportContent(wa, tabCurveInput.Text, 2);
					uceutils.QCReportContent(wa, lblInstrument.Text, cmbInstrument.strGetName(), 3);
					uceutils.QCReportContent(wa, lblGraphType.Text, cmbGraphType.strGetName(), 3);
					// val is shared by every ini read in this method, so each GtString call
					// overwrites the previous value before it is reported.
					CSYS.GtString(ini.GroupName, "MUNITIONTYPE", ref val);
					uceutils.QCReportContent(wa, lblMunitionType.Text, val, 3);
					CSYS.GtString(ini.GroupName, "GATE", ref val);
					uceutils.QCReportContent(wa, lblGate.Text, val, 3);
					uceutils.QCReportContent(wa, lblDepthDatum.Text, btnBelowCoil.Checked ? btnBelowCoil.Text : btnBelowGround.Text, 3);
					uceutils.QCReportContent(wa, lblLowerCoilHeight.Text, txtLowerCoilHeight.dGetValue().ToString(), 4);
					uceutils.QCReportContent(wa, chbLogVerticalAxis.SnapControl.Text, chbLogVerticalAxis.Checked ? "True" : "False", 3);
					uceutils.QCReportContent(wa, chbExportImage.SnapControl.Text, chbExportImage.Checked ? "True" : "False", 3);
					wa.NewLine();

					//Noise Input 
					uceutils.QCReportContent(wa, tabNoiseInput.Text, 2);
					for (int i = 0; i<noiseInfoList.Count; i++) {
						uceutils.QCReportContent(wa, "Gate", noiseInfoList.Keys[i], 3);
						if (noiseInfoList.Values[i].IsDatabase) {
							uceutils.QCReportContent(wa, "Survey gdb", noiseInfoList.Values[i].SurveyFile, 4);
						}
						else {
							uceutils.QCReportContent(wa, "Survey grd", noiseInfoList.Values[i].SurveyFile, 4);
						}
						uceutils.QCReportContent(wa, lblGateS.Text, noiseInfoList.Values[i].ResponseChannel, 4);
						uceutils.QCReportContent(wa, lblMean.Text, noiseInfoList.Values[i].Mean.ToString(), 4);
						uceutils.QCReportContent(wa, lblStDev.Text, noiseInfoList.Values[i].StDev.ToString(), 4);
					}
					uceutils.QCReportContent(wa, lblMultiplier.Text, txtMultiplier.strGetValue(), 3);
					wa.NewLine();

					// Target Database
					if (int.Parse(cmbGraphType.strGetValue())==1) {
						uceutils.QCReportContent(wa, tabTargetDatabase.Text, 2);
						uceutils.QCReportContent(wa, lblTargetDatabase.Text, fedTargetDatabase.strFilePath(), 3);
						uceutils.QCReportContent(wa, lblGroup.Text, cmbGroup.strGetName(), 3);
						uceutils.QCReportContent(wa, lblIDChannel.Text, cmbIDChannel.strGetName(), 3);
						uceutils.QCReportContent(wa, lblMaskChannel.Text, cmbMaskChannel.strGetName(), 3);
						uceutils.QCReportContent(wa, lblDepthChannel.Text, cmbDepthChannel.strGetName(), 3);
						uceutils.QCReportContent(wa, lblDepthDatumT.Text, btnBelowCoilT.Checked ? btnBelowCoilT.Text : btnBelowGroundT.Text, 3);
						uceutils.QCReportContent(wa, lblLowerCoilHeightT.Text, txtLowerCoilHeightT.dGetValue().ToString(), 4);
						CSYS.GtString(ini.GroupName, "T_RESPONSECHANNEL", ref val);
						uceutils.QCReportContent(wa, lblGateT.Text, val, 3);
						// A permissible deviation of -1e+32 is reported as an empty string rather
						// than as the raw number.
						uceutils.QCReportContent(wa, lblPermissibleDev.Text, txtPermissibleDev.dGetValue()==-1e+32 ? "" : txtPermissibleDev.dGetValue().ToString(), 3);
						wa.NewLine();
					}

					//User Entry for Single Target Point
					if (int.Parse(cmbGraphType.strGetValue())==3) {
						uceutils.QCReportContent(wa, tabUserEntry1.Text, 2);
						uceutils.QCReportContent(wa, lblDepthValue.Text, txtDepthValue.dGetValue().ToString(), 3);
						CSYS.GtString(ini.GroupName, userEntry1ResponseChannelGXParameter, ref val);
						uceutils.QCReportContent(wa, lblGateST.Text, val, 3);
						wa.NewLine();
					}

					//User Entry for Vertical Boundary
					if (int.Parse(cmbGraphType.strGetValue())==4) {
						uceutils.QCReportContent(wa, tabUserEntry2.Text, 2);
						for (int i = 0; i<sensorRangeInfoList.Count; i++) {
							uceutils.QCReportContent(wa, "Gate", sensorRangeInfoList.Keys[i], 3);
							uceutils.QCReportContent(wa, lblMinSensorValue.Text, sensorRangeInfoList.Values[i].MinSensorValue.ToString(), 4);
							uceutils.QCReportContent(wa, lblMaxSensorValue.Text, sensorRangeInfoList.Values[i].MaxSensorValue.ToString(), 4);
						}
						wa.NewLine();
					}

					//User Entry for Horizontal Boundary
					if (int.Parse(cmbGraphType.strGetValue())==5) {
						uceutils.QCReportContent(wa, tabUserEntry3.Text, 2);
						uceutils.QCReportContent(wa, lblMinDepthValue.Text, txtMinDepthValue.dGetValue().ToString(), 4);
						uceutils.QCReportContent(wa, lblMaxDepthValue.Text, txtMaxDepthValue.dGetValue().ToString(), 4);
						wa.NewLine();
					}
					wa.NewLine();

					//Output summary
					uceutils.QCReportContent(wa, "Summary", 2);
					for (int i = 0; i<logList.Count; i++) {
						uceutils.QCReportContent(wa, string.Format("Profiles for map \"{0}\"", logList.Keys[i]), 3);
						for (int j = 0; j<logList.Values[i].Count; j++) {
							uceutils.QCReportContent(wa, logList.Values[i][j], 4);
						}
					}
				}
				finally {
					uceutils.QCReportClose(wa);
				}
			}
		}
	}
}
