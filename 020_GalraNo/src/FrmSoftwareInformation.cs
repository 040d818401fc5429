/*
 * Shows a two-tab dialog with module, build, licence and subscription status, and lets the user
 * manage licence keys for one host module. The constructor configures the shared utility object
 * from its arguments, sets the UI culture, fills a display model with limitations and price-list
 * data for the module, builds the controls and then calls FillForm. FillForm reads the licence
 * file, turns its dates and version into label text and colours, and rebuilds the serial list and
 * the demo limitation rows. The apply button sorts the typed key by its length without dashes and
 * spaces, then applies it directly or runs an online request-code exchange. After every change
 * that succeeds, the licence is saved and FillForm is called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Drawing;
using System.Globalization;
using ElnoNo.Properties;


namespace GalraNo
{
    /// <summary>
    /// Dialog whose state is the display model, the loaded licence and the utility object; every
    /// event handler reads or changes these and then calls FillForm to redraw.
    /// </summary>
    public class frmSoftwareInformation : TORDARIX_FormWithAntiAlias
    {
        #region Data Members

        private System.Windows.Forms.Label labModuleVal;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.Button cmdGetKey;
        private System.Windows.Forms.TextBox txtActivationKey;
        private System.Windows.Forms.Button cmdApplyAndActivate;
        private System.Windows.Forms.ListView lvwSerials;
        private System.Windows.Forms.ColumnHeader clmSerial;
        private System.Windows.Forms.ColumnHeader clmCreation;
        private System.Windows.Forms.ColumnHeader clmExpiry;
        private System.Windows.Forms.ColumnHeader clmProduct;
        private System.Windows.Forms.Label labDemoDescription;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labLicVal;
        private System.Windows.Forms.Label labBuildVal;
        /// <summary>
        /// A silver label one pixel high that serves as a divider; FillForm moves it down 30 pixels
        /// when the demo rows are removed.
        /// </summary>
        private System.Windows.Forms.Label labHorLine;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label labSub;

        /// <summary>
        /// Display model that carries the module name, version text, limitations, price-list data,
        /// build, and the licence and subscription text computed by FillForm.
        /// </summary>
        private FX64SoftwareInformation data = null;
        /// <summary>
        /// Set in every FillForm call, either loaded from util.LicencePath or newly created;
        /// ApplyKey calls change it in place, and it is written back with SaveLicenceToFile.
        /// </summary>
        private GalraNo currentLicence = null;
        /// <summary>
        /// Holds the system folder, module and version IDs, language, host name, licence path and
        /// the bIsTrial flag that FillForm and the activation handler refresh.
        /// </summary>
        private ElnoNo.Lic.TORDARIX_Utility util = new ElnoNo.Lic.TORDARIX_Utility();
        /// <summary>
        /// Lets FillForm remove and shift the demo controls only once, so later FillForm calls on a
        /// full licence do not move the controls again.
        /// </summary>
        private bool bJustOnce = true;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of the TORDARIX Software Information Dialog
        /// </summary>
        /// <param name="TabIndex">Selected TabPage when opening the dialog (0.. GeneralInformation, License Management)</param>
        /// <param name="module">Module ID</param>
        /// <param name="version">Version ID</param>
        /// <param name="versionName">Version Name, depends on language</param>
        /// <param name="build">Daytime of the build. For Example 2011090909 is build on 9 september 2011 at 9 o'clock. It is important for the debugging.</param>
        /// <param name="SystemPath">path where the TORDARIX System is installed. Otherwise the assembly path will be used. This is important for localization.</param>
        public frmSoftwareInformation(int TabIndex, int module, int version, string versionName, string build, string SystemPath)
        {
            // Only an empty string falls back to the folder of the executing assembly, which is
            // the folder the utility then reads for language and licence data.
            if (SystemPath == "")
                SystemPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            util.SystemFolder = SystemPath;
            util.ModuleID = module;
            util.VersionID = version;

            // The UI culture is set before InitializeComponent, because the resource lookups in
            // InitializeComponent read the current UI culture.
            if (util.Language == "Deutsch")
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            }

            // The display model is filled before the controls exist; FillForm reads it later to
            // set label text and build the limitation rows.
            data = new FX64SoftwareInformation(SystemPath);

            data.Module = util.HostAppName;
            data.Version = versionName;

            // Each module ID gets three limitation lines and a price-list ID and headline; the
            // headline is stored with spaces already written as %20. German and English use
            // different price-list IDs for the same module.
            if (util.Language == "Deutsch")
            {
                switch (module)
                {
                    case 1:
                        data.Limitations = new List<string> { "maximal 1000 CPU Strahlen", "maximal 100.000 GPU Strahlen", "maximal 5 Komponenten in der Baugruppe" };
                        data.PricelistID = "110";
                        data.PricelistHeadline = "TORDARIX%20LambdaSpect";
                        break;
                    case 2:
                        data.Limitations = new List<string> { "maximal 10 Zeichnungen pro Druckauftrag", "TORDARIX Plot Wasserzeichen", "nur mit Inventor funktionsfähig" };
                        data.PricelistID = "105";
                        data.PricelistHeadline = "TORDARIX%20Plot";
                        break;
                    case 3:
                        data.Limitations = new List<string> { "Keine Stapelverarbeitung", "Import / Export: max. 5 Ausdrücke", "Google Übersetzungen: max. 1000 Zeichen" };
                        data.PricelistID = "107";
                        data.PricelistHeadline = "TORDARIX%20Translation%20Memory%20Manager";
                        break;
                    // An unknown module gets a single limitation line, and PricelistID and
                    // PricelistHeadline stay unset.
                    default:
                        data.Limitations = (new List<string> { "unbekannt" });
                        break;
                }

            }
            else
            {
                switch (module)
                {
                    case 1:
                        data.Limitations = new List<string> { "max. 1000 CPU rays ", "max. 100.000 GPU rays ", "max. 5 components in the Assembly" };
                        data.PricelistID = "109";
                        data.PricelistHeadline = "TORDARIX%20LambdaSpect";
                        break;
                    case 2:
                        data.Limitations = new List<string> { "Limited to 10 drawings per job", "TORDARIX Plot Watermark", "only works with Inventor" };
                        data.PricelistID = "106";
                        data.PricelistHeadline = "TORDARIX%20Plot";
                        break;
                    case 3:
                        data.Limitations = new List<string> { "Single file processing only", "Import / Export: max. 5 entities", "Google Translations: max. 1000 characters" };
                        // Of all the language and module branches, only this one sets ShopID.
                        data.ShopID = "13639";
                        data.PricelistID = "108";
                        data.PricelistHeadline = "TORDARIX%20Translation%20Memory%20Manager";
                        break;
                    default:
                        data.Limitations = new List<string> { "unknown" };
                        break;
                }
            }

            // The build string is shown exactly as passed, prefixed with the "Build: " label.
            data.Build = build;

            // Must run before the lines that follow, because they write to controls that
            // InitializeComponent creates.
            InitializeComponent();

            // The tab index from the caller is applied directly; 0 selects the general tab and 1
            // the licence tab.
            tabControl1.SelectedIndex = TabIndex;

            // German text replaces the designer's English captions here; FillForm then sets the
            // status labels and, on a full licence, the demo description.
            InitLanguage();


            // Loads the licence and fills the labels and list; the activation handler calls it
            // again after each change.
            FillForm();
        }

        #endregion

        #region Message Handlers

        /// <summary>
        /// Initialize the Language of the controls depending if the Language is German or not.
        /// </summary>
        private void InitLanguage()
        {
            // Only German overrides the captions; every other language keeps the English text set
            // in InitializeComponent.
            if (util.Language == "Deutsch")
            {
                clmCreation.Text = "Erstellt";
                clmExpiry.Text = "Ablauf";
                clmProduct.Text = "Produkt";
                clmSerial.Text = "Seriennummer";
                cmdClose.Text = "Schließen";
                cmdGetKey.Text = "Softwarelizenz erwerben";
                tabPage1.Text = "Allgemein";
                tabPage2.Text = "Lizenzverwaltung";
                txtActivationKey.Text = "Seriennummer hier einfügen";
                labDemoDescription.Text = "Das Programm läuft im Demo Modus mit eingeschränkten Funktionen:";
            }
        }

        /// <summary>
        /// Fill the lables and the license list 
        /// </summary>
        private void FillForm()
        {
            //load local licence file to be able to fetch serial numbers at a later stage
            try
            {
                // Any exception while loading, such as a missing or unreadable file, leads to a
                // new licence for this module, version and language, which is then saved to the
                // same path.
                currentLicence = GalraNo.LoadFromFile(util.LicencePath);
            }
            catch
            {
                //something went wrong - simple load up a new one.
                currentLicence = new GalraNo(util.ModuleID, util.VersionID, util.Language);
                //attempt save
                GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
            }

            // English wording is the default and German replaces it; these strings are then
            // combined into the licence and subscription text.
            string fullVersion = "Full", demoVersion = "Trial", noSub = "No", leasing = "Leasing ({0})", invalidVersion = "Wrong Version";
            if (util.Language == "Deutsch")
            {
                invalidVersion = "Falsche Version";
                fullVersion = "Voll";
                demoVersion = "Demo";
                noSub = "Nein";
                leasing = "Miete ({0})";
            }

            // The version ID "99" marks a leasing licence, which gets leasing text and no
            // subscription; other version IDs are compared as numbers.
            if (currentLicence.versionID != "99")
            {
                // Activated: Full when the licence version is at least the module version (licence
                // "3" against VersionID 2 gives Full, against 4 gives Wrong Version). Not
                // activated: Trial once LicenseValidUntil is before today, otherwise that date.
                data.License = currentLicence.IsLicenseActivated() ? Convert.ToInt32(currentLicence.versionID) >= util.VersionID ? fullVersion : invalidVersion : currentLicence.LicenseValidUntil < DateTime.Today ? demoVersion : currentLicence.LicenseValidUntil.ToShortDateString();
                // A subscription date equal to the fixed constant shows as No or Nein; any other
                // date is shown as a short date.
                data.Subscription = currentLicence.SubscriptionValidUntil == new DateTime(2012, 1, 1) ? noSub : currentLicence.SubscriptionValidUntil.ToShortDateString();
            }
            else
            {
                // Days past the leasing end are less than 10, or the end is still ahead: an end 5
                // days ago gives 5 and shows Leasing with that date. 12 days ago falls back to the
                // trial or date text.
                data.License = (currentLicence.IsLicenseActivated() && (DateTime.Today - currentLicence.LeasingValidUntil).TotalDays < 10) ?
                    string.Format(leasing, currentLicence.LeasingValidUntil.ToShortDateString()) :
                    currentLicence.LicenseValidUntil < DateTime.Today ? demoVersion : currentLicence.LicenseValidUntil.ToShortDateString();

                data.Subscription = "-";
            }

            string message;
            // The trial flag comes from ValidateFullLicence and not from the text above, so the
            // colour and the demo section follow this check.
            util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out message);

            if (util.Language == "Deutsch")
            {
                labModuleVal.Text = "Modul: " + data.Module + " " + data.Version;
                labLicVal.Text = "Lizenz: " + data.License; ;
                labSub.Text = "Wartung: " + data.Subscription;
            }
            else
            {
                labModuleVal.Text = "Module: " + data.Module + " " + data.Version;
                labLicVal.Text = "License: " + data.License;
                labSub.Text = "Subscription: " + data.Subscription;
            }
            
            // The build label is the same in both languages.
            labBuildVal.Text = "Build: " + data.Build;

            // Red for trial and green for full, driven by bIsTrial and not by the licence text.
            if (util.bIsTrial)
                labLicVal.ForeColor = Color.DarkRed;
            else
                labLicVal.ForeColor = Color.Green;

            // Red when the text says there is no subscription or its end time has passed, compared
            // in ticks against the current local time.
            if (data.Subscription == "No" || data.Subscription == "Nein" || currentLicence.SubscriptionValidUntil.Ticks < DateTime.Now.Ticks)
                labSub.ForeColor = Color.DarkRed;
            else
                labSub.ForeColor = Color.Green;

            // Leasing licences undo the subscription colour and reuse the build label's colour,
            // which is dim grey from the designer.
            if (currentLicence.versionID == "99")
                labSub.ForeColor = labBuildVal.ForeColor;

            string subdesc = " Subscription";
            if (util.Language == "Deutsch")
                subdesc = " Wartung";

            // Requests a repaint after the label texts and colours change.
            Invalidate();

            // adding serial number to the list
            lvwSerials.Items.Clear();
            // Read once before the loop, so every row uses the same activation and leasing-expiry
            // state.
            bool ssActivated = currentLicence.IsLicenseActivated();
            bool bLeaseExpired = currentLicence.IsLeasingExpired();

            foreach (string ss in currentLicence.SerialNumbers)
            {
                FX64SerialNumber tempSS;

                // A key of 12 characters once " - " is removed is read as a serial number; any
                // other length is read as a leasing key.
                if (ss.Replace(" - ", "").Length == 12)
                {
                    tempSS = new FX64SerialNumber(ss);
                }
                else
                {
                    tempSS = new FX64LeasingKey(ss);
                }

                string prodDesc = "";
                // Module IDs 1 to 6 get a product name; any other ID leaves the product column
                // empty.
                switch (tempSS.moduleID)
                {
                    case 1:
                        prodDesc = "LambdaSpect";
                        break;
                    case 2:
                        prodDesc = "Plot";
                        break;
                    case 3:
                        prodDesc = "TMM";
                        break;
                    case 4:
                        prodDesc = "iProperties";
                        break;
                    case 5:
                        prodDesc = "TMM AutoCAD";
                        break;
                    case 6:
                        prodDesc = "iDisplayNames";
                        break;
                }

                // Version ID 0 marks a subscription key; the product name gets the localised
                // subscription suffix, and the expiry column shows its setToDate.
                if (tempSS.versionID == 0)
                {
                    prodDesc += subdesc;
                    lvwSerials.Items.Add(new ListViewItem(new string[] { FX64Encryption.DashString(tempSS.ToString(), 4), tempSS.creationDate.ToShortDateString(), tempSS.setToDate.ToShortDateString(), prodDesc }));
                }
                else if (tempSS.versionID == 99)
                {
                    // Leasing keys are grouped in blocks of five; expiry shows the leasing end
                    // date when the licence is activated, otherwise "expired" or "inactive".
                    lvwSerials.Items.Add(new ListViewItem(new string[] { FX64Encryption.DashString(tempSS.ToString(), 5), tempSS.creationDate.ToShortDateString(), ssActivated ? ((FX64LeasingKey)tempSS).leasingExpiryDate.ToShortDateString() : bLeaseExpired ? "expired" : "inactive", prodDesc }));
                }
                else
                {
                    // Other keys are grouped in blocks of four; expiry reads "permanent" once the
                    // licence is activated, otherwise the key's setToDate.
                    lvwSerials.Items.Add(new ListViewItem(new string[] { FX64Encryption.DashString(tempSS.ToString(), 4), tempSS.creationDate.ToShortDateString(), ssActivated ? "permanent" : tempSS.setToDate.ToShortDateString(), prodDesc }));
                }
            }

            // Full licence: the description says there are no restrictions, and the limitation
            // rows are taken away.
            if (util.bIsTrial == false)
            {
                if (util.Language == "Deutsch")
                    labDemoDescription.Text = util.HostAppName + " läuft als Vollversion ohne Einschränkungen.";
                else
                    labDemoDescription.Text = util.HostAppName + " runs as full version with no restrictions.";

                // The removal and the shift run on the first full-licence FillForm only, so
                // repeated refreshes do not push controls down again.
                if (bJustOnce)
                {
                    for (int i = 0; i < tabPage1.Controls.Count; i++)
                    {
                        if (tabPage1.Controls[i].Name.Contains("DemoRestriction"))
                        {
                            tabPage1.Controls.Remove(tabPage1.Controls[i]);
                            // Removing a control moves the next one into index i, so i steps back
                            // to keep it from being skipped.
                            i--;
                        }
                        else
                        {
                            // The divider and description move down 30 pixels; every other
                            // remaining control moves 10 right and 30 down.
                            if (tabPage1.Controls[i] == labHorLine)
                                labHorLine.Location = new Point(tabPage1.Controls[i].Location.X, tabPage1.Controls[i].Location.Y + 30);
                            else
                                if (tabPage1.Controls[i] == labDemoDescription)
                                labDemoDescription.Location = new Point(tabPage1.Controls[i].Location.X, tabPage1.Controls[i].Location.Y + 30);
                            else
                                tabPage1.Controls[i].Location = new Point(tabPage1.Controls[i].Location.X + 10, tabPage1.Controls[i].Location.Y + 30);
                        }
                    }
                    // Clearing the flag makes the block above run only once for each dialog.
                    bJustOnce = false;
                }
            }
            else
            {
                Label lb = null;
                // Rows start 50 pixels below the description, with a number at Left+100 and text
                // at Left+120, 25 pixels apart. With the designer position (13,144), rows sit at Y
                // 194, 219 and 244, numbers at X 113 and text at X 133.
                int top = labDemoDescription.Location.Y + 50;
                int left = labDemoDescription.Left + 100;
                int i = 0;
                foreach (string item in data.Limitations)
                {
                    lb = new Label();
                    // The "DemoRestriction" prefix is what the full-licence branch searches for
                    // when it removes these labels.
                    lb.Name = "DemoRestrictionCount_" + i;
                    lb.Text = (i + 1) + ".";
                    lb.Top = top;
                    lb.Left = left;
                    lb.AutoSize = false;
                    lb.Width = 20;
                    lb.Height = 22;
                    lb.ForeColor = System.Drawing.Color.Gray;
                    tabPage1.Controls.Add(lb);

                    // The limitation text sits 20 pixels right of its number, and the number
                    // column is reset at the end of each row.
                    left = labDemoDescription.Left + 120;

                    lb = new Label();
                    lb.Name = "DemoRestrictionLabel_" + i;
                    lb.Text = item;
                    lb.AutoSize = false;
                    lb.Top = top;
                    lb.Left = left;
                    lb.Width = 320;
                    lb.Height = 22;
                    lb.ForeColor = System.Drawing.Color.Gray;
                    tabPage1.Controls.Add(lb);
                    top = top + 25;

                    left = labDemoDescription.Left + 100;
                    i++;
                }
            }
        }

        /// <summary>
        /// Close the Dialog
        /// </summary>
        private void cmdClose_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        private void txtActivationKey_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Selects the whole text box content so that a pasted key replaces it.
            txtActivationKey.Select(0, txtActivationKey.Text.Length);
        }

        /// <summary>
        /// Opens a fixed web address through the shell's default handler.
        /// </summary>
        private void lnkTORDARIX_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // open core website for now
            System.Diagnostics.Process.Start("http://www.tordarix.example");
        }

        private void lnkEmail_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Opens a new mail with the host application name and the current local date and time
            // as the subject.
            TORDARIX_Email.OpenDefaultMailClient("info@TORDARIX.example", util.HostAppName + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
        }

        private void cmdGetKey_Click(System.Object sender, System.EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Opens a fixed purchase page through the shell's default handler.
            sb.Append("https://www.fx64online.example/price-list");

            Process.Start(sb.ToString());
        }

        private string GetActivationCode(string requestCode, ref string ResultMessage)
        // on input paramater this function requires the current request code.
        {
            // Dashes with spaces are removed from the request code before it is sent as a single
            // form field.
            string req = "requestcode=" + requestCode.Replace(" - ", "");
            string actsite = "http://www.activation-service.example/6ED774AA-5453-40FB-A8DA-72B9036F6098.aspx";

            // An HTTP 1.0 POST without keep-alive, so each request uses its own connection.
            HttpWebRequest actreq = (HttpWebRequest)WebRequest.Create(actsite);
            actreq.KeepAlive = false;
            actreq.ProtocolVersion = HttpVersion.Version10;

            // set Post method
            actreq.Method = "POST";

            // convert post string into a byte array
            byte[] bytes = ASCIIEncoding.ASCII.GetBytes(req);

            // crypt the message
            bytes = FX64Encryption.EncryptData(bytes, "REQUEST_KEY_PLACEHOLDER");

            // The body is the encrypted bytes, so ContentLength is the encrypted length and must
            // be set before the request stream is opened.
            actreq.ContentType = "text/plain";
            actreq.ContentLength = bytes.Length;

            // write post message into a stream
            Stream newStream = actreq.GetRequestStream();
            // Writes the whole encrypted body and closes the stream, which completes the request
            // before the response is read.
            newStream.Write(bytes, 0, bytes.Length);
            newStream.Close();

            // send the request and receive the response
            HttpWebResponse actresp = (HttpWebResponse)actreq.GetResponse();
            // The full response body is read as text and then decrypted with the response key.
            StreamReader sr = new System.IO.StreamReader(actresp.GetResponseStream());
            string str = sr.ReadToEnd();

            // decode message
            str = FX64Encryption.DecryptMessage(str, "RESPONSE_KEY_PLACEHOLDER");

            // Exceptions from network, encryption or decryption calls reach the caller, which
            // turns them into the "Exception" result.
            return str;
        }

        private void cmdMail_Click(System.Object sender, System.EventArgs e)
        {
            TORDARIX_Email.OpenDefaultMailClient("info@TORDARIX.example", util.HostAppName + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
        }

        private void cmdWeb_Click(System.Object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.tordarix.example");
        }

        private void cmdApplyAndActivate_Click(System.Object sender, System.EventArgs e)
        {            
            // Dashes and spaces are removed only to choose a branch by length; ApplyKey still
            // receives the text exactly as typed.
            string myKey = txtActivationKey.Text;
            myKey = myKey.Replace("-", "");
            myKey = myKey.Replace(" ", "");

            string message = "";
            GalraNo.KeyTypeEnum key;
           
            bool ok;

            // 12 or 15 characters: apply as a serial or subscription key before any activation
            // step.
            if (myKey.Length == 12 || myKey.Length == 15)
            {
                // ApplyKey also reports the kind of key, which decides below whether to stop or
                // continue to activation.
                ok = currentLicence.ApplyKey(txtActivationKey.Text, util, out message, out key);
                if (!ok)
                {
                    MessageBox.Show(this, message, util.HostAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    // On failure the trial flag is computed again, and the handler returns without
                    // saving or refreshing.
                    util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out message);
                    return;
                }
                else
                {
                    // The licence is saved before any message, so the key is kept even if the
                    // dialog closes right away.
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    if (key == GalraNo.KeyTypeEnum.SubscriptionKey)
                    {
                        // A message of "-" means there is nothing to tell the user.
                        if(message!="-")
                            MessageBox.Show(this, message, util.HostAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                // Refreshes the labels and the serial list so the new key is shown.
                FillForm();

                // Any other key type continues to activation: the stripped text is still 12 or 15
                // characters, so it goes on to the web request unless the licence is already
                // active.
                if (key == GalraNo.KeyTypeEnum.InvalidKey || key == GalraNo.KeyTypeEnum.SubscriptionKey)
                    return;
            }

            //Key obtained, this must be a request key
            if (currentLicence.IsLicenseActivated())
            {
                // Reached for every key that is not 12 or 15 characters, and for serials that have
                // just been applied; an active licence stops here.
                if (util.Language == "Deutsch")
                    MessageBox.Show(this, "Die Lizenz ist bereits aktiviert.", util.HostAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                else
                    MessageBox.Show(this, "The license is already activated", util.HostAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }

            // 24 or 20 characters are treated as a returned activation key. The German placeholder
            // text also strips to 24 characters, so it is excluded by name.
            if ((myKey.Length == 24 && myKey != "Seriennummerhiereinfügen")||myKey.Length==20)
            {
                // The dialog has no owner here, unlike the other message boxes.
                ok = currentLicence.ApplyKey(txtActivationKey.Text, util, out message, out key);
                MessageBox.Show(message, util.HostAppName, System.Windows.Forms.MessageBoxButtons.OK, ok ? System.Windows.Forms.MessageBoxIcon.Information : System.Windows.Forms.MessageBoxIcon.Warning);
                if (ok)
                {
                    // Saved and refreshed only when ok; a rejected key leaves the file unchanged.
                    GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                    FillForm();
                }
                return;
            }
            else
            {
                //contact web service to receive the activation key

                string result = "";
                string request = "";

                // Every other length, including the English placeholder (16 characters once spaces
                // are removed), starts the online request.
                try
                {
                    // Fills the request code; when it returns false, a fixed error string stands
                    // in for the service reply.
                    if (currentLicence.CreateRequestKey(ref request))
                    {
                        result = GetActivationCode(request, ref message);
                    }
                    else
                    {
                        result = "Invalid or missing Serial Key";
                    }
                }
                catch (Exception)
                {
                    // Any exception during the request or the exchange maps to the same result
                    // string.
                    result = "Exception";
                }


                // The three known failure strings lead to manual activation; any other reply is
                // taken as an activation key.
                switch (result)
                {
                    case "Invalid or missing Serial Key":
                    case "SerialKeyNotFound":
                    case "Exception":
                        //warn user that its acces might be restricted
                        StringBuilder sb = new StringBuilder();
                        // Without a request code there is nothing to send, so nothing is shown for
                        // a failure.
                        if (request != "")
                        {
                            if (util.Language == "Deutsch")
                            {
                                sb.Append("Anforderung des Aktivierungsschlüssels für " + data.Module + " " + data.Version);
                                sb.Append(Environment.NewLine);
                                sb.Append(Environment.NewLine);
                                sb.Append("Anforderungscode: " + request);
                                sb.Append(Environment.NewLine);
                                sb.Append(Environment.NewLine);
                                sb.Append("Bitte senden Sie diese Informationen an die Email Addresse Info@TORDARIX.example");
                            }
                            else
                            {
                                sb.Append("Activation Key request for " + data.Module + " " + data.Version);
                                sb.Append(Environment.NewLine);
                                sb.Append(Environment.NewLine);
                                sb.Append("Request code: " + request);
                                sb.Append(Environment.NewLine);
                                sb.Append(Environment.NewLine);
                                sb.Append("Please send this information to the email address Info@TORDARIX.example");
                            }

                            // Shows the request code in a second dialog owned by this one; any
                            // exception from that dialog is ignored.
                            try
                            {
                                frmActivation frm = new frmActivation(sb, data, util.Language);
                                frm.ShowDialog(this);
                            }
                            catch
                            {
                                //nothing to be done
                            }
                        }
                        break;
                    default:
                        // apply key
                        ok = currentLicence.ApplyKey(result, util, out message, out key);
                        // Shows the ApplyKey message with an information or warning icon,
                        // depending on the result.
                        MessageBox.Show(this, message, util.HostAppName, System.Windows.Forms.MessageBoxButtons.OK, ok ? System.Windows.Forms.MessageBoxIcon.Information : System.Windows.Forms.MessageBoxIcon.Warning);

                        // The trial flag is computed again before FillForm, so the label colour
                        // matches the new state.
                        util.bIsTrial = !currentLicence.ValidateFullLicence(util.ModuleID, util.VersionID, out message);

                        // Saved even when ApplyKey reports failure, then the display is refreshed.
                        GalraNo.SaveLicenceToFile(currentLicence, util.LicencePath);
                        FillForm();
                        break;
                }
            }
        }

        private void txtActivationKey_Enter(System.Object sender, System.EventArgs e)
        {
            // Selecting all text on focus and on click lets a pasted key replace the placeholder.
            txtActivationKey.SelectAll();
        }

        private void txtActivationKey_Click(System.Object sender, System.EventArgs e)
        {
            txtActivationKey.SelectAll();
        }

        private void linkLabel2_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("www.tordarix.example");
        }

        private void lvwSerials_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Clearing every selection as soon as it changes keeps the list view-only.
            lvwSerials.SelectedIndices.Clear();
        }

        #endregion

        #region Designer Generated

        /// <summary>
        /// Disposes the designer container, which owns the two image lists, and then the form
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSoftwareInformation));
            this.labModuleVal = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.labSub = new System.Windows.Forms.Label();
            this.labHorLine = new System.Windows.Forms.Label();
            this.labBuildVal = new System.Windows.Forms.Label();
            this.labLicVal = new System.Windows.Forms.Label();
            this.labDemoDescription = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lvwSerials = new System.Windows.Forms.ListView();
            this.clmSerial = new System.Windows.Forms.ColumnHeader();
            this.clmCreation = new System.Windows.Forms.ColumnHeader();
            this.clmExpiry = new System.Windows.Forms.ColumnHeader();
            this.clmProduct = new System.Windows.Forms.ColumnHeader();
            this.txtActivationKey = new System.Windows.Forms.TextBox();
            this.cmdApplyAndActivate = new System.Windows.Forms.Button();
            this.cmdGetKey = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.cmdClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labModuleVal
            // 
            this.labModuleVal.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labModuleVal.ForeColor = System.Drawing.Color.DimGray;
            this.labModuleVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labModuleVal.Location = new System.Drawing.Point(300, 22);
            this.labModuleVal.Margin = new System.Windows.Forms.Padding(1);
            this.labModuleVal.Name = "labModuleVal";
            this.labModuleVal.Size = new System.Drawing.Size(366, 22);
            this.labModuleVal.TabIndex = 7;
            this.labModuleVal.Text = "-";
            this.labModuleVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.tabControl1.ItemSize = new System.Drawing.Size(126, 30);
            this.tabControl1.Location = new System.Drawing.Point(12, 13);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(16, 4);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(680, 318);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabControl1.TabIndex = 31;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.labSub);
            this.tabPage1.Controls.Add(this.labHorLine);
            this.tabPage1.Controls.Add(this.labBuildVal);
            this.tabPage1.Controls.Add(this.labLicVal);
            this.tabPage1.Controls.Add(this.labDemoDescription);
            this.tabPage1.Controls.Add(this.labModuleVal);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.tabPage1.ImageIndex = 0;
            this.tabPage1.Location = new System.Drawing.Point(4, 34);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(672, 280);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "  General Information";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // labSub
            // 
            this.labSub.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSub.ForeColor = System.Drawing.Color.DimGray;
            this.labSub.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labSub.Location = new System.Drawing.Point(300, 97);
            this.labSub.Margin = new System.Windows.Forms.Padding(1);
            this.labSub.Name = "labSub";
            this.labSub.Size = new System.Drawing.Size(366, 22);
            this.labSub.TabIndex = 35;
            this.labSub.Text = "-";
            this.labSub.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labHorLine
            // 
            this.labHorLine.BackColor = System.Drawing.Color.Silver;
            this.labHorLine.Location = new System.Drawing.Point(50, 131);
            this.labHorLine.Name = "labHorLine";
            this.labHorLine.Size = new System.Drawing.Size(580, 1);
            this.labHorLine.TabIndex = 34;
            // 
            // labBuildVal
            // 
            this.labBuildVal.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labBuildVal.ForeColor = System.Drawing.Color.DimGray;
            this.labBuildVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labBuildVal.Location = new System.Drawing.Point(300, 47);
            this.labBuildVal.Margin = new System.Windows.Forms.Padding(1);
            this.labBuildVal.Name = "labBuildVal";
            this.labBuildVal.Size = new System.Drawing.Size(366, 22);
            this.labBuildVal.TabIndex = 33;
            this.labBuildVal.Text = "-";
            this.labBuildVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labLicVal
            // 
            this.labLicVal.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labLicVal.ForeColor = System.Drawing.Color.DimGray;
            this.labLicVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labLicVal.Location = new System.Drawing.Point(300, 72);
            this.labLicVal.Margin = new System.Windows.Forms.Padding(1);
            this.labLicVal.Name = "labLicVal";
            this.labLicVal.Size = new System.Drawing.Size(366, 22);
            this.labLicVal.TabIndex = 32;
            this.labLicVal.Text = "-";
            this.labLicVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labDemoDescription
            // 
            this.labDemoDescription.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDemoDescription.ForeColor = System.Drawing.Color.Gray;
            this.labDemoDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labDemoDescription.Location = new System.Drawing.Point(13, 144);
            this.labDemoDescription.Name = "labDemoDescription";
            this.labDemoDescription.Size = new System.Drawing.Size(653, 22);
            this.labDemoDescription.TabIndex = 30;
            this.labDemoDescription.Text = "The software is currently running in demo mode with restricted functionality:\r\n";
            this.labDemoDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(13, 45);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(248, 55);
            this.pictureBox1.TabIndex = 31;
            this.pictureBox1.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lvwSerials);
            this.tabPage2.Controls.Add(this.txtActivationKey);
            this.tabPage2.Controls.Add(this.cmdApplyAndActivate);
            this.tabPage2.Controls.Add(this.cmdGetKey);
            this.tabPage2.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.tabPage2.ImageIndex = 1;
            this.tabPage2.Location = new System.Drawing.Point(4, 34);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(672, 280);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "  License Management";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lvwSerials
            // 
            this.lvwSerials.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmSerial,
            this.clmCreation,
            this.clmExpiry,
            this.clmProduct});
            this.lvwSerials.ForeColor = System.Drawing.Color.Gray;
            this.lvwSerials.FullRowSelect = true;
            this.lvwSerials.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwSerials.HideSelection = false;
            this.lvwSerials.Location = new System.Drawing.Point(6, 99);
            this.lvwSerials.MultiSelect = false;
            this.lvwSerials.Name = "lvwSerials";
            this.lvwSerials.Size = new System.Drawing.Size(660, 175);
            this.lvwSerials.TabIndex = 31;
            this.lvwSerials.UseCompatibleStateImageBehavior = false;
            this.lvwSerials.View = System.Windows.Forms.View.Details;
            this.lvwSerials.SelectedIndexChanged += new System.EventHandler(this.lvwSerials_SelectedIndexChanged);
            // 
            // clmSerial
            // 
            this.clmSerial.Text = "Serial Key";
            this.clmSerial.Width = 220;
            // 
            // clmCreation
            // 
            this.clmCreation.Text = "Created";
            this.clmCreation.Width = 120;
            // 
            // clmExpiry
            // 
            this.clmExpiry.Text = "Expires";
            this.clmExpiry.Width = 120;
            // 
            // clmProduct
            // 
            this.clmProduct.Text = "Product";
            this.clmProduct.Width = 160;
            // 
            // txtActivationKey
            // 
            this.txtActivationKey.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtActivationKey.ForeColor = System.Drawing.Color.DimGray;
            this.txtActivationKey.HideSelection = false;
            this.txtActivationKey.Location = new System.Drawing.Point(6, 61);
            this.txtActivationKey.Name = "txtActivationKey";
            this.txtActivationKey.Size = new System.Drawing.Size(624, 27);
            this.txtActivationKey.TabIndex = 1;
            this.txtActivationKey.Text = "Paste your key here";
            this.txtActivationKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtActivationKey.Click += new System.EventHandler(this.txtActivationKey_Click);
            this.txtActivationKey.Enter += new System.EventHandler(this.txtActivationKey_Enter);
            // 
            // cmdApplyAndActivate
            // 
            this.cmdApplyAndActivate.AutoSize = true;
            this.cmdApplyAndActivate.Image = global::ElnoNo.Properties.Resources.agt_action_success;
            this.cmdApplyAndActivate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdApplyAndActivate.Location = new System.Drawing.Point(636, 61);
            this.cmdApplyAndActivate.Name = "cmdApplyAndActivate";
            this.cmdApplyAndActivate.Size = new System.Drawing.Size(30, 30);
            this.cmdApplyAndActivate.TabIndex = 34;
            this.cmdApplyAndActivate.UseVisualStyleBackColor = true;
            this.cmdApplyAndActivate.Click += new System.EventHandler(this.cmdApplyAndActivate_Click);
            // 
            // cmdGetKey
            // 
            this.cmdGetKey.AutoSize = true;
            this.cmdGetKey.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdGetKey.ForeColor = System.Drawing.Color.DimGray;
            this.cmdGetKey.Image = ((System.Drawing.Image)(resources.GetObject("cmdGetKey.Image")));
            this.cmdGetKey.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdGetKey.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdGetKey.Location = new System.Drawing.Point(6, 6);
            this.cmdGetKey.Name = "cmdGetKey";
            this.cmdGetKey.Size = new System.Drawing.Size(660, 49);
            this.cmdGetKey.TabIndex = 32;
            this.cmdGetKey.Text = "Purchase License         ";
            this.cmdGetKey.UseVisualStyleBackColor = true;
            this.cmdGetKey.Click += new System.EventHandler(this.cmdGetKey_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Button-Info-icon.png");
            this.imageList1.Images.SetKeyName(1, "License-manager-icon.png");
            this.imageList1.Images.SetKeyName(2, "Lock-Lock-icon.png");
            this.imageList1.Images.SetKeyName(3, "Unlock16.png");
            this.imageList1.Images.SetKeyName(4, "Key-icon16.png");
            this.imageList1.Images.SetKeyName(5, "Key16.png");
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Cry-icon.png");
            this.imageList3.Images.SetKeyName(1, "Emotes-face-smile-big-icon.png");
            // 
            // linkLabel2
            // 
            this.linkLabel2.ActiveLinkColor = System.Drawing.Color.DimGray;
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.Location = new System.Drawing.Point(12, 347);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(76, 15);
            this.linkLabel2.TabIndex = 33;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "www.tordarix.example";
            this.linkLabel2.VisitedLinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClose.AutoSize = true;
            this.cmdClose.Image = global::ElnoNo.Properties.Resources.exit;
            this.cmdClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(572, 338);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(120, 34);
            this.cmdClose.TabIndex = 15;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // frmSoftwareInformation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(704, 384);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cmdClose);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSoftwareInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TORDARIX Software Information";
            this.TopMost = true;
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
