/*
 * Imports one sectioned text file into project files. It first splits the file at header lines
 * into one file per section in the working directory, then turns each section into databases,
 * polygon tables, maps or a stored parameter string, and writes a text report. Run shows the
 * dialog, or loads saved settings when not interactive. On OK, Execute opens the shared reader,
 * ReadSection walks the headers recursively through ReadText or ReadBinary, and Import passes each
 * section type to ImportData. The vspSections table is filled while splitting and read while
 * importing; globalIPJ, set by the projection section, is reused by later steps. Every step
 * appends to reportString, which is saved to the report file and then copied into the QC report.
 */
namespace Ixritra.GX.CS.SELLANO
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using GeoEngine.Core.GXNet;
    using Ixritra.GX.Controls;
    using Ixritra.GX.Controls.Helpers;
    using Ixritra.GX.Controls.ControlsDefinition;
    using Ixritra.Desktop.GXNet;
    using System.Collections.Generic;
    using Ixritra.GX.CS.SELLANO.Properties;
    using System.Text.RegularExpressions;
    using System.Text;

    public class UceVspImport : BaseForm
    {
        //Shapefile default channel names
        private const string xChanName = "X";
        private const string yChanName = "Y";
        /// <summary>
        /// The begin and end coordinate names are the channels ReshapeDb reads from a
        /// shapefile-imported database to chain segments back into lines.
        /// </summary>
        private const string xBegChanName = "XBEG";
        private const string yBegChanName = "YBEG";
        private const string xEndChanName = "XEND";
        private const string yEndChanName = "YEND";
        /// <summary>
        /// When this channel exists, the first value on the line sets the width of every rebuilt
        /// line; otherwise ReshapeDb uses a width of 2.
        /// </summary>
        private const string widthChanName = "WIDTH";

        //DB channel names
        private const string responseChanName = "Detector_Response";
        /// <summary>
        /// Both names are prefixes for extra data channels, with the column index appended: three
        /// extra COG columns become COG_Data0, COG_Data1 and COG_Data2, and target columns become
        /// Detector_Response0 and so on.
        /// </summary>
        private const string cogDataChanName = "COG_Data";

        //Report text file name
        private const string reportFile = "UceVspImport.txt";

        //GX parameter names
        private const string transectWidthGXParameterName = "TRANSECT_WIDTH";
        private const string transectWidthUnitsGXParameterName = "TRANSECT_WIDTHUNITS";
        private const string cogWidthGXParameterName = "COG_WIDTH";
        private const string cogWidthUnitsGXParameterName = "COG_WIDTHUNITS";

        //Error messages
        private const string errorMsgInteger = "\"{0}\" should be an integer.";

        #region Class member variables

        /// <summary>
        /// Collects report lines from every import step in the order they run. Import writes the
        /// whole text to the report file, and AddToReport reads that file back line by line.
        /// </summary>
        private StringBuilder reportString = new StringBuilder();
        private System.ComponentModel.IContainer components;
        PanelControl m_panelButtons;
        ButtonControl m_btnOK;
        ButtonControl m_btnCancel;
        private LabelControl lblData;
        private FileEditControl fedData;
        /// <summary>
        /// Binds the data file control to the INPUTDATAFILE string parameter in the UCEVSP group.
        /// The OK handler saves control values through it, and non-interactive runs load the
        /// controls from it.
        /// </summary>
        private INI ini;

        /// <summary>
        /// Filled by CSYS.iGetTimer: once when Execute starts reading and again after importing.
        /// The pair is then passed to the QC report header.
        /// </summary>
        private double startTime;
        private double elapsedTime;

        /// <summary>
        /// Path taken from fedData in Execute. GenerateName builds output names from its base name,
        /// and AddToReport lists it in the QC report.
        /// </summary>
        private string inputFileName;
        /// <summary>
        /// Shared by Execute, ReadSection, ReadText and ReadBinary, so each section reader
        /// continues from the line where the previous one stopped. Execute closes it once every
        /// section has been split out.
        /// </summary>
        private StreamReader inputFileReader;

        /// <summary>
        /// Holds one entry per data type, all created in InitializeForm so FillSectionInfo and
        /// Import can index any type without a missing-key error. FillSectionInfo records here
        /// which section files were written for each type.
        /// </summary>
        private SortedList<VspDataTypeEnum, DataTypeInfo> vspSections;
        /// <summary>
        /// Upper-case channel names that ReshapeDb leaves out when it copies extra channels into
        /// the rebuilt database. Names are compared after ToUpper, so 'xbeg' is left out too. WIDTH
        /// is not in this list, so a WIDTH channel is copied as extra data as well as being read
        /// for the line width.
        /// </summary>
        private List<string> shpfileDefaultChans;
        /// <summary>
        /// Projection read from the projection section. When set, it takes precedence over unit
        /// codes for area tables and databases, and ImportBinary writes it as a .prj file beside
        /// the shapefile. Dispose releases it.
        /// </summary>
        private CIPJ globalIPJ;

        #endregion

        #region Constructors and Destructors

        public UceVspImport()
        {
            InitializeComponent();
        }

        public UceVspImport(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The 'OK' button was pressed
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult to None keeps the modal dialog open, so the user can
                // correct the fields before trying again.
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Control values are saved only after validation passes, so a rejected dialog
                // leaves the stored settings as they were.
                ini.SyncDiskToMatchCurrentControls();
            }
            catch (Exception ex)
            {
                // An empty message shows no box, but the error state is still cleared and the
                // dialog stays open.
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        #endregion
        
        #region Other Routines

        /// <summary>
        /// globalIPJ is disposed on both the disposing and the finalizer path. Designer components
        /// are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (globalIPJ != null)
            {
                globalIPJ.Dispose();
            }

            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run before any section is read. It replaces vspSections with six empty entries, so
        /// each Run starts with no sections recorded, even on a form that was used before.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            vspSections = new SortedList<VspDataTypeEnum, DataTypeInfo>();
            vspSections.Add(VspDataTypeEnum.Parameters, new DataTypeInfo());
            vspSections.Add(VspDataTypeEnum.Transect, new DataTypeInfo());
            vspSections.Add(VspDataTypeEnum.Target, new DataTypeInfo());
            vspSections.Add(VspDataTypeEnum.COG, new DataTypeInfo());
            vspSections.Add(VspDataTypeEnum.Area, new DataTypeInfo());
            vspSections.Add(VspDataTypeEnum.Projection, new DataTypeInfo());

            // X1 to Y4 and the begin and end names are included here, so ReshapeDb does not copy
            // them as extra data channels.
            shpfileDefaultChans = new List<string>() { xChanName, yChanName, "X1", "Y1", "X2", "Y2", "X3", "Y3", "X4", "Y4", xBegChanName, yBegChanName, xEndChanName, yEndChanName };
        }

        /// <summary>
        /// Called by the main 'OK' button code to validate the dialog data. This is typically to validate
        /// dependent fields. Return true if valid.
        /// </summary>
        /// <returns>True if the dialog data is valid.</returns>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool bValidated = true;
            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
            {
                bValidated = false;
            }
            return bValidated;
        }

        [CGXAttribute("")]
        public void Run()
        {
            System.Windows.Forms.DialogResult dlgResult = DialogResult.OK;
            try
            {
                InitializeForm();

                // Non-interactive runs skip the dialog entirely, so the OK handler's validation
                // and saving never run for them.
                if (0 != CSYS.iInteractive())
                {
                    dlgResult = this.ShowDialog();
                }
                else
                {
                    // Loads the saved INPUTDATAFILE value into fedData, which Execute then reads
                    // as the input path.
                    ini.RefreshControls();
                }
            }
            catch (System.ApplicationException exc)
            {
                // An ApplicationException with a message aborts the run; one with an empty message
                // is treated as a cancel, so Execute is skipped.
                if (exc.Message.Length > 0)
                {
                    CSYS.Abort(exc.Message);
                }
                else
                {
                    dlgResult = DialogResult.Cancel;
                }
            }
            catch (System.Exception exc)
            {
                // Any other exception during setup aborts, with the form name included in the
                // message.
                CSYS.Abort("Failure in the \"" + Name + "\" GX.NET Form (" + exc.Message + ")");
            }

            if (dlgResult == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception exc)
                {
                    // An exception with an empty message ends the run silently; otherwise the run
                    // aborts with that message.
                    if (exc.Message.Length > 0)
                    {
                        CSYS.Abort(exc.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the input into section files, imports them and writes the reports. The reader
        /// must be opened, positioned on the first header and fully consumed by ReadSection before
        /// Import runs, because Import reads only the section files.
        /// </summary>
        private void Execute()
        {
            string strError = string.Empty;
            
            // Validated again here because non-interactive runs never pass through the OK handler.
            if (!bValidateDialog(ref strError, false))
            {
                CSYS.Abort(strError);
            }

            //Start timer. This will be used for load time calculation
            CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

            inputFileName = fedData.strFilePath();

            inputFileReader = File.OpenText(inputFileName);

            string strLine = string.Empty;
            // Lines before the first header are skipped. strLine ends up holding that header,
            // which ReadSection needs to learn the first section's type and format.
            while ((strLine = inputFileReader.ReadLine()) != null)
            {
                if (IsHeader(strLine))
                {
                    break;
                }
            }

            // End of stream here means either no header was found or the header was the last line,
            // so there is no section body to split.
            if (inputFileReader.EndOfStream)
            {
                CSYS.Abort("The input data file doesn't have the proper format. Use help to learn about the file format.");
            }

            CSYS.Progress(1);
            CSYS.ProgName("Reading sections", 1);
            // The recursion handles every following section; the reader is closed only after all
            // of them have been written to their own files.
            ReadSection(strLine);
            inputFileReader.Close();

            // Import works only from the section files written above, not from the input reader.
            Import();

            CSYS.Progress(0);
            CSYS.iGetTimer(0, ref startTime, ref elapsedTime);

            //Add input related information to the report
            AddToReport();
        }

        /// <summary>
        /// Handles one section per call. FillSectionInfo decodes the header and records the target
        /// file. The text or binary reader copies the body and leaves fileLine holding the next
        /// header. The method then calls itself with that header until the input ends, so recursion
        /// depth equals the number of sections.
        /// </summary>
        private void ReadSection(string fileLine)
        {
            VspSection vspSection;            
            FillSectionInfo(fileLine, out vspSection);

            if (vspSection.FileFormat == FileFormatEnum.Txt)
            {
                // fileLine is passed by ref so it comes back as the header that ended this
                // section, or null at end of file.
                ReadText(ref fileLine, vspSection.FileName);
            }
            else
            {
                ReadBinary(ref fileLine, vspSection.FileName);
            }

            if (!inputFileReader.EndOfStream)
            {
                ReadSection(fileLine);
            }
        }

        /// <summary>
        /// Copies lines up to the next header into outputFileName, a relative name, so the file is
        /// created or replaced in the working directory. Empty and whitespace-only lines are
        /// dropped; all other lines keep their original order and text.
        /// </summary>
        private void ReadText(ref string fileLine, string outputFileName)
        {
            StreamWriter sw = File.CreateText(outputFileName);
            
            while ((fileLine = inputFileReader.ReadLine()) != null)
            {
                //It's the end of the section
                if (IsHeader(fileLine))
                {
                    break;
                }

                if (!string.IsNullOrEmpty(fileLine.Trim()))
                {
                    sw.WriteLine(fileLine);
                }
            }

            sw.Close();
        }

        /// <summary>
        /// Decodes each body line as hex pairs into bytes and appends them to outputFileName; for
        /// example, '0A1B' writes bytes 10 and 27. Blank lines are skipped, and a header line ends
        /// the section and comes back through fileLine.
        /// </summary>
        private void ReadBinary(ref string fileLine, string outputFileName)
        {
            FileStream fileStream = new FileStream(outputFileName, FileMode.Create);
            BinaryWriter binWriter = new BinaryWriter(fileStream);

            //Skip the next line (in binary type, each section contains only a single line after the header)
            inputFileReader.ReadLine();

            while ((fileLine = inputFileReader.ReadLine()) != null)
            {
                //It's the end of the section
                if (IsHeader(fileLine))
                {
                    break;
                }

                if (!string.IsNullOrEmpty(fileLine.Trim()))
                {
                    int dataLength = fileLine.Length;
                    // Two hex characters make one byte, so a line of 2n characters gives n bytes.
                    byte[] fileData = new byte[dataLength / 2];
                    for (int s = 0; s < dataLength; s += 2)
                    {
                        // Convert.ToByte with base 16 accepts upper- or lower-case hex digits and
                        // throws FormatException on any other character.
                        fileData[s / 2] = Convert.ToByte(fileLine.Substring(s, 2), 16);
                    }

                    binWriter.Write(fileData);
                }                
            }            

            // Closing the writer also closes the underlying FileStream, which flushes the bytes to
            // disk before Import reads the file.
            binWriter.Close();
        }        

        /// <summary>
        /// Runs the section imports in a fixed order. Parameters come first, then the projection,
        /// so globalIPJ is set before areas, transects, COGs and targets look for it. The text
        /// imports catch their own exceptions into the report, so one bad text section does not
        /// stop the others.
        /// </summary>
        private void Import()
        {
            string strDateTime = string.Format("Import started at {0}", DateTime.Now.ToString());
            reportString.AppendLine(strDateTime);
            // The row of asterisks is as long as the heading line, so a 40-character heading gets
            // 40 '*' characters.
            reportString.AppendLine("".PadRight(strDateTime.Length, '*'));
            reportString.AppendLine();

            CSYS.ProgName("Importing parameters", 0);
            ImportParameters();

            ImportData(vspSections[VspDataTypeEnum.Projection], VspDataTypeEnum.Projection);
            CSYS.ProgName("Importing area(s)", 0);
            ImportData(vspSections[VspDataTypeEnum.Area], VspDataTypeEnum.Area);
            CSYS.ProgName("Importing transect", 0);
            ImportData(vspSections[VspDataTypeEnum.Transect], VspDataTypeEnum.Transect);
            CSYS.ProgName("Importing COG(s)", 0);
            ImportData(vspSections[VspDataTypeEnum.COG], VspDataTypeEnum.COG);
            CSYS.ProgName("Importing target", 0);
            ImportData(vspSections[VspDataTypeEnum.Target], VspDataTypeEnum.Target);

            //Write the report string to the text file            
            File.WriteAllText(reportFile, reportString.ToString());

            // The report is opened in an editor only for interactive runs; batch runs just leave
            // the file in place.
            if (CSYS.iInteractive() == 1)
            {
                string strDefaultEditor = string.Empty;
                int iReturn = CSYS.IiGlobal("MONTAJ.DEFAULT_EDITOR", ref strDefaultEditor);
                // When the lookup returns 1, the editor falls back to notepad.exe in the Windows
                // directory named by the windir variable.
                if (iReturn == 1)
                {
                    strDefaultEditor = Path.Combine(Environment.GetEnvironmentVariable("windir"), "notepad.exe");
                }
                CSYS.iRun(strDefaultEditor, reportFile, 2);                
            }
        }

        /// <summary>
        /// Stores the whole design-parameters section as one string setting in the ini group.
        /// ReadText wrote each line with WriteLine, so on Windows every line ends in CRLF, and each
        /// CRLF becomes '|': 'A 1\r\nB 2\r\n' becomes 'A 1|B 2|'. Exceptions here are not caught
        /// locally and reach the handler in Run.
        /// </summary>
        private void ImportParameters()
        {
            //Check if the design data are available
            if (vspSections[VspDataTypeEnum.Parameters].TxtSection != null)
            {
                string designParameters = File.ReadAllText(vspSections[VspDataTypeEnum.Parameters].TxtSection.FileName);

                CSYS.SetString(ini.GroupName, Resources.VspDesignGXParameterName, designParameters.Replace("\r\n", "|"));                

                reportString.AppendLine("Design-Parameters section imported.");
                reportString.AppendLine();
            }
        }

        /// <summary>
        /// Chooses the import by the FileType last recorded for the section type. A text section is
        /// imported only when its file is non-empty. A binary section is imported only when the
        /// SHP, SHX and DBF files were all written and are non-empty. A type whose section never
        /// appeared keeps FileType None and is skipped.
        /// </summary>
        private void ImportData(DataTypeInfo dataTypeInfo, VspDataTypeEnum dataType)
        {
            if (dataTypeInfo.FileType == FileTypeEnum.Txt && dataTypeInfo.TxtExists())
            {
                switch (dataType)
                {
                    case VspDataTypeEnum.Area:
                        ImportTxtArea(dataTypeInfo.TxtSection.FileName);
                        break;
                    case VspDataTypeEnum.Transect:
                        ImportTxtTransect(dataTypeInfo.TxtSection.FileName, dataType);
                        break;
                    case VspDataTypeEnum.COG:
                        ImportTxtCOG(dataTypeInfo.TxtSection.FileName, dataType);
                        break;
                    case VspDataTypeEnum.Target:
                        ImportTxtTarget(dataTypeInfo.TxtSection.FileName, dataType);
                        break;
                    case VspDataTypeEnum.Projection:
                        ImportTxtProjection(dataTypeInfo.TxtSection.FileName);
                        break;
                    default:
                        break;
                }
                    
            }
            else if (dataTypeInfo.FileType == FileTypeEnum.Binary && dataTypeInfo.ShapefileComplete())
            {
                ImportBinary(dataTypeInfo, dataType);
            }
        }

        /// <summary>
        /// Expects a unit code line and an area count line. Each area then has a name line, centre
        /// X, centre Y and rotation lines, a loop count line, and for each loop a point count line
        /// followed by that many 'x y' lines. Setting lines are 'tag value' and are read through
        /// GetTagValue. One polygon table is written for each area that has at least one polygon.
        /// </summary>
        private void ImportTxtArea(string importFileName)
        {
            if (!string.IsNullOrEmpty(importFileName))
            {
                CVV xVV = null;
                CVV yVV = null;
                CPLY ply = null;
                CIPJ ipj = null;

                try
                {
                    // xVV and yVV are reused for every polygon; SetLen sizes them to each
                    // polygon's point count before the points are filled in.
                    xVV = CVV.Create(1, 0);
                    yVV = CVV.Create(1, 0);

                    // The first two lines are read with int.Parse, so a non-integer unit code or
                    // count throws FormatException, which the catch below writes to the report
                    // instead of aborting.
                    using (StreamReader sr = File.OpenText(importFileName))
                    {
                        //Get the unit code of the all area sections available in the data file
                        int unitCode = int.Parse(GetTagValue(sr.ReadLine()));                        

                        //Get the number of area sections available in the data file
                        int sectionCount = int.Parse(GetTagValue(sr.ReadLine()));

                        //Create projection
                        ipj = CIPJ.Create();
                        // A projection from the projection section wins; only without one is the
                        // unit code turned into units. ipj is disposed in the finally block, while
                        // globalIPJ is left alone.
                        if (globalIPJ != null)
                        {
                            globalIPJ.Copy(ipj);
                        }
                        else
                        {
                            double factor;
                            // The unit code is cast to VspUnitEnum, and its name is used to look
                            // up a scale factor. A code with no enum member gives its digits as
                            // the name.
                            string unitName = ((VspUnitEnum)unitCode).ToString();
                            uceutils.GetUnitFactor(ref unitName, out factor);

                            ipj.SetUnits(factor, unitName);
                        }

                        for (int n = 0; n < sectionCount; n++)
                        {                            
                            ply = CPLY.Create();

                            //Get the area name
                            string areaName = GetTagValue(sr.ReadLine());

                            //Center X
                            CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //Center Y
                            CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //Area rotation
                            CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //The number of polygons available in the current area section
                            int loopCount = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                            // The code treats -2147483647 from iScanI as a value that did not scan
                            // as an integer, and aborts with the field name.
                            if (loopCount == -2147483647)
                            {
                                CSYS.Abort(string.Format(errorMsgInteger, "Area.NumLoops"));
                            }                            

                            for (int i = 0; i < loopCount; i++)
                            {
                                //The number of points available in the current polygon
                                int pointsCount = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                                if (pointsCount == -2147483647)
                                {
                                    CSYS.Abort(string.Format(errorMsgInteger, "Area.NumPoints"));
                                }                                

                                xVV.SetLen(pointsCount);
                                yVV.SetLen(pointsCount);

                                for (int p = 0; p < pointsCount; p++)
                                {                                    
                                    double[] data;
                                    GetLineData(sr.ReadLine(), out data);
                                    if (data != null)
                                    {
                                        xVV.SetReal(p, data[0]);
                                        yVV.SetReal(p, data[1]);
                                    }
                                }

                                ply.AddPolygon(xVV, yVV);
                            }

                            // An area with no polygons, for example a loop count of 0, writes no
                            // table and no report line.
                            if (ply.iNumPoly() != 0)
                            {
                                //Write the area to the database
                                string tableName = string.Empty;
                                // The table name is the area name with a ply extension.
                                CSTR.IFileExt(areaName, "ply", ref tableName, 1);
                                ply.SetIPJ(ipj);
                                ply.SaveTable(tableName);

                                reportString.AppendFormat("Area section \"{0}\" imported into \"{1}\".", areaName, tableName);
                                reportString.AppendLine();
                            }

                            // The polygon object is disposed and set to null on each pass, so the
                            // finally block only disposes one left over when an exception stops
                            // the loop.
                            ply.Dispose();
                            ply = null;
                        }

                        sr.Close();
                    }

                    reportString.AppendLine();
                }
                catch (Exception ex)
                {
                    // The error goes into the report, and Import carries on with the next section.
                    reportString.AppendFormat("Error in importing \"Area\" section: {0}", ex.Message);
                    reportString.AppendLine();
                }
                finally
                {
                    if (xVV != null)
                    {
                        xVV.Dispose();
                    }

                    if (yVV != null)
                    {
                        yVV.Dispose();
                    }

                    if (ply != null)
                    {
                        ply.Dispose();
                    }

                    if (ipj != null)
                    {
                        ipj.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Expects unit code, width, direction and count lines, each 'tag value', then one line per
        /// transect with begin X, begin Y, end X and end Y. Each transect becomes a two-point line
        /// named L0, L1 and so on, all in one database named from the input file, for example
        /// survey_Transect.gdb.
        /// </summary>
        private void ImportTxtTransect(string importFileName, VspDataTypeEnum dataType)
        {
            if (!string.IsNullOrEmpty(importFileName))
            {
                try
                {
                    using (StreamReader sr = File.OpenText(importFileName))
                    {
                        //Get the map unit code
                        int unitCode = CSTR.iScanI(GetTagValue(sr.ReadLine()));

                        //Get the transect width
                        double transectWidth = CSTR.rScanR(GetTagValue(sr.ReadLine()));

                        //Get transect direction
                        int transectDirection = CSTR.iScanI(GetTagValue(sr.ReadLine()));

                        //Get the number of transects available in the data file
                        int transectCount = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                        // The transect count must scan as an integer, or the run aborts naming
                        // Transect.Count.
                        if (transectCount == -2147483647)
                        {
                            CSYS.Abort(string.Format(errorMsgInteger, "Transect.Count"));
                        }

                        //Collect all transects in a single list
                        SortedList<string, Points> pointsList = new SortedList<string, Points>();
                        // The key uses n, so a blank row still uses up its number: rows 0 and 2
                        // valid with row 1 blank give keys L0 and L2.
                        for (int n = 0; n < transectCount; n++)
                        {
                            double[] data;
                            GetLineData(sr.ReadLine(), out data);

                            // data is null when the line is null or empty, for example after the
                            // end of the file; such rows add no transect.
                            if (data != null)
                            {
                                Points p = new Points();
                                p.X.Add(data[0]);
                                p.Y.Add(data[1]);

                                p.X.Add(data[2]);
                                p.Y.Add(data[3]);                              

                                pointsList.Add(string.Format("L{0}", n), p);
                            }
                        }

                        //Write the transect into the database
                        string dbName = GenerateName(dataType, "gdb");
                        // transectWidth goes in as the line width and transectDirection as the
                        // lineWidthUnits argument. The width is applied only when neither is its
                        // no-value marker.
                        CreateAndPopulateDb(dbName, null, null, unitCode, transectWidth, transectDirection, pointsList);

                        reportString.AppendFormat("Transect section imported into \"{0}\".", dbName);
                        reportString.AppendLine();

                        sr.Close();
                    }

                    reportString.AppendLine();
                }
                catch (Exception ex)
                {
                    reportString.AppendFormat("Error in importing \"Transect\" section: {0}", ex.Message);
                    reportString.AppendLine();
                }                
            }
        }

        /// <summary>
        /// Reads numFiles blocks. Each block has a name, unit, width, direction and row count, then
        /// rows of begin X, begin Y, end X, end Y and optional extra columns. Rows are chained into
        /// one line as long as each row's begin point equals the previous row's end point. Each
        /// block becomes its own database named from the block name with dots turned into
        /// underscores, so 'a.b' gives a_b.gdb.
        /// </summary>
        private void ImportTxtCOG(string importFileName, VspDataTypeEnum dataType)
        {
            if (!string.IsNullOrEmpty(importFileName))
            {
                try
                {
                    using (StreamReader sr = File.OpenText(importFileName))
                    {
                        //Get the number of files
                        int numFiles = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                        if (numFiles == -2147483647)
                        {
                            CSYS.Abort(string.Format(errorMsgInteger, "COG.NumFiles"));
                        }

                        for (int i = 0; i < numFiles; i++)
                        {
                            //Get file name
                            string fileName = GetTagValue(sr.ReadLine());

                            //Get the map unit code
                            int unitCode = CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //Get the transect width
                            double transectWidth = CSTR.rScanR(GetTagValue(sr.ReadLine()));

                            //Get transect direction
                            int transectDirection = CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //Get the number of transects available in the current section
                            int transectCount = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                            if (transectCount == -2147483647)
                            {
                                CSYS.Abort(string.Format(errorMsgInteger, "AreaCOG.Count"));
                            }

                            // Starting values for the chaining test: the first row opens a new
                            // line unless its begin point is exactly (-1e32, -1e32).
                            double prevX = -1e32;
                            double prevY = -1e32;
                            object[] prevData = null;

                            int index = -1;

                            SortedList<string, Points> pointsList = new SortedList<string, Points>();
                            Points p = null;
                            for (int n = 0; n < transectCount; n++)
                            {
                                double[] fileLine;
                                GetLineData(sr.ReadLine(), out fileLine);

                                if (fileLine != null)
                                {
                                    object[] data = null;
                                    // Columns after the first four become the extra data, so '0 0
                                    // 1 1 5 6' gives data [5, 6]. With exactly four columns, data
                                    // stays null.
                                    if (fileLine.Length > 4)
                                    {
                                        data = ArrayCopyTo(fileLine, 4);
                                    }

                                    //Check if we have a new transect
                                    if (fileLine[0] != prevX || fileLine[1] != prevY)
                                    {
                                        // Trace with rows '0 0 1 1 5', '1 1 2 2 6', '5 5 6 6 7'.
                                        // Row 1 opens L0 at (0,0). Row 2 begins at (1,1), the
                                        // previous end, so it extends L0. Row 3 begins at (5,5),
                                        // so L0 is closed here with end point (2,2) and data [6],
                                        // and L1 opens. L0 ends with X values 0, 1 and 2.
                                        if (index != -1)
                                        {
                                            //The end point of previous transect
                                            p.X.Add(prevX);
                                            p.Y.Add(prevY);

                                            if (prevData != null)
                                            {
                                                p.Data.Add(prevData);
                                            }

                                            pointsList.Add(string.Format("L{0}", index), p);
                                        }

                                        p = new Points();
                                        index++;
                                    }

                                    p.X.Add(fileLine[0]);
                                    p.Y.Add(fileLine[1]);

                                    // Each begin point adds one Data entry, null when its row had
                                    // only four columns.
                                    p.Data.Add(data);

                                    prevX = fileLine[2];
                                    prevY = fileLine[3];
                                    if (data != null)
                                    {
                                        prevData = data;
                                    }
                                }
                            }

                            // The last open line is closed after the loop in the same way, ending
                            // with the final row's end point and data.
                            if (p.X.Count != 0)
                            {
                                //Write the end point of last transection
                                p.X.Add(prevX);
                                p.Y.Add(prevY);
                                if (prevData != null)
                                {
                                    p.Data.Add(prevData);
                                }

                                pointsList.Add(string.Format("L{0}", index), p);
                            }

                            //Write the transect into the database
                            string dbName = string.Empty;
                            CSTR.IFileExt(fileName.Replace(".", "_"), "gdb", ref dbName, 1);

                            string[] chanNames = null;
                            int[] chanTypes = null;
                            // The extra channel count comes from the first point of the first line
                            // in key order. Extra values are then read for every point of every
                            // line, so each point's data must have at least that many entries.
                            if (pointsList != null && pointsList.Values[0].Data[0] != null)
                            {
                                int chanCount = pointsList.Values[0].Data[0].Length;

                                chanNames = new string[chanCount];
                                chanTypes = new int[chanCount];
                                for (int c = 0; c < chanCount; c++)
                                {
                                    chanNames[c] = string.Format("{0}{1}", cogDataChanName, c);
                                    chanTypes[c] = 5;
                                }
                            }
                            CreateAndPopulateDb(dbName, chanNames, chanTypes, unitCode, transectWidth, transectDirection, pointsList);

                            reportString.AppendFormat("COG section \"{0}\" imported into \"{1}\".", fileName, dbName);
                            reportString.AppendLine();
                        }

                        sr.Close();
                    }

                    reportString.AppendLine();
                }
                catch (Exception ex)
                {
                    reportString.AppendFormat("Error in importing \"COG\" section: {0}", ex.Message);
                    reportString.AppendLine();
                }
            }
        }

        /// <summary>
        /// Each block holds a file name, a unit code and a point count, then rows of X, Y and
        /// optional response columns. All points of a block go into one line, L0, of a database
        /// named from the block name with dots turned into underscores. No line width is set.
        /// </summary>
        private void ImportTxtTarget(string importFileName, VspDataTypeEnum dataType)
        {
            if (!string.IsNullOrEmpty(importFileName))
            {
                try
                {
                    using (StreamReader sr = File.OpenText(importFileName))
                    {
                        //Get the number of files
                        int numFiles = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                        if (numFiles == -2147483647)
                        {
                            CSYS.Abort(string.Format(errorMsgInteger, "Target.NumFiles"));
                        }

                        for (int n = 0; n < numFiles; n++)
                        {
                            //Get the file name
                            string fileName = GetTagValue(sr.ReadLine());

                            //Get the map unit code
                            int unitCode = CSTR.iScanI(GetTagValue(sr.ReadLine()));

                            //Get the number of points available in the current section
                            int pointsCount = CSTR.iScanI(GetTagValue(sr.ReadLine()));
                            if (pointsCount == -2147483647)
                            {
                                CSYS.Abort(string.Format(errorMsgInteger, "Target.Count"));
                            }

                            Points p = new Points();
                            for (int i = 0; i < pointsCount; i++)
                            {
                                double[] data;
                                GetLineData(sr.ReadLine(), out data);
                                if (data != null)
                                {
                                    object[] extraData = null;
                                    if (data.Length > 2)
                                    {
                                        // Columns after X and Y become response data. A row with
                                        // no extra columns adds nothing to Data, so Data can be
                                        // shorter than X.
                                        extraData = ArrayCopyTo(data, 2);
                                    }

                                    p.X.Add(data[0]);
                                    p.Y.Add(data[1]);

                                    if (extraData != null)
                                    {
                                        p.Data.Add(extraData);
                                    }
                                }
                            }

                            SortedList<string, Points> pointsList = new SortedList<string, Points>();
                            pointsList.Add("L0", p);

                            //Write the transect into the database
                            string dbName = string.Empty;
                            CSTR.IFileExt(fileName.Replace(".", "_"), "gdb", ref dbName, 1);

                            string[] chanNames = null;
                            int[] chanTypes = null;
                            // Data.Count is checked here because targets add data only for rows
                            // that have extra columns.
                            if (pointsList != null && pointsList.Values[0].Data.Count > 0 && pointsList.Values[0].Data[0] != null)
                            {
                                int chanCount = pointsList.Values[0].Data[0].Length;

                                chanNames = new string[chanCount];
                                chanTypes = new int[chanCount];
                                for (int c = 0; c < chanCount; c++)
                                {
                                    chanNames[c] = string.Format("{0}{1}", responseChanName, c);
                                    chanTypes[c] = 5;
                                }
                            }
                            // The two marker values tell CreateAndPopulateDb not to set a line
                            // width.
                            CreateAndPopulateDb(dbName, chanNames, chanTypes, unitCode, -1e32, -2147483647, pointsList);

                            reportString.AppendFormat("Target section \"{0}\" imported into \"{1}\".", fileName, dbName);
                            reportString.AppendLine();
                        }

                        sr.Close();
                    }

                    reportString.AppendLine();
                }
                catch (Exception ex)
                {
                    reportString.AppendFormat("Error in importing \"Target\" section: {0}", ex.Message);
                    reportString.AppendLine();
                }
            }
        }

        /// <summary>
        /// Reads the whole projection section as one string into a new globalIPJ. globalIPJ is
        /// assigned before SetESRI runs, so it is non-null even if SetESRI throws. A failure is
        /// written to the report.
        /// </summary>
        private void ImportTxtProjection(string importFileName)
        {
            if (!string.IsNullOrEmpty(importFileName))
            {
                try
                {
                    string projectionString = File.ReadAllText(importFileName);

                    globalIPJ = CIPJ.Create();
                    globalIPJ.SetESRI(projectionString);
                }
                catch (Exception ex)
                {
                    reportString.AppendFormat("Error in importing \"Projection\" section: {0}", ex.Message);
                    reportString.AppendLine();
                }                
            }
        }

        /// <summary>
        /// Hands the rebuilt shapefile to the importarc GX, which writes a database and a map named
        /// from the input file. Transect and COG databases are then rebuilt into chained lines.
        /// Errors are not caught here: importarc failures exit or abort the run.
        /// </summary>
        private void ImportBinary(DataTypeInfo dataTypeInfo, VspDataTypeEnum dataType)
        {
            if (globalIPJ != null)
            {                
                string projectionFileName = string.Empty;
                // The projection goes into a .prj file beside the shapefile under its base name,
                // so _Transect.shp gets _Transect.prj.
                CSTR.IFileExt(dataTypeInfo.ShpSection.FileName, "prj", ref projectionFileName, 1);

                string projection = string.Empty;
                globalIPJ.IGetESRI(ref projection);

                File.WriteAllText(projectionFileName, projection);
            }

            string dbName = GenerateName(dataType, "gdb");
            string mapName = GenerateName(dataType, "map");

            // Settings for importarc are passed through the IMPORTARC group: the SHP file, flags
            // requesting database and map output, and their names.
            CSYS.SetString("IMPORTARC", "FILES", dataTypeInfo.ShpSection.FileName);
            CSYS.SetString("IMPORTARC", "DBOUT", "1");
            CSYS.SetString("IMPORTARC", "MAPOUT", "1");
            CSYS.SetString("IMPORTARC", "DB", dbName);
            CSYS.SetString("IMPORTARC", "MAP", mapName);

            // Interactive mode is recorded and switched off for the called GX. It is switched back
            // on only if it was on and no script was being recorded.
            bool isInteractive = (CSYS.iInteractive() == 1) && (CSYS.iScriptRecord() == 0);
            CSYS.SetInteractive(0);
            int iReturn = CSYS.iRunGX("importarc");
            // A return of -1 exits the whole run, and 1 aborts with an error; any other value
            // carries on.
            if (iReturn == -1)
            {
                CSYS.Exit();
            }
            else if (iReturn == 1)
            {
                CSYS.Abort("Error in running \"importarc.gx\".");
            }
            if (isInteractive)
            {
                CSYS.SetInteractive(1);
            }

            //Rebuild the lines from the begin and end point channels
            if (dataType == VspDataTypeEnum.Transect || dataType == VspDataTypeEnum.COG)
            {
                // Transect and COG shapefiles hold each segment in begin and end channels;
                // ReshapeDb rewrites the database under the same name with chained lines.
                ReshapeDb(dbName, dbName);
            }

            reportString.AppendFormat("{0} imported into \"{1}\" and \"{2}\".", dataType.ToString(), dbName, mapName);
            reportString.AppendLine();
            reportString.AppendLine();
        }      

        /// <summary>
        /// Builds the output name from the input base name, the type and the extension:
        /// 'C:\data\survey.sel' with Transect and 'gdb' gives 'survey_Transect.gdb' in the working
        /// directory.
        /// </summary>
        private string GenerateName(VspDataTypeEnum dataType, string extension)
        {
            string name = string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(inputFileName), dataType.ToString(), extension);

            return name;
        }

        /// <summary>
        /// After trimming spaces, a header is ten '!' then ten '^', any text, then ten '^' and ten
        /// '!', for example '!!!!!!!!!!^^^^^^^^^^VSP-UXO-Transect-TXT^^^^^^^^^^!!!!!!!!!!'. The
        /// pattern is not anchored, so a line with extra text before or after also counts as a
        /// header.
        /// </summary>
        private bool IsHeader(string fileLine)
        {
            bool isHeader = false;

            Regex r = new Regex(@"!!!!!!!!!!\^\^\^\^\^\^\^\^\^\^.*\^\^\^\^\^\^\^\^\^\^!!!!!!!!!!");
            if(r.IsMatch(fileLine.Trim()))
            {
                isHeader = true;
            }

            return isHeader;
        }

        /// <summary>
        /// Decodes a header into a data type, a file format and a section file name, then records
        /// the section in vspSections. For example, the header above trims to
        /// 'VSP-UXO-Transect-TXT'; removing 'VSP-UXO' and the leading '-' leaves 'Transect-TXT'.
        /// </summary>
        private void FillSectionInfo(string fileLine, out VspSection vspSection)
        {
            //Remove '!' and '^' chars from the section name
            string tmpSectionName = fileLine.Trim(new char[] { '!', '^', ' ' });
            if (!tmpSectionName.StartsWith("VSP-UXO", StringComparison.InvariantCultureIgnoreCase))
            {
                CSYS.Abort("Each section of the data file should start with \"VSP-UXO\".");
            }

            // Continuing the example, "Transect-TXT" splits into ["Transect","TXT"].
            // "Design-Parameters-TXT" splits into three parts, which is why the design form
            // reads its format from the third part.
            tmpSectionName = tmpSectionName.Replace("VSP-UXO", string.Empty).Trim(new char[] { '-' });
            string[] sectionInfo = tmpSectionName.Split(new char[] { '-' });

            // Fewer than two parts, for example 'Transect' alone, aborts the run.
            if (sectionInfo.Length < 2)
            {
                CSYS.Abort("Each section of the data file should contain:" +
                            "\n\tData type: Design-Parameters, Transect, Target, COG" +
                            "\n\tFile format: TXT, SHP, SHX, DBF" +
                            "\n\tFile size (optional)");
            }

            //Get the type of data file. Could be Parameters, Transect, Target, COG, Area or Projection.
            VspDataTypeEnum dataTypeEnum = VspDataTypeEnum.Parameters;
            // Matching ignores case; an unknown type word falls through and keeps Parameters.
            switch(sectionInfo[0].ToLower())
            {
                case "design":
                    dataTypeEnum = VspDataTypeEnum.Parameters;
                    break;
                case "transect":
                    dataTypeEnum = VspDataTypeEnum.Transect;
                    break;
                case "target":
                    dataTypeEnum = VspDataTypeEnum.Target;
                    break;
                case "cog":
                    dataTypeEnum = VspDataTypeEnum.COG;
                    break;
                case "area":
                    dataTypeEnum = VspDataTypeEnum.Area;
                    break;
                case "projection":
                    dataTypeEnum = VspDataTypeEnum.Projection;
                    break;
                default:
                    break;
            }

            //a) if the length of sectionInfo is 2, then we don't have the file size
            //b) if the length of sectionInfo is 3, then sectionInfo[2] is the file size
            FileFormatEnum fileFormatEnum = FileFormatEnum.Txt;
            // A trailing size part, as in 'Transect-TXT-2048', is split off but never read; only
            // the format part is used.
            int index = 1;
            // The two-word design type moves the format to the third part. Other types read it
            // from the second part.
            if (sectionInfo.Length >= 3 && sectionInfo[0].ToLower() == "design")
            {
                index = 2;
            }

            //Find the file format
            switch(sectionInfo[index].ToLower())
            {
                case "shp":
                    fileFormatEnum = FileFormatEnum.Shp;
                    break;
                case "shx":
                    fileFormatEnum = FileFormatEnum.Shx;
                    break;
                case "dbf":
                    fileFormatEnum = FileFormatEnum.Dbf;
                    break;
                // Any other word, including 'TXT', leaves the format as Txt.
                default:
                    break;
            }

            // Transect with Shp gives '_Transect.shp', and Parameters with Txt gives
            // '_Parameters.txt'. The name is relative, so the file lands in the working directory,
            // and a later section with the same type and format overwrites it.
            string fileName = string.Format("_{0}.{1}", dataTypeEnum.ToString(), fileFormatEnum.ToString().ToLower());

            vspSection = new VspSection();
            vspSection.FileName = fileName;
            vspSection.FileFormat = fileFormatEnum;

            // FileType is set by the last section seen for the type, so a type with a TXT section
            // followed by SHP sections is imported as binary.
            switch (fileFormatEnum)
            {
                case FileFormatEnum.Txt:
                    vspSections[dataTypeEnum].FileType = FileTypeEnum.Txt;
                    vspSections[dataTypeEnum].TxtSection = vspSection;
                    break;
                case FileFormatEnum.Shp:
                    vspSections[dataTypeEnum].FileType = FileTypeEnum.Binary;
                    vspSections[dataTypeEnum].ShpSection = vspSection;
                    break;
                case FileFormatEnum.Shx:
                    vspSections[dataTypeEnum].FileType = FileTypeEnum.Binary;
                    vspSections[dataTypeEnum].ShxSection = vspSection;
                    break;
                case FileFormatEnum.Dbf:
                    vspSections[dataTypeEnum].FileType = FileTypeEnum.Binary;
                    vspSections[dataTypeEnum].DbfSection = vspSection;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the text after the first word of a 'tag value' line: 'NumLoops 3' gives '3', and
        /// null or empty input gives an empty string. Replace removes every occurrence of the first
        /// word, not only the leading one.
        /// </summary>
        private string GetTagValue(string fileLine)
        {
            string fileLineValue = string.Empty;
            if (!string.IsNullOrEmpty(fileLine)) 
            {
                string[] arrayLine = fileLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string arrayLineName = arrayLine[0];
                fileLineValue = fileLine.Replace(arrayLineName, "").Trim();
            }

            return fileLineValue;
        }

        /// <summary>
        /// Splits a line on spaces and tabs and scans each token as a real: '10.5 20\t30' gives
        /// [10.5, 20, 30]. Null or empty input gives null, which callers treat as a row to skip.
        /// </summary>
        private void GetLineData(string fileLine, out double[] data)
        {
            data = null;
            if (!string.IsNullOrEmpty(fileLine))
            {
                string[] arrayLine = fileLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                data = new double[arrayLine.Length];
                for (int i = 0; i < arrayLine.Length; i++)
                {
                    data[i] = CSTR.rScanR(arrayLine[i]);
                }
            }
        }

        /// <summary>
        /// Set the width of a line in the database.
        /// </summary>
        /// <param name="hDB">Database handle</param>
        /// <param name="symb">Line symbl number</param>
        /// <param name="width">Line width</param>
        /// <param name="widthUnits">Line width units</param>
        private void SetDbReg(CDB hDB, int symb, double width, int widthUnits)
        {            
            CREG hReg = null;

            //Assume that this is a map line
            int REGREC_MAPLINE = 16;
            try
            {
                hReg = CREG.Create(REGREC_MAPLINE);
                // The symbol's current settings are read first, so only Width and WidthUnits
                // change when they are written back.
                hDB.GetRegSymb(symb, hReg);                
                hReg.SetReal("Width", width);
                hReg.SetInt("WidthUnits", widthUnits);
     
                hDB.SetRegSymb(symb, hReg);
            }
            finally
            {
                if (hReg != null)
                {
                    hReg.Dispose();
                }
            }         
        }

        /// <summary>
        /// Create a database and populate the channels
        /// </summary>
        /// <param name="name">Name of the database</param>
        /// <param name="dataChanName">List of specific channel names for the database table/line</param>
        /// <param name="dataChanType">List of specific channel types of the database table/line</param>
        /// <param name="mapUnits">The database unit (i.e. FOOT, METRE)</param>
        /// <param name="lineWidth">Line width. Set this to -1e32 if you don't need to specify the line width</param>
        /// <param name="lineWidthUnits">Line width units. Set this to -2147483647 if you don't need to specify the line width</param>
        /// <param name="lstPoints">The points list</param>
        private void CreateAndPopulateDb(string name, string[] dataChanName, int[] dataChanType, int mapUnits, double lineWidth, int lineWidthUnits, SortedList<string, Points> lstPoints)
        {
            CEDB vhEDB = null;
            CDB vhDB = null;
            CIPJ ipj = null;
            CVV X_vv = null;
            CVV Y_vv = null;
            CVV[] data_vv = null;

            try
            {
                //Database cannot be empty
                if (lstPoints == null || lstPoints.Count == 0)
                {
                    // An empty points list aborts before any database is created.
                    CSYS.Abort(string.Format("No data is available to save into \"{0}\" database. No database will be created.", name));
                }

                int chanCount = 0;
                if (dataChanName != null)
                {
                    chanCount = dataChanName.Length;
                }

                // An already loaded database with this name is unloaded first so it can be
                // recreated; ReshapeDb uses this to rebuild a database under its own name.
                if (CEDB.iLoaded(name) == 1)
                {
                    CEDB.UnLoad(name);
                }

                // The line capacity is the number of lines plus 10; the other Create arguments are
                // fixed.
                int n = lstPoints.Count + 10;
                CDB.Create(name, n, 50, n + 70, 10, 100, "SUPER", "");
                vhEDB = CEDB.Load(name);

                //Lock the edb
                vhDB = vhEDB.Lock();

                //Create symbols for X and Y
                int symX = vhDB.CreateSymb("X", 2, 0, 5);
                vhDB.LockSymb(symX, 1, 0);

                int symY = vhDB.CreateSymb("Y", 2, 0, 5);
                vhDB.LockSymb(symY, 1, 0);

                int[] dataSymb = null;
                if (chanCount > 0)
                {
                    dataSymb = new int[chanCount];
                    for (int c = 0; c < chanCount; c++)
                    {
                        // A negative entry in dataChanType is passed through as the channel type;
                        // any other entry gets the same type as X and Y.
                        if (dataChanType[c] < 0)
                        {
                            dataSymb[c] = vhDB.CreateSymb(dataChanName[c], 2, 0, dataChanType[c]);
                        }
                        else
                        {
                            dataSymb[c] = vhDB.CreateSymb(dataChanName[c], 2, 0, 5);
                        }
                        vhDB.LockSymb(dataSymb[c], 1, 0);
                    }
                }

                //Create ipj based on the globalIPJ or mapUnits
                ipj = CIPJ.Create();
                // Projection precedence is globalIPJ first, then the unit code; with neither, the
                // new projection is left as created.
                if (globalIPJ != null)
                {
                    globalIPJ.Copy(ipj);
                }
                else if (mapUnits != -2147483647)
                {
                    double factor;
                    string unitName = ((VspUnitEnum)mapUnits).ToString();
                    uceutils.GetUnitFactor(ref unitName, out factor);

                    ipj.SetUnits(factor, unitName);
                }                
                vhDB.SetIPJ(symX, symY, ipj);

                //Set channel X and Y
                vhDB.SetXYZChan(0, "X");
                vhDB.SetXYZChan(1, "Y");

                //Set the width if it is specified
                if (lineWidth != -1e32 && lineWidthUnits != -2147483647)
                {
                    SetDbReg(vhDB, symX, lineWidth, lineWidthUnits);
                }

                X_vv = CVV.Create(1, 0);
                Y_vv = CVV.Create(1, 0);
                if (chanCount > 0)
                {
                    data_vv = new CVV[chanCount];
                    for (int c = 0; c < chanCount; c++)
                    {
                        data_vv[c] = CVV.CreateExt(dataChanType[c], 0);
                    }
                }

                // Lines are created in the SortedList's key order, which compares strings, so L10
                // comes before L2. Each line is named by its key.
                for (int i = 0; i < lstPoints.Count; i++)
                {
                    // The coordinate and data vectors are resized to this line's point count
                    // before filling.
                    int arrayCount = lstPoints.Values[i].X.Count;

                    X_vv.SetLen(arrayCount);
                    Y_vv.SetLen(arrayCount);
                    if (chanCount > 0)
                    {
                        for (int d = 0; d < chanCount; d++)
                        {
                            data_vv[d].SetLen(arrayCount);
                        }
                    }

                    for (int j = 0; j < arrayCount; j++)
                    {
                        X_vv.SetReal(j, lstPoints.Values[i].X[j]);
                        Y_vv.SetReal(j, lstPoints.Values[i].Y[j]);

                        if (chanCount > 0)
                        {
                            for (int d = 0; d < chanCount; d++)
                            {
                                // For negative channel types the value is written as its string
                                // form. Otherwise it is unboxed to double, so the data must be
                                // boxed doubles, as ArrayCopyTo and ReshapeDb produce.
                                if (dataChanType[d] < 0)
                                {
                                    data_vv[d].SetString(j, lstPoints.Values[i].Data[j][d].ToString());
                                }
                                else
                                {
                                    data_vv[d].SetReal(j, (double)lstPoints.Values[i].Data[j][d]);
                                }
                            }
                        }
                    }

                    int vvSymb = vhDB.CreateSymb(lstPoints.Keys[i], 1, 0, 100);
                    vhDB.LockSymb(vvSymb, 1, 0);

                    vhDB.PutChanVV(vvSymb, symX, X_vv);
                    vhDB.PutChanVV(vvSymb, symY, Y_vv);
                    if (chanCount > 0)
                    {
                        for (int d = 0; d < chanCount; d++)
                        {
                            vhDB.PutChanVV(vvSymb, dataSymb[d], data_vv[d]);
                        }
                    }

                    vhDB.UnLockSymb(vvSymb);
                }

                // vhDB is set to null after a normal unlock, so the finally block unlocks only
                // when an exception left the database locked.
                vhDB.UnLockAllSymb();
                vhEDB.UnLock();
                vhEDB.LoadAllChans();
                vhDB = null;
            }
            finally
            {
                if (vhDB != null)
                {
                    vhEDB.UnLock();
                }
                if (ipj != null)
                {
                    ipj.Dispose();
                }
                if (X_vv != null)
                {
                    X_vv.Dispose();
                }
                if (Y_vv != null)
                {
                    Y_vv.Dispose();
                }
                if (data_vv != null)
                {
                    for (int d = 0; d < data_vv.Length; d++)
                    {
                        data_vv[d].Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a shapefile-imported database in which each row is one segment. It reads the
        /// begin and end channels of the first selected line, plus every channel outside
        /// shpfileDefaultChans. It then chains segments whose begin point equals the previous end
        /// point, and recreates the database through CreateAndPopulateDb with one line per chain.
        /// </summary>
        private void ReshapeDb(string oldDbName, string newDbName)
        {
            //Get all the data we need from the old database and save it in memory
            CDB vhDB = null;
            CLST lst = null;
            CVV begX_vv = null;
            CVV begY_vv = null;
            CVV endX_vv = null;
            CVV endY_vv = null;
            CVV[] data_vv = null;

            try
            {
                if (CEDB.iLoaded(oldDbName) == 1)
                {
                    CEDB.UnLoad(oldDbName);
                }

                // The database is unloaded first and then opened directly, so it can be read and
                // released before it is recreated under the same name.
                vhDB = CDB.Open(oldDbName, "SUPER", "");

                lst = CLST.Create(4096);
                vhDB.ChanLST(lst);

                //Get the list of additional channels
                List<string> chanNames = new List<string>();
                // Every channel not in shpfileDefaultChans is kept as extra data, with its name in
                // its original case.
                for (int i = 0; i < lst.iSize(); i++)
                {
                    string chanName = string.Empty;
                    lst.GtItem(0, i, ref chanName);

                    if (!shpfileDefaultChans.Contains(chanName.ToUpper()))
                    {
                        chanNames.Add(chanName);
                    }
                }
                int chanCount = chanNames.Count;

                //This channel is shared by all the lines
                int linesymb = vhDB.FirstSelLine();

                //X channel, used to get the database unit
                int chanX = vhDB.GetXYZChanSymb(0);
                // Only the first selected line is read; its begin and end channels hold one row
                // per segment.
                vhDB.LockSymb(chanX, 0, 0);

                string unit = string.Empty;
                vhDB.IGetChanUnit(chanX, ref unit);

                int begChanX = vhDB.FindChan(xBegChanName);
                vhDB.LockSymb(begChanX, 0, 0);

                int begChanY = vhDB.FindChan(yBegChanName);
                vhDB.LockSymb(begChanY, 0, 0);

                int endChanX = vhDB.FindChan(xEndChanName);
                vhDB.LockSymb(endChanX, 0, 0);

                int endChanY = vhDB.FindChan(yEndChanName);
                vhDB.LockSymb(endChanY, 0, 0);

                int widthChan = vhDB.FindChan(widthChanName);
                // A FindChan result of -1 means there is no WIDTH channel, and the width stays 2.
                if (widthChan != -1)
                {
                    vhDB.LockSymb(widthChan, 0, 0);
                }

                begX_vv = CVV.Create(1, 0);
                begY_vv = CVV.Create(1, 0);
                endX_vv = CVV.Create(1, 0);
                endY_vv = CVV.Create(1, 0);

                vhDB.GetChanVV(linesymb, begChanX, begX_vv);
                vhDB.GetChanVV(linesymb, begChanY, begY_vv);
                vhDB.GetChanVV(linesymb, endChanX, endX_vv);
                vhDB.GetChanVV(linesymb, endChanY, endY_vv);

                double width = 2;
                if (widthChan != -1)
                {
                    // Only the first WIDTH value is used, and it applies to every rebuilt line.
                    width = vhDB.rGetChanReal(linesymb, widthChan, 0);
                }

                int[] chanTypes = null;
                if (chanCount > 0)
                {
                    data_vv = new CVV[chanCount];
                    chanTypes = new int[chanCount];

                    for (int i = 0; i < chanCount; i++)
                    {
                        int chan = vhDB.FindChan(chanNames[i]);
                        vhDB.LockSymb(chan, 0, 0);

                        chanTypes[i] = vhDB.iGetChanType(chan);
                        data_vv[i] = CVV.CreateExt(chanTypes[i], 0);
                        vhDB.GetChanVV(linesymb, chan, data_vv[i]);
                    }
                }

                vhDB.UnLockAllSymb();
                // The source database is released before CreateAndPopulateDb recreates it under
                // the same name.
                vhDB.Dispose();
                vhDB = null;

                //Reshape the saved data into new database
                double prevX = -1e32;
                double prevY = -1e32;
                object[] prevData = null;
                // prevData starts as an empty array, so closing a line adds a data entry whenever
                // extra channels exist.
                if (chanCount > 0)
                {
                    prevData = new object[chanCount];
                }

                int index = -1;

                SortedList<string, Points> savedLines = new SortedList<string, Points>();
                Points pt = null;
                int pointCount = begX_vv.iLength();
                for (int n = 0; n < pointCount; n++)
                {
                    double begX = begX_vv.rGetReal(n);
                    double begY = begY_vv.rGetReal(n);

                    double endX = endX_vv.rGetReal(n);
                    double endY = endY_vv.rGetReal(n);
                    
                    // Same chaining as ImportTxtCOG: segments (0,0)-(1,1) and (1,1)-(2,2) become
                    // one line through 0, 1 and 2, while a segment starting elsewhere opens the
                    // next line.
                    if (begX != prevX || begY != prevY)
                    {
                        if (index != -1)
                        {
                            pt.X.Add(prevX);
                            pt.Y.Add(prevY);

                            if (chanCount > 0)
                            {
                                pt.Data.Add(prevData);
                            }

                            savedLines.Add(string.Format("L{0}", index), pt);
                        }

                        pt = new Points();
                        index++;
                    }

                    pt.X.Add(begX);
                    pt.Y.Add(begY);

                    if (chanCount > 0)
                    {
                        object[] data = new object[chanCount];
                        for (int i = 0; i < chanCount; i++)
                        {
                            // String channels are read as text, all others as reals, so
                            // CreateAndPopulateDb can write each back with the matching call.
                            if (chanTypes[i] < 0)
                            {
                                string tmpStr = string.Empty;
                                data_vv[i].IGetString(n, ref tmpStr);

                                data[i] = tmpStr;
                            }
                            else
                            {
                                data[i] = data_vv[i].rGetReal(n);
                            }
                        }

                        pt.Data.Add(data);
                        prevData = data;
                    }

                    prevX = endX;
                    prevY = endY;
                }

                if (pt.X.Count != 0)
                {
                    pt.X.Add(prevX);
                    pt.Y.Add(prevY);

                    if (chanCount > 0)
                    {
                        pt.Data.Add(prevData);
                    }

                    savedLines.Add(string.Format("L{0}", index), pt);
                }

                // The unit description is compared, ignoring case, with foot, inch and metre; any
                // other unit keeps code 1.
                string unitName = uceutils.GetUnitDescription(unit);
                int unitCode = 1;
                if (string.Compare(unitName, VspUnitEnum.foot.ToString(), true) == 0)
                {
                    unitCode = (int)VspUnitEnum.foot;
                }
                else if (string.Compare(unitName, VspUnitEnum.inch.ToString(), true) == 0)
                {
                    unitCode = (int)VspUnitEnum.inch;
                }
                else if (string.Compare(unitName, VspUnitEnum.metre.ToString(), true) == 0)
                {
                    unitCode = (int)VspUnitEnum.metre;
                }

                string[] chanNamesArray = null;
                if (chanCount > 0)
                {
                    chanNamesArray = new string[chanCount];
                    chanNames.CopyTo(chanNamesArray);
                }

                // unitCode is passed both as the map units and as the line width units.
                CreateAndPopulateDb(newDbName, chanNamesArray, chanTypes, unitCode, width, unitCode, savedLines);
            }
            finally
            {
                if (vhDB != null)
                {
                    vhDB.Dispose();
                }
                if (begX_vv != null)
                {
                    begX_vv.Dispose();
                }
                if (begY_vv != null)
                {
                    begY_vv.Dispose();
                }
                if (endX_vv != null)
                {
                    endX_vv.Dispose();
                }
                if (endY_vv != null)
                {
                    endY_vv.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies the elements from index onward into boxed objects: [1, 2, 3, 4, 5, 6] with index
        /// 4 gives [5, 6]. When nothing remains after index, it returns null, which callers read as
        /// "no extra data".
        /// </summary>
        private object[] ArrayCopyTo(double[] arrayIn, int index)
        {
            object[] arrayOut = null;

            int length = arrayIn.Length - index;

            if (length > 0)
            {
                arrayOut = new object[length];
                for (int i = 0; i < length; i++)
                {
                    arrayOut[i] = arrayIn[i + index];
                }
            }

            return arrayOut;
        }

        private void AddToReport()
        {
            // The QC report is written only when the QCREPORT setting in the UCESETUP group is
            // non-zero.
            int enableQCReport = CSYS.iGetInt("UCESETUP", "QCREPORT");

            if (enableQCReport != 0)
            {
                CWA report = null;

                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref report);

                    uceutils.QCReportHeader(report, startTime, elapsedTime, "Data Preparation");

                    uceutils.QCReportGXInfo(report, "Other DoD Tools/VSP/Import", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceVspImport;Run)", 1);

                    uceutils.QCReportContent(report, lblData.Text, inputFileName, 2);
                    report.NewLine();

                    // Every non-empty line of the report file written by Import is copied into the
                    // QC report, after the input file entry.
                    if (File.Exists(reportFile))
                    {
                        //Create a new stream to read from a file
                        StreamReader sr = File.OpenText(reportFile);
                        while (!sr.EndOfStream)
                        {
                            string strLine = sr.ReadLine();

                            if (!string.IsNullOrEmpty(strLine))
                            {
                                uceutils.QCReportContent(report, strLine, 2);
                            }
                        }
                    }
                }
                finally
                {
                    // The report is closed even when writing a line throws.
                    uceutils.QCReportClose(report);
                }
            }
        }

        /// <summary>
        /// Builds the dialog: a data file picker limited to one file filter, and OK and Cancel
        /// buttons. The ini component ties the picker to the INPUTDATAFILE parameter in the UCEVSP
        /// group. The OK button's click handler validates and saves before the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();

            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.lblData = new Ixritra.GX.Controls.LabelControl();
            this.fedData = new Ixritra.GX.Controls.FileEditControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);

            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();

            #region m_panelButtons

            this.m_panelButtons.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 50);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(304, 47);
            this.m_panelButtons.TabIndex = 12;

            #endregion

            #region m_btnOK

            this.m_btnOK.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_btnOK.Location = new System.Drawing.Point(130, 12);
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

            #endregion

            #region m_btnCancel

            this.m_btnCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(209, 12);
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

            #endregion

            #region lblData

            this.lblData.BuddyControl = this.fedData;
            this.lblData.Location = new System.Drawing.Point(16, 17);
            this.lblData.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblData.Name = "lblData";
            this.lblData.Size = new System.Drawing.Size(51, 13);
            this.lblData.TabIndex = 13;
            this.lblData.Text = "Data file:";

            #endregion

            #region fedData

            this.fedData.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.fedData.ErrorProviderBuddy = null;
            this.fedData.Filters = new FileFilters[] {FileFilters.sel};
            this.fedData.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Pixel, 0);
            this.fedData.Location = new System.Drawing.Point(104, 14);
            this.fedData.Name = "fedData";
            this.fedData.Size = new System.Drawing.Size(180, 21);
            this.fedData.TabIndex = 15;

            #endregion

            #region ini

            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEVSP";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];

            stringParameter1.BuddyControl = this.fedData;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "INPUTDATAFILE";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {stringParameter1};

            #endregion

            #region UceVspImport

            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 97);
            this.Controls.Add(this.fedData);
            this.Controls.Add(this.lblData);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEVSPIMPORT_RUN";
            this.Name = "UceVspImport";
            this.Text = "Import from VSP";

            #endregion

            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// One section as it was split out of the input: the relative file it was written to and
        /// the format decoded from its header.
        /// </summary>
        private class VspSection
        {
            public VspSection()
            {
                FileName = string.Empty;
                FileFormat = FileFormatEnum.Txt;
            }

            public string FileName
            {
                set;
                get;
            }

            public FileFormatEnum FileFormat
            {
                set;
                get;
            }
        }

        /// <summary>
        /// Everything recorded for one data type. FileType says which import path ImportData takes,
        /// and the four section slots hold the files written for that type. Only TxtSection is used
        /// for text imports; the SHP, SHX and DBF slots are used together for binary imports.
        /// </summary>
        private class DataTypeInfo
        {
            public DataTypeInfo()
            {
                FileType = FileTypeEnum.None;

                TxtSection = null;
                ShpSection = null;
                ShxSection = null;
                DbfSection = null;
            }

            public FileTypeEnum FileType
            {
                set;
                get;
            }

            public VspSection TxtSection
            {
                set;
                get;
            }

            public VspSection ShpSection
            {
                set;
                get;
            }

            public VspSection ShxSection
            {
                set;
                get;
            }

            public VspSection DbfSection
            {
                set;
                get;
            }

            /// <summary>
            /// True only for a recorded, named text section whose file is non-empty.
            /// FileInfo.Length throws if the file is missing; here the file was created by
            /// ReadText.
            /// </summary>
            public bool TxtExists()
            {
                bool exists = false;
                if (TxtSection != null && !string.IsNullOrEmpty(TxtSection.FileName))
                {
                    FileInfo fileInfo = new FileInfo(TxtSection.FileName);
                    if (fileInfo.Length != 0)
                    {
                        exists = true;
                    }
                }

                return exists;
            }

            /// <summary>
            /// True only when all three shapefile parts were recorded and each written file is
            /// non-empty, so a shapefile section missing its SHX or DBF part is skipped.
            /// </summary>
            public bool ShapefileComplete()
            {
                bool complete = false;
                if (ShpSection != null && !string.IsNullOrEmpty(ShpSection.FileName) && 
                    ShxSection != null && !string.IsNullOrEmpty(ShxSection.FileName) &&
                    DbfSection != null && !string.IsNullOrEmpty(DbfSection.FileName))
                {
                    FileInfo shpFile = new FileInfo(ShpSection.FileName);
                    FileInfo shxFile = new FileInfo(ShxSection.FileName);
                    FileInfo dbfFile = new FileInfo(DbfSection.FileName);

                    if (shpFile.Length != 0 && shxFile.Length != 0 && dbfFile.Length != 0)
                    {
                        complete = true;
                    }
                }

                return complete;
            }
        }

        /// <summary>
        /// One output line: X and Y hold its vertices in order, and Data holds per-vertex extra
        /// values as object arrays, which can be null or fewer than the vertices.
        /// </summary>
        private class Points
        {
            public Points()
            {
                X = new List<double>();
                Y = new List<double>();
                Data = new List<object[]>();
            }

            public List<double> X { set; get; }
            public List<double> Y { set; get; }
            public List<object[]> Data { set; get; }
        }

        #region Enums

        /// <summary>
        /// The lower-cased names become the section file extensions, so Shp gives '.shp'.
        /// </summary>
        private enum FileFormatEnum
        {
            Txt,
            Shp,
            Shx,
            Dbf
        }

        /// <summary>
        /// None is the starting value; it stays only for types whose section never appeared, and
        /// ImportData skips those.
        /// </summary>
        private enum FileTypeEnum
        {
            Txt,
            Binary,
            None
        }

        #endregion

        #endregion        
    }
}
