/*
 * Dialog for placing a new TIR collimator or editing an existing one. It loads the occurrence's
 * stored spec, or defaults when there is none or it cannot be read, hands it to a TirView, and
 * passes that view's chosen spec to the base Apply with both an insert action and an update
 * action.
 */
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Catalog;
using ralneDex.Generators;
using Inventor;

namespace ralneDex.Collimator;

// Inserts and edits TIR collimators.

sealed class frmTir : RevolvedOpticDialog
{
    readonly TirView _view;

    internal frmTir()
        : this(null)
    {
    }

    internal frmTir(ComponentOccurrence occurrence)
        : base(occurrence)
    {
        Name = "frmTir";
        Text = German ? "TIR-Kollimator" : Lang.Tr("TIR collimator");
        ClientSize = new Size(660, 290);
        MinimumSize = new Size(600, 320);

        // A null occurrence means a new part. A stored spec that Parse rejects also falls back to
        // the defaults.
        TirSpec spec = occurrence == null ? null : TirPart.Read(occurrence);
        if (spec == null)
        {
            spec = new TirSpec();
        }
        _view = new TirView(spec, GlassNames(), RevolvedOpticPart.RefractiveIndex, occurrence != null, German);
        _view.ApplyRequested += delegate (TirSpec chosen)
        {
            Apply(position => TirPart.Insert(chosen, position), part => TirPart.Update(part, chosen), _view.Message);
        };
        _view.CloseRequested += Close;
        SetView(_view);
    }
}
