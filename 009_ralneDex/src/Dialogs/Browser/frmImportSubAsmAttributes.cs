/*
 * Lets the user pick a sub-assembly occurrence in the active Inventor assembly and copies
 * "FX64_Optic_Attributes" sets from that sub-assembly's own document onto the matching occurrences
 * and faces inside the picked occurrence. When the form is shown, it fills its list by walking the
 * occurrence tree. If nothing qualifies, it shows a message and closes with Cancel. On Import,
 * each occurrence or face proxy carrying the set is matched by definition and name among the
 * picked occurrence's direct sub-occurrences, and its attributes are updated or added there. The
 * dialog result is OK only when the whole import loop finishes without an escaping exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Dialogs.Browser;

public class frmImportSubAsmAttributes : FX64_Controls.FX64_WindowsForm, FX64_ILocalizable
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListView lvwSubAssemblies;
    private System.Windows.Forms.ColumnHeader clmSubAssembly;
    private System.Windows.Forms.Label lblSelect;
    private FX64_Controls.FX64_ButtonMiddle cmdImport;
    private FX64_Controls.FX64_ButtonMiddle cmdCancel;

    public frmImportSubAsmAttributes()
    {
        InitializeComponent();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // The list is filled on first display, so the Cancel-and-close path for an empty list runs
        // on a form that is already shown.
        FillList();
    }

    private void FillList()
    {
        // If the active document is not an assembly, this is null and the list stays empty, which
        // leads to the "no sub-assemblies" message below.
        Inventor.AssemblyDocument assDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;

        lvwSubAssemblies.BeginUpdate();
        if (assDoc is not null)
        {
            // Only the top-level occurrences are passed here; the helper recurses into deeper
            // levels itself.
            AddSubAssembliesToList(assDoc.ComponentDefinition.Occurrences.OfType<Inventor.ComponentOccurrence>(), ref lvwSubAssemblies);
        }
        lvwSubAssemblies.EndUpdate();

        // Selecting the first row lets Import work without a click, because cmdImport_Click
        // requires exactly one selected row.
        if (lvwSubAssemblies.Items.Count > 0)
        {
            // select first entry
            lvwSubAssemblies.Items[0].Selected = true;
        }
        else
        {
            // there are no sub assemblies
            string msg = string.Empty;
            // The German text is hard-coded; every other language goes through Lang.Tr.
            if (FX64_Utility.Language == "Deutsch")
            {
                msg = @"In der Baugruppe sind keine Unterbaugruppen zum importieren vorhanden.";
            }
            else
            {
                msg = Lang.Tr(@"The assembly contains no sub assebmlies suitable for attribute import.");
            }
            MessageBox.Show(msg, Lang.Tr("FX64 LambdaSpect Import Attribute"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }

    /// <summary>
    /// Walks the tree depth-first. An occurrence with at least one sub-occurrence is listed and
    /// then its children are visited, so nested sub-assemblies appear right after their parent.
    /// Occurrences without sub-occurrences are skipped and not descended into. Each row's Tag keeps
    /// the occurrence object for cmdImport_Click.
    /// </summary>
    private void AddSubAssembliesToList(IEnumerable<Inventor.ComponentOccurrence> componentOccurrences, ref ListView lvwSubAssemblies)
    {
        foreach (Inventor.ComponentOccurrence compOcc in componentOccurrences)
        {
            // An exception on one occurrence is logged, and only that occurrence and its subtree
            // are skipped; its siblings are still processed.
            try
            {
                if (compOcc.SubOccurrences.Count > 0)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = compOcc.Name;
                    item.Tag = compOcc;
                    lvwSubAssemblies.Items.Add(item);
                    AddSubAssembliesToList(compOcc.SubOccurrences.OfType<Inventor.ComponentOccurrence>(), ref lvwSubAssemblies);
                }
            }
            catch (Exception exc)
            {
                FX64_Utility.LogException(exc);
            }
        }
    }

    /// <summary>
    /// Only German replaces the designer's English texts. Any other language keeps the texts from
    /// InitializeComponent, and the Import button text is never changed here.
    /// </summary>
    public void InitializeLanguage()
    {
        if (FX64_Utility.Language == "Deutsch")
        {
            this.lblSelect.Text = @"Wählen Sie die Unterbaugruppe aus die importiert werden soll:";
            this.cmdCancel.Text = @"Abbruch";
        }
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void cmdImport_Click(object sender, EventArgs e)
    {
        try
        {
            // The import needs exactly one selected row whose Tag is an occurrence with an
            // assembly definition. If that fails, control falls through to the Cancel result at
            // the end of the method.
            if (lvwSubAssemblies.SelectedItems.Count == 1 && lvwSubAssemblies.SelectedItems[0].Tag is Inventor.ComponentOccurrence compOcc && compOcc.Definition is Inventor.AssemblyComponentDefinition compDef)
            {
                // import attributes to the selected component
                Inventor.AssemblyDocument rootAsmDoc = compDef.Document as Inventor.AssemblyDocument;

                // import all the attributes from the selected sub assembly document
                foreach (object attributeObject in rootAsmDoc.AttributeManager.FindObjects("FX64_Optic_Attributes", "*").Cast<object>().ToList())
                {
                    // Source occurrences come from the sub-assembly's own document. Targets are
                    // found among the selected occurrence's direct sub occurrences by equal
                    // Definition and Name.
                    if (attributeObject is Inventor.ComponentOccurrence sourceCompOcc)
                    {
                        // this attribute set is on a part or sub assembly occurrence
                        // find the matching componentDefinition in the selected occurrence
                        Inventor.ComponentOccurrence destCompOcc = null;
                        // Only the picked occurrence's direct sub-occurrences are searched for a
                        // target. A candidate matches when both its Definition and its Name equal
                        // those of the source.
                        foreach (Inventor.ComponentOccurrence superOccs in compOcc.SubOccurrences)
                        {
                            // If the comparison fails on one candidate, the exception is logged
                            // and the search continues with the next candidate.
                            try
                            {
                                // definitions are equal if they reference the same physical document
                                if ((superOccs.Definition).Equals(sourceCompOcc.Definition) && superOccs.Name == sourceCompOcc.Name)
                                {
                                    // definitions are the same
                                    destCompOcc = superOccs as Inventor.ComponentOccurrence;
                                    // The occurrence with that definition and name is used.
                                    break;
                                }
                            }
                            catch (Exception exc)
                            {
                                FX64_Utility.LogException(exc);
                            }
                        }

                        // When no target matches, this source occurrence is skipped without any
                        // message.
                        if (destCompOcc is not null)
                        {
                            // An existing set on the target is reused, so target attributes that
                            // the source lacks are kept. Otherwise a new set is created.
                            Inventor.AttributeSet destAttrSet = null;
                            // we found the matching componet definition
                            if (destCompOcc.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                            {
                                destAttrSet = destCompOcc.AttributeSets["FX64_Optic_Attributes"];
                            }
                            else
                            {
                                destAttrSet = destCompOcc.AttributeSets.Add("FX64_Optic_Attributes", false);
                            }

                            foreach (Inventor.Attribute attr in sourceCompOcc.AttributeSets["FX64_Optic_Attributes"])
                            {
                                // Names that already exist on the target get their value
                                // overwritten. Names that do not exist are added.
                                if (destAttrSet.NameIsUsed[attr.Name])
                                {
                                    // Strings, byte arrays and booleans are copied as they are.
                                    // Doubles and integers go through Convert. Any other value
                                    // type leaves the existing target attribute unchanged.
                                    switch (attr.ValueType)
                                    {
                                        case Inventor.ValueTypeEnum.kStringType:
                                        case Inventor.ValueTypeEnum.kByteArrayType:
                                        case Inventor.ValueTypeEnum.kBooleanType:
                                            // already used set the new value
                                            destAttrSet[attr.Name].Value = attr.Value;
                                            break;
                                        case Inventor.ValueTypeEnum.kDoubleType:
                                            destAttrSet[attr.Name].Value = Convert.ToDouble(attr.Value);
                                            break;
                                        case Inventor.ValueTypeEnum.kIntegerType:
                                            // Convert.ToInt32 throws an OverflowException for a
                                            // value outside the Int32 range. That exception goes
                                            // to the outer catch, and the dialog ends with Cancel
                                            // while the attributes written so far stay in place.
                                            destAttrSet[attr.Name].Value = Convert.ToInt32(attr.Value);
                                            break;
                                        default:
                                            break;
                                    } //end switch
                                }
                                else
                                {
                                    // A new attribute takes the source's value type as well as its
                                    // value.
                                    destAttrSet.Add(attr.Name, attr.ValueType, attr.Value);
                                }
                            }
                        }
                    }
                    else if (attributeObject is Inventor.FaceProxy)
                    {
                        // this attribute set sits on a FaceProxy
                        Inventor.FaceProxy srcFaceProxy = attributeObject as Inventor.FaceProxy;

                        // get the definition occurrence which owns the faceproxy
                        sourceCompOcc = srcFaceProxy.Parent.Parent as Inventor.ComponentOccurrence;

                        // find the matching componentDefinition in the selected occurrence
                        Inventor.ComponentOccurrence destCompOcc = null;
                        // Uses the same definition-and-name match as for occurrences, but against
                        // the occurrence that owns the face, taken from the proxy's parent's
                        // parent.
                        foreach (Inventor.ComponentOccurrence superOccs in compOcc.SubOccurrences)
                        {
                            // If the owner cast above produced null, this type test fails, so no
                            // target is found.
                            if (superOccs is Inventor.ComponentOccurrence && sourceCompOcc is Inventor.ComponentOccurrence)
                            {
                                try
                                {
                                    // definitions are equal if they reference the same physical document
                                    if ((superOccs.Definition).Equals(sourceCompOcc.Definition) && superOccs.Name == sourceCompOcc.Name)
                                    {
                                        // definitions are the same
                                        destCompOcc = superOccs;
                                        break;
                                    }
                                }
                                catch (Exception exc)
                                {
                                    FX64_Utility.LogException(exc);
                                }
                            }
                        }

                        // add the geometry proxie with the new occurrence
                        Inventor.FaceProxy destFaceProxy = null;
                        if (destCompOcc is not null)
                        {
                            // Builds a proxy for the same native face in the context of the
                            // matched target occurrence; the attributes are then written on that
                            // proxy.
                            destCompOcc.CreateGeometryProxy(srcFaceProxy.NativeObject, out object pProxy);
                            destFaceProxy = pProxy as Inventor.FaceProxy;
                        }

                        // When there is no matched occurrence or the proxy cast fails, this face
                        // is skipped.
                        if (destFaceProxy is not null)
                        {
                            // we found the matching component definition
                            Inventor.AttributeSet destAttrSet = null;
                            // Reuses or creates the set and then overwrites or adds attributes,
                            // following the same rules as the occurrence branch above.
                            if (destFaceProxy.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                            {
                                destAttrSet = destFaceProxy.AttributeSets["FX64_Optic_Attributes"];
                            }
                            else
                            {
                                destAttrSet = destFaceProxy.AttributeSets.Add("FX64_Optic_Attributes", false);
                            }

                            foreach (Inventor.Attribute attr in srcFaceProxy.AttributeSets["FX64_Optic_Attributes"])
                            {
                                if (destAttrSet.NameIsUsed[attr.Name])
                                {
                                    switch (attr.ValueType)
                                    {
                                        case Inventor.ValueTypeEnum.kStringType:
                                        case Inventor.ValueTypeEnum.kByteArrayType:
                                        case Inventor.ValueTypeEnum.kBooleanType:
                                            // already used set the new value
                                            destAttrSet[attr.Name].Value = attr.Value;
                                            break;
                                        case Inventor.ValueTypeEnum.kDoubleType:
                                            destAttrSet[attr.Name].Value = Convert.ToDouble(attr.Value);
                                            break;
                                        case Inventor.ValueTypeEnum.kIntegerType:
                                            destAttrSet[attr.Name].Value = Convert.ToInt32(attr.Value);
                                            break;
                                        default:
                                            // no default statement
                                            break;
                                    } //end switch
                                }
                                else
                                {
                                    destAttrSet.Add(attr.Name, attr.ValueType, attr.Value);
                                }
                            }
                        }
                    }
                }

                // close the form
                this.DialogResult = DialogResult.OK;
                // This point is reached only after every attribute object has been processed.
                this.Close();
                return;
            }
        }
        catch (Exception exc)
        {
            // Any exception that escapes the loops is logged and ends the dialog with Cancel.
            // Attributes already written before the failure are not undone.
            FX64_Utility.LogException(exc);
        }

        // This is also reached when the selection check fails.
        this.DialogResult = DialogResult.Cancel;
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

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSubAsmAttributes));
        this.lvwSubAssemblies = new System.Windows.Forms.ListView();
        this.clmSubAssembly = new System.Windows.Forms.ColumnHeader();
        this.lblSelect = new System.Windows.Forms.Label();
        this.cmdImport = new FX64_Controls.FX64_ButtonMiddle();
        this.cmdCancel = new FX64_Controls.FX64_ButtonMiddle();
        this.SuspendLayout();
        // 
        // lvwSubAssemblies
        // 
        this.lvwSubAssemblies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.clmSubAssembly });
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
        this.cmdImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cmdImport.Font = new System.Drawing.Font("Calibri", 8.25F);
        this.cmdImport.ForeColor = System.Drawing.SystemColors.Control;
        this.cmdImport.Image = ((System.Drawing.Image)(resources.GetObject("cmdImport.Image")));
        this.cmdImport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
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
        this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
        // 
        // cmdCancel
        // 
        this.cmdCancel.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
        this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
        this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
        this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
        this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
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
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // frmImportSubAsmAttributes
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(334, 193);
        this.Controls.Add(this.cmdImport);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.lblSelect);
        this.Controls.Add(this.lvwSubAssemblies);
        this.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
        this.Name = "frmImportSubAsmAttributes";
        this.Opacity = 0.9999999999999999D;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Import LambdaSpect Attributes";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
