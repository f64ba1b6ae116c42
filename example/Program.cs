// Example: scans for networks, connects to the SSID and key given on the command line, prints the
// connection, and lists the UPnP devices found.
using System;
using UtilityTools;

class Program
{
    static void Main(string[] args)
    {
        string[] networks = connect.WirelessScan(10);
        Console.WriteLine("Networks in range: " + connect.getWlanNum(networks));
        foreach (string network in networks)
            if (network.Length > 0)
                Console.WriteLine("  " + network);

        string entry = connect.getWiDriveSignal(networks, args[0]);
        if (entry.Length > 0)
            connect.labelConnect(entry, args[1]);
        Console.WriteLine("Connected to: " + connect.getWifiConnectionSsid());
        Console.WriteLine("State: " + connect.getWifiConnectionState());

        Console.WriteLine("UPnP devices:");
        foreach (string device in connect.UpnpScan(10))
            if (device.Length > 0)
                Console.WriteLine("  " + device);
    }
}
