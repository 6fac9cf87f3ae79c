/*
 * Collects a table file and four channel names for a heading correction, then applies it to the
 * selected lines of the current database. Run reads the last-used values from the HEADING
 * settings. When interactive, it fills the channel lists and shows the form, whose OK button calls
 * Execute; otherwise it calls Execute directly with the saved values. Execute checks and locks the
 * channels, corrects each line whose position direction is not the dummy value, then unlocks
 * everything and records the settings as database comments. The database lock taken by the int
 * constructor is released by Execute on success, or by Run's finally block otherwise.
 */
using System;

using Ixritra.DotNetTools;
using Ixritra.DotNetTools.GXNETWindowsForm;

using GeoEngine.Core;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.UXO.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// Summary description for uceheading.
	/// </summary>
	public class uceheading : GXNETWindowsForm
	{
		/// <summary>
		/// These handles are set only by the int constructor, so Run and Execute need the form to
		/// be built that way; with the parameterless constructor m_hDB and m_hEDB stay null.
		/// </summary>
		protected CGXNETCore m_hGxNet;
		protected CEDB m_hEDB;
		protected CDB m_hDB;

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label lbTable;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox tbTable;
		private System.Windows.Forms.Label lbXCh;
		private System.Windows.Forms.Label lbYCh;
		private System.Windows.Forms.Label lbInCh;
		private System.Windows.Forms.Label lbOutCh;
		private System.Windows.Forms.ComboBox cmbXCh;
		private System.Windows.Forms.ComboBox cmbYCh;
		private System.Windows.Forms.ComboBox cmbInCh;
		private System.Windows.Forms.ComboBox cmbOutCh;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.OpenFileDialog OpenFileDialog;

		protected string m_szDirectory = "";

		/// <summary>
		/// These five settings are read from the HEADING defaults in Run, replaced by the OK
		/// handler and written back to HEADING after the dialog closes.
		/// </summary>
		protected string szXCh = "";
		protected string szYCh = "";
		protected string szInCh = "";
		protected string szOutCh = "";
		protected string szTable = "";

		public uceheading()
		{
			InitializeComponent();			
		}

		public uceheading(int i) : this()
		{
			// The int is wrapped as the native GX handle, and the current database is locked here
			// and stays locked until Execute or Run releases it.
			m_hGxNet = new CGXNETCore( (IntPtr)i );
			m_hEDB = CEDB.Current();
			m_hDB = m_hEDB.Lock();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmbXCh = new System.Windows.Forms.ComboBox();
			this.lbXCh = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.tbTable = new System.Windows.Forms.TextBox();
			this.lbTable = new System.Windows.Forms.Label();
			this.lbYCh = new System.Windows.Forms.Label();
			this.cmbYCh = new System.Windows.Forms.ComboBox();
			this.lbInCh = new System.Windows.Forms.Label();
			this.cmbInCh = new System.Windows.Forms.ComboBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lbOutCh = new System.Windows.Forms.Label();
			this.cmbOutCh = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Enabled = false;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(72, 161);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(60, 21);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(161, 161);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 21);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// cmbXCh
			// 
			this.cmbXCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbXCh.Location = new System.Drawing.Point(87, 48);
			this.cmbXCh.Name = "cmbXCh";
			this.cmbXCh.Size = new System.Drawing.Size(160, 21);
			this.cmbXCh.TabIndex = 3;
			this.cmbXCh.TextChanged += new System.EventHandler(this.cmbXCh_TextChanged);
			// 
			// lbXCh
			// 
			this.lbXCh.Location = new System.Drawing.Point(27, 46);
			this.lbXCh.Name = "lbXCh";
			this.lbXCh.Size = new System.Drawing.Size(59, 24);
			this.lbXCh.TabIndex = 4;
			this.lbXCh.Text = "X Channel:";
			this.lbXCh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbTable
			// 
			this.tbTable.Location = new System.Drawing.Point(87, 24);
			this.tbTable.Name = "tbTable";
			this.tbTable.Size = new System.Drawing.Size(160, 21);
			this.tbTable.TabIndex = 5;
			this.tbTable.TextChanged += new System.EventHandler(this.tbTable_TextChanged);
			// 
			// lbTable
			// 
			this.lbTable.Location = new System.Drawing.Point(29, 21);
			this.lbTable.Name = "lbTable";
			this.lbTable.Size = new System.Drawing.Size(56, 24);
			this.lbTable.TabIndex = 6;
			this.lbTable.Text = "Table File:";
			this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbYCh
			// 
			this.lbYCh.Location = new System.Drawing.Point(27, 70);
			this.lbYCh.Name = "lbYCh";
			this.lbYCh.Size = new System.Drawing.Size(60, 24);
			this.lbYCh.TabIndex = 8;
			this.lbYCh.Text = "Y Channel:";
			this.lbYCh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbYCh
			// 
			this.cmbYCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYCh.Location = new System.Drawing.Point(87, 72);
			this.cmbYCh.Name = "cmbYCh";
			this.cmbYCh.Size = new System.Drawing.Size(160, 21);
			this.cmbYCh.TabIndex = 7;
			this.cmbYCh.TextChanged += new System.EventHandler(this.cmbYCh_TextChanged);
			// 
			// lbInCh
			// 
			this.lbInCh.Location = new System.Drawing.Point(23, 94);
			this.lbInCh.Name = "lbInCh";
			this.lbInCh.Size = new System.Drawing.Size(64, 24);
			this.lbInCh.TabIndex = 10;
			this.lbInCh.Text = "In Channel:";
			this.lbInCh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbInCh
			// 
			this.cmbInCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInCh.Location = new System.Drawing.Point(87, 96);
			this.cmbInCh.Name = "cmbInCh";
			this.cmbInCh.Size = new System.Drawing.Size(160, 21);
			this.cmbInCh.TabIndex = 9;
			this.cmbInCh.TextChanged += new System.EventHandler(this.cmbInCh_TextChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(247, 24);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(27, 21);
			this.btnBrowse.TabIndex = 11;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lbOutCh
			// 
			this.lbOutCh.Location = new System.Drawing.Point(16, 121);
			this.lbOutCh.Name = "lbOutCh";
			this.lbOutCh.Size = new System.Drawing.Size(71, 21);
			this.lbOutCh.TabIndex = 13;
			this.lbOutCh.Text = "Out Channel:";
			this.lbOutCh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbOutCh
			// 
			this.cmbOutCh.Location = new System.Drawing.Point(87, 120);
			this.cmbOutCh.Name = "cmbOutCh";
			this.cmbOutCh.Size = new System.Drawing.Size(160, 21);
			this.cmbOutCh.TabIndex = 12;
			this.cmbOutCh.TextChanged += new System.EventHandler(this.cmbOutCh_TextChanged);
			// 
			// uceheading
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(292, 194);
			this.Controls.Add(this.lbOutCh);
			this.Controls.Add(this.cmbOutCh);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.lbInCh);
			this.Controls.Add(this.cmbInCh);
			this.Controls.Add(this.lbYCh);
			this.Controls.Add(this.cmbYCh);
			this.Controls.Add(this.lbTable);
			this.Controls.Add(this.tbTable);
			this.Controls.Add(this.lbXCh);
			this.Controls.Add(this.cmbXCh);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.HelpButton = true;
			this.Name = "uceheading";
			this.Text = "SELLANO Testing GX.NET";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.btnHelp_Click);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// This method is executed when the GX is being run.
		/// </summary>
		[CGXAttribute("")]
		public void Run()
		{
			/* Get defaults */
			CSYS.GtString("HEADING", "TABLE",  ref szTable);
			CSYS.GtString("HEADING", "X",  ref szXCh);
			CSYS.GtString("HEADING", "Y",  ref szYCh);
			CSYS.GtString("HEADING", "IN",  ref szInCh);
			CSYS.GtString("HEADING", "OUT",  ref szOutCh);

			// Batch runs skip the form and use the saved defaults unchanged.
			if (CSYS.iInteractive() == 1)
			{
				try
				{
					// Get the Symbol list
					CLST hLst = CLST.Create (4096);
					// The symbol type argument 2 matches the one Execute uses to look up each
					// channel, so every listed name can be found there.
					m_hDB.SymbLST(hLst, 2);
					hLst.Sort(0,0);
					// All four combo boxes get the same sorted list, so any channel can fill any
					// role and distinctness is checked only later in Execute.
					for (int i = 0; i < hLst.iSize(); i++)
					{
						string szName="";
						hLst.GtItem (0, i, ref szName);
						cmbXCh.Items.Add(szName);
						cmbYCh.Items.Add(szName);
						cmbInCh.Items.Add(szName);
						cmbOutCh.Items.Add(szName);
					}	
						
					//get working directory
					CSYS.IGetPath(121, ref m_szDirectory);

					// get file name & directory
					try
					{
						// An empty or malformed saved path throws here, and the catch keeps the
						// directory fetched just above.
						m_szDirectory = System.IO.Path.GetDirectoryName(szTable);
					}
					catch
					{}
					// The text box shows only the file name, while szTable keeps the full path for
					// the OK handler to fall back on.
					tbTable.Text = System.IO.Path.GetFileName(szTable);
					// A saved name that is not in the list leaves the selection unchanged, and the
					// OK button stays disabled until every field has text.
					cmbXCh.SelectedItem = szXCh;
					cmbYCh.SelectedItem = szYCh;
					cmbInCh.SelectedItem = szInCh;
					cmbOutCh.SelectedItem = szOutCh;
					
					ShowDialog();

					// The settings are written back whether the dialog ended by OK or Cancel. A
					// table picked through Browse is therefore saved even when nothing ran.
					CSYS.SetString("HEADING", "TABLE",  szTable);
					CSYS.SetString("HEADING", "X",  szXCh);
					CSYS.SetString("HEADING", "Y",  szYCh);
					CSYS.SetString("HEADING", "IN",  szInCh);
					CSYS.SetString("HEADING", "OUT",  szOutCh);
				}
				catch(Exception Ex)
				{
					System.Windows.Forms.MessageBox.Show("Failed to initialize GX.NET dialog (" + Ex.Message + ")");
				}
				finally
				{
					// A cancelled dialog leaves the lock taken in the constructor.
					if (m_hEDB.iIsLocked() == 1)
						m_hEDB.UnLock();
				}
			}
			else
			{
				// Without a dialog the settings are the saved HEADING defaults.
				try
				{
					Execute();
					this.Close();
				}
				finally
				{
					// An abort in Execute leaves the lock taken in the constructor.
					if (m_hEDB.iIsLocked() == 1)
						m_hEDB.UnLock();
				}
			}
		}

		/// <summary>
		/// Runs the heading correction on the selected lines
		/// </summary>
		private void Execute()
		{
			// This buffer is reused for each line's name on the progress caption.
			string szSymbol="";

			/* Get X channel symbol */
			if (m_hDB.iExistSymb(szXCh, 2) == 0) CSYS.Abort("Input X channel does not exist.");
			// Existence is checked before FindSymb so that a missing channel aborts with a
			// readable message.
			int hXSymb = m_hDB.FindSymb (szXCh, 2);

			/* Get Y channel symbol */
			if (m_hDB.iExistSymb(szYCh, 2) == 0) CSYS.Abort("Input Y channel does not exist.");
			int hYSymb = m_hDB.FindSymb (szYCh, 2);

			/* Get input symbol */
			if (m_hDB.iExistSymb(szInCh, 2) == 0) CSYS.Abort("Input data channel does not exist.");
			int hInSymb = m_hDB.FindSymb (szInCh, 2);
			
			/* Create or duplicate output symbol */
			if (m_hDB.iExistSymb(szOutCh, 2) == 0) m_hDB.DupSymbNoLock(hInSymb, szOutCh);
			// A name typed in the Out combo that does not yet exist becomes a new channel
			// duplicated from the input channel.
			int hOutSymb = m_hDB.FindSymb (szOutCh, 2);

			/* Load the Table */
			CSYS.ProgName("Loading \"" + szTable + "\"", 1);
			// The distinctness checks below run after the output channel may have been created, so
			// an abort there can leave that new channel in the database.
			CTB hTable = CTB.Create(szTable);

			/* Make sure things were entered properly */
			if (hXSymb == hYSymb) CSYS.Abort("X and Y Reference Channels must be different.");
			if (hXSymb == hInSymb || hYSymb == hInSymb) CSYS.Abort("Input Channel must be different from BOTH Reference Channels.");
			if (hXSymb == hOutSymb || hYSymb == hOutSymb) CSYS.Abort("Output Channel must be different from BOTH Reference Channels.");

			/* Lock channels */
			m_hDB.LockSymb (hXSymb, 0, 0);
			m_hDB.LockSymb (hYSymb, 0, 0);
			// Input and output may be the same channel; it is then locked once, by the output lock
			// below, and unlocked once at the end.
			if (hInSymb != hOutSymb)
				m_hDB.LockSymb (hInSymb, 0, 0);
			// The output channel gets mode argument 1, while the reference and input channels get
			// 0.
			m_hDB.LockSymb (hOutSymb, 1, 0);	

			/* Reset progress */
			int iCurrentline = 0;
			// The count of selected lines sizes the progress bar.
			int iCount = m_hDB.iCountSelLines();
			CSYS.Progress(1);
			CSYS.ProgName("Heading correction", 1);

			/* Loop throught selected lines */
			int hLine = m_hDB.FirstSelLine();
			// The loop ends when NextSelLine hands back a handle that is no longer valid.
			while ((m_hDB.iIsLineValid (hLine)==1))
			{
				// Each line symbol is locked only long enough to read its name for the progress
				// caption.
				m_hDB.LockSymb (hLine,1,0);
				m_hDB.IGetSymbName (hLine, ref szSymbol);
				m_hDB.UnLockSymb (hLine);
				
				/* Update Progress */				
				CSYS.ProgName("heading line: "+szSymbol,0);
				// Progress is reported before the counter moves, so the third line shows 2 of
				// iCount.
				CSYS.ProgUpdateL (iCurrentline, iCount);

				/* Calculate Positional Direction */
				double dPDir = CDU.rDirection (m_hDB, hLine, hXSymb, hYSymb);

				/* Check to se if it was not dummied */
				if (dPDir != -1.0e32)
				{
					/* Call Heading function */
					CUSACE.Head_DU (m_hDB, hLine, hInSymb, hOutSymb, hTable, dPDir);
				}
				
				/* Go to next line */
				hLine = m_hDB.NextSelLine(hLine);
				iCurrentline++;
			}

			// Make sure that the meta-data on the output channel comes from the input channel
			m_hDB.EasyMakerSymb (hOutSymb, "Heading correction", "UCEHEADING;");

			/* Unlock channels */
			if (hInSymb != hOutSymb)
				m_hDB.UnLockSymb (hInSymb);
			// The unlocks mirror the locks above, including skipping a separate input unlock when
			// input and output coincide.
			m_hDB.UnLockSymb (hOutSymb);
			m_hDB.UnLockSymb (hXSymb);
			m_hDB.UnLockSymb (hYSymb);

			/* Reset progress */
			CSYS.Progress(0);

			/* Database comments */
			m_hDB.AddTimeComment("UCEHEADING GX (Correct heading error)", 0);
			// These comments record the exact table path and channel names used, so the database
			// shows how its output channel was made.
			m_hDB.AddComment("Heading table", szTable, 1);
			m_hDB.AddComment("X channel", szXCh, 1);
			m_hDB.AddComment("Y channel", szYCh, 1);
			m_hDB.AddComment("Input channel", szInCh, 1);
			m_hDB.AddComment("Output channel", szOutCh, 1);

			// The database lock was taken in the constructor that takes an int handle. When an
			// abort stops Execute before this point, or the dialog is cancelled, Run releases it.
			m_hEDB.UnLock();
		}

		protected class ListItem
		{
			public string m_szText;
			public int m_szValue;
			
			public ListItem (string szText, int szValue)
			{
				m_szText = szText;
				m_szValue = szValue;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// tbTable usually holds only a file name, which File.Exists resolves against the
			// current directory. When that fails, the full path already in szTable is used, and
			// the run aborts only if that file is missing too.
			try {
				// Get selected Table file
				if (System.IO.File.Exists(tbTable.Text.Trim()))
					szTable = tbTable.Text.Trim();
				else if (!System.IO.File.Exists(szTable)) CSYS.Abort("Could not find Table file.");

				// Get the selected X reference channel
				szXCh = cmbXCh.Text.Trim();
				// For the drop-down-list combos Text is the selected item, while the Out combo can
				// also hold a typed name.
				szYCh = cmbYCh.Text.Trim();
				szInCh = cmbInCh.Text.Trim();
				szOutCh = cmbOutCh.Text.Trim();

				Execute();
				// The form closes only after Execute finishes without an abort.
				this.Close();
			} 
			catch (Exception Ex) 
			{
				// On failure the form stays open, and the GX error is cleared so the user can
				// change settings and press OK again.
				System.Windows.Forms.MessageBox.Show(Ex.Message);
				CSYS.iClearErrAP();
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			try {
				// A fresh dialog is created on each click and replaces the field's previous one.
				OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
				OpenFileDialog.DefaultExt = "tbl";
				// A name that does not exist passes this dialog but is rejected by the iFileExist
				// check below.
				OpenFileDialog.CheckFileExists = false;
				OpenFileDialog.CheckPathExists = true;
				OpenFileDialog.ValidateNames = true;
				OpenFileDialog.Filter = "Heading Table (*.tbl)|*.tbl";
				OpenFileDialog.RestoreDirectory = true;

				if (tbTable.Text.Length > 0 )
				{
					// set filename in open file dlg
					OpenFileDialog.FileName = System.IO.Path.GetFileName(tbTable.Text);
					OpenFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(tbTable.Text);
					// A bare file name yields an empty directory here, e.g. "survey.tbl" gives "",
					// so the start folder falls back to the path from IGetPath(0) or to the
					// current directory.
					if ((System.IO.Path.GetDirectoryName(tbTable.Text) == null) || (OpenFileDialog.InitialDirectory.Length == 0))
					{
						string szTemp="";
						CSYS.IGetPath(0, ref szTemp);
						if (szTemp.ToString().Length>0)
						{
							OpenFileDialog.InitialDirectory = szTemp.ToString();
						}
						else
						{
							OpenFileDialog.InitialDirectory = "." + "\\";
						} 
					}
				}
				
				System.Windows.Forms.DialogResult hdlgResult;
				hdlgResult = OpenFileDialog.ShowDialog();	

				// process file selection
				if (System.Windows.Forms.DialogResult.OK == hdlgResult)
				{
					tbTable.Text = System.IO.Path.GetFileName(OpenFileDialog.FileName).Trim();
					// szTable takes the full path at once, so it still holds the chosen file if
					// either check below aborts.
					szTable = OpenFileDialog.FileName;
					if(CSYS.iFileExist(szTable) == 0)
					{
						CSYS.Abort("Could not find chosen file.");
					}

					// make sure the file is not read only
					if ((System.IO.File.GetAttributes(szTable) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) 
					{
						// Read-only files are refused here, and the abort is shown by this
						// method's catch.
						CSYS.Abort("The chosen file is Read-Only - Please try again.");
					}
				}
			}
			catch (Exception Ex)
			{
				System.Windows.Forms.MessageBox.Show("Error browsing for Map file."+Ex.Message,"UCEHEADING", 
					System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}			
		}

		/// <summary>
		/// This member function is used to
		/// set the state of the OK buttons on Dlg
		/// </summary>
		/// <returns>bool</returns>
		private bool isValidEntries()
		{
			// OK is allowed only when the table box and all four channel fields are non-empty; the
			// names are not checked against the database here.
			if (tbTable.Text.Length > 0 && cmbXCh.Text.Length > 0 && cmbYCh.Text.Length > 0 && cmbInCh.Text.Length > 0 && cmbOutCh.Text.Length > 0)
			{
				return true;
			}
			else 
			{
				return false;
			}
		}

		private void tbTable_TextChanged(object sender, System.EventArgs e)
		{
			// Every text field runs this same check, so the OK button follows whichever field
			// changed last.
			if (isValidEntries())
			{
				btnOK.Enabled = true;
			} 
			else
			{
				btnOK.Enabled = false;
			}
		}

		private void cmbXCh_TextChanged(object sender, System.EventArgs e)
		{
			if (isValidEntries())
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}

		private void cmbYCh_TextChanged(object sender, System.EventArgs e)
		{
			if (isValidEntries())
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}

		private void cmbInCh_TextChanged(object sender, System.EventArgs e)
		{
			if (isValidEntries())
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}

		private void cmbOutCh_TextChanged(object sender, System.EventArgs e)
		{
			// Because this combo accepts typed text, typing a new output name can enable OK
			// without choosing a listed item.
			if (isValidEntries())
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}
	}
}
