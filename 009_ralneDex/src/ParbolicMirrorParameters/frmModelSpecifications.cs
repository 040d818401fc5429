/*
 * Lists every model of a catalogue file in a detail list view and applies the selected model to
 * the part. The constructor parses the file through ModelSpecifications. The list is filled when
 * the form is first shown, and each selection change calls SetParameters on the chosen model and
 * retitles the window with its description.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ralneDex.ParbolicMirrorParameters
{
    internal class frmModelSpecifications : iLLumina.TORDARIX_Controls.TORDARIX_WindowsForm
    {
        internal frmModelSpecifications(Inventor.PartDocument oPart, string filePath, ModelSpecifications.DUpdateParam updateParam)
        {
            InitializeComponent();
            mySpecs = new ModelSpecifications(oPart, filePath, updateParam);
        }

        protected override void OnShown(EventArgs e)
        {
            // The list is filled before the base OnShown runs.
            SetSpecification();
            base.OnShown(e);
        }

        private void SetSpecification()
        {
            this.Text = mySpecs.Name;
            lstModels.Clear();
            foreach (string item in mySpecs.Headers)
            {
                lstModels.Columns.Add(item, item, 110);
            }

            // The handler wired in InitializeComponent is detached while rows are added and
            // attached again afterwards, so it stays subscribed once. Selecting the first row then
            // applies that model straight away.
            lstModels.SelectedIndexChanged -= new EventHandler(lstModels_SelectedIndexChanged);
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (Model model in mySpecs.Models)
            {
                ListViewItem newItem = null;
                foreach (Parameter para in model.Parameters)
                {
                    // The first parameter (Angle) becomes the row text and the others become
                    // sub-items, in the header column order; Tag keeps the Model for the selection
                    // handler.
                    if (newItem == null)
                    {
                        newItem = new ListViewItem(para.Value);
                        newItem.Tag = model;
                    }
                    else
                        newItem.SubItems.Add(para.Value);
                }
                items.Add(newItem);
            }
            lstModels.Items.AddRange(items.ToArray());
            lstModels.SelectedIndexChanged += new EventHandler(lstModels_SelectedIndexChanged);
            if (lstModels.Items.Count > 0)
                lstModels.Items[0].Selected = true;

        }

        private void lstModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection change can leave nothing selected, and then nothing is applied.
            if (lstModels.SelectedItems.Count > 0)
            {
                 mySpecs.SetParameters(lstModels.SelectedItems[0].Tag as Model);
                 this.Text = (lstModels.SelectedItems[0].Tag as Model).ToString();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lstModels = new iLLumina.TORDARIX_Controls.TORDARIX_ListView();
            this.SuspendLayout();
            this.lstModels.AllowColumnSorting = true;
            this.lstModels.AllowReorder = true;
            this.lstModels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstModels.FullRowSelect = true;
            this.lstModels.LineColor = System.Drawing.Color.Orange;
            this.lstModels.Location = new System.Drawing.Point(0, 0);
            this.lstModels.Name = "lstModels";
            this.lstModels.Size = new System.Drawing.Size(784, 366);
            this.lstModels.TabIndex = 0;
            this.lstModels.UseCompatibleStateImageBehavior = false;
            this.lstModels.View = System.Windows.Forms.View.Details;
            this.lstModels.SelectedIndexChanged += new System.EventHandler(this.lstModels_SelectedIndexChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 366);
            this.Controls.Add(this.lstModels);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmModelSpecifications";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Model Specifications";
            this.ResumeLayout(false);

        }

        private iLLumina.TORDARIX_Controls.TORDARIX_ListView lstModels;
        private ModelSpecifications mySpecs;
        private System.ComponentModel.IContainer components;
    }
}
