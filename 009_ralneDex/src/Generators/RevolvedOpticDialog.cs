using ralneDex.Catalog;
using ralneDex.Dialogs;
using ralneDex.Optics;
using ralneDex.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using Cursors = System.Windows.Forms.Cursors;

namespace ralneDex.Generators
{
    /// <summary>
    /// Base of the dialogs for a revolved optical element: a new element is inserted,
    /// the one given is changed.
    /// </summary>
    internal abstract class RevolvedOpticDialog : WpfDialog
    {
        protected readonly ComponentOccurrence Occurrence;
        protected readonly bool German = FX64_Utility.Language == "Deutsch";

        protected RevolvedOpticDialog(ComponentOccurrence occurrence)
        {
            Occurrence = occurrence;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// The names of the glasses, the custom glasses first.
        /// </summary>
        protected static List<string> GlassNames() =>
            new[] { "Custom", "Schott" }
                .SelectMany(file => FX64_Utility.GlassData
                    .Where(m => string.Equals(m.Name, file, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(m => m.Glasses)
                    .Select(g => g.Name.Trim()))
                .Where(g => g != "Air")
                .Distinct()
                .ToList();

        /// <summary>
        /// Inserts or changes the element and reports the outcome.
        /// </summary>
        protected void Apply(Func<Matrix, ComponentOccurrence> insert,
                             Action<ComponentOccurrence> update, Action<string> message)
        {
            // The flag is set so that selecting the new element does not run the own select-set
            // handling. The finally block restores the previous value, not false.
            var ignore = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            try
            {
                Cursor = Cursors.WaitCursor;
                message("");

                var created = Occurrence;
                if (created == null)
                {
                    // Placed with a new identity matrix. The cast throws when the active document
                    // is not an assembly, and the catch reports it.
                    created = insert(FX64_Utility.InvApp.TransientGeometry.CreateMatrix());
                    ((AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(created);
                }
                else
                {
                    update(created);
                }
                OpticalAxisGraphics.Refresh(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument);
                // Saving and then loading the browser data shows the new or changed element there.
                // Both are skipped when there is no browser dialog.
                var dialog = FX64_Utility.LambdaSpectApplication.BrowserDialog;
                dialog?.SaveDocumentData();
                dialog?.LoadDocumentData();
                // Occurrence, not created, tells an insert from a change.
                message((Occurrence == null ? German ? "Eingesetzt: " : Lang.Tr("Inserted: ") : German ? "Geändert: " : Lang.Tr("Changed: ")) + created.Name);
            }
            catch (Exception ex)
            {
                // Failures are logged and shown through message instead of being thrown to the
                // caller.
                FX64_Utility.LogException(ex);
                message(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                FX64_Utility.IgnoreSelectSetEvents = ignore;
            }
        }
    }

    /// <summary>
    /// One part of a revolved optical element: profile, body name, attributes and
    /// the names of the two faces an optical surface is specified on.
    /// </summary>
    internal sealed class RevolvedOptic
    {
        internal string Type;
        internal string SpecAttribute;
        internal string Spec;
        internal string FeatureName;
        internal string OtherFeatureName;
        internal string FileName;
        internal string Description;
        internal string Glass;
        internal IEnumerable<ProfileSegment> Segments;
        internal Func<Face, string> FaceName;
    }
}
