using System.Drawing;
using ralneDex.Generators;
using Inventor;

namespace ralneDex.Fresnel;

/// <summary>
/// Hosts the Fresnel lens editor in an Inventor window, to insert a lens or to change an existing one.
/// </summary>
internal sealed class frmFresnel : RevolvedOpticDialog
{
    readonly FresnelView _view;

    internal frmFresnel()
        : this((ComponentOccurrence?)null)
    {
    }

    internal frmFresnel(ComponentOccurrence? occurrence)
        : base(occurrence)
    {
        Name = "frmFresnel";
        Text = German ? "Fresnellinse" : Lang.Tr("Fresnel lens");
        ClientSize = new Size(680, 300);
        MinimumSize = new Size(620, 330);

        // Without an occurrence, or when FresnelPart.Read yields null, the editor starts from
        // default values.
        FresnelSpec spec = (occurrence is not null ? FresnelPart.Read(occurrence) : null) ?? new FresnelSpec();

        _view = new FresnelView(spec, GlassNames(), RevolvedOpticPart.RefractiveIndex, occurrence is not null, German);
        // Both callbacks use the spec read when Apply was clicked; feedback text goes to the
        // view's message line.
        _view.ApplyRequested += chosen => Apply(position => FresnelPart.Insert(chosen, position), part => FresnelPart.Update(part, chosen), _view.Message);
        _view.CloseRequested += Close;

        SetView(_view);
    }
}
