/*
 * Builds a light guide by sweeping a circular profile along a 3D sketch curve inside a part, and
 * tags the occurrence with attributes so later code can recognise it and read its settings back.
 * Apply checks the spec against the path (diameter, cladding below core index, reflectance range,
 * tightest bend). It then rebuilds the sweep, its profile sketch and its work plane inside one
 * assembly transaction. Read parses the spec that Apply stored, and MeshTolerance,
 * CladdingMaterials and ApplyOptics all start from it. ApplyOptics looks up cladding materials by
 * name in the list that CladdingMaterials built, and gives each end face the entry or exit coating
 * according to its distance from the path start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Create a light guide - a straight or bent glass rod along a path that enters and exits
/// through its circular end faces (like a glass fibre), kept inside its own part.
/// </summary>
namespace ralneDex.LightGuide
{
  static class LightGuidePart
  {
    /// <summary>
    /// Written to the FX64_Type attribute by Apply and compared against by IsLightGuide.
    /// </summary>
    internal const string Type = "LightGuide";
    /// <summary>
    /// Attribute holding the serialized spec; Apply writes it and Read parses it.
    /// </summary>
    internal const string SpecAttribute = "FX64_LightGuide";
    internal const int SurfaceLimit = 1000;

    internal static string FeatureName => FX64_Utility.T("Lichtleiter", Lang.Tr("Light guide"));

    static string PlaneName => FX64_Utility.T("Lichtleiter Ebene", Lang.Tr("Light guide plane"));
    static string SketchName => FX64_Utility.T("Lichtleiter Profil", Lang.Tr("Light guide profile"));
    static bool German => FX64_Utility.Language == "Deutsch";
    /// <summary>
    /// German text is chosen only when the language setting is exactly "Deutsch"; otherwise the
    /// English text is used, which callers have already passed through Lang.Tr.
    /// </summary>
    static string T(string german, string english) => German ? german : english;

    internal static bool IsLightGuide(Inventor.ComponentOccurrence occurrence)
      => occurrence != null && FX64_Utility.CheckOccurenceType(occurrence) == Type;

    /// <summary>The mesh tolerance (cm) of a light guide: scaled with its diameter and clamped
    /// to a fixed range.</summary>
    internal static double MeshTolerance(Inventor.ComponentOccurrence occurrence)
      => Math.Max(2e-05, Math.Min(0.004, (Read(occurrence)?.Diameter ?? 5.0) / 10.0 / 500.0));

    /// <summary>
    /// A missing attribute is parsed as an empty string; callers treat a null result as "no light
    /// guide settings".
    /// </summary>
    internal static LightGuideSpec Read(Inventor.ComponentOccurrence occurrence) =>
      LightGuideSpec.Parse(occurrence.GetAttribute<string>(SpecAttribute, ""));

    // --- the mantle -------------------------------------------------------------------------------

    /// <summary>The cladding index at a wavelength: a fixed one, or the index of the cladding glass
    /// at that wavelength.</summary>
    internal static double CladdingIndexAt(LightGuideSpec spec, double wavelength) =>
      spec.CladdingIndex(out double fixedIndex) ? fixedIndex
        : Generators.RevolvedOpticPart.RefractiveIndex(spec.Cladding.Trim(), wavelength);

    /// <summary>
    /// The trimmed cladding text is the key: guides with the same cladding share one material
    /// entry, and ApplyOptics finds it again by this same name.
    /// </summary>
    static string CladdingName(LightGuideSpec spec) => "FX64 cladding " + spec.Cladding.Trim();

    /// <summary>The materials the cladding needs - its index at each wavelength of the channels.</summary>
    internal static List<GeometryDefinitions.Material> CladdingMaterials(Inventor.AssemblyDocument assembly, List<double> wavelengths)
    {
      var materials = new List<GeometryDefinitions.Material>();
      // Leaf occurrences are used so that light guides inside subassemblies are included too.
      foreach (Inventor.ComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrences.AllLeafOccurrences.OfType<Inventor.ComponentOccurrence>())
      {
        // Errors are handled per occurrence, so a failed read is logged and the other guides are
        // still processed.
        try
        {
          if (occurrence.Suppressed || !IsLightGuide(occurrence)) continue;
          LightGuideSpec spec = Read(occurrence);
          // Only a cladding mantle needs a material of its own; a mirror mantle becomes a coating
          // in ApplyOptics.
          if (spec is null || spec.Mantle != LightGuideMantle.Cladding) continue;
          // Duplicate cladding names are skipped, so two guides with the same cladding produce one
          // entry.
          if (materials.Any(m => m.MaterialName == CladdingName(spec))) continue;
          // Nd is the index at 587.6 nm, and RefIndices holds one index per wavelength, in the
          // same order as the wavelengths list.
          materials.Add(new GeometryDefinitions.Material()
          {
            MaterialName = CladdingName(spec),
            Nd = CladdingIndexAt(spec, 587.6),
            Absorbing = true,
            RefIndices = wavelengths.Select(w => CladdingIndexAt(spec, w)).ToList(),
          });
        }
        catch (Exception e) { FX64_Utility.LogException(e); }
      }
      // Empty when the assembly has no unsuppressed light guide with a cladding mantle.
      return materials;
    }

    /// <summary>The material and coating of a face of a light guide.</summary>
    internal static void ApplyOptics(Inventor.FaceProxy face, GeometryDefinitions.Face part, List<GeometryDefinitions.Material> materials)
    {
      try
      {
        Inventor.ComponentOccurrence occurrence = face.ContainingOccurrence;
        LightGuideSpec spec = Read(occurrence);
        // Faces of parts without readable light-guide settings keep their existing optics.
        if (spec is null) return;

        // Only planar faces count as end faces; the swept side is curved. A mantle that is neither
        // cladding nor mirror is left as it is. For example, reflectance 95 encodes as the values
        // 95, 0 and 5.
        if (face.Geometry is not Inventor.Plane)
        {
          // The mantle of the rod - the cladding material, or a reflective mirror over the glass.
          if (spec.Mantle == LightGuideMantle.Cladding)
            part.OuterMaterialID = materials.FindIndex(m => m.MaterialName == CladdingName(spec));
          else if (spec.Mantle == LightGuideMantle.Mirror)
            part.OpticalProperties.Coating = InventorGeometry.ExportModel.CoatingFromText(Controls.frmOpticCoating.EncodeSimpleCoating(new double[] { spec.Reflectance, 0, 100 - spec.Reflectance }));
          // Mantle faces stop here, so they never receive an end coating.
          return;
        }

        // An end face: its coating, told by which end it is at; an uncoated end stays uncoated.
        if (spec.EntryCoating == "" && spec.ExitCoating == "") return;

        // The path-start test evaluates geometry, so it runs only when at least one end has a
        // coating.
        string coating = AtPathStart(occurrence, face) ? spec.EntryCoating : spec.ExitCoating;
        // A blank coating for this particular end leaves the face's existing coating untouched.
        if (coating != "") part.OpticalProperties.Coating = InventorGeometry.ExportModel.CoatingFromText(coating);
      }
      catch (Exception e) { FX64_Utility.LogException(e); }
    }

    /// <summary>Whether this end face is at the start of the light guide's path: it is the planar face
    /// nearest the path's start point.</summary>
    static bool AtPathStart(Inventor.ComponentOccurrence occurrence, Inventor.FaceProxy face)
    {
      // Assumes the part still has its sweep; any failure here is logged by the catch in
      // ApplyOptics.
      dynamic start = CurrentCurve(occurrence);
      Inventor.SketchPoint3D startPoint = start.StartSketchPoint;

      // the path's start point, in the assembly
      Inventor.Point point = startPoint.Geometry.Copy();
      // The point is copied before transforming so the sketch point itself is not moved. It is
      // mapped into assembly space because the face proxies' bounding boxes are in assembly
      // coordinates.
      point.TransformBy(occurrence.Transformation);

      // The distance is measured to the centre of each face's bounding box.
      double own = distance((Inventor.Face)face);
      // The face is the start when no planar face is nearer. Example: with the start point at the
      // origin, an entry centre at distance 0 and an exit centre at (5,0,0), 0 ≤ 25, so the face
      // is the start. Ties within 1e-9 count as the start for both faces.
      return Enumerable.OfType<Inventor.Face>(face.SurfaceBody.Faces)
        .Where(f => f.Geometry is Inventor.Plane)
        .All(other => own <= distance(other) + 1e-9);

      // Returns the squared distance, which is enough to compare faces without a square root.
      double distance(Inventor.Face other)
      {
        Inventor.Box box = other.Evaluator.RangeBox;
        double dx = (box.MinPoint.X + box.MaxPoint.X) / 2 - point.X;
        double dy = (box.MinPoint.Y + box.MaxPoint.Y) / 2 - point.Y;
        double dz = (box.MinPoint.Z + box.MaxPoint.Z) / 2 - point.Z;
        return dx * dx + dy * dy + dz * dz;
      }
    }

    /// <summary>The curve picked in the tree: a sketch3D curve inside a part becomes the path.</summary>
    internal static void FromSelection(object picked, out Inventor.ComponentOccurrence occurrence, out object curve)
    {
      occurrence = null;
      curve = null;
      try
      {
        // Late binding: a pick without ContainingOccurrence or NativeObject throws, is logged, and
        // then ends in the ArgumentException below.
        dynamic item = picked;
        occurrence = item.ContainingOccurrence;
        dynamic selection = item.NativeObject;
        // Only curves whose parent is a 3D sketch are accepted; a 2D sketch curve leaves the curve
        // null.
        if (selection.Parent is Inventor.Sketch3D) curve = selection;
      }
      catch (Exception e) { FX64_Utility.LogException(e); }
      if (occurrence is null || curve is null)
        throw new ArgumentException(T("Bitte eine Kurve einer 3D-Skizze in einem Bauteil wählen.", Lang.Tr("Please select a curve of a 3D sketch in a part.")));
    }

    /// <summary>The first curve of a part's 3D sketches, as a default path.</summary>
    internal static object FirstCurve(Inventor.ComponentOccurrence occurrence)
    {
      if (occurrence.Definition is Inventor.PartComponentDefinition definition)
        foreach (Inventor.Sketch3D sketch in definition.Sketches3D)
        {
          // Inventor collections are 1-based. Within a sketch, lines are tried before splines and
          // splines before arcs, and the first sketch with any curve wins.
          if (sketch.SketchLines3D.Count > 0) return sketch.SketchLines3D[1];
          if (sketch.SketchSplines3D.Count > 0) return sketch.SketchSplines3D[1];
          if (sketch.SketchArcs3D.Count > 0) return sketch.SketchArcs3D[1];
        }
      // Null for assembly definitions or parts with no 3D sketch curves.
      return null;
    }

    internal static object CurrentCurve(Inventor.ComponentOccurrence occurrence)
    {
      Inventor.SweepFeature sweep = sweepOf(occurrence);
      // The sketch entity of the sweep path's first segment; null when the part has no light-guide
      // sweep.
      return sweep?.Definition.Path[1].SketchEntity;
    }

    static Inventor.SweepFeature sweepOf(Inventor.ComponentOccurrence occurrence)
    {
      if (!(occurrence.Definition is Inventor.PartComponentDefinition definition)) return null;
      // Both language names are matched because the feature name depends on the language at
      // creation time.
      return definition.Features.SweepFeatures.OfType<Inventor.SweepFeature>()
        .FirstOrDefault(f => f.Name == "Lichtleiter" || f.Name == "Light guide");
    }

    /// <summary>The arc length (mm) of the path, summed over its curves.</summary>
    internal static double PathLength(Inventor.ComponentOccurrence occurrence, object curve)
    {
      Inventor.Path path = ((Inventor.PartComponentDefinition)occurrence.Definition).Features.CreatePath(curve);
      double length = 0;
      for (int i = 1; i <= path.Count; i++)
      {
        dynamic entity = path[i].Curve;
        Inventor.CurveEvaluator evaluator = entity.Evaluator;
        evaluator.GetParamExtents(out double t1, out double t2);
        evaluator.GetLengthAtParam(t1, t2, out double c);
        length += c;
      }
      // Inventor works in cm. Example: segments of 3 cm and 4.5 cm give 7.5 cm, which becomes 75
      // mm.
      return length * 10.0;   // cm -> mm
    }

    /// <summary>The smallest radius of curvature (mm) along the path.</summary>
    static double SmallestBendRadius(Inventor.PartComponentDefinition definition, object curve)
    {
      Inventor.Path path = definition.Features.CreatePath(curve);
      double maximumCurvature = 0;   // 1/cm
      for (int i = 1; i <= path.Count; i++)
      {
        dynamic entity = path[i].Curve;
        Inventor.CurveEvaluator evaluator = entity.Evaluator;
        evaluator.GetParamExtents(out double t1, out double t2);
        const int samples = 200;
        double[] parameters = new double[samples + 1];
        // 201 evenly spaced parameters per segment, including both ends.
        for (int s = 0; s <= samples; s++) parameters[s] = t1 + (t2 - t1) * s / samples;
        double[] tangents = new double[(samples + 1) * 3];
        double[] curvatures = new double[samples + 1];
        evaluator.GetCurvature(ref parameters, ref tangents, ref curvatures);
        // The magnitude is used, so a sign on the curvature does not hide a tight bend.
        foreach (double curvature in curvatures) maximumCurvature = Math.Max(maximumCurvature, Math.Abs(curvature));
      }
      // Curvature is in 1/cm. Example: 0.5/cm gives a 2 cm radius, i.e. 20 mm. A straight path
      // gives infinity, so any diameter passes the bend check.
      return maximumCurvature > 1e-9 ? 10.0 / maximumCurvature : double.PositiveInfinity;   // mm
    }

    /// <summary>Build the sweep in the path's part and mark the part as a light guide.</summary>
    internal static void Apply(Inventor.ComponentOccurrence occurrence, object curve, LightGuideSpec spec)
    {
      Inventor.Application application = FX64_Utility.InvApp;
      // The transaction below is opened on the assembly, so an assembly must be active.
      if (!(application.ActiveDocument is Inventor.AssemblyDocument assembly))
        throw new InvalidOperationException(T("Keine Baugruppe aktiv.", Lang.Tr("No active assembly.")));

      if (!(occurrence.Definition is Inventor.PartComponentDefinition definition))
        throw new ArgumentException(T("Der Pfad muss in einem Bauteil liegen.", Lang.Tr("The path must be in a part.")));

      string type = FX64_Utility.CheckOccurenceType(occurrence);
      // Untyped parts, existing light guides (rebuilt), "ImportPart" and "-" may be used; any
      // other optical type is refused.
      if (!string.IsNullOrEmpty(type) && type != Type && type != "ImportPart" && type != "-")
        throw new InvalidOperationException(T($"Das Bauteil ist bereits ein optisches Element ({type}). Die Skizze in ein eigenes Bauteil legen.", Lang.Trf($"The part already is an optical element ({type}). Put the sketch into a part of its own.")));

      // Written as a negation so NaN is rejected as well.
      if (!(spec.Diameter > 0))
        throw new ArgumentException(T("Der Durchmesser muss größer als null sein.", Lang.Tr("The diameter must be greater than zero.")));

      Inventor.SweepFeature sweep = sweepOf(occurrence);
      if (curve is null)
      {
        // Without a new curve, the existing sweep's path is reused, so the guide is rebuilt with
        // the new spec.
        curve = sweep?.Definition.Path[1].SketchEntity;
        if (curve is null) throw new ArgumentException(T("Bitte zuerst den Pfad wählen.", Lang.Tr("Please select the path first.")));
      }

      double glassIndex = Generators.RevolvedOpticPart.RefractiveIndex(spec.Glass, 587.6);

      if (spec.Mantle == LightGuideMantle.Cladding)
      {
        double claddingIndex = CladdingIndexAt(spec, 587.6);
        // Example: core 1.52 with cladding 1.46 passes, while cladding 1.55 is refused; NaN is
        // refused too.
        if (!(claddingIndex >= 1.0 && claddingIndex < glassIndex))
          throw new ArgumentException(T($"Der Mantel (n = {claddingIndex:0.###}) muss niedriger brechen als der Kern (n = {glassIndex:0.###}) und mindestens 1 haben.", Lang.Trf($"The cladding (n = {claddingIndex:0.###}) must have a lower index than the core (n = {glassIndex:0.###}) and at least 1.")));
      }

      if (spec.Mantle == LightGuideMantle.Mirror && !(spec.Reflectance >= 0 && spec.Reflectance <= 100))
        throw new ArgumentException(T("Der Reflexionsgrad muss zwischen 0 und 100 % liegen.", Lang.Tr("The reflectance must be between 0 and 100 %.")));

      double bendRadius = SmallestBendRadius(definition, curve);
      // Example: a 10 mm diameter on a 4 mm bend gives 5 ≥ 4, so it is refused.
      if (spec.Diameter / 2 >= bendRadius)
        throw new ArgumentException(T($"Der Pfad hat eine Krümmung mit {bendRadius:0.##} mm Radius; der Durchmesser muss kleiner als {2 * bendRadius:0.##} mm sein.", Lang.Trf($"The path has a bend of {bendRadius:0.##} mm radius; the diameter must be less than {2 * bendRadius:0.##} mm.")));

      Inventor.PartDocument document = (Inventor.PartDocument)definition.Document;
      // Called only when the part gets its first sweep.
      if (sweep is null)
        Catalog.CatalogLensPart.Glass(application, document);

      // All edits happen in one transaction, so the Abort below undoes every one of them.
      Inventor.Transaction transaction = application.TransactionManager.StartTransaction((Inventor._Document)assembly, "FenvoZa " + FeatureName);
      try
      {
        if (sweep != null)
        {
          // The old sweep goes first, then its profile sketches and work planes under either
          // language name. ToList copies each selection before deleting.
          sweep.Delete(true, false, false);
          foreach (Inventor.PlanarSketch profile in definition.Sketches.OfType<Inventor.PlanarSketch>().Where(s => s.Name == "Lichtleiter Profil" || s.Name == "Light guide profile").ToList()) profile.Delete();
          foreach (Inventor.WorkPlane plane in definition.WorkPlanes.OfType<Inventor.WorkPlane>().Where(w => w.Name == "Lichtleiter Ebene" || w.Name == "Light guide plane").ToList()) plane.Delete(false);
        }

        Inventor.SketchPoint3D startPoint = ((dynamic)curve).StartSketchPoint;
        Inventor.Path path = definition.Features.CreatePath(curve);
        // The profile plane is normal to the path at its start point.
        Inventor.WorkPlane workPlane = definition.WorkPlanes.AddByNormalToCurve(curve, startPoint, false);
        workPlane.Name = PlaneName;
        workPlane.Visible = false;

        Inventor.PlanarSketch profileSketch = definition.Sketches.Add(workPlane, false);
        profileSketch.Name = SketchName;
        // The diameter is in mm and the radius in cm: 6 mm gives 0.3 cm. ModelToSketchSpace
        // centres the circle on the path's start.
        profileSketch.SketchCircles.AddByCenterRadius(profileSketch.ModelToSketchSpace(startPoint.Geometry), spec.Diameter / 2 / 10);

        Inventor.SweepFeature feature = definition.Features.SweepFeatures.AddUsingPath(profileSketch.Profiles.AddForSolid(), path,
          Inventor.PartFeatureOperationEnum.kNewBodyOperation, Inventor.SweepProfileOrientationEnum.kNormalToPath);
        feature.Name = FeatureName;

        // The part is updated before the occurrence is tagged and the assembly is refreshed.
        document.Update();

        occurrence.SetAttribute("FX64_Type", Type, Inventor.ValueTypeEnum.kStringType);
        occurrence.SetAttribute(SpecAttribute, spec.Serialize(), Inventor.ValueTypeEnum.kStringType);
        occurrence.SetAttribute("FX64_Material", spec.Glass, Inventor.ValueTypeEnum.kStringType);
        // A failure to set the material is only logged and does not abort the transaction.
        try { FX64_Utility.SetOccurrenceMaterial(occurrence, FX64_Utility.materialType.Glass); }
        catch (Exception e) { FX64_Utility.LogException(e); }
        assembly.Update2(true);
        transaction.End();
      }
      catch (Exception e)
      {
        // COM failures from Inventor are turned into a user message that keeps the original as the
        // inner exception; all other exceptions are rethrown unchanged.
        transaction.Abort();
        if (e is System.Runtime.InteropServices.COMException)
          throw new InvalidOperationException(T("Inventor kann den Lichtleiter nicht erzeugen. Meist ist eine Krümmung enger als der halbe Durchmesser oder der Pfad schneidet sich.", Lang.Tr("Inventor cannot create the light guide. Usually a bend is tighter than half the diameter or the path intersects itself.")), e);
        throw;
      }
    }
  }
}
