/*
 * Shows the module, build and licence state of the host application, and lets the user apply a
 * serial or activation key, extend a managed trial, request a trial, send a question or open
 * purchase pages. The constructor sets the UI culture, builds the restriction list for the module
 * id and captures the designer layout gaps. It then initialises the trial manager, adds the
 * runtime trial and contact controls and calls InitLanguage and FillForm. FillForm sets
 * util.bIsTrial either from the trial snapshot or from licence validation, then restacks the
 * visible groups. Trial extension and contact requests run on pool threads and marshal back
 * through BeginInvoke; key activation blocks the UI thread.
 */
using ElnoNo.Lic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QuavoLix;

namespace GalraNo
{
    /// <summary>
    /// State shared by the handlers: currentLicence and snap are replaced on every FillForm call,
    /// and util.bIsTrial decides which sections are shown. Handlers that change the licence call
    /// ApplyKey, save the file and then call FillForm again, so the labels always reflect the saved
    /// state.
    /// </summary>
    public class frmSoftwareInformation : TORDARIX_FormWithAntiAlias
    {
        /// <summary>
        /// Holds module name, version, build and the restriction texts; the labels use it, and so
        /// does the request text passed to frmActivation.
        /// </summary>
        private FX64SoftwareInformation data;

        /// <summary>
        /// Carries folder, module id, version id, language, licence path, host name and the trial
        /// flag; most other members read their settings from here.
        /// </summary>
        private TORDARIX_Utility util = new TORDARIX_Utility();

        /// <summary>
        /// Loaded from util.LicencePath, or created fresh, in FillForm; key handlers change it
        /// through ApplyKey and then write it back with SaveLicenceToFile.
        /// </summary>
        private GalraNo currentLicence;

        /// <summary>
        /// Dashed serial shown in labSerialKey; it stays empty when the licence holds no serial,
        /// and then the Copy menu item does nothing.
        /// </summary>
        private string currentSerialKeyText = "";

        /// <summary>
        /// Key given to FX64Encryption.EncryptData for the body that RequestTrial posts.
        /// </summary>
        private const string TrialRequestPassword = "<TRIAL_REQUEST_PASSWORD>";

        /// <summary>
        /// Key given to FX64Encryption.DecryptMessage for the first line that the trial endpoint
        /// returns.
        /// </summary>
        private const string TrialResponsePassword = "<TRIAL_RESPONSE_PASSWORD>";

        /// <summary>
        /// RequestTrial posts the encrypted trial request to this address.
        /// </summary>
        private const string TrialEndpointUri = "https://keygen.vendor.example/trial.aspx";

        // original Y of the demo-restrictions group - the section below it is repositioned from here
        private readonly int grpRestricedOriginalY;

        /// <summary>
        /// Designed space between the bottom of the restrictions group and the top of the trial
        /// group. With the designer values it is 171 - (12 + 139) = 20.
        /// </summary>
        private readonly int gapRestrictionsToTrialOffer;

        /// <summary>
        /// Designed space between the trial and purchase groups, 299 - (171 + 105) = 23 with the
        /// designer values; ReflowLicenseSections also puts it after the contact group.
        /// </summary>
        private readonly int gapTrialOfferToPurchase;

        /// <summary>
        /// Space above the close button measured from the lower of labSerialKey and groupBox2. With
        /// the designer values that is 424 - max(402, 404) = 20.
        /// </summary>
        private readonly int footerGap;

        /// <summary>
        /// Space left under the close button, 464 - (424 + 28) = 12 with the designer values;
        /// ReflowLicenseSections keeps it when it resizes the client area.
        /// </summary>
        private readonly int bottomMargin;

        // trial UI: trial status + 14-day email extension on the Trial group
        private TORDARIX.Trial.TrialSnapshot snap;

        /// <summary>
        /// Status sentence inside the trial group; UpdateTrialBox writes its text and colour.
        /// </summary>
        private Label trialStatus;

        private Label trialEmailLabel;

        private Label trialCompanyLabel;

        private Label trialPrivacy;

        private Label trialMsg;

        /// <summary>
        /// Email for a trial extension; contactSend_Click also reads it as the reply address for
        /// questions.
        /// </summary>
        private TextBox trialEmail;

        private TextBox trialCompany;

        /// <summary>
        /// Marketing consent flag, passed to RequestExtension together with the email and company.
        /// </summary>
        private CheckBox trialNews;

        /// <summary>
        /// Starts trialGo_Click, which disables it until the worker's result comes back.
        /// </summary>
        private Button trialGo;

        // questions form below the license boxes
        private GroupBox grpContact;

        /// <summary>
        /// Question text, capped at 1000 typed characters; contactCounter follows its length.
        /// </summary>
        private TextBox contactText;

        private Label contactCounter;

        /// <summary>
        /// Progress, success or error text of the contact request.
        /// </summary>
        private Label contactMsg;

        private Button contactSend;

        /// <summary>
        /// Owns the context menu and both image lists; Dispose releases it.
        /// </summary>
        private IContainer components;

        private Label labModuleVal;

        private ImageList imageList1;

        private ImageList imageList3;

        /// <summary>
        /// Key input for cmdApplyAndActivate_Click; the localized prompt text stays in it until the
        /// user overwrites it.
        /// </summary>
        private TextBox txtActivationKey;

        private Label labDemoDescription;

        private Label labLicVal;

        private Label labBuildVal;

        /// <summary>
        /// Footer link that ReflowLicenseSections keeps vertically centred on the close button.
        /// </summary>
        private LinkLabel linkLabel2;

        private Label labLicCreated;

        /// <summary>
        /// Carries cmsSerialKey, so a right click offers to copy currentSerialKeyText.
        /// </summary>
        private Label labSerialKey;

        private ContextMenuStrip cmsSerialKey;

        private ToolStripMenuItem mnuCopySerialKey;

        /// <summary>
        /// BuildTrialUi hides this designer trial row, but cmdStartTrial_Click and
        /// ShowTrialFallback still read it and write their status to lblTrialStatus.
        /// </summary>
        private TextBox txtTrialEmail;

        private Button cmdStartTrial;

        private Label lblTrialStatus;

        private PictureBox pictureBox2;

        /// <summary>
        /// Its designed top is the anchor from which ReflowLicenseSections stacks every section.
        /// </summary>
        private GroupBox grpRestriced;

        /// <summary>
        /// Trial group; BuildTrialUi adds the extension controls to it and UpdateTrialBox sets its
        /// height to 266 or 100.
        /// </summary>
        private GroupBox groupBox1;

        private Panel pnlRestrictions;

        private Label labRestriction3;

        private Label labRestriction2;

        private Label labRestriction1;

        /// <summary>
        /// Purchase and key group; it is always visible and its top follows the sections above it.
        /// </summary>
        private GroupBox groupBox2;

        private Label label1;

        /// <summary>
        /// Opens the pricing or shop page through cmdGetKey_Click.
        /// </summary>
        private Button button1;

        /// <summary>
        /// Wired to cmdApplyAndActivate_Click in InitializeComponent.
        /// </summary>
        private Button cmdApplyKey;

        /// <summary>
        /// Its position and height define the footer row and the final client height.
        /// </summary>
        private Button cmdClose;

