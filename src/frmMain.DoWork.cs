/*
 * Removes every trace of one chosen add-on product and version in a fixed order, and gives each
 * stage its own try block so that a failure in one stage still lets the next stage run. DoWork
 * first fills the shared GblVal.Guids table for the version family. It then clears per-user
 * registry settings, the uninstall entries, the install folder held in ixderodir, the ribbon
 * value and shortcuts, and the CAD menus and toolbars for every profile key in keylist. Last, it
 * dispatches on GblVal.filename to a product-specific file cleanup. The CDB2 and CDB3 cleanups
 * delete tool-set files and template PDFs from the markup application's per-user data folder, and
 * pick its numbered subfolder from GblVal.InstalledProductName. The fields selecteditems,
 * ixderodir and keylist must be set before DoWork runs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TelmeNix
{
    public partial class frmMain
    {
        /// <summary>
        /// Captions of the cleanup options the user ticked. DoWork checks them by exact string
        /// match, so any change to an option caption must be matched here.
        /// </summary>
        public List<string> selecteditems = new List<string>();
        /// <summary>
        /// Registry key paths under HKEY_CURRENT_USER, one per CAD application profile. DoWork
        /// appends GblVal.RegistryKey to this list on every call, so repeated runs hold that key
        /// more than once.
        /// </summary>
        private List<string> keylist = new List<string>();

        /// <summary>
        /// Runs all cleanup stages in sequence on the calling thread. GblVal.selectedVersion and
        /// GblVal.filename must already hold the chosen version text and product key, because
        /// almost every stage builds its registry paths, GUID and file names from them.
        /// </summary>
        private void DoWork()
        {
            // Contains is a substring test, so any version text holding 2.18, 2.19 or 2.20, such
            // as 2.19.03, takes the first GUID set. Everything else, including every 1.x version,
            // takes the second set, and only that branch writes the CDBL, CDBS and SCSB entries.
            if (GblVal.selectedVersion.Contains("2.18") || GblVal.selectedVersion.Contains("2.19") || GblVal.selectedVersion.Contains("2.20"))
            {
                GblVal.Guids["IxdeRoBRANDLT"] = "{EC1A5192-2CCD-4D48-B474-23E4EACC61D6}";
                GblVal.Guids["IxdeRoEL"] = "{18BFAAFC-28A0-4885-BD06-9DE48AACEB3C}";
                GblVal.Guids["IxdeRoBRAND"] = "{6FE34333-4AFA-4432-9501-C125C2F2BBBE}";
                GblVal.Guids["IxdeRoELLT"] = "{13862D39-4E62-4FEF-8B6A-CA0F5A15161B}";
            }
            else
            {
                // These assignments overwrite whatever the shared table held before, so the later
                // uninstall-key lookup by GblVal.filename sees the set chosen here.
                GblVal.Guids["IxdeRoBRANDLT"] = "{B2B52D2A-871D-465B-95C2-246DE8B39272}";
                GblVal.Guids["IxdeRoEL"] = "{5EB86C04-4F3E-4D2C-B7BB-693BBF510075}";
                GblVal.Guids["IxdeRoBRAND"] = "{57406ABE-89B7-4DC9-A508-A57DE68F245D}";
                GblVal.Guids["IxdeRoELLT"] = "{BE97B0EB-C301-4563-BAF6-F1974BB95E32}";

                GblVal.Guids["CDBL"] = "{0447A907-4E31-4608-98A9-296C55980AC9}";
                GblVal.Guids["CDBS"] = "{D8551318-DFFA-4B5A-9E7E-B86C2F273185}";
                GblVal.Guids["SCSB"] = "{B695B025-0789-4BDC-81F0-D821D36B7935}";
            }

            #region Registry

            // All registry setting removal shares one try block. If any call throws, including the
            // GUID lookup for the uninstall key, the remaining steps here, among them
            // RemoveHKUserSoftware, are skipped and only a log line is written.
            try
            {
                var regSoftwareHKCU = Registry.CurrentUser;
                if (!GblVal.IsSelnonia) //don't delete skala format from key
                    DeleteSubKeyTree(regSoftwareHKCU, "Software", "IxdeRoSkalaFormat");
                // Branches are tested top to bottom and the first substring match wins. Each
                // branch passes the Settings path with the exact version as the subkey name, once
                // to DeleteSubKeyTree for the current user and once to DeleteSubKeyTreeUsers. For
                // example, version text holding 2.20.02 reaches the branch for Settings\2.20.02.
                if (GblVal.selectedVersion.Contains("2.18.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.18.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.18.01");
                }
                else if (GblVal.selectedVersion.Contains("2.18.02"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.18.02");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.18.02");
                }
                else if (GblVal.selectedVersion.Contains("2.18.05"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.18.05");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.18.05");
                }
                else if (GblVal.selectedVersion.Contains("2.19.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.19.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.19.01");
                }
                else if (GblVal.selectedVersion.Contains("2.19.02"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.19.02");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.19.02");
                }
                else if (GblVal.selectedVersion.Contains("2.19.03"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.19.03");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.19.03");
                }
                else if (GblVal.selectedVersion.Contains("2.20.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.20.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.20.01");
                }
                else if (GblVal.selectedVersion.Contains("2.20.02"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.20.02");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.20.02");
                }
                else if (GblVal.selectedVersion.Contains("2.20.03"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "2.20.03");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "2.20.03");
                }
                else if (GblVal.selectedVersion.Contains("1.00.00"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.00.00");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.00.00");
                }
                else if (GblVal.selectedVersion.Contains("1.19.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.19.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.19.01");
                }
                else if (GblVal.selectedVersion.Contains("1.20.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.20.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.20.01");
                }
                else if (GblVal.selectedVersion.Contains("1.20.02"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.20.02");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.20.02");
                }
                else if (GblVal.selectedVersion.Contains("1.20.03"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.20.03");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.20.03");
                }
                else if (GblVal.selectedVersion.Contains("1.20.04"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.20.04");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.20.04");
                }
                else if (GblVal.selectedVersion.Contains("1.21.01"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.21.01");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.21.01");
                }
                else if (GblVal.selectedVersion.Contains("1.21.02"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.21.02");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.21.02");
                }
                else if (GblVal.selectedVersion.Contains("1.21.03"))
                {
                    DeleteSubKeyTree(regSoftwareHKCU, @"Software\" + GblVal.filename + @"\Settings", "1.21.03");
                    DeleteSubKeyTreeUsers(@"Software\" + GblVal.filename + @"\Settings", "1.21.03");
                }
                else
                {
                    // Fallback for any version not listed above: instead of removing a subkey, it
                    // deletes each value directly under the Settings key. OpenSubKey returns null
                    // when that key is absent, and then there are no values to delete.
                    RegistryKey cdbSubkey = Registry.CurrentUser.OpenSubKey(@"Software\" + GblVal.filename + @"\Settings");
                    string[] values = cdbSubkey == null ? new string[0] : cdbSubkey.GetValueNames();
                    for (int v = 0; v < values.Length; v++)
                    {
                        string deletevalue = values[v];
                        RFunct.DeleteValue(Registry.CurrentUser, @"Software\" + GblVal.filename + @"\Settings", deletevalue);
                    }
                    //Remove registry Software Program entry from all users
                    // The value names read from the current user's key are removed under every
                    // hive name in HKEY_USERS. A value that exists only in another user's hive is
                    // therefore left in place.
                    foreach (string user in Registry.Users.GetSubKeyNames())
                    {
                        for (int v = 0; v < values.Length; v++)
                        {
                            string deletevalue = values[v];
                            RFunct.DeleteValue(Registry.Users, user + @"\Software\" + GblVal.filename + @"\Settings", deletevalue);
                        }
                    }
                }
                //Remove registry Software Program entry
                // The 32-bit view uninstall entry is named by the product GUID, so this step needs
                // the table filled at the top of the method to hold an entry for GblVal.filename.
                DeleteSubKeyTree(Registry.LocalMachine, @"Software\wow6432node\microsoft\windows\currentversion\uninstall\", GblVal.Guids[GblVal.filename].ToString());
                RemoveHKUserSoftware();
            }
            catch (Exception ex)
            {
                appendlog("remove license details " + ex.Message + " " + ex.StackTrace);
            }
            #endregion

            #region Files In Version folder
            try
            {
                if (ixderodir != null)
                {
                    string file = string.Empty;
                    // The lite variants ELLT, VVSLT and BRANDLT use the .sys file of their full
                    // product; any other product uses its own name. For example, filename
                    // IxdeRoELLT lowercases to ixderoellt and yields
                    // installdir\IxdeRoEL.sys, while IxdeRoTELE falls through to
                    // installdir\IxdeRoTELE.sys.
                    if (GblVal.filename.ToLower().Contains("ixderoellt"))
                    {
                        file = ixderodir.FullName + "\\IxdeRoEL.sys";
                    }
                    else if (GblVal.filename.ToLower().Contains("ixderovvslt"))
                    {
                        file = ixderodir.FullName + "\\IxdeRoVVS.sys";
                    }
                    else if (GblVal.filename.ToLower().Contains("ixderobrandlt"))
                    {
                        file = ixderodir.FullName + "\\IxdeRoBRAND.sys";
                    }
                    else
                    {
                        file = ixderodir.FullName + "\\" + GblVal.filename + ".sys";
                    }

                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    // Deletes every top-level file of the install folder except the two names
                    // compared here in lower case; subfolders are handled next.
                    FileInfo[] filenames = ixderodir.GetFiles("*.*");
                    foreach (FileInfo info in filenames)
                    {
                        if (info.Name.ToLower() != "cdblui.dll" && info.Name.ToLower() != "renrelio.exe")
                        {
                            info.Delete();
                        }
                    }
                    // The PDF writer folders are emptied, then removed innermost first (X64, then
                    // Driver, then the writer folder), because DirectoryInfo.Delete without an
                    // argument removes only an empty directory. Any other file or subfolder left
                    // in one of them makes that Delete throw, which skips RecursiveDelete and logs
                    // the exception.
                    DirectoryInfo pdfdir = new DirectoryInfo(ixderodir.FullName + "\\IxdeRoPDFWriter");
                    if (pdfdir.Exists)
                    {
                        filenames = pdfdir.GetFiles("*.*");
                        foreach (FileInfo info in filenames)
                        {
                            info.Delete();
                        }
                    }
                    DirectoryInfo printerdir = new DirectoryInfo(ixderodir.FullName + "\\IxdeRoPDFWriter\\Driver");
                    if (printerdir.Exists)
                    {
                        filenames = printerdir.GetFiles("*.*");
                        foreach (FileInfo info in filenames)
                        {
                            info.Delete();
                        }
                    }
                    DirectoryInfo printerx64dir = new DirectoryInfo(ixderodir.FullName + "\\IxdeRoPDFWriter\\Driver\\X64");
                    if (printerx64dir.Exists)
                    {
                        filenames = printerx64dir.GetFiles("*.*");
                        foreach (FileInfo info in filenames)
                        {
                            info.Delete();
                        }
                        printerx64dir.Delete();
                    }
                    if (printerdir.Exists)
                        printerdir.Delete();
                    if (pdfdir.Exists)
                        pdfdir.Delete();

                    // Removes each remaining folder of the install folder, which itself stays with
                    // the two files kept above; RecursiveDelete leaves out one directory name from
                    // its own Delete call.
                    foreach (DirectoryInfo dir in ixderodir.GetDirectories())
                        RecursiveDelete(dir);
                }
            }
            catch (Exception ex)
            {
                appendlog("Ln 592 " + ex.Message + " " + ex.StackTrace);
            }
            #endregion

            #region Add/remove programs

            // Unlike the earlier uninstall step, this key is in the default HKLM view, and the
            // entry is named by the selected version text rather than a GUID. The deletion goes
            // through RFunct rather than the local DeleteSubKeyTree.
            string uninstallkey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            try
            {
                RFunct.DeleteSubKeyTree(Registry.LocalMachine, uninstallkey, GblVal.selectedVersion);
            }
            catch (Exception ex)
            {
                appendlog("remove from control panel " + ex.Message + " " + ex.StackTrace);
            }
            #endregion

            #region Remove ribbon registry data
            try
            {
                // The value name comes from GblVal.Registryvariable for the product, and it is
                // removed at FixedProfile\General under each profile key plus GblVal.RegistryKey.
                // A missing key makes OpenSubKey return null and a missing value makes DeleteValue
                // throw. The inner catch swallows both, so the loop moves on to the next key.
                String keyname = GblVal.Registryvariable[GblVal.filename].ToString();
                keylist.Add(GblVal.RegistryKey);
                foreach (string key in keylist)
                {
                    if (key != null)
                    {
                        using (RegistryKey subregkey = Registry.CurrentUser.OpenSubKey(key + @"\FixedProfile\General", true))
                        {
                            try
                            {
                                subregkey.DeleteValue(keyname);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                appendlog("Ln 659 " + ex.Message + " " + ex.StackTrace);
            }
            #endregion

            #region Remove shortcuts registry data

            try
            {
                RemoveShortcuts();
            }
            catch (Exception ex)
            {
                appendlog("remove shortcuts " + ex.Message + " " + ex.StackTrace);                
            }
            #endregion

            #region Load/UNload CAD app
            // One Regfun instance serves every key. This stage's catch logs the first exception,
            // and one failing key ends processing for all keys after it.
            Regfun regfund = new Regfun();
            try
            {
                foreach (string key in keylist)
                {
                    // Both Regfun calls take the profile key and the install folder path. Without
                    // a selected install path they are skipped for every key, while menu and
                    // toolbar removal below still runs.
                    if (key != null && ixderodir != null)
                    {
                        regfund.doAutoCAD(key);
                        regfund.doUnInstall(ixderodir.FullName, key);
                    }
                    // Menus and toolbars are removed only when the exact option caption was ticked
                    // and the lowercased key path contains the literal checked here; other CAD
                    // profiles keep their menus.
                    if (selecteditems.Contains("Unload Menus from CAD application [Path must be selected]") && key != null && key.ToLower().Contains("progecad"))
                    {
                        //1 Menu
                        string regkey = key + @"\Profiles\Default\Menu";
                        using (RegistryKey progmenukey = Registry.CurrentUser.OpenSubKey(regkey, true))
                        {
                            if (progmenukey != null)
                            {
                                // GetSubKeyNames returns an array snapshot, so deleting subkeys
                                // inside the loop does not disturb the iteration.
                                foreach (string skey in progmenukey.GetSubKeyNames())
                                {
                                    // Menu group names depend on the version. 2.18.01, 2.19.01 to
                                    // 2.19.03 and any 2.20 version use BRANDLT2 and ELD2, while
                                    // 2.18.02, 2.18.05 and all 1.x versions use BRANDLT and ELD;
                                    // ELDLT is the same for both. The table is rewritten with the
                                    // same values for each subkey.
                                    if (GblVal.selectedVersion.Contains("2.18.01") || GblVal.selectedVersion.Contains("2.19.01") || GblVal.selectedVersion.Contains("2.19.02") || GblVal.selectedVersion.Contains("2.19.03") || GblVal.selectedVersion.Contains("2.20"))
                                    {
                                        GblVal.Menugroupname["IxdeRoELLT"] = "ELDLT";
                                        GblVal.Menugroupname["IxdeRoBRANDLT"] = "BRANDLT2";
                                        GblVal.Menugroupname["IxdeRoEL"] = "ELD2";
                                    }
                                    else
                                    {
                                        GblVal.Menugroupname["IxdeRoELLT"] = "ELDLT";
                                        GblVal.Menugroupname["IxdeRoBRANDLT"] = "BRANDLT";
                                        GblVal.Menugroupname["IxdeRoEL"] = "ELD";
                                    }
                                    // A menu subkey is deleted only when its FileName value equals
                                    // the product's menu group name ignoring case; for IxdeRoEL
                                    // on 2.19.02 that is a FileName of eld2. A product without an
                                    // entry in GblVal.Menugroupname keeps every menu.
                                    using (RegistryKey menukey = progmenukey.OpenSubKey(skey))
                                    {
                                        if (menukey.GetValue("FileName") != null && GblVal.Menugroupname[GblVal.filename] != null && menukey.GetValue("FileName").ToString().ToLower() == GblVal.Menugroupname[GblVal.filename].ToString().ToLower())
                                        {
                                            progmenukey.DeleteSubKeyTree(skey);
                                        }
                                    }
                                }
                            }
                        }
                        //2 toolbar
                        regkey = key + @"\Profiles\Default\ToolBars";
                        using (RegistryKey prograkey = Registry.CurrentUser.OpenSubKey(regkey, true))
                        {
                            if (prograkey != null)
                            {
                                foreach (string skey in prograkey.GetSubKeyNames())
                                {
                                    // Toolbars use a looser test than menus: a subkey is deleted
                                    // when its lowercased FileName contains the lowercased product
                                    // caption from GblVal.Productcaption.
                                    using (RegistryKey toolbarkey = prograkey.OpenSubKey(skey))
                                    {
                                        if (toolbarkey.GetValue("FileName") != null && toolbarkey.GetValue("FileName").ToString().ToLower().Contains(GblVal.Productcaption[GblVal.filename].ToString().ToLower()))
                                        {
                                            prograkey.DeleteSubKeyTree(skey);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                appendlog("Load/UNload CAD app " + ex.Message + " " + ex.StackTrace);
            }
            try
            {
                // Dispatches on the lowercased product key to that product's file cleanup; an
                // unlisted key matches no case and removes nothing. The first exception inside the
                // chosen cleanup ends it and is logged below.
                switch (GblVal.filename.ToLower())
                {
                    #region Cdb1
                    case "cdbl":
                        RemoveFilesFromCADproductPath_CDB1();
                        break;

                    #endregion Cdb1

                    #region Cdb2

                    case "cdbs":
                        RemoveFilesFromCADproductPath_CDB2();
                        break;

                    #endregion Cdb2

                    #region Cdb3

                    case "scsb":
                        RemoveFilesFromCADproductPath_CDB3();
                        break;

                    #endregion Cdb3

                    #region IxdeRoBOM

                    case "ixderobom":
                        RemoveFilesFromCADproductPath_BOM();
                        break;

                    #endregion IxdeRoBOM

                    #region IxdeRoBRAND

                    case "ixderobrand":
                        RemoveFilesFromCADproductPath_BRAND();
                        break;

                    #endregion IxdeRoBRAND

                    #region IxdeRoEL

                    case "ixderoel":
                        RemoveFilesFromCADproductPath_EL();
                        break;

                    #endregion IxdeRoEL

                    case "ixderoellt":
                        RemoveFilesFromCADproductPath_EL_LT();
                        break;

                    case "ixderovvslt":
                        RemoveFilesFromCADproductPath_VVS_LT();
                        break;

                    case "ixderobrandlt":
                        RemoveFilesFromCADproductPath_BRAND_LT();
                        break;

                    #region IxdeRoVVS

                    case "ixderovvs":
                        RemoveFilesFromCADproductPath_VVS();
                        break;

                    #endregion IxdeRoVVS

                    #region IxdeRoTELE

                    case "ixderotele":
                        RemoveFilesFromCADproductPath_TELE();
                        break;

                        #endregion IxdeRoTELE
                }
            }
            catch (Exception ex)
            {
                appendlog("removed files from CAD app " + ex.Message + " " + ex.StackTrace);                
            }

            #endregion

            // Blocks the calling thread for two seconds before DoWork returns.
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Walks the tree depth first, calling itself on each subdirectory before handling baseDir.
        /// It deletes each visited directory with all its contents unless the lowercased name is
        /// exactly ixdero brandlarm. A base directory that does not exist returns at once.
        /// </summary>
        public static void RecursiveDelete(DirectoryInfo baseDir)
        {
            if (!baseDir.Exists)
                return;

            foreach (var dir in baseDir.GetDirectories())
            {
                RecursiveDelete(dir);
            }
            if (baseDir.Name.ToLower() != "ixdero brandlarm")
            {
                baseDir.Delete(true);
            }
        }

        #region Cdb3

        /// <summary>
        /// Cleanup for product key scsb. Removes the listed tool-set files, the IxdeRo_SAKERHET
        /// folder and three template PDFs from the markup application's per-user data folder. There
        /// is no try block, so the first exception, for instance a missing templates folder, ends
        /// the method and reaches DoWork's logging catch with the later steps undone.
        /// </summary>
        private void RemoveFilesFromCADproductPath_CDB3()
        {
            //CDB, Bluebeam user path check
            string appsdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Picks the numbered version subfolder from the installed product name, and the first
            // test that matches wins. A name ending in 21 gives 21 and one ending in 20 gives 20;
            // otherwise a name containing 2019, 2018 or 2017 gives 19, 18 or 17, and anything else
            // falls back to 19. For example, a name ending 2020 gives folder 20, while one ending
            // 2019 fails both suffix tests and gets 19 through the Contains test.
            var comDataPath = GblVal.InstalledProductName.EndsWith("21") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\21") : GblVal.InstalledProductName.EndsWith("20") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\20") : GblVal.InstalledProductName.Contains("2019") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19") : GblVal.InstalledProductName.Contains("2018") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\18") : GblVal.InstalledProductName.Contains("2017") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\17") : new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19");

            //remove CDB1 reference files in program data path
            string[] removeItems1 = new string[] { "Säkerhet - Allmän säkerhet.btx", "Säkerhet - Branddörrar Släcksystem.btx", "Säkerhet - CCTV.btx",
                                                    "Säkerhet - Data.btx", "Säkerhet - Inbrottslarm.btx", "Säkerhet - Områdeslarm.btx",
                                                    "Säkerhet - Överfall Bråklarm.btx", "Säkerhet - Passagekontroll.btx", "Säkerhet - Strömförsörjningsutrustning.btx",
                                                    "Säkerhet - Utrymningslarm.btx" };

            // Each listed file is deleted only if it exists, so files already gone do not stop
            // this loop.
            foreach (string item in removeItems1)
            {
                FileInfo info = new FileInfo(comDataPath.FullName + @"\" + item);
                if (info.Exists)
                    info.Delete();
            }
            //hdrives samt remove subdir files
            DirectoryInfo inffo = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo_SAKERHET");
            FileInfo[] filesremove;
            if (inffo.Exists)
            {
                filesremove = inffo.GetFiles("*.*");
                foreach (FileInfo finfo in filesremove)
                {
                    finfo.Delete();
                }
                inffo.Delete();
            }

            //remove CDB2 reference files in program data path subdirectory
            var comDataPath2 = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo mallfiler");
            filesremove = comDataPath2.GetFiles("*.*");
            foreach (FileInfo info in filesremove)
            {
                // Only these three template PDFs are removed, matched by lowercased name; every
                // other file and the templates folder itself stay.
                if (info.Name.ToLower() == "ixdero-insatsplan_a3.pdf" || info.Name.ToLower() == "ixdero-ss2875-1996.pdf" || info.Name.ToLower() == "ixdero-ss2875-2019.pdf")
                {
                    info.Delete();
                }
            }
        }

        /// <summary>
        /// Same steps and paths as the method above, but wrapped in a try block: any exception is
        /// logged and the literal "error" is returned. On success it returns retreply.ToString(),
        /// which is "False" because retreply keeps its initial value.
        /// </summary>
        private string RemoveFilesFromCADproductPath_CDB3m()
        {
            bool retreply = false;
            try
            {
                //CDB, Bluebeam user path check
                string appsdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                var comDataPath = GblVal.InstalledProductName.EndsWith("21") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\21") : GblVal.InstalledProductName.EndsWith("20") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\20") : GblVal.InstalledProductName.Contains("2019") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19") : GblVal.InstalledProductName.Contains("2018") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\18") : GblVal.InstalledProductName.Contains("2017") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\17") : new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19");
                //remove CDB1 reference files in program data path
                string[] removeItems1 = new string[] { "Säkerhet - Allmän säkerhet.btx", "Säkerhet - Branddörrar Släcksystem.btx", "Säkerhet - CCTV.btx",
                                                        "Säkerhet - Data.btx", "Säkerhet - Inbrottslarm.btx", "Säkerhet - Områdeslarm.btx",
                                                        "Säkerhet - Överfall Bråklarm.btx", "Säkerhet - Passagekontroll.btx", "Säkerhet - Strömförsörjningsutrustning.btx",
                                                        "Säkerhet - Utrymningslarm.btx" };

                foreach (string item in removeItems1)
                {
                    FileInfo info = new FileInfo(comDataPath.FullName + @"\" + item);
                    if (info.Exists)
                        info.Delete();
                }
                //hdrives samt remove subdir files
                DirectoryInfo inffo = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo_SAKERHET");
                FileInfo[] filesremove;
                if (inffo.Exists)
                {
                    filesremove = inffo.GetFiles("*.*");
                    foreach (FileInfo finfo in filesremove)
                    {
                        finfo.Delete();
                    }
                    inffo.Delete();
                }

                //remove CDB2 reference files in program data path subdirectory
                var comDataPath2 = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo mallfiler");
                filesremove = comDataPath2.GetFiles("*.*");
                foreach (FileInfo info in filesremove)
                {
                    if (info.Name.ToLower() == "ixdero-insatsplan_a3.pdf" || info.Name.ToLower() == "ixdero-ss2875-1996.pdf" || info.Name.ToLower() == "ixdero-ss2875-2019.pdf")
                    {
                        info.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                appendlog("remove files from CAD path EL " + ex.Message + " " + ex.StackTrace);
                return "error";
            }
            return retreply.ToString();
        }

        #endregion Cdb3

        #region Cdb2

        /// <summary>
        /// Cleanup for product key cdbs. It works like the CDB3 cleanup and uses the same folder
        /// rule and the same three template PDFs; only the tool-set file list and the subfolder
        /// name IxdeRo_BRANDSKYDD differ. Without a try block, the first failure ends the method
        /// and is logged by DoWork's catch.
        /// </summary>
        private void RemoveFilesFromCADproductPath_CDB2()
        {
            //CDB, Bluebeam user path check
            string appsdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // This is the same version-folder rule as in the other three cleanups, so a change to
            // it must be repeated in all four methods.
            var comDataPath = GblVal.InstalledProductName.EndsWith("21") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\21") : GblVal.InstalledProductName.EndsWith("20") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\20") : GblVal.InstalledProductName.Contains("2019") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19") : GblVal.InstalledProductName.Contains("2018") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\18") : GblVal.InstalledProductName.Contains("2017") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\17") : new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19");

            //remove CDB1 reference files in program data path
            string[] removeItems1 = new string[] { "Brandskydd - Brandceller E.btx", "Brandskydd - Brandceller EI.btx", "Brandskydd - Brandceller EW.btx",
                                                    "Brandskydd - Brandceller Kort lista.btx", "Brandskydd - Brandceller R.btx",
                                                    "Brandskydd - Brandceller RE.btx", "Brandskydd - Brandceller REI.btx",
                                                    "Brandskydd - Brandceller Symboler.btx", "Brandskydd - Insats BSF.btx",
                                                    "Brandskydd - Insats RTS.btx", "Brandskydd - Systemkrav.btx", "Brandskydd - Utrymningsskyltar.btx",
                                                    "Utr - ISO 7010 Brand.btx","Utr - ISO 7010 Förbud.btx","Utr - ISO 7010 Påbud.btx","Utr - ISO 7010 Utrymning.btx",
                                                    "Utr - ISO 7010 Varning.btx","Utr - SS28751996 - Symboler.btx","Utr - SS28752019 - Symboler.btx","Utr - SS28752019 - Ytor.btx"};

            // Missing tool-set files are skipped rather than treated as errors.
            foreach (string item in removeItems1)
            {
                FileInfo info = new FileInfo(comDataPath.FullName + @"\" + item);
                if (info.Exists)
                    info.Delete();
            }
            //hdrives samt remove subdir files
            DirectoryInfo inffo = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo_BRANDSKYDD");
            FileInfo[] filesremove;
            if (inffo.Exists)
            {
                filesremove = inffo.GetFiles("*.*");
                foreach (FileInfo finfo in filesremove)
                {
                    finfo.Delete();
                }
                inffo.Delete();
            }

            //remove CDB2 reference files in program data path subdirectory
            var comDataPath2 = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo mallfiler");
            filesremove = comDataPath2.GetFiles("*.*");
            foreach (FileInfo info in filesremove)
            {
                if (info.Name.ToLower() == "ixdero-insatsplan_a3.pdf" || info.Name.ToLower() == "ixdero-ss2875-1996.pdf" || info.Name.ToLower() == "ixdero-ss2875-2019.pdf")
                {
                    info.Delete();
                }
            }
        }

        /// <summary>
        /// Error-reporting twin of the CDB2 cleanup: the same deletions inside a try block. It
        /// returns "error" after logging a failure and "False" from retreply.ToString() otherwise.
        /// </summary>
        private string RemoveFilesFromCADproductPath_CDB2m()
        {
            bool retreply = false;
            try
            {
                //CDB, Bluebeam user path check
                string appsdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                // Same folder choice as in the other cleanups; for example, a product name ending
                // in 21 resolves to the subfolder 21 under ApplicationData.
                var comDataPath = GblVal.InstalledProductName.EndsWith("21") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\21") : GblVal.InstalledProductName.EndsWith("20") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\20") : GblVal.InstalledProductName.Contains("2019") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19") : GblVal.InstalledProductName.Contains("2018") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\18") : GblVal.InstalledProductName.Contains("2017") ? new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\17") : new DirectoryInfo(appsdata + @"\Bluebeam Software\Revu\19");
                //remove CDB1 reference files in program data path
                string[] removeItems1 = new string[] { "Brandskydd - Brandceller E.btx", "Brandskydd - Brandceller EI.btx", "Brandskydd - Brandceller EW.btx",
                                                        "Brandskydd - Brandceller Kort lista.btx", "Brandskydd - Brandceller R.btx",
                                                        "Brandskydd - Brandceller RE.btx", "Brandskydd - Brandceller REI.btx",
                                                        "Brandskydd - Brandceller Symboler.btx", "Brandskydd - Insats BSF.btx",
                                                        "Brandskydd - Insats RTS.btx", "Brandskydd - Systemkrav.btx", "Brandskydd - Utrymningsskyltar.btx",
                                                        "Utr - ISO 7010 Brand.btx","Utr - ISO 7010 Förbud.btx","Utr - ISO 7010 Påbud.btx","Utr - ISO 7010 Utrymning.btx",
                                                        "Utr - ISO 7010 Varning.btx","Utr - SS28751996 - Symboler.btx","Utr - SS28752019 - Symboler.btx","Utr - SS28752019 - Ytor.btx"};

                foreach (string item in removeItems1)
                {
                    FileInfo info = new FileInfo(comDataPath.FullName + @"\" + item);
                    if (info.Exists)
                        info.Delete();
                }
                //hdrives samt remove subdir files
                DirectoryInfo inffo = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo_BRANDSKYDD");
                FileInfo[] filesremove;
                if (inffo.Exists)
                {
                    filesremove = inffo.GetFiles("*.*");
                    foreach (FileInfo finfo in filesremove)
                    {
                        finfo.Delete();
                    }
                    inffo.Delete();
                }

                //remove CDB2 reference files in program data path subdirectory
                var comDataPath2 = new DirectoryInfo(comDataPath.FullName + @"\" + "IxdeRo mallfiler");
                filesremove = comDataPath2.GetFiles("*.*");
                foreach (FileInfo info in filesremove)
                {
                    if (info.Name.ToLower() == "ixdero-insatsplan_a3.pdf" || info.Name.ToLower() == "ixdero-ss2875-1996.pdf" || info.Name.ToLower() == "ixdero-ss2875-2019.pdf")
                    {
                        info.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                appendlog("remove files from CAD path EL " + ex.Message + " " + ex.StackTrace);
                return "error";
            }
            return retreply.ToString();
        }

        #endregion Cdb2
    }
}
