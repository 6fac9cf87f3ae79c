/*
 * Runs an interactive target-digitizing GX after making sure the UXDIGIT channel and UXDETECT
 * target group, mask and database settings exist. Run rejects non-interactive use and turns
 * exceptions into aborts. Execute opens a settings GX when values are missing, reloads the
 * database that was current before it, then sets a UXDETECT flag around the digitizing call.
 */
using System;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace Ixritra.GX.CS.UXO
{
    public class UxoAddTarget : IDisposable
    {
        private CGX_NET GxNet;

        public UxoAddTarget()
        {

        }

        public UxoAddTarget(int iGeo)
        {
            // Treats the integer as a native handle for the wrapped GX object.
            GxNet = new CGX_NET((IntPtr)iGeo);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        /// <param name="disposing">True if managed and unmanaged resources should be disposed, False otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (GxNet != null)
                    GxNet.Dispose();
                // Clearing the field makes later Dispose calls, including the finalizer's, do
                // nothing.
                GxNet = null;
            }
        }
        /// <summary>
        /// Dispose the interface
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Runs when the Garbage Collecter has determined that this class is no longer referenced
        /// </summary>
        ~UxoAddTarget()
        {
            Dispose(false);
        }

        [CGXAttribute("")]
        public void Run()
        {
            try
            {
                if (CSYS.iInteractive() != 1)
                    CSYS.Abort("This GX must be run interactively");

                Execute();
            }
            catch (Exception Exception)
            {
                // An exception with an empty message ends Run quietly, without an abort.
                if (Exception.Message.Length > 0)
                    CSYS.Abort(Exception.Message);
            }
        }

        private void Execute()
        {
            try
            {
                if (!AllParametersDefined())
                {
                    CEDB DATABASE = CEDB.Current();
                    // The current database name is captured before the settings GX runs, so that
                    // same database can be loaded again afterward.
                    string name = string.Empty;
                    DATABASE.IGetName(ref name);
                    CSYS.iRunGX("geocsusace_gxnet.dll(Ixritra.GX.CS.UXO.UxoAddRemoveSettings;Run)");
                    // If the settings are still incomplete, digitizing is skipped, but the finally
                    // block still resets the flag.
                    if (!AllParametersDefined()) return;
                    CEDB.Load(name);
                }

                // This flag is set only around the digitizing call, and the finally block sets it
                // back to 0 even if that call throws.
                CSYS.SetInt("UXDETECT", "CALLED_FROM_UXO", 1);
                CSYS.iRunGX("ucedigitprof.gx");
            }
            finally
            {
                CSYS.SetInt("UXDETECT", "CALLED_FROM_UXO", 0);
            }
        }

        /// <summary>
        /// Return false if a parameter is absent or obviously bad
        /// </summary>
        private bool AllParametersDefined()
        {
            bool success = true;

            string sChan1 = string.Empty;
            CSYS.GtString("UXDIGIT", "CHAN1", ref sChan1);

            string sGroup = string.Empty;
            string sMask = string.Empty;
            string sGDB = string.Empty;

            CSYS.GtString("UXDETECT", "TARGET_GROUP", ref sGroup);
            CSYS.GtString("UXDETECT", "TARGET_MASK", ref sMask);
            CSYS.GtString("UXDETECT", "TARGET_GDB", ref sGDB);

            // Any empty value, or a database path that is not an existing file, makes the check
            // fail.
            if (string.IsNullOrEmpty(sChan1)
                || string.IsNullOrEmpty(sGroup)
                || string.IsNullOrEmpty(sMask)
                || string.IsNullOrEmpty(sGDB)
                || System.IO.File.Exists(sGDB) == false)
            {
                success = false;
            }

            return success;
        }
    }
}
