/*
 * Turns the ray-tracing beams of the active assembly's selected simulation step into solid
 * geometry, one new part file per beam, each placed into that assembly. Clicking Create picks the
 * step and passes each beam to CreateLightRayPart. That method saves an empty part beside the
 * assembly and inserts it. For each display color it unions a cylinder per matching sub-ray
 * segment into one transient body and adds that body as a non-parametric base feature, colored by
 * GetColorAsset. A separately launched stopper process acts as a cancel switch, and the form's
 * location is kept through AppSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Inventor;

namespace ralneDex.Dialogs
{
    public class frmSaveRaysAsPart : FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings
    {
        public frmSaveRaysAsPart()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so it overrides the designer's near-1 opacity and
            // the form starts fully transparent.
            Opacity = 0;
            numRadius.Value = 0.01;
        }
        private Label label20;
        private FX64_Controls.FX64_NumericBox numRadius;
        private FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private FX64_Controls.FX64_ButtonMiddle cmdCreate;
        private System.ComponentModel.IContainer components = null;

        private void cmdCreate_Click(object sender, EventArgs e)
        {
            try
            {
                var asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
                // When no step is selected (-1) but the active assembly has at least one step,
                // step 0 is selected so the index used below is valid.
                if (FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm) == -1 && FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument].Count > 0)
                {
                    FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(asm, 0);
                }

                // With no steps at all the index is still -1, the lookup throws, and the catch
                // below logs it; the form closes in either case.
                var _data = FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm)];

                var parRadius = numRadius.Value;

                // Each beam gets its own call, so a step with three beams yields three separate
                // part files and occurrences.
                foreach (FX64_Beam b in _data.RaytracingData.Values)
                {
                    CreateLightRayPart(b, parRadius, FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm));
                }
            }
            catch
            {
                FX64_Utility.Log("Exception in frmSaveRaysAsPart > cmdCreate_Click");
            }

            this.Close();
        }

        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void txtRadius_TextChanged(System.Object sender, System.EventArgs e)
        {
            // Create stays enabled only while the radius text passes validation, so the handler
            // above reads a value that passed this check.
            cmdCreate.Enabled = FX64_Utility.validateNumericInput(numRadius, FX64_Utility.ForeColor);
        }

        private void CreateLightRayPart(FX64_Beam argDataSet, double Radius, int stepIndex)
        {
            // One transaction covers the whole build, so aborting it on cancel or error undoes the
            // inserted occurrence together with the other assembly edits.
            Transaction t = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LambdaSpect: Create Lightray Part");

            try
            {
                var asmDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
                if (asmDoc == null)
                    return;
                ComponentOccurrence myNewCompOcc = null;

                //Create Component part
                PartDocument myDoc = FX64_Utility.InvApp.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false) as PartDocument;
                // The name is a timestamp with milliseconds appended; dots, colons and both
                // slashes are stripped so culture-specific date and time separators cannot form
                // path characters.
                string myFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(asmDoc.FullFileName), ("LightRayPart_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToLongTimeString() + DateTime.Now.Millisecond).Replace(".", "").Replace(":", "").Replace("/", "").Replace("\\", "")) + ".ipt";
                // The part must exist on disk first because Occurrences.Add takes a file path
                // rather than a document.
                myDoc.SaveAs(myFile, false);

                // The identity matrix places the part at the assembly origin, so sub-ray vertex
                // coordinates land in assembly space unchanged.
                myNewCompOcc = asmDoc.ComponentDefinition.Occurrences.Add(myFile, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());

                //Create Base feature
                SurfaceBody aCylinder = null;
                Point OriginPoint = null;
                Point AxisPoint = null;

                TransientBRep refTransientBrep = FX64_Utility.InvApp.TransientBRep;
                SurfaceBody OnBodyDef = null;

                Dictionary<int, System.Drawing.Color> ColorList = new Dictionary<int, System.Drawing.Color>();

                // Collects every sub-ray color ID used by this beam and maps each to an RGB color
                // from its spectrum.
                foreach (int ID in argDataSet.Rays.SelectMany(ray => ray.SubRays).Select(sr => sr.SubRayColorID).Distinct().ToArray())
                {
                    ColorList.Add(ID, FX64_SpectralColor.GetColorFromSpectrum(argDataSet.SubRaySpectrums[ID]));
                }

                // Groups IDs by resulting color, so IDs whose spectra give the same RGB share one
                // body and one asset; for example, if IDs 3 and 7 both give the same color, that
                // key holds [3, 7].
                var groupedColors = ColorList.ToLookup(c => c.Value, c => c.Key) as Lookup<System.Drawing.Color, int>;
                ColorList = null;

                System.Diagnostics.Process stopCommandProcess = null;

                try
                {
                    // The stopper receives the UI language and style string and stays running
                    // until it exits or is killed below. If starting it fails, the variable stays
                    // null and the first check in the ray loop treats that as a cancel.
                    stopCommandProcess = Process.Start(new ProcessStartInfo(System.IO.Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"), Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " + FX64_Utility.BackColorStyleString)
                    {
                        UseShellExecute = false,
                        RedirectStandardInput = true
                    });
                }
                catch { }

                foreach (var color in groupedColors.Select(i => i.Key).Distinct())
                {
                    Asset colorAsset = GetColorAsset(myDoc, color);

                    // Every ray is visited once per color group, and the cancel check runs before
                    // each one.
                    for (int Ray_Nr = 0; Ray_Nr <= argDataSet.Rays.Count - 1; Ray_Nr++)
                    {
                        // A stopper that has exited counts as a cancel request: the occurrence is
                        // deleted, the part is closed and its file deleted, and the transaction is
                        // aborted.
                        if (stopCommandProcess == null || stopCommandProcess.HasExited)
                        {
                            //remove created component.
                            try
                            {
                                myNewCompOcc.Delete();
                                string createdFile = myDoc.FullFileName;
                                myDoc.Close(true);
                                System.IO.File.Delete(createdFile);
                            }
                            catch { }
                            t.Abort();
                            return;
                        }

                        for (int SubRay_Nr = 0; SubRay_Nr <= argDataSet.Rays[Ray_Nr].SubRays.Count - 1; SubRay_Nr++)
                        {
                            // Compares the sub-ray's color ID with each ID in the current group;
                            // on the first match a cylinder is built and the break below leaves
                            // this ID loop.
                            foreach (int ColorID in groupedColors[color])
                            {
                                if (argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].SubRayColorID == ColorID)
                                {
                                    // The first sub-ray of a ray that has a parent ray is never
                                    // turned into a cylinder.
                                    if (argDataSet.Rays[Ray_Nr].ParentRay != null && SubRay_Nr == 0)
                                        break;
                                    else
                                    {
                                        OriginPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].StartVertex[0], argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].StartVertex[1], argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].StartVertex[2]);
                                        AxisPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].EndVertex[0], argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].EndVertex[1], argDataSet.Rays[Ray_Nr].SubRays[SubRay_Nr].EndVertex[2]);

                                        // Builds a solid cylinder of the chosen radius along the
                                        // segment between the sub-ray's end and start vertices.
                                        aCylinder = refTransientBrep.CreateSolidCylinderCone(AxisPoint, OriginPoint, Radius, Radius, Radius);

                                        if (OnBodyDef is null)
                                        {
                                            // The first cylinder of a color becomes the
                                            // accumulator; DoBoolean unions later cylinders into
                                            // it in place.
                                            OnBodyDef = aCylinder;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                refTransientBrep.DoBoolean(OnBodyDef, aCylinder, BooleanTypeEnum.kBooleanTypeUnion);
                                            }
                                            catch
                                            {
                                                // When a union fails, the body accumulated so far is
                                                // committed as its own colored base feature, and
                                                // accumulation restarts from the failing cylinder. A
                                                // single color can therefore yield several features.
                                                var partialCollection = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Missing.Value);
                                                partialCollection.Add(OnBodyDef);

                                                var partialFeatureDefinition = (myNewCompOcc.Definition as PartComponentDefinition).Features.NonParametricBaseFeatures.CreateDefinition();
                                                partialFeatureDefinition.BRepEntities = partialCollection;
                                                partialFeatureDefinition.OutputType = BaseFeatureOutputTypeEnum.kSolidNonParametricBaseFeatureOutputType;

                                                var úberFeature = (myNewCompOcc.Definition as PartComponentDefinition).Features.NonParametricBaseFeatures.AddByDefinition(partialFeatureDefinition);
                                                if (úberFeature.Appearance.DisplayName != colorAsset.DisplayName)
                                                    úberFeature.Appearance = colorAsset;

                                                OnBodyDef = aCylinder;
                                            }
                                        }

                                        break;

                                    }
                                }
                            }
                        }
                    }

                    // The body is null when no sub-ray in the beam matched this color after the
                    // skips above, so no feature is created for it.
                    if (OnBodyDef != null)
                    {
                    var entityCollection = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Missing.Value);
                    entityCollection.Add(OnBodyDef);

                    var nonParametricBaseFeatureDefinition = (myNewCompOcc.Definition as PartComponentDefinition).Features.NonParametricBaseFeatures.CreateDefinition();
                    nonParametricBaseFeatureDefinition.BRepEntities = entityCollection;
                    nonParametricBaseFeatureDefinition.OutputType = BaseFeatureOutputTypeEnum.kSolidNonParametricBaseFeatureOutputType;

                    var ÜberFeature = (myNewCompOcc.Definition as PartComponentDefinition).Features.NonParametricBaseFeatures.AddByDefinition(nonParametricBaseFeatureDefinition);
                    if (ÜberFeature.Appearance.DisplayName != colorAsset.DisplayName)
                        ÜberFeature.Appearance = colorAsset;
                    }

                    // Cleared so the next color group starts a fresh body instead of unioning into
                    // the previous color's geometry.
                    OnBodyDef = null;
                }

                try
                {
                    // The catch covers a stopper that is null or has already exited.
                    stopCommandProcess.Kill();
                }
                catch { }
                stopCommandProcess = null;
                groupedColors = null;

                GC.Collect();

                // The part is saved before closing so the occurrence keeps the new features, and
                // the assembly is then updated before the transaction ends.
                myDoc.Save();
                myDoc.Close(false);

                asmDoc.Update2(true);
                t.End();
            }
            catch
            {
                FX64_Utility.Log("Exception in frmSaveRaysAsPart > CreateLightRayPart");
                // Any failure in the build rolls back the transaction and shows an error box. A
                // part file that was already saved is not removed on this path.
                t.Abort();
                System.Windows.Forms.MessageBox.Show("LambdaSpect failed to create a Part Component from the current set of light rays!", "LambdaSpect Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                GC.Collect();
            }
        }

        [Obsolete()]
        private Inventor.RenderStyle GetInventorRenderStyleFromColor(Inventor.PartDocument doc, System.Drawing.Color InputColor)
        {
            Inventor.RenderStyle ReturnRenderStyle = null;
            System.Text.StringBuilder RenderStyleName = new System.Text.StringBuilder();

            // The style name is the three zero-padded RGB components, e.g. (255, 128, 0) gives
            // "255128000", so equal colors reuse one style.
            RenderStyleName.Append(string.Format("{0:000}", InputColor.R));
            RenderStyleName.Append(string.Format("{0:000}", InputColor.G));
            RenderStyleName.Append(string.Format("{0:000}", InputColor.B));

            Byte Red = Convert.ToByte(InputColor.R);
            Byte Green = Convert.ToByte(InputColor.G);
            Byte Blue = Convert.ToByte(InputColor.B);

            string renderStyleKey = RenderStyleName.ToString();

            try
            {
                ReturnRenderStyle = doc.RenderStyles[renderStyleKey];
            }
            catch
            {
                FX64_Utility.Log("Exception in frmSaveRaysAsPart > GetInventorRenderStyleFromColor");
                ReturnRenderStyle = null;
            }

            // A new style is created only when the lookup failed. It shows the input color as
            // emissive and sets ambient, specular and diffuse to black, with full opacity.
            if ((ReturnRenderStyle is null))
            {
                ReturnRenderStyle = doc.RenderStyles.Add(renderStyleKey); //Create new render style
                ReturnRenderStyle.SetAmbientColor(0, 0, 0);
                ReturnRenderStyle.SetSpecularColor(0, 0, 0);
                ReturnRenderStyle.SetDiffuseColor(0, 0, 0);
                ReturnRenderStyle.SetEmissiveColor(Red, Green, Blue);
                ReturnRenderStyle.Refraction = 0.0;
                ReturnRenderStyle.Reflectivity = 0.0;
                ReturnRenderStyle.Opacity = 1.0;
            }

            return ReturnRenderStyle;
        }

        /// <summary>
        /// Uses the same RGB naming as the style method, e.g. (12, 200, 5) gives "012200005". It
        /// returns the document's existing asset of that name if the indexer finds one, and returns
        /// null when there is no document.
        /// </summary>
        private static Asset GetColorAsset(PartDocument parentDoc, System.Drawing.Color color)
        {
            if (parentDoc == null)
                return null;

            string AssetName = string.Format("{0:000}", color.R) + string.Format("{0:000}", color.G) + string.Format("{0:000}", color.B);

            Asset returnRenderStyle = null;
            try
            {
                returnRenderStyle = parentDoc.Assets[AssetName];
                return returnRenderStyle;
            }
            catch { }

            // Otherwise it creates a Generic material asset named after the color, sets its
            // diffuse color to the RGB value at alpha 1.0, and zeroes reflectivity at 0 and 90
            // degrees.
            returnRenderStyle = parentDoc.Assets.Add(AssetTypeEnum.kAssetTypeMaterial, "Generic", AssetName, AssetName); // Create new material asset
            TransientObjects TraObj = FX64_Utility.InvApp.TransientObjects;

            var ColorValue = (ColorAssetValue)returnRenderStyle["generic_diffuse"];
            ColorValue.Value = TraObj.CreateColor(color.R, color.G, color.B, 1.0);

            var reflectValue = (FloatAssetValue)returnRenderStyle["generic_reflectivity_at_0deg"];
            reflectValue.Value = 0.0;
            reflectValue = (FloatAssetValue)returnRenderStyle["generic_reflectivity_at_90deg"];
            reflectValue.Value = 0.0;

            return returnRenderStyle;
        }


        /// <summary>
        /// Saving and loading each use a new AppSettings instance and store only the form's
        /// location.
        /// </summary>
        public void SaveSettings()
        {
            var _Settings = new AppSettings();
            _Settings.Settings.frmSaveRayAsPart = this.Location;
            _Settings.Save();
        }

        public void LoadSettings()
        {
            var _Settings = new AppSettings();
            // The stored location goes through ValidateLocation before it is applied to the form.
            this.Location = AppSettings.ValidateLocation(_Settings.Settings.frmSaveRayAsPart);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container; the controls belong to the form's Controls
            // collection, which the base Dispose handles.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The radius box turns off its min/max limits, and its TextChanged event
        /// drives the Create button's enabled state.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSaveRaysAsPart));
            this.label20 = new System.Windows.Forms.Label();
            this.numRadius = new FX64_Controls.FX64_NumericBox();
            this.cmdCancel = new FX64_Controls.FX64_ButtonMiddle();
            this.cmdCreate = new FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label20.Name = "label20";
            // 
            // numRadius
            // 
            this.numRadius.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.numRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numRadius, "numRadius");
            this.numRadius.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.numRadius.IsInteger = false;
            this.numRadius.MaxValue = 0D;
            this.numRadius.MinValue = 0D;
            this.numRadius.Name = "numRadius";
            this.numRadius.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numRadius.Precision = 12;
            this.numRadius.StaticColor = false;
            this.numRadius.UseMinMaxValue = false;
            this.numRadius.Value = 0.01D;
            this.numRadius.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.numRadius.TextChanged += new System.EventHandler(this.txtRadius_TextChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdCreate
            // 
            this.cmdCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.cmdCreate, "cmdCreate");
            this.cmdCreate.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCreate.Name = "cmdCreate";
            this.cmdCreate.Selected = false;
            this.cmdCreate.SuppressInventorSelectSetChanges = true;
            this.cmdCreate.Click += new System.EventHandler(this.cmdCreate_Click);
            // 
            // frmSaveRaysAsPart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdCreate);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.numRadius);
            this.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.Name = "frmSaveRaysAsPart";
            this.Opacity = 0.9999999999999999D;
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
