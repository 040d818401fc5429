// Stand-in for WMI (System.Management), which Mono does not implement: the objects the licence's
// hardware ID reads, answered from this machine. Win32_Processor.ProcessorId from /proc/cpuinfo
// (x86: CPUID leaf 1 EDX feature flags and EAX signature; Arm: the main ID register), and
// win32_logicaldisk.deviceid="X:" VolumeSerialNumber from the file system ID (statvfs f_fsid).
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Get answers only paths of the form win32_logicaldisk.deviceid="X:" and throws
    /// ManagementException for any other path, unlike WMI, whose Get binds any object path. "C:" is
    /// read from the root file system, and a drive statvfs fails on throws "Not found".
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
        internal readonly string path;

        public ManagementObject() { }

        public ManagementObject(string path) { this.path = path; }

        public void Get()
        {
            Match m = Regex.Match(path, "^win32_logicaldisk\\.deviceid=\"(.+)\"$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid object path");
            // Windows' system drive C: is the root file system here
            string serial = Machine.VolumeSerial(m.Groups[1].Value.Equals("C:", StringComparison.OrdinalIgnoreCase) ? "/" : m.Groups[1].Value);
            if (serial == null)
                throw new ManagementException("Not found");
            properties["DeviceID"] = m.Groups[1].Value;
            properties["VolumeSerialNumber"] = serial;
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : base(path) { }

        /// <summary>
        /// In this stub GetInstances accepts only the win32_processor class and throws for any
        /// other, unlike WMI, which enumerates instances of any class.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (!path.Equals("win32_processor", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid class");
            return new ManagementObjectCollection(Machine.Processors());
        }
    }

    public class PropertyDataCollection
    {
        readonly ManagementBaseObject owner;

        internal PropertyDataCollection(ManagementBaseObject owner) { this.owner = owner; }

        public PropertyData this[string propertyName] { get { return new PropertyData(owner[propertyName]); } }
    }

    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }

        public object Value { get; private set; }
    }

    static class Machine
    {
        // CPUID leaf 1 EDX bits by the names Linux lists them under in /proc/cpuinfo flags
        static readonly string[] EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
            "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        [DllImport("libc")]
        static extern int statvfs(string path, byte[] buf);

        internal static string VolumeSerial(string root)
        {
            byte[] buf = new byte[256]; // struct statvfs: f_fsid is the 9th field, each an unsigned long before it
            return statvfs(root, buf) == 0 ? BitConverter.ToUInt32(buf, 8 * IntPtr.Size).ToString("X8") : null;
        }

        /// <summary>
        /// ProcessorId here is rebuilt from /proc/cpuinfo text, one instance per distinct physical
        /// id, rather than read from the processor.
        /// </summary>
        internal static List<ManagementBaseObject> Processors()
        {
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            HashSet<string> sockets = new HashSet<string>();
            foreach (string block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, string> cpu = new Dictionary<string, string>();
                foreach (string line in block.Split('\n'))
                    if (line.IndexOf(':') > 0)
                        cpu[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                string socket;
                cpu.TryGetValue("physical id", out socket);
                if (!(cpu.ContainsKey("cpu family") || cpu.ContainsKey("CPU implementer")) || !sockets.Add(socket ?? ""))
                    continue; // one instance per processor package, as Win32_Processor has
                string id;
                if (cpu.ContainsKey("cpu family"))
                {
                    int family = int.Parse(cpu["cpu family"]), model = int.Parse(cpu["model"]), stepping = int.Parse(cpu["stepping"]);
                    uint eax = (uint)(stepping | (model & 0xF) << 4 | Math.Min(family, 15) << 8 | (model >> 4) << 16 | Math.Max(family - 15, 0) << 20), edx = 0;
                    string[] flags = cpu["flags"].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int bit = 0; bit < 32; bit++)
                        if (Array.IndexOf(flags, EdxFlags[bit]) >= 0) edx |= 1u << bit;
                    id = edx.ToString("X8") + eax.ToString("X8");
                }
                else
                    id = (Convert.ToUInt32(cpu["CPU implementer"], 16) << 24 | Convert.ToUInt32(cpu["CPU variant"], 16) << 20 | 0xFu << 16
                        | Convert.ToUInt32(cpu["CPU part"], 16) << 4 | Convert.ToUInt32(cpu["CPU revision"])).ToString("X8");
                ManagementObject processor = new ManagementObject();
                processor.properties["ProcessorId"] = id;
                result.Add(processor);
            }
            return result;
        }

        internal static List<ManagementBaseObject> ComputerSystemProducts()
        {
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            if (File.Exists("/sys/class/dmi/id/product_uuid"))
            {
                ManagementObject product = new ManagementObject();
                product.properties["UUID"] = File.ReadAllText("/sys/class/dmi/id/product_uuid").Trim().ToUpperInvariant();
                result.Add(product);
            }
            return result;
        }
    }
}
