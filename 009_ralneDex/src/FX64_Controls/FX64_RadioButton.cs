/*
 * Handles a change in this radio button's checked state with FX64_Utility.IgnoreSelectSetEvents
 * set, and first remembers the first item of the Inventor active document's select set. After the
 * base handler raises CheckedChanged, it selects that item again if the select set has become
 * empty, and logs any failure. The finally block resets the flag to its previous value even if a
 * handler throws.
 */
using System;
using System.ComponentModel;



using System.Linq;
using System.Windows.Forms;
using ralneDex.Classes.Interfaces;

namespace ralneDex.FX64_Controls;

public class FX64_RadioButton : RadioButton
{
    protected override void OnCheckedChanged(EventArgs e)
    {
        var restoreIgnoreEvents = FX64_Utility.IgnoreSelectSetEvents;
        FX64_Utility.IgnoreSelectSetEvents = true;
        try
        {

        this.selectedComponent = null;
        if (  FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
        {
            this.selectedComponent =   ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
        }

        // CheckedChanged subscribers run here, between remembering the selection and restoring it.
        base.OnCheckedChanged(e);

        if (  FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && this.selectedComponent != null)
        {
            try
            {
                ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(this.selectedComponent);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        }
        finally
        {
            FX64_Utility.IgnoreSelectSetEvents = restoreIgnoreEvents;
        }
    }

    private object selectedComponent;

    private System.ComponentModel.IContainer components;

    #region Constructor Methods

    public FX64_RadioButton() => this.InitializeComponent();

    /// <summary>
    /// Disposes the designer container together with the control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
    #endregion
}
