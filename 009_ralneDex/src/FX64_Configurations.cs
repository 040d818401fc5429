/*
 * Stores named variants of an Inventor assembly in a JSON file beside it and restores them.
 * CaptureValues turns the assembly parameters and every occurrence into a value tree. SaveCurrent
 * stores that tree under a stable id, with an optional camera and preview. Apply writes a stored
 * tree back inside one transaction, followed by a single update. Each mutating call follows the
 * same order: Load the whole root, Find the entry, change it in place, then Save the whole root
 * again. StoreResult copies the newest detector outputs into the entry's own folder, and
 * ShowResult later puts those stored images back onto the matching detector parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Inventor;

namespace ralneDex {

    internal static class FX64_Configurations {
        // Gespeicherte Konfigurationen (Varianten) einer Baugruppe.
        // Ablage: <Baugruppenordner>\FX64_OpticItems\Configurations\configurations.json (+ <id>\preview.png, <id>\results\).
        // Gespeichert werden die VERÄNDERLICHEN Werte: Modell- und Benutzer-Parameter der Assembly und der Bauteile,
        // Lage und Sichtbarkeit der Bauteile, FX64-Attributsätze sowie optional die Kamera der aktiven Ansicht.
        private static readonly Regex ConstantExpression = new Regex("^\\s*[-+]?\\d[\\d.,]*(?:[eE][-+]?\\d+)?\\s*[A-Za-zµ°]*\\s*$");
        /// <summary>
        /// Written only into a freshly created root by Load. A file that already exists keeps
        /// whatever version it holds, and nothing here reads the value back.
        /// </summary>
        private const int FormatVersion = 1;

        // Byte-Attribute (Arrays) nur bis zu dieser Größe übernehmen; größere wären eher fehl am Platz
        private const int MaxByteAttributeBytes = 256 * 1024;

        // Ablagepfade ------------------------------------------------------------------------------------------------

        internal static string ConfigFolder(AssemblyDocument asmDoc) {
            string asm = asmDoc.FullFileName;
            // An assembly that was never saved has an empty FullFileName, so null is returned.
            // PreviewPath and FilePath pass that null on, and Save and SaveCurrent turn it into an
            // error.
            if (string.IsNullOrEmpty(asm)) return null;
            // For an assembly in folder D the result is D\FX64_OpticItems\Configurations. All
            // assemblies saved in the same folder D therefore use the same configurations.json.
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(asm), "FX64_OpticItems", "Configurations");
        }

        internal static string PreviewPath(AssemblyDocument asmDoc, string id) {
            string folder = ConfigFolder(asmDoc);
            // Each entry gets a subfolder named by its id. That folder also holds the stored
            // results, so DeleteByName removes both by deleting the parent of this path.
            return folder == null ? null : System.IO.Path.Combine(folder, id, "preview.png");
        }

        private static string FilePath(AssemblyDocument asmDoc) {
            string folder = ConfigFolder(asmDoc);
            return folder == null ? null : System.IO.Path.Combine(folder, "configurations.json");
        }

        // Lesen / Schreiben ------------------------------------------------------------------------------------------

        internal static JsonObject Load(AssemblyDocument asmDoc) {
            string path = FilePath(asmDoc);
            // A missing file or an unsaved assembly falls through to a new root with no entries.
            if (path != null && System.IO.File.Exists(path)) {
                try {
                    // A file that is not a JSON object yields a fresh empty root, and the next
                    // Save writes that root over the file. A file that cannot be read or parsed
                    // makes Load throw, so the stored file is kept.
                    var root = JsonNode.Parse(System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8)) as JsonObject;
                    if (root != null) {
                        // Guarantees the configurations array that Find, List and SaveCurrent cast
                        // to directly. This also covers a file whose object lacks that key or
                        // holds another kind of value under it.
                        if (root["configurations"] as JsonArray == null) root["configurations"] = new JsonArray();
                        return root;
                    }
                } catch (Exception ex) {
                    FX64_Utility.Log("FX64_Configurations.Load: " + ex.Message);
                    throw;
                }
            }
            // Reached when there is no path, no file, or the file's top level is not a JSON
            // object.
            return new JsonObject {
                ["version"] = FormatVersion,
                ["configurations"] = new JsonArray()
            };
        }

        internal static void Save(AssemblyDocument asmDoc, JsonObject root) {
            string path = FilePath(asmDoc);
            // Configurations need a folder next to the assembly, which an unsaved assembly does
            // not have.
            if (path == null) throw new InvalidOperationException("the assembly has to be saved first");
            // Creates ...\FX64_OpticItems\Configurations on the first save.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            var options = new System.Text.Json.JsonSerializerOptions { WriteIndented = true };
            // The whole root is rewritten on every call, indented, as UTF-8 without a byte order
            // mark.
            System.IO.File.WriteAllText(path, root.ToJsonString(options), new System.Text.UTF8Encoding(false));
        }

        internal static JsonObject Find(JsonObject root, string nameOrId) {
            // Matches either the stored id or the name, ignoring case, and returns the first entry
            // that fits. Callers edit or remove the returned object itself, so the change lands in
            // the root it came from.
            foreach (JsonNode n in (JsonArray)root["configurations"]) {
                var c = n as JsonObject;
                // Entries that are not JSON objects are skipped rather than failing the search.
                if (c == null) continue;
                if (string.Equals((string)c["id"], nameOrId, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals((string)c["name"], nameOrId, StringComparison.OrdinalIgnoreCase))
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Flat row that List builds for each stored entry. Nothing in it is written back to the
        /// file.
        /// </summary>
        internal sealed class ConfigInfo {
            public string Id;
            public string Name;
            public string Description;
            public string Created;
            public string Updated;
            public string ResultStored; // nicht null, wenn Detektorbilder der Messung gesichert sind
            public string PreviewPath;
            /// <summary>
            /// Reflects whether preview.png existed at the moment List ran.
            /// </summary>
            public bool HasPreview;
            /// <summary>
            /// True when the assembly's current values equal the entry's stored values within
            /// SameValues' tolerance.
            /// </summary>
            public bool MatchesCurrent;
        }

        internal static List<ConfigInfo> List(AssemblyDocument asmDoc) {
            // Load throws on a file that cannot be read or parsed, so listing fails in that case
            // too.
            JsonObject root = Load(asmDoc);
            JsonObject currentValues = null;
            // Current values are captured once for all entries, using a throwaway warnings list.
            // If capturing throws, currentValues stays null and every row reports MatchesCurrent
            // as false instead of the listing failing.
            try { currentValues = CaptureValues(asmDoc, new List<string>()); } catch { }
            var result = new List<ConfigInfo>();
            foreach (JsonObject c in (JsonArray)root["configurations"]) {
                string id = (string)c["id"];
                string preview = PreviewPath(asmDoc, id);
                result.Add(new ConfigInfo {
                    Id = id,
                    Name = (string)c["name"],
                    Description = (string)c["description"] ?? "",
                    Created = (string)c["created"],
                    Updated = (string)c["updated"],
                    PreviewPath = preview,
                    HasPreview = System.IO.File.Exists(preview),
                    ResultStored = c["result"] != null ? (string)c["result"]["stored"] : null,
                    MatchesCurrent = currentValues != null && SameValues(currentValues, c["values"])
                });
            }
            return result;
        }

        // Anlegen / Überschreiben ------------------------------------------------------------------------------------

        /// <summary>"Save Current" als Konfiguration: Werte der aktuellen Baugruppe, optional aktive Ansicht und Preview-Bild.
        /// Mit overwrite wird ein gleichnamiger Eintrag ersetzt (Name/Beschreibung/Ansicht davon abhängig, welche Flags gesetzt sind).</summary>
        internal static JsonObject SaveCurrent(AssemblyDocument asmDoc, string name, string description, bool overwrite,
                                               bool withPreview, bool withCamera, List<string> warnings) {
            // Surrounding whitespace is dropped, so " A " and "a" reach the same entry through
            // Find's case-insensitive match.
            name = (name ?? "").Trim();
            if (name == "") throw new InvalidOperationException("name is required");
            if (string.IsNullOrEmpty(asmDoc.FullFileName)) throw new InvalidOperationException("save the assembly first (configurations are stored next to it)");

            JsonObject root = Load(asmDoc);
            // Find also compares ids, so a name equal to an existing entry's id counts as already
            // existing.
            JsonObject existing = Find(root, name);
            if (existing != null && !overwrite)
                throw new InvalidOperationException("configuration already exists: " + name + " (use overwrite:true)");

            JsonObject values = CaptureValues(asmDoc, warnings);
            // Local time in the sortable invariant pattern yyyy-MM-ddTHH:mm:ss, without a zone.
            string now = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
            // Overwriting keeps the id, so the preview and results folders stay attached to the
            // entry. A new entry gets a GUID as 32 hex digits without dashes.
            var entry = new JsonObject {
                ["id"] = existing != null ? (string)existing["id"] : Guid.NewGuid().ToString("N"),
                ["name"] = name,
                ["description"] = description ?? (existing != null ? (string)existing["description"] : ""),
                ["created"] = existing != null ? (string)existing["created"] : now,
                ["updated"] = now,
                ["values"] = values
            };
            // CaptureCamera returns null when the view cannot be read, which stores an explicit
            // null camera. Without withCamera an old camera is kept, cloned because a JsonNode can
            // have only one parent and the old entry still owns it.
            if (withCamera) entry["camera"] = CaptureCamera();
            else if (existing != null && existing["camera"] != null) entry["camera"] = existing["camera"].DeepClone();
            // A stored measurement result carries over into the overwritten entry. It is cloned
            // for the same parent reason.
            if (existing != null && existing["result"] != null) entry["result"] = existing["result"].DeepClone();

            var list = (JsonArray)root["configurations"];
            // The old entry is removed and the new one appended, so an overwritten configuration
            // moves to the end of the list.
            if (existing != null) list.Remove(existing);
            list.Add(entry);
            // The JSON is written before the preview is taken, so a failed screenshot never loses
            // the entry.
            Save(asmDoc, root);

            // The preview is a 640 x 360 bitmap of the active view in the entry's id folder. Any
            // failure here only becomes a warning.
            if (withPreview) {
                try {
                    string png = PreviewPath(asmDoc, (string)entry["id"]);
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(png));
                    FX64_Utility.InvApp.ActiveView.SaveAsBitmap(png, 640, 360);
                } catch (Exception ex) {
                    warnings.Add("preview: " + ex.Message);
                }
            }
            return entry;
        }

        // Anwenden ---------------------------------------------------------------------------------------------------

        internal static JsonObject ApplyByName(AssemblyDocument asmDoc, string name, bool applyCamera, bool showResult,
                                               out ApplyResult result, out int resultShown) {
            // Loads a fresh root for each call. The stored images are shown only when asked for
            // and when the entry has a result object. Their warnings go into the same list as the
            // apply warnings, and resultShown stays 0 otherwise.
            JsonObject cfg = Find(Load(asmDoc), name);
            if (cfg == null) throw new InvalidOperationException("configuration not found: " + name);
            result = Apply(asmDoc, cfg, applyCamera);
            resultShown = 0;
            if (showResult && cfg["result"] != null)
                resultShown = ShowResult(asmDoc, cfg, result.Warnings);
            return cfg;
        }

        internal static JsonObject StoreResultByName(AssemblyDocument asmDoc, string name, bool includeRays, List<string> warnings) {
            JsonObject root = Load(asmDoc);
            JsonObject cfg = Find(root, name);
            if (cfg == null) throw new InvalidOperationException("configuration not found: " + name);
            // StoreResult throws when nothing can be copied. The entry and the file then keep
            // their previous result, because the assignment and Save below are not reached.
            JsonObject result = StoreResult(asmDoc, cfg, includeRays, warnings);
            cfg["result"] = result;
            Save(asmDoc, root);
            return result;
        }

        internal static void DeleteByName(AssemblyDocument asmDoc, string name) {
            JsonObject root = Load(asmDoc);
            JsonObject cfg = Find(root, name);
            if (cfg == null) throw new InvalidOperationException("configuration not found: " + name);
            // The id is read before removal because it names the folder deleted afterwards.
            string id = (string)cfg["id"];
            ((JsonArray)root["configurations"]).Remove(cfg);
            // The file is saved before the folder is touched, so the entry is gone even if the
            // folder cannot be deleted.
            Save(asmDoc, root);
            try {
                // The parent of the preview path is the entry's id folder, holding preview.png and
                // results. Errors while deleting it are swallowed.
                string folder = System.IO.Path.GetDirectoryName(PreviewPath(asmDoc, id));
                if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            } catch { }
        }

        // Vergleich -------------------------------------------------------------------------------------------------

        internal static string Hash(JsonObject values) {
            // SHA-256 over the compact JSON text of the tree, returned as 64 lowercase hex digits.
            // Unlike SameValues it is exact: any difference in text, key order, number formatting
            // or expression changes the hash.
            using (var sha = System.Security.Cryptography.SHA256.Create()) {
                return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(values.ToJsonString())))
                    .Replace("-", "").ToLowerInvariant();
            }
        }

        // Vergleicht zwei Wertebäume; "expression" bleibt unberücksichtigt, Zahlen mit relativer Toleranz
        internal static bool SameValues(JsonNode a, JsonNode b) {
            // Two nulls are equal, and null against anything else is not.
            if (a == null || b == null) return a == null && b == null;
            var oa = a as JsonObject;
            if (oa != null) {
                var ob = b as JsonObject;
                // Objects must have the same key count, so an "expression" key still has to exist
                // on both sides even though its value is ignored. Keys are then looked up by name,
                // so their order does not matter.
                if (ob == null || oa.Count != ob.Count) return false;
                foreach (KeyValuePair<string, JsonNode> kv in oa) {
                    if (kv.Key == "expression") continue;
                    JsonNode other;
                    if (!ob.TryGetPropertyValue(kv.Key, out other)) return false;
                    if (!SameValues(kv.Value, other)) return false;
                }
                return true;
            }
            var aa = a as JsonArray;
            if (aa != null) {
                var ab = b as JsonArray;
                if (ab == null || aa.Count != ab.Count) return false;
                // Arrays compare element by element, in order.
                for (int i = 0; i < aa.Count; i++)
                    if (!SameValues(aa[i], ab[i])) return false;
                return true;
            }
            // Leaves are compared through their JSON text. Numbers parse as doubles. Strings stay
            // quoted and booleans do not parse, so both fall through to exact text equality.
            string sa = a.ToJsonString();
            string sb = b.ToJsonString();
            double da, db;
            if (double.TryParse(sa, NumberStyles.Float, CultureInfo.InvariantCulture, out da) &&
                double.TryParse(sb, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                return Math.Abs(da - db) <= 1e-6 * (1.0 + Math.Abs(da));
            return sa == sb;
        }

        // Messergebnisse pro Konfiguration sichern ------------------------------------------------------------------
        // Quelle sind die Ablagen "<Baugruppenordner>\FX64_OpticItems\Detectors\<Baugruppe>\<Bauteil>\<Backend>\<timestamp>\".
        // Der Ordnername ist ein Zeitstempel als Zahl - der größte Stempel ist das aktuellste Ergebnis.

        private static string ResultFolder(AssemblyDocument asmDoc, string id) {
            // Gives <config folder>\<id>\results. StoreResult stages into a sibling folder named
            // the same with .tmp appended.
            return System.IO.Path.Combine(ConfigFolder(asmDoc), id, "results");
        }

        private static long TimestampOf(string dir) {
            long v;
            // A folder name that is not a whole number gives -1, which never beats StoreResult's
            // starting stamp of -1. Comparing as numbers makes 17 newer than 9, which text order
            // would get wrong.
            return long.TryParse(System.IO.Path.GetFileName(dir), out v) ? v : -1L;
        }

        /// <summary>
        /// Recursive copy that overwrites files already present at the destination.
        /// </summary>
        private static void CopyDirectory(string src, string dst) {
            System.IO.Directory.CreateDirectory(dst);
            foreach (string f in System.IO.Directory.GetFiles(src))
                System.IO.File.Copy(f, System.IO.Path.Combine(dst, System.IO.Path.GetFileName(f)), true);
            foreach (string d in System.IO.Directory.GetDirectories(src))
                CopyDirectory(d, System.IO.Path.Combine(dst, System.IO.Path.GetFileName(d)));
        }

        /// <summary>Sichert die jüngsten Detektorergebnisse je Detektorteil unter ...\Configurations\{id}\results
        /// und mit includeRays auch die jüngsten Raydaten (rays.sqlite). Ein vorhandenes Ergebnis wird ersetzt.</summary>
        internal static JsonObject StoreResult(AssemblyDocument asmDoc, JsonObject cfg, bool includeRays, List<string> warnings) {
            string baseName = System.IO.Path.GetFileNameWithoutExtension(asmDoc.FullFileName);
            // Detector outputs are read from the assembly's folder under Detectors\<assembly file
            // name without extension>.
            string detRoot = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(asmDoc.FullFileName),
                "FX64_OpticItems", "Detectors", baseName);
            if (!System.IO.Directory.Exists(detRoot))
                throw new InvalidOperationException("no simulation results found - run a simulation first");

            string dst = ResultFolder(asmDoc, (string)cfg["id"]);
            // New results are collected in a staging folder and replace the stored ones only when complete.
            string stage = dst + ".tmp";
            // A staging folder left from an earlier failed run is cleared, so stale files are not
            // carried into the new result.
            if (System.IO.Directory.Exists(stage)) System.IO.Directory.Delete(stage, true);

            var detectors = new JsonArray();
            // Every subfolder except RayData is treated as one detector part.
            foreach (string partDir in System.IO.Directory.GetDirectories(detRoot)) {
                string part = System.IO.Path.GetFileName(partDir);
                if (string.Equals(part, "RayData", StringComparison.OrdinalIgnoreCase)) continue; // kein Detektorteil (Gesamtrohdaten)
                string latest = null;
                string backend = null;
                long latestStamp = -1;
                // The newest stamp across CPU and GPU wins. With equal stamps CPU stays chosen,
                // because GPU needs a strictly larger one.
                foreach (string b in new[] { "CPU", "GPU" }) { // Backend, in dem das jüngste Ergebnis liegt
                    string bDir = System.IO.Path.Combine(partDir, b);
                    if (!System.IO.Directory.Exists(bDir)) continue;
                    foreach (string d in System.IO.Directory.GetDirectories(bDir)) {
                        long ts = TimestampOf(d);
                        if (ts > latestStamp) { latestStamp = ts; latest = d; backend = b; }
                    }
                }
                // A part with no numeric timestamp folder in either backend is skipped without a
                // warning.
                if (latest == null) continue;
                // The copy mirrors part\backend\timestamp, and the same three names are recorded,
                // so ShowResult can rebuild the path.
                CopyDirectory(latest, System.IO.Path.Combine(stage, part, backend, System.IO.Path.GetFileName(latest)));
                detectors.Add(new JsonObject { ["part"] = part, ["backend"] = backend, ["timestamp"] = System.IO.Path.GetFileName(latest) });
            }
            // When no part had a result, nothing was staged. Throwing here leaves the existing
            // results folder untouched.
            if (detectors.Count == 0)
                throw new InvalidOperationException("no detector results found - run a simulation first");

            var result = new JsonObject {
                ["stored"] = DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                ["detectors"] = detectors
            };
            if (includeRays) {
                string rayRoot = System.IO.Path.Combine(detRoot, "RayData");
                // Ray data is chosen separately: only folders that contain rays.sqlite qualify,
                // and the one with the largest numeric name is taken.
                string latestRay = System.IO.Directory.Exists(rayRoot)
                    ? System.IO.Directory.GetDirectories(rayRoot)
                        .Where(d => System.IO.File.Exists(System.IO.Path.Combine(d, "rays.sqlite")))
                        .OrderByDescending(TimestampOf)
                        .FirstOrDefault()
                    : null;
                // Missing ray data only adds a warning; the detector images are still stored.
                if (latestRay == null)
                    warnings.Add("no rays.sqlite found (simulate with the option 'Save Rays')");
                else {
                    CopyDirectory(latestRay, System.IO.Path.Combine(stage, "RayData", System.IO.Path.GetFileName(latestRay)));
                    result["rays"] = new JsonObject { ["timestamp"] = System.IO.Path.GetFileName(latestRay) };
                }
            }
            // The old results are deleted only after staging has completed, then the stage is
            // renamed into place. An exception earlier in this method leaves the old results as
            // they were.
            if (System.IO.Directory.Exists(dst)) System.IO.Directory.Delete(dst, true);
            System.IO.Directory.Move(stage, dst);
            return result;
        }

        /// <summary>Zeigt die gesicherten Detektorbilder auf den zugehörigen Detektorbauteilen der Baugruppe.
        /// Liefert die Anzahl gezeigter Bilder; fehlende Bilder/Bauteile landen in den Warnungen.</summary>
        internal static int ShowResult(AssemblyDocument asmDoc, JsonObject cfg, List<string> warnings) {
            var result = cfg["result"] as JsonObject;
            var detectors = result != null ? result["detectors"] as JsonArray : null;
            // An entry without a result object, or whose result has no detectors array, shows
            // nothing and adds no warning.
            if (detectors == null) return 0;
            string resRoot = ResultFolder(asmDoc, (string)cfg["id"]);
            int shown = 0;
            foreach (JsonNode n in detectors) {
                var d = n as JsonObject;
                if (d == null) continue;
                string part = (string)d["part"];
                // Rebuilds the folder StoreResult copied to, from the part, backend and timestamp
                // it recorded.
                string dir = System.IO.Path.Combine(resRoot, part, (string)d["backend"], (string)d["timestamp"]);
                // Takes the first image that exists, in this order: colorimetry, greyscale,
                // lumengray.
                string png = new[] { "colorimetry.png", "greyscale.png", "lumengray.png" }
                    .Select(f => System.IO.Path.Combine(dir, f)).FirstOrDefault(System.IO.File.Exists);
                if (png == null) { warnings.Add(part + ": no stored detector image"); continue; }

                Inventor.ComponentOccurrence occ = null;
                // Detector parts are matched by the file name of the document an occurrence
                // references, not by occurrence name. The first match wins, so several occurrences
                // of one part get one image.
                foreach (Inventor.ComponentOccurrence o in asmDoc.ComponentDefinition.Occurrences) {
                    string n2 = "";
                    // An occurrence whose document cannot be reached keeps an empty name and never
                    // matches.
                    try { n2 = System.IO.Path.GetFileNameWithoutExtension(((Inventor.Document)o.Definition.Document).FullFileName); } catch { }
                    if (string.Equals(n2, part, StringComparison.OrdinalIgnoreCase)) { occ = o; break; }
                }
                if (occ == null) { warnings.Add(part + ": detector part not found in the assembly"); continue; }
                try {
                    // The image is decoded from the file and copied into a second bitmap, which is
                    // handed to ShowBitmap. Both are disposed once it returns.
                    using (var raw = new System.Drawing.Bitmap(png)) {
                        using (var loaded = new System.Drawing.Bitmap(raw)) {
                            InventorGeometry.InventorInterface.ShowBitmap(loaded, occ);
                        }
                    }
                    // Counts only images whose ShowBitmap call returned without an exception.
                    shown++;
                } catch (Exception ex) {
                    warnings.Add(part + ": image not shown (" + ex.Message + ")");
                }
            }
            return shown;
        }

        internal static JsonObject CaptureValues(AssemblyDocument asmDoc, List<string> warnings) {
            AssemblyComponentDefinition asmDef = asmDoc.ComponentDefinition;
            var root = new JsonObject();
            // Assembly parameters go under assemblyParameters. Everything else is stored per
            // occurrence and keyed by occurrence name, which Apply uses to find the occurrence
            // again.
            root["assemblyParameters"] = CaptureParameters(asmDef.Parameters);

            var occs = new JsonArray();
            foreach (ComponentOccurrence occ in asmDef.Occurrences) {
                var o = new JsonObject();
                o["name"] = occ.Name;
                // When reading Visible throws, the key stays absent, and Apply then leaves that
                // occurrence's visibility alone.
                try { o["visible"] = occ.Visible; } catch { }       // bei Ansichtsrep. ohne Wert -> Eigenschaft nicht zur Konfiguration
                // Sixteen numbers in row order, as written by MatrixToJson.
                o["transform"] = MatrixToJson(occ.Transformation);
                try {
                    // Only part definitions contribute parameters. Other definitions get no
                    // parameters key, and Apply skips them.
                    var pd = occ.Definition as PartComponentDefinition;
                    if (pd != null) o["parameters"] = CaptureParameters(pd.Parameters);
                } catch (Exception ex) {
                    warnings.Add(occ.Name + ": parameters not read (" + ex.Message + ")");
                }
                var atts = new JsonArray();
                // Attributes are read from both the occurrence and its definition, each tagged
                // with a scope so ApplyAttributes writes them back to the same place. An error
                // stops reading that collection, but entries already added stay.
                try { CaptureAttributes(occ.AttributeSets, "occurrence", atts, warnings, occ.Name); } catch { }
                try { CaptureAttributes(occ.Definition.AttributeSets, "definition", atts, warnings, occ.Name); } catch { }
                o["attributes"] = atts;
                occs.Add(o);
            }
            root["occurrences"] = occs;
            return root;
        }

        private static bool IsConstantExpression(string expr) {
            // Accepts a plain number with optional sign, decimal point or comma and exponent,
            // followed by a unit made of letters, µ or °. "12.5 mm", "-4,5 deg" and "1e-3" match;
            // "d0 * 2" and "25.4 mm + d1" do not.
            return expr != null && ConstantExpression.IsMatch(expr);
        }

        private static JsonArray CaptureParameters(Parameters parameters) {
            var arr = new JsonArray();
            foreach (Parameter p in parameters) {
                if (p is ModelParameter || p is UserParameter) { // FeatureParams und Referenzen gehören zum Modell, nicht zur Konfiguration
                    string expr;
                    double val;
                    // A parameter whose expression or value cannot be read, or whose value does
                    // not convert to a double, is left out entirely.
                    try {
                        expr = p.Expression;
                        val = Convert.ToDouble(p.Value, CultureInfo.InvariantCulture);
                    } catch {
                        continue;
                    }
                    // Both value and expression are kept. The constant flag tells ApplyParameters
                    // whether restoring the number is allowed. SameValues ignores the expression,
                    // so equal numbers written differently still match.
                    arr.Add(new JsonObject {
                        ["name"] = p.Name,
                        ["value"] = val,
                        ["constant"] = IsConstantExpression(expr),
                        ["expression"] = expr
                    });
                }
            }
            return arr;
        }

        private static void CaptureAttributes(AttributeSets sets, string scope, JsonArray into, List<string> warnings, string occName) {
            foreach (AttributeSet set in sets) {
                // Only sets whose name starts with FX64, in any letter case, are taken.
                if (!set.Name.StartsWith("FX64", StringComparison.OrdinalIgnoreCase)) continue;
                foreach (Inventor.Attribute att in set) {
                    if (IsRuntimeAttribute(att)) continue;
                    var o = new JsonObject { ["scope"] = scope, ["set"] = set.Name, ["name"] = att.Name };
                    // Each supported type is stored with a tag that ApplyAttributes maps back to
                    // the same ValueTypeEnum.
                    switch (att.ValueType) {
                        case Inventor.ValueTypeEnum.kIntegerType:
                            o["type"] = "int";     o["value"] = Convert.ToInt32(att.Value, CultureInfo.InvariantCulture); break;
                        case Inventor.ValueTypeEnum.kDoubleType:
                            o["type"] = "double";  o["value"] = Convert.ToDouble(att.Value, CultureInfo.InvariantCulture); break;
                        case Inventor.ValueTypeEnum.kStringType:
                            o["type"] = "string";  o["value"] = Convert.ToString(att.Value, CultureInfo.InvariantCulture); break;
                        case Inventor.ValueTypeEnum.kBooleanType:
                            o["type"] = "bool";    o["value"] = Convert.ToBoolean(att.Value, CultureInfo.InvariantCulture); break;
                        case Inventor.ValueTypeEnum.kByteArrayType: {
                                var bytes = att.Value as byte[];
                                // A continue inside the switch moves to the next attribute, so the
                                // object built above is never added.
                                if (bytes == null) continue;
                                if (bytes.Length > MaxByteAttributeBytes) {
                                    warnings.Add($"{occName}: attribute {set.Name}/{att.Name} skipped ({bytes.Length} bytes)");
                                    continue;
                                }
                                o["type"] = "bytes"; o["value"] = Convert.ToBase64String(bytes);
                                break;
                            }
                        default:
                            continue; // Geometrie/Objektreferenzen nicht generisch übernehmbar
                    }
                    // Only attributes whose type is handled by the switch reach this point.
                    into.Add(o);
                }
            }
        }

        private static bool IsRuntimeAttribute(Inventor.Attribute att) {
            string n = att.Name;
            // Names ending in _GUID or starting with either detector prefix are excluded whatever
            // their value.
            if (n.EndsWith("_GUID", StringComparison.OrdinalIgnoreCase)) return true;
            if (n.StartsWith("OCLDetector_", StringComparison.OrdinalIgnoreCase)) return true;
            if (n.StartsWith("FX64_LightDetector_", StringComparison.OrdinalIgnoreCase)) return true;
            try {
                if (att.ValueType == Inventor.ValueTypeEnum.kStringType) {
                    string s = att.Value as string;
                    // A string such as "D:/a" or "C:\x", with a drive letter, colon and slash, is
                    // taken as an absolute path and excluded. "ab:c" is not, as its third
                    // character is no slash, and "C:\" alone is too short.
                    if (s != null && s.Length > 3 && s[1] == ':' && (s[2] == '\\' || s[2] == '/')) return true; // Laufzeit-Verzeichnispfad
                }
            } catch { }
            return false;
        }

        // Kamera / Matrix --------------------------------------------------------------------------------------------

        internal static JsonObject CaptureCamera() {
            // Any failure reading the active view gives null instead of an exception.
            try {
                Camera c = FX64_Utility.InvApp.ActiveView.Camera;
                double ew, eh;
                c.GetExtents(out ew, out eh);
                return new JsonObject {
                    ["eye"] = Xyz(c.Eye.X, c.Eye.Y, c.Eye.Z),
                    ["target"] = Xyz(c.Target.X, c.Target.Y, c.Target.Z),
                    ["up"] = Xyz(c.UpVector.X, c.UpVector.Y, c.UpVector.Z),
                    ["perspective"] = c.Perspective,
                    ["perspectiveAngle"] = c.PerspectiveAngle,
                    ["extentsWidth"] = ew,
                    ["extentsHeight"] = eh
                };
            } catch {
                return null;
            }
        }

        private static JsonArray Xyz(double x, double y, double z) {
            return new JsonArray(JsonValue.Create(x), JsonValue.Create(y), JsonValue.Create(z));
        }

        private static JsonArray MatrixToJson(Matrix m) {
            var arr = new JsonArray();
            // Inventor matrix cells are 1-based and are written row by row, so cell [r, c] lands
            // at index (r-1)*4 + (c-1). For example, [2, 3] goes to 6 and [1, 4] to 3. Apply and
            // SameMatrix read them back in the same loop order.
            for (int r = 1; r <= 4; r++) for (int c = 1; c <= 4; c++) arr.Add(JsonValue.Create(m.Cell[r, c]));
            return arr;
        }

        // Anwenden ---------------------------------------------------------------------------------------------------

        internal sealed class ApplyResult {
            public int Parameters;     // tatsächlich geänderte/gesetzte Parameter
            public int Transforms;
            public int Visibility;
            public int Attributes;
            public List<string> Warnings = new List<string>();
        }

        internal static ApplyResult Apply(AssemblyDocument asmDoc, JsonObject config, bool applyCamera) {
            var result = new ApplyResult();
            var values = config["values"] as JsonObject;
            // A configuration without a values object fails before anything in the assembly is
            // touched.
            if (values == null) throw new InvalidOperationException("configuration has no values");

            AssemblyComponentDefinition asmDef = asmDoc.ComponentDefinition;
            Inventor.Application app = FX64_Utility.InvApp;
            TransientGeometry tg = app.TransientGeometry;

            // 1) wie "Clean": vorhandene Simulationsobjekte entfernen
            try {
                // Runs the browser dialog's clean handler only when both objects exist. A null
                // anywhere in the chain does nothing, and an exception only adds a warning.
                FX64_Utility.LambdaSpectApplication?.BrowserDialog?.cmdClean_Click(null, null);
            } catch (Exception ex) {
                result.Warnings.Add("clean failed (" + ex.Message + ")");
            }

            // 2) Parameter/Matrizen/Sichtbarkeit/Attribute in EINER Inventor-Transaktion, EIN Update am Ende
            Transaction trans = null;
            try {
                // If starting the transaction throws, trans stays null. The changes are then made
                // without one, and a later exception has nothing to abort.
                trans = app.TransactionManager.StartTransaction((_Document)asmDoc, FX64_Utility.T("FX64 Konfiguration", Lang.Tr("FX64 configuration")));
            } catch {
                // Undo-Block ist Luxus: ohne Transaktion wird trotzdem gesetzt
            }
            try {
                var occByName = new Dictionary<string, ComponentOccurrence>(StringComparer.OrdinalIgnoreCase);
                // Lookup by occurrence name ignoring case. If two occurrence names differ only in
                // case, the later one wins.
                foreach (ComponentOccurrence o in asmDef.Occurrences) occByName[o.Name] = o;

                var occsJson = values["occurrences"] as JsonArray ?? new JsonArray();
                // First pass writes part parameters and attributes for every stored occurrence. A
                // stored name with no match adds one warning here and is skipped silently in the
                // second pass.
                foreach (JsonNode n in occsJson) {
                    var o = n as JsonObject;
                    if (o == null) continue;
                    string oname = (string)o["name"];
                    ComponentOccurrence occ;
                    if (!occByName.TryGetValue(oname, out occ)) { result.Warnings.Add("occurrence not found: " + oname); continue; }

                    var ps = o["parameters"] as JsonArray;
                    if (ps != null) {
                        var pd = occ.Definition as PartComponentDefinition;
                        if (pd != null) result.Parameters += ApplyParameters(pd.Parameters, ps, oname, result.Warnings);
                    }
                    var atts = o["attributes"] as JsonArray;
                    if (atts != null) result.Attributes += ApplyAttributes(occ, atts, oname, result.Warnings);
                }
                // Second pass sets placement and visibility, once all first-pass writes are done.
                foreach (JsonNode n in occsJson) {
                    var o = n as JsonObject;
                    if (o == null) continue;
                    ComponentOccurrence occ;
                    if (!occByName.TryGetValue((string)o["name"], out occ)) continue;

                    var t = o["transform"] as JsonArray;
                    // Only a complete 16-number transform is used. It is written only when some
                    // cell differs by more than 1e-9.
                    if (t != null && t.Count == 16) {
                        try {
                            if (!SameMatrix(occ.Transformation, t)) {
                                Matrix m = tg.CreateMatrix();
                                int i = 0;
                                for (int r = 1; r <= 4; r++) for (int c = 1; c <= 4; c++) m.Cell[r, c] = (double)t[i++];
                                occ.Transformation = m;
                                result.Transforms++;
                            }
                        } catch (Exception ex) {
                            result.Warnings.Add($"{(string)o["name"]}: position not set ({ex.Message})");
                        }
                    }
                    // Without a stored visible key, the occurrence's visibility is left untouched.
                    if (o["visible"] != null) {
                        try {
                            bool v = (bool)o["visible"];
                            if (occ.Visible != v) { occ.Visible = v; result.Visibility++; }
                        } catch (Exception ex) {
                            result.Warnings.Add($"{(string)o["name"]}: visibility not set ({ex.Message})");
                        }
                    }
                }
                var asmParams = values["assemblyParameters"] as JsonArray;
                // Assembly parameters are applied after all occurrence changes.
                if (asmParams != null) result.Parameters += ApplyParameters(asmDef.Parameters, asmParams, "assembly", result.Warnings);

                // One update covers every change made above.
                asmDoc.Update2(true);

                // 3) Ansicht zuletzt (nach dem Update, damit es durch Neurendern nicht überschrieben wird)
                if (applyCamera) {
                    var cam = config["camera"] as JsonObject;
                    if (cam != null) ApplyCamera(cam, result.Warnings);
                }
                try { app.ActiveView?.Update(); } catch { }

                // The transaction ends only when nothing above threw. Single settings that failed
                // were turned into warnings and do not abort it.
                if (trans != null) trans.End();
            } catch {
                // An escaping exception aborts the transaction and is rethrown. A failure while
                // aborting is ignored, so the original exception surfaces.
                try { if (trans != null) trans.Abort(); } catch { }
                throw;
            }
            return result;
        }

        // Konstante Werte werden direkt gesetzt, Parameter mit Gleichung bleiben unverändert; ohne Wert wird die Expression gesetzt
        private static int ApplyParameters(Parameters parameters, JsonArray wanted, string owner, List<string> warnings) {
            int changed = 0;
            foreach (JsonNode n in wanted) {
                var wp = n as JsonObject;
                if (wp == null) continue;
                string pname = (string)wp["name"];
                try {
                    // Indexing by a name the collection does not have throws, which becomes a
                    // warning for that parameter only.
                    Parameter p = parameters[pname];
                    if (wp["value"] != null) {
                        // An entry without a constant key is treated like a constant one.
                        if (wp["constant"] != null && !(bool)wp["constant"]) continue; // Parameter mit Gleichung bleibt unverändert
                        double val = (double)wp["value"];
                        double current = Convert.ToDouble(p.Value, CultureInfo.InvariantCulture);
                        // The tolerance is relative, 1e-9 * (1 + |stored|). For a stored 10 the
                        // current value may differ by up to 1.1e-8 before it is overwritten.
                        if (Math.Abs(current - val) <= 1e-9 * (1.0 + Math.Abs(val))) continue;
                        p.Value = val;
                    } else {
                        // Entries without a value fall back to the expression text, compared
                        // exactly.
                        string expr = (string)wp["expression"];
                        if (string.Equals(p.Expression, expr, StringComparison.Ordinal)) continue;
                        p.Expression = expr;
                    }
                    // Reached only when a value or expression was actually written.
                    changed++;
                } catch (Exception ex) {
                    warnings.Add($"{owner}: parameter {pname} not set ({ex.Message})");
                }
            }
            return changed;
        }

        private static int ApplyAttributes(ComponentOccurrence occ, JsonArray atts, string owner, List<string> warnings) {
            int changed = 0;
            foreach (JsonNode n in atts) {
                var wa = n as JsonObject;
                if (wa == null) continue;
                string scope = (string)wa["scope"], setName = (string)wa["set"], attName = (string)wa["name"];
                string type = (string)wa["type"];
                try {
                    // Any scope other than "definition" writes to the occurrence itself.
                    AttributeSets sets = scope == "definition" ? occ.Definition.AttributeSets : occ.AttributeSets;
                    // A missing set is created, so restoring also works on a part that lost the
                    // set.
                    AttributeSet set = sets.get_NameIsUsed(setName) ? sets[setName] : sets.Add(setName, false);

                    object val;
                    Inventor.ValueTypeEnum vt;
                    switch (type) {
                        case "int": val = (int)wa["value"]; vt = Inventor.ValueTypeEnum.kIntegerType; break;
                        case "double": val = (double)wa["value"]; vt = Inventor.ValueTypeEnum.kDoubleType; break;
                        case "string": val = (string)wa["value"]; vt = Inventor.ValueTypeEnum.kStringType; break;
                        case "bool": val = (bool)wa["value"]; vt = Inventor.ValueTypeEnum.kBooleanType; break;
                        case "bytes": val = Convert.FromBase64String((string)wa["value"]); vt = Inventor.ValueTypeEnum.kByteArrayType; break;
                        // Unknown type tags are skipped without a warning.
                        default: continue;
                    }
                    // An existing attribute is overwritten only when AttributeEquals reports a
                    // difference; a missing one is added with the stored type.
                    if (set.get_NameIsUsed(attName)) {
                        Inventor.Attribute att = set[attName];
                        if (AttributeEquals(att, val, vt)) continue;
                        att.Value = val;
                    } else {
                        set.Add(attName, vt, val);
                    }
                    changed++;
                } catch (Exception ex) {
                    warnings.Add($"{owner}: attribute {setName}/{attName} not set ({ex.Message})");
                }
            }
            return changed;
        }

        private static bool AttributeEquals(Inventor.Attribute att, object value, Inventor.ValueTypeEnum vt) {
            try {
                // A different stored type counts as a difference, so the caller writes the value.
                if (att.ValueType != vt) return false;
                if (vt == Inventor.ValueTypeEnum.kByteArrayType) {
                    var current = att.Value as byte[];
                    // Byte arrays are compared element by element.
                    return current != null && current.SequenceEqual((byte[])value);
                }
                if (vt == Inventor.ValueTypeEnum.kDoubleType)
                    return Math.Abs(Convert.ToDouble(att.Value, CultureInfo.InvariantCulture) - (double)value) < 1e-12;
                return object.Equals(att.Value, value);
            } catch {
                return false;
            }
        }

        private static bool SameMatrix(Matrix m, JsonArray t) {
            // Uses an absolute tolerance of 1e-9 per cell, in MatrixToJson order. Apply has
            // already checked that t holds 16 entries.
            int i = 0;
            for (int r = 1; r <= 4; r++)
                for (int c = 1; c <= 4; c++)
                    if (Math.Abs(m.Cell[r, c] - (double)t[i++]) > 1e-9) return false;
            return true;
        }

        // Ansicht (Kamera) -------------------------------------------------------------------------------------------

        private static void ApplyCamera(JsonObject cam, List<string> warnings) {
            try {
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                Camera c = FX64_Utility.InvApp.ActiveView.Camera;
                var eye = (JsonArray)cam["eye"];
                var target = (JsonArray)cam["target"];
                var up = (JsonArray)cam["up"];
                c.Eye = tg.CreatePoint((double)eye[0], (double)eye[1], (double)eye[2]);
                c.Target = tg.CreatePoint((double)target[0], (double)target[1], (double)target[2]);
                c.UpVector = tg.CreateUnitVector((double)up[0], (double)up[1], (double)up[2]);
                c.Perspective = (bool)cam["perspective"];
                // The angle is written only for a perspective camera.
                if (c.Perspective) c.PerspectiveAngle = (double)cam["perspectiveAngle"];
                c.SetExtents((double)cam["extentsWidth"], (double)cam["extentsHeight"]);
                // The settings take effect at once, without an animated transition.
                c.ApplyWithoutTransition();
            } catch (Exception ex) {
                // A missing key, a wrong value type or a failing call gives one warning instead of
                // an exception.
                warnings.Add("camera not set (" + ex.Message + ")");
            }
        }
    }
}
