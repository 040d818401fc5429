using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ralneDex.Catalog
{
    /// <summary>
    /// Loads the lens catalogue from two directories under the system folder:
    /// Data\Catalog\*.tsv and Data\Lens\*.xml. A lens file that fails to parse
    /// is logged and skipped, so one bad file does not darken the whole catalogue.
    /// A non-empty result is kept for later calls.
    /// </summary>
    internal static class LensCatalogStore
    {
        /// <summary>
        /// Stays null until a load finds at least one lens. Once set, this class never clears it,
        /// so later file changes are not seen.
        /// </summary>
        private static List<CatalogLens> _lenses;

        internal static string Folder => Path.Combine(FX64_Utility.SystemFolder, @"Data\Catalog");

        internal static List<CatalogLens> Lenses
        {
            get
            {
                if (_lenses != null) return _lenses;

                var result = new List<CatalogLens>();
                if (Directory.Exists(Folder))
                {
                    // TSV files load before XML files, and each set loads in path order. Find
                    // returns the first match, so earlier entries win on duplicates.
                    foreach (string file in Directory.GetFiles(Folder, "*.tsv").OrderBy(f => f))
                    {
                        try { result.AddRange(CatalogLens.Load(file)); }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            FX64_Utility.Log("Lens catalogue: failed to read '" + file + "'");
                        }
                    }
                }

                string lensDir = Path.Combine(FX64_Utility.SystemFolder, @"Data\Lens");
                if (Directory.Exists(lensDir))
                {
                    foreach (string file in Directory.GetFiles(lensDir, "*.xml").OrderBy(f => f))
                    {
                        try { result.AddRange(ClassicLensFile.Load(file)); }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            FX64_Utility.Log("Lens catalogue: failed to read '" + file + "'");
                        }
                    }
                }

                // An empty result is not cached, so the next call scans again and picks up files
                // added since.
                if (result.Count > 0) _lenses = result;
                return result;
            }
        }

        /// <summary>Key first, then part number. Null when not found.</summary>
        internal static CatalogLens Find(string keyOrPartNumber)
        {
            // While the catalogue is empty, each access to Lenses rescans both folders, so a miss
            // here can scan twice.
            return Lenses.FirstOrDefault(l => l.Key == keyOrPartNumber)
                ?? Lenses.FirstOrDefault(l => string.Equals(l.PartNumber, keyOrPartNumber, StringComparison.OrdinalIgnoreCase));
        }
    }
}
