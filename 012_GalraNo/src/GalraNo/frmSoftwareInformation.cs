/*
 * Shows licence, trial and purchase information for one module. The constructor sets up util with
 * the folder, module and version. It builds the module's restriction list into data, records the
 * designer layout gaps, adds trial and contact controls at runtime, loads a product box image,
 * localizes the texts and calls FillForm. FillForm loads or creates the licence file, decides the
 * demo state from a trial snapshot or from ValidateFullLicence, stores it in util.bIsTrial, fills
 * the labels and restacks the group boxes through ReflowLicenseSections. Key, activation and trial
 * handlers change currentLicence, save it and call FillForm again. Background requests return to
 * the UI thread through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;



namespace GalraNo
{


    public  partial class frmSoftwareInformation : TORDARIX_FormWithAntiAlias
    {
        /// <summary>
        /// Holds folder, module ID, version ID, language, licence path and the bIsTrial flag for
        /// the whole form. The constructor fills SystemFolder, ModuleID and VersionID first, and
        /// every later method reads them from here.
        /// </summary>
        private ElnoNo.Lic.TORDARIX_Utility util = new ElnoNo.Lic.TORDARIX_Utility();


        /// <summary>
        /// Display data for the dialog. FillForm reads Module, Build and Limitations. The trial
        /// fallback text and the activation request text read Module and Version.
        /// </summary>
        private FX64SoftwareInformation data;

        /// <summary>
        /// Assigned only by FillForm, which the constructor calls. The key and trial handlers
        /// therefore expect it to be non-null whenever the user can click them.
        /// </summary>
        GalraNo currentLicence;
        /// <summary>
        /// The dashed serial shown in labSerialKey, or empty when no key is stored. The Copy menu
        /// item copies it only when it is not empty.
        /// </summary>
        string currentSerialKeyText = "";

        // Trial-Abwicklung (WinForms) — Geheimnisse/Endpunkt muessen zur Serverseite passen.
        const string TrialRequestPassword = "<TRIAL_REQUEST_PASSWORD>";
        /// <summary>
        /// RequestTrial uses this password to decrypt the first line of the server reply. The
        /// request side uses the constant above it.
        /// </summary>
        const string TrialResponsePassword = "<TRIAL_RESPONSE_PASSWORD>";
        /// <summary>
        /// RequestTrial posts its encrypted form data to this endpoint.
        /// </summary>
        const string TrialEndpointUri = "https://keygen.vendor.example/trial.aspx";

        /// <summary>
        /// Captured once after InitializeComponent. ReflowLicenseSections always starts stacking at
        /// this Y, whichever sections are visible.
        /// </summary>
        private readonly int grpRestricedOriginalY;
        /// <summary>
        /// Designer gap between the restrictions box and the trial card: 171 - (12 + 139) = 20
        /// pixels.
        /// </summary>
        private readonly int gapRestrictionsToTrialOffer;
        /// <summary>
        /// Designer gap between the trial card and the purchase box: 299 - (171 + 105) = 23 pixels.
        /// ReflowLicenseSections also reuses it below the contact box.
        /// </summary>
        private readonly int gapTrialOfferToPurchase;
        /// <summary>
        /// Designer gap above the Close button: 424 - max(380 + 22, 299 + 105) = 424 - 404 = 20
        /// pixels, measured from whichever is lower, the serial label or the purchase box.
        /// </summary>
        private readonly int footerGap;
        /// <summary>
        /// Space under the Close button: 464 - (424 + 28) = 12 pixels. ReflowLicenseSections keeps
        /// it when it resizes the window.
        /// </summary>
        private readonly int bottomMargin;

        /// <summary>
        /// Latest trial state. It is null when the product is registered or when taking the
        /// snapshot throws. FillForm, UpdateTrialBox and ReflowAfterTrialChange each branch on it.
        /// </summary>
        private TORDARIX.Trial.TrialSnapshot snap;

        /// <summary>
        /// Runtime controls of the trial card, created by BuildTrialUi inside groupBox1. They take
        /// the place of the designer trial controls, which BuildTrialUi hides.
        /// </summary>
        private Label trialStatus;
        private Label trialEmailLabel;
        private Label trialCompanyLabel;
        private Label trialPrivacy;
        private Label trialMsg;
        private TextBox trialEmail;
        private TextBox trialCompany;
        private CheckBox trialNews;
        private Button trialGo;

        /// <summary>
        /// Runtime controls of the contact box. It is a separate group box on the form, positioned
        /// only by ReflowLicenseSections.
        /// </summary>
        private GroupBox grpContact;
        private TextBox contactText;
        private Label contactCounter;
        private Label contactMsg;
        private Button contactSend;

        /// <summary>
        /// Builds the form in a fixed order. util must be configured before language-dependent
        /// work, InitializeComponent must run before the layout capture, and BuildTrialUi must run
        /// before FillForm.
        /// </summary>
        public frmSoftwareInformation(int TabIndex, int module, int version, string versionName, string build, string SystemPath)
        {


            // Only an empty string is replaced. The replacement is the directory of the executing
            // assembly.
            if (SystemPath == "")
            {
                SystemPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            }
            // These are assigned before util.Language and util.HostAppName are read further down.
            util.SystemFolder = SystemPath;
            util.ModuleID = module;
            util.VersionID = version;

            // Only the UI culture is switched. ToShortDateString follows CurrentCulture, so the
            // date format in the labels is not changed by this.
            if (util.Language == "Deutsch")
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            }


            // Created from the same folder that util uses, so both objects refer to one
            // installation directory.
            data = new FX64SoftwareInformation(SystemPath);


            // The module name shown in labModuleVal comes from util.HostAppName, not from the
            // module number passed in.
            data.Module = util.HostAppName;

            data.Version = versionName;


            // German texts are written inline. Every other language goes through Lang.Tr with the
            // English text. Both branches give three limitations for modules 1, 2, 3 and 7.
            if (util.Language == "Deutsch")
            {
                switch (module)
                {

                    case 1:
                        // Module 1, German. FillForm shows these three entries as the restriction
                        // lines when the dialog is in demo state.
                        data.Limitations = new List<string>() { "maximal 1000 CPU Strahlen", "maximal 100.000 GPU Strahlen", "maximal 5 Komponenten in der Baugruppe" };
                        break;

                    case 2:
                        data.Limitations = new List<string>() { "maximal 4 Zeichnungen pro Druckauftrag", "TORDARIX Plot Wasserzeichen", "Namen von konvertierten Dateien enden mit '_demo'" };
                        break;

                    case 3:
                        data.Limitations = new List<string>() { "Nur Textfelder, Schriftkopf und iProperties", "Keine Stapelverarbeitung", "Google Übersetzungen: max. 1000 Zeichen" };
                        break;

                    case 7:
                        data.Limitations = new List<string>() { "Nur die ersten 2 Kategorien nutzbar", "Nur 2 Filter nutzbar (Schlüssel, Nicht-Schlüssel)", "Import/Export nicht verfügbar" };
                        break;



                    // An unknown module gets a single entry. FillForm then shows only the first
                    // restriction label and hides the other two.
                    default:
                        data.Limitations = new List<string>() { "unbekannt" };
                        break;

                }
            }
            else
            {
                switch (module)
                {

                    case 1:
                        // Each English text is passed with util.Language to Lang.Tr, in the same
                        // order as the German list above.
                        data.Limitations = new List<string>() { Lang.Tr(util.Language, "max. 1000 CPU rays "), Lang.Tr(util.Language, "max. 100.000 GPU rays "), Lang.Tr(util.Language, "max. 5 components in the Assembly") };
                        break;

                    case 2:
                        data.Limitations = new List<string>() { Lang.Tr(util.Language, "Limited to 4 drawings per job"), Lang.Tr(util.Language, "TORDARIX Plot Watermark"), Lang.Tr(util.Language, "Converted file names end with '_demo'") };
                        break;


                    case 3:
                        data.Limitations = new List<string>() { Lang.Tr(util.Language, "Only Textboxes, Titleblocks and iProperties"), Lang.Tr(util.Language, "Single file processing only"), Lang.Tr(util.Language, "Google Translations: max. 1000 characters") };
                        // ShopID is set only here, for module 3 in the non-German branch.
                        data.ShopID = "13639";

                        break;

                    case 7:
                        data.Limitations = new List<string>() { Lang.Tr(util.Language, "Only the first 2 categories usable"), Lang.Tr(util.Language, "Only 2 filters usable (Key, Non-Key)"), Lang.Tr(util.Language, "Import/Export not available") };
                        break;



                    // Same single-entry fallback as the German branch, for any module number not
                    // listed.
                    default:
                        data.Limitations = new List<string>() { Lang.Tr(util.Language, "unknown") };
                        break;

                }
            }


            // build is shown as given, after the "Build: " prefix in labBuildVal.
            data.Build = build;


            // Creates the designer controls. The gap fields below read their positions, so this
            // call must come first.
            InitializeComponent();

            // Originallayout der Bereiche merken, damit ReflowLicenseSections jederzeit neu stapeln kann.
            grpRestricedOriginalY = grpRestriced.Location.Y;
            // All gaps are read before any reflow or language change moves a control, so they
            // always reflect the designer layout.
            gapRestrictionsToTrialOffer = groupBox1.Location.Y - grpRestriced.Bottom;
            gapTrialOfferToPurchase = groupBox2.Location.Y - groupBox1.Bottom;
            footerGap = cmdClose.Location.Y - Math.Max(labSerialKey.Bottom, groupBox2.Bottom);
            // AutoScaleMode is None in the designer, so these pixel values stay valid for later
            // reflows.
            bottomMargin = ClientSize.Height - cmdClose.Bottom;

            // Der Testzeitraum beginnt schon beim ersten Oeffnen des Dialogs
            try { TORDARIX.Trial.TrialManager.For(module).Init(module, version, versionName, build, SystemPath); } catch (Exception) { }

            // Must run before FillForm. FillForm calls UpdateTrialBox and ReflowLicenseSections,
            // and both touch the runtime trial and contact controls that this method creates.
            BuildTrialUi();



            // Stretch a trimmed product-box image (Images/TORDARIX-*-box.png) to fill the picture box
            // without cropping. Fall back to the embedded resource image if none is found.
            pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            // A file in the Images folder is tried first. If it is missing or fails to load, img
            // stays null and the embedded resource is tried next.
            string boxImage = GetProductBoxImagePath();
            System.Drawing.Image img = null;
            if (boxImage != null)
            {
                try { img = System.Drawing.Image.FromFile(boxImage); }
                catch { }
            }
            if (img == null) img = LoadEmbeddedBoxImage();
            // When neither source gives an image, the designer image from the form resources stays
            // in place.
            if (img != null) pictureBox2.Image = img;

            // Localizes the captions before FillForm. FillForm and UpdateTrialBox may later
            // overwrite labDemoDescription and the groupBox1 caption.
            InitLanguage();

            FillForm();
        }

        /// <summary>
        /// Path of the banded product box in the Images folder (one per released TORDARIX product),
        /// or null when this build has none.
        /// </summary>
        private string GetProductBoxImagePath()
        {
            // Only modules 1, 2, 3 and 7 have a product name. Any other module returns null
            // without touching the file system.
            string productName;
            switch (util.ModuleID)
            {
                case 1: productName = "LambdaSpect"; break;
                case 2: productName = "Plot"; break;
                case 3: productName = "TMM"; break;
                case 7: productName = "Parameters"; break;
                default: return null;
            }

            // Builds SystemFolder\Images\<prefix>-<name>-box.png. For module 3 the name part is
            // "TMM".
            string imagePath = System.IO.Path.Combine(util.SystemFolder, "Images", "TORDARIX-" + productName + "-box.png");
            // Returns the path only if the file exists. The caller still guards against a file
            // that exists but cannot be loaded.
            return System.IO.File.Exists(imagePath) ? imagePath : null;
        }

        /// <summary>
        /// Loads the product box image from the embedded resources of this assembly.
        /// Returns null when the module has no box image resource.
        /// </summary>
        private System.Drawing.Image LoadEmbeddedBoxImage()
        {
            // Same module-to-name mapping as GetProductBoxImagePath, so the file and the resource
            // for one module share a name.
            string productName;
            switch (util.ModuleID)
            {
                case 1: productName = "LambdaSpect"; break;
                case 2: productName = "Plot"; break;
                case 3: productName = "TMM"; break;
                case 7: productName = "Parameters"; break;
                default: return null;
            }

            // The manifest resource name is the "FX64Box." prefix followed by the same base name
            // as the file, without an extension.
            string resourceName = "FX64Box.TORDARIX-" + productName + "-box";
            try
            {
                using (var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    // GetManifestResourceStream returns null when no resource has that name. That
                    // counts as "no image" rather than an error.
                    if (resourceStream == null) return null;
                    using (var imageFromStream = System.Drawing.Image.FromStream(resourceStream))
                    {
                        // clone, the source stream is disposed with this using-block
                        return new System.Drawing.Bitmap(imageFromStream);
                    }
                }
            }
            catch
            {
                // Any decoding or stream failure also gives null, so the constructor falls back to
                // the designer image.
                return null;
            }
        }

        // LambdaSpect hat einen eigenen Shop-Text und eine eigene Preisseite
        private bool IsLambdaSpect
        {
            // True only for module 1. It selects the separate purchase caption in
            // ApplyLambdaSpectShop and the separate pricing page in cmdGetKey_Click.
            get { return util.ModuleID == 1; }
        }

        /// <summary>
        /// Runs last in InitLanguage, so its caption replaces the German caption set there. For any
        /// module other than 1 it changes nothing.
        /// </summary>
        private void ApplyLambdaSpectShop()
        {
            if (!IsLambdaSpect) return;

            // The German caption is inline text. Other languages pass the English text through
            // Lang.Tr.
            groupBox2.Text = (util.Language == "Deutsch")
                ? "Lizenz für einen bestimmten Zeitraum erwerben (6, 12, 24 oder 36 Monate)"
                : Lang.Tr(util.Language, "Purchase the full license for a certain period of time (6, 12, 24 or 36 months)");
            label1.Location = new System.Drawing.Point(label1.Left, label1.Top - 4);           // move label1 up a little
            // Doubling the height, for example 18 to 36 pixels with the designer size, lets a
            // longer purchase hint wrap onto a second line.
            label1.Size = new System.Drawing.Size(label1.Width, label1.Height * 2);            // it has room for two lines
        }

        /// <summary>
        /// Lang.Apply runs first, then the German texts are set directly. For German, the fixed
        /// texts below win over whatever Apply set on these controls.
        /// </summary>
        private void InitLanguage()
        {
            Lang.Apply(this, util.Language);

            if (util.Language == "Deutsch")
            {
                cmdClose.Text = "Schließen";
                button1.Text = "Jetzt kaufen";
                cmdApplyKey.Text = "Schlüssel anwenden";
                grpRestriced.Text = "Eingeschränkte Funktionalität (Demo, unbegrenzte Laufzeit)";
                groupBox1.Text = "Kostenlose 14-Tage Testversion starten";
                groupBox2.Text = "Lizenz für einen bestimmten Zeitraum erwerben (6, 12 oder 24 Monate)";
                label1.Text = "Mit einem Klick auf \"Jetzt kaufen\" gelangen Sie zu unserem Online-Shop, um eine Lizenz zu erwerben";
                txtActivationKey.Text = "Seriennummer hier einfügen";
                txtTrialEmail.Text = "Ihre E-Mail-Adresse hier eingeben";
                cmdStartTrial.Text = "Test starten";
                lblTrialStatus.Text = "Geben Sie eine gültige E-Mail-Adresse ein, um die 14-Tage-Testversion mit vollem Funktionsumfang zu starten.";
                labDemoDescription.Text = "Das Programm läuft im Demo Modus mit eingeschränkten Funktionen:";
            }

            // Called after the German block so that the module 1 purchase caption is not
            // overwritten.
            ApplyLambdaSpectShop();
        }
        // Gültigkeit (Vollversion) prüfen, Anzeige der Lizenzdaten + bereitgestellte Liste der Einschränkungen
        private void FillForm()
        {


            // Any failure to load, including a missing file, leads to the catch branch.
            try
            {
                currentLicence = GalraNo.LoadFromFile(util.LicencePath);
                currentLicence.UseLanguage(util.Language);

            }
            catch
            {
                // A fresh licence for the current module, version and language replaces the one
                // that failed to load.
                currentLicence = new GalraNo(util.ModuleID, util.VersionID, util.Language);
                // The new licence is written only when no file exists yet. An existing file that
                // failed to load is left on disk.
                if (!System.IO.File.Exists(util.LicencePath))
                {
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                }
            }

            // True when the licence holds no serial numbers at all. Further down it selects the
            // "-" placeholders for the created date and the serial.
            bool trialStarted = (currentLicence.SerialNumbers.Count == 0);                              // noch nichts aktiviert/gestartet

            // Beliebige Seriennummer ODER Hardware-Aktivierung = registrierte Version; dann keine zeitbasierte Testphase
            bool productRegistered = (currentLicence.SerialNumbers.Count > 0) || (currentLicence.hardwareID != "");

            // Zeitbasierte Testphase nur, solange das Produkt nicht registriert ist
            snap = null;
            // A registered product, meaning it has a serial or a hardware ID, never gets a
            // snapshot. Its state comes only from ValidateFullLicence.
            if (!productRegistered)
            {
                try { snap = TORDARIX.Trial.TrialManager.For(util.ModuleID).Snapshot(); }
                catch { snap = null; }
            }

            if (snap != null)
            {
                // With a snapshot, only the Expired phase counts as demo. Trial and Grace both run
                // as the full version.
                util.bIsTrial = (snap.Phase == TORDARIX.Trial.TrialPhase.Expired);  // Grace laeuft als Vollversion
            }
            else
            {
                string smsg = "";
                // Without a snapshot, a failed full-licence validation means demo. The validation
                // message is discarded.
                util.bIsTrial = !(currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out smsg));
            }

            // Runs before the reflow because it sets groupBox1's height (266 or 100), and
            // ReflowLicenseSections stacks using groupBox1.Bottom.
            UpdateTrialBox();
            // Bloecke nach den tatsaechlich angezeigten Bereichen neu stapeln
            ReflowLicenseSections(util.bIsTrial, snap != null, !productRegistered);

            // Applies only to module 7 without a snapshot, in demo state, with LicenseValidUntil
            // before today. trialStarted picks between the "nothing activated" text and the "trial
            // expired" text.
            if (snap == null && util.ModuleID == 7 && util.bIsTrial && currentLicence.LicenseValidUntil < DateTime.Today)
            {
                labDemoDescription.Text = trialStarted
                    ? (util.Language == "Deutsch"
                    ? "Noch keine Lizenz aktiviert. Starten Sie unten eine kostenlose 14-Tage Testversion oder erwerben Sie eine Lizenz."
                    : Lang.Tr(util.Language, "No license activated yet. Start a free 14-day trial below, or purchase a license.")
                      )
                    : (util.Language == "Deutsch"
                    ? "Die Testversion des Programms ist abgelaufen. Erwerben Sie eine Lizenz um das Programm zu nutzen"
                    : Lang.Tr(util.Language, "The Trial Version of the program is expired. Purchase a license to run the software.")
                      );

            }



            // The first licence label text. When a snapshot exists, the block further down
            // replaces it with the trial phase text.
            if (util.bIsTrial)
            {

                labLicVal.Text = (util.Language == "Deutsch") ? "Lizenz: Nicht verfügbar" : Lang.Tr(util.Language, "License: Not available");
                labLicVal.ForeColor = System.Drawing.Color.DarkRed;
            }
            else
            {
                // Keys with version ID "99" show their leasing end date. All other valid licences
                // are shown as unlimited.
                if (currentLicence.versionID == "99")  // permanent leasing key
                {
                    labLicVal.Text = ((util.Language == "Deutsch") ? "Lizenz: Gültig bis " : Lang.Tr(util.Language, "License: Valid until ")) + currentLicence.LeasingValidUntil.ToShortDateString();

                }
                else
                {
                    labLicVal.Text = (util.Language == "Deutsch") ? "Lizenz: Gültig (unbefristet)" : Lang.Tr(util.Language, "License: Valid (unlimited)");
                }
                labLicVal.ForeColor = System.Drawing.Color.Green;
            }

            if (trialStarted)
            {
                labLicCreated.Text = (util.Language == "Deutsch") ? "Lizenz erstellt: -" : Lang.Tr(util.Language, "License created: -");
                labSerialKey.Text = (util.Language == "Deutsch") ? "Seriennummer: -" : Lang.Tr(util.Language, "Serial key: -");
                currentSerialKeyText = "";
            }
            else
            {
                // Only the most recently added serial is displayed. It is safe to index it because
                // trialStarted is false, so the list is not empty.
                string lastSerial = currentLicence.SerialNumbers[currentLicence.SerialNumbers.Count - 1];
                // Only " - " separators with spaces are removed before counting. Exactly 12
                // remaining characters means a regular serial; any other length is treated as a
                // leasing key.
                bool isLeasingKey = !(lastSerial.Replace(" - ", "").Length == 12);
                FX64SerialNumber lastKey = isLeasingKey ? (FX64SerialNumber)new FX64LeasingKey(lastSerial) : new FX64SerialNumber(lastSerial);
                labLicCreated.Text = ((util.Language == "Deutsch") ? "Lizenz erstellt: " : Lang.Tr(util.Language, "License created: ")) + lastKey.creationDate.ToShortDateString();

                // Regular keys pass 4 to DashString and leasing keys pass 5. The result is also
                // kept for the Copy menu.
                currentSerialKeyText = FX64Encryption.DashString(lastKey.ToString(), isLeasingKey ? 5 : 4);
                labSerialKey.Text = ((util.Language == "Deutsch") ? "Seriennummer: " : Lang.Tr(util.Language, "Serial key: ")) + currentSerialKeyText;
            }


            // Both labels take labBuildVal's color, which is DimGray from the designer.
            labLicCreated.ForeColor= labBuildVal.ForeColor;
            labSerialKey.ForeColor= labBuildVal.ForeColor;

            // Bei einer Testversion statt "Nicht verfügbar" den tatsächlichen Status anzeigen (Gnadenfrist = vollständig, danach Demo)
            if (snap != null)
            {
                // With a snapshot, the licence label and the created label show the trial state
                // instead of the plain licence state.
                bool de = (util.Language == "Deutsch");
                if (snap.Phase == TORDARIX.Trial.TrialPhase.Trial)
                {
                    labLicVal.Text = (de ? "Testphase: noch " + snap.DaysLeft + " Tag(e)" : Lang.Tr(util.Language, "Trial: ") + snap.DaysLeft + Lang.Tr(util.Language, " day(s) left"))
                        + " (" + snap.EndLocal.ToShortDateString() + ")";
                    // Orange marks the last days. For example, DaysLeft 3 gives DarkOrange and
                    // DaysLeft 4 gives Green.
                    labLicVal.ForeColor = (snap.DaysLeft <= 3) ? System.Drawing.Color.DarkOrange : System.Drawing.Color.Green;
                }
                else if (snap.Phase == TORDARIX.Trial.TrialPhase.Grace)
                {
                    // In Grace the label shows HardEndLocal, the date until which full function
                    // continues.
                    labLicVal.Text = (de ? "Testphase abgelaufen - läuft bis " + snap.HardEndLocal.ToShortDateString() + " weiter" : Lang.Tr(util.Language, "Trial over - keeps working until ") + snap.HardEndLocal.ToShortDateString());
                    labLicVal.ForeColor = System.Drawing.Color.DarkOrange;
                }
                else
                {
                    // Any phase other than Trial or Grace is shown as demo in dark red.
                    labLicVal.Text = de ? "Lizenz: Nicht verfügbar (Demo)" : Lang.Tr(util.Language, "License: Not available (demo)");
                    labLicVal.ForeColor = System.Drawing.Color.DarkRed;
                }
                // Replaces the licence creation date with the trial start date.
                labLicCreated.Text = (de ? "Testphase gestartet: " : Lang.Tr(util.Language, "Trial started: ")) + snap.StartLocal.ToShortDateString();
            }



            // German uses inline text. Other languages run "Module: " through Lang.Tr.
            if (util.Language == "Deutsch")
            {
                labModuleVal.Text = "Modul: " + data.Module;           // Modul
            }
            else
            {
                labModuleVal.Text = Lang.Tr(util.Language, "Module: ") + data.Module;          // Module
            }

            labBuildVal.Text = "Build: " + data.Build;          // Build



            // Requests a repaint after many label changes.
            Invalidate();

            // Covers the snapshot case in demo state, that is the Expired phase.
            if (snap != null)
            {
                if (util.bIsTrial) labDemoDescription.Text = (util.Language == "Deutsch") ? "Testphase beendet - Demo-Modus mit Einschränkungen:" : Lang.Tr(util.Language, "Trial ended - demo mode with restrictions:");
            }

            // In full version the restriction lines are hidden, and labDemoDescription states that
            // there are no restrictions.
            if (!util.bIsTrial)
            {

                if (util.Language == "Deutsch")
                {
                    labDemoDescription.Text = util.HostAppName + " läuft als Vollversion ohne Einschränkungen.";
                }
                else
                {
                    labDemoDescription.Text = util.HostAppName + Lang.Tr(util.Language, " runs as full version with no restrictions.");
                }


                pnlRestrictions.Visible = false;
            }
            else
            {




                pnlRestrictions.Visible = true;


                // Label i shows Limitations[i] when such an entry exists and is hidden otherwise.
                // With one entry, labels 2 and 3 are hidden; entries beyond the third are not
                // shown.
                Label[] Labels = new Label[] { labRestriction1, labRestriction2, labRestriction3 };

                for (int i = 0; i < Labels.Length; ++i)
                {
                    if (i < data.Limitations.Count)
                    {
                        Labels[i].Text = "- " + data.Limitations[i];
                        Labels[i].Visible = true;
                    }
                    else
                    {
                        Labels[i].Visible = false;
                    }



                }
            }
        }


        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Does nothing when no serial is displayed, so the clipboard is not cleared.
        /// </summary>
        private void mnuCopySerialKey_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(currentSerialKeyText))
            {
                System.Windows.Forms.Clipboard.SetDataObject(currentSerialKeyText);
            }
        }

        /// <summary>
        /// Shorthand for the German language check used throughout the trial and contact code.
        /// </summary>
        private bool De { get { return util.Language == "Deutsch"; } }

        // Testphasen-Karte (Status, E-Mail, Verlängerung) in groupBox1 und Kontaktkasten aufbauen
        private void BuildTrialUi()
        {
            // Designer-Felder der Testkarte ausblenden, sie werden durch die Testphasen-Steuerelemente ersetzt
            txtTrialEmail.Visible = false;
            // The designer trial email, button and status label stay on the form but invisible.
            // The runtime controls below take their place inside groupBox1.
            cmdStartTrial.Visible = false;
            lblTrialStatus.Visible = false;

            // All positions are relative to groupBox1. The lowest control ends at 222 + 30 = 252
            // pixels, which fits only when UpdateTrialBox sets the height to 266.
            trialStatus = new Label();
            trialStatus.AutoSize = false;
            trialStatus.Location = new System.Drawing.Point(24, 26);
            trialStatus.Size = new System.Drawing.Size(542, 60);

            trialEmailLabel = new Label();
            trialEmailLabel.AutoSize = false;
            trialEmailLabel.Location = new System.Drawing.Point(24, 98);
            trialEmailLabel.Size = new System.Drawing.Size(120, 22);
            trialEmailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            trialEmail = new TextBox();
            trialEmail.Location = new System.Drawing.Point(148, 97);
            trialEmail.Size = new System.Drawing.Size(418, 25);

            trialCompanyLabel = new Label();
            trialCompanyLabel.AutoSize = false;
            trialCompanyLabel.Location = new System.Drawing.Point(24, 128);
            trialCompanyLabel.Size = new System.Drawing.Size(120, 22);
            trialCompanyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            trialCompany = new TextBox();
            trialCompany.Location = new System.Drawing.Point(148, 127);
            trialCompany.Size = new System.Drawing.Size(418, 25);
            // The company text is limited to 100 characters before it is sent with the extension
            // request.
            trialCompany.MaxLength = 100;

            trialNews = new CheckBox();
            trialNews.AutoSize = false;
            trialNews.Location = new System.Drawing.Point(24, 158);
            trialNews.Size = new System.Drawing.Size(542, 22);

            trialPrivacy = new Label();
            trialPrivacy.AutoSize = false;
            trialPrivacy.Location = new System.Drawing.Point(24, 182);
            trialPrivacy.Size = new System.Drawing.Size(542, 36);
            trialPrivacy.ForeColor = System.Drawing.Color.DimGray;

            trialGo = new Button();
            trialGo.Location = new System.Drawing.Point(24, 222);
            trialGo.Size = new System.Drawing.Size(260, 30);
            trialMsg = new Label();
            trialMsg.AutoSize = false;
            trialMsg.Location = new System.Drawing.Point(292, 222);
            trialMsg.Size = new System.Drawing.Size(274, 30);
            trialMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // Captions use inline German or Lang.Tr, chosen by De.
            trialEmailLabel.Text = De ? "E-Mail-Adresse" : Lang.Tr(util.Language, "Email address");
            trialCompanyLabel.Text = De ? "Firma (optional)" : Lang.Tr(util.Language, "Company (optional)");
            trialNews.Text = De ? "Ich möchte Neuigkeiten und Angebote zu TORDARIX-Produkten erhalten (optional)" : Lang.Tr(util.Language, "I would like to receive news and offers about TORDARIX products (optional)");
            trialPrivacy.Text = De ? "Wir verwenden Ihre Adresse für Rückfragen zum Test. Werbung nur mit Ihrer Einwilligung (Häkchen oben), jederzeit widerrufbar." : Lang.Tr(util.Language, "We use your address for questions about the trial. Marketing only with your consent (box above), revocable at any time.");
            trialGo.Text = De ? "Testphase um 14 Tage verlängern" : Lang.Tr(util.Language, "Continue trial for 14 days");

            // Wires the extension request. It runs only while UpdateTrialBox has made the button
            // visible.
            trialGo.Click += new EventHandler(trialGo_Click);

            // The controls are added once here. UpdateTrialBox only toggles their visibility
            // afterwards.
            groupBox1.Controls.AddRange(new Control[] {
                trialStatus, trialEmailLabel, trialEmail, trialCompanyLabel, trialCompany, trialNews, trialPrivacy, trialGo, trialMsg });

            // Feedback-/Kontaktkasten unter Testphase & Kauf (eigene GroupBox, beim Umstapeln mitgeführt)
            grpContact = new GroupBox();
            grpContact.Text = De ? "Fragen oder Anmerkungen?" : Lang.Tr(util.Language, "Questions or comments?");
            // Same width as groupBox1, so the contact box lines up in the stacked column. Its Y
            // position is left to ReflowLicenseSections.
            grpContact.Size = new System.Drawing.Size(groupBox1.Width, 158);
            grpContact.Font = groupBox1.Font;

            contactText = new TextBox();
            contactText.Multiline = true;
            // The 1000-character limit matches the denominator shown by contactCounter.
            contactText.MaxLength = 1000;
            contactText.ScrollBars = ScrollBars.Vertical;
            contactText.Location = new System.Drawing.Point(24, 28);
            contactText.Size = new System.Drawing.Size(542, 74);

            contactCounter = new Label();
            contactCounter.AutoSize = false;
            contactCounter.Location = new System.Drawing.Point(24, 112);
            contactCounter.Size = new System.Drawing.Size(110, 24);
            contactCounter.ForeColor = System.Drawing.Color.DimGray;
            contactCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // Initial counter text. The TextChanged handler below keeps it current.
            contactCounter.Text = "0 / 1000";

            contactMsg = new Label();
            contactMsg.AutoSize = false;
            contactMsg.Location = new System.Drawing.Point(138, 112);
            contactMsg.Size = new System.Drawing.Size(300, 24);
            contactMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            contactSend = new Button();
            contactSend.Location = new System.Drawing.Point(456, 110);
            contactSend.Size = new System.Drawing.Size(110, 28);
            contactSend.Text = De ? "Senden" : Lang.Tr(util.Language, "Send");

            // Updates on every edit. For example, 250 typed characters show "250 / 1000".
            contactText.TextChanged += delegate { contactCounter.Text = contactText.TextLength + " / 1000"; };
            contactSend.Click += new EventHandler(contactSend_Click);

            grpContact.Controls.AddRange(new Control[] { contactText, contactCounter, contactMsg, contactSend });
            // Added to the form itself, not to groupBox1, so ReflowLicenseSections can place it
            // between the trial card and the purchase box.
            Controls.Add(grpContact);
        }

        // Zustandsabhaengiger Text der Testkarte; Verlaengerungsfelder nur bei Berechtigung sichtbar
        private void UpdateTrialBox()
        {
            // Without a snapshot, groupBox1 keeps its localized caption and all runtime trial
            // controls keep their current state.
            if (snap == null) return;
            bool wantExtension = snap.ExtensionAvailable;
            groupBox1.Text = De ? "Testphase" : Lang.Tr(util.Language, "Trial");
            string status;
            // Denied is checked before the phase, so a denied machine always gets this message
            // whatever its phase.
            if (snap.Denied)
            {
                status = De ? "Die Testphase wurde auf diesem Rechner bereits zweimal genutzt."
                            : Lang.Tr(util.Language, "The trial has already been used twice on this machine.");
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Trial && !snap.Extended)
            {
                // First trial period: not yet extended and still in the Trial phase.
                status = De ? "Ihre kostenlose Testphase läuft noch " + snap.DaysLeft + " Tag(e) (bis " + snap.EndLocal.ToShortDateString() + ") mit vollem Funktionsumfang."
                            : Lang.Tr(util.Language, "Your free trial runs for ") + snap.DaysLeft + Lang.Tr(util.Language, " more day(s) (until ") + snap.EndLocal.ToShortDateString() + Lang.Tr(util.Language, ") with full functionality.");
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Trial)
            {
                // Same Trial phase after an extension. The English text closes the date bracket
                // directly instead of using Lang.Tr.
                status = De ? "Ihre verlängerte Testphase läuft noch " + snap.DaysLeft + " Tag(e) (bis " + snap.EndLocal.ToShortDateString() + ")."
                            : Lang.Tr(util.Language, "Your extended trial runs for ") + snap.DaysLeft + Lang.Tr(util.Language, " more day(s) (until ") + snap.EndLocal.ToShortDateString() + ").";
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Grace)
            {
                // Grace phase: the status names the hard end date, after which demo mode begins.
                status = De ? "Die Testphase ist abgelaufen. Das Programm läuft noch bis " + snap.HardEndLocal.ToShortDateString() + " mit vollem Funktionsumfang weiter, danach im Demo-Modus."
                            : Lang.Tr(util.Language, "The trial period has ended. The program keeps working with full functionality until ") + snap.HardEndLocal.ToShortDateString() + Lang.Tr(util.Language, ", then runs in demo mode.");
            }
            else
            {
                // Any remaining phase is treated as ended and demo only.
                status = De ? "Die Testphase ist beendet. Das Programm läuft nur noch im Demo-Modus mit den oben genannten Einschränkungen."
                            : Lang.Tr(util.Language, "The trial has ended. The program now runs in demo mode with the restrictions listed above.");
            }
            // The extension hint is appended to whichever status was chosen, but only when an
            // extension is available.
            if (wantExtension) status += De ? " Mit Ihrer E-Mail-Adresse verlängern Sie um 14 Tage." : Lang.Tr(util.Language, " Enter your email address to continue for 14 more days.");
            // A provisional snapshot gets an extra note after all other text.
            if (snap.Provisional) status += De ? " (Offline gestartet - wird bei der nächsten Verbindung bestätigt.)" : Lang.Tr(util.Language, " (Started offline - will be confirmed when a connection is available.)");
            trialStatus.Text = status;
            // Expired is dark red, Grace dark orange, and every other phase uses the normal system
            // text color.
            trialStatus.ForeColor = (snap.Phase == TORDARIX.Trial.TrialPhase.Expired) ? System.Drawing.Color.DarkRed
                                 : (snap.Phase == TORDARIX.Trial.TrialPhase.Grace) ? System.Drawing.Color.DarkOrange
                                 : System.Drawing.SystemColors.ControlText;

            Control[] extOnly = new Control[] { trialEmailLabel, trialEmail, trialCompanyLabel, trialCompany, trialNews, trialPrivacy, trialGo, trialMsg };
            // All extension inputs and messages share the ExtensionAvailable flag, so either the
            // whole form shows or none of it does.
            foreach (Control c in extOnly) c.Visible = wantExtension;
            // 266 pixels holds the full extension form and 100 holds only the status label. The
            // following reflow stacks the next sections from the new Bottom.
            groupBox1.Height = wantExtension ? 266 : 100;
        }

        // Verlängerungsanforderung im Hintergrund; Abschluss wieder im UI-Thread (BeginInvoke)
        private void trialGo_Click(object sender, EventArgs e)
        {
            // All inputs are read on the UI thread before queuing, because the worker delegate
            // must not touch controls.
            string addr = trialEmail.Text.Trim();
            string company = trialCompany.Text.Trim();
            bool news = trialNews.Checked;
            // Captured before FillForm replaces snap, so the restart hint reflects the state
            // before the extension.
            bool wasExpired = (snap != null && snap.Phase == TORDARIX.Trial.TrialPhase.Expired);
            // Disabled while the request runs, so the same extension cannot be sent twice. It is
            // re-enabled in the callback.
            trialGo.Enabled = false;
            trialMsg.ForeColor = System.Drawing.Color.DimGray;
            trialMsg.Text = De ? "Bitte warten ..." : Lang.Tr(util.Language, "Please wait ...");
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                // Runs on a thread-pool thread. The request's own timing does not block the
                // dialog.
                TORDARIX.Trial.TrialExtensionResult r = TORDARIX.Trial.TrialManager.For(util.ModuleID).RequestExtension(addr, news, company);
                try
                {
                    // BeginInvoke moves the result handling back to the UI thread. The surrounding
                    // catch swallows failures of BeginInvoke itself, such as when the form's
                    // handle is already gone.
                    BeginInvoke((MethodInvoker)delegate {
                        trialGo.Enabled = true;
                        if (r.Ok)
                        {
                            // FillForm takes a new snapshot and reflows. ReflowAfterTrialChange
                            // then restacks with the contact box shown whenever a snapshot exists.
                            FillForm();
                            ReflowAfterTrialChange();
                            trialMsg.Visible = true;
                            // A non-empty server message is preferred over the built-in thank-you
                            // text.
                            string text = (r.Message.Length > 0) ? r.Message : (De ? "Verlängert. Vielen Dank!" : Lang.Tr(util.Language, "Extended. Thank you!"));
                            // If the trial had expired before, the text asks for a restart.
                            if (wasExpired) text += De ? " Bitte starten Sie das Programm neu." : Lang.Tr(util.Language, " Please restart the program.");
                            // The success text goes into labDemoDescription, which is visible
                            // because FillForm keeps the restrictions box shown while in demo
                            // state.
                            labDemoDescription.Text = text;
                        }
                        else
                        {
                            // On failure the server message is shown in red next to the button,
                            // and the input fields stay filled for another try.
                            trialMsg.ForeColor = System.Drawing.Color.Firebrick;
                            trialMsg.Text = r.Message;
                        }
                    });
                }
                catch (Exception) { }
            });
        }

        private void ReflowAfterTrialChange()
        {
            // Unlike FillForm, which shows the contact box only when the product is not
            // registered, this shows it whenever a snapshot exists.
            ReflowLicenseSections(util.bIsTrial, snap != null, snap != null);
        }

        // Kontakt-/Feedbackanfrage im Hintergrund — Zustellung liegt allein beim Server
        private void contactSend_Click(object sender, EventArgs e)
        {
            string text = contactText.Text.Trim();
            // Blank or whitespace-only messages are ignored, and the button stays enabled.
            if (text.Length == 0) return;
            // The sender address comes from the trial card's email box and may be empty.
            string addr = (trialEmail != null) ? trialEmail.Text.Trim() : "";
            // Disabled until the callback runs, so one message is not queued twice.
            contactSend.Enabled = false;
            contactMsg.ForeColor = System.Drawing.Color.DimGray;
            contactMsg.Text = De ? "Wird gesendet ..." : Lang.Tr(util.Language, "Sending ...");
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                string err;
                // Runs on a pool thread. err carries the text shown on failure.
                bool ok = TORDARIX.Trial.TrialManager.For(util.ModuleID).SendMessage(addr, text, out err);
                try
                {
                    // The result is shown on the UI thread. A failed BeginInvoke, for example
                    // after the form closed, is swallowed.
                    BeginInvoke((MethodInvoker)delegate {
                        contactSend.Enabled = true;
                        if (ok)
                        {
                            contactMsg.ForeColor = System.Drawing.Color.DarkGreen;
                            contactMsg.Text = De ? "Gesendet. Danke!" : Lang.Tr(util.Language, "Sent. Thank you!");
                            // The text is cleared only after a successful send, so a failed
                            // message can be sent again without retyping.
                            contactText.Clear();
                        }
                        else
                        {
                            contactMsg.ForeColor = System.Drawing.Color.Firebrick;
                            contactMsg.Text = err;
                        }
                    });
                }
                catch (Exception) { }
            });
        }

        // Eingeschränkte Funktionalität (nur im Testzustand), Testphasen-Karte, Kontaktkasten
        // und Kaufen-Karte der Reihe nach neu positionieren, danach Fußzeile und Fensterhöhe anpassen
        private void ReflowLicenseSections(bool showRestrictions, bool showTrialOffer, bool showContact)
        {
            // Hidden sections take no vertical space, because y advances only past visible ones.
            grpRestriced.Visible = showRestrictions;
            groupBox1.Visible = showTrialOffer;
            grpContact.Visible = showContact;

            // Each visible section starts where the previous one ended plus the stored gap. For
            // example, with all sections visible and the full trial card: 12 → 151 + 20 = 171 →
            // 437 + 23 = 460 → 618 + 23 = 641.
            int y = grpRestricedOriginalY;

            if (showRestrictions)
            {
                // Only Y changes. Each box keeps its designer X position.
                grpRestriced.Location = new System.Drawing.Point(grpRestriced.Location.X, y);
                y = grpRestriced.Bottom + gapRestrictionsToTrialOffer;
            }
            if (showTrialOffer)
            {
                groupBox1.Location = new System.Drawing.Point(groupBox1.Location.X, y);
                y = groupBox1.Bottom + gapTrialOfferToPurchase;
            }
            if (showContact)
            {
                // The contact box takes groupBox1's X position, so both stay aligned even though
                // the contact box has no designer position.
                grpContact.Location = new System.Drawing.Point(groupBox1.Location.X, y);
                y = grpContact.Bottom + gapTrialOfferToPurchase;
            }

            // The purchase box is always shown. It takes the next free Y, or grpRestricedOriginalY
            // when nothing above it is visible.
            groupBox2.Location = new System.Drawing.Point(groupBox2.Location.X, y);

            // The footer sits below the lower of the serial label and the purchase box. Continuing
            // the example: max(402, 641 + 105) + 20 = 766.
            int footerY = Math.Max(labSerialKey.Bottom, groupBox2.Bottom) + footerGap;
            cmdClose.Location = new System.Drawing.Point(cmdClose.Location.X, footerY);
            // Centers the link vertically on the Close button: 766 + (28 - 17) / 2 = 771 with
            // integer division.
            linkLabel2.Location = new System.Drawing.Point(linkLabel2.Location.X, footerY + (cmdClose.Height - linkLabel2.Height) / 2);
            // The window grows or shrinks to fit. In the example the height is 766 + 28 + 12 =
            // 806.
            ClientSize = new System.Drawing.Size(ClientSize.Width, footerY + cmdClose.Height + bottomMargin);
        }

        // Testzeitraum beantragen, Seriennummer automatisch anwenden und aktivieren
        private void cmdStartTrial_Click(object sender, EventArgs e)
        {
            // Reads the designer trial email box, which BuildTrialUi hides.
            string email = txtTrialEmail.Text.Trim();
            // A minimal shape check: the text must contain an '@' and a '.' anywhere. "a@b" is
            // rejected and "a.b@c" passes.
            if (email.Length == 0 || email.IndexOf('@') < 0 || email.IndexOf('.') < 0)
            {
                lblTrialStatus.ForeColor = System.Drawing.Color.DarkRed;
                lblTrialStatus.Text = (util.Language == "Deutsch") ? "Bitte geben Sie eine gültige E-Mail-Adresse ein." : Lang.Tr(util.Language, "Please enter a valid email address.");

                return;
            }

            cmdStartTrial.Enabled = false;
            lblTrialStatus.ForeColor = System.Drawing.Color.Gray;
            lblTrialStatus.Text = (util.Language == "Deutsch") ? "Anfrage wird gesendet..." : Lang.Tr(util.Language, "Requesting trial...");
            // Lets the disabled button and the status text paint before the request blocks the UI
            // thread.
            System.Windows.Forms.Application.DoEvents();

            string serial = null;
            string errorCode = null;
            DateTime expiry = new DateTime();

            bool success;

            try
            {
                // Runs synchronously. Any exception, including network errors from GetResponse,
                // becomes SERVER_ERROR and then leads to the email fallback.
                success = RequestTrial(email, out serial, out expiry, out errorCode);
            }
            catch
            {
                success = false;
                errorCode = "SERVER_ERROR";
            }

            cmdStartTrial.Enabled = true;

            if (success)
            {
                string msg;
                GalraNo.KeyTypeEnum keyType;
                // Applies the serial returned by the server to the loaded licence.
                bool applied = currentLicence.ApplyKey(serial, util, out msg, out keyType);
                
                if (applied)
                {
                    // Saved before the activation attempt, so the serial persists even if
                    // activation fails.
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);

                    // Sofort registrieren (Hardware-ID), damit die Seriennummer nach Modulneustart nicht als
                    // "bereits registriert (auf anderem System)" erneut blockiert
                    try
                    {
                        string requestKey = "";
                        if (currentLicence.CreateRequestKey(ref requestKey))
                        {
                            string dummy = "";
                            // The sentinel strings checked below mark failure, the same values
                            // cmdApplyAndActivate_Click checks. Any other non-empty reply is
                            // applied as a key.
                            string activationCode = GetActivationCode(requestKey, ref dummy);
                            if (!string.IsNullOrEmpty(activationCode)
                                && activationCode != "Invalid or missing Serial Key"
                                && activationCode != "SerialKeyNotFound"
                                && activationCode != "Exception")
                            {
                                string actMsg;
                                GalraNo.KeyTypeEnum actType;
                                currentLicence.ApplyKey(activationCode, util, out actMsg, out actType);
                                // Saves again so the activation data from the second key is stored
                                // as well.
                                GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                            }
                        }
                    }
                    catch (Exception) { }

                    lblTrialStatus.ForeColor = System.Drawing.Color.Green;
                    // expiry comes from the server's date field. If that field did not parse, it
                    // holds the default DateTime.
                    lblTrialStatus.Text = (util.Language == "Deutsch") ? "Testversion gestartet! Gültig bis " + expiry.ToShortDateString() + "." : Lang.Tr(util.Language, "Trial started! Valid until ") + expiry.ToShortDateString() + ".";
                    // Refreshes all labels and the layout from the changed licence.
                    FillForm();
                }
                else
                {
                    // A serial the licence rejects is handled like an unreachable server: the
                    // prepared email request is shown.
                    ShowTrialFallback(email);
                }

                return;
            }

            // Three known server error codes get their own message. Any other code, including
            // SERVER_ERROR, leads to the email fallback.
            if (errorCode == "DISPOSABLE_EMAIL")
            {
                lblTrialStatus.ForeColor = System.Drawing.Color.DarkRed;
                lblTrialStatus.Text = (util.Language == "Deutsch") ? "Bitte verwenden Sie eine reguläre (nicht temporäre) E-Mail-Adresse." : Lang.Tr(util.Language, "Please use a permanent (non-disposable) email address.");
                
            }
            else if (errorCode == "LIMIT_REACHED")
            {
                lblTrialStatus.ForeColor = System.Drawing.Color.DarkRed;
                lblTrialStatus.Text = (util.Language == "Deutsch") ? "Für diese E-Mail-Adresse wurde bereits eine Testversion angefordert. Kontaktieren Sie sales@vendor.example für weitere Tests." : Lang.Tr(util.Language, "A trial was already requested for this email address. Contact sales@vendor.example for additional trials.");
            }
            else if (errorCode == "DOMAIN_LIMIT_REACHED")
            {
                lblTrialStatus.ForeColor = System.Drawing.Color.DarkRed;
                lblTrialStatus.Text = (util.Language == "Deutsch") ? "Für Ihre Firma wurden bereits mehrere Testversionen angefordert. Kontaktieren Sie sales@vendor.example direkt für weitere Tests." : Lang.Tr(util.Language, "Multiple trials have already been requested from your company. Contact sales@vendor.example directly for additional trials.");
                
            }
            else
            {
                ShowTrialFallback(email);
            }
        }

        // HTTP-POST analog GetActivationCode, Antwort verschluesselt und Pipe-getrennt
        private bool RequestTrial(string email, out string serial, out DateTime expiry, out string errorCode)
        {
            // The out values are set first, so every exit path assigns them.
            serial = null;
            errorCode = null;
            expiry = new DateTime();

            // Form-encoded payload. EscapeDataString percent-encodes non-ASCII characters as
            // UTF-8, so the ASCII encoding below loses nothing.
            string postData = "email=" + Uri.EscapeDataString(email) + "&moduleid=" + util.ModuleID + "&versionkey=" + Uri.EscapeDataString(Convert.ToString(util.VersionID));

            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(TrialEndpointUri);
            request.KeepAlive = false;
            // HTTP 1.0 without keep-alive, the same settings GetActivationCode uses.
            request.ProtocolVersion = System.Net.HttpVersion.Version10;

            request.Method = "POST";

            byte[] postBytes = System.Text.Encoding.ASCII.GetBytes(postData);
            // The whole body is encrypted with the request password before it is sent.
            postBytes = FX64Encryption.EncryptData(postBytes, TrialRequestPassword);

            request.ContentType = "text/plain";
            request.ContentLength = postBytes.Length;

            using (System.IO.Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(postBytes, 0, postBytes.Length);
            }

            string responseText;
            // GetResponse throws a WebException on error status codes. The caller catches it.
            using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
            using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
            {
                responseText = reader.ReadToEnd();
            }

            // Only the first line is kept when a CRLF follows some text. For example,
            // "abc\r\nrest" becomes "abc". A reply without CRLF is used whole.
            int lineBreak = responseText.IndexOf("\r\n");
            if (lineBreak > 0)
            {
                responseText = responseText.Substring(0, lineBreak).Trim();
            }

            responseText = FX64Encryption.DecryptMessage(responseText, TrialResponsePassword);

            // A successful reply has the form OK|<serial>|<yyyy-MM-dd>.
            string[] parts = responseText.Split('|');

            if (parts.Length >= 3 && parts[0] == "OK")
            {
                serial = parts[1];
                // A date that does not parse leaves expiry at its default, but the call still
                // reports success.
                DateTime.TryParseExact(parts[2], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out expiry);
                return true;
            }

            // For example, "ERR|LIMIT_REACHED" gives LIMIT_REACHED. A reply with a single field
            // gives SERVER_ERROR.
            errorCode = (parts.Length >= 2) ? parts[1] : "SERVER_ERROR";
            return false;
        }

        /// <summary>
        /// Falls die automatische Anforderung nicht möglich ist (Server-/Funktionsfehler,
        /// kein Internet): vorbereitete Anfrage mit allen relevanten Angaben zum Versand per E-Mail anzeigen.
        /// </summary>
        private void ShowTrialFallback(string email)
        {
            // Builds a ready-to-send text with the module, version and email address, so the user
            // can ask for the trial by email.
            StringBuilder sb = new StringBuilder();
            if (util.Language == "Deutsch")
            {
                sb.Append("Anforderung einer 14-Tage Testversion für " + data.Module + " " + data.Version);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append("E-Mail: " + email);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append("Bitte senden Sie diese Informationen an support@vendor.example");
            }
            else
            {
                sb.Append("14-Day Trial request for " + data.Module + " " + data.Version);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append("Email: " + email);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append("Please send this information to support@vendor.example");
            }

            // The status line explains that the request failed before the dialog opens.
            lblTrialStatus.ForeColor = System.Drawing.Color.DarkRed;
            lblTrialStatus.Text = (util.Language == "Deutsch")
                ? "Automatische Anfrage nicht möglich - bitte senden Sie die Anfrage per E-Mail."
                : Lang.Tr(util.Language, "Automatic request failed - please send the request by email instead.");

            try
            {
                // This overload passes an additional recipient string to frmActivation. Any
                // failure while showing the dialog is swallowed.
                frmActivation activationForm = new frmActivation(sb, data, util.Language, "support@vendor.example");
                activationForm.ShowDialog(this);
            }
            catch (Exception) { }
        }


        private void txtActivationKey_MouseClick(object sender, MouseEventArgs e)
        {
            txtActivationKey.Select(0, txtActivationKey.Text.Length);
        }

        private void lnkTORDARIX_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }

        private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TORDARIX_Email email = new TORDARIX_Email();
            email.AddRecipientTo("info@vendor.example");
            email.SendMailPopup( util.HostAppName + " "+ DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
        }

        /// <summary>
        /// Opens the purchase page in the default browser through shell execution. Module 1 gets a
        /// page chosen by language; all other modules share one price list.
        /// </summary>
        private void cmdGetKey_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();


            if (IsLambdaSpect)
            {
                sb.Append((util.Language == "Deutsch") ? "https://www.product-shop.example/de/preise/" : "https://www.product-shop.example/pricing/");
            }
            else
            {
                sb.Append("https://www.vendor-shop.example/price-list");
            }

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
            {
                FileName = sb.ToString(),
                UseShellExecute = true
            };

            System.Diagnostics.Process.Start(startInfo);
        }

        private string GetActivationCode(string requestCode, ref string ResultMessage)
        {
            // " - " separators are removed from the request code before posting.
            string postData = "requestcode=" + requestCode.Replace(" - ", "");

            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://keygen.vendor.example/activation.aspx");
            request.KeepAlive = false;
            request.ProtocolVersion = System.Net.HttpVersion.Version10;

            request.Method = "POST";

            byte[] postBytes = System.Text.Encoding.ASCII.GetBytes(postData);
            // Same scheme as RequestTrial: an ASCII form body encrypted with a fixed request
            // password.
            postBytes = FX64Encryption.EncryptData(postBytes, "<ACTIVATION_REQUEST_PASSWORD>");

            request.ContentType = "text/plain";
            request.ContentLength = postBytes.Length;
            System.IO.Stream requestStream = request.GetRequestStream();
            requestStream.Write(postBytes, 0, postBytes.Length);
            requestStream.Close();

            // Network and HTTP errors propagate as exceptions. cmdApplyAndActivate_Click turns
            // them into the "Exception" sentinel.
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();

            System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream());

            string returnvalue = sr.ReadToEnd();

            // Keeps only the first line when the reply has more than one, then decrypts it with
            // the response password.
            int lineBreak = returnvalue.IndexOf("\r\n");
            if (lineBreak > 0)
            {
                returnvalue = returnvalue.Substring(0, lineBreak).Trim();
            }



            returnvalue = FX64Encryption.DecryptMessage(returnvalue, "<ACTIVATION_RESPONSE_PASSWORD>");

            // Returns either a key to apply or one of the sentinel strings that the callers test.
            return returnvalue;
        }
        private void cmdWeb_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("https://www.vendor.example");



            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
            {
                FileName = sb.ToString(),
                UseShellExecute = true
            };

            System.Diagnostics.Process.Start(startInfo);

        }

        private void cmdApplyAndActivate_Click(object sender, EventArgs e)
        {

            // The stripped copy is used only to classify the key by length. ApplyKey always
            // receives the text exactly as typed.
            string serial = txtActivationKey.Text;

            serial = serial.Replace("-", "").Replace(" ", "");

            string msg = "";

            GalraNo.KeyTypeEnum keytype;

            // Subscription keys have 12 or 15 characters once dashes and spaces are removed.
            if (serial.Length == 12 || serial.Length == 15)                     // Abo-Seriennummer (12=renewable, 15=non-renewable)
            {
                if (!currentLicence.ApplyKey(txtActivationKey.Text, util, out msg, out keytype))
                {

                    // After a rejected key the licence is validated again, so util.bIsTrial
                    // matches the licence state.
                    MessageBox.Show(this, msg, util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bool bIsTrial = !(currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out msg));
                    util.bIsTrial = bIsTrial;                           // wichtig

                    return;
                }
                else
                {
                    // The licence is saved as soon as the key is accepted.
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);

                    // The message is shown only for subscription keys, and not when it is "-".
                    if ((keytype == GalraNo.KeyTypeEnum.SubscriptionKey) && (msg != "-"))   // Abo (12=renewable, 15=non-renewable)                    
                    {
                        MessageBox.Show(this, msg, util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    FillForm();
                    // Invalid and subscription keys stop here. Other key types continue to the
                    // activation check.
                    if ((keytype == GalraNo.KeyTypeEnum.InvalidKey) || (keytype == GalraNo.KeyTypeEnum.SubscriptionKey))
                        return;                  // abgebrochen      
                }
            }

            // An already activated licence ends the handler before any further key or server
            // request.
            if (currentLicence.IsLicenseActivated())
            {
                if (util.Language == "Deutsch")
                {
                    MessageBox.Show(this, "Die Lizenz ist bereits aktiviert.", util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, Lang.Tr(util.Language,"The license is already activated"), util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            // Seriennummer eingegeben?   (24=regular serial number, 20=leasing key)
            if ((serial.Length == 24 && serial != "Seriennummerhiereinfügen" && serial != "Pasteyourkeyhereandapply") || (serial.Length == 20))   // User hat Seriennummer eingegeben
            {

                // The 24-character branch excludes the two placeholder texts, because with spaces
                // removed each has exactly 24 characters: "Paste your key here and apply" gives
                // 5+4+3+4+3+5 = 24.
                bool r = currentLicence.ApplyKey(txtActivationKey.Text, util, out msg, out keytype);
                MessageBox.Show(msg, util.HostAppName, MessageBoxButtons.OK, r ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                // The licence is saved and the form refreshed only when ApplyKey accepted the key.
                if (r)
                {
                   
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    FillForm();
                }
                return;
            }


            // ======= Registrieren (Seriennummer anfordern) ==========

            string ResultMessage = "";
            // Receives the request code from CreateRequestKey. It stays empty when no code could
            // be made, which later prevents the email dialog.
            string ActivationCode = "";

            try
            {
                // CreateRequestKey liefert false, wenn kein Anforderungscode erzeugt werden konnte
                if (currentLicence.CreateRequestKey(ref ActivationCode))
                {
                    ResultMessage = GetActivationCode(ActivationCode, ref msg);
                }
                else
                {
                    ResultMessage = "Invalid or missing Serial Key";
                }
            }
            catch (Exception) { ResultMessage = "Exception"; }


            // The three sentinel results mean the server gave no usable key. The user can then
            // send the request code by email instead.
            if ((ResultMessage == "Invalid or missing Serial Key") || (ResultMessage == "SerialKeyNotFound") || ResultMessage == "Exception")
            {
                StringBuilder sb = new StringBuilder();
                // Without a request code there is nothing useful to send, so no dialog appears.
                if (ActivationCode != "")
                {

                    if (util.Language == "Deutsch")
                    {
                        sb.Append("Anforderung des Aktivierungsschlüssels für " + data.Module + " " + data.Version);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append("Anforderungscode: " + ActivationCode);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append("Bitte senden Sie diese Informationen an die E-Mail-Adresse info@vendor.example");
                    }
                    else
                    {
                        sb.Append("Activation Key request for " + data.Module + " " + data.Version);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append("Request code: " + ActivationCode);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append("Please send this information to the email address info@vendor.example");
                    }


                    try
                    {
                        // Shows the prepared request text. Any failure while showing the dialog is
                        // swallowed.
                        frmActivation activationForm = new frmActivation(sb, data, util.Language);
                        activationForm.ShowDialog(this);
                    }
                    catch (Exception) { }
                }
            }
            else // code ok, license valid
            {
                // Any other reply is applied as an activation key. The licence is then validated
                // again, saved and shown.
                bool r = currentLicence.ApplyKey(ResultMessage, util, out msg, out keytype);
                MessageBox.Show(this, msg, util.HostAppName, MessageBoxButtons.OK, r ? MessageBoxIcon.Information : MessageBoxIcon.Warning);

                bool bIsTrial = !(currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out msg));
                // util.bIsTrial is updated from the revalidation before FillForm runs.
                util.bIsTrial = bIsTrial;                           // wichtig


      
                GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                FillForm();
            }
        }

        private void txtActivationKey_Enter(object sender, EventArgs e)
        {
            // Selecting all text on focus and on click means typing replaces the placeholder text
            // at once.
            txtActivationKey.SelectAll();
        }

        private void txtActivationKey_Click(object sender, EventArgs e)
        {
            txtActivationKey.SelectAll();
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // Opens the vendor site in the default browser through shell execution.
            System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "https://www.vendor.example",
                UseShellExecute = true
            };

            System.Diagnostics.Process.Start(sInfo);

        }

        private void txtTrialEmail_Enter(object sender, EventArgs e)
        {
            // Same select-all behaviour for the designer trial email box.
            txtTrialEmail.SelectAll();
        }

        private void txtTrialEmail_Click(object sender, EventArgs e)
        {
            txtTrialEmail.SelectAll();
        }
    }
}
