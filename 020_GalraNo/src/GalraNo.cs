/*
 * Holds one product's license record, stores it encrypted in a file, applies keys typed by the
 * user and decides whether the software may run on this machine. ApplyKey strips dashes and spaces
 * from a key and picks the key kind by its length: 12 for serial or subscription keys, 15 for
 * leasing keys, 20 for leasing activation codes and 24 for activation codes. Each kind updates the
 * shared fields: serialNumbers, versionID, moduleID, hardwareID and the three validity dates.
 * CreateRequestKey builds a request string from the machine's hardware ID and the newest stored
 * keys. The static issuing methods split such a request and compile the activation key that
 * ApplyKey later accepts. ValidateFullLicence, IsLicenseActivated and IsLeasingExpired read the
 * state back; a versionID of "99" marks a leasing license, and leasing activation adds 50 to
 * moduleID, so module checks compare modulo 50.
 */
using System;
using System.Management;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalraNo
{
    /// <summary>
    /// Marked serializable because LoadFromFile and SaveLicenceToFile turn the whole record into
    /// bytes and back through the serialization helper, with encryption around it.
    /// </summary>
    [Serializable()]
    public class GalraNo
    {

        /// <summary>
        /// Reported through ApplyKey's out parameter. Most rejections report InvalidKey. One
        /// exception is the refusal of a leasing key on a permanently activated machine, which
        /// returns false but leaves LeasingSerialKey.
        /// </summary>
        public enum KeyTypeEnum
        {
            /// <summary>
            /// A 12-character key whose parsed FX64SerialNumber is not a subscription serial; its
            /// date can replace licenseValidUntil.
            /// </summary>
            SerialKey,
            /// <summary>
            /// A 12-character key for which IsSubscriptionSerial is true; its date can replace
            /// subscriptionValidUntil.
            /// </summary>
            SubscriptionKey,
            /// <summary>
            /// A 24-character code that carries a serial block and this machine's hardware ID, and
            /// binds the record to the machine.
            /// </summary>
            ActivationKey,
            /// <summary>
            /// A 15-character FX64LeasingKey whose leasingExpiryDate can extend leasingValidUntil.
            /// </summary>
            LeasingSerialKey,
            /// <summary>
            /// A 20-character code with a hardware ID and encoded leasing expiry ticks; applying it
            /// turns the record into a leasing license.
            /// </summary>
            LeasingActivationKey,

            /// <summary>
            /// Set for unrecognized lengths, parse failures and mismatches found while applying a
            /// key.
            /// </summary>
            InvalidKey
        }

        /// <summary>
        /// Every field keeps its declared default, so a freshly created record has no hardware
        /// binding and no stored keys.
        /// </summary>
        public GalraNo()
        {
            // parameterless constructor for XML serialization
        }

        /// <summary>
        /// The Product number becomes the moduleID string, so Product 2 gives "2". Language only
        /// matters when it equals "Deutsch"; that value switches every user message to German.
        /// </summary>
        public GalraNo(int Product, int Version, string Language)
        {
            this.Language = Language;
            moduleID = Product.ToString();
            versionID = string.Format("{0:00}", Version.ToString());
        }

        /// <summary>
        /// Kept as a string and parsed with int.Parse at each comparison. Leasing activation adds
        /// 50 to it, for example 2 becomes 52, so every module check uses this value modulo 50.
        /// </summary>
        internal string moduleID = "2";
        /// <summary>
        /// Compared numerically through Convert.ToInt32, except that the exact string "99" marks a
        /// leasing license in ValidateFullLicence, IsLicenseActivated and IsLeasingExpired.
        /// </summary>
        internal string versionID = "02"; //TORDARIX Blast!
        /// <summary>
        /// An empty string means the record is not bound to a machine. The activation paths fill it
        /// with DashString groups of 4, and comparisons strip separators before matching it against
        /// GetUniqueHardwareID.
        /// </summary>
        internal string hardwareID = "";

        private string Language = "English";

        /// <summary>
        /// Holds every accepted key with dashes and spaces removed. ApplyKey uses it to detect
        /// duplicates, and GetSerialKey and GetLeasingKey pick the newest matching entry from it
        /// for request keys.
        /// </summary>
        internal List<string> serialNumbers = new List<string>();

        /// <summary>
        /// Only decides the outcome while hardwareID is empty, where ValidateFullLicence treats the
        /// record as a temporary license that runs until this moment.
        /// </summary>
        internal DateTime licenseValidUntil = new DateTime(2012, 01, 01);
        /// <summary>
        /// While the current time is not past this date, SubscriptionIsValid is true. That lets
        /// older-version serials be applied and lets versionID move up to newer versions.
        /// </summary>
        internal DateTime subscriptionValidUntil = new DateTime(2012, 01, 01);

        /// <summary>
        /// default(DateTime) means no leasing is set. CreateRequestKey and the leasing-key and
        /// leasing-activation paths of ApplyKey all test for this value.
        /// </summary>
        internal DateTime leasingValidUntil = default(DateTime);


        public DateTime LicenseValidUntil
        {

            get { return licenseValidUntil; }
        }

        public DateTime SubscriptionValidUntil
        {
            get { return subscriptionValidUntil; }
        }

        /// <summary>
        /// Returns the live list rather than a copy, and GetSerialKey and GetLeasingKey read the
        /// stored keys through it.
        /// </summary>
        public List<string> SerialNumbers
        {
            get { return serialNumbers; }
            // dont allow direct manipulation of the SerialNumbers-List, otherwise we will break checks with font update IDs!)
        }

        public DateTime LeasingValidUntil
        {
            get { return leasingValidUntil; }
        }

        /// <summary>
        /// Reads the whole file, decrypts it with the same fixed key that SaveLicenceToFile uses,
        /// then deserializes a GalraNo. A missing file, a wrong key or bad content ends in an
        /// exception passed on to the caller.
        /// </summary>
        public static GalraNo LoadFromFile(string path)
        {
            try
            {
                return (GalraNo)TORDARIX_Serialization.readByteArray<GalraNo>(FX64Encryption.DecryptData(File.ReadAllBytes(path), "{LICENSE-FILE-KEY-PLACEHOLDER}"));
            }
            catch (Exception e)
            {

                throw e;
            }


        }

        /// <summary>
        /// Mirrors LoadFromFile by serializing and then encrypting with the same key string, so the
        /// two keys must stay identical. Any existing file at path is overwritten. ApplyKey and
        /// ValidateFullLicence change only the in-memory record, so their effects last only after
        /// this is called.
        /// </summary>
        public static void SaveLicenceToFile(GalraNo licence, string path)
        {
            try
            {
                File.WriteAllBytes(path, FX64Encryption.EncryptData(TORDARIX_Serialization.writeByteArray<GalraNo>(licence), "{LICENSE-FILE-KEY-PLACEHOLDER}"));
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// Issuing side: an empty authentication string returns an empty string and creates
        /// nothing. Any other value is decrypted and must equal the expected master value;
        /// otherwise the exception reaches the caller. Both IDs go through Convert.ToInt32, so
        /// non-numeric text throws. A VersionID of 0 gives a serial that GetSerialKey treats as a
        /// subscription serial.
        /// </summary>
        public static string CreateSerialKey(string moduleID, string VersionID, DateTime expiryDate, string authentication)
        {
            if (authentication != "")
            {
                try
                {

                    // A decryption failure throws here as well, and the bare catch rethrows it
                    // unchanged, so the key is never built without a matching master value.
                    string MasterKey = FX64Encryption.DecryptMessage(authentication, "{AUTHENTICATION-KEY-PLACEHOLDER}");
                    if (MasterKey != "{MASTER-KEY-PLACEHOLDER}")
                        throw new Exception("authentication failed");

                }
                catch
                {
                    throw;
                }
                // The creation date is the issuing moment. ApplyKey's activation path later
                // refuses a serial whose creation date lies in the future.
                FX64SerialNumber sNumb = new FX64SerialNumber();

                sNumb.moduleID = Convert.ToInt32(moduleID);
                sNumb.versionID = Convert.ToInt32(VersionID);
                sNumb.creationDate = DateTime.Now;
                sNumb.setToDate = expiryDate;
                return sNumb.CreateNewSerialString();
            }
            else
                return "";
        }

        /// <summary>
        /// Works like CreateSerialKey, with the same authentication gate, but builds an
        /// FX64LeasingKey that also carries leasingExpiryDate. ApplyKey's 15-character path reads
        /// that date back to extend leasingValidUntil.
        /// </summary>
        public static string CreateLeasingKey(string moduleID, string VersionID, DateTime expiryDate, DateTime leasingExpiryDate, string authentication)
        {
            if (authentication != "")
            {
                try
                {

                    string MasterKey = FX64Encryption.DecryptMessage(authentication, "{AUTHENTICATION-KEY-PLACEHOLDER}");
                    if (MasterKey != "{MASTER-KEY-PLACEHOLDER}")
                        throw new Exception("authentication failed");

                }
                catch
                {
                    throw;
                }
                FX64LeasingKey sNumb = new FX64LeasingKey();

                sNumb.moduleID = Convert.ToInt32(moduleID);
                sNumb.versionID = Convert.ToInt32(VersionID);
                sNumb.creationDate = DateTime.Now;
                sNumb.setToDate = expiryDate;
                sNumb.leasingExpiryDate = leasingExpiryDate;
                return sNumb.CreateNewSerialString();
            }
            else
                return "";
        }

        /// <summary>
        /// Splits a non-leasing request made by CreateRequestKey. The authentication value is
        /// compared as plain text, not decrypted. After unscattering, characters 0–11 are the
        /// hardware ID (param1), 12–23 the newest non-subscription serial (param3) and 24–35 the
        /// subscription serial (param2). A shorter string makes Substring throw; otherwise the
        /// result is always true.
        /// </summary>
        public static bool GetRequestKeyElements(string requestkey, out string param1, out string param2, out string param3, string Authentication)
        {
            try
            {

                if (Authentication != "{REQUEST-KEY-AUTH-PLACEHOLDER}")
                    throw new Exception("authentication failed");

            }
            catch
            {
                throw;
            }



            // Removes the " - " separators added when the request was displayed, so only the
            // scattered characters reach unScatterString.
            string tempKey = requestkey.Replace(" - ", "");
            tempKey = FX64Encryption.unScatterString(tempKey);
            // param3 is assigned before param1, but the offsets follow CreateRequestKey's order:
            // hardware ID, then the serial with versionID above 0, then the subscription serial.
            param3 = tempKey.Substring(12, 12);
            param1 = tempKey.Substring(0, 12);
            param2 = tempKey.Substring(24, 12);




            return true;
        }

        /// <summary>
        /// Leasing variant with its own authentication value. A leasing request starts with three
        /// random characters, so the 12-character hardware ID sits at 3–14 (param1) and the
        /// 15-character leasing key at 15–29 (param2). That makes 30 characters in all.
        /// </summary>
        public static bool GetRequestKeyElements(string requestkey, out string param1, out string param2, string Authentication)
        {
            try
            {
                if (Authentication != "{LEASING-REQUEST-AUTH-PLACEHOLDER}")
                    throw new Exception("authentication failed");


            }
            catch
            {
                throw;
            }

            string tempKey = requestkey.Replace(" - ", "");
            tempKey = FX64Encryption.unScatterString(tempKey);
            param1 = tempKey.Substring(3, 12);
            param2 = tempKey.Substring(15, 15);

            return true;
        }

        /// <summary>
        /// Issuing side: the unscattered length picks the request kind, after a plain-text
        /// authentication check. A 36-character request gives a 24-character activation code for
        /// ApplyKey's activation path. A 30-character leasing request gives a 20-character leasing
        /// activation code. Any other length throws.
        /// </summary>
        public static string CompileActivationKey(string requestKey, string Authentication)
        {
            try
            {
                if (Authentication != "{ACTIVATION-AUTH-PLACEHOLDER}")
                    throw new Exception("authentication failed");

            }
            catch
            {
                throw;
            }
                string tempKey = requestKey.Replace(" - ", "");
                tempKey = FX64Encryption.unScatterString(tempKey);

                if (tempKey.Length == 36) // 12 digits (computer id) + 12 digits (expiry date) + 12 digits (version/module id)
                {
                    string p1 = tempKey.Substring(0, 12);
                    string p2 = tempKey.Substring(24, 12);
                    // The subscription block goes first and the hardware ID second. ApplyKey's
                    // 24-character path reads 0–11 as the serial and 12–23 as the hardware ID in
                    // the same order.
                    string result = p2 + p1;
                    return FX64Encryption.scatterString(result);
                } else if (tempKey.Length == 30) // 12 digits (computer id) + 15 digits (leasing request code)
                {
                    // The same offsets as the two-output GetRequestKeyElements: the three random
                    // leading characters are skipped, then come the hardware ID and the leasing
                    // key.
                    string p1 = tempKey.Substring(3, 12);
                    string p2 = tempKey.Substring(15, 15);
                    FX64LeasingKey keyInfo = new FX64LeasingKey(p2);
                    
                    // Only the leasing expiry date is carried forward. ApplyKey's 20-character
                    // path decodes the seven characters at positions 12–18 back into ticks with
                    // StringToTicks.
                    string ticks = FX64Encryption.TicksToString(keyInfo.leasingExpiryDate.Ticks);

                    // Hardware ID first and encoded ticks next, matching the offsets ApplyKey
                    // reads. The trailing "V" takes the last position, which ApplyKey does not
                    // read.
                    string result = p1 + ticks + "V";

                    result = FX64Encryption.scatterString(result);
                    // Unlike the 36-character branch, this result is split into groups of 5.
                    // ApplyKey removes dashes and spaces before measuring length, so the grouping
                    // does not affect the 20-character check.
                    return FX64Encryption.DashString(result, 5);
                }
                else
                    throw new Exception("Invalid request key");
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure returns false with a localized
        /// message: module, then version, then machine binding, then the dates. The module check
        /// uses moduleID modulo 50, so a stored 52 still matches 2. If the license version is older
        /// than argVersionID and the subscription is valid, versionID is raised in place instead of
        /// failing. A bound record is judged by hardware and leasing date; an unbound one by
        /// licenseValidUntil.
        /// </summary>
        public bool ValidateFullLicence(int argModuleID, int argVersionID, out string sMessage)
        {


            if (argModuleID != (int.Parse(moduleID) % 50))
            {
                if (Language == "Deutsch")
                {
                    sMessage = "Falsches Produkt! Die eingegebene Seriennummer passt nicht zu " + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID);

                }
                else
                {
                    sMessage = "Wrong Product! The serial key you applied is not suitable for " + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID);

                }



                return false;
            }
            // A leasing record holds "99", so it passes this check for any argVersionID below 99.
            if (Convert.ToInt32(versionID) < Convert.ToInt32(argVersionID))
            {
                // check if subscription is valid. if it's valid update license version to the new version


                if (this.SubscriptionIsValid())
                {
                    // This changes only the in-memory record; the file keeps the old version until
                    // SaveLicenceToFile writes it.
                    versionID = string.Format("{0:00}", argVersionID.ToString());
                }
                else
                {
                    if (Language == "Deutsch")
                    {
                        sMessage = "Falsche Version! Ihre Seriennummer ist für eine andere Version von " + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID) + ". Wenn Sie einen Wartungsvertrag haben können Sie mit der Wartungs - Seriennummer Ihre Lizenz hochstufen.";
                    }
                    else
                    {
                        sMessage = "Wrong Version! Your serial key is for a different version of " + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID) + ". If you have a valid subscription, you can use the subscription serial key to upgrade the license version.";
                    }


                    return false;
                }
            }

            if (hardwareID != "")
            {
                // Dashes and spaces are removed on both sides, so the grouping stored by
                // DashString does not affect the match.
                if (hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                {
                    if (this.versionID == "99")
                    {
                        // The 10-day grace period, for example: leasing until the 1st and today
                        // the 9th gives 8 days, which passes. On the 11th it gives 10 days and
                        // fails. Any date still in the future gives a negative value and passes.
                        if ((DateTime.Today - this.LeasingValidUntil).TotalDays < 10) // allow for a grace period of 10 days after the expiry of the leasing license
                        {
                            if (this.Language == "Deutsch")
                            {
                                sMessage = string.Format("Lizenzprüfung erfolgreich! Sie haben diese Lizenz bis zum {0} gemietet und können das Programm auf diesem Rechner als Vollversion betreiben. Nach dem Stichtag läuft die Software noch 10 Tage als Vollversion (um reibungslosen Übergang zwischen Leasing Intervallen zu ermöglichen)", LeasingValidUntil.ToShortDateString());

                            }
                            else
                            {
                                sMessage = string.Format("Licence Check successful! You leased the license until {0} and can use the software as full version on this machine. After the expiry date the program will continue to work as full version for a 10 days grace period (to allow for seamless transition between leasing intervals) ", LeasingValidUntil.ToShortDateString());

                            }

                            return true;
                        }
                        else
                        {
                            if (this.Language == "Deutsch")
                            {
                                sMessage = string.Format("Leasing Lizenz abgelaufen! Ihre Lizenz ist am {0} abgelaufen. Bitte prüfen Sie ob Sie vom Onlineshop eine Leasing Seriennummer zur Verlängerung erhalten haben und wenden Sie sich ggf. an den Support. Falls Sie den Leasing Vertrag gekündigt haben können Sie jederzeit eine neue Leasing Lizenz für 3, 12, 24 oder 36 Monate erwerben.", LeasingValidUntil.ToShortDateString());

                            }
                            else
                            {
                                sMessage = string.Format("Leasing Licence expired! Your license expired on {0}. Please check if you received a renewal serial key from our online shop. If you cancelled the leasing contract, note that you can purchase a new leasing license for 3, 12, 24 or 36 months any time.", LeasingValidUntil.ToShortDateString());

                            }

                            return false;
                        }
                    } else
                    {
                        // Any bound record whose versionID is not "99" counts as a permanent
                        // activation with no date check at all.
                        if (this.Language == "Deutsch")
                        {
                            sMessage = "Lizenzprüfung erfolgreich! Ihre Lizenz ist aktiviert und unbegrenzt für diesen Rechner freigeschalten.";

                        }
                        else
                        {
                            sMessage = "Licence Check successful! Your license is activated. It will work on this machine without limitations.";

                        }

                        return true;
                    }
                }
                else
                {
                    if (this.Language == "Deutsch")
                    {
                        sMessage = "Falscher Rechner! Diese Lizenz wurde auf einem anderen Rechner aktiviert oder zentrale Komponenten des Rechners haben sich geändert. Kontaktieren Sie bitte den Support von TORDARIX um bereits aktivierte Lizenzen auf andere Rechner zu übertragen oder das Programm nach Hardware Veränderungen neu zu Aktivieren";

                    }
                    else
                    {
                        sMessage = "Wrong machine! This license was activated on a different machine or central components of this machine changed. Please contact the TORDARIX Support to move an already activated license to a different machine or to re-activate the license on a machine after hardware upgrades.";

                    }
                    return false;
                }

            }
            else
            {
                // DateTime.Now is compared with the full stored value, so a date-only expiry stops
                // the temporary license at the start of that day.
                if (System.DateTime.Now > licenseValidUntil)
                {
                    if (this.Language == "Deutsch")
                    {
                        sMessage = "Lizenz abgelaufen! Ihre vorläufige Lizenzdatei ist abgelaufen. Erwerben Sie eine Vollversion oder kontaktieren Sie den Support von TORDARIX um eine neue Testlizenz anzufordern. Falls es sich bereits um eine Vollversion handelt dann müssen Sie diese aktivieren um sie dauerhaft nutzen zu können.";

                    }
                    else
                    {
                        sMessage = "License expired! The evaluation period of your temporary license expired. Purchase a full version or contact TORDARIX Support to request a new evaluation license. If you already have a full version, you need to activate it in order to use it permanently.";

                    }
                    return false;
                }
                else
                {
                    if (this.Language == "Deutsch")
                    {
                        sMessage = "Lizenzprüfung erfolgreich! Die vorläufige Lizenz ist gültig. Falls es sich um eine Vollversion handelt vergessen Sie bitte nicht dass Sie diese noch aktivieren müssen um sie permanent zu nutzen.";

                    }
                    else
                    {
                        sMessage = "Licence Check Passed! The temporary license is valid. If it's a full version, don't forget to activate it in order to use it permanently.";

                    }
                    return true;
                }
            }

        }

        /// <summary>
        /// True up to and including the instant subscriptionValidUntil. Once the current time
        /// passes it, version upgrades through ValidateFullLicence and ApplyKey stop.
        /// </summary>
        private bool SubscriptionIsValid()
        {
            if (System.DateTime.Now > subscriptionValidUntil)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires a non-empty stored hardware ID equal to the current one after removing " - "
        /// separators from both. A leasing record ("99") must also be within 10 days after
        /// LeasingValidUntil, the same grace period ValidateFullLicence applies.
        /// </summary>
        public bool IsLicenseActivated()
        {
            if (versionID != "99")
            {
                return hardwareID != "" && hardwareID.Replace(" - ", "").Equals(GetUniqueHardwareID().Replace(" - ", ""));
            }
            else
            {
                return hardwareID != "" && hardwareID.Replace(" - ", "").Equals(GetUniqueHardwareID().Replace(" - ", "")) && (DateTime.Today - this.LeasingValidUntil).TotalDays < 10; // grace period... allow 10 days after leasing expiry before asking for renewal

            }
        }


        /// <summary>
        /// The exact complement of the leasing grace check: 10 or more days after LeasingValidUntil
        /// counts as expired. Non-leasing records report false whether or not they are activated.
        /// </summary>
        public bool IsLeasingExpired()
        {
            if (versionID != "99")
            {
                // activated permanent license - not leasing
                return false;
            }
            else
            {
                return (DateTime.Today - this.LeasingValidUntil).TotalDays >= 10; // grace period... allow 10 days after leasing expiry before asking for renewal
            }
        }

        #region Hardware ID and Serial Numbers

        /// <summary>
        /// Queries WMI for processor instances and takes the processorID of the first one only. The
        /// value is cut to its last 8 characters, so "ABCDEF0123456789" gives "23456789". With no
        /// instance, or an empty ID, the fixed value "00000001" stands in so the hex parse in
        /// GetUniqueHardwareID still succeeds.
        /// </summary>
        private string GetCPUInfo()
        {
            string cpuInfo = string.Empty;
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                // True only on the first pass, and the break ends the loop there, so further
                // processors never contribute.
                if (cpuInfo == "")
                {
                    //Get only the first CPU's ID
                    cpuInfo = mo.Properties["processorID"].Value.ToString();
                    break;
                }
            }

            if (cpuInfo == "") return ("00000001"); else if (cpuInfo.Length > 8) return (cpuInfo.Substring(cpuInfo.Length - 8, 8)); else return (cpuInfo);
        }

        /// <summary>
        /// Reads the volume serial number of logical disk C: through WMI. An empty value is
        /// replaced by "00000001" because GetUniqueHardwareID parses the result as hexadecimal. A
        /// machine without drive C: makes Get throw, and that exception reaches the caller.
        /// </summary>
        private string GetHardDriveInfo()
        {
            ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""C:""");
            dsk.Get();
            string volumeSerial = dsk["VolumeSerialNumber"].ToString();
            if (volumeSerial == "") return ("00000001"); else return (volumeSerial);
        }

        /// <summary>
        /// Both WMI values are parsed as hex into longs. Three decimal strings are joined: the
        /// digit sum of the disk value, the sum of both values, and the digit sum of the CPU value.
        /// For example, disk "0000000A" (10) and CPU "00000014" (20) give "1" + "30" + "2" =
        /// "1302". That string is read as hex, converted to Base64 and grouped in fours.
        /// </summary>
        internal string GetUniqueHardwareID()
        {
            // Warning: do NOT modify this function because the unique hardware ID fundamentally affects license functionality. (requires complete reactivation of all products + service costs for reprogramming)

            long hdd = Int64.Parse(GetHardDriveInfo(), System.Globalization.NumberStyles.HexNumber);
            // When WMI returns no processor, this parses GetCPUInfo's "00000001" fallback.
            long cpu = Int64.Parse(GetCPUInfo(), System.Globalization.NumberStyles.HexNumber);

            string hardwareCode = string.Format("{0:x}", checksum(hdd).ToString()) + string.Format("{0:x}", (hdd + cpu).ToString()) + string.Format("{0:x}", checksum(cpu).ToString());

            // The joined decimal digits are handed to HexStringToBase64String as a hex string;
            // that conversion produces the characters stored in hardwareID and embedded in request
            // keys.
            hardwareCode = FX64Encryption.HexStringToBase64String(hardwareCode);


            return FX64Encryption.DashString(hardwareCode, 4);
        }

        /// <summary>
        /// Returns the sum of the decimal digits of num; for example 4660 gives 4+6+6+0 = 16. The
        /// input is expected to be non-negative, since a '-' sign would fail Convert.ToInt32. The
        /// parameter is reused as the running total after its text has been captured.
        /// </summary>
        private int checksum(long num)
        {
            string Tine = num.ToString();
            //Digit , Sum
            num = 0;
            List<int> NumStr = new List<int>();

            foreach (char Nchar in Tine)
            {
                NumStr.Add(Convert.ToInt32(Nchar.ToString()));
            }

            foreach (int number in NumStr)
            {
                num += number;
            }

            return (int)num;

        }

        /// <summary>
        /// Entry point for any key the user types. Dashes and spaces are removed, then the length
        /// picks the path. Everything runs inside one try, so a parse or Substring failure becomes
        /// InvalidKey with false. True means the key was accepted or was harmless, such as a
        /// duplicate; false means it was refused. The record changes only in memory, so callers
        /// must save it to keep the result.
        /// </summary>
        public bool ApplyKey(string argKey, ElnoNo.Lic.TORDARIX_Utility softwareVersionInfo, out string Message, out KeyTypeEnum keyType)
        {
            try
            {

                argKey = argKey.Replace("-", "").Replace(" ", "");

                if (argKey.Length == 12)
                {
                    // The FX64SerialNumber constructor parses the 12 characters. Text it cannot
                    // read throws and ends in the general catch.
                    FX64SerialNumber skey = new FX64SerialNumber(argKey);

                    if (skey.IsSubscriptionSerial())
                        keyType = KeyTypeEnum.SubscriptionKey;
                    else
                        keyType = KeyTypeEnum.SerialKey;

                    // The comparison is modulo 50, so a record already turned into a leasing
                    // license (moduleID 52) still accepts serials issued for module 2.
                    if (skey.moduleID != (int.Parse(this.moduleID) % 50))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel passt nicht zu {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }
                        else
                        {
                            Message = string.Format("The Serial Key you entered does not belong to {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    // A duplicate returns true without changing anything, and keyType keeps the
                    // serial or subscription kind chosen above.
                    if (this.serialNumbers.Contains(argKey))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = "Der eingegebene Schlüssel wurde dieser Lizenzdatei bereits hinzugefügt!";
                        }
                        else
                        {
                            Message = "The key you entered was already used on this licence file!";
                        }

                        return true;
                    }


                    // 1) check version and subscription (check if subscription is valid. If it's valid update license version to the new version (if provided and if newer) )
                    // 2) check date - update if neccessary
                    // 3) add string to licence file
                    if (!SubscriptionIsValid() && skey.versionID != 0)
                    {
                        // Without a valid subscription, a key for a version older than the
                        // installed software is refused. For example, key version 3 with software
                        // version 4 fails here, while a subscription serial (versionID 0) skips
                        // this block.
                        if (skey.versionID < softwareVersionInfo.VersionID)
                        {
                            Message = "The serial key you entered is for an older version of the software! You can only unlock the software with an old key if you have a subscription license. If you have a valid subscription serial number, apply the subscription serial number first, then apply the serial key afterwards.";
                            if (Language == "Deutsch")
                            {
                                Message = "Die eingegebene Seriennummer ist für eine ältere Programmversion! Sie können das Programm nur dann mit einer älteren Seriennnummer freischalten wenn Sie eine Wartungslizenz haben. Wenden Sie dazu bitte zuerst die gültige Wartungsnummer an und danach die alte Seriennummer.";
                            }
                            keyType = KeyTypeEnum.InvalidKey;
                            return false;
                        }
                        else
                        {
                            // An upgrade is offered only when the key is newer than the record and
                            // exactly equals the installed version. A key of 5 with a record of 3
                            // and software of 4 falls through to the normal apply below.
                            if (skey.versionID > Convert.ToInt32(this.versionID) && skey.versionID == softwareVersionInfo.VersionID)
                            {
                                string sUserRequest = "Your current License is only valid for an older version of the program. The new serial key matches the installed program version and can be used to upgrade the license file to the new program version. Do you want to change the license version now? " + Environment.NewLine + Environment.NewLine + "(NOTE: This will overwrite your original License and reset the activation (if the original license was activated). The license program will automatically try to activate the new serial key.)";
                                if (Language == "Deutsch")
                                {
                                    sUserRequest = "Ihre Lizenz ist nur gültig für eine ältere Version des Programms. Die soeben eingegebene Seriennummer passt aber zur installierten Programmversion. Möchten Sie die neue Seriennummer verwenden um die Lizenzdatei auf die neue Versions umzustellen?" + Environment.NewLine + Environment.NewLine + "(BITTE BEACHTEN: Dadurch wird die bisherige Lizenz überschrieben und die Aktivierung zurückgesetzt (falls die ältere Programmversion bereits aktiviert war). Das Lizenzprogramm wird im Anschluss versuchen die neue Seriennummer erneut zu aktivieren.)";
                                }

                                // A modal Yes/No dialog blocks here, so this path of ApplyKey
                                // needs a Windows Forms context.
                                if (MessageBox.Show(sUserRequest, "License Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // Accepting drops all earlier keys and clears hardwareID, so
                                    // the machine must be activated again. The version is stored
                                    // from the number without two-digit formatting, so 5 becomes
                                    // "5", which later comparisons still parse as 5.
                                    this.serialNumbers = new List<string>();
                                    this.versionID = skey.versionID.ToString();
                                    this.hardwareID = "";

                                    // Only a date at least one whole day after the fixed cutoff
                                    // replaces licenseValidUntil; an earlier date leaves the old
                                    // value in place.
                                    if (skey.setToDate.Subtract(new DateTime(2000, 1, 1)).Days > 0)
                                        licenseValidUntil = skey.setToDate;

                                    serialNumbers.Add(argKey);

                                    keyType = KeyTypeEnum.SerialKey;
                                    // "Upgrade" is returned without translation, even for German,
                                    // on this one success.
                                    Message = "Upgrade";
                                    return true;
                                }
                                else
                                {
                                    Message = "Upgrade cancelled. The new serial key was not applied.";
                                    if (Language == "Deutsch")
                                    {
                                        Message = "Lizenz Umstellung abgebrochen. Die neue Seriennummer wurde nicht auf die Lizenz angewandt.";
                                    }
                                    keyType = KeyTypeEnum.InvalidKey;
                                    return false;
                                }


                            }
                        }

                    }

                    // A subscription date replaces subscriptionValidUntil only when it lies more
                    // than 10 whole days after the fixed subscription cutoff. The key is recorded
                    // either way, so a later entry of it counts as a duplicate.
                    if (skey.IsSubscriptionSerial())
                    {
                        if (skey.setToDate.Subtract(new DateTime(2012, 1, 1)).Days > 10)
                            subscriptionValidUntil = skey.setToDate;

                        serialNumbers.Add(argKey);

                        if (Language == "Deutsch")
                        {
                            Message = "Wartung bis " + subscriptionValidUntil.ToShortDateString() + " wurde erfolgreich Ihrer Lizenz hinzugefügt.";
                        }
                        else
                        {
                            Message = "Subscription until " + subscriptionValidUntil.ToShortDateString() + " was successfully added to the licence file";
                        }


                        return true;
                    }
                    else
                    {

                        // A date after the cutoff is assigned outright, so a later serial with an
                        // earlier date shortens licenseValidUntil.
                        if (skey.setToDate.Subtract(new DateTime(2000, 1, 1)).Days > 0)
                            licenseValidUntil = skey.setToDate;

                        serialNumbers.Add(argKey);

                        // The version rises only while the subscription is valid. For example, a
                        // record at "03" with a key for version 4 becomes "04". Without a
                        // subscription the key is stored but the version stays.
                        if (skey.versionID > Convert.ToInt32(this.versionID))
                        {
                            if (this.SubscriptionIsValid())
                                this.versionID = string.Format("{0:00}", skey.versionID);
                        }

                        if (Language == "Deutsch")
                        {
                            Message = "Der Schlüssel wurde erfolgreich Ihrer Lizenz hinzugefügt .";
                        }
                        else
                        {
                            Message = "Serial Key was successfully applied to the licence file";
                        }

                        return true;
                    }
                }
                else if (argKey.Length == 15)
                {
                    // The FX64LeasingKey constructor parses the 15 characters, and a failure ends
                    // in the general catch. The key kind is fixed before any check, so the refusal
                    // just below reports LeasingSerialKey.
                    FX64LeasingKey skey = new FX64LeasingKey(argKey);

                    keyType = KeyTypeEnum.LeasingSerialKey;
                    // A record bound to this machine with no leasing date is a permanent
                    // activation, so leasing keys are refused there.
                    if (hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(GetUniqueHardwareID().Replace("-", "").Replace(" ", "")) && leasingValidUntil == default(DateTime))
                    {
                        // permanent full version activated on this machine - dont accept leasing keys





                        if (Language == "Deutsch")
                        {
                            Message = "Die Lizenz auf diesem Rechner ist bereits als dauerhafte Vollversion aktiviert! Ihre Leasing Seriennummer wird nicht verwendet.";
                        }
                        else
                        {
                            Message = "The license on this machine is already activated as a permanent full version! Your leasing serial key will not be applied.";
                        }
                        return false;
                        
                    }

                    

                    // The same modulo-50 module check as for 12-character keys.
                    if (skey.moduleID != (int.Parse(this.moduleID) % 50))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel passt nicht zu {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }
                        else
                        {
                            Message = string.Format("The Serial Key you entered does not belong to {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    // A duplicate leasing key returns true with no change.
                    if (this.serialNumbers.Contains(argKey))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = "Der eingegebene Schlüssel wurde dieser Lizenzdatei bereits hinzugefügt!";
                        }
                        else
                        {
                            Message = "The key you entered was already used on this licence file!";
                        }

                        return true;
                    }


                    // validate date
                    if (skey.leasingExpiryDate == default(DateTime))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel enthält ein ungültiges Ablaufdatum!");
                        }
                        else
                        {
                            Message = string.Format("The Serial Key you entered contains an invalid expiry date!");
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }
                    // Only dates strictly before today are refused, so a key expiring today is
                    // still accepted.
                    if (skey.leasingExpiryDate < DateTime.Today)
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = string.Format("Das Ablaufdatum des eingegebenen Schlüssels ist bereits überschritten!");
                        }
                        else
                        {
                            Message = string.Format("The leasing serial Key you entered is expired!");
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }
                    // A key dated earlier than the current leasing date returns true, with
                    // leasingValidUntil and serialNumbers left as they are.
                    if (skey.leasingExpiryDate < this.leasingValidUntil)
                    {
                        // new license key has an earlier expiry date than the license expiry date...
                        // dont update license expiry date (but apply key)
                        if (this.Language == "Deutsch")
                        {
                            Message = "Das Ablaufdatum des eingegebenen Schlüssels ist früher als das Ablaufdatum der Lizenzdatei. Das Programm verwendet weiterhin das ursprüngliche Ablaufdatum und der neue Schlüssel wird nicht verwendet.";
                        }
                        else
                        {
                            Message = "The expiry date in the Key you entered is earlier than the leasing expiry date of your License. The program will continue using the original expiry date and will not use the new Key!";
                        }


                        return true;
                    }

                    // update date...
                    this.leasingValidUntil = skey.leasingExpiryDate;

                    // The recorded key lets GetLeasingKey pick the one with the latest expiry when
                    // the next leasing request is built.
                    serialNumbers.Add(argKey);

                    if (this.Language == "Deutsch")
                    {
                        Message = "Ihre Leasing Seriennummer wurde der Lizenzdatei erfolgreich hinzugefügt.";
                    }
                    else
                    {
                        Message = "Your Leasing Key was successfully added to the licence file.";
                    }

                    return true;


                }
                else if (argKey.Length == 20)
                {
                    keyType = KeyTypeEnum.LeasingActivationKey;
                    // After unscattering, characters 0–11 are the hardware ID and 12–18 the
                    // encoded expiry ticks, as CompileActivationKey arranged them. Ticks outside
                    // DateTime's range make the DateTime constructor throw, which ends in the
                    // general catch.
                    string tempKey = FX64Encryption.unScatterString(argKey);
                    // first 12 --> Hardware ID
                    string param1 = tempKey.Substring(0, 12);

                    // last 7 - expiry date
                    long ticks = FX64Encryption.StringToTicks(tempKey.Substring(12, 7));

                    DateTime newLeasingExpiryDate = new DateTime(ticks);



                    // check if stored hardwareID matches
                    if (!param1.Replace("-", "").Replace(" ", "").Equals(GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = "Falscher Rechner! Dieser Aktivierungscode wurde für einen anderen Rechner erstellt oder zentrale Komponenten des Rechners haben sich in der Zwischenzeit geändert.";

                        }
                        else
                        {
                            Message = "Wrong machine! This activation code was created for a different machine or central components of the machine were replaced in the meantime.";

                        }
                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    // Leasing Activation only possible if either no leasing expiry date is set (for full version activation) or if the leasing expiry date does not differ by too much (to avoid circumvent mechanism prevent applying too much older activation codes) - this check depends on the expiry date already set into this license

                    if (this.leasingValidUntil != default(DateTime))
                    {
                        // Positive when the stored leasing date is later than the code's date. For
                        // example, stored the 30th and code the 29th gives 1 day, and the code is
                        // applied. Code the 27th gives 3 days, and if the record is already bound
                        // to this same hardware the method returns true and changes nothing. An
                        // unbound record accepts the older code.
                        TimeSpan ts = this.leasingValidUntil - newLeasingExpiryDate;
                        if (ts.TotalDays > 2) // new keys can be 2 days (forgiveness - to ensure users wont receive a slightly smaller expiry date when asking to activate the new key from the new leasing key which arrived in the mail) - but not older than that (in case users try using old activation codes for circumvent)
                        {
                            if (hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(param1.Replace("-", "").Replace(" ", "")))
                            {
                                // full version already activated for this machine
                                if (this.Language == "Deutsch")
                                {
                                    Message = "Das Leasing Ablaufdatum in diesem Aktivierungscode ist früher als das Ablaufdatum in der bereits aktivierten Lizenz. Der Aktivierungscode wird nicht verwendet!";
                                }
                                else
                                {
                                    Message = "The leasing expiry date in this activation code is earlier than the expiry date in the (already activated) license file. The activation code will not be applied!";
                                }
                                return true;
                            }
                        }
                    }



                    // Binding a leasing code sets the hardware ID, the leasing date and version
                    // "99". It also lifts moduleID into the 50+ range, taking the value modulo 50
                    // first, so 2 and 52 both end up as 52.
                    this.hardwareID = FX64Encryption.DashString(param1, 4);
                    this.leasingValidUntil = newLeasingExpiryDate;
                    this.versionID = "99"; // leasing ID

                    this.moduleID = (int.Parse(this.moduleID) % 50 + 50).ToString();





                    if (this.Language == "Deutsch")
                    {
                        Message = string.Format("Aktivierung erfolgreich! Das Programm kann nun auf diesem Rechner bis zum {0} als Vollversion verwendet werden. Sie erhalten in Zukunft automatisch bei Abbuchung der Miete eine neue Seriennummer mit der die Lizenz für den entsprechenden Zeitraum verlängert wird.", newLeasingExpiryDate.ToShortDateString());


                    }
                    else
                    {
                        Message = string.Format("Activation successful! The program can now be used as full version on this machine until {0}. For the future, you will automatically receive new serial keys from the online shop (to renew the leasing license) each time rent is debited.", newLeasingExpiryDate.ToShortDateString());


                    }
                    keyType = KeyTypeEnum.LeasingActivationKey;
                    return true;
                }
                else if (argKey.Length == 24)
                {
                    // After unscattering, characters 0–11 are the serial block and 12–23 the
                    // hardware ID. This is the order CompileActivationKey produced from a
                    // 36-character request.
                    keyType = KeyTypeEnum.ActivationKey;
                    string tempKey = FX64Encryption.unScatterString(argKey);
                    string param1 = tempKey.Substring(12, 12);
                    string param2 = tempKey.Substring(0, 12);


                    if (!param1.Replace("-", "").Replace(" ", "").Equals(GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                    {
                        if (this.Language == "Deutsch")
                        {
                            Message = "Falscher Rechner! Dieser Aktivierungscode wurde für einen anderen Rechner erstellt oder zentrale Komponenten des Rechners haben sich in der Zwischenzeit geändert.";

                        }
                        else
                        {
                            Message = "Wrong machine! This activation code was created for a different machine or central components of the machine were replaced in the meantime.";

                        }
                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    if (param2 != "UM10gLW0v0YQ")
                    {
                        // verify activation key. the code "UM10gLW0v0YQ" was introcuded by the program in the early beta and can no longer be created...(functionality deprecated)

                        try
                        {
                            // The embedded serial must parse and match the module modulo 50. Its
                            // version must be 0 or at least the record's version, and its creation
                            // date must not lie in the future. Any mismatch throws and is caught
                            // just below as an invalid key. On success its date becomes
                            // subscriptionValidUntil, whether it is a subscription serial or not.
                            FX64SerialNumber skey = new FX64SerialNumber(param2);
                            if (skey.moduleID != (int.Parse(this.moduleID) % 50) || (skey.versionID > 0 && skey.versionID < Convert.ToInt32(this.versionID)) || skey.creationDate > DateTime.Now)
                            {
                                // parameters do not match
                                throw new Exception();
                            }
                            this.subscriptionValidUntil = skey.setToDate;
                        }
                        catch
                        {
                            if (this.Language == "Deutsch")
                            {
                                Message = "Ungültiger Schlüssel! Aktivierung fehlgeschlagen";
                            }
                            else
                            {
                                Message = "Invalid Key! Activation failed";
                            }
                            keyType = KeyTypeEnum.InvalidKey;
                            return false;

                        }



                    }
                    // Only the hardware binding changes here; versionID and moduleID stay as they
                    // were. A non-leasing record therefore becomes a permanent activation in
                    // ValidateFullLicence.
                    this.hardwareID = FX64Encryption.DashString(param1, 4);
                    if (this.Language == "Deutsch")
                    {
                        Message = "Die Aktivierung war erfolgreich.";

                    }
                    else
                    {
                        Message = "Activation was successful.";

                    }
                    return true;
                }
                else
                {
                    // Lengths other than 12, 15, 20 and 24 end here with InvalidKey and a message,
                    // then continue to the return after the try block.
                    if (this.Language == "Deutsch")
                    {
                        Message = "Ungültiger Schlüssel! Bitte überprüfen Sie ob Sie den Schlüssel vollständig und korrekt eingegeben haben.";
                    }
                    else
                    {
                        Message = "Invalid Key! Please verify the integrity and correctness of the key you entered.";
                    }
                    keyType = KeyTypeEnum.InvalidKey;
                }

            }
            catch (Exception)
            {
                // Catches failures from key parsing, Substring offsets, tick conversion and the
                // WMI hardware queries alike, so all of them reach the user as one reading error.
                if (this.Language == "Deutsch")
                {
                    Message = "Fehler beim Lesen des Schlüssels - Bitte überprüfen Sie ob Sie den Schlüssel vollständig und korrekt eingegeben haben.";
                }
                else
                {
                    Message = "Error reading key - please verify the integrity and correctness of the key you entered.";
                }
                keyType = KeyTypeEnum.InvalidKey;
                return false;
            }
            // Reached only from the unrecognized-length branch, since every other branch returns
            // inside the try.
            return true;


        }

        /// <summary>
        /// A leasing date still in the future selects a leasing request: three random characters,
        /// the hardware ID and the newest leasing key, grouped in fives. Otherwise the request is
        /// the hardware ID, the newest non-subscription serial and the subscription serial, grouped
        /// in sixes. When GetSerialKey(…, false) or GetLeasingKey returns null, its ToString throws
        /// and the catch shows an error dialog. result is written only on success.
        /// </summary>
        public bool CreateRequestKey(ref string result)
        {
            try
            {
                string retString;
                if (this.leasingValidUntil != default(DateTime) && this.leasingValidUntil > DateTime.Today)
                {

                    //we have a valid leasing license...


                    // create request code for leasing activation...

                    retString = FX64Encryption.GetRandomBase64Character() + FX64Encryption.GetRandomBase64Character() + FX64Encryption.GetRandomBase64Character() + GetUniqueHardwareID() + GetLeasingKey(int.Parse(moduleID) % 50).ToString();
                    // Removing " - " keeps the hardware ID at exactly 12 characters, so the
                    // leasing key starts at offset 15, where GetRequestKeyElements reads it.
                    retString = retString.Replace(" - ", "");
                    result = FX64Encryption.DashString(FX64Encryption.scatterString(retString), 5);
                    return true;
                }
                else
                {


                    // Warning: do NOT modify this function because the unique hardware ID fundamentally affects license functionality. (requires complete reactivation of all products + service costs for reprogramming)
                    retString = GetUniqueHardwareID() + GetSerialKey(int.Parse(moduleID) % 50, false).ToString() + GetSerialKey(int.Parse(moduleID) % 50, true).ToString();
                    retString = retString.Replace(" - ", "");
                    result = FX64Encryption.DashString(FX64Encryption.scatterString(retString), 6);
                    return true;
                }
            }
            catch
            {

                if (this.Language == "Deutsch")
                {
                    MessageBox.Show("Es konnte kein Anforderungsschlüssel erzeugt werden. Überprüfen Sie bitte ob Sie Ihren Serienschlüssel korrekt eingegeben haben!", "TORDARIX Lizenzsystem - Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else
                {
                    MessageBox.Show("The program failed to create a request key. Please verify that you have entered your serial key correctly!", "TORDARIX Licence System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Parses every stored key, then keeps those for the given module. With subscription true
        /// it keeps versionID 0; otherwise it keeps versionID above 0. The entry with the latest
        /// creation ticks wins, and ties go to the first in list order. With no match, the
        /// subscription case returns a new empty FX64SerialNumber but the other case returns null,
        /// which makes CreateRequestKey fail.
        /// </summary>
        internal FX64SerialNumber GetSerialKey(int module, bool subscription)
        {
            List<FX64SerialNumber> results = new List<FX64SerialNumber>();
            foreach (string serStrings in SerialNumbers)
            {
                results.Add(new FX64SerialNumber(serStrings));
            }

            // Callers pass moduleID modulo 50, so keys issued for the base module match even after
            // leasing activation has lifted moduleID by 50.
            if (subscription)
            {
                var matchingSerials = from serial in results
                           where serial.moduleID == module && serial.versionID == 0
                           select serial;

                if (matchingSerials.ToList() == null || matchingSerials.ToList().Count == 0)
                {
                    return new FX64SerialNumber();
                }

                var newestSerials = from serial in matchingSerials.ToList()
                           where serial.creationDate.Ticks == matchingSerials.ToList().Max(ser => ser.creationDate.Ticks)
                           select serial;


                return newestSerials.First();
            }
            else
            {
                var matchingSerials = from serial in results
                           where serial.moduleID == module && serial.versionID > 0
                           select serial;

                if (matchingSerials.ToList() == null || matchingSerials.ToList().Count == 0)
                {
                    return null;
                }

                var newestSerials = from serial in matchingSerials.ToList()
                           where serial.creationDate.Ticks == matchingSerials.ToList().Max(ser => ser.creationDate.Ticks)
                           select serial;

                return newestSerials.First();

            }

        }

        /// <summary>
        /// Considers only stored keys 15 characters long after " - " removal, keeping those for the
        /// module whose versionID is 99. The newest is chosen by leasingExpiryDate rather than
        /// creation date, so the key running longest wins. No stored or matching key gives null,
        /// which makes the leasing branch of CreateRequestKey fail.
        /// </summary>
        internal FX64LeasingKey GetLeasingKey(int module)
        {
            List<FX64LeasingKey> results = new List<FX64LeasingKey>();
            foreach (string serStrings in SerialNumbers)
            {
                if(serStrings.Replace(" - ", "").Length==15)
                    results.Add(new FX64LeasingKey(serStrings));
            }

            if (results.Count == 0)
                return null;

            var matchingKeys = from serial in results
                       where serial.moduleID == module && serial.versionID == 99
                       select serial;

            if (matchingKeys.ToList() == null || matchingKeys.ToList().Count == 0)
            {
                return null;
            }

            var newestKeys = from serial in matchingKeys.ToList()
                       where serial.leasingExpiryDate.Ticks == matchingKeys.ToList().Max(ser => ser.leasingExpiryDate.Ticks)
                       select serial;


            return newestKeys.First();

        }
        #endregion
    }
}
