/*
 * Keeps one product licence: module, version, machine binding, expiry dates and the keys applied
 * to it. It stores the licence as encrypted binary through LoadFromFile/SaveLicenceToFile, changes
 * it through ApplyKey, checks it through ValidateFullLicence and IsLicenseActivated, and builds
 * request codes through CreateRequestKey. ApplyKey only changes fields in memory, so a caller must
 * call SaveLicenceToFile afterwards to keep the result. Machine binding depends on
 * GetUniqueHardwareID, which reads the C: volume serial and the CPU id through WMI. The same ID is
 * used to match stored bindings, activation codes and request keys. When Language is "Deutsch",
 * messages use inline German text; any other language passes the English text through Lang.Tr.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Management;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GalraNo
{
    [Serializable]
    public class GalraNo
    {
        /// <summary>
        /// Kept as a string but always compared as int.Parse(moduleID) % 50. Leasing activation
        /// adds 50, so "2" and "52" both match product 2, and "52" marks the leasing form.
        /// </summary>
        internal string moduleID = "2";
        /// <summary>
        /// Compared numerically against key and program versions. The value "99" marks a leasing
        /// licence, and IsLicenseActivated, IsLeasingExpired and ValidateFullLicence branch on that
        /// exact string.
        /// </summary>
        internal string versionID = "02";
        /// <summary>
        /// An empty string means not activated. ValidateFullLicence then falls back to
        /// licenseValidUntil, and every activation path fills this with a DashString-formatted ID.
        /// </summary>
        internal string hardwareID = "";

        private string Language = "English";

        /// <summary>
        /// Holds keys after ApplyKeyCore has stripped their dashes and spaces, so the duplicate
        /// check with Contains works on that normalised form.
        /// </summary>
        internal List<string> serialNumbers = new List<string>();
        /// <summary>
        /// With this default, a licence made by the parameterless constructor counts as expired
        /// until a serial key sets a later date.
        /// </summary>
        internal DateTime licenseValidUntil = new DateTime(2012,1,1);
        internal DateTime subscriptionValidUntil = new DateTime(2012, 1, 1);
        /// <summary>
        /// The default DateTime means "no lease". CreateRequestKey, the leasing-key branch and the
        /// leasing-activation branch all test for it by comparing with new DateTime().
        /// </summary>
        internal DateTime leasingValidUntil = new DateTime();

        public DateTime LicenseValidUntil { get { return licenseValidUntil; } }
        public DateTime SubscriptionValidUntil { get { return subscriptionValidUntil; } }
        /// <summary>
        /// Returns the field itself, so changes a caller makes to the list change this licence.
        /// </summary>
        public List<string> SerialNumbers { get { return serialNumbers; } }
        public DateTime LeasingValidUntil { get { return leasingValidUntil; } }

        /// <summary>
        /// Written first by Serialize. Deserialize rejects any other value before it reads further.
        /// </summary>
        private const int LicenceFileFormatVersion = 1;

        /// <summary>
        /// Reported by ApplyKey; failed key applications report InvalidKey.
        /// </summary>
        public enum KeyTypeEnum
        {
            SerialKey,
            SubscriptionKey,
            ActivationKey,
            LeasingSerialKey,
            LeasingActivationKey,
            InvalidKey,
        }

        public GalraNo()
        {

        }

        /// <summary>
        /// Product becomes the string moduleID, and Version goes into versionID through a "{0:00}"
        /// format.
        /// </summary>
        public GalraNo(int Product, int Version, string Language)
        {
            this.Language = Language;
            moduleID = Product.ToString();
            versionID = string.Format("{0:00}", Version.ToString());
        }

        /// <summary>
        /// Switches to current only when Lang.IsTranslated accepts either the new or the existing
        /// language; otherwise the language already set stays.
        /// </summary>
        internal void UseLanguage(string current)
        {
            if (Lang.IsTranslated(current) || Lang.IsTranslated(Language))
            {
                Language = current;
            }
        }

        /// <summary>
        /// Reads the whole file, decrypts it with the fixed file key and rebuilds it through
        /// Deserialize. Any I/O, decryption or format error, including the InvalidDataException for
        /// an unknown format version, reaches the caller.
        /// </summary>
        public static GalraNo LoadFromFile(string path)
        {
            try
            {
                byte[] enc = File.ReadAllBytes(path);
                byte[] dec = FX64Encryption.DecryptData(enc, "LICENCE_FILE_KEY_PLACEHOLDER");
                return Deserialize(dec);
            }
            catch (Exception lException)
            {
                throw lException;
            }
        }

        /// <summary>
        /// Does the reverse of LoadFromFile: serialises, encrypts with the same key and overwrites
        /// the file at path.
        /// </summary>
        public static void SaveLicenceToFile(GalraNo licence, string path)
        {
            try
            {
                byte[] data = Serialize(licence);
                byte[] enc = FX64Encryption.EncryptData(data, "LICENCE_FILE_KEY_PLACEHOLDER");
                File.WriteAllBytes(path, enc);
            }
            catch (Exception lException)
            {
                throw lException;
            }
        }

        /// <summary>
        /// Writes, in this order: Int32 format version; moduleID, versionID, hardwareID and
        /// Language as length-prefixed UTF-8 strings; three Int64 tick counts; an Int32 count; then
        /// each serial. Deserialize must read exactly this order. Null strings are written as
        /// empty.
        /// </summary>
        private static byte[] Serialize(GalraNo licence)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8))
                {
                    w.Write(LicenceFileFormatVersion);
                    w.Write(licence.moduleID ?? "");
                    w.Write(licence.versionID ?? "");
                    w.Write(licence.hardwareID ?? "");
                    w.Write(licence.Language ?? "");
                    w.Write(licence.licenseValidUntil.Ticks);
                    w.Write(licence.subscriptionValidUntil.Ticks);
                    w.Write(licence.leasingValidUntil.Ticks);
                    w.Write(licence.serialNumbers.Count);
                    foreach (string s in licence.serialNumbers)
                    {
                        w.Write(s ?? "");
                    }
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Starts from the default constructor and overwrites every stored field in the order
        /// Serialize wrote them. Truncated data makes BinaryReader throw EndOfStreamException.
        /// </summary>
        private static GalraNo Deserialize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                using (BinaryReader r = new BinaryReader(ms, Encoding.UTF8))
                {
                    int version = r.ReadInt32();
                    if (version != LicenceFileFormatVersion)
                    {
                        throw new InvalidDataException("Unsupported licence file format version: " + version);
                    }

                    GalraNo licence = new GalraNo();
                    licence.moduleID = r.ReadString();
                    licence.versionID = r.ReadString();
                    licence.hardwareID = r.ReadString();
                    licence.Language = r.ReadString();
                    // Only ticks were stored, so the rebuilt dates have DateTimeKind.Unspecified
                    // whatever kind they had before saving.
                    licence.licenseValidUntil = new DateTime(r.ReadInt64());
                    licence.subscriptionValidUntil = new DateTime(r.ReadInt64());
                    licence.leasingValidUntil = new DateTime(r.ReadInt64());
                    int count = r.ReadInt32();
                    // The stored count is used as the list capacity, so a negative count throws
                    // ArgumentOutOfRangeException here.
                    licence.serialNumbers = new List<string>(count);
                    for (int i = 0; i < count; i++)
                    {
                        licence.serialNumbers.Add(r.ReadString());
                    }
                    return licence;
                }
            }
        }

        /// <summary>
        /// Checks in this order: product, then version, then machine binding. A bound licence is
        /// either leasing (grace period) or permanent; an unbound one is checked against
        /// licenseValidUntil. A failed check returns false with a message. The version step can
        /// raise versionID in memory without setting a message and then falls through to the
        /// binding checks.
        /// </summary>
        public bool ValidateFullLicence(int argModuleID, int argVersionID, out string sMessage)
        {
            // The % 50 lets a leasing-activated module such as 52 match product 2.
            if (argModuleID != int.Parse(moduleID) % 50)
            {
                if (Language == "Deutsch")
                {
                    sMessage = "Falsches Produkt! Die eingegebene Seriennummer passt nicht zu " + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID);
                }
                else
                {
                    sMessage = Lang.Tr(Language, "Wrong Product! The serial key you applied is not suitable for ") + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID);
                }

                return false;
            }
            else if (Convert.ToInt32(versionID) < Convert.ToInt32(argVersionID))
            {
                if (SubscriptionIsValid())
                {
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
                        sMessage = Lang.Tr(Language, "Wrong Version! Your serial key is for a different version of ") + ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(argModuleID) + Lang.Tr(Language, ". If you have a valid subscription, you can use the subscription serial key to upgrade the license version.");
                    }

                    return false;
                }
            }

            if (hardwareID != "")
            {
                // Dashes and spaces are removed on both sides because stored IDs are
                // DashString-formatted while fresh ones may be grouped differently.
                if (hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(this.GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                {
                    if (versionID == "99")
                    {
                        // Grace rule: a lease still passes up to 9 days after LeasingValidUntil
                        // and fails from day 10 on. On the expiry day the difference is 0, which
                        // passes.
                        if (((DateTime.Today - LeasingValidUntil).TotalDays) < 10)
                        {
                            if (Language == "Deutsch")
                            {
                                sMessage = string.Format("Lizenzprüfung erfolgreich! Sie haben diese Lizenz bis zum {0} gemietet und können das Programm auf diesem Rechner als Vollversion betreiben. Nach dem Stichtag läuft die Software noch 10 Tage als Vollversion (um reibungslosen Übergang zwischen Leasing Intervallen zu ermöglichen)", LeasingValidUntil.ToShortDateString());
                            }
                            else
                            {
                                sMessage = string.Format(Lang.Tr(Language, "Licence Check successful! You leased the license until {0} and can use the software as full version on this machine. After the expiry date the program will continue to work as full version for a 10 days grace period (to allow for seamless transition between leasing intervals) "), LeasingValidUntil.ToShortDateString());
                            }
                            
                            return true;
                        }
                        else
                        {
                            if (Language == "Deutsch")
                            {
                                sMessage = string.Format("Leasing Lizenz abgelaufen! Ihre Lizenz ist am {0} abgelaufen. Bitte prüfen Sie ob Sie vom Onlineshop eine Leasing Seriennummer zur Verlängerung erhalten haben und wenden Sie sich ggf. an den Support. Falls Sie den Leasing Vertrag gekündigt haben können Sie jederzeit eine neue Leasing Lizenz für 3, 12, 24 oder 36 Monate erwerben.", LeasingValidUntil.ToShortDateString());
                            }
                            else
                            {
                                sMessage = string.Format(Lang.Tr(Language, "Leasing Licence expired! Your license expired on {0}. Please check if you received a renewal serial key from our online shop. If you cancelled the leasing contract, note that you can purchase a new leasing license for 3, 12, 24 or 36 months any time."), LeasingValidUntil.ToShortDateString());
                            }
                                
                            return false;
                        }
                    }
                    else
                    {
                        if (Language == "Deutsch")
                        {
                            sMessage = "Lizenzprüfung erfolgreich! Ihre Lizenz ist aktiviert und unbegrenzt für diesen Rechner freigeschalten.";
                        }
                        else
                        {
                            sMessage = Lang.Tr(Language, "Licence Check successful! Your license is activated. It will work on this machine without limitations.");
                        }
                        
                        return true;
                    }
                }
                else
                {
                    if (Language == "Deutsch")
                    {
                        sMessage = "Falscher Rechner! Diese Lizenz wurde auf einem anderen Rechner aktiviert oder zentrale Komponenten des Rechners haben sich geändert. Kontaktieren Sie bitte den Support von TORDARIX um bereits aktivierte Lizenzen auf andere Rechner zu übertragen oder das Programm nach Hardware Veränderungen neu zu Aktivieren";
                    }
                    else
                    {
                        sMessage = Lang.Tr(Language, "Wrong machine! This license was activated on a different machine or central components of this machine changed. Please contact the TORDARIX Support to move an already activated license to a different machine or to re-activate the license on a machine after hardware upgrades.");
                    }

                    return false;
                }
            }
            else if (DateTime.Now > licenseValidUntil)
            {
                if (Language == "Deutsch")
                {
                    sMessage = "Lizenz abgelaufen! Ihre vorläufige Lizenzdatei ist abgelaufen. Erwerben Sie eine Vollversion oder kontaktieren Sie den Support von TORDARIX um eine neue Testlizenz anzufordern. Falls es sich bereits um eine Vollversion handelt dann müssen Sie diese aktivieren um sie dauerhaft nutzen zu können.";
                }
                else
                {
                    sMessage = Lang.Tr(Language, "License expired! The evaluation period of your temporary license expired. Purchase a full version or contact TORDARIX Support to request a new evaluation license. If you already have a full version, you need to activate it in order to use it permanently.");
                }

                return false;
            }
            else
            {
                if (Language == "Deutsch")
                {
                    sMessage = "Lizenzprüfung erfolgreich! Die vorläufige Lizenz ist gültig. Falls es sich um eine Vollversion handelt vergessen Sie bitte nicht dass Sie diese noch aktivieren müssen um sie permanent zu nutzen.";
                }
                else
                {
                    sMessage = Lang.Tr(Language, "Licence Check Passed! The temporary license is valid. If it's a full version, don't forget to activate it in order to use it permanently.");
                }
                
                return true;
            }
        }

        /// <summary>
        /// True while now is at or before subscriptionValidUntil. With the default baseline date
        /// this stays false until a subscription key sets a later date.
        /// </summary>
        private bool SubscriptionIsValid()
        {
            if (DateTime.Now > subscriptionValidUntil)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leasing licences must match the machine and be inside the 10-day grace period; other
        /// licences only need a matching binding. Unlike ValidateFullLicence, this removes only the
        /// " - " sequence before comparing, so any other separators must match on both sides.
        /// </summary>
        public bool IsLicenseActivated()
        {
            if (versionID == "99")
            {
                // Leasing lic
                if (hardwareID != "" && hardwareID.Replace(" - ", "").Equals(this.GetUniqueHardwareID().Replace(" - ", "")))
                {
                    return ((DateTime.Today - LeasingValidUntil).TotalDays) < 10;
                }
                return false;
            }
            return hardwareID != "" && hardwareID.Replace(" - ", "").Equals(this.GetUniqueHardwareID().Replace(" - ", ""));
        }

        /// <summary>
        /// Non-leasing licences never count as expired here. A leasing one expires 10 days after
        /// LeasingValidUntil, the same threshold as the grace check.
        /// </summary>
        public bool IsLeasingExpired()
        {
            if (versionID != "99") return false;
            return ((DateTime.Today - LeasingValidUntil).TotalDays) >= 10;
        }

        /// <summary>
        /// Takes processorID from the first WMI processor instance and keeps at most its last 8
        /// characters, for example "ABCDEF0123456789" becomes "23456789". An empty ID becomes
        /// "00000001", so the hex parse in GetUniqueHardwareID still succeeds.
        /// </summary>
        private string GetCPUInfo()
        {
            string cpuInfo = string.Empty;
            ManagementClass managementClass = new ManagementClass("win32_processor");
            ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                if (cpuInfo == "")
                {
                    cpuInfo = managementObject.Properties["processorID"].Value.ToString();
                    break;
                }
            }
            if (cpuInfo == "")
            {
                return "00000001";
            }
            else if (cpuInfo.Length > 8)
            {
                return cpuInfo.Substring(cpuInfo.Length - 8, 8);
            }
            else
            {
                return cpuInfo;
            }
        }
        /// <summary>
        /// Reads the VolumeSerialNumber of logical disk C: through WMI and replaces an empty value
        /// with "00000001". Errors from WMI reach callers; ApplyKeyCore and CreateRequestKey catch
        /// them.
        /// </summary>
        private string GetHardDriveInfo()
        {
            ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""C:""");
            dsk.Get();
            string volumeSerial = dsk["VolumeSerialNumber"].ToString();
            if (volumeSerial == "")
            {
                return "00000001";
            }
            else
            {
                return volumeSerial;
            }
        }
        /// <summary>
        /// Parses the disk and CPU values as hex and joins three decimal strings: the digit sum of
        /// disk, disk plus CPU, and the digit sum of CPU. Example: disk "0000000A" gives 10 and CPU
        /// "00000014" gives 20, which yields "1" + "30" + "2" = "1302". That string is then
        /// re-encoded and grouped in fours. Each activation path compares against this value.
        /// </summary>
        internal string GetUniqueHardwareID()
        {
            string cpuInfo = GetHardDriveInfo();
            long diskInfo = long.Parse(cpuInfo, NumberStyles.HexNumber);
            cpuInfo = GetCPUInfo();
            long cpuHex = long.Parse(cpuInfo, NumberStyles.HexNumber);
            string uid = string.Format("{0:x}", checksum(diskInfo).ToString()) + string.Format("{0:x}", (diskInfo + cpuHex).ToString()) + string.Format("{0:x}", checksum(cpuHex).ToString());
            return FX64Encryption.DashString(FX64Encryption.HexStringToBase64String(uid), 4);
        }

        /// <summary>
        /// Returns the sum of the decimal digits of a non-negative number, for example 3047 gives
        /// 3+0+4+7 = 14.
        /// </summary>
        private int checksum(long num)
        {
            string s = num.ToString(); num = 0;
            List<int> nums = new List<int>();

            foreach (char c in s)
            {
                nums.Add(Convert.ToInt32(c.ToString()));
            }

            foreach (int each in nums)
            {
                num = num + each;
            }

            return (int)num;
        }

        /// <summary>
        /// Records telemetry only when ApplyKeyCore returns true. Several non-changing outcomes
        /// also return true, such as an already-used key or a leasing key with an earlier date, so
        /// they are tracked too.
        /// </summary>
        public bool ApplyKey(string argKey, ElnoNo.Lic.TORDARIX_Utility softwareVersionInfo, out string Message, out KeyTypeEnum keyType)
        {
            bool result = ApplyKeyCore(argKey, softwareVersionInfo, out Message, out keyType);
            if (result)
            {
                TrackKeyApplied(argKey, softwareVersionInfo, keyType);
            }
            return result;
        }

        /// <summary>
        /// Sends the key type and a hash of the key rather than the key itself. Every telemetry
        /// exception is swallowed, so tracking cannot change the key result.
        /// </summary>
        private static void TrackKeyApplied(string argKey, ElnoNo.Lic.TORDARIX_Utility info, KeyTypeEnum keyType)
        {
            try
            {
                ElnoNo.Lic.FX64Telemetry.Init(info.ModuleID, info.VersionID, info.HostAppName, "", info.SystemFolder);
                Dictionary<string, string> props = new Dictionary<string, string>();
                props["keyType"] = keyType.ToString();
                props["keyHash"] = ElnoNo.Lic.FX64Telemetry.HashSerial(argKey);
                ElnoNo.Lic.FX64Telemetry.Track("licence_key_applied", props, true);
            }
            catch { }
        }

        /// <summary>
        /// Strips dashes and spaces, then picks the key kind from the remaining length: 12 for
        /// serial or subscription, 15 for leasing serial, 20 for leasing activation, 24 for
        /// activation. Any other length is rejected. An exception from parsing, substrings or WMI
        /// lands in the outer catch as InvalidKey. Only fields in memory change here.
        /// </summary>
        private bool ApplyKeyCore(string argKey, ElnoNo.Lic.TORDARIX_Utility softwareVersionInfo, out string Message, out KeyTypeEnum keyType)
        {
            try
            {
                argKey = argKey.Replace("-", "").Replace(" ", "");

                if (argKey.Length == 12)
                {
                    FX64SerialNumber serial = new FX64SerialNumber(argKey);

                    if (serial.IsSubscriptionSerial())
                    {
                        keyType = KeyTypeEnum.SubscriptionKey;
                    }
                    else
                    {
                        keyType = KeyTypeEnum.SerialKey;
                    }

                    // Product check uses the same % 50 rule as validation, so a leasing-converted
                    // licence still accepts keys for its base product.
                    if (serial.moduleID != int.Parse(moduleID) % 50)
                    {
                        if (Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel passt nicht zu {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }
                        else
                        {
                            Message = string.Format(Lang.Tr(Language, "The Serial Key you entered does not belong to {0}!"), ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;

                    }

                    // A repeated key changes nothing but still returns true, with keyType left as
                    // SerialKey or SubscriptionKey.
                    if (serialNumbers.Contains(argKey))
                    {
                        if (Language == "Deutsch")
                        {
                            Message = "Der eingegebene Schlüssel wurde dieser Lizenzdatei bereits hinzugefügt!";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "The key you entered was already used on this licence file!");
                        }

                        return true;
                    }

                    // This version gate applies only without a valid subscription and only to
                    // versioned keys; subscription keys carry version 0. A key newer than the
                    // licence but not equal to the installed version skips both branches and
                    // reaches the generic path, where versionID stays unchanged.
                    if (!SubscriptionIsValid() && serial.versionID != 0)
                    {
                        if (serial.versionID < softwareVersionInfo.VersionID)
                        {
                            Message = "The serial key you entered is for an older version of the software! You can only unlock the software with an old key if you have a subscription license. If you have a valid subscription serial number, apply the subscription serial number first, then apply the serial key afterwards.";

                            if (Language == "Deutsch")
                            {
                                Message = "Die eingegebene Seriennummer ist für eine ältere Programmversion! Sie können das Programm nur dann mit einer älteren Seriennnummer freischalten wenn Sie eine Wartungslizenz haben. Wenden Sie dazu bitte zuerst die gültige Wartungsnummer an und danach die alte Seriennummer.";
                            }

                            keyType = KeyTypeEnum.InvalidKey;
                            return false;
                        }
                        else if (serial.versionID > Convert.ToInt32(versionID) && serial.versionID == softwareVersionInfo.VersionID)
                        {
                            string s = "Your current License is only valid for an older version of the program. The new serial key matches the installed program version and can be used to upgrade the license file to the new program version. Do you want to change the license version now? " + Environment.NewLine + Environment.NewLine + "(NOTE: This will overwrite your original License and reset the activation (if the original license was activated). The license program will automatically try to activate the new serial key.)";

                            if (Language == "Deutsch")
                            {
                                s = "Ihre Lizenz ist nur gültig für eine ältere Version des Programms. Die soeben eingegebene Seriennummer passt aber zur installierten Programmversion. Möchten Sie die neue Seriennummer verwenden um die Lizenzdatei auf die neue Versions umzustellen?" + Environment.NewLine + Environment.NewLine + "(BITTE BEACHTEN: Dadurch wird die bisherige Lizenz überschrieben und die Aktivierung zurückgesetzt (falls die ältere Programmversion bereits aktiviert war). Das Lizenzprogramm wird im Anschluss versuchen die neue Seriennummer erneut zu aktivieren.)";
                            }

                            // Shows a blocking Yes/No dialog, so this path needs a Windows Forms
                            // UI context.
                            if (System.Windows.Forms.MessageBox.Show(s, "License Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // Accepting starts a fresh licence from this key: earlier keys are
                                // dropped and the binding is cleared, so the machine has to be
                                // activated again. The expiry moves only when the key's date lies
                                // after the baseline.
                                serialNumbers = new List<string>();
                                versionID = serial.versionID.ToString();
                                hardwareID = "";
                                TimeSpan ts = serial.setToDate.Subtract(new DateTime(2000, 1, 1));
                                if (ts.Days > 0)
                                {
                                    licenseValidUntil = serial.setToDate;
                                }
                                serialNumbers.Add(argKey);

                                keyType = KeyTypeEnum.SerialKey;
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

                    
                    // Subscription expiry moves only when the key's date is more than 10 whole
                    // days past the baseline. The key is recorded either way.
                    if (serial.IsSubscriptionSerial())
                    {
                        TimeSpan ts = serial.setToDate.Subtract(new DateTime(2012, 1, 1));
                        if (ts.Days > 10)
                        {
                            subscriptionValidUntil = serial.setToDate;
                        }
                        serialNumbers.Add(argKey);

                        if (Language == "Deutsch")
                        {
                            Message = "Wartung bis " + subscriptionValidUntil.ToShortDateString() + " wurde erfolgreich Ihrer Lizenz hinzugefügt.";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "Subscription until ") + subscriptionValidUntil.ToShortDateString() + Lang.Tr(Language, " was successfully added to the licence file");
                        }

                        return true;
                    }
                    else
                    {
                        // The licence expiry moves only when the key's date is after the baseline.
                        // The version is raised only with a valid subscription; for example,
                        // stored 3, key 5 and a running subscription give "05".
                        TimeSpan ts = serial.setToDate.Subtract(new DateTime(2000, 1, 1));
                        if (ts.Days > 0)
                        {
                            licenseValidUntil = serial.setToDate;
                        }
                        serialNumbers.Add(argKey);

                        if (serial.versionID > Convert.ToInt32(versionID) && SubscriptionIsValid())
                        {
                            versionID = string.Format("{0:00}", serial.versionID);
                        }

                        if (Language == "Deutsch")
                        {
                            Message = "Der Schlüssel wurde erfolgreich Ihrer Lizenz hinzugefügt .";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "Serial Key was successfully applied to the licence file");
                        }
                        
                        return true;
                    }
                }
                else if (argKey.Length == 15)
                {
                    FX64LeasingKey serial = new FX64LeasingKey(argKey);
                    keyType = KeyTypeEnum.LeasingSerialKey;

                    // A lease cannot be stacked on a licence already bound to this machine without
                    // a lease date, because that licence is permanent. This returns false while
                    // keyType stays LeasingSerialKey.
                    if (hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(this.GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                    {
                        if (this.leasingValidUntil == new DateTime())
                        {
                            if (Language == "Deutsch")
                            {
                                Message = "Die Lizenz auf diesem Rechner ist bereits als dauerhafte Vollversion aktiviert! Ihre Leasing Seriennummer wird nicht verwendet.";
                            }
                            else
                            {
                                Message = Lang.Tr(Language, "The license on this machine is already activated as a permanent full version! Your leasing serial key will not be applied.");
                            }
                            return false;
                        }
                    }

                    if (serial.moduleID != int.Parse(moduleID) % 50)
                    {
                        if (Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel passt nicht zu {0}!", ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }
                        else
                        {
                            Message = string.Format(Lang.Tr(Language, "The Serial Key you entered does not belong to {0}!"), ElnoNo.Lic.TORDARIX_Utility.ModuleID_to_DisplayName(softwareVersionInfo.ModuleID));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;

                    }

                    if (serialNumbers.Contains(argKey))
                    {
                        if (Language == "Deutsch")
                        {
                            Message = "Der eingegebene Schlüssel wurde dieser Lizenzdatei bereits hinzugefügt!";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "The key you entered was already used on this licence file!");
                        }

                        return true;
                    }

                    // A key whose date decodes to the default DateTime is treated as having no
                    // valid expiry.
                    if (serial.leasingExpiryDate == new DateTime())
                    {
                        if (Language == "Deutsch")
                        {
                            Message = string.Format("Der eingegebene Schlüssel enthält ein ungültiges Ablaufdatum!");
                        }
                        else
                        {
                            Message = string.Format(Lang.Tr(Language, "The Serial Key you entered contains an invalid expiry date!"));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    // Checked against today's date, so a key that expires today is still accepted.
                    if (serial.leasingExpiryDate < DateTime.Today)
                    {
                        if (Language == "Deutsch")
                        {
                            Message = string.Format("Das Ablaufdatum des eingegebenen Schlüssels ist bereits überschritten!");
                        }
                        else
                        {
                            Message = string.Format(Lang.Tr(Language, "The leasing serial Key you entered is expired!"));
                        }

                        keyType = KeyTypeEnum.InvalidKey;
                        return false;
                    }

                    // A key that would shorten the current lease is not recorded and leaves the
                    // date unchanged, but still reports success.
                    if (serial.leasingExpiryDate < leasingValidUntil)
                    {
                        if (Language == "Deutsch")
                        {
                            Message = "Das Ablaufdatum des eingegebenen Schlüssels ist früher als das Ablaufdatum der Lizenzdatei. Das Programm verwendet weiterhin das ursprüngliche Ablaufdatum und der neue Schlüssel wird nicht verwendet.";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "The expiry date in the Key you entered is earlier than the leasing expiry date of your License. The program will continue using the original expiry date and will not use the new Key!");
                        }
                        return true;
                    }

                    // Only the lease date and the key list change here; the machine binding and
                    // versionID stay as they were.
                    leasingValidUntil = serial.leasingExpiryDate;
                    serialNumbers.Add(argKey);

                    if (Language == "Deutsch")
                    {
                        Message = "Ihre Leasing Seriennummer wurde der Lizenzdatei erfolgreich hinzugefügt.";
                    }
                    else
                    {
                        Message = Lang.Tr(Language, "Your Leasing Key was successfully added to the licence file.");
                    }

                    return true;
                }
                else if (argKey.Length == 20)
                {
                    keyType = KeyTypeEnum.LeasingActivationKey;

                    // After unscattering, characters 0–11 are the hardware ID and 12–18 encode the
                    // expiry ticks; character 19 is not read.
                    string s = FX64Encryption.unScatterString(argKey);
                    string hwid = s.Substring(0, 12);
                    long ticks = FX64Encryption.StringToTicks(s.Substring(12, 7));
                    DateTime validUntil = new DateTime(ticks);

                    if (!hwid.Replace("-", "").Replace(" ", "").Equals(this.GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                    {
                        if (Language == "Deutsch")
                        {
                            Message = "Falscher Rechner! Dieser Aktivierungscode wurde für einen anderen Rechner erstellt oder zentrale Komponenten des Rechners haben sich in der Zwischenzeit geändert.";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "Wrong machine! This activation code was created for a different machine or central components of the machine were replaced in the meantime.");
                        }

                        keyType = KeyTypeEnum.InvalidKey;

                        return false;
                    }
                    else
                    {
                        if (leasingValidUntil != new DateTime())
                        {
                            // There is an existing leasing license
                            if ((leasingValidUntil - validUntil).TotalDays > 2 && hardwareID != "" && hardwareID.Replace("-", "").Replace(" ", "").Equals(hwid.Replace("-", "").Replace(" ", "")))
                            {
                                if (Language == "Deutsch")
                                {
                                    Message = "Das Leasing Ablaufdatum in diesem Aktivierungscode ist früher als das Ablaufdatum in der bereits aktivierten Lizenz. Der Aktivierungscode wird nicht verwendet!";
                                }
                                else
                                {
                                    Message = Lang.Tr(Language, "The leasing expiry date in this activation code is earlier than the expiry date in the (already activated) license file. The activation code will not be applied!");
                                }
                                return true;
                            }
                        }

                        // Turns the licence into a bound leasing licence. Setting versionID to
                        // "99" and moving moduleID into the 50+ range is repeatable, for example
                        // "52" becomes (52 % 50 + 50) = "52" again.
                        hardwareID = FX64Encryption.DashString(hwid, 4);
                        leasingValidUntil = validUntil;
                        versionID = "99";
                        moduleID = (int.Parse(moduleID) % 50 + 50).ToString();

                        if (Language == "Deutsch")
                        {
                            Message = string.Format("Aktivierung erfolgreich! Das Programm kann nun auf diesem Rechner bis zum {0} als Vollversion verwendet werden. Sie erhalten in Zukunft automatisch bei Abbuchung der Miete eine neue Seriennummer mit der die Lizenz für den entsprechenden Zeitraum verlängert wird.", validUntil.ToShortDateString());
                        }
                        else
                        {
                            Message = string.Format(Lang.Tr(Language, "Activation successful! The program can now be used as full version on this machine until {0}. For the future, you will automatically receive new serial keys from the online shop (to renew the leasing license) each time rent is debited."), validUntil.ToShortDateString());
                        }
                  
                        keyType = KeyTypeEnum.LeasingActivationKey;

                        return true;
                    }
                }
                else if (argKey.Length == 24)
                {
                    keyType = KeyTypeEnum.ActivationKey;

                    // After unscattering, the first 12 characters hold a serial and the last 12
                    // the hardware ID the code was made for.
                    string s = FX64Encryption.unScatterString(argKey);
                    string uHWID = s.Substring(12, 12);
                    string activateString = s.Substring(0, 12);

                    if (!uHWID.Replace("-", "").Replace(" ", "").Equals(this.GetUniqueHardwareID().Replace("-", "").Replace(" ", "")))
                    {
                        if (Language == "Deutsch")
                        {
                            Message = "Falscher Rechner! Dieser Aktivierungscode wurde für einen anderen Rechner erstellt oder zentrale Komponenten des Rechners haben sich in der Zwischenzeit geändert.";
                        }
                        else
                        {
                            Message = Lang.Tr(Language, "Wrong machine! This activation code was created for a different machine or central components of the machine were replaced in the meantime.");
                        }
                        keyType = KeyTypeEnum.InvalidKey;

                        return false;
                    }
                    else if (activateString != "MASTER_ACTIVATION_PLACEHOLDER")                         // Hardcoded key (will not be verified)
                    {
                        try
                        {
                            // The embedded serial is rejected if it is for another product, is
                            // versioned but older than the licence, or was created in the future.
                            // A parse failure is rejected the same way through the catch. On
                            // success subscriptionValidUntil takes the serial's date, even for a
                            // non-subscription serial.
                            FX64SerialNumber srl = new FX64SerialNumber(activateString);

                            if ((srl.moduleID != int.Parse(moduleID) % 50) || (srl.versionID > 0 && srl.versionID < Convert.ToInt32(versionID)) || srl.creationDate > DateTime.Now)
                            {
                                throw new Exception();
                            }
                            else
                            {
                                subscriptionValidUntil = srl.setToDate;
                            }
                        }
                        catch
                        {
                            if (Language == "Deutsch")
                            {
                                Message = "Ungültiger Schlüssel! Aktivierung fehlgeschlagen";
                            }
                            else
                            {
                                Message = Lang.Tr(Language, "Invalid Key! Activation failed");
                            }

                            keyType = KeyTypeEnum.InvalidKey;

                            return false;
                        }
                    }

                    // Binding is stored in groups of 4; versionID and the expiry dates are left
                    // unchanged.
                    hardwareID = FX64Encryption.DashString(uHWID, 4);

                    if (Language == "Deutsch")
                    {
                        Message = "Die Aktivierung war erfolgreich.";
                    }
                    else
                    {
                        Message = Lang.Tr(Language, "Activation was successful.");
                    }


                   
                    return true;
                }
                else
                {
                    if (Language == "Deutsch")
                    {
                        Message = "Ungültiger Schlüssel! Bitte überprüfen Sie ob Sie den Schlüssel vollständig und korrekt eingegeben haben.";
                    }
                    else
                    {
                        Message = Lang.Tr(Language, "Invalid Key! Please verify the integrity and correctness of the key you entered.");
                    }
                
                    keyType = KeyTypeEnum.InvalidKey;
                    return false;
                }
            }
            catch (Exception)
            {
                if (Language == "Deutsch")
                {
                    Message = "Fehler beim Lesen des Schlüssels - Bitte überprüfen Sie ob Sie den Schlüssel vollständig und korrekt eingegeben haben.";
                }
                else
                {
                    Message = Lang.Tr(Language, "Error reading key - please verify the integrity and correctness of the key you entered.");
                }
                
                keyType = KeyTypeEnum.InvalidKey;
                return false;
            }
        }

        /// <summary>
        /// With a lease running past today, the request is three random characters, the hardware ID
        /// and the latest leasing key, grouped in fives. Otherwise it is the hardware ID, the
        /// latest versioned serial and the latest subscription serial, grouped in sixes. If no
        /// versioned serial or leasing key exists, the lookup returns null and ToString throws, so
        /// the catch shows the error box and returns false. result is only assigned on success.
        /// </summary>
        public bool CreateRequestKey(ref string result)
        {
            try
            {
                if (this.leasingValidUntil != new DateTime() && leasingValidUntil > DateTime.Today)
                {
                    // Need to create leasing request key
                    string requestKey = FX64Encryption.GetRandomBase64Character() + FX64Encryption.GetRandomBase64Character() + FX64Encryption.GetRandomBase64Character() + this.GetUniqueHardwareID() + this.GetLeasingKey((int.Parse(moduleID) % 50)).ToString();
                    requestKey = requestKey.Replace(" - ", "");

                    result = FX64Encryption.DashString(FX64Encryption.scatterString(requestKey), 5);
                }
                else
                {
                    string requestKey = this.GetUniqueHardwareID() + this.GetSerialKey((int.Parse(moduleID) % 50), false).ToString() + this.GetSerialKey((int.Parse(moduleID) % 50), true).ToString();

                    requestKey = requestKey.Replace(" - ", "");
                    result = FX64Encryption.DashString(FX64Encryption.scatterString(requestKey), 6);
                }

                return true;
            }
            catch
            {
                if (Language == "Deutsch")
                {
                    System.Windows.Forms.MessageBox.Show("Es konnte kein Anforderungsschlüssel erzeugt werden. Überprüfen Sie bitte ob Sie Ihren Serienschlüssel korrekt eingegeben haben!", "TORDARIX Lizenzsystem - Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Lang.Tr(Language, "The program failed to create a request key. Please verify that you have entered your serial key correctly!"), Lang.Tr(Language, "TORDARIX Licence System Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return false;
            }
        }

        /// <summary>
        /// Parses every stored key as a serial. Subscription serials have version 0, and when none
        /// exist an empty FX64SerialNumber is returned. Versioned serials have version above 0, and
        /// when none exist null is returned. Among matches, the one with the latest creationDate
        /// wins, with ties going to the earliest in list order.
        /// </summary>
        internal FX64SerialNumber GetSerialKey(int module, bool subscription)
        {
            List<FX64SerialNumber> serials = new List<FX64SerialNumber>();

            foreach (string s in SerialNumbers)
            {
                serials.Add(new FX64SerialNumber(s));
            }

            if (subscription)
            {
                List<FX64SerialNumber> results = serials.Where(serial => serial.moduleID == module && serial.versionID == 0).ToList();
                if (results == null || results.Count == 0)
                    return new FX64SerialNumber();
                return results.First(serial => serial.creationDate.Ticks == results.Max(ser => ser.creationDate.Ticks));
            }
            else
            {
                List<FX64SerialNumber> results = serials.Where(serial => serial.moduleID == module && serial.versionID > 0).ToList();
                if (results == null || results.Count == 0)
                    return null;
                return results.First(serial => serial.creationDate.Ticks == results.Max(ser => ser.creationDate.Ticks));
            }
        }

        /// <summary>
        /// Considers only stored keys 15 characters long, since stored keys already lack dashes. It
        /// keeps those for the module with version 99 and returns the one with the latest expiry,
        /// or null if none match.
        /// </summary>
        internal FX64LeasingKey GetLeasingKey(int module)
        {
            List<FX64LeasingKey> serials = new List<FX64LeasingKey>();

            foreach (string s in SerialNumbers)
            {
                if (s.Replace(" - ", "").Length == 15)
                {
                    serials.Add(new FX64LeasingKey(s));
                }
            }

            if (serials.Count == 0)
                return null;

            List<FX64LeasingKey> results = serials.Where(serial => serial.moduleID == module && serial.versionID == 99).ToList();

            if (results == null || results.Count == 0)
                return null;

            return results.First(serial => serial.leasingExpiryDate.Ticks == results.Max(ser => ser.leasingExpiryDate.Ticks));
        }
    }
}
