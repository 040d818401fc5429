/*
 * A fixed-size dialog hosts a lens catalog control above a close button, with translated title and
 * button text. The constructor subscribes to the host's active-document-changed event. That
 * handler unsubscribes and closes the dialog, so switching documents dismisses it. SaveSettings
 * and LoadSettings store and restore only the window location through AppSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    public class frmLenses : ralneDex.FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings
    {
        private System.ComponentModel.IContainer components;
        private FX64_LensCatalogControl fX64_LensCatalogControl1;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdClose;

        public frmLenses() : base()
        {


            InitializeComponent();

            this.Text = FX64_Utility.T("Standardlinsen einfügen", Lang.Tr("Insert standard lenses"));
            cmdClose.Text = FX64_Utility.T("Schließen", Lang.Tr("Close"));
            // Overrides the near-1 opacity set in InitializeComponent, so the dialog starts
            // invisible until something raises its opacity.
            Opacity = 0;

            try
            { FX64_Utility.LambdaSpectApplication.InventorActiveDocumentChangedEvent += new FX64_LambdaSpectApplication.InventorActiveDocumentChangedEventHandler(LambdaSpectApplication_InventorActiveDocumentChangedEvent); }
            catch (Exception ex)
            { FX64_Utility.LogException(ex); }
        }

        private void LambdaSpectApplication_InventorActiveDocumentChangedEvent(Inventor.Document ActiveDocument)
        {
            try
            {
                // Removal matches on target and method, so this new delegate detaches the one
                // added in the constructor; otherwise the event source would keep a reference to
                // the closed form.
                FX64_Utility.LambdaSpectApplication.InventorActiveDocumentChangedEvent -= new FX64_LambdaSpectApplication.InventorActiveDocumentChangedEventHandler(LambdaSpectApplication_InventorActiveDocumentChangedEvent);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }

            Close();
        }
        #region FX64_IFormWithSettings Interface Implementation  


        private void cmdClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public void SaveSettings()
        {
            AppSettings Set = new AppSettings();
            Set.Settings.frmLenses = Location;
            Set.Save();
        }

        public void LoadSettings()
        {
            AppSettings Set = new AppSettings();
            Location = AppSettings.ValidateLocation(Set.Settings.frmLenses);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Equal minimum and maximum sizes fix the dialog at 331 by 338, and the constructor
        /// replaces the title and button text set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLenses));
            this.fX64_LensCatalogControl1 = new FX64_LensCatalogControl();
            this.cmdClose = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // fX64_LensCatalogControl1
            // 
            this.fX64_LensCatalogControl1.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.fX64_LensCatalogControl1.BackgroundImage = (System.Drawing.Image)resources.GetObject("fX64_LensCatalogControl1.BackgroundImage");
            this.fX64_LensCatalogControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fX64_LensCatalogControl1.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.fX64_LensCatalogControl1.ForeColor = System.Drawing.SystemColors.Control;
            this.fX64_LensCatalogControl1.Location = new System.Drawing.Point(0, 0);
            this.fX64_LensCatalogControl1.Name = "fX64_LensCatalogControl1";
            this.fX64_LensCatalogControl1.Size = new System.Drawing.Size(315, 299);
            this.fX64_LensCatalogControl1.TabIndex = 0;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdClose.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdClose.Image = (System.Drawing.Image)resources.GetObject("cmdClose.Image");
            this.cmdClose.Location = new System.Drawing.Point(223, 271);
            this.cmdClose.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdClose.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Selected = false;
            this.cmdClose.Size = new System.Drawing.Size(80, 24);
            this.cmdClose.SuppressInventorSelectSetChanges = true;
            this.cmdClose.TabIndex = 118;
            this.cmdClose.Text = "Close";
            this.cmdClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // frmLenses
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.ClientSize = new System.Drawing.Size(315, 299);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.fX64_LensCatalogControl1);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MaximumSize = new System.Drawing.Size(331, 338);
            this.MinimumSize = new System.Drawing.Size(331, 338);
            this.Name = "frmLenses";
            this.Opacity = 0.99999999999999989D;
            this.Text = "Insert Standard Lenses";
            this.ResumeLayout(false);

        }
    }
}