        /// <summary>
        /// Steps run in a fixed order: util settings, culture, restriction list, designer controls,
        /// layout measurements, trial init, runtime controls, image, texts, then licence state.
        /// </summary>
        public frmSoftwareInformation(int TabIndex, int module, int version, string versionName, string build, string SystemPath)
        {
            // An empty path falls back to the folder of the executing assembly.
            if (SystemPath == "")
            {
                SystemPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            // These util values are set first so every later read of util (language, host name,
            // licence path) sees this module and version.
            util.SystemFolder = SystemPath;
            util.ModuleID = module;
            util.VersionID = version;

            // The UI culture is set before InitializeComponent so the ComponentResourceManager
            // resolves its resources for the chosen culture.
            if (util.Language == "Deutsch")
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            }

            data = new FX64SoftwareInformation(SystemPath);
            data.Module = util.HostAppName;
            data.Version = versionName;
            // German restriction texts are literals; every other language passes English source
            // texts through Lang.Tr. An unknown module id gives a single entry, so FillForm shows
            // one restriction label and hides the other two.
            if (util.Language == "Deutsch")
            {
                switch (module)
                {
                    case 1:
                        data.Limitations = new List<string>(new string[3]
                        {
                    "maximal 1000 CPU Strahlen",
                    "maximal 100.000 GPU Strahlen",
                    "maximal 5 Komponenten in der Baugruppe"
                        });
                        break;
                    case 2:
                        data.Limitations = new List<string>(new string[3]
                        {
                    "maximal 4 Zeichnungen pro Druckauftrag",
                    "TORDARIX Plot Wasserzeichen",
                    "Namen von konvertierten Dateien enden mit '_demo'"
                        });
                        break;
                    case 3:
                        data.Limitations = new List<string>(new string[3]
                        {
                    "Nur Textfelder, Schriftkopf und iProperties",
                    "Keine Stapelverarbeitung",
                    "Google Übersetzungen: max. 1000 Zeichen"
                        });
                        break;
                    case 7:
                        data.Limitations = new List<string>(new string[3]
                        {
                            "Nur die ersten 2 Kategorien nutzbar",
                            "Nur 2 Filter nutzbar (Schlüssel, Nicht-Schlüssel)",
                            "Import/Export nicht verfügbar"
                        });
                        break;
                    default:
                        data.Limitations = new List<string>(new string[1] { "unbekannt" });
                        break;
                }
            }
            else
            {
                switch (module)
                {
                    case 1:
                        data.Limitations = new List<string>(new string[3]
                        {
                            Lang.Tr(util.Language, "max. 1000 CPU rays "),
                            Lang.Tr(util.Language, "max. 100.000 GPU rays "),
                            Lang.Tr(util.Language, "max. 5 components in the Assembly")
                        });
                        break;
                    case 2:
                        data.Limitations = new List<string>(new string[3]
                        {
                            Lang.Tr(util.Language, "Limited to 4 drawings per job"),
                            Lang.Tr(util.Language, "TORDARIX Plot Watermark"),
                            Lang.Tr(util.Language, "Converted file names end with \'_demo\'")
                        });
                        break;
                    case 3:
                        data.Limitations = new List<string>(new string[3]
                        {
                            Lang.Tr(util.Language, "Only Textboxes, Titleblocks and iProperties"),
                            Lang.Tr(util.Language, "Single file processing only"),
                            Lang.Tr(util.Language, "Google Translations: max. 1000 characters")
                        });
                        data.ShopID = "<SHOP_ID>";
                        break;
                    case 7:
                        data.Limitations = new List<string>(new string[3]
                        {
                            Lang.Tr(util.Language, "Only the first 2 categories usable"),
                            Lang.Tr(util.Language, "Only 2 filters usable (Key, Non-Key)"),
                            Lang.Tr(util.Language, "Import/Export not available")
                        });
                        break;
                    default:
                        data.Limitations = new List<string>(new string[1] { Lang.Tr(util.Language, "unknown") });
                        break;
                }
            }

            // Build must be stored before FillForm writes labBuildVal.
            data.Build = build;
            // The measurements below read designer positions, so they must follow
            // InitializeComponent and come before any reflow moves the groups.
            InitializeComponent();

            grpRestricedOriginalY = grpRestriced.Location.Y;
            gapRestrictionsToTrialOffer = groupBox1.Location.Y - grpRestriced.Bottom;
            gapTrialOfferToPurchase = groupBox2.Location.Y - groupBox1.Bottom;
            footerGap = cmdClose.Location.Y - Math.Max(labSerialKey.Bottom, groupBox2.Bottom);
            bottomMargin = base.ClientSize.Height - cmdClose.Bottom;

            // Trial manager failures are swallowed so the dialog still opens; FillForm guards its
            // own Snapshot call in the same way.
            try
            {
                TORDARIX.Trial.TrialManager.For(module).Init(module, version, versionName, build, SystemPath);
            }
            catch
            {
            }

            // Must run before FillForm, because UpdateTrialBox and ReflowLicenseSections use
            // trialStatus and grpContact.
            BuildTrialUi();

            // A box image file under the system folder wins, then an embedded resource; if both
            // fail, the designer image stays.
            pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            string boxPath = GetProductBoxImagePath();
            Image boxImg = null;
            if (boxPath != null)
            {
                // An unreadable file counts as missing and falls through to the embedded image.
                try { boxImg = Image.FromFile(boxPath); } catch { }
            }
            if (boxImg == null)
            {
                boxImg = LoadEmbeddedBoxImage();
            }
            if (boxImg != null)
            {
                pictureBox2.Image = boxImg;
            }

            // InitLanguage comes first because FillForm and UpdateTrialBox overwrite some of the
            // texts it sets, such as labDemoDescription and the trial group title.
            InitLanguage();
            FillForm();
        }

        /// <summary>
        /// Maps module ids 1, 2, 3 and 7 to a file name suffix under the Images folder, for example
        /// module 2 gives the file ending in -Plot-box.png. Unknown ids and missing files both
        /// return null.
        /// </summary>
        private string GetProductBoxImagePath()
        {
            string suffix;
            switch (util.ModuleID)
            {
                case 1:
                    suffix = "LambdaSpect";
                    break;
                case 2:
                    suffix = "Plot";
                    break;
                case 3:
                    suffix = "TMM";
                    break;
                case 7:
                    suffix = "Parameters";
                    break;
                default:
                    return null;
            }
            string path = Path.Combine(util.SystemFolder, "Images", "TORDARIX-" + suffix + "-box.png");
            if (!File.Exists(path))
            {
                return null;
            }
            return path;
        }

