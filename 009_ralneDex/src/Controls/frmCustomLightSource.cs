/*
 * Edits one custom light source attached to an Inventor component occurrence: its spectrum (a
 * listed spectrum or a single wavelength), power in watt or lumen, divergence, angular
 * distribution, ray count and debug ray pattern. The occurrence constructor wraps the occurrence
 * in FX64_LightSourceCustom and FillControls copies its state into the controls. Each control
 * event writes to the light beam and calls SaveValues, which stores the data on the occurrence and
 * copies it to pattern elements. bInitializingValues stays true until the Load event, so events
 * raised while controls are filled change nothing on the occurrence. DisplayTotalRays reads ray
 * counts back from occurrence attributes and shows CPU and GPU totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Timer = System.Windows.Forms.Timer;

namespace ralneDex.Controls
{
	public class frmCustomLightSource : FX64_Controls.FX64_WindowsForm, Classes.Interfaces.FX64_ILightSourceControl, FX64_ILocalizable, FX64_IFormWithSettings
	{

		
		#region " Lokale Variablen "

		/// <summary>
		/// Set true for the whole of FillControls so DisplayTotalRays returns at once while control
		/// change events fire; FillControls clears it and then calls DisplayTotalRays a single
		/// time.
		/// </summary>
		private bool bSkipTotalRayCalculation = false;
		private FX64_LightSourceCustom _selectedLightSource;
		/// <summary>
		/// Set after the first MaxNumberMessage call, so the message box appears at most once per
		/// form.
		/// </summary>
		private bool bOnce;
		/// <summary>
		/// Holds the first Inventor selection during SaveValues so it can be selected again if the
		/// save left the selection set empty.
		/// </summary>
		private object selectedComponent;
		/// <summary>
		/// Spectrum picked in the combo box; SetIntensity and SaveValues use it when optMono is not
		/// checked.
		/// </summary>
		private OpticData.FX64_Spectrum _selectedSpectrum;
		/// <summary>
		/// Spectrum built from the wavelength box; used instead of _selectedSpectrum when optMono
		/// is checked.
		/// </summary>
		private OpticData.FX64_Spectrum _selectedMonoSpectrum;
        #endregion
        #region " Eigenschaften "

        public FX64_LightSourceCustom SelectedLightSource
        {
            get
            {
                return _selectedLightSource;
            }
            set
            {
                _selectedLightSource = value;
            }
        }
		/// <summary>
		/// Starts true and is set false only by the Load handler (SetAreaDensity raises it
		/// briefly). While true, SaveValues does nothing, txtTotalRays_TextChanged writes no
		/// attributes and DisplayTotalRays skips the simulation settings update.
		/// </summary>
		internal bool bInitializingValues = true;

		#endregion
		#region " Konstruktoren "

		/// <summary>
		/// Builds the controls and the spectrum list but sets no light source, so
		/// SelectedLightSource stays null and SetSpectrum only draws the chart.
		/// </summary>
		public frmCustomLightSource()
		{
			try
			{

				// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
				InitializeComponent();
				// Das Iniz(x) muss nach dem Aufruf InitializeComponent() ausgeführt werden.
				
				this.Opacity = 0.0d;

				
				// Must follow InitializeComponent because it fills cmbSelectedSpectrum and
				// txtWavelength, which that call creates.
				this.FillSpectrumComboBox();
				
			}
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl ctor");
			}
		}

		/// <summary>
		/// Called from the Load handler; gives five section heading labels the browser highlight
		/// color.
		/// </summary>
		private void SetColorToForm()
		{
			labSpectrum.ForeColor = FX64_Utility.BrowserHighLightColor;
			labDeviation.ForeColor = FX64_Utility.BrowserHighLightColor;
			labRaysDistribution.ForeColor = FX64_Utility.BrowserHighLightColor;
			labRaysDensity.ForeColor = FX64_Utility.BrowserHighLightColor;
			labDebugRays.ForeColor = FX64_Utility.BrowserHighLightColor;
		}

		/// <summary>
		/// Each stage has its own try block, so a failure in InitializeComponent is logged and
		/// loading the light source is still attempted.
		/// </summary>
		public frmCustomLightSource(Inventor.ComponentOccurrence Data)
		{
			
			long i = DateTime.Now.Ticks;
			FX64_Utility.Log("frmCustomLightSource ctor");

			try
			{

				// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
				InitializeComponent();
				// Das Iniz(x) muss nach dem Aufruf InitializeComponent() ausgeführt werden.
				
				Opacity = 0.0d;
			}
			catch (Exception exp)
			{
				FX64_Utility.Log("Exception in FX64_LightSourceControl ctor (InitializeComponent): " + exp.ToString());
			}

			try
			{
				// The combo must be filled before FillControls, because the SelectedSpectrum
				// setter can only pick a spectrum that is already listed. SelectedLightSource is
				// still null here, so the combo's selection event only draws the chart.
				this.FillSpectrumComboBox();
				SelectedLightSource = new FX64_LightSourceCustom(Data);
				FillControls(SelectedLightSource);
			}
			catch (Exception exp)
			{
				FX64_Utility.Log("Exception in FX64_LightSourceControl ctor (Fill/SelectedLightSource): " + exp.ToString());
			}
            FX64_Utility.LambdaSpectApplication.SpectrumListChanged += LambdaSpectApplication_SpectrumListChanged;
            
        }
        private void LambdaSpectApplication_SpectrumListChanged()
        {

        }


		
		#endregion
		/// <summary>
		/// The parameter hides the property of the same name. The whole method runs with the
		/// total-ray display turned off, and DisplayTotalRays runs once at the end.
		/// </summary>
		internal void FillControls(FX64_LightSourceCustom SelectedLightSource)
		{
			DateTime dtStart = DateTime.Now;
			long i = dtStart.Ticks;
			bSkipTotalRayCalculation = true;
			// Clears all three radios first; any type other than ISOTROPIC or GAUSSIAN is shown as
			// Lambertian.
			radLambertian.Checked = radIsotropic.Checked = radGaussian.Checked = false;
			switch (SelectedLightSource.DirType)
			{
				case RayTracerOpenCL.oclLightDistributionType.ISOTROPIC:
					radIsotropic.Checked = true;
					break;
				case RayTracerOpenCL.oclLightDistributionType.GAUSSIAN:
					radGaussian.Checked = true;
					break;
				default:
					radLambertian.Checked = true;
					break;
			}

			// In area density mode the box shows first light face area × RaysPerMM2 × 100;
			// Inventor reports areas in cm², so ×100 gives mm². For example 2.5 cm² at 4 rays/mm²
			// shows 1000. Only LightFaces[0] is used here, while GetTotalRayCount sums every
			// active face.
			var rays = SelectedLightSource.LightBeam.DensityType == FX64_Beam.DensityEnum.Area
				? Convert.ToInt64(SelectedLightSource.LightFaces[0].Evaluator.Area *
								  SelectedLightSource.LightBeam.RaysPerMM2 * 100)
				: SelectedLightSource.LightBeam.TotalRays;
			txtTotalRays.Value = rays;
			// Any debug type not listed falls back to the Face radio.
			switch (SelectedLightSource.LightBeam.DebugRayType)
			{
				case FX64_Beam.DebugRayEnum.LineX:
					radLineX.Checked = true;
					break;
				case FX64_Beam.DebugRayEnum.LineY:
					radLineY.Checked = true;
					break;
				case FX64_Beam.DebugRayEnum.Edge:
					radEdge.Checked = true;
					break;
				case FX64_Beam.DebugRayEnum.Point:
					radCenterPoint.Checked = true;
					break;
				default:
					radArea.Checked = true;
					break;
			}

			radRadialDeviation.Checked = radXYDeviation.Checked = false;
			// Any deviation type other than RadialDeviation is shown as rectangular.
			radRadialDeviation.Checked = SelectedLightSource.LightBeam.DeviationType ==
										 FX64_Beam.DeviationTypeEnum.RadialDeviation;
			radXYDeviation.Checked = !radRadialDeviation.Checked;
			txtSquareX.Value = SelectedLightSource.LightBeam.DeviationAngleX;
			txtSquareY.Value = SelectedLightSource.LightBeam.DeviationAngleY;

			// With no initial spectrum, the spectrum controls keep their designer and combo
			// defaults.
			if (SelectedLightSource.LightBeam.InitialSpectrum != null)
			{
				if (SelectedLightSource.LightBeam.InitialSpectrum.SpectrumType ==
					OpticData.FX64_Spectrum.eSpectrumType.monochromatic)
				{
					// The wavelength is set before optMono is checked, because checking it runs
					// PolyMono_CheckedChanged, which builds the mono spectrum from this box.
					txtWavelength.Value = SelectedLightSource.LightBeam.InitialSpectrum.GetSingleWaveLength();
					optMono.Checked = true;
				}
				else
				{
					// Goes through the setter, which matches the spectrum in the combo by
					// reference or, failing that, by name.
					this.SelectedSpectrum = SelectedLightSource.LightBeam.InitialSpectrum;
				}
			}

			txtIntensityWatt.Value = (double)SelectedLightSource.LightBeam.Intensity;
			// Checking these radios raises radIntensity_CheckedChanged; its SaveValues call does
			// nothing while initializing.
			radWatt.Checked = SelectedLightSource.bIntensityInWatt;
			radLumen.Checked = !SelectedLightSource.bIntensityInWatt;

			bSkipTotalRayCalculation = false;
			this.DisplayTotalRays();

		}


		
		/// <summary>
		/// Editing the box always switches the occurrence to per-face mode: DensityType 0 is the
		/// branch GetTotalRayCount treats as rays on each face. The beam value is updated even
		/// during initialization; the attributes and pattern copies are written only afterwards.
		/// </summary>
		private void txtTotalRays_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (FX64_Utility.bTrialLicence)
				{
					CheckTrialMaxNumberRays(sender as FX64_Controls.FX64_NumericBox);
				}
				if (!bInitializingValues)
				{
					SelectedLightSource.LightSourceOccurrence.SetAttribute("FX64_LightSource_DensityType", 0.0d, Inventor.ValueTypeEnum.kDoubleType);
					SelectedLightSource.LightSourceOccurrence.SetAttribute("FX64_LightSource_TotalRays", txtTotalRays.Value, Inventor.ValueTypeEnum.kDoubleType);
				}
				SelectedLightSource.LightBeam.TotalRays = txtTotalRays.Value;
				if (!bInitializingValues && SelectedLightSource.LightSourceOccurrence.IsPatternElement)
				{
					// Pattern copying is controlled by two separate settings, and each one
					// triggers its own CopyLightsourceAttributesToPattern call with a different
					// flag.
					if (FX64_Utility.LambdaSpectApplication.SimulationSettings.CopyToAllPatternOccurrences)
						Treeview.FX64_TreeViewItem.CopyLightsourceAttributesToPattern(
							SelectedLightSource.LightSourceOccurrence, false);
					if (FX64_Utility.LambdaSpectApplication.SimulationSettings.CopyToPatternLS)
						Treeview.FX64_TreeViewItem.CopyLightsourceAttributesToPattern(
							SelectedLightSource.LightSourceOccurrence, true);
				}
				DisplayTotalRays();
			}
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl txtToleranceValue_TextChanged");
			}
		}

		private void CheckTrialMaxNumberRays(FX64_Controls.FX64_NumericBox inputText)
		{
        }

		/// <summary>
		/// Picks the German text when the language is "Deutsch", otherwise a translated English
		/// text. bOnce is set on every call, so only the first call shows a box.
		/// </summary>
		private void MaxNumberMessage()
		{
			if (!bOnce)
			{
				string message = "";
				if (FX64_Utility.Language == "Deutsch")
				{
					message = "In der Demoversion sind nur maximal 100 Strahlen erlaubt!";
				}
				else
				{
						message = Lang.Tr("The trial version is limited to 100 rays!");
				}
				MessageBox.Show(message, Lang.Tr("LambdaSpect Trial"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			bOnce = true;
		}


		
        /// <summary>
        /// save GUI-Values in Data object
        /// </summary>
        private void SaveValues()
		{
			
			// Does nothing while values are being loaded, so filling controls never writes back to
			// the occurrence.
			if (!bInitializingValues)
			{
				// Tells other handlers to ignore the selection changes that saving causes; reset
				// at the end.
				FX64_Utility.IgnoreSelectSetEvents = true;
				selectedComponent = null;
				if (FX64_Utility.InvApp != null)
				{
					if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
					{
						// Inventor collections are 1-based, so index 1 is the first selected
						// object.
						selectedComponent = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
					}
				}

				SelectedLightSource.LightBeam.TotalRays = txtTotalRays.Value;
				// Direction and sun vector are reset to normal direction and +Z on every save; no
				// control sets them.
				SelectedLightSource.LightBeam.RayDirection = FX64_Beam.RayDirectionEnum.NormalDirection;
				SelectedLightSource.LightBeam.SunVector = new[]{0.0, 0.0, 1.0};
				SelectedLightSource.LightBeam.Intensity = Convert.ToDouble(txtIntensityWatt.Text);
				SelectedLightSource.bIntensityInWatt = radWatt.Checked;
				if (optMono.Checked)
				{
					SelectedLightSource.LightBeam.InitialSpectrum = _selectedMonoSpectrum;
				}
				else
				{
					SelectedLightSource.LightBeam.InitialSpectrum = this.SelectedSpectrum;
				}
				// Writes all beam values to the occurrence; the flag below marks light sources as
				// changed for the application.
				SelectedLightSource.SaveDataToOccurrence();
				FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;

				if (SelectedLightSource.LightSourceOccurrence.IsPatternElement)
				{
					if (FX64_Utility.LambdaSpectApplication.SimulationSettings.CopyToAllPatternOccurrences)
						Treeview.FX64_TreeViewItem.CopyLightsourceAttributesToPattern(
							SelectedLightSource.LightSourceOccurrence, false);
					if (FX64_Utility.LambdaSpectApplication.SimulationSettings.CopyToPatternLS)
						Treeview.FX64_TreeViewItem.CopyLightsourceAttributesToPattern(
							SelectedLightSource.LightSourceOccurrence, true);
				}
				
				// If the save emptied Inventor's selection, the remembered component is selected
				// again; a failure to select is logged and ignored.
				if (FX64_Utility.InvApp != null)
				{
					if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0)
					{
						if (selectedComponent != null)
						{
							try
							{
								FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
							}
							catch (Exception exp)
							{
								FX64_Utility.LogException(exp);
							}
						}
					}
				}
				FX64_Utility.IgnoreSelectSetEvents = false;
			}
		}
		 
		

		/// <summary>
		/// Only the enabled box reacts. SetIntensity writes the other box's Text, which raises this
		/// handler again, and the Enabled test stops that from looping. Both branches store the
		/// watt value, so Intensity is always in watts; a lumen entry is first converted by
		/// SetIntensity.
		/// </summary>
		private void txtIntensity_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender == txtIntensityWatt && txtIntensityWatt.Enabled)
				{
					SetIntensity();
					SelectedLightSource.LightBeam.Intensity = Convert.ToDouble(txtIntensityWatt.Text);
					SaveValues();
				}
				else if (sender == txtIntensityLumen && txtIntensityLumen.Enabled)
				{
					SetIntensity();
					SelectedLightSource.LightBeam.Intensity = Convert.ToDouble(txtIntensityWatt.Text);
					SaveValues();
				}
            }
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl txtIntensity_TextChanged");
			}
		}
		
		/// <summary>
		/// Both radios raise CheckedChanged on a switch; only the one that became checked acts. It
		/// shows and enables the box for the chosen unit and recomputes the other box from it.
		/// </summary>
		private void radIntensity_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				SelectedLightSource.bIntensityInWatt = txtIntensityWatt.Visible = txtIntensityWatt.Enabled =radWatt.Checked;
				txtIntensityLumen.Enabled = txtIntensityLumen.Visible = !radWatt.Checked;
				SetIntensity();
				SaveValues();
			}
		}

		/// <summary>
		/// Converts between the two boxes through the active spectrum's LuminousEfficacy, using the
		/// enabled box as the source. With efficacy 300, 2 W gives 600 lm; in the other direction,
		/// 600 lm gives 2 W. Nothing happens without a spectrum. val stays -1 when reading Value
		/// throws, so the other box is left unchanged.
		/// </summary>
		private void SetIntensity()
		{
			OpticData.FX64_Spectrum powerSpec = null;
			if (optMono.Checked)
			{
				powerSpec = _selectedMonoSpectrum;
			}
			else
			{
				powerSpec = _selectedSpectrum;
			}

			if (powerSpec != null)
			{
				if (txtIntensityWatt.Enabled)
				{
					double val = -1;

					try
					{
						val = txtIntensityWatt.Value;
					}
					catch (Exception exp)
					{
                        FX64_Utility.LogException(exp);
						FX64_Utility.Log("Exception in FX64_LightSourceControl SetIntensity Watt");
					}
					if (val > -1)
					{
						txtIntensityLumen.Text = (val * powerSpec.LuminousEfficacy).ToString();
					}
				}
				else if (txtIntensityLumen.Enabled)
				{
					double val = -1;
					try
					{
						val = txtIntensityLumen.Value;
					}
					catch (Exception exp)
					{
                        FX64_Utility.LogException(exp);
						FX64_Utility.Log("Exception in FX64_LightSourceControl SetIntensity Lumen");
					}
					if (val > -1)
					{
						txtIntensityWatt.Text = (val / powerSpec.LuminousEfficacy).ToString();
					}
				}
			}
		}

		/// <summary>
		/// Ends the initialization phase; from here on, control edits are saved to the occurrence.
		/// </summary>
		private void FX64_LightSourceControl_Load(object sender, EventArgs e)
		{
			bInitializingValues = false;
			SetColorToForm();
		}

		

		#region ILightSourceControl Members

		/// <summary>
		/// Exposes the edited light source through the light source control interface.
		/// </summary>
		public FX64_ILightSource LightSource
		{
			get{return this.SelectedLightSource;}
		}

		#endregion

		#region ILocalizable Members

		/// <summary>
		/// The title uses FX64_Utility.T with a German text and a translated English text; the
		/// labels are replaced only for German, otherwise the designer's English texts stay.
		/// </summary>
		public void InitializeLanguage()
        {
            this.Text = FX64_Utility.T("Eigenschaften der Lichtquelle", Lang.Tr("Light source definition"));
            if (FX64_Utility.Language == "Deutsch")
			{
				labSpectrum.Text = "Spektrum";
				labPower.Text = "Energie";
				labDeviation.Text = "Divergenz";
				labRaysDistribution.Text = "Verteilung";
				labRaysDensity.Text = "Strahlen";
				labSrcTotal.Text = "gesamte Quelle";
				labDebugRays.Text = "Debug";
				radArea.Text = "Fläche";
				radLineX.Text = "Linie(X)";
				radLineY.Text = "Linie(Y)";
				radEdge.Text = "Kante";
				radCenterPoint.Text = "Punkt";
				radLambertian.Text = "Lambert";
				radIsotropic.Text = "Isotrop";
				radGaussian.Text = "Gauss";
				radXYDeviation.Text = "Rechteck";
				radRadialDeviation.Text = "Radial";

			}
			
		}

		#endregion

		#region IFormWithSettings Members

		/// <summary>
		/// Only the form position is stored; LoadSettings passes it through ValidateLocation before
		/// applying it.
		/// </summary>
		public void SaveSettings()
		{
			AppSettings mySetting = new AppSettings();
			mySetting.Settings.frmLightSource = Location;
			mySetting.Save();
		}

		public void LoadSettings()
		{
			AppSettings mySettings = new AppSettings();
			Location = AppSettings.ValidateLocation(mySettings.Settings.frmLightSource);
		}

		#endregion

		#region " gehört zu SpectrumSelector "
		
		/// <summary>
		/// Hidden from designer serialization because its value is set at runtime from the combo.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OpticData.FX64_Spectrum SelectedSpectrum
		{
			get { return _selectedSpectrum; }
			set 
			{
				// Null picks the first combo entry without changing the combo's selection and
				// saves it; Items[0] needs at least one listed spectrum.
				if (value==null)
				{
					_selectedSpectrum = cmbSelectedSpectrum.Items[0] as OpticData.FX64_Spectrum;
					SaveValues();
					return;
				}
				_selectedSpectrum = value;
				try
				{
					// Selecting the same instance raises SelectedIndexChanged, which runs
					// SetSpectrum. Otherwise the listed spectrum with the same name replaces the
					// given one; if no name matches, _selectedSpectrum ends up null and the combo
					// is left unchanged.
					if (cmbSelectedSpectrum.Items.Contains(value))
					{
						cmbSelectedSpectrum.SelectedItem = value;
					}
					else
					{
						_selectedSpectrum = cmbSelectedSpectrum.Items.OfType<OpticData.FX64_Spectrum>()
							.FirstOrDefault(s => s.Name == value.Name);
						if (_selectedSpectrum != null)
						{
							cmbSelectedSpectrum.SelectedItem = _selectedSpectrum;
						}
					}
				}
				catch (Exception exp)
				{
                    FX64_Utility.LogException(exp);
					FX64_Utility.Log("Exception in FX64_SpectrumSelector SelectedSpectrum");
				}
			}
		}
		/// <summary>
		/// Applies the new spectrum at once; the ray totals are refreshed only after loading,
		/// because the ray count depends on the spectrum when dispersion is on.
		/// </summary>
		private void cmbSelectedSpectrum_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetSpectrum();
			if (!bInitializingValues)
			{
				DisplayTotalRays();
			}
		}

		#endregion


		#region " public FX64_SpectrumSelector code"

		/// <summary>
		/// Rebuilds the list from FX64_Utility.Spectrums and skips entries flagged IsDeleted. It
		/// keeps the previous selection if that instance is still listed, otherwise it selects the
		/// first entry. If Spectrums is null the combo is left as it was.
		/// </summary>
		public void FillSpectrumComboBox()
		{
			if (FX64_Utility.Spectrums != null)
			{
				cmbSelectedSpectrum.Items.Clear();
				foreach (OpticData.FX64_Spectrum spec in FX64_Utility.Spectrums)
				{
					if(spec.IsDeleted) continue;
					cmbSelectedSpectrum.Items.Add(spec);
				}
				if (SelectedSpectrum != null && cmbSelectedSpectrum.Items.Contains(SelectedSpectrum))
				{
					cmbSelectedSpectrum.SelectedItem = SelectedSpectrum;
				}
				else if (cmbSelectedSpectrum.Items.Count > 0)
				{
					cmbSelectedSpectrum.SelectedIndex = 0;
				}
			}
			// für Wellenlängeneingabe setzen
			CultureInfo cInfo = CultureInfo.CurrentCulture;
			txtWavelength.AutoCompleteCustomSource = new AutoCompleteStringCollection();
			txtWavelength.AutoCompleteCustomSource.AddRange(
				new string[]
				{
					"1014", Convert.ToString(852.1, cInfo), Convert.ToString(768.19, cInfo), Convert.ToString(706.5, cInfo),
					Convert.ToString(656.27, cInfo), Convert.ToString(643.8, cInfo), Convert.ToString(632.8, cInfo),
					Convert.ToString(589.3, cInfo), Convert.ToString(587.56, cInfo), Convert.ToString(546.07, cInfo),
					Convert.ToString(486.1, cInfo), Convert.ToString(479.99, cInfo), Convert.ToString(441.6, cInfo),
					Convert.ToString(435.83, cInfo), Convert.ToString(404.66, cInfo), Convert.ToString(365.01, cInfo)
				});
		}

		/// <summary>
		/// Reads the combo's selection, draws it, then stores it on the beam, re-syncs watt and
		/// lumen, saves, and updates scene lighting. With no selection, _selectedSpectrum becomes
		/// null and nothing else happens.
		/// </summary>
		public void SetSpectrum()
		{
			_selectedSpectrum = cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum;
			if (_selectedSpectrum != null)
			{
				DrawChart_Spectrum(_selectedSpectrum);

				try
				{
					if (SelectedLightSource != null)
					{
						SelectedLightSource.LightBeam.InitialSpectrum = _selectedSpectrum;
						SetIntensity();
						SaveValues();
						FX64_Utility.AdjustSceneLighting();
					}
				}
				catch (Exception exp)
				{
                    FX64_Utility.LogException(exp);
					FX64_Utility.Log("Exception in FX64_LightSourceControl fssCurrentSpectrum_SelectedSpectrumChanged");
				}

			}
		}


		/// <summary>
		/// Counts come from occurrence attributes, not from the boxes, so they reflect the last
		/// saved state. GPU total = GpuRaysMultiplier × CPU total.
		/// </summary>
		internal void DisplayTotalRays()
		{
			if (bSkipTotalRayCalculation)
				return;
			long lStart = DateTime.Now.Ticks;
			long nCPU = GetTotalRayCount(SelectedLightSource.LightSourceOccurrence);

			long nGPU = Convert.ToInt64(FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuRaysMultiplier * nCPU);
			string sCPU;
			// Counts above one million use scientific format, so 12,345,678 shows as 1.23E+07.
			// Smaller counts are grouped with spaces and trimmed, so 12345 shows as 12 345, and 0
			// formats to an empty string.
			if (nCPU > 1000000)
			{
				sCPU = string.Format("{0:0.##E+00}", nCPU);
			}
			else
			{
				sCPU = nCPU.ToString("### ### ###").Trim();
			}
			string sGPU;
			if (nGPU > 1000000)
			{
				sGPU = string.Format("{0:0.##E+00}", nGPU);
			}
			else
			{
				sGPU = nGPU.ToString("### ### ###").Trim();
			}
			lblSourceTotalCPU.Text = "CPU: " + sCPU;
			lblSourceTotalGPU.Text = "GPU: " + sGPU;
			if (bInitializingValues)
				return;
			// The browser's simulation settings are refreshed only when that dialog exists and is
			// not being disposed.
			if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null && !FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed && !FX64_Utility.LambdaSpectApplication.BrowserDialog.Disposing)
			{
				FX64_Utility.LambdaSpectApplication.BrowserDialog.ctlSimulationSettings.UpdateNumberOfRays();
			
			}
		}

		/// <summary>
		/// In per-face mode (DensityType 0) the result is TotalRays × number of active light faces,
		/// so 1000 rays on 3 faces gives 3000. Otherwise it is RaysPerMM2 × summed face area × 100.
		/// With dispersion on, the count is multiplied by the number of spectrum waves with
		/// positive intensity, so 5 such waves give 15000. Convert.ToInt64 rounds to the nearest
		/// integer.
		/// </summary>
		private long GetTotalRayCount(Inventor.ComponentOccurrence occ)
		{
			double nCount = 0.0;
			if (occ.GetAttribute<double>("FX64_LightSource_DensityType") == 0)//Rays on Face
			{
				long lStart = DateTime.Now.Ticks;
				var cnt = 0;
				Treeview.FX64_TreeViewItem lightSourceeproxy = null;
				if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
				{
					lightSourceeproxy = FX64_Utility
						.LambdaSpectApplication
						.BrowserDialog
						.trvContentList
						.Folders[Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSource].Items
						.FirstOrDefault(item => ((((Control)item).Tag) as Dialogs.FX64_OpticalBrowserItem).InventorObject == occ);
				}
				// The browser tree's sub-items for this occurrence are used as the face count when
				// present. Otherwise faces on the first body are counted if they carry the light
				// face attribute and either have no checked attribute or have it set true.
				if (lightSourceeproxy != null)
				{
					cnt = lightSourceeproxy.SubItems.Count();
				}
				else
				{
					cnt = occ.SurfaceBodies[1].Faces.OfType<Inventor.FaceProxy>()
							.Where(fp => fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] &&
							fp.AttributeSets.Item["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"] &&
							(!fp.AttributeSets.Item["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"] ||
							 Convert.ToBoolean(fp.AttributeSets.Item["FX64_Optic_Attributes"].Item["FX64_LightSource_Checked"].Value
								 ))).Count();

				}

				nCount = occ.GetAttribute<double>("FX64_LightSource_TotalRays");
				nCount = nCount * cnt;

			}
			else
			{
				// Uses the same face filter as the face count above, but sums the face areas
				// instead.
				double dAreaSum = occ.SurfaceBodies[1].Faces.OfType<Inventor.FaceProxy>().Where(fp => fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && fp.AttributeSets.Item["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"] && (!fp.AttributeSets.Item["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"] || Convert.ToBoolean(fp.AttributeSets.Item["FX64_Optic_Attributes"].Item["FX64_LightSource_Checked"].Value))).Select(fp => fp.Evaluator.Area).Sum();
				nCount =  occ.GetAttribute<double>("FX64_LightSource_RaysPerMM2") * (dAreaSum * 100.0);

			}
			if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
			{
				var spec = FX64_Utility.GetSpectrumByName(occ.GetAttribute<string>("FX64_LightSource_SpectrumName"));
				if (spec != null)
				{
					var nWaves = spec.Waves.Count(wave => wave.Intensity > 0.0);
					nCount *= nWaves;
				}
			}

			return Convert.ToInt64(nCount);
		}

		/// <summary>
		/// Used for single-wavelength spectra; it works like SetSpectrum() but takes the spectrum
		/// directly. It also replaces a same-named entry in FX64_Utility.MonoSpectrums and then
		/// appends the new one, so a name appears only once if it did before. _selectedSpectrum is
		/// not changed.
		/// </summary>
		public void SetSpectrum(OpticData.FX64_Spectrum newSpectrum)
		{
			DrawChart_Spectrum(newSpectrum);

			try
			{
				if (SelectedLightSource != null)
				{
					SelectedLightSource.LightBeam.InitialSpectrum = newSpectrum;
					SetIntensity();
					SaveValues();
					if (FX64_Utility.MonoSpectrums.Any(s => s.Name == newSpectrum.Name))
						FX64_Utility.MonoSpectrums.RemoveAt(
							FX64_Utility.MonoSpectrums.IndexOf(FX64_Utility.MonoSpectrums.First(s => s.Name == newSpectrum.Name))
						);
					FX64_Utility.MonoSpectrums.Add(newSpectrum);
					FX64_Utility.AdjustSceneLighting();
				}
			}
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl fssCurrentSpectrum_SelectedSpectrumChanged");
			}

		}

		/// <summary>
		/// WaveArray holds wavelength and intensity pairs one after another, so its length must be
		/// even and non-empty. The x axis always covers at least 380–780. The tick size follows the
		/// range: above 2000 it is 500, above 1000 it is 250, above 400 it is 100, otherwise 50.
		/// For data from 300 to 1100 the range is 800, giving ticks of 100. For data from 450 to
		/// 650 the axis widens to 380–780, a range of exactly 400, giving ticks of 50.
		/// </summary>
		private void DrawChart_Spectrum(OpticData.FX64_Spectrum Spectrum)
		{
			if (Spectrum != null)
			{
				var pairs = new List<double[]>();
				for (int i = 0; i < Spectrum.WaveArray.Length; i += 2)
				{
					pairs.Add(new[] {Spectrum.WaveArray[i], Spectrum.WaveArray[i + 1]});
				}
				double xLim = pairs.Max(pair => pair[0]);
				double xMin = pairs.Min(pair => pair[0]);
				double xTick = 50.0;
				if (xLim < 780.0)
				{
					xLim = 780.0;
				}
				if (xMin > 380.0)
				{
					xMin = 380.0;
				}
				double wlRange = xLim - xMin;

				if (wlRange > 2000)
				{
					xTick = 500.0;
				}
				if ((wlRange > 1000) && (wlRange <= 2000))
				{
					xTick = 250.0;
				}
				if ((wlRange > 400) && (wlRange <= 1000))
				{
					xTick = 100.0;
				}
				SpectrumGraph.DrawChart(pairs, xMin, xLim, xTick, 0, 100, 25, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"), FX64_Utility.LambdaSpectApplication.rm.GetString("strRadioSpec"));
			}
		}

		private void cmdAdd_Click(object sender, EventArgs e)
		{
			AddSpectrum(false);
		}

		/// <summary>
		/// New mode for add. When editing, custom spectra are edited in place and predefined ones
		/// as a copy; editing needs a combo selection. After OK the spectrum database is reloaded
		/// and the combo refilled. The result is selected by name, falling back to the first entry.
		/// Finally, listeners of the spectrum list are notified.
		/// </summary>
		private void AddSpectrum(bool bEdit)
		{
			frmSpectrumCreator.DialogMode myMode;
			if (bEdit == false)
			{
				myMode = frmSpectrumCreator.DialogMode.New;
			}
			else
			{
				myMode = (cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum).IsCustomSpectrum
					? frmSpectrumCreator.DialogMode.Edit
					: frmSpectrumCreator.DialogMode.EditCopy;
			}
			var mySpectrumCreator = new frmSpectrumCreator(
				myMode,
				cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum);

			if (mySpectrumCreator.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
			{

				FX64_Utility.LoadSpectrumDB();
				FillSpectrumComboBox();
				var existingSpectrum = cmbSelectedSpectrum.Items.OfType<OpticData.FX64_Spectrum>()
					.FirstOrDefault(s => s.Name == mySpectrumCreator.CurrentSpectrum.Name);
				if (existingSpectrum != null)
				{
					cmbSelectedSpectrum.SelectedItem = existingSpectrum;
					SetSpectrum();
				}
				else
				{
					cmbSelectedSpectrum.SelectedIndex = 0;
					SetSpectrum();
				}

                FX64_Utility.LambdaSpectApplication.RaiseSpectrumListChangedEvent();
            }
				
		}

		private void cmdNew_Click(object sender, EventArgs e)
		{
			AddSpectrum(false);
		}

		private void cmdEdit_Click(object sender, EventArgs e)
		{
			AddSpectrum(true);
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			DeleteSpectrum();
		}

		/// <summary>
		/// Custom spectra are only flagged IsDeleted. The whole custom list, flagged entries
		/// included, is rewritten to CustomSpectrums.xml, and FillSpectrumComboBox then leaves the
		/// flagged ones out. The null assignment and the refill that follows both fall back to the
		/// first listed spectrum.
		/// </summary>
		private void DeleteSpectrum()
        {
            string myFile = Path.Combine(FX64_Utility.SystemFolder, @"Data\Spectrum\CustomSpectrums.xml");
            var selectedSpectrum = cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum;
            if (selectedSpectrum.IsCustomSpectrum)
            {
                selectedSpectrum.IsDeleted = true;
                FX64_Serialization.writeXML<List<OpticData.FX64_Spectrum>>(FX64_Utility.Spectrums
                .Where(sp => sp.IsCustomSpectrum)
                .ToList(),
                myFile);
                SelectedSpectrum = null;
                FillSpectrumComboBox();
            }
			else
			{
				string message = "";
				if (FX64_Utility.Language == "Deutsch")
				{
					message = "Die vorgegebenen CIE Spektren können nicht gelöscht werden!";
				}
				else
				{
					message =Lang.Tr("The predefined CIE spectrums can't be deleted!");
				}
				MessageBox.Show(message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
        }

		#endregion

		/// <summary>
		/// Only the radio that became checked acts. Poly enables the combo panel and reapplies its
		/// spectrum. Mono disables the panel and builds a one-wavelength spectrum named like
		/// "587.56 nm" from the box. Either way, the ray totals are refreshed.
		/// </summary>
		private void PolyMono_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				if (optPoly.Checked)
				{
					panPoly.Enabled = true;
					DrawChart_Spectrum(_selectedSpectrum);
					SetSpectrum();

				}
				else if (optMono.Checked)
				{
					panPoly.Enabled = false;
					_selectedMonoSpectrum = new OpticData.FX64_Spectrum(txtWavelength.Value, txtWavelength.Value.ToString() + " nm");
					SetSpectrum(_selectedMonoSpectrum);
				}
				DisplayTotalRays();

			}
		}

		/// <summary>
		/// In mono mode the spectrum is rebuilt and saved on every text change in the box.
		/// </summary>
		private void txtWavelength_TextChanged(object sender, EventArgs e)
		{
			if (optMono.Checked)
			{
				_selectedMonoSpectrum = new OpticData.FX64_Spectrum(txtWavelength.Value, txtWavelength.Value.ToString() + " nm");
				SetSpectrum(_selectedMonoSpectrum);
			}
		}
		
		/// <summary>
		/// Raises bInitializingValues around the text change so txtTotalRays_TextChanged updates
		/// the beam but writes no attributes or pattern copies. The format groups digits with
		/// spaces and keeps up to five decimals, so 1234567.5 shows as 1 234 567.5.
		/// </summary>
		internal void SetAreaDensity(double density)
		{
			try
			{
				bInitializingValues = true;
				txtTotalRays.Text = density.ToString("### ### ### ### ### ### ### ### ### ###.#####").Trim();
				this.Invalidate();
				bInitializingValues = false;
			}
			catch (Exception ex)
			{
                FX64_Utility.LogException(ex);
                string exceptionMessage = ex.ToString();
			}
		}




		/// <summary>
		/// Only the newly checked radio acts; the selected distribution is stored on the light
		/// source and saved.
		/// </summary>
		private void Distribution_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				if (radLambertian.Checked)
				{
					// FillControls maps every type other than ISOTROPIC and GAUSSIAN back to
					// Lambertian.
					SelectedLightSource.DirType = RayTracerOpenCL.oclLightDistributionType.LAMBERTIAN;
				}
				else if (radIsotropic.Checked)
				{
					SelectedLightSource.DirType = RayTracerOpenCL.oclLightDistributionType.ISOTROPIC;
				}
				if (radGaussian.Checked)
				{
					SelectedLightSource.DirType = RayTracerOpenCL.oclLightDistributionType.GAUSSIAN;
				}
				SaveValues();
			}
		}

		/// <summary>
		/// Maps the checked debug radio to the beam's debug ray type and saves; all five radios
		/// share one panel, so only one is checked at a time.
		/// </summary>
		private void DebugRays_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				if (radArea.Checked)
				{
					SelectedLightSource.LightBeam.DebugRayType = FX64_Beam.DebugRayEnum.Area;
				}
				else if (radEdge.Checked)
				{
					SelectedLightSource.LightBeam.DebugRayType = FX64_Beam.DebugRayEnum.Edge;
				}
				else if (radLineX.Checked)
				{
					SelectedLightSource.LightBeam.DebugRayType = FX64_Beam.DebugRayEnum.LineX;
				}
				else if (radLineY.Checked)
				{
					SelectedLightSource.LightBeam.DebugRayType = FX64_Beam.DebugRayEnum.LineY;
				}
				else if (radCenterPoint.Checked)
				{
					SelectedLightSource.LightBeam.DebugRayType = FX64_Beam.DebugRayEnum.Point;
				}
				SaveValues();
			}
		}

		/// <summary>
		/// The designer limits this box to 0–90 with min and max checks enabled; the value is
		/// stored as the X divergence angle and saved.
		/// </summary>
		private void txtSquareX_TextChanged(object sender, EventArgs e)
		{
			try
			{
				SelectedLightSource.LightBeam.DeviationAngleX = txtSquareX.Value;
				SaveValues();
			}
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl txtSquareX_TextChanged");
			}
		}

		/// <summary>
		/// Same as the X box, for the Y divergence angle.
		/// </summary>
		private void txtSquareY_TextChanged(object sender, EventArgs e)
		{
			try
			{
				SelectedLightSource.LightBeam.DeviationAngleY = txtSquareY.Value;
				SaveValues();
			}
			catch (Exception exp)
			{
                FX64_Utility.LogException(exp);
				FX64_Utility.Log("Exception in FX64_LightSourceControl txtSquareY_TextChanged");
			}
		}

		/// <summary>
		/// Radial when the radial radio is checked, otherwise rectangular; both radios raise this
		/// handler, and only the checked one saves.
		/// </summary>
		private void radDeviationType_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				try
				{
					SelectedLightSource.LightBeam.DeviationType = radRadialDeviation.Checked
						? FX64_Beam.DeviationTypeEnum.RadialDeviation
						: FX64_Beam.DeviationTypeEnum.SquareDeviation;
					SaveValues();
				}
				catch (Exception exp)
				{
                    FX64_Utility.LogException(exp);
					FX64_Utility.Log("Exception in FX64_LightSourceControl DeviationType // SaveValues");
				}
			}
		}
        #region " Vom Windows Form-Designer generierter Code "

        /// <summary>
        /// Disposes the designer components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Wird vom Windows Form-Designer benötigt.
		private IContainer components;

		//Kann mit dem Windows Form-Designer modifiziert werden.
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(frmCustomLightSource));
			this.pnlPower = new Panel();
			this.labPower = new Label();
			this.radWatt = new FX64_Controls.FX64_RadioButton();
			this.txtIntensityLumen = new FX64_Controls.FX64_NumericBox();
			this.txtIntensityWatt = new FX64_Controls.FX64_NumericBox();
			this.radLumen = new FX64_Controls.FX64_RadioButton();
			this.panTab2 = new Panel();
			this.SpectrumGraph = new FX64_Controls.FX64_Graph();
			this.cmdEdit = new FX64_Controls.FX64_ButtonSmall();
			this.panPoly = new Panel();
			this.cmbSelectedSpectrum = new ComboBox();
			this.cmdNew = new FX64_Controls.FX64_ButtonSmall();
			this.cmdDelete = new FX64_Controls.FX64_ButtonSmall();
			this.optPoly = new FX64_Controls.FX64_RadioButton();
			this.optMono = new FX64_Controls.FX64_RadioButton();
			this.panPolyMono = new Panel();
			this.label6 = new Label();
			this.txtWavelength = new FX64_Controls.FX64_NumericBox();
			this.labSpectrum = new Label();
			this.panel2 = new Panel();
			this.radGaussian = new FX64_Controls.FX64_RadioButton();
			this.radLambertian = new FX64_Controls.FX64_RadioButton();
			this.radIsotropic = new FX64_Controls.FX64_RadioButton();
			this.labRaysDistribution = new Label();
			this.panel3 = new Panel();
			this.lblSourceTotalCPU = new Label();
			this.labSrcTotal = new Label();
			this.txtTotalRays = new FX64_Controls.FX64_NumericBox();
			this.labRaysDensity = new Label();
			this.chkPolarisationRandomAngle = new CheckBox();
			this.panel5 = new Panel();
			this.optPolarisationVertical = new FX64_Controls.FX64_RadioButton();
			this.optPolarisationHorizontal = new FX64_Controls.FX64_RadioButton();
			this.panel4 = new Panel();
			this.optPolarisationRightHand = new FX64_Controls.FX64_RadioButton();
			this.optPolarisationLeftHand = new FX64_Controls.FX64_RadioButton();
			this.optPolarizationCircular = new FX64_Controls.FX64_RadioButton();
			this.optPolarizationLinear = new FX64_Controls.FX64_RadioButton();
			this.labRaysPolarisation = new Label();
			this.txtSquareX = new FX64_Controls.FX64_NumericBox();
			this.txtSquareY = new FX64_Controls.FX64_NumericBox();
			this.radXYDeviation = new FX64_Controls.FX64_RadioButton();
			this.label3 = new Label();
			this.radRadialDeviation = new FX64_Controls.FX64_RadioButton();
			this.labSquareY = new Label();
			this.label4 = new Label();
			this.radEdge = new FX64_Controls.FX64_RadioButton();
			this.radArea = new FX64_Controls.FX64_RadioButton();
			this.radLineX = new FX64_Controls.FX64_RadioButton();
			this.panel6 = new Panel();
			this.labYDeviation = new Label();
			this.labDeviation = new Label();
			this.panel7 = new Panel();
			this.radCenterPoint = new FX64_Controls.FX64_RadioButton();
			this.radLineY = new FX64_Controls.FX64_RadioButton();
			this.labDebugRays = new Label();
			this.lblSourceTotalGPU = new Label();
			this.pnlPower.SuspendLayout();
			this.panTab2.SuspendLayout();
			this.panPoly.SuspendLayout();
			this.panPolyMono.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel7.SuspendLayout();
			base.SuspendLayout();
			this.pnlPower.BorderStyle = BorderStyle.FixedSingle;
			this.pnlPower.Controls.Add(this.labPower);
			this.pnlPower.Controls.Add(this.radWatt);
			this.pnlPower.Controls.Add(this.txtIntensityLumen);
			this.pnlPower.Controls.Add(this.txtIntensityWatt);
			this.pnlPower.Controls.Add(this.radLumen);
			this.pnlPower.Location = new Point(9, 371);
			this.pnlPower.Name = "pnlPower";
			this.pnlPower.Size = new Size(542, 42);
			this.pnlPower.TabIndex = 206;
			this.labPower.AutoSize = true;
			this.labPower.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labPower.ForeColor = Color.YellowGreen;
			this.labPower.ImeMode = ImeMode.NoControl;
			this.labPower.Location = new Point(4, 11);
			this.labPower.Name = "labPower";
			this.labPower.Size = new Size(38, 18);
			this.labPower.TabIndex = 202;
			this.labPower.Text = "Power:";
			this.labPower.UseCompatibleTextRendering = true;
			this.radWatt.AutoSize = true;
			this.radWatt.Checked = true;
			this.radWatt.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radWatt.ForeColor = Color.OliveDrab;
			this.radWatt.ImeMode = ImeMode.NoControl;
			this.radWatt.Location = new Point(105, 10);
			this.radWatt.Name = "radWatt";
			this.radWatt.Size = new Size(48, 17);
			this.radWatt.TabIndex = 4;
			this.radWatt.TabStop = true;
			this.radWatt.Text = "Watt";
			this.radWatt.UseVisualStyleBackColor = true;
			this.radWatt.CheckedChanged += this.radIntensity_CheckedChanged;
			this.txtIntensityLumen.BackColor = Color.FromArgb(53, 56, 57);
			this.txtIntensityLumen.BorderStyle = BorderStyle.FixedSingle;
			this.txtIntensityLumen.Enabled = false;
			this.txtIntensityLumen.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtIntensityLumen.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtIntensityLumen.IsInteger = false;
			this.txtIntensityLumen.Location = new Point(365, 6);
			this.txtIntensityLumen.MaxValue = 1000.0;
			this.txtIntensityLumen.MinValue = 0.0;
			this.txtIntensityLumen.Name = "txtIntensityLumen";
			this.txtIntensityLumen.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtIntensityLumen.Precision = 12;
			this.txtIntensityLumen.Size = new Size(117, 21);
			this.txtIntensityLumen.StaticColor = false;
			this.txtIntensityLumen.TabIndex = 6;
			this.txtIntensityLumen.Text = "1";
			this.txtIntensityLumen.TextAlign = HorizontalAlignment.Center;
			this.txtIntensityLumen.UseMinMaxValue = false;
			this.txtIntensityLumen.Value = 1.0;
			this.txtIntensityLumen.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtIntensityLumen.Visible = false;
			this.txtIntensityLumen.TextChanged += this.txtIntensity_TextChanged;
			this.txtIntensityWatt.BackColor = Color.FromArgb(53, 56, 57);
			this.txtIntensityWatt.BorderStyle = BorderStyle.FixedSingle;
			this.txtIntensityWatt.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtIntensityWatt.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtIntensityWatt.IsInteger = false;
			this.txtIntensityWatt.Location = new Point(365, 6);
			this.txtIntensityWatt.MaxValue = 1000.0;
			this.txtIntensityWatt.MinValue = 0.0;
			this.txtIntensityWatt.Name = "txtIntensityWatt";
			this.txtIntensityWatt.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtIntensityWatt.Precision = 12;
			this.txtIntensityWatt.Size = new Size(117, 21);
			this.txtIntensityWatt.StaticColor = false;
			this.txtIntensityWatt.TabIndex = 180;
			this.txtIntensityWatt.Text = "100";
			this.txtIntensityWatt.TextAlign = HorizontalAlignment.Center;
			this.txtIntensityWatt.UseMinMaxValue = false;
			this.txtIntensityWatt.Value = 100.0;
			this.txtIntensityWatt.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtIntensityWatt.TextChanged += this.txtIntensity_TextChanged;
			this.radLumen.AutoSize = true;
			this.radLumen.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radLumen.ImeMode = ImeMode.NoControl;
			this.radLumen.Location = new Point(235, 10);
			this.radLumen.Name = "radLumen";
			this.radLumen.Size = new Size(57, 17);
			this.radLumen.TabIndex = 5;
			this.radLumen.Text = "Lumen";
			this.radLumen.UseVisualStyleBackColor = true;
			this.radLumen.CheckedChanged += this.radIntensity_CheckedChanged;
			this.panTab2.Controls.Add(this.SpectrumGraph);
			this.panTab2.Controls.Add(this.cmdEdit);
			this.panTab2.Controls.Add(this.panPoly);
			this.panTab2.Controls.Add(this.cmdNew);
			this.panTab2.Controls.Add(this.cmdDelete);
			this.panTab2.Location = new Point(9, 12);
			this.panTab2.Name = "panTab2";
			this.panTab2.Size = new Size(542, 305);
			this.panTab2.TabIndex = 210;
			this.SpectrumGraph.BorderStyle = BorderStyle.FixedSingle;
			this.SpectrumGraph.Dock = DockStyle.Top;
			this.SpectrumGraph.Location = new Point(0, 0);
			this.SpectrumGraph.Margin = new Padding(4, 5, 4, 5);
			this.SpectrumGraph.Name = "SpectrumGraph";
			this.SpectrumGraph.Size = new Size(542, 259);
			this.SpectrumGraph.TabIndex = 14;
			this.cmdEdit.AutoSize = true;
			this.cmdEdit.FlatStyle = FlatStyle.Flat;
			this.cmdEdit.Font = new Font("Calibri", 8.25f);
			this.cmdEdit.ForeColor = Color.FromArgb(240, 240, 240);
			this.cmdEdit.HoverImage_Dark = (Image)resources.GetObject("cmdEdit.HoverImage_Dark");
			this.cmdEdit.HoverImage_Light = (Image)resources.GetObject("cmdEdit.HoverImage_Light");
			this.cmdEdit.Image = (Image)resources.GetObject("cmdEdit.Image");
			this.cmdEdit.ImeMode = ImeMode.NoControl;
			this.cmdEdit.Location = new Point(455, 265);
			this.cmdEdit.MaximumSize = new Size(24, 24);
			this.cmdEdit.MinimumSize = new Size(24, 24);
			this.cmdEdit.Name = "cmdEdit";
			this.cmdEdit.Selected = false;
			this.cmdEdit.Size = new Size(24, 24);
			this.cmdEdit.StandardImage_Dark = Properties.Resources.DarkNormalEdit24x24;
			this.cmdEdit.StandardImage_Light = Properties.Resources.LightNormalEdit24x24;
			this.cmdEdit.SuppressInventorSelectSetChanges = true;
			this.cmdEdit.TabIndex = 216;
			this.cmdEdit.TextAlign = ContentAlignment.MiddleCenter;
			this.cmdEdit.Click += this.cmdEdit_Click;
			this.panPoly.Controls.Add(this.cmbSelectedSpectrum);
			this.panPoly.Location = new Point(0, 260);
			this.panPoly.Name = "panPoly";
			this.panPoly.Size = new Size(449, 44);
			this.panPoly.TabIndex = 211;
			this.cmbSelectedSpectrum.BackColor = Color.FromArgb(53, 56, 57);
			this.cmbSelectedSpectrum.DropDownHeight = 200;
			this.cmbSelectedSpectrum.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSelectedSpectrum.DropDownWidth = 240;
			this.cmbSelectedSpectrum.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbSelectedSpectrum.ForeColor = SystemColors.Control;
			this.cmbSelectedSpectrum.FormattingEnabled = true;
			this.cmbSelectedSpectrum.IntegralHeight = false;
			this.cmbSelectedSpectrum.Location = new Point(3, 5);
			this.cmbSelectedSpectrum.MaxDropDownItems = 30;
			this.cmbSelectedSpectrum.Name = "cmbSelectedSpectrum";
			this.cmbSelectedSpectrum.Size = new Size(443, 21);
			this.cmbSelectedSpectrum.TabIndex = 1;
			this.cmbSelectedSpectrum.SelectedIndexChanged += this.cmbSelectedSpectrum_SelectedIndexChanged;
			this.cmdNew.AutoSize = true;
			this.cmdNew.FlatStyle = FlatStyle.Flat;
			this.cmdNew.Font = new Font("Calibri", 8.25f);
			this.cmdNew.ForeColor = Color.FromArgb(240, 240, 240);
			this.cmdNew.HoverImage_Dark = (Image)resources.GetObject("cmdNew.HoverImage_Dark");
			this.cmdNew.HoverImage_Light = (Image)resources.GetObject("cmdNew.HoverImage_Light");
			this.cmdNew.Image = (Image)resources.GetObject("cmdNew.Image");
			this.cmdNew.ImeMode = ImeMode.NoControl;
			this.cmdNew.Location = new Point(481, 265);
			this.cmdNew.MaximumSize = new Size(24, 24);
			this.cmdNew.MinimumSize = new Size(24, 24);
			this.cmdNew.Name = "cmdNew";
			this.cmdNew.Selected = false;
			this.cmdNew.Size = new Size(24, 24);
			this.cmdNew.StandardImage_Dark = Properties.Resources.DarkNormalNew24x24;
			this.cmdNew.StandardImage_Light = Properties.Resources.LightNormalNew24x24;
			this.cmdNew.SuppressInventorSelectSetChanges = true;
			this.cmdNew.TabIndex = 215;
			this.cmdNew.TextAlign = ContentAlignment.MiddleCenter;
			this.cmdNew.Click += this.cmdNew_Click;
			this.cmdDelete.AutoSize = true;
			this.cmdDelete.FlatStyle = FlatStyle.Flat;
			this.cmdDelete.Font = new Font("Calibri", 8.25f);
			this.cmdDelete.ForeColor = Color.FromArgb(240, 240, 240);
			this.cmdDelete.HoverImage_Dark = (Image)resources.GetObject("cmdDelete.HoverImage_Dark");
			this.cmdDelete.HoverImage_Light = (Image)resources.GetObject("cmdDelete.HoverImage_Light");
			this.cmdDelete.Image = (Image)resources.GetObject("cmdDelete.Image");
			this.cmdDelete.ImeMode = ImeMode.NoControl;
			this.cmdDelete.Location = new Point(507, 265);
			this.cmdDelete.MaximumSize = new Size(24, 24);
			this.cmdDelete.MinimumSize = new Size(24, 24);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Selected = false;
			this.cmdDelete.Size = new Size(24, 24);
			this.cmdDelete.StandardImage_Dark = Properties.Resources.DarkNormalDelete24x24;
			this.cmdDelete.StandardImage_Light = Properties.Resources.LightNormalDelete24x24;
			this.cmdDelete.SuppressInventorSelectSetChanges = true;
			this.cmdDelete.TabIndex = 217;
			this.cmdDelete.TextAlign = ContentAlignment.MiddleCenter;
			this.cmdDelete.Click += this.cmdDelete_Click;
			this.optPoly.AutoSize = true;
			this.optPoly.Checked = true;
			this.optPoly.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPoly.ForeColor = Color.OliveDrab;
			this.optPoly.ImeMode = ImeMode.NoControl;
			this.optPoly.Location = new Point(105, 10);
			this.optPoly.Name = "optPoly";
			this.optPoly.Size = new Size(45, 17);
			this.optPoly.TabIndex = 1;
			this.optPoly.TabStop = true;
			this.optPoly.Text = "Poly";
			this.optPoly.UseVisualStyleBackColor = true;
			this.optPoly.CheckedChanged += this.PolyMono_CheckedChanged;
			this.optMono.AutoSize = true;
			this.optMono.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optMono.ImeMode = ImeMode.NoControl;
			this.optMono.Location = new Point(235, 10);
			this.optMono.Name = "optMono";
			this.optMono.Size = new Size(52, 17);
			this.optMono.TabIndex = 2;
			this.optMono.Text = "Mono";
			this.optMono.UseVisualStyleBackColor = true;
			this.optMono.CheckedChanged += this.PolyMono_CheckedChanged;
			this.panPolyMono.BorderStyle = BorderStyle.FixedSingle;
			this.panPolyMono.Controls.Add(this.label6);
			this.panPolyMono.Controls.Add(this.txtWavelength);
			this.panPolyMono.Controls.Add(this.labSpectrum);
			this.panPolyMono.Controls.Add(this.optPoly);
			this.panPolyMono.Controls.Add(this.optMono);
			this.panPolyMono.Location = new Point(9, 323);
			this.panPolyMono.Name = "panPolyMono";
			this.panPolyMono.Size = new Size(542, 42);
			this.panPolyMono.TabIndex = 214;
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label6.ImeMode = ImeMode.NoControl;
			this.label6.Location = new Point(484, 10);
			this.label6.Name = "label6";
			this.label6.Size = new Size(22, 13);
			this.label6.TabIndex = 232;
			this.label6.Text = "nm";
			this.txtWavelength.AutoCompleteMode = AutoCompleteMode.Suggest;
			this.txtWavelength.AutoCompleteSource = AutoCompleteSource.CustomSource;
			this.txtWavelength.BackColor = Color.FromArgb(53, 56, 57);
			this.txtWavelength.BorderStyle = BorderStyle.FixedSingle;
			this.txtWavelength.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtWavelength.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtWavelength.IsInteger = false;
			this.txtWavelength.Location = new Point(365, 6);
			this.txtWavelength.MaxValue = 10000.0;
			this.txtWavelength.MinValue = 0.0;
			this.txtWavelength.Name = "txtWavelength";
			this.txtWavelength.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtWavelength.Precision = 12;
			this.txtWavelength.Size = new Size(117, 21);
			this.txtWavelength.StaticColor = false;
			this.txtWavelength.TabIndex = 3;
			this.txtWavelength.Text = "587,56";
			this.txtWavelength.TextAlign = HorizontalAlignment.Center;
			this.txtWavelength.UseMinMaxValue = true;
			this.txtWavelength.Value = 587.56;
			this.txtWavelength.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtWavelength.TextChanged += this.txtWavelength_TextChanged;
			this.labSpectrum.AutoSize = true;
			this.labSpectrum.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labSpectrum.ForeColor = Color.YellowGreen;
			this.labSpectrum.ImeMode = ImeMode.NoControl;
			this.labSpectrum.Location = new Point(4, 11);
			this.labSpectrum.Name = "labSpectrum";
			this.labSpectrum.Size = new Size(52, 18);
			this.labSpectrum.TabIndex = 221;
			this.labSpectrum.Text = "Spectrum:";
			this.labSpectrum.UseCompatibleTextRendering = true;
			this.panel2.BorderStyle = BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.radGaussian);
			this.panel2.Controls.Add(this.radLambertian);
			this.panel2.Controls.Add(this.radIsotropic);
			this.panel2.Controls.Add(this.labRaysDistribution);
			this.panel2.Location = new Point(9, 467);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(542, 42);
			this.panel2.TabIndex = 221;
			this.radGaussian.AutoSize = true;
			this.radGaussian.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radGaussian.ImeMode = ImeMode.NoControl;
			this.radGaussian.Location = new Point(376, 10);
			this.radGaussian.Name = "radGaussian";
			this.radGaussian.Size = new Size(69, 17);
			this.radGaussian.TabIndex = 13;
			this.radGaussian.Text = "Gaussian";
			this.radGaussian.UseVisualStyleBackColor = true;
			this.radGaussian.CheckedChanged += this.Distribution_CheckedChanged;
			this.radLambertian.AutoSize = true;
			this.radLambertian.Checked = true;
			this.radLambertian.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radLambertian.ForeColor = Color.OliveDrab;
			this.radLambertian.ImeMode = ImeMode.NoControl;
			this.radLambertian.Location = new Point(105, 10);
			this.radLambertian.Name = "radLambertian";
			this.radLambertian.Size = new Size(79, 17);
			this.radLambertian.TabIndex = 11;
			this.radLambertian.TabStop = true;
			this.radLambertian.Text = "Lambertian";
			this.radLambertian.UseVisualStyleBackColor = true;
			this.radLambertian.CheckedChanged += this.Distribution_CheckedChanged;
			this.radIsotropic.AutoSize = true;
			this.radIsotropic.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radIsotropic.ImeMode = ImeMode.NoControl;
			this.radIsotropic.Location = new Point(235, 10);
			this.radIsotropic.Name = "radIsotropic";
			this.radIsotropic.Size = new Size(67, 17);
			this.radIsotropic.TabIndex = 12;
			this.radIsotropic.Text = "Isotropic";
			this.radIsotropic.UseVisualStyleBackColor = true;
			this.radIsotropic.CheckedChanged += this.Distribution_CheckedChanged;
			this.labRaysDistribution.AutoSize = true;
			this.labRaysDistribution.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labRaysDistribution.ForeColor = Color.YellowGreen;
			this.labRaysDistribution.ImeMode = ImeMode.NoControl;
			this.labRaysDistribution.Location = new Point(4, 11);
			this.labRaysDistribution.Name = "labRaysDistribution";
			this.labRaysDistribution.Size = new Size(64, 18);
			this.labRaysDistribution.TabIndex = 204;
			this.labRaysDistribution.Text = "Distribution:";
			this.labRaysDistribution.UseCompatibleTextRendering = true;
			this.panel3.BorderStyle = BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.lblSourceTotalGPU);
			this.panel3.Controls.Add(this.lblSourceTotalCPU);
			this.panel3.Controls.Add(this.labSrcTotal);
			this.panel3.Controls.Add(this.txtTotalRays);
			this.panel3.Controls.Add(this.labRaysDensity);
			this.panel3.Location = new Point(9, 515);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(542, 42);
			this.panel3.TabIndex = 222;
			this.lblSourceTotalCPU.AutoSize = true;
			this.lblSourceTotalCPU.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblSourceTotalCPU.ForeColor = Color.DarkGray;
			this.lblSourceTotalCPU.ImeMode = ImeMode.NoControl;
			this.lblSourceTotalCPU.Location = new Point(342, 11);
			this.lblSourceTotalCPU.Name = "lblSourceTotalCPU";
			this.lblSourceTotalCPU.Size = new Size(77, 18);
			this.lblSourceTotalCPU.TabIndex = 229;
			this.lblSourceTotalCPU.Text = "CPU: 12.21E+07";
			this.lblSourceTotalCPU.UseCompatibleTextRendering = true;
			this.labSrcTotal.AutoSize = true;
			this.labSrcTotal.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labSrcTotal.ForeColor = Color.DarkGray;
			this.labSrcTotal.ImeMode = ImeMode.NoControl;
			this.labSrcTotal.Location = new Point(235, 10);
			this.labSrcTotal.Name = "labSrcTotal";
			this.labSrcTotal.Size = new Size(60, 18);
			this.labSrcTotal.TabIndex = 228;
			this.labSrcTotal.Text = "Source total";
			this.labSrcTotal.UseCompatibleTextRendering = true;
			this.txtTotalRays.BackColor = Color.FromArgb(53, 56, 57);
			this.txtTotalRays.BorderStyle = BorderStyle.FixedSingle;
			this.txtTotalRays.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTotalRays.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtTotalRays.IsInteger = false;
			this.txtTotalRays.Location = new Point(109, 6);
			this.txtTotalRays.MaxValue = 1000.0;
			this.txtTotalRays.MinValue = 0.0;
			this.txtTotalRays.Name = "txtTotalRays";
			this.txtTotalRays.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtTotalRays.Precision = 12;
			this.txtTotalRays.Size = new Size(109, 21);
			this.txtTotalRays.StaticColor = false;
			this.txtTotalRays.TabIndex = 17;
			this.txtTotalRays.Text = "1000000000";
			this.txtTotalRays.TextAlign = HorizontalAlignment.Center;
			this.txtTotalRays.UseMinMaxValue = false;
			this.txtTotalRays.Value = 1000000000.0;
			this.txtTotalRays.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtTotalRays.TextChanged += this.txtTotalRays_TextChanged;
			this.labRaysDensity.AutoSize = true;
			this.labRaysDensity.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labRaysDensity.ForeColor = Color.YellowGreen;
			this.labRaysDensity.ImeMode = ImeMode.NoControl;
			this.labRaysDensity.Location = new Point(4, 11);
			this.labRaysDensity.Name = "labRaysDensity";
			this.labRaysDensity.Size = new Size(66, 18);
			this.labRaysDensity.TabIndex = 204;
			this.labRaysDensity.Text = "Rays on face:";
			this.labRaysDensity.UseCompatibleTextRendering = true;
			this.chkPolarisationRandomAngle.AutoSize = true;
			this.chkPolarisationRandomAngle.Font = new Font("Calibri", 8.25f);
			this.chkPolarisationRandomAngle.Location = new Point(291, 12);
			this.chkPolarisationRandomAngle.Name = "chkPolarisationRandomAngle";
			this.chkPolarisationRandomAngle.Size = new Size(93, 17);
			this.chkPolarisationRandomAngle.TabIndex = 226;
			this.chkPolarisationRandomAngle.Text = "Random Angle";
			this.chkPolarisationRandomAngle.UseVisualStyleBackColor = true;
			this.panel5.Controls.Add(this.optPolarisationVertical);
			this.panel5.Controls.Add(this.optPolarisationHorizontal);
			this.panel5.Location = new Point(98, 100);
			this.panel5.Name = "panel5";
			this.panel5.Size = new Size(187, 28);
			this.panel5.TabIndex = 227;
			this.optPolarisationVertical.AutoSize = true;
			this.optPolarisationVertical.Checked = true;
			this.optPolarisationVertical.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarisationVertical.ForeColor = Color.OliveDrab;
			this.optPolarisationVertical.ImeMode = ImeMode.NoControl;
			this.optPolarisationVertical.Location = new Point(95, 4);
			this.optPolarisationVertical.Name = "optPolarisationVertical";
			this.optPolarisationVertical.Size = new Size(60, 17);
			this.optPolarisationVertical.TabIndex = 208;
			this.optPolarisationVertical.TabStop = true;
			this.optPolarisationVertical.Text = "Vertical";
			this.optPolarisationVertical.UseVisualStyleBackColor = true;
			this.optPolarisationHorizontal.AutoSize = true;
			this.optPolarisationHorizontal.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarisationHorizontal.ImeMode = ImeMode.NoControl;
			this.optPolarisationHorizontal.Location = new Point(3, 4);
			this.optPolarisationHorizontal.Name = "optPolarisationHorizontal";
			this.optPolarisationHorizontal.Size = new Size(74, 17);
			this.optPolarisationHorizontal.TabIndex = 207;
			this.optPolarisationHorizontal.Text = "Horizontal";
			this.optPolarisationHorizontal.UseVisualStyleBackColor = true;
			this.panel4.Controls.Add(this.optPolarisationRightHand);
			this.panel4.Controls.Add(this.optPolarisationLeftHand);
			this.panel4.Location = new Point(98, 39);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(187, 28);
			this.panel4.TabIndex = 226;
			this.optPolarisationRightHand.AutoSize = true;
			this.optPolarisationRightHand.Checked = true;
			this.optPolarisationRightHand.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarisationRightHand.ForeColor = Color.OliveDrab;
			this.optPolarisationRightHand.ImeMode = ImeMode.NoControl;
			this.optPolarisationRightHand.Location = new Point(95, 4);
			this.optPolarisationRightHand.Name = "optPolarisationRightHand";
			this.optPolarisationRightHand.Size = new Size(76, 17);
			this.optPolarisationRightHand.TabIndex = 208;
			this.optPolarisationRightHand.TabStop = true;
			this.optPolarisationRightHand.Text = "Right Hand";
			this.optPolarisationRightHand.UseVisualStyleBackColor = true;
			this.optPolarisationLeftHand.AutoSize = true;
			this.optPolarisationLeftHand.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarisationLeftHand.ImeMode = ImeMode.NoControl;
			this.optPolarisationLeftHand.Location = new Point(3, 4);
			this.optPolarisationLeftHand.Name = "optPolarisationLeftHand";
			this.optPolarisationLeftHand.Size = new Size(70, 17);
			this.optPolarisationLeftHand.TabIndex = 207;
			this.optPolarisationLeftHand.Text = "Left Hand";
			this.optPolarisationLeftHand.UseVisualStyleBackColor = true;
			this.optPolarizationCircular.AutoSize = true;
			this.optPolarizationCircular.Checked = true;
			this.optPolarizationCircular.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarizationCircular.ForeColor = Color.OliveDrab;
			this.optPolarizationCircular.ImeMode = ImeMode.NoControl;
			this.optPolarizationCircular.Location = new Point(192, 10);
			this.optPolarizationCircular.Name = "optPolarizationCircular";
			this.optPolarizationCircular.Size = new Size(62, 17);
			this.optPolarizationCircular.TabIndex = 206;
			this.optPolarizationCircular.TabStop = true;
			this.optPolarizationCircular.Text = "Circular";
			this.optPolarizationCircular.UseVisualStyleBackColor = true;
			this.optPolarizationLinear.AutoSize = true;
			this.optPolarizationLinear.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.optPolarizationLinear.ImeMode = ImeMode.NoControl;
			this.optPolarizationLinear.Location = new Point(100, 10);
			this.optPolarizationLinear.Name = "optPolarizationLinear";
			this.optPolarizationLinear.Size = new Size(55, 17);
			this.optPolarizationLinear.TabIndex = 205;
			this.optPolarizationLinear.Text = "Linear";
			this.optPolarizationLinear.UseVisualStyleBackColor = true;
			this.labRaysPolarisation.AutoSize = true;
			this.labRaysPolarisation.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labRaysPolarisation.ForeColor = Color.YellowGreen;
			this.labRaysPolarisation.ImeMode = ImeMode.NoControl;
			this.labRaysPolarisation.Location = new Point(4, 11);
			this.labRaysPolarisation.Name = "labRaysPolarisation";
			this.labRaysPolarisation.Size = new Size(64, 18);
			this.labRaysPolarisation.TabIndex = 204;
			this.labRaysPolarisation.Text = "Polarisation:";
			this.labRaysPolarisation.UseCompatibleTextRendering = true;
			this.txtSquareX.BackColor = Color.FromArgb(53, 56, 57);
			this.txtSquareX.BorderStyle = BorderStyle.FixedSingle;
			this.txtSquareX.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtSquareX.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtSquareX.IsInteger = false;
			this.txtSquareX.Location = new Point(365, 6);
			this.txtSquareX.MaxValue = 90.0;
			this.txtSquareX.MinValue = 0.0;
			this.txtSquareX.Name = "txtSquareX";
			this.txtSquareX.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtSquareX.Precision = 12;
			this.txtSquareX.Size = new Size(40, 21);
			this.txtSquareX.StaticColor = false;
			this.txtSquareX.TabIndex = 9;
			this.txtSquareX.Text = "0";
			this.txtSquareX.TextAlign = HorizontalAlignment.Center;
			this.txtSquareX.UseMinMaxValue = true;
			this.txtSquareX.Value = 0.0;
			this.txtSquareX.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			this.txtSquareX.TextChanged += this.txtSquareX_TextChanged;
			this.txtSquareY.BackColor = Color.FromArgb(53, 56, 57);
			this.txtSquareY.BorderStyle = BorderStyle.FixedSingle;
			this.txtSquareY.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtSquareY.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtSquareY.IsInteger = false;
			this.txtSquareY.Location = new Point(447, 6);
			this.txtSquareY.MaxValue = 90.0;
			this.txtSquareY.MinValue = 0.0;
			this.txtSquareY.Name = "txtSquareY";
			this.txtSquareY.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.txtSquareY.Precision = 12;
			this.txtSquareY.Size = new Size(40, 21);
			this.txtSquareY.StaticColor = false;
			this.txtSquareY.TabIndex = 10;
			this.txtSquareY.Text = "0";
			this.txtSquareY.TextAlign = HorizontalAlignment.Center;
			this.txtSquareY.UseMinMaxValue = true;
			this.txtSquareY.Value = 0.0;
			this.txtSquareY.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			this.txtSquareY.TextChanged += this.txtSquareY_TextChanged;
			this.radXYDeviation.AutoSize = true;
			this.radXYDeviation.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radXYDeviation.ImeMode = ImeMode.NoControl;
			this.radXYDeviation.Location = new Point(105, 10);
			this.radXYDeviation.Name = "radXYDeviation";
			this.radXYDeviation.Size = new Size(77, 19);
			this.radXYDeviation.TabIndex = 7;
			this.radXYDeviation.Text = "Rectangular";
			this.radXYDeviation.UseCompatibleTextRendering = true;
			this.radXYDeviation.UseVisualStyleBackColor = true;
			this.radXYDeviation.CheckedChanged += this.radDeviationType_CheckedChanged;
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.ImeMode = ImeMode.NoControl;
			this.label3.Location = new Point(489, 10);
			this.label3.Name = "label3";
			this.label3.Size = new Size(11, 13);
			this.label3.TabIndex = 228;
			this.label3.Text = "°";
			this.radRadialDeviation.AutoSize = true;
			this.radRadialDeviation.Checked = true;
			this.radRadialDeviation.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radRadialDeviation.ImeMode = ImeMode.NoControl;
			this.radRadialDeviation.Location = new Point(235, 10);
			this.radRadialDeviation.Name = "radRadialDeviation";
			this.radRadialDeviation.Size = new Size(50, 19);
			this.radRadialDeviation.TabIndex = 8;
			this.radRadialDeviation.TabStop = true;
			this.radRadialDeviation.Text = "Radial";
			this.radRadialDeviation.UseCompatibleTextRendering = true;
			this.radRadialDeviation.UseVisualStyleBackColor = true;
			this.radRadialDeviation.CheckedChanged += this.radDeviationType_CheckedChanged;
			this.labSquareY.AutoSize = true;
			this.labSquareY.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labSquareY.ImeMode = ImeMode.NoControl;
			this.labSquareY.Location = new Point(424, 10);
			this.labSquareY.Name = "labSquareY";
			this.labSquareY.Size = new Size(13, 18);
			this.labSquareY.TabIndex = 230;
			this.labSquareY.Text = "Y:";
			this.labSquareY.UseCompatibleTextRendering = true;
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.ImeMode = ImeMode.NoControl;
			this.label4.Location = new Point(408, 10);
			this.label4.Name = "label4";
			this.label4.Size = new Size(11, 13);
			this.label4.TabIndex = 226;
			this.label4.Text = "°";
			this.radEdge.AutoSize = true;
			this.radEdge.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radEdge.ImeMode = ImeMode.NoControl;
			this.radEdge.Location = new Point(376, 10);
			this.radEdge.Name = "radEdge";
			this.radEdge.Size = new Size(45, 19);
			this.radEdge.TabIndex = 22;
			this.radEdge.Text = "Edge";
			this.radEdge.UseCompatibleTextRendering = true;
			this.radEdge.UseVisualStyleBackColor = true;
			this.radEdge.CheckedChanged += this.DebugRays_CheckedChanged;
			this.radArea.AutoSize = true;
			this.radArea.Checked = true;
			this.radArea.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radArea.ImeMode = ImeMode.NoControl;
			this.radArea.Location = new Point(105, 10);
			this.radArea.Name = "radArea";
			this.radArea.Size = new Size(43, 19);
			this.radArea.TabIndex = 19;
			this.radArea.TabStop = true;
			this.radArea.Text = "Face";
			this.radArea.UseCompatibleTextRendering = true;
			this.radArea.UseVisualStyleBackColor = true;
			this.radArea.CheckedChanged += this.DebugRays_CheckedChanged;
			this.radLineX.AutoSize = true;
			this.radLineX.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radLineX.ImeMode = ImeMode.NoControl;
			this.radLineX.Location = new Point(189, 10);
			this.radLineX.Name = "radLineX";
			this.radLineX.Size = new Size(56, 19);
			this.radLineX.TabIndex = 20;
			this.radLineX.Text = "Line (X)";
			this.radLineX.UseCompatibleTextRendering = true;
			this.radLineX.UseVisualStyleBackColor = true;
			this.radLineX.CheckedChanged += this.DebugRays_CheckedChanged;
			this.panel6.BorderStyle = BorderStyle.FixedSingle;
			this.panel6.Controls.Add(this.labYDeviation);
			this.panel6.Controls.Add(this.labDeviation);
			this.panel6.Controls.Add(this.radRadialDeviation);
			this.panel6.Controls.Add(this.txtSquareX);
			this.panel6.Controls.Add(this.radXYDeviation);
			this.panel6.Controls.Add(this.txtSquareY);
			this.panel6.Controls.Add(this.label4);
			this.panel6.Controls.Add(this.label3);
			this.panel6.Controls.Add(this.labSquareY);
			this.panel6.Location = new Point(9, 419);
			this.panel6.Name = "panel6";
			this.panel6.Size = new Size(542, 42);
			this.panel6.TabIndex = 234;
			this.labYDeviation.AutoSize = true;
			this.labYDeviation.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labYDeviation.ImeMode = ImeMode.NoControl;
			this.labYDeviation.Location = new Point(341, 10);
			this.labYDeviation.Name = "labYDeviation";
			this.labYDeviation.Size = new Size(13, 18);
			this.labYDeviation.TabIndex = 231;
			this.labYDeviation.Text = "X:";
			this.labYDeviation.UseCompatibleTextRendering = true;
			this.labDeviation.AutoSize = true;
			this.labDeviation.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labDeviation.ForeColor = Color.YellowGreen;
			this.labDeviation.ImeMode = ImeMode.NoControl;
			this.labDeviation.Location = new Point(4, 11);
			this.labDeviation.Name = "labDeviation";
			this.labDeviation.Size = new Size(50, 18);
			this.labDeviation.TabIndex = 204;
			this.labDeviation.Text = "Deviation";
			this.labDeviation.UseCompatibleTextRendering = true;
			this.panel7.BorderStyle = BorderStyle.FixedSingle;
			this.panel7.Controls.Add(this.radCenterPoint);
			this.panel7.Controls.Add(this.radLineY);
			this.panel7.Controls.Add(this.labDebugRays);
			this.panel7.Controls.Add(this.radArea);
			this.panel7.Controls.Add(this.radEdge);
			this.panel7.Controls.Add(this.radLineX);
			this.panel7.Location = new Point(9, 563);
			this.panel7.Name = "panel7";
			this.panel7.Size = new Size(542, 42);
			this.panel7.TabIndex = 235;
			this.radCenterPoint.AutoSize = true;
			this.radCenterPoint.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radCenterPoint.ImeMode = ImeMode.NoControl;
			this.radCenterPoint.Location = new Point(456, 10);
			this.radCenterPoint.Name = "radCenterPoint";
			this.radCenterPoint.Size = new Size(46, 19);
			this.radCenterPoint.TabIndex = 23;
			this.radCenterPoint.Text = "Point";
			this.radCenterPoint.UseCompatibleTextRendering = true;
			this.radCenterPoint.UseVisualStyleBackColor = true;
			this.radCenterPoint.CheckedChanged += this.DebugRays_CheckedChanged;
			this.radLineY.AutoSize = true;
			this.radLineY.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radLineY.ImeMode = ImeMode.NoControl;
			this.radLineY.Location = new Point(284, 10);
			this.radLineY.Name = "radLineY";
			this.radLineY.Size = new Size(56, 19);
			this.radLineY.TabIndex = 21;
			this.radLineY.Text = "Line (Y)";
			this.radLineY.UseCompatibleTextRendering = true;
			this.radLineY.UseVisualStyleBackColor = true;
			this.radLineY.CheckedChanged += this.DebugRays_CheckedChanged;
			this.labDebugRays.AutoSize = true;
			this.labDebugRays.Font = new Font("Calibri", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labDebugRays.ForeColor = Color.YellowGreen;
			this.labDebugRays.ImeMode = ImeMode.NoControl;
			this.labDebugRays.Location = new Point(4, 11);
			this.labDebugRays.Name = "labDebugRays";
			this.labDebugRays.Size = new Size(62, 18);
			this.labDebugRays.TabIndex = 204;
			this.labDebugRays.Text = "Debug Rays:";
			this.labDebugRays.UseCompatibleTextRendering = true;
			this.lblSourceTotalGPU.AutoSize = true;
			this.lblSourceTotalGPU.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblSourceTotalGPU.ForeColor = Color.DarkGray;
			this.lblSourceTotalGPU.ImeMode = ImeMode.NoControl;
			this.lblSourceTotalGPU.Location = new Point(426, 11);
			this.lblSourceTotalGPU.Name = "lblSourceTotalGPU";
			this.lblSourceTotalGPU.Size = new Size(79, 18);
			this.lblSourceTotalGPU.TabIndex = 230;
			this.lblSourceTotalGPU.Text = "GPU: 12.21E+10";
			this.lblSourceTotalGPU.UseCompatibleTextRendering = true;
			base.AutoScaleMode = AutoScaleMode.Inherit;
			base.BackColor = Color.FromArgb(53, 56, 57);
			base.ClientSize = new Size(559, 635);
			base.Controls.Add(this.panel7);
			base.Controls.Add(this.panel6);
			base.Controls.Add(this.panel3);
			base.Controls.Add(this.panel2);
			base.Controls.Add(this.panPolyMono);
			base.Controls.Add(this.pnlPower);
			base.Controls.Add(this.panTab2);
			this.ForeColor = Color.DarkGray;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MinimumSize = new Size(542, 673);
			base.Name = "frmCustomLightSource";
			base.Opacity = 0.9999999999999999;
			this.Text = "Light Source Definition";
			base.Load += this.FX64_LightSourceControl_Load;
			this.pnlPower.ResumeLayout(false);
			this.pnlPower.PerformLayout();
			this.panTab2.ResumeLayout(false);
			this.panTab2.PerformLayout();
			this.panPoly.ResumeLayout(false);
			this.panPolyMono.ResumeLayout(false);
			this.panPolyMono.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Both intensity boxes sit at the same spot in pnlPower; radIntensity_CheckedChanged shows
		/// and enables one at a time.
		/// </summary>
		public FX64_Controls.FX64_NumericBox txtIntensityWatt;
		public FX64_Controls.FX64_NumericBox txtIntensityLumen;
		private FX64_Controls.FX64_RadioButton radWatt;
		private FX64_Controls.FX64_RadioButton radLumen;
		private Label labPower;
		private Panel pnlPower;
		private Panel panTab2;
		private ComboBox cmbSelectedSpectrum;
		private FX64_Controls.FX64_ButtonSmall cmdDelete;
		private FX64_Controls.FX64_ButtonSmall cmdNew;
		private FX64_Controls.FX64_ButtonSmall cmdEdit;
		private Panel panPolyMono;
		private FX64_Controls.FX64_RadioButton optPoly;
		private FX64_Controls.FX64_RadioButton optMono;
		private Panel panPoly;
		private Label labSpectrum;
		private Panel panel2;
		private FX64_Controls.FX64_RadioButton radLambertian;
		private FX64_Controls.FX64_RadioButton radIsotropic;
		private Label labRaysDistribution;
		private Panel panel3;
		private Label labRaysDensity;
		private FX64_Controls.FX64_RadioButton optPolarizationCircular;
		private FX64_Controls.FX64_RadioButton optPolarizationLinear;
		private Label labRaysPolarisation;
		private CheckBox chkPolarisationRandomAngle;
		private Panel panel5;
		private FX64_Controls.FX64_RadioButton optPolarisationVertical;
		private FX64_Controls.FX64_RadioButton optPolarisationHorizontal;
		private Panel panel4;
		private FX64_Controls.FX64_RadioButton optPolarisationRightHand;
		private FX64_Controls.FX64_RadioButton optPolarisationLeftHand;
		public FX64_Controls.FX64_NumericBox txtWavelength;
		public FX64_Controls.FX64_NumericBox txtTotalRays;
		private Label labSrcTotal;
		public FX64_Controls.FX64_NumericBox txtSquareX;
		public FX64_Controls.FX64_NumericBox txtSquareY;
		public FX64_Controls.FX64_RadioButton radXYDeviation;
		private Label label3;
		public FX64_Controls.FX64_RadioButton radRadialDeviation;
		private Label labSquareY;
		private Label label4;
		public FX64_Controls.FX64_RadioButton radEdge;
		public FX64_Controls.FX64_RadioButton radArea;
		public FX64_Controls.FX64_RadioButton radLineX;
		private Panel panel6;
		private Label labDeviation;
		private Panel panel7;
		public FX64_Controls.FX64_RadioButton radLineY;
		private Label labDebugRays;
		public FX64_Controls.FX64_RadioButton radCenterPoint;
		private FX64_Controls.FX64_RadioButton radGaussian;
		private FX64_Controls.FX64_Graph SpectrumGraph;
		private Label labYDeviation;
		private Label label6;
		/// <summary>
		/// The designer texts of the two total labels are placeholders; DisplayTotalRays overwrites
		/// them.
		/// </summary>
		private Label lblSourceTotalCPU;
		private Label lblSourceTotalGPU;

        #endregion
    }
}
