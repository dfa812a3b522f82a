/*
 * Main window of a PST viewer built on Aspose.Email. At load it applies an embedded licence
 * string, which is Base64-decoded, AES-decrypted and gunzipped. Opening a PST through the load
 * dialog builds the folder tree on one BackgroundWorker, recording each node with its FolderInfo
 * in FolderInfoList. Selecting a node then reads that folder's messages on a second worker into
 * two parallel lists, and the list view shows the header list. A shared AlertForm shows progress,
 * and closing it cancels the message worker.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Text;

using System.IO;
using System.Management;
using System.Security.Cryptography;


using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

using RTF = System.Windows.Forms.RichTextBox;

using System.IO.Compression;
using System.Security.Authentication;

using OLV = BrightIdeasSoftware.OLVColumn;
using FOLV = BrightIdeasSoftware.FastObjectListView;
using WSD = Microsoft.Exchange.WebServices.Data;

using Microsoft.Exchange.WebServices.Data;


#endregion

namespace TalveVex
{
    public partial class Form1 : Form
    {
        #region [..Global Parameter..]

        /// <summary>
        /// Full path of the opened PST; also the text of the tree's root node, without extension.
        /// </summary>
        private string szPSTFileName;
        /// <summary>
        /// Full path of the selected folder, set on the UI thread before the message worker starts;
        /// LoadMessages finds the folder again by this path.
        /// </summary>
        private string szCurrentFolder_Path;
        private string szLocalAssemblyVer = "";
        private string szOasisAssemblyVer = "";
        private string szCurrentFolder_PathName = "";
        private string szCurrentFolder_PathID = "";
        private string szCurrentFolder_ContainerClass = "";
        private string szCurrentMessage_ID = "";
        private bool LogonStatus = false;
        private bool msgType;
        private string tempAssemblyFolder = "";
        private string szExportFolder = "";

        /// <summary>
        /// Open PST shared by both workers: the folder worker's delegate reads this field when it
        /// runs, and LoadMessages extracts messages from it.
        /// </summary>
        private PersonalStorage PST;
        private FolderInfo FolderInfo;

        /// <summary>
        /// Created on the first folder selection and reused afterwards; it reports progress and
        /// supports cancellation.
        /// </summary>
        private BackgroundWorker BGW_MainMsgs;
        /// <summary>
        /// Created on the first PST load and reused; its DoWork closure reads the PST field at run
        /// time, so each later load walks the newly opened file.
        /// </summary>
        private BackgroundWorker BGW_MainFolder;
        /// <summary>
        /// Set by BGW_MainMsgs_DoWork to the running message worker so LoadMessages can report
        /// progress and poll for a cancel.
        /// </summary>
        private BackgroundWorker BGW_AttacmentExtract;

        private Lisense ApasoseLicense = new Lisense();
        private Product pd = new Product();

        private PersonalStorage oPST;
        private PersonalStorage FPST;
        /// <summary>
        /// Links each tree node below the root to its FolderInfo; the folder worker fills it and
        /// selection looks nodes up in it. The root node is never added.
        /// </summary>
        private List<clsFolderList> FolderInfoList = new List<clsFolderList>();
        /// <summary>
        /// Index-aligned with MailHeaderList: entry i in both lists comes from the same message.
        /// </summary>
        private List<MapiMessage> MapiMessageList = new List<MapiMessage>();
        private List<ExMailHeaderClass> MailHeaderList = new List<ExMailHeaderClass>();
        private clsFolderList StartNodeTemp;
        /// <summary>
        /// Progress form of the running job, replaced by ShowProgress for each new job.
        /// </summary>
        private AlertForm searchMsgForm;

        private WSD.Folder MailboxEWSFolder;

        ImageList imageList1 = new ImageList();
        ImageList imageList2 = new ImageList();
        private IconListManager iconsFListMng;

        private ExchangeService service;

        private bool loadEvent = true;
        /// <summary>
        /// Set when the progress form is closed while a worker supports cancellation, and reset
        /// before each message load.
        /// </summary>
        private bool wasCancelled = false;
        private string szSelectedMessage;
        private string szProductCode = "SAMPLESCODE";
        private string szRegLocation = @"Software\TalveVex";

        // Set by the export once it has written the new PST; miExportPST_Click shows its summary then.
        private bool exportCompleted;
        // The open PST's file name without extension: the name of the exported PST.
        private string szExportPSTName;
        // The licence state; the trial state limits the Microsoft 365 export.
        private string NYyoPPq5tc;

        #endregion [..Global Parameter..]

        #region [..Designer Controls..]

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ImageList imageListFolders;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private BrightIdeasSoftware.FastObjectListView olvMessages;
        private BrightIdeasSoftware.OLVColumn colFileName;
        private BrightIdeasSoftware.OLVColumn colFileName_ft;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private System.Windows.Forms.ImageList imageListMessages;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;

        #endregion [..Designer Controls..]

        #region [..CTOR..]

        public Form1()
        {
            InitializeComponent();

            szOasisAssemblyVer = Utils.GetProjectVersion();
            szLocalAssemblyVer = "";

            InitProductInfo();
            pd.pd_title = "TorviNia PST Viewer";
            pd.pd_sales = "sales@vendor.example";
            pd.pd_support = "support@vendor.example";
            pd.pd_version = "2021.Alpha";
            pd.pd_helpurl = "https://www.vendor.example/product/pst-viewer/";
            pd.pd_buyurl = "https://www.vendor.example/product/pst-viewer/";
            pd.pd_about_url = "https://www.vendor.example/product/pst-viewer/";
            pd.pd_support_url = "https://www.vendor.example/product/pst-viewer/";
            pd.productCode = "SAMPLESCODE";
            pd.RegLocation = @"Software\TalveVex";
        }

        /// <summary>
        /// Sets up the work folder and the licence state, which starts as the trial state.
        /// </summary>
        private void InitProductInfo()
        {
            // For example, with a temp path of C:\Temp\ this gives C:\Temp\TalveVex\, ending in a
            // separator so file names can be appended directly; CreateDirectory does nothing if
            // the folder exists.
            tempAssemblyFolder = Path.Combine(Path.GetTempPath(), "TalveVex") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(tempAssemblyFolder);
            NYyoPPq5tc = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(28);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The licence is applied at load, before the user can open a PST from the menu.
            Licence_Check_Point_Step2();
            InitImageViewer();
        }

        private void InitImageViewer()
        {
            // Header images are keys into the list view's image list; the image getters below
            // return keys from that same list.
            this.columnHeader1.ImageKey = "attachment_24_16.png";
            this.colFileName_ft.ImageKey = "message_24_16.png";

            // The attachment column shows an icon per row; the type column picks one from the
            // attachment file names and MIME tags.
            this.colFileName.ImageGetter = new BrightIdeasSoftware.ImageGetterDelegate(CheckAttachmentIcon);
            colFileName_ft.ImageGetter = new BrightIdeasSoftware.ImageGetterDelegate(GetFTIcon);
        }

        /// <summary>
        /// Returns the attachment image key for rows whose szATTSTAT marks attachments, otherwise
        /// -1, which the list view takes as no image; a row of another type fails the cast and also
        /// gets -1.
        /// </summary>
        private object CheckAttachmentIcon(object rowObject)
        {
            try
            {
                if (rowObject != null)
                {
                    ExMailHeaderClass data = (ExMailHeaderClass)rowObject;
                    if (data.szATTSTAT != "no-attachment")
                    {
                        return "attachment_24_16.png";
                    }
                    else { return -1; }
                }
                else { return -1; }
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Chooses an icon by substring tests on szTYPE, which holds every attachment's file name
        /// and MIME tag. The first match wins: a row with a PDF and a Word file shows the PDF icon.
        /// For example "budget.xls application/vnd.ms-excel " matches the Excel test before the
        /// Word test is reached.
        /// </summary>
        private object GetFTIcon(object data)
        {
            try
            {
                if (data != null)
                {
                    ExMailHeaderClass ffdata = (ExMailHeaderClass)data;
                    if (ffdata.szTYPE.Contains("pdf") || ffdata.szTYPE.Contains("PDF"))
                    {
                        return "pdf_24_16.png";
                    }
                    if (ffdata.szTYPE.Contains("xls") || ffdata.szTYPE.Contains("xlsx") || ffdata.szTYPE.Contains("xlsm") || ffdata.szTYPE.Contains("ms-excel"))
                    {
                        return "excel_24_16.png";
                    }
                    if (ffdata.szTYPE.Contains("doc") || ffdata.szTYPE.Contains("msword"))
                    {
                        return "word_24_16.png";
                    }
                    if (ffdata.szTYPE.Contains("png") || ffdata.szTYPE.Contains("bmp"))
                    {
                        return "image_24_16.png";
                    }
                    // Rows whose szTYPE matches none of the tests fall through to the generic
                    // icon.
                    if (ffdata.szTYPE.Contains("mpeg") || ffdata.szTYPE.Contains("video"))
                    {
                        return "message_24_16.png";
                    }
                    else { return "other_24_16.png"; }
                }
                else { return -1; }
            }
            catch
            {
                return -1;
            }
        }

        #endregion [..CTOR..]

        #region [..background Worker thread events..]

        private void BkThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Runs on the UI thread, so the progress form can be updated directly.
                searchMsgForm.Message = "Working...Plz wait";
                searchMsgForm.ProgressPercent = e.ProgressPercentage.ToString();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Runs on the UI thread after LoadMessages ends, whether it finished or was cancelled. It
        /// re-enables what treeView1_AfterSelect disabled and closes the progress form.
        /// </summary>
        private void BkThread_Complete_MainMsgs(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Enable the Form again.
                this.Enabled = true;

                this.Cursor = Cursors.Default;

                olvMessages.Enabled = true;
                // Closing the form raises SearchMsgForm_FormClosed, which calls CancelAsync on a
                // worker that has already finished.
                searchMsgForm.Close();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Folder worker finished: undo the wait state that frm_FormClosed set up.
        /// </summary>
        private void BGW_MainFolder_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Default;

                treeView1.Enabled = true;
                searchMsgForm.Close();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Closing the progress form is the cancel path. BGW_MainMsgs is set to support
        /// cancellation; BGW_MainFolder never is, so a folder walk is not stopped here.
        /// </summary>
        private void SearchMsgForm_FormClosed(object sender, EventArgs e)
        {
            if (BGW_MainMsgs != null && BGW_MainMsgs.WorkerSupportsCancellation)
            {
                wasCancelled = true;
                // Cancel the asynchronous operation.
                BGW_MainMsgs.CancelAsync();
            }

            if (BGW_MainFolder != null && BGW_MainFolder.WorkerSupportsCancellation)
            {
                wasCancelled = true;
                // Cancel the asynchronous operation.
                BGW_MainFolder.CancelAsync();
            }

            searchMsgForm.Close();
        }

        private void miBrowsePST_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog's FormClosed handler does the loading, so the PST is opened as the
                // dialog closes.
                using (BrowseLoadDialog frm = new BrowseLoadDialog())
                {
                    frm.Owner = this;
                    frm.pd = pd;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.FormClosed += (frm_FormClosed);
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Shows a new progress form; closing it cancels the running job.
        /// </summary>
        private void ShowProgress()
        {
            searchMsgForm = new AlertForm();
            // Closing this form cancels the message worker through SearchMsgForm_FormClosed.
            searchMsgForm.FormClosed += SearchMsgForm_FormClosed;
            searchMsgForm.Show(this);
        }

        /// <summary>
        /// Opens the PST the load dialog chose and fills the tree with its folders on BGW_MainFolder.
        /// </summary>
        private void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // An empty FileName means the dialog was closed without choosing a file, and nothing
            // changes.
            BrowseLoadDialog frm = (BrowseLoadDialog)sender;
            if (string.IsNullOrEmpty(frm.FileName))
                return;
            try
            {
                szPSTFileName = frm.FileName;
                PST = PersonalStorage.FromFile(szPSTFileName);
                // The old tree and its node-to-folder map are cleared together so no stale node
                // can be looked up.
                treeView1.Nodes.Clear();
                FolderInfoList.Clear();
                // The root node is labelled with the file name without extension; for example
                // C:\Mail\archive.pst gives "archive".
                TreeNode rootNode = treeView1.Nodes.Add(Path.GetFileNameWithoutExtension(szPSTFileName));
                rootNode.Checked = true;
                rootNode.Expand();

                if (BGW_MainFolder == null)
                {
                    BGW_MainFolder = new BackgroundWorker();
                    // The root node goes in as the worker argument, and AddSubFolder hangs the
                    // top-level folders under it.
                    BGW_MainFolder.DoWork += delegate (object s, DoWorkEventArgs a) { AddSubFolder(PST, PST.RootFolder, (TreeNode)a.Argument); };
                    BGW_MainFolder.RunWorkerCompleted += BGW_MainFolder_Complete;
                }
                this.Cursor = Cursors.WaitCursor;
                treeView1.Enabled = false;
                ShowProgress();
                searchMsgForm.Message = "Reading the folders of " + szPSTFileName;
                // Starting the worker while it is still busy throws InvalidOperationException,
                // which the catch below shows as a message.
                BGW_MainFolder.RunWorkerAsync(rootNode);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Lists the selected folder's messages, loaded on BGW_MainMsgs.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The root node, or any node not yet recorded, finds no entry, so selecting it does
            // nothing. A selection made while messages are still loading is ignored.
            clsFolderList selected = FolderInfoList.Find(f => f.TreeNode == e.Node);
            if (selected == null || (BGW_MainMsgs != null && BGW_MainMsgs.IsBusy))
                return;

            // Folder details are copied to fields on the UI thread; the worker reads only
            // szCurrentFolder_Path.
            szCurrentFolder_Path = selected.folderInfo.RetrieveFullPath();
            szCurrentFolder_PathName = selected.folderInfo.DisplayName;
            szCurrentFolder_PathID = selected.folderInfo.EntryId;
            szCurrentFolder_ContainerClass = selected.folderInfo.ContainerClass;

            if (BGW_MainMsgs == null)
            {
                BGW_MainMsgs = new BackgroundWorker();
                BGW_MainMsgs.WorkerReportsProgress = true;
                BGW_MainMsgs.WorkerSupportsCancellation = true;
                BGW_MainMsgs.DoWork += BGW_MainMsgs_DoWork;
                BGW_MainMsgs.ProgressChanged += BkThread_ProgressChanged;
                BGW_MainMsgs.RunWorkerCompleted += BkThread_Complete_MainMsgs;
            }
            // The whole form stays disabled until BkThread_Complete_MainMsgs enables it again.
            this.Enabled = false;
            olvMessages.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            wasCancelled = false;
            ShowProgress();
            BGW_MainMsgs.RunWorkerAsync();
        }

        #endregion [..background Worker thread events..]

        #region [..Background Worker thread Operate..]

        private void BGW_MainMsgs_DoWork(object sender, DoWorkEventArgs e)
        {
            // sender is the worker running this DoWork, that is BGW_MainMsgs.
            BGW_AttacmentExtract = sender as BackgroundWorker;

            System.Threading.Thread.Sleep(500);
            LoadMessages(szCurrentFolder_Path);

            // DoWork runs on a pool thread, so InvokeRequired is true and SetObjects is marshalled
            // to the UI thread; Invoke waits until the list is filled.
            if (this.treeView1.InvokeRequired)
            {
                treeView1.Invoke(new MethodInvoker(UpdateAfterMessagesLoaded));
            }
            else
            {
                searchMsgForm.ProgressStyle = ProgressBarStyle.Blocks;
            }
        }

        /// <summary>
        /// Runs on the worker thread: reads the messages of the folder at szFolderPath into
        /// MapiMessageList and MailHeaderList, and stops when a cancel is pending.
        /// </summary>
        private void LoadMessages(string szFolderPath)
        {
            // Both lists are cleared first, so a cancelled load leaves only the messages read up
            // to the cancel.
            MapiMessageList.Clear();
            MailHeaderList.Clear();
            // The folder is matched by full path again; with two folders of the same path, the
            // first recorded one is used.
            clsFolderList folder = FolderInfoList.Find(f => f.folderInfo.RetrieveFullPath() == szFolderPath);
            if (folder == null)
                return;

            MessageInfoCollection messages = folder.folderInfo.GetContents();
            // The loop only runs when Count is above zero, so the progress division below never
            // divides by zero.
            for (int i = 0; i < messages.Count && !BGW_AttacmentExtract.CancellationPending; i++)
            {
                MapiMessage message = PST.ExtractMessage(messages[i]);
                ExMailHeaderClass header = new ExMailHeaderClass();
                header.szFrom = message.SenderEmailAddress;
                header.szSubject = message.Subject;
                // Delivery time is shown as text, for example 2021-03-05 14:07.
                header.szDate = message.DeliveryTime.ToString("yyyy-MM-dd HH:mm");
                List<MapiAttachment> attachments = message.Attachments;
                header.szATTSTAT = attachments.Count == 0 ? "no-attachment" : "attachment";
                foreach (MapiAttachment attachment in attachments)
                    header.szTYPE += attachment.LongFileName + " " + attachment.MimeTag + " ";

                MapiMessageList.Add(message);
                MailHeaderList.Add(header);
                // Percentage of messages done so far: after the 3rd of 8, (3 * 100) / 8 gives 37
                // in integer division.
                BGW_AttacmentExtract.ReportProgress((i + 1) * 100 / messages.Count);
            }
        }

        private void UpdateAfterMessagesLoaded()
        {
            // Runs on the UI thread through Invoke from BGW_MainMsgs_DoWork.
            olvMessages.SetObjects(MailHeaderList);
        }

        #endregion [..Background Worker thread Operate..]

        #region [..Licese Checker..]

        /// <summary>
        /// Any failure in the steps below is swallowed, so the form loads either way.
        /// </summary>
        private void Licence_Check_Point_Step2()
        {
            try
            {
                try
                {
                    string Key = "ENCRYPTED_LICENSE_PLACEHOLDER";

                    FileInfo fI = new FileInfo(Application.StartupPath + "\\bPST_Viewer.exe");
                    string seed = fI.LastWriteTimeUtc.Year.ToString() + fI.LastWriteTimeUtc.Month.ToString()
                        + fI.LastWriteTimeUtc.Day.ToString() + fI.LastWriteTimeUtc.Hour.ToString()
                        + fI.LastWriteTimeUtc.Minute.ToString() + fI.LastWriteTimeUtc.Second.ToString();

                    seed = seed.Replace(".", "");
                    seed = seed.Replace("-", "");
                    seed = seed.Replace(":", "");

                    Aspose.Email.License license = new Aspose.Email.License();

                    // The stored key goes through two stages: Decryption yields a Base64 text,
                    // which UnCompress turns into the licence text.
                    Key = Decryption(Key);
                    string dc = UnCompress(Key);

                    byte[] byteArray = Encoding.UTF8.GetBytes(dc);
                    // The licence text is handed to Aspose as UTF-8 bytes in a memory stream read
                    // from the start.
                    Stream stream = new MemoryStream(byteArray);
                    stream.Seek(0, SeekOrigin.Begin);

                    license.SetLicense(stream);
                    stream.Close();
                }
                catch { }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Decrypts a Base64 AES cipher text. Each "-" is first turned back into "/Q", then the
        /// text is Base64-decoded. Key and IV come from one PBKDF2 (Rfc2898DeriveBytes) stream over
        /// the password and salt: the first 32 bytes form the key and the next 16 the IV. Output
        /// bytes are read as UTF-16 (Encoding.Unicode), not UTF-8.
        /// </summary>
        static string Decryption(string cipherText)
        {
            string str = "PASSWORD_PLACEHOLDER";

            cipherText = cipherText.Replace("-", "/Q");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(str, Encoding.UTF8.GetBytes("SALT_PLACEHOLDER"));
                aes.Key = pdb.GetBytes(32);
                aes.IV = pdb.GetBytes(16);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        // Closing the CryptoStream flushes the final padded block into ms, so it
                        // must come before ms.ToArray.
                        cs.Close();
                    }
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }

        /// <summary>
        /// Input layout after Base64 decoding: a 4-byte Int32 in machine byte order giving the
        /// uncompressed length, then the GZip data. For example, 4 + 120 bytes whose prefix reads
        /// 1000 give a 1000-byte buffer, filled from the 120 compressed bytes.
        /// </summary>
        private string UnCompress(string rCase)
        {
            byte[] gZipBuffer = Convert.FromBase64String(rCase);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                // The stream is rewound to the start of the copied GZip data, since writing left
                // it at the end.
                memoryStream.Position = 0;
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    gZipStream.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// Removes dots and hyphens, for example "1.2-3" becomes "123".
        /// </summary>
        private string StripSeparators(string text)
        {
            text = text.Replace(".", "");
            return text.Replace("-", string.Empty);
        }

        /// <summary>
        /// Maps a folder to an image index in the tree's image list. Display names are tested
        /// first, in order, then the container-class substring tests that share a branch with a
        /// name. For example "Inbox" gives 5, and a folder named "Archive" whose class matches no
        /// test gives 0.
        /// </summary>
        private int CheckMsgIconType(string szDisplayName, string szContainerClass)
        {
            int message_type = 0;

            if (szDisplayName == "Inbox" || szDisplayName == "Received Items")
            {
                message_type = 5;
            }
            else if (szDisplayName == "Outbox" || szDisplayName == "Sent")
            {
                message_type = 12;
            }
            else if (szDisplayName == "Junk Email")
            {
                message_type = 3;
            }
            else if (szDisplayName == "Deleted Items")
            {
                message_type = 8;
            }
            else if (szDisplayName == "Calendar")
            {
                message_type = 2;
            }
            else if (szDisplayName == "Tasks")
            {
                message_type = 10;
            }
            else if (szDisplayName == "Journal")
            {
                message_type = 6;
            }
            else if (szDisplayName == "Notes" || szContainerClass.Contains("xls") || szContainerClass.Contains("xlsx"))
            {
                message_type = 4;
            }
            else if (szDisplayName == "Contacts" || szContainerClass.Contains("pdf") || szContainerClass.Contains("PDF"))
            {
                message_type = 3;
            }
            else if (szDisplayName == "Drafts" || szContainerClass.Contains("png") || szContainerClass.Contains("bmp"))
            {
                message_type = 9;
            }
            else if (szDisplayName == "Conversation Action Settings" || szContainerClass.Contains("Outlook.Social") || szContainerClass.Contains("Outlook.Task"))
            {
                message_type = 7;
            }
            else if (szDisplayName == "Quick Step Settings")
            {
                message_type = 0;
            }
            else if (szDisplayName == "Suggested Contacts" || szDisplayName == "Social Activity Notifications" || szDisplayName == "Tracked Mail Processing" || szContainerClass.Contains("doc") || szContainerClass.Contains("msword"))
            {
                message_type = 13;
            }
            else if (szDisplayName == "Conversation Action Settings")
            {
                message_type = 0;
            }
            else if (szDisplayName == "Quick Step Settings")
            {
                message_type = 0;
            }
            else if (szDisplayName == "PersonMetadata")
            {
                message_type = 0;
            }

            return message_type;
        }

        #endregion [..Licese Checker..]

        #region [..Add Sub-folder to Tree..]

        /// <summary>
        /// Walks the folder hierarchy depth-first on the folder worker: each subfolder gets a node
        /// under Node and an entry in FolderInfoList, then its own subfolders are added beneath it.
        /// </summary>
        private void AddSubFolder(PersonalStorage ps, FolderInfo fi, System.Windows.Forms.TreeNode Node)
        {
            try
            {
                int message_type = 0;
                clsFolderList tFolderInfo;

                FolderInfoCollection fic = fi.GetSubFolders();

                foreach (FolderInfo f in fic)
                {
                    try
                    {
                        TreeNode TempNode = null;
                        // ContentCount is read on the worker before the UI call; a non-zero count
                        // is appended to the label, for example "Inbox  ( 12 )".
                        int tempCountmsg = f.ContentCount;

                        if (this.treeView1.InvokeRequired)
                        {
                            // Nodes must be created on the UI thread. Invoke is synchronous, so
                            // TempNode is set before the recursion below uses it.
                            treeView1.Invoke(new MethodInvoker(delegate ()
                            {
                                message_type = CheckMsgIconType(f.DisplayName, f.ContainerClass);

                                // The display name serves as both node key and text, and
                                // message_type as both the normal and the selected image index.
                                TempNode = Node.Nodes.Add(f.DisplayName, f.DisplayName, message_type, message_type);
                                TempNode.Checked = true;
                                if (tempCountmsg != 0)
                                { TempNode.Text = TempNode.Text + "  ( " + tempCountmsg + " )"; }
                            }));
                        }
                        else
                        {
                            message_type = CheckMsgIconType(f.DisplayName, f.ContainerClass);

                            TempNode = Node.Nodes.Add(f.DisplayName, f.DisplayName, message_type, message_type);
                            TempNode.Checked = true;
                            if (tempCountmsg != 0)
                            { TempNode.Text = TempNode.Text + "  ( " + tempCountmsg + " )"; }
                        }

                        // Each recorded pair lets treeView1_AfterSelect and LoadMessages find this
                        // folder again.
                        tFolderInfo = new clsFolderList();
                        tFolderInfo.folderInfo = f;
                        tFolderInfo.TreeNode = TempNode;
                        FolderInfoList.Add(tFolderInfo);
                        // The recursion passes this folder's node as the parent for its
                        // subfolders.
                        AddSubFolder(ps, f, TempNode);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        #endregion [..Add Sub-folder to Tree..]
    }
}
