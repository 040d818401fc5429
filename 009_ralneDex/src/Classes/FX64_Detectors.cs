using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using Inventor;
using RayTracerOpenCL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Path = System.IO.Path;

namespace ralneDex.Classes
{
    /// <summary>
    /// The detectors of a simulation and the light hits the simulation gives them.
    /// A detector carries the attribute set "FX64_Optic_Attributes" with the attribute
    /// "FX64_LightDetector_Name", either on a face or on the occurrence.
    /// </summary>
    internal static class FX64_Detectors
    {
        /// <summary>Update interval in milliseconds.</summary>
        internal const int UpdateIntervalMs = 1000;

        /// <summary>
        /// Stored on the occurrence as "auto", "90" or "90;m".
        /// </summary>
        private const string ViewRotationAttribute = "FX64_Detector_ViewRotation";

        /// <summary>The occurrences that carry a detector, each listed once. Suppressed occurrences are skipped.</summary>
        internal static System.Collections.Generic.List<Inventor.ComponentOccurrence> FindOccurrences(Inventor.AssemblyDocument asm)
        {
            List<ComponentOccurrence> result = new List<ComponentOccurrence>();
            HashSet<string> seen = new HashSet<string>();
            // The value "*" matches any detector name.
            foreach (object o in asm.AttributeManager.FindObjects(
                "FX64_Optic_Attributes", "FX64_LightDetector_Name", "*"))
            {
                // An object that fails is logged and skipped. The others are still listed.
                try
                {
                    ComponentOccurrence occ = OccurrenceOf(o);
                    if (occ == null || occ.Suppressed) continue;
                    // Several faces of one occurrence can carry the attribute. The path is the
                    // key, not the object, so each occurrence is added only once.
                    if (seen.Add(PathOf(occ))) result.Add(occ);
                }
                catch (Exception e)
                {
                    FX64_Utility.LogException(e, nameof(FindOccurrences));
                }
            }
            return result;
        }

        internal static Inventor.ComponentOccurrence OccurrenceOf(object faceOrOccurrence)
        {
            FaceProxy face = faceOrOccurrence as FaceProxy;
            // A face proxy stands for its containing occurrence. Anything that is neither a face
            // proxy nor an occurrence gives null.
            return face != null ? face.ContainingOccurrence
                                : faceOrOccurrence as ComponentOccurrence;
        }

        internal static string PathOf(Inventor.ComponentOccurrence occ)
        {
            // The occurrence names from the top down, joined by '/'. Example: occurrences A:1 and
            // B:1 give "A:1/B:1".
            return string.Join("/", occ.OccurrencePath.OfType<ComponentOccurrence>().Select(o => o.Name));
        }

        /// <summary>View rotation (degrees and mirroring) from the detector panel. A value that is not a number, such as "auto", means automatic.</summary>
        internal static void GetViewChoice(Inventor.ComponentOccurrence occ,
                                           out bool automatic, out int degrees, out bool mirrored)
        {
            automatic = true;
            degrees = 0;
            mirrored = false;
            try
            {
                // A missing attribute becomes "". Like "auto", it fails TryParse, so the result
                // stays automatic.
                string[] part = (occ.GetAttribute<string>(ViewRotationAttribute) ?? "").Split(';');
                if (!int.TryParse(part[0], out int d))
                    return;
                automatic = false;
                degrees = d;
                mirrored = part.Length > 1 && part[1] == "m";
            }
            catch (Exception e) { FX64_Utility.LogException(e, nameof(GetViewChoice)); }
        }

        internal static void SetViewChoice(Inventor.ComponentOccurrence occ,
                                           bool automatic, int degrees, bool mirrored)
        {
            try
            {
                // AssemblyDirty is saved and restored, so storing a view choice does not count as
                // a change to the assembly.
                bool dirty = FX64_Utility.LambdaSpectApplication.AssemblyDirty;
                string value = automatic ? "auto" :
                    degrees + (mirrored ? ";m" : "");
                occ.SetAttribute(ViewRotationAttribute, value, ValueTypeEnum.kStringType);
                FX64_Utility.LambdaSpectApplication.AssemblyDirty = dirty;
            }
            catch (Exception e) { FX64_Utility.LogException(e, nameof(SetViewChoice)); }
        }

