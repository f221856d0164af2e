/*
 * Deletes the files that add-on products leave in CAD program folders, removes their desktop and
 * start-menu shortcuts, and collects registry key names into keylist. Each product has two
 * deletion methods. The plain one deletes a fixed file list from the single folder in
 * GblVal.InstalledCurrentCADProductPath, first dropping interop assemblies the installed program
 * itself needs, and lets any I/O error reach its caller. The one ending in m deletes its list from
 * every folder that getCADprogramPaths reports and returns "True", "False" or "error" instead of
 * throwing. Names built from GblVal.filename mean that value must be set before any deletion runs,
 * and DoReg needs keylist created before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;//this lets you search out a running program by name
using System.ServiceProcess  ;
using System.IO;
using Ionic.Zip;
using System.Xml.XPath;
using System.Management;
using Microsoft.Win32;
using TelmeNix;

namespace TelmeNix
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Deletes the VVS list from the active CAD folder only. Absent files are skipped. Two
        /// interop assemblies are kept when the installed program's name matches them. A Delete
        /// that throws, for example on a locked or read-only file, leaves the method at once and
        /// leaves every later file on disk.
        /// </summary>
        private void RemoveFilesFromCADproductPath_VVS()
        {
            // Entries built from GblVal.filename change with the product. With a filename of
            // "Abc", the list holds "Abc.cuix", "AbcUI.dll" and "help\\Abc.chm", and the last of
            // these deletes from the help subfolder under the CAD path.
            string[] foldercleanlist = { "don.slb", "IBB.slb", "ISOL.SLB", "point.slb", "S50-DET.SLB", "S55-DET.slb", "S57-DET.slb"
                , "S57-DETE.slb", "S80-DET.SLB", "V50-2d.slb", "V50-I2D.SLB", "V57KDC.SLB", "V57KDG.slb", "V57KDLD.SLB", "V57KDR.SLB", "VEKY.SLB"
                , "VENT1.SLB", "VENT2.SLB", "VENT21.SLB", "VENT22.SLB", "VENT23.SLB", "VENT3.SLB", "vent50.slb", "VESR.SLB", "VEVE.SLB", "VEVS.SLB"
                , "VS1.SLB", "VS2.SLB", "VS3.SLB", "VSDI.SLB", "VSKY.SLB", "VSSR.SLB", "VSVE.SLB", "vsvent.slb", "VSVS.SLB", "VVSDG.SLB", "VVSGR.SLB"
                , "VVSKY.SLB", "VVSSR.SLB", "VVSVE.SLB", "VVSVS.SLB", "VS50-DET.slb", GblVal.filename + "_icon.mnu", GblVal.filename + "UI.dll.config"
                , "Interop.IntelliCAD.dll", "icondlg.dll", "Interop.Slide.dll", "AxInterop.Slide.dll", GblVal.filename + ".chm", "TabControlEX.dll", "help\\" + GblVal.filename + ".chm", "RoundButton.dll"
                , "viutility.dll", "VManagedWrapper.dll", "DotRas.dll", GblVal.filename + "UI.dll", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr"
                , GblVal.filename + ".cui",GblVal.filename + ".cuix"
                ,"Interop.ZWCAD.dll","IxdeRoVVS32.zrx","BVManagedWrapper.dll","IxdeRoVVS32.brx","IxdeRoVVS64.brx","IxdeRoVVSCsBrxMgd.dll"
                ,"IxdeRoRegister.exe","IxdeRoVVS_icon.mnu","vvs.chm"};
            List<string> newcleanlist = new List<string>();
            // Filter pass that copies every entry into newcleanlist except an interop assembly
            // whose own program is the one installed.
            foreach (var x in foldercleanlist)
            {
                // Both sides are lowercased, so the file name matches this branch in any casing.
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    // The installed product name is lowercased for a substring test, and a null
                    // name throws NullReferenceException here. When the name holds the checked
                    // word, the file is not added and so stays on disk.
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "interop.zwcad.dll")
                {
                    // Same test for the second interop assembly, against a different word in the
                    // installed name.
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            // The filtered array replaces the original, so the delete loop never sees the skipped
            // assemblies.
            foldercleanlist = newcleanlist.ToArray();
            foreach (string filename in foldercleanlist)
            {
                // Exists is checked before Delete, so names that are not present cost only a
                // lookup and raise no error.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Deletes a VVS list from every CAD folder returned by getCADprogramPaths, with no name
        /// filtering because the list leaves out the interop assemblies. Returns "True" if at least
        /// one file was deleted and "False" if none existed, which includes the case where no
        /// folders come back. Returns "error" after logging if anything throws; files already
        /// deleted by then stay deleted.
        /// </summary>
        private string RemoveFilesFromCADproductPath_VVSm()
        {
            // Set on the first successful delete and never reset, so one hit in any folder makes
            // the result "True".
            bool containselement = false;
            try
            {
                string[] foldercleanlist = { "don.slb", "Dons.slb", "IBB.slb", "ISOL.SLB", "point.slb", "S50-DET.SLB", "S55-DET.slb", "S57-DET.slb"
                , "S57-DETE.slb", "S80-DET.SLB", "V50-2d.slb", "V50-I2D.SLB", "V57KDC.SLB", "V57KDG.slb", "V57KDLD.SLB", "V57KDR.SLB", "VEKY.SLB"
                , "VENT1.SLB", "VENT2.SLB", "VENT21.SLB", "VENT22.SLB", "VENT23.SLB", "VENT3.SLB", "vent50.slb", "VESR.SLB", "VEVE.SLB", "VEVS.SLB"
                , "VS1.SLB", "VS2.SLB", "VS3.SLB", "VSDI.SLB", "VSKY.SLB", "VSSR.SLB", "VSVE.SLB", "vsvent.slb", "VSVS.SLB", "VVSDG.SLB", "VVSGR.SLB"
                , "VVSKY.SLB", "VVSSR.SLB", "VVSVE.SLB", "VVSVS.SLB", "VS50-DET.slb", GblVal.filename + "_icon.mnu", GblVal.filename + "UI.dll.config"
                , "icondlg.dll", "Interop.Slide.dll", "AxInterop.Slide.dll", GblVal.filename + ".chm", "TabControlEX.dll", "help\\" + GblVal.filename + ".chm", "RoundButton.dll"
                , "viutility.dll", "VManagedWrapper.dll", "DotRas.dll", GblVal.filename + "UI.dll", GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr"
                , GblVal.filename + ".cui",GblVal.filename + ".cuix"
                ,"IxdeRoVVS32.zrx","BVManagedWrapper.dll","IxdeRoVVS32.brx","IxdeRoVVS64.brx","IxdeRoVVSCsBrxMgd.dll"
                ,"IxdeRoRegister.exe","vvs.chm"};
                var CADprogramPaths = getCADprogramPaths();
                // The returned collection is indexed by CADItem values cast to int, and each slot
                // is cast to string[]. A slot of another type throws InvalidCastException, and the
                // catch turns that into "error".
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];
                // The outer loop runs over names and the inner loop over folders, so n names and k
                // folders give n times k checks. A name found in two folders is deleted from both.
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message and stack trace go to appendlog, while the caller sees only the
                // string "error".
                appendlog("remove files from CAD path VVS " + e.Message + " " + e.StackTrace);
                return "error";
            }
            // bool.ToString yields "True" or "False" with that capitalization, and callers
            // comparing strings must match it.
            return containselement.ToString();
        }

        /// <summary>
        /// Single-folder deletion for the EL list. Only the first interop assembly goes through the
        /// name filter here, so the second interop assembly in this list is always deleted when
        /// present.
        /// </summary>
        private void RemoveFilesFromCADproductPath_EL()
        {
            string[] foldercleanlist = { "IxdeRoRegister.exe", GblVal.filename + "UI.dll.config", "Interop.IntelliCAD.dll"
                , GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "eiutility.dll"
                , "EManagedWrapper.dll"
                , GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui",GblVal.filename + ".cuix"
                , GblVal.filename + "UI.dll"
                , "IxdeRoRegisterEL.exe"
                , "IxdeRoEL32.zrx"
                , "Interop.ZWCAD.dll"
                ,"BEManagedWrapper.dll","IxdeRoEL32.brx","IxdeRoEL64.brx","IxdeRoELCsBrxMgd.dll"
                ,"IxdeRoEL.ico"};
            // There is a single conditional branch, and every other entry passes straight through
            // to deletion.
            List<string> newcleanlist = new List<string>();
            foreach (var x in foldercleanlist)
            {
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            foldercleanlist = newcleanlist.ToArray();

            foreach (string filename in foldercleanlist)
            {
                // There is no catch here, so permission and sharing errors from Delete reach the
                // caller and stop the remaining names.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Multi-folder EL deletion that reports "True", "False" or "error" by the same rule as the
        /// VVS m method. Its list holds no interop assemblies, so no filter is applied.
        /// </summary>
        private string RemoveFilesFromCADproductPath_ELm()
        {
            bool containselement = false;
            try
            {
                // This list also names an _icon.mnu file that the single-folder EL list does not
                // include.
                string[] foldercleanlist = { "IxdeRoRegister.exe", GblVal.filename + "UI.dll.config"
                , GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "eiutility.dll"
                , "EManagedWrapper.dll"
                , GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui",GblVal.filename + ".cuix"
                , GblVal.filename + "UI.dll"
                , "IxdeRoRegisterEL.exe"
                , "IxdeRoEL32.zrx"
                ,"BEManagedWrapper.dll","IxdeRoEL32.brx","IxdeRoEL64.brx","IxdeRoELCsBrxMgd.dll"
                ,"IxdeRoEL_icon.mnu",
                "IxdeRoEL.ico"};
                var CADprogramPaths = getCADprogramPaths();
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];

                // A throwing delete ends both loops together, and the names and folders not yet
                // reached are left untouched.
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Logged with an EL prefix so failures can be told apart from the other product
                // methods in the log.
                appendlog("remove files from CAD path EL " + e.Message + " " + e.StackTrace);
                return "error";
            }
            return containselement.ToString();
        }


        ///BEGIN VVS LT

        private void RemoveFilesFromCADproductPath_VVS_LT()
        {
            // Besides slide libraries, this list covers executables, startup scripts, icons and a
            // manual. One UI executable name appears twice, and the second pass finds the file
            // already gone, so Exists is false and nothing happens.
            string[] foldercleanlist = { "don.slb", "IBB.slb", "ISOL.SLB", "point.slb", "S50-DET.SLB", "S55-DET.slb", "S57-DET.slb",
                    "S57-DETE.slb", "S80-DET.SLB", "V50-2d.slb", "V50-I2D.SLB", "V57KDC.SLB", "V57KDG.slb",
                    "V57KDLD.SLB", "V57KDR.SLB", "VEKY.SLB", "VENT1.SLB", "VENT2.SLB", "VENT21.SLB", "VENT22.SLB",
                    "VENT23.SLB", "VENT3.SLB", "vent50.slb", "VESR.SLB", "VEVE.SLB", "VEVS.SLB", "VS1.SLB", "VS2.SLB",
                    "VS3.SLB", "VSDI.SLB", "VSKY.SLB", "VSSR.SLB", "VSVE.SLB", "vsvent.slb", "VSVS.SLB", "VVSDG.SLB",
                    "VVSGR.SLB", "VVSKY.SLB", "VVSSR.SLB", "VVSVE.SLB", "VVSVS.SLB", "VS50-DET.slb", "KNXSLB.slb",
                    "IxdeRoVVSUI.exe.config", "IxdeRoVVSLT.exe", "IxdeRoVVSUI.exe", "IxdeRoVVS.lin",
                    "RoundButton.dll", "viutility.dll", "TabControlEX.dll", "IxdeRoLicTransfer.exe",
                    "startup.scr", "startupnomnuload.scr", "brandui0.dll"
,"IxdeRoVVSUI.exe","IxdeRoRegisterVVS.exe"
,"IxdeRoVVSLT.mnu","IxdeRoVVSLT.mnr","IxdeRoVVSLT.cuix"
,"IxdeRo_VVS_manual.pdf"
,"IxdeRoVVSLTx64.dbx"
,"IxdeRoVVSLT.ico"
,"IxdeRoVVS.ico"
,"IxdeRoRegister.exe","vvs.chm"};
            // Three names are filtered here, and the ManagedWrapper.dll branch uses the same word
            // test as the second interop assembly.
            List<string> newcleanlist = new List<string>();
            foreach (var x in foldercleanlist)
            {
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "interop.zwcad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "managedwrapper.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            foldercleanlist = newcleanlist.ToArray();
            foreach (string filename in foldercleanlist)
            {
                // Only the active folder is used here, and the LTm method covers every known
                // folder.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Deletes the same VVS LT list from every folder returned by getCADprogramPaths, with no
        /// name filtering. Returns "True" if any file was deleted, "False" if none was found and
        /// "error" after logging an exception.
        /// </summary>
        private string RemoveFilesFromCADproductPath_VVS_LTm()
        {
            bool containselement = false;
            try
            {
                string[] foldercleanlist = { "don.slb", "IBB.slb", "ISOL.SLB", "point.slb", "S50-DET.SLB", "S55-DET.slb", "S57-DET.slb",
                    "S57-DETE.slb", "S80-DET.SLB", "V50-2d.slb", "V50-I2D.SLB", "V57KDC.SLB", "V57KDG.slb",
                    "V57KDLD.SLB", "V57KDR.SLB", "VEKY.SLB", "VENT1.SLB", "VENT2.SLB", "VENT21.SLB", "VENT22.SLB",
                    "VENT23.SLB", "VENT3.SLB", "vent50.slb", "VESR.SLB", "VEVE.SLB", "VEVS.SLB", "VS1.SLB", "VS2.SLB",
                    "VS3.SLB", "VSDI.SLB", "VSKY.SLB", "VSSR.SLB", "VSVE.SLB", "vsvent.slb", "VSVS.SLB", "VVSDG.SLB",
                    "VVSGR.SLB", "VVSKY.SLB", "VVSSR.SLB", "VVSVE.SLB", "VVSVS.SLB", "VS50-DET.slb", "KNXSLB.slb",
                    "IxdeRoVVSUI.exe.config", "IxdeRoVVSLT.exe", "IxdeRoVVSUI.exe", "IxdeRoVVS.lin",
                    "RoundButton.dll", "viutility.dll", "TabControlEX.dll", "IxdeRoLicTransfer.exe",
                    "startup.scr", "startupnomnuload.scr", "brandui0.dll"
,"IxdeRoVVSUI.exe","IxdeRoRegisterVVS.exe"
,"IxdeRoVVSLT.mnu","IxdeRoVVSLT.mnr","IxdeRoVVSLT.cuix"
,"IxdeRo_VVS_manual.pdf"
,"IxdeRoVVSLTx64.dbx"
, "IxdeRoVVSLT.ico"
, "IxdeRoVVS.ico"
,"IxdeRoRegister.exe", "vvs.chm"};
                // The folder lookup runs inside the try, so a failure while collecting folders is
                // logged and returns "error" just like a failed delete.
                var CADprogramPaths = getCADprogramPaths();
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        // Each folder and name are joined with one backslash, so a folder string
                        // that already ends in a separator produces a doubled one.
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged with a VVS LT prefix that identifies this method in the log.
                appendlog("remove files from CAD path VVS LT " + e.Message + " " + e.StackTrace);
                return "error";
            }
            return containselement.ToString();
        }
        ///END VVS LT

        //START BRAND LT
        private void RemoveFilesFromCADproductPath_BRAND_LT()
        {
            // No entry depends on GblVal.filename, so this BRAND list is the same for every
            // installed product.
            string[] foldercleanlist = { "IxdeRoRegister.exe",
                    "IxdeRoBRANDLT.dbx", "IxdeRoBRANDLTx64.dbx", "IxdeRoBRANDLT.exe", "brandui.exe.config",
                    "RoundButton.dll", "iutility.dll", "ManagedWrapper.dll",
                    "startup.scr", "startupnomnuload.scr", "brandui0.dll","brandui.exe"
,"IxdeRoRegisterBRAND.exe"
,"IxdeRoBRANDLT.mnu","IxdeRoBRANDLT.mnr","IxdeRoBRANDLT.cuix"
,"IxdeRo_BRAND_manual.pdf","IxdeRo_BRAND_LT_manual.pdf"
,"IxdeRoBRAND32.zrx","Interop.ZWCAD.dll"
,"IxdeRoBRAND.ico","IxdeRoBRANDLT.ico"};
            // The same three-way filter as in the VVS LT method. ManagedWrapper.dll and the second
            // interop assembly are both present in this list, so both branches can take effect.
            List<string> newcleanlist = new List<string>();
            foreach (var x in foldercleanlist)
            {
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "interop.zwcad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "managedwrapper.dll")
                {
                    // A matching installed name keeps ManagedWrapper.dll in the active folder, and
                    // any other name lets it be deleted.
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            foldercleanlist = newcleanlist.ToArray();
            foreach (string filename in foldercleanlist)
            {
                // Deletion stops at the first exception, since this method has no catch.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Multi-folder BRAND LT deletion returning "True", "False" or "error". Its list leaves out
        /// the second interop assembly, so no folder loses that file through this method.
        /// </summary>
        private string RemoveFilesFromCADproductPath_BRAND_LTm()
        {
            bool containselement = false;
            try
            {
                string[] foldercleanlist = { "IxdeRoRegister.exe",
                    "IxdeRoBRANDLT.dbx", "IxdeRoBRANDLTx64.dbx", "IxdeRoBRANDLT.exe", "brandui.exe.config",
                    "RoundButton.dll", "iutility.dll", "ManagedWrapper.dll",
                    "startup.scr", "startupnomnuload.scr", "brandui0.dll","brandui.exe"
,"IxdeRoRegisterBRAND.exe"
,"IxdeRoBRANDLT.mnu","IxdeRoBRANDLT.mnr","IxdeRoBRANDLT.cuix"
,"IxdeRo_BRAND_manual.pdf","IxdeRo_BRAND_LT_manual.pdf"
,"IxdeRoBRAND32.zrx"
,"IxdeRoBRAND.ico","IxdeRoBRANDLT.ico"};
                var CADprogramPaths = getCADprogramPaths();
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];
                // Every name is looked up in every folder, so the result is "True" as soon as any
                // single pair matched.
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This log prefix is what to search for when tracing failures of this method.
                appendlog("remove fils from CAD path BRAND LT " + e.Message + " " + e.StackTrace);
                return "error";
            }
            return containselement.ToString();
        }

        //END BRAND LT

        //START EL LT

        private void RemoveFilesFromCADproductPath_EL_LT()
        {
            // Menu and customization names here come from RenreLio.Vars.vvsfilename rather than
            // GblVal.filename, so that value must be set before the list is built.
            string[] foldercleanlist ={"IxdeRoELLT.dbx","IxdeRoELLTx64.dbx","KNXSLB.slb","ELSLB.slb","IxdeRoELUI.exe.config"
                    ,"IxdeRoELLT.exe","IxdeRoELUI.exe","IxdeRoEL.lin"
,"eiutility.dll"
,RenreLio.Vars.vvsfilename + ".mnc", RenreLio.Vars.vvsfilename + ".mns", RenreLio.Vars.vvsfilename + ".mnr", RenreLio.Vars.vvsfilename + ".cui",RenreLio.Vars.vvsfilename + ".cuix"
,"IxdeRoLicTransfer.exe"
,"startup.scr","startupnomnuload.scr","IxdeRoELUI.exe"
,"IxdeRoRegisterEL.exe"
,"IxdeRoELLT.mnu","IxdeRoELLT.mnr","IxdeRoELLT.cuix"
,"IxdeRo_EL_manual.pdf","IxdeRoELLT.ico"};
            // No entry in this list equals the filtered assembly name, so every entry is copied
            // through unchanged and deleted if present.
            List<string> newcleanlist = new List<string>();
            foreach (var x in foldercleanlist)
            {
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            foldercleanlist = newcleanlist.ToArray();
            foreach (string filename in foldercleanlist)
            {
                // The active folder only; a missing file is skipped and a failing Delete throws to
                // the caller.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Deletes a shorter EL LT list of UI, registration, icon and manual files from every known
        /// CAD folder. The result follows the same "True", "False" or "error" rule.
        /// </summary>
        private string RemoveFilesFromCADproductPath_EL_LTm()
        {
            bool containselement = false;
            try
            {
                string[] foldercleanlist ={"IxdeRo_EL_manual.pdf","IxdeRoEL.ico","IxdeRoELLT.ico"
,"IxdeRoELUI.dll","IxdeRoELUI.dll.config","IxdeRoELUI.exe.config"
,"IxdeRoELUI.exe","eiutility.dll"
,"IxdeRoRegisterEL.exe","IxdeRoRegister.exe"};
                var CADprogramPaths = getCADprogramPaths();
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];
                // A name present in several folders is deleted from each, and one deletion is
                // enough to make the result "True".
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged with its own prefix text, which is the phrase to search for when tracing
                // this method.
                appendlog("remove files from CAD path Revu " + e.Message + " " + e.StackTrace);
                return "error";
            }
            return containselement.ToString();
        }

        ///END EL LT


        ///Start TELE available
        private void RemoveFilesFromCADproductPath_TELE()
        {
            // The .dwg template names contain non-ASCII letters and are matched exactly as
            // written. The list also removes a SQLite database and its assemblies from the active
            // folder.
            string[] foldercleanlist = { "IxdeRoRegister.exe", GblVal.filename + "UI.dll.config"
                , GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "tiutility.dll"
                , "TManagedWrapper.dll", "IxdeRoRegisterTELE.exe", "teleduninst.exe", "DrawingList.xls"
                , GblVal.filename + "UI.dll"
                , GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix"
                ,"slidestg.xml","Förbindningsschema.dwg","Förbindningstabell 1.dwg"
                ,"Förbindningstabell 2.dwg","Fördelningslista.dwg","Nätkarta s45.dwg","Nätkarta.dwg","Översiktsschema 1.dwg"
                ,"Översiktsschema 2.dwg","Översiktsschema s47.dwg"
                ,"IxdeRoTELEWizards.dll","IxdeRoTELEWizard.dll","WPFToolkit.dll","IxdeRoTELEFormatizze.dll","AvalonWizard.dll"
                ,"IxdeRoBatchPlot.dll","LayerSettings.sqlite","System.Data.SQLite.dll","System.Data.SQLite.lib"
                ,"IxdeRoTELE_Icon.mnu","SLBTELE.slb","Interop.Intellicad.dll","ticondlg.dll"
                ,"ManagedTestCommand.dll","NETLOADCommand_3.05_9.irx","IxdeRoPlugins.txt"
                ,"XML2XML.dll","LTCForm.dll","IxdeRoTELE DWG To PDF.pc3"
,"IxdeRoTELE32.zrx","Interop.ZWCAD.dll"
                ,"BTManagedWrapper.dll","IxdeRoTELE32.brx","IxdeRoTELE64.brx","IxdeRoTELECsBrxMgd.dll"
                ,"IxdeRoTELE.ico" };
            // Filters both interop assemblies with the same two name tests as the VVS method, and
            // everything else is deleted.
            List<string> newcleanlist = new List<string>();
            foreach (var x in foldercleanlist)
            {
                if (x.ToLower() == "interop.intellicad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("progecad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else if (x.ToLower() == "interop.zwcad.dll")
                {
                    if (!GblVal.InstalledProductName.ToLower().Contains("zwcad"))
                    {
                        newcleanlist.Add(x);
                    }
                }
                else
                {
                    newcleanlist.Add(x);
                }
            }
            foldercleanlist = newcleanlist.ToArray();
            
            foreach (string filename in foldercleanlist)
            {
                // Files are deleted one by one in list order, so an exception partway leaves the
                // later entries in place.
                FileInfo fi = new FileInfo(GblVal.InstalledCurrentCADProductPath + @"\" + filename);
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// The TELE list without the two interop assemblies, deleted from every known CAD folder.
        /// Returns "True", "False" or "error" by the same rule as the other m methods.
        /// </summary>
        private string RemoveFilesFromCADproductPath_TELEm()
        {
            bool containselement = false;
            try
            {
                string[] foldercleanlist = { "IxdeRoRegister.exe", GblVal.filename + "UI.dll.config"
                , GblVal.filename + ".chm", "help\\" + GblVal.filename + ".chm", "tiutility.dll"
                , "TManagedWrapper.dll", "IxdeRoRegisterTELE.exe", "teleduninst.exe", "DrawingList.xls"
                , GblVal.filename + "UI.dll"
                , GblVal.filename + ".mnc", GblVal.filename + ".mns", GblVal.filename + ".mnr", GblVal.filename + ".cui", GblVal.filename + ".cuix"
                ,"slidestg.xml","Förbindningsschema.dwg","Förbindningstabell 1.dwg"
                ,"Förbindningstabell 2.dwg","Fördelningslista.dwg","Nätkarta s45.dwg","Nätkarta.dwg","Översiktsschema 1.dwg"
                ,"Översiktsschema 2.dwg","Översiktsschema s47.dwg"
                ,"IxdeRoTELEWizards.dll","IxdeRoTELEWizard.dll","WPFToolkit.dll","IxdeRoTELEFormatizze.dll","AvalonWizard.dll"
                ,"IxdeRoBatchPlot.dll","LayerSettings.sqlite","System.Data.SQLite.dll","System.Data.SQLite.lib"
                ,"IxdeRoTELE_Icon.mnu","SLBTELE.slb","ticondlg.dll"
                ,"ManagedTestCommand.dll","NETLOADCommand_3.05_9.irx","IxdeRoPlugins.txt"
                ,"XML2XML.dll","LTCForm.dll","IxdeRoTELE DWG To PDF.pc3"
                ,"IxdeRoTELE32.zrx"
                ,"BTManagedWrapper.dll","IxdeRoTELE32.brx","IxdeRoTELE64.brx","IxdeRoTELECsBrxMgd.dll"
                ,"IxdeRoTELE.ico" };
                var CADprogramPaths = getCADprogramPaths();
                string[] prsPath = (string[])CADprogramPaths[(int)CADItem.StringArrPath];
                // The outer loop runs over names and the inner over folders, and the flag is set
                // on any successful delete.
                foreach (string filename in foldercleanlist)
                {
                    foreach (string pat in prsPath)
                    {
                        FileInfo fi = new FileInfo(pat + @"\" + filename);
                        if (fi.Exists)
                        {
                            fi.Delete();
                            containselement = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Message and stack trace are logged, and the caller receives only "error".
                appendlog("remove files from CAD path TELE " + e.Message + " " + e.StackTrace);
                return "error";
            }
            return containselement.ToString();
        }
        ///End Tele available




        private void RemoveShortcuts()
        {
            // All deletions share one try block, so the first exception shows a message box titled
            // with GblVal.selectedVersion and skips every later shortcut. Each candidate is
            // checked with Exists first.
            try
            {
                // The first candidate is the current user's desktop shortcut named exactly after
                // selectedVersion.
                FileInfo fi = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\" + GblVal.selectedVersion + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }
                // Split(' ').Last() keeps the last space-separated word of selectedVersion. For "A
                // B 7" the shortcut is the product caption plus " 7.lnk", and a version with no
                // spaces yields the whole string.
                fi = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\" + GblVal.Productcaption[GblVal.filename].ToString() + " " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }
                fi = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\" + GblVal.filename + " " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }

                // This and the later shared-desktop paths are fixed to the Users\Public folder on
                // drive C rather than read from the environment.
                FileInfo fip = new FileInfo(@"C:\Users\Public\Desktop\" + GblVal.Productcaption[GblVal.filename].ToString() + " " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                if (fip.Exists)
                {
                    fip.Delete();
                }
                fip = new FileInfo(@"C:\Users\Public\Desktop\" + GblVal.filename + " " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                if (fip.Exists)
                {
                    fip.Delete();
                }

                // Repeats the first check, so if the shortcut was deleted above, Exists is now
                // false and nothing happens.
                fi = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\" + GblVal.selectedVersion + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }
                // Both "Public Desktop" and "Desktop" under Users\Public are tried, so either
                // folder name is covered.
                fi = new FileInfo(@"C:\Users\Public\Public Desktop\" + GblVal.selectedVersion + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }
                fi = new FileInfo(@"C:\Users\Public\Desktop\" + GblVal.selectedVersion + ".lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }

                // The caption shortcut ending in " Verktyg" is removed from the same two shared
                // folders.
                fi = new FileInfo(@"C:\Users\Public\Public Desktop\" + GblVal.Productcaption[GblVal.filename].ToString() + " Verktyg.lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }
                fi = new FileInfo(@"C:\Users\Public\Desktop\" + GblVal.Productcaption[GblVal.filename].ToString() + " Verktyg.lnk");
                if (fi.Exists)
                {
                    fi.Delete();
                }


                // Manual and versioned shortcuts are removed only for products whose filename
                // contains the checked word in any casing.
                if (GblVal.filename.ToLower().Contains("skalaformat"))
                {
                    // GblVal.Windows is joined here with no separator, so it must end in a
                    // backslash for these paths to be valid.
                    fi = new FileInfo(GblVal.Windows + @"Users\Public\Public Desktop\IxdeRo SkalaFormat LT manual.lnk");
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                    fi = new FileInfo(GblVal.Windows + @"Users\Public\Desktop\IxdeRo SkalaFormat LT manual.lnk");
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                    fi = new FileInfo(GblVal.Windows + @"Users\Public\Desktop\IxdeRo SkalaFormat LT " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                    fi = new FileInfo(GblVal.Windows + @"Users\Public\Public Desktop\IxdeRo SkalaFormat LT " + GblVal.selectedVersion.Split(' ').Last() + ".lnk");
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                }

                // Targets the product's start-menu folder, named by its caption, under the
                // all-users start menu.
                DirectoryInfo d = new DirectoryInfo(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\IxdeRo\" + GblVal.Productcaption[GblVal.filename].ToString() + @"\");
                if (d.Exists)
                {
                    // Only .lnk files are deleted. DirectoryInfo.Delete without the recursive flag
                    // throws IOException if anything else remains, and the catch then shows that
                    // error.
                    FileInfo[] Files = d.GetFiles("*.lnk"); //Getting lnk files
                    foreach (FileInfo file in Files)
                    {
                        file.Delete();
                    }
                    d.Delete();
                }

            }
            catch (Exception e)
            {
                // Errors are shown to the user rather than logged, and nothing is returned to the
                // caller.
                MessageBox.Show("Error : " + e.Message, GblVal.selectedVersion, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Walks a fixed list of registry key paths and appends whatever GetRegKeydoCAD returns for
        /// each to keylist. Requires keylist to be non-null, and List.AddRange throws
        /// ArgumentNullException if a returned array is null.
        /// </summary>
        public void DoReg()
        {
            // Both the plain and the Wow6432Node form are listed for one vendor, so its 32-bit
            // registrations on 64-bit Windows are looked up as well.
            string[] list = {@"SOFTWARE\Autodesk\AutoCAD\R18.2",@"SOFTWARE\Autodesk\AutoCAD\R19.0",
            @"SOFTWARE\Autodesk\AutoCAD\R19.1",
            @"SOFTWARE\Wow6432Node\ProgeCAD\progeCAD\R13",
        @"SOFTWARE\Wow6432Node\ProgeCAD\progeCAD\R14",
        @"SOFTWARE\ProgeCAD\progeCAD\R13",
            @"SOFTWARE\ProgeCAD\progeCAD\R14"
        ///adding AutoCAD LT
        ,@"SOFTWARE\Autodesk\AutoCAD LT\R15", @"SOFTWARE\Autodesk\AutoCAD LT\R16",
            @"SOFTWARE\Autodesk\AutoCAD LT\R17", @"SOFTWARE\Autodesk\AutoCAD LT\R18",
            @"SOFTWARE\Autodesk\AutoCAD LT\R20", @"SOFTWARE\Autodesk\AutoCAD LT\R21",
            @"SOFTWARE\Autodesk\AutoCAD LT\R22", @"SOFTWARE\Autodesk\AutoCAD LT\R23",
    @"SOFTWARE\Autodesk\AutoCAD LT\R24",
    @"SOFTWARE\Autodesk\AutoCAD LT\R25",
    @"SOFTWARE\Autodesk\AutoCAD LT\R26"
            ///adding Bluebeam Revu
            ,@"SOFTWARE\Bluebeam Software\21", @"SOFTWARE\Bluebeam Software\20", @"SOFTWARE\Bluebeam Software\2019", @"SOFTWARE\Bluebeam Software\2018", @"SOFTWARE\Bluebeam Software\2017"};
            // A single Regfun instance serves every lookup in the loop.
            Regfun reg = new Regfun();
            foreach (string productf in list)
            {
                // Nothing here catches exceptions, so a failing lookup stops the remaining paths
                // and propagates to the caller.
                string[] keys = reg.GetRegKeydoCAD(productf);

                // Keys are appended after the earlier ones without removing duplicates, so keylist
                // keeps the order of the path list.
                keylist.AddRange(keys);

            }

        }
    }
}
