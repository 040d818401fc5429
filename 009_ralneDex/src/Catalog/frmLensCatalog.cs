/*
 * Lets the user browse the lens catalogue and place a lens in the active assembly. The form builds
 * a `LensCatalogView` from the lens list in `LensCatalogStore` and preselects the lens whose key
 * or part number matches the given key. The view's `InsertRequested` and `CloseRequested` events
 * drive the form: `Insert` creates the part at the matrix returned by `CreateMatrix`, selects it,
 * refreshes the browser dialog and reports any warnings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inventor;
using ralneDex.Wpf;

namespace ralneDex.Catalog
{
    /// <summary>
    /// Lens catalogue browser. Insert places the chosen lens in the
    /// active assembly.
    /// </summary>
    internal sealed class frmLensCatalog : WpfDialog
    {
        private readonly LensCatalogView _view;
        /// <summary>
        /// The language is checked once, when the form is created; the German title is fixed text,
        /// while every other language goes through `Lang.Tr`.
        /// </summary>
        private readonly bool _german = FX64_Utility.Language == "Deutsch";

        /// <summary>Browse mode - nothing selected.</summary>
        internal frmLensCatalog() : this("")
        {
        }

        /// <summary>Browse mode, selection follows the occurrence's article.</summary>
        internal frmLensCatalog(ComponentOccurrence occurrence) : this(ArticleOf(occurrence))
        {
        }

        internal frmLensCatalog(string key)
        {
            this.Text = _german ? "Linsenkatalog" : Lang.Tr("Lens catalogue");
            this.Name = "frmLensCatalog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(1160, 560);
            this.MinimumSize = new Size(760, 420);

            // An empty key opens with nothing selected; otherwise `Find` tries the key first, then
            // the part number ignoring case, and may still return null.
            _view = new LensCatalogView(LensCatalogStore.Lenses,
                key == "" ? null : LensCatalogStore.Find(key),
                LensCatalogStore.Folder,
                _german);
            _view.InsertRequested += Insert;
            _view.CloseRequested += Close;

            SetView(_view);
        }

        private static string ArticleOf(ComponentOccurrence occurrence)
        {
            return occurrence.GetAttribute("FX64_CatalogLens", "");
        }

        // ----- insert ---------------------------------------------------------

        private void Insert(CatalogLens lens)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                List<string> warnings;
                var created = CatalogLensPart.Insert(lens,
                    FX64_Utility.InvApp.TransientGeometry.CreateMatrix(),
                    out warnings);

                ((AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(created);

                var browser = FX64_Utility.LambdaSpectApplication.BrowserDialog;
                if (browser != null)
                {
                    // The browser data is saved before it is reloaded, so its current state is
                    // kept when it picks up the new occurrence.
                    browser.SaveDocumentData();
                    browser.LoadDocumentData();
                }

                _view.ShowInserted(created.Name);

                if (warnings.Count > 0)
                    MessageBox.Show(this, string.Join(Environment.NewLine, warnings), "FX64 LambdaSpect",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(this, ex.Message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // The cursor is reset in `finally`, so a failed insert does not leave the wait
                // cursor showing.
                Cursor = Cursors.Default;
            }
        }
    }
}
