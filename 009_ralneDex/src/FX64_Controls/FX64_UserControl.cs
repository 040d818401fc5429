/*
 * Base user control that gives Tab and Shift+Tab a position-based order across its text boxes, and
 * applies the application's light or dark colour style to itself and every nested control. During
 * base.OnLoad, the Load handler wired in InitializeComponent first collects every TextBox and
 * hooks its KeyPress, then calls SetStyleToControl. After that, OnLoad calls InitializeLanguage if
 * the derived class implements FX64_ILocalizable. On each Tab keypress, the collected boxes are
 * sorted by their position within this control and focus moves to the neighbour of the current
 * box, wrapping at both ends.
 */
using ralneDex.Classes.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_UserControl : UserControl, FX64_IPresentationStyle
    {
        /// <summary>
        /// Every TextBox found by RecurseControl, in tree order; the list is rebuilt from scratch
        /// on each call to RegisterKeyEvents.
        /// </summary>
        private List<TextBox> allTextboxes;
        /// <summary>
        /// orderedByLocation and tempList are recomputed on every Tab press; only tempList is
        /// indexed.
        /// </summary>
        private IEnumerable<TextBox> orderedByLocation;
        private List<TextBox> tempList;

        private System.ComponentModel.IContainer components;

        public FX64_UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base call raises Load first, so tab handling and styling are already in place when
        /// InitializeLanguage runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this is FX64_ILocalizable)
            {
                ((FX64_ILocalizable)this).InitializeLanguage();
            }
        }

        void RegisterKeyEvents()
        {
            allTextboxes = new List<TextBox>();
            RecurseControl(this);
        }

        /// <summary>
        /// Depth-first walk. A TextBox is treated as a leaf, and other controls are searched only
        /// when they have children. An exception on one control is logged and the walk continues
        /// with its siblings.
        /// </summary>
        private void RecurseControl(Control parent)
        {
            foreach (Control ctl in parent.Controls)
            {
                try
                {
                    if (ctl is TextBox)
                    {
                        ctl.KeyPress += new KeyPressEventHandler(ctl_KeyPress);
                        allTextboxes.Add(ctl as TextBox);
                    }
                    else if (ctl.HasChildren)
                        RecurseControl(ctl);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Offsets are summed up to, but not including, this panel, so boxes in different containers
        /// compare in one coordinate space. A box at Y 10 inside a panel at Y 40 gives 50.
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
        /// Sums offsets the same way as GetLocationY, along the X axis; a box placed directly on
        /// this control returns its own Location.X.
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

        /// <summary>
        /// KeyChar 9 is the tab character. Shift is tested by exact equality with ModifierKeys, so
        /// Shift held together with Ctrl or Alt is treated as a plain forward Tab.
        /// </summary>
        void ctl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 9)
            {
                //Tab key-check for Shift modifier
                Keys mods = Control.ModifierKeys;
                try
                {
                    //If we don't have valid sender, go no further. Also make sure it's a textbox or assumptions below will blow up.
                    TextBox current = sender as TextBox;
                    TextBox next = null;
                    if (current != null)
                    {
                        //Our ordering is by the control Top value, and then by Left value.
                        //Also, we filter in only those text boxes that are visible, enabled etc..
                        orderedByLocation =
                            allTextboxes.OrderBy(tb => GetLocationY(tb)).ThenBy(tb => GetLocationX(tb)).Where(
                            tb => tb.Visible && tb.Enabled && GetLocationY(tb) < this.Size.Height && GetLocationY(tb) >= 0 && GetLocationX(tb) < this.Size.Width && GetLocationY(tb) >= 0 && !tb.ReadOnly);
                        // Candidates are visible, enabled, writable boxes whose summed position
                        // lies within this control's size. For boxes at (10,10), (200,10) and
                        // (10,40), Tab visits the left box, then the right one on the top row,
                        // then the lower one.
                        tempList = orderedByLocation.ToList<TextBox>();
                        // indexOfCurrent becomes the target index. From the last box, Tab wraps to
                        // 0; from the first box, Shift+Tab wraps to Count-1. With three boxes, Tab
                        // from index 2 goes to 0, and Shift+Tab from index 0 goes to 2.
                        int indexOfCurrent = tempList.IndexOf(current);
                        //Since we're at the end, switch focus to first control
                        if (indexOfCurrent == tempList.Count - 1)
                        {
                            //if shift is pressed, get our next control from the end of the list
                            indexOfCurrent = (mods != Keys.Shift) ? 0 : (indexOfCurrent - 1);
                        }
                        //Since we're at the begining, switch focus to the last control
                        else if (indexOfCurrent == 0)
                        {
                            //if shift is pressed, get our next control from the end of the list
                            indexOfCurrent = (mods != Keys.Shift) ? (indexOfCurrent + 1) : (tempList.Count - 1);
                        }
                        else  //Get our next text box in the figuratively collection and set focus
                        {
                            //if shift is pressed, get our next control from the end of the list
                            indexOfCurrent = (mods != Keys.Shift) ? (indexOfCurrent + 1) :
                            (indexOfCurrent - 1);
                        }

                        //In the event we tried to focus something that got filtered out, set to first item in list
                        if (!tempList.Contains(current))
                        {
                            // If the focused box was filtered out, for example because it is now
                            // read-only, focus goes to the first candidate instead of a computed
                            // neighbour.
                            next = (TextBox)tempList[0];
                        }
                        else
                        {
                            next = (TextBox)tempList[indexOfCurrent];
                        }

                        if (next != null)
                            next.Focus();
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent. Text boxes are collected before the style is
        /// applied.
        /// </summary>
        private void FX64_TabEnabledUserControl_Load(object sender, EventArgs e)
        {
            RegisterKeyEvents();
            SetStyleToControl();
        }

        /// <summary>
        /// Reads the fore colour and back colour style from FX64_Utility on each call, so calling
        /// it again after those change restyles the whole tree.
        /// </summary>
        public void SetStyleToControl()
        {
            System.Drawing.Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle newstyle = FX64_Utility.BackColorStyle;
            this.ForeColor = foreColor;
            if (newstyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                this.BackColor = FX64_Utility.DarkBackground;
            else
                this.BackColor = FX64_Utility.LightBackground;

            // Only the strip's top-level items are recoloured; the walk does not enter their
            // drop-down items.
            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.ForeColor = foreColor;
                ContextMenuStrip.BackColor = BackColor;
                foreach (ToolStripItem ela1 in ContextMenuStrip.Items)
                {
                    ela1.ForeColor = foreColor;
                    ela1.BackColor = BackColor;
                }
            }

            recursecontrols(this, foreColor, newstyle);

            Invalidate();
        }

        /// <summary>
        /// Every descendant gets its BackColor from the style. Grids, sliders and progress bars
        /// also get their own colour properties set, and then the walk continues into each child's
        /// own controls.
        /// </summary>
        private void recursecontrols(Control parentControl, System.Drawing.Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control child in parentControl.Controls)
            {
                // ForeColor is skipped only for controls that implement FX64_IStaticColor and have
                // StaticColor set to true; all other controls get it.
                if (!(child is ralneDex.Classes.Interfaces.FX64_IStaticColor) || !(child as ralneDex.Classes.Interfaces.FX64_IStaticColor).StaticColor)
                {
                    child.ForeColor = foreColor;
                }
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                    child.BackColor = FX64_Utility.DarkBackground;
                else
                    child.BackColor = FX64_Utility.LightBackground;
                if (child is DataGridView)
                {
                    (child as DataGridView).DefaultCellStyle.ForeColor = foreColor;
                    (child as DataGridView).DefaultCellStyle.BackColor = child.BackColor;
                    (child as DataGridView).BackgroundColor = child.BackColor;
                }
                // The slider's elapsed part takes the fore colour; its outer parts take the
                // child's new back colour.
                if (child is FX64_Slider)
                {
                    (child as FX64_Slider).ElapsedInnerColor = foreColor;
                    (child as FX64_Slider).ElapsedOuterColor = child.BackColor;
                    (child as FX64_Slider).BarOuterColor = child.BackColor;
                }
                // ForeColor is set first, then replaced by a fixed grey in the switch, so the
                // bar's caption never uses the style's fore colour. Dark style gets a light
                // background gradient (210 inner, 180 outer) with dark text (40); light style gets
                // the reverse (50 inner, 100 outer, text 240).
                if (child is FX64_SmoothProgressBar)
                {
                    (child as FX64_SmoothProgressBar).ForeColor = foreColor;
                    (child as FX64_SmoothProgressBar).BackColor = child.BackColor;
                    switch (backStyle)
                    {
                        case FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor:
                            (child as FX64_SmoothProgressBar).ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
                            (child as FX64_SmoothProgressBar).InnerGradientColor = System.Drawing.Color.FromArgb(210, 210, 210);
                            (child as FX64_SmoothProgressBar).OuterGradientColor = System.Drawing.Color.FromArgb(180, 180, 180);
                            (child as FX64_SmoothProgressBar).ProgressInnerGradientColor = System.Drawing.Color.FromArgb(120, 120, 120);
                            (child as FX64_SmoothProgressBar).ProgressOuterGradientColor = System.Drawing.Color.FromArgb(150, 150, 150);
                            break;
                        case FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor:
                            (child as FX64_SmoothProgressBar).ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
                            (child as FX64_SmoothProgressBar).InnerGradientColor = System.Drawing.Color.FromArgb(50, 50, 50);
                            (child as FX64_SmoothProgressBar).OuterGradientColor = System.Drawing.Color.FromArgb(100, 100, 100);
                            (child as FX64_SmoothProgressBar).ProgressInnerGradientColor = System.Drawing.Color.FromArgb(130, 130, 130);
                            (child as FX64_SmoothProgressBar).ProgressOuterGradientColor = System.Drawing.Color.FromArgb(170, 170, 170);
                            break;
                    }

                }
                // Each child's context menu is coloured like the top-level one, but against the
                // child's back colour.
                if (child.ContextMenuStrip != null)
                {
                    child.ContextMenuStrip.ForeColor = foreColor;
                    child.ContextMenuStrip.BackColor = child.BackColor;
                    foreach (ToolStripItem ela1 in child.ContextMenuStrip.Items)
                    {
                        ela1.ForeColor = foreColor;
                        ela1.BackColor = child.BackColor;
                    }
                }
                // Control.Controls is never null, so the walk always recurses; a leaf control just
                // has an empty collection.
                if (child.Controls != null)
                {
                    recursecontrols(child, foreColor, backStyle);
                }
            }
        }

        #region Component Designer generated code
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

        /// <summary>
        /// Hooks the Load handler that registers tab handling and applies the colour style.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FX64_TabEnabledUserControl
            // 
            this.Name = "FX64_TabEnabledUserControl";
            this.Load += new System.EventHandler(this.FX64_TabEnabledUserControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