        /// <summary>
        /// Removes the detector name and detector GUID attributes from every face or occurrence of the
        /// detector in the set "FX64_Optic_Attributes". It also removes the matching entry from the
        /// application's detector list.
        /// </summary>
        internal static void Remove(Inventor.AssemblyDocument asm, Inventor.ComponentOccurrence occurrence)
        {
            string path = PathOf(occurrence);
            // ToList takes a snapshot first, because the loop deletes attributes that FindObjects
            // matched.
            foreach (object found in asm.AttributeManager.FindObjects(
                "FX64_Optic_Attributes", "FX64_LightDetector_Name", "*").OfType<object>().ToList())
            {
                try
                {
                    ComponentOccurrence occ = OccurrenceOf(found);
                    if (occ == null || PathOf(occ) != path) continue;

                    FaceProxy face = found as FaceProxy;
                    AttributeSet set = (face != null ? face.AttributeSets : occ.AttributeSets)
                        .get_Item("FX64_Optic_Attributes");
                    // Each name is checked separately, so a set holding only one of the two
                    // attributes does not throw.
                    if (set.get_NameIsUsed("FX64_LightDetector_Name"))
                        set.get_Item("FX64_LightDetector_Name").Delete();
                    if (set.get_NameIsUsed("FX64_LightDetector_GUID"))
                    {
                        // The GUID is read before its Delete, because it is the key into the
                        // application's detector list.
                        FX64_Utility.LambdaSpectApplication.Detectors.Remove(
                            set.get_Item("FX64_LightDetector_GUID").Value.ToString());
                        set.get_Item("FX64_LightDetector_GUID").Delete();
                    }
                }
                catch (Exception e)
                {
                    FX64_Utility.LogException(e, nameof(Remove));
                }
            }
        }

        /// <summary>
        /// The data folder of the newest ray tracing result of the detector, or null when there is none.
        /// GPU and CPU results are compared together by the number in their folder name.
        /// </summary>
        internal static string FindLatestResult(Inventor.ComponentOccurrence occ, out bool fromGpu)
        {
            // Goes two levels up from the path CreateDetectorPath gives, to the folder that holds
            // GPU and CPU.
            string detectorFolder = Path.GetDirectoryName(Path.GetDirectoryName(
                FX64_Utility.CreateDetectorPath(occ, true, "")));
            string best = null;
            long bestStart = 0;
            fromGpu = false;
            foreach (bool gpu in new[] { true, false })
            {
                string dir = Path.Combine(detectorFolder, gpu ? "GPU" : "CPU");
                if (!Directory.Exists(dir)) continue;
                foreach (string folder in Directory.GetDirectories(dir))
                {
                    // Folders whose names are not numbers are skipped. Because bestStart starts at
                    // 0, a number of 0 or less is never chosen.
                    if (!long.TryParse(Path.GetFileName(folder), out long start)) continue;
                    // The comparison is strict, so on a tie the GPU folder, checked first, wins.
                    // Example: GPU/500 and CPU/500 give GPU.
                    if (start <= bestStart) continue;
                    best = folder;
                    bestStart = start;
                    fromGpu = gpu;
                }
            }
            return best;
        }

        /// <summary>Sets every detector of the active assembly to zero. Call it before the ray tracing starts.</summary>
        internal static void StartCounting()
        {
            try
            {
                AssemblyDocument asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
                if (asm == null) return;
                foreach (ComponentOccurrence occ in FindOccurrences(asm))
                {
                    // Set to zero rather than removed. TryGetHits then returns true and the tree
                    // shows 0 photons without the highlight.
                    _hits[KeyOf(occ)] = 0;
                    _polarization.Remove(KeyOf(occ));
                }
                RefreshBrowser();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(StartCounting));
            }
        }

