/*
 * DialogTheme recolours a form and every nested control from a dark or light palette and asks the
 * desktop window manager to colour the title bar to match. frmActivation is a fixed tool-window
 * dialog that shows activation text read-only. It offers buttons to copy and close, and a link
 * that opens a mail draft to the recipient containing that text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using QuavoLix;

namespace GalraNo
{

    /// <summary>Faerbt einen Dialog dunkel oder hell ein, einschliesslich Titelleiste.</summary>
    public static class DialogTheme
    {
        /// <summary>
        /// One colour set per theme; Style maps each kind of control to these roles.
        /// </summary>
        sealed class Palette
        {
            public Color Window, Input, InputBorder, Text, TextSecondary, Button, Accent, Good;
        }

        static readonly Palette Dark = new Palette {
            Window = ColorTranslator.FromHtml("#3B4453"), Input = ColorTranslator.FromHtml("#2C3441"),
            InputBorder = ColorTranslator.FromHtml("#5C677B"), Text = ColorTranslator.FromHtml("#F2F4F7"),
            TextSecondary = ColorTranslator.FromHtml("#B8C0CD"), Button = ColorTranslator.FromHtml("#465165"),
            Accent = ColorTranslator.FromHtml("#6CB4FF"), Good = ColorTranslator.FromHtml("#7FD48A") };

        static readonly Palette Light = new Palette {
            Window = Color.White, Input = Color.White,
            InputBorder = ColorTranslator.FromHtml("#B9BDC4"), Text = ColorTranslator.FromHtml("#1F2226"),
            TextSecondary = ColorTranslator.FromHtml("#5F646C"), Button = ColorTranslator.FromHtml("#E6E8EB"),
            Accent = ColorTranslator.FromHtml("#0B6FD6"), Good = Color.Green };

        /// <summary>Hell/Dunkel-Vorgabe des Hosts; null = keine Vorgabe.</summary>
        public static bool? HostDark { get; set; }

        public static void Apply(Form form, bool dark)
        {
            if (form == null) return;
            Palette p = dark ? Dark : Light;
            form.BackColor = p.Window;
            form.ForeColor = p.Text;
            Walk(form, p);
            // Setting title-bar attributes needs a window handle. If the handle does not exist
            // yet, the work waits for HandleCreated instead of reading form.Handle, which would
            // create the handle early.
            Action titleBar = delegate {
                try {
                    const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;        // Win10 1809+
                    const int DWMWA_CAPTION_COLOR = 35;                  // Win11
                    const int DWMWA_TEXT_COLOR = 36;                     // Win11
                    int dm = dark ? 1 : 0;
                    // DwmSetWindowAttribute's return codes are ignored, so attributes the system
                    // does not support are skipped without notice; the catch covers the call
                    // itself failing.
                    DwmSetWindowAttribute(form.Handle, DWMWA_USE_IMMERSIVE_DARK_MODE, ref dm, 4);
                    int caption = ColorTranslator.ToWin32(p.Window);     // COLORREF BGR
                    DwmSetWindowAttribute(form.Handle, DWMWA_CAPTION_COLOR, ref caption, 4);
                    int text = ColorTranslator.ToWin32(p.Text);
                    DwmSetWindowAttribute(form.Handle, DWMWA_TEXT_COLOR, ref text, 4);
                } catch { }
            };
            // Already shown forms are updated at once; others are updated when their handle
            // appears.
            if (form.IsHandleCreated) titleBar(); else form.HandleCreated += delegate { titleBar(); };
        }

        [DllImport("dwmapi.dll")]
        static extern int DwmSetWindowAttribute(IntPtr hwnd, int attribute, ref int value, int size);

        /// <summary>
        /// Depth-first: each control is styled before its own children.
        /// </summary>
        static void Walk(Control parent, Palette p)
        {
            foreach (Control c in parent.Controls) { Style(c, p); Walk(c, p); }
        }

        static bool IsDefaultBack(Color c)
        {
            // Treats system colours, white and fully transparent as "not customised", so buttons
            // and labels with a deliberately set background keep it.
            return c.IsSystemColor || c == Color.White || c == Color.Transparent || c.A == 0;
        }

        static void Style(Control c, Palette p)
        {
            if (c is Button) {
                Button b = (Button)c;
                // Only buttons with a default background are recoloured and switched to flat
                // style.
                if (IsDefaultBack(b.BackColor)) {
                    b.UseVisualStyleBackColor = false;
                    b.BackColor = p.Button;
                    b.ForeColor = p.Text;
                    b.FlatStyle = FlatStyle.Flat;
                    b.FlatAppearance.BorderColor = p.InputBorder;
                }
            } else if (c is TextBox || c is ComboBox || c is NumericUpDown) {
                c.BackColor = p.Input;
                // Input controls always get the input background; gray text becomes the secondary
                // colour instead of the main text colour.
                c.ForeColor = IsMuted(c.ForeColor) ? p.TextSecondary : p.Text;
            } else if (c is LinkLabel) {
                LinkLabel l = (LinkLabel)c;
                l.BackColor = p.Window;
                l.LinkColor = p.Accent;            // Unterstrichelung passt zum Akzent
                l.ActiveLinkColor = p.Accent;
                l.VisitedLinkColor = p.Accent;     // nie Lila
                l.ForeColor = p.Text;
            } else if (c is Label) {
                c.BackColor = IsDefaultBack(c.BackColor) ? p.Window : c.BackColor;
                // Gray labels become secondary text, and green labels take the palette's Good
                // colour.
                if (IsMuted(c.ForeColor)) c.ForeColor = p.TextSecondary;
                else if (c.ForeColor == Color.Green) c.ForeColor = p.Good;
                else if (c.ForeColor.IsSystemColor) c.ForeColor = p.Text;
            } else if (c is CheckBox || c is RadioButton || c is GroupBox || c is Panel
                       || c is TabPage || c is TabControl) {
                c.BackColor = p.Window;
                if (c.ForeColor.IsSystemColor) c.ForeColor = p.Text;
            } else if (c is PictureBox) {
                c.BackColor = p.Window;
            }
        }

        /// <summary>
        /// Only these three named grays count as muted text.
        /// </summary>
        static bool IsMuted(Color c)
        {
            return c == Color.Gray || c == Color.DimGray || c == Color.DarkGray;
        }
    }

    public class frmActivation : TORDARIX_FormWithAntiAlias
    {
        string Language = "English";

        private FX64SoftwareInformation data;
        private IContainer components = null;
        private TextBox txtActivation;
        private Label label1;
        private Button cmdClose;
        private Button cmdCopy;
        private LinkLabel lnkEmail;
        private string recipientEmail = "info@vendor.example";

        /// <summary>
        /// Uses the built-in default recipient address.
        /// </summary>
        public frmActivation(StringBuilder sb, FX64SoftwareInformation data, string Language):
            this(sb, data, Language, "info@vendor.example")
        {
        }

        public frmActivation(StringBuilder sb, FX64SoftwareInformation data, string Language, string recipientEmail)
        {
            this.Language = Language;
            // A null or empty recipient falls back to the default address.
            this.recipientEmail = string.IsNullOrEmpty(recipientEmail) ? "info@vendor.example" : recipientEmail;
            
            // The controls must exist before initLanguage sets their texts and the constructor
            // fills in the title, text box and link.
            InitializeComponent();
            initLanguage();

            this.data = data;
            this.Text = data.Module + " " + data.Version;
            txtActivation.Text = sb.ToString();
            this.lnkEmail.Text = this.recipientEmail;
        }


        private void initLanguage()
        {
            // Only "Deutsch" gets hard-coded texts here; other languages keep what Lang.Apply and
            // the designer set.
            Lang.Apply(this, Language);
            if (Language == "Deutsch")
            {
                cmdClose.Text = "Schließen";
                cmdCopy.Text = "In Zwischenablage";
                label1.Text = "Bitte übermitteln Sie den Text aus dem Feld unten per E-Mail an TORDARIX Software Solutions.";

            }
        }

        
        private void cmdCopy_Click(object sender, EventArgs e) {
            Clipboard.SetDataObject(txtActivation.SelectedText);
        }

        private void cmdClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TORDARIX_Email tordarix_email = new TORDARIX_Email();
            tordarix_email.AddRecipientTo(this.recipientEmail);
            // The subject is module, version and "Activation", and the body is the full text box
            // content, not only the selection.
            tordarix_email.SendMailPopup(
                this.data.Module + " " + this.data.Version + " Activation",
                this.txtActivation.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is anchored on all four sides and the link only to the bottom left, while
        /// FixedToolWindow keeps the user from resizing the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtActivation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.lnkEmail = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // txtActivation
            // 
            this.txtActivation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtActivation.BackColor = System.Drawing.Color.White;
            this.txtActivation.Location = new System.Drawing.Point(21, 120);
            this.txtActivation.Margin = new System.Windows.Forms.Padding(4);
            this.txtActivation.Multiline = true;
            this.txtActivation.Name = "txtActivation";
            this.txtActivation.ReadOnly = true;
            this.txtActivation.Size = new System.Drawing.Size(535, 350);
            this.txtActivation.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(18, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(543, 69);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please send the text in the field below to TORDARIX Software Solutions via e-mail. ";
            // 
            // cmdClose
            // 
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Location = new System.Drawing.Point(449, 480);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(4);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(109, 34);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCopy.Location = new System.Drawing.Point(284, 480);
            this.cmdCopy.Margin = new System.Windows.Forms.Padding(4);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Size = new System.Drawing.Size(156, 34);
            this.cmdCopy.TabIndex = 3;
            this.cmdCopy.Text = "Copy to Clipboard";
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // lnkEmail
            // 
            this.lnkEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkEmail.AutoSize = true;
            this.lnkEmail.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.lnkEmail.Location = new System.Drawing.Point(18, 81);
            this.lnkEmail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lnkEmail.Name = "lnkEmail";
            this.lnkEmail.Size = new System.Drawing.Size(81, 15);
            this.lnkEmail.TabIndex = 18;
            this.lnkEmail.TabStop = true;
            this.lnkEmail.Text = "info@vendor.example";
            this.lnkEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkEmail_LinkClicked);
            // 
            // frmActivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(580, 529);
            this.Controls.Add(this.lnkEmail);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtActivation);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmActivation";
            this.Text = "TORDARIX Plot Activation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
