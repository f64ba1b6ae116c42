/*
 * Tests for connect's Vista scan, signal and address calls. The scan and signal cases run against
 * networks written to the host file, and the address cases against this machine's own adapter as
 * .NET reports it.
 */
using System.Linq;
using System.Net.Sockets;
using Xunit;

namespace UtilityTools.Tests
{
    /// <summary>The calls that parse what netsh.exe and ipconfig print.</summary>
    public class CommandTests
    {
        private static void WriteOneNetworkOfEachSecurityAndConnect()
        {
            // Seven networks with Home listed twice, each with its own signal percentage, so a
            // signal lookup shows which line it read.
            Host.Write(
                Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key", "80"),
                Host.Network("Old", "WPA_PSK", "TKIP", "wpa-key", "31"),
                Host.Network("Mixed", "WPA_PSK", "CCMP", "mixed-key", "47"),
                Host.Network("Legacy", "RSNA_PSK", "TKIP", "legacy-key", "52"),
                Host.Network("Wep", "IEEE80211_Open", "WEP", "12345", "64"),
                Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key", "80"),
                Host.Network("Cafe", "IEEE80211_Open", "None", "", "99"));
            // Connects to Home first, so the scan that follows runs with the interface connected.
            connect.ssidConnect("Home", "WPA2", "wpa2-key");
        }

        [Fact]
        public void WirelessScanVistaGivesTheEntriesOfWirelessScanConnectedOrNot()
        {
            WriteOneNetworkOfEachSecurityAndConnect();
            string[] vista = connect.WirelessScanVista(8);

            // Six: the seven network lines less the repeated Home.
            Assert.Equal(6, connect.getWlanNum(vista));
            Assert.Equal(connect.WirelessScan(8), vista);

            // A fresh host file gets a new adapter GUID and so a disconnected device; two networks
            // in three slots leave the last slot empty.
            Host.Write(Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key"), Host.Network("Cafe", "IEEE80211_Open", "None", ""));
            Assert.Equal(new[] { "WPA2   :   Home", "None   :   Cafe", "" }, connect.WirelessScanVista(3));
        }

        [Fact]
        public void GetWIFISignalStrengthVistaGivesTheSignalOfThatSsidOnly()
        {
            WriteOneNetworkOfEachSecurityAndConnect();

            // Legacy's signal column is 52, so the expected text is that number with a percent
            // sign; an SSID not in range gives an empty string.
            Assert.Equal("52%", connect.GetWIFISignalStrength_Vista(Host.Adapter.Name, "Legacy"));
            Assert.Equal("", connect.GetWIFISignalStrength_Vista(Host.Adapter.Name, "Elsewhere"));
        }

        [Fact]
        public void AdapterAndGatewayAddressesComeFromIpconfig()
        {
            var properties = Host.Adapter.GetIPProperties();
            // The expected values come from .NET's view of the same adapter: its first IPv4
            // address, and its first IPv4 gateway or empty when it has none.
            string address = properties.UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString();
            string gateway = properties.GatewayAddresses.Select(g => g.Address).Where(a => a.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.ToString()).FirstOrDefault() ?? "";

            Assert.Equal(address, connect.getAdapterIpAddress(Host.Adapter.Name));
            Assert.Equal(gateway, connect.getGatewayIpAddress(Host.Adapter.Name));
            // An adapter name that matches nothing gives empty strings, not an exception.
            Assert.Equal("", connect.getAdapterIpAddress("no-such-adapter"));
            Assert.Equal("", connect.getGatewayIpAddress("no-such-adapter"));
        }
    }
}
