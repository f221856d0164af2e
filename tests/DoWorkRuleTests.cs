/*
 * Drives frmMain's DoWork through TestBase with a version caption and an optional install folder,
 * then checks which registry keys, values, files and CAD menu entries remain. Each test seeds
 * current-user, HKEY_USERS or local-machine keys with Key, so Dispose removes only what the test
 * made. The caption picks the rules: a listed version loses its whole settings subkey, an unlisted
 * one only the values directly on Settings, and the version family picks the uninstall GUID and
 * the menu group.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using TelmeNix;
using Xunit;

namespace RenreLio.Tests
{
    /// <summary>The rules of DoWork's stages, each run through DoWork.</summary>
    public class DoWorkRuleTests : TestBase
    {
        /// <summary>
        /// Subkey under HKEY_USERS standing for a second user's hive, so the tests can check that
        /// cleanup reaches users other than the current one.
        /// </summary>
        const string Hive = "S-1-5-21-RenreLioTest";

        [Fact]
        public void ListedVersionRemovesItsSettingsKeyForEveryUserAndTheSkalaFormatKey()
        {
            // Only the subkey named by the caption's version number may go; 2.20.01 is the control
            // that must stay.
            Key(HKCU, @"Software\IxdeRoEL\Settings\1.20.02", "SerialKey", "1");
            Key(HKCU, @"Software\IxdeRoEL\Settings\2.20.01", "SerialKey", "2");
            Key(HKCU, @"Software\IxdeRoSkalaFormat", "Scale", "1");
            Key(Registry.Users, Hive + @"\Software\IxdeRoEL\Settings\1.20.02", "SerialKey", "1");

            DoWork("IxdeRo EL 1.20.02");

            Assert.False(HasKey(HKCU, @"Software\IxdeRoEL\Settings\1.20.02"));
            Assert.True(HasKey(HKCU, @"Software\IxdeRoEL\Settings\2.20.01"));
            Assert.False(HasKey(HKCU, @"Software\IxdeRoSkalaFormat"));
            // The other user loses the whole IxdeRoEL key, not only its 1.20.02 subkey.
            Assert.False(HasKey(Registry.Users, Hive + @"\Software\IxdeRoEL"));
        }

        [Fact]
        public void UnlistedVersionRemovesTheValuesUnderSettingsAndSelnoniaKeepsSkalaFormat()
        {
            // 3.00.00 has no settings subkey, so SerialKey and Registered sit directly on
            // Settings; both values must be cleared while the key and its 2.20.01 subkey survive.
            Key(HKCU, @"Software\IxdeRoEL\Settings", "SerialKey", "1", "Registered", "true");
            Key(HKCU, @"Software\IxdeRoEL\Settings\2.20.01", "SerialKey", "2");
            Key(HKCU, @"Software\IxdeRoSkalaFormat", "Scale", "1");
            // With IsSelnonia set, the SkalaFormat key that a listed version removes is kept.
            GblVal.IsSelnonia = true;

            DoWork("IxdeRo EL 3.00.00");

            using (RegistryKey settings = HKCU.OpenSubKey(@"Software\IxdeRoEL\Settings"))
                Assert.Empty(settings.GetValueNames());
            Assert.True(HasKey(HKCU, @"Software\IxdeRoEL\Settings\2.20.01"));
            Assert.True(HasKey(HKCU, @"Software\IxdeRoSkalaFormat"));

            // With no Settings key at all, the stage goes on to the product key of every user.
            HKCU.DeleteSubKeyTree(@"Software\IxdeRoEL");
            Key(Registry.Users, Hive + @"\Software\IxdeRoEL", "SerialKey", "1");
            DoWork("IxdeRo EL 3.00.00");
            Assert.False(HasKey(Registry.Users, Hive + @"\Software\IxdeRoEL"));
        }

        [Fact]
        public void VersionFamilyChoosesTheGuidOfThe32BitUninstallEntry()
        {
            // The 2.19 family maps to the first GUID and the 1.21 family to the second, so each
            // run removes only its own entry.
            string uninstall32 = @"Software\wow6432node\microsoft\windows\currentversion\uninstall\";
            Key(HKLM, uninstall32 + "{18BFAAFC-28A0-4885-BD06-9DE48AACEB3C}");
            Key(HKLM, uninstall32 + "{5EB86C04-4F3E-4D2C-B7BB-693BBF510075}");

            DoWork("IxdeRo EL 2.19.02");
            Assert.False(HasKey(HKLM, uninstall32 + "{18BFAAFC-28A0-4885-BD06-9DE48AACEB3C}"));
            Assert.True(HasKey(HKLM, uninstall32 + "{5EB86C04-4F3E-4D2C-B7BB-693BBF510075}"));

            DoWork("IxdeRo EL 1.21.01");
            Assert.False(HasKey(HKLM, uninstall32 + "{5EB86C04-4F3E-4D2C-B7BB-693BBF510075}"));
            Assert.Equal("{0447A907-4E31-4608-98A9-296C55980AC9}", GblVal.Guids["CDBL"]);
        }

        [Fact]
        public void InstallFolderKeepsTheProgramAndTheBrandlarmFolder()
        {
            // With filename IxdeRoELLT, the LT program file goes too.
            GblVal.filename = "IxdeRoELLT";
            string install = Files("Install", "IxdeRoEL.sys", "cdblui.dll", "renrelio.exe", "IxdeRoELLT.exe",
                @"IxdeRoPDFWriter/setup.inf", @"IxdeRoPDFWriter/Driver/pdf.dll", @"IxdeRoPDFWriter/Driver/X64/pdf64.dll",
                @"IxdeRo Brandlarm/larm.dwg", @"Symbols/Sub/symbol.dwg");

            DoWork("IxdeRo EL LT 2.20.01", install);

            // Of the seeded paths only cdblui.dll, renrelio.exe and the Brandlarm folder remain;
            // the PDF writer and Symbols trees go whole, and ordinal sorting puts the capitalised
            // folder first.
            Assert.Equal(new[] { "IxdeRo Brandlarm", "cdblui.dll", "renrelio.exe" }, Entries("Install"));
            Assert.Equal(new[] { "larm.dwg" }, Entries("Install/IxdeRo Brandlarm"));
        }

        [Fact]
        public void CadProfileLosesTheRibbonValueTheApplicationAndTheSupportPath()
        {
            string install = Files("Install");
            string profile = @"Software\RenreLioTest\R19.1\ACAD-1";
            Key(HKCU, profile + @"\FixedProfile\General", "IxdeRoEL", "1", "Other", "1");
            Key(HKCU, @"Software\RenreLioTest\R19.1\ACAD-2\FixedProfile\General", "IxdeRoEL", "1");
            Key(HKCU, profile + @"\Applications\IxdeRoEL", "LOADER", "x");
            Key(HKCU, profile + @"\Applications\Other", "LOADER", "y");
            // The install folder sits mid-list, upper-cased and with a trailing backslash; the
            // expected C:\A;C:\B shows the match ignores case and the trailing separator and
            // leaves no empty entry.
            Key(HKCU, profile + @"\Profiles\Default\General", "ACAD", @"C:\A;" + install.ToUpper() + @"\;C:\B");
            // keylist holds ACAD-1 only; ACAD-2 is reached through GblVal.RegistryKey alone, yet
            // its General key is cleaned too.
            Field<List<string>>("keylist").Add(profile);
            GblVal.RegistryKey = @"Software\RenreLioTest\R19.1\ACAD-2";

            DoWork("IxdeRo EL 2.20.01", install);

            using (RegistryKey general = HKCU.OpenSubKey(profile + @"\FixedProfile\General"))
                Assert.Equal(new[] { "Other" }, general.GetValueNames());
            using (RegistryKey general = HKCU.OpenSubKey(@"Software\RenreLioTest\R19.1\ACAD-2\FixedProfile\General"))
                Assert.Empty(general.GetValueNames());
            Assert.False(HasKey(HKCU, profile + @"\Applications\IxdeRoEL"));
            Assert.True(HasKey(HKCU, profile + @"\Applications\Other"));
            Assert.Equal(@"C:\A;C:\B", RFunct.ReadValue(HKCU, profile + @"\Profiles\Default\General", "ACAD"));
        }

        [Fact]
        public void ProgeCadMenusOfTheVersionFamilyAndToolbarsGoOnlyWithTheOptionTicked()
        {
            // Menu1 and Menu2 carry the menu groups of two version families; only Bar1's FileName
            // names the product.
            string profile = @"Software\RenreLioTest\progeCAD\R14\ENU";
            Key(HKCU, profile + @"\Profiles\Default\Menu\Menu1", "FileName", "ELD2");
            Key(HKCU, profile + @"\Profiles\Default\Menu\Menu2", "FileName", "ELD");
            Key(HKCU, profile + @"\Profiles\Default\ToolBars\Bar1", "FileName", "IxdeRo EL Tools");
            Key(HKCU, profile + @"\Profiles\Default\ToolBars\Bar2", "FileName", "Other Tools");
            Field<List<string>>("keylist").Add(profile);

            DoWork("IxdeRo EL 2.20.01");
            Assert.True(HasKey(HKCU, profile + @"\Profiles\Default\Menu\Menu1"));
            Assert.True(HasKey(HKCU, profile + @"\Profiles\Default\ToolBars\Bar1"));

            // The option is matched by this exact caption in selecteditems.
            form.selecteditems.Add("Unload Menus from CAD application [Path must be selected]");
            DoWork("IxdeRo EL 2.20.01");
            Assert.False(HasKey(HKCU, profile + @"\Profiles\Default\Menu\Menu1"));
            Assert.True(HasKey(HKCU, profile + @"\Profiles\Default\Menu\Menu2"));
            Assert.False(HasKey(HKCU, profile + @"\Profiles\Default\ToolBars\Bar1"));
            Assert.True(HasKey(HKCU, profile + @"\Profiles\Default\ToolBars\Bar2"));

            // The 1.21.01 run then takes the ELD menu, so the menu group follows the version's
            // family.
            DoWork("IxdeRo EL 1.21.01");
            Assert.False(HasKey(HKCU, profile + @"\Profiles\Default\Menu\Menu2"));

            // A product without a menu group keeps its menus, and the keys after a null one still get their CAD cleanup.
            GblVal.filename = "IxdeRoVVS";
            Key(HKCU, profile + @"\Profiles\Default\Menu\Menu3", "FileName", "VVS");
            // The application key is named after filename, so IxdeRoVVS is the one that must go.
            Key(HKCU, @"Software\RenreLioTest\ACAD-1\Applications\IxdeRoVVS", "LOADER", "x");
            Field<List<string>>("keylist").Add(@"Software\RenreLioTest\ACAD-1");
            DoWork("IxdeRo VVS 2.20.01", Files("Install"));
            Assert.True(HasKey(HKCU, profile + @"\Profiles\Default\Menu\Menu3"));
            Assert.False(HasKey(HKCU, @"Software\RenreLioTest\ACAD-1\Applications\IxdeRoVVS"));
        }
    }
}
