/*
 * Lets the user remove targets from the current line of the current database, either all targets
 * inside a marked fiducial range or the nearest one to a single cursor point in the profile
 * window. Run checks for an interactive session and calls Execute, turning any exception with a
 * message into an abort. Execute reads settings to find the target database and channels, locks
 * the channel and line symbols, and loads them into VVs. After the user confirms, it edits the
 * target group row by row and writes the cleared IDs and anomaly values back to the line.
 */
using System;
using System.Collections.Generic;
using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.UXO
{
    /// <summary>
    /// Owns an optional CGX_NET handle that is released by both Dispose and the finalizer.
    /// </summary>
    public class UxoRemoveTarget : IDisposable
    {
        /// <summary>
        /// Takes the lock so that a Dispose call and the finalizer cannot release the handle twice,
        /// and sets it to null so any later call does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            lock (this)
            {
                if (GxNet != null)
                    GxNet.Dispose();
                GxNet = null;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }


        ~UxoRemoveTarget()
        {
            Dispose(false);
        }


        public UxoRemoveTarget()
        {
        }

        /// <summary>
        /// Wraps the integer into an IntPtr handle for CGX_NET; the parameterless constructor
        /// leaves GxNet null.
        /// </summary>
        public UxoRemoveTarget(int iGeo)
        {
            GxNet = new CGX_NET((IntPtr)iGeo);
        }


        private CGX_NET GxNet = null;


        [CGXAttribute("")]
        public void Run()
        {
            try
            {
                if (CSYS.iInteractive() != 1)
                    CSYS.Abort("This GX must be run interactively");
                Execute();
            }
            catch (Exception exc)
            {
                // An exception with an empty message is swallowed without an abort.
                if (exc.Message.Length > 0)
                    CSYS.Abort(exc.Message);
            }
        }


        void Execute()
        {
            CEDB edb = null;
            CDB db = null;
            CEDB targetEdb = null;
            CDB targetDb = null;
            CVV targetIdVV = null;
            CVV anomVV = null;
            CVV targetDbIdVV = null;
            CVV xVV = null;
            CVV yVV = null;
            CVV rangeVV = null;

            try
            {
                edb = CEDB.Current();
                String lineName = "";
                edb.IGetCurLine(ref lineName);
                int lineSymb = edb.GetCurLineSymb();
                double markStart = 0;
                double markEnd = 0;
                double markIncr = 0;
                // A nonzero return means no marked range; if start equals end, the mark is treated
                // as a single cursor point further down.
                if (edb.iGetCurMark(ref markStart, ref markEnd, ref markIncr)!=0)
                    CSYS.Abort("No data is selected.");

                // Lets the options script skip its dialog when its settings are already valid; a
                // nonzero result cancels the whole run.
                CSYS.SetInt("UXDPROFOPT", "NO_DIALOG_IF_VALID", 1);
                if (CSYS.iRunGX("uxdprofopt.gx") != 0)
                    CSYS.Cancel();

                String targetGdb = "";
                CSYS.GtString("UXDETECT", "TARGET_GDB", ref targetGdb);
                targetEdb = CEDB.Load(targetGdb);
                targetDb = targetEdb.Lock();
                String targetIdChanName = "";
                String val = "";
                // The channel names derive from one setting: a CHAN1 value of "mag" gives
                // "mag_Target_ID" and "mag_anom".
                CSYS.GtString("UXDIGIT", "CHAN1", ref val);
                targetIdChanName = val + "_Target_ID";
                val += "_anom";

                double rangeMin = 0, rangeMax = 0;
                int rangeChan = 0;
                edb.GetProfileRangeX(ref rangeMin, ref rangeMax, ref rangeChan);
                int windowWidth = 0, windowHeight = 0;
                // Takes the size of the first open profile window among indices 0 to 4; its width
                // scales the single-point search band below.
                for(int i = 0; i < 5; i ++)
                {
                    if(edb.iProfileOpen(i)==1)
                    {
                        edb.GetProfileWindow(i, ref windowWidth, ref windowHeight);
                        break;
                    }
                }

                db = edb.Lock();

                int targetIdChan = db.FindChan(targetIdChanName);
                if (db.iIsChanValid(targetIdChan)!=1)
                    CSYS.Abort("Target information not set for this database");
                int anomChan = db.FindChan(val);
                if (db.iIsChanValid(anomChan)!=1)
                    CSYS.Abort("Target information not set for this database");
                int xChan = db.GetXYZChanSymb(0);
                if (db.iIsChanValid(xChan)!=1)
                    CSYS.Abort("No X channel set for this database");
                int yChan = db.GetXYZChanSymb(1);
                if (db.iIsChanValid(yChan)!=1)
                    CSYS.Abort("No Y channel set for this database");
                int targetDbIdChan = targetDb.FindChan("Target_ID");
                if (targetDb.iIsChanValid(targetDbIdChan)!=1)
                    CSYS.Abort("Target_ID channel not found in target database");
                String targetGroup = "";
                CSYS.GtString("UXDETECT", "TARGET_GROUP", ref targetGroup);
                int targetGroupSymb = targetDb.FindSymb(targetGroup, 1);
                if (targetDb.iIsLineValid(targetGroupSymb)!=1)
                    CSYS.Abort("Targets group not found in target database");

                // Every symbol read below is locked first; the matching unlocks run in reverse
                // order at the end, and the finally block unlocks all symbols in case an abort
                // skips them.
                db.LockSymb(lineSymb, 1, -1);
                db.LockSymb(targetIdChan, 1, -1);
                db.LockSymb(anomChan, 1, -1);
                db.LockSymb(xChan, 1, -1);
                db.LockSymb(yChan, 1, -1);
                if (db.iIsChanValid(rangeChan)==1)
                    db.LockSymb(rangeChan, 1, -1);
                targetDb.LockSymb(targetGroupSymb, 1, -1);
                targetDb.LockSymb(targetDbIdChan, 1, -1);

                targetIdVV = CVV.Create(0, 0);
                anomVV = CVV.Create(1, 0);
                targetDbIdVV = CVV.Create(0, 0);
                xVV = CVV.Create(1, 0);
                yVV = CVV.Create(1, 0);
                rangeVV = CVV.Create(1, 0);
                db.GetChanVV(lineSymb, targetIdChan, targetIdVV);
                db.GetChanVV(lineSymb, anomChan, anomVV);
                db.GetChanVV(lineSymb, xChan, xVV);
                db.GetChanVV(lineSymb, yChan, yVV);
                targetDb.GetChanVV(targetGroupSymb, targetDbIdChan, targetDbIdVV);
                if (db.iIsChanValid(rangeChan)==1)
                    db.GetChanVV(lineSymb, rangeChan, rangeVV);
                else
                {
                    // Without a valid range channel, each row's fiducial is used as its range
                    // value instead, e.g. a start of 0 and an increment of 0.5 give 0, 0.5, 1.0
                    // and so on.
                    rangeVV.SetLen(xVV.iLength());
                    rangeVV.ReFidVV(xVV);
                    for(int i = 0; i < rangeVV.iLength(); i ++)
                    {
                        rangeVV.SetReal(i, xVV.rGetFidStart()+xVV.rGetFidIncr()*i);
                    }
                }

                bool targetRemoved = false;
                if (markStart!=markEnd)
                {
                    // Converts the mark's fiducials to row indices, e.g. a start of 100, an
                    // increment of 2 and a mark from 110 to 104 give si 5 and ei 2, which are then
                    // swapped.
                    int si = (int)((markStart-targetIdVV.rGetFidStart())/markIncr);
                    int ei = (int)((markEnd-targetIdVV.rGetFidStart())/markIncr);
                    if(si>ei)
                    {
                        int t = ei;
                        ei = si;
                        si = t;
                    }

                    List<int> lineIndices = new List<int>();
                    List<int> targetIndices = new List<int>();
                    for(int i = si; i <= ei; i ++)
                    {
                        // Rows holding -2147483647 are skipped; a matching ID is then searched
                        // linearly in the target group, and only IDs found there are collected.
                        if(targetIdVV.iGetInt(i) != -2147483647)
                        {
                            int j = -1;
                            for(int k1 = 0; k1 < targetDbIdVV.iLength(); k1 ++)
                            {
                                if (targetDbIdVV.iGetInt(k1)==targetIdVV.iGetInt(i))
                                {
                                    j = k1;
                                    break;
                                }
                            }

                            if(j!=-1)
                            {
                                lineIndices.Add(i);
                                targetIndices.Add(j);
                                targetRemoved = true;
                            }
                        }
                    }

                    String question;
                    question = "Remove targets";
                    foreach(int i in lineIndices)
                    {
                        question += String.Format("\nID {0} at ({1:0.00},{2:0.00})", targetIdVV.iGetInt(i), xVV.rGetReal(i), yVV.rGetReal(i));
                    }

                    question += "?";

                    if(CSYS.iDisplayQuestion("Remove Target", question)!=0)
                    {
                        // The mark variables are reused to hold the target group's fiducial start
                        // and increment, which ModFidRange needs.
                        markStart = targetDbIdVV.rGetFidStart();
                        markIncr = targetDbIdVV.rGetFidIncr();
                        // Indices are handled from highest to lowest, so 3, 7, 5 becomes 7, 5, 3;
                        // a change at a later row then cannot move the earlier rows still waiting.
                        targetIndices.Sort((x, y) => -x.CompareTo(y));

                        foreach(int i in targetIndices)
                        {
                            CDU.ModFidRange(targetDb, targetGroupSymb, markStart, markIncr, i, 1, 1);
                        }

                        foreach(int i in lineIndices)
                        {
                            // The cleared rows get the same ID value that the scan skips, so a
                            // second run will not offer them again.
                            targetIdVV.SetInt(i, -2147483647);
                            anomVV.SetReal(i, -1e+32);
                        }

                        db.PutChanVV(lineSymb, targetIdChan, targetIdVV);
                        db.PutChanVV(lineSymb, anomChan, anomVV);
                    }
                }
                else
                {
                    // Builds a band around the clicked row's range value about ten screen pixels
                    // wide: a range span of 500 on a window 1000 wide gives d = 5, so a centre of
                    // 120 accepts 115 to 125.
                    double d = (rangeMax-rangeMin)/windowWidth*10;
                    int idx = (int)((markStart-targetIdVV.rGetFidStart())/markIncr);
                    double minAlt = rangeVV.rGetReal(idx)-d;
                    double maxAlt = rangeVV.rGetReal(idx)+d;

                    // Searches outward from the clicked row: step 0 tests idx, then each step
                    // tests idx+i first and falls back to idx-i, so a forward row wins a tie.
                    for(int i = 0; i < targetIdVV.iLength()-idx || i < idx; i ++)
                    {
                        int dataIdx = -1;
                        if(idx+i<targetIdVV.iLength() && rangeVV.rGetReal(idx+i) <= maxAlt && rangeVV.rGetReal(idx+i) >= minAlt && 
                            targetIdVV.iGetInt(idx+i)!=-2147483647)
                        {
                            dataIdx = idx+i;
                        }
                        else if (i != 0 && idx-i > 0 && rangeVV.rGetReal(idx-i) <= maxAlt && rangeVV.rGetReal(idx-i) >= minAlt &&
                            targetIdVV.iGetInt(idx-i)!=-2147483647)
                        {
                            dataIdx = idx-i;
                        }

                        // The search ends once the rows on both sides fall outside the band,
                        // because no row further out is examined.
                        if((rangeVV.rGetReal(idx+i) > maxAlt || rangeVV.rGetReal(idx+i) < minAlt) && (rangeVV.rGetReal(idx-i) > maxAlt || rangeVV.rGetReal(idx-i) < minAlt))
                        {
                            break;
                        }
                        else if(dataIdx !=-1)
                        {
                            int j = -1;
                            for(int k2 = 0; k2 < targetDbIdVV.iLength(); k2 ++)
                            {
                                if(targetDbIdVV.iGetInt(k2)==targetIdVV.iGetInt(dataIdx))
                                {
                                    j = k2;
                                    break;
                                }
                            }

                            // The first row whose ID exists in the target group ends the search
                            // even when the user declines, and targetRemoved is set so the "not
                            // found" message is not shown.
                            if(j!=-1)
                            {
                                if(CSYS.iDisplayQuestion("Remove Target", String.Format("Remove target with ID {0} at ({1:0.00},{2:0.00})?", targetIdVV.iGetInt(dataIdx), xVV.rGetReal(dataIdx), yVV.rGetReal(dataIdx)))!=0)
                                {
                                    markStart = targetDbIdVV.rGetFidStart();
                                    markIncr = targetDbIdVV.rGetFidIncr();
                                    // Only the one confirmed row is changed here, and the line
                                    // channels are written back straight away.
                                    CDU.ModFidRange(targetDb, targetGroupSymb, markStart, markIncr, j, 1, 1);
                                    targetIdVV.SetInt(dataIdx, -2147483647);
                                    anomVV.SetReal(dataIdx, -1e+32);
                                    db.PutChanVV(lineSymb, targetIdChan, targetIdVV);
                                    db.PutChanVV(lineSymb, anomChan, anomVV);
                                }
                                targetRemoved = true;
                                break;
                            }
                        }
                    }
                }

                // Shown when no marked row matched a target-group ID, or when the point search
                // found no matching target before stopping.
                if (!targetRemoved)
                    CSYS.DisplayMessage("Remove Target", "No target was found.");

                targetDb.UnLockSymb(targetDbIdChan);
                targetDb.UnLockSymb(targetGroupSymb);
                if (db.iIsChanValid(rangeChan)==1)
                    db.UnLockSymb(rangeChan);
                db.UnLockSymb(yChan);
                db.UnLockSymb(xChan);
                db.UnLockSymb(anomChan);
                db.UnLockSymb(targetIdChan);
                db.UnLockSymb(lineSymb);
            }
            finally
            {
                // The database is only unlocked if the lock succeeded, since db stays null when an
                // abort happens earlier.
                if (db != null)
                {
                    db.UnLockAllSymb();
                    edb.UnLock();
                }
                if (targetDb != null)
                {
                    targetDb.UnLockAllSymb();
                    targetEdb.UnLock();
                }
                // Each VV is disposed on its own null check because an abort can occur before any
                // of them is created.
                if (targetIdVV != null)
                    targetIdVV.Dispose();
                if (anomVV != null)
                    anomVV.Dispose();
                if (targetDbIdVV != null)
                    targetDbIdVV.Dispose();
                if (xVV != null)
                    xVV.Dispose();
                if (yVV != null)
                    yVV.Dispose();
                if (rangeVV != null)
                    rangeVV.Dispose();
            }
        }
    }
}
