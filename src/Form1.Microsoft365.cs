/*
 * Exports the loaded PST's folders, either through an export options dialog or straight into an
 * Exchange Web Services mailbox, and opens a licence dialog from two handlers.
 * ExportToMicrosoft365 stores the given ExchangeService in the shared service field and runs
 * MigrateCheckedFolders on a background worker. That worker opens the PST at szPSTFileName, walks
 * FolderInfoList, resolves each checked folder to a mailbox folder through GetMailboxFolder and
 * FindOrCreateMailboxFolder, and passes each extracted message to UploadMessage. UploadMessage
 * reads the shared MailboxEWSFolder field and picks the EML, contact, appointment, task or post
 * routine. Progress goes to searchMsgForm, marshalled onto the UI thread when needed, and most
 * errors are shown in a message box without ending the run.
 */
namespace TalveVex
{
    using Aspose.Email.Storage.Pst;
    using Microsoft.Exchange.WebServices.Data;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Management;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void miExportPST_Click(Object sender, EventArgs e)
        {
            // With no tree nodes there is nothing to export, so the dialog is never opened and
            // exportCompleted keeps whatever value it had.
            if (this.treeView1.Nodes.Count == 0)
            {
                return;
            }
            // exportCompleted is cleared before the dialog opens. The summary appears only if something
            // sets it during this dialog's lifetime.
            exportCompleted = false;
            ExportOption frm = new ExportOption();
            frm.StartPosition = FormStartPosition.CenterParent;
            // szExportPSTName is refreshed from the current PST path each time, before the dialog can
            // read it.
            szExportPSTName = Path.GetFileNameWithoutExtension(szPSTFileName);
            frm.pd = this.pd;
            // The handler captures frm, so after the dialog closes the summary reads that dialog's
            // ExportMessageClassString and ExportTotalExportFile. Each click builds a new dialog,
            // so each handler fires once.
            frm.FormClosed += delegate (object closedSender, FormClosedEventArgs a)
            {
                if (exportCompleted)
                {
                    MessageBox.Show(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(1030)
                            + frm.ExportMessageClassString + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(722)
                            + frm.ExportTotalExportFile.ToString() + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11782), "Export Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            };
            // ShowDialog blocks until the dialog closes, so the FormClosed summary has already run
            // when this method returns.
            frm.ShowDialog();
        }

        /// <summary>
        /// This handler and wnd2VSl49 build the same dialog, passing pd, szOasisAssemblyVer and the
        /// current NYyoPPq5tc in that order. The only difference is the close handler they attach.
        /// MethodImplOptions.NoInlining keeps the JIT from inlining the method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void KwnS3V8ao(Object sender, EventArgs e)
        {
            NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw frm = new NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw();
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.XSGCuFOrgy(pd);
            frm.CiNCEafADp(szOasisAssemblyVer);
            frm.oHeCWfb1P7(NYyoPPq5tc);
            // On close the dialog's LicenceState is copied back into NYyoPPq5tc.
            // MigrateCheckedFolders compares that field against a fixed value to decide whether to
            // cap each folder's upload.
            frm.FormClosed += new FormClosedEventHandler(NLloYu1lyF);
            frm.ShowDialog();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void wnd2VSl49(Object sender, EventArgs e)
        {
            NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw frm = new NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw();
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.XSGCuFOrgy(pd);
            frm.CiNCEafADp(szOasisAssemblyVer);
            frm.oHeCWfb1P7(NYyoPPq5tc);
            // nCkoZZxskC forwards to NLloYu1lyF, so both dialogs write their licence state back
            // the same way.
            frm.FormClosed += new FormClosedEventHandler(nCkoZZxskC);
            frm.ShowDialog();
        }

        /// <summary>
        /// Both licence dialogs hand their licence state back when they close.
        /// </summary>
        private void NLloYu1lyF(object sender, FormClosedEventArgs e)
        {
            // The cast requires sender to be the Qa4I7SJA0vWjCXTFBw dialog. Attaching this handler
            // to any other form type throws InvalidCastException when that form closes.
            NYyoPPq5tc = ((NJP71UOvGlW3nLTV7Q.Qa4I7SJA0vWjCXTFBw)sender).LicenceState;
        }

        private void nCkoZZxskC(object sender, FormClosedEventArgs e)
        {
            NLloYu1lyF(sender, e);
        }

        private void miExportMicrosoft365_Click(Object sender, EventArgs e)
        {
            // As with the PST export, an empty tree leaves the dialog unopened.
            if (this.treeView1.Nodes.Count == 0)
            {
                return;
            }
            exportCompleted = false;
            ExportToOffice365 frm = new ExportToOffice365();
            frm.StartPosition = FormStartPosition.CenterParent;
            szExportPSTName = Path.GetFileNameWithoutExtension(szPSTFileName);
            // server_type gets the fixed value returned by jAyk208daI(12630) before the dialog can
            // read it.
            frm.server_type = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12630);
            frm.pd = pd;
            // The summary shows only if exportCompleted is set while this dialog is open, because
            // it was cleared just before the dialog was built.
            frm.FormClosed += delegate (object closedSender, FormClosedEventArgs a)
            {
                if (exportCompleted)
                {
                    MessageBox.Show(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(1030)
                            + frm.ExportMessageClassString + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(722)
                            + frm.ExportTotalExportFile.ToString() + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11782), "Export Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            };
            frm.ShowDialog();
        }

        /// <summary>
        /// Migrates the checked folders into the mailbox of exchangeService on a background worker,
        /// while the progress form shows and the tree is disabled.
        /// </summary>
        public void ExportToMicrosoft365(ExchangeService exchangeService)
        {
            // service is shared state read by the folder walk and every upload routine, so it must
            // be assigned before the worker starts.
            service = exchangeService;
            LogonStatus = true;
            // Disabling the tree stops the user from changing check boxes while the worker reads
            // TreeNode.Checked.
            treeView1.Enabled = false;
            ShowProgress();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += MigrateCheckedFolders;
            // The worker is created on the UI thread, so RunWorkerCompleted runs there. It closes
            // the progress form and re-enables the tree on every exit path, including the early
            // returns when service is null or the PST file is missing.
            worker.RunWorkerCompleted += delegate { searchMsgForm.Close(); treeView1.Enabled = true; };
            // RunWorkerAsync returns at once. This method ends while the migration is still
            // running, and no result is handed back to its caller.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Walks folderPath one segment at a time from the mailbox's message root. At each level it
        /// reuses a child folder with the same display name, or creates one with the mapped folder
        /// class. It returns the deepest folder, or null if anything outside the per-segment try
        /// throws or a segment fails.
        /// </summary>
        private Microsoft.Exchange.WebServices.Data.Folder FindOrCreateMailboxFolder(string folderPath, string folderClass)
        {
            try
            {
                // Example: "\Inbox\Sub" splits into "", "Inbox" and "Sub". The empty first segment
                // is skipped below, so the walk visits Inbox and then Sub.
                String[] folderlists = folderPath.Split(Path.DirectorySeparatorChar);

                // Each branch accepts two exact, case-sensitive spellings of a container class and
                // maps both to one folder class. Anything unmatched, including null, gets the same
                // value UploadMessage treats as the EML class.
                if (folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11798) || folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11824))
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(392);
                }
                else if (folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11844) || folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11864))
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11902);
                }
                else if (folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6692) || folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(628))
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(588);
                }
                else if (folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6564) || folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11930))
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(640);
                }
                else if (folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11966) || folderClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(7636))
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(470);
                }
                else
                {
                    folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(714);
                }
                // The walk starts at the mailbox's message folder root. The first path segment is
                // therefore looked up or created as a direct child of that root.
                Microsoft.Exchange.WebServices.Data.Folder rootfolder = Microsoft.Exchange.WebServices.Data.Folder.Bind(service, WellKnownFolderName.MsgFolderRoot);

                foreach (String folderlist in folderlists)
                {
                    if (!String.IsNullOrEmpty(folderlist))
                    {
                        if (service != null)
                        {
                            try
                            {
                                // Without a traversal setting, the view asks for the direct
                                // children of the current parent only. Int32.MaxValue requests
                                // them all in one page.
                                FindFoldersResults ExistTemp = service.FindFolders(rootfolder.Id, new FolderView(Int32.MaxValue));
                                bool isexist = false;
                                foreach (Microsoft.Exchange.WebServices.Data.Folder folder in ExistTemp)
                                {

                                    // The comparison is exact and case-sensitive. There is no
                                    // break, so if several children share the name, the last one
                                    // returned becomes the parent.
                                    if (folder.DisplayName == folderlist)
                                    {
                                        isexist = true;
                                        rootfolder = folder;
                                    }
                                }
                                if (!isexist)
                                {
                                    // The segment-name mapping runs only when the mapped class is
                                    // the empty string. Once it assigns a class, that class is
                                    // kept for every later folder created in this walk.
                                    if (folderClass == "")
                                    {
                                        if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6472))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(714);
                                        }
                                        else if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6524))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(470);
                                        }
                                        else if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6544))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(392);
                                        }
                                        else if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6578))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11902);
                                        }
                                        else if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6564))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(640);
                                        }
                                        else if (folderlist == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12024))
                                        {
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(588);
                                        }else{
                                            folderClass = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(714);
                                        }
                                    }

                                    // A missing segment is created under the current parent with
                                    // the segment as its display name. It then becomes the parent
                                    // for the next segment.
                                    Microsoft.Exchange.WebServices.Data.Folder Temp = new Microsoft.Exchange.WebServices.Data.Folder(service);
                                    Temp.DisplayName = folderlist;
                                    // folderClass is computed once per call. Every folder created
                                    // along one path gets the same class, including intermediate
                                    // ones.
                                    Temp.FolderClass = folderClass;
                                    Temp.Save(rootfolder.Id);
                                    rootfolder = Temp;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one segment is reported and the walk ends with null,
                                // so no later segment lands under the wrong parent.
                                MessageBox.Show(ex.Message);
                                return null;
                            }
                        }
                    }
                }
                // Example: for an empty path or "\", every segment is empty, so the message folder
                // root itself is returned.
                return rootfolder;
            }
            catch (Exception ex)
            {
                // Failures outside the segment loop, such as the root Bind or a null folderPath,
                // are shown and produce null.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Wraps the folder walk. The Inbox fallback runs only for exceptions that escape
        /// FindOrCreateMailboxFolder. A null return from it is passed on unchanged.
        /// </summary>
        private Microsoft.Exchange.WebServices.Data.Folder GetMailboxFolder(string folderPath, string folderClass)
        {
            try
            {
                // A null result is passed on as is. MigrateCheckedFolders then uploads nothing for
                // that folder.
                return FindOrCreateMailboxFolder(folderPath, folderClass);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                // If this Bind also throws, the exception leaves the caller's folder loop and
                // reaches its outermost handler, which ends the whole migration.
                return Microsoft.Exchange.WebServices.Data.Folder.Bind(service, WellKnownFolderName.Inbox);
            }
        }

        private void MigrateCheckedFolders(Object sender, DoWorkEventArgs e)
        {
            // With no service the worker ends without writing the result page. The tree is still
            // re-enabled by RunWorkerCompleted.
            if (service == null)
            {
                return;
            }
            // A missing PST file ends the run silently, with no message.
            if (File.Exists(szPSTFileName))
            {
                try
                {
                    string tempbodysavepath;

                    // This runs on the worker thread, so InvokeRequired is normally true. Invoke
                    // blocks the worker until the UI thread has applied the change. The else
                    // branch covers a direct call on the UI thread.
                    if (this.treeView1.InvokeRequired)
                    {
                        this.treeView1.Invoke(new MethodInvoker(
                            delegate ()
                            {
                                this.searchMsgForm.ProgressStyle = ProgressBarStyle.Marquee;
                            }));
                    }
                    else
                    {
                        this.searchMsgForm.ProgressStyle = ProgressBarStyle.Marquee;
                    }
                    // FPST is assigned the same store that the using block disposes. It must
                    // not be used after this block ends.
                    using (FPST = PersonalStorage.FromFile(szPSTFileName))
                    {
                        // Only checked nodes are migrated, in the order FolderInfoList holds them.
                        // Unchecked entries still reset the bar to marquee.
                        foreach (clsFolderList FolderTreeNode in FolderInfoList)
                        {

                            if (this.treeView1.InvokeRequired)
                            {
                                this.treeView1.Invoke(new MethodInvoker(
                                    delegate ()
                                    {
                                        this.searchMsgForm.ProgressStyle = ProgressBarStyle.Marquee;
                                    }));
                            }
                            else
                            {
                                this.searchMsgForm.ProgressStyle = ProgressBarStyle.Marquee;
                            }

                            if (FolderTreeNode.TreeNode.Checked)
                            {

                                // The folder is looked up again by EntryId in the store just
                                // opened, so its contents are read through FPST and not through an
                                // object from an earlier open.
                                FolderInfo folderInfo = FPST.GetFolderById(FolderTreeNode.folderInfo.EntryId);

                                string folderPath = folderInfo.RetrieveFullPath();

                                // Every occurrence of the fixed text from jAyk208daI(12652) is
                                // removed before the path is split into mailbox folder names.
                                folderPath = folderPath.Replace(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12652), "");
                                folderPath = folderPath.Replace(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12652), "");
                                // MailboxEWSFolder must be set before any message in this folder is
                                // uploaded, because UploadMessage reads it rather than taking a folder
                                // argument. If it is null, the folder's messages are silently
                                // skipped.
                                MailboxEWSFolder = GetMailboxFolder(folderPath,folderInfo.ContainerClass);
                                try
                                {
                                    if (this.olvMessages.InvokeRequired)
                                    {
                                        this.olvMessages.Invoke(new MethodInvoker(
                                            delegate ()
                                            {
                                                this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6782) +
                                           folderInfo.RetrieveFullPath() +
                                           ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                            }));
                                    }
                                    else
                                    {
                                        this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6782) +
                                                folderInfo.RetrieveFullPath() +
                                                ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                    }

                                    // The mailbox folder has already been found or created at this
                                    // point. An empty PST folder therefore still leaves a
                                    // matching, empty folder in the mailbox.
                                    MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                    if (this.olvMessages.InvokeRequired)
                                    {
                                        this.olvMessages.Invoke(new MethodInvoker(
                                            delegate ()
                                            {
                                                this.searchMsgForm.ProgressStyle = ProgressBarStyle.Blocks;
                                                // The bar's maximum is one more than the message
                                                // count, while the value only rises to the count.
                                                // Example: with 10 messages the maximum is 11 and
                                                // the last update sets 10.
                                                this.searchMsgForm.ProgressMaximumValue = messageInfoCollection.Count + 1;
                                                this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6782) +
                                           folderInfo.RetrieveFullPath() +
                                           ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                            }));
                                    }
                                    else
                                    {
                                        this.searchMsgForm.ProgressStyle = ProgressBarStyle.Blocks;
                                        this.searchMsgForm.ProgressMaximumValue = messageInfoCollection.Count + 1;
                                        this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6782) +
                                                folderInfo.RetrieveFullPath() +
                                                ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                    }
                                    if (messageInfoCollection.Count > 0)
                                    {

                                        int i = 0;
                                        int counter = messageInfoCollection.Count;

                                        foreach (MessageInfo mInfo in messageInfoCollection)
                                        {
                                            // When NYyoPPq5tc equals the value from
                                            // jAyk208daI(28), the check sees i = 31 before the
                                            // 32nd message. At most 31 counted messages are
                                            // processed per folder, and i restarts at 0 for the
                                            // next folder.
                                            if (this.NYyoPPq5tc == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(28))
                                            {
                                                if (i > 30)
                                                {
                                                    break;
                                                }
                                            }
                                            try
                                            {
                                                // If extraction or reading MessageClass throws,
                                                // control jumps to the catch below before i++. Such
                                                // a message counts toward neither the progress value
                                                // nor the cap.
                                                Aspose.Email.Mapi.MapiMessage message = FPST.ExtractMessage(mInfo);

                                                // Messages whose lower-cased class contains this
                                                // text are skipped entirely. Every other message
                                                // goes to UploadMessage, which uploads into MailboxEWSFolder,
                                                // the folder resolved for the current PST folder.
                                                if (!message.MessageClass.ToLower().Contains(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(11882)))
                                                {
                                                    UploadMessage(message.MessageClass, message);
                                                }

                                                // i also counts messages skipped by the class check,
                                                // so skipped messages advance the bar and the cap.
                                                i++;
                                                if (olvMessages.InvokeRequired)
                                                {
                                                    olvMessages.Invoke(new MethodInvoker(
                                                        delegate ()
                                                        {
                                                            // The delegate captures i and message. Invoke runs
                                                            // it synchronously, so it sees the current values. A
                                                            // null Subject leaves the status text unchanged but
                                                            // still moves the bar.
                                                            this.searchMsgForm.ProgressValue = i;
                                                            if (message.Subject != null)
                                                                this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12260) + i + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6908) +
                                                                counter + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6914) + message.Subject + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                                        }));
                                                }
                                                else
                                                {
                                                    this.searchMsgForm.ProgressValue = i;
                                                    if (message.Subject != null)
                                                        this.searchMsgForm.prStatus = ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12260) + i + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6908) +
                                                                counter + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6914) + message.Subject + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(6828);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // MessageBox.Show is modal on the worker thread.
                                                // Each failing message holds up the migration until
                                                // its box is dismissed, and then the loop continues
                                                // with the next message.
                                                MessageBox.Show(ex.Message);
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An error from GetContents or a status update abandons the
                                    // rest of this folder only. The loop moves on to the next
                                    // entry in FolderInfoList.
                                    MessageBox.Show(ex.Message);
                                }

                            }
                        }
                    }

                    // The result page is rewritten from scratch with UTF-8 each run and then shown
                    // in webBrowser1. An exception anywhere above is shown, and the tree is
                    // re-enabled when the worker completes.
                    tempbodysavepath = tempAssemblyFolder + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12486);
                    if (File.Exists(tempbodysavepath))
                    {
                        File.Delete(tempbodysavepath);
                    }
                    using (StreamWriter sw = new StreamWriter(tempbodysavepath, false, Encoding.UTF8))
                    {
                        sw.Write(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12508));
                        sw.Close();
                    }
                    if (this.treeView1.InvokeRequired)
                    {
                        this.treeView1.Invoke(new MethodInvoker(
                        delegate ()
                        {
                            if (tempbodysavepath != "" && File.Exists(tempbodysavepath))
                            {
                                // new Uri turns an absolute path into a file URI. A relative
                                // tempAssemblyFolder would raise UriFormatException, which the
                                // handler below shows.
                                webBrowser1.Url = new Uri(tempbodysavepath);
                            }
                            treeView1.Enabled = true;
                        }));
                    }
                    else
                    {
                        if (tempbodysavepath != "" && File.Exists(tempbodysavepath))
                        {
                            webBrowser1.Url = new Uri(tempbodysavepath);
                        }
                        treeView1.Enabled = true;
                    }

                }
                catch (Exception ex)
                {
                    // This catches failures from opening the PST, resolving folders and writing
                    // the result page. The message box is shown from the worker thread.
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// Chooses an upload routine by exact message class, with two accepted spellings per type.
        /// Anything unmatched goes through the same EML path as the first case. Every exception is
        /// caught, and an upload error is shown, so one bad message never stops the folder loop.
        /// </summary>
        private void UploadMessage(string messageClass, Aspose.Email.Mapi.MapiMessage message)
        {

            try
            {
                // With no resolved folder the message is dropped without any notice.
                if (MailboxEWSFolder != null)
                {
                    try
                    {
                        // Class matching is exact and case-sensitive. A class that differs from
                        // both spellings only in letter case falls through to the EML upload at
                        // the end.
                        if (messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(714) || messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(734))
                        {
                            UploadEml(MailboxEWSFolder.Id, message);
                        }
                        else if (messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(470) || messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(496))
                        {
                            UploadContact(MailboxEWSFolder.Id, message);
                        }
                        else if (messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(392) || messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(426))
                        {
                            UploadAppointment(MailboxEWSFolder.Id, message);
                        }
                        else if (messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(588) || messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(608))
                        {
                            UploadTask(MailboxEWSFolder.Id, message);
                        }
                        else if (messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(640) || messageClass == ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(672))
                        {
                            UploadPost(MailboxEWSFolder.Id, message);
                        }  
                        else
                        {
                            UploadEml(MailboxEWSFolder.Id, message);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// XORs the four 32-bit words of a new GUID into one number and formats it with the pattern
        /// from jAyk208daI(12704). Example: words 1, 2, 3 and 4 give 1^2=3, 3^3=0, 0^4=4. Only 2^32
        /// results exist, so two calls can return the same number.
        /// </summary>
        public string GetFormNumber()
        {

            Byte[] bytes = Guid.NewGuid().ToByteArray();
            UInt32 number = BitConverter.ToUInt32(bytes, 0) ^
                        BitConverter.ToUInt32(bytes, 4) ^
                        BitConverter.ToUInt32(bytes, 8) ^
                        BitConverter.ToUInt32(bytes, 12);
            return number.ToString(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12704));

        }

        /// <summary>
        /// Saves the message as EML in a temporary file, reads it back whole as MIME content, and
        /// creates the item in folderId. The file is deleted after the save, whether it succeeds
        /// or not.
        /// </summary>
        private void UploadEml(FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {

            try
            {
                // The temporary name comes from plain string concatenation, so tempAssemblyFolder
                // and the fixed pieces decide where the separator falls.
                String emlPath = tempAssemblyFolder + ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12710) + GetFormNumber() +
                                       ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12370);
                message.Save(emlPath, Aspose.Email.SaveOptions.DefaultEml);


                Microsoft.Exchange.WebServices.Data.EmailMessage mMsg = new Microsoft.Exchange.WebServices.Data.EmailMessage(service);
                using (FileStream f = new FileStream(emlPath, FileMode.Open, FileAccess.Read))
                {
                    Byte[] buf = new Byte[f.Length];
                    Int32 remaining = (Int32)f.Length, count = 0;
                    // Read may return fewer bytes than requested, so the loop keeps reading until
                    // the whole length is filled. Example: a 10,000-byte file could arrive as
                    // 4,096, 4,096 and 1,808 bytes. A zero-byte read ends the loop early.
                    while (remaining > 0)
                    {
                        Int32 bytesRead = f.Read(buf, count, remaining);
                        if (bytesRead == 0)
                        {
                            break;
                        }
                        count += bytesRead;
                        remaining -= bytesRead;
                    }
                    // The whole EML file, headers and body, becomes the item's MIME content. The
                    // character set name comes from jAyk208daI(12724).
                    mMsg.MimeContent = new MimeContent(ijQTKcXBtdb5ejCxbh.RO4oePjpPUZ32erFrX.jAyk208daI(12724), buf);
                    f.Close();
                }

                ExtendedPropertyDefinition propertyDefinition =
                    new ExtendedPropertyDefinition(0x0e0f /* 3591 in dec */,
                                                   MapiPropertyType.Integer);

                // The integer property is set on the item before Save, so it goes to the server in
                // the same create request as the MIME content.
                mMsg.SetExtendedProperty(propertyDefinition, 1);

                try
                {
                    // Upload errors reach the message box below, and the EML is deleted
                    // either way.
                    mMsg.Save(folderId);
                }
                finally
                {
                    File.Delete(emlPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // The four routines below save the message as an item of their kind into folderId, from
        // the message's own fields.
        private void UploadContact(FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {
            // The message subject becomes the contact's display name and its sender address
            // becomes the contact's e-mail. Subject and body are then applied by SaveItem.
            Contact contact = new Contact(service);
            contact.DisplayName = message.Subject;
            contact.EmailAddress = message.SenderEmailAddress;
            SaveItem(contact, folderId, message);
        }

        private void UploadAppointment(FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {
            Appointment appointment = new Appointment(service);
            // Only the start time is taken from the message's delivery time. No end time is set
            // here.
            appointment.Start = message.DeliveryTime;
            SaveItem(appointment, folderId, message);
        }

        private void UploadTask(FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {
            Task task = new Task(service);
            // The task's due date comes from the message's delivery time.
            task.DueDate = message.DeliveryTime;
            SaveItem(task, folderId, message);
        }

        private void UploadPost(FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {
            // A post gets only the subject and body that SaveItem copies.
            SaveItem(new PostItem(service), folderId, message);
        }

        /// <summary>
        /// The subject and body are copied onto the already-typed item, which is then created under
        /// folderId. Any exception from Save propagates to UploadMessage, which shows it.
        /// </summary>
        private void SaveItem(Item item, FolderId folderId, Aspose.Email.Mapi.MapiMessage message)
        {
            item.Subject = message.Subject;
            item.Body = message.Body;
            item.Save(folderId);
        }
    }
}
