using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xunit;

// The stand-ins' device is shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UtilityTools.Tests
{
    /// <summary>Writes the stand-ins' host file for one test and points STANDIN_HOST at it.</summary>
    internal static class Host
    {
        // The stand-ins of netsh.exe and cmd.exe are started from PATH, as on Windows.
        static Host()
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>An interface of this machine that has an IPv4 address, loopback left out.</summary>
        public static readonly NetworkInterface Adapter = NetworkInterface.GetAllNetworkInterfaces().First(n =>
            n.NetworkInterfaceType != NetworkInterfaceType.Loopback
            && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));

        /// <summary>The GUID of the adapter that the last host file has.</summary>
        public static Guid AdapterGuid { get; private set; }

        /// <summary>
        /// Writes the lines after one adapter line of a new GUID, so that each test has a device
        /// of its own, and returns the host file's folder.
        /// </summary>
        public static string Write(params string[] lines)
        {
            return WriteAdapter("Disconnected", lines);
        }

        public static string WriteAdapter(string adapterState, params string[] lines)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "host.txt");
            AdapterGuid = Guid.NewGuid();
            File.WriteAllLines(file, new[] { "adapter\t" + Adapter.Name + "\t" + AdapterGuid + "\t" + adapterState }.Concat(lines));
            Environment.SetEnvironmentVariable("STANDIN_HOST", file);
            return folder;
        }

        public static string Network(string ssid, string authentication, string cipher, string key, string signal = "80", string rssi = "-52")
        {
            return string.Join("\t", "network", ssid, authentication, cipher, "00:11:22:33:44:55", signal, rssi, key);
        }
    }
}
