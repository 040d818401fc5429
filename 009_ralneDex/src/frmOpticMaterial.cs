/*
 * Shows a glass catalog in a window. One combo box picks a manufacturer or "All", another picks a
 * glass, labels and a text box show the glass's values, and a ZedGraph pane draws one of five
 * charts chosen from the View menu. Filling the manufacturer combo fills the glass combo, and
 * selecting a glass calls SetGlassData, which updates the texts, sets Current from the checked
 * menu item and calls DrawChart. Clicking or Ctrl-hovering a chart point selects the glass stored
 * in that point's Tag, which runs the same cycle. Outside of loading, each selection is written as
 * the FX64_Material attribute to an Inventor object. The bInitializing flag, the chart type and
 * the saved zoom state are shared by these steps.
 */
using Inventor;
using ralneDex.Dialogs;
using OpticData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

using ralneDex.FX64_Controls;
using Color = System.Drawing.Color;
using Environment = System.Environment;
using TextBox = System.Windows.Forms.TextBox;

namespace ralneDex
{
    public class frmOpticMaterial  : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {

        /// <summary>
        /// Marker styles for the scatter charts: five shapes used twice with different colours,
        /// each filled in its colour and outlined in black at width 1. The list is static but
        /// rebuilt by every constructor, so all open instances end up with the most recently built
        /// list.
        /// </summary>
        private static List<Symbol> MultiMfgDisplaySymbols = new List<Symbol>();

        #region Initializing & Dispose

