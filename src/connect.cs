/*
 * Wraps wireless, UPnP, service, registry and command-line queries on Windows as static helpers.
 * Wireless scans fill a fixed-size string array with "label   :   ssid" entries, where the label
 * is a security type such as "WPA2" or "WPA.". labelConnect splits such an entry, builds a profile
 * with GenerateProfileXML, stores it on the first ready interface and connects by profile name;
 * isWiDriveSignal, getWiDriveSignal and getWlanNum read the same arrays. WirelessScan asks the
 * WLAN API, while WirelessScanVista and GetWIFISignalStrength_Vista parse netsh output, locating
 * it by the name from getWirelessAdapterName, which the ipconfig parsers also use. Below major
 * version 6, several paths first make sure WZCSVC is running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using NativeWifi;
using System.ServiceProcess;

using UPNPLib;

namespace UtilityTools
{
    /// <summary>
    /// Holds only static members and one nested data class. The methods share no fields, so each
    /// call creates its own WlanClient, device finder or process and keeps no state between calls.
    /// </summary>
    public class connect
    {

        /// <summary>
        /// One UPnP result as filled by UpnpScanInClass. ip holds the device's presentation URL
        /// rather than a bare address, and uuid holds its unique device name, which
        /// UpnpScan(string) takes for a lookup. Every field starts as "", so an entry the scan
        /// never reached reads as empty strings rather than nulls.
        /// </summary>
        public class UpnpDevice {

            public string name = "";
            public string ip = "";
            public string uuid = ""; 

        }
        /// <summary>
        /// Builds a WLAN profile XML for the netsh/WlanSetProfile schema. connType must be one of
        /// "WPA", "WPA.", "WPA2", "WPA2.", "WEP", "WEP." or "None". Any other value returns "",
        /// which SetProfile will reject. ssidHex, the SSID bytes in hex (see GetMacStr), is written as
        /// the SSID &lt;hex&gt; element.
        /// </summary>
        private static string GenerateProfileXML(string ssid, string ssidHex, string key, string connType)
        {
            string strProfile = "";
            string _auth = "";
            string _cipher = "";
            // Escaping turns &, <, >, quotes and apostrophes into XML entities, so any SSID or key
            // yields well-formed XML. The WLAN service reads them back as the original characters,
            // so the profile name still equals the raw SSID that the callers later pass to
            // Connect. The callers build ssidHex from the unescaped SSID, so the hex element
            // carries the real bytes.
            ssid = System.Security.SecurityElement.Escape(ssid);
            key = System.Security.SecurityElement.Escape(key);

            // A trailing dot selects the other cipher for the same authentication. "WPA" is WPAPSK
            // with TKIP and "WPA." is WPAPSK with AES. "WPA2" is WPA2PSK with AES and "WPA2." is
            // WPA2PSK with TKIP. "WEP" uses open and "WEP." uses shared authentication. Both
            // scanners produce these labels from the cipher and authentication they observe.
            switch (connType)
            {
                case "WPA":
                    _auth = "WPAPSK";
                    _cipher = "TKIP";
                    string xmlWpaPsk =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                        <authentication>{4}</authentication>
                                        <encryption>{3}</encryption>
                                        <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>passPhrase</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    // In the WPA templates, {0} is the escaped SSID and fills both the profile
                    // name and the SSID name. {1} is the hex SSID, {2} the passphrase, {3} the
                    // cipher and {4} the authentication.
                    strProfile = string.Format(xmlWpaPsk, ssid, ssidHex, key, _cipher, _auth);
                    break;

                case "WPA.":
                    _auth = "WPAPSK";
                    _cipher = "AES";
                    string xmlWpaPskAes=
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                        <authentication>{4}</authentication>
                                        <encryption>{3}</encryption>
                                        <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>passPhrase</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    strProfile = string.Format(xmlWpaPskAes, ssid, ssidHex, key, _cipher, _auth);
                    break;

                case "WPA2":
                    _auth = "WPA2PSK";
                    _cipher = "AES";
                    string xmlWpa2Psk =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                        <authentication>{4}</authentication>
                                        <encryption>{3}</encryption>
                                        <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>passPhrase</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    strProfile = string.Format(xmlWpa2Psk, ssid, ssidHex, key, _cipher, _auth);
                    break;
                case "WPA2.":
                    _auth = "WPA2PSK";
                    _cipher = "TKIP";
                    string xmlWpa2PskTkip =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                        <authentication>{4}</authentication>
                                        <encryption>{3}</encryption>
                                        <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>passPhrase</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    strProfile = string.Format(xmlWpa2PskTkip, ssid, ssidHex, key, _cipher, _auth);
                    break;

                case "WEP":
                    _auth = "open";
                    _cipher = "WEP";
                    string xmlWepOpen =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                            <authentication>{3}</authentication>
                                            <encryption>WEP</encryption>
                                            <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>networkKey</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>
                                    <keyIndex>0</keyIndex>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    // The WEP templates take only four arguments. {3} is the authentication, the
                    // encryption element is fixed to WEP, and the key is stored as a networkKey at
                    // key index 0 instead of a passphrase.
                    strProfile = string.Format(xmlWepOpen, ssid, ssidHex, key, _auth);
                    break;

                case "WEP.":
                    _auth = "shared";
                    _cipher = "WEP";
                    string xmlWepShared =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                            <authentication>{3}</authentication>
                                            <encryption>WEP</encryption>
                                            <useOneX>false</useOneX>
                                    </authEncryption>
                                    <sharedKey>
                                        <keyType>networkKey</keyType>
                                        <protected>false</protected>
                                        <keyMaterial>{2}</keyMaterial>
                                    </sharedKey>
                                    <keyIndex>0</keyIndex>                                
                                </security>
                            </MSM>
                        </WLANProfile>";

                    strProfile = string.Format(xmlWepShared, ssid, ssidHex, key, _auth);
                    break;
                case "None":
                    _auth = "open";
                    _cipher = "none";
                    string xmlNone =
                      @"<?xml version=""1.0""?>
                        <WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">
                            <name>{0}</name>
                            <SSIDConfig>
                                <SSID>
                                    <hex>{1}</hex>
                                    <name>{0}</name>
                                </SSID>
                            </SSIDConfig>
                            <connectionType>ESS</connectionType>
                            <MSM>
                                <security>
                                    <authEncryption>
                                        <authentication>{4}</authentication>
                                        <encryption>{3}</encryption>
                                        <useOneX>false</useOneX>
                                    </authEncryption>
                                </security>
                            </MSM>
                        </WLANProfile>";

                    // The open template has no sharedKey element, so the key argument is passed
                    // but never appears in the output. A key supplied for a "None" network
                    // therefore has no effect.
                    strProfile = string.Format(xmlNone, ssid, ssidHex, key, _cipher, _auth);
                    break;
                // Any other label, for example a lowercase "wpa2" or a label with surrounding
                // spaces, leaves strProfile as "". The switch matches exactly and is
                // case-sensitive.
                default:
                    _auth = "open";
                    _cipher = "none";
                    break;
            }



            return strProfile;
        }
        /// <summary>
        /// Returns exactly scanNum strings. Each is "friendly name ,   presentation URL", or "" for
        /// a slot no device reached. The search is limited to the Basic:1 device type, with flags
        /// 0.
        /// </summary>
        public static string[] UpnpScan(int scanNum) {


            int i = 0;
            // Pre-filling with "" lets callers and getWlanNum treat every slot as a string,
            // whether or not a device was found for it.
            string[] sArr = new string[scanNum];
            for (i = 0; i < scanNum; ++i)
                sArr[i] = "";

            UPNPLib.UPnPDeviceFinderClass findClass = new UPnPDeviceFinderClass();
            UPNPLib.UPnPDevices deviceList = findClass.FindByType("urn:schemas-upnp-org:device:Basic:1",0);

            i = 0;
            foreach (UPNPLib.IUPnPDevice device in deviceList)
            {
                sArr[i] = device.FriendlyName.ToString() + " ,   " + device.PresentationURL.ToString();
                // The index stops at the last slot, so extra devices overwrite it. With scanNum 3
                // and devices A, B, C, D, the writes go to slots 0, 1, 2, 2, and the result is A,
                // B, D. With scanNum 0 the array is empty, and the first device found makes the
                // write throw out of the method.
                if (i < scanNum-1)
                    i++;
            }


            return sArr;
        
        }
        /// <summary>
        /// The result is sized by the number of devices found, not by scanNum. Every slot is first
        /// given an empty UpnpDevice, so the loop below can set fields without creating objects.
        /// </summary>
        public static UpnpDevice[] UpnpScanInClass(int scanNum)
        {


            int i = 0;
            string[] sArr = new string[scanNum];
            for (i = 0; i < scanNum; ++i)
                sArr[i] = "";

            UPNPLib.UPnPDeviceFinderClass findClass = new UPnPDeviceFinderClass();
            UPNPLib.UPnPDevices deviceList = findClass.FindByType("urn:schemas-upnp-org:device:Basic:1", 0);

            UpnpDevice[] upnpDeviceArr = new UpnpDevice[deviceList.Count];
            i = 0;
            while (i < deviceList.Count) {
                
                upnpDeviceArr[i] = new UpnpDevice();
                ++i;
            }

            i = 0;
            foreach (UPNPLib.IUPnPDevice device in deviceList)
            {
                sArr[i] = device.FriendlyName.ToString() + " ,   " + device.PresentationURL.ToString();
                upnpDeviceArr[i].ip = device.PresentationURL;
                upnpDeviceArr[i].name = device.FriendlyName;
                upnpDeviceArr[i].uuid = device.UniqueDeviceName;
                // As in UpnpScan, the index is capped at scanNum - 1. With 5 devices and scanNum
                // 2, devices 2 to 5 all write slot 1, which ends up holding the fifth device,
                // while slots 2 to 4 keep their empty objects. With scanNum 0 the write into the
                // empty string array throws.
                if (i < scanNum - 1)
                    i++;
            }


            return upnpDeviceArr;

        }
        /// <summary>
        /// FindByUDN runs outside the try, so a failure during the lookup reaches the caller. Only
        /// an error while reading the result's name and URL turns into "".
        /// </summary>
        public static string UpnpScan(string uuid)
        {


           
            UPNPLib.UPnPDeviceFinderClass findClass = new UPnPDeviceFinderClass();
            UPNPLib.UPnPDevice device = findClass.FindByUDN(uuid);
            try
            {
              
                return device.FriendlyName.ToString() + " ,   " + device.PresentationURL.ToString();
            }
            catch {
                return "";
            }

        }
        /// <summary>
        /// Follows the same slot rules as UpnpScan(int), but the device type URN comes from the
        /// caller instead of being fixed to Basic:1.
        /// </summary>
        public static string[] UpnpScan(int scanNum,string upnpType)
        {


            int i = 0;
            string[] sArr = new string[scanNum];
            for (i = 0; i < scanNum; ++i)
                sArr[i] = "";

            UPNPLib.UPnPDeviceFinderClass findClass = new UPnPDeviceFinderClass();
            UPNPLib.UPnPDevices deviceList = findClass.FindByType(upnpType, 0);

            i = 0;
            foreach (UPNPLib.IUPnPDevice device in deviceList)
            {
                sArr[i] = device.FriendlyName.ToString() + " ,   " + device.PresentationURL.ToString();
                if (i < scanNum - 1)
                    i++;
            }


            return sArr;

        }
        /// <summary>
        /// Returns scanNum strings of the form "label   :   ssid", padded with "". Entries come
        /// from every interface that is not NotReady, read through the WLAN API.
        /// </summary>
        public static string[] WirelessScan(int scanNum)
        {
            int i = 0;
            string[] sArr = new string[scanNum];
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            ServiceController WZsc;



            // Only versions before major version 6 have the legacy wireless service, WZCSVC.
            if (vs.Major < 6)
            {
                // The status is checked first, and StartService runs only when the service is not
                // Running. StartService would show its error box if asked to start a service that
                // is already running.
                WZsc = new ServiceController("WZCSVC");
                if (!WZsc.Status.Equals(ServiceControllerStatus.Running))
                    StartService("WZCSVC");

            }

            for (i = 0; i < scanNum; ++i)
                sArr[i] = "";

            try
            {

                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                    {
                        Wlan.WlanAvailableNetwork[] networks = wlanIface.GetAvailableNetworkList(0);
                        // i restarts at 0 for each interface. A second ready interface therefore
                        // writes over the first interface's entries from slot 0, and its duplicate
                        // check only looks at the entries it has written itself.
                        i = 0;
                       
                        foreach (Wlan.WlanAvailableNetwork network in networks)
                        {
                            string idStr = "";
                            // The label is built from the enum names. CCMP becomes "WPA." under
                            // WPA_PSK and "WPA2" otherwise. TKIP becomes "WPA2." under RSNA_PSK
                            // and "WPA" otherwise. Any other cipher keeps its enum name as the
                            // label, so labelConnect gets a usable profile only when that name
                            // equals a GenerateProfileXML case.
                            string cip_algorithm = network.dot11DefaultCipherAlgorithm.ToString();
                            string auth_algorithm = network.dot11DefaultAuthAlgorithm.ToString();

                            if (cip_algorithm.Equals("CCMP"))
                            {

                                if (auth_algorithm.Equals("WPA_PSK"))
                                {
                                    cip_algorithm = "WPA.";
                                }
                                else
                                {
                                    cip_algorithm = "WPA2";
                                }
                            }
                            // This test runs after the CCMP branch has already replaced the text,
                            // so no network passes through both mappings.
                            if (cip_algorithm.Equals("TKIP"))
                            {

                                if (auth_algorithm.Equals("RSNA_PSK"))
                                    cip_algorithm = "WPA2.";
                                else
                                    cip_algorithm = "WPA";
                            }
                            




                            idStr = GetStringForSSID(network.dot11Ssid);
                            // Networks with an empty SSID are skipped. An SSID already listed
                            // under any label is not added again, so an SSID seen with two
                            // security settings keeps only its first label. Once the last slot is
                            // reached, later networks overwrite it.
                            if (!isRepeatSsid(sArr, idStr, i) && idStr.Length > 0)
                            {
                                sArr[i] = cip_algorithm + "   :   " + idStr;
                                if (i < scanNum - 1)
                                {
                                    i++;
                                }

                            }
                        }
                    }
                    else
                        continue;
                }
            }
            catch
            {
                // Any exception discards partial results and returns all "" instead of throwing,
                // so the caller cannot tell a failure from an empty scan.
                i = 0;
                for (i = 0; i < scanNum; ++i)
                    sArr[i] = "";
            }


            return sArr;
        }
        /// <summary>
        /// Produces the same "label   :   ssid" array as WirelessScan, but parses it from the text
        /// of netsh "wlan show network ... mode=bssid". Below major version 6, the message box
        /// blocks until dismissed before the scan continues.
        /// </summary>
        public static string[] WirelessScanVista(int scanNum)
        {
            
            string[] sArr = new string[scanNum];


            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            ServiceController WZsc;



            if (vs.Major < 6)
            {
                MessageBox.Show("This version is for Winodws Vista. Some functions might not work well if continue. ");
                WZsc = new ServiceController("WZCSVC");
                if (!WZsc.Status.Equals(ServiceControllerStatus.Running))
                    StartService("WZCSVC");

            }

            int i = 0;
            for (i = 0; i < scanNum; ++i)
                sArr[i] = "";

            try
            {


                string adap_str = getWirelessAdapterName();
                Process pProcess = new Process();
                pProcess.StartInfo.FileName = "netsh.exe";
                // Quotes are stripped from the adapter name so it cannot close the quoted
                // interface argument early. The adapter name is empty when no interface is
                // connected, and then netsh lists the networks of every interface.
                pProcess.StartInfo.Arguments = "wlan show network " + (adap_str.Length > 0 ? "interface=\"" + adap_str.Replace("\"", "") + "\" " : "") + "mode=bssid";
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.RedirectStandardOutput = true;
                // The output is read line by line as it arrives. End of stream marks the end, and
                // the process is never waited on.
                pProcess.Start();


                char[] pair = { ':' };
                int k,
                    cnt = 0;

                string idStr = "";
                string sigStr = "";
                string authStr = "";
                string MacStr = "";
                string cipherText = "";
                string authText = "";

                // The outer loop skips lines until one contains the adapter name. With an empty
                // name every line matches, so parsing starts at the first line of output. After
                // the inner loop ends, the search resumes with the next line.
                while (!pProcess.StandardOutput.EndOfStream)
                {
                    string sLine = pProcess.StandardOutput.ReadLine();

                    if (sLine.Trim().Contains(adap_str))
                    {



                        // k counts lines read since the matched line and walks a fixed layout.
                        // Each "SSID n" line (BSSID lines excluded) forces k to 3; then 5 is
                        // authentication, 6 encryption, 7 the first BSSID and 8 the signal, and at
                        // 10 the block is stored. The loop ends early only if k reaches 3 on a
                        // line without "SSID", which can happen just three lines after the adapter
                        // line. Otherwise it runs to the end of output.
                        k = 0;
                        while (k % 11 != 3 || sLine.Contains("SSID"))
                        {

                           
                            if (sLine.Contains("SSID")&&!sLine.Contains("BSSID"))
                            {
                                k = 3;
                            
                            }
                            switch (k % 11)
                            {
                                case 3:
                                    // Splitting on ':' takes only the text between the first and
                                    // second colon. An SSID that itself contains a colon keeps
                                    // only its part before it, so "SSID 1 : a:b" gives "a".
                                    idStr = sLine.Split(pair)[1].Trim();
                                    break;

                                case 5:
                                    authText = sLine.Split(pair)[1].Trim();
                                    break;
                                case 6:
                                    cipherText = sLine.Split(pair)[1].Trim();
                                    break;

                                case 7:
                                    // A MAC line such as "BSSID 1 : 00:11:22:33:44:55" splits into
                                    // seven parts, and parts 1 to 6 are joined into
                                    // "001122334455". A line with fewer colons throws, and the
                                    // catch then clears the whole result.
                                    MacStr = sLine.Split(pair)[1].Trim() + sLine.Split(pair)[2].Trim() + sLine.Split(pair)[3].Trim() + sLine.Split(pair)[4].Trim() + sLine.Split(pair)[5].Trim() + sLine.Split(pair)[6].Trim();
                                    break;
                                case 8:
                                    sigStr = sLine.Split(pair)[1].Trim();
                                    break;

                                default:
                                    break;
                            }


                            // At k == 10 one network block is complete. The mapping tests the
                            // cipher first. For example, TKIP with "WPA-Personal" gives "WPA", and
                            // CCMP with anything else gives "WPA2".
                            if (k.Equals(10))
                            {
                                if (cipherText.Equals("WEP")) authStr = "WEP";
                                else if (cipherText.Equals("TKIP"))
                                {
                                    if (authText.Equals("WPA-Personal")) authStr = "WPA";
                                    else authStr = "WPA2.";
                                }
                                else if (cipherText.Equals("CCMP"))
                                {
                                    if (authText.Equals("WPA-Personal")) authStr = "WPA.";
                                    else authStr = "WPA2";
                                }
                                else
                                    authStr = "None";

                                string tmp_idStr = authStr + "   :   " + idStr;

                                // An entry equal to one already in the list is skipped, and the
                                // scan goes on with the next network.
                                int m = 0;
                                for (; m < cnt; ++m)
                                {
                                    if (sArr[m].Equals(tmp_idStr))
                                    {
                                        tmp_idStr = "";
                                        break;
                                    }
                                }
                                    



                                // Duplicates are found by comparing whole entries, so one SSID
                                // seen under two labels yields two entries. The label is never
                                // empty, so this length is zero only after a match has cleared the
                                // entry; an empty SSID is stored as "label   :   ".
                                if (tmp_idStr.Length > 0)
                                {
                                    sArr[cnt] = tmp_idStr;

                                    // The count stops at the last slot, so once the array is full
                                    // each new unique entry overwrites that slot.
                                    if (cnt < scanNum - 1)
                                    {
                                        cnt++;
                                    }
                                }

                                // Clearing the fields keeps a block with missing lines from
                                // inheriting the previous network's values.
                                idStr = "";
                                authStr = "";
                                MacStr = "";
                                authText = "";
                                cipherText = "";
                                sigStr = "";
                            }





                            // The next line is read at the end of each pass, so the condition and
                            // the switch see the line that belongs to the new k. At end of output
                            // the loop breaks instead of handling the last line twice.
                            if (!pProcess.StandardOutput.EndOfStream)
                            {
                                sLine = pProcess.StandardOutput.ReadLine();
                                k++;
                            }
                            else
                                break;

                            // After a block, k cycles through 11, 12 and 13. None of these is 3
                            // modulo 11 or matches a case, so lines are ignored until the next
                            // SSID line resets k to 3. Without the wrap, k would reach 14, which
                            // is 3 modulo 11, and could end the loop or parse a stray line as an
                            // SSID.
                            if (k.Equals(14))
                            {
                                k = 11;
                                continue;
                            }

                        }

                       

                    }
                }
                pProcess.Dispose();

            }
            catch
            {
                // On any error, partial results are dropped and every slot is reset to "".
                i = 0;
                for (i = 0; i < scanNum; ++i)
                    sArr[i] = "";


            }




        





            return sArr;
        }

        /// <summary>
        /// For each ready interface, and only below major version 6, this opens the WZCSVC
        /// interface list under HKLM read-only. It passes that key and the interface to SetReg,
        /// which reopens the interface subkey writable, so each interface causes a full stop and
        /// restart of the service. WlanClient errors are not caught here.
        /// </summary>
        public static void openWzcChkBox()
        {
            WlanClient client = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {
                if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                {
                   
                    OperatingSystem os = Environment.OSVersion;
                    Version vs = os.Version;
                
                    if (vs.Major < 6)
                    {
                         
                        RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\WZCSVC\Parameters\Interfaces\");
                        SetReg(rkey, wlanIface);
                        rkey.Close();

                    }
                }
            }
        }
        private static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {
            // SSIDLength bounds the decode, because the SSID buffer can be longer than the name.
            // Bytes that are not valid UTF-8 come out as replacement characters.
            return Encoding.UTF8.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        /// <summary>
        /// Compares text only with the SSID part of the first idx entries. Slots not yet written
        /// are never inspected; a padded "" would split into one element and make the [1] index
        /// throw.
        /// </summary>
        private static bool isRepeatSsid(string[] lbArr,string text,int idx)
        {
               
            char[] pair={':','\t'};
            string chk_id="";
            
            for (int i = 0; i < idx; ++i)
            {
                // Splitting on ':' or tab makes [1] the text after the label up to the next
                // separator. An SSID containing either character is cut at that point, so it never
                // equals the full text and is not counted as a repeat.
                chk_id=lbArr[i].Split(pair)[1].Trim();

                if(chk_id.Equals(text))
                return true;
            }

            return false;
        } 
        public static void StartService(string serviceName)
        {
            // WaitForStatus has no timeout, so the call blocks until the service reports Running.
            // Any error, including a start request for a service that is already running, shows a
            // warning box instead of throwing, and the caller continues either way.
            ServiceController sc = new ServiceController(serviceName);

            try
            {
                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running);
            }
            catch
            {
                MessageBox.Show("Starting " + serviceName + " failed.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        public static void StopService(string serviceName)
        {

            // Nothing here is caught, and the wait has no timeout, so a stop that fails throws to
            // the caller. SetReg calls this inside its try, so there a failure shows the error box
            // and the registry write is skipped.
            ServiceController sc = new ServiceController(serviceName);

            sc.Stop();
            sc.WaitForStatus(ServiceControllerStatus.Stopped);
        }
        
        /// <summary>
        /// ssid_str is one scan entry; for example, "WPA2   :   home" splits into encStr "WPA2" and
        /// id_s "home". Because of the break, only the first interface that is not NotReady is
        /// used. Nothing is caught, so a padded "" entry, or a profile the service rejects such as
        /// the "" from an unknown label, throws to the caller.
        /// </summary>
        public static void labelConnect(string ssid_str,string key)
        {
            WlanClient client = new WlanClient();
            Wlan.WlanAvailableNetwork[] networks;
            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {
                if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                {
                    networks = wlanIface.GetAvailableNetworkList(0);

                    char[] pair = { ':', '\t' };
                    string id_s = ssid_str.Split(pair)[1].Trim();
                    string encStr = ssid_str.Split(pair)[0].Trim();


                    string ssidHex = GetMacStr(id_s);
                    string strProfile = GenerateProfileXML(id_s, ssidHex, key, encStr);
                    // AllUser stores the profile for all users, and true overwrites any existing
                    // profile with the same name. Connect then refers to the profile by name, and
                    // GenerateProfileXML named it after the SSID, so id_s must be that same SSID.
                    wlanIface.SetProfile(Wlan.WlanProfileFlags.AllUser, strProfile, true);
                    wlanIface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, id_s);
                    break;
                }
            }

        }
        /// <summary>
        /// Takes the same steps as labelConnect, but with the SSID, label and key given separately.
        /// Any failure, including an unsupported connType whose "" profile SetProfile rejects, ends
        /// in a "Connection failed." box instead of an exception.
        /// </summary>
        public static void ssidConnect(string ssid,string connType, string key)
        {
            try
            {
                WlanClient client = new WlanClient();
                Wlan.WlanAvailableNetwork[] networks;
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                    {
                        networks = wlanIface.GetAvailableNetworkList(0);

                        string ssidHex = GetMacStr(ssid);
                        string strProfile = GenerateProfileXML(ssid, ssidHex, key, connType);
                        wlanIface.SetProfile(Wlan.WlanProfileFlags.AllUser, strProfile, true);
                        wlanIface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, ssid);
                        break;
                    }
                }
            }
            catch
            {
                MessageBox.Show("Connection failed.");
            }
        }
        /// <summary>
        /// Returns the profile name of the first Connected interface, not an SSID read from the
        /// network. For profiles created by this class the two are the same. Returns "" when
        /// nothing is connected or on any error.
        /// </summary>
        public static string getWifiConnectionSsid()
        {
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                    {

                        return wlanIface.CurrentConnection.profileName;
                    }
                }


                return "";
            }
            catch
            {
                return "";
            }

        }
        /// <summary>
        /// Picks the first interface that is merely not NotReady, so a disconnected adapter can be
        /// chosen. Any exception while reading its connection gives "".
        /// </summary>
        public static string getWifiConnectionState()
        {
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                    {

                        return wlanIface.CurrentConnection.isState.ToString();
                    }
                }


                return "";
            }
            catch
            {
                return "";
            }

        }
        

        /// <summary>
        /// Returns the connection name of the first Connected interface. WirelessScanVista,
        /// GetWIFISignalStrength_Vista and the ipconfig parsers search their output for this text.
        /// Returns "" when nothing is connected or on any error.
        /// </summary>
        public static string getWirelessAdapterName()
        {
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                    {

                        return wlanIface.NetworkInterface.Name;
                    }
                }


                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the adapter's description rather than its connection name, taken from the first
        /// Connected interface. Returns "" otherwise.
        /// </summary>
        public static string getWirelessInterfaceName()
        {
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                    {

                        return wlanIface.NetworkInterface.Description;
                    }
                }


                return "";
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// NetworkInterface.Speed is in bits per second, so a 54 Mbit/s link gives 54000000. A
        /// return of 0 means either no connected interface or an error, and the caller cannot tell
        /// which.
        /// </summary>
        public static long getWirelessSpeed()
        {
            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                    {

                        return wlanIface.NetworkInterface.Speed;
                    }
                }


                return 0;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Runs ipconfig through cmd. After the first line containing adapterName, it looks through
        /// up to seven non-blank lines for one containing "255.255", taken as the subnet mask. It
        /// returns the value on the next non-blank line. A name such as "Wi-Fi" also matches a
        /// "Wi-Fi 2" header, and the first match wins.
        /// </summary>
        public static string getGatewayIpAddress(string adapterName)
        {

           


            try
            {
                string chkstr = "";
                Process pProcess = new Process();
                pProcess.StartInfo.FileName = "cmd.exe";
                pProcess.StartInfo.Arguments = "/c ipconfig";

                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.Start();


          

                while (!pProcess.StandardOutput.EndOfStream)
                {
                    chkstr = pProcess.StandardOutput.ReadLine();
                    if (chkstr.Trim().Contains(adapterName))
                    {
                        int i = 0;
                        string outStr;
                        while (i < 7)
                        {
                            outStr = pProcess.StandardOutput.ReadLine();
                            // ReadLine returns null at the end of output, so a header near the end
                            // makes Contains throw, and the catch returns "".
                            if (outStr.Contains("255.255"))
                            {
                                outStr = pProcess.StandardOutput.ReadLine();
                                while (outStr.Trim().Length<1 && !pProcess.StandardOutput.EndOfStream)
                                   outStr = pProcess.StandardOutput.ReadLine();

                                char[] pair = { ':' };
                                pProcess.Close();
                                pProcess.Dispose();
                                // A gateway line with no ':' makes Split return one part and
                                // throw, and the catch returns "". Only the label's colon splits,
                                // so an IPv6 gateway stays whole.
                                return outStr.Split(pair, 2)[1].Trim();
                            }
                            // Blank lines do not count toward the seven. If seven non-blank lines
                            // pass without a mask, the outer loop looks for another line
                            // containing the name.
                            if(outStr.Trim().Length>0)
                                i++;
                        }
                    }

                }

                return "";

            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Returns the value of the last non-blank line before the mask line; tmpStr always holds
        /// the line read in the previous pass. The inner do-loop skips blank lines, so each of the
        /// up to seven passes looks at one non-blank line.
        /// </summary>
        public static string getAdapterIpAddress(string adapterName)
        {


            try
            {
                string chkstr = "";
                Process pProcess = new Process();
                pProcess.StartInfo.FileName = "cmd.exe";
                pProcess.StartInfo.Arguments = "/c ipconfig";
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.Start();


            
                
                while (!pProcess.StandardOutput.EndOfStream)
                {
                    chkstr = pProcess.StandardOutput.ReadLine();
                    if (chkstr.Trim().Contains(adapterName))
                    {
                        int i = 0;
                        string outStr="";
                        string tmpStr = "";
                        while (i < 7)
                        {
                            tmpStr = outStr;
                            do { outStr = pProcess.StandardOutput.ReadLine(); }
                            while (outStr.Trim().Length < 1 && !pProcess.StandardOutput.EndOfStream);


                            if (outStr.Contains("255.255"))
                            {
                               char[] pair = { ':' };
                                pProcess.Close();
                                pProcess.Dispose();
                                // Only the text between the first and second colon is returned. If
                                // the mask is the first line after the header, tmpStr is still "",
                                // the split has one part, and the catch returns "".
                                return tmpStr.Split(pair)[1].Trim();
                            }
                            i++;
                        }
                    }

                }

                return "";

            }
            catch
            {
                return "";
            }

        }
        /// <summary>
        /// Turns each byte of the name in UTF-8 into two hex digits, for example "AB" gives
        /// "4142" and "\t" gives "09".
        /// </summary>
        public static string GetMacStr(string profileName)
        {

            string ssidHex = "";
            int i = 0;
            Byte[] arr = Encoding.UTF8.GetBytes(profileName);
            for (i = 0; i < arr.Length; ++i)
            {
                // X2 writes each byte as two uppercase digits, so a multi-byte character adds two
                // digits per byte: "é" gives "C3A9". An empty name gives "".
                ssidHex += arr[i].ToString("X2");

            }
            return ssidHex;
        }

        /// <summary>
        /// The order matters. The service is started so that it can later be stopped, Refresh
        /// updates the cached status that the stop check reads, the flags are read, the service is
        /// stopped before the write, and it is started again after.
        /// </summary>
        public static void SetReg(RegistryKey rkey, string wlan_guid)
        {
            ServiceController WZsc = new ServiceController("WZCSVC");
            if (!WZsc.Status.Equals(ServiceControllerStatus.Running))
                StartService("WZCSVC");
            WZsc.Refresh();


            //READ/////////////////////////////////////////////////
            int regHex = 0;
            try
            {

                // ControlFlags is read from the interface's GUID key. If the key or value is
                // missing, the error is shown and nothing is written.
                using (RegistryKey ifKey = rkey.OpenSubKey("{" + wlan_guid + "}"))
                    regHex = (int)(ifKey.GetValue("ControlFlags"));
                // The stop happens only after a successful read, so a failed read leaves the
                // service running. The (int) cast above needs a DWORD value; any other type throws
                // into the catch.
                if (!WZsc.Status.Equals(ServiceControllerStatus.Stopped))
                    StopService("WZCSVC");
                // The OR sets bits 0x8000 and 0x0002 and keeps all other bits. For example, 0x0001
                // becomes 0x8003, and a value that already has both bits stays the same.
                if(!(regHex|0x00008002).Equals(regHex))
                    regHex = regHex|0x00008002;

            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message, "ERROR2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }




            //Write/////////////////////////////
            using (RegistryKey ifKey = rkey.OpenSubKey("{" + wlan_guid + "}", true))
                ifKey.SetValue("ControlFlags",
                    regHex);
            // Errors while reopening the key writable or setting the value are outside the try.
            // They throw to the caller with the service still stopped. On success the service is
            // restarted, and StartService reports any failure in its own box.
            StartService("WZCSVC");

        }

        /// <summary>
        /// Follows the same sequence as SetReg(RegistryKey, string). The subkey name is the
        /// interface GUID, which by default prints without braces, so the braces are added here.
        /// </summary>
        public static void SetReg(RegistryKey rkey, WlanClient.WlanInterface wlanIface)
        {
            ServiceController WZsc = new ServiceController("WZCSVC");
            if (!WZsc.Status.Equals(ServiceControllerStatus.Running))
                StartService("WZCSVC");
            WZsc.Refresh();


            //READ/////////////////////////////////////////////////
            int regHex = 0;
            try
            {

                using (RegistryKey ifKey = rkey.OpenSubKey("{" + wlanIface.InterfaceGuid + "}"))
                    regHex = (int)(ifKey.GetValue("ControlFlags"));
                if (!WZsc.Status.Equals(ServiceControllerStatus.Stopped))
                    StopService("WZCSVC");
                // This is the same bit update: 0x8000 and 0x0002 are set, and all other bits are
                // kept.
                if (!(regHex | 0x00008002).Equals(regHex))
                    regHex = regHex | 0x00008002;

            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message, "ERROR2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }




            //Write/////////////////////////////
            using (RegistryKey ifKey = rkey.OpenSubKey("{" + wlanIface.InterfaceGuid + "}", true))
                ifKey.SetValue("ControlFlags",
                    regHex);
            StartService("WZCSVC");

        }


        /// <summary>
        /// Returns the GUID of the first interface that is not NotReady, in its default form
        /// without braces, which is the form SetReg(RegistryKey, string) wraps in braces. Nothing
        /// is caught, so WlanClient errors reach the caller. Returns "" when no interface
        /// qualifies.
        /// </summary>
        public static string getWlanId()
        {

            WlanClient client = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {

                if (!wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.NotReady))
                {
                    Wlan.WlanAvailableNetwork[] networks = wlanIface.GetAvailableNetworkList(0);
                    if (wlanIface.InterfaceGuid.ToString().Length > 0)
                        return wlanIface.InterfaceGuid.ToString();
                }
            }
            return "";

        }

        /// <summary>
        /// Sends one ICMP echo, with the timeout in milliseconds. It returns true only for Success;
        /// a timeout or any other status gives false, and so does an exception such as an
        /// unresolvable host name.
        /// </summary>
        public static Boolean Ping(string hostname, int timeout)
        {
            try
            {
                System.Net.NetworkInformation.Ping myPing = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingReply reply;
                reply = myPing.Send(hostname, timeout);

                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static string GetWIFISignalStrength(string wlanInterfaceName)
        {

            try
            {

                // Backslashes are doubled before quotes are escaped, so the backslashes added for
                // quotes are not doubled again. The name stays inside the WQL string literal. A
                // null name becomes "".
                string safeName = (wlanInterfaceName ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
                string query = "SELECT * FROM MSNdis_80211_ReceivedSignalStrength Where InstanceName =  \"" + safeName + "\"";

                ObjectQuery oQuery = new ObjectQuery(query);
                ManagementScope scope = new ManagementScope(@"root\wmi");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, oQuery);

                string ss = "";

                // Collects the value of each Active instance, one per line. Trim removes the final
                // newline. Returns "" when nothing matched or on any error.
                foreach (ManagementObject mObject in searcher.Get())
                {

                    // The (bool) cast throws if Active is missing, and the catch then returns ""
                    // even when earlier instances had already matched.
                    if ((bool)mObject["Active"])
                    {

                        ss += mObject["Ndis80211ReceivedSignalStrength"].ToString() + Environment.NewLine;

                    }

                }

                if (ss == "")
                {
                    return string.Empty;
                }

                return ss.Trim();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Parses the same netsh layout as WirelessScanVista, using the name from
        /// getWirelessAdapterName. It returns the signal text (k 8) of the first block whose SSID
        /// equals connectedSSID after trimming. When nothing is connected, that name is "", the
        /// argument becomes interface="", and every output line matches the empty name.
        /// </summary>
        public static string GetWIFISignalStrength_Vista(string wlanInterfaceName,string connectedSSID)
        {
            try
            {


                string adap_str = getWirelessAdapterName();
                Process pProcess = new Process();
                pProcess.StartInfo.FileName = "netsh.exe";
                pProcess.StartInfo.Arguments = "wlan show network interface=\"" + adap_str.Replace("\"", "") + "\" mode=bssid";
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.Start();


                char[] pair = { ':' };
                int k;

                string idStr = "";
                string sigStr = "";
                string MacStr = "";
                string cipherText = "";
                string authText = "";

                while (!pProcess.StandardOutput.EndOfStream)
                {
                    string sLine = pProcess.StandardOutput.ReadLine();

                    if (sLine.Trim().Contains(adap_str))
                    {



                        k = 0;
                        while (k % 11 != 3 || sLine.Contains("SSID"))
                        {


                            if (sLine.Contains("SSID") && !sLine.Contains("BSSID"))
                            {
                                k = 3;

                            }
                            switch (k % 11)
                            {
                                case 3:
                                    idStr = sLine.Split(pair)[1].Trim();
                                    break;

                                case 5:
                                    authText = sLine.Split(pair)[1].Trim();
                                    break;
                                case 6:
                                    cipherText = sLine.Split(pair)[1].Trim();
                                    break;

                                case 7:
                                    MacStr = sLine.Split(pair)[1].Trim() + sLine.Split(pair)[2].Trim() + sLine.Split(pair)[3].Trim() + sLine.Split(pair)[4].Trim() + sLine.Split(pair)[5].Trim() + sLine.Split(pair)[6].Trim();
                                    break;
                                case 8:
                                    sigStr = sLine.Split(pair)[1].Trim();
                                    break;

                                default:
                                    break;
                            }


                            if (k.Equals(10))
                            {
                                // The comparison runs at k 10, after the signal line at k 8 has
                                // been read, and the process is disposed before returning. A null
                                // connectedSSID throws here, and the catch returns "".
                                if (idStr.Equals(connectedSSID.Trim()))
                                {
                                    pProcess.Dispose();
                                    return sigStr;
                                }

                                idStr = "";
                                MacStr = "";
                                authText = "";
                                cipherText = "";
                                sigStr = "";
                            }





                            if (!pProcess.StandardOutput.EndOfStream)
                            {
                                sLine = pProcess.StandardOutput.ReadLine();
                                k++;
                            }
                            else
                                break;

                            if (k.Equals(14))
                            {
                                k = 11;
                                continue;
                            }

                        }



                    }
                }
                pProcess.Dispose();

            }
            catch
            {

                return "";
            }







            return "";
        }

        /// <summary>
        /// Returns true when any non-empty entry's SSID part equals SearchedSsid exactly, with case
        /// counted. Empty slots give chk_id "", so a search for "" returns true as soon as the
        /// array has a padded slot.
        /// </summary>
        public static bool isWiDriveSignal(string[] lbArr,string SearchedSsid)
        {

            for (int i = 0; i < lbArr.Length; ++i)
            {
                char[] pair = { ':', '\t' };
                string chk_id = "";
                if (lbArr[i].Length > 0)
                    chk_id = lbArr[i].Split(pair)[1].Trim();

                if (chk_id.Equals(SearchedSsid))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Returns the whole matching entry, for example "WPA2   :   home", in the form
        /// labelConnect splits. Returns "" when nothing matches; a search for "" matches a padded
        /// slot and also returns "".
        /// </summary>
        public static string getWiDriveSignal(string[] lbArr, string SearchedSsid)
        {

            for (int i = 0; i < lbArr.Length; ++i)
            {
                char[] pair = { ':', '\t' };
                string chk_id = "";
                if(lbArr[i].Length>0)
                chk_id = lbArr[i].Split(pair)[1].Trim();

                if (chk_id.Equals(SearchedSsid))
                    return lbArr[i];
            }

            return "";
        }

        /// <summary>
        /// Counts non-empty slots. The scanners fill slots in order from 0, so this is the number
        /// of entries found, at most the array length. A null slot makes Length throw.
        /// </summary>
        public static int getWlanNum(string[] lbArr)
        {
           
            int scanNum=0;

            for (int i = 0; i < lbArr.Length; ++i)
            {
                if (lbArr[i].Length > 0)
                    scanNum++;
            }
            return scanNum;
        
        }

        
    }
}
