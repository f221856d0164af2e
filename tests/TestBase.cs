using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using TelmeNix;

namespace RenreLio.Tests
{
    /// <summary>
    /// Makes a frmMain as the start does and a folder of the test's own, which also serves as the
    /// user's AppData and desktop folders; afterwards it removes the folder and the registry keys
    /// that the test made.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        protected static readonly RegistryKey HKCU = Registry.CurrentUser, HKLM = Registry.LocalMachine;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        protected readonly frmMain form = new frmMain();
        protected readonly string root = Path.Combine(Path.GetTempPath(), "RenreLioTest-" + Guid.NewGuid().ToString("N"));
        readonly List<Tuple<RegistryKey, string>> madeKeys = new List<Tuple<RegistryKey, string>>();

        protected TestBase()
        {
            // Mono takes ApplicationData from XDG_CONFIG_HOME and the desktop from its user-dirs.dirs.
            string config = Path.Combine(root, "config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, "user-dirs.dirs"), "XDG_DESKTOP_DIR=\"" + Path.Combine(root, "Desktop") + "\"\n");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            // The system drive is the test's folder too.
            Vars.Windows = GblVal.Windows = root + Path.DirectorySeparatorChar;
            Vars.vvsfilename = GblVal.filename = "IxdeRoEL";
            GblVal.InstalledProductName = GblVal.InstalledCurrentCADProductPath = string.Empty;
            GblVal.RegistryKey = null;
            GblVal.IsSelnonia = false;
        }

        protected object Call(string method, params object[] args)
        {
            return typeof(frmMain).GetMethod(method, Members).Invoke(form, args);
        }

        protected T Field<T>(string field)
        {
            return (T)typeof(frmMain).GetField(field, Members).GetValue(form);
        }

        protected void SetField(string field, object value)
        {
            typeof(frmMain).GetField(field, Members).SetValue(form, value);
        }

        /// <summary>Runs DoWork for version, with the install folder ixderodir.</summary>
        protected void DoWork(string version, string ixderodir = null)
        {
            GblVal.selectedVersion = version;
            SetField("ixderodir", ixderodir == null ? null : new DirectoryInfo(ixderodir));
            Call("DoWork");
        }

        /// <summary>Creates hive\path with the given name, value pairs; what it adds goes after the test.</summary>
        protected void Key(RegistryKey hive, string path, params string[] nameValues)
        {
            string[] parts = path.Split('\\');
            for (int i = 1; i <= parts.Length; i++)
            {
                string part = string.Join("\\", parts, 0, i);
                using (RegistryKey existing = hive.OpenSubKey(part))
                {
                    if (existing == null)
                    {
                        madeKeys.Add(Tuple.Create(hive, part));
                        break;
                    }
                }
            }
            using (RegistryKey key = hive.CreateSubKey(path))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                    key.SetValue(nameValues[i], nameValues[i + 1]);
            }
        }

        protected static bool HasKey(RegistryKey hive, string path)
        {
            using (RegistryKey key = hive.OpenSubKey(path))
                return key != null;
        }

        /// <summary>Creates the files at the paths below root, and returns their folder's path.</summary>
        protected string Files(string folder, params string[] names)
        {
            string path = Path.Combine(root, folder);
            Directory.CreateDirectory(path);
            foreach (string name in names)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(path, name)));
                File.WriteAllText(Path.Combine(path, name), name);
            }
            return path;
        }

        /// <summary>Names of the files and folders in root\folder, sorted.</summary>
        protected string[] Entries(string folder)
        {
            return Directory.GetFileSystemEntries(Path.Combine(root, folder)).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        public void Dispose()
        {
            foreach (var key in Enumerable.Reverse(madeKeys))
                key.Item1.DeleteSubKeyTree(key.Item2, false);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Directory.Delete(root, true);
            form.Dispose();
        }
    }
}