        /// <summary>
        /// Uses the same id-to-name mapping as GetProductBoxImagePath, but reads a manifest
        /// resource. The image is copied into a new Bitmap because an image from Image.FromStream
        /// needs its stream to stay open, and the using blocks close it. A missing resource or a
        /// decoding error returns null.
        /// </summary>
        private Image LoadEmbeddedBoxImage()
        {
            string name;
            switch (util.ModuleID)
            {
                case 1:
                    name = "LambdaSpect";
                    break;
                case 2:
                    name = "Plot";
                    break;
                case 3:
                    name = "TMM";
                    break;
                case 7:
                    name = "Parameters";
                    break;
                default:
                    return null;
            }
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("FX64Box.TORDARIX-" + name + "-box"))
                {
                    if (stream == null)
                    {
                        return null;
                    }
                    using (Image img = Image.FromStream(stream))
                    {
                        return new Bitmap(img);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True only for module id 1.
        /// </summary>
        private bool IsLambdaSpect
        {
            get
            {
                return util.ModuleID == 1;
            }
        }

        /// <summary>
        /// Module 1 only: the purchase group title gains the 36-month option, and label1 moves up 4
        /// pixels and doubles in height. It runs at the end of InitLanguage so it overrides the
        /// German title set there.
        /// </summary>
        private void ApplyLambdaSpectShop()
        {
            if (!IsLambdaSpect)
            {
                return;
            }
            groupBox2.Text = util.Language == "Deutsch" ? "Lizenz für einen bestimmten Zeitraum erwerben (6, 12, 24 oder 36 Monate)" : Lang.Tr(util.Language, "Purchase the full license for a certain period of time (6, 12, 24 or 36 months)");
            label1.Location = new System.Drawing.Point(label1.Left, label1.Top - 4);
            label1.Size = new System.Drawing.Size(label1.Width, label1.Height * 2);
        }

        /// <summary>
        /// Lang.Apply translates the form first; for German the literals below replace its output,
        /// and other languages keep what Lang.Apply produced.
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
            ApplyLambdaSpectShop();
        }

        private void FillForm()
        {
            try
            {
                // Any failure to load or to set the language, such as a missing or unreadable
                // file, yields a fresh licence for this module and version.
                currentLicence = GalraNo.LoadFromFile(util.LicencePath);
                currentLicence.UseLanguage(util.Language);
            }
            catch
            {
                currentLicence = new GalraNo(util.ModuleID, util.VersionID, util.Language);
                // The fresh licence is written only when no file exists, so an unreadable existing
                // file is left in place.
                if (!File.Exists(util.LicencePath))
                {
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                }
            }

            // bAllowDemo means no serial is stored. The trial snapshot is used only when the
            // licence has neither a serial nor a hardware id.
            bool bAllowDemo = currentLicence.SerialNumbers.Count == 0;
            bool bNoManagedTrial = currentLicence.SerialNumbers.Count > 0 || currentLicence.hardwareID != "";
            snap = null;
            if (!bNoManagedTrial)
            {
                try
                {
                    snap = TORDARIX.Trial.TrialManager.For(util.ModuleID).Snapshot();
                }
                catch
                {
                    snap = null;
                }
            }

            // With a snapshot, only the Expired phase counts as trial (Running and Grace run in
            // full); without one, trial means the full-licence check failed.
            if (snap != null)
            {
                util.bIsTrial = snap.Phase == TORDARIX.Trial.TrialPhase.Expired;
            }
            else
            {
                string strErrorMessage;
                util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out strErrorMessage);
            }
            // UpdateTrialBox does nothing without a snapshot. The reflow shows restrictions when
            // in trial, the trial group only with a snapshot, and the contact group when the
            // licence has no serial and no hardware id.
            UpdateTrialBox();
            ReflowLicenseSections(util.bIsTrial, snap != null, !bNoManagedTrial);

            // Module 7 without a snapshot and past its licence date gets a specific text: "no
            // licence yet" when no serial is stored, otherwise "trial expired".
            if (snap == null && util.ModuleID == 7 && util.bIsTrial && currentLicence.LicenseValidUntil < DateTime.Today)
            {
                labDemoDescription.Text = (bAllowDemo ? (util.Language == "Deutsch" ? "Noch keine Lizenz aktiviert. Starten Sie unten eine kostenlose 14-Tage Testversion oder erwerben Sie eine Lizenz." : Lang.Tr(util.Language, "No license activated yet. Start a free 14-day trial below, or purchase a license.")) : ((!(util.Language == "Deutsch")) ? Lang.Tr(util.Language, "The Trial Version of the program is expired. Purchase a license to run the software.") : "Die Testversion des Programms ist abgelaufen. Erwerben Sie eine Lizenz um das Programm zu nutzen"));
            }
            if (util.bIsTrial)
            {
                labLicVal.Text = ((!(util.Language == "Deutsch")) ? Lang.Tr(util.Language, "License: Not available") : "Lizenz: Nicht verfügbar");
                labLicVal.ForeColor = Color.DarkRed;
            }
            else
            {
                // Version id "99" shows the leasing end date; other versions are reported as
                // unlimited.
                if (currentLicence.versionID == "99")
                {
                    labLicVal.Text = (util.Language == "Deutsch" ? "Lizenz: Gültig bis " : Lang.Tr(util.Language, "License: Valid until ")) + currentLicence.LeasingValidUntil.ToShortDateString();
                }
                else
                {
                    labLicVal.Text = ((!(util.Language == "Deutsch")) ? Lang.Tr(util.Language, "License: Valid (unlimited)") : "Lizenz: Gültig (unbefristet)");
                }
                labLicVal.ForeColor = Color.Green;
            }
            if (bAllowDemo)
            {
                labLicCreated.Text = ((!(util.Language == "Deutsch")) ? Lang.Tr(util.Language, "License created: -") : "Lizenz erstellt: -");
                labSerialKey.Text = ((!(util.Language == "Deutsch")) ? Lang.Tr(util.Language, "Serial key: -") : "Seriennummer: -");
                currentSerialKeyText = "";
            }
            else
            {
                // Only the last stored serial is shown. After removing " - " separators, a
                // 12-character key is parsed as FX64SerialNumber and any other length as
                // FX64LeasingKey; DashString then groups it with 4 or 5 respectively.
                string serialKey = currentLicence.SerialNumbers[currentLicence.SerialNumbers.Count - 1];
                bool flag = serialKey.Replace(" - ", "").Length != 12;
                FX64SerialNumber fX64SerialNumber = (flag ? ((FX64SerialNumber)new FX64LeasingKey(serialKey)) : ((FX64SerialNumber)new FX64SerialNumber(serialKey)));
                labLicCreated.Text = (util.Language == "Deutsch" ? "Lizenz erstellt: " : Lang.Tr(util.Language, "License created: ")) + fX64SerialNumber.creationDate.ToShortDateString();
                currentSerialKeyText = FX64Encryption.DashString(fX64SerialNumber.ToString(), flag ? 5 : 4);
                labSerialKey.Text = (util.Language == "Deutsch" ? "Seriennummer: " : Lang.Tr(util.Language, "Serial key: ")) + currentSerialKeyText;
            }
            // Both rows go back to the neutral build-label colour so no state colour from an
            // earlier call stays.
            labLicCreated.ForeColor = labBuildVal.ForeColor;
            labSerialKey.ForeColor = labBuildVal.ForeColor;

            // the license row also reflects the trial state - green while running, amber/red after it ended
            if (snap != null)
            {
                // The snapshot overrides the licence row set above. While Running, 3 or fewer days
                // left turn it orange (DaysLeft 3 is orange, 4 is green), and the created row
                // shows the trial start date instead.
                bool isDe = util.Language == "Deutsch";
                if (snap.Phase == TORDARIX.Trial.TrialPhase.Running)
                {
                    labLicVal.Text = (isDe ? ("Testphase: noch " + snap.DaysLeft + " Tag(e)") : Lang.Tr(util.Language, "Trial: ") + snap.DaysLeft + Lang.Tr(util.Language, " day(s) left")) + " (" + snap.EndLocal.ToShortDateString() + ")";
                    labLicVal.ForeColor = snap.DaysLeft <= 3 ? Color.DarkOrange : Color.Green;
                }
                else if (snap.Phase == TORDARIX.Trial.TrialPhase.Grace)
                {
                    labLicVal.Text = (isDe ? ("Testphase abgelaufen - läuft bis " + snap.HardEndLocal.ToShortDateString() + " weiter") : Lang.Tr(util.Language, "Trial over - keeps working until ") + snap.HardEndLocal.ToShortDateString());
                    labLicVal.ForeColor = Color.DarkOrange;
                }
                else
                {
                    labLicVal.Text = isDe ? "Lizenz: Nicht verfügbar (Demo)" : Lang.Tr(util.Language, "License: Not available (demo)");
                    labLicVal.ForeColor = Color.DarkRed;
                }
                labLicCreated.Text = (isDe ? "Testphase gestartet: " : Lang.Tr(util.Language, "Trial started: ")) + snap.StartLocal.ToShortDateString();
            }

            if (util.Language == "Deutsch")
            {
                labModuleVal.Text = "Modul: " + data.Module;
            }
            else
            {
                labModuleVal.Text = Lang.Tr(util.Language, "Module: ") + data.Module;
            }
            labBuildVal.Text = "Build: " + data.Build;
            // Repaints the form after the label changes.
            Invalidate();
            // An expired managed trial replaces any demo description set above.
            if (snap != null && util.bIsTrial)
            {
                labDemoDescription.Text = (util.Language == "Deutsch") ? "Testphase beendet - Demo-Modus mit Einschränkungen:" : Lang.Tr(util.Language, "Trial ended - demo mode with restrictions:");
            }

            // Full version: the restriction list is hidden and the method returns, leaving the
            // restriction labels untouched; the reflow above has already hidden the group itself.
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
                return;
            }
            pnlRestrictions.Visible = true;
            // Fills up to three labels in order; further limitations are not shown and unused
            // labels are hidden.
            Label[] restrictionLabels = new Label[3] { labRestriction1, labRestriction2, labRestriction3 };
            for (int i = 0; i < restrictionLabels.Length; i++)
            {
                if (i < data.Limitations.Count)
                {
                    restrictionLabels[i].Text = "- " + data.Limitations[i];
                    restrictionLabels[i].Visible = true;
                }
                else
                {
                    restrictionLabels[i].Visible = false;
                }
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuCopySerialKey_Click(object sender, EventArgs e)
        {
            // Nothing is copied while no serial is shown.
            if (!string.IsNullOrEmpty(currentSerialKeyText))
            {
                Clipboard.SetDataObject(currentSerialKeyText);
            }
        }

        // ---- trial UI ----

        private bool De
        {
            get { return util.Language == "Deutsch"; }
        }

        /// <summary>
        /// Hides the designer trial row and creates the extension controls inside groupBox1 and a
        /// contact group on the form. Their positions are fixed pixel values; UpdateTrialBox
        /// decides which trial controls are visible and ReflowLicenseSections places the contact
        /// group.
        /// </summary>
        private void BuildTrialUi()
        {
            // legacy one-line trial controls - superseded by the trial box + questions form
            txtTrialEmail.Visible = false;
            cmdStartTrial.Visible = false;
            lblTrialStatus.Visible = false;

            // Rows sit at 26, 98, 128, 158, 182 and 222; the button ends at 252, which the
            // 266-pixel group height in UpdateTrialBox leaves room for.
            trialStatus = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 26),
                Size = new System.Drawing.Size(542, 60)
            };
            trialEmailLabel = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 98),
                Size = new System.Drawing.Size(120, 22),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            trialEmail = new TextBox
            {
                Location = new System.Drawing.Point(148, 97),
                Size = new System.Drawing.Size(418, 25)
            };
            trialCompanyLabel = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 128),
                Size = new System.Drawing.Size(120, 22),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            trialCompany = new TextBox
            {
                Location = new System.Drawing.Point(148, 127),
                Size = new System.Drawing.Size(418, 25),
                MaxLength = 100
            };
            trialNews = new CheckBox
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 158),
                Size = new System.Drawing.Size(542, 22)
            };
            trialPrivacy = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 182),
                Size = new System.Drawing.Size(542, 36),
                ForeColor = System.Drawing.Color.DimGray
            };

            trialGo = new Button
            {
                Location = new System.Drawing.Point(24, 222),
                Size = new System.Drawing.Size(260, 30)
            };
            trialMsg = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(292, 222),
                Size = new System.Drawing.Size(274, 30),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };

            trialEmailLabel.Text = De ? "E-Mail-Adresse" : Lang.Tr(util.Language, "Email address");
            trialCompanyLabel.Text = De ? "Firma (optional)" : Lang.Tr(util.Language, "Company (optional)");
            trialNews.Text = De ? "Ich möchte Neuigkeiten und Angebote zu TORDARIX-Produkten erhalten (optional)" : Lang.Tr(util.Language, "I would like to receive news and offers about TORDARIX products (optional)");
            trialPrivacy.Text = De ? "Wir verwenden Ihre Adresse für Rückfragen zum Test. Werbung nur mit Ihrer Einwilligung (Häkchen oben), jederzeit widerrufbar." : Lang.Tr(util.Language, "We use your address for questions about the trial. Marketing only with your consent (box above), revocable at any time.");

            trialGo.Text = De ? "Testphase um 14 Tage verlängern" : Lang.Tr(util.Language, "Continue trial for 14 days");
            trialGo.Click += trialGo_Click;

            // These join the hidden designer controls in groupBox1, so its coordinates apply.
            groupBox1.Controls.AddRange(new Control[] { trialStatus, trialEmailLabel, trialEmail, trialCompanyLabel, trialCompany, trialNews, trialPrivacy, trialGo, trialMsg });

            // questions form
            grpContact = new GroupBox
            {
                Text = De ? "Fragen oder Anmerkungen?" : Lang.Tr(util.Language, "Questions or comments?"),
                Size = new System.Drawing.Size(groupBox1.Width, 158),
                Font = groupBox1.Font
            };
            contactText = new TextBox
            {
                Multiline = true,
                MaxLength = 1000,
                ScrollBars = System.Windows.Forms.ScrollBars.Vertical,
                Location = new System.Drawing.Point(24, 28),
                Size = new System.Drawing.Size(542, 74)
            };
            contactCounter = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(24, 112),
                Size = new System.Drawing.Size(110, 24),
                ForeColor = System.Drawing.Color.DimGray,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Text = "0 / 1000"
            };
            contactMsg = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(138, 112),
                Size = new System.Drawing.Size(300, 24),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            contactSend = new Button
            {
                Location = new System.Drawing.Point(456, 110),
                Size = new System.Drawing.Size(110, 28),
                Text = De ? "Senden" : Lang.Tr(util.Language, "Send")
            };
            // Follows TextLength, so typed input shows at most "1000 / 1000" because of MaxLength.
            contactText.TextChanged += (a, b) => { contactCounter.Text = contactText.TextLength + " / 1000"; };
            contactSend.Click += contactSend_Click;
            grpContact.Controls.AddRange(new Control[] { contactText, contactCounter, contactMsg, contactSend });
            // Sits at the origin until ReflowLicenseSections moves it.
            Controls.Add(grpContact);
        }

        private void UpdateTrialBox()
        {
            if (snap == null)
            {
                return;
            }
            // Extension fields are offered only when the snapshot allows an extension.
            bool avail = snap.ExtensionAvailable;
            groupBox1.Text = De ? "Testphase" : Lang.Tr(util.Language, "Trial");

            string txt;
            // Denied wins over any phase; after that the text depends on Running (first or
            // extended period), then Grace, and otherwise the Expired phase.
            if (snap.Denied)
            {
                txt = De ? "Die Testphase wurde auf diesem Rechner bereits zweimal genutzt." : Lang.Tr(util.Language, "The trial has already been used twice on this machine.");
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Running && !snap.Extended)
            {
                txt = (De ? ("Ihre kostenlose Testphase läuft noch " + snap.DaysLeft + " Tag(e) (bis " + snap.EndLocal.ToShortDateString() + ") mit vollem Funktionsumfang.") : (Lang.Tr(util.Language, "Your free trial runs for ") + snap.DaysLeft + Lang.Tr(util.Language, " more day(s) (until ") + snap.EndLocal.ToShortDateString() + Lang.Tr(util.Language, ") with full functionality.")));
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Running)
            {
                txt = (De ? ("Ihre verlängerte Testphase läuft noch " + snap.DaysLeft + " Tag(e) (bis " + snap.EndLocal.ToShortDateString() + ").") : (Lang.Tr(util.Language, "Your extended trial runs for ") + snap.DaysLeft + Lang.Tr(util.Language, " more day(s) (until ") + snap.EndLocal.ToShortDateString() + ")."));
            }
            else if (snap.Phase == TORDARIX.Trial.TrialPhase.Grace)
            {
                txt = De ? ("Die Testphase ist abgelaufen. Das Programm läuft noch bis " + snap.HardEndLocal.ToShortDateString() + " mit vollem Funktionsumfang weiter, danach im Demo-Modus.") : (Lang.Tr(util.Language, "The trial period has ended. The program keeps working with full functionality until ") + snap.HardEndLocal.ToShortDateString() + Lang.Tr(util.Language, ", then runs in demo mode."));
            }
            else
            {
                txt = De ? "Die Testphase ist beendet. Das Programm läuft nur noch im Demo-Modus mit den oben genannten Einschränkungen." : Lang.Tr(util.Language, "The trial has ended. The program now runs in demo mode with the restrictions listed above.");
            }
            // Extension and offline notes are appended to whichever sentence was chosen above.
            if (avail)
            {
                txt += De ? " Mit Ihrer E-Mail-Adresse verlängern Sie um 14 Tage." : Lang.Tr(util.Language, " Enter your email address to continue for 14 more days.");
            }
            if (snap.Provisional)
            {
                txt += De ? " (Offline gestartet - wird bei der nächsten Verbindung bestätigt.)" : Lang.Tr(util.Language, " (Started offline - will be confirmed when a connection is available.)");
            }
            trialStatus.Text = txt;
            // Expired shows dark red, Grace orange, and every other phase the normal text colour.
            trialStatus.ForeColor = snap.Phase == TORDARIX.Trial.TrialPhase.Expired ? System.Drawing.Color.DarkRed : (snap.Phase == TORDARIX.Trial.TrialPhase.Grace ? System.Drawing.Color.DarkOrange : System.Drawing.SystemColors.ControlText);

            // Without an extension only the status sentence remains, and the group shrinks to 100
            // pixels, enough for the 60-pixel status label at 26.
            foreach (Control c in new Control[] { trialEmailLabel, trialEmail, trialCompanyLabel, trialCompany, trialNews, trialPrivacy, trialGo, trialMsg })
            {
                c.Visible = avail;
            }
            groupBox1.Height = (avail ? 266 : 100);
        }

        /// <summary>
        /// Inputs are read on the UI thread before queueing, because the worker must not touch
        /// controls. wasExpired is captured now because FillForm replaces snap on success.
        /// </summary>
        private void trialGo_Click(object sender, EventArgs e)
        {
            string addr = trialEmail.Text.Trim();
            string company = trialCompany.Text.Trim();
            bool news = trialNews.Checked;
            bool wasExpired = snap != null && snap.Phase == TORDARIX.Trial.TrialPhase.Expired;
            // Disabled until the worker's result arrives, which prevents a second request while
            // one is running.
            trialGo.Enabled = false;
            trialMsg.ForeColor = System.Drawing.Color.DimGray;
            trialMsg.Text = De ? "Bitte warten ..." : Lang.Tr(util.Language, "Please wait ...");
            ThreadPool.QueueUserWorkItem(delegate
            {
                // The extension request runs on a pool thread so the dialog stays responsive.
                TORDARIX.Trial.TrialExtensionResult r = TORDARIX.Trial.TrialManager.For(util.ModuleID).RequestExtension(addr, news, company);
                try
                {
                    // BeginInvoke brings the result back to the UI thread; the catch covers a form
                    // that was closed or disposed in the meantime.
                    BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        trialGo.Enabled = true;
                        if (r.Ok)
                        {
                            // On success the snapshot is reloaded and the sections restacked. The
                            // server message, or a default thank-you when it is empty, goes into
                            // labDemoDescription, with a restart note if the trial had expired.
                            FillForm();
                            ReflowAfterTrialChange();
                            trialMsg.Visible = true;
                            string t = r.Message.Length > 0 ? r.Message : (De ? "Verlängert. Vielen Dank!" : Lang.Tr(util.Language, "Extended. Thank you!"));
                            if (wasExpired)
                            {
                                t += De ? " Bitte starten Sie das Programm neu." : Lang.Tr(util.Language, " Please restart the program.");
                            }
                            labDemoDescription.Text = t;
                        }
                        else
                        {
                            // On failure the server message goes into trialMsg in red.
                            trialMsg.ForeColor = System.Drawing.Color.Firebrick;
                            trialMsg.Text = r.Message;
                        }
                    }));
                }
                catch
                {
                }
            });
        }

        // recompute visibility after the trial box changed
        private void ReflowAfterTrialChange()
        {
            // The contact group follows the trial group here, not the serial/hardware-id rule that
            // FillForm uses.
            ReflowLicenseSections(util.bIsTrial, snap != null, snap != null);
        }

        private void contactSend_Click(object sender, EventArgs e)
        {
            // Whitespace-only text is ignored without any message.
            string text = contactText.Text.Trim();
            if (text.Length == 0)
            {
                return;
            }
            // The reply address is whatever is in the trial email box, possibly empty or hidden.
            string addr = (trialEmail != null) ? trialEmail.Text.Trim() : "";
            contactSend.Enabled = false;
            contactMsg.ForeColor = System.Drawing.Color.DimGray;
            contactMsg.Text = De ? "Wird gesendet ..." : Lang.Tr(util.Language, "Sending ...");
            ThreadPool.QueueUserWorkItem(delegate
            {
                string err;
                // Runs off the UI thread; on failure err carries the text shown in contactMsg.
                bool ok = TORDARIX.Trial.TrialManager.For(util.ModuleID).SendMessage(addr, text, out err);
                try
                {
                    BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        contactSend.Enabled = true;
                        if (ok)
                        {
                            contactMsg.ForeColor = System.Drawing.Color.DarkGreen;
                            contactMsg.Text = De ? "Gesendet. Danke!" : Lang.Tr(util.Language, "Sent. Thank you!");
                            contactText.Clear();
                        }
                        else
                        {
                            contactMsg.ForeColor = System.Drawing.Color.Firebrick;
                            contactMsg.Text = err;
                        }
                    }));
                }
                catch
                {
                }
            });
        }

        // Re-stacks the visible license sections from the top and moves the footer below them.
        private void ReflowLicenseSections(bool showRestrictions, bool showTrialOffer, bool showContact)
        {
            // Example with every section shown and designer sizes: restrictions at 12 end at 151,
            // trial at 171 with height 266 ends at 437, contact at 460 ends at 618, purchase at
            // 641 ends at 746. The footer then sits at 746 + 20 = 766 and the client height
            // becomes 766 + 28 + 12 = 806.
            grpRestriced.Visible = showRestrictions;
            groupBox1.Visible = showTrialOffer;
            grpContact.Visible = showContact;
            int next = grpRestricedOriginalY;
            if (showRestrictions)
            {
                grpRestriced.Location = new System.Drawing.Point(grpRestriced.Location.X, next);
                next = grpRestriced.Bottom + gapRestrictionsToTrialOffer;
            }
            if (showTrialOffer)
            {
                groupBox1.Location = new System.Drawing.Point(groupBox1.Location.X, next);
                next = groupBox1.Bottom + gapTrialOfferToPurchase;
            }
            if (showContact)
            {
                // Uses the trial group's X so both sections align at the same left edge.
                grpContact.Location = new System.Drawing.Point(groupBox1.Location.X, next);
                next = grpContact.Bottom + gapTrialOfferToPurchase;
            }
            groupBox2.Location = new System.Drawing.Point(groupBox2.Location.X, next);
            // The footer clears whichever is lower, the serial row on the left or the purchase
            // group.
            int footerTop = Math.Max(labSerialKey.Bottom, groupBox2.Bottom) + footerGap;
            cmdClose.Location = new System.Drawing.Point(cmdClose.Location.X, footerTop);
            // Centres the link on the button; with heights 28 and 17 it sits 5 pixels below the
            // button top.
            linkLabel2.Location = new System.Drawing.Point(linkLabel2.Location.X, footerTop + (cmdClose.Height - linkLabel2.Height) / 2);
            // Only the height changes; the width stays as designed.
            base.ClientSize = new System.Drawing.Size(base.ClientSize.Width, footerTop + cmdClose.Height + bottomMargin);
        }


        /// <summary>
        /// Runs on the UI thread. DoEvents paints the waiting text before the blocking request. On
        /// success the returned key is applied and saved, then online activation is tried without
        /// reporting errors. Rejected keys and unknown errors open the manual request dialog; three
        /// known codes show their own messages.
        /// </summary>
        private void cmdStartTrial_Click(object sender, EventArgs e)
        {
            string email = txtTrialEmail.Text.Trim();
            // The check only needs a non-empty string containing an '@' and a '.' anywhere.
            if (email.Length == 0 || email.IndexOf('@') < 0 || email.IndexOf('.') < 0)
            {
                lblTrialStatus.ForeColor = Color.DarkRed;
                lblTrialStatus.Text = (util.Language == "Deutsch") ? "Bitte geben Sie eine gültige E-Mail-Adresse ein." : Lang.Tr(util.Language, "Please enter a valid email address.");
                return;
            }
            cmdStartTrial.Enabled = false;
            lblTrialStatus.ForeColor = Color.Gray;
            lblTrialStatus.Text = ((util.Language == "Deutsch") ? "Anfrage wird gesendet..." : Lang.Tr(util.Language, "Requesting trial..."));
            Application.DoEvents();
            bool flag;
            string key = null;
            DateTime expiry = default(DateTime);
            string errorCode = null;
            try
            {
                flag = RequestTrial(email, out key, out expiry, out errorCode);
            }
            catch
            {
                flag = false;
                errorCode = "SERVER_ERROR";
            }
            cmdStartTrial.Enabled = true;
            if (flag)
            {
                string msg;
                GalraNo.KeyTypeEnum keyType;
                if (currentLicence.ApplyKey(key, util, out msg, out keyType))
                {
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    try
                    {
                        string request = "";
                        // Activation uses the request key of the just-applied serial; the sentinel
                        // replies below mean no activation code, so nothing further is applied.
                        if (currentLicence.CreateRequestKey(ref request))
                        {
                            string resMsg = "";
                            string text = GetActivationCode(request, ref resMsg);
                            if (!string.IsNullOrEmpty(text) && text != "Invalid or missing Serial Key" && text != "SerialKeyNotFound" && text != "Exception")
                            {
                                string res;
                                GalraNo.KeyTypeEnum keyType2;
                                currentLicence.ApplyKey(text, util, out res, out keyType2);
                                GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                            }
                        }
                    }
                    catch
                    {
                    }
                    lblTrialStatus.ForeColor = Color.Green;
                    lblTrialStatus.Text = ((util.Language == "Deutsch") ? ("Testversion gestartet! Gültig bis " + expiry.ToShortDateString() + ".") : (Lang.Tr(util.Language, "Trial started! Valid until ") + expiry.ToShortDateString() + "."));
                    // Reloads the labels from the licence that was just saved.
                    FillForm();
                }
                else
                {
                    ShowTrialFallback(email);
                }
            }
            else if (errorCode == "DISPOSABLE_EMAIL")
            {
                lblTrialStatus.ForeColor = Color.DarkRed;
                lblTrialStatus.Text = ((util.Language == "Deutsch") ? "Bitte verwenden Sie eine reguläre (nicht temporäre) E-Mail-Adresse." : Lang.Tr(util.Language, "Please use a permanent (non-disposable) email address."));
            }
            else if (errorCode == "LIMIT_REACHED")
            {
                lblTrialStatus.ForeColor = Color.DarkRed;
                lblTrialStatus.Text = ((util.Language == "Deutsch") ? "Für diese E-Mail-Adresse wurde bereits eine Testversion angefordert. Kontaktieren Sie sales@vendor.example für weitere Tests." : Lang.Tr(util.Language, "A trial was already requested for this email address. Contact sales@vendor.example for additional trials."));
            }
            else if (errorCode == "DOMAIN_LIMIT_REACHED")
            {
                lblTrialStatus.ForeColor = Color.DarkRed;
                lblTrialStatus.Text = ((util.Language == "Deutsch") ? "Für Ihre Firma wurden bereits mehrere Testversionen angefordert. Kontaktieren Sie sales@vendor.example direkt für weitere Tests." : Lang.Tr(util.Language, "Multiple trials have already been requested from your company. Contact sales@vendor.example directly for additional trials."));
            }
            else
            {
                ShowTrialFallback(email);
            }
        }

        /// <summary>
        /// Builds a form-style message, ASCII-encodes and encrypts it, and posts it over HTTP/1.0
        /// without keep-alive. Only the first response line is decrypted and split on '|'. For
        /// example, "OK|key|2030-01-31" returns true with that key and date, while
        /// "ERR|LIMIT_REACHED" returns false with that code. Network errors propagate to the
        /// caller.
        /// </summary>
        private bool RequestTrial(string email, out string serial, out DateTime expiry, out string errorCode)
        {
            serial = null;
            errorCode = null;
            expiry = default(DateTime);
            // EscapeDataString turns non-ASCII characters into percent escapes, so the ASCII
            // encoding below loses nothing from the email.
            string message = "email=" + Uri.EscapeDataString(email) + "&moduleid=" + util.ModuleID + "&versionkey=" + Uri.EscapeDataString(util.VersionID.ToString());
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(TrialEndpointUri);
            httpWebRequest.KeepAlive = false;
            httpWebRequest.ProtocolVersion = HttpVersion.Version10;
            httpWebRequest.Method = "POST";
            byte[] array = Encoding.ASCII.GetBytes(message);
            array = FX64Encryption.EncryptData(array, TrialRequestPassword);
            httpWebRequest.ContentType = "text/plain";
            httpWebRequest.ContentLength = array.Length;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(array, 0, array.Length);
            }
            string text;
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }
            }
            int num = text.IndexOf("\r\n");
            // Only a line break after the first character cuts the text; a response starting with
            // a line break is kept whole.
            if (num > 0)
            {
                text = text.Substring(0, num).Trim();
            }
            text = FX64Encryption.DecryptMessage(text, TrialResponsePassword);
            string[] array2 = text.Split('|');
            if (array2.Length >= 3 && array2[0] == "OK")
            {
                serial = array2[1];
                // The result stays true even if the date does not parse; expiry then holds
                // DateTime.MinValue.
                DateTime.TryParseExact(array2[2], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry);
                return true;
            }
            // A reply with fewer than two fields is reported as SERVER_ERROR.
            errorCode = ((array2.Length >= 2) ? array2[1] : "SERVER_ERROR");
            return false;
        }

        /// <summary>
        /// Builds a plain-text request with module, version and email for the user to send by hand,
        /// shows the status line, and opens it in frmActivation. Errors from the dialog are
        /// swallowed.
        /// </summary>
        private void ShowTrialFallback(string email)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (util.Language == "Deutsch")
            {
                stringBuilder.Append("Anforderung einer 14-Tage Testversion für " + data.Module + " " + data.Version);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("E-Mail: " + email);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("Bitte senden Sie diese Informationen an support@vendor.example");
            }
            else
            {
                stringBuilder.Append("14-Day Trial request for " + data.Module + " " + data.Version);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("Email: " + email);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("Please send this information to support@vendor.example");
            }
            lblTrialStatus.ForeColor = Color.DarkRed;
            lblTrialStatus.Text = ((util.Language == "Deutsch") ? "Automatische Anfrage nicht möglich - bitte senden Sie die Anfrage per E-Mail." : Lang.Tr(util.Language, "Automatic request failed - please send the request by email instead."));
            try
            {
                new frmActivation(stringBuilder, data, util.Language, "support@vendor.example").ShowDialog(this);
            }
            catch
            {
            }
        }

        private void txtActivationKey_MouseClick(object sender, MouseEventArgs e)
        {
            txtActivationKey.Select(0, txtActivationKey.Text.Length);
        }

        private void lnkTORDARIX_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The subject is the host name with the current local date and time; the body stays
            // empty.
            TORDARIX_Email tordaRix_Email = new TORDARIX_Email();
            tordaRix_Email.AddRecipientTo("info@vendor.example");
            tordaRix_Email.SendMailPopup(util.HostAppName + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
        }

        /// <summary>
        /// Module 1 opens a pricing page chosen by language; every other module opens the shop
        /// price list. UseShellExecute hands the URL to the default browser.
        /// </summary>
        private void cmdGetKey_Click(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (IsLambdaSpect)
            {
                stringBuilder.Append(util.Language == "Deutsch" ? "https://www.product.example/de/preise/" : "https://www.product.example/pricing/");
            }
            else
            {
                stringBuilder.Append("https://shop.vendor.example/price-list");
            }
            Process.Start(new ProcessStartInfo
            {
                FileName = stringBuilder.ToString(),
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Strips the " - " separators from the request code, then uses the same encrypt, post,
        /// first-line and decrypt steps as RequestTrial against the activation endpoint. Callers
        /// compare the decrypted text with the sentinel replies; exceptions propagate to them.
        /// </summary>
        private string GetActivationCode(string requestCode, ref string ResultMessage)
        {
            string message = "requestcode=" + requestCode.Replace(" - ", "");
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://keygen.vendor.example/activation.aspx");
            httpWebRequest.KeepAlive = false;
            httpWebRequest.ProtocolVersion = HttpVersion.Version10;
            httpWebRequest.Method = "POST";
            byte[] array = Encoding.ASCII.GetBytes(message);
            array = FX64Encryption.EncryptData(array, "<ACTIVATION_REQUEST_PASSWORD>");
            httpWebRequest.ContentType = "text/plain";
            httpWebRequest.ContentLength = array.Length;
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(array, 0, array.Length);
            requestStream.Close();
            StreamReader streamReader = new StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream());
            string text = streamReader.ReadToEnd();
            int num = text.IndexOf("\r\n");
            if (num > 0)
            {
                text = text.Substring(0, num).Trim();
            }
            return FX64Encryption.DecryptMessage(text, "<ACTIVATION_RESPONSE_PASSWORD>");
        }

        private void cmdWeb_Click(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("https://www.vendor.example");
            Process.Start(new ProcessStartInfo
            {
                FileName = stringBuilder.ToString(),
                UseShellExecute = true
            });
        }

        private void cmdApplyAndActivate_Click(object sender, EventArgs e)
        {
            string text = txtActivationKey.Text;
            // Dashes and spaces are removed only to measure the key length; ApplyKey still
            // receives the raw text.
            text = text.Replace("-", "").Replace(" ", "");
            string text2 = "";
            GalraNo.KeyTypeEnum keyTypeEnum;
            // 12 or 15 characters is treated as a serial or subscription key. A rejected key shows
            // its message and recomputes the trial flag. An accepted one is saved, and any key
            // type other than invalid or subscription falls through to online activation below.
            if (text.Length == 12 || text.Length == 15)
            {
                if (!currentLicence.ApplyKey(txtActivationKey.Text, util, out text2, out keyTypeEnum))
                {
                    MessageBox.Show(this, text2, util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    string strErrorMessage;
                    util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out strErrorMessage);
                    return;
                }
                GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                // A subscription message of "-" is not shown.
                if (keyTypeEnum == GalraNo.KeyTypeEnum.SubscriptionKey && text2 != "-")
                {
                    MessageBox.Show(this, text2, util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                FillForm();
                if (keyTypeEnum == GalraNo.KeyTypeEnum.InvalidKey || keyTypeEnum == GalraNo.KeyTypeEnum.SubscriptionKey)
                {
                    return;
                }
            }
            // Nothing is requested when the licence is already activated.
            if (currentLicence.IsLicenseActivated())
            {
                if (util.Language == "Deutsch")
                {
                    MessageBox.Show(this, "Die Lizenz ist bereits aktiviert.", util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show(this, Lang.Tr(util.Language, "The license is already activated"), util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else if ((text.Length == 24 && text != "Seriennummerhiereinfügen") || text.Length == 20)
            {
                bool flag = currentLicence.ApplyKey(txtActivationKey.Text, util, out text2, out keyTypeEnum);
                MessageBox.Show(text2, util.HostAppName, MessageBoxButtons.OK, flag ? MessageBoxIcon.Asterisk : MessageBoxIcon.Exclamation);
                if (flag)
                {
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    FillForm();
                }
            }
            else
            {
                // Any other length asks the server for an activation code. No request key, a
                // sentinel reply or an exception leads to the manual request dialog, which opens
                // only when a request code was created.
                string text3 = "";
                string requestCode = "";
                try
                {
                    text3 = (currentLicence.CreateRequestKey(ref requestCode) ? GetActivationCode(requestCode, ref text2) : "Invalid or missing Serial Key");
                }
                catch (Exception)
                {
                    text3 = "Exception";
                }
                if (text3 == "Invalid or missing Serial Key" || text3 == "SerialKeyNotFound" || text3 == "Exception")
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    if (requestCode != "")
                    {
                        if (util.Language == "Deutsch")
                        {
                            stringBuilder.Append("Anforderung des Aktivierungsschlüssels für " + data.Module + " " + data.Version);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append("Anforderungscode: " + requestCode);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append("Bitte senden Sie diese Informationen an die E-Mail-Adresse info@vendor.example");
                        }
                        else
                        {
                            stringBuilder.Append("Activation Key request for " + data.Module + " " + data.Version);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append("Request code: " + requestCode);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append("Please send this information to the email address info@vendor.example");
                        }
                        try
                        {
                            new frmActivation(stringBuilder, data, util.Language).ShowDialog(this);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // A server code is applied, the trial flag recomputed and the licence saved
                    // and reloaded, whether or not ApplyKey succeeded.
                    bool flag2 = currentLicence.ApplyKey(text3, util, out text2, out keyTypeEnum);
                    MessageBox.Show(this, text2, util.HostAppName, MessageBoxButtons.OK, flag2 ? MessageBoxIcon.Asterisk : MessageBoxIcon.Exclamation);
                    string strErrorMessage;
                    util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out strErrorMessage);
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    FillForm();
                }
            }
        }

        private void txtActivationKey_Enter(object sender, EventArgs e)
        {
            // Selecting all on focus and click lets a pasted key replace the prompt text.
            txtActivationKey.SelectAll();
        }

        private void txtActivationKey_Click(object sender, EventArgs e)
        {
            txtActivationKey.SelectAll();
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = "https://www.vendor.example",
                UseShellExecute = true
            });
        }

        private void txtTrialEmail_Enter(object sender, EventArgs e)
        {
            txtTrialEmail.SelectAll();
        }

        private void txtTrialEmail_Click(object sender, EventArgs e)
        {
            txtTrialEmail.SelectAll();
        }

        /// <summary>
        /// components owns the context menu and image lists; controls added to Controls, including
        /// the runtime ones, are released by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, with AutoScaleMode None so every pixel value is exact; the
        /// constructor's gap measurements and the fixed positions in BuildTrialUi depend on that.
        /// It also wires cmdApplyKey to cmdApplyAndActivate_Click and button1 to cmdGetKey_Click,
        /// and loads images and the icon through the culture-aware resource manager.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSoftwareInformation));
            this.labModuleVal = new System.Windows.Forms.Label();
            this.labLicCreated = new System.Windows.Forms.Label();
            this.labSerialKey = new System.Windows.Forms.Label();
            this.cmsSerialKey = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopySerialKey = new System.Windows.Forms.ToolStripMenuItem();
            this.labBuildVal = new System.Windows.Forms.Label();
            this.labLicVal = new System.Windows.Forms.Label();
            this.labDemoDescription = new System.Windows.Forms.Label();
            this.txtActivationKey = new System.Windows.Forms.TextBox();
            this.txtTrialEmail = new System.Windows.Forms.TextBox();
            this.cmdStartTrial = new System.Windows.Forms.Button();
            this.lblTrialStatus = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.grpRestriced = new System.Windows.Forms.GroupBox();
            this.pnlRestrictions = new System.Windows.Forms.Panel();
            this.labRestriction3 = new System.Windows.Forms.Label();
            this.labRestriction2 = new System.Windows.Forms.Label();
            this.labRestriction1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdApplyKey = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmsSerialKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.grpRestriced.SuspendLayout();
            this.pnlRestrictions.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.labModuleVal.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labModuleVal.ForeColor = System.Drawing.Color.DimGray;
            this.labModuleVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labModuleVal.Location = new System.Drawing.Point(12, 280);
            this.labModuleVal.Margin = new System.Windows.Forms.Padding(1);
            this.labModuleVal.Name = "labModuleVal";
            this.labModuleVal.Size = new System.Drawing.Size(262, 22);
            this.labModuleVal.TabIndex = 7;
            this.labModuleVal.Text = "labModuleVal";
            this.labModuleVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labLicCreated.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labLicCreated.ForeColor = System.Drawing.Color.DimGray;
            this.labLicCreated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labLicCreated.Location = new System.Drawing.Point(12, 355);
            this.labLicCreated.Margin = new System.Windows.Forms.Padding(1);
            this.labLicCreated.Name = "labLicCreated";
            this.labLicCreated.Size = new System.Drawing.Size(262, 22);
            this.labLicCreated.TabIndex = 35;
            this.labLicCreated.Text = "labLicCreated";
            this.labLicCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labSerialKey.ContextMenuStrip = this.cmsSerialKey;
            this.labSerialKey.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            this.labSerialKey.ForeColor = System.Drawing.Color.DimGray;
            this.labSerialKey.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labSerialKey.Location = new System.Drawing.Point(12, 380);
            this.labSerialKey.Margin = new System.Windows.Forms.Padding(1);
            this.labSerialKey.Name = "labSerialKey";
            this.labSerialKey.Size = new System.Drawing.Size(262, 22);
            this.labSerialKey.TabIndex = 36;
            this.labSerialKey.Text = "labSerialKey";
            this.labSerialKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmsSerialKey.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { this.mnuCopySerialKey });
            this.cmsSerialKey.Name = "cmsSerialKey";
            this.cmsSerialKey.Size = new System.Drawing.Size(103, 26);
            this.mnuCopySerialKey.Name = "mnuCopySerialKey";
            this.mnuCopySerialKey.Size = new System.Drawing.Size(102, 22);
            this.mnuCopySerialKey.Text = "Copy";
            this.mnuCopySerialKey.Click += new System.EventHandler(mnuCopySerialKey_Click);
            this.labBuildVal.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labBuildVal.ForeColor = System.Drawing.Color.DimGray;
            this.labBuildVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labBuildVal.Location = new System.Drawing.Point(12, 305);
            this.labBuildVal.Margin = new System.Windows.Forms.Padding(1);
            this.labBuildVal.Name = "labBuildVal";
            this.labBuildVal.Size = new System.Drawing.Size(262, 22);
            this.labBuildVal.TabIndex = 33;
            this.labBuildVal.Text = "labBuildVal";
            this.labBuildVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labLicVal.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labLicVal.ForeColor = System.Drawing.Color.DimGray;
            this.labLicVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labLicVal.Location = new System.Drawing.Point(12, 330);
            this.labLicVal.Margin = new System.Windows.Forms.Padding(1);
            this.labLicVal.Name = "labLicVal";
            this.labLicVal.Size = new System.Drawing.Size(262, 22);
            this.labLicVal.TabIndex = 32;
            this.labLicVal.Text = "labLicVal";
            this.labLicVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labDemoDescription.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labDemoDescription.ForeColor = System.Drawing.Color.Gray;
            this.labDemoDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labDemoDescription.Location = new System.Drawing.Point(24, 30);
            this.labDemoDescription.Name = "labDemoDescription";
            this.labDemoDescription.Size = new System.Drawing.Size(451, 22);
            this.labDemoDescription.TabIndex = 30;
            this.labDemoDescription.Text = "The software is currently running in demo mode with restricted functionality:";
            this.labDemoDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtActivationKey.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.txtActivationKey.ForeColor = System.Drawing.Color.DimGray;
            this.txtActivationKey.HideSelection = false;
            this.txtActivationKey.Location = new System.Drawing.Point(24, 34);
            this.txtActivationKey.Name = "txtActivationKey";
            this.txtActivationKey.Size = new System.Drawing.Size(230, 25);
            this.txtActivationKey.TabIndex = 1;
            this.txtActivationKey.Text = "Paste your key here and apply";
            this.txtActivationKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtActivationKey.Click += new System.EventHandler(txtActivationKey_Click);
            this.txtActivationKey.Enter += new System.EventHandler(txtActivationKey_Enter);
            this.txtTrialEmail.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.txtTrialEmail.ForeColor = System.Drawing.Color.DimGray;
            this.txtTrialEmail.Location = new System.Drawing.Point(24, 34);
            this.txtTrialEmail.Name = "txtTrialEmail";
            this.txtTrialEmail.Size = new System.Drawing.Size(230, 25);
            this.txtTrialEmail.TabIndex = 37;
            this.txtTrialEmail.Text = "Enter your Email address here";
            this.txtTrialEmail.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTrialEmail.Click += new System.EventHandler(txtTrialEmail_Click);
            this.txtTrialEmail.Enter += new System.EventHandler(txtTrialEmail_Enter);
            this.cmdStartTrial.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdStartTrial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdStartTrial.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdStartTrial.ForeColor = System.Drawing.Color.White;
            this.cmdStartTrial.Location = new System.Drawing.Point(424, 32);
            this.cmdStartTrial.Name = "cmdStartTrial";
            this.cmdStartTrial.Size = new System.Drawing.Size(150, 28);
            this.cmdStartTrial.TabIndex = 38;
            this.cmdStartTrial.Text = "Start Trial";
            this.cmdStartTrial.UseVisualStyleBackColor = false;
            this.cmdStartTrial.Click += new System.EventHandler(cmdStartTrial_Click);
            this.lblTrialStatus.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTrialStatus.ForeColor = System.Drawing.Color.Gray;
            this.lblTrialStatus.Location = new System.Drawing.Point(24, 72);
            this.lblTrialStatus.Name = "lblTrialStatus";
            this.lblTrialStatus.Size = new System.Drawing.Size(550, 18);
            this.lblTrialStatus.TabIndex = 39;
            this.lblTrialStatus.Text = "Please enter a valid email address to start the full-functionality 14-day trial.";
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Button-Info-icon.png");
            this.imageList1.Images.SetKeyName(1, "License-manager-icon.png");
            this.imageList1.Images.SetKeyName(2, "Lock-Lock-icon.png");
            this.imageList1.Images.SetKeyName(3, "Unlock16.png");
            this.imageList1.Images.SetKeyName(4, "Key-icon16.png");
            this.imageList1.Images.SetKeyName(5, "Key16.png");
            this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList3.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList3.ImageStream");
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Cry-icon.png");
            this.imageList3.Images.SetKeyName(1, "Emotes-face-smile-big-icon.png");
            this.linkLabel2.ActiveLinkColor = System.Drawing.Color.DimGray;
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.linkLabel2.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.Location = new System.Drawing.Point(12, 430);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(83, 17);
            this.linkLabel2.TabIndex = 33;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "www.vendor.example";
            this.linkLabel2.VisitedLinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel2_LinkClicked);
            this.pictureBox2.Image = (System.Drawing.Image)resources.GetObject("pictureBox2.Image");
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(256, 276);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 34;
            this.pictureBox2.TabStop = false;
            this.grpRestriced.Controls.Add(this.pnlRestrictions);
            this.grpRestriced.Controls.Add(this.labDemoDescription);
            this.grpRestriced.Location = new System.Drawing.Point(278, 12);
            this.grpRestriced.Name = "grpRestriced";
            this.grpRestriced.Size = new System.Drawing.Size(590, 139);
            this.grpRestriced.TabIndex = 40;
            this.grpRestriced.TabStop = false;
            this.grpRestriced.Text = "Restricted functionality trial (unlimited period)";
            this.pnlRestrictions.Controls.Add(this.labRestriction3);
            this.pnlRestrictions.Controls.Add(this.labRestriction2);
            this.pnlRestrictions.Controls.Add(this.labRestriction1);
            this.pnlRestrictions.Location = new System.Drawing.Point(36, 56);
            this.pnlRestrictions.Name = "pnlRestrictions";
            this.pnlRestrictions.Size = new System.Drawing.Size(522, 73);
            this.pnlRestrictions.TabIndex = 42;
            this.labRestriction3.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic);
            this.labRestriction3.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction3.Location = new System.Drawing.Point(5, 47);
            this.labRestriction3.Name = "labRestriction3";
            this.labRestriction3.Size = new System.Drawing.Size(499, 22);
            this.labRestriction3.TabIndex = 33;
            this.labRestriction3.Text = "- Restriction 3";
            this.labRestriction3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labRestriction2.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic);
            this.labRestriction2.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction2.Location = new System.Drawing.Point(5, 25);
            this.labRestriction2.Name = "labRestriction2";
            this.labRestriction2.Size = new System.Drawing.Size(499, 22);
            this.labRestriction2.TabIndex = 32;
            this.labRestriction2.Text = "- Restriction 2";
            this.labRestriction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labRestriction1.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic);
            this.labRestriction1.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction1.Location = new System.Drawing.Point(5, 3);
            this.labRestriction1.Name = "labRestriction1";
            this.labRestriction1.Size = new System.Drawing.Size(499, 22);
            this.labRestriction1.TabIndex = 31;
            this.labRestriction1.Text = "- Restriction 1";
            this.labRestriction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupBox1.Controls.Add(this.lblTrialStatus);
            this.groupBox1.Controls.Add(this.cmdStartTrial);
            this.groupBox1.Controls.Add(this.txtTrialEmail);
            this.groupBox1.Location = new System.Drawing.Point(278, 171);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(590, 105);
            this.groupBox1.TabIndex = 41;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Start a 14-day full-functionality trial";
            this.groupBox2.Controls.Add(this.cmdApplyKey);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.txtActivationKey);
            this.groupBox2.Location = new System.Drawing.Point(278, 299);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(590, 105);
            this.groupBox2.TabIndex = 42;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Purchase the full license for a certain period of time (6, 12 or 24 months)";
            this.cmdApplyKey.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdApplyKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdApplyKey.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdApplyKey.ForeColor = System.Drawing.Color.White;
            this.cmdApplyKey.Location = new System.Drawing.Point(264, 32);
            this.cmdApplyKey.Name = "cmdApplyKey";
            this.cmdApplyKey.Size = new System.Drawing.Size(150, 28);
            this.cmdApplyKey.TabIndex = 41;
            this.cmdApplyKey.Text = "Apply Key";
            this.cmdApplyKey.UseVisualStyleBackColor = false;
            this.cmdApplyKey.Click += new System.EventHandler(cmdApplyAndActivate_Click);
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(24, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(550, 18);
            this.label1.TabIndex = 40;
            this.label1.Text = "By clicking \"Buy now\" you will be forwarded to our online shop in order to buy a license key";
            this.button1.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(424, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 28);
            this.button1.TabIndex = 38;
            this.button1.Text = "Buy now";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(cmdGetKey_Click);
            this.cmdClose.BackColor = System.Drawing.Color.LightSalmon;
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdClose.ForeColor = System.Drawing.Color.White;
            this.cmdClose.Location = new System.Drawing.Point(718, 424);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(150, 28);
            this.cmdClose.TabIndex = 42;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(cmdClose_Click);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            base.ClientSize = new System.Drawing.Size(884, 464);
            base.Controls.Add(this.cmdClose);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.grpRestriced);
            base.Controls.Add(this.labSerialKey);
            base.Controls.Add(this.labLicCreated);
            base.Controls.Add(this.pictureBox2);
            base.Controls.Add(this.linkLabel2);
            base.Controls.Add(this.labBuildVal);
            base.Controls.Add(this.labLicVal);
            base.Controls.Add(this.labModuleVal);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmSoftwareInformation";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TORDARIX Software Information";
            base.TopMost = true;
            this.cmsSerialKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.grpRestriced.ResumeLayout(false);
            this.pnlRestrictions.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
