// Stand-in for WMI (System.Management), which Mono does not have on Linux, with only the members
// connect.cs calls. It answers the one query connect.cs sends, for the received signal strength
// of the host file's adapters, from the wireless device of the NativeWifi stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NativeWifi;

namespace System.Management
{
    public class ManagementScope
    {
        internal readonly string Path;

        public ManagementScope(string path)
        {
            Path = path;
        }
    }

    public class ObjectQuery
    {
        internal readonly string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObjectSearcher
    {
        private static readonly Regex signalQuery = new Regex(
            @"^SELECT \* FROM MSNdis_80211_ReceivedSignalStrength WHERE InstanceName\s*=\s*""((?:[^""\\]|\\.)*)""$", RegexOptions.IgnoreCase);

        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        /// <summary>
        /// One object for each adapter whose instance name, its network interface's description,
        /// is the one asked for: Active while it is connected, with the RSSI of its network.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match match = signalQuery.Match(query.QueryString.Trim());
            if (!scope.Path.Equals(@"root\wmi", StringComparison.OrdinalIgnoreCase) || !match.Success)
                throw new ArgumentException("The stand-in answers only the received signal strength query in root\\wmi.");
            string instanceName = Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1");

            ManagementObjectCollection found = new ManagementObjectCollection();
            found.AddRange(new WlanClient().Interfaces
                .Where(i => i.NetworkInterface != null && i.NetworkInterface.Description.Equals(instanceName))
                .Select(i => new ManagementObject(new Dictionary<string, object>
                {
                    { "Active", i.ConnectedNetwork != null },
                    { "Ndis80211ReceivedSignalStrength", i.ConnectedNetwork == null ? 0 : int.Parse(i.ConnectedNetwork[5]) }
                })));
            return found;
        }
    }
}
