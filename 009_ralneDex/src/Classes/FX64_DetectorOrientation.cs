using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RayTracerOpenCL;

namespace ralneDex.Classes
{
    /// <summary>
    /// Decides which way a detector image is drawn in its view panel. It sets the rotation in
    /// 90 degree steps and whether the image is mirrored left to right.
    /// TryCompute() works this out from the ray tracing scene. Save() and TryLoad() keep the
    /// result in the simulation's result folder, so that an old simulation can be opened again later.
    /// </summary>
    internal static class FX64_DetectorOrientation
    {
        /// <summary>The file name inside the simulation folder.</summary>
        private const string FileName = "orientation.txt";

        /// <summary>View rotation (degrees) and left-right mirror needed to show this detector face-on.</summary>
        internal static bool TryCompute(SceneDefinition_OpenCL scene, int detectorId,
            out int degrees, out bool mirrored)
        {
            degrees = 0;
            mirrored = false;
            try
            {
                // On any of these early returns, degrees stays 0 and mirrored stays false.
                if (scene == null || detectorId < 0 || detectorId >= scene.detectors.Count ||
                    scene.lights.Count == 0)
                    return false;

                int pIdx = scene.pObjects.FindIndex(o => o.detectorID == detectorId);
                if (pIdx < 0)
                    return false;
                // The first light placed on a surface object drives the image. Without one, the first light is used.
                int lIdx = Enumerable.Range(0, scene.lights.Count)
                    .FirstOrDefault(i => scene.lights[i].posType != oclLightPositionType.POINT);
                // FirstOrDefault over indexes returns 0 when no light matches. That is why the
                // type is checked again here instead of being assumed.
                bool sourceIsSurface = scene.lights[lIdx].posType != oclLightPositionType.POINT;
                var lightM = scene.pObjects[scene.lights[lIdx].objectID].surfaceGeometry.transformation.m;
                var detM = scene.pObjects[pIdx].surfaceGeometry.transformation.m;

                // Columns of the plane matrix are the plane axes: column 0 and 1 the directions
                // inside the plane, column 2 along its normal.
                double[] right = new double[] { detM.m0, detM.m4, detM.m8 };
                // Column 1 is negated, so down points opposite the plane's second axis.
                double[] down = new double[] { -detM.m1, -detM.m5, -detM.m9 };
                double[] normal = new double[] { detM.m2, detM.m6, detM.m10 };

                double[] toLight;
                if (sourceIsSurface)
                {
                    // Surface light: the view direction is against its normal.
                    double[] lightNormal = new double[] { lightM.m2, lightM.m6, lightM.m10 };
                    // A cosine of 0.3 is about 72.5 degrees between the normals. Anything steeper
                    // than that is rejected.
                    if (Math.Abs(Cosine(lightNormal, normal)) < 0.3)
                        return false; // The light meets the plane almost edge-on, so no decision is made.
                    toLight = new double[] { -lightNormal[0], -lightNormal[1], -lightNormal[2] };
                }
                else
                {
                    // The view direction is the normal on the side of the light, taken from the detector.
                    double dot = normal[0] * (lightM.m3 - detM.m3) +
                                 normal[1] * (lightM.m7 - detM.m7) +
                                 normal[2] * (lightM.m11 - detM.m11);
                    if (Math.Abs(dot) < 1e-6)
                        return false; // The light lies on the plane, so there is no view direction.
                    // The sign of dot picks the normal. Example: with normal (0,0,1), the detector
                    // at z=0 and the light at z=-5, dot is -5 and the normal is flipped.
                    toLight = dot > 0 ? normal :
                        new double[] { -normal[0], -normal[1], -normal[2] };
                }
                // Global Z is up, unless the view runs along it.
                double[] up = new double[] { 0, 0, 1 };
                // A cosine of 0.98 is within about 11.5 degrees of global Z. In that case Y is
                // taken as up instead.
                if (Math.Abs(Cosine(up, toLight)) >= 0.98)
                    up = new double[] { 0, 1, 0 };

                FX64_Detector.FX64_DetectorRotation.ChooseView(right, down, toLight, up, out degrees, out mirrored);
                FX64_Utility.Log(string.Format(CultureInfo.InvariantCulture,
                    "Detector view (automatic), detector {0}: data right {1}, data down {2}, view direction {3}, up {4} ({5}) -> rotation {6}{7}",
                    detectorId, Text(right), Text(down), Text(toLight), Text(up),
                    sourceIsSurface ? "image source" : "light side",
                    degrees, mirrored ? ", mirrored" : ""));
                return true;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(TryCompute));
                return false;
            }
        }

        internal static void Save(string resultFolder, int degrees, bool mirrored)
        {
            try
            {
                // The format is "90" or "90;m", the same one SetViewChoice writes into the
                // attribute. TryLoad reads it back.
                File.WriteAllText(Path.Combine(resultFolder, FileName),
                    degrees + (mirrored ? ";m" : ""));
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(Save));
            }
        }

        internal static bool TryLoad(string resultFolder, out int degrees, out bool mirrored)
        {
            degrees = 0;
            mirrored = false;
            try
            {
                if (string.IsNullOrEmpty(resultFolder))
                    return false;
                string path = Path.Combine(resultFolder, FileName);
                if (!File.Exists(path))
                    return false;
                // Trim drops a trailing newline. Only a lowercase "m" after the semicolon means
                // mirrored.
                string[] part = File.ReadAllText(path).Trim().Split(';');
                mirrored = part.Length > 1 && part[1] == "m";
                return int.TryParse(part[0], out degrees);
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(TryLoad));
                return false;
            }
        }

        private static double Cosine(double[] a, double[] b)
        {
            double la = Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
            double lb = Math.Sqrt(b[0] * b[0] + b[1] * b[1] + b[2] * b[2]);
            // A zero-length vector gives 0, which the callers treat as perpendicular.
            return la > 0 && lb > 0 ? (a[0] * b[0] + a[1] * b[1] + a[2] * b[2]) / (la * lb) : 0;
        }

        private static string Text(double[] v) =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.###} {1:0.###} {2:0.###})",
                v[0], v[1], v[2]);
    }
}
