// Stand-in for UPNPLib, the COM interop of Windows' UPnP device finder, with only the members
// connect.cs calls. The devices on the network are those of the UPnP device description documents
// that the host file's "upnp" lines name, embedded devices included.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Stubs;

namespace UPNPLib
{
    public interface IUPnPDevice
    {
        string FriendlyName { get; }
        string PresentationURL { get; }
        string UniqueDeviceName { get; }
    }

    public interface UPnPDevice : IUPnPDevice
    {
    }

    public interface UPnPDevices : IEnumerable
    {
        int Count { get; }
    }

    public class UPnPDeviceClass : UPnPDevice
    {
        public string FriendlyName { get; internal set; } = "";
        public string PresentationURL { get; internal set; } = "";
        public string UniqueDeviceName { get; internal set; } = "";
        internal string DeviceType = "";
    }

    public class UPnPDevicesClass : List<UPnPDevice>, UPnPDevices
    {
    }

    public class UPnPDeviceFinderClass
    {
        /// <summary>Every device whose deviceType is the given type; the search is always synchronous.</summary>
        public UPnPDevices FindByType(string type, int flags)
        {
            UPnPDevicesClass found = new UPnPDevicesClass();
            found.AddRange(Devices().Where(d => d.DeviceType.Equals(type)));
            return found;
        }

        /// <summary>The device of that UDN, or null when none has it.</summary>
        public UPnPDevice FindByUDN(string udn)
        {
            return Devices().FirstOrDefault(d => d.UniqueDeviceName.Equals(udn));
        }

        private static IEnumerable<UPnPDeviceClass> Devices()
        {
            return HostFile.Entries("upnp", 1)
                .SelectMany(entry => XDocument.Load(HostFile.PathOf(entry[0])).Descendants().Where(e => e.Name.LocalName.Equals("device")))
                .Select(device => new UPnPDeviceClass
                {
                    DeviceType = Field(device, "deviceType"),
                    FriendlyName = Field(device, "friendlyName"),
                    UniqueDeviceName = Field(device, "UDN"),
                    PresentationURL = Field(device, "presentationURL")
                });
        }

        private static string Field(XElement device, string name)
        {
            XElement field = device.Elements().FirstOrDefault(e => e.Name.LocalName.Equals(name));
            return field == null ? "" : field.Value.Trim();
        }
    }
}
