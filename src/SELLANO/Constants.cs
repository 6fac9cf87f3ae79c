/*
 * Gathers fixed string constants in one class so other code can refer to these literal keys and
 * values by name instead of repeating the text.
 */
namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and only code in the same
    /// assembly can use it; because every member is const, the values are copied into calling code
    /// when it is compiled, so changing a value needs those callers rebuilt.
    /// </summary>
    class Constants
    {
        /// <summary>
        /// The constants that share a prefix form one set, and a set's text values are what any
        /// code matching on them sees; renaming a constant leaves compiled behaviour unchanged, but
        /// changing its text changes the key.
        /// </summary>
        public const string UCEACCESSDB_GX_GROUP = @"UCEACCESSDB";
        public const string UCEACCESSDB_GXNAME = @"GX";
        public const string UCEACCESSDB_TABEL_EMPTY = @"TABLE_EMPTY";
        public const string UCEACCESSDB_RECORD_EXISTS = @"RECORD_EXISTS";
        public const string UCEACCESSDB_COLUMN = @"COLUMN";
        public const string UCEACCESSDB_VALUE = @"VALUE";
        public const string UCEACCESSDB_NUM_COLUMNS = @"NUMBER_OF_COLUMNS";
        public const string UCEACCESSDB_DATA_PROCESSING = @"DATA_PROCESSING";

        public const string UCESETUP_GX_GROUP = @"UCESETUP";
        public const string UCESETUP_DID_DB = @"DIDDB";

        public const string UCETARGETDB = @"UCETARGETDB";
        public const string UCETARGETGROUP = @"UCETARGETGROUP";

        public const string UCEIVSDB = @"UCEIVSDB";
        public const string UCEIVSGROUP = @"UCEIVSGROUP";

        /// <summary>
        /// This value contains a space, unlike the other values here.
        /// </summary>
        public const string UCE_SOURCE_NAME = @"Source name";

        public const string UCEDATASEP_GX_GROUP = @"UCEDATASEP";
        /// <summary>
        /// Three constants in this class share the text value GDB, so comparing against one of them
        /// also matches the others.
        /// </summary>
        public const string UCEDATASEP_DATABASE = @"GDB";

        public const string UCEWINDOWSTATS_GX_GROUP = @"UCEWINDOWSTATS";
        public const string UCEWINDOWSTATS_DATABASE = @"GDB";

        public const string UCEFOOTPRINTCOV_GX_GROUP = @"UCEFOOTPRINTCOV";

        public const string UCEMAGBASE_GX_GROUP = @"UCEMAGBASE";

        public const string UCEHEADING_GX_GROUP = @"HEADING";

        public const string UCEDRIFT_GX_GROUP = @"UCEDRIFT";

        public const string UCELATENCY_GX_GROUP = @"UCELATENCY";

        public const string UCEPOSITION_GX_GROUP = @"UCEPOSITION";

        public const string UCEVELOCITY_GX_GROUP = @"UCEVELOCITY";

        public const string UCECALIBRATE_GX_GROUP = @"UCECALIBRATE";

        public const string UCECHANNELSTOGRID_GX_GROUP = @"UCECHANNELSTOGRID";
        public const string UCECHANNELSTOGRID_GDB = @"GDB";
        public const string UCECHANNELSTOGRID_GDB_CHANNELS = @"GDB_CHANNELS";
        /// <summary>
        /// The value is spelled as written here, and it differs from the constant's name; any code
        /// that matches on this key uses the value, not the name.
        /// </summary>
        public const string UCECHANNELSTOGRID_GRIDDING_METHOD = @"GRIDING_METHOD";
        public const string UCECHANNELSTOGRID_CELL_SIZE = @"CELL_SIZE";
        public const string UCECHANNELSTOGRID_GRID_NAMES = @"GRID_NAMES";
        public const string UCECHANNELSTOGRID_GRIDDED_CHANNELS = @"GRIDDED_CHANNELS";

        public const string UCEUCEEXPORTDATASETPARAMS_GX_GROUP = @"UCEEXPORTDATASETPARAMS";

        public const string IPJ_GX_GROUP = @"IPJ";

        public const string RANGRID_GX_GROUP = @"RANGRID";
    }
}
