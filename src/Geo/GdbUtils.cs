using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.GX.CS.SELLANO;

namespace Ixritra.GX.CS.Geo
{
    /// <summary>
    /// Channel helpers on a database named by its file: existence, the current X/Y channels,
    /// creating and deleting channels.
    /// </summary>
    public class GdbUtils
    {
        private static readonly GdbUtils instance = new GdbUtils();

        private GdbUtils()
        {
        }

        public static GdbUtils Instance
        {
            get { return instance; }
        }

        public bool ChanExists(string dbName, string chanName)
        {
            return !string.IsNullOrEmpty(chanName) && uceutils.DbSymbolExists(dbName, chanName, DbListTypeEnum.Channel);
        }

        /// <summary>True when the database has current X and Y channels.</summary>
        public bool XYChanExists(string dbName)
        {
            return uceutils.DbHasXYChannels(dbName);
        }

        public void GetXYChan(string dbName, ref string xChan, ref string yChan)
        {
            CEDB edb = CEDB.Load(dbName);
            CDB db = edb.Lock();
            try
            {
                db.IGetXYZChan(0, ref xChan);
                db.IGetXYZChan(1, ref yChan);
            }
            finally
            {
                edb.UnLock();
            }
        }

        /// <summary>
        /// The handle of a real channel of that name, created when it does not exist; -1 when it
        /// cannot be created.
        /// </summary>
        public int CreateChan(CDB db, string chanName)
        {
            return CreateChan(db, chanName, false);
        }

        /// <summary>As CreateChan(db, name); with lockChan the channel is left locked read/write.</summary>
        public int CreateChan(CDB db, string chanName, bool lockChan)
        {
            int chan = -1;
            try
            {
                chan = db.FindChan(chanName);
                if (chan == -1)
                    chan = db.CreateSymb(chanName, 2, 0, 5);
                if (lockChan && chan != -1)
                    db.LockSymb(chan, 1, -1);
            }
            catch
            {
                chan = -1;
            }
            return chan;
        }

        /// <summary>
        /// Deletes a channel. An empty name or a missing channel does nothing; a database the
        /// caller has locked stays locked.
        /// </summary>
        public void DeleteChan(string dbName, string chanName)
        {
            if (string.IsNullOrEmpty(chanName))
                return;
            CEDB edb = CEDB.Load(dbName);
            bool wasLocked = edb.iIsLocked() == 1;
            CDB db = edb.Lock();
            try
            {
                int chan = db.FindChan(chanName);
                if (chan != -1)
                {
                    db.LockSymb(chan, 1, -1);
                    db.DeleteSymb(chan);
                }
            }
            finally
            {
                if (!wasLocked)
                    edb.UnLock();
            }
        }
    }
}
