/*
 * The start of RenreLio. It takes the product key from the first argument, creates frmMain,
 * collects the CAD profile keys and the installed versions, and shows a plain WPF window, built in
 * code, in which the user chooses a version, a CAD program and the menu option and runs the
 * automatic cleanup. button1_Click blocks, so it runs on a worker thread and marshals its progress
 * onto the window's dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TelmeNix;

namespace RenreLio
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // With no argument the product key stays empty, and button1_Click's own check tells
            // the user.
            Vars.vvsfilename = args.Length > 0 ? args[0] : string.Empty;

            Window window = new Window { Title = "RenreLio", Width = 500, SizeToContent = SizeToContent.Height };
            frmMain form = new frmMain();
            form.dispatcher = window.Dispatcher;
            form.DoReg();
            ListBox versions = new ListBox { Height = 120 };
            if (Vars.vvsfilename != string.Empty)
            {
                form.FillProductList();
                foreach (object item in form.uninstallprograms.Items)
                    versions.Items.Add(item);
            }

            // Choosing a CAD program sets its name and folder from the same index.
            object[] cadprograms = form.getCADprogramPaths();
            string[] cadpaths = (string[])cadprograms[(int)CADItem.StringArrPath];
            string[] cadnames = (string[])cadprograms[(int)CADItem.StringArrName];
            ComboBox cadprogram = new ComboBox { ItemsSource = cadnames };
            cadprogram.SelectionChanged += (sender, e) =>
            {
                GblVal.InstalledProductName = cadnames[cadprogram.SelectedIndex];
                GblVal.InstalledCurrentCADProductPath = cadpaths[cadprogram.SelectedIndex];
            };

            // DoWork matches this caption exactly in selecteditems.
            string unloadmenus = "Unload Menus from CAD application [Path must be selected]";
            CheckBox menus = new CheckBox { Content = unloadmenus, Margin = new Thickness(0, 5, 0, 5) };
            menus.Checked += (sender, e) => form.selecteditems.Add(unloadmenus);
            menus.Unchecked += (sender, e) => form.selecteditems.Remove(unloadmenus);

            ProgressBar progress = new ProgressBar { Minimum = 0, Maximum = 100, Height = 20 };
            TextBlock installfolder = new TextBlock();
            Button cleanup = new Button { Content = "Automatic Cleanup", Margin = new Thickness(0, 5, 0, 5) };
            cleanup.Click += (sender, e) =>
            {
                string version = versions.SelectedItem == null ? string.Empty : versions.SelectedItem.ToString();
                new Thread(() =>
                {
                    string path = form.button1_Click(progress, version);
                    window.Dispatcher.BeginInvoke(new Action(() => installfolder.Text = path));
                }).Start();
            };

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = "Version" });
            panel.Children.Add(versions);
            panel.Children.Add(new TextBlock { Text = "CAD program" });
            panel.Children.Add(cadprogram);
            panel.Children.Add(menus);
            panel.Children.Add(progress);
            panel.Children.Add(cleanup);
            panel.Children.Add(installfolder);
            window.Content = panel;
            new Application().Run(window);
        }
    }
}
