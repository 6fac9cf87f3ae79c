/*
 * Merges target lists from up to four line groups, each in its own database, into one output group
 * and can also cluster the merged targets into a second group. The form keeps one TargetDB per
 * slot. The list box picks which slot the shared controls edit, and the slot settings are saved as
 * pipe-separated setting strings. Run shows the dialog or reads the saved settings. Execute then
 * reads each selected group into VV vectors and pairs points across databases within the search
 * radius into targetList. It rereads and reorders every vector so that row i is merged record i,
 * and writes the merged group. When a clustering radius is set, merged points are chained into
 * clusters and written to a "_cluster" group, and then channels are loaded and a QC report is
 * added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Ixritra.GX.Controls;

using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;


namespace Ixritra.GX.CS.SELLANO
{
    public partial class UceMergeTargetDatabases : Ixritra.GX.Controls.BaseForm
    {
        #region Constants
        /// <summary>
        /// Number of input slots. It matches the four list box items, the four TargetDB objects and
        /// the four pipe-separated fields of each slot setting, so all of these must change
        /// together.
        /// </summary>
        private const int maxTargetDBs = 4;
        /// <summary>
        /// Settings key for the per-slot data channel lists. The other per-slot keys are written as
        /// literals in InitTargetList and TargetListToINI.
        /// </summary>
        private const string dataChannelsGXParameter = "OTHERCHANNELS";
        /// <summary>
        /// Settings key for the position mode. 0 means average X/Y, and any other value means X/Y
        /// are taken from one input database/group.
        /// </summary>
        private const string mergedTargetPositionGXParameter = "MERGEDTARGETPOSITION";

        /// <summary>
        /// Names of the fixed channels written to the merged group besides X and Y.
        /// Number_of_Instances and Vicinity are also copied into the cluster group as array
        /// channels.
        /// </summary>
        private const string mergedTargetIDChannel = "Target_ID";
        private const string mergedTargetMaskChannel = "Target_Mask";
        private const string mergedNoOfInstancesChannel = "Number_of_Instances";
        private const string mergedVicinityChannel = "Vicinity";

        /// <summary>
        /// Names of the per-cluster channels. Together with X and Y they are the six fixed channels
        /// that are counted when the output database is grown.
        /// </summary>
        private const string clusterMultiMatchedChannel = "Multi_Matched";
        private const string clusterNoOfMatchedChannel = "Number_of_Matched";
        private const string clusterDispersionChannel = "Dispersion";
        private const string clusterFlagChannel = "Cluster_flag";

        /// <summary>
        /// Group classes set on the merged and cluster line groups and also passed as the class of
        /// their non-positional channels.
        /// </summary>
        private const string mergedGroupClass = "merged";
        private const string clusterGroupClass = "cluster";

        // VV element types
        private const int vvInt = 0;
        private const int vvReal = 1;

        // channel data types
        private const int chanShort = 2;
        private const int chanLong = 3;
        private const int chanDouble = 5;
        /// <summary>
        /// String channel type. ReOrderVV, CopyVVElement and CopyVAElement treat any negative type
        /// as text and copy strings, and copy any other type as a real value.
        /// </summary>
        private const int chanString = -64;

        // database symbols
        private const int lineSymbol = 1;
        /// <summary>
        /// Lock mode used where symbols are written or deleted. Reads in ReadDB pass 0 instead.
        /// </summary>
        private const int readWriteLock = 1;
        private const int waitForever = -1;
        /// <summary>
        /// Compared with FindSymb and GetXYZChanSymb results to detect a missing symbol, and also
        /// marks an absent mask channel in ReadDB.
        /// </summary>
        private const int noSymbol = -1;

        #endregion Constants

        #region Variables

        /// <summary>
        /// Output database path and line group name, captured by PopulateMergeGroup and reused by
        /// PopulateClusterGroup, LoadChannels and the report.
        /// </summary>
        private string outputDB;
        private string outputGroup;

        /// <summary>
        /// Merged-row indices, joined by ';', for the cluster FindAllClusters is building.
        /// FindClusterPoint appends to it as it recurses.
        /// </summary>
        private string clusterTargets;

        /// <summary>
        /// Radii read from the form at run time. A pair matches, or two merged points link, only
        /// when their distance is strictly less than the radius.
        /// </summary>
        private double searchRadius;
        private double clusterRadius;

        /// <summary>
        /// Timer values filled by CSYS.iGetTimer at the start and end of Execute and printed in the
        /// report header.
        /// </summary>
        private double startTime;
        private double elapsedTime;

        /// <summary>
        /// Maps each used slot (0-3) to the running total of data channels up to and including that
        /// slot. With slot 0 holding "A;B" and slot 2 holding "C", it is {0:2, 2:3}. The position
        /// in this list (0 or 1) indexes the per-database arrays, Values[pos-1] (or 0 for the
        /// first) is where that database's data channels start in dataVV, and the last value is
        /// dataVV's length.
        /// </summary>
        private SortedList<int, int> selectedDBs;
        
        /// <summary>
        /// Channel types read per database position. Element 0 is the ID channel type, and elements
        /// 1 onward are the data channel types in DataChannels order.
        /// </summary>
        private SortedList<int, List<int>> typeList;
        /// <summary>
        /// Merged records keyed "row_dbPosition" of the first point seen. The value lists matched
        /// points in other databases as "row_dbPosition" joined by ';', or is empty. Because this
        /// is a sorted list, records follow key text order, so "10_0" comes before "2_0".
        /// </summary>
        private SortedList<string, string> targetList;
        /// <summary>
        /// One entry per cluster, holding merged-row indices joined by ';'.
        /// </summary>
        private List<string> clusterList;


        //Database fields
        private TargetDB[] lstTargetDBs;
        /// <summary>
        /// Per-database vectors indexed by position in selectedDBs. dataVV holds every database's
        /// data channels back to back, laid out by the running totals in selectedDBs.
        /// </summary>
        private CVV[] idVV;
        private CVV[] maskVV;
        private CVV[] xVV;
        private CVV[] yVV;
        private CVV[] dataVV;

        /// <summary>
        /// Merged group vectors, one element per targetList entry. mMaskVV is reused as the visited
        /// flag during clustering, so after FindAllClusters it no longer holds the mask values that
        /// were written.
        /// </summary>
        private CVV mMaskVV;
        private CVV mXVV;
        private CVV mYVV;
        private CVV mIDVV;
        private CVV mNoOfInstancesVV;
        private CVV mVicinityVV;

        /// <summary>
        /// Name/type list of the channels copied into the cluster group. Column 0 is the merged
        /// channel name and column 1 is its type as text.
        /// </summary>
        private CLST mergedChannelslist;
        /// <summary>
        /// Channel names of the database in the slot being edited. They are kept so the data
        /// channel list can be refilled without reopening the database.
        /// </summary>
        private CLST targetDbChannelList;

        /// <summary>
        /// Default output X/Y channel names. They are replaced by the output database's current X/Y
        /// channels when it has both.
        /// </summary>
        private string xChannel = "X";
        private string yChannel = "Y";

        /// <summary>
        /// Slot whose values the shared controls show. It stays -1 until the list box first selects
        /// a slot, which lets that first selection skip validation.
        /// </summary>
        private int currentTargetDBIndex = -1;
        /// <summary>
        /// noOfSelectedDBs is set by GetDBsIDs and noOfRecords by PopulateMergeGroup. Both stay -1
        /// until Execute runs.
        /// </summary>
        private int noOfSelectedDBs = -1;
        private int noOfRecords = -1;

        #endregion Variables

        #region Constructor/Destructor

        public UceMergeTargetDatabases()
            : base()
        {
            InitializeComponent();
        }

        public UceMergeTargetDatabases(int iGeo)
            : base(iGeo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the VV vectors and lists before the designer components. DisposeVVs copes with
        /// Execute never having run, because it checks selectedDBs and each merged vector for null.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            DisposeVVs();

            if (mergedChannelslist != null)
                mergedChannelslist.Dispose();

            if (targetDbChannelList != null)
                targetDbChannelList.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion Constructor/Destructor

        #region Initialize and Validate Form

        protected override void InitializeForm()
        {
            base.InitializeForm();
            // Turns off the file controls' own validation. The per-slot and output checks are done
            // in bValidateTargetDB and bValidateDialog instead.
            fedTargetDB.DoValidation(false);
            fedOutputDatabase.DoValidation(false);

            (cmbMergeTargetPosition.SnapControl as ComboBox).DropDown += new EventHandler(cmbPositionChannel_DropDown);

            // The slots must exist before the list box selection below. Selecting slot 0 runs
            // lsbDatabases_SelectedIndexChanged, which reads lstTargetDBs and loads slot 0 into
            // the controls; because currentTargetDBIndex is still -1, no validation runs.
            InitTargetList();
            lsbDatabases.SelectedIndex = 0;

            // clear all the INI setting to avoid the loaded error
            CSYS.SetString(ini.GroupName, "_TARGETDATABSE", string.Empty);
            CSYS.SetString(ini.GroupName, "_TARGETGROUP", string.Empty);
            CSYS.SetString(ini.GroupName, "_IDCHANNEL", string.Empty);
            CSYS.SetString(ini.GroupName, "_MASKCHANNEL", string.Empty);

            // Needs currentTargetDBIndex to have been set by the selection above, since
            // FillPositionChannel first copies the current slot's controls back into its TargetDB.
            FillPositionChannel();

            // A missing setting reads as the integer dummy. It is then stored as 0, so the average
            // mode is both selected and saved.
            int mergeBy = CSYS.iGetInt(ini.GroupName, mergedTargetPositionGXParameter);
            if (mergeBy == Defines.iDUMMY)
            {
                mergeBy = 0;
                CSYS.SetInt(ini.GroupName, mergedTargetPositionGXParameter, mergeBy);
            }

            if (mergeBy == 0)
                btnAverage.Checked = true;
            else
                btnFromChannel.Checked = true;

            // Registers the radius, position and output parameters with the settings object. The
            // slot settings are not part of it and are handled by InitTargetList and
            // TargetListToINI.
            InitINI();
        }

        /// <summary>
        /// Checks run in stages, each only when the earlier ones passed: base checks, at least one
        /// named slot, X/Y channels in each named database, a unique directory plus name_group
        /// combination, then group, ID and data channels per slot, and last an overwrite question
        /// when interactive. It reads lstTargetDBs rather than the controls, which is why the OK
        /// handler calls GetCurrentTargetDB first.
        /// </summary>
        public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            bool isValid = true;

            if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
                isValid = false;

            if (isValid)
            {
                int noOfEmptyTargets = 0;
                for (int i = 0; i < maxTargetDBs; i++)
                {
                    if (String.IsNullOrEmpty(lstTargetDBs[i].Name))
                        noOfEmptyTargets++;
                }
                if (noOfEmptyTargets == maxTargetDBs)
                {
                    isValid = false;
                    if (bUseErrorProvider)
                        ControlErrorProvider.SetError(lsbDatabases, "At least one target database requires to run the GX.");
                }
                if (isValid)
                {
                    for (int i = 0; i < maxTargetDBs; i++)
                    {
                        if (!String.IsNullOrEmpty(lstTargetDBs[i].Name) && !uceutils.DbHasXYChannels(lstTargetDBs[i].Name))
                        {
                            isValid = false;
                            // Without an error provider the loop just stops at the first database
                            // lacking X/Y. With one, that database is also named in the error.
                            if (!bUseErrorProvider)
                                break;
                            ControlErrorProvider.SetError(lsbDatabases, String.Format("Database \"{0}\" doesn't have X/Y channels.", lstTargetDBs[i].Name));
                            break;
                        }
                    }
                }
                if (isValid)
                {
                    SortedList<string, string> usedCombinations = new SortedList<string, string>();
                    for (int i = 0; i < maxTargetDBs; i++)
                    {
                        if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                        {
                            string dir = Path.GetDirectoryName(lstTargetDBs[i].Name);
                            string dbName = Path.GetFileNameWithoutExtension(lstTargetDBs[i].Name);

                            // For example dir/a.gdb with group L1 gives dir/a_L1. The extension is
                            // dropped, so two files differing only in extension but sharing a
                            // group give the same combination.
                            string combination = Path.Combine(dir, String.Format("{0}_{1}", dbName, lstTargetDBs[i].Group));
                            try
                            {
                                // SortedList.Add throws on a key that is already present, and the
                                // catch turns that into the duplicate-combination error.
                                usedCombinations.Add(combination, "");
                            }
                            catch
                            {
                                isValid = false;
                                if (bUseErrorProvider)
                                    ControlErrorProvider.SetError(lsbDatabases, String.Format("Combination of database \"{0}\" and group \"{1}\" can be used just once.", lstTargetDBs[i].Name, lstTargetDBs[i].Group));
                                break;
                            }
                        }
                    }
                }
                if (isValid)
                {
                    for (int i = 0; i < maxTargetDBs; i++)
                    {
                        if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                        {
                            if (String.IsNullOrEmpty(lstTargetDBs[i].Group))
                            {
                                isValid = false;
                                if (bUseErrorProvider)
                                    ControlErrorProvider.SetError(cmbTargetGroup, "Enter target group.");
                            }

                            if (String.IsNullOrEmpty(lstTargetDBs[i].IDChannel))
                            {
                                isValid = false;
                                if (bUseErrorProvider)
                                    ControlErrorProvider.SetError(cmbIDChannel, "Enter target ID channel.");
                            }

                            // Empty parts are dropped, so a DataChannels value of "" or ";" counts
                            // as no channel.
                            if (lstTargetDBs[i].DataChannels.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length == 0)
                            {
                                isValid = false;
                                if (bUseErrorProvider)
                                    ControlErrorProvider.SetError(clbOtherChannels, "Enter at least one channel.");
                            }
                        }
                    }
                }
                // The overwrite question is asked only in interactive mode. A script run replaces
                // an existing group in PopulateMergeGroup without asking.
                if (isValid && CSYS.iInteractive() == Defines.iYES)
                {
                    string file = fedOutputDatabase.strFilePath();
                    string group = cmbOutputGroup.strGetName();

                    if (File.Exists(file) && uceutils.DbSymbolExists(file, group, DbListTypeEnum.Line)
                        && CSYS.iDisplayQuestion(this.Text, "The output group exists. Overwrite?") == Defines.iNO)
                    {
                        isValid = false;
                        if (bUseErrorProvider)
                            ControlErrorProvider.SetError(cmbOutputGroup, String.Format("The output group \"{0}\" exists.", group));
                    }
                }
            }

            return (isValid);
        }

        /// <summary>
        /// Stores the values the settings object does not cover: the four slots and the position
        /// mode.
        /// </summary>
        private void SetExtraToINI()
        {
            TargetListToINI();
            CSYS.SetInt(ini.GroupName, mergedTargetPositionGXParameter, btnAverage.Checked ? 0 : 1 );
        }

        #endregion Initialize and Validate Form

        #region Run and Execute GX

        #region Run GX

        /// <summary>
        /// Entry point called by the host. An ApplicationException with an empty message means
        /// cancel without aborting, while other form exceptions abort with the form name. Execute
        /// runs only while result is still OK.
        /// </summary>
        [CGXAttribute()]
        public void Run()
        {
            DialogResult result = DialogResult.OK;

            try
            {
                InitializeForm();

                if (CSYS.iInteractive() != Defines.iNO)
                {
                    result = ShowDialog();
                }
                else
                {
                    // Script mode: the controls are filled from the saved settings instead of from
                    // the dialog, and Execute validates them.
                    ini.RefreshControls();
                }
            }
            catch (ApplicationException pE)
            {
                if (pE.Message.Length > 0)
                {
                    CSYS.Abort(pE.Message);
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }
            catch (Exception pE)
            {
                CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + pE.Message + ")");
            }

            if (result == DialogResult.OK)
            {
                try
                {
                    Execute();
                }
                catch (Exception pE)
                {
                    if (pE.Message.Length > 0)
                    {
                        CSYS.Abort(pE.Message);
                    }
                }
            }
        }

        #endregion Run GX

        #region Execute GX

        /// <summary>
        /// Order matters here. Matching in CreateTargetList overwrites matched points with dummies,
        /// so the databases are read again before ReOrderVVs aligns them. The merged group must be
        /// written before clustering, because FindAllClusters reuses mMaskVV as its visited flag.
        /// </summary>
        private void Execute()
        {
            string error = string.Empty;
            // Validation is repeated here only in script mode. Interactive runs were already
            // validated by the OK handler.
            if (CSYS.iInteractive() == Defines.iNO && !bValidateDialog(ref error, false))
            {
                CSYS.Abort(error);
            }

            // The call with 1 here and the one with 0 after LoadChannels bracket the work. Both
            // values go to the report header.
            CSYS.iGetTimer(1, ref startTime, ref elapsedTime);

            GetDBsIDs();
            ReadDBs();

            CreateTargetList();

            DisposeVVs();   // Dispose the VVs before we create new ones. Important for clustering analysis.
            ReadDBs();
            ReOrderVVs();

            PopulateMergeGroup();

            // Perform clustering analysis ?
            if (txtClusteringRadius.dGetValue() != Defines.rDUMMY)
            {
                // The clustering radius field is not required, so a dummy value skips the
                // clustering step and no cluster group is written.
                FindAllClusters();
                PopulateClusterGroup();
            }

            LoadChannels();
            
            CSYS.iGetTimer(0, ref startTime, ref elapsedTime);

            AddToReport();

        }

        #endregion Execute GX

        #endregion Run and Execute GX

        #region Form Events

        /// <summary>
        /// Copies the edited slot into lstTargetDBs before validating, because validation reads
        /// only lstTargetDBs. Setting DialogResult to None keeps the dialog open when validation
        /// fails or anything throws.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                GetCurrentTargetDB();
                if (!bValidateDialog())
                {
                    DialogResult = DialogResult.None;
                    return;
                }

                // Bound parameters are saved first, then the slot lists and position mode that the
                // settings object does not hold.
                ini.SyncDiskToMatchCurrentControls();
                
                SetExtraToINI();
            }
            catch (Exception pE)
            {
                if (pE.Message.Length > 0)
                {
                    MessageBox.Show(pE.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                CSYS.iClearErrAP();
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Switching slots validates and stores the slot being left, then loads the shared controls
        /// from the new slot. On failure the selection is put back, and that nested change returns
        /// at once because the index equals currentTargetDBIndex.
        /// </summary>
        private void lsbDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lsbDatabases.SelectedIndex == currentTargetDBIndex)
                return;

            ControlErrorProvider.Clear();
            bool isValid = true;
            if (currentTargetDBIndex != -1)
            {
                // validate the target db
                isValid = bValidateTargetDB();
                // gets current db
                if (isValid)
                    GetCurrentTargetDB();
            }

            if (isValid)
            {
                string dbName = string.Empty;
                // if changing one primary db to another, just update the all db list,
                // don't change the fields controls
                if (currentTargetDBIndex != -1)
                    dbName = lstTargetDBs[currentTargetDBIndex].Name;

                currentTargetDBIndex = lsbDatabases.SelectedIndex;

                grpDatabase.Text = String.Format("Database {0}", (currentTargetDBIndex + 1));
                // activate the FileEditControl
                fedTargetDB.SetFilePath(lstTargetDBs[currentTargetDBIndex].Name);

                // When the new slot has the same path as the old one (both empty, for example),
                // setting the path may leave the text unchanged. The text-changed handler is
                // therefore called directly so group and channel lists come from the new slot.
                if (String.Compare(dbName, lstTargetDBs[currentTargetDBIndex].Name, true) == 0)
                    fedTargetDB_TextChanged(sender, e);
            }
            else
            {
                lsbDatabases.SelectedIndex = currentTargetDBIndex;
            }
        }

        /// <summary>
        /// Loads the slot named by the path box. The group and ID fields become required only when
        /// a path is present, the list box entry is relabelled, and the slot's name is set and its
        /// group and channel lists are refilled.
        /// </summary>
        private void fedTargetDB_TextChanged(object sender, EventArgs e)
        {
            string name = string.Empty;
            fedTargetDB.GetText(ref name);

            // only if the name is not empty, make them required
            bool setRequired = !String.IsNullOrEmpty(name);
            fedTargetDB.Required = setRequired;
            cmbTargetGroup.Required = setRequired;
            cmbIDChannel.Required = setRequired;


            name = uceutils.ForceExtension(fedTargetDB, ".gdb", false);
            // UpdateDatabaseList rebuilds all four entries and reselects this index, so the
            // SelectedIndex read on the next line is the same slot.
            UpdateDatabaseList(lsbDatabases.SelectedIndex, name);
            lstTargetDBs[lsbDatabases.SelectedIndex].SetControls(name);
        }

        private void fedTargetDB_Leave(object sender, EventArgs e)
        {
            uceutils.ForceExtension(fedTargetDB, ".gdb", true);
        }

        /// <summary>
        /// Keeps the chosen output group name across the refill of the group list for the newly
        /// typed database.
        /// </summary>
        private void fedOutputDatabase_TextChanged( object sender, EventArgs e )
		{
            ini.RefreshControl(cmbOutputGroup);
            string group = cmbOutputGroup.strGetName();

            string file = uceutils.ForceExtension(fedOutputDatabase, ".gdb", false );

            uceutils.FillListControl(cmbOutputGroup, file, DbListTypeEnum.Line, group);

            cmbOutputGroup.SetName(group);
        }

        private void fedOutputDatabase_Leave(object sender, EventArgs e)
        {
            uceutils.ForceExtension(fedOutputDatabase, ".gdb", true);
        }

        /// <summary>
        /// Shared by both buttons. A caption containing "All" checks every channel, and any other
        /// caption unchecks them.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            bool select = true;
            if ((sender as ButtonControl).Text.IndexOf("All") == -1)
                select = false;

            for (int i = 0; i < clbOtherChannels.Items.Count; i++)
            {
                clbOtherChannels.SetItemChecked(i, select);
            }
        }

        /// <summary>
        /// Only btnAverage is wired to this handler. The two radio buttons are exclusive, so its
        /// change also covers btnFromChannel, and the position combo is enabled and required only
        /// in from-database mode.
        /// </summary>
        private void btnMergeTargetPosition_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = btnFromChannel.Checked;
            cmbMergeTargetPosition.Enabled = enable;
            cmbMergeTargetPosition.Required = enable;
        }

        /// <summary>
        /// Refilled on every drop-down so slots edited since the form opened are listed.
        /// </summary>
        private void cmbPositionChannel_DropDown(object sender, EventArgs e)
        {
            FillPositionChannel();
        }

        /// <summary>
        /// Wired to both the ID and mask combos. The data channel list is rebuilt from the cached
        /// channel names with the slot's stored DataChannels checked. The chosen ID and mask
        /// channels are then removed so they cannot also be picked as data channels.
        /// </summary>
        private void cmbTargetChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            uceutils.FillListControl(clbOtherChannels, targetDbChannelList, lstTargetDBs[currentTargetDBIndex].DataChannels);          
            
            string id = cmbIDChannel.strGetName();
            if (clbOtherChannels.Items.Contains(id))
                clbOtherChannels.Items.Remove(id);

            id = cmbMaskChannel.strGetName();
            if (clbOtherChannels.Items.Contains(id))
                clbOtherChannels.Items.Remove(id);
        }

        #endregion FormEvent

        #region Target Database

        #region Validate

        /// <summary>
        /// Only a slot with a path is checked; it then needs a group, an ID channel and at least
        /// one checked data channel. An empty slot passes, so slots may be left blank.
        /// </summary>
        private bool bValidateTargetDB()
        {
            bool valid = true;
            
            if (fedTargetDB.Required)
            {
                string name = string.Empty;
                fedTargetDB.GetText(ref name);
                string group = cmbTargetGroup.strGetName();
                string id = cmbIDChannel.strGetName();
                int noOfCheckedChannels = clbOtherChannels.CheckedItems.Count;

                if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(group) || String.IsNullOrEmpty(id) || noOfCheckedChannels == 0)
                    valid = false;
            }

            if (!valid)
            {
                string message = "Required fields for the selected target database should be filled before moving to the next database.";
                ControlErrorProvider.SetError(lsbDatabases, message);
            }

            return (valid);
        }
        #endregion Validate

        /// <summary>
        /// Creates the four slots and fills them from the pipe-separated settings written by
        /// TargetListToINI. Field i of each setting belongs to slot i, and a slot with an empty
        /// name field stays empty.
        /// </summary>
        private void InitTargetList()
        {
            lstTargetDBs = new TargetDB[maxTargetDBs];
            for (int i=0; i < maxTargetDBs; i++)
            {
                lstTargetDBs[i] = new TargetDB(this);
            }

            string db = string.Empty;
            CSYS.GtString(ini.GroupName, "TARGETDATABSE", ref db);
            if (!String.IsNullOrEmpty(db))
            {
                string[] database = db.Split(new char[] { '|' });

                string grp = string.Empty;
                CSYS.GtString(ini.GroupName, "TARGETGROUP", ref grp);
                string[] group = grp.Split(new char[] { '|' });

                string id = string.Empty;
                CSYS.GtString(ini.GroupName, "IDCHANNEL", ref id);
                string[] idChannel = id.Split(new char[] { '|' });

                string mask = string.Empty;
                CSYS.GtString(ini.GroupName, "MASKCHANNEL", ref mask);
                string[] maskChannel = mask.Split(new char[] { '|' });

                string oth = string.Empty;
                CSYS.GtString(ini.GroupName, dataChannelsGXParameter, ref oth);
                string[] dataChannels = oth.Split(new char[] { '|' });

                for (int i = 0; i < maxTargetDBs; i++)
                {
                    // Relies on every setting having one field per slot, as TargetListToINI writes
                    // them.
                    if (!String.IsNullOrEmpty(database[i]))
                    {
                        lstTargetDBs[i].Name = database[i];
                        lstTargetDBs[i].Group = group[i];
                        lstTargetDBs[i].IDChannel = idChannel[i];
                        lstTargetDBs[i].MaskChannel = maskChannel[i];
                        lstTargetDBs[i].DataChannels = dataChannels[i];
                    }
                }
            }
        }

        /// <summary>
        /// Writes one field per slot to each setting and leaves empty fields for unused slots. With
        /// slots 0 and 2 named a.gdb and c.gdb, the builder holds "a.gdb||c.gdb||", which becomes
        /// "a.gdb||c.gdb|" after the last bar is cut and splits back into four fields. Data
        /// channels inside a field use ';', so they do not clash with '|'.
        /// </summary>
        private void TargetListToINI()
        {
            StringBuilder dbList = new StringBuilder();
            StringBuilder groupList = new StringBuilder();
            StringBuilder idList = new StringBuilder();
            StringBuilder maskList = new StringBuilder();
            StringBuilder otherList = new StringBuilder();
            for (int i=0; i<maxTargetDBs; i++)
            {
                if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                {
                    dbList.AppendFormat("{0}|", lstTargetDBs[i].Name);
                    groupList.AppendFormat("{0}|", lstTargetDBs[i].Group);
                    idList.AppendFormat("{0}|", lstTargetDBs[i].IDChannel);
                    maskList.AppendFormat("{0}|", lstTargetDBs[i].MaskChannel);
                    otherList.AppendFormat("{0}|", lstTargetDBs[i].DataChannels);
                }
                else
                {
                    dbList.Append("|");
                    groupList.Append("|");
                    idList.Append("|");
                    maskList.Append("|");
                    otherList.Append("|");
                }
            }
            // Each slot appends at least one bar, so there is always a last character to remove.
            dbList.Length -= 1;
            groupList.Length -= 1;
            idList.Length -= 1;
            maskList.Length -= 1;
            otherList.Length -= 1;

            CSYS.SetString(ini.GroupName, "TARGETDATABSE", dbList.ToString());
            CSYS.SetString(ini.GroupName, "TARGETGROUP", groupList.ToString());
            CSYS.SetString(ini.GroupName, "IDCHANNEL", idList.ToString());
            CSYS.SetString(ini.GroupName, "MASKCHANNEL", maskList.ToString());
            CSYS.SetString(ini.GroupName, dataChannelsGXParameter, otherList.ToString());
        }

        /// <summary>
        /// Copies the controls into the slot being edited. currentTargetDBIndex must already be a
        /// slot, which holds once the list box has selected one.
        /// </summary>
        private void GetCurrentTargetDB()
        {
            // don't validate when close the form, just get the controls value
            lstTargetDBs[currentTargetDBIndex].GetControls();
        }

        /// <summary>
        /// Relabels all four entries, using value for the given index because that slot's Name has
        /// not been updated yet. It then reselects the index that Items.Clear removed.
        /// </summary>
        private void UpdateDatabaseList(int index, string value)
        {
            lsbDatabases.Items.Clear();
            for (int i = 0; i < maxTargetDBs; i++)
            {
                string name = lstTargetDBs[i].Name;
                if (i == index)
                    name = value;

                if (String.IsNullOrEmpty(name))
                    lsbDatabases.Items.Add(String.Format("Database {0}", (i + 1)));
                else
                    lsbDatabases.Items.Add(String.Format("Database {0}: {1}", (i + 1), name));
            }
            lsbDatabases.SelectedIndex = index;
        }

        #region Position Channel

        /// <summary>
        /// Lists each named slot as "file name without extension/group", the form that
        /// PopulateMergeGroup splits on '/' and GetDbIndex matches. The current choice is kept, or
        /// the saved POSITIONCHANNEL value is used when there is none, but only as a default when
        /// it is still in the list.
        /// </summary>
        private void FillPositionChannel()
        {
            GetCurrentTargetDB();
            CLST lst = null;
            try
            {
                lst = CLST.Create(4096);

                // loop into 4 target db and fill up the list
                for (int i = 0; i < maxTargetDBs; i++)
                {
                    if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                        lst.AddItem(string.Format("{0}/{1}", Path.GetFileNameWithoutExtension(lstTargetDBs[i].Name), lstTargetDBs[i].Group), "");
                }

                string posChan = cmbMergeTargetPosition.strGetName();
                cmbMergeTargetPosition.Items.Clear();

                if (lst.iSize() != 0)
                {
                    if (string.IsNullOrEmpty(posChan))
                    {
                        CSYS.GtString(ini.GroupName, "POSITIONCHANNEL", ref posChan);
                    }
                    if (lst.iFindItem(0, posChan) != -1)
                        cmbMergeTargetPosition.DefaultValue = posChan;
                    cmbMergeTargetPosition.Init(lst, 0);
                }
            }
            finally
            {
                if (lst != null)
                    lst.Dispose();
            }
        }
        #endregion Position Channel

        #endregion Target Database

        #region INI

        /// <summary>
        /// Binds the two radii and the position and output fields to settings keys. The radii
        /// default to the real dummy, which Execute reads as no clustering for the clustering
        /// radius.
        /// </summary>
        private void InitINI()
        {
            Ixritra.GX.Controls.RealParameter rp1 = new Ixritra.GX.Controls.RealParameter();
            rp1.BuddyControl = txtSearchRadius;
			rp1.DefaultValue = Defines.rDUMMY;
			rp1.HelpDescription = "(none)";
			rp1.Name = "MERGERADUIS";
			
            Ixritra.GX.Controls.RealParameter rp2 = new Ixritra.GX.Controls.RealParameter();
            rp2.BuddyControl = txtClusteringRadius;
			rp2.DefaultValue = Defines.rDUMMY;
			rp2.HelpDescription = "(none)";
			rp2.Name = "CLUSTERINGRADIUS";

			ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] { rp1, rp2 };

            Ixritra.GX.Controls.StringParameter sp1 = new Ixritra.GX.Controls.StringParameter();
            sp1.BuddyControl = cmbMergeTargetPosition;
			sp1.DefaultValue = "";
			sp1.HelpDescription = "(none)";
			sp1.Name = "POSITIONCHANNEL";

            Ixritra.GX.Controls.StringParameter sp2 = new Ixritra.GX.Controls.StringParameter();
            sp2.BuddyControl = fedOutputDatabase;
			sp2.DefaultValue = "";
			sp2.HelpDescription = "(none)";
			sp2.Name = "OUTPUTDATABASE";

            Ixritra.GX.Controls.StringParameter sp3 = new Ixritra.GX.Controls.StringParameter();
            sp3.BuddyControl = cmbOutputGroup;
			sp3.DefaultValue = "";
			sp3.HelpDescription = "(none)";
			sp3.Name = "OUTPUTGROUP";


            ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] { sp1, sp2, sp3 };
        }
        #endregion INI

        #region Read/Write Databases

        #region Read (initial setup)
        /// <summary>
        /// Builds selectedDBs from the named slots. The split keeps empty entries, so the count
        /// matches the splits in ReadDB and PopulateMergeGroup. For example, slots 1 and 3 holding
        /// "A" and "B;C" give {1:1, 3:3}.
        /// </summary>
        private void GetDBsIDs()
        {
            selectedDBs = new SortedList<int, int>();
            int noOfChannels = 0;
            for (int i = 0; i < maxTargetDBs; i++)
            {
                if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                {
                    noOfChannels += lstTargetDBs[i].DataChannels.Split(new char[] {';'}).Length;
                    selectedDBs.Add(i, noOfChannels);
                }
            }
            noOfSelectedDBs = selectedDBs.Count;
        }

        /// <summary>
        /// Allocates the per-database arrays sized by the number of named slots, with dataVV sized
        /// by the last running total, and reads each database into them. Execute calls it twice,
        /// and each call gives fresh vectors with the original values.
        /// </summary>
        private void ReadDBs()
        {
            idVV = new CVV[noOfSelectedDBs];
            maskVV = new CVV[noOfSelectedDBs];
            xVV = new CVV[noOfSelectedDBs];
            yVV = new CVV[noOfSelectedDBs];
            // The last running total is the total data channel count. Validation requires at least
            // one named slot, so the index noOfSelectedDBs - 1 is 0 or more.
            dataVV = new CVV[selectedDBs.Values[noOfSelectedDBs - 1]];

            typeList = new SortedList<int, List<int>>();
            for (int i = 0; i < noOfSelectedDBs; i++)
            {
                ReadDB(i);
            }
        }

        /// <summary>
        /// Reads one database, given by its position in selectedDBs, into the arrays at that
        /// position. X/Y are read as reals, the ID and data channels in their own types, and the
        /// mask from the mask channel or as all 1s. Every vector is masked by it, and unmasked rows
        /// must have non-empty, unique IDs or the run aborts. Types are appended to typeList as ID
        /// first, then data channels.
        /// </summary>
        private void ReadDB(int dbIndex)
        {
            string db = lstTargetDBs[selectedDBs.Keys[dbIndex]].Name;
            string group = lstTargetDBs[selectedDBs.Keys[dbIndex]].Group;
            string id = lstTargetDBs[selectedDBs.Keys[dbIndex]].IDChannel;
            string mask = lstTargetDBs[selectedDBs.Keys[dbIndex]].MaskChannel;
            string channels = lstTargetDBs[selectedDBs.Keys[dbIndex]].DataChannels;
            string[] otherChannels = channels.Split(new char[] { ';' });

            int chanIndex = 0;
            // This database's data channels start after the previous database's running total. For
            // example, with {0:2, 2:3}, position 1 starts at dataVV[2].
            if (dbIndex > 0)
                chanIndex = selectedDBs.Values[dbIndex - 1];

            CEDB edb = null;
            CDB pdb = null;
            try
            {
                List<int> typeChan = new List<int>();
                edb = CEDB.Load(db);
                pdb = edb.Lock();
                
                // get the xy channels    
                string channel = string.Empty;
                // The database's current X and Y channel names are saved on the slot. They later
                // become the base of the suffixed channel names in the output groups.
                pdb.IGetXYZChan(0, ref channel);
                lstTargetDBs[selectedDBs.Keys[dbIndex]].XChannel = channel;
                pdb.IGetXYZChan(1, ref channel);
                lstTargetDBs[selectedDBs.Keys[dbIndex]].YChannel = channel;

                // lock symbols
                int group_symb = pdb.FindSymb(group, lineSymbol);
                int x_symb = pdb.GetXYZChanSymb(0);
                int y_symb = pdb.GetXYZChanSymb(1);
                int id_symb = pdb.FindChan(id);
                int mask_symb = noSymbol;
                if (!String.IsNullOrEmpty(mask))
                    mask_symb = pdb.FindChan(mask);

                pdb.LockSymb(group_symb, 0, waitForever);
                pdb.LockSymb(x_symb, 0, waitForever);
                pdb.LockSymb(y_symb, 0, waitForever);
                pdb.LockSymb(id_symb, 0, waitForever);
                if (mask_symb != noSymbol)
                    pdb.LockSymb(mask_symb, 0, waitForever);

                // The ID vector takes the ID channel's own type, so text IDs stay text. That type
                // is the first entry of typeChan.
                int type = pdb.iGetChanType(id_symb);
                typeChan.Add(type);
                idVV[dbIndex] = CVV.CreateExt(type, 0);

                // Without a mask channel, the mask is created as a short vector and filled with 1
                // for every row below, so no row is masked.
                type = chanShort;
                if (mask_symb != noSymbol)
                    type = pdb.iGetChanType(mask_symb);
                maskVV[dbIndex] = CVV.CreateExt(type, 0);

                // get XY channels, remove dummies, create mask
                xVV[dbIndex] = CVV.Create(vvReal, 0);
                yVV[dbIndex] = CVV.Create(vvReal, 0);
                pdb.GetChanVV(group_symb, x_symb, xVV[dbIndex]);
                pdb.GetChanVV(group_symb, y_symb, yVV[dbIndex]);
                pdb.GetChanVV(group_symb, id_symb, idVV[dbIndex]);

                if (mask_symb == noSymbol)
                {
                    // Sized from the X vector, so the generated mask has one entry per row.
                    maskVV[dbIndex].SetLen(xVV[dbIndex].iLength());
                    maskVV[dbIndex].FillInt(1);
                }
                else
                {
                    pdb.GetChanVV(group_symb, mask_symb, maskVV[dbIndex]);
                }

                // Rows that are dummy in the mask are masked in X, Y and ID. PopulateTargetList
                // also skips them by testing the mask directly.
                xVV[dbIndex].Mask(maskVV[dbIndex]);
                yVV[dbIndex].Mask(maskVV[dbIndex]);
                idVV[dbIndex].Mask(maskVV[dbIndex]);

                // check the ID channels
                SortedList<string, string> idList = new SortedList<string, string>();
                for (int i = 0; i < idVV[dbIndex].iLength(); i++)
                {
                    string id2 = string.Empty;
                    idVV[dbIndex].IGetString(i, ref id2);
                    // The ID checks skip masked rows, so empty or repeated IDs on masked rows do
                    // not abort the run.
                    if(maskVV[dbIndex].iGetInt(i) != Defines.iDUMMY)
                    { 
                        // check the dummies
                        if (String.IsNullOrEmpty(id2))
                            CSYS.Abort(String.Format("Database \"{0}\" has dummy values in \"{1}\" channel. Remove them and try again.", db, id));


                        // check the duplicates
                        if (idList.ContainsKey(id2))
                            CSYS.Abort(String.Format("Database \"{0}\" has duplicate values in \"{1}\" channel. Remove the duplicates and try again.", db, id));
                        idList.Add(id2, "");
                    }
                }

                // load and mask other channels
                for (int i = 0; i < otherChannels.Length; i++)
                {
                    // Each data channel is locked, typed and read into dataVV at chanIndex + i,
                    // then masked like the other vectors.
                    int chan = pdb.FindChan(otherChannels[i]);
                    pdb.LockSymb(chan, 0, waitForever);
                    type = pdb.iGetChanType(chan);
                    typeChan.Add(type);
                    dataVV[chanIndex + i] = CVV.CreateExt(type, 0); 
                    pdb.GetChanVV(group_symb, chan, dataVV[chanIndex + i]);
 
                    // For Unicode strings have to use MaskSize instead, since we can't force CVVs to be indexed arrays at this time
                    dataVV[chanIndex + i].Mask(maskVV[dbIndex]);


                }

                pdb.UnLockAllSymb();
                typeList.Add(dbIndex, typeChan);
            }
            finally
            {
                // edb is unlocked only when Lock returned, that is, when pdb was set.
                if (pdb != null)
                    edb.UnLock();
            }

        }

        /// <summary>
        /// Frees the per-database and merged vectors. It is called between the two reads in Execute
        /// and on disposal, and the null checks cover vectors that were never created. The arrays
        /// are walked with the counts from selectedDBs, so it must run before selectedDBs is
        /// rebuilt.
        /// </summary>
        private void DisposeVVs()
        {
            if (selectedDBs != null && selectedDBs.Count > 0)
            {
                for (int i = 0; i < noOfSelectedDBs; i++)
                {
                    if (xVV[i] != null)
                        xVV[i].Dispose();
                    if (yVV[i] != null)
                        yVV[i].Dispose();
                    if (idVV[i] != null)
                        idVV[i].Dispose();
                    if (maskVV[i] != null)
                        maskVV[i].Dispose();
                }

                for (int i = 0; i < selectedDBs.Values[noOfSelectedDBs - 1]; i++)
                {
                    if (dataVV[i] != null)
                        dataVV[i].Dispose();
                }
            }

            if (mXVV != null)
                mXVV.Dispose();
            if (mYVV != null)
                mYVV.Dispose();
            if (mIDVV != null)
                mIDVV.Dispose();
            if (mNoOfInstancesVV != null)
                mNoOfInstancesVV.Dispose();
            if (mVicinityVV != null)
                mVicinityVV.Dispose();
            if (mMaskVV != null)
                mMaskVV.Dispose();
        }
        #endregion Read (initial setup)

        #region Sorting/Merging Databases

        #region Merging

        /// <summary>
        /// Compares every pair of databases in position order (0-1, 0-2, 1-2 for three). It then
        /// passes the last database alone with no partner, so its still-unmatched points also
        /// become records. Points taken by an earlier database are dummied out, so each point
        /// appears in only one record.
        /// </summary>
        private void CreateTargetList()
        {
            searchRadius = txtSearchRadius.dGetValue();
            targetList = new SortedList<string, string>();

            for (int i = 0; i < noOfSelectedDBs; i++)
            {
                if (i == noOfSelectedDBs - 1)
                    PopulateTargetList(i, -1);
                else
                {
                    for (int j = i + 1; j < noOfSelectedDBs; j++)
                    {
                        PopulateTargetList(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// For each usable point of db1, collects the db2 points closer than searchRadius, ordered
        /// by distance, and takes the nearest one for which iCloseXY returns row i. The taken db2
        /// point is dummied in mask, X and Y so later pairs and passes ignore it. With db2Index -1,
        /// rows2 is 0 and each point is recorded with no match.
        /// </summary>
        private void PopulateTargetList(int db1Index, int db2Index)
        {
            int rows = xVV[db1Index].iLength();
            int rows2 = (db2Index != -1) ? xVV[db2Index].iLength() : 0;
            for (int i = 0; i < rows; i++)
            {
                if(maskVV[db1Index].iGetInt(i) != Defines.iDUMMY)
                {
                    double x = xVV[db1Index].rGetReal(i);
                    double y = yVV[db1Index].rGetReal(i);
                    // Record key is row then database position; for example, row 7 at position 1
                    // is "7_1". GetIndices parses it back.
                    string name = String.Format("{0}_{1}", i, db1Index);

                    if (x != Defines.rDUMMY && y != Defines.rDUMMY)
                    {
                        // get the matches within the search radius
                        SortedList<double, int> matches = new SortedList<double, int>();
                        for (int j = 0; j < rows2; j++)
                        {
                            if (maskVV[db2Index].iGetInt(j) != Defines.iDUMMY)
                            {
                                double x2 = xVV[db2Index].rGetReal(j);
                                double y2 = yVV[db2Index].rGetReal(j);

                                // if two points are dummies, skip
                                if (x2 != Defines.rDUMMY && y2 != Defines.rDUMMY)
                                {
                                    // get the distance
                                    double distance = CMATH.rHypot(x2 - x, y2 - y);
                                    // The distance must be strictly below the radius. A second
                                    // candidate at exactly the same distance as an earlier one is
                                    // dropped, because the sorted list cannot hold duplicate keys.
                                    if (distance < searchRadius && !matches.ContainsKey(distance))
                                    {
                                        matches.Add(distance, j);
                                    }
                                }
                            }
                        }

                        string matchedSub = string.Empty;
                        if (matches.Count > 0)
                        {
                            // Candidates are tried nearest first, and the loop stops at the first
                            // accepted one, so at most one db2 point joins a record per pass.
                            foreach (int ii in matches.Values)
                            {
                                // iCloseXY is given all of db1's X/Y and this candidate's
                                // position, and the candidate is accepted only when it returns row
                                // i.
                                int closerIndex = Ixritra.Desktop.GXNet.CVVU.iCloseXY(xVV[db1Index], yVV[db1Index], xVV[db2Index].rGetReal(ii), yVV[db2Index].rGetReal(ii));
                                if (closerIndex == i)
                                {
                                    // found the closer
                                    matchedSub = String.Format("{0}_{1}", ii, db2Index);

                                    // Removes the taken point from further matching. Execute
                                    // rereads the databases afterwards to get these values back.
                                    maskVV[db2Index].SetInt(ii, Defines.iDUMMY);
                                    xVV[db2Index].SetReal(ii, Defines.rDUMMY);
                                    yVV[db2Index].SetReal(ii, Defines.rDUMMY);
                                    break;
                                }
                            }
                        }
                    
                        // just store the index of merged channels. Will read them as VVs after the whole targetList is populated. 
                        // TargetList key: db1 index
                        // TargetList value: db2 index. Now the multiple target values are accepted.
                        if (targetList.ContainsKey(name))
                        {
                            // A record created in an earlier pair gets the new match appended. For
                            // example, "3_0" matched to row 5 at position 1 and then row 2 at
                            // position 2 ends as "5_1;2_2".
                            if (!String.IsNullOrEmpty(matchedSub))
                            {
                                if (!String.IsNullOrEmpty(targetList[name]))
                                    targetList[name] += ";";

                                targetList[name] += String.Format("{0}", matchedSub);
                            }
                        }
                        else
                            targetList.Add(name, matchedSub);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the merged group from the reordered vectors, where row i of every database is its
        /// point in record i or a dummy. The position is the mean of the present points, or the
        /// chosen database's point in from-database mode when that database has one. The output
        /// group is then replaced and filled with the merged channels and every input channel
        /// suffixed with its slot number.
        /// </summary>
        private void PopulateMergeGroup()
        {
            CEDB edb = null;
            CDB pdb = null;

            try
            {
                int db = -1;

                if (btnFromChannel.Checked)
                {
                    // The combo text is "file name/group" as built by FillPositionChannel.
                    // GetDbIndex maps it to a slot and IndexOfKey maps that to a position, giving
                    // -1 when that slot is not selected, which falls back to the average.
                    string[] db_group = (cmbMergeTargetPosition.strGetName()).Split(new char[] {'/'});
                    db = selectedDBs.IndexOfKey(GetDbIndex(db_group[0], db_group[1]));
                }

                noOfRecords = targetList.Count;

                mXVV = CVV.Create(vvReal, noOfRecords);
                mYVV = CVV.Create(vvReal, noOfRecords);
                mIDVV = CVV.Create(vvInt, noOfRecords);
                mMaskVV = CVV.Create(vvInt, noOfRecords);
                mNoOfInstancesVV = CVV.Create(vvInt, noOfRecords);
                mVicinityVV = CVV.Create(vvReal, noOfRecords); 

                for (int i = 0; i < noOfRecords; i++)
                {
                    // populate X/Y
                    double x = 0;
                    double y = 0;

                    // validNo counts the databases that have a point in this record. For example,
                    // points (0,0) and (2,0) with the third database dummy give validNo 2 and
                    // position (1,0).
                    int validNo = noOfSelectedDBs;
                    for(int j = 0; j < noOfSelectedDBs;j++)
                    {
                        if(xVV[j].rGetReal(i) != Defines.rDUMMY)
                        {
                            x = x + xVV[j].rGetReal(i);
                            y = y + yVV[j].rGetReal(i);    
                        } else
                        {
                            validNo--;
                        }
                    }

                    x = x / validNo;
                    y = y / validNo;

                    if (db == -1 || xVV[db].rGetReal(i) == Defines.rDUMMY)
                    {
                        mXVV.SetReal(i, x);
                        mYVV.SetReal(i, y);
                    }
                    else
                    {
                        mXVV.SetReal(i, xVV[db].rGetReal(i));
                        mYVV.SetReal(i, yVV[db].rGetReal(i));
                    }
                    
                    // populate ID
                    mIDVV.SetInt(i, i + 1);

                    // populate mask
                    mMaskVV.SetInt(i, Defines.iYES);

                    // populate no of instances
                    int ins = noOfSelectedDBs;
                    // Same count as validNo: the databases that have a point in this record.
                    for (int j = 0; j < noOfSelectedDBs; j++)
                    {
                        if (xVV[j].rGetReal(i) == Defines.rDUMMY)
                            ins--;
                    }
                    mNoOfInstancesVV.SetInt(i, ins);

                    // populate vicinity
                    double vic = 0;

                    // Vicinity is the mean distance of the present points from the averaged
                    // position, even when a chosen database's position is written. For (0,0) and
                    // (2,0) it is (1 + 1) / 2 = 1.
                    for (int j = 0; j < noOfSelectedDBs; j++)
                    {
                        if (xVV[j].rGetReal(i) != Defines.rDUMMY)
                            vic += CMATH.rHypot(xVV[j].rGetReal(i) - x, yVV[j].rGetReal(i) - y);
                    }
                    vic = vic / validNo;
                    mVicinityVV.SetReal(i,vic);
                }

                outputDB = fedOutputDatabase.strFilePath();
                // A new output database is created with fixed sizes only when the file is missing.
                // PopulateClusterGroup grows it later if its channel limit is too small.
                if(!File.Exists(outputDB))
                    CDB.Create(outputDB, 200, 50, 270, 10, 10, "SUPER", "");
                edb = CEDB.Load(outputDB);
                pdb = edb.Lock();

                outputGroup = cmbOutputGroup.strGetName();
                // delete if the line exists
                int symb = pdb.FindSymb(outputGroup, lineSymbol);
                // An existing group of the same name is deleted and recreated; this is the
                // overwrite that bValidateDialog asks about in interactive mode.
                if (symb != noSymbol)
                {
                    pdb.LockSymb(symb, readWriteLock, waitForever);
                    pdb.DeleteSymb(symb);
                }

                symb = pdb.CreateSymb(outputGroup, lineSymbol, 0, 200);
                pdb.LockSymb(symb, readWriteLock, waitForever);
                pdb.SetGroupClass(symb, mergedGroupClass);

                // When the output database has current X and Y channels their names are used,
                // otherwise the X and Y defaults stay. The cluster group uses the same names.
                if (pdb.GetXYZChanSymb(0) != noSymbol
                    && pdb.GetXYZChanSymb(1) != noSymbol)
                {
                    pdb.IGetXYZChan(0, ref xChannel);
                    pdb.IGetXYZChan(1, ref yChannel);
                }

                // create new symb and populate
                uceutils.DbCreateAndPopulateChan(pdb, symb, xChannel, chanDouble, string.Empty, string.Empty, mXVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, yChannel, chanDouble, string.Empty, string.Empty, mYVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, mergedTargetIDChannel, chanString, string.Empty, mergedGroupClass, mIDVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, mergedTargetMaskChannel, chanShort, string.Empty, mergedGroupClass, mMaskVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, mergedNoOfInstancesChannel, chanLong, string.Empty, mergedGroupClass, mNoOfInstancesVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, mergedVicinityChannel, chanDouble, string.Empty, mergedGroupClass, mVicinityVV);

                // Per input database, channels are named name_(slot+1), so slot 2's X becomes X_3,
                // matching the list box numbering whichever slots are empty.
                for (int i = 0; i < noOfSelectedDBs; i++)
                {
                    int dbLoc = selectedDBs.Keys[i];
                    string dbName = lstTargetDBs[dbLoc].Name;
                    string x_name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].XChannel, dbLoc + 1);
                    uceutils.DbCreateAndPopulateChan(pdb, symb, x_name, chanDouble, dbName, mergedGroupClass, xVV[i]);
                    string y_name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].YChannel, dbLoc + 1);
                    uceutils.DbCreateAndPopulateChan(pdb, symb, y_name, chanDouble, dbName, mergedGroupClass, yVV[i]);
                    string id_name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].IDChannel, dbLoc + 1);
                    uceutils.DbCreateAndPopulateChan(pdb, symb, id_name, typeList[i][0], dbName, mergedGroupClass, idVV[i]);

                    string[] data_other = lstTargetDBs[dbLoc].DataChannels.Split(new char[] { ';' });
                    int index = 0;
                    // Same running-total arithmetic as ReadDB: this database's data channels begin
                    // at the previous total, and their count is the difference.
                    int number = selectedDBs.Values[i];
                    if (i > 0)
                    {
                        index = selectedDBs.Values[i - 1];
                        number -= selectedDBs.Values[i - 1];
                    }
                    for (int j = 0; j < number; j++)
                    {
                        string chanName = String.Format("{0}_{1}", data_other[j], dbLoc + 1);
                        uceutils.DbCreateAndPopulateChan(pdb, symb, chanName, typeList[i][j + 1], dbName, mergedGroupClass, dataVV[index + j]);
                    }
                }

                pdb.UnLockAllSymb();
                // remove the assumption
                pdb.DelLine0();
                edb.UnLock();                
                // Cleared after a successful unlock so the finally block does not unlock again.
                pdb = null;
            }
            finally
            {
                if(pdb != null)
                    edb.UnLock();
            }
        }
        #endregion Merging

        #region Re-order Variables

        /// <summary>
        /// Move channels based on the current order of targetList
        /// </summary>
        private void ReOrderVVs()
        {
            // Builds a map per database from record index to original row, dummy where the
            // database has no point in that record. X, Y, ID and data vectors are then rewritten
            // through it. For example, entry 0 "4_0" with value "1_1" sets map0[0]=4 and
            // map1[0]=1.
            CVV[] indexVV = new CVV[noOfSelectedDBs];
            
            try
            {
                for (int i = 0; i < noOfSelectedDBs; i++)
                {
                    indexVV[i] = CVV.Create(vvInt, targetList.Count);
                    indexVV[i].FillInt(Defines.iDUMMY);
                }
                for (int i = 0; i < targetList.Count; i++)
                {
                    int index1;
                    int db1;
                    GetIndices(targetList.Keys[i], out index1, out db1);  // index1 - current index, db1 - database index
                    indexVV[db1].SetInt(i, index1);  // original index -> new index

                    // found the match
                    if (!String.IsNullOrEmpty(targetList.Values[i]))
                    {
                        string[] targets = targetList.Values[i].Split(new char[] {';'});
                        for (int j = 0; j < targets.Length; j++)
                        {
                            int index2;
                            int db2;
                            GetIndices(targets[j], out index2, out db2);
                            indexVV[db2].SetInt(i, index2);
                        }
                    }
                }

                for (int i = 0; i < noOfSelectedDBs; i++)
                {
                    ReOrderVV(indexVV[i], xVV[i], chanDouble);
                    ReOrderVV(indexVV[i], yVV[i], chanDouble);
                    ReOrderVV(indexVV[i], idVV[i], typeList[i][0]);

                    int index = 0;
                    int number = selectedDBs.Values[i];
                    if (i > 0)
                    {
                        index = selectedDBs.Values[i - 1];
                        number -= selectedDBs.Values[i - 1];
                    }
                    for (int j = 0; j < number; j++)
                    {
                        ReOrderVV(indexVV[i], dataVV[index + j], typeList[i][j + 1]);
                    }
                }
            }
            finally
            {
                for (int i = 0; i < noOfSelectedDBs; i++)
                {
                    if (indexVV[i] != null)
                        indexVV[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds one vector: element i takes dataVV's element at indexVV[i], or stays empty text
        /// or the real dummy when indexVV[i] is dummy. The result is then copied back into dataVV.
        /// </summary>
        private void ReOrderVV(CVV indexVV, CVV dataVV, int channelType)
        {
            CVV temp = null;
            try
            {
                int indexLenght = indexVV.iLength();
                temp = CVV.CreateExt(channelType, indexLenght);
                // Negative types are string channels and are filled with empty strings. All others
                // get the real dummy, which the X-based checks in PopulateMergeGroup treat as
                // missing.
                if (channelType < 0)
                    temp.FillString(string.Empty);
                else
                    temp.FillReal(Defines.rDUMMY);

                for (int i = 0; i < indexLenght; i++)
                {
                    int dataIndex = indexVV.iGetInt(i);
                    if (dataIndex != Defines.iDUMMY)
                    {
                        CopyVVElement(temp, i, dataVV, dataIndex, channelType);
                    }
                }
                dataVV.Copy(temp);
            }
            finally
            {
                if (temp != null)
                    temp.Dispose();
            }
        }
        #endregion Re-order Variables
        #endregion Sorting/Merging Databases
        #endregion Read/Write Databases

        #region Clustering Analysis

        #region Clustering

        /// <summary>
        /// Groups merged points by chaining. Every unvisited point starts a cluster, and
        /// FindClusterPoint adds each unvisited point within clusterRadius of any member, so if A-B
        /// and B-C are both closer than the radius, A, B and C join even when A-C is not. A point
        /// with no neighbour forms a cluster of one.
        /// </summary>
        private void FindAllClusters()
        {
            clusterRadius = txtClusteringRadius.dGetValue();
            clusterList = new List<string>();

            for (int i = 0; i < noOfRecords; i++)
            {
                // locate the point that is unmasked
                if (mMaskVV.iGetInt(i) != Defines.iDUMMY)
                {
                    mMaskVV.SetInt(i, Defines.iDUMMY);
                    clusterTargets = string.Empty;
                    clusterTargets += String.Format("{0}", i);
                    FindClusterPoint(i);
                    clusterList.Add(clusterTargets);
                }
            }
        }

        /// <summary>
        /// Depth-first search from targetIndex. Each hit is marked before recursing, so no point is
        /// added twice, and the recursion depth can reach the length of the longest chain.
        /// </summary>
        private void FindClusterPoint(int targetIndex)
        {
            for (int i = 0; i < noOfRecords; i++)
            {
                if (i != targetIndex && mMaskVV.iGetInt(i) != Defines.iDUMMY && CMATH.rHypot(mXVV.rGetReal(i) - mXVV.rGetReal(targetIndex), mYVV.rGetReal(i) - mYVV.rGetReal(targetIndex)) < clusterRadius)
                {
                    mMaskVV.SetInt(i, Defines.iDUMMY);
                    clusterTargets += String.Format(";{0}", i);
                    FindClusterPoint(i);
                }
            }
        }

        /// <summary>
        /// The largest cluster size sets the column count of the array channels in the cluster
        /// group.
        /// </summary>
        private int GetMaxPointsInCluster()
        {
            int max = Defines.iDUMMY + 1;

            for (int i = 0; i < clusterList.Count; i++)
            {
                int noOfPoints = clusterList[i].Split(new char[] { ';' }).Length;
                if (noOfPoints > max)
                    max = noOfPoints;
            }

            return max;
        }

        /// <summary>
        /// Builds one row per cluster with centroid, member IDs, member count, mean distance from
        /// the centroid and a flag, plus array channels whose columns hold each member's merged
        /// values. The output database is then grown if needed, and the "_cluster" group is
        /// replaced and written.
        /// </summary>
        private void PopulateClusterGroup()
        {
            CEDB edb = null;
            CDB pdb = null;
            CLST lst = null;
            // These local xVV and yVV hold the cluster centroids and hide the per-database fields,
            // which is why those fields are reached as this.xVV and this.yVV below.
            CVV xVV = null;
            CVV yVV = null;
            CVV multiMatchedVV = null;
            CVV noOfMatchedVV = null;
            CVV dispersionVV = null;
            CVV flagVV = null;
            CVA[] otherVA = null;

            try
            {
                int noOfClusters = clusterList.Count;
                int maxPointsPerCluster = GetMaxPointsInCluster();
                xVV = CVV.Create(vvReal, noOfClusters);
                yVV = CVV.Create(vvReal, noOfClusters);

                multiMatchedVV = CVV.Create(chanString, noOfClusters);
                noOfMatchedVV = CVV.Create(vvInt, noOfClusters);
                dispersionVV = CVV.Create(vvReal, noOfClusters);
                flagVV = CVV.Create(vvInt, noOfClusters);

                // fill up VVs
                GetMergedChannelsList();
                int chanNum = mergedChannelslist.iSize();
                // One array per merged channel, with rows for clusters and columns up to the
                // largest cluster size. Columns beyond a smaller cluster's size are left as
                // created.
                otherVA = new CVA[chanNum];
                for (int i = 0; i < chanNum; i++)
                {
                    // get the channel type
                    string type = string.Empty;
                    mergedChannelslist.GtItem(1, i, ref type);
                    
                    // create corresponding VAs
                    otherVA[i] = CVA.CreateExt(Int32.Parse(type), noOfClusters, maxPointsPerCluster);
                }

                for (int i = 0; i < noOfClusters; i++)
                {
                    // populate X/Y
                    string[] cluster = clusterList[i].Split(new char[] {';'});
                    // Centroid of the members' merged positions. For example, members at (0,0) and
                    // (4,0) give (2,0).
                    double x = 0;
                    double y = 0;
                    for (int j = 0; j < cluster.Length; j++)
                    {
                        int index = Int32.Parse(cluster[j]);
                        x += mXVV.rGetReal(index);
                        y += mYVV.rGetReal(index);
                    }

                    x = x / cluster.Length;
                    y = y / cluster.Length;
                    xVV.SetReal(i, x);
                    yVV.SetReal(i, y);

                    // populate multiple matched channel
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < cluster.Length; j++)
                    {
                        int index = Int32.Parse(cluster[j]);
                        string id = string.Empty;
                        // The IDs are the merged Target_ID values 1..N, so a cluster of records 0
                        // and 3 gets "1;4".
                        mIDVV.IGetString(index, ref id);
                        sb.AppendFormat("{0};", id);
                    }
                    sb.Length -= 1;
                    multiMatchedVV.SetString(i, sb.ToString());

                    // populate number of matched channel
                    noOfMatchedVV.SetInt(i, cluster.Length);

                    // populate dispersion
                    double disp = 0;
                    // Dispersion for (0,0) and (4,0) around (2,0) is (2 + 2) / 2 = 2.
                    for (int j = 0; j < cluster.Length; j++)
                    {
                        int index = Int32.Parse(cluster[j]);
                        disp += CMATH.rHypot(mXVV.rGetReal(index) - x, mYVV.rGetReal(index) - y);
                    }
                    disp = disp / cluster.Length;
                    dispersionVV.SetReal(i, disp);

                    // populate flag
                    if (cluster.Length > 1)
                        flagVV.SetInt(i, Defines.iYES);
                    else
                        flagVV.SetInt(i, Defines.iDUMMY);

                    // populate other merged values
                    for (int j = 0; j < cluster.Length; j++)
                    {
                        // index2 walks otherVA in the order GetMergedChannelsList added channels:
                        // for each database X, Y, ID and its data channels, then
                        // Number_of_Instances and Vicinity as the last two.
                        int index = Int32.Parse(cluster[j]);
                        int index2 = 0;
                        for (int k = 0; k < noOfSelectedDBs; k++)
                        {
                            int tempStart = 0;
                            // end is this database's data channel count and tempStart its first
                            // dataVV index, computed as in ReadDB.
                            int end = selectedDBs.Values[k];
                            if (k > 0)
                            {
                                tempStart = selectedDBs.Values[k - 1];
                                end -= selectedDBs.Values[k - 1];
                            }

                            CopyVAElement(otherVA[index2], i, j, this.xVV[k], index, chanDouble);
                            CopyVAElement(otherVA[index2 + 1], i, j, this.yVV[k], index, chanDouble);
                            CopyVAElement(otherVA[index2 + 2], i, j, idVV[k], index, typeList[k][0]);
                            for (int l = 0; l < end; l++)
                            {
                                CopyVAElement(otherVA[index2 + 3 + l], i, j, dataVV[tempStart + l], index, typeList[k][l + 1]);
                            }
                            index2 = index2 + 3 + end;
                        }
                        CopyVAElement(otherVA[chanNum - 2], i, j, mNoOfInstancesVV, index, chanLong);
                        CopyVAElement(otherVA[chanNum - 1], i, j, mVicinityVV, index, chanDouble);
                    }        
                }

                edb = CEDB.Load(outputDB);
                pdb = edb.Lock();

                // grow the object if need be - perform here because of the introduce of new channel
                int noOfLines = pdb.iLinesMax();
                pdb.iChansMax();
                int noOfBlobs = pdb.iBlobsMax();
                int noOfUsers = pdb.iUsersMax();
                int dataGrow = 100;

                lst = CLST.Create(4096);
                pdb.ChanLST(lst);
                // For example, 20 existing channels and 12 merged channels need 38. Growing
                // happens only when this is above the current maximum.
                int neededChanNumber = lst.iSize() + chanNum + 6; // +6 to consider the extra channels that we add
                if (neededChanNumber > pdb.iChansMax())
                {
                    // Grow is called with the database unlocked and unloaded, and the database is
                    // then loaded and locked again.
                    edb.UnLock();
                    CEDB.UnLoadVerify(outputDB, Defines.iNO);
                    CDB.Grow(outputDB, noOfLines, neededChanNumber, noOfBlobs, noOfUsers, dataGrow);
                    edb = CEDB.Load(outputDB);
                    pdb = edb.Lock();
                }

                // The cluster group name is the merged group name plus "_cluster", the same form
                // LoadChannels uses.
                string group = String.Format("{0}_cluster", outputGroup);
                int symb = pdb.FindSymb(group, lineSymbol);
                if (symb != noSymbol)
                {
                    pdb.LockSymb(symb, readWriteLock, waitForever);
                    pdb.DeleteSymb(symb);
                }

                symb = pdb.CreateSymb(group, lineSymbol, 0, 200);
                pdb.LockSymb(symb, readWriteLock, waitForever);
                pdb.SetGroupClass(symb, clusterGroupClass);

                uceutils.DbCreateAndPopulateChan(pdb, symb, xChannel, chanDouble, string.Empty, string.Empty, xVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, yChannel, chanDouble, string.Empty, string.Empty, yVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, clusterMultiMatchedChannel, chanString, string.Empty, clusterGroupClass, multiMatchedVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, clusterNoOfMatchedChannel, chanLong, string.Empty, clusterGroupClass, noOfMatchedVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, clusterDispersionChannel, chanDouble, string.Empty, clusterGroupClass, dispersionVV);
                uceutils.DbCreateAndPopulateChan(pdb, symb, clusterFlagChannel, chanLong, string.Empty, clusterGroupClass, flagVV);

                // Array channels take an "_a" suffix after the merged channel name, such as X_1_a,
                // and their type comes from column 1 of the list.
                for (int i = 0; i < chanNum; i++)
                {
                    string name = string.Empty;
                    mergedChannelslist.GtItem(0, i, ref name);
                    string chan = String.Format("{0}_a", name);
                    mergedChannelslist.GtItem(1, i, ref name);
                    uceutils.DbCreateAndPopulateChan(pdb, symb, chan, Int32.Parse(name), string.Empty, clusterGroupClass, otherVA[i]);
                }

                pdb.UnLockAllSymb();
                edb.UnLock();
                pdb = null;
            }
            finally
            {
                if (xVV != null)
                    xVV.Dispose();
                if (yVV != null)
                    yVV.Dispose();
                if (multiMatchedVV != null)
                    multiMatchedVV.Dispose();
                if (noOfMatchedVV != null)
                    noOfMatchedVV.Dispose();
                if (dispersionVV != null)
                    dispersionVV.Dispose();
                if (flagVV != null)
                    flagVV.Dispose();
                for (int i = 0; i < otherVA.Length; i++)
                {
                    if(otherVA[i] != null)
                        otherVA[i].Dispose();
                }
                if (lst != null)
                    lst.Dispose();
                if (pdb != null)
                    edb.UnLock();
            }

        }

        /// <summary>
        /// Lists the channels copied into the cluster group, with their types as text, in the order
        /// index2 walks in PopulateClusterGroup. The names use the same slot+1 suffix as the merged
        /// group.
        /// </summary>
        private void GetMergedChannelsList()
        {
            mergedChannelslist = CLST.Create(4096);
            for (int i = 0; i < noOfSelectedDBs; i++)
            {
                int dbLoc = selectedDBs.Keys[i];
                string name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].XChannel, dbLoc + 1);
                mergedChannelslist.AddItem(name, chanDouble.ToString());
                name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].YChannel, dbLoc + 1);
                mergedChannelslist.AddItem(name, chanDouble.ToString());
                name = String.Format("{0}_{1}", lstTargetDBs[dbLoc].IDChannel, dbLoc + 1);
                mergedChannelslist.AddItem(name, typeList[i][0].ToString());
                string[] other = lstTargetDBs[dbLoc].DataChannels.Split(new char[] { ';' });
                int noOfItems = selectedDBs.Values[i];
                if (i > 0)
                {
                    noOfItems -= selectedDBs.Values[i - 1];
                }
                for (int j = 0; j < noOfItems; j++)
                {
                    name = String.Format("{0}_{1}", other[j], dbLoc + 1);
                    mergedChannelslist.AddItem(name, typeList[i][j + 1].ToString());
                }                
            }
            mergedChannelslist.AddItem(mergedNoOfInstancesChannel, chanLong.ToString());
            mergedChannelslist.AddItem(mergedVicinityChannel, chanDouble.ToString());
        }

        #endregion Clustering

        #region Copy VV/VA Element

        /// <summary>
        /// Copies one element by type: as text for negative (string) types, otherwise through a
        /// real value, so integer values pass as reals.
        /// </summary>
        private void CopyVVElement(CVV desVV, int desIndex, CVV orgVV, int orgIndex, int type)
        {
            if (type < 0)
            {
                string value = string.Empty;
                orgVV.IGetString(orgIndex, ref value);
                desVV.SetString(desIndex, value);
            }
            else
            {
                desVV.SetReal(desIndex, orgVV.rGetReal(orgIndex));
            }
        }

        /// <summary>
        /// Same as CopyVVElement, but writes into row desRow, column desCol of an array.
        /// </summary>
        private void CopyVAElement(CVA desVA, int desRow, int desCol, CVV orgVV, int orgIndex, int type)
        {
            if (type < 0)
            {
                string value = string.Empty;
                orgVV.IGetString(orgIndex, ref value);
                desVA.SetString(desRow, desCol, value);
            }
            else
            {
                desVA.SetReal(desRow, desCol, orgVV.rGetReal(orgIndex));
            }
        }
        #endregion Copy VV/VA Element
        #endregion Clustering Analysis

        #region Utilities
        
        /// <summary>
        /// Splits a "row_db" key; for example, "12_2" gives row 12 and position 2. Only the first
        /// two parts are read.
        /// </summary>
        private void GetIndices(string name, out int targetIndex, out int dbIndex)
        {
            string[] str = name.Split(new char[] { '_' });
            targetIndex = Int32.Parse(str[0]);
            dbIndex = Int32.Parse(str[1]);
        }

        /// <summary>
        /// Finds the slot whose file name without extension and group both match, ignoring case. It
        /// returns -1 when none match and the first match when several do.
        /// </summary>
        private int GetDbIndex(string dbName, string group)
        {
            int index = -1;

            for (int i = 0; i < maxTargetDBs; i++)
            {
                if (!String.IsNullOrEmpty(lstTargetDBs[i].Name))
                {
                    if (String.Compare(Path.GetFileNameWithoutExtension(lstTargetDBs[i].Name), dbName, true) == 0
                        && String.Compare(lstTargetDBs[i].Group, group, true) == 0)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return (index);
        }
        #endregion Utilities

        #region QCReport

        /// <summary>
        /// Writes a report only when the UCESETUP QCREPORT setting is non-zero. It has one section
        /// per used slot, headed with its slot number, then the merge, clustering and output
        /// settings, and the report is closed even when writing fails.
        /// </summary>
        private void AddToReport()
        {
            int report = CSYS.iGetInt("UCESETUP", "QCREPORT");
            if (report != 0)
            {
                CWA pWA = null;
                try
                {
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref pWA);
                    uceutils.QCReportHeader(pWA, startTime, elapsedTime, "Target Management");
                    uceutils.QCReportGXInfo(pWA, "Target List Management/Merge Target Databases", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceMergeTargetDatabases;Run)", Defines.iYES);

                    for (int i = 0; i < noOfSelectedDBs; i++)
                    {
                        uceutils.QCReportContent(pWA, String.Format("Database {0}", (selectedDBs.Keys[i] + 1)), (int)ReportFontEnum.Heading1);
                        uceutils.QCReportContent(pWA, lblTargetDB.Text, lstTargetDBs[selectedDBs.Keys[i]].Name, (int)ReportFontEnum.Heading2);
                        uceutils.QCReportContent(pWA, lblTargetGroup.Text, lstTargetDBs[selectedDBs.Keys[i]].Group, (int)ReportFontEnum.Heading2); 
                        uceutils.QCReportContent(pWA, lblIDChannel.Text, lstTargetDBs[selectedDBs.Keys[i]].IDChannel, (int)ReportFontEnum.Heading2);
                        uceutils.QCReportContent(pWA, lblMaskChannel.Text, lstTargetDBs[selectedDBs.Keys[i]].MaskChannel, (int)ReportFontEnum.Heading2);
                        uceutils.QCReportContent(pWA, lblOtherChannels.Text, lstTargetDBs[selectedDBs.Keys[i]].DataChannels, (int)ReportFontEnum.Heading2);
                        pWA.NewLine();
                    }

                    uceutils.QCReportContent(pWA, "Merge Step", (int)ReportFontEnum.Heading1);
                    uceutils.QCReportContent(pWA, lblSearchRadius.Text, txtSearchRadius.dGetValue().ToString(), (int)ReportFontEnum.Heading2);
                    uceutils.QCReportContent(pWA, lblMergeTargetPosition.Text, btnAverage.Checked ? string.Format("\"{0}\"", btnAverage.Text) : string.Format("\"{0}\" ({1})", btnFromChannel.Text, cmbMergeTargetPosition.strGetName()), (int)ReportFontEnum.Heading2);
                    pWA.NewLine();

                    uceutils.QCReportContent(pWA, "Clustering Step", (int)ReportFontEnum.Heading1);
                    uceutils.QCReportContent(pWA, lblClusteringRadius.Text, txtClusteringRadius.dGetValue().ToString(), (int)ReportFontEnum.Heading2);

                    pWA.NewLine();

                    uceutils.QCReportContent(pWA, "Output Database", (int)ReportFontEnum.Heading1);
                    uceutils.QCReportContent(pWA, lblOutputDatabase.Text, outputDB, (int)ReportFontEnum.Heading2);
                    uceutils.QCReportContent(pWA, lblOutputGroup.Text, outputGroup, (int)ReportFontEnum.Heading2);
                    pWA.NewLine();

                    pWA.NewLine();
                }
                catch (Exception pE)
                {
                    CSYS.Abort(pE.Message);
                }
                finally
                {
                    uceutils.QCReportClose(pWA);
                }
             }
        }
        #endregion QCReport

        #region LoadChannel

        private void LoadChannels()
        {
            CEDB iEDB = CEDB.Load(outputDB);
            // The merged group is made current again at the end. The cluster group is loaded too
            // when clustering ran.
            iEDB.SetCurLine(outputGroup);
            iEDB.LoadAllChans();
            // Same clustering test as Execute, so the cluster group is loaded only when it was
            // written.
            if (txtClusteringRadius.dGetValue() != Defines.rDUMMY)
            {
                iEDB.SetCurLine(String.Format("{0}_cluster", outputGroup));
                iEDB.LoadAllChans();
            }
            iEDB.SetCurLine(outputGroup);
        }

        #endregion LoadChannels

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. The clustering radius is explicitly not required, so leaving it at its
        /// dummy default skips clustering, and both the ID and mask combos share
        /// cmbTargetChannel_SelectedValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
            this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
            this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
            this.groupBoxControl1 = new Ixritra.GX.Controls.GroupBoxControl();
            this.grpDatabase = new Ixritra.GX.Controls.GroupBoxControl();
            this.lsbDatabases = new System.Windows.Forms.ListBox();
            this.fedTargetDB = new Ixritra.GX.Controls.FileEditControl();
            this.labelControl1 = new Ixritra.GX.Controls.LabelControl();
            this.btnSelectAll = new Ixritra.GX.Controls.ButtonControl();
            this.btnSelectNone = new Ixritra.GX.Controls.ButtonControl();
            this.lblOtherChannels = new Ixritra.GX.Controls.LabelControl();
            this.cmbIDChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.clbOtherChannels = new System.Windows.Forms.CheckedListBox();
            this.lblMaskChannel = new Ixritra.GX.Controls.LabelControl();
            this.cmbMaskChannel = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblIDChannel = new Ixritra.GX.Controls.LabelControl();
            this.lblTargetGroup = new Ixritra.GX.Controls.LabelControl();
            this.cmbTargetGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblTargetDB = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl2 = new Ixritra.GX.Controls.GroupBoxControl();
            this.cmbMergeTargetPosition = new Ixritra.GX.Controls.ComboBoxControl();
            this.btnFromChannel = new System.Windows.Forms.RadioButton();
            this.btnAverage = new System.Windows.Forms.RadioButton();
            this.lblMergeTargetPosition = new Ixritra.GX.Controls.LabelControl();
            this.groupBoxControl6 = new Ixritra.GX.Controls.GroupBoxControl();
            this.groupBoxControl5 = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblClusteringRadius = new Ixritra.GX.Controls.LabelControl();
            this.txtClusteringRadius = new Ixritra.GX.Controls.EditRealControl();
            this.lblSearchRadius = new Ixritra.GX.Controls.LabelControl();
            this.txtSearchRadius = new Ixritra.GX.Controls.EditRealControl();
            this.groupBoxControl3 = new Ixritra.GX.Controls.GroupBoxControl();
            this.lblOutputGroup = new Ixritra.GX.Controls.LabelControl();
            this.cmbOutputGroup = new Ixritra.GX.Controls.ComboBoxControl();
            this.lblOutputDatabase = new Ixritra.GX.Controls.LabelControl();
            this.fedOutputDatabase = new Ixritra.GX.Controls.FileEditControl();
            this.ini = new Ixritra.GX.Controls.INI(this.components);
            this.m_panelButtons.SuspendLayout();
            this.groupBoxControl1.SuspendLayout();
            this.groupBoxControl2.SuspendLayout();
            this.groupBoxControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panelButtons.Controls.Add(this.m_btnOK);
            this.m_panelButtons.Controls.Add(this.m_btnCancel);
            this.m_panelButtons.Location = new System.Drawing.Point(0, 348);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(672, 47);
            this.m_panelButtons.TabIndex = 12;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_btnOK.Location = new System.Drawing.Point(498, 12);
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
            this.m_btnCancel.Location = new System.Drawing.Point(577, 12);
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
            // groupBoxControl1
            // 
            this.groupBoxControl1.Controls.Add(this.grpDatabase);
            this.groupBoxControl1.Controls.Add(this.lsbDatabases);
            this.groupBoxControl1.Controls.Add(this.fedTargetDB);
            this.groupBoxControl1.Controls.Add(this.labelControl1);
            this.groupBoxControl1.Controls.Add(this.btnSelectAll);
            this.groupBoxControl1.Controls.Add(this.btnSelectNone);
            this.groupBoxControl1.Controls.Add(this.lblOtherChannels);
            this.groupBoxControl1.Controls.Add(this.clbOtherChannels);
            this.groupBoxControl1.Controls.Add(this.lblMaskChannel);
            this.groupBoxControl1.Controls.Add(this.lblIDChannel);
            this.groupBoxControl1.Controls.Add(this.lblTargetGroup);
            this.groupBoxControl1.Controls.Add(this.cmbMaskChannel);
            this.groupBoxControl1.Controls.Add(this.lblTargetDB);
            this.groupBoxControl1.Controls.Add(this.cmbIDChannel);
            this.groupBoxControl1.Controls.Add(this.cmbTargetGroup);
            this.groupBoxControl1.Location = new System.Drawing.Point(17, 15);
            this.groupBoxControl1.Name = "groupBoxControl1";
            this.groupBoxControl1.Size = new System.Drawing.Size(323, 319);
            this.groupBoxControl1.TabIndex = 0;
            this.groupBoxControl1.TabStop = false;
            this.groupBoxControl1.Text = "Input Databases";
            // 
            // grpDatabase
            // 
            this.grpDatabase.Location = new System.Drawing.Point(19, 82);
            this.grpDatabase.Name = "grpDatabase";
            this.grpDatabase.SeparatorLook = true;
            this.grpDatabase.Size = new System.Drawing.Size(281, 23);
            this.grpDatabase.TabIndex = 47;
            this.grpDatabase.TabStop = false;
            this.grpDatabase.Text = "Database 1";
            // 
            // lsbDatabases
            // 
            this.lsbDatabases.FormattingEnabled = true;
            this.lsbDatabases.Items.AddRange(new object[] {
            "Database 1",
            "Database 2",
            "Database 3",
            "Database 4"});
            this.lsbDatabases.Location = new System.Drawing.Point(120, 20);
            this.lsbDatabases.Name = "lsbDatabases";
            this.lsbDatabases.Size = new System.Drawing.Size(180, 56);
            this.lsbDatabases.TabIndex = 0;
            this.lsbDatabases.SelectedIndexChanged += new System.EventHandler(this.lsbDatabases_SelectedIndexChanged);
            // 
            // fedTargetDB
            // 
            this.fedTargetDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedTargetDB.ErrorProviderBuddy = null;
            this.fedTargetDB.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.MapInfo_Files_TAB};
            this.fedTargetDB.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedTargetDB.Location = new System.Drawing.Point(120, 110);
            this.fedTargetDB.Name = "fedTargetDB";
            this.fedTargetDB.Required = false;
            this.fedTargetDB.Size = new System.Drawing.Size(180, 21);
            this.fedTargetDB.TabIndex = 1;
            this.fedTargetDB.TextChanged += new System.EventHandler(this.fedTargetDB_TextChanged);
            this.fedTargetDB.Leave += new System.EventHandler(this.fedTargetDB_Leave);
            // 
            // labelControl1
            // 
            this.labelControl1.BuddyControl = null;
            this.labelControl1.Location = new System.Drawing.Point(16, 22);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(98, 13);
            this.labelControl1.TabIndex = 43;
            this.labelControl1.Text = "Database selector:";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectAll.Location = new System.Drawing.Point(146, 283);
            this.btnSelectAll.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.btnSelectAll.MaximumSize = new System.Drawing.Size(10000, 23);
            this.btnSelectAll.MinimumSize = new System.Drawing.Size(20, 23);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.btnSelectAll.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelectAll.TabIndex = 28;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectNone.Location = new System.Drawing.Point(225, 283);
            this.btnSelectNone.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.btnSelectNone.MaximumSize = new System.Drawing.Size(10000, 23);
            this.btnSelectNone.MinimumSize = new System.Drawing.Size(20, 23);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.RealMaximumSize = new System.Drawing.Size(10000, 23);
            this.btnSelectNone.RealMinimumSize = new System.Drawing.Size(20, 23);
            this.btnSelectNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelectNone.TabIndex = 27;
            this.btnSelectNone.Text = "Select None";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // lblOtherChannels
            // 
            this.lblOtherChannels.BuddyControl = this.cmbIDChannel;
            this.lblOtherChannels.Location = new System.Drawing.Point(16, 211);
            this.lblOtherChannels.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOtherChannels.Name = "lblOtherChannels";
            this.lblOtherChannels.Size = new System.Drawing.Size(84, 13);
            this.lblOtherChannels.TabIndex = 20;
            this.lblOtherChannels.Text = "Other channels:";
            // 
            // cmbIDChannel
            // 
            this.cmbIDChannel.DataSource = null;
            this.cmbIDChannel.DefaultValue = "";
            this.cmbIDChannel.ErrorProviderBuddy = null;
            this.cmbIDChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbIDChannel.Force = true;
            this.cmbIDChannel.Location = new System.Drawing.Point(120, 160);
            this.cmbIDChannel.Name = "cmbIDChannel";
            this.cmbIDChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbIDChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbIDChannel.TabIndex = 3;
            this.cmbIDChannel.SelectedValueChanged += new System.EventHandler(this.cmbTargetChannel_SelectedValueChanged);
            // 
            // clbOtherChannels
            // 
            this.clbOtherChannels.CheckOnClick = true;
            this.clbOtherChannels.FormattingEnabled = true;
            this.clbOtherChannels.Location = new System.Drawing.Point(120, 211);
            this.clbOtherChannels.Name = "clbOtherChannels";
            this.clbOtherChannels.Size = new System.Drawing.Size(180, 68);
            this.clbOtherChannels.TabIndex = 5;
            // 
            // lblMaskChannel
            // 
            this.lblMaskChannel.BuddyControl = this.cmbMaskChannel;
            this.lblMaskChannel.Location = new System.Drawing.Point(16, 188);
            this.lblMaskChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaskChannel.Name = "lblMaskChannel";
            this.lblMaskChannel.Size = new System.Drawing.Size(75, 13);
            this.lblMaskChannel.TabIndex = 13;
            this.lblMaskChannel.Text = "Mask channel:";
            // 
            // cmbMaskChannel
            // 
            this.cmbMaskChannel.DataSource = null;
            this.cmbMaskChannel.DefaultValue = "";
            this.cmbMaskChannel.ErrorProviderBuddy = null;
            this.cmbMaskChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbMaskChannel.Force = true;
            this.cmbMaskChannel.Location = new System.Drawing.Point(120, 185);
            this.cmbMaskChannel.Name = "cmbMaskChannel";
            this.cmbMaskChannel.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbMaskChannel.Size = new System.Drawing.Size(180, 21);
            this.cmbMaskChannel.TabIndex = 4;
            this.cmbMaskChannel.SelectedValueChanged += new System.EventHandler(this.cmbTargetChannel_SelectedValueChanged);
            // 
            // lblIDChannel
            // 
            this.lblIDChannel.BuddyControl = this.cmbIDChannel;
            this.lblIDChannel.Location = new System.Drawing.Point(16, 163);
            this.lblIDChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIDChannel.Name = "lblIDChannel";
            this.lblIDChannel.Size = new System.Drawing.Size(62, 13);
            this.lblIDChannel.TabIndex = 11;
            this.lblIDChannel.Text = "ID channel:";
            // 
            // lblTargetGroup
            // 
            this.lblTargetGroup.BuddyControl = this.cmbTargetGroup;
            this.lblTargetGroup.Location = new System.Drawing.Point(16, 138);
            this.lblTargetGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetGroup.Name = "lblTargetGroup";
            this.lblTargetGroup.Size = new System.Drawing.Size(40, 13);
            this.lblTargetGroup.TabIndex = 9;
            this.lblTargetGroup.Text = "Group:";
            // 
            // cmbTargetGroup
            // 
            this.cmbTargetGroup.DataSource = null;
            this.cmbTargetGroup.DefaultValue = "";
            this.cmbTargetGroup.ErrorProviderBuddy = null;
            this.cmbTargetGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbTargetGroup.Force = true;
            this.cmbTargetGroup.Location = new System.Drawing.Point(120, 135);
            this.cmbTargetGroup.Name = "cmbTargetGroup";
            this.cmbTargetGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbTargetGroup.Size = new System.Drawing.Size(180, 21);
            this.cmbTargetGroup.TabIndex = 2;
            // 
            // lblTargetDB
            // 
            this.lblTargetDB.BuddyControl = this.fedTargetDB;
            this.lblTargetDB.Location = new System.Drawing.Point(16, 113);
            this.lblTargetDB.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTargetDB.Name = "lblTargetDB";
            this.lblTargetDB.Size = new System.Drawing.Size(38, 13);
            this.lblTargetDB.TabIndex = 7;
            this.lblTargetDB.Text = "Name:";
            // 
            // groupBoxControl2
            // 
            this.groupBoxControl2.Controls.Add(this.cmbMergeTargetPosition);
            this.groupBoxControl2.Controls.Add(this.btnFromChannel);
            this.groupBoxControl2.Controls.Add(this.btnAverage);
            this.groupBoxControl2.Controls.Add(this.lblMergeTargetPosition);
            this.groupBoxControl2.Controls.Add(this.groupBoxControl6);
            this.groupBoxControl2.Controls.Add(this.groupBoxControl5);
            this.groupBoxControl2.Controls.Add(this.lblClusteringRadius);
            this.groupBoxControl2.Controls.Add(this.txtClusteringRadius);
            this.groupBoxControl2.Controls.Add(this.lblSearchRadius);
            this.groupBoxControl2.Controls.Add(this.txtSearchRadius);
            this.groupBoxControl2.Location = new System.Drawing.Point(346, 15);
            this.groupBoxControl2.Name = "groupBoxControl2";
            this.groupBoxControl2.Size = new System.Drawing.Size(310, 233);
            this.groupBoxControl2.TabIndex = 1;
            this.groupBoxControl2.TabStop = false;
            this.groupBoxControl2.Text = "Parameters";
            // 
            // cmbMergeTargetPosition
            // 
            this.cmbMergeTargetPosition.DataSource = null;
            this.cmbMergeTargetPosition.DefaultValue = "";
            this.cmbMergeTargetPosition.ErrorProviderBuddy = null;
            this.cmbMergeTargetPosition.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbMergeTargetPosition.Force = true;
            this.cmbMergeTargetPosition.Location = new System.Drawing.Point(124, 121);
            this.cmbMergeTargetPosition.Name = "cmbMergeTargetPosition";
            this.cmbMergeTargetPosition.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbMergeTargetPosition.Size = new System.Drawing.Size(162, 21);
            this.cmbMergeTargetPosition.TabIndex = 3;
            // 
            // btnFromChannel
            // 
            this.btnFromChannel.AutoSize = true;
            this.btnFromChannel.Location = new System.Drawing.Point(106, 99);
            this.btnFromChannel.Name = "btnFromChannel";
            this.btnFromChannel.Size = new System.Drawing.Size(171, 17);
            this.btnFromChannel.TabIndex = 2;
            this.btnFromChannel.TabStop = true;
            this.btnFromChannel.Text = "From an input database/group";
            this.btnFromChannel.UseVisualStyleBackColor = true;
            // 
            // btnAverage
            // 
            this.btnAverage.AutoSize = true;
            this.btnAverage.Location = new System.Drawing.Point(106, 76);
            this.btnAverage.Name = "btnAverage";
            this.btnAverage.Size = new System.Drawing.Size(105, 17);
            this.btnAverage.TabIndex = 1;
            this.btnAverage.TabStop = true;
            this.btnAverage.Text = "Average X and Y";
            this.btnAverage.UseVisualStyleBackColor = true;
            this.btnAverage.CheckedChanged += new System.EventHandler(this.btnMergeTargetPosition_CheckedChanged);
            // 
            // lblMergeTargetPosition
            // 
            this.lblMergeTargetPosition.AutoSize = false;
            this.lblMergeTargetPosition.BuddyControl = null;
            this.lblMergeTargetPosition.Location = new System.Drawing.Point(17, 78);
            this.lblMergeTargetPosition.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMergeTargetPosition.Name = "lblMergeTargetPosition";
            this.lblMergeTargetPosition.Size = new System.Drawing.Size(83, 27);
            this.lblMergeTargetPosition.TabIndex = 9;
            this.lblMergeTargetPosition.Text = "Merged target position:";
            // 
            // groupBoxControl6
            // 
            this.groupBoxControl6.Location = new System.Drawing.Point(19, 157);
            this.groupBoxControl6.Name = "groupBoxControl6";
            this.groupBoxControl6.SeparatorLook = true;
            this.groupBoxControl6.Size = new System.Drawing.Size(267, 23);
            this.groupBoxControl6.TabIndex = 8;
            this.groupBoxControl6.TabStop = false;
            this.groupBoxControl6.Text = "Clustering Step";
            // 
            // groupBoxControl5
            // 
            this.groupBoxControl5.Location = new System.Drawing.Point(20, 22);
            this.groupBoxControl5.Name = "groupBoxControl5";
            this.groupBoxControl5.SeparatorLook = true;
            this.groupBoxControl5.Size = new System.Drawing.Size(266, 23);
            this.groupBoxControl5.TabIndex = 7;
            this.groupBoxControl5.TabStop = false;
            this.groupBoxControl5.Text = "Merge Step";
            // 
            // lblClusteringRadius
            // 
            this.lblClusteringRadius.BuddyControl = this.txtClusteringRadius;
            this.lblClusteringRadius.Location = new System.Drawing.Point(17, 188);
            this.lblClusteringRadius.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblClusteringRadius.Name = "lblClusteringRadius";
            this.lblClusteringRadius.Size = new System.Drawing.Size(76, 13);
            this.lblClusteringRadius.TabIndex = 4;
            this.lblClusteringRadius.Text = "Search radius:";
            // 
            // txtClusteringRadius
            // 
            this.txtClusteringRadius.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtClusteringRadius.ButtonImage = null;
            this.txtClusteringRadius.DefaultValue = -1E+32;
            this.txtClusteringRadius.ErrorProviderBuddy = null;
            this.txtClusteringRadius.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtClusteringRadius.Location = new System.Drawing.Point(106, 185);
            this.txtClusteringRadius.MaximumLength = 32767;
            this.txtClusteringRadius.MaximumValue = -1E+32;
            this.txtClusteringRadius.MinimumValue = 0.0;
            this.txtClusteringRadius.MinimumValueInclusive = false;
            this.txtClusteringRadius.Name = "txtClusteringRadius";
            this.txtClusteringRadius.Required = false;
            this.txtClusteringRadius.Size = new System.Drawing.Size(180, 21);
            this.txtClusteringRadius.TabIndex = 4;
            this.txtClusteringRadius.Units = "";
            // 
            // lblSearchRadius
            // 
            this.lblSearchRadius.BuddyControl = this.txtSearchRadius;
            this.lblSearchRadius.Location = new System.Drawing.Point(17, 53);
            this.lblSearchRadius.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSearchRadius.Name = "lblSearchRadius";
            this.lblSearchRadius.Size = new System.Drawing.Size(76, 13);
            this.lblSearchRadius.TabIndex = 1;
            this.lblSearchRadius.Text = "Search radius:";
            // 
            // txtSearchRadius
            // 
            this.txtSearchRadius.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSearchRadius.ButtonImage = null;
            this.txtSearchRadius.DefaultValue = -1E+32;
            this.txtSearchRadius.ErrorProviderBuddy = null;
            this.txtSearchRadius.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtSearchRadius.Location = new System.Drawing.Point(106, 50);
            this.txtSearchRadius.MaximumLength = 32767;
            this.txtSearchRadius.MaximumValue = -1E+32;
            this.txtSearchRadius.MinimumValue = 0.0;
            this.txtSearchRadius.MinimumValueInclusive = false;
            this.txtSearchRadius.Name = "txtSearchRadius";
            this.txtSearchRadius.Size = new System.Drawing.Size(180, 21);
            this.txtSearchRadius.TabIndex = 0;
            this.txtSearchRadius.Units = "";
            // 
            // groupBoxControl3
            // 
            this.groupBoxControl3.Controls.Add(this.lblOutputGroup);
            this.groupBoxControl3.Controls.Add(this.cmbOutputGroup);
            this.groupBoxControl3.Controls.Add(this.lblOutputDatabase);
            this.groupBoxControl3.Controls.Add(this.fedOutputDatabase);
            this.groupBoxControl3.Location = new System.Drawing.Point(346, 254);
            this.groupBoxControl3.Name = "groupBoxControl3";
            this.groupBoxControl3.Size = new System.Drawing.Size(310, 80);
            this.groupBoxControl3.TabIndex = 2;
            this.groupBoxControl3.TabStop = false;
            this.groupBoxControl3.Text = "Output Database";
            // 
            // lblOutputGroup
            // 
            this.lblOutputGroup.BuddyControl = this.cmbOutputGroup;
            this.lblOutputGroup.Location = new System.Drawing.Point(16, 47);
            this.lblOutputGroup.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOutputGroup.Name = "lblOutputGroup";
            this.lblOutputGroup.Size = new System.Drawing.Size(40, 13);
            this.lblOutputGroup.TabIndex = 4;
            this.lblOutputGroup.Text = "Group:";
            // 
            // cmbOutputGroup
            // 
            this.cmbOutputGroup.DataSource = null;
            this.cmbOutputGroup.DefaultValue = "";
            this.cmbOutputGroup.ErrorProviderBuddy = null;
            this.cmbOutputGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbOutputGroup.Force = false;
            this.cmbOutputGroup.Location = new System.Drawing.Point(106, 44);
            this.cmbOutputGroup.Name = "cmbOutputGroup";
            this.cmbOutputGroup.NameOrAlias = Ixritra.GX.Controls.ListItemEnum.Name;
            this.cmbOutputGroup.Required = true;
            this.cmbOutputGroup.Size = new System.Drawing.Size(180, 21);
            this.cmbOutputGroup.TabIndex = 1;
            // 
            // lblOutputDatabase
            // 
            this.lblOutputDatabase.BuddyControl = this.fedOutputDatabase;
            this.lblOutputDatabase.Location = new System.Drawing.Point(16, 22);
            this.lblOutputDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOutputDatabase.Name = "lblOutputDatabase";
            this.lblOutputDatabase.Size = new System.Drawing.Size(38, 13);
            this.lblOutputDatabase.TabIndex = 1;
            this.lblOutputDatabase.Text = "Name:";
            // 
            // fedOutputDatabase
            // 
            this.fedOutputDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fedOutputDatabase.ErrorProviderBuddy = null;
            this.fedOutputDatabase.FileMustExist = Ixritra.GX.Controls.FileMustExistEnum.No;
            this.fedOutputDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] {
        Ixritra.GX.Controls.Helpers.FileFilters.MapInfo_Files_TAB};
            this.fedOutputDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.fedOutputDatabase.Location = new System.Drawing.Point(106, 19);
            this.fedOutputDatabase.Name = "fedOutputDatabase";
            this.fedOutputDatabase.Size = new System.Drawing.Size(180, 21);
            this.fedOutputDatabase.TabIndex = 0;
            this.fedOutputDatabase.TextChanged += new System.EventHandler(this.fedOutputDatabase_TextChanged);
            this.fedOutputDatabase.Leave += new System.EventHandler(this.fedOutputDatabase_Leave);
            // 
            // ini
            // 
            this.ini.ContainerControl = this;
            this.ini.GroupName = "UCEMERGETARGETDATABASES";
            this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
            this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[0];
            // 
            // UceMergeTargetDatabases
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(672, 395);
            this.Controls.Add(this.groupBoxControl3);
            this.Controls.Add(this.groupBoxControl2);
            this.Controls.Add(this.groupBoxControl1);
            this.Controls.Add(this.m_panelButtons);
            this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCEMERGETARGETDATABASES_RUN";
            this.Name = "UceMergeTargetDatabases";
            this.Text = "Merge Target Databases";
            this.m_panelButtons.ResumeLayout(false);
            this.groupBoxControl1.ResumeLayout(false);
            this.groupBoxControl1.PerformLayout();
            this.groupBoxControl2.ResumeLayout(false);
            this.groupBoxControl2.PerformLayout();
            this.groupBoxControl3.ResumeLayout(false);
            this.groupBoxControl3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;

        #region Panels, Buttons
        private Ixritra.GX.Controls.PanelControl m_panelButtons;
        private Ixritra.GX.Controls.ButtonControl m_btnOK;
        private Ixritra.GX.Controls.ButtonControl m_btnCancel;
        #endregion Panels, Buttons

        #region LabelsAndTextBoxes
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl1;
        private Ixritra.GX.Controls.LabelControl lblMaskChannel;
        private Ixritra.GX.Controls.LabelControl lblIDChannel;
        private Ixritra.GX.Controls.LabelControl lblTargetGroup;
        private Ixritra.GX.Controls.LabelControl lblTargetDB;

        private Ixritra.GX.Controls.ComboBoxControl cmbMaskChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbIDChannel;
        private Ixritra.GX.Controls.ComboBoxControl cmbTargetGroup;

        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl2;
        private Ixritra.GX.Controls.LabelControl lblSearchRadius;
        private Ixritra.GX.Controls.EditRealControl txtSearchRadius;

        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl3;
        private Ixritra.GX.Controls.LabelControl lblOutputGroup;
        private Ixritra.GX.Controls.ComboBoxControl cmbOutputGroup;
        private Ixritra.GX.Controls.LabelControl lblOutputDatabase;
        private Ixritra.GX.Controls.FileEditControl fedOutputDatabase;
        private CheckedListBox clbOtherChannels;
        private Ixritra.GX.Controls.LabelControl lblOtherChannels;
        private Ixritra.GX.Controls.LabelControl lblClusteringRadius;
        private Ixritra.GX.Controls.EditRealControl txtClusteringRadius;

        #endregion LabelsAndTextBoxes

        #region Buttons
        private Ixritra.GX.Controls.ButtonControl btnSelectAll;
        private Ixritra.GX.Controls.ButtonControl btnSelectNone;
        #endregion Buttons

        #region Other Controls
        private Ixritra.GX.Controls.LabelControl labelControl1;
        private Ixritra.GX.Controls.GroupBoxControl grpDatabase;
        private System.Windows.Forms.ListBox lsbDatabases;
        private Ixritra.GX.Controls.FileEditControl fedTargetDB;
        private RadioButton btnFromChannel;
        private RadioButton btnAverage;
        private Ixritra.GX.Controls.LabelControl lblMergeTargetPosition;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl6;
        private Ixritra.GX.Controls.GroupBoxControl groupBoxControl5;
        private Ixritra.GX.Controls.ComboBoxControl cmbMergeTargetPosition;
        #endregion Other Controls

        #region INI
        private Ixritra.GX.Controls.INI ini;

        #endregion INI

        #region Private Classes

        // We don't have struct to create array easily. so use the class.
        class TargetDB
        {
            /// <summary>
            /// Owning form, whose shared controls this slot reads and fills and whose channel-name
            /// list it rebuilds.
            /// </summary>
            private UceMergeTargetDatabases parent;

            /// <summary>
            /// Per-slot values. DataChannels is a ';'-joined list, and the X/Y channel names are
            /// set only when ReadDB reads the database.
            /// </summary>
            private string name = string.Empty;
            private string group = string.Empty;
            private string xChannel = string.Empty;
            private string yChannel = string.Empty;
            private string idChannel = string.Empty;
            private string maskChannel = string.Empty;
            private string dataChannels = string.Empty;

            /// <summary>
            /// Each slot replaces the parent's shared channel-name list, so after InitTargetList
            /// the list created by the last slot is the one the form uses.
            /// </summary>
            public TargetDB(UceMergeTargetDatabases _parent)
            {
                parent = _parent;
                parent.targetDbChannelList = CLST.Create(4096);
            }

            #region Properties
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public string Group
            {
                get { return group; }
                set { group = value; }
            }
            public string XChannel
            {
                get { return xChannel; }
                set { xChannel = value; }
            }

            public string YChannel
            {
                get { return yChannel; }
                set { yChannel = value; }
            }

            public string IDChannel
            {
                get { return idChannel; }
                set { idChannel = value; }
            }


            public string MaskChannel
            {
                get { return maskChannel; }
                set { maskChannel = value; }
            }

            public string DataChannels
            {
                get { return dataChannels; }
                set { dataChannels = value; }
            }
            #endregion Properties

            #region SetControls

            /// <summary>
            /// set controls to target db. name has already been set
            /// </summary>
            public void SetControls()
            {
                // Group list first, then channel lists. Both read the database at Name and are
                // passed this slot's stored group and channels.
                FillGroupList();
                FillChannelList();
            }

            /// <summary>
            /// set controls to target db
            /// </summary>
            public void SetControls(string _name)
            {
                // Name is set first because the fill calls read it.
                name = _name;
                SetControls();
            }

            /// <summary>
            /// Reads the shared controls into this slot. Checked data channels are joined with ';',
            /// so A and B checked gives "A;B" and none checked gives "".
            /// </summary>
            public void GetControls()
            {
                // gets the current target db values
                name = parent.fedTargetDB.strFilePath();
                group = parent.cmbTargetGroup.strGetName();
                idChannel = parent.cmbIDChannel.strGetName();
                maskChannel = parent.cmbMaskChannel.strGetName();

                StringBuilder sb = new StringBuilder();
                foreach (string item in parent.clbOtherChannels.CheckedItems)
                {
                    sb.AppendFormat("{0};", item);
                }
                // Drops the trailing ';' only when something was appended.
                if (sb.Length != 0)
                    sb.Length -= 1;
                dataChannels = sb.ToString();
            }

            private void FillGroupList()
            {
                uceutils.FillListControl(parent.cmbTargetGroup, name, DbListTypeEnum.Line, group);
            }

            private void FillChannelList()
            {
                // The data channel list is filled first and its items copied into the shared name
                // list, which cmbTargetChannel_SelectedValueChanged refills from when the ID or
                // mask choice changes.
                uceutils.FillListControl(parent.clbOtherChannels, name, DbListTypeEnum.Channel, dataChannels);
                parent.targetDbChannelList.Clear();
                FillDbChannelList(parent.clbOtherChannels);

                uceutils.FillListControl(parent.cmbIDChannel, name, DbListTypeEnum.Channel, idChannel);
                uceutils.FillListControl(parent.cmbMaskChannel, name, DbListTypeEnum.Channel, maskChannel);
                // The blank first item allows choosing no mask channel; the chosen channel stays chosen.
                object chosenMask = parent.cmbMaskChannel.SelectedItem;
                parent.cmbMaskChannel.Items.Insert(0, "");
                parent.cmbMaskChannel.SelectedItem = chosenMask;
            }

            /// <summary>
            /// fill the CLST
            /// </summary>
            private void FillDbChannelList(System.Windows.Forms.ListBox listControl)
            {
                // not worry about the item count
                int count = listControl.Items.Count;
                // Items are copied out as strings, so the list must hold only strings.
                string[] strings = new string[count];
                listControl.Items.CopyTo(strings, 0);
                for (int i = 0; i < count; i++)
                {
                    parent.targetDbChannelList.AddItem(strings[i], "");
                }
            }
            #endregion SetControls
        }
        #endregion
    }
}
