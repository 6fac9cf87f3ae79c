/*
 * Writes, for each selected line of a database, a new string channel whose values join a prefix
 * channel value, a target ID value and a running number kept separately for each distinct
 * combination. Run either shows the dialog or, when not interactive, copies the saved settings
 * into the controls and calls Execute directly, so both paths read their inputs from the same
 * controls. The database file is always found by combining m_strFileDirectory with the file name
 * in tbTargetDB. Settings live under the UCEGENERATEID group: they are read before the dialog and
 * written back after it closes. RefreshControls and Execute share m_hDB, each opening it and
 * disposing it before returning, and AddToReport logs the inputs when the QC report flag is set.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using Ixritra.DotNetTools.GXNETWindowsForm;

namespace Ixritra.GX.CS.SELLANO
{
	public class ucegenerateid : GXNETWindowsForm
	{
		/// <summary>
		/// Core handle wrapped around the integer passed to the second constructor; Dispose
		/// releases it.
		/// </summary>
		protected CGXNETCore     m_hGxNet;
		protected CLST           hLST;
		protected CEDB           m_hEDB;
		/// <summary>
		/// Handle of the database line being processed by the loop in Execute.
		/// </summary>
		protected int            Line;
		protected CDB            m_hDB;
		
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.OpenFileDialog OpenFileDialog;
		private System.Windows.Forms.Button btnFileBrowse;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbGridCh;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbTargetID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbOutputCh;
        private System.Windows.Forms.TextBox tbTargetDB;
		private System.Windows.Forms.Label label5;


        private string m_strDbName = "";
        private string m_strCurDB;
        private string m_strGrid;
        private string m_strSuff;
        private string m_strStartNumber;
        private string m_strOutput;
   
        /// <summary>
        /// The value of this field is not read by the code shown here.
        /// </summary>
        protected string m_szProfile = "_ucegenerateid.pro";
        protected string sCSV        = "_tmpcsv.csv";

        /// <summary>
        /// Filled by CSYS.IGetPath in Run; it is the fallback folder for the browse dialog when
        /// m_strFileDirectory is empty.
        /// </summary>
        protected string m_strWorkDirectory;
        private string m_strRoot;
        /// <summary>
        /// The timer starts in Run and stops at the end of Execute; AddToReport passes both values
        /// to the report header.
        /// </summary>
        protected double rStartTime;
        protected double rElapsedTime;

        private System.Collections.ArrayList ArrMaxVal = new System.Collections.ArrayList();
        /// <summary>
        /// Folder of the target database, kept apart from the file name in tbTargetDB and saved as
        /// FILEPTH.
        /// </summary>
        private string m_strFileDirectory = "";
		private Ixritra.GX.Controls.EditStringControl txtStartNumber;
        private System.ComponentModel.IContainer components;

		public ucegenerateid()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A handle of 0 from CurrentIfExists means no database is being edited. When one is, its
		/// name is saved in m_strDbName and it is unloaded, so Execute opens the file itself and
		/// reloads it at the end.
		/// </summary>
		public ucegenerateid(int i)
			: this()
		{
			m_hGxNet = new CGXNETCore((IntPtr)i);
			m_hEDB   = CEDB.CurrentIfExists();

			if(m_hEDB.Handle != 0)
			{
				m_hDB = m_hEDB.Lock();
				m_hDB.IGetName(0, ref m_strDbName);
				m_strDbName.Trim();
				m_hEDB.UnLock();
				CEDB.UnLoad(m_strDbName);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The core handle is released even when disposing is false, while the designer
			// components are released only when disposing is true.
			lock(this)
			{
				if(m_hGxNet != null)
					m_hGxNet.Dispose();
				m_hGxNet = null;
			}

			if(disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnFileBrowse = new System.Windows.Forms.Button();
            this.tbTargetDB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbGridCh = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbTargetID = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbOutputCh = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtStartNumber = new Ixritra.GX.Controls.EditStringControl();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(84, 175);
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
            this.btnCancel.Location = new System.Drawing.Point(171, 175);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 21);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnFileBrowse
            // 
            this.btnFileBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFileBrowse.Location = new System.Drawing.Point(269, 20);
            this.btnFileBrowse.Name = "btnFileBrowse";
            this.btnFileBrowse.Size = new System.Drawing.Size(27, 21);
            this.btnFileBrowse.TabIndex = 19;
            this.btnFileBrowse.Text = "...";
            this.btnFileBrowse.Click += new System.EventHandler(this.btnFileBrowse_Click);
            // 
            // tbTargetDB
            // 
            this.tbTargetDB.Location = new System.Drawing.Point(109, 20);
            this.tbTargetDB.Name = "tbTargetDB";
            this.tbTargetDB.Size = new System.Drawing.Size(160, 21);
            this.tbTargetDB.TabIndex = 18;
            this.tbTargetDB.TextChanged += new System.EventHandler(this.tbTargetDB_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 20;
            this.label2.Text = "Target database:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbGridCh
            // 
            this.cmbGridCh.Location = new System.Drawing.Point(109, 44);
            this.cmbGridCh.Name = "cmbGridCh";
            this.cmbGridCh.Size = new System.Drawing.Size(160, 21);
            this.cmbGridCh.TabIndex = 21;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 12);
            this.label1.TabIndex = 22;
            this.label1.Text = "Prefix channel:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbTargetID
            // 
            this.cmbTargetID.Location = new System.Drawing.Point(109, 68);
            this.cmbTargetID.Name = "cmbTargetID";
            this.cmbTargetID.Size = new System.Drawing.Size(160, 21);
            this.cmbTargetID.TabIndex = 23;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(9, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 12);
            this.label3.TabIndex = 24;
            this.label3.Text = "TargetID channel:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 121);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 12);
            this.label4.TabIndex = 26;
            this.label4.Text = "Output channel:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbOutputCh
            // 
            this.cmbOutputCh.Location = new System.Drawing.Point(109, 116);
            this.cmbOutputCh.Name = "cmbOutputCh";
            this.cmbOutputCh.Size = new System.Drawing.Size(160, 21);
            this.cmbOutputCh.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 12);
            this.label5.TabIndex = 38;
            this.label5.Text = "Start number:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStartNumber
            // 
            this.txtStartNumber.DefaultValue = "";
            this.txtStartNumber.ErrorProviderBuddy = this.txtStartNumber;
            this.txtStartNumber.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtStartNumber.Location = new System.Drawing.Point(109, 92);
            this.txtStartNumber.MaximumLength = 32;
            this.txtStartNumber.Name = "txtStartNumber";
            this.txtStartNumber.Size = new System.Drawing.Size(160, 21);
            this.txtStartNumber.TabIndex = 39;
            this.txtStartNumber.UsePasswordChars = false;
            // 
            // ucegenerateid
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(315, 209);
            this.Controls.Add(this.txtStartNumber);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbOutputCh);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbTargetDB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbTargetID);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbGridCh);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnFileBrowse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.HelpButton = true;
            this.Name = "ucegenerateid";
            this.Text = "Generate Combined ID";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.btnHelp_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#region RUN METHOD, MAIN PROGRAM EXECUTION METHOD

        [CGXAttribute("")]
		public void Run()
		{
			// Starts the timer; Execute calls iGetTimer with 0 at the end to get the elapsed time
			// for the report.
			CSYS.iGetTimer(1,ref rStartTime,ref rElapsedTime);

			if (CSYS.iInteractive()==1)
			{
				try
				{
					CSYS.GtString("UCEGENERATEID", "CURDB", ref m_strCurDB);
					CSYS.GtString("UCEGENERATEID", "GRDCHAN", ref m_strGrid);
					CSYS.GtString("UCEGENERATEID", "SUFCHAN", ref m_strSuff);
					CSYS.GtString("UCEGENERATEID", "STARTNUMBER", ref m_strStartNumber);
					CSYS.GtString("UCEGENERATEID", "OUTCHAN", ref m_strOutput);
					CSYS.GtString("UCEGENERATEID", "FILEPTH", ref m_strFileDirectory);
					CSYS.IGetPath(0, ref m_strWorkDirectory);

					// With no saved database but a current one from the constructor, the current
					// database's full path becomes the default, provided that file exists.
					if (m_strCurDB.Length == 0 && m_strDbName.Length > 0)
					{
                        m_strDbName = Path.Combine(m_strWorkDirectory, m_strDbName);
                        m_strFileDirectory = Path.GetDirectoryName(m_strDbName);

						if (File.Exists(m_strDbName))
						{
							CSYS.SetString("UCEGENERATEID", "CURDB", m_strDbName);
							CSYS.GtString("UCEGENERATEID", "CURDB", ref m_strCurDB);
                            m_strFileDirectory = Path.GetDirectoryName(m_strCurDB);
                            m_strRoot = Path.GetPathRoot(m_strCurDB);
						}
					}

                    // CURDB may hold a full path (set above) or only a file name (saved after the
                    // dialog). Path.Combine returns a rooted second argument unchanged, so both
                    // forms resolve.
                    if (m_strCurDB.Length > 0 && CSYS.iFileExist(Path.Combine(m_strFileDirectory, m_strCurDB.Trim())) == 1)
					{
                        tbTargetDB.Text = Path.GetFileName(m_strCurDB);
						RefreshControls();
					}

					ShowDialog();

					// These are saved whether the dialog closed with OK or Cancel. CURDB gets only
					// the file name, and FILEPTH gets its folder.
					CSYS.SetString("UCEGENERATEID", "CURDB", tbTargetDB.Text);
					CSYS.SetString("UCEGENERATEID", "GRDCHAN", cmbGridCh.Text.Trim());
					CSYS.SetString("UCEGENERATEID", "SUFCHAN", cmbTargetID.Text.Trim());
					CSYS.SetString("UCEGENERATEID", "STARTNUMBER", txtStartNumber.Text.Trim());
					CSYS.SetString("UCEGENERATEID", "OUTCHAN", cmbOutputCh.Text.Trim());
					CSYS.SetString("UCEGENERATEID", "FILEPTH", m_strFileDirectory.Trim());
				}
				catch(Exception e)
				{
					MessageBox.Show("Failed to initialize GX.NET dialog (" + e.Message + ")");
				}
			}
			else // (CSYS.iInteractive()==0)
			{
				try
				{
					// The batch path fills the controls from the saved settings because Execute
					// reads every input from the controls.
					CSYS.GtString("UCEGENERATEID", "CURDB", ref m_strCurDB);
                    if (!String.IsNullOrEmpty(m_strCurDB))
						tbTargetDB.Text = m_strCurDB.Trim();
					CSYS.GtString("UCEGENERATEID", "GRDCHAN", ref m_strGrid);
                    if (!String.IsNullOrEmpty(m_strGrid))
						cmbGridCh.Text = m_strGrid.Trim();
					CSYS.GtString("UCEGENERATEID", "SUFCHAN", ref m_strSuff);
                    if (!String.IsNullOrEmpty(m_strSuff))
						cmbTargetID.Text = m_strSuff.Trim();
					CSYS.GtString("UCEGENERATEID", "STARTNUMBER", ref m_strStartNumber);
                    if (!String.IsNullOrEmpty(m_strStartNumber))
						txtStartNumber.Text = m_strStartNumber.Trim();
					CSYS.GtString("UCEGENERATEID", "OUTCHAN", ref m_strOutput);
                    if (!String.IsNullOrEmpty(m_strOutput))
						cmbOutputCh.Text = m_strOutput.Trim();
					// Execute combines this folder with the CURDB file name, so FILEPTH must have
					// been saved by an earlier interactive run.
					CSYS.GtString("UCEGENERATEID", "FILEPTH", ref m_strFileDirectory);
					
					Execute();
				}
                catch (Exception e)
                {
					CSYS.Abort(e.Message);
                }
			}
		}

		/// <summary>
		/// chk stays 1 only while every check passes; the checks run in order, and the first
		/// failure shows its message and skips the rest.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int chk = 1;

			try
			{
				m_strStartNumber = txtStartNumber.Text.Trim();
				if (!m_strStartNumber.Equals(""))
				{
					// An empty start number skips this test. Otherwise, a value that iScanI
					// returns as -2147483647, or any value that is zero or negative, is rejected.
					if ((CSTR.iScanI(m_strStartNumber) == -2147483647) || (CSTR.iScanI(m_strStartNumber) <= 0))
					{
						MessageBox.Show("Invalid Start Number, Start Number must be a positive integer.");
						chk = 0;
					}
				}
				
				if ((chk == 1) && (cmbOutputCh.Text.Trim() == ""))
				{
					MessageBox.Show("Please enter an output channel name.");
					chk = 0;
				}

				// Writing into the prefix channel would not work, because Execute deletes an
				// existing output channel before reading the input channels.
				if ((chk == 1) && (CSTR.iStrcmp((cmbGridCh.Text.Trim()), (cmbOutputCh.Text.Trim()), 0) == 0))
                {
					CSYS.DisplayMessage("UCEGENERATEID", "Output channal name should not be the same as Grid channel name!");
                    chk = 0;
                }

				if (chk==1)
				{
					// Any exception from Execute is caught below and the dialog stays open; Close
					// runs only on success.
					Execute();

					this.Close();
				}
			}
			catch(Exception excp)
			{
				MessageBox.Show(excp.Message);
				CSYS.iClearErrAP();
			}
		}

        void btnHelp_Click(object sender, EventArgs e)
		{
			try 
			{
                CSYS.DisplayHelp("geocsusace_gxnet", "IXRITRA_GX_CS_SELLANO_UCEGENERATEID_RUN");
			}
			catch (Exception excp)
			{
				MessageBox.Show("Error launching help topic for GXNAME (" + excp.Message + ")");
			}
		}

        private void btnFileBrowse_Click(object sender, System.EventArgs e)
        {
			try
			{
				OpenFileDialog.DefaultExt       = "gdb";
				OpenFileDialog.CheckFileExists  = false;   
				OpenFileDialog.CheckPathExists  = true;  
				OpenFileDialog.ValidateNames    = true; 
				OpenFileDialog.Filter           = "Ixritra Database (*.gdb)|*.gdb";
				OpenFileDialog.RestoreDirectory = true;
                OpenFileDialog.FileName = Path.GetFileName(tbTargetDB.Text.Trim());
				// The saved folder is used first, then the work folder. If the work folder is null
				// or the chosen folder is empty, the path is asked for again, and C:\ is the last
				// fallback.
				OpenFileDialog.InitialDirectory = m_strFileDirectory.Length > 0 ? m_strFileDirectory : m_strWorkDirectory;
 
				if (m_strWorkDirectory == null || OpenFileDialog.InitialDirectory.Length == 0)
				{
				  string szPath = "";
				  CSYS.IGetPath(0, ref szPath);					
					
				  if (szPath.ToString().Length > 0)
					OpenFileDialog.InitialDirectory = szPath.ToString();
				  else
				    OpenFileDialog.InitialDirectory = @"C:\";
				}
 
				DialogResult dlgresult;
                dlgresult = OpenFileDialog.ShowDialog();
 
				if (dlgresult == DialogResult.OK)
				{  
					m_strFileDirectory = Path.GetDirectoryName(OpenFileDialog.FileName);
                    // Setting Text raises tbTargetDB_TextChanged, which refills the channel lists
                    // if the file exists in the new folder.
                    tbTargetDB.Text = Path.GetFileName(OpenFileDialog.FileName);
                }
			}
			catch(Exception excp)
			{
				MessageBox.Show("Error browseing for file (" + excp.Message + ")");
			}
		}

		private void Execute()
		{
			int grid          = -1;
			int suff          = -1;
			int outchan       = -1;
			// Set to 1 when no prefix channel is given. The grid channel is then used only to set
			// the number of rows per line, and its values are never read.
			int grd_suff_only =  0;
			String cGrid      = null;
			String cSuff      = null;
			String cOutput    = null;
			string output     = null;
			string outChan    = cmbOutputCh.Text.Trim();

            int iSuffType     = -1;
			CVV grid_VV;
			CVV suff_VV = null;
			CVV output_VV;

            System.Collections.ArrayList strGrd = new System.Collections.ArrayList();
            System.Collections.ArrayList strStart = new System.Collections.ArrayList();

			try
			{


				m_hDB = CDB.Open(Path.Combine(m_strFileDirectory, tbTargetDB.Text.Trim()), "SUPER", "");

				if (cmbGridCh.Text.Trim().Length > 0)
				{
                    if (m_hDB.iExistSymb(cmbGridCh.Text.Trim(), 2) == 0)
                        CSYS.Abort("Grid Channel does not exist.");

    				grid = m_hDB.FindChan(cmbGridCh.Text.Trim());
				}
                else
                {
        			grd_suff_only = 1;
                }

				if (grid == -1)
				{
		            // With no prefix channel chosen, the first channel returned by GetXYZChanSymb
		            // supplies the row count for each line.
		            grid = m_hDB.GetXYZChanSymb(0);
				    if (grid == -1)
				    {
						MessageBox.Show("Can not create array to read in group length information.");

						m_hDB.Dispose();
					    CSYS.iClearErrAP();
                        CSYS.Terminate("ucegenerateid");
			        }
				}

				// iSuffType is reused here for the grid channel's type, so grid_VV holds values of
				// that channel's own type.
				iSuffType = m_hDB.iGetChanType(grid);
				grid_VV = CVV.CreateExt(iSuffType, 0);

                if (grid_VV.bIsNull())
				{
					MessageBox.Show("Can not create array to read in grid information.");

					m_hDB.Dispose();
					CSYS.iClearErrAP();
                    CSYS.Terminate("ucegenerateid");
				}
				

				if (cmbTargetID.Text.Trim().Length > 0)
				{
					if (m_hDB.iExistSymb(cmbTargetID.Text.Trim(), 2) == 0)
						CSYS.Abort("TargetID Channel does not exist.");
				}


				// A TargetID name that does not exist has already aborted above, so the else
				// branch below is reached only with an empty name.
				if (cmbTargetID.Text.Trim().Length > 0)
				{
                    if (m_hDB.iExistSymb(cmbTargetID.Text.Trim(), 2) == 1)
					{
						suff = m_hDB.FindChan(cmbTargetID.Text.Trim());
					    iSuffType = m_hDB.iGetChanType(suff);
						suff_VV = CVV.CreateExt(iSuffType, 0);	

                        if (suff_VV.bIsNull())
						{
							MessageBox.Show("Can not create array to read in amplitude information.");

							m_hDB.Dispose();
							CSYS.iClearErrAP();
							CSYS.Terminate("ucegenerateid");
						}

					}
					else
					{
						suff = -1;
						iSuffType = -1;
					}		
				}

                // delete the output channel if it already exists
				if (m_hDB.iExistSymb(cmbOutputCh.Text.Trim(), 2) != 0)
				{
					outchan = m_hDB.FindChan(cmbOutputCh.Text.Trim());
					m_hDB.LockSymb(outchan, 1, 0);
					m_hDB.DeleteSymb(outchan);
				}

				// The input channels stay locked for the whole loop and are unlocked after it.
				m_hDB.LockSymb(grid, 1, -1);
				if (suff != -1)
					m_hDB.LockSymb(suff, 1, -1);

				// output_VV below is created with the same type argument, -256, so each line's
				// values match the new channel.
				m_hDB.CreateSymb(outChan, 2, 0, -256);
				outchan = m_hDB.FindChan(cmbOutputCh.Text.Trim());
				m_hDB.LockSymb(outchan, 1, 0);
				m_hDB.Commit();

			    output_VV = CVV.Create(-256, 0);

                if (output_VV.bIsNull())
				{
					MessageBox.Show("Can not create array to write out Generated target IDs.");

					m_hDB.Dispose();
					CSYS.iClearErrAP();
                    CSYS.Terminate("ucegenerateid");
				}


				m_strStartNumber = txtStartNumber.Text.Trim();
				int NewVal = 0;
				// Scanned once. A negative result turns numbering off, and the output is then the
				// combination alone.
				int iScan  = CSTR.iScanI(m_strStartNumber);
				int iStart;
			
				Line = m_hDB.FirstSelLine();
				while (m_hDB.iIsLineValid(Line) == 1)
				{
					m_hDB.LockSymb(Line, 1, -1);
					m_hDB.GetChanVV(Line, grid, grid_VV);
					if (suff != -1)
						m_hDB.GetChanVV(Line, suff, suff_VV);

					// The output has as many rows as the grid channel on this line, and the row
					// loop reads the TargetID values at the same indices.
					output_VV.SetLen(grid_VV.iLength());

					for (int i = 0; i < grid_VV.iLength(); i++)
					{

						cSuff = "";

						cGrid = "";
						cOutput = "";
						output = "";

                        if (grd_suff_only == 0)
						    grid_VV.IGetString(i, ref cGrid);

						if (suff != -1)
							suff_VV.IGetString(i, ref cSuff);
						
						NewVal = -1;
						// If both values are empty, output stays "", so every row with neither
						// value shares a single numbering entry.
						if (cGrid.Equals(""))
							output = cSuff;

                        if (cSuff.Equals(""))
							output = cGrid;

                        if (!cGrid.Equals("") && !cSuff.Equals(""))
							output = cGrid + "_" + cSuff;

							// Only the assignment above depends on the if; this search and the
							// code that follows run for every row.
							int j;
							// Linear search for the combination, over all lines, so each combination
							// numbers on across lines; j ends equal to strGrd.Count when
							// nothing matches, which is why NewVal can be set to j after the new
							// entry is appended.
							for (j = 0; j < strGrd.Count; j++)
							{
                                if (strGrd[j].Equals(output))
								{
                                    NewVal = j;
                                    break;
								}
							}
							
							if (NewVal == -1)
							{
								strGrd.Add(output);
								if (iScan >= 0)
								{
									iStart = iScan;
									// A start of 7 is stored as "0007". strStart holds the next
									// number to use for this combination, kept as text.
									cOutput = (Convert.ToString(iStart)).PadLeft(4, '0');
								}
								else
									cOutput = "";
								strStart.Add(cOutput);
								NewVal = j;

							}							

                        // strGrd and strStart share indices. For example, combination "A_T1" with
                        // counter "0005" gives "A_T1_0005"; with numbering off, it gives "A_T1".
                        if (strGrd[NewVal].ToString() == "")
                            cOutput = strStart[NewVal].ToString();

                        if (strStart[NewVal].ToString() == "")
                            cOutput = strGrd[NewVal].ToString();

                        if (strGrd[NewVal].ToString() != "" && strStart[NewVal].ToString() != "")
                            cOutput = strGrd[NewVal].ToString() + "_" + strStart[NewVal].ToString();


						output_VV.SetString(i, cOutput);
						
						// Advances this combination's counter after it is used. The next "A_T1"
						// row then gets "A_T1_0006", while other combinations keep their own
						// counters.
						if (iScan >= 0)
						{
						    cOutput = strStart[NewVal].ToString();
                            // PadLeft only pads, so values above 9999 keep all their digits.
                            iStart = Convert.ToInt32(cOutput) + 1;
							cOutput = (Convert.ToString(iStart)).PadLeft(4, '0');
						}
						else
							cOutput = "";
						strStart[NewVal] = cOutput;

					}

					// Each line is written and committed before its lock is released and the next
					// selected line is fetched.
					m_hDB.PutChanVV(Line, outchan, output_VV);
	                m_hDB.Commit();

					m_hDB.UnLockSymb(Line);
					Line = m_hDB.NextSelLine(Line);
				}

				m_hDB.UnLockSymb(grid);
				m_hDB.UnLockSymb(outchan);
				grid_VV.Dispose();
				output_VV.Dispose();
				if (suff != -1)
				{
					m_hDB.UnLockSymb(suff);
					suff_VV.Dispose();
				}
		
                m_hDB.Dispose();

				// Loads the updated database and shows the new channel.
				m_hEDB = CEDB.Load(Path.Combine(m_strFileDirectory, tbTargetDB.Text.Trim()));
				m_hEDB.LoadChan(outChan);

				CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);				
				AddToReport();
			}
			catch(Exception)
			{
				// The database is closed, and the caller shows the error (dialog) or aborts with it.
				if (m_hDB != null)
					m_hDB.Dispose();
				throw;
			}
		}

		private void RefreshControls()
		{
			// Every list starts with a blank item, so "no channel" can be chosen. The saved start
			// number is restored only if it is not empty.
			cmbGridCh.Items.Clear();
            cmbTargetID.Items.Clear();
            cmbOutputCh.Items.Clear();
            cmbGridCh.Text = "";
            cmbTargetID.Text = "";
            txtStartNumber.Text = "";
            cmbOutputCh.Text = "";

			cmbGridCh.Items.Add("");
            cmbTargetID.Items.Add("");
            cmbOutputCh.Items.Add("");

			hLST = CLST.Create(4096);
			m_hDB = CDB.Open(Path.Combine(m_strFileDirectory, tbTargetDB.Text.Trim()), "SUPER", "");

			// The lists come from the database's type-2 symbols, sorted. The same names fill all
			// three combo boxes.
			m_hDB.SymbLST(hLST, 2);
			hLST.Sort(0, 0);
            for (int i = 0; i < hLST.iSize(); i++)
			{
				string Sym = "";
				hLST.GtItem(0, i, ref Sym);

                cmbGridCh.Items.Add(Sym);
                cmbTargetID.Items.Add(Sym);
                cmbOutputCh.Items.Add(Sym);
			}
			hLST.Dispose();
			// Saved selections are restored only when the channel still exists in this database,
			// so a different database does not show names that no longer apply.
			if (!String.IsNullOrEmpty(m_strGrid) && m_hDB.iExistSymb(m_strGrid, 2) != 0)
				cmbGridCh.SelectedItem = m_strGrid;
            if (!String.IsNullOrEmpty(m_strSuff) && m_hDB.iExistSymb(m_strSuff, 2) != 0)
				cmbTargetID.SelectedItem  = m_strSuff;

			if (!String.IsNullOrEmpty(m_strStartNumber))
				txtStartNumber.Text = m_strStartNumber;
			if (!String.IsNullOrEmpty(m_strOutput) && m_hDB.iExistSymb(m_strOutput, 2) != 0)
				cmbOutputCh.SelectedItem  = m_strOutput;
			m_hDB.Dispose();
		}

        private void tbTargetDB_TextChanged(object sender, EventArgs e)
        {
			if (tbTargetDB.Text.Length > 0)
			{
                // Each edit that names an existing file saves it as CURDB and rebuilds the lists,
                // which also clears the current choices. A name with no matching file only blanks
                // the channel fields.
                if (CSYS.iFileExist(Path.Combine(m_strFileDirectory, tbTargetDB.Text.Trim())) == 1)
				{  
					CSYS.SetString("UCEGENERATEID", "CURDB", tbTargetDB.Text);
					RefreshControls();
				}
                else
                {
					cmbGridCh.Text = "";
					cmbTargetID.Text = "";
					cmbOutputCh.Text = "";
				}
			}
        }

        // Add the parameters to the quality control report
        void AddToReport()
        {
            // A QCREPORT value of 0 skips the report completely.
            int iQCFlag = CSYS.iGetInt("UCESETUP", "QCREPORT");

            if (iQCFlag != 0)
            {
                CWA hCWA = null;

                try 
	            {	        
                    // Open the project report
                    uceutils.QCReportOpen(ReportTypeEnum.Process, ref hCWA);

                    // Print the project info header
                    uceutils.QCReportHeader(hCWA, rStartTime, rElapsedTime, "Target Management");

                    uceutils.QCReportGXInfo(hCWA, "Target Utilities/Generate Composite Target ID", 
                        "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucegenerateid;Run)",
                        1);

                    // Each row of the report pairs a dialog label with the value it had at run
                    // time.
                    uceutils.QCReportContent(hCWA, label2.Text, tbTargetDB.Text, 2);
                    uceutils.QCReportContent(hCWA, label1.Text, cmbGridCh.Text, 2);
                    uceutils.QCReportContent(hCWA, label3.Text, cmbTargetID.Text, 2);
                    uceutils.QCReportContent(hCWA, label5.Text, txtStartNumber.Text, 2);
                    uceutils.QCReportContent(hCWA, label4.Text, cmbOutputCh.Text, 2);

                    hCWA.NewLine();
                    hCWA.NewLine();
	            }
	            catch(Exception exp)
	            {	
                    CSYS.Abort(exp.Message); 
	            }
	            finally
	            {
                    // Close runs even when QCReportOpen failed and hCWA is still null.
                    uceutils.QCReportClose(hCWA);
	            }
            }
        }

		#endregion

		protected class ListItem
		{
			public string m_szText;
			public int    m_szValue;

			public ListItem(string sText, int iValue)
			{
				m_szText = sText;
				m_szValue= iValue;
			}
		}
	}
}
