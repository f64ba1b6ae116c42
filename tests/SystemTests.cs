/*
 * Tests for connect's WMI signal query, service start and stop, and registry flag update. Each
 * test writes its own host file, and the registry case works on a key of its own under
 * HKEY_CURRENT_USER.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;
using Xunit;

namespace UtilityTools.Tests
{
    /// <summary>The calls through WMI, the Service Control Manager and the registry.</summary>
    public class SystemTests
    {
        [Fact]
        public void GetWIFISignalStrengthGivesTheConnectedNetworksRssi()
        {
            Host.Write(Host.Network("Home", "RSNA_PSK", "CCMP", "wpa2-key", rssi: "-61"), Host.Network("Cafe", "IEEE80211_Open", "None", "", rssi: "-40"));
            // Before any connect the adapter has no network, so WMI reports it inactive and the
            // expected signal is empty.
            Assert.Equal("", connect.GetWIFISignalStrength(Host.Adapter.Description));

            connect.ssidConnect("Home", "WPA2", "wpa2-key");

            // Once connected, the interface name is the adapter's description, which WMI uses as
            // the instance name. The value is Home's RSSI, not Cafe's.
            Assert.Equal("-61", connect.GetWIFISignalStrength(connect.getWirelessInterfaceName()));
            Assert.Equal("", connect.GetWIFISignalStrength("no-such-adapter"));
        }

        [Fact]
        public void StartAndStopServiceChangeItsStatusAndStoppingAStoppedOneThrows()
        {
            string name = "Spooler";
            Host.Write("service\tSpooler\tStopped");

            connect.StartService(name);
            // A new controller is read each time because a controller keeps the status it first
            // read until Refresh.
            Assert.Equal(ServiceControllerStatus.Running, new ServiceController(name).Status);

            connect.StopService(name);
            Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController(name).Status);
            // Stop throws when the service is already stopped, and the test expects that exception
            // to pass through.
            Assert.Throws<InvalidOperationException>(() => connect.StopService(name));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SetRegAddsTheWzcFlagsToControlFlagsAndLeavesWzcsvcRunning(bool byInterface)
        {
            Host.Write("service\tWZCSVC\tStopped");
            string guid = Host.AdapterGuid.ToString();
            // The key is named by this run's fresh adapter GUID, and its subkey, that GUID in
            // braces, holds ControlFlags.
            string path = @"Software\UtilityToolsTests\" + guid;
            Registry.CurrentUser.CreateSubKey(path + @"\{" + guid + "}").SetValue("ControlFlags", 0x10001);
            try
            {
                if (byInterface)
                    connect.SetReg(Registry.CurrentUser.OpenSubKey(path), new NativeWifi.WlanClient().Interfaces[0]);
                else
                    connect.SetReg(Registry.CurrentUser.OpenSubKey(path), guid);

                // 0x18003 is the starting 0x10001 with the bits 0x8002 added, so the flags already
                // set must be kept.
                Assert.Equal(0x18003, Registry.CurrentUser.OpenSubKey(path + @"\{" + guid + "}").GetValue("ControlFlags"));
                Assert.Equal(ServiceControllerStatus.Running, new ServiceController("WZCSVC").Status);
            }
            finally
            {
                // The key is deleted in finally so that a failed assertion leaves no key behind.
                Registry.CurrentUser.DeleteSubKeyTree(path);
            }
        }
    }
}
