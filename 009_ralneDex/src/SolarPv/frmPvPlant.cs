/*
 * A form for editing a PV plant definition, laying it out in the background and sending the result
 * to the open Inventor assembly. Build creates every input row through Number, TextRow, Check,
 * Combo and Add, and each row is registered in _inputs with a Show callback that copies _work into
 * the control and an Applies rule that enables or disables it. Fill pushes _work into all controls
 * while _loading holds back their change events. A user edit goes through Apply and Changed, which
 * restarts a 600 ms timer whose tick calls StartDesign. StartDesign runs PvDesigner.Design on a
 * snapshot, and Post drops any callback from a run that is no longer current. RequestBuild creates
 * the plant at once if a design exists, or sets _buildRequested so that the finished design
 * creates it.
 */
namespace ralneDex.SolarPv
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using ralneDex.FX64_Controls;
	using ralneDex.SolarField;

	/// <summary>
	/// The PV plant area: site, weather, free area or roof, layout of the rows,
	/// the module, and the losses.
	/// </summary>
	internal sealed class frmPvPlant : FX64_WindowsForm
	{
		/// <summary>
		/// The page that rows are currently added to. Build reassigns it before each page, so Head
		/// and Add always write into the latest page.
		/// </summary>
		private TableLayoutPanel table;
		/// <summary>The plant as it is being worked on.</summary>
		private PvDefinition _work;
		/// <summary>The roof that surface selections belong to.</summary>
		private PvMesh _mesh;
		/// <summary>The designed plant shown in the result.</summary>
		private PvDefinition _designed;
		/// <summary>
		/// The token source of the latest design run. Post compares its reference so that callbacks
		/// from older runs are dropped.
		/// </summary>
		private CancellationTokenSource _running;
		/// <summary>
		/// True from the start of a run until its result is posted. RequestBuild uses it to decide
		/// whether to wait for the run or start a new one.
		/// </summary>
		private bool _designing;
		/// <summary>
		/// Set when a build is asked for before a design exists. Any change, failed check or design
		/// error clears it, and a successful design consumes it.
		/// </summary>
		private bool _buildRequested;
		/// <summary>
		/// Kept so ShowSummary can show the text again after a display-only change, without a new
		/// design.
		/// </summary>
		private string _summary;
		/// <summary>
		/// The rows in the order Add registered them. Fill and Enable walk this list.
		/// </summary>
		private readonly List<Input> _inputs = new List<Input>();
		private readonly PvMapView preview = new PvMapView { Name = "preview", Dock = DockStyle.Fill, Side = true };
		private readonly TextBox txtResult = new TextBox { Name = "txtResult", Dock = DockStyle.Bottom, Height = 178, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BackColor = SolarColors.Box, ForeColor = SolarColors.Text, BorderStyle = BorderStyle.None };
		private readonly Button cmdBuild = Command("cmdBuild");
		private readonly Button cmdSimulate = Command("cmdSimulate");
		private readonly Button cmdClose = Command("cmdClose");
		private readonly Button cmdRoof = Command("cmdRoof");
		private readonly Label lblRoof = new Label { Name = "lblRoof", AutoSize = true, ForeColor = SolarColors.Dim, MaximumSize = new Size(390, 0) };
		/// <summary>
		/// Debounce timer. Every Changed call restarts it, so a design starts 600 ms after the last
		/// edit and not after each keystroke.
		/// </summary>
		private readonly System.Windows.Forms.Timer delay = new System.Windows.Forms.Timer { Interval = 600 };
		/// <summary>
		/// Starts true so control events raised while Build and the first Fill set values do not
		/// reach Apply.
		/// </summary>
		private bool _loading = true;

		internal frmPvPlant()
		{
			// Set before Build, because Build chooses every text through SolarText.T.
			SolarText.German = FX64_Utility.Language == "Deutsch";
			Name = "frmPvPlant";
			Text = SolarText.T("Photovoltaik: Anlage auslegen", Lang.Tr("Photovoltaics: lay out a plant"));
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			AutoScaleMode = AutoScaleMode.Dpi;
			Font = new Font("Segoe UI", 9);
			ClientSize = new Size(1260, 800);
			MinimumSize = new Size(980, 600);
			BackColor = SolarColors.Back;
			ForeColor = SolarColors.Text;
			Padding = new Padding(8);
			// Defaults first, so a failed or empty read of the assembly still leaves a usable
			// definition.
			_work = new PvDefinition();
			Build();
			// The plant of the active assembly, when there is one.
			try
			{
				// Any failure here is logged and the form opens with the defaults.
				var doc = PvBuilder.ActiveAssembly();
				var def = PvBuilder.Read(doc);
				// The mesh is only read for a plant that was found in the same document.
				if (def != null) { _work = def; _mesh = PvBuilder.Mesh(doc, def); }
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); }
			// Runs while _loading is still true, so the values pushed into the controls do not
			// count as edits.
			Fill();
			_loading = false;
			// Stopping first makes each restart of the timer fire exactly once.
			delay.Tick += (s, e) => { delay.Stop(); StartDesign(); };
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The first design waits until the form is shown, because Post does nothing until the
			// window handle exists.
			StartDesign();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Cancelling makes Post drop any callback still queued from the run.
			_running?.Cancel();
			delay.Dispose();
			base.OnClosed(e);
		}

		/// <summary>
		/// Shared style for every command button, including the two weather buttons.
		/// </summary>
		private static Button Command(string name) => new Button
		{
			Name = name, AutoSize = true, MinimumSize = new Size(110, 30),
			FlatStyle = FlatStyle.Flat, Margin = new Padding(3, 6, 6, 3),
			ForeColor = SolarColors.Text
		};

		// ====================================================================
		//  Layout
		// ====================================================================

		private void Build()
		{
			// Rows appear in call order. Each Number, Check, Combo or TextRow call adds a label
			// and a control to the page currently held in table.
			var pages = new SolarTabs("tabs", 235, 165);
			// Shared Applies rule for rows that only make sense on open ground.
			Func<PvDefinition, bool> ground = d => d.Site == PvSite.Ground;
			table = pages.AddPage("tabSite", SolarText.T("Standort", Lang.Tr("Site")));
			TextRow("txtName", SolarText.T("Name", Lang.Tr("Name")), d => d.Name, (d, v) => d.Name = v);
			Number("numLatitude", SolarText.T("Breite (°, Nord +)", Lang.Tr("Latitude (°, north +)")), -89, 89, 4, d => d.Latitude, (d, v) => d.Latitude = v);
			Number("numLongitude", SolarText.T("Länge (°, Ost +)", Lang.Tr("Longitude (°, east +)")), -180, 180, 4, d => d.Longitude, (d, v) => d.Longitude = v);
			Number("numAltitude", SolarText.T("Geländehöhe (m)", Lang.Tr("Altitude (m)")), -400, 6000, 0, d => d.Altitude, (d, v) => d.Altitude = v);
			Number("numUtc", SolarText.T("Uhrzeit = UTC + (h)", Lang.Tr("Clock = UTC + (h)")), -12, 14, 2, d => d.UtcOffset, (d, v) => d.UtcOffset = v);
			var date = new DateTimePicker { Name = "dtpDate", Format = DateTimePickerFormat.Short, Width = 150 };
			date.ValueChanged += (s, e) => Apply(d => d.Date = date.Value.Date);
			Add(SolarText.T("Auslegungstag", Lang.Tr("Design day")), date, d => date.Value = d.Date);
			Check("chkNoon", SolarText.T("zum wahren Mittag", Lang.Tr("at solar noon")), "", d => d.AtSolarNoon, (d, v) => d.AtSolarNoon = v);
			// Enabled only when solar noon is not ticked.
			Number("numTime", SolarText.T("sonst Uhrzeit (h)", Lang.Tr("otherwise time (h)")), 0, 23.99M, 2, d => d.TimeOfDay, (d, v) => d.TimeOfDay = v, d => !d.AtSolarNoon);

			table = pages.AddPage("tabWeather", SolarText.T("Wetter", Lang.Tr("Weather")));
			Weather();
			// These clear-sky values are enabled only while no weather file is set (an empty
			// WeatherFile).
			Number("numTurbidity", SolarText.T("Linke-Trübung (klarer Himmel)", Lang.Tr("Linke turbidity (clear sky)")), 1, 10, 1, d => d.Turbidity, (d, v) => d.Turbidity = v, d => d.WeatherFile == "");
			Number("numAir", SolarText.T("Lufttemperatur (°C)", Lang.Tr("Air temperature (°C)")), -40, 55, 1, d => d.AirTemperature, (d, v) => d.AirTemperature = v, d => d.WeatherFile == "");
			Number("numWind", SolarText.T("Wind (m/s)", Lang.Tr("Wind (m/s)")), 0, 30, 1, d => d.Wind, (d, v) => d.Wind = v, d => d.WeatherFile == "");
			Number("numAlbedo", SolarText.T("Bodenreflexion (Albedo)", Lang.Tr("Ground albedo")), 0, 1, 2, d => d.Albedo, (d, v) => d.Albedo = v);

			table = pages.AddPage("tabArea", SolarText.T("Fläche", Lang.Tr("Area")));
			Combo("cmbSite", SolarText.T("Aufstellung", Lang.Tr("Site")), new object[] { SolarText.T("Freifläche", Lang.Tr("Open ground")), SolarText.T("Dachflächen", Lang.Tr("Roof faces")) }, d => (int)d.Site, (d, v) =>
			{
				// The combo index is cast to PvSite, so the item order must match the enum order.
				// The margin is swapped only when it still holds the other site's default (1 m on
				// ground, 0.3 m on roof). A ground margin of 2 m stays 2 m after switching to
				// roof.
				d.Site = (PvSite)v;
				// The two sites keep their own kind of margin.
				if (d.Site == PvSite.Roof && d.Margin == 1) d.Margin = 0.3;
				else if (d.Site == PvSite.Ground && d.Margin == 0.3) d.Margin = 1;
			}, null, 260);
			// Ground-only rows are disabled for roof plants but keep their values.
			Number("numWidth", SolarText.T("Breite Ost-West (m)", Lang.Tr("Width east-west (m)")), 5, 5000, 1, d => d.Width, (d, v) => d.Width = v, ground);
			Number("numLength", SolarText.T("Länge Nord-Süd (m)", Lang.Tr("Length north-south (m)")), 5, 5000, 1, d => d.Length, (d, v) => d.Length = v, ground);
			Number("numSlope", SolarText.T("Hangneigung (°)", Lang.Tr("Slope (°)")), 0, 40, 1, d => d.Slope, (d, v) => d.Slope = v, ground);
			// Enabled only on ground with a slope above zero, because a flat site has no fall
			// direction.
			Number("numSlopeAzimuth", SolarText.T("Hang fällt nach (° Azimut)", Lang.Tr("Slope falls towards (° azimuth)")), 0, 359, 0, d => d.SlopeAzimuth, (d, v) => d.SlopeAzimuth = v, d => ground(d) && d.Slope > 0);
			Check("chkModelUpY", SolarText.T("Modell: Y zeigt nach oben", Lang.Tr("Model: Y is up")), "", d => d.ModelUpY, (d, v) => d.ModelUpY = v, roof2 => roof2.Site == PvSite.Roof);
			Number("numModelNorth", SolarText.T("Norden im Modell gedreht (°)", Lang.Tr("North in the model rotated (°)")), -180, 180, 1, d => d.ModelNorth, (d, v) => d.ModelNorth = v, roof2 => roof2.Site == PvSite.Roof);
			cmdRoof.Text = SolarText.T("Dachflächen wählen …", Lang.Tr("Select roof faces …"));
			cmdRoof.Click += (s, e) => PickRoof();
			// A button row with no Show callback, so Fill leaves it alone and only its Applies
			// rule acts on it.
			Add("", cmdRoof, null, roof2 => roof2.Site == PvSite.Roof);
			// Added directly and not through Add, so it is not in _inputs and is never disabled.
			// ShowRoof sets its text.
			table.Controls.Add(lblRoof);
			table.SetColumnSpan(lblRoof, 2);
			Number("numMargin", SolarText.T("Freier Rand (m)", Lang.Tr("Margin (m)")), 0, 50, 2, d => d.Margin, (d, v) => d.Margin = v);
			Check("chkRaised", SolarText.T("Flachdach: aufständern", Lang.Tr("Flat roof: raise")), "", d => d.RaisedOnFlatRoof, (d, v) => d.RaisedOnFlatRoof = v, roof2 => roof2.Site == PvSite.Roof);
			Number("numRoofGap", SolarText.T("Abstand zum Dach (m)", Lang.Tr("Gap to the roof (m)")), 0, 1, 2, d => d.RoofGap, (d, v) => d.RoofGap = v, roof2 => roof2.Site == PvSite.Roof);

			table = pages.AddPage("tabPlant", SolarText.T("Anlage", Lang.Tr("Plant")));
			Head(SolarText.T("Bauart und Tische", Lang.Tr("Type and tables")));
			// Index and PvMount value map one to one, so the items must stay in enum order.
			Combo("cmbMount", SolarText.T("Bauart", Lang.Tr("Type")), new object[] { SolarText.T("Feste Reihen", Lang.Tr("Fixed rows")), SolarText.T("Fest Ost-West", Lang.Tr("Fixed east-west")), SolarText.T("Einachsig nachgeführt", Lang.Tr("Single-axis tracking")), SolarText.T("Zweiachsig nachgeführt", Lang.Tr("Dual-axis tracking")) }, d => (int)d.Mount, (d, v) => d.Mount = (PvMount)v, null, 260);
			Check("chkPortrait", SolarText.T("Module hochkant", Lang.Tr("Modules in portrait")), "", d => d.Mounting.Portrait, (d, v) => d.Mounting.Portrait = v);
			Number("numAcross", SolarText.T("Module quer je Tisch", Lang.Tr("Modules across per table")), 1, 12, 0, d => d.Mounting.Across, (d, v) => d.Mounting.Across = (int)v);
			Number("numAlong", SolarText.T("Module längs je Tisch", Lang.Tr("Modules along per table")), 1, 120, 0, d => d.Mounting.Along, (d, v) => d.Mounting.Along = (int)v);
			// Trackers set their own angle, so a fixed tilt is disabled for them.
			Number("numTilt", SolarText.T("Neigung (°)", Lang.Tr("Tilt (°)")), 0, 90, 1, d => d.Mounting.Tilt, (d, v) => d.Mounting.Tilt = v, d => !d.Tracking);
			// Yield-based tilt is offered only for fixed rows on ground. SameDesign then ignores
			// the tilt the design filled in.
			Check("chkAutoTilt", SolarText.T("Neigung nach Ertrag", Lang.Tr("Tilt by yield")), "", d => d.AutoTilt, (d, v) => d.AutoTilt = v, d => d.Mount == PvMount.Fixed && ground(d));
			Number("numAzimuth", SolarText.T("Ausrichtung bzw. Achse (° Azimut)", Lang.Tr("Facing or axis (° azimuth)")), -90, 360, 0, d => d.Mounting.Azimuth, (d, v) => d.Mounting.Azimuth = v, d => d.Mount != PvMount.DualAxis);
			Number("numPitch", SolarText.T("Reihenabstand (m)", Lang.Tr("Row pitch (m)")), 0.3M, 100, 2, d => d.Mounting.Pitch, (d, v) => d.Mounting.Pitch = v);
			// A value above zero lets the design choose the pitch. SameDesign then treats the
			// entered pitch as equal to the designed one.
			Number("numAutoPitch", SolarText.T("Abstand: Schatten höchstens (%, 0 = fest)", Lang.Tr("Pitch: shading at most (%, 0 = fixed)")), 0, 30, 1, d => d.AutoPitchLoss, (d, v) => d.AutoPitchLoss = v, d => ground(d) && d.Mount != PvMount.DualAxis);
			Number("numPitchAlong", SolarText.T("Lücke in der Reihe / Abstand O-W (m)", Lang.Tr("Gap in row / spacing E-W (m)")), 0, 100, 2, d => d.Mounting.PitchAlong, (d, v) => d.Mounting.PitchAlong = v);
			Number("numHeight", SolarText.T("Unterkante bzw. Achshöhe (m)", Lang.Tr("Lower edge or axis height (m)")), 0, 30, 2, d => d.Mounting.Height, (d, v) => d.Mounting.Height = v);
			Number("numMaxAngle", SolarText.T("Größter Drehwinkel (°)", Lang.Tr("Largest angle (°)")), 1, 90, 0, d => d.Mounting.MaxAngle, (d, v) => d.Mounting.MaxAngle = v, d => d.Tracking);
			Check("chkBacktrack", SolarText.T("Rückführung (Backtracking)", Lang.Tr("Backtracking")), "", d => d.Mounting.Backtracking, (d, v) => d.Mounting.Backtracking = v, d => d.Mount == PvMount.SingleAxis);
			Head(SolarText.T("Vorgabe", Lang.Tr("Target")));
			// The selected index maps to PvSizing. Only the matching target row below is enabled.
			Combo("cmbSizing", SolarText.T("Vorgabe", Lang.Tr("Given")), new object[] { SolarText.T("Fläche füllen", Lang.Tr("Fill the area")), SolarText.T("Anzahl Module", Lang.Tr("Number of modules")), SolarText.T("Leistung", Lang.Tr("Power")) }, d => (int)d.Sizing, (d, v) => d.Sizing = (PvSizing)v);
			Number("numModules", SolarText.T("Anzahl Module", Lang.Tr("Number of modules")), 1, 200000, 0, d => d.Modules, (d, v) => d.Modules = (int)v, d => d.Sizing == PvSizing.Modules);
			Number("numPower", SolarText.T("Leistung (kWp)", Lang.Tr("Power (kWp)")), 0.1M, 100000, 1, d => d.PowerKwp, (d, v) => d.PowerKwp = v, d => d.Sizing == PvSizing.Power);
			Head(SolarText.T("Darstellung in Inventor", Lang.Tr("Display in Inventor")));
			Combo("cmbDisplay", SolarText.T("Module als", Lang.Tr("Modules as")), new object[] { SolarText.T("Auto (> " + 150 + ": Grafik)", Lang.Tr("Auto (> ") + 150 + Lang.Tr(": graphics)")), SolarText.T("Bauteile", Lang.Tr("Parts")), SolarText.T("Grafik (keine Bauteile)", Lang.Tr("Graphics (no parts)")) }, d => (int)d.Display, (d, v) => d.Display = (PvDisplay)v, null, 320);

			table = pages.AddPage("tabModule", SolarText.T("Modul", Lang.Tr("Module")));
			TextRow("txtModule", SolarText.T("Bezeichnung", Lang.Tr("Name")), d => d.Module.Name, (d, v) => d.Module.Name = v);
			Number("numModulePower", SolarText.T("Leistung (Wp)", Lang.Tr("Power (Wp)")), 10, 1500, 0, d => d.Module.Power, (d, v) => d.Module.Power = v);
			Number("numModuleLength", SolarText.T("Lange Kante (m)", Lang.Tr("Long edge (m)")), 0.3M, 5, 3, d => d.Module.Length, (d, v) => d.Module.Length = v);
			Number("numModuleWidth", SolarText.T("Kurze Kante (m)", Lang.Tr("Short edge (m)")), 0.3M, 5, 3, d => d.Module.Width, (d, v) => d.Module.Width = v);
			Number("numCoefficient", SolarText.T("Temperaturkoeffizient (%/K)", Lang.Tr("Temperature coefficient (%/K)")), -1, 0, 3, d => d.Module.TemperatureCoefficient, (d, v) => d.Module.TemperatureCoefficient = v);
			Number("numStrings", SolarText.T("Teilstränge (Bypassdioden)", Lang.Tr("Substrings (bypass diodes)")), 1, 12, 0, d => d.Module.Substrings, (d, v) => d.Module.Substrings = (int)v);
			Number("numB0", SolarText.T("Winkelverlust b0", Lang.Tr("Angle loss b0")), 0, 0.2M, 3, d => d.Module.AngleLoss, (d, v) => d.Module.AngleLoss = v);
			Number("numU0", SolarText.T("Wärmeabgabe U0 (W/m²K)", Lang.Tr("Heat loss U0 (W/m²K)")), 5, 60, 1, d => d.Module.HeatU0, (d, v) => d.Module.HeatU0 = v);
			Number("numU1", SolarText.T("Wärmeabgabe je Wind U1", Lang.Tr("Heat loss per wind U1")), 0, 20, 2, d => d.Module.HeatU1, (d, v) => d.Module.HeatU1 = v);

			table = pages.AddPage("tabLosses", SolarText.T("Verluste", Lang.Tr("Losses")));
			Head(SolarText.T("Wechselrichter und Verluste (%)", Lang.Tr("Inverter and losses (%)")));
			Number("numDcAc", SolarText.T("DC/AC-Verhältnis", Lang.Tr("DC/AC ratio")), 0.5M, 3, 2, d => d.Electrics.DcAcRatio, (d, v) => d.Electrics.DcAcRatio = v);
			Number("numInverter", SolarText.T("Wirkungsgrad Wechselrichter", Lang.Tr("Inverter efficiency")), 50, 100, 1, d => d.Electrics.InverterEfficiency, (d, v) => d.Electrics.InverterEfficiency = v);
			Number("numSoiling", SolarText.T("Verschmutzung", Lang.Tr("Soiling")), 0, 30, 1, d => d.Electrics.Soiling, (d, v) => d.Electrics.Soiling = v);
			Number("numMismatch", SolarText.T("Mismatch", Lang.Tr("Mismatch")), 0, 20, 1, d => d.Electrics.Mismatch, (d, v) => d.Electrics.Mismatch = v);
			Number("numWiring", SolarText.T("DC-Kabel", Lang.Tr("DC cables")), 0, 20, 1, d => d.Electrics.DcWiring, (d, v) => d.Electrics.DcWiring = v);
			Number("numConnections", SolarText.T("Steckverbinder", Lang.Tr("Connections")), 0, 10, 1, d => d.Electrics.Connections, (d, v) => d.Electrics.Connections = v);
			Number("numDegradation", SolarText.T("Anfangsdegradation", Lang.Tr("Initial degradation")), 0, 10, 1, d => d.Electrics.InitialDegradation, (d, v) => d.Electrics.InitialDegradation = v);
			Number("numTolerance", SolarText.T("Leistungstoleranz", Lang.Tr("Power tolerance")), 0, 10, 1, d => d.Electrics.Tolerance, (d, v) => d.Electrics.Tolerance = v);
			Number("numAcLoss", SolarText.T("AC-Seite (Kabel, Trafo)", Lang.Tr("AC side (cables, transformer)")), 0, 20, 1, d => d.Electrics.AcLoss, (d, v) => d.Electrics.AcLoss = v);

			cmdBuild.Text = SolarText.T("In Inventor erzeugen", Lang.Tr("Create in Inventor"));
			cmdSimulate.Text = SolarText.T("Ausrichten und simulieren", Lang.Tr("Align and simulate"));
			cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft };
			// Right-to-left flow places the first control, Close, at the far right.
			buttons.Controls.AddRange(new Control[] { cmdClose, cmdSimulate, cmdBuild });
			var left = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8, 0, 0, 0) };
			// The Fill-docked preview is added first. Docked controls are laid out from the last
			// added, so the buttons take the bottom, the text box sits above them, and the preview
			// fills what remains.
			left.Controls.Add(preview);
			left.Controls.Add(txtResult);
			left.Controls.Add(buttons);
			Controls.Add(left);
			Controls.Add(pages);

			// The handlers are attached only after all rows exist.
			cmdBuild.Click += (s, e) => RequestBuild();
			cmdSimulate.Click += (s, e) => Simulate();
			cmdClose.Click += (s, e) => Close();
		}

		private void Head(string text)
		{
			// A bold section heading that spans both columns and is not registered as an input.
			var label = new Label { Text = text, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 10, 3, 3), ForeColor = Color.Orange };
			table.Controls.Add(label);
			table.SetColumnSpan(label, 2);
		}

		private void Add(string text, Control control, Action<PvDefinition> show, Func<PvDefinition, bool> applies = null)
		{
			// The label and its control take two consecutive cells of the page table.
			table.Controls.Add(new Label { Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
			if (control is CheckBox) control.Margin = new Padding(3, 6, 3, 3);
			if (control is TextBox || control is ComboBox || control is NumericUpDown)
			{
				control.BackColor = SolarColors.Box;
				control.ForeColor = SolarColors.Text;
			}
			table.Controls.Add(control);
			// A null Show means Fill never refreshes the control. A null Applies means Enable
			// always enables it.
			_inputs.Add(new Input { Box = control, Show = show, Applies = applies });
		}

		/// <summary>A number box with its limits.</summary>
		private void Number(string name, string label, decimal minimum, decimal maximum, int decimals,
			Func<PvDefinition, double> get, Action<PvDefinition, double> set, Func<PvDefinition, bool> applies = null)
		{
			// Boxes with two or more decimals step by 0.1 and all others by 1. Latitude with 4
			// decimals steps by 0.1, altitude with 0 decimals by 1.
			var box = new NumericUpDown { Name = name, Minimum = minimum, Maximum = maximum, DecimalPlaces = decimals, Width = 150, Increment = decimals >= 2 ? 0.1M : 1 };
			box.ValueChanged += (s, e) => Apply(d => set(d, (double)box.Value));
			// The stored value is clamped into the box range, since an out-of-range Value on a
			// NumericUpDown throws. A stored tilt of 95 shows as 90, and because Fill runs with
			// _loading set, _work keeps 95 until the box is edited.
			Add(label, box, d => box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)get(d))), applies);
		}

		private void TextRow(string name, string label, Func<PvDefinition, string> get, Action<PvDefinition, string> set)
		{
			var box = new TextBox { Name = name, Width = 150 };
			// The name is stored trimmed, so surrounding spaces never reach the definition.
			box.TextChanged += (s, e) => Apply(d => set(d, box.Text.Trim()));
			Add(label, box, d => box.Text = get(d));
		}

		private void Check(string name, string text, string label, Func<PvDefinition, bool> get, Action<PvDefinition, bool> set, Func<PvDefinition, bool> applies = null)
		{
			// The checkbox itself has no text; its description is in the label cell that Add
			// creates.
			var box = new CheckBox { Name = name, Text = "", AutoSize = true };
			box.CheckedChanged += (s, e) => Apply(d => set(d, box.Checked));
			Add(text, box, d => box.Checked = get(d), applies);
		}

		private void Combo(string name, string label, object[] items, Func<PvDefinition, int> get, Action<PvDefinition, int> set, Func<PvDefinition, bool> applies = null, int dropDown = 260)
		{
			// DropDownList allows no free text, so SelectedIndex is always one of the listed
			// items.
			var box = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DropDownWidth = dropDown };
			box.Items.AddRange(items);
			box.SelectedIndexChanged += (s, e) => Apply(d => set(d, box.SelectedIndex));
			Add(label, box, d => box.SelectedIndex = get(d), applies);
		}

		// ====================================================================
		//  The sky the design runs under
		// ====================================================================

		private void Weather()
		{
			var shown = new TextBox { Name = "txtWeather", ReadOnly = true, Width = 150 };
			// Only the file name is shown. An empty path shows an empty box, which stands for
			// clear sky.
			Add(SolarText.T("Wetterdatei (leer = klar)", Lang.Tr("Weather file (empty = clear)")), shown, d => shown.Text = d.WeatherFile == "" ? "" : System.IO.Path.GetFileName(d.WeatherFile));
			var open = Command("cmdWeather");
			open.Text = SolarText.T("Datei laden …", Lang.Tr("Load file …"));
			var clear = Command("cmdWeatherClear");
			clear.Text = SolarText.T("Klarer Himmel", Lang.Tr("Clear sky"));
			open.Click += (s, e) =>
			{
				using (var dialog = new OpenFileDialog())
				{
					dialog.Filter = SolarText.T("Wetterdateien", Lang.Tr("Weather files")) + " (*.csv;*.epw)|*.csv;*.epw";
					if (dialog.ShowDialog(this) != DialogResult.OK) return;
					try
					{
						// The file is loaded before WeatherFile is set, so a file that fails to
						// load leaves the definition unchanged and shows the error instead.
						var weather = PvWeather.Load(dialog.FileName, _work.Date.Year);
						Apply(d => d.WeatherFile = dialog.FileName);
						// The site is offered only when the file carries a latitude and either
						// coordinate differs by more than 0.5°. A file at 48.1/11.6 for a site at
						// 48.2/11.5 asks nothing.
						if (!double.IsNaN(weather.Latitude) && (Math.Abs(weather.Latitude - _work.Latitude) > 0.5 || Math.Abs(weather.Longitude - _work.Longitude) > 0.5)
							&& MessageBox.Show(this, SolarText.T("Die Datei gilt für ", Lang.Tr("The file is for ")) + weather.Latitude.ToString("0.0000") + "° / " + weather.Longitude.ToString("0.0000") + SolarText.T("°. Diesen Ort als Standort übernehmen?", Lang.Tr("°. Use this place as the site?")), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							Apply(d => { d.Latitude = weather.Latitude; d.Longitude = weather.Longitude; });
						// Apply refills only when mount or site change. This Fill shows the new
						// file name, any adopted coordinates, and which clear-sky rows now apply.
						Fill();
					}
					catch (Exception ex) { FX64_Utility.LogException(ex); txtResult.Text = ex.Message; }
				}
			};
			// Clearing returns to clear sky and refreshes the rows that depend on the file.
			clear.Click += (s, e) => { Apply(d => d.WeatherFile = ""); Fill(); };
			Add("", open, null);
			// Clearing is enabled only while a file is set.
			Add("", clear, null, d => d.WeatherFile != "");
		}

		// ====================================================================
		//  Filling and changing
		// ====================================================================

		private void Fill()
		{
			// The previous flag is restored rather than reset, so a Fill called from the
			// constructor leaves _loading true.
			var loading = _loading;
			_loading = true;
			foreach (var input in _inputs)
				if (input.Show != null) input.Show(_work);
			_loading = loading;
			// Enable and ShowRoof run after every refill, because the loaded values decide which
			// rows apply.
			Enable();
			ShowRoof();
		}

		private void Enable()
		{
			// A row is enabled when it has no rule or its rule holds for the current _work.
			foreach (var input in _inputs)
				input.Box.Enabled = input.Applies == null || input.Applies(_work);
		}

		private void ShowRoof()
		{
			// Roof status is shown only for roof plants. It gives the face count with the singular
			// or plural word and, once a mesh exists, its triangle count.
			if (_work.Site != PvSite.Roof) { lblRoof.Text = ""; return; }
			lblRoof.Text = _work.Surfaces.Count == 0
				? SolarText.T("Noch keine Flächen gewählt.", Lang.Tr("No faces selected yet."))
				: _work.Surfaces.Count + (_work.Surfaces.Count == 1 ? SolarText.T(" Fläche", Lang.Tr(" face")) : SolarText.T(" Flächen", Lang.Tr(" faces"))) + (_mesh != null ? ", " + _mesh.Triangles + SolarText.T(" Dreiecke für Schatten", Lang.Tr(" triangles for shading")) : "");
		}

		private void Apply(Action<PvDefinition> change)
		{
			// Events raised while Fill or the constructor set values are ignored here, so loading
			// never counts as an edit.
			if (_loading) return;
			// Mount and site are remembered because many Applies rules and the margin depend on
			// them.
			var mount = _work.Mount;
			var site = _work.Site;
			// After a mount or site change all rows are refilled, so a margin switched by the site
			// combo shows its new value.
			change(_work);
			// What switches what follows, so the rows show what applies.
			if (_work.Mount != mount || _work.Site != site) Fill();
			Changed();
		}

		private void Changed()
		{
			// The enabled state and the roof text follow every edit, even when no redesign is
			// needed.
			Enable();
			ShowRoof();
			// Earlier results are gone.
			_running?.Cancel();
			// Display changes do not need a new design.
			if (_designed != null && SameDesign(_designed))
			{
				// Only the display choice changed, so it is copied onto the existing design and
				// the preview stays.
				_designed.Display = _work.Display;
				ShowSummary();
				return;
			}
			// The build request is dropped together with the design, because it was asked for
			// under the old inputs.
			_designed = null;
			_buildRequested = false;
			delay.Stop();
			// Stop then Start restarts the 600 ms wait, so quick successive edits cause only one
			// design.
			delay.Start();
		}

		private bool SameDesign(PvDefinition designed)
		{
			// Comparison runs on XML copies, so clearing tables and copying fields touches neither
			// _work nor the designed plant.
			var work = PvDefinition.FromXml(_work.ToXml());
			var was = PvDefinition.FromXml(designed.ToXml());
			work.Tables.Clear();
			// The tables are the design's output and the display needs no new design, so both are
			// left out of the comparison.
			was.Tables.Clear();
			work.Display = was.Display;
			// What the design filled in counts as equal.
			if (work.AutoTilt) work.Fixed.Tilt = was.Fixed.Tilt;
			// With AutoPitchLoss above zero, such as 5 %, the entered pitch is overwritten by the
			// designed one, so only the other inputs decide.
			if (work.AutoPitchLoss > 0) work.Mounting.Pitch = was.Mounting.Pitch;
			// The two plants count as the same design when their XML texts are equal.
			return work.ToXml() == was.ToXml();
		}

		/// <summary>The surfaces to build on.</summary>
		private void PickRoof()
		{
			try
			{
				// Roof faces need an open assembly. Without one the message is shown in the result
				// box.
				var doc = PvBuilder.ActiveAssembly();
				if (doc == null) throw new InvalidOperationException(SolarText.T("Bitte zuerst die Baugruppe mit dem Gebäude öffnen.", Lang.Tr("Open the assembly with the building first.")));
				// Faces already selected in Inventor are used first. Only when there are none does
				// an interactive pick run, reporting the running count.
				var chosen = doc.SelectSet.OfType<object>().Where(o => o is Inventor.Face).ToList();
				if (chosen.Count == 0)
					chosen = PvRoofReader.Pick(n => txtResult.Text = n + SolarText.T(" Flächen gewählt, Esc beendet.", Lang.Tr(" faces selected, Esc finishes.")));
				// Nothing picked leaves surfaces and mesh as they were.
				if (chosen.Count == 0) return;
				Cursor = Cursors.WaitCursor;
				// The surfaces are read before the building mesh. Changed then starts a redesign
				// with both.
				_work.Surfaces = PvRoofReader.Surfaces(_work, chosen);
				// The building underneath is part of the roof scene.
				_mesh = PvRoofReader.Building(_work, step => { txtResult.Text = step + " ..."; txtResult.Refresh(); });
				Changed();
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); txtResult.Text = ex.Message; }
			finally { Cursor = Cursors.Default; }
		}

		// ====================================================================
		//  Designing, in the background
		// ====================================================================

		private void StartDesign()
		{
			// Cancelling the previous run and clearing the design means only this run can deliver
			// results.
			_running?.Cancel();
			_designed = null;
			_designing = false;
			// The background run works on an XML copy, so edits made during the run do not affect
			// it.
			var work = PvDefinition.FromXml(_work.ToXml());
			// Check returns a message for invalid input and null otherwise. Invalid input starts
			// no run and drops any pending build.
			var message = work.Check();
			if (message != null)
			{
				_buildRequested = false;
				txtResult.Text = message;
				return;
			}
			ShowProgress("");
			_designing = true;
			// Each run gets its own source. The closures capture it, so Post can tell whether the
			// run is still the latest.
			var run = _running = new CancellationTokenSource();
			// The roof mesh is passed only for roof plants; ground designs get null.
			var mesh = work.Site == PvSite.Roof ? _mesh : null;
			// Progress steps come from the worker thread and reach the text box only through Post.
			Task.Run(() => PvDesigner.Design(work, mesh, run.Token, step => Post(run, () => ShowProgress(step))), run.Token)
				.ContinueWith(task =>
				{
					// GetBaseException unwraps the AggregateException of the task to the error
					// actually thrown.
					var error = task.Exception == null ? null : task.Exception.GetBaseException();
					// The continuation runs off the UI thread. Post marshals it back and drops it
					// if the run was replaced or cancelled.
					Post(run, () =>
					{
						_designing = false;
						if (error != null)
						{
							_buildRequested = false;
							// ArgumentException is shown without being logged; other errors are
							// both logged and shown.
							if (!(error is ArgumentException)) FX64_Utility.LogException(error);
							txtResult.Text = error.Message;
						}
						else if (!task.IsCanceled)
						{
							// Reached only for a run that neither failed nor was cancelled, so
							// Result does not throw here.
							var design = task.Result;
							_designed = design.Field;
							// The display choice is taken from the current inputs, which may have
							// changed since the run started.
							_designed.Display = _work.Display;
							ShowDesign(design);
							if (_buildRequested)
							{
								_buildRequested = false;
								// The build is queued with BeginInvoke, so it runs after this
								// callback has finished updating the form.
								BeginInvoke(new Action(CreateInInventor));
							}
						}
					});
				});
		}

		private void ShowDesign(PvDesign design)
		{
			var def = design.Field;
			var instant = design.Instant;
			// The side view is used only for ground plants.
			preview.Side = def.Site == PvSite.Ground;
			// The hover text counts tables from 1, while n indexes the irradiance and shading
			// arrays from 0.
			preview.Show(def, instant.Frames, PvPictures.Relative(instant.Irradiance), instant.Sun,
				SolarText.T("Draufsicht (Norden oben); Farbe: wirksame Einstrahlung zum Auslegungszeitpunkt", Lang.Tr("Top view (north up); colour: effective irradiance at the design time")), "W/m²",
				n => SolarText.T("Tisch ", Lang.Tr("Table ")) + (n + 1) + ": " + instant.Irradiance[n].ToString("0") + " W/m², " + SolarText.T("verschattet ", Lang.Tr("shaded ")) + (100 * instant.Shading[n]).ToString("0") + " %");
			var sb = new StringBuilder(PvPictures.Summary(def, instant));
			sb.Append(PvPictures.Summary(def, design.Year));
			// Each entry of the day counts as a quarter hour and the sum is divided by 1000. Four
			// entries of 2000 give 8000 × 0.25 / 1000 = 2.
			var dayYield = design.Day.Sum(d => d.Power) * 0.25 / 1000;
			sb.AppendLine(SolarText.T("Ertrag am Auslegungstag ", Lang.Tr("Yield on the design day ")) + PvPictures.Energy(dayYield) + ", " + def.ModuleCount + SolarText.T(" von ", Lang.Tr(" of ")) + design.Candidates + SolarText.T(" möglichen Modulplätzen", Lang.Tr(" possible module positions")));
			foreach (var note in design.Notes)
				sb.AppendLine(SolarText.T("Hinweis: ", Lang.Tr("Note: ")) + note);
			// The summary is cached so a display-only change can show it again with a new first
			// line.
			_summary = sb.ToString();
			ShowSummary();
		}

		private void ShowSummary()
		{
			// Needs a design, which every caller has set before calling.
			var form = _designed.AsGraphics ? SolarText.T("In Inventor: als Grafik (keine Bauteile).", Lang.Tr("In Inventor: as graphics (no parts).")) : SolarText.T("In Inventor: als Bauteile.", Lang.Tr("In Inventor: as parts."));
			txtResult.Text = form + "\r\n" + _summary;
		}

		/// <summary>
		/// When a build is pending, a second line tells that creation follows the design.
		/// </summary>
		private void ShowProgress(string step) =>
			txtResult.Text = SolarText.T("Die Anlage wird ausgelegt ... ", Lang.Tr("Laying out the plant ... ")) + step + (_buildRequested ? "\r\n" + SolarText.T("Danach wird sie in Inventor erzeugt.", Lang.Tr("It is then created in Inventor.")) : "");

		private void Post(CancellationTokenSource run, Action action)
		{
			// BeginInvoke needs a window handle, so before the form is shown or after it is
			// disposed the action is dropped.
			if (IsDisposed || !IsHandleCreated) return;
			BeginInvoke(new Action(() =>
			{
				// Checked again on the UI thread, because the run can be replaced or the form
				// closed between posting and running.
				if (ReferenceEquals(run, _running) && !run.IsCancellationRequested && !IsDisposed) action();
			}));
		}

		// ====================================================================
		//  In Inventor, and back
		// ====================================================================

		private void RequestBuild()
		{
			// Commit a box that is still being edited.
			ValidateChildren();
			// Reading Value makes each NumericUpDown parse text still being typed. The resulting
			// Apply may clear _designed, which is why it is tested only afterwards.
			foreach (var box in _inputs.Select(i => i.Box).OfType<NumericUpDown>()) { var unused = box.Value; }
			// A current design is created at once. Otherwise the build waits for a design.
			if (_designed != null) CreateInInventor();
			else
			{
				_buildRequested = true;
				// With a timer pending or no run active, the design starts now. A run already in
				// progress will trigger the build itself.
				if (delay.Enabled || !_designing) { delay.Stop(); StartDesign(); }
				else ShowProgress("");
			}
		}

		/// <summary>The design, as parts or as graphics, into the open assembly.</summary>
		private void CreateInInventor()
		{
			// Guards the call queued after a design that a later edit has since cleared.
			if (_designed == null) return;
			try
			{
				// Placing many tables as parts takes minutes, and Inventor does
				// not respond meanwhile.
				if (!_designed.AsGraphics && _designed.Tables.Count > 600)
				{
					// More than 600 tables as parts ask for confirmation, with No as the default
					// button.
					if (MessageBox.Show(this,
						SolarText.T(_designed.Tables.Count + " Tische als Bauteile: Der Aufbau dauert mehrere Minuten, Inventor reagiert so lange nicht.\r\n\r\nTrotzdem als Bauteile erzeugen?", _designed.Tables.Count + Lang.Tr(" tables as parts: building takes several minutes and Inventor does not respond meanwhile.\r\n\r\nCreate as parts anyway?")),
						Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
				}
				// A roof plant needs the building assembly saved to a file. A ground plant reuses
				// the open assembly only if it is saved and is empty or already holds a plant.
				var doc = PvBuilder.ActiveAssembly();
				if (_designed.Site == PvSite.Roof)
				{
					// A roof plant sits on the building in its saved assembly.
					if (doc == null || doc.FullFileName == "") throw new InvalidOperationException(SolarText.T("Bitte die Baugruppe mit dem Gebäude öffnen und speichern.", Lang.Tr("Open and save the assembly with the building.")));
				}
				else if (doc == null || doc.FullFileName == "" || (doc.ComponentDefinition.Occurrences.Count > 0 && PvBuilder.Read(doc) == null))
				{
					// A ground plant is its own assembly.
					using (var dialog = new SaveFileDialog { Title = SolarText.T("Neue Baugruppe für die PV-Anlage speichern", Lang.Tr("Save a new assembly for the PV plant")), Filter = "Inventor (*.iam)|*.iam", FileName = frmSolarField.Safe(_designed.Name) + ".iam", OverwritePrompt = true })
					{
						// Cancelling the save dialog creates nothing.
						if (dialog.ShowDialog(this) != DialogResult.OK) return;
						frmSolarField.NewAssembly(dialog.FileName);
					}
				}
				Cursor = Cursors.WaitCursor;
				var watch = Stopwatch.StartNew();
				// The mesh is passed for the roof scene, and each step is shown and painted at
				// once, since this runs on the UI thread.
				PvCommands.Create(_designed, _mesh, step => { txtResult.Text = step + " ..."; txtResult.Refresh(); });
				// Keeps the weather path of the inputs equal to the created plant. The assignment
				// bypasses Apply, so no redesign follows.
				_work.WeatherFile = _designed.WeatherFile;
				txtResult.Text = SolarText.T("Die Anlage ist erzeugt (", Lang.Tr("The plant has been created (")) + watch.Elapsed.TotalSeconds.ToString("0") + " s).\r\n" + SolarText.T("Weiter mit „Ausrichten und simulieren“.", Lang.Tr("Continue with \"Align and simulate\"."));
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); txtResult.Text = ex.Message; }
			finally { Cursor = Cursors.Default; }
		}

		/// <summary>The plant in the assembly, in a year simulation and then in the end dialog.</summary>
		private void Simulate()
		{
			try
			{
				// The plant read from the active assembly is simulated, not the inputs in the
				// form.
				var doc = PvBuilder.ActiveAssembly();
				var def = PvBuilder.Read(doc);
				if (def == null) { txtResult.Text = SolarText.T("Die aktive Baugruppe enthält noch keine PV-Anlage. Bitte zuerst „In Inventor erzeugen“.", Lang.Tr("The active assembly has no PV plant yet. Use \"Create in Inventor\" first.")); return; }
				// A differing design only triggers a note; the simulation still runs on the plant
				// in the assembly.
				if (_designed != null && _designed.ToXml() != def.ToXml())
					txtResult.Text = SolarText.T("Hinweis: Simuliert wird die erzeugte Anlage; die Eingaben weichen davon ab.", Lang.Tr("Note: the created plant is simulated; the inputs differ from it."));
				// The mesh is read again from the same document for the plant that was found.
				frmPvResult.Open(def, PvBuilder.Mesh(doc, def));
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); txtResult.Text = ex.Message; }
		}

		/// <summary>
		/// One input row: the control, its refresh from the definition (null for buttons), and its
		/// enable rule (null means always enabled).
		/// </summary>
		private sealed class Input
		{
			internal Control Box;
			internal Action<PvDefinition> Show;
			internal Func<PvDefinition, bool> Applies;
		}
	}
}
