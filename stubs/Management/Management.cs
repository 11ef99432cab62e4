// Stand-in for System.Management (WMI), which throws NotImplementedException under Mono. It answers
// only what the program reads, from this machine's own data:
//   Win32_LogicalDisk.DeviceID="C:"    VolumeSerialNumber: the root file system's id (statvfs f_fsid)
//                                      folded to 32 bits, as 8 hex digits like a Windows volume serial.
//   Win32_NetworkAdapterConfiguration  one instance per network interface except loopback:
//                                      IPEnabled (up with an IP address) and MacAddress ("AA:BB:..").
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// One WMI instance, named by a path such as win32_logicaldisk.deviceid="C:".
    /// </summary>
    public class ManagementObject : IDisposable
    {
        private readonly string mPath;
        private Dictionary<string, object> mProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ManagementObject(string path)
        {
            mPath = path;
        }

        internal ManagementObject(Dictionary<string, object> properties)
        {
            mProperties = properties;
        }

        /// <summary>
        /// Reads the instance named by the path.
        /// </summary>
        public void Get()
        {
            Match match = Regex.Match(mPath, "^win32_logicaldisk\\.deviceid=\"([A-Za-z]):\"$", RegexOptions.IgnoreCase);
            // Only C: exists here: it is the root file system.
            if (!match.Success || match.Groups[1].Value.ToUpperInvariant() != "C")
            {
                throw new ArgumentException("Not found: " + mPath);
            }
            mProperties["DeviceID"] = "C:";
            mProperties["VolumeSerialNumber"] = rootFileSystemId().ToString("X8");
        }

        public object this[string propertyName]
        {
            get { return mProperties[propertyName]; }
        }

        public void Dispose()
        {
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int statvfs(string path, byte[] buf);

        /// <summary>
        /// f_fsid of "/" (after eight fields of pointer size in struct statvfs), folded to 32 bits.
        /// </summary>
        private static uint rootFileSystemId()
        {
            byte[] buf = new byte[256];
            if (statvfs("/", buf) != 0)
            {
                throw new InvalidOperationException("statvfs failed: " + Marshal.GetLastWin32Error());
            }
            ulong fsid = IntPtr.Size == 8 ? BitConverter.ToUInt64(buf, 64) : BitConverter.ToUInt32(buf, 32);
            return (uint)(fsid ^ (fsid >> 32));
        }
    }

    /// <summary>
    /// A WMI class; GetInstances lists its instances.
    /// </summary>
    public class ManagementClass
    {
        private readonly string mPath;

        public ManagementClass(string path)
        {
            mPath = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (!mPath.Equals("Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Not found: " + mPath);
            }
            List<ManagementObject> instances = new List<ManagementObject>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                bool ipEnabled = adapter.OperationalStatus == OperationalStatus.Up && adapter.GetIPProperties().UnicastAddresses.Any(
                    a => a.Address.AddressFamily == AddressFamily.InterNetwork || a.Address.AddressFamily == AddressFamily.InterNetworkV6);
                string mac = string.Join(":", adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                instances.Add(new ManagementObject(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "IPEnabled", ipEnabled },
                    { "MacAddress", mac },
                }));
            }
            return new ManagementObjectCollection(instances);
        }
    }

    /// <summary>
    /// The instances returned by ManagementClass.GetInstances.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> mObjects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            mObjects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return mObjects.GetEnumerator();
        }
    }
}
