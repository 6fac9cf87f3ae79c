// Stand-in for the host's constants (not the real host API): the nested enums of the core
// classes and the host constant families the jobs name.
namespace GeoEngine.Core.GXNet
{
    public partial class CDB
    {
        public const double rDUMMY = CSYS.rDUMMY;
        public enum DBsymb { dbSYMB_LINE = 1, dbSYMB_CHAN = 2 }
        public enum ChanProt { dbPROT_NONE = 0, dbPROT_PROTECT = 1 }
        public enum True { iFALSE = 0, iTRUE = 1 }
        public enum eBool { iFalse = 0, iTrue = 1 }
        public enum eLock { LOCK_R = 0, LOCK_W = 1 }
    }
}

namespace GeoEngine.Core.GXNet
{
    // Symbol types, element types, locks and selection: the values CDB takes.
    public enum CDB_LOCK { DB_LOCK_READONLY = 0, DB_LOCK_READWRITE = 1 }
    public enum CDB_SYMB { DB_SYMB_LINE = 1, DB_SYMB_CHAN = 2 }
    public enum CDB_SYMB_CLASS { DB_SYMB_CLASS_NORMAL = 0 }
    public enum CDB_SYMB_ARRAY_CODE { DB_SYMB_ARRAY_REAL = 5 }
    public enum CDB_SYMB_CHAN_TYPE { DB_CHAN_TYPE_VV = 5 }
    public enum DB_CHAN { NAME = 0, X = 0, Y = 1, Z = 2 }
    public enum DB_DATA_TYPE { FLOAT = 4, DOUBLE = 5 }
    public enum DB_LINE_SELECT { INCLUDE = 0, EXCLUDE = 1 }
    public enum DB_SYMB_DATA { LST = 1 }
    public enum DB_SYMB_LOCK_TYPE { READONLY = 0, READWRITE = 1 }
    public enum DB_SYMB_TYPE { GROUP = 1, CHAN = 2 }
    public enum DB_WAIT { INFINITY = -1 }
    public enum XYZChannelIndex { X = 0, Y = 1, Z = 2 }
    public enum EType { Line = 1, Channel = 2 }
    public enum ELockType { Read = 0, Write = 1 }
    public enum EChanType { VV_LONG = 3, VV_DOUBLE = 5 }
    /// <summary>Group category FILLEDPJ makes a group (any category but 100, a survey line).</summary>
    public enum FE_CHAN { LONG = 3, DOUBLE = 5, STRING16 = -16, FILLEDPJ = 200 }
    public enum FE_CHANPROTECT { PROT_NONE = 0, PROT_CURRENT = 1 }
    public enum FE_LOCK { READ = 0, MODIFY = 1 }
    public enum FE_LOOKUP { FAILURE = -1 }
    public enum FE_SELECT { INCLUDE = 0, EXCLUDE = 1 }
    public enum FE_SYMBOL_SUBTYPE { NONE = 0 }
    public enum FE_SYMTYPE { FE_GROUP = 1, FE_CHAN = 2 }
    /// <summary>Simple vector types (CVV.Create): integer, real, string of 16.</summary>
    public enum FE_VV { LONG = 0, DOUBLE = 1, STRING16 = -16 }
    public enum GS_BOOL { GS_FALSE = 0, GS_TRUE = 1 }
    public enum CLST_SORT_METH { CLST_SORT_METH_ASC = 0, CLST_SORT_METH_DESC = 1 }
    public enum CLST_SORT_METHOD { CLST_SORT_METHOD_INSERTION = 0 }
    public enum LST_SORT { SORT_ASCEND = 0, SORT_DESCEND = 1 }
    public enum STRING_ARRAY_ACTION { STRING_ARRAY_ACTION_NONE = 0 }
    /// <summary>Statistics info codes (CST.rGetInfo).</summary>
    public enum ST_PROPERTY { MIN = 3, MAX = 4, MEAN = 6 }
    public enum EStatInfo { Minimum = 3, Maximum = 4, Mean = 6, StdDev = 11 }
    /// <summary>Parts of a file name (CSTR.IFileNamePart).</summary>
    public enum FileNamePart { NAME = 0, EXTENSION = 1, DIRECTORY = 2, VOLUME = 3, FULLNAME = 4 }
    public enum EDataViewState { NORMAL = 0, FIT = 1 }

    /// <summary>Host call constants: all, not found, dummies, and "no channel here".</summary>
    public static class CALL
    {
        public const int ALL = -1;
        public const int FIND_FAILED = -1;
        public const int IPEEKHERE = -1;
        public const int IDUMMY = CSYS.iDUMMY;
        public const double RDUMMY = CSYS.rDUMMY;
    }

    public static partial class Constants
    {
        public const int NULLSYMB = -1;
        public const int DB_SYMB_LINE = 1;
        public const int DB_LOCK_READWRITE = 1;
        public const int DB_WAIT_INFINITY = -1;
        /// <summary>CMVIEW.Create mode that keeps what the view holds.</summary>
        public const int MVIEW_WRITEOLD = 2;
    }
}
