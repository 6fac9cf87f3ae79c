/*
 * Runs an external channels-to-grid GX and decides whether it produced output by comparing the
 * last-write times of the _rangrid.con and _bigrid.con control files before and after the run. Run
 * fixes the order: first snapshot, RunGx, second snapshot, then IsRunSuccessful, which reads the
 * gridding method from the CHANTOGRIDS group. SetParams and AddToAccessDb run only when that check
 * passes. SetParams copies the database name, a method label, the cell size, all channel names,
 * the gridded channels and their grid file names into the UCECHANNELSTOGRID group, and
 * AddToAccessDb then launches a recording GX. The four nullable timestamp fields are the only
 * state shared between these steps.
 */
using System;
using System.IO;
using Ixritra.Desktop.GXNet;
using GeoEngine.Core.GXNet;
using System.Windows.Forms;

namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// Only the int constructor creates the CGXNETCore. Dispose releases it under a lock on the
	/// instance and clears the field, so a second call does nothing.
	/// </summary>
	internal class UceChannelsToGrid: IDisposable
	{

		private const string channelsToGridGxGroup = "CHANTOGRIDS";
		CGXNETCore gxNet;
		/// <summary>
		/// The first pair holds write times taken before the GX runs and the second pair holds
		/// those taken after it. Null means the file did not exist at that moment.
		/// </summary>
		private DateTime? rangridConTimeStamp;
		private DateTime? bigridConTimeStamp;
		private DateTime? rangridConTimeStamp2;
		private DateTime? bigridConTimeStamp2;

		private string accessDBPath = string.Empty;


		/// <summary>
		/// default constructor
		/// </summary>
		public UceChannelsToGrid()
		{
		}

		public UceChannelsToGrid(int i)
		{
			// The integer is wrapped as a native handle for the core object.
			gxNet = new CGXNETCore(new IntPtr(i));
		}
	
		/// <summary>
		/// Dispose the object
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
			  if (gxNet != null)
          {
					gxNet.Dispose();
				}
				gxNet = null;
			}
		}

		//*******************************************************
		//** Gx Methods
		//*******************************************************

		//=================================================================
		/// <summary>
		/// Run the API
		/// </summary>
		//=================================================================
		[CGXAttribute("")]
		public void Run()
		{
			try
			{
				// The snapshot must come before RunGx, because a control file that the GX rewrites
				// is only detected as a change in write time.
				this.GetFirstTimeStamp();

				RunGx();

				this.GetSecondTimeStamp();

				if (this.IsRunSuccessful())
				{
					SetParams();
					AddToAccessDb();
				}
			}
			catch (ApplicationException e)
			{
				// An ApplicationException with an empty message ends Run without any dialog.
				if (e.Message.Length > 0)
				{
					uceutils.ShowMessage(e.Message, "UCEACCESSDB",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception e1)
			{
				uceutils.ShowMessage("Failure in UceChannelsToGrid GX.NET (" + e1.Message + ")",
					"UCECHANNELSTOGRID", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void RunGx()
		{
			int retValue = CSYS.iRunGX("geogxnet.dll(Ixritra.GX.GridUtils.ChannelsToGrid;Run)");

			// -1: cancelled, 1: error
			if (retValue == -1)
			{
				CSYS.Cancel();
				return;
			}
			// Any return value other than -1 or 1 counts as a normal finish, and Run goes on to
			// the second snapshot.
			if (retValue == 1)
			{
				CSYS.Abort("Failed to run ChannelsToGrid GX.");
			}
		}

		//Check if the gridding was successful.
		// 1. If gridding method was ranGrid, then _rangrid.con file exists, and date changed
		// 2. If gridding method was biGrid, then _biGrid.con files exists, and date changed.
		private bool IsRunSuccessful()
		{
			bool isRunSucceful = false;

			string griddingMethod = this.GetGriddingMethod();

			if (string.IsNullOrEmpty(griddingMethod))
			{
				return isRunSucceful;
			}

			// The method is matched by prefix, ignoring case. If _rangrid.con was absent before
			// the run and present after it, the run succeeds. If it existed before with an
			// unchanged write time, the run fails.
			if (griddingMethod.StartsWith("ran", StringComparison.InvariantCultureIgnoreCase))
			{

				if (rangridConTimeStamp == null)
				{
					if (rangridConTimeStamp2 != null)
					{
						isRunSucceful = true;
					}
					return isRunSucceful;
				}

				DateTime tmp = rangridConTimeStamp.Value;
				// if it was there before the run and time stamp changed, then choose it
				if (!tmp.Equals(rangridConTimeStamp2.Value))
				{
					isRunSucceful = true;
				}
				return isRunSucceful;
			}

			// try the bigrid
			if (griddingMethod.StartsWith("bi", StringComparison.InvariantCultureIgnoreCase))
			{
				if (bigridConTimeStamp == null)
				{
					if (bigridConTimeStamp2 != null)
					{
						isRunSucceful = true;
					}
					return isRunSucceful;
				}
				// if it existed before run and time stamps changed, then run succeed
				if (!bigridConTimeStamp.Value.Equals(bigridConTimeStamp2.Value))
				{
					isRunSucceful = true;
				}
				return isRunSucceful;
			}
			// A method that starts with neither prefix counts as a failed run.
			return isRunSucceful;
			
		}

		private void GetFirstTimeStamp()
		{
			GetConFilesTimeStamp(out rangridConTimeStamp, out bigridConTimeStamp);
		}
		private void GetSecondTimeStamp()
		{
			GetConFilesTimeStamp(out rangridConTimeStamp2, out bigridConTimeStamp2);
		}

		/// <summary>
		/// These out parameters hide the fields of the same names, so each caller chooses which
		/// pair of fields is filled.
		/// </summary>
		private void GetConFilesTimeStamp(out DateTime? rangridConTimeStamp, out DateTime? bigridConTimeStamp)
		{
			string gxtPath = string.Empty;
			// Both control files are looked for in the folder that CSYS.IGetPath returns for index
			// 0.
			CSYS.IGetPath(0, ref gxtPath);

			string rangridCOnFile = System.IO.Path.Combine(gxtPath, "_rangrid.con");

			rangridConTimeStamp = null;
			// get the _rangrid.con time stamp
			if (File.Exists(rangridCOnFile))
			{
				FileInfo info = new FileInfo(rangridCOnFile);
				rangridConTimeStamp = info.LastWriteTime;
			}
			string bigridCOnFile = System.IO.Path.Combine(gxtPath, "_bigrid.con");

			bigridConTimeStamp = null;
			if (File.Exists(bigridCOnFile))
			{
				FileInfo info2 = new FileInfo(bigridCOnFile);
				bigridConTimeStamp = info2.LastWriteTime;
			}
		}

		private void SetParams()
		{

			CEDB gdb = null;
			CDB params2d = null;
			CLST chanList = null;
			CREG newChannelsReg = null;
			try
			{
				gdb = CEDB.Current();

				string dbName = string.Empty;
				gdb.IGetName(ref dbName);

				// put the db we should use for later.
				CSYS.SetString("UCECHANNELSTOGRID", "GDB", dbName);

				string griddingMethod = GetGriddingMethod();
				// This is an exact comparison that ignores case, unlike the prefix test in
				// IsRunSuccessful. Only "Rangrid" maps to the Minimum Curvature label, and every
				// other value gets the bi-directional label.
				if (string.Compare(griddingMethod, "Rangrid", true) == 0)
				{
					CSYS.SetString("UCECHANNELSTOGRID", "GRIDING_METHOD", "Minimum Curvature");
				}
				else
				{
					CSYS.SetString("UCECHANNELSTOGRID", "GRIDING_METHOD", "Bi-Directional Line Gridding");
				}

				double cellSize = CSYS.rGetReal(channelsToGridGxGroup, "CELL_SIZE_DOUBLE");
				CSYS.SetString("UCECHANNELSTOGRID", "CELL_SIZE", cellSize.ToString());

				// The finally block unlocks the database only when Lock returned an object.
				params2d = gdb.Lock();

				chanList = CLST.Create(4096);
				params2d.ChanLST(chanList);

				System.Text.StringBuilder allChannels = new System.Text.StringBuilder();
				string cur_item = string.Empty; 
				for (int i = 0; i < chanList.iSize(); i++)
				{
					// Column 0 of each list item is read. Channels X, Y and Z give "X,Y,Z," here,
					// and the trailing comma is then cut.
					chanList.GtItem(0, i, ref cur_item);

					allChannels.AppendFormat("{0},", cur_item);
				}
				// remove extra items before delimiter
				allChannels.Length -= 1;
				CSYS.SetString("UCECHANNELSTOGRID", "GDB_CHANNELS", allChannels.ToString());


				string filePref = string.Empty;
				CSYS.GtString(channelsToGridGxGroup, "GRID_PREFIX_STRING", ref filePref);
				string fileSuff = string.Empty;
				CSYS.GtString(channelsToGridGxGroup, "GRID_SUFFIX_STRING", ref fileSuff);


				newChannelsReg = CREG.Create(1024);
				// The register supplies a count and one entry per index, under keys spelled
				// exactly as shown.
				params2d.GetRegSymb(-1, newChannelsReg);
				int count = 0;
				newChannelsReg.GetInt("CHANTOGRIDS_CAHNNEL_COUNT_INT", ref count);

				// get names of grid file names + grided channels in 2d gdb.
				allChannels.Length = 0;
				System.Text.StringBuilder  gridedChansList = new System.Text.StringBuilder();
				for (int i = 0; i < count; i++)
				{
					newChannelsReg.Get("CHANTOGRIDS_CAHNNEL_" + i, ref cur_item);

					// With prefix " g_ ", channel Mag and suffix "_f", this gives "g_Mag_f.grd".
					// The prefix and suffix are trimmed, but the channel name is not.
					allChannels.AppendFormat("{0}{1}{2}.grd,", 
						filePref.Trim(), cur_item, fileSuff.Trim());

					gridedChansList.AppendFormat("{0},", cur_item);
				}
				// remove extra items before delimiter
				if (allChannels.Length > 0)
				{
					allChannels.Length -= 1;
				}
				if (gridedChansList.Length > 0)
				{
					gridedChansList.Length -= 1;
				}
				CSYS.SetString("UCECHANNELSTOGRID", "GRID_NAMES", allChannels.ToString());
				CSYS.SetString("UCECHANNELSTOGRID", "GRIDDED_CHANNELS", gridedChansList.ToString());
			}
			finally
			{
				if (params2d != null)
				{
					gdb.UnLock();
				}
				if (chanList != null)
				{
					chanList.Dispose();
				}
				if (newChannelsReg != null)
				{
					newChannelsReg.Dispose();
				}
			}
		}

		private string GetGriddingMethod()
		{
			string griddingMethod = string.Empty;
			CSYS.GtString(channelsToGridGxGroup, "GRIDING_METHOD", ref griddingMethod);

			return griddingMethod;
		}

		private void AddToAccessDb()
		{
			// tell ACCESSDB which GX to record
			CSYS.SetString("UCEACCESSDB", "GX", "UCECHANNELSTOGRID");
			// The return value of the recording GX is not checked.
			CSYS.iRunGX("geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.UceAccessDb;Run)");

		}

	}
}
