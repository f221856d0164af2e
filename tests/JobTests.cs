/*
 * Runs GetInstallationPath and then DoWork, passing the found folder through the ixderodir field,
 * as a full cleanup of one version; the other tests cover the product list filled by
 * FillProductList and the CAD profile keys collected by DoReg.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelmeNix;
using Xunit;

namespace RenreLio.Tests
{
    /// <summary>One test a job that runs here: the cleanup below button1_Click, the version list and the CAD profile keys.</summary>
    public class JobTests : TestBase
    {
        [Fact]
        public void AutomaticCleanupRemovesOneVersion()
        {
            string version = "IxdeRo EL 2.20.01";
            string install = Files("Install", "IxdeRoEL.sys", "IxdeRoELUI.dll", "renrelio.exe", @"Help/IxdeRoEL.chm");
            // GetInstallationPath returns the InstallLocation of the uninstall entry named by the
            // caption.
            Key(HKLM, Uninstall + @"\" + version, "InstallLocation", install);
            Key(HKCU, @"Software\IxdeRoEL\Settings\2.20.01", "SerialKey", "1234");
            Key(HKCU, @"Software\RenreLioTest\ACAD-1\FixedProfile\General", "IxdeRoEL", "1");
            Field<List<string>>("keylist").Add(@"Software\RenreLioTest\ACAD-1");
            GblVal.selectedVersion = version;

            DirectoryInfo folder = (DirectoryInfo)Call("GetInstallationPath");
            Assert.Equal(install, folder.FullName);
            // The lookup must leave both closed flags set.
            Assert.True(GblVal.IsCADClosed);
            Assert.True(GblVal.IsFilesClosed);
            SetField("ixderodir", folder);
            Call("DoWork");

            Assert.False(HasKey(HKCU, @"Software\IxdeRoEL\Settings\2.20.01"));
            Assert.False(HasKey(HKLM, Uninstall + @"\" + version));
            // Everything but renrelio.exe goes, the Help folder included.
            Assert.Equal(new[] { "renrelio.exe" }, Entries("Install"));
        }

        [Fact]
        public void FillProductListListsTheProductsEntriesAllChecked()
        {
            Key(HKLM, Uninstall + @"\IxdeRo EL 2.20.01");
            Key(HKLM, Uninstall + @"\IxdeRo EL 1.21.03");
            // VVS differs from the filename IxdeRoEL, so this entry is left out.
            Key(HKLM, Uninstall + @"\IxdeRo VVS 2.20.01");

            form.FillProductList();

            // Items are lower-cased and sorted before comparing, since case and order are not what
            // the test checks.
            Assert.Equal(new[] { "ixdero el 1.21.03", "ixdero el 2.20.01" }, form.uninstallprograms.Items.Cast<string>().Select(item => item.ToLower()).OrderBy(item => item));
            Assert.Equal(2, form.uninstallprograms.CheckedItems.Count);
        }

        [Fact]
        public void DoRegCollectsTheProfileKeysOfTheListedCadPaths()
        {
            Key(HKCU, @"SOFTWARE\Autodesk\AutoCAD\R19.1\ACAD-RenreLioTest:409");
            Key(HKCU, @"SOFTWARE\ProgeCAD\progeCAD\R14\RenreLioTest");
            // A key outside the Autodesk and ProgeCAD trees, which DoReg must skip.
            Key(HKCU, @"SOFTWARE\RenreLioTest\R19.1\ACAD-RenreLioTest:409");

            form.DoReg();

            Assert.Equal(new[] { @"software\autodesk\autocad\r19.1\acad-renreliotest:409", @"software\progecad\progecad\r14\renreliotest" }, Field<List<string>>("keylist").Select(key => key.ToLower()));
        }
    }
}
