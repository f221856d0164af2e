/*
 * Values shared by the cleanup stages. button1_Click sets the product key and the version, the
 * start sets the chosen CAD program, GetInstallationPath sets the two closed checks, and DoWork
 * fills the GUID and menu group tables for the version family. The caption and ribbon value tables
 * ship filled, one entry per product key that the cleanup names.
 */
using System;
using System.Collections;
using System.IO;

namespace TelmeNix
{
    public static class GblVal
    {
        /// <summary>Product key of the product being removed, such as IxdeRoEL.</summary>
        public static string filename = string.Empty;
        /// <summary>Uninstall entry name of the chosen version, such as "IxdeRo EL 2.20.01".</summary>
        public static string selectedVersion = string.Empty;
        /// <summary>Title of the program's message boxes.</summary>
        public static string caption = "RenreLio";
        /// <summary>True when no CAD or markup program is running.</summary>
        public static bool IsCADClosed;
        /// <summary>True when no file of the install folder is held open.</summary>
        public static bool IsFilesClosed;
        /// <summary>When true, DoWork keeps the IxdeRoSkalaFormat settings key.</summary>
        public static bool IsSelnonia;
        /// <summary>One more CAD profile key for DoWork's ribbon and CAD stages; null skips it.</summary>
        public static string RegistryKey;
        /// <summary>Name of the CAD program the user chose; empty until then.</summary>
        public static string InstalledProductName = string.Empty;
        /// <summary>Install folder of the CAD program the user chose; empty until then.</summary>
        public static string InstalledCurrentCADProductPath = string.Empty;
        /// <summary>Root of the system drive, ending in a separator, such as C:\.</summary>
        public static string Windows = Environment.GetEnvironmentVariable("SystemDrive") + Path.DirectorySeparatorChar;
        /// <summary>Product GUID by product key, filled by DoWork for the version family.</summary>
        public static Hashtable Guids = new Hashtable();
        /// <summary>
        /// Start of the display names of each product's uninstall entries, by product key.
        /// </summary>
        public static Hashtable Productcaption = new Hashtable
        {
            { "CDBL", "IxdeRo BRANDLARM" },
            { "CDBS", "IxdeRo BRANDSKYDD" },
            { "SCSB", "IxdeRo SAKERHET" },
            { "IxdeRoBOM", "IxdeRo BOM" },
            { "IxdeRoBRAND", "IxdeRo BRAND" },
            { "IxdeRoEL", "IxdeRo EL" },
            { "IxdeRoELLT", "IxdeRo EL LT" },
            { "IxdeRoVVSLT", "IxdeRo VVS LT" },
            { "IxdeRoBRANDLT", "IxdeRo BRAND LT" },
            { "IxdeRoVVS", "IxdeRo VVS" },
            { "IxdeRoTELE", "IxdeRo TELE" }
        };
        /// <summary>
        /// Name of each product's ribbon value under a CAD profile's FixedProfile\General, by
        /// product key.
        /// </summary>
        public static Hashtable Registryvariable = new Hashtable
        {
            { "CDBL", "CDBL" },
            { "CDBS", "CDBS" },
            { "SCSB", "SCSB" },
            { "IxdeRoBOM", "IxdeRoBOM" },
            { "IxdeRoBRAND", "IxdeRoBRAND" },
            { "IxdeRoEL", "IxdeRoEL" },
            { "IxdeRoELLT", "IxdeRoELLT" },
            { "IxdeRoVVSLT", "IxdeRoVVSLT" },
            { "IxdeRoBRANDLT", "IxdeRoBRANDLT" },
            { "IxdeRoVVS", "IxdeRoVVS" },
            { "IxdeRoTELE", "IxdeRoTELE" }
        };
        /// <summary>progeCAD menu group name by product key, filled by DoWork.</summary>
        public static Hashtable Menugroupname = new Hashtable();
    }
}
