/*
 * Collects result values that a calling GX left as group/parameter strings in CSYS, stores them on
 * a UceDao as column values per row index, and inserts them into a table of an Access database
 * whose path comes from uceutils. Run first reads the caller's name from UCEACCESSDB/GX. SetPatams
 * then picks the table, the key column and the checks for that caller, and fills the dao through
 * one of the SetParams methods. Before the insert, IsTableEmpty or RecordExists may ask the user
 * whether matching rows should be deleted. RecordExists reads its key from row 0 of what the fill
 * method added.
 */
using System;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Created either with no arguments or with an integer that is wrapped as a native handle for
    /// CGXNETCore; Dispose releases that wrapper.
    /// </summary>
    internal class UceAccessDb : IDisposable
    {
        /// <summary>
        /// Set only by the integer constructor and still null after the parameterless one; Dispose
        /// handles both cases.
        /// </summary>
        private CGXNETCore gxNet;
        /// <summary>
        /// Filled by Run from uceutils.GetAccessDatabase and passed to UceDao.Init; only Run reads
        /// it.
        /// </summary>
        private string accessDBPath = string.Empty;

        /// <summary>
        /// Leaves gxNet null; Run never touches gxNet, so the export works without a handle.
        /// </summary>
        public UceAccessDb()
        {
        }

        /// <summary>
        /// The integer is converted to IntPtr and handed to CGXNETCore as its native handle.
        /// </summary>
        public UceAccessDb(int i)
        {
            gxNet = new CGXNETCore((IntPtr)i);
        }

        public void Dispose()
        {
            // Locking on the instance makes concurrent Dispose calls run one at a time, and
            // nulling the field afterwards turns a second call into a no-op.
            lock (this)
            {
                if (null != gxNet)
                {
                    gxNet.Dispose();
                }
                gxNet = null;
            }
        }

        /// <summary>
        /// Runs the whole export in order: resolve the caller and the database, fill the dao, run
        /// the checks chosen for the caller, then insert. An ApplicationException with a message is
        /// shown as a warning, one with an empty message is swallowed silently, and any other
        /// exception is shown as an error.
        /// </summary>
        [CGXAttribute("")]
        public void Run()
        {
            try
            {
                string gxName = GetGxName();
                accessDBPath = uceutils.GetAccessDatabase();
                // An empty path calls Abort only for UCEEXPORTDATASETPARAMS; for every other
                // caller it calls Cancel instead.
                if (string.IsNullOrEmpty(accessDBPath))
                {
                    if (IsDbRequired(gxName))
                    {
                        CSYS.Abort("Access DB hasn't been defined or doesn't exist. Please run \"Setup Parameters\" and specify \"DID Access database\".");
                    }
                    else
                    {
                        CSYS.Cancel();
                    }
                }

                // The dao gathers column values per row index until Insert writes them; Init binds
                // it to the database path found above.
                UceDao dao = new UceDao();
                dao.Init(accessDBPath);
                // Defaults are: look for an existing record by key, ask before overwriting, and
                // skip the whole-table check. SetPatams changes these per caller.
                bool checkIfTableIsEmpty = false;
                bool checkIfRecordExists = true;
                bool stopIfDuplicate = false;
                string tableName = string.Empty;
                string columnName = string.Empty;
                SetPatams(dao, gxName, ref tableName, ref columnName, ref checkIfTableIsEmpty, ref checkIfRecordExists, ref stopIfDuplicate);

                // Only UCESETUP turns this on. A table that already has rows is kept unless the
                // user agrees to clear it, and then Cancel is called.
                if (checkIfTableIsEmpty)
                {
                    if (!IsTableEmpty(dao, gxName, tableName))
                    {
                        CSYS.Cancel();
                    }
                }
                // If a row with the same key exists and the user declines to overwrite it, Cancel
                // is called before Insert.
                if (checkIfRecordExists)
                {
                    if (RecordExists(dao, gxName, tableName, columnName, stopIfDuplicate))
                    {
                        CSYS.Cancel();
                    }
                }

                // Insert writes every row collected in the dao to the chosen table; on failure the
                // dao's error text goes to Abort.
                if (!dao.Insert(tableName))
                {
                    CSYS.Abort(dao.ErrorMessage);
                }
            }
            catch (ApplicationException ex)
            {
                // An ApplicationException with an empty message produces no dialog.
                if (ex.Message.Length > 0)
                {
                    uceutils.ShowMessage(ex.Message, "UCEACCESSDB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Exceptions of other types are reported with their message inside a hint about
                // the MS Access installation.
                uceutils.ShowMessage("Failure in UceAccessDb GX.NET (" + ex.Message + "Please check if MS Access is installed, or an older version is installed.)", "UCEACCESSDB", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the caller's name from UCEACCESSDB/GX. An empty value means no calling GX set it,
        /// and Abort is called.
        /// </summary>
        private string GetGxName()
        {
            string gxName = GetString("UCEACCESSDB", "GX");
            if (string.IsNullOrEmpty(gxName))
            {
                CSYS.Abort("This GX should be called within another GX.");
            }

            return gxName;
        }

        /// <summary>
        /// Maps the caller name, compared in upper case, to a target table and key column, adjusts
        /// the check flags and fills the dao. Dataset_ID is the default key; UCESETUP keys on
        /// Project_ID and UCECALIBRATE on Filename. A name that matches no case leaves tableName
        /// empty and adds nothing to the dao.
        /// </summary>
        private void SetPatams(
            UceDao dao,
            string gxName,
            ref string tableName,
            ref string columnName,
            ref bool checkIfTableIsEmpty,
            ref bool checkIfRecordExists,
            ref bool stopIfDuplicate)
        {
            columnName = "Dataset_ID";
            switch (gxName.ToUpper())
            {
                // Project_Table gets the whole-table check, and the record check on Project_ID
                // still runs afterwards.
                case "UCESETUP":
                    tableName = "Project_Table";
                    columnName = "Project_ID";
                    checkIfTableIsEmpty = true;
                    SetParamsUceSetup(dao);
                    break;
                
                case "UCEDATASEP":
                    tableName = "Along_Line_Spacing_Table";
                    SetParamsUceDataSep(dao);
                    break;
                
                case "UCEWINDOWSTATS":
                    tableName = "Background_Noise_Table";
                    SetParamsUceWindowStats(dao);
                    break;
                
                case "UCEFOOTPRINTCOV":
                    tableName = "Coverage_Table";
                    SetParamsUceFootprintCov(dao);
                    break;

                // Repeat-line results are appended without a duplicate check; the fill method
                // writes one row per pick.
                case "UCEPOSITION":
                    tableName = "Repeat_lines_Table";
                    checkIfRecordExists = false;
                    SetParamsUcePosition(dao);
                    break;
                
                case "UCEVELOCITY":
                    tableName = "Speed_Table";
                    SetParamsUceVelocity(dao);
                    break;
                
                // Calibration rows are keyed on Filename but appended without a duplicate check.
                case "UCECALIBRATE":
                    tableName = "Static_Repeatability_Test_Table";
                    columnName = "Filename";
                    checkIfRecordExists = false;
                    SetParamsUceCalibrate(dao);
                    break;
                
                // The five processing callers each add their own parameters and then jump with
                // goto to the shared DATA_PROCESSING case, which sets the table and turns off the
                // record check. Example: UCEDRIFT fills the drift parameters, then jumps, and
                // tableName becomes Data_Processing.
                case "UCEMAGBASE":
                    SetParamsUceMagBase(dao);
                    goto case "DATA_PROCESSING";
                
                // Unlike the other callers this name has no UCE prefix; after ToUpper it matches
                // HEADING in any letter case.
                case "HEADING":
                    SetParamsUceHeading(dao);
                    goto case "DATA_PROCESSING";
                
                case "UCEDRIFT":
                    SetParamsUceDrift(dao);
                    goto case "DATA_PROCESSING";
                
                case "UCELATENCY":
                    SetParamsUceLatency(dao);
                    goto case "DATA_PROCESSING";
                
                case "UCECHANNELSTOGRID":
                    SetParamsUceChannelsToGrid(dao);
                    goto case "DATA_PROCESSING";
                
                // The generic export takes its column names and values from the caller and keeps
                // the default record check on Dataset_ID.
                case "UCEEXPORTDATASETPARAMS":
                    tableName = "Dataset_Table";
                    SetParamsGeneral(dao);
                    break;
                
                // A caller whose name is DATA_PROCESSING also lands here directly, and then no
                // parameters are added to the dao.
                case "DATA_PROCESSING":
                    tableName = "Data_Processing";
                    checkIfRecordExists = false;
                    break;
            }
        }

        /// <summary>
        /// Fills one Project_Table row from UCESETUP values and the IPJ projection. The coordinate
        /// system is the text after the first slash of the IPJ name, or the whole name when it has
        /// no slash. For example, "NAD83 / UTM zone 17N" gives " UTM zone 17N" with its leading
        /// space.
        /// </summary>
        private void SetParamsUceSetup(UceDao dao)
        {
            string ipj_projection_name = GetString("IPJ", "NAME");
            string[] tmpItems = ipj_projection_name.Split(new char[1]
            {
                '/'
            });
            string ipj_projection_datum = GetString("IPJ", "DATUM");
            string[] datumItems = ipj_projection_datum.Split(new char[1]
            {
                ','
            });
            dao.Add(0, "Project_ID", GetString("UCESETUP", "PROJECT"));
            dao.Add(0, "Prime_Contractor", GetString("UCESETUP", "CONTRACTOR"));
            dao.Add(0, "Project_Coordinate_System", (tmpItems.Length > 1 ? tmpItems[1] : ipj_projection_name));
            // Split always returns at least one item, so the first comma-separated part of the
            // datum is used with the double quotes around it trimmed. A datum that starts with
            // "NAD83" in quotes followed by a comma gives NAD83.
            dao.Add(0, "Project_Datum", (datumItems.Length > 0 ? datumItems[0].Trim(new char[]
            {
                '"'
            }) : ipj_projection_datum));
            dao.Add(0, "Project_Coordinate_Units", GetString("UCESETUP", "UNITS"));

            // Optional UCESETUP values are packed as NAME=value; pairs, and parameters that do not
            // exist are left out. With only LATITUDE and DATE set, the text is
            // LATITUDE=...;DATE=...;
            string comments = string.Empty;
            comments += AddToComment("UCESETUP", "LONGITUDE");
            comments += AddToComment("UCESETUP", "LATITUDE");
            comments += AddToComment("UCESETUP", "HEIGHT");
            comments += AddToComment("UCESETUP", "CLIENT");
            comments += AddToComment("UCESETUP", "CONTRACT");
            comments += AddToComment("UCESETUP", "INTERPRETATION");
            comments += AddToComment("UCESETUP", "COMMENTS");
            comments += AddToComment("UCESETUP", "DATE");
            dao.Add(0, "Comments", comments);
        }
        
        /// <summary>
        /// Writes one Along_Line_Spacing_Table row. uceutils splits the database file name into
        /// Dataset_ID and DatasetType, and only the file name part of the map path is stored.
        /// </summary>
        private void SetParamsUceDataSep(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEDATASEP", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Min_Separation", GetString("UCEDATASEP", "DATASEP_MIN"));
            dao.Add(0, "Max_Separation", GetString("UCEDATASEP", "DATASEP_MAX"));
            dao.Add(0, "Mean_Separation", GetString("UCEDATASEP", "DATASEP_MEAN"));
            dao.Add(0, "StdDev_Separation", GetString("UCEDATASEP", "DATASEP_STDDEV"));
            dao.Add(0, "Percent_Pass", GetString("UCEDATASEP", "PASSED"));
            dao.Add(0, "Separation_MapID", System.IO.Path.GetFileName(GetString("UCEDATASEP", "MAP")));
        }

        /// <summary>
        /// Adds one Background_Noise_Table row per entry CHAN_STATS0, CHAN_STATS1 and so on, read
        /// from the UCENOISEST group. The loop stops at the first index whose value is empty, and
        /// the row index equals the entry index.
        /// </summary>
        private void SetParamsUceWindowStats(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEWINDOWSTATS", "GDB"), out dataset_ID, out datasetType);

            int lineIndex = 0;
            while (true)
            {
                string spikeStats = GetString("UCENOISEST", "CHAN_STATS" + lineIndex);
                if (string.IsNullOrEmpty(spikeStats))
                {
                    break;
                }

                // The dataset columns are written before the entry is checked, so every entry read
                // gets a row even when its statistics are skipped.
                dao.Add(lineIndex, "Dataset_ID", dataset_ID);
                dao.Add(lineIndex, "DatasetType", datasetType);

                string[] stats = spikeStats.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Empty fields are dropped before counting, so only entries with exactly six
                // non-empty fields fill the statistics columns. Example: "Ch1,1,5,3,0.5,100" gives
                // Channel_ID Ch1, Bkg_Min 1 and Bkg_Number_Points 100, while "Ch1,,5,3,0.5,100"
                // yields five fields and writes no statistics.
                if (stats.Length == 6)
                {
                    dao.Add(lineIndex, "Channel_ID", stats[0]);
                    dao.Add(lineIndex, "Bkg_Min", stats[1]);
                    dao.Add(lineIndex, "Bkg_Max", stats[2]);
                    dao.Add(lineIndex, "Bkg_Mean", stats[3]);
                    dao.Add(lineIndex, "Bkg_StdDev", stats[4]);
                    dao.Add(lineIndex, "Bkg_Number_Points", stats[5]);
                }

                lineIndex++;
            }
        }
        
        /// <summary>
        /// Writes one Coverage_Table row. The coverage map value is stored as read; the spacing and
        /// speed maps are cut down to their file names.
        /// </summary>
        private void SetParamsUceFootprintCov(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEFOOTPRINTCOV", "INFILE"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Total_polygon_area", GetString("UCEFOOTPRINTCOV", "TOTAL_COV"));
            dao.Add(0, "Area_covered", GetString("UCEFOOTPRINTCOV", "AREA_COV"));
            dao.Add(0, "Percent_Coverage", GetString("UCEFOOTPRINTCOV", "PERCENTAGE"));
            dao.Add(0, "Coverage_Map_ID", GetString("UCEFOOTPRINTCOV", "MAP"));
        }
        
        /// <summary>
        /// The processing fills share one layout: Processor comes from UCESETUP/INTERPRETATION,
        /// Process_Method is a fixed label, and Process_Parameter is a list of name=value; items
        /// with no separator after the last one.
        /// </summary>
        private void SetParamsUceMagBase(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEMAGBASE", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Processor", GetString("UCESETUP", "INTERPRETATION"));
            dao.Add(0, "Process_Method", "Base Station Correction");
            System.Text.StringBuilder processPars = new System.Text.StringBuilder();
            processPars.AppendFormat("Input channel(s)={0}; ", GetString("UCEMAGBASE", "RMAGCH"));
            processPars.AppendFormat("Output channel(s)={0}; ", GetString("UCEMAGBASE", "CMAGCH"));
            processPars.AppendFormat("Date channel={0}; ", GetString("UCEMAGBASE", "DATECH"));
            processPars.AppendFormat("Time channel={0}; ", GetString("UCEMAGBASE", "TIMECH"));
            processPars.AppendFormat("Base station file={0}; ", GetString("UCEMAGBASE", "BASEFILE"));
            // The despike flag prints Yes only when the integer is exactly 1 and No for every
            // other value.
            processPars.AppendFormat("Despike base station data={0}", (CSYS.iGetInt("UCEMAGBASE", "DESPIKE") == 1 ? "Yes" : "No"));
            dao.Add(0, "Process_Parameter", processPars.ToString());
        }
        
        /// <summary>
        /// Heading correction uses the GDB parameter of the HEADING group for the dataset name and
        /// lists the table, reference channels and input/output channels.
        /// </summary>
        private void SetParamsUceHeading(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("HEADING", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Processor", GetString("UCESETUP", "INTERPRETATION"));
            dao.Add(0, "Process_Method", "Heading Correction");
            System.Text.StringBuilder processPars = new System.Text.StringBuilder();
            processPars.AppendFormat("Heading table name={0}; ", GetString("HEADING", "TABLE"));
            processPars.AppendFormat("X reference channel={0}; ", GetString("HEADING", "X"));
            processPars.AppendFormat("Y reference channel={0}; ", GetString("HEADING", "Y"));
            processPars.AppendFormat("Channel to correct={0}; ", GetString("HEADING", "IN"));
            processPars.AppendFormat("Output corrected channel={0}", GetString("HEADING", "OUT"));
            dao.Add(0, "Process_Parameter", processPars.ToString());
        }
        
        /// <summary>
        /// Drift correction lists the channels, the percentages of low and high values ignored, the
        /// method label and the despike flag.
        /// </summary>
        private void SetParamsUceDrift(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEDRIFT", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Processor", GetString("UCESETUP", "INTERPRETATION"));
            dao.Add(0, "Process_Method", "Instrument Drift Correction");
            System.Text.StringBuilder processPars = new System.Text.StringBuilder();
            processPars.AppendFormat("Time channel={0}; ", GetString("UCEDRIFT", "TIMECH"));
            processPars.AppendFormat("Input data channel={0}; ", GetString("UCEDRIFT", "INCHAN"));
            processPars.AppendFormat("Output data channel={0}; ", GetString("UCEDRIFT", "OUTCHAN"));
            processPars.AppendFormat("Reference/Tie line data channel={0}; ", GetString("UCEDRIFT", "REFCHAN"));
            processPars.AppendFormat("% of lowest values to ignore={0}; ", GetString("UCEDRIFT", "LOW"));
            processPars.AppendFormat("% of highest values to ignore={0}; ", GetString("UCEDRIFT", "HIGH"));
            string driftCorrectionMethod = string.Empty;
            // Method codes 0 to 5 map to labels. Any other code leaves the label empty, and the
            // item is still written as "Drift correction method=; ".
            switch (CSYS.iGetInt("UCEDRIFT", "METHOD"))
            {
                case 0:
                    driftCorrectionMethod = "Non-linear filtering";
                    break;

                case 1:
                    driftCorrectionMethod = "Zero order trend removal";
                    break;

                case 2:
                    driftCorrectionMethod = "First order trend removal";
                    break;

                case 3:
                    driftCorrectionMethod = "Second order trend removal";
                    break;

                case 4:
                    driftCorrectionMethod = "Median filtering";
                    break;

                case 5:
                    driftCorrectionMethod = "All five above methods";
                    break;
            }

            processPars.AppendFormat("Drift correction method={0}; ", driftCorrectionMethod);
            processPars.AppendFormat("Despike?={0}", CSYS.iGetInt("UCEDRIFT", "DESPIKE") == 1 ? "Yes" : "No");
            dao.Add(0, "Process_Parameter", processPars.ToString());
        }
        
        /// <summary>
        /// Takes its dataset name from the DATABASE parameter, where most other callers use GDB.
        /// </summary>
        private void SetParamsUceLatency(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCELATENCY", "DATABASE"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Processor", GetString("UCESETUP", "INTERPRETATION"));
            dao.Add(0, "Process_Method", "Instrument Latency Correction");
            System.Text.StringBuilder processPars = new System.Text.StringBuilder();
            processPars.AppendFormat("Reference latency channel={0}; ", GetString("UCELATENCY", "REFERENCELATENCYCHANNEL"));
            processPars.AppendFormat("Delay={0}; ", GetString("UCELATENCY", "DELAY"));
            processPars.AppendFormat("Map name={0}", GetString("UCELATENCY", "MAP"));
            dao.Add(0, "Process_Parameter", processPars.ToString());
        }
        
        /// <summary>
        /// Writes Process_Parameter from the UCECHANNELSTOGRID values, then reuses the builder for
        /// the RANGRID gridding settings, which go into the Comments column.
        /// </summary>
        private void SetParamsUceChannelsToGrid(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCECHANNELSTOGRID", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Processor", GetString("UCESETUP", "INTERPRETATION"));
            dao.Add(0, "Process_Method", GetString("UCECHANNELSTOGRID", "GRIDING_METHOD"));
            System.Text.StringBuilder processPars = new System.Text.StringBuilder();
            processPars.AppendFormat("Database channels={0}; ", GetString("UCECHANNELSTOGRID", "GRIDDED_CHANNELS"));
            double cellSize = CSYS.rGetReal("UCECHANNELSTOGRID", "CELL_SIZE");
            // A cell size equal to -1e32 is written as an asterisk; any other value goes through
            // double.ToString in the current culture.
            if (cellSize == -1e32)
            {
                processPars.AppendFormat("Grid cell size={0}; ", "*");
            }
            else
            {
                processPars.AppendFormat("Grid cell size={0}; ", cellSize.ToString());
            }

            processPars.AppendFormat("Grid file names={0}", GetString("UCECHANNELSTOGRID", "GRID_NAMES"));
            dao.Add(0, "Process_Parameter", processPars.ToString());
            // Clearing the builder is needed here; without it the Comments text would begin with
            // the whole Process_Parameter text.
            processPars.Length = 0;
            processPars.AppendFormat("Xmin,Ymin,Xmax,Ymax={0}; ", GetString("RANGRID", "XY"));
            processPars.AppendFormat("Log option={0}; ", GetString("RANGRID", "LOGOPT"));
            processPars.AppendFormat("Log minimum={0}; ", GetString("RANGRID", "LOGMIN"));
            processPars.AppendFormat("Low-pass desampling factor={0}; ", GetString("RANGRID", "DSF"));
            processPars.AppendFormat("Blanking distance={0}; ", GetString("RANGRID", "BKD"));
            processPars.AppendFormat("Tolerance={0}; ", GetString("RANGRID", "TOL"));
            processPars.AppendFormat("% pass tolerance={0}; ", GetString("RANGRID", "PASTOL"));
            processPars.AppendFormat("Maximum iterations={0}; ", GetString("RANGRID", "ITRMAX"));
            processPars.AppendFormat("Starting coarse grid={0}; ", GetString("RANGRID", "ICGR"));
            processPars.AppendFormat("Starting search radius={0}; ", GetString("RANGRID", "SRD"));
            processPars.AppendFormat("Internal tension (0-1)={0}; ", GetString("RANGRID", "TENS"));
            processPars.AppendFormat("Cells to extend beyond data={0}; ", GetString("RANGRID", "EDGCLP"));
            processPars.AppendFormat("Weighting Power={0}; ", GetString("RANGRID", "IWT"));
            processPars.AppendFormat("Weighting Slope (>=0.0)={0}; ", GetString("RANGRID", "WTSLP"));
            processPars.AppendFormat("Direct Gridding={0}", GetString("RANGRID", "DIRECT"));
            dao.Add(0, "Comments", processPars.ToString());
        }
        
        /// <summary>
        /// Writes one Repeat_lines_Table row per pick and numbers the rows straight across groups.
        /// With GROUPS=2, PEAKS0=3 and PEAKS1=2, group 0 fills rows 0 to 2 and group 1 fills rows 3
        /// and 4.
        /// </summary>
        private void SetParamsUcePosition(UceDao dao)
        {
            int numberOfPickingGroups = CSYS.iGetInt("UCEPOSITION", "GROUPS");
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEPOSITION", "DATABASE"), out dataset_ID, out datasetType);

            int lineIndex = 0;
            for (int i = 0; i < numberOfPickingGroups; i++)
            {
                int numberOfPicks = CSYS.iGetInt("UCEPOSITION", "PEAKS" + i);
                // Each per-group list is split on semicolons with empty entries dropped. Item j of
                // every list belongs to pick j, so each list must hold at least as many items as
                // the group's PEAKS count.
                string[] x0 = GetString("UCEPOSITION", "X0" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] x1 = GetString("UCEPOSITION", "X1" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] y0 = GetString("UCEPOSITION", "Y0" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] y1 = GetString("UCEPOSITION", "Y1" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] p0 = GetString("UCEPOSITION", "P0" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] p1 = GetString("UCEPOSITION", "P1" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] offset = GetString("UCEPOSITION", "OFFSET" + i).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < numberOfPicks; j++)
                {
                    // Group-level values such as base and repeat lines, fit coefficient, map,
                    // status and comment are repeated on every pick row of the group.
                    dao.Add(lineIndex, "Dataset_ID", dataset_ID);
                    dao.Add(lineIndex, "DatasetType", datasetType);
                    dao.Add(lineIndex, "Channel_ID", GetString("UCEPOSITION", "DATACHAN"));
                    dao.Add(lineIndex, "Base_Lines", GetString("UCEPOSITION", "BASELN" + i));
                    dao.Add(lineIndex, "Repeat_Lines", GetString("UCEPOSITION", "REPEATLN" + i));
                    dao.Add(lineIndex, "Original_X", x0[j]);
                    dao.Add(lineIndex, "Original_Y", y0[j]);
                    dao.Add(lineIndex, "Repeat_X", x1[j]);
                    dao.Add(lineIndex, "Repeat_Y", y1[j]);
                    dao.Add(lineIndex, "Offset", offset[j]);
                    dao.Add(lineIndex, "Original_Amplitude", p0[j]);
                    dao.Add(lineIndex, "Repeat_Amplitude", p1[j]);
                    dao.Add(lineIndex, "Fit_Coefficient", GetString("UCEPOSITION", "COEFF" + i));
                    dao.Add(lineIndex, "Repeat_Map_ID", System.IO.Path.GetFileName(GetString("UCEPOSITION", "MAP" + i)));
                    dao.Add(lineIndex, "QCStatus", GetString("UCEPOSITION", "QCSTATUS" + i));
                    dao.Add(lineIndex, "Comments", GetString("UCEPOSITION", "COMMENT" + i));

                    lineIndex++;
                }
            }
        }
        
        /// <summary>
        /// Writes one Speed_Table row; only the file name part of the map path is stored.
        /// </summary>
        private void SetParamsUceVelocity(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCEVELOCITY", "GDB"), out dataset_ID, out datasetType);

            dao.Add(0, "Dataset_ID", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Min_Speed", GetString("UCEVELOCITY", "MIN_VELOCITY"));
            dao.Add(0, "Max_Speed", GetString("UCEVELOCITY", "MAX_VELOCITY"));
            dao.Add(0, "Mean_Speed", GetString("UCEVELOCITY", "MEAN_VELOCITY"));
            dao.Add(0, "StdDev_Speed", GetString("UCEVELOCITY", "STDDEV_VELOCITY"));
            dao.Add(0, "Percent_Pass", GetString("UCEVELOCITY", "PERCENT_PASS"));
            dao.Add(0, "Speed_Map_ID", System.IO.Path.GetFileName(GetString("UCEVELOCITY", "MAP")));
        }
        
        /// <summary>
        /// Builds the single Static_Repeatability_Test_Table row: file and date columns,
        /// per-channel background, spike and response statistics, and a Pass or Fail QCStatus.
        /// STATS holds semicolon-separated lines whose comma fields 0, 2, 3 and 4 are read as key,
        /// point count, mean and standard deviation.
        /// </summary>
        private void SetParamsUceCalibrate(UceDao dao)
        {
            string dataset_ID, datasetType;
            uceutils.GetFileNameAndExtension(GetString("UCECALIBRATE", "DATABASE"), out dataset_ID, out datasetType);

            dao.Add(0, "Filename", dataset_ID);
            dao.Add(0, "DatasetType", datasetType);
            dao.Add(0, "Date", GetString("UCECALIBRATE", "DATE"));
            dao.Add(0, "AM_PM", GetString("UCECALIBRATE", "TIMEUNITS"));
            dao.Add(0, "Static_Map_ID", GetString("UCECALIBRATE", "MAP"));
            string lineSelection = GetString("UCECALIBRATE", "LINESELECTION");
            bool ifUseMultiline = true;
            // Any LINESELECTION other than ONELINE, compared ignoring case, selects the
            // three-lines-per-channel layout. That includes an empty value.
            if (string.Compare(lineSelection, "ONELINE", true) == 0)
            {
                ifUseMultiline = false;
            }
            // Keyed by the first field of each channel's line. A repeated key makes Dictionary.Add
            // throw. Entries are later paired with the instrument's channel names by their
            // enumeration position.
            System.Collections.Generic.Dictionary<string, UceCalibrateData> calibrationData = new System.Collections.Generic.Dictionary<string, UceCalibrateData>();
            int calibrationDataCount = 0;
            string[] calibrationStats = GetString("UCECALIBRATE", "STATS").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            string lineText;
            string[] fields;
            int numBkgPts, numSpikePts;
            double bkgMean, bkgStdDev, spikeMean, spikeStdDev;
            if (null != calibrationStats && calibrationStats.Length > 0)
            {
                if (ifUseMultiline)
                {
                    // Multiline layout: each channel takes three lines in a row (background,
                    // spike, corrected spike). Integer division drops a trailing partial group, so
                    // 7 lines give 2 channels and the 7th line is ignored.
                    calibrationDataCount = calibrationStats.Length / 3;
                    for (int i = 0; i < calibrationDataCount; i++)
                    {
                        lineText = calibrationStats[i * 3];
                        fields = lineText.Split(new char[] { ',' });
                        string channelKey = fields[0];
                        numBkgPts = CSTR.iScanI(fields[2]);
                        // A scanned count equal to -2147483647 is taken as zero points, so that
                        // part adds nothing to the pooled sums below.
                        if (numBkgPts == -2147483647)
                        {
                            numBkgPts = 0;
                        }

                        bkgMean = CSTR.rScanR(fields[3]);
                        bkgStdDev = CSTR.rScanR(fields[4]);
                        lineText = calibrationStats[i * 3 + 1];
                        fields = lineText.Split(new char[] { ',' });
                        numSpikePts = CSTR.iScanI(fields[2]);
                        if (numSpikePts == -2147483647)
                        {
                            numSpikePts = 0;
                        }

                        spikeMean = CSTR.rScanR(fields[3]);
                        spikeStdDev = CSTR.rScanR(fields[4]);
                        lineText = calibrationStats[i * 3 + 2];
                        fields = lineText.Split(new char[] { ',' });
                        int numCorrectedSpikePts = CSTR.iScanI(fields[2]);
                        if (numCorrectedSpikePts == -2147483647)
                        {
                            numCorrectedSpikePts = 0;
                        }
                        double numCorrectedSpikeMean = CSTR.rScanR(fields[3]);
                        double numCorrectedSpikeStdDev = CSTR.rScanR(fields[4]);

                        // Background and corrected-spike samples are pooled, and the mean is
                        // weighted by point count. Example: 10 points at mean 2 and 30 points at
                        // mean 6 give (20 + 180) / 40 = 5. With no points at all the mean stays
                        // -1e32 and its column is skipped later.
                        int numPts = numBkgPts + numCorrectedSpikePts;
                        double sumXBar = -1e32;
                        if (numPts != 0)
                        {
                            sumXBar = ((double)numBkgPts * bkgMean + (double)numCorrectedSpikePts * numCorrectedSpikeMean) / ((double)numBkgPts + (double)numCorrectedSpikePts);
                        }

                        // Each part's sum of squares is rebuilt from its count, mean and sample
                        // standard deviation as (n-1)s² + n·mean². A part with zero points
                        // contributes 0.
                        double sumXSquaredMinusXBar = 0;
                        if (numBkgPts != 0)
                        {
                            sumXSquaredMinusXBar = (numBkgPts - 1) * bkgStdDev * bkgStdDev + numBkgPts * bkgMean * bkgMean;
                        }

                        double corrSumXSquaredMinusXBar = 0;
                        if (numCorrectedSpikePts != 0)
                        {
                            corrSumXSquaredMinusXBar = (numCorrectedSpikePts - 1) * numCorrectedSpikeStdDev * numCorrectedSpikeStdDev + numCorrectedSpikePts * numCorrectedSpikeMean * numCorrectedSpikeMean;
                        }

                        // Pooled sample standard deviation: sqrt((sum of squares + N·m² −
                        // 2m·total) / (N−1)), where total = N·m. Example: two points at 1 and two
                        // at 3 give m = 2, sum of squares 20, (20 + 16 − 32) / 3 = 4/3, result
                        // 1.155. With fewer than two points the value stays -1e32.
                        double bkgAndCorrStdDev = -1e32;
                        if (numPts > 1)
                        {
                            bkgAndCorrStdDev = System.Math.Sqrt((sumXSquaredMinusXBar + corrSumXSquaredMinusXBar + numPts * sumXBar * sumXBar - 2 * sumXBar * (numBkgPts * bkgMean + numCorrectedSpikePts * numCorrectedSpikeMean)) / (numPts - 1));
                        }

                        // The expected value is read by channel position, so CHANNEL0EXPVALWITHOBJ
                        // belongs to the first three-line group.
                        double expectedValueWithObject = CSYS.rGetReal("UCECALIBRATE", string.Format("CHANNEL{0}EXPVALWITHOBJ", i));

                        // The stored background figures are the pooled
                        // background-plus-corrected-spike values; the spike figures come from the
                        // middle line alone.
                        calibrationData.Add(channelKey, new UceCalibrateData()
                        {
                            BkgMean = sumXBar,
                            BkgStdDev = bkgAndCorrStdDev,
                            SpikeMean = spikeMean,
                            SpikeStdDev = spikeStdDev,
                            ExpectedValueWithObject = expectedValueWithObject
                        });
                    }
                }
                else
                {
                    // One-line layout: each line holds one channel's background only. Spike and
                    // expected values are set to -1e32, so no spike or response columns are
                    // written and that channel cannot fail the QC.
                    calibrationDataCount = calibrationStats.Length;
                    for (int i = 0; i < calibrationDataCount; i++)
                    {
                        lineText = calibrationStats[i];
                        fields = lineText.Split(new char[] { ',' });
                        numBkgPts = CSTR.iScanI(fields[2]);
                        bkgMean = CSTR.rScanR(fields[3]);
                        bkgStdDev = CSTR.rScanR(fields[4]);

                        calibrationData.Add(fields[0], new UceCalibrateData()
                        {
                            BkgMean = bkgMean,
                            BkgStdDev = bkgStdDev,
                            SpikeMean = -1e32,
                            SpikeStdDev = -1e32,
                            ExpectedValueWithObject = -1e32
                        });
                    }
                }
            }

            // QC starts as Pass. It fails when there is no calibration data, or when any channel's
            // spike mean differs from its expected value by 10 percent or more.
            bool calibrationIsGood = true;
            if (calibrationDataCount != 0)
            {
                // INST picks the column suffixes: Magnetometers gives three channels, EM-61 Mark
                // II four, and any other name containing EM-61 two. The exact Mark II test must
                // come before the substring test, because that name also contains EM-61.
                string inst = GetString("UCECALIBRATE", "INST");
                string[] channelNames = null;
                if (string.Compare(inst, "Magnetometers", true) == 0)
                {
                    channelNames = new string[] { "TF_bottom", "TF_top", "VG" };
                }
                else if (string.Compare(inst, "EM-61 Mark II", true) == 0)
                {
                    channelNames = new string[] { "CH1", "CH2", "CH3", "CH4" };
                }
                else if (inst.IndexOf("EM-61", System.StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    channelNames = new string[] { "CH1", "CH2" };
                }

                int i = 0;
                foreach (System.Collections.Generic.KeyValuePair<string, UceCalibrateData> item in calibrationData)
                {
                    // Channels beyond the number of names for the instrument are left out of the
                    // row.
                    if (i == channelNames.Length)
                    {
                        break;
                    }

                    // Any figure still at -1e32 is left out of the row instead of being written.
                    if (item.Value.BkgMean != -1e32)
                    {
                        dao.Add(0, "Static_Bkg_Mean_" + channelNames[i], item.Value.BkgMean.ToString());
                    }
                    if (item.Value.BkgStdDev != -1e32)
                    {
                        dao.Add(0, "Static_Bkg_StdDev_" + channelNames[i], item.Value.BkgStdDev.ToString());
                    }
                    if (item.Value.SpikeMean != -1e32)
                    {
                        dao.Add(0, "Static_Spike_Mean_" + channelNames[i], item.Value.SpikeMean.ToString());
                    }
                    if (item.Value.SpikeStdDev != -1e32)
                    {
                        dao.Add(0, "Static_Spike_StdDev_" + channelNames[i], item.Value.SpikeStdDev.ToString());
                    }

                    // A response needs both means. When the expected value is -1e32 the difference
                    // stays at 100, so a channel with a spike but no expected value fails the QC.
                    if (item.Value.BkgMean != -1e32 && item.Value.SpikeMean != -1e32)
                    {
                        double response = item.Value.SpikeMean - item.Value.BkgMean;
                        dao.Add(0, "Static_Response_" + channelNames[i], response.ToString());

                        double differencePrecentage = 100;
                        if (item.Value.ExpectedValueWithObject != -1e32)
                        {
                            // Percentage of the spike mean above the expected value. Example:
                            // spike 110 against expected 100 gives 10, which fails; a spike below
                            // the expected value gives a negative result, tested by its size. An
                            // expected value of 0 divides by zero.
                            differencePrecentage = (item.Value.SpikeMean - item.Value.ExpectedValueWithObject) / item.Value.ExpectedValueWithObject * 100;
                            dao.Add(0, "Static_Response_%Difference_" + channelNames[i], differencePrecentage.ToString());
                        }

                        // Example: a spike of 95 against an expected 100 gives −5, which passes;
                        // 89 gives −11, which fails.
                        if (System.Math.Abs(differencePrecentage) >= 10)
                        {
                            calibrationIsGood = false;
                        }
                    }

                    i++;
                }
            }
            else
            {
                calibrationIsGood = false;
            }

            dao.Add(0, "QCStatus", calibrationIsGood ? "Pass" : "Fail");
        }
        
        /// <summary>
        /// Copies NUMBER_OF_COLUMNS pairs COLUMN0/VALUE0, COLUMN1/VALUE1 and so on from UCEACCESSDB
        /// into row 0. A count of zero or less adds nothing.
        /// </summary>
        private void SetParamsGeneral(UceDao dao)
        {
            int numberOfColumns = CSYS.iGetInt("UCEACCESSDB", "NUMBER_OF_COLUMNS");
            for (int i = 0; i< numberOfColumns; i++)
            {
                dao.Add(0, GetString("UCEACCESSDB", "COLUMN" + i), GetString("UCEACCESSDB", "VALUE" + i));
            }
        }

        /// <summary>
        /// Returns true when the table has no rows, or when it had rows and the user agreed to
        /// delete them. An error text from the dao after the check leads to Abort; Run calls Cancel
        /// when this returns false.
        /// </summary>
        private bool IsTableEmpty(UceDao dao, string gxName, string tableName)
        {
            bool tableIsEmpty = dao.IsTableEmpty(tableName);
            if (!string.IsNullOrEmpty(dao.ErrorMessage))
            {
                CSYS.Abort(dao.ErrorMessage);
            }

            if (!tableIsEmpty)
            {
                if (DialogResult.Yes == uceutils.ShowMessage("DID Access database contains a similar record. Overwrite?", gxName.ToUpper(), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The whole-table case passes an empty condition to Delete; RecordExists
                    // passes a key condition instead.
                    if (!dao.Delete(tableName, string.Empty))
                    {
                        CSYS.Abort(dao.ErrorMessage);
                    }

                    tableIsEmpty = true;
                }
            }

            return tableIsEmpty;
        }

        /// <summary>
        /// Looks up the key value of row 0 among the collected values. Returns false when no match
        /// exists, or when the user chose to overwrite and the matching rows were deleted.
        /// </summary>
        private bool RecordExists(UceDao dao, string gxName, string tableName, string columnName, bool stopIfDuplicate)
        {
            string columnValue = dao.GetColumnValue(0, columnName);
            bool recordExists = dao.RecordExists(tableName, columnName, columnValue);
            if (!string.IsNullOrEmpty(dao.ErrorMessage))
            {
                CSYS.Abort(dao.ErrorMessage);
            }

            if (recordExists)
            {
                // With stopIfDuplicate set, the user gets a warning and Cancel is called before
                // any overwrite is offered.
                if (stopIfDuplicate)
                {
                    uceutils.ShowMessage("The same data cannot be inserted into the DID Access database twice.", gxName.ToUpper(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CSYS.Cancel();
                }

                if (DialogResult.Yes == uceutils.ShowMessage("DID Access database contains a similar record. Overwrite?", gxName.ToUpper(), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The key is quoted as a string literal with each single quote doubled, so a'b
                    // becomes 'a''b'. A null key is treated as empty.
                    if (!dao.Delete(tableName, string.Format("{0} = '{1}'", columnName, (columnValue ?? string.Empty).Replace("'", "''"))))
                    {
                        CSYS.Abort(dao.ErrorMessage);
                    }

                    recordExists = false;
                }
            }

            return recordExists;
        }
        
        /// <summary>
        /// Starts from an empty string that CSYS.GtString fills through the ref argument. Callers
        /// treat an empty result as a value that was not set.
        /// </summary>
        private string GetString(string gxGroup, string gxParameter)
        {
            string lineText = string.Empty;
            CSYS.GtString(gxGroup, gxParameter, ref lineText);
            return lineText;
        }

        /// <summary>
        /// Gives NAME=value; only when iExistString returns 1 and an empty string otherwise, so the
        /// result can be appended without checks.
        /// </summary>
        private string AddToComment(string gxGroup, string paramName)
        {
            string text = string.Empty;
            if (CSYS.iExistString(gxGroup, paramName) == 1)
            {
                text += paramName + "=";
                text += GetString(gxGroup, paramName);
                text += ";";
            }

            return text;
        }

        /// <summary>
        /// Only UCEEXPORTDATASETPARAMS, compared ignoring case, makes a missing database fatal.
        /// </summary>
        private bool IsDbRequired(string gxName)
        {
            bool ifReuiqred = false;
            if (string.Compare(gxName, "UCEEXPORTDATASETPARAMS", true) == 0)
            {
                ifReuiqred = true;
            }

            return ifReuiqred;
        }

        /// <summary>
        /// Holds one channel's figures between parsing and writing. A property equal to -1e32 is
        /// skipped by the writing loop.
        /// </summary>
        private class UceCalibrateData
        {
            public double BkgMean { get; set; }
            public double BkgStdDev { get; set; }
            public double SpikeMean { get; set; }
            public double SpikeStdDev { get; set; }
            public double ExpectedValueWithObject { get; set; }
        }
    }
}
