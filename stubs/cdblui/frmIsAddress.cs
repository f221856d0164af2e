/*
 * Stand-in for the licence library's dialog that tells the user the licence server cannot be
 * reached; DoExport shows it and then ends the program.
 */
using System.Windows.Forms;

namespace CDBUI
{
    public class frmIsAddress : Form
    {
        public frmIsAddress()
        {
            Text = "RenreLio";
            Width = 400;
            Height = 120;
            Controls.Add(new Label { Text = "The licence server cannot be reached.", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }
    }
}
