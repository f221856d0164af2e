/*
 * WPF dialog, built in code, that DoExport shows while the network is unavailable. It asks
 * whether to try again; Yes and No set Result and close it, and closing it any other way leaves
 * Result at No.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenreLio
{
    public class frmAlertWPF : Window
    {
        /// <summary>The user's answer; No until Yes is clicked.</summary>
        public BDialogResult Result = BDialogResult.No;

        public frmAlertWPF()
        {
            Title = "RenreLio";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;

            Button yes = new Button { Content = "Yes", Width = 80, Margin = new Thickness(5) };
            yes.Click += (sender, e) => { Result = BDialogResult.Yes; Close(); };
            Button no = new Button { Content = "No", Width = 80, Margin = new Thickness(5) };
            no.Click += (sender, e) => { Result = BDialogResult.No; Close(); };

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(yes);
            buttons.Children.Add(no);
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = "The network is unavailable. Do you want to try again?", Margin = new Thickness(5) });
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
