using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalveVex
{
    /// <summary>
    /// Asks for the destination folder and exports the checked folders of the open PST into a new
    /// PST there, through the main window.
    /// </summary>
    public class ExportOption : DialogBase
    {
        public string ExportMessageClassString;
        public int ExportTotalExportFile { get; set; }
        private TextBox txtFolder;

        public ExportOption() : base("Export to PST", 80)
        {
            txtFolder = AddBox("Destination:", 12);
            AddButton("Browse...", 11, btnBrowse_Click);
            AcceptButton = AddButton("Export", 46, btnExport_Click);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtFolder.Text = dlg.SelectedPath;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (txtFolder.Text.Trim() == "" || !Directory.Exists(txtFolder.Text))
            {
                Refuse("Please choose an existing destination folder.");
                return;
            }
            try
            {
                ExportTotalExportFile = Application.OpenForms.OfType<Form1>().First().ExportCheckedFoldersToPST(txtFolder.Text);
            }
            catch (Exception ex)
            {
                Refuse(ex.Message);
                return;
            }
            ExportMessageClassString = "PST";
            Close();
        }
    }
}
