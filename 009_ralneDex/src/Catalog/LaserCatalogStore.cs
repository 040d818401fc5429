using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ralneDex.Catalog
{
    /// <summary>
    /// Loads the laser source catalogue from Data\Catalog\Laser under the system folder.
    /// Any *.tsv in the folder is read; a broken file is logged and skipped. Read
    /// afresh on each call.
    /// </summary>
    internal static class LaserCatalogStore
    {
        internal static string Folder => Path.Combine(FX64_Utility.SystemFolder, @"Data\Catalog\Laser");

        internal static List<CatalogLaser> Lasers
        {
            get
            {
                var result = new List<CatalogLaser>();
                // A missing folder yields an empty catalogue rather than an error.
                if (!Directory.Exists(Folder)) return result;

                // Sorting fixes the load order, so on duplicate keys the first file in that order
                // wins in Find.
                foreach (string file in Directory.GetFiles(Folder, "*.tsv").OrderBy(f => f))
                {
                    try { result.AddRange(CatalogLaser.Load(file)); }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                        FX64_Utility.Log("Laser catalogue: failed to read '" + file + "'");
                    }
                }
                return result;
            }
        }

        /// <summary>Key first, then part number. Null when not found.</summary>
        internal static CatalogLaser Find(string keyOrPartNumber)
        {
            // Lasers rereads every file on each access, so one snapshot serves both lookups.
            var all = Lasers;
            // The key must match exactly, while the part number ignores case.
            return all.FirstOrDefault(l => l.Key == keyOrPartNumber)
                ?? all.FirstOrDefault(l => string.Equals(l.PartNumber, keyOrPartNumber, StringComparison.OrdinalIgnoreCase));
        }
    }
}
