/*
 * Declares the controls of a dialog form and lays out three small buttons beside the coating combo
 * box. AlignCoatingButtons maps the screen rectangle of cmdGlasSelector into the client space of
 * pnlAdvancedCoatingOptions. It then puts cmdNew at that rectangle's left edge, cmdDelete flush
 * with its right edge and cmdEdit between them, all centred vertically on cmbSelectedCoating. It
 * reads only the current bounds of these controls, so it gives the intended layout only after they
 * have their final size and position.
 */
using System;

namespace ralneDex.Controls
{
    using ralneDex;
    using ralneDex.FX64_Controls;
    using Inventor;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class frmContentCenter : ralneDex.FX64_Controls.FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {

        #region Instance variables

        /// <summary>
        /// Component Designer of the Dialog
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblInvalid;

        /// <summary>
        /// Public, unlike most fields here, so code outside the form can read or set the name text
        /// directly.
        /// </summary>
        public FX64_TextBox txtName;

        private FX64_ButtonMiddle cmdInsertNew;
        /// <summary>
        /// Exposed along with cmdGlasSelector, whose bounds also serve as the horizontal guide for
        /// the coating buttons.
        /// </summary>
        public FX64_ComboBox cmbSelectedGlass;
        public FX64_ButtonMiddle cmdGlasSelector;
        private FX64_ButtonMiddle cmdResetMatrix;
        private FX64_NumericBox txtTransformationZ;
        private FX64_NumericBox txtTransformationY;
        private FX64_NumericBox txtTransformationX;
        private FX64_StaticColorLabel labTransformationZ;
        private FX64_StaticColorLabel labTransformationY;
        private FX64_StaticColorLabel labTransformationX;
        private FX64_NumericBox txtTranslationZ;
        private FX64_NumericBox txtTranslationY;
        private FX64_StaticColorLabel labTranslationZ;
        private FX64_StaticColorLabel labTranslationY;
        private FX64_StaticColorLabel labTranslationX;
        private Panel pnlMaterialSelection;
        private FX64_ButtonMiddle cmdDefaultParams;
        internal FX64_CheckBox chkCoating;
        private Panel pnlCoating;
        private Panel pnlAdvancedCoatingOptions;
        private FX64_ComboBox cmbSelectedCoating;
        private FX64_RadioButton radAdvancedCoating;
        private Panel pnlSimpleCoatingOptions;
        private System.Windows.Forms.Label label17;
        private FX64_NumericBox txtTransmission;
        private FX64_NumericBox txtReflection;
        private System.Windows.Forms.Label label15;
        private FX64_NumericBox txtAbsorption;
        private System.Windows.Forms.Label label16;
        private FX64_RadioButton radSimpleCoating;
        private FX64_ButtonMiddle cmdPosition;
        private FX64_ButtonMiddle cmdMaterial;
        private Panel pnlPosition;
        private Panel pnlMaterialAndCoating;
        private FX64_ButtonMiddle cmdStart;
        private FX64_ButtonSmall cmdDelete;
        private FX64_ButtonSmall cmdEdit;
        private FX64_ButtonSmall cmdNew;
        private FX64_ButtonSmall cmdDown;
        private FX64_ButtonSmall cmdUp;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTranslationX;

        #endregion Instance variables

        // ==============================================================
        //        Access to global variables Occurrence
        // ==============================================================
        #region Access to global variables
        //----------------------------
        //       Constructor
        //----------------------------

        //----------------------------
        //       Constructor
        //----------------------------
        #endregion Access to global variables

        //----------------------------
        //     Module Occurrence
        //----------------------------

        // ==============================================================
        //                  Datatransfer 
        // ==============================================================
        #region Data transfer from Occurrence to Dialog

        #endregion Data transfer from Occurrence to Dialog

        private void AlignCoatingButtons()
        {
            // Going through screen coordinates lets the selector's bounds be measured against the
            // panel even when the two controls have different parents. The result is in the
            // panel's client space, so it matches the buttons' Location values only if that panel
            // is their parent.
            var loc = pnlAdvancedCoatingOptions.RectangleToClient(cmdGlasSelector.RectangleToScreen(cmdGlasSelector.ClientRectangle));
            // Integer centring: combo Top 10, Height 24 and button Height 20 give y = 10 + 2 = 12,
            // and an odd height difference drops the half pixel.
            var y = cmbSelectedCoating.Top + (cmbSelectedCoating.Height - cmdNew.Height) / 2;
            cmdNew.Location = new System.Drawing.Point(loc.Left, y);
            // Right-aligns the delete button: with a selector span from 100 to 300 and a button
            // width of 30, its left edge lands at 270.
            cmdDelete.Location = new System.Drawing.Point(loc.Right - cmdDelete.Width, y);
            // Takes the midpoint of the two left edges, not of the free space, so with 100 and 270
            // the edit button starts at 185. It must run after the two lines above because it
            // reads their new positions.
            cmdEdit.Location = new System.Drawing.Point((cmdNew.Left + cmdDelete.Left) / 2, y);
        }
    }
}
