/*
 * Registry helpers used by the cleanup. Reads give null for an absent key or value, and deletions
 * leave absent keys and values alone without throwing, so a caller can loop over every hive.
 */
using Microsoft.Win32;

namespace TelmeNix
{
    public static class RFunct
    {
        /// <summary>Returns value name of root\key as text, or null when the key or value is absent.</summary>
        public static string ReadValue(RegistryKey root, string key, string name)
        {
            using (RegistryKey regkey = root.OpenSubKey(key))
            {
                object value = regkey == null ? null : regkey.GetValue(name);
                return value == null ? null : value.ToString();
            }
        }

        /// <summary>Deletes value name of root\key when both are there.</summary>
        public static void DeleteValue(RegistryKey root, string key, string name)
        {
            using (RegistryKey regkey = root.OpenSubKey(key, true))
            {
                if (regkey != null)
                    regkey.DeleteValue(name, false);
            }
        }

        /// <summary>Deletes root\key\subkey with all its children when it is there.</summary>
        public static void DeleteSubKeyTree(RegistryKey root, string key, string subkey)
        {
            using (RegistryKey regkey = root.OpenSubKey(key, true))
            {
                if (regkey != null)
                    regkey.DeleteSubKeyTree(subkey, false);
            }
        }
    }
}
