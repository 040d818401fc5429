/*
 * Builds a read-only report window entirely in code: a status label docked at the top, a
 * monospaced, non-wrapping text box filling the middle, and a bottom bar with Copy and Close
 * buttons. Both strings come from the caller; the window only shows them and can copy them,
 * joined, to the clipboard. Button captions are hard-coded German when the language is "Deutsch"
 * and otherwise go through Lang.Tr. Dark-theme colours are applied only when the theme is dark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.Dialogs;

/// <summary>
/// Small read-only info window. Displays a status line on top + a multi-line report text body
/// with a "Copy to clipboard" button and a "Close" button at the bottom.
/// </summary>
internal class frmGpuInfo : Form
{
    public frmGpuInfo(string statusText, string reportText)
    {
        bool isGerman = FX64_Utility.Language == "Deutsch";

        Text = "GPU Info";
        StartPosition = FormStartPosition.CenterParent;
        MinimumSize = new Size(480, 320);
        Size = new Size(720, 600);
        ShowInTaskbar = false;
        MinimizeBox = false;

        var lblStatus = new Label
        {
            Text = statusText,
            Dock = DockStyle.Top,
            AutoSize = false,
            Height = 44,
            Padding = new Padding(8, 8, 8, 0)
        };

        // Line endings are normalised in two steps: CRLF pairs collapse to LF first, then every LF
        // becomes Environment.NewLine, so "a\r\nb\nc" ends up as three lines with no doubled
        // breaks.
        var txtBody = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Dock = DockStyle.Fill,
            Font = new Font(FontFamily.GenericMonospace, 9f),
            Text = reportText.Replace("\r\n", "\n").Replace("\n", Environment.NewLine),
            BackColor = SystemColors.Window
        };

        // Ensure the caret starts at the top-left.
        txtBody.Select(0, 0);

        var btnCopy = new Button
        {
            Text = isGerman ? "In Zwischenablage kopieren" : Lang.Tr("Copy to clipboard"),
            AutoSize = true,
            Anchor = AnchorStyles.Left
        };
        btnCopy.Click += (s, e) =>
        {
            try
            {
                // Copies the status and the report separated by a blank line; a clipboard failure
                // is logged and the window stays open.
                Clipboard.SetText(statusText + Environment.NewLine + Environment.NewLine + reportText);
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("frmGpuInfo copy: " + ex.Message);
            }
        };

        var btnClose = new Button
        {
            Text = isGerman ? "Schließen" : Lang.Tr("Close"),
            AutoSize = true,
            DialogResult = DialogResult.OK,
            Anchor = AnchorStyles.Right
        };

        var bottomBar = new TableLayoutPanel
        {
            Dock = DockStyle.Bottom,
            Height = 44,
            ColumnCount = 2,
            Padding = new Padding(8)
        };
        // The first column takes all spare width, which pushes the auto-sized Close button to the
        // right edge.
        bottomBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        bottomBar.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        bottomBar.Controls.Add(btnCopy, 0, 0);
        bottomBar.Controls.Add(btnClose, 1, 0);

        // Order matters: WinForms lays out docked controls from the last added to the first, so
        // the top label and bottom bar claim their strips before the Fill text box takes what
        // remains.
        Controls.Add(txtBody);
        Controls.Add(bottomBar);
        Controls.Add(lblStatus);

        // Enter and Escape both close the window, with DialogResult.OK from the button.
        AcceptButton = btnClose;
        CancelButton = btnClose;

        // Sharp font and dark-theme styling.
        FX64_Fonts.CrispText(this);
        if (FX64_DarkTheme.IsDark)
        {
            BackColor = FX64_Utility.DarkBackground;
            ForeColor = FX64_DarkTheme.Text;
            FX64_DarkTheme.StyleStates(btnCopy);
            FX64_DarkTheme.StyleStates(btnClose);
            Load += (s, e) => FX64_DarkTheme.ApplyWindow(this);
        }
    }
}
