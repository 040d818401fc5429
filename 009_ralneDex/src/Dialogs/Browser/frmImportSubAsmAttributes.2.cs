/*
 * Lists the sub-assemblies of the active assembly and copies the FX64_Optic_Attributes set from
 * the chosen one's own document onto the matching proxies reached through the selected occurrence.
 * OnShown triggers FillList, which walks the occurrence tree. Each listed item carries its
 * ComponentOccurrence in Tag. If nothing qualifies, FillList shows a message and cancels.
 * cmdImport_Click reads that Tag, gathers the attributed occurrences and faces, maps each to a
 * proxy and creates or overwrites attributes there. The form closes with OK after a full pass,
 * otherwise with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using System.Reflection;
using System.Windows.Forms;

namespace ralneDex.Dialogs.Browser
{
    public class frmImportSubAsmAttributes : FX64_Controls.FX64_WindowsForm, FX64_ILocalizable
    {
        private ListView lvwSubAssemblies;
        private ColumnHeader clmSubAssembly;
        private Label lblSelect;
        private FX64_Controls.FX64_ButtonMiddle cmdImport;
        private FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private System.ComponentModel.IContainer components = null;

        public frmImportSubAsmAttributes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base handler runs first, then FillList, which may close the form at once when no
        /// sub-assembly is found.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            FillList();
        }
        private void FillList()
        {
            // If the active document is not an assembly, asmDoc is null and nothing is added, so
            // the empty-list branch below shows the message and cancels.
            AssemblyDocument asmDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            // Redrawing is held back while the recursive add runs, and EndUpdate below releases
            // it.
            lvwSubAssemblies.BeginUpdate();

            #region FillList
            //Alle Subassemblies hinzufügen
            if (asmDoc != null)
                AddSubAssembliesToList(asmDoc.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>(), ref lvwSubAssemblies);
            #endregion

            lvwSubAssemblies.EndUpdate();

            // Selecting the first item lets Import work without a click in the list. MultiSelect
            // is false, so at most one item is selected.
            if(lvwSubAssemblies.Items.Count > 0)
            {
                // Select first entry
                lvwSubAssemblies.Items[0].Selected = true;
            }
            else
            {
                string text = "";
                if(FX64_Utility.Language == "Deutsch")
                    text = "In der Baugruppe sind keine Unterbaugruppen zum importieren vorhanden.";
                else
                    text = "The assembly contains no sub assebmlies suitable for attribute import.";
                MessageBox.Show(text, "FX64 LambdaSpect Import Attribute", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // DialogResult is set before Close so that the caller reads Cancel.
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Adds occurrences depth-first, and only those with sub-occurrences; others are neither
        /// listed nor descended into. For example, if A holds B (which holds part C) and part D,
        /// the list is A, then B. The ref parameter shadows the field of the same name. An
        /// exception while reading one occurrence skips only that occurrence and its subtree.
        /// </summary>
        private void AddSubAssembliesToList(IEnumerable<ComponentOccurrence> componentOccurrences, ref ListView lvwSubAssemblies)
        {
            foreach (ComponentOccurrence componentOccurrence in componentOccurrences)
            {
                try
                {
                    if (componentOccurrence.SubOccurrences.Count > 0)
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = componentOccurrence.Name;
                        item.Tag = componentOccurrence;
                        lvwSubAssemblies.Items.Add(item);
                        AddSubAssembliesToList(componentOccurrence.SubOccurrences.OfType<ComponentOccurrence>(), ref lvwSubAssemblies);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Only the German setting changes text, and only the label and Cancel button. Any other
        /// value keeps the designer's English.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblSelect.Text = "Wählen Sie die Unterbaugruppe aus die importiert werden soll:";
                cmdCancel.Text = "Abbruch";
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Import proceeds only for exactly one selected item whose Tag is an occurrence of
                // an assembly definition. Any other selection falls through to the Cancel close at
                // the end.
                if (lvwSubAssemblies.SelectedItems.Count == 1
                    && lvwSubAssemblies.SelectedItems[0].Tag is ComponentOccurrence
                    && (lvwSubAssemblies.SelectedItems[0].Tag as ComponentOccurrence).Definition is AssemblyComponentDefinition)
                {
                    ComponentOccurrence selected = lvwSubAssemblies.SelectedItems[0].Tag as ComponentOccurrence;
                    AssemblyComponentDefinition selectedDef = selected.Definition as AssemblyComponentDefinition;
                    // FindObjects runs in the sub-assembly's own document, so its results live in
                    // that context and must be mapped to proxies under selected before being
                    // written. The "*" matches every attribute name in the set. ToList copies the
                    // results before any attribute is changed.
                    AssemblyDocument selectedDoc = selectedDef.Document as AssemblyDocument;
                    AttributeManager attriMgr = selectedDoc.AttributeManager;
                    List<object> proxyObjects = attriMgr.FindObjects("FX64_Optic_Attributes", "*",
                        Missing.Value).Cast<object>().ToList();
                    foreach (object proxyObject in proxyObjects)
                    {
                        if (proxyObject is ComponentOccurrence)
                        {
                            ComponentOccurrence componentOcc = proxyObject as ComponentOccurrence;
                            ComponentOccurrence target = null;
                            // Only direct sub-occurrences are searched. The one whose native
                            // occurrence is the source is used, and a source without a match is
                            // skipped.
                            foreach (ComponentOccurrence subOccTarget in selected.SubOccurrences)
                            {
                                try
                                {
                                    // A match is a proxy whose NativeObject equals the source
                                    // occurrence. A comparison that throws skips only that
                                    // candidate.
                                    if (subOccTarget is ComponentOccurrenceProxy
                                        && (subOccTarget as ComponentOccurrenceProxy).NativeObject.Equals(componentOcc))
                                    {
                                        target = subOccTarget;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            if (target != null)
                            {
                                Inventor.AttributeSet atSet = null;
                                // The set is reused when the target already has it, so repeated
                                // imports update values instead of failing on a duplicate set
                                // name.
                                if (target.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                                    atSet = target.AttributeSets["FX64_Optic_Attributes"];
                                else
                                    atSet = target.AttributeSets.Add("FX64_Optic_Attributes");
                                foreach(Inventor.Attribute att in componentOcc.AttributeSets["FX64_Optic_Attributes"])
                                {
                                    if(atSet.NameIsUsed[att.Name])
                                    {
                                        // Existing attributes keep their entry and get the source
                                        // value. Strings, byte arrays and booleans are copied as
                                        // they are, while doubles and integers pass through
                                        // Convert first. Values of any other type are left
                                        // unchanged.
                                        switch (att.ValueType)
                                        {
                                            case ValueTypeEnum.kStringType:
                                            case ValueTypeEnum.kByteArrayType:
                                            case ValueTypeEnum.kBooleanType:
                                                atSet[att.Name].Value = att.Value;
                                                break;
                                            case ValueTypeEnum.kDoubleType:
                                                atSet[att.Name].Value = Convert.ToDouble(att.Value);
                                                break;
                                            case ValueTypeEnum.kIntegerType:
                                                atSet[att.Name].Value = Convert.ToInt32(att.Value);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // A name missing on the target is added with the source's
                                        // type and value.
                                        atSet.Add(att.Name, att.ValueType, att.Value);
                                    }
                                }
                            }
                        }
                        else if (proxyObject is FaceProxy)
                        {
                            FaceProxy face = proxyObject as FaceProxy;
                            // The face's grandparent is taken as its occurrence. If it is not one,
                            // componentOcc is null and no target is found.
                            ComponentOccurrence componentOcc = face.Parent.Parent as ComponentOccurrence;
                            ComponentOccurrence target = null;
                            // This is the same search as for occurrences: the first direct
                            // sub-occurrence proxy whose NativeObject equals componentOcc.
                            foreach (ComponentOccurrence subOccTarget in selected.SubOccurrences)
                            {
                                try
                                {
                                    if (subOccTarget is ComponentOccurrenceProxy
                                        && (subOccTarget as ComponentOccurrenceProxy).NativeObject.Equals(componentOcc))
                                    {
                                        target = subOccTarget;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            FaceProxy targetFace = null;
                            if (target != null)
                            {
                                object proxy;
                                // The face's native object is re-expressed in the target
                                // occurrence's context. If the result is not a FaceProxy,
                                // targetFace stays null.
                                target.CreateGeometryProxy(face.NativeObject, out proxy);
                                targetFace = proxy as FaceProxy;
                            }
                            // A face with no matching occurrence or proxy is skipped, and the loop
                            // goes on.
                            if (targetFace != null)
                            {
                                Inventor.AttributeSet atSet = null;
                                if (targetFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                                    atSet = targetFace.AttributeSets["FX64_Optic_Attributes"];
                                else
                                    atSet = targetFace.AttributeSets.Add("FX64_Optic_Attributes");
                                // The same copy rules as for occurrences apply: existing names are
                                // overwritten according to their type, and new names are added.
                                foreach (Inventor.Attribute att in face.AttributeSets["FX64_Optic_Attributes"])
                                {
                                    if (atSet.NameIsUsed[att.Name])
                                    {
                                        switch (att.ValueType)
                                        {
                                            case ValueTypeEnum.kStringType:
                                            case ValueTypeEnum.kByteArrayType:
                                            case ValueTypeEnum.kBooleanType:
                                                atSet[att.Name].Value = att.Value;
                                                break;
                                            case ValueTypeEnum.kDoubleType:
                                                atSet[att.Name].Value = Convert.ToDouble(att.Value);
                                                break;
                                            case ValueTypeEnum.kIntegerType:
                                                atSet[att.Name].Value = Convert.ToInt32(att.Value);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        atSet.Add(att.Name, att.ValueType, att.Value);
                                    }
                                }
                            }
                        }
                    }
                    // OK is reached only after every found object has been handled without an
                    // exception escaping.
                    DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
            }
            catch { }
            // This is reached for an unusable selection or any exception in the import. Attributes
            // written before a failure are kept.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The button images load from resources keyed by button name, and the
        /// Import and Cancel buttons sit side by side at x = 156 and 242.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSubAsmAttributes));
            this.lvwSubAssemblies = new ListView();
            this.clmSubAssembly = new ColumnHeader();
            this.lblSelect = new Label();
            this.cmdImport = new FX64_Controls.FX64_ButtonMiddle();
            this.cmdCancel = new FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // lvwSubAssemblies
            // 
            this.lvwSubAssemblies.Columns.AddRange(new ColumnHeader[] {
            this.clmSubAssembly});
            this.lvwSubAssemblies.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvwSubAssemblies.FullRowSelect = true;
            this.lvwSubAssemblies.Location = new System.Drawing.Point(12, 24);
            this.lvwSubAssemblies.MultiSelect = false;
            this.lvwSubAssemblies.Name = "lvwSubAssemblies";
            this.lvwSubAssemblies.Size = new System.Drawing.Size(310, 131);
            this.lvwSubAssemblies.TabIndex = 0;
            this.lvwSubAssemblies.UseCompatibleStateImageBehavior = false;
            this.lvwSubAssemblies.View = System.Windows.Forms.View.Details;
            // 
            // clmSubAssembly
            // 
            this.clmSubAssembly.Text = "Subassembly";
            this.clmSubAssembly.Width = 289;
            // 
            // lblSelect
            // 
            this.lblSelect.AutoSize = true;
            this.lblSelect.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelect.ForeColor = System.Drawing.Color.Black;
            this.lblSelect.Location = new System.Drawing.Point(12, 9);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(167, 13);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "Select the subassembly to import:";
            // 
            // cmdImport
            // 
            this.cmdImport.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmdImport.FlatStyle = FlatStyle.Flat;
            this.cmdImport.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImport.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImport.Image = ((System.Drawing.Image)(resources.GetObject("cmdImport.Image")));
            this.cmdImport.ImeMode = ImeMode.NoControl;
            this.cmdImport.Location = new System.Drawing.Point(156, 160);
            this.cmdImport.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImport.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Selected = false;
            this.cmdImport.Size = new System.Drawing.Size(80, 24);
            this.cmdImport.SuppressInventorSelectSetChanges = false;
            this.cmdImport.TabIndex = 204;
            this.cmdImport.Text = "Import";
            this.cmdImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImport.Click += new EventHandler(this.cmdImport_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmdCancel.FlatStyle = FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(242, 160);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = false;
            this.cmdCancel.TabIndex = 203;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // frmImportSubAsmAttributes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 193);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.lvwSubAssemblies);
            this.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.Name = "frmImportSubAsmAttributes";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import LambdaSpect Attributes";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
