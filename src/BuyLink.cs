/*
 * Finds a product's purchase URL in the registry and opens it. Buylink tries the 64-bit registry
 * view, then the WOW6432Node view, and falls back to a fixed site address; for OPID "122" it then
 * adds a customer ID read from the current user's hive, or an account-creation flag when none is
 * stored, before passing the URL to Process.Start. Both finders match a product by its actkey PD
 * value and read BUYURL from a "0" subkey.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace ActKey
{
    /// <summary>
    /// Opens the purchase link of a product.
    /// </summary>
    public class BuyLink
    {
        public string Buylink(string APPPID,string OPID,string bylink)
        {
            // Fallback order: the 64-bit view, then WOW6432Node, then the fixed address, each
            // tried only when the previous one gave "".
            string url = buyUrlFor64bit(APPPID, OPID, bylink);
            if (url == "")
            {
                url = buyUrlFor32bit(APPPID, OPID, bylink);
                if (url == "")
                {
                    url = "https://www.cytavo.com";
                }
            }
            // For OPID "122" the URL gains a parameter: a stored ID "abc" adds "&RBCUID=abc",
            // while an empty one adds "&AccType=Create".
            if (OPID == "122")
            {
                string CustomerUniqueID = ReadCUIDfromRegistry();
                if (CustomerUniqueID == "")
                {
                    url += "&AccType=Create";
                }
                else
                {
                    url = url + "&RBCUID=" + CustomerUniqueID;
                }
            }
            if (url != "")
            {
                Process.Start(url);
            }
            return url;
        }
        /// <summary>
        /// Walks every product subkey under the vendor key in HKLM; a product matches when its
        /// actkey subkey has a PD value equal to OPID. Any exception ends the search, and whatever
        /// URL was read by then, "" if none, is returned.
        /// </summary>
        public string buyUrlFor64bit(string APPPID, string OPID, string bylink)
        {
            string Edition_Type = "";
            // For OPID "147", bylink picks an edition suffix for the key name: "VYSE" gives " -
            // Basic Edition", "1OQY" gives " - Media Edition", and "3YXY" or any other value gives
            // " - Pro Edition".
            if (OPID == "147")
            {
                if (bylink == "VYSE")
                {
                    Edition_Type = " - Basic Edition";
                }
                else if (bylink == "1OQY")
                {
                    Edition_Type = " - Media Edition";
                }
                else if (bylink == "3YXY")
                {
                    Edition_Type = " - Pro Edition";
                }
                else
                {
                    Edition_Type = " - Pro Edition";
                }
            }

            string URL = "";
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Zentemex Software"))
                {
                    foreach (string productname in key.GetSubKeyNames())
                    {
                        var _actkey_regpath = "Software\\Zentemex Software\\" + productname + "\\actkey";
                        using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(_actkey_regpath))
                        {
                            // Products without an actkey subkey are skipped, but one with actkey
                            // and no PD value throws on ToString and stops the whole search
                            // through the catch.
                            if (key2 != null && key2.GetValue("PD").ToString() == OPID)
                            {
                                string BuyReg = "";
                                if (OPID == "147")
                                {
                                    // Example: product "Foo" with suffix " - Basic Edition" reads
                                    // BUYURL from "Foo - Basic Edition\0" under the vendor key, a
                                    // sibling of the product's own key.
                                    BuyReg = "Software\\Zentemex Software\\" + productname + Edition_Type + "\\0";
                                }
                                else
                                {
                                    BuyReg = "Software\\Zentemex Software\\" + productname + "\\0";
                                }

                                using (RegistryKey key1 = Registry.LocalMachine.OpenSubKey(BuyReg))
                                {
                                    URL = key1.GetValue("BUYURL").ToString();
                                    if (!string.IsNullOrEmpty(URL))
                                    {
                                        // The first matching product with a non-empty BUYURL wins;
                                        // an empty one lets the loop go on.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return URL;
        }
        /// <summary>
        /// Same search as buyUrlFor64bit under WOW6432Node, where 64-bit Windows keeps
        /// HKLM\Software entries written by 32-bit programs.
        /// </summary>
        public string buyUrlFor32bit(string APPPID, string OPID, string bylink)
        {
            string Edition_Type = "";
            if (OPID == "147")
            {
                if (bylink == "VYSE")
                {
                    Edition_Type = " - Basic Edition";
                }
                else if (bylink == "1OQY")
                {
                    Edition_Type = " - Media Edition";
                }
                else if (bylink == "3YXY")
                {
                    Edition_Type = " - Pro Edition";
                }
                else
                {
                    Edition_Type = " - Pro Edition";
                }
            }
            string URL = "";
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\WOW6432Node\\Zentemex Software"))
                {
                    foreach (string productname in key.GetSubKeyNames())
                    {
                        var _actkey_regpath = "Software\\WOW6432Node\\Zentemex Software\\" + productname + "\\actkey";
                        using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(_actkey_regpath))
                        {
                            if (key2 != null && key2.GetValue("PD").ToString() == OPID)
                            {
                                string BuyReg = "";
                                if (OPID == "147")
                                {
                                    BuyReg = "Software\\WOW6432Node\\Zentemex Software\\" + productname + Edition_Type + "\\0";
                                }
                                else
                                {
                                    BuyReg = "Software\\WOW6432Node\\Zentemex Software\\" + productname + "\\0";
                                }

                                using (RegistryKey key1 = Registry.LocalMachine.OpenSubKey(BuyReg))
                                {
                                    URL = key1.GetValue("BUYURL").ToString();
                                    if (!string.IsNullOrEmpty(URL))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return URL;
        }
        
        /// <summary>
        /// Creating the key first lets OpenSubKey find it even on first use; a missing RBCUID value
        /// makes ToString throw, which is caught, so the result is "".
        /// </summary>
        private string ReadCUIDfromRegistry()
        {
            string CustomerUniqueID = "";
            try
            {
                Registry.CurrentUser.CreateSubKey("SOFTWARE\\Zentemex Software\\Zentemex Backup");

                CustomerUniqueID = Registry.CurrentUser.OpenSubKey("Software\\Zentemex Software\\")
                          .OpenSubKey("Zentemex Backup", true).GetValue("RBCUID").ToString();
            }
            catch (Exception) { }
            return CustomerUniqueID;
        }
    }
}
