using System.Drawing;
using System.Windows.Forms;

namespace TalveVex
{
    partial class Form1
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem("&File");
            this.toolStripMenuItem2 = new ToolStripMenuItem("&Open PST...", null, this.miBrowsePST_Click);
            this.toolStripMenuItem3 = new ToolStripMenuItem("&Export to PST...", null, this.miExportPST_Click);
            this.toolStripMenuItem4 = new ToolStripMenuItem("Export to &Microsoft 365...", null, this.miExportMicrosoft365_Click);
            this.toolStripMenuItem5 = new ToolStripMenuItem("E&xit", null, this.btnexit1_Click);
            this.toolStripMenuItem6 = new ToolStripMenuItem("&Licence");
            this.toolStripMenuItem7 = new ToolStripMenuItem("&Activate...", null, this.KwnS3V8ao);
            this.toolStripMenuItem8 = new ToolStripMenuItem("Licence &details...", null, this.wnd2VSl49);
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton("Open", null, this.SelectPST);
            this.toolStripButton2 = new ToolStripButton("Export", null, this.miExportPST_Click);
            this.toolStripButton3 = new ToolStripButton("Microsoft 365", null, this.miExportMicrosoft365_Click);
            this.toolStripButton4 = new ToolStripButton("Activate", null, this.KwnS3V8ao);
            this.toolStripButton5 = new ToolStripButton("Licence", null, this.wnd2VSl49);
            this.toolStripButton6 = new ToolStripButton("Browse", null, this.miBrowsePST_Click);
            this.toolStripButton7 = new ToolStripButton("Minimize", null, this.btnMinimize_Click);
            this.toolStripButton8 = new ToolStripButton("Exit", null, this.btnexit1_Click);
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.statusStrip1 = new StatusStrip();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.imageListFolders = new ImageList(this.components);
            this.imageListMessages = new ImageList(this.components);
            this.olvMessages = new BrightIdeasSoftware.FastObjectListView();
            this.colFileName = new BrightIdeasSoftware.OLVColumn();
            this.colFileName_ft = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage("Message");
            this.tabPage2 = new TabPage("Attachments");
            this.webBrowser1 = new WebBrowser();
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItem2, this.toolStripMenuItem3, this.toolStripMenuItem4, this.toolStripMenuItem5 });
            this.toolStripMenuItem6.DropDownItems.AddRange(new ToolStripItem[] { this.toolStripMenuItem7, this.toolStripMenuItem8 });
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItem1, this.toolStripMenuItem6 });
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1, this.toolStripSeparator1, this.toolStripButton2, this.toolStripSeparator2,
                this.toolStripButton3, this.toolStripSeparator3, this.toolStripButton4, this.toolStripSeparator4,
                this.toolStripButton5, this.toolStripSeparator5, this.toolStripButton6, this.toolStripSeparator6,
                this.toolStripButton7, this.toolStripSeparator7, this.toolStripButton8 });
            //
            // image lists: blank placeholders under the keys and indexes the code uses
            //
            for (int i = 0; i < 14; i++)
                this.imageListFolders.Images.Add(new Bitmap(16, 16));
            foreach (string key in new string[] { "attachment_24_16.png", "message_24_16.png", "pdf_24_16.png",
                "excel_24_16.png", "word_24_16.png", "image_24_16.png", "other_24_16.png" })
                this.imageListMessages.Images.Add(key, new Bitmap(24, 16));
            this.imageListMessages.ImageSize = new Size(24, 16);
            //
            // treeView1
            //
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.CheckBoxes = true;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageList = this.imageListFolders;
            this.treeView1.AfterSelect += this.treeView1_AfterSelect;
            //
            // olvMessages
            //
            this.colFileName.Text = "";
            this.colFileName.Width = 40;
            this.colFileName_ft.Text = "";
            this.colFileName_ft.Width = 40;
            this.olvColumn3.Text = "From";
            this.olvColumn3.AspectName = "szFrom";
            this.olvColumn3.Width = 200;
            this.olvColumn4.Text = "Subject";
            this.olvColumn4.AspectName = "szSubject";
            this.olvColumn4.Width = 320;
            this.olvColumn5.Text = "Date";
            this.olvColumn5.AspectName = "szDate";
            this.olvColumn5.Width = 150;
            this.olvMessages.Columns.AddRange(new ColumnHeader[] {
                this.colFileName, this.colFileName_ft, this.olvColumn3, this.olvColumn4, this.olvColumn5 });
            this.olvMessages.Dock = DockStyle.Fill;
            this.olvMessages.SmallImageList = this.imageListMessages;
            //
            // panel1: the preview's header labels
            //
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 66;
            Label[] labels = { this.label1, this.label2, this.label3, this.label4, this.label5, this.label6, this.label7, this.label8, this.label9 };
            string[] captions = { "From:", "", "", "To:", "", "", "Subject:", "", "" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Text = captions[i];
                labels[i].SetBounds(i % 3 == 0 ? 4 : i % 3 == 1 ? 64 : 400, 2 + i / 3 * 21, i % 3 == 1 ? 330 : 56, 20);
                this.panel1.Controls.Add(labels[i]);
            }
            //
            // tabControl1
            //
            this.webBrowser1.Dock = DockStyle.Fill;
            this.tabPage1.Controls.Add(this.webBrowser1);
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 260;
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 160;
            this.columnHeader3.Text = "Size";
            this.columnHeader3.Width = 90;
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.View = View.Details;
            this.listView1.SmallImageList = this.imageListMessages;
            this.tabPage2.Controls.Add(this.listView1);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            //
            // splitContainer1 (tree | list over preview) and splitContainer2 (list over preview)
            //
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.olvMessages);
            this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            //
            // Form1
            //
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "PST Viewer";
            this.Load += this.Form1_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer2.SplitterDistance = 260;
        }
    }
}
