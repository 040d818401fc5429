/*
 * Builds a three-part machine fingerprint from three sources: the Windows MachineGuid registry
 * value, the SMBIOS UUID reported by WMI and the serial number of the system volume. Each part is
 * salted, hashed with SHA-256 and shortened to 32 hex characters. A source that cannot be read
 * gives an empty string, and an empty part never counts as a match. Get computes the array once
 * per process and caches it. Matches accepts two fingerprints when at least two of the three
 * positions are equal.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TORDARIX.Trial
{
    /// <summary>
    /// 3 gehaertete Fingerprint-Komponenten fuer Re-Registration-Schutz (MachineGuid, SMBIOS-UUID, Volume-Serial).
    /// Komponenten leer wenn nicht lesbar.
    /// </summary>
    internal static class TrialFingerprint
    {
        private const string Salt = "TORDARIX-trial-v1";

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetVolumeInformation(string root, StringBuilder volName, int volNameSize, out uint serial, out uint maxComponentLength, out uint flags, StringBuilder fsName, int fsNameSize);

        /// <summary>
        /// Per-process cache for Get, so the registry, WMI and volume are read only on the first
        /// call.
        /// </summary>
        private static string[] cached;

        public static string[] Get()
        {
            if (cached != null) return cached;
            string[] c = { Hash(MachineGuid()), Hash(SmbiosUuid()), Hash(VolumeSerial()) };
            cached = c;
            return c;
        }

        /// <summary>mind. 2 Komponenten stimmen ueberein</summary>
        public static bool Matches(string[] a, string[] b)
        {
            int same = 0;
            // Compares position by position, and an empty entry in a never counts. Example: a =
            // [x, "", z] and b = [x, "", w] give one match, so Matches returns false.
            for (int i = 0; i < 3; i++)
                if (!string.IsNullOrEmpty(a[i]) && a[i] == b[i]) same++;
            return same >= 2;
        }

        private static string Hash(string value)
        {
            // An unreadable source stays empty. Hashing it would give the same value on every
            // machine.
            if (string.IsNullOrEmpty(value)) return "";
            using (SHA256 sha = SHA256.Create())
            {
                byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Salt + ":" + value));
                StringBuilder sb = new StringBuilder();
                // Keeps only the first 16 of the 32 digest bytes, which gives 32 lowercase hex
                // characters.
                for (int i = 0; i < 16; i++) sb.Append(h[i].ToString("x2"));
                return sb.ToString();
            }
        }

        private static string MachineGuid()
        {
            try
            {
                // Opens the 64-bit registry view explicitly, so a 32-bit process reads the same
                // MachineGuid as a 64-bit one.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey k = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    object v = k == null ? null : k.GetValue("MachineGuid");
                    return v == null ? "" : v.ToString();
                }
            }
            catch { return ""; }
        }

        private static string SmbiosUuid()
        {
            try
            {
                using (ManagementObjectSearcher s = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                    foreach (ManagementObject o in s.Get())
                    {
                        string u = (o["UUID"] == null ? "" : o["UUID"].ToString()).Trim();
                        // Skips placeholder UUIDs made only of 0 and F digits once hyphens are
                        // removed, such as an all-zero UUID. The next WMI result is tried instead.
                        if (u.Replace("-", "").Trim('0', 'F', 'f').Length > 0) return u;
                    }
            }
            catch { }
            return "";
        }

        private static string VolumeSerial()
        {
            try
            {
                // Root of the volume that holds the system folder, for example C:\.
                string root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                uint ser, maxLen, flags;
                // Requests only the serial number; the name buffers are passed as null with size
                // zero. The serial is written as eight lowercase hex digits.
                if (GetVolumeInformation(root, null, 0, out ser, out maxLen, out flags, null, 0)) return ser.ToString("x8");
            }
            catch { }
            return "";
        }
    }
}
