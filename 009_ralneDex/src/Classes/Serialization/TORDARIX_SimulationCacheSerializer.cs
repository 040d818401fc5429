/*
 * Saves a list of simulation result steps to a gzip-compressed binary file beside the assembly
 * file and reads it back. SaveCache writes a header (magic number, format version, step count) and
 * then each step through a chain of Write* helpers. LoadCache checks the header and rebuilds the
 * object graph with Read* helpers that must consume fields in exactly the order they were written.
 * Nullable objects carry a leading presence flag, and two private identifier fields are restored
 * through reflection. Both entry points catch every exception and only log it; LoadCache then
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;

using ralneDex.Dialogs;
using OpticData;

namespace ralneDex.Classes.Serialization
{
    public static class TORDARIX_SimulationCacheSerializer
    {
        /// <summary>
        /// First value of the decompressed stream; LoadCache rejects any file whose first UInt32
        /// differs.
        /// </summary>
        const uint Magic = 0x4653434Cu;
        /// <summary>
        /// LoadCache accepts only this exact value, so a file with another version is discarded
        /// (null) rather than converted.
        /// </summary>
        const ushort FormatVersion = 1;

        /// <summary>
        /// Looked up once by name; if GetField finds nothing, the field is null and SetRayId does
        /// nothing, so loaded rays keep their default id.
        /// </summary>
        static readonly FieldInfo _rayIdField =
            typeof(TORDARIX_LightRay).GetField("_rayId", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly FieldInfo _detectorIdField =
            typeof(TORDARIX_DetectorClass).GetField("_detectorID", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The cache sits next to the assembly file, e.g. "Design.asm" gives "Design.asm.lscache".
        /// </summary>
        public static string CachePath(string asmFullFileName) => asmFullFileName + ".lscache";

        #region Save

        /// <summary>
        /// FileMode.Create truncates an existing cache. Any failure, including a null list, is
        /// caught and logged, so the caller is not told whether the save worked.
        /// </summary>
        public static void SaveCache(string asmFullFileName, List<TORDARIX_SimulationResultData> steps)
        {
            string path = CachePath(asmFullFileName);
            try
            {
                // The GZip footer is written when gz is disposed at the end of this block, so the
                // "saved" log line comes only after the stream is complete.
                using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                using (var gz = new GZipStream(fs, CompressionMode.Compress))
                using (var writer = new BinaryWriter(gz))
                {
                    writer.Write(Magic);
                    writer.Write(FormatVersion);
                    // LoadCache uses this count to pre-size the list and to decide how many steps
                    // to read.
                    writer.Write(steps.Count);
                    foreach (var step in steps)
                        WriteStep(writer, step);
                }
                TORDARIX_Utility.Log("SimulationCache saved: " + path);
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("SimulationCache save failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Step layout: DisplayText, optional Params, beam dictionary, detector-data dictionary,
        /// GPU image list, CPU image list; ReadStep reads them in the same order.
        /// </summary>
        static void WriteStep(BinaryWriter w, TORDARIX_SimulationResultData step)
        {
            // Null strings are written as "", so after loading a null cannot be told apart from an
            // empty string.
            w.Write(step.DisplayText ?? "");

            // Unlike strings, Params carries a presence flag, so a null array stays null after
            // loading; an empty array writes true followed by a count of 0.
            bool hasParams = step.Params != null;
            w.Write(hasParams);
            if (hasParams)
            {
                w.Write(step.Params.Length);
                foreach (var p in step.Params)
                {
                    w.Write(p.ParamName ?? "");
                    w.Write(p.StepParamValue);
                    w.Write(p.OccurrenceName ?? "");
                    w.Write(p.AssemblyFullFileName ?? "");
                }
            }

            // A null dictionary here throws, and the catch in SaveCache ends the whole save.
            w.Write(step.RaytracingData.Count);
            foreach (var kvp in step.RaytracingData)
            {
                // The key precedes its value, matching ReadStep, which reads the key string before
                // calling ReadBeam.
                w.Write(kvp.Key ?? "");
                WriteBeam(w, kvp.Value);
            }

            w.Write(step.DetectorData.Count);
            foreach (var kvp in step.DetectorData)
            {
                w.Write(kvp.Key ?? "");
                WriteDetectorData(w, kvp.Value);
            }

            // Only the ID and path strings of each image are stored, not the image contents.
            w.Write(step.GpuDetectorData.Count);
            foreach (var img in step.GpuDetectorData)
            {
                w.Write(img.ID ?? "");
                w.Write(img.path ?? "");
            }

            w.Write(step.CpuDetectorData.Count);
            foreach (var img in step.CpuDetectorData)
            {
                w.Write(img.ID ?? "");
                w.Write(img.path ?? "");
            }
        }

        /// <summary>
        /// Beam layout: presence flag, scalar settings, initial spectrum, int-keyed sub-ray
        /// spectra, then rays.
        /// </summary>
        static void WriteBeam(BinaryWriter w, TORDARIX_Beam beam)
        {
            if (beam == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);

            w.Write(beam.LightSourceGUID ?? "");
            w.Write(beam.Intensity);
            // Enums are stored by their numeric value, so renumbering enum members changes the
            // meaning of existing cache files.
            w.Write((int)beam.DensityType);
            w.Write(beam.TotalRays);
            w.Write(beam.RaysPerMM2);
            w.Write((int)beam.RayDirection);
            w.Write(beam.DeviationAngleX);
            w.Write(beam.DeviationAngleY);
            w.Write(beam.HalfAngle);
            w.Write(beam.AperturePercent);
            // Always exactly three doubles; see WriteDoubleArray3 for padding.
            WriteDoubleArray3(w, beam.SunVector);
            w.Write((int)beam.DebugRayType);
            w.Write((int)beam.DeviationType);
            w.Write(beam.RaysAsWorkfeatures);

            WriteSpectrum(w, beam.InitialSpectrum);

            // A null spectrum value is written with a false flag, and ReadBeam skips it, so that
            // key is missing after loading.
            w.Write(beam.SubRaySpectrums.Count);
            foreach (var kvp in beam.SubRaySpectrums)
            {
                w.Write(kvp.Key);
                WriteSpectrum(w, kvp.Value);
            }

            // A null Rays list is written as count 0 and loads back as an empty list, not null.
            var rays = beam.Rays ?? new List<TORDARIX_LightRay>();
            w.Write(rays.Count);
            foreach (var ray in rays)
                WriteRay(w, ray);
        }

        /// <summary>
        /// Spectrum layout: flag, name, power, override flags and optional RGB, custom/deleted
        /// flags, then (length, intensity) wave pairs.
        /// </summary>
        static void WriteSpectrum(BinaryWriter w, TORDARIX_Spectrum spectrum)
        {
            if (spectrum == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);

            w.Write(spectrum.Name ?? "");
            w.Write(spectrum.RelativePower);
            w.Write(spectrum.UseOverrideColor);
            // ReadSpectrum reads R, G and B back as three Int32 values, so the written components
            // have to match that width for the layout to line up.
            bool hasColor = spectrum.OverrideColor != null;
            w.Write(hasColor);
            if (hasColor)
            {
                w.Write(spectrum.OverrideColor.R);
                w.Write(spectrum.OverrideColor.G);
                w.Write(spectrum.OverrideColor.B);
            }
            w.Write(spectrum.IsCustomSpectrum);
            w.Write(spectrum.IsDeleted);

            // A null Waves list is written as count 0; on load, waves are added to the Waves list
            // of a newly constructed spectrum.
            var waves = spectrum.Waves ?? new List<Wave>();
            w.Write(waves.Count);
            foreach (var wave in waves)
            {
                w.Write(wave.Length);
                w.Write(wave.Intensity);
            }
        }

        /// <summary>
        /// Ray layout: id, scalar fields, vertices, optional direction, sub-rays. ReadRay reads the
        /// id as Int64 and the scalar fields in this order.
        /// </summary>
        static void WriteRay(BinaryWriter w, TORDARIX_LightRay ray)
        {
            w.Write(ray.RayId);
            w.Write(ray.WaveColorID);
            w.Write(ray.OverallLength);
            w.Write(ray.IsScatterRay);
            w.Write(ray.SkipFullSimulation);
            w.Write(ray.InitialSpectrumID);
            w.Write(ray.ParentSubRayIndex);
            w.Write(ray.PhaseShifted);

            // Each vertex is normalized to three doubles, whatever its stored length.
            var verts = ray.Vertices ?? new List<double[]>();
            w.Write(verts.Count);
            foreach (var v in verts)
                WriteDoubleArray3(w, v);

            double[] dir = ray.Direction;
            // Direction is kept only when it has exactly three entries; null or any other length
            // loads back as null.
            bool hasDir = dir != null && dir.Length == 3;
            w.Write(hasDir);
            if (hasDir) WriteDoubleArray3(w, dir);

            var subRays = ray.SubRays ?? new List<TORDARIX_SubRay>();
            w.Write(subRays.Count);
            foreach (var sr in subRays)
                WriteSubRay(w, sr);
        }

        /// <summary>
        /// Sub-ray layout: start and end 3-vectors, face GUID, three ints, refractive index, and
        /// two detector-point coordinates.
        /// </summary>
        static void WriteSubRay(BinaryWriter w, TORDARIX_SubRay sr)
        {
            WriteDoubleArray3(w, sr.StartVertex);
            WriteDoubleArray3(w, sr.EndVertex);
            w.Write(sr.DetectorFaceGUID ?? "");
            w.Write(sr.SubRaySpectrumID);
            w.Write(sr.SubRayColorID);
            w.Write(sr.DetectorNodeID);
            w.Write(sr.SurroundingMediumRefractiveIndex);

            // Always writes two doubles: null gives (0,0), [x] gives (x,0), and extra entries are
            // dropped. On load this always becomes a 2-element array.
            double[] coords = sr.DetectorPointCoords ?? new double[2];
            w.Write(coords.Length >= 1 ? coords[0] : 0.0);
            w.Write(coords.Length >= 2 ? coords[1] : 0.0);
        }

        /// <summary>
        /// Detector-data layout: presence flag, optional detector (name, id, graphics flag,
        /// optional face proxy), then detected rays.
        /// </summary>
        static void WriteDetectorData(BinaryWriter w, TORDARIX_DetectorData dd)
        {
            if (dd == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);

            var det = dd.DetectorObject;
            bool hasDetector = det != null;
            w.Write(hasDetector);
            if (hasDetector)
            {
                w.Write(det.DetectorName ?? "");
                w.Write(det.DetectorID ?? "");
                w.Write(det.ClientGraphicsIsCurrent);

                // Only TORDARIX_FaceProxy faces with a non-empty ReferenceKey are stored; any other
                // face loads back as no face.
                var proxy = det.DetectorFace as TORDARIX_FaceProxy;
                // BinaryWriter.Write(byte[]) writes raw bytes without a length, so each byte array
                // is preceded by its length for ReadBytes on load.
                bool hasProxy = proxy != null && proxy.ReferenceKey != null && proxy.ReferenceKey.Length > 0;
                w.Write(hasProxy);
                if (hasProxy)
                {
                    w.Write(proxy.ReferenceKey.Length);
                    w.Write(proxy.ReferenceKey);
                    // A null ContextData is written with length 0 and loads back as an empty
                    // array, not null.
                    byte[] ctx = proxy.ContextData ?? new byte[0];
                    w.Write(ctx.Length);
                    w.Write(ctx);
                }
            }

            // Each ray is written in full here, so a ray object that also appears in a beam is
            // stored twice and loads as a separate object.
            var detRays = dd.DetectedRays ?? new List<TORDARIX_LightRay>();
            w.Write(detRays.Count);
            foreach (var ray in detRays)
                WriteRay(w, ray);
        }

        /// <summary>
        /// Pads or truncates to three values: null gives (0,0,0), [1,2] gives (1,2,0), and entries
        /// past index 2 are dropped.
        /// </summary>
        static void WriteDoubleArray3(BinaryWriter w, double[] arr)
        {
            w.Write(arr != null && arr.Length > 0 ? arr[0] : 0.0);
            w.Write(arr != null && arr.Length > 1 ? arr[1] : 0.0);
            w.Write(arr != null && arr.Length > 2 ? arr[2] : 0.0);
        }

        #endregion

        #region Load

        /// <summary>
        /// Returns null when the file is missing, the magic or version does not match, or any read
        /// throws; callers should treat null as "no cache".
        /// </summary>
        public static List<TORDARIX_SimulationResultData> LoadCache(string asmFullFileName)
        {
            string path = CachePath(asmFullFileName);
            if (!File.Exists(path))
                return null;

            try
            {
                // Content that is not gzip throws while reading; the catch below turns that into
                // null.
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                using (var gz = new GZipStream(fs, CompressionMode.Decompress))
                using (var reader = new BinaryReader(gz))
                {
                    uint magic = reader.ReadUInt32();
                    if (magic != Magic)
                    {
                        TORDARIX_Utility.Log("SimulationCache: wrong magic");
                        return null;
                    }

                    ushort version = reader.ReadUInt16();
                    if (version != FormatVersion)
                    {
                        TORDARIX_Utility.Log("SimulationCache: unsupported version " + version);
                        return null;
                    }

                    // A negative count from a damaged file makes the List constructor throw, which
                    // is caught and gives null.
                    int stepCount = reader.ReadInt32();
                    var steps = new List<TORDARIX_SimulationResultData>(stepCount);
                    for (int i = 0; i < stepCount; i++)
                        steps.Add(ReadStep(reader));

                    TORDARIX_Utility.Log("SimulationCache loaded: " + stepCount + " steps from " + path);
                    return steps;
                }
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("SimulationCache load failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Mirrors WriteStep field for field; strings written as null come back as "".
        /// </summary>
        static TORDARIX_SimulationResultData ReadStep(BinaryReader r)
        {
            var step = new TORDARIX_SimulationResultData();

            step.DisplayText = r.ReadString();

            // When the flag is false, Params is left unassigned on the new step.
            if (r.ReadBoolean())
            {
                int n = r.ReadInt32();
                step.Params = new TORDARIX_SimulationStep_Param[n];
                for (int i = 0; i < n; i++)
                    step.Params[i] = new TORDARIX_SimulationStep_Param
                    {
                        ParamName = r.ReadString(),
                        StepParamValue = r.ReadDouble(),
                        OccurrenceName = r.ReadString(),
                        AssemblyFullFileName = r.ReadString()
                    };
            }

            {
                // The braces only scope the locals. Entries are written into collections the new
                // step already holds, so the constructor must create them.
                int beamCount = r.ReadInt32();
                for (int i = 0; i < beamCount; i++)
                {
                    string key = r.ReadString();
                    var beam = ReadBeam(r);
                    // Writes into collections the new step already holds, so
                    // TORDARIX_SimulationResultData must create them in its constructor.
                    step.RaytracingData[key] = beam;
                }
            }

            {
                int detCount = r.ReadInt32();
                for (int i = 0; i < detCount; i++)
                {
                    string key = r.ReadString();
                    var detData = ReadDetectorData(r);
                    step.DetectorData[key] = detData;
                }
            }

            {
                int imgCount = r.ReadInt32();
                for (int i = 0; i < imgCount; i++)
                {
                    string id = r.ReadString();
                    string path = r.ReadString();
                    // GpuDetectorData must also exist on a newly constructed step; only the ID and
                    // path are restored.
                    step.GpuDetectorData.Add(new TORDARIX_SimulationResultData.FX64_DetectorImage(id, path));
                }
            }

            {
                int imgCount = r.ReadInt32();
                for (int i = 0; i < imgCount; i++)
                {
                    string id = r.ReadString();
                    string path = r.ReadString();
                    step.CpuDetectorData.Add(new TORDARIX_SimulationResultData.FX64_DetectorImage(id, path));
                }
            }

            return step;
        }

        static TORDARIX_Beam ReadBeam(BinaryReader r)
        {
            if (!r.ReadBoolean())
                return null;

            var beam = new TORDARIX_Beam();
            beam.LightSourceGUID = r.ReadString();
            beam.Intensity = r.ReadDouble();
            // The int is cast without validation, so an unknown number gives an undefined enum
            // value rather than an error.
            beam.DensityType = (TORDARIX_Beam.DensityEnum)r.ReadInt32();
            beam.TotalRays = r.ReadDouble();
            beam.RaysPerMM2 = r.ReadDouble();
            beam.RayDirection = (TORDARIX_Beam.RayDirectionEnum)r.ReadInt32();
            beam.DeviationAngleX = r.ReadDouble();
            beam.DeviationAngleY = r.ReadDouble();
            beam.HalfAngle = r.ReadDouble();
            beam.AperturePercent = r.ReadDouble();
            beam.SunVector = ReadDoubleArray3(r);
            beam.DebugRayType = (TORDARIX_Beam.DebugRayEnum)r.ReadInt32();
            beam.DeviationType = (TORDARIX_Beam.DeviationTypeEnum)r.ReadInt32();
            beam.RaysAsWorkfeatures = r.ReadBoolean();

            beam.InitialSpectrum = ReadSpectrum(r);

            {
                int subRayCount = r.ReadInt32();
                for (int i = 0; i < subRayCount; i++)
                {
                    int key = r.ReadInt32();
                    var sp = ReadSpectrum(r);
                    // Null spectra are skipped, so their keys are missing after loading.
                    if (sp != null)
                        beam.SubRaySpectrums[key] = sp;
                }
            }

            int rayCount = r.ReadInt32();
            var rays = new List<TORDARIX_LightRay>(rayCount);
            for (int i = 0; i < rayCount; i++)
            {
                var ray = ReadRay(r);
                // The back-reference is not part of the stream and is rebuilt here from the beam
                // that contains the ray.
                ray.Parent = beam;
                rays.Add(ray);
            }
            beam.Rays = rays;

            return beam;
        }

        static TORDARIX_Spectrum ReadSpectrum(BinaryReader r)
        {
            if (!r.ReadBoolean())
                return null;

            var sp = new TORDARIX_Spectrum();
            sp.Name = r.ReadString();
            sp.RelativePower = r.ReadDouble();
            sp.UseOverrideColor = r.ReadBoolean();
            if (r.ReadBoolean())
                sp.OverrideColor = new FX64_Color(r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
            sp.IsCustomSpectrum = r.ReadBoolean();
            sp.IsDeleted = r.ReadBoolean();

            int waveCount = r.ReadInt32();
            for (int i = 0; i < waveCount; i++)
                sp.Waves.Add(new Wave(r.ReadDouble(), r.ReadDouble()));

            return sp;
        }

        static TORDARIX_LightRay ReadRay(BinaryReader r)
        {
            var ray = new TORDARIX_LightRay();

            // The id is assigned through reflection; see SetRayId for what happens if the field is
            // not found.
            long rayId = r.ReadInt64();
            SetRayId(ray, rayId);

            ray.WaveColorID = r.ReadInt32();
            ray.OverallLength = r.ReadDouble();
            ray.IsScatterRay = r.ReadBoolean();
            ray.SkipFullSimulation = r.ReadBoolean();
            ray.InitialSpectrumID = r.ReadInt32();
            ray.ParentSubRayIndex = r.ReadInt32();
            ray.PhaseShifted = r.ReadBoolean();

            int vertCount = r.ReadInt32();
            var verts = new List<double[]>(vertCount);
            for (int i = 0; i < vertCount; i++)
                verts.Add(ReadDoubleArray3(r));
            ray.Vertices = verts;

            bool hasDir = r.ReadBoolean();
            ray.Direction = hasDir ? ReadDoubleArray3(r) : null;

            int subRayCount = r.ReadInt32();
            var subRays = new List<TORDARIX_SubRay>(subRayCount);
            for (int i = 0; i < subRayCount; i++)
            {
                var sr = ReadSubRay(r);
                // Rebuilds the sub-ray's link to its ray, which WriteSubRay does not store.
                sr.ParentRay = ray;
                subRays.Add(sr);
            }
            ray.SubRays = subRays;

            return ray;
        }

        static TORDARIX_SubRay ReadSubRay(BinaryReader r)
        {
            var sr = new TORDARIX_SubRay();
            sr.StartVertex = ReadDoubleArray3(r);
            sr.EndVertex = ReadDoubleArray3(r);
            sr.DetectorFaceGUID = r.ReadString();
            sr.SubRaySpectrumID = r.ReadInt32();
            sr.SubRayColorID = r.ReadInt32();
            sr.DetectorNodeID = r.ReadInt32();
            sr.SurroundingMediumRefractiveIndex = r.ReadDouble();
            // The initializer reads x and then y, always giving two entries.
            sr.DetectorPointCoords = new double[]
            {
                r.ReadDouble(),
                r.ReadDouble()
            };
            return sr;
        }

        static TORDARIX_DetectorData ReadDetectorData(BinaryReader r)
        {
            if (!r.ReadBoolean())
                return null;

            var dd = new TORDARIX_DetectorData();

            if (r.ReadBoolean())
            {
                var det = new TORDARIX_DetectorClass();
                det.DetectorName = r.ReadString();
                // The id goes through the private field found by reflection.
                SetDetectorId(det, r.ReadString());
                det.ClientGraphicsIsCurrent = r.ReadBoolean();

                if (r.ReadBoolean())
                {
                    var proxy = new TORDARIX_FaceProxy();
                    int keyLen = r.ReadInt32();
                    // If the stream ends early, ReadBytes returns fewer bytes; the next ReadInt32
                    // then throws and LoadCache returns null.
                    proxy.ReferenceKey = r.ReadBytes(keyLen);
                    int ctxLen = r.ReadInt32();
                    proxy.ContextData = r.ReadBytes(ctxLen);
                    det.DetectorFace = proxy;
                }

                dd.DetectorObject = det;
            }

            int detRayCount = r.ReadInt32();
            var detRays = new List<TORDARIX_LightRay>(detRayCount);
            // Rays read here get no Parent assignment, unlike those read in ReadBeam.
            for (int i = 0; i < detRayCount; i++)
                detRays.Add(ReadRay(r));
            dd.DetectedRays = detRays;

            return dd;
        }

        static double[] ReadDoubleArray3(BinaryReader r)
        {
            // Array initializers are evaluated in order, so x, y and z come back in the order
            // WriteDoubleArray3 wrote them.
            return new double[]
            {
                r.ReadDouble(),
                r.ReadDouble(),
                r.ReadDouble()
            };
        }

        #endregion

        #region Reflection helpers

        /// <summary>
        /// The null-conditional call makes this a no-op when the field was not found, leaving the
        /// ray's default id.
        /// </summary>
        static void SetRayId(TORDARIX_LightRay ray, long id)
        {
            _rayIdField?.SetValue(ray, id);
        }

        /// <summary>
        /// Likewise a no-op when _detectorID was not found, so the detector keeps its default id.
        /// </summary>
        static void SetDetectorId(TORDARIX_DetectorClass det, string id)
        {
            _detectorIdField?.SetValue(det, id);
        }

        #endregion
    }
}
