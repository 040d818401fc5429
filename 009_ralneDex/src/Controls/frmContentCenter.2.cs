/*
 * Inserts a new optical component or light source into the active assembly, based on the type
 * chosen in this content-center form. It opens one transaction on the active document, saves the
 * current placement matrix, glass, name and optional coating from the form's controls, and then
 * picks a template file by _occType. It creates the part or subassembly occurrence and writes the
 * resulting file name back into txtName. After creation it refreshes the browser dialog and
 * selects the new item, either in Inventor or in the tree view, depending on the general settings.
 * The transaction is ended on success and aborted on any exception or early return.
 */
using System;
using System.IO;
using System.Linq;
using Inventor;
using ralneDex.FX64_Controls;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using Path = System.IO.Path;
using Environment = System.Environment;

namespace ralneDex.Controls;

public partial class frmContentCenter : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
{
    
    
    #region insert Occurrence
    /// <summary>
    /// Runs the whole insert in one pass: it shows the browser, opens the transaction, checks that
    /// the assembly is saved, builds the coating, creates the occurrence for _occType, refreshes
    /// and selects in the browser, and then ends the transaction; _templateFileName and _occurrence
    /// are overwritten on each call.
    /// </summary>
    private void cmdInsertNew_Click(object sender, EventArgs e)
	{
		FX64_Utility.Log("cmdInsertNew_Click");

		//show browser if hidden
		FX64_Utility.LambdaSpectApplication.OpenBrowser();
		// The browser is opened and shown before any geometry is created; the refresh and
		// selection steps near the end still check BrowserDialog and ShownBrowser for null before
		// using them.
		FX64_Utility.LambdaSpectApplication.ShowBrowser();

        FX64_Utility.Log("start Transaction: LS Insert Occurrence");
        #region Transaction
        // Every model change made below is grouped under this one named transaction. It must be
        // closed exactly once, either by End on success or by Abort on failure, and
        // transactionClosed records which of these has happened.
        Inventor.Transaction ASMOccAdd = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Insert Occurrence");
		FX64_Utility.Log("TemplateFolder: " + FX64_Utility.TemplateFolder);
		// Stays false on the early returns for an unsaved assembly or a missing template, so the
		// finally block aborts the transaction in those cases too and nothing partial is kept.
		bool transactionClosed = false;
		try
		{      
            // An assembly that has never been saved has an empty FullFileName; insertion then
            // stops with a localized error, because the new part files are created relative to the
            // saved assembly.
            Inventor.AssemblyDocument asmDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
			//check for document save
			if (asmDoc.FullFileName == "")
			{
				// The localized message is formatted with two line breaks as its single argument,
				// so the text can split into paragraphs.
				System.Windows.Forms.MessageBox.Show(String.Format(FX64_Utility.LambdaSpectApplication.rm.GetString("msgAssemblyNotSaved"), Environment.NewLine + Environment.NewLine), "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				// Returning here skips End, so the finally block aborts the still-open
				// transaction.
				return;
			}
			FX64_Utility.Log("asmDoc.FullFileName" + asmDoc.FullFileName);


			//create coating variable - null is default and valid and only overwritten when save is checked 
			OpticData.FX64_Coating selectedCoating = null;
			// A coating is built only when the coating panel is visible and its checkbox is
			// checked; in every other case null is passed on, which CreateNewOccurrence receives
			// as no coating.
			if (pnlCoating.Visible && chkCoating.Checked)
			{
                if (radAdvancedCoating.Checked)
                {
                    // The as-cast leaves selectedCoating null when nothing is selected in the
                    // combo, so the occurrence is then created without a coating.
                    selectedCoating = cmbSelectedCoating.SelectedItem as OpticData.FX64_Coating;
                }
                else if (radSimpleCoating.Checked)
                {
                    // Simple mode builds an ad-hoc coating from the reflection and absorption
                    // fields instead of a stored one.
                    selectedCoating = new OpticData.FX64_Coating(txtReflection.Value, txtAbsorption.Value);
                }
			}

            if(selectedCoating != null)
            {
                FX64_Utility.Log("selectedCoating: " + selectedCoating.CoatingName);
            }

			// Each case follows the same steps: combine the template folder with a fixed template
			// file, stop if it is missing, create the occurrence from the current parameter panel,
			// and set txtName. A value of _occType that matches no case creates nothing but still
			// reaches the refresh and End below.
			switch (_occType)
			{
				case "LS_DetectorSpherical":
					{
						// MissingTemplate returning true ends the handler before any occurrence is
						// created, and the transaction is aborted in finally.
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "DetectorSpherical.ipt");
						if (MissingTemplate(_templateFileName)) return;
						// The current control is cast to FX64_IControlParameters so its parameter
						// values drive the template; the glass name comes from the combo's text,
						// not its selected item.
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_DetectorSpherical", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							// The name shown is the created part's file name without extension;
							// for example, a FullFileName ending in Parts\Lens1.ipt gives Lens1.
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							// When creation returns no occurrence, the type's default label is
							// restored in the name box instead.
							txtName.Text = "Detector Spherical";
						}
						break;
					}
				case "LS_DetectorPlanar":
					{
                        FX64_Utility.Log("_occType LS_DetectorPlanar");
						// The planar detector always gets "Air" as its material, whatever glass is
						// selected in the combo.
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Detector.ipt");
						if (MissingTemplate(_templateFileName)) return;
                        FX64_Utility.Log("_templateFileName: " + _templateFileName); 									
						FX64_Utility.Log("call method CreateNewOccurrence");
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, "Air", _templateFileName, "LS_DetectorPlanar", txtName.Text, GetTransformationMatrix(), selectedCoating); 
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Detector";
                        }
                        FX64_Utility.Log("txtName.Text:" + txtName.Text); 
						// The first two parameters of the detector panel are compared; AdjustImage
						// runs only when their values differ, so equal values leave the created
						// detector image unchanged.
						var dectectorControl = (currentControl as FX64_IControlParameters).ControlParameters[0];
						var ditherControl = (currentControl as FX64_IControlParameters).ControlParameters[1];
						if (dectectorControl.Value != ditherControl.Value)
						{
							FX64_Utility.Log("call method AdjustImage");
						    FX64_DetectorPlanar.AdjustImage(_occurrence, dectectorControl, ditherControl);
						}
						break;
					}
				case "LS_Template_round":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "CustomLightSource_round.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_Template_round", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "CustomLightSource_round";
						}
						break;
					}
				case "LS_Template_rect":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "CustomLightSource_rect.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_Template_rect", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "CustomLightSource_rect";
						}
                        // After a rectangular custom light source is inserted, the current
                        // rays-per-square-millimetre value from the simulation settings is applied
                        // again through ApplyRayDensityToLightSources.
                        FX64_Utility.ApplyRayDensityToLightSources(FX64_Utility.LambdaSpectApplication.SimulationSettings.RaysPerSquareMM);
						break;
					}
				case "XCube":
					{
						// The XCube template is an assembly in its own subfolder, so it is
						// inserted as a subassembly through CreateNewSubAssembly, which takes no
						// coating argument.
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "XCube\\XCube.iam");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewSubAssembly(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "XCube", txtName.Text, GetTransformationMatrix());
						if (Occurrence != null)
						{
							// The definition document is an assembly here, so the cast is to
							// AssemblyDocument rather than PartDocument.
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as AssemblyDocument).FullFileName);
						}
						else
						{
							txtName.Text = "XCube";
						}
						break;
					}
				case "Asphere_simple_convex":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Simple Asphere.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_simple_convex", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Asphere_simple_convex";
						}
						break;
					}
				case "Asphere_simple_biconvex":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Biconvex Asphere.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_simple_biconvex", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Asphere_simple_biconvex";
						}
						break;
					}
				case "Asphere_complex":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Complex Asphere.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_complex", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Asphere_complex";
						}
						break;
					}
				case "Biconcave":
					{
						//// ist die Datei auch vorhanden?
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "bikonkav.ipt");
						// Spherical lens templates use their own file names, but the creation and
						// naming steps match the earlier cases.
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconcave", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Biconcave";
						}
						break;
					}
				case "Biconvex":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "bikonvex.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconvex", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Biconvex";
						}
						break;
					}
				case "Meniscus":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "meniskus.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Meniscus", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Meniscus";
						}
						break;
					}
				case "Convex":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Konvex.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Convex", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Convex";
						}
						break;
					}
				case "Concave":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Konkav.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Concave", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Concave";
						}
						break;
					}
				case "Biconcave_Cylinder":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "bikonkav_zylinder.ipt");
						// The cylinder variants are separate templates with the same creation and
						// naming steps as the spherical lenses above.
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconcave_Cylinder", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Biconcave_Cylinder";
						}
						break;
					}
				case "Biconvex_Cylinder":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "bikonvex_zylinder.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconvex_Cylinder", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Biconvex_Cylinder";
						}
						break;
					}
				case "Meniscus_Cylinder":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "meniskus_zylinder.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Meniscus_Cylinder", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Meniscus_Cylinder";
						}
						break;
					}
				case "Convex_Cylinder":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Konvex_zylinder.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Convex_Cylinder", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Convex_Cylinder";
						}
						break;
					}
				case "Concave_Cylinder":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Konkav_zylinder.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Concave_Cylinder", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Concave_Cylinder";
						}
						break;
					}
				case "Plate":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Plate.ipt");
						if (MissingTemplate(_templateFileName)) return;
						// Plates, blocks, lens arrays, prisms, reflectors and gratings all pass
						// the selected glass and coating in the same way as the lenses.
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Plate", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Plate";
						}
						break;
					}
				case "Block":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Block.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Block", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Block";
						}
						break;
					}
				case "LensArray_Rect":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "LensArray_Rect.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LensArray_Rect", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "LensArray_Rect";
						}
						break;
					}
				case "Prism":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "prism.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Prism", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Prism";
						}
						break;
					}
				case "Pentaprism":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "pentaprism.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Pentaprism", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Pentaprism";
						}
						break;
					}
				case "Parabola":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Parabel.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Parabola", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Parabola";
						}
						break;
					}
				case "OffAxisParabola":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "OffAxisReflector.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "OffAxisParabola", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "OffAxisParabola";
						}
						break;
					}
				case "Ellipse":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "ellipsoid.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Ellipse", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Ellipse";
						}
						break;
					}
				case "IESLightSource":
					{
						//// ist die Vorlage vorhanden?
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "IES_Basefile.ipt");
						if (MissingTemplate(_templateFileName)) return;
						// The IES branch does not use CreateNewOccurrence. The IES form reads the
						// photometric file and builds the light source itself, and txtName is not
						// updated afterwards.
						var iesPanel = currentControl as FX64_IESLightSource;
						var iesForm = new IES.frmIES();
						// The file path is the IES folder from the application settings plus the
						// combo text and ".ies"; for example, a selection of Lamp01 reads
						// IESFolder\Lamp01.ies.
						iesForm.ReadIES_File(Path.Combine(new AppSettings().Settings.IESFolder, iesPanel.cmbSelectedIESFiles.Text + ".ies"));
						// Passes the panel's spectrum and planes, the active assembly's component
						// definition as the insertion target, the placement matrix, false for the
						// boolean flag, and the IES template.
						_occurrence = iesForm.CreateLightSource(txtName.Text, iesPanel.SelectedSpectrum, (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition, GetTransformationMatrix(), iesPanel.SelectedPlanes, false, _templateFileName);
						// Hands the new occurrence back to the IES panel so the panel refers to
						// the inserted source.
						iesPanel.SetSource(_occurrence);
						break;
					}
				case "ImageSource":
					{
						//// ist die Vorlage vorhanden?
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "ImageLightSource.ipt");
						if (MissingTemplate(_templateFileName)) return;
						// The image light source is created like a normal part, and the image path
						// is then read back from the template's own sketch.
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "ImageSource", txtName.Text, GetTransformationMatrix(), selectedCoating);
						try
						{
							// Reads the file behind the sketch image "SourceImage" in the sketch
							// "ImageLightsource"; any failure on this lookup is only logged, so
							// insertion continues without updating the panel.
							string imagePath = (_occurrence.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages["SourceImage"].ReferencedFileDescriptor.FileDescriptor.FullFileName;
							// An empty path leaves the panel's current image path untouched.
							if (imagePath != "")
							{
								(currentControl as FX64_ImageLightSource).SelectedImagePath = imagePath;
							}
						}
						catch (Exception exception)
						{
							FX64_Utility.LogException(exception, "cmdInsertNew_Click");
						}
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "ImageSource";
						}
						break;
					}
				case "RayLightSource":
					{
						//// ist die Vorlage vorhanden?
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Ray_Basefile.ipt");
						if (MissingTemplate(_templateFileName)) return;
						// The ray-file branch builds its source through RayFile from the path
						// typed in the panel and stores the result on the panel; txtName keeps
						// whatever the user entered.
						var RayPanel = currentControl as FX64_RayLightSource;
						var RayForm = new RayFile();
						_occurrence = RayForm.CreateLghtSource(txtName.Text, RayPanel.txtRayFilePath.Text, _templateFileName, GetTransformationMatrix());
						RayPanel.Occurrence = _occurrence;
						break;
					}
				case "SunLightSource":
					{
						//// ist die Vorlage vorhanden?
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Sun_Basefile.ipt");
						if (MissingTemplate(_templateFileName)) return;
						var SunPanel = currentControl as FX64_SunLightSource;
						// These Convert calls parse the panel's text with the current culture;
						// text that cannot be parsed throws, which reaches the outer catch and
						// aborts the transaction.
						double interval = Convert.ToDouble(SunPanel.txtInterval.Text);
						double latitude = Convert.ToDouble(SunPanel.txtLatitude.Text);
						double longitude = Convert.ToDouble(SunPanel.txtLongitude.Text);
						// Hour, minute and second fields are added as separate spans; for example,
						// 13, 30 and 15 give 13:30:15.
						var timeSpan = TimeSpan.FromHours(Convert.ToDouble(SunPanel.txtHourOfDay.Text)) + TimeSpan.FromMinutes(Convert.ToDouble(SunPanel.txtMinute.Text)) + TimeSpan.FromSeconds(Convert.ToDouble(SunPanel.txtSecond.Text));
						// The parsed day is combined with that span, so a date-only text at
						// midnight plus 13:30:15 gives that day at 13:30:15.
						var date = Convert.ToDateTime(SunPanel.txtDayOfYear.Text) + timeSpan;
						// New sun sources are always saved with light rendering switched off.
						bool lightRendering = false;
						// The sun is created with "-" as glass and the fixed name "Sun Light
						// Source", so the name typed in txtName is not used here.
						_occurrence = FX64_Utility.CreateNewOccurrence(SunPanel, "-", _templateFileName, "SunLightSource", "Sun Light Source", GetTransformationMatrix(), selectedCoating);
						// After naming, a temporary FX64_SunLightSource is used only to carry
						// values: its nested initializer fills the existing LightSourceSun object,
						// and SaveDataToOccurrence writes those values into the new occurrence.
						// The spectrum is looked up by exact name with First, which throws when no
						// spectrum has that name, and that throw aborts the transaction.
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "SunLightSource";
						}
						//// Save & Restore new Occurrence only onCreate
						_ = new FX64_SunLightSource
						{
							Occurrence = _occurrence,
							LightSourceSun =
							{
								LightSourceOccurrence = _occurrence,
								Interval = interval,
								Latitude = latitude,
								Longitude = longitude,
								Date = date,
								TimeZone = (TimeZoneInfo)SunPanel.cmbTimeZone.SelectedItem,
								LightRendering = lightRendering,
								SunSpectrum = FX64_Utility.Spectrums.First(spc => spc.Name.Equals("CIE ralnedexnt D65"))
							}
						}.LightSourceSun.SaveDataToOccurrence();
						break;
					}
				case "Grating":
					{
						_templateFileName = Path.Combine(FX64_Utility.TemplateFolder, "Grating.ipt");
						if (MissingTemplate(_templateFileName)) return;
						_occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Grating", txtName.Text, GetTransformationMatrix(), selectedCoating);
						if (Occurrence != null)
						{
							txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
						}
						else
						{
							txtName.Text = "Grating";
						}
						break;
					}
            }
			// The browser is refreshed only when its dialog exists: saving and then reloading its
			// document data rebuilds the list from the document, which now contains the new
			// occurrence.
			if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
			{
                FX64_Utility.Log("Save & Load Browser to update");
				FX64_Utility.LambdaSpectApplication.BrowserDialog.SaveDocumentData();
				FX64_Utility.LambdaSpectApplication.BrowserDialog.LoadDocumentData();
				// With this selection behavior, the new occurrence is selected in Inventor's
				// select set; a failure there is only logged and does not abort the insert.
				if (FX64_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedInventorOccurrence)
				{
                    FX64_Utility.Log("Select newly inserted item");
					try
					{
						FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(Occurrence);
					}
					catch (Exception exception2)
					{
						FX64_Utility.LogException(exception2, "cmdInsertNew_Click");
					}
				}
                FX64_Utility.Log("Browser Update done");
            }
			// Tree-view selection needs both a shown browser and the TreeviewItem behavior; the
			// new item is found by comparing each browser item's InventorObject with the
			// occurrence.
			if (FX64_Utility.LambdaSpectApplication.ShownBrowser != null && FX64_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.TreeviewItem)
			{
				try
				{
					// Light-source types have their own browser folders; every other type falls
					// under the content-center folder.
					FX64_TreeViewFolder.OpticDataTypesEnum opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter;
					switch (_occType)
					{
						case "IESLightSource":
							opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES;
							break;
						case "RayLightSource":
							opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceRay;
							break;
						case "ImageSource":
							opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage;
							break;
						case "SunLightSource":
							opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun;
							break;
						default:
							opticDataType = FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter;
							break;
					}
					FX64_TreeViewItem treeViewItem = null;
					if (opticDataType == FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter)
					{
						// Content-center entries sit one level deeper (folder, then item, then
						// sub-item), so sub-items are flattened and both the parent item and the
						// folder are expanded. When no item matches, the exception raised by the
						// following lines is caught and logged, and the transaction still ends
						// normally.
						treeViewItem = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[opticDataType].Items.SelectMany((FX64_TreeViewItem item) => item.SubItems).FirstOrDefault(subitem => (subitem.Tag as FX64_OpticalBrowserItem).InventorObject == Occurrence);
						(treeViewItem.Parent as FX64_TreeViewItem).Expanded = true;
						(treeViewItem.Parent.Parent as FX64_TreeViewFolder).Expanded = true;
					}
					else
					{
						// Light sources are direct children of their folder, so only that folder
						// needs expanding.
						treeViewItem = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[opticDataType].Items.FirstOrDefault((FX64_TreeViewItem item) => (item.Tag as FX64_OpticalBrowserItem).InventorObject == Occurrence);
						(treeViewItem.Parent as FX64_TreeViewFolder).Expanded = true;
					}
					// The current dialog is closed before the item is marked preselected, and the
					// tree is then invalidated so it repaints with the new state.
					FX64_Utility.CloseCurrentDialog();
					treeViewItem.PreSelected = true;
					FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Invalidate();
				}
				catch (Exception exception3)
				{
					FX64_Utility.Log("Exception in Browser Item Selection code: " + exception3);
				}
            }
            FX64_Utility.Log("Insert Occurrence - Transaction Finished");
            // Commits all changes as one undo step; the flag then stops finally from aborting a
            // transaction that has already ended.
            ASMOccAdd.End();
            transactionClosed = true;
		}
		catch (Exception exception4)
		{
			// Any exception during insertion rolls back every change made so far; setting the flag
			// first keeps finally from calling Abort a second time.
			FX64_Utility.Log("Exception in Insert Occurrence - Transaction aborted: " + exception4);
			transactionClosed = true;
			ASMOccAdd.Abort();
		}
		finally
		{
			// Reached with the flag still false only through an early return, so the transaction
			// that is still open is aborted.
			if (!transactionClosed)
				ASMOccAdd.Abort();
		}
		#endregion Transaction
	}

    #endregion


}
