using Inventor;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Classes
{
    /// <summary>
    ///     Which light sources a simulation uses. While the browser dialog exists, its checked
    ///     rows decide; otherwise the sources are taken from the assembly, leaving out suppressed
    ///     ones, switched-off ones and those unchecked in the browser state stored on the assembly.
    /// </summary>
    internal static class FX64_SimulationSources
    {
        private const string Set = "FX64_Optic_Attributes";
        private const string Off = "FX64_LightSource_Off";

        /// <summary>
        /// The four folders of the stored browser state that UncheckedInOldBrowser scans. A
        /// light-source type missing here is never found unchecked.
        /// </summary>
        private static readonly FX64_TreeViewFolder.OpticDataTypesEnum[] LightSourceTypes = new[]
        {
            FX64_TreeViewFolder.OpticDataTypesEnum.LightSource,
            FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage,
            FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES,
            FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun
        };

        /// <summary>Whether the source behind a light-source item is switched off for simulations.</summary>
        internal static bool IsSwitchedOff(ComponentOccurrence occurrence)
        {
            try
            {
                // Once the switch-off attribute exists, it decides both ways. The stored browser
                // state only counts for sources that never had it set.
                bool? attribute = Switch(occurrence);
                if (attribute != null)
                    return attribute.Value;

                // Without an active assembly document, nothing counts as unchecked. This rebuilds
                // the unchecked list of all four folders on every call, so loops use the overload
                // that takes it ready-made.
                var asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
                return asm != null && UncheckedInOldBrowser(asm).Any(o => o.Equals(occurrence));
            }
            catch (Exception error)
            {
                // Any failure leaves the source switched on, so it still takes part.
                FX64_Utility.LogException(error);
                return false;
            }
        }

        /// <summary>As above, against a list of unchecked occurrences taken beforehand.</summary>
        internal static bool IsSwitchedOff(ComponentOccurrence occurrence, List<object> uncheckedBefore)
        {
            // Nothing is caught here. Exceptions reach the caller, and FromAssembly skips just
            // that occurrence.
            bool? attribute = Switch(occurrence);
            return (attribute != null) ? attribute.Value : uncheckedBefore.Any(o => o.Equals(occurrence));
        }

        /// <summary>Marks a light source off (or on) for simulations, overriding its tree checkbox.</summary>
        internal static void SetSwitchedOff(ComponentOccurrence occurrence, bool off)
        {
            // Stored as "True" or "False", the text that Convert.ToBoolean in Switch reads back.
            FX64_Utility.SaveAttribute(occurrence, Off, ValueTypeEnum.kStringType, off.ToString());
        }

        /// <summary>
        ///     Occurrences unchecked in any of the light-source folders of the browser state
        ///     stored on the assembly.
        /// </summary>
        internal static List<object> UncheckedInOldBrowser(AssemblyDocument asm)
        {
            return LightSourceTypes.SelectMany(type => Unchecked(asm, type)).ToList();
        }

        /// <summary>null until the switch-off attribute exists.</summary>
        internal static bool? Switch(ComponentOccurrence occurrence)
        {
            var set = occurrence.AttributeSets;

            // A stored value that is not boolean text makes Convert.ToBoolean throw. The callers'
            // catch blocks decide what that means.
            return (set.get_NameIsUsed(Set)
                    && set.get_Item(Set).get_NameIsUsed(Off))
                   ? Convert.ToBoolean(set.get_Item(Set)
                                          .get_Item(Off)
                                          .Value)
                   : (bool?)null;
        }

        /// <summary>Sources whose entry is checked in the browser dialog, else taken from the assembly.</summary>
        internal static List<FX64_OpticalBrowserItem> Checked(FX64_TreeViewFolder.OpticDataTypesEnum type)
        {
            try
            {
                var dialog = FX64_Utility.LambdaSpectApplication.BrowserDialog;

                // Only the live checkboxes count here, and the browser state stored on the
                // assembly is not read. Rows whose object is not an occurrence are kept.
                // Occurrences drop out only when switched off explicitly.
                if (dialog != null && !dialog.IsDisposed)
                {
                    return dialog.trvContentList.Folders[type].Items
                        .Where(item => item.Checked)
                        .Select(item => item.Tag as FX64_OpticalBrowserItem)
                        .Where(data => data != null)
                        .Where(data => !(data.InventorObject is ComponentOccurrence occurrence) || Switch(occurrence) != true)
                        .ToList();
                }

                // No dialog: fall back to the assembly.
                return FromAssembly(type);
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                // A failure leaves this type with no sources rather than a partial list.
                return new List<FX64_OpticalBrowserItem>();
            }
        }

        /// <summary>
        ///     The light sources of the given type taken straight from the assembly, without the
        ///     suppressed, switched-off and unchecked ones.
        /// </summary>
        private static List<FX64_OpticalBrowserItem> FromAssembly(FX64_TreeViewFolder.OpticDataTypesEnum type)
        {
            var asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            // Also empty when a part or drawing is the active document.
            if (asm == null)
                return new List<FX64_OpticalBrowserItem>();

            IEnumerable<ComponentOccurrence> occurrences;

            switch (type)
            {
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSource:
                    // Light and image sources are found through their tagged faces. IES and sun
                    // sources are found through a tag on the occurrence itself.
                    occurrences = OfFaces(asm, "FX64_LightSource_LightFace");
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                    occurrences = OfFaces(asm, "FX64_LightSource_ImageFace");
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                    occurrences = OfType(asm, "IES");
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun:
                    occurrences = OfType(asm, "Sun");
                    break;
                default:
                    return new List<FX64_OpticalBrowserItem>();
            }

            // Read once per type instead of once per occurrence. Only this type's folder is
            // consulted, unlike the one-argument IsSwitchedOff, which checks all four.
            var uncheckedBefore = Unchecked(asm, type);
            var data = new List<FX64_OpticalBrowserItem>();

            foreach (var occurrence in occurrences)
            {
                // A failing occurrence is logged and skipped without losing the others.
                try
                {
                    // Suppressed and switched-off sources are left out.
                    if (occurrence.Suppressed || IsSwitchedOff(occurrence, uncheckedBefore))
                        continue;

                    data.Add(new FX64_OpticalBrowserItem(occurrence, null, true));
                }
                catch (Exception error)
                {
                    FX64_Utility.LogException(error);
                }
            }

            return data;
        }

        /// <summary>Owners of any face carrying the given FX64_LightSource_LightFace/ImageFace attribute.</summary>
        private static IEnumerable<ComponentOccurrence> OfFaces(AssemblyDocument asm, string attribute)
        {
            // "*" accepts any attribute value. Only face proxies count, so the owning occurrence
            // is known. An occurrence with several tagged faces appears once.
            return asm.AttributeManager.FindObjects(Set, attribute, "*")
                      .OfType<FaceProxy>()
                      .Select(face => face.ContainingOccurrence)
                      .Distinct()
                      .ToList();
        }

        /// <summary>Occurrences tagged with the given FX64_LightSource_Type value ("IES" or "Sun").</summary>
        private static IEnumerable<ComponentOccurrence> OfType(AssemblyDocument asm, string lightSourceType)
        {
            return asm.AttributeManager.FindObjects(Set, "FX64_LightSource_Type", lightSourceType)
                      .OfType<ComponentOccurrence>()
                      .ToList();
        }

        // The stored browser state is decoded again only when its bytes change.
        private static byte[] _stateBytes;
        /// <summary>
        /// Only one entry is cached, so switching between assemblies with different states decodes
        /// again on each switch. The same decoded object is handed to every caller.
        /// </summary>
        private static FX64_TreeViewBrowserState _state;

        private static FX64_TreeViewBrowserState StoredState(byte[] bytes)
        {
            if (bytes == null)
                return null;

            // Compared by content, so a fresh array holding the same bytes reuses the cached
            // state. A null array returns null and leaves the cache as it is.
            if (_stateBytes == null || !bytes.SequenceEqual(_stateBytes))
            {
                _state = FX64_Serialization.readByteArray<FX64_TreeViewBrowserState>(bytes);
                _stateBytes = bytes;
            }

            return _state;
        }

        /// <summary>
        ///     Occurrences left unchecked in the given type's folder of the browser state stored
        ///     on the assembly.
        /// </summary>
        private static List<object> Unchecked(AssemblyDocument asm, FX64_TreeViewFolder.OpticDataTypesEnum type)
        {
            var uncheckedOccurrences = new List<object>();

            try
            {
                var set = asm.ComponentDefinition.AttributeSets;

                if (!set.get_NameIsUsed(Set)
                    || !set.get_Item(Set).get_NameIsUsed("FX64_BrowserState"))
                {
                    return uncheckedOccurrences;
                }

                // A value that is not a byte array gives null here, and then nothing counts as
                // unchecked.
                var data = StoredState(set.get_Item(Set)
                                          .get_Item("FX64_BrowserState")
                                          .Value as byte[]);

                string folder;

                // These must match the folder names saved in the state exactly. Sun is the default
                // branch, so any other type reads the sun folder too.
                switch (type)
                {
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                        folder = "Image Light Sources";
                        break;
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSource:
                        folder = "Light Sources";
                        break;
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                        folder = "IES Light Sources";
                        break;
                    default:
                        folder = "Sun Light Sources";
                        break;
                }

                // A missing state, folder or item list leaves the result empty.
                if (data?.FolderStates?.FirstOrDefault(f => f.FolderName == folder)?.ItemStates is { } states)
                {
                    // Unchecked entries hold the occurrences that never enter a simulation.
                    foreach (var state in states.Where(i => !i.Checked))
                    {
                        try
                        {
                            // Entries whose reference no longer resolves to an object are skipped.
                            // One failing entry does not drop the rest.
                            if (state.InventorReference?.InventorObject is object instance)
                                uncheckedOccurrences.Add(instance);
                        }
                        catch (Exception error)
                        {
                            FX64_Utility.LogException(error);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
            }

            return uncheckedOccurrences;
        }
    }
}
