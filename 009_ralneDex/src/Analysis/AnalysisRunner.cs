using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Inventor;
using ralneDex.Optics;

namespace ralneDex.Analysis
{
    /// <summary>
    /// Runs a ray analysis: the simulation of the assembly with the pending request, so that
    /// InventorInterface.TraceAnalysisRays records the ray paths surface by surface, and sets the
    /// frame of the chosen optical axis on the result.
    /// </summary>
    internal static class AnalysisRunner
    {
        /// <param name="quiet">as in a series: no message box, so a caller without a user (the HTTP API) is not left waiting on one.</param>
        internal static RayAnalysis Run(AssemblyDocument asm, int rays, string axisId, bool quiet = false)
        {
            bool german = FX64_Utility.Language == "Deutsch";
            if (rays <= 0)
                throw new ArgumentException(german ? "Die Zahl der Strahlen muss größer als null sein." : Lang.Tr("The number of rays must be greater than zero."));
            OpticalAxis axis = OpticalAxis.Find(asm, axisId, german) ?? OpticalAxis.Find(asm, OpticalAxis.MainId, german);

            var request = new AnalysisRequest { Rays = rays };
            global::InventorGeometry.InventorInterface.PendingAnalysis = request;
            try { AddInServer.OclInterface.RunCalculation(asm, out _, null, quiet, true); }
            finally { global::InventorGeometry.InventorInterface.PendingAnalysis = null; }
            RayAnalysis result = request.Result
                ?? throw new InvalidOperationException(german ? "Die Strahlanalyse brachte kein Ergebnis." : Lang.Tr("The ray analysis gave no result."));

            // The rays are in mm, the axis origin in cm. V lies in the roll plane's normal, as the
            // Z of a component docked on the axis; U completes the frame (V × axis).
            result.Origin = axis.Origin.Select(v => v * 10).ToArray();
            result.Axis = axis.Direction.ToArray();
            UnitVector roll = axis.Roll.Plane.Normal;
            double[] v = { roll.X, roll.Y, roll.Z };
            double[] a = result.Axis;
            result.V = v;
            result.U = new[] { v[1] * a[2] - v[2] * a[1], v[2] * a[0] - v[0] * a[2], v[0] * a[1] - v[1] * a[0] };
            return result;
        }

        /// <summary>
        /// POST /analysis: {"rays": 20000, "axis": "id"} on the active assembly; answers the ray
        /// count, how the rays ended and the footprint on every surface (mm, share of the flux).
        /// </summary>
        internal static string Command(string body)
        {
            JsonObject j = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject
                ?? throw new ArgumentException("the body must be a JSON object");
            var asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument
                ?? throw new InvalidOperationException("no active assembly");
            // the light sources are collected from the browser, as for POST /simulate
            FX64_Utility.LambdaSpectApplication?.OpenBrowser();
            int rays = j["rays"] != null ? (int)j["rays"] : new AnalysisRequest().Rays;
            RayAnalysis result = Run(asm, rays, (string)j["axis"], quiet: true);
            return JsonSerializer.Serialize(new
            {
                rays = result.Rays.Count,
                ends = result.Rays.GroupBy(r => r.End.ToString()).ToDictionary(g => g.Key, g => g.Count()),
                surfaces = result.Surfaces.Select(s =>
                {
                    Footprint print = result.OnSurface(s);
                    return new
                    {
                        name = s,
                        hits = print.Points.Count,
                        centre_u_mm = Math.Round(print.CentreU, 4),
                        centre_v_mm = Math.Round(print.CentreV, 4),
                        rms_mm = Math.Round(print.RmsRadius, 4),
                        share = Math.Round(print.Share, 6)
                    };
                }).ToList()
            });
        }
    }
}
