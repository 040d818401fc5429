// Stand-in for WMI (System.Management), which Mono does not implement. Answers the queries the
// suite runs: "SELECT * From Win32_LogicalDisk" (folder control) from the drives the runtime
// reports (DriveInfo), Name and DriveType carrying the same values as the Win32_LogicalDisk class;
// "SELECT UUID FROM Win32_ComputerSystemProduct" (trial fingerprint) from the firmware's UUID.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            if (query.IndexOf("Win32_ComputerSystemProduct", StringComparison.OrdinalIgnoreCase) >= 0)
                return new ManagementObjectCollection(Machine.ComputerSystemProducts());
            if (query.IndexOf("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase) < 0)
                throw new ManagementException("Invalid class");

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                ManagementBaseObject disk = new ManagementObject();
                // Windows names a logical disk "C:", without the separator
                disk.properties["Name"] = drive.Name.Length > 1 ? drive.Name.TrimEnd('\\', '/') : drive.Name;
                disk.properties["DriveType"] = (uint)drive.DriveType;
                result.Add(disk);
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>
    {
        readonly List<ManagementBaseObject> items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            this.items = items;
        }

        public IEnumerator<ManagementBaseObject> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(this); } }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }
}
