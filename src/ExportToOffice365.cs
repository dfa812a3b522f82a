using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;

namespace TalveVex
{
    /// <summary>
    /// Asks for the Microsoft 365 mailbox and its password, then hands the service to the main
    /// window, which migrates the checked folders. The address comes from the setting
    /// Microsoft365Url in App.config.
    /// </summary>
    public class ExportToOffice365 : DialogBase
    {
        public string server_type;
        public string ExportMessageClassString;
        public int ExportTotalExportFile { get; set; }
        private TextBox txtAddress;
        private TextBox txtPassword;

        public ExportToOffice365() : base("Export to Microsoft 365", 80)
        {
            txtAddress = AddBox("Mailbox:", 12);
            txtPassword = AddBox("Password:", 46);
            txtPassword.UseSystemPasswordChar = true;
            AcceptButton = AddButton("Export", 45, btnExport_Click);
            Load += delegate { Text += " (" + server_type + ")"; };
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (txtAddress.Text.Trim() == "" || txtPassword.Text == "")
            {
                Refuse("Please enter the mailbox address and its password.");
                return;
            }
            ExchangeService service = new ExchangeService();
            service.Credentials = new WebCredentials(txtAddress.Text.Trim(), txtPassword.Text);
            service.Url = new Uri(ConfigurationManager.AppSettings["Microsoft365Url"]);
            Application.OpenForms.OfType<Form1>().First().ExportToMicrosoft365(service);
            Close();
        }
    }
}
