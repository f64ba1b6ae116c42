/*
 * Tests for connect's wireless calls: scanning networks into labelled slots, connecting by a scan
 * label or by SSID and security name, and reading the connection's status. Each test writes a host
 * file with a new adapter GUID, so it starts on a disconnected device holding no profiles. A
 * connection succeeds only when the profile's SSID bytes, authentication, encryption and key all
 * match one network line.
 */
using System;
using Xunit;

namespace UtilityTools.Tests
{
    public class WifiTests
    {
        /// <summary>One network of each security, then a repeated SSID, a hidden one and an open one.</summary>
        private static void WriteEveryKindOfNetwork()
        {
            // Five security pairings, then Home again, a network with an empty SSID and an open
            // Cafe with an empty key; every signal is the default.
            Host.Write(
                Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key"),
                Host.Network("Old", "WPA_PSK", "TKIP", "wpa-key"),
                Host.Network("Mixed", "WPA_PSK", "CCMP", "mixed-key"),
                Host.Network("Legacy", "RSNA_PSK", "TKIP", "legacy-key"),
                Host.Network("Wep", "IEEE80211_Open", "WEP", "12345"),
                Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key"),
                Host.Network("", "RSNA_PSK", "CCMP", "hidden-key"),
                Host.Network("Cafe", "IEEE80211_Open", "None", ""));
        }

        [Fact]
        public void WirelessScanMapsEachSecurityOntoItsConnTypeAndSkipsRepeatedAndHiddenSsids()
        {
            WriteEveryKindOfNetwork();

            // Each authentication and cipher pair maps to a label. RSNA_PSK with CCMP gives WPA2,
            // WPA_PSK with TKIP gives WPA, and the two mixed pairs get a trailing dot. The
            // repeated Home and the empty SSID are dropped, which leaves two of the eight slots
            // empty.
            Assert.Equal(new[]
            {
                "WPA2   :   Home", "WPA   :   Old", "WPA.   :   Mixed", "WPA2.   :   Legacy",
                "WEP   :   Wep", "None   :   Cafe", "", ""
            }, connect.WirelessScan(8));
        }

        [Fact]
        public void WirelessScanKeepsTheLastSlotForNetworksBeyondScanNum()
        {
            WriteEveryKindOfNetwork();

            // Two slots for six networks: the first holds Home, and the last ends up with the last
            // network listed, Cafe.
            Assert.Equal(new[] { "WPA2   :   Home", "None   :   Cafe" }, connect.WirelessScan(2));
        }

