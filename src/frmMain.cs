/*
 * Returns a product licence to its server and prepares an add-on's installation folder for
 * removal, as part of the main form. button1_Click is the entry point. It builds a per-version
 * registry path under the current user from Vars.vvsfilename and the chosen version, and calls
 * DoExport when the licence is registered but not yet exported. It then looks up the installation
 * folder and runs DoWork only if the folder accepts a probe file. DoExport calls
 * CDBUI.GetLicenseBL and, on success, stamps the licence values in the current user hive and in
 * every loaded user hive. Progress goes to a WPF ProgressBar through the shared dispatcher, and
 * steps are logged to Log.txt beside the executable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using RenreLio;
using Microsoft.Win32;
using WinFormsMessageBox = System.Windows.Forms.MessageBox;
using WinForms = System.Windows.Forms;

namespace TelmeNix
{
    public partial class frmMain
    {
        /// <summary>
        /// Dispatcher of the UI thread. SetProgressBarValue and DoExport's alert loop both marshal
        /// onto it, so it must be set before button1_Click runs.
        /// </summary>
        public Dispatcher dispatcher;
        /// <summary>
        /// Installation folder found by button1_Click; its full path is that method's return value
        /// whenever cleanup proceeds past the closed checks.
        /// </summary>
        private DirectoryInfo ixderodir;
        /// <summary>
        /// Replaced with a new list on every FillProductList call, holding the matching product
        /// subkey names, all checked.
        /// </summary>
        public WinForms.CheckedListBox uninstallprograms;
        /// <summary>
        /// Registry path read by FillProductList and GetInstallationPath under the local machine
        /// hive; button1_Click and DoExport declare locals of the same name that shadow it, so
        /// neither method writes this field.
        /// </summary>
        private string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Returns false at the first file in finfo's folder that cannot be opened exclusively,
        /// after naming that file to the user, and true when every file opens or no longer exists.
        /// The GetFiles calls sit outside the try, so errors listing the directory reach the
        /// caller.
        /// </summary>
        private bool ValidateFilesClosed(FileInfo finfo)
        {
            List<FileInfo> liste = new List<FileInfo>();
            liste.AddRange(finfo.Directory.GetFiles("*.arx"));
            liste.AddRange(finfo.Directory.GetFiles("*32.dll"));
            liste.AddRange(finfo.Directory.GetFiles("*64.dll"));
            liste.AddRange(finfo.Directory.GetFiles("*.brx"));

            liste.AddRange(finfo.Directory.GetFiles());
            try
            {
                foreach (FileInfo file in liste)
                {
                    // These two names, compared in lower case, are never tested, so they can never
                    // block the check.
                    if (file.Name.ToLower() == "cdblui.dll" || file.Name.ToLower() == "renrelio.exe")
                    {
                        continue;
                    }
                    // IsFileLocked also returns true for a file that has vanished, because opening
                    // it throws FileNotFoundException, which is an IOException; the Exists test
                    // lets such a file pass.
                    if (IsFileLocked(file) && file.Exists)
                    {
                        WinFormsMessageBox.Show("Innan avinstallation av stänga filer " + file.FullName);
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors other than IOException from IsFileLocked, such as
                // UnauthorizedAccessException for a protected file, end up here and count as files
                // not closed.
                appendlog("error isfilelocked " + ex.Message + " " + ex.StackTrace);
                return false;
            }

            return true;

        }
        /// <summary>
        /// Detects a lock by opening the file for read and write with no sharing, which fails if
        /// any other handle is open. The stream is closed in finally so the probe itself leaves no
        /// lock behind.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Returns the install folder of the selected version, from InstallLocation of its entry
        /// under the Uninstall key in keyName, or null when the entry names none. It sets
        /// GblVal.IsCADClosed when no CAD or markup program runs, naming each running one to the
        /// user, and GblVal.IsFilesClosed through ValidateFilesClosed on that folder.
        /// </summary>
        private DirectoryInfo GetInstallationPath()
        {
            GblVal.IsCADClosed = true;
            GblVal.IsFilesClosed = false;
            foreach (string cadprogram in new string[] { "acad", "acadlt", "icad", "zwcad", "bricscad", "Revu" })
            {
                if (Process.GetProcessesByName(cadprogram).Length > 0)
                {
                    WinFormsMessageBox.Show("Close " + cadprogram + " before cleanup", GblVal.caption);
                    GblVal.IsCADClosed = false;
                }
            }
            string location = RFunct.ReadValue(Registry.LocalMachine, keyName + "\\" + GblVal.selectedVersion, "InstallLocation");
            if (location == null || location == string.Empty)
            {
                appendlog("InstallLocation not found for " + GblVal.selectedVersion);
                return null;
            }
            DirectoryInfo installationpath = new DirectoryInfo(location);
            GblVal.IsFilesClosed = ValidateFilesClosed(new FileInfo(Path.Combine(installationpath.FullName, GblVal.filename + ".sys")));
            return installationpath;
        }

        /// <summary>Delete the Sub key and all its subdirectories</summary>
        public static void DeleteSubKeyTree(RegistryKey regGroup, string subKey, string keyName)
        {
            // Deletes regGroup\subKey\keyName with all its children when it exists. Any failure,
            // such as missing rights, is swallowed and the caller carries on.
            try
            {
                // Get a reference to our key
                RegistryKey group = regGroup.OpenSubKey(subKey + @"\" + keyName);

                // OpenSubKey returns null for a missing path, so an absent key is left alone
                // instead of making DeleteSubKeyTree throw.
                if (group != null)
                {
                    group.Close();
                    // Delete subkey 
                    regGroup.DeleteSubKeyTree(subKey + @"\" + keyName);
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>Delete the Sub key and all its subdirectories</summary>
        public static bool DeleteSubKeyTreeBool(RegistryKey regGroup, string subKey, string keyName)
        {
            // Same deletion, returning true only when the key existed and was removed; false
            // covers both a missing key and a thrown error.
            try
            {
                // Get a reference to our key
                RegistryKey group = regGroup.OpenSubKey(subKey + @"\" + keyName);

                if (group != null)
                {
                    group.Close();
                    // Delete subkey 
                    regGroup.DeleteSubKeyTree(subKey + @"\" + keyName);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>Delete the Sub key and all its subdirectories</summary>
        public static string DeleteSubKeyTreeString(RegistryKey regGroup, string subKey, string keyName)
        {
            // Same deletion with a text result for logging: "found and removed", "not found", or
            // "error" when opening or deleting throws.
            try
            {
                // Get a reference to our key
                RegistryKey group = regGroup.OpenSubKey(subKey + @"\" + keyName);

                if (group != null)
                {
                    group.Close();
                    // Delete subkey 
                    regGroup.DeleteSubKeyTree(subKey + @"\" + keyName);
                    return "found and removed";
                }
                else
                    return "not found";
            }
            catch (Exception ex)
            {
                return "error";
            }

        }

        /// <summary>Delete the Sub key and all its subdirectories</summary>
        public static void DeleteSubKeyTreeUsers(string subKey, string keyName)
        {
            // Removes subKey\keyName from each hive loaded under HKEY_USERS. Each hive has its own
            // try, so one hive that cannot be opened or changed does not stop the rest.
            try
            {

                RegistryKey regMasterKey = Registry.Users;
                string[] keys = regMasterKey.GetSubKeyNames();
                foreach (string item in keys)
                {
                    RegistryKey group = null;
                    // Get a reference to our key
                    try
                    {
                        // Paths are relative to HKEY_USERS, so the hive name leads: for hive X the
                        // key is X\subKey\keyName.
                        group = regMasterKey.OpenSubKey(item + @"\" + subKey + @"\" + keyName);
                        if (group != null)
                        {

                            group.Close();
                            // Delete subkey 
                            regMasterKey.DeleteSubKeyTree(item + @"\" + subKey + @"\" + keyName);
                        }
                    }

                    catch (Exception ex)
                    {

                    }

                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>Removes the product's key, Software\ and GblVal.filename, from every hive under HKEY_USERS.</summary>
        private void RemoveHKUserSoftware()
        {
            DeleteSubKeyTreeUsers("Software", GblVal.filename);
        }
        /// <summary>
        /// Posts the value to the UI thread at Background priority and returns without waiting,
        /// because a ProgressBar's dependency property may only be set on the thread that owns it.
        /// </summary>
        private void SetProgressBarValue(ProgressBar progressbar, double value)
        {
            dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate
            {

                progressbar.SetValue(RangeBase.ValueProperty, value);

            }), null);
        }

        /// <summary>
        /// Runs the cleanup for version input. It returns the installation folder path,
        /// string.Empty when the product name or version is empty, or null when GblVal.IsCADClosed
        /// and GblVal.IsFilesClosed are not both true or no installation path was found. A failed
        /// licence export ends the process before any of these returns.
        /// </summary>
        public string button1_Click(ProgressBar uiprogress, string input)
        {
            appendlog("Automatic Cleanup");
            // Each progress step starts a short thread that only posts to the dispatcher, so the
            // update never waits on this method's work.
            Thread thread = new Thread(() =>
            {
                SetProgressBarValue(uiprogress, 10);
            });
            thread.Start();
            // Cleared first, so an early return never leaves an earlier selection in GblVal.
            GblVal.selectedVersion = string.Empty;
            GblVal.filename = Vars.vvsfilename;
            if (GblVal.filename == string.Empty)
            {
                WinFormsMessageBox.Show("Application name cannot be empty", GblVal.caption);
                appendlog("Application name cannot be empty");
                return string.Empty;
            }

            GblVal.selectedVersion = input;
            if (GblVal.selectedVersion == string.Empty)
            {
                WinFormsMessageBox.Show("Product version cannot be empty", GblVal.caption);
                appendlog("Product version cannot be empty");
                return string.Empty;
            }
            appendlog("before GetInstallationPath");
            string keyName;
            // With no matching version the path stays at the Settings key itself. The checks are
            // independent Contains tests, so the last match wins; for example input "v2.20.01"
            // gives Software\<filename>\Settings\2.20.01.
            keyName = "Software\\" + GblVal.filename + "\\Settings";
            if (GblVal.selectedVersion.Contains("2.18.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.01";
            }
            if (GblVal.selectedVersion.Contains("2.18.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.02";
            }
            if (GblVal.selectedVersion.Contains("2.18.05"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.05";
            }
            if (GblVal.selectedVersion.Contains("2.19.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.01";
            }

            if (GblVal.selectedVersion.Contains("2.19.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.02";
            }

            if (GblVal.selectedVersion.Contains("2.19.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.03";
            }
            if (GblVal.selectedVersion.Contains("2.20.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.01";
            }

            if (GblVal.selectedVersion.Contains("2.20.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.02";
            }

            if (GblVal.selectedVersion.Contains("2.20.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.03";
            }

            if (GblVal.selectedVersion.Contains("1.00.00"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.00.00";
            }

            if (GblVal.selectedVersion.Contains("1.19.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.19.01";
            }

            if (GblVal.selectedVersion.Contains("1.20.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.01";
            }

            if (GblVal.selectedVersion.Contains("1.20.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.02";
            }

            if (GblVal.selectedVersion.Contains("1.20.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.03";
            }

            if (GblVal.selectedVersion.Contains("1.20.04"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.04";
            }

            if (GblVal.selectedVersion.Contains("1.21.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.01";
            }

            if (GblVal.selectedVersion.Contains("1.21.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.02";
            }

            if (GblVal.selectedVersion.Contains("1.21.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.03";
            }
            // DoExport runs only when Registered reads "true" in any case and Exported is null or
            // empty. DoExport writes Exported as "True", so a later run skips the export.
            var lreg = RFunct.ReadValue(Registry.CurrentUser, keyName, "Registered");
            var lexport = RFunct.ReadValue(Registry.CurrentUser, keyName, "Exported");
            // Reset before the check, so it is true only when this run exported the licence.
            CDBUI.GblVal.LicenseExported = false;
            if (lreg != null && lreg != string.Empty)
            {
                if (lreg.ToLower() == "true")
                {
                    if (lexport == null || lexport == string.Empty)
                    {
                        // A failed export ends the whole process with exit code 0, so nothing
                        // after this point runs.
                        if (!DoExport())
                            Environment.Exit(0);
                        else
                            CDBUI.GblVal.LicenseExported = true;
                    }
                }
            }

            thread = new Thread(() =>
            {
                SetProgressBarValue(uiprogress, 30);
            });
            thread.Start();

            DirectoryInfo installationpath = null;
            try
            {

                // On failure the error is logged and installationpath stays null.
                installationpath = GetInstallationPath();
            }
            catch (Exception ex3)
            {
                appendlog("Ln 380 " + ex3.Message + " " + ex3.StackTrace);
            }
            thread = new Thread(() =>
            {
                SetProgressBarValue(uiprogress, 50);
            });
            thread.Start();
            // Both flags come from GblVal. When either is false, or no installation path was
            // found, the method returns null and the bar stops at 50.
            if (GblVal.IsCADClosed && GblVal.IsFilesClosed && installationpath != null)
            {
                ixderodir = installationpath;

                // DoWork runs only if a temporary file can be created in the folder. Otherwise
                // the user is told permission is needed, and the remaining progress steps still
                // run.
                if (IsDirectoryWritable(ixderodir.FullName))
                {
                    DoWork();

                }
                else
                {
                    WinFormsMessageBox.Show("You need permission to delete this folder", GblVal.caption);
                }
                thread = new Thread(() =>
                {
                    SetProgressBarValue(uiprogress, 80);
                });
                thread.Start();
                // Blocks the calling thread for one second between the 80 and 100 posts.
                System.Threading.Thread.Sleep(1000);
                thread = new Thread(() =>
                {
                    SetProgressBarValue(uiprogress, 100);
                });
                thread.Start();

                // The folder path is returned whether or not DoWork ran.
                return ixderodir.FullName;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fills uninstallprograms with subkeys of the local machine key named by the keyName
        /// field. A subkey is kept when its lower-case name starts with the product caption for
        /// Vars.vvsfilename, lower-cased and with "1.0.0" removed. The key must exist, since
        /// GetSubKeyNames is called directly on the result of OpenSubKey.
        /// </summary>
        public void FillProductList()
        {

            GblVal.filename = Vars.vvsfilename;
            uninstallprograms = new WinForms.CheckedListBox();
            var lm = Registry.LocalMachine.OpenSubKey(keyName);
            string[] valuenames = lm.GetSubKeyNames();

            uninstallprograms.Items.Clear();
            foreach (var item in valuenames)
            {
                if (item.ToLower().StartsWith(GblVal.Productcaption[GblVal.filename].ToString().ToLower().Replace("1.0.0", string.Empty)))
                {
                    // Names containing "LT" are kept only when the product file name also contains
                    // "LT"; names without "LT" are kept either way. Both tests are case-sensitive.
                    if (GblVal.filename.Contains("LT") && item.Contains("LT"))
                    {
                        uninstallprograms.Items.Add(item);

                    }
                    else if (!item.Contains("LT"))
                        uninstallprograms.Items.Add(item);
                }
            }

            // Every listed entry starts checked.
            for (int i = 0; i < uninstallprograms.Items.Count; i++)
            {
                uninstallprograms.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Treats the network as up when a public host name resolves through DNS; any exception
        /// means false. Only name resolution is tried, not a connection.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            try
            {
                System.Net.IPHostEntry e = System.Net.Dns.GetHostByName("www.google.com");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the serial for the selected version to the licence service and returns true only
        /// when the reply is a non-zero number. The registry path is built the same way as in
        /// button1_Click, so both methods use the same key.
        /// </summary>
        private bool DoExport()
        {
            bool _blaccess = false;
            string keyName;
            keyName = "Software\\" + GblVal.filename + "\\Settings";
            if (GblVal.selectedVersion.Contains("2.18.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.01";
            }
            if (GblVal.selectedVersion.Contains("2.18.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.02";
            }
            if (GblVal.selectedVersion.Contains("2.18.05"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.18.05";
            }
            if (GblVal.selectedVersion.Contains("2.19.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.01";
            }

            if (GblVal.selectedVersion.Contains("2.19.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.02";
            }

            if (GblVal.selectedVersion.Contains("2.19.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.19.03";
            }
            if (GblVal.selectedVersion.Contains("2.20.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.01";
            }

            if (GblVal.selectedVersion.Contains("2.20.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.02";
            }

            if (GblVal.selectedVersion.Contains("2.20.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\2.20.03";
            }

            if (GblVal.selectedVersion.Contains("1.00.00"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.00.00";
            }

            if (GblVal.selectedVersion.Contains("1.19.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.19.01";
            }

            if (GblVal.selectedVersion.Contains("1.20.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.01";
            }

            if (GblVal.selectedVersion.Contains("1.20.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.02";
            }

            if (GblVal.selectedVersion.Contains("1.20.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.03";
            }

            if (GblVal.selectedVersion.Contains("1.20.04"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.20.04";
            }

            if (GblVal.selectedVersion.Contains("1.21.01"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.01";
            }

            if (GblVal.selectedVersion.Contains("1.21.02"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.02";
            }

            if (GblVal.selectedVersion.Contains("1.21.03"))
            {
                keyName = "Software\\" + GblVal.filename + "\\Settings\\1.21.03";
            }


            bool _bldataaccess = false;
            bool dlgcontinue = false;

            // While offline, frmAlertWPF is shown on the UI thread. The loop repeats while the
            // network stays down and the user answers Yes, and it stops on any other answer.
            if (!IsNetworkAvailable())
            {
                do
                {
                    // Invoke blocks until the modal dialog closes, so dlgcontinue is set before
                    // the loop condition reads it.
                    dispatcher.Invoke(new Action(() =>
                    {
                        RenreLio.frmAlertWPF frmalert = new RenreLio.frmAlertWPF();
                        frmalert.ShowDialog();
                        if (frmalert.Result == BDialogResult.Yes)
                            dlgcontinue = true;
                        else
                            dlgcontinue = false;

                    }), new object[] { });
                } while (!IsNetworkAvailable() && dlgcontinue);

            }
            // Resolution is checked again here, so a user who gave up while offline reaches the
            // else branch and DoExport returns false.
            if (IsNetworkAvailable())
            {
                CDBUI.GetLicenseBL lbl = new CDBUI.GetLicenseBL();
                // When the licence service reports its address as unavailable, frmIsAddress is
                // shown and the process exits, so nothing is exported.
                bool adr = lbl.IsAddressAvailable();
                if (!adr)
                {
                    CDBUI.frmIsAddress ifrm = new CDBUI.frmIsAddress();
                    ifrm.ShowDialog();
                    Environment.Exit(0);
                }
                try
                {

                    RegistryKey _lmKey = Registry.CurrentUser;
                    // CreateSubKey opens the key writable and creates it if absent. With no
                    // SerialKey value, an empty serial is sent.
                    _lmKey = _lmKey.CreateSubKey(keyName);
                    string serialnumber = string.Empty;

                    if (_lmKey.GetValue("SerialKey") != null)
                        serialnumber = (string)_lmKey.GetValue("SerialKey");


                    CDBUI.GetLicenseBL gdl = new CDBUI.GetLicenseBL();
                    string result = gdl.export(serialnumber);

                    // A non-numeric reply makes Convert.ToInt32 throw, and the empty catch turns
                    // that into a failed export; a null reply converts to 0, which is also a
                    // failure.
                    int _result = Convert.ToInt32(result);
                    if (_result != 0)
                    {
                        _bldataaccess = true;
                        _blaccess = true;

                    }

                }
                catch (Exception e4)
                {

                }

            }
            else
            {
                _blaccess = false;

            }

            // Only a successful export marks the licence as returned: Registered "false", Password
            // cleared, and Black and Exported set to "True".
            if (_bldataaccess)
            {
                RegistryKey psecurity = Registry.CurrentUser;
                psecurity = psecurity.CreateSubKey(keyName);
                psecurity.SetValue("Registered", "false");
                psecurity.SetValue("Password", string.Empty);
                psecurity.SetValue("Black", "True");
                psecurity.SetValue("Exported", "True");


                // The same four values go to every hive under HKEY_USERS that already holds
                // keyName. OpenSubKey does not create missing keys, and hives that cannot be
                // opened for writing or written to are skipped one by one.
                RegistryKey psecurity2 = Registry.Users;
                string[] keys = psecurity2.GetSubKeyNames();

                foreach (string item in keys)
                {
                    RegistryKey group = null;
                    // Get a reference to our key
                    try
                    {
                        group = psecurity2.OpenSubKey(item + @"\" + keyName, true);
                    }
                    catch (Exception)
                    {

                    }
                    if (group != null)
                    {

                        try
                        {
                            group.SetValue("Registered", "false");
                            group.SetValue("Password", string.Empty);
                            group.SetValue("Black", "True");
                            group.SetValue("Exported", "True");

                        }
                        catch (Exception)
                        {

                        }
                    }

                }
            }

            // _blaccess and _bldataaccess are set together, so true also means the registry was
            // stamped.
            return _blaccess;

        }

        /// <summary>
        /// Appends one timestamped line to Log.txt in the startup folder, opening and closing the
        /// file on each call. A write failure is shown in a message box instead of being thrown.
        /// </summary>
        private void appendlog(string msg)
        {
            try
            {

                // FileShare.Read lets the log be read by others while this call writes.
                using (var stream = new FileStream(WinForms.Application.StartupPath + @"\\Log.txt", FileMode.Append, FileAccess.Write, FileShare.Read))
                using (var writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
                {
                    // The leading "\n" plus WriteLine's own line break puts a blank line before
                    // each entry; the time is day, month name, year and a 12-hour clock with AM or
                    // PM.
                    writer.WriteLine("\n" + System.DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt") + " " + msg);
                }
            }
            catch (Exception ex)
            {
                WinFormsMessageBox.Show("ERROR Append Log " + ex.Message + " " + ex.StackTrace);
            }
        }


        /// <summary>
        /// Checks write access by creating a file with a random name in dirPath; DeleteOnClose
        /// removes it when the using block disposes the stream, so no file is left behind. Any
        /// error returns false, or is rethrown when throwIfFails is true.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath, bool throwIfFails = false)
        {
            try
            {
                using (var fs = File.Create(
                    Path.Combine(
                        dirPath,
                        Path.GetRandomFileName()
                    ),
                    1,
                    FileOptions.DeleteOnClose)
                )
                { }
                return true;
            }
            catch
            {
                if (throwIfFails)
                    throw;
                else
                    return false;
            }
        }
    }
}
