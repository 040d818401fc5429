/*
 * A UserControl base that, once loaded, hooks Tab handling into nested TextBoxes and applies the
 * application's colour scheme to itself and all its descendants. The Load handler wired in
 * InitializeComponent runs during base.OnLoad, so key registration and styling happen before
 * InitializeLanguage is called on localizable subclasses. A Tab press in a registered TextBox
 * moves focus among the visible, enabled, editable text boxes inside this control's bounds. Those
 * boxes are ordered top to bottom, then left to right, and the movement wraps at both ends.
 * Colours and the dark/light choice come from FX64_Utility, and SetStyleToControl is public, so it
 * can re-theme the whole tree later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ralneDex.Classes.Interfaces;
using ralneDex.Controls;

namespace ralneDex.FX64_Controls
{
    public class FX64_UserControl : UserControl, FX64_IPresentationStyle
    {
        /// <summary>
        /// Both are rebuilt on every Tab press; tempList is the materialised snapshot used for the
        /// index lookups.
        /// </summary>
        private IEnumerable<TextBox> orderedByLocation;
        private List<TextBox> tempList;
        /// <summary>
        /// Stays null until the Load handler runs RegisterKeyEvents; the KeyPress handlers that
        /// read it are attached in that same call.
        /// </summary>
        private List<TextBox> allTextboxes = null;
        private System.ComponentModel.IContainer components = null;

        public FX64_UserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this is FX64_ILocalizable)
                ((FX64_ILocalizable)this).InitializeLanguage();
        }

        /// <summary>
        /// Run this once per control: a second call resets the list, but each TextBox keeps its
        /// earlier KeyPress subscription as well.
        /// </summary>
        private void RegisterKeyEvents()
        {
            allTextboxes = new List<TextBox>();
            RecurseControl(this);
        }

        private void RecurseControl(Control parent)
        {
            // A TextBox is registered but its children are not searched; any other control with
            // children is descended into. An exception on one child is swallowed, so the remaining
            // children are still visited.
            foreach (Control ctl in parent.Controls)
            {
                try
                {
                    if (ctl is TextBox)
                    {
                        ctl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ctl_KeyPress);
                        this.allTextboxes.Add(ctl as TextBox);
                    }
                    else if (ctl.HasChildren)
                        RecurseControl(ctl);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Sums offsets up to, but not including, this panel or the Form, giving a position
        /// relative to this panel's client area.
        /// </summary>
        private double GetLocationY(Control ctl)
        {
            double y = ctl.Location.Y;

            while (ctl.Parent != null && ctl.Parent != this && !(ctl.Parent is Form))
            {
                ctl = ctl.Parent;
                y += ctl.Location.Y;
            }

            return y;
        }

        /// <summary>
        /// Same upward climb as GetLocationY, on the X axis.
        /// </summary>
        private double GetLocationX(Control ctl)
        {
            double x = ctl.Location.X;

            while (ctl.Parent != null && ctl.Parent != this && !(ctl.Parent is Form))
            {
                ctl = ctl.Parent;
                x += ctl.Location.X;
            }

            return x;
        }

        private void ctl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar 9 is the Tab character; other keys pass through untouched.
            if (e.KeyChar == 9)//if tab is pressed
            {
                // This is compared with == Keys.Shift, so only Shift on its own means backwards;
                // Shift+Ctrl moves forwards.
                Keys modkeys = ModifierKeys;

                try
                {
                    var ctl = sender as TextBox;
                    TextBox nextControl = null;

                    if (ctl != null)
                    {
                        // Sorts by offset within this control, top first and then left. It keeps
                        // only visible, enabled, writable boxes whose top-left corner lies inside
                        // this control's size, so hidden or scrolled-away boxes are skipped.
                        this.orderedByLocation = this.allTextboxes.OrderBy(tb => GetLocationY(tb))
                                        .ThenBy(tb => GetLocationX(tb))
                                        .Where(tb => tb.Visible && tb.Enabled && GetLocationY(tb) < this.Size.Height && GetLocationY(tb) >= 0 && GetLocationX(tb) < this.Size.Width && GetLocationX(tb) >= 0 && !tb.ReadOnly);

                        this.tempList = orderedByLocation.ToList();
                        var controlIndex = tempList.IndexOf(ctl);

                        // Example with three boxes: from index 2, Tab goes to 0 and Shift+Tab to
                        // 1; from index 0, Shift+Tab goes to 2; from index 1, Tab goes to 2.
                        if (controlIndex == tempList.Count - 1)
                        {
                            controlIndex = (modkeys == Keys.Shift) ? controlIndex - 1 : 0;
                        }
                        else if (controlIndex == 0)
                        {
                            controlIndex = (modkeys == Keys.Shift) ? tempList.Count - 1 : controlIndex + 1;
                        }
                        else
                        {
                            controlIndex = (modkeys == Keys.Shift) ? controlIndex - 1 : controlIndex + 1;
                        }

                        // IndexOf returns -1 when the sender was filtered out, for example because
                        // it is read-only; the computed index is then ignored and focus goes to
                        // the first box. With an empty list the indexing throws and the catch ends
                        // the handling.
                        if (!this.tempList.Contains(ctl))
                        {
                            nextControl = this.tempList[0];
                        }
                        else
                        {
                            nextControl = this.tempList[controlIndex];
                        }

                        if (nextControl != null)
                        {
                            nextControl.Focus();
                        }
                    }
                }
                catch
                { }

            }
        }

        /// <summary>
        /// Selects the whole text of the sending control, which must be a TextBox.
        /// </summary>
        private void TextBox_Enter(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.TextBox).SelectAll();
        }


        /// <summary>
        /// Attached to Load in InitializeComponent, so it runs from base.OnLoad once the child
        /// controls exist.
        /// </summary>
        private void FX64_TabEnabledUserControl_Load(object sender, EventArgs e)
        {
            RegisterKeyEvents();
            SetStyleToControl();
        }

        #region Presentation Properties

        public void SetStyleToControl()
        {
            // Both values are read once and passed down, so every control in the tree gets the
            // same scheme.
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;

            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            // This handles the control's own context menu; context menus on children are themed in
            // recursecontrols.
            if (this.ContextMenuStrip != null)
            {
                this.ContextMenuStrip.ForeColor = foreColor;
                this.ContextMenuStrip.BackColor = this.BackColor;

                // Every menu entry, separators included, gets the theme colours.
                foreach (ToolStripItem tsMenuItem in this.ContextMenuStrip.Items)
                {
                    tsMenuItem.ForeColor = foreColor;
                    tsMenuItem.BackColor = this.BackColor;
                }
            }

            recursecontrols(this, foreColor, backStyle);

            // Repaints this control with its new colours.
            this.Invalidate();
        }

        /// <summary>
        /// Controls is a collection WinForms creates on demand, so this recursion reaches every
        /// descendant, including TextBoxes and controls without children.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control control in parentControl.Controls)
            {
                // A control implementing FX64_IStaticColor with StaticColor set keeps its
                // foreground, but its background is still replaced.
                if (!(control is FX64_IStaticColor) || !(control as FX64_IStaticColor).StaticColor)
                {
                    control.ForeColor = foreColor;
                }

                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    control.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    control.BackColor = FX64_Utility.LightBackground;
                }


                // Grids, sliders and progress bars have colour properties of their own that
                // ForeColor and BackColor do not reach.
                if (control is DataGridView)
                {
                    (control as DataGridView).DefaultCellStyle.ForeColor = foreColor;
                    (control as DataGridView).DefaultCellStyle.BackColor = control.BackColor;
                    (control as DataGridView).BackgroundColor = control.BackColor;
                }

                if (control is FX64_Slider)
                {
                    (control as FX64_Slider).ElapsedInnerColor = foreColor;
                    (control as FX64_Slider).ElapsedOuterColor = control.BackColor;
                    (control as FX64_Slider).BarOuterColor = control.BackColor;
                }

                // ForeColor and BackColor are set first for every style. For Dark and Light, the
                // switch then overrides ForeColor and the gradients with fixed greys; any other
                // style keeps the theme colours.
                if (control is FX64_SmoothProgressBar)
                {
                    (control as FX64_SmoothProgressBar).ForeColor = foreColor;
                    (control as FX64_SmoothProgressBar).BackColor = control.BackColor;

                    switch (backStyle)
                    {
                        case (FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor):
                            (control as FX64_SmoothProgressBar).ForeColor = Color.FromArgb(40, 40, 40);
                            (control as FX64_SmoothProgressBar).InnerGradientColor = Color.FromArgb(210, 210, 210);
                            (control as FX64_SmoothProgressBar).OuterGradientColor = Color.FromArgb(180, 180, 180);
                            (control as FX64_SmoothProgressBar).ProgressInnerGradientColor = Color.FromArgb(120, 120, 120);
                            (control as FX64_SmoothProgressBar).ProgressOuterGradientColor = Color.FromArgb(150, 150, 150);
                            break;
                        case (FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor):
                            (control as FX64_SmoothProgressBar).ForeColor = Color.FromArgb(240, 240, 240);
                            (control as FX64_SmoothProgressBar).InnerGradientColor = Color.FromArgb(50, 50, 50);
                            (control as FX64_SmoothProgressBar).OuterGradientColor = Color.FromArgb(100, 100, 100);
                            (control as FX64_SmoothProgressBar).ProgressInnerGradientColor = Color.FromArgb(130, 130, 130);
                            (control as FX64_SmoothProgressBar).ProgressOuterGradientColor = Color.FromArgb(170, 170, 170);
                            break;
                        default:
                            break;
                    }
                }

                // A child's context menu takes that child's background, which was assigned just
                // above.
                if (control.ContextMenuStrip != null)
                {
                    control.ContextMenuStrip.ForeColor = foreColor;
                    control.ContextMenuStrip.BackColor = control.BackColor;

                    foreach (ToolStripItem tsMenuItem in control.ContextMenuStrip.Items)
                    {
                        tsMenuItem.ForeColor = foreColor;
                        tsMenuItem.BackColor = control.BackColor;
                    }
                }

                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backStyle);
                }
            }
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "FX64_TabEnabledUserControl";
            this.Load += new System.EventHandler(this.FX64_TabEnabledUserControl_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
