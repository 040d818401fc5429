/*
 * Turns batches of tracer ray states into per-ray records and gives names to the surfaces those
 * rays hit. RayRecorder is fed repeatedly through Add, each call taking the current state of many
 * rays. It keeps a sampled set of rays per light source and appends a step for each reported
 * event. When a ray's status goes negative it is marked finished, and later reports of it are
 * ignored. Result hands over the records and marks rays whose last step lies on a detector
 * surface. SurfaceNames maps scene objects to surface indexes and marks detector surfaces,
 * building readable names from the assembly's parts and face attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Status = RayTracerOpenCL.oclRayStatus;

namespace ralneDex.Analysis
{
    /// <summary>
    /// Collects the traced rays step by step, a sampled share of each light source's rays, and how each of them ended
    /// </summary>
    internal sealed class RayRecorder
    {
        /// <summary>
        /// Maps a tracer object id to a surface index.
        /// </summary>
        private readonly Func<int, int> _surface;

        /// <summary>
        /// Recorded share per light source; a missing entry, or a value of 1 or more, means every
        /// ray is recorded.
        /// </summary>
        private readonly IReadOnlyDictionary<int, double> _fractions;

        /// <summary>
        /// Records keyed by light source and ray id, created only at a ray's first step.
        /// </summary>
        private readonly Dictionary<(int light, int ray), RayRecord> _rays = new Dictionary<(int light, int ray), RayRecord>();

        /// <summary>
        /// Keys of rays that have ended; any further report of these rays is dropped.
        /// </summary>
        private readonly HashSet<(int light, int ray)> _finished = new HashSet<(int light, int ray)>();

        internal RayRecorder(Func<int, int> surface, IReadOnlyDictionary<int, double> fractions)
        {
            _surface = surface;
            _fractions = fractions;
        }

        /// <summary>Share of a light source's rays that is recorded</summary>
        private double Fraction(int light) => _fractions.TryGetValue(light, out double fraction) && fraction < 1 ? fraction : 1;

        /// <summary>A fixed value in [0, 1) for each ray of each light source</summary>
        private static double Scatter(int light, int ray)
        {
            // Mixes the two ids into a 32-bit hash with unchecked multiplications and shifts, so a
            // given ray is always either in or out of the sample, in every call and every run.
            uint hash = unchecked((uint)ray * 0x9E3779B9u ^ (uint)light * 0x7F4A7C15u);
            hash = unchecked((hash ^ hash >> 16) * 0x85EBCA6Bu);
            hash = unchecked((hash ^ hash >> 13) * 0xC2B2AE35u);
            // Dividing by 2^32 maps the hash into [0, 1); comparing it with Fraction keeps roughly
            // that share of rays.
            return (hash ^ hash >> 16) / 4294967296.0;
        }

        internal void Add(RayTracerOpenCL.OCLDouble.oclRay[] rays, int step)
        {
            // Serialises calls, so batches from several callers do not interleave in the two
            // collections.
            lock (_rays)
            {
                foreach (var item in rays)
                {
                    var ray = item;
                    // A ray still in progress, or with status 0, carries no event to record.
                    if (ray.status == Status.ProcessingInProgressSimulation || ray.status == 0)
                    {
                        continue;
                    }
                    // Debug data never filled in on the device reads back as -1
                    if (ray.status == Status.NDebugData && ray.debugData.di0 == -1)
                    {
                        continue;
                    }
                    var key = (ray.lightSourceIndex, ray.rayID);
                    if (_finished.Contains(key))
                    {
                        continue;
                    }
                    if (!_rays.TryGetValue(key, out var record))
                    {
                        // Only a sampled share of each source's rays is recorded, from its first step on
                        if (ray.status != Status.processingStarted || Scatter(ray.lightSourceIndex, ray.rayID) >= Fraction(ray.lightSourceIndex))
                        {
                            continue;
                        }
                        // A ray first seen after its start is never recorded, so every record
                        // begins with its source step. Example: with a fraction of 0.25, a ray
                        // whose Scatter value is 0.3 is skipped and one at 0.1 is recorded.
                        _rays[key] = record = new RayRecord();
                    }
                    // A ray stopped by a detector is reported on it twice: on arrival and as ended
                    var last = record.Steps.Count > 0 ? record.Steps[record.Steps.Count - 1] : default;
                    // An arrival is recognised as a detector report on the same surface, at
                    // exactly the same scaled position, as the last recorded step. That report
                    // adds no step, but it still ends the ray further down.
                    bool arrived = ray.status == Status.NHitDetector && record.Steps.Count > 0 && last.Surface == _surface(ray.objectID) && last.X == ray.pos.x * 10 && last.Y == ray.pos.y * 10 && last.Z == ray.pos.z * 10;
                    // Only these statuses add a step; other statuses may still end the ray further
                    // down without one.
                    if (!arrived && (ray.status == Status.processingStarted || ray.status == Status.rayMissedWorldSize || ray.status == Status.traceEvaluatedToBlack ||
                        ray.status == Status.hitObject || ray.status == Status.bouncedNotHit ||
                        ray.status == Status.hitBackface || ray.status == Status.NOpticalInformationNotAvailable ||
                        ray.status == Status.NNotASimulationRay || ray.status == Status.NHitDetector))
                    {
                        // Positions are multiplied by 10, and RayGraphics divides them by 10
                        // again. Flux is divided by the sampled fraction so that sums over
                        // recorded rays stand for the whole source; for example, 0.5 at a fraction
                        // of 0.25 becomes 2. Start steps get surface -1.
                        record.Steps.Add(new RayStep
                        {
                            X = ray.pos.x * 10,
                            Y = ray.pos.y * 10,
                            Z = ray.pos.z * 10,
                            Dx = ray.dir.x,
                            Dy = ray.dir.y,
                            Dz = ray.dir.z,
                            Flux = ray.flux / Fraction(ray.lightSourceIndex),
                            Surface = ray.status == Status.processingStarted ? -1 : _surface(ray.objectID)
                        });
                    }
                    // A negative status marks an ended ray: it is closed for later batches and its
                    // end kind is set. Only leaving the world size counts as escaping, which makes
                    // RayAnalysis extend the ray past its last step.
                    if ((int)ray.status < 0)
                    {
                        _finished.Add(key);
                        record.Escapes = ray.status == Status.NRayMissedWorldSize;
                        // Any negative status not listed is treated as a trace limit.
                        record.End = ray.status switch
                        {
                            Status.NRayMissedWorldSize => RayEnd.Left,
                            Status.NHitDetector => RayEnd.Detector,
                            Status.NTraceEvaluatedToBlack => RayEnd.Absorbed,
                            Status.NOpticalInformationNotAvailable or Status.NNotASimulationRay => RayEnd.Other,
                            _ => RayEnd.Limit
                        };
                    }
                }
            }
        }

        /// <summary>The recorded rays; those ending on a detector surface are marked as reaching it</summary>
        internal List<RayRecord> Result(Func<int, bool> detectorSurface)
        {
            var rays = _rays.Values.ToList();
            foreach (var ray in rays)
            {
                // At least two steps are needed because the start step's surface is -1. Rays whose
                // last hit is on a detector are relabelled even if the tracer ended them another
                // way.
                if (ray.Steps.Count > 1 && detectorSurface(ray.Steps[ray.Steps.Count - 1].Surface))
                {
                    ray.End = RayEnd.Detector;
                }
            }
            return rays;
        }
    }

    /// <summary>
    /// Holds the requested ray count, 20000 unless changed, and the analysis once it has been made.
    /// </summary>
    internal sealed class AnalysisRequest
    {
        public RayAnalysis Result;

        public int Rays = 20000;
    }

    /// <summary>
    /// Names for the model's surfaces in an analysis: the part's name, with the face name written in the document, or a number where one part shows a few faces
    /// </summary>
    internal sealed class SurfaceNames
    {
        /// <summary>
        /// Surface names by index; the recorded steps and _byObject hold these indexes.
        /// </summary>
        internal List<string> Names = new List<string>();

        private readonly HashSet<int> _detectors = new HashSet<int>();

        /// <summary>Most faces of one part that still get numbered</summary>
        private const int Numbered = 6;

        /// <summary>
        /// Surface index for each scene object, -1 where the object has no named face.
        /// </summary>
        private int[] _byObject;

        /// <summary>
        /// Objects out of range also give -1.
        /// </summary>
        internal int Surface(int sceneObject) => sceneObject < 0 || sceneObject >= _byObject.Length ? -1 : _byObject[sceneObject];

        internal bool IsDetector(int surface) => _detectors.Contains(surface);

        internal static SurfaceNames Create(Inventor.AssemblyDocument asm, GeometryDefinitions.Assembly geometry, IEnumerable<(string ID, int Object)> faces, IEnumerable<string> detectorFaces, int objects)
        {
            var names = new SurfaceNames { _byObject = Enumerable.Repeat(-1, objects).ToArray() };
            // The part's name for every face and feature id, through all subassemblies
            var parts = new Dictionary<string, string>();
            // Walks every level of the assembly; when an id appears again, the later part
            // overwrites the earlier one in parts.
            void Walk(GeometryDefinitions.Assembly assembly)
            {
                foreach (var part in assembly.Parts)
                {
                    // The part name is cut at its last space, so "Lens 2" becomes "Lens". A name
                    // with no space, or with one only at the start, is kept whole.
                    int point = part.Name.LastIndexOf(' ');
                    string label = point > 0 ? part.Name.Substring(0, point) : part.Name;
                    foreach (var fixtureFace in part.Faces)
                    {
                        parts[fixtureFace.IdAttribute] = label;
                    }
                    foreach (var feature in part.Features)
                    {
                        parts[feature.IdAttribute] = label;
                    }
                }
                foreach (var below in assembly.SubAssemblies)
                {
                    Walk(below);
                }
            }
            Walk(geometry);
            var chosen = new Dictionary<string, string>();
            // If reading the document's face names fails, the error is logged and faces fall back
            // to numbers or the bare part name.
            try
            {
                FaceNames(asm.ComponentDefinition.Occurrences.OfType<Inventor.ComponentOccurrence>(), chosen);
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
            }
            // Only faces with a known part and an object index in range get a surface.
            var shown = faces.Where(f => parts.ContainsKey(f.ID) && f.Object >= 0 && f.Object < objects).ToList();
            var appearing = shown.GroupBy(f => parts[f.ID]).ToDictionary(g => g.Key, g => g.Count());
            var numbered = new Dictionary<string, int>();
            var written = new Dictionary<string, int>();
            var detecting = new HashSet<string>(detectorFaces);
            // Ordering by object makes the face numbers follow the order of scene objects.
            foreach (var face in shown.OrderBy(f => f.Object))
            {
                string part = parts[face.ID];
                string name = part;
                bool is_detector = detecting.Contains(face.ID);
                // Detector faces always keep the bare part name.
                if (!is_detector && chosen.TryGetValue(face.ID, out string own))
                {
                    name += " · " + own;
                }
                else if (!is_detector && appearing[part] > 1 && appearing[part] <= Numbered)
                {
                    // Numbering applies only when a part shows 2 to 6 faces. A part with 7 or more
                    // unnamed faces gives all of them the same bare name, and so one surface.
                    int number = numbered.TryGetValue(part, out int last) ? last : 0;
                    numbered[part] = ++number;
                    name += (FX64_Utility.Language == "Deutsch" ? " · Fläche " : Lang.Tr(" · face ")) + number;
                }
                // Faces with the same name share one surface index and pool their hits.
                if (!written.TryGetValue(name, out int surface))
                {
                    written[name] = surface = names.Names.Count;
                    names.Names.Add(name);
                }
                names._byObject[face.Object] = surface;
                // A shared surface becomes a detector as soon as any face mapped to it is one.
                if (is_detector)
                {
                    names._detectors.Add(surface);
                }
            }
            return names;
        }

        /// <summary>Face names written in the document, by exported face id; suppressed occurrences are skipped and those with occurrences below them looked into</summary>
        private static void FaceNames(IEnumerable<Inventor.ComponentOccurrence> occurrences, Dictionary<string, string> names)
        {
            foreach (var occurrence in occurrences)
            {
                if (occurrence.Suppressed)
                {
                    continue;
                }
                // An occurrence with children is named only through those children.
                if (occurrence.SubOccurrences.Count > 0)
                {
                    FaceNames(occurrence.SubOccurrences.OfType<Inventor.ComponentOccurrence>(), names);
                    continue;
                }
                foreach (Inventor.SurfaceBody body in occurrence.SurfaceBodies)
                {
                    foreach (Inventor.FaceProxy face in body.Faces)
                    {
                        var sets = face.AttributeSets;
                        // A face is named only when it has both attribute sets and an exported
                        // face id.
                        if (!sets.get_NameIsUsed("FX64_Export") || !sets.get_NameIsUsed("FX64_Optic_Attributes"))
                        {
                            continue;
                        }
                        var wrote = sets["FX64_Export"];
                        var written = sets["FX64_Optic_Attributes"];
                        if (!wrote.get_NameIsUsed("FX64_FaceID"))
                        {
                            continue;
                        }
                        // The face name comes from the proxy's own attributes, or else from the
                        // part face it stands for.
                        var ends = written.get_NameIsUsed("FX64_FaceName") ? written : null;
                        if (ends == null)
                        {
                            var native = face.NativeObject;
                            if (native != null && native.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                var mine = native.AttributeSets["FX64_Optic_Attributes"];
                                if (mine.get_NameIsUsed("FX64_FaceName"))
                                {
                                    ends = mine;
                                }
                            }
                        }
                        if (ends != null)
                        {
                            // A later face with the same id overwrites an earlier one.
                            names[Convert.ToString(wrote["FX64_FaceID"].Value)] = Convert.ToString(ends["FX64_FaceName"].Value);
                        }
                    }
                }
            }
        }
    }
}
