/*
 * Edits one list row in a dialog. The constructor loads the row's text and second subitem into two
 * multiline boxes. OK writes both back to the row and closes with an OK result, while Cancel
 * closes without touching the row. Escape and Return pressed on the boxes, buttons or form run the
 * same two handlers. The form starts fully transparent until shown, and resizing splits the extra
 * height between both boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalteNix.Custom_Controls;

namespace CalteNix
{
  public class frmAddString : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable
  {
    private TextBox txtTarget;
    private Label labTarget;
    private TextBox txtSource;
    private Label labSource;
    private GroupBox grpEdit;
    private Button cmdOK;
    private Button cmdCancel;
    private ContextMenuStrip ctxVAR;
    private ToolStripMenuItem convertToVARToolStripMenuItem;
    private Button cmdCopy;

    private ListViewItem _currentItem = null;

    private IContainer components = null;

    public frmAddString(ListViewItem argItem)
    {
      InitializeComponent();

      _currentItem = argItem;

      txtSource.Text = _currentItem.Text;
      // The item must have at least two subitems; index 0 mirrors the item's own text, so index 1
      // holds the target text.
      txtTarget.Text = _currentItem.SubItems[1].Text;

      labSource.Text = TORDARIX_Utility.SourceLanguage;
      labTarget.Text = TORDARIX_Utility.TargetLanguage;
    }

    public ListViewItem CurrentItem
    {
      get { return _currentItem; }
      set { _currentItem = value; }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
      _currentItem.Text = txtSource.Text;
      _currentItem.SubItems[1].Text = txtTarget.Text;

      DialogResult = DialogResult.OK;
      Close();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void frmAddString_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape) cmdCancel_Click(null, null);
      if (e.KeyCode == Keys.Return) cmdOK_Click(null, null);
    }

    private void frmAddString_Shown(object sender, EventArgs e)
    {
      Opacity = 1;
    }

    private void convertToVARToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // If neither box has focus, the marker goes into txtTarget at its caret, replacing any
      // selection.
      TextBox activeTextBox = txtSource.Focused ? txtSource : txtTarget;
      activeTextBox.Paste("[VAR]");
    }

    private void cmdCopy_Click(object sender, EventArgs e)
    {
      txtTarget.Text = txtSource.Text;
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      try
      {
        // 281 equals the minimum form height, so temp is the added height; Height 381 gives temp
        // 100, both boxes 119 tall and txtTarget at top 148.
        int temp = Height - 281;

        txtSource.Height = 69 + (temp / 2);
        txtTarget.Top = 98 + (temp / 2);
        txtTarget.Height = 69 + (temp / 2);
        labTarget.Top = txtTarget.Top;

        Invalidate();
      }
      catch { }
    }

    #region IL10N functions
    public void InitializeLanguage()
    {
      // Any other language keeps the English designer captions.
      if (TORDARIX_Utility.Language == "Deutsch")
      {
        Text = "Bearbeiten";
        cmdCancel.Text = "Abbruch";
        cmdCopy.Text = "Kopieren";
        convertToVARToolStripMenuItem.Text = "In [VAR] umwandeln";
        grpEdit.Text = "Übersetzung bearbeiten";
      }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new Container();
      txtTarget = new TextBox();
      ctxVAR = new ContextMenuStrip(components);
      convertToVARToolStripMenuItem = new ToolStripMenuItem();
      labTarget = new Label();
      txtSource = new TextBox();
      labSource = new Label();
      grpEdit = new GroupBox();
      cmdCopy = new Button();
      cmdCancel = new Button();
      cmdOK = new Button();
      ctxVAR.SuspendLayout();
      grpEdit.SuspendLayout();
      SuspendLayout();

      // txtTarget
      txtTarget.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      txtTarget.ContextMenuStrip = ctxVAR;
      txtTarget.ForeColor = Color.Green;
      txtTarget.Location = new Point(100, 108);
      txtTarget.Multiline = true;
      txtTarget.Name = "txtTarget";
      txtTarget.Size = new Size(430, 69);
      txtTarget.TabIndex = 1;
      txtTarget.Text = "German";
      txtTarget.KeyDown += new KeyEventHandler(frmAddString_KeyDown);

      // ctxVAR
      ctxVAR.Items.AddRange(new ToolStripItem[] { convertToVARToolStripMenuItem });
      ctxVAR.Name = "ctxVAR";
      ctxVAR.Size = new Size(164, 26);

      // convertToVARToolStripMenuItem
      convertToVARToolStripMenuItem.Name = "convertToVARToolStripMenuItem";
      convertToVARToolStripMenuItem.Size = new Size(163, 22);
      convertToVARToolStripMenuItem.Text = "Convert to [VAR]";
      convertToVARToolStripMenuItem.Click += new EventHandler(convertToVARToolStripMenuItem_Click);

      // labTarget
      labTarget.AutoSize = true;
      labTarget.ForeColor = SystemColors.ActiveCaptionText;
      labTarget.Location = new Point(22, 102);
      labTarget.Name = "labTarget";
      labTarget.Size = new Size(36, 13);
      labTarget.TabIndex = 19;
      labTarget.Text = "Target";

      // txtSource
      txtSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      txtSource.ContextMenuStrip = ctxVAR;
      txtSource.ForeColor = Color.Green;
      txtSource.Location = new Point(100, 22);
      txtSource.Multiline = true;
      txtSource.Name = "txtSource";
      txtSource.Size = new Size(430, 69);
      txtSource.TabIndex = 18;
      txtSource.Text = "English";
      txtSource.KeyDown += new KeyEventHandler(frmAddString_KeyDown);

      // labSource
      labSource.AutoSize = true;
      labSource.ForeColor = SystemColors.ActiveCaptionText;
      labSource.Location = new Point(22, 25);
      labSource.Name = "labSource";
      labSource.Size = new Size(39, 13);
      labSource.TabIndex = 17;
      labSource.Text = "Source";

      // grpEdit
      grpEdit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      grpEdit.Controls.Add(labTarget);
      grpEdit.Controls.Add(txtTarget);
      grpEdit.Controls.Add(labSource);
      grpEdit.Controls.Add(txtSource);
      grpEdit.Location = new Point(14, 14);
      grpEdit.Name = "grpEdit";
      grpEdit.Size = new Size(542, 189);
      grpEdit.TabIndex = 21;
      grpEdit.TabStop = false;
      grpEdit.Text = "Edit translation";

      // cmdCopy
      cmdCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdCopy.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
      cmdCopy.ForeColor = Color.SteelBlue;
      cmdCopy.Image = TalvaVio.Properties.Resources.editpaste;
      cmdCopy.ImageAlign = ContentAlignment.MiddleLeft;
      cmdCopy.Location = new Point(122, 213);
      cmdCopy.Name = "cmdCopy";
      cmdCopy.Size = new Size(140, 32);
      cmdCopy.TabIndex = 24;
      cmdCopy.Text = "Copy";
      cmdCopy.UseVisualStyleBackColor = true;
      cmdCopy.Click += new EventHandler(cmdCopy_Click);

      // cmdCancel
      cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdCancel.DialogResult = DialogResult.Cancel;
      cmdCancel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
      cmdCancel.ForeColor = Color.SteelBlue;
      cmdCancel.Image = TalvaVio.Properties.Resources.NotAvailable;
      cmdCancel.ImageAlign = ContentAlignment.MiddleLeft;
      cmdCancel.Location = new Point(269, 213);
      cmdCancel.Name = "cmdCancel";
      cmdCancel.Size = new Size(140, 32);
      cmdCancel.TabIndex = 23;
      cmdCancel.Text = "Cancel";
      cmdCancel.UseVisualStyleBackColor = true;
      cmdCancel.Click += new EventHandler(cmdCancel_Click);
      cmdCancel.KeyDown += new KeyEventHandler(frmAddString_KeyDown);

      // cmdOK
      cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdOK.DialogResult = DialogResult.OK;
      cmdOK.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
      cmdOK.ForeColor = Color.SteelBlue;
      cmdOK.Image = TalvaVio.Properties.Resources.Translated;
      cmdOK.ImageAlign = ContentAlignment.MiddleLeft;
      cmdOK.Location = new Point(416, 213);
      cmdOK.Name = "cmdOK";
      cmdOK.Size = new Size(140, 32);
      cmdOK.TabIndex = 22;
      cmdOK.Text = "OK";
      cmdOK.UseVisualStyleBackColor = true;
      cmdOK.Click += new EventHandler(cmdOK_Click);
      cmdOK.KeyDown += new KeyEventHandler(frmAddString_KeyDown);

      // frmAddString
      AutoScaleMode = AutoScaleMode.None;
      ClientSize = new Size(567, 257);
      Controls.Add(cmdCopy);
      Controls.Add(cmdCancel);
      Controls.Add(cmdOK);
      Controls.Add(grpEdit);
      DoubleBuffered = true;
      Font = new Font("Calibri", 8.25F);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      MinimumSize = new Size(575, 281);
      Name = "frmAddString";
      Opacity = 0;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Edit";
      TopMost = true;
      Shown += new EventHandler(frmAddString_Shown);
      KeyDown += new KeyEventHandler(frmAddString_KeyDown);
      ctxVAR.ResumeLayout(false);
      grpEdit.ResumeLayout(false);
      grpEdit.PerformLayout();
      ResumeLayout(false);
    }
  }
}
