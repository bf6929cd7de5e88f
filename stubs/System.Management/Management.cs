// Stand-in for the WMI classes of System.Management (which throw off Windows), reading this machine's /proc and /sys.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Intrinsics.X86;

namespace System.Management
{
    // These hold no WMI handles here, so Dispose has nothing to release.
    public class ManagementBaseObject : IDisposable
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        // A value the machine does not have is null, as WMI gives it.
        public object this[string propertyName] => _properties.TryGetValue(propertyName, out var value) ? value : null;

        public void Dispose() { }
    }

    public class ManagementObjectCollection : List<ManagementBaseObject>, IDisposable
    {
        public void Dispose() { }
    }

    public class ManagementClass : IDisposable
    {
        private const string Dmi = "/sys/class/dmi/id/";
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public void Dispose() { }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new ManagementObjectCollection();
            switch (_path)
            {
                case "Win32_Processor":
                    // One instance per physical package, described by its first logical processor.
                    foreach (var cpu in CpuInfo().GroupBy(b => b.GetValueOrDefault("physical id")).Select(g => g.First()))
                    {
                        var maxKHz = Read("/sys/devices/system/cpu/cpu" + cpu.GetValueOrDefault("processor") + "/cpufreq/cpuinfo_max_freq");
                        instances.Add(new ManagementBaseObject(new Dictionary<string, object>
                        {
                            ["UniqueId"] = null,
                            // WMI's ProcessorId is EDX then EAX of CPUID leaf 1; there is no CPUID off x86.
                            ["ProcessorId"] = X86Base.IsSupported ? Leaf1() : null,
                            ["Name"] = cpu.GetValueOrDefault("model name"),
                            ["Manufacturer"] = cpu.GetValueOrDefault("vendor_id"),
                            ["MaxClockSpeed"] = maxKHz == null ? null : (object)(uint)(long.Parse(maxKHz) / 1000),
                        }));
                    }
                    break;
                case "Win32_BaseBoard":
                    if (Directory.Exists(Dmi))
                        instances.Add(new ManagementBaseObject(new Dictionary<string, object>
                        {
                            ["Model"] = null,
                            ["Manufacturer"] = Read(Dmi + "board_vendor"),
                            ["Name"] = Read(Dmi + "board_name"),
                            ["SerialNumber"] = Read(Dmi + "board_serial"),
                        }));
                    break;
                default:
                    throw new ArgumentException("Unknown WMI class " + _path);
            }
            return instances;
        }

        private static string Leaf1()
        {
            var (eax, _, _, edx) = X86Base.CpuId(1, 0);
            return edx.ToString("X8") + eax.ToString("X8");
        }

        // The blocks of /proc/cpuinfo, one per logical processor, as name/value pairs.
        private static IEnumerable<Dictionary<string, string>> CpuInfo() =>
            File.ReadAllText("/proc/cpuinfo").Split("\n\n", StringSplitOptions.RemoveEmptyEntries)
                .Select(block => block.Split('\n').Where(l => l.Contains(':'))
                    .GroupBy(l => l.Substring(0, l.IndexOf(':')).Trim())
                    .ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(':') + 1).Trim()));

        // A file that is missing, unreadable or empty gives null.
        private static string Read(string file)
        {
            try
            {
                var text = File.ReadAllText(file).Trim();
                return text.Length == 0 ? null : text;
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }
    }
}
