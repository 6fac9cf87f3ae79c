/*
 * Static helpers for a geoscience desktop extension: writing QC and process log files, filling
 * combo and checked-list controls with database lines, channels or polygon-file prefixes, creating
 * and filling channels, looking up units, and running interactive background-statistics workflows.
 * Database access follows one pattern throughout: if the database is loaded in the desktop
 * session, it is locked through the desktop handle, otherwise it is opened directly by file, and
 * every path unlocks or disposes in a finally block. Workspace parameter groups are saved to a
 * file before a GX run overrides them and are restored afterwards. Report writers share a CWA
 * handle that QCReportOpen creates and QCReportClose disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Globalization;


namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Holds only static members; the empty public constructor is the only instance member.
    /// </summary>
    public class uceutils
    {

        #region Constructors

        public uceutils()
        {
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Each recursive call deletes one space from the first run of two spaces, so the recursion
        /// depth equals the number of surplus spaces. Example: "a   b" (three spaces) becomes "a
        /// b", then "a b", which has no double space and is returned. Tabs are not touched, and a
        /// null argument throws on IndexOf.
        /// </summary>
        public static string ToSingleSpace(string strParam)
        {
            int pos = strParam.IndexOf("  ");

            if (pos == -1)
            {
                return strParam;
            }

            return uceutils.ToSingleSpace(strParam.Substring(0, pos) +
                                          strParam.Substring(pos + 1));
        }

        /// <summary>
        /// Convert.ToString(null) yields an empty string, so null gives false rather than throwing.
        /// NumberStyles.Any with the invariant culture accepts thousands separators, exponents and
        /// parentheses, so "1,234.5" and "(5)" both count as numeric. The parsed value is thrown
        /// away.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            bool result = double.TryParse(
					        Convert.ToString(Expression),
					        NumberStyles.Any,
					        NumberFormatInfo.InvariantInfo,
					        out double doubletest);
            return result;
        }

        #endregion

        #region Report Functions

        /// <summary>
        /// QC reports go to QCReport.log and every other report type goes to Process.log, both
        /// relative to the current working directory. The handle comes back through hWA and must
        /// later be passed to QCReportClose.
        /// </summary>
        public static void QCReportOpen(ReportTypeEnum rte, ref GeoEngine.Core.GXNet.CWA hWA)
        {
            string QCReportFile;
            string reportTitle;
            if(rte == ReportTypeEnum.QC)
            {
                QCReportFile = ".\\QCReport.log";
                reportTitle = "Survey QA QC Log";
            }
            else
            {
                QCReportFile = ".\\Process.log";
                reportTitle = "Process Log";
            }
            // A file that does not exist yet is created with mode 0 and gets the title plus a line
            // break. An existing file is opened with mode 1 and gets no second title.
            int ii = GeoEngine.Core.GXNet.CSYS.iFileExist(QCReportFile);
            if (ii == 0)
            {
                hWA = GeoEngine.Core.GXNet.CWA.Create(QCReportFile, 0);
                hWA.Puts(reportTitle);
                hWA.NewLine();
            }
            else
            {
                hWA = GeoEngine.Core.GXNet.CWA.Create(QCReportFile, 1);
            }
        }

        /// <summary>
        /// A null handle is ignored, so this can run from a cleanup path even if QCReportOpen never
        /// ran.
        /// </summary>
        public static void QCReportClose(GeoEngine.Core.GXNet.CWA hWA)
        {
            if (hWA != null)
                hWA.Dispose();
        }

       
        /// <summary>
        /// Writes two blank lines, a rule of asterisks, the current date, the start time, the
        /// duration, and then the title underlined with one dash per title character. A title of
        /// "Results" therefore gets seven dashes.
        /// </summary>
        public static void QCReportHeader(GeoEngine.Core.GXNet.CWA hWA, double rStartTime, double rElapsedTime, string sTitle)
        {
            hWA.NewLine();
            hWA.NewLine();

            hWA.Puts("******************************************************************");
            hWA.NewLine();
            hWA.NewLine();

            string strTime = "";
            string strText = "Date     : ";
            // The date comes from the system clock at the moment of writing, not from rStartTime.
            GeoEngine.Core.GXNet.CSTR.IFormatDate(GeoEngine.Core.GXNet.CSYS.rDate(), ref strTime, 20, 1);
            strText += strTime;

            hWA.Puts(strText);
            hWA.NewLine();

            string strHMS = "";
             strText = "Time     : ";
            // Both rStartTime and rElapsedTime pass through rSecondstoTime before formatting. The
            // strHMS buffer is reused for the duration line.
            GeoEngine.Core.GXNet.CSTR.IFormatTime(GeoEngine.Core.GXNet.CSYS.rSecondstoTime(rStartTime), ref strHMS, 20, 0, 1);
            strText += strHMS;

            hWA.Puts(strText);
            hWA.NewLine();

            strText = "Duration : ";

            GeoEngine.Core.GXNet.CSTR.IFormatTime(GeoEngine.Core.GXNet.CSYS.rSecondstoTime(rElapsedTime), ref strHMS, 20, 0, 1);
            strText += strHMS;

            hWA.Puts(strText);
            hWA.NewLine();
            hWA.NewLine();
            hWA.NewLine();

            strText = sTitle;
            hWA.Puts(strText);

            hWA.NewLine();
            for (int ii = 0; ii < sTitle.Length; ii++)
            {
                hWA.Puts("-");
            }
            hWA.NewLine();
            hWA.NewLine();

        }

      
        /// <summary>
        /// Each indent level adds three spaces, so iIndent 2 prefixes both lines with six spaces. A
        /// zero or negative iIndent gives no indent. Output is the menu line, a "Process: " line
        /// with the GX name, and a blank line.
        /// </summary>
        public static void QCReportGXInfo(GeoEngine.Core.GXNet.CWA hWA, string sMenu, string sGXName, int iIndent)
        {

            string sIndent = "";
            for (int ii = 0; ii < iIndent * 3; ii++)
            {
                sIndent += " ";

            }
            string sText = sIndent + sMenu;
            hWA.Puts(sText);
            hWA.NewLine();
            sText = sIndent + "Process: " + sGXName;
            hWA.Puts(sText);
            hWA.NewLine();
            hWA.NewLine();
        }

     
        public static void QCReportContent(GeoEngine.Core.GXNet.CWA hWA, string sText1, string sText2, int iIndent)
        {
            // PadLeft rejects a negative width, so iIndent must be zero or more here, unlike
            // QCReportGXInfo.
            string strIndent = "".PadLeft(iIndent * 3);
            StringBuilder strAll = new StringBuilder(strIndent);
            // Colons are stripped from the label so the only separator is the added " : ".
            // Example: label "Line: count" with value "5" writes "Line count : 5".
            strAll.Append(sText1.Replace(":", ""));
            strAll.Append(" : ");
            strAll.Append(sText2);
            hWA.Puts(strAll.ToString());
            hWA.NewLine();
        }

       
        /// <summary>
        /// Same three-spaces-per-level indent as the two-text overload, but writes the text as
        /// given, with no label separator.
        /// </summary>
        public static void QCReportContent(GeoEngine.Core.GXNet.CWA hWA, string sText, int iIndent)
        {
            string strIndent = "".PadLeft(iIndent * 3);
            StringBuilder strAll = new StringBuilder(strIndent);
            strAll.Append(sText);
            hWA.Puts(strAll.ToString());
            hWA.NewLine();
        }

        #endregion

        #region Database Control

        /// <summary>
        /// Function to fill the Polygon Prefix control,
        /// based on the plys found in the given directory
        /// </summary>
        public static void FillPolyPrefix(ComboBoxControl cmbPolyPrefix, string strDirectory,
            string strGroup, string strDefault)
        {
            // Clear out the list first
            cmbPolyPrefix.Items.Clear();

            // The control has already been cleared, so a missing or empty directory leaves it
            // empty.
            if (string.IsNullOrEmpty(strDirectory) || !Directory.Exists(strDirectory))
            {
                return;
            }

            GeoEngine.Core.GXNet.CLST hLST = null;
            try
            {
                hLST = GeoEngine.Core.GXNet.CLST.Create(4096);
                // Each .ply file name is reduced to a prefix by dropping the last
                // underscore-separated part and then either the matching group suffix or one more
                // underscore-separated part.
                string[] strFileArray = Directory.GetFiles(strDirectory, "*.ply");
                foreach (string strFile in strFileArray)
                {
                    string strName = Path.GetFileNameWithoutExtension(strFile);
                    int iIndex = strName.LastIndexOf('_');
                    if (iIndex != -1)
                    {
                        string strPrefixTemp = strName.Substring(0, iIndex);
                        string strPrefix = string.Empty;

                        // Case-insensitive group match. Example: "AREA1_Density_3" with group
                        // "density" gives strPrefixTemp "AREA1_Density", which ends with
                        // "_Density", so the prefix is "AREA1".
                        if (!string.IsNullOrEmpty(strGroup) && strPrefixTemp.EndsWith(string.Format("_{0}", strGroup), StringComparison.CurrentCultureIgnoreCase))
                        {
                            strPrefix = strPrefixTemp.Substring(0, strPrefixTemp.Length - strGroup.Length - 1);
                        }
                        else
                        {
                            // Trailing underscores are trimmed one at a time; iIndex equals the
                            // current length here, so decrementing it and taking that many
                            // characters drops the last character. Example: "AREA1_Mag__3" gives
                            // "AREA1_Mag_", trimmed to "AREA1_Mag", and the next step yields
                            // "AREA1".
                            while (strPrefixTemp.EndsWith("_"))
                            {
                                iIndex--;
                                strPrefixTemp = strPrefixTemp.Substring(0, iIndex);
                            }

                            iIndex = strPrefixTemp.LastIndexOf('_');
                            if (iIndex != -1)
                            {
                                strPrefix = strPrefixTemp.Substring(0, iIndex);
                            }
                        }


                        // Names that leave no prefix, such as "_3" or "Mag_3", are skipped.
                        if (!string.IsNullOrEmpty(strPrefix))
                        {
                            // have to save it as items to avoid duplicate items (possibly there are polys for more then 1 physical property).
                            if (hLST.iFindItem(0, strPrefix) == -1)
                            {
                                hLST.AddItem(strPrefix, strPrefix);
                            }
                        }

                    }
                }

                // The control is only initialised when at least one prefix was found; otherwise it
                // stays cleared.
                if (hLST.iSize() != 0)
                {
                    hLST.Sort(0, 0);
                    cmbPolyPrefix.Init(hLST, 0);
                    // The default is applied after Init so it selects from the loaded items.
                    if (!string.IsNullOrEmpty(strDefault))
                    {
                        cmbPolyPrefix.SetName(strDefault);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (hLST != null)
                {
                    hLST.Dispose();
                }
            }
        }

        /// <summary>
        /// Function to set channel decimal places
        /// </summary>
        public static void SetChanDecimal(GeoEngine.Core.GXNet.CDB hDB, int iChan, ChanDecimalEnum eDecimals)
        {
            // The channel symbol is locked for the change and unlocked straight afterwards. The
            // enum value is passed as the decimal count.
            hDB.LockSymb(iChan, 1, -1);
            hDB.SetChanDecimal(iChan, (int)eDecimals);
            hDB.UnLockSymb(iChan);
        }

        #endregion

        #region System Parameters

        /// <summary>
        /// Get gx parameters for the given group
        /// </summary>
        public static void GetWorkspaceParameters(string strGroup)
        {
            // The group is saved to a file whose name comes from the resource format string, so
            // each group gets its own file. Callers run this before overriding the group's values,
            // and run SetWorkspaceParameters after the GX finishes.
            string strFilename = string.Format(Properties.Resources.PARAMETERS_FILE_NAME, strGroup);

            // Save this temporary parameter group to a file, for restoring later.
            GeoEngine.Core.GXNet.CSYS.SaveParm(strFilename, 0, strGroup);
        }

        /// <summary>
        /// Set the workspace parameters for a temporary gx run
        /// </summary>
        public static void SetWorkspaceParameters(string strGroup)
        {
            string strFilename = string.Format(Properties.Resources.PARAMETERS_FILE_NAME, strGroup);
            // With no saved file nothing happens, and any values a caller set in the group stay in
            // place.
            if (File.Exists(strFilename))
            {
                // Delete this parameter group, use the saved version on disk
                GeoEngine.Core.GXNet.CSYS.ClearGroupParm(strGroup);
                GeoEngine.Core.GXNet.CSYS.LoadParm(strFilename, strGroup);
                File.Delete(strFilename);

            }
        }

        #endregion

        #region Basemap
       
        public static void SetBasemapIndex(string sDatabase)
        {
			string strBaseIndexPath = "";
			// An empty PREFIX clears the survey index setting. Otherwise the prefix gets ".csv"
			// appended and is made absolute against the current working directory.
			GeoEngine.Core.GXNet.CSYS.GtString("UCEMAP", "PREFIX", ref strBaseIndexPath);
            if (strBaseIndexPath.Length == 0)
                GeoEngine.Core.GXNet.CSYS.SetString("UCEMAP", "SURVEY_INDEX_FILE", "");
            else
                GeoEngine.Core.GXNet.CSYS.SetString("UCEMAP", "SURVEY_INDEX_FILE", Path.GetFullPath(strBaseIndexPath + ".csv"));

            // A null or empty database name leaves TITLE1TXT unchanged.
            if (!string.IsNullOrEmpty(sDatabase))
            {
                // The map title is the last underscore-separated part of the database file name.
                // Example: "proj_area 1.gdb" gives "area 1", which contains a space and becomes
                // "\"area 1\"". A name without underscores is used whole.
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sDatabase);
                string[] strParts = fileNameWithoutExtension.Split('_');
                string strTitle = string.Empty;
                if (strParts.Length > 0)
                {
                    strTitle = strParts[strParts.Length - 1];
                    // add quotes around the title
                    if (strTitle.Contains(" "))
                    {
                        strTitle = ("\"" + strTitle + "\"");
                    }
                }

                GeoEngine.Core.GXNet.CSYS.SetString("UCEMAP", "TITLE1TXT", strTitle);
            }
		}

        #endregion

        #region UI Helper Functions

        /// <summary>
        /// Function to fill the given list control with appropriate items (lines or channels)
        /// </summary>
        public static void FillListControl(Control listControl, string dbName, DbListTypeEnum type, string defaultValue)
        {
            Ixritra.Desktop.GXNet.CEDB hEDB = null;
            GeoEngine.Core.GXNet.CDB hDB = null;
            GeoEngine.Core.GXNet.CLST hLST = null;

            // Only ComboBoxControl and CheckedListBox are handled; any other control type is
            // neither cleared nor filled.
            if (listControl is ComboBoxControl)
            {
                ((ComboBoxControl)listControl).Items.Clear();
            }
            else if (listControl is CheckedListBox)
            {
                ((CheckedListBox)listControl).Items.Clear();
            }

            try
            {
                // A missing database file leaves the control cleared. There is no catch block, so
                // errors propagate after the finally block has released the list and the lock.
                if (File.Exists(dbName))
                {
                    hEDB = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
                    hDB = hEDB.Lock();
                    hLST = GeoEngine.Core.GXNet.CLST.Create(1024);

                    // The Line case passes 1 to SymbLST and every other type passes 2.
                    if (type == DbListTypeEnum.Line)
                    {
                        hDB.SymbLST(hLST, 1);
                    }
                    else
                    {
                        hDB.SymbLST(hLST, 2);
                    }
                    hLST.Sort(0, 0);

                    string strXChannel = string.Empty;
                    hDB.IGetXYZChan(0, ref strXChannel);
                    string strYChannel = string.Empty;
                    hDB.IGetXYZChan(1, ref strYChannel);

                    // The X and Y channel names are removed for both list types, so a line list
                    // also loses any entry whose name equals the X or Y channel name.
                    int index = hLST.iFindItem(0, strXChannel);
                    if (index != -1)
                    {
                        hLST.DelItem(index);
                    }
                    index = hLST.iFindItem(0, strYChannel);
                    if (index != -1)
                    {
                        hLST.DelItem(index);
                    }

                    if (listControl is ComboBoxControl)
                    {
                        // DefaultValue is set before Init and only if the name is in the list, so
                        // a stale default cannot select a missing item.
                        if (!string.IsNullOrEmpty(defaultValue) &&
                            hLST.iFindItem(0, defaultValue) != -1)
                        {
                            ((ComboBoxControl)listControl).DefaultValue = defaultValue;
                        }
                        ((ComboBoxControl)listControl).Init(hLST, 0);
                    }
                    else if (listControl is CheckedListBox)
                    {
                        // The default for a checked list is a semicolon-separated string, the
                        // format CheckedItemsToString produces. Matching is case-insensitive.
                        // Example: "mag;Grav" checks both "Mag" and "GRAV".
                        List<string> defaultItems = new List<string>();
                        if (!string.IsNullOrEmpty(defaultValue))
                        {
                            string[] defaultItemsArray = defaultValue.Split(';');
                            foreach (string item in defaultItemsArray)
                            {
                                defaultItems.Add(item.ToLower());
                            }
                        }
                        for (int ii = 0; ii < hLST.iSize(); ii++)
                        {
                            string strName = string.Empty;
                            hLST.GtItem(0, ii, ref strName);
                            if (defaultItems.Contains(strName.ToLower()))
                            {
                                ((CheckedListBox)listControl).Items.Add(strName, true);
                            }
                            else
                            {
                                ((CheckedListBox)listControl).Items.Add(strName, false);
                            }
                        }
                    }
                }
            }
            finally 
            {
                if (hLST != null)
                {
                    hLST.Dispose();
                }
                // The lock is released only when Lock returned a database.
                if (hDB != null)
                {
                    hEDB.UnLock();
                }
            }
        }

        /// <summary>
        /// Function to fill the given list control with items from the given string list
        /// </summary>
        public static void FillListControl(Control listControl, GeoEngine.Core.GXNet.CLST hLST, string defaultValue)
        {
            // Unlike the database overload, this one does not own hLST. It sorts the caller's list
            // in place and leaves disposal to the caller.
            if (listControl is ComboBoxControl)
            {
                ((ComboBoxControl)listControl).Items.Clear();
            }
            else if (listControl is CheckedListBox)
            {
                ((CheckedListBox)listControl).Items.Clear();
            }
            // A null or empty list leaves the control cleared.
            if (hLST != null && hLST.iSize() > 0)
            {
                hLST.Sort(0, 0);
                if (listControl is ComboBoxControl)
                {
                    if (!string.IsNullOrEmpty(defaultValue) &&
                        hLST.iFindItem(0, defaultValue) != -1)
                    {
                        ((ComboBoxControl)listControl).DefaultValue = defaultValue;
                    }
                    ((ComboBoxControl)listControl).Init(hLST, 0);
                }
                else if (listControl is CheckedListBox)
                {
                    List<string> defaultItems = new List<string>();
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        string[] defaultItemsArray = defaultValue.Split(';');
                        foreach (string item in defaultItemsArray)
                        {
                            defaultItems.Add(item.ToLower());
                        }
                    }
                    for (int ii = 0; ii < hLST.iSize(); ii++)
                    {
                        string strName = string.Empty;
                        hLST.GtItem(0, ii, ref strName);
                        if (defaultItems.Contains(strName.ToLower()))
                        {
                            ((CheckedListBox)listControl).Items.Add(strName, true);
                        }
                        else
                        {
                            ((CheckedListBox)listControl).Items.Add(strName, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Force extension
        /// </summary>
        /// <remarks>If update = true, control will also get updated.</remarks>
        public static string ForceExtension(FileEditControl fedControl, string extension, bool update)
        {
            string text = string.Empty;
            // GetText serves only to test whether the control has any text. The value used comes
            // from strFilePath.
            fedControl.GetText(ref text);
            if (!string.IsNullOrEmpty(text))
            {
                text = fedControl.strFilePath();
                // Path.GetExtension keeps the dot, so extension must include it, such as ".grd".
                // The comparison ignores case, so "grid.GRD" stays as it is, while "grid.txt"
                // becomes "grid.txt.grd".
                if (string.Compare(Path.GetExtension(text), extension, true) != 0)
                {
                    text += extension;
                }
                if (update)
                {
                    fedControl.SetFilePath(text);
                }
            }

            // Returns an empty string when the control is empty; in that case the control is not
            // updated.
            return text;
        }

        /// <summary>
        /// Check if the x and y channels exist
        /// </summary>
        public static bool DbHasXYChannels(string dbName)
        {
            // Returns false if either the X or the Y channel symbol is -1, or if loading or
            // locking throws.
            bool result = true;
            Ixritra.Desktop.GXNet.CEDB hEDB = null;
            GeoEngine.Core.GXNet.CDB hDB = null;

            try
            {
                hEDB = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
                hDB = hEDB.Lock();
                int ichanx = hDB.GetXYZChanSymb(0);
                int ichany = hDB.GetXYZChanSymb(1);
                if (ichanx == -1 || ichany == -1)
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (hDB != null)
                {
                    hEDB.UnLock();
                }
            }

            return result;

        }

        /// <summary>
        /// Check if the given dataset has the symbol (line or channel) specified
        /// </summary>
        public static bool DbSymbolExists(string dbName, string symbolName, DbListTypeEnum type)
        {
            bool result = true;
            Ixritra.Desktop.GXNet.CEDB hEDB = null;
            GeoEngine.Core.GXNet.CDB hDB = null;

            try
            {
                hEDB = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
                hDB = hEDB.Lock();

                // A type other than Line or Channel leaves iChannel at -1, so the result is false.
                int iChannel = -1;
                if (type == DbListTypeEnum.Line)
                {
                    iChannel = hDB.FindSymb(symbolName, 1);
                }
                else if (type == DbListTypeEnum.Channel)
                {
                    iChannel = hDB.FindSymb(symbolName, 2);
                }

                if (iChannel == -1)
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (hDB != null)
                {
                    hEDB.UnLock();
                }
            }

            return result;
        }

        /// <summary>
        /// This function creates a string list of channel names,
        /// adding on index for array-based channels
        /// </summary>
        public static void DbChanLST(GeoEngine.Core.GXNet.CDB db, GeoEngine.Core.GXNet.CLST lst)
        {
            GeoEngine.Core.GXNet.CLST pLST = null;
            try
            {
                // If either argument is null, nothing happens and lst keeps its contents.
                if (db != null && lst != null)
                {

                    pLST = GeoEngine.Core.GXNet.CLST.Create(4096);
                    string chanName = string.Empty;
                    int iChan = -1;
                    int iSize = 1;

                    // SymbLST fills lst with channel names in column 0 and their symbols, read
                    // back as integers from column 1.
                    db.SymbLST(lst, 2);
                    for (int ii = 0; ii < lst.iSize(); ii++)
                    {
                        lst.GtItem(0, ii, ref chanName);
                        iChan = lst.iGetInt(1, ii);
                        iSize = db.iGetChanArraySize(iChan);

                        // An array channel is expanded to one entry per element. Example: a
                        // three-element channel "Spec" becomes "Spec[0]", "Spec[1]" and "Spec[2]",
                        // each stored with the same channel symbol as text.
                        if (iSize > 1)
                        {
                            //Add on the chan array indices
                            for (int jj = 0; jj < iSize; jj++)
                            {
                                string strChanWithIndex = String.Format("{0}[{1}]",

                                    chanName, jj);
                                if (pLST.iFindItem(0, strChanWithIndex) == -1)
                                {
                                    pLST.AddItem(strChanWithIndex, iChan.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (pLST.iFindItem(0, chanName) == -1)
                            {
                                pLST.AddItem(chanName, iChan.ToString());
                            }
                        }
                    }

                    // The expanded list replaces lst's contents. The temporary list is disposed in
                    // the finally block.
                    lst.Copy(pLST);
                }
            }
            finally
            {
                if (pLST != null)
                {
                    pLST.Dispose();
                }
            }
        }

        /// <summary>
        /// This function creates a new channel and puts the given VV on it
        /// </summary>
        public static void DbCreateAndPopulateChan(GeoEngine.Core.GXNet.CDB hDB, int iGroup,
            string channelName, int channelType, string channelLabel,
            string associatedGroup, GeoEngine.Core.GXNet.CVV hVV)
        {
            // The new channel is locked and stays locked when this method returns; releasing that
            // lock is left to the caller.
            int iChan = hDB.CreateSymb(channelName, 2, 0, channelType);
            hDB.LockSymb(iChan, 1, -1);
            if (!string.IsNullOrEmpty(channelLabel))
            {
                // Only the file-name part of the label is kept, so "dir\\Mag" becomes "Mag".
                hDB.SetChanLabel(iChan, Path.GetFileName(channelLabel));
            }
            if (!string.IsNullOrEmpty(associatedGroup))
            {
                hDB.AssociateClass(iChan, associatedGroup);
            }
            // The vector is written to the given group.
            hDB.PutChanVV(iGroup, iChan, hVV);
        }

        /// <summary>
        /// This function creates a new array channel and puts the given VA on it
        /// </summary>
        public static void DbCreateAndPopulateChan(GeoEngine.Core.GXNet.CDB hDB, int iGroup, 
            string channelName, int channelType, string channelLabel, 
            string associatedGroup, GeoEngine.Core.GXNet.CVA hVA)
        {
            // If the channel exists with a different array width, it is deleted so the channel can
            // be created with the VA's column count. Example: an existing 10-element channel and a
            // 12-column VA cause deletion and recreation with 12 elements.
            int iChan = hDB.FindChan(channelName);
            if (iChan != -1 && hDB.iGetChanArraySize(iChan) != hVA.iCol())
            {
                hDB.LockSymb(iChan, 1, -1);
                hDB.DeleteSymb(iChan);
            }

            iChan = hDB.CreateSymbEx(channelName, 2, 
                0, channelType, (int)hVA.iCol());
            // As in the vector overload, the channel lock is still held on return.
            hDB.LockSymb(iChan, 1, -1);
            if (!string.IsNullOrEmpty(channelLabel))
            {
                hDB.SetChanLabel(iChan, Path.GetFileName(channelLabel));
            }
            if (!string.IsNullOrEmpty(associatedGroup))
            {
                hDB.AssociateClass(iChan, associatedGroup);
            }
            hDB.PutChanVA(iGroup, iChan, hVA);
        }
        #endregion

        #region Ixritra Functions

        /// <summary>
        /// Interactive function to create a background polygon, and calculate background stats within it
        /// </summary>
        public static void GetBackgroundStatsInteractive(string surveyDB, string dataChannel,
                                            out double dataMin, out double dataMax,
                                            out double dataMean, out double dataStDev)
        {
            Ixritra.Desktop.GXNet.CEDB hEDB = Ixritra.Desktop.GXNet.CEDB.Load(surveyDB);
            
            // The outputs keep -1e+32 unless the GX run returns 0.
            dataMin = -1e+32;
            dataMax = -1e+32;
            dataMean = -1e+32;
            dataStDev = -1e+32;
            
            GeoEngine.Core.GXNet.CSYS.SetString("UCEWINDOWSTATS", "GDB", surveyDB);
            String outputfile = "";
            GeoEngine.Core.GXNet.CSYS.GtString("UCEWINDOWSTATS", "FILE", ref outputfile);
            // The output file name is taken from the UCEWINDOWSTATS group, or ".\\stats.txt" if
            // none is set, and written back. Any old copy is deleted so stale results cannot be
            // read.
            if (outputfile.Length == 0)
                outputfile = ".\\stats.txt";

            GeoEngine.Core.GXNet.CSYS.SetString("UCEWINDOWSTATS", "FILE", outputfile);
            if (GeoEngine.Core.GXNet.CSYS.iFileExist(outputfile) == (int)BoolEnum.B_TRUE)
                GeoEngine.Core.GXNet.CSYS.iDeleteFile(outputfile);
            GeoEngine.Core.GXNet.CSYS.SetString("UCEWINDOWSTATS", "PLYSAVE", "UceWinSt.ply");
            GeoEngine.Core.GXNet.CSYS.SetString("UCEWINDOWSTATS", "PLYUSE", "");
            GeoEngine.Core.GXNet.CSYS.SetInt("UCEWINDOWSTATS", "USECHAN", 2);
            GeoEngine.Core.GXNet.CSYS.SetString("UCEWINDOWSTATS", "SELECTED", dataChannel);
            GeoEngine.Core.GXNet.CSYS.SetInt("UCEWINDOWSTATS", "HIST", 0);
            // A return of 1 shows the most recent error message and clears the error list. A
            // return of 0 reads the results. Any other return leaves the outputs at their initial
            // values.
            int GXRetVal = GeoEngine.Core.GXNet.CSYS.iRunGX("ucewindowstats");
            if (GXRetVal == 1)
            {
                String strErrMsg = string.Empty;
                GeoEngine.Core.GXNet.CSYS.IGetErrorMessageAP(GeoEngine.Core.GXNet.CSYS.iNumErrorsAP() - 1, ref strErrMsg);
                GeoEngine.Core.GXNet.CSYS.iClearErrAP();
                
                GeoEngine.Core.GXNet.CSYS.DisplayMessage("Background Stats", strErrMsg);
            }
            else if (GXRetVal == 0)
            {
                // The results are read from the UCENOISEST group, not from the UCEWINDOWSTATS
                // group that was set above.
                dataMin = GeoEngine.Core.GXNet.CSYS.rGetReal("UCENOISEST", "RMIN");
                dataMax = GeoEngine.Core.GXNet.CSYS.rGetReal("UCENOISEST", "RMAX");
                dataMean = GeoEngine.Core.GXNet.CSYS.rGetReal("UCENOISEST", "RMEAN");
                dataStDev = GeoEngine.Core.GXNet.CSYS.rGetReal("UCENOISEST", "RDEV");
                
            }
        }

        /// <summary>
        /// Interactive function to create a background polygon, and calculate background stats within it
        /// </summary>
        public static void GetBackgroundStatsInteractive(string surveyGRD,
                                            out double dataMin, out double dataMax,
                                            out double dataMean, out double dataStDev)
        {
            int iNumParts;
            int iPoints;
            string tempPolyFile = "_temp.ply";
            string tempGridFile = "_temp.grd";
            GeoEngine.Core.GXNet.CVV xx = null;
            GeoEngine.Core.GXNet.CVV yy = null;
            GeoEngine.Core.GXNet.CPLY poly = null;
            Ixritra.Desktop.GXNet.CEMAP hMAP = null;

            dataMin = -1e+32;
            dataMax = -1e+32;
            dataMean = -1e+32;
            dataStDev = -1e+32;

            try
            {
                string surveyName = string.Empty;
                // The map file name is derived from the grid path with a .map extension, and the
                // grid image is drawn into it.
                GeoEngine.Core.GXNet.CSTR.IFileNamePart(surveyGRD, ref surveyName, 6);

                string surveyMap = string.Empty;
                GeoEngine.Core.GXNet.CSTR.IFileExt(surveyName, "map", ref surveyMap, (int)BoolEnum.B_TRUE);

                // The GRIDIMG1 group is saved before it is overridden and restored after the run,
                // so the user's settings survive.
                GetWorkspaceParameters("GRIDIMG1");
                GeoEngine.Core.GXNet.CSYS.SetInt("GRIDIMG1", "NEW", (int)BoolEnum.B_TRUE);
                GeoEngine.Core.GXNet.CSYS.SetString("GRIDIMG1", "GRID", surveyGRD);
                GeoEngine.Core.GXNet.CSYS.SetString("GRIDIMG1", "COLOR", "colour.tbl");
                GeoEngine.Core.GXNet.CSYS.SetString("DEFMAP", "NEWMAP", surveyMap);

                int iRet = GeoEngine.Core.GXNet.CSYS.iRunGX("gridimg1");
                // Only negative return values abort; other results continue to loading the map.
                if (iRet < 0)
                {
                    GeoEngine.Core.GXNet.CSYS.Abort("Failed to put grid on map using gridimg1.gx.");
                }

                SetWorkspaceParameters("GRIDIMG1");

                hMAP = Ixritra.Desktop.GXNet.CEMAP.Load(surveyMap);
                hMAP.Redraw();
                // The "*data" view is made current so the digitised points are taken in that view.
                hMAP.iSetCurrentView("*data");
                hMAP.SetWindowState(0);

                poly = GeoEngine.Core.GXNet.CPLY.Create();
                xx = GeoEngine.Core.GXNet.CVV.Create(1, 0);
                yy = GeoEngine.Core.GXNet.CVV.Create(1, 0);

                GeoEngine.Core.GXNet.CSYS.DisplayMessage("Define polygon", "Enter points on polygon (ESC to finish)");
                iRet = hMAP.iGetPolyLine("Click on polygon corners, ESC when done...", xx, yy);
                // Processing goes ahead when digitising returns 0, or when it does not and the
                // user confirms the question anyway.
                if ((iRet == 0) || (GeoEngine.Core.GXNet.CSYS.iDisplayQuestion("OK to process with the digitized polygon?", "Yes to continue, No to quit!") == (int)BoolEnum.B_TRUE))
                {
                    iPoints = (int)xx.iLength();
                    // A polygon needs at least three vertices; fewer shows a message and leaves
                    // the outputs at -1e+32.
                    if (iPoints >= 3)
                    {
                        poly.AddPolygonEx(xx, yy, 0);
                        // The existing temporary polygon file is deleted only when both calls
                        // return the values shown, before the new polygon is saved under the same
                        // name.
                        if ((GeoEngine.Core.GXNet.CSTR.iStrMin(ref tempPolyFile) == 0) && (GeoEngine.Core.GXNet.CSYS.iFileExist(tempPolyFile) == (int)BoolEnum.B_TRUE))
                        {
                            GeoEngine.Core.GXNet.CSYS.iDeleteFile(tempPolyFile);
                        }
                        poly.SaveTable(tempPolyFile);

                        GetWorkspaceParameters("GRIDMASK");
                        GeoEngine.Core.GXNet.CSYS.SetString("GRIDMASK", "GRDIN", surveyGRD);
                        GeoEngine.Core.GXNet.CSYS.SetString("GRIDMASK", "GRDOUT", tempGridFile);
                        GeoEngine.Core.GXNet.CSYS.SetString("GRIDMASK", "POLY", tempPolyFile);
                        // With MASKOPT "OUTSIDE", masking writes the grid restricted by the
                        // polygon to a temporary grid without resizing it, and the statistics are
                        // then taken from that temporary grid.
                        GeoEngine.Core.GXNet.CSYS.SetString("GRIDMASK", "MASKOPT", "OUTSIDE");
                        GeoEngine.Core.GXNet.CSYS.SetString("GRIDMASK", "RESIZE", "NO");
                        iRet = GeoEngine.Core.GXNet.CSYS.iRunGX("gridmask");
                        if (iRet < 0)
                        {
                            GeoEngine.Core.GXNet.CSYS.Abort("Failed to run statistic.");
                        }
                        SetWorkspaceParameters("GRIDMASK");

                        iNumParts = 0;
                        // iNumParts is passed for both count arguments, so whichever is written
                        // last wins, and neither count is used afterwards.
                        GeoEngine.Core.GXNet.CIMU.GridStatExt(tempGridFile, 0, ref iNumParts, ref iNumParts, ref dataMin, ref dataMax, ref dataMean, ref dataStDev);
                    }
                    else
                    {
                        GeoEngine.Core.GXNet.CSYS.DisplayMessage("Background Stats", "Not Enough Points to make polygon (at least 3 points)....");
                    }
                }
                // Remove the map, don't need it any more.
                if (Ixritra.Desktop.GXNet.CEMAP.iLoaded(surveyMap) == (int)(BoolEnum.B_TRUE))
                {
                    Ixritra.Desktop.GXNet.CEMAP.UnLoad(surveyMap);
                }
            }
            finally 
            {
                if (xx != null)
                {
                    xx.Dispose();
                }
                if (yy != null)
                {
                    yy.Dispose();
                }
                if (poly != null)
                {
                    poly.Dispose();
                }
            }
        }

        /// <summary>
        /// Function to get the unit factor for the given unit
        /// </summary>
        public static bool GetUnitFactor(ref string unit, out double factor)
        {
            // Returns false, with factor -1e+32 and unit unchanged, when the unit is found in
            // neither column. There is no catch, so table errors propagate.
            factor = -1e+32;
            bool result = true;
            GeoEngine.Core.GXNet.CLTB lookupTable = null;
            try
            {
                lookupTable = GeoEngine.Core.GXNet.CLTB.Create(
                                                "units",
                                                (int)BoolEnum.B_FALSE,
                                                (int)BoolEnum.B_TRUE,
                                                "");

                // Column 0 is searched first and column 2 second; the factor comes from column 3
                // of the matching row.
                int row = lookupTable.iSearch(0, 0, unit);
                if (row == -1)
                {
                    // search the unit column
                    int index = lookupTable.iSearch(0, 2, unit);
                    if (index == -1)
                    {
                        result = false;
                    }
                    else
                    {
                        // use first item in this row
                        lookupTable.IGetString(index, 0, ref unit);
                        factor = lookupTable.rGetReal(index, 3);
                    }
                }
                else
                {
                    factor = lookupTable.rGetReal(row, 3);
                }
            }
            finally
            {
                if (lookupTable != null)
                {
                    lookupTable.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// This function gets the description for the given unit
        /// </summary>
        public static string GetUnitDescription(string unit)
        {
            string result = string.Empty;
            GeoEngine.Core.GXNet.CLTB lookupTable = null;
            try
            {
                lookupTable = GeoEngine.Core.GXNet.CLTB.Create(
                                                "units",
                                                (int)BoolEnum.B_FALSE,
                                                (int)BoolEnum.B_TRUE,
                                                "");

                // The description is column 2 of the row whose column 0 matches. No match, or any
                // error, returns an empty string.
                int row = lookupTable.iSearch(0, 0, unit);
                if (row != -1)
                {
                    lookupTable.IGetString(row, 2, ref result);
                }
            }
            catch
            { }
            finally
            {
                if (lookupTable != null)
                {
                    lookupTable.Dispose();
                }
            }

            return result;
        }
        #endregion

        #region Misc UI Functions
        /// <summary>
        /// Extract unit from the given string
        /// </summary>
        public static string GetUnitFromText(string textWithUnit)
        {
            string result = string.Empty;
            // Takes the text between the last "(" and the last ")". Example: "Depth (m)" gives
            // "m". If either bracket is missing, the result is empty.
            int iFirstIndex = textWithUnit.LastIndexOf('(');
            int iSecondIndex = textWithUnit.LastIndexOf(')');
            if (iFirstIndex != -1 && iSecondIndex != -1)
            {
                result = textWithUnit.Substring(iFirstIndex + 1, iSecondIndex - iFirstIndex - 1);
            }
            return result;
        }

        /// <summary>
        /// Convert selected items in the checked list box to a semi-colon delimited string
        /// </summary>
        public static string CheckedItemsToString(CheckedListBox listBox)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < listBox.CheckedItems.Count; i++)
            {
                // Every item gets a trailing semicolon, and the last one is trimmed off. Example:
                // A and B give "A;B"; no checked items give "". This is the format the
                // FillListControl overloads split.
                sb.AppendFormat("{0};", listBox.CheckedItems[i]);
            }
            if (sb.Length > 0)
            {
                sb.Length -= 1;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Get azimuth of the line between the two given points
        /// </summary>
        public static double GetLineAngle(double x1, double y1, double x2, double y2)
        {
            // Returns an azimuth in radians, measured from +Y towards +X, in the range 0 to 2π.
            double dLineAngle;
            double dXDiff = x2 - x1;
            double dYDiff = y2 - y1;
            // Horizontal lines: positive dx gives π/2, and zero or negative dx gives 3π/2, so two
            // identical points also give 3π/2.
            if (dYDiff == 0.0)
            {
                if (dXDiff > 0)
                {
                    dLineAngle = Math.PI / 2.0;
                }
                else
                {
                    dLineAngle = Math.PI * 3.0 / 2.0;
                }
            }
            else
            {
                // Atan(dx/dy) lies between -π/2 and π/2. Example: (0,0) to (1,-1) gives atan(-1) =
                // -π/4, plus π, which is 3π/4.
                dLineAngle = System.Math.Atan(dXDiff / dYDiff);
                if (dYDiff < 0)
                {
                    dLineAngle = dLineAngle + System.Math.PI;
                }
                else if (dXDiff < 0)
                {
                    // When dy is positive and dx negative, Atan is negative, so 2π is added.
                    // Example: (0,0) to (-1,1) gives -π/4 + 2π = 7π/4.
                    dLineAngle = dLineAngle + 2 * System.Math.PI;
                }
            }

            return dLineAngle;
        }

        /// <summary>
        /// Get name of the parameter, based on the given control
        /// </summary>
        public static string GetGXParameterName(INI ini, BaseControl ctrl)
        {
            // String parameters are searched first, then real, then integer ones, and the first
            // buddy-control name that matches, ignoring case, wins. An empty string means no
            // parameter is bound to the control.
            string result = string.Empty;
            foreach (StringParameter parameter in ini.StringParameters)
            {
                if (string.Compare(parameter.BuddyControl.Name, ctrl.Name, true) == 0)
                {
                    result = parameter.Name;
                    break;
                }
            }
            if (string.IsNullOrEmpty(result))
            {
                foreach (RealParameter parameter in ini.RealParameters)
                {
                    if (string.Compare(parameter.BuddyControl.Name, ctrl.Name, true) == 0)
                    {
                        result = parameter.Name;
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(result))
            {
                foreach (IntParameter parameter in ini.IntParameters)
                {
                    if (string.Compare(parameter.BuddyControl.Name, ctrl.Name, true) == 0)
                    {
                        result = parameter.Name;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get currently set access database
        /// </summary>
        public static string GetAccessDatabase()
        {
            string result = string.Empty;
            GeoEngine.Core.GXNet.CSYS.GtString( "UCESETUP", "DIDDB", ref result );
            // A path that is set but no longer exists on disk is returned as empty, so callers
            // only see an existing file or nothing.
            if (!string.IsNullOrEmpty(result) && !File.Exists(result))
            {
                result = string.Empty;
            }

            return result;
        }

        public static DialogResult ShowMessage(string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult result = DialogResult.None;
            // Interactive sessions get a standard message box. Otherwise the call goes through the
            // system display functions.
            if (GeoEngine.Core.GXNet.CSYS.iInteractive() == (int)BoolEnum.B_TRUE)
            {
                result = MessageBox.Show(text, caption, buttons, icon);
            }
            else
            {
                // In that branch, button sets other than OK, YesNo and YesNoCancel show nothing
                // and return DialogResult.None.
                if (buttons == MessageBoxButtons.OK)
                {
                    GeoEngine.Core.GXNet.CSYS.DisplayMessage(caption, text);
                    result = DialogResult.OK;
                }
                else if (buttons == MessageBoxButtons.YesNo)
                {
                    int ii = GeoEngine.Core.GXNet.CSYS.iDisplayQuestion(caption, text);
                    if (ii == (int)BoolEnum.B_TRUE)
                    {
                        result = DialogResult.Yes;
                    }
                    else
                    {
                        result = DialogResult.No;
                    }
                }
                else if(buttons == MessageBoxButtons.YesNoCancel)
                {
                    int ii = GeoEngine.Core.GXNet.CSYS.iDisplayQuestionWithCancel(caption, text);
                    // 0 maps to No, 1 maps to Yes, and any other value maps to Cancel.
                    if (ii == 0)
                    {
                        result = DialogResult.No;
                    }
                    else if (ii == 1)
                    {
                        result = DialogResult.Yes;
                    }
                    else
                    {
                        result = DialogResult.Cancel;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get the file name and extension separately
        /// </summary>
        public static void GetFileNameAndExtension(string filePath, out string fileName, out string fileExtension)
        {
            fileName = Path.GetFileNameWithoutExtension(filePath);
            fileExtension = Path.GetExtension(filePath);
            // The extension comes back upper-case without its dot: "survey.gdb" gives "survey" and
            // "GDB", and "survey" gives "NO_EXT".
            if(string.IsNullOrEmpty(fileExtension))
            {
                fileExtension = "NO_EXT";
            }
            else
            {
                fileExtension = fileExtension.Substring(1).ToUpper();
            }
        }

        /// <summary>
        /// Function to fill the given list control with appropriate items (lines or channels)
        /// </summary>
        public static void FillListControl(Control listControl, string dbName, 
            GdbSymbEnum type, string defaultValue, bool bSortList, bool includeXY)
        {
            // Unlike the older overload, this one relies on GetSymbList, can skip sorting, and can
            // keep X and Y.
            GeoEngine.Core.GXNet.CLST hLST = null;

            if (listControl is ComboBoxControl)
            {
                ((ComboBoxControl)listControl).Items.Clear();
            }
            else if (listControl is CheckedListBox)
            {
                ((CheckedListBox)listControl).Items.Clear();
            }

            try
            {
                if (File.Exists(dbName))
                {
                    // GetSymbList hands over ownership of the new list; it is disposed in the
                    // finally block here.
                    hLST = uceutils.GetSymbList(dbName, type, includeXY);

                    if (bSortList)
                    {
                        hLST.Sort(0, 0);
                    }
                    // Items are added directly, and the default is selected with SetName only if
                    // it is in the list.
                    if (listControl is ComboBoxControl)
                    {
                        for (int ii = 0; ii < hLST.iSize(); ii++)
                        {
                            string strName = string.Empty;
                            hLST.GtItem(0, ii, ref strName);
                            ((ComboBoxControl)listControl).Items.Add(strName);
                        }
                        if(!string.IsNullOrEmpty(defaultValue) && 
                            hLST.iFindItem(0, defaultValue) != -1)
                        {
                            ((ComboBoxControl)listControl).SetName(defaultValue);
                        }
                    }
                    else if (listControl is CheckedListBox)
                    {
                        List<string> defaultItems = new List<string>();
                        if (!string.IsNullOrEmpty(defaultValue))
                        {
                            string[] defaultItemsArray = defaultValue.Split(';');
                            foreach (string item in defaultItemsArray)
                            {
                                defaultItems.Add(item.ToLower());
                            }
                        }
                        for (int ii = 0; ii < hLST.iSize(); ii++)
                        {
                            string strName = string.Empty;
                            hLST.GtItem(0, ii, ref strName);
                            if (defaultItems.Contains(strName.ToLower()))
                            {
                                ((CheckedListBox)listControl).Items.Add(strName, true);
                            }
                            else
                            {
                                ((CheckedListBox)listControl).Items.Add(strName, false);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (hLST != null)
                {
                    hLST.Dispose();
                }
            }
        }

        #endregion

        #region Ixritra Database Wrapper functions

        /// <summary>
        /// This function is used to return a string list of channel names (optionally excluding XY channels) 
        /// or line names from the given dataset. Channels can be restricted to array-based or numeric non-array ones.
        /// </summary>
        public static GeoEngine.Core.GXNet.CLST GetSymbList(string dbName, GdbSymbEnum type, bool includeXY)
        {
            // The returned list belongs to the caller, who must dispose it. Only the temporary
            // filter list and the database handle are released here.
            GeoEngine.Core.GXNet.CLST pLST = null;
            GeoEngine.Core.GXNet.CLST hLST = null;
            Ixritra.Desktop.GXNet.CEDB hEDB = null;
            GeoEngine.Core.GXNet.CDB hDB = null;

            try
            {
                // A database already loaded in the desktop is locked through its desktop handle;
                // otherwise it is opened directly by file with the fixed arguments shown.
                if (Ixritra.Desktop.GXNet.CEDB.iLoaded(dbName) == (int)BoolEnum.B_TRUE)
                {
                    hEDB = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
                    hDB = hEDB.Lock();
                }
                else
                {
                    hDB = GeoEngine.Core.GXNet.CDB.Open(dbName, "SUPER", "");
                }
                hLST = GeoEngine.Core.GXNet.CLST.Create(1024);

                if (type == GdbSymbEnum.Line)
                {
                    hDB.SymbLST(hLST, 1);
                }
                else if (type == GdbSymbEnum.SelectedLine)
                {
                    // Only the currently selected lines are listed.
                    hDB.SelectedLineLST(hLST);
                }
                else
                {
                    hDB.SymbLST(hLST, 2);
                    // Removing X and Y applies only to the channel types, not to the line lists.
                    if (!includeXY)
                    {
                        // Remove X and Y channels from list
                        string xChannel = string.Empty;
                        hDB.IGetXYZChan(0, ref xChannel);
                        string yChannel = string.Empty;
                        hDB.IGetXYZChan(1, ref yChannel);
                        int index = hLST.iFindItem(0, xChannel);
                        if (index != -1)
                        {
                            hLST.DelItem(index);
                        }
                        index = hLST.iFindItem(0, yChannel);
                        if (index != -1)
                        {
                            hLST.DelItem(index);
                        }
                    }

                    // Keeps only channels with more than one element. The filtered list then
                    // replaces hLST's contents.
                    if (type == GdbSymbEnum.ArrayChannel)
                    {
                        pLST = GeoEngine.Core.GXNet.CLST.Create(4096);
                        for (int ii = 0; ii < hLST.iSize(); ii++)
                        {
                            int iChan = hLST.iGetInt(1,ii);
                            if (hDB.iGetChanArraySize(iChan) > 1)
                            {
                                string chanName = string.Empty;
                                hLST.GtItem(0, ii, ref chanName);
                                pLST.AddItem(chanName, iChan.ToString());
                            }
                        }
                        hLST.Copy(pLST);
                    }
                    else if (type == GdbSymbEnum.NumericNonArrayChannel)
                    {
                        pLST = GeoEngine.Core.GXNet.CLST.Create(4096);
                        for (int ii = 0; ii < hLST.iSize(); ii++)
                        {
                            int iChan = hLST.iGetInt(1, ii);
                            // Keeps single-element channels whose type code is zero or more.
                            if (hDB.iGetChanType(iChan) >= 0 && 
                                hDB.iGetChanArraySize(iChan) == 1)
                            {
                                string chanName = string.Empty;
                                hLST.GtItem(0, ii, ref chanName);
                                pLST.AddItem(chanName, iChan.ToString());
                            }
                        }
                        hLST.Copy(pLST);
                    }
                }
            }
            finally
            {
                if (pLST != null)
                {
                    pLST.Dispose();
                }
                if (hDB != null)
                {
                    // Unlocks only when the desktop handle exists and is still locked, then
                    // disposes the database handle in both the loaded and the opened case.
                    if (hEDB != null && hEDB.iIsLocked() == (int)BoolEnum.B_TRUE)
                    {
                        hEDB.UnLock();
                    }
                    hDB.Dispose();
                }
            }

            return hLST;
        }

        /// <summary>
        /// Compare coordinate systems of the two databases
        /// </summary>
        public static bool CompareIpj(string db1Name, string db2Name)
        {
            bool result = false;
            Ixritra.Desktop.GXNet.CEDB hEDB1 = null;
            Ixritra.Desktop.GXNet.CEDB hEDB2 = null;
            GeoEngine.Core.GXNet.CDB hGDB1 = null;
            GeoEngine.Core.GXNet.CDB hGDB2 = null;
            GeoEngine.Core.GXNet.CIPJ hIPJ1 = null;
            GeoEngine.Core.GXNet.CIPJ hIPJ2 = null;

            try
            {
                if (Ixritra.Desktop.GXNet.CEDB.iLoaded(db1Name) == (int)BoolEnum.B_TRUE)
                {
                    hEDB1 = Ixritra.Desktop.GXNet.CEDB.Load(db1Name);
                    hGDB1 = hEDB1.Lock();
                }
                else
                {
                    hGDB1 = GeoEngine.Core.GXNet.CDB.Open(db1Name, "SUPER", "");
                }
                // The coordinate system is read from each database's X channel.
                int xChannel1 = hGDB1.GetXYZChanSymb(0);

                if (Ixritra.Desktop.GXNet.CEDB.iLoaded(db2Name) == (int)BoolEnum.B_TRUE)
                {
                    hEDB2 = Ixritra.Desktop.GXNet.CEDB.Load(db2Name);
                    hGDB2 = hEDB2.Lock();
                }
                else
                {
                    hGDB2 = GeoEngine.Core.GXNet.CDB.Open(db2Name, "SUPER", "");
                }
                int xChannel2 = hGDB2.GetXYZChanSymb(0);

                hIPJ1 = GeoEngine.Core.GXNet.CIPJ.Create();
                hGDB1.GetIPJ(xChannel1, hIPJ1);

                hIPJ2 = GeoEngine.Core.GXNet.CIPJ.Create();
                hGDB2.GetIPJ(xChannel2, hIPJ2);

                // The result is true only if the system reports both coordinate systems as the
                // same. Exceptions propagate after cleanup.
                if (hIPJ1.iCoordinateSystemsAreTheSame(hIPJ2) == (int)BoolEnum.B_TRUE)
                {
                    result = true;
                }
            }
            finally
            {
                if (hIPJ1 != null)
                {
                    hIPJ1.Dispose();
                }
                if (hIPJ2 != null)
                {
                    hIPJ2.Dispose();
                }
                if (hGDB1 != null)
                {
                    // The loaded state is checked again before unlocking, so a database opened
                    // directly is only disposed.
                    if (Ixritra.Desktop.GXNet.CEDB.iLoaded(db1Name) == (int)BoolEnum.B_TRUE && hEDB1.iIsLocked() == (int)BoolEnum.B_TRUE)
                    {
                        hEDB1.UnLock();
                    }
                    hGDB1.Dispose();
                }
                if (hGDB2 != null)
                {
                    if (Ixritra.Desktop.GXNet.CEDB.iLoaded(db2Name) == (int)BoolEnum.B_TRUE && hEDB2.iIsLocked() == (int)BoolEnum.B_TRUE)
                    {
                        hEDB2.UnLock();
                    }
                    hGDB2.Dispose();
                }
            }
           
            return result;
        }

        /// <summary>
        /// This function gets the unit for the given dataset
        /// </summary>
        public static string GetGdbUnit(string dbName)
        {
            string result = string.Empty;
            Ixritra.Desktop.GXNet.CEDB hXDBEDB = null;
            GeoEngine.Core.GXNet.CDB hGDB = null;
            try
            {
                if (Ixritra.Desktop.GXNet.CEDB.iLoaded(dbName) == (int)BoolEnum.B_TRUE)
                {
                    hXDBEDB = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
                    hGDB = hXDBEDB.Lock();
                }
                else
                {
                    hGDB = GeoEngine.Core.GXNet.CDB.Open(dbName, "SUPER", "");
                }
                // The unit reported is the X channel's unit. An empty string is returned if none
                // is set.
                int iChannel = hGDB.GetXYZChanSymb(0);
                hGDB.IGetChanUnit(iChannel, ref result);
            }
            finally
            {
                if (hGDB != null)
                {
                    // The same unlock-then-dispose cleanup as GetSymbList, keyed on whether the
                    // database is loaded in the desktop.
                    if (Ixritra.Desktop.GXNet.CEDB.iLoaded(dbName) == (int)BoolEnum.B_TRUE && hXDBEDB.iIsLocked() == (int)BoolEnum.B_TRUE)
                    {
                        hXDBEDB.UnLock();
                    }
                    hGDB.Dispose();
                }
            }

            return result;
        }

        #endregion

    }
}
