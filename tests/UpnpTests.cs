/*
 * Tests for connect's UPnP scans. Two device description documents are written beside the host
 * file, one nesting two embedded devices and one in a subfolder, and then searched by type and by
 * UDN.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace UtilityTools.Tests
{
    public class UpnpTests
    {
        private const string Basic = "urn:schemas-upnp-org:device:Basic:1";
        private const string Printer = "urn:schemas-upnp-org:device:Printer:1";

        /// <summary>
        /// Embedded devices go inside a deviceList. The finder reads each field only from a
        /// device's direct children, so a parent never takes an embedded device's name or URL.
        /// </summary>
        private static string Device(string type, string name, string udn, string url, string embedded = "")
        {
            return "<device><deviceType>" + type + "</deviceType><friendlyName>" + name + "</friendlyName><UDN>" + udn
                + "</UDN><presentationURL>" + url + "</presentationURL>"
                + (embedded.Length > 0 ? "<deviceList>" + embedded + "</deviceList>" : "") + "</device>";
        }

        /// <summary>A camera with an embedded printer and an embedded basic device, and a second basic device.</summary>
        private static void WriteDevices()
        {
            // The upnp paths are relative to the host file's folder, and docs/hub.xml checks that
            // a subfolder resolves too.
            string folder = Host.Write("upnp\tcamera.xml", "upnp\tdocs/hub.xml");
            File.WriteAllText(Path.Combine(folder, "camera.xml"), "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\">"
                + Device(Basic, "Camera", "uuid:camera", "http://127.0.0.1/camera",
                    Device(Printer, "Printer", "uuid:printer", "http://127.0.0.1/printer")
                    + Device(Basic, "Lens", "uuid:lens", "http://127.0.0.1/lens"))
                + "</root>");
            Directory.CreateDirectory(Path.Combine(folder, "docs"));
            File.WriteAllText(Path.Combine(folder, "docs", "hub.xml"), "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\">"
                + Device(Basic, "Hub", "uuid:hub", "http://127.0.0.1/hub") + "</root>");
        }

        [Fact]
        public void UpnpScanListsEveryBasicDeviceEmbeddedOnesToo()
        {
            WriteDevices();

            // Devices come in document order and only Basic ones are listed, so the embedded
            // Printer is skipped; three devices in four slots leave one slot empty.
            Assert.Equal(new[]
            {
                "Camera ,   http://127.0.0.1/camera", "Lens ,   http://127.0.0.1/lens", "Hub ,   http://127.0.0.1/hub", ""
            }, connect.UpnpScan(4));
        }

        [Fact]
        public void UpnpScanOfATypeListsOnlyThatType()
        {
            WriteDevices();

            // Given a type, only the embedded Printer matches, and the second slot stays empty.
            Assert.Equal(new[] { "Printer ,   http://127.0.0.1/printer", "" }, connect.UpnpScan(2, Printer));
        }

        [Fact]
        public void UpnpScanInClassGivesEachBasicDevicesNameAddressAndUdn()
        {
            WriteDevices();

            // Each entry's ip field holds the presentation URL; three Basic devices fill the three
            // slots exactly.
            Assert.Equal(new[] { "Camera|http://127.0.0.1/camera|uuid:camera", "Lens|http://127.0.0.1/lens|uuid:lens", "Hub|http://127.0.0.1/hub|uuid:hub" },
                connect.UpnpScanInClass(3).Select(d => d.name + "|" + d.ip + "|" + d.uuid));
        }

        [Fact]
        public void UpnpScanByUdnFindsEmbeddedDevicesAndGivesEmptyForAnUnknownOne()
        {
            WriteDevices();

            // Lookup by UDN reaches the embedded Printer even though the plain scan skips its
            // type.
            Assert.Equal("Printer ,   http://127.0.0.1/printer", connect.UpnpScan("uuid:printer"));
            Assert.Equal("", connect.UpnpScan("uuid:nothing"));
        }
    }
}
