using System;
using System.IO;
using Path = System.IO.Path;
using Inventor;

namespace ralneDex.Prilarix
{
	/// <summary>
	/// Builds the lens of the form's outer surface in a new part and saves it (Prilarix\Asphere.ipt
	/// in the temp folder); Create and Run place the part given by the returned path. The surface
	/// lies on a plane or on a sphere (Fit), axially projected or radially wrapped, with vertical
	/// or angled side walls, revolved or extruded.
	/// </summary>
	public partial class frmCreateAsphere
	{
		private string CreateLens()
		{
			PartDocument part = (PartDocument)FX64_Utility.InvApp.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
			PartComponentDefinition def = part.ComponentDefinition;
			PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes["XY Plane"]);

			// The Diameter box holds the diameter; the surfaces are sampled out to the aperture radius.
			double aperture = numAperture_1.Value / 2, kappa = numKappa_1.Value, r0 = numRadius_1.Value, dsf = numDSF_1.Value;
			double a1 = numA1_1.Value, a2 = numA2_1.Value, a3 = numA3_1.Value, a4 = numA4_1.Value;
			double a5 = numA5_1.Value, a6 = numA6_1.Value, a7 = numA7_1.Value, a8 = numA8_1.Value;
			int samples = (int)numSampleCount_1.Value;
			bool revolve = radRevolve.Checked;
			double wallAngle = radVerticalSidewalls_1.Checked ? 0.0 : double.Parse(numSWA_Init_1.Text);
			ObjectCollection lines = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
			SketchPoint start, end;

			if (radFitSphere_1.Checked && radAxial_1.Checked)
				Asphere.FresnelAsphereOnSphere_AxialProjection(sketch, aperture, kappa, r0, a1, a2, a3, a4, a5, a6, a7, a8, numSphereRadius_1.Value, dsf, samples, revolve);
			else if (radFitSphere_1.Checked)
				Asphere.FresnelAsphereOnSphere_RadialWrap(sketch, aperture, kappa, r0, a1, a2, a3, a4, a5, a6, a7, a8, numSphereRadius_1.Value, dsf, samples, revolve, wallAngle, ref lines, out start, out end);
			else
				Asphere.CreateFresnelAsphereOnPlane(sketch, aperture, kappa, r0, a1, a2, a3, a4, a5, a6, a7, a8, dsf, samples, revolve, wallAngle, ref lines, out start, out end);

			string folder = Path.Combine(Path.GetTempPath(), "Prilarix");
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "Asphere.ipt");
			part.SaveAs(path, false);
			part.Close(true);
			return path;
		}
	}
}