        [Fact]
        public void WirelessScanSkipsAnAdapterThatIsNotReady()
        {
            // A NotReady adapter is passed over, so the scan stays empty and no adapter ID is
            // reported.
            Host.WriteAdapter("NotReady", Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key"));

            Assert.Equal(new[] { "", "" }, connect.WirelessScan(2));
            Assert.Equal("", connect.getWlanId());
        }

        [Theory]
        [InlineData("Home", "wpa2-key")]
        [InlineData("Old", "wpa-key")]
        [InlineData("Mixed", "mixed-key")]
        [InlineData("Legacy", "legacy-key")]
        [InlineData("Wep", "12345")]
        [InlineData("Cafe", "")]
        public void LabelConnectConnectsToEachScannedNetworkWithItsKey(string ssid, string key)
        {
            WriteEveryKindOfNetwork();

            // getWiDriveSignal finds the scan label for the SSID, and labelConnect connects from
            // that label and the key alone.
            connect.labelConnect(connect.getWiDriveSignal(connect.WirelessScan(8), ssid), key);

            Assert.Equal(ssid, connect.getWifiConnectionSsid());
            Assert.Equal("Connected", connect.getWifiConnectionState());
        }

        [Fact]
        public void LabelConnectWithAWrongKeyLeavesTheInterfaceUnconnected()
        {
            WriteEveryKindOfNetwork();

            // The wrong key leaves the interface disconnected, and the status calls then give
            // empty strings rather than throwing.
            connect.labelConnect("WPA2   :   Home", "wrong-key");

            Assert.Equal("", connect.getWifiConnectionSsid());
            Assert.Equal("", connect.getWifiConnectionState());
        }

        [Fact]
        public void LabelConnectWithAnUnknownConnTypeThrows()
        {
            WriteEveryKindOfNetwork();

            // WPA3 is not a label the scan produces; the call must throw and leave nothing
            // connected.
            Assert.ThrowsAny<Exception>(() => connect.labelConnect("WPA3   :   Home", "wpa2-key"));
            Assert.Equal("", connect.getWifiConnectionSsid());
        }

        [Theory]
        [InlineData("WPA2", true)]
        [InlineData("WPA", false)]
        public void SsidConnectConnectsOnlyWithTheNetworksSecurity(string connType, bool connected)
        {
            WriteEveryKindOfNetwork();

            // Home is RSNA_PSK, which accepts only WPA2PSK authentication, so only the WPA2
            // security name connects.
            connect.ssidConnect("Home", connType, "wpa2-key");

            Assert.Equal(connected ? "Home" : "", connect.getWifiConnectionSsid());
        }

        [Fact]
        public void SsidConnectWithSharedWepConnectsToASharedKeyNetwork()
        {
            Host.Write(Host.Network("Shared", "IEEE80211_SharedKey", "WEP", "12345"));

            // A shared-key network accepts open or shared authentication, and WEP. is the security
            // name tried against it.
            connect.ssidConnect("Shared", "WEP.", "12345");

            Assert.Equal("Connected", connect.getWifiConnectionState());
        }

        [Fact]
        public void BothConnectsConnectWhenTheSsidAndKeyHoldAmpersandAndLessThan()
        {
            // The ampersand and less-than must be escaped in the profile XML, or parsing it
            // throws, and they must read back unescaped.
            string network = Host.Network("AT&T <Guest>", "RSNA_PSK", "CCMP", "fish&chips<3");
            Host.Write(network);
            connect.labelConnect("WPA2   :   AT&T <Guest>", "fish&chips<3");
            Assert.Equal("AT&T <Guest>", connect.getWifiConnectionSsid());

            // Rewriting gives a new device, so the second connect is checked on its own.
            Host.Write(network);
            connect.ssidConnect("AT&T <Guest>", "WPA2", "fish&chips<3");
            Assert.Equal("AT&T <Guest>", connect.getWifiConnectionSsid());
        }

        [Fact]
        public void BothConnectsConnectToANonAsciiSsid()
        {
            // Networks are matched on UTF-8 bytes, and é takes two of them, so Café is five bytes
            // long.
            string network = Host.Network("Café", "RSNA_PSK", "CCMP", "crème");
            Host.Write(network);
            connect.labelConnect(connect.getWiDriveSignal(connect.WirelessScan(2), "Café"), "crème");
            Assert.Equal("Café", connect.getWifiConnectionSsid());

            Host.Write(network);
            connect.ssidConnect("Café", "WPA2", "crème");
            Assert.Equal("Café", connect.getWifiConnectionSsid());
        }

        [Fact]
        public void StatusCallsReportTheAdapterOnlyOnceConnected()
        {
            WriteEveryKindOfNetwork();

            // The adapter ID is reported even while disconnected; every other status is empty or
            // zero until a connection exists.
            Assert.Equal(Host.AdapterGuid.ToString(), connect.getWlanId());
            Assert.Equal("", connect.getWifiConnectionSsid());
            Assert.Equal("", connect.getWifiConnectionState());
            Assert.Equal("", connect.getWirelessAdapterName());
            Assert.Equal("", connect.getWirelessInterfaceName());
            Assert.Equal(0, connect.getWirelessSpeed());

            connect.ssidConnect("Home", "WPA2", "wpa2-key");

            Assert.Equal(Host.AdapterGuid.ToString(), connect.getWlanId());
            Assert.Equal("Home", connect.getWifiConnectionSsid());
            Assert.Equal("Connected", connect.getWifiConnectionState());
            // After connecting, the name, description and speed are the ones .NET reports for the
            // host file's adapter.
            Assert.Equal(Host.Adapter.Name, connect.getWirelessAdapterName());
            Assert.Equal(Host.Adapter.Description, connect.getWirelessInterfaceName());
            Assert.Equal(Host.Adapter.Speed, connect.getWirelessSpeed());
        }

        [Fact]
        public void ScanResultHelpersFindAndCountTheScannedNetworks()
        {
            WriteEveryKindOfNetwork();
            string[] scan = connect.WirelessScan(10);

            // Six of ten slots: the eight lines less the repeated Home and the empty SSID.
            Assert.Equal(6, connect.getWlanNum(scan));
            Assert.True(connect.isWiDriveSignal(scan, "Legacy"));
            Assert.False(connect.isWiDriveSignal(scan, "Elsewhere"));
            Assert.Equal("WPA2.   :   Legacy", connect.getWiDriveSignal(scan, "Legacy"));
            Assert.Equal("", connect.getWiDriveSignal(scan, "Elsewhere"));
        }

        [Fact]
        public void PingAnswersForLoopbackAndNotForAnUnresolvableName()
        {
            Assert.True(connect.Ping("127.0.0.1", 1000));
            // A name under the reserved .invalid domain never resolves, so Ping must return false
            // instead of throwing.
            Assert.False(connect.Ping("no-such-host.invalid", 1000));
        }
    }
}
