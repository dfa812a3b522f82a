using System;
using System.Drawing;
using System.Windows.Forms;
using Licensing;
using TalveVex;

namespace NJP71UOvGlW3nLTV7Q
{
    /// <summary>
    /// The licence dialog: shows the product, its version and the licence state, and activates a
    /// key through the vendor's licence server. LicenceState is the state when it closes.
    /// </summary>
    public class Qa4I7SJA0vWjCXTFBw : DialogBase
    {
        public string LicenceState { get; private set; }
        private Label lblProduct = new Label();
        private Label lblVersion = new Label();
        private Label lblState = new Label();
        private Label lblStatus = new Label();
        private TextBox txtKey;

        public Qa4I7SJA0vWjCXTFBw() : base("Licence", 150)
        {
            lblProduct.SetBounds(12, 12, 446, 20);
            lblVersion.SetBounds(12, 34, 446, 20);
            lblState.SetBounds(12, 56, 446, 20);
            lblStatus.SetBounds(12, 118, 446, 20);
            Controls.AddRange(new Control[] { lblProduct, lblVersion, lblState, lblStatus });
            txtKey = AddBox("Licence key:", 84);
            // Enter in the key box presses Activate.
            AcceptButton = AddButton("Activate", 83, btnActivate_Click);
        }

        public void XSGCuFOrgy(Product product)
        {
            // The Activate click reads pd.productCode, so this must be called before the dialog is
            // shown.
            pd = product;
            lblProduct.Text = "Product: " + product.pd_title;
        }

        public void CiNCEafADp(string version)
        {
            lblVersion.Text = "Version: " + version;
        }

        public void oHeCWfb1P7(string state)
        {
            LicenceState = state;
            lblState.Text = "Licence: " + state;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only key never reaches the licence server.
            if (txtKey.Text.Trim() == "")
            {
                lblStatus.Text = "Please enter a licence key.";
                return;
            }
            string reply;
            // Only a successful activation changes LicenceState; the reply is shown as the status
            // either way.
            if (LicenceServer.Activate(pd.productCode, txtKey.Text.Trim(), out reply))
                oHeCWfb1P7(reply);
            lblStatus.Text = reply;
        }
    }
}
