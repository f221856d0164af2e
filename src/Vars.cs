/*
 * Values of the start: the product key that the program removes, the system drive, and the
 * roaming AppData folder of every user profile of this computer.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using TelmeNix;

namespace RenreLio
{
    public static class Vars
    {
        /// <summary>Product key from the start, such as IxdeRoEL; empty until the start sets it.</summary>
        public static string vvsfilename = string.Empty;
        /// <summary>Root of the system drive, ending in a separator, as GblVal.Windows.</summary>
        public static string Windows = GblVal.Windows;

        /// <summary>
        /// Returns a new list with the roaming AppData folder of each user profile in the
        /// registry's profile list: its ProfileImagePath followed by AppData\Roaming.
        /// </summary>
        public static List<string> GetAppDataFolderPathForAllUsersOfTheSystem()
        {
            List<string> paths = new List<string>();
            using (RegistryKey profileList = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList"))
            {
                if (profileList == null)
                    return paths;
                foreach (string sid in profileList.GetSubKeyNames())
                {
                    string profilePath = RFunct.ReadValue(profileList, sid, "ProfileImagePath");
                    if (profilePath != null)
                        paths.Add(profilePath + @"\AppData\Roaming");
                }
            }
            return paths;
        }
    }
}
