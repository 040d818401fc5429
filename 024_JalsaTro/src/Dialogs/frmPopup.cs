/*
 * Shows a borderless status popup stacked at the lower right of the working area on the screen
 * that holds the Inventor window, and closes it on the first tick of a timer started once the form
 * is shown. Callers set the link text and, if they want, the display time before showing it.
 * Clicking the link opens the output folders of the job passed to the constructor in Explorer. For
 * each activated export format it picks the job's target directory, the first drawing's folder or
 * a custom path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalmeNo;
using TORDARIX_Utility = RalmeNo.FX64_Utility;

namespace JalsaTro.Dialogs
{
	public class frmPopup : Form
	{
		/// <summary>
		/// This job's settings decide which folders the link opens; if it is null, a click does
		/// nothing.
		/// </summary>
		private Job _currentJob;

        private LinkLabel labLink;
		/// <summary>
		/// The timer runs only after OnShown, and its first tick closes the form, so its Interval
		/// is how long the popup stays up.
		/// </summary>
		private Timer ctlTimer;
		/// <summary>
		/// Public so the code that shows the popup can set the status image.
		/// </summary>
		public System.Windows.Forms.PictureBox picStatus;
		private Label labStatus;
		private System.ComponentModel.IContainer components = null;

		public frmPopup(Job currentJob)
		{
			InitializeComponent();
			_currentJob = currentJob;
            
            // Popups go on the screen that holds the Inventor window's top-left corner. Each slot
            // is as wide and as high as this form, filled from the bottom-right.
            Rectangle rcWork = Screen.GetWorkingArea(new Point(TORDARIX_Utility.InvApp.Left, TORDARIX_Utility.InvApp.Top));
            int slotW = this.Width;
            int slotH = this.Height;
            int x = rcWork.Right - slotW;
            int y = rcWork.Bottom - slotH;
            // Counts popups that are still open and not being disposed; n is this popup's slot
            // index, and n = 0 keeps the bottom-right corner worked out above.
            int n = System.Windows.Forms.Application.OpenForms.OfType<frmPopup>().Where(frm => !frm.Disposing && !frm.IsDisposed).Count();
            if (n > 0)
            {
                // Example: with slots 280 wide and 90 high, a work area 1040 high gives maxVert 11.
                // n = 3 puts y at Bottom - 360; n = 12 goes to the second slot of the next column,
                // x = Right - 560. A work area lower than one slot makes maxVert 0, and n % maxVert
                // then throws.
                int maxVert = (int)Math.Floor(rcWork.Height / (double)slotH);
                y = rcWork.Bottom - slotH - slotH * (n % maxVert);
                if (n >= maxVert)
                {
                    int horPos = (int)Math.Ceiling((double)n / (double)maxVert);
                    x = rcWork.Right - horPos * slotW;
                }
            }
            // The location takes effect because InitializeComponent sets StartPosition to Manual.
            this.Location = new Point(x, y);
        }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Wiring and starting the timer here rather than in the constructor makes the display
			// time count from when the popup appears, not from when it is built.
			ctlTimer.Tick += ctlTimer_Tick;
			ctlTimer.Start();
		}

		private void ctlTimer_Tick(object sender, System.EventArgs e)
		{
			try{
            ctlTimer.Interval = 1000;
            // The first tick ends the popup; any exception while closing is swallowed by the empty
            // catch.
            Close();
        }
			catch{}
		}

		public int ActiveShowTime{
			set{
				ctlTimer.Interval = 100000; // 100s
			}
		}
		
		public string LinkString{
			set{
				// Sets the text of the clickable label; a click anywhere on it runs
				// labLink_LinkClicked.
				labLink.Text = value;
			}
		}
	
		private void labLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Open Target-Folder
				bool opened = false;
				// Each activated format below is handled on its own, so one click can start
				// several Explorer windows. Formats that use the default save path only set
				// opened, and the job's TargetDirectory is then opened once after all checks.
				if (_currentJob != null)
				{
					if (_currentJob.DWGSettings.Activated)
					{
						// The default path takes precedence over SaveInDrawingPath; CustomSavePath
						// is used only when both are off.
						if (_currentJob.DWGSettings.UseDefaultSavePath)
						{
							opened = true;
						}
						else if (_currentJob.DWGSettings.SaveInDrawingPath)
						{
							if (_currentJob.DWGSettings.CreateDWGSubFolder)
							{
								// The folder comes from the first entry of DrawingFiles cast to
								// InventorFile; if that lookup or cast throws, the outer catch
								// ends the handler silently.
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)(_currentJob.DrawingFiles[0])).FileState.File) + @"\DWG");
							}
							else
							{
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
							}
						}
						else
						{
							openTargetFolder(_currentJob.DWGSettings.CustomSavePath);
						}
					}
						
					if (_currentJob.DXFSettings.Activated)
					{
						if (_currentJob.DXFSettings.UseDefaultSavePath)
						{
							opened = true;
						}
						else if (_currentJob.DXFSettings.SaveInDrawingPath)
						{
							if (_currentJob.DXFSettings.CreateDXFSubFolder)
							{
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File) + @"\DXF");
							}
							else
							{
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
							}
						}
						else
						{
							openTargetFolder(_currentJob.DXFSettings.CustomSavePath);
						}
					}
						
					if (_currentJob.PDFSettings.Activated)
					{
						if (_currentJob.PDFSettings.UseDefaultSavePath)
						{
							opened = true;
						}
						else if (_currentJob.PDFSettings.SaveInDrawingPath)
						{
							if (_currentJob.PDFSettings.CreatePDFSubFolder)
							{
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File) + @"\PDF");
							}
							else
							{
								openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
							}
						}
						else
						{
							openTargetFolder(_currentJob.PDFSettings.CustomSavePath);
						}
					}

                    if (_currentJob.TIFFSettings.Activated)
                    {
                        if (_currentJob.TIFFSettings.UseDefaultSavePath)
                        {
                            opened = true;
                        }
                        else if (_currentJob.TIFFSettings.SaveInDrawingPath)
                        {
                            if (_currentJob.TIFFSettings.CreateTIFFSubFolder)
                            {
                                openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File) + @"\TIFF");
                            }
                            else
                            {
                                openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
                            }
                        }
                        else
                        {
                            openTargetFolder(_currentJob.TIFFSettings.CustomSavePath);
                        }
                    }

                    if (_currentJob.JPEGSettings.Activated)
                    {
                        if (_currentJob.JPEGSettings.UseDefaultSavePath)
                        {
                            opened = true;
                        }
                        else if (_currentJob.JPEGSettings.SaveInDrawingPath)
                        {
                            if (_currentJob.JPEGSettings.CreateJPEGSubFolder)
                            {
                                openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File) + @"\JPEG");
                            }
                            else
                            {
                                openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
                            }
                        }
                        else
                        {
                            openTargetFolder(_currentJob.JPEGSettings.CustomSavePath);
                        }
                    }

                    if (_currentJob.CADSettings.Activated)
                    {
                        // The folder choice sits inside the loop over ExportFormats, so the same
                        // folder is opened once per listed format and nothing opens when the list
                        // is empty; the subfolder name used is STEP.
                        foreach (TORDARIX_CadFormat tt in _currentJob.CADSettings.ExportFormats)
                        {
                            if (_currentJob.CADSettings.UseDefaultSavePath)
                            {
                                opened = true;
                            }
                            else if (_currentJob.CADSettings.SaveInDrawingPath)
                            {
                                if (_currentJob.CADSettings.CreateSubFolderCAD)
                                {
                                    openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File) + @"\STEP");
                                }
                                else
                                {
                                    openTargetFolder(System.IO.Path.GetDirectoryName(((RalmeNo.InventorFile)_currentJob.DrawingFiles[0]).FileState.File));
                                }
                            }
                            else
                            {
                                openTargetFolder(_currentJob.CADSettings.CustomSavePath);
                            }
                        }
                    }

					// Example: DWG on the default path and PDF on a custom path opens the PDF
					// folder during the checks, then TargetDirectory here.
					if (opened)
					{
						openTargetFolder(_currentJob.TargetDirectory);
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// Starts explorer.exe with the folder path as its argument, then closes the popup.
		/// </summary>
		private void openTargetFolder(string FolderPath)
		{
			// try open Folder
			System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo("explorer.exe", FolderPath);
			System.Diagnostics.Process.Start(sInfo);
			this.Close();
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPopup));
            this.labLink = new System.Windows.Forms.LinkLabel();
            this.ctlTimer = new System.Windows.Forms.Timer(this.components);
            this.labStatus = new System.Windows.Forms.Label();
            this.picStatus = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // labLink
            // 
            this.labLink.BackColor = System.Drawing.Color.Transparent;
            this.labLink.LinkColor = System.Drawing.Color.DimGray;
            this.labLink.Location = new System.Drawing.Point(16, 81);
            this.labLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labLink.Name = "labLink";
            this.labLink.Size = new System.Drawing.Size(341, 42);
            this.labLink.TabIndex = 0;
            this.labLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labLink_LinkClicked);
            // 
            // labStatus
            // 
            this.labStatus.AutoSize = true;
            this.labStatus.Location = new System.Drawing.Point(8, 9);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(85, 20);
            this.labStatus.TabIndex = 2;
            this.labStatus.Text = "TORDARIX Status";
            // 
            // picStatus
            // 
            this.picStatus.Location = new System.Drawing.Point(12, 37);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(32, 32);
            this.picStatus.TabIndex = 1;
            this.picStatus.TabStop = false;
            // 
            // frmPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(373, 139);
            this.Controls.Add(this.labStatus);
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.labLink);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmPopup";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TORDARIX Plot";
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		


		#endregion
	}
}