        /// <summary>Sets the hit counts. Hits of entries with the same occurrence are added up.</summary>
        internal static void ShowHits(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Inventor.ComponentOccurrence, long>> hitsPerFace)
        {
            try
            {
                Dictionary<string, long> sum = new Dictionary<string, long>();
                foreach (KeyValuePair<ComponentOccurrence, long> h in hitsPerFace)
                {
                    // Hits are summed per key first and then assigned, so a call replaces earlier
                    // totals instead of adding to them. Occurrences missing from the input keep
                    // their old count.
                    string key = KeyOf(h.Key);
                    sum.TryGetValue(key, out long old);
                    sum[key] = old + h.Value;
                }
                foreach (KeyValuePair<string, long> h in sum)
                    _hits[h.Key] = h.Value;
                RefreshBrowser();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(ShowHits));
            }
        }

        /// <summary>Remembers the polarization of the light each detector catches, for the tree.</summary>
        internal static void StorePolarization(
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Inventor.ComponentOccurrence, RayTracerOpenCL.DetectorData>> results)
        {
            try
            {
                Dictionary<string, PolarizationSummary> sum = new Dictionary<string, PolarizationSummary>();
                foreach (KeyValuePair<ComponentOccurrence, DetectorData> r in results)
                {
                    string key = KeyOf(r.Key);
                    sum.TryGetValue(key, out PolarizationSummary old);
                    // old is null for the first entry of a key. A null result removes the stored
                    // polarization, so PolarizationText returns "".
                    sum[key] = PolarizationSummary.Combine(old,
                        PolarizationSummary.Of(r.Value));
                }
                foreach (KeyValuePair<string, PolarizationSummary> s in sum)
                {
                    if (s.Value == null)
                        _polarization.Remove(s.Key);
                    else
                        _polarization[s.Key] = s.Value;
                }
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(StorePolarization));
            }
        }

        /// <summary>The polarization part of the tree entry, empty when nothing was recorded.</summary>
        internal static string PolarizationText(Inventor.ComponentOccurrence occ)
        {
            try
            {
                return occ != null && _polarization.TryGetValue(KeyOf(occ), out PolarizationSummary p)
                    ? ", " + p.Describe(FX64_Utility.Language == "Deutsch") : "";
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(PolarizationText));
                return "";
            }
        }

        /// <summary>The hits of the current run. Returns false for an occurrence that has not been counted.</summary>
        internal static bool TryGetHits(Inventor.ComponentOccurrence occ, out long hits)
        {
            hits = 0;
            try
            {
                return occ != null && _hits.TryGetValue(KeyOf(occ), out hits);
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(TryGetHits));
                return false;
            }
        }

        /// <summary>Writes the detector entry of the tree: the hits next to the detector name, highlighted when there are any.</summary>
        internal static void ShowOn(FX64_TreeViewItem item, Inventor.ComponentOccurrence occ)
        {
            bool hasHits = TryGetHits(occ, out long hits);
            item.Suffix = hasHits
                ? string.Format(" - {0:N0} {1}", hits,
                    FX64_Utility.Language == "Deutsch" ? "Photonen" : Lang.Tr("photons"))
                  + PolarizationText(occ)
                : "";
            // An entry that was counted with zero hits shows its text but is not highlighted.
            item.HasHits = hasHits && hits > 0;
        }

        private static string KeyOf(Inventor.ComponentOccurrence occ)
        {
            // The key includes the active document, so the same path in another assembly is
            // counted apart. The active document must be the assembly the occurrence belongs to.
            return ((Document)FX64_Utility.InvApp.ActiveDocument).InternalName + "|" + PathOf(occ);
        }

        /// <summary>Raised after the hits of a simulation changed, so opened detector windows can refresh their overlay.</summary>
        internal static event Action HitsChanged;

        private static void RefreshBrowser()
        {
            HitsChanged?.Invoke();
            frmBrowserDialog dialog = FX64_Utility.LambdaSpectApplication?.BrowserDialog;
            // With no usable dialog, only the event is raised.
            if (dialog == null || dialog.IsDisposed || !dialog.IsHandleCreated)
                return;
            Action update = () =>
            {
                FX64_TreeViewFolder folder = dialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>()
                    .FirstOrDefault(f => f.ContentType == FX64_TreeViewFolder.OpticDataTypesEnum.Detector);
                if (folder == null) return;
                foreach (FX64_TreeViewItem item in folder.Items)
                {
                    ShowOn(item, (item.Tag as FX64_OpticalBrowserItem)?.InventorObject as Inventor.ComponentOccurrence);
                    item.Update();
                }
            };
            // Invoke runs the update synchronously on the dialog's thread when called from another
            // thread.
            if (dialog.InvokeRequired) dialog.Invoke(update);
            else update();
        }

        private static readonly Dictionary<string, long> _hits = new Dictionary<string, long>();
        private static readonly Dictionary<string, PolarizationSummary> _polarization =
            new Dictionary<string, PolarizationSummary>();
    }
}
