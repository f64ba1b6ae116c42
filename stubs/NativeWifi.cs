// Stand-in for the Managed Wifi API (NativeWifi) over Windows' wlanapi.dll, with only the members
// connect.cs calls. The wireless device is the host file's: its "adapter" lines are the interfaces
// and its "network" lines the networks in range. Profiles and connections belong to the device, so
// every WlanClient of the process sees them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Xml.Linq;
using Stubs;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState { NotReady, Connected, Disconnected }
        public enum Dot11CipherAlgorithm { None, WEP, TKIP, CCMP }
        public enum Dot11AuthAlgorithm { IEEE80211_Open, IEEE80211_SharedKey, WPA_PSK, RSNA_PSK }
        public enum WlanProfileFlags { AllUser }
        public enum WlanConnectionMode { Profile }
        public enum Dot11BssType { Any }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
            public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
            public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public string profileName;
        }
    }

    public class WlanClient
    {
        private static readonly Dictionary<Guid, WlanInterface> devices = new Dictionary<Guid, WlanInterface>();

        /// <summary>The host file's adapters; one that was seen before keeps its state.</summary>
        public WlanInterface[] Interfaces
        {
            get
            {
                return HostFile.Entries("adapter", 3).Select(adapter =>
                {
                    Guid guid = new Guid(adapter[1]);
                    WlanInterface wlanIface;
                    if (!devices.TryGetValue(guid, out wlanIface))
                        devices[guid] = wlanIface = new WlanInterface(adapter[0], guid,
                            (Wlan.WlanInterfaceState)Enum.Parse(typeof(Wlan.WlanInterfaceState), adapter[2]));
                    return wlanIface;
                }).ToArray();
            }
        }

        public class WlanInterface
        {
            private static readonly XNamespace ns = "http://www.microsoft.com/networking/WLAN/profile/v1";

            // The profile authentications and encryptions that each network's security accepts.
            private static readonly Dictionary<string, string[]> authentications = new Dictionary<string, string[]>
            {
                { "RSNA_PSK", new[] { "WPA2PSK" } },
                { "WPA_PSK", new[] { "WPAPSK" } },
                { "IEEE80211_Open", new[] { "open", "shared" } },
                { "IEEE80211_SharedKey", new[] { "open", "shared" } }
            };
            private static readonly Dictionary<string, string> encryptions = new Dictionary<string, string>
            {
                { "CCMP", "AES" }, { "TKIP", "TKIP" }, { "WEP", "WEP" }, { "None", "none" }
            };

            private class Profile
            {
                public string Name, Authentication, Encryption, Key;
                public byte[] Ssid;
            }

            private readonly string name;
            private readonly Dictionary<string, Profile> profiles = new Dictionary<string, Profile>();
            private Wlan.WlanInterfaceState state;
            private string connectedProfile;

            internal WlanInterface(string name, Guid guid, Wlan.WlanInterfaceState state)
            {
                this.name = name;
                InterfaceGuid = guid;
                this.state = state;
            }

            public Guid InterfaceGuid { get; private set; }

            public Wlan.WlanInterfaceState InterfaceState
            {
                get { return state; }
            }

            /// <summary>This machine's network interface of the adapter's name.</summary>
            public NetworkInterface NetworkInterface
            {
                get { return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name.Equals(name)); }
            }

            /// <summary>The host file's network the interface is connected to, or null.</summary>
            internal string[] ConnectedNetwork { get; private set; }

            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    if (!state.Equals(Wlan.WlanInterfaceState.Connected))
                        throw new Win32Exception("The interface is not connected.");
                    return new Wlan.WlanConnectionAttributes { isState = state, profileName = connectedProfile };
                }
            }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                return Networks().Select(n => new Wlan.WlanAvailableNetwork
                {
                    dot11Ssid = new Wlan.Dot11Ssid { SSID = Encoding.UTF8.GetBytes(n[0]), SSIDLength = (uint)Encoding.UTF8.GetByteCount(n[0]) },
                    dot11DefaultAuthAlgorithm = (Wlan.Dot11AuthAlgorithm)Enum.Parse(typeof(Wlan.Dot11AuthAlgorithm), n[1]),
                    dot11DefaultCipherAlgorithm = (Wlan.Dot11CipherAlgorithm)Enum.Parse(typeof(Wlan.Dot11CipherAlgorithm), n[2])
                }).ToArray();
            }

            /// <summary>Stores the profile under its name; XML that does not parse or lacks the SSID or security throws.</summary>
            public void SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                XElement root = XDocument.Parse(profileXml).Root;
                XElement ssid = root.Element(ns + "SSIDConfig")?.Element(ns + "SSID");
                XElement hex = ssid?.Element(ns + "hex");
                XElement ssidName = ssid?.Element(ns + "name");
                XElement authentication = root.Descendants(ns + "authentication").FirstOrDefault();
                XElement encryption = root.Descendants(ns + "encryption").FirstOrDefault();
                XElement keyMaterial = root.Descendants(ns + "keyMaterial").FirstOrDefault();
                if (root.Element(ns + "name") == null || (hex == null && ssidName == null) || authentication == null || encryption == null)
                    throw new ArgumentException("The profile lacks its name, SSID, authentication or encryption.");

                Profile profile = new Profile
                {
                    Name = root.Element(ns + "name").Value,
                    // Windows reads the SSID from <hex> where it is present.
                    Ssid = hex != null
                        ? Enumerable.Range(0, hex.Value.Length / 2).Select(i => Convert.ToByte(hex.Value.Substring(2 * i, 2), 16)).ToArray()
                        : Encoding.UTF8.GetBytes(ssidName.Value),
                    Authentication = authentication.Value,
                    Encryption = encryption.Value,
                    Key = keyMaterial == null ? "" : keyMaterial.Value
                };
                profiles[profile.Name] = profile;
            }

            /// <summary>
            /// Connects with a stored profile to the network in range that it names, when the
            /// security and key match; else the interface is left Disconnected.
            /// </summary>
            public void Connect(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, string profileName)
            {
                Profile profile;
                if (!profiles.TryGetValue(profileName, out profile))
                    throw new Win32Exception("No profile is named " + profileName + ".");

                ConnectedNetwork = Networks().FirstOrDefault(n => Encoding.UTF8.GetBytes(n[0]).SequenceEqual(profile.Ssid)
                    && authentications[n[1]].Contains(profile.Authentication)
                    && encryptions[n[2]].Equals(profile.Encryption)
                    && n[6].Equals(profile.Key));
                state = ConnectedNetwork == null ? Wlan.WlanInterfaceState.Disconnected : Wlan.WlanInterfaceState.Connected;
                connectedProfile = ConnectedNetwork == null ? null : profile.Name;
            }

            /// <summary>The host file's networks: SSID, authentication, cipher, BSSID, signal %, RSSI dBm, key.</summary>
            internal static List<string[]> Networks()
            {
                return HostFile.Entries("network", 7);
            }
        }
    }
}
