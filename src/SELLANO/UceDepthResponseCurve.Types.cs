/****************************************************

	Title: UXO Classification Engine - Depth Response curve tool
	Module: UCE_DepthResponseCurve.cs
	Description: UI elements and calculation routine for depth response curves

	Notes: a leading (leftmost) underscore indicates class level scope variable; eg _Path 

*******************************************************/
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Data;
using System.Data.OleDb;

using Ixritra.GX.Controls;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
	public partial class UceDepthResponseCurve : BaseForm
	{
		#region Private Classes

        /// <summary>
        /// Messages for this module, kept in English only.
        /// </summary>
        private class Messages
        {
            public static string ExcelSupportUnavailable { get { return "Failed to invoke Excel Application."; } }
            /// <summary>
            /// The placeholders are filled by string.Format, with {0} as the file and {1} as the
            /// instrument.
            /// </summary>
            public static string ExcelFileNotFound { get { return "The Excel file \"{0}\" for instrument \"{1}\" was not found."; } }
            public static string InstrumentNotFoundInExcelFile { get { return "The instrument \"{0}\" was not found in Excel file \"{1}\"."; } }
            public static string ResponseChannelNotFound { get { return "The response channel \"{0}\" was not found in worksheet \"{1}\" in file \"{2}\"."; } }
            public static string CellValueInvalid { get { return "The value in cell \"{0}\" is invalid found in worksheet \"{1}\" in file \"{2}\"."; } }
            public static string NoInstrumentFound { get { return "No instrument file of type \"*_DepthResponse.xls\" found in the \"Oasis montaj\\etc\" directory."; } }
            public static string ProfileNotCreated { get { return "Not created; response values may be less than or equal to zero, which is not valid in logarithmic scale."; } }
        }

        /// <summary>
        /// The dummy value of the database and the settings.
        /// </summary>
        private static class Defs
        {
            /// <summary>
            /// A compile-time copy of Defines.rDUMMY, so it can be used where a constant is
            /// required.
            /// </summary>
            public const double rDUMMY = Defines.rDUMMY;
        }

        /// <summary>
        /// The names of this tool's settings, the INI names of its dialog.
        /// </summary>
        private static class UceIniDefs
        {
            public static class Main
            {
                /// <summary>
                /// These strings are the keys the dialog's settings are stored under. Renaming one
                /// makes a previously stored value read as the dummy.
                /// </summary>
                public const string INSTRUMENT = "INSTRUMENT";
                public const string GRAPHTYPE = "GRAPHTYPE";
                public const string MUNITIONTYPE = "MUNITIONTYPE";
                public const string GATE = "GATE";
                public const string M_DEPTHDATUM = "M_DEPTHDATUM";
                public const string M_LOWERCOILHEIGHT = "M_LOWERCOILHEIGHT";
                public const string LOGVERTICALAXIS = "LOGVERTICALAXIS";
                public const string EXPORTIMAGE = "EXPORTIMAGE";
                public const string TARGETGDB = "TARGETGDB";
                public const string T_DEPTHDATUM = "T_DEPTHDATUM";
                public const string T_LOWERCOILHEIGHT = "T_LOWERCOILHEIGHT";
                public const string T_RESPONSECHANNEL = "T_RESPONSECHANNEL";
                public const string PERMISSIBLEDEV = "PERMISSIBLEDEV";
                public const string GROUP = "GROUP";
                public const string IDCHANNEL = "IDCHANNEL";
                public const string MASKCHANNEL = "MASKCHANNEL";
                public const string DEPTHCHANNEL = "DEPTHCHANNEL";
                public const string SURVEYFILESRC = "SURVEYFILESRC";
                public const string NOISEMULTIPLIER = "NOISEMULTIPLIER";
                public const string DEPTHVALUE = "DEPTHVALUE";
                public const string MINDEPTHVALUE = "MINDEPTHVALUE";
                public const string MAXDEPTHVALUE = "MAXDEPTHVALUE";
            }
        }

        /// <summary>The real dummy: what a real setting that is not stored reads as.</summary>
        private static double rDM()
        {
            return Defines.rDUMMY;
        }

        /// <summary>The integer dummy: what an integer setting that is not stored reads as.</summary>
        private static int iDM()
        {
            return Defines.iDUMMY;
        }

		/// <summary>
		/// A rectangle given by its four bounds. The second constructor copies the values, so
		/// changing the copy leaves the source untouched.
		/// </summary>
		private class Area
		{
			public double xmin, ymin, xmax, ymax;

			public Area(double xmin, double ymin, double xmax, double ymax)
			{
				this.xmin = xmin;
				this.ymin = ymin;
				this.xmax = xmax;
				this.ymax = ymax;
			}
			public Area(Area area)
			{
				xmin = area.xmin;
				ymin = area.ymin;
				xmax = area.xmax;
				ymax = area.ymax;
			}
		}
		/// <summary>
		/// One munition's worksheet, read in full when the Munition is built, with depths and gate
		/// responses taken from its rows.
		/// </summary>
		private class Munition
		{
			private string _Name;
			public string Name
			{
				get { return _Name; }
			}

			private int noOfRecords;

			private System.Data.OleDb.OleDbConnection excelConn;
			private DataTable dtData;
			private SortedList<string, int> GateList;

            public Munition(string Name, System.Data.OleDb.OleDbConnection excelConn, SortedList<string, int> GateList)
			{
				_Name = Name;
				this.excelConn = excelConn;
				this.GateList = GateList;

				// The sheet is addressed by the munition name with each '.' turned back into '#',
				// the form the sheet names hold, and a trailing '$' selects the whole sheet; for
				// example "M.1" becomes "[M#1$]".
				string sSQL = string.Format("SELECT * FROM [{0}$]", Name.Replace('.', '#'));
				OleDbCommand cmdExcel = new System.Data.OleDb.OleDbCommand(sSQL, excelConn);
				OleDbDataAdapter odaAdapter = new System.Data.OleDb.OleDbDataAdapter();
				odaAdapter.SelectCommand = cmdExcel;
				dtData = new DataTable();
				// The whole sheet is read into dtData at once, and the connection is opened with
				// HDR=NO, so the first sheet row is row 0 of the table rather than column names.
				odaAdapter.Fill(dtData);
			}

			/// <summary>
			/// Reads depths from column 0, skipping the first two rows, so a sheet of 12 rows gives
			/// 10 depths. It also stores that count in noOfRecords, which GetFavorableOrientation
			/// uses as its row count, so GetDepth has to be called first.
			/// </summary>
			public void GetDepth(out CVV Depth)
			{
				Depth = CVV.Create(0, dtData.Rows.Count - 2);
				for (int i = 2; i < dtData.Rows.Count; i++)
					Depth.SetInt(i - 2, CSTR.iScanI(dtData.Rows[i][0].ToString()));

				noOfRecords = Depth.iLength();
			}
			/// <summary>
			/// Each gate owns two adjacent columns: the one GateList maps it to holds the "most"
			/// values and the next holds the "least" values. For example, a gate at column 3 reads
			/// columns 3 and 4. Rows are offset by 2, matching GetDepth, and a gate name absent
			/// from GateList makes the SortedList indexer throw KeyNotFoundException.
			/// </summary>
			public void GetFavorableOrientation(string ResponseChannelName, out CVV Most, out CVV Least)
			{
				int rows = noOfRecords;
				Most = CVV.Create(1, rows);
				Least = CVV.Create(1, rows);

				int col = GateList[ResponseChannelName];
				for (int i = 0; i < rows; i++)
				{
					Most.SetReal(i, CSTR.rScanR(dtData.Rows[i + 2][col].ToString()));
					Least.SetReal(i, CSTR.rScanR(dtData.Rows[i + 2][col + 1].ToString()));
				}
			}
		}
		/// <summary>
		/// Opens one workbook, lists its sheets as munitions and maps gate names to columns. The
		/// open connection is shared with every Munition built from it and is only closed by
		/// Dispose.
		/// </summary>
		private class Instrument
		{
			private System.Data.OleDb.OleDbConnection excelConn;
			private string firstCell;
			public ArrayList MunitionNameList;
			public SortedList<string, int> GateList;

			private string connString = string.Empty;

			public Instrument(string ExcelFileName)
			{
				// The extension test ignores case, so ".XLS" also takes the Jet 4.0 / Excel 8.0
				// provider, while every other extension goes through ACE 12.0.
				if (string.Compare(Path.GetExtension(ExcelFileName), ".xls", true) == 0)
					connString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};" +
						"Extended Properties=\"Excel 8.0;HDR=NO\";", ExcelFileName);			// old file extension
				else
					connString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=NO\"", ExcelFileName);

				excelConn = new OleDbConnection(connString);
				excelConn.Open();
				DataTable Sheets = excelConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

				// MunitionNameList contains unique munition names, so that the same munition
				// is not selectable in the list box more than once.
				MunitionNameList = new ArrayList();
				string Tabname;
				int index;
				foreach (DataRow dr in Sheets.Rows)
				{
					// Sheet names might be like this: 'DUMMY'$
					Tabname = dr["TABLE_NAME"].ToString();
					// A schema name such as 'M#1$' is cut at '$', stripped of quotes and given its
					// dots back, giving "M.1". Names that end up equal are added only once.
					index = Tabname.IndexOf('$');
					if (index != -1)
						Tabname = Tabname.Substring(0, index);
					Tabname = Tabname.Trim('\'').Replace('#', '.');  // sheet names hold '#' in place of '.'
					if (MunitionNameList.IndexOf(Tabname) == -1)
						MunitionNameList.Add(Tabname);
				}
				// After sorting, the first name alphabetically supplies the header row for the
				// whole instrument. A workbook with no sheets makes the index 0 below throw
				// ArgumentOutOfRangeException.
				MunitionNameList.Sort();

				// Read the first row of the first sheet: the unit cell, then the gate names in every second column.
				string Name = MunitionNameList[0].ToString().Replace('.', '#');
				string sSQL = string.Format("SELECT * FROM [{0}$]", Name);
				OleDbCommand cmdExcel = new OleDbCommand(sSQL, excelConn);
				OleDbDataAdapter odaAdapter = new OleDbDataAdapter();
				odaAdapter.SelectCommand = cmdExcel;
				DataTable dt = new DataTable();
				odaAdapter.Fill(dt);
				// The first query only counts the sheet's columns. The second re-reads just row 1
				// across that width, for example "a1:g1" for 7 columns.
				int noOfColumns = dt.Columns.Count;
				sSQL = string.Format("SELECT * FROM [{0}$a1:{1}1]", Name, GetColumnName(noOfColumns));
				odaAdapter.SelectCommand.CommandText = sSQL;
				DataTable dtRow = new DataTable();
				odaAdapter.Fill(dtRow);
				firstCell = dtRow.Rows[0][0].ToString();
				GateList = new SortedList<string, int>();
				// Gate names sit in the odd columns 1, 3, 5 and so on, each heading its pair of
				// most/least columns. A repeated gate name makes SortedList.Add throw
				// ArgumentException.
				for (int i = 1; i < dtRow.Columns.Count; i += 2)
					GateList.Add(dtRow.Rows[0][i].ToString(), i);
			}

			/// <summary>
			/// Each call builds a new Munition, which queries its sheet again over the shared
			/// connection.
			/// </summary>
			public Munition Munition(string MunitionName)
			{
				Munition md = new Munition(MunitionName, excelConn, GateList);
				return md;
			}

			/// <summary>
			/// The unit text is taken from the first cell of the header row. GetUnitFactor receives
			/// the unit by ref, so it may rewrite it while filling factor. If no valid length unit
			/// results, the tool aborts instead of returning.
			/// </summary>
			public void GetUnit(out string unit, out double factor)
			{
				unit = string.Empty;
				factor = -1e32;

				// First try to get from the first line.
				string s = string.Empty;
				if (!string.IsNullOrEmpty(firstCell))
					s = firstCell;

				if (!string.IsNullOrEmpty(s))
					unit = uceutils.GetUnitFromText(s);

				// Return a valid unit.
				if (!uceutils.GetUnitFactor(ref unit, out factor))
					CSYS.Abort(string.Format("The distance unit, \"{0}\", specified in the instrument file doesn't seem to be a valid length unit.", unit));
			}

			/// <summary>
			/// Turns a 1-based column count into a lowercase Excel column name. Here n selects the
			/// first letter, m the second, and m + 96 maps 1..26 to 'a'..'z'. For example, 28 gives
			/// n = 1 and m = 2, so "ab". A count of 0 or less gives an empty string.
			/// </summary>
			private string GetColumnName(int noOfColumns)
			{
				string columnname = string.Empty;
				if (noOfColumns > 0)
				{
					int n = (noOfColumns - 1) / 26;
					int m = (noOfColumns - 1) % 26 + 1;
					if (n == 0)
						columnname = string.Format("{0}", Convert.ToChar(m + 96));
					else
						columnname = string.Format("{0}{1}", Convert.ToChar(n + 96), Convert.ToChar(m + 96));
				}
				return columnname;
			}
			/// <summary>
			/// Exceptions from closing or disposing the connection are swallowed, so Dispose never
			/// throws.
			/// </summary>
			public void Dispose()
			{
				try
				{
					if (excelConn != null)
					{
						excelConn.Close();
						excelConn.Dispose();
					}
				}
				catch (Exception)
				{
				}
			}
		}
		/// <summary>
		/// Holds the noise settings (source kind, survey file, response channel, mean and standard
		/// deviation) that SetControls pushes into the parent form's controls.
		/// </summary>
		private class NoiseInfo
		{
			private UceDepthResponseCurve parent;

			private bool isDatabase = true;
			private string surveyFile = string.Empty;
			private string responseChannel = string.Empty;

			private double mean = -1e32;
			private double stDev = -1e32;

			public NoiseInfo(UceDepthResponseCurve _parent)
			{
				parent = _parent;
			}

			public bool IsDatabase
			{
				get { return isDatabase; }
				set { isDatabase = value; }
			}
			public string SurveyFile
			{
				get { return surveyFile; }
				set { surveyFile = value; }
			}
			public string ResponseChannel
			{
				get { return responseChannel; }
				set { responseChannel = value; }
			}
			public double Mean
			{
				get { return mean; }
				set { mean = value; }
			}
			public double StDev
			{
				get { return stDev; }
				set { stDev = value; }
			}

			// Set the controls with the persistent values.
			public void SetControls()
			{
				// The two survey source buttons are set as alternatives: a database when
				// IsDatabase is true, otherwise a grid.
				if (isDatabase)
					parent.btnSurveyGDB.Checked = true;
				else
					parent.btnSurveyGRD.Checked = true;
				parent.fedSurvey.SetFilePath(surveyFile);
				parent.cmbGateS.SetName(responseChannel);
				parent.txtMean.SetValue(mean);
				parent.txtStDev.SetValue(stDev);
			}
		}
		/// <summary>
		/// Holds the minimum and maximum sensor values that SetControls copies into the parent
		/// form's two text boxes.
		/// </summary>
		private class SensorRangeInfo
		{
			private UceDepthResponseCurve parent;

			private double minSensorValue = -1e32;
			private double maxSensorValue = -1e32;

			public SensorRangeInfo(UceDepthResponseCurve _parent)
			{
				parent = _parent;
			}

			public double MinSensorValue
			{
				get { return minSensorValue; }
				set { minSensorValue = value; }
			}
			public double MaxSensorValue
			{
				get { return maxSensorValue; }
				set { maxSensorValue = value; }
			}

			#region Set/Get/Validate Control Values

			public void SetControls()
			{
				parent.txtMinSensorValue.SetValue(minSensorValue);
				parent.txtMaxSensorValue.SetValue(maxSensorValue);
			}
			#endregion
		}
		#endregion // private classes

		#region members
		/// <summary>
		/// The values are explicit and skip 2, so an integer cast maps only 0, 1, 3, 4 and 5 to
		/// named members.
		/// </summary>
		private enum GraphTypeEnum
		{
			CurvesOnly = 0,
			CurvesAndTargets = 1,
			CurvesAndSingleTarget = 3,
			CurvesAndDepthRange = 4,
			CurvesAndSensorRange = 5,
		}

		/// <summary>
		/// Chooses whether a range is given in depth or in sensor values, matching the
		/// CurvesAndDepthRange and CurvesAndSensorRange graph types.
		/// </summary>
		private enum RangeTypeEnum
		{
			Depth = 0,
			Sensor = 1,
		}
		#endregion
	}
}
