/*
 * Collects dataset parameters for a chosen survey database and hands them to the UceAccessDb GX
 * for writing. Run initialises the form, shows the dialog when interactive, and then calls
 * Execute. Execute validates the input and then calls Save. Save gathers the file name and
 * extension, the non-empty grid values, the metadata file path and the selected processing history
 * into a column-to-value dictionary. It writes that dictionary as numbered COLUMN/VALUE settings
 * and runs UceAccessDb. The grid rows are built from the fields dictionary, and when a metadata
 * file exists they are filled from it through metadataDAO.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.CS.SELLANO.Properties;
using System.Xml;
using Ixritra.GX.CS.SELLANO.ucedao;

namespace Ixritra.GX.CS.SELLANO
{
    public class UceExportDatasetParams : BaseForm
    {
        /// <summary>
        /// Keys that PrepareToSave adds to the saved dictionary alongside the grid fields; they are
        /// column names, not grid descriptions.
        /// </summary>
        private const string DATASET_ID = "Dataset_ID";
        private const string DATASET_TYPE = "DatasetType";
        private const string FINAL_DATA_METADATA = "FinalData_metadata";
        private const string PROCESSING_METADATA = "Processing_metadata";

        //The strings correspond to the descriptions of the fields defined
        //in the UceAccessDb class
        private const string COLLECTION_DATE = "Collection date";
        private const string GEOPHYSICAL_SENSOR = "Geophysical sensor";
        private const string POSITIONING_TYPE = "Positioning type";
        private const string IMPORT_FILE_NAME = "Import file name";
        private const string COMMENTS = "Comments";
        //if the imported file is not xyz then the "RAW_Filenames" field is used
        private const string IMPORT_FILE_COLUMN = "Raw_Filenames";
        //In case the file is xyz the "XYZ_FileNames" field is used
        private const string IMPORT_FILE_COLUMN2 = "XYZ_FileNames";

        //XPath queries to fill parameter list with metadata values
        private const string XPATH_COLLECTION_DATE = "/gmd:MD_Metadata/geo:ixritra/geo:dataset/geo:data_creation_date";
        /// <summary>
        /// Each XPath selects one parameter of the uceimport.gx lineage process by its name;
        /// FillParameterValues reads that node's value attribute.
        /// </summary>
        private const string XPATH_GEOPHYSICAL_SENSOR = "/gmd:MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process[@name='uceimport.gx']/geo:parameter[@name='UCEIMPORT::MAGTYPE']";
        private const string XPATH_POSITIONING_TYPE = "/gmd:MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process[@name='uceimport.gx']/geo:parameter[@name='UCEIMPORT::GPSTYPE']";
        private const string XPATH_IMPORT_FILE_NAME = "/gmd:MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process[@name='uceimport.gx']/geo:parameter[@name='UCEIMPORT::MAGFILE']";

        //The keys are the string descriptions. The values are the db column names
        Dictionary<string, string> fields;

        /// <summary>
        /// Process names whose parameters are copied into the processing metadata text; a process
        /// in the metadata file whose name is not in this list is skipped.
        /// </summary>
        List<string> MetadataProcesses;

        /// <summary>
        /// Stays null until the survey database path is set; surveyDatabaseFileEdit_TextChanged
        /// replaces it each time the path changes.
        /// </summary>
        private MetadataDAO metadataDAO = null;

        /// <summary>
        /// Filled by the two timer calls in Execute and read by AddToReport for the QC report
        /// header.
        /// </summary>
        double startTime;
        double elapsedTime;

        private System.ComponentModel.IContainer components;
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private ButtonControl m_btnOK;
        private ButtonControl m_btnCancel;
        private FileEditControl surveyDatabaseFileEdit;
        private Ixritra.GX.Controls.LabelControl labelControl1;
        private DataGridView parameterListDataGridView;
        private DataGridViewTextBoxColumn colParameter;
        private DataGridViewTextBoxColumn colValue;
        private LabelControl labelControl2;
        private GeoErrorProvider geoErrorProvider;
        private INI ini;

        public UceExportDatasetParams() { InitializeComponent(); }
        public UceExportDatasetParams(int iGeo)
            : base(iGeo)
        { InitializeComponent(); }

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows a message and cancels when no access database is found. It then builds one grid
        /// row per fields key with an empty value, so the grid rows and the dictionary keys stay in
        /// step. PrepareToSaveFields and FillParameterValues look rows up by the text in the first
        /// cell.
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            //See if the access database exist
            string accessDatabaseFile = uceutils.GetAccessDatabase();

            // GetAccessDatabase returns null or empty when no database is found, and the user is
            // told before the GX is cancelled.
            if (String.IsNullOrEmpty(accessDatabaseFile))
            {
                CSYS.DisplayMessage(Text, Resources.NoAccessDbExist);
                CSYS.Cancel();
            }

            //Init fields dictionary
            fields = new Dictionary<string, string>();
            fields.Add(COLLECTION_DATE, "Collection_Date");
            fields.Add(GEOPHYSICAL_SENSOR, "Geophysical_Sensor");
            fields.Add(POSITIONING_TYPE, "Positioning_type");
            fields.Add(IMPORT_FILE_NAME, IMPORT_FILE_COLUMN);
            fields.Add(COMMENTS, COMMENTS);

            //Fill parameter list with empty values
            foreach (string field in fields.Keys)
            {
                // Value cells start as empty strings rather than null, so later ToString calls on
                // cell 1 have a value to work on.
                parameterListDataGridView.Rows.Add(new object[] { field, ""});
            }

            //Check if metadata exist, if so fill from metadata
            if(metadataDAO != null && metadataDAO.MetadataExists())
            {
                //Update table values using metadata
                FillParameterValues();
            }

            // These entries must match the names that metadataDAO.GetProcessName returns for the
            // processes in the metadata file, or PrepareToSaveProcessingMetadata will skip them.
            MetadataProcesses = new List<string>();
            MetadataProcesses.Add("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucetargetfit;Run)");
            MetadataProcesses.Add("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceanalysetarget;Run)");
            MetadataProcesses.Add("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.uceanompick;Run)");
            MetadataProcesses.Add("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucepeakdipoles;Run)");
            MetadataProcesses.Add("uxpkness.gx");
            MetadataProcesses.Add("uxparse.gx");
        }

        /// <summary>
        /// Entry point for the GX. In interactive mode the dialog decides whether Execute runs.
        /// Otherwise ini.RefreshControls is called and dlgResult stays OK, so Execute always runs.
        /// </summary>
        [GeoEngine.Core.GXNet.CGXAttribute("")]
        public void Run()
        {
            DialogResult dlgResult = DialogResult.OK;
            try
            {
                //Execute per form Initialize
                InitializeForm();
                if (CSYS.iInteractive() != 0)
                {
                    dlgResult = this.ShowDialog();
                }
                else
                {
                    ini.RefreshControls();
                }
            }
            catch (System.ApplicationException ex)
            {
                // An ApplicationException with an empty message is treated as a quiet cancel, so
                // Execute is skipped with no abort message.
                if (ex.Message.Length > 0)
                    CSYS.Abort(ex.Message);
                else
                    dlgResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + ex.Message + ")");
            }

            if (dlgResult == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception ex)
                {
                    // Exceptions with an empty message are dropped here, and the GX ends without
                    // an abort.
                    if (ex.Message.Length > 0)
                        CSYS.Abort(ex.Message);
                }
            }
        }

        /// <summary>
        /// Validation uses no error provider, so any problem only reaches the abort message. The
        /// progress bar and the timer bracket Save, which gives AddToReport its start and elapsed
        /// times.
        /// </summary>
        private void Execute()
        {
            string strError = string.Empty;

            CSYS.Progress(1);

            CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

            if (!bValidateDialog(ref strError, false))
                CSYS.Abort(strError);

            Save();

            CSYS.Progress(0);

            CSYS.iGetTimer(0, ref startTime, ref elapsedTime);

            AddToReport();
        } 
        #endregion

        #region UI Events

        /// <summary>
        /// The OK button already carries DialogResult.OK. Setting None here keeps the dialog open
        /// when validation or the ini sync fails, so the user can correct the input.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!bValidateDialog())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // The control values are written back through ini only after validation passes.
                ini.SyncDiskToMatchCurrentControls();
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CSYS.iClearErrAP();
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Fires on every path edit. The metadata file is taken as the database path with ".xml"
        /// appended, so "survey.gdb" gives "survey.gdb.xml", and the grid values are refilled from
        /// it.
        /// </summary>
        private void surveyDatabaseFileEdit_TextChanged(object sender, EventArgs e)
        {
            metadataDAO = new MetadataDAO(surveyDatabaseFileEdit.strFilePath() + ".xml");
            FillParameterValues();
        }

        /// <summary>
        /// Runs only in interactive mode, and pre-fills the path with the name of the current
        /// database when one is open and valid. The database handle is disposed in finally even if
        /// reading its name throws.
        /// </summary>
        private void UceExportDatasetParams_Load(object sender, EventArgs e)
        {
            if (CSYS.iInteractive() != 0)
            {
                CEDB currentEDB = null;

                try
                {
                    currentEDB = CEDB.CurrentIfExists();

                    if (currentEDB != null && !currentEDB.bIsNull() && currentEDB.bIsValid())
                    {
                        string gdbPath = string.Empty;

                        currentEDB.IGetName(ref gdbPath);

                        surveyDatabaseFileEdit.SetFilePath(gdbPath);
                    }
                }
                finally
                {
                    if (currentEDB != null)
                        currentEDB.Dispose();
                }
            }
        } 
        #endregion

        #region Operations

        //Validates the dialog and returns true if all dialog components are valid. If any
        //are invalid, returns false and a string describing the invalid dialog component
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {

            // The grid check runs only when the base check passes. strINIError therefore carries
            // either the base message or the date message, never both.
            bool bSuccess = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                bSuccess = false;

            if (bSuccess)
                bSuccess = bSuccess && ValidateParameters(ref strINIError, bUseErrorProvider);

            return bSuccess;
        }

        /// <summary>
        /// Order matters only for reading the code. Each helper adds distinct keys, and because
        /// Dictionary.Add throws on a duplicate key, two helpers must never add the same column
        /// name.
        /// </summary>
        private void PrepareToSave(Dictionary<String, String> fieldValues)
        {
            PrepareToSaveSurveyDatabase(fieldValues);

            PrepareToSaveFields(fieldValues);

            PrepareToSaveFinalMetadata(fieldValues);

            PrepareToSaveProcessingMetadata(fieldValues);
        }

        private void PrepareToSaveProcessingMetadata(Dictionary<String, String> fieldValues)
        {
            // With no metadata file there is no processing history, and the Processing_metadata
            // key is left out entirely.
            if (!metadataDAO.MetadataExists())
                return;
            //Traverse processes
            StringBuilder processingMetadata = new StringBuilder();

            XmlNodeList processes = metadataDAO.GetProcessesFromXML();
            string processName;
            Dictionary<string, string> processParameters;

            // For each kept process the text gets a line with its simple name, then one "name :
            // value" line per parameter, then a blank line. For example, a process with two
            // parameters adds four lines.
            foreach (XmlNode process in processes)
            {
                //See if we must add it
                processName = metadataDAO.GetProcessName(process);

                if (!MetadataProcesses.Contains(processName))
                    continue;

                //Add process name
                processingMetadata.AppendLine(MetadataDAO.GetSimpleName(processName));
                //Add process parameters
                processParameters = metadataDAO.GetProcessParameters(process);
                foreach (string parameter in processParameters.Keys)
                {
                    processingMetadata.AppendLine(String.Format("{0} : {1}", parameter, processParameters[parameter]));
                }

                processingMetadata.AppendLine(string.Empty);
            }

            // An empty builder means no listed process was found, so no empty Processing_metadata
            // value is saved.
            if (processingMetadata.Length > 0)
                fieldValues.Add(PROCESSING_METADATA, processingMetadata.ToString());
        }

        private void PrepareToSaveFinalMetadata(Dictionary<String, String> fieldValues)
        {
            if (!metadataDAO.MetadataExists())
                return;

            // The saved value is the metadata file path, not its contents.
            fieldValues.Add(FINAL_DATA_METADATA, metadataDAO.GetMetadataFilePath());
        }

        /// <summary>
        /// Each grid description is mapped to its db column name through fields. For example,
        /// "Import file name" becomes Raw_Filenames. Empty values are skipped, so those columns are
        /// not sent at all.
        /// </summary>
        private void PrepareToSaveFields(Dictionary<String, String> fieldValues)
        {
            string description = string.Empty;
            string value = string.Empty;

            if (parameterListDataGridView.Rows.Count > 0)
            {
                for (int i = 0; i < parameterListDataGridView.Rows.Count; i++)
                {
                    DataGridViewRow row = parameterListDataGridView.Rows[i];

                    description = row.Cells[0].Value.ToString();
                    value = row.Cells[1].Value.ToString();

                    if(!String.IsNullOrEmpty(value))
                        fieldValues.Add(fields[description], value);
                }
            }
        }

        /// <summary>
        /// The database path is split into name and extension, which become Dataset_ID and
        /// DatasetType.
        /// </summary>
        private void PrepareToSaveSurveyDatabase(Dictionary<String, String> fieldValues)
        {
            string filePath = string.Empty;
            surveyDatabaseFileEdit.GetFilePath(ref filePath);
            string fileName, fileExtension;
            uceutils.GetFileNameAndExtension(filePath, out fileName, out fileExtension);
            fieldValues.Add(DATASET_ID, fileName);
            fieldValues.Add(DATASET_TYPE, fileExtension);
        }

        /// <summary>
        /// Builds the full column-to-value dictionary and then flattens it into the UCEACCESSDB
        /// settings group. Each entry becomes a COLUMN/VALUE pair with the same index, plus the
        /// NUMBER_OF_COLUMNS count, before UceAccessDb is run to do the actual write.
        /// </summary>
        private void Save()
        {
            int i = 0;
            Dictionary<string, string> fieldValues = new Dictionary<string, string>();
            PrepareToSave(fieldValues);

            //Before save if file column is General and the file name
            //is xyz we must change to XYZ_FileNames

            if (fieldValues.ContainsKey(IMPORT_FILE_COLUMN))
            {
                string strFileName = fieldValues[IMPORT_FILE_COLUMN];

                // The extension test ignores case, so "lines.XYZ" also moves from Raw_Filenames to
                // XYZ_FileNames, while "lines.dat" stays in Raw_Filenames.
                if (!string.IsNullOrEmpty(strFileName) && string.Compare(System.IO.Path.GetExtension(strFileName), ".xyz", true) == 0)
                {
                    fieldValues.Remove(IMPORT_FILE_COLUMN);
                    fieldValues.Add(IMPORT_FILE_COLUMN2, strFileName);
                }
            }

            // Index i pairs each key with its value. For example, three entries give COLUMN0 to
            // COLUMN2 and VALUE0 to VALUE2, and i ends at 3.
            foreach (string key in fieldValues.Keys)
            {
                CSYS.SetString("UCEACCESSDB", "COLUMN" + i, key);
                CSYS.SetString("UCEACCESSDB", "VALUE" + i, fieldValues[key]);
                i++;
            }

            // With no entries nothing is written and UceAccessDb is not run. The GX setting names
            // the calling dialog for UceAccessDb.
            if (i > 0)
            {
                CSYS.SetString("UCEACCESSDB", "GX", "UCEEXPORTDATASETPARAMS");
                CSYS.SetInt("UCEACCESSDB", "NUMBER_OF_COLUMNS", i);
                CSYS.iRunGX("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceAccessDb;Run)");
            }
        }

        /// <summary>
        /// Only the Collection date row is checked, and an empty date passes. The loop stops at
        /// that row either way. A value that DateTime.TryParse accepts returns true. Text such as
        /// "not a date" adds the message to strINIError and marks the grid on the error provider
        /// when asked.
        /// </summary>
        private bool ValidateParameters(ref string strINIError, bool bUseErrorProvider)
        {
            geoErrorProvider.Clear();

            bool success = true;
            DateTime temp = DateTime.MinValue;

            for (int i = 0; i < parameterListDataGridView.Rows.Count; i++)
            {
                DataGridViewRow row = parameterListDataGridView.Rows[i];

                string description = row.Cells[0].Value.ToString();
                string value = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : string.Empty;

                if (description == COLLECTION_DATE && !String.IsNullOrEmpty(value))
                {
                    success = success && DateTime.TryParse(value, out temp);

                    if (success)
                        break;

                    string strError = "The Collection date is not a valid date.";

                    if (bUseErrorProvider)
                        geoErrorProvider.SetError(parameterListDataGridView, strError);

                    strINIError = strINIError + strError;
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Rows are matched by their description text. The Comments row has no case here and keeps
        /// whatever was typed. Integer codes read from metadata are turned into display names.
        /// </summary>
        private void FillParameterValues()
        {
            for (int i = 0; i < parameterListDataGridView.Rows.Count; i++)
            {
                DataGridViewRow row = parameterListDataGridView.Rows[i];

                string description = row.Cells[0].Value.ToString();
                string value = row.Cells[1].Value.ToString();

                switch (description)
                {
                    case POSITIONING_TYPE:
                        {
                            string gpsType = string.Empty;

                            // CSTR.iScanI converts the attribute text to an int, and the switch
                            // maps codes 0 to 2 to names. Any other code leaves the cell as an
                            // empty string.
                            int gps = CSTR.iScanI(metadataDAO.GetAttributeFromMetadata(XPATH_POSITIONING_TYPE, "value"));

                            switch(gps)
                            {
                                case 0:
                                    gpsType = "None";
                                    break;
                                case 1:
                                    gpsType = "Trimble";
                                    break;
                                case 2:
                                    gpsType = "Ashtec";
                                    break;
                            }

                            row.Cells[1].Value = gpsType;
                            break;
                        }
                    case IMPORT_FILE_NAME:
                        row.Cells[1].Value = metadataDAO.GetAttributeFromMetadata(XPATH_IMPORT_FILE_NAME, "value");
                        break;
                    case GEOPHYSICAL_SENSOR:
                        {
                            string geophysicalType = string.Empty;
                            // Codes 0 to 12 map to sensor names. A code outside that range writes
                            // an empty string into the cell.
                            int geophysical = CSTR.iScanI(metadataDAO.GetAttributeFromMetadata(XPATH_GEOPHYSICAL_SENSOR, "value"));

                            switch (geophysical)
                            {
                                case 0:
                                    geophysicalType = "Geophex GEM-G7G";
                                    break;
                                case 1:
                                    geophysicalType = "GEM-3";
                                    break;
                                case 2:
                                    geophysicalType = "Mag or EM";
                                    break;
                                case 3:
                                    geophysicalType = "GSM-19 Normal";
                                    break;
                                case 4:
                                    geophysicalType = "GSM-19 Walk";
                                    break;
                                case 5:
                                    geophysicalType = "G61";
                                    break;
                                case 6:
                                    geophysicalType = "M61";
                                    break;
                                case 7:
                                    geophysicalType = "R61";
                                    break;
                                case 8:
                                    geophysicalType = "New ASCII import";
                                    break;
                                case 9:
                                    geophysicalType = "Mag Foerster ASCII";
                                    break;
                                case 10:
                                    geophysicalType = "EM63";
                                    break;
                                case 11:
                                    geophysicalType = "EM31";
                                    break;
                                case 12:
                                    geophysicalType = "EM38";
                                    break;

                            }

                            row.Cells[1].Value = geophysicalType;

                            break;
                        }
                    case COLLECTION_DATE:
                        // Unlike the other rows, the date comes from the node value rather than
                        // from a value attribute.
                        row.Cells[1].Value = metadataDAO.GetValueFromMetadata(XPATH_COLLECTION_DATE);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the report only when the UCESETUP QCREPORT setting is non-zero. It writes a
        /// header with the timings from Execute, the GX identity, the database path, and then one
        /// level-2 line per grid row with its description and value.
        /// </summary>
        private void AddToReport()
        {
            int iQC = CSYS.iGetInt("UCESETUP", "QCREPORT");

            if (iQC != 0)
            {
                CWA pWA = null;
                DataGridViewRow dataRow = null;
                string strCol0 = string.Empty;
                string strCol1 = string.Empty;

                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref pWA);
                    uceutils.QCReportHeader(pWA, startTime, elapsedTime, "Parameter Determination");

                    uceutils.QCReportGXInfo(pWA, "DID Access Database/Exporting Database Parameters",
                        "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceExportDatasetParams;Run)", 1);

                    uceutils.QCReportContent(pWA, labelControl1.Text, surveyDatabaseFileEdit.strFilePath(), 1);
                    uceutils.QCReportContent(pWA, labelControl2.Text, 1);

                    for (int i = 0; i < this.parameterListDataGridView.Rows.Count; i++)
                    {
                        dataRow = parameterListDataGridView.Rows[i];

                        strCol0 = dataRow.Cells[0].Value.ToString();
                        strCol1 = dataRow.Cells[1].Value.ToString();

                        uceutils.QCReportContent(pWA, strCol0, strCol1, 2);
                    }

                    pWA.NewLine();
                }
                finally
                {
                    // The report is closed in finally, so it is released even if a write throws.
                    uceutils.QCReportClose(pWA);
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The ini component binds the string parameter GDB to surveyDatabaseFileEdit under the
        /// group UCEEXPORTDATASETPARAMS. That is how the path persists between runs and how it is
        /// supplied in non-interactive mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
            this.surveyDatabaseFileEdit = new Ixritra.GX.Controls.FileEditControl();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.labelControl1 = new Ixritra.GX.Controls.LabelControl();
            this.parameterListDataGridView = new System.Windows.Forms.DataGridView();
            this.colParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelControl2 = new Ixritra.GX.Controls.LabelControl();
            this.geoErrorProvider = new Ixritra.GX.Controls.GeoErrorProvider(this.components);
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parameterListDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geoErrorProvider)).BeginInit();
            this.Load += new System.EventHandler(this.UceExportDatasetParams_Load);
            this.SuspendLayout();
            // 
            // surveyDatabaseFileEdit
            // 
            this.surveyDatabaseFileEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.surveyDatabaseFileEdit.ErrorProviderBuddy = null;
            this.surveyDatabaseFileEdit.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.IXRITRA_DATABASE};
            this.surveyDatabaseFileEdit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.surveyDatabaseFileEdit.Location = new System.Drawing.Point(114, 14);
            this.surveyDatabaseFileEdit.Name = "surveyDatabaseFileEdit";
            this.surveyDatabaseFileEdit.Size = new System.Drawing.Size(180, 21);
            this.surveyDatabaseFileEdit.TabIndex = 13;
            this.surveyDatabaseFileEdit.TextChanged += new System.EventHandler(this.surveyDatabaseFileEdit_TextChanged);
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 206);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(316, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(142, 12);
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
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(221, 12);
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
            // 
            // labelControl1
            // 
            this.labelControl1.BuddyControl = this.surveyDatabaseFileEdit;
            this.labelControl1.Location = new System.Drawing.Point(16, 17);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(93, 13);
            this.labelControl1.TabIndex = 14;
            this.labelControl1.Text = "Survey database:";
            // 
            // parameterListDataGridView
            // 
            this.parameterListDataGridView.AllowUserToAddRows = false;
            this.parameterListDataGridView.AllowUserToDeleteRows = false;
            this.parameterListDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left))));
            this.parameterListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.parameterListDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colParameter,
            this.colValue});
            this.parameterListDataGridView.Location = new System.Drawing.Point(19, 58);
            this.parameterListDataGridView.Name = "parameterListDataGridView";
            this.parameterListDataGridView.RowHeadersVisible = false;
            this.parameterListDataGridView.Size = new System.Drawing.Size(275, 135);
            this.parameterListDataGridView.TabIndex = 16;
            // 
            // colParameter
            // 
            this.colParameter.HeaderText = "Parameter";
            this.colParameter.Name = "colParameter";
            this.colParameter.ReadOnly = true;
            this.colParameter.Width = 135;
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.HeaderText = "Value";
            this.colValue.Name = "colValue";
            // 
            // labelControl2
            // 
            this.labelControl2.BuddyControl = null;
            this.labelControl2.Location = new System.Drawing.Point(16, 42);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(71, 13);
            this.labelControl2.TabIndex = 18;
            this.labelControl2.Text = "Paramter list:";
            // 
            // geoErrorProvider
            // 
            this.geoErrorProvider.ContainerControl = this;
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEEXPORTDATASETPARAMS";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[0];
            stringParameter1.BuddyControl = this.surveyDatabaseFileEdit;
            stringParameter1.DefaultValue = "";
            stringParameter1.HelpDescription = "(none)";
            stringParameter1.Name = "GDB";
            this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
        stringParameter1};
            // 
            // UceExportDatasetParams
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(316, 253);
            this.Controls.Add(this.parameterListDataGridView);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.surveyDatabaseFileEdit);
            this.Controls.Add(this.m_panelButtons);
            this.Controls.Add(this.labelControl2);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEEXPORTDATASETPARAMS_RUN";
            this.Name = "UceExportDatasetParams";
            this.Text = "Export Survey Database Parameters";
            this.m_panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.parameterListDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geoErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
