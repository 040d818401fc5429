/*
 * Converts an exported assembly into an OpenCL scene. The public ImportAssembly sets up the media
 * for a root call and keeps that root for spectrum lookups, then walks parts and sub-assemblies
 * recursively and hands each face to ImportFace. ImportFace tries one translation per face in a
 * fixed order (detector, custom, image and IES light, then mesh, plane, sphere, facets) and
 * records the new ids in the caller's IdPair lists. PlaneFrame supplies frames and apertures,
 * CircleBounds gives spheres their half-space bounds, and Affine turns frames into the kernel's
 * matrix pair. The rest are 4 x 4 and vector helpers on row-major double[16] arrays.
 */
using GeometryDefinitions;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImportGeometry
{
    /// <summary>
    /// Turns the exported model (GeometryDefinitions) into the GPU ray tracer's scene. Matrices are
    /// double[16], row by row, translation in elements 3, 7 and 11 (an empty array is the identity).
    /// Part-space data (plane roots, sphere centres, face outlines) go through the part's
    /// transformation, its placement in the top assembly; the points and normals on faces, the
    /// detector rectangles and the triangle meshes are already in assembly space.
    /// </summary>
    public static class Translation
    {
        
        /// <summary>
        /// A face id paired with a numeric id in the scene: a detector index, a light id or a scene
        /// object index, depending on the list it is stored in.
        /// </summary>
        [System.Serializable]
        public class IdPair
        {
            public string faceID { get; set; }
            public long objectID { get; set; }
            /// <summary>
            /// Lets an IdPair be created empty and filled through its setters.
            /// </summary>
            public IdPair() { }
            public IdPair(string faceID, long objectID )
            {
                this.faceID = faceID; this.objectID = objectID;
            }

        }

        /// <summary>
        /// Adds every face of the assembly and its sub-assemblies to the scene: detectors, light
        /// sources (custom, image, IES), planes, spheres and triangle meshes (all faces when useTriangles, a face with
        /// ForceMesh, or any other surface that has its facets). A face that cannot be translated goes
        /// to failedList. The tables map face ids to detector ids, light ids and scene objects.
        /// Media: 0 is the surrounding air, material i of AllUsedMaterials is medium i + 1.
        /// </summary>
        public static void ImportAssembly(ref SceneDefinition_OpenCL scene, Assembly model, ref List<IdPair> detectorIds, ref List<IdPair> lightSourceIds,
            ref List<IdPair> faceIds, ref List<IExportedObject> failedList, bool useTriangles, bool isRoot)
        {
            // Media are only built for the root call, and before any face is imported, so that the
            // medium numbers used by Interface (air 0, material i as i + 1) match the scene's
            // list.
            if (isRoot)
            {
                var air = new oclMedium();
                SceneDefinition_OpenCL.InitMedium(1.0, ref air);
                scene.AddMedium(air);
                foreach (var material in model.AllUsedMaterials)
                {
                    var medium = new oclMedium();
                    SceneDefinition_OpenCL.InitMedium(material.Nd, ref medium);
                    scene.AddMedium(medium);
                }
                // Spectrum reads the spectra of this root through a static field, so it must be
                // set before the faces are imported; a later root import replaces it.
                importRoot = model;
            }
            // The walk starts from the identity; the assembly transformations are multiplied along
            // the way in the private overload.
            ImportAssembly(scene, model, Identity, detectorIds, lightSourceIds, faceIds, failedList, useTriangles);
            if (isRoot)
            {
                // DefaultIfEmpty(0) keeps Max from throwing on a model without faces, and the
                // outer Max never lowers a limit the scene already has.
                scene.MaxSurfaces = Math.Max(scene.MaxSurfaces, AllFaces(model).Select(face => face.SurfaceLimit).DefaultIfEmpty(0).Max());
                // Called last, after every medium has been added.
                scene.BuildRefractiveIndexes();
            }
        }

        /// <summary>
        /// The root of the running import; read only by Spectrum.
        /// </summary>
        static Assembly importRoot;
        /// <summary>
        /// Row-major 4 x 4 identity; also stands in for a missing matrix in MultiplyMatrix.
        /// </summary>
        static readonly double[] Identity = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        /// <summary>
        /// Faces of the parts of this assembly followed by those of all nested sub-assemblies,
        /// depth first.
        /// </summary>
        static IEnumerable<Face> AllFaces(Assembly model) =>
            model.Parts.SelectMany(part => part.Faces).Concat(model.SubAssemblies.SelectMany(AllFaces));

        /// <summary>
        /// Recursive walk: parts of this assembly first, then each sub-assembly with the
        /// accumulated parent · model transformation.
        /// </summary>
        static void ImportAssembly(SceneDefinition_OpenCL scene, Assembly model, double[] parent, List<IdPair> detectorIds, List<IdPair> lightSourceIds,
            List<IdPair> faceIds, List<IExportedObject> failedList, bool useTriangles)
        {
            // Parent times this assembly's own matrix; with an empty Transformation it is a copy
            // of the parent.
            double[] transformation = MultiplyMatrix(parent, model.Transformation);
            foreach (var part in model.Parts)
            {
                // a part's transformation is its placement in the top assembly (that of a part
                // in a sub-assembly comes from its occurrence proxy)
                double[] partTransformation = MultiplyMatrix(Identity, part.Transformation);
                foreach (var face in part.Faces)
                {
                    // A face that none of ImportFace's cases can translate is reported to the
                    // caller instead of stopping the import.
                    if (!ImportFace(scene, face, partTransformation, detectorIds, lightSourceIds, faceIds, useTriangles))
                        failedList.Add(face);
                }
                // features (extrusions, revolutions, aspheres) have their facets like faces
                foreach (var feature in part.Features)
                {
                    // At least three indices, i.e. one triangle, are needed; a feature without
                    // them is reported as failed.
                    if (feature.VertexCoords != null && feature.VertexIndices != null && feature.VertexIndices.Length >= 3)
                        faceIds.Add(new IdPair(feature.IdAttribute, AddMesh(scene, feature, Interface(feature.OpticalProperties, feature.PropagationMechanism))));
                    else
                        failedList.Add(feature);
                }
            }
            // Sub-assemblies are handled after all parts, so their ids follow those of this
            // assembly's parts in every list.
            foreach (var subAssembly in model.SubAssemblies)
                ImportAssembly(scene, subAssembly, transformation, detectorIds, lightSourceIds, faceIds, failedList, useTriangles);
        }

        /// <summary>
        /// Returns false only when the face has no usable geometry; each successful case adds the
        /// face id to faceIds with the scene object it became.
        /// </summary>
        static bool ImportFace(SceneDefinition_OpenCL scene, Face face, double[] transformation, List<IdPair> detectorIds, List<IdPair> lightSourceIds,
            List<IdPair> faceIds, bool useTriangles)
        {
            var optics = face.OpticalProperties;
            // Built before any branch, so detectors, lights and surfaces all share the same media
            // and coating rules.
            var physical = Interface(optics, face.PropagationMechanism);
            // A detector wins over any light source or geometry the face also has.
            if (optics?.Detector != null)
            {
                var detector = optics.Detector;
                var x = detector.RectangleVectorX;
                var y = detector.RectangleVectorY;
                // Detector points and vectors are already in assembly space, so the part
                // transformation is not used; z is x × y.
                var affine = Affine(FrameMatrix(detector.CenterPoint, x, y, Cross(x, y)));
                // Both ids are the counts before AddDetector, so they name the detector and the
                // plane object this call adds.
                int detectorId = scene.detectors.Count;
                int planeId = scene.pObjects.Count;
                // Half extents: extents from -5 to 5 give 5.
                scene.AddDetector((detector.ExtentsMaxX - detector.ExtentsMinX) / 2, (detector.ExtentsMaxY - detector.ExtentsMinY) / 2, affine, physical, detector.Height, detector.Width);
                detectorIds.Add(new IdPair(face.IdAttribute, detectorId));
                faceIds.Add(new IdPair(face.IdAttribute, planeId));
                return true;
            }
            // Light sources are only taken on planar faces; other faces fall through to the
            // geometry cases.
            if (optics?.LightSource is LightSourceCustom light && face.Geometry is GeometryDefinitions.Plane)
            {
                var frame = PlaneFrame(face, transformation, out oclAperture aperture);
                // The grid side is the integer square root of the ray count: 1000 rays give 31 by
                // 31, and 0 rays still give 1.
                int side = Math.Max(1, (int)Math.Sqrt(light.RaysCount));
                // The count is clamped to int.MaxValue before the cast, so a larger count does not
                // wrap.
                int lightId = scene.AddCustomLightSource((int)Math.Min(int.MaxValue, light.RaysCount), light.Power, Spectrum(light.SpectrumID, light.WaveLength), aperture,
                    Affine(frame), physical, OnAperture(PositionType(light.PositionType), aperture), DistributionType(light.DistributionType), side, side,
                    light.CosThetaMaxX, 1.0, light.CosThetaMaxY, 1.0);
                lightSourceIds.Add(new IdPair(face.IdAttribute, lightId));
                // The face maps to the scene object the light source created, not to the light id.
                faceIds.Add(new IdPair(face.IdAttribute, scene.lights[lightId].objectID));
                return true;
            }
            // If the image file is missing, the face is not a light and is translated as a plain
            // plane further down.
            if (optics?.LightSource is LightSourceImage image && face.Geometry is GeometryDefinitions.Plane && image.Image is string imageFile && System.IO.File.Exists(imageFile))
            {
                var frame = PlaneFrame(face, transformation, out oclAperture aperture);
                int lightId;
                // The bitmap is disposed as soon as AddImageLightSource returns.
                using (var bitmap = new System.Drawing.Bitmap(imageFile))
                    lightId = scene.AddImageLightSource(bitmap, (int)Math.Min(int.MaxValue, image.RayCount), image.Power, aperture,
                        Affine(frame), physical, DistributionType(image.DistributionType), image.CosThetaMaxX, 1.0, image.CosThetaMaxY, 1.0);
                lightSourceIds.Add(new IdPair(face.IdAttribute, lightId));
                faceIds.Add(new IdPair(face.IdAttribute, scene.lights[lightId].objectID));
                return true;
            }
            if (optics?.LightSource is LightSourceIES ies && face.Geometry is GeometryDefinitions.Plane)
            {
                // the kernel's IES distribution without a photometric table: the whole sphere
                var frame = PlaneFrame(face, transformation, out oclAperture aperture);
                int side = Math.Max(1, (int)Math.Sqrt(ies.RaysCount));
                // An IES source without a spectrum gets the single wavelength 555 in place of its
                // own.
                int lightId = scene.AddCustomLightSource((int)Math.Min(int.MaxValue, ies.RaysCount), ies.Power, Spectrum(ies.SpectrumID, 555), aperture,
                    Affine(frame), physical, OnAperture(oclLightPositionType.RANDOM, aperture), oclLightDistributionType.IES, side, side, -1.0, 1.0, -1.0, 1.0);
                lightSourceIds.Add(new IdPair(face.IdAttribute, lightId));
                faceIds.Add(new IdPair(face.IdAttribute, scene.lights[lightId].objectID));
                return true;
            }
            // At least one triangle's worth of indices.
            bool hasFacets = face.VertexCoords != null && face.VertexIndices != null && face.VertexIndices.Length >= 3;
            // Count before the add, so it is the index of the object this case creates; the sphere
            // bound and faceIds rely on it.
            int objectId = scene.pObjects.Count;
            // Meshing takes precedence over the analytic plane and sphere only when asked for,
            // globally or per face.
            if ((useTriangles || face.ForceMesh) && hasFacets)
                AddMesh(scene, face, physical);
            else if (face.Geometry is GeometryDefinitions.Plane)
            {
                var frame = PlaneFrame(face, transformation, out oclAperture aperture);
                // Planar faces go to the plane case even without facets.
                scene.AddPlane(aperture, Affine(frame), physical, -1);
            }
            else if (face.Geometry is GeometryDefinitions.Sphere sphere)
            {
                // The centre is a part-space point, so it takes the translation (w = 1).
                var center = Transform(transformation, sphere.CenterPoint, 1);
                var affine = new oclAffine();
                SceneDefinition_OpenCL.InitAffine(center[0], center[1], center[2], ref affine);
                scene.AddSphere(sphere.Radius, affine, physical);
                // The bounds cut the full sphere down to the face.
                scene.AddBoundToObject(objectId, CircleBounds(face, transformation));
            }
            else if (hasFacets)
                AddMesh(scene, face, physical);
            else
                return false;
            // Every geometry case, meshes included, lands here with the object index taken above.
            faceIds.Add(new IdPair(face.IdAttribute, objectId));
            return true;
        }

        /// <summary>
        /// Returns the scene index of the new mesh, taken before the add.
        /// </summary>
        static int AddMesh(SceneDefinition_OpenCL scene, IFacePolygons polygons, oclPhysicalInterface physical)
        {
            int objectId = scene.pObjects.Count;
            // Coordinates are packed x, y, z per vertex.
            int vertexCount = polygons.VertexCoords.Length / 3;
            // Normals are used only when there is one per coordinate; otherwise all zero normals
            // of the same length are passed.
            var normals = polygons.VertexNormals != null && polygons.VertexNormals.Length == polygons.VertexCoords.Length ? polygons.VertexNormals : new double[polygons.VertexCoords.Length];
            // The vertices are already in assembly space, so the mesh gets the identity; 7 indices
            // would give 2 triangles, the leftover index being ignored.
            scene.AddTriangleMesh(polygons.VertexIndices.Length / 3, polygons.VertexIndices, vertexCount, polygons.VertexCoords, normals, Affine(Identity), physical);
            return objectId;
        }

        /// <summary>
        /// The medium inside is the face's material (its medium), outside the air, or the face's
        /// outer material; the coating gives r and t (a layered one its mean over the wavelengths).
        /// </summary>
        static oclPhysicalInterface Interface(OpticalProperties optics, Coating.PropagationMechanismEnum mechanism)
        {
            // Without optical properties the scattering weight is 100 and both sides are air.
            var result = new oclPhysicalInterface { medium1ID = 0, medium2ID = 0, scatteringWeight = optics?.Scattering ?? 100.0, propMechanism = (int)mechanism };
            if (optics == null)
            {
                SceneDefinition_OpenCL.InitCoating(ref result.coating, oclCoatingType.BARE, 0, 0);
                return result;
            }
            // Material index 2 becomes medium 3; a negative index leaves the inside as air.
            result.medium2ID = optics.MaterialID >= 0 ? optics.MaterialID + 1 : 0;
            var coating = optics.Coating;
            // A layered coating without spectral values falls to the last branch and uses its
            // plain R and T.
            if (coating == null || coating.Type == Coating.CoatingTypeEnum.Bare)
                SceneDefinition_OpenCL.InitCoating(ref result.coating, oclCoatingType.BARE, 0, 0);
            else if (coating.Type == Coating.CoatingTypeEnum.Layered && coating.SpectralReflection?.Length > 0)
                SceneDefinition_OpenCL.InitCoating(ref result.coating, oclCoatingType.CONSTANT, Fraction(coating.SpectralReflection.Average()), Fraction(coating.SpectralTransmission.Average()));
            else
                SceneDefinition_OpenCL.InitCoating(ref result.coating, oclCoatingType.CONSTANT, Fraction(coating.R), Fraction(coating.T));
            // A coating's own mechanism overrides the face's one unless it is UNDEFINED.
            if (coating != null && coating.PropagationMechanism != Coating.PropagationMechanismEnum.UNDEFINED)
                result.propMechanism = (int)coating.PropagationMechanism;
            return result;
        }

        // coatings are given in percent or as fractions
        static double Fraction(double value) => value > 1.0 ? value / 100.0 : value;

        /// <summary>
        /// Returns the spectrum flattened as wavelength, intensity, wavelength, intensity, ...; the
        /// lookup keys are indices into the root's AllWavelengths.
        /// </summary>
        static double[] Spectrum(int spectrumId, double waveLength)
        {
            var spectra = importRoot?.AllUsedSpectrums;
            if (spectra != null && spectrumId >= 0 && spectrumId < spectra.Count && spectra[spectrumId].WavelengthIndex_Intensity_Lookup.Count > 0)
                return spectra[spectrumId].WavelengthIndex_Intensity_Lookup.SelectMany(pair => new[] { importRoot.AllWavelengths[pair.Key], pair.Value }).ToArray();
            // Without a root, with an index out of range or an empty lookup, a single line at the
            // given wavelength with intensity 1.
            return new[] { waveLength, 1.0 };
        }

        static oclLightPositionType PositionType(LightSourceEnums.LightPositionType type)
        {
            // All grid kinds collapse into the kernel's one GRID; unlisted kinds become RANDOM.
            switch (type)
            {
                case LightSourceEnums.LightPositionType.POINT: return oclLightPositionType.POINT;
                case LightSourceEnums.LightPositionType.GRID:
                case LightSourceEnums.LightPositionType.GRIDCENTERED:
                case LightSourceEnums.LightPositionType.GRIDNOTNEIGHBOR:
                case LightSourceEnums.LightPositionType.PRectGrid: return oclLightPositionType.GRID;
                case LightSourceEnums.LightPositionType.GRIDRANDOM: return oclLightPositionType.GRIDRANDOM;
                default: return oclLightPositionType.RANDOM;
            }
        }

        static oclLightDistributionType DistributionType(LightSourceEnums.LightDistributionType type)
        {
            // GAUSSIAN and Laser both become the laser beam; unlisted kinds become CONST.
            switch (type)
            {
                case LightSourceEnums.LightDistributionType.Isotropic: return oclLightDistributionType.ISOTROPIC;
                case LightSourceEnums.LightDistributionType.Lambertian: return oclLightDistributionType.LAMBERTIAN;
                case LightSourceEnums.LightDistributionType.IES: return oclLightDistributionType.IES;
                case LightSourceEnums.LightDistributionType.GAUSSIAN:
                case LightSourceEnums.LightDistributionType.Laser: return oclLightDistributionType.LASER_BEAM;
                default: return oclLightDistributionType.CONST;
            }
        }

        /// <summary>
        /// The frame of a planar face: origin in the middle of its outline, z along the face normal,
        /// the aperture its outline: an ellipse for a face bounded by one circle or ellipse (x along
        /// the major axis), else the rectangle around the outline. Without an outline the frame sits
        /// on the point on the face and the aperture is empty.
        /// </summary>
        static double[] PlaneFrame(Face face, double[] transformation, out oclAperture aperture)
        {
            // Outline vertices of all boundaries as assembly-space points; a curve without
            // vertices adds none.
            var vertices = face.Boundaries.SelectMany(curve => curve.Vertices ?? new List<double[]>()).Select(v => Transform(transformation, v, 1)).ToList();
            // Normal_Absolute is used as it stands; otherwise the plane's normal is turned as a
            // direction (w = 0), without translation.
            double[] normal = face.Geometry.Normal_Absolute?.Length == 3 ? face.Geometry.Normal_Absolute : Transform(transformation, (face.Geometry as GeometryDefinitions.Plane).Normal, 0);
            double[] frame = GetPlaneTransformation(vertices, normal);
            aperture = new oclAperture { type = oclApertureType.RECTANGLE };
            // A round aperture is used only when the outline is a single curve.
            var round = face.Boundaries.Count == 1 ? face.Boundaries[0] : null;
            if (round is Circle circle)
            {
                // The circle keeps the axes of the plane frame (its columns) and only moves the
                // origin to the transformed centre.
                frame = FrameMatrix(Transform(transformation, circle.Center, 1), new[] { frame[0], frame[4], frame[8] }, new[] { frame[1], frame[5], frame[9] }, new[] { frame[2], frame[6], frame[10] });
                aperture = new oclAperture { type = oclApertureType.ELLIPSE, ap_x = circle.Radius, ap_y = circle.Radius };
                return frame;
            }
            if (round is EllipseFull ellipse)
            {
                // Its length is the semi-axis used for ap_x: a major vector of length 4 with ratio
                // 0.5 gives ap_x 4 and ap_y 2.
                var major = Transform(transformation, ellipse.MajorAxis, 0);
                var z = Normalize(normal);
                var x = Normalize(major);
                // x along the major axis and y = z × x, so the aperture's long side lines up with
                // the ellipse.
                frame = FrameMatrix(Transform(transformation, ellipse.Center, 1), x, Cross(z, x), z);
                double length = Math.Sqrt(major[0] * major[0] + major[1] * major[1] + major[2] * major[2]);
                aperture = new oclAperture { type = oclApertureType.ELLIPSE, ap_x = length, ap_y = length * ellipse.MinorMajorRatio };
                return frame;
            }
            // The frame origin is zero when there are no vertices; the point on the face takes its
            // place, and the aperture stays at zero size.
            if (vertices.Count == 0 && face.Geometry.PointOnFace?.Length == 3)
            {
                frame[3] = face.Geometry.PointOnFace[0]; frame[7] = face.Geometry.PointOnFace[1]; frame[11] = face.Geometry.PointOnFace[2];
            }
            // Rectangle half widths: the largest absolute projection on the x and y columns, so
            // vertices at x ±3 and y ±1 around the origin give 3 by 1.
            foreach (var v in vertices)
            {
                var d = new[] { v[0] - frame[3], v[1] - frame[7], v[2] - frame[11] };
                aperture.ap_x = Math.Max(aperture.ap_x, Math.Abs(d[0] * frame[0] + d[1] * frame[4] + d[2] * frame[8]));
                aperture.ap_y = Math.Max(aperture.ap_y, Math.Abs(d[0] * frame[1] + d[1] * frame[5] + d[2] * frame[9]));
            }
            return frame;
        }

        /// <summary>
        /// The bound of a face on a closed surface (a sphere): for each circle around it, the half
        /// space of the circle's plane on the face's side (the side of its facets, else of its
        /// point on the face), all joined by And. A face without circles stays unbounded.
        /// </summary>
        static oclBoundEntity[] CircleBounds(Face face, double[] transformation)
        {
            double[] inside = face.Geometry.PointOnFace;
            var facets = face.VertexCoords;
            // The facet centroid, when there is at least one vertex, replaces the point on the
            // face as the inside point.
            if (facets != null && facets.Length >= 3)
                inside = Enumerable.Range(0, 3).Select(axis => Enumerable.Range(0, facets.Length / 3).Average(i => facets[3 * i + axis])).ToArray();
            var bounds = new List<oclBoundEntity>();
            foreach (var circle in face.Boundaries.OfType<Circle>())
            {
                // A circle is skipped without a three-component inside point or axis.
                if (inside == null || inside.Length != 3 || circle.AxisVector == null || circle.AxisVector.Length != 3) continue;
                var center = Transform(transformation, circle.Center, 1);
                var z = Normalize(Transform(transformation, circle.AxisVector, 0));
                // the kernel keeps local z <= 0: z points away from the face
                if ((inside[0] - center[0]) * z[0] + (inside[1] - center[1]) * z[1] + (inside[2] - center[2]) * z[2] > 0)
                    z = new[] { -z[0], -z[1], -z[2] };
                // No vertices are passed, so only the axes are used and the origin is then set to
                // the circle centre.
                var frame = GetPlaneTransformation(new List<double[]>(), z);
                frame[3] = center[0]; frame[7] = center[1]; frame[11] = center[2];
                var plane = new oclSurfaceGeometry { transformation = Affine(frame), geometry = new oclGeometry { type = oclGeometryType.PLANE, aperture = new oclAperture { type = oclApertureType.NONE } } };
                bounds.Add(new oclBoundEntity { sgeometry = plane, obType = oclBoundEntityType.Surface, sign = 1 });
                // An And follows every surface after the first, so three circles give S1, S2, And,
                // S3, And.
                if (bounds.Count(bound => bound.obType == oclBoundEntityType.Surface) > 1) bounds.Add(new oclBoundEntity(oclLogicalOperation.And));
            }
            return bounds.ToArray();
        }

        /// <summary>Light positions on a round face: the circle/ellipse kinds of the rectangle's.</summary>
        static oclLightPositionType OnAperture(oclLightPositionType type, oclAperture aperture)
        {
            // Only elliptic apertures change the kind; equal semi-axes count as a circle.
            if (aperture.type != oclApertureType.ELLIPSE) return type;
            bool circle = aperture.ap_x == aperture.ap_y;
            switch (type)
            {
                case oclLightPositionType.GRID: return circle ? oclLightPositionType.CIRCLEGRID : oclLightPositionType.ELLIPSEGRID;
                case oclLightPositionType.GRIDRANDOM: return circle ? oclLightPositionType.CIRCLEGRIDRANDOM : oclLightPositionType.ELLIPSEGRIDRANDOM;
                case oclLightPositionType.RANDOM: return circle ? oclLightPositionType.CIRCLERANDOM : oclLightPositionType.ELLIPSERANDOM;
                default: return type;
            }
        }

        /// <summary>
        /// The frame (double[16]) of a plane through the given points: columns x, y, z (= normal)
        /// and the middle of the points' bounding box as origin.
        /// </summary>
        public static double[] GetPlaneTransformation(List<double[]> vertices, double[] normal)
        {
            var z = Normalize(normal);
            // The helper axis is kept away from z so the cross product does not vanish: z = (0, 0,
            // 1) gives x = (1, 0, 0) and y = (0, 1, 0).
            var helper = Math.Abs(z[1]) < 0.9 ? new double[] { 0, 1, 0 } : new double[] { 1, 0, 0 };
            var x = Normalize(Cross(helper, z));
            var y = Cross(z, x);
            var origin = new double[3];
            // Without vertices the origin stays at zero, which callers replace.
            if (vertices.Count > 0)
                for (int axis = 0; axis < 3; axis++)
                    origin[axis] = (vertices.Min(v => v[axis]) + vertices.Max(v => v[axis])) / 2;
            return FrameMatrix(origin, x, y, z);
        }

        /// <summary>a · b for row-major 4 x 4 matrices; an empty array counts as the identity.</summary>
        public static double[] MultiplyMatrix(double[] a, double[] b)
        {
            // Always returns a new array: a missing or short a gives a copy of b, a missing b a
            // copy of a, both missing the identity.
            if (a == null || a.Length < 16) return b == null || b.Length < 16 ? (double[])Identity.Clone() : (double[])b.Clone();
            if (b == null || b.Length < 16) return (double[])a.Clone();
            var result = new double[16];
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    for (int k = 0; k < 4; k++)
                        result[row * 4 + col] += a[row * 4 + k] * b[k * 4 + col];
            return result;
        }

        /// <summary>
        /// Row-major: x, y and z are the first three columns and the origin sits in elements 3, 7
        /// and 11.
        /// </summary>
        static double[] FrameMatrix(double[] origin, double[] x, double[] y, double[] z) =>
            new[] { x[0], y[0], z[0], origin[0], x[1], y[1], z[1], origin[1], x[2], y[2], z[2], origin[2], 0, 0, 0, 1 };

        /// <summary>
        /// w = 1 transforms a point, w = 0 a direction; the fourth row is not applied.
        /// </summary>
        static double[] Transform(double[] m, double[] v, double w) => new[]
        {
            m[0] * v[0] + m[1] * v[1] + m[2] * v[2] + m[3] * w,
            m[4] * v[0] + m[5] * v[1] + m[6] * v[2] + m[7] * w,
            m[8] * v[0] + m[9] * v[1] + m[10] * v[2] + m[11] * w,
        };

        static double[] Cross(double[] a, double[] b) => new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        static double[] Normalize(double[] v)
        {
            double length = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            // A zero-length vector gives (0, 0, 1) instead of dividing by zero.
            return length > 0 ? new[] { v[0] / length, v[1] / length, v[2] / length } : new double[] { 0, 0, 1 };
        }

        /// <summary>The affine of a rigid frame: its inverse is the transposed rotation and the turned-back translation.</summary>
        static oclAffine Affine(double[] frame)
        {
            var m = new oclMatrix();
            var mi = new oclMatrix();
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    m[row, col] = frame[row * 4 + col];
            // The inverse holds only when the 3 x 3 part is orthonormal: the transpose of the
            // rotation, and minus the transposed rotation times the translation, so a pure shift
            // by (1, 2, 3) inverts to (-1, -2, -3).
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                    mi[row, col] = frame[col * 4 + row];
                mi[row, 3] = -(frame[row] * frame[3] + frame[4 + row] * frame[7] + frame[8 + row] * frame[11]);
            }
            mi[3, 3] = 1;
            var affine = new oclAffine();
            SceneDefinition_OpenCL.InitAffine(m, mi, 1, 1, ref affine);
            return affine;
        }
    }
}
