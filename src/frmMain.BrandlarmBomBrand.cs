/*
 * Deletes the add-on's files from several places: the markup software's per-user settings folders,
 * shared and per-user desktops, and the program folders of installed CAD products. Each removal
 * routine comes in two forms. The plain form works on the CAD path in
 * GblVal.InstalledCurrentCADProductPath and lets exceptions reach its caller. The form ending in
 * "m" wraps its work in a try block, logs failures through appendlog and returns "error", or
 * otherwise returns a bool as text. The BOM and BRAND "m" routines do not use the single stored
 * path; they take every CAD program path that getCADprogramPaths reads from the registry.
 */
using RenreLio;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;

namespace TelmeNix
{
    public partial class frmMain
    {
        #region CDBLUI
        /// <summary>
        /// Removes the tool sets, templates and form PDFs from the settings folder of every user
        /// profile, then the form PDFs and the tool and manual shortcuts from the public and
        /// current-user desktops. It has no try block, so the first failed delete stops the rest of
        /// the method and the exception goes to the caller.
        /// </summary>
        private void RemoveFilesFromCADproductPath_CDB1()
        {
            string sUserAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // The list comes back from Vars and is changed in place by the Add below, so the
            // current user's AppData folder is always processed even if the list is empty. If that
            // folder is already in the list it is simply processed twice; every delete is guarded
            // by an Exists check or by listing the files first, so a second pass finds nothing to
            // remove.
            List<string> myAppDataFoldersPaths = Vars.GetAppDataFolderPathForAllUsersOfTheSystem();
            myAppDataFoldersPaths.Add(sUserAppData);
            foreach(string s in myAppDataFoldersPaths) {
                // Picks the version subfolder from the product name. The tests run in order, so
                // EndsWith("21") wins first: "... 2021" gives 21 and "... 2020" gives 20.
                // Otherwise "2019" gives 19, "2018" gives 18 and "2017" gives 17, and any other
                // name falls back to 19.
                DirectoryInfo diRevThemeFolder = GblVal.InstalledProductName.EndsWith("21")
                    ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\21")
                    : (GblVal.InstalledProductName.EndsWith("20")
                      ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\20")
                      : (GblVal.InstalledProductName.Contains("2019")
                        ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\19")
                        : (GblVal.InstalledProductName.Contains("2018")
                          ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\18")
                          : (GblVal.InstalledProductName.Contains("2017")
                            ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\17")
                            : new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\19")))));
                // These names are matched exactly as written, with no change of case, against the
                // version folder. A name that is absent is skipped.
                var sFilesToDelete = new string[] { "CDBL.chk", "IxdeRo_BRANDLARM_19.bpx", "IxdeRo_BRANDLARM_20.bpx", "IxdeRo_BRANDLARM_21.bpx", "Brandlarm - Adress nr Sektions nr SBF10212.btx", "Brandlarm - Apparater SBF10212.btx", "Brandlarm - Centralutrustning SBF10211.btx", "Brandlarm - Centralutrustning SBF10212.btx", "Brandlarm - Detektering SBF10211.btx", "Brandlarm - Infofärger gränser SBF10212.btx", "Brandlarm - Larm SBF10211.btx", "Brandlarm - Ledningar.btx", "Brandlarm - Sektionsytor SBF10212.btx", "Brandlarm - Övervakning SBF10212.btx", "Brandlarm - SB Installation.btx", "Brandlarm - Textlistor.btx", "Brandlarm - Adress nr Sektions nr SBF10213.btx", "Brandlarm - Apparater SBF10213.btx", "Brandlarm - Centralutrustning SBF10213.btx", "Brandlarm - Infofärger gränser SBF10213.btx", "Brandlarm - Övervakning SBF10213.btx", "Brandlarm - Sektionsytor SBF10213.btx" };
                foreach (var sFile in sFilesToDelete) {
                    // The folder itself is never checked. If it does not exist, Exists is false
                    // for every file and nothing happens.
                    FileInfo fiFile = new FileInfo(diRevThemeFolder.FullName + "\\" + sFile);
                    if (fiFile.Exists)
                        fiFile.Delete();
                }
                // The tool set folder is emptied and then removed. The file loop covers only files
                // directly inside it, and DirectoryInfo.Delete without the recursive flag throws
                // if anything, such as a subfolder, is still in it.
                DirectoryInfo diRevThemeFolderb = new DirectoryInfo(diRevThemeFolder.FullName + "\\IxdeRo_BRANDLARM");
                FileInfo[] filesInRevThemeFolderb;
                if (diRevThemeFolderb.Exists) {
                    filesInRevThemeFolderb = diRevThemeFolderb.GetFiles("*.*");
                    foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                        fileInRevThemeFolder.Delete();
                    }
                    diRevThemeFolderb.Delete();
                }
                // Unlike the tool set folder, this template folder is kept. Only the files whose
                // lowercased names appear in the list below are deleted, and any other files are
                // left in place.
                DirectoryInfo diB = new DirectoryInfo(diRevThemeFolder.FullName + "\\IxdeRo mallfiler");
                if (diB.Exists) {
                    filesInRevThemeFolderb = diB.GetFiles("*.*");
                    // The names in this list are lowercase so they can match the lowercased file
                    // name, which makes the test ignore case. Enumerable.Contains then needs an
                    // exact, whole-name match.
                    string[] sDeleteFilesB = {
                                "ixdero sbf1021-1_alla blanketter.pdf",
                                "ixdero sbf1021-2-byggnagsöversikt.pdf",
                                "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                                "ixdero sbf1021-2-orienteringsritning.pdf",
                                "ixdero sbf1021-2-sektionsförteckning or.pdf",
                                "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                                "ixdero sbf1021-2-serviceritning.pdf",
                                "ixdero sbf1021-2-situationsplan.pdf",
                                "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                                "ixdero sbf1021-2-tul serviceritning.pdf",
                                "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                                "ixdero sbf1021-2_alla blanketter.pdf",
                                "ixdero sbf1021-3-gassläcksystem.pdf",
                                "sr sektionsförteckning_grund.pdf",
                                "or orienteringsritning_grund.pdf" };
                    foreach (var fileInRevThemeFolder in filesInRevThemeFolderb) {
                        // Example: "IxdeRo SBF1021-3-Gassläcksystem.PDF" lowercases to an entry
                        // in the list and is deleted, while "notes.pdf" is kept.
                        if (sDeleteFilesB.Contains(fileInRevThemeFolder.Name.ToLower())) {
                            fileInRevThemeFolder.Delete();
                        }
                    }
                }
                // The Templates folder gets the same filtered delete. Its list adds the function
                // description form and the A3 gas form, so those two are removed here but not from
                // the template folders on the desktops.
                DirectoryInfo diC = new DirectoryInfo(diRevThemeFolder.FullName + "\\Templates");
                if (diC.Exists) {
                    filesInRevThemeFolderb = diC.GetFiles("*.*");
                    string[] sDeleteFilesC = {
                                "ixdero sbf1021-1_alla blanketter.pdf",
                                "ixdero sbf1021-2-byggnagsöversikt.pdf",
                                "ixdero sbf1021-2-funktionsbeskrivning.pdf",
                                "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                                "ixdero sbf1021-2-orienteringsritning.pdf",
                                "ixdero sbf1021-2-sektionsförteckning or.pdf",
                                "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                                "ixdero sbf1021-2-serviceritning.pdf",
                                "ixdero sbf1021-2-situationsplan.pdf",
                                "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                                "ixdero sbf1021-2-tul serviceritning.pdf",
                                "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                                "ixdero sbf1021-2_alla blanketter.pdf",
                                "ixdero sbf1021-3-gassläcksystem.pdf",
                                "or orienteringsritning_grund.pdf",
                                "sr sektionsförteckning_grund.pdf",
                                "ixderobrand10213-a3_gas.pdf"
                    };
                    foreach (var fileInRevThemeFolder in filesInRevThemeFolderb) {
                        if (sDeleteFilesC.Contains(fileInRevThemeFolder.Name.ToLower())) {
                            fileInRevThemeFolder.Delete();
                        }
                    }
                }
            }
            // One list is shared by the public desktop folder and the current user's desktop
            // folder below. It matches the list used for the settings template folder.
            string[] sDeleteFilesD = {
                            "ixdero sbf1021-1_alla blanketter.pdf",
                            "ixdero sbf1021-2-byggnagsöversikt.pdf",
                            "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                            "ixdero sbf1021-2-orienteringsritning.pdf",
                            "ixdero sbf1021-2-sektionsförteckning or.pdf",
                            "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                            "ixdero sbf1021-2-serviceritning.pdf",
                            "ixdero sbf1021-2-situationsplan.pdf",
                            "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                            "ixdero sbf1021-2-tul serviceritning.pdf",
                            "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                            "ixdero sbf1021-2_alla blanketter.pdf",
                            "ixdero sbf1021-3-gassläcksystem.pdf",
                            "sr sektionsförteckning_grund.pdf",
                            "or orienteringsritning_grund.pdf" };
            // The path is made by appending text directly to Vars.Windows, so the result depends
            // on how that value ends.
            DirectoryInfo diD = new DirectoryInfo(Vars.Windows + "Users\\Public\\Desktop\\IxdeRo mallfiler");
            if (diD.Exists) {
                FileInfo[] filesInRevThemeFolderb = diD.GetFiles("*.*");
                foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                    if (sDeleteFilesD.Contains(fileInRevThemeFolder.Name.ToLower())) {
                        fileInRevThemeFolder.Delete();
                    }
                }
            }
            // The current user's desktop gets its own pass, because the public desktop folder
            // above does not cover per-user desktop contents.
            string sDesktopFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            DirectoryInfo diE = new DirectoryInfo(sDesktopFolder + "\\IxdeRo mallfiler");
            if (diE.Exists) {
                FileInfo[] filesInRevThemeFolderb = diE.GetFiles("*.*");
                foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                    if (sDeleteFilesD.Contains(fileInRevThemeFolder.Name.ToLower())) {
                        fileInRevThemeFolder.Delete();
                    }
                }
            }
            // Each shortcut and the manual is tried under two public desktop folder names. Every
            // delete sits behind its own Exists check, so a file that is absent from either place
            // does not stop the rest.
            FileInfo fiLnkUserFunktionsverktyg = new FileInfo(Vars.Windows + "\\Users\\Public\\Public Desktop\\BRANDLARM Verktyg.lnk");
            if (fiLnkUserFunktionsverktyg.Exists)
                fiLnkUserFunktionsverktyg.Delete();
            FileInfo fiLnkUserFunktionsverktyg_Other = new FileInfo(Vars.Windows + "\\Users\\Public\\Desktop\\BRANDLARM Verktyg.lnk");
            if (fiLnkUserFunktionsverktyg_Other.Exists)
                fiLnkUserFunktionsverktyg_Other.Delete();
            FileInfo fiLnkUserManual = new FileInfo(Vars.Windows + "\\Users\\Public\\Public Desktop\\BRANDLARM manual.lnk");
            if (fiLnkUserManual.Exists)
                fiLnkUserManual.Delete();
            FileInfo fiLnkUserManual_Other = new FileInfo(Vars.Windows + "Users\\Public\\Desktop\\BRANDLARM manual.lnk");
            if (fiLnkUserManual_Other.Exists)
                fiLnkUserManual_Other.Delete();
            // The variables are reused to remove the PDF copy of the manual from the same two
            // desktop folders.
            fiLnkUserManual = new FileInfo(Vars.Windows + "\\Users\\Public\\Public Desktop\\BRANDLARM manual.pdf");
            if (fiLnkUserManual.Exists)
                fiLnkUserManual.Delete();
            fiLnkUserManual_Other = new FileInfo(Vars.Windows + "\\Users\\Public\\Desktop\\BRANDLARM manual.pdf");
            if (fiLnkUserManual_Other.Exists)
                fiLnkUserManual_Other.Delete();
        }
        /// <summary>
        /// Covers the same targets as RemoveFilesFromCADproductPath_CDB1, but inside a try block.
        /// Any exception stops the remaining steps, is written to the log with its stack trace, and
        /// turns the result into "error". On success the method returns bFileExists as text.
        /// </summary>
        private string RemoveFilesFromCADproductPath_CDB1m()
        {
            bool bFileExists= false;
            try {
                string sUserAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                List<string> myAppDataFoldersPaths = Vars.GetAppDataFolderPathForAllUsersOfTheSystem();
                myAppDataFoldersPaths.Add(sUserAppData);
                foreach (string s in myAppDataFoldersPaths) {
                    // Uses the same version-folder choice as the plain form. For example, a
                    // product name containing "2018" but not ending in "21" or "20" gives the 18
                    // subfolder under each AppData path.
                    DirectoryInfo diRevThemeFolder = GblVal.InstalledProductName.EndsWith("21")
                    ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\21")
                    : (GblVal.InstalledProductName.EndsWith("20")
                      ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\20")
                      : (GblVal.InstalledProductName.Contains("2019")
                        ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\19")
                        : (GblVal.InstalledProductName.Contains("2018")
                          ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\18")
                          : (GblVal.InstalledProductName.Contains("2017")
                            ? new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\17")
                            : new DirectoryInfo(s + "\\Bluebeam Software\\Revu\\19")))));
                    // This is the same exact-case list of tool set and tool chest files as in the
                    // plain form. Files that are absent are skipped.
                    var sFilesToDelete = new string[] { "CDBL.chk", "IxdeRo_BRANDLARM_19.bpx", "IxdeRo_BRANDLARM_20.bpx", "IxdeRo_BRANDLARM_21.bpx", "Brandlarm - Adress nr Sektions nr SBF10212.btx", "Brandlarm - Apparater SBF10212.btx", "Brandlarm - Centralutrustning SBF10211.btx", "Brandlarm - Centralutrustning SBF10212.btx", "Brandlarm - Detektering SBF10211.btx", "Brandlarm - Infofärger gränser SBF10212.btx", "Brandlarm - Larm SBF10211.btx", "Brandlarm - Ledningar.btx", "Brandlarm - Sektionsytor SBF10212.btx", "Brandlarm - Övervakning SBF10212.btx", "Brandlarm - SB Installation.btx", "Brandlarm - Textlistor.btx", "Brandlarm - Adress nr Sektions nr SBF10213.btx", "Brandlarm - Apparater SBF10213.btx", "Brandlarm - Centralutrustning SBF10213.btx", "Brandlarm - Infofärger gränser SBF10213.btx", "Brandlarm - Övervakning SBF10213.btx", "Brandlarm - Sektionsytor SBF10213.btx" };
                    foreach (var sFile in sFilesToDelete) {
                        FileInfo fiFile = new FileInfo(diRevThemeFolder.FullName + "\\" + sFile);
                        if (fiFile.Exists)
                            fiFile.Delete();
                    }
                    DirectoryInfo diRevThemeFolderb = new DirectoryInfo(diRevThemeFolder.FullName + "\\IxdeRo_BRANDLARM");
                    FileInfo[] filesInRevThemeFolderb;
                    if (diRevThemeFolderb.Exists) {
                        filesInRevThemeFolderb = diRevThemeFolderb.GetFiles("*.*");
                        foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                            fileInRevThemeFolder.Delete();
                        }
                        // Throws if the folder still holds a subfolder. The catch below then ends
                        // the whole method with "error", and the later template and desktop steps
                        // do not run.
                        diRevThemeFolderb.Delete();
                    }
                    DirectoryInfo diB = new DirectoryInfo(diRevThemeFolder.FullName + "\\IxdeRo mallfiler");
                    if (diB.Exists) {
                        filesInRevThemeFolderb = diB.GetFiles("*.*");
                        // These are the same lowercase delete targets as the plain form's template
                        // folder list. Files not named here stay in the folder.
                        string[] sDeleteFilesB = {
                        "ixdero sbf1021-1_alla blanketter.pdf",
                        "ixdero sbf1021-2-byggnagsöversikt.pdf",
                        "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                        "ixdero sbf1021-2-orienteringsritning.pdf",
                        "ixdero sbf1021-2-sektionsförteckning or.pdf",
                        "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                        "ixdero sbf1021-2-serviceritning.pdf",
                        "ixdero sbf1021-2-situationsplan.pdf",
                        "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                        "ixdero sbf1021-2-tul serviceritning.pdf",
                        "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                        "ixdero sbf1021-2_alla blanketter.pdf",
                        "ixdero sbf1021-3-gassläcksystem.pdf",
                        "sr sektionsförteckning_grund.pdf",
                        "or orienteringsritning_grund.pdf"
                    };
                        foreach (var fileInRevThemeFolder in filesInRevThemeFolderb) {
                            if (sDeleteFilesB.Contains(fileInRevThemeFolder.Name.ToLower())) {
                                fileInRevThemeFolder.Delete();
                            }
                        }
                    }
                    DirectoryInfo diC = new DirectoryInfo(diRevThemeFolder.FullName + "\\Templates");
                    if (diC.Exists) {
                        filesInRevThemeFolderb = diC.GetFiles("*.*");
                        // The Templates list again adds the function description and A3 gas forms
                        // to the shared set.
                        string[] sDeleteFilesC = {
                        "ixdero sbf1021-1_alla blanketter.pdf",
                        "ixdero sbf1021-2-byggnagsöversikt.pdf",
                        "ixdero sbf1021-2-funktionsbeskrivning.pdf",
                        "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                        "ixdero sbf1021-2-orienteringsritning.pdf",
                        "ixdero sbf1021-2-sektionsförteckning or.pdf",
                        "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                        "ixdero sbf1021-2-serviceritning.pdf",
                        "ixdero sbf1021-2-situationsplan.pdf",
                        "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                        "ixdero sbf1021-2-tul serviceritning.pdf",
                        "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                        "ixdero sbf1021-2_alla blanketter.pdf",
                        "ixdero sbf1021-3-gassläcksystem.pdf",
                        "or orienteringsritning_grund.pdf",
                        "sr sektionsförteckning_grund.pdf",
                        "ixderobrand10213-a3_gas.pdf"
                        };
                        foreach (var fileInRevThemeFolder in filesInRevThemeFolderb) {
                            if (sDeleteFilesC.Contains(fileInRevThemeFolder.Name.ToLower())) {
                                fileInRevThemeFolder.Delete();
                            }
                        }
                    }
                }
                // The folder object is built before the name list, but nothing touches the disk
                // until the Exists check that follows.
                DirectoryInfo diD = new DirectoryInfo(Vars.Windows + "Users\\Public\\Desktop\\IxdeRo mallfiler");
                string[] sDeleteFilesD = {
                        "ixdero sbf1021-1_alla blanketter.pdf",
                        "ixdero sbf1021-2-byggnagsöversikt.pdf",
                        "ixdero sbf1021-2-manöver brandgasventilation.pdf",
                        "ixdero sbf1021-2-orienteringsritning.pdf",
                        "ixdero sbf1021-2-sektionsförteckning or.pdf",
                        "ixdero sbf1021-2-sektionsförteckning sr.pdf",
                        "ixdero sbf1021-2-serviceritning.pdf",
                        "ixdero sbf1021-2-situationsplan.pdf",
                        "ixdero sbf1021-2-tul larmdonsområdesritning.pdf",
                        "ixdero sbf1021-2-tul serviceritning.pdf",
                        "ixdero sbf1021-2-tul symbolförteckning sr.pdf",
                        "ixdero sbf1021-2_alla blanketter.pdf",
                        "ixdero sbf1021-3-gassläcksystem.pdf",
                        "sr sektionsförteckning_grund.pdf",
                        "or orienteringsritning_grund.pdf" };
                if (diD.Exists) {
                    FileInfo[] filesInRevThemeFolderb = diD.GetFiles("*.*");
                    foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                        if (sDeleteFilesD.Contains(fileInRevThemeFolder.Name.ToLower())) {
                            fileInRevThemeFolder.Delete();
                        }
                    }
                }
                string sDesktopFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                DirectoryInfo diE = new DirectoryInfo(sDesktopFolder + "\\IxdeRo mallfiler");
                if (diE.Exists) {
                    FileInfo[] filesInRevThemeFolderb = diE.GetFiles("*.*");
                    foreach (FileInfo fileInRevThemeFolder in filesInRevThemeFolderb) {
                        if (sDeleteFilesD.Contains(fileInRevThemeFolder.Name.ToLower())) {
                            fileInRevThemeFolder.Delete();
                        }
                    }
                }
                // The shortcut and manual paths here all append "Users\\..." directly to
                // Vars.Windows. Each file is still guarded by Exists.
                FileInfo fiLnkUserFunktionsverktyg = new FileInfo(Vars.Windows + "Users\\Public\\Public Desktop\\BRANDLARM Verktyg.lnk");
                if (fiLnkUserFunktionsverktyg.Exists)
                    fiLnkUserFunktionsverktyg.Delete();
                fiLnkUserFunktionsverktyg = new FileInfo(Vars.Windows + "Users\\Public\\Desktop\\BRANDLARM Verktyg.lnk");
                if (fiLnkUserFunktionsverktyg.Exists)
                    fiLnkUserFunktionsverktyg.Delete();
                FileInfo fiLnkUserManual = new FileInfo(Vars.Windows + "Users\\Public\\Public Desktop\\BRANDLARM manual.lnk");
                if (fiLnkUserManual.Exists)
                    fiLnkUserManual.Delete();
                FileInfo fiLnkUserManual_Other = new FileInfo(Vars.Windows + "Users\\Public\\Desktop\\BRANDLARM manual.lnk");
                if (fiLnkUserManual_Other.Exists)
                    fiLnkUserManual_Other.Delete();
                fiLnkUserManual = new FileInfo(Vars.Windows + "Users\\Public\\Public Desktop\\BRANDLARM manual.pdf");
                if (fiLnkUserManual.Exists)
                    fiLnkUserManual.Delete();
                fiLnkUserManual_Other = new FileInfo(Vars.Windows + "Users\\Public\\Desktop\\BRANDLARM manual.pdf");
                if (fiLnkUserManual_Other.Exists)
                    fiLnkUserManual_Other.Delete();
            } catch (Exception ex) {
                // Only the message and the stack trace are logged. The caller sees just the string
                // "error" and cannot tell which step failed.
                appendlog("remove files from CAD path EL " + ex.Message + " " + ex.StackTrace);
                return "error";
            }
            // On success this returns the text of a bool, "True" or "False", not the word "error".
            return bFileExists.ToString();
        }
        #endregion
        #region BOM
        /// <summary>
        /// Deletes the BOM add-on's files from the single CAD folder in
        /// GblVal.InstalledCurrentCADProductPath. Exceptions are not caught here.
        /// </summary>
        private void RemoveFilesFromCADproductPath_BOM()
        {
            // Several names are built from GblVal.filename, including a help file in a help
            // subfolder. Each name is later joined to the CAD path, so the help entry points into
            // that subfolder.
            string[] sFileNamesList = { "IxdeRoBOMUI.dll.config", GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix", "gfoidl.DataGridView.dll", "WindowsExplorer.dll", "IxdeRoRegisterBOM.exe" , "dbomiutility.dll" , "IxdeRoRegister.exe"};
            var sFileNamesList_Filtered = new List<string>();
            // Builds a filtered copy of the list. The three special names are compared in
            // lowercase against the product name: each is kept for deletion only when the product
            // name lacks the matching word. Every other name passes through unchanged.
            foreach (var fileName in sFileNamesList)
            {
                if (fileName.ToLower() == "interop.intellicad.dll")
                {
                    if (!(GblVal.InstalledProductName.ToLower().Contains("progecad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else if (fileName.ToLower() == "interop.zwcad.dll")
                {
                    // Example: for a product name containing "ZWCAD", Interop.ZWCAD.dll is left
                    // out of the delete list and stays in the CAD folder.
                    if (!(GblVal.InstalledProductName.ToLower().Contains("zwcad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else if (fileName.ToLower() == "managedwrapper.dll")
                {
                    if (!(GblVal.InstalledProductName.ToLower().Contains("zwcad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else
                {
                    sFileNamesList_Filtered.Add(fileName);
                }
            }
            // The filtered array replaces the original, so only the names that passed the checks
            // above are deleted.
            sFileNamesList = sFileNamesList_Filtered.ToArray();
            foreach (var sFile in sFileNamesList)
            {
                // The path is made from the stored CAD folder, the platform's directory separator
                // and the name. If that folder does not exist, Exists is simply false.
                FileInfo fiFile = new FileInfo(GblVal.InstalledCurrentCADProductPath + System.IO.Path.DirectorySeparatorChar + sFile);
                if (fiFile.Exists)
                    fiFile.Delete();
            }
        }
        /// <summary>
        /// The registry-driven form of the BOM removal. It deletes each listed file from every CAD
        /// program folder found by getCADprogramPaths, with no product-name filtering, and adds the
        /// BOM icon to the list.
        /// </summary>
        private string RemoveFilesFromCADproductPath_BOMm()
        {
            bool bRemoved = false;
            try
            {
                string[] sFileNamesList = { "IxdeRoBOMUI.dll.config", GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix", "gfoidl.DataGridView.dll", "WindowsExplorer.dll", "IxdeRoRegisterBOM.exe", "dbomiutility.dll", "IxdeRoRegister.exe","IxdeRoBOM.ico" };
                // Only the install paths from getCADprogramPaths are used, not the version names.
                object[] oPaths = getCADprogramPaths();
                string[] sCADpaths = (string[])oPaths[(int)CADItem.StringArrPath];
                // The outer loop goes over file names and the inner loop over CAD folders, so each
                // name is tried in every folder. A failed delete stops both loops through the
                // catch.
                foreach (var sFile in sFileNamesList)
                {
                    foreach (var CADpath in sCADpaths)
                    {
                        FileInfo fiFileVer = new FileInfo(CADpath + System.IO.Path.DirectorySeparatorChar + sFile);
                        if (fiFileVer.Exists)
                        {
                            fiFileVer.Delete();
                            // The flag records whether anything at all was deleted. Example: with
                            // two CAD folders and the icon present only in the second, that copy
                            // is deleted and the method returns "True".
                            bRemoved = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                appendlog("remove files from CAD path BOM " + ex.Message + " " + ex.StackTrace);
                // Any deletions made before the exception stay done, even though the result is
                // "error".
                return "error";
            }
            // Returns "False" when no listed file was found in any registry folder, including when
            // the registry gave no paths at all.
            return bRemoved.ToString();
        }
        /// <summary>
        /// Collects the install paths and version names of the CAD products listed under a fixed
        /// set of registry keys. It returns them as two parallel string arrays in one object array:
        /// paths at index 0 and names at index 1, in the same order and of the same length.
        /// </summary>
        public object[] getCADprogramPaths()
        {
            //AutoCAD LT
            string[] sKeysALT = { "SOFTWARE\\Autodesk\\AutoCAD LT\\R18", "SOFTWARE\\Autodesk\\AutoCAD LT\\R20", "SOFTWARE\\Autodesk\\AutoCAD LT\\R21", "SOFTWARE\\Autodesk\\AutoCAD LT\\R22", "SOFTWARE\\Autodesk\\AutoCAD LT\\R23", "SOFTWARE\\Autodesk\\AutoCAD LT\\R24", "SOFTWARE\\Autodesk\\AutoCAD LT\\R25", "SOFTWARE\\Autodesk\\AutoCAD LT\\R26" };
            //Do Registry checks
            Regfun myRegfun = new Regfun();
            // The two lists are filled together, one entry each per result, so an index into one
            // always matches the same index in the other.
            List<string> sCADpaths = new List<string>();
            List<string> sAcadVerNames = new List<string>();
            foreach (string sKey in sKeysALT) {
                ArrayList al = new ArrayList();
                // Regfun.doAutoCADReturn fills the ArrayList through the ref parameter. Keys that
                // yield nothing add no entries.
                myRegfun.doAutoCADReturn(sKey, ref al);
                // Each entry is cast to string[] by the foreach. Element 0 is stored as the
                // version name and element 1 as the path, so an entry of any other type throws an
                // InvalidCastException.
                foreach (string[] slist in al) {
                    sCADpaths.Add(slist[1]);
                    sAcadVerNames.Add(slist[0]);
                }
            }
            // Arrays are returned, so callers have to cast each element back to string[].
            return new object[]{sCADpaths.ToArray(),sAcadVerNames.ToArray()};
        }
        #endregion
        #region BRAND
        /// <summary>
        /// Deletes the BRAND add-on's program, menu, script, manual and plug-in files from the
        /// single stored CAD folder. The ZWCAD-specific files are kept when the product name says
        /// ZWCAD, and exceptions reach the caller.
        /// </summary>
        private void RemoveFilesFromCADproductPath_BRAND()
        {
            //Variant files are Interop.zwcad.dll, managedwrapper.dll
            string[] sFileNamesList = { "brandui.exe.config", GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "RoundButton.dll", "iutility.dll", "ManagedWrapper.dll", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix", "IxdeRoLicTransfer.exe", "brandui.dll", "startup.scr", "startupnomnuload.scr", "brandui0.dll", "brandui.exe", "IxdeRoRegisterBRAND.exe", "IxdeRoBRANDLT.mnu", "IxdeRoBRANDLT.mnr", "IxdeRoBRANDLT.cuix", "IxdeRo_BRAND_manual.pdf", "IxdeRo_BRAND_LT_manual.pdf", "IxdeRoBRAND32.zrx", "Interop.ZWCAD.dll", "BManagedWrapper.dll", "IxdeRoBRAND32.brx", "IxdeRoBRAND64.brx", "IxdeRoBRANDCsBrxMgd.dll", "IxdeRoRegister.exe" , "IxdeRoBRAND.ico"};
            // The same filter as the BOM routine applies here. Both Interop.ZWCAD.dll and
            // ManagedWrapper.dll appear in this list, so a product name containing "zwcad" keeps
            // both of them, while BManagedWrapper.dll is deleted in any case.
            var sFileNamesList_Filtered = new List<string>();
            // The comparisons lowercase each list entry, so "ManagedWrapper.dll" matches
            // "managedwrapper.dll" whatever its case in the list.
            foreach (var fileName in sFileNamesList)
            {
                if (fileName.ToLower() == "interop.intellicad.dll")
                {
                    if (!(GblVal.InstalledProductName.ToLower().Contains("progecad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else if (fileName.ToLower() == "interop.zwcad.dll")
                {
                    if (!(GblVal.InstalledProductName.ToLower().Contains("zwcad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else if (fileName.ToLower() == "managedwrapper.dll")
                {
                    if (!(GblVal.InstalledProductName.ToLower().Contains("zwcad")))
                    {
                        sFileNamesList_Filtered.Add(fileName);
                    }
                }
                else
                {
                    sFileNamesList_Filtered.Add(fileName);
                }
            }
            sFileNamesList = sFileNamesList_Filtered.ToArray();
            foreach (var sFile in sFileNamesList)
            {
                // Joins the stored CAD folder and the file name with the platform separator. Names
                // that are absent are skipped.
                FileInfo fiFile = new FileInfo(GblVal.InstalledCurrentCADProductPath + System.IO.Path.DirectorySeparatorChar + sFile);
                if (fiFile.Exists)
                    fiFile.Delete();
            }
        }
        /// <summary>
        /// Deletes the BRAND file list from every CAD folder found in the registry. It returns
        /// "True" if at least one file was removed, "False" if none was, and "error" after logging
        /// if any step throws.
        /// </summary>
        private string RemoveFilesFromCADproductPath_BRANDm()
        {
            bool bRemoved = false;
            try
            {
                // This list is used as is, with no product-name filtering, and it does not contain
                // Interop.ZWCAD.dll, so that file is never touched in the registry folders.
                string[] sFileNamesList = { "IxdeRoRegister.exe", "brandui.exe.config", GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "RoundButton.dll", "iutility.dll", "ManagedWrapper.dll", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix", "IxdeRoLicTransfer.exe", "brandui.dll", "startup.scr", "startupnomnuload.scr", "brandui0.dll", "brandui.exe", "IxdeRoRegisterBRAND.exe", "IxdeRoBRANDLT.mnu", "IxdeRoBRANDLT.mnr", "IxdeRoBRANDLT.cuix", "IxdeRo_BRAND_manual.pdf", "IxdeRo_BRAND_LT_manual.pdf", "IxdeRoBRAND32.zrx", "BManagedWrapper.dll", "IxdeRoBRAND32.brx", "IxdeRoBRAND64.brx", "IxdeRoBRANDCsBrxMgd.dll" , "IxdeRoBRAND.ico"};
                // Only the path array is used, not the version names.
                object[] oPaths = getCADprogramPaths();
                string[] sCADpaths = (string[])oPaths[(int)CADItem.StringArrPath];
                foreach (var sFile in sFileNamesList)
                {
                    // Every name is tried in every registry folder, so a file present in two CAD
                    // installs is deleted from both.
                    foreach (var CADpath in sCADpaths)
                    {
                        FileInfo fiFileVer = new FileInfo(CADpath + System.IO.Path.DirectorySeparatorChar + sFile);
                        if (fiFileVer.Exists)
                        {
                            fiFileVer.Delete();
                            bRemoved = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with its message and stack trace. Files deleted before the
                // exception are not restored.
                appendlog("remove files rom CAD path BRAND " + ex.Message + " " + ex.StackTrace);
                return "error";
            }
            // Gives "True" or "False" as text, so callers that check for "error" must compare
            // strings.
            return bRemoved.ToString();
        }
        #endregion
    }
}
