/*
 * Calls frmMain's private removal methods by reflection against files seeded under the test's own
 * folder, which also stands in for the user's AppData, desktop and profile folders. Each test puts
 * product files beside files that must stay, then compares sorted folder listings. The last two
 * tests check the helpers IsDirectoryWritable and the DeleteSubKeyTree variants directly.
 */
using System.IO;
using Microsoft.Win32;
using TelmeNix;
using Xunit;

namespace RenreLio.Tests
{
    /// <summary>The cleanups of CAD program and markup data folders, of shortcuts, and the helpers they rest on.</summary>
    public class FileCleanupTests : TestBase
    {
        [Fact]
        public void InteropAssemblyStaysWhenItsCadProgramIsTheChosenOne()
        {
            // For a progeCAD product name the Intellicad interop assembly stays, while the ZWCAD
            // one and the product icon go.
            GblVal.filename = "IxdeRoTELE";
            GblVal.InstalledCurrentCADProductPath = Files("CAD", "Interop.Intellicad.dll", "Interop.ZWCAD.dll", "IxdeRoTELE.ico");
            GblVal.InstalledProductName = "progeCAD 2020 Professional";
            Call("RemoveFilesFromCADproductPath_TELE");
            Assert.Equal(new[] { "Interop.Intellicad.dll" }, Entries("CAD"));

            // ZWCAD interop is put back and the product switched, so now the Intellicad assembly
            // left by the first pass is removed.
            Files("CAD", "Interop.ZWCAD.dll");
            GblVal.InstalledProductName = "ZWCAD 2021";
            Call("RemoveFilesFromCADproductPath_TELE");
            Assert.Equal(new[] { "Interop.ZWCAD.dll" }, Entries("CAD"));
        }

        /// <summary>
        /// The year in the product name picks the Revu folder number; a bare Revu name falls back
        /// to 19.
        /// </summary>
        [Theory]
        [InlineData("Revu 2021", "21")]
        [InlineData("Revu 2020", "20")]
        [InlineData("Revu 2019 eXtreme", "19")]
        [InlineData("Revu 2018 Standard", "18")]
        [InlineData("Revu 2017 CAD", "17")]
        [InlineData("Revu", "19")]
        public void MarkupDataFolderFollowsTheProductNameAndKeepsOtherTemplates(string productName, string folder)
        {
            GblVal.filename = "SCSB";
            GblVal.InstalledProductName = productName;
            // config is XDG_CONFIG_HOME, which TestBase makes Mono's ApplicationData.
            string revu = "config/Bluebeam Software/Revu/" + folder;
            Files(revu, "Säkerhet - CCTV.btx", "mine.btx", "IxdeRo_SAKERHET/tool.btx", "IxdeRo mallfiler/IxdeRo-SS2875-2019.pdf", "IxdeRo mallfiler/notes.pdf");

            Call("RemoveFilesFromCADproductPath_CDB3");

            // The tool set, the security template and IxdeRo_SAKERHET go; the user's own mine.btx
            // and notes.pdf stay.
            Assert.Equal(new[] { "IxdeRo mallfiler", "mine.btx" }, Entries(revu));
            Assert.Equal(new[] { "notes.pdf" }, Entries(revu + "/IxdeRo mallfiler"));

            // A second run, with the tool-set folder gone, still removes the templates.
            Files(revu, "IxdeRo mallfiler/IxdeRo-SS2875-2019.pdf");
            Call("RemoveFilesFromCADproductPath_CDB3");
            Assert.Equal(new[] { "notes.pdf" }, Entries(revu + "/IxdeRo mallfiler"));
        }

        [Fact]
        public void BrandlarmFilesLeaveTheAppDataOfEveryUserProfile()
        {
            string revu = "/AppData/Roaming/Bluebeam Software/Revu/19";
            Files("Profile" + revu, "CDBL.chk", "IxdeRo_BRANDLARM/larm.btx", "Templates/IxdeRoBRAND10213-A3_gas.pdf", "Templates/own.pdf");
            Files("config/Bluebeam Software/Revu/19", "CDBL.chk");
            // ProfileList entry whose ProfileImagePath points at the Profile folder, through which
            // the method reaches each user profile's AppData.
            Key(HKLM, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\S-1-5-21-RenreLioTest", "ProfileImagePath", Path.Combine(root, "Profile"));

            Call("RemoveFilesFromCADproductPath_CDB1");

            Assert.Equal(new[] { "Templates" }, Entries("Profile" + revu));
            Assert.Equal(new[] { "own.pdf" }, Entries("Profile" + revu + "/Templates"));
            // The CDBL.chk in the current user's own AppData goes as well.
            Assert.Empty(Entries("config/Bluebeam Software/Revu/19"));
        }

        [Fact]
        public void ShortcutsNamedByVersionCaptionAndProductKeyLeaveTheDesktop()
        {
            GblVal.selectedVersion = "IxdeRo EL 2.20.01";
            // Both the caption form and the filename-plus-number form go; the shortcut of another
            // version stays.
            Files("Desktop", "IxdeRo EL 2.20.01.lnk", "IxdeRoEL 2.20.01.lnk", "IxdeRo EL 2.19.01.lnk");

            Call("RemoveShortcuts");

            Assert.Equal(new[] { "IxdeRo EL 2.19.01.lnk" }, Entries("Desktop"));
        }

        [Fact]
        public void IsDirectoryWritableIsFalseForAFolderThatDoesNotExist()
        {
            Assert.True((bool)Call("IsDirectoryWritable", root, false));
            Assert.False((bool)Call("IsDirectoryWritable", Path.Combine(root, "Missing"), false));
            // Only config remains in root, so the writability probe leaves nothing behind.
            Assert.Equal(new[] { "config" }, Entries(""));
        }

        [Fact]
        public void DeleteSubKeyTreeBoolAndStringTellAPresentKeyFromAnAbsentOne()
        {
            Key(HKCU, @"Software\RenreLioTest\One\Sub");
            Key(HKCU, @"Software\RenreLioTest\Two");

            Assert.True(frmMain.DeleteSubKeyTreeBool(HKCU, @"Software\RenreLioTest", "One"));
            // A second delete of the same subkey reports false instead of throwing.
            Assert.False(frmMain.DeleteSubKeyTreeBool(HKCU, @"Software\RenreLioTest", "One"));
            Assert.Equal("found and removed", frmMain.DeleteSubKeyTreeString(HKCU, @"Software\RenreLioTest", "Two"));
            Assert.Equal("not found", frmMain.DeleteSubKeyTreeString(HKCU, @"Software\RenreLioTest", "Two"));
            // The delete took the Sub child along with One.
            Assert.False(HasKey(HKCU, @"Software\RenreLioTest\One"));
        }
    }
}
