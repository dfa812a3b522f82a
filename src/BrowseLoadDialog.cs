using System;
using System.IO;
using System.Windows.Forms;

namespace TalveVex
{
    /// <summary>
    /// Asks for the PST file to open. FileName stays null unless the user loads an existing file.
    /// </summary>
    public class BrowseLoadDialog : DialogBase
    {
        public string FileName;
        private TextBox txtPath;

        public BrowseLoadDialog() : base("Open PST", 80)
        {
            txtPath = AddBox("PST file:", 12);
            AddButton("Browse...", 11, btnBrowse_Click);
            AcceptButton = AddButton("Load", 46, btnLoad_Click);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "PST files (*.pst)|*.pst|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = dlg.FileName;
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (txtPath.Text.Trim() == "" || !File.Exists(txtPath.Text))
            {
                Refuse("Please choose an existing PST file.");
                return;
            }
            FileName = txtPath.Text;
            Close();
        }
    }
}
