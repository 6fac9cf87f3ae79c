/*
 * Runs the anomaly export dialog through this form's entry point, aborting with any non-empty
 * exception message.
 */
using System;
using System.Windows.Forms;
using Ixritra.GX.Controls;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
	public class UceExportTargetList : BaseForm
	{
		public UceExportTargetList() { }
		public UceExportTargetList(int iGeo) : base(iGeo) { }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		[CGX("")]
		public void Run()
		{
			try
			{
				UceExportAnomalies exportAnomaliesDlg = new UceExportAnomalies();
				exportAnomaliesDlg.Run();
			}
			catch (Exception ex)
			{
				// Exceptions with an empty message end silently.
				if (ex.Message.Length > 0)
					CSYS.Abort(ex.Message);
			}
		}
	}
}
