/*
 * Keeps a per-user license record in the registry and checks it with a remote activation service.
 * The record's fields are joined with semicolons and encrypted into one registry value.
 * LoadFromRegistry passes that value to a constructor, and SaveToRegistry writes it back.
 * CheckAgainstServer loads the record, asks the server, then stores the verdict and the contact
 * times. TimeToCheckLicense and LicenseExpired decide from those saved times whether a check is
 * due or the license has lapsed.
 */
using System;
using Microsoft.Win32;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Management;
using Sollanor.Licensing.sollanor;
using Sollanor.CallaDex;

namespace Sollanor.Licensing
{
    public partial class ClientLicense
    {
        public string MacAddress;
        internal DateTime ExpiresAt;
        public string LicenseKey;
        internal DateTime LastContactAt;
        public bool Valid;
        internal DateTime LastCheckedAt;

        /// <summary>
        /// Fields are written in a fixed order (MacAddress, ExpiresAt, LicenseKey, LastContactAt,
        /// Valid, LastCheckedAt), with dates to the second, and the joined string is encrypted, so
        /// any reader of this value must split it by the same order and separator.
        /// </summary>
        internal string EncryptedLicense
        {
            get
            {
                return Algorithms.Encrypt(MacAddress + ";" + ExpiresAt.ToString("yyyy-MM-dd HH:mm:ss") + ";" + LicenseKey + ";" + LastContactAt.ToString("yyyy-MM-dd HH:mm:ss") + ";" + Valid.ToString() + ";" + LastCheckedAt.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        public static ClientLicense LoadFromRegistry()
        {
            // The key is opened read-only, and if it is missing an exception is thrown instead of
            // returning an empty license.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Sollanor\Sollanor CallaDex");
            if (registryKey == null)
                throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
            string registryLicense;
            try
            {
                // A missing value gives null and reaches the constructor as null; a non-string
                // value fails the cast, and that error is rewrapped with its message.
                registryLicense = (string)registryKey.GetValue("LicenseKey");
            }
            catch (Exception e)
            {
                throw new Exception("Sollanor CallaDex registry read error [" + e.Message + "].");
            }
            return new ClientLicense(registryLicense);
        }

        public static void ClearLicenseFromRegistry()
        {
            // The key must be opened writable for SetValue. The value is overwritten with an empty
            // string, not deleted, so it still exists afterwards.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Sollanor\Sollanor CallaDex", true);
            if (registryKey == null)
                throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
            try
            {
                registryKey.SetValue("LicenseKey", "");
            }
            catch (Exception e)
            {
                throw new Exception("Sollanor CallaDex registry write error [" + e.Message + "].");
            }
        }

        public void SaveToRegistry()
        {
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Sollanor\Sollanor CallaDex", true);
            if (registryKey == null)
                throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
            try
            {
                // The encrypted text is rebuilt from the current field values on every save.
                registryKey.SetValue("LicenseKey", EncryptedLicense);
            }
            catch (Exception e)
            {
                throw new Exception("Sollanor CallaDex registry write error [" + e.Message + "].");
            }
        }

        private static bool CheckLicenseFallback(string licenseServer, string licenseKey)
        {
            try
            {
                // This is a plain HTTP GET to the service's query form. The value is URL-escaped,
                // and null is sent as an empty string.
                WebRequest webRequest = WebRequest.Create(@"http://" + licenseServer + "/PrileLinActivation/Activation.asmx/CheckLicense?data=" + Uri.EscapeDataString(licenseKey ?? ""));
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                string xmlResponse = streamReader.ReadToEnd();
                // Takes the text inside the first boolean element, so a reply of <boolean
                // ...>true</boolean> gives "true". With no match, Value is empty, bool.Parse
                // throws, and the catch turns that into false.
                string booleanValue = Regex.Match(xmlResponse, "<boolean.*>(?<result>.*?)</boolean>").Groups["result"].Value;
                bool licenseIsValid = bool.Parse(booleanValue);
                webResponse.Close();
                return licenseIsValid;
            }
            catch (Exception)
            {
            }

            // Any failure ends here with false, whether it comes from the network, the reply
            // format or parsing.
            return false;
        }

        /// <summary>
        /// Three attempts are made in order: a direct SOAP call, then a SOAP call through the
        /// system default proxy with the current user's credentials, then the HTTP GET fallback.
        /// Each attempt sends the encrypted record, not the bare key.
        /// </summary>
        public static bool CheckAgainstServer(string licenseServer)
        {
            Activation webservice = new Activation();
            webservice.Url = @"http://" + licenseServer + "/PrileLinActivation/Activation.asmx";
            ClientLicense clientLicense = ClientLicense.LoadFromRegistry();
            bool licenseIsValid = false;
            try
            {
                licenseIsValid = webservice.CheckLicense(clientLicense.EncryptedLicense);
            }
            catch (Exception)
            {
                try
                {
                    WebProxy proxy = WebProxy.GetDefaultProxy();
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                    webservice.Proxy = proxy;
                    licenseIsValid = webservice.CheckLicense(clientLicense.EncryptedLicense);
                }
                catch (Exception)
                {
                    licenseIsValid = CheckLicenseFallback(licenseServer, clientLicense.EncryptedLicense);
                }
            }

            // The result is saved even when every attempt failed. In that case Valid becomes
            // false, and both timestamps still move to now.
            clientLicense.Valid = licenseIsValid;
            clientLicense.LastContactAt = DateTime.Now;
            clientLicense.LastCheckedAt = DateTime.Now;
            clientLicense.SaveToRegistry();
            return licenseIsValid;
        }

        /// <summary>
        /// Returns false when the last check was under an hour ago. Otherwise it returns true only
        /// if the last contact is over five days old: checked two hours ago with contact six days
        /// ago gives true, while contact three days ago gives false. This property does not update
        /// LastCheckedAt except in the fixed-date case.
        /// </summary>
        public static bool TimeToCheckLicense
        {
            get
            {
                ClientLicense clientLicense = ClientLicense.LoadFromRegistry();
                // When a field equals this fixed date, it is set to now, saved and reported as
                // false, so the one-hour and five-day spans count from this call.
                if (clientLicense.LastCheckedAt == new DateTime(1968, 04, 12))
                {
                    clientLicense.LastCheckedAt = DateTime.Now;
                    clientLicense.SaveToRegistry();
                    return false;
                }
                else if (clientLicense.LastCheckedAt.AddHours(1) > DateTime.Now)
                    return false;
                else if (clientLicense.LastContactAt == new DateTime(1968, 04, 12))
                {
                    clientLicense.LastContactAt = DateTime.Now;
                    clientLicense.SaveToRegistry();
                    return false;
                }
                else if (clientLicense.LastContactAt.AddDays(5) < DateTime.Now)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reports expiry once ten days pass since the last contact, so a contact eleven days ago
        /// gives true. It writes nothing and does not treat the fixed date specially.
        /// </summary>
        public static bool LicenseExpired
        {
            get
            {
                ClientLicense clientLicense = ClientLicense.LoadFromRegistry();
                return clientLicense.LastContactAt.AddDays(10) < DateTime.Now;
            }
        }

        public static void SetLicense(string newLicenseKey)
        {
            // A new object replaces the whole stored record, so validity and timestamps from the
            // previous record are not carried over.
            ClientLicense clientLicense = new ClientLicense();
            clientLicense.LicenseKey = newLicenseKey;
            clientLicense.MacAddress = GetMacAddress();
            clientLicense.SaveToRegistry();
        }

        /// <summary>
        /// Tries the network card component first and accepts any non-empty address. If that throws
        /// or returns empty, it asks WMI and takes the first IP-enabled adapter in enumeration
        /// order. It returns null if both fail.
        /// </summary>
        public static string GetMacAddress()
        {
            string macAddress = null;

            try
            {
                SollanorNetwork.CNetworkCardClass netCard = new SollanorNetwork.CNetworkCardClass();

                macAddress = netCard.MacAddress;
                if ((macAddress != null) && (macAddress != ""))
                    return macAddress;
            }
            catch
            {
            }

            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                // Adapters that are skipped are disposed as the loop goes; the one returned is
                // left undisposed.
                foreach (ManagementObject managementObject in managementObjectCollection)
                    if ((Boolean)managementObject["IPEnabled"])
                        return managementObject["MacAddress"].ToString();
                    else
                        managementObject.Dispose();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Joins the key and the current local time to the minute with a comma before encrypting,
        /// so the result changes every minute.
        /// </summary>
        public static string GetWebAccountKey()
        {
            ClientLicense clientLicense = ClientLicense.LoadFromRegistry();
            string cleartext = clientLicense.LicenseKey + "," + DateTime.Now.ToString("yyyyMMddHHmm");
            return Algorithms.Encrypt(cleartext);
        }

    }
}
