/*
 * Reads and changes the CAD programs' registry entries: the profile keys of a CAD release under the
 * current user, the CAD products installed under the local machine, and in one CAD profile the
 * product's application entry and its folder in the support path.
 */
using System;
using System.Collections;
using System.Linq;
using Microsoft.Win32;

namespace TelmeNix
{
    public class Regfun
    {
        /// <summary>
        /// Returns the profile keys under HKEY_CURRENT_USER\path, each as a full path below
        /// HKEY_CURRENT_USER, or an empty array when path is absent.
        /// </summary>
        public string[] GetRegKeydoCAD(string path)
        {
            using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(path))
            {
                if (regkey == null)
                    return new string[0];
                return regkey.GetSubKeyNames().Select(name => path + @"\" + name).ToArray();
            }
        }

        /// <summary>
        /// Adds { product name, install folder } to al for each CAD product under
        /// HKEY_LOCAL_MACHINE\path that has both values ProductName and AcadLocation.
        /// </summary>
        public void doAutoCADReturn(string path, ref ArrayList al)
        {
            using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(path))
            {
                if (regkey == null)
                    return;
                foreach (string name in regkey.GetSubKeyNames())
                {
                    string productName = RFunct.ReadValue(regkey, name, "ProductName");
                    string installFolder = RFunct.ReadValue(regkey, name, "AcadLocation");
                    if (productName != null && installFolder != null)
                        al.Add(new string[] { productName, installFolder });
                }
            }
        }

        /// <summary>
        /// Unloads the product from the CAD profile key: removes its entry, named by
        /// GblVal.filename, under the profile's Applications key.
        /// </summary>
        public void doAutoCAD(string key)
        {
            RFunct.DeleteSubKeyTree(Registry.CurrentUser, key + @"\Applications", GblVal.filename);
        }

        /// <summary>
        /// Takes installFolder, in any case and with or without a closing backslash, out of the
        /// support path (value ACAD under General) of every profile of the CAD profile key.
        /// </summary>
        public void doUnInstall(string installFolder, string key)
        {
            using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(key + @"\Profiles"))
            {
                if (profiles == null)
                    return;
                foreach (string profile in profiles.GetSubKeyNames())
                {
                    using (RegistryKey general = profiles.OpenSubKey(profile + @"\General", true))
                    {
                        object supportpath = general == null ? null : general.GetValue("ACAD");
                        if (supportpath == null)
                            continue;
                        string[] kept = supportpath.ToString().Split(';').Where(folder => !string.Equals(folder.TrimEnd('\\'), installFolder.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase)).ToArray();
                        general.SetValue("ACAD", string.Join(";", kept));
                    }
                }
            }
        }
    }
}