        /// <summary>
        /// Container for designer components; the two FX64_ComboBox controls are created with it,
        /// so disposing it below releases them along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose (disposing true) releases the container; a finalizer call
            // skips it and goes straight to the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(frmOpticMaterial));
            this.ofdFile = new global::System.Windows.Forms.OpenFileDialog();
            this.fontDialog1 = new global::System.Windows.Forms.FontDialog();
            this.MyGraph = new global::ZedGraph.ZedGraphControl();
            this.fX64_ButtonMiddle1 = new global::ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new global::ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdCancel = new global::ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmbGlass = new global::ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.lblVe = new global::System.Windows.Forms.Label();
            this.lblNe = new global::System.Windows.Forms.Label();
            this.lblVd = new global::System.Windows.Forms.Label();
            this.lblNd = new global::System.Windows.Forms.Label();
            this.cmbManufacturer = new global::ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.mspMain = new global::System.Windows.Forms.MenuStrip();
            this.tsmView = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tsmRefractiveIndices = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tsmAbsorption = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tsmNdVd = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tsmNeVe = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tsmPgF = new global::System.Windows.Forms.ToolStripMenuItem();
            this.lblGlasCode_d = new global::System.Windows.Forms.Label();
            this.lblColorCode = new global::System.Windows.Forms.Label();
            this.lblGlasCode_e = new global::System.Windows.Forms.Label();
            this.txtInfo = new global::System.Windows.Forms.TextBox();
            this.cmdDown = new global::ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdUp = new global::ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdDelete = new global::ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdEdit = new global::ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdNew = new global::ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.mspMain.SuspendLayout();
            base.SuspendLayout();
            this.fontDialog1.Color = global::System.Drawing.SystemColors.ControlText;
            this.MyGraph.EditButtons = global::System.Windows.Forms.MouseButtons.Right;
            this.MyGraph.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MyGraph.ForeColor = global::System.Drawing.SystemColors.Control;
            this.MyGraph.IsAutoScrollRange = true;
            this.MyGraph.IsEnableSelection = true;
            this.MyGraph.Location = new global::System.Drawing.Point(6, 49);
            this.MyGraph.Margin = new global::System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MyGraph.Name = "MyGraph";
            this.MyGraph.PanModifierKeys = (global::System.Windows.Forms.Keys.Shift);
            this.MyGraph.ScrollGrace = 0d;
            this.MyGraph.ScrollMaxX = 0d;
            this.MyGraph.ScrollMaxY = 0d;
            this.MyGraph.ScrollMaxY2 = 0d;
            this.MyGraph.ScrollMinX = 0d;
            this.MyGraph.ScrollMinY = 0d;
            this.MyGraph.ScrollMinY2 = 0d;
            this.MyGraph.Size = new global::System.Drawing.Size(600, 300);
            this.MyGraph.TabIndex = 142;
            this.MyGraph.ZoomEvent += new global::ZedGraph.ZedGraphControl.ZoomEventHandler(this.MyGraph_ZoomEvent);
            this.MyGraph.PointValueEvent += new global::ZedGraph.ZedGraphControl.PointValueHandler(this.MyGraph_PointValueEvent);
            this.MyGraph.MouseDownEvent += new global::ZedGraph.ZedGraphControl.ZedMouseEventHandler(this.MyGraph_MouseDownEvent);
            this.fX64_ButtonMiddle1.AutoSize = true;
            this.fX64_ButtonMiddle1.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.fX64_ButtonMiddle1.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.fX64_ButtonMiddle1.ForeColor = global::System.Drawing.SystemColors.Control;
            this.fX64_ButtonMiddle1.Image = ((global::System.Drawing.Image)(resources.GetObject("fX64_ButtonMiddle1.Image")));
            this.fX64_ButtonMiddle1.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.fX64_ButtonMiddle1.Location = new global::System.Drawing.Point(1087, 18);
            this.fX64_ButtonMiddle1.MaximumSize = new global::System.Drawing.Size(80, 24);
            this.fX64_ButtonMiddle1.MinimumSize = new global::System.Drawing.Size(80, 24);
            this.fX64_ButtonMiddle1.Name = "fX64_ButtonMiddle1";
            this.fX64_ButtonMiddle1.Selected = false;
            this.fX64_ButtonMiddle1.Size = new global::System.Drawing.Size(80, 24);
            this.fX64_ButtonMiddle1.SuppressInventorSelectSetChanges = true;
            this.fX64_ButtonMiddle1.TabIndex = 141;
            this.fX64_ButtonMiddle1.Text = "FONT";
            this.fX64_ButtonMiddle1.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.fX64_ButtonMiddle1.Visible = false;
            this.fX64_ButtonMiddle1.Click += new global::System.EventHandler(this.fX64_ButtonMiddle1_Click);
            this.cmdOK.AutoSize = true;
            this.cmdOK.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdOK.ForeColor = global::System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new global::System.Drawing.Point(1066, 70);
            this.cmdOK.MaximumSize = new global::System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new global::System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new global::System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 139;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdCancel.ForeColor = global::System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new global::System.Drawing.Point(1066, 112);
            this.cmdCancel.MaximumSize = new global::System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new global::System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new global::System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 138;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmbGlass.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbGlass.DropDownHeight = 200;
            this.cmbGlass.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGlass.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmbGlass.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbGlass.ForeColor = global::System.Drawing.SystemColors.Control;
            this.cmbGlass.FormattingEnabled = true;
            this.cmbGlass.IntegralHeight = false;
            this.cmbGlass.Location = new global::System.Drawing.Point(363, 17);
            this.cmbGlass.MaxDropDownItems = 30;
            this.cmbGlass.Name = "cmbGlass";
            this.cmbGlass.Size = new global::System.Drawing.Size(155, 21);
            this.cmbGlass.TabIndex = 112;
            this.cmbGlass.SelectedIndexChanged += new global::System.EventHandler(this.cmbGlass_SelectedIndexChanged);
            this.lblVe.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVe.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblVe.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblVe.Location = new global::System.Drawing.Point(109, 385);
            this.lblVe.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVe.Name = "lblVe";
            this.lblVe.Size = new global::System.Drawing.Size(80, 23);
            this.lblVe.TabIndex = 103;
            this.lblVe.Text = "{ve}";
            this.lblVe.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNe.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNe.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblNe.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblNe.Location = new global::System.Drawing.Point(11, 385);
            this.lblNe.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNe.Name = "lblNe";
            this.lblNe.Size = new global::System.Drawing.Size(80, 23);
            this.lblNe.TabIndex = 102;
            this.lblNe.Text = "{ne}";
            this.lblNe.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.lblVd.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVd.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblVd.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblVd.Location = new global::System.Drawing.Point(109, 352);
            this.lblVd.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVd.Name = "lblVd";
            this.lblVd.Size = new global::System.Drawing.Size(80, 25);
            this.lblVd.TabIndex = 101;
            this.lblVd.Text = "{vd}";
            this.lblVd.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNd.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNd.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblNd.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblNd.Location = new global::System.Drawing.Point(10, 352);
            this.lblNd.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNd.Name = "lblNd";
            this.lblNd.Size = new global::System.Drawing.Size(80, 25);
            this.lblNd.TabIndex = 100;
            this.lblNd.Text = "{nd}";
            this.lblNd.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.cmbManufacturer.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbManufacturer.DropDownHeight = 200;
            this.cmbManufacturer.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbManufacturer.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmbManufacturer.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbManufacturer.ForeColor = global::System.Drawing.SystemColors.Control;
            this.cmbManufacturer.FormattingEnabled = true;
            this.cmbManufacturer.IntegralHeight = false;
            this.cmbManufacturer.Location = new global::System.Drawing.Point(202, 17);
            this.cmbManufacturer.MaxDropDownItems = 30;
            this.cmbManufacturer.Name = "cmbManufacturer";
            this.cmbManufacturer.Size = new global::System.Drawing.Size(155, 21);
            this.cmbManufacturer.TabIndex = 61;
            this.cmbManufacturer.SelectedIndexChanged += new global::System.EventHandler(this.cmbManufacturer_SelectedIndexChanged);
            this.mspMain.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.mspMain.Dock = global::System.Windows.Forms.DockStyle.None;
            this.mspMain.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.tsmView});
            this.mspMain.Location = new global::System.Drawing.Point(0, 17);
            this.mspMain.Name = "mspMain";
            this.mspMain.Size = new global::System.Drawing.Size(50, 24);
            this.mspMain.TabIndex = 3;
            this.mspMain.Text = "Main";
            this.tsmView.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.tsmRefractiveIndices,
            this.tsmAbsorption,
            this.tsmNdVd,
            this.tsmNeVe,
            this.tsmPgF});
            this.tsmView.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsmView.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmView.Name = "tsmView";
            this.tsmView.Size = new global::System.Drawing.Size(42, 20);
            this.tsmView.Text = "View";
            this.tsmRefractiveIndices.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.tsmRefractiveIndices.CheckOnClick = true;
            this.tsmRefractiveIndices.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmRefractiveIndices.Name = "tsmRefractiveIndices";
            this.tsmRefractiveIndices.Size = new global::System.Drawing.Size(160, 22);
            this.tsmRefractiveIndices.Tag = "";
            this.tsmRefractiveIndices.Text = "Refractive Indices";
            this.tsmRefractiveIndices.Click += new global::System.EventHandler(this.tsmRefractiveIndices_Click);
            this.tsmAbsorption.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.tsmAbsorption.CheckOnClick = true;
            this.tsmAbsorption.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmAbsorption.Name = "tsmAbsorption";
            this.tsmAbsorption.Size = new global::System.Drawing.Size(160, 22);
            this.tsmAbsorption.Text = "Absorption";
            this.tsmAbsorption.Click += new global::System.EventHandler(this.tsmAbsorption_Click);
            this.tsmNdVd.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.tsmNdVd.CheckOnClick = true;
            this.tsmNdVd.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmNdVd.Name = "tsmNdVd";
            this.tsmNdVd.Size = new global::System.Drawing.Size(160, 22);
            this.tsmNdVd.Tag = "";
            this.tsmNdVd.Text = "Abbe Chart (nd-vd)";
            this.tsmNdVd.Click += new global::System.EventHandler(this.tsmNdVd_Click);
            this.tsmNeVe.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.tsmNeVe.CheckOnClick = true;
            this.tsmNeVe.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmNeVe.Name = "tsmNeVe";
            this.tsmNeVe.Size = new global::System.Drawing.Size(160, 22);
            this.tsmNeVe.Tag = "";
            this.tsmNeVe.Text = "Abbe Chart (ne-ve)";
            this.tsmNeVe.Click += new global::System.EventHandler(this.tsmNeVe_Click);
            this.tsmPgF.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            this.tsmPgF.CheckOnClick = true;
            this.tsmPgF.ForeColor = global::System.Drawing.SystemColors.Control;
            this.tsmPgF.Name = "tsmPgF";
            this.tsmPgF.Size = new global::System.Drawing.Size(160, 22);
            this.tsmPgF.Tag = "";
            this.tsmPgF.Text = "PgF Chart";
            this.tsmPgF.Click += new global::System.EventHandler(this.tsmPgF_Click);
            this.lblGlasCode_d.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlasCode_d.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblGlasCode_d.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblGlasCode_d.Location = new global::System.Drawing.Point(211, 352);
            this.lblGlasCode_d.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblGlasCode_d.Name = "lblGlasCode_d";
            this.lblGlasCode_d.Size = new global::System.Drawing.Size(144, 25);
            this.lblGlasCode_d.TabIndex = 143;
            this.lblGlasCode_d.Text = "Glascode_d";
            this.lblGlasCode_d.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.lblColorCode.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColorCode.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblColorCode.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblColorCode.Location = new global::System.Drawing.Point(359, 352);
            this.lblColorCode.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblColorCode.Name = "lblColorCode";
            this.lblColorCode.Size = new global::System.Drawing.Size(159, 25);
            this.lblColorCode.TabIndex = 144;
            this.lblColorCode.Text = "ColorCode";
            this.lblColorCode.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.lblGlasCode_e.Font = new global::System.Drawing.Font("Calibri", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlasCode_e.ForeColor = global::System.Drawing.SystemColors.Control;
            this.lblGlasCode_e.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.lblGlasCode_e.Location = new global::System.Drawing.Point(211, 379);
            this.lblGlasCode_e.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblGlasCode_e.Name = "lblGlasCode_e";
            this.lblGlasCode_e.Size = new global::System.Drawing.Size(144, 29);
            this.lblGlasCode_e.TabIndex = 146;
            this.lblGlasCode_e.Text = "Glascode_e";
            this.lblGlasCode_e.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.txtInfo.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo.Location = new global::System.Drawing.Point(6, 411);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new global::System.Drawing.Size(598, 0);
            this.txtInfo.TabIndex = 147;
            this.cmdDown.AutoSize = true;
            this.cmdDown.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdDown.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdDown.ForeColor = global::System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdDown.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverDown;
            this.cmdDown.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverDown;
            this.cmdDown.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdDown.Image")));
            this.cmdDown.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdDown.Location = new global::System.Drawing.Point(580, 371);
            this.cmdDown.MaximumSize = new global::System.Drawing.Size(24, 24);
            this.cmdDown.MinimumSize = new global::System.Drawing.Size(24, 24);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Selected = false;
            this.cmdDown.Size = new global::System.Drawing.Size(24, 24);
            this.cmdDown.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDown;
            this.cmdDown.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDown;
            this.cmdDown.SuppressInventorSelectSetChanges = true;
            this.cmdDown.TabIndex = 221;
            this.cmdDown.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDown.Click += new global::System.EventHandler(this.cmdDown_Click);
            this.cmdUp.AutoSize = true;
            this.cmdUp.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdUp.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdUp.ForeColor = global::System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdUp.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverUp;
            this.cmdUp.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverUp;
            this.cmdUp.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdUp.Image")));
            this.cmdUp.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdUp.Location = new global::System.Drawing.Point(580, 371);
            this.cmdUp.MaximumSize = new global::System.Drawing.Size(24, 24);
            this.cmdUp.MinimumSize = new global::System.Drawing.Size(24, 24);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Selected = false;
            this.cmdUp.Size = new global::System.Drawing.Size(24, 24);
            this.cmdUp.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalUp;
            this.cmdUp.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalUp;
            this.cmdUp.SuppressInventorSelectSetChanges = true;
            this.cmdUp.TabIndex = 220;
            this.cmdUp.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdUp.Click += new global::System.EventHandler(this.cmdUp_Click);
            this.cmdDelete.AutoSize = true;
            this.cmdDelete.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdDelete.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdDelete.ForeColor = global::System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdDelete.HoverImage_Dark = ((global::System.Drawing.Image)(resources.GetObject("cmdDelete.HoverImage_Dark")));
            this.cmdDelete.HoverImage_Light = ((global::System.Drawing.Image)(resources.GetObject("cmdDelete.HoverImage_Light")));
            this.cmdDelete.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdDelete.Image")));
            this.cmdDelete.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdDelete.Location = new global::System.Drawing.Point(581, 17);
            this.cmdDelete.MaximumSize = new global::System.Drawing.Size(24, 24);
            this.cmdDelete.MinimumSize = new global::System.Drawing.Size(24, 24);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.Size = new global::System.Drawing.Size(24, 24);
            this.cmdDelete.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDelete24x24;
            this.cmdDelete.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDelete24x24;
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.TabIndex = 225;
            this.cmdDelete.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDelete.Click += new global::System.EventHandler(this.cmdDelete_Click);
            this.cmdEdit.AutoSize = true;
            this.cmdEdit.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdEdit.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdEdit.ForeColor = global::System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdEdit.HoverImage_Dark = ((global::System.Drawing.Image)(resources.GetObject("cmdEdit.HoverImage_Dark")));
            this.cmdEdit.HoverImage_Light = ((global::System.Drawing.Image)(resources.GetObject("cmdEdit.HoverImage_Light")));
            this.cmdEdit.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdEdit.Image")));
            this.cmdEdit.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdEdit.Location = new global::System.Drawing.Point(554, 17);
            this.cmdEdit.MaximumSize = new global::System.Drawing.Size(24, 24);
            this.cmdEdit.MinimumSize = new global::System.Drawing.Size(24, 24);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Selected = false;
            this.cmdEdit.Size = new global::System.Drawing.Size(24, 24);
            this.cmdEdit.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalEdit24x24;
            this.cmdEdit.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalEdit24x24;
            this.cmdEdit.SuppressInventorSelectSetChanges = false;
            this.cmdEdit.TabIndex = 224;
            this.cmdEdit.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdEdit.Click += new global::System.EventHandler(this.cmdEdit_Click);
            this.cmdNew.AutoSize = true;
            this.cmdNew.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.cmdNew.Font = new global::System.Drawing.Font("Calibri", 8.25f);
            this.cmdNew.ForeColor = global::System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdNew.HoverImage_Dark = ((global::System.Drawing.Image)(resources.GetObject("cmdNew.HoverImage_Dark")));
            this.cmdNew.HoverImage_Light = ((global::System.Drawing.Image)(resources.GetObject("cmdNew.HoverImage_Light")));
            this.cmdNew.Image = ((global::System.Drawing.Image)(resources.GetObject("cmdNew.Image")));
            this.cmdNew.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            this.cmdNew.Location = new global::System.Drawing.Point(527, 17);
            this.cmdNew.MaximumSize = new global::System.Drawing.Size(24, 24);
            this.cmdNew.MinimumSize = new global::System.Drawing.Size(24, 24);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.Size = new global::System.Drawing.Size(24, 24);
            this.cmdNew.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalNew24x24;
            this.cmdNew.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalNew24x24;
            this.cmdNew.SuppressInventorSelectSetChanges = true;
            this.cmdNew.TabIndex = 223;
            this.cmdNew.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdNew.Click += new global::System.EventHandler(this.cmdAdd_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = global::System.Drawing.Color.FromArgb(53, 56, 57);
            base.ClientSize = new global::System.Drawing.Size(616, 416);
            base.Controls.Add(this.cmdDelete);
            base.Controls.Add(this.cmdEdit);
            base.Controls.Add(this.cmdNew);
            base.Controls.Add(this.cmdDown);
            base.Controls.Add(this.cmdUp);
            base.Controls.Add(this.txtInfo);
            base.Controls.Add(this.lblGlasCode_e);
            base.Controls.Add(this.lblColorCode);
            base.Controls.Add(this.lblGlasCode_d);
            base.Controls.Add(this.MyGraph);
            base.Controls.Add(this.fX64_ButtonMiddle1);
            base.Controls.Add(this.cmdOK);
            base.Controls.Add(this.cmdCancel);
            base.Controls.Add(this.cmbGlass);
            base.Controls.Add(this.lblVe);
            base.Controls.Add(this.lblNe);
            base.Controls.Add(this.lblVd);
            base.Controls.Add(this.lblNd);
            base.Controls.Add(this.cmbManufacturer);
            base.Controls.Add(this.mspMain);
            this.ForeColor = global::System.Drawing.SystemColors.Control;
            base.MainMenuStrip = this.mspMain;
            base.Margin = new global::System.Windows.Forms.Padding(2, 3, 2, 3);
            base.Name = "frmOpticMaterial";
            base.Opacity = 0.9999999999999999d;
            base.ShowIcon = false;
            base.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Glass Catalog";
            base.Shown += new global::System.EventHandler(this.frmMain_Shown);
            this.mspMain.ResumeLayout(false);
            this.mspMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        #endregion Windows Form Designer generated code



        #region Constructors


        /// <summary>
        /// Builds the marker list before InitializeComponent and then applies style and window
        /// position. bInitializing stays true throughout, so no attribute write can happen while
        /// the form is being built.
        /// </summary>
        public frmOpticMaterial()
        {
            bInitializing = true;

            MultiMfgDisplaySymbols = new List<Symbol>();
            Symbol symbol = new Symbol(SymbolType.Circle, Color.Yellow);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Yellow);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Diamond, Color.Ivory);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Ivory);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Square, Color.Red);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Red);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Triangle, Color.LawnGreen);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.LawnGreen);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.TriangleDown, Color.MediumBlue);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.MediumBlue);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Circle, Color.Indigo);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Indigo);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Diamond, Color.Turquoise);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Turquoise);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Square, Color.RosyBrown);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.RosyBrown);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.Triangle, Color.Gainsboro);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Gainsboro);
            MultiMfgDisplaySymbols.Add(symbol);
            symbol = new Symbol(SymbolType.TriangleDown, Color.Purple);
            symbol.Border = new Border(true, Color.Black, 1);
            symbol.Fill = new Fill(Color.Purple);
            MultiMfgDisplaySymbols.Add(symbol);

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Replaces the designer's near-1 opacity with 0, so the form starts fully transparent.
            this.Opacity = 0.0d;
            SetStyleToControl();
            LoadApplicationSettings();
            bInitializing = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the glass to
        /// preselect is stored. The glass is only looked up later, when the form is shown, and it
        /// is matched by name.
        /// </summary>
        public frmOpticMaterial(OpticData.Glass argPreselectGlass) : this()
        {
            bInitializing = true;
            _preselectGlass = argPreselectGlass;
            bInitializing = false;
        }

        /// <summary>
        /// Reads the glass name from the occurrence's "FX64_Optic_Attributes" set, attribute
        /// "FX64_Material", which is the same key SetGlassData writes. The occurrence is kept in
        /// _occurrence and becomes the target of later saves.
        /// </summary>
        public frmOpticMaterial(ComponentOccurrence componentOccurrence) : this()
        {
            bInitializing = true;
            _occurrence = componentOccurrence;
            AttributeSet attribSet = null;
            try
            {
                // A failed lookup of the attribute set is logged and treated as "no set". The form
                // still opens, just without a preselected glass.
                attribSet = componentOccurrence.AttributeSets["FX64_Optic_Attributes"];
            }
            catch (Exception ex) 
            { 
                FX64_Utility.LogException(ex);
                attribSet = null;
            }
            if (attribSet != null)
            { 
                try
                {
                    // If the name cannot be resolved, the exception is logged and _preselectGlass
                    // stays null, so the form falls back to the first glass of the first
                    // manufacturer.
                    _preselectGlass = FX64_Utility.GetGlassByName(attribSet["FX64_Material"].Value.ToString());
                }
                catch(Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    FX64_Utility.Log("Exception in FX64_OpticMaterialControl > getGlassByName");
                }
            }
            bInitializing = false;
        }

        #region Initialization

        #region LoadGlassData

        /// <summary>
        /// Glass data is loaded when the form is first shown, not in the constructor, so the
        /// preselection from either constructor is already in place.
        /// </summary>
        private void frmMain_Shown(System.Object sender, System.EventArgs e)
        {
            LoadGlassData();
        }

        /// <summary>
        /// Also called after a glass is added, edited or deleted, so it must rebuild everything
        /// from FX64_Utility.GlassData. bInitializing is raised around the whole sequence so the
        /// selection events it triggers update the display without writing an attribute.
        /// </summary>
        private void LoadGlassData()
        {
            bInitializing = true;
            // Refills the manufacturer combo and selects index 0. Clearing the items resets the
            // selection, so that assignment raises SelectedIndexChanged, which fills the glass
            // combo and selects its first entry.
            GetGlassData(true);
            try
            {
                if (_preselectGlass != null)
                {
                    // Finds the first manufacturer whose list has a glass with the preselected
                    // name and selects it, which refills cmbGlass for that manufacturer before the
                    // next line picks the glass by name. _preselectGlass is never cleared, so
                    // every reload goes back to this glass.
                    cmbManufacturer.SelectedIndex = cmbManufacturer.Items.IndexOf(FX64_Utility.GlassData.FirstOrDefault(manu => manu.Glasses.FirstOrDefault(glass => glass.Name == _preselectGlass.Name) != null));
                    cmbGlass.SelectedItem = cmbGlass.Items.OfType<Glass>().FirstOrDefault(gl => gl.Name == _preselectGlass.Name);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in frmAbbe_Shown");
            }
            // default:
            tsmNdVd_Click(tsmNdVd, new EventArgs());
            bInitializing = false;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Escape closes the form. Returning true stops the key from being processed any further;
        /// all other keys go to the base handler.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                tsmQuit_Click(null, null);
                return true;
            }
            else
                return base.ProcessDialogKey(keyData);
        }

        #region Menu

        private void tsmQuit_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each View handler follows the same order: check its own menu item, set Current (which
        /// drops the zoom when the type changes), then redraw.
        /// </summary>
        private void tsmRefractiveIndices_Click(System.Object sender, System.EventArgs e)
        {
            SetViewState(sender);
            Current = ChartTypeEnum.RefractiveIndices;
            DrawChart();
        }

        private void tsmAbsorption_Click(System.Object sender, System.EventArgs e)
        {
            SetViewState(sender);
            Current = ChartTypeEnum.Absorption;
            DrawChart();
        }
        private void tsmNdVd_Click(System.Object sender, System.EventArgs e)
        {
            SetViewState(sender);
            Current = ChartTypeEnum.Abbe_nd_vd;
            DrawChart();
        }

        private void tsmNeVe_Click(System.Object sender, System.EventArgs e)
        {
            SetViewState(sender);
            Current = ChartTypeEnum.Abbe_ne_ve;
            DrawChart();
        }

        private void tsmPgF_Click(System.Object sender, System.EventArgs e)
        {
            SetViewState(sender);
            Current = ChartTypeEnum.PgF;
            DrawChart();
        }


        #endregion


        /// <summary>
        /// Any manufacturer change refills and reselects the glass list, which in turn runs
        /// SetGlassData through the glass combo's own event.
        /// </summary>
        private void cmbManufacturer_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            GetGlassData(false);
        }

        private void cmbGlass_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            SetGlassData();
        }

        /// <summary>
        /// With the right button, finds the curve point nearest the click and selects the Glass
        /// stored in its Tag. Setting cmbGlass.SelectedItem raises SelectedIndexChanged and so
        /// redraws the chart around that glass.
        /// </summary>
        private bool MyGraph_MouseDownEvent(ZedGraph.ZedGraphControl sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool processed = false;

            if (e.Button == MouseButtons.Right)
            {
                GraphPane pane = sender.GraphPane;
                CurveItem curvesel;
                int index;
                System.Drawing.PointF ClickedPoint = new System.Drawing.PointF(e.X, e.Y);
                if (pane.FindNearestPoint(ClickedPoint, out curvesel, out index))
                {
                    if (curvesel.Points is PointPairList)
                    {
                        Glass? g = curvesel[index].Tag as Glass;
                        cmbGlass.SelectedItem = g;
                        processed = true;
                        // Returning true reports the click as handled to ZedGraph; when no point
                        // is found, or the curve is not a PointPairList, false is returned and
                        // ZedGraph handles the click as usual.
                        return true;
                    }
                }
            }

            return processed;
        }

        /// <summary>
        /// Called for the point under the mouse. Only when Ctrl is the single modifier held is that
        /// point's glass selected, so ordinary hovering leaves the selection alone.
        /// </summary>
        private string MyGraph_PointValueEvent(ZedGraph.ZedGraphControl sender, ZedGraph.GraphPane pane, ZedGraph.CurveItem curve, int iPt)
        {

            Glass g = curve[iPt].Tag as Glass;
            if(System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                cmbGlass.SelectedItem = g;
            }
            return "";
        }

        #endregion

        #endregion Initialization


        /// <summary>
        /// Raised from the SelectedGlass setter with the new glass.
        /// </summary>
        public event SelectedGlassChangedEventHandler SelectedGlassChanged;
        public delegate void SelectedGlassChangedEventHandler(Glass newGlass);
        /// <summary>
        /// The event fires only when the assigned value differs from the current one by !=.
        /// Exceptions thrown by handlers are logged and swallowed, so a failing subscriber does not
        /// stop SetGlassData.
        /// </summary>
        public Glass SelectedGlass
        {
            get
            {
                return _selectedGlass;
            }
            set
            {
                if (_selectedGlass != value)
                {
                    _selectedGlass = value;
                    try
                    {
                        if (SelectedGlassChanged != null)
                            SelectedGlassChanged(value);

                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        #endregion

        #region Variables


        /// <summary>
        /// Backing field for SelectedGlass; null until the first glass is selected.
        /// </summary>
        Glass _selectedGlass;
        /// <summary>
        /// True while the form is being built or reloaded; while it is set, SetGlassData does not
        /// write the material attribute.
        /// </summary>
        bool bInitializing;
        /// <summary>
        /// Glass to select after loading. Set by either constructor and matched by Name, not by
        /// reference.
        /// </summary>
        Glass _preselectGlass;
        /// <summary>
        /// Set only by the occurrence constructor. When present, it takes priority over the browser
        /// selection as the object the material is saved to.
        /// </summary>
        private readonly ComponentOccurrence _occurrence;
        private AppSettings _appSettings = new AppSettings();
        internal AppSettings AppSettings
        {
            get
            {
                return _appSettings;
            }
            set
            {
                this._appSettings = value;
            }
        }

        #endregion


        /// <summary>
        /// Centres the form on the primary screen's working area when it is in normal state. For
        /// example, a 1920 x 1040 area and a 620 x 450 form give a location of (650, 295).
        /// </summary>
        private void LoadApplicationSettings()
        {
            try
            {
                if (WindowState == FormWindowState.Normal)
                {
                    Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Width / 2 - Size.Width / 2, Screen.PrimaryScreen.WorkingArea.Height / 2 - Size.Height / 2);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in frmAbbe LoadApplicationSettings");
            }
        }

        /// <summary>
        /// Makes the menu behave as a single choice: all five items are unchecked, then the sender
        /// is checked. The sender must be a ToolStripMenuItem; LoadGlassData passes tsmNdVd.
        /// </summary>
        private void SetViewState(object sender)
        {
            tsmRefractiveIndices.Checked = false;
            tsmAbsorption.Checked = false;
            tsmNdVd.Checked = false;
            tsmNeVe.Checked = false;
            tsmPgF.Checked = false;
            (sender as ToolStripMenuItem).Checked = true;
        }

        /// <summary>
        /// With Initialize true, rebuilds the manufacturer list; with false, rebuilds the glass
        /// list for the selected manufacturer. If GlassData is null, both combos keep their current
        /// contents.
        /// </summary>
        private void GetGlassData(bool Initialize)
        {
            if (FX64_Utility.GlassData != null)
            {
                if (Initialize)
                {
                    cmbManufacturer.Items.Clear();
                    // Manufacturers are listed in order of how many glasses they have, largest
                    // first. The string "All" is always appended last.
                    foreach (FX64_Manufacturer item in FX64_Utility.GlassData.OrderByDescending(mfg => mfg.Glasses.Count))
                    {
                        cmbManufacturer.Items.Add(item);
                    }
                    cmbManufacturer.Items.Add("All");
                    if (cmbManufacturer.Items.Count > 0)
                    {
                        cmbManufacturer.SelectedIndex = 0;
                    }
                    cmbManufacturer.Enabled = (cmbManufacturer.Items.Count > 0);
                }
                else
                {
                    if (cmbManufacturer.Items.Count > 0)
                    {
                        cmbGlass.Items.Clear();

                        IEnumerable<Glass> glasses;
                        // Any selected item whose text is "All" is treated as the combined list,
                        // which flattens every manufacturer's glasses. A glass name that appears
                        // for two manufacturers then appears twice.
                        if (cmbManufacturer.SelectedItem.ToString().Equals("All"))
                        {
                            glasses = FX64_Utility.GlassData.SelectMany(item => item.Glasses).ToList();
                        }
                        else
                        {
                            // The manufacturer is found by comparing Name with the selected item's
                            // ToString(). If no manufacturer matches, the method returns with
                            // cmbGlass already cleared.
                            var t = FX64_Utility.GlassData.FirstOrDefault(item => item.Name == cmbManufacturer.SelectedItem.ToString());
                            if (t == null)
                                return;
                            glasses = t.Glasses;
                        }

                        // Glasses are sorted by name. Selecting index 0 afterwards raises
                        // SelectedIndexChanged and so runs SetGlassData for the first glass.
                        foreach (var item in glasses.OrderBy(item => item.Name))
                        {
                            cmbGlass.Items.Add(item);
                        }

                        if (cmbGlass.Items.Count > 0)
                        {
                            cmbGlass.SelectedIndex = 0;
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Runs on every glass selection. It updates SelectedGlass, the labels and the info text,
        /// redraws the chart of the checked view, and saves the glass name unless the form is
        /// initializing. A null selection leaves all displays unchanged.
        /// </summary>
        private void SetGlassData()
        {
            SelectedGlass = (Glass)cmbGlass.SelectedItem;
            if (SelectedGlass != null)
            {
                // Refractive indices are rounded to 6 decimals for display, so 1.51680012 shows as
                // 1.5168. The Abbe numbers are shown as stored.
                lblNd.Text = "nd = " + Math.Round(SelectedGlass.RefIndex_nd, 6).ToString();
                lblVd.Text = "vd = " + SelectedGlass.Abbe_vd.ToString();
                lblGlasCode_d.Text = "Code (d) =" + SelectedGlass.GlassCode_d;
                lblNe.Text = "ne = " + Math.Round(SelectedGlass.RefIndex_ne, 6).ToString();
                lblVe.Text = "ve = " + SelectedGlass.Abbe_ve.ToString();
                lblGlasCode_e.Text = "Code (e) =" + SelectedGlass.GlassCode_e;
                lblColorCode.Text = "Colorcode =" + SelectedGlass.ColorCode_Lambda80_Lambda5;

                // Builds three sections (chemical, thermal and mechanical), each with a header
                // line, one line per property, and a blank line between sections.
                var info = new System.Text.StringBuilder();
                info.Append("chemical properties:");
                info.Append(Environment.NewLine);
                foreach (var item in SelectedGlass.Chemical_properties)
                {
                    info.Append(item);
                    info.Append(Environment.NewLine);
                }
                info.Append(Environment.NewLine);
                info.Append("thermal properties:");
                info.Append(Environment.NewLine);
                foreach (var item in SelectedGlass.Thermal_properties)
                {
                    info.Append(item);
                    info.Append(Environment.NewLine);
                }
                info.Append(Environment.NewLine);
                info.Append("mechanical properties:");
                info.Append(Environment.NewLine);
                foreach (var item in SelectedGlass.Mechanical_properties)
                {
                    info.Append(item);
                    info.Append(Environment.NewLine);
                }

                txtInfo.ScrollBars = ScrollBars.Vertical;
                txtInfo.Text = info.ToString();


                // Current is taken from the checked menu item, so the chart type matches the menu
                // even if Current was set elsewhere. Keeping the same type keeps the saved zoom.
                if (tsmRefractiveIndices.Checked)
                {
                    Current = ChartTypeEnum.RefractiveIndices;
                }
                else if (tsmAbsorption.Checked)
                {
                    Current = ChartTypeEnum.Absorption;
                }
                else if (tsmNdVd.Checked)
                {
                    Current = ChartTypeEnum.Abbe_nd_vd;
                }
                else if (tsmNeVe.Checked)
                {
                    Current = ChartTypeEnum.Abbe_ne_ve;
                }
                else if (tsmPgF.Checked)
                {
                    Current = ChartTypeEnum.PgF;
                }

                DrawChart();

                // save to Inventor
                if (!bInitializing)
                {
                    // The save target is _occurrence when one was given. Otherwise it is the first
                    // pre-selected item across all folders of the browser dialog, using the
                    // InventorObject of its FX64_OpticalBrowserItem tag. If any link in that chain
                    // is null, the result is null and nothing is saved.
                    object InventorObject = _occurrence ?? (FX64_Utility.LambdaSpectApplication?.BrowserDialog?.trvContentList.Folders.SelectMany(item => item.Value.Items).FirstOrDefault(item => item.PreSelected)?.Tag as FX64_OpticalBrowserItem)?.InventorObject;
                    if (InventorObject != null)
                    {
                        // Stores the glass name under "FX64_Material", the key the occurrence
                        // constructor reads back, and then reports the attribute change to the
                        // add-in.
                        FX64_Utility.SaveAttribute(InventorObject, "FX64_Material", SelectedGlass.Name);
                        AddInServer.OnDocumentChange_Reaction("FX64_Attribute");
                    }
                }
            }
        }

        public enum ChartTypeEnum
        {
            RefractiveIndices,
            Absorption,
            Abbe_nd_vd,
            Abbe_ne_ve,
            PgF
        }

        /// <summary>
        /// Changing to a different chart type clears currentZoom, so the new chart opens unzoomed.
        /// Setting the same type keeps the zoom, which the scatter charts reapply after each
        /// redraw.
        /// </summary>
        public ChartTypeEnum Current
        {
            get
            {
                return current;
            }
            set
            {
                if (value != current)
                {
                    // when changing the type of chart you should return to default zoom
                    currentZoom = null;
                }
                current = value;
            }
        }
        /// <summary>
        /// Starts on the nd-vd Abbe chart, the same view LoadGlassData selects.
        /// </summary>
        ChartTypeEnum current = ChartTypeEnum.Abbe_nd_vd;

        /// <summary>
        /// Last zoom state reported by ZedGraph's ZoomEvent. It is reapplied by the Abbe and PgF
        /// charts but not by the two spectral charts.
        /// </summary>
        private ZoomState currentZoom;

        /// <summary>
        /// The two spectral charts plot the glass held in cmbGlass and draw nothing when none is
        /// selected. The three scatter charts plot whole catalogues and mark SelectedGlass.
        /// </summary>
        private void DrawChart()
        {
            switch (Current) { 
                case ChartTypeEnum.RefractiveIndices:
                    DrawChart_RefractiveIndices(cmbGlass.SelectedItem as Glass);
                    break;
                case ChartTypeEnum.Absorption:
                        DrawChart_Absorption(cmbGlass.SelectedItem as Glass);
                    break;
                case ChartTypeEnum.Abbe_nd_vd:
                    DrawChart_AbbeNdVd();
                    break;
                case ChartTypeEnum.Abbe_ne_ve:
                    DrawChart_AbbeNeVe();
                    break;
                case ChartTypeEnum.PgF:
                    DrawChart_PgF();
                    break;
            }
        }

        /// <summary>
        /// Plots index against wavelength for a single glass. Each point's Tag is the glass, so a
        /// right click selects the same glass again.
        /// </summary>
        private void DrawChart_RefractiveIndices(Glass Glass)
        {

            if (Glass != null)
            {
                GraphPane myPane = MyGraph.GraphPane;
                myPane.CurveList.Clear();
                myPane.GraphObjList.Clear();

                myPane.Title.Text = "";
                myPane.XAxis.Title.Text = FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm");
                myPane.YAxis.Title.Text = "Index";

                SetStyleToChart(myPane);

                var pointlist = new PointPairList();
                foreach (RefractiveIndex item in Glass.RefractiveIndices)
                {
                    pointlist.Add(new PointPair(item.Wavelength, item.RefIndex, 0d, Glass));
                }

                // Max and Min need at least one point, since LINQ's Max and Min throw on an empty
                // sequence.
                var MaxX = pointlist.Max(pair => pair.X);
                var MinX = pointlist.Min(pair => pair.X);
                var MaxY = pointlist.Max(pair => pair.Y);
                var MinY = pointlist.Min(pair => pair.Y);

                // The X range is widened to include at least 380 to 780, so the span is never
                // below 400. Data from 400 to 700 becomes 380 to 780, a span of 400, which keeps
                // the 50 step; data from 365 to 1014 gives a span of 649 and a step of 100.
                var Step = 50d;
                if (MaxX < 780d)
                {
                    MaxX = 780d;
                }

                if (MinX > 380d)
                {
                    MinX = 380d;
                }

                var span = MaxX - MinX;

                if (span > 2000)
                {
                    Step = 500;
                }
                if ((span > 1000) & (span <= 2000))
                {
                    Step = 250;
                }
                if ((span > 400) & (span <= 1000))
                {
                    Step = 100;
                }

                myPane.XAxis.MajorGrid.IsVisible = true;
                myPane.XAxis.MajorGrid.Color = Color.Black;
                myPane.XAxis.Scale.Min = MinX;
                myPane.XAxis.Scale.Max = MaxX;
                myPane.XAxis.Scale.MajorStep = Step;
                myPane.XAxis.Scale.IsReverse = false;

                myPane.YAxis.MajorGrid.IsVisible = true;
                myPane.YAxis.MajorGrid.Color = Color.Black;
                myPane.YAxis.Type = AxisType.Linear;
                myPane.YAxis.Scale.Exponent = 1;
                // Leaves a margin of 0.02 above and below the data and places grid lines every
                // 0.02.
                myPane.YAxis.Scale.Min = MinY - 0.02;
                myPane.YAxis.Scale.Max = MaxY + 0.02;
                myPane.YAxis.Scale.MajorStep = 0.02d;
                myPane.Legend.IsVisible = false;

                LineItem refindex = myPane.AddCurve("Index", pointlist, Color.White);
                refindex.Line.SmoothTension = 0.1f;
                refindex.Line.Width = 0.5f;
                refindex.Line.IsVisible = true;
                refindex.Line.Color = Color.White;
                refindex.Line.IsAntiAlias = true;
                // A single returned colour becomes a solid fill; several colours become a gradient
                // fill across the curve.
                var gradientWave = FX64_SpectralColor.GetWavelengthGradient(MinX, MaxX);
                if (gradientWave.Length == 1)
                {
                    refindex.Line.Fill = new Fill(gradientWave[0]);
                }
                else
                {
                    refindex.Line.Fill = new Fill(gradientWave);
                }
                refindex.Symbol.IsVisible = false;

                MyGraph.AxisChange();
                Refresh();
            }
        }

        private void DrawChart_Absorption(Glass Glass)
        {

            if (Glass != null)
            {
                GraphPane myPane = MyGraph.GraphPane;
                myPane.CurveList.Clear();
                myPane.GraphObjList.Clear();

                myPane.Title.Text = "";
                myPane.XAxis.Title.Text = FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm");
                myPane.YAxis.Title.Text = "Absorption (mm-1)";

                SetStyleToChart(myPane);

                var pointlist = new PointPairList();

                foreach (Transmission item in Glass.TransmissionCoeffs)
                {
                    // Coefficients of exactly 1 mean no absorption and are left out. The plotted
                    // value is 1 minus the coefficient, so 0.95 is shown as 0.05. If every
                    // coefficient is 1, the list is empty and the X range stays 380 to 780 nm.
                    if (item.Coefficient != 1)
                    {
                        pointlist.Add(new PointPair(item.WaveLength, 1 - item.Coefficient, 0d, Glass));
                    }
                }

                // An empty point list falls back to the 380 to 780 range instead of calling Max or
                // Min on no points.
                var MaxX = pointlist.Count > 0 ? pointlist.Max(pair => pair.X) : 780d;
                var MinX = pointlist.Count > 0 ? pointlist.Min(pair => pair.X) : 380d;

                var Stp = 50d;

                if (MaxX < 780d)
                {
                    MaxX = 780d;
                }

                if (MinX > 380d)
                {
                    MinX = 380d;
                }

                // Uses the same span-to-step rule as the refractive index chart, for example a
                // span of 1500 gives a step of 250.
                var span = MaxX - MinX;

                if (span > 2000)
                {
                    Stp = 500;
                }
                if ((span > 1000) & (span <= 2000))
                {
                    Stp = 250;
                }
                if ((span > 400) & (span <= 1000))
                {
                    Stp = 100;
                }

                myPane.XAxis.MajorGrid.IsVisible = true;
                myPane.XAxis.MajorGrid.Color = FX64_Utility.ForeColor;
                myPane.XAxis.Scale.Min = MinX;
                myPane.XAxis.Scale.Max = MaxX;
                myPane.XAxis.Scale.MajorStep = Stp;
                myPane.XAxis.Scale.IsReverse = false;

                myPane.YAxis.MajorGrid.IsVisible = true;
                myPane.YAxis.MajorGrid.Color = FX64_Utility.ForeColor;
                myPane.YAxis.Type = AxisType.Linear;
                // The Y axis is fixed at 0 to 1 in steps of 0.2, matching the plotted values of 1
                // minus a coefficient.
                myPane.YAxis.Scale.Min = 0d;
                myPane.YAxis.Scale.Max = 1d;
                myPane.YAxis.Scale.MajorStep = 0.2d;
                myPane.Legend.IsVisible = false;

                LineItem absorption = myPane.AddCurve("Absorption (mm-1)", pointlist, Color.White);
                absorption.Line.IsSmooth = false;
                absorption.Line.Width = 0.5f;
                absorption.Line.IsVisible = true;
                absorption.Line.Color = Color.White;
                absorption.Line.IsAntiAlias = true;
                var gradientWave = FX64_SpectralColor.GetWavelengthGradient(MinX, MaxX);
                if (gradientWave.Length == 1)
                {
                    absorption.Line.Fill = new Fill(gradientWave[0]);
                }
                else
                {
                    absorption.Line.Fill = new Fill(gradientWave);
                }
                absorption.Symbol.IsVisible = false;

                MyGraph.AxisChange();
                Refresh();
            }
        }

        /// <summary>
        /// Scatters nd against vd for the chosen manufacturer, or for all of them, with one curve
        /// per manufacturer so the legend lists them. Unlike the other charts, any exception here
        /// is logged and shown in a message box.
        /// </summary>
        private void DrawChart_AbbeNdVd()
        {
            try
            {
                GraphPane myPane = MyGraph.GraphPane;
                myPane.CurveList.Clear();
                myPane.GraphObjList.Clear();

                myPane.Title.Text = "";
                myPane.XAxis.Title.Text = "vd";
                myPane.YAxis.Title.Text = "nd";

                SetStyleToChart(myPane);

                myPane.Chart.Fill.IsVisible = false;

                myPane.XAxis.MajorGrid.IsVisible = true;
                myPane.XAxis.MajorGrid.Color = Color.Black;
                myPane.XAxis.Scale.Min = 20.0d;
                myPane.XAxis.Scale.Max = 100;
                myPane.XAxis.Scale.MajorStep = 5.0d;
                // The vd axis runs reversed, from 100 on the left down to 20 on the right, with
                // grid lines every 5.
                myPane.XAxis.Scale.IsReverse = true;

                myPane.YAxis.MajorGrid.IsVisible = true;
                myPane.YAxis.MajorGrid.Color = Color.Black;
                myPane.YAxis.Type = AxisType.Linear;
                myPane.YAxis.Scale.Exponent = 1;
                myPane.YAxis.Scale.Min = 1.4d;
                myPane.YAxis.Scale.Max = 2.1d;
                myPane.YAxis.Scale.MajorStep = 0.05d;
                myPane.Legend.IsVisible = true;
                myPane.Legend.Position = LegendPos.Top;

                // The selected glass is drawn as its own circle curve with an empty legend label,
                // 2 units larger than the default and with an orange border. Its point has no Tag.
                if (SelectedGlass != null)
                {
                    PointPairList pplAbbe0 = new PointPairList();
                    pplAbbe0.Add(SelectedGlass.Abbe_vd, SelectedGlass.RefIndex_nd);
                    LineItem symbolcurve = myPane.AddCurve("", pplAbbe0, Color.Black, SymbolType.Circle);
                    symbolcurve.Line.IsVisible = false;
                    symbolcurve.Symbol.Size += 2;
                    symbolcurve.Symbol.Border.Color = Color.Orange;
                }

                var MaxMinForRange_XAxis = new PointPairList();

                List<OpticData.FX64_Manufacturer> ChosenMfgs;
                // A manufacturer object in the combo means only that manufacturer is plotted; the
                // "All" string falls through to the whole catalogue.
                if (cmbManufacturer.SelectedItem is OpticData.FX64_Manufacturer)
                {
                    ChosenMfgs = new List<FX64_Manufacturer>();
                    ChosenMfgs.Add(cmbManufacturer.SelectedItem as OpticData.FX64_Manufacturer);
                }
                else
                {
                    ChosenMfgs = FX64_Utility.GlassData;
                }


                foreach (var mfg in ChosenMfgs)
                {
                    PointPairList plAbbe = new PointPairList();

                    foreach (Glass item in mfg.Glasses)
                    {
                        plAbbe.Add(new PointPair(item.Abbe_vd, item.RefIndex_nd, 0d, item));
                    }
                    LineItem curve = myPane.AddCurve(mfg.Name, plAbbe, Color.Black);
                    curve.Line.IsVisible = false;
                    // The symbol is picked by the manufacturer's position in GlassData, not by its
                    // place in ChosenMfgs, so a manufacturer keeps the same marker whether it is
                    // shown alone or under "All". MultiMfgDisplaySymbols holds ten, so from the
                    // eleventh manufacturer on the markers repeat.
                    curve.Symbol = MultiMfgDisplaySymbols[FX64_Utility.GlassData.IndexOf(mfg) % MultiMfgDisplaySymbols.Count];
                    MaxMinForRange_XAxis.AddRange(plAbbe);
                }

                // A maximum is raised only when the data go past it, with a 3% margin: nd 2.2
                // above 2.1 gives 2.266. A minimum moves only when the smallest value lies above
                // it: nd 1.45 above 1.4 gives 1.4065.
                if (MaxMinForRange_XAxis.Count > 0)
                {
                    var MaxY = MaxMinForRange_XAxis.Max(p => p.Y);
                    if (MaxY > myPane.YAxis.Scale.Max)
                    {
                        myPane.YAxis.Scale.Max = MaxY * 1.03d;
                    }
                    var MinY = MaxMinForRange_XAxis.Min(p => p.Y);
                    if (MinY > myPane.YAxis.Scale.Min)
                    {
                        myPane.YAxis.Scale.Min = MinY * 0.97d;
                    }

                    var MaxX = MaxMinForRange_XAxis.Max(p => p.X);
                    if (MaxX > myPane.XAxis.Scale.Max)
                    {
                        myPane.XAxis.Scale.Max = MaxX * 1.03d;
                    }
                    var MinX = MaxMinForRange_XAxis.Min(p => p.X);
                    if (MinX > myPane.XAxis.Scale.Min)
                    {
                        myPane.XAxis.Scale.Min = MinX * 0.97d;
                    }
                }


                MyGraph.AxisChange();
                // The saved zoom is applied after AxisChange, so it overrides the ranges computed
                // above.
                if (currentZoom != null)
                {
                    currentZoom.ApplyState(MyGraph.GraphPane);
                }
                Refresh();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Pane and legend backgrounds use the form's dark grey when the transparent-background
        /// setting is on; otherwise they use the dark or light background of the current colour
        /// style. All titles, scales and the legend use Segoe UI at 14 points in the shared
        /// foreground colour.
        /// </summary>
        private void SetStyleToChart(GraphPane MyPane)
        {
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
            {
                MyPane.Fill = new Fill(Color.FromArgb(53, 56, 57));
                MyPane.Legend.Fill = new Fill(Color.FromArgb(53, 56, 57));
            }
            else
            {
                if (FX64_Utility.BackColorStyle == ColorStyle.Dark)
                {
                    MyPane.Fill = new Fill(FX64_Utility.DarkBackground);
                    MyPane.Legend.Fill = new Fill(FX64_Utility.DarkBackground);
                }
                else
                {
                    MyPane.Fill = new Fill(FX64_Utility.LightBackground);
                    MyPane.Legend.Fill = new Fill(FX64_Utility.LightBackground);
                }
            }

            MyPane.Legend.FontSpec.Family = "Segoe UI";
            MyPane.Legend.FontSpec.IsAntiAlias = true;
                    MyPane.Legend.FontSpec.Size = 14; // value in points 
            MyPane.Legend.FontSpec.FontColor = FX64_Utility.ForeColor;

            MyPane.YAxis.Title.FontSpec.Family = "Segoe UI";
            MyPane.YAxis.Title.FontSpec.IsAntiAlias = true;
                    MyPane.YAxis.Title.FontSpec.Size = 14; // value in points 
            MyPane.YAxis.Title.FontSpec.FontColor = FX64_Utility.ForeColor;
            MyPane.YAxis.Title.FontSpec.IsBold = false;

            MyPane.YAxis.Scale.FontSpec.Family = "Segoe UI";
            MyPane.YAxis.Scale.FontSpec.IsAntiAlias = true;
                    MyPane.YAxis.Scale.FontSpec.Size = 14; // value in points 
            MyPane.YAxis.Scale.FontSpec.FontColor = FX64_Utility.ForeColor;

            MyPane.XAxis.Title.FontSpec.Family = "Segoe UI";
            MyPane.XAxis.Title.FontSpec.IsAntiAlias = true;
                    MyPane.XAxis.Title.FontSpec.Size = 14; // value in points 
            MyPane.XAxis.Title.FontSpec.FontColor = FX64_Utility.ForeColor;
            MyPane.XAxis.Title.FontSpec.IsBold = false;

            MyPane.XAxis.Scale.FontSpec.Family = "Segoe UI";
            MyPane.XAxis.Scale.FontSpec.IsAntiAlias = true;
                    MyPane.XAxis.Scale.FontSpec.Size = 14; // value in points 
            MyPane.XAxis.Scale.FontSpec.FontColor = FX64_Utility.ForeColor;
        }

        /// <summary>
        /// Same layout, ranges and range rules as the nd-vd chart, but using ve and ne. It has no
        /// try block, so exceptions reach the caller.
        /// </summary>
        private void DrawChart_AbbeNeVe()
        {

            GraphPane myPane = MyGraph.GraphPane;
            myPane.CurveList.Clear();
            myPane.GraphObjList.Clear();

            myPane.Title.Text = "";
            myPane.XAxis.Title.Text = "ve";
            myPane.YAxis.Title.Text = "ne";

            SetStyleToChart(myPane);

            myPane.Chart.Fill.IsVisible = false;
            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.XAxis.MajorGrid.Color = Color.Black;
            myPane.XAxis.Scale.Min = 20.0d;
            myPane.XAxis.Scale.Max = 100;
            myPane.XAxis.Scale.MajorStep = 5.0d;
            myPane.XAxis.Scale.IsReverse = true;

            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = Color.Black;
            myPane.YAxis.Type = AxisType.Linear;
            myPane.YAxis.Scale.Exponent = 1;
            myPane.YAxis.Scale.Min = 1.4d;
            myPane.YAxis.Scale.Max = 2.1d;
            myPane.YAxis.Scale.MajorStep = 0.05d;
            myPane.Legend.IsVisible = true;
            myPane.Legend.Position = LegendPos.Top;


            if (SelectedGlass != null)
            {
                PointPairList pplAbbe0 = new PointPairList();
                pplAbbe0.Add(SelectedGlass.Abbe_ve, SelectedGlass.RefIndex_ne);

                LineItem symbolcurve = myPane.AddCurve("", pplAbbe0, Color.Black, SymbolType.Circle);
                symbolcurve.Line.IsVisible = false;
                symbolcurve.Symbol.Size += 2;
                symbolcurve.Symbol.Border.Color = Color.Orange;
            }

            var MaxMinForRange_XAxis = new PointPairList();

            List<OpticData.FX64_Manufacturer> ChosenMfgs;
            if (cmbManufacturer.SelectedItem is OpticData.FX64_Manufacturer)
            {
                ChosenMfgs = new List<FX64_Manufacturer>();
                ChosenMfgs.Add(cmbManufacturer.SelectedItem as OpticData.FX64_Manufacturer);
            }
            else
            {
                ChosenMfgs = FX64_Utility.GlassData;
            }
            foreach (var mfg in ChosenMfgs)
            {
                PointPairList plAbbe = new PointPairList();

                foreach (Glass item in mfg.Glasses)
                {
                    plAbbe.Add(new PointPair(item.Abbe_ve, item.RefIndex_ne, 0d, item));
                }
                LineItem curve = myPane.AddCurve(mfg.Name, plAbbe, Color.Black);
                curve.Line.IsVisible = false;
                curve.Symbol = MultiMfgDisplaySymbols[FX64_Utility.GlassData.IndexOf(mfg) % MultiMfgDisplaySymbols.Count];
                MaxMinForRange_XAxis.AddRange(plAbbe);
            }

            if (MaxMinForRange_XAxis.Count > 0)
            {
                var MaxY = MaxMinForRange_XAxis.Max(p => p.Y);
                if (MaxY > myPane.YAxis.Scale.Max)
                {
                    myPane.YAxis.Scale.Max = MaxY * 1.03d;
                }
                var MinY = MaxMinForRange_XAxis.Min(p => p.Y);
                if (MinY > myPane.YAxis.Scale.Min)
                {
                    myPane.YAxis.Scale.Min = MinY * 0.97d;
                }

                var MaxX = MaxMinForRange_XAxis.Max(p => p.X);
                if (MaxX > myPane.XAxis.Scale.Max)
                {
                    myPane.XAxis.Scale.Max = MaxX * 1.03d;
                }
                var MinX = MaxMinForRange_XAxis.Min(p => p.X);
                if (MinX > myPane.XAxis.Scale.Min)
                {
                    myPane.XAxis.Scale.Min = MinX * 0.97d;
                }
            }

            MyGraph.AxisChange();

            if (currentZoom != null)
            {
                currentZoom.ApplyState(MyGraph.GraphPane);
            }

            Refresh();
        }
        /// <summary>
        /// Plots the relative partial dispersion from GetRelativePartialDispersion against vd. The
        /// vd axis is reversed over 10 to 100 in steps of 10, and the Y axis covers 0.51 to 0.65 in
        /// steps of 0.01.
        /// </summary>
        private void DrawChart_PgF()
        {

            GraphPane myPane = MyGraph.GraphPane;
            myPane.CurveList.Clear();
            myPane.GraphObjList.Clear();

            myPane.Title.Text = "";
            myPane.XAxis.Title.Text = "vd";
            myPane.YAxis.Title.Text = "P g,F";

            SetStyleToChart(myPane);

            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.XAxis.MajorGrid.Color = Color.Black;
            myPane.XAxis.Scale.Min = 10;
            myPane.XAxis.Scale.Max = 100;
            myPane.XAxis.Scale.MajorStep = 10;
            myPane.XAxis.Scale.IsReverse = true;

            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = Color.Black;
            myPane.YAxis.Type = AxisType.Linear;
            myPane.YAxis.Scale.Exponent = 1;
            myPane.YAxis.Scale.Min = 0.51;
            myPane.YAxis.Scale.Max = 0.65;
            myPane.YAxis.Scale.MajorStep = 0.01d;
            myPane.Legend.IsVisible = true;
            myPane.Legend.Position = LegendPos.Top;

            if (SelectedGlass != null)
            {
                PointPairList pplAbbe0 = new PointPairList();
                pplAbbe0.Add(SelectedGlass.Abbe_vd, GetRelativePartialDispersion(SelectedGlass));

                LineItem symbolcurve = myPane.AddCurve("", pplAbbe0, Color.Black, SymbolType.Circle);
                symbolcurve.Line.IsVisible = false;
                symbolcurve.Symbol.Size += 2;
                symbolcurve.Symbol.Border.Color = Color.Orange;
            }

            var MaxMinForRange_XAxis = new PointPairList();
            List<OpticData.FX64_Manufacturer> ChosenMfgs;
            if( cmbManufacturer.SelectedItem is OpticData.FX64_Manufacturer) 
            {
                ChosenMfgs = new List<FX64_Manufacturer>();
                ChosenMfgs.Add(cmbManufacturer.SelectedItem as OpticData.FX64_Manufacturer);
            }
            else
            {
                ChosenMfgs = FX64_Utility.GlassData;
            }
            foreach (var mfg in ChosenMfgs)
            {
                PointPairList plAbbe = new PointPairList();

                foreach (Glass item in mfg.Glasses)
                {
                    plAbbe.Add(new PointPair(item.Abbe_vd, GetRelativePartialDispersion(item), 0d, item));
                }
                LineItem curve = myPane.AddCurve(mfg.Name, plAbbe, Color.Black);
                curve.Line.IsVisible = false;
                curve.Symbol = MultiMfgDisplaySymbols[FX64_Utility.GlassData.IndexOf(mfg) % MultiMfgDisplaySymbols.Count];
                MaxMinForRange_XAxis.AddRange(plAbbe);
            }

            if (MaxMinForRange_XAxis.Count > 0)
            {
                var MaxY = MaxMinForRange_XAxis.Max(p => p.Y);
                if (MaxY > myPane.YAxis.Scale.Max)
                {
                    myPane.YAxis.Scale.Max = MaxY * 1.03d;
                }
                var MinY = MaxMinForRange_XAxis.Min(p => p.Y);
                if (MinY > myPane.YAxis.Scale.Min)
                {
                    myPane.YAxis.Scale.Min = MinY * 0.97d;
                }

                var MaxX = MaxMinForRange_XAxis.Max(p => p.X);
                if (MaxX > myPane.XAxis.Scale.Max)
                {
                    myPane.XAxis.Scale.Max = MaxX * 1.03d;
                }
                var MinX = MaxMinForRange_XAxis.Min(p => p.X);
                if (MinX > myPane.XAxis.Scale.Min)
                {
                    myPane.XAxis.Scale.Min = MinX * 0.97d;
                }

            }

            // Draws a fixed line in data coordinates from (vd 81, 0.51) to (vd 10, 0.628). It is
            // added after GraphObjList was cleared, so each redraw has exactly one such line.
            LineObj PgFRef = new LineObj(81, 0.51, 10, 0.628);
            PgFRef.Line.Width = 2;
            myPane.GraphObjList.Add(PgFRef);

            MyGraph.AxisChange();

            if (currentZoom != null)
            {
                currentZoom.ApplyState(MyGraph.GraphPane);
            }

            Refresh();
        }

        /// <summary>
        /// Returns (n(x) - n(y)) divided by either n(486.1) - n(656.27), or n(479.99) - n(643.80)
        /// when prime is set. Only the numerator follows x and y. For example, n values of 1.5267,
        /// 1.5224 and 1.5143 give 0.0043 / 0.0081, which is about 0.531.
        /// </summary>
        private double GetRelativePartialDispersion(Glass glass, bool prime = false, double x = 435.83, double y = 486.1)
        {
            return (glass.GetRefractiveIndex(x) - glass.GetRefractiveIndex(y)) /
                (prime ? glass.GetRefractiveIndex(479.99) - glass.GetRefractiveIndex(643.80) : glass.GetRefractiveIndex(486.1) - glass.GetRefractiveIndex(656.27));
        }

        #region Language

        /// <summary>
        /// Only the "Deutsch" language changes any texts; every other value keeps the English
        /// designer texts.
        /// </summary>
        public void InitializeLanguage()
        {

            if (FX64_Utility.Language == "Deutsch")
            {
                this.Text = "Glas Katalog";
                tsmNdVd.Text = "Abbe Diagramm (nd-vd)";
                tsmNeVe.Text = "Abbe Diagramm (ne-ve)";
                tsmPgF.Text = "PgF Diagramm";
                tsmRefractiveIndices.Text = "Brechzahlen";
                tsmView.Text = "Ansicht";
            }
        }

        #endregion

        /// <summary>
        /// Applies the chosen font to the graph control and redraws. Drawing errors are logged
        /// instead of being shown.
        /// </summary>
        private void fX64_ButtonMiddle1_Click(object sender, EventArgs e)
        {
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                MyGraph.Font = fontDialog1.Font;
                try
                {
                    DrawChart();
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Sets Cancel as the dialog result before closing, so a ShowDialog caller receives Cancel.
        /// </summary>
        private void lblClose_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        FX64_ButtonMiddle fX64_ButtonMiddle1;
        public FX64_ComboBox cmbManufacturer;
        System.Windows.Forms.Label lblVe;
        System.Windows.Forms.Label lblNe;
        System.Windows.Forms.Label lblVd;
        System.Windows.Forms.Label lblNd;
        public FX64_ComboBox cmbGlass;
        FX64_ButtonMiddle cmdOK;
        FX64_ButtonMiddle cmdCancel;
        OpenFileDialog ofdFile;
        ZedGraph.ZedGraphControl MyGraph;
        private FontDialog fontDialog1;
        System.Windows.Forms.Label lblGlasCode_d;
        System.Windows.Forms.Label lblColorCode;
        System.Windows.Forms.Label lblGlasCode_e;
        MenuStrip mspMain;
        ToolStripMenuItem tsmView;
        ToolStripMenuItem tsmRefractiveIndices;
        ToolStripMenuItem tsmAbsorption;
        ToolStripMenuItem tsmNdVd;
        ToolStripMenuItem tsmNeVe;
        ToolStripMenuItem tsmPgF;
        TextBox txtInfo;

        /// <summary>
        /// Writes the current location into a new AppSettings instance and saves it; the
        /// _appSettings field is not used here.
        /// </summary>
        public void SaveSettings()
        {

            var settings = new AppSettings();
            settings.Settings.frmOpticMaterial = Location;
            settings.Save();
        }

        /// <summary>
        /// Reads the stored location from a new AppSettings instance and passes it through
        /// AppSettings.ValidateLocation before applying it.
        /// </summary>
        public void LoadSettings()
        {

            var settings = new AppSettings();
            Location = AppSettings.ValidateLocation(settings.Settings.frmOpticMaterial);
        }

        /// <summary>
        /// Keeps the newest zoom so that a redraw of the same chart type, for example after
        /// selecting another glass, keeps the user's view.
        /// </summary>
        private void MyGraph_ZoomEvent(ZedGraph.ZedGraphControl sender, ZedGraph.ZoomState oldState, ZedGraph.ZoomState newState)
        {
            currentZoom = newState;
        }

        FX64_ButtonSmall cmdDown;
        FX64_ButtonSmall cmdUp;

        /// <summary>
        /// cmdDown and cmdUp sit at the same position, and Extended shows exactly one of them, so
        /// the two buttons swap in place.
        /// </summary>
        private void cmdDown_Click(object sender, EventArgs e)
        {
            Extended = true;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            Extended = false;
        }

        private bool extended;
        public bool Extended
        {
            get { return extended; }
            // Sets the form height from FX64_Fonts.Fit for 768 when extended or 450 when
            // collapsed, plus an offset. The offset is -21 with a transparent background, plus 5
            // at 120 dpi or 15 at 144 dpi; at 144 dpi with a transparent background it is -6.
            // txtInfo is anchored on all four sides, so its height follows the form's height.
            set
            {
                extended = value;
                var extra = 0;
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    extra = -21;
                }

                var winDpiX = this.CreateGraphics().DpiX;
                if (winDpiX == 96)
                {
                    extra += 0;
                }
                else if (winDpiX == 120)
                {
                    extra += 5;
                }
                else if (winDpiX == 144)
                {
                    extra += 15;
                }
                if (extended)
                {
                    Height = FX64_Fonts.Fit(this, 768) + extra;
                    cmdUp.Visible = true;
                    cmdDown.Visible = false;
                }
                else
                {
                    Height = FX64_Fonts.Fit(this, 450) + extra;
                    cmdUp.Visible = false;
                    cmdDown.Visible = true;
                }
            }
        }

        FX64_ButtonSmall cmdNew;
        /// <summary>
        /// Opens the glass definition dialog for a new entry. After OK, the whole catalogue is
        /// reloaded and the view returns to the nd-vd chart.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            var dialog = new frmGlassDefinition();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                LoadGlassData();
            }
        }

        FX64_ButtonSmall cmdEdit;
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            // Passes the selected glass and the manufacturer combo's text, which is "All" while
            // the combined list is shown.
            var dialog = new frmGlassDefinition(SelectedGlass, cmbManufacturer.Text);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                LoadGlassData();
            }
        }


        FX64_ButtonSmall cmdDelete;
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            string strText = "Do you really want to delete the selected glass definition? It's recommended to only use the delete command if you are certain that this glass definition is not used in any of your models!";
            if (FX64_Utility.Language == "Deutsch")
            {
                strText = "Wollen Sie die ausgewählte Glasdefinition wirklich löschen? Dieser Befehl sollte nur dann verwendet werden wenn Sie sicher sind das diese Glasdefinition in keinem Ihrer Modelle verwendet wird!";
            }
            if (MessageBox.Show(this, strText, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Deletes by the texts of the two combos and then reloads, so the combos are
                // refilled from the changed GlassData.
                DeleteGlass(cmbManufacturer.Text, cmbGlass.Text);
                LoadGlassData();
            }
        }

        /// <summary>
        /// Removes the glass from the named manufacturer's list in memory, then rewrites that
        /// manufacturer's file from the remaining glasses, for example
        /// SystemFolder\Data\Glass\MfgA.xml for a manufacturer named MfgA. A name with no matching
        /// manufacturer, such as "All", returns without changing anything.
        /// </summary>
        private void DeleteGlass(string manufacturer, string glass)
        {
            var item = FX64_Utility.GlassData.FirstOrDefault(mfg => mfg.Name == manufacturer);
            if (item == null)
                return;
            item.Glasses.Remove(item.GetGlass(glass));
            var strMyGlassFolder = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Data\\Glass");
            strMyGlassFolder = System.IO.Path.Combine(strMyGlassFolder, item.Name + ".xml");
            FX64_Serialization.writeXML(item.Glasses, strMyGlassFolder);
        }
    }
}
