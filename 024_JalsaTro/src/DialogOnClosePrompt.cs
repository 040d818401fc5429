/*
 * Holds two types: a wrapper that presents a raw window handle as an IWin32Window, and a form that
 * asks whether a drawing should be converted before it closes. The form records two things for the
 * caller to read once it has closed: the answer in MessageResult and how long that answer should
 * apply in MessageResultScope. OnLoad fills in every caption according to FX64_Utility.Language.
 * In trial mode it turns off the session and permanent choices. The options button switches the
 * window between its designer minimum and maximum sizes, which hides or shows the scope radio
 * buttons.
 */
using System;
using System.Text;
using System.Windows.Forms;
using RalmeNo;

namespace JalsaTro
{

	/// <summary>
	/// Lets a native handle be used wherever WinForms expects an owner window.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		private IntPtr _hwnd;

		public WindowWrapper(IntPtr WindowHandle) : base()
		{
			// store the handle
			_hwnd = WindowHandle;
		}

		public WindowWrapper(int WindowHandle) : base()
		{
			// convert the int to an intptr and store it in the backing field
			_hwnd = new IntPtr(WindowHandle);
		}

		public IntPtr Handle
		{
			get { return _hwnd; }
		}


	}

	public class frmConvertOnCloseConfirmation : System.Windows.Forms.Form
	{
		internal enum ResultEnum { Yes, No, Unspecified };
		internal enum ResultScopeEnum { Once, Session, Permanent }

		/// <summary>
		/// Changed only by cmdOptions_Click, so the first click always resizes to MaximumSize.
		/// </summary>
		private bool bPromptsVisible = false;
		/// <summary>
		/// Placeholder captions; OnLoad replaces both for the active language before
		/// cmdOptions_Click reads them.
		/// </summary>
		private string sPromptsOpen = "Meldungen >>";
		private string sPromptsClose = "<< Meldungen";
		private string sDrawingName = "";

		/// <summary>
		/// Starts as No, so closing through the title bar without pressing a button reports No.
		/// </summary>
		internal ResultEnum MessageResult = ResultEnum.No;
		/// <summary>
		/// Stays Once unless RadioButtons_CheckedChanged sees another option checked.
		/// </summary>
		internal ResultScopeEnum MessageResultScope = ResultScopeEnum.Once;

		private System.Windows.Forms.Button cmdYes;
		private System.Windows.Forms.Button cmdNo;
		private System.Windows.Forms.Label lblMessageText;
		private System.Windows.Forms.Button cmdOptions;
		private System.Windows.Forms.GroupBox grpMessageOptions;
		private System.Windows.Forms.RadioButton radDontShowPermanent;
		private System.Windows.Forms.RadioButton radDontShowSession;
		private System.Windows.Forms.RadioButton radShowAgain;
		private System.Windows.Forms.Panel pnlIcon;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmConvertOnCloseConfirmation(string sDrawingName) : base()
		{

			//Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			// Keeps only the file name, e.g. "C:\dwg\a.dwg" becomes "a.dwg", so the prompt shows
			// no directory.
			this.sDrawingName = System.IO.Path.GetFileName(sDrawingName);
		}

		protected override void OnLoad(System.EventArgs e)
		{

			//In .Net 1.1 standardmäßig abgehäkt, in 2.0 normal. Daher hier abschalten, um die
			//Fonts gleichwertig zu halten
			FixAntiAlias(this.Controls);
			base.OnLoad(e);
			// With both options disabled, only the designer-checked radShowAgain can be selected,
			// which keeps the scope at Once.
			radDontShowPermanent.Enabled = radDontShowSession.Enabled = ! FX64_Utility.bIsTrial;

			// Exact string comparison; any other value, including a different casing, takes the
			// English branch.
			if (FX64_Utility.Language == "Deutsch")
			{

				grpMessageOptions.Text = "Steuern der Anzeige dieser Meldung";

				cmdYes.Text = "Ja";
				cmdNo.Text = "Nein";
				// The chained assignment sets the current caption and also stores it, so
				// cmdOptions_Click can restore it after collapsing.
				cmdOptions.Text = sPromptsOpen = "Meldungen >>";
				sPromptsClose = "<< Meldungen";

				StringBuilder sMessageText = new StringBuilder();
				// Uses the field, which already holds the bare file name set in the constructor.
				sMessageText.Append(string.Format("Soll die Zeichnung {0} vor dem Schließen in die voreingestellten Formate konvertiert werden?", sDrawingName));
				if (FX64_Utility.bIsTrial)
				{
					sMessageText.Append(System.Environment.NewLine + System.Environment.NewLine);
					sMessageText.Append("Hinweis: Die zusätzlichen Optionen unter 'Meldungen >>' stehen nur in der Vollversion zur Verfügung.");
				}
				lblMessageText.Text = sMessageText.ToString();
				radShowAgain.Text = "Diese Meldung immer zeigen";
				radDontShowSession.Text = "Diese Meldung in dieser Sitzung nicht mehr zeigen";
				radDontShowPermanent.Text = "Diese Meldung nicht mehr zeigen";
			}
			else
			{
				//.Language = English
				grpMessageOptions.Text = "Controls when you will see this prompt.";
				cmdYes.Text = "Yes";
				cmdNo.Text = "No";
				cmdOptions.Text = sPromptsOpen = "Prompts >>";
				sPromptsClose = "<< Prompts";

				StringBuilder sMessageText = new StringBuilder();
				sMessageText.Append(string.Format("Do you want to have the drawing file {0} converted to the predefined formats before closing?", sDrawingName));
				if (FX64_Utility.bIsTrial)
				{
					sMessageText.Append(System.Environment.NewLine + System.Environment.NewLine);
					sMessageText.Append("Note: The extra options in 'Prompts >>' are only available in the full Version of the software.");
				}
				lblMessageText.Text = sMessageText.ToString();
				radShowAgain.Text = "Always show this message";
				radDontShowSession.Text = "Do not show this message again this session";
				radDontShowPermanent.Text = "Do not show this message again ever";

			}

		}
		// Changed to new .Net 2.0 Feature in .Net 1.1 Forms AntiAlias was default, in 2.0 not
		private void FixAntiAlias(System.Windows.Forms.Control.ControlCollection controlCollection)
		{
			// Recurses into child collections, so the radio buttons inside grpMessageOptions are
			// reached as well.
			foreach (Control myControl in controlCollection)
			{
				if (myControl is System.Windows.Forms.Label)
				{
					((Label)myControl).UseCompatibleTextRendering = false;
				}
				else if (myControl is System.Windows.Forms.GroupBox)
				{
					((GroupBox)myControl).UseCompatibleTextRendering = false;
				}
				else if (myControl is System.Windows.Forms.RadioButton)
				{
					((RadioButton)myControl).UseCompatibleTextRendering = false;
				}
				else if (myControl is System.Windows.Forms.Button)
				{
					((Button)myControl).UseCompatibleTextRendering = false;
				}

				if (myControl.Controls.Count > 0) FixAntiAlias(myControl.Controls);
			}
		}

		private void cmdYes_Click(object sender, System.EventArgs e)
		{
			this.MessageResult = ResultEnum.Yes;
			Close();
		}

		private void cmdNo_Click(object sender, System.EventArgs e)
		{
			this.MessageResult = ResultEnum.No;
			Close();
		}
		/// <summary>
		/// Runs for every way of closing, buttons and title bar alike, and leaves the caller with
		/// either Yes or No.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if (MessageResult == ResultEnum.Unspecified)
			{
				MessageResult = ResultEnum.No;
			}
		}
		/// <summary>
		/// The minimum height is too small to show the group box, so collapsing hides the scope
		/// options.
		/// </summary>
		private void cmdOptions_Click(object sender, System.EventArgs e)
		{
			if (bPromptsVisible)
			{
				this.Size = this.MinimumSize;
				cmdOptions.Text = sPromptsOpen;
				bPromptsVisible = false;
			}
			else
			{
				this.Size = this.MaximumSize;
				cmdOptions.Text = sPromptsClose;
				bPromptsVisible = true;
			}
		}

		/// <summary>
		/// All three radio buttons share this handler. It reads the final checked state rather than
		/// the sender, so the unchecked and checked events fired by a single click produce the same
		/// scope.
		/// </summary>
		private void RadioButtons_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radDontShowPermanent.Checked)
				this.MessageResultScope = ResultScopeEnum.Permanent;
			else if (radDontShowSession.Checked)
				this.MessageResultScope = ResultScopeEnum.Session;
			else
				this.MessageResultScope = ResultScopeEnum.Once;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConvertOnCloseConfirmation));
			this.cmdYes = new System.Windows.Forms.Button();
			this.cmdNo = new System.Windows.Forms.Button();
			this.lblMessageText = new System.Windows.Forms.Label();
			this.cmdOptions = new System.Windows.Forms.Button();
			this.grpMessageOptions = new System.Windows.Forms.GroupBox();
			this.radDontShowPermanent = new System.Windows.Forms.RadioButton();
			this.radDontShowSession = new System.Windows.Forms.RadioButton();
			this.radShowAgain = new System.Windows.Forms.RadioButton();
			this.pnlIcon = new System.Windows.Forms.Panel();
			this.grpMessageOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdYes
			// 
			this.cmdYes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdYes.Location = new System.Drawing.Point(254, 160);
			this.cmdYes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.cmdYes.Name = "cmdYes";
			this.cmdYes.Size = new System.Drawing.Size(160, 32);
			this.cmdYes.TabIndex = 0;
			this.cmdYes.Text = "Ja";
			this.cmdYes.UseVisualStyleBackColor = true;
			this.cmdYes.Click += new System.EventHandler(this.cmdYes_Click);
			// 
			// cmdNo
			// 
			this.cmdNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdNo.Location = new System.Drawing.Point(422, 160);
			this.cmdNo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.cmdNo.Name = "cmdNo";
			this.cmdNo.Size = new System.Drawing.Size(160, 32);
			this.cmdNo.TabIndex = 1;
			this.cmdNo.Text = "Nein";
			this.cmdNo.UseVisualStyleBackColor = true;
			this.cmdNo.Click += new System.EventHandler(this.cmdNo_Click);
			// 
			// lblMessageText
			// 
			this.lblMessageText.Location = new System.Drawing.Point(62, 25);
			this.lblMessageText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblMessageText.Name = "lblMessageText";
			this.lblMessageText.Size = new System.Drawing.Size(688, 114);
			this.lblMessageText.TabIndex = 2;
			this.lblMessageText.Text = resources.GetString("lblMessageText.Text");
			// 
			// cmdOptions
			// 
			this.cmdOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdOptions.Location = new System.Drawing.Point(590, 160);
			this.cmdOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.cmdOptions.Name = "cmdOptions";
			this.cmdOptions.Size = new System.Drawing.Size(160, 32);
			this.cmdOptions.TabIndex = 3;
			this.cmdOptions.Text = "Meldungen >>";
			this.cmdOptions.UseVisualStyleBackColor = true;
			this.cmdOptions.Click += new System.EventHandler(this.cmdOptions_Click);
			// 
			// grpMessageOptions
			// 
			this.grpMessageOptions.Controls.Add(this.radDontShowPermanent);
			this.grpMessageOptions.Controls.Add(this.radDontShowSession);
			this.grpMessageOptions.Controls.Add(this.radShowAgain);
			this.grpMessageOptions.Location = new System.Drawing.Point(23, 215);
			this.grpMessageOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.grpMessageOptions.Name = "grpMessageOptions";
			this.grpMessageOptions.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.grpMessageOptions.Size = new System.Drawing.Size(736, 146);
			this.grpMessageOptions.TabIndex = 4;
			this.grpMessageOptions.TabStop = false;
			this.grpMessageOptions.Text = "Steuern der Anzeige dieser Meldung";
			// 
			// radDontShowPermanent
			// 
			this.radDontShowPermanent.AutoSize = true;
			this.radDontShowPermanent.Location = new System.Drawing.Point(25, 104);
			this.radDontShowPermanent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radDontShowPermanent.Name = "radDontShowPermanent";
			this.radDontShowPermanent.Size = new System.Drawing.Size(117, 24);
			this.radDontShowPermanent.TabIndex = 2;
			this.radDontShowPermanent.Text = "radioButton3";
			this.radDontShowPermanent.UseVisualStyleBackColor = true;
			this.radDontShowPermanent.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
			// 
			// radDontShowSession
			// 
			this.radDontShowSession.AutoSize = true;
			this.radDontShowSession.Location = new System.Drawing.Point(25, 69);
			this.radDontShowSession.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radDontShowSession.Name = "radDontShowSession";
			this.radDontShowSession.Size = new System.Drawing.Size(117, 24);
			this.radDontShowSession.TabIndex = 1;
			this.radDontShowSession.Text = "radioButton2";
			this.radDontShowSession.UseVisualStyleBackColor = true;
			this.radDontShowSession.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
			// 
			// radShowAgain
			// 
			this.radShowAgain.AutoSize = true;
			this.radShowAgain.Checked = true;
			this.radShowAgain.Location = new System.Drawing.Point(25, 33);
			this.radShowAgain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radShowAgain.Name = "radShowAgain";
			this.radShowAgain.Size = new System.Drawing.Size(117, 24);
			this.radShowAgain.TabIndex = 0;
			this.radShowAgain.TabStop = true;
			this.radShowAgain.Text = "radioButton1";
			this.radShowAgain.UseVisualStyleBackColor = true;
			this.radShowAgain.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
			// 
			// pnlIcon
			// 
			this.pnlIcon.BackgroundImage = global::JalsaTro.Properties.Resources.Fragezeichen;
			this.pnlIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pnlIcon.Location = new System.Drawing.Point(14, 27);
			this.pnlIcon.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.pnlIcon.Name = "pnlIcon";
			this.pnlIcon.Size = new System.Drawing.Size(32, 32);
			this.pnlIcon.TabIndex = 5;
			// 
			// frmConvertOnCloseConfirmation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(776, 385);
			this.Controls.Add(this.pnlIcon);
			this.Controls.Add(this.grpMessageOptions);
			this.Controls.Add(this.cmdOptions);
			this.Controls.Add(this.lblMessageText);
			this.Controls.Add(this.cmdNo);
			this.Controls.Add(this.cmdYes);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.DimGray;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(794, 432);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(794, 258);
			this.Name = "frmConvertOnCloseConfirmation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "PeldaRix AutoConvert";
			this.grpMessageOptions.ResumeLayout(false);
			this.grpMessageOptions.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
